/*
 * Holds one typed collection for each kind of item associated with a category, as a data contract
 * for DataContractSerializer, and converts between this shape and the core model's
 * CategoryAssociations. The constructor gives every collection property an empty instance. The
 * serializer reads and writes each property as an optional member, positioned by its Order value.
 * ConvertToCoreModel builds a new core instance and adds the items from each non-null SDK
 * collection it handles. ConvertFromCoreModel goes the other way and fills this instance's
 * existing collections from the non-null core ones. The per-item work is delegated to the
 * collection types themselves, and neither method touches ExtensionData.
 */
namespace Agility.Sdk.Model.Categories
{
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Activities;
    using Agility.Sdk.Model.Assets;
    using Agility.Sdk.Model.BusinessEvents;
    using Agility.Sdk.Model.BusinessRules;
    using Agility.Sdk.Model.Capture;
    using Agility.Sdk.Model.Capture.Formatting;
    using Agility.Sdk.Model.Capture.Validation;
    using Agility.Sdk.Model.Checklists;
    using Agility.Sdk.Model.Entities;
    using Agility.Sdk.Model.Forms;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.JobSchedulers;
    using Agility.Sdk.Model.Lookups;
    using Agility.Sdk.Model.Navigation;
    using Agility.Sdk.Model.OAuthServer;
    using Agility.Sdk.Model.Personas;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.QuickApps;
    using Agility.Sdk.Model.Resources;
    using Agility.Sdk.Model.Security;
    using Agility.Sdk.Model.Server;
    using Agility.Sdk.Model.SpaPackages;
    using Agility.Sdk.Model.Variables;
    using Agility.Sdk.Model.WorkAllocation;
    using Agility.Sdk.Model.WorkQueueDefinitions;
    using Agility.Sdk.Model.References.DotNet;
    using Agility.Sdk.Model.References.WebServices;
    using Agility.Sdk.Model.Skins;
    using Agility.Sdk.Model.Queries;

    /// <summary>
    /// Represents all the associated objects for a category.
    /// </summary>
    [DataContract(Name = "CategoryAssociations", Namespace = "http://www.galtarix.example/agility/services/sdk")]
    public class CategoryAssociations : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Categories.CategoryAssociations>
    {

