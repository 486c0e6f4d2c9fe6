namespace Galtarix.CEBPM.DataLayer.Properties {
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Galtarix.CEBPM.DataLayer.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string ArgumentShouldNotBeEmpty {
            get {
                return ResourceManager.GetString("ArgumentShouldNotBeEmpty", resourceCulture);
            }
        }
        
        internal static string ArgumentTypeNotExpected {
            get {
                return ResourceManager.GetString("ArgumentTypeNotExpected", resourceCulture);
            }
        }

        internal static string AssociatingNotOrphanBinary {
            get {
                return ResourceManager.GetString("AssociatingNotOrphanBinary", resourceCulture);
            }
        }
        
        internal static string BinaryDataAlreadyCommitted {
            get {
                return ResourceManager.GetString("BinaryDataAlreadyCommitted", resourceCulture);
            }
        }
        
        internal static string BinaryDataIsDeleted {
            get {
                return ResourceManager.GetString("BinaryDataIsDeleted", resourceCulture);
            }
        }
        
        internal static string BinaryDataTransferIsNotAllowed {
            get {
                return ResourceManager.GetString("BinaryDataTransferIsNotAllowed", resourceCulture);
            }
        }
        
        internal static string BinaryIsNotInReplacementMapping {
            get {
                return ResourceManager.GetString("BinaryIsNotInReplacementMapping", resourceCulture);
            }
        }
        
        internal static string BlobStorageIsNotConfigured {
            get {
                return ResourceManager.GetString("BlobStorageIsNotConfigured", resourceCulture);
            }
        }
        
        internal static string CantUpdateWrapperEntity {
            get {
                return ResourceManager.GetString("CantUpdateWrapperEntity", resourceCulture);
            }
        }
        
        internal static string ChunkMissedOrDuplicate {
            get {
                return ResourceManager.GetString("ChunkMissedOrDuplicate", resourceCulture);
            }
        }
        
        internal static string ChunksWasntSubmitted {
            get {
                return ResourceManager.GetString("ChunksWasntSubmitted", resourceCulture);
            }
        }
        
        internal static string ClearCollectionIsNotAllowed {
            get {
                return ResourceManager.GetString("ClearCollectionIsNotAllowed", resourceCulture);
            }
        }
        
        internal static string ColumnNameDoesntExist {
            get {
                return ResourceManager.GetString("ColumnNameDoesntExist", resourceCulture);
            }
        }
        
        internal static string ConfidenceShoulbeBeBetweenZeroAndOne {
            get {
                return ResourceManager.GetString("ConfidenceShoulbeBeBetweenZeroAndOne", resourceCulture);
            }
        }
        
        internal static string ConnectedCollectionsRequired {
            get {
                return ResourceManager.GetString("ConnectedCollectionsRequired", resourceCulture);
            }
        }
        
        internal static string ContextShouldntBeNull {
            get {
                return ResourceManager.GetString("ContextShouldntBeNull", resourceCulture);
            }
        }
        
        internal static string CoreCacheSizeShouldBePositive {
            get {
                return ResourceManager.GetString("CoreCacheSizeShouldBePositive", resourceCulture);
            }
        }
        
        internal static string DatabaseAccessError {
            get {
                return ResourceManager.GetString("DatabaseAccessError", resourceCulture);
            }
        }
        
        internal static string DefaultDocumentTypeId {
            get {
                return ResourceManager.GetString("DefaultDocumentTypeId", resourceCulture);
            }
        }
        
        internal static string DefaultDocumentTypeName {
            get {
                return ResourceManager.GetString("DefaultDocumentTypeName", resourceCulture);
            }
        }
        
        internal static string DefaultFolderTypeId {
            get {
                return ResourceManager.GetString("DefaultFolderTypeId", resourceCulture);
            }
        }
        
        internal static string DefaultFolderTypeName {
            get {
                return ResourceManager.GetString("DefaultFolderTypeName", resourceCulture);
            }
        }
        
        internal static string DeleteNotOrphanBinaryEntity {
            get {
                return ResourceManager.GetString("DeleteNotOrphanBinaryEntity", resourceCulture);
            }
        }
        
        internal static string DictionaryIsReadonly {
            get {
                return ResourceManager.GetString("DictionaryIsReadonly", resourceCulture);
            }
        }
        
        internal static string DocumentCantBeUnlocked {
            get {
                return ResourceManager.GetString("DocumentCantBeUnlocked", resourceCulture);
            }
        }
        
        internal static string DocumentConnectedCollectionsRequired {
            get {
                return ResourceManager.GetString("DocumentConnectedCollectionsRequired", resourceCulture);
            }
        }
        
        internal static string DocumentHierarchyLocked {
            get {
                return ResourceManager.GetString("DocumentHierarchyLocked", resourceCulture);
            }
        }
        
        internal static string DocumentIsIndivisible {
            get {
                return ResourceManager.GetString("DocumentIsIndivisible", resourceCulture);
            }
        }
        
        internal static string DocumentIsLockedByAnotherUser {
            get {
                return ResourceManager.GetString("DocumentIsLockedByAnotherUser", resourceCulture);
            }
        }
        
        internal static string DocumentNotLocked {
            get {
                return ResourceManager.GetString("DocumentNotLocked", resourceCulture);
            }
        }
        
        internal static string DocumentsAreNotPartOfFolderHierarchy {
            get {
                return ResourceManager.GetString("DocumentsAreNotPartOfFolderHierarchy", resourceCulture);
            }
        }
        
        internal static string ExclusiveHierarchyLockRequired {
            get {
                return ResourceManager.GetString("ExclusiveHierarchyLockRequired", resourceCulture);
            }
        }
        
        internal static string ExtensionNotExist {
            get {
                return ResourceManager.GetString("ExtensionNotExist", resourceCulture);
            }
        }
        
        internal static string FolderCantBeUnlocked {
            get {
                return ResourceManager.GetString("FolderCantBeUnlocked", resourceCulture);
            }
        }
        
        internal static string FolderHierarchyLocked {
            get {
                return ResourceManager.GetString("FolderHierarchyLocked", resourceCulture);
            }
        }
        
        internal static string FolderHierarchyLockedAndCantBeDeleted {
            get {
                return ResourceManager.GetString("FolderHierarchyLockedAndCantBeDeleted", resourceCulture);
            }
        }
        
        internal static string FolderIsLockedAndCantBeDeleted {
            get {
                return ResourceManager.GetString("FolderIsLockedAndCantBeDeleted", resourceCulture);
            }
        }
        
        internal static string FolderIsLockedByAnotherUser {
            get {
                return ResourceManager.GetString("FolderIsLockedByAnotherUser", resourceCulture);
            }
        }
        
        internal static string FolderIsLockedWithDifferentLockType {
            get {
                return ResourceManager.GetString("FolderIsLockedWithDifferentLockType", resourceCulture);
            }
        }
        
        internal static string FolderNotLocked {
            get {
                return ResourceManager.GetString("FolderNotLocked", resourceCulture);
            }
        }
        
        internal static string FolderNotLockedForCommit {
            get {
                return ResourceManager.GetString("FolderNotLockedForCommit", resourceCulture);
            }
        }
        
        internal static string FolderTypeNotSet {
            get {
                return ResourceManager.GetString("FolderTypeNotSet", resourceCulture);
            }
        }
        
        internal static string FolderTypeShoudntContainTableFields {
            get {
                return ResourceManager.GetString("FolderTypeShoudntContainTableFields", resourceCulture);
            }
        }
        
        internal static string FolderWithIdIsNotRoot {
            get {
                return ResourceManager.GetString("FolderWithIdIsNotRoot", resourceCulture);
            }
        }
        
        internal static string HierarhyContainsLockedObjects {
            get {
                return ResourceManager.GetString("HierarhyContainsLockedObjects", resourceCulture);
            }
        }
        
        internal static string InMemoryRepositoryInvalidOperationException {
            get {
                return ResourceManager.GetString("InMemoryRepositoryInvalidOperationException", resourceCulture);
            }
        }
        
        internal static string InsertNotAllowedOnCollection {
            get {
                return ResourceManager.GetString("InsertNotAllowedOnCollection", resourceCulture);
            }
        }
        
        internal static string InvalidBarcodeOrientation {
            get {
                return ResourceManager.GetString("InvalidBarcodeOrientation", resourceCulture);
            }
        }
        
        internal static string InvalidBarcodeType {
            get {
                return ResourceManager.GetString("InvalidBarcodeType", resourceCulture);
            }
        }
        
        internal static string InvalidBlobStorageConfiguration {
            get {
                return ResourceManager.GetString("InvalidBlobStorageConfiguration", resourceCulture);
            }
        }
        
        internal static string InvalidColumnType {
            get {
                return ResourceManager.GetString("InvalidColumnType", resourceCulture);
            }
        }
        
        internal static string InvalidRenditionName {
            get {
                return ResourceManager.GetString("InvalidRenditionName", resourceCulture);
            }
        }
        
        internal static string InvalidRepositoryConfiguration {
            get {
                return ResourceManager.GetString("InvalidRepositoryConfiguration", resourceCulture);
            }
        }
        
        internal static string InvalidRepositoryType {
            get {
                return ResourceManager.GetString("InvalidRepositoryType", resourceCulture);
            }
        }
        
        internal static string InvalidRotationAngle {
            get {
                return ResourceManager.GetString("InvalidRotationAngle", resourceCulture);
            }
        }
        
        internal static string InvalidRotationType {
            get {
                return ResourceManager.GetString("InvalidRotationType", resourceCulture);
            }
        }
        
        internal static string InvalidXmlDefinition {
            get {
                return ResourceManager.GetString("InvalidXmlDefinition", resourceCulture);
            }
        }
        
        internal static string ITextLineIsImmutable {
            get {
                return ResourceManager.GetString("ITextLineIsImmutable", resourceCulture);
            }
        }
        
        internal static string IWordIsImmutable {
            get {
                return ResourceManager.GetString("IWordIsImmutable", resourceCulture);
            }
        }
        
        internal static string KeepAliveTimeoutShouldBePositive {
            get {
                return ResourceManager.GetString("KeepAliveTimeoutShouldBePositive", resourceCulture);
            }
        }
        
        internal static string LockIdNotSet {
            get {
                return ResourceManager.GetString("LockIdNotSet", resourceCulture);
            }
        }
        
        internal static string MergeObjectWithItselfIsNotAllowed {
            get {
                return ResourceManager.GetString("MergeObjectWithItselfIsNotAllowed", resourceCulture);
            }
        }
        
        internal static string MissingRepositoryConfigurationSection {
            get {
                return ResourceManager.GetString("MissingRepositoryConfigurationSection", resourceCulture);
            }
        }
        
        internal static string MoveFoldersIsNotAllowedByType {
            get {
                return ResourceManager.GetString("MoveFoldersIsNotAllowedByType", resourceCulture);
            }
        }
        
        internal static string MoveIsNotValid {
            get {
                return ResourceManager.GetString("MoveIsNotValid", resourceCulture);
            }
        }
        
        internal static string NewDocumentToBeCommitedOnFolder {
            get {
                return ResourceManager.GetString("NewDocumentToBeCommitedOnFolder", resourceCulture);
            }
        }
        
        internal static string NewSubfolderToBeCommitedOnParent {
            get {
                return ResourceManager.GetString("NewSubfolderToBeCommitedOnParent", resourceCulture);
            }
        }
        
        internal static string NonUniqueObjectSessionLock {
            get {
                return ResourceManager.GetString("NonUniqueObjectSessionLock", resourceCulture);
            }
        }
        
        internal static string ObjectIsDeleted {
            get {
                return ResourceManager.GetString("ObjectIsDeleted", resourceCulture);
            }
        }
        
        internal static string ObjectNotFoundById {
            get {
                return ResourceManager.GetString("ObjectNotFoundById", resourceCulture);
            }
        }
        
        internal static string ObjectReadOnly {
            get {
                return ResourceManager.GetString("ObjectReadOnly", resourceCulture);
            }
        }
        
        internal static string ObjectsShouldBeInSameContext {
            get {
                return ResourceManager.GetString("ObjectsShouldBeInSameContext", resourceCulture);
            }
        }
        
        internal static string ObjectWasConcurrentlyChanged {
            get {
                return ResourceManager.GetString("ObjectWasConcurrentlyChanged", resourceCulture);
            }
        }
        
        internal static string OnlyRootImportAllowed {
            get {
                return ResourceManager.GetString("OnlyRootImportAllowed", resourceCulture);
            }
        }
        
        internal static string PartialDocumentIsReadOnly {
            get {
                return ResourceManager.GetString("PartialDocumentIsReadOnly", resourceCulture);
            }
        }
        
        internal static string ProxyEntityMoveIsNotAllowed {
            get {
                return ResourceManager.GetString("ProxyEntityMoveIsNotAllowed", resourceCulture);
            }
        }
        
        internal static string RemoveNotAllowedOnCollection {
            get {
                return ResourceManager.GetString("RemoveNotAllowedOnCollection", resourceCulture);
            }
        }
        
        internal static string RepositoryIsNotConfigured {
            get {
                return ResourceManager.GetString("RepositoryIsNotConfigured", resourceCulture);
            }
        }
        
        internal static string RequiredConfigAttributeNotFound {
            get {
                return ResourceManager.GetString("RequiredConfigAttributeNotFound", resourceCulture);
            }
        }

        internal static string RooFolderShouldBeExlusivelyLockedForChangingFolderType {
            get {
                return ResourceManager.GetString("RooFolderShouldBeExlusivelyLockedForChangingFolderType", resourceCulture);
            }
        }

        internal static string RootFolderTypeShouldNotHaveParentType {
            get {
                return ResourceManager.GetString("RootFolderTypeShouldNotHaveParentType", resourceCulture);
            }
        }
        
        internal static string SecretKeyNotProvided {
            get {
                return ResourceManager.GetString("SecretKeyNotProvided", resourceCulture);
            }
        }
        
        internal static string SerializationFailed {
            get {
                return ResourceManager.GetString("SerializationFailed", resourceCulture);
            }
        }
        
        internal static string SerializationOfMockObjectsIsNotSupported {
            get {
                return ResourceManager.GetString("SerializationOfMockObjectsIsNotSupported", resourceCulture);
            }
        }
        
        internal static string SerializationOfNonCommittedDocumentsIsNotSupported {
            get {
                return ResourceManager.GetString("SerializationOfNonCommittedDocumentsIsNotSupported", resourceCulture);
            }
        }
        
        internal static string SerializationOfNonCommittedFoldersIsNotSupported {
            get {
                return ResourceManager.GetString("SerializationOfNonCommittedFoldersIsNotSupported", resourceCulture);
            }
        }
        
        internal static string SessionDisconnectError {
            get {
                return ResourceManager.GetString("SessionDisconnectError", resourceCulture);
            }
        }
        
        internal static string SessionFlushWithoutTransaction {
            get {
                return ResourceManager.GetString("SessionFlushWithoutTransaction", resourceCulture);
            }
        }
        
        internal static string SetIsNotAllowedOnCollection {
            get {
                return ResourceManager.GetString("SetIsNotAllowedOnCollection", resourceCulture);
            }
        }
        
        internal static string SimpleFieldShouldntHaveTypeTable {
            get {
                return ResourceManager.GetString("SimpleFieldShouldntHaveTypeTable", resourceCulture);
            }
        }
        
        internal static string SourceFileFromDifferentRepository {
            get {
                return ResourceManager.GetString("SourceFileFromDifferentRepository", resourceCulture);
            }
        }
        
        internal static string SplittingRootFolderIsNotAllowed {
            get {
                return ResourceManager.GetString("SplittingRootFolderIsNotAllowed", resourceCulture);
            }
        }
        
        internal static string StorageNotSet {
            get {
                return ResourceManager.GetString("StorageNotSet", resourceCulture);
            }
        }
        
        internal static string SubfoldersNotAllowedByType {
            get {
                return ResourceManager.GetString("SubfoldersNotAllowedByType", resourceCulture);
            }
        }
        
        internal static string TextLineTextCouldntBeSet {
            get {
                return ResourceManager.GetString("TextLineTextCouldntBeSet", resourceCulture);
            }
        }
        
        internal static string TransactionCommitError {
            get {
                return ResourceManager.GetString("TransactionCommitError", resourceCulture);
            }
        }
        
        internal static string UnableToAddRowForTableWithoutColumns {
            get {
                return ResourceManager.GetString("UnableToAddRowForTableWithoutColumns", resourceCulture);
            }
        }
        
        internal static string UnableToCommitBlobBlocks {
            get {
                return ResourceManager.GetString("UnableToCommitBlobBlocks", resourceCulture);
            }
        }
        
        internal static string UnableToDeleteBlob {
            get {
                return ResourceManager.GetString("UnableToDeleteBlob", resourceCulture);
            }
        }
        
        internal static string UnableToDownloadBlob {
            get {
                return ResourceManager.GetString("UnableToDownloadBlob", resourceCulture);
            }
        }
        
        internal static string UnableToInitializeBlobStorage {
            get {
                return ResourceManager.GetString("UnableToInitializeBlobStorage", resourceCulture);
            }
        }
        
        internal static string UnableToMergeFolderWithRootFolder {
            get {
                return ResourceManager.GetString("UnableToMergeFolderWithRootFolder", resourceCulture);
            }
        }
        
        internal static string UnableToUplaodBlob {
            get {
                return ResourceManager.GetString("UnableToUplaodBlob", resourceCulture);
            }
        }
        
        internal static string UnableToUploadBlobBlock {
            get {
                return ResourceManager.GetString("UnableToUploadBlobBlock", resourceCulture);
            }
        }
        
        internal static string UnexpectedCommandForStoredProcedure {
            get {
                return ResourceManager.GetString("UnexpectedCommandForStoredProcedure", resourceCulture);
            }
        }
        
        internal static string UnlockedDocumentCantBeCommited {
            get {
                return ResourceManager.GetString("UnlockedDocumentCantBeCommited", resourceCulture);
            }
        }
        
        internal static string XmlElementWasNotFound {
            get {
                return ResourceManager.GetString("XmlElementWasNotFound", resourceCulture);
            }
        }
    }
}
