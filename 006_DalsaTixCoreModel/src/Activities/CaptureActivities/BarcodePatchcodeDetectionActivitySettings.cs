using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;

namespace DalsaTix.Core.Model.Activities.CaptureActivities
{
    /// <summary>
    /// Barcode Patchcode Detection Activity Settings
    /// </summary>
    [DataContract]
    public class BarcodePatchcodeDetectionActivitySettings : ActivitySettings
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public BarcodePatchcodeDetectionActivitySettings()
        {
            this.Initialize();
        }

        /// <summary>
        /// BarcodePatchcodeProfile
        /// </summary>
        [DataMember]
        public BarcodePatchcodeProfileIdentity BarcodePatchcodeProfile { get; set; }
        /// <summary>
        /// Barcode Patchcode Profile Variable
        /// </summary>
        [DataMember]
        public VariableIdentity BarcodePatchcodeProfileVariable { get; set; }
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
        ///  Intialize the objects and the settings
        /// </summary>
        private void Initialize()
        {
            // Both references start non-null, so Validate's null check on the profile only fails
            // if a caller sets it to null.
            BarcodePatchcodeProfileVariable = new VariableIdentity();
            // Validate reports a profile with an empty Id, so this default still fails validation
            // until a real profile is set.
            BarcodePatchcodeProfile = new BarcodePatchcodeProfileIdentity();
        }

        /// <summary>
        /// Initializes the properties needed to allow Serialization/Deserialization
        /// </summary>
        /// <param name="context"><see cref="StreamingContext"/> for the deserialization</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Without this, a deserialized object whose data lacks these members would have null
            // references.
            this.Initialize();
        }
    }
}