        /// <summary>
        /// Initializes a new instance of the CategoryAssociations class.
        /// </summary>
        public CategoryAssociations()
        {
            // Every collection property gets an empty instance here, so a newly built object can
            // be filled through its getters and ConvertFromCoreModel can call into each collection
            // without creating it first. DataContractSerializer does not run this constructor when
            // it deserializes. A member absent from the incoming data therefore stays null on a
            // deserialized instance, which is why ConvertToCoreModel checks each SDK collection
            // for null before using it.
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
            // DeploymentSchedules and JobSchedules share the JobScheduleIdentityCollection type
            // but get separate instances here and are serialized as separate members. Adding to
            // one does not change the other unless a setter later makes them share an instance.
            this.DeploymentSchedules = new JobScheduleIdentityCollection();
            this.Entities = new EntityDefinitionIdentityCollection();
            this.Events = new EventDefinitionIdentityCollection();
            this.ExtractionGroups = new DocumentGroupIdentityCollection();
            this.FieldValidators = new ValidatorIdentityCollection();
            this.Folders = new FolderTypeIdentityCollection();
            this.Formatters = new FormatterIdentityCollection();
            this.Forms = new FormIdentityCollection();
            this.FormTemplates = new FormTemplateIdentityCollection();
            // GlobalVariables is held as SessionVariableIdentityCollection, while ServerVariables
            // uses VariableIdentityCollection. These two are also the collections that
            // ConvertToCoreModel hands to ConvertCollectionToCoreModel instead of looping over
            // their items.
            this.GlobalVariables = new SessionVariableIdentityCollection();
            this.JobSchedules = new JobScheduleIdentityCollection();
            this.Lookups = new LookupIdentityCollection();
            this.Navigations = new NavigationMenuIdentityCollection();
            this.OAuthServers = new OAuthServerIdentityCollection();
            this.Packages = new SpaPackageIdentityCollection();
            this.Personas = new PersonaIdentityCollection();
            this.Processes = new ProcessIdentityCollection();
            // Queries uses QueryInfoCollection rather than an identity collection type, yet both
            // conversion methods treat it with the same null-guarded pattern as the others.
            this.Queries = new QueryInfoCollection();
            // QuickCaptures, QuickRPAs and QuickWorkflows all use QuickAppIdentityCollection. Each
            // gets its own instance and its own data member, so items of the three kinds are kept
            // apart by the property that holds them, not by their type.
            this.QuickCaptures = new QuickAppIdentityCollection();
            this.QuickRPAs = new QuickAppIdentityCollection();
            this.QuickWorkflows = new QuickAppIdentityCollection();
            this.Resources = new ResourceIdentity2Collection();
            // SecurityRoles and SecurityTokens use SecurityRoleCollection and
            // SecurityTokenCollection, whose names do not follow the identity-collection naming of
            // most other properties here.
            this.SecurityRoles = new SecurityRoleCollection();
            this.SecurityTokens = new SecurityTokenCollection();
            this.ServerVariables = new VariableIdentityCollection();
            this.Sites = new SiteIdentityCollection();
            this.Skins = new SkinIdentityCollection();
            this.Targets = new TargetDefinitionIdentityCollection();
            this.Themes = new ThemeIdentityCollection();
            this.WorkAllocationRules = new WorkAllocationRuleIdentityCollection();
            this.WorkTypes = new WorkQueueDefinitionIdentityCollection();
            // DotNetReferences and WebServiceReferences carry the highest Order values, 41 and 42,
            // after Skins at 40, so they are written last when DataContractSerializer serializes
            // this object. Renaming a member or changing its Order changes that serialized output.
            this.DotNetReferences = new DotNetReferenceIdentityCollection();
            // A new collection property follows the same pattern as those above: an assignment
            // here, a DataMember with its own Order value, and null-guarded blocks in the
            // conversion methods.
            this.WebServiceReferences = new WebServiceReferenceIdentityCollection();
        }

        /// <summary>
        /// Alert definitions in category
        /// </summary>
        [DataMember(Name = "Alerts", Order = 0, IsRequired = false)]
        public AlertDefinitionIdentityCollection Alerts { get; set; }

        /// <summary>
        /// Assets in category
        /// </summary>
        [DataMember(Name = "Assets", Order = 1, IsRequired = false)]
        public AssetIdentityCollection Assets { get; set; }
        /// <summary>
        /// Business rules in category
        /// </summary>
        [DataMember(Name = "BusinessRules", Order = 2, IsRequired = false)]
        public BusinessRuleIdentityCollection BusinessRules { get; set; }

        /// <summary>
        /// Sub-categories
        /// </summary>
        [DataMember(Name = "Categories", Order = 3, IsRequired = false)]
        public CategoryIdentityCollection Categories { get; set; }

        /// <summary>
        /// Checklist items in category
        /// </summary>
        [DataMember(Name = "ChecklistItems", Order = 4, IsRequired = false)]
        public ChecklistItemIdentityCollection ChecklistItems { get; set; }

        /// <summary>
        /// Checklists in category
        /// </summary>
        [DataMember(Name = "Checklists", Order = 5, IsRequired = false)]
        public ChecklistTemplateIdentityCollection Checklists { get; set; }

        /// <summary>
        /// Classification groups in category
        /// </summary>
        [DataMember(Name = "ClassificationGroups", Order = 6, IsRequired = false)]
        public ClassificationGroupIdentityCollection ClassificationGroups { get; set; }

