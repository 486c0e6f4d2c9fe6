/*
 * Stores image file entries in an OrderedDictionary, so each entry can be reached by its string
 * key or by its zero-based insertion position. Item and Remove turn the variant key into a string
 * and treat any text that parses as an int as a position. NonImageFilesReleasedDirectory always
 * returns an empty string, and ContainsNonImageFile is a plain settable flag.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.InteropServices;

namespace DalsaTix.Export.ReleaseAdapter
{
    // ImageFilesAdapter
    [Serializable]
    [Guid("00050008-BEF2-11CF-9EB0-00AA0017B76B")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ImageFilesAdapter : IImageFilesAdapter
    {
        private OrderedDictionary m_props;

        #region Constructor

        public ImageFilesAdapter()
        {
            m_props = new OrderedDictionary();
        }

        #endregion

        #region IImageFilesAdapter Members

        public void Add(IImageFileAdapter Item, string Key)
        {
            // OrderedDictionary throws on a null or duplicate Key, so each key can be added only
            // once.
            m_props.Add(Key, Item);
        }

        public int Count
        {
            get { return m_props.Count; }
        }

        public IImageFileAdapter Item(ref object Key)
        {
            int iIndex = 0;
            string keyName = Key.ToString();
            // If the key is the index
            if (int.TryParse(keyName, out iIndex))
            {
                return m_props[iIndex] as IImageFileAdapter;
            }

            return m_props[keyName] as IImageFileAdapter;
        }

        public void Remove(ref object Key)
        {
            int iIndex = 0;
            string keyName = Key.ToString();
            // If the key is the index, remove by index
            if (int.TryParse(keyName, out iIndex))
            {
                m_props.RemoveAt(iIndex);
                return;
            }

            m_props.Remove(keyName);
        }

        public void RemoveAll()
        {
            m_props.Clear();
        }

        #endregion

        #region IImageFilesAdapter Members


        public string NonImageFilesReleasedDirectory
        {
            get 
            {
                return System.String.Empty;
            }
        }

        #endregion
        #region IImageFilesAdapter Members

        public bool ContainsNonImageFile
        {
            get;

            set;
        }

        #endregion
    }
}
