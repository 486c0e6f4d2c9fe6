/*
 * Declares the SDK-facing document service, with folder, document, page, field, extension, image,
 * chunk, transfer, online-learning, mask, annotation and retention operations that mostly take
 * string ids. It extends IDocumentServicesBase, ISdkValidationService and IMaintenanceService, so
 * one implementation carries loading, validation and maintenance calls as well. Some methods name
 * pages by page id and others by integer page index. The using aliases pin BinaryData and
 * VariantInfo to the Api.Structures types, RotationType to the data-layer enum, and PageData and
 * StreamData to the thin client types. Several methods have overloads that take an already loaded
 * data-layer object or an SDK handler.
 */
using System.Collections.Generic;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Licensing;
using Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization;
using Galtarix.TaldeRo.DocumentServices.Api.Structures;
using RotationType = Galtarix.CEBPM.DataLayer.Api.RotationType;
using StreamData = Galtarix.CEBPM.ThinClient.DocumentServices.StreamData;
using VariantInfo = Galtarix.TaldeRo.DocumentServices.Api.Structures.VariantInfo;
using BinaryData = Galtarix.TaldeRo.DocumentServices.Api.Structures.BinaryData;
using PageData = Galtarix.CEBPM.ThinClient.DocumentServices.PageData;

namespace Galtarix.TaldeRo.DocumentServices.Api
{
    public partial interface ISdkService : IDocumentServicesBase, ISdkValidationService, IMaintenanceService
    {
        /// <summary>
        /// Unloads as abandoned the batch sessions of root folders unchanged for the given number of
        /// days; returns the unload results.
        /// </summary>
        IEnumerable<string> CleanupAbandonedSessions(int retentionIntervalInDays);


        #region Folder Operations

        /// <summary>
        /// Applies a set of field/value pairs to a folder; an overload further down also takes a
        /// FolderSdkHandler.
        /// </summary>
        void UpdateFolderPropertyValues(string folderId, IEnumerable<FieldIdentityValuePair> fields);

        /// <summary>
        /// insertIndex defaults to -1 here, as in CreateDocuments, CopyDocument and the
        /// page-creation methods; the move methods require an explicit index.
        /// </summary>
        string CreateFolder(string parentId, IEnumerable<FieldIdentityValuePair> properties, int insertIndex = -1);

        /// <summary>
        /// Takes the folder and an integer index and returns a string; the three-argument overload
        /// further down adds allowRootFolderSplit.
        /// </summary>
        string SplitFolder(string folderId, int index);

        /// <summary>
        /// Folder text extensions are keyed by folder id plus extension name; the get and delete
        /// calls below use the same pair.
        /// </summary>
        void SaveFolderTextExtension(string folderId, string name, string text);

        string GetFolderTextExtension(string folderId, string name);

        /// <summary>
        /// Takes only the name, so the signature does not limit the delete to text extensions;
        /// binary folder extensions use the same id-and-name key.
        /// </summary>
        void DeleteFolderExtension(string folderId, string name);

        /// <summary>
        /// Returns bare values as object[] for the requested identities, where GetFolderProperties
        /// returns PropertyData records for them; an overload further down reads from a loaded
        /// data-layer folder.
        /// </summary>
        object[] GetFolderPropertyValues(string folderId, IEnumerable<FieldIdentity> fieldIdentities);

        PropertyData[] GetFolderProperties(string folderId, IEnumerable<FieldIdentity> fieldIdentities);

        #endregion

        #region Document Operations

        /// <summary>
        /// Takes the same folder type XML, folder properties, document data and insert position as
        /// IDocumentServicesInMemory.CreateDocumentsInMemory, plus the parent id, and returns
        /// DocumentIdentity values.
        /// </summary>
        IEnumerable<DocumentIdentity> CreateDocuments(string parentId, string folderTypeXml, IEnumerable<FieldIdentityValuePair> folderProps, IEnumerable<DocumentDataInput> documentDataList, int insertIndex = -1);

