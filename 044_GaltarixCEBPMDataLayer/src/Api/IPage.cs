using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// Describes details of a single page.
    /// </summary>
    public interface IPage : IPageInfo, IExtendedDataInfo, IExtendedData
    {
        /// <summary>
        /// Gets Document
        /// </summary>
        IDocument Document { get; }
        /// <summary>
        /// Gets or sets Rotation. Default field value
        /// </summary>
        RotationType Rotation { get; set; }
        /// <summary>
        /// Gets or sets SplitPage. Default field value
        /// </summary>
        bool SplitPage { get; set; }
        /// <summary>
        /// Gets or sets whether the extraction engine skips OCR on the page.
        /// </summary>
        bool SuppressOcr { get; set; }
        /// <summary>
        /// Gets or sets Rejected. Default field value
        /// </summary>
        bool Rejected { get; set; }
        /// <summary>
        /// Gets or sets RejectionReason. Default field value
        /// </summary>
        string RejectionReason { get; set; }
        /// <summary>
        /// Gets TextLines
        /// </summary>
        IReadOnlyCollection<ITextLine> TextLines { get; }

        /// <summary>
        /// Gets or sets the stable, not dependent on physical ID page identifier.
        /// </summary>
        [Obsolete("IPage.OriginalId property will be removed soon. Do not use it.")]
        string OriginalId { get; set; }

        /// <summary>
        /// Gets or sets Side. Default field value
        /// </summary>
        PageSide Side { get; set; }
        
        /// <summary>
        /// Gets or sets SheetId. Default field value
        /// </summary>
        string SheetId { get; set; }
        
        /// <summary>
        /// Gets or sets SourceFile. Encapsulates actual file on disk.
        /// </summary>
        IBinaryData SourceFile { get; set; }

        /// <summary>
        /// Gets Data Expressing all of the additional information regarding the page.
        /// </summary>
        IReadOnlyDictionary<string, IRendition> Renditions { get; }
        /// <summary>
        /// Gets or sets Size
        /// </summary>
        Size Size { get; set; }
        /// <summary>
        /// Gets or sets HorizontalResolution
        /// </summary>
        float HorizontalResolution { get; set; }
        /// <summary>
        /// Gets or sets VerticalResolution
        /// </summary>
        float VerticalResolution { get; set; }

        /// <summary>
        /// Gets or sets RejectedByFailure
        /// </summary>
        bool RejectedByFailure { get; set; }

        /// <summary>
        /// Loads the image data for this page and passes the content of the image as a stream.
        /// </summary>
        /// <param name="maxWidth">Scaling all images to no more than the specified width</param>
        /// <param name="maxHeight">Scaling all images to no more than the specified height</param>
        /// <returns></returns>
        Stream RenderImage(int maxWidth, int maxHeight);

        /// <summary>
        /// Rotates page by the given rotation value.
        /// </summary>
        /// <param name="rot">Rotation value</param>
        void RotatePage(RotationType rot);
        /// <summary>
        /// Rotates page by the given rotation value depending with specified options.
        /// </summary>
        /// <param name="rot">Rotation value</param>
        /// <param name="preserveOcrData">Preserve OCR data or drop the data so that it can be recalculated during the following recognition activity</param>
        void RotatePage(RotationType rot, bool preserveOcrData);

        /// <summary>
        /// Creates an annotation that is assigned to this page.
        /// </summary>
        /// <returns>A new instance of an annotation.</returns>
        IAnnotation CreateAnnotation();
        /// <summary>
        /// Creates a barcode that is assigned to this page.
        /// </summary>
        /// <returns>A new instance of a barcode.</returns>
        IBarcode CreateBarcode();
        /// <summary>
        /// Reads option removes and locks the page. After the changes have been made with UpdateTextLines method, the page should be committed via document commit method.
        /// </summary>
        void SetTextLines(IEnumerable<ITextLine> textLines);

        /// <summary>Replaces the content classification results of the page.</summary>
        void SetContentClassificationResults(IEnumerable<ClassificationResult> results);

        /// <summary>Replaces the layout classification results of the page.</summary>
        void SetLayoutClassificationResults(IEnumerable<ClassificationResult> results);

        /// <summary>Replaces the TDS results of the page.</summary>
        void SetTdsResults(IEnumerable<ClassificationResult> results);

        /// <summary>
        /// Makes changes permanent in the repository.
        /// </summary>
        void UpdateTextLines();

        // ############################ //
        // Renditions management methods //--------------------------------------------------------------------------------
        // ############################ //

        /// <summary>
        /// Associates a new rendition with the page.
        /// </summary>
        /// <param name="name">The name of the rendition.</param>
        /// <param name="data">Rendition data: the source file of the image to be rendered.</param>
        /// <param name="size">The size of the rendition.</param>
        /// <param name="horizontalResolution">The rendition horizontal resolution, in dpi.</param>
        /// <param name="verticalResolution">The rendition vertical resolution, in dpi.</param>
        /// <returns>Created rendition</returns>
        IRendition SetRendition(string name, IBinaryData data, Size size, float horizontalResolution, float verticalResolution);

        /// <summary>
        /// Deletes the specified rendition from the page.
        /// </summary>
        /// <param name="name">The name of the rendition to delete.</param>
        void DeleteRendition(string name);
    }
}
