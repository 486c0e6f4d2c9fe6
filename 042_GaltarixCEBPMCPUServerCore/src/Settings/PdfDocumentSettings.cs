/*
 * Groups the six PDF document property mappings (title, subject, author, keywords, application,
 * producer) into one object whose values are set once in the constructor and cannot be changed
 * afterwards.
 */
namespace Galtarix.CEBPM.CPUServer.Core.Settings
{
    public class PdfDocumentSettings
    {
        /// <summary>
        /// Arguments are stored as given with no null check, so any mapping may be null.
        /// </summary>
        public PdfDocumentSettings(PdfPropertyMapping title, PdfPropertyMapping subject, PdfPropertyMapping author, PdfPropertyMapping keywords, PdfPropertyMapping application, PdfPropertyMapping producer)
        {
            Title = title;
            Subject = subject;
            Author = author;
            Keywords = keywords;
            Application = application;
            Producer = producer;
        }

        public PdfPropertyMapping Title { get; private set; }

        public PdfPropertyMapping Subject { get; private set; }

        public PdfPropertyMapping Author { get; private set; }

        public PdfPropertyMapping Keywords { get; private set; }

        public PdfPropertyMapping Application { get; private set; }

        public PdfPropertyMapping Producer { get; private set; }
    }
}
