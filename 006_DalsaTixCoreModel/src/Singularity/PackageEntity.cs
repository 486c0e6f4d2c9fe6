using System;

namespace Singularity
{
    /// <summary>
    /// The content of a legacy (pre-designer) solution package, as its package XML carries it:
    /// navigation, web services, security tokens and roles, forms, static data lists, entities and
    /// business rules, each with the flag that says whether the package includes it.
    /// </summary>
    [Serializable]
    public class PackageEntity
    {
        public bool IncludeNavigation { get; set; }
        public NavigationItem[] Navigation { get; set; }
        public bool IncludeWebServices { get; set; }
        public WebServiceInfo[] WebServices { get; set; }
        public SolutionTokensInfo SolutionTokensInfo { get; set; }
        public bool IncludeSecurityRoles { get; set; }
        public SecurityRolesInfo SecurityRolesInfo { get; set; }
        public FormInfo[] Forms { get; set; }
        public bool IncludeStaticDataLists { get; set; }
        public Spp.StaticDataList[] StaticLists { get; set; }
        public bool IncludeEntities { get; set; }
        public Spp.SPPEntityDefinition[] Entities { get; set; }
        public bool IncludeBusinessRuleParameters { get; set; }
        public string BusinessRuleParameters { get; set; }
        public bool IncludeBusinessRules { get; set; }
        public Spp.BusinessRuleEntity[] BusinessRules { get; set; }
    }

    /// <summary>A navigation menu of a legacy package; its tree is held as SPPForm XML.</summary>
    [Serializable]
    public class NavigationItem
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public int NavControlID { get; set; }
        public DateTime LastModifiedDate { get; set; }
        public string NavigationData { get; set; }
    }

    /// <summary>A web service reference of a legacy package.</summary>
    [Serializable]
    public class WebServiceInfo
    {
        public string WebServiceID { get; set; }
        public string WebServiceName { get; set; }
        public string WebServiceURL { get; set; }
        public string WebServiceProxyDllName { get; set; }
        public string CategoryID { get; set; }
        public DateTime LastModifiedDate { get; set; }
        public WebServiceSettingsInfo WebServiceSettings { get; set; }
    }

    /// <summary>The call settings of a legacy web service reference.</summary>
    [Serializable]
    public class WebServiceSettingsInfo
    {
        public string EndPointURL { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool RestfulWebService { get; set; }
        public bool WCFEnabled { get; set; }
    }

    /// <summary>The security tokens of a legacy package.</summary>
    [Serializable]
    public class SolutionTokensInfo
    {
        public Spp.SolutionSecurityToken[] SolutionTokens { get; set; }
    }

    /// <summary>The security roles of a legacy package.</summary>
    [Serializable]
    public class SecurityRolesInfo
    {
        public Spp.SolutionSecurityRole[] SecurityRoles { get; set; }
    }

    /// <summary>A form of a legacy package and the folder it stands in.</summary>
    [Serializable]
    public class FormInfo
    {
        public string Name { get; set; }
        public string FolderId { get; set; }
    }

    /// <summary>
    /// The XML shape of a legacy navigation tree (the NavigationData of a NavigationItem).
    /// </summary>
    public static class SPPForm
    {
        [Serializable]
        public class treenodeentity
        {
            public treenode[] treenode { get; set; }
            public localisedstringmappings localisedstringmappings { get; set; }
            public properties properties { get; set; }
        }

        [Serializable]
        public class properties
        {
            public string id { get; set; }
        }

        [Serializable]
        public class localisedstringmappings
        {
            public stringmapping[] stringmapping { get; set; }
        }

        [Serializable]
        public class stringmapping
        {
            public string ControlId { get; set; }
            public string StringId { get; set; }
            public string VarId { get; set; }
            public string Property { get; set; }
        }

        [Serializable]
        public class treenode
        {
            public string id { get; set; }
            public string name { get; set; }
            public string target { get; set; }
            public bool ismodal { get; set; }
            public string redirect { get; set; }
            public bool sectionbreak { get; set; }
            public string image { get; set; }
            public string solutionform { get; set; }
            public string externalform { get; set; }
            public string accesskey { get; set; }
            public int width { get; set; }
            public int height { get; set; }
            public useraccess accesslist { get; set; }
            public ParamMapping[] mappings { get; set; }
            public treenode[] nodes { get; set; }
        }

        [Serializable]
        public class useraccess
        {
            public bool defaultallowall { get; set; }
            public string[] group { get; set; }
        }

        [Serializable]
        public class ParamMapping
        {
            public string varname { get; set; }
            public string mappedvalue { get; set; }
            public bool solutionvar { get; set; }
        }
    }
}

