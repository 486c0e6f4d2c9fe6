/*
 * Metadata text for the built PDF; null or empty fields leave the document's own values untouched.
 */
namespace Galtarix.CEBPM.PdfCreator
{
    public class DocumentInfo
    {
        public string Author { get; set; }

        public string Creator { get; set; }

        public string Keywords { get; set; }

        public string Producer { get; set; }

        public string Subject { get; set; }

        public string Title { get; set; }
    }
}
