/*
 * Declares the repository contract for capture configuration. Folder types, document groups and
 * classification groups each get save, lock, unlock, force-unlock, delete, list, version-history
 * and getter methods, while document types are reached through lookups, form updates and group
 * queries. Methods that change an item take a ResourceIdentity for the acting resource, and the
 * force variants of unlock omit it. Listing comes in two shapes per item kind, by CategoryIdentity
 * or by a filter object. Export and Import carry these items as a CaptureDataExport, with binary
 * content handed out through a callback.
 */
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Resources;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    ///  This interface defines the functions for accessing Capture data.
    /// </summary>
    public interface ITransConfigRepository
    {
        //DocumentType Getters
        DocumentType GetDocumentType(DocumentTypeIdentity documentTypeIdentity);
        /// <summary>
        /// String counterpart of GetDocumentType for the same DocumentTypeIdentity, for callers
        /// that want serialized XML rather than the model object; folder types have the same pair
        /// below.
        /// </summary>
        string GetDocumentTypeAsXml(DocumentTypeIdentity documentTypeIdentity);

        //FolderType
        void SaveFolderType(ResourceIdentity resourceIdentity, FolderType folderType, CaptureItemStatus status);
        /// <summary>
        /// Lock and unlock take the same pair of arguments, a ResourceIdentity and the item
        /// identity; document groups and classification groups follow the same pattern.
        /// </summary>
        void LockFolderType(ResourceIdentity resourceIdentity, FolderTypeIdentity folderTypeIdentity);
        void UnlockFolderType (ResourceIdentity resourceIdentity, FolderTypeIdentity folderTypeIdentity);
        /// <summary>
        /// Takes no ResourceIdentity, unlike UnlockFolderType, so the call carries no acting
        /// resource at all.
        /// </summary>
        void ForceUnlockFolderType(FolderTypeIdentity folderTypeIdentity);
        /// <summary>
        /// deletePreviousVersions travels with a single identity; the same flag appears on the
        /// document group and classification group deletes.
        /// </summary>
        void DeleteFolderType(ResourceIdentity resourceIdentity, FolderTypeIdentity folderTypeIdentity, bool deletePreviousVersions);
        FolderTypeSummaryCollection GetFolderTypes(CategoryIdentity categoryIdentity);
        VersionCollection GetFolderTypeVersions(FolderTypeIdentity folderTypeIdentity);
        FolderType GetFolderType(FolderTypeIdentity folderTypeIdentity);
        string GetFolderTypeAsXml(FolderTypeIdentity folderTypeIdentity);

        /// <summary>
        /// Unlike the other save methods, which return void, this save returns a
        /// CaptureErrorCollection. It also takes releaseAssociatedClassificationGroups, which ties
        /// the save to the classification groups linked to the document group, as listed by
        /// GetAssociatedClassificationGroups.
        /// </summary>
        CaptureErrorCollection SaveDocumentGroup(ResourceIdentity resourceIdentity, DocumentGroup documentGroup, CaptureItemStatus status, bool releaseAssociatedClassificationGroups);
        void LockDocumentGroup(ResourceIdentity resourceIdentity, DocumentGroupIdentity documentGroupIdentity);
        void UnlockDocumentGroup(ResourceIdentity resourceIdentity, DocumentGroupIdentity documentGroupIdentity);
        void ForceUnlockDocumentGroup(DocumentGroupIdentity documentGroupIdentity);
        void DeleteDocumentGroup(ResourceIdentity resourceIdentity, DocumentGroupIdentity documentGroupIdentity, bool deletePreviousVersions);
        DocumentGroupSummaryCollection GetDocumentGroups(CategoryIdentity categoryIdentity);
        VersionCollection GetDocumentGroupVersions(DocumentGroupIdentity documentGroupIdentity);
        DocumentGroup GetDocumentGroup(DocumentGroupIdentity documentGroupIdentity);
        void SaveClassificationGroup(ResourceIdentity resourceIdentity, ClassificationGroup classificationGroup, CaptureItemStatus status);
        void LockClassificationGroup(ResourceIdentity resourceIdentity, ClassificationGroupIdentity classificationGroupIdentity);
        void UnlockClassificationGroup(ResourceIdentity resourceIdentity, ClassificationGroupIdentity classificationGroupIdentity);
        void ForceUnlockClassificationGroup(ClassificationGroupIdentity classificationGroupIdentity);
        void DeleteClassificationGroup(ResourceIdentity resourceIdentity, ClassificationGroupIdentity classificationGroupIdentity, bool deletePreviousVersions );
        ClassificationGroupSummaryCollection GetClassificationGroups(CategoryIdentity categoryIdentity);
        VersionCollection GetClassificationGroupVersions(ClassificationGroupIdentity classificationGroupIdentity);
        /// <summary>
        /// The methods ending in 2 take the same identity as their unsuffixed counterparts but
        /// return a VersionSummaryCollection instead of a VersionCollection.
        /// </summary>
        VersionSummaryCollection GetClassificationGroupVersions2(ClassificationGroupIdentity classificationGroupIdentity);
        VersionSummaryCollection GetDocumentGroupVersions2(DocumentGroupIdentity documentGroupIdentity);
        VersionSummaryCollection GetFolderTypeVersions2(FolderTypeIdentity folderTypeIdentity);
        ClassificationGroup GetClassificationGroup(ClassificationGroupIdentity classificationGroupIdentity);
        /// <summary>
        /// Takes and returns the same identity type; the document group and folder type methods
        /// below have the same shape.
        /// </summary>
        ClassificationGroupIdentity GetClassificationGroupIdentity(ClassificationGroupIdentity classificationGroupIdentity);

        DocumentGroupIdentity GetDocumentGroupIdentity(DocumentGroupIdentity documentGroupIdentity);
        FolderTypeIdentity GetFolderTypeIdentity(FolderTypeIdentity folderTypeIdentity);
        /// <summary>
        /// Overload that maps a DocumentTypeIdentity to a DocumentGroupIdentity, in contrast with
        /// the identity-to-identity overload above.
        /// </summary>
        DocumentGroupIdentity GetDocumentGroupIdentity(DocumentTypeIdentity documentTypeIdentity);
        /// <summary>
        /// Three identity collections select what to export. Binary data is not returned inside
        /// CaptureDataExport but pushed through pushDataStream, one call per ProjectIdentity and
        /// BlobType pair with its Stream. The three flags are passed alongside:
        /// detectVersionMismatch, allowSavedVersions and excludeTrainingSets.
        /// </summary>
        CaptureDataExport Export(ClassificationGroupIdentityCollection classificationGroupIdentityCollection, DocumentTypeIdentityCollection documentTypeIdentityCollection, FolderTypeIdentityCollection folderTypeIdentityCollection, System.Action<ProjectIdentity, Enumerations.BlobType, System.IO.Stream> pushDataStream, bool detectVersionMismatch, bool allowSavedVersions, bool excludeTrainingSets);
        /// <summary>
        /// Accepts the same CaptureDataExport type that Export produces and returns a collection of
        /// CaptureImportResult.
        /// </summary>
        System.Collections.ObjectModel.Collection<CaptureImportResult> Import(CaptureDataExport captureDataExport);
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = " This is Ok")]
        DocumentGroupIdentityCollection GetDocumentGroupsWithOnlineLearningEnabled();
        /// <summary>
        /// Filter-based overloads of the category-based GetDocumentGroups, GetFolderTypes and
        /// GetClassificationGroups, returning the same summary collection types.
        /// </summary>
        DocumentGroupSummaryCollection GetDocumentGroups(DocumentGroupFilter filter);
        FolderTypeSummaryCollection GetFolderTypes(FolderTypeFilter filter);
        ClassificationGroupSummaryCollection GetClassificationGroups(ClassificationGroupFilter filter);
        /// <summary>
        /// Overloaded with a ClassificationGroupIdentity version below; GetOnlineLearningFolderIds
        /// returns the stored ids as plain strings.
        /// </summary>
        void SetOnlineLearningFolderId(DocumentGroupIdentity documentGroupIdentity, string onlineLearningFolderId);
        DocumentTypeCollection GetSpecificDocumentTypes(DocumentTypeIdentityCollection documentTypeIdentityCollection);
        FuzzyDatabaseCollection GetFuzzyDatabasesForDocumentType(DocumentTypeIdentity documentType);
        FuzzyDatabase GetFuzzyDatabaseForDocumentType(DocumentTypeIdentity documentType, FuzzyDatabaseIdentity fuzzyDatabase);
        /// <summary>
        /// Get document type groups for the specified document type entities. 
        /// This will return document types ids that are either direct or indirect document types. (Indirect meaning that the id is a classification group associated with a document group and not an actual document group)
        /// </summary>
        DocumentTypeGroupCollection GetDocumentTypeGroups(DocumentTypeIdentityCollection documentTypeIdentityCollection);
        /// <summary>
        /// checkAllLocks is a flag on both form updates. Document types have no lock methods in
        /// this interface, so any locking here is up to the implementation.
        /// </summary>
        void UpdateDocumentTypeForms(ResourceIdentity resourceIdentity, DocumentTypeIdentity documentTypeIdentity, CaptureForms forms, bool checkAllLocks);
        void UpdateFolderTypeForms(ResourceIdentity resourceIdentity, FolderTypeIdentity folderTypeIdentity, CaptureForms forms, bool checkAllLocks);
        FolderType GetRootFolderType(FolderTypeIdentity folderTypeIdentity);
        /// <summary>
        /// Retention queries take a short maximum count of versions to keep. Each item kind has a
        /// collection form across all items and a single form scoped to one identity.
        /// </summary>
        ClassificationGroupIdentityCollection GetClassificationGroupsToDelete(short maxNumberOfVersionsToRetain);
        ClassificationGroupIdentity GetClassificationGroupToDelete(ClassificationGroupIdentity classificationGroup, short maxNumberOfVersionsToRetain);
        DocumentGroupIdentityCollection GetDocumentGroupsToDelete(short maxNumberOfVersionsToRetain);
        DocumentGroupIdentity GetDocumentGroupToDelete(DocumentGroupIdentity documentGroup, short maxNumberOfVersionsToRetain);
        FolderTypeIdentityCollection GetFolderTypesToDelete(short maxNumberOfVersionsToRetain);
        FolderTypeIdentity GetFolderTypeToDelete(FolderTypeIdentity folderType, short maxNumberOfVersionsToRetain);
        /// <summary>
        /// Force deletes exist only for document groups and classification groups, and they omit
        /// the deletePreviousVersions flag that the ordinary deletes take.
        /// </summary>
        void ForceDeleteDocumentGroup(ResourceIdentity resourceIdentity, DocumentGroupIdentity documentGroupIdentity);
        void ForceDeleteClassificationGroup(ResourceIdentity resourceIdentity, ClassificationGroupIdentity classificationGroupIdentity);
        void SetOnlineLearningFolderId(ClassificationGroupIdentity classificationGroupIdentity, string onlineLearningFolderId);
        DocumentTypeIdentityCollection GetDocumentTypeIdentities(DocumentGroupIdentity documentGroupIdentity);
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = " This is Ok")]
        System.Collections.Generic.List<string> GetOnlineLearningFolderIds();
        /// <summary>
        /// This creates a system classification group that can be used on capture solutions
        /// The system name will be created automatically with the name passed and is guaranteed to be unique by a location identifier
        /// </summary>
        ClassificationGroupIdentity CreateCaptureSolutionClassificationGroup(ResourceIdentity resourceIdentity, CategoryIdentity categoryIdentity, string solutionName);

        /// <summary>
        /// This returns a group of ClassificationGroupIdentities for a specific DocumentGroupIdentity.
        /// </summary>
        ClassificationGroupIdentityCollection GetAssociatedClassificationGroups(DocumentGroupIdentity documentGroupIdentity);

        /// <summary>
        /// Latest versions are returned as double, the same type as the version parameter of
        /// DoesCaptureObjectExist.
        /// </summary>
        double GetClassificationGroupLatestVersion(ClassificationGroupIdentity classificationGroupIdentity);
        double GetDocumentGroupLatestVersion(DocumentGroupIdentity documentGroupIdentity);
        double GetFolderTypeLatestVersion(FolderTypeIdentity folderTypeIdentity);

        /// <summary>
        /// Finds an object by its string id and version number, with no capture type given. A
        /// negative version (the default) matches any version of the id.
        /// </summary>
        bool DoesCaptureObjectExist(string id, double version = -1);
    }
}
