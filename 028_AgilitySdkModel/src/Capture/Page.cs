namespace Agility.Sdk.Model.Capture
{
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Page information.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "Page")]
    public class Page : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Page>
    {

        /// <summary>
        /// Gets or sets the identifier of the page.
        /// </summary>
        [DataMember(Name="Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the annotations.
        /// </summary>
        [DataMember(Name = "Annotations", Order = 2, IsRequired = false)]
        public CaptureAnnotationCollection Annotations { get; set; }

        /// <summary>
        /// Gets or sets the barcodes.
        /// </summary>
        [DataMember(Name = "Barcodes", Order = 3, IsRequired = false)]
        public BarcodeCollection Barcodes { get; set; }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        [DataMember(Name="FileName", Order = 4, IsRequired = false)]
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the page is the front side of a batch.
        /// </summary>
        [DataMember(Name = "Front", Order = 5, IsRequired = false)]
        public bool Front { get; set; }

        /// <summary>
        /// Gets or sets the horizontal resolution of the page.
        /// </summary>
        [DataMember(Name = "HorizontalResolution", Order = 6, IsRequired = false)]
        public float HorizontalResolution { get; set; }

        /// <summary>
        /// Gets or sets the image id of the page.
        /// </summary>
        [DataMember(Name = "ImageId", Order = 7, IsRequired = false)]
        public string ImageId { get; set; }

        /// <summary>
        /// Gets or sets the imprinted text.
        /// </summary>
        [DataMember(Name = "ImprintedText", Order = 8, IsRequired = false)]
        public string ImprintedText { get; set; }

        /// <summary>
        /// Gets or sets the mime type of the image.
        /// </summary>
        [DataMember(Name = "MimeType", Order = 9, IsRequired = false)]
        public string MimeType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the page is rejected.
        /// </summary>
        [DataMember(Name = "Rejected", Order = 10, IsRequired = false)]
        public bool Rejected { get; set; }

        /// <summary>
        /// Gets or sets the reject note for the page.
        /// </summary>
        [DataMember(Name = "RejectionNote", Order = 11, IsRequired = false)]
        public string RejectionNote { get; set; }

        /// <summary>
        /// Gets or sets the rotation type of the page.
        /// </summary>
        [DataMember(Name = "RotationType", Order = 12, IsRequired = false)]
        public short RotationType { get; set; }

        /// <summary>
        /// Gets or sets the SheetId identifier of the page. 
        /// </summary>
        [DataMember(Name="SheetId", Order = 13, IsRequired = false)]
        public string SheetId { get; set; }

        /// <summary>
        /// Gets or sets the size of the page.
        /// </summary>
        [DataMember(Name = "Size", Order = 14, IsRequired = false)]
        public Size Size { get; set; }

        /// <summary>
        /// Gets or sets the vertical resolution of the page.
        /// </summary>
        [DataMember(Name = "VerticalResolution", Order = 15, IsRequired = false)]
        public float VerticalResolution { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the page has been processed by the Virtual ReScan Classifier.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "Re",
            Justification = "As in SDK doc")]
        [SuppressMessage(
            "Microsoft.Naming",
            "CA1702:CompoundWordsShouldBeCasedCorrectly",
            MessageId = "ReScan",
            Justification = "As in SDK doc")]
        [DataMember(Name = "VirtualReScanProcessed", Order = 16, IsRequired = false)]
        public bool VirtualReScanProcessed { get; set; }

        /// <summary>
        /// Gets or sets the CapturedWords.
        /// </summary>
        [DataMember(Name = "Words", Order = 17, IsRequired = false)]
        public WordCollection Words { get; set; }

        /// <summary>
        /// Gets or sets the patch code type of the page.
        /// </summary>
        [DataMember(Name = "PatchCode", Order = 18, IsRequired = false)]
        public short PatchCode { get; set; }

        /// <summary>
        /// Gets or sets the KeyValuePredictions.
        /// </summary>
        [DataMember(Name = "KeyValuePredictions", Order = 19, IsRequired = false)]
        public KeyValuePredictionCollection KeyValuePredictions { get; set; }

        #region Implementation of IExtensibleDataObject


        /// <summary>
        /// Gets or sets the Serializable extension data object, used for version negotiation
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        /// <summary>
        /// Builds a new core page from this one. Scalar members are copied directly. Annotations,
        /// Barcodes and Words are converted after the core instance exists, because their items go
        /// into the collections that instance exposes. KeyValuePredictions get a new core collection.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Page ConvertToCoreModel()
        {
            // Size is a System.Drawing.Size struct, so the core page gets its own copy. The string
            // members refer to the same string instances.
            var coreModelInstance = new DalsaTix.Core.Model.Capture.Page
            {
                Id = this.Id,
                FileName = this.FileName,
                Front = this.Front,
                HorizontalResolution = this.HorizontalResolution,
                ImageId = this.ImageId,
                ImprintedText = this.ImprintedText,
                MimeType = this.MimeType,
                Rejected = this.Rejected,
                RejectionNote = this.RejectionNote,
                RotationType = this.RotationType,
                SheetId = this.SheetId,
                Size = this.Size,
                VerticalResolution = this.VerticalResolution,
                VirtualReScanProcessed = this.VirtualReScanProcessed,
                PatchCode = (CapturePatchCodeType)this.PatchCode,
            };

            // Items are converted into the collection the new core page already exposes, not into
            // a collection created here.
            this.Annotations.ConvertCollectionToCoreModel(coreModelInstance.Annotations);

            this.Barcodes.ConvertCollectionToCoreModel(coreModelInstance.Barcodes);

            this.Words.ConvertCollectionToCoreModel(coreModelInstance.Words);

            if (this.KeyValuePredictions != null)
            {
                coreModelInstance.KeyValuePredictions = this.KeyValuePredictions.ConvertToCoreModel<DalsaTix.Core.Model.Capture.KeyValuePredictionCollection>();
            }

            return coreModelInstance;
        }

        /// <summary>
        /// Fills this page from a core page and overwrites every scalar member. A null argument is
        /// rejected by the validator before anything changes.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Page coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;

            // A collection is replaced only when the core side has one. A null core collection
            // leaves the current SDK collection in place, so on a reused instance an earlier
            // collection survives.
            if (coreModelObject.Annotations != null)
            {
                // A fresh collection is created each time, so items from an earlier conversion are
                // never mixed with the new ones.
                this.Annotations = new CaptureAnnotationCollection();
                this.Annotations.ConvertFromCoreModel(coreModelObject.Annotations);
            }

            if (coreModelObject.Barcodes != null)
            {
                this.Barcodes = new BarcodeCollection();
                this.Barcodes.ConvertFromCoreModel(coreModelObject.Barcodes);
            }

            this.FileName = coreModelObject.FileName;

            this.Front = coreModelObject.Front;

            this.HorizontalResolution = coreModelObject.HorizontalResolution;

            this.ImageId = coreModelObject.ImageId;

            this.ImprintedText = coreModelObject.ImprintedText;

            this.MimeType = coreModelObject.MimeType;

            this.Rejected = coreModelObject.Rejected;

            this.RejectionNote = coreModelObject.RejectionNote;

            this.RotationType = coreModelObject.RotationType;

            this.SheetId = coreModelObject.SheetId;

            this.Size = coreModelObject.Size;

            this.VerticalResolution = coreModelObject.VerticalResolution;

            this.VirtualReScanProcessed = coreModelObject.VirtualReScanProcessed;

            // Both directions cast between short and CapturePatchCodeType, so the numeric values
            // on both sides must line up. The cast checks nothing: a short with no matching enum
            // member passes through as an undefined enum value, and back again.
            this.PatchCode = (short)coreModelObject.PatchCode;

            if (coreModelObject.Words != null)
            {
                this.Words = new WordCollection();
                this.Words.ConvertFromCoreModel(coreModelObject.Words);
            }

            if (coreModelObject.KeyValuePredictions != null)
            {
                this.KeyValuePredictions = new KeyValuePredictionCollection();
                this.KeyValuePredictions.ConvertFromCoreModel(coreModelObject.KeyValuePredictions);
            }
        }
    }
}
