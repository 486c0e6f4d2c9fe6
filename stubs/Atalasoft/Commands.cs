// Stand-in for the image processing commands of Atalasoft DotImage (see AtalaImage.cs), done with
// System.Drawing on a colour copy of the pixels and turned back into the pixel format of the image.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Atalasoft.Imaging.ImageProcessing.Document;
using DrawingFormat = System.Drawing.Imaging.PixelFormat;

namespace Atalasoft.Imaging.ImageProcessing
{
    public class ImageResults
    {
        internal ImageResults(AtalaImage image)
        {
            Image = image;
        }

        public AtalaImage Image { get; private set; }
    }

    /// <summary>A command on an image; it gives a new image unless it works in place.</summary>
    public abstract class ImageCommand
    {
        public ImageResults Apply(AtalaImage image)
        {
            if (image == null)
                throw new ArgumentNullException("image");
            return new ImageResults(Run(image));
        }

        internal abstract AtalaImage Run(AtalaImage image);

        /// <summary>Redraws the image in colour into a new bitmap of the size and turns it back into its pixel format.</summary>
        internal static AtalaImage Redraw(AtalaImage image, Size size, Dpi resolution, Action<Graphics, Bitmap> draw, PixelFormat format)
        {
            using (Bitmap source = Pixels.ToArgb(image.Bitmap))
            using (var target = new Bitmap(size.Width, size.Height, DrawingFormat.Format32bppArgb))
            {
                using (Graphics graphics = Graphics.FromImage(target))
                {
                    graphics.Clear(Color.White);
                    draw(graphics, source);
                }

                return Pixels.FromArgb(target, format, resolution);
            }
        }
    }

    public enum ResampleMethod
    {
        Default,
        PointSample
    }

    public class ChangePixelFormatCommand : ImageCommand
    {
        private readonly PixelFormat _format;

        public ChangePixelFormatCommand(PixelFormat format)
        {
            _format = format;
        }

        internal override AtalaImage Run(AtalaImage image)
        {
            return image.GetChangedPixelFormat(_format);
        }
    }

    /// <summary>Draws an image over the image in place, at the position.</summary>
    public class OverlayCommand : ImageCommand
    {
        private readonly AtalaImage _overlay;
        private readonly Point _position;

        public OverlayCommand(AtalaImage overlay, Point position)
        {
            _overlay = overlay;
            _position = position;
        }

        internal override AtalaImage Run(AtalaImage image)
        {
            image.Change(graphics => graphics.DrawImage(_overlay.Bitmap, new Rectangle(_position, _overlay.Size)));
            return image;
        }
    }
}

namespace Atalasoft.Imaging.ImageProcessing.Transforms
{
    /// <summary>Turns the image clockwise by a multiple of 90 degrees.</summary>
    public class RotateCommand : ImageCommand
    {
        private readonly double _angle;

        public RotateCommand(double angle)
        {
            _angle = angle;
        }

        internal override AtalaImage Run(AtalaImage image)
        {
            int angle = (((int)Math.Round(_angle) % 360) + 360) % 360;
            // This stub rounds the angle to whole degrees and takes only multiples of 90; any
            // other angle throws NotSupportedException. DotImage's RotateCommand turns by any
            // angle.
            if (angle % 90 != 0)
                throw new NotSupportedException("Only turns by multiples of 90 degrees are supported.");

            var result = (AtalaImage)image.Clone();
            if (angle != 0)
            {
                using (Bitmap argb = Pixels.ToArgb(result.Bitmap))
                {
                    argb.RotateFlip(angle == 90 ? RotateFlipType.Rotate90FlipNone : angle == 180 ? RotateFlipType.Rotate180FlipNone : RotateFlipType.Rotate270FlipNone);
                    result.Dispose();
                    result = Pixels.FromArgb(argb, image.PixelFormat, image.Resolution);
                }
            }

            return result;
        }
    }

    public class CropCommand : ImageCommand
    {
        private readonly Rectangle _rectangle;

        public CropCommand(Rectangle rectangle)
        {
            _rectangle = rectangle;
        }

        internal override AtalaImage Run(AtalaImage image)
        {
            if (!new Rectangle(Point.Empty, image.Size).Contains(_rectangle) || _rectangle.Width <= 0 || _rectangle.Height <= 0)
                throw new ArgumentOutOfRangeException("rectangle");
            return Redraw(image, _rectangle.Size, image.Resolution,
                (graphics, source) => graphics.DrawImage(source, new Rectangle(Point.Empty, _rectangle.Size), _rectangle, GraphicsUnit.Pixel),
                image.PixelFormat);
        }
    }

