namespace DalsaTix.Core.Model.Constants
{
    /// <summary>
    /// Constants for Nodes
    /// </summary>
    public static class NodeConstants
    {
        /// <summary>
        ///  Constant for Library Item Node Id.
        /// </summary>
        public const int LibraryItemNodeId = 0;

        /// <summary>
        ///  Constant for Start Node Id.
        /// </summary>
        public const int StartNodeId = -1;             // Start node id

        /// <summary>
        ///  Constant for End Node Id.
        /// </summary>
        public const int EndNodeId = -1;               // End node id

        /// <summary>
        /// Start node name.
        /// </summary>
        public const string StartNodeName = "Start Node"; // Start node name

        /// <summary>
        /// Maximum length of the node name.
        /// </summary>
        public const int MaximumNodeNameLength = 40;   // Maximum length of node name

        // External Service Node Constants
        /// <summary>
        /// Job service class.
        /// </summary>
        public const string JobServiceClass = "TaldeRo.Sdk.JobService";        
        /// <summary>
        /// Case service class.
        /// </summary>
        public const string CaseServiceClass = "TaldeRo.Sdk.CaseService";       
        /// <summary>
        /// Entity service class.
        /// </summary>
        public const string EntityServiceClass = "TaldeRo.Sdk.EntityService"; 
        /// <summary>
        /// Activity service class.
        /// </summary>
        public const string ActivityServiceClass = "TaldeRo.Sdk.ActivityService";
        /// <summary>
        /// Process service class.
        /// </summary>
        public const string ProcessServiceClass = "TaldeRo.Sdk.ProcessService";
        /// <summary>
        /// Exchange service class.
        /// </summary>
        public const string ExchangeIntegrationServiceClass = "TaldeRo.Sdk.ExchangeIntegrationService";
        /// <summary>
        /// Server service class.
        /// </summary>
        public const string ServerServiceClass = "TaldeRo.Sdk.ServerService";
        /// <summary>
        /// Cloud storage service class.
        /// </summary>
        public const string CloudStorageService = "TaldeRo.Sdk.CloudStorageService";
        /// <summary>
        /// Ai service class.
        /// </summary>
        public const string AIServiceClass = "TaldeRo.Sdk.AIService";
        /// <summary>
        /// Share point service class.
        /// </summary>
        public const string SharePointIntegrationServiceClass = "TaldeRo.Sdk.SharepointIntegrationService";
        /// <summary>
        /// Trim service class.
        /// </summary>
        public const string TrimIntegrationServiceClass = "TaldeRo.Sdk.TrimIntegrationService";
        /// <summary>
        /// Kapow service class.
        /// </summary>
        public const string KapowIntegrationServiceClass = "TaldeRo.Sdk.KapowIntegrationService";  
        /// <summary>
        /// Executes Autostore node.
        /// </summary>
        public const string ExecuteAutoStoreNodeMethodName = "ExecuteAutoStoreNode";                    // Executes Autostore node
        /// <summary>
        /// Update complex variable.
        /// </summary>
        public const string ExecuteComplexVariableMethodName = "UpdateJobComplexVariable";           // Update complex variable
        /// <summary>
        /// Get complex variable rows.
        /// </summary>
        public const string GetJobComplexVariableRowsMethodName = "GetJobComplexVariableRows";
        /// <summary>
        /// Executes robot.
        /// </summary>
        public const string ExecuteRobotMethodName = "ExecuteRobot";                                           // Executes Robot
        /// <summary>
        /// Executes robot2.
        /// </summary>
        public const string ExecuteRobot2MethodName = "ExecuteRobot2";                                           // Executes Robot
        /// <summary>
        /// Executes robot3.
        /// </summary>
        public const string ExecuteRobot3MethodName = "ExecuteRobot3";  
        /// <summary>
        /// Add two formats.
        /// </summary>
        public const string TrimAddDocumentMethodName = "AddDocument";                   // Customer facing Add Two formats
        /// <summary>
        /// Get document.
        /// </summary>
        public const string TrimGetDocumentMethodName = "CheckoutDocument";            // Customer facing Get Document
        /// <summary>
        /// Get attachments.
        /// </summary>
        public const string ExchangeServerGetAttachmentsMethodName = "GetEmailAttachments";  // Get Exchange attachment
        /// <summary>
        /// Create Folder.
        /// </summary>
        public const string TrimCreateFolderMethodName = "CreateFolder";               // Trim Create Folder

