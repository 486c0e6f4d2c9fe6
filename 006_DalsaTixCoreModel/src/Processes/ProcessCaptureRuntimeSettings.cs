/*
 * Data contract gathering the capture settings a process uses at run time: a classification group,
 * scan profiles with a default, separation and barcode/patchcode profiles, document types, and
 * optional device-specific scan and separation profiles. Initialize sets the defaults and runs
 * both on construction and before deserialization fills members.
 */
namespace DalsaTix.Core.Model.Processes
{
    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
    using DalsaTix.Core.Model.Capture.Scanning;
    using DalsaTix.Core.Model.Capture.Separation;

    [DataContract]
    public class ProcessCaptureRuntimeSettings
    {


        #region Constructors

        public ProcessCaptureRuntimeSettings()
        {
            this.Initialize();
        }

        #endregion Constructors

        #region Public properties

        [DataMember]
        public ClassificationGroupIdentity ClassificationGroup { get; set; }

        [DataMember]
        public ScanVrsProfileCollection ScanVrsProfiles { get; set; }

        [DataMember]
        public SeparationProfile SeparationProfile { get; set; }

        [DataMember]
        public BarcodePatchcodeProfile BarcodePatchcodeProfile { get; set; }

        [DataMember]
        public ScanVrsProfile DefaultScanVrsProfile { get; set; }

        [DataMember]
        public DocumentTypeIdentityCollection DocumentTypes { get; set; }

        /// <summary>
        /// Optional on the wire and not created by Initialize, so this stays null whenever the
        /// payload leaves it out; the same holds for DeviceSeparationProfile.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ScanVrsProfile DeviceScanVrsProfile { get; set; }

        [DataMember(IsRequired = false)]
        public SeparationProfile DeviceSeparationProfile { get; set; }

        #endregion Public properties

        #region Private methods
        /// <summary>
        /// Creates six members so callers can read them without null checks when a payload omits
        /// them; a member present in the payload replaces the instance made here.
        /// </summary>
        private void Initialize()
        {
            this.ClassificationGroup = new ClassificationGroupIdentity();
            this.ScanVrsProfiles = new ScanVrsProfileCollection();
            this.SeparationProfile = new SeparationProfile();
            this.BarcodePatchcodeProfile = new BarcodePatchcodeProfile();
            this.DefaultScanVrsProfile = new ScanVrsProfile();
            this.DocumentTypes = new DocumentTypeIdentityCollection();
        }
        #endregion Private methods
        #region item serialization methods

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion item serialization methods
    }
}
