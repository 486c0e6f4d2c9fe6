/*
 * Provides image helpers that combine several image files into one multi-page TIFF, or convert an
 * image stream to a format chosen by MIME type. The actual work is delegated to the imaging
 * layer's MultipageFile, ImageManager and Utils.
 */
namespace Galtarix.CEBPM.ThinClient.DocumentServices.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using DataLayer.Imaging;
    using Manager;

    public static class ImageOperations
    {
        // Summary:
        //     Combines multiple tiffs into a single tiff.
        //     The order of entries will be preserved.
        public static void CreateTiffFromImageFiles(ICollection<string> imageFileNames, Stream tiffOutputStream)
        {
            if (imageFileNames == null)
            {
                throw new ArgumentNullException("imageFileNames");
            }
            if (imageFileNames.Count == 0)
            {
                throw new ArgumentException("imageFileNames must not be empty");
            }

            // The list is sized to the file count. The finally block disposes whichever streams
            // were opened, including those opened before a later file failed to open.
            var inputList = new List<FileStream>(imageFileNames.Count);
            try
            {
                inputList.AddRange(
                    from imageFileName in imageFileNames select new FileStream(imageFileName, FileMode.Open, FileAccess.Read, FileShare.Read));

                // The files are combined in the order the collection enumerates them. The caller
                // still owns the output stream and must position or close it.
                MultipageFile.CombineTiffs(tiffOutputStream, from fs in inputList select (Stream) fs);
            }
            finally
            {
                inputList.ForEach(fs => fs.Dispose());
            }
        }

        // Summary:
        //     Reads the specified image and then converts it with the provided settings.
        public static void ConvertImageStream(Stream input, Stream output, string mimeType,
            ICompressionSettings compression)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            // The MIME type is mapped to a repository image format before the input is read.
            RepositoryImageFormat repImageFormat = Utils.ToRepositoryImageFormat(mimeType, true);

            using (ImageFile image = ImageManager.ConstructImageFile(input, false, false))
            {
                // Saves with the default compression settings when no compression is given. The
                // image is disposed afterwards, while both streams stay with the caller.
                image.Save(output, repImageFormat, compression ?? CompressionSettings.Default);
            }
        }
    }
}
