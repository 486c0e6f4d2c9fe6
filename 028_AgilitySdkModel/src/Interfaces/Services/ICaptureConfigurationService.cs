namespace Agility.Sdk.Model.Interfaces.Services
{
    using DocumentType = Agility.Sdk.Model.Capture.DocumentType;
    using DocumentTypeCollection = Agility.Sdk.Model.Capture.DocumentTypeCollection;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    using Agility.Sdk.Model.Capture;
    using Agility.Sdk.Model.Capture.Scanning;
    using Agility.Sdk.Model.Capture.Import;
    using Agility.Sdk.Model.Capture.Separation;
    using Agility.Sdk.Model.Capture.PdfGeneration;
    using Agility.Sdk.Model.Capture.Formatting;
    using Agility.Sdk.Model.Capture.Validation;
    using Agility.Sdk.Model.Categories;
    using Agility.Sdk.Model.Forms.Events;

    using Agility.Sdk.Model.CaptureSolutions;
    using Agility.Sdk.Model.Search;
    using DalsaTix.Integration.Common.ErrorHandling;

    /// <summary>The capture configuration service.</summary>
    [ServiceContract(Name = "ICaptureConfigurationService", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface ICaptureConfigurationService
    {
        #region Doc Type Members

        /// <summary>Gets the document type metadata as xml.</summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="classificationGroupIdentity">The classification group identity.</param>
        /// <returns>The Document Types xml document</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeXmlCollection GetDocumentTypesAsXml(string sessionId, ClassificationGroupIdentity classificationGroupIdentity);

        /// <summary>Gets the document type summaries.</summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="classificationGroupIdentity">The classification group identity.</param>
        /// <returns>The Document Type collection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeCollection GetDocumentTypes(string sessionId, ClassificationGroupIdentity classificationGroupIdentity);

        /// <summary>Gets the document Type.</summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <returns>The Document type</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentType GetDocumentType(string sessionId, DocumentTypeIdentity documentTypeIdentity);

        /// <summary>Gets the document Type as XML.</summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <returns>The Document Type XML document</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetDocumentTypeAsXml(string sessionId, DocumentTypeIdentity documentTypeIdentity);

        #endregion

        #region Folder Type Members

        /// <summary>The save folder type.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="folderType">The folder type to save.</param>
        /// <param name="status">The status of the folder type to save.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveFolderType(string sessionId, FolderType folderType, short status);

        /// <summary>The lock folder type.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="folderTypeIdentity">The folder type identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LockFolderType(string sessionId, FolderTypeIdentity folderTypeIdentity);

        /// <summary>The unlock folder type.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="folderTypeIdentity">The folder type identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnlockFolderType(string sessionId, FolderTypeIdentity folderTypeIdentity);

        /// <summary>The force unlock folder type.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="folderTypeIdentity">The folder type identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ForceUnlockFolderType(string sessionId, FolderTypeIdentity folderTypeIdentity);

        /// <summary>The delete folder type.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="folderTypeIdentity">The folder type identity.</param>
        /// <param name="deletePreviousVersions">The delete previous versions.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteFolderType(string sessionId, FolderTypeIdentity folderTypeIdentity, bool deletePreviousVersions);

        /// <summary>The get folder types.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="folderTypeFilter">The folder type filter.</param>
        /// <returns>The folder type summary collection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FolderTypeSummaryCollection GetFolderTypes(string sessionId, FolderTypeFilter folderTypeFilter);

        /// <summary>The get folder type versions.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="folderTypeIdentity">The folder type identity.</param>
        /// <returns>The <see cref="VersionCollection" />.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VersionCollection GetFolderTypeVersions(string sessionId, FolderTypeIdentity folderTypeIdentity);

        /// <summary>The get folder type.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="folderTypeIdentity">The folder type identity.</param>
        /// <returns>The folder type.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FolderType GetFolderType(string sessionId, FolderTypeIdentity folderTypeIdentity);

        /// <summary>The get folder type configuration.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="folderTypeIdentity">The folder type identity.</param>
        /// <returns>The folder type.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FolderType GetFolderTypeConfiguration(string sessionId, FolderTypeIdentity folderTypeIdentity);

        /// <summary>Gets the folder type AS XML.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="folderTypeIdentity">The folder type identity.</param>
        /// <returns>The folder type as an xml document.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetFolderTypeAsXml(string sessionId, FolderTypeIdentity folderTypeIdentity);

        #endregion

        #region Document Group (CSP) Methods

        /// <summary>The save document group.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentGroup">The document group.</param>
        /// <param name="status">The status.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveDocumentGroup(string sessionId, DocumentGroup documentGroup, short status);

        /// <summary>The save document group.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentGroup">The document group.</param>
        /// <param name="status">The status.</param>
        /// <param name="releaseAssociatedClassificationGroups">A value indicating whether associated classification groups should be released after successfully saving them.</param>
        /// <returns>The capture error collection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaptureErrorCollection SaveDocumentGroup2(string sessionId, DocumentGroup documentGroup, short status, bool releaseAssociatedClassificationGroups);

        /// <summary>The save document group.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentGroup">The document group.</param>
        /// <param name="options">The options.</param>
        /// <returns>The capture error collection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaptureErrorCollection SaveDocumentGroup3(string sessionId, DocumentGroup documentGroup, SaveDocumentGroupOptions options);

        /// <summary>The lock document group.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LockDocumentGroup(string sessionId, DocumentGroupIdentity documentGroupIdentity);

        /// <summary>The unlock document group.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnlockDocumentGroup(string sessionId, DocumentGroupIdentity documentGroupIdentity);

        /// <summary>The force unlock document group.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ForceUnlockDocumentGroup(string sessionId, DocumentGroupIdentity documentGroupIdentity);

        /// <summary>The delete document group.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        /// <param name="deletePreviousVersions">The delete previous versions.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteDocumentGroup(string sessionId, DocumentGroupIdentity documentGroupIdentity, bool deletePreviousVersions);

        /// <summary>The delete document group.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        /// <param name="options">The options.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteDocumentGroup2(string sessionId, DocumentGroupIdentity documentGroupIdentity, DeleteDocumentGroupOptions options);

        /// <summary>The get document groups.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentGroupFilter">The document group filter.</param>
        /// <returns>The Document Group summary collection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentGroupSummaryCollection GetDocumentGroups(string sessionId, DocumentGroupFilter documentGroupFilter);

        /// <summary>The search document types with custom zoom.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentGroupFilter">The document group filter.</param>
        /// <returns>The <see cref="SearchArtifactsResultCollection"/>.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SearchArtifactsResultCollection SearchDocumentTypesWithCustomZoom(string sessionId, DocumentGroupFilter documentGroupFilter);

        /// <summary>The search document and activity variants.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentGroupFilter">The document group filter.</param>
        /// <returns>The <see cref="SearchArtifactsResultCollection"/>.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SearchArtifactsResultCollection SearchDocumentAndActivityVariants(string sessionId, DocumentGroupFilter documentGroupFilter);

        /// <summary>The get document group versions.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        /// <returns>The <see cref="VersionCollection"/>.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VersionCollection GetDocumentGroupVersions(string sessionId, DocumentGroupIdentity documentGroupIdentity);

        /// <summary>The get document group.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        /// <returns>The document group.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentGroup GetDocumentGroup(string sessionId, DocumentGroupIdentity documentGroupIdentity);

        /// <summary>The get document group configuration.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        /// <returns>The document group.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentGroup GetDocumentGroupConfiguration(string sessionId, DocumentGroupIdentity documentGroupIdentity);

        #endregion

        #region Classification Group Methods

        /// <summary>The save classification group.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="classificationGroup">The classification group.</param>
        /// <param name="status">The status.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveClassificationGroup(string sessionId, ClassificationGroup classificationGroup, short status);

        /// <summary>The save classification group.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="classificationGroup">The classification group.</param>
        /// <param name="status">The status.</param>
        /// <param name="options">The save options</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveClassificationGroup2(string sessionId, ClassificationGroup classificationGroup, short status, SaveClassificationGroupOptions options);

        /// <summary>The lock classification group.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="classificationGroupIdentity">The classification group identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LockClassificationGroup(string sessionId, ClassificationGroupIdentity classificationGroupIdentity);

        /// <summary>The unlock classification group.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="classificationGroupIdentity">The classification group identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnlockClassificationGroup(string sessionId, ClassificationGroupIdentity classificationGroupIdentity);

        /// <summary>The force unlock classification group.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="classificationGroupIdentity">The classification group identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ForceUnlockClassificationGroup(string sessionId, ClassificationGroupIdentity classificationGroupIdentity);

        /// <summary>The delete classification group.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="classificationGroupIdentity">The classification group identity.</param>
        /// <param name="deletePreviousVersions">The delete previous versions.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteClassificationGroup(string sessionId, ClassificationGroupIdentity classificationGroupIdentity, bool deletePreviousVersions);

        /// <summary>The delete classification group.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="classificationGroupIdentity">The classification group identity.</param>
        /// <param name="deletePreviousVersions">The delete previous versions.</param>
        /// <param name="options">The delete options</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteClassificationGroup2(string sessionId, ClassificationGroupIdentity classificationGroupIdentity, bool deletePreviousVersions, DeleteClassificationGroupOptions options);

        /// <summary>The get classification groups.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="classificationGroupFilter">The classification group filter.</param>
        /// <returns>The classification group summary collection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ClassificationGroupSummaryCollection GetClassificationGroups(string sessionId, ClassificationGroupFilter classificationGroupFilter);

        /// <summary>The get classification group versions.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="classificationGroupIdentity">The classification group identity.</param>
        /// <returns>The <see cref="VersionCollection"/>.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VersionCollection GetClassificationGroupVersions(string sessionId, ClassificationGroupIdentity classificationGroupIdentity);

        /// <summary>Gets the version summary for a given classification group, returns both released and processing versions.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="classificationGroupIdentity">The classification group identity.</param>
        /// <returns>The version summaries.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VersionSummaryCollection GetClassificationGroupVersions2(string sessionId, ClassificationGroupIdentity classificationGroupIdentity);

        /// <summary>Gets the version summary for a given document group, returns both released and processing versions.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        /// <returns>The version summaries.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VersionSummaryCollection GetDocumentGroupVersions2(string sessionId, DocumentGroupIdentity documentGroupIdentity);

        /// <summary>Gets the version summary for a given folder type, returns both released and processing versions.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="folderTypeIdentity">The folder type identity.</param>
        /// <returns>The version summaries.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VersionSummaryCollection GetFolderTypeVersions2(string sessionId, FolderTypeIdentity folderTypeIdentity);

        /// <summary>The get classification group.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="classificationGroupIdentity">The classification group identity.</param>
        /// <returns>The classification group.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ClassificationGroup GetClassificationGroup(string sessionId, ClassificationGroupIdentity classificationGroupIdentity);

        #endregion

        #region Common Methods

        /// <summary>The get document type field groups.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentType">The document type.</param>
        /// <returns>The <see cref="FieldGroupSummaryCollection"/>.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldGroupSummaryCollection GetDocumentTypeFieldGroups(string sessionId, DocumentTypeIdentity documentType);

        /// <summary>The get document type fields.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentType">The document type.</param>
        /// <param name="fieldGroup">The field group.</param>
        /// <returns>The <see cref="FieldSummaryCollection"/>.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldSummaryCollection GetDocumentTypeFields(string sessionId, DocumentTypeIdentity documentType, FieldGroupIdentity fieldGroup);

        /// <summary>The get folder type field groups.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="folderType">The folder type.</param>
        /// <returns>The <see cref="FieldGroupSummaryCollection"/>.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldGroupSummaryCollection GetFolderTypeFieldGroups(string sessionId, FolderTypeIdentity folderType);

        /// <summary>The get folder type fields.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="folderType">The folder type.</param>
        /// <param name="fieldGroup">The field group.</param>
        /// <returns>The <see cref="FieldSummaryCollection"/>.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldSummaryCollection GetFolderTypeFields(string sessionId, FolderTypeIdentity folderType, FieldGroupIdentity fieldGroup);

        /// <summary>Gets the document group Identity.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentTypeIdentity">The document type Identity.</param>
        /// <returns>The document group Identity.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentGroupIdentity GetDocumentGroupIdentity(string sessionId, DocumentTypeIdentity documentTypeIdentity);

        /// <summary>Gets the document type field attributes.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>The field attributes available.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldAttributeCollection GetDocumentTypeFieldAttributes(string sessionId);

        /// <summary>Gets the folder type field attributes.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>The field attributes available.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldAttributeCollection GetFolderTypeFieldAttributes(string sessionId);

        #endregion

        #region Scan Profile Methods

        /// <summary>Determines if a VRS profile is in use by a document processes.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="scanVrsProfile">The scan vrs profile identity.</param>
        /// <returns>A flag indicating whether the scan profile is in use.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct the Spelling", Justification = "This name should be required")]
        bool IsScanVrsProfileInUse(string sessionId, ScanVrsProfileIdentity scanVrsProfile);

        /// <summary>Gets a scan vrs profile by name.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="profileIdentity">The profile Identity.</param>
        /// <returns>The <see cref="ScanVrsProfile" /> if found, or null.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct the Spelling", Justification = "This name should be required")]
        ScanVrsProfile GetScanVrsProfile(string sessionId, ScanVrsProfileIdentity profileIdentity);

        #endregion

        #region Import Profile Methods

        /// <summary>Gets the document conversion profile.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="profileIdentity">The profile identity.</param>
        /// <returns>The <see cref="DocumentConversionProfile" />.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct the Spelling", Justification = "This name should be required")]
        DocumentConversionProfile GetDocConversionProfile(string sessionId, DocumentConversionProfileIdentity profileIdentity);

        #endregion

        #region Separation Profile Methods

        /// <summary>Determines if a separation profile is in use by document types.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="separationProfile">The separation profile identity.</param>
        /// <returns>A flag indicating whether the separation profile is in use.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsSeparationProfileInUse(string sessionId, SeparationProfileIdentity separationProfile);

        #endregion

        #region Pdf Generation Profile Methods

        /// <summary>Determines if a pdf generation profile is in use by document types.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="pdfGenerationProfile">The PDF generation profile Identity.</param>
        /// <returns>A flag indicating whether the PDF generation profile is in use.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsPdfGenerationProfileInUse(string sessionId, PdfGenerationProfileIdentity pdfGenerationProfile);

        #endregion

        #region OnlineLearning

        /// <summary>Gets the document groups with online learning enabled.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>The collection of document group identity.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentGroupIdentityCollection GetDocumentGroupsWithOnlineLearningEnabled(string sessionId);

        /// <summary>Gets the new samples for a specific online learning folder.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="onlineLearningFolderId">The online learning folder id.</param>
        /// <returns>The zip stream with the new samples.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        byte[] GetNewSamples(string sessionId, string onlineLearningFolderId);

        /// <summary>Gets a new sample set chunk.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="onlineLearningFolderId">The online learning folder id.</param>
        /// <param name="restart">if set to <c>true</c> [restart].</param>
        /// <param name="maxSize">The maximum size.</param>
        /// <param name="maxDocs">max Docs.</param>
        /// <returns>The sample set chunk.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        byte[] GetNewSampleChunk(string sessionId, string onlineLearningFolderId, bool restart, int maxSize, int maxDocs);

        /// <summary>Gets the available new samples count for a specific online learning folder.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="onlineLearningFolderId">The online learning folder id.</param>
        /// <returns>The available samples count.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int AvailableNewSamples(string sessionId, string onlineLearningFolderId);

        /// <summary>Resets the new samples for a specific online learning folder.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="onlineLearningFolderId">The online learning folder id.</param>
        /// <returns>The number of samples.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int ResetNewSamples(string sessionId, string onlineLearningFolderId);

        /// <summary>Deletes the downloaded new samples for a specific online learning folder.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="onlineLearningFolderId">The online learning folder id.</param>
        /// <returns>The number of samples deleted.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int DeleteDownloadedNewSamples(string sessionId, string onlineLearningFolderId);

        #endregion

        #region Formatters

        /// <summary>Adds formatter method.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="fieldFormatter">The Field Formatter.</param>
        /// <returns>The formatter identity.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormatterIdentity AddFieldFormatter(string sessionId, FieldFormatter fieldFormatter);

        /// <summary>get formatter method .</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="formatterIdentity">The formatter identity.</param>
        /// <returns>The field formatter.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        FieldFormatter GetFieldFormatter(string sessionId, FormatterIdentity formatterIdentity);

        /// <summary>updates formatter.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="fieldFormatter">The Field Formatter.</param>
        /// <param name="overwrite">The overwrite.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateFieldFormatter(string sessionId, FieldFormatter fieldFormatter, bool overwrite);

        /// <summary>The delete field formatter.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="formatterIdentity">The formatter identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteFieldFormatter(string sessionId, FormatterIdentity formatterIdentity);

        /// <summary>The get field Formatters.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="category">The category.</param>
        /// <returns>The formatter summary collection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormatterSummaryCollection GetFieldFormatters(string sessionId, CategoryIdentity category);

        #endregion

        #region Validators

        /// <summary>Adds validator method.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="fieldValidator">The global field validator.</param>
        /// <returns>The Validator identity.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ValidatorIdentity AddFieldValidator(string sessionId, GlobalFieldValidator fieldValidator);

        /// <summary>Gets validator method.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="validatorIdentity">The validator identity.</param>
        /// <returns>The global field validator.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        GlobalFieldValidator GetFieldValidator(string sessionId, ValidatorIdentity validatorIdentity);

        /// <summary>Update validator method.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="fieldValidator">The Field Validator.</param>
        /// <param name="overwrite">The overwrite.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateFieldValidator(string sessionId, GlobalFieldValidator fieldValidator, bool overwrite);

        /// <summary>The delete field validator.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="validatorIdentity">The validator identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteFieldValidator(string sessionId, ValidatorIdentity validatorIdentity);

        /// <summary>The get field validators.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="categoryIdentity">The category identity.</param>
        /// <param name="specificValidators">The specific validators.</param>
        /// <returns>The validator summary collection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ValidatorSummaryCollection GetFieldValidators(string sessionId, CategoryIdentity categoryIdentity, ValidatorIdentityCollection specificValidators);

        #endregion Validators

        #region Fuzzy Databases

        /// <summary>Gets all the fuzzy databases for a given document type.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentType">The document type identity.</param>
        /// <returns>The fuzzy databases for the document type.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FuzzyDatabaseCollection GetFuzzyDatabasesForDocumentType(string sessionId, DocumentTypeIdentity documentType);

        /// <summary>Gets the specified fuzzy database for the given document type.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentType">The document type identity.</param>
        /// <param name="fuzzyDatabase">The fuzzy database identity.</param>
        /// <returns>The specified fuzzy database.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FuzzyDatabase GetFuzzyDatabaseForDocumentType(string sessionId, DocumentTypeIdentity documentType, FuzzyDatabaseIdentity fuzzyDatabase);

        #endregion

        #region Document Type Forms

        /// <summary>Updates the document type forms.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <param name="forms">The forms.</param>
        /// <param name="checkAllLocks">Indicates whether all the forms should be checked for locks, flagged false, it only checks for locks on forms under the root node.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDocumentTypeForms(string sessionId, DocumentTypeIdentity documentTypeIdentity, CaptureForms forms, bool checkAllLocks);

        /// <summary>Updates the folder type forms.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="folderTypeIdentity">The folder type identity.</param>
        /// <param name="forms">The forms.</param>
        /// <param name="checkAllLocks">Indicates whether all the forms should be checked for locks, flagged false, it only checks for locks on forms under the root node.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateFolderTypeForms(string sessionId, FolderTypeIdentity folderTypeIdentity, CaptureForms forms, bool checkAllLocks);

        #endregion

        #region General Methods

        #region Common

        /// <summary>Updates the maximum new samples for the specified online learning folder.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="onlineLearningFolderId">The online learning folder id.</param>
        /// <param name="maxNewSamples">The maximum new samples.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateMaxNewSamples(string sessionId, string onlineLearningFolderId, int maxNewSamples);

        #endregion Common

        #region Document Types

        /// <summary>Gets the child document type identities.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="parentDocumentType">The parent document type.</param>
        /// <returns>The child document type identities.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeIdentityCollection GetChildDocumentTypeIdentities(string sessionId, DocumentTypeIdentity parentDocumentType);

        /// <summary>Adds the document type custom zoom.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentTypeCustomZoom">The document type custom zoom.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddDocumentTypeCustomZoom(string sessionId, DocumentTypeCustomZoom documentTypeCustomZoom);

        /// <summary>Updates the document type custom zoom.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentTypeCustomZoom">The document type custom zoom.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDocumentTypeCustomZoom(string sessionId, DocumentTypeCustomZoom documentTypeCustomZoom);

        /// <summary>Gets the custom zoom for a specified document type.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentTypeId">The document type id.</param>
        /// <returns>The custom zoom.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeCustomZoom GetDocumentTypeCustomZoom(string sessionId, string documentTypeId);

        /// <summary>Gets all document types which have high resolution custom zoom enabled.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        /// <returns>The document types.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeIdentityCollection GetDocumentTypesWithCustomZoom(string sessionId, DocumentGroupIdentity documentGroupIdentity);

        /// <summary>Deletes the document type custom zoom.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentTypeId">The document type id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteDocumentTypeCustomZoom(string sessionId, string documentTypeId);

        /// <summary>Gets the capture configuration items.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentTypeIdentityCollection">The document type identity collection.</param>
        /// <param name="folderTypeIdentityCollection">The folder type identity collection.</param>
        /// <returns>The capture configuration items based on the passed document/folder type collections.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaptureConfigurationItems GetCaptureConfigurationItems(string sessionId, DocumentTypeIdentityCollection documentTypeIdentityCollection, 
            FolderTypeIdentityCollection folderTypeIdentityCollection);

        #endregion Document Types

        #region Associations

        /// <summary>Gets the associations for a specified document group filtered by the specified filter.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        /// <param name="documentGroupAssociationsFilter">The document group associations filter.</param>
        /// <returns>The document group associations.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentGroupAssociations GetDocumentGroupAssociations(string sessionId, DocumentGroupIdentity documentGroupIdentity, short documentGroupAssociationsFilter);

        /// <summary>Gets the associations for the specified folder type filtered by the specified filter.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="folderTypeIdentity">The folder type identity.</param>
        /// <param name="folderTypeAssociationsFilter">The folder type associations filter.</param>
        /// <returns>The folder type associations.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FolderTypeAssociations GetFolderTypeAssociations(string sessionId, FolderTypeIdentity folderTypeIdentity, short folderTypeAssociationsFilter);

        /// <summary>Gets the associations for the specified classification group identity.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="classificationGroupIdentity">The classification group identity.</param>
        /// <returns>The classification group associations.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ClassificationGroupAssociations GetClassificationGroupAssociations(string sessionId, ClassificationGroupIdentity classificationGroupIdentity);

        /// <summary>Gets the associated classification group identitys for the document group with the given document group identity.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        /// <returns>The classification group identitys.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ClassificationGroupIdentityCollection GetAssociatedClassificationGroups(string sessionId, DocumentGroupIdentity documentGroupIdentity);

        /// <summary>Gets the document type identitys for all document types in the given document group identitys' collection.</summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentGroupIdentityCollection">The document group identity collection.</param>
        /// <returns>The document type identity collection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeIdentityCollection GetDocumentTypeIdentities2(string sessionId, DocumentGroupIdentityCollection documentGroupIdentityCollection);

        #endregion Associations

        #endregion
    }
}
