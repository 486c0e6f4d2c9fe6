/*
 * Describes a form control for capturing barcodes on mobile, holding guiding-line settings, a
 * barcode type, a list of accepted barcode types and a mapped item for the captured value. Both
 * constructors and deserialization run Initialize, so the list of types starts empty rather than
 * null. CreateEvents adds a barcode-captured event after those the base supplies.
 */
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls.MobileCaptureControls
{
    [DataContract]
    public class MobileCaptureBarcodeControl: FormControl
    {
        #region Constructor
        public MobileCaptureBarcodeControl() : base()
        {
            this.Initialize();
        }

        public MobileCaptureBarcodeControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.MobileCaptureBarcodeControl)
        {
            this.Initialize();
        }
        #endregion

        #region Public Properties
        [DataMember]
        public BarcodeGuidingLineSettings GuidingLineSettings { get; set; }

        [DataMember]
        public CaptureBarcodeType BarcodeType { get; set; }

        [DataMember]
        public BarcodeTypeCollection MobileBarcodeTypes { get; set; }

        #endregion
        #region Public Methods
        
        public override void CreateEvents()
        {
            // Base events are added first, so the barcode-captured event follows them in
            // FormControlEvents.
            base.CreateEvents();

            FormEvent formEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnBarcodeCaptured
            };

            this.FormControlEvents.Add(formEvent);

        }

        #endregion

        #region  Public Properties 

        [DataMember]
        public MappedItem BarcodeValue { get; set; }

        #endregion
        #region Protected Members
        /// <summary>
        /// Replaces MobileBarcodeTypes with a new empty collection, so calling it after types were
        /// added discards them; GuidingLineSettings is left as is.
        /// </summary>
        protected void Initialize()
        {
            this.MobileBarcodeTypes = new BarcodeTypeCollection();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Method to Initialize variables during de-serialization.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs before members are read because the serializer skips constructors; a serialized
            // MobileBarcodeTypes then overwrites the empty list.
            this.Initialize();
        }

        #endregion
    }
}
