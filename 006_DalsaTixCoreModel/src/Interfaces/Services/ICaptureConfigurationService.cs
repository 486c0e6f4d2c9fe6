using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;

using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Search;
using DalsaTix.Integration.Common.ErrorHandling;

using FormatterIdentity = DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using DocumentTypeCollection = DalsaTix.Core.Model.Capture.DocumentTypeCollection;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Defines operations on Capture Configuration levels entities
    /// </summary>
    [ServiceContract]
    public interface ICaptureConfigurationService
    {
        #region Document Type Methods

        /// <summary>
        /// Gets the document types for a particular classification group.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="classificationGroupIdentity">The ClassificationGroupIdentity</param>
        /// <returns> Xml containing all documentTypes.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeXmlCollection GetDocumentTypesAsXml(string sessionId, ClassificationGroupIdentity classificationGroupIdentity);

        /// <summary>
        /// Gets the document types for a particular classification group.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="classificationGroupIdentity">The ClassificationGroupIdentity</param>
        /// <returns> Xml containing all documentTypes.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeCollection GetDocumentTypes(string sessionId, ClassificationGroupIdentity classificationGroupIdentity);

        /// <summary>
        /// Gets the document type.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentTypeIdentity">The document type identity</param>
        /// <returns> Deserialized document type object.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentType GetDocumentType(string sessionId, DocumentTypeIdentity documentTypeIdentity);

        /// <summary>
        /// Gets the document type. It has an aditional parameter that tells to the server if it should use the cache or not.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <param name="useCache">if set to <c>false</c> does not use the cache.</param>
        /// <returns>Desialized DocumentType</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentType GetDocumentType2(string sessionId, DocumentTypeIdentity documentTypeIdentity, bool useCache);

        /// <summary>
        /// Gets the document type as XML.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentTypeIdentity">The document type identity</param>
        /// <returns> Xml containing all document types.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetDocumentTypeAsXml(string sessionId, DocumentTypeIdentity documentTypeIdentity);
        #endregion

        #region Folder Type Methods

        /// <summary>
        /// Persists a Folder type to the help database.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="folderType">Folder type object to persist</param>
        /// <param name="status">An <see cref="OCMStatus" /> enumeration status to be applied to the FolderType</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveFolderType(string sessionId, FolderType folderType, short status);

        /// <summary>
        /// Locks the folder type.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="folderTypeIdentity">The folder type identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LockFolderType(string sessionId, FolderTypeIdentity folderTypeIdentity);

        /// <summary>
        /// Unlocks the folder type.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="folderTypeIdentity">The folder type identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnlockFolderType(string sessionId, FolderTypeIdentity folderTypeIdentity);

        /// <summary>
        /// Forces the folder type unlock.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="folderTypeIdentity">The folder type identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ForceUnlockFolderType(string sessionId, FolderTypeIdentity folderTypeIdentity);

        /// <summary>
        /// Deletes the folder type.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="folderTypeIdentity">The folder type identity.</param>
        /// <param name="deletePreviousVersions"> if set to <c>true</c> [delete previous versions].</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteFolderType(string sessionId, FolderTypeIdentity folderTypeIdentity, bool deletePreviousVersions);

        /// <summary>
        /// Gets summary information of all current Folder types.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="folderTypeFilter">Specific filters to apply</param>
        /// <returns>Summaries of all folder types</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FolderTypeSummaryCollection GetFolderTypes(string sessionId, FolderTypeFilter folderTypeFilter);

        /// <summary>
        /// Gets the version information for all instances of a specified folder type.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="folderTypeIdentity">ID of the folder type</param>
        /// <returns>array of FolderType</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VersionCollection GetFolderTypeVersions(string sessionId, FolderTypeIdentity folderTypeIdentity);

        /// <summary>
        /// Gets a specific folder type identified by its id.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="folderTypeIdentity">Identity of the folder type</param>
        /// <returns> FolderType object</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FolderType GetFolderType(string sessionId, FolderTypeIdentity folderTypeIdentity);

        /// <summary>
        /// Gets the folder type configuration.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="folderTypeIdentity">The folder type identity containing the id.</param>        
        /// <returns>
        /// The folder type configuration including all its fields as defined in CS.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FolderType GetFolderTypeConfiguration(string sessionId, FolderTypeIdentity folderTypeIdentity);

        /// <summary>
        /// Bulk retrieval of calssification group, folder types and Document Group configuration pertaining 
        /// to the classification group(s) specified in the classificationGroupIdentityCollection
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentTypeIdentityCollection">Set of document types of interest</param>
        /// <param name="folderTypeIdentityCollection">Set of document types of interest</param>
        /// <returns>
        /// CaptureConfigurationItems Object
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaptureConfigurationItems GetCaptureConfigurationItems(string sessionId, DocumentTypeIdentityCollection documentTypeIdentityCollection, FolderTypeIdentityCollection folderTypeIdentityCollection);

        /// <summary>
        /// Gets the folder type as XML.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="folderTypeIdentity"> A FolderTypeIdentity object</param>
        /// <returns> the FolderType as an XML string </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetFolderTypeAsXml(string sessionId, FolderTypeIdentity folderTypeIdentity);

        #endregion Folder type methods

        #region Document Group methods
        /// <summary>
        /// Saves the document group.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentGroup">The document group.</param>
        /// <param name="status">The status.</param>
        /// <param name="releaseAssociatedClassificationGroups">whether to release classification groups the document group is a part of</param>
        /// <param name="options">Various options to use when saving the FormType</param>
        /// <returns>Errors, if any, returned from CEXML validation</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaptureErrorCollection SaveDocumentGroup(string sessionId, DocumentGroup documentGroup, short status, bool releaseAssociatedClassificationGroups, SaveArtefactOptions options);

        /// <summary>
        /// Locks the document group.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LockDocumentGroup(string sessionId, DocumentGroupIdentity documentGroupIdentity);

        /// <summary>
        /// Unlocks the document group.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnlockDocumentGroup(string sessionId, DocumentGroupIdentity documentGroupIdentity);

        /// <summary>
        /// Forces the document group unlock.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ForceUnlockDocumentGroup(string sessionId, DocumentGroupIdentity documentGroupIdentity);

        /// <summary>
        /// Deletes the document group.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        /// <param name="deletePreviousVersions">if set to <c>true</c> [delete previous versions].</param>
        /// <param name="options">Various options to use when deleting the document group</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteDocumentGroup(string sessionId, DocumentGroupIdentity documentGroupIdentity, bool deletePreviousVersions, DeleteArtefactOptions options);

        /// <summary>
        /// Get Document group summaries.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentGroupFilter">The document group filter.</param>
        /// <returns>Summaries of all document groups</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentGroupSummaryCollection GetDocumentGroups(string sessionId, DocumentGroupFilter documentGroupFilter);

        /// <summary>
        /// Searches the document types with custom zoom: retrieves the document groups with custom zoom.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentGroupFilter">The document group filter.</param>
        /// <returns>Collection of SearchArtifactsResult (summaries of all document types found)</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SearchArtifactsResultCollection SearchDocumentTypesWithCustomZoom(string sessionId, DocumentGroupFilter documentGroupFilter);

        /// <summary>
        /// Searches all document and activity variants.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentGroupFilter">The document group filter.</param>
        /// <returns>Collection of search result</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SearchArtifactsResultCollection SearchDocumentAndActivityVariants(string sessionId, DocumentGroupFilter documentGroupFilter);

        /// <summary>
        /// Gets retired versions information for a given document group.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        /// <returns>collection of Version for the documentGroup specified </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VersionCollection GetDocumentGroupVersions(string sessionId, DocumentGroupIdentity documentGroupIdentity);

        /// <summary>
        /// Gets the document group.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        /// <returns>The document group.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentGroup GetDocumentGroup(string sessionId, DocumentGroupIdentity documentGroupIdentity);

        /// <summary>
        /// Gets the document group configuration.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentGroupIdentity">The document group identity which contains the id.</param>                
        /// <returns>
        /// The document group configuration including fields as defined in CS.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentGroup GetDocumentGroupConfiguration(string sessionId, DocumentGroupIdentity documentGroupIdentity);

        /// <summary>
        /// Gets the document group.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <returns>The document group.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentGroup GetDocumentGroup2(string sessionId, DocumentTypeIdentity documentTypeIdentity);
        #endregion Document Group methods

        #region Classification Group methods

        /// <summary>
        /// Saves the classification group.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="classificationGroup">The classification group.</param>
        /// <param name="status">The status.</param>
        /// <param name="options">Various options to use when saving the FormType</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveClassificationGroup(string sessionId, ClassificationGroup classificationGroup, short status, SaveArtefactOptions options);

        /// <summary>
        /// Locks the classification group.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="classificationGroupIdentity">The classification group identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LockClassificationGroup(string sessionId, ClassificationGroupIdentity classificationGroupIdentity);

        /// <summary>
        /// Unlocks the classification group.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="classificationGroupIdentity">The classification group identity.</param>
        /// <param name="isQuickCapture">if QuickCapture released the lock.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnlockClassificationGroup(string sessionId, ClassificationGroupIdentity classificationGroupIdentity, bool isQuickCapture);

        /// <summary>
        /// Forces the classification group unlock.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="classificationGroupIdentity">The classification group identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ForceUnlockClassificationGroup(string sessionId, ClassificationGroupIdentity classificationGroupIdentity);

        /// <summary>
        /// Deletes the classification group.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="classificationGroupIdentity">The classification group identity.</param>
        /// <param name="deletePreviousVersions">if set to <c>true</c> [delete previous versions].</param>
        /// <param name="options">Various options to use when deleting the ClassificationGroup</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteClassificationGroup(string sessionId, ClassificationGroupIdentity classificationGroupIdentity, bool deletePreviousVersions, DeleteArtefactOptions options);

        /// <summary>
        /// Gets summary information of all current classification groups.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="classificationGroupFilter">The classification group filter.</param>
        /// <returns>Summaries of all classification groups </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ClassificationGroupSummaryCollection GetClassificationGroups(string sessionId, ClassificationGroupFilter classificationGroupFilter);

        /// <summary>
        /// Gets the classification group versions.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="classificationGroupIdentity">The classification group identity.</param>
        /// <returns>Versions of the document group</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VersionCollection GetClassificationGroupVersions(string sessionId, ClassificationGroupIdentity classificationGroupIdentity);

        /// <summary>
        /// Gets the classification group versions of the specified system type
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="classificationGroupIdentity">The classification group identity.</param>
        /// <returns>classification group versions</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VersionSummaryCollection GetClassificationGroupVersions2(string sessionId, ClassificationGroupIdentity classificationGroupIdentity);

        /// <summary>
        /// Gets the document group versions.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        /// <returns>document group versions</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VersionSummaryCollection GetDocumentGroupVersions2(string sessionId, DocumentGroupIdentity documentGroupIdentity);

        /// <summary>
        /// Gets the folder type versions.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="folderTypeIdentity">The folder type identity.</param>
        /// <returns>folder type versions</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VersionSummaryCollection GetFolderTypeVersions2(string sessionId, FolderTypeIdentity folderTypeIdentity);

        /// <summary>
        /// Gets the classification group.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="classificationGroupIdentity">The classification group identity.</param>
        /// <returns>The classification group.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ClassificationGroup GetClassificationGroup(string sessionId, ClassificationGroupIdentity classificationGroupIdentity);

        /// <summary>
        /// Returns the actual classification group data from the DB when passed a try identity.  Otherwise, just returns the input.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="classificationGroupIdentity">The classification group identity.</param>
        /// <returns>The classification group or try identities returned by the classification grou logic service.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ClassificationGroupIdentity GetClassificationGroupIdentity(string sessionId, ClassificationGroupIdentity classificationGroupIdentity);

        /// <summary>
        /// Returns the actual DocumentGroupIdentity data from the DB when passed a try identity.  Otherwise, just returns the input.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentGroupIdentity">The classification group identity.</param>
        /// <returns>The classification group or try identities returned by the classification grou logic service.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentGroupIdentity GetDocumentGroupIdentity2(string sessionId, DocumentGroupIdentity documentGroupIdentity);

        /// <summary>
        /// Returns the actual FolderTypeIdentity data from the DB when passed a try identity.  Otherwise, just returns the input.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="folderTypeIdentity">The classification group identity.</param>
        /// <returns>The classification group or try identities returned by the classification grou logic service.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FolderTypeIdentity GetFolderTypeIdentity(string sessionId, FolderTypeIdentity folderTypeIdentity);

        /// <summary>
        /// Gets the document type field groups.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <returns>Document type field groups</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldGroupSummaryCollection GetDocumentTypeFieldGroups(string sessionId, DocumentTypeIdentity documentTypeIdentity);

        /// <summary>
        /// Gets the document type fields.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <param name="fieldGroupIdentity">The field group identity.</param>
        /// <returns>Document type field summaries</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldSummaryCollection GetDocumentTypeFields(string sessionId, DocumentTypeIdentity documentTypeIdentity, FieldGroupIdentity fieldGroupIdentity);

        /// <summary>
        /// Gets the folder type field groups.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="folderTypeIdentity">The folder type identity.</param>
        /// <returns>All field groups for a folder type</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldGroupSummaryCollection GetFolderTypeFieldGroups(string sessionId, FolderTypeIdentity folderTypeIdentity);

        /// <summary>
        /// Gets the folder type fields.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="folderTypeIdentity">The folder type identity.</param>
        /// <param name="fieldGroupIdentity">The field group identity.</param>
        /// <returns>Field summaries for the group</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldSummaryCollection GetFolderTypeFields(string sessionId, FolderTypeIdentity folderTypeIdentity, FieldGroupIdentity fieldGroupIdentity);

        /// <summary>
        /// Gets a document group.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <returns>Identity of a document group from a document type</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentGroupIdentity GetDocumentGroupIdentity(string sessionId, DocumentTypeIdentity documentTypeIdentity);

        /// <summary>
        /// Gets the document type field attributes.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <returns>Document type field attributes</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldAttributeCollection GetDocumentTypeFieldAttributes(string sessionId);

        /// <summary>
        /// Gets the folder type field attributes.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <returns>Folder type field attributes</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldAttributeCollection GetFolderTypeFieldAttributes(string sessionId);

        /// <summary>
        /// Determine if a scan profile is in use
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="scanVrsProfile">Profile id</param>
        /// <returns>Flag: in use</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsScanVrsProfileInUse(string sessionId, ScanVrsProfileIdentity scanVrsProfile);

        /// <summary>
        /// Determine if a separation profile is in use
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="separationProfile">Profile id</param>
        /// <returns>Flag: In use</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsSeparationProfileInUse(string sessionId, SeparationProfileIdentity separationProfile);

        /// <summary>
        /// Determine if a PDF Generation profile is in use
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="pdfGenerationProfile">Profile id</param>
        /// <returns>Flag: In use</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsPdfGenerationProfileInUse(string sessionId, PdfGenerationProfileIdentity pdfGenerationProfile);

        /// <summary>
        /// Get a list of all the document groups that are using online learning.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <returns>Document group identities as collection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentGroupIdentityCollection GetDocumentGroupsWithOnlineLearningEnabled(string sessionId);

        /// <summary>
        /// Gets the new samples.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="onlineLearningFolderId">The online learning folder id.</param>
        /// <returns>An xml string encoded as a byte array.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        byte[] GetNewSamples(string sessionId, string onlineLearningFolderId);

        /// <summary>
        /// Gets the new sample chunk.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="onlineLearningFolderId">The online learning folder id.</param>
        /// <param name="restart">whether we should reset the sample download to start from the beginning.</param>
        /// <param name="maxSize">The max fileNode size.</param>
        /// <param name="maxDocs">The maximum number of documents to retrieve in a single chunk.</param>
        /// <returns>Returns new samples of the size read.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        byte[] GetNewSampleChunk(string sessionId, string onlineLearningFolderId, bool restart, int maxSize, int maxDocs);

        /// <summary>
        /// Gets the available new samples.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="onlineLearningFolderId">The online learning folder id.</param>
        /// <returns>Amount of new samples available.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int AvailableNewSamples(string sessionId, string onlineLearningFolderId);

        /// <summary>
        /// Resets the new samples by moving them back to the reexported folder.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="onlineLearningFolderId">The online learning folder id.</param>
        /// <returns>The amount of new samples deleted.</returns>
        /// <remarks>
        /// download performs the clean up but an explicit reset is required if the policy is reexport.
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int ResetNewSamples(string sessionId, string onlineLearningFolderId);

        /// <summary>
        /// Deletes the downloaded new samples.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="onlineLearningFolderId">The online learning folder id.</param>
        /// <returns>The amount of new samples deleted.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int DeleteDownloadedNewSamples(string sessionId, string onlineLearningFolderId);

        /// <summary>
        /// Adds the global field formatter.  (From now on we only allow global formatters)
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="fieldFormatter">The field formatter.</param>
        /// <returns> The formatter identity</returns>
        /// <remarks>
        /// Registers events automatically.
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormatterIdentity AddFieldFormatter(string sessionId, FieldFormatter fieldFormatter);

        /// <summary>
        /// Gets the field formatter.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="formatterIdentity">The formatter identity.</param>
        /// <returns> The field formatter</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldFormatter GetFieldFormatter(string sessionId, FormatterIdentity formatterIdentity);

        /// <summary>
        /// Updates the field formatter.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="fieldFormatter">The field formatter.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        /// <remarks>
        /// Registers events.
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateFieldFormatter(string sessionId, FieldFormatter fieldFormatter, bool overwrite);

        /// <summary>
        /// Deletes the field global formatter.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="formatterIdentity">The formatter identity.</param>
        /// <remarks>
        /// Unregisters events.
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteFieldFormatter(string sessionId, FormatterIdentity formatterIdentity);

        /// <summary>
        /// Gets the field formatters.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="categoryIdentity">The category identity.</param>
        /// <returns>
        /// The FieldFormatterCollection containing the global Formatter definitions. (Note: no Key field definitions are present)
        /// </returns>
        /// <remarks>
        /// DOES NOT REGISTER THE EVENT HANDLERS!!!!!!!!!!!!!
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormatterSummaryCollection GetFieldFormatters(string sessionId, CategoryIdentity categoryIdentity);

        /// <summary>
        /// Adds the field validator. ( From now on we only allow global validators of any kind)
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="fieldValidator">The field validator.</param>
        /// <returns>the validator identity</returns>
        /// <remarks>
        /// Registers events.
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ValidatorIdentity AddFieldValidator(string sessionId, GlobalFieldValidator fieldValidator);

        /// <summary>
        /// Gets the field validator.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="validatorIdentity">The validator identity.</param>
        /// <returns>The validator</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        GlobalFieldValidator GetFieldValidator(string sessionId, ValidatorIdentity validatorIdentity);

        /// <summary>
        /// Updates the field validator.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="fieldValidator">The field validator.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        /// <remarks>
        /// Registers events (again)
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateFieldValidator(string sessionId, GlobalFieldValidator fieldValidator, bool overwrite);

        /// <summary>
        /// Deletes the field validator.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="validatorIdentity">The validator identity.</param>
        /// <remarks>
        /// Unregisters events.
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteFieldValidator(string sessionId, ValidatorIdentity validatorIdentity);

        /// <summary>
        /// Gets the field validators.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="categoryIdentity">The category identity.</param>
        /// <param name="specificValidators">The specific validators.</param>
        /// <returns>
        /// GlobalFieldValidatorCollection containing the global validator definitions. (Note: no Key field definitions are present)
        /// </returns>
        /// <remarks>
        /// DOES NOT REGISTER EVENTS.
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ValidatorSummaryCollection GetFieldValidators(string sessionId, CategoryIdentity categoryIdentity, ValidatorIdentityCollection specificValidators);

        /// <summary>
        /// Gets the fuzzy databases for document type.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentType">Type of the document.</param>
        /// <returns>Fuzzy databases in a document type</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FuzzyDatabaseCollection GetFuzzyDatabasesForDocumentType(string sessionId, DocumentTypeIdentity documentType);

        /// <summary>
        /// Gets the fuzzy database for document type.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentType">Type of the document.</param>
        /// <param name="fuzzyDatabase">The fuzzy database.</param>
        /// <returns>The fuzzy database object within a documenttype</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FuzzyDatabase GetFuzzyDatabaseForDocumentType(string sessionId, DocumentTypeIdentity documentType, FuzzyDatabaseIdentity fuzzyDatabase);

        /// <summary>
        /// Updates the forms associated with the document type.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <param name="forms">The forms.</param>
        /// <param name="checkAllLocks">if set to <c>true</c> [check locks].</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDocumentTypeForms(string sessionId, DocumentTypeIdentity documentTypeIdentity, CaptureForms forms, bool checkAllLocks);

        /// <summary>
        /// Updates the forms associated with the folder type.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="folderTypeIdentity">The folder type identity.</param>
        /// <param name="forms">The forms.</param>
        /// <param name="checkAllLocks">if set to <c>true</c> [check locks].</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateFolderTypeForms(string sessionId, FolderTypeIdentity folderTypeIdentity, CaptureForms forms, bool checkAllLocks);

        /// <summary>
        /// Updates the maximum number of new samples to keep when downloading.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="onlineLearningFolderId">The online learning folder id.</param>
        /// <param name="maxNewSamples">The maximum number of new samples.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateMaxNewSamples(string sessionId, string onlineLearningFolderId, int maxNewSamples);
        #endregion

        #region Export
        /// <summary>
        /// Gets the capture field details of a document type.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <param name="useFieldType">Whether to limit the search to a given field capture type.</param>
        /// <param name="fieldType">The field capture type.</param>
        /// <returns>A <see cref="DocumentTypeCaptureFieldsOutput" /> with new type documents ands fields</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeCaptureFieldsOutput GetDocumentTypeCaptureFields(string sessionId, DocumentTypeIdentity documentTypeIdentity, bool useFieldType, CaptureFieldType fieldType);
        #endregion

        #region Delete
        /// <summary>
        /// Gets the classification group identity to delete.  Returns the actual try or persisted identity depending on the client request specified in ClassificationGroupIdentity
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="classificationGroup">The classification group.</param>
        /// <returns>The classification group identity to delete.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ClassificationGroupIdentity GetClassificationGroupToDelete(string sessionId, ClassificationGroupIdentity classificationGroup);

        /// <summary>
        /// Gets the document group identity to delete.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentGroup">The document group.</param>
        /// <returns>Identity of the document group to delete</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentGroupIdentity GetDocumentGroupToDelete(string sessionId, DocumentGroupIdentity documentGroup);

        /// <summary>
        /// Gets the folder type identity to delete.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="folderType">The folder type.</param>
        /// <returns>Identity of the folder type to delete</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FolderTypeIdentity GetFolderTypeToDelete(string sessionId, FolderTypeIdentity folderType);

        /// <summary>
        /// Force deletion of document group.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        /// <remarks>Perform limited deletion in the event that the normal method complains about reference and deletes them too
        /// (ie DG, CG or both) </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ForceDeleteDocumentGroup(string sessionId, DocumentGroupIdentity documentGroupIdentity);

        /// <summary>
        /// Force deletion of classification group.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="classificationGroupIdentity">The classification group identity.</param>
        /// <remarks>Perform limited deletion in the event that the normal method complains about reference and deletes them too
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ForceDeleteClassificationGroup(string sessionId, ClassificationGroupIdentity classificationGroupIdentity);
        #endregion

        #region DocumentTypeCustomZoom
        /// <summary>
        /// Gets the child document type identities.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="parentDocumentType">Type of the parent document.</param>
        /// <returns>
        /// DocumentTypeIdentityCollection containing the child document type identities.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeIdentityCollection GetChildDocumentTypeIdentities(string sessionId, DocumentTypeIdentity parentDocumentType);

        /// <summary>
        /// Gets the document type identities.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        /// <returns>
        /// DocumentTypeIdentityCollection containing the document type identities.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeIdentityCollection GetDocumentTypeIdentities(string sessionId, DocumentGroupIdentity documentGroupIdentity);

        /// <summary>
        /// Gets the document type identities.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentGroupIdentityCollection">The document group identity collection.</param>
        /// <returns>Set of documents types from the document groups specified</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeIdentityCollection GetDocumentTypeIdentities2(string sessionId, DocumentGroupIdentityCollection documentGroupIdentityCollection);

        /// <summary>
        /// Gets the online learning folder ids.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <returns>
        /// A list of the online learning folder ids for any document groups that have online learning configured.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        List<string> GetOnlineLearningFolderIds(string sessionId);

        /// <summary>
        /// Adds the document type custom zoom settings.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentTypeCustomZoom">The document type custom zoom.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddDocumentTypeCustomZoom(string sessionId, DocumentTypeCustomZoom documentTypeCustomZoom);

        /// <summary>
        /// Updates the document type custom zoom.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentTypeCustomZoom">The document type custom zoom.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDocumentTypeCustomZoom(string sessionId, DocumentTypeCustomZoom documentTypeCustomZoom);

        /// <summary>
        /// Gets the document type custom zoom.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentTypeId">The document type.</param>
        /// <returns>document Type with custom Zoom</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeCustomZoom GetDocumentTypeCustomZoom(string sessionId, string documentTypeId);

        /// <summary>
        /// Gets the document types with custom zoom.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        /// <returns>
        /// DocumentTypeIdentityCollection containing the document type identities.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeIdentityCollection GetDocumentTypesWithCustomZoom(string sessionId, DocumentGroupIdentity documentGroupIdentity);

        /// <summary>
        /// Gets the folder Type associations - determines if a given folder type is referenced by other
        /// artifacts (such as Activities and Document Types)
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="folderTypeIdentity">The folder type identity.</param>
        /// <param name="folderTypeAssociationsFilter">Bit-wase filter to control what is selected from server.</param>
        /// <returns>Valid flags set</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FolderTypeAssociations GetFolderTypeAssociations(string sessionId, FolderTypeIdentity folderTypeIdentity, short folderTypeAssociationsFilter);

        /// <summary>
        /// Deletes the document type custom zoom.
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentTypeId">The document type.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteDocumentTypeCustomZoom(string sessionId, string documentTypeId);

        /// <summary>
        /// Gets the document group associations - determines if a given Document Group is referenced by other
        /// artifacts (such as other Document Group versions)
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentGroupIdentity">The Document Group Identity.</param>
        /// <param name="documentGroupAssociationsFilter">Bit-wase filter to control what is selected from server.</param>
        /// <returns>Valid flags set</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentGroupAssociations GetDocumentGroupAssociations(string sessionId, DocumentGroupIdentity documentGroupIdentity, short documentGroupAssociationsFilter);

        /// <summary>
        /// Gets the classification group associations - determines if a given classification group is referenced by other
        /// artifacts (such as other ClassificationGroup versions or any Batch Classes referencing the classification group).
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="classificationGroupIdentity">The ClassificationGroup Identity.</param>
        /// <returns>Valid flags set</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ClassificationGroupAssociations GetClassificationGroupAssociations(string sessionId, ClassificationGroupIdentity classificationGroupIdentity);

        /// <summary>
        /// Gets an array containing references to all the Classification Groups (latest versions only) that
        /// are associated with a given document group
        /// </summary>
        /// <param name="sessionId">Valid session ID</param>
        /// <param name="documentGroupIdentity">The document group identity.</param>
        /// <returns>A collection containing all associated classification groups</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ClassificationGroupIdentityCollection GetAssociatedClassificationGroups(string sessionId, DocumentGroupIdentity documentGroupIdentity);
        #endregion
    }
}
