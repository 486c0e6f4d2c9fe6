/*
 * Holds the literal values that integration code shares: add-in identifiers, site-setting keys,
 * XML tag and attribute names, method and type names for reflection, XML Schema vocabulary,
 * protocol prefixes, and a few limits and retry values. Every member is a compile-time const, so
 * any code that references one embeds the value itself and must be rebuilt after a change here.
 * Several keys differ only by letter case, and a few names share one value, so a lookup is only as
 * exact as the comparison the caller uses. The second namespace block defines AIRagOperationType,
 * a data-contract enum numbered by declaration order.
 */
using DalsaTix.Core.Model.Enumerations;
namespace DalsaTix.Core.Model.Constants
{
    /// <summary>
    /// The class is static and made only of const fields, so it cannot be instantiated. String
    /// equality against these values is ordinal and case-sensitive unless the caller chooses
    /// another comparer.
    /// </summary>
    public static class IntegrationConstants
    {
        /// <summary>
        /// G is the general enum format specifier: Enum.ToString with it returns the member name.
        /// For example, DynamicsAxActionType.Merge.ToString("G") gives "Merge", and a value with no
        /// named member comes back as its number.
        /// </summary>
        public const string EnumFormatGetName = "G";
        public const string EventLogSource = "Singularity Process Platform";
        /// <summary>
        /// This value and the four after it each equal their own member name, so a received code
        /// string matches only with identical spelling and case.
        /// </summary>
        public const string ContainerNotFound = "ContainerNotFound";
        public const string InvalidResourceName = "InvalidResourceName";
        public const string OutOfRangeInput = "OutOfRangeInput";
        public const string LeaseIdMissing = "LeaseIdMissing";
        public const string InvalidTag = "InvalidTag";
        /// <summary>
        /// Written as 32 upper-case hexadecimal digits with no hyphens or braces.
        /// Guid.ToString("N") produces the same layout in lower case, so comparing against that
        /// output needs a case-insensitive comparison.
        /// </summary>
        public const string SharepointAddInId = "31F6C9E4B1624B77983D8D3C136667E3";
        public const string ServerResourcesBaseName = "Singularity.Spp.Integration.Sharepoint.Strings";
        public const string TrimAddInId = "9CABF9D14886442488EC9359570F0034";
        /// <summary>
        /// Holds the same value as CrmAddInId below, so a check against either constant matches the
        /// same add-in.
        /// </summary>
        public const string DynamicsCrmAddInId = "99D095FAAB2D4D29B6DC0FFB9A0D713F";
        public const string ExchangeAddInId = "A6A972607BA711E0A307CFED4824019B";
        /// <summary>
        /// In this regular literal each doubled backslash is one separator character. The path is
        /// relative, so its base directory is whatever the caller joins it to.
        /// </summary>
        public const string ExchangeHelpFileLocation = "Integrating_TaldeRo_with_Microsoft_Exchange\\Microsoft_Exchange_Integration_Dialog_Box.htm";
        public const string AdaptorGUID = "F233D12DC60844EC833C82711FC0A752";
        /// <summary>
        /// The key contains a space, so it must be written exactly, space included, wherever the
        /// setting is stored or read.
        /// </summary>
        public const string SiteSettingNameUserName = "User Credentials";
       
        public const string DefaultCategoryId = "201F370CA5164F76ADDD8EEEFF666AF7";
        
        public const string SharepointMethodName = "CreateSharePointSite";

        //SP CAL
        public const string CalNodeValue = "parameters/param";
        public const string CalServerUrl  = "serverURL";
        public const string CalTemplate = "template";
        public const string CalName = "name";
        public const string CalValue = "value";
        public const string CalWebServiceUrl = "SPPWebserviceURL";
        public const string CalWebUrl = "WebUrl";

       
        /// <summary>
        /// Stored as text, so a numeric limit check has to parse it first. Ordinal string
        /// comparison would rank "100" before "99" because '1' sorts below '9'.
        /// </summary>
        public const string MaxProcessSavedVersion = "99";

        public const string SharepointTemplateTitle = "Galtarix Case Template";
        /// <summary>
        /// Same value as DynamicsCrmAddInId, so the two names are interchangeable in comparisons.
        /// </summary>
        public const string CrmAddInId = "99D095FAAB2D4D29B6DC0FFB9A0D713F";
        public const string DaxAddInId = "6F6921D498FE4D80B67D39BDD547084E";
        public const string KapowAddInID = "C455AF48D8DC4B7C834437ACEE38C092";
        public const string AzureStorageAddInID = "1618B744CE774ECD859A0C9A24F8D33F";


