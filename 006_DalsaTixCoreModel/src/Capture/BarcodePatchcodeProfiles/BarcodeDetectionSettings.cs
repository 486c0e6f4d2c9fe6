/*
 * Settings for barcode detection during capture: which barcode types to look for and which to
 * delete, what to do with a page where one is found, duplicate deletion, and a value start text
 * with a flag saying whether it is a regular expression. Initialize fills the defaults from both
 * the constructor and OnDeserializing. Members missing from a stored object therefore come back as
 * detection on, checksum off, keep page, no duplicate deletion, empty start text and empty type
 * collections.
 */
#pragma warning disable 618

namespace DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles
{
    using System.Runtime.Serialization;
    using Enumerations;

    [DataContract]
    public class BarcodeDetectionSettings
    {
        public BarcodeDetectionSettings()
        {
            this.Initialize();
        }

        [DataMember]
        public BarcodeTypeCollection BarcodeTypes { get; set; }

        [DataMember]
        public BarcodeTypeCollection DeleteBarcodeTypes { get; set; }

        [DataMember]
        public CaptureBarcodeWhenFound WhenBarcodeFound { get; set; }

        [DataMember]
        public bool BarcodeDetection { get; set; }

        [DataMember]
        public CaptureDuplicateBarcodeDelete DeleteDuplicateBarcodes { get; set; }

        [DataMember]
        public string ValueStartText { get; set; }

        [DataMember]
        public bool ValueStartTextUsesRegularExpression { get; set; }

        [DataMember]
        public bool BarcodeChecksum { get; set; }

        private void Initialize()
        {
            this.BarcodeDetection = true;
            this.BarcodeTypes = new BarcodeTypeCollection();
            this.BarcodeChecksum = false;
            this.WhenBarcodeFound = CaptureBarcodeWhenFound.KeepPage;
            this.ValueStartText = string.Empty;
            this.ValueStartTextUsesRegularExpression = false;
            this.DeleteDuplicateBarcodes = CaptureDuplicateBarcodeDelete.Never;
            this.DeleteBarcodeTypes = new BarcodeTypeCollection();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
