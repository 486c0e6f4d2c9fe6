namespace Galtarix.CEBPM.ThinClient.DocumentServices.Service
{
    using System;
    using System.Collections.Generic;
    using System.IO;


    using Galtarix.CEBPM.ThinClient.DocumentServices.Session;

    /// <summary>
    /// Operations on batch documents, page images, renditions and annotations. Disposable, so
    /// callers should dispose the instance once done.
    /// </summary>
    public interface IThinClientServices : IDisposable
    {
        #region Folders & Documents methods

        /// <summary>
        /// createdDocuments is optional and defaults to null, so callers that pass nothing send a
        /// null list.
        /// </summary>
        Folder SaveFolderHierarchy(string batchId, Folder folder, IList<string> createdDocuments = null);

        #endregion

        #region Session methods

        string GetSessionActivityVariant(string batchId);

        #endregion

        #region Documents methods

        /// <summary>
        /// replaceIndex selects which page position in the document is replaced by the given page.
        /// </summary>
        BatchEditResults ReplacePage(string batchId, string docId, Page page, int replaceIndex);

        void SavePageImageMapping(string batchId, string originalImageRendition, string json);

        DocumentDataContainer GetDocument(string batchId, string docId);

        string SavePageImage(string base64, string mimeType);

        /// <summary>
        /// Chunks are stored under imageId by chunkIndex. CommitImageChunks with the same imageId
        /// then turns them into an image.
        /// </summary>
        void SaveBase64Chunk(string imageId, int chunkIndex, string base64Chunk);

        /// <summary>
        /// Call only after every chunk for imageId has been saved through SaveBase64Chunk; the
        /// mimeType applies to the assembled image.
        /// </summary>
        string CommitImageChunks(string imageId, string mimeType);

        bool UpdatePageImage(string batchId, string imageId, string thumbnailId, string base64Image, string base64Thumbnail, string docId, string pageId);

        /// <summary>
        /// Saves the page images.
        /// </summary>
        /// <param name="batchId">The batch id.</param>
        /// <param name="base64Image">The base64 image.</param>
        /// <param name="base64Thumbnail">The base64 thumbnail.</param>
        /// <param name="base64OriginalImage">The base64 original image.</param>
        /// <param name="mimeType">Type of the MIME.</param>
        /// <returns>Identifier with new images</returns>
        ImageIdentifier SavePageImages(string batchId, string base64Image, string base64Thumbnail, string base64OriginalImage, string mimeType);

        ImageIdentifier SavePageImageWithThumbnail(string base64, string mimeType);

        string SaveDocumentSourceFile(string base64, string mimeType);

        /// <summary>
        /// Returns a stream and the mime type through an out parameter. The caller owns the stream
        /// and must dispose it.
        /// </summary>
        Stream GetDocumentSource(string batchId, string documentId, string sourceFileId, out string mimeType);

        /// <summary>
        /// The image comes back sized to desiredWidth and desiredHeight in desiredFormat;
        /// isThumbnail chooses the thumbnail instead of the full image. The caller disposes the
        /// stream.
        /// </summary>
        Stream GetPageImage(string batchId, string docId, string pageId, string imageId, out string mimeType, int desiredWidth, int desiredHeight, string desiredFormat, bool isThumbnail);

        Stream GetPageRendition(string batchId, string docId, string pageId, string imageId, string renditionName, out string mimeType, string desiredFormat);

        Rendition GetPageRenditionInfo(string batchId, string docId, string pageId, string renditionName);

        /// <summary>
        /// Gets the document renditions information.
        /// </summary>
        /// <param name="batchId">The batch id.</param>
        /// <param name="docId">The document id.</param>
        /// <returns>List of Page with Renditions</returns>
        IList<Page> GetDocumentRenditionsInfo(string batchId, string docId);

        /// <summary>
        /// Gets the document page.
        /// </summary>
        /// <param name="batchId">The batch id.</param>
        /// <param name="docId">The document id.</param>
        /// <param name="pageId">The page id.</param>
        /// <returns>Page</returns>
        Page GetDocumentPage(string batchId, string docId, string pageId);

        List<Page> GetDocumentPages(string batchId, string docId, string[] pageIds);

        StickyNote CreateAnnotation(string batchId, string docId, string pageId, StickyNote annotation);

        /// <summary>
        /// annotationIndex is the position of the annotation on the page that is overwritten.
        /// </summary>
        StickyNote SaveAnnotation(string batchId, string docId, string pageId, int annotationIndex, StickyNote annotation);

        /// <summary>
        /// The same index addressing as SaveAnnotation; the result reports whether a deletion
        /// happened.
        /// </summary>
        bool DeleteAnnotation(string batchId, string docId, string pageId, int annotationIndex);

        IList<Word> GetWords(string wordsId);

        #endregion

        #region Validations & Exceptions Methods

        List<ValidationDataContainer> GetChangedFoldersAndDocuments(string batchId);

        #endregion

        /// <summary>
        /// Gets the batch changes.
        /// </summary>
        /// <returns>List of BatchChanges</returns>
        /// <param name="batchId">The batch id.</param>
        /// <param name="folder">The folder.</param>
        BatchChanges GetBatchChanges(string batchId, Folder folder);
    }
}
