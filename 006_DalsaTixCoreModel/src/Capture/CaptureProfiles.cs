/*
 * Groups the five kinds of capture profile collection into one data contract object.
 */
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class CaptureProfiles
    {
        /// <summary>
        /// Every collection starts empty rather than null on a new instance. DataContractSerializer
        /// does not run this constructor when deserializing, so a collection missing from the
        /// incoming data stays null there.
        /// </summary>
        public CaptureProfiles()
        {
            ScanVrsProfiles = new ScanVrsProfileCollection();
            SeparationProfiles = new SeparationProfileCollection();
            BarcodePatchcodeProfiles = new BarcodePatchcodeProfileCollection();
            PdfGenerationProfiles = new PdfGenerationProfileCollection();
            DocConversionProfiles = new DocConversionProfileCollection();
        }

        /// <summary>
        /// Each collection has a public setter, so callers can replace a collection or set it to
        /// null after construction.
        /// </summary>
        [DataMember]
        public ScanVrsProfileCollection ScanVrsProfiles
        {
            get;
            set;
        }


        [DataMember]
        public SeparationProfileCollection SeparationProfiles
        {
            get;
            set;
        }

        [DataMember]
        public BarcodePatchcodeProfileCollection BarcodePatchcodeProfiles
        {
            get;
            set;
        }

        [DataMember]
        public PdfGenerationProfileCollection PdfGenerationProfiles
        {
            get;
            set;
        }

        [DataMember]
        public DocConversionProfileCollection DocConversionProfiles
        {
            get;
            set;
        }
    }

}
