using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.TaldeRo.DocumentServices.Api.Structures;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Galtarix.TaldeRo.DocumentServices.Api;
using Word = Galtarix.CEBPM.ThinClient.DocumentServices.Word;
using ImageIdentifier = Galtarix.CEBPM.ThinClient.DocumentServices.ImageIdentifier;
using Page = Galtarix.CEBPM.ThinClient.DocumentServices.Page;
using Folder = Galtarix.CEBPM.ThinClient.DocumentServices.Folder;
using DalsaTix.Integration.Common.ErrorHandling;

namespace Agility.Sdk.Model.Interfaces.Services
{
    using Document = Galtarix.CEBPM.ThinClient.DocumentServices.Document;
    /// <summary>
    /// This service contract describes the restful service operations,
    /// which relate to Capture Runtime. This interface replaces the old
    /// binary interface for some REST-related operations.
    /// </summary>
    [ServiceKnownType(typeof(MemoryStream))]
    [ServiceContract(
        Namespace = "http://www.vendor.example/agility/services/sdk",
        Name = "ICaptureRuntimeRestService")]
    public interface ICaptureRuntimeRestService
    {
        #region Contract Definition

        /// <summary>
        /// It saves the page image mapping.
        /// </summary>
        /// <param name="originalImageRendition">Original image rendition</param>
        /// <param name="json">JSON parameters</param>
        [OperationContract]
        [WebInvoke(
            BodyStyle = WebMessageBodyStyle.Wrapped,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        void SavePageImageMapping(string originalImageRendition, string json);

        /// <summary>
        /// Replaces a page in the specified index with another one.
        /// </summary>
        /// <param name="documentId">Document Id</param>
        /// <param name="page">Page information object</param>
        /// <param name="replaceIndex">Index to be replaced</param>
        /// <returns>Batch edit results</returns>
        [OperationContract]
        [WebInvoke(
            BodyStyle = WebMessageBodyStyle.Wrapped,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        BatchEditResults ReplacePage(string documentId, Page page, int replaceIndex);

        /// <summary>
        /// It resume the batch and returns new document hierarchy.
        /// </summary>
        /// <param name="oldBatchId">Old batch identifier</param>
        /// <returns>Session init result object</returns>
        [OperationContract]
        [WebInvoke(
            BodyStyle = WebMessageBodyStyle.Wrapped,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        Galtarix.CEBPM.ThinClient.DocumentServices.Session.SessionInitResult ResumeBatch(string oldBatchId);

        /// <summary>
        /// Saves a folder hierarchy.
        /// </summary>
        /// <param name="folder">Document data object</param>
        /// <returns>Saved folder</returns>
        [OperationContract]
        [WebInvoke(
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        Folder SaveFolderHierarchy(Folder folder);

        /// <summary>
        /// Synchronizes the given folder after a delete operation over pages.
        /// </summary>
        /// <param name="folder">Folder to be synchronized</param>
        /// <param name="documentId">Document identifier</param>
        /// <param name="pagesIndexesToDelete">Pages indexes to be deleted</param>
        /// <returns>Synchronized folder</returns>
        [OperationContract]
        [WebInvoke(
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        Folder SynchronizeFolderAfterReplacePages(Folder folder, string documentId, IList<int> pagesIndexesToDelete);

        /// <summary>
        /// Stores a chunk of info in the HttpContext cache.
        /// </summary>
        /// <param name="chunkGroupId">Chunk group identifier</param>
        /// <param name="chunkIndex">Chunk index</param>
        /// <param name="data">Data to be sent</param>
        /// <param name="offset">Offset</param>
        /// <param name="length">Data length</param>
        [OperationContract]
        [WebInvoke(
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        void StoreChunk(string chunkGroupId, int chunkIndex, byte[] data, int offset, int length);

        /// <summary>
        /// Merges chunks in the Http cache into one and returns the id
        /// to the whole file associated to this chunk group.
        /// </summary>
        /// <param name="chunkGroupId">Chunk group identifier</param>
        /// <param name="mimeType">Mime type</param>
        /// <returns>Merged object identifier</returns>
        [OperationContract]
        [WebInvoke(
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        string MergeChunks(string chunkGroupId, string mimeType);

        /// <summary>
        /// Stores data as binary data and returns its identifier.
        /// </summary>
        /// <param name="data">Binary data</param>
        /// <param name="mimeType">Mime Type</param>
        /// <param name="offset">Offset</param>
        /// <param name="length">Length</param>
        [OperationContract]
        [WebInvoke(
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        string StoreBinaryData(byte[] data, string mimeType, int offset, int length);

        /// <summary>
        /// It saves the page image mapping.
        /// </summary>
        /// <param name="objectId">Object id</param>
        /// <param name="isFolder">Is It a folder</param>
        /// <param name="json">JSON content</param>
        /// <param name="originalImageRendition">Original image rendition</param>
        [OperationContract]
        [WebInvoke(
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        void SaveBinaryMappings(string objectId, bool isFolder, string json, string originalImageRendition);

        /// <summary>
        /// Removes old orphans associated to the given session
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        [OperationContract]
        [WebInvoke(
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        void RemoveSessionOrphans(string sessionId);

        /// <summary>
        /// It saves the given base64 image and thumbnail and returns their ids.
        /// </summary>
        /// <param name="base64Image">Base64 image</param>
        /// <param name="base64Thumbnail">Base64 thumbnail</param>
        /// <param name="base64OriginalImage">Base64 original image</param>
        /// <param name="mimeType">Mime type</param>
        /// <returns>Image identifier</returns>
        [OperationContract]
        [WebInvoke(
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        ImageIdentifier SavePageImages(
            string base64Image,
            string base64Thumbnail,
            string base64OriginalImage,
            string mimeType);

        /// <summary>
        /// Applies permanent redactions to a document and saves changes
        /// </summary>
        /// <param name="docId">Document identifier</param>
        /// <param name="redactions">Redaction information</param>
        /// <returns>Document data object</returns>
        [OperationContract]
        [WebInvoke(
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        Document ApplyPermanentRedactions(string docId, IList<PageRectangleData> redactions);

        /// <summary>
        /// Allows you to store a base64 data (without a meta data part in it)
        /// and receive its corresponding image identifier.
        /// If the image is very big, use a combination of methods SaveBase64Chunk
        /// and CommitImageChunks to split your image in smaller chunks and assemble them further
        /// </summary>
        /// <param name="base64Data">Base64 image data</param>
        /// <param name="mimeType">Mime type (PNG, JPEG, TIFF or PDF)</param>
        /// <param name="isDocumentSourceFile">Tells if  file is document source</param>
        /// <returns>Image identifier</returns>
        [OperationContract]
        [WebInvoke(
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        ImageIdentifier SaveBase64Data(string base64Data, string mimeType, bool isDocumentSourceFile);

        /// <summary>
        /// Saves the given base64 chunk identified by its
        /// index for the given image (chunks) identifier.
        /// Useful when you need to store a big instance of an image.
        /// </summary>
        /// <param name="imageId">Image identifier</param>
        /// <param name="chunkIndex">Chunk index</param>
        /// <param name="base64Chunk">Base64 chunk</param>
        [OperationContract]
        [WebInvoke(
            BodyStyle = WebMessageBodyStyle.Wrapped,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        void SaveBase64Chunk(string imageId, int chunkIndex, string base64Chunk);

        /// <summary>
        /// Gets a page image snippet and returns its base64 format.
        /// </summary>
        /// <param name="documentId">Document identifier</param>
        /// <param name="pageId">Page Identifier</param>
        /// <param name="renditionName">Rendition name</param>
        /// <param name="snippetX">Snippet X offset</param>
        /// <param name="snippetY">Snippet Y offset</param>
        /// <param name="snippetWidth">Snippet width</param>
        /// <param name="snippetHeight">Snippet height</param>
        /// <returns>Base64 image snippet</returns>
        [OperationContract]
        [WebInvoke(
            BodyStyle = WebMessageBodyStyle.Wrapped,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        string GetPageImageSnippetAsBase64(
            string documentId,
            string pageId,
            string renditionName,
            int snippetX,
            int snippetY,
            int snippetWidth,
            int snippetHeight);

        /// <summary>
        /// Takes the stored image chunks and assembles them as a full image.
        /// Producing its corresponding image identifier to be used with other
        /// image retrieval methods such as GetImage, GetThumbnail, GetPageRendition,
        /// etc.
        /// </summary>
        /// <param name="imageId">Image identifier</param>
        /// <param name="mimeType">Mime type</param>
        [OperationContract]
        [WebInvoke(
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        ImageIdentifier CommitImageChunks(string imageId, string mimeType);

        /// <summary>
        /// Retrieves the source file of a document
        /// </summary>
        /// <param name="documentId">Document identifier</param>
        /// <param name="sourceFileId">Source file identifier</param>
        /// <param name="activityInstanceId">Activity instance identifier</param>
        /// <returns>Source file</returns>
        [OperationContract]
        [WebInvoke(
            Method = "GET",
            ResponseFormat = WebMessageFormat.Json)]
        Stream GetDocumentSource(string documentId, string sourceFileId, string activityInstanceId);

        /// <summary>
        /// Downloads the source file of a document, sets its content-type and file name from it.
        /// </summary>
        /// <param name="documentId">Document identifier</param>
        /// <param name="sourceFileId">Source file identifier</param>
        /// <param name="activityInstanceId">Activity instance identifier</param>
        /// <returns>Source file</returns>
        [OperationContract]
        [WebInvoke(
            Method = "GET",
            ResponseFormat = WebMessageFormat.Json)]
        Stream DownloadDocumentSource(string documentId, string sourceFileId, string activityInstanceId);

        /// <summary>
        /// Gets a set of document pages (used for e-discovery) as a tiff file
        /// </summary>
        /// <param name="documentId">Document id</param>
        /// <param name="renditionName">Rendition name</param>
        /// <param name="listOfPages">List of pages as comma separated values e.g. 0,1,2,3,4</param>
        /// <param name="includeAnnotations">Include annotations</param>
        /// <param name="activityInstanceId">Activity instance identifier</param>
        /// <returns>Stream of the file output</returns>
        [OperationContract]
        [WebInvoke(
            Method = "GET",
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        Stream GetDocumentPagesAsTiff(string documentId, string renditionName, string listOfPages, bool includeAnnotations, string activityInstanceId);
        
        /// <summary>
        /// Gets a document page (used for e-discovery) as a jpeg image file
        /// </summary>
        /// <param name="documentId">Document id</param>
        /// <param name="renditionName">Rendition name</param>
        /// <param name="pageIndex">Index of page within document</param>
        /// <param name="includeAnnotations">Indicates that annotations are to be included</param>
        /// <param name="activityInstanceId">Activity instance id</param>
        /// <param name="rotationType">Autorotation type</param>
        /// <returns>Stream of the file output</returns>
        [OperationContract]
        [WebInvoke(
            Method = "GET",
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        Stream GetPageAsJpeg(string documentId, string renditionName, int pageIndex, bool includeAnnotations, string activityInstanceId, AutorotationType rotationType);

        /// <summary>
        /// Retrieves the source file of a batch, used for embedding in departmental scan
        /// </summary>
        /// <param name="sessionId">Capture session identifier</param>
        /// <param name="documentId">Document identifier (will be ignored in this call and is here for legacy purposes)</param>
        /// <returns>Source file</returns>
        [OperationContract]
        [WebInvoke(
            Method = "GET",
            ResponseFormat = WebMessageFormat.Json)]
        Stream GetSourceFile(string sessionId, string documentId);

        /// <summary>
        /// Downloads the source file of a batch, sets its content-type from it and used for embedding in departmental scan
        /// </summary>
        /// <param name="sessionId">Capture session identifier</param>
        /// <param name="documentId">Document identifier (will be ignored in this call and is here for legacy purposes)</param>
        /// <returns>Source file</returns>
        [OperationContract]
        [WebInvoke(
            Method = "GET",
            ResponseFormat = WebMessageFormat.Json)]
        Stream DownloadSourceFile(string sessionId, string documentId);

        /// <summary>
        /// Gets a document page as a tiff file
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="documentId">Document id</param>
        /// <param name="renditionName">Rendition name</param>
        /// <param name="pageNumber">Page number inside the batch to retrieve</param>
        /// <param name="includeAnnotations">Indicates that annotations are to be included</param>
        /// <returns>Stream of the file output</returns>
        [OperationContract]
        [WebInvoke(
            Method = "GET",
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        Stream GetDocumentPageAsTiff(string sessionId, string documentId, string renditionName, int pageNumber, bool includeAnnotations);
        
        /// <summary>
        /// Gets a document page as a jpeg image file
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="documentId">Document id</param>
        /// <param name="renditionName">Rendition name</param>
        /// <param name="pageNumber">Page number inside the batch to retrieve</param>
        /// <param name="includeAnnotations">Indicates that annotations are to be included</param>
        /// <param name="rotationType">Autorotation type</param>
        /// <returns>Stream of the file output</returns>
        [OperationContract]
        [WebInvoke(
            Method = "GET",
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        Stream GetDocumentPageAsJpeg(string sessionId, string documentId, string renditionName, int pageNumber, bool includeAnnotations, AutorotationType rotationType);
        
        /// <summary>
        /// Get image file from a previously cached session. This method relies
        /// on the resume batch functionality to be available on the client machine
        /// (previously cached objects are stored in a temporary directory in the user profile)
        ///
        /// It returns an uncommitted pending cache object created by the client application
        /// when ResumeBatch is called and the download objectExistsInTempCache flag had been true.
        /// </summary>
        /// <param name="sessionId">Previous session identifier</param>
        /// <param name="imageId">Image identifier</param>
        /// <param name="desiredFormat">Desired format</param>
        /// <returns>Image file</returns>
        [OperationContract]
        [WebInvoke(
            Method = "GET",
            ResponseFormat = WebMessageFormat.Json)]
        Stream GetImageBySessionId(string sessionId, string imageId, string desiredFormat);

        /// <summary>
        /// Returns the main image (full) or a resized version in a format specified with the desiredFormat parameter
        /// </summary>
        /// <param name="imageId">Image identifier</param>
        /// <param name="desiredWidth">Desired width</param>
        /// <param name="desiredHeight">Desired height</param>
        /// <param name="desiredFormat">Desired format</param>
        /// <param name="activityInstanceId">Activity instance identifier</param>
        /// <returns>Image file</returns>
        [OperationContract]
        [WebInvoke(
            Method = "GET",
            ResponseFormat = WebMessageFormat.Json)]
        Stream GetImage(string imageId, int desiredWidth, int desiredHeight, string desiredFormat, string activityInstanceId);

        /// <summary>
        /// Returns a thumbnail associated to a page image
        /// </summary>
        /// <param name="pageImageId">Page image identifier</param>
        /// <param name="thumbnailId">Thumbnail identifier</param>
        /// <param name="desiredWidth">Desired width</param>
        /// <param name="desiredHeight">Desired height</param>
        /// <param name="desiredFormat">Desired format</param>
        /// <param name="activityInstanceId">Activity instance identifier</param>
        /// <returns>Image file</returns>
        [OperationContract]
        [WebInvoke(
            Method = "GET",
            ResponseFormat = WebMessageFormat.Json)]
        Stream GetThumbnail(string pageImageId, string thumbnailId, int desiredWidth, int desiredHeight, string desiredFormat, string activityInstanceId);
        
        /// <summary>
        /// Obtains a rendered image from the Batch cache by given document, page and
        /// image identifiers. You can specify out of which rendition to look for
        /// the image and the desired format.
        /// </summary>
        /// <param name="docId">Document identifier</param>
        /// <param name="pageId">Page identifier</param>
        /// <param name="imageId">Image Id</param>
        /// <param name="renditionImageId">Rendition image identifier</param>
        /// <param name="renditionName">Rendition name</param>
        /// <param name="desiredFormat">Desired format</param>
        /// <param name="activityInstanceId">Activity instance identifier</param>
        /// <returns>Page rendition image</returns>
        [OperationContract]
        [WebInvoke(
            Method = "GET",
            ResponseFormat = WebMessageFormat.Json)]
        Stream GetPageRendition(string docId, string pageId, string imageId, string renditionImageId, string renditionName, string desiredFormat, string activityInstanceId);

        /// <summary>
        /// Retrieves the full list of renditions available including its ids
        /// keyed by the page and document for a given document id.
        /// This is used to build image urls after a batch update was executed
        /// while browsing thru the UI.
        /// </summary>
        /// <param name="docId">Document identifier</param>
        /// <returns>List of pages with rendition information</returns>
        [OperationContract]
        [WebInvoke(
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        IList<Page> GetDocumentRenditionsInfo(string docId);

        /// <summary>
        /// Creates a new sticky note for a given page
        /// </summary>
        /// <param name="docId">Document identifier</param>
        /// <param name="pageId">Page identifier</param>
        /// <param name="stickyNote">Sticky note data object</param>
        /// <returns>Created StickyNote object</returns>
        [OperationContract]
        [WebInvoke(
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        StickyNote CreateStickyNote(string docId, string pageId, StickyNote stickyNote);

        /// <summary>
        /// Saves an existing sticky note for a given page.
        /// The note is identified by its index inside the collection
        /// of StickyNotes for the given page.
        /// </summary>
        /// <param name="docId">Document identifier</param>
        /// <param name="pageId">Page identifier</param>
        /// <param name="stickyNoteIndex">Sticky note index</param>
        /// <param name="stickyNote">Sticky note data object</param>
        /// <returns>Saved StickyNote object, returns null if given index is out of bounds</returns>
        [OperationContract]
        [WebInvoke(
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        StickyNote SaveStickyNote(string docId, string pageId, int stickyNoteIndex, StickyNote stickyNote);

        /// <summary>
        /// Deletes an existing sticky note for a given page.
        /// The note is identified by its index inside the collection
        /// of StickyNotes for the given page.
        /// Returns true when sticky note was found and removed otherwise it returns false.
        /// </summary>
        /// <param name="docId">Document identifier</param>
        /// <param name="pageId">Page identifier</param>
        /// <param name="stickyNoteIndex">Sticky note index</param>
        /// <returns>True if sticky note was found and removed</returns>
        [OperationContract]
        [WebInvoke(
            BodyStyle = WebMessageBodyStyle.Wrapped,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        bool DeleteStickyNote(string docId, string pageId, int stickyNoteIndex);

        /// <summary>
        /// Gets the specified document from the document service
        /// </summary>
        /// <param name="docId">Document identifier</param>
        /// <returns>Document data container</returns>
        /// <exception cref="DocumentStorageException">When there is no valid documentId or file is not found</exception>
        [OperationContract]
        [WebInvoke(
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        DocumentDataContainer GetDocument(string docId);

        /// <summary>
        /// Returns the list of words decoded from a word image matrix
        /// </summary>
        /// <param name="docId">Document identifier</param>
        /// <param name="pageIndex">Page index</param>
        /// <param name="wordsId">Image matrix identifier</param>
        /// <returns>List of words</returns>
        [OperationContract]
        [WebInvoke(
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        IList<Word> GetWords(string docId, int pageIndex, string wordsId);

        /// <summary>
        /// Performs a batch update on a batch with all the modifications done in the client and
        /// returns the diff images that are gonna be downloaded later using the image Id
        /// present in each page and document renditions.
        /// </summary>
        /// <param name="folder">Top folder representing the batch hierarchy</param>
        /// <param name="fullBatchUpdate">True for full batch update, false for partial batch update (only new documents will be updated).</param>
        /// <returns>Batch changes</returns>
        [OperationContract]
        [WebInvoke(
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        BatchChanges GetBatchChanges(Folder folder, bool fullBatchUpdate);

        /// <summary>
        /// Retrieves the specified document type
        /// </summary>
        /// <param name="docTypeId">Identity container for a document type</param>
        /// <returns>Document type matching the id</returns>
        /// <exception cref="DocumentStorageException">When there is no valid documentId or file is not found</exception>
        [OperationContract]
        [WebInvoke(
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        Agility.Sdk.Model.Capture.DocumentType GetDocumentType(Agility.Sdk.Model.Capture.DocumentTypeIdentity docTypeId);

        /// <summary>
        /// Stores the station identifier associated to the current batch in the Session (client). Used for tracking purpose.
        /// </summary>
        /// <param name="stationId">Station identifier</param>
        [OperationContract]
        [WebInvoke(
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        void UpdateStationId(string stationId);

        /// <summary>
        /// A client machine can set its batch to be removed.
        /// To do so it has to wait 30 seconds between calls.
        /// 30 seconds is the minimum amount of time to be set between calls,
        /// if 2 consecutive calls happen before 30 seconds then the second one is ignored,
        /// because otherwise we would be removing the batch of the second client
        /// </summary>
        /// <param name="batchId">Batch id to be removed</param>
        [OperationContract]
        [WebInvoke(
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        void RemoveAbandonedBatchSession(string batchId);

        #endregion
    }
}