        /// <summary>
        /// Business rule service class.
        /// </summary>
        public const string BusinessRuleServiceClass = "TaldeRo.Sdk.BusinessRuleService";
        /// <summary>
        /// Capture document class.
        /// </summary>
        public const string CaptureDocumentServiceClass = "TaldeRo.Sdk.CaptureDocumentService";
        /// <summary>
        /// Capture solution service.
        /// </summary>
        public const string CaptureSolutionServiceClass = "TaldeRo.Sdk.CaptureSolutionService";
        /// <summary>
        /// Data access service.
        /// </summary>
        public const string DataAccessServiceClass = "TaldeRo.Sdk.DataAccessService";
        /// <summary>
        /// User service.
        /// </summary>
        public const string UserServiceClass = "TaldeRo.Sdk.UserService";
        /// <summary>
        /// Document generation service.
        /// </summary>
        public const string DocumentGenerationServiceClass = "TaldeRo.Sdk.DocumentGenerationService";
        /// <summary>
        ///Dynamics CRM integration service class.
        /// </summary>
        public const string DynamicsCrmIntegrationServiceClass = "TaldeRo.Sdk.DynamicsCrmIntegrationService";
        /// <summary>
        /// Dynamics Ax integration service class.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Ax", Justification = "This is ok")]
        public const string DynamicsAxIntegrationServiceClass = "TaldeRo.Sdk.DynamicsAxIntegrationService";
        /// <summary>
        /// Linked srver service class.
        /// </summary>
        public const string LinkedServerServiceClass = "TaldeRo.Sdk.LinkedServerService";

        //CustomServicesActivity Name
       /// <summary>
       /// Execute transfer activity.
       /// </summary>
        public const string ExecuteTransferActivityMethodName = "ExecuteTransferActivity";

       /// <summary>
       /// Process Crm node.
       /// </summary>
        public const string ProcessCrmNodeMethod = "ProcessCrmNode";
       /// <summary>
       /// Get Crm record.
       /// </summary>
        public const string GetCrmRecordMethod = "GetCrmRecord";
       /// <summary>
       /// Process Dax node.
       /// </summary>
        public const string ProcessDaxNodeMethod = "ProcessDaxNode";
      /// <summary>
      /// Get Dax record.
      /// </summary>
        public const string GetDaxRecordMethod = "GetDaxRecord";

