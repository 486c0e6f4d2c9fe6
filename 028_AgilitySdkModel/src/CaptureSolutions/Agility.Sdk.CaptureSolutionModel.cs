/*
 * Defines the service's data contracts for capture solutions and converts each one to and from a
 * matching core-model type. The contracts are a training result, the artefact identities of a
 * solution, process-deletion options, document field definitions with their collection, and a
 * document review step. Properties are serialized through ordered DataMember attributes, none of
 * which are required. ConvertToCoreModel builds a new core object from this instance and from the
 * nested contracts' own conversions. ConvertFromCoreModel checks its argument first and then
 * copies a core object's values onto the existing instance. Collections are mostly created empty
 * rather than left null, so consumers see empty lists where data is missing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Server;

namespace Agility.Sdk.Model.CaptureSolutions
{
    using Server = global::DalsaTix;

    /// <summary>
    /// Message form of a training outcome: an integer quality score plus free-text notes.
    /// </summary>
    [DataContract(Name = "TrainingResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TrainingResult
        : IExtensibleDataObject,
        Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.TrainingResult>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TrainingResult"/> class.
        /// </summary>
        public TrainingResult()
        {
            // Initialise fields to enable serialisation of object to the client
            this.Notes = new StringCollection();
            // Assigned explicitly even though zero is the int default, so a new result reports
            // zero quality until a caller sets it.
            this.Quality = 0;
        }

        #region Public Properties

        /// <summary>
        /// The constructor creates this collection, but DataContractSerializer does not run
        /// constructors. A message without a Notes element can therefore leave it null, which is
        /// why both conversions check it.
        /// </summary>
        [DataMember(Name = "Notes", Order = 1, IsRequired = false)]
        public StringCollection Notes { get; set; }

        [DataMember(Name = "Quality", Order = 2, IsRequired = false)]
        public int Quality { get; set; }

        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Holds elements that the serializer could not map to a member, so data from a newer
        /// contract survives a read and write round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region ICoreModelConvertible Members

        /// <summary>
        /// Copies Quality directly and appends every note, keeping their order, to the notes of a
        /// new core result.
        /// </summary>
        public DalsaTix.Core.Model.CaptureSolutions.TrainingResult ConvertToCoreModel()
        {
            var coreObject = new DalsaTix.Core.Model.CaptureSolutions.TrainingResult()
            {
                Quality = this.Quality
            };

            // Repairs a null Notes on this instance itself, not only for the conversion. A
            // deserialized object reads as having empty notes after this call.
            if (this.Notes == null)
            {
                this.Notes = new StringCollection();
            }

            // Notes is not assigned on the new core object here, so this step depends on the core
            // object already holding a non-null Notes collection.
            coreObject.Notes.AddRange(this.Notes);

            return coreObject;
        }

        /// <summary>
        /// Quality is overwritten, but notes are appended to whatever this instance already holds.
        /// Calling it twice with core notes ["a"] on the same instance leaves ["a", "a"].
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.TrainingResult coreModelObject)
        {
            // The argument check runs before any property of this instance is changed.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Quality = coreModelObject.Quality;

            if (this.Notes == null)
            {
                this.Notes = new StringCollection();
            }

            // When the core object has no notes collection, the existing notes are kept as they
            // are.
            if (coreModelObject.Notes != null)
            {
                this.Notes.AddRange(coreModelObject.Notes);
            }
        }

        #endregion
    }

    /// <summary>
    /// Groups the identities of the artefacts that make up a capture solution: its classification
    /// group, process, forms and extraction group.
    /// </summary>
    [DataContract(Name = "CaptureSolutionArtefacts", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureSolutionArtefacts
        : IExtensibleDataObject,
        Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionArtefacts>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureSolutionArtefacts"/> class.
        /// </summary>
        public CaptureSolutionArtefacts()
        {
            // Initialise fields to enable serialisation of object to the client
            this.ClassificationGroupIdentity = new Capture.ClassificationGroupIdentity();
            // The extraction group is identified with the document-group identity type, not with a
            // type of its own.
            this.ExtractionGroupIdentity = new Capture.DocumentGroupIdentity();
            this.FormIdentities = new Forms.FormIdentityCollection();
            this.ProcessIdentity = new Processes.ProcessIdentity();
        }

        #region Public Properties

        [DataMember(Name = "ClassificationGroupIdentity", Order = 1, IsRequired = false)]
        public Capture.ClassificationGroupIdentity ClassificationGroupIdentity { get; set; }

        [DataMember(Name = "ProcessIdentity", Order = 2, IsRequired = false)]
        public Processes.ProcessIdentity ProcessIdentity { get; set; }

        [DataMember(Name = "FormIdentities", Order = 3, IsRequired = false)]
        public Forms.FormIdentityCollection FormIdentities { get; set; }

        [DataMember(Name = "ExtractionGroupIdentity", Order = 4, IsRequired = false)]
        public Capture.DocumentGroupIdentity ExtractionGroupIdentity { get; set; }
        #endregion

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region ICoreModelConvertible Members

        /// <summary>
        /// ClassificationGroupIdentity, ExtractionGroupIdentity and ProcessIdentity are converted
        /// only when present, so a message that omits any of them leaves the core value unset.
        /// </summary>
        public DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionArtefacts ConvertToCoreModel()
        {
            // Starts from a default core object. Any identity skipped below keeps whatever value
            // the core constructor gives it.
            var coreModelObject = new DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionArtefacts();
            if (this.ClassificationGroupIdentity != null)
            {
                coreModelObject.ClassificationGroupIdentity = this.ClassificationGroupIdentity.ConvertToCoreModel();
            }
            if (this.ExtractionGroupIdentity != null)
            {
                coreModelObject.ExtractionGroupIdentity = this.ExtractionGroupIdentity.ConvertToCoreModel();
            }
            // Always assigned a new, empty core collection, so the result has a form list even
            // when this instance's FormIdentities is null.
            coreModelObject.FormIdentities = new DalsaTix.Core.Model.Forms.FormIdentityCollection();
            if (this.FormIdentities != null)
            {
                // The contract collection converts its items itself. The converted items are then
                // appended to the empty list created above.
                coreModelObject.FormIdentities.AddRange(this.FormIdentities.ConvertToCoreModel());
            }
            if (this.ProcessIdentity != null)
            {
                coreModelObject.ProcessIdentity = this.ProcessIdentity.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Converts into the instances the constructor created instead of allocating new ones. All
        /// four properties must be non-null when it is called, because none of them is checked
        /// here.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionArtefacts coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The core identities are passed on exactly as they are, with no null check at this
            // level.
            this.ClassificationGroupIdentity.ConvertFromCoreModel(coreModelObject.ClassificationGroupIdentity);
            this.ExtractionGroupIdentity.ConvertFromCoreModel(coreModelObject.ExtractionGroupIdentity);
            this.FormIdentities.ConvertFromCoreModel(coreModelObject.FormIdentities);
            this.ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
        }

        #endregion
    }

    /// <summary>
    /// Options for deleting a process: the base deletion options plus two flags of its own.
    /// </summary>
    [DataContract(Name = "DeleteProcessOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DeleteProcessOptions : DeleteArtefactOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteProcessOptions"/> class.
        /// </summary>
        public DeleteProcessOptions()
        {
        }

        #region Public Properties

        [DataMember(Name = "Status", Order = 1, IsRequired = false)]
        public bool Status { get; set; }

        /// <summary>
        /// Sent as Order 2, after Status, within this class's own members.
        /// </summary>
        [DataMember(Name = "ReleaseAssociatedClassificationGroups", Order = 2, IsRequired = false)]
        public bool ReleaseAssociatedClassificationGroups { get; set; }

        #endregion

        #region ICoreModelConvertible Members

        /// <summary>
        /// This hides the base method instead of overriding it. A call through a
        /// DeleteArtefactOptions reference runs the base method directly, and this one adds nothing
        /// to its result.
        /// </summary>
        public new DalsaTix.Core.Model.CaptureSolutions.DeleteArtefactOptions ConvertToCoreModel()
        {
            return base.ConvertToCoreModel();
        }

        /// <summary>
        /// Also hides the base method. The argument is checked here before the base method copies
        /// the core values.
        /// </summary>
        public new void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.DeleteArtefactOptions coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            base.ConvertFromCoreModel(coreModelObject);
        }

        #endregion
    }

    /// <summary>
    /// Definition of a captured document field. It holds the field's identity and type, formatting,
    /// length and character rules, a date window around a reference, barcode types, keywords,
    /// columns and validators.
    /// </summary>
    [DataContract(Name = "DocumentField", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentField
        : IExtensibleDataObject,
        Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.DocumentField>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentField"/> class.
        /// </summary>
        public DocumentField()
        {
        }

        #region Public Properties

        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        [DataMember(Name = "DisplayName", Order = 2, IsRequired = false)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Sent as a 16-bit integer and cast to the core CaptureFieldType enum during conversion.
        /// The cast does not check that the value names a defined member.
        /// </summary>
        [DataMember(Name = "FieldType", Order = 3, IsRequired = false)]
        public Int16 FieldType { get; set; }

        [DataMember(Name = "FormatterIdentity", Order = 4, IsRequired = false)]
        public Capture.Formatting.FormatterIdentity FormatterIdentity { get; set; }

        [DataMember(Name = "Mandatory", Order = 5, IsRequired = false)]
        public bool Mandatory { get; set; }

        /// <summary>
        /// Each Has flag and its length value are copied independently. Nothing here checks that
        /// MinFieldLength is not larger than MaxFieldLength, or links a length to its flag.
        /// </summary>
        [DataMember(Name = "HasMinLength", Order = 6, IsRequired = false)]
        public bool HasMinLength { get; set; }

        [DataMember(Name = "HasMaxLength", Order = 7, IsRequired = false)]
        public bool HasMaxLength { get; set; }

        [DataMember(Name = "MinFieldLength", Order = 8, IsRequired = false)]
        public Int16 MinFieldLength { get; set; }

        [DataMember(Name = "MaxFieldLength", Order = 9, IsRequired = false)]
        public Int16 MaxFieldLength { get; set; }

        [DataMember(Name = "AllowedCharacters", Order = 10, IsRequired = false)]
        public string AllowedCharacters { get; set; }

        [DataMember(Name = "RestrictedCharacters", Order = 11, IsRequired = false)]
        public string RestrictedCharacters { get; set; }

        [DataMember(Name = "IsBarcode", Order = 12, IsRequired = false)]
        public bool IsBarcode { get; set; }

        /// <summary>
        /// These date-window flags and day counts are also copied as they are, with no check
        /// between a flag and its count.
        /// </summary>
        [DataMember(Name = "HasDaysBeforeReference", Order = 13, IsRequired = false)]
        public bool HasDaysBeforeReference { get; set; }

        [DataMember(Name = "HasDaysAfterReference", Order = 14, IsRequired = false)]
        public bool HasDaysAfterReference { get; set; }

        [DataMember(Name = "DaysBeforeReference", Order = 15, IsRequired = false)]
        public Int32 DaysBeforeReference { get; set; }

        [DataMember(Name = "DaysAfterReference", Order = 16, IsRequired = false)]
        public Int32 DaysAfterReference { get; set; }

        [DataMember(Name = "IsReferenceToday", Order = 17, IsRequired = false)]
        public bool IsReferenceToday { get; set; }

        /// <summary>
        /// Nullable, so a missing reference date passes through both conversions as null.
        /// </summary>
        [DataMember(Name = "ReferenceDate", Order = 18, IsRequired = false)]
        public DateTime? ReferenceDate { get; set; }

        /// <summary>
        /// BarcodeTypeIds, Keywords and Columns can be null after deserialization, and each
        /// conversion handles that case.
        /// </summary>
        [DataMember(Name = "BarcodeTypeIds", Order = 19, IsRequired = false)]
        public StringCollection BarcodeTypeIds { get; set; }

        [DataMember(Name = "Keywords", Order = 20, IsRequired = false)]
        public StringCollection Keywords { get; set; }

        [DataMember(Name = "Description", Order = 21, IsRequired = false)]
        public string Description { get; set; }

        [DataMember(Name = "IsAutoExtract", Order = 22, IsRequired = false)]
        public bool IsAutoExtract { get; set; }

        [DataMember(Name = "IsPredefinedDocumentType", Order = 23, IsRequired = false)]
        public bool IsPredefinedDocumentType { get; set; }

        [DataMember(Name = "PredefinedDocumentTypeLocatorSubfieldName", Order = 24, IsRequired = false)]
        public string PredefinedDocumentTypeLocatorSubfieldName { get; set; }

        [DataMember(Name = "Columns", Order = 25, IsRequired = false)]
        public StringCollection Columns { get; set; }

        [DataMember(Name = "RequireManualFieldConfirmation", Order = 26, IsRequired = false)]
        public bool RequireManualFieldConfirmation { get; set; }

        [DataMember(Name = "AlwaysValid", Order = 27, IsRequired = false)]
        public bool AlwaysValid { get; set; }

        /// <summary>
        /// Validator identities are converted through the collection's own conversion methods, not
        /// item by item in this class.
        /// </summary>
        [DataMember(Name = "Validators", Order = 28, IsRequired = false)]
        public Capture.Validation.ValidatorIdentityCollection Validators { get; set; }
        #endregion

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region ICoreModelConvertible Members

        /// <summary>
        /// Copies the scalar values one for one. Nested identities are converted only when present,
        /// and the result always gets non-null barcode, keyword, column and validator collections.
        /// </summary>
        public DalsaTix.Core.Model.CaptureSolutions.DocumentField ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.CaptureSolutions.DocumentField();

            coreModelObject.Name = this.Name;
            coreModelObject.DisplayName = this.DisplayName;
            // Numeric cast with no lookup. For example, a FieldType of 3 becomes whichever
            // CaptureFieldType member has the underlying value 3.
            coreModelObject.FieldType = (DalsaTix.Core.Model.Enumerations.CaptureFieldType)this.FieldType;

            // A null formatter leaves the core object's FormatterIdentity at its default.
            if (this.FormatterIdentity != null)
            {
                coreModelObject.FormatterIdentity = this.FormatterIdentity.ConvertToCoreModel();
            }

            coreModelObject.Mandatory = this.Mandatory;
            coreModelObject.HasMinLength = this.HasMinLength;
            coreModelObject.HasMaxLength = this.HasMaxLength;
            coreModelObject.MinFieldLength = this.MinFieldLength;
            coreModelObject.MaxFieldLength = this.MaxFieldLength;
            coreModelObject.AllowedCharacters = this.AllowedCharacters;
            coreModelObject.RestrictedCharacters = this.RestrictedCharacters;
            coreModelObject.IsBarcode = this.IsBarcode;
            coreModelObject.HasDaysBeforeReference = this.HasDaysBeforeReference;
            coreModelObject.DaysBeforeReference = this.DaysBeforeReference;
            coreModelObject.HasDaysAfterReference = this.HasDaysAfterReference;
            coreModelObject.DaysAfterReference = this.DaysAfterReference;
            coreModelObject.IsReferenceToday = this.IsReferenceToday;
            coreModelObject.ReferenceDate = this.ReferenceDate;

            // A new, empty collection replaces any barcode list the core constructor made, so only
            // this instance's barcode IDs end up in it.
            coreModelObject.BarcodeTypeIds = new DalsaTix.Core.Model.StringCollection();
            if (this.BarcodeTypeIds != null)
            {
                coreModelObject.BarcodeTypeIds.AddRange(this.BarcodeTypeIds);
            }

            // Like Notes in TrainingResult, a null Keywords is replaced on this instance itself
            // before it is converted.
            if (this.Keywords == null)
            {
                this.Keywords = new StringCollection();
            }

            var coreModelKeywords = this.Keywords.ConvertToCoreModel();
            // Assigns the converted list when the core object has none. Otherwise it appends the
            // list, so any keywords the core constructor added come first.
            if (coreModelObject.Keywords == null)
            {
                coreModelObject.Keywords = coreModelKeywords;
            }
            else
            {
                coreModelObject.Keywords.AddRange(coreModelKeywords);
            }

            coreModelObject.Description = this.Description;
            coreModelObject.IsAutoExtract = this.IsAutoExtract;
            coreModelObject.IsPredefinedDocumentType = this.IsPredefinedDocumentType;
            coreModelObject.PredefinedDocumentTypeLocatorSubfieldName = this.PredefinedDocumentTypeLocatorSubfieldName;

            // Same treatment as Keywords: a null Columns is replaced with an empty collection on
            // this instance before conversion.
            if (this.Columns == null)
            {
                this.Columns = new StringCollection();
            }

            var coreModelColumns = this.Columns.ConvertToCoreModel();
            // Assigns or appends in the same way as for Keywords above.
            if (coreModelObject.Columns == null)
            {
                coreModelObject.Columns = coreModelColumns;
            }
            else
            {
                coreModelObject.Columns.AddRange(coreModelColumns);
            }

            coreModelObject.RequireManualFieldConfirmation = this.RequireManualFieldConfirmation;
            coreModelObject.AlwaysValid = this.AlwaysValid;
            // Always a new collection, so an absent Validators gives the core object an empty
            // validator list rather than null.
            coreModelObject.Validators = new DalsaTix.Core.Model.Capture.Validation.ValidatorIdentityCollection();
            if (this.Validators != null)
            {
                // The contract collection produces the converted core identities, which are then
                // appended to the empty list.
                var coreModalList = this.Validators.ConvertToCoreModel();
                coreModelObject.Validators.AddRange(coreModalList);
            }

            return coreModelObject;
        }

        /// <summary>
        /// Copies a core field onto this instance. BarcodeTypeIds, Keywords and Columns are
        /// replaced, so reusing an instance does not accumulate duplicates.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.DocumentField coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Name = coreModelObject.Name;
            this.DisplayName = coreModelObject.DisplayName;
            // Reverses the enum cast by taking the core enum's numeric value as a 16-bit integer.
            this.FieldType = (Int16)coreModelObject.FieldType;
            // When the core field has no formatter, an existing FormatterIdentity on this instance
            // is kept rather than cleared.
            if (coreModelObject.FormatterIdentity != null)
            {
                this.FormatterIdentity = new Capture.Formatting.FormatterIdentity();
                this.FormatterIdentity.ConvertFromCoreModel(coreModelObject.FormatterIdentity);
            }

            this.Mandatory = coreModelObject.Mandatory;
            this.HasMinLength = coreModelObject.HasMinLength;
            this.HasMaxLength = coreModelObject.HasMaxLength;
            this.MinFieldLength = coreModelObject.MinFieldLength;
            this.MaxFieldLength = coreModelObject.MaxFieldLength;
            this.AllowedCharacters = coreModelObject.AllowedCharacters;
            this.RestrictedCharacters = coreModelObject.RestrictedCharacters;
            this.IsBarcode = coreModelObject.IsBarcode;
            this.HasDaysBeforeReference = coreModelObject.HasDaysBeforeReference;
            this.DaysBeforeReference = coreModelObject.DaysBeforeReference;
            this.HasDaysAfterReference = coreModelObject.HasDaysAfterReference;
            this.DaysAfterReference = coreModelObject.DaysAfterReference;
            this.IsReferenceToday = coreModelObject.IsReferenceToday;
            this.ReferenceDate = coreModelObject.ReferenceDate;

            this.BarcodeTypeIds = new StringCollection();
            if (coreModelObject.BarcodeTypeIds != null)
            {
                this.BarcodeTypeIds.AddRange(coreModelObject.BarcodeTypeIds);
            }

            this.Keywords = new StringCollection();
            if (coreModelObject.Keywords != null)
            {
                this.Keywords.AddRange(coreModelObject.Keywords);
            }

            this.Description = coreModelObject.Description;
            this.IsAutoExtract = coreModelObject.IsAutoExtract;
            this.IsPredefinedDocumentType = coreModelObject.IsPredefinedDocumentType;
            this.PredefinedDocumentTypeLocatorSubfieldName = coreModelObject.PredefinedDocumentTypeLocatorSubfieldName;

            this.Columns = new StringCollection();
            if (coreModelObject.Columns != null)
            {
                this.Columns.AddRange(coreModelObject.Columns);
            }

            this.RequireManualFieldConfirmation = coreModelObject.RequireManualFieldConfirmation;
            this.AlwaysValid = coreModelObject.AlwaysValid;

            // Unlike the other three collections, Validators is not replaced. It is created only
            // when missing and then filled through its own conversion.
            if (this.Validators == null)
            {
                this.Validators = new Capture.Validation.ValidatorIdentityCollection();
            }

            // When the core field has no validators, the existing Validators collection is left
            // unchanged.
            if (coreModelObject.Validators != null)
            {
                this.Validators.ConvertFromCoreModel(coreModelObject.Validators);
            }
        }

        #endregion
    }

    /// <summary>
    /// Serialized as a collection of DocumentField items. Adding items and converting them to core
    /// fields is left to BaseCollection, which pairs the contract item type with the core item
    /// type.
    /// </summary>
    [CollectionDataContract(Name = "DocumentFieldCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentFieldCollection
        : BaseCollection<DocumentField, DalsaTix.Core.Model.CaptureSolutions.DocumentField>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentFieldCollection"/> class.
        /// </summary>
        public DocumentFieldCollection()
            : base()
        {
        }
    }
    /// <summary>
    /// Capture solution step for document review. It converts to the core review step but is
    /// exposed through the base step type, to match the base class's contract.
    /// </summary>
    [DataContract(Name = "DocumentReviewStep", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentReviewStep
        : CaptureSolutionStep,
        Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionStep>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentReviewStep"/> class.
        /// </summary>
        public DocumentReviewStep()
        {
        }

        #region CaptureSolutionStep

        /// <summary>
        /// Creates a core DocumentReviewStep but returns it as the base step type, so callers must
        /// cast it to reach review-specific members.
        /// </summary>
        public override DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionStep ConvertToCoreModel()
        {

            DalsaTix.Core.Model.CaptureSolutions.DocumentReviewStep returnValue = new DalsaTix.Core.Model.CaptureSolutions.DocumentReviewStep();

            returnValue.Enabled = this.Enabled;
            returnValue.ExpectedDuration = this.ExpectedDuration;

            if (this.AssignedResources != null)
            {
                // Each converted resource identity is added one at a time. The core step's
                // AssignedResources collection must therefore already exist, because it is not
                // assigned here.
                foreach (DalsaTix.Core.Model.Resources.ResourceIdentity resourceIdentity in this.AssignedResources.ConvertToCoreModel())
                {
                    returnValue.AssignedResources.Add(resourceIdentity);
                }
            }

            if (this.UserOperationWorkflow != null)
            {
                // A missing workflow leaves the core step's UserOperationWorkflow at its default.
                returnValue.UserOperationWorkflow = this.UserOperationWorkflow.ConvertToCoreModel();
            }

            return returnValue;
        }

        /// <summary>
        /// Accepts any core step, not only a review step, and reads only the members the base step
        /// type declares.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionStep coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Enabled = coreModelObject.Enabled;
            this.ExpectedDuration = coreModelObject.ExpectedDuration;

            // Makes sure the collection exists before the conversion at the end of this method
            // uses it.
            if (this.AssignedResources == null)
            {
                this.AssignedResources = new Model.Resources.ResourceIdentityCollection();
            }

            // A new ProcessIdentity is created for each conversion. When the core step has no
            // workflow, the existing one is kept.
            if (coreModelObject.UserOperationWorkflow != null)
            {
                this.UserOperationWorkflow = new Processes.ProcessIdentity();
                this.UserOperationWorkflow.ConvertFromCoreModel(coreModelObject.UserOperationWorkflow);
            }

            // Runs last, after the collection is guaranteed to exist. The core resources are
            // passed on as they are, with no null check at this level.
            this.AssignedResources.ConvertFromCoreModel(coreModelObject.AssignedResources);
        }

        #endregion
    }
}