    /// <summary>Scales the image to the size; the resolution scales with it, so the printed size stays.</summary>
    public class ResampleCommand : ImageCommand
    {
        private readonly Size _size;
        private readonly ResampleMethod _method;

        public ResampleCommand(Size size)
            : this(size, ResampleMethod.Default)
        {
        }

        public ResampleCommand(Size size, ResampleMethod method)
        {
            _size = size;
            _method = method;
        }

        internal override AtalaImage Run(AtalaImage image)
        {
            return Resample(image, _size, _method == ResampleMethod.PointSample ? InterpolationMode.NearestNeighbor : InterpolationMode.HighQualityBicubic);
        }

        internal static AtalaImage Resample(AtalaImage image, Size size, InterpolationMode mode)
        {
            if (size.Width <= 0 || size.Height <= 0)
                throw new ArgumentOutOfRangeException("size");
            var resolution = new Dpi(image.Resolution.X * size.Width / image.Width, image.Resolution.Y * size.Height / image.Height, ResolutionUnit.DotsPerInch);
            return Redraw(image, size, resolution, (graphics, source) =>
            {
                graphics.InterpolationMode = mode;
                graphics.PixelOffsetMode = PixelOffsetMode.Half;
                graphics.DrawImage(source, new Rectangle(Point.Empty, size), 0, 0, source.Width, source.Height, GraphicsUnit.Pixel);
            }, image.PixelFormat);
        }
    }
}

namespace Atalasoft.Imaging.ImageProcessing.Document
{
    public enum ResampleDocumentMethod
    {
        Resize,
        Reduce
    }

    /// <summary>Scales a black and white document image, smoothing before the threshold.</summary>
    public class ResampleDocumentCommand : ImageCommand
    {
        private readonly Rectangle _area;
        private readonly Size _size;
        private readonly ResampleDocumentMethod _method;

        public ResampleDocumentCommand(Rectangle area, Size size, ResampleDocumentMethod method)
        {
            _area = area;
            _size = size;
            _method = method;
        }

        internal override AtalaImage Run(AtalaImage image)
        {
            AtalaImage source = image;
            if (!_area.IsEmpty)
                source = new Transforms.CropCommand(_area).Apply(image).Image;
            try
            {
                return Transforms.ResampleCommand.Resample(source, _size,
                    _method == ResampleDocumentMethod.Reduce ? InterpolationMode.HighQualityBilinear : InterpolationMode.HighQualityBicubic);
            }
            finally
            {
                if (source != image)
                    source.Dispose();
            }
        }
    }

    /// <summary>
    /// Makes a black and white image: a pixel is black when it is darker than the mean of the
    /// pixels around it (a window of an eighth of the smaller side) by more than a small margin,
    /// or when it and its surroundings are both dark.
    /// </summary>
    public class DynamicThresholdCommand : ImageCommand
    {
        private const int Margin = 10;

        internal override AtalaImage Run(AtalaImage image)
        {
            int width = image.Width, height = image.Height;
            int[] pixels;
            using (Bitmap argb = Pixels.ToArgb(image.Bitmap))
                pixels = Pixels.ReadArgb(argb);

            var sums = new long[(width + 1) * (height + 1)];
            for (int y = 0; y < height; y++)
            {
                long row = 0;
                for (int x = 0; x < width; x++)
                {
                    row += Pixels.Luminance(pixels[y * width + x]);
                    sums[(y + 1) * (width + 1) + x + 1] = sums[y * (width + 1) + x + 1] + row;
                }
            }

            int half = Math.Max(Math.Min(width, height) / 16, 1);
            var result = new int[pixels.Length];
            for (int y = 0; y < height; y++)
            {
                int top = Math.Max(y - half, 0), bottom = Math.Min(y + half + 1, height);
                for (int x = 0; x < width; x++)
                {
                    int left = Math.Max(x - half, 0), right = Math.Min(x + half + 1, width);
                    long sum = sums[bottom * (width + 1) + right] - sums[top * (width + 1) + right] - sums[bottom * (width + 1) + left] + sums[top * (width + 1) + left];
                    long mean = sum / ((bottom - top) * (right - left));
                    int luminance = Pixels.Luminance(pixels[y * width + x]);
                    bool black = luminance < mean - Margin || (luminance < 128 && mean < 128);
                    result[y * width + x] = black ? unchecked((int)0xFF000000) : -1;
                }
            }

            return Pixels.FromArgb(result, width, height, PixelFormat.Pixel1bppIndexed, image.Resolution);
        }
    }
}
