/*
 * Writes a two-page white TIFF and an annotation file with one layer per page into a new temporary
 * folder. Page one's layer holds a text note and page two's is empty. It then burns the
 * annotations through the service and reopens each page of the returned file to sample its pixels.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Atalasoft.Annotate;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;
using DalsaTix.Core.Services;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>007's DocumentViewerService on a document's TIFF and the folder of its annotation file (NAME.xmp), as the viewer hands them.</summary>
    public sealed class DocumentViewerTests
    {
        [Fact]
        public void ANoteReadFromTheAnnotationFileIsBurnedOnItsPageAndAPageWithoutNotesStaysUnchanged()
        {
            // A fresh folder named by a new GUID keeps the document and annotation file apart from
            // any other run.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            string document = Path.Combine(folder, "Invoice.tif");
            using (var stream = File.Create(document))
            {
                // Two 200 by 100 white pages, one for each annotation layer.
                new TiffEncoder().Save(stream, new ImageCollection(new[] { AtalaImage.FromBitmap(White()), AtalaImage.FromBitmap(White()) }), null);
            }

            // The web viewer's text note "Paid" on page 1 (019 WebDocViewerHandler.ConvertText: yellow fill, black outline and text); page 2 has none.
            var notes = new LayerData();
            notes.Items.Add(new TextData { Location = new PointF(10, 10), Size = new SizeF(100, 40), Text = "Paid", Font = new AnnotationFont { Name = "Arial", Size = 20 }, FontBrush = new AnnotationBrush(Color.Black), Fill = new AnnotationBrush(Color.Yellow), Outline = new AnnotationPen(Color.Black, 1) });
            using (var stream = File.Create(Path.Combine(folder, "Invoice.xmp")))
            {
                // Layers are written in page order, so the note lands on page 1 and the empty
                // layer on page 2.
                new XmpFormatter().Serialize(stream, new[] { notes, new LayerData() });
            }

            // The return value is the path of the burnt file, which is read back by page index.
            string burnt = new DocumentViewerService().BurnAnnotations(null, document, folder);

            Bitmap page1 = new AtalaImage(new MemoryStream(File.ReadAllBytes(burnt)), 0, null).ToBitmap(), page2 = new AtalaImage(new MemoryStream(File.ReadAllBytes(burnt)), 1, null).ToBitmap();
            // The note spans 10 to 110 across and 10 to 50 down: (12, 12) lies inside its fill,
            // and (10, 30) lies on its left outline.
            Assert.Equal(Color.Yellow.ToArgb(), page1.GetPixel(12, 12).ToArgb());
            Assert.Equal(Color.Black.ToArgb(), page1.GetPixel(10, 30).ToArgb());
            // The sampled area 12..107 by 12..47 lies inside the outline, so any non-yellow pixel
            // there comes from the text.
            Assert.Contains(Pixels(page1, 12, 12, 108, 48), c => c != Color.Yellow.ToArgb()); // the text in the box
            // Every one of page 2's 20,000 pixels must still be white.
            Assert.All(Pixels(page2, 0, 0, 200, 100), c => Assert.Equal(Color.White.ToArgb(), c));
        }

        private static Bitmap White()
        {
            // 200 by 100 matches the coordinates the pixel checks sample.
            var bitmap = new Bitmap(200, 100);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
            }

            return bitmap;
        }

        /// <summary>
        /// Right and bottom are exclusive, and x is the outer loop: (0, 0, 200, 100) yields 200 ×
        /// 100 = 20,000 values.
        /// </summary>
        private static int[] Pixels(Bitmap page, int left, int top, int right, int bottom) => Enumerable.Range(left, right - left).SelectMany(x => Enumerable.Range(top, bottom - top).Select(y => page.GetPixel(x, y).ToArgb())).ToArray();
    }
}