        /// <summary>
        /// Custom service groups in category
        /// </summary>
        [DataMember(Name = "CustomServiceGroupIdentities", Order = 7, IsRequired = false)]
        public CustomServiceGroupIdentityCollection CustomServiceGroupIdentities { get; set; }

        /// <summary>
        /// Custom services in category
        /// </summary>
        [DataMember(Name = "CustomServiceIdentities", Order = 8, IsRequired = false)]
        public CustomServiceIdentityCollection CustomServiceIdentities { get; set; }

        /// <summary>
        /// Data models in category
        /// </summary>
        [DataMember(Name = "DataModels", Order = 9, IsRequired = false)]
        public DataModelIdentityCollection DataModels { get; set; }

        /// <summary>
        /// Deployment schedules in category
        /// </summary>
        [DataMember(Name = "DeploymentSchedules", Order = 10, IsRequired = false)]
        public JobScheduleIdentityCollection DeploymentSchedules { get; set; }

        /// <summary>
        /// Entities in category
        /// </summary>
        [DataMember(Name = "Entities", Order = 11, IsRequired = false)]
        public EntityDefinitionIdentityCollection Entities { get; set; }

        /// <summary>
        /// Event definitions in category
        /// </summary>
        [DataMember(Name = "Events", Order = 12, IsRequired = false)]
        public EventDefinitionIdentityCollection Events { get; set; }

        /// <summary>
        /// Document groups in category
        /// </summary>
        [DataMember(Name = "ExtractionGroups", Order = 13, IsRequired = false)]
        public DocumentGroupIdentityCollection ExtractionGroups { get; set; }

        /// <summary>
        /// Field validators in category
        /// </summary>
        [DataMember(Name = "FieldValidators", Order = 14, IsRequired = false)]
        public ValidatorIdentityCollection FieldValidators { get; set; }

        /// <summary>
        /// Folder types in category
        /// </summary>
        [DataMember(Name = "Folders", Order = 15, IsRequired = false)]
        public FolderTypeIdentityCollection Folders { get; set; }

        /// <summary>
        /// Formatters in category
        /// </summary>
        [DataMember(Name = "Formatters", Order = 16, IsRequired = false)]
        public FormatterIdentityCollection Formatters { get; set; }

        /// <summary>
        /// Forms in category
        /// </summary>
        [DataMember(Name = "Forms", Order = 17, IsRequired = false)]
        public FormIdentityCollection Forms { get; set; }

        /// <summary>
        /// Form templates in category
        /// </summary>
        [DataMember(Name = "FormTemplates", Order = 18, IsRequired = false)]
        public FormTemplateIdentityCollection FormTemplates { get; set; }

        /// <summary>
        /// Session/Global variables in category
        /// </summary>
        [DataMember(Name = "GlobalVariables", Order = 19, IsRequired = false)]
        public SessionVariableIdentityCollection GlobalVariables { get; set; }

        /// <summary>
        /// Job schedules in category
        /// </summary>
        [DataMember(Name = "JobSchedules", Order = 20, IsRequired = false)]
        public JobScheduleIdentityCollection JobSchedules { get; set; }

        /// <summary>
        /// Lookups in category
        /// </summary>
        [DataMember(Name = "Lookups", Order = 21, IsRequired = false)]
        public LookupIdentityCollection Lookups { get; set; }

        /// <summary>
        /// Navigation menus in category
        /// </summary>
        [DataMember(Name = "Navigations", Order = 22, IsRequired = false)]
        public NavigationMenuIdentityCollection Navigations { get; set; }

        /// <summary>
        /// OAuth servers in category
        /// </summary>
        [DataMember(Name = "OAuthServers", Order = 23, IsRequired = false)]
        public OAuthServerIdentityCollection OAuthServers { get; set; }

        /// <summary>
        /// Package identities in category
        /// </summary>
        [DataMember(Name = "Packages", Order = 24, IsRequired = false)]
        public SpaPackageIdentityCollection Packages { get; set; }

