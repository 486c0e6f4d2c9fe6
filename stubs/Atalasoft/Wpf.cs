// Stand-in for Atalasoft.Imaging.Wpf (see AtalaImage.cs): a WPF bitmap turned into an image.
// WPF is there only on Windows.
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Atalasoft.Imaging.Wpf
{
    public static class WpfConverter
    {
        public static AtalaImage BitmapSourceToAtalaImage(BitmapSource source)
        {
            var converted = new FormatConvertedBitmap(source, PixelFormats.Bgra32, null, 0);
            using (var bitmap = new Bitmap(converted.PixelWidth, converted.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.WriteOnly, bitmap.PixelFormat);
                try
                {
                    converted.CopyPixels(System.Windows.Int32Rect.Empty, data.Scan0, data.Stride * data.Height, data.Stride);
                }
                finally
                {
                    bitmap.UnlockBits(data);
                }

                bitmap.SetResolution((float)source.DpiX, (float)source.DpiY);
                return AtalaImage.FromBitmap(bitmap);
            }
        }
    }
}
