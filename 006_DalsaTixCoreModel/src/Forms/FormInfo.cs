using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Navigation;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Represents information about a form such as it's name, date, entities.
    /// </summary>
    [DataContract]
    public class FormInfo
    {
        /// <summary>
        /// Every collection starts empty so an exporter can fill only what its Include flags select
        /// and still serialize the rest as empty lists.
        /// </summary>
        public FormInfo()
        {
            // Constructors are skipped by DataContract deserialization, so a payload that omits a
            // member leaves it null rather than empty.
            this.Entities = new SPPEntityDefinitionCollection();
            this.BusinessRules = new BusinessRuleCollection();
            this.Forms = new FormIdentityCollection();
            GlobalVariables = new SessionVariableCollection();
            SecurityRoles = new SecurityRoleCollection();
            SecurityTokens = new SecurityTokenCollection();
            StaticLists = new LookupCollection();
            ScanVrsProfiles = new ScanVrsProfileCollection();
            WebServices = new WebServiceCollection();
            OAuthServers = new OAuthServerCollection();
            NavigationMenus = new NavigationMenuCollection();
            HeaderForms = new FormIdentityCollection();
            TaggedItems = new TaggedItemCollection();
            CustomServices = new CustomServiceCollection();
            CustomServiceGroups = new CustomServiceGroupCollection();
            this.Categories = new CategoryCollection();
            // Theme is the one reference member not created here; it stays null until a default
            // theme is assigned.
            DataModels = new DataModelCollection();
        }
        /// <summary>
        /// Indicates whether the form's header should be exported.
        /// </summary>
        [DataMember]
        public bool IncludeHeader { get; set; }

        /// <summary>
        /// Indicates whether the form's global variables should be exported.
        /// </summary>
        [DataMember]
        public bool IncludeGlobalVariables { get; set; }

        /// <summary>
        /// Indicates whether the form's security tokens should be exported.
        /// </summary>
        [DataMember]
        public bool IncludeSecurityTokens { get; set; }

        /// <summary>
        /// Indicates whether the form's navigation header should be exported.
        /// </summary>
        [DataMember]
        public bool IncludeNavigation { get; set; }

        /// <summary>
        /// Indicates whether the form's theme header should be exported.
        /// </summary>
        [DataMember]
        public bool IncludeTheme { get; set; }

        /// <summary>
        /// Indicates whether the form's web services should be exported
        /// </summary>
        [DataMember]
        public bool IncludeWebServices { get; set; }

        /// <summary>
        /// Indicates whether the form's business rules should be exported
        /// </summary>
        [DataMember]
        public bool IncludeBusinessRules { get; set; }

        /// <summary>
        /// Indicates whether the entities should be exported.
        /// </summary>
        [DataMember]
        public bool IncludeEntities { get; set; }

        /// <summary>
        /// Indicates whether the static data lists should be exported.
        /// </summary>
        [DataMember]
        public bool IncludeStaticDataLists { get; set; }

        /// <summary>
        /// Indicates whether the security roles should be exported.
        /// </summary>
        [DataMember]
        public bool IncludeSecurityRoles { get; set; }

        /// <summary>
        /// Indicates whether the role members should be exported.
        /// </summary>
        [DataMember]
        public bool IncludeRoleMembers { get; set; }

        /// <summary>
        /// Indicates whether the Scan Profiles should be exported.
        /// </summary>
        [DataMember]
        public bool IncludeScanProfiles { get; set; }

        /// <summary>
        /// Gets or sets the list of forms to export.
        /// </summary>
        [DataMember]
        public FormIdentityCollection Forms { get; set; }

        /// <summary>
        /// Gets or sets the header form identities for which to export the navigation menus.
        /// </summary>
        /// <value>An collection of FormIdentities</value>
        [DataMember]
        public FormIdentityCollection HeaderForms { get; set; }

        /// <summary>
        /// Gets or sets the default theme.
        /// </summary>
        [DataMember]
        public Theme Theme { get; set; }

        /// <summary>
        /// Gets or sets the navigation menus.
        /// </summary>
        [DataMember]
        public NavigationMenuCollection NavigationMenus { get; set; }

        /// <summary>
        /// Gets or sets the global variables used by the forms to be exported.
        /// </summary>
        [DataMember]
        public SessionVariableCollection GlobalVariables { get; set; }

        /// <summary>
        /// Gets or sets the security tokens used by the forms to be exported.
        /// </summary>
        [DataMember]
        public SecurityTokenCollection SecurityTokens { get; set; }

        /// <summary>
        /// Gets or sets the security roles used by the forms to be exported.
        /// </summary>
        [DataMember]
        public SecurityRoleCollection SecurityRoles { get; set; }

        /// <summary>
        /// Gets or sets the WebServices used by the forms to be exported.
        /// </summary>
        [DataMember]
        [XmlIgnore]
        public WebServiceCollection WebServices { get; set; }

        /// <summary>
        /// Marked XmlIgnore like WebServices: XmlSerializer skips the object collection, and
        /// OAuthServersXml carries this data as text for XML output.
        /// </summary>
        [DataMember]
        [XmlIgnore]
        public OAuthServerCollection OAuthServers { get; set; }

        /// <summary>
        /// Gets or sets the BusinessRules used by the forms to be exported.
        /// </summary>
        [DataMember]
        public BusinessRuleCollection BusinessRules { get; set; }

        /// <summary>
        /// Gets or sets the custom services used by the forms to be exported.
        /// </summary>
        [DataMember]
        public CustomServiceCollection CustomServices { get; set; }

        /// <summary>
        /// Custom service groups are exported alongside CustomServices; both start as empty
        /// collections.
        /// </summary>
        [DataMember]
        public CustomServiceGroupCollection CustomServiceGroups { get; set; }

        /// <summary>
        /// Gets or sets the Categories used by items to be exported.
        /// </summary>
        [DataMember]
        public CategoryCollection Categories { get; set; }

        /// <summary>
        /// Gets or sets the entities used by the forms to be exported.
        /// </summary>
        [DataMember]
        public SPPEntityDefinitionCollection Entities { get; set; }

        /// <summary>
        /// Gets or sets the static data lists used by the forms to be exported.
        /// </summary>
        [DataMember]
        public LookupCollection StaticLists { get; set; }

        /// <summary>
        /// Gets or sets the list of webservices XML used to represent web services used.
        /// </summary>
        [DataMember]
        public String WebServicesXml { get; set; }

        /// <summary>
        /// Gets or sets the XML used to represent the OAuth servers used.
        /// </summary>
        [DataMember]
        public String OAuthServersXml { get; set; }

        /// <summary>
        /// Gets or sets the scanning profiles.
        /// </summary>
        [DataMember]
        public ScanVrsProfileCollection ScanVrsProfiles { get; set; }

        /// <summary>
        /// Gets or sets the version number of the Product Database that this data was extracted from.
        /// </summary>
        [DataMember]
        public String ProductDatabaseVersion { get; set; }

        /// <summary>
        /// Tagged items are always created empty, with no Include flag to select them.
        /// </summary>
        [DataMember]
        public TaggedItemCollection TaggedItems { get; set; }

        /// <summary>
        /// Gets or sets the data model information.
        /// </summary>
        [DataMember]
        public DataModelCollection DataModels { get; set; }
    }
}