       /// <summary>
       /// DOC : Confirm Job Documents (ADVANCEDWORKFLOW)
       /// </summary>
        public const string ConfirmJobDocuments = "ConfirmJobDocuments";
       /// <summary>
       /// Document state activity method.
       /// </summary>
        public const string DocumentStateActivityMethodName = "UpdateReceivedJobDocumentsStatus";
       /// <summary>
       /// Received job document.
       /// </summary>
        public const string ReceivedJobDocumentMethodName = "ReceivedJobDocuments";
       /// <summary>
       /// Add job document rule.
       /// </summary>
        public const string AddDocumentTypeNodeMethod = "AddJobDocumentRule";
       /// <summary>
       /// Execute business rule.
       /// </summary>
        public const string EvaluateBusinessRuleMethod = "EvaluateBusinessRule";
       /// <summary>
       /// Create sharepoint.
       /// </summary>
        public const string SharePointCreateSiteMethodName = "CreateSite";
        /// <summary>
        /// Executes the calculation node.
        /// </summary>
        public const string ExecuteCalculationMethodName = "ExecuteCalculationNode";
       /// <summary>
       /// Creates a document.
       /// </summary>
        public const string CreateDocumentMethodName = "CreateDocument";
        /// <summary>
        /// Creates a document.
        /// </summary>
        public const string CreateDocument2MethodName = "CreateDocument2";
        /// <summary>
        /// Creates a document. 
        /// </summary>
        public const string CreateDocument3MethodName = "CreateDocument3";
       /// <summary>
       /// Create folder.
       /// </summary>
        public const string SharePointCreateFolderMethodName = "CreateFolder";
        /// <summary>
        /// Get document.
        /// </summary>
        public const string SharePointGetDocumentMethodName = "GetDocument";
        /// <summary>
        /// Uploads a document.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "Uploader", Justification = "This is ok")]
        public const string SharePointUploaderMethodName = "UploadDocument";
        /// <summary>
        /// Second upload method, a separate name from UploadDocument so process steps bound to
        /// either name keep resolving.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "Uploader", Justification = "This is ok")]
        public const string SharePointUploaderMethodName2 = "UploadDocument2";
        /// <summary>
        /// Add items.
        /// </summary>
        public const string SharePointAddItemMethodName = "AddItem2";                                 
        /// <summary>
        /// Delete item.
        /// </summary>
        public const string SharePointDeleteItemMethodName = "DeleteItem";                            
        /// <summary>
        /// MOve item.
        /// </summary>
        public const string SharePointMoveItemMethodName = "MoveItem";                                
        /// <summary>
        /// Execute rest service.
        /// </summary>
        public const string ExecuteRestServiceMethodName = "ExecuteRestfulWebService";
        /// <summary>
        /// Execute rest service.
        /// </summary>
        public const string ExecuteRestServiceMethodName2 = "ExecuteRestfulWebService2";                 
        /// <summary>
        /// Decides to add adocument.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "This is ok")]
        public const string CmisAddDocumentMethodName = "AddDocument";                                  // For Add One format
        /// <summary>
        /// Adds a document.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "OK")]
        public const string CmisAddDocumentMethodName2 = "AddDocument2";
        /// <summary>
        /// Cmis service class.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "This is ok")]
        public const string CmisIntegrationServiceClass = "TaldeRo.Sdk.CmisIntegrationService";    // Cmis Service Class
        /// <summary>
        /// Get document.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "This is ok")]
        public const string CmisGetDocumentMethodName = "GetDocument";                                   // For Get document
        /// <summary>
        /// Finds the document.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "This is ok")]
        public const string CmisFindDocumentMethodName = "FindDocuments";                                // For Find Document                
        /// <summary>
        /// Cancels a checkout.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CMIS", Justification = "This is ok")]
        public const string CMISCancelCheckoutDocumentMethodName = "CancelCheckout";
        /// <summary>
        /// Creates a folder.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CMIS", Justification = "OK")]
        public const string CMISCreateFolderMethodName = "CreateFolder";                                // For Create Folder
        /// <summary>
        /// Update document.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CMIS", Justification = "This is ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "It is required")]
        public const string CMISUpdateDocumentMethodName = "UpdateMetadata";
        /// <summary>
        /// Check in document.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CMIS", Justification = "OK")]
        public const string CMISCheckInDocumentMethodName = "CheckinDocument";                          // for Cmis Check in Method
        /// <summary>
        /// Find document.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "Cmis is technical name")]
        public const string CmisFindDocumentMethodName2 = "FindDocuments2";                                // For Find Document                
        /// <summary>
        /// Export connectors class name.
        /// </summary>
        public const string ExportConnectorServiceClass = "TaldeRo.Sdk.ExportConnectorService";
        /// <summary>
        /// Executes the export connector.
        /// </summary>
        public const string ExecuteExportConnectorMethodName = "ExecuteExportConnector";
        /// <summary>
        /// Executes the export connector.
        /// </summary>
        public const string ExecuteExportConnectorMethodName2 = "ExecuteExportConnector2";
        /// <summary>
        /// Executes the export connector.
        /// </summary>
        public const string ExecuteExportConnectorMethodName3 = "ExecuteExportConnector3";
        /// <summary>
        /// Executes the export connector.
        /// </summary>
        public const string ExecuteExportConnectorMethodName4 = "ExecuteExportConnector4";
        /// <summary>
        /// Executes the export connector.
        /// </summary>
        public const string ExecuteExportConnectorMethodName5 = "ExecuteExportConnector5";
        /// <summary>
        /// Executes the export connector.
        /// </summary>
        public const string ExecuteExportConnectorMethodName6 = "ExecuteExportConnector6";
        /// <summary>
        /// Executes the export connector.
        /// </summary>
        public const string ExecuteExportConnectorMethodName7 = "ExecuteExportConnector7";
 
