using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.CaptureSolutions.Extraction
{
    /// <summary>
    /// Defines the results returned from TrainAndExtract request.
    /// </summary>
    [DataContract(Name = "DocumentTrainAndExtractResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentTrainAndExtractResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.Extraction.DocumentTrainAndExtractResult>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentTrainAndExtractResult"/> class.
        /// </summary>
        public DocumentTrainAndExtractResult()
        {
            // Defaults give an empty, non-null result: no fields, no conflicts, not used for
            // training and not confident.
            this.DocumentId = string.Empty;
            this.ExtractedFields = new FieldCollection();
            this.IsUsedForTraining = false;
            this.FieldConflicts = new FieldConflictCollection();
            this.IsExtractionConfident = false;
            this.BarcodeFields = new BarcodeFieldCollection();
            this.AutoExtractFields = new FieldCollection();
        }

        /// <summary>
        /// Gets or sets the<see cref="DocumentId"/> property holding the document ID of the document on which the process was executed.
        /// </summary>
        [DataMember(Name = "DocumentId", Order = 1, IsRequired = false)]
        public string DocumentId { get; set; }

        /// <summary>
        /// Gets or sets the<see cref="ExtractedFields"/> property holding extracted fields.
        /// </summary>
        [DataMember(Name = "ExtractedFields", Order = 2, IsRequired = false)]
        public FieldCollection ExtractedFields { get; set; }

        /// <summary>
        /// Gets or sets the<see cref="IsUsedForTraining"/> property indicating if the document was selected for training. One document can be used to train any number of fields on the form.
        /// </summary>
        [DataMember(Name = "IsUsedForTraining", Order = 3, IsRequired = false)]
        public bool IsUsedForTraining { get; set; }

        /// <summary>
        /// Gets or sets the<see cref="FieldConflicts"/> property holding list of conflicts (recognizable document assembly) with the other documents/forms in system.
        /// </summary>
        [DataMember(Name = "FieldConflicts", Order = 4, IsRequired = false)]
        public FieldConflictCollection FieldConflicts { get; set; }

        /// <summary>
        /// Gets or sets the<see cref="IsExtractionConfident"/> property holding a value indicating if there is suspected conflict with another form.
        /// </summary>
        [DataMember(Name = "IsExtractionConfident", Order = 5, IsRequired = false)]
        public bool IsExtractionConfident { get; set; }

        /// <summary>
        /// Gets or sets the<see cref="BarcodeFields"/> property holding the barcode fields extracted from document.
        /// </summary>
        [DataMember(Name = "BarcodeFields", Order = 6, IsRequired = false)]
        public BarcodeFieldCollection BarcodeFields { get; set; }

        /// <summary>
        /// Gets or sets the<see cref="AutoExtractFields"/> property holding the auto extract fields extracted from document.
        /// </summary>
        [DataMember(Name = "AutoExtractFields", Order = 7, IsRequired = false)]
        public FieldCollection AutoExtractFields { get; set; }

        /// <summary>
        /// Holds members received from a newer contract version so they survive a round trip
        /// through this type.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// <see cref="ICoreModelConvertible{T}.ConvertToCoreModel"/>
        /// </summary>
        public DalsaTix.Core.Model.CaptureSolutions.Extraction.DocumentTrainAndExtractResult ConvertToCoreModel()
        {
            var modelResult = new DalsaTix.Core.Model.CaptureSolutions.Extraction.DocumentTrainAndExtractResult();

            modelResult.DocumentId = this.DocumentId;
            // ExtractedFields and FieldConflicts are converted without a null check, so both must
            // be non-null here; the constructor sets them, but a caller that sets either to null
            // makes this call throw.
            var extractedFields = this.ExtractedFields.ConvertToCoreModel();
            // Items are appended to the list the core model already holds instead of replacing it,
            // so the core constructor is relied on to create that list.
            modelResult.ExtractedFields.AddRange(extractedFields);

            modelResult.IsUsedForTraining = this.IsUsedForTraining;
            var fieldConflicts = this.FieldConflicts.ConvertToCoreModel();
            modelResult.FieldConflicts.AddRange(fieldConflicts);

            modelResult.IsExtractionConfident = this.IsExtractionConfident;
            // BarcodeFields may be null, for example when set to null by a caller, so it is only
            // copied when present; the core list then keeps whatever its constructor gave it.
            if (this.BarcodeFields != null)
            {
                var barcodeFields = this.BarcodeFields.ConvertToCoreModel();
                modelResult.BarcodeFields.AddRange(barcodeFields);
            }

            // Same rule as for barcodes: a null AutoExtractFields adds nothing to the core model.
            if (this.AutoExtractFields != null)
            {
                var autoExtractFields = this.AutoExtractFields.ConvertToCoreModel();
                modelResult.AutoExtractFields.AddRange(autoExtractFields);
            }

            return modelResult;
        }

        /// <summary>
        /// <see cref="ICoreModelConvertible{T}.ConvertFromCoreModel"/>
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.Extraction.DocumentTrainAndExtractResult coreModelObject)
        {
            // Rejects a null core object before any property is read, so a failed call leaves this
            // instance unchanged.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.DocumentId = coreModelObject.DocumentId;
            // Fills the existing collection in place, so the target must be non-null; the
            // constructor guarantees this unless a caller set it to null.
            this.ExtractedFields.ConvertFromCoreModel(coreModelObject.ExtractedFields);
            this.IsUsedForTraining = coreModelObject.IsUsedForTraining;
            this.FieldConflicts.ConvertFromCoreModel(coreModelObject.FieldConflicts);
            this.IsExtractionConfident = coreModelObject.IsExtractionConfident;
            // A caller or deserializer can leave BarcodeFields null; a new collection is made
            // first so the conversion below has a target and the property is never null
            // afterwards.
            if (this.BarcodeFields == null)
            {
                this.BarcodeFields = new BarcodeFieldCollection();
            }

            // A null source list leaves the barcode collection as it was, rather than failing on a
            // null argument.
            if (coreModelObject.BarcodeFields != null)
            {
                this.BarcodeFields.ConvertFromCoreModel(coreModelObject.BarcodeFields);
            }

            // Recreated if null for the same reason as BarcodeFields.
            if (this.AutoExtractFields == null)
            {
                this.AutoExtractFields = new FieldCollection();
            }

            if (coreModelObject.AutoExtractFields != null)
            {
                this.AutoExtractFields.ConvertFromCoreModel(coreModelObject.AutoExtractFields);
            }
        }
    }
}