        public const string AutoStoreAddInID = "B3B51604C4D4599DBBA1D5AC77C20C0B";
        public const string InsightAddInID = "76A206AE801F44BE89EF7C58BFE42276";

        public const string GarrotixAddInID = "A2B41603C4D4499DABA1D5AC71C20C0C";
        /// <summary>
        /// The MCP server APIKey constant near the end of the class holds the same text, so the two
        /// cannot be told apart by value.
        /// </summary>
        public const string GarrotixAPIKeySiteSettingName = "APIKey";
        public const string GarrotixEncryptedAPIKeySiteSettingName = "EncryptedAPIKey";

        //CCM
        public const string CCMAddInID = "6A12292D5B064DF7B498402543EE7D52";
        public const string CCMAddInName = "CCM";
        /// <summary>
        /// A verbatim literal with a separator at both ends. Concatenated after a base folder such
        /// as C:\Root, it gives C:\Root\DaxEntities\. Path.Combine would instead treat the leading
        /// backslash as rooted and drop the base folder.
        /// </summary>
        public const string DaxEntitiesFolderSuffix = @"\DaxEntities\";
        /// <summary>
        /// These extensions include the leading dot, matching what Path.GetExtension returns, so a
        /// direct comparison with its result works without adding a dot.
        /// </summary>
        public const string WcfServiceFileExtension = ".svc";
        public const string ServiceBaseClassPostfix = "Client";
        public const string DllExtension = ".dll";
        public const string Operator = "Operator";
        /// <summary>
        /// Property getters in .NET are methods named with this prefix. Joining it with a property
        /// name such as Value1 gives get_Value1, the name a reflection lookup uses for that getter.
        /// </summary>
        public const string MethodPrefix = "get_";
        public const string Value1 = "Value1";
        public const string Value2 = "Value2";
        public const string FieldName = "FieldName";
        public const string DataSourceName = "DataSourceName";
        public const string QueryCriteria = "QueryCriteria";
        public const string CriteriaElement = "CriteriaElement";

        /// <summary>
        /// Lower case matters here: reflection lookups such as Type.GetMethod match names
        /// case-sensitively unless BindingFlags.IgnoreCase is passed, so find and Find are
        /// different names.
        /// </summary>
        public const string FindMethodName = "find";
        public const string ClientCredentials = "ClientCredentials";
        /// <summary>
        /// The setter counterpart of the getter prefix: the set_ prefix and the CriteriaElement
        /// name, written out in full.
        /// </summary>
        public const string SetCriteriaElementMethodName = "set_CriteriaElement";

        public const string XsdExtension = ".xsd";
        public const string DaxObjectPrefix = "AxdEntity_";
        public const string Axd = "Axd";
        /// <summary>
        /// Differs from Axd only by the tns: namespace prefix, so the two match different text.
        /// </summary>
        public const string Axd2012 = "tns:Axd";
        /// <summary>
        /// The square brackets are literal characters, the same form .NET uses in an array type's
        /// Name, such as CustTable[] for an array of CustTable.
        /// </summary>
        public const string DaxObjectPostfix = "Table[]";
        public const string DynamicsEntitiesCollectionName = "DaxEntityCollection";
       

        public const string AttributeAccountId = "accountid";
        public const string TypeCustomer = "customer";
        public const string TypeState = "state";
        public const string CustomEntityVirtualPath = "userdefined";
        public const string CrmInstanceIdMeta = "InstanceID";
        public const string CrmEntityName = "EntityLogicalName";
        public const string IntegrationServiceEndpoint = "IntegrationServiceEndpoint";


        //CMIS
        public const string CmisAddInId = "C4D19F8FADF94857BE17748E04745A2D";

