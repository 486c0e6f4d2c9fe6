/*
 * Carries a serializable enabled flag and FormFactor orientation for a barcode guiding line,
 * running one setup routine on construction and before deserialization.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms.Controls.MobileCaptureControls
{
    [DataContract]
    public class BarcodeGuidingLineSettings
    {
        public BarcodeGuidingLineSettings()
        {
            Initialize();
        }

        private void Initialize()
        {
        }
        /// <summary>
        /// Data contract deserialization skips constructors, so this hook runs Initialize before
        /// the data members are set.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        [DataMember]
        public bool Enabled { get; set; }

        [DataMember]
        public FormFactor Orientation { get; set; }
    }

}
