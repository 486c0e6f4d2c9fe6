using System.Collections.Generic;
using System.Drawing;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// Describes details of a single page.
    /// </summary>
    public interface IPageInfo : IExtendedDataInfo
    {
        /// <summary>
        /// Gets Id
        /// </summary>
        string Id { get; }
        /// <summary>
        /// Gets DocumentId
        /// </summary>
        string DocumentId { get; }
        /// <summary>
        /// Gets Rotation. Default field value
        /// </summary>
        RotationType Rotation { get; }
        /// <summary>
        /// Gets SplitPage. Default field value
        /// </summary>
        bool SplitPage { get; }
        /// <summary>
        /// Gets Rejected. Default field value
        /// </summary>
        bool Rejected { get; }
        /// <summary>
        /// Gets RejectionReason. Default field value
        /// </summary>
        string RejectionReason { get; }

        /// <summary>
        /// Gets TextData. Encapsulates a text extract from this page
        /// </summary>
        IBinaryData TextData { get; }
        /// <summary>
        /// Gets Annotations. Encapsulates a collection of annotations associated with this page.
        /// </summary>
        IList<IAnnotation> Annotations { get; }
        /// <summary>
        /// Gets Barcodes. Encapsulates a collection of barcodes associated with this page.
        /// </summary>
        IList<IBarcode> Barcodes { get; }
        /// <summary>
        /// Gets RightToLeft
        /// </summary>
        bool RightToLeft { get; }
        /// <summary>
        /// Gets raw result of content classification event sequence associated with the page.
        /// </summary>
        IReadOnlyCollection<ClassificationResult> ContentClassificationResults { get; }
        /// <summary>
        /// Gets raw result of layout classification event sequence associated with the page.
        /// </summary>
        IReadOnlyCollection<ClassificationResult> LayoutClassificationResults { get; }

        /// <summary>
        /// Gets raw results of data extraction event sequence associated with the page.
        /// </summary>
        IReadOnlyCollection<ClassificationResult> TdsResults { get; }

        /// <summary>
        /// Gets Side
        /// </summary>
        PageSide Side { get; }
        
        /// <summary>
        /// Gets SheetId
        /// </summary>
        string SheetId { get; }

        /// <summary>
        /// Gets SourceFile.
        /// </summary>
        IBinaryData SourceFile { get; }
        
        /// <summary>
        /// Gets Size
        /// </summary>
        Size Size { get; }
        /// <summary>
        /// Gets HorizontalResolution
        /// </summary>
        float HorizontalResolution { get; }
        /// <summary>
        /// Gets VerticalResolution
        /// </summary>
        float VerticalResolution { get; }
        
        /// <summary>
        /// Gets RejectedByFailure
        /// </summary>
        bool RejectedByFailure { get; }
    }
}
