/*
 * Maps a capture solution definition between the serializable contract type and the core model
 * type, in both directions. The constructor pre-creates most nested objects, because
 * ConvertFromCoreModel fills many of them in place without null checks. ConvertToCoreModel builds
 * a fresh core object, delegating each nested part to its own converter. Along the way it replaces
 * a few null members on this object with empty instances before converting them. Numeric codes
 * stored as short are cast to the matching core enumerations, and cast back to short on the way
 * in.
 */
namespace Agility.Sdk.Model.CaptureSolutions
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Represents the Capture Solution of a document with all
    /// necessary details.
    /// </summary>
    [DataContract(Name = "CaptureSolution", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class CaptureSolution : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.CaptureSolution>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureSolution"/> class.
        /// </summary>
        public CaptureSolution()
        {
            // Id and Name start empty rather than null. The nested objects are created here
            // because ConvertFromCoreModel calls into many of them directly. Description,
            // DocumentLanguage, ScanCNJFormLink, PackageId, OCRProviderIdentity,
            // ExportAzureBlobSettings and ImportScanVrsProfileIdentity are not set, so they begin
            // as null.
            this.Id = string.Empty;
            this.Name = string.Empty;
            this.DocumentTypes = new DocumentTypeCollection();
            this.DocumentReviewStep = new DocumentReviewStep();
            this.ValidationStep = new ValidationStep();
            this.VerificationStep = new VerificationStep();
            this.RescanStep = new RescanStep();
            this.CategoryIdentity = new Categories.CategoryIdentity();
            this.LastModifiedBy = new Resources.ResourceIdentity();
            // DateTime.Now gives local time, so a new object carries the moment it was built until
            // ConvertFromCoreModel or a caller overwrites it.
            this.LastModified = DateTime.Now;
            this.LockedBy = new Resources.ResourceIdentity();
            this.GenerateMFPForms = false;
            this.ProcessIdentity = new Agility.Sdk.Model.Processes.ProcessIdentity();
            this.ClassificationGroupIdentity = new Agility.Sdk.Model.Capture.ClassificationGroupIdentity();
            this.ExtractionStep = new ExtractionStep();
            this.ExpectedDuration = TimeSpan.Zero;
            this.UploadedDocsFolderId = string.Empty;
            this.DownloadImagesAndData = false;
            this.DeleteDocumentsWhenJobComplete = false;
            this.TrainingRequired = false;
            this.DownloadZipResources = new Resources.ResourceIdentityCollection();
            this.SeparationProfileIdentity = new Agility.Sdk.Model.Capture.Separation.SeparationProfileIdentity();
            // Left null on purpose: ConvertFromCoreModel creates a fresh instance only when the
            // core object has a workflow, and ConvertToCoreModel skips it while null.
            this.UserOperationWorkflow = null;
            this.FunctionalAccessResources = new Resources.ResourceIdentityCollection();
            this.MaintenanceAccessTokens = new Resources.ResourceAccessCollection();
            this.Image = new Assets.AssetIdentity();
            this.EnablePdfGeneration = false;
            this.PdfGenerationProfile = new Agility.Sdk.Model.Capture.PdfGeneration.PdfGenerationProfileIdentity();
            // Like UserOperationWorkflow, this stays null unless the core object supplies a
            // process; ConvertToCoreModel converts it only when present.
            this.AssociatedProcess = null;
            this.CustomizeWorkflow = false;
            this.DeleteDocumentsAfterNoOfDays = 0;
            this.AzureBlobStorageImportSettings = new AzureBlobStorageImportSettings();
            this.IsTrainableSeparationEnabled = false;
            // ProcessingMode and the generative AI type hold raw numeric codes that are cast to
            // core enumerations, so 0 maps to whichever member has value 0.
            this.ProcessingMode = 0;
            this.EmailImportSettings = new ImportChannelEmailSettings();
            // Zero for both the type code and the page count; they are copied unchanged apart from
            // the enum cast on the type.
            this.GenerativeAIClassificationType = 0;
            this.GenerativeAIClassificationPageCount = 0;
        }

        /// <summary>
        /// Gets or sets Id Property.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Name Property.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Version Property.
        /// </summary>
        [DataMember(Name = "Version", Order = 3, IsRequired = false)]
        public double Version
        {
            // A double that both converters copy unchanged; a new object has 0 because the
            // constructor does not assign it.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Description Property.
        /// </summary>
        [DataMember(Name = "Description", Order = 4, IsRequired = false)]
        public string Description
        {
            // Not set by the constructor, so it stays null until assigned; both converters copy it
            // as is, null included.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets DocumentLanguage Property.
        /// </summary>
        [DataMember(Name = "DocumentLanguage", Order = 5, IsRequired = false)]
        public string DocumentLanguage
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets DocumentTypes Property.
        /// </summary>
        [DataMember(Name = "DocumentTypes", Order = 6, IsRequired = false)]
        public DocumentTypeCollection DocumentTypes
        {
            // Both converters call into this collection without a null check, so it must stay
            // non-null; the constructor supplies an empty one.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets  Document Review Process.
        /// </summary>
        [DataMember(Name = "DocumentReviewStep", Order = 7, IsRequired = false)]
        public DocumentReviewStep DocumentReviewStep
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the validation Step selection
        /// </summary>
        [DataMember(Name = "ValidationStep", Order = 8, IsRequired = false)]
        public ValidationStep ValidationStep
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the verification Step selection
        /// </summary>
        [DataMember(Name = "VerificationStep", Order = 9, IsRequired = false)]
        public VerificationStep VerificationStep
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Rescan Step selection
        /// </summary>
        [DataMember(Name = "RescanStep", Order = 10, IsRequired = false)]
        public RescanStep RescanStep
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets CategoryIdentity Property
        /// </summary>
        [DataMember(Name = "CategoryIdentity", Order = 11, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity CategoryIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets LastModifiedBy Property
        /// </summary>
        [DataMember(Name = "LastModifiedBy", Order = 12, IsRequired = false)]
        public Resources.ResourceIdentity LastModifiedBy
        {
            // If this is null, ConvertToCoreModel assigns an empty identity to this object and
            // converts that, so converting has a visible side effect here.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets LastModified Property
        /// </summary>
        [DataMember(Name = "LastModified", Order = 13, IsRequired = false)]
        public DateTime LastModified
        {
            // Copied unchanged in both directions, so its DateTimeKind is kept as well.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets LockedBy Property
        /// </summary>
        [DataMember(Name = "LockedBy", Order = 14, IsRequired = false)]
        public Resources.ResourceIdentity LockedBy
        {
            // ConvertToCoreModel converts this only when it is non-null, but ConvertFromCoreModel
            // fills it in place, so it needs an instance there.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets ProcessIdentity Property
        /// </summary>
        [DataMember(Name = "ProcessIdentity", Order = 15, IsRequired = false)]
        public Processes.ProcessIdentity ProcessIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets ClassificationGroupIdentity Property
        /// </summary>
        [DataMember(Name = "ClassificationGroupIdentity", Order = 16, IsRequired = false)]
        public Capture.ClassificationGroupIdentity ClassificationGroupIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets GenerateMFPForms Property.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "ok")]
        [DataMember(Name = "GenerateMFPForms", Order = 17, IsRequired = false)]
        public bool GenerateMFPForms
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the extraction Step
        /// </summary>
        [DataMember(Name = "ExtractionStep", Order = 18, IsRequired = false)]
        public ExtractionStep ExtractionStep
        {
            // ConvertFromCoreModel fills this instance in place when the core object has a step,
            // so setting it to null would break that path.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets ScanCNJFormLink Property.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "ok")]
        [DataMember(Name = "ScanCNJFormLink", Order = 19, IsRequired = false)]
        public string ScanCNJFormLink
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets ExpectedDuration Property.
        /// </summary>
        [DataMember(Name = "ExpectedDuration", Order = 20, IsRequired = false)]
        public TimeSpan ExpectedDuration
        {
            // Defaults to TimeSpan.Zero and is copied as is in both directions.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets UploadedDocsFolderId Property.
        /// </summary>
        [DataMember(Name = "UploadedDocsFolderId", Order = 21, IsRequired = false)]
        public string UploadedDocsFolderId
        {
            // Copied to and from the core object only when non-null. A null on either side leaves
            // the target's existing value, which is an empty string on a new SDK object.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets DownloadImagesAndData Property.
        /// </summary>
        [DataMember(Name = "DownloadImagesAndData", Order = 22, IsRequired = false)]
        public bool DownloadImagesAndData
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets DeleteDocumentsWhenJobComplete Property.
        /// </summary>
        [DataMember(Name = "DeleteDocumentsWhenJobComplete", Order = 23, IsRequired = false)]
        public bool DeleteDocumentsWhenJobComplete
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets TrainingRequired Property.
        /// </summary>
        [DataMember(Name = "TrainingRequired", Order = 24, IsRequired = false)]
        public bool TrainingRequired
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets DownloadZipResources Property.
        /// </summary>
        [DataMember(Name = "DownloadZipResources", Order = 25, IsRequired = false)]
        public Resources.ResourceIdentityCollection DownloadZipResources
        {
            // A null value is replaced by an empty collection during ConvertToCoreModel. An empty
            // collection is never written to the core object, which keeps its own default.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Separation profile identity.
        /// </summary>
        [DataMember(Name = "SeparationProfileIdentity", Order = 26, IsRequired = false)]
        public Capture.Separation.SeparationProfileIdentity SeparationProfileIdentity { get; set; }

        /// <summary>
        /// Gets or sets user operation workflow.
        /// </summary>
        [DataMember(Name = "UserOperationWorkflow", Order = 27, IsRequired = false)]
        public Processes.ProcessIdentity UserOperationWorkflow { get; set; }

        /// <summary>
        /// Gets or sets maintenanceAccessTokens
        /// </summary>
        [DataMember(Name = "MaintenanceAccessTokens", Order = 28, IsRequired = false)]
        public Resources.ResourceAccessCollection MaintenanceAccessTokens { get; set; }

        /// <summary>Gets or sets the functional access resources identities. </summary>
        [DataMember(Name = "FunctionalAccessResources", Order = 29, IsRequired = false)]
        public Resources.ResourceIdentityCollection FunctionalAccessResources { get; set; }

        /// <summary>Gets or sets the permission type of the Resource. </summary>
        [DataMember(Name = "ResourcePermissionType", Order = 30, IsRequired = false)]
        public short ResourcePermissionType { get; set; }

        /// <summary>
        ///  Gets or sets PackageId
        /// </summary>
        [DataMember(Name = "PackageId", Order = 31, IsRequired = false)]
        public string PackageId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets OCRProviderIdentity Property.
        /// </summary>
        [DataMember(Name = "OCRProviderIdentity", Order = 32, IsRequired = false)]
        public Agility.Sdk.Model.Integration.OCR.OCRProviderIdentity OCRProviderIdentity
        {
            // Not pre-created. ConvertFromCoreModel builds a new instance only when the core
            // object has a provider, so a fresh object keeps null otherwise.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the identity of capture solution image
        /// </summary>
        [DataMember(Name = "Image", Order = 33, IsRequired = false)]
        public Assets.AssetIdentity Image
        {
            // ConvertToCoreModel converts it only when it is non-null, yet ConvertFromCoreModel
            // fills it in place, so that direction needs the constructor's instance.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets ExportFieldDataFormat
        /// </summary>
        [DataMember(Name = "ExportFieldDataFormat", Order = 34, IsRequired = false)]
        public short ExportFieldDataFormat
        {
            // Holds the numeric value of the core ExportCaptureFieldDataFormat enumeration. It is
            // cast without a range check, so a code with no named member still travels as its
            // number.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether pdf generation process is enabled for this solution.
        /// </summary>
        [DataMember(Name = "EnablePdfGeneration", Order = 35, IsRequired = false)]
        public bool EnablePdfGeneration { get; set; }

        /// <summary>
        /// Represents pdf generation profile for this solution.
        /// </summary>
        [DataMember(Name = "PdfGenerationProfile", Order = 36, IsRequired = false)]
        public Agility.Sdk.Model.Capture.PdfGeneration.PdfGenerationProfileIdentity PdfGenerationProfile { get; set; }
        /// <summary>Gets or sets the export channel type. </summary>
        [DataMember(Name = "ExportChannelType", Order = 37, IsRequired = false)]
        public short ExportChannelType { get; set; }

        /// <summary>Gets or sets the export Azure Blob settings. </summary>
        [DataMember(Name = "ExportAzureBlobSettings", Order = 38, IsRequired = false)]
        public ExportAzureBlobSettings ExportAzureBlobSettings { get; set; }

        /// <summary>
        /// Gets or sets the process the capture solution is designed with.
        /// </summary>
        [DataMember(Name = "AssociatedProcess", Order = 39, IsRequired = false)]
        public Processes.ProcessWithData AssociatedProcess { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to customize workflows of solution or inherit those
        /// from associated process.
        /// </summary>
        [DataMember(Name = "CustomizeWorkflow", Order = 40, IsRequired = false)]
        public bool CustomizeWorkflow { get; set; }

        /// <summary>
        /// Gets or sets Delete documents after number of days.
        /// </summary>
        [DataMember(Name = "DeleteDocumentsAfterNoOfDays", Order = 41, IsRequired = false)]
        public short DeleteDocumentsAfterNoOfDays { get; set; }

        /// <summary>
        /// Gets or sets azure blob storage configuration settings for import
        /// </summary>
        [DataMember(IsRequired = false, Order = 42)]
        public AzureBlobStorageImportSettings AzureBlobStorageImportSettings
        {
            // The DataMember attribute gives no Name, so the serializer uses the property name,
            // just as the explicit names on the other members do.
            get;

            set;
        }

        /// <summary>
        /// Gets or sets vrs profile settings for import
        /// </summary>
        [DataMember(Name = "ImportScanVrsProfileIdentity", Order = 43, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileIdentity ImportScanVrsProfileIdentity
        {
            // Not created by the constructor. ConvertToCoreModel assigns an empty instance to this
            // object when it is null, then converts that.
            get;

            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether trainable separation flow is enabled for this solution
        /// </summary>
        [DataMember(Name = "IsTrainableSeparationEnabled", Order = 44, IsRequired = false)]
        public bool IsTrainableSeparationEnabled { get; set; }

        /// <summary>
        /// Gets or sets batch class solution processing mode.
        /// </summary>
        [DataMember(Name = "ProcessingMode", Order = 45, IsRequired = false)]
        public short ProcessingMode { get; set; }

        /// <summary>
        /// Gets or sets the email import configuration settings.
        /// </summary>
        [DataMember(Name = "EmailImportSettings", Order = 44, IsRequired = false)]
        public ImportChannelEmailSettings EmailImportSettings { get; set; }

        /// <summary>
        /// Gets or sets the generative AI classification type of this solution.
        /// </summary>
        [DataMember(Name = "GenerativeAIClassificationType", Order = 47, IsRequired = false)]
        public short GenerativeAIClassificationType { get; set; }
        /// <summary>
        /// Gets or sets the page count used for generative AI classification.
        /// </summary>
        [DataMember(Name = "GenerativeAIClassificationPageCount", Order = 48, IsRequired = false)]
        public int GenerativeAIClassificationPageCount { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            // Filled by the data contract serializer with members it does not recognise, so they
            // survive a read and write round trip. Neither converter touches it.
            get;
            set;
        }

        /// <inheritdoc/>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1501:StatementMustNotBeOnSingleLine", Justification = "Reviewed.")]
        public DalsaTix.Core.Model.CaptureSolutions.CaptureSolution ConvertToCoreModel()
        {
            // Builds a new core object each call. Whatever the core constructor sets stays in
            // place for any member skipped below.
            var coreModelObject = new DalsaTix.Core.Model.CaptureSolutions.CaptureSolution();

            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            coreModelObject.Version = this.Version;
            coreModelObject.Description = this.Description;
            coreModelObject.DocumentLanguage = this.DocumentLanguage;

            // The converted items are added one by one to the core object's own DocumentTypes
            // collection, which the core constructor is assumed to create, instead of replacing
            // that collection.
            var coreModelDocTypes = this.DocumentTypes.ConvertToCoreModel();

            foreach (var coreModelDocType in coreModelDocTypes)
            {
                coreModelObject.DocumentTypes.Add(coreModelDocType);
            }

            // These steps and CategoryIdentity are converted without null checks, so they rely on
            // the instances the constructor creates. Verification is handled before validation
            // here, and no order dependency between them is shown.
            coreModelObject.DocumentReviewStep = this.DocumentReviewStep.ConvertToCoreModel();
            coreModelObject.VerificationStep = this.VerificationStep.ConvertToCoreModel();
            coreModelObject.RescanStep = this.RescanStep.ConvertToCoreModel();
            coreModelObject.ValidationStep = this.ValidationStep.ConvertToCoreModel();
            coreModelObject.CategoryIdentity = this.CategoryIdentity.ConvertToCoreModel();
            coreModelObject.LastModified = this.LastModified;
            // Unlike LockedBy below, a missing LastModifiedBy is not skipped. An empty identity is
            // stored on this object and converted, so the core object always gets a value.
            if (this.LastModifiedBy == null)
            {
                this.LastModifiedBy = new Resources.ResourceIdentity();
            }

            coreModelObject.LastModifiedBy = this.LastModifiedBy.ConvertToCoreModel();

            // A null LockedBy leaves the core object's LockedBy at its default rather than an
            // empty identity.
            if (this.LockedBy != null)
            {
                coreModelObject.LockedBy = this.LockedBy.ConvertToCoreModel();
            }

            if (this.ProcessIdentity != null)
            {
                coreModelObject.ProcessIdentity = this.ProcessIdentity.ConvertToCoreModel();
            }

            if (this.ClassificationGroupIdentity != null)
            {
                coreModelObject.ClassificationGroupIdentity = this.ClassificationGroupIdentity.ConvertToCoreModel();
            }

            coreModelObject.GenerateMFPForms = this.GenerateMFPForms;

            if (this.ExtractionStep != null)
            {
                coreModelObject.ExtractionStep = this.ExtractionStep.ConvertToCoreModel();
            }

            // Copied even when null, unlike UploadedDocsFolderId, which is guarded below.
            coreModelObject.ScanCNJFormLink = this.ScanCNJFormLink;
            coreModelObject.ExpectedDuration = this.ExpectedDuration;

            // Guards against copying null. For example, a null here keeps whatever value the core
            // constructor gave the folder id.
            if (this.UploadedDocsFolderId != null)
            {
                coreModelObject.UploadedDocsFolderId = this.UploadedDocsFolderId;
            }

            coreModelObject.DeleteDocumentsWhenJobComplete = this.DeleteDocumentsWhenJobComplete;
            coreModelObject.DeleteDocumentsAfterNoOfDays = this.DeleteDocumentsAfterNoOfDays;
            coreModelObject.DownloadImagesAndData = this.DownloadImagesAndData;
            coreModelObject.TrainingRequired = this.TrainingRequired;
            // A null collection is replaced in place on this object before converting, so later
            // calls see an empty collection instead of null.
            if (this.DownloadZipResources == null)
            {
                this.DownloadZipResources = new Agility.Sdk.Model.Resources.ResourceIdentityCollection();
            }

            var coreResIdentity = DownloadZipResources.ConvertToCoreModel();
            // A core collection is created and filled only when at least one resource converted.
            // With zero items the core property keeps its default; with two items, a new
            // collection receives both.
            if (coreResIdentity.Count > 0)
            {
                coreModelObject.DownloadZipResources = new DalsaTix.Core.Model.Resources.ResourceIdentityCollection();
                foreach (var res in coreResIdentity)
                {
                    coreModelObject.DownloadZipResources.Add(res);
                }
            }

            // Same pattern as LastModifiedBy: a null profile becomes an empty instance on this
            // object, so the core object always receives a converted profile.
            if (this.SeparationProfileIdentity == null)
            {
                this.SeparationProfileIdentity = new Agility.Sdk.Model.Capture.Separation.SeparationProfileIdentity();
            }

            coreModelObject.SeparationProfileIdentity = this.SeparationProfileIdentity.ConvertToCoreModel();
            // Optional: the core UserOperationWorkflow is set only when this object has one.
            if (this.UserOperationWorkflow != null)
            {
                coreModelObject.UserOperationWorkflow = this.UserOperationWorkflow.ConvertToCoreModel();
            }

            // These two collections are written into the core object's existing collections rather
            // than assigned, so the core constructor's instances receive the entries.
            if (this.MaintenanceAccessTokens != null)
            {
                this.MaintenanceAccessTokens.ConvertCollectionToCoreModel(
                    coreModelObject.MaintenanceAccessTokens);
            }

            if (this.FunctionalAccessResources != null)
            {
                this.FunctionalAccessResources.ConvertCollectionToCoreModel(coreModelObject.FunctionalAccessResources);
            }

            // A plain numeric cast from short to the core enumeration, with no range check. For
            // example, 3 becomes (PermissionType)3 whether or not a member has that value.
            coreModelObject.ResourcePermissionType =
                (DalsaTix.Core.Model.Enumerations.PermissionType)this.ResourcePermissionType;
            coreModelObject.PackageId = this.PackageId;

            if (this.OCRProviderIdentity != null)
            {
                coreModelObject.OCRProviderIdentity = this.OCRProviderIdentity.ConvertToCoreModel();
            }

            if (this.Image != null)
            {
                coreModelObject.Image = this.Image.ConvertToCoreModel();
            }

            // Same numeric cast as the permission type. ExportChannelType and ProcessingMode below
            // follow the same rule.
            coreModelObject.ExportFieldDataFormat =
                (DalsaTix.Core.Model.Enumerations.ExportCaptureFieldDataFormat)this.ExportFieldDataFormat;
            coreModelObject.EnablePdfGeneration = this.EnablePdfGeneration;

            // Each optional nested object from here on is converted only when present. When it is
            // null, the core object keeps its constructor default for that member.
            if (this.PdfGenerationProfile != null)
            {
                coreModelObject.PdfGenerationProfile = this.PdfGenerationProfile.ConvertToCoreModel();
            }

            coreModelObject.ExportChannelType = (DalsaTix.Core.Model.Enumerations.ExportChannelType)this.ExportChannelType;

            if (this.ExportAzureBlobSettings != null)
            {
                coreModelObject.ExportAzureBlobSettings = this.ExportAzureBlobSettings.ConvertToCoreModel();
            }

            if (this.AssociatedProcess != null)
            {
                coreModelObject.AssociatedProcess = this.AssociatedProcess.ConvertToCoreModel();
            }

            coreModelObject.CustomizeWorkflow = this.CustomizeWorkflow;

            // The constructor creates this and EmailImportSettings, so they are normally converted
            // unless a caller has set them to null.
            if (this.AzureBlobStorageImportSettings != null)
            {
                coreModelObject.AzureBlobStorageImportSettings =
                    this.AzureBlobStorageImportSettings.ConvertToCoreModel();
            }

            // add the email import settings
            if (this.EmailImportSettings != null)
            {
                coreModelObject.EmailImportSettings = this.EmailImportSettings.ConvertToCoreModel();
            }

            // A null VRS profile is replaced with an empty instance on this object, so the core
            // object always gets a converted profile.
            if (this.ImportScanVrsProfileIdentity == null)
            {
                this.ImportScanVrsProfileIdentity = new Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileIdentity();
            }

            coreModelObject.ImportScanVrsProfileIdentity = this.ImportScanVrsProfileIdentity.ConvertToCoreModel();
            coreModelObject.IsTrainableSeparationEnabled = this.IsTrainableSeparationEnabled;
            // A short to enum cast. A stored value of 2, for instance, becomes
            // (CaptureSolutionProcessingMode)2.
            coreModelObject.ProcessingMode = (DalsaTix.Core.Model.Enumerations.CaptureSolutionProcessingMode)this.ProcessingMode;

            coreModelObject.GenerativeAIClassificationType = (DalsaTix.Core.Model.Enumerations.GenerativeAIClassificationType)this.GenerativeAIClassificationType;

            // The page count is copied as is; no range check applies, so 0 or negative values pass
            // through unchanged.
            coreModelObject.GenerativeAIClassificationPageCount = this.GenerativeAIClassificationPageCount;

            // The returned object shares no SDK instances with this object. Any nested parts are
            // whatever the delegated converters produced.
            return coreModelObject;
        }

        /// <inheritdoc/>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1501:StatementMustNotBeOnSingleLine", Justification = "Reviewed.")]
        public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.CaptureSolution coreModelObject)
        {
            // The argument is checked before any field of this object is touched.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.Version = coreModelObject.Version;
            this.Description = coreModelObject.Description;
            this.DocumentLanguage = coreModelObject.DocumentLanguage;
            // The nested objects here, and those filled later without a guard, are updated in
            // place. So DocumentTypes, the steps, the identities, DownloadZipResources, the two
            // access collections and Image must all be non-null, as the constructor makes them.
            this.DocumentTypes.ConvertFromCoreModel(coreModelObject.DocumentTypes);
            this.DocumentReviewStep.ConvertFromCoreModel(coreModelObject.DocumentReviewStep);
            this.ValidationStep.ConvertFromCoreModel(coreModelObject.ValidationStep);
            this.VerificationStep.ConvertFromCoreModel(coreModelObject.VerificationStep);
            this.RescanStep.ConvertFromCoreModel(coreModelObject.RescanStep);
            this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            this.LastModified = coreModelObject.LastModified;
           // ConvertToCoreModel tolerates a null LastModifiedBy, but this direction calls into it
           // directly, so it must hold an instance before this call.
           this.LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);
           this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
           this.ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
           this.ClassificationGroupIdentity.ConvertFromCoreModel(coreModelObject.ClassificationGroupIdentity);
            this.GenerateMFPForms = coreModelObject.GenerateMFPForms;
            // When the core object has no extraction step, this object's existing step is kept
            // unchanged rather than cleared.
            if (coreModelObject.ExtractionStep != null)
            {
                this.ExtractionStep.ConvertFromCoreModel(coreModelObject.ExtractionStep);
            }

            this.ScanCNJFormLink = coreModelObject.ScanCNJFormLink;
            this.ExpectedDuration = coreModelObject.ExpectedDuration;

            // A null folder id on the core side keeps this object's current value. On a new object
            // that value is an empty string.
            if (coreModelObject.UploadedDocsFolderId != null)
            {
                this.UploadedDocsFolderId = coreModelObject.UploadedDocsFolderId;
            }

            this.DownloadImagesAndData = coreModelObject.DownloadImagesAndData;
            this.DeleteDocumentsWhenJobComplete = coreModelObject.DeleteDocumentsWhenJobComplete;
            this.DeleteDocumentsAfterNoOfDays = coreModelObject.DeleteDocumentsAfterNoOfDays;
            this.TrainingRequired = coreModelObject.TrainingRequired;
            // Filled in place even when the core object's collection is empty or defaulted; this
            // object's collection instance is reused.
            this.DownloadZipResources.ConvertFromCoreModel(coreModelObject.DownloadZipResources);
            // The existing profile instance is filled only when the core object has one; otherwise
            // it keeps its previous contents.
            if (coreModelObject.SeparationProfileIdentity != null)
            {
                this.SeparationProfileIdentity.ConvertFromCoreModel(coreModelObject.SeparationProfileIdentity);
            }

            // A fresh instance replaces any previous workflow when the core object has one. When
            // it does not, the previous value, null on a new object, is left untouched.
            if (coreModelObject.UserOperationWorkflow != null)
            {
                this.UserOperationWorkflow = new Processes.ProcessIdentity();
                this.UserOperationWorkflow.ConvertFromCoreModel(coreModelObject.UserOperationWorkflow);
            }

            // Both access collections are filled in place without checking the core side, so the
            // core object is expected to supply them.
            this.MaintenanceAccessTokens.ConvertFromCoreModel(coreModelObject.MaintenanceAccessTokens);
            this.FunctionalAccessResources.ConvertFromCoreModel(coreModelObject.FunctionalAccessResources);
            // The enum value is cast back to its numeric code, reversing the cast made in
            // ConvertToCoreModel.
            this.ResourcePermissionType = (short)coreModelObject.ResourcePermissionType;
            this.PackageId = coreModelObject.PackageId;

            // From here on, each optional member gets a fresh instance when the core object has
            // one and is left as it was otherwise. So a reused SDK object can keep values that the
            // core object lacks.
            if (coreModelObject.OCRProviderIdentity != null)
            {
                this.OCRProviderIdentity = new Sdk.Model.Integration.OCR.OCRProviderIdentity();
                this.OCRProviderIdentity.ConvertFromCoreModel(coreModelObject.OCRProviderIdentity);
            }

            // Unlike the optional members, Image is filled in place without a guard on either
            // side.
            this.Image.ConvertFromCoreModel(coreModelObject.Image);
            this.ExportFieldDataFormat = (short)coreModelObject.ExportFieldDataFormat;
            this.EnablePdfGeneration = coreModelObject.EnablePdfGeneration;

            // The constructor already made a profile instance, but a new one is created here so no
            // earlier state leaks into the result. A null core profile keeps the constructor's
            // empty instance.
            if (coreModelObject.PdfGenerationProfile != null)
            {
                this.PdfGenerationProfile = new Capture.PdfGeneration.PdfGenerationProfileIdentity();
                this.PdfGenerationProfile.ConvertFromCoreModel(coreModelObject.PdfGenerationProfile);
            }

            // Stored as the enumeration's numeric value, matching the cast used when converting to
            // the core model.
            this.ExportChannelType = (short)coreModelObject.ExportChannelType;

            if (coreModelObject.ExportAzureBlobSettings != null)
            {
                this.ExportAzureBlobSettings = new ExportAzureBlobSettings();
                this.ExportAzureBlobSettings.ConvertFromCoreModel(coreModelObject.ExportAzureBlobSettings);
            }

            if (coreModelObject.AssociatedProcess != null)
            {
                this.AssociatedProcess = new Processes.ProcessWithData();
                this.AssociatedProcess.ConvertFromCoreModel(coreModelObject.AssociatedProcess);
            }

            // The VRS profile is not pre-created, so on a new object it stays null unless the core
            // object provides one. ConvertToCoreModel later treats that null as an empty profile.
            if (coreModelObject.ImportScanVrsProfileIdentity != null)
            {
                this.ImportScanVrsProfileIdentity = new Capture.Scanning.ScanVrsProfileIdentity();
                this.ImportScanVrsProfileIdentity.ConvertFromCoreModel(coreModelObject.ImportScanVrsProfileIdentity);
            }

            this.CustomizeWorkflow = coreModelObject.CustomizeWorkflow;

            // Import settings for blob storage and email are rebuilt from scratch when present;
            // otherwise the constructor's default instances remain.
            if (coreModelObject.AzureBlobStorageImportSettings != null)
            {
                this.AzureBlobStorageImportSettings = new AzureBlobStorageImportSettings();
                this.AzureBlobStorageImportSettings.ConvertFromCoreModel(coreModelObject.AzureBlobStorageImportSettings);
            }

            if (coreModelObject.EmailImportSettings != null)
            {
                this.EmailImportSettings = new ImportChannelEmailSettings();
                this.EmailImportSettings.ConvertFromCoreModel(coreModelObject.EmailImportSettings);
            }

            this.IsTrainableSeparationEnabled = coreModelObject.IsTrainableSeparationEnabled;
            // The processing mode and generative AI type go back to their short codes. The page
            // count is copied as an int.
            this.ProcessingMode = (short)coreModelObject.ProcessingMode;

            this.GenerativeAIClassificationType = (short)coreModelObject.GenerativeAIClassificationType;
            this.GenerativeAIClassificationPageCount = coreModelObject.GenerativeAIClassificationPageCount;
        }
    }
}
