/*
 * Holds size and presence facts about a document's source file and generated PDF, plus the ids of
 * its page images.
 */
namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    using System.Collections.Generic;

    public class DocumentContentSummary
    {

        public bool IsSourceFileAssigned { get; set; }
        public long SourceFileLength { get; set; }
        public bool IsGeneratedPdfAssigned { get; set; }
        public long GeneratedPdfLength { get; set; }
        public IEnumerable<string> PageImageIdsCollection { get; set; }
    }
}