        /// <summary>
        /// Same text as DaxObjectPrefix, so the two constants are interchangeable by value.
        /// </summary>
        public const string XsdAxdEntityPrefix = "AxdEntity_";
        /// <summary>
        /// Because it carries the tns: prefix, "tns:AxdEntity_X".StartsWith(XsdAxdEntityPrefix) is
        /// false while StartsWith on this constant is true. Unprefixed text matches only the
        /// constant above.
        /// </summary>
        public const string XsdAxdEntityPrefix2012 = "tns:AxdEntity_";
        public const string XsdAxdPrefix = "Axd";
        /// <summary>
        /// From here to XsdAttributeValue, the values are XML Schema element and attribute names
        /// without any xs: prefix. They match an XmlNode LocalName or an unqualified attribute
        /// name, not a qualified Name such as xs:element.
        /// </summary>
        public const string XsdAttributeName = "name";
        public const string XsdAttributeType = "type";
        public const string XsdMinOccurs = "minOccurs";
        public const string XsdEnumPostfix = "enumeration";

        public const string XsdComplexNodePostfix = "complexType";
        public const string XsdSimpleNodePostfix = "simpleType";
        public const string XsdElementPostfix = "element";

        public const string XsdRestrictionPostfix = "restriction";
        public const string XsdAttributeBase = "base";

        public const string XsdUnionPostfix = "union";
        public const string XsdAttributeMembers = "memberTypes";
        public const string XsdAttributeValue = "value";
        public const string XsdAxdUnionPrefix = "AxdUnion_";

        /// <summary>
        /// Spelled with a capital D, like CrmInstanceIdMeta. InstanceIdForXml differs only in the
        /// case of its final letter, so case-sensitive lookups treat them as separate keys.
        /// </summary>
        public const string InstanceId = "InstanceID";
        /// <summary>
        /// Equal to the name of DynamicsAxActionType.Create, so that member formatted with
        /// EnumFormatGetName yields exactly this string. DaxActionDelete matches Delete the same
        /// way.
        /// </summary>
        public const string DaxActionInsert = "Create";
        public const string EncryptedPassword = "EncryptedPassword";
        public const string ENCRYPTEDROBOSERVERPASSWORD = "EncryptedRoboServerPassword";
        public const string AzureStorageAccountAccessKey = "StorageAccountAccessKey";
        public const string AzureStorageAccountAccessKeySecret = "StorageAccountAccessKeySecret";
        public const string EncryptedAzureStorageAccountAccessKey = "EncryptedStorageAccountAccessKey";
        public const string AzureStorageAccountAuthorization = "StorageAccountAuthorization";
        public const string AzureStorageAccountName = "StorageAccountName";
        public const string BlobServiceSASUrl = "BlobServiceSASUrl";
        public const string BlobServiceSASUrlSecret = "BlobServiceSASUrlSecret";
        public const string Password = "Password";
        public const string UserName = "Username";
        public const string Domain = "Domain";
        public const string Company = "Company";
        public const string DaxActionDelete = "Delete";
        public const string String = "String";
        /// <summary>
        /// Contains spaces, unlike DataAreaId and RecId nearby, so it must be used verbatim.
        /// </summary>
        public const string AXInstanceId = "Ax Instance Id";
        public const string DataAreaId = "DataAreaId";
        public const string RoboServerPassword= "Robo Server Password";
        public const string RecId = "RecId";
        /// <summary>
        /// Begins with a slash. Concatenated after a base address that ends in /, it gives a
        /// doubled slash; after one without, a single slash.
        /// </summary>
        public const string DaxCommunicatorServiceExtension = "/DaxCommunicatorService";
        public const string DeleteMethodName = "delete";
        public const string DynamicsCrmIntegrationEventHandler55 = "Singularity.Spp.Integration.CRM.CRMEventHandler"; //V55
        /// <summary>
        /// A namespace-qualified type name. Dynamics365CrmIntegrationEventHandler ends in the same
        /// class name but sits in another namespace, and each has its own .dll path constant.
        /// </summary>
        public const string DynamicsCrmIntegrationEventHandler = "DalsaTix.Integration.DynamicsCrm.DynamicsCrmIntegrationEventHandler";
        /// <summary>
        /// An assembly name without an extension, the form Assembly.Load expects. The two
        /// AssemblyPath constants include .dll, the form of a file path.
        /// </summary>
        public const string DynamicsCrmIntegrationAssembly = "DalsaTix.Integration.DynamicsCrm";
        public const string DynamicsCrmEventHandlerAssemblyPath = "DalsaTix.Integration.DynamicsCrm.dll";
        public const string Dynamics365CrmEventHandlerAssemblyPath = "DalsaTix.Integration.Dynamics365Crm.dll";
        public const string Dynamics365CrmIntegrationEventHandler = "DalsaTix.Integration.Dynamics365Crm.DynamicsCrmIntegrationEventHandler";