        /// <summary>
        /// Check in document with output properties.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CMIS", Justification = "OK")]
        public const string CMISCheckInDocumentMethodName2 = "CheckinDocument2";                         // cmis check in with output properties

        /// <summary>
        /// loop control method Name.
        /// </summary>
        public const string ExecuteLoopMethod = "ExecuteLoop";

        /// <summary>
        /// Exports file to azure.
        /// </summary>
        public const string ExecuteAzureBlobStorageExportActivityMethod = "ExecuteAzureBlobStorageExportActivity";
       

        //Send Email 
        /// <summary>
        /// Mail method name.
        /// </summary>
        public const string EmailMethodName = "SendEmail";

        //Update Customer Data
        /// <summary>
        /// OCS : update customer data.
        /// </summary>
        public const string CustomerDataNodeMethod = "UpdateJobCustomerData";

        /// <summary>
        /// Checklist service class.
        /// </summary>
        public const string ChecklistServerServiceClass = "TaldeRo.Sdk.ChecklistService";

        /// <summary>
        /// Job Task Preview Ready method.
        /// </summary>
        public const string ReadyForReviewNodeMethod = "ReviewChecklistVariables";

        /// <summary>
        /// Constant string for Delete Document method.
        /// </summary>
        public const string DeleteDocumentMethodName = "DeleteDocument";

        /// <summary>
        /// Constant string for Delete Folder method
        /// </summary>
        public const string DeleteFolderMethodName = "DeleteFolder";


        //Email Activity
        /// <summary>
        /// from field xlm.
        /// </summary>
        public const string FromFieldForXml = "fromfield";
        /// <summary>
        /// To field xml.
        /// </summary>
        public const string ToFieldForXml = "tofield";
        /// <summary>
        /// Bcc field xml.
        /// </summary>
        public const string BccFieldForXml = "bcclist";
        /// <summary>
        /// CC field xml.
        /// </summary>
        public const string CCFieldForXml = "cclist";
        /// <summary>
        /// Subject field xml.
        /// </summary>
        public const string SubjectFieldForXml = "subject";
        /// <summary>
        /// Attachment field xml.
        /// </summary>
        public const string AttachmentsFieldForXml = "attachments";
        /// <summary>
        /// Importance field xml.
        /// </summary>
        public const string ImportanceFieldForXml = "importance";
        /// <summary>
        /// Format field xml
        /// </summary>
        public const string FormatFieldForXml = "format";
        /// <summary>
        /// Body field xml.
        /// </summary>
        public const string BodyFieldForXml = "body";
        /// <summary>
        /// From field.
        /// </summary>
        public const string FromField = "FromField";
        /// <summary>
        /// To Field.
        /// </summary>
        public const string ToField = "ToField";
        /// <summary>
        /// Bcc Field.
        /// </summary>
        public const string BccField = "BccField";
        /// <summary>
        /// CC Field.
        /// </summary>
        public const string CCField = "CCField";
        /// <summary>
        /// Subject Variables field.
        /// </summary>
        public const string SubjectVariablesField = "SubjectVariables";
        /// <summary>
        /// Subject field.
        /// </summary>
        public const string SubjectField = "Subject";
        /// <summary>
        /// Attachment Field.
        /// </summary>
        public const string AttachmentsField = "Attachments";
        /// <summary>
        /// Importance field.
        /// </summary>
        public const string ImportanceField = "Importance";
        /// <summary>
        /// Format field.
        /// </summary>
        public const string FormatField = "Format";
        /// <summary>
        /// Dynamic Importance Field.
        /// </summary>
        public const string DynamicImportanceField = "DynamicImportance";
        /// <summary>
        /// Dynamic Format field.
        /// </summary>
        public const string DynamicFormatField = "DynamicFormat";
        /// <summary>
        /// Body field.
        /// </summary>
        public const string BodyField = "Body";
        /// <summary>
        /// Body Variables data.
        /// </summary>
        public const string BodyVariablesField = "BodyVariables";
        /// <summary>
        /// Name of the variable being used to store the the link to send the email to.
        /// </summary>
        public const string EmailTargetField = "EmailTarget";

