using System;
using System.Collections.Generic;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Imaging;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// A content type known to the repository, with the file extension and image format it stands for.
    /// </summary>
    public sealed class MimeType
    {
        public static readonly MimeType Unknown = new MimeType("application/octet-stream", ".bin", RepositoryImageFormat.Unknown);
        public static readonly MimeType Tiff = new MimeType("image/tiff", ".tif", RepositoryImageFormat.Tiff);
        public static readonly MimeType Png = new MimeType("image/png", ".png", RepositoryImageFormat.Png);
        public static readonly MimeType Jpeg = new MimeType("image/jpeg", ".jpg", RepositoryImageFormat.Jpeg);
        public static readonly MimeType Bmp = new MimeType("image/bmp", ".bmp", RepositoryImageFormat.Bmp);
        public static readonly MimeType Gif = new MimeType("image/gif", ".gif", RepositoryImageFormat.Gif);
        public static readonly MimeType Pdf = new MimeType("application/pdf", ".pdf", RepositoryImageFormat.Unknown);
        public static readonly MimeType Text = new MimeType("text/plain", ".txt", RepositoryImageFormat.Unknown);

        private static readonly MimeType[] All = { Tiff, Png, Jpeg, Bmp, Gif, Pdf, Text, Unknown };

        private static readonly IDictionary<string, MimeType> ExtensionAliases = new Dictionary<string, MimeType>(StringComparer.OrdinalIgnoreCase)
        {
            { ".tiff", Tiff },
            { ".jpeg", Jpeg }
        };

        private MimeType(string contentType, string fileExtension, RepositoryImageFormat imageFormat)
        {
            ContentType = contentType;
            FileExtension = fileExtension;
            ImageFormat = imageFormat;
        }

        /// <summary>Gets the content type, e.g. image/tiff.</summary>
        public string ContentType { get; private set; }

        /// <summary>Gets the file extension with its dot, e.g. .tif.</summary>
        public string FileExtension { get; private set; }

        /// <summary>Gets the image format, Unknown for content that is not an image.</summary>
        public RepositoryImageFormat ImageFormat { get; private set; }

        /// <summary>Finds the mime type of a content type; <see cref="Unknown"/> when it is not known.</summary>
        public static MimeType FromContentType(string contentType)
        {
            return All.FirstOrDefault(m => string.Equals(m.ContentType, contentType, StringComparison.OrdinalIgnoreCase)) ?? Unknown;
        }

        /// <summary>Finds the mime type of a file extension, with or without its dot; <see cref="Unknown"/> when it is not known.</summary>
        public static MimeType FromFileExtension(string fileExtension)
        {
            if (string.IsNullOrEmpty(fileExtension))
            {
                return Unknown;
            }

            string extension = fileExtension.StartsWith(".", StringComparison.Ordinal) ? fileExtension : "." + fileExtension;
            MimeType alias;
            return ExtensionAliases.TryGetValue(extension, out alias)
                ? alias
                : All.FirstOrDefault(m => string.Equals(m.FileExtension, extension, StringComparison.OrdinalIgnoreCase)) ?? Unknown;
        }

        /// <summary>Finds the mime type of an image format; <see cref="Unknown"/> when it is not known.</summary>
        public static MimeType FromImageFormat(RepositoryImageFormat imageFormat)
        {
            return All.FirstOrDefault(m => m.ImageFormat == imageFormat && imageFormat != RepositoryImageFormat.Unknown) ?? Unknown;
        }

        public override string ToString()
        {
            return ContentType;
        }
    }
}
