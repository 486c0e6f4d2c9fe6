/*
 * Holds field values in an OrderedDictionary, keyed by the string given to Add and kept in
 * insertion order. Item and Remove use their variant argument as either a position or a key.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.InteropServices;

namespace DalsaTix.Export.ReleaseAdapter
{
    // ValuesAdapter
    [Serializable]
    [Guid("00050004-BEF2-11CF-9EB0-00AA0017B76B")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ValuesAdapter : IValuesAdapter
    {
        private OrderedDictionary m_props;

        #region Constructor

        public ValuesAdapter()
        {
            m_props = new OrderedDictionary();
        }

        #endregion

        #region IValuesAdapter Members

        public void Add(IValueAdapter Item, string Key)
        {
            // Adding a second value under an existing Key throws ArgumentException instead of
            // replacing the first.
            m_props.Add(Key, Item);
        }

        public int Count
        {
            get { return m_props.Count; }
        }

        public IValueAdapter Item(ref object Key)
        {
            int iIndex = 0;
            string keyName = Key.ToString();
            // If the key is the index
            if (int.TryParse(keyName, out iIndex))
            {
                return m_props[iIndex] as IValueAdapter;
            }

            return m_props[keyName] as IValueAdapter;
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
    }
}
