using System.IO;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// A file of a document (its source file or page images) with its display name and MIME type.
    /// </summary>
    public class DocumentFileData
    {
        public string DisplayName { get; set; }

        public Stream Stream { get; set; }

        public string MimeType { get; set; }

        /// <summary>
        /// The original file name of the source file, when the file is the document's source file.
        /// </summary>
        public string SourceFileName { get; set; }
    }
}
