using System;
using System.Collections.Generic;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Galtarix.TaldeRo.DocumentServices.Api.Structures;
using VariantInfo = Galtarix.TaldeRo.DocumentServices.Api.Structures.VariantInfo;

namespace Galtarix.TaldeRo.DocumentServices.Api
{
    public interface IThinClientService : IDocumentServicesBase, IDisposable
    {
        BatchEditResults SwapFrontAndBackSides(string docId, string sheetId);

        /// <summary>
        /// One call sets or clears rejection for every listed document.
        /// </summary>
        BatchEditResults UpdateRejectionStates(IList<string> docIds, bool isRejected, string rejectionNote);

        string GetSessionActivityVariant();

        string GetBatchBaseFolderId();

        void UpdateDocumentTypeXmlMap(IDictionary<string, string> documentTypeXmlMap);

        string UnloadBatch(SessionState state, string json = null, bool systemChangeMode = false);

        void UpdateBatch(SessionUpdateData data);

        void SaveChanges(ChangeContainer changes);

        ValidationDataContainer GetPostValidationUpdates(bool isFolder, string id, ChangeContainer changes);

        PostProcessUpdates GetPostBatchEditUpdates(bool isSrcFolder, string srcId, bool isDestFolder = false, string destId = null);

        /// <summary>
        /// As GetPostBatchEditUpdates, the source result also reporting the states of the folders
        /// the edit changed (BatchEditResult.UpdateFolderIds) and their ancestors.
        /// </summary>
        PostProcessUpdates GetPostBatchEditUpdates(bool isSrcFolder, string srcId, IEnumerable<string> updateFolderIds, string destId, bool isDestFolder = false);

        ValidationDataContainer GetUpdatedDocument(string docId);

        void SetFieldAsConfirmed(string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field);

        void SetFieldAsForcedValid(string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field);

        ChangeContainer InsertTableRow(string docId, FieldIdentity fieldIdentity, int rowIndex, IEnumerable<KeyValuePair<string, object>> data = null,
            bool parseValue = true, DocumentSdkHandler handler = null);

        /// <summary>
        /// As InsertTableRow, the columns the data does not name starting with the default values
        /// of the column definitions.
        /// </summary>
        ChangeContainer InsertTableRow(string docId, FieldIdentity fieldIdentity, int rowIndex, IEnumerable<KeyValuePair<string, object>> data,
            bool parseValue, DocumentSdkHandler handler, IEnumerable<ColumnDefinition> columnDefinitions);

        ChangeContainer AddPopulatedTableRows(string docId, FieldIdentity fieldIdentity, IList<string> columnNames, IList<IList<object>> values, bool append = false, bool parseValue = true);

        void SetFieldAsVerified(string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field, IDictionary<string, bool> activityVerificationStates = null);

        void SetFieldAsUnverified(string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field, IDictionary<string, bool> activityVerificationStates = null);

        Galtarix.CEBPM.ThinClient.DocumentServices.ImageIdentifier SaveBinary(System.IO.Stream stream, string mimeType, bool generateThumbnail = false, bool includeImageInfo = false);

        Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization.BinaryData GetDocumentSourceFile(string docId, string imageId);

        void DeleteTableRow(string docId, FieldIdentity fieldIdentity, IEnumerable<int> rows, DocumentSdkHandler handler = null);

        void OverrideDocumentProblem(string docId);

        void RestoreDocumentProblem(string docId);

        void OverrideFolderProblem(string folderId);

        void RestoreFolderProblem(string folderId);

        BatchEditResults CreateEmptyFolder(string parentFolderId, int insertIndex = -1);

        BatchEditResults DeleteFolder(string folderId);

        BatchEditResults MoveFolder(string folderId, string toFolderId, int insertIndex);

        BatchEditResults DeleteDocuments(IEnumerable<string> docIds);

        BatchEditResults MergeDocuments(IEnumerable<string> docIds);

        BatchEditResults SplitDocument(string docId, int pageIndex, bool inheritData = false);

        BatchEditResults MoveDocument(string docId, string folderId, int insertIndex);

        BatchEditResults UpdateDocumentType(string docId, string documentTypeXml, double confidenceLevel = 0, bool classificationConfident = true);

        void SetDocumentTypeAsConfirmed(string docId, string documentTypeXml);

        void UpdateDocumentVariant(string docId, VariantInfo variantInfo);

        BatchEditResults DeletePages(string docId, IEnumerable<int> pageIndexes);

        BatchEditResults MovePages(string docId, string toDocId, IEnumerable<int> pageIndexes, int insertIndex);

        BatchEditResults RotatePages(string docId, IList<PageImage> pageImages, RotationType imgRotation, string rendition = null,
            bool preserveOcrData = false, int timeSpent = 0, int numKeyStrokes = 0);

        BatchEditResults RejectPages(string docId, IEnumerable<int> pageIndexes, string rejectionNote);

        BatchEditResults UnrejectPages(string docId, IEnumerable<int> pageIndexes);

        #region Capture runtime operations

        /// <summary>
        /// Loads the batch of the session data this service was created for, with the given type
        /// definitions; unloadBatchJson is the encrypted result of the previous unload (available
        /// volume), or null.
        /// </summary>
        SessionInitResult LoadBatch(BatchInitializationData data, string unloadBatchJson = null);

