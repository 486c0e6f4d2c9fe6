namespace Galtarix.CEBPM.DataLayer.Imaging
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;

    using Atalasoft.Imaging;
    using Atalasoft.Imaging.Codec;
    using Atalasoft.Imaging.Codec.Tiff;
    using Atalasoft.Imaging.Metadata;

    using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
    using Galtarix.CEBPM.DataLayer.Imaging.Formats;
    using Galtarix.CEBPM.DataLayer.Imaging.ImageSources;

    /// <summary>
    ///     Represents multipage file.
    /// </summary>
    /// <remarks>
    ///     All images must contain the same raw format.
    /// </remarks>
    public class MultipageFile : IDisposable
    {
        /// <summary>
        /// Shared by all instances, so activities from every constructor, Insert and Save are
        /// logged to the same data-layer imaging logger.
        /// </summary>
        private static readonly Logger Log = Logger.GetDataLayerImagingLogger();

        /// <summary>
        /// Only these formats can hold more than one page. Save and CombineImages reject any other
        /// format, even if ImageFileImpl has a saver for it.
        /// </summary>
        private static readonly ReadOnlyCollection<RepositoryImageFormat> MultipageFormats =
            new[]
                {
                    RepositoryImageFormat.Tiff,
                    RepositoryImageFormat.Gif
                }.ToList().AsReadOnly();

        private readonly StreamImageSource _imageSource;

        private readonly Collection<ImageFile> _pages = new Collection<ImageFile>();

        private readonly Collection<StreamImageSource> _insertedSources = new Collection<StreamImageSource>();

        private bool _pagesChanged;

        private bool _isDisposed;

        [SuppressMessage(
            "Microsoft.Performance",
            "CA1810:InitializeReferenceTypeStaticFieldsInline",
            Justification = "We need static ctor to initialize Atalasoft library.")]
        static MultipageFile()
        {
            // Runs once per AppDomain, before any static or instance member of this class runs.
            // Loading the assemblies and setting up licensing must come before any Atalasoft type
            // is used here.
            AtalasoftLibrariesLoader.LoadAtalasoftAssemblies();
            AtalasoftLibrariesLoader.InitLicensing();
        }

        /// <summary>
        ///     Initializes new instance of the <see cref="MultipageFile" />.
        /// </summary>
        public MultipageFile()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MultipageFile" /> class.
        /// </summary>
        /// <param name="fileStream">The file stream.</param>
        /// <remarks>We should catch all Atalasoft exceptions here.</remarks>
        /// <exception cref="ArgumentNullException">When <paramref name="fileStream" /> is <c>null</c>.</exception>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We should catch all Atalasoft exceptions here.")]
        public MultipageFile(Stream fileStream)
        {
            using (Log.StartNewActivity("MultipageFile.ctor()"))
            {
                if (fileStream == null)
                {
                    throw new ArgumentNullException("fileStream");
                }

                // Always copies the input, so the caller keeps ownership of fileStream.
                // MemoryLimit is 1000 * 1024 * 1024 = 1,048,576,000 bytes (1000 MiB).
                _imageSource = new StreamImageSource(fileStream, true)
                                   {
                                       MemoryLimit = 1000 * 1024 * 1024,
                                       ImmediateUnload = false
                                   };

                // Each page refers to the shared image source by frame index. A stream with zero
                // frames gives an instance with no pages, and Save then throws
                // InvalidOperationException.
                for (var i = 0; i < _imageSource.TotalImages; i++)
                {
                    _pages.Add(new ImageFile(new ImageFile.ImageSource.CachedImageSource(_imageSource, i)));
                }
            }
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="MultipageFile" /> class.
        /// </summary>
        /// <param name="fileStream">The file stream.</param>
        /// <param name="copyInputStream">if set to <c>true</c> then input stream will be copied.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="fileStream" /> is <c>null</c>.</exception>
        /// <remarks>We should catch all Atalasoft exceptions here.</remarks>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We should catch all Atalasoft exceptions here.")]
        public MultipageFile(Stream fileStream, bool copyInputStream)
        {
            using (Log.StartNewActivity("MultipageFile.ctor()"))
            {
                if (fileStream == null)
                {
                    throw new ArgumentNullException("fileStream");
                }

                _imageSource = new StreamImageSource(fileStream, copyInputStream)
                                   {
                                       MemoryLimit = 1000 * 1024 * 1024,
                                       ImmediateUnload = false
                                   };

                for (var i = 0; i < _imageSource.TotalImages; i++)
                {
                    _pages.Add(new ImageFile(new ImageFile.ImageSource.CachedImageSource(_imageSource, i)));
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MultipageFile" /> class.
        /// </summary>
        /// <param name="fileStream">The file stream.</param>
        /// <param name="copyInputStream">if set to <c>true</c> then input stream will be copied.</param>
        /// <param name="disableCache">A flag specifying whether the cache should be disabled for lazy pages operations.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="fileStream" /> is <c>null</c>.</exception>
        /// <remarks>We should catch all Atalasoft exceptions here.</remarks>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We should catch all Atalasoft exceptions here.")]
        public MultipageFile(Stream fileStream, bool copyInputStream, bool disableCache)
        {
            using (Log.StartNewActivity("MultipageFile.ctor()"))
            {
                if (fileStream == null)
                {
                    throw new ArgumentNullException("fileStream");
                }

                // With disableCache the limit drops from 1000 MiB to 15 * 1024 * 1024 = 15,728,640
                // bytes. Each page then also keeps a single-page cache.
                _imageSource = new StreamImageSource(fileStream, copyInputStream)
                                   {
                                       MemoryLimit = 1024 * 1024 * (disableCache ? 15 : 1000),
                                       ImmediateUnload = false
                                   };

                for (var i = 0; i < _imageSource.TotalImages; i++)
                {
                    _pages.Add(new ImageFile(new ImageFile.ImageSource.CachedImageSource(_imageSource, i)
                    {
                        OnePageCache = disableCache
                    }));
                }
            }
        }

        /// <summary>
        ///     Gets collection of pages.
        /// </summary>
        public ReadOnlyCollection<ImageFile> Pages
        {
            get
            {
                if (_isDisposed)
                {
                    throw new ObjectDisposedException(Properties.Resources.ObjectDisposedExceptionMessage);
                }

                // A new read-only wrapper is made on each call. It wraps the live collection
                // without copying it, so pages added later by Insert show through a wrapper taken
                // earlier.
                return new ReadOnlyCollection<ImageFile>(_pages);
            }
        }

        /// <summary>
        /// Determines what TIFF compression algorithm was used.
        /// </summary>
        /// <param name="imageStream">Image stream.</param>
        /// <param name="frameIndex">Frame index.</param>
        /// <returns>
        /// TIFF compression algorithm that was used or null if no TIFF data.
        /// </returns>
        public static TiffCompression? GetTiffCompression(Stream imageStream, int frameIndex)
        {
            if (imageStream == null)
            {
                throw new ArgumentNullException("imageStream");
            }

            // Only negative indexes are rejected here. An index past the last frame is passed
            // through unchecked.
            if (frameIndex < 0)
            {
                throw new ArgumentOutOfRangeException("frameIndex");
            }

            return StreamImageSource.GetTiffCompression(imageStream, frameIndex);
        }

        /// <summary>
        ///     Combine TIFF documents into one file.
        /// </summary>
        /// <param name="output">Output stream where combined data will be saved.</param>
        /// <param name="images">Collection of input streams with TIFF documents.</param>
        public static void CombineTiffs(Stream output, IEnumerable<Stream> images)
        {
            if (images == null)
            {
                throw new ArgumentNullException("images");
            }

            // Materialized once, so the count and null checks and the main loop all see the same
            // sequence and it is enumerated only once.
            var imagesCollection = images.ToList();

            // An empty sequence is rejected with ArgumentOutOfRangeException, and a null element
            // with ArgumentNullException.
            if (imagesCollection.Count == 0)
            {
                throw new ArgumentOutOfRangeException("images");
            }

            if (imagesCollection.Any(i => i == null))
            {
                throw new ArgumentNullException("images");
            }

            var tiffDecoder = new TiffDecoder();
            var result = new TiffDocument();

            var tempStreams = new List<Stream>();
            try
            {
                foreach (Stream imageStream in imagesCollection)
                {
                    Stream stream = imageStream;
                    // The decoder has to rewind the stream, so non-seekable input is first
                    // buffered in memory. That buffer is disposed in the finally block. Streams
                    // passed in by the caller are never disposed here.
                    if (stream.CanSeek == false)
                    {
                        stream = new MemoryStream();
                        imageStream.CopyTo(stream);
                        tempStreams.Add(stream);
                    }

                    // IsValidFormat reads the header, so the stream is rewound before and after
                    // it. TiffDocument then parses from the first byte.
                    stream.Seek(0, SeekOrigin.Begin);
                    bool isTiff = tiffDecoder.IsValidFormat(stream);
                    stream.Seek(0, SeekOrigin.Begin);

                    if (isTiff)
                    {
                        // TIFF input is copied page by page into the result without decoding to
                        // images.
                        var inputTiffDocument = new TiffDocument(stream);
                        result.Pages.Add(inputTiffDocument.Pages);
                        continue;
                    }

                    // Non-TIFF input is decoded and each page is re-encoded as a TIFF page.
                    using (var inputMultipageFile = new MultipageFile(stream))
                    {
                        foreach (ImageFile imageFile in inputMultipageFile.Pages)
                        {
                            using (AtalaImage image = imageFile.Source.GetImage())
                            {
                                var page = new TiffPage(image);
                                result.Pages.Add(page);
                                // The page's encoded stream has to stay open until result.Save has
                                // written it. It is disposed only in the finally block, after the
                                // save.
                                tempStreams.Add(page.Stream);
                            }
                        }
                    }
                }

                result.Save(output);
            }
            finally
            {
                tempStreams.ForEach(s => s.Dispose());
            }
        }

        /// <summary>
        ///     Combines images in single file.
        /// </summary>
        /// <param name="output">Output stream.</param>
        /// <param name="streamRetriever">The stream retriever.</param>
        /// <param name="count">Count of images.</param>
        /// <param name="format">The image format.</param>
        /// <param name="settings">The settings.</param>
        /// <exception cref="ArgumentNullException"><paramref name="streamRetriever" /> is <c>null</c>.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="count" /> is less than 0.</exception>
        /// <exception cref="ArgumentException"><paramref name="format" /> is not supported.</exception>
        /// <remarks>
        ///     We should catch all Atalasoft exceptions here.
        /// </remarks>
        public static void CombineImages(Stream output, Func<int, Stream> streamRetriever, int count, RepositoryImageFormat format, ICompressionSettings settings)
        {
            if (streamRetriever == null)
            {
                throw new ArgumentNullException("streamRetriever");
            }

            // Zero as well as negative counts are rejected.
            if (count <= 0)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            Func<ICompressionSettings, IImageSaver> saverFactory;
            // The format must be in MultipageFormats and also have a registered saver factory.
            // Otherwise ArgumentException is thrown.
            if (!MultipageFormats.Contains(format) || !ImageFileImpl.SaverFactories.TryGetValue(format, out saverFactory))
            {
                throw new ArgumentException(Properties.Resources.UnsupportedImageFormat, "format");
            }

            ImageFileImpl.PerformAction(
                () =>
                    {
                        IImageSaver saver = saverFactory(settings);
                        // Images are pulled lazily through streamRetriever for indexes 0 to count
                        // - 1 while the saver writes.
                        saver.Save(output, new ExternalImageSource(streamRetriever, count, saver));
                    });
        }

        /// <summary>
        ///     Reads tag from TiffTag.
        /// </summary>
        /// <param name="stream">Stream with image.</param>
        /// <param name="tagId">Tag id.</param>
        /// <param name="page">Page number.</param>
        /// <returns>Data in tag.</returns>
        public static string ReadTiffTag(Stream stream, int tagId, int page)
        {
            var tiffDecoder = new TiffDecoder();

            if (tiffDecoder.IsValidFormat(stream))
            {
                TiffTag tiffTag = TiffDecoder.GetTiffTag(tagId, stream, page);
                if (tiffTag != null && tiffTag.Data != null)
                {
                    return tiffTag.Data.ToString();
                }
            }

            // Returned both when the stream is not TIFF and when the tag or its data is absent.
            return null;
        }

        /// <summary>
        ///     Splits this instance into multiple pages.
        /// </summary>
        /// <param name="format">Output image format.</param>
        /// <param name="processAction">The process action.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="processAction"/> is <c>null</c>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     Object is disposed.
        /// </exception>
        /// <remarks>
        ///     We should catch all Atalasoft exceptions here.
        /// </remarks>
        public void Split(RepositoryImageFormat format, Action<Stream> processAction)
        {
            if (processAction == null)
            {
                throw new ArgumentNullException("processAction");
            }

            // The lossless path is taken only when both the source and the target are TIFF and no
            // pages were inserted. Pages are then copied as they are, without being decoded and
            // re-encoded.
            var isTiff = _imageSource != null && !_pagesChanged && _imageSource.Decoder is TiffDecoder && format == RepositoryImageFormat.Tiff;
            if (isTiff)
            {
                _imageSource.UseStream(
                    stream =>
                    {
                        var doc = new TiffDocument(stream);

                        foreach (TiffPage page in doc.Pages)
                        {
                            var tiffDocument = new TiffDocument();
                            tiffDocument.Pages.Add(page);

                            // Each page stream is disposed as soon as processAction returns, so
                            // the callback must finish with it synchronously.
                            using (var stm = new MemoryStream())
                            {
                                tiffDocument.Save(stm);
                                // Rewound after saving so the callback reads the page from its
                                // start.
                                stm.Position = 0;
                                processAction(stm);
                            }
                        }
                    });
            }
            else
            {
                foreach (ImageFile imageFile in _pages)
                {
                    // The stream from ToStream is handed to processAction and is not disposed
                    // here.
                    processAction(imageFile.ToStream(format));
                }
            }
        }

        /// <summary>
        ///     Adds pages from specified document at the end of this instance.
        /// </summary>
        /// <param name="fileStream">Document to add.</param>
        /// <exception cref="ObjectDisposedException">Object is disposed.</exception>
        /// <remarks>
        ///     We should catch all Atalasoft exceptions here.
        /// </remarks>
        public void Add(Stream fileStream)
        {
            // Appending is inserting at the current page count.
            Insert(_pages.Count, fileStream);
        }

        /// <summary>
        ///     Inserts pages from specified document at the specific position.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="fileStream">Document to insert.</param>
        /// <exception cref="ObjectDisposedException">Object is disposed.</exception>
        /// <remarks>
        ///     We should catch all Atalasoft exceptions here.
        /// </remarks>
        public void Insert(int index, Stream fileStream)
        {
            using (Log.StartNewActivity("MultipageFile.Insert(index: {0}, stream)", index))
            {
                if (_isDisposed)
                {
                    throw new ObjectDisposedException(Properties.Resources.ObjectDisposedExceptionMessage);
                }

                // The stream is always copied, so the caller keeps ownership of fileStream.
                var newPagesFile = new MultipageFile(fileStream);
                try
                {
                    foreach (ImageFile imageFile in newPagesFile.Pages)
                    {
                        // index is incremented after each insert, so the new pages keep their
                        // source order starting at index. Collection.Insert throws
                        // ArgumentOutOfRangeException when index is negative or greater than the
                        // page count.
                        _pages.Insert(index++, imageFile);
                        _pagesChanged = true;
                    }

                    _insertedSources.Add(newPagesFile._imageSource);
                }
                catch (Exception)
                {
                    // On success the new file is not disposed, because its pages now belong to
                    // this instance and still read from its image source.
                    newPagesFile.Dispose();
                    throw;
                }
            }
        }

        /// <summary>
        ///     Saves to the specified output.
        /// </summary>
        /// <param name="output">Output.</param>
        /// <param name="format">Image format.</param>
        /// <exception cref="ObjectDisposedException">Object is disposed.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="output" /> is <c>null</c>.</exception>
        /// <exception cref="InvalidOperationException">There is no page to save.</exception>
        /// <exception cref="ArgumentException">Image format is not supported.</exception>
        /// <remarks>
        ///     We should catch all Atalasoft exceptions here.
        /// </remarks>
        public void Save(Stream output, RepositoryImageFormat format)
        {
            Save(output, format, CompressionSettings.Default);
        }

        /// <summary>
        ///     Saves to the provided output.
        /// </summary>
        /// <param name="output">Output.</param>
        /// <param name="format">Image format.</param>
        /// <param name="settings">The compression settings.</param>
        /// <exception cref="ObjectDisposedException">
        ///     Object is disposed.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="output"/> is <c>null</c>.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        ///     There is no page to save.
        /// </exception>
        /// <exception cref="ArgumentException">
        ///     Image format is not supported.
        /// </exception>
        /// <remarks>
        ///     We should catch all Atalasoft exceptions here.
        /// </remarks>
        public void Save(Stream output, RepositoryImageFormat format, ICompressionSettings settings)
        {
            using (Log.StartNewActivity("MultipageFile.Save(output, format: {0}, settings: {1})", format, settings))
            {
                // Checked in this order: disposed, null output, no pages, unsupported format. No
                // Atalasoft work starts until all four pass.
                if (_isDisposed)
                {
                    throw new ObjectDisposedException(Properties.Resources.ObjectDisposedExceptionMessage);
                }

                if (output == null)
                {
                    throw new ArgumentNullException("output");
                }

                if (_pages.Count == 0)
                {
                    throw new InvalidOperationException(Properties.Resources.MultipageFileHaveNoPages);
                }

                Func<ICompressionSettings, IImageSaver> saverFactory;
                if (!MultipageFormats.Contains(format) || !ImageFileImpl.SaverFactories.TryGetValue(format, out saverFactory))
                {
                    throw new ArgumentException(Properties.Resources.UnsupportedImageFormat, "format");
                }

                ImageFileImpl.PerformAction(
                    () =>
                        {
                            IImageSaver saver = saverFactory(settings);
                            saver.Save(
                                output,
                                new PagesCollectionSource(
                                    _pages,
                                    file =>
                                        {
                                            AtalaImage image = file.Source.GetImage();
                                            // If the saver returns a different image, the original
                                            // is released at once because only the prepared one is
                                            // written. If the same image comes back, it is not
                                            // released here.
                                            AtalaImage preparedImage = saver.PrepareImage(image);
                                            if (!ReferenceEquals(image, preparedImage))
                                            {
                                                file.Source.ReleaseImage(image);
                                            }

                                            return preparedImage;
                                        }));
                        });
            }
        }

        #region Implementation of IDisposable

        /// <summary>
        ///     Performs an application-defined task associated with freeing, releasing, or resetting objects.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="isDisposing">
        ///     Is disposing?
        /// </param>
        protected virtual void Dispose(bool isDisposing)
        {
            if (!_isDisposed)
            {
                if (isDisposing)
                {
                    // Pages are disposed before the image source they read from.
                    foreach (ImageFile imageFile in _pages)
                    {
                        imageFile.Dispose();
                    }

                    if (_imageSource != null)
                    {
                        _imageSource.Dispose();
                    }

                    foreach (StreamImageSource insertedSource in _insertedSources)
                    {
                        insertedSource.Dispose();
                    }
                }

                // The flag makes repeated Dispose calls no-ops. When isDisposing is false, only
                // the flag is set.
                _isDisposed = true;
            }
        }

        #endregion
    }
}
