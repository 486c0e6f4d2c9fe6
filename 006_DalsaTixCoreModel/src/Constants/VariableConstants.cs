using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Constants
{
    /// <summary>
    /// Constants for the Variable Object
    /// </summary>
    public static class VariableConstants
    {
        /// <summary>
        /// Version constant for handling the upgrade
        /// </summary>
        public const double ServerVarsVersionNumber = 0.0;

        /// <summary>
        /// Version constant for overriding the base version number
        /// </summary>
        public const double Version = 0.0;

        /// <summary>
        /// constant for N/A
        /// </summary>
        public const string NotApplicable = "N/A";
        /// <summary>
        /// Variable name for dynamic expected
        /// </summary>
        public const string DynamicExpected = "Dynamic Expected Finish Time";
        /// <summary>
        /// Variable name for Activity Notification Content
        /// </summary>
        public const string ActivityNotificationContent = "Activity Notification - Content";
        /// <summary>
        /// Variable name for Activity Notification Subject
        /// </summary>
        public const string ActivityNotificationSubject = "Activity Notification - Subject";
        /// <summary>
        /// Variable name for Activity Notification Url
        /// </summary>
        public const string ActivityNotificationUrl = "Activity Notification - Url";
        /// <summary>
        /// Variable name for Initialization Parameter
        /// </summary>
        public const string Initialization = "Initialisation Parameter";
        /// <summary>
        /// Variable name for Only Output
        /// </summary>
        public const string Output = "Output Parameter (Only available in Analyst Builder)";
        /// <summary>
        /// Variable name for XML Expression
        /// </summary>
        public const string XmlExpression = "XML Expression";
        /// <summary>
        /// Variable name for Xml Expression - Xml
        /// </summary>
        public const string XmlExpressionXml = "XML Expression - XML";
        /// <summary>
        /// Variable name for XML Schema
        /// </summary>
        public const string XmlExpressionSchema = "XML Expression - Schema Location";
        /// <summary>
        /// Variable name for Xml
        /// </summary>
        public const string Xml = "XML";
        /// <summary>
        /// Variable name for Xml Value
        /// </summary>
        public const string XmlValue = "XML - Value";
        /// <summary>
        /// Variable name for XML Schema
        /// </summary>
        public const string XmlSchema = "XML - Schema";
        /// <summary>
        /// Variable name for XML Node
        /// </summary>
        public const string XmlNode = "XML - Node";
        /// <summary>
        /// Variable name for XML Attribute
        /// </summary>
        public const string XmlAttribute = "XML - Attribute";
        /// <summary>
        /// Variable name for XML String
        /// </summary>
        public const string XmlString = "XML - XMLString";
        /// <summary>
        /// Variable name for XML Activity
        /// </summary>
        public const string XmlActivity = "XML Activity - XML Expression";
        /// <summary>
        /// Variable name for Complex Variable
        /// </summary>
        public const string ComplexVariable = "Complex NewVariable";
        /// <summary>
        /// Variable name for Input Parameter
        /// </summary>
        public const string InputParameter = "Input";        
        /// <summary>
        /// Variable name for Output Parameter
        /// </summary>
        public const string OutputParameter = "Output";
        /// <summary>
        /// Variable name for Mapped Input Parameter
        /// </summary>
        public const string MappedInputParameter = "Mapped Initialisation Parameter";        
        /// <summary>
        /// Variable name for Mapped Output Parameter
        /// </summary>
        public const string MappedOutputParameter = "Mapped Output Parameter";        
        /// <summary>
        /// Variable name for dynamic due date
        /// </summary>
        public const string DynamicDueDate = "Dynamic Due Date";
        /// <summary>
        /// Variable name for Excluded Resources
        /// </summary>
        public const string AdvanceWorkflowRulesExcludedResource = "Adv Workflow Rules - Excluded Resources";
        /// <summary>
        /// Variable name for Exit Condition
        /// </summary>
        public const string AdvanceWorkflowRulesExitCondition = "Adv Workflow Rules - Exit Condition";
        /// <summary>
        /// Variable name for Usable Resource
        /// </summary>
        public const string AdvanceWorkflowRulesUsableResources = "Adv Workflow Rules - No of Usable Resources";
        /// <summary>
        /// Variable name for Dynamic Resources
        /// </summary>
        public const string DynamicResources = "Dynamic Resources";
        /// <summary>
        /// Variable name for Decision
        /// </summary>
        public const string Decision = "Decision";
        /// <summary>
        /// Variable name for XML Start Tag 
        /// </summary>
        public const string XmlStartTag = "<";    
        /// <summary>
        /// Variable name for Com Input Output
        /// </summary>
        public const string ComInputOutput = "Input/Output";

        #region System Variables
        /// <summary>
        /// System Variable for JOB ID
        /// </summary>
        public const string SystemJobId = "AWF_JOBID";
        /// <summary>
        /// System variable for session Id
        /// </summary>
        public const string SystemSessionId = "SPP_SYSTEM_SESSION_ID";
        /// <summary>
        /// System Variable for Limited User Session Id
        /// </summary>
        public const string LimitedUserSessionId = "LIMITED_USER_SESSION_ID";
        /// <summary>
        /// System Variable for Job State
        /// </summary>
        public const string SystemJobState = "SPP_JOB_STATE";
        /// <summary>
        /// System Variable for Job State Persentage
        /// </summary>
        public const string SystemJobStatePercentage = "SPP_JOB_STATE_PERCENTAGE";
        /// <summary>
        /// System Variable for Previous Resource
        /// </summary>
        public const string SystemPreviousResource = "AWF_RES_PREVIOUS_ACT";
        /// <summary>
        /// System Variable for Job Creator
        /// </summary>
        public const string SystemJobCreator = "AWF_RES_JOB_CREATOR";
        /// <summary>
        /// System Variable for Job Supervisor
        /// </summary>
        public const string SystemJobCreatorSupervisor = "AWF_RES_JOB_CREATOR_SUP";
        /// <summary>
        /// System Variable for Usable Resource
        /// </summary>
        public const string SystemUsableResource = "AWF_USABLE_RESOURCE";
        /// <summary>
        /// System Variable for EPC
        /// </summary>
        public const string SystemEmbeddedProcessCount = "SPP_EPC";
        /// <summary>
        /// System Variable for Job Owner
        /// </summary>
        public const string SystemJobOwner = "SPP_RES_JOB_OWNER";
        /// <summary>
        /// System Variable for Budget
        /// </summary>
        public const string SystemBudget = "SPP_BUDGET";
        /// <summary>
        /// System Variable for Case ID
        /// </summary>
        public const string SystemCaseId = "SPP_CASE_ID";
        /// <summary>
        /// System Variable for Case Reference
        /// </summary>
        public const string SystemCaseReference = "SPP_CASE_REFERENCE";
        /// <summary>
        /// System Variable for Process Name
        /// </summary>
        public const string SystemProcessName = "SPP_PROCESS_NAME";
        /// <summary>
        /// System Variable for Skin ID
        /// </summary>
        public const string SystemSkinId = "SKIN_ID";
        /// <summary>
        /// System Variable for Process ID
        /// </summary>
        public const string SystemProcessId = "SPP_PROCESS_ID";
        /// <summary>
        /// System Variable for Running Cost
        /// </summary>
        public const string SystemRunningCost = "SPP_RUNNING_COST";
        /// <summary>
        /// System Variable for ID
        /// </summary>
        public const string SystemId = "SPP_ID";
        /// <summary>
        /// System Variable for Job Creator Email
        /// </summary>
        public const string SystemJobCreatorEmail = "SPP_JOB_CREATOR_EMAIL";
        /// <summary>
        /// System Variable for Job Creator Supervisor Email
        /// </summary>
        public const string SystemJobCreatorSupervisorEmail = "SPP_JOB_CREATOR_SUP_EMAIL";
        /// <summary>
        /// System Variable for Previous Resource Email
        /// </summary>
        public const string SystemPreviousResEmail = "SPP_PREV_RES_EMAIL";
        /// <summary>
        /// System Variable for Previous Resource Supervisor Email
        /// </summary>
        public const string SystemPreviousResourceSupEmail = "SPP_PREV_RES_SUP_EMAIL";
        /// <summary>
        /// System Variable for Job Score 
        /// </summary>
        public const string SystemJobScore = "JOB_SCORE";
        /// <summary>
        /// Field separator
        /// </summary>
        public const string EntityFieldSeparator = "_";
        #endregion
        
   
        /// <summary>
        /// Reset job variable
        /// </summary>
        public const string ResetJobVariables = "Job variables reset for {0} job, with values of variable history recorded at {1}";

        /// <summary>
        /// Length of variable id
        /// </summary>
        public const short VariableIdLength = 30;

        /// <summary>
        /// No Input Variables
        /// </summary>
        public const string NoVariables = "No Input Variables";

        /// <summary>
        /// Variable entry format
        /// </summary>
        public const string VariableEntryFormat = "VarID: {0}, VarType: {1}, VarValue: {2}";
      
        /// <summary>
        /// Global variable owner id
        /// </summary>
        public const string GlobalVariableOwnerId = "BF6F07856D1D47CCC68F35901162EAD1";

        /// <summary>
        /// Apostrophe char
        /// </summary>
        public const string ApostropheChar = "'";
        /// <summary>
        /// Composite variable field separator
        /// </summary>
        public const string CompositeVariableFieldSeparator = "_";

        /// <summary>
        /// Constant numberOfLevels 
        /// </summary>
        public const int NumberOfLevels = 10;

        /// <summary>
        /// Constant field separator 
        /// </summary>
        public const char FieldSeparator = '_';


        /// <summary>
        /// Display only - Composite Variable Field Separator 
        /// </summary>
        public const string CompositeVariableFieldDisplaySeparator = ".";

        /// <summary>
        /// Composite Data Backbone Variable Field Separator 
        /// </summary>
        public const string CompositeDataBackboneVariableFieldSeparator = ".";

        /// <summary>
        /// Data backbone variable 
        /// </summary>
        public const string DataBackboneVariable = "DataBackbone";

        /// <summary>
        /// Expression variable prefix
        /// </summary>
        public const string ExpressionVariablePrefix = "#[";
       
        /// <summary>
        /// Expression variable suffix
        /// </summary>
        public const string ExpressionVariableSuffix = "]#";        

        /// <summary>
        /// Unique Expression Separator Guid
        /// </summary>
        public const string UniqueExpressionSeparatorGuid = "3056B503785B4162AB112D9C72F58E08";

        /// <summary>
        /// The JOB id.
        /// </summary>
        public const string JobIdSpecialParameter = "%JOB_ID%";
        /// <summary>
        /// The JOB ACTIVITY IDENTITY - node id.
        /// </summary>
        public const string JobActivityIdentityNodeIdSpecialParameter = "%JOBACTIVITYIDENTITY_NODEID%";
        /// <summary>
        /// The JOB ACTIVITY IDENTITY - epc.
        /// </summary>
        public const string JobActivityIdentityEmbeddedProcessCountSpecialParameter = "%JOBACTIVITYIDENTITY_EPC%";
        /// <summary>
        /// The JOB ACTIVITY IDENTITY - jobid
        /// </summary>
        public const string JobActivityIdentityJobIdSpecialParameter = "%JOBACTIVITYIDENTITY_JOBID%";

        /// <summary>
        /// The case id
        /// </summary>
        public const string CaseIdSpecialParameter = "%CASE_ID%";
        /// <summary>
        /// The category id
        /// </summary>
        public const string CategoryIdSpecialParameter = "%CATEGORY_ID%";

        /// <summary>
        /// Special value that Application Logic can return to ignore the existing variable value and not change it.
        /// This becomes important, for example, when the Application Logic uses a system variable as an input
        /// parameter, because the variable value is part of the input but not the output, so passing the input
        /// value back through as the output value is unnecessary and can be problematic.
        /// </summary>
        public const string DoNotUpdateVariableValue = "_SYSTEM_DO_NOT_MODIFY_998F6801BDD14D6E828D86A07FD4A170";

        /// <summary>
        /// The total size (used and available) of the database, in KB.
        /// </summary>
        public const string MaximumDbSize = "MAX_DB_SIZE";
        /// <summary>
        /// The currently used size of the database, in KB
        /// </summary>
        public const string CurrentDbSize = "CURRENT_DB_SIZE";
        /// <summary>
        /// Uses the same percent-delimited form as the other special parameters (for example
        /// %JOB_ID% and %CASE_ID%). Keep the exact text, because any lookup or substitution by this
        /// name has to match it character for character.
        /// </summary>
        public const string LoggingDataSpecialParameter = "%Logging_Data%";
        /// <summary>
        /// Another percent-delimited special parameter name. Changing the spelling or the
        /// delimiters would stop it matching wherever this name is looked up or replaced.
        /// </summary>
        public const string SyncProcessingTimeoutTime = "%Sync_Processing_Timeout_Time%";

        /// <summary>
        /// Indicates whether the node is executed as a Sub Process Node
        /// </summary>
        public const string IsProcessNodeExecutionParameter = "%IsProcessNodeExecution%";

        /// <summary>
        /// RESTFUL WEBSERVICES
        /// </summary>
        public const string RestfulServiceDebugInfoParameterName = "%RestfulService_Debug_Info%";
        /// <summary>
        /// The restful service debug info property name
        /// </summary>
        public const string RestfulServiceDebugInfoPropertyName = "RestfulServiceDebugInfo";
        /// <summary>
        /// The restful service debug info parameter type
        /// </summary>
        public const string RestfulServiceDebugInfoParameterType = "Agility.Sdk.Model.References.WebServices.RestfulServiceDebugInfo";

        /// <summary>
        /// GENERATIVE AI
        /// </summary>
        public const string GenerativeAIDebugInfoParameterName = "%GenerativeAI_Debug_Info%";
        /// <summary>
        /// The GenerativeAI debug info property name
        /// </summary>
        public const string GenerativeAIDebugInfoPropertyName = "GenerativeAIDebugInfo";
        /// <summary>
        /// The GenerativeAI debug info parameter type
        /// </summary>
        public const string GenerativeAIDebugInfoParameterType = "Agility.Sdk.Model.Integration.GenerativeAI.GenerativeAIDebugInfo";


        /// <summary>
        /// The business rule input parameter
        /// </summary>
        public const string BusinessRuleInputParameter = "Agility.Sdk.Model.BusinessRules.BusinessRuleInput";
        /// <summary>
        /// The business rule output parameter
        /// </summary>
        public const string BusinessRuleOutputParameter = "Agility.Sdk.Model.BusinessRules.BusinessRuleOutput";
        /// <summary>
        /// The business rule output collection parameter
        /// </summary>
        public const string BusinessRuleOutputCollectionParameter = "Agility.Sdk.Model.BusinessRules.BusinessRuleOutputCollection";
        /// <summary>
        /// The business rule input parameter collection
        /// </summary>
        public const string BusinessRuleInputParameterCollection = "Agility.Sdk.Model.BusinessRules.BusinessRuleInput[]";
        /// <summary>
        /// The evaluate business rule data
        /// </summary>
        public const string EvaluateBusinessRuleData = "Agility.Sdk.Model.BusinessRules.EvaluateBusinessRuleData";
        /// <summary>
        /// The business rule output parameter collection
        /// </summary>
        public const string BusinessRuleOutputParameterCollection = "Agility.Sdk.Model.BusinessRules.BusinessRuleOutput[]";
        /// <summary>
        /// The object type
        /// </summary>
        public const string SystemObjectType = "System.Object";
        /// <summary>
        /// Object has a Value tag
        /// </summary>
        public const string ValueTag = "Value";

        /// <summary>
        /// Char Space
        /// </summary>
        public const char CharSpace = ' ';

        /// <summary>
        /// Need to check the variable type by splitting the Xml Select Value parse.
        /// Two part the first one as Variable Type
        /// The second one as XPath
        /// </summary>
        public const Int32 TwoWords = 2;

        #region Quick Capture constants

        /// <summary>
        /// QuickCapture jobId variable
        /// </summary>
        public const string QuickCaptureJobIdVariable = SystemJobId;

        /// <summary>
        /// QuickCapture jobId variable
        /// </summary>
        public const string QuickCaptureJobNameVariable = "JOBID";

        /// <summary>
        /// Quick Capture export process Id
        /// </summary>
        public const string QuickCaptureExportProcessId = "62409F44D05B7ABD3477FF5F00197F33";

        /// <summary>
        /// Quick Capture export process Name
        /// </summary>
        public const string QuickCaptureExportProcessName = "Quick Capture Export";

        /// <summary>
        /// QuickCapture folder variable
        /// </summary>
        public const string QuickCaptureFolderVariable = "Folder";

        /// <summary>
        /// QuickCapture document variable
        /// </summary>
        public const string QuickCaptureDocumentVariable = "Document";

        /// <summary>
        /// QuickCapture export field format variable
        /// </summary>
        public const string QuickCaptureFieldDataFormatVariable = "ExportFieldDataFormat";

        /// <summary>
        /// QuickCapture assetId variable
        /// </summary>
        public const string QuickCaptureAssetIdVariable = "AssetId";

        /// <summary>
        /// QuickCapture blob url variable
        /// </summary>
        public const string QuickCaptureBlobURLIdVariable = "BLOBURL";

        /// <summary>
        /// QuickCapture assetName variable
        /// </summary>
        public const string QuickCaptureAssetNameVariable = "AssetName";

        /// <summary>
        /// QuickCapture assetType variable
        /// </summary>
        public const string QuickCaptureAssetTypeVariable = "AssetType";

        /// <summary>
        /// Job creatpr
        /// </summary>
        public const string JobCreator = "RES_JOB_CREATOR";

        /// <summary>
        /// data model
        /// </summary>
        public const string DataModelVariableIdentifier = "¬";

        /// <summary>
        /// data model
        /// </summary>
        public const string Column = "Column";

        /// <summary>
        /// QuickCapture scanned event used variable id
        /// </summary>
        public const string QuickCaptureScannedEventUsedVariableId = "SCANNED_EVENT_USED";

        /// <summary>
        /// QuickCapture scanned event used variable name
        /// </summary>
        public const string QuickCaptureScannedEventUsedVariableName = "Scanned Event Used";

        /// <summary>
        /// Complex variable start value
        /// </summary>
        public const string ComplexVarStartValue = "<rs tr=";

        #endregion

    }
}
