using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Activities.CaptureActivities
{
    /// <summary>
    /// Barcode Patchcode Detection Runtime Settings
    /// </summary>
    public class BarcodePatchcodeDetectionRuntimeSettings : ActivitySettings
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public BarcodePatchcodeDetectionRuntimeSettings()
        {
            // Unlike the design-time settings, this holds a full BarcodePatchcodeProfile, not just
            // its identity.
            this.Initialize();
        }

        /// <summary>
        /// Barcode Patchcode Profile
        /// </summary>
        [DataMember]
        public BarcodePatchcodeProfile BarcodePatchcodeProfile { get; set; }

        /// <summary>
        /// Rescan Existing Barcodes
        /// </summary>
        [DataMember]
        public bool RescanExistingBarcodes { get; set; }

        /// <summary>
        /// Reject Documents On Exceptions
        /// if True all document needs process will move document to document exception 
        /// if name begin with DocException 
        /// </summary>
        [DataMember]
        public RejectDocumentsOnExceptionsType RejectDocumentsOnExceptions { get; set; }

        /// <summary>
        /// Initializes variables
        /// </summary>
        private void Initialize()
        {
            // Gives a non-null profile before any data is read, whether built with new or by
            // deserialization.
            BarcodePatchcodeProfile = new BarcodePatchcodeProfile();
        }

        /// <summary>
        /// Initializes the properties needed to allow Serialization/Deserialization
        /// </summary>
        /// <param name="context"><see cref="StreamingContext"/> for the deserialization</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs before members are read, so a profile missing from the data stays a fresh empty
            // one, not null.
            this.Initialize();
        }
    }
}
