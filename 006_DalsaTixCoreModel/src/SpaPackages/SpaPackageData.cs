/*
 * Serializable content manifest of a package, with one collection per kind of item it carries,
 * such as processes, forms, capture profiles, variables and AI providers. It also holds export
 * option objects, include and show flags, and lists for missing associations, errors and
 * deployments. Initialize creates a fresh instance for every collection and option object. It runs
 * from the constructor and, through OnDeserializing, before the serializer fills members, so a new
 * or deserialized instance has empty rather than null collections for anything the payload omits.
 * Among reference-type members only DeviceResponse and GitFolderName start null.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.QuickApps;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.OAuthServer;

namespace DalsaTix.Core.Model.SpaPackages
{
  [DataContract]
  public class SpaPackageData
  {
    [DataMember]
    public ProcessIdentityCollection Processes { get; set; }

    /// <summary>
    /// ProcessExportOption, FormExportOptions, AlertExportOption and SystemExportOptions are single
    /// option objects rather than item lists; each gets a default instance in Initialize.
    /// </summary>
    [DataMember]
    public ProcessExportOptions ProcessExportOption { get; set; }

    [DataMember]
    public WorkAllocationRuleIdentityCollection WorkAllocationRules { get; set; }

    [DataMember]
    public SkinIdentityCollection Skins { get; set; }

    [DataMember]
    public BusinessRuleIdentityCollection BusinessRules { get; set; }

    [DataMember]
    public AssetIdentityCollection Assets { get; set; }

    [DataMember]
    public FormIdentityCollection Forms { get; set; }

    [DataMember]
    public FormTemplateIdentityCollection FormTemplates { get; set; }

    [DataMember]
    public FormExportOptions FormExportOptions { get; set; }

    [DataMember]
    public NavigationMenuIdentityCollection Navigations { get; set; }

    [DataMember]
    public SiteIdentityCollection Sites { get; set; }

    [DataMember]
    public ThemeIdentityCollection Themes { get; set; }

    [DataMember]
    public LanguageCollection Languages { get; set; }

    [DataMember]
    public LookupIdentityCollection Lookups { get; set; }

    [DataMember]
    public ResourceIdentityCollection Resources { get; set; }

    /// <summary>
    /// Entities is typed SPPEntityDefinitionIdentityCollection and WorkTypes is typed
    /// WorkQueueDefinitionIdentityCollection; these property names differ from their element types,
    /// so search by type when tracing a member.
    /// </summary>
    [DataMember]
    public SPPEntityDefinitionIdentityCollection Entities { get; set; }

    [DataMember]
    public WorkQueueDefinitionIdentityCollection WorkTypes { get; set; }

    [DataMember]
    public ChecklistTemplateIdentityCollection Checklists { get; set; }

    [DataMember]
    public DataModelIdentityCollection DataModels { get; set; }

    [DataMember]
    public Capture.FolderTypeIdentityCollection Folders { get; set; }

    /// <summary>
    /// ExtractionGroups holds Capture.DocumentGroupIdentityCollection, another member whose name
    /// does not match its type.
    /// </summary>
    [DataMember]
    public Capture.DocumentGroupIdentityCollection ExtractionGroups { get; set; }

    [DataMember]
    public Capture.ClassificationGroupIdentityCollection ClassificationGroups { get; set; }

    [DataMember]
    public Capture.Formatting.FormatterIdentityCollection Formatters { get; set; }

    [DataMember]
    public Capture.Validation.ValidatorIdentityCollection FieldValidators { get; set; }

    [DataMember]
    public ChecklistItemIdentityCollection ChecklistItems { get; set; }

    [DataMember]
    public EventDefinitionIdentityCollection Events { get; set; }

    [DataMember]
    public TargetDefinitionIdentityCollection Targets { get; set; }

    [DataMember]
    public AlertDefinitionIdentityCollection Alerts { get; set; }

    [DataMember]
    public AlertExportOptions AlertExportOption { get; set; }

    [DataMember]
    public CategoryIdentityCollection Categories { get; set; }

    [DataMember]
    public Capture.Scanning.ScanVrsProfileIdentityCollection ScanVrsProfiles { get; set; }

    [DataMember]
    public Capture.PdfGeneration.PdfGenerationProfileIdentityCollection PdfGenerationProfiles { get; set; }

    [DataMember]
    public Capture.Import.DocConversionProfileIdentityCollection DocumentConversionProfiles { get; set; }

    [DataMember]
    public Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentityCollection BarcodePatchcodeProfiles { get; set; }

    [DataMember]
    public JobScheduleIdentityCollection JobSchedules { get; set; }

    [DataMember]
    public RegularExpressionIdentityCollection RegularExpressions { get; set; }

    [DataMember]
    public PersonaIdentityCollection Personas { get; set; }

    [DataMember]
    public Capture.Separation.SeparationProfileIdentityCollection SeparationProfiles { get; set; }

    [DataMember]
    public QueryInfoCollection Queries { get; set; }

    /// <summary>
    /// The three Show flags and the four Include flags are plain bools that Initialize leaves
    /// alone, so they are false after construction and after deserializing a payload that omits
    /// them.
    /// </summary>
    [DataMember]
    public bool ShowProcessAssociations { get; set; }

    [DataMember]
    public bool ShowFormAssociations { get; set; }

    [DataMember]
    public SystemExportOptions SystemExportOptions { get; set; }

    [DataMember]
    public bool ShowCategoryAssociations { get; set; }

    /// <summary>
    /// Holds SpaPackageIdentity entries, the same identity type the enclosing SpaPackage uses for
    /// itself.
    /// </summary>
    [DataMember]
    public SpaPackageIdentityCollection Packages { get; set; }

    /// <summary>
    /// ProtectedItemsData is a single object, not a list; like the option objects it is given a
    /// default instance in Initialize.
    /// </summary>
    [DataMember]
    public ProtectedItemsData ProtectedItemsData { get; set; }

    [DataMember]
    public Capture.Variant.DocumentTypeVariantCollection DocumentTypeVariantCollection { get; set; }

    [DataMember]
    public SpaPackageItemCollection MissingAssociations { get; set; }

    [DataMember]
    public bool IncludeRoleMembers { get; set; }

    [DataMember]
    public bool IncludeDevices { get; set; }

    [DataMember]
    public bool IncludeDeviceProfiles { get; set; }

    /// <summary>
    /// Has no DataMember attribute, so DataContractSerializer neither writes nor reads it.
    /// Initialize does not set it either, so after deserialization it is always null and any value
    /// exists only on the local object.
    /// </summary>
    public string DeviceResponse { get; set; }

    [DataMember]
    public bool IncludeDeviceSettings { get; set; }

    [DataMember]
    public PackageDeploymentCollection Deployments { get; set; }

    [DataMember]
    public SpaPackageItemErrorCollection ErrorList { get; set; }

    [DataMember]
    public Capture.CaptureControlLayoutIdentityCollection CaptureControlLayouts { get; set; }

    [DataMember]
    public CustomServiceIdentityCollection CustomServiceIdentities { get; set; }

    [DataMember]
    public CustomServiceGroupIdentityCollection CustomServiceGroupIdentities { get; set; }

    /// <summary>
    /// CaptureSolutionIdentity and QuickApp are single identity objects rather than lists;
    /// Initialize still gives each a fresh default instance, so an unset one is an empty identity
    /// and not null.
    /// </summary>
    [DataMember]
    public CaptureSolutionIdentity CaptureSolutionIdentity { get; set; }

    [DataMember]
    public Capture.Import.ImportConnectionIdentityCollection ImportConnections { get; set; }

    [DataMember]
    public Capture.Import.ImportSourceSummaryCollection ImportSources { get; set; }

    [DataMember]
    public OAuthServerIdentityCollection OAuthServers { get; set; }

    [DataMember]
    public QuickAppIdentity QuickApp { get; set; }

    /// <summary>
    /// Not set by Initialize, so it is null unless assigned or present in the payload.
    /// </summary>
    [DataMember]
    public string GitFolderName { get; set; }

    [DataMember]
    public PackageItemAssociationCollection PackageItemAssociations { get; set; }

    /// <summary>
    /// GlobalVariables holds Variables.SessionVariableIdentityCollection and ServerVariables holds
    /// Variables.VariableIdentityCollection, so the session type pairs with the global name; match
    /// on type when changing either.
    /// </summary>
    [DataMember]
    public Variables.SessionVariableIdentityCollection GlobalVariables { get; set; }

    [DataMember]
    public Variables.VariableIdentityCollection ServerVariables { get; set; }

    [DataMember]
    public DotNetReferenceIdentityCollection DotNetReferences { get; set; }

    [DataMember]
    public Model.CurrencyCodes.CurrencyCodeCollection CurrencyCodes { get; set; }

    /// <summary>
    /// Not touched by Initialize, so it keeps the enum's default value unless the payload supplies
    /// one.
    /// </summary>
    [DataMember]
    public Enumerations.QuickAppType QuickAppType { get; set; }

    [DataMember]
    public AIProviderIdentityCollection AIAgentProviders { get; set; }

    public SpaPackageData()
    {
      Initialize();
    }

    /// <summary>
    /// The suppression covers the fact that this method references every member type of the class.
    /// Each new collection or option property needs its own line here, or it stays null after
    /// construction and after deserializing a payload that omits it.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "All members are required")]
    private void Initialize()
    {
      // The assignments do not follow the declaration order; FormTemplates, DataModels and
      // BarcodePatchcodeProfiles, for example, sit elsewhere than their properties. When adding a
      // member, check it against the property list rather than relying on position.
      Processes = new ProcessIdentityCollection();
      ProcessExportOption = new ProcessExportOptions();
      WorkAllocationRules = new WorkAllocationRuleIdentityCollection();
      Skins = new SkinIdentityCollection();
      BusinessRules = new BusinessRuleIdentityCollection();
      Assets = new AssetIdentityCollection();
      Forms = new FormIdentityCollection();
      FormExportOptions = new FormExportOptions();
      Navigations = new NavigationMenuIdentityCollection();
      Sites = new SiteIdentityCollection();
      Themes = new ThemeIdentityCollection();
      Languages = new LanguageCollection();
      Lookups = new LookupIdentityCollection();
      Resources = new ResourceIdentityCollection();
      Entities = new SPPEntityDefinitionIdentityCollection();
      WorkTypes = new WorkQueueDefinitionIdentityCollection();
      Checklists = new ChecklistTemplateIdentityCollection();
      Folders = new Capture.FolderTypeIdentityCollection();
      ExtractionGroups = new Capture.DocumentGroupIdentityCollection();
      ClassificationGroups = new Capture.ClassificationGroupIdentityCollection();
      Formatters = new Capture.Formatting.FormatterIdentityCollection();
      FieldValidators = new Capture.Validation.ValidatorIdentityCollection();
      ChecklistItems = new ChecklistItemIdentityCollection();
      Events = new EventDefinitionIdentityCollection();
      Targets = new TargetDefinitionIdentityCollection();
      Alerts = new AlertDefinitionIdentityCollection();
      AlertExportOption = new AlertExportOptions();
      Categories = new CategoryIdentityCollection();
      ScanVrsProfiles = new Capture.Scanning.ScanVrsProfileIdentityCollection();
      PdfGenerationProfiles = new Capture.PdfGeneration.PdfGenerationProfileIdentityCollection();
      DocumentConversionProfiles = new Capture.Import.DocConversionProfileIdentityCollection();
      JobSchedules = new JobScheduleIdentityCollection();
      RegularExpressions = new RegularExpressionIdentityCollection();
      Personas = new PersonaIdentityCollection();
      SeparationProfiles = new Capture.Separation.SeparationProfileIdentityCollection();
      BarcodePatchcodeProfiles = new Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentityCollection();
      Queries = new QueryInfoCollection();
      SystemExportOptions = new SystemExportOptions();
      Packages = new SpaPackageIdentityCollection();
      ProtectedItemsData = new ProtectedItemsData();
      DocumentTypeVariantCollection = new Capture.Variant.DocumentTypeVariantCollection();
      MissingAssociations = new SpaPackageItemCollection();
      Deployments = new PackageDeploymentCollection();
      FormTemplates = new FormTemplateIdentityCollection();
      ErrorList = new SpaPackageItemErrorCollection();
      CaptureControlLayouts = new Capture.CaptureControlLayoutIdentityCollection();
      CustomServiceIdentities = new CustomServiceIdentityCollection();
      CustomServiceGroupIdentities = new CustomServiceGroupIdentityCollection();
      CaptureSolutionIdentity = new CaptureSolutionIdentity();
      ImportConnections = new Capture.Import.ImportConnectionIdentityCollection();
      ImportSources = new Capture.Import.ImportSourceSummaryCollection();
      OAuthServers = new OAuthServerIdentityCollection();
      DataModels = new DataModelIdentityCollection();
      QuickApp = new QuickAppIdentity();
      PackageItemAssociations = new PackageItemAssociationCollection();
      GlobalVariables = new Variables.SessionVariableIdentityCollection();
      ServerVariables = new Variables.VariableIdentityCollection();
      DotNetReferences = new DotNetReferenceIdentityCollection();
      CurrencyCodes = new DalsaTix.Core.Model.CurrencyCodes.CurrencyCodeCollection();
      AIAgentProviders = new Integration.GenerativeAI.AIProviderIdentityCollection();
    }

    /// <summary>
    /// DataContractSerializer does not run constructors, so this hook is what applies the defaults.
    /// It fires before any member is read, so only members absent from the payload keep these fresh
    /// instances.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      Initialize();
    }
  }
}