        /// <summary>
        /// pageIndex is an integer position, and inheritData defaults to false; IThinClientService
        /// declares the same signature.
        /// </summary>
        BatchEditResults SplitDocument(string docId, int pageIndex, bool inheritData = false);

        /// <summary>
        /// Takes a SplitDocumentInfo sequence and returns a sequence of BatchEditResults, instead
        /// of the single result that SplitDocument gives.
        /// </summary>
        IEnumerable<BatchEditResults> SplitDocumentAndClassify(string docId, IEnumerable<SplitDocumentInfo> documentSplittingInfo);

        /// <summary>
        /// Takes only the source id and a position and returns a string; the overload with a target
        /// id, field names and CopyOptions is declared further down.
        /// </summary>
        string CopyDocument(string documentId, int insertIndex = -1);

        
        /// <summary>
        /// This single-value overload takes the identity and the value separately, with an optional
        /// textValue that defaults to null; the next one takes them as one FieldIdentityValuePair.
        /// </summary>
        void UpdateDocumentPropertyValue(string docId, FieldIdentity fieldIdentity, object propertyValue, string textValue = null);

        void UpdateDocumentPropertyValue(string docId, FieldIdentityValuePair field);

        /// <summary>
        /// Plural form over FieldIdentityValuePair items; an overload further down adds a
        /// DocumentSdkHandler.
        /// </summary>
        void UpdateDocumentPropertyValues(string docId, IEnumerable<FieldIdentityValuePair> fields);

        void UpdateDocumentVariant(string docId, VariantInfo variantInfo);

        /// <summary>
        /// An overload further down reads the value from a loaded data-layer IDocument instead of
        /// an id.
        /// </summary>
        object GetDocumentPropertyValue(string docId, FieldIdentity fieldIdentity);

        /// <summary>
        /// Returns object[] values, where GetDocumentProperties returns PropertyData[] records for
        /// the same identities.
        /// </summary>
        object[] GetDocumentPropertyValues(string docId, IEnumerable<FieldIdentity> fieldIdentities);

        PropertyData GetDocumentProperty(string docId, FieldIdentity fieldIdentity);

        PropertyData[] GetDocumentProperties(string docId, IEnumerable<FieldIdentity> fieldIdentities);

        /// <summary>
        /// Takes the same document id and extension name as GetDocumentTextExtension and returns a
        /// string.
        /// </summary>
        string GetTextExtension(string docId, string name);

        /// <summary>
        /// Unlike the IThinClientService version, this one takes a VariantInfo and returns nothing;
        /// confidenceLevel defaults to 0 and classificationConfident to true.
        /// </summary>
        void UpdateDocumentType(string docId, string documentTypeXml, VariantInfo variantId, double confidenceLevel = 0, bool classificationConfident = true);

        /// <summary>
        /// Takes an IList of ids with a single rejection note parameter; RejectDocument further
        /// down takes one id.
        /// </summary>
        void RejectDocuments(IList<string> docIds, string rejectionNote);

        void UnrejectDocuments(IList<string> docIds);

        void SaveDocumentTextExtension(string docId, string name, string text);

        /// <summary>
        /// Has the same parameters as SaveDocumentTextExtension.
        /// </summary>
        void SaveTextExtension(string docId, string name, string text);

        string GetDocumentTextExtension(string docId, string name);

        /// <summary>
        /// As with DeleteFolderExtension, the name alone selects the extension.
        /// </summary>
        void DeleteDocumentExtension(string docId, string name);

        #endregion

        #region Page Operations

        /// <summary>
        /// Returns an ICollection&lt;string&gt;, and generateThumbnails defaults to true;
        /// CreatePagesUsingMultiPageTif takes one StreamData instead of a PageData list.
        /// </summary>
        ICollection<string> CreatePages(string docId, IEnumerable<PageData> pageDataList, int insertIndex = -1, bool generateThumbnails = true);

