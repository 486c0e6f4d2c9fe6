using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture;

namespace DalsaTix.Core.Model.CaptureSolutions.Extraction
{
    /// <summary>
    /// Respresent an field
    /// </summary>
    [DataContract(Namespace = SolutionData.Namespace)]
    public class Field
    {
        /// <summary>
        ///  Create an instance of Field
        /// </summary>
        public Field()
        {
            Initialize();
        }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Text { get; set; }
        [DataMember]
        public string FormattedText { get; set; }
        [DataMember]
        public bool IsValid { get; set; }
        [DataMember]
        public string ErrorMsg { get; set; }
        /// <summary>
        /// Field Position Left
        /// </summary>
        [DataMember]
        public int Left { get; set; }
        /// <summary>
        /// Field Position Top
        /// </summary>
        [DataMember]
        public int Top { get; set; }
        /// <summary>
        /// Field Width
        /// </summary>
        [DataMember]
        public int Width { get; set; }
        /// <summary>
        /// Field Height
        /// </summary>
        [DataMember]
        public int Height { get; set; }
        /// <summary>
        /// Page Index in which field is found
        /// </summary>
        [DataMember]
        public int PageIndex { get; set; }
        /// <summary>
        /// Extraction Confidence
        /// </summary>
        [DataMember]
        public float Confidence { get; set; }
        [DataMember]
        public bool IsExtractionConfident { get; set; }
        /// <summary>
        /// Collection of words
        /// </summary>
        [DataMember]
        public WordCollection Words { get; set; }
        /// <summary>
        /// Collection of Extract Table cells
        /// </summary>
        [DataMember]
        public TableCellCollection ExtractedTableCells { get; set; }
        /// <summary>
        /// Collection of page Rectangles
        /// </summary>
        [DataMember]
        public PageRectangleCollection PageBoundingBoxes { get; set; }

        /// <summary>
        /// Only some members are reset here. FormattedText, ErrorMsg and IsValid are not assigned,
        /// so they come out as null, null and false when nothing sets them.
        /// </summary>
        private void Initialize()
        {
            Name = string.Empty;
            Text = string.Empty;
            Left = 0;
            Top = 0;
            Width = 0;
            Height = 0;
            // PageIndex starts at 0 here, whereas TableCell starts its PageIndex at -1.
            PageIndex = 0;
            // Confidence is a float starting at 0. IsExtractionConfident is a separate flag and is
            // not computed from it in this class.
            Confidence = 0;
            IsExtractionConfident = false;
            Words = new WordCollection();
            ExtractedTableCells = new TableCellCollection();
            PageBoundingBoxes = new PageRectangleCollection();
        }
        /// <summary>
        /// Runs before member values are read, because the serializer skips the constructor.
        /// Without it, an absent Words, ExtractedTableCells or PageBoundingBoxes would stay null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
