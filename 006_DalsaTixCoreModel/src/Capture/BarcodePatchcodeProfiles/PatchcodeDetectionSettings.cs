/*
 * The patchcode counterpart of the barcode detection settings: types to detect, types to delete,
 * the action on a page where a patchcode is found, and a detection switch. Initialize runs from
 * the constructor and from OnDeserializing and defaults to detection on, keep page, and two empty
 * type collections, the delete list included.
 */
#pragma warning disable 618

namespace DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles
{
    using System.Runtime.Serialization;
    using Enumerations;

    [DataContract]
    public class PatchcodeDetectionSettings
    {
        public PatchcodeDetectionSettings()
        {
            this.Initialize();
        }

        [DataMember]
        public BarcodeTypeCollection DeletePatchcodeTypes { get; set; }

        [DataMember]
        public BarcodeTypeCollection PatchcodeTypes { get; set; }

        [DataMember]
        public CapturePatchcodeWhenFound WhenPatchcodeFound { get; set; }

        [DataMember]
        public bool PatchcodeDetection { get; set; }

        private void Initialize()
        {
            this.PatchcodeDetection = true;
            this.PatchcodeTypes = new BarcodeTypeCollection();
            this.WhenPatchcodeFound = CapturePatchcodeWhenFound.KeepPage;
            this.DeletePatchcodeTypes = new BarcodeTypeCollection();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
