/*
 * Declares the atomic document-service operations on folders, documents, pages, extensions,
 * renditions, images, online-learning samples and item locks, and most of them take a CommonInfo
 * call context first. Because it extends IDocumentValidationServices, IDocumentServicesCommon and
 * IDisposable, an implementer must supply all three contracts and be disposable. UpdateFieldAction
 * and the flag enum ValidateOption name field update actions and combinable validation steps, and
 * ImagePixelFormat names pixel layouts for image streams.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using Galtarix.CEBPM.ThinClient.DocumentServices.Caching.DataLayer;
using Galtarix.CEBPM.ThinClient.DocumentServices.Caching;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Galtarix.CEBPM.ThinClient.DocumentServices.JsonCommand;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Interface for Atomic service method as defined by MFP SMM
    /// </summary>
    public interface IDocumentServicesAtomic : IDocumentValidationServices, IDocumentServicesCommon, IDisposable
    {
#region IDocumentServicesAtomic methods
        // Folder operations
        Folder GetFolder(CommonInfo info, string folderId);
        /// <summary>
        /// insertIndex is optional and defaults to -1, as in CreateDocuments, CreatePage and the
        /// PageData overload of CreatePages; MoveFolder, MoveDocument, MovePages and CopyPages
        /// instead require the caller to pass an index.
        /// </summary>
        string CreateFolder(CommonInfo info, string parentId, IEnumerable<FieldIdentityValuePair> properties, int insertIndex=-1);
        void DeleteFolder(CommonInfo info, string folderId);
        /// <summary>
        /// Merge, split and move take the source folder id first and the target second; of the four
        /// folder changes, only SplitFolder has a result, a string.
        /// </summary>
        void MergeFolder(CommonInfo info, string folderId, string toFolderId);
        string SplitFolder(CommonInfo info, string folderId, int index);
        void MoveFolder(CommonInfo info, string folderId, string toFolderId, int insertIndex);
        // Document operations 
        DocumentSortResult GetDocumentsInOrder(
              string folderId,
              string field1NameForSort,
              string field2NameForSort=null,
              string field3NameForSort=null,
              bool ascending=true);
        
        /// <summary>
        /// Takes the folder type XML and folder properties together with the document inputs, so
        /// one call carries both folder and document data; insertIndex defaults to -1.
        /// </summary>
        IEnumerable<DocumentIdentity> CreateDocuments(
              CommonInfo info,
              string parentId,
              string folderTypeXml,
              IEnumerable<FieldIdentityValuePair> folderProps,
              IEnumerable<DocumentDataInput> documentDataList,
              int insertIndex=-1);

        void DeleteDocument(CommonInfo info, string docId);
        void DeleteDocuments(CommonInfo info, IEnumerable<string> docIds);

        void MergeDocument(CommonInfo info, string docId, string toDocId);
        /// <summary>
        /// Unlike MergeDocument, the batch form has no separate target id; only the list of
        /// document ids is passed.
        /// </summary>
        void MergeDocuments(CommonInfo info, IEnumerable<string> docIds);

        /// <summary>
        /// inheritData is false unless passed; SplitDocumentAndClassify takes a sequence of
        /// SplitDocumentInfo and returns a sequence of strings instead of one.
        /// </summary>
        string SplitDocument(CommonInfo info, string docId, int pageIndex, bool inheritData = false);
        IEnumerable<string> SplitDocumentAndClassify(CommonInfo info, string docId, IEnumerable<SplitDocumentInfo> documentSplittingInfo);

        void MoveDocument(CommonInfo info, string docId, string folderId, int insertIndex);
        string CopyDocument(CommonInfo info, string docId, string folderId, int insertIndex = -1);
        /// <summary>
        /// targetDocId is passed by ref, so the method may assign it and the caller's variable sees
        /// the new value; copyOptions defaults to CopyOptions.Default.
        /// </summary>
        string CopyDocument(CommonInfo info, string srcDocId, ref string targetDocId, IEnumerable<string> fieldNames, CopyOptions copyOptions = CopyOptions.Default);
        
        // Document or Folder logical extensions
        void SaveTextExtension(CommonInfo info, string docId, string name, string text);
        string GetTextExtension(CommonInfo info, string docId, string name);
        void SaveBinaryExtension(CommonInfo info, string docId, string name, string mimeType, Stream data);
        /// <summary>
        /// mimeType comes back through an out parameter beside the stream; the page, folder,
        /// rendition, image and source-file getters follow the same pattern.
        /// </summary>
        Stream GetBinaryExtension(CommonInfo info, string docId, string name, out string mimeType);
        void DeleteExtension(CommonInfo info, string docId, string name);

        // Document content query operations
        DocumentContentSummary GetDocumentContentSummary(CommonInfo info, string documentId);

        // Document Page operations
        void SavePageTextExtension(CommonInfo info, string docId, string pageId, string name, string text);
        string GetPageTextExtension(CommonInfo info, string docId, string pageId, string name);

        void SavePageBinaryExtension(CommonInfo info, string docId, string pageId, string name, string mimeType, Stream data);
        Stream GetPageBinaryExtension(CommonInfo info, string docId, string pageId, string name, out string mimeType);

        void DeletePageExtension(CommonInfo info, string docId, string pageId, string name);

        void SaveFolderTextExtension(CommonInfo info, string folderId, string name, string text);
        string GetFolderTextExtension(CommonInfo info, string folderId, string name);

        void SaveFolderBinaryExtension(CommonInfo info, string folderId, string name, string mimeType, Stream data);
        Stream GetFolderBinaryExtension(CommonInfo info, string folderId, string name, out string mimeType);

        void DeleteFolderExtension(CommonInfo info, string folderId, string name);

        void SavePageTextExtensions(CommonInfo info, string docId, IEnumerable<PageTextExtension> pageTextExtensions);
        /// <summary>
        /// GetPageTextExtensions and DeletePageExtensions address pages by int index and pass one
        /// extension name for all of them, whereas the single-page members take a string pageId.
        /// </summary>
        IEnumerable<PageTextExtension> GetPageTextExtensions(CommonInfo info, string docId, IEnumerable<int> pageIndexes, string name);
        void DeletePageExtensions(CommonInfo info, string docId, IEnumerable<int> pageIndexes, string name);

        CommonInfo ReportExportDocument(CommonInfo info, string docId, string exportConnectorId, string exportedId,
                                        bool lastDocument = true);
        void ReportCompleteDocumentProcessing(CommonInfo info, IEnumerable<string> docIds);

        // Document manipulation
        void UpdateDocumentType(CommonInfo info, string docId, string documentTypeXml, double confidenceLevel = 0,
                                bool classificationConfident = true);

        void RejectDocument(CommonInfo info, string docId, string rejectionNote);
        void UnrejectDocument(CommonInfo info, string docId);
        /// <summary>
        /// The batch reject and unreject members take List&lt;string&gt;, not IEnumerable, so a
        /// lazy sequence has to be materialized, for example with ToList, before the call.
        /// </summary>
        void RejectDocuments(CommonInfo info, List<string> docIds, string rejectionNote);
        void UnrejectDocuments(CommonInfo info, List<string> docIds);
        void UpdateDocumentVariant(CommonInfo info, string documentId, VariantInfo variantInfo);

        /// <summary>
        /// There are three CreatePages overloads. Images can be given as ImageIdentifier values or
        /// as string ids, both with an optional skipLicensing, or as PageData with insertIndex and
        /// generateThumbnails, which defaults to true. A List&lt;string&gt; argument binds to the
        /// string-id overload.
        /// </summary>
        ICollection<string> CreatePages(CommonInfo info, string docId, IEnumerable<ImageIdentifier> imageIdentifiers, bool skipLicensing = false);
        ICollection<string> CreatePages(CommonInfo info, string docId, IEnumerable<string> imageIds, bool skipLicensing = false);
                                            

        ICollection<string> CreatePages(CommonInfo info, string docId, IEnumerable<PageData> pageDataList, int insertIndex = -1, bool generateThumbnails = true);
        /// <summary>
        /// This overload takes page content as FilePathData; IDocumentServicesCommon declares
        /// another CreatePage taking StreamData and a mimeType, so an implementer exposes both.
        /// </summary>
        string CreatePage(CommonInfo info, string docId, IEnumerable<FieldIdentityValuePair> properties, FilePathData filePath, int insertIndex=-1);

        void UpdatePages(CommonInfo info, string docId, IDictionary<int, PageData> pageDataList);
        void DeletePages(CommonInfo info, string docId, IEnumerable<int> pageIndexes);

        void MovePages(CommonInfo info, string docId, string toDocId, IEnumerable<int> pageIndexes, int insertIndex);
        void CopyPages(CommonInfo info, string docId, string toDocId, IEnumerable<int> pageIndexes, int insertIndex);

        /// <summary>
        /// A single RotationType argument accompanies the whole list of PageImage values.
        /// </summary>
        void RotatePages(CommonInfo info, string docId, IList<PageImage> pageImages, RotationType imgRotation);

        void RejectPages(CommonInfo info, string docId, IEnumerable<int> pageIndexes, string rejectionNote);
        void UnrejectPages(CommonInfo info, string docId, IEnumerable<int> pageIndexes);


        // Image Services (for Coding Forms)
        Stream GetPageRendition(CommonInfo info, string docId, string pageId, string imageId, string renditionName, out string mimeType, string desiredFormat = null);
        Rendition GetPageRenditionInfo(CommonInfo info, string docId, string pageId, string renditionName);
        /// <summary>
        /// SavePageRendition and GetPageRenditionInfo return a Rendition, while DeletePageRendition
        /// and SetPageSourceImageFromRendition return nothing.
        /// </summary>
        Rendition SavePageRendition(CommonInfo info, string docId, string pageId, string renditionName, string mimeType, Stream imageStream);
        void DeletePageRendition(CommonInfo info, string docId, string pageId, string renditionName);
        void SetPageSourceImageFromRendition(CommonInfo info, string docId, string pageId, string renditionName);


        /// <summary>
        /// The two GetImage overloads address an image either by document and page id or directly
        /// by image id; desiredWidth and desiredHeight default to -1 and desiredFormat to null.
        /// </summary>
        Stream GetImage(CommonInfo info, string docId, string pageId, out string mimeType, int desiredWidth = -1, int desiredHeight = -1, string desiredFormat = null);
        Stream GetImage(CommonInfo info, string imageId, out string mimeType, int desiredWidth = -1, int desiredHeight = -1, string desiredFormat = null);
        Stream GetSourceFile(CommonInfo info, string docId, out string mimeType);
        void UpdateSourceFile(CommonInfo info, string docId, string mimeType, Stream dataStream);
        bool DeleteSourceFile(CommonInfo info, string docId);
        void DeleteImage(CommonInfo info, string imageId);

        IList<FieldAlternative> GetDocumentFieldAlternatives(
            CommonInfo info,
            string docId,
            FieldIdentity fieldIdentity);

        /// <summary>
        /// The online-learning members are keyed by an onlineLearningFolderId string and take no
        /// CommonInfo; CreateOnlineFolder takes maxSamples, and UpdateMaxNewSamples passes a new
        /// maxNewSamples for an existing id.
        /// </summary>
        int AvailableNewSamples(string onlineLearningFolderId);

        Stream GetNewSamples(string onlineLearningFolderId);

        /// <summary>
        /// Takes a restart flag plus maxSize and maxDocs and returns a byte array, in contrast to
        /// GetNewSamples, which returns a Stream.
        /// </summary>
        byte[] GetNewSampleChunk(string onlineLearningFolderId, bool restart, int maxSize, int maxDocs);

        int ResetNewSamples(string onlineLearningFolderId);
        int DeleteDownloadedNewSamples(string onlineLearningFolderId);
        string CreateOnlineFolder(int maxSamples);
        Folder GetOnlineFolder(string batchId, string onlineFolderId);
        void UpdateMaxNewSamples(string onlineLearningFolderId, int maxNewSamples);
        /// <summary>
        /// Lock queries and forced unlocks take document ids and folder ids as two separate
        /// sequences in one call.
        /// </summary>
        IEnumerable<LockedItem> GetItemsLockStatus(
            CommonInfo info,
            IEnumerable<string> docIds,
            IEnumerable<string> folderIds);


        void ForceUnlockItems(
            CommonInfo info,
            IEnumerable<string> docIds,
            IEnumerable<string> folderIds);

        /// <summary>
        /// Save (what we will read from) trasnfered data bin/data files.
        /// </summary>
        string SaveTransferredData(CommonInfo info, Folder folder, Document document);
#endregion

    }

    /// <summary>
    /// The members have implicit values 0 to 7 in declaration order, so inserting one in the middle
    /// renumbers the ones after it; the last four are other names of earlier members.
    /// </summary>
    internal enum UpdateFieldAction
    {
        /// <summary>
        /// The implicit values are Update 0, Confirm 1, ForceValid 2, Verify 3, Unverify 4, None 5,
        /// CorrectionsMade 6 and ForceVerification 7.
        /// </summary>
        Update,
        Confirm,
        ForceValid,
        Verify,
        Unverify,
        None,
        CorrectionsMade,
        ForceVerification,
        /// <summary>
        /// Each alias shares its target's value, so SetValue is 0, Override 2, SetVerified 3 and
        /// ClearVerified 4; ToString on such a value may print either name.
        /// </summary>
        SetValue = Update,
        Override = ForceValid,
        SetVerified = Verify,
        ClearVerified = Unverify
    }

    /// <summary>
    /// The bit flags are Update 1, Confirm 2, Force 4 and Verify 8, so Update | Verify is 9;
    /// because it has no access modifier, the enum is internal.
    /// </summary>
    [Flags]
    enum ValidateOption
    {
        None    = 0,
        Update  = 1 << 0, 
        Confirm = 1 << 1,
        Force   = 1 << 2,        
        Verify  = 1 << 3,
        /// <summary>
        /// 0x7FFF is 32767, with bits 0 through 14 set, which covers the four defined flags and
        /// eleven higher bits that no member names.
        /// </summary>
        All = 0x7FFF
    }

    /// <summary>
    /// This enum defines the types used for the format of the stream
    /// returned from the GetImage method.
    /// </summary>
    public enum ImagePixelFormat
    {
        /// <summary>
        /// Each pixel is 1 bit. White is 1. black is 0.
        /// </summary>
        Binary,
        /// <summary>
        /// The stream will use a gray color scale. Each pixel is 24 bits
        /// </summary>
        Gray, 
        /// <summary>
        /// Each pixel is 24 bits, but the pixels are no longer guarenteed
        /// to be gray only values.  It is not currently supported.
        /// </summary>
        Color, 
        /// <summary>
        /// Not Supported
        /// </summary>
        Indexed
    };
}
