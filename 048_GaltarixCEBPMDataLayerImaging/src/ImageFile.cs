/*
 * Wraps one image behind an ImageSource so callers can read its properties, transform it, save it
 * or convert it without holding the underlying AtalaImage themselves. Every access borrows the
 * image with GetImage and hands it back with ReleaseImage in a finally block, either through the
 * Use helpers or inline. Transformations run on an ImageFileImpl wrapper, and the result is
 * returned as a new ImageFile around the wrapper's Source, or as this instance when the operation
 * returns the same wrapper. SimpleImageSource owns a single image and disposes it.
 * CachedImageSource borrows one page from a RandomAccessImageSource and releases it back. The
 * static constructor loads the libraries and sets up licensing before any instance can be created.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using Atalasoft.Annotate;
using Atalasoft.Imaging;
using Atalasoft.Imaging.ImageProcessing;
using Galtarix.CEBPM.DataLayer.Imaging.ImageSources;

namespace Galtarix.CEBPM.DataLayer.Imaging
{
    public class ImageFile : IDisposable
    {
        private readonly ImageSource _imageSource;
        private bool _isDisposed;

        /// <summary>
        /// Runs once, before the first instance or static member is used, so assembly loading and
        /// licensing come before any constructor calls into the imaging library.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline",
            Justification = "Need for initialization.")]
        static ImageFile()
        {
            AtalasoftLibrariesLoader.LoadAtalasoftAssemblies();
            AtalasoftLibrariesLoader.InitLicensing();
        }

        /// <summary>
        /// Only page 0 of the decoded stream is kept. The compression is read while the
        /// StreamImageSource is still open, because the using block disposes it when the
        /// constructor ends.
        /// </summary>
        public ImageFile(Stream imageStream)
        {
            using (var source = new StreamImageSource(imageStream, true))
            {
                SourceTiffCompression = source.SourceTiffCompression;
                _imageSource = new ImageSource.SimpleImageSource(new ImageFileImpl(source[0]));
            }
        }

        public ImageFile(Bitmap bitmap)
        {
            _imageSource = new ImageSource.SimpleImageSource(new ImageFileImpl(bitmap));
        }

        internal ImageFile(AtalaImage image)
        {
            _imageSource = new ImageSource.SimpleImageSource(new ImageFileImpl(image));
        }

        /// <summary>
        /// Takes the given source as is, so disposing this ImageFile disposes that source.
        /// </summary>
        internal ImageFile(ImageSource source)
        {
            _imageSource = source;
        }

        /// <summary>
        /// Only the stream constructor assigns this, so it is null for images built from a Bitmap,
        /// an AtalaImage or an ImageSource.
        /// </summary>
        public TiffCompression? SourceTiffCompression { get; }

        public Size Size
        {
            get { return _imageSource.Use(image => image.Size); }
        }

        public float HorizontalResolution
        {
            get { return _imageSource.Use(image => image.HorizontalResolution); }
        }

        public float VerticalResolution
        {
            get { return _imageSource.Use(image => image.VerticalResolution); }
        }

        public int ColorDepth
        {
            get { return _imageSource.Use(image => image.ColorDepth); }
        }

        /// <summary>
        /// Borrows the image directly rather than through Use. The finally block still returns it
        /// to the source if ImageFileImpl throws.
        /// </summary>
        public Size RealImageSize
        {
            get
            {
                var image = Source.GetImage();

                try
                {
                    var sourceImage = new ImageFileImpl(image);
                    return sourceImage.RealImageSize;
                }
                finally
                {
                    Source.ReleaseImage(image);
                }
            }
        }

        internal ImageSource Source
        {
            get { return _imageSource; }
        }

        public static ImageInfo GetImageInfo(Stream imageStream)
        {
            return ImageFileImpl.GetImageInfo(imageStream);
        }

        public ImageFile Rotate(ImageRotation rotation)
        {
            return TransformImage(image => image.Rotate(rotation));
        }

        /// <summary>
        /// Returns encoded bytes instead of a new ImageFile, so the current source is only borrowed
        /// and released.
        /// </summary>
        public byte[] Crop(Rectangle rectangle)
        {
            var sourceImage = Source.GetImage();

            try
            {
                var image = new ImageFileImpl(sourceImage);
                return image.Crop(rectangle);
            }
            finally
            {
                Source.ReleaseImage(sourceImage);
            }
        }

        public ImageFile Resize(Size desiredSize, bool resampleBlackAndWhite = false)
        {
            return TransformImage(image => image.Resize(desiredSize, ResampleMethod.Default, resampleBlackAndWhite));
        }

        /// <summary>
        /// Same path as Resize, but with point sampling and with black-and-white resampling turned
        /// off.
        /// </summary>
        public ImageFile CreateThumbnail(Size desiredSize)
        {
            return TransformImage(image => image.Resize(desiredSize, ResampleMethod.PointSample, false));
        }

        public ImageFile ChangeResolution(int resolutionX, int resolutionY)
        {
            return TransformImage(image => image.ChangeResolution(resolutionX, resolutionY));
        }

        public ImageFile ToBinary()
        {
            return ConvertColorDepth(PixelFormat.Pixel1bppIndexed);
        }

        public ImageFile ToGrayscale()
        {
            return ConvertColorDepth(PixelFormat.Pixel8bppGrayscale);
        }

        public ImageFile ToIndexed()
        {
            return ConvertColorDepth(PixelFormat.Pixel8bppIndexed);
        }

        public ImageFile ToColor()
        {
            return ConvertColorDepth(PixelFormat.Pixel24bppBgr);
        }

        public void Save(Stream output, RepositoryImageFormat format)
        {
            _imageSource.Use(image => image.Save(output, format));
        }

        public void Save(Stream output, RepositoryImageFormat format, ICompressionSettings settings)
        {
            _imageSource.Use(image => image.Save(output, format, settings));
        }

        public Stream ToStream(RepositoryImageFormat format)
        {
            return _imageSource.Use(image => image.ToStream(format));
        }

        public Bitmap ToBitmap()
        {
            return _imageSource.Use(image => image.ToBitmap());
        }

        public ImageFile MaskImage(IEnumerable<MaskArea> masks)
        {
            return TransformImage(image => image.MaskImage(masks));
        }

        public ImageFile AnnotateImage(IEnumerable<AnnotationData> annotations)
        {
            return TransformImage(image => image.AnnotateImage(annotations));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _isDisposed flag makes a second call do nothing, so the source is disposed at most
        /// once through this instance.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (!_isDisposed)
            {
                if (isDisposing)
                {
                    _imageSource.Dispose();
                }
                
                _isDisposed = true;
            }
        }

        private ImageFile ConvertColorDepth(PixelFormat format)
        {
            return TransformImage(image => image.ConvertColorDepth(format));
        }

        /// <summary>
        /// Shared by every transform. If the operation returns the very wrapper it was given, the
        /// caller gets this same instance back, and the original and the result share one source.
        /// Otherwise a new ImageFile is built, whose SimpleImageSource takes the transformed
        /// wrapper's AtalaImage. The borrowed source image is released in every case, including
        /// when the operation throws.
        /// </summary>
        private ImageFile TransformImage(Func<ImageFileImpl, ImageFileImpl> operation)
        {
            var sourceImage = Source.GetImage();

            try
            {
                var currentImage = new ImageFileImpl(sourceImage);
                
                var transformedImage = operation.Invoke(currentImage);
                if (ReferenceEquals(transformedImage, currentImage))
                {
                    return this;
                }

                return new ImageFile(transformedImage.Source);
            }
            finally
            {
                Source.ReleaseImage(sourceImage);
            }
        }

        /// <summary>
        /// Each GetImage call must be matched by a ReleaseImage call for the same image. Use and
        /// the ImageFile members keep this pairing with try/finally.
        /// </summary>
        internal abstract class ImageSource : IDisposable
        {
            public abstract AtalaImage GetImage();

            public abstract void ReleaseImage(AtalaImage image);

            public abstract bool ContainsImage(AtalaImage image);

            public T Use<T>(Func<ImageFileImpl, T> operation)
            {
                var sourceImage = GetImage();
                try
                {
                    return operation.Invoke(new ImageFileImpl(sourceImage));
                }
                finally
                {
                    ReleaseImage(sourceImage);
                }
            }

            public void Use(Action<ImageFileImpl> action)
            {
                var sourceImage = GetImage();
                try
                {
                    action.Invoke(new ImageFileImpl(sourceImage));
                }
                finally
                {
                    ReleaseImage(sourceImage);
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// The base class holds nothing to free. Subclasses override this only when they own an
            /// image.
            /// </summary>
            protected virtual void Dispose(bool isDisposing)
            {
            }

            /// <summary>
            /// Returns the same stored image on every GetImage call. Releasing is therefore a
            /// no-op, and the image lives until this source is disposed.
            /// </summary>
            public class SimpleImageSource : ImageSource
            {
                private readonly AtalaImage _image;

                public SimpleImageSource(ImageFileImpl image)
                {
                    _image = image.Source;
                }

                public override AtalaImage GetImage()
                {
                    return _image;
                }

                public override void ReleaseImage(AtalaImage image)
                {
                }

                public override bool ContainsImage(AtalaImage image)
                {
                    return ReferenceEquals(image, _image);
                }

                /// <summary>
                /// Disposes the image taken from the wrapper at construction, so an ImageFileImpl
                /// handed to the constructor must not be used after this source is disposed.
                /// </summary>
                protected override void Dispose(bool isDisposing)
                {
                    if (isDisposing)
                    {
                        _image.Dispose();
                    }
                }
            }

            /// <summary>
            /// Serves page _index of a RandomAccessImageSource that may be shared. It has no
            /// Dispose override, so disposing it leaves the underlying source untouched.
            /// </summary>
            public class CachedImageSource : ImageSource
            {
                private readonly RandomAccessImageSource _source;
                private readonly int _index;

                public CachedImageSource(RandomAccessImageSource source, int index)
                {
                    _source = source;
                    _index = index;
                }

                /// <summary>
                /// When set, GetImage makes sure the source's MemoryLimit is large enough to hold
                /// the page it just fetched.
                /// </summary>
                internal bool OnePageCache { get; set; }

                public override AtalaImage GetImage()
                {
                    var data = _source[_index];
                    if (!OnePageCache)
                    {
                        return data;
                    }
                    
                    // Page size in bytes is RowStride times Height. For example, a row stride of
                    // 1000 and a height of 2000 give 2,000,000. A MemoryLimit of 1,000,000 is then
                    // raised to 2,000,000, while a larger limit is left as it is, so this code
                    // only ever raises the limit.
                    int imageSize = data.RowStride * data.Height;
                    if (_source.MemoryLimit < imageSize)
                    {
                        _source.MemoryLimit = imageSize;
                    }

                    return data;
                }

                public override void ReleaseImage(AtalaImage image)
                {
                    // Images the random-access source does not report as its own are ignored, so
                    // releasing an unknown image does nothing.
                    if (_source.ContainsImage(image))
                    {
                        _source.Release(image);
                    }
                }

                public override bool ContainsImage(AtalaImage image)
                {
                    return _source.ContainsImage(image);
                }
            }            
        }
    }
}