        /// <summary>
        /// This call names pages by page id; the reject, unreject, rotate, move and delete page
        /// calls name them by integer index instead.
        /// </summary>
        object[] GetPagePropertyValues(string docId, string pageId, IEnumerable<FieldIdentity> fieldIdentities);

        /// <summary>
        /// Takes PageProperties items and returns PageProperties items; the document and folder
        /// field property getters follow the same in-and-out shape with FieldProperties.
        /// </summary>
        IEnumerable<PageProperties> GetPageProperties(string docId, IEnumerable<PageProperties> pageProperties);

        ICollection<string> CreatePagesUsingMultiPageTif(string docId, StreamData streamData, int insertIndex = -1, bool generateThumbnails = true);

        /// <summary>
        /// pageIndexes are integer positions in the document, and one rejectionNote is given for
        /// the call.
        /// </summary>
        void RejectPages(string docId, IEnumerable<int> pageIndexes, string rejectionNote);

        void UnrejectPages(string docId, IEnumerable<int> pageIndexes);

        /// <summary>
        /// renditionToRotate defaults to null and preserveOcrData to false.
        /// </summary>
        void RotatePages(string docId, IEnumerable<int> pageIndexes, RotationType rotationType, string renditionToRotate = null, bool preserveOcrData = false);

        /// <summary>
        /// Returns the image streams and fills the out list of MIME types; unlike GetImage, it
        /// takes ImageLoadOptions rather than width, height and format.
        /// </summary>
        IEnumerable<System.IO.Stream> GetImages(IEnumerable<string> imageIds, out IList<string> mimeTypes, ImageLoadOptions loadOptions);

        #endregion

        #region Field Operations

        IList<FieldAlternative> GetDocumentFieldAlternatives(string docId, FieldIdentity fieldIdentity);

        IEnumerable<FieldProperties> GetDocumentFieldProperties(string docId, IEnumerable<FieldProperties> fieldProperties);

        /// <summary>
        /// An overload further down adds withoutReporting and a DocumentSdkHandler.
        /// </summary>
        void UpdateDocumentFieldProperties(string docId, IEnumerable<FieldProperties> fieldProperties);

        IEnumerable<FieldProperties> GetFolderFieldProperties(string folderId, IEnumerable<FieldProperties> fieldProperties);

        /// <summary>
        /// An overload further down adds a FolderSdkHandler.
        /// </summary>
        void UpdateFolderFieldProperties(string folderId, IEnumerable<FieldProperties> fieldProperties);

        /// <summary>
        /// Finds the table field by its string id; an overload further down works on a loaded
        /// IFieldCollection.
        /// </summary>
        FieldProperties GetTableFieldColumns(string docId, string fieldId);

        /// <summary>
        /// data is optional name/value pairs, null by default, and parseValue defaults to true; the
        /// result comes back as a ChangeContainer.
        /// </summary>
        ChangeContainer InsertTableRow(string docId, FieldIdentity fieldIdentity, int rowIndex, IEnumerable<KeyValuePair<string, object>> data = null, bool parseValue = true);

        /// <summary>
        /// rows lists the integer row positions to remove.
        /// </summary>
        void DeleteTableRow(string docId, FieldIdentity fieldIdentity, IEnumerable<int> rows);

        /// <summary>
        /// Interpolates from the selected row up to endIndex (-1: the last row).
        /// </summary>
        ChangeContainer Interpolate(string docId, FieldIdentity fieldIdentity, int selectedIndex, int endIndex = -1);

        #endregion

        AvailableVolume GetAvailablePageVolume();


        #region Operations forwarded to the thin client document services

        /// <summary>
        /// insertIndex has no default here, nor in MoveFolder and MovePages.
        /// </summary>
        void MoveDocument(string docId, string folderId, int insertIndex);

        void MoveFolder(string folderId, string toFolderId, int insertIndex);

