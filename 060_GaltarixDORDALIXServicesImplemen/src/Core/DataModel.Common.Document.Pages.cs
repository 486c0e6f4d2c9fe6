using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.Common.DataStorage;
using Galtarix.DORDALIX.DataStorage;

namespace Galtarix.DORDALIX.DataModel.Common.Document
{
    /// <summary>
    /// Turns an image by quarter turns (QUADRANT1 a quarter turn clockwise, QUADRANT3 three).
    /// </summary>
    public class ImageRotator
    {
        public enum Rotation
        {
            NONE,
            QUADRANT1,
            QUADRANT2,
            QUADRANT3,
        }

        public void Rotate(Stream input, Stream output, Rotation rotation)
        {
            using (var image = new Bitmap(input))
            {
                var format = image.RawFormat.Equals(ImageFormat.Jpeg) ? ImageFormat.Jpeg : image.RawFormat.Equals(ImageFormat.Tiff) ? ImageFormat.Tiff : ImageFormat.Png;
                image.RotateFlip(rotation == Rotation.QUADRANT1 ? RotateFlipType.Rotate90FlipNone
                    : rotation == Rotation.QUADRANT2 ? RotateFlipType.Rotate180FlipNone
                    : rotation == Rotation.QUADRANT3 ? RotateFlipType.Rotate270FlipNone
                    : RotateFlipType.RotateNoneFlipNone);
                image.Save(output, format);
            }
        }
    }

    /// <summary>
    /// Makes the pages of a stored file and their preview and thumbnail images.
    /// </summary>
    public class PageCreator
    {
        private static readonly string[] ImageExtensions = { ".tif", ".tiff", ".jpg", ".jpeg", ".png", ".bmp", ".gif" };

        /// <summary>
        /// Whether the page holds an electronic document (a file that is not an image).
        /// </summary>
        public static bool IsPageEDoc(Page page)
        {
            var file = page == null ? null : page.OriginalFile;
            return !string.IsNullOrEmpty(file) && !ImageExtensions.Contains(Path.GetExtension(file), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Stores a new page of the collection for the stored file, at the ordinal given, with
        /// its preview and thumbnail images when asked for (the file is then also the processed
        /// file).
        /// </summary>
        public IEnumerable<Page> CreatePages(PageCollection pageCollection, bool isProcessed, string storedFile, bool createImages, int ordinal)
        {
            var pageDao = DAOClassFactory.DefaultClassFactory.GetPageDAO();
            var page = pageDao.CreateNewModelObject();
            page.Document = pageCollection;
            page.Ordinal = ordinal;
            page.OriginalFile = storedFile;
            if (isProcessed || createImages)
            {
                page.ProcessedFile = storedFile;
            }
            var pages = new List<Page> { page };
            if (createImages)
            {
                PreviewAndThumbnailImages(pages, BlobStoreFactory.CreateBlobStore());
            }
            pageDao.Insert(page);
            if (pageCollection.Pages != null)
            {
                pageCollection.Pages.Add(page);
            }
            return pages;
        }

        /// <summary>
        /// Makes the preview (1024 pixels) and thumbnail (170 pixels) images of the image pages
        /// from their processed (else original) file.
        /// </summary>
        public void PreviewAndThumbnailImages(IEnumerable<Page> pages, IBlobStore blobStore)
        {
            var resizer = new ImageResizer();
            foreach (var page in pages.Where(p => !IsPageEDoc(p)))
            {
                var source = string.IsNullOrEmpty(page.ProcessedFile) ? page.OriginalFile : page.ProcessedFile;
                page.PreviewFile = Resize(blobStore, resizer, source, ".preview", 0);
                page.ThumbnailFile = Resize(blobStore, resizer, source, ".thumb", 170);
            }
        }

        private static string Resize(IBlobStore blobStore, ImageResizer resizer, string source, string suffix, int size)
        {
            using (var input = blobStore.ReadBlob(source))
            using (var output = blobStore.StoreBlob(input.BlobIdentifier.Location, input.BlobIdentifier.ResourceIdentifier + suffix + ".png"))
            {
                resizer.CreateThumbnail(input.Stream, output.Stream, size, size);
                return output.BlobIdentifier.BlobIdentifier;
            }
        }
    }
}
