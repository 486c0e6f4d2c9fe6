/*
 * Options for preparing PDFs; a new instance extracts text for user-placed signatures unless
 * TextExtractionMode is changed.
 */
using Galtarix.CEBPM.ProcessingService.Interfaces;

namespace Galtarix.CEBPM.CPUServer.Core.Settings
{
    public class PdfPreparationSettings
    {
        public PdfPreparationSettings()
        {
            TextExtractionMode = PdfTextExtractionMode.TextForUserPlacedSignatures;
        }

        public PdfTextExtractionMode TextExtractionMode { get; set; }
    }
}