        /// <summary>
        /// Personas in category
        /// </summary>
        [DataMember(Name = "Personas", Order = 25, IsRequired = false)]
        public PersonaIdentityCollection Personas { get; set; }

        /// <summary>
        /// Processes in category
        /// </summary>
        [DataMember(Name = "Processes", Order = 26, IsRequired = false)]
        public ProcessIdentityCollection Processes { get; set; }

        /// <summary>
        /// Saved queries in category
        /// </summary>
        [DataMember(Name = "Queries", Order = 27, IsRequired = false)]
        public QueryInfoCollection Queries { get; set; }

        /// <summary>
        /// Quick captures in category
        /// </summary>
        [DataMember(Name = "QuickCaptures", Order = 28, IsRequired = false)]
        public QuickAppIdentityCollection QuickCaptures { get; set; }

        /// <summary>
        /// Quick RPAs in category
        /// </summary>
        [DataMember(Name = "QuickRPAs", Order = 29, IsRequired = false)]
        public QuickAppIdentityCollection QuickRPAs { get; set; }

        /// <summary>
        /// Quick workflows in category
        /// </summary>
        [DataMember(Name = "QuickWorkflows", Order = 30, IsRequired = false)]
        public QuickAppIdentityCollection QuickWorkflows { get; set; }

        /// <summary>
        /// Resources in category
        /// </summary>
        [DataMember(Name = "Resources", Order = 31, IsRequired = false)]
        public ResourceIdentity2Collection Resources { get; set; }

        /// <summary>
        /// Security roles in category
        /// </summary>
        [DataMember(Name = "SecurityRoles", Order = 32, IsRequired = false)]
        public SecurityRoleCollection SecurityRoles { get; set; }

        /// <summary>
        /// Security tokens in category
        /// </summary>
        [DataMember(Name = "SecurityTokens", Order = 33, IsRequired = false)]
        public SecurityTokenCollection SecurityTokens { get; set; }

        /// <summary>
        /// Server variables in category
        /// </summary>
        [DataMember(Name = "ServerVariables", Order = 34, IsRequired = false)]
        public VariableIdentityCollection ServerVariables { get; set; }

        /// <summary>
        /// Web sites in category
        /// </summary>
        [DataMember(Name = "Sites", Order = 35, IsRequired = false)]
        public SiteIdentityCollection Sites { get; set; }

        /// <summary>
        /// Targets in category
        /// </summary>
        [DataMember(Name = "Targets", Order = 36, IsRequired = false)]
        public TargetDefinitionIdentityCollection Targets { get; set; }

        /// <summary>
        /// Themes in category
        /// </summary>
        [DataMember(Name = "Themes", Order = 37, IsRequired = false)]
        public ThemeIdentityCollection Themes { get; set; }

        /// <summary>
        /// Delegation rules in category
        /// </summary>
        [DataMember(Name = "WorkAllocationRules", Order = 38, IsRequired = false)]
        public WorkAllocationRuleIdentityCollection WorkAllocationRules { get; set; }

        /// <summary>
        /// Work queues in category
        /// </summary>
        [DataMember(Name = "WorkTypes", Order = 39, IsRequired = false)]
        public WorkQueueDefinitionIdentityCollection WorkTypes { get; set; }

        /// <summary>
        /// Web skins in category
        /// </summary>
        [DataMember(Name = "Skins", Order = 40, IsRequired = false)]
        public SkinIdentityCollection Skins { get; set; }


        /// <summary>
        /// .NET references in category
        /// </summary>
        [DataMember(Name = "DotNetReferences", Order = 41, IsRequired = false)]
        public DotNetReferenceIdentityCollection DotNetReferences { get; set; }


        /// <summary>
        /// Web service references in category
        /// </summary>
        [DataMember(Name = "WebServiceReferences", Order = 42, IsRequired = false)]
        public WebServiceReferenceIdentityCollection WebServiceReferences { get; set; }

