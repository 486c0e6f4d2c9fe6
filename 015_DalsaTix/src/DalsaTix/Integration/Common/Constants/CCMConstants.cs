/*
 * Holds compile-time string constants that name configuration parameters and XML elements. Because
 * they are const fields, C# copies each value into every assembly that references it at compile
 * time, so an edited value only takes effect after those assemblies are rebuilt. Several constants
 * share a value, so code comparing values cannot tell those constants apart.
 */
namespace DalsaTix.Integration.Common.Constants
{
    public static class CCMConstants
    {
        public const string PackActivityConfigurationParameter = "packActivityConfiguration";
        public const string CCMProjectXmlTag = "Project";
        public const string CCMDocumentsConfigurationXmlTag = "DocumentsConfiguration";
        public const string CCMPackTargetProcessXmlTag = "TargetProcess";
        public const string CCMPackFolderIdXmlTag = "FolderId";
        public const string NameXmlTag = "Name";
        public const string DistributeActivityConfigurationParameter = "distributeActivityConfiguration";
        public const string ComposeActivityConfigurationParameter = "activityConfiguration";
        public const string DataBackboneXml = "DataBackboneXml";
        public const string ReturnParameters = "ReturnParameter";
        public const string DocumentTemplate = "DocumentTemplate";
        public const string DocumentPackTemplate = "DocumentPackTemplate";
        public const string TrackingId = "TrackingId";
        public const string Template = "Template";
        public const string StorePackage = "StorePackage";
        public const string TemplateType = "TemplateType";
        public const string ImportSlotDocuments = "ImportSlotDocuments";
        public const string MappedDocument = "MappedDocument";
        public const string SlotName = "SlotName";
        public const string IsRequired = "IsRequired";
        public const string DistributionType = "DistributionType";
        public const string SignDocDistributionSettings = "SignDocDistributionSettings";
        public const string OutputManagementConfiguration = "OutputManagementConfiguration";
        public const string ImportRequestReference = "ImportRequestReference";
        public const string ImportCorrespondenceReference = "ImportCorrespondenceReference";
        public const string Recipients = "Recipients";
        public const string PackageId = "PackageId";
        /// <summary>
        /// Holds only the opening of an element, with no closing bracket, so a substring search for
        /// it matches that element's start whatever attributes follow.
        /// </summary>
        public const string DataBackboneVariableTag = "<CCMDataBackboneVariable";
        /// <summary>
        /// Has the same value as NameXmlTag, but the two are separate constants, so editing one
        /// leaves the other unchanged.
        /// </summary>
        public const string TemplateName = "Name";
        public const string CCMDefaultNamespacePrefix = "CCMDefaultNamespace";
        /// <summary>
        /// Has the same value as ComposeActivityConfigurationParameter, not
        /// PackActivityConfigurationParameter.
        /// </summary>
        public const string PackActivityConfigurationParameterFor75 = "activityConfiguration";
    }
}
