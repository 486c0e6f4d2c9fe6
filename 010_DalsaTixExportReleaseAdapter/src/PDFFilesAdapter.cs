/*
 * Keeps PDF file entries in an OrderedDictionary under the name given to Add. Item and Remove
 * resolve their variant index either as a zero-based position or as that name.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.InteropServices;

namespace DalsaTix.Export.ReleaseAdapter
{
    // PDFFilesAdapter
    [Serializable]
    [Guid("0005000C-BEF2-11CF-9EB0-00AA0017B76B")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class PDFFilesAdapter : IPDFFilesAdapter
    {
        private OrderedDictionary m_props;

        #region Constructor

        public PDFFilesAdapter()
        {
            m_props = new OrderedDictionary();
        }

        #endregion

        #region IPDFFilesAdapter Members

        public void Add(IPDFFileAdapter pDorvolinPDFFile, string bstrName)
        {
            // A null or duplicate bstrName makes OrderedDictionary throw.
            m_props.Add(bstrName, pDorvolinPDFFile);
        }

        public int Count
        {
            get { return m_props.Count; }
        }

        public IPDFFileAdapter Item(ref object varIndex)
        {
            int iIndex = 0;
            string keyName = varIndex.ToString();
            // If the key is the index
            if (int.TryParse(keyName, out iIndex))
            {
                return m_props[iIndex] as IPDFFileAdapter;
            }

            return m_props[keyName] as IPDFFileAdapter;
        }

        public void Remove(ref object varIndex)
        {
            int iIndex = 0;
            string keyName = varIndex.ToString();
            // If the key is the index, remove by index
            if (int.TryParse(keyName, out iIndex))
            {
                // A position outside 0 to Count-1 throws ArgumentOutOfRangeException, while the
                // name path below does nothing when the name is absent.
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
