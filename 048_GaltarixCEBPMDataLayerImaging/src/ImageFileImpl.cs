using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Atalasoft.Annotate;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;
using Atalasoft.Imaging.ImageProcessing;
using Atalasoft.Imaging.ImageProcessing.Document;
using Atalasoft.Imaging.ImageProcessing.Transforms;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Imaging.Formats;
using Galtarix.CEBPM.DataLayer.Imaging.Properties;
using DynamicThresholdCommand = Atalasoft.Imaging.ImageProcessing.Document.DynamicThresholdCommand;

namespace Galtarix.CEBPM.DataLayer.Imaging
{
    /// <summary>
    /// Represents image with methods for image manipulations.
    /// </summary>
    internal class ImageFileImpl
    {
		#region Static Fields
        
        private static readonly Logger Log = Logger.GetDataLayerImagingLogger();

        /// <summary>
        /// Maps each supported output format to a factory taking the compression settings. Only the
        /// JPEG and TIFF savers use the settings; the other factories ignore them. A format missing
        /// from this map is rejected by Save with ArgumentException, so a new format needs an entry
        /// here.
        /// </summary>
        private static readonly Dictionary<RepositoryImageFormat, Func<ICompressionSettings, IImageSaver>> _saverFactories = new Dictionary
            <RepositoryImageFormat, Func<ICompressionSettings, IImageSaver>>
        {
            { RepositoryImageFormat.Bmp, settings => new ImageSaver<BmpEncoder>() },
            { RepositoryImageFormat.Gif, settings => new GifSaver() },
            { RepositoryImageFormat.Jpeg, settings => new JpegSaver(settings) },
            { RepositoryImageFormat.Png, settings => new ImageSaver<PngEncoder>() },
            { RepositoryImageFormat.Tiff, settings => new TiffSaver(settings) },
            { RepositoryImageFormat.Wmp, settings => new ImageSaver<JpegXrEncoder>() },
            { RepositoryImageFormat.Jbig2, settings => new Jbig2Saver() },
            { RepositoryImageFormat.Jpeg2000, settings => new Jpeg2000Saver() },
            { RepositoryImageFormat.Pcx, settings => new ImageSaver<PcxEncoder>() },
        };

        /// <summary>
        /// Tolerance in DPI for treating horizontal and vertical resolution as equal. Resize uses
        /// it to skip work when no size is given and the pixels are already square.
        /// </summary>
        private const double Epsilon = 0.1;

        #endregion

        #region Static Properties

        /// <summary>
        /// Exposes the same dictionary instance, so entries added or removed through this property
        /// change what every Save call accepts.
        /// </summary>
        internal static Dictionary<RepositoryImageFormat, Func<ICompressionSettings, IImageSaver>> SaverFactories
        {
            get { return _saverFactories; }
        }
        
        #endregion

		#region Properties
        
