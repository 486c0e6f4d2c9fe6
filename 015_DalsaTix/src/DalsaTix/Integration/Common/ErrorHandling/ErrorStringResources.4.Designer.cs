namespace DalsaTix.Integration.Common.ErrorHandling {
    using System.CodeDom.Compiler;
    
    public partial class ErrorStringResources {
        
        public static string UnableToDeleteMilestoneMap {
            get {
                return ResourceManager.GetString("UnableToDeleteMilestoneMap", resourceCulture);
            }
        }
        
        public static string UnableToDeleteNoteInsufficientAccessRights {
            get {
                return ResourceManager.GetString("UnableToDeleteNoteInsufficientAccessRights", resourceCulture);
            }
        }
        
        public static string UnableToDeleteResourceAsLoggedOn {
            get {
                return ResourceManager.GetString("UnableToDeleteResourceAsLoggedOn", resourceCulture);
            }
        }
        
        public static string UnableToDeleteSkinInvolvedInJobs {
            get {
                return ResourceManager.GetString("UnableToDeleteSkinInvolvedInJobs", resourceCulture);
            }
        }
        
        public static string UnableToDeleteTenantEnvironment {
            get {
                return ResourceManager.GetString("UnableToDeleteTenantEnvironment", resourceCulture);
            }
        }
        
        public static string UnableToDeleteTriggerMap {
            get {
                return ResourceManager.GetString("UnableToDeleteTriggerMap", resourceCulture);
            }
        }
        
        public static string UnableToDeleteVirtualFolderDocReference {
            get {
                return ResourceManager.GetString("UnableToDeleteVirtualFolderDocReference", resourceCulture);
            }
        }
        
        public static string UnableToDeleteWebService {
            get {
                return ResourceManager.GetString("UnableToDeleteWebService", resourceCulture);
            }
        }
        
        public static string UnableToDeployEvent {
            get {
                return ResourceManager.GetString("UnableToDeployEvent", resourceCulture);
            }
        }
        
        public static string UnableToDeployForm {
            get {
                return ResourceManager.GetString("UnableToDeployForm", resourceCulture);
            }
        }
        
        public static string UnableToFindClientProxy {
            get {
                return ResourceManager.GetString("UnableToFindClientProxy", resourceCulture);
            }
        }
        
        public static string UnableToFindMapFromMapName {
            get {
                return ResourceManager.GetString("UnableToFindMapFromMapName", resourceCulture);
            }
        }
        
        public static string UnableToFindNode {
            get {
                return ResourceManager.GetString("UnableToFindNode", resourceCulture);
            }
        }
        
        public static string UnableToFindNodeForActivityName {
            get {
                return ResourceManager.GetString("UnableToFindNodeForActivityName", resourceCulture);
            }
        }
        
        public static string UnableToHoldJob {
            get {
                return ResourceManager.GetString("UnableToHoldJob", resourceCulture);
            }
        }
        
        public static string UnableToLoadScript {
            get {
                return ResourceManager.GetString("UnableToLoadScript", resourceCulture);
            }
        }
        
        public static string UnableToLoadUI {
            get {
                return ResourceManager.GetString("UnableToLoadUI", resourceCulture);
            }
        }
        
        public static string UnableToPerformActivity {
            get {
                return ResourceManager.GetString("UnableToPerformActivity", resourceCulture);
            }
        }
        
        public static string UnableToReadData {
            get {
                return ResourceManager.GetString("UnableToReadData", resourceCulture);
            }
        }
        
        public static string UnableToRegenerateForm {
            get {
                return ResourceManager.GetString("UnableToRegenerateForm", resourceCulture);
            }
        }
        
        public static string UnableToRetrieveActivityVariable {
            get {
                return ResourceManager.GetString("UnableToRetrieveActivityVariable", resourceCulture);
            }
        }
        
        public static string UnableToSaveActivity {
            get {
                return ResourceManager.GetString("UnableToSaveActivity", resourceCulture);
            }
        }
        
        public static string UnableToSaveNoTerminateNode {
            get {
                return ResourceManager.GetString("UnableToSaveNoTerminateNode", resourceCulture);
            }
        }
        
        public static string UnableToSuspendJob {
            get {
                return ResourceManager.GetString("UnableToSuspendJob", resourceCulture);
            }
        }
        
        public static string UnableToSuspendJobInEvaluationFailStatus {
            get {
                return ResourceManager.GetString("UnableToSuspendJobInEvaluationFailStatus", resourceCulture);
            }
        }
        
        public static string UnableToTakeActivity {
            get {
                return ResourceManager.GetString("UnableToTakeActivity", resourceCulture);
            }
        }
        
        public static string UnableToUpdateActivityAsCompletedActivity {
            get {
                return ResourceManager.GetString("UnableToUpdateActivityAsCompletedActivity", resourceCulture);
            }
        }
        
        public static string UnableToUpdateDocumentType {
            get {
                return ResourceManager.GetString("UnableToUpdateDocumentType", resourceCulture);
            }
        }
        
        public static string UnableToUpdateJobAsJobIsCompletedOrTerminated {
            get {
                return ResourceManager.GetString("UnableToUpdateJobAsJobIsCompletedOrTerminated", resourceCulture);
            }
        }
        
        public static string UnableToUpdateNoteInsufficientAccessRights {
            get {
                return ResourceManager.GetString("UnableToUpdateNoteInsufficientAccessRights", resourceCulture);
            }
        }
        
        public static string UnableToUploadBlob {
            get {
                return ResourceManager.GetString("UnableToUploadBlob", resourceCulture);
            }
        }
        
        public static string UnableToViewNoteInsufficientAccessRights {
            get {
                return ResourceManager.GetString("UnableToViewNoteInsufficientAccessRights", resourceCulture);
            }
        }
        
        public static string UnauthorizedApiAccess {
            get {
                return ResourceManager.GetString("UnauthorizedApiAccess", resourceCulture);
            }
        }
        
        public static string UndoCheckedOutItemFailed {
            get {
                return ResourceManager.GetString("UndoCheckedOutItemFailed", resourceCulture);
            }
        }
        
        public static string UndoCheckoutNotPerformedVersionInLocalIsHigher {
            get {
                return ResourceManager.GetString("UndoCheckoutNotPerformedVersionInLocalIsHigher", resourceCulture);
            }
        }
        
        public static string UnexpectedActivityStatus {
            get {
                return ResourceManager.GetString("UnexpectedActivityStatus", resourceCulture);
            }
        }
        
        public static string UnexpectedIndexError {
            get {
                return ResourceManager.GetString("UnexpectedIndexError", resourceCulture);
            }
        }
        
        public static string UnexpectedJobStatus {
            get {
                return ResourceManager.GetString("UnexpectedJobStatus", resourceCulture);
            }
        }
        
        public static string UnexpectedNullValueForVariableEncountered {
            get {
                return ResourceManager.GetString("UnexpectedNullValueForVariableEncountered", resourceCulture);
            }
        }
        
        public static string UniqueConstraint {
            get {
                return ResourceManager.GetString("UniqueConstraint", resourceCulture);
            }
        }
        
        public static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        
        public static string UnknownException {
            get {
                return ResourceManager.GetString("UnknownException", resourceCulture);
            }
        }
        
        public static string UnlockBusinessRuleInSufficientAccess {
            get {
                return ResourceManager.GetString("UnlockBusinessRuleInSufficientAccess", resourceCulture);
            }
        }
        
        public static string UnlockProcessInSufficientAccess {
            get {
                return ResourceManager.GetString("UnlockProcessInSufficientAccess", resourceCulture);
            }
        }
        
        public static string UnsupportedConnectionMode {
            get {
                return ResourceManager.GetString("UnsupportedConnectionMode", resourceCulture);
            }
        }
        
        public static string UnsupportedExportChannelTypeForRESTApi {
            get {
                return ResourceManager.GetString("UnsupportedExportChannelTypeForRESTApi", resourceCulture);
            }
        }
        
        public static string UnsupportedFileExtensionException {
            get {
                return ResourceManager.GetString("UnsupportedFileExtensionException", resourceCulture);
            }
        }
        
        public static string UnsupportedFileFormat {
            get {
                return ResourceManager.GetString("UnsupportedFileFormat", resourceCulture);
            }
        }
        
        public static string UnsupportedFormOrProcessVersion {
            get {
                return ResourceManager.GetString("UnsupportedFormOrProcessVersion", resourceCulture);
            }
        }
        
        public static string UnsupportedImportSource {
            get {
                return ResourceManager.GetString("UnsupportedImportSource", resourceCulture);
            }
        }
        
        public static string UnsupportedLogOnProtocol {
            get {
                return ResourceManager.GetString("UnsupportedLogOnProtocol", resourceCulture);
            }
        }
        
        public static string UnsupportedOCRArtefact {
            get {
                return ResourceManager.GetString("UnsupportedOCRArtefact", resourceCulture);
            }
        }
        
        public static string UnsupportedPackageVersion {
            get {
                return ResourceManager.GetString("UnsupportedPackageVersion", resourceCulture);
            }
        }
        
        public static string UnsupportedPropertiesToEnableCopilot {
            get {
                return ResourceManager.GetString("UnsupportedPropertiesToEnableCopilot", resourceCulture);
            }
        }
        
        public static string UnsupportedUncPathException {
            get {
                return ResourceManager.GetString("UnsupportedUncPathException", resourceCulture);
            }
        }
        
        public static string UnsupportedVariableType {
            get {
                return ResourceManager.GetString("UnsupportedVariableType", resourceCulture);
            }
        }
        
        public static string UpdateAPIKeySuccess {
            get {
                return ResourceManager.GetString("UpdateAPIKeySuccess", resourceCulture);
            }
        }
        
        public static string UpdateBusinessCalendarFailed {
            get {
                return ResourceManager.GetString("UpdateBusinessCalendarFailed", resourceCulture);
            }
        }
        
        public static string UpdateDocumentSetFailedDueToJobState {
            get {
                return ResourceManager.GetString("UpdateDocumentSetFailedDueToJobState", resourceCulture);
            }
        }
        
        public static string UpdateItemFailed {
            get {
                return ResourceManager.GetString("UpdateItemFailed", resourceCulture);
            }
        }
        
        public static string UpdateProcessRatioFailed {
            get {
                return ResourceManager.GetString("UpdateProcessRatioFailed", resourceCulture);
            }
        }
        
        public static string UpdateResourceInfoFailed {
            get {
                return ResourceManager.GetString("UpdateResourceInfoFailed", resourceCulture);
            }
        }
        
        public static string UpdateResourceInfoInvalid {
            get {
                return ResourceManager.GetString("UpdateResourceInfoInvalid", resourceCulture);
            }
        }
        
        public static string UpdateRuleFailed {
            get {
                return ResourceManager.GetString("UpdateRuleFailed", resourceCulture);
            }
        }
        
        public static string UpdateSettingsCacheMessage {
            get {
                return ResourceManager.GetString("UpdateSettingsCacheMessage", resourceCulture);
            }
        }
        
        public static string UpdateVariableFailed {
            get {
                return ResourceManager.GetString("UpdateVariableFailed", resourceCulture);
            }
        }
        
        public static string UpdateVariableFailedDueToJobComplete {
            get {
                return ResourceManager.GetString("UpdateVariableFailedDueToJobComplete", resourceCulture);
            }
        }
        
        public static string UpgradingProcessError {
            get {
                return ResourceManager.GetString("UpgradingProcessError", resourceCulture);
            }
        }
        
        public static string UsableResourcesShouldBeSpecified {
            get {
                return ResourceManager.GetString("UsableResourcesShouldBeSpecified", resourceCulture);
            }
        }
        
        public static string UseMachineRequiredError {
            get {
                return ResourceManager.GetString("UseMachineRequiredError", resourceCulture);
            }
        }
        
        public static string UserAlreadyExistsInDifferentCategory {
            get {
                return ResourceManager.GetString("UserAlreadyExistsInDifferentCategory", resourceCulture);
            }
        }
        
        public static string UserExceptionError {
            get {
                return ResourceManager.GetString("UserExceptionError", resourceCulture);
            }
        }
        
        public static string UserIsLocked {
            get {
                return ResourceManager.GetString("UserIsLocked", resourceCulture);
            }
        }
        
        public static string UserNameAlreadyInUse {
            get {
                return ResourceManager.GetString("UserNameAlreadyInUse", resourceCulture);
            }
        }
        
        public static string UserNameTooLong {
            get {
                return ResourceManager.GetString("UserNameTooLong", resourceCulture);
            }
        }
        
        public static string UserNotFound {
            get {
                return ResourceManager.GetString("UserNotFound", resourceCulture);
            }
        }
        
        public static string UserNotValid {
            get {
                return ResourceManager.GetString("UserNotValid", resourceCulture);
            }
        }
        
        public static string UuidCreationFailed {
            get {
                return ResourceManager.GetString("UuidCreationFailed", resourceCulture);
            }
        }
        
        public static string ValidateAssociatedClassificationGroupCheckedOutToOtherResource {
            get {
                return ResourceManager.GetString("ValidateAssociatedClassificationGroupCheckedOutToOtherResource", resourceCulture);
            }
        }
        
        public static string ValidateAssociatedClassificationGroupNotCheckedOut {
            get {
                return ResourceManager.GetString("ValidateAssociatedClassificationGroupNotCheckedOut", resourceCulture);
            }
        }
        
        public static string ValidateTenantDeactivationFailedOnDatacenter {
            get {
                return ResourceManager.GetString("ValidateTenantDeactivationFailedOnDatacenter", resourceCulture);
            }
        }
        
        public static string ValidateTenantDeactivationFailedOnDBServer {
            get {
                return ResourceManager.GetString("ValidateTenantDeactivationFailedOnDBServer", resourceCulture);
            }
        }
        
        public static string ValidateTenantDeactivationFailedOnStorageAccount {
            get {
                return ResourceManager.GetString("ValidateTenantDeactivationFailedOnStorageAccount", resourceCulture);
            }
        }
        
        public static string ValidateTenantEnvironmentDatabaseFailed {
            get {
                return ResourceManager.GetString("ValidateTenantEnvironmentDatabaseFailed", resourceCulture);
            }
        }
        
        public static string ValidateTenantTargetDatabaseFailedOnDatacenter {
            get {
                return ResourceManager.GetString("ValidateTenantTargetDatabaseFailedOnDatacenter", resourceCulture);
            }
        }
        
        public static string ValidateTenantTargetDatabaseFailedOnDBServer {
            get {
                return ResourceManager.GetString("ValidateTenantTargetDatabaseFailedOnDBServer", resourceCulture);
            }
        }
        
        public static string ValidateTenantTargetStorageAccountFailed {
            get {
                return ResourceManager.GetString("ValidateTenantTargetStorageAccountFailed", resourceCulture);
            }
        }
        
        public static string ValidDataObjectVariableValue {
            get {
                return ResourceManager.GetString("ValidDataObjectVariableValue", resourceCulture);
            }
        }
        
        public static string ValidStorageAccount {
            get {
                return ResourceManager.GetString("ValidStorageAccount", resourceCulture);
            }
        }
        
        public static string ValueCannotBeEmptyUpdateFieldAction {
            get {
                return ResourceManager.GetString("ValueCannotBeEmptyUpdateFieldAction", resourceCulture);
            }
        }
        
        public static string VariableDoesNotSupportNullValue {
            get {
                return ResourceManager.GetString("VariableDoesNotSupportNullValue", resourceCulture);
            }
        }
        
        public static string VariableEvaluationFailed {
            get {
                return ResourceManager.GetString("VariableEvaluationFailed", resourceCulture);
            }
        }
        
        public static string VariableIdShouldBeUnique {
            get {
                return ResourceManager.GetString("VariableIdShouldBeUnique", resourceCulture);
            }
        }
        
        public static string VariableNotFound {
            get {
                return ResourceManager.GetString("VariableNotFound", resourceCulture);
            }
        }
        
        public static string VariantAlreadyExists {
            get {
                return ResourceManager.GetString("VariantAlreadyExists", resourceCulture);
            }
        }
        
        public static string VariantDeleteLockFailed {
            get {
                return ResourceManager.GetString("VariantDeleteLockFailed", resourceCulture);
            }
        }
        
        public static string VariantLockFailed {
            get {
                return ResourceManager.GetString("VariantLockFailed", resourceCulture);
            }
        }
        
        public static string VariantUnlockFailed {
            get {
                return ResourceManager.GetString("VariantUnlockFailed", resourceCulture);
            }
        }
        
        public static string VariantUpdateLockFailed {
            get {
                return ResourceManager.GetString("VariantUpdateLockFailed", resourceCulture);
            }
        }
        
        public static string VariantVersionAlreadyExists {
            get {
                return ResourceManager.GetString("VariantVersionAlreadyExists", resourceCulture);
            }
        }
        
        public static string VirtualFolderAlreadyExists {
            get {
                return ResourceManager.GetString("VirtualFolderAlreadyExists", resourceCulture);
            }
        }
        
        public static string VirtualInvalidIndexData {
            get {
                return ResourceManager.GetString("VirtualInvalidIndexData", resourceCulture);
            }
        }
        
        public static string VolumeLicenseExpired {
            get {
                return ResourceManager.GetString("VolumeLicenseExpired", resourceCulture);
            }
        }
        
        public static string VrsProfileDoesNotExist {
            get {
                return ResourceManager.GetString("VrsProfileDoesNotExist", resourceCulture);
            }
        }
        
        public static string VrsProfileDoesNotExistWithDetails {
            get {
                return ResourceManager.GetString("VrsProfileDoesNotExistWithDetails", resourceCulture);
            }
        }
        
        public static string VrsProfileNotExist {
            get {
                return ResourceManager.GetString("VrsProfileNotExist", resourceCulture);
            }
        }
        
        public static string VrsProfileNotSelected {
            get {
                return ResourceManager.GetString("VrsProfileNotSelected", resourceCulture);
            }
        }
        
        public static string WarningActivityCompleteButJobEvaluationFailed {
            get {
                return ResourceManager.GetString("WarningActivityCompleteButJobEvaluationFailed", resourceCulture);
            }
        }
        
        public static string WarningLoopNodeColumnVariablesMismatch {
            get {
                return ResourceManager.GetString("WarningLoopNodeColumnVariablesMismatch", resourceCulture);
            }
        }
        
        public static string WarningLoopNodeFewerColumns {
            get {
                return ResourceManager.GetString("WarningLoopNodeFewerColumns", resourceCulture);
            }
        }
        
        public static string WarningLoopNodeMappingsMayLost {
            get {
                return ResourceManager.GetString("WarningLoopNodeMappingsMayLost", resourceCulture);
            }
        }
        
        public static string WcfDeserializationException {
            get {
                return ResourceManager.GetString("WcfDeserializationException", resourceCulture);
            }
        }
        
        public static string WebServiceAlreadyExists {
            get {
                return ResourceManager.GetString("WebServiceAlreadyExists", resourceCulture);
            }
        }
        
        public static string WebServiceCompilationError {
            get {
                return ResourceManager.GetString("WebServiceCompilationError", resourceCulture);
            }
        }
        
        public static string WebServiceDeleted {
            get {
                return ResourceManager.GetString("WebServiceDeleted", resourceCulture);
            }
        }
        
        public static string WebServiceDoesNotExists {
            get {
                return ResourceManager.GetString("WebServiceDoesNotExists", resourceCulture);
            }
        }
        
        public static string WebServiceImportError {
            get {
                return ResourceManager.GetString("WebServiceImportError", resourceCulture);
            }
        }
        
        public static string WebServiceImportErrorWithInfo {
            get {
                return ResourceManager.GetString("WebServiceImportErrorWithInfo", resourceCulture);
            }
        }
        
        public static string WebServiceProxyDLLLocation {
            get {
                return ResourceManager.GetString("WebServiceProxyDLLLocation", resourceCulture);
            }
        }
        
        public static string WebServiceProxyError {
            get {
                return ResourceManager.GetString("WebServiceProxyError", resourceCulture);
            }
        }
        
        public static string WebServiceProxyWCFClass {
            get {
                return ResourceManager.GetString("WebServiceProxyWCFClass", resourceCulture);
            }
        }
        
        public static string WebServiceUniqueName {
            get {
                return ResourceManager.GetString("WebServiceUniqueName", resourceCulture);
            }
        }
        
        public static string WebServiceUpdatedByDifferentUser {
            get {
                return ResourceManager.GetString("WebServiceUpdatedByDifferentUser", resourceCulture);
            }
        }
        
        public static string WebServiceUrlNotFound {
            get {
                return ResourceManager.GetString("WebServiceUrlNotFound", resourceCulture);
            }
        }
        
        public static string WindowsAuthenticationFailed {
            get {
                return ResourceManager.GetString("WindowsAuthenticationFailed", resourceCulture);
            }
        }
        
        public static string WorkAllocationRuleNameWithDifferentIdAlreadyExists {
            get {
                return ResourceManager.GetString("WorkAllocationRuleNameWithDifferentIdAlreadyExists", resourceCulture);
            }
        }
        
        public static string WorkallocationRuleNotFound {
            get {
                return ResourceManager.GetString("WorkallocationRuleNotFound", resourceCulture);
            }
        }
        
        public static string WorkAllocationRuleUpdateFailed {
            get {
                return ResourceManager.GetString("WorkAllocationRuleUpdateFailed", resourceCulture);
            }
        }
        
        public static string WorkerTaskAlreadyExists {
            get {
                return ResourceManager.GetString("WorkerTaskAlreadyExists", resourceCulture);
            }
        }
        
        public static string WorkerTaskIsMissed {
            get {
                return ResourceManager.GetString("WorkerTaskIsMissed", resourceCulture);
            }
        }
        
        public static string WorkerTaskNotAssignedToAnyThreadpool {
            get {
                return ResourceManager.GetString("WorkerTaskNotAssignedToAnyThreadpool", resourceCulture);
            }
        }
        
        public static string WorkerTaskNotSupported {
            get {
                return ResourceManager.GetString("WorkerTaskNotSupported", resourceCulture);
            }
        }
        
        public static string WorkerTasksMustBeSpecified {
            get {
                return ResourceManager.GetString("WorkerTasksMustBeSpecified", resourceCulture);
            }
        }
        
        public static string WorkQueueDefinitionAlreadyExists {
            get {
                return ResourceManager.GetString("WorkQueueDefinitionAlreadyExists", resourceCulture);
            }
        }
        
        public static string WorkQueueDefinitionDisplayNameTooLong {
            get {
                return ResourceManager.GetString("WorkQueueDefinitionDisplayNameTooLong", resourceCulture);
            }
        }
        
        public static string WorkQueueDefinitionDoesNotExits {
            get {
                return ResourceManager.GetString("WorkQueueDefinitionDoesNotExits", resourceCulture);
            }
        }
        
        public static string WorkQueueDefinitionFieldDoesNotExist {
            get {
                return ResourceManager.GetString("WorkQueueDefinitionFieldDoesNotExist", resourceCulture);
            }
        }
        
        public static string WorkQueueDefinitionFieldDoesNotExits {
            get {
                return ResourceManager.GetString("WorkQueueDefinitionFieldDoesNotExits", resourceCulture);
            }
        }
        
        public static string WorkQueueDefinitionFieldIsNotNumeric {
            get {
                return ResourceManager.GetString("WorkQueueDefinitionFieldIsNotNumeric", resourceCulture);
            }
        }
        
        public static string WorkQueueDefinitionFieldNameTooLong {
            get {
                return ResourceManager.GetString("WorkQueueDefinitionFieldNameTooLong", resourceCulture);
            }
        }
        
        public static string WorkQueueDefinitionFieldNotSpecified {
            get {
                return ResourceManager.GetString("WorkQueueDefinitionFieldNotSpecified", resourceCulture);
            }
        }
        
        public static string WorkQueueDefinitionFieldPositionInvalid {
            get {
                return ResourceManager.GetString("WorkQueueDefinitionFieldPositionInvalid", resourceCulture);
            }
        }
        
        public static string WorkQueueDefinitionInUse {
            get {
                return ResourceManager.GetString("WorkQueueDefinitionInUse", resourceCulture);
            }
        }
        
        public static string WorkQueueDefinitionNameInvalid {
            get {
                return ResourceManager.GetString("WorkQueueDefinitionNameInvalid", resourceCulture);
            }
        }
        
        public static string WorkQueueDefinitionNameTooLong {
            get {
                return ResourceManager.GetString("WorkQueueDefinitionNameTooLong", resourceCulture);
            }
        }
        
        public static string WorkQueueDefinitionNeedsFields {
            get {
                return ResourceManager.GetString("WorkQueueDefinitionNeedsFields", resourceCulture);
            }
        }
        
        public static string WorkQueueDefinitionNotExist {
            get {
                return ResourceManager.GetString("WorkQueueDefinitionNotExist", resourceCulture);
            }
        }
        
        public static string WorkQueueDefinitionNotFound {
            get {
                return ResourceManager.GetString("WorkQueueDefinitionNotFound", resourceCulture);
            }
        }
        
        public static string WorkQueueDefinitionNotSpecified {
            get {
                return ResourceManager.GetString("WorkQueueDefinitionNotSpecified", resourceCulture);
            }
        }
        
        public static string WorkQueueDefinitionSameFieldNameExists {
            get {
                return ResourceManager.GetString("WorkQueueDefinitionSameFieldNameExists", resourceCulture);
            }
        }
        
        public static string WorkQueueDefinitionTooManyFields {
            get {
                return ResourceManager.GetString("WorkQueueDefinitionTooManyFields", resourceCulture);
            }
        }
        
        public static string WorkQueueDefinitionUpdateFailed {
            get {
                return ResourceManager.GetString("WorkQueueDefinitionUpdateFailed", resourceCulture);
            }
        }
        
        public static string WorkQueueExistsWithDifferentId {
            get {
                return ResourceManager.GetString("WorkQueueExistsWithDifferentId", resourceCulture);
            }
        }
        
        public static string WorkQueueFilterDeleteFailed {
            get {
                return ResourceManager.GetString("WorkQueueFilterDeleteFailed", resourceCulture);
            }
        }
        
        public static string WorkQueueQueryNotConfiguredForWorkOrder {
            get {
                return ResourceManager.GetString("WorkQueueQueryNotConfiguredForWorkOrder", resourceCulture);
            }
        }
        
        public static string WrongDatabaseVersion {
            get {
                return ResourceManager.GetString("WrongDatabaseVersion", resourceCulture);
            }
        }
        
        public static string WrongDocumentFormat {
            get {
                return ResourceManager.GetString("WrongDocumentFormat", resourceCulture);
            }
        }
        
        public static string XmlConversionFailed {
            get {
                return ResourceManager.GetString("XmlConversionFailed", resourceCulture);
            }
        }
        
        public static string XMLExpFailedToUpdateSystemVariable {
            get {
                return ResourceManager.GetString("XMLExpFailedToUpdateSystemVariable", resourceCulture);
            }
        }
        
        public static string XmlExpressionEvaluationFailed {
            get {
                return ResourceManager.GetString("XmlExpressionEvaluationFailed", resourceCulture);
            }
        }
        
        public static string XmlExpressionReturnTypeNotCompatible {
            get {
                return ResourceManager.GetString("XmlExpressionReturnTypeNotCompatible", resourceCulture);
            }
        }
        
        public static string XmlGenerationFailure {
            get {
                return ResourceManager.GetString("XmlGenerationFailure", resourceCulture);
            }
        }
        
        public static string XmlParsingError {
            get {
                return ResourceManager.GetString("XmlParsingError", resourceCulture);
            }
        }
        
        public static string XmlSchemaNotSupported {
            get {
                return ResourceManager.GetString("XmlSchemaNotSupported", resourceCulture);
            }
        }
        
        public static string XslTransformationError {
            get {
                return ResourceManager.GetString("XslTransformationError", resourceCulture);
            }
        }
    }
}