        public const string Activity = "Activity";
        public const string CaseEntity = "incident";
        public const string LookupFieldType = "Lookup";
        public const string PartyListFieldType = "PartyList";
        public const string PartyIdKey = "partyid";
        public const string ActivityPartyType = "activityparty";

        public const string PicklistFieldType = "Picklist";
        public const string CaseCustomerIdAttribute = "customerid";


        //CCM
        public const string CCMInteractiveContractType = "KTACCMInteractive";
        public const string CCMDistributeContractType = "KTACCMDistribution";
      
        /// <summary>
        /// Version labels are kept as text, so V1, V2 and V3 compare as exact strings, not
        /// numerically.
        /// </summary>
        public const string CCMContractVersionV1 = "V1";
        public const string CCMContractVersionV2 = "V2";
        public const string CCMContractVersionV3 = "V3";
        public const string CCMDefaultKTATraceId = "DefaultKTATraceId";
        public const string CCMPartnerIdSiteSettingName = "PartnerId";
        public const string CCMCustomerIdSiteSettingName = "CustomerId";
        public const string CCMPortNumberSettingName = "PortNumber";
        public const string CCMConnectToExistingSettingName = "ConnectToExisting";
        public const string CCMDocumentTemplateVersionSiteSettingName = "DocumentTemplateVersion";
        public const string CCMProjectsSiteSetting = "CCMProjectSettings";
        public const string CCMApplicationNameSettingName = "ApplicationName";
        public const string CCMApplicationKeySettingName = "ApplicationKey";
        //CCM Asset
        public const string CCMAssetNamePrefix = "CCMPack_";
        /// <summary>
        /// These error codes are stored as strings, so they match a textual code exactly. An
        /// integer code must be converted before comparing.
        /// </summary>
        public const string CCMServerError101 = "101";
        public const string CCMServerError302 = "302";

        //All CCM Entities
        public const string CCMDocumentTemplateType = "documentpacktemplate";

        public const string PerceptiveContentAddInID = "332AD071B0F9408F895ACB3EE8076701";
        public const string DocumentViewerPassword = "DocumentViewerPassword";

        /// <summary>
        /// Camel-cased key. SiteIdentity and SiteId below drop the integration prefix.
        /// IntegrationSiteName's value, SiteName, differs from the SiteName constant's value,
        /// siteName, only in case.
        /// </summary>
        public const string IntegrationSiteIdentity = "integrationSiteIdentity";
        public const string IntegrationSiteId = "integrationSiteId";
        public const string IntegrationSiteName = "SiteName";
        public const string EncryptedDocumentViewerPassword = "EncryptedDocumentViewerPassword";
        
        //TRIM
        public const string TrimIntegrationServiceClass = "TaldeRo.Sdk.TrimIntegrationService";
        public const string TrimCreateFolderMethodName = "CreateFolder2";
        public const string TrimAddDocumentMethodName = "AddDocument2";
        public const string TrimCheckoutDocumentMethodName = "CheckoutDocument";
        //CCM
        public const string CCMIntegrationServiceClass = "TaldeRo.Sdk.CCMIntegrationService";
        public const string CCMComposeActivityMethodName = "ExecuteCCMComposeActivity";
     
        public const string CCMDistributeActivityMethodName = "ExecuteCCMDistributeActivity";
        public const string CCMPackActivityMethodName = "ExecuteCCMPackActivity";
        public const string DistributeActivityConfiguration = "distributeActivityConfiguration";

        public const string ActivityConfiguration = "activityConfiguration";
    

        public const string DataBackboneXml = "DataBackboneXml";
        public const string DataBackbone = "databackbone";
        public const string PackageId = "PackageId";
        public const string TrackingId = "TrackingId";
        public const string StorePackage = "StorePackage";
        public const string DistributionType = "DistributionType";

        //CMIS
        public const string CMISIntegrationServiceClass = "TaldeRo.Sdk.CmisIntegrationService";
        public const string CMISServerAddDocumentMethodName = "AddDocument2";
        public const string CMISServerGetDocumentMethodName = "GetDocument";
        public const string CMISServerUpdateMetadataMethodName = "UpdateMetadata";

