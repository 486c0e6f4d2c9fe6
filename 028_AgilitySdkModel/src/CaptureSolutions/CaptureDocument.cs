/*
 * Represents a captured document in the SDK data contract (name, id, fields, thumbnail, training
 * and extraction results, barcodes and warnings) and converts it to and from the core
 * CaptureDocument. ConvertToCoreModel walks each member in turn, converting nested objects and
 * collections through their own ConvertToCoreModel methods. ConvertFromCoreModel does the reverse
 * through ConvertFromCoreModel on new or reused SDK objects. Both directions replace some null
 * collections with empty ones on the object they read from, so conversion changes its source. Null
 * handling differs per member, which decides whether a member comes back null or empty after a
 * round trip.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.CaptureSolutions.Extraction;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.CaptureSolutions
{
    /// <summary>
    /// Provides the a Capture Document.
    /// </summary>
    [DataContract(Name = "CaptureDocument", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureDocument : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.CaptureDocument>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureDocument"/> class.
        /// </summary>
        public CaptureDocument()
        {
            // Fields, BarcodeFields and AutoExtractFields start as empty collections, while the
            // five optional members below start null, which ConvertToCoreModel treats as absent.
            this.Name = String.Empty;
            this.Id = String.Empty;
            this.Fields = new FieldCollection();
            this.Thumbnail = null;
            this.ClassificationTrainingResult = null;
            this.ExtractedFields = null;
            this.IsUsedForTraining = false;
            this.FieldConflicts = null;
            this.IsExtractionConfident = false;
            this.BarcodeFields = new BarcodeFieldCollection();
            this.FieldWarnings = null;
            this.AutoExtractFields = new FieldCollection();
        }

        /// <summary>
        /// Gets or sets the name of the <see cref="CaptureDocument"/>.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="CaptureDocument"/> Id.
        /// </summary>
        [DataMember(Name = "Id", Order = 2, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="FieldCollection"/>.
        /// </summary>
        [DataMember(Name = "Fields", Order = 3, IsRequired = false)]
        public FieldCollection Fields { get; set; }

        /// <summary>
        /// Gets or sets the document thumbnail.
        /// </summary>
        [DataMember(Name = "Thumbnail", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Capture.BinaryData Thumbnail { get; set; }

        /// <summary>
        /// Gets or sets the ClassificationTrainingResult.
        /// </summary>
        [DataMember(Name = "ClassificationTrainingResult", Order = 5, IsRequired = false)]
        public TrainingResult ClassificationTrainingResult { get; set; }

        /// <summary>
        /// Gets or sets a collection of <see cref="ExtractedFields"/>. Extracted fields represent the fields from a previous extraction.
        /// </summary>
        [DataMember(Name = "ExtractedFields", Order = 6, IsRequired = false)]
        public FieldCollection ExtractedFields { get; set; }

        /// <summary>
        /// Gets or sets whether this document is used for Training or not.
        /// </summary>
        [DataMember(Name = "IsUsedForTraining", Order = 7, IsRequired = false)]
        public bool IsUsedForTraining { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="FieldConflictCollection"/>. A field conflict exists when the extraction has produced two or more data fields at the same location.
        /// </summary>
        [DataMember(Name = "FieldConflicts", Order = 8, IsRequired = false)]
        public FieldConflictCollection FieldConflicts { get; set; }

        /// <summary>
        /// Gets or sets whether the field extraction is confident.
        /// </summary>
        [DataMember(Name = "IsExtractionConfident", Order = 9, IsRequired = false)]
        public bool IsExtractionConfident { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="BarcodeFieldCollection"/>.
        /// </summary>
        [DataMember(Name = "BarcodeFields", Order = 10, IsRequired = false)]
        public BarcodeFieldCollection BarcodeFields { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="FieldWarningCollection"/>.  A field warning indicates a suspect field extraction.
        /// </summary>
        [DataMember(Name = "FieldWarnings", Order = 11, IsRequired = false)]
        public FieldWarningCollection FieldWarnings { get; set; }

        /// <summary>
        /// Gets or sets a collection of <see cref="AutoExtractFields"/>.
        /// </summary>
        [DataMember(Name = "AutoExtractFields", Order = 12, IsRequired = false)]
        public FieldCollection AutoExtractFields { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns><see cref="DalsaTix.Core.Model.CaptureSolutions.CaptureDocument"/></returns>
        public DalsaTix.Core.Model.CaptureSolutions.CaptureDocument ConvertToCoreModel()
        {
            var result = new DalsaTix.Core.Model.CaptureSolutions.CaptureDocument();

            result.Name = this.Name;
            result.Id = this.Id;

            // A null Fields is replaced on this object, not only on the result, so calling
            // ConvertToCoreModel leaves this instance holding an empty collection afterwards.
            if (this.Fields == null)
            {
                this.Fields = new FieldCollection();
            }

            // Converted fields are appended to result.Fields through AddRange instead of assigning
            // a new collection to the core object.
            var convertedFields = Fields.ConvertToCoreModel();
            result.Fields.AddRange(convertedFields);

            // Thumbnail and ClassificationTrainingResult are converted only when set; otherwise
            // the core members keep whatever the core constructor gave them.
            if (this.Thumbnail != null)
            {
                result.Thumbnail = this.Thumbnail.ConvertToCoreModel();
            }

            if (this.ClassificationTrainingResult != null)
            {
                result.ClassificationTrainingResult = this.ClassificationTrainingResult.ConvertToCoreModel();
            }

            // ExtractedFields and FieldConflicts get a fresh core collection only when the SDK
            // value is non-null, so a null here is not turned into an empty list, unlike
            // FieldWarnings below.
            if (this.ExtractedFields != null)
            {
                var convertedExtractedFields = ExtractedFields.ConvertToCoreModel();
                result.ExtractedFields = new DalsaTix.Core.Model.CaptureSolutions.Extraction.FieldCollection();
                result.ExtractedFields.AddRange(convertedExtractedFields);
            }

            result.IsUsedForTraining = this.IsUsedForTraining;

            if (this.FieldConflicts != null)
            {
                var convertedFieldConflicts = FieldConflicts.ConvertToCoreModel();
                result.FieldConflicts = new DalsaTix.Core.Model.CaptureSolutions.Extraction.FieldConflictCollection();
                result.FieldConflicts.AddRange(convertedFieldConflicts);
            }

            result.IsExtractionConfident = this.IsExtractionConfident;

            if (this.BarcodeFields == null)
            {
                this.BarcodeFields = new BarcodeFieldCollection();
            }

            var convertedBarcodeFields = BarcodeFields.ConvertToCoreModel();
            result.BarcodeFields.AddRange(convertedBarcodeFields);

            // FieldWarnings is always given a new core collection, so a null SDK value reaches the
            // core model as an empty collection; for example, a document made with the default
            // constructor yields zero core warnings rather than a null collection.
            if (this.FieldWarnings == null)
            {
                this.FieldWarnings = new FieldWarningCollection();
            }

            var convertedFieldWarnings = FieldWarnings.ConvertToCoreModel();
            result.FieldWarnings = new DalsaTix.Core.Model.CaptureSolutions.Extraction.FieldWarningCollection();
            result.FieldWarnings.AddRange(convertedFieldWarnings);

            // AutoExtractFields can be null after ConvertFromCoreModel, so it is re-created here
            // before its items are appended to result.AutoExtractFields.
            if (this.AutoExtractFields == null)
            {
                this.AutoExtractFields = new FieldCollection();
            }

            var convertedAutoExtractFields = AutoExtractFields.ConvertToCoreModel();
            result.AutoExtractFields.AddRange(convertedAutoExtractFields);


            return result;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject"><see cref="DalsaTix.Core.Model.CaptureSolutions.CaptureDocument"/></param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.CaptureDocument coreModelObject)
        {
            // The argument check comes first because every later line dereferences
            // coreModelObject.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Name = coreModelObject.Name;
            this.Id = coreModelObject.Id;

            // A null Fields on the source core object is replaced with an empty core collection,
            // so this method changes its argument as well as this instance.
            if (coreModelObject.Fields == null)
            {
                coreModelObject.Fields = new DalsaTix.Core.Model.CaptureSolutions.Extraction.FieldCollection();
            }

            if (this.Fields == null)
            {
                this.Fields = new FieldCollection();
            }

            // Fields is filled through the existing SDK collection when there is one, so callers
            // holding that collection instance keep the same object.
            this.Fields.ConvertFromCoreModel(coreModelObject.Fields);

            // A null core thumbnail leaves the current Thumbnail in place, whereas the members
            // below are reset to null first, so for them a null core value always clears the SDK
            // value.
            if (coreModelObject.Thumbnail != null)
            {
                this.Thumbnail = new Agility.Sdk.Model.Capture.BinaryData();
                this.Thumbnail.ConvertFromCoreModel(coreModelObject.Thumbnail);
            }

            this.ClassificationTrainingResult = null;

            if (coreModelObject.ClassificationTrainingResult != null)
            {
                this.ClassificationTrainingResult = new TrainingResult();
                this.ClassificationTrainingResult.ConvertFromCoreModel(coreModelObject.ClassificationTrainingResult);
            }

            // Example: a core document with ExtractedFields null gives ExtractedFields null here,
            // and converting back leaves the core member unassigned again, so the round trip keeps
            // the absence.
            this.ExtractedFields = null;

            if (coreModelObject.ExtractedFields != null)
            {
                this.ExtractedFields = new FieldCollection();
                this.ExtractedFields.ConvertFromCoreModel(coreModelObject.ExtractedFields);
            }

            this.IsUsedForTraining = coreModelObject.IsUsedForTraining;
            this.FieldConflicts = null;

            if (coreModelObject.FieldConflicts != null)
            {
                this.FieldConflicts = new FieldConflictCollection();
                this.FieldConflicts.ConvertFromCoreModel(coreModelObject.FieldConflicts);
            }

            this.IsExtractionConfident = coreModelObject.IsExtractionConfident;

            // BarcodeFields follows the same pattern as Fields: a null on the core side becomes an
            // empty core collection, and the existing SDK collection is reused.
            if (coreModelObject.BarcodeFields == null)
            {
                coreModelObject.BarcodeFields = new DalsaTix.Core.Model.CaptureSolutions.BarcodeFieldCollection();
            }

            if (this.BarcodeFields == null)
            {
                this.BarcodeFields = new BarcodeFieldCollection();
            }

            this.BarcodeFields.ConvertFromCoreModel(coreModelObject.BarcodeFields);

            if (coreModelObject.FieldWarnings == null)
            {
                coreModelObject.FieldWarnings = new DalsaTix.Core.Model.CaptureSolutions.Extraction.FieldWarningCollection();
            }

            // FieldWarnings is always rebuilt as a new collection, so after this method it is
            // never null, even when the core value was null.
            this.FieldWarnings = new FieldWarningCollection();
            this.FieldWarnings.ConvertFromCoreModel(coreModelObject.FieldWarnings);

            // AutoExtractFields is reset to null and rebuilt only when the core value exists, so
            // unlike the constructor this path can leave it null; ConvertToCoreModel copes with
            // that by creating an empty collection.
            this.AutoExtractFields = null;

            if (coreModelObject.AutoExtractFields != null)
            {
                this.AutoExtractFields = new FieldCollection();
                this.AutoExtractFields.ConvertFromCoreModel(coreModelObject.AutoExtractFields);
            }
        }
    }

    /// <summary>
    /// Pairs CaptureDocument with its core type so BaseCollection can convert between lists of SDK
    /// and core documents.
    /// </summary>
    [CollectionDataContract(Name = "CaptureDocumentCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureDocumentCollection : BaseCollection<CaptureDocument, DalsaTix.Core.Model.CaptureSolutions.CaptureDocument>
    {
        public CaptureDocumentCollection() : base()
        {
        }
    }
}
