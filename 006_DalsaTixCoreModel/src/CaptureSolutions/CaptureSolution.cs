namespace DalsaTix.Core.Model.CaptureSolutions
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using Capture;
    using Capture.PdfGeneration;
    using Capture.Scanning;
    using Capture.Separation;
    using Categories;
    using Enumerations;
    using Processes;
    using Resources;
    using Forms;
    using Integration.OCR;
    using Assets;

    /// <summary>
    /// This provides CaptureSolution data contract.
    /// </summary>
    [DataContract]
    public class CaptureSolution
    {
        /// <summary>
        /// Backing field shared by ExpectedDuration and ExpectedSolutionDuration, so both always
        /// describe the same duration.
        /// </summary>
        private TimeSpan expectedDuration;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureSolution"/> class.
        /// </summary>
        public CaptureSolution()
        {
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets PrimaryKey.
        /// </summary>
        [DataMember]
        public string Id
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [DataMember]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Version.
        /// </summary>
        [DataMember]
        public double Version
        {
            // The whole part is raised by a major increment and the hundredths by a minor one; see
            // IncrementVersion.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        [DataMember]
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DocumentLanguage.
        /// </summary>
        [DataMember]
        public string DocumentLanguage
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DocumentTypes.
        /// </summary>
        [DataMember]
        [XmlElement(Namespace = "CaptureSolutionDocumentTypes")]
        public DocumentTypeCollection DocumentTypes
        {
            // The XmlElement namespace above is part of the stored XML shape. Changing it stops
            // existing XML documents from binding to this property.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DocumentReviewStep.
        /// </summary>
        [DataMember]
        public CaptureSolutionStep DocumentReviewStep
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ValidationReview Step.
        /// </summary>
        [DataMember]
        public ValidationStep ValidationStep
        {
            get;
            set;
        }

        [DataMember]
        public CaptureSolutionStep VerificationStep
        {
            get;
            set;
        }

        [DataMember]
        public CaptureSolutionStep RescanStep
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the CategoryIdentity.
        /// </summary>
        [DataMember]
        public CategoryIdentity CategoryIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the LastModifiedBy.
        /// </summary>
        [DataMember]
        public ResourceIdentity LastModifiedBy
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the LastModified.
        /// </summary>
        [DataMember]
        public DateTime LastModified
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the LockedBy.
        /// </summary>
        [DataMember]
        public ResourceIdentity LockedBy
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ProcessIdentity.
        /// </summary>
        [DataMember]
        public ProcessIdentity ProcessIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ClassificationGroupIdentity.
        /// </summary>
        [DataMember]
        public ClassificationGroupIdentity ClassificationGroupIdentity
        {
            get;
            set;
        }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "ok")]
        public bool GenerateMFPForms
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ExtractionStep.
        /// </summary>
        [DataMember]
        public CaptureSolutionStep ExtractionStep
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets ScanCNJFormLink.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "ok")]
        public string ScanCNJFormLink
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ExpectedDuration.
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public TimeSpan ExpectedDuration
        {
            get
            {
                return this.expectedDuration;
            }

            set
            {
                this.expectedDuration = value;
            }
        }

        /// <summary>
        /// XML-only mirror of ExpectedDuration in ticks, because ExpectedDuration is excluded from
        /// XmlSerializer output. This property is not a DataMember, so data contract messages carry
        /// only ExpectedDuration. Example: 90 minutes is 54,000,000,000 ticks.
        /// </summary>
        [XmlElement("ExpectedSolutionDuration")]
        public long ExpectedSolutionDuration
        {
            get
            {
                return this.expectedDuration.Ticks;
            }

            set
            {
                // One tick is 100 nanoseconds. A negative value gives a negative duration rather
                // than an error.
                this.expectedDuration = new TimeSpan(value);
            }
        }
        
        /// <summary>
        /// Gets or sets the UploadedDocsFolderId.
        /// </summary>
        [DataMember]
        public string UploadedDocsFolderId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DownloadImagesAndData.
        /// </summary>
        [DataMember]
        public bool DownloadImagesAndData
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DeleteDocumentsWhenJobComplete.
        /// </summary>
        [DataMember]
        public bool DeleteDocumentsWhenJobComplete
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DeleteDocumentsAfterNoOfDays.
        /// </summary>
        [DataMember]
        public short DeleteDocumentsAfterNoOfDays
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets TrainingRequired.
        /// </summary>
        [DataMember]
        public bool TrainingRequired
        {
            get;
            set;
        }

        [DataMember]
        public ResourceIdentityCollection DownloadZipResources
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets SeparationProfileIdentity.
        /// </summary>
        [DataMember]
        public SeparationProfileIdentity SeparationProfileIdentity
        {
            get;
            set;
        }        

        /// <summary>
        /// Gets or sets UserOperationWorkflow.
        /// </summary>
        [DataMember]
        public ProcessIdentity UserOperationWorkflow
        {
            get;
            set;
        }

        [DataMember]
        public ResourceAccessCollection MaintenanceAccessTokens
        {
            get;
            set;
        }

        [DataMember]
        public ResourceIdentityCollection FunctionalAccessResources
        {
            get;
            set;
        }

        /// <summary>
        /// Not set in Initialize, so it holds the enum's zero value unless assigned or read from
        /// the payload.
        /// </summary>
        [DataMember]
        public PermissionType ResourcePermissionType
        {
            get;
            set;
        }

        [DataMember]
        public string PackageId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets OCRProviderIdentity.
        /// </summary>
        [DataMember]
        public OCRProviderIdentity OCRProviderIdentity
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets Image.
        /// </summary>
        [DataMember]
        public AssetIdentity Image
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets ExportFieldDataFormat.
        /// </summary>
        [DataMember]
        public ExportCaptureFieldDataFormat ExportFieldDataFormat
        {
            get; 
            set;
        }

        /// <summary>
        /// Gets or sets EnablePdfGeneration
        /// </summary>
        [DataMember]
        public bool EnablePdfGeneration
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets PdfGenerationProfile
        /// </summary>
        [DataMember]
        public PdfGenerationProfileIdentity PdfGenerationProfile
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ExportChannelType.
        /// </summary>
        [DataMember]
        public ExportChannelType ExportChannelType
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the ExportAzureBlobSettings.
        /// </summary>
        [DataMember]
        public ExportAzureBlobSettings ExportAzureBlobSettings
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the AssociatedProcess.
        /// </summary>
        [DataMember]
        public ProcessWithData AssociatedProcess
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets CustomizeWorkflow.
        /// </summary>
        [DataMember]
        public bool CustomizeWorkflow
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the AzureBlobStorageImportSettings.
        /// </summary>
        [DataMember]
        public AzureBlobStorageImportSettings AzureBlobStorageImportSettings
        {
            get;
            set;
        }

        [DataMember]
        public ScanVrsProfileIdentity ImportScanVrsProfileIdentity
        {
            get;
            set;
        }

        [DataMember]
        public AllowedProcessCollection AssociatedItems
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets IsTrainableSeparationEnabled
        /// </summary>
        [DataMember]
        public bool IsTrainableSeparationEnabled
        {
            get;
            set;
        }

        [DataMember]
        public CaptureSolutionProcessingMode ProcessingMode
        {
            get;
            set;
        }

        [DataMember]
        public ImportChannelEmailSettings EmailImportSettings
        {
            get;
            set;
        }

        [DataMember]
        public GenerativeAIClassificationType GenerativeAIClassificationType
        {
            get;
            set;
        }

        [DataMember]
        public int GenerativeAIClassificationPageCount
        {
            get;
            set;
        }
        
        /// <summary>
        /// Initializes the class.
        /// </summary>
        private void Initialize()
        {
            // The five steps, LastModifiedBy, UserOperationWorkflow, OCRProviderIdentity and
            // AssociatedProcess start null. Every other reference member gets an empty instance,
            // so only those need null checks.
            this.Id = string.Empty;
            this.Name = string.Empty;
            this.Version = 0;
            this.Description = string.Empty;
            this.DocumentLanguage = string.Empty;
            this.DocumentTypes = new DocumentTypeCollection();
            this.DocumentReviewStep = null;
            this.RescanStep = null;
            this.VerificationStep = null;
            this.ValidationStep = null;
            this.CategoryIdentity = new CategoryIdentity();
            this.LastModifiedBy = null;
            // Uses local time, not UTC. A payload without LastModified leaves the time of
            // deserialization here, not the time it was saved.
            this.LastModified = DateTime.Now;
            this.LockedBy = new ResourceIdentity();
            this.GenerateMFPForms = false;
            this.ProcessIdentity = new ProcessIdentity();
            this.ClassificationGroupIdentity = new ClassificationGroupIdentity();
            this.ExtractionStep = null;
            this.ScanCNJFormLink = string.Empty;
            this.ExpectedDuration = TimeSpan.Zero;
            this.UploadedDocsFolderId = string.Empty;
            this.DownloadImagesAndData = false;
            this.DeleteDocumentsWhenJobComplete = false;
            this.DeleteDocumentsAfterNoOfDays = 0;
            this.TrainingRequired = false;
            this.DownloadZipResources = new ResourceIdentityCollection();
            this.SeparationProfileIdentity = new SeparationProfileIdentity();
            this.UserOperationWorkflow = null;
            this.FunctionalAccessResources = new ResourceIdentityCollection();
            this.MaintenanceAccessTokens = new ResourceAccessCollection();
            this.PackageId = string.Empty;
            this.OCRProviderIdentity = null;
            this.Image = new AssetIdentity();
            this.ExportFieldDataFormat = ExportCaptureFieldDataFormat.CSV;
            this.EnablePdfGeneration = false;
            this.PdfGenerationProfile = new PdfGenerationProfileIdentity();
            // The export channel defaults to None, yet ExportAzureBlobSettings is still populated.
            // Its presence alone does not show that blob export is selected.
            this.ExportChannelType = ExportChannelType.None;
            this.ExportAzureBlobSettings = new ExportAzureBlobSettings();
            this.ImportScanVrsProfileIdentity = new ScanVrsProfileIdentity();
            this.AssociatedProcess = null;
            this.CustomizeWorkflow = false;
            this.AssociatedItems = new AllowedProcessCollection();
            this.IsTrainableSeparationEnabled = false;
            this.ProcessingMode = CaptureSolutionProcessingMode.Folder;
            this.EmailImportSettings = new ImportChannelEmailSettings();
            this.GenerativeAIClassificationType = GenerativeAIClassificationType.GenerativeAIClsNotUsed;
            this.GenerativeAIClassificationPageCount = 0;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer creates the object without calling the constructor, so all
            // defaults come from here. Absent members keep them.
            this.Initialize();
        }

        /// <summary>
        /// Increments the version.
        /// </summary>
        /// <param name="nextMajorVersion">if set to <c>true</c> [next major version].</param>
        public void IncrementVersion(bool nextMajorVersion)
        {
            // A major increment drops the hundredths and adds one: 2.37 becomes 3.0, and 0 becomes
            // 1.
            if (nextMajorVersion)
            {
                this.Version = Math.Floor(this.Version) + 1.0;

                return;
            }

            // A minor increment adds one hundredth: 2.37 becomes 2.38. 2.99 becomes 3.0, which
            // then looks like a major version.
            this.Version += 0.01;

            // 0.01 has no exact binary double form, so the sum can land slightly off two decimals.
            // Rounding to two places stops that error from building up over repeated increments.
            this.Version = Math.Round(this.Version, 2);
        }
    }
}
