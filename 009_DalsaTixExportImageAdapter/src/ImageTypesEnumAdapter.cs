/*
 * Walks its public Types list as a COM-visible enumerator, tracking a single cursor that starts
 * before the first item.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DalsaTix.Export.ImageAdapter
{

    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    [Guid("00030004-BEF2-11CF-9EB0-00AA0017B76B")]
    public class ImageTypesEnumAdapter : System.Collections.IEnumerator, ICustomAdapter
    {
        public List<IImageTypeAdapter> Types;

        public ImageTypesEnumAdapter()
        {
            Types = new List<IImageTypeAdapter>();
        }
        
        /// <summary>
        /// A value of -1 means no item is selected yet, so MoveNext must be called before Current.
        /// </summary>
        private int position = -1;

        #region IEnumerator Members

        public object Current
        {
            get
            {
                // Reading Current before the first MoveNext, or after MoveNext has returned false,
                // throws ArgumentOutOfRangeException.
                return Types[position];
            }
        }

        public bool MoveNext()
        {
            position++;
            // With two types, MoveNext returns true at positions 0 and 1 and false at 2.
            return (position < Types.Count);
        }

        public void Reset()
        {
            position = -1;
        }

        #endregion

        #region ICustomAdapter Members

        public object GetUnderlyingObject()
        {
            // Each call creates a new COM object from the ProgID string.
            return Activator.CreateInstance(Type.GetTypeFromProgID("AscentRelease.IndexField.1"));
        }

        #endregion
    }
}
