/*
 * Forms a front over an IDocumentServices instance passed to the constructor. Each public method
 * forwards its arguments to the matching _ds call, mostly unchanged, and returns that result.
 * Almost every method wraps the call in the same try/catch: it logs the exception with the current
 * method and often the batch or item id, then throws whatever ServiceException.HandleException
 * builds from a method-specific ErrorCode and its name. The upload methods also write the whole
 * base64 payload to the log when the failure message reports a zero-byte stream. GetWords and
 * UpdatePageImage have no handler. Dispose passes disposal on to _ds, so this object owns the
 * injected service.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Service
{
    internal class ThinClientServices : IThinClientServices
    {
        /// <summary>
        /// The field and the type are both named Logger. In the constructor, C# resolves
        /// Logger.GetInstance() to the static method on the type; every other Logger.X call in this
        /// class uses the instance members of this field.
        /// </summary>
        private readonly Logger Logger;
        /// <summary>
        /// Every service call goes through _ds. It is set once in the constructor and disposed by
        /// Dispose.
        /// </summary>
        private readonly IDocumentServices _ds;

        public ThinClientServices(IDocumentServices ds)
        {
            Logger = Logger.GetInstance();
            _ds = ds;
        }

        /// <summary>
        /// createdDocuments is forwarded as given, including the null default. The logged message
        /// is prefixed with the batch id in brackets, so failures can be matched to a batch.
        /// </summary>
        public Folder SaveFolderHierarchy(string batchId, Folder folder, IList<String> createdDocuments = null)
        {
            try
            {
                return _ds.SaveFolderHierarchy(batchId, folder, createdDocuments);
            }
            catch(Exception e)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), "[" + batchId + "] "+ e.Message, e);
                // throw is applied to the value HandleException returns, so the caller sees that
                // exception and not e, which is handed in as the last argument.
                throw ServiceException.HandleException(ErrorCode.CANNOT_SAVE_FOLDER_HIERARCHY, "CANNOT_SAVE_FOLDER_HIERARCHY", e);
            }
        }

        public string GetSessionActivityVariant(string batchId)
        {
            try
            {
                return _ds.GetSessionActivityVariant(batchId);
            }
            catch (Exception e)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), "[" + batchId + "] " + e.Message, e);
                throw ServiceException.HandleException(ErrorCode.INTERNAL_ERROR, "INTERNAL_ERROR", e);
            }
        }

        public BatchEditResults ReplacePage(string batchId, string docId, Page page, int replaceIndex)
        {
            try
            {
                // Only BatchId is set on the CommonInfo; all its other members keep their
                // defaults.
                return _ds.ReplacePage(new CommonInfo() { BatchId = batchId }, docId, page, replaceIndex);
            }
            catch (Exception e)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), "[" + batchId + "] " + e.Message, e);
                throw ServiceException.HandleException(ErrorCode.CANNOT_REPLACE_PAGE_ERROR, "CANNOT_REPLACE_PAGE_ERROR", e);
            }
        }

        public void SavePageImageMapping(string sessionId, string originalImageRendition, string json)
        {
            try
            {
                // The entry log line holds the whole json payload, so a large mapping produces an
                // equally large info entry.
                Logger.LogInfo("BEGIN ThinClientService.SavePageImageMapping[" + sessionId + "] json=" + json);
                _ds.SavePageImageMapping(sessionId, originalImageRendition, json);
                Logger.LogInfo("END ThinClientService.SavePageImageMapping[" + sessionId + "]");
            }
            catch (Exception e)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), "[" + sessionId + "] " + e.Message, e);
                throw ServiceException.HandleException(ErrorCode.CANNOT_SAVE_FOLDER_HIERARCHY, "CANNOT_SAVE_FOLDER_HIERARCHY", e);
            }
        }

        public DocumentDataContainer GetDocument(string batchId, string docId)
        {
            try
            {
                // The fetched document is wrapped with null as the second constructor argument.
                return new DocumentDataContainer(_ds.GetDocument(batchId, docId), null);
            }
            catch (Exception e)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), e.Message, e);
                // A second error entry names the document id, because the first entry carries only
                // the exception message; the other getters below follow the same two-entry
                // pattern.
                Logger.LogError("Could not retrieve document with id '" + docId + "'.", null);
                throw ServiceException.HandleException(ErrorCode.CANNOT_GET_DOCUMENT, "CANNOT_GET_DOCUMENT", e);
            }
        }

        public String SavePageImage(string base64Image, string mimeType)
        {
            try
            {
                // Returns the identifier that SaveBase64Data produces for the stored data.
                return _ds.SaveBase64Data(base64Image, mimeType);
            }
            catch (Exception e)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), e.Message, e);
                // The full base64 string is logged only for the zero-byte case, so the usually
                // large payload appears only when it can show what the empty stream was built
                // from.
                if (IsZeroByteStreamError(e))
                {
                    Logger.LogError("base64Image='" + base64Image + "'", null);
                }
                throw ServiceException.HandleException(ErrorCode.CANNOT_CREATE_IMAGE, "CANNOT_CREATE_IMAGE", e);
            }
        }

        public ImageIdentifier SavePageImages(string batchId, string base64Image, string base64Thumbnail, string base64OriginalImage, string mimeType)
        {
            // Declared outside the try so the catch can tell how far the saves got: it stays null
            // until the first SaveBase64Data call returns.
            String imageId = null;
            try
            {
                // The saves run in sequence. An exception stops the sequence, so later payloads
                // are not sent.
                imageId = _ds.SaveBase64Data(base64Image, mimeType);
                String thumbnailId = _ds.SaveBase64Data(base64Thumbnail, mimeType);
                // The original image is optional. A null or empty string skips the call and leaves
                // OriginalImageId null.
                String originalImageId = !string.IsNullOrEmpty(base64OriginalImage) ? _ds.SaveBase64Data(base64OriginalImage, mimeType) : null;
                return new ImageIdentifier() { ImageId = imageId, ThumbnailId = thumbnailId, OriginalImageId = originalImageId };
            }
            catch (Exception e)
            {
                // Example: if the thumbnail save throws, imageId already holds the first id, so
                // the message reads "Could not create thumbnail: ..." and the zero-byte dump shows
                // base64Thumbnail instead of base64Image.
                Logger.LogError(MethodInfo.GetCurrentMethod(), "Could not create " + (imageId == null ? "image: " : "thumbnail: ") + e.Message, e);
                if (IsZeroByteStreamError(e))
                {
                    Logger.LogError(imageId == null ? ("base64Image='" + base64Image + "'") : ("base64Thumbnail='" + base64Thumbnail + "'"), null);
                }
                throw ServiceException.HandleException(ErrorCode.CANNOT_CREATE_IMAGE, "CANNOT_CREATE_IMAGE", e);
            }
        }

        public void SaveBase64Chunk(string imageId, int chunkIndex, string base64Chunk)
        {
            try
            {
                // chunkIndex and base64Chunk are passed straight through; this class does no
                // ordering or validation of chunks.
                _ds.SaveBase64Chunk(imageId, chunkIndex, base64Chunk);
            }
            catch (Exception e)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), String.Format("Could not save chunk with index '{0}' of image with id '{1}': {2}", chunkIndex, imageId, e.Message), e);
                throw ServiceException.HandleException(ErrorCode.CANNOT_SAVE_CHUNK, "CANNOT_SAVE_CHUNK", e);
            }
        }

        public string CommitImageChunks(string imageId, string mimeType)
        {
            try
            {
                // A failed commit shares the CANNOT_SAVE_CHUNK code with SaveBase64Chunk, so only
                // the logged message tells the two steps apart.
                return _ds.CommitImageChunks(imageId, mimeType);
            }
            catch (Exception e)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), String.Format("Could not commit chunks for image with id '{0}': {1}", imageId, e.Message), e);
                throw ServiceException.HandleException(ErrorCode.CANNOT_SAVE_CHUNK, "CANNOT_SAVE_CHUNK", e);
            }
        }

        public ImageIdentifier SavePageImageWithThumbnail(string base64Image, string mimeType)
        {
            try
            {
                // Unlike SavePageImages, a single _ds call produces the ImageIdentifier here.
                return _ds.SaveBase64DataWithThumbnail(base64Image, mimeType);
            }
            catch (Exception e)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), e.Message, e);
                if (IsZeroByteStreamError(e))
                {
                    Logger.LogError("base64Image='" + base64Image + "'", null);
                }
                throw ServiceException.HandleException(ErrorCode.CANNOT_CREATE_IMAGE, "CANNOT_CREATE_IMAGE", e);
            }
        }

        public String SaveDocumentSourceFile(string base64String, string mimeType)
        {
            try
            {
                // Source files take the same SaveBase64Data path as page images; only the error
                // code and the logged parameter name differ.
                return _ds.SaveBase64Data(base64String, mimeType);
            }
            catch (Exception e)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), e.Message, e);
                if (IsZeroByteStreamError(e))
                {
                    Logger.LogError("base64String='" + base64String + "'", null);
                }
                throw ServiceException.HandleException(ErrorCode.CANNOT_CREATE_DOCUMENT_SOURCE, "CANNOT_CREATE_DOCUMENT_SOURCE", e);
            }
        }

        public Stream GetDocumentSource(string batchId, string documentId, string sourceFileId, out string mimeType)
        {
            try
            {
                // mimeType is assigned by the _ds call. On failure the method throws, so the out
                // parameter needs no value on that path.
                return _ds.GetDocumentSourceFile(batchId, documentId, sourceFileId, out mimeType);
            }
            catch (Exception e)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), e.Message, e);
                Logger.LogError("Could not retrieve source with id '" + sourceFileId + "'.", null);
                throw ServiceException.HandleException(ErrorCode.CANNOT_GET_SOURCE_FILE, "CANNOT_GET_SOURCE_FILE", e);
            }
        }

        public Stream GetPageImage(string batchId, string docId, string pageId, string imageId, out string mimeType, int desiredWidth, int desiredHeight, string desiredFormat, bool isThumbnail)
        {
            try
            {
                // default to PNG
                mimeType = MimeType.Png.ContentType;
                // desiredWidth, desiredHeight, desiredFormat and isThumbnail are forwarded
                // unchanged; this class neither checks nor applies them.
                return _ds.GetImage(batchId, docId, pageId, imageId, out mimeType,desiredWidth,desiredHeight,desiredFormat,isThumbnail);
            }
            catch (Exception e)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), e.Message, e);
                Logger.LogError("Could not retrieve image with id '" + imageId + "'.", null);
                throw ServiceException.HandleException(ErrorCode.CANNOT_GET_IMAGE, "CANNOT_GET_IMAGE", e);
            }
        }

        public Stream GetPageRendition(string batchId, string docId, string pageId, string imageId, string renditionName, out string mimeType, string desiredFormat)
        {
            try
            {
                // default to PNG
                mimeType = MimeType.Png.ContentType;
                // renditionName and desiredFormat are forwarded unchecked. A failure is reported
                // with the same CANNOT_GET_IMAGE code as GetPageImage.
                return _ds.GetPageRendition(batchId, docId, pageId, imageId, renditionName, out mimeType, desiredFormat);
            }
            catch (Exception e)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), e.Message, e);
                Logger.LogError(string.Format("Could not retrieve rendition with name '{0}' from page with id '{1}' of document with id '{2}'.", renditionName, pageId, docId), null);
                throw ServiceException.HandleException(ErrorCode.CANNOT_GET_IMAGE, "CANNOT_GET_IMAGE", e);
            }
        }

        public Rendition GetPageRenditionInfo(string batchId, string docId, string pageId, string renditionName)
        {
            try
            {
                // Returns the rendition's metadata object rather than a stream. Failures still use
                // CANNOT_GET_IMAGE, like the stream methods.
                return _ds.GetPageRenditionInfo(batchId, docId, pageId, renditionName);
            }
            catch (Exception e)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), e.Message, e);
                Logger.LogError(string.Format("Could not retrieve information about rendition with name '{0}' from page with id '{1}' of document with id '{2}'.", renditionName, pageId, docId), null);
                throw ServiceException.HandleException(ErrorCode.CANNOT_GET_IMAGE, "CANNOT_GET_IMAGE", e);
            }
        }

        public IList<Page> GetDocumentRenditionsInfo(string batchId, string docId)
        {
            try
            {
                // A failure is reported as CANNOT_GET_PAGE, the same code as the single-page and
                // multi-page lookups.
                return _ds.GetDocumentRenditionsInfo(batchId, docId);
            }
            catch(Exception e)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), e.Message, e);
                Logger.LogError("Could not retrieve renditions information for the document with id '" + docId + "'.", null);
                throw ServiceException.HandleException(ErrorCode.CANNOT_GET_PAGE, "CANNOT_GET_PAGE", e);
            }
        }

        public Page GetDocumentPage(string batchId, string docId, string pageId)
        {
            try
            {
                return _ds.GetPage(batchId, docId, pageId);
            }
            catch (Exception e)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), e.Message, e);
                Logger.LogError("Could not retrieve page with id '" + pageId + "'.", null);
                throw ServiceException.HandleException(ErrorCode.CANNOT_GET_PAGE, "CANNOT_GET_PAGE", e);
            }
        }

        public StickyNote CreateAnnotation(string batchId, string docId, string pageId, StickyNote annotation)
        {
            // The IsInformation guard means the message strings are built only when info logging
            // is on.
            if (Logger.IsInformation())
            {
                Logger.LogInfo("BEGIN DocumentServices.CreateAnnotation: docId:" + docId + "  pageId:" + pageId);
            }
            // The stopwatch starts whether or not info logging is on, but it is stopped and read
            // only inside the guarded finally block.
            Stopwatch stopWatch = Stopwatch.StartNew();
            try
            {
                return _ds.CreateAnnotation(batchId, docId, pageId, annotation);
            }
            catch (Exception e)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), e.Message, e);
                // The annotation's Text is logged to identify which note failed to be created.
                Logger.LogError("Could not create annotation with content '" + annotation.Text + "'.", null);
                throw ServiceException.HandleException(ErrorCode.CANNOT_CREATE_ANNOTATION, "CANNOT_CREATE_ANNOTATION", e);
            }
            finally
            {
                // finally runs after both the return and the throw from the catch, so the timing
                // and END lines are logged for failed calls too.
                if (Logger.IsInformation())
                {
                    stopWatch.Stop();
                    Logger.LogInfo("time (ms) = " + stopWatch.ElapsedMilliseconds);
                    Logger.LogInfo("END DocumentServices.CreateAnnotation: docId:" + docId + "  pageId:" + pageId);
                }
            }
        }

        public StickyNote SaveAnnotation(string batchId, string docId, string pageId, int annotationIndex, StickyNote annotation)
        {
            if (Logger.IsInformation())
            {
                Logger.LogInfo("BEGIN DocumentServices.SaveAnnotationService: docId:" + docId + "  pageId:" + pageId + "  annotationIndex:" + annotationIndex);
            }
            Stopwatch stopWatch = Stopwatch.StartNew();
            try
            {
                // annotationIndex selects the note to update and is not range-checked here.
                return _ds.SaveAnnotation(batchId, docId, pageId, annotationIndex ,annotation);
            }
            catch (Exception e)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), e.Message, e);
                Logger.LogError("Could not update annotation with content '" + annotation.Text + "'.", null);
                throw ServiceException.HandleException(ErrorCode.CANNOT_SAVE_ANNOTATION, "CANNOT_SAVE_ANNOTATION", e);
            }
            finally
            {
                if (Logger.IsInformation())
                {
                    stopWatch.Stop();
                    Logger.LogInfo("time (ms) = " + stopWatch.ElapsedMilliseconds);
                    Logger.LogInfo("END DocumentServices.SaveAnnotationService: docId:" + docId + "  pageId:" + pageId + "  annotationIndex:" + annotationIndex);
                }
            }
        }

        public bool DeleteAnnotation(string batchId, string docId, string pageId, int annotationIndex)
        {
            try
            {
                // Returns whatever boolean _ds reports; a false result is not turned into an
                // exception.
                return _ds.DeleteAnnotation(batchId, docId, pageId, annotationIndex);
            }
            catch (Exception e)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), e.Message, e);
                Logger.LogError("Could not delete annotation with index '" + annotationIndex + "'.", null);
                throw ServiceException.HandleException(ErrorCode.CANNOT_DELETE_ANNOTATION, "CANNOT_DELETE_ANNOTATION", e);
            }
        }

        public IList<Word> GetWords(string wordsId)
        {
            // There is no try/catch, so exceptions from GetWords reach the caller unlogged and
            // unwrapped.
            return _ds.GetWords(wordsId);
        }

        public void Dispose()
        {
            // The null check covers a service that was null at construction. A second Dispose call
            // reaches _ds.Dispose again.
            if (_ds != null)
            {
                _ds.Dispose();
            }
        }

        public bool UpdatePageImage(string batchId, string imageId, string thumbnailId, string base64Image, string base64Thumbnail, string docId, string pageId)
        {
            // Both updates always run, because |= evaluates its right side even when result is
            // already true. The result is true when either call returned true; for example, image
            // false and thumbnail true gives true. Exceptions are neither logged nor wrapped here.
            bool result = _ds.UpdateBase64Data(batchId, imageId, base64Image, docId, pageId);
            result |= _ds.UpdateBase64Data(batchId, thumbnailId, base64Thumbnail, docId, pageId);
            return result;
        }

        public List<Page> GetDocumentPages(string batchId, string docId, string[] pageIds)
        {
            try
            {
                // ToList copies the array into the List that GetPages takes. A null pageIds makes
                // ToList throw ArgumentNullException inside the try, so it is reported as
                // CANNOT_GET_PAGE.
                return _ds.GetPages(batchId, docId, pageIds.ToList());
            }
            catch (Exception e)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), e.Message, e);
                throw ServiceException.HandleException(ErrorCode.CANNOT_GET_PAGE, "CANNOT_GET_PAGE", e);
            }
        }

        public List<ValidationDataContainer> GetChangedFoldersAndDocuments(string batchId)
        {
            try
            {
                // Any failure, whatever its cause, is reported with the generic INTERNAL_ERROR
                // code.
                return _ds.GetChangedFoldersAndDocuments(batchId);
            }
            catch (Exception e)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), e.Message, e);
                throw ServiceException.HandleException(ErrorCode.INTERNAL_ERROR, "INTERNAL_ERROR", e);
            }
        }

        public BatchChanges GetBatchChanges(string batchId, Folder folder)
        {
            try
            {
                return _ds.GetBatchChanges(batchId, folder);
            }
            catch (Exception e)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), e.Message, e);
                throw ServiceException.HandleException(ErrorCode.INTERNAL_ERROR, "INTERNAL_ERROR", e);
            }
        }

        private static bool IsZeroByteStreamError(Exception e)
        {
            // Matches by case-sensitive substring on this exception's own message. Inner
            // exceptions are not examined, and a differently worded message is not recognised.
            return e.Message.Contains("Stream has zero bytes");
        }
    }
}