        //Pro editor css constants
        /// <summary>
        /// Start node position.
        /// </summary>
        public const double StartNodePosition = 100;

        /// <summary>
        /// Start node width.
        /// </summary>
        public const double StartNodeWidthHeight = 30;

        /// <summary>
        /// Start node color.
        /// </summary>
        public const string StartNodeColor = "#62A716";

        /// <summary>
        /// End node color.
        /// </summary>
        public const string EndNodeColor = "#FF9B0000";

        /// <summary>
        /// Name of start node.
        /// </summary>
        public const string NameOfStartNode = "Start";

        /// <summary>
        /// Mark document as finished method name.
        /// </summary>
        public const string MarkDocumentAsFinishedMethodName = "MarkDocumentAsFinished";

        /// <summary>
        /// Mark folder document as finished method name.
        /// </summary>
        public const string MarkFolderDocumentsAsFinishedMethodName = "MarkFolderDocumentsAsFinished";

        /// <summary>
        /// Constant string name of the Custom Act class.
        /// </summary>
        public const string CustomActivityTypeServiceClass = "TaldeRo.Sdk.CustomActivityTypeService";

        /// <summary>
        /// Constant string name of the Custom Activity Data entry type method.
        /// </summary>
        public const string ExecuteCustomServiceMethod = "ExecuteCustomService";

        /// <summary>
        /// Constant string name of the Custom Activity Data entry type method.
        /// </summary>
        public const string ExecuteCustomService2Method = "ExecuteCustomService2";

        /// <summary>
        /// Execute Datalist method Name
        /// </summary>
        public const string ExecuteDataListMethodName = "UpdateJobDataListVariable";

        /// <summary>
        /// Geet data list method name for GetJobDataListRecursively Output Property
        /// </summary>
        public const string GetJobDataListRowsMethodName = "GetJobDataListRows";

        /// <summary>
        /// Node connector name for AI provider name.
        /// </summary>
        public const string AIProviderName = "AIProviderName";

        /// <summary>
        /// Ai temperature.
        /// </summary>
        public const string AITemperature = "Temperature";

        /// <summary>
        /// Ai token limit.
        /// </summary>
        public const string AITokenLimit = "TokenLimit";

        /// <summary>
        /// The connector name for the AI response.
        /// </summary>
        public const string AIResponse = "Response";

        /// <summary>
        /// Node connector name for source format.
        /// </summary>
        public const string AISourceFormat = "SourceFormat";

        /// <summary>
        /// Node connector name for document Id.
        /// </summary>
        public const string AIDocumentId = "DocumentId";

        /// <summary>
        /// Node connector name for document Base64 data.
        /// </summary>
        public const string AIDocumentBase64Data = "DocumentBase64Data";

        /// <summary>
        /// Node connector name for folder Id.
        /// </summary>
        public const string FolderId = "FolderId";

        /// <summary>
        /// Node connector name for use seed.
        /// </summary>
        public const string AIUseSeed = "UseSeed";

