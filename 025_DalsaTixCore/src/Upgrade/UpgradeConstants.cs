#define CODE_ANALYSIS

namespace DalsaTix.Core.Upgrade {
    using DalsaTix.Core.Model.DotNet;
    using System.CodeDom;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;
    using DalsaTix.Integration.Common.Xml;
    /// <summary>
    /// This is a Constants class for the Upgrade Agent.
    /// </summary>
    public static class UpgradeConstants {
        #region Constants
        /// <summary>
        /// Column to hold Process Id.
        /// </summary>
        public const string ProcessIdColumn = "PROCESS_ID";
        /// <summary>
        /// Column to hold Process Version.
        /// </summary>
        public const string ProcessVersionColumn = "VERSION";
        /// <summary>
        /// Column to hold Node Id.
        /// </summary>
        public const string NodeIdColumn = "NODE_ID";
        /// <summary>
        /// Column to hold Design Time Settings.
        /// </summary>
        public const string DesignTimeSettingsColumn = "DESIGN_TIME_SETTINGS";
        /// <summary>
        /// Previous 5.5 Skywire class nametag for Send Email.
        /// </summary>
        public const string SendEmail55ClassNametag = "Singularity.Spp.Email";
        /// <summary>
        /// Previous 5.5 Skywire method nametag for Send Email.
        /// </summary>
        public const string SendEmail55MethodNametag = "SendEmail3";
        /// <summary>
        /// TaldeRo.Sdk.dll DLL nametag for connector nodes.
        /// </summary>
        public const string TaldeRoSdkAssemblyIdTag = "TaldeRo.Sdk.dll";
        /// <summary>
        /// TaldeRo.Sdk.dll nametag for connector nodes.
        /// </summary>
        public const string TaldeRoSdkAssemblyTag = "TaldeRo.Sdk.dll";
        /// <summary>
        /// Server Service class nametag.
        /// </summary>
        public const string ServerServiceClassTag = "TaldeRo.Sdk.ServerService";
        /// <summary>
        /// Checklist Service class nametag.
        /// </summary>
        public const string ChecklistServiceClassTag = "TaldeRo.Sdk.ChecklistService";
        /// <summary>
        /// Sharepoint Integration Service class nametag.
        /// </summary>
        public const string SharepointIntegrationClassTag = "TaldeRo.Sdk.SharepointIntegrationService";
        /// <summary>
        /// Send Email method nametag.
        /// </summary>
        public const string SendEmailMethodTag = "SendEmail";
        /// <summary>
        /// SendEmail2 method nametag.
        /// </summary>
        public const string SendEmail2MethodTag = "SendEmail2";
        /// <summary>
        /// ExecuteRestfulWebService method nametag.
        /// </summary>
        public const string ExecuteRestfulWebServiceMethodTag = "ExecuteRestfulWebService";
        /// <summary>
        /// ReviewChecklistVariables method nametag.
        /// </summary>
        public const string ReviewChecklistVariablesMethodTag = "ReviewChecklistVariables";
        /// <summary>
        /// Email parameter data type.
        /// </summary>
        public const string EmailParameterDataType = "Agility.Sdk.Model.Email.EmailInfo";
        /// <summary>
        /// Email parameter nametag.
        /// </summary>
        public const string EmailParameterName = "emailInfo";
        /// <summary>
        /// Activity Data detail nametag.
        /// </summary>
        public const string ActivityDataDetailTag = "//processmap//nodelist//node//activitydata";
        /// <summary>
        /// Trim Create Folder Document fields parameter name.
        /// </summary>
        public const string TrimCreateFolderDocumentFieldsParameterName = "documentFields";
        /// <summary>
        /// Folder title xml nametag.
        /// </summary>
        public const string FolderTitleXmlTag = "folderTitle";
        /// <summary>
        /// Main Folder title xml nametag.
        /// </summary>
        public const string MainFolderTitleXmlTag = "mainFolderTitle";
        /// <summary>
        /// Location xml nametag.
        /// </summary>
        public const string LocationXmlTag = "Location";
        /// <summary>
        /// Relative Path xml nametag.
        /// </summary>
        public const string RelativePathXmlTag = "relativePath";
        /// <summary>
        /// ID nametag.
        /// </summary>
        public const string IdXmlTag = "Id";
        /// <summary>
        /// Integration Site Identity Type.
        /// </summary>
        public const string IntegrationSiteIdentityDataType = "Agility.Sdk.Model.Integration.IntegrationSiteIdentity";
        /// <summary>
        /// Integration Site Identity xml nametag.
        /// </summary>
        public const string IntegrationSiteIdentityXmlTag = "integrationSiteIdentity";
        /// <summary>
        /// Overwrite Parameter Name.
        /// </summary>
        public const string OverwriteParameterName = "OverWrite";
        /// <summary>
        /// docFields Parameter Name.
        /// </summary>
        public const string DocumentFieldsParameterName = "docFields";
        /// <summary>
        /// Document Type Parameter nametag.
        /// </summary>
        public const string DocumentTypeParameterName = "documentType";
        /// <summary>
        /// Bool data type string.
        /// </summary>
        public const string BoolDataType = "System.Boolean";
        /// <summary>
        /// GetSharepoint Item Save Location parameter nametag.
        /// </summary>
        public const string SaveLocationParameterName = "OutFilePath";
        /// <summary>
        /// GetSharepoint Item OutFile name parameter nametag.
        /// </summary>
        public const string OutFileNameParameterName = "OutFileName";
        /// <summary>
        /// GetSharepoint Item Template Path parameter nametag.
        /// </summary>
        public const string TemplatePathParameterName = "TemplatePath";
        /// <summary>
        /// String data type string.
        /// </summary>
        public const string StringDataType = "System.String";
        /// <summary>
        /// Document field collection data type.
        /// </summary>
        public const string DocumentFieldCollectionDataType = "Agility.Sdk.Model.Document.DocumentField[]";
        /// <summary>
        /// Record type xml nametag.
        /// </summary>
        public const string RecordTypeXmlTag = "recordType";
        /// <summary>
        /// Document Creation class nametag.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "NameTag",
            Justification = "valid name")]
        public const string DocumentCreationClassNameTag = "TaldeRo.Sdk.DocumentGenerationService";
        /// <summary>
        /// Document Creation method nametag.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "NameTag",
            Justification = "valid name")]
        public const string CreateDocumentMethodNameTag = "CreateDocument";
        /// <summary>
        /// Return Value xml nametag.
        /// </summary>
        public const string ReturnValueXmlTag = "Return Value";
        /// <summary>
        /// Object Data Type.
        /// </summary>
        public const string ObjectDataType = "System.Object";
        /// <summary>
        /// SPP Doc Gen manager class nametag.
        /// </summary>
        public const string DocGenerationManagerClassNametag = "Singularity.Spp.RuntimeManager35.DocGenerationManager";
        /// <summary>
        /// SPP Create Document method nametag.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Spp",
            Justification = "valid name")]
        public const string SppCreateDocumentMethodNametag = "CreateDocument";
        /// <summary>
        /// SPP Trim Create Folder Class name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Spp",
            Justification = "valid name")]
        public const string SppTrimCreateFolderClassNametag = "Singularity.Spp.RuntimeManager.TrimManager";
        /// <summary>
        /// SPP Trim Create Folder Method name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Spp",
            Justification = "valid name")]
        public const string SppTrimCreateFolderMethodNametag = "CreateFolder";
        /// <summary>
        /// SPP Trim Add Document method name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Spp",
            Justification = "valid name")]
        public const string SppTrimAddDocumentMethodNametag = "AddDocument";
        /// <summary>
        /// Trim Create Folder Class nametag.
        /// </summary>
        public const string TrimCreateFolderClassNametag = "TaldeRo.Sdk.TrimIntegrationService";
        /// <summary>
        /// Trim Create Folder Method nametag.
        /// </summary>
        public const string TrimCreateFolderMethodNametag = "CreateFolder";
        /// <summary>
        /// Create Integration Site method tag.
        /// </summary>
        public const string CreateSiteMethodTag = "CreateSite";
        /// <summary>
        /// Integration Site data type.
        /// </summary>
        public const string IntegrationSiteDataType = "Agility.Sdk.Model.Integration.IntegrationSite";
        /// <summary>
        /// Identity tag.
        /// </summary>
        public const string IdentityXmlTag = "Identity";
        /// <summary>
        /// Description tag.
        /// </summary>
        public const string DescriptionXmlTag = "Description";
        /// <summary>
        /// Integration Site tag.
        /// </summary>
        public const string IntegrationSiteXmlTag = "integrationSite";
        /// <summary>
        /// Web service tag.
        /// </summary>
        public const string WebServiceXmlTag = "WebServiceUrl";
        /// <summary>
        /// Name tag.
        /// </summary>
        public const string NameXmlTag = "Name";
        /// <summary>
        /// Version tag.
        /// </summary>
        public const string VersionXmlTag = "Version";
        /// <summary>
        /// WebUrl tag.
        /// </summary>
        public const string WebUrlXmlTag = "webUrl";
        /// <summary>
        /// Title tag.
        /// </summary>
        public const string TitleXmlTag = "title";
        /// <summary>
        /// SP Description tag.
        /// </summary>
        public const string SPDescriptionXmlTag = "description";
        /// <summary>
        /// Template tag.
        /// </summary>
        public const string TemplateXmlTag = "template";
        /// <summary>
        /// UseUniquePermissions tag.
        /// </summary>
        public const string UseUniquePermissionsXmlTag = "useUniquePermissions";
        /// <summary>
        /// SharedNavigation tag.
        /// </summary>
        public const string SharedNavigationXmlTag = "sharedNavigation";
        /// <summary>
        /// IsAlreadyExists tag.
        /// </summary>
        public const string IsAlreadyExistsXmlTag = "isAlreadyExists";
        /// <summary>
        /// IsUniqueIdentifierMapped tag.
        /// </summary>
        public const string IsUniqueIdentifierMappedXmlTag = "isUniqueIdentifierMapped";
        /// <summary>
        /// CreateFolder method tag.
        /// </summary>
        public const string CreateFolderMethodTag = "CreateFolder";
        /// <summary>
        /// RelativeFolderUrl xml tag.
        /// </summary>
        public const string RelativeFolderUrlXmlTag = "relativeFolderUrl";
        /// <summary>
        /// FolderName xml tag.
        /// </summary>
        public const string FolderNameXmlTag = "folderName";
        /// <summary>
        /// Agility.Sdk.Model.Integration.IntegrationAddInIdentity.
        /// </summary>
        public const string IntegrationSiteAddInIdentityDataType = "Agility.Sdk.Model.Integration.IntegrationAddInIdentity";
        /// <summary>
        /// Agility.Sdk.Model.Categories.CategoryIdentity.
        /// </summary>
        public const string IntegrationSiteCategoryIdentityDataType = "Agility.Sdk.Model.Categories.CategoryIdentity";
        /// <summary>
        /// Trim Add Document method name.
        /// </summary>
        public const string TrimAddDocumentMethodName = "AddDocument";
        /// <summary>
        /// SPP TrimGetDocument method name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Spp",
            Justification = "this is valid")]
        public const string SppTrimGetDocumentMethodNametag = "CheckoutDocumentFromTRIM";
        /// <summary>
        /// Trim Get Document method name.
        /// </summary>
        public const string TrimGetDocumentMethodName = "CheckoutDocument";
        /// <summary>
        /// CRM Action class.
        /// </summary>
        public const string CrmActionClass = "crmAction";
        /// <summary>
        /// Trim Add In pes admin's guid.
        /// </summary>
        public const string TrimAddInIdConstant = "9CABF9D14886442488EC9359570F0034";
        /// <summary>
        /// Spp DynamicsCrm class.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Spp",
            Justification = "this is valid")]
        public const string SppDynamicsCrmClassName = "Singularity.Spp.RuntimeManager.DynamicsCRMManager";
        /// <summary>
        /// Spp dynamics crm create method name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Spp",
            Justification = "this is valid")]
        public const string SppDynamicsCrmCreateMethodName = "ProcessCRM";
        /// <summary>
        /// Dynamics Crm class.
        /// </summary>
        public const string DynamicsCrmClassName = "TaldeRo.Sdk.DynamicsCrmIntegrationService";
        /// <summary>
        /// Dynamics Crm method name.
        /// </summary>
        public const string DynamicsCrmMethodName = "ProcessCrmNode";
        /// <summary>
        /// Spp LoopNode class name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Spp",
            Justification = "This is ok for now.")]
        public const string SppLoopNodeClassName = "Singularity.Spp.RuntimeManager.SPPRuntimeManager";
        /// <summary>
        /// Spp LoopNode method name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Spp",
            Justification = "This is ok for now.")]
        public const string SppLoopNodeMethodName = "ExecuteLoop";
        /// <summary>
        /// Loop node class name.
        /// </summary>
        public const string LoopNodeClassName = "TaldeRo.Sdk.ServerService";
        /// <summary>
        /// Loop node method name.
        /// </summary>
        public const string LoopNodeMethodName = "ExecuteLoop";
        /// <summary>
        /// Loop node parameter job id variable.
        /// </summary>
        public const string CustomerNodeJobId = "jobIdentity";
        /// <summary>
        /// Loop node paramter variable id for variable data.
        /// </summary>
        public const string CustomerNodeData = "customerData";
        /// <summary>
        /// Loop node input variables.
        /// </summary>
        public const string CustomerNodeVariables = "variables";
        /// <summary>
        /// Spp Support Info class name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Spp",
            Justification = "It is valid")]
        public const string SppSupportInfoClassName = "Singularity.Spp.RuntimeManager.SPPRuntimeManager";
        /// <summary>
        /// Spp Support Info method name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Spp",
            Justification = "It is valid")]
        public const string SppSupportInfoMethodName = "UpdateCustomerData";
        /// <summary>
        /// Support Info class name.
        /// </summary>
        public const string SupportInfoClassName = "TaldeRo.Sdk.JobService";
        /// <summary>
        /// Support Info method name.
        /// </summary>
        public const string SupportInfoMethodName = "UpdateJobCustomerData";
        /// <summary>
        /// Spp Exchange Server class name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Spp",
            Justification = "this is valid")]
        public const string SppExchangeServerClassName = "Singularity.Spp.RuntimeManager.SPPRuntimeManager";
        /// <summary>
        /// Spp Exchange Server method name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Spp",
            Justification = "this is valid")]
        public const string SppExchangeServerMethodName = "GetAttachments";
        /// <summary>
        /// Exchange Server class name.
        /// </summary>
        public const string ExchangeServerClassName = "TaldeRo.Sdk.ExchangeIntegrationService";
        /// <summary>
        /// Exchange Server method name.
        /// </summary>
        public const string ExchangeServerMethodName = "GetEmailAttachments";
        /// <summary>
        /// SharePoint Add Item method name.
        /// </summary>
        public const string SharePointAddItemMethodName = "AddItem2";
        /// <summary>
        /// IntegrationSiteSetting collection data type.
        /// </summary>
        public const string IntegrationSiteSettingCollectionDataType = "Agility.Sdk.Model.Integration.IntegrationSiteSetting[]";
        /// <summary>
        /// IntegrationSiteSetting data type.
        /// </summary>
        public const string IntegrationSiteSettingDataType = "Agility.Sdk.Model.Integration.IntegrationSiteSetting";
        /// <summary>
        /// Integration site settings xml tag.
        /// </summary>
        public const string IntegrationSiteSettingsXmlTag = "IntegrationSiteSettings";
        /// <summary>
        /// User name xml tag.
        /// </summary>
        public const string UserNameXmlTag = "UserName";
        /// <summary>
        /// Password xml tag.
        /// </summary>
        public const string PasswordXmlTag = "Password";
        /// <summary>
        /// Online xml tag.
        /// </summary>
        public const string OnlineXmlTag = "Online";
        /// <summary>
        /// IntegrationEventCategory data type.
        /// </summary>
        public const string IntegrationEventCategoryDataType = "Agility.Sdk.Model.Integration.IntegrationEventCategory";
        /// <summary>
        /// IntegrationEventCategory xml tag.
        /// </summary>
        public const string IntegrationEventCategoryXmlTag = "integrationEventCategory";
        /// <summary>
        /// Type xml tag.
        /// </summary>
        public const string TypeXmlTag = "Type";
        /// <summary>
        /// value xml tag.
        /// </summary>
        public const string ValueXmlTag = "Value";
        /// <summary>
        /// Integration Data collection data type.
        /// </summary>
        public const string IntegrationDataCollectionDataType = "Agility.Sdk.Model.Integration.IntegrationData[]";
        /// <summary>
        /// Integration Data data type.
        /// </summary>
        public const string IntegrationDataDataType = "Agility.Sdk.Model.Integration.IntegrationData";
        /// <summary>
        /// Integration Data collection xml tag.
        /// </summary>
        public const string IntegrationDataCollectionXmlTag = "integrationDataCollection";
        /// <summary>
        /// Source Document xml tag.
        /// </summary>
        public const string SourceDocumentXmlTag = "sourceDocument";
        /// <summary>
        /// Source Document data type.
        /// </summary>
        public const string SourceDocumentDataType = "Agility.Sdk.Model.Integration.SourceDocument";
        /// <summary>
        /// Integration Event Category collection data type.
        /// </summary>
        public const string IntegrationEventCategoryCollectionDataType = "Agility.Sdk.Model.Integration.IntegrationEventCategory[]";
        /// <summary>
        /// Parent Categories xml tag.
        /// </summary>
        public const string ParentCategoriesXmlTag = "parentCategories";
        /// <summary>
        /// Declare as Record xml tag.
        /// </summary>
        public const string DeclareAsRecordXmlTag = "declareAsRecord";
        /// <summary>
        /// CheckIn xml tag.
        /// </summary>
        public const string CheckInXmlTag = "checkInDocument";
        /// <summary>
        /// Overwrite xml tag.
        /// </summary>
        public const string OverwriteXmlTag = "overwrite";
        /// <summary>
        /// System.String type full name.
        /// </summary>
        public const string SystemStringTypeFullName = "System.String";
        /// <summary>
        /// System.Double type full name.
        /// </summary>
        public const string SystemDoubleTypeFullName = "System.Double";
        /// <summary>
        /// Add Sharepoint list item method name.
        /// </summary>
        public const string AddSharepointListItemMethod = "AddSharepointListItem";
        /// <summary>
        /// Delete Sharepoint method name.
        /// </summary>
        public const string DeleteSharepointItemMethod = "DeleteSharepointItem";
        /// <summary>
        /// Delete Sharepoint 2 method name.
        /// </summary>
        public const string DeleteSharepointItem2Method = "DeleteSharepointItem2";
        /// <summary>
        /// Sharepoint delete item method name.
        /// </summary>
        public const string SharePointDeleteItemMethodName = "DeleteItem";
        /// <summary>
        /// Sharepoint list xml tag.
        /// </summary>
        public const string SharepointListXmlTag = "sharepointList";
        /// <summary>
        /// Item name xml tag.
        /// </summary>
        public const string ItemNameXmlTag = "itemName";
        /// <summary>
        /// Mapped Guid xml tag.
        /// </summary>
        public const string MappedGuidXmlTag = "mappedGuid";
        /// <summary>
        /// Delete Folder xml tag.
        /// </summary>
        public const string DeleteFolderXmlTag = "deleteFolder";
        /// <summary>
        /// Upload Sharepoint document method.
        /// </summary>
        public const string UploadSharepointDocumentMethod = "UploadSharepointDocument";
        /// <summary>
        /// Sharepoint upload document method.
        /// </summary>
        public const string SharepointUploadDocumentMethod = "UploadDocument2";
        /// <summary>
        /// Target Document Url xml tag.
        /// </summary>
        public const string TargetDocumentUrlXmlTag = "targetDocUrl";
        /// <summary>
        /// Content Type xml tag.
        /// </summary>
        public const string ContentTypeXmlTag = "docContentType";
        /// <summary>
        /// Move Sharepoint item method.
        /// </summary>
        public const string MoveSharepointItemMethod = "MoveSharepointItem";
        /// <summary>
        /// Sharepoint move item method.
        /// </summary>
        public const string SharepointMoveItemMethod = "MoveItem";
        /// <summary>
        /// Fields xml tag.
        /// </summary>
        public const string FieldsXmlTag = "fields";
        /// <summary>
        /// Source Categories xml tag.
        /// </summary>
        public const string SourceCategoriesXmlTag = "sourceCategories";
        /// <summary>
        /// Target Integration Event Category xml tag.
        /// </summary>
        public const string TargetIntegrationEventCategoryXmlTag = "targetIntegrationEventCategory";
        /// <summary>
        /// Target Relative Path xml tag.
        /// </summary>
        public const string TargetRelativePathXmlTag = "targetRelativePath";
        /// <summary>
        /// Target Categories xml tag.
        /// </summary>
        public const string TargetCategoriesXmlTag = "targetCategories";
        /// <summary>
        /// Encrypted Password tag.
        /// </summary>
        public const string EncryptedPasswordXmlTag = "EncryptedPassword";
        /// <summary>
        /// Get Sharepoint item method name.
        /// </summary>
        public const string GetSharepointItemMethod = "SharePointGetDocument";
        /// <summary>
        /// Get Sharepoint item 2 method name.
        /// </summary>
        public const string GetSharepointItem2Method = "SharePointGetDocument2";
        /// <summary>
        /// Sharepoint Get document method name.
        /// </summary>
        public const string SharepointGetDocumentMethod = "GetDocument";
        /// <summary>
        /// Checkout xml tag.
        /// </summary>
        public const string CheckoutXmlTag = "checkout";
        /// <summary>
        /// Document Save Path xml tag.
        /// </summary>
        public const string DocumentSavePathXmlTag = "documentSavePath";
        /// <summary>
        /// DocumentName xml tag.
        /// </summary>
        public const string DocumentNameXmlTag = "documentName";
        /// <summary>
        /// List xml tag.
        /// </summary>
        public const string ListXmlTag = "List";
        /// <summary>
        /// Cmis manager class name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis",
            Justification = "This is Ok")]
        public const string CmisManagerClassTag = "Singularity.Spp.RuntimeManager35.CMISManager";
        /// <summary>
        /// Cmis integration class name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis",
            Justification = "This is Ok")]
        public const string CmisIntegrationClassTag = "TaldeRo.Sdk.CmisIntegrationService";
        /// <summary>
        /// Add CMIS Document method.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis",
            Justification = "This is Ok")]
        public const string AddCmisDocumentMethod = "AddCMISDocument";
        /// <summary>
        /// Add CMIS Document 2 method.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis",
            Justification = "This is Ok")]
        public const string AddCmisDocument2Method = "AddCMISDocument2";
        /// <summary>
        /// Add CMIS Document 3 method.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis",
            Justification = "This is Ok")]
        public const string AddCmisDocument3Method = "AddCMISDocument3";
        /// <summary>
        /// Cmis add document method name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis",
            Justification = "This is Ok")]
        public const string CmisAddDocumentMethod = "AddDocument";
        /// <summary>
        /// Source Document File Path xml tag.
        /// </summary>
        public const string SourceDocumentFilePathXmlTag = "sourceDocFilePath";
        /// <summary>
        /// Versioning State xml tag.
        /// </summary>
        public const string VersioningStateXmlTag = "versioningState";
        /// <summary>
        /// System.Int16 type full name.
        /// </summary>
        public const string Int16DataType = "System.Int16";
        /// <summary>
        /// Document Type xml tag.
        /// </summary>
        public const string DocumentTypeXmlTag = "documentType";
        /// <summary>
        /// Update CMIS Meta Data method.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly",
            MessageId = "MetaData", Justification = "This is Ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis",
            Justification = "This is Ok")]
        public const string UpdateCmisMetaDataMethod = "UpdateCMISMetaData";
        /// <summary>
        /// Update CMIS Meta Data 2 method.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly",
            MessageId = "MetaData", Justification = "This is Ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis",
            Justification = "This is Ok")]
        public const string UpdateCmisMetaData2Method = "UpdateCMISMetaData2";
        /// <summary>
        /// Cmis update metadata method.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis",
            Justification = "This is Ok")]
        public const string CmisUpdateMetadataMethod = "UpdateMetadata";
        /// <summary>
        /// Site Identity xml tag.
        /// </summary>
        public const string SiteIdentityXmlTag = "siteIdentity";
        /// <summary>
        /// Document Id xml tag.
        /// </summary>
        public const string DocumentIdXmlTag = "documentId";
        /// <summary>
        /// Get CMIS Document method.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis",
            Justification = "This is Ok")]
        public const string GetCmisDocumentMethod = "GetCMISDocument";
        /// <summary>
        /// Cmis Get document method name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis",
            Justification = "This is Ok")]
        public const string CmisGetDocumentMethod = "GetDocument";
        /// <summary>
        /// Inline Parameter Source.
        /// </summary>
        public const string InlineParameterSource = "inline";
        /// <summary>
        /// In Parameter Direction.
        /// </summary>
        public const string InParameterDirection = "in";
        /// <summary>
        /// Return Parameter Direction.
        /// </summary>
        public const string ReturnParameterDirection = "ret";
        /// <summary>
        /// Category xml tag.
        /// </summary>
        public const string CategoryXmlTag = "Category";
        /// <summary>
        /// AddInId xml tag.
        /// </summary>
        public const string AddInIdXmlTag = "AddInId";
        /// <summary>
        /// SessionId xml tag.
        /// </summary>
        public const string SessionIdXmlTag = "sessionId";
        /// <summary>
        /// Evaluate Business Rule Identity param.
        /// </summary>
        public const string EvaluateBusinessRuleIdentityDataType = "Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity";
        /// <summary>
        /// Evaluate Business Rule Identity parameter name.
        /// </summary>
        public const string EvaluateBusinessRuleIdentityParameter = "businessRuleIdentity";
        /// <summary>
        /// Spp Business Rule method name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Spp",
            Justification = "this is valid")]
        public const string SppBusinessRuleMethod = "EvaluateRule3";
        /// <summary>
        /// SPP Business Rule EvaluateRule2 Method.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Spp",
            Justification = "this is valid")]
        public const string SppBusinessRuleEvaluateRule2Method = "EvaluateRule2";
        /// <summary>
        /// SPP Business Rule EvaluateRule Method.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Spp",
            Justification = "this is valid")]
        public const string SppBusinessRuleEvaluateRuleMethod = "EvaluateRule";
        /// <summary>
        /// Business rule class name.
        /// </summary>
        public const string BusinessRuleClassName = "TaldeRo.Sdk.BusinessRuleService";
        /// <summary>
        /// Business rule method name.
        /// </summary>
        public const string BusinessRuleMethodName = "EvaluateBusinessRule";
        /// <summary>
        /// SPP Dynamics Crm Retrieve method name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Spp",
            Justification = "this is valid")]
        public const string SppDynamicsCrmRetrieveMethodName = "RetrieveCRMRecord";
        /// <summary>
        /// Dynamics Crm Retrieve method name.
        /// </summary>
        public const string DynamicsCrmRetrieveMethodName = "GetCrmRecord";
        /// <summary>
        /// Find CMIS Document method.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis",
            Justification = "This is Ok")]
        public const string FindCmisDocumentMethod = "FindCMISDocuments";
        /// <summary>
        /// Cmis Find Document method name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis",
            Justification = "This is Ok")]
        public const string CmisFindDocumentMethod = "FindDocuments";
        /// <summary>
        /// Query xml tag.
        /// </summary>
        public const string QueryXmlTag = "query";
        /// <summary>
        /// StringCollection type full name tag.
        /// </summary>
        public const string StringCollectionDataType = "System.String[]";
        /// <summary>
        /// CancelCheckOut cmis document method name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly",
            MessageId = "CheckOut", Justification = "This is Ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis",
            Justification = "This is Ok")]
        public const string CancelCheckOutCmisDocumentMethod = "CancelCheckOut";
        /// <summary>
        /// CancelCheckOut cmis document method name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly",
            MessageId = "CheckOut", Justification = "This is Ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis",
            Justification = "This is Ok")]
        public const string CmisCancelCheckOutMethod = "CancelCheckout";
        /// <summary>
        /// CMIS CheckInDocument method name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis",
            Justification = "This is Ok")]
        public const string CheckInDocumentCmisMethod = "CheckInDocument";
        /// <summary>
        /// CMIS CheckInDocument2 method name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis",
            Justification = "This is Ok")]
        public const string CheckInDocument2CmisMethod = "CheckInDocument2";
        /// <summary>
        /// Cmis CheckInDocument method name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis",
            Justification = "This is Ok")]
        public const string CmisCheckInDocumentMethod = "CheckinDocument";
        /// <summary>
        /// Comments xml tag.
        /// </summary>
        public const string CommentsXmlTag = "checkinComment";
        /// <summary>
        /// Working Copy Id xml tag.
        /// </summary>
        public const string WorkingCopyIdXmlTag = "pwcCopyId";
        /// <summary>
        /// Major Version xml tag.
        /// </summary>
        public const string MajorVersionXmlTag = "majorVersion";
        /// <summary>
        /// Create CMIS Folder method name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CMIS",
            Justification = "This is Ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis",
            Justification = "This is Ok")]
        public const string CreateCMISFolderMethod = "CreateCMISFolder";
        /// <summary>
        /// Cmis create folder method name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis",
            Justification = "This is Ok")]
        public const string CmisCreateFolderMethod = "CreateFolder";
        /// <summary>
        /// Parent Folder Id xml tag.
        /// </summary>
        public const string ParentFolderIdXmlTag = "ParentFolderId";
        /// <summary>
        /// Path xml tag.
        /// </summary>
        public const string PathXmlTag = "Path";
        /// <summary>
        /// Folder xml tag.
        /// </summary>
        public const string FolderXmlTag = "folder";
        /// <summary>
        /// Repository Id xml tag.
        /// </summary>
        public const string RepositoryIdXmlTag = "RepositoryId";
        /// <summary>
        /// Integration Repository Folder data type.
        /// </summary>
        public const string IntegrationRepositoryFolderDataType = "Agility.Sdk.Model.Integration.IntegrationRepositoryFolder";
        /// <summary>
        /// Integration Repository Folder Identity data type.
        /// </summary>
        public const string IntegrationRepositoryFolderIdentityDataType = "Agility.Sdk.Model.Integration.IntegrationRepositoryFolderIdentity";
        #region Entity Action
        /// <summary>
        /// Server Entity list nametag.
        /// </summary>
        public const string ServerEntityListTag = "//serverentitylist//serverentity";
        /// <summary>
        /// Entity list nametag.
        /// </summary>
        public const string EntityListTag = "//entitylist//entity";
        /// <summary>
        /// Entity name tag.
        /// </summary>
        public const string EntityNametag = "entityname";
        /// <summary>
        /// Entity description nametag.
        /// </summary>
        public const string EntityDescriptionTag = "entitydescription";
        /// <summary>
        /// Entity action method nametag.
        /// </summary>
        public const string CreateEntityInstanceActionMethodName = "AddEntityInstance2";
        /// <summary>
        /// TaldeRo Entity Service Name.
        /// </summary>
        public const string TaldeRoSdkEntityServiceName = "TaldeRo.Sdk.EntityService";
        /// <summary>
        /// File AssemblyLoadType.
        /// </summary>
        public const string FileAssemblyLoadType = "File";
        /// <summary>
        /// EntityDefinitionIdentity Type nametag.
        /// </summary>
        public const string EntityDefinitionIdentityTypeTag = "Agility.Sdk.Model.Entities.EntityDefinitionIdentity";
        /// <summary>
        /// Entity Definition nametag.
        /// </summary>
        public const string EntityDefinitionIdentityNametag = "entityDefinitionIdentity";
        /// <summary>
        /// Entity Definition members nametag.
        /// </summary>
        public const string EntityDefinitionIdTag = "EntityDefinitionId";
        /// <summary>
        /// EntityInstanceField Collection type nametag.
        /// </summary>
        public const string EntityInstanceFieldCollectionTypeTag = "Agility.Sdk.Model.Entities.EntityInstanceField[]";
        /// <summary>
        /// EntityInstanceFields nametag.
        /// </summary>
        public const string EntityInstanceFieldsName = "entityInstanceFields";
        /// <summary>
        /// EntityInstanceField type nametag.
        /// </summary>
        public const string EntityInstanceFieldTypeTag = "Agility.Sdk.Model.Entities.EntityInstanceField";
        /// <summary>
        /// Language member nametag.
        /// </summary>
        public const string LanguageTag = "language";
        /// <summary>
        /// Entity Instance Identity Type nametag.
        /// </summary>
        public const string EntityInstanceIdentityTypeTag = "Agility.Sdk.Model.Entities.EntityInstanceIdentity";
        /// <summary>
        /// Set Entity Instance Field method name.
        /// </summary>
        public const string SetEntityAttributesMethodName = "SetEntityInstanceFields";
        /// <summary>
        /// Entity Instance name tag.
        /// </summary>
        public const string EntityInstanceNametag = "entityInstance";
        /// <summary>
        /// Required Fields Nametag.
        /// </summary>
        public const string SetEntityInstanceFieldsName = "requiredFields";
        /// <summary>
        /// Get Entity Instance Fields method name.
        /// </summary>
        public const string GetEntityAttributesMethodName = "GetEntityInstanceFields";
        /// <summary>
        /// Entity Attribute Field collection nametag.
        /// </summary>
        public const string GetEntityAttributeFieldCollectionTag = "Agility.Sdk.Model.Entities.EntityFieldIdentity[]";
        /// <summary>
        /// Entity Attribute Field nametag.
        /// </summary>
        public const string GetEntityAttributeFieldTag = "Agility.Sdk.Model.Entities.EntityFieldIdentity";
        /// <summary>
        /// Business Rule Input collection nametag.
        /// </summary>
        public const string BusinessRuleInputCollectionTag = "Agility.Sdk.Model.BusinessRules.BusinessRuleInput[]";
        /// <summary>
        /// Business Rule Input nametag.
        /// </summary>
        public const string BusinessRuleInputTag = "Agility.Sdk.Model.BusinessRules.BusinessRuleInput";
        /// <summary>
        /// Business Rule Input parameter's name tag.
        /// </summary>
        public const string BusinessRuleInputsName = "ruleInputs";
        /// <summary>
        /// Business Rule Output collection nametag.
        /// </summary>
        public const string BusinessRuleOutputCollectionTag = "Agility.Sdk.Model.BusinessRules.BusinessRuleOutput[]";
        /// <summary>
        /// Business Rule Output type nametag.
        /// </summary>
        public const string BusinessRuleOutputTag = "Agility.Sdk.Model.BusinessRules.BusinessRuleOutput";
        /// <summary>
        /// Business Rule Output parameter's name tag.
        /// </summary>
        public const string BusinessRuleOutputsName = "ruleOutputs";
        /// <summary>
        /// Find Entity Action for single instances.
        /// </summary>
        public const string FindEntityActionSingleInstanceMethodName = "GetEntityInstanceUsingKeyFields";
        /// <summary>
        /// Find Entity Action for multiple instances.
        /// </summary>
        public const string FindEntityActionMultipleInstancesMethodName = "GetEntityInstancesUsingKeyFields";
        /// <summary>
        /// Key Fields nametag.
        /// </summary>
        public const string KeyFieldsNametag = "keyFields";
        /// <summary>
        /// SPP object for Find Entity Action for single instances.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Spp",
            Justification = "This is required.")]
        public const string SppFindEntityActionSingleInstanceMethodName = "GetSPPEntityDefinitionSingleInstance";
        /// <summary>
        /// Find Entity Action for multiple instances return parameter type.
        /// </summary>
        public const string FindEntityActionMultipleInstanceReturnParameterType = "Agility.Sdk.Model.Entities.EntityInstanceSummary[]";
        /// <summary>
        /// Find Entity Action for multiple instances return member type.
        /// </summary>
        public const string FindEntityActionMultipleInstanceReturnMemberType = "Agility.Sdk.Model.Entities.EntityInstanceSummary";
        /// <summary>
        /// Entity Instance ID member name.
        /// </summary>
        public const string EntityInstanceIdentityId = "EntityInstanceIdentity.Id";
        #endregion

        #region DBQuery Action
        /// <summary>
        /// DBQuery Action method name.
        /// </summary>
        public const string DBQueryActionMethodName = "ExecuteQuery";
        /// <summary>
        /// Execute Non Query Method.
        /// </summary>
        public const string MethodExecuteNonQuery = "ExecuteNonQuery";
        /// <summary>
        /// Execute Stored Procedure Method.
        /// </summary>
        public const string MethodExecuteStoredProcedure = "ExecuteStoredProcedure";
        /// <summary>
        /// DBQuery Action class name.
        /// </summary>
        public const string DBQueryActionClassName = "TaldeRo.Sdk.DataAccessService";
        /// <summary>
        /// SessionType Tag.
        /// </summary>
        public const string SessionTypeSource = "session";
        /// <summary>
        /// SessionType Field Tag.
        /// </summary>
        public const string SessionTypeField = "SESSION_ID";
        /// <summary>
        /// DAS Param Value parameter name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Param",
            Justification = "This is ok for now.")]
        public const string DasParamValueParameterName = "parametersValueCollection";
        /// <summary>
        /// DataSet type Tag.
        /// </summary>
        public const string DataSetType = "DataSet";
        /// <summary>
        /// System.Int32 type Tag.
        /// </summary>
        public const string SystemIntType = "System.Int32";
        /// <summary>
        /// DAS Param Value collection type.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Param",
            Justification = "This is ok for now.")]
        public const string DasParamValueCollectionType = "Agility.Sdk.Model.DataAccess.DASParamValue[]";
        /// <summary>
        /// DAS Param Value type.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Param",
            Justification = "This is required.")]
        public const string DasParamValueType = "Agility.Sdk.Model.DataAccess.DASParamValue";
        /// <summary>
        /// System.Int16 type.
        /// </summary>
        public const string SystemInt16Type = "System.Int16";
        /// <summary>
        /// System.Object type.
        /// </summary>
        public const string SystemObjectType = "System.Object";
        #endregion

        #region Variables
        /// <summary>
        /// Node Detail tag.
        /// </summary>
        public const string NodeDetailTag = "//processmap//nodelist//node";
        /// <summary>
        /// Node Data Detail tag.
        /// </summary>
        public const string NodeDataDetailTag = "//processmap//nodelist//node//nodedata";
        /// <summary>
        /// Process Map Data Detail tag.
        /// </summary>
        public const string ProcessMapDataDetailTag = "//processmap//procdata";
        /// <summary>
        /// Server Variables tag.
        /// </summary>
        public const string ServerVariablesTag = "//servervariableslist//servervariable";
        /// <summary>
        /// Process Variables tag.
        /// </summary>
        public const string ProcessVariablesTag = "//processmap//variableslist//variable";
        /// <summary>
        /// Variable name tag.
        /// </summary>
        public const string VariableNametag = "varname";
        /// <summary>
        /// Variable display name tag.
        /// </summary>
        public const string VariableDisplayNametag = "vardisplayname";
        /// <summary>
        /// Content Variable Tag.
        /// </summary>
        public const string ContentVariableTag = "//processmap//procdata//contentvar";
        /// <summary>
        /// Content Text Tag.
        /// </summary>
        public const string ContentTextTag = "//processmap//procdata//contenttext";
        /// <summary>
        /// URL Variable Tag.
        /// </summary>
        public const string UrlVariableTag = "//processmap//procdata//urlvar";
        /// <summary>
        /// Url Text Tag.
        /// </summary>
        public const string UrlTextTag = "//processmap//procdata//urltext";
        /// <summary>
        /// Node Content Variable nametag.
        /// </summary>
        public const string NodeContentVariableTag = "contentvar";
        /// <summary>
        /// Node Content Text nametag.
        /// </summary>
        public const string NodeContentTextTag = "contenttext";
        /// <summary>
        /// Node URl Variable nametag.
        /// </summary>
        public const string NodeUrlVariableTag = "urlvar";
        /// <summary>
        /// Node URL Text nametag.
        /// </summary>
        public const string NodeUrlTextTag = "urltext";
        #endregion

        #region UpgradeAgent
        /// <summary>
        /// Default Design Time Settings.
        /// </summary>
        public const string DefaultDesignTimeSettings = "<designtimesettings><name>End</name></designtimesettings>";
        /// <summary>
        /// Primary key constraint error message.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Primarykey",
            Justification = "this is valid")]
        public const string PrimarykeyErrorMessage = "Error. There has been a primary key constraint.";
        /// <summary>
        /// ResultSet member name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Resultset",
            Justification = "this is valid")]
        public const string ResultsetMemberName = "ResultSet";
        /// <summary>
        /// CalculationScript collection data type.
        /// </summary>
        public const string CalculationScriptCollectionDataType = "Agility.Sdk.Model.Calculations.CalculationScript[]";
        /// <summary>
        /// CalculationNode data type.
        /// </summary>
        public const string CalculationNodeDataType = "Agility.Sdk.Model.Calculations.CalculationNode";
        /// <summary>
        /// CalculationScript data type.
        /// </summary>
        public const string CalculationScriptDataType = "Agility.Sdk.Model.Calculations.CalculationScript";
        /// <summary>
        /// CalculationNode xml tag.
        /// </summary>
        public const string CalculationNodeXmlTag = "CalculationNode";
        /// <summary>
        /// ProcessActivityIdentity data type.
        /// </summary>
        public const string ProcessActivityIdentityDataType = "Agility.Sdk.Model.Activities.ProcessActivityIdentity";
        /// <summary>
        /// ProcessIdentity data type.
        /// </summary>
        public const string ProcessIdentityDataType = "Agility.Sdk.Model.Processes.ProcessIdentity";
        /// <summary>
        /// ProcessActivityIdentity xml tag.
        /// </summary>
        public const string ProcessActivityIdentityXmlTag = "ProcessActivityIdentity";
        /// <summary>
        /// ProcessIdentity xml tag.
        /// </summary>
        public const string ProcessIdentityXmlTag = "ProcessIdentity";
        /// <summary>
        /// Double data type.
        /// </summary>
        public const string DoubleDataType = "System.Double";
        /// <summary>
        /// VariableIdentity Version xml tag.
        /// </summary>
        public const string VariableIdentityVersionXmlTag = "Version";
        /// <summary>
        /// VariableIdentity Name xml tag.
        /// </summary>
        public const string VariableIdentityNameXmlTag = "Name";
        /// <summary>
        /// Process-NodeId xml tag.
        /// </summary>
        public const string NodeIdXmlTag = "NodeId";
        /// <summary>
        /// Activity-Node-Name xml tag.
        /// </summary>
        public const string ActivityNameXmlTag = "ActivityName";
        /// <summary>
        /// Input variable collection data type tag.
        /// </summary>
        public const string InputVariableCollectionDataType = "Agility.Sdk.Model.Variables.InputVariable[]";
        /// <summary>
        /// Input variables data type tag.
        /// </summary>
        public const string InputVariableDataType = "Agility.Sdk.Model.Variables.InputVariable";
        /// <summary>
        /// Output variables data type tag.
        /// </summary>
        public const string OutputVariableDataType = "Agility.Sdk.Model.Variables.OutputVariable";
        /// <summary>
        /// Target variable tag.
        /// </summary>
        public const string TargetVariableXmlTag = "TargetVariable";
        /// <summary>
        /// UseBusinessCalendar xml tag.
        /// </summary>
        public const string UseBusinessCalendarXmlTag = "UseBusinessCalendar";
        /// <summary>
        /// Calculation script xml tag.
        /// </summary>
        public const string CalculationScriptXmlTag = "Script";
        /// <summary>
        /// Output variables collection data type tag.
        /// </summary>
        public const string OutputVariableCollectionDataType = "Agility.Sdk.Model.Variables.OutputVariable[]";
        /// <summary>
        /// Datalayer Db connection string member name.
        /// </summary>
        public const string DataLayerDBConnectionString = "DataLayerDBConnectionString";
        #endregion

        /// <summary>
        /// Multi-tenant upgrade indicator member name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "MultiTenant",
            Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi",
            Justification = "ok")]
        public const string IsMultiTenantUpgrade = "IsMultiTenantUpgrade";
        /// <summary>
        /// Associated file member name.
        /// </summary>
        public const string UpgradeAssociatedFile = "UpgradeAssociatedFile";
        /// <summary>
        /// Upgrade system session id.
        /// </summary>
        public const string UpgradeSessionId = "SystemSessionId";
        #endregion

        /// <summary>
        /// Serialize a collection of parameters into an XML string.
        /// </summary>
        /// <param name="parameters">Collection of parameters.</param>
        /// <returns>Serialized XML string.</returns>
        public static string SerializeParameters(ParameterCollection parameters) {
            // This writer is never written to; the returned text comes from the XDocument built
            // below.
            using (var writer = new StringWriter(new StringBuilder(), CultureInfo.InvariantCulture)) {
                // The collection is wrapped in the generated parameters root type so the
                // serialized shape matches what DeserializeParameterXml reads back through the
                // same type.
                var parameter = new DalsaTix.Core.Model.DotNet.parameters() { param = parameters };
                // The serializer output is parsed into an XDocument so the root can be edited
                // before the text is produced. ToString on the XDocument then emits the document
                // without an XML declaration, even though the serializer's text had one.
                var doc = XmlHelper.GetXDocument(Serialize(parameter));
                // XmlSerializer writes the xmlns:xsi and xmlns:xsd declarations on the root
                // element; removing every root attribute leaves a bare parameters element, so the
                // stored text carries no namespace declarations. Any attribute the parameters type
                // itself puts on its root would be removed by this call as well.
                doc.Root.RemoveAttributes();
                return doc.ToString();
            }
        }
        /// <summary>
        /// Deserialize method parameters from an xml string.
        /// </summary>
        /// <param name="parameterXml">Xml string.</param>
        /// <returns>Deserialized parameter machinery.</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope",
            Justification = "This is Ok")]
        public static DalsaTix.Core.Model.DotNetController.parameters DeserializeParameterXml(string parameterXml) {
            // The root element must match the parameters type, the same type SerializeParameters
            // uses as its wrapper, so text produced there round-trips here.
            var ser = new XmlSerializer(typeof(DalsaTix.Core.Model.DotNetController.parameters));
            // The reader and the string reader are not disposed here, which is the case the CA2000
            // suppression above covers. Input that is not well formed, or whose root is not
            // parameters, makes Deserialize throw an InvalidOperationException.
            var reader = new XmlTextReader(new StringReader(parameterXml));
            // Clearing the resolver stops the reader from fetching external DTDs or entities named
            // in the input, so the parameter text is read on its own.
            reader.XmlResolver = null;
            return (DalsaTix.Core.Model.DotNetController.parameters)ser.Deserialize(reader);
        }
        /// <summary>
        /// Serialize the parameter machinery to Xml string.
        /// </summary>
        /// <typeparam name="T">parameter type.</typeparam>
        /// <param name="data">parameter object.</param>
        /// <returns>String form of serialized data.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "will be called")]
        private static string Serialize<T>(T data) {
            // The invariant culture keeps any culture-sensitive formatting in the writer from
            // depending on the server's locale. A StringWriter reports UTF-16, so the declaration
            // the serializer writes says utf-16.
            using (TextWriter writer = new StringWriter(new StringBuilder(), CultureInfo.InvariantCulture)) {
                // Building an XmlSerializer from a bare type uses the framework's cached generated
                // serializer for that type, so repeated calls do not generate a new assembly each
                // time.
                XmlSerializer ser = new XmlSerializer(typeof(T));
                ser.Serialize(writer, data);
                return writer.ToString();
            }
        }
    }
}
