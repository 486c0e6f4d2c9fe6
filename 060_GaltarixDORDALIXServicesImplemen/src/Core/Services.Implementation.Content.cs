/*
 * Plain data holders for a document (ID, name, note, pages) and its pages (file, ordinal, eDoc
 * flag); PageCount is a separate value, not derived from Pages.
 */
using System.Collections.Generic;

namespace Galtarix.DORDALIX.Services.Implementation.Content
{
    public class ContentDocument
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public List<ContentPage> Pages { get; set; }
        public int PageCount { get; set; }
        public string Note { get; set; }
    }

    public class ContentPage
    {
        public string ID { get; set; }
        public string File { get; set; }
        public bool eDoc { get; set; }
        public int Ordinal { get; set; }
    }
}