        void MergeDocuments(IEnumerable<string> docIds);

        /// <summary>
        /// Both flags default to false; DeleteDocuments takes the same two flags for a set of ids.
        /// </summary>
        void DeleteDocument(string docId, bool markCompleted = false, bool allowDeleteOnlineLearningDocument = false);

        void DeleteDocuments(IEnumerable<string> docIds, bool markCompleted = false, bool allowDeleteOnlineLearningDocument = false);

        /// <summary>
        /// Returns a DeletedObjectsInfo, while the document delete calls return nothing.
        /// </summary>
        DeletedObjectsInfo DeleteFolder(string folderId, bool markCompleted = false, bool allowDeleteOnlineLearningFolder = false);

        void RejectDocument(string docId, string rejectionNote);

        void ReportCompleteDocumentProcessing(IEnumerable<string> docIds);

        DocumentContentSummary GetDocumentContentSummary(string docId);

        /// <summary>
        /// The first sort field is required, and the second and third default to null; one
        /// ascending flag, true by default, is given for the whole call.
        /// </summary>
        DocumentSortResult GetDocumentsInOrder(string folderId, string field1NameForSort, string field2NameForSort = null, string field3NameForSort = null, bool ascending = true);

        /// <summary>
        /// Takes document ids and folder ids as two separate sequences.
        /// </summary>
        void ForceUnlockItems(IEnumerable<string> docIds, IEnumerable<string> folderIds);

        void RemoveSessionOrphans(string batchId);

        /// <summary>
        /// Returns the data-layer IDocument, unlike the Document that
        /// IDocumentServicesBase.GetDocument returns.
        /// </summary>
        Galtarix.CEBPM.DataLayer.Api.IDocument GetDataLayerDocument(string docId);

        Galtarix.CEBPM.DataLayer.Api.IFolder GetDataLayerFolder(string folderId);

        void MovePages(string docId, string toDocId, IEnumerable<int> pageIndexes, int insertIndex);

        void DeletePages(string docId, IEnumerable<int> pageIndexes);

        /// <summary>
        /// Pairs each page index with its new PageData in a dictionary, so any index can appear at
        /// most once.
        /// </summary>
        void UpdatePages(string docId, IDictionary<int, PageData> pageDataList);

        /// <summary>
        /// Words are updated per page id, not per page index.
        /// </summary>
        void UpdateWords(string docId, string pageId, IEnumerable<Word> wordUpdates);

        /// <summary>
        /// Returns a bool and also gives back page indexes through the out parameter.
        /// </summary>
        bool GetDocumentHasRejectedPages(string docId, out IEnumerable<int> pageIndexes);

        /// <summary>
        /// desiredWidth and desiredHeight default to -1 and desiredFormat to null; the next
        /// overload takes a document id and a page id instead of an image id.
        /// </summary>
        System.IO.Stream GetImage(string imageId, out string mimeType, int desiredWidth = -1, int desiredHeight = -1, string desiredFormat = null);

        System.IO.Stream GetImage(string docId, string pageId, out string mimeType, int desiredWidth = -1, int desiredHeight = -1, string desiredFormat = null);

        /// <summary>
        /// Takes a stream; tiffIfNoMimeType defaults to false, and size and pixel format are
        /// nullable, null by default.
        /// </summary>
        System.IO.Stream ConvertImage(System.IO.Stream stream, string mimeType = null, bool tiffIfNoMimeType = false, System.Drawing.Size? size = null, ImagePixelFormat? pixelFormat = null);

        /// <summary>
        /// preferredDocDataType defaults to DocumentDataType.AnyAvailable, the file type to null
        /// and tiffIfNoFileType to false.
        /// </summary>
        DocumentFileData GetDocumentFileData(string docId, string documentFileType = null, bool tiffIfNoFileType = false, DocumentDataType preferredDocDataType = DocumentDataType.AnyAvailable);

        BinaryData GetDocumentSourceFile(string docId);

