using System;
using System.ServiceModel;
using System.Collections.Generic;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Capture;
using Galtarix.TaldeRo.DocumentServices.Api.Structures;
using System.ServiceModel.Activation;
using DalsaTix.Common.ErrorHandling;
using Agility.Common.Validation;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using DalsaTix.Common;
using System.IO;
using System.Globalization;
using System.Linq;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.DocumentTypeVariants;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Common.CaptureContext;
using Galtarix.TaldeRo.DocumentServices.Api;
using DalsaTix.Common.CustomAttributes;
using Word = Galtarix.CEBPM.ThinClient.DocumentServices.Word;
using ImageIdentifier = Galtarix.CEBPM.ThinClient.DocumentServices.ImageIdentifier;
using Page = Galtarix.CEBPM.ThinClient.DocumentServices.Page;
using Folder = Galtarix.CEBPM.ThinClient.DocumentServices.Folder;
using Document = Galtarix.CEBPM.ThinClient.DocumentServices.Document;
using IncludeAnnotationOption = DalsaTix.Core.Model.Enumerations.IncludeAnnotationOption;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    using CommonInfo = DalsaTix.Core.Model.Capture.CommonInfo;
    /// <summary>
    /// Every public operation opens a short-lived document service client per call and disposes it
    /// before returning, so no client state carries over between requests. Failures go through
    /// ExceptionHandler.ProcessException and are then rethrown with "throw;", which keeps the
    /// original stack trace.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class CaptureRuntimeRestService : DefaultServiceBehavior, ICaptureRuntimeRestService
    {   
        /// <summary>
        /// Method for <see cref="Galtarix.TaldeRo.DocumentServices.Api.ISdkService" /> Implementation
        /// </summary>
        /// <param name="objectId">String for document Object Id</param>
        /// <param name="isFolder">bool if is front or back side</param>
        /// <param name="json">string in Json format with all coordinates</param>
        /// <param name="originalImageRendition">String with rendition</param>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.ServerException"></exception>
        /// <exception cref="ArgumentNullException"></exception>
        public void SaveBinaryMappings(string objectId, bool isFolder, string json, string originalImageRendition)
        {
            try
            {
                // SDK-level calls build their context with an empty BatchId. They are not tied to
                // the caller's batch and never refresh a batch session timeout.
                var config = new CommonInfo() { BatchId = string.Empty };
                var commonInfo = CaptureDsUtility.BuildContextInfo(config);
                using (var sdkDataService = CaptureDsUtility.GetSdkDocumentServices(commonInfo, false))
                {
                    sdkDataService.SaveBinaryMappings(objectId, isFolder, json, originalImageRendition);
                }
            }
            catch (Exception exception)
            {
                // The exception is processed first and then rethrown unchanged, so callers still
                // see the original type.
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Method for <see cref="Galtarix.TaldeRo.DocumentServices.Api.ISdkService" /> Implementation
        /// </summary>
        /// <param name="sessionId">String for session Id</param>
        public void RemoveSessionOrphans(string sessionId)
        {
            try
            {
                // An empty BatchId keeps orphan removal scoped to the given sessionId rather than
                // to the batch in the current capture context.
                var config = new CommonInfo() { BatchId = string.Empty };
                var commonInfo = CaptureDsUtility.BuildContextInfo(config);
                using (var sdkDataService = CaptureDsUtility.GetSdkDocumentServices(commonInfo, false))
                {
                    sdkDataService.RemoveSessionOrphans(sessionId);
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Method for <see cref="Galtarix.TaldeRo.DocumentServices.Api.IThinClientService" /> Implementation
        /// </summary>
        /// <param name="originalImageRendition">String with rendition</param>
        /// <param name="json">JSON(object) to parse and save</param>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.ServerException"></exception>
        /// <exception cref="ArgumentNullException"></exception>
        public void SavePageImageMapping(string originalImageRendition, string json)
        {
            try
            {
                // The batch id is read from the capture context before the service call. The
                // timeout refresh below then targets the batch that was current when the request
                // arrived.
                string batchId = CaptureContextData.Current.BatchId;
                using (var thinClientService = CaptureDsUtility.GetThinClientServices(CaptureDsUtility.BuildContextInfo(new CommonInfo()), "SavePageImageMapping"))
                {
                    thinClientService.SavePageImageMapping(json, originalImageRendition);
                }

                // The batch session timeout is refreshed only after the service call returns
                // normally. If the call throws, the session is not kept alive. With no batch in
                // context, there is nothing to refresh.
                if (!string.IsNullOrEmpty(batchId))
                {
                    // The refresh runs asynchronously under the system session id rather than the
                    // caller's session. The response is not held up waiting for it.
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(GlobalSettings.SystemSessionId, batchId);
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Replaces a page
        /// </summary>
        /// <param name="documentId">The unique identifier of the document.</param>
        /// <param name="page">A page</param>
        /// <param name="replaceIndex">[Optional] The index of a page to replace</param>
        /// <returns>Page result</returns>
        public BatchEditResults ReplacePage(string documentId, Page page, int replaceIndex)
        {
            try
            {
                var commonInfo = CaptureDsUtility.BuildContextInfo(new CommonInfo());
                BatchEditResults results;
                // The batch id is captured before ReplacePage runs. If the operation changes the
                // context, the keep-alive still goes to the original batch.
                var batchId = CaptureContextData.Current.BatchId;
                using (var thinClientService = CaptureDsUtility.GetThinClientServices(commonInfo, "ReplacePage"))
                {
                    results = thinClientService.ReplacePage(documentId, page, replaceIndex);
                }

                if (!string.IsNullOrEmpty(batchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(GlobalSettings.SystemSessionId, batchId);
                }

                return results;
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }
        
    

        /// <summary>
        /// This method synchronize a folder after replace pages
        /// </summary>
        /// <param name="folder">The folder class</param>
        /// <param name="documentId">The document id</param>
        /// <param name="pagesIndexesToDelete">The list of pages to delete</param>
        /// <returns>The synchronized folder</returns>
        public Folder SynchronizeFolderAfterReplacePages(Folder folder, string documentId, IList<int> pagesIndexesToDelete)
        {
            try
            {
                var commonInfo = CaptureDsUtility.BuildContextInfo(new CommonInfo());

                Folder updatedFolder;
                // The batch id is captured up front, as in the other batch-editing operations.
                var batchId = CaptureContextData.Current.BatchId;
                using (var thinClientService = CaptureDsUtility.GetThinClientServices(commonInfo, "SynchronizeFolderAfterReplacePages"))
                {
                    updatedFolder = thinClientService.SynchronizeFolderAfterReplacePages(folder, documentId, pagesIndexesToDelete);
                }

                if (!string.IsNullOrEmpty(batchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(GlobalSettings.SystemSessionId, batchId);
                }

                return updatedFolder;
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Resumes the batch.
        /// </summary>
        /// <param name="oldBatchId">the old batch identifier.</param>
        /// <returns>Object of the result.</returns>
        public SessionInitResult ResumeBatch(string oldBatchId)
        {
            try
            {
                SessionInitResult result;
                // This is the batch currently bound to the request context, read before the resume
                // call. It can differ from oldBatchId, the batch being resumed.
                var batchId = CaptureContextData.Current.BatchId;
                // The context is built with the current batch id explicitly rather than left to
                // the default.
                var config = new CommonInfo() { BatchId = batchId };
                var commonInfo = CaptureDsUtility.BuildContextInfo(config);
                using (var thinClientService = CaptureDsUtility.GetThinClientServices(commonInfo, "ResumeBatch"))
                {
                    // The resume happens inside the using block, so the old batch's unload
                    // information below is saved while the service client is still open.
                    result = thinClientService.ResumeBatch(oldBatchId);

                    // After the server switch we do not receive here Unload Audit from previous server, but we still call unload for old batch.
                    // In order to display all audits, created by this call, the audits are stored on server and added to session data during unload, returned here
                    if (!string.IsNullOrEmpty(oldBatchId))
                    {
                        // Unload audits for the old batch are not delivered here after a server
                        // switch. The batch info is stored server-side so those audits can be
                        // added to session data during unload and returned with this call. Zero is
                        // passed as the first argument for this case.
                        new CaptureRuntimeProcessor().SaveBatchInfoForUnload(0, oldBatchId);
                    }
                }

                // When the request context already held a different batch, that batch is unloaded
                // as Unloaded so the client does not keep two live sessions. When the ids match,
                // or there was no current batch, nothing is unloaded.
                if (!string.IsNullOrEmpty(batchId) && oldBatchId != batchId)
                {
                    var captureProcessor = new CaptureProcessor();
                    // The activity type is converted and cast to short because UnloadExpiredBatch
                    // takes it in that form. The null argument passes no extra unload data.
                    captureProcessor.UnloadExpiredBatch(batchId, SessionState.Unloaded, null,
                        (short)CaptureDsUtility.ConvertActivityType(CaptureContextData.Current.ActivityContext.ActivityType));
                }

                // The result comes from the resume call. Unloading the previous batch does not
                // alter it.
                return result;
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Method Save folder Hierarchy
        /// </summary>
        /// <param name="folder">folder to save</param>
        /// <returns>Return Object Folder</returns>
        public Folder SaveFolderHierarchy(Folder folder)
        {
            // Before saving, every document in the tree gets its full document type definition
            // serialized into TypeXml. The server side receives the type with default field values
            // applied.
            try
            {
                // An explicit stack is used instead of recursion, so deep folder trees cannot
                // overflow the call stack. Sibling order of processing does not matter because
                // each document is handled independently.
                Stack<Folder> folders = new Stack<Folder>();
                folders.Push(folder);
                while (folders.Count > 0)
                {
                    Folder currentFolder = folders.Pop();
                    foreach (var doc in currentFolder.Documents)
                    {
                        var typeIdentity = new DocumentTypeIdentity
                        {
                            Id = doc.TypeId,
                            Version = doc.TypeVersion
                        };
                        // The second argument true is passed to the cache lookup, as in
                        // GetDocumentType. Each document's TypeId and TypeVersion pair must
                        // resolve to a cached type.
                        var documentType =
                            new CaptureConfigurationReader().GetDocumentTypeFromCache(typeIdentity, true);
                        // Defaults are applied to the type's field groups before serialization, so
                        // they are part of the XML sent with the document.
                        CaptureProcessor.SetDefaultValues(documentType.FieldGroups);
                        doc.TypeXml = Common.Xml.XmlConverter.ConvertToXml(documentType);
                    }

                    // Subfolders are pushed after the current folder's documents are handled.
                    // Every folder reachable from the root is visited exactly once, since a tree
                    // has no shared children.
                    foreach (var sf in currentFolder.Folders)
                    {
                        folders.Push(sf);
                    }
                }

                Folder result = null;
                // The service fills this list with the ids of documents it saved. Only those
                // documents get variant-based field hiding below.
                var savedDocIds = new List<string>();
                var commonInfo = CaptureDsUtility.BuildContextInfo(new CommonInfo());

                var batchId = CaptureContextData.Current.BatchId;
                var activityVariantName = string.Empty;
                using (var thinClientService = CaptureDsUtility.GetThinClientServices(commonInfo, "SaveFolderHierarchy"))
                {
                    
                    result = thinClientService.SaveFolderHierarchy(folder, savedDocIds);
                    // The activity variant name is read from the same service session, before the
                    // client is disposed. Variant field hiding needs it after the using block
                    // ends.
                    activityVariantName = thinClientService.GetSessionActivityVariant();
                }

                // Variant fields are loaded only when there is a saved folder and at least one
                // saved document id. Without both, there is nothing to hide fields on.
                if (result != null && savedDocIds.Any())
                {
                    // Hidden fields are applied to the returned folder tree, not to the input
                    // folder, and only for the documents whose ids were reported as saved.
                    LoadVariantFields(result, savedDocIds, activityVariantName);
                }

                if (!string.IsNullOrEmpty(batchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(GlobalSettings.SystemSessionId, batchId);
                }

                return result;
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }
        #region ISDKService

        /// <summary>
        /// Method for <see cref="Galtarix.TaldeRo.DocumentServices.Api.ISdkService" /> Implementation
        /// </summary>
        /// <param name="base64Image">Image of page in base 64</param>
        /// <param name="base64Thumbnail">Thumbnail in base 64</param>
        /// <param name="base64OriginalImage">Image before Transformations</param>
        /// <param name="mimeType">Mime Type of Image</param>
        /// <returns>Return Image Id of Image, where chunks will be stored.</returns>
        public ImageIdentifier SavePageImages(string base64Image, string base64Thumbnail, string base64OriginalImage, string mimeType)
        {
            try
            {
                // The context is built from a default CommonInfo. The batch comes from the capture
                // context, unlike the SDK-level calls that force an empty BatchId.
                var commonInfo = CaptureDsUtility.BuildContextInfo(new CommonInfo());
                var batchId = CaptureContextData.Current.BatchId;
                ImageIdentifier result;
                using (var thinClientService = CaptureDsUtility.GetThinClientServices(commonInfo, "SavePageImages"))
                {
                    result = thinClientService.SavePageImages(base64Image, base64Thumbnail, base64OriginalImage, mimeType);
                }

                if (!string.IsNullOrEmpty(batchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(GlobalSettings.SystemSessionId, batchId);
                }

                return result;
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Applies permanent redactions on the specified document.
        /// </summary>
        /// <param name="docId">The unique identifier of the document.</param>
        /// <param name="redactions">The redactions.</param>
        /// <returns>Result of service operation.</returns>
        public Document ApplyPermanentRedactions(string docId, IList<PageRectangleData> redactions)
        {
            try
            {
                var commonInfo = CaptureDsUtility.BuildContextInfo(new CommonInfo());
                var batchId = CaptureContextData.Current.BatchId;
                Document result;
                using (var thinClientService = CaptureDsUtility.GetThinClientServices(commonInfo, "ApplyPermanentRedactions"))
                {
                    // Redactions are applied through the thin client service. The returned
                    // Document reflects the server state after the redactions.
                    result = thinClientService.ApplyPermanentRedactions(docId, redactions);
                }

                if (!string.IsNullOrEmpty(batchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(GlobalSettings.SystemSessionId, batchId);
                }

                return result;
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Method for  <see cref="Galtarix.TaldeRo.DocumentServices.Api.ISdkService" /> Implementation
        /// </summary>
        /// <param name="chunkGroupId">Unique id for chunks</param>
        /// <param name="chunkIndex">Index for chunk</param>
        /// <param name="data">Binary Data Content of chunk</param>
        /// <param name="offset">Offset for chunk</param>
        /// <param name="length">Length of chunk in image</param>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.ServiceException"></exception>
        /// <exception cref="ArgumentException"></exception>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ObjectDisposedException"></exception>
        public void StoreChunk(string chunkGroupId, int chunkIndex, byte[] data, int offset, int length)
        {
            try
            {
                // Chunk storage is not tied to a batch. The chunks are grouped by chunkGroupId and
                // later joined by MergeChunks with the same id.
                var config = new CommonInfo() { BatchId = string.Empty };
                var commonInfo = CaptureDsUtility.BuildContextInfo(config);
                using (var sdkDataService = CaptureDsUtility.GetSdkDocumentServices(commonInfo, false))
                {
                    // offset and length select the slice of data to store. For example, offset 0
                    // and length 4096 on an 8192-byte array store the first half.
                    sdkDataService.StoreChunk(chunkGroupId, chunkIndex, data, offset, length);
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Method for <see cref="Galtarix.TaldeRo.DocumentServices.Api.ISdkService" /> Implementation
        /// </summary>
        /// <param name="chunkGroupId">Unique id for chunks</param>
        /// <param name="mimeType">Image Mime Type</param>
        /// <returns>Operation<see cref="string"/></returns>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.ServiceException"></exception>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.ServerException"></exception>
        /// <exception cref="ArgumentException"></exception>
        /// <exception cref="ArgumentNullException"></exception>
        public string MergeChunks(string chunkGroupId, string mimeType)
        {
            try
            {
                // Merging uses the same batch-independent context as StoreChunk. The chunkGroupId
                // must match the one used when the chunks were stored.
                var config = new CommonInfo() { BatchId = string.Empty };
                var commonInfo = CaptureDsUtility.BuildContextInfo(config);
                using (var sdkDataService = CaptureDsUtility.GetSdkDocumentServices(commonInfo, false))
                {
                    // The return happens inside the using block. The merge result is fully
                    // obtained before the SDK client is disposed.
                    return sdkDataService.MergeChunks(chunkGroupId, mimeType);
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Method for <see cref="Galtarix.TaldeRo.DocumentServices.Api.ISdkService" /> Implementation
        /// </summary>
        /// <param name="data">Binary content of image </param>
        /// <param name="mimeType">Image Mime Type</param>
        /// <param name="offset">Offset for stored Image</param>
        /// <param name="length">Length for stored image</param>
        /// <returns>Operation<see cref="string" /></returns>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.ServiceException"></exception>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.ServerException"></exception>
        /// <exception cref="ObjectDisposedException"></exception>
        public string StoreBinaryData(byte[] data, string mimeType, int offset, int length)
        {
            try
            {
                var config = new CommonInfo() { BatchId = string.Empty };
                var commonInfo = CaptureDsUtility.BuildContextInfo(config);
                using (var sdkDataService = CaptureDsUtility.GetSdkDocumentServices(commonInfo, false))
                {
                    // Like MergeChunks, the value is produced before the SDK client is disposed.
                    return sdkDataService.StoreBinaryData(data, mimeType, offset, length);
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }

        #endregion ISDKService

        #region IThinClientService
        /// <summary>
        /// Saves data in base64 that forms a image.
        /// </summary>
        /// <param name="base64Data">The base64 data.</param>
        /// <param name="mimeType">Type of the MIME.</param>
        /// <param name="isDocumentSourceFile">Is the file source of a document.</param>
        /// <returns>Object after save operation.</returns>
        public ImageIdentifier SaveBase64Data(string base64Data, string mimeType, bool isDocumentSourceFile)
        {
            try
            {
                var commonInfo = CaptureDsUtility.BuildContextInfo(new CommonInfo());
                var batchId = CaptureContextData.Current.BatchId;
                ImageIdentifier result;
                using (var thinClientService = CaptureDsUtility.GetThinClientServices(commonInfo, "SaveBase64Data"))
                {
                    // When isDocumentSourceFile is true, the data is saved as the source file of a
                    // document rather than as a page image.
                    result = thinClientService.SaveBase64Data(base64Data, mimeType, isDocumentSourceFile);
                }

                if (!string.IsNullOrEmpty(batchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(GlobalSettings.SystemSessionId, batchId);
                }

                return result;
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Saves the chunk of data is base64.
        /// </summary>
        /// <param name="imageId">The image identifier.</param>
        /// <param name="chunkIndex">Index of the chunk.</param>
        /// <param name="base64Chunk">The base64 chunk.</param>
        public void SaveBase64Chunk(string imageId, int chunkIndex, string base64Chunk)
        {
            try
            {
                var commonInfo = CaptureDsUtility.BuildContextInfo(new CommonInfo());
                var batchId = CaptureContextData.Current.BatchId;
                using (var thinClientService = CaptureDsUtility.GetThinClientServices(commonInfo, "SaveBase64Chunk"))
                {
                    // The chunk is stored under imageId at chunkIndex. CommitImageChunks with the
                    // same imageId combines the chunks into one image.
                    thinClientService.SaveBase64Chunk(imageId, chunkIndex, base64Chunk);
                }

                if (!string.IsNullOrEmpty(batchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(GlobalSettings.SystemSessionId, batchId);
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Commits the chunks into one image.
        /// </summary>
        /// <param name="imageId">The image identifier.</param>
        /// <param name="mimeType">The image mime type.</param>
        /// <returns>Result of commit operation.</returns>
        public ImageIdentifier CommitImageChunks(string imageId, string mimeType)
        {
            try
            {
                var commonInfo = CaptureDsUtility.BuildContextInfo(new CommonInfo());
                var batchId = CaptureContextData.Current.BatchId;
                ImageIdentifier result;
                using (var thinClientService = CaptureDsUtility.GetThinClientServices(commonInfo, "CommitImageChunks"))
                {
                    result = thinClientService.CommitImageChunks(imageId, mimeType);
                }

                if (!string.IsNullOrEmpty(batchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(GlobalSettings.SystemSessionId, batchId);
                }

                return result;
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Gets the page image snippet as base64.
        /// </summary>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageId">The page identifier.</param>
        /// <param name="renditionName">The rendition image identifier.</param>
        /// <param name="snippetX">Top left corner x coordinate.</param>
        /// <param name="snippetY">Top left corner y coordinate.</param>
        /// <param name="snippetWidth">Width of a snippet.</param>
        /// <param name="snippetHeight">Height of a snippet.</param>
        /// <returns>Image snippet as base 64.</returns>
        public string GetPageImageSnippetAsBase64(string documentId, string pageId, string renditionName, int snippetX, int snippetY, int snippetWidth, int snippetHeight)
        {
            // This method has no try/catch. Exceptions reach the caller without passing through
            // ExceptionHandler.
            var commonInfo = CaptureDsUtility.BuildContextInfo(new CommonInfo());
            var batchId = CaptureContextData.Current.BatchId;
            using (var sdkDataService = CaptureDsUtility.GetSdkDocumentServices(commonInfo, false))
            {
                // Here the keep-alive is sent before the snippet is fetched. The session is
                // refreshed even if the fetch then fails.
                if (!string.IsNullOrEmpty(batchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(GlobalSettings.SystemSessionId, batchId);
                }

                // The rectangle is given by its top-left corner and size. For example, (10, 20,
                // 100, 50) covers x from 10 to 109 and y from 20 to 69 of the rendition image.
                var snippetBytes = sdkDataService.GetPageImageSnippet(
                        documentId,
                        pageId,
                        renditionName,
                        new System.Drawing.Rectangle(snippetX, snippetY, snippetWidth, snippetHeight));
            
                // The snippet bytes are returned as base64 text so they can travel in a text
                // response.
                return Convert.ToBase64String(snippetBytes);
            }
        }

        /// <summary>
        /// Return document with given identifier and convert pages to desired output format.
        /// </summary>
        /// <param name="docId">The document Id.</param>
        /// <returns> Operation<see cref="DocumentDataContainer"/> </returns>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.ServerException"></exception>
        public DocumentDataContainer GetDocument(string docId)
        {
            try
            {
                // The log scope wraps the whole call, including variant field hiding and the
                // keep-alive.
                using (LogTool.Scope("CaptureRuntimeRestService.GetDocument"))
                {
                    var commonInfo = CaptureDsUtility.BuildContextInfo(new CommonInfo());
                    var batchId = CaptureContextData.Current.BatchId;
                    using (var thinClientService = CaptureDsUtility.GetThinClientServices(commonInfo, "GetDocument"))
                    {
                        var result = thinClientService.GetDocumentData(docId);
                        // Variant field hiding runs only when a document was found. A null result
                        // is returned as is.
                        if (result != null)
                        {
                            // Fields hidden by the document's variant, or by the session's
                            // activity variant, have their values hidden before the document
                            // leaves the service.
                            LoadVariantFields(result.Doc, thinClientService.GetSessionActivityVariant());
                        }

                        if (!string.IsNullOrEmpty(batchId))
                        {
                            CaptureProcessor.UpdateBatchSessionTimeoutAsync(GlobalSettings.SystemSessionId, batchId);
                        }

                        return result;
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Gets the document source.
        /// </summary>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="sourceFileId">The source document file identifier.</param>
        /// <param name="download">whether to download the source file or to treat as image</param>
        /// <returns>Object of operation result.</returns>
        public DocumentSourceFile GetDocumentSource(string documentId, string sourceFileId, bool download)
        {
            try
            {
                // This call does not refresh the batch session timeout. The batch id is only
                // passed to the processor to locate the source file.
                var batchId = CaptureContextData.Current.BatchId;

                var runtimeProcessor = new CaptureRuntimeProcessor();
                var result = runtimeProcessor.GetDocumentSource(batchId, documentId, sourceFileId, download);
                return result;
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// This method gets a documents pages as image.
        /// </summary>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="renditionName">Name of the rendition.</param>
        /// <param name="listOfPages">The desired pages.</param>
        /// <param name="includeAnnotations">if set to <c>true</c> includes document annotations.</param>
        /// <param name="fileType">Type of the file.</param>
        /// <returns>Return result <see cref="MemoryStream"/> .</returns>
        public Stream GetDocumentPagesAsImage(string documentId, string renditionName, string listOfPages, bool includeAnnotations, string fileType)
        {
            // A null listOfPages is rejected here. An empty string is allowed and becomes an empty
            // page list.
            ArgumentValidator.ValidateForNotNull("listOfPages", listOfPages);
            var commonInfo = CaptureDsUtility.BuildContextInfo(new CommonInfo());
            var batchId = CaptureContextData.Current.BatchId;
            using (var sdkDataService = CaptureDsUtility.GetSdkDocumentServices(commonInfo, false))
            {
                // As with the snippet call, the keep-alive goes out before the pages are read.
                if (!string.IsNullOrEmpty(batchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(GlobalSettings.SystemSessionId, batchId);
                }

                // Pages are given as a comma-separated list of integers. For example, "0,2,5"
                // becomes the list [0, 2, 5]. Surrounding whitespace such as "0, 2" still parses.
                // A non-numeric entry such as "a" makes Convert.ToInt32 throw a FormatException.
                string[] strPages = string.IsNullOrEmpty(listOfPages) ? new string[0] : listOfPages.Split(',');
                int [] desiredPages = new int[strPages.Length];
                for (int i = 0; i < strPages.Length; i++)
                {
                    // Invariant culture is used so parsing does not depend on the server's
                    // regional settings.
                    desiredPages[i] = Convert.ToInt32(strPages[i], CultureInfo.InvariantCulture);
                }
                
                // includeAnnotations chooses between flattening annotations into the image and
                // producing no annotation output. Auto-rotation is always turned off for this
                // output.
                return sdkDataService.GetDocumentPagesAsImage(documentId, renditionName, desiredPages.ToList(), includeAnnotations ? IncludeAnnotationOption.FlattenImage : IncludeAnnotationOption.NoAnnotationOutput, fileType, Galtarix.TaldeRo.DocumentServices.Api.AutoRotationType.None);
            }
        }

        /// <summary>
        /// This method gets page as image.
        /// </summary>
        /// <param name="documentId"> The document identifier.</param>
        /// <param name="renditionName"> Name of the rendition.</param>
        /// <param name="pageIndex"> Index of the page.</param>
        /// <param name="includeAnnotations"> If set to <c>true</c> includes document annotations.</param>
        /// <param name="fileType"> Type of the file.</param>
        /// <param name="rotationType"> Type of rotation.</param>
        /// <returns> Return result <see cref="MemoryStream"/> .</returns>
        public Stream GetPageAsImage(string documentId, string renditionName, int pageIndex, bool includeAnnotations, string fileType, AutoRotationType rotationType)
        {
            // Like the other stream-returning calls, this method has no try/catch, so errors
            // bypass ExceptionHandler.
            var commonInfo = CaptureDsUtility.BuildContextInfo(new CommonInfo());
            var batchId = CaptureContextData.Current.BatchId;
            using (var sdkDataService = CaptureDsUtility.GetSdkDocumentServices(commonInfo, false))
            {
                if (!string.IsNullOrEmpty(batchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(GlobalSettings.SystemSessionId, batchId);
                }

                // Unlike GetDocumentPagesAsImage, the caller picks the rotation type here.
                return sdkDataService.GetPageAsImage(documentId, renditionName, pageIndex, includeAnnotations ? IncludeAnnotationOption.FlattenImage : IncludeAnnotationOption.NoAnnotationOutput, fileType, rotationType);
            }
        }

        /// <summary>
        /// Method for getting the convert image to different supported formats.
        /// </summary>
        /// <param name="imageId"> The Operation <see cref="Image"/> with the given image identifier and convert images to desired output format.</param>
        /// <param name="desiredWidth"> The converted image width.</param>
        /// <param name="desiredHeight"> The converted image height</param>
        /// <param name="desiredFormat"> The format in which the image needs to be returned.</param>
        /// <returns> The operation Image Converted <see cref="DocumentImage"/>  .</returns>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.ServiceException"></exception>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.UnexpectedServiceException"></exception>
        /// <exception cref="System.ArgumentNullException">"imageId" cannot be null or empty.;imageId</exception>
        /// <exception cref="System.ArgumentException">Scaling incorrect value;imageId.Scaling</exception>
        /// <exception cref="System.ArgumentException">Interpolation incorrect value;imageId.Interpolation</exception>
        /// <exception cref="System.ArgumentException">Rotation incorrect value;imageId.Rotation</exception>
        public DocumentImage GetImage(string imageId, int desiredWidth, int desiredHeight, string desiredFormat)
        {
            try
            {
                using (LogTool.Scope("CaptureRuntimeRestService.GetImage"))
                {
                    // Image retrieval goes through the runtime processor with the current batch
                    // id. This call does not refresh the batch session timeout.
                    var batchId = CaptureContextData.Current.BatchId;
                    var runtimeProcessor = new CaptureRuntimeProcessor();
                    var result = runtimeProcessor.GetImage(batchId, imageId, desiredWidth, desiredHeight, desiredFormat);
                    return result;
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Returns a thumbnail.
        /// </summary>
        /// <param name="pageImageId">Page Image Id</param>
        /// <param name="thumbnailId">The identifier of the image.</param>
        /// <param name="desiredWidth">The desired width of the returned image.</param>
        /// <param name="desiredHeight">The desired height of the returned image.</param>
        /// <param name="desiredFormat">Output format of the returned image.</param>
        /// <returns> The operation Image Converted <see cref="DocumentImage"/></returns>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.ServiceException">"imageId" didn't matched with right image;;imageId</exception>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.ServiceException">Other Conversion Issues</exception>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.UnexpectedServiceException">Other Conversion Issues</exception>
        /// <exception cref="System.ArgumentNullException">"imageId" cannot be null or empty.;imageId</exception>
        /// <exception cref="System.ArgumentException">Scaling incorrect value;imageId.Scaling</exception>
        /// <exception cref="System.ArgumentException">Interpolation incorrect value;imageId.Interpolation</exception>
        /// <exception cref="System.ArgumentException">Rotation incorrect value;imageId.Rotation</exception>
        public DocumentImage GetThumbnail(string pageImageId, string thumbnailId, int desiredWidth, int desiredHeight, string desiredFormat)
        {
            try
            {
                using (LogTool.Scope("CaptureRuntimeRestService.GetThumbnail"))
                {
                    // The thumbnail lookup uses both the page image id and the thumbnail id. Like
                    // GetImage, it sends no keep-alive.
                    var batchId = CaptureContextData.Current.BatchId;
                    var runtimeProcessor = new CaptureRuntimeProcessor();
                    var result = runtimeProcessor.GetThumbnail(batchId, pageImageId, thumbnailId, desiredWidth, desiredHeight, desiredFormat);
                    return result;
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// This method is used to get a given page rendition.
        /// </summary>
        /// <param name="docId">The document Id.</param>
        /// <param name="pageId">The page Id.</param>
        /// <param name="imageId">The image Id</param>
        /// <param name="renditionImageId">The rendition image Id.</param>
        /// <param name="renditionName">The rendition Image name.</param>
        /// <param name="desiredFormat">The format in which the image needs to be returned.</param>
        /// <returns> The operation Image Converted <see cref="DocumentImage"/>.</returns>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.ServiceException">"imageId" didn't matched with right image;;imageId</exception>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.ServiceException">Other Conversion Issues</exception>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.UnexpectedServiceException">Other Conversion Issues</exception>
        /// <exception cref="System.ArgumentNullException">"imageId" cannot be null or empty.;imageId</exception>
        /// <exception cref="System.ArgumentException">Scaling incorrect value;imageId.Scaling</exception>
        /// <exception cref="System.ArgumentException">Interpolation incorrect value;imageId.Interpolation</exception>
        /// <exception cref="System.ArgumentException">Rotation incorrect value;imageId.Rotation</exception>
        public DocumentImage GetPageRendition(string docId, string pageId, string imageId, string renditionImageId, string renditionName, string desiredFormat)
        {
            try
            {
                // This call does not read the batch id and does not refresh the session timeout.
                var commonInfo = CaptureDsUtility.BuildContextInfo(new CommonInfo());
                using (var thinClientService = CaptureDsUtility.GetThinClientServices(commonInfo, "GetPageRendition"))
                {
                    var binary = thinClientService.GetPageRendition(docId, pageId, imageId, renditionImageId, renditionName, desiredFormat);

                    // Both a null result and a result without data produce a null return instead
                    // of an empty image.
                    if (binary != null && binary.Data != null)
                    {
                        // The rendition stream is disposed once copied, so the service's stream is
                        // never left open after the response is built.
                        using (binary.Data)
                        {
                            using (var memStream = new MemoryStream())
                            {
                                // The whole rendition is buffered in memory. Memory use grows with
                                // the rendition size.
                                binary.Data.CopyTo(memStream);

                                return new DocumentImage
                                {
                                    Image = memStream.ToArray(),
                                    MimeType = binary.MimeType
                                };
                            }
                        }
                    }

                    // Null here means no rendition data was available for the requested page.
                    return null;
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// This method get document renditions info from server.
        /// </summary>
        /// <param name="docId">The document Id.</param>
        /// <returns> Operation<see cref="IList{T}"/> </returns>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.UnauthorizedAccessException"></exception>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.ServiceException"></exception>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.ServerException"></exception>
        /// <exception cref="System.NullReferenceException">The engine is not initialized properly.;;docId</exception>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.UnexpectedServiceException">docuid | Session not found</exception>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.UnexpectedServiceException">docuid | Document not found</exception>
        public IList<Page> GetDocumentRenditionsInfo(string docId)
        {
            try
            {
                IList<Page> result = null;
                var commonInfo = CaptureDsUtility.BuildContextInfo(new CommonInfo());
                var batchId = CaptureContextData.Current.BatchId;
                using (var thinClientService = CaptureDsUtility.GetThinClientServices(commonInfo, "GetDocumentRenditionsInfo"))
                {
                    // ToList runs inside the using block. The page list is fully read before the
                    // service client is disposed.
                    result = thinClientService.GetDocumentRenditionsInfo(docId).ToList();
                }

                if (!string.IsNullOrEmpty(batchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(GlobalSettings.SystemSessionId, batchId);
                }

                return result;
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Creates the sticky note.
        /// </summary>
        /// <param name="docId">The document identifier.</param>
        /// <param name="pageId">The page identifier.</param>
        /// <param name="stickyNote">The object of <see cref="StickyNote"/> </param>
        /// <returns>Method result <see cref="StickyNote"/> </returns>
        /// <exception cref="System.ArgumentNullException">
        /// The docuid parameter cannot be null or empty string.
        /// or
        /// The pageid parameter cannot be null or empty string.
        /// </exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">Couldn't find a batch session by id</exception>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.UnexpectedServiceException">docid | Document with such id not found</exception>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.UnexpectedServiceException">pageid | Page with such id not found</exception>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.UnexpectedServiceException">id</exception>
        public StickyNote CreateStickyNote(string docId, string pageId, StickyNote stickyNote)
        {
            try
            {
                var commonInfo = CaptureDsUtility.BuildContextInfo(new CommonInfo());
                var batchId = CaptureContextData.Current.BatchId;
                // The sticky note returned by the service is passed back, not the one sent in.
                StickyNote returnVal = null;
                using (var thinClientService = CaptureDsUtility.GetThinClientServices(commonInfo, "CreateStickyNote"))
                {
                    returnVal = thinClientService.CreateStickyNote(docId, pageId, stickyNote);                   
                }

                if (!string.IsNullOrEmpty(batchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(GlobalSettings.SystemSessionId, batchId);
                }

                return returnVal;
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Saves an existing sticky note.
        /// </summary>
        /// <param name="docId">The document identifier.</param>
        /// <param name="pageId">The page identifier.</param>
        /// <param name="stickyNoteIndex">The index of the existing sticky note.</param>
        /// <param name="stickyNote">The updated sticky note (optional updated values).</param>
        /// <returns>Result of operation <see cref="StickyNote"/> </returns>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.UnauthorizedAccessException"></exception>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.ServiceException"></exception>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.ServerException"></exception>
        /// <exception cref="System.ArgumentNullException">
        /// The docuid parameter cannot be null or empty string.
        /// or
        /// The pageid parameter cannot be null or empty string.
        /// </exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">Couldn't find a batch session by id</exception>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.UnexpectedServiceException">docid | Document with such id not found</exception>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.UnexpectedServiceException">pageid | Page with such id not found</exception>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.UnexpectedServiceException">id | Sticky note index is out of range</exception>
        public StickyNote SaveStickyNote(string docId, string pageId, int stickyNoteIndex, StickyNote stickyNote)
        {
            try
            {
                var commonInfo = CaptureDsUtility.BuildContextInfo(new CommonInfo());
                var batchId = CaptureContextData.Current.BatchId;
                StickyNote returnVal = null;
                using (var thinClientService = CaptureDsUtility.GetThinClientServices(commonInfo, "SaveStickyNote"))
                {
                    // stickyNoteIndex selects an existing note on the page. The service rejects an
                    // index out of range.
                    returnVal = thinClientService.SaveStickyNote(docId, pageId, stickyNoteIndex, stickyNote);
                }

                if (!string.IsNullOrEmpty(batchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(GlobalSettings.SystemSessionId, batchId);
                }

                return returnVal;
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Deletes an existing sticky note from a given page.
        /// </summary>
        /// <param name="docId">The document identifier.</param>
        /// <param name="pageId">The page identifier.</param>
        /// <param name="stickyNoteIndex"> The index of the existing sticky note.</param>
        /// <returns>Result of operation <see cref="bool"/> </returns>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.UnauthorizedAccessException"></exception>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.ServiceException"></exception>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.ServerException"></exception>
        /// <exception cref="System.ArgumentNullException">
        /// The docuid parameter cannot be null or empty string.
        /// or
        /// The pageid parameter cannot be null or empty string.
        /// </exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">Couldn't find a batch session by id</exception>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.UnexpectedServiceException">docid | Document with such id not found</exception>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.UnexpectedServiceException">pageid | Page with such id not found</exception>
        /// <exception cref="Galtarix.TaldeRo.DocumentServices.Api.Exceptions.UnexpectedServiceException">id | Sticky note index is out of range</exception>
        public bool DeleteStickyNote(string docId, string pageId, int stickyNoteIndex)
        {
            try
            {
                // False is only the initial value. The service result is always what gets
                // returned.
                bool returnVal = false;
                var commonInfo = CaptureDsUtility.BuildContextInfo(new CommonInfo());
                var batchId = CaptureContextData.Current.BatchId;
                using (var thinClientService = CaptureDsUtility.GetThinClientServices(commonInfo, "DeleteStickyNote"))
                {
                    returnVal = thinClientService.DeleteStickyNote(docId, pageId, stickyNoteIndex);
                }

                if (!string.IsNullOrEmpty(batchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(GlobalSettings.SystemSessionId, batchId);
                }

                return returnVal;
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Gets the words.
        /// </summary>
        /// <param name="docId">The document identifier.</param>
        /// <param name="pageIndex">Index of the page.</param>
        /// <param name="wordsId">The words identifier.</param>
        /// <returns>List of words for a current document page.</returns>
        public IList<Word> GetWords(string docId, int pageIndex, string wordsId)
        {
            try
            {
                var runtimeProcessor = new CaptureRuntimeProcessor();
                var batchId = CaptureContextData.Current.BatchId;
                // Words are returned with masking already applied by the runtime processor.
                var words = runtimeProcessor.GetWordsMasked(batchId, docId, pageIndex, wordsId);
                // The keep-alive is sent only after the words were read successfully.
                if (!string.IsNullOrEmpty(batchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(GlobalSettings.SystemSessionId, batchId);
                }

                return words;
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Gets the changes in the current batch, put them into BatchChanges object, returned as function result.
        /// </summary>
        /// <param name="folder">The folder to update.</param>
        /// <param name="fullBatchUpdate">This flag is true during the initial load of the session, false otherwise.
        /// This flag controls whether or not to return the list of all existing documents and folders. Optimization purposes only.</param>
        /// <returns>BatchChanges object with the description of required changes inside.</returns>
        public BatchChanges GetBatchChanges(Folder folder, bool fullBatchUpdate)
        {
            try
            {
                BatchChanges result = null;
                var commonInfo = CaptureDsUtility.BuildContextInfo(new CommonInfo());
                var batchId = CaptureContextData.Current.BatchId;
                using (var thinClientService = CaptureDsUtility.GetThinClientServices(commonInfo, "GetBatchChanges"))
                {
                    // fullBatchUpdate is true on the initial session load, when all documents and
                    // folders must be returned. On later calls it is false, and only the changes
                    // are returned.
                    result = thinClientService.GetBatchChanges(folder, fullBatchUpdate);
                }

                if (!string.IsNullOrEmpty(batchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(GlobalSettings.SystemSessionId, batchId);
                }

                return result;
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Gets document type definition
        /// </summary>
        /// <param name="docTypeId">The document type identifier</param>
        public DalsaTix.Core.Model.Capture.DocumentType GetDocumentType(DocumentTypeIdentity docTypeId)
        {
            // This call uses no service client and no batch context, so it does not keep a session
            // alive. It reads only the type cache.
            var captureConfigurationReader = new CaptureConfigurationReader();
            var documentType = captureConfigurationReader.GetDocumentTypeFromCache(docTypeId, true);
            return documentType;
        }

        /// <summary>
        /// Updates stationId in existing batch.
        /// </summary>
        /// <param name="stationId">The station identifier.</param>
        public void UpdateStationId(string stationId)
        {
            try
            {
                var commonInfo = CaptureDsUtility.BuildContextInfo(new CommonInfo());
                var batchId = CaptureContextData.Current.BatchId;
                using (var thinClientService = CaptureDsUtility.GetThinClientServices(commonInfo, "UpdateStationId"))
                {
                    // The station id is changed on the batch bound to the current context.
                    thinClientService.UpdateStationId(stationId);
                }

                if (!string.IsNullOrEmpty(batchId))
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(GlobalSettings.SystemSessionId, batchId);
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Removes the batch which was abandoned in the browser unexpectedly.
        /// </summary>
        /// <param name="batchId">The batch identifier.</param>
        public void RemoveAbandonedBatchSession(string batchId)
        {
            try
            {
                // Removing the current batch is only logged as a warning and not blocked. The
                // unload below still runs.
                if (batchId == CaptureContextData.Current.BatchId)
                {
                    LogTool.LogWarning("Trying to remove the same batch as current one, batchId = {0}", batchId);
                }

                // The context is built for the abandoned batch, not the current one, so
                // UnloadBatch acts on the batch being removed.
                var config = new CommonInfo() { BatchId = batchId };
                var commonInfo = CaptureDsUtility.BuildContextInfo(config);

                using (var thinClientService = CaptureDsUtility.GetThinClientServices(commonInfo, "RemoveAbandonedBatchSession"))
                {
                    // The batch is unloaded in the Abandoned state, and the audit produced by the
                    // unload is recorded.
                    CaptureProcessor.AddUnloadBatchAudit(thinClientService.UnloadBatch(SessionState.Abandoned, null, false));
                }

                // The keep-alive goes to the caller's current batch, not the removed one. It is
                // skipped when the ids are equal, because that batch was just unloaded, or when no
                // batch id was given, or when there is no current batch.
                if (!string.IsNullOrEmpty(batchId) && !string.IsNullOrEmpty(CaptureContextData.Current.BatchId) && batchId != CaptureContextData.Current.BatchId)
                {
                    CaptureProcessor.UpdateBatchSessionTimeoutAsync(GlobalSettings.SystemSessionId, CaptureContextData.Current.BatchId);
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw;
            }
        }

        #endregion IThinClientService

        #region PrivateMethods

        /// <summary>
        /// The tree is walked recursively, and subfolders are handled before the folder's own
        /// documents. Only documents whose ids are in docIds are touched. Other documents keep the
        /// field values they came with.
        /// </summary>
        private void LoadVariantFields(Folder folder, IList<string> docIds, string activityVariantName)
        {
            foreach (var sf in folder.Folders)
            {
                LoadVariantFields(sf, docIds, activityVariantName);
            }

            foreach (var doc in folder.Documents)
            {
                if (docIds.Contains(doc.Id))
                {
                    LoadVariantFields(doc, activityVariantName);
                }
            }
        }

        /// <summary>
        /// A null document is ignored so callers can pass lookup results directly.
        /// </summary>
        private void LoadVariantFields(Document document, string activityVariantName)
        {
            if (document == null)
            {
                return;
            }

            var vid = document.VariantInfo;
            // Variant data is applied only when the variant info has a name, an id and a nonzero
            // version. Otherwise HiddenFields and field values are left untouched.
            if (vid != null && !string.IsNullOrEmpty(vid.Name) && !string.IsNullOrEmpty(vid.Id) && vid.Version != 0)
            {
                var variant = DocumentTypeVariantReader.GetDocumentTypeVariant(new VariantIdentity
                {
                    Id = vid.Id,
                    Name = vid.Name,
                    Version = vid.Version
                });

                // With no activity variant name in the session, no activity variant is looked up.
                // Otherwise the first one with a matching name is used.
                DocumentTypeActivityVariant dtActivityVariant = string.IsNullOrEmpty(activityVariantName) ? null : variant.ActivityVariants.FirstOrDefault(av => av.ActivityVariantIdentity.Name == activityVariantName);

                // The list starts empty. If neither variant defines ignored fields, the document
                // ends up with no hidden fields, which clears any earlier ones.
                IList<HiddenFieldSelector> ignoredFields = new List<HiddenFieldSelector>();
                // Ignored fields from the activity variant take precedence. Those from the
                // document type variant apply only when the activity variant is missing or defines
                // none.
                if (dtActivityVariant != null && dtActivityVariant.IgnoredFields != null)
                {
                    ignoredFields = ConvertIgnoredFields(dtActivityVariant.IgnoredFields);
                }
                else if (variant != null && variant.IgnoredFields != null)
                {
                    ignoredFields = ConvertIgnoredFields(variant.IgnoredFields);
                }

                // The selectors are stored on the document before the values are hidden, so the
                // client can tell which fields were hidden.
                document.HiddenFields = ignoredFields;
                document.HideFieldValues(ignoredFields);
            }
        }

        /// <summary>
        /// Each ignored field becomes one selector that carries its id, its name and any ignored
        /// table columns. A null collection gives an empty list.
        /// </summary>
        private IList<HiddenFieldSelector> ConvertIgnoredFields(VariantFieldCollection ignoredFields)
        {
            IList<HiddenFieldSelector> hidenFields = new List<HiddenFieldSelector>();
            if (ignoredFields != null)
            {
                hidenFields = ignoredFields.Select(fieldIdentity =>
                {
                    var hiddenFieldSelector = new HiddenFieldSelector(fieldIdentity.Id, fieldIdentity.Name);
                    // Fields without ignored columns get a selector with no column entries. The
                    // whole field is hidden rather than specific columns.
                    if (fieldIdentity.IgnoredColumns != null)
                    {
                        fieldIdentity.IgnoredColumns.ForEach(columnIdentity =>
                        {
                            hiddenFieldSelector.AddIgnoredColumn(columnIdentity.Id, columnIdentity.Name);
                        });
                    }

                    return hiddenFieldSelector;
                }).ToList();
            }

            return hidenFields;
        }

        #endregion PrivateMethods
    }
}
