/*
 * Exposes capture operations over REST by forwarding each public call to a core capture runtime
 * service or capture document service, through a channel factory that is created and disposed
 * within that call. The class holds no fields; per-request state lives in
 * WebOperationContext.Current, where response headers are written, and in
 * CaptureContextData.Current, which the activity-instance endpoints set up before decrypting
 * document ids with its batch id. Image and file endpoints set the content type,
 * Content-Disposition and cache headers through UpdateWebResponse and ProvideFileNameInHeaders.
 * Failures leave as WebFaultException values built by HandleException or by
 * ExceptionHandler.ProcessExceptionAsFault.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;

using Agility.Common.Validation;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Interfaces.Services;
using DalsaTix.Common.CaptureContext;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model;

using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Service;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Galtarix.TaldeRo.DocumentServices.Api.Structures;
using Word = Galtarix.CEBPM.ThinClient.DocumentServices.Word;
using ImageIdentifier = Galtarix.CEBPM.ThinClient.DocumentServices.ImageIdentifier;
using Page = Galtarix.CEBPM.ThinClient.DocumentServices.Page;
using Folder = Galtarix.CEBPM.ThinClient.DocumentServices.Folder;
using Document = Galtarix.CEBPM.ThinClient.DocumentServices.Document;
using DocumentTypeIdentity = Agility.Sdk.Model.Capture.DocumentTypeIdentity;
using DocumentSourceFile = DalsaTix.Core.Model.Capture.DocumentSourceFile;
using ICaptureRuntimeRestService = Agility.Sdk.Model.Interfaces.Services.ICaptureRuntimeRestService;
using ICaptureDocumentService = DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService;
using DocumentImage = DalsaTix.Core.Model.Capture.DocumentImage;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// Provides REST service facade to Capture services
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class CaptureRuntimeRestService : DefaultSdkServiceBehavior, ICaptureRuntimeRestService
    {
        #region ICaptureRuntimeRestService Members

        /// <inheritdoc />
        public void SavePageImageMapping(string originalImageRendition, string json)
        {
            try
            {
                // The factory is built for this call alone and disposed by the using block once
                // the forwarded call returns; both strings reach the core service unchanged.
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    factory.CreateChannel().SavePageImageMapping(originalImageRendition, json);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one raised while building the factory, is rethrown as
                // the WebFaultException from HandleException, so the client receives an HTTP 500
                // fault instead of the raw exception.
                throw this.HandleException(ex);
            }
        }

        /// <inheritdoc />
        public void RemoveSessionOrphans(string sessionId)
        {
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    // sessionId is forwarded with no check of its own in this method, and nothing
                    // is returned to the caller.
                    factory.CreateChannel().RemoveSessionOrphans(sessionId);
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }

        /// <inheritdoc />
        public BatchEditResults ReplacePage(string documentId, Page page, int replaceIndex)
        {
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    // The BatchEditResults comes straight from the core channel; replaceIndex is
                    // passed on without any range check in this layer.
                    return factory.CreateChannel().ReplacePage(documentId, page, replaceIndex);
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }



        /// <inheritdoc />
        public Folder SynchronizeFolderAfterReplacePages(Folder folder, string documentId, IList<int> pagesIndexesToDelete)
        {
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    // The folder and the list of page indexes to delete are passed along as
                    // received, and the folder the core service returns becomes the response.
                    return factory.CreateChannel().SynchronizeFolderAfterReplacePages(folder, documentId, pagesIndexesToDelete);
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }

        /// <inheritdoc />
        public SessionInitResult ResumeBatch(string oldBatchId)
        {
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    // oldBatchId is forwarded unchecked, and the SessionInitResult built by the
                    // core service is returned as is.
                    return factory.CreateChannel().ResumeBatch(oldBatchId);
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }


        /// <inheritdoc />
        public Folder SaveFolderHierarchy(Folder folder)
        {
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    // The response is the folder produced by the core service, not the instance
                    // the client sent.
                    return factory.CreateChannel().SaveFolderHierarchy(folder);
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }
        /// <inheritdoc />
        public ImageIdentifier SavePageImages(string base64Image, string base64Thumbnail, string base64OriginalImage, string mimeType)
        {
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    // The three base64 strings and the MIME type are forwarded without being
                    // decoded, so no size or format check happens in this facade.
                    return factory.CreateChannel().SavePageImages(base64Image, base64Thumbnail, base64OriginalImage, mimeType);
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }


        /// <inheritdoc />
        public Document ApplyPermanentRedactions(string docId, IList<PageRectangleData> redactions)
        {
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    // The redaction rectangles go to the core service with the document id, and
                    // the Document it returns is the response.
                    return factory.CreateChannel().ApplyPermanentRedactions(docId, redactions);
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }
               


        /// <inheritdoc />
        public void StoreChunk(string chunkGroupId, int chunkIndex, byte[] data, int offset, int length)
        {
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    // offset and length are forwarded together with data, and this method does not
                    // compare them with data.Length.
                    factory.CreateChannel().StoreChunk(chunkGroupId, chunkIndex, data, offset, length);
                }
            }
            catch (Exception ex)
            {
                // The chunk and binary-data endpoints convert failures with
                // ExceptionHandler.ProcessExceptionAsFault and true instead of HandleException, so
                // the fault's shape and status come from that handler rather than from the HTTP
                // 500 wrapping used elsewhere in this class.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc />
        public string MergeChunks(string chunkGroupId, string mimeType)
        {
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    // The chunkGroupId and MIME type go to the core service, and its string result
                    // is returned unchanged.
                    return factory.CreateChannel().MergeChunks(chunkGroupId, mimeType);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc />
        public string StoreBinaryData(byte[] data, string mimeType, int offset, int length)
        {
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    // The byte array, MIME type and both integers are forwarded as received; the
                    // returned string is produced by the core service.
                    return factory.CreateChannel().StoreBinaryData(data, mimeType, offset, length);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc />
        public void SaveBinaryMappings(string objectId, bool isFolder, string json, string originalImageRendition)
        {
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    // The JSON is not parsed here; it travels with the object id, the isFolder
                    // flag and the rendition name to the core service.
                    factory.CreateChannel().SaveBinaryMappings(objectId, isFolder, json, originalImageRendition);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc />
        public ImageIdentifier SaveBase64Data(string base64Data, string mimeType, bool isDocumentSourceFile)
        {
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    // Unlike StoreBinaryData, this upload path reports failures through
                    // HandleException, so clients get the 500 ServiceException form.
                    return factory.CreateChannel().SaveBase64Data(base64Data, mimeType, isDocumentSourceFile);
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }
        

        /// <inheritdoc />
        public void SaveBase64Chunk(string imageId, int chunkIndex, string base64Chunk)
        {
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    // Each chunk opens its own factory, and the class stores nothing between
                    // calls, so any link between chunks of one imageId and the later
                    // CommitImageChunks call rests with the core service.
                    factory.CreateChannel().SaveBase64Chunk(imageId, chunkIndex, base64Chunk);                   
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }

        /// <inheritdoc />
        public ImageIdentifier CommitImageChunks(string imageId, string mimeType)
        {
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    // The ImageIdentifier the core service builds for the committed chunks is
                    // returned as received.
                    return factory.CreateChannel().CommitImageChunks(imageId, mimeType);
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }

        /// <inheritdoc />
        public string GetPageImageSnippetAsBase64(string documentId, string pageId, string renditionName, int snippetX, int snippetY, int snippetWidth, int snippetHeight)
        {
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    // The snippet rectangle is forwarded without bounds checks, and the base64
                    // string from the core service is the response body.
                    return factory.CreateChannel().GetPageImageSnippetAsBase64(documentId, pageId, renditionName, snippetX, snippetY, snippetWidth, snippetHeight);
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }

        /// <inheritdoc />     
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Temporary Test")]
        public DocumentDataContainer GetDocument(string docId)
        {
            try
            {                
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    // docId is passed without decryption, unlike the stream endpoints that take an
                    // activityInstanceId and decrypt their document id with the batch id.
                    return factory.CreateChannel().GetDocument(docId);
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }
               

        /// <inheritdoc />
        public Stream DownloadDocumentSource(string documentId, string sourceFileId, string activityInstanceId)
        {
            // true selects download mode: the body is sent as application/octet-stream and a
            // Content-Disposition header carries a file name.
            return this.GetDocumentSource(documentId, sourceFileId, activityInstanceId, true);
        }

        /// <inheritdoc />
        public Stream GetDocumentSource(string documentId, string sourceFileId, string activityInstanceId)
        {
            // false keeps the source's own MIME type and adds no Content-Disposition header.
            return this.GetDocumentSource(documentId, sourceFileId, activityInstanceId, false);
        }

        /// <inheritdoc />
        public Stream GetDocumentPagesAsTiff(string documentId, string renditionName, string listOfPages, bool includeAnnotations, string activityInstanceId)
        {
            try
            {
                // The null check runs before Guid.Parse; a non-null value that is not a GUID still
                // makes Guid.Parse throw FormatException, which HandleException turns into a 500
                // fault.
                ArgumentValidator.ValidateForNotNull("activityInstanceId", activityInstanceId);

                // A null page list becomes empty, so the file-name postfix below is skipped and
                // the core call receives an empty string instead of null.
                if (listOfPages == null)
                {
                    listOfPages = string.Empty;
                }

                Guid instanceIdGuid = Guid.Parse(activityInstanceId);
                // Must run before the decryption below, which reads
                // CaptureContextData.Current.BatchId from the context set up here.
                CaptureContextData.InstantiateFromRequest(instanceIdGuid);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    // The id arrives encrypted with the batch id; the decrypted value is used both
                    // in the file name and in the core call.
                    string innerDocId = SymmetricEncryptionHelper.DecryptWithBatchId(documentId, CaptureContextData.Current.BatchId);
                    DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService channel = factory.CreateChannel();

                    // The content type is fixed to octet-stream whatever the rendition, even
                    // though the file name ends in .tiff.
                    WebOperationContext.Current.OutgoingResponse.ContentType = "application/octet-stream";

                    // Each optional part adds an underscore only when present: innerDocId abc,
                    // renditionName bw and listOfPages 1-3 give abc_bw_1-3.tiff, while empty
                    // rendition and pages give abc.tiff.
                    string renditionPostfix = string.IsNullOrEmpty(renditionName) ? string.Empty : "_" + renditionName;
                    string pagesPostfix = string.IsNullOrEmpty(listOfPages) ? string.Empty : "_" + listOfPages;

                    WebOperationContext.Current.OutgoingResponse.Headers.Add("Content-Disposition", string.Format(CultureInfo.InvariantCulture, "inline; filename=\"{0}{1}{2}.tiff\"", innerDocId, renditionPostfix, pagesPostfix));

                    // The TIFF output is chosen by the literal tiff passed to a general page-image
                    // call.
                    return channel.GetDocumentPagesAsImage(innerDocId, renditionName, listOfPages, includeAnnotations, "tiff");
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }

        /// <inheritdoc />
        public Stream GetPageAsJpeg(string documentId, string renditionName, int pageIndex, bool includeAnnotations, string activityInstanceId, global::DalsaTix.Core.Model.Capture.AutorotationType rotationType)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("activityInstanceId", activityInstanceId);

                Guid instanceIdGuid = Guid.Parse(activityInstanceId);
                // Sets the capture context first, because the decryption on the next lines reads
                // its batch id.
                CaptureContextData.InstantiateFromRequest(instanceIdGuid);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    // As with the TIFF route, the encrypted document id is turned back into the
                    // inner id before the core call.
                    string docId = SymmetricEncryptionHelper.DecryptWithBatchId(documentId, CaptureContextData.Current.BatchId);
                    // The rotation value is converted by name: ToString gives the member name and
                    // Enum.Parse looks up the member with that name in the other enum; a name the
                    // target enum lacks makes Enum.Parse throw ArgumentException, which becomes a
                    // 500 fault.
                    return factory.CreateChannel().GetPageAsImage(docId, renditionName, pageIndex, includeAnnotations, "jpeg", (Galtarix.TaldeRo.DocumentServices.Api.AutoRotationType)Enum.Parse(typeof(Galtarix.TaldeRo.DocumentServices.Api.AutoRotationType), rotationType.ToString()));
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }

        /// <inheritdoc />
        public Stream GetDocumentPageAsTiff(string sessionId, string documentId, string renditionName, int pageNumber, bool includeAnnotations)
        {
            try
            {
                // This route uses the document service with a caller-supplied sessionId and no
                // activity-instance context, and documentId is used as sent, without decryption.
                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICaptureDocumentService channel = factory.CreateChannel();

                    WebOperationContext.Current.OutgoingResponse.ContentType = "application/octet-stream";

                    string renditionPostfix = string.IsNullOrEmpty(renditionName) ? string.Empty : "_" + renditionName;
                    // Unlike the multi-page route, the page number is always part of the name:
                    // document doc1 with no rendition and page 2 gives doc1_2.tiff.
                    WebOperationContext.Current.OutgoingResponse.Headers.Add("Content-Disposition", string.Format(CultureInfo.InvariantCulture, "inline; filename=\"{0}{1}_{2}.tiff\"", documentId, renditionPostfix, pageNumber));

                    // Auto-rotation is fixed to None on the TIFF route; only the JPEG route takes
                    // a rotation argument.
                    return channel.GetDocumentPageAsImage(sessionId, documentId, renditionName, pageNumber, includeAnnotations, "tiff", AutorotationType.None);
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }

        /// <inheritdoc />
        public Stream GetDocumentPageAsJpeg(string sessionId, string documentId, string renditionName, int pageNumber, bool includeAnnotations, AutorotationType rotationType)
        {
            try
            {
                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    // rotationType needs no conversion here because the document service takes the
                    // same enum type; this method sets no response headers itself.
                    return factory.CreateChannel().GetDocumentPageAsImage(sessionId, documentId, renditionName, pageNumber, includeAnnotations, "jpeg", rotationType);
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }

        /// <inheritdoc />
        public Stream GetSourceFile(string sessionId, string documentId)
        {
            // false serves the file inline under its own MIME type.
            return this.GetSourceFile(sessionId, documentId, false);
        }

        /// <inheritdoc />
        public Stream DownloadSourceFile(string sessionId, string documentId)
        {
            // true sends the file as application/octet-stream with a Content-Disposition file
            // name.
            return this.GetSourceFile(sessionId, documentId, true);
        }

        /// <inheritdoc />
        public Stream GetImage(string imageId, int desiredWidth, int desiredHeight, string desiredFormat, string activityInstanceId)
        {
            try
            {
                // The null check comes before parsing, and the parsed id then sets up the capture
                // context for the core call.
                ArgumentValidator.ValidateForNotNull("activityInstanceId", activityInstanceId);

                Guid instanceIdGuid = Guid.Parse(activityInstanceId);
                CaptureContextData.InstantiateFromRequest(instanceIdGuid);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    DocumentImage image = factory.CreateChannel().GetImage(imageId, desiredWidth, desiredHeight, desiredFormat);

                    // true adds cache-expiry headers from the ImageTimeoutMinutes setting, and the
                    // image bytes become the response through a new MemoryStream.
                    UpdateWebResponse(image.MimeType, true);
                    return new MemoryStream(image.Image);
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }

        /// <inheritdoc />
        public Stream GetImageBySessionId(string sessionId, string imageId, string desiredFormat)
        {
            try
            {
                // Both strings must be non-empty, not just non-null, before the document service
                // is contacted.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("imageId", imageId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("desiredFormat", desiredFormat);                

                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICaptureDocumentService channel = factory.CreateChannel();
                    // A new, empty ReportingData is sent, and -1 is passed for both desired
                    // dimensions.
                    DalsaTix.Core.Model.Capture.DocumentImage image = channel.GetImage(sessionId, new DalsaTix.Core.Model.Capture.ReportingData(), imageId, -1, -1, desiredFormat);

                    UpdateWebResponse(image.MimeType, true);
                    return new MemoryStream(image.Image);
                }
            }
            catch (Exception ex)
            {
                // This endpoint, like the chunk uploads, converts failures with
                // ProcessExceptionAsFault rather than HandleException.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }            
        }
        
        /// <inheritdoc />
        public Stream GetThumbnail(string pageImageId, string thumbnailId, int desiredWidth, int desiredHeight, string desiredFormat, string activityInstanceId)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("activityInstanceId", activityInstanceId);

                Guid instanceIdGuid = Guid.Parse(activityInstanceId);
                // The thumbnail call depends on the capture context set up from the activity
                // instance id.
                CaptureContextData.InstantiateFromRequest(instanceIdGuid);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    DocumentImage thumbnail = factory.CreateChannel().GetThumbnail(pageImageId, thumbnailId, desiredWidth, desiredHeight, desiredFormat);

                    // Thumbnails get the same timed-expiry headers as full images.
                    UpdateWebResponse(thumbnail.MimeType, true);
                    return new MemoryStream(thumbnail.Image);
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }

        /// <inheritdoc />    
        public Stream GetPageRendition(string docId, string pageId, string imageId, string renditionImageId, string renditionName, string desiredFormat, string activityInstanceId)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("activityInstanceId", activityInstanceId);

                Guid instanceIdGuid = Guid.Parse(activityInstanceId);
                // The rendition lookup also runs inside the capture context for this activity
                // instance.
                CaptureContextData.InstantiateFromRequest(instanceIdGuid);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    DocumentImage rendition = factory.CreateChannel().GetPageRendition(docId, pageId, imageId, renditionImageId, renditionName, desiredFormat);
                    // A null rendition, an empty byte array or a missing MIME type all lead to a
                    // null return instead of an empty body, and the response headers are left
                    // untouched in that case.
                    if (rendition != null && rendition.Image.Length != 0 && !String.IsNullOrEmpty(rendition.MimeType))
                    {
                        UpdateWebResponse(rendition.MimeType, true);
                        return new MemoryStream(rendition.Image);
                    }
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }

        /// <inheritdoc />
        public IList<Page> GetDocumentRenditionsInfo(string docId)
        {
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    // The page list with its rendition details is returned from the core service
                    // unchanged.
                    return factory.CreateChannel().GetDocumentRenditionsInfo(docId);
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }

        /// <inheritdoc />        
        public StickyNote CreateStickyNote(string docId, string pageId, StickyNote stickyNote)
        {
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    // The sticky note is created on the given page, and the note the core service
                    // returns is the response.
                    return factory.CreateChannel().CreateStickyNote(docId, pageId, stickyNote);
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }

        /// <inheritdoc />        
        public StickyNote SaveStickyNote(string docId, string pageId, int stickyNoteIndex, StickyNote stickyNote)
        {
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    // stickyNoteIndex selects which note on the page is saved; it is not
                    // range-checked here.
                    return factory.CreateChannel().SaveStickyNote(docId, pageId, stickyNoteIndex, stickyNote);
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }

        /// <inheritdoc />
        public bool DeleteStickyNote(string docId, string pageId, int stickyNoteIndex)
        {
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    // The bool from the core service is returned as given.
                    return factory.CreateChannel().DeleteStickyNote(docId, pageId, stickyNoteIndex);
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }

        /// <inheritdoc />
        public IList<Word> GetWords(string docId, int pageIndex, string wordsId)
        {
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    // pageIndex and wordsId go to the core service unchecked, and its word list is
                    // the response.
                    return factory.CreateChannel().GetWords(docId, pageIndex, wordsId);
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }

        /// <inheritdoc />
        public BatchChanges GetBatchChanges(Folder folder, bool fullBatchUpdate)
        {
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    // The folder and the fullBatchUpdate flag go to the core service, whose
                    // BatchChanges result is returned.
                    return factory.CreateChannel().GetBatchChanges(folder, fullBatchUpdate);
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }
        
        /// <inheritdoc />
        public Sdk.Model.Capture.DocumentType GetDocumentType(DocumentTypeIdentity docTypeId)
        {
            try
            {
                // Checked first because the next step dereferences docTypeId to convert it.
                ArgumentValidator.ValidateForNotNull("docTypeId", docTypeId);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    // The SDK identity is converted to the core model for the call, and the core
                    // result is then copied into a new SDK DocumentType, so the response is an SDK
                    // model object.
                    var documentType = factory.CreateChannel().GetDocumentType(docTypeId.ConvertToCoreModel());

                    Sdk.Model.Capture.DocumentType result = new Sdk.Model.Capture.DocumentType();
                    result.ConvertFromCoreModel(documentType);

                    return result;
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }

        /// <inheritdoc />
        public void UpdateStationId(string stationId)
        {
            try
            {
                // stationId must be non-null before it is forwarded.
                ArgumentValidator.ValidateForNotNull("stationId", stationId);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    factory.CreateChannel().UpdateStationId(stationId);
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }

        /// <inheritdoc />
        public void RemoveAbandonedBatchSession(string batchId)
        {
            try
            {
                // batchId is checked for null before the core service is asked to remove the
                // session.
                ArgumentValidator.ValidateForNotNull("batchId", batchId);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    factory.CreateChannel().RemoveAbandonedBatchSession(batchId);
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Update web response.
        /// </summary>
        /// <param name="mimeType">Mime type of response.</param>
        /// <param name="includeImageTimeout">Decide whether to expire image or not.</param>
        private void UpdateWebResponse(string mimeType, bool includeImageTimeout = false)
        {
            // The setting is read on every call, before the context check and even when
            // includeImageTimeout is false.
            int timeout = ConfigurationManager.GetInstance().GetGeneralSettingIntValue("ImageTimeoutMinutes");

            // Outside a web operation context nothing is written and the method simply returns.
            if (WebOperationContext.Current != null)
            {
                OutgoingWebResponseContext webResponseContext = WebOperationContext.Current.OutgoingResponse;

                // A null or empty MIME type leaves whatever content type is already set.
                if (!string.IsNullOrEmpty(mimeType))
                {
                    webResponseContext.ContentType = mimeType;
                }

                if (includeImageTimeout)
                {
                    if (timeout <= 0)
                    {
                        webResponseContext.Headers.Add(System.Net.HttpResponseHeader.Pragma, "no-cache");
                        webResponseContext.Headers.Add(System.Net.HttpResponseHeader.Expires, "0");
                        webResponseContext.Headers.Add(System.Net.HttpResponseHeader.CacheControl, "no-store, no-cache, must-revalidate");
                    }
                    else
                    {
                        // With a timeout of 30 minutes and a current UTC time of 12:00, the
                        // Expires header names 12:30 of the same day.
                        DateTime date = DateTime.UtcNow.AddMinutes(timeout);
                        // Produces an HTTP-date style value such as "Tue, 05 Mar 2024 12:30:00"
                        // with a literal GMT suffix added below. The day is zero-padded, and
                        // the invariant culture keeps day and month names in English whatever the
                        // server locale.
                        string sDate = date.ToString("ddd, dd MMM yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                        // The GMT suffix matches the UtcNow base used for the date.
                        webResponseContext.Headers.Add(System.Net.HttpResponseHeader.Expires, sDate + " GMT");
                    }
                }
            }
        }

        /// <summary>
        /// Gets the document source.
        /// </summary>
        /// <param name="documentId">The document id.</param>
        /// <param name="sourceFileId">The source file id.</param>
        /// <param name="activityInstanceId">The activity instance id.</param>
        /// <param name="download">if set to <c>true</c> [download].</param>
        /// <returns></returns>
        private Stream GetDocumentSource(string documentId, string sourceFileId, string activityInstanceId, bool download)
        {
            try
            {
                // Like the other activity-instance routes, the id is checked for null, then parsed
                // as a GUID to set up the capture context.
                ArgumentValidator.ValidateForNotNull("activityInstanceId", activityInstanceId);

                Guid instanceIdGuid = Guid.Parse(activityInstanceId);
                CaptureContextData.InstantiateFromRequest(instanceIdGuid);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeRestService> factory = CoreServicesCommunicator.CreateCoreCaptureRuntimeRestServiceChannelFactory())
                {
                    // The decrypted id is used only for the file name in the headers; the core
                    // call on the next line receives documentId as sent.
                    string innerDocId = SymmetricEncryptionHelper.DecryptWithBatchId(documentId, CaptureContextData.Current.BatchId);
                    DocumentSourceFile source = factory.CreateChannel().GetDocumentSource(documentId, sourceFileId, download);

                    // Headers are written before the stream is handed back, so they apply to this
                    // response.
                    this.ProvideFileNameInHeaders(innerDocId, source, download);

                    // The core service's stream is returned directly, whereas GetSourceFile copies
                    // its source into memory first.
                    return source.SourceFile;
                }
            }
            catch (Exception ex)
            {
                throw this.HandleException(ex);
            }
        }

        /// <summary>
        /// Provides the name of the file in headers.
        /// </summary>
        /// <param name="documentId">The document id.</param>
        /// <param name="documentSource">The document source.</param>
        /// <param name="download">if set to <c>true</c> return document source like file.</param>
        private void ProvideFileNameInHeaders(string documentId, DocumentSourceFile documentSource, bool download)
        {
            // Only download mode forces octet-stream; otherwise the source's MIME type is used,
            // and no cache-expiry headers are added because includeImageTimeout keeps its default
            // of false.
            this.UpdateWebResponse(download ? "application/octet-stream" : documentSource.MimeType);

            if (download)
            {
                string fileExtension = string.Empty;
                try
                {
                    // A UserException from the lookup is swallowed so that an unknown MIME type
                    // cannot stop the download.
                    fileExtension = MimeAssistant.GetFileExtension(documentSource.MimeType);
                }
                catch (UserException)
                {
                    ///Ignoring the exception we default it at a later point to "data"
                }

                // The fallback carries a leading dot because the extension is appended directly to
                // the name.
                if (string.IsNullOrEmpty(fileExtension))
                {
                    fileExtension = ".data";
                }

                // Name priority is FileName, then DisplayName, then the document id: an empty
                // FileName, DisplayName Invoice and an unresolved extension give Invoice.data.
                string fileName = (!string.IsNullOrEmpty(documentSource.FileName) ? documentSource.FileName :
                                (!string.IsNullOrEmpty(documentSource.DisplayName) ? documentSource.DisplayName : documentId)) + fileExtension;

                // The header is only added in download mode, with the file name in double quotes
                // after inline.
                WebOperationContext.Current.OutgoingResponse.Headers.Add("Content-Disposition", string.Format(CultureInfo.InvariantCulture, "inline; filename=\"{0}\"", fileName));
            }
        }

        /// <summary>
        /// Handles the thin client exception.
        /// </summary>
        /// <param name="e">The exception.</param>
        /// <returns></returns>
        private WebFaultException<ServiceException> HandleThinClientException(ThinClientServiceException e)
        {
            // Keeps the ServiceException carried by the thin-client exception, so its own code and
            // message reach the client, always with HTTP 500.
            return new WebFaultException<ServiceException>(e.ServiceException, System.Net.HttpStatusCode.InternalServerError);
        }

        /// <summary>
        /// Gets the source file.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="download">download file instead opening it in browser</param>
        /// <returns>source file</returns>
        private Stream GetSourceFile(string sessionId, string documentId, bool download)
        {
            try
            {
                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    // No reporting data is passed, and the last argument is null.
                    DalsaTix.Core.Model.Capture.DocumentSourceFile source =
                        factory.CreateChannel().GetDocumentFileData(sessionId, null/*reporting*/, documentId, null);

                    // Headers are set before the content is read, so they are in place even when
                    // the source has no stream.
                    this.ProvideFileNameInHeaders(documentId, source, download);

                    byte[] content = new byte[0];
                    if (source.SourceFile != null)
                    {
                        try
                        {
                            using (MemoryStream ms = new MemoryStream())
                            {
                                // The whole source is copied into memory, and the returned
                                // MemoryStream wraps only this copy, so the service stream can be
                                // disposed before the response is sent.
                                source.SourceFile.CopyTo(ms);
                                content = ms.ToArray();
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure while copying becomes a fault here, and that fault then
                            // also passes through the outer catch.
                            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
                        }
                        finally
                        {
                            if (source.SourceFile != null)
                            {
                                // Disposed in finally so the service stream is released whether
                                // the copy succeeds or throws.
                                source.SourceFile.Dispose();
                            }
                        }
                    }

                    // When the source has no file stream, content stays empty here and an empty
                    // body is returned; any exception raised is turned into a fault by the outer
                    // catch, like every other failure in this method.
                    return new MemoryStream(content);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        #endregion

        /// <summary>
        /// Maps any exception to a WebFaultException with HTTP 500 for the methods that use it.
        /// </summary>
        private WebFaultException<ServiceException> HandleException(Exception e)
        {
            ThinClientServiceException thinEx = e as ThinClientServiceException;

            // A thin-client exception keeps its own ServiceException; every other exception is
            // wrapped below.
            if (thinEx != null)
            {
                return this.HandleThinClientException(thinEx);
            }

            // Other exceptions become an UnknownError ServiceException carrying only e.Message,
            // with null for the remaining three constructor arguments.
            return new WebFaultException<ServiceException>(new ServiceException(Galtarix.CEBPM.ThinClient.DocumentServices.Service.ErrorCode.UnknownError, e.Message, null, null, null), System.Net.HttpStatusCode.InternalServerError);
        }
    }
}
