/*
 * Holds one extracted table cell: column name and index, row, text value, bounding box, page index
 * and an error description. Initialize runs from both the constructor and the pre-deserialization
 * hook, so members missing from serialized data keep these defaults.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaptureSolutions.Extraction
{
    /// <summary>
    /// Represents a Table Cell
    /// </summary>
    [DataContract(Namespace = SolutionData.Namespace)]
    public class TableCell
    {
        /// <summary>
        /// Create h instnace ofTableCell
        /// </summary>
        public TableCell()
        {
            Initialize();
        }
        /// <summary>
        /// ColumnName
        /// </summary>
        [DataMember]
        public string ColumnName { get; set; }
        /// <summary>
        /// Column
        /// </summary>
        [DataMember]
        public int Column { get; set; }
        [DataMember]
        public int Row { get; set; }
        [DataMember]
        public string Value { get; set; }
        [DataMember]
        public int Left { get; set; }
        [DataMember]
        public int Top { get; set; }
        [DataMember]
        public int Width { get; set; }
        [DataMember]
        public int Height { get; set; }
        [DataMember]
        public int PageIndex { get; set; }
        [DataMember]
        public string ErrorDescription { get; set; }
        private void Initialize()
        {
            ColumnName = string.Empty;
            Column = 0;
            Row = 0;
            Value = string.Empty;
            Left = 0;
            Top = 0;
            Width = 0;
            Height = 0;
            // PageIndex alone defaults to -1 while every other number here starts at 0, so a cell
            // never given a page can be told apart from one set to index 0.
            PageIndex = -1;
            // Unlike ColumnName and Value, which start as empty strings, ErrorDescription starts
            // as null, so readers must check for null before using it.
            ErrorDescription = null;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
