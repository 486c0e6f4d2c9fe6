/*
 * Carries the contents of a package for import and export as a data contract. It holds one
 * collection per kind of item, mostly wrapped identities, plus export options, inclusion flags and
 * a few single objects. The constructor and the OnDeserializing callback both run Initialize. So
 * an instance built in code and one rebuilt by DataContractSerializer start from the same empty
 * collections and defaults before any serialized values are applied. HasArtifactItem then answers
 * whether an item id is in the package. It uses the artifact type to choose which collection to
 * scan and which identity field to compare, and for a few types it reads a flag or tests an object
 * for null instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.CurrencyCodes;
using DalsaTix.Core.Model.Devices;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Core.Model.SpaPackages
{
    /// <summary>
    /// Represents the packaging of spa items
    /// </summary>
    [DataContract]
    public class SpaPackageImportExportData
    {

        #region Constructor

        /// <summary>
        /// All setup is left to Initialize, which the deserialization callback also calls, so
        /// instances built in code and deserialized instances get the same collections and flags.
        /// </summary>
        public SpaPackageImportExportData()
        {
            // Must run before any caller touches the collections, because HasArtifactItem calls
            // FindIndex on them without null checks and a null collection would throw
            // NullReferenceException.
            Initialize();
        }

        #endregion

        #region Data Members
        /// <summary>
        /// Package summary object that has package info.
        /// </summary>
        
        [DataMember]
        public SpaPackageSummary PackageSummary { get; set; }

        /// <summary>
        /// List of all process identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<ProcessIdentity> Processes { get; set; }

        /// <summary>
        /// Initialize fills this with a fresh ProcessExportOptions, so it is non-null unless a
        /// caller or the serialized data assigns null.
        /// </summary>
        [DataMember]
        public ProcessExportOptions ProcessExportOption { get; set; }

        /// <summary>
        /// List of all work allocation rule identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<WorkAllocationRuleIdentity> WorkAllocationRules { get; set; }

        /// <summary>
        /// List of all skin identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<SkinIdentity> Skins { get; set; }

        /// <summary>
        /// List of all business Rule identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<BusinessRuleIdentity> BusinessRules { get; set; }

        /// <summary>
        /// List of all Activity identifiers that are in the package.
        /// </summary>
        
        public ImportExportPackageSummaryCollection<CustomServiceIdentity> CustomServices { get; set; }

        /// <summary>
        /// List of all Activity Group identifiers that are in the package.
        /// </summary>

        public ImportExportPackageSummaryCollection<CustomServiceGroupIdentity> CustomServiceGroups { get; set; }

        /// <summary>
        /// List of all asset identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<AssetIdentity> Assets { get; set; }

        /// <summary>
        /// List of all form item identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<FormIdentity> Forms { get; set; }

        /// <summary>
        /// Starts as a new FormExportOptions from Initialize; this class stores it but never reads
        /// it.
        /// </summary>
        [DataMember]
        public FormExportOptions FormExportOptions { get; set; }

        /// <summary>
        /// List of all navigation menu identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<NavigationMenuIdentity> Navigations { get; set; }

        /// <summary>
        /// List of all device overridable setting identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        public ImportExportPackageSummaryCollection<DeviceOverridableSettings> DeviceSettings { get; set; }

        /// <summary>
        /// List of all site identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<SiteIdentity> Sites { get; set; }

        /// <summary>
        /// List of all theme identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<ThemeIdentity> Themes { get; set; }

        /// <summary>
        /// List of all language identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        public LanguageCollection Languages { get; set; }

        /// <summary>
        /// List of all lookup identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<LookupIdentity> Lookups { get; set; }

        /// <summary>
        /// List of all resource identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<ResourceIdentity> Resources { get; set; }

        /// <summary>
        /// List of all SPP Entity Definition identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<SPPEntityDefinitionIdentity> Entities { get; set; }

        /// <summary>
        /// List of all WorkType identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<WorkQueueDefinitionIdentity> WorkTypes { get; set; }

        /// <summary>
        /// List of all ChecklistTemplateIdentity identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<ChecklistTemplateIdentity> Checklists { get; set; }

        /// <summary>
        /// List of all capture folder type identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<FolderTypeIdentity> Folders { get; set; }

        /// <summary>
        /// List of all document group identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<DocumentGroupIdentity> ExtractionGroups { get; set; }

        /// <summary>
        /// List of all classification identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<ClassificationGroupIdentity> ClassificationGroups { get; set; }

        /// <summary>
        /// List of all formatter component identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<FormatterIdentity> Formatters { get; set; }

        /// <summary>
        /// List of all validators identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<ValidatorIdentity> FieldValidators { get; set; }

        /// <summary>
        /// List of all checklist item identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<ChecklistItemIdentity> ChecklistItems { get; set; }

        /// <summary>
        /// List of all eventdefinitions identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<EventDefinitionIdentity> Events { get; set; }

        /// <summary>
        /// List of all targetdefinitions identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<TargetDefinitionIdentity> Targets { get; set; }

        /// <summary>
        /// List of all alertdefinitions identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<AlertDefinitionIdentity> Alerts { get; set; }

        /// <summary>
        /// Starts as a new AlertExportOptions from Initialize; the Alert case of HasArtifactItem
        /// looks only at Alerts, not at this option.
        /// </summary>
        [DataMember]
        public AlertExportOptions AlertExportOption { get; set; }

        /// <summary>
        /// Scanned by HasArtifactItem for Category artifacts, which matches itemId against each
        /// element's Identity.Id; starts as an empty collection.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<CategoryIdentity> Categories { get; set; }

        /// <summary>
        /// List of all ScanProfiles identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<ScanVrsProfileIdentity> ScanVrsProfiles { get; set; }

        /// <summary>
        /// List of all separation profile identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<SeparationProfileIdentity> SeparationProfiles { get; set; }

        /// <summary>
        /// List of all barcode/patchcode profile identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        public ImportExportPackageSummaryCollection<BarcodePatchcodeProfileIdentity> BarcodePatchcodeProfiles { get; set; }

        /// <summary>
        /// List of all PDF generation profile identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<PdfGenerationProfileIdentity> PdfGenerationProfiles { get; set; }

        /// <summary>
        /// List of all Document conversion profile identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<DocumentConversionProfileIdentity> DocConversionProfiles { get; set; }

        /// <summary>
        /// List of all job scheduler profile identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<JobScheduleIdentity> JobSchedules { get; set; }

        /// <summary>
        /// List of all schedule identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<ScheduleIdentity> Schedules { get; set; }

        /// <summary>
        /// List of all Capture Control Layout identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<CaptureControlLayoutIdentity> CaptureControlLayouts { get; set; }

        /// <summary>
        /// List of all regular expressions identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<RegularExpressionIdentity> RegularExpressions { get; set; }

        /// <summary>
        /// List of all persona identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<PersonaIdentity> Personas { get; set; }

        /// <summary>
        /// List of all server variable identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<VariableIdentity> ServerVariables { get; set; }


        /// <summary>
        /// List of all server variables that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<Variable> ServerVariablesCollection { get; set; }

        /// <summary>
        /// List of all thread pool identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<ThreadPoolIdentity> ThreadPools { get; set; }

        /// <summary>
        /// List of all tag identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<DalsaTix.Core.Model.Tags.TagIdentity> Tags { get; set; }

        /// <summary>
        /// List of all global (ex session) variable identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<SessionVariableIdentity> GlobalVariables { get; set; }

        /// <summary>
        /// List of all global (ex session) variables that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<SessionVariable> GlobalVariablesCollection { get; set; }

        /// <summary>
        /// List of all server XML expression variable identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<VariableIdentity> ServerXmlExpressionVariables { get; set; }

        /// <summary>
        /// List of all DotNet Assembly object identifiers that are in the package.
        /// </summary>
        

        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<DotNetReferenceIdentity> DotNetReferences { get; set; }

        /// <summary>
        /// List of all ServerFile object identifiers that are in the package.
        /// </summary>
        
        [DataMember]
        public ImportExportPackageSummaryCollection<AssetIdentity> MiscellaneousFiles { get; set; }

        /// <summary>
        /// List of all queries that are in the package.
        /// </summary>
        
        [DataMember]
        public ImportExportPackageSummaryCollection<QueryInfo> Queries { get; set; }

        /// <summary>
        /// List of all Form Templates that are in the package.
        /// </summary>
        
        [DataMember]
        public ImportExportPackageSummaryCollection<FormTemplateIdentity> FormTemplates { get; set; }

        /// <summary>
        /// List of all localisations that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId="Localisations", Justification="ok")]
        public SpaPackageItemImportOptionsCollection<LocalisationIdentity> Localisations { get; set; }

        /// <summary>
        /// List of all Admin Package.
        /// </summary>
        
        [DataMember]
        public ImportExportPackageSummaryCollection<SpaPackageIdentity> Packages { get; set; }

        /// <summary>
        /// List of all export connector deployment properties that are in the package.
        /// </summary>
        
        [DataMember]
        public ImportExportPackageSummaryCollection<ConnectorDeploymentProperty> ExportConnectorDeploymentProperties { get; set; }

        /// <summary>
        /// Not set by Initialize, so it holds false, the default for bool; this class stores it
        /// without reading it.
        /// </summary>
        [DataMember]
        public bool ShowProcessAssociations { get; set; }

        /// <summary>
        /// Also left at false by Initialize and not read anywhere in this class.
        /// </summary>
        [DataMember]
        public bool ShowFormAssociations { get; set; }

        /// <summary>
        /// Initialize assigns a new SystemExportOptions, so it starts non-null.
        /// </summary>
        [DataMember]
        public SystemExportOptions SystemExportOptions { get; set; }

        /// <summary>
        /// Left at false by Initialize; only stored here.
        /// </summary>
        [DataMember]
        public bool ShowCategoryAssociations { get; set; }

        /// <summary>
        /// Initialize sets this to null explicitly, so a package whose data carries no version
        /// keeps null, and readers must check for it.
        /// </summary>
        [DataMember]
        public ProductVersionInfo Version { get; set; }

        /// <summary>
        /// List of all document type variants that are in the package.
        /// </summary>
        
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is required as agreed with Arch team")]
        public ImportExportPackageSummaryCollection<VariantIdentity> DocumentTypeVariants { get; set; }

        /// <summary>
        /// Left at false by Initialize; it sits beside ProtectedItems, which starts as an empty
        /// collection, and neither is read by this class.
        /// </summary>
        [DataMember]
        public bool ProtectAllItems { get; set; }

        [DataMember]
        public ProtectedItemCollection ProtectedItems { get; set; }

        /// <summary>
        /// Initialize sets this to true, the only inclusion flag here that defaults on, so a
        /// deserialized package that omits it reads as true.
        /// </summary>
        [DataMember]
        public bool IncludeRoleMembers { get; set; }

        /// <summary>
        /// Defaults to false; HasArtifactItem returns this flag unchanged for the Devices artifact
        /// type, whatever itemId is passed.
        /// </summary>
        [DataMember]
        public bool IncludeDevices { get; set; }

        /// <summary>
        /// This flag and IncludeDeviceSettings both default to false in Initialize and are not read
        /// by this class.
        /// </summary>
        [DataMember]
        public bool IncludeDeviceProfiles { get; set; }

        [DataMember]
        public bool IncludeDeviceSettings { get; set; }

        /// <summary>
        /// Not set by Initialize, so it starts null.
        /// </summary>
        [DataMember]
        public string DeviceResponse { get; set; }

        /// <summary>
        /// Defaults to false; HasArtifactItem returns it directly for the ExportConnectors artifact
        /// type and ignores itemId.
        /// </summary>
        [DataMember]
        public bool ExportConnectorMappings { get; set; }

        /// <summary>
        /// Not set by Initialize, so it stays null unless assigned or present in the serialized
        /// data.
        /// </summary>
        [DataMember]
        public PackageDeployment Deployment { get; set; }

        /// <summary>
        /// For the WebService artifact type, HasArtifactItem compares itemId with each element's
        /// Identity.WebServiceIdentity.Id, one level deeper than most collections.
        /// </summary>
        [DataMember]
        public ImportExportPackageSummaryCollection<WebService> WebServices { get; set; }

        /// <summary>
        /// Matched on Identity.Id for the ImportConnection artifact type.
        /// </summary>
        [DataMember]
        public ImportExportPackageSummaryCollection<ImportConnectionIdentity> ImportConnections { get; set; }

        /// <summary>
        /// Matched on Identity.Identity.Id, because each wrapped element is a summary object that
        /// carries its own Identity.
        /// </summary>
        [DataMember]
        public ImportExportPackageSummaryCollection<ImportSourceSummary> ImportSources { get; set; }

        /// <summary>
        /// Matched the same way as ImportSources, on Identity.Identity.Id.
        /// </summary>
        [DataMember]
        public ImportExportPackageSummaryCollection<OAuthServer.OAuthServer> OAuthServers { get; set; }

        /// <summary>
        /// Initialize assigns a new CaptureSolution, and HasArtifactItem only tests this for null,
        /// so a capture solution counts as present unless this is set to null.
        /// </summary>
        [DataMember]
        public CaptureSolution CaptureSolution { get; set; }

        /// <summary>
        /// Scanned on Identity.Id for the DataModel artifact type; starts empty.
        /// </summary>
        [DataMember]
        public ImportExportPackageSummaryCollection<DataModelIdentity> DataModels
        {
            get;
            set;
        }

        /// <summary>
        /// Starts as a new QuickAppIdentity; the QuickApp case of HasArtifactItem checks only that
        /// this is non-null, not what it holds.
        /// </summary>
        [DataMember]
        public QuickAppIdentity QuickApp { get; set; }

        /// <summary>
        /// Not set by Initialize, so it holds the enum's default value until assigned.
        /// </summary>
        [DataMember]
        public QuickAppType QuickAppType { get; set; }

        /// <summary>
        /// Not set by Initialize, so it starts at default(DateTime), which is DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime QuickAppLastModified { get; set; }

        /// <summary>
        /// Left null by Initialize, unlike the collections above.
        /// </summary>
        [DataMember]
        public PackageItemAssociationCollection PackageItemAssociations { get; set; }

        /// <summary>
        /// Starts empty; HasArtifactItem has no case that reads it.
        /// </summary>
        [DataMember]
        public ImportExportPackageSummaryCollection<CurrencyCode> CurrencyCodes { get; set; }

        /// <summary>
        /// Scanned on Identity.Id for the AIProvider artifact type.
        /// </summary>
        [DataMember]
        public ImportExportPackageSummaryCollection<AIProviderIdentity> AIAgentProviders { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Reports whether the item with the given id is in this package. The artifact type decides
        /// which collection to scan and which field of each element's Identity to compare with ==.
        /// Most cases call FindIndex and treat any index above -1 as found, so an empty collection
        /// gives false. A few cases ignore itemId and return a flag or a null test. The collection
        /// for the chosen case must not be null, or FindIndex throws.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability",
            "CA1506:AvoidExcessiveClassCoupling",
            Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability",
            "CA1505:AvoidUnmaintainableCode",
            Justification = "Required")]
        public bool HasArtifactItem(string itemId, SpaPackageArtifactType artifact)
        {

            // Each case returns at once, so only the collections tied to the given artifact type
            // are examined.
            switch (artifact)
            {
                case SpaPackageArtifactType.Process:
                    {
                        // Example: with itemId "abc" and elements whose Identity.Id are "x" and
                        // "abc", FindIndex returns 1 and the result is true; with no elements it
                        // returns -1 and the result is false.
                        return Processes.FindIndex(x => itemId == x.Identity.Id)
                                 > -1;
                    }
                case SpaPackageArtifactType.BusinessRule:
                    {
                        return BusinessRules.FindIndex(x => itemId == x.Identity.Id)
                                 > -1;
                    }
                case SpaPackageArtifactType.ChecklistItem:
                    {
                        return ChecklistItems.FindIndex(x => itemId == x.Identity.Id)
                                 > -1;
                    }
                case SpaPackageArtifactType.ChecklistTemplate:
                    {
                        return Checklists.FindIndex(x => itemId == x.Identity.Id)
                                 > -1;
                    }
                case SpaPackageArtifactType.Lookup:
                    {
                        return Lookups.FindIndex(x => itemId == x.Identity.Id)
                                 > -1;
                    }
                case SpaPackageArtifactType.Entity:
                    {
                        // Entities compare against the identity's ID property (upper case) rather
                        // than Id.
                        return Entities.FindIndex(x => itemId == x.Identity.ID)
                                 > -1;
                    }
                // Thread pools are the one case that compares ids as numbers instead of strings.
                case SpaPackageArtifactType.ThreadPool:
                    {
                        // itemId is converted to a short inside the lambda, once per element.
                        // Example: "12" becomes 12 and matches an element whose Identity.Id is 12.
                        // A non-numeric string throws FormatException, a value outside -32768 to
                        // 32767 throws OverflowException, and null converts to 0. With an empty
                        // collection the lambda never runs, so no conversion error can occur and
                        // the result is false.
                        return ThreadPools.FindIndex(x => Convert.ToInt16(itemId, CultureInfo.InvariantCulture) == x.Identity.Id)
                                 > -1;
                    }
                case SpaPackageArtifactType.Tag:
                    {
                        // Tags are keyed by Identity.Name, so here itemId must be the tag's name,
                        // not an id.
                        return Tags.FindIndex(x => itemId == x.Identity.Name)
                                 > -1;
                    }
                case SpaPackageArtifactType.RegularExpression:
                    {
                        return RegularExpressions.FindIndex(x => itemId == x.Identity.Id)
                                 > -1;
                    }
                case SpaPackageArtifactType.Persona:
                    {
                        return Personas.FindIndex(x => itemId == x.Identity.Id)
                                 > -1;
                    }
                case SpaPackageArtifactType.Query:
                    {
                        // Each element's Identity is a QueryInfo whose own Identity holds the Id,
                        // hence the two steps.
                        return Queries.FindIndex(x => itemId == x.Identity.Identity.Id)
                                 > -1;
                    }
                case SpaPackageArtifactType.FormTemplates:
                    {
                        return FormTemplates.FindIndex(x => itemId == x.Identity.Id) > -1;
                    }
                case SpaPackageArtifactType.Skin:
                    {
                        return Skins.FindIndex(x => itemId == x.Identity.Id)
                                 > -1;
                    }
                case SpaPackageArtifactType.WorkType:
                    {
                        return WorkTypes.FindIndex(x => itemId == x.Identity.Id)
                               > -1;
                    }
                case SpaPackageArtifactType.JobSchedule:
                    {
                        // Two scans are joined by ||. The first compares itemId with the string
                        // form of Identity.Id, and only if that finds nothing does the second
                        // compare itemId with Identity.ScheduleId. Convert.ToString on a string
                        // with a format provider returns it unchanged, so only the Id side is
                        // really converted. Example: if an element's Id is the integer 7 and its
                        // ScheduleId is "s1", then "7" is found by the first scan and "s1" by the
                        // second.
                        return JobSchedules.FindIndex(
                               x =>
                               Convert.ToString(itemId, CultureInfo.InvariantCulture)
                               == Convert.ToString(x.Identity.Id, CultureInfo.InvariantCulture)) > -1
                               || JobSchedules.FindIndex(x => Convert.ToString(itemId, CultureInfo.InvariantCulture) == x.Identity.ScheduleId)
                               > -1;
                    }
                case SpaPackageArtifactType.WorkAllocationRule:
                    {
                        return WorkAllocationRules.FindIndex(x => itemId == x.Identity.Id)
                               > -1;
                    }
                case SpaPackageArtifactType.Event:
                    {
                        return Events.FindIndex(x => itemId == x.Identity.Id)
                                 > -1;
                    }
                case SpaPackageArtifactType.Target:
                    {
                        return Targets.FindIndex(x => itemId == x.Identity.Id)
                                 > -1;
                    }
                case SpaPackageArtifactType.Alert:
                    {
                        return Alerts.FindIndex(x => itemId == x.Identity.Id)
                                 > -1;
                    }
                case SpaPackageArtifactType.Theme:
                    {
                        return Themes.FindIndex(x => itemId == x.Identity.Id) > -1;
                    }
                case SpaPackageArtifactType.Site:
                    {
                        return Sites.FindIndex(x => itemId == x.Identity.Id) > -1;
                    }
                case SpaPackageArtifactType.Category:
                    {
                        return Categories.FindIndex(x => itemId == x.Identity.Id)
                               > -1;
                    }
                case SpaPackageArtifactType.Resource:
                    {
                        return Resources.FindIndex(x => itemId == x.Identity.Id) > -1;
                    }
                case SpaPackageArtifactType.ServerVariable:
                    {
                        // Looks in ServerVariablesCollection, which holds full Variable objects,
                        // not in ServerVariables or ServerXmlExpressionVariables; the id sits on
                        // Identity.Identity.Id.
                        return ServerVariablesCollection.FindIndex(x => itemId == x.Identity.Identity.Id) > -1;
                    }
                case SpaPackageArtifactType.CaptureControlLayout:
                    {
                        return CaptureControlLayouts.FindIndex(x => itemId == x.Identity.Id) > -1;
                    }
                case SpaPackageArtifactType.ScanVrsProfile:
                    {
                        return ScanVrsProfiles.FindIndex(x => itemId == x.Identity.Id) > -1;
                    }
                case SpaPackageArtifactType.SeparationProfile:
                    {
                        return SeparationProfiles.FindIndex(x => itemId == x.Identity.Id) > -1;
                    }
                case SpaPackageArtifactType.BarcodePatchcodeProfile:
                    {
                        return BarcodePatchcodeProfiles.FindIndex(x => itemId == x.Identity.Id) > -1;
                    }
                case SpaPackageArtifactType.PdfGenerationProfile:
                    {
                        return PdfGenerationProfiles.FindIndex(x => itemId == x.Identity.Id) > -1;
                    }
                case SpaPackageArtifactType.DocumentConversionProfile:
                    {
                        return DocConversionProfiles.FindIndex(x => itemId == x.Identity.Id) > -1;
                    }
                case SpaPackageArtifactType.ClassificationGroup:
                    {
                        return ClassificationGroups.FindIndex(x => itemId == x.Identity.Id) > -1;
                    }
                case SpaPackageArtifactType.ExtractionGroup:
                    {
                        return ExtractionGroups.FindIndex(x => itemId == x.Identity.Id) > -1;
                    }
                case SpaPackageArtifactType.Folder:
                    {
                        return Folders.FindIndex(x => itemId == x.Identity.Id) > -1;
                    }
                case SpaPackageArtifactType.Formatter:
                    {
                        return Formatters.FindIndex(x => itemId == x.Identity.Id) > -1;
                    }
                case SpaPackageArtifactType.FieldValidators:
                    {
                        return FieldValidators.FindIndex(x => itemId == x.Identity.Id) > -1;
                    }
                case SpaPackageArtifactType.Variant:
                    {
                        return DocumentTypeVariants.FindIndex(x => itemId == x.Identity.Id) > -1;
                    }
                case SpaPackageArtifactType.GlobalVariable:
                    {
                        // Likewise uses GlobalVariablesCollection rather than GlobalVariables and
                        // compares Identity.Identity.Id.
                        return GlobalVariablesCollection.FindIndex(x => itemId == x.Identity.Identity.Id) > -1;
                    }
                case SpaPackageArtifactType.Devices:
                    {
                        // Returns the IncludeDevices flag without looking at itemId, so every id
                        // gets the same answer for this type.
                        return IncludeDevices;
                    }

                case SpaPackageArtifactType.ExportConnectors:
                    {
                        // Same as Devices: the ExportConnectorMappings flag answers for every
                        // itemId.
                        return ExportConnectorMappings;
                    }

                case SpaPackageArtifactType.Navigation:
                    {
                        return Navigations.FindIndex(x => itemId == x.Identity.Id) > -1;
                    }

                case SpaPackageArtifactType.Asset:
                    // An asset counts as present if any of three collections holds it. They are
                    // checked in order with short-circuit ||: DotNetReferences by
                    // Identity.ReferenceId, then MiscellaneousFiles and Assets by Identity.Id.
                    // Example: an id held only in Assets still returns true after the first two
                    // scans miss.
                    if (DotNetReferences.FindIndex(x => itemId == x.Identity.ReferenceId) > -1 || MiscellaneousFiles.FindIndex(x => itemId == x.Identity.Id) > -1 || Assets.FindIndex(x => itemId == x.Identity.Id) > -1)
                    {
                        return true;
                    }
                    
                    // Reached only when none of the three scans found a match.
                    return false;
                    

                case SpaPackageArtifactType.CaptureSolution:
                    // Ignores itemId; false only if CaptureSolution has been set to null.
                    return CaptureSolution != null;

                case SpaPackageArtifactType.QuickApp:
                    // Ignores itemId; false only if QuickApp has been set to null.
                    return QuickApp != null;

                case SpaPackageArtifactType.WebService:
                    return WebServices.FindIndex(x => itemId == x.Identity.WebServiceIdentity.Id) > -1;

                case SpaPackageArtifactType.Package:
                    // Matched on Identity.Id against the packages listed in this package.
                    return Packages.FindIndex(x => itemId == x.Identity.Id) > -1;

                case SpaPackageArtifactType.ImportConnection:
                    return ImportConnections.FindIndex(x => itemId == x.Identity.Id) > -1;

                case SpaPackageArtifactType.ImportSource:
                    // The element's Identity is itself an object whose Identity carries the Id.
                    return ImportSources.FindIndex(x => itemId == x.Identity.Identity.Id) > -1;

                case SpaPackageArtifactType.OAuthServer:
                    return OAuthServers.FindIndex(x => itemId == x.Identity.Identity.Id) > -1;

                case SpaPackageArtifactType.DataModel:
                    return DataModels.FindIndex(x => itemId == x.Identity.Id) > -1;

                case SpaPackageArtifactType.AIProvider:
                    return AIAgentProviders.FindIndex(x => itemId == x.Identity.Id) > -1;

                case SpaPackageArtifactType.CustomServiceGroups:
                    // Starts as an empty collection from Initialize, so this gives false until
                    // items are added.
                    return CustomServiceGroups.FindIndex(x => itemId == x.Identity.Id) > -1;

                case SpaPackageArtifactType.CustomServices:
                    return CustomServices.FindIndex(x => itemId == x.Identity.Id) > -1;

                default:
                    // Artifact types with no case above give false for any itemId.
                    return false;
            }
        }

        /// <summary>
        /// Gives every collection and option object a fresh empty instance and sets the inclusion
        /// flags, so HasArtifactItem can scan any collection without null checks. It is called from
        /// both the constructor and OnDeserializing. In the deserialization path, serialized values
        /// are assigned afterwards and replace these defaults, while members missing from the data
        /// keep them. Schedules, Deployment, DeviceResponse and PackageItemAssociations are not
        /// assigned here and start null.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability",
            "CA1506:AvoidExcessiveClassCoupling",
            Justification = "Required")]
        private void Initialize()
        {
            Assets = new ImportExportPackageSummaryCollection<AssetIdentity>();
            Lookups = new ImportExportPackageSummaryCollection<LookupIdentity>();
            Categories = new ImportExportPackageSummaryCollection<CategoryIdentity>();
            Formatters = new ImportExportPackageSummaryCollection<FormatterIdentity>();
            FieldValidators = new ImportExportPackageSummaryCollection<ValidatorIdentity>();
            Navigations = new ImportExportPackageSummaryCollection<NavigationMenuIdentity>();
            Themes = new ImportExportPackageSummaryCollection<ThemeIdentity>();
            Sites = new ImportExportPackageSummaryCollection<SiteIdentity>();
            WorkTypes = new ImportExportPackageSummaryCollection<WorkQueueDefinitionIdentity>();
            JobSchedules = new ImportExportPackageSummaryCollection<JobScheduleIdentity>();
            Processes = new ImportExportPackageSummaryCollection<ProcessIdentity>();
            ServerVariables = new ImportExportPackageSummaryCollection<VariableIdentity>();
            ServerVariablesCollection = new ImportExportPackageSummaryCollection<Variable>();
            ServerXmlExpressionVariables = new ImportExportPackageSummaryCollection<VariableIdentity>();
            Alerts = new ImportExportPackageSummaryCollection<AlertDefinitionIdentity>();
            Targets = new ImportExportPackageSummaryCollection<TargetDefinitionIdentity>();
            Events = new ImportExportPackageSummaryCollection<EventDefinitionIdentity>();
            CaptureControlLayouts = new ImportExportPackageSummaryCollection<CaptureControlLayoutIdentity>();
            ScanVrsProfiles = new ImportExportPackageSummaryCollection<ScanVrsProfileIdentity>();
            SeparationProfiles = new ImportExportPackageSummaryCollection<SeparationProfileIdentity>();
            BarcodePatchcodeProfiles = new ImportExportPackageSummaryCollection<BarcodePatchcodeProfileIdentity>();
            PdfGenerationProfiles = new ImportExportPackageSummaryCollection<PdfGenerationProfileIdentity>();
            DocConversionProfiles = new ImportExportPackageSummaryCollection<DocumentConversionProfileIdentity>();
            ExtractionGroups = new ImportExportPackageSummaryCollection<DocumentGroupIdentity>();
            Folders = new ImportExportPackageSummaryCollection<FolderTypeIdentity>();
            ClassificationGroups = new ImportExportPackageSummaryCollection<ClassificationGroupIdentity>();
            Entities = new ImportExportPackageSummaryCollection<SPPEntityDefinitionIdentity>();
            ThreadPools = new ImportExportPackageSummaryCollection<ThreadPoolIdentity>();
            Tags = new ImportExportPackageSummaryCollection<DalsaTix.Core.Model.Tags.TagIdentity>();
            WorkAllocationRules = new ImportExportPackageSummaryCollection<WorkAllocationRuleIdentity>();
            GlobalVariables = new ImportExportPackageSummaryCollection<SessionVariableIdentity>();
            GlobalVariablesCollection = new ImportExportPackageSummaryCollection<SessionVariable>();
            Forms = new ImportExportPackageSummaryCollection<FormIdentity>();
            ProcessExportOption = new ProcessExportOptions();
            FormExportOptions = new FormExportOptions();
            AlertExportOption = new AlertExportOptions();
            Languages = new LanguageCollection();
            Personas = new ImportExportPackageSummaryCollection<PersonaIdentity>();
            RegularExpressions = new ImportExportPackageSummaryCollection<RegularExpressionIdentity>();
            Skins = new ImportExportPackageSummaryCollection<SkinIdentity>();
            BusinessRules = new ImportExportPackageSummaryCollection<BusinessRuleIdentity>();
            Resources = new ImportExportPackageSummaryCollection<ResourceIdentity>();
            ChecklistItems = new ImportExportPackageSummaryCollection<ChecklistItemIdentity>();
            Checklists = new ImportExportPackageSummaryCollection<ChecklistTemplateIdentity>();
            DotNetReferences = new ImportExportPackageSummaryCollection<DotNetReferenceIdentity>();
            Queries = new ImportExportPackageSummaryCollection<QueryInfo>();
            FormTemplates = new ImportExportPackageSummaryCollection<FormTemplateIdentity>();
            PackageSummary = new SpaPackageSummary();
            Localisations = new SpaPackageItemImportOptionsCollection<LocalisationIdentity>();
            SystemExportOptions = new SystemExportOptions();
            MiscellaneousFiles = new ImportExportPackageSummaryCollection<AssetIdentity>();
            Packages = new ImportExportPackageSummaryCollection<SpaPackageIdentity>();
            WebServices = new ImportExportPackageSummaryCollection<WebService>();
            DeviceSettings = new ImportExportPackageSummaryCollection<DeviceOverridableSettings>();
            DocumentTypeVariants = new ImportExportPackageSummaryCollection<VariantIdentity>();
            ExportConnectorDeploymentProperties = new ImportExportPackageSummaryCollection<ConnectorDeploymentProperty>();
            CustomServices = new ImportExportPackageSummaryCollection<CustomServiceIdentity>();
            CustomServiceGroups = new ImportExportPackageSummaryCollection<CustomServiceGroupIdentity>();
            ProtectedItems = new ProtectedItemCollection();
            ImportConnections = new ImportExportPackageSummaryCollection<ImportConnectionIdentity>();
            ImportSources = new ImportExportPackageSummaryCollection<ImportSourceSummary>();
            OAuthServers = new ImportExportPackageSummaryCollection<OAuthServer.OAuthServer>();
            DataModels = new ImportExportPackageSummaryCollection<DataModelIdentity>();
            CurrencyCodes= new ImportExportPackageSummaryCollection<CurrencyCode>();
            // Explicitly null: unlike the option objects, no default ProductVersionInfo is
            // created.
            Version = null;
            // Role members are included unless a caller or the serialized data turns this off; the
            // device and connector flags below default to off.
            IncludeRoleMembers = true;
            IncludeDevices = false;
            IncludeDeviceProfiles = false;
            IncludeDeviceSettings = false;
            ExportConnectorMappings = false;
            // Creating QuickApp and CaptureSolution here means HasArtifactItem reports both as
            // present by default, because it only tests them for null.
            QuickApp = new QuickAppIdentity();
            CaptureSolution = new CaptureSolution();
            AIAgentProviders = new ImportExportPackageSummaryCollection<AIProviderIdentity>();
        }

        #region On De-Serializing

        /// <summary>
        /// DataContractSerializer does not run constructors, so without this callback every
        /// collection would be null after deserialization. Initialize runs before member values are
        /// read, and those values then overwrite the defaults.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion

        #endregion

    }
}
