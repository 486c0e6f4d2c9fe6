/*
 * Tests the imaging library: rotation, binarization, Group 4 TIFF output and reading image info
 * from a stream header. It also covers combining TIFF and PNG streams into one multipage file,
 * splitting a file into one stream per page, resizing with the aspect ratio kept or pixels
 * squared, and masking areas. MakePage builds the shared test page. The ImageFile it returns is
 * used after its source Bitmap has been disposed. Every stream is rewound before each read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Galtarix.CEBPM.DataLayer.Imaging;
using Xunit;

namespace Tests.Imaging
{
    public class ImagingTests
    {
        /// <summary>A 200 x 100 white page at 200 dpi with a black box at the left.</summary>
        private static ImageFile MakePage()
        {
            using (var bitmap = new Bitmap(200, 100))
            {
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                    // The black box spans x 10 to 50 and y 10 to 90 on the 200 x 100 page.
                    graphics.FillRectangle(Brushes.Black, 10, 10, 40, 80);
                }

                // 200 dpi on both axes, which the later info read expects as the horizontal
                // resolution.
                bitmap.SetResolution(200, 200);
                return new ImageFile(bitmap);
            }
        }

        [Fact]
        public void RotatesBinarizesAndWritesGroup4Tiff()
        {
            using (ImageFile page = MakePage())
            using (ImageFile turned = page.Rotate(ImageRotation.Right90))
            using (ImageFile binary = turned.ToBinary())
            {
                // A quarter turn swaps the dimensions, so 200 x 100 becomes 100 x 200, and
                // binarizing brings the depth down to 1 bit.
                Assert.Equal(new Size(100, 200), turned.Size);
                Assert.Equal(1, binary.ColorDepth);

                var tiff = new MemoryStream();
                // Group 4 is set on the TIFF settings, and GetTiffCompression reads it back from
                // page index 0.
                binary.Save(tiff, RepositoryImageFormat.Tiff, CompressionSettings.Tiff.WithCompression(TiffCompression.Group4));
                tiff.Position = 0;
                Assert.Equal(TiffCompression.Group4, MultipageFile.GetTiffCompression(tiff, 0));

                tiff.Position = 0;
                // GetImageInfo reads format, size, depth and resolution from the stream, and the
                // 200 dpi survived rotation, binarization and saving.
                ImageInfo info = ImageFile.GetImageInfo(tiff);
                Assert.Equal(RepositoryImageFormat.Tiff, info.ImageFormat);
                Assert.Equal(new Size(100, 200), info.Size);
                Assert.Equal(1, info.ColorDepth);
                Assert.Equal(200, info.HorizontalResolution);

                tiff.Position = 0;
                using (var reread = new ImageFile(tiff))
                using (Bitmap bitmap = reread.ToBitmap())
                {
                    // turned right, the box at the left of the page is at the top
                    Assert.True(bitmap.GetPixel(50, 30).GetBrightness() < 0.5f);
                    Assert.True(bitmap.GetPixel(50, 150).GetBrightness() > 0.5f);
                }
            }
        }

        [Fact]
        public void CombinesSplitsAndResizesPages()
        {
            var first = new MemoryStream();
            var second = new MemoryStream();
            using (ImageFile page = MakePage())
            {
                page.Save(first, RepositoryImageFormat.Tiff);
                page.Save(second, RepositoryImageFormat.Png);
            }

            var combined = new MemoryStream();
            // One TIFF and one PNG stream combine into a two-page file, as the page count shows.
            MultipageFile.CombineTiffs(combined, new Stream[] { first, second });
            combined.Position = 0;
            using (var file = new MultipageFile(combined))
            {
                Assert.Equal(2, file.Pages.Count);
                // Fitting the 200 x 100 page into a 50 x 50 box keeps its 2:1 ratio, giving 50 x
                // 25.
                using (ImageFile small = file.Pages[1].Resize(new Size(50, 50)))
                    Assert.Equal(new Size(50, 25), small.Size);

                var parts = new List<long>();
                // Split calls the callback once per page with that page's stream.
                file.Split(RepositoryImageFormat.Tiff, stream => parts.Add(stream.Length));
                Assert.Equal(2, parts.Count);
            }
        }

        [Fact]
        public void ResizingToAnEmptySizeSquaresThePixels()
        {
            using (var bitmap = new Bitmap(200, 100))
            {
                // 200 dpi across but 100 dpi down, so a resize to Size.Empty stretches the height
                // by 200/100 and turns 200 x 100 into 200 x 200.
                bitmap.SetResolution(200, 100);
                using (var page = new ImageFile(bitmap))
                using (ImageFile squared = page.Resize(Size.Empty))
                    Assert.Equal(new Size(200, 200), squared.Size);
            }
        }

        [Fact]
        public void SplitGivesTheAddedPagesToo()
        {
            var tiff = new MemoryStream();
            using (ImageFile page = MakePage())
                page.Save(tiff, RepositoryImageFormat.Tiff);

            var parts = new List<long>();
            using (var file = new MultipageFile(tiff))
            {
                // The one-page file plus the same stream added again splits into two parts, and
                // the empty file plus one added page gives one more, for the three asserted.
                file.Add(tiff);
                file.Split(RepositoryImageFormat.Tiff, stream => parts.Add(stream.Length));
            }

            using (var file = new MultipageFile())
            {
                file.Add(tiff);
                file.Split(RepositoryImageFormat.Tiff, stream => parts.Add(stream.Length));
            }

            Assert.Equal(3, parts.Count);
        }

        [Fact]
        public void MasksAreasInsideTheImageOnly()
        {
            using (ImageFile page = MakePage())
            {
                // The area lies inside the 200 x 100 page and covers pixel (120, 40), which comes
                // out exactly red.
                using (ImageFile masked = page.MaskImage(new[] { new MaskArea(100, 20, 50, 50, Color.Red) }))
                using (Bitmap bitmap = masked.ToBitmap())
                    Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(120, 40).ToArgb());

                // Starting at x 180 with width 50, this area would end at 230, past the 200-pixel
                // width, and is refused with ArgumentException.
                Assert.Throws<ArgumentException>(() => page.MaskImage(new[] { new MaskArea(180, 20, 50, 50, Color.Red) }));
            }
        }
    }
}
