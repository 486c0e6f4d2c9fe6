/*
 * Holds the fixed element names, attribute names, XPath expressions and literal markup pieces that
 * the wider code uses to read and write its XML documents, plus one helper that picks the decimal
 * separator out of a number string. Every constant is a string, and many are meant to be combined:
 * singular item names pair with plural container names, and the XPath constants repeat the same
 * local names that the element constants hold. Several constants share identical text, and XML
 * names are case-sensitive, so the exact value, not the field name, decides what a lookup finds.
 * The class keeps no state, so no call order matters.
 */
using Agility.Common.Validation;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace DalsaTix.Core.Model
{
    /// <summary>
    /// A static class of public const strings plus one static method. C# copies each const value
    /// into every assembly that uses it at compile time, so a changed value here reaches a caller
    /// only once that caller is rebuilt. The suppression attributes on the class and on single
    /// fields only silence code-analysis rules and have no effect at run time.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Scope = "class", Justification = "No need to document the constants in XmlTags class")]
    [SuppressMessage("Microsoft.Naming", "CA1702:Compound words should be cased correctly", Justification = "need method name as is")]
    public static class XmlTags
    {
        /// <summary>
        /// Fields ending in Attr name attributes rather than elements; an Attr and AttrValue pair
        /// gives an attribute name together with the fixed text written for it, as with dbversion
        /// just below.
        /// </summary>
        public const string ParentProcessMapIdAttr = "parentprocessmapid";
        public const string ParentProcessMapVersionAttr = "parentprocessmapversion";
        /// <summary>
        /// The database version value is fixed text with six decimal places; being a string, it
        /// does not equal "6.0" or "6" under a plain string comparison, so any text compared with
        /// it must have exactly this form.
        /// </summary>
        public const string DBVersionAttr = "dbversion";
        public const string DBVersionAttrValue = "6.000000";
        /// <summary>
        /// These two declare the dt prefix by binding it to the datatypes namespace URN. The same
        /// two texts appear again as DataTypesAttribName and DataTypesAttribValue, so either pair
        /// produces the same declaration, and changing one pair leaves the other with the old text.
        /// Any element that carries the dt:type attribute needs this declaration in scope, or a
        /// namespace-aware parser rejects the unbound prefix.
        /// </summary>
        public const string XmlNSAttr = "xmlns:dt";
        public const string XmlNSAttrValue = "urn:schemas-microsoft-com:datatypes";

        /// <summary>
        /// Unlike most of its neighbours this name starts with capitals; XML names are
        /// case-sensitive, so "FormInfo" and "forminfo" are different elements.
        /// </summary>
        public const string FormInfoTag = "FormInfo";

        /// <summary>
        /// Test case names follow the container and item pattern used throughout the class: a
        /// plural name such as testcases holds repeated singular items such as testcase, and each
        /// item carries child elements such as testcaseid and initdata.
        /// </summary>
        public const string TestCasesTag = "testcases";
        public const string TestCaseTag = "testcase";
        public const string TestCaseIdentityTag = "testcaseidentity";
        public const string TestCaseIdTag = "testcaseid";
        public const string CaseProcessIdTag = "caseprocessid";
        public const string InitDataTag = "initdata";
        /// <summary>
        /// These two use camelCase ("activityConfigurations", "activityConfiguration") while the
        /// names around them are all lowercase; a lookup has to use the exact casing shown here.
        /// </summary>
        public const string ActivityConfigurationsTag = "activityConfigurations";
        public const string ActivityConfigurationTag = "activityConfiguration";
        public const string IterationTag = "iteration";
        public const string ActivitySettingsTag = "activitySettings";
        public const string TestCaseModifiedOnTag = "testcasemodifiedon";
        public const string TestCaseModifiedByTag = "testcasemodifiedby";
        /// <summary>
        /// Script steps repeat the plural and singular pattern, with scriptstepid and
        /// scriptactiondata as the child names of each step.
        /// </summary>
        public const string ScriptStepsTag = "scriptsteps";
        public const string ScriptStepTag = "scriptstep";
        public const string ScriptStepIdTag = "scriptstepid";
        public const string ScriptActionDataTag = "scriptactiondata";

        /// <summary>
        /// Top-level collection names for process maps and server variables; processmaps is also
        /// the first step of SearchProcessProcessMapsTag further down, so renaming it here leaves
        /// that path on the old name.
        /// </summary>
        public const string ProcessMapsTag = "processmaps";
        public const string ServerVariablesListTag = "servervariableslist";

        /// <summary>
        /// Web service names come in two casing families: this lowercase group (webserviceid,
        /// webservicename) and the PascalCase WebServiceInfo group below (WebServiceID,
        /// WebServiceName). They cover the same ideas but are distinct XML names, so code using one
        /// family does not find elements written with the other.
        /// </summary>
        public const string WebServicesTag = "webservices";
        public const string WebServiceActivityTag = "webserviceactivity";
        public const string WebServiceNametag = "webservicename";
        public const string WebServiceDetailsTag = "webservicedetails";
        public const string WebServiceIdTag = "webserviceid";
        /// <summary>
        /// The value is only "url", a generic name; a descendant search on it alone can match any
        /// url element, so the enclosing web service element is what ties it to a web service.
        /// </summary>
        public const string WebServiceUrlTag = "url";
        /// <summary>
        /// "ProxiesPath" is identical to WebServiceInfoProxyPathTag further down and is PascalCase
        /// although the web service names around it are lowercase; either field matches the same
        /// element.
        /// </summary>
        public const string WebServiceProxyDllTag = "ProxiesPath";
        public const string WebServiceProxyDllNametag = "webserviceproxydllname";
        public const string WebServiceSettingXmlTag = "webservicesettingxml";
        public const string CustomHeadersXmlTag = "customheaders";
        public const string CustomHeaderXmlTag = "customheader";
        public const string WebServiceSettingsEntityTag = "WebServiceSettingsEntity ";
        public const string WebServiceInfoTag = "WebServiceInfo";
        public const string WebServiceInfoIdTag = "WebServiceID";
        public const string WebServiceInfoNametag = "WebServiceName";
        public const string WebServiceInfoProxyPathTag = "ProxiesPath";
        /// <summary>
        /// These hold element names for credential fields only; no credential text is kept in this
        /// class.
        /// </summary>
        public const string UserNametag = "UserName";
        public const string PasswordTag = "Password";
        /// <summary>
        /// Two constants differ only in casing, "WCFEnabled" and "WcfEnabled". As XML names they
        /// are different, so a reader that must accept both spellings has to test for each one
        /// separately.
        /// </summary>
        public const string WcfEnabledTag = "WCFEnabled";
        public const string WcfEnabledTag2 = "WcfEnabled";
        /// <summary>
        /// Same situation as the two WCF flags: "EndPointURL" and "EndPointUrl" are two distinct
        /// element names, numbered 1 and 2 only in their field names.
        /// </summary>
        public const string EndPointUrlTag1 = "EndPointURL";
        public const string EndPointUrlTag2 = "EndPointUrl";
        public const string HttpHeadersTag = "HttpHeaders";
        public const string HttpHeaderTag = "HttpHeader";
        /// <summary>
        /// The OAuth server identity uses PascalCase "Id" and "Name", while the oauthserverdetails
        /// group below uses lowercase "id" and "name"; the two groups cannot be read with each
        /// other's constants.
        /// </summary>
        public const string OAuthServerIdentityTag = "OAuthServerIdentity";
        public const string IdTag = "Id";
        public const string OAuthServerNametag = "Name";
        public const string OAuthServersTag = "oauthservers";
        public const string OAuthServerDetailsTag = "oauthserverdetails";
        public const string OAuthServerIdTag = "id";
        public const string OAuthNametag = "name";
        public const string OAuthAccessTokenUrlTag = "accesstokenurl";
        public const string OAuthServerCategoryIdTag = "categoryid";
        public const string OAuthServerSettingsTag = "settings";

        /// <summary>
        /// Header entries reuse the generic "Name" and "Value", texts also held by
        /// OAuthServerNametag, SettingNameTag, SettingValueTag, ValueTag, LookupNametag and others,
        /// so a document-wide search for "Name" finds far more than header names; only the parent
        /// HttpHeader element narrows it.
        /// </summary>
        public const string HttpHeaderNametag = "Name";
        public const string HttpHeaderValueTag = "Value";
        public const string RestfulWebServiceTag = "RestfulWebService";

        /// <summary>
        /// The value is exactly the field name, and the OpenAPI names below are their field names
        /// without the Tag suffix, all in PascalCase.
        /// </summary>
        public const string RemoveExpect100ContinueHeader = "RemoveExpect100ContinueHeader";
        public const string OpenAPIEnabledTag = "OpenAPIEnabled";
        public const string OpenAPIServiceSettingsTag = "OpenAPIServiceSettings";
        public const string DefinitionTypeTag = "DefinitionType";
        public const string MethodNameGenerationModeTag = "MethodNameGenerationMode";

        /// <summary>
        /// Reference entries mix specific names with generic ones: description, lastmodified and
        /// lastmodifieddate are shared with other groups, and ReferenceLastModifiedTag has the same
        /// text as LastModifiedTag in the map data group, so both fields match one element name.
        /// </summary>
        public const string ReferencesTag = "references";
        public const string ReferenceTag = "reference";
        public const string ReferenceIdTag = "referenceid";
        public const string ReferenceTypeTag = "referencetype";
        public const string ReferencePathTag = "referencepath";
        public const string ReferenceDescriptionTag = "description";
        public const string ReferenceLastModifiedTag = "lastmodified";
        public const string ReferenceLastModifiedDateTag = "lastmodifieddate";
        /// <summary>
        /// server_ref contains an underscore, unlike the other reference names; lookups have to use
        /// this exact text.
        /// </summary>
        public const string ReferenceServerRefTag = "server_ref";

        public const string ProcessMapTag = "processmap";

        /// <summary>
        /// An XPath expression, not an element name. The leading // searches from the document root
        /// at any depth, and the // between steps allows any number of levels between processmap,
        /// procdata and associatedcaseid, so an associatedcaseid nested deeper inside procdata is
        /// also selected. Its last step has the same text as AssociatedCaseId further down.
        /// </summary>
        public const string AssociatedCaseDefTag = "//processmap//procdata//associatedcaseid";
        /// <summary>
        /// Two alternative locations for a StaticListId element: the first under
        /// ProcessDataFieldEntity/Field, the second one level deeper under
        /// ProcessDataFieldEntity/List/DataFieldEntity. A caller that needs both must evaluate both
        /// or join them with the XPath union operator. These steps are PascalCase, so they do not
        /// match the lowercase staticlistid held by StaticListIdTag.
        /// </summary>
        public const string StaticListIdPath = "//SPPEntity/DataFieldsEntity/Fields/ProcessDataFieldEntity/Field/StaticListId";
        public const string StaticListIdPath2 = "//SPPEntity/DataFieldsEntity/Fields/ProcessDataFieldEntity/List/DataFieldEntity/StaticListId";

        /// <summary>
        /// This path has no leading slash, so it is evaluated relative to the context node: from a
        /// node whose child is processmap it reaches that map's procdata/mapid. That is a different
        /// location from MapIdXpath (//processmap/mapid), which expects mapid directly under
        /// processmap.
        /// </summary>
        public const string AssociatedMapIdPath = "processmap/procdata/mapid";
        /// <summary>
        /// Business rule names mix specific names (businessruleid, businessrulename) with generic
        /// ones: version, categoryid and processid have the same text as VersionTag, CategoryIdTag
        /// and ProcessIdTag, so they only stand for a business rule field when read inside a
        /// businessrule element.
        /// </summary>
        public const string BusinessRulesTag = "businessrules";
        public const string BusinessRuleTag = "businessrule";
        public const string BusinessRuleIdTag = "businessruleid";
        public const string BusinessRuleVersionTag = "version";
        public const string BusinessRuleCategoryIdTag = "categoryid";
        public const string BusinessRuleNametag = "businessrulename";
        public const string BusinessRuleDescriptionTag = "businessruledescription";
        public const string BusinessRuleModifiedOnTag = "businessrulemodifiedon";
        public const string BusinessRuleModifiedByTag = "businessrulemodifiedby";
        public const string BusinessRuleTypeTag = "businessruletype";
        public const string BusinessRuleProcessIdTag = "processid";
        public const string BusinessRuleDataTag = "businessruledata";

        /// <summary>
        /// Category details mix lowercase names with PascalCase "LastModifiedById" and
        /// "LastModifiedDate"; the latter text is also held by LookupLastModifiedDateTag and
        /// EventDefinitionLastModifiedDateTag, while lowercase "lastmodifieddate" used by other
        /// groups is a different element.
        /// </summary>
        public const string CategoryDetailsListTag = "categorydetailslist";
        public const string CategoryDetailsTag = "categorydetails";
        public const string CategoryIdTag = "categoryid";
        public const string CategoryNametag = "categoryname";
        public const string CategoryDescriptionTag = "description";
        public const string ParentCategoryIdTag = "parentcategoryid";
        public const string WorkingCategoryIdTag = "workingcategoryid";
        public const string CategoryLastModifiedByIdTag = "LastModifiedById";
        public const string CategoryLastModifiedDateTag = "LastModifiedDate";

        /// <summary>
        /// Thread pool settings. The id element is "poolid", the same text as PoolIdTag in the map
        /// settings and BpmnLanePoolIdTag in the lane group, and "name" is shared with many other
        /// groups, so the threadpool parent is what distinguishes them.
        /// </summary>
        public const string ThreadPoolsTag = "threadpools";
        public const string ThreadPoolTag = "threadpool";
        public const string ThreadPoolIdTag = "poolid";
        public const string ThreadPoolNametag = "name";
        public const string ThreadPoolSizeTag = "size";
        public const string ThreadPoolMaxTag = "max";
        public const string ThreadPoolMinTag = "min";
        public const string ThreadPoolUrgencyTag = "urgency";
        public const string ThreadPoolTypeTag = "threadpooltype";

        /// <summary>
        /// The suppression applies only to the constant directly after it and only silences an
        /// analysis rule; the constant's value is unaffected.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "TO DO")]
        public const string SfdlEntityTag = "sfdlentity";
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "The spelling is correct.")]
        public const string FormNameTag = "formname";

        /// <summary>
        /// Map-level data elements kept under procdata. The Search constants near the end repeat
        /// several of these names as relative paths starting with "procdata/", such as
        /// procdata/mapname, so renaming an element here leaves those paths pointing at the old
        /// name.
        /// </summary>
        public const string ProcDataTag = "procdata";
        public const string MapIdTag = "mapid";
        public const string MapNameTag = "mapname";
        public const string MapAuthorTag = "mapauthor";
        public const string MapAuthorIdTag = "mapauthorid";
        public const string MapTrackStoreJvhTag = "maptrackstorejvh";
        public const string HelpTextTag = "helptext";
        public const string LastModifiedTag = "lastmodified";
        public const string AllocationAlgorithmTag = "allocationalgorithm";
        public const string ArrowStyleTag = "arrowstyle";
        public const string ArrowWeightingTag = "arrowweighting";
        /// <summary>
        /// The map's target duration is split into four elements, targetdays, targethours,
        /// targetmins and targetsecs; each has a matching relative path among the SearchTarget
        /// constants further down.
        /// </summary>
        public const string TargetDaysTag = "targetdays";
        public const string TargetHoursTag = "targethours";
        public const string TargetMinsTag = "targetmins";
        public const string TargetSecsTag = "targetsecs";
        public const string PriorityTag = "priority";

        /// <summary>
        /// General map properties; version and description are generic names also used by business
        /// rules, categories, references and document types, so they identify map fields only when
        /// read under procdata.
        /// </summary>
        public const string TransactionalTag = "transactional";
        public const string BackgroundColourTag = "backgroundcolour";
        public const string VersionTag = "version";
        public const string CostTag = "cost";
        public const string CreationDateTag = "creationdate";
        public const string ChangeDateTag = "changedate";
        public const string DescriptionTag = "description";
        public const string CommentsTag = "comments";
        public const string StatusTag = "status";

        /// <summary>
        /// Map behaviour flags; poolid here has the same text as ThreadPoolIdTag, which lets a
        /// map's pool reference and a thread pool's id be matched with one element name.
        /// </summary>
        public const string NewMapTag = "newmap";
        public const string ArchiveFinishedJobsTag = "archivefinishedjobs";
        public const string StraightThroughTag = "straightthrough";
        public const string PoolIdTag = "poolid";

        public const string DynExpFinishTimeVarTag = "dynexpfinishtimevar";
        public const string SendEmailTag = "sendemail";

        /// <summary>
        /// A false flag is written as the text "0", the same text as AutomaticFalseValue; there is
        /// no matching true constant here, though AutomaticTrueValue holds "1". These are strings,
        /// so comparing against them is a text comparison in which "false" or "00" does not match.
        /// </summary>
        public const string BoolFalseValue = "0";

        /// <summary>
        /// Email settings come in text and var pairs, subjecttext with subjectvar and urltext with
        /// urlvar, plus contentvar here and contenttext further down.
        /// </summary>
        public const string EmailToTag = "emailto";
        public const string SubjectTextTag = "subjecttext";
        public const string SubjectVarTag = "subjectvar";
        public const string ContentVarTag = "contentvar";
        public const string UrlTextTag = "urltext";
        public const string UrlVarTag = "urlvar";
        public const string AppendAssocFileTag = "appendassocfile";
        /// <summary>
        /// The element values use the spelling "initialisation" while the field names say
        /// "Initialization"; matching goes by the values, so documents must use the
        /// "initialisation" form.
        /// </summary>
        public const string InitializationVariablesTag = "initialisationvariables";
        public const string InitializationVariableTag = "initialisationvariable";
        public const string VarNameTag = "varname";

        public const string UsedInSkinTag = "used_in_skin";

        /// <summary>
        /// Document container settings. DocumentTypeMetaFieldCountTag holds "metadatafields"; only
        /// that value decides which element is read, whatever the field name suggests about a
        /// count.
        /// </summary>
        public const string HasDocumentContainerTag = "hasdocumentcontainer";
        public const string HasDocumentSetTag = "hasdocumentset";
        public const string DocumentSetTag = "documentset";
        public const string DocumentTypesTag = "documenttypes";
        public const string DocumentRulesTag = "documentrules";
        public const string DocumentTypeMetaFieldCountTag = "metadatafields";
        public const string DocumentRuleTag = "documentrule";
        public const string DocumentRuleCommentTag = "comment";
        public const string DocumentRuleExitIfTrueTag = "exitiftrue";
        public const string DocumentUploadProcessTag = "documentuploadprocessid";
        public const string DocumentDueProcessTag = "documentdueprocessid";
        public const string DocumentDueProcessIntervalTag = "documentdueprocessinterval";

        /// <summary>
        /// The element name is "creationmilliseconds", whatever the field name says about seconds;
        /// the value read is whatever that element holds.
        /// </summary>
        public const string CreationInSecondsTag = "creationmilliseconds";

        /// <summary>
        /// Access control flags, one element each. customiseaccess uses the British spelling and
        /// the job view flag is "jobdetailviewaccess", so the values, not the field names, must be
        /// used for lookups.
        /// </summary>
        public const string MaintenanceAccessTag = "maintenanceaccess";
        public const string ResourceTag = "resource";
        public const string ResourcesTag = "resources";
        public const string ExcludedResourceTag = "excludedresource";
        public const string ResourceTypeTag = "resourcetype";
        public const string ResourceNameTag = "resourcename";
        public const string ResourceIdTag = "resourceid";
        public const string ServerIdTag = "serverid";
        public const string UnavailabilityTag = "unavailability";
        public const string AccessTypeTag = "accesstype";
        public const string CustomAccessTag = "customiseaccess";
        public const string CreationAccessTag = "creationaccess";
        public const string SuspendAccessTag = "suspendaccess";
        public const string TerminateAccessTag = "terminateaccess";
        public const string RestartAccessTag = "restartaccess";
        public const string HoldAccessTag = "holdaccess";
        public const string JobViewAccessTag = "jobdetailviewaccess";
        public const string ScanVrsProfileAccessTag = "scanvrsprofileaccess";
        public const string SeparationProfileAccessTag = "separationprofileaccess";
        public const string UpdateDocumentContainerAccessTag = "updatedocumentcontaineraccess";
        public const string EditBusinessDataAccessTag = "editbusinessdataaccess";
        public const string DefaultUsableResourcesTag = "defaultusableresources";

        /// <summary>
        /// Exception entries; exceptioncode is also the last step of SearchExceptionCodeTag, which
        /// selects only exception codes with one specific text.
        /// </summary>
        public const string ExceptionsTag = "exceptions";
        public const string ExceptionTag = "exception";
        public const string ExceptionCodeTag = "exceptioncode";

        public const string ProcessMapIdTag = "processmapid";
        public const string ProcessMapNameTag = "processmapname";
        public const string ServerOnlyTag = "serveronly";
        public const string StatesTag = "states";

        public const string XmlExpressionListTag = "xmlexpressionlist";

        /// <summary>
        /// UpdatePITag holds "archivetopi", and the validity dates use underscores
        /// ("map_valid_from", "map_valid_to"); all must be matched exactly as written.
        /// </summary>
        public const string UpdatePITag = "archivetopi";
        public const string MapValidFromTag = "map_valid_from";
        public const string MapValidToTag = "map_valid_to";
        public const string CompletionEventMapIdTag = "completioneventmapid";
        public const string CompletionEventMapNametag = "completioneventmapname";
        public const string AssociatedJobsonCaseCompletionTag = "assocjobsoncompletion";
        /// <summary>
        /// Two parallel sets of thresholds: ragstatus with amber, red, black and purple thresholds
        /// at map level, and the activityrag names for activities. The sets use different element
        /// names, so reading one set never picks up the other.
        /// </summary>
        public const string RagStatusTag = "ragstatus";
        public const string AmberThresholdTag = "amberthreshold";
        public const string RedThresholdTag = "redthreshold";
        public const string BlackThresholdTag = "blackthreshold";
        public const string PurpleThresholdTag = "purplethreshold";
        public const string ActivityRagAmberThreshold = "activityragamberthreshold";
        public const string ActivityRagRedThreshold = "activityragredthreshold";
        public const string ActivityRagBlackThreshold = "activityragblackthreshold";
        public const string ActivityRagPurpleThreshold = "activityragpurplethreshold";

        /// <summary>
        /// Resource extensions; entityinstanceid is the only child name listed for them here.
        /// </summary>
        public const string ResourceExtensionListTag = "resourceextensionlist";
        public const string ResourceExtensionTag = "resourceextension";
        public const string EntityInstanceIdTag = "entityinstanceid";

        /// <summary>
        /// Persona names; PersonaCategoryInstanceId holds "personacategoryid", so the element name
        /// has no "instance" in it.
        /// </summary>
        public const string PersonaCollectionTag = "personacollection";
        public const string PersonaTag = "persona";
        public const string PersonaInstanceIdTag = "personainstanceid";
        public const string PersonaNametag = "personaname";
        public const string PersonaDescriptionTag = "personadescription";
        public const string PersonaCategoryInstanceId = "personacategoryid";

        public const string LandingPageDataTag = "landingpagedata";

        /// <summary>
        /// Business data variables use the generic child names id, name and type, which many other
        /// groups share, so they are only unambiguous inside a businessdatavariable element.
        /// </summary>
        public const string BusinessDataVariablesTag = "businessdatavariables";
        public const string BusinessDataVariableTag = "businessdatavariable";
        public const string BusinessDataVariableIdTag = "id";
        public const string BusinessDataVariableNameTag = "name";
        public const string BusinessDataVariableTypeTag = "type";
        public const string XmlDataTag = "xmldata";

        /// <summary>
        /// Each XML expression variable is described by xmlexpression child elements for name,
        /// value, type, return type, namespace and schema settings, with xmlvarname and xmlvarpath
        /// alongside.
        /// </summary>
        public const string XmlExpressionVariableTag = "xmlexpressionvariable";
        public const string XmlExpressionNameTag = "xmlexpressionname";
        public const string XmlVarNameTag = "xmlvarname";
        public const string XmlVarPathTag = "xmlvarpath";
        public const string XmlExpressionValueTag = "xmlexpressionvalue";
        public const string XmlExpressionTypeTag = "xmlexpressiontype";
        public const string XmlExpressionRetTypeTag = "xmlexpressionrettype";
        public const string XmlExpressionNamespaceTag = "xmlexpressionnamespace";
        public const string XmlExpressionUseSchemaTag = "xmlexpressionuseschema";
        public const string XmlExpressionSchemaLocationTag = "xmlexpressionschemalocation";
        public const string XmlExpressionSchemaTextTag = "xmlexpressionschematext";
        public const string XmlActionTag = "xmlaction";
        public const string XmlExpressionIdTag = "xmlexpressionid";
        public const string XmlActionOnTag = "xmlactionon";
        public const string ItemNametag = "itemname";
        public const string ValueTextTag = "valuetext";
        public const string ValueVarIdTag = "valuevarid";

        /// <summary>
        /// Form names: the identity element is "cnjformidentity", and the version element is
        /// "Version" with a capital V, unlike the lowercase "version" used elsewhere; these are
        /// separate XML names.
        /// </summary>
        public const string FormSections = "formsections";
        public const string Form = "form";
        public const string FormIdentity = "cnjformidentity";
        public const string FormId = "id";
        public const string FormName = "name";
        public const string FormVersionTag = "Version";

        /// <summary>
        /// Variable definitions; varvalue and variablevalue are two different elements, as are
        /// vartype, sourcevartype and targetvartype, so each must be looked up by its own constant.
        /// </summary>
        public const string VariablesListTag = "variableslist";
        public const string VariableTag = "variable";
        public const string VarTypeTag = "vartype";
        public const string SourceVarTypeTag = "sourcevartype";
        public const string TargetVarTypeTag = "targetvartype";
        public const string VariableValueTag = "variablevalue";
        public const string VarValueTag = "varvalue";
        public const string DynamicTag = "dynamic";
        public const string IsSecureTag = "issecure";

        /// <summary>
        /// Variable member tables use row, col and coldisplayname, while the compact layout below
        /// uses one- or two-letter names; the two layouts share no element names.
        /// </summary>
        public const string VariableMembersTag = "variablemembers";
        public const string VariableMembersRowTag = "row";
        public const string VariableMembersColTag = "col";
        public const string VariableMembersDisplayNameColTag = "coldisplayname";

        public const string OwnerTag = "owner";
        public const string IsProcessVariableTag = "isprocessvariable";
        public const string VarDisplayNametag = "vardisplayname";
        public const string DerivedExpressionTag = "derivedexpression";
        public const string VarFoundTag = "varfound";

        /// <summary>
        /// Element names of one or two letters. Because they are so short, a descendant search such
        /// as //r can match unrelated elements elsewhere in a document, so lookups stay reliable
        /// only when anchored under their expected parent.
        /// </summary>
        public const string RowSetTag = "rs";
        public const string RowTag = "r";
        public const string ColumnTag = "c";
        public const string TableRowTag = "tr";
        public const string TableColumnTag = "tc";
        public const string TableDimensionTag = "td";
        public const string TableTag = "t";
        public const string DisplayNameTag = "n";

        /// <summary>
        /// Annotation list entries; the positional children of annotations use the generic
        /// xposition, yposition, height and width defined further down.
        /// </summary>
        public const string AnnotationListTag = "annotationlist";
        public const string AnnotationTag = "annotation";
        public const string AnnotationTypeTag = "annotationtype";
        public const string AnnotationDataTag = "annotationdata";
        public const string AnnotationIdTag = "annotationid";

        public const string GroupArtifactListTag = "groupartifactlist";
        public const string GroupArtifactTag = "groupartifact";
        public const string GroupArtifactTypeTag = "groupartifacttype";
        public const string GroupArtifactDataTag = "groupartifactdata";
        public const string GroupArtifactIdTag = "groupartifactid";

        /// <summary>
        /// SearchNodeTag joins NodeListTag and NodeTag into //nodelist/node, selecting node
        /// children of any nodelist anywhere in the document; NodeSearchPathInMapXml further down
        /// narrows this to nodelists directly under processmap.
        /// </summary>
        public const string NodeListTag = "nodelist";
        public const string SearchNodeTag = "//nodelist/node";

        /// <summary>
        /// Relative path: from a processmap context node it reaches procdata/mapid, the same
        /// location AssociatedMapIdPath reaches when started one level higher.
        /// </summary>
        public const string SearchMapIdTag = "procdata/mapid";

        /// <summary>
        /// Node names; nodeid is also the text of StateNodeIdTag, and processid the text of
        /// BusinessRuleProcessIdTag, so these fields are interchangeable for lookups.
        /// </summary>
        public const string NodeTag = "node";
        public const string NodeTypeTag = "nodetype";
        public const string NodeDataTag = "nodedata";
        public const string ProcessIdTag = "processid";
        public const string IsDynamicProcessTag = "isdynamicprocess";
        public const string NodeIdTag = "nodeid";
        public const string IsStartNodeTag = "isstartnode";
        public const string ActivationProbabilityTag = "activationprobability";

        /// <summary>
        /// StateScopeXmlTag and StateScopeTag below both hold "statescope", so either field matches
        /// the same element.
        /// </summary>
        public const string EmbeddedNameTag = "embeddedname";
        public const string StateTag = "state";
        public const string StateScopeXmlTag = "statescope";
        public const string TitlePosNoTag = "titleposno";
        public const string EmbeddedProcCountTag = "embeddedproccount";
        public const string EmbedProcessNametag = "embeddedprocessname";
        public const string EmbeddedProcessNameVariableTag = "embeddedprocessnamevariable";
        public const string EmbeddedProcessIdVariabletag = "embeddedprocessidvariable";

        /// <summary>
        /// optional is a short generic name; it identifies the optional flag only when read inside
        /// the expected dependant element.
        /// </summary>
        public const string DependantsTag = "dependants";
        public const string DependantTag = "dependant";
        public const string OptionalTag = "optional";

        /// <summary>
        /// Origins follow the plural and singular pattern for both states and dependants, with the
        /// single origin name alongside.
        /// </summary>
        public const string OriginTag = "origin";
        public const string StateOriginsTag = "stateorigins";
        public const string StateOriginTag = "stateorigin";
        public const string DependantOriginsTag = "dependantorigins";
        public const string DependantOriginTag = "dependantorigin";

        /// <summary>
        /// Origin and destination node lists; the nodedata/originnodes and
        /// nodedata/destinationnodes paths further down reach these same elements from a node.
        /// </summary>
        public const string IsDependantTag = "isdependant";
        public const string OnlyWhenActiveTag = "onlywhenactive";
        public const string DestinationNodesTag = "destinationnodes";
        public const string DestinationNodeTag = "destinationnode";
        public const string OriginNodesTag = "originnodes";
        public const string OriginNodeTag = "originnode";
        public const string StateScopeTag = "statescope";

        /// <summary>
        /// Optional states; each entry has its own prefixed name, origin id and scope elements,
        /// none shared with the state names above.
        /// </summary>
        public const string OptionalStatesTag = "optionalstates";
        public const string OptionalStateTag = "optionalstate";
        public const string OptionalStateNametag = "optionalstatename";
        public const string OptionalStateOriginIdTag = "optionalstateoriginid";
        public const string OptionalStateOriginIdNametag = "optionalstateoriginidname";
        public const string OptionalStateScopeTag = "optionalstatescope";

        /// <summary>
        /// Long PascalCase element names, unlike the lowercase node names around them, so they must
        /// be matched with this exact casing.
        /// </summary>
        public const string NodeEvaluateScoreWhenActivityAvailableTag = "EvaluateScoreWhenActivityBecomesAvailable";
        public const string NodeEvaluateScoreWhenActivityCompletedTag = "EvaluateScoreWhenActivityIsCompleted";

        /// <summary>
        /// Branching rule names; destinationnodeid and defaultnodeid are distinct from the
        /// destinationnode list elements above.
        /// </summary>
        public const string BranchingRulesTag = "branchingrules";
        public const string DefaultNodeIdTag = "defaultnodeid";
        public const string RuleXorTag = "rulexor";
        public const string RulesTag = "rules";
        public const string RuleTag = "rule";
        public const string DestinationNodeIdTag = "destinationnodeid";
        public const string ConditionTextTag = "conditiontext";

        /// <summary>
        /// Each activity milestone element has a scope partner with the same name plus "scope", for
        /// the plain, pending and done milestones.
        /// </summary>
        public const string ActivityMilestoneTag = "activitymilestone";
        public const string ActivityMilestoneScopeTag = "activitymilestonescope";
        public const string ActivityPendMilestoneTag = "activitypendmilestone";
        public const string ActivityPendMilestoneScopeTag = "activitypendmilestonescope";
        public const string ActivityDoneMilestoneTag = "activitydonemilestone";
        public const string ActivityDoneMilestoneScopeTag = "activitydonemilestonescope";
        public const string ConfigurationSetTag = "configurationset";

        /// <summary>
        /// Node events follow the same pattern: nodependevent and nodedoneevent each have a
        /// matching scope element.
        /// </summary>
        public const string NodePendEventTag = "nodependevent";
        public const string NodePendEventScopeTag = "nodependeventscope";
        public const string NodeDoneEventTag = "nodedoneevent";
        public const string NodeDoneEventScopeTag = "nodedoneeventscope";

        /// <summary>
        /// Precondition parts; VarIdXmlTag holds "varid", the same text as InputOutputVarIdTag and
        /// VarIdTag, so the three fields are interchangeable for lookups, and eventname is shared
        /// with ProcessEventNametag.
        /// </summary>
        public const string PreconditionsListXmlTag = "preconditionslist";
        public const string PreconditionXmlTag = "precondition";
        public const string PreconditionTextTag = "preconditiontext";
        public const string OpenBracketsXmlTag = "openbracket";
        public const string EventNameXmlTag = "eventname";
        public const string EventScopeXmlTag = "eventscope";
        public const string OperatorXmlTag = "operator";
        public const string LiteralValueXmlTag = "literalvalue";
        public const string VarIdXmlTag = "varid";
        public const string CloseBracketsXmlTag = "closebracket";
        public const string LogOperatorXmlTag = "logoperator";

        /// <summary>
        /// These names mix case: "digitalassistantruleId" ends in a capital I, so a lookup of
        /// all-lowercase "digitalassistantruleid" does not match it.
        /// </summary>
        public const string DigitalAssistantRuleData = "digitalassistantruledata";
        public const string DigitalAssistantRuleMappings = "digitalassistantrulemappings";
        public const string DigitalAssistantRuleId = "digitalassistantruleId";
        public const string DigitalAssistantRuleName = "digitalassistantrulename";

        public const string ActivityInputVariables = "activityinputvariables";
        public const string ActivityOutputVariables = "activityoutputvariables";

        public const string MapVirtualFoldersTag = "mapvirtualfolders";
        public const string VirtualFolderStructureTag = "virtualfolderstructure";
        public const string MapVirtualFolderStructureTag = "mapvirtualfolderstructure";

        /// <summary>
        /// Index data field names shorten field to "fld" in the element text, so the values differ
        /// from the field names by more than casing.
        /// </summary>
        public const string IndexDataCollectionTag = "indexdatacollection";
        public const string IndexDataTag = "indexdata";
        public const string IndexDataFieldNametag = "indexdatafldname";
        public const string IndexDataFieldTypeTag = "indexdatafldtype";
        public const string IndexDataFieldDisplayNametag = "indexdataflddisplayname";

        public const string ActivityDataTag = "activitydata";

        /// <summary>
        /// Input and output variables follow the plural and singular pattern; the variable id
        /// inside both is the shared "varid".
        /// </summary>
        public const string InputOutputVariablesTag = "inputoutputvariables";
        public const string InputVariablesTag = "inputvariables";
        public const string InputVariableTag = "inputvariable";
        public const string InputOutputVarIdTag = "varid";
        public const string OutputVariablesTag = "outputvariables";
        public const string OutputVariableTag = "outputvariable";
        public const string VariableScopeTag = "variablescope";
        public const string VariableTypeTag = "variabletype";

        /// <summary>
        /// AllVariableSearchPathInMapXml further down joins processmap with these two names, so
        /// renaming either leaves that path on the old name.
        /// </summary>
        public const string AllVariablesTag = "allvariables";
        public const string DesignTimeVariablesTag = "designtimevariables";
        public const string AllVariableTag = "allvariable";

        public const string DynamicProcessIdVarTag = "dynamicprocessidvar";
        public const string DynamicProcessNameVarTag = "dynamicprocessnamevar";

        public const string IsOverrideProcessTag = "isoverrideprocess";
        public const string DynamicProcessVarIdTag = "dynamicprocessvarid";
        public const string DynamicProcessVarNameTag = "dynamicprocessvarname";

        public const string RequiredResourcesTag = "requiredresources";
        public const string UsableResourcesTag = "usableresources";

        public const string DynamicResourcesDataTag = "dynamicresourcesdata";
        public const string OverwriteUsableResourcesTag = "overwriteusableresources";

        /// <summary>
        /// A third field holding "varid", interchangeable with VarIdXmlTag and InputOutputVarIdTag.
        /// </summary>
        public const string DynamicResourcesVariablesTag = "dynamicresourcesvariables";
        public const string DynamicResourcesVariableTag = "dynamicresourcesvariable";
        public const string VarIdTag = "varid";

        public const string TargetTimeTag = "targettime";

        /// <summary>
        /// Activity timing, cost and assignment settings, each its own lowercase element.
        /// </summary>
        public const string DelayTimeTag = "delaytime";
        public const string PendingDelayDurationTag = "pendingdelayduration";
        public const string NegativeLagTag = "negativelagtime";
        public const string ExpectedCostTag = "expectedcost";
        public const string SecurityLevelTag = "securitylevel";
        public const string SkillLevelTag = "skilllevel";
        public const string UsePreviousUserTag = "useprevioususer";
        public const string TaskTypeTag = "tasktype";
        public const string AutomaticTag = "automatic";
        /// <summary>
        /// Task automation flags are written as "1" and "0" rather than "true" and "false";
        /// AutomaticFalseValue has the same text as BoolFalseValue.
        /// </summary>
        public const string AutomaticTrueValue = "1";
        public const string AutomaticFalseValue = "0";
        public const string TrackStoreJvhTag = "trackstorejvh";
        public const string UseSameAsPreviousTag = "usesameasprevious";
        public const string TaskIdTag = "taskid";
        public const string UseSameAsPreviousTypeTag = "usesameasprevioustype";
        public const string FixedCostTag = "fixedcost";
        public const string TaskNameTag = "taskname";
        public const string CreatedByTag = "createdby";
        public const string PurposeTag = "purpose";
        public const string ScriptTag = "script";
        public const string ActualTimeTag = "actualtime";
        public const string WorkingTimeTag = "workingtime";

        /// <summary>
        /// SettingsXmlTag and ProcessSettingsXmlTag further down both hold "settingsxml", so the
        /// two fields match the same element.
        /// </summary>
        public const string SavedActivityTag = "savedactivity";
        public const string SettingsXmlTag = "settingsxml";

        /// <summary>
        /// The classification group's id and version use the generic "id" and "version", so they
        /// are only specific inside a classificationgroup element.
        /// </summary>
        public const string BarcodeProfileTag = "barcodeprofile";
        public const string ClassificationGroupTag = "classificationgroup";
        public const string ClassificationGroupIdTag = "id";
        public const string ClassificationGroupVersionTag = "version";

        /// <summary>
        /// TableColumnIdentityTag and IgnoredColumnIdTag both hold "tablecolumnidentity", so a
        /// lookup by either field finds the same elements whether the caller is after a variant's
        /// table column or an ignored column.
        /// </summary>
        public const string DocumentTypeVariantTag = "documenttypevariant";
        public const string DocumentTypeActivityVariantTag = "documenttypeactivityvariant";
        public const string VariantFieldTag = "variantfield";
        public const string TableColumnIdentityTag = "tablecolumnidentity";
        public const string IgnoredFieldTag = "ignoredfield";
        public const string IgnoredColumnIdTag = "tablecolumnidentity";

        /// <summary>
        /// Identity children here are mostly the generic "id", "name" and "version"; the doc type
        /// identity differs by using the prefixed doctypeid and doctypeversion.
        /// </summary>
        public const string DocumentTypeVariantIdTag = "id";
        public const string VariantFieldIdTag = "id";
        public const string TableColumnIdentityId2Tag = "id";
        public const string TableColumnIdentityName2Tag = "name";
        public const string DocumentTypeVariantVersionTag = "version";
        public const string DocTypeIdentityIdTag = "doctypeid";
        public const string DocTypeIdentityVersionTag = "doctypeversion";

        public const string ScanVrsProfilesTag = "scanvrsprofiles";
        public const string ScanVrsProfileTag = "scanvrsprofile";

        public const string ActivityRuntimeSettingsTag = "activityruntimesettings";

        /// <summary>
        /// PDF property names are PascalCase, unlike the lowercase activity names around them.
        /// </summary>
        public const string PdfProfileIdTag = "PdfProfileId";
        public const string TitleTag = "Title";
        public const string SubjectTag = "Subject";
        public const string AuthorTag = "Author";
        public const string KeywordsTag = "Keywords";
        public const string ApplicationTag = "Application";
        public const string ProducerTag = "Producer";

        /// <summary>
        /// Element names for document or folder variable ids and types; matching uses the value
        /// text exactly as written here, which differs in spelling from the field names.
        /// </summary>
        public const string InputDocumentOrFolderVariable = "inputdocumetorfoldervarid";
        public const string InputDocumentOrFolderVariableType = "inputdocumetorfoldervartype";
        public const string OutputDocumentOrFolderVariable = "outputdocumetorfoldervarid";
        public const string OutputDocumentOrFolderVariableType = "outputdocumetorfoldervartype";
        public const string ExportSuccessIndicator = "exportsuccessindicator";

        public const string DocumentsNotExported = "documentsnotexported";
        public const string DocumentsNotExportedVariableType = "documentsnotexportedvartype";
        public const string DocumentsExported = "documentsexported";
        public const string DocumentsExportedVariableType = "documentsexportedvartype";
        /// <summary>
        /// Deletion results and the flag that decides job suspension use their own lowercase names;
        /// none of them is shared with other groups.
        /// </summary>
        public const string DocumentOrFolderDeletionSucceeded = "deletionsucceeded";
        public const string DocumentOrFolderDeletionErrorMessage = "deletionerrormessage";
        public const string SuspendJobIfDeletionFails = "suspendjobifdeletionfails";
        public const string SignDocumentsEmailSubject = "signdocemailsubject";
        public const string SignDocumentsEmailBody = "signdocemailbody";

        /// <summary>
        /// .NET activity settings; classname and methodname here are element names, while the
        /// class, method and assembly texts near the end of the class are values.
        /// </summary>
        public const string DotNetActivityTag = "dotnetactivity";
        public const string DotNetActivityAssemblyIdTag = "assemblyid";
        public const string DotNetActivityAssemblyLoadTypeTag = "assemblyloadtype";
        public const string DotNetActivityAssemblyTag = "assemblyname";
        public const string DotNetActivityClassTag = "classname";
        public const string DotNetActivityMethodTag = "methodname";
        public const string DotNetActivityDuplicateMethodNoTag = "duplicatemethodno";
        public const string DotNetActivityNoOfParamsTag = "noofparams";
        public const string DotNetActivityParamsMappingXmlTag = "paramsmappingxmltag";
        /// <summary>
        /// A literal fragment that opens a parameters element and a param element and stops just
        /// after value=" inside the open attribute. The caller must append the value, its closing
        /// quote and the rest of the markup, or the result is not well-formed: appending
        /// 5"/&gt;&lt;/parameters&gt; gives &lt;parameters&gt;&lt;param direction="in"
        /// source="inline" field="" datatype="System.Int32" value="5"/&gt;&lt;/parameters&gt;. The
        /// datatype names the .NET 32-bit integer type.
        /// </summary>
        public const string RulesNodeXmlIdChunk = "<parameters><param direction=\"in\" source=\"inline\" field=\"\" datatype=\"System.Int32\" value=\"";
        public const string DotNetActivityAssemblyDotNetVersionTag = "assemblydotnetversion";

        /// <summary>
        /// Create-job settings; reftype is held by CnjRefTypeTag, and the init parameter names
        /// follow the plural and singular pattern.
        /// </summary>
        public const string TransactionalInfoTag = "transactionalinfo";
        public const string CreateJobInfoTag = "createjobinfo";
        public const string CreateNewJobInfoTag = "createnewjobinfo";
        public const string CnjRefTypeTag = "reftype";
        public const string InitParamsTag = "initparams";
        public const string InitParameterTag = "initparam";
        public const string InitVarIdTag = "initvarid";
        public const string InitVarTypeTag = "initvartype";
        public const string InitVarValueTag = "initvarvalue";
        public const string InitDefaultVarIdTag = "initdefaultvarid";
        /// <summary>
        /// The element name is "inlinevalue", without the init prefix the other init names carry.
        /// </summary>
        public const string InitInlineValueTag = "inlinevalue";
        /// <summary>
        /// Outputs and inputs are plain plural names; each output has id, type and value elements.
        /// </summary>
        public const string OutputsTag = "outputs";
        public const string InputsTag = "inputs";
        public const string OutputTag = "output";
        public const string OutputVarIdTag = "outputvarid";
        public const string OutputVarTypeTag = "outputvartype";
        public const string OutputVarValueTag = "outputvarvalue";

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ToVar", Justification = "Porting as is")]
        public const string OutputSetToVarIdTag = "outputsettovarid";

        /// <summary>
        /// Script settings; assocfile here differs from associatedfile held by AssociatedFileTag.
        /// </summary>
        public const string ScriptProgIdTag = "scriptprogid";
        public const string PreloadScriptTag = "preloadscript";
        public const string AssocFileTag = "assocfile";

        public const string DesignInfoTag = "designinfo";

        public const string SleepInfoTag = "sleepinfo";

        public const string JobOwnerIdInfoTag = "jobowneridinfo";
        public const string JobOwnerVarIdInfoTag = "jobownervaridinfo";

        /// <summary>
        /// Dynamic due date and duration names; DynTargetDurationTag holds "dyntargetdurationvar",
        /// so its element name ends in var.
        /// </summary>
        public const string DynDueDateTag = "dynduedate";
        public const string DynDueDateVarTag = "dynduedatevar";

        public const string DynTargetDurationTag = "dyntargetdurationvar";
        public const string ContentTextTag = "contenttext";

        /// <summary>
        /// dotnet and webservice are also steps of DotNetActivityDetailTag, whose path runs through
        /// activitydata/dotnet to dotnetactivity.
        /// </summary>
        public const string DotNetTag = "dotnet";
        public const string WebServiceTag = "webservice";

        /// <summary>
        /// Activity assignment settings; concuractivityaccess and noofusableresourcesreq shorten
        /// their words in the element text.
        /// </summary>
        public const string ActivityInfoTag = "activityinfo";
        public const string UseAdvWorkflowRulesTag = "useadvworkflowrules";
        public const string SeqActivityAssignmentTag = "seqactivityassignment";
        public const string ConcurrentActivityAccessTag = "concuractivityaccess";
        public const string NoOfUsableResourcesReqTag = "noofusableresourcesreq";
        public const string ExitConditionTag = "exitcondition";
        public const string ExpandGroupsTag = "expandgroups";
        public const string NoOfUsableResourcesReqVarIdTag = "noofusableresourcesreqvarid";

        /// <summary>
        /// Data access query names, each with the das prefix.
        /// </summary>
        public const string DataAccessTag = "dataaccess";
        public const string DasQueryTag = "dasquery";
        public const string DasQueryStringTag = "dasquerystring";
        public const string DasActionTag = "dasaction";

        /// <summary>
        /// Resource info lookup names use the resinfo prefix, while attributename and
        /// attributeparam have none.
        /// </summary>
        public const string GetResourceInfoTag = "getresourceinfo";
        public const string ResourceInfoIdTypeTag = "resinfoidtype";
        public const string ResourceInfoIdParameterTag = "resinfoidparam";
        public const string ResourceInfoIdNametag = "resinfoidname";
        public const string ResourceInfoAttributesTag = "resinfoattributes";
        public const string ResourceInfoAttributeTag = "resinfoattribute";
        public const string AttributeNametag = "attributename";
        public const string AttributeParameterTag = "attributeparam";
        public const string ResourceAttributeNametag = "resattributename";

        /// <summary>
        /// Resource info attribute types; supervisor names shorten it to "sup" in the element text.
        /// </summary>
        public const string ResourceInfoAttributeTypeTag = "resinfoattributetype";
        public const string ResourceInfoAttributeUserIdTag = "resinfoattributeuserid";
        public const string ResourceInfoAttributeEmailTag = "resinfoattributeemail";
        public const string ResourceInfoAttributeSupervisorIdTag = "resinfoattributesupid";
        public const string ResourceInfoAttributeSupervisorNametag = "resinfoattributesupname";
        public const string ResourceInfoAttributeProcessIdTag = "resinfoattributeprocessid";
        public const string ResourceInfoAttributeResInternalIdTag = "resinfoattributeresinternalid";
        public const string ResourceInfoAttributeSupervisorEmailTag = "resinfoattributesupemail";
        public const string ResourceInfoAttributeSupervisorInternalIdTag = "resinfoattributesupinternalid";

        /// <summary>
        /// The data element "casedefcomruntime_data" has an underscore while its sibling
        /// "casedefcomruntime" does not; they are separate names.
        /// </summary>
        public const string CaseDefComRuntimeDataTag = "casedefcomruntime_data";
        public const string CaseDefComRuntimeTag = "casedefcomruntime";
        public const string RuntimeCaseIdTag = "runtimecaseid";
        public const string RuntimeCaseVersionTag = "runtimecaseversion";
        public const string RuntimeCaseFragTag = "runtimecasefrag";
        public const string RuntimeCaseFragVersionTag = "runtimecasefragversion";

        /// <summary>
        /// "runtime_settings" and "runtimesettings" differ only by an underscore and are different
        /// XML names; process_owner_id and score_rule use underscores too.
        /// </summary>
        public const string ProcessRuntimeSettings = "runtime_settings";
        public const string RuntimeSettingsTag = "runtimesettings";
        public const string ProcessOwnerId = "process_owner_id";
        public const string ScoreRule = "score_rule";

        /// <summary>
        /// Business event references mix underscores and plain joins, so each name must be used
        /// exactly as written.
        /// </summary>
        public const string BusinessEventsNodeRefs = "businessevents_noderefs";
        public const string BusinessEventsNodeRef = "businessevents_noderef";
        public const string BusinessEventNodeRefId = "businesseventnoderef_id";
        public const string BusinessEventNodeRefEventId = "businesseventnoderef_eventid";
        public const string BusinessEventNodeRefNodeId = "businesseventnoderef_nodeid";
        public const string BusinessEventStateIdentifier = "businessevent_stateidentifier";
        public const string BusinessEventsRefs = "businessevents_refs";
        public const string BusinessEventTag = "business_event_tag";

        public const string BusinessEventIdTag = "businessevent_id";
        public const string BusinessEventMappedProcessIdTag = "businessevent_mappedprocessid";
        public const string BusinessEventDataIdTag = "businessevent_data_id";
        public const string BusinessEventFormFieldTag = "businessevent_formfield_id";
        public const string BusinessEventVarIdTag = "businessevent_varid";

        /// <summary>
        /// Job variable info names carry the jv prefix.
        /// </summary>
        public const string JobVariableInfoTag = "jobvariableinfo";
        public const string JobVariableCategoryIdTag = "jvcategoryid";
        public const string JobVariableCategoryNametag = "jvcategoryname";
        public const string JobVariableBPMapIdTag = "jvbpmapid";
        public const string JobVariableBPMapNametag = "jvbpmapname";

        public const string BamInfoTag = "baminfo";

        public const string StartMethodTag = "startmethod";
        public const string ClassNamespaceTag = "classnamespace";
        public const string ResetLimitTag = "resetlimit";

        /// <summary>
        /// Timed-out action settings; the suspend reason can come as text or as a variable id.
        /// </summary>
        public const string ActivityTimedOutActionTag = "activitytimedoutaction";
        public const string SuspendReasonTextTag = "suspendreasontext";
        public const string SuspendReasonVarIdTag = "suspendreasonvarid";

        /// <summary>
        /// Process escalation names; the Milestone escalation constants further down hold exactly
        /// the same texts, so an escalation element matches both sets.
        /// </summary>
        public const string BPEscalationsTag = "bpescalations";
        public const string BPEscalationTag = "bpescalation";
        public const string BPEscalationMapIdTag = "bpescalationmapid";
        public const string BPEscalationMapNametag = "bpescalationmapname";
        public const string BPEscalationTimeTag = "bpescalationtime";
        public const string BPEscalationTypeTag = "bpescalationtype";
        public const string BPEscalationToleranceTag = "bpescalationtolerance";
        public const string BPEscalationTriggerIdTag = "bpescalationtriggerid";
        public const string BPEscalationNodeIdTag = "bpescalationnodeid";
        public const string BPEscalationAlertTaskDataTag = "bpescalationalerttaskdata";
        public const string BPEscalationSelfDocTag = "bpescaltionselfdoc";

        /// <summary>
        /// The element is "seqassignorder", shorter than its field name.
        /// </summary>
        public const string ActivitySeqAssignOrderTag = "seqassignorder";

        public const string ExcludedTag = "excluded";

        /// <summary>
        /// Decision data names; trueid and decisionname are also reached by the decisiondata paths
        /// further down, and the case flag's element text is spelled as shown here, not as in its
        /// field name.
        /// </summary>
        public const string DecisionDataTag = "decisiondata";
        public const string DecisionNameTag = "decisionname";
        public const string DecisionTextTag = "decisiontext";
        public const string CaseSensitiveTag = "casesensetive";
        public const string TrueIdTag = "trueid";

        /// <summary>
        /// Design-time layout names; xposition, yposition, height, width and name are reused
        /// verbatim by the annotation, group artifact, attachment, collaboration and pool groups.
        /// </summary>
        public const string DesignTimeTag = "designtimesettings";
        public const string XPositionTag = "xposition";
        public const string YPositionTag = "yposition";
        public const string HeightTag = "height";
        public const string WidthTag = "width";
        public const string InheritColorFromSystemTag = "inheritcolorfromsystem";
        public const string ColourTag = "colour";
        public const string EventTypeTag = "eventtype";
        public const string NameTag = "name";
        public const string TextPositionTag = "textposition";
        public const string ConditionPathDescriptionTag = "conditionpathdescription";
        public const string ResourceNotesTag = "resourcenotes";
        public const string CustomNodeTag = "customnode";
        /// <summary>
        /// IsCustomNode is a separate element from customnode.
        /// </summary>
        public const string IsCustomNode = "iscustomnode";

        public const string AddInRefTag = "addinref";
        public const string AddInNameTag = "addinname";

        /// <summary>
        /// Annotation positions reuse the generic layout names; AnnotationNodeIdTag is "id" and
        /// AnnotationTextTag "text", so the annotations parent is what makes them specific.
        /// </summary>
        public const string AnnotationsTag = "annotations";
        public const string AnnotationXPositionTag = "xposition";
        public const string AnnotationYPositionTag = "yposition";
        public const string AnnotationHeightTag = "height";
        public const string AnnotationWidthTag = "width";
        public const string AnnotationTextTag = "text";
        public const string AnnotationNodeIdTag = "id";

        /// <summary>
        /// Group artifact positions reuse the same generic layout names.
        /// </summary>
        public const string GroupArtifactsTag = "groupartifacts";
        public const string GroupArtifactXPositionTag = "xposition";
        public const string GroupArtifactYPositionTag = "yposition";
        public const string GroupArtifactHeightTag = "height";
        public const string GroupArtifactWidthTag = "width";
        public const string GroupArtifactNameTag = "name";

        public const string ViewGroupsTag = "viewgroups";

        /// <summary>
        /// Attachment positions reuse the generic layout names, with id and docpath for each
        /// attachment.
        /// </summary>
        public const string AttachmentsTag = "attachments";
        public const string AttachmentXPositionTag = "xposition";
        public const string AttachmentYPositionTag = "yposition";
        public const string AttachmentHeightTag = "height";
        public const string AttachmentWidthTag = "width";
        public const string AttachmentNameTag = "name";
        public const string AttachmentIdTag = "id";
        public const string AttachmentDocPathTag = "docpath";
        public const string AttachmentListTag = "attachmentlist";
        public const string AttachmentTag = "attachment";

        /// <summary>
        /// Message flow names are mostly lowercase, but the coordinate names mix case ("originX",
        /// "destinationY"), so those must be matched with the capital letter.
        /// </summary>
        public const string MessageFlowsTag = "messageflows";
        public const string MessageFlowTag = "messageflow";
        public const string MessageFlowNameTag = "name";
        public const string MessageFlowIdTag = "id";
        public const string MessageFlowTextTag = "text";
        public const string MessageFlowPositionTag = "position";
        public const string MessageFlowOriginIdTag = "originid";
        public const string MessageFlowDestinationIdTag = "destinationid";
        public const string MessageFlowOriginXTag = "originX";
        public const string MessageFlowDestinationXTag = "destinationX";
        public const string MessageFlowOriginYTag = "originY";
        public const string MessageFlowDestinationYTag = "destinationY";

        /// <summary>
        /// Pool and lane names; the lane's poolid has the same text as ThreadPoolIdTag and
        /// PoolIdTag.
        /// </summary>
        public const string BpmnPoolsTag = "pools";
        public const string BpmnPoolTag = "pool";
        public const string BpmnPoolNameTag = "name";
        public const string BpmnPoolIdTag = "id";
        public const string BpmnPoolTypeTag = "type";
        public const string BpmnPoolXPositionTag = "xposition";
        public const string BpmnPoolYPositionTag = "yposition";
        public const string BpmnPoolHeightTag = "height";
        public const string BpmnPoolWidthTag = "width";
        public const string BpmnLanesTag = "lanes";
        public const string BpmnLaneTag = "lane";
        public const string BpmnLaneNameTag = "name";
        public const string BpmnLaneIndexTag = "index";
        public const string BpmnLanePoolIdTag = "poolid";


        /// <summary>
        /// Layout and view settings, each its own lowercase element.
        /// </summary>
        public const string LayoutDirectionTag = "layoutdirection";
        public const string LayoutTypeTag = "layouttype";
        public const string ZoomFactorTag = "zoomfactor";
        public const string ViewActivityCostTag = "viewactivitycost";
        public const string ViewActivityDurationTag = "viewactivityduration";
        public const string ViewActivityResourcesTag = "viewactivityresources";
        public const string ViewPoolsTag = "viewpools";

        /// <summary>
        /// Start nodes follow the plural and singular pattern and differ from the isstartnode flag
        /// on a node.
        /// </summary>
        public const string StartNodesTag = "startnodes";
        public const string StartNodeTag = "startnode";

        /// <summary>
        /// Resource details; the element text is used exactly as written even where it differs from
        /// the field name, as with "resenddate" and "mangeriallevel".
        /// </summary>
        public const string ResourceDetailsListTag = "resourcedetailslist";
        public const string ResourceDetailsTag = "resourcedetails";
        public const string AssociatedResourcesTag = "associatedresources";
        public const string ResStartDateTag = "resstartdate";
        public const string ResendDateTag = "resenddate";
        public const string WorkingGroupIdTag = "workinggroupid";
        public const string EmailAddressTag = "emailaddress";
        public const string VarCostPeriodTag = "varcostperiod";
        public const string VarCostRateTag = "varcostrate";
        public const string UserIdTag = "userid";
        public const string EncryptedPasswordTag = "encryptedpassword";
        public const string ManagerialLevelTag = "mangeriallevel";
        public const string WorkAllocationRuleIdTag = "workallocationruleid";
        /// <summary>
        /// "ArrayOf" followed by a type name is the root element name that XmlSerializer writes by
        /// default for an array or list of that type, so this name matches such serialized output
        /// only while the type name stays the same.
        /// </summary>
        public const string ArrayOfWorkAllocationRuleEntityTag = "ArrayOfWorkAllocationRuleEntity";
        public const string InternalTag = "internal";
        public const string AssociatedResourceTag = "associatedresource";
        public const string SecurityKeyTag = "securitykey";
        public const string PersonaIdTag = "personaid";
        public const string PhoneNumberTag = "phonenumber";
        public const string IsLockedOutTag = "islockedout";
        public const string ChangePasswordOnNextLogonTag = "changepasswordonnextlogon";
        public const string LockedOutDateTimeTag = "lockedoutdatetime";

        /// <summary>
        /// Map milestone names end in "tag" inside the element text itself.
        /// </summary>
        public const string MapMilestoneServiceStdTag = "mapmilestonesrvstdtag";
        public const string MapMilestoneScopeTag = "mapmilestonescopetag";
        public const string MapMilestoneTag = "mapmilestonetag";
        public const string DynamicBudget = "dynamicbudget";
        public const string Budget = "budget";

        /// <summary>
        /// Process type names; AssociatedCaseId holds the same text as the last step of
        /// AssociatedCaseDefTag.
        /// </summary>
        public const string ProcessType = "processtype";
        public const string ProcessTypeString = "processtypestring";
        public const string AssociatedCaseId = "associatedcaseid";
        public const string AssociatedCase = "associatedcase";
        public const string LatestCaseVersion = "latestcaseversion";

        /// <summary>
        /// State info names; nodeid is shared with NodeIdTag, and the cnj and bam names each carry
        /// their own prefix.
        /// </summary>
        public const string StateInfoTag = "stateinfo";
        public const string StateNameTag = "statename";
        public const string StatePercentTag = "percent";
        public const string StateActionTag = "action";
        public const string StateNodeIdTag = "nodeid";
        public const string StateCnjTag = "cnjprocessid";
        public const string CnjProcessName = "cnjprocessname";
        public const string StateBamCatIdTag = "bamcatid";
        public const string StateBamEventId = "bameventid";
        public const string StateBamEventIdentifier = "bameventidentifier";
        public const string StateCnjInitParameters = "cnjinitparams";
        public const string StateCnjInitParameterTag = "cnjinitparam";
        public const string StateBamInitParameters = "baminitparams";
        public const string StateBamInitParameter = "baminitparam";
        public const string StateBamVarId = "bamvarid";
        public const string StateBamVarType = "bamvartype";
        public const string StateCnjJobTypeTag = "jobtype";
        public const string StateRestartNodeTag = "restartnodeid";
        public const string StateCnjVarIdTag = "cnjvarid";
        public const string StateVarIdTag = "statevarid";

        /// <summary>
        /// Process notes use the generic "id"; the note text element is "note" and the actioning
        /// resource "actionedresourceid".
        /// </summary>
        public const string ProcessNotesTag = "processnotes";
        public const string ProcessNoteTag = "processnote";
        public const string ProcessNoteIdTag = "id";
        public const string ActionedTag = "actioned";
        public const string ProcessNoteTextTag = "note";
        public const string ActionedByTag = "actionedresourceid";
        public const string ActionedDateTag = "actioneddate";
        public const string ActionedTextTag = "actionedtext";

        /// <summary>
        /// Milestone names; the relative and duration settings each have their own
        /// milestone-prefixed element.
        /// </summary>
        public const string MilestonesTag = "milestones";
        public const string MilestoneTag = "milestone";
        public const string MilestoneNameTag = "milestonename";
        public const string MilestoneTimeNegativeTag = "milestonetimeneg";
        public const string MilestoneDateVarTag = "milestonedatevar";
        public const string MilestoneRelativeInfoTag = "milestonerelativeinfo";
        public const string MilestoneStateTag = "milestonestate";
        public const string MilestoneStateScopeTag = "milestonestatescope";
        public const string MilestoneDurationTypeTag = "milestonedurationtype";
        public const string MilestoneRelativeTimeTag = "milestonerelativetime";
        public const string MilestoneTimeTag = "milestonetime";
        public const string MilestoneRelativeIndTag = "milestonerelativeind";
        public const string MilestoneRelativeScopeTag = "milestonerelativescope";
        public const string MilestoneTypeInStringTag = "milestonetypeinstring";
        public const string TimeOfMilestoneTag = "timeofmilestone";
        /// <summary>
        /// These escalation names repeat the texts of the process escalation group above exactly,
        /// so the two sets are interchangeable for lookups.
        /// </summary>
        public const string MilestoneEscalationsTag = "bpescalations";
        public const string MilestoneEscalationTag = "bpescalation";
        public const string MilestoneEscalationTimeTag = "bpescalationtime";
        public const string MilestoneEscalationMapIdTag = "bpescalationmapid";
        public const string MilestoneEscalationMapNametag = "bpescalationmapname";
        public const string MilestoneEscalationMapTriggerIdTag = "bpescalationtriggerid";
        public const string MilestoneEscalationMapAlertTaskDataTag = "bpescalationalerttaskdata";

        public const string MilestoneUpdateTargetTag = "milestoneupdatetarget";

        /// <summary>
        /// A single flag element name, compatiblewithallcasedefversions.
        /// </summary>
        public const string CompatibleWithAllCaseDefVersionsTag = "compatiblewithallcasedefversions";

        /// <summary>
        /// Collaboration nodes reuse the generic layout names; "Originid" and "Destinationid" start
        /// with a capital letter, so lowercase lookups do not match them.
        /// </summary>
        public const string CollaborationNodeListTag = "collaborationnodelist";
        public const string CollaborationNodeTag = "collaborationnode";
        public const string CollaborationNodeTypeTag = "collaborationnodetype";
        public const string CollaborationNodeDataTag = "collaborationnodedata";
        public const string CollaborationNodesTag = "collaborationnodes";
        public const string CollaborationNodeXPositionTag = "xposition";
        public const string CollaborationNodeYPositionTag = "yposition";
        public const string CollaborationNodeHeightTag = "height";
        public const string CollaborationNodeWidthTag = "width";
        public const string CollaborationNodeNameTag = "name";
        public const string CollaborationNodeIdTag = "id";
        public const string CollaborationNodePoolLaneTag = "poollane";
        public const string CollaborationNodeOriginIdTag = "Originid";
        public const string CollaborationNodeDestinationIdTag = "Destinationid";
        public const string CollaborationNodeOriginsTag = "origins";
        public const string CollaborationNodeDestinationsTag = "destinations";

        /// <summary>
        /// Data groupings are stored under entity names: entitylist, entity, entityid and so on,
        /// whatever the field names say.
        /// </summary>
        public const string DataGroupingsTag = "entitylist";
        public const string DataGroupingTag = "entity";
        public const string DataGroupingIdTag = "entityid";
        public const string DataGroupingNametag = "entityname";
        public const string DataGroupingDescriptionTag = "entitydescription";

        /// <summary>
        /// ProcessEventNametag holds "eventname", the same text as EventNameXmlTag in the
        /// precondition group.
        /// </summary>
        public const string ProcessEventListTag = "processeventlist";
        public const string ProcessEventTag = "processevent";
        public const string ProcessEventNametag = "eventname";
        public const string ProcessEventDescriptionTag = "eventdescription";

        /// <summary>
        /// RoleSecurityTag holds "secuiritylevel", a different element name from the
        /// "securitylevel" of SecurityLevelTag; each must be read with its own constant.
        /// </summary>
        public const string RolesListTag = "roleslist";
        public const string RoleTag = "role";
        public const string RoleNametag = "rolename";
        public const string RoleIdTag = "roleid";
        public const string SupervisorIdTag = "supervisorid";
        public const string EmailIdTag = "emailid";
        public const string SkillLevelMinTag = "skilllevelmin";
        public const string SkillLevelMaxTag = "skilllevelmax";
        public const string RoleTypeTag = "roletype";
        public const string RoleResourceMemberListTag = "roleresourceids";
        public const string RoleMemberTag = "rolemember";
        public const string RoleSecurityTag = "secuiritylevel";

        public const string PrefixVariableTag = "prefixvariable";

        /// <summary>
        /// Design-time checklist names are lowercase, while the runtime checklist names below are
        /// PascalCase ("Checklist", "CheckListItem"), so the two layouts never match each other's
        /// names.
        /// </summary>
        public const string ChecklistDataTag = "checklistdata";
        public const string ChecklistItemsTag = "checklistitems";
        public const string ChecklistItemTag = "checklistitem";
        /// <summary>
        /// ItemIdTag is uppercase "ID", also used as the last step of RuntimeChecklistItemPathTag.
        /// </summary>
        public const string ItemIdTag = "ID";
        public const string DisplayTextTag = "displaytext";
        public const string TemplatesTag = "templates";
        public const string TemplateTag = "template";
        public const string TemplateItemsTag = "templateitems";
        public const string TemplateItemTag = "templateitem";
        public const string TemplateIdTag = "templateid";
        public const string ChecklistItemIdTag = "checklistitemid";
        public const string PositionTag = "position";
        public const string TemplateColumnsTag = "templatecolumns";
        public const string TemplateColumnTag = "templatecolumn";
        public const string ChecklistRecordToPITag = "checklisttemplaterecordtopi";
        public const string ChecklistResponseIdTag = "checklisttemplateresponseid";
        /// <summary>
        /// A relative path with a descendant step: from a context node it finds TemplateID at any
        /// depth below a Checklist child.
        /// </summary>
        public const string ChecklistTemplateIdTag = "Checklist//TemplateID";
        public const string RuntimeChecklistTemplateIdTag = "TemplateID";
        public const string RuntimeChecklistTag = "Checklist";
        public const string RuntimeChecklistDisplayTextTag = "DisplayText";
        public const string RuntimeChecklistItemsTag = "CheckListItems";
        public const string RuntimeChecklistItemTag = "CheckListItem";
        /// <summary>
        /// Joins the runtime checklist names into //Checklist/CheckListItems/CheckListItem/ID; note
        /// the capital L in the CheckList steps, matching RuntimeChecklistItemsTag and
        /// RuntimeChecklistItemTag but not RuntimeChecklistTag.
        /// </summary>
        public const string RuntimeChecklistItemPathTag = "//Checklist/CheckListItems/CheckListItem/ID";
        public const string RuntimeChecklistItemName = "Name";
        public const string RuntimeChecklistTemplateColumnsTag = "TemplateColumns";
        public const string RuntimeChecklistTemplateColumnTag = "TemplateColumn";
        public const string RuntimeChecklistStatusTag = "Status";
        public const string RuntimeChecklistStateTag = "State";
        /// <summary>
        /// ReadOnly and ReadWrite are PascalCase texts, distinct from any lowercase form.
        /// </summary>
        public const string RuntimeChecklistReadOnlyTag = "ReadOnly";
        public const string RuntimeChecklistReadWriteTag = "ReadWrite";
        /// <summary>
        /// Holds the literal "0"; it is a value, since XML names cannot start with a digit.
        /// </summary>
        public const string RuntimeChecklistZeroValueTag = "0";

        /// <summary>
        /// Server groupings are stored under serverentitylist and serverentity names.
        /// </summary>
        public const string ServerGroupingListTag = "serverentitylist";
        public const string ServerGroupingTag = "serverentity";
        public const string ServerVariableTag = "servervariable";

        /// <summary>
        /// A complete empty element, open and close tags of workqueuedefinitionlist with nothing
        /// between; the plain name is held by WorkQueueDefinitionListTag.
        /// </summary>
        public const string WorkQueueDefinitionListsTag = "<workqueuedefinitionlist></workqueuedefinitionlist>";
        public const string WorkQueueDefinitionListTag = "workqueuedefinitionlist";
        /// <summary>
        /// Despite the field name, the last step is the plural "workqueuedefinitions"
        /// (WorkQueueDefinitionsTag), searched with // between processmap, procdata and that
        /// element.
        /// </summary>
        public const string WorkQueueDefinitionTag = "//processmap//procdata//workqueuedefinitions";

        public const string WorkQueueDefinitionsTag = "workqueuedefinitions";
        public const string WorkQueueDefinitionIdTag = "workqueuedefinitionid";
        public const string WorkQueueDefinitionMetadataTag = "workqueuedefinitionmetadata";
        public const string WorkQueueDefinitionCategoryIdTag = "workqueuedefinitioncategoryid";
        public const string WorkQueueDefinitionCategoryNametag = "workqueuedefinitioncategoryname";
        public const string WorkQueueDefinitionCategoryDescriptionTag = "workqueuedefinitioncategorydesc";
        public const string WorkQueueDefinitionNametag = "workqueuedefinitionname";
        /// <summary>
        /// The change date element is the generic "lastmodifieddate", shared with several other
        /// groups.
        /// </summary>
        public const string WorkQueueDefinitionChangeDateTag = "lastmodifieddate";

        /// <summary>
        /// Work queue field names use the wqdeffld abbreviation in the element text.
        /// </summary>
        public const string WorkQueueFieldsListTag = "wqdeffldlist";
        public const string WorkQueueFieldsTag = "wqdefflds";
        public const string WorkQueueFieldPositionTag = "wqdeffldpos";
        public const string WorkQueueFieldNametag = "wqdeffldname";
        public const string WorkQueueFieldDescriptionTag = "wqdefflddesc";
        public const string WorkQueueFieldTypeTag = "wqdeffldtype";
        public const string WorkQueueFieldValueTag = "wqdeffldvalue";
        public const string WorkQueueFieldScopeTag = "wqdeffldscope";

        /// <summary>
        /// The server list is found anywhere in the document as
        /// //serverxmlexpressionlist//xmlexpressionlist, while the process list path is relative,
        /// procdata//xmlexpressionlist, and starts from a processmap context node.
        /// </summary>
        public const string ServerXmlExpressionVariableList = "//serverxmlexpressionlist//xmlexpressionlist";
        public const string ProcessXmlExpressionVariableList = "procdata//xmlexpressionlist";
        public const string ServerXmlExpressionListTag = "serverxmlexpressionlist";

        /// <summary>
        /// Static data list names; staticlistid is lowercase and so differs from the StaticListId
        /// steps in the paths near the top.
        /// </summary>
        public const string StaticDataListTag = "staticdatalist";
        public const string StaticDataTag = "staticdata";
        public const string StaticListIdTag = "staticlistid";

        /// <summary>
        /// Lookup item names are PascalCase, and the item id is uppercase "ID" like ItemIdTag.
        /// </summary>
        public const string LookupItemTag = "ChoiceDataSourceEntity";
        public const string LookupItemIdTag = "ID";
        public const string InputPromptTag = "IsInputPrompt";
        public const string IsDefaultValueTag = "IsDefaultValue";
        public const string DisplayMemberTag = "DisplayMember";
        public const string ValueMemberTag = "ValueMember";
        /// <summary>
        /// Relative paths with descendant steps: each finds its element at any depth below a
        /// StaticDataList child of the context node, so several nested matches are possible.
        /// </summary>
        public const string GetDescriptionTag = "StaticDataList//Description";
        public const string GetDefaultValueTag = "StaticDataList//DefaultValue";
        public const string LanguageStaticDataTag = "LanguageStaticData";
        public const string LanguageTag = "Language";
        public const string DefaultValueTag = "DefaultValue";

        public const string LookupItemsTag = "StaticDataList//Items";
        public const string LookupTag = "StaticDataList";
        public const string LookupLanguagesTag = "StaticDataList//LanguageItems";
        public const string GetHasTranslatedItemsTag = "StaticDataList//HasTranslatedItems";
        public const string ListDataTag = "listdata";

        /// <summary>
        /// Lookup names reuse PascalCase texts such as "Name", "Description" and "LastModifiedDate"
        /// that other groups also use.
        /// </summary>
        public const string LookupCategoryTag = "CategoryID";
        public const string LookupNametag = "Name";
        public const string LookupLastModifiedUserTag = "LastModifiedByUser";
        public const string LookupLastModifiedDateTag = "LastModifiedDate";
        public const string LookupDescriptionTag = "Description";
        public const string HasTranslatedItemsTag = "HasTranslatedItems";
        public const string LookupDataItemsTag = "Items";
        public const string LookupDataLanguageItemsTag = "LanguageItems";

        /// <summary>
        /// Entity definition names; EntityVariableValue, DefinitionID, InstanceID and
        /// IsPreviousValue below are PascalCase, unlike the lowercase entity names.
        /// </summary>
        public const string EntityDefinitionListTag = "entitydefinitionlist";
        public const string EntityDefinitionTag = "entitydefinition";
        public const string EntityDefinitionIdTag = "entitydefinitionid";
        public const string EntityDefinitionAuditLogTag = "entitydefinitionauditlogflag";
        public const string EntityDefinitionDataTag = "entitydata";
        public const string EntityVariableValueTag = "EntityVariableValue";
        public const string DefinitionIdTag = "DefinitionID";
        public const string InstanceIdTag = "InstanceID";
        public const string IsPreviousValueTag = "IsPreviousValue";
        public const string EntityTypeTag = "entitytype";
        public const string EntityDefinitionModifiedOnTag = "entitydefinitionmodifiedon";
        public const string EntityDefinitionModifiedByTag = "entitydefinitionmodifiedby";

        /// <summary>
        /// mapid directly under any processmap element, in contrast with procdata/mapid used by
        /// SearchMapIdTag and AssociatedMapIdPath.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpath", Justification = "ok")]
        public const string MapIdXpath = "//processmap/mapid";

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpath", Justification = "ok")]
        public const string MapVersionXpath = "//processmap/version";

        /// <summary>
        /// Reaches dotnetactivity elements through processmap, nodelist, node, activitydata and
        /// dotnet, with // between each step so any intermediate levels are allowed.
        /// </summary>
        public const string DotNetActivityDetailTag = "//processmap//nodelist//node//activitydata//dotnet//dotnetactivity";

        /// <summary>
        /// Every variable under a variableslist below any processmap, with any nesting between
        /// steps.
        /// </summary>
        public const string ChecklistVariablesTag = "//processmap//variableslist//variable";

        /// <summary>
        /// The method name and the node name constants hold the same text, so either matches the
        /// same value.
        /// </summary>
        public const string SharepointCreateSiteMethodTag = "CreateSharePointSite";
        /// <summary>
        /// A full type name kept as text; type-name lookups by reflection are case-sensitive by
        /// default, so the text must match the compiled type exactly.
        /// </summary>
        public const string RuntimeManagerClassNametag = "Singularity.Spp.RuntimeManager.SPPRuntimeManager";
        /// <summary>
        /// An assembly display name in the standard Name, Version, Culture, PublicKeyToken form; it
        /// names one exact strong-named build, so a differently versioned assembly does not satisfy
        /// it unless binding redirects apply.
        /// </summary>
        public const string RuntimeManagerAssemblyTag = "Singularity.Spp.RuntimeManager, Version=3.6.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948";
        /// <summary>
        /// DuplicateMethodNumber and DuplicateMethodNumberTag hold different digit strings; both
        /// are values, since XML names cannot start with a digit.
        /// </summary>
        public const string DuplicateMethodNumber = "2";
        public const string SharepointCreateSiteNodeTag = "CreateSharePointSite";

        public const string SharepointCreateSite2NodeTag = "CreateSharePointSite2";
        public const string DuplicateMethodNumberTag = "1";

        public const string SharepointGetDocumentMethodTag = "SharePointGetDocument";
        public const string SharepointGetDocumentNodeTag = "SharePointGetDocument2";

        /// <summary>
        /// The namespace part and the type part use different casing of "for"; since type-name
        /// lookups are case-sensitive by default, the text must match the compiled type as written.
        /// </summary>
        public const string ReadyForReviewClassTag = "ReadyForReview.ReadyforReviewNode";
        public const string ReadyForReviewMethodNametag = "ReviewChecklistVariables";

        /// <summary>
        /// Another assembly display name; it identifies one exact build in the same way as
        /// RuntimeManagerAssemblyTag.
        /// </summary>
        public const string ReadyForReviewAssemblyIdTag = "ReadyForReviewNode,Version=1.0.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948";

        public const string PlatformManagerAssemblyIdTag = "SppPlatformManager, Version=2.95.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948";
        public const string PlatformManagerClassNametag = "Singularity.Spp.PlatformManager";

        /// <summary>
        /// Same text as ReadyForReviewMethodNametag; the two fields are interchangeable.
        /// </summary>
        public const string ReadyForReviewMethodName2Tag = "ReviewChecklistVariables";

        /// <summary>
        /// Job property names; EmbeddedProcessesPathInXml and ProcessHistoryPathInXml further down
        /// start from jobproperties and reuse these names.
        /// </summary>
        public const string JobPropertiesTag = "jobproperties";
        public const string JobSummaryTag = "jobsummary";

        public const string PrimaryProcessIdTag = "primaryprocessid";
        public const string JobIdTag = "jobid";
        public const string JobIdsTag = "jobids";
        public const string PrimaryProcessNametag = "primaryprocessname";
        public const string PrimaryProcessVersionTag = "primaryprocessversion";
        public const string CreatorIdTag = "creatorid";
        public const string JobCreatorNametag = "jobcreatorname";
        public const string CreatedDateTag = "createddate";
        public const string JobTimeSpentInSecsTag = "jobtimespentinsecs";
        public const string FinishedDateTag = "finisheddate";
        public const string ExpectedFinishTimeTag = "expectedfinishtime";
        public const string JobStatusTag = "jobstatus";
        /// <summary>
        /// "jobDebugMode" is camelCase while the job names around it are lowercase.
        /// </summary>
        public const string JobDebugModeTag = "jobDebugMode";

        /// <summary>
        /// Process history item names; each history entry is an "item" element, the last step of
        /// ProcessHistoryPathInXml.
        /// </summary>
        public const string ProcessHistoryTag = "processhistory";
        public const string ItemTag = "item";
        public const string NodeNametag = "nodename";
        public const string ProcessNametag = "processname";
        public const string NodeAfterDecisionTag = "nodeidafterdecision";
        public const string OutcomesNodeInfoTag = "outcomesnodeinfo";
        public const string TimeSpentTag = "timespentsecs";
        public const string PerformedTag = "performed";
        public const string ResourceIncludeTag = "perf_res_include";
        public const string SetTimeTag = "settime";
        /// <summary>
        /// The embedded process marker is the two-letter element "ep".
        /// </summary>
        public const string EmbeddedProcessNewTag = "ep";
        public const string SubJobIdTag = "subjobid";
        public const string StartSubJobIdTag = "startedsubjobid";
        public const string ServerLocationTag = "serverlocation";

        /// <summary>
        /// "Unknown" is PascalCase text, distinct from any lowercase "unknown".
        /// </summary>
        public const string UnknownTag = "Unknown";

        /// <summary>
        /// Partial completion uses the generic "count" element.
        /// </summary>
        public const string PartialCompletionListTag = "partialcompletionlist";
        public const string PartialCompletionNodeTag = "partialcompletionnode";
        public const string PartialCompletionCountTag = "count";

        /// <summary>
        /// Live activity names, each its own lowercase element.
        /// </summary>
        public const string LiveActivitiesTag = "liveactivities";
        public const string LiveItemTag = "liveitem";
        public const string DueDateTag = "duedate";
        public const string UseAdvancedWorkflowTag = "useadvancedworkflow";
        public const string SubNodeIdTag = "subnodeid";
        public const string TimeTakenTag = "timetaken";
        public const string PerformingActivityTag = "resourceperformingactivity";
        public const string ExpectedDurationSecondsTag = "expecteddurationinsecs";

        public const string LiveResourcesTag = "liveresources";
        public const string LiveResourceTag = "liveresource";
        public const string LiveResourceNametag = "liveresourcename";

        /// <summary>
        /// Embedded processes follow the plural and singular pattern and are the last two steps of
        /// EmbeddedProcessesPathInXml.
        /// </summary>
        public const string EmbeddedProcessesTag = "embeddedprocesses";
        public const string EmbeddedProcessTag = "embeddedprocess";
        public const string ParentIdentifierTag = "parentidentifier";
        public const string EmbeddedProcessCountTag = "embeddedprocesscount";

        public const string SubJobResourceIdTag = "subjobresourceid";

        /// <summary>
        /// MapControlStartTag and MapControlEndTag are literal markup that wrap content in a
        /// mapcontrolinfo element whose default namespace is x-schema:#mapcontrolschema; elements
        /// written between them without a prefix fall into that namespace. They must be used as a
        /// pair, or the result is not well-formed.
        /// </summary>
        public const string MapControlTag = "mapcontrolinfo";
        public const string MapControlStartTag = "<mapcontrolinfo xmlns=\"x-schema:#mapcontrolschema\">";
        public const string MapControlEndTag = "</mapcontrolinfo>";

        public const string TargetProcessId = "targetprocessid";
        /// <summary>
        /// Literal start and end tags for a name element; text placed between them is not escaped
        /// by these constants, so a name containing &lt; or &amp; has to be escaped first, for
        /// example with the entity constants further down.
        /// </summary>
        public const string NodeNameStartTag = "<name>";
        public const string NodeNameEndTag = "</name>";

        /// <summary>
        /// Alert task names; AlertTaskDetails is PascalCase while its children are lowercase.
        /// </summary>
        public const string AlertTaskDetailsTag = "AlertTaskDetails";
        public const string TaskNameVarIdTag = "tasknamevarid";
        public const string DescriptionVarIdTag = "descriptionvarid";
        public const string DueDateInSecondsTag = "duedateinseconds";
        public const string DueDateVarIdTag = "duedatevarid";
        public const string PriorityVarIdTag = "priorityvarid";
        public const string ResourceVarIdTag = "resourcevarid";
        public const string AssociatedFileTag = "associatedfile";

        /// <summary>
        /// Business calendar names; ResInfoTag and ApplyWorkPatternPathTag further down start from
        /// businesscalendar.
        /// </summary>
        public const string BusinessCalendarTag = "businesscalendar";
        public const string CalendarIdTag = "calendarid";

        /// <summary>
        /// Working and non-working days use short element names, nwd and nwdd, wd and wdd.
        /// </summary>
        public const string NonworkingDaysTag = "nonworkingdays";
        public const string NonworkingDayTag = "nwd";
        public const string NonworkingDayDateTag = "nwdd";

        public const string WorkingDaysTag = "workingdays";
        public const string WorkingDayTag = "wd";
        public const string WorkingDayDateTag = "wdd";

        /// <summary>
        /// Working hours hold two start and end periods, each split into hour and minute elements.
        /// </summary>
        public const string WorkingHoursTag = "workinghours";
        public const string StartTime1HoursTag = "starttime1hours";
        public const string StartTime1MinutesTag = "starttime1mins";
        public const string EndTime1HoursTag = "endtime1hours";
        public const string EndTime1MinutesTag = "endtime1mins";
        public const string StartTime2HoursTag = "starttime2hours";
        public const string StartTime2MinutesTag = "starttime2mins";
        public const string EndTime2HoursTag = "endtime2hours";
        public const string EndTime2MinutesTag = "endtime2mins";

        /// <summary>
        /// Debit and credit entries; the unique id element is "uniqueid" and the duration is in
        /// minutes by its element name, "durationinmins".
        /// </summary>
        public const string DebitsCreditsTag = "debitscredits";
        public const string DebitCreditTag = "debitcredit";
        public const string TimeCategoryIdTag = "timecategoryid";
        public const string TimeCategoryNametag = "timecategoryname";
        public const string DurationInMinutesTag = "durationinmins";
        public const string DebitOrCreditTag = "debitorcredit";
        public const string OnLoanToGroupResourceIdTag = "onloantogroupresourceid";
        public const string OnLoanToGroupResourceNametag = "onloantogroupresourcename";
        public const string DebitCreditUniqueIdTag = "uniqueid";

        /// <summary>
        /// Work pattern names; the pattern name is the generic "name", and the start and end dates
        /// each have a separate "specified" flag element.
        /// </summary>
        public const string WorkPatternTag = "workpattern";
        public const string WorkPatternDayTag = "workpatternday";
        public const string DayOfWeekTag = "dayofweek";
        public const string IsWorkingDayTag = "isworkingday";
        public const string WorkPatternIdTag = "workpatternid";
        public const string WorkPatternNametag = "name";
        public const string WorkPatternUseStartDateTag = "startdatespecified";
        public const string WorkPatternStartDateTag = "startdate";
        public const string WorkPatternUseEndDateTag = "enddatespecified";
        public const string WorkPatternEndDateTag = "enddate";
        public const string WorkPatternIsDefaultTag = "isdefault";
        public const string WorkPatternIsGlobalTag = "isglobal";
        public const string CommentTag = "comment";

        public const string WorkPatternResourceInfoTag = "resourceinfo";

        public const string DummyTag = "dummyTagForPort";

        /// <summary>
        /// Both paths start at any businesscalendar and use // between steps, so resourceinfo or
        /// overrideworkpatterndate nested at any depth below it are selected.
        /// </summary>
        public const string ResInfoTag = "//businesscalendar//resourceinfo";
        public const string ApplyWorkPatternTag = "applyworkpattern";
        public const string OverrideDateTag = "overrideworkpatterndate";
        public const string ApplyWorkPatternPathTag = "//businesscalendar//applyworkpattern//overrideworkpatterndate";


        /// <summary>
        /// An attribute name and the text written for it, "True" with a capital T; like dt:type
        /// below, the sing prefix must be declared in scope for a namespace-aware parser to accept
        /// the attribute.
        /// </summary>
        public const string DefinedEmptyElementAttribField = "sing:nullable";
        public const string DefinedEmptyElementAttribValue = "True";
        /// <summary>
        /// dt:type with value "string" depends on an xmlns:dt declaration, which this class defines
        /// twice (XmlNSAttr and DataTypesAttribName); VariantTypeAttribField is an unprefixed
        /// attribute name.
        /// </summary>
        public const string DefinedTypeAttribField = "dt:type";
        public const string DefinedStringTypeAttribValue = "string";
        public const string VariantTypeAttribField = "varianttype";
        /// <summary>
        /// xmlns with no prefix sets the default namespace for the element that carries it and its
        /// unprefixed descendants.
        /// </summary>
        public const string SchemaAttribName = "xmlns";
        public const string DataTypesAttribName = "xmlns:dt";
        public const string DataTypesAttribValue = "urn:schemas-microsoft-com:datatypes";
        /// <summary>
        /// A complete XML declaration stating version 1.0 and UTF-8. It may only appear at the very
        /// start of a document, and the bytes that follow must really be UTF-8, or parsers that
        /// trust the declaration misread non-ASCII text.
        /// </summary>
        public const string XmlRoot = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
        /// <summary>
        /// The pieces of that declaration: "xml" is its target name and version="1.0" its first
        /// pseudo-attribute.
        /// </summary>
        public const string Xml = "xml";
        public const string XmlVersion = "version=\"1.0\"";

        /// <summary>
        /// Pieces for building markup by concatenation; AttribEndValue carries a trailing space
        /// that separates one attribute from the next. For example StartXml + "item" + " id" +
        /// AttribStartValue + "7" + AttribEndValue + EndXml gives &lt;item id="7" /&gt;, and ending
        /// with EndXmlTag instead leaves the tag open for content.
        /// </summary>
        public const string StartXml = "<";
        public const string EndXml = "/>";
        public const string EndXmlTag = ">";
        public const string AttribStartValue = "=\"";
        public const string AttribEndValue = "\" ";
        /// <summary>
        /// Joined with BusinessCalendarSchemaName, "x-schema:" gives
        /// "x-schema:#businesscalendarschema", the same form used by MapControlStartTag;
        /// InSchemaEndValue is a suffix, so "calendar" + InSchemaEndValue gives
        /// "calendar_in_schema.xml".
        /// </summary>
        public const string SchemaAttribValue = "x-schema:";
        public const string InSchemaEndValue = "_in_schema.xml";

        /// <summary>
        /// Both definitions start and end with a space, so they can be dropped between attributes
        /// of a start tag without adding spaces; they bind the xsd and xsi prefixes to the W3C XML
        /// Schema and XML Schema instance namespaces.
        /// </summary>
        public const string BusinessCalendarSchemaName = "#businesscalendarschema";
        public const string CalendarSchemaDefinition = " xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" ";
        public const string CalendarInstanceDefinition = " xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" ";
        /// <summary>
        /// xsi:type resolves only where the xsi prefix is bound, as CalendarInstanceDefinition
        /// does; without that declaration a namespace-aware parser rejects the attribute.
        /// </summary>
        public const string AttributeType = "xsi:type";
        /// <summary>
        /// Closes an element named Root with a capital R; XML end tags must match their start tags
        /// exactly, so the opening tag must use the same casing, and the lowercase "root" of
        /// RootTag is a different name.
        /// </summary>
        public const string BusinessCalendarEndRoot = "</Root>";

        /// <summary>
        /// Dummy node and status level names; the five status levels are numbered in their element
        /// text.
        /// </summary>
        public const string DummyStartNodeDataTag = "dummystartnodedata";
        public const string DummyEndNodeDataTag = "dummyendnodedata";
        public const string DummySlaStatusLevelTag = "dummyslastatuslevel";
        public const string DummySlaStatusLevel1Tag = "dummyslastatus1";
        public const string DummySlaStatusLevel2Tag = "dummyslastatus2";
        public const string DummySlaStatusLevel3Tag = "dummyslastatus3";
        public const string DummySlaStatusLevel4Tag = "dummyslastatus4";
        public const string DummySlaStatusLevel5Tag = "dummyslastatus5";
        /// <summary>
        /// Unlike the names above, this text ends in a colon, which is not allowed at the end of a
        /// namespace-qualified name, so it is text rather than an element name.
        /// </summary>
        public const string DummySlaStatusLevelName = "Threshold:";

        /// <summary>
        /// Three stylesheet file names, given without any directory, so where they are found
        /// depends on the caller.
        /// </summary>
        public const string ProcessMapXslName = "map.xsl";
        public const string ProcessMapBasicXslName = "mapBasic.xsl";
        public const string ProcessMapAdvXslName = "mapAdv.xsl";

        /// <summary>
        /// Self-documentation settings; the element texts differ from the field names, for example
        /// "saveformat" and "documentationmode".
        /// </summary>
        public const string SelfDocConfigTag = "config";
        public const string SelfDocMapDataTag = "mapdata";
        public const string SelfDocImagePathTag = "imgpath";
        public const string SelfDocSaveDataTag = "saveformat";
        public const string SelfDocAssociateDataTag = "associatedata";
        public const string SelfDocModeTag = "documentationmode";
        public const string CultureDateFormatTag = "culturedateformat";
        public const string CultureTimeFormatTag = "culturetimeformat";

        /// <summary>
        /// The XML entity references for &amp;, &lt; and &gt;. When escaping text, &amp; must be
        /// replaced first: escaping "a&lt;b" gives "a&amp;lt;b", and replacing &amp; afterwards
        /// would turn it into "a&amp;amp;lt;b".
        /// </summary>
        public const string SelfDocAmpXml = "&amp;";
        public const string SelfDocLessThanXml = "&lt;";
        public const string SelfDocGreaterThanXml = "&gt;";

        /// <summary>
        /// Capture names; the value and type names are PascalCase, while captureenabled and
        /// iscaptureprocess are lowercase.
        /// </summary>
        public const string CaptureDocumentVarValueTag = "DocumentVariableValue";
        public const string CaptureFolderVarValueTag = "FolderVariableValue";
        public const string CaptureDocumentTypeTag = "DocumentType";
        public const string CaptureFolderTypeTag = "FolderType";
        public const string CaptureInstanceIdTag = "InstanceId";
        public const string CaptureEnabledTag = "captureenabled";
        public const string IsCaptureProcessTag = "iscaptureprocess";

        public const string PrimaryDocumentCounterTag = "primarydocumentcounter";

        /// <summary>
        /// Reporting tags use the generic "id" and "name", shared with many groups.
        /// </summary>
        public const string ReportingTagIdTag = "id";

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "NameTag", Justification = "Required")]
        public const string ReportingTagNameTag = "name";
        public const string ReportingTagTag = "reportingtag";
        public const string ReportingTagCollectionTag = "reportingtagcollection";
        public const string ReportingTagsTag = "reportingtags";

        /// <summary>
        /// Primary document counter children are again the generic "id" and "name".
        /// </summary>
        public const string PrimaryDocumentCounterIdTag = "id";
        public const string PrimaryDocumentCounterNametag = "name";
        public const string CaptureProfilesListTag = "captureprofileslist";
        public const string CaptureProfilesTag = "captureprofilesettings";

        public const string ScanCaptureProfilesTag = "scancaptureprofiles";

        public const string SeparationCaptureProfileTag = "separationcaptureprofile";

        /// <summary>
        /// Classification detail names; each detail element name ends in "details", while the lists
        /// end in "list".
        /// </summary>
        public const string ClassificationGroupListTag = "classificationgrouplist";
        public const string ClassificationGroupDetailsTag = "classificationgroupdetails";
        public const string DocumentTypeVariantDetailsTag = "documenttypevariantdetails";
        public const string DocumentTypeActivityVariantDetailsTag = "documenttypeactivityvariantdetails";
        public const string VariantFieldDetailsTag = "variantfielddetails";
        public const string TableColumnIdentityDetailsTag = "tablecolumnidentitydetails";
        public const string IgnoredFieldDetailsTag = "ignoredfielddetails";

        /// <summary>
        /// Ignored fields and columns each have their own list element.
        /// </summary>
        public const string IgnoredFieldsListTag = "ignoredfieldslist";
        public const string IgnoredColumnsListTag = "ignoredcolumnslist";

        public const string DocumentGroupListTag = "documentgrouplist";
        public const string DocumentGroupTag = "documentgroup";

        /// <summary>
        /// Folder type names reuse generic texts such as "version", "name", "status", "dataxml" and
        /// "categoryid".
        /// </summary>
        public const string FolderTypeListTag = "foldertypelist";
        public const string FolderTypeTag = "foldertype";
        public const string FolderTypeIdTag = "foldertypeid";
        public const string FolderTypeVersionTag = "version";
        public const string FolderTypeNametag = "name";
        public const string FolderTypeStatusTag = "status";
        public const string FolderTypeDataXmlTag = "dataxml";
        public const string FolderTypeCategoryIdTag = "categoryid";
        public const string FolderTypeLastModifiedDateTag = "lastmodifieddate";
        public const string FolderTypeLastModifiedUserTag = "lastmodifieduser";

        public const string ProcessSettingsXmlTag = "settingsxml";

        /// <summary>
        /// Classification group children reuse generic names; the online learning flag is the
        /// exception with its own long element name.
        /// </summary>
        public const string ClassificationGroupNametag = "name";
        public const string ClassificationGroupStatusTag = "status";
        public const string ClassificationGroupIsSharedTag = "isshared";
        public const string ClassificationGroupCategoryIdTag = "categoryid";
        public const string ClassificationGroupLastModifiedDateTag = "lastmodifieddate";
        public const string ClassificationGroupLastModifiedUserTag = "lastmodifieduser";
        public const string ClassificationGroupDescriptionTag = "description";
        public const string ClassificationOnlineLearningEnabledTag = "classificationonlinelearningenabled";

        /// <summary>
        /// Activity variant identity names use the doctypevariant prefix, while the plain activity
        /// variant names below use the generic "id" and "name".
        /// </summary>
        public const string DocumentTypeActivityVariantId2Tag = "doctypevariantid";
        public const string DocumentTypeActivityVariantVersion2Tag = "doctypevariantversion";
        public const string DocumentTypeActivityVariantName2Tag = "doctypevariantname";

        public const string DocumentTypeActivityVariantIdTag = "id";
        public const string DocumentTypeActivityVariantNametag = "name";
        public const string DocumentTypeVariantDescriptionTag = "description";

        public const string DocumentTypeVariantNametag = "name";

        public const string VariantFieldNametag = "name";

        public const string DocTypeIdentityNametag = "doctypename";

        /// <summary>
        /// The variant's valid-from date is "validfrom", without underscores, unlike
        /// map_valid_from.
        /// </summary>
        public const string DocumentTypeVariantValidFromTag = "validfrom";

        public const string DocumentTypeVariantLastModifiedDateTag = "lastmodifieddate";
        public const string DocumentTypeVariantLastModifiedUserTag = "lastmodifieduser";

        /// <summary>
        /// Document group names mix the prefixed documentgroupid and rootdocumenttype names with
        /// generic texts such as "version", "status" and "isshared".
        /// </summary>
        public const string DocumentGroupIdTag = "documentgroupid";
        public const string DocumentGroupVersionTag = "version";
        public const string DocumentGroupNametag = "name";
        public const string DocumentGroupStatusTag = "status";
        public const string DocumentGroupIsSharedTag = "isshared";
        public const string DocumentGroupCategoryIdTag = "categoryid";
        public const string DocumentGroupRootDocumentTypeIdTag = "rootdocumenttypeid";
        public const string DocumentGroupRootDocumentTypeNametag = "rootdocumenttypename";
        public const string DocumentGroupRootDocumentTypeVersionTag = "rootdocumenttypeversion";
        public const string DocumentGroupLastModifiedDateTag = "lastmodifieddate";
        public const string DocumentGroupLastModifiedUserTag = "lastmodifieduser";
        public const string DocumentGroupLockedByUserTag = "lockedbyuser";
        public const string DocumentGroupLockedByModuleTag = "lockedbymodule";
        public const string DocumentGroupDescriptionTag = "description";
        /// <summary>
        /// Online learning settings, each with its own element name.
        /// </summary>
        public const string OnlineLearningSettingsTag = "onlinelearningsettings";
        public const string DocumentGroupIsOnlineLearningEnabledTag = "isonlinelearningenabled";
        public const string OnlineLearningMaxNewSamplesTag = "onlinelearningmaxnewsamples";
        public const string IsAutomaticOnlineLearningEnabledTag = "isautomaticonlinelearningenabled";
        public const string OnlineLearningFolderIdTag = "onlinelearningfolderid";
        public const string UsedLicenseFeaturesTag = "usedlicensefeatures";

        /// <summary>
        /// License identities use the generic "id" and "name".
        /// </summary>
        public const string LicenseIdentityListTag = "licenseidentitylist";
        public const string LicenseIdentityTag = "licenseidentity";
        public const string LicenseIdentityIdTag = "id";
        public const string LicenseIdentityNameTag = "name";

        /// <summary>
        /// List names for document types, variants, fields and table column identities all end in
        /// "list".
        /// </summary>
        public const string DocumentTypeListTag = "documenttypelist";
        public const string DocumentTypeVariantListTag = "documenttypevariantlist";
        public const string DocumentTypeActivityVariantListTag = "documenttypeactivityvariantlist";
        public const string VariantFieldListTag = "variantfieldlist";
        public const string TableColumnIdentityListTag = "tablecolumnidentitylist";
        /// <summary>
        /// Literal start and end tags for tablecolumnidentitylist; content placed between them is
        /// inserted as is, and the two must be used as a pair to stay well-formed.
        /// </summary>
        public const string TableColumnIdentityListStartTag = "<tablecolumnidentitylist>";
        public const string TableColumnIdentityListEndTag = "</tablecolumnidentitylist>";

        public const string ResourceAccessTokensTag = "resourceaccesstokens";

        /// <summary>
        /// Fuzzy database names; the credentials hold plain "username" and "password" element
        /// names, and searchtext and replacetext are held by fields whose names mark them as
        /// attributes.
        /// </summary>
        public const string FuzzyDatabasesTag = "fuzzydatabaselist";
        public const string ResourceAccessTag = "resourceaccess";
        public const string ResourcePermissionTypeTag = "resourcepermissiontype";
        public const string FuzzyDatabaseTag = "fuzzydatabase";
        public const string FuzzyDatabaseCredentialsTag = "credentials";
        public const string FuzzyDatabaseUserNametag = "username";
        public const string FuzzyDatabasePasswordTag = "password";

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Databasename", Justification = "Required")]
        public const string FuzzyDatabasenameTag = "name";
        public const string FuzzyDatabaseDisplayNametag = "displayname";
        public const string FuzzyDatabaseHostTag = "host";
        public const string FuzzyDatabasePortTag = "port";
        public const string FuzzyDatabaseModeTag = "mode";
        public const string FuzzyDatabaseSubstitutionPairsTag = "substitutionpairs";
        public const string FuzzyDatabaseSubstitutionPairTag = "substitutionpair";
        public const string FuzzyDatabaseIsFilterableTag = "isfilterable";
        public const string FuzzyDatabaseNotSearchableTag = "notsearchable";
        public const string FuzzyDatabaseSearchTextAttribute = "searchtext";
        public const string FuzzyDatabaseReplaceTextAttribute = "replacetext";
        public const string FuzzyDatabaseTypeTag = "databasetype";
        public const string FuzzyDatabaseFieldTag = "fuzzydatabasefield";
        /// <summary>
        /// Results display names; the display name element is "displayname", the same text as
        /// FuzzyDatabaseDisplayNametag, so either field matches it.
        /// </summary>
        public const string FuzzyDatabaseResultsDisplayTag = "fuzzydatabaseresultsdisplay";

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "Fieldname", Justification = "Required")]
        public const string FuzzyDatabaseFieldnameTag = "name";

        public const string FuzzyDatabaseResultsDisplayDisplayTag = "display";

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "NameTag", Justification = "Required")]
        public const string FuzzyDatabaseResultsDisplayNameTag = "displayname";
        public const string FuzzyDatabaseResultsDisplayWidthModeTag = "widthmode";
        public const string FuzzyDatabaseResultsDisplayPercentageWidthTag = "percentagewidth";
        public const string FuzzyDatabaseResultsDisplayFixedWidthTag = "fixedwidth";
        public const string FuzzyDatabaseResultsDisplayPositionTag = "position";
        public const string FuzzyDatabaseFieldHiddenTag = "hidden";
        public const string FuzzyDatabaseFieldListTag = "fuzzydatabasefieldlist";
        /// <summary>
        /// Character settings for fuzzy databases, each its own lowercase element.
        /// </summary>
        public const string FuzzyDatabaseDelimiterCharacters = "delimitercharacters";
        public const string FuzzyDatabaseRemovedCharacters = "removedcharacters";

        /// <summary>
        /// Document type names reuse "version", "name", "dataxml" and "status".
        /// </summary>
        public const string DocumentTypeTag = "documenttype";
        public const string DocumentTypeIdTag = "documenttypeid";
        public const string DocumentTypeVersionTag = "version";
        public const string DocumentTypeNametag = "name";
        public const string DocumentTypeDataXmlTag = "dataxml";
        public const string DocumentTypeStatusTag = "status";

        /// <summary>
        /// Event, alert and target definition names are PascalCase; "Function" is held by both
        /// AlertDefinitionFunctionTag and TargetDefinitionFunctionTag, and "Id" and "Description"
        /// by several groups.
        /// </summary>
        public const string ExportEventsAndTargetsTag = "ExportTargetsAndEvents";
        public const string EventDefinitionTag = "EventDefinition";
        public const string EventDefinitionCategoryIdTag = "CategoryId";
        public const string EventDefinitionIdTag = "Id";
        public const string EventDataTag = "Data";
        public const string EventDefinitionDataTag = "EventDefinitionData";
        public const string EventDefinitionNametag = "Name";
        public const string EventDefinitionDescriptionTag = "Description";
        public const string EventDefinitionIsUsedByTargetTag = "IsUsedByTarget";
        public const string EventDefinitionLastModifiedByTag = "LastModifiedBy";
        public const string EventDefinitionLastModifiedByIdTag = "LastModifiedById";
        public const string EventDefinitionLastModifiedDateTag = "LastModifiedDate";
        public const string AlertDefinitionDataTag = "AlertDefinitionData";
        public const string AlertDefinitionEventIdTag = "EventId";
        public const string AlertDefinitionFrequencyTag = "Frequency";
        public const string AlertDefinitionGeneratedSqlTag = "GeneratedSql";
        public const string AlertDefinitionFunctionTag = "Function";
        public const string AlertDefinitionAlertConditionTag = "AlertCondition";
        public const string AlertDefinitionAlertValueTag = "AlertValue";
        public const string AlertDefinitionCreateNewJobTag = "CreateNewJob";
        public const string AlertDefinitionProcessIdTag = "ProcessId";
        public const string CriteriaTag = "Criteria";
        public const string TargetDefinitionCriteriaTag = "TargetDefinitionCriteria";
        public const string TargetDefinitionDataIdTag = "DataId";
        public const string TargetDefinitionFunctionTag = "Function";
        public const string TargetDefinitionOperatorTag = "Operator";
        public const string TargetDefinitionTag = "TargetDefinition";
        public const string TargetDefinitionConditionTag = "TargetCondition";
        public const string TargetDefinitionValueTag = "TargetValue";
        public const string TargetDefinitionFieldIdTag = "FieldId";
        /// <summary>
        /// Generic PascalCase "Type" and "Value"; "Value" is also the text of HttpHeaderValueTag
        /// and SettingValueTag.
        /// </summary>
        public const string TypeTag = "Type";
        public const string ValueTag = "Value";

        /// <summary>
        /// SkinId and SkinIdOldTag differ only in casing ("SkinId", "SkinID"), so a reader that
        /// accepts both must test each one.
        /// </summary>
        public const string SkinTag = "Skin";
        public const string SkinIdTag = "SkinId";

        public const string SkinNametag = "SkinName";
        public const string SkinVersionTag = "Version";
        public const string SkinEntityTag = "SkinEntity";
        public const string SkinIdOldTag = "SkinID";
        public const string FormTypeTag = "FormType";

        /// <summary>
        /// Relative paths evaluated from a processmap context node, each reaching one element under
        /// its procdata child, for example procdata/mapname for the map name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "NameTag", Justification = "This needs to be as a single term")]
        public const string SearchMapNameTag = "procdata/mapname";
        public const string SearchMapAuthorTag = "procdata/mapauthor";
        public const string SearchMapAuthorIdTag = "procdata/mapauthorid";
        public const string SearchLastModifiedTag = "procdata/lastmodified";
        public const string SearchCategoryId = "procdata/categoryid";
        public const string SearchMapVersionTag = "procdata/version";
        public const string SearchMapDescription = "procdata/description";

        public const string SearchMapCost = "procdata/cost";
        public const string SearchTargetDaysTag = "procdata/targetdays";
        public const string SearchTargetHoursTag = "procdata/targethours";
        public const string SearchTargetMinutesTag = "procdata/targetmins";
        public const string SearchTargetSecondsTag = "procdata/targetsecs";
        public const string SearchCreationDateTag = "procdata/creationdate";
        public const string SearchChangeDateTag = "procdata/changedate";
        /// <summary>
        /// Selects exceptioncode elements under //processmap/procdata/exceptions/exception whose
        /// text node equals one fixed code exactly; text() compares the raw text, so surrounding
        /// whitespace inside the element makes the match fail.
        /// </summary>
        public const string SearchExceptionCodeTag = "//processmap/procdata/exceptions/exception/exceptioncode[text()='EVT0005']";

        /// <summary>
        /// Selects every processmap that is a direct child of a processmaps element; the relative
        /// Search paths can then be evaluated from each selected processmap.
        /// </summary>
        public const string SearchProcessProcessMapsTag = "//processmaps/processmap";

        /// <summary>
        /// Relative paths evaluated from a context node that has an activitydata or decisiondata
        /// child; SearchCreateNewSubJobTag goes two levels down to createnewjobinfo/cnjprocessid.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "NameTag", Justification = "this is valid")]
        public const string SearchTaskNameTag = "activitydata/taskname";
        public const string SearchCreateNewSubJobTag = "activitydata/createnewjobinfo/cnjprocessid";
        public const string SearchDecisionTrueIdTag = "decisiondata/trueid";
        public const string SearchDecisionNametag = "decisiondata/decisionname";
        public const string SearchTaskTypeTag = "activitydata/tasktype";
        /// <summary>
        /// Relative paths into a node's nodedata child, reusing the node names nodeid, nodetype,
        /// originnodes, destinationnodes and isstartnode.
        /// </summary>
        public const string SearchNodeIdTag = "nodedata/nodeid";
        public const string SearchNodeTypeTag = "nodedata/nodetype";
        public const string SearchNodeOriginsTag = "nodedata/originnodes";
        public const string SearchNodeDestinations = "nodedata/destinationnodes";
        public const string SearchIsStartTag = "nodedata/isstartnode";

        /// <summary>
        /// ".resx" includes its leading dot, so it is appended directly to a base name; "Resource_"
        /// and "_" carry their underscores themselves.
        /// </summary>
        public const string ResourceFileExtension = ".resx";
        public const string ResourceFileExtensionUnderscore = "Resource_";
        public const string Underscore = "_";

        /// <summary>
        /// "END" is uppercase, so it does not equal "end" or "End" under a text comparison.
        /// </summary>
        public const string EndNodeName = "END";
        public const string SearchEmbeddedName = "nodedata/embeddedname";
        public const string SearchNodeDataDesignTimeSettings = "nodedata/designtimesettings";

        /// <summary>
        /// The XPath form is "//" followed by the list name, so the two constants must change
        /// together; list and entry names are camelCase.
        /// </summary>
        public const string ADResourceListXmlTag = "adResourceList";
        public const string ADResourceListXmlXPathTag = "//adResourceList";
        public const string AdEntryXmlTag = "adResource";
        public const string AdsPathXmlTag = "adspath";
        public const string AdsNameXmlTag = "name";
        public const string AdsResourceIdXmlTag = "resourceid";
        public const string AdTypeXmlTag = "adtype";
        public const string AdDeletedXmlTag = "deleted";
        public const string AdErrorXmlTag = "error";
        public const string AdEmailXmlTag = "email";

        /// <summary>
        /// "ROOT" is uppercase and "Nodes" and "Name" PascalCase; Name is held by a field whose
        /// name marks it as an attribute.
        /// </summary>
        public const string VirtualFolderNodesTag = "Nodes";
        public const string VirtualFolderNameAttribute = "Name";
        public const string VirtualFolderRoot = "ROOT";

        /// <summary>
        /// Error detail names are generic ("error", "code", "description", "type"), so they are
        /// only specific under the error element.
        /// </summary>
        public const string CrmErrorNodeTag = "error";
        public const string CrmDetailNodeTag = "detail";
        public const string CrmCodeNodeTag = "code";
        public const string CrmDescriptionNodeTag = "description";
        public const string CrmTypeNodeTag = "type";

        /// <summary>
        /// Project names; lockedbymodule and lastmodifieduser have the same text as the document
        /// group fields.
        /// </summary>
        public const string ProjectListTag = "projectlist";
        public const string ProjectTag = "project";
        public const string ProjectIdTag = "projectid";
        public const string LastModifiedProjectFileTag = "lastmodifiedprojectfile";
        public const string LastModifiedProjectFolderTag = "lastmodifiedprojectfolder";
        public const string LastModifiedUserTag = "lastmodifieduser";
        public const string ProjectTypeTag = "projecttype";
        public const string IsSeparationEnabledTag = "isseparationenabled";
        public const string LockedByModuleTag = "lockedbymodule";
        public const string IsSimpleProjectTag = "issimpleproject";
        public const string TrainingSetPathTag = "trainingsetpath";
        public const string QuickClassificationBaseDocTypeIdTag = "quickclassificationbasedoctypeid";

        public const string GenerativeAIClassificationType = "generativeaiclassificationtype";

        /// <summary>
        /// Both paths start at any CEBPM_Settings element; the escalation path extends the first by
        /// one step whose name equals ReportingEscalationSettingsTag.
        /// </summary>
        public const string ReportingSettingsPathTag = "//CEBPM_Settings/Common_Settings/ReportingSettings";

        public const string ReportingEscalationPathTag = "//CEBPM_Settings/Common_Settings/ReportingSettings/ReportingEscalationSettings";

        /// <summary>
        /// Staging and Dwh are PascalCase element names; the attribute name connectionString is
        /// camelCase.
        /// </summary>
        public const string StagingTag = "Staging";
        public const string ConnectionStringAttribute = "connectionString";
        public const string StagingConnectionStringAttributeValue = "staging connection string";
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Dwh", Justification = "this is okay")]
        public const string DwhConnectionStringAttributeValue = "dwh connection string";
        public const string DwhTag = "Dwh";
        /// <summary>
        /// Reporting setting names are PascalCase; the units appear only in the names, as Sec in
        /// DatabaseCmdTimeoutSec, and DisableReporting holds "Disabled".
        /// </summary>
        public const string RunDailyFromTag = "RunDailyFrom";
        public const string RunDailyToTag = "RunDailyTo";
        public const string PurgeIntervalTag = "PurgeInterval";
        public const string DocumentRetentionTag = "DocumentRetentionTime";
        public const string MessageRetentionTag = "MessageRetentionTime";
        public const string SendDataToTargetServer = "SendDataToTargetServer";
        public const string DisableReporting = "Disabled";
        public const string DatabaseCmdTimeoutSec = "DatabaseCmdTimeoutSec";
        public const string WSABatchSize = "WSABatchSize";
        public const string MaxMQ2StagingIterationsNum = "MaxMQ2StagingIterationsNum";
        public const string DropIndexesOnMq2Staging = "DropIndexesOnMq2Staging";
        public const string ETLBatchSize = "ETLBatchSize";

        public const string ReportingEscalationSettingsTag = "ReportingEscalationSettings";
        public const string MaxSingleIncreaseTag = "MaxSingleIncrease";
        public const string ConsecutiveIncreasesTag = "ConsecutiveIncreases";
        public const string EscalationProcessTag = "EscalationProcess";

        //Field Formatters
        public const string FieldFormattersListTag = "fieldformatterslist";
        /// <summary>
        /// Field formatters reuse generic names, "id", "name", "categoryid", "lastmodifieddate",
        /// "lastmodifieduser" and "dataxml", with "formattertype" as the only specific child.
        /// </summary>
        public const string FieldFormatterTag = "fieldformatter";
        public const string FieldFormatterIdTag = "id";
        public const string FieldFormatterNametag = "name";
        public const string FieldFormatterCategoryIdTag = "categoryid";
        public const string FieldFormatterLastModifiedDateTag = "lastmodifieddate";
        public const string FieldFormatterLastModifiedUserTag = "lastmodifieduser";
        public const string FieldFormatterTypeTag = "formattertype";
        public const string FieldFormatterDataXmlTag = "dataxml";

        //Global Field Validators
        public const string GlobalFieldValidatorsListTag = "globalfieldvalidatorslist";
        /// <summary>
        /// Global field validators use the same generic children as the formatters, with
        /// "validatortype" as the only specific one.
        /// </summary>
        public const string GlobalFieldValidatorTag = "globalfieldvalidator";
        public const string GlobalFieldValidatorIdTag = "id";
        public const string GlobalFieldValidatorNametag = "name";
        public const string GlobalFieldValidatorCategoryIdTag = "categoryid";
        public const string GlobalFieldValidatorLastModifiedDateTag = "lastmodifieddate";
        public const string GlobalFieldValidatorLastModifiedUserTag = "lastmodifieduser";
        public const string GlobalFieldValidatorTypeTag = "validatortype";
        public const string GlobalFieldValidatorDataXmlTag = "dataxml";

        // DotNetAssembly references
        public const string AssociatedDotNetReferencesTag = "associateddotnetreferences";
        /// <summary>
        /// The reference entry is the singular of the list name.
        /// </summary>
        public const string AssociatedDotNetReferenceTag = "associateddotnetreference";

        //repository connection string
        public const string RepositoryConnectionStringPathTag = "//CEBPM_Settings/Common_Settings/DataLayerConfiguration";

        public const string DesignTimeTypeTag = "designtimetype";

        /// <summary>
        /// NodeSearchPathInMapXml is narrower than SearchNodeTag: it selects only nodes of a
        /// nodelist directly under processmap. The job paths select embedded processes and history
        /// items under jobproperties.
        /// </summary>
        public const string NodeSearchPathInMapXml = "//processmap/nodelist/node";
        public const string AllVariableSearchPathInMapXml = "//processmap/allvariables/allvariable";
        public const string EmbeddedProcessesPathInXml = "//jobproperties/embeddedprocesses/embeddedprocess";
        public const string ProcessHistoryPathInXml = "//jobproperties/processhistory/item";

        /// <summary>
        /// A composite format string: string.Format(NodeXML, "&lt;nodeid&gt;3&lt;/nodeid&gt;")
        /// gives "&lt;node&gt;&lt;nodeid&gt;3&lt;/nodeid&gt;&lt;/node&gt;". The argument is
        /// inserted unescaped, so it must already be well-formed markup, and text containing &lt;
        /// or &amp; must be escaped before it is passed.
        /// </summary>
        public const string NodeXML = "<node>{0}</node>";

        /// <summary>
        /// Document process rule names; "documenttypeid", "description" and "name" are shared with
        /// other groups.
        /// </summary>
        public const string DocumentProcessRuleCollectionTag = "documentprocessrulecollection";
        public const string DocumentProcessRuleTag = "documentprocessrule";
        public const string DocumentProcessRuleDocumentTypeIdTag = "documenttypeid";
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "NameTag", Justification = "this is valid")]
        public const string DocumentProcessRuleDocumentNameTag = "documenttypename";
        public const string DocumentProcessRuleDescriptionTag = "description";
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "NameTag", Justification = "this is valid")]
        public const string DocumentProcessRuleNameTag = "name";
        public const string RestrictedDocumentTag = "restricteddocument";
        public const string DocumentProcessRuleDateRequiredVarIdTag = "daterequiredvarid";
        public const string DocumentProcessRuleDateRequiredMilestoneIdTag = "daterequiredmilestone";
        public const string DocumentProcessRuleDataTag = "ruledata";

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "NameTag", Justification = "this is valid")]
        public const string PreconditionDocumentTypeNameTag = "documenttypename";
        public const string PreconditionDocumentTypeScopeXmlTag = "documenttypescope";

        /// <summary>
        /// Package import and export names are PascalCase.
        /// </summary>
        public const string SpaPackageImportExportDataTag = "SpaPackageImportExportData";
        public const string SpaPackageTag = "SpaPackage";
        public const string ImagesInfoTag = "ImagesInfo";
        public const string ImageAssetsFromStoreTag = "ImageAssetsFromStore";

        /// <summary>
        /// Selects the categoryid of each resourcedetails under any resourcedetailslist, joining
        /// ResourceDetailsListTag, ResourceDetailsTag and CategoryIdTag.
        /// </summary>
        public const string ResourceCategoryPath = "//resourcedetailslist/resourcedetails/categoryid";

        // Export Connector
        public const string SuspendJobOnErrorXmlTag = "suspendJobOnError";
        /// <summary>
        /// Export connector names are camelCase, unlike most of the class; the settings, order,
        /// property and value children are generic lowercase names.
        /// </summary>
        public const string ErrorCodeXmlTag = "errorCode";
        public const string ErrorMessageXmlTag = "errorMessage";
        public const string ExportConnectorDocTypeMappingTag = "exportConnectorDocTypeMapping";
        public const string ExportConnectorDocTypeMappingListTag = "exportConnectorDocTypeMappingList";
        public const string ExportConnectorMappingTag = "exportConnectorMapping";
        public const string ExportConnectorMappingListTag = "exportConnectorMappingList";
        public const string ExportConnectorMappingSettingsTag = "settings";
        public const string ExportConnectorMappingOrderTag = "order";
        public const string ExportConnectorIdentityTag = "exportConnectorIdentity";
        public const string ExportConnectorIdentityIdTag = "id";
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "NameTag", Justification = "this is valid")]
        public const string ExportConnectorIdentityNameTag = "name";
        public const string ExportConnectorIdentityLastModifiedDateTag = "lastModifiedDate";
        public const string ExportConnectorProcessMappingTag = "exportConnectorProcessMapping";
        public const string ExportConnectorProcessMappingListTag = "exportConnectorProcessMappingList";
        public const string ConnectorDeploymentPropertyTag = "connectorDeploymentProperty";
        public const string ConnectorDeploymentPropertyListTag = "connectorDeploymentPropertyList";
        public const string ConnectorIdTag = "connectorId";
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "NameTag", Justification = "this is valid")]
        public const string ConnectorNameTag = "connectorName";
        public const string ConnectorTypeTag = "connectorType";
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "NameTag", Justification = "this is valid")]
        public const string PropertyNameTag = "property";
        public const string PropertyValueTag = "value";
        public const string PropertyOverrideTag = "override";
        /// <summary>
        /// "encrypted" and "encrypted2" are separate elements, each read with its own constant.
        /// </summary>
        public const string PropertyEncryptedTag = "encrypted";
        public const string PropertyEncrypted2Tag = "encrypted2";
        /// <summary>
        /// Process and document type identities use the generic "id", "version" and "name".
        /// </summary>
        public const string ProcessIdentityTag = "processIdentity";
        public const string ProcessIdentityIdTag = "id";
        public const string ProcessIdentityVersionTag = "version";
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "NameTag", Justification = "this is valid")]
        public const string ProcessIdentityNameTag = "name";
        public const string DocumentTypeIdentityTag = "documentTypeIdentity";
        public const string DocumentTypeIdentityIdTag = "id";
        public const string DocumentTypeIdentityVersionTag = "version";
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "NameTag", Justification = "this is valid")]
        public const string DocumentTypeIdentityNameTag = "name";

        //Config Set Export
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "NameTag", Justification = "this is valid")]
        public const string SettingNameTag = "Name";
        /// <summary>
        /// The config set path uses // between every step, so ConfigSetGroup elements at any depth
        /// below Groups below ConfigSetFile are selected.
        /// </summary>
        public const string SettingValueTag = "Value";
        public const string ConfigSetGroupPathTag = "//ConfigSetFile//Groups//ConfigSetGroup";
        public const string IndexTag = "Index";

        /// <summary>
        /// Tag names; the tag name element is the generic "name" and the id the generic "id".
        /// </summary>
        public const string TaggedItemsTag = "taggeditems";
        public const string TaggedItemTag = "taggeditem";
        public const string TagsTag = "tags";
        public const string TagIdentityTag = "tagidentity";
        public const string TagNametag = "name";
        public const string TagItemIdentityTag = "itemidentity";
        public const string TagIdTag = "id";
        public const string TagItemTypeTag = "itemtype";

        /// <summary>
        /// Holds exactly the same path as RepositoryConnectionStringPathTag, so the two fields
        /// select the same DataLayerConfiguration element.
        /// </summary>
        public const string DataLayerPathTag = "//CEBPM_Settings/Common_Settings/DataLayerConfiguration";
        public const string BlobStorageTag = "BlobStorage";
        public const string AccountConnectionStringTag = "AccountConnectionString";

        /// <summary>
        /// Retry settings carry their units only in the names, milliseconds for DeltaBackoffMs and
        /// seconds for MaxExecutionTimeSec.
        /// </summary>
        public const string RetryPolicyTag = "RetryPolicy";
        public const string MaxRetryAttempts = "MaxRetryAttempts";
        public const string DeltaBackoffMs = "DeltaBackoffMs";
        public const string MaxExecutionTimeSec = "MaxExecutionTimeSec";

        /// <summary>
        /// Storage setting names are PascalCase; the id is the generic "Id".
        /// </summary>
        public const string ContainerTag = "ContainerName";
        public const string AccessKeyTag = "AccessKey";
        public const string SecretKeyTag = "SecretKey";
        public const string BucketTag = "BucketName";
        public const string StorageIdTag = "Id";
        public const string RegionTag = "Region";
        public const string AuthenticationTypeTag = "AuthenticationType";

        /// <summary>
        /// Lowercase "root" here differs from "Root" closed by BusinessCalendarEndRoot.
        /// </summary>
        public const string RootTag = "root";
        public const string RootPathTag = "RootPath";
        public const string EnabledTag = "Enabled";
        public const string BinarySizeThresholdKbTag = "BinarySizeThresholdKb";
        public const string FileStreamFileGroupTag = "FileStreamFileGroup";
        
        /// <summary>
        /// The blob storage path extends the capture configuration path with the texts of
        /// BlobStorageConfigurationTag and BlobStorageTag, so renaming either element leaves this
        /// path on the old names.
        /// </summary>
        public const string DatacenterCaptureConfigurationTag = "//root/CaptureConfiguration";
        public const string DatacenterBlobStoragePath = "//root/CaptureConfiguration/BlobStorageConfiguration/BlobStorage";

        public const string CaptureConfigurationTag = "CaptureConfiguration";
        public const string BlobStorageConfigurationTag = "BlobStorageConfiguration";
        public const string TelemetryDataOptOut = "TelemetryDataOptOut";
        public const string TraceLoggingOutput = "TraceLoggingOutput";

        // Notification center
        public const string LogonNotification = "LogonNotification";
        /// <summary>
        /// "Description" is PascalCase and also held by several other fields.
        /// </summary>
        public const string Description = "Description";
        public const string DisplayNotification = "DisplayForAllTenants";

        //AutoUpgrade
        public const string AutoUpgradeConfiguration = "AutoUpgradeConfiguration";
        /// <summary>
        /// Auto upgrade setting names, each PascalCase.
        /// </summary>
        public const string SetupPath = "SetupPath";
        public const string IsSecuredConnection = "IsSecuredConnection";
        public const string IsSilentUpgrade = "IsSilentUpgrade";
        public const string TenantHistorySettingsPlaceholderTag = "TenantHistorySettingsPlaceholder";
        public const string TenantHistorySettingsTag = "TenantHistorySettings";
        
        /// <summary>
        /// Data model names; "version" and "categoryid" are generic.
        /// </summary>
        public const string ProcessDataModelsTag = "processdatamodels";
        public const string DataModelsTag = "datamodels";
        public const string DataModelTag = "datamodel";
        public const string DataModelIdTag = "datamodelid";
        public const string DataModelVersionTag = "version";
        public const string DataModelCategoryIdTag = "categoryid";
        public const string DataModelNametag = "datamodelname";
        public const string DataModelModifiedOnTag = "datamodelmodifiedon";
        public const string DataModelModifiedByTag = "datamodelmodifiedby";
        public const string DataModelDataTag = "datamodeldataxml";
        public const string DataModelOwnerIdTag = "datamodelownerid";
        
        /// <summary>
        /// AdditionalEnvironmentsPath selects each TenantEnvironment anywhere in the document; the
        /// relative paths after it are evaluated from such a node, for example
        /// EnvironmentIdentity/Name reaches its name.
        /// </summary>
        public const string AdditionalEnvironmentsPath = "//TenantData/AdditionalEnvironments/TenantEnvironment";
        public const string TenantEnvironmentNamePath = "EnvironmentIdentity/Name";
        public const string TenantStatusPath = "Status";
        public const string TenantSeparateDatabasePath = "SeparateDatabase";
        public const string TenantUpgradeStatusPath = "UpgradeStatus";
        public const string AssociatedDeploymentNamePath = "AssociatedDeploymentName";
        /// <summary>
        /// Custom service names; "version" and "categoryid" are generic, the rest carry the
        /// customservice prefix.
        /// </summary>
        public const string CustomServiceOwnerTag ="customserviceowner";
        public const string CustomServiceGroupTag ="customservicegroup";
        public const string CustomServiceGroupIdentityTag ="customservicegroupidentity";
        public const string CustomServiceGroupIdTag = "customservicegroupid";
        public const string CustomServiceGroupNametag = "customservicegroupname";
        public const string CustomServicesTag ="customservices";
        public const string CustomServiceTag ="customservice";
        public const string CustomServiceIdTag ="customserviceid";
        public const string CustomServiceVersionTag ="version";
        public const string CustomServiceCategoryIdTag ="categoryid";
        public const string CustomServiceNametag ="customservicename";
        public const string CustomServiceModifiedOnTag ="customservicemodifiedon";
        public const string CustomServiceModifiedByTag ="customservicemodifiedby";
        public const string CustomServiceDataTag ="customservicedata";
        public const string CustomServicesGroupsTag = "customservicegroups";
        public const string CustomServiceGroupsModifiedOnTag ="customservicegroupsmodifiedon";
        /// <summary>
        /// The element text is used exactly as written here, whatever the field name's spelling.
        /// </summary>
        public const string CustomServiceGroupsDesignTimeTypeTag ="customservicegroupsdeisgntimetype";
        public const string CustomServiceGroupsModifiedByTag ="customservicegroupsmodifiedby";
        public const string ServiceProfileRefreshInSecondsTag = "ServiceProfileRefreshInSeconds";

        /// <summary>
        /// Returns the last character in number that is not a digit, as a one-character string, or
        /// "." when every character is a digit or the string is empty. Position and count are not
        /// checked: "1,234.56" meets ',' then '.' and returns ".", while "1.234,56" returns ",".
        /// Signs, exponents and spaces count as well, so "-5" returns "-", "1e5" returns "e" and
        /// "2.5 " returns " ".
        /// </summary>
        public static string GetDecimalSeparator(string number)
        {
            // The argument is handed to the validator under the name "Number" before any character
            // is read; the loop below needs a non-null string.
            ArgumentValidator.ValidateForNotNull("Number", number);

            // Stays empty only if the loop meets no non-digit, which the check after the loop
            // turns into ".".
            var separator = string.Empty;

            // take the last non-digit character as the separator between the whole and decimal portion of number
            foreach (var ch in number)
                if (!char.IsDigit(ch))
                {
                    // Overwritten on every non-digit, so the last one wins. char.IsDigit accepts
                    // any Unicode decimal digit, not just 0 to 9, so digits from other scripts are
                    // skipped like ASCII ones; converting a char gives a one-character string, and
                    // the invariant culture keeps that independent of the current culture.
                    separator = Convert.ToString(ch, CultureInfo.InvariantCulture);
                }

            // no separator found, default to period
            if (string.IsNullOrEmpty(separator))
                separator = ".";

            // The result is never empty: it is either the last non-digit character or ".".
            return separator;
        }
    }
}