        public const string CMISServerCreateFolderMethodName = "CreateFolder";
        public const string CMISServerCheckinDocument2MethodName = "CheckinDocument2";
        public const string CMISServerCancelCheckoutMethodName = "CancelCheckout";
        public const string CMISServerFindDocumentsMethodName = "FindDocuments2";
        public const string SiteName = "siteName";
        public const string SiteIdentity = "siteIdentity";
        public const string SiteId = "siteId";
        public const string ParentCategories = "parentCategories";
        public const string RelativePath = "relativePath";
        public const string DocumentName = "DocumentName";
        public const string DocumentTitle = "DocumentTitle";
        /// <summary>
        /// Three checkout keys differ only in case: Checkout here, and checkout and CheckOut below.
        /// Each must be used where its exact spelling is expected.
        /// </summary>
        public const string CheckoutForXml = "Checkout";
        public const string UniqueIdentifier = "UniqueIdentifier";
        public const string DocumentId = "documentId";
        public const string InstanceIdForXml = "InstanceId";
        public const string DocumentSavePath = "documentSavePath";
        public const string DocumentSavePathTag = "DocumentSavePath";
        public const string DownloadLocation = "DownloadLocation";
        public const string Checkout = "checkout";
        public const string CheckoutTag = "CheckOut";
        public const string StoreAsCaptureDocument = "StoreAsCaptureDocument";
        /// <summary>
        /// Yes and No are plain text that bool.Parse rejects, so they need their own string
        /// comparison rather than boolean parsing.
        /// </summary>
        public const string Yes = "Yes";
        public const string No = "No";
        public const string webUrlForXml = "webUrl";
        public const string SiteUrl = "SiteUrl";
        public const string titleForXml = "title";
        public const string Title = "Title";
        public const string descriptionForXml = "description";
        public const string sharedNavigationForXml = "sharedNavigation";
        public const string ParentSiteNavigation = "ParentSiteNavigation";
        public const string isAlreadyExistsForXml = "isAlreadyExists";
        public const string UseSiteIfAlreadyExists = "UseSiteIfAlreadyExists";
        public const string deleteFolderForXml = "deleteFolder";
        public const string DeleteTag = "Delete";
        /// <summary>
        /// bool.Parse accepts this lower-case false and FalseValue alike because parsing ignores
        /// case. bool.ToString writes False with a capital F.
        /// </summary>
        public const string falseForXml = "false";
        public const string Item = "Item";
        public const string relativeFolderUrlForXml = "relativeFolderUrl";
        public const string itemNameForXml = "itemName";
        public const string mappedGuidForXml = "mappedGuid";
        public const string mappedGuidTag = "MappedGuid";
        public const string FolderNameTag = "FolderName";
        public const string FolderID = "FolderID";
        public const string UseFolderIfAlreadyExists = "UseFolderIfAlreadyExists";
        /// <summary>
        /// Contains a space, unlike ReturnValueTag, whose value is the camel-cased returnValue.
        /// </summary>
        public const string ReturnValue = "Return Value";
        public const string ReturnValueTag = "returnValue";
        public const string Fields = "fields";
        public const string DocumentType = "DocumentType";
        public const string Query = "query";
        /// <summary>
        /// CMIS standard property ids, such as cmis:objectId, begin with this text, colon included.
        /// </summary>
        public const string CmisContentIdPrefix = "cmis:";
        public const string RepositoryName = "repositoryName";
        public const string SourceDocFilePath = "sourceDocFilePath";
        public const string Path = "Path";
        public const string VersioningState = "versioningState";
        public const string None = "None";
        /// <summary>
        /// The value includes a hyphen, so it differs from its own member name, CheckedOut.
        /// </summary>
        public const string CheckedOut = "Checked-Out";
        public const string Minor = "Minor";
        public const string Major = "Major";
        public const string Folder = "folder";
        public const string FolderName = "folderName";
        public const string Location = "location";
        public const string FolderTag = "Folder";
        public const string ParentFolderID = "Parent Folder ID";
        public const string PrivateWorkingCopyId = "pwcCopyId";
        public const string MajorVersion = "majorVersion";
        public const string MetaDataCollection = "metadatacollection";
        public const string MetaData = "metadata";
        public const string Name = "Name";
        public const string Value = "Value";
        /// <summary>
        /// Upper case, so an ordinal search for it in query text misses a lower-case where.
        /// </summary>
        public const string Where = "WHERE";
        public const string CheckinComment = "checkinComment";






