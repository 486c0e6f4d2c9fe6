namespace DalsaTix.Core.Model.Document
{
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Linq;

    /// <summary>
    /// Word processing drawing related constants.
    /// </summary>
    public static class WordProcessingDrawing
    {
        /// <summary>
        /// Prefix for word processing drawing namespace.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "wp", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XNamespace WPPath = "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";

        /// <summary>
        /// Tag for inline image.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName Inline = WordProcessingDrawing.WPPath + "inline";

        /// <summary>
        /// Tag for object.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName Anchor = WordProcessingDrawing.WPPath + "anchor";

        /// <summary>
        /// Tag for extent.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName Extent = WordProcessingDrawing.WPPath + "extent";

        /// <summary>
        /// Tag for document property.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Pr", Justification = "Porting as is")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Pr", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName DocPr = WordProcessingDrawing.WPPath + "docPr";
    }
}