        /// <summary>
        /// The binary chunk size in bytes the services accept for the given server maximum in KB.
        /// </summary>
        long GetSupportedChunkSizeInBytes(long maximumBinaryChunkSizeKb);

        /// <summary>
        /// Interpolates the table from the selected row up to endIndex (-1: the last row).
        /// </summary>
        ChangeContainer Interpolate(string docId, FieldIdentity fieldIdentity, int selectedIndex, int endIndex = -1, DocumentSdkHandler handler = null);

        ValidationResults GetObjectValidationResults(IExtendedData dataObject);

        void SaveObjectValidationResults(IExtendedData dataObject, ValidationResults validationResults);

        /// <summary>
        /// Hides, in the documents the batch was loaded with, the values of the fields the mask
        /// groups for their document type name.
        /// </summary>
        void ApplyFieldGroupMasks(SessionInitResult sessionInitResult, IEnumerable<MaskFieldGroup> maskFieldGroups);

        #endregion

        #region Capture runtime REST operations

        /// <summary>Saves the page image mapping (JSON) of the batch for the original image rendition.</summary>
        void SavePageImageMapping(string json, string originalImageRendition);

        /// <summary>Replaces the page at the index of the document with the page.</summary>
        BatchEditResults ReplacePage(string docId, Galtarix.CEBPM.ThinClient.DocumentServices.Page page, int replaceIndex);

        /// <summary>Deletes the pages left over by a page replacement and returns the folder as stored.</summary>
        Galtarix.CEBPM.ThinClient.DocumentServices.Folder SynchronizeFolderAfterReplacePages(Galtarix.CEBPM.ThinClient.DocumentServices.Folder folder, string docId, IList<int> pagesIndexesToDelete);

        /// <summary>Loads the session's batch again (after a server switch), unloading the batch it replaces.</summary>
        SessionInitResult ResumeBatch(string oldBatchId);

        /// <summary>Saves the folder hierarchy; the ids of the documents created are added to the list.</summary>
        Galtarix.CEBPM.ThinClient.DocumentServices.Folder SaveFolderHierarchy(Galtarix.CEBPM.ThinClient.DocumentServices.Folder folder, IList<string> createdDocuments);

        /// <summary>Saves a page's image, thumbnail and (optional) original image.</summary>
        Galtarix.CEBPM.ThinClient.DocumentServices.ImageIdentifier SavePageImages(string base64Image, string base64Thumbnail, string base64OriginalImage, string mimeType);

        /// <summary>Burns the redactions into the page images of the document and returns the document.</summary>
        Galtarix.CEBPM.ThinClient.DocumentServices.Document ApplyPermanentRedactions(string docId, IList<PageRectangleData> redactions);

        /// <summary>Saves base64 data as a page image (with a thumbnail) or as a document source file (without).</summary>
        Galtarix.CEBPM.ThinClient.DocumentServices.ImageIdentifier SaveBase64Data(string base64, string mimeType, bool isDocumentSourceFile);

        void SaveBase64Chunk(string imageId, int chunkIndex, string base64Chunk);

        /// <summary>Assembles the saved chunks into one image (with a thumbnail).</summary>
        Galtarix.CEBPM.ThinClient.DocumentServices.ImageIdentifier CommitImageChunks(string imageId, string mimeType);

        DocumentDataContainer GetDocumentData(string docId);

        /// <summary>The page's rendition (its rendition image, else its image) as data and MIME type.</summary>
        Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization.BinaryData GetPageRendition(string docId, string pageId, string imageId, string renditionImageId, string renditionName, string desiredFormat);

        IList<Galtarix.CEBPM.ThinClient.DocumentServices.Page> GetDocumentRenditionsInfo(string docId);

        StickyNote CreateStickyNote(string docId, string pageId, StickyNote stickyNote);

        StickyNote SaveStickyNote(string docId, string pageId, int stickyNoteIndex, StickyNote stickyNote);

        bool DeleteStickyNote(string docId, string pageId, int stickyNoteIndex);

        /// <summary>The batch's changes against the client's folder (the whole batch when fullBatchUpdate).</summary>
        BatchChanges GetBatchChanges(Galtarix.CEBPM.ThinClient.DocumentServices.Folder folder, bool fullBatchUpdate);

        /// <summary>Sets the station the session's further calls are reported from.</summary>
        void UpdateStationId(string stationId);

        #endregion

        #region Page masks

        /// <summary>
        /// The words with the given id, less those under a mask of the document page.
        /// </summary>
        IList<Word> GetWordsMasked(string docId, int pageIndex, string wordsId);

        /// <summary>
        /// The image with its page's masks painted over it (as stored when no page of the batch has it).
        /// </summary>
        System.IO.Stream GetImageMasked(string imageId, out string mimeType, int desiredWidth = -1, int desiredHeight = -1, string desiredFormat = null);

        /// <summary>
        /// The thumbnail of the original image, made from the masked image when its page has masks.
        /// </summary>
        System.IO.Stream GetThumbnailImageMasked(string originalImageId, string thumbnailImageId, out string mimeType, int desiredWidth = -1, int desiredHeight = -1, string desiredFormat = null);

        #endregion
    }
}