        /// <summary>
        /// Required by IExtensibleDataObject. When DataContractSerializer reads data with members
        /// this contract does not declare, it keeps them here and writes them back when the same
        /// instance is serialized again. Neither conversion method reads or sets it, so that extra
        /// data is not carried into or out of the core model.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts an instance of an object in the SDK Model namespace to an instance of the object in the Core Model namespace.
        /// </summary>
        /// <returns>The converted Core Model instance.</returns>
        public DalsaTix.Core.Model.Categories.CategoryAssociations ConvertToCoreModel()
        {
            // A new core instance is created on every call, so each call returns a separate result
            // rather than reusing one. The collections filled below are the ones this new instance
            // exposes.
            var coreModelPendingChangeProcessor = new DalsaTix.Core.Model.Categories.CategoryAssociations();

            // A null SDK collection, as a deserialized instance can have when the member was
            // absent, is skipped. The matching core collection is then left as the core
            // constructor produced it.
            if (this.Processes != null)
            {
                // The collection converts itself and the resulting sequence is enumerated item by
                // item. If that conversion throws, the exception leaves this method and the partly
                // filled core instance is dropped without being returned.
                foreach (var item in this.Processes.ConvertToCoreModel())
                {
                    // Items are added to the core instance's own collection rather than assigned
                    // over it, so they are appended in the order the converted sequence yields
                    // them.
                    coreModelPendingChangeProcessor.Processes.Add(item);
                }
            }
            if (this.WorkAllocationRules != null)
            {
                foreach (var item in this.WorkAllocationRules.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.WorkAllocationRules.Add(item);
                }
            }
            if (this.BusinessRules != null)
            {
                foreach (var item in this.BusinessRules.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.BusinessRules.Add(item);
                }
            }
            if (this.CustomServiceIdentities != null)
            {
                foreach (var item in this.CustomServiceIdentities.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.CustomServiceIdentities.Add(item);
                }
            }
            if (this.CustomServiceGroupIdentities != null)
            {
                foreach (var item in this.CustomServiceGroupIdentities.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.CustomServiceGroupIdentities.Add(item);
                }
            }
            // For example, Assets holding two identities with Forms set to null gives a core
            // result with two items in Assets, in the same order. Its Forms collection gets
            // nothing added by this method.
            if (this.Assets != null)
            {
                foreach (var item in this.Assets.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.Assets.Add(item);
                }
            }
            if (this.Forms != null)
            {
                foreach (var item in this.Forms.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.Forms.Add(item);
                }
            }
            if (this.Navigations != null)
            {
                foreach (var item in this.Navigations.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.Navigations.Add(item);
                }
            }
            if (this.Sites != null)
            {
                foreach (var item in this.Sites.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.Sites.Add(item);
                }
            }
            if (this.Themes != null)
            {
                foreach (var item in this.Themes.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.Themes.Add(item);
                }
            }
            if (this.Lookups != null)
            {
                foreach (var item in this.Lookups.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.Lookups.Add(item);
                }
            }
            if (this.Resources != null)
            {
                foreach (var item in this.Resources.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.Resources.Add(item);
                }
            }
            if (this.Entities != null)
            {
                foreach (var item in this.Entities.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.Entities.Add(item);
                }
            }
            // Each block is independent of the others, so their order here matters only for which
            // exception surfaces first when more than one conversion would fail.
            if (this.WorkTypes != null)
            {
                foreach (var item in this.WorkTypes.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.WorkTypes.Add(item);
                }
            }
            if (this.Checklists != null)
            {
                foreach (var item in this.Checklists.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.Checklists.Add(item);
                }
            }
            if (this.Folders != null)
            {
                // An empty Folders collection still enters the loop but adds nothing, so null and
                // empty SDK collections give the same core result.
                foreach (var item in this.Folders.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.Folders.Add(item);
                }
            }
            if (this.ExtractionGroups != null)
            {
                foreach (var item in this.ExtractionGroups.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.ExtractionGroups.Add(item);
                }
            }
            if (this.ClassificationGroups != null)
            {
                foreach (var item in this.ClassificationGroups.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.ClassificationGroups.Add(item);
                }
            }
            if (this.Formatters != null)
            {
                foreach (var item in this.Formatters.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.Formatters.Add(item);
                }
            }
            if (this.FieldValidators != null)
            {
                foreach (var item in this.FieldValidators.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.FieldValidators.Add(item);
                }
            }
            if (this.ChecklistItems != null)
            {
                foreach (var item in this.ChecklistItems.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.ChecklistItems.Add(item);
                }
            }
            if (this.Events != null)
            {
                foreach (var item in this.Events.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.Events.Add(item);
                }
            }
            if (this.Targets != null)
            {
                foreach (var item in this.Targets.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.Targets.Add(item);
                }
            }
            if (this.Alerts != null)
            {
                foreach (var item in this.Alerts.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.Alerts.Add(item);
                }
            }
            if (this.Categories != null)
            {
                foreach (var item in this.Categories.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.Categories.Add(item);
                }
            }
            if (this.JobSchedules != null)
            {
                foreach (var item in this.JobSchedules.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.JobSchedules.Add(item);
                }
            }
            // DeploymentSchedules shares its collection type with JobSchedules but is copied into
            // its own core collection, so the two sets stay separate after conversion.
            if (this.DeploymentSchedules != null)
            {
                foreach (var item in this.DeploymentSchedules.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.DeploymentSchedules.Add(item);
                }
            }
            if (this.Personas != null)
            {
                foreach (var item in this.Personas.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.Personas.Add(item);
                }
            }
            // Queries follows the same loop pattern even though its type is QueryInfoCollection
            // rather than an identity collection.
            if (this.Queries != null)
            {
                foreach (var item in this.Queries.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.Queries.Add(item);
                }
            }
            if (this.FormTemplates != null)
            {
                foreach (var item in this.FormTemplates.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.FormTemplates.Add(item);
                }
            }
            if (this.Packages != null)
            {
                foreach (var item in this.Packages.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.Packages.Add(item);
                }
            }
            if (this.OAuthServers != null)
            {
                foreach (var item in this.OAuthServers.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.OAuthServers.Add(item);
                }
            }
            // DataModels is the last collection handled by an item loop; the two variable
            // collections that follow use a different call.
            if (this.DataModels != null)
            {
                foreach (var item in this.DataModels.ConvertToCoreModel())
                {
                    coreModelPendingChangeProcessor.DataModels.Add(item);
                }
            }

            // The variable collections are handed the target core collection through
            // ConvertCollectionToCoreModel. This method does not loop over a returned sequence and
            // add items itself.
            if (this.GlobalVariables != null)
            {
                this.GlobalVariables.ConvertCollectionToCoreModel(coreModelPendingChangeProcessor.GlobalVariables);
            }

            // ServerVariables takes the same path as GlobalVariables, into its own core collection
            // and under the same null guard.
            if (this.ServerVariables != null)
            {
                this.ServerVariables.ConvertCollectionToCoreModel(coreModelPendingChangeProcessor.ServerVariables);
            }

            // No property of this instance is assigned during the conversion. The result is only
            // the new core object filled above.
            return coreModelPendingChangeProcessor;
        }