        void UpdateDocumentSourceFile(string docId, BinaryData sourceFile);

        /// <summary>
        /// Takes an existing source file id in place of the bytes.
        /// </summary>
        void UpdateDocumentSourceFile(string docId, string sourceFileId);

        bool DeleteSourceFile(string docId);

        /// <summary>
        /// Across these calls, renditions are keyed by document id, page id and rendition name;
        /// this one returns a Rendition record rather than the data.
        /// </summary>
        Rendition GetPageRenditionInfo(string docId, string pageId, string renditionName);

        BinaryData GetPageRendition(string docId, string pageId, string renditionName);

        void SavePageRendition(string docId, string pageId, string renditionName, BinaryData renditionData);

        void DeletePageRendition(string docId, string pageId, string renditionName);

        void SetPageSourceImageFromRendition(string docId, string pageId, string renditionName);

        /// <summary>
        /// Document and folder binary extensions use the aliased BinaryData, while page binary
        /// extensions take a Stream with a separate MIME type.
        /// </summary>
        void SaveDocumentBinaryExtension(string docId, string name, BinaryData data);

        BinaryData GetDocumentBinaryExtension(string docId, string name);

        void SaveFolderBinaryExtension(string folderId, string name, BinaryData data);

        BinaryData GetFolderBinaryExtension(string folderId, string name);

        void SavePageTextExtension(string docId, string pageId, string name, string text);

        string GetPageTextExtension(string docId, string pageId, string name);

        void SavePageTextExtensions(string docId, IEnumerable<PageTextExtension> pageTextExtensions);

        void SavePageBinaryExtension(string docId, string pageId, string name, string mimeType, System.IO.Stream data);

        /// <summary>
        /// Returns the stream and gives the MIME type through the out parameter.
        /// </summary>
        System.IO.Stream GetPageBinaryExtension(string docId, string pageId, string name, out string mimeType);

        void DeletePageExtension(string docId, string pageId, string name);

        /// <summary>
        /// StoreChunk, MergeChunks, GetImageChunkCount and DeleteChunks all take the same
        /// chunkGroupId.
        /// </summary>
        void StoreChunk(string chunkGroupId, int chunkIndex, byte[] buffer, int offset, int count);

        string MergeChunks(string chunkGroupId, string mimeType);

        int GetImageChunkCount(string chunkGroupId);

        /// <summary>
        /// Export returns TransformationInformation, which ImportDocument takes back and answers
        /// with a string; ExportFolder and ImportFolder pair the same way.
        /// </summary>
        TransformationInformation ExportDocument(string docId);

        TransformationInformation ExportFolder(string folderId);

        string ImportDocument(TransformationInformation docInfo);

        string ImportFolder(TransformationInformation folderInfo);

        ImportBinaryInfo ImportBinary(System.IO.Stream binaryData, string mimeType);

        /// <summary>Stores the bytes (offset, length) as a binary and returns its id.</summary>
        string StoreBinaryData(byte[] data, string mimeType, int offset, int length);

        /// <summary>Stores the binary mappings (JSON) of the document or folder for the original image rendition.</summary>
        void SaveBinaryMappings(string objectId, bool isFolder, string json, string originalImageRendition);

        /// <summary>
        /// Returns the Synchronization BinaryData, written out in full, not the Api.Structures type
        /// that BinaryData is aliased to above.
        /// </summary>
        Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization.BinaryData GetBinary(string binaryId);

        void CleanUpTransferredDocument(string docId);

        void CleanUpTransferredFolder(string folderId);

        /// <summary>
        /// The online learning calls all take an onlineLearningFolderId; CreateOnlineLearningFolder
        /// takes maxSamples and returns a string.
        /// </summary>
        int AvailableNewSamples(string onlineLearningFolderId);

        System.IO.Stream GetNewSamples(string onlineLearningFolderId);

