/*
 * A barcode/patchcode profile that bundles an identity, a description, the barcode and patchcode
 * detection settings, and a last-modified date. Initialize runs from the constructor and from
 * OnDeserializing, so the identity and both settings objects are not null even when a stream lacks
 * them. The description starts as an empty string.
 */
#pragma warning disable 618

namespace DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class BarcodePatchcodeProfile
    {
        private DateTime lastModifiedDate;

        public BarcodePatchcodeProfile()
        {
            this.Initialize();
        }

        [DataMember]
        public BarcodePatchcodeProfileIdentity Identity { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public BarcodeDetectionSettings BarcodeDetectionSettings { get; set; }

        [DataMember]
        public PatchcodeDetectionSettings PatchcodeDetectionSettings { get; set; }

        [DataMember]
        public DateTime LastModifiedDate
        {
            get
            {
                return this.lastModifiedDate;
            }
            set
            {
                // DateTime.MinValue, the value of an unset DateTime, is replaced with the current
                // local time, so a stored MinValue is read back as the moment of loading.
                // Initialize does not touch the backing field, so a new profile reports MinValue
                // until this setter runs.
                if (value == DateTime.MinValue)
                {
                    this.lastModifiedDate = DateTime.Now;
                }
                else
                {
                    this.lastModifiedDate = value;
                }
            }
        }

        private void Initialize()
        {
            this.Identity = new BarcodePatchcodeProfileIdentity();
            this.Description = string.Empty;
            this.BarcodeDetectionSettings = new BarcodeDetectionSettings();
            this.PatchcodeDetectionSettings = new PatchcodeDetectionSettings();
        }
        
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
