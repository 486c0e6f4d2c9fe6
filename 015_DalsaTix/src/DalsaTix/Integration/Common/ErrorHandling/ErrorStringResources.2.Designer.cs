namespace DalsaTix.Integration.Common.ErrorHandling {
    using System;
    
    
    public partial class ErrorStringResources {
        
        /// <summary>
        ///   Looks up a localized string similar to No Container Found.
        /// </summary>
        public static string ContainerNotFound {
            get {
                return ResourceManager.GetString("ContainerNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document path is blank for document.
        /// </summary>
        public static string ContentManagerDocumentPathBlank {
            get {
                return ResourceManager.GetString("ContentManagerDocumentPathBlank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document title is blank for document.
        /// </summary>
        public static string ContentManagerDocumentTitleBlank {
            get {
                return ResourceManager.GetString("ContentManagerDocumentTitleBlank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document title and record number is blank for document.
        /// </summary>
        public static string ContentManagerDocumentTitleOrRecordNumberBlank {
            get {
                return ResourceManager.GetString("ContentManagerDocumentTitleOrRecordNumberBlank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uri is empty for document.
        /// </summary>
        public static string ContentManagerDocumentUriBlank {
            get {
                return ResourceManager.GetString("ContentManagerDocumentUriBlank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Download location is blank.
        /// </summary>
        public static string ContentManagerDownloadLocationBlank {
            get {
                return ResourceManager.GetString("ContentManagerDownloadLocationBlank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File plan title is blank for document.
        /// </summary>
        public static string ContentManagerFileplanBlank {
            get {
                return ResourceManager.GetString("ContentManagerFileplanBlank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder title is blank for folder.
        /// </summary>
        public static string ContentManagerFolderTitleBlank {
            get {
                return ResourceManager.GetString("ContentManagerFolderTitleBlank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uri is blank for folder.
        /// </summary>
        public static string ContentManagerFolderUriBlank {
            get {
                return ResourceManager.GetString("ContentManagerFolderUriBlank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Record type is blank for document.
        /// </summary>
        public static string ContentManagerRecordTypeBlank {
            get {
                return ResourceManager.GetString("ContentManagerRecordTypeBlank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server name is blank for content manager.
        /// </summary>
        public static string ContentManagerServerBlank {
            get {
                return ResourceManager.GetString("ContentManagerServerBlank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Context length exceeded..
        /// </summary>
        public static string ContextLengthExceeded {
            get {
                return ResourceManager.GetString("ContextLengthExceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Control layout name &apos;{0}&apos; with different ID already exists.  .
        /// </summary>
        public static string ControlLayoutNameWithDifferentIdAlreadyExists {
            get {
                return ResourceManager.GetString("ControlLayoutNameWithDifferentIdAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dashboard control must be specified to use insights..
        /// </summary>
        public static string ControlRequiredForDashboardInsights {
            get {
                return ResourceManager.GetString("ControlRequiredForDashboardInsights", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not process Copilot&apos;s response..
        /// </summary>
        public static string CopilotCouldNotProcessResponse {
            get {
                return ResourceManager.GetString("CopilotCouldNotProcessResponse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copilot request timed out..
        /// </summary>
        public static string CopilotRequestTimedOut {
            get {
                return ResourceManager.GetString("CopilotRequestTimedOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copying the document has failed..
        /// </summary>
        public static string CopyDocumentFailed {
            get {
                return ResourceManager.GetString("CopyDocumentFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CoreWorker initialization error occurred..
        /// </summary>
        public static string CoreWorkerInitializationError {
            get {
                return ResourceManager.GetString("CoreWorkerInitializationError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid activity requested..
        /// </summary>
        public static string CoreWorkerInvalidActivity {
            get {
                return ResourceManager.GetString("CoreWorkerInvalidActivity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not find file at location {{{0}}}.
        /// </summary>
        public static string CouldNotFindFile {
            get {
                return ResourceManager.GetString("CouldNotFindFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not get the version number of assembly &apos;{{{0}}}&apos;..
        /// </summary>
        public static string CouldNotGetAssemblyVersion {
            get {
                return ResourceManager.GetString("CouldNotGetAssemblyVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CPUType value does not match.
        /// </summary>
        public static string CountMissMatch {
            get {
                return ResourceManager.GetString("CountMissMatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add CPU Workers.
        /// </summary>
        public static string CpuServerActionAdd {
            get {
                return ResourceManager.GetString("CpuServerActionAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to create folder with the document.
        /// </summary>
        public static string CreateFolderFailed {
            get {
                return ResourceManager.GetString("CreateFolderFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating a sub-job is not allowed when in Business Rule Editor..
        /// </summary>
        public static string CreateNewJobCreateSubJobNotAllowedInBR {
            get {
                return ResourceManager.GetString("CreateNewJobCreateSubJobNotAllowedInBR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A critical error occurred while getting database information and the database may be beyond repair..
        /// </summary>
        public static string CriticalErrorDatabaseBeyondRepair {
            get {
                return ResourceManager.GetString("CriticalErrorDatabaseBeyondRepair", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more CRM Attributes must be specified..
        /// </summary>
        public static string CrmAttributesBlank {
            get {
                return ResourceManager.GetString("CrmAttributesBlank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CRM Entity must be specified..
        /// </summary>
        public static string CrmEntityBlank {
            get {
                return ResourceManager.GetString("CrmEntityBlank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error has occurred while communicating with CRM. Please contact your system administrator..
        /// </summary>
        public static string CrmError {
            get {
                return ResourceManager.GetString("CrmError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CRM Instance ID must be specified..
        /// </summary>
        public static string CrmInstanceIdBlank {
            get {
                return ResourceManager.GetString("CrmInstanceIdBlank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The CRM instance you are trying to connect to has an invalid configuration. Please contact your CRM administrator..
        /// </summary>
        public static string CrmInvalidConfiguration {
            get {
                return ResourceManager.GetString("CrmInvalidConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Currency Code with code &apos;{{{0}}}&apos; already exists..
        /// </summary>
        public static string CurrencyCodeAlreadyExists {
            get {
                return ResourceManager.GetString("CurrencyCodeAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Currency Code with code &apos;{{{0}}}&apos; does not exists..
        /// </summary>
        public static string CurrencyCodeDoesNotExists {
            get {
                return ResourceManager.GetString("CurrencyCodeDoesNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to update Currency Code with code &apos;{{{0}}}&apos;..
        /// </summary>
        public static string CurrencyCodeUpdateFailed {
            get {
                return ResourceManager.GetString("CurrencyCodeUpdateFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unexpected error occurred during business rule execution.
        ////n{{{0}}}.
        /// </summary>
        public static string CustomBusinessRuleError {
            get {
                return ResourceManager.GetString("CustomBusinessRuleError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The custom LLM process does not have valid input variables defined..
        /// </summary>
        public static string CustomLLMProcessIncorrectInputVariables {
            get {
                return ResourceManager.GetString("CustomLLMProcessIncorrectInputVariables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The custom LLM process does not have valid output variables defined..
        /// </summary>
        public static string CustomLLMProcessIncorrectOutputVariables {
            get {
                return ResourceManager.GetString("CustomLLMProcessIncorrectOutputVariables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The custom LLM process should have properly defined input and output variables defined..
        /// </summary>
        public static string CustomLLMProcessInvalidInitializationVariables {
            get {
                return ResourceManager.GetString("CustomLLMProcessInvalidInitializationVariables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The custom LLM process definition should have output variables defined..
        /// </summary>
        public static string CustomLLMProcessShouldHaveOutputVariable {
            get {
                return ResourceManager.GetString("CustomLLMProcessShouldHaveOutputVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Page Name &apos;{0}&apos; with different ID already exists.  .
        /// </summary>
        public static string CustomPageNameWithDifferentIdAlreadyExists {
            get {
                return ResourceManager.GetString("CustomPageNameWithDifferentIdAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Services cannot be unlocked or deleted as it is currently check-out..
        /// </summary>
        public static string CustomServiceCannotBeUnlockedOrDeletedAsItIsCheckedOut {
            get {
                return ResourceManager.GetString("CustomServiceCannotBeUnlockedOrDeletedAsItIsCheckedOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Custom Service failed..
        /// </summary>
        public static string CustomServiceDeleteFailed {
            get {
                return ResourceManager.GetString("CustomServiceDeleteFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Custom Service Lock failed..
        /// </summary>
        public static string CustomServiceDeleteLockFailed {
            get {
                return ResourceManager.GetString("CustomServiceDeleteLockFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Services does not exist..
        /// </summary>
        public static string CustomServiceDoesNotExist {
            get {
                return ResourceManager.GetString("CustomServiceDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Service group already exist..
        /// </summary>
        public static string CustomServiceGroupAlreadyExist {
            get {
                return ResourceManager.GetString("CustomServiceGroupAlreadyExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Service group does not exist..
        /// </summary>
        public static string CustomServiceGroupDoesNotExist {
            get {
                return ResourceManager.GetString("CustomServiceGroupDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Service group is being used by an Custom Service..
        /// </summary>
        public static string CustomServiceGroupInUse {
            get {
                return ResourceManager.GetString("CustomServiceGroupInUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Service Group name can not be empty..
        /// </summary>
        public static string CustomServiceGroupNameEmpty {
            get {
                return ResourceManager.GetString("CustomServiceGroupNameEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Services already exist..
        /// </summary>
        public static string CustomServiceNameAlreadyExist {
            get {
                return ResourceManager.GetString("CustomServiceNameAlreadyExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to get database information..
        /// </summary>
        public static string DasDatabaseInfoFailed {
            get {
                return ResourceManager.GetString("DasDatabaseInfoFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database access service failed to execute the statement or stored procedure..
        /// </summary>
        public static string DasExecutionFailed {
            get {
                return ResourceManager.GetString("DasExecutionFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to get database field information..
        /// </summary>
        public static string DasFieldInfoFailed {
            get {
                return ResourceManager.GetString("DasFieldInfoFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Access dashboard information failed..
        /// </summary>
        public static string DashboardAccessFailed {
            get {
                return ResourceManager.GetString("DashboardAccessFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dashboard name exists already..
        /// </summary>
        public static string DashboardNameAlreadyExists {
            get {
                return ResourceManager.GetString("DashboardNameAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dashboard does not exist..
        /// </summary>
        public static string DashboardNotExists {
            get {
                return ResourceManager.GetString("DashboardNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dashboard is being opened by another user at the moment..
        /// </summary>
        public static string DashboardUsedByOtherUser {
            get {
                return ResourceManager.GetString("DashboardUsedByOtherUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The stored procedure must have 1 input parameter..
        /// </summary>
        public static string DasInvalidNumberOfParameters {
            get {
                return ResourceManager.GetString("DasInvalidNumberOfParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parameter number {{{0}}} in XML is empty..
        /// </summary>
        public static string DasInvalidParametersList {
            get {
                return ResourceManager.GetString("DasInvalidParametersList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parameter number {{{0}}} has a type that is not valid..
        /// </summary>
        public static string DasInvalidParameterType {
            get {
                return ResourceManager.GetString("DasInvalidParameterType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No sql Statement defined..
        /// </summary>
        public static string DasNoSql {
            get {
                return ResourceManager.GetString("DasNoSql", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to get database parameter information..
        /// </summary>
        public static string DasParameterInfoFailed {
            get {
                return ResourceManager.GetString("DasParameterInfoFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No connection string found in the XML string..
        /// </summary>
        public static string DasXmlNoConnectionString {
            get {
                return ResourceManager.GetString("DasXmlNoConnectionString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No object type defined..
        /// </summary>
        public static string DasXmlNoObjectType {
            get {
                return ResourceManager.GetString("DasXmlNoObjectType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Operation Type defined..
        /// </summary>
        public static string DasXmlNoOperationType {
            get {
                return ResourceManager.GetString("DasXmlNoOperationType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Stored Procedure name defined..
        /// </summary>
        public static string DasXmlNoStoredProcedureName {
            get {
                return ResourceManager.GetString("DasXmlNoStoredProcedureName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database access is currently unavailable.  The database may be backed up..
        /// </summary>
        public static string DatabaseAccessError {
            get {
                return ResourceManager.GetString("DatabaseAccessError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database access has failed..
        /// </summary>
        public static string DatabaseError {
            get {
                return ResourceManager.GetString("DatabaseError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to get archived database information..
        /// </summary>
        public static string DatabaseErrorArchiveDB {
            get {
                return ResourceManager.GetString("DatabaseErrorArchiveDB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database does not exist..
        /// </summary>
        public static string DatabaseNotFound {
            get {
                return ResourceManager.GetString("DatabaseNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Center Name &apos;{0}&apos; already exists.  .
        /// </summary>
        public static string DataCenterNameAlreadyExists {
            get {
                return ResourceManager.GetString("DataCenterNameAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The re-distribution and access logging is not configured to your data center.  Please contact the vendor to get access..
        /// </summary>
        public static string DatacenterNotExists {
            get {
                return ResourceManager.GetString("DatacenterNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Center has not been found..
        /// </summary>
        public static string DatacenterNotFound {
            get {
                return ResourceManager.GetString("DatacenterNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data conversion has failed..
        /// </summary>
        public static string DataConversionError {
            get {
                return ResourceManager.GetString("DataConversionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data List Fields are empty..
        /// </summary>
        public static string DataListFieldsEmpty {
            get {
                return ResourceManager.GetString("DataListFieldsEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field value is invalid for field name {{{0}}}..
        /// </summary>
        public static string DataListFieldValueIsInvalid {
            get {
                return ResourceManager.GetString("DataListFieldValueIsInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Node variable must be specified..
        /// </summary>
        public static string DataListNodeVariableEmpty {
            get {
                return ResourceManager.GetString("DataListNodeVariableEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data model exists already..
        /// </summary>
        public static string DataModelAlreadyExists {
            get {
                return ResourceManager.GetString("DataModelAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Model cannot be checked out or edited while a process which uses it is checked out.
        ////nProcesses using this Data Model: &apos;{0}&apos;.
        /// </summary>
        public static string DataModelInUse {
            get {
                return ResourceManager.GetString("DataModelInUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to lock data model..
        /// </summary>
        public static string DataModelLockFailed {
            get {
                return ResourceManager.GetString("DataModelLockFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Model Name &apos;{0}&apos; already exists.  .
        /// </summary>
        public static string DataModelNameAlreadyExists {
            get {
                return ResourceManager.GetString("DataModelNameAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Model Name &apos;{0}&apos; with different ID already exists.  .
        /// </summary>
        public static string DataModelNameWithDifferentIdAlreadyExists {
            get {
                return ResourceManager.GetString("DataModelNameWithDifferentIdAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data not found..
        /// </summary>
        public static string DataModelNotFound {
            get {
                return ResourceManager.GetString("DataModelNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to unlock data model..
        /// </summary>
        public static string DataModelUnlockFailed {
            get {
                return ResourceManager.GetString("DataModelUnlockFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Object cannot be unlocked or deleted as it is currently check-out..
        /// </summary>
        public static string DataObjectCannotBeUnlockedOrDeletedAsItIsCheckedOut {
            get {
                return ResourceManager.GetString("DataObjectCannotBeUnlockedOrDeletedAsItIsCheckedOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to convert from type {{{0}}} to type {{{1}}}.
        /// </summary>
        public static string DataTypeConversionErrorMessage {
            get {
                return ResourceManager.GetString("DataTypeConversionErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comparing a date field and null is invalid. Use {{{0}}} instead..
        /// </summary>
        public static string DateAndNullComparison {
            get {
                return ResourceManager.GetString("DateAndNullComparison", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date required is invalid for field name {{&apos;{&apos;{{{0}}}&apos;}&apos;}}, because it is {0} the reference date..
        /// </summary>
        public static string DateFieldValueMoreThanReferenceDateInFuture {
            get {
                return ResourceManager.GetString("DateFieldValueMoreThanReferenceDateInFuture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date required is invalid for field name {{&apos;{&apos;{{{0}}}&apos;}&apos;}}, because it is {0} the reference date..
        /// </summary>
        public static string DateFieldValueMoreThanReferenceDateInPast {
            get {
                return ResourceManager.GetString("DateFieldValueMoreThanReferenceDateInPast", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field &apos;{0}&apos;: Date Required may not be specified when Milestone is specified..
        /// </summary>
        public static string DateRequiredAndMilestoneAreNotNull {
            get {
                return ResourceManager.GetString("DateRequiredAndMilestoneAreNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field &apos;{0}&apos;: Either Date Required or Milestone must be specified..
        /// </summary>
        public static string DateRequiredAndMilestoneAreNull {
            get {
                return ResourceManager.GetString("DateRequiredAndMilestoneAreNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date required field {0} cannot be empty..
        /// </summary>
        public static string DateRequiredFieldEmpty {
            get {
                return ResourceManager.GetString("DateRequiredFieldEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Datetime not in range, required date should be between {{{0}}} and {{{1}}}.
        /// </summary>
        public static string DateTimeNotInValidRange {
            get {
                return ResourceManager.GetString("DateTimeNotInValidRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AOS Instance: {{{0}}}.
        /// </summary>
        public static string DaxAosInstance {
            get {
                return ResourceManager.GetString("DaxAosInstance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The following error occurred: {{{0}}}.
        ////nError Code: {{{1}}}.
        /// </summary>
        public static string DaxClrErrorMessage {
            get {
                return ResourceManager.GetString("DaxClrErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Legal Entity: {{{0}}}.
        /// </summary>
        public static string DaxCompanyName {
            get {
                return ResourceManager.GetString("DaxCompanyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event Tracking Application Name: &apos;{{{0}}}&apos;.
        /// </summary>
        public static string DaxEventApplicationName {
            get {
                return ResourceManager.GetString("DaxEventApplicationName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The following internal {{{0}}} error occurred: {{{1}}}.
        /// </summary>
        public static string DaxEventErrorMessage {
            get {
                return ResourceManager.GetString("DaxEventErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The following error occurred: {{{0}}}.
        ////nError Code: {{{1}}}.
        /// </summary>
        public static string DaxGeneralExceptionErrorMessage {
            get {
                return ResourceManager.GetString("DaxGeneralExceptionErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {{{0}}} {{{1}}} - &apos;{{{2}}}&apos;.
        /// </summary>
        public static string DaxMessageHeader {
            get {
                return ResourceManager.GetString("DaxMessageHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error calling Dynamics AX Service: {{{0}}}.
        /// </summary>
        public static string DaxServiceFailureMessage {
            get {
                return ResourceManager.GetString("DaxServiceFailureMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DB Server &apos;{0}&apos; already exists.  .
        /// </summary>
        public static string DBServerAlreadyExists {
            get {
                return ResourceManager.GetString("DBServerAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job &apos;{{{0}}}&apos; is either lock or already been processed.
        /// </summary>
        public static string DebugJobIsLocked {
            get {
                return ResourceManager.GetString("DebugJobIsLocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Decision Tree/Table exists already..
        /// </summary>
        public static string DecisionTreeNameAlreadyExists {
            get {
                return ResourceManager.GetString("DecisionTreeNameAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Decryption of data has failed..
        /// </summary>
        public static string DecryptionFailed {
            get {
                return ResourceManager.GetString("DecryptionFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default AI Provider cannot be updated..
        /// </summary>
        public static string DefaultAIProviderCannotUpdated {
            get {
                return ResourceManager.GetString("DefaultAIProviderCannotUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Already one of the capture layout is selected as defaultCaptureLayout..
        /// </summary>
        public static string DefaultCaptureLayoutAlreadyExist {
            get {
                return ResourceManager.GetString("DefaultCaptureLayoutAlreadyExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Already one of the imported capture layout is selected as defaultCaptureLayout..
        /// </summary>
        public static string DefaultCaptureLayoutAlreadyExistOnImport {
            get {
                return ResourceManager.GetString("DefaultCaptureLayoutAlreadyExistOnImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sorry! The Default password cannot be changed in this screen as it does not meet the password policy. Please use the Reset option to change your password.
        ////n(Use the Restore Defaults option to reinitialize the default password and the hash algorithm). .
        /// </summary>
        public static string DefaultPasswordForChangedHashAlgorithmDoesNotMeetPasswordFormat {
            get {
                return ResourceManager.GetString("DefaultPasswordForChangedHashAlgorithmDoesNotMeetPasswordFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delegation already exists..
        /// </summary>
        public static string DelegationAlreadyExists {
            get {
                return ResourceManager.GetString("DelegationAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delegation &apos;From&apos; field cannot be empty..
        /// </summary>
        public static string DelegationFromEmpty {
            get {
                return ResourceManager.GetString("DelegationFromEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delegation &apos;To&apos; field cannot be empty..
        /// </summary>
        public static string DelegationToEmpty {
            get {
                return ResourceManager.GetString("DelegationToEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delegation updated previously. Please refresh the screen..
        /// </summary>
        public static string DelegationUpdatedPreviously {
            get {
                return ResourceManager.GetString("DelegationUpdatedPreviously", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delegator and Delegate cannot be the same..
        /// </summary>
        public static string DelegatorAndDelegateCannotBeTheSame {
            get {
                return ResourceManager.GetString("DelegatorAndDelegateCannotBeTheSame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleting the API key was successful..
        /// </summary>
        public static string DeleteAPIKeySuccess {
            get {
                return ResourceManager.GetString("DeleteAPIKeySuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleting of selected items failed..
        /// </summary>
        public static string DeleteItemFailed {
            get {
                return ResourceManager.GetString("DeleteItemFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleting the Note Type has failed..
        /// </summary>
        public static string DeleteNoteTypeFailed {
            get {
                return ResourceManager.GetString("DeleteNoteTypeFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You do not have sufficient rights to delete the package..
        /// </summary>
        public static string DeletePackageInsufficientAccess {
            get {
                return ResourceManager.GetString("DeletePackageInsufficientAccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You do not have sufficient rights to delete the process..
        /// </summary>
        public static string DeleteProcessInsufficientAccess {
            get {
                return ResourceManager.GetString("DeleteProcessInsufficientAccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You do not have sufficient rights to delete the query..
        /// </summary>
        public static string DeleteQueryInsufficientAccess {
            get {
                return ResourceManager.GetString("DeleteQueryInsufficientAccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleting the schedule has failed..
        /// </summary>
        public static string DeleteScheduleFailed {
            get {
                return ResourceManager.GetString("DeleteScheduleFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not load dependency. Please contact your administration with the following error message{{{0}}}.
        /// </summary>
        public static string DependencyLoadError {
            get {
                return ResourceManager.GetString("DependencyLoadError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deployment failed for default deployment server.
        ////nTest cases were passing during preview.  Please check the associated property in the Deployment Schedule..
        /// </summary>
        public static string DeploymentFailedForDeploymentServer {
            get {
                return ResourceManager.GetString("DeploymentFailedForDeploymentServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deployment failed for &apos;{{{0}}}&apos; Server.
        ////nTest cases were failed during preview.  Please check the associated property in the Deployment Schedule..
        /// </summary>
        public static string DeploymentFailedTestCasesFailed {
            get {
                return ResourceManager.GetString("DeploymentFailedTestCasesFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deployment history writing has failed..
        /// </summary>
        public static string DeploymentHistoryUpdateFailed {
            get {
                return ResourceManager.GetString("DeploymentHistoryUpdateFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is no entry in the queue with deployment schedule id {{{0}}}..
        /// </summary>
        public static string DeploymentScheduleIdNotFound {
            get {
                return ResourceManager.GetString("DeploymentScheduleIdNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deployment Server with name {{{0}}} has been already created in another data center..
        /// </summary>
        public static string DeploymentServerAlreadyExists {
            get {
                return ResourceManager.GetString("DeploymentServerAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deployment Server Execution failed. Please contact to your system administrator..
        /// </summary>
        public static string DeploymentServerExecutionFailed {
            get {
                return ResourceManager.GetString("DeploymentServerExecutionFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deployment Server is not available..
        /// </summary>
        public static string DeploymentServerNotFound {
            get {
                return ResourceManager.GetString("DeploymentServerNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deployment Server updation has failed..
        /// </summary>
        public static string DeploymentServerUpdateFailed {
            get {
                return ResourceManager.GetString("DeploymentServerUpdateFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deployment was successful for &apos;{{{0}}}&apos; Server..
        /// </summary>
        public static string DeploymentSuccessForDeploymentServer {
            get {
                return ResourceManager.GetString("DeploymentSuccessForDeploymentServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The serialized document is invalid, unable to create a document object..
        /// </summary>
        public static string DeserializationError {
            get {
                return ResourceManager.GetString("DeserializationError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Detect orientation cannot be empty..
        /// </summary>
        public static string DetectOrientationCannotBeEmpty {
            get {
                return ResourceManager.GetString("DetectOrientationCannotBeEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Environment Variable &apos;{0}&apos; with different name already exists.  .
        /// </summary>
        public static string DevelopmentEnvironmentAlreadyExists {
            get {
                return ResourceManager.GetString("DevelopmentEnvironmentAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Taking this action on &apos;{0}&apos; dashboard is denied..
        /// </summary>
        public static string DeviceAccessDenied {
            get {
                return ResourceManager.GetString("DeviceAccessDenied", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device form name &apos;{0}&apos; containing illegal characters.  .
        /// </summary>
        public static string DeviceFormNameWithIllegalCharacters {
            get {
                return ResourceManager.GetString("DeviceFormNameWithIllegalCharacters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current version of %s desktop software does not support using %s as a delivery option.
        ////nAlternative delivery option: %s.
        /// </summary>
        public static string DeviceNotSupported {
            get {
                return ResourceManager.GetString("DeviceNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thread ID is not found..
        /// </summary>
        public static string DidNotFindThreadPoolId {
            get {
                return ResourceManager.GetString("DidNotFindThreadPoolId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Digital Assistant Rule exists already..
        /// </summary>
        public static string DigitalAssistantRuleNameAlreadyExists {
            get {
                return ResourceManager.GetString("DigitalAssistantRuleNameAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Digital Assistant Rule type is not supported..
        /// </summary>
        public static string DigitalAssistantRuleNotSupported {
            get {
                return ResourceManager.GetString("DigitalAssistantRuleNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum limit of dimensions in the dashboard be {{{0}}} is reached for the selected scope of data fields..
        /// </summary>
        public static string DimensionsLimitExceeded {
            get {
                return ResourceManager.GetString("DimensionsLimitExceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document conversion profile &apos;{0}&apos; does not exists.  .
        /// </summary>
        public static string DocConversionProfileDoesNotExist {
            get {
                return ResourceManager.GetString("DocConversionProfileDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document Conversion Profile {{&apos;{&apos;{{{0}}}&apos;}&apos;}} does not exists.  .
        /// </summary>
        public static string DocConversionProfileNotExist {
            get {
                return ResourceManager.GetString("DocConversionProfileNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Template is not valid..
        /// </summary>
        public static string DocGenerationInvalidTemplate {
            get {
                return ResourceManager.GetString("DocGenerationInvalidTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document Generation file location {{{0}}} exists already.
        ////nGenerated file will be overwritten..
        /// </summary>
        public static string DocGenFileExists {
            get {
                return ResourceManager.GetString("DocGenFileExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document generation file must be .PBOX, .XLS or .XLSX.
        ////n.
        /// </summary>
        public static string DocGenInvalidFile {
            get {
                return ResourceManager.GetString("DocGenInvalidFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Placeholder &apos;{{{0}}}&apos; in {{{1}}} Field does not exists.  .
        /// </summary>
        public static string DocGenPlaceholderDoesNotExists {
            get {
                return ResourceManager.GetString("DocGenPlaceholderDoesNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is a tie between the above document types indicating that the document could be any of them. {{{0}}}.
        /// </summary>
        public static string DocTypeNotCertain {
            get {
                return ResourceManager.GetString("DocTypeNotCertain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document already exists..
        /// </summary>
        public static string DocumentAlreadyExist {
            get {
                return ResourceManager.GetString("DocumentAlreadyExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document already exists in the search index..
        /// </summary>
        public static string DocumentAlreadyExistsInSearchIndex {
            get {
                return ResourceManager.GetString("DocumentAlreadyExistsInSearchIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Documentation is not supported when viewing work-in-process state..
        /// </summary>
        public static string DocumentationNotSupportedFromWorkspace {
            get {
                return ResourceManager.GetString("DocumentationNotSupportedFromWorkspace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document is checked out to &apos;{0}&apos; and cannot be deleted or modified..
        /// </summary>
        public static string DocumentCheckedOut {
            get {
                return ResourceManager.GetString("DocumentCheckedOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document conversion profile with name &apos;{{{0}}}&apos; already exists.  .
        /// </summary>
        public static string DocumentConversionProfileExistsWithSameName {
            get {
                return ResourceManager.GetString("DocumentConversionProfileExistsWithSameName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document failed to get added to search index..
        /// </summary>
        public static string DocumentFailedToAddToIndex {
            get {
                return ResourceManager.GetString("DocumentFailedToAddToIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document failed to analyze..
        /// </summary>
        public static string DocumentFailedToAnalyse {
            get {
                return ResourceManager.GetString("DocumentFailedToAnalyse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document failed to embed..
        /// </summary>
        public static string DocumentFailedToEmbed {
            get {
                return ResourceManager.GetString("DocumentFailedToEmbed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to retrieve the document object model..
        /// </summary>
        public static string DocumentFailedToGetObjectModel {
            get {
                return ResourceManager.GetString("DocumentFailedToGetObjectModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document field does not exist..
        /// </summary>
        public static string DocumentFieldDoesNotExist {
            get {
                return ResourceManager.GetString("DocumentFieldDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document field does not exists..
        /// </summary>
        public static string DocumentFieldsDoesNotExist {
            get {
                return ResourceManager.GetString("DocumentFieldsDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {{{0}}} field type is invalid..
        /// </summary>
        public static string DocumentFieldTypeInvalid {
            get {
                return ResourceManager.GetString("DocumentFieldTypeInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File type field cannot be empty..
        /// </summary>
        public static string DocumentFileTypeFieldCannotBeEmpty {
            get {
                return ResourceManager.GetString("DocumentFileTypeFieldCannotBeEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Capture form does not exists..
        /// </summary>
        public static string DocumentFormNotExists {
            get {
                return ResourceManager.GetString("DocumentFormNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete document group failed..
        /// </summary>
        public static string DocumentGroupDeleteFailed {
            get {
                return ResourceManager.GetString("DocumentGroupDeleteFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document group does not exist..
        /// </summary>
        public static string DocumentGroupDoesNotExist {
            get {
                return ResourceManager.GetString("DocumentGroupDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document group does not exist for document types, (at least 1 document type should be added to the Document group and relevant Document group has been deleted).  .
        /// </summary>
        public static string DocumentGroupDoesNotExistForDocumentTypes {
            get {
                return ResourceManager.GetString("DocumentGroupDoesNotExistForDocumentTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Force unlock document group failed..
        /// </summary>
        public static string DocumentGroupForceUnlockFailed {
            get {
                return ResourceManager.GetString("DocumentGroupForceUnlockFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document group does not contain a root level document type..
        /// </summary>
        public static string DocumentGroupHasNoRootDocumentType {
            get {
                return ResourceManager.GetString("DocumentGroupHasNoRootDocumentType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document group insert failed..
        /// </summary>
        public static string DocumentGroupInsertFailed {
            get {
                return ResourceManager.GetString("DocumentGroupInsertFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New document group validation failed because Document group is invalid..
        /// </summary>
        public static string DocumentGroupIsInvalid {
            get {
                return ResourceManager.GetString("DocumentGroupIsInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document group is either a member or a parent of a Classification group and therefore cannot be deleted.  All document types must be removed from the document group before it can be deleted..
        /// </summary>
        public static string DocumentGroupIsPartOfClassificationGroup {
            get {
                return ResourceManager.GetString("DocumentGroupIsPartOfClassificationGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document group is locked by {{{0}}}..
        /// </summary>
        public static string DocumentGroupLockedByDifferentUser {
            get {
                return ResourceManager.GetString("DocumentGroupLockedByDifferentUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lock document group failed..
        /// </summary>
        public static string DocumentGroupLockFailed {
            get {
                return ResourceManager.GetString("DocumentGroupLockFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document group member insert failed..
        /// </summary>
        public static string DocumentGroupMemberInsertFailed {
            get {
                return ResourceManager.GetString("DocumentGroupMemberInsertFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document group member update failed..
        /// </summary>
        public static string DocumentGroupMemberUpdateFailed {
            get {
                return ResourceManager.GetString("DocumentGroupMemberUpdateFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document group name does not exist..
        /// </summary>
        public static string DocumentGroupNameDoesNotExist {
            get {
                return ResourceManager.GetString("DocumentGroupNameDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document group name already exists.  .
        /// </summary>
        public static string DocumentGroupNameExists {
            get {
                return ResourceManager.GetString("DocumentGroupNameExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document Group cannot be deleted as it is being used by documents..
        /// </summary>
        public static string DocumentGroupReferencedByDocuments {
            get {
                return ResourceManager.GetString("DocumentGroupReferencedByDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document group save failed..
        /// </summary>
        public static string DocumentGroupSaveFailed {
            get {
                return ResourceManager.GetString("DocumentGroupSaveFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document group does not exists.  .
        /// </summary>
        public static string DocumentGroupsDoesNotExists {
            get {
                return ResourceManager.GetString("DocumentGroupsDoesNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronize document group failed..
        /// </summary>
        public static string DocumentGroupSynchronizationFailed {
            get {
                return ResourceManager.GetString("DocumentGroupSynchronizationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unlock document group failed..
        /// </summary>
        public static string DocumentGroupUnlockFailed {
            get {
                return ResourceManager.GetString("DocumentGroupUnlockFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document group update failed..
        /// </summary>
        public static string DocumentGroupUpdateFailed {
            get {
                return ResourceManager.GetString("DocumentGroupUpdateFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document location not set..
        /// </summary>
        public static string DocumentLocationNotSet {
            get {
                return ResourceManager.GetString("DocumentLocationNotSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document is either locked or does not exist..
        /// </summary>
        public static string DocumentLockedOrNotExists {
            get {
                return ResourceManager.GetString("DocumentLockedOrNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output content manager document title is blank for document with ID {{{0}}}..
        /// </summary>
        public static string DocumentNameBlank {
            get {
                return ResourceManager.GetString("DocumentNameBlank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output content manager document title and document unique ID is blank for document with ID {{{0}}}..
        /// </summary>
        public static string DocumentNameOrUniqueBlank {
            get {
                return ResourceManager.GetString("DocumentNameOrUniqueBlank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document is not checked out..
        /// </summary>
        public static string DocumentNotCheckedOut {
            get {
                return ResourceManager.GetString("DocumentNotCheckedOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document does not exist..
        /// </summary>
        public static string DocumentNotExists {
            get {
                return ResourceManager.GetString("DocumentNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document of specified type does not exist..
        /// </summary>
        public static string DocumentOfSpecifiedTypeDoesNotExist {
            get {
                return ResourceManager.GetString("DocumentOfSpecifiedTypeDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Content Manager requires either a document or folder to be referenced..
        /// </summary>
        public static string DocumentOrFolderFieldRequired {
            get {
                return ResourceManager.GetString("DocumentOrFolderFieldRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Found reference to document or folder data model  {{{0}}} which does not exist in search result.
        ////nPlease configure the correct data model name in your process override and test again..
        /// </summary>
        public static string DocumentOrFolderTypeVariableNotFound {
            get {
                return ResourceManager.GetString("DocumentOrFolderTypeVariableNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document output variable cannot be empty..
        /// </summary>
        public static string DocumentOutputVariableBlank {
            get {
                return ResourceManager.GetString("DocumentOutputVariableBlank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save documents to is set to {{{0}}}. Content Manager Server, File Plan and DMS/ECM download location cannot be empty..
        /// </summary>
        public static string DocumentSaveLocationBlank {
            get {
                return ResourceManager.GetString("DocumentSaveLocationBlank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document already exists in the Document Set..
        /// </summary>
        public static string DocumentSetDocumentAlreadyExist {
            get {
                return ResourceManager.GetString("DocumentSetDocumentAlreadyExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error in Document Set &apos;{{{0}}}&apos;, Validation rule: &apos;{{{1}}}&apos; evaluation failed: {{{2}}}.
        /// </summary>
        public static string DocumentSetEvaluationFailed {
            get {
                return ResourceManager.GetString("DocumentSetEvaluationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document Set Field {{&apos;{&apos;{{{0}}}&apos;}&apos;}} cannot appear to the right of the Comparison Operator..
        /// </summary>
        public static string DocumentSetFieldOnRightOfExpressionError {
            get {
                return ResourceManager.GetString("DocumentSetFieldOnRightOfExpressionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only Field to Field comparisons are supported. For example, Document Set Field {{{0}}} cannot be compared to Document Set Field {{{1}}}..
        /// </summary>
        public static string DocumentSetFieldToDocumentSetFieldComparisonError {
            get {
                return ResourceManager.GetString("DocumentSetFieldToDocumentSetFieldComparisonError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document Set Field {{{0}}}. may not appear within a function. For example, MIN(	Field{0}	)..
        /// </summary>
        public static string DocumentSetFieldWithinFunctionError {
            get {
                return ResourceManager.GetString("DocumentSetFieldWithinFunctionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error in Document Set &apos;{{{0}}}&apos; evaluation: document set not found..
        /// </summary>
        public static string DocumentSetNotFound {
            get {
                return ResourceManager.GetString("DocumentSetNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document Set evaluation is disabled or no rules exist for the Document Set {{{0}}} and cannot add Document : {{{1}}}..
        /// </summary>
        public static string DocumentSetTurnedOffCannotAddDocument {
            get {
                return ResourceManager.GetString("DocumentSetTurnedOffCannotAddDocument", resourceCulture);
            }
        }
    }
}
