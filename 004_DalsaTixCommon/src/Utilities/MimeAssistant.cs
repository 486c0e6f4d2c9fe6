using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Common.Utilities
{
    /// <summary>
    /// Maps MIME content types to file extensions and back.
    /// </summary>
    public static class MimeAssistant
    {
        /// <summary>
        /// Default extension of the MIME types that documents are stored with; the first one
        /// wins where several types share an extension.
        /// </summary>
        private static readonly KeyValuePair<string, string>[] Extensions =
        {
            new KeyValuePair<string, string>("application/pdf", ".pdf"),
            new KeyValuePair<string, string>("image/tiff", ".tiff"),
            new KeyValuePair<string, string>("image/x-tiff", ".tiff"),
            new KeyValuePair<string, string>("image/jpeg", ".jpg"),
            new KeyValuePair<string, string>("image/pjpeg", ".jpg"),
            new KeyValuePair<string, string>("image/png", ".png"),
            new KeyValuePair<string, string>("image/gif", ".gif"),
            new KeyValuePair<string, string>("image/bmp", ".bmp"),
            new KeyValuePair<string, string>("image/x-windows-bmp", ".bmp"),
            new KeyValuePair<string, string>("text/plain", ".txt"),
            new KeyValuePair<string, string>("text/html", ".html"),
            new KeyValuePair<string, string>("text/xml", ".xml"),
            new KeyValuePair<string, string>("application/xml", ".xml"),
            new KeyValuePair<string, string>("application/json", ".json"),
            new KeyValuePair<string, string>("text/csv", ".csv"),
            new KeyValuePair<string, string>("application/rtf", ".rtf"),
            new KeyValuePair<string, string>("application/msword", ".doc"),
            new KeyValuePair<string, string>("application/vnd.openxmlformats-officedocument.wordprocessingml.document", ".docx"),
            new KeyValuePair<string, string>("application/vnd.ms-excel", ".xls"),
            new KeyValuePair<string, string>("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", ".xlsx"),
            new KeyValuePair<string, string>("application/vnd.ms-powerpoint", ".ppt"),
            new KeyValuePair<string, string>("application/vnd.openxmlformats-officedocument.presentationml.presentation", ".pptx"),
            new KeyValuePair<string, string>("message/rfc822", ".eml"),
            new KeyValuePair<string, string>("application/vnd.ms-outlook", ".msg"),
            new KeyValuePair<string, string>("application/zip", ".zip"),
            new KeyValuePair<string, string>("application/octet-stream", ".bin"),
        };

        /// <summary>
        /// Returns the file extension (with its dot) of a MIME type.
        /// </summary>
        /// <param name="mimeType">Mime content type, parameters such as "; charset=" are ignored.</param>
        /// <returns>The extension, e.g. ".pdf".</returns>
        /// <exception cref="UserException"><see cref="ErrorCode.InvalidMimeType"/> when the type is unknown.</exception>
        public static string GetFileExtension(string mimeType)
        {
            string baseType = (mimeType ?? string.Empty).Split(';')[0].Trim();
            foreach (KeyValuePair<string, string> pair in Extensions)
            {
                if (string.Equals(pair.Key, baseType, StringComparison.OrdinalIgnoreCase))
                {
                    return pair.Value;
                }
            }

            throw ExceptionHandler.CreateUserException(ErrorCode.InvalidMimeType, null, mimeType);
        }

        /// <summary>
        /// Returns the MIME type of a file extension; "application/octet-stream" when it is unknown.
        /// </summary>
        /// <param name="extension">The extension, with or without its dot.</param>
        public static string GetMimeType(string extension)
        {
            string ext = extension ?? string.Empty;
            if (ext.Length > 0 && ext[0] != '.')
            {
                ext = "." + ext;
            }

            KeyValuePair<string, string> known = Extensions.FirstOrDefault(pair => string.Equals(pair.Value, ext, StringComparison.OrdinalIgnoreCase));
            return known.Key ?? MimeMapping.GetMimeMapping("file" + ext);
        }
    }
}