namespace Singularity.Spp
{
    /// <summary>A security token of a legacy package.</summary>
    [Serializable]
    public class SolutionSecurityToken
    {
        public string TokenID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool Selected { get; set; }
        public DateTime LastModifiedDate { get; set; }
        public string LastModifiedUser { get; set; }
    }

    /// <summary>A security role of a legacy package with its tokens and resources.</summary>
    [Serializable]
    public class SolutionSecurityRole
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime LastModifiedDate { get; set; }
        public string LastModifiedUser { get; set; }
        public string LastModifiedUserName { get; set; }
        public SolutionSecurityToken[] RoleTokens { get; set; }
        public Resources[] RoleResources { get; set; }
    }

    /// <summary>A resource (user or group) that a legacy security role holds.</summary>
    [Serializable]
    public class Resources
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public short Type { get; set; }
    }

    /// <summary>A static data list (lookup) of a legacy package.</summary>
    [Serializable]
    public class StaticDataList
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string DefaultValue { get; set; }
        public string CategoryID { get; set; }
        public bool HasTranslatedItems { get; set; }
        public DateTime LastModifiedDate { get; set; }
        public ChoiceDataSourceEntity[] Items { get; set; }
    }

    /// <summary>An item of a legacy static data list.</summary>
    [Serializable]
    public class ChoiceDataSourceEntity
    {
        public string ID { get; set; }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        public bool IsInputPrompt { get; set; }
    }

    /// <summary>An entity definition of a legacy package; Entity holds the entity's XML tree.</summary>
    [Serializable]
    public class SPPEntityDefinition
    {
        public SPPEntityRef Ref { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string CategoryId { get; set; }
        public bool AuditLogFlag { get; set; }
        public bool CreateNewEventProcess { get; set; }
        public bool EntityType { get; set; }
        public string EventProcessID { get; set; }
        public string EventProcessName { get; set; }
        public string GroupID { get; set; }
        public bool? HasInstances { get; set; }
        public DateTime LastModifiedDate { get; set; }
        public string LastModifiedUser { get; set; }
        public System.Xml.XmlElement Entity { get; set; }
    }

    /// <summary>The reference (id) of a legacy entity definition.</summary>
    [Serializable]
    public class SPPEntityRef
    {
        public string ID { get; set; }
        public bool RetrieveEntityData { get; set; }
    }

    /// <summary>
    /// A business rule of a legacy package. Rule, WIPRuleData and ReleasedRuleData hold the rule
    /// data XML of the current, work-in-progress and released versions.
    /// </summary>
    [Serializable]
    public class BusinessRuleEntity
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public double Version { get; set; }
        public bool LatestVersion { get; set; }
        public string CategoryID { get; set; }
        public string ProcessID { get; set; }
        public short Type { get; set; }
        public short CurrentRuleView { get; set; }
        public bool FlaggedForRelease { get; set; }
        public bool IsRuleInUse { get; set; }
        public DateTime LastModifiedDate { get; set; }
        public string LastModifiedUser { get; set; }
        public string LastModifiedUserName { get; set; }
        public string Rule { get; set; }
        public string WIPRuleData { get; set; }
        public string ReleasedRuleData { get; set; }
    }
}