        /// <summary>
        /// Takes restart, maxSize and maxDocs and returns the chunk as a byte array.
        /// </summary>
        byte[] GetNewSampleChunk(string onlineLearningFolderId, bool restart, int maxSize, int maxDocs);

        int ResetNewSamples(string onlineLearningFolderId);

        int DeleteDownloadedNewSamples(string onlineLearningFolderId);

        string CreateOnlineLearningFolder(int maxSamples);

        /// <summary>
        /// handler defaults to null; SetFolderFieldsStatus has the same shape for folders.
        /// </summary>
        void SetDocumentFieldsStatus(string docId, IEnumerable<FieldStatusData> fieldsStatus, DocumentSdkHandler handler = null);

        IEnumerable<string> GetAllPageTextExtensions(string docId, string pageId, IEnumerable<string> names);

        IEnumerable<string> GetDocumentTextExtensions(string docId, IEnumerable<string> names);

        /// <summary>
        /// Takes a row count, not row data, unlike InsertTableRow.
        /// </summary>
        void InsertTableRows(string docId, FieldIdentity fieldIdentity, int insertIndex, int rowsNumber);

        void SetFolderFieldsStatus(string folderId, IEnumerable<FieldStatusData> fieldsStatus, FolderSdkHandler handler = null);

        #endregion

        #region Capture document operations

        /// <summary>
        /// Takes data-layer search criteria but returns Folder objects; SearchDocuments does the
        /// same for documents.
        /// </summary>
        IEnumerable<Folder> SearchFolders(Galtarix.CEBPM.DataLayer.Api.FolderSearchCriteria criteria);

        IEnumerable<Document> SearchDocuments(Galtarix.CEBPM.DataLayer.Api.DocumentSearchCriteria criteria);

        /// <summary>
        /// With allowRootFolderSplit, a root folder is split into a new root folder.
        /// </summary>
        string SplitFolder(string folderId, int index, bool allowRootFolderSplit);

        /// <summary>
        /// Unlike the other CopyDocument, it names both a source and a target document, with field
        /// names and CopyOptions.
        /// </summary>
        string CopyDocument(string srcDocId, string targetDocId, IEnumerable<string> fieldNames, CopyOptions copyOptions);

        void UpdateFolderPropertyValues(string folderId, IEnumerable<FieldIdentityValuePair> fields, FolderSdkHandler handler);

        void UpdateDocumentPropertyValues(string docId, IEnumerable<FieldIdentityValuePair> fields, DocumentSdkHandler handler);

        void UpdateFolderFieldProperties(string folderId, IEnumerable<FieldProperties> fieldProperties, FolderSdkHandler handler);

        /// <summary>
        /// Without reporting, the change is not reported (as for field status changes).
        /// </summary>
        void UpdateDocumentFieldProperties(string docId, IEnumerable<FieldProperties> fieldProperties, bool withoutReporting, DocumentSdkHandler handler);

        /// <summary>
        /// Reads from an IDocument the caller already holds rather than loading by id.
        /// </summary>
        object GetDocumentPropertyValue(Galtarix.CEBPM.DataLayer.Api.IDocument document, FieldIdentity fieldIdentity);

        object[] GetFolderPropertyValues(Galtarix.CEBPM.DataLayer.Api.IFolder folder, IEnumerable<FieldIdentity> fieldIdentities);

        FieldProperties GetTableFieldColumns(Galtarix.CEBPM.DataLayer.Api.IFieldCollection fields, string fieldId);

        /// <summary>
        /// includeHierarchy is one flag for both the document id and folder id sets.
        /// </summary>
        IEnumerable<LockedItem> GetItemsLockStatus(IEnumerable<string> docIds, IEnumerable<string> folderIds, bool includeHierarchy);

        void ReportExportDocuments(IEnumerable<ReportingExportData> exportData, bool completeProcessing, System.DateTime startTime);

