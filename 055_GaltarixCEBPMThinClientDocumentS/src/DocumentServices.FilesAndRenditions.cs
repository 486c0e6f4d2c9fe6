using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Drawing;
using Galtarix.Reporting.Integration;
using Galtarix.CEBPM.DataLayer;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions.Logical;
using Galtarix.CEBPM.DataLayer.Imaging;
using Galtarix.CEBPM.ThinClient.DocumentServices.Helpers;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.CEBPM.ThinClient.DocumentServices.Manager;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using DataLayerMimeType = Galtarix.CEBPM.DataLayer.Api.MimeType;


namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    internal partial class DocumentServices : IDocumentServices, IDocumentValidationServices, IDocumentEditingServices, IDocumentServicesCommon, IDocumentServicesMaintenance, IDisposable
    {
        #region Get document

        private Stream GetDocumentSourceFile(InternalSessionData sessionData,
                                              string documentId,
                                              string sourceFileId,
                                              out string mimeType)
        {
            var objScope = Logger.IsInformation() ?
                            Logger.LogInfoBegin("DocumentServices.GetDocumentSourceFile[" + sessionData.BatchId + "] docId=" + documentId
                                                + " : sourceFileId=" + sourceFileId) : null;

            Stream stream = null;
            // mimeType is set up front because an out parameter must be assigned on every path,
            // including the ones that return null.
            mimeType = "";
            try
            {
                // A given sourceFileId is read straight from binary storage without loading the
                // document, so documentId is ignored. If no such file exists, this returns null
                // with an empty mimeType.
                if (!string.IsNullOrWhiteSpace(sourceFileId))
                {
                    var objBinaryData = Repository.BinaryStorage.Find(sourceFileId);
                    if (objBinaryData != null)
                    {
                        stream = objBinaryData.Download();
                        mimeType = objBinaryData.MimeType;
                    }
                }
                else
                {
                    // The document is loaded without a lock. A missing document or source file
                    // gives a null stream and an empty mimeType, not an error.
                    var dlDoc = DataLayerManager.GetDataLayerDocumentById(sessionData, documentId, "", DocumentLockType.None, true);
                    if (Logger.IsInformation())
                    {
                        Logger.LogInfo("dlDoc.Id=" + (dlDoc != null ? dlDoc.Id.ToString()
                                                                            + " : dlDoc.SourceFile.Id=" + (dlDoc.SourceFile != null ? dlDoc.SourceFile.Id : @"dlDoc.SourceFile is NULL")
                                                                        : @"dlDoc is NULL"));
                    }

                    if (dlDoc != null && dlDoc.SourceFile != null)
                    {
                        var srcFile = dlDoc.SourceFile;
                        if (Logger.IsInformation())
                        {
                            Logger.LogInfo("SourceFileId=" + srcFile.Id + " : Length=" + srcFile.Length + " : MimeType=" + srcFile.MimeType);
                        }

                        stream = srcFile.Download();
                        mimeType = srcFile.MimeType;
                    }

                }

                return stream;
            }
            catch (Exception ex)
            {
                Logger.LogError("DocumentServices.GetDocumentSourceFile ERROR: " + ex.Message, ex);
                throw;
            }
            finally
            {
                if (objScope != null)
                {
                    objScope.LogEnd();
                }
            }
        }

        /// <summary>
        /// Converts the format of the stream
        /// </summary>
        /// <param name="stream">The stream</param>
        /// <param name="output">The target stream</param>
        /// <param name="mimeType">The mime-type</param>
        /// <param name="compression">The compression setting</param>
        /// <param name="closeInStream">
        ///   <c>true</c> if the input stream will be closed; otherwise, <c>false</c> .
        /// </param>
        private static void ConvertStream(Stream stream, Stream output, string mimeType, ICompressionSettings compression,
            bool closeInStream = false)
        {
            try
            {
                ImageOperations.ConvertImageStream(stream, output, mimeType, compression);
            }
            finally
            {
                // The input stream is closed even when the conversion throws. The output stream is
                // never closed here.
                if (closeInStream)
                {
                    stream.Close();
                }
            }
        }

        /// <summary>
        ///   Retrieves the data files for export purposes.
        /// </summary>
        /// <param name="info">Common information about the session.</param>
        /// <param name="streamProvider">
        ///   The stream provider for computing the data streams. <c>null</c> uses special provider for
        ///   this session.
        /// </param>
        /// <param name="docId"> The document ID to get. </param>
        /// <param name="renditionName">
        ///   The renditionName, if any. If <c>null</c> or empty, specifies  original images,
        ///   otherwise determines which renditions to use.
        /// </param>
        /// <param name="options"> The retieving option. </param>
        /// <returns>
        ///   The collection  <see cref="DocumentFileData" />  corresponding to the specified flags.
        /// </returns>
        public IEnumerable<DocumentFileData> GetDocumentFilesForExport(CommonInfo info,
            IStreamProvider streamProvider, string docId, string renditionName,
            FileRetrievingOptions options)
        {
            var data = SessionDataManager.GetSessionData(info);
            IFolder parentFolder;
            var batchId = data.BatchId;
            // The atomic flag depends on the batch and is passed on to how the document is loaded.
            var atomic = IsAtomicOperation(batchId);
            var doc = DataLayerManager.GetSessionDocument(data, docId, out parentFolder, atomic);

            // A null provider falls back to in-memory streams, so the whole export is held in
            // memory.
            streamProvider = streamProvider ?? new MemoryStreamProvider();
            var result = new List<DocumentFileData>();

            // Source file.
            if (options.ExportFormats.HasFlag(DocumentExportFormats.SourceDocument) && doc.SourceFile != null)
            {
                // The original file name comes from a text extension on the document. If it is
                // absent, SourceFileName may be empty or null.
                var sourceFileName = doc.GetTextExtension("Galtarix.CEBPM.FileName");
                var stream = streamProvider.GetNextStream(true);
                doc.SourceFile.DownloadTo(stream);
                streamProvider.CompleteStream(stream);
                result.Add(new DocumentFileData
                {
                    DisplayName = doc.DisplayName,
                    Stream = stream,
                    MimeType = doc.SourceFile.MimeType,
                    SourceFileName = sourceFileName
                });
            }

            // Images.
            if (options.ExportFormats.HasFlag(DocumentExportFormats.PageImages) && doc.Pages.Count > 0)
            {
                // Page images are exported only if at least one page remains after the optional
                // skip. A single page with SkipFirstPage yields no image entries.
                if ((doc.Pages.Count > 1) || !options.SkipFirstPage)
                {
                    // A null FileType leaves mimeType null. In the per-page loop the first page
                    // with data then fixes the type used for all later pages.
                    var mimeType = options.FileType != null ? Utils.ToMimeType(options.FileType) : null;
                    if (mimeType == DataLayerMimeType.Unknown.ContentType)
                    {
                        throw new ArgumentException("The file type '" + options.FileType + "' is not a supported file type.");
                    }

                    // With only one page, combining makes no difference, so the per-page path is
                    // used.
                    if (options.CombinePages && doc.Pages.Count > 1)
                    {
                        var stream = streamProvider.GetNextStream(false);
                        var pages = options.SkipFirstPage ? doc.Pages.Skip(1) : doc.Pages;
                        var m = mimeType;
                        // m is a copy that ToMultiPageStream may update. The result records the
                        // type it actually wrote.
                        Manager.ImageManager.ToMultiPageStream(stream, pages.ToList(), renditionName, ref m, options.TiffCompressionOption);
                        streamProvider.CompleteStream(stream);
                        result.Add(new DocumentFileData { DisplayName = doc.DisplayName, Stream = stream, MimeType = m });
                    }
                    else
                    {
                        // The loop index stays relative to the full page list, so names keep
                        // original page numbers. With SkipFirstPage, the first file is "_2".
                        var firstIndex = options.SkipFirstPage ? 1 : 0;
                        for (var index = firstIndex; index < doc.Pages.Count; index++)
                        {
                            var page = doc.Pages[index];
                            var binaryData = Manager.ImageManager.GetPageBinaryData(page, renditionName);
                            // Pages without binary data for the rendition are skipped, leaving a
                            // gap in the numbered names.
                            if (binaryData != null)
                            {
                                mimeType = mimeType ?? binaryData.MimeType;
                                var stream = streamProvider.GetNextStream(false);
                                // Conversion also runs when the formats match but a TIFF
                                // compression option is given, so that compression is applied.
                                if (!String.Equals(mimeType, binaryData.MimeType) || options.TiffCompressionOption != null)
                                {
                                    // Convert if necessary.
                                    using (var source = binaryData.Download())
                                    {
                                        // Passing true makes ConvertStream close the source. The
                                        // surrounding using then disposes it a second time.
                                        ConvertStream(source, stream, mimeType, options.TiffCompressionOption, true);
                                    }
                                }
                                else
                                {
                                    binaryData.DownloadTo(stream);
                                }
                                streamProvider.CompleteStream(stream);
                                result.Add(new DocumentFileData { DisplayName = doc.DisplayName + "_" + (index + 1), Stream = stream, MimeType = mimeType });
                            }
                        }
                    }
                }
            }

            return result;
        }

        #endregion

        #region Documents

        /// <summary>
        ///   Gets the document file.
        /// </summary>
        /// <param name="info">
        ///   The session information, such as session key, activity  category, and user data.
        /// </param>
        /// <param name="docId"> The document id. </param>
        /// <param name="mimeType"> [out] The MIME type. </param>
        /// <param name="fileType"> Type of the file. </param>
        /// <param name="tiffIfNoFileType"> [optional] </param>
        /// <returns> </returns>
        public Stream GetDocumentFile(CommonInfo info, string docId, out string mimeType, string fileType = null,
            bool tiffIfNoFileType = false)
        {
            LogTool.LogInfo("DocumentServices.GetDocumentFile: docId={0} : fileType={1} : tiffIfNoFileType={2}",
                            new object[]
                                {
                                      docId
                                    , fileType
                                    , tiffIfNoFileType
                                });

            // An empty rendition name selects the original page images rather than a rendition.
            return GetDocumentRenditionsFile(info, docId, out mimeType, string.Empty, fileType, tiffIfNoFileType);
        }

        public Stream GetDocumentRenditionsFile(CommonInfo info, string docId, out string mimeType, string renditionName, string fileType = null,
            bool tiffIfNoFileType = false)
        {
            LogTool.LogInfo("DocumentServices.GetDocumentRenditionsFile: docId={0} : renditionName={1} : fileType={2} : tiffIfNoFileType={3}",
                            new object[]
                                {
                                      docId
                                    , renditionName
                                    , fileType
                                    , tiffIfNoFileType
                                });
            mimeType = null;

            // A fresh in-memory provider is used, so the returned stream is a MemoryStream owned
            // by the caller.
            var ret = GetDocumentFileDataImpl(info, new MemoryStreamProvider(), docId, renditionName, fileType, tiffIfNoFileType);
            if (ret != null)
            {
                mimeType = ret.MimeType;
                if (Logger.IsInformation())
                {
                    Logger.LogInfo("    mimeType = " + mimeType);
                }
                if (ret.Stream != null)
                {
                    return ret.Stream;
                }
            }
            return null;            
        }

        /// <summary>
        ///   Gets the document file.
        /// </summary>
        /// <param name="info">
        ///   The session information, such as session key, activity  category, and user data.
        /// </param>
        /// <param name="docId"> The document id. </param>
        /// <param name="fileType"> Type of the file. </param>
        /// <param name="tiffIfNoFileType"> [optional] </param>
        /// <param name="preferredDocDataType">The doc data type you are requesting.  AnyAvailable by default.</param>
        /// <returns> </returns>
        public DocumentFileData GetDocumentFileData(
            CommonInfo info, 
            string docId, 
            string fileType = null,
            bool tiffIfNoFileType = false,
            DocumentDataType preferredDocDataType = DocumentDataType.AnyAvailable)
        {
            // This overload uses original images only; no rendition name can be passed.
            return GetDocumentFileDataImpl(info, new MemoryStreamProvider(), docId, string.Empty, fileType, tiffIfNoFileType, preferredDocDataType);
        }
        
        #region Image

        /// <summary>
        /// </summary>
        /// <param name="info"> </param>
        /// <param name="docId"> </param>
        /// <param name="pageId"> </param>
        /// <param name="isThumbnail">
        ///   whether the image is a thumbnail or source. Defualt is source.
        /// </param>
        /// <returns> </returns>
        public String GetImageIdForPage(CommonInfo info, string docId, string pageId, bool isThumbnail = false)
        {
            return PageManager.GetImageIdForPage(SessionDataManager.GetSessionData(info), docId, pageId, isThumbnail);
        }        

        public Stream GetPageRendition(string batchId, string docId, string pageId, string imageId, string renditionName, out string mimeType,
            string desiredFormat = null)
        {
            using (new ScopeLog("DocumentServices.GetPageRendition[{0}] docId={1} : pageId={2} : imageId={3} : renditionName={4} : desiredFormat={5}",
                                new object[]
                                    {
                                          batchId
                                        , docId
                                        , pageId
                                        , imageId
                                        , renditionName
                                        , desiredFormat
                                    }))
            {
                try
                {
                    // The true flag is passed by every batchId-based overload here, while
                    // CommonInfo overloads call GetSessionData without it.
                    var data = SessionDataManager.GetSessionData(batchId, true);
                    return PageManager.GetPageRendition(data, docId, pageId, imageId, renditionName, out mimeType, desiredFormat);
                }
                catch(Exception ex)
                {
                    Logger.LogError("Error in DocumentServicesAtomic.GetPageRendition: " + ex.Message, ex);
                    throw;
                }
            }
        }

        public Rendition GetPageRenditionInfo(string batchId, string docId, string pageId, string renditionName)
        {
            var data = SessionDataManager.GetSessionData(batchId, true);
            return PageManager.GetPageRenditionInfo(data, docId, pageId, renditionName);
        }

        public IList<Page> GetDocumentRenditionsInfo(string batchId, string docId)
        {
            var data = SessionDataManager.GetSessionData(batchId, true);
            return PageManager.GetDocumentRenditionsInfo(data, docId);
        }

        public Rendition SavePageRendition(string batchId, string docId, string pageId, string renditionName, string mimeType, Stream imageStream)
        {
            var objScope = Logger.IsInformation() ?
                            Logger.LogInfoBegin("DocumentServices.SavePageRendition[" + batchId + "] docId=" + docId + " : pageId=" + pageId
                                                + " : renditionName=" + renditionName + " : mimeType=" + mimeType) : null;
            try
            {
                var data = SessionDataManager.GetSessionData(batchId, true);
                return PageManager.SavePageRendition(data, docId, pageId, renditionName, mimeType, imageStream);
            }
            catch (Exception ex)
            {
                Logger.LogError("Error in DocumentServices.SavePageRendition: " + ex.Message, ex);
                throw;
            }
            finally
            {
                // LogEnd is given the scope even when it is null because information logging is
                // off.
                Logger.LogEnd(objScope);
            }            
        }

        public void DeletePageRendition(string batchId, string docId, string pageId, string renditionName)
        {
            var data = SessionDataManager.GetSessionData(batchId, true);
            PageManager.DeletePageRendition(data, docId, pageId, renditionName);
        }

        public void SetPageSourceImageFromRendition(string batchId, string docId, string pageId, string renditionName)
        {
            var data = SessionDataManager.GetSessionData(batchId, true);
            PageManager.SetPageSourceImageFromRendition(data, docId, pageId, renditionName);
        }

        /// <summary>
        /// Gets a image stream for a given session and image id, using any rotational information  for the document page if available.
        /// </summary>
        /// <param name="batchId"> The session id.</param>
        /// <param name="docId">The document id.</param>
        /// <param name="pageId">The page Id</param>
        /// <param name="imageId">The image id.</param>
        /// <param name="mimeType">Out parameter for mime type.</param>
        /// <param name="desiredWidth">
        ///   Desired  width,  in pixel, -1 meaning undefined. If both width and height are specified, the image is  stretched
        ///   if necessary, otherwise it is shrunk proportionally.
        /// </param>
        /// <param name="desiredHeight">
        ///   Desired height,  in pixel, -1 meaning undefined. If both width and height are
        ///   specified, the image is stretched if necessary, otherwise it is  shrunk proportionally.
        /// </param>
        /// <param name="desiredFormat">
        ///   The desired format of the image (compression). <c>null</c> means undefined. If  undefined and the desired width or height are specified,  the
        ///   output format is still impacted by these values and can be  compressed.
        /// </param>
        /// <param name="isThumbnail">
        ///   Whether the image is a thumbnail or source image. Default is source.
        /// </param>
        /// <returns>A image stream</returns>
        public Stream GetImage(string batchId, string docId, string pageId, string imageId, out string mimeType, int desiredWidth = -1, int desiredHeight = -1,
            string desiredFormat = null, bool isThumbnail = false)
        {
            // A non-blank imageId takes priority over the document and page ids, which are then
            // ignored.
            if (!string.IsNullOrWhiteSpace(imageId))
            {
                return GetImage(batchId, imageId, out mimeType, desiredWidth, desiredHeight, desiredFormat, isThumbnail);
            }
            else
            {
                return GetImage(batchId, docId, pageId, out mimeType, desiredWidth, desiredHeight, desiredFormat, isThumbnail);
            }
        }

        public Stream GetImage(string batchId, string docId, string pageId, out string mimeType, int desiredWidth = -1, int desiredHeight = -1,
            string desiredFormat = null, bool isThumbnail = false)
        {
            var data = SessionDataManager.GetSessionData(batchId, true);
            // For a document and page, the stored image id is looked up first. isThumbnail selects
            // which of the page's images is read.
            var imageId = PageManager.GetImageIdForPage(data, docId, pageId, isThumbnail);
            return GetImage(imageId, out mimeType, desiredWidth, desiredHeight, desiredFormat, isThumbnail);
        }

        /// <summary>
        /// Gets a image stream for a given session and image id, using any rotational information
        /// for the ocument page if available.
        /// </summary>
        /// <param name="batchId">The session id.</param>
        /// <param name="imageId">The image id.</param>
        /// <param name="mimeType">Out parameter for mime type.</param>
        /// <param name="desiredWidth">Desired  width,  in pixel, -1 meaning undefined. If both width and height are specified, the image is  stretched
        ///   if necessary, otherwise it is shrunk proportionally.</param>
        /// <param name="desiredHeight">
        ///   Desired height,  in pixel, -1 meaning undefined. If both width and height are
        ///   specified, the image is stretched if necessary, otherwise it is  shrunk proportionally.
        /// </param>
        /// <param name="desiredFormat">
        ///   The desired format of the image (compression). <c>null</c> means undefined. If  undefined and the desired width or height are specified,  the
        ///   output format is still impacted by these values and can be  compressed.
        /// </param>
        /// <param name="isThumbnail">
        ///   Whether the image is a thumbnail or source image. Default is source.
        /// </param>
        /// <returns>A image stream</returns>
        public Stream GetImage(string batchId, string imageId, out string mimeType, int desiredWidth = -1, int desiredHeight = -1, string desiredFormat = null,
            bool isThumbnail = false)
        {
            // batchId is not used. The image is looked up only by its id in binary storage.
            return GetImage(imageId, out mimeType, desiredWidth, desiredHeight, desiredFormat, isThumbnail);
        }

        /// <summary>
        /// Gets a image stream for a given session and image id, using any rotational information
        /// for the ocument page if available.
        /// </summary>
        /// <param name="info">The session information.</param>
        /// <param name="imageId">The image id.</param>
        /// <param name="mimeType">Out parameter for mime type.</param>
        /// <param name="desiredWidth">Desired  width,  in pixel, -1 meaning undefined. If both width and height are specified, the image is  stretched
        ///   if necessary, otherwise it is shrunk proportionally.</param>
        /// <param name="desiredHeight">
        ///   Desired height,  in pixel, -1 meaning undefined. If both width and height are
        ///   specified, the image is stretched if necessary, otherwise it is  shrunk proportionally.
        /// </param>
        /// <param name="desiredFormat">
        ///   The desired format of the image (compression). <c>null</c> means undefined. If  undefined and the desired width or height are specified,  the
        ///   output format is still impacted by these values and can be  compressed.
        /// </param>
        /// <param name="isThumbnail">
        ///   Whether the image is a thumbnail or source image. Default is source.
        /// </param>
        /// <returns>A image stream</returns>
        public Stream GetImage(CommonInfo info, string imageId, out string mimeType, int desiredWidth = -1, int desiredHeight = -1, string desiredFormat = null,
            bool isThumbnail = false)
        {
            // The session information is not used. The image is looked up only by its id.
            return GetImage(imageId, out mimeType, desiredWidth, desiredHeight, desiredFormat, isThumbnail);
        }

        private Stream GetImage(string imageId, out string mimeType, int desiredWidth = -1, int desiredHeight = -1, string desiredFormat = null,
            bool isThumbnail = false)
        {
            var binaryData = Repository.BinaryStorage.Find(imageId);
            return Manager.ImageManager.GetImage(binaryData, out mimeType, isThumbnail, desiredWidth, desiredHeight, desiredFormat);
        }

        /// <summary>
        ///   Deletes an image from the repository.
        /// </summary>
        /// <param name="imageId"> The image id. </param>
        public void DeleteImage(string imageId)
        {
            Repository.BinaryStorage.Delete(imageId);
        }

        /// <summary>
        ///   Stores an image chunk.
        /// </summary>
        /// <param name="chunkId"> The chunk id. </param>
        /// <param name="chunkIndex"> The chunk index. </param>
        /// <param name="buffer"> The buffer containing binary data of the chunk. </param>
        /// <param name="offset"> The offset where data starts. </param>
        /// <param name="count"> The number of bytes to be written. </param>
        public void StoreImageChunk(string chunkId, int chunkIndex, byte[] buffer, int offset, int count)
        {
            Repository.BinaryStorage.StoreChunk(chunkId, chunkIndex, buffer, offset, count);
        }

        /// <summary>
        ///   Commits extracted image chunk to binary data and combines it into an image.
        /// </summary>
        /// <param name="imageId"> The chunk id. </param>
        /// <param name="mimeType"> Type of the MIME. </param>
        /// <returns> image id </returns>
        public string CommitImageChunks(string imageId, string mimeType)
        {
            // The random id in the begin message tells apart log lines from concurrent commits of
            // the same image.
            var objScope = Logger.IsDebug() ? Logger.LogDebugBegin("<" + Guid.NewGuid() + "> DocumentServices.CommitImageChunks -> imageId=" + imageId + " : mimeType=" + mimeType + " : thread="
                                    + Thread.CurrentThread.ManagedThreadId) : null;
            try
            {
                // Neither a thumbnail nor image information is produced on this path. Only the id
                // of the committed image is returned.
                return ImageManager.CommitImageChunks(imageId, mimeType, false, false).ImageId;
            }
            catch (Exception ex)
            {
                Logger.LogError("CommitImageChunks error: " + ex.Message, ex);
                throw;
            }
            finally
            {
                Logger.LogEnd(objScope);
            }
        }

        /// <summary>
        ///   Creates a thumbnail for the specified image.
        /// </summary>
        /// <param name="chunkId"> The chunk id. </param>
        /// <param name="mimeType"> Type of the MIME. </param>
        /// <param name="includeImageInfo">
        ///   Indicates whether image info is needed <c>True</c>
        ///   means image info is needed
        /// </param>
        /// <returns>
        ///   Image id of the original image  and the thumbnail ID, as well as the width and  height of the image if <paramref name="includeImageInfo" />
        ///   is <c>true</c> ,
        /// </returns>
        /// <remarks>
        ///   If <paramref name="includeImageInfo" /> is <c>false</c> , the returned object's  Width and Height are <c>0</c> .
        /// </remarks>
        public ImageIdentifier CommitImageChunksAndThumbnail(string chunkId, string mimeType, bool includeImageInfo = false)
        {
            // Always creates a thumbnail. Width and height are filled only when includeImageInfo
            // is true.
            return ImageManager.CommitImageChunks(chunkId, mimeType, true, includeImageInfo);
        }

        /// <summary>
        ///   Gets the number of chunks stored in the specified repository  object container.
        /// </summary>
        /// <param name="chunkId"> The chunk binary container id. </param>
        /// <returns> The number of stored chunks. </returns>
        public int GetImageChunkCount(string chunkId)
        {
            return Repository.BinaryStorage.GetChunkCount(chunkId);
        }

        #endregion

        #region Annotation

        public StickyNote CreateAnnotation(CommonInfo info, string docId, string  pageId, StickyNote annotation)
        {
            return PageManager.CreateAnnotation(SessionDataManager.GetSessionData(info), docId, pageId, annotation);
        }

        public StickyNote CreateAnnotation(string batchId, string docId, string pageId, StickyNote annotation)
        {
            return PageManager.CreateAnnotation(SessionDataManager.GetSessionData(batchId, true), docId, pageId, annotation);
        }

        public StickyNote SaveAnnotation(
            CommonInfo info, 
            string docId,
            string pageId, 
            int annotationIndex,
            StickyNote annotation)
        {
            return PageManager.SaveAnnotation(SessionDataManager.GetSessionData(info), docId, pageId, annotationIndex, annotation);
        }

        public StickyNote SaveAnnotation(
            string batchId, 
            string docId,
            string pageId,
            int annotationIndex,
            StickyNote annotation)
        {
            return PageManager.SaveAnnotation(SessionDataManager.GetSessionData(batchId,true), docId, pageId, annotationIndex, annotation);
        }

        public bool DeleteAnnotation(CommonInfo info,
                                     string docId,
                                     string pageId,
                                     int annotationIndex)
        {
            return PageManager.DeleteAnnotation(SessionDataManager.GetSessionData(info), docId, pageId, annotationIndex);
        }

        public bool DeleteAnnotation(
            string batchId,
            string docId,
            string pageId,
            int annotationIndex)
        {
            return PageManager.DeleteAnnotation(SessionDataManager.GetSessionData(batchId, true), docId, pageId, annotationIndex);
        }

        #endregion

        #region Page

        /// <summary>
        ///   Rejects the page, marking it with specified note.
        /// </summary>
        /// <param name="info">
        ///   The session information, such as session key, activity  category, and user data.
        /// </param>
        /// <param name="docId"> The document id. </param>
        /// <param name="pageId"> The page id. </param>
        /// <param name="rejectionNote"> The rejection note. </param>
        public void RejectPage(CommonInfo info, string docId, string pageId, string rejectionNote)
        {
            PageManager.RejectPage(SessionDataManager.GetSessionData(info), docId, pageId, rejectionNote);
        }

        /// <summary>
        ///   Un-rejects the page.
        /// </summary>
        /// <param name="info">
        ///   The session information, such as session key, activity  category, and user data.
        /// </param>
        /// <param name="docId"> The document id. </param>
        /// <param name="pageId"> The page id. </param>
        public void UnrejectPage(CommonInfo info, string docId, string pageId)
        {
            PageManager.UnrejectPage(SessionDataManager.GetSessionData(info), docId, pageId);
        }

        /// <summary>
        /// Rejects a set of pages for the specified document;  Atomic version.
        /// </summary>
        /// <param name="batchId"> The batch id. </param>
        /// <param name="docId"> The document id. </param>
        /// <param name="pageIndexes"> The pages' indexes. </param>
        /// <param name="rejectionNote"> The rejection note. </param>
        /// <returns> The information about the operation results. </returns>
        public BatchEditResults RejectPages(string batchId, string docId, IEnumerable<int> pageIndexes, string rejectionNote)
        {
            return PageManager.RejectPages(SessionDataManager.GetSessionData(batchId, true), docId, pageIndexes, rejectionNote);
        }

        /// <summary>
        /// Rejects a set of pages for the specified document.
        /// </summary>
        /// <param name="info">
        ///   The session information, such as session key, activity  category, and user data.
        /// </param>
        /// <param name="docId"> The document id. </param>
        /// <param name="pageIndexes"> The pages' indexes. </param>
        /// <param name="rejectionNote"> The rejection note. </param>
        /// <returns> The information about the operation results. </returns>
        public BatchEditResults RejectPages(CommonInfo info, string docId, IEnumerable<int> pageIndexes, string rejectionNote)
        {
            return PageManager.RejectPages(SessionDataManager.GetSessionData(info), docId, pageIndexes, rejectionNote);
        }

        /// <summary>
        ///   Un-rejects a set of pages for the specified document;  Atomic version.
        /// </summary>
        /// <param name="batchId"> The batch id. </param>
        /// <param name="docId"> The document id. </param>
        /// <param name="pageIndexes">The pages' indexes.</param>
        /// <returns> The information about the operation results. </returns>
        public BatchEditResults UnrejectPages(string batchId, string docId, IEnumerable<int> pageIndexes)
        {
            return PageManager.UnrejectPages(SessionDataManager.GetSessionData(batchId, true), docId, pageIndexes);
        }

        /// <summary>
        /// Un-rejects a set of pages for the specified document.
        /// </summary>
        /// <param name="info">
        ///   The session information, such as session key, activity  category, and user data.
        /// </param>
        /// <param name="docId"> The document id. </param>
        /// <param name="pageIndexes">The pages' indexes.</param>
        /// <returns> The information about the operation results. </returns>
        public BatchEditResults UnrejectPages(CommonInfo info, string docId, IEnumerable<int> pageIndexes)
        {
            return PageManager.UnrejectPages(SessionDataManager.GetSessionData(info), docId, pageIndexes);
        }

        /// <summary>
        /// Determines whether the specified document has any rejecte pages.
        /// </summary>
        /// <param name="info">
        ///   The session information, such as session key, activity  category, and user data.
        /// </param>
        /// <param name="docId"> The document id. </param>
        /// <param name="pageIndexes"> The pages' indexes (if rejected), otherwise <c> empty enumerable</c> .</param>
        /// <returns> <c>true</c> If this document contains rejected pages; otherwise, <c>false</c> . </returns>
        public bool GetDocumentHasRejectedPages(CommonInfo info, string docId, out IEnumerable<int> pageIndexes)
        {
            // The same collection is handed out and checked with Any, so a lazy sequence may be
            // enumerated more than once.
            var collection = PageManager.GetDocumentRejectedPages(info, docId);
            pageIndexes = collection;
            return collection.Any();
        }

        #endregion

        private DocumentFileData GetDocumentFileDataImpl(
            CommonInfo info, 
            IStreamProvider streamProvider, 
            string docId,
            string renditionName,
            string fileType = null,
            bool tiffIfNoFileType = false,
            DocumentDataType preferredDocDataType = DocumentDataType.AnyAvailable)
        {
            var objScope = Logger.IsInformation() ? 
                            Logger.LogInfoBegin("DocumentServices.GetDocumentFileDataImpl[" + Utils.ToDisplayBatchId(info.BatchId) + "] docId=" + docId
                                                 + " : renditionName=" + renditionName
                                                 + " : fileType=" + (fileType != null ? fileType : "NULL") + " : tiffIfNoFileType=" + tiffIfNoFileType
                                                 + " : preferredDocDataType=" + preferredDocDataType, true) : null;
            string mimeType = null;

            // The scope is opened before this check but is only ended in the finally below. An
            // exception thrown here leaves that scope unended.
            if (streamProvider == null)
            {
                throw new ArgumentNullException("streamProvider");
            }

            try
            {
                var data = SessionDataManager.GetSessionData(info);

                IFolder parentFolder;
                var batchId = data.BatchId;
                var atomic = IsAtomicOperation(batchId);
                var doc = DataLayerManager.GetSessionDocument(data, docId, out parentFolder, atomic);

                // A null or empty fileType means "any type". mimeType then stays null until a page
                // supplies one.
                var defaultType = string.IsNullOrEmpty(fileType);
                if (!defaultType)
                {
                    // An unsupported file type is rejected before any data is read, so the caller
                    // gets ArgumentException instead of null.
                    mimeType = Utils.ToMimeType(fileType);
                    if (mimeType == DataLayerMimeType.Unknown.ContentType)
                    {
                        throw new ArgumentException("The file type '" + fileType + "' is not a supported file type.");
                    }
                }

                //Check for PDF before relying (solely) on original document.
                if (preferredDocDataType == DocumentDataType.AnyAvailable || preferredDocDataType == DocumentDataType.Pdf)
                {
                    // When no file type is given, the stored PDF representation is tried first
                    // with the PDF MIME type. It is also tried when the requested type is PDF. For
                    // any other requested type this step is skipped.
                    if (defaultType || mimeType.Equals(Utils.MIMETYPE_PDF))
                    {
                        if (Logger.IsDebug())
                        {
                            Logger.LogDebug("  return PDF binary extension info");
                        }

                        var retPdfFromBinaryExt = Manager.DocumentManager.GetBinaryInfo(
                            doc, streamProvider, doc.GetBinaryDataExtension("Galtarix.CEBPM.PdfRepresentation"), defaultType ? Utils.MIMETYPE_PDF : mimeType);
                        // A null result falls through to the source file and then to the page
                        // images, when the preferred data type allows them.
                        if (retPdfFromBinaryExt != null)
                        {
                            if (Logger.IsInformation())
                            {
                                Logger.LogInfo("    returning PDF found in binary extension.");
                            }

                            return retPdfFromBinaryExt;
                        }
                    }
                }

                if (preferredDocDataType == DocumentDataType.AnyAvailable || preferredDocDataType == DocumentDataType.SourceFile)
                {
                    if (Logger.IsDebug())
                    {
                        Logger.LogDebug("  checking document source file...");
                    }

                    var sourceData = doc.SourceFile;
                    if (sourceData != null)
                    {

                        // The source file is returned as stored only when no type was requested or
                        // the requested type matches its MIME type exactly. No conversion is done
                        // on this path.
                        if (defaultType || mimeType.Equals(sourceData.MimeType))
                        {
                            var retSourceAsIs = Manager.DocumentManager.GetBinaryInfo(doc, streamProvider, sourceData, defaultType ? null : mimeType);
                            if (retSourceAsIs != null)
                            {
                                if (Logger.IsInformation())
                                {
                                    Logger.LogInfo("    returning PDF found in binary source.");
                                }

                                return retSourceAsIs;
                            }
                        }

                    }
                }

                if (preferredDocDataType == DocumentDataType.AnyAvailable || preferredDocDataType == DocumentDataType.SingleOrMultiPage)
                {
                    // A PDF request never reaches the page images. If the PDF and source checks
                    // above found nothing, the method returns null.
                    if (mimeType == null || !mimeType.Equals(Utils.MIMETYPE_PDF))
                    {
                        //Single or multi-Page docs.
                        if(Logger.IsInformation())
                        {
                            Logger.LogInfo("get single or multi-page source file");
                        }

                        //Single Image Doc: Get Image out of Page and return.
                        if (doc.Pages.Count == 1)
                        {
                            var page = doc.Pages[0];
                            var binaryData = Manager.ImageManager.GetPageBinaryData(page, renditionName);
                            if (binaryData != null)
                            {
                                // With no requested type, mimeType is still null here, so a
                                // default-type request returns the page as stored, taking the
                                // type from the data.
                                if (defaultType || string.Equals(mimeType, binaryData.MimeType))
                                {
                                    if (defaultType)
                                    {
                                        // No type specified. Set  the type from the data.
                                        mimeType = binaryData.MimeType;
                                    }

                                    if (Logger.IsDebug())
                                    {
                                        Logger.LogDebug("  return single page as is");
                                    }

                                    var stream = streamProvider.GetNextStream(false);
                                    binaryData.DownloadTo(stream);
                                    streamProvider.CompleteStream(stream);
                                    return new DocumentFileData
                                    {
                                        DisplayName = doc.DisplayName,
                                        Stream = stream,
                                        MimeType = mimeType
                                    };
                                }
                                else
                                {
                                    if (Logger.IsDebug())
                                    {
                                        Logger.LogDebug("  return single page WITH conversion to " + fileType);
                                    }

                                    // GetImage sets mimeType through its out parameter, so the
                                    // returned MimeType is whatever format the conversion
                                    // produced.
                                    return new DocumentFileData
                                    {
                                        DisplayName = doc.DisplayName,
                                        Stream = Manager.ImageManager.GetImage(binaryData, out mimeType, false, -1, -1, fileType),
                                        MimeType = mimeType
                                    };
                                }
                            }
                        }
                        //Multi-Page: Create one stream with all pages.                    
                        else if (doc.Pages.Count > 1)
                        {
                            if (Logger.IsInformation())
                            {
                                Logger.LogInfo("    dlDoc.Pages.Count > 1");
                            }

                            var stream = streamProvider.GetNextStream(false);

                            // This records where the provider's stream started before the first
                            // attempt writes into it. For a stream that cannot seek it stays at 0
                            // and is not used.
                            var preservePos = stream.CanSeek ? stream.Position : 0;

                            try
                            {
                                if (Logger.IsDebug())
                                {
                                    Logger.LogDebug("  return multipages as a single stream");
                                }

                                // ToMultiPageStream may change mimeType by ref. The returned
                                // MimeType is read after the call so that it reflects the format
                                // actually written.
                                Manager.ImageManager.ToMultiPageStream(stream, doc.Pages, renditionName, ref mimeType, CompressionSettings.Default);
                                streamProvider.CompleteStream(stream);
                                return new DocumentFileData
                                {
                                    DisplayName = doc.DisplayName,
                                    Stream = stream,
                                    MimeType = mimeType
                                };
                            }
                            catch (Exception ex)
                            {
                                Logger.LogWarning(
                                    "Could not create multipage stream: " + ex.Message
                                    + " for mimeType=" + mimeType
                                    + ". Determining whether to produce multipagetiff: tiffIfNoFileType=" + tiffIfNoFileType
                                    , null);

                                // Only the two message texts checked here count as a format that
                                // cannot be combined. Any other failure is rethrown unchanged, and
                                // the TIFF retry below is never attempted for it.
                                if (ex.Message.Contains("NO_REPOSITORY_IMAGE_FOR_MIME_TYPE") || ex.Message.ToLower().Contains("unsupported image format"))
                                {
                                    // The retry rewrites the same stream from its starting
                                    // position, so it needs a seekable stream. Otherwise, or when
                                    // tiffIfNoFileType is false, the caller gets the
                                    // unsupported-type error.
                                    if (tiffIfNoFileType && stream.CanSeek)
                                    {
                                        mimeType = DataLayerMimeType.Tiff.ContentType;
                                        if (Logger.IsDebug())
                                        {
                                            Logger.LogDebug(" format of pages cannot be combined, so return as multipage tiff");
                                        }
                                        // Rewinding and truncating makes the TIFF output replace
                                        // the partial data from the failed attempt.
                                        stream.Position = preservePos;
                                        stream.SetLength(preservePos);
                                        // This retry does not call CompleteStream on the stream.
                                        // That differs from the first attempt, which does call it.
                                        Manager.ImageManager.ToMultiPageStream(stream, doc.Pages, renditionName, ref mimeType, CompressionSettings.Tiff);

                                        return new DocumentFileData
                                        {
                                            DisplayName = doc.DisplayName,
                                            Stream = stream,
                                            MimeType = mimeType
                                        };
                                    }
                                    else
                                    {
                                        Logger.LogError("Document is an unsupported image format", null);
                                        throw new DocumentServicesException(
                                              ErrorCodes.DsUnsupportedDocumentTypeEditingServices
                                            , ErrorCodes.DsUnsupportedDocumentTypeEditingServicesText
                                            , null
                                            );                                       
                                    }
                                }
                                else
                                {
                                    throw;
                                }
                            }
                        }
                    }
                }// End single/multiPage check


                // Null means no form allowed by preferredDocDataType and fileType was available.
                // GetDocumentRenditionsFile then returns a null stream and a null mimeType.
                return null;
            }
            finally
            {
                Logger.LogEnd(objScope);
            }
        }

        /// <summary>
        /// Converts the image in the specified stream, to the specified format and size.
        /// </summary>
        /// <param name="stream">The source image stream.</param>
        /// <param name="mimeType">
        ///   MIME Type of the desired output  image. if not specified, a suitable type is selected based on the image   size
        ///   and pixel format.
        /// </param>
        /// <param name="tiffIfNoMimeType">
        ///   if <c> true</c> , the output would automatically be created in the TIFF format
        ///   in case the input image is multi-page.
        /// </param>
        /// <param name="size">
        ///   Desired size,  in pixel. If specified, the image is  stretched if necessary, otherwise it is shrunk proportionally.
        /// </param>
        /// <param name="pixelFormat">The pixel format.</param>
        /// <returns>
        ///   A <see cref="Stream" />  containing  converted image, or <c>null</c> if the image has no  information (empty TIFF, for example).
        /// </returns>
        public Stream ConvertImage(Stream stream, string mimeType = null, bool tiffIfNoMimeType = false, Size? size = null,
            ImagePixelFormat? pixelFormat = null)
        {
            return Manager.ImageManager.ConvertImage(stream, mimeType, tiffIfNoMimeType, size, pixelFormat);
        }

        #endregion

        #region Edit

        public ChangeContainer InsertTableRow(CommonInfo info, string docId, FieldIdentity fieldIdentity, int rowIndex, IEnumerable<KeyValuePair<string, object>> data = null)
        {
            // This overload always parses values. The batch overload lets the caller turn parsing
            // off.
            return InsertTableRow(SessionDataManager.GetSessionData(info), docId, fieldIdentity, rowIndex, data, true);
        }

        public ChangeContainer InsertTableRow(string batchId, string docId, FieldIdentity fieldIdentity, int rowIndex, IEnumerable<KeyValuePair<string, object>> data = null,
            bool parseValue = true)
        {
            return InsertTableRow(SessionDataManager.GetSessionData(batchId, true), docId, fieldIdentity, rowIndex, data, parseValue);
        }

        #endregion
    }
}