        /// <summary>
        /// Node connector name for seed value.
        /// </summary>
        public const string AISeedValue = "Seed";

        /// <summary>
        /// Node connector name for document ifle type.
        /// </summary>
        public const string AIDocumentFileType = "DocumentFileType";

        /// <summary>
        /// No identifier element for AI node validation.
        /// </summary>
        public const string NoIdentifier = "NONE";

        //for the new AI Node RAGIndex
        /// <summary>
        /// Node connector name for control filter CaseId field.
        /// </summary>
        public const string CaseIdField = "CaseId";

        /// <summary>
        /// Node connector name for control filter CaseRef field.
        /// </summary>
        public const string CaseRefField = "CaseRef";

        /// <summary>
        /// Node connector name for control filter JobId field.
        /// </summary>
        public const string JobIdField = "JobId";

        /// <summary>
        /// Node connector name for CaseIdFilter.
        /// </summary>
        public const string CaseIdFilter = "CaseIdFilter";

        /// <summary>
        /// Node connector name for CaseRefFilter.
        /// </summary>
        public const string CaseRefFilter = "CaseRefFilter";

        /// <summary>
        /// Node connector name for JobIdFilter.
        /// </summary>
        public const string JobIdFilter = "JobIdFilter";

        /// <summary>
        /// Node connector name for DocumentIdFilter.
        /// </summary>
        public const string DocumentIdFilter = "DocumentIdFilter";

        /// <summary>
        /// Node connector name for FilterOperator.
        /// </summary>
        public const string FilterOperator = "FilterOperator";

        /// <summary>
        /// Control filter reference type field.
        /// </summary>
        public const string IdentifierMappingForXml = "identifier";

        /// <summary>
        /// Control filter identifier rule(dynamic value carrier) field.
        /// </summary>
        public const string IdentifierSourceForXml = "identifiersource";

        /// <summary>
        /// Node connector name for RagFilters field.
        /// </summary>
        public const string RagFilters = "RagFilters";

        /// <summary>
        /// Node connector name for RagFilter field.
        /// </summary>
        public const string RagFilter = "RagFilter";

        /// <summary>
        /// Node connector name for ContentFields field.
        /// </summary>
        public const string ContentFields = "ContentFields";

        /// <summary>
        /// Node connector name for VectorizedFields field.
        /// </summary>
        public const string VectorizedFields = "VectorizedFields";

        /// <summary>
        /// Node connector name for OverrideQueryType field.
        /// </summary>
        public const string OverrideQueryType = "OverrideQueryType";

        /// <summary>
        /// Node connector name for QueryType field.
        /// </summary>
        public const string QueryType = "QueryType";

        /// <summary>
        /// Node connector name for IndexField field.
        /// </summary>
        public const string IndexField = "IndexField";

        /// <summary>
        /// Node connector name for Id member.
        /// </summary>
        public const string IdMember = "Id";

        /// <summary>
        /// Node connector name for IndexFieldId field.
        /// </summary>
        public const string IndexFieldId = "IndexFieldId";

        /// <summary>
        /// Node connector name for IndexFieldOperator field.
        /// </summary>
        public const string IndexFieldOperator = "IndexFieldOperator";

        /// <summary>
        /// Node connector name for IndexFieldValue field.
        /// </summary>
        public const string IndexFieldValue = "IndexFieldValue";

        /// <summary>
        /// Node connector name for EnrichmentSettings field.
        /// </summary>
        public const string EnrichmentSettings = "EnrichmentSettings";

        /// <summary>
        /// Constant string process.
        /// </summary>
        public const string Process = "Process";

        /// <summary>
        /// Constant string custom service.
        /// </summary>
        public const string CustomService = "CustomService";

        /// <summary>
        /// Constant string name.
        /// </summary>
        public const string Name = "Name";

        /// <summary>
        /// Filter Id mapping.
        /// </summary>
        public const string CaseIdFieldText = "Case Id";

