using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization;
using BinaryData = Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization.BinaryData;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.SessionState;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    #region Interface IDocumentServices

    /// <summary>
    /// The main service contract; most operations come in two overloads, keyed by batch id or by
    /// CommonInfo.
    /// </summary>
    public interface IDocumentServices : IDocumentValidationServices, IDocumentEditingServices, IDocumentServicesCommon, IDocumentServicesMaintenance, IDisposable
	{
        /// <summary>
        /// This overload also takes a folder; the other LoadBatch takes only session data.
        /// </summary>
        SessionInitResult LoadBatch(SessionData data, Folder folder, string unloadBatchJson = null);

        void SavePageImageMapping(string batchId, string originalImageRendition, string json);

        /// <summary>
        /// The list of created documents is optional and may be null.
        /// </summary>
        Folder SaveFolderHierarchy(string batchId, Folder folder, IList<string> createdDocuments = null);

        string GetSessionActivityVariant(string batchId);

        Document GetDocument(string batchId, string docId);
        DocumentDataContainer GetDocumentDataContainer(string batchId, string docId);
        /// <summary>
        /// Gets the single page from input document.
        /// </summary>
        Page GetPage(string batchId, string docId, string pageId);

        /// <summary>
        /// Gets the multiple pages from input document
        /// </summary>
        List<Page> GetPages(string batchId, string docId, List<string> pageIds);

        Stream GetDocumentSourceFile(string batchId, string docId, string imageId, out string mimeType);

        /// <summary>
        /// Width and height of minus one are the defaults for the desired size.
        /// </summary>
        Stream GetImage(string batchId, string docId, string pageId, string imageId, out string mimeType, int desiredWidth = -1, int desiredHeight = -1, string desiredFormat = null, bool isThumbnail = false);

        /// <summary>
        /// One call sets the same rejection state and note on every listed document.
        /// </summary>
        BatchEditResults UpdateRejectionStates(string batchId, List<string> docIds, bool isRejected, string rejectionNote);

        BatchEditResults UpdateRejectionStates(CommonInfo info, List<string> docIds, bool isRejected, string rejectionNote);

        /// <summary>
        /// Insert a row at given index in Document
        /// </summary>
        ChangeContainer InsertTableRow(string batchId, string docId, FieldIdentity fieldIdentity, int rowIndex, IEnumerable<KeyValuePair<string, object>> data = null, bool parseValue = true);

        /// <summary>
        /// Add Rows populated with values in Document
        /// </summary>
        ChangeContainer AddPopulatedTableRows(string batchId, string docId, FieldIdentity fieldIdentity, IList<string> columnNames, IList<IList<object>> values, bool append = false, bool parseValue = true);

        /// <summary>
        /// Delete a row from document
        /// </summary>
        void DeleteTableRow(string batchId, string docId, FieldIdentity fieldIdentity, IEnumerable<int> rows);

        /// <summary>
        /// Acts on the row at the selected index of the given table field.
        /// </summary>
        ChangeContainer Interpolate(string batchId, string docId, FieldIdentity fieldIdentity, int selectedIndex);

        void SetFolderAsReviewValid(string batchId, string folderId);

        void OverrideFolderProblem(string batchId, string folderId, string reason = null);

        void RestoreFolderProblem(string batchId, string folderId);

        void OverrideDocumentProblem(string batchId, string docId, string reason = null);

        void RestoreDocumentProblem(string batchId, string docId);

        void SetDocumentAsReviewValid(string batchId, string docId);

        /// <summary>
        /// The flag tells whether the id names a folder or a document.
        /// </summary>
        ValidationDataContainer GetPostValidationUpdates(string batchId, bool isFolder, string id, ChangeContainer changes);

        #region IDocumentEditingServices

        BatchEditResults CreateFolder(string batchId, Folder folder, int insertIndex = -1);

        BatchEditResults CreateEmptyFolder(string batchId, string parentFolderId, int insertIndex = -1);

        BatchEditResults UpdateFolder(string batchId, Folder folder);

        BatchEditResults DeleteFolder(string batchId, string folderId);

        BatchEditResults MergeFolder(string batchId, string folderId, string toFolderId);

        BatchEditResults SplitFolder(string batchId, string folderId, int index);

        BatchEditResults MoveFolder(string batchId, string folderId, string toFolderId, int insertIndex);

        BatchEditResults DeleteDocument(string batchId, string docId);

        BatchEditResults DeleteDocuments(string batchId, IEnumerable<string> docIds);

        BatchEditResults MergeDocument(string batchId, string docId, string toDocId);

        BatchEditResults MergeDocuments(string batchId, IEnumerable<string> docIds);

        BatchEditResults SplitDocument(string batchId, string docId, int pageIndex, bool inheritData = false);

        IEnumerable<BatchEditResults> SplitDocumentAndClassify(string batchId, string docId, IEnumerable<SplitDocumentInfo> documentSplittingInfo);

        BatchEditResults MoveDocument(string batchId, string docId, string folderId, int insertIndex);

        BatchEditResults CopyDocument(string batchId, string docId, string folderId, int insertIndex = -1);

        /// <summary>
        /// Same as the editing interface: the target document id may be changed by the call.
        /// </summary>
        BatchEditResults CopyDocument(string batchId, string srcDocId, ref string targetDocId, IEnumerable<string> fieldNames, CopyOptions copyOptions = CopyOptions.Default);

        BatchEditResults UpdateDocumentType(string batchId, string docId, string documentTypeXml, double confidenceLevel = 0, bool classificationConfident = true);
        /// <summary>
        /// Takes the document type as XML, like UpdateDocumentType.
        /// </summary>
        void SetDocumentTypeAsConfirmed(string batchId, string docId, string documentTypeXml);

        BatchEditResults AddPages(string batchId, string docId, IEnumerable<Page> pages, int insertIndex = -1);

        BatchEditResults DeletePages(string batchId, string docId, IEnumerable<int> pageIndexes);

        BatchEditResults MovePages(string batchId, string docId, string toDocId, IEnumerable<int> pageIndexes, int insertIndex);

        BatchEditResults CopyPages(string batchId, string docId, string toDocId, IEnumerable<int> pageIndexes, int insertIndex);

        BatchEditResults RotatePages(string batchId, string docId, IList<PageImage> pageImages, RotationType imgRotation, string rendition = null, bool preserveOcrData = false);

        BatchEditResults RejectPages(string batchId, string docId, IEnumerable<int> pageIndexes, string rejectionNote);

        BatchEditResults UnrejectPages(string batchId, string docId, IEnumerable<int> pageIndexes);

        BatchEditResults SwapFrontAndBackSides(string batchId, string docId, string sheetId);

        string SaveBinaryDataToPage(string batchId, string docId, string pageId, Stream stream, string mimeType);

        void DeleteImage(string imageId);

        /// <summary>
        /// Creates a new annotation.
        /// </summary>
        /// <param name="batchId">The external batch identifier.</param>
        /// <param name="docId">The external identifier of the document containing the page.</param>
        /// <param name="pageId">The external identifier of the page where annotation will be created.</param>
        /// <param name="annotation">The instance of annotation <see cref="Annotation"/> that needs to be created.</param>
        /// <returns>The new created annotation with its new external identifier.</returns>
        StickyNote CreateAnnotation(string batchId, string docId, string pageId, StickyNote annotation);

        /// <summary>
        /// Updates an existing annotation.
        /// </summary>
        /// <param name="batchId">The external batch identifier.</param>
        /// <param name="docId">The external identifier of the document containing the page.</param>
        /// <param name="pageId">The external identifier of the page where annotation will be saved.</param>
        /// <param name="annotationIndex">The zero-based index of annotation that needs to be saved.</param>
        /// <param name="annotation">The instance of annotation <see cref="Annotation"/>.</param>
        /// <returns>The saved annotation.</returns>
        StickyNote SaveAnnotation(string batchId, string docId, string pageId, int annotationIndex, StickyNote annotation);

        /// <summary>
        ///  Deletes an existing annotation.
        /// </summary>
        /// <param name="batchId">The external batch identifier.</param>
        /// <param name="docId">The external identifier of the document containing the page.</param>
        /// <param name="pageId">The external identifier of the page where annotation will be removed.</param>
        /// <param name="annotationIndex">The zero-based index of annotation that needs to be removed.</param>
        /// <returns>True if delete was successful false otherwise.</returns>
        bool DeleteAnnotation(string batchId, string docId, string pageId, int annotationIndex);

        #endregion IDocumentEditingServices

        /// <summary>
        /// The destination is optional and is only for edits that move data between two items.
        /// </summary>
        PostProcessUpdates GetPostBatchEditUpdates(string batchId, bool isSrcFolder, string srcId, bool isDestFolder = false, string destId = null);
        #region Session

        /// <summary>
        /// Loads a batch from session data alone, without a folder.
        /// </summary>
        SessionInitResult LoadBatch(SessionData data, string unloadBatchJson = null);

        /// <summary>
        /// Unloading returns a string and can take an optional JSON payload.
        /// </summary>
        string UnloadBatch(string batchId, SessionState state, string json = null);

        string UnloadBatch(CommonInfo info, SessionState state, string json = null);

        /// <summary>
        /// Uses the ASP.NET session of the current request.
        /// </summary>
        void MoveSessionDataToDb(HttpSessionState session, string batchId);

        void UpdateBatch(SessionUpdateData data);

        BatchData GetBatchData(string batchId);

        ActivityType GetBatchActivityType(string batchId);

        #endregion Session

        #region IValidationServices

        Folder GetFolder(CommonInfo info, string folderId);

        Stream GetDocumentSourceFile(CommonInfo info, string docId, string imageId, out string mimeType);

        Stream GetBinaryExtension(CommonInfo info, string docId, string name);

        void UpdateDocumentPropertyValue(string batchId, string docId, FieldIdentity fieldIdentity, object propertyValue, string textValue = null);

        ValidationDataContainer GetPostValidationUpdates(CommonInfo info, bool isFolder, string id, ChangeContainer changes);

        PostProcessUpdates GetPostBatchEditUpdates(CommonInfo info, bool isSrcFolder, string srcId, bool isDestFolder = false, string destId = null);

        /// <summary>
        /// As GetPostBatchEditUpdates, the source result also reporting the states of the given
        /// folders and their ancestors.
        /// </summary>
        PostProcessUpdates GetPostBatchEditUpdates(CommonInfo info, bool isSrcFolder, string srcId, IEnumerable<string> updateFolderIds, string destId, bool isDestFolder = false);

        ValidationDataContainer GetUpdatedFolder(CommonInfo info, string folderId);

        ValidationDataContainer GetUpdatedDocument(CommonInfo info, string docId);

        ValidationDataContainer[] GetUpdatedFolders(CommonInfo info, IEnumerable<string> folderIds);

        ValidationDataContainer[] GetUpdatedDocuments(CommonInfo info, IEnumerable<string> docIds);

        /// <summary>
        /// The flag chooses between the folder and the document with the given id.
        /// </summary>
        void UpdateField(string batchId, string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field);

        void UpdateField(CommonInfo info, string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field);

        void SaveChanges(string batchId, ChangeContainer changes);

        void SaveChanges(CommonInfo info, ChangeContainer changes);

        void SetFieldAsConfirmed(string batchId, string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field);

        void SetFieldAsConfirmed(CommonInfo info, string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field);

        void SetFieldAsForcedValid(string batchId, string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field);

        void SetFieldAsForcedValid(CommonInfo info, string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field);

        void SetFieldAsVerified(string batchId, string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field);

        /// <summary>
        /// Sets field as verified.
        /// </summary>
        /// <param name="info">Common info parameters <see cref="CommonInfo"/>.</param>
        /// <param name="id">External identifier.</param>
        /// <param name="isFolder">Get from document when true, otherwise from folder.</param>
        /// <param name="fieldIdentity">Identifier for compose or descriptor field, null for document property field.</param>
        /// <param name="field"><see cref="BaseField"/> object.</param>
        /// <param name="activityVerificationStates">Activity verification states <see cref="IDictionary{String,Boolean}"/>.</param>
        void SetFieldAsVerified(CommonInfo info, string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field, IDictionary<string, bool> activityVerificationStates = null);

        void SetFieldAsUnverified(string batchId, string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field);

        /// <summary>
        /// Sets the specified field as unverified.
        /// </summary>
        /// <param name="info">Common info parameters <see cref="CommonInfo"/>.</param>
        /// <param name="id">External identifier.</param>
        /// <param name="isFolder">Get from document when true, otherwise from folder.</param>
        /// <param name="fieldIdentity">Identifier for compose or descriptor field, null for document property field.</param>
        /// <param name="field"><see cref="BaseField"/> object.</param>
        /// <param name="activityVerificationStates">Activity verification states <see cref="IDictionary{String,Boolean}"/>.</param>
        void SetFieldAsUnverified(CommonInfo info, string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field, IDictionary<string, bool> activityVerificationStates = null);

        Page GetPage(CommonInfo info, string docId, string pageId);

        ICollection<string> CreatePages(CommonInfo info, string docId, StreamData data, string mimeType, int insertIndex = -1);

        ICollection<string> CreatePages(CommonInfo info, string docId, List<StreamData> singlePageStreams, string mimeType, int insertIndex = -1);

        /// <summary>
        /// Words are fetched by their own id, not by batch or document.
        /// </summary>
        IList<Word> GetWords(string wordsId);

        void SavePageTextExtensions(CommonInfo info, string docId, IEnumerable<PageTextExtension> pageTextExtensions);

        IEnumerable<PageTextExtension> GetPageTextExtensions(CommonInfo info, string docId, IEnumerable<int> pageIndexes, string name);

        void DeletePageExtensions(CommonInfo info, string docId, IEnumerable<int> pageIndexes, string name);

        /// <summary>
        /// Three GetImage overloads find the image by id alone, by batch and id, or by batch,
        /// document and page.
        /// </summary>
        Stream GetImage(CommonInfo info, string imageId, out string mimeType, int desiredWidth = -1, int desiredHeight = -1, string desiredFormat = null, bool isThumbnail = false);

        Stream GetImage(string batchId, string imageId, out string mimeType, int desiredWidth = -1, int desiredHeight = -1, string desiredFormat = null, bool isThumbnail = false);

        Stream GetImage(string batchId, string docId, string pageId, out string mimeType, int desiredWidth = -1, int desiredHeight = -1, string desiredFormat = null, bool isThumbnail = false);

        Stream GetPageRendition(string batchId, string docId, string pageId, string imageId, string renditionName, out string mimeType, string desiredFormat = null);

        Rendition GetPageRenditionInfo(string batchId, string docId, string pageId, string renditionName);

        IList<Page> GetDocumentRenditionsInfo(string batchId, string docId);

        Rendition SavePageRendition(string batchId, string docId, string pageId, string renditionName, string mimeType, Stream imageStream);

        void DeletePageRendition(string batchId, string docId, string pageId, string renditionName);

        void SetPageSourceImageFromRendition(string batchId, string docId, string pageId, string renditionName);

        string GetImageIdForPage(CommonInfo info, string docId, string pageId, bool isThumbnail);

        string SaveBase64Data(string base64, string mimeType);

        /// <summary>
        /// Chunks carry an index, so they can be placed in order by that index.
        /// </summary>
        void SaveBase64Chunk(string imageId, int chunkIndex, string base64Chunk);

        /// <summary>
        /// Saves the data and returns an identifier for both image and thumbnail.
        /// </summary>
        ImageIdentifier SaveBase64DataWithThumbnail(string base64, string mimeType);

        /// <summary>
        /// Returns whether the stored data was updated.
        /// </summary>
        bool UpdateBase64Data(string batchId, string imageId, string base64, string docId, string pageId);

        List<ValidationDataContainer> GetChangedFoldersAndDocuments(string batchId);

        BatchChanges GetBatchChanges(string batchId, Folder folder);

        /// <summary>
        /// Get the lock status of all specified folders and documents.
        /// This function checks the lock status of the specified folders and documents and returns the list of identifiers of these folders and documents along with their lock status.
        /// </summary>
        /// <param name="info"><see cref="CommonInfo"/> object containing request information.</param>
        /// <param name="docIds">A collection of identifiers of the documents to check lock status for.</param>
        /// <param name="folderIds">A collection of identifiers of the folders to check lock status for.</param>
        /// <returns>Lock status of all specified folders and documents.</returns>
        IEnumerable<LockedItem> GetItemsLockStatus(CommonInfo info, IEnumerable<string> docIds, IEnumerable<string> folderIds);

        /// <summary>
        /// Forcefully unlock locked documents and folders.
        /// This function forcefully unlocks the specified folders and documents.
        /// </summary>
        /// <param name="info"><see cref="CommonInfo"/> object containing request information.</param>
        /// <param name="docIds">A collection of identifiers of the documents to unlock.</param>
        /// <param name="folderIds">A collection of identifiers of the folders to unlock.</param>
        void ForceUnlockItems(CommonInfo info, IEnumerable<string> docIds, IEnumerable<string> folderIds);
        #endregion IValidationServices

        #region Synchronization

        /// <summary>
        /// Export, status and cleanup calls work on one document or folder at a time.
        /// </summary>
        TransformationInformation ExportDocument(SessionData sessionData, string documentId);
        TransformationInformation ExportFolder(SessionData sessionData, string folderId);
        BinaryData GetBinary(SessionData sessionData, string binaryId);
        void UpdateDocumentTransferStatus(SessionData sessionData, string documentId, TransferStatus transferStatus);
        void UpdateFolderTransferStatus(SessionData sessionData, string folderId, TransferStatus transferStatus);

        /// <summary>
        /// The binary is imported from a stream with its MIME type.
        /// </summary>
        ImportBinaryInfo ImportBinary(SessionData sessionData, Stream binaryData, string mimeType);
        string ImportDocument(SessionData sessionData, TransformationInformation docInfo);

        string ImportFolder(SessionData sessionData, TransformationInformation folderInfo);

        void CleanUpTransferredDocument(SessionData sessionData, string docId);

        void CleanUpTransferredFolder(SessionData sessionData, string folderId);

        #region TransferServer

        /// <summary>
        /// These transfer overloads take CommonInfo instead of session data but mirror the ones
        /// above.
        /// </summary>
        TransformationInformation ExportDocument(CommonInfo info, string documentId);
        TransformationInformation ExportFolder(CommonInfo info, string folderId);
        BinaryData GetBinary(CommonInfo info, string binaryId);
        void UpdateDocumentTransferStatus(CommonInfo info, string documentId, TransferStatus transferStatus);
        void UpdateFolderTransferStatus(CommonInfo info, string folderId, TransferStatus transferStatus);

        ImportBinaryInfo ImportBinary(CommonInfo info, Stream binaryData, string mimeType);
        string ImportDocument(CommonInfo commonInfo, TransformationInformation docInfo);

        string ImportFolder(CommonInfo commonInfo, TransformationInformation transformationInfo);

        void CleanUpTransferredDocument(CommonInfo info, string docId);

        void CleanUpTransferredFolder(CommonInfo info, string folderId);

        #endregion
        #endregion Synchronization

        #region Capture runtime operations

        /// <summary>
        /// Interpolates from the selected row up to endIndex (-1: the last row).
        /// </summary>
        ChangeContainer Interpolate(string batchId, string docId, FieldIdentity fieldIdentity, int selectedIndex, int endIndex);

        #endregion
    }

    #endregion Interface IDocumentServices
}
