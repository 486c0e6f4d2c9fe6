using Galtarix.CEBPM.DataLayer.Api;
using System.Collections.Generic;
using System.IO;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Batch editing operations, each scoped by the request information in CommonInfo.
    /// </summary>
    public interface IDocumentEditingServices
    {
        /// <summary>
        /// An insert index of minus one is the default for the creating methods here.
        /// </summary>
        BatchEditResults CreateFolder(CommonInfo info, Folder folder, int insertIndex = -1);

        BatchEditResults CreateEmptyFolder(CommonInfo info, string parentFolderId, int insertIndex = -1);

        BatchEditResults UpdateFolder(CommonInfo info, Folder folder);

        BatchEditResults DeleteFolder(CommonInfo info, string folderId);

        BatchEditResults MergeFolder(CommonInfo info, string folderId, string toFolderId);

        BatchEditResults SplitFolder(CommonInfo info, string folderId, int index);

        BatchEditResults MoveFolder(CommonInfo info, string folderId, string toFolderId, int insertIndex);

        /// <summary>
        /// Unlike the other edits, this one returns the identities of the new documents rather than
        /// edit results.
        /// </summary>
        IEnumerable<DocumentIdentity> CreateDocuments(CommonInfo info, string parentId, string folderTypeXml, IEnumerable<FieldIdentityValuePair> folderProps, IEnumerable<DocumentDataInput> documentDataList, int insertIndex = -1);

        BatchEditResults DeleteDocument(CommonInfo info, string docId);

        BatchEditResults DeleteDocuments(CommonInfo info, IEnumerable<string> docIds);

        BatchEditResults MergeDocument(CommonInfo info, string docId, string toDocId);

        BatchEditResults MergeDocuments(CommonInfo info, IEnumerable<string> docIds);

        /// <summary>
        /// The page index gives the point at which the document is split.
        /// </summary>
        BatchEditResults SplitDocument(CommonInfo info, string docId, int pageIndex, bool inheritData = false);

        /// <summary>
        /// Returns one result for each split part described.
        /// </summary>
        IEnumerable<BatchEditResults> SplitDocumentAndClassify(CommonInfo info, string docId, IEnumerable<SplitDocumentInfo> documentSplittingInfo);

        BatchEditResults MoveDocument(CommonInfo info, string docId, string folderId, int insertIndex);

        BatchEditResults CopyDocument(CommonInfo info, string docId, string folderId, int insertIndex = -1);

        /// <summary>
        /// The target id is passed by reference, so the call may replace it with a different id.
        /// </summary>
        BatchEditResults CopyDocument(CommonInfo info, string srcDocId, ref string targetDocId, IEnumerable<string> fieldNames, CopyOptions copyOptions = CopyOptions.Default);

        /// <summary>
        /// The confidence level defaults to zero and the classification to confident.
        /// </summary>
        BatchEditResults UpdateDocumentType(CommonInfo info, string docId, string documentTypeXml, double confidenceLevel = 0, bool classificationConfident = true);

        void UpdateDocumentVariant(CommonInfo info, string docId, VariantInfo variantInfo);

        BatchEditResults AddPages(CommonInfo info, string docId, IEnumerable<Page> pages, int insertIndex = -1);

        /// <summary>
        /// The dictionary keys are page indexes, each mapped to its new page data.
        /// </summary>
        BatchEditResults UpdatePages(CommonInfo info, string docId, IDictionary<int, PageData> pageDataList);

        BatchEditResults ReplacePage(CommonInfo info, string docId, Page page, int replaceIndex);

        BatchEditResults DeletePages(CommonInfo info, string docId, IEnumerable<int> pageIndexes);

        BatchEditResults MovePages(CommonInfo info, string docId, string toDocId, IEnumerable<int> pageIndexes, int insertIndex);

        BatchEditResults CopyPages(CommonInfo info, string docId, string toDocId, IEnumerable<int> pageIndexes, int insertIndex);

        /// <summary>
        /// OCR data is not kept by default; pass true to keep it.
        /// </summary>
        BatchEditResults RotatePages(CommonInfo info, string docId, IList<PageImage> pageImages, RotationType imgRotation, string rendition = null, bool preserveOcrData = false);

        BatchEditResults SwapFrontAndBackSides(CommonInfo info, string docId, string sheetId);

        BatchEditResults RejectPages(CommonInfo info, string docId, IEnumerable<int> pageIndexes, string rejectionNote);

        BatchEditResults UnrejectPages(CommonInfo info, string docId, IEnumerable<int> pageIndexes);

        /// <summary>
        /// Returns a string for the saved data.
        /// </summary>
        string SaveBinaryDataToPage(CommonInfo info, string docId, string pageId, Stream stream, string mimeType);

        /// <summary>
        /// Creates a new annotation.
        /// </summary>
        /// <param name="info">Common info parameters <see cref="CommonInfo"/>.</param>
        /// <param name="docId">The external identifier of the document containing the page.</param>
        /// <param name="pageId">The external identifier of the page where annotation will be added.</param>
        /// <param name="annotation">The instance of annotation <see cref="Annotation"/> that needs to be created.</param>
        /// <returns>The new created annotation with its new external identifier.</returns>
        StickyNote CreateAnnotation(CommonInfo info, string docId, string pageId, StickyNote annotation);

        /// <summary>
        ///  Updates an existing annotation.
        /// </summary>
        /// <param name="info">Common info parameters <see cref="CommonInfo"/>.</param>
        /// <param name="docId">The external identifier of the document containing the page.</param>
        /// <param name="pageId">The external identifier of the page where annotation will be saved.</param>
        /// <param name="annotationIndex">The zero-based index of annotation that needs to be saved.</param>
        /// <param name="annotation">The instance of annotation <see cref="Annotation"/> that needs to be saved.</param>
        /// <returns>The saved annotation.</returns>
        StickyNote SaveAnnotation(CommonInfo info, string docId, string pageId, int annotationIndex, StickyNote annotation);

        /// <summary>
        /// Deletes an existing annotation.
        /// </summary>
        /// <param name="info">Common info parameters <see cref="CommonInfo"/>.</param>
        /// <param name="docId">The external identifier of the document containing the page.</param>
        /// <param name="pageId">The external identifier of the page where annotation will be removed.</param>
        /// <param name="annotationIndex">The zero-based index of annotation that needs to be removed.</param>
        /// <returns>True if delete was successful false otherwise.</returns>
        bool DeleteAnnotation(CommonInfo info, string docId, string pageId, int annotationIndex);
    }
}