        /// <summary>
        /// Case Ref field.
        /// </summary>
        public const string CaseRefFieldText = "Case Ref";

        /// <summary>
        /// Job id field.
        /// </summary>
        public const string JobIdFieldText = "Job Id";

        /// <summary>
        /// Document id field.
        /// </summary>
        public const string DocumentIdFieldText = "Document Id";

        /// <summary>
        /// Label of reference name field.
        /// </summary>
        public const string ReferenceFieldText = "Tag";

        /// <summary>
        /// Label of reference name field.
        /// </summary>
        public const string ReferenceFieldIDText = "ID";

        /// <summary>
        /// Node connector name for expert reference identifier.
        /// </summary>
        public const string FilterIdentifierType = "FilterIdentifierType";

        /// <summary>
        /// Node connector name for settings.
        /// </summary>
        public const string Settings = "settings";

        /// <summary>
        /// Custom service execution mapping.
        /// </summary>
        public const string DocumentIdMapping = "DocumentId";

        /// <summary>
        /// Custom service execution mapping.
        /// </summary>
        public const string FolderIdMapping = "FolderId";

        /// <summary>
        /// Output connector name for input data.
        /// </summary>
        public const string Input = "input";
        
        /// <summary>
        /// Rag configuration id used.
        /// </summary>
        public const string AIRagConfigurationId = "AIRagConfigurationId";

        /// <summary>
        /// Rag configuration id used.
        /// </summary>
        public const string AIRagConfigurationIdForXml = "airagconfigurationid";

        /// <summary>
        /// Host azure search index used.
        /// </summary>
        public const string AzureAISearchIndex = "AzureAISearchIndex";

        /// <summary>
        /// XML Host azure search index.
        /// </summary>
        public const string AzureAISearchIndexForXml = "azureaisearchindex";

        /// <summary>
        /// Document mime type.
        /// </summary>
        public const string MimeType = "MimeType";

        /// <summary>
        /// XML for document mime type.
        /// </summary>
        public const string MimeTypeForXml = "mimetype";

        /// <summary>
        /// Indicates if overwrite of the existing folder or document should be allowed.
        /// </summary>
        public const string OverwriteIfExists = "Overwrite";

        /// <summary>
        /// Indicates overwriting.
        /// </summary>
        public const string OverwriteIfExistsForXml = "overwrite";

        /// <summary>
        /// Constant string for SiteID.
        /// </summary>
        public const string SiteID = "SiteID";

        /// <summary>
        /// Indicates if suspend should happen on error.
        /// </summary>
        public const string SuspendOnError = "SuspendOnError";

        /// <summary>
        /// XML variable name for suspend on error.
        /// </summary>
        public const string SuspendOnErrorForXml = "suspendonerror";

        /// <summary>
        /// Constant string for Non Document data.
        /// </summary>
        public const string NonDocumentData = "NonDocumentData";

        /// <summary>
        /// Constant string for non document data reference.
        /// </summary>
        public const string NonDocumentDataReference = "NonDocumentDataReference";

        /// <summary>
        /// Constant string for reference for XML
        /// </summary>
        public const string ReferenceForXml = "reference";

        /// <summary>
        /// Constant string for referenceId for XML
        /// </summary>
        public const string ReferenceIdForXml = "referenceId";

        /// <summary>
        /// Constant string for relative path.
        /// </summary>
        public const string RelativePath = "RelativePath";

        /// <summary>
        /// Constant string asset action service class.
        /// </summary>
        public const string AssetServiceClass = "TaldeRo.Sdk.AssetService";

        //for the new DataExchange Node 

        /// <summary>
        /// Node connector name for CaseInputData.
        /// </summary>
        public const string CaseInputData = "CaseInputData";

        /// <summary>
        /// Node connector name for CaseIdentity.
        /// </summary>
        public const string CaseIdentity = "CaseIdentity";

        /// <summary>
        /// Node connector name for CaseReferenceType.
        /// </summary>
        public const string CaseReferenceType = "CaseReferenceType";

