/*
 * Groups the paragraph lists of one section under integer keys, with SectionId identifying the
 * section. The dictionary starts empty.
 */
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    public class DocumentSection
    {
        public int SectionId { get; set; }

        public Dictionary<int, DocumentParagraphs> Paragraphs { get; set; }
        public DocumentSection()
        {
            Paragraphs = new Dictionary<int, DocumentParagraphs>();
        }
    }
}