        /// <summary>
        /// Converts an instance of an object in the Core Model namespace to an instance of the object in the SDK Model namespace.
        /// </summary>
        /// <param name="coreModelObject">The Core Model instance to convert.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Categories.CategoryAssociations coreModelObject)
        {
            // The argument is checked before any of its collections is read, so a null core object
            // reaches ArgumentValidator rather than the first property access below.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Only the core side is null-checked. A null core collection leaves the matching SDK
            // collection untouched, keeping whatever items it already held. The SDK collection
            // itself is used as it stands, normally the instance the constructor created.
            if (coreModelObject.Alerts != null)
            {
                // The call goes to the existing SDK collection object and the property is never
                // reassigned. A reference to this.Alerts that a caller took earlier therefore
                // stays the object this call works on.
                this.Alerts.ConvertFromCoreModel(coreModelObject.Alerts);
            }
            if (coreModelObject.Assets != null)
            {
                this.Assets.ConvertFromCoreModel(coreModelObject.Assets);
            }
            if (coreModelObject.BusinessRules != null)
            {
                this.BusinessRules.ConvertFromCoreModel(coreModelObject.BusinessRules);
            }
            if (coreModelObject.Categories != null)
            {
                this.Categories.ConvertFromCoreModel(coreModelObject.Categories);
            }
            if (coreModelObject.ChecklistItems != null)
            {
                this.ChecklistItems.ConvertFromCoreModel(coreModelObject.ChecklistItems);
            }
            if (coreModelObject.Checklists != null)
            {
                this.Checklists.ConvertFromCoreModel(coreModelObject.Checklists);
            }
            if (coreModelObject.ClassificationGroups != null)
            {
                this.ClassificationGroups.ConvertFromCoreModel(coreModelObject.ClassificationGroups);
            }
            if (coreModelObject.CustomServiceIdentities != null)
            {
                this.CustomServiceIdentities.ConvertFromCoreModel(coreModelObject.CustomServiceIdentities);
            }
            if (coreModelObject.CustomServiceGroupIdentities != null)
            {
                this.CustomServiceGroupIdentities.ConvertFromCoreModel(coreModelObject.CustomServiceGroupIdentities);
            }
            if (coreModelObject.DataModels != null)
            {
                this.DataModels.ConvertFromCoreModel(coreModelObject.DataModels);
            }
            // DeploymentSchedules and JobSchedules are converted from their own core collections,
            // so their shared collection type does not merge them.
            if (coreModelObject.DeploymentSchedules != null)
            {
                this.DeploymentSchedules.ConvertFromCoreModel(coreModelObject.DeploymentSchedules);
            }
            if (coreModelObject.Entities != null)
            {
                this.Entities.ConvertFromCoreModel(coreModelObject.Entities);
            }
            if (coreModelObject.Events != null)
            {
                this.Events.ConvertFromCoreModel(coreModelObject.Events);
            }
            if (coreModelObject.ExtractionGroups != null)
            {
                this.ExtractionGroups.ConvertFromCoreModel(coreModelObject.ExtractionGroups);
            }
            if (coreModelObject.FieldValidators != null)
            {
                this.FieldValidators.ConvertFromCoreModel(coreModelObject.FieldValidators);
            }
            if (coreModelObject.Folders != null)
            {
                this.Folders.ConvertFromCoreModel(coreModelObject.Folders);
            }
            if (coreModelObject.Formatters != null)
            {
                this.Formatters.ConvertFromCoreModel(coreModelObject.Formatters);
            }
            if (coreModelObject.Forms != null)
            {
                this.Forms.ConvertFromCoreModel(coreModelObject.Forms);
            }
            if (coreModelObject.FormTemplates != null)
            {
                this.FormTemplates.ConvertFromCoreModel(coreModelObject.FormTemplates);
            }
            // GlobalVariables comes back through the collection's ConvertFromCoreModel like the
            // rest, although ConvertToCoreModel uses ConvertCollectionToCoreModel for the opposite
            // direction.
            if (coreModelObject.GlobalVariables != null)
            {
                this.GlobalVariables.ConvertFromCoreModel(coreModelObject.GlobalVariables);
            }
            if (coreModelObject.JobSchedules != null)
            {
                this.JobSchedules.ConvertFromCoreModel(coreModelObject.JobSchedules);
            }
            if (coreModelObject.Lookups != null)
            {
                this.Lookups.ConvertFromCoreModel(coreModelObject.Lookups);
            }
            if (coreModelObject.Navigations != null)
            {
                this.Navigations.ConvertFromCoreModel(coreModelObject.Navigations);
            }
            if (coreModelObject.OAuthServers != null)
            {
                this.OAuthServers.ConvertFromCoreModel(coreModelObject.OAuthServers);
            }
            if (coreModelObject.Packages != null)
            {
                this.Packages.ConvertFromCoreModel(coreModelObject.Packages);
            }
            if (coreModelObject.Personas != null)
            {
                this.Personas.ConvertFromCoreModel(coreModelObject.Personas);
            }
            // The blocks run in sequence with no rollback. If one collection's conversion throws,
            // the collections before it in this method are already converted and those after it
            // are left as they were.
            if (coreModelObject.Processes != null)
            {
                this.Processes.ConvertFromCoreModel(coreModelObject.Processes);
            }
            if (coreModelObject.Queries != null)
            {
                this.Queries.ConvertFromCoreModel(coreModelObject.Queries);
            }
            // The three quick app collections each read their own core collection, keeping
            // captures, RPAs and workflows apart even though they share a type.
            if (coreModelObject.QuickCaptures != null)
            {
                this.QuickCaptures.ConvertFromCoreModel(coreModelObject.QuickCaptures);
            }
            if (coreModelObject.QuickRPAs != null)
            {
                this.QuickRPAs.ConvertFromCoreModel(coreModelObject.QuickRPAs);
            }
            if (coreModelObject.QuickWorkflows != null)
            {
                this.QuickWorkflows.ConvertFromCoreModel(coreModelObject.QuickWorkflows);
            }
            if (coreModelObject.Resources != null)
            {
                this.Resources.ConvertFromCoreModel(coreModelObject.Resources);
            }
            if (coreModelObject.SecurityRoles != null)
            {
                this.SecurityRoles.ConvertFromCoreModel(coreModelObject.SecurityRoles);
            }
            if (coreModelObject.SecurityTokens != null)
            {
                this.SecurityTokens.ConvertFromCoreModel(coreModelObject.SecurityTokens);
            }
            if (coreModelObject.ServerVariables != null)
            {
                this.ServerVariables.ConvertFromCoreModel(coreModelObject.ServerVariables);
            }
            if (coreModelObject.Sites != null)
            {
                this.Sites.ConvertFromCoreModel(coreModelObject.Sites);
            }
            if (coreModelObject.Skins != null)
            {
                this.Skins.ConvertFromCoreModel(coreModelObject.Skins);
            }
            // DotNetReferences and WebServiceReferences, last by Order in the data contract, are
            // converted here before Themes, Targets and the rest. The order of these blocks is not
            // tied to the Order values.
            if (coreModelObject.DotNetReferences != null)
            {
                this.DotNetReferences.ConvertFromCoreModel(coreModelObject.DotNetReferences);
            }
            if (coreModelObject.WebServiceReferences != null)
            {
                this.WebServiceReferences.ConvertFromCoreModel(coreModelObject.WebServiceReferences);
            }
            if (coreModelObject.Themes != null)
            {
                this.Themes.ConvertFromCoreModel(coreModelObject.Themes);
            }
            if (coreModelObject.Targets != null)
            {
                this.Targets.ConvertFromCoreModel(coreModelObject.Targets);
            }
            if (coreModelObject.WorkAllocationRules != null)
            {
                this.WorkAllocationRules.ConvertFromCoreModel(coreModelObject.WorkAllocationRules);
            }
            if (coreModelObject.WorkTypes != null)
            {
                // WorkTypes is the final collection handled. The method returns nothing; its
                // effect is the updated state of this instance's collections.
                this.WorkTypes.ConvertFromCoreModel(coreModelObject.WorkTypes);
            }
        }
    }
}
