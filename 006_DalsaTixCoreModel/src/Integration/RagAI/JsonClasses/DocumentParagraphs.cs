/*
 * Holds a list of Paragraph objects, started empty, which DocumentSection groups under integer
 * keys.
 */
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    public class DocumentParagraphs
    {
        public List<Paragraph> Paragraphs { get; set; }
        public DocumentParagraphs()
        {
            Paragraphs = new List<Paragraph>();
        }
    }
}
