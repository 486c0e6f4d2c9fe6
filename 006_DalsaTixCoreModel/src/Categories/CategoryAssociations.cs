/*
 * Groups, one collection per kind of design item, the identities associated with a category, as a
 * data contract. The constructor and the OnDeserializing hook both run Initialize, which gives
 * each of the 43 collection members its own new instance. A caller can therefore add to any list
 * without a null check, whether the object was built in code or deserialized. No member is derived
 * from another, and the class has no behaviour beyond holding and exposing these lists for
 * serialization.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.OAuthServer;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Security;

namespace DalsaTix.Core.Model.Categories
{
    /// <summary>
    /// The setters are public and accept any value, including null, which replaces the instance
    /// that Initialize assigned and removes the non-null guarantee for that member.
    /// </summary>
    [DataContract]
    public class CategoryAssociations
    {
        #region Constructor
        public CategoryAssociations()
        {
            this.Initialize();
        }
        #endregion Constructor

        #region DataMember Properties

        /// <summary>
        /// Each list is independent: adding an identity to one does not add it anywhere else, even
        /// where two members share a type.
        /// </summary>
        [DataMember]
        public ProcessIdentityCollection Processes { get; set; }

        [DataMember]
        public SkinIdentityCollection Skins { get; set; }
       
        [DataMember]
        public WorkAllocationRuleIdentityCollection WorkAllocationRules { get; set; }

        [DataMember]
        public BusinessRuleIdentityCollection BusinessRules { get; set; }
  
        [DataMember]
        public AssetIdentityCollection Assets { get; set; }

        [DataMember]
        public FormIdentityCollection Forms { get; set; }

        [DataMember]
        public FormTemplateIdentityCollection FormTemplates { get; set; }

        [DataMember]
        public NavigationMenuIdentityCollection Navigations { get; set; }

        [DataMember]
        public SiteIdentityCollection Sites { get; set; }

        [DataMember]
        public ThemeIdentityCollection Themes { get; set; }

        [DataMember]
        public LookupIdentityCollection Lookups { get; set; }
        
        [DataMember]
        public ResourceIdentityCollection Resources { get; set; }

        /// <summary>
        /// Named Entities but typed as a collection of SPPEntityDefinition identities.
        /// </summary>
        [DataMember]
        public SPPEntityDefinitionIdentityCollection Entities { get; set; }

        /// <summary>
        /// Named WorkTypes but typed as a collection of work queue definition identities.
        /// </summary>
        [DataMember]
        public WorkQueueDefinitionIdentityCollection WorkTypes { get; set; }

        [DataMember]
        public ChecklistTemplateIdentityCollection Checklists { get; set; }

        [DataMember]
        public DataModelIdentityCollection DataModels { get; set; }

        /// <summary>
        /// Named Folders but holds folder type identities.
        /// </summary>
        [DataMember]
        public FolderTypeIdentityCollection Folders { get; set; }

        /// <summary>
        /// Named ExtractionGroups but holds document group identities.
        /// </summary>
        [DataMember]
        public DocumentGroupIdentityCollection ExtractionGroups { get; set; }

        [DataMember]
        public ClassificationGroupIdentityCollection ClassificationGroups { get; set; }

        [DataMember]
        public FormatterIdentityCollection Formatters { get; set; }
        
        /// <summary>
        /// Named FieldValidators but holds validator identities.
        /// </summary>
        [DataMember]
        public ValidatorIdentityCollection FieldValidators { get; set; }

        [DataMember]
        public ChecklistItemIdentityCollection ChecklistItems { get; set; }

        [DataMember]
        public EventDefinitionIdentityCollection Events { get; set; }

        [DataMember]
        public TargetDefinitionIdentityCollection Targets { get; set; }

        [DataMember]
        public AlertDefinitionIdentityCollection Alerts { get; set; }

        /// <summary>
        /// Holds category identities, so one association set can refer to other categories.
        /// </summary>
        [DataMember]
        public CategoryIdentityCollection Categories { get; set; }

        /// <summary>
        /// JobSchedules and DeploymentSchedules share the JobScheduleIdentityCollection type, but
        /// they are separate instances and separate data members. An entry appears only in the list
        /// it was added to.
        /// </summary>
        [DataMember]
        public JobScheduleIdentityCollection JobSchedules { get; set; }

        [DataMember]
        public JobScheduleIdentityCollection DeploymentSchedules { get; set; }

        [DataMember]
        public PersonaIdentityCollection Personas { get; set; }

        /// <summary>
        /// Unlike most members, this is a QueryInfoCollection rather than an identity collection.
        /// </summary>
        [DataMember]
        public QueryInfoCollection Queries { get; set; }

        [DataMember]
        public SpaPackageIdentityCollection Packages { get; set; }

        [DataMember]
        public CustomServiceIdentityCollection CustomServiceIdentities { get; set; }

        [DataMember]
        public CustomServiceGroupIdentityCollection CustomServiceGroupIdentities { get; set; }

        [DataMember]
        public OAuthServerIdentityCollection OAuthServers { get; set; }

        /// <summary>
        /// QuickWorkflows, QuickRPAs and QuickCaptures all use QuickAppIdentityCollection. The
        /// member an item sits in is the only thing that tells the three kinds apart here.
        /// </summary>
        [DataMember]
        public QuickAppIdentityCollection QuickWorkflows { get; set; }

        [DataMember]
        public QuickAppIdentityCollection QuickRPAs { get; set; }

        [DataMember]
        public QuickAppIdentityCollection QuickCaptures { get; set; }

        /// <summary>
        /// GlobalVariables holds session variable identities, while ServerVariables holds variable
        /// identities; the two use different types.
        /// </summary>
        [DataMember]
        public SessionVariableIdentityCollection GlobalVariables { get; set; }

        [DataMember]
        public VariableIdentityCollection ServerVariables { get; set; }

        /// <summary>
        /// SecurityTokens and SecurityRoles are token and role collections rather than identity
        /// collections.
        /// </summary>
        [DataMember]
        public SecurityTokenCollection SecurityTokens { get; set; }

        [DataMember]
        public SecurityRoleCollection SecurityRoles { get; set; }

        [DataMember]
        public DotNetReferenceIdentityCollection DotNetReferences { get; set; }

        [DataMember]
        public WebServiceIdentityCollection WebServiceReferences { get; set; }


        #endregion  //DataMember Properties

        #region Private

        /// <summary>
        /// Assigns a separate new instance to each of the 43 data members, including the three that
        /// share QuickAppIdentityCollection and the two that share JobScheduleIdentityCollection. A
        /// member added to the class needs a line here, or it starts null after construction and
        /// after deserialization.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "All members are required")]
        private void Initialize()
        {
            this.Alerts = new AlertDefinitionIdentityCollection();
            this.Assets = new AssetIdentityCollection();
            this.BusinessRules = new BusinessRuleIdentityCollection();
            this.Categories = new CategoryIdentityCollection();
            this.ChecklistItems = new ChecklistItemIdentityCollection();
            this.Checklists = new ChecklistTemplateIdentityCollection();
            this.ClassificationGroups = new ClassificationGroupIdentityCollection();
            this.CustomServiceGroupIdentities = new CustomServiceGroupIdentityCollection();
            this.CustomServiceIdentities = new CustomServiceIdentityCollection();
            this.DataModels = new DataModelIdentityCollection();
            this.DeploymentSchedules = new JobScheduleIdentityCollection();
            this.Entities = new SPPEntityDefinitionIdentityCollection();
            this.Events = new EventDefinitionIdentityCollection();
            this.ExtractionGroups = new DocumentGroupIdentityCollection();
            this.FieldValidators = new ValidatorIdentityCollection();
            this.Folders = new FolderTypeIdentityCollection();
            this.Formatters = new FormatterIdentityCollection();
            this.Forms = new FormIdentityCollection();
            this.FormTemplates = new FormTemplateIdentityCollection();
            this.GlobalVariables = new SessionVariableIdentityCollection();
            this.JobSchedules = new JobScheduleIdentityCollection();
            this.Lookups = new LookupIdentityCollection();
            this.Navigations = new NavigationMenuIdentityCollection();
            this.OAuthServers = new OAuthServerIdentityCollection();
            this.Packages = new SpaPackageIdentityCollection();
            this.Personas = new PersonaIdentityCollection();
            this.Processes = new ProcessIdentityCollection();
            this.Queries = new QueryInfoCollection();
            this.QuickCaptures = new QuickAppIdentityCollection();
            this.QuickRPAs = new QuickAppIdentityCollection();
            this.QuickWorkflows = new QuickAppIdentityCollection();
            this.Resources = new ResourceIdentityCollection();
            this.SecurityRoles = new SecurityRoleCollection();
            this.SecurityTokens = new SecurityTokenCollection();
            this.ServerVariables = new VariableIdentityCollection();
            this.Sites = new SiteIdentityCollection();
            this.Targets = new TargetDefinitionIdentityCollection();
            this.Themes = new ThemeIdentityCollection();
            this.WorkAllocationRules = new WorkAllocationRuleIdentityCollection();
            this.WorkTypes = new WorkQueueDefinitionIdentityCollection();
            this.Skins = new SkinIdentityCollection();
            this.DotNetReferences = new DotNetReferenceIdentityCollection();
            this.WebServiceReferences = new WebServiceIdentityCollection();
        }

        /// <summary>
        /// DataContractSerializer creates the object without calling the constructor, so this hook
        /// runs Initialize first. Any member absent from the payload then keeps the collection
        /// Initialize gave it instead of being null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion Private
    }
}
