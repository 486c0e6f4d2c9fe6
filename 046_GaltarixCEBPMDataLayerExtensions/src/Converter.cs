using System;
using System.Collections.Generic;
using System.IO;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions.Convert;

namespace Galtarix.CEBPM.DataLayer.Extensions
{
    /// <summary>
    /// Writes a document to the files the extraction engine reads (an .xfd folder file with the
    /// .xdc document file and the page binaries) and reads the engine's results back.
    /// </summary>
    public static class Converter
    {
        /// <summary>
        /// The write time given to the files written or read here; a file with another time was
        /// changed by the engine since.
        /// </summary>
        internal static readonly DateTime MinDateTime = new DateTime(1980, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Writes the document, wrapped in a folder of its own, to the given directory; the task
        /// values are written as input variables of that folder.
        /// </summary>
        public static void SaveToDisk(this IDocument document, string path, ConvertOptions options, Dictionary<string, string> taskContext)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (!Directory.Exists(path))
            {
                throw new ConversionException(string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.Resources.Folder_Folder_Path__0__does_not_exist_, path));
            }

            new XFolder(new SingleDocumentFolder(document, taskContext), null, options).Save(path);
        }

        /// <summary>
        /// Reads the results the engine wrote for the document in the given directory into the document.
        /// </summary>
        public static void LoadFromDisk(this IDocument document, string path, IConverterCallback callback)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            new XFolder(new SingleDocumentFolder(document, null), callback, ConvertOptions.None).Load(path);
        }

        /// <summary>
        /// Gets the file type name the extraction engine uses for a content type: the upper-case
        /// file extension, e.g. TIF for image/tiff.
        /// </summary>
        public static string ConvertMimeTypeToKtt(string mimeType)
        {
            return MimeType.FromContentType(mimeType).FileExtension.TrimStart('.').ToUpperInvariant();
        }
    }
}