        /// <summary>
        /// Node connector name for CaseIdentifier.
        /// </summary>
        public const string CaseIdentifier = "CaseIdentifier";

        /// <summary>
        /// Node connector name for CaseReference.
        /// </summary>
        public const string CaseReference = "CaseReference";

        /// <summary>
        /// Node connector name for UseResponseProfile
        /// </summary>
        public const string UseResponseProfile = "UseResponseProfile";

        /// <summary>
        /// Node connector name for ResponseProfile
        /// </summary>
        public const string ResponseProfile = "ResponseProfile";

        /// <summary>
        /// Node connector name for CaseId
        /// </summary>
        public const string CaseId = "CaseId";

        /// <summary>
        /// Node connector name for Query
        /// </summary>
        public const string Query = "Query";

        /// <summary>
        /// Node connector name for OverrideMaxNumberOfDocuments
        /// </summary>
        public const string OverrideMaxNumberOfDocuments = "OverrideMaxNumberOfDocuments";

        /// <summary>
        /// Node connector name for MaxNumberOfDocuments
        /// </summary>
        public const string MaxNumberOfDocuments = "MaxNumberOfDocuments";

        /// <summary>
        /// Node connector name for IncludeKeyCaseDetails
        /// </summary>
        public const string IncludeKeyCaseDetails = "IncludeKeyCaseDetails";

        /// <summary>
        /// Node connector name for IncludeHistory
        /// </summary>
        public const string IncludeHistory = "IncludeHistory";

        /// <summary>
        /// Node connector name for IncludeVariables
        /// </summary>
        public const string IncludeVariables = "IncludeVariables";

        /// <summary>
        /// Node connector name for IncludeNotes
        /// </summary>
        public const string IncludeNotes = "IncludeNotes";

        /// <summary>
        /// Node connector name for IncludeMilestones
        /// </summary>
        public const string IncludeMilestones = "IncludeMilestones";

        /// <summary>
        /// Node connector name for IncludeEvents
        /// </summary>
        public const string IncludeEvents = "IncludeEvents";

        /// <summary>
        /// Node connector name for IncludeStateHistory
        /// </summary>
        public const string IncludeStateHistory = "IncludeStateHistory";

        /// <summary>
        /// Node connector name for IncludeRoles
        /// </summary>
        public const string IncludeRoles = "IncludeRoles";

        /// <summary>
        /// Node connector name for IncludeLinkedCases
        /// </summary>
        public const string IncludeLinkedCases = "IncludeLinkedCases";

        /// <summary>
        /// Node connector name for IncludeAssociatedJobs
        /// </summary>
        public const string IncludeAssociatedJobs = "IncludeAssociatedJobs";

        /// <summary>
        /// Node connector name for History Level
        /// </summary>
        public const string HistoryLevel = "HistoryLevel";

        /// <summary>
        /// Node connector name for the RAG search Json result
        /// </summary>
        public const string RagSearchResultJson = "RagSearchResultJson";

        /// <summary>
        /// Constant string 
        /// </summary>
        public const string Return = "Ret";

        /// <summary>
        /// Is this one of the export connector methods
        /// </summary>
        /// <param name="methodName">Name of the method</param>
        public static bool IsExecuteExportConnectorMethod(string methodName)
        {
            // Only these seven names are recognised; a new numbered export connector method must
            // be added here as well. The comparison is ordinal and case sensitive, and null
            // returns false.
            return methodName == ExecuteExportConnectorMethodName ||
                    methodName == ExecuteExportConnectorMethodName2 ||
                    methodName == ExecuteExportConnectorMethodName3 ||
                    methodName == ExecuteExportConnectorMethodName4 ||
                    methodName == ExecuteExportConnectorMethodName5 ||
                    methodName == ExecuteExportConnectorMethodName6 ||
                    methodName == ExecuteExportConnectorMethodName7;
        }
    }
}
