/*
 * Serializable holder for one field value, with settable type codes, names and value; COM clients
 * reach it only through IValueAdapter.
 */
using DalsaTix.Export.ReleaseAdapter;

using System;
using System.Runtime.InteropServices;
namespace DalsaTix.Export.ReleaseAdapter
{
    // ValueAdapter

    [Serializable]
    [Guid("00050006-BEF2-11CF-9EB0-00AA0017B76B")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ValueAdapter : IValueAdapter
    {
        #region public properties

        public short DataType { get; set; }
        public string Destination { get; set; }
        public string SourceName { get; set; }
        public short SourceType { get; set; }
        public string Value { get; set; }

        #endregion

        /// <summary>
        /// The table-style members return fixed results whatever key is passed: empty strings, a
        /// null row set and a row count of 0.
        /// </summary>
        public string RowValue(int lKey)
        {
            return string.Empty;
        }

        public string TableName
        {
            get { return string.Empty; }
        }

        public object RowValues(ref object Key)
        {
            return null;
        }

        public int RowsCount
        {
            get { return 0; }
        }
    }
}
