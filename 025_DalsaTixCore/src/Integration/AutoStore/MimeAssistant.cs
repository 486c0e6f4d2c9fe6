using Galtarix.CEBPM.DataLayer.Api;

namespace DalsaTix.Core.Integration.AutoStore
{
    /// <summary>
    /// Maps MIME types to file extensions.
    /// </summary>
    internal static class MimeAssistant
    {
        /// <summary>
        /// Returns the file extension (with its dot) of a MIME type; unknown types give ".bin".
        /// </summary>
        public static string GetFileExtension(string mimeType)
        {
            return MimeType.FromContentType(mimeType).FileExtension;
        }
    }
}