        //Perceptive
        //import request ISAP methods.(ResponseRequestModule methods)
        public const int ImportRequestReferenceMaxLength = 100;
        public const int ImportCorrespondenceReferenceMaxLength = 100;
        public const int BrandMaxLength = 250;
        public const string AsCaptureServiceName = "IAsCapture";
        /// <summary>
        /// The scheme prefixes include ://, so prepending one to a host and port such as
        /// server:8080 gives a complete address without further separators.
        /// </summary>
        public const string NetTcpProtocol = "net.tcp://";
        public const string HttpsProtocol = "https://";
        public const int MaxChangesReturned = 512; //Used for SP changes

        public const string OAuthServerSiteSettingName = "OAuthServer";
        public const string OAuthServerSiteSettingNameForMsGraph = "OAuthServerForMsGraph";
        public const string ProcessLegacyEmailsSettingName = "ProcessLegacyEmails";
        public const string FalseValue = "False";
        public const string SwitchForMsGraphSettingName = "SwitchForMsGraph";
        public const string Type = "Type";
        /// <summary>
        /// The folder class string Exchange gives to mail folders, such as the inbox.
        /// </summary>
        public const string ExchangeFolderClass = "IPF.Note";

        //Git Source Control Connector 
        public const string GITAddInID = "CF209CF8EFCB458491D3535AB640CE30";

        //Site setting names saved in integration services
        public const string SourceControlBranchSettingName = "Branch";
        public const string SourceControlBranchIdSettingName = "BranchId";
        public const string SourceControlOauthServerIdSettingName = "OauthServerId";
        /// <summary>
        /// SourceControlRepositonarySettingName below holds the same Repository text, so either
        /// name reaches the same key.
        /// </summary>
        public const string SourceControlRepositorySettingName = "Repository";
        public const string SourceControlOAuthServerNameSettingName = "OauthServerName";
        public const string SourceControlRepositonarySettingName = "Repository";
        

        //Server Site Setting
        public const string ServerDeploymentType = "DeploymentType";

        //SharePoint Input tags 
        public const string SharepointUploadDocumentInputTag = "uploadDocumentInput";
        public const string SharepointMoveItemInputTag = "moveItemInput";
        public const string SharepointGetDocumentInputtTag = "getDocumentInput";
        public const string GetAttachmentsInputTag = "getAttachmentsInput";
        public const string SharepointTargetDocumentUrl = "TargetDocumentUrl";
        public const string SharepointDeclareAsRecord = "DeclareAsRecord";
        public const string RetentionLabel = "RetentionLabel";
        /// <summary>
        /// Capitalised like bool.ToString output, so true.ToString() equals this string under
        /// ordinal comparison.
        /// </summary>
        public const string BooleanTrueString = "True";
        public const string EmailUniqueId = "EmailUniqueId";
        public const string TargetLocation = "TargetLocation";
        public const string getAttachmentOutput = "getAttachmentOutput";
        public const string Attachments = "Attachments";

        public const string DynamicCrmActionTag = "crmAction";
        public const string LogicalEntityName = "LogicalEntityName";
        public const string Entity = "Entity";
        public const string Action = "Action";

