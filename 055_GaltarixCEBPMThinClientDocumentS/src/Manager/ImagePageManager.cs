namespace Galtarix.CEBPM.ThinClient.DocumentServices.Manager
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.DataLayer.Imaging;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;

    /// <summary>
    /// ImagePageManager class is responsible for image manipulation/modification for page objects
    /// </summary>
    internal class ImagePageManager
    {
        private static readonly Logger Logger = Logger.GetInstance();

        /// <summary>
        /// Gets or sets the image manager.
        /// </summary>
        /// <value>
        /// The image manager.
        /// </value>
        internal ImageManager ImageManager { get; set; }

        /// <summary>
        /// Creates the pages.
        /// </summary>
        /// <param name="dlDoc">The dl document.</param>
        /// <param name="pageInputList">The page input list.</param>
        /// <param name="generateThumbnails">if set to <c>true</c> [generate thumbnails].</param>
        /// <returns>list of pages.</returns>
        internal IList<IPage> CreatePages(IDocument dlDoc, IEnumerable<PageData> pageInputList, bool generateThumbnails)
        {
            var pagesToLicense = new List<IPage>();
            if (pageInputList != null)
            {
                foreach (PageData curPageInput in pageInputList)
                {
                    // The page is added before its properties are applied, so properties can
                    // supply a source file that makes image saving unnecessary.
                    IPage dlPage = dlDoc.AddPage();
                    if (curPageInput.Properties != null)
                    {
                        Page.SetDataLayerProperties(dlPage, curPageInput.Properties);
                    }

                    // No source file yet: the uploaded image is stored, with a thumbnail when
                    // requested.
                    if (dlPage.SourceFile == null || string.IsNullOrEmpty(dlPage.SourceFile.Id))
                    {
                        SavePageImage(ImageManager.Repository, dlPage, curPageInput, generateThumbnails);
                    }
                    else if (generateThumbnails && Page.GetThumbnailData(dlPage) == null)
                    {
                        IBinaryData thumbnail =
                            ImageManager.GenerateAndSaveThumbnail(
                                ImageManager.Repository,
                                dlPage.SourceFile.Id,
                                "image/png");
                        Page.SetThumbnailData(dlPage, thumbnail);
                    }

                    // Only pages whose input asks for it are returned for image volume licensing;
                    // the rest are created but not counted.
                    if (curPageInput.DecrementImageVolumeForPages)
                    {
                        pagesToLicense.Add(dlPage);
                    }
                }
            }

            return pagesToLicense;
        }

        /// <summary>
        /// Creates the pages.
        /// </summary>
        /// <param name="dlDoc">The dl document.</param>
        /// <param name="singlePageStreams">The single page streams.</param>
        /// <param name="mimeType">Type of the MIME.</param>
        /// <param name="insertIndex">Index of the insert.</param>
        /// <param name="pagesToLicense">The pages to license.</param>
        /// <returns>list of pages</returns>
        internal ICollection<IPage> CreatePages(IDocument dlDoc, List<StreamData> singlePageStreams, string mimeType, int insertIndex, ref IList<IPage> pagesToLicense)
        {
            // Rejected before any page is added when the content type maps to no repository image
            // format.
            MimeType mimeTypeConst = MimeType.FromContentType(mimeType);
            if (mimeTypeConst.ImageFormat == RepositoryImageFormat.None)
            {
                throw new ImageOperationException("Invalid image stream");
            }
            
            List<IPage> pages = new List<IPage>();
            foreach (StreamData streamData in singlePageStreams)
            {
                // The same stream is read for the image file, the stored binary and the thumbnail,
                // so each consumer must handle its position.
                using (var imgFile = ImageManager.ConstructImageFile(streamData.Stream, false))
                {
                    IBinaryData binaryData = this.ImageManager.StoreImageToRepository(streamData.Stream, mimeType);
                    // A non-negative insert index advances after each page, keeping the pages
                    // contiguous and in input order; a negative index appends every page at the
                    // end.
                    IPage page = CreatePage(dlDoc, binaryData, imgFile, streamData.Stream, null, insertIndex >= 0 ? insertIndex++ : insertIndex);
                    pages.Add(page);

                    if (streamData.DecrementImageVolumeForPages)
                    {
                        pagesToLicense.Add(page);
                    }
                }
            }

            return pages;
        }

        /// <summary>
        /// Creates the page.
        /// </summary>
        /// <param name="dlDoc">The dl document.</param>
        /// <param name="binaryData">The binary data.</param>
        /// <param name="imageFile">The image file.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="identifier">The identifier.</param>
        /// <param name="insertIndex">Index of the insert.</param>
        /// <returns>page</returns>
        protected IPage CreatePage(IDocument dlDoc, IBinaryData binaryData, ImageFile imageFile, Stream stream, ImageIdentifier identifier, int insertIndex = -1)
        {
            if(Logger.IsDebug())
            {
                Logger.LogDebug("PageManager.CreatePage: identifier = " + identifier);
            }
            // A negative insert index appends the page; otherwise it is inserted at that position.
            IPage dlPage = insertIndex < 0 ? dlDoc.AddPage(binaryData) : dlDoc.AddPage(insertIndex, binaryData);

            IBinaryData thumbnailData = null;
            // A thumbnail id from the identifier is reused; otherwise a PNG thumbnail is generated
            // from the given stream, or from a download of the stored image.
            if (identifier == null || string.IsNullOrEmpty(identifier.ThumbnailId))
            {
                Stream sourceStream = stream ?? binaryData.Download();
                try
                {
                     thumbnailData = ImageManager.GenerateAndSaveThumbnail(ImageManager.Repository, sourceStream, "image/png");
                }
                finally
                {
                    // Only a stream downloaded here is closed; a stream passed in by the caller
                    // stays open for it.
                    if (stream == null)
                    {
                        sourceStream.Close();
                    }
                }

            }
            else
            {
                thumbnailData = ImageManager.GetBinaryData(identifier.ThumbnailId);
            }
            if (Logger.IsDebug())
            {
                Logger.LogDebug("thumbnailData.Id=" + thumbnailData.Id);
            }
            Page.SetThumbnailData(dlPage, thumbnailData);

            // Image details from the identifier take precedence over those read from the image
            // file; with neither, the page size is left unset.
            var imageInfo = identifier != null ? identifier.ImageInfo : null;
            if (imageInfo != null)
            {
                Page.UpdateImageInfo(dlPage, imageInfo);
            }
            else if (imageFile != null)
            {
                Page.UpdateImageInfo(dlPage, imageFile);
            }

            return dlPage;
        }

        /// <summary>
        /// Creates the page.
        /// </summary>
        /// <param name="dlDoc">The dl document.</param>
        /// <param name="binaryData">The binary data.</param>
        /// <param name="imageFile">The image file.</param>
        /// <param name="insertIndex">Index of the insert.</param>
        /// <returns>page</returns>
        protected IPage CreatePage(IDocument dlDoc, IBinaryData binaryData, ImageFile imageFile, int insertIndex = -1)
        {
            IPage dlPage = insertIndex < 0 ? dlDoc.AddPage(binaryData) : dlDoc.AddPage(insertIndex, binaryData);

            // The downloaded stream is disposed once the thumbnail is written, even if generation
            // fails.
            using (var binaryDataStream = binaryData.Download())
            {
                CreateAndSaveThumbnailToPage(ImageManager.Repository, dlPage, binaryDataStream);
            }

            Page.UpdateImageInfo(dlPage, imageFile);

            return dlPage;
        }

        /// <summary>
        /// Creates and saves thumbnail to page
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="page">The page.</param>
        /// <param name="original">The original.</param>
        /// <returns>thumbnail id</returns>
        internal static string CreateAndSaveThumbnailToPage(IRepository repository, IPage page, Stream original)
        {
            IBinaryData thumbnailData = ImageManager.GenerateAndSaveThumbnail(repository, original, "image/png");
            Page.SetThumbnailData(page, thumbnailData);
            // The returned id lets callers refer to the stored thumbnail without reading the page.
            return thumbnailData.Id;
        }

        /// <summary>
        /// Saves the page image.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="dlPage">The dl page.</param>
        /// <param name="pageInput">The page input.</param>
        /// <param name="generateThumbnails">if set to <c>true</c> [generate thumbnails].</param>
        internal static void SavePageImage(IRepository repository, IPage dlPage, PageData pageInput, bool generateThumbnails)
        {
            if (pageInput.Stream != null)
            {
                SavePageImage(repository, dlPage, pageInput.Stream, pageInput.MimeType, generateThumbnails);
            }
            else
            {
                // With no stream given, the file at FilePath is opened and closed here; a supplied
                // stream is left for the caller to dispose.
                using (var stream = File.Open(pageInput.FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    SavePageImage(repository, dlPage, stream, pageInput.MimeType, generateThumbnails);
                }
            }
        }

        /// <summary>
        /// Saves the page image.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="dlPage">The dl page.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="mimeType">Type of the MIME.</param>
        /// <param name="generateThumbnail">if set to <c>true</c> [generate thumbnail].</param>
        internal static void SavePageImage(IRepository repository, IPage dlPage, Stream stream, string mimeType, bool generateThumbnail = true)
        {
            var imageIdentifier = ImageManager.InternalSaveBinaryData(repository, stream, mimeType, generateThumbnail);
            
            // The stored image becomes the page's source file, which CreatePages later checks to
            // avoid saving it again.
            dlPage.SourceFile = imageIdentifier.ImageData;
            if (generateThumbnail)
            {
                Page.SetThumbnailData(dlPage, imageIdentifier.ThumbnailData);
            }
            
            // Image details are read from the stream only when the page has no size yet, such as
            // one set through properties.
            if (dlPage.Size.IsEmpty)
            {
                Page.UpdateImageInfo(dlPage, stream);
            }
        }
    }
}