        /// <summary>
        /// The page mask calls name the page by integer index, and the add calls take the color as
        /// an int.
        /// </summary>
        bool AddPageMaskForField(string docId, int pageIndex, string fieldName, int color);

        /// <summary>
        /// The rectangle is given as left, top, right and bottom ints, the same order that
        /// RemovePageMasks uses.
        /// </summary>
        bool AddPageMaskForRegion(string docId, int pageIndex, int left, int top, int right, int bottom, int color);

        /// <summary>
        /// Returns an int, while the add calls and RemoveAllPageMasks return a bool.
        /// </summary>
        int RemovePageMasks(string docId, int pageIndex, int left, int top, int right, int bottom);

        bool RemoveAllPageMasks(string docId, int pageIndex);

        IList<PageMask> GetAllPageMasks(string docId, int pageIndex);

        IList<Word> GetAllMaskedWords(string docId, int pageIndex);

        /// <summary>
        /// Returns a dictionary of PageRectangles keyed by int.
        /// </summary>
        Dictionary<int, PageRectangles> GetPageMasks(string docId);

        /// <summary>
        /// Takes the same optional size and format parameters as GetImage.
        /// </summary>
        System.IO.Stream GetMaskedPageImage(string docId, string pageId, out string mimeType, int desiredWidth = -1, int desiredHeight = -1, string desiredFormat = null);

        byte[] GetPageImageSnippet(string docId, string pageId, string renditionName, System.Drawing.Rectangle rectangle);

        /// <summary>
        /// fileType and tiffIfNoFileType have no defaults here, unlike GetDocumentFileData.
        /// </summary>
        DocumentFileData GetDocumentRenditionsFile(string docId, string renditionName, string fileType, bool tiffIfNoFileType, DalsaTix.Core.Model.Enumerations.IncludeAnnotationOption includeAnnotations);

        DocumentFileData GetDocumentFileDataToStream(string docId, IStreamProvider streamProvider, string fileType = null, bool tiffIfNoFileType = false);

        /// <summary>
        /// This overload and the next differ only in the rotation enum: AutorotationType from the
        /// core model here, AutoRotationType in the other.
        /// </summary>
        System.IO.Stream GetDocumentPagesAsImage(string docId, string renditionName, IList<int> pageNumbers, DalsaTix.Core.Model.Enumerations.IncludeAnnotationOption includeAnnotations, string fileType, DalsaTix.Core.Model.Capture.AutorotationType rotationType);

        /// <summary>
        /// The given pages (1-based numbers) as one image file, with the SDK's rotation choice.
        /// </summary>
        System.IO.Stream GetDocumentPagesAsImage(string docId, string renditionName, IList<int> pageNumbers, DalsaTix.Core.Model.Enumerations.IncludeAnnotationOption includeAnnotations, string fileType, AutoRotationType rotationType);

        /// <summary>
        /// One page (0-based index) as an image file.
        /// </summary>
        System.IO.Stream GetPageAsImage(string docId, string renditionName, int pageIndex, DalsaTix.Core.Model.Enumerations.IncludeAnnotationOption includeAnnotations, string fileType, AutoRotationType rotationType);

        void DeleteChunks(string chunkGroupId);

        /// <summary>
        /// Returns the raw bytes for a binary id, where GetBinary returns a BinaryData object.
        /// </summary>
        byte[] DownloadBinaryData(string binaryId);

        /// <summary>
        /// Deletes the documents of each root folder and returns the ids of the deleted documents.
        /// </summary>
        DeletedObjectsInfo DeleteFolderDocuments(IEnumerable<Galtarix.CEBPM.DataLayer.Api.FolderRetentionData> folders);

        /// <summary>
        /// Takes a document id; MarkFolderDocumentsAsFinished takes a folder id.
        /// </summary>
        void MarkDocumentAsFinished(string docId);

        void MarkFolderDocumentsAsFinished(string folderId);

        IReadOnlyDictionary<int, PageAnnotationEntities> GetAnnotationEntities(string docId);