        public const string SharepointAddItemInputTag = "addItemInput";
        public const string SharepointSourceEventCategory = "SourceEventCategory";
        public const string SourceRelativePath = "SourceRelativePath";
        public const string TargetRelativePath = "TargetRelativePath";
        public const string SharepointRelativePath = "RelativePath";
        public const string SharepointDocumentId = "DocumentId";
        public const string FileType = "FileType";
        public const string SpecifyFileType = "SpecifyFileType";
        public const string DocumentContentType = "DocumentContentType";
        public const string ContentType = "ContentType";
        public const string FilePath = "FilePath";
        public const string DocumentRepository = "Document Repository";
        public const string SourceDocument = "SourceDocument";
        public const string CheckInDocument = "CheckInDocument";
        public const string CheckIn = "CheckIn";
        public const string Overwrite = "Overwrite";
        public const string SharepointMetaDataCollection = "MetaDataCollection";
        public const string Id = "Id";
        public const string StringNumberMinus1 = "-1";
        public const string SharepointTargetEventCategory = "TargetEventCategory";
        public const string SharepointMetadata = "Metadata";
        public const string PasswordSecret = "PasswordSecret";
        public const string UserNameSecret = "UserNameSecret";
        public const string ServerUserNameSecret = "RoboServerUserNameSecret";
        public const string ServerPasswordSecret = "RoboServerPasswordSecret";
        /// <summary>
        /// Begins with a space and holds a name=value pair, the form of a Prefer header preference.
        /// Appended after a comma to an existing header value, it reads as a separate preference.
        /// Used alone, the value starts with that space unless trimmed.
        /// </summary>
        public const string MsGraphMaxPageSize = " odata.maxpagesize=20000";
        //New user incoming EVENT
        public const string ExchangeEventName = "NewMail";
        public const string ExchangeName = "Exchange";
        /// <summary>
        /// Negative and within Int32 range, so it compares directly with a signed int error code.
        /// </summary>
        public const int SPErrorCodeListDoesNotExist = -2130246262;

        //AI RAG Fabric
        public const string AIRagAddInID = "D4B2CE6ED88743ACBE8AF5992C0082D2";
        public const string DisplayName = "DisplayName";
        public const string Description = "Description";
        public const string RagConfigurationSettings = "RagConfigurationSettings";
        /// <summary>
        /// Has no trailing slash, so relative paths joined by concatenation need their own leading
        /// slash.
        /// </summary>
        public const string DefaultMsGraphUrl = "https://graph.microsoft.com/v1.0";
        public const string Default = "Default";

        /// <summary>
        /// Declared as short, so each value fits in 16 bits and widens to int implicitly. The
        /// timeouts carry no unit of their own.
        /// </summary>
        public const short AITimeout = 300;
        public const short AIRetryCount = 5;
        public const short AIVisionTimeout = 300;
        public const short AIVisionRetryCount = 5;

        //MCP Server
        public const string MCPServerAddInID = "A8D90EC3527C4A67989C191E24AB429A";
        public const string MCPServerAddInName = "MCPServer";
        public const string AuthenticationType = "AuthenticationType";
        public const string APIKeyHeaderName = "APIKeyHeaderName";
        /// <summary>
        /// Same text as the APIKey site-setting name constant declared earlier, so a lookup by
        /// value cannot tell them apart.
        /// </summary>
        public const string APIKey = "APIKey";
        public const string CustomProcessTools = "CustomProcessTools";
        public const string CredentialsSecretNameVars = "CredentialsSecretNameVars";


    }
}
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;
    /// <summary>
    /// Members have no explicit values, so they are numbered 0 to 22 in declaration order, from
    /// Analyze at 0 to UpsertChunkInIndex at 22. Inserting a member shifts every later number
    /// wherever the integer is stored, although DataContract serialization writes the member name.
    /// </summary>
    [DataContract]
    public enum AIRagOperationType
    {
        [EnumMember]
        Analyze,
        [EnumMember]
        GetDocumentObjectModel,
        [EnumMember]
        CreateEmbedding,
        [EnumMember]
        UpdateToIndex,
        [EnumMember]
        RagSearch,
        [EnumMember]
        Delete,
        [EnumMember]
        Search,
        [EnumMember]
        IndexConfiguration,
        [EnumMember]
        AddDocumentGetObjectModel,
        [EnumMember]
        AzureAISearchIndexGetTokenEmbedding,
        [EnumMember]
        AzureDocumentIntelligenceGetResult,
        [EnumMember]
        DeleteDocumentByFilter,
        [EnumMember]
        ExecutePrompt,
        [EnumMember]
        GetAnalyzeResult,
        [EnumMember]
        DeleteChunkFromIndex,
        [EnumMember]
        DeleteDocument,
        [EnumMember]
        ExecuteSearch,
        [EnumMember]
        RagGetAddOrDeleteIndex,
        [EnumMember]
        SearchDocument,
        [EnumMember]
        SearchForDocumentChunksInIndex,
        [EnumMember]
        SearchIndex,
        [EnumMember]
        UpdateDocument,
        /// <summary>
        /// Last member, value 22. The trailing comma lets a new member be appended without editing
        /// this line.
        /// </summary>
        [EnumMember]
        UpsertChunkInIndex,
    }
}