        /// <summary>
        /// The wrapped image. Operations that change pixels return a new ImageFileImpl, but Rotate
        /// also writes a swapped resolution back into this image before rotating.
        /// </summary>
        internal AtalaImage Source { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates instance of <see cref="ImageFileImpl"/> class.
        /// </summary>
        /// <param name="image">Source image with known type</param>
        /// <exception cref="ArgumentNullException"><paramref name="image"/> is null.</exception>
        public ImageFileImpl(
            AtalaImage image)
        {
            if (image == null)
            {
                throw new ArgumentNullException("image");
            }

            Source = image;
        }

        /// <summary>
        /// Creates instance of <see cref="ImageFileImpl"/> class.
        /// </summary>
        /// <param name="bitmap">Source image of unknown type</param>
        /// <exception cref="ArgumentNullException"><paramref name="bitmap"/> is null.</exception>
        public ImageFileImpl(
            Bitmap bitmap)
        {
            if (bitmap == null)
            {
                throw new ArgumentNullException("bitmap");
            }

            // The bitmap is decoded into a new AtalaImage; a decode failure surfaces as
            // ImageOperationException.
            Source = DecodeImage(bitmap);
        }
        #endregion

		#region Public Methods

        /// <summary>
        /// Gets image size.
        /// </summary>
        public Size Size
        {
            get 
            {
                return Source.Size;
            }
        }

        /// <summary>
        /// Gets image horizontal resolution.
        /// </summary>
        public float HorizontalResolution
        {
            get
            {
                // Resolution is reported in dots per inch whatever unit the image stores, so
                // callers can compare values directly.
                return (float)GetImageDpi(Source.Resolution).X;
            }
        }

        /// <summary>
        /// Gets image vertical resolution.
        /// </summary>
        public float VerticalResolution
        {
            get
            {
                return (float)GetImageDpi(Source.Resolution).Y;
            }
        }

        public int ColorDepth
        {
            get
            {
                return Source.ColorDepth;
            }
        }

        /// <summary>
        /// Gets real image size.
        /// </summary>
        public Size RealImageSize
        {
            get
            {
                // Size the image would have with square pixels, found by stretching the axis with
                // the lower DPI. For a 1000x1000 image at 200x100 DPI, ratio is 2, giving
                // 1000x2000. A zero vertical resolution makes the ratio infinite or NaN and
                // Convert.ToInt32 then throws.
                var ratio = Source.Resolution.X/Source.Resolution.Y;
                
                if (ratio >= 1)
                {
                    return new Size(Source.Size.Width, Convert.ToInt32(Source.Size.Height*ratio));
                }

                // Ratio below 1 means the vertical DPI is higher, so the width is stretched
                // instead. At 100x200 DPI the ratio is 0.5 and 1000x1000 becomes 2000x1000.
                return new Size(Convert.ToInt32(Source.Size.Width/ratio), Source.Size.Height);
            }
        }
            
        /// <summary>
        /// Reads information from stream about image.
        /// </summary>
        /// <param name="imageStream">Image stream.</param>
        /// <returns>Images information.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="imageStream"/> is null.</exception>
        /// <exception cref="ImageOperationException">Error occurred while performing image operation. See inner exception for more details.</exception>
        public static ImageInfo GetImageInfo(Stream imageStream)
        {
            using (Log.StartNewActivity("ImageFileImpl.GetImageInfo()"))
            {
                if (imageStream == null)
                {
                    throw new ArgumentNullException("imageStream");
                }

                return PerformAction(() =>
                                         {
                                             // Reads only header information from the stream, so
                                             // no pixels are decoded; the stream position is left
                                             // wherever the decoder leaves it.
                                             var info = RegisteredDecoders.GetImageInfo(imageStream);
                                             var imageType = ConvertAtalasoftImageType(info.ImageType);
                                             var dpi = GetImageDpi(info.Resolution);
                                             
                                             var result = new ImageInfo(imageType, info.ColorDepth, info.Size,
                                                (float)dpi.X, (float)dpi.Y, info.FrameCount);

                                             Log.LogInfo(result.ToString());

                                             return result;
                                         });
            }
        }
        /// <summary>
        /// Returns the same instance when the format already matches, so callers must not dispose
        /// the input on the assumption that a copy came back.
        /// </summary>
        public static AtalaImage ConvertColorDepth(AtalaImage image, PixelFormat pixelFormat)
        {
            using (Log.StartNewActivity("ImageFileImpl.ConvertColorDepth(image, pixelFormat: {0})", pixelFormat))
            {
                Log.LogInfo("Current image pixel format: {0}", image.PixelFormat);

                if (image.PixelFormat == pixelFormat)
                {
                    return image;
                }

                return PerformAction(() =>
                {
                    AtalaImage result;

                    if (pixelFormat == PixelFormat.Pixel1bppIndexed)
                    {
                        // One-bit output goes through dynamic thresholding rather than a plain
                        // pixel format change, so black and white is chosen from local contrast.
                        result = new DynamicThresholdCommand().Apply(image).Image;
                    }
                    else
                    {
                        result = image.GetChangedPixelFormat(pixelFormat);
                    }

                    return result;
                });
            }
        }

        /// <summary>
        /// Converts image to another color depth.
        /// </summary>
        /// <param name="pixelFormat">New color depth.</param>
        /// <returns>Converted image.</returns>
        /// <exception cref="ImageOperationException">Error occurred while performing image operation. See inner exception for more details.</exception>
        public ImageFileImpl ConvertColorDepth(PixelFormat pixelFormat)
        {
            var newImage = ConvertColorDepth(Source, pixelFormat);

            // Reference comparison: an unchanged format returns this object instead of a new
            // wrapper.
            if (newImage != Source)
            {
                return new ImageFileImpl(newImage);
            }

            return this;
        }

        /// <summary>
        /// Rotates the source image.
        /// </summary>
        /// <param name="rotation">The rotation direction of image.</param>
        /// <returns>Rotated image.</returns>
        /// <exception cref="ImageOperationException">Error occurred while performing image operation. See inner exception for more details.</exception>
        public ImageFileImpl Rotate(ImageRotation rotation)
        {
            using (Log.StartNewActivity("ImageFileImpl.Rotate(rotation: {0})", rotation))
            {
                if (rotation == ImageRotation.None)
                {
                    return this;
                }

                return PerformAction(() =>
                                         {
                // Need to invert the rotation to the opposite direction:
                var command = new RotateCommand(360 - (int)rotation);
                
                if (rotation == ImageRotation.Left90 || rotation == ImageRotation.Right90)
                {
                    // When rotate on 90 or 270 need to change height and width coordinates by DPI coordinates of image
                    //   to prevent transformations.
                    Source.Resolution = new Dpi(Source.Resolution.Y, Source.Resolution.X, ResolutionUnit.DotsPerInch);
                }

                return new ImageFileImpl(command.Apply(Source).Image);
            });
            }
        }

        /// <summary>
        /// Crops the source image then converts it to array of bytes.
        /// </summary>
        /// <returns>Cropped image.</returns>
        public Byte[] Crop(Rectangle rectangle)
        {
            using (Log.StartNewActivity("ImageFileImpl.Crop(rectangle: {0})", rectangle))
            {
                return PerformAction(() =>
                {
                    // The crop result is always encoded as TIFF, whatever format the source came
                    // from.
                    using (var cropped = new CropCommand(rectangle).Apply(Source).Image)
                    {
                        return cropped.ToByteArray(new TiffEncoder());
                    }
                });
            }
        }

        /// <summary>
        /// Resizes the source image. Proportionality of the image is preserved but the values of desiredSizeWidth and ResizedImageHeight are maximum values.
        /// </summary>
        /// <param name="desiredSize">The desired dimensions.</param>
        /// <param name="resampleMethod">The resample method used to resize image</param>
        /// <param name="resampleBlackAndWhite">Flag to resize BW images by selecting appropriated method. If set to false then resampleMethod is unnecessary.</param>
        /// <returns>Resized image.</returns>
        /// <exception cref="ArgumentException">Width and Height of <paramref name="desiredSize"/> must be greater then 0,<br />
        ///     or <paramref name="desiredSize"/> is empty but the current image resolution is equal for horizontal and vertical.</exception>
        /// <exception cref="ImageOperationException">Error occurred while performing image operation. See inner exception for more details.</exception>
        public ImageFileImpl Resize(Size desiredSize, ResampleMethod resampleMethod = ResampleMethod.Default, bool resampleBlackAndWhite = false)
        {
            using (Log.StartNewActivity("ImageFileImpl.Resize(desiredSize: {0})", desiredSize))
            {
                // Zero is allowed here only as an empty size, which means square the pixels
                // without scaling; a single zero dimension is rejected.
                if (desiredSize.Width < 0 || desiredSize.Height < 0 ||
                    (!desiredSize.IsEmpty && (desiredSize.Width == 0 || desiredSize.Height == 0)))
                {
                    throw new ArgumentException(Resources.InvalidImageDimensions, "desiredSize");
                }

                if (desiredSize.IsEmpty)
                {
                    // Checking if a image need resize or only change resolution.
                    if (Math.Abs(Source.Resolution.X - Source.Resolution.Y) <= Epsilon)
                    {
                        return this;
                    }
                }

                return PerformAction(() =>
                {
                    // The target is worked out from the square-pixel size, so a non-square DPI
                    // image also has its aspect ratio corrected.
                    var realSize = RealImageSize;

                    ImageCommand command = null;

                    var imageSize = desiredSize.IsEmpty ? realSize : ResizeImage(realSize, desiredSize);

                    Log.LogInfo("Real size: {0}, Result Size {1}", realSize, imageSize);
                    
                    if (Source.PixelFormat == PixelFormat.Pixel1bppIndexed && resampleBlackAndWhite)
                    {
                        // Resample BW images
                        var method = (imageSize.Width > Source.Size.Width) || (imageSize.Height > Source.Size.Height) ?
                                              ResampleDocumentMethod.Resize :
                                              ResampleDocumentMethod.Reduce;

                        command = new ResampleDocumentCommand(Rectangle.Empty, imageSize, method);
                    }
                    else
                    {
                        // Resample others
                        command = new ResampleCommand(imageSize, resampleMethod);
                    }
                    
                    AtalaImage result;

                    try
                    {
                        result = command.Apply(Source).Image;
                    }
                    catch (IncompatiblePixelFormatException)
                    {
                        // If we have Resize not supported image we make default resample but with that IncompatiblePixelFormatException
                        command = new ResampleCommand(imageSize, ResampleMethod.Default);
                        // The retry uses the default resample method. A second incompatible format
                        // is wrapped as ImageOperationException by PerformAction.
                        result = command.Apply(Source).Image;
                    }

                    // Both axes are given the larger DPI so the result reports square pixels,
                    // matching the square-pixel size it was resampled to.
                    var resolution = Math.Max(result.Resolution.X, result.Resolution.Y);
                    result.Resolution = new Dpi(resolution, resolution, ResolutionUnit.DotsPerInch);

                    Log.LogInfo("Result resolution: {0}", result.Resolution);
                    
                    return new ImageFileImpl(result);
                });
            }
        }

        /// <summary>
        /// Saves an <see cref="ImageFileImpl"/> to the specified Stream, in the specified format, using default compression settings
        /// </summary>
        /// <param name="output">The stream that the image will be saved to. In order to decrease memory consumption it would be better to provide stream for reading</param>
        /// <param name="format">Destination format</param>
        /// <exception cref="ObjectDisposedException">The given stream has been closed</exception>
        /// <exception cref="ArgumentNullException"><paramref name="output"/> is null.</exception>
        /// <exception cref="ArgumentException">Specified file format for saving not equal to <see cref="RepositoryImageFormat"/> enum values.</exception>
        /// <exception cref="ImageOperationException">Error occurred while performing image operation. See inner exception for more details.</exception>
        public void Save(Stream output, RepositoryImageFormat format)
        {
            // Implement default settings depending on image format
            ICompressionSettings settings = CompressionSettings.Default;

            if (format == RepositoryImageFormat.Tiff)
            {
                // One-bit images get PackBits and every other depth gets LZW, so the JPEG-quality
                // branch below is not reached by these defaults.
                var tiffCompression = (Source.ColorDepth == 1) ? TiffCompression.Packbits : TiffCompression.Lzw;

                settings = CompressionSettings.Tiff.WithCompression(tiffCompression);

                if (tiffCompression == TiffCompression.Jpeg)
                {
                    settings = (settings as ITiffCompressionSettings).WithJpegQuality(85);
                }
            }
            
            Save(output, format, settings);
        }

        /// <summary>
        /// Saves an <see cref="ImageFileImpl"/> to the specified Stream, in the specified format, using the specified compression settings
        /// </summary>
        /// <param name="output">The stream that the image will be saved to. In order to decrease memory consumption it would be better to provide stream for reading</param>
        /// <param name="format">Destination format. Only some formats supported to be saved using custom compression settings.</param>
        /// <param name="settings">Image compression settings</param>        
        /// <exception cref="ObjectDisposedException">The given stream has been closed</exception>
        /// <exception cref="ArgumentNullException"><paramref name="output"/> is null.</exception>
        /// <exception cref="ArgumentException">Specified file format for saving not equal to <see cref="RepositoryImageFormat"/> enum values.</exception>
        /// <exception cref="ImageOperationException">Error occurred while performing image operation. See inner exception for more details.</exception>
        public void Save(Stream output, RepositoryImageFormat format, ICompressionSettings settings)
        {
            using (Log.StartNewActivity("ImageFileImpl.Save(output, format: {0}, settings: {1})", format, settings))
            {
                if (output == null)
                {
                    throw new ArgumentNullException("output");
                }

                Func<ICompressionSettings, IImageSaver> saverFactory;
                // Format is checked before settings, so an unsupported format with null settings
                // reports the format error.
                if (!SaverFactories.TryGetValue(format, out saverFactory))
                {
                    throw new ArgumentException(Resources.UnsupportedImageFormat, "format");
                }

                if (settings == null)
                {
                    throw new ArgumentNullException("settings");
                }

                PerformAction(() =>
                                  {
                                      saverFactory(settings).Save(output, Source);
                                  });
            }
        }
        
        /// <summary>
        /// Changes image resolution (dpi).
        /// </summary>
        /// <param name="x">Horizontal resolution.</param>
        /// <param name="y">Vertical resolution.</param>
        /// <returns>Image with changed resolution.</returns>
        /// <exception cref="ImageOperationException">Error occurred while performing image operation. See inner exception for more details.</exception>
        public ImageFileImpl ChangeResolution(int x, int y)
        {
            using (Log.StartNewActivity("ImageFileImpl.ChangeResolution(x: {0}, y: {1})", x, y))
            {
                return PerformAction(() =>
                                         {
                                             var desiredResolution = new Dpi(x, y, ResolutionUnit.DotsPerInch);
                    // Each axis is scaled by new DPI over old DPI. A 1000x500 image going from 200
                    // to 300 DPI on both axes becomes 1500x750. A zero source resolution gives an
                    // infinite factor.
                    var xFactor = (float)desiredResolution.X / (float)GetImageDpi(Source.Resolution).X;
                    var yFactor = (float)desiredResolution.Y / (float)GetImageDpi(Source.Resolution).Y;

                    var resizeFactor = new PointF(xFactor, yFactor);
                    var newImageSize = new SizeF(resizeFactor.X * Source.Width, resizeFactor.Y * Source.Height);

                    Log.LogInfo("New image size: {0}", newImageSize);

                    // SizeF.ToSize truncates, so 1500.9 pixels becomes 1500.
                    var result = new ResampleCommand(newImageSize.ToSize()).Apply(Source).Image;
                    result.Resolution = desiredResolution;

                    Log.LogInfo("New image resolution: {0}", desiredResolution);

                    return new ImageFileImpl(result);
                });
            }
        }

        /// <summary>
        /// Creates a stream with image.
        /// </summary>
        /// <param name="format">Destination format.</param>
        /// <returns>Stream.</returns>
        /// <exception cref="ArgumentException">Specified file format for saving not equal to <see cref="RepositoryImageFormat"/> enum values.</exception>
        /// <exception cref="ImageOperationException">Error occurred while performing image operation. See inner exception for more details.</exception>
        public Stream ToStream(RepositoryImageFormat format)
        {
            var result = new MemoryStream();
            Save(result, format);

            // Rewound so the caller can read straight away; the caller owns and disposes the
            // stream.
            result.Seek(0, SeekOrigin.Begin);
            return result;
        }

        /// <summary>
        /// Converts an image to Bitmap.
        /// </summary>
        /// <returns>Bitmap.</returns>
        /// <exception cref="ImageOperationException">Error occurred while performing image operation. See inner exception for more details.</exception>
        public Bitmap ToBitmap()
        {
            return PerformAction(() => Source.ToBitmap());
        }

        /// <summary>
        /// Add on specific position regions of specified color.
        /// </summary>
        /// <param name="masks">Regions to mask.</param>
        /// <returns>Image with masks.</returns>
        /// <exception cref="ImageOperationException">Error occurred while performing image operation. See inner exception for more details.</exception>
        public ImageFileImpl MaskImage(IEnumerable<MaskArea> masks)
        {
            using (Log.StartNewActivity("ImageFileImpl.MaskImage(masks)"))
            {
                if (masks == null)
                {
                    throw new ArgumentNullException("masks");
                }

                // The areas are copied into a list, but the MaskArea objects themselves are scaled
                // in place, so the caller's instances change.
                var regions = masks.ToList();

                // RealImageSize is larger than or equal to Source on one axis, so these factors
                // are at most 1 and map square-pixel coordinates back to stored pixels. With a
                // 1000x2000 real size for a 1000x1000 image, yyyFactor is 0.5 and Top 400 becomes
                // 200.
                var xFactor = (double)this.Source.Size.Width / this.RealImageSize.Width;
                var yyyFactor = (double)this.Source.Size.Height / this.RealImageSize.Height;

                // Check whether painting area sizes must be changed to meet the actual image size.
                if (Math.Abs(xFactor - 1) > Double.Epsilon || Math.Abs(yyyFactor - 1) > Double.Epsilon)
                {
                    regions.ForEach(x =>
                    {
                        // The MaskArea setters throw for a width or height that truncates to 0,
                        // for example width 1 at factor 0.5; that throw escapes directly because
                        // this code runs outside PerformAction.
                        x.Left = (int) (x.Left*xFactor);
                        x.Width = (int) (x.Width*xFactor);
                        x.Top = (int) (x.Top*yyyFactor);
                        x.Height = (int) (x.Height*yyyFactor);
                    });
                }

                // Check whether the masks fit the current image. Otherwise Atalasoft can crash!
                var imageBounds = new Rectangle(0, 0, Source.Width, Source.Height);
                
                // Checked after scaling, so bounds are compared in the stored pixel grid. Any area
                // partly outside rejects the whole call before any painting.
                if (regions.Any(m => imageBounds.Contains(m.Bounds) == false))
                {
                    throw new ArgumentException(Resources.InvalidImageDimensions, "masks");
                }
                
                return PerformAction(() =>
                                         {
                                             // Painting is done on a copy so Source is unchanged;
                                             // the copy is disposed if any fill fails.
                                             var imageClone = (AtalaImage) Source.Clone();

                    try
                    {
                        foreach (var maskArea in regions)
                        {
                            // Add mask area to image
                            imageClone.FillRectangle(new Rectangle(maskArea.Left, maskArea.Top, maskArea.Width,
                                                                   maskArea.Height), maskArea.MaskColor);
                        }

                        return new ImageFileImpl(imageClone);
                    }
                    catch (Exception)
                    {
                        imageClone.Dispose();
                        throw;
                    }
                });
            }
        }

        /// <summary>
        /// Adds annotations to the source image and converts it to a new imageFileImpl object contains the source image with annotations (burns annotations to image).
        /// </summary>
        /// <param name="annotations">A collection of annotations to be burned to image.</param>
        /// <returns>New imageFileImpl object contains the source image with annotations (burns annotations to image)</returns>
        public ImageFileImpl AnnotateImage(IEnumerable<AnnotationData> annotations)
        {
            using (Log.StartNewActivity("ImageFileImpl.BurnAnnotations(annotations)"))
            {
                if (annotations == null)
                {
                    throw new ArgumentNullException("annotations");
                }

                return PerformAction(() =>
                {
                    // The annotation helper receives a null third argument and returns the image
                    // wrapped as the new result.
                    return new ImageFileImpl(AnnotationBurnHelper.BurnAnnotations(annotations, Source, null));
                });
            }
        }
        #endregion

		#region Private Methods

        /// <summary>
        /// Adapter so void operations get the same exception wrapping; the returned 0 is discarded.
        /// </summary>
        internal static void PerformAction(Action operation)
        {
            PerformAction(() =>
                          {
                              operation.Invoke();

                              return 0;
                          });
        }

        internal static TReturn PerformAction<TReturn>(Func<TReturn> operation)
        {
            try
            {
                return operation.Invoke();
            }
            catch (ImageOperationException)
            {                
                // Already-wrapped errors are rethrown unchanged to avoid nesting one
                // ImageOperationException inside another.
                throw;
            }
            catch (Exception ex)
            {
                // Every other exception, including argument errors raised inside the operation,
                // becomes ImageOperationException with the original kept as inner exception.
                throw new ImageOperationException(Resources.ImageOperationError, ex);
            }
        }

        private static Dpi GetImageDpi(Dpi res)
        {
            return res.Units != ResolutionUnit.DotsPerInch ? res.ConvertTo(ResolutionUnit.DotsPerInch) : res;
        }

        private static RepositoryImageFormat ConvertAtalasoftImageType(ImageType imageType)
        {
            switch (imageType)
            {
                case ImageType.Bmp:
                    return RepositoryImageFormat.Bmp;
                case ImageType.Gif:
                    return RepositoryImageFormat.Gif;
                case ImageType.Jpeg2000:
                    return RepositoryImageFormat.Jpeg2000;
                case ImageType.Jpeg:
                    return RepositoryImageFormat.Jpeg;
                case ImageType.Png:
                    return RepositoryImageFormat.Png;
                case ImageType.Tiff:
                    return RepositoryImageFormat.Tiff;
                case ImageType.Pcx:
                    return RepositoryImageFormat.Pcx;
               }

            // Types without a case, including JPEG XR and JBIG2, are reported as Unknown even
            // though they can be saved.
            return RepositoryImageFormat.Unknown;
        }

        /// <summary>
        /// Calculates the biggest (but less or equal) rectangle that preserve the specified aspect ratio.
        /// </summary>
        /// <param name="imageSize">The actual dimensions of the image</param>
        /// <param name="desiredSize">The desired dimensions</param>
        /// <returns></returns>
        private static Size ResizeImage(Size imageSize, Size desiredSize)
        {
            //Get an image ratio
            
            var imageRatio = (double)imageSize.Width / imageSize.Height;
            // Resize passes only positive desired sizes here.
            var desiredRatio = (double)desiredSize.Width / desiredSize.Height;

            //Get biggest size that is smaller or equel to desired size (including aspect ratio)
            if (imageRatio < desiredRatio)
            {
                //cut height
                var height = desiredSize.Height;
                
                // The image is relatively taller, so height is fixed at the limit. 1000x2000 into
                // 800x800 gives ratio 0.5, so the result is 400x800.
                return new Size(Convert.ToInt32((imageRatio * height)), height);
            }
            else
            {
                //cut width
                var width = desiredSize.Width;
                // The image is relatively wider or equal, so width is fixed. 2000x1000 into
                // 800x800 gives 800x400.
                var height = (double)width / imageRatio;

                return new Size(width, Convert.ToInt32(height));
            }
        }

        private static AtalaImage DecodeImage(Bitmap bitmap)
        {
            return PerformAction(() => AtalaImage.FromBitmap(bitmap));
        }

        #endregion

    }
}
