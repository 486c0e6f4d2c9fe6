/*
 * Serializable summary that groups five profile-summary collections: scan, separation, PDF
 * generation, document conversion and barcode/patchcode. The constructor fills each one with an
 * empty instance, so a freshly built summary has no null lists and callers can add entries at
 * once. Every setter is public, so a caller can still replace any collection or set it to null.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;

namespace DalsaTix.Core.Model.Capture
{
    #region Public classes

    /// <summary>
    /// CaptureProfilesSummary Class
    /// This class represents an object containing collections of basic information about capture profiles, e.g. a scan profiles' ID, name, and short description.
    /// </summary>
    [DataContract]
    public class CaptureProfilesSummary
    {
        /// <summary>
        /// When DataContractSerializer deserializes this type, it does not run this constructor, so
        /// only collections present in the payload get filled.
        /// </summary>
        public CaptureProfilesSummary()
        {
            this.ScanVrsProfilesSummary = new ScanVrsProfileSummaryCollection();
            this.SeparationProfileSummary = new SeparationProfileSummaryCollection();
            this.PdfGenerationProfilesSummary = new PdfGenerationProfileSummaryCollection();
            this.DocumentConversionProfiles = new DocConversionProfileSummaryCollection();
            this.BarcodePatchcodeProfiles = new BarcodePatchcodeProfiles.BarcodePatchcodeProfileSummaryCollection();
        }

        [DataMember]
        public ScanVrsProfileSummaryCollection ScanVrsProfilesSummary { get; set; }

        [DataMember]
        public SeparationProfileSummaryCollection SeparationProfileSummary { get; set; }

        [DataMember]
        public PdfGenerationProfileSummaryCollection PdfGenerationProfilesSummary { get; set; }

        [DataMember]
        public DocConversionProfileSummaryCollection DocumentConversionProfiles { get; set; }

        [DataMember]
        public BarcodePatchcodeProfiles.BarcodePatchcodeProfileSummaryCollection BarcodePatchcodeProfiles { get; set; }
    }
    #endregion Public classes
}