        void DeleteAnnotationEntities(string docId);

        /// <summary>
        /// Replaces the annotations, sticky notes and masks of the pages named in the dictionaries;
        /// redactions are burnt into the page images.
        /// </summary>
        void SaveAnnotationEntitiesAndRedactImages(string docId,
            IReadOnlyDictionary<int, IReadOnlyList<Galtarix.CEBPM.DataLayer.Api.IAnnotation>> annotations,
            IReadOnlyDictionary<int, IReadOnlyList<StickyNote>> stickyNotes,
            IReadOnlyDictionary<int, PageRectangles> masks,
            IReadOnlyDictionary<int, PageRectangles> redactions);

        /// <summary>
        /// Replaces the document's generated PDF with the bytes, or, when there are none, with the
        /// stored binary of the id.
        /// </summary>
        void UpdateGeneratedPdf(string docId, byte[] data, string binaryDataId);

        /// <summary>
        /// Adds the bookmarks at insertIndex (-1: after the others), first removing the existing
        /// ones when clearExisting is set.
        /// </summary>
        void AddPdfBookmarks(string docId, IReadOnlyCollection<Galtarix.CEBPM.DataLayer.Imaging.PDF.PdfBookmark> bookmarks, PdfBookmarkTarget target, bool clearExisting, int insertIndex);

        /// <summary>
        /// The bytes held by the database blob storage.
        /// </summary>
        long GetBlobStorageSize();

        /// <summary>
        /// How many documents were created from fromTime (inclusive) to toTime (exclusive).
        /// </summary>
        int GetNumberOfCreatedDocuments(System.DateTime fromTime, System.DateTime toTime);

        /// <summary>
        /// The documents the retention query allows to delete, with the internal ids of their root folders.
        /// </summary>
        IEnumerable<Galtarix.CEBPM.DataLayer.Api.Retention.DocumentRetentionInfo> FindDocuments(Galtarix.CEBPM.DataLayer.Api.Retention.RetentionQueryData retentionQueryData);

        /// <summary>
        /// Returns a count; TakePendingDeleteBinariesForCleanUp returns PendingDeleteBinaryChunk
        /// items, and the cleanup and delete calls below each take one of them.
        /// </summary>
        int GetNumberOfPendingDeleteBinaries();

        IList<Galtarix.CEBPM.DataLayer.Api.Retention.PendingDeleteBinaryChunk> TakePendingDeleteBinariesForCleanUp(int takeChunkSize, int resultChunkSize);

        /// <summary>
        /// timeLimit is a TimeSpan given for each chunk.
        /// </summary>
        void CleanUpPendingDeleteBinaries(Galtarix.CEBPM.DataLayer.Api.Retention.PendingDeleteBinaryChunk binaryChunk, System.TimeSpan timeLimit);

        void DeletePendingDeleteBinariesChunk(Galtarix.CEBPM.DataLayer.Api.Retention.PendingDeleteBinaryChunk binaryChunk);

        /// <summary>
        /// The internal ids of the root folders created from fromTime on that hold no document,
        /// except those named in folderIdsToSkip.
        /// </summary>
        IReadOnlyList<long> SearchEmptyFolders(System.DateTime fromTime, IReadOnlyList<string> folderIdsToSkip);

        /// <summary>
        /// Deletes the root folders of the internal ids that are still empty; returns their ids.
        /// </summary>
        IReadOnlyList<string> DeleteEmptyFolders(IReadOnlyList<long> emptyRootFolderIds);

        /// <summary>
        /// The internal ids of the root folders of the folders (isFolder) or documents.
        /// </summary>
        IReadOnlyList<long> GetRootInternalIds(IReadOnlyList<string> uniqueIds, bool isFolder);

        /// <summary>
        /// The ids of the batches whose session data belongs to the session.
        /// </summary>
        IEnumerable<string> GetBatchIdsForSession(string sessionId);

        #endregion
    }
}
