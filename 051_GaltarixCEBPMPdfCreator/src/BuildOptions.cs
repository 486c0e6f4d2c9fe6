/*
 * Holds settings for building a PDF: target version, PDF/A level, document info, embedded file
 * paths and image compression. The constructor defaults to no version or PDF/A conversion.
 */
namespace Galtarix.CEBPM.PdfCreator
{
    using System.Collections.Generic;

    public class BuildOptions
    {
        public BuildOptions()
        {
            this.Version = PdfVersion.Default;
            this.Compliance = PdfACompliance.None;
            this.ImageCompressionOptions = new ImageCompressionOptions();
        }

        public PdfVersion Version { get; set; }

        public PdfACompliance Compliance { get; set; }

        public bool AutoTag { get; set; }

        public DocumentInfo Info { get; set; }

        public List<string> EmbeddedFiles { get; set; }

        public ImageCompressionOptions ImageCompressionOptions { get; set; }
    }
}
