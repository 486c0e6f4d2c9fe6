/*
 * Carries the choices for importing a SPA package as a data contract and converts them to and from
 * the core model's SpaPackageImportOptions. Each item category has a public
 * SpaPackageItemImportOptionsCollection that callers fill. That collection is paired with a
 * private InternalSpaPackageItemImportOptionsCollection that turns SDK items into core items and
 * back. ConvertToCoreModel recreates the private converters, loads each one from its public
 * collection and appends the converted items to a new core object. ConvertFromCoreModel runs the
 * pairs the other way and reassigns the public properties. The constructor builds both sets of
 * members, while OnDeserializing rebuilds only the private set.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Assets;
using Agility.Sdk.Model.BusinessEvents;
using Agility.Sdk.Model.BusinessRules;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Capture.Export;
using Agility.Sdk.Model.Capture.Formatting;
using Agility.Sdk.Model.Capture.Import;
using Agility.Sdk.Model.Capture.PdfGeneration;
using Agility.Sdk.Model.Capture.Scanning;
using Agility.Sdk.Model.Capture.Separation;
using Agility.Sdk.Model.Capture.Validation;
using Agility.Sdk.Model.CaptureSolutions;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Checklists;
using Agility.Sdk.Model.Devices;
using Agility.Sdk.Model.Entities;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.Integration.GenerativeAI;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.JobSchedulers;
using Agility.Sdk.Model.Lookups;
using Agility.Sdk.Model.Navigation;
using Agility.Sdk.Model.OAuthServer;
using Agility.Sdk.Model.Personas;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Queries;
using Agility.Sdk.Model.QuickApps;
using Agility.Sdk.Model.References.DotNet;
using Agility.Sdk.Model.References.WebServices;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Skins;
using Agility.Sdk.Model.Tags;
using Agility.Sdk.Model.Variables;
using Agility.Sdk.Model.WorkAllocation;
using Agility.Sdk.Model.WorkQueueDefinitions;

namespace Agility.Sdk.Model.SpaPackages
{
    using Core = DalsaTix.Core;
    /// <summary>
    /// The data-contract attributes fix the wire name and namespace of this type, and each member's
    /// Order fixes where it is written. Because the type implements IExtensibleDataObject, members
    /// it does not know are kept in ExtensionData during deserialization and written back on
    /// serialization, so they pass through unchanged. The ICoreModelConvertible interface binds
    /// this type to the core SpaPackageImportOptions through ConvertToCoreModel and
    /// ConvertFromCoreModel.
    /// </summary>
    [SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "It is required")]
    [KnownType(typeof(SpaPackageImportOptions))]
    [DataContract(
        Name = nameof(SpaPackageImportOptions),
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SpaPackageImportOptions
        : IExtensibleDataObject, INotifyPropertyChanged,
        ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.SpaPackageImportOptions>
    {
        /// <summary>
        /// After construction, no member set by the two initializers is null: each public
        /// collection is empty, each option object holds a default instance, and each private
        /// converter is newly constructed. SelectedDeployment, Languages and ExtensionData are not
        /// set here and start as null.
        /// </summary>
        public SpaPackageImportOptions()
        {
            // The two initializers write disjoint members, public and private respectively, so
            // swapping these two calls would not change the resulting state.
            InitializePublicFields();

            // The same method runs again from OnDeserializing and at the top of
            // ConvertToCoreModel, so the converters created here are replaced on those paths.
            InitializePrivateFields();
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets processes to be published.
        /// </summary>
        [DataMember(Name = nameof(Processes), Order = 1)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<ProcessIdentity> Processes
        { get; set; }

        /// <summary>
        /// Gets or sets skins to be published.
        /// </summary>
        [DataMember(Name = nameof(Skins), Order = 2)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<SkinIdentity> Skins
        { get; set; }

        /// <summary>
        /// Gets or sets work allocation rules to be published.
        /// </summary>
        [DataMember(Name = nameof(WorkAllocationRules), Order = 3)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<WorkAllocationRuleIdentity> WorkAllocationRules
        { get; set; }

        /// <summary>
        /// Gets or sets business rules to be published.
        /// </summary>
        [DataMember(Name = nameof(BusinessRules), Order = 4)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<BusinessRuleIdentity> BusinessRules
        { get; set; }

        /// <summary>
        /// Gets or sets server variables to be published.
        /// </summary>
        [DataMember(Name = nameof(ServerVariables), Order = 5)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<VariableIdentity> ServerVariables
        { get; set; }

        /// <summary>
        /// Gets or sets global variables to be published.
        /// </summary>
        [DataMember(Name = nameof(GlobalVariables), Order = 6)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<SessionVariableIdentity> GlobalVariables
        { get; set; }

        /// <summary>
        /// Gets or sets server variables to be published.
        /// </summary>
        [DataMember(Name = nameof(ServerVariablesCollection), Order = 7)]
        public SpaPackageItemImportOptionsCollection<Agility.Sdk.Model.Variables.Variable> ServerVariablesCollection
        { get; set; }

        /// <summary>
        /// Gets or sets global variables to be published.
        /// </summary>
        [DataMember(Name = nameof(GlobalVariablesCollection), Order = 8)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<SessionVariable> GlobalVariablesCollection
        { get; set; }

        /// <summary>
        /// Gets or sets the non-projects assets to import.
        /// </summary>
        [DataMember(Name = nameof(Assets), Order = 9)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<AssetIdentity> Assets
        { get; set; }

        /// <summary>
        /// Gets or sets the .Net references to import.
        /// </summary>
        [DataMember(Name = nameof(DotNetReferences), Order = 10)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<DotNetReferenceIdentity> DotNetReferences
        { get; set; }

        /// <summary>
        /// Gets or sets forms to be published.
        /// </summary>
        [DataMember(Name = nameof(Forms), Order = 11)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<FormIdentity> Forms
        { get; set; }

        /// <summary>
        /// Gets or sets sites to be published.
        /// </summary>
        [DataMember(Name = nameof(Sites), Order = 12)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<SiteIdentity> Sites
        { get; set; }

        /// <summary>
        /// Gets or sets themes to be published.
        /// </summary>
        [DataMember(Name = nameof(Themes), Order = 13)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<ThemeIdentity> Themes
        { get; set; }

        /// <summary>
        /// Gets or sets nav menus to be published.
        /// </summary>
        [DataMember(Name = nameof(Navigations), Order = 14)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<NavigationMenuIdentity> Navigations
        { get; set; }

        /// <summary>
        /// Gets or sets application languages to be published.
        /// </summary>
        [DataMember(Name = "Languages", Order = 15)]
        public LanguageCollection Languages
        { get; set; }

        /// <summary>
        /// Gets or sets lookups to be published.
        /// </summary>
        [DataMember(Name = nameof(Lookups), Order = 16)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<LookupIdentity> Lookups
        { get; set; }

        /// <summary>
        /// Gets or sets resources to be published.
        /// </summary>
        [DataMember(Name = nameof(Resources), Order = 17)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<ResourceIdentity> Resources
        { get; set; }

        /// <summary>
        /// Gets or sets entities to be published.
        /// </summary>
        [DataMember(Name = nameof(Entities), Order = 18)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<EntityDefinitionIdentity> Entities
        { get; set; }

        /// <summary>
        /// Gets or sets Work types to be published.
        /// </summary>
        [DataMember(Name = nameof(WorkTypes), Order = 19)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<WorkQueueDefinitionIdentity> WorkTypes
        { get; set; }

        /// <summary>
        /// Gets or sets checklists to be published.
        /// </summary>
        [DataMember(Name = nameof(CheckLists), Order = 20)]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "CheckLists", Justification = "ok")]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<ChecklistTemplateIdentity> CheckLists
        { get; set; }

        /// <summary>
        /// Gets or sets checklist items to be published.
        /// </summary>
        [DataMember(Name = nameof(ChecklistItems), Order = 21)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<ChecklistItemIdentity> ChecklistItems
        { get; set; }

        /// <summary>
        /// Gets or sets Folders to be published.
        /// </summary>
        [DataMember(Name = nameof(Folders), Order = 22)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<FolderTypeIdentity> Folders
        { get; set; }

        /// <summary>
        /// Gets or sets Extraction groups to be published.
        /// </summary>
        [DataMember(Name = nameof(ExtractionGroups), Order = 23)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<DocumentGroupIdentity> ExtractionGroups
        { get; set; }

        /// <summary>
        /// Gets or sets classifications to be published.
        /// </summary>
        [DataMember(Name = nameof(ClassificationGroups), Order = 24)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<ClassificationGroupIdentity> ClassificationGroups
        { get; set; }

        /// <summary>
        /// Gets or sets formatters to be published.
        /// </summary>
        [DataMember(Name = nameof(Formatters), Order = 25)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<FormatterIdentity> Formatters
        { get; set; }

        /// <summary>
        /// Gets or sets Events to be published.
        /// </summary>
        [DataMember(Name = nameof(Events), Order = 26)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<EventDefinitionIdentity> Events
        { get; set; }

        /// <summary>
        /// Gets or sets Targets to be published.
        /// </summary>
        [DataMember(Name = nameof(Targets), Order = 27)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<TargetDefinitionIdentity> Targets
        { get; set; }

        /// <summary>
        /// Gets or sets alert templates to be published.
        /// </summary>
        [DataMember(Name = nameof(Alerts), Order = 28)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<AlertDefinitionIdentity> Alerts
        { get; set; }

        /// <summary>
        /// Gets or sets categories to be published.
        /// </summary>
        [DataMember(Name = nameof(Categories), Order = 29)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<CategoryIdentity> Categories
        { get; set; }

        /// <summary>
        /// Gets or sets scan vrs profiles to be published.
        /// </summary>
        [DataMember(Name = nameof(ScanProfiles), Order = 30)]
        public SpaPackageItemImportOptionsCollection<ScanVrsProfileIdentity> ScanProfiles
        { get; set; }

        /// <summary>
        /// Gets or sets separation profiles to be published.
        /// </summary>
        [DataMember(Name = "SeparationProfiles", Order = 31)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<SeparationProfileIdentity> SeparationProfiles
        { get; set; }

        /// <summary>
        /// Gets or sets PDFGenerationProfiles to be published.
        /// </summary>
        [DataMember(Name = nameof(PdfGenerationProfiles), Order = 32)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<PdfGenerationProfileIdentity> PdfGenerationProfiles
        { get; set; }

        /// <summary>
        /// Gets or sets DocumentConversionProfiles to be published.
        /// </summary>
        [DataMember(Name = nameof(DocumentConversionProfiles), Order = 33)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<DocumentConversionProfileIdentity> DocumentConversionProfiles
        { get; set; }

        /// <summary>
        /// Gets or sets ProjectsInfo to be published.
        /// </summary>
        [DataMember(Name = nameof(ProjectsInfo), Order = 34)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<ProjectIdentity> ProjectsInfo
        { get; set; }

        /// <summary>
        /// Gets or sets job schedules to be published.
        /// </summary>
        [DataMember(Name = nameof(JobSchedules), Order = 35)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<JobScheduleIdentity> JobSchedules
        { get; set; }

        /// <summary>
        /// Gets or sets regular expressions to be published.
        /// </summary>
        [DataMember(Name = nameof(RegularExpressions), Order = 36, IsRequired = false)]
        public SpaPackageItemImportOptionsCollection<RegularExpressionIdentity> RegularExpressions
        { get; set; }

        /// <summary>
        /// Gets or sets personas to be published.
        /// </summary>
        [DataMember(Name = nameof(Personas), Order = 37)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<PersonaIdentity> Personas
        { get; set; }

        /// <summary>
        /// Gets or sets thread pools to be published.
        /// </summary>
        [DataMember(Name = nameof(ThreadPools), Order = 38)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<ThreadPoolIdentity> ThreadPools
        { get; set; }

        /// <summary>
        /// Gets or sets tags to be published.
        /// </summary>
        [DataMember(Name = nameof(Tags), Order = 39)]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "It is required")]
        public SpaPackageItemImportOptionsCollection<TagIdentity> Tags
        { get; set; }

        /// <summary>
        /// Gets or sets process import options.
        /// </summary>
        [DataMember(Name = nameof(ProcessImportOptions), Order = 40)]
        public ProcessImportOptions ProcessImportOptions
        { get; set; }

        /// <summary>
        /// Gets or sets form import options.
        /// </summary>
        [DataMember(Name = nameof(FormImportOptions), Order = 41)]
        public FormImportOptions FormImportOptions
        { get; set; }

        /// <summary>
        /// Gets or sets process (business flow) definition queries to be published.
        /// </summary>
        [DataMember(Name = nameof(Queries), Order = 42)]
        public SpaPackageItemImportOptionsCollection<QueryInfo> Queries
        { get; set; }

        /// <summary>
        /// Gets or sets form templates to be published.
        /// </summary>
        [DataMember(Name = nameof(FormTemplates), Order = 43)]
        public SpaPackageItemImportOptionsCollection<FormTemplateIdentity> FormTemplates
        { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to overwrite non-versioned items.
        /// </summary>
        [DataMember(Name = "OverwriteNonVersionedItems", Order = 44)]
        public bool OverwriteNonVersionedItems
        { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to overwrite existing server variables.
        /// </summary>
        [DataMember(Name = nameof(OverwriteExistingServerVariables), Order = 45, IsRequired = false)]
        public bool OverwriteExistingServerVariables
        { get; set; }

        /// <summary>
        /// Gets or sets the miscellaneous files.
        /// </summary>
        /// <value>
        /// The miscellaneous files.
        /// </value>
        [DataMember(Name = nameof(MiscellaneousFiles), Order = 46, IsRequired = false)]
        public SpaPackageItemImportOptionsCollection<AssetIdentity> MiscellaneousFiles
        {
            // This collection shares the AssetIdentity item type with Assets but has its own
            // converter, _MiscellaneousFiles, and its own core list. Items chosen here therefore
            // never appear in the core Assets list, and items chosen in Assets never appear here.
            get;
            set;
        }

        /// <summary>
        /// This is an option object, not a collection. ConvertToCoreModel sends a new default core
        /// SystemExportOptions when this is null. ConvertFromCoreModel calls ConvertFromCoreModel
        /// on the instance held here instead of replacing it, so an instance must be present
        /// whenever the core value is non-null; the constructor provides one.
        /// </summary>
        [DataMember(Name = nameof(SystemExportOptions), Order = 47, IsRequired = false)]
        public SystemExportOptions SystemExportOptions
        {
            get;
            set;
        }

        /// <summary>
        /// Identities of other SPA packages. They are converted through the private _Packages pair
        /// in both directions, in the same way as the item collections above.
        /// </summary>
        [DataMember(Name = nameof(Packages), Order = 48, IsRequired = false)]
        public SpaPackageItemImportOptionsCollection<SpaPackageIdentity> Packages { get; set; }

        /// <summary>
        /// Kept as a short on the wire. ConvertToCoreModel casts it to the core
        /// SpaPackageImportType enum and ConvertFromCoreModel casts it back. A C# enum cast does
        /// not check that the number is a named member, so a value such as 7 passes through as
        /// (SpaPackageImportType)7 either way.
        /// </summary>
        [DataMember(Name = nameof(SpaPackageImportType), Order = 49, IsRequired = false)]
        public short SpaPackageImportType { get; set; }

        /// <summary>
        /// Not created by the constructor, so it is null until a caller or the payload sets it.
        /// ConvertToCoreModel converts it only when it is non-null. ConvertFromCoreModel assigns
        /// and fills a new instance only when the core value is non-null, and otherwise keeps what
        /// is here.
        /// </summary>
        [DataMember(Name = nameof(SelectedDeployment), Order = 50, IsRequired = false)]
        public PackageDeployment SelectedDeployment { get; set; }

        /// <summary>
        /// Gets or sets Web Services to be published.
        /// </summary>
        [DataMember(Name = nameof(WebServices), Order = 51, IsRequired = false)]
        public SpaPackageItemImportOptionsCollection<WebServiceReferenceIdentity> WebServices
        { get; set; }

        /// <summary>
        /// Gets or sets .Net Web Services to be published.
        /// </summary>
        [DataMember(Name = nameof(WebServiceReferences), Order = 52, IsRequired = false)]
        public SpaPackageItemImportOptionsCollection<WebServiceReference> WebServiceReferences
        { get; set; }

        /// <summary>
        /// Gets or sets device settings to be published.
        /// </summary>
        [DataMember(Name = nameof(DeviceSettings), Order = 53, IsRequired = false)]
        public SpaPackageItemImportOptionsCollection<DeviceOverridableSettings> DeviceSettings
        { get; set; }

        /// <summary>
        /// Gets or sets an indicator that overwrite device information.
        /// </summary>
        /// <value>
        /// The overwrite existing device.
        /// </value>
        [DataMember(Name = nameof(OverwriteExistingDevices), Order = 54, IsRequired = false)]
        public bool OverwriteExistingDevices { get; set; }

        /// <summary>
        /// Gets or sets an indicator that whether to overwrite existing device profile or not.
        /// </summary>
        /// <value>
        /// The overwrite existing device profile.
        /// </value>
        [DataMember(Name = nameof(OverwriteExistingDeviceProfiles), Order = 55, IsRequired = false)]
        public bool OverwriteExistingDeviceProfiles { get; set; }

        /// <summary>
        /// Gets or sets an indicator that whether to overwrite existing device settings overrides or not.
        /// </summary>
        /// <value>
        /// The overwrite existing device settings.
        /// </value>
        [DataMember(Name = nameof(OverwriteExistingDeviceSettings), Order = 56, IsRequired = false)]
        public bool OverwriteExistingDeviceSettings { get; set; }

        /// <summary>
        /// Gets or sets an indicator that whether to overwrite web service references or not.
        /// </summary>
        /// <value>
        /// The overwrite web service references.
        /// </value>
        [DataMember(Name = nameof(OverwriteWebServiceReferences), Order = 57, IsRequired = false)]
        public bool OverwriteWebServiceReferences { get; set; }

        /// <summary>
        /// Gets or sets the export connector deployment properties.
        /// </summary>
        /// <value>
        /// The export connector deployment properties.
        /// </value>
        [DataMember(Name = nameof(ExportConnectorDeploymentProperties), Order = 58, IsRequired = false)]
        public SpaPackageItemImportOptionsCollection<ConnectorDeploymentProperty> ExportConnectorDeploymentProperties
        {
            // Holds ConnectorDeploymentProperty objects rather than identities. ConvertToCoreModel
            // feeds them to _ExportConnectorDeploymentProperties and appends the converted objects
            // to the core list of the same name. ConvertFromCoreModel reassigns this property from
            // that converter's ConvertToSdkCollection.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a collection of capture control layouts to be imported.
        /// </summary>
        [DataMember(Name = nameof(CaptureControlLayouts), Order = 59, IsRequired = false)]
        public SpaPackageItemImportOptionsCollection<CaptureControlLayoutIdentity> CaptureControlLayouts
        {
            // Created empty by InitializePublicFields, so callers can add layouts right after
            // construction. Both conversion methods move its items through the
            // _CaptureControlLayouts pair.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets custom services to be published.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = nameof(CustomServices), Order = 60, IsRequired = false)]
        public SpaPackageItemImportOptionsCollection<CustomServiceIdentity> CustomServices { get; set; }

        /// <summary>
        /// Gets or sets custom service groups to be published.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = nameof(CustomServiceGroups), Order = 61, IsRequired = false)]
        public SpaPackageItemImportOptionsCollection<CustomServiceGroupIdentity> CustomServiceGroups { get; set; }

        /// <summary>
        /// Gets or sets the field validators to be published.
        /// </summary>
        /// <value>The field validators to be exported.</value>
        [SuppressMessage(
           "Microsoft.Design",
           "CA1006:DoNotNestGenericTypesInMemberSignatures",
           Justification = "It is required")]
        [DataMember(Name = nameof(FieldValidators), Order = 62, IsRequired = false)]
        public SpaPackageItemImportOptionsCollection<ValidatorIdentity> FieldValidators { get; set; }

        /// <summary>
        /// Gets or sets the capture solution.
        /// </summary>
        [DataMember(Name = nameof(CaptureSolution), Order = 63, IsRequired = false)]
        public CaptureSolution CaptureSolution { get; set; }

        /// <summary>
        /// Gets or sets Import connections to be published.
        /// </summary>
        [DataMember(Name = nameof(ImportConnections), Order = 64, IsRequired = false)]
        public SpaPackageItemImportOptionsCollection<ImportConnectionIdentity> ImportConnections
        { get; set; }

        /// <summary>
        /// Gets or sets the sources to be published.
        /// </summary>
        [DataMember(Name = nameof(ImportSources), Order = 64, IsRequired = false)]
        public SpaPackageItemImportOptionsCollection<ImportSourceSummary> ImportSources
        { get; set; }

        /// <summary>
        /// Gets or sets oAuthServers to be published.
        /// </summary>
        [DataMember(Name = nameof(OAuthServers), Order = 65, IsRequired = false)]
        public SpaPackageItemImportOptionsCollection<OAuthServer.OAuthServer> OAuthServers
        { get; set; }

        /// <summary>
        /// Gets or sets DataModeles to be published.
        /// </summary>
        [DataMember(Name = nameof(DataModels), Order = 66, IsRequired = false)]
        public SpaPackageItemImportOptionsCollection<DataModelIdentity> DataModels
        { get; set; }

        /// <summary>
        /// Gets or sets the quick app.
        /// </summary>
        [DataMember(Name = nameof(QuickApp), Order = 67, IsRequired = false)]
        public QuickAppIdentity QuickApp { get; set; }

        /// <summary>
        /// Gets or sets AI Agent providers to be published.
        /// </summary>
        [DataMember(Name = nameof(AIAgentProviders), Order = 68, IsRequired = false)]
        public SpaPackageItemImportOptionsCollection<AIProviderIdentity> AIAgentProviders { get; set; }

        /// <summary>
        /// Gets or sets extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// The private converters start here; each pairs an SDK item type with its core
        /// counterpart. ConvertToCoreModel loads one from the matching public collection and reads
        /// it back in core form. ConvertFromCoreModel loads it from the core list and reads it back
        /// as an SDK collection. This one has no DataMember, so it is not serialized, and after
        /// deserialization it holds the instance OnDeserializing created.
        /// </summary>
        private InternalSpaPackageItemImportOptionsCollection<ProcessIdentity,
            DalsaTix.Core.Model.Processes.ProcessIdentity> _Processes { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<SkinIdentity, DalsaTix.Core.Model.Skins.SkinIdentity> _Skins
        { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<WorkAllocationRuleIdentity,
            DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentity> _WorkAllocationRules { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<BusinessRuleIdentity,
            DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity> _BusinessRules { get; set; }

        /// <summary>
        /// Pairs VariableIdentity with the core VariableIdentity for the public ServerVariables.
        /// Full variable objects travel separately through _ServerVariablesCollection.
        /// </summary>
        private InternalSpaPackageItemImportOptionsCollection<VariableIdentity,
            DalsaTix.Core.Model.Variables.VariableIdentity> _ServerVariables { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<SessionVariableIdentity,
            DalsaTix.Core.Model.Variables.SessionVariableIdentity> _GlobalVariables { get; set; }

        /// <summary>
        /// Converts whole SessionVariable objects for GlobalVariablesCollection, while
        /// _GlobalVariables converts only SessionVariableIdentity values. The two feed different
        /// core lists, and neither reads the other.
        /// </summary>
        private InternalSpaPackageItemImportOptionsCollection<SessionVariable,
            DalsaTix.Core.Model.Variables.SessionVariable> _GlobalVariablesCollection { get; set; }

        /// <summary>
        /// The SDK type is written with its full namespace, as on the public
        /// ServerVariablesCollection, so it resolves to Agility.Sdk.Model.Variables.Variable and is
        /// paired with the core Variable.
        /// </summary>
        private InternalSpaPackageItemImportOptionsCollection<Agility.Sdk.Model.Variables.Variable,
            DalsaTix.Core.Model.Variables.Variable> _ServerVariablesCollection { get; set; }

        /// <summary>
        /// Used for Assets only. MiscellaneousFiles has its own converter of the same two types,
        /// _MiscellaneousFiles.
        /// </summary>
        private InternalSpaPackageItemImportOptionsCollection<AssetIdentity,
            DalsaTix.Core.Model.Assets.AssetIdentity> _Assets { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<DotNetReferenceIdentity,
            DalsaTix.Core.Model.References.DotNet.DotNetReferenceIdentity> _DotNetReferences { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<FormIdentity,
            DalsaTix.Core.Model.Forms.FormIdentity> _Forms { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<SiteIdentity,
            DalsaTix.Core.Model.Forms.SiteIdentity> _Sites { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<ThemeIdentity,
            DalsaTix.Core.Model.Forms.ThemeIdentity> _Themes { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<NavigationMenuIdentity,
            DalsaTix.Core.Model.Navigation.NavigationMenuIdentity> _Navigations { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<LookupIdentity,
            DalsaTix.Core.Model.Lookups.LookupIdentity> _Lookups { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<ResourceIdentity,
            DalsaTix.Core.Model.Resources.ResourceIdentity> _Resources { get; set; }

        /// <summary>
        /// Here the SDK and core item types have different names: EntityDefinitionIdentity on the
        /// SDK side and SPPEntityDefinitionIdentity on the core side. A search for one name will
        /// not find the other.
        /// </summary>
        private InternalSpaPackageItemImportOptionsCollection<EntityDefinitionIdentity,
            DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity> _Entities { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<WorkQueueDefinitionIdentity,
            DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity> _WorkTypes { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<ChecklistTemplateIdentity,
            DalsaTix.Core.Model.Checklists.ChecklistTemplateIdentity> _CheckLists { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<ChecklistItemIdentity,
            DalsaTix.Core.Model.Checklists.ChecklistItemIdentity> _ChecklistItems { get; set; }

        /// <summary>
        /// Backs the public Folders property, whose FolderTypeIdentity items pair with the core
        /// capture FolderTypeIdentity.
        /// </summary>
        private InternalSpaPackageItemImportOptionsCollection<FolderTypeIdentity,
            DalsaTix.Core.Model.Capture.FolderTypeIdentity> _Folders { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<DocumentGroupIdentity,
            DalsaTix.Core.Model.Capture.DocumentGroupIdentity> _ExtractionGroups { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<ClassificationGroupIdentity,
            DalsaTix.Core.Model.Capture.ClassificationGroupIdentity> _ClassificationGroups { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<FormatterIdentity,
            DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity> _Formatters { get; set; }

        /// <summary>
        /// Backs FieldValidators; the core counterpart comes from the capture validation namespace.
        /// </summary>
        private InternalSpaPackageItemImportOptionsCollection<ValidatorIdentity,
            DalsaTix.Core.Model.Capture.Validation.ValidatorIdentity> _FieldValidators
        { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<EventDefinitionIdentity,
            DalsaTix.Core.Model.BusinessEvents.EventDefinitionIdentity> _Events { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<TargetDefinitionIdentity,
            DalsaTix.Core.Model.BusinessEvents.TargetDefinitionIdentity> _Targets { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<AlertDefinitionIdentity,
            DalsaTix.Core.Model.BusinessEvents.AlertDefinitionIdentity> _Alerts { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<CategoryIdentity,
            DalsaTix.Core.Model.Categories.CategoryIdentity> _Categories { get; set; }

        /// <summary>
        /// Marked DataMember, so unlike the unmarked converters above, this private member is part
        /// of the data contract and is written under its own name. It converts the items of the
        /// public ScanProfiles property. A value read from the payload replaces the converter
        /// OnDeserializing made. ConvertToCoreModel recreates all converters before use, however,
        /// so such a value does not reach the core object.
        /// </summary>
        [DataMember]
        private InternalSpaPackageItemImportOptionsCollection<ScanVrsProfileIdentity,
            DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentity> _ScanVrsProfiles { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<SeparationProfileIdentity,
            DalsaTix.Core.Model.Capture.Separation.SeparationProfileIdentity> _SeparationProfiles { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<PdfGenerationProfileIdentity,
            DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileIdentity> _PdfGenerationProfiles { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<DocumentConversionProfileIdentity,
            DalsaTix.Core.Model.Capture.Import.DocumentConversionProfileIdentity> _DocumentConversionProfiles { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<ProjectIdentity,
            DalsaTix.Core.Model.Capture.Projects.ProjectIdentity> _ProjectsInfo { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<JobScheduleIdentity,
            DalsaTix.Core.Model.JobSchedulers.JobScheduleIdentity> _JobSchedules { get; set; }

        /// <summary>
        /// Another serialized private converter, backing RegularExpressions. The recreation at the
        /// start of ConvertToCoreModel applies to it in the same way.
        /// </summary>
        [DataMember]
        private InternalSpaPackageItemImportOptionsCollection<
            RegularExpressionIdentity, DalsaTix.Core.Model.Server.RegularExpressionIdentity> _RegularExpressions { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<PersonaIdentity,
            DalsaTix.Core.Model.Personas.PersonaIdentity> _Personas { get; set; }

        private InternalSpaPackageItemImportOptionsCollection<ThreadPoolIdentity,
            DalsaTix.Core.Model.Processes.ThreadPoolIdentity> _ThreadPools { get; set; }

        /// <summary>
        /// Backs Queries, whose items are QueryInfo objects rather than identity types. It is
        /// serialized like the other DataMember converters.
        /// </summary>
        [DataMember]
        private InternalSpaPackageItemImportOptionsCollection<QueryInfo,
            DalsaTix.Core.Model.Queries.QueryInfo> _Queries { get; set; }

        [DataMember]
        private InternalSpaPackageItemImportOptionsCollection<FormTemplateIdentity,
            DalsaTix.Core.Model.Forms.FormTemplateIdentity> _FormTemplates { get; set; }

        /// <summary>
        /// Serialized private converter for MiscellaneousFiles. It is a separate instance from
        /// _Assets, even though both pair the same SDK and core AssetIdentity types.
        /// </summary>
        [DataMember]
        private InternalSpaPackageItemImportOptionsCollection<AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity> _MiscellaneousFiles
        {
            get; set;
        }

        /// <summary>
        /// Backs Packages, pairing the SDK SpaPackageIdentity with the core SpaPackageIdentity.
        /// </summary>
        [DataMember]
        private InternalSpaPackageItemImportOptionsCollection<SpaPackageIdentity, DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity>
            _Packages { get; set; }

        /// <summary>
        /// Pairs the SDK WebServiceReferenceIdentity with the core WebServiceIdentity. Despite the
        /// names, the public WebServices list maps to the core WebServices list, not to
        /// WebServiceReferences.
        /// </summary>
        [DataMember]
        private InternalSpaPackageItemImportOptionsCollection<WebServiceReferenceIdentity, DalsaTix.Core.Model.References.WebServices.WebServiceIdentity> _WebServices
        {
            get; set;
        }

        /// <summary>
        /// Converts full WebServiceReference objects to the core WebService type for the public
        /// WebServiceReferences list. It is separate from the identity-only _WebServices.
        /// </summary>
        [DataMember]
        private InternalSpaPackageItemImportOptionsCollection<WebServiceReference, DalsaTix.Core.Model.References.WebServices.WebService> _WebServiceReferences
        {
            get; set;
        }

        /// <summary>
        /// Backs DeviceSettings. In ConvertToCoreModel its conversion sits near the device
        /// overwrite flags, but each flag is copied on its own and none of them reads this
        /// converter.
        /// </summary>
        [DataMember]
        private InternalSpaPackageItemImportOptionsCollection<DeviceOverridableSettings, DalsaTix.Core.Model.Devices.DeviceOverridableSettings> _DeviceSettings
        {
            get; set;
        }

        [DataMember]
        private InternalSpaPackageItemImportOptionsCollection<ConnectorDeploymentProperty,
            DalsaTix.Core.Model.Capture.Export.ConnectorDeploymentProperty> _ExportConnectorDeploymentProperties { get; set; }

        [DataMember]
        private InternalSpaPackageItemImportOptionsCollection<CaptureControlLayoutIdentity,
            DalsaTix.Core.Model.Capture.CaptureControlLayoutIdentity> _CaptureControlLayouts { get; set; }

        [DataMember]
        private InternalSpaPackageItemImportOptionsCollection<CustomServiceIdentity, DalsaTix.Core.Model.Activities.CustomServiceIdentity> _CustomServices
        { get; set; }

        [DataMember]
        private InternalSpaPackageItemImportOptionsCollection<CustomServiceGroupIdentity, DalsaTix.Core.Model.Activities.CustomServiceGroupIdentity> _CustomServiceGroups
        {
            get; set;
        }

        [DataMember]
        private InternalSpaPackageItemImportOptionsCollection<ImportConnectionIdentity,
            DalsaTix.Core.Model.Capture.Import.ImportConnectionIdentity> _ImportConnections { get; set; }

        [DataMember]
        private InternalSpaPackageItemImportOptionsCollection<ImportSourceSummary,
            DalsaTix.Core.Model.Capture.Import.ImportSourceSummary> _ImportSources { get; set; }

        /// <summary>
        /// The SDK type is qualified as OAuthServer.OAuthServer because, inside this namespace, a
        /// bare OAuthServer resolves to the namespace of the same name.
        /// </summary>
        [DataMember]
        private InternalSpaPackageItemImportOptionsCollection<OAuthServer.OAuthServer,
            DalsaTix.Core.Model.OAuthServer.OAuthServer> _OAuthServers { get; set; }

        /// <summary>
        /// Backs DataModels, pairing the SDK and core DataModelIdentity types from the server
        /// namespaces.
        /// </summary>
        [DataMember]
        private InternalSpaPackageItemImportOptionsCollection<DataModelIdentity, DalsaTix.Core.Model.Server.DataModelIdentity> _DataModels { get; set; }

        /// <summary>
        /// Not a data member. ConvertToCoreModel loads it only when AIAgentProviders is non-null,
        /// while ConvertFromCoreModel runs it unconditionally.
        /// </summary>
        private InternalSpaPackageItemImportOptionsCollection<AIProviderIdentity, DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderIdentity> _AIAgentProviders { get; set; }

        /// <summary>
        /// Builds a new core SpaPackageImportOptions from this instance. The private converters are
        /// recreated first. Then each item category goes through two steps: AddToCollection loads
        /// the public collection into its converter, and the converter's ConvertToCoreModel output
        /// is appended to the core object's list. ProcessImportOptions, FormImportOptions,
        /// SystemExportOptions, CaptureSolution and QuickApp are converted directly, or replaced
        /// with new core defaults when null. The booleans and the import type are copied as values.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1506:AvoidExcessiveClassCoupling",
            Justification = "Ok")]
        public DalsaTix.Core.Model.SpaPackages.SpaPackageImportOptions ConvertToCoreModel()
        {
            // A new core object is created per call, so the results of two calls share no list.
            // Its list properties are used directly with AddRange, so the core type must already
            // have created them.
            var coreObject
                = new DalsaTix.Core.Model.SpaPackages.SpaPackageImportOptions();

            // Recreates every private converter before use, so each call starts from fresh
            // converters. Without this, a converter would carry into this call whatever an earlier
            // call or the deserialized payload had left in it.
            InitializePrivateFields();

            // Loads the public Alerts into its converter, and the next statement reads it back in
            // core form. Every category below keeps this load-then-append order; appending first
            // would read a just-created converter that has not been loaded yet.
            _Alerts.AddToCollection(Alerts);

            // Appends to the core object's existing Alerts list rather than reassigning it, so
            // anything the core constructor put there stays.
            coreObject.Alerts
                .AddRange(_Alerts.ConvertToCoreModel());

            // Assets are converted here. MiscellaneousFiles, which has the same item type, goes
            // through its own converter further down and lands in a different core list.
            _Assets.AddToCollection(Assets);

            coreObject.Assets
                .AddRange(_Assets.ConvertToCoreModel());

            _DotNetReferences.AddToCollection(DotNetReferences);

            coreObject.DotNetReferences
                .AddRange(_DotNetReferences.ConvertToCoreModel());

            _BusinessRules.AddToCollection(BusinessRules);

            coreObject.BusinessRules
                .AddRange(_BusinessRules.ConvertToCoreModel());

            // CustomServices and CustomServiceGroups use separate converters and core lists.
            // Neither step reads the other's result, so their relative order here has no effect.
            _CustomServices.AddToCollection(CustomServices);
            coreObject.CustomServices
                .AddRange(_CustomServices.ConvertToCoreModel());

            _CustomServiceGroups.AddToCollection(CustomServiceGroups);

            coreObject.CustomServiceGroups
                .AddRange(_CustomServiceGroups.ConvertToCoreModel());

            _Categories.AddToCollection(Categories);

            coreObject.Categories
                .AddRange(_Categories.ConvertToCoreModel());

            _ChecklistItems.AddToCollection(ChecklistItems);

            coreObject.ChecklistItems
                .AddRange(_ChecklistItems.ConvertToCoreModel());

            // CheckLists holds checklist template identities, while ChecklistItems, just above,
            // holds identities of individual items. Each goes to its own core list.
            _CheckLists.AddToCollection(CheckLists);

            coreObject.CheckLists
                .AddRange(_CheckLists.ConvertToCoreModel());

            _ClassificationGroups.AddToCollection(ClassificationGroups);

            coreObject.ClassificationGroups
                .AddRange(_ClassificationGroups.ConvertToCoreModel());

            // The converter turns SDK EntityDefinitionIdentity values into core
            // SPPEntityDefinitionIdentity values for the core Entities list.
            _Entities.AddToCollection(Entities);

            coreObject.Entities
                .AddRange(_Entities.ConvertToCoreModel());

            _Events.AddToCollection(Events);

            coreObject.Events
                .AddRange(_Events.ConvertToCoreModel());

            _ExtractionGroups.AddToCollection(ExtractionGroups);

            coreObject.ExtractionGroups
                .AddRange(_ExtractionGroups.ConvertToCoreModel());

            _Folders.AddToCollection(Folders);

            coreObject.Folders
                .AddRange(_Folders.ConvertToCoreModel());

            _Formatters.AddToCollection(Formatters);

            coreObject.Formatters
                .AddRange(_Formatters.ConvertToCoreModel());

            _FieldValidators.AddToCollection(FieldValidators);

            coreObject.FieldValidators.AddRange(
                _FieldValidators.ConvertToCoreModel());

            _Forms.AddToCollection(Forms);

            coreObject.Forms
                .AddRange(_Forms.ConvertToCoreModel());

            // Identity-only global variables. Whole SessionVariable objects follow in the next
            // pair and go to the core GlobalVariablesCollection list.
            _GlobalVariables.AddToCollection(GlobalVariables);

            coreObject.GlobalVariables
                .AddRange(_GlobalVariables.ConvertToCoreModel());

            _GlobalVariablesCollection.AddToCollection(GlobalVariablesCollection);

            coreObject.GlobalVariablesCollection
                .AddRange(_GlobalVariablesCollection.ConvertToCoreModel());

            _JobSchedules.AddToCollection(JobSchedules);

            coreObject.JobSchedules
                .AddRange(_JobSchedules.ConvertToCoreModel());

            _Lookups.AddToCollection(Lookups);

            coreObject.Lookups
                .AddRange(_Lookups.ConvertToCoreModel());

            _Navigations.AddToCollection(Navigations);

            coreObject.Navigations
                .AddRange(_Navigations.ConvertToCoreModel());

            // The SDK property PdfGenerationProfiles feeds the core property spelled
            // PDFGenerationProfiles. ConvertFromCoreModel reads the same core property, so a
            // rename on either side must update both methods.
            _PdfGenerationProfiles.AddToCollection(PdfGenerationProfiles);

            coreObject.PDFGenerationProfiles
                .AddRange(_PdfGenerationProfiles.ConvertToCoreModel());

            _DocumentConversionProfiles.AddToCollection(DocumentConversionProfiles);

            coreObject.DocumentConversionProfiles.AddRange(
                _DocumentConversionProfiles.ConvertToCoreModel());

            _Personas.AddToCollection(Personas);

            coreObject.Personas
                .AddRange(_Personas.ConvertToCoreModel());

            // Processes are loaded like the other categories. The separate ProcessImportOptions
            // object is converted further down and does not read this list.
            _Processes.AddToCollection(Processes);

            coreObject.Processes
                .AddRange(_Processes.ConvertToCoreModel());

            _RegularExpressions.AddToCollection(RegularExpressions);

            coreObject.RegularExpressions
                .AddRange(_RegularExpressions.ConvertToCoreModel());

            _Resources.AddToCollection(Resources);

            coreObject.Resources
                .AddRange(_Resources.ConvertToCoreModel());

            // The public member is named ScanProfiles, while the converter and the core list are
            // named ScanVrsProfiles; this pair is where the two names meet.
            _ScanVrsProfiles.AddToCollection(ScanProfiles);

            coreObject.ScanVrsProfiles
                .AddRange(_ScanVrsProfiles.ConvertToCoreModel());

            _SeparationProfiles.AddToCollection(SeparationProfiles);

            coreObject.SeparationProfiles
                .AddRange(_SeparationProfiles.ConvertToCoreModel());

            // Server variable identities. The full Variable objects of ServerVariablesCollection
            // follow in the next pair.
            _ServerVariables.AddToCollection(ServerVariables);

            coreObject.ServerVariables
                .AddRange(_ServerVariables.ConvertToCoreModel());

            _ServerVariablesCollection.AddToCollection(ServerVariablesCollection);
            coreObject.ServerVariablesCollection
                .AddRange(_ServerVariablesCollection.ConvertToCoreModel());

            _Sites.AddToCollection(Sites);

            coreObject.Sites
                .AddRange(_Sites.ConvertToCoreModel());

            _Skins.AddToCollection(Skins);

            coreObject.Skins
                .AddRange(_Skins.ConvertToCoreModel());

            _Targets.AddToCollection(Targets);

            coreObject.Targets
                .AddRange(_Targets.ConvertToCoreModel());

            _Themes.AddToCollection(Themes);

            coreObject.Themes
                .AddRange(_Themes.ConvertToCoreModel());

            _ThreadPools.AddToCollection(ThreadPools);

            coreObject.ThreadPools
                .AddRange(_ThreadPools.ConvertToCoreModel());

            _WorkAllocationRules.AddToCollection(WorkAllocationRules);

            coreObject.WorkAllocationRules.AddRange(
                _WorkAllocationRules.ConvertToCoreModel());

            _WorkTypes.AddToCollection(WorkTypes);

            coreObject.WorkTypes
                .AddRange(_WorkTypes.ConvertToCoreModel());

            _Queries.AddToCollection(Queries);

            coreObject.Queries
                .AddRange(_Queries.ConvertToCoreModel());

            _FormTemplates.AddToCollection(FormTemplates);

            coreObject.FormTemplates
                .AddRange(_FormTemplates.ConvertToCoreModel());

            // Uses _MiscellaneousFiles, not _Assets, so these AssetIdentity values reach only the
            // core MiscellaneousFiles list.
            _MiscellaneousFiles.AddToCollection(MiscellaneousFiles);

            coreObject.MiscellaneousFiles
                .AddRange(_MiscellaneousFiles.ConvertToCoreModel());

            _Packages.AddToCollection(Packages);

            coreObject.Packages.AddRange(_Packages.ConvertToCoreModel());

            // Identity-only web services map to the core WebServices list. The full references in
            // WebServiceReferences go through their own converter next.
            _WebServices.AddToCollection(WebServices);

            coreObject.WebServices
                .AddRange(_WebServices.ConvertToCoreModel());

            _WebServiceReferences.AddToCollection(WebServiceReferences);

            coreObject.WebServiceReferences
                .AddRange(_WebServiceReferences.ConvertToCoreModel());

            _CaptureControlLayouts.AddToCollection(CaptureControlLayouts);

            coreObject.CaptureControlLayouts
                .AddRange(_CaptureControlLayouts.ConvertToCoreModel());

            // A null ProcessImportOptions is replaced by a new default core ProcessImportOptions,
            // so the core object receives an instance in both cases.
            coreObject.ProcessImportOptions = ProcessImportOptions != null
                ? ProcessImportOptions.ConvertToCoreModel()
                : new DalsaTix.Core.Model.Processes.ProcessImportOptions();

            // Form options use the same fallback: null yields a new default core
            // FormImportOptions.
            coreObject.FormImportOptions = FormImportOptions != null
                ? FormImportOptions.ConvertToCoreModel()
                : new DalsaTix.Core.Model.Forms.FormImportOptions();

            // A plain value copy; booleans need no converter and have no null case.
            coreObject.OverwriteNonVersionedItems =
                OverwriteNonVersionedItems;

            coreObject.OverwriteExistingServerVariables
                = OverwriteExistingServerVariables;

            // Null system export options likewise become a new default core SystemExportOptions.
            coreObject.SystemExportOptions =
                SystemExportOptions != null ? SystemExportOptions.ConvertToCoreModel()
                : new DalsaTix.Core.Model.Server.SystemExportOptions();

            // ConvertFromCoreModel casts the enum back to short, so a value that fits in a short
            // survives the round trip unchanged.
            coreObject.SpaPackageImportType = (DalsaTix.Core.Model.Enumerations.SpaPackageImportType)SpaPackageImportType;

            // Device setting overrides are loaded and appended like the item collections, placed
            // among the scalar settings.
            _DeviceSettings.AddToCollection(DeviceSettings);

            coreObject.DeviceSettings.AddRange(_DeviceSettings.ConvertToCoreModel());

            // Converted only when a deployment is selected. When it is null, the core property
            // keeps whatever the new core object started with.
            if (SelectedDeployment != null)
            {
                coreObject.SelectedDeployment = new DalsaTix.Core.Model.SpaPackages.PackageDeployment();
                coreObject.SelectedDeployment = SelectedDeployment.ConvertToCoreModel();
            }

            // The four device and web service overwrite flags are independent booleans copied one
            // by one; ConvertFromCoreModel copies them back the same way.
            coreObject.OverwriteExistingDevices = OverwriteExistingDevices;

            coreObject.OverwriteExistingDeviceSettings = OverwriteExistingDeviceSettings;

            coreObject.OverwriteExistingDeviceProfiles = OverwriteExistingDeviceProfiles;

            coreObject.OverwriteWebServiceReferences = OverwriteWebServiceReferences;

            // Connector deployment properties follow the same load-then-append pattern through
            // their own converter.
            _ExportConnectorDeploymentProperties.AddToCollection(ExportConnectorDeploymentProperties);

            coreObject.ExportConnectorDeploymentProperties.AddRange(_ExportConnectorDeploymentProperties.ConvertToCoreModel());

            // A null CaptureSolution becomes a new default core CaptureSolution. On the way back,
            // ConvertFromCoreModel skips a core solution whose Id is null or empty.
            coreObject.CaptureSolution = CaptureSolution != null ? CaptureSolution.ConvertToCoreModel() :
            new DalsaTix.Core.Model.CaptureSolutions.CaptureSolution();

            // Import connections and import sources use separate converters and separate core
            // lists.
            _ImportConnections.AddToCollection(ImportConnections);
            coreObject.ImportConnections
                .AddRange(_ImportConnections.ConvertToCoreModel());

            _ImportSources.AddToCollection(ImportSources);
            coreObject.ImportSources
                .AddRange(_ImportSources.ConvertToCoreModel());

            // OAuth servers are whole objects, not identities, and are converted by _OAuthServers.
            _OAuthServers.AddToCollection(OAuthServers);
            coreObject.OAuthServers
                .AddRange(_OAuthServers.ConvertToCoreModel());

            _DataModels.AddToCollection(DataModels);
            coreObject.DataModels
                .AddRange(_DataModels.ConvertToCoreModel());

            // A null QuickApp becomes a new default core QuickAppIdentity. As with
            // CaptureSolution, the reverse direction ignores a core QuickApp without an Id.
            coreObject.QuickApp = QuickApp != null ? QuickApp.ConvertToCoreModel() :
                new DalsaTix.Core.Model.QuickApps.QuickAppIdentity();

            // Only this category checks its public collection for null before loading it. When
            // AIAgentProviders is null, the converter is left as InitializePrivateFields made it
            // and nothing is appended to the core list.
            if (AIAgentProviders != null)
            {
                _AIAgentProviders.AddToCollection(AIAgentProviders);
                coreObject.AIAgentProviders.AddRange(_AIAgentProviders.ConvertToCoreModel());
            }

            // The private converters stay loaded after return, until the next call to this method
            // or OnDeserializing recreates them.
            return coreObject;
        }

        /// <summary>
        /// Copies a core SpaPackageImportOptions into this instance. For each item category, the
        /// matching private converter is loaded from the core list with ConvertFromCoreModel. The
        /// public property is then reassigned from the converter's ConvertToSdkCollection, so
        /// public collections are replaced rather than appended to. ProcessImportOptions,
        /// FormImportOptions, SystemExportOptions, CaptureSolution and QuickApp are filled in place
        /// and need existing instances. Unlike ConvertToCoreModel, this method does not recreate
        /// the private converters first.
        /// </summary>
        [SuppressMessage(
           "Microsoft.Maintainability",
           "CA1506:AvoidExcessiveClassCoupling",
           Justification = "Ok")]
        public void ConvertFromCoreModel(
            DalsaTix.Core.Model.SpaPackages.SpaPackageImportOptions coreModelObject)
        {
            // The argument goes through the not-null check before any member of this instance is
            // changed.
            ArgumentValidator.ValidateForNotNull(
                nameof(coreModelObject), coreModelObject);

            // Load from the core list first, then read back. ConvertToSdkCollection must follow
            // ConvertFromCoreModel on the same converter, as in every pair below.
            _Alerts.ConvertFromCoreModel(coreModelObject.Alerts);
            // The property is reassigned, not filled, so a reference a caller kept to the previous
            // collection object is not updated by this assignment.
            Alerts = _Alerts.ConvertToSdkCollection();

            _Assets.ConvertFromCoreModel(coreModelObject.Assets);
            Assets = _Assets.ConvertToSdkCollection();

            _DotNetReferences.ConvertFromCoreModel(coreModelObject.DotNetReferences);
            DotNetReferences = _DotNetReferences.ConvertToSdkCollection();

            _BusinessRules.ConvertFromCoreModel(coreModelObject.BusinessRules);
            BusinessRules = _BusinessRules.ConvertToSdkCollection();

            _Categories.ConvertFromCoreModel(coreModelObject.Categories);
            Categories = _Categories.ConvertToSdkCollection();

            _ChecklistItems.ConvertFromCoreModel(coreModelObject.ChecklistItems);
            ChecklistItems = _ChecklistItems.ConvertToSdkCollection();

            // Core checklist templates return to CheckLists, and core checklist items return
            // separately to ChecklistItems just above.
            _CheckLists.ConvertFromCoreModel(coreModelObject.CheckLists);
            CheckLists = _CheckLists.ConvertToSdkCollection();

            _ClassificationGroups.ConvertFromCoreModel(coreModelObject.ClassificationGroups);
            ClassificationGroups = _ClassificationGroups.ConvertToSdkCollection();

            // Core SPPEntityDefinitionIdentity values come back as SDK EntityDefinitionIdentity
            // values in Entities.
            _Entities.ConvertFromCoreModel(coreModelObject.Entities);
            Entities = _Entities.ConvertToSdkCollection();

            _Events.ConvertFromCoreModel(coreModelObject.Events);
            Events = _Events.ConvertToSdkCollection();

            _ExtractionGroups.ConvertFromCoreModel(coreModelObject.ExtractionGroups);
            ExtractionGroups = _ExtractionGroups.ConvertToSdkCollection();

            _Folders.ConvertFromCoreModel(coreModelObject.Folders);
            Folders = _Folders.ConvertToSdkCollection();

            _Formatters.ConvertFromCoreModel(coreModelObject.Formatters);
            Formatters = _Formatters.ConvertToSdkCollection();

            _FieldValidators.ConvertFromCoreModel(coreModelObject.FieldValidators);
            FieldValidators = _FieldValidators.ConvertToSdkCollection();

            _Forms.ConvertFromCoreModel(coreModelObject.Forms);
            Forms = _Forms.ConvertToSdkCollection();

            // FormTemplates is converted earlier here than in ConvertToCoreModel. The categories
            // use separate converters and lists, so the different position has no effect.
            _FormTemplates.ConvertFromCoreModel(coreModelObject.FormTemplates);
            FormTemplates = _FormTemplates.ConvertToSdkCollection();

            _GlobalVariables.ConvertFromCoreModel(
                coreModelObject.GlobalVariables);
            GlobalVariables = _GlobalVariables.ConvertToSdkCollection();

            // The full SessionVariable objects are restored separately from the identities above.
            _GlobalVariablesCollection.ConvertFromCoreModel(coreModelObject.GlobalVariablesCollection);
            GlobalVariablesCollection = _GlobalVariablesCollection.ConvertToSdkCollection();


            _JobSchedules.ConvertFromCoreModel(coreModelObject.JobSchedules);
            JobSchedules = _JobSchedules.ConvertToSdkCollection();

            _Lookups.ConvertFromCoreModel(coreModelObject.Lookups);
            Lookups = _Lookups.ConvertToSdkCollection();

            _Navigations.ConvertFromCoreModel(coreModelObject.Navigations);
            Navigations = _Navigations.ConvertToSdkCollection();

            // Reads the core PDFGenerationProfiles property, the same one ConvertToCoreModel
            // writes.
            _PdfGenerationProfiles.ConvertFromCoreModel(coreModelObject.PDFGenerationProfiles);
            PdfGenerationProfiles = _PdfGenerationProfiles.ConvertToSdkCollection();

            _DocumentConversionProfiles.ConvertFromCoreModel(coreModelObject.DocumentConversionProfiles);
            DocumentConversionProfiles = _DocumentConversionProfiles.ConvertToSdkCollection();

            _Personas.ConvertFromCoreModel(coreModelObject.Personas);
            Personas = _Personas.ConvertToSdkCollection();

            _Processes.ConvertFromCoreModel(coreModelObject.Processes);
            Processes = _Processes.ConvertToSdkCollection();

            _RegularExpressions.ConvertFromCoreModel(coreModelObject.RegularExpressions);
            RegularExpressions = _RegularExpressions.ConvertToSdkCollection();

            _Resources.ConvertFromCoreModel(coreModelObject.Resources);
            Resources = _Resources.ConvertToSdkCollection();

            // Core ScanVrsProfiles come back into the public ScanProfiles property.
            _ScanVrsProfiles.ConvertFromCoreModel(coreModelObject.ScanVrsProfiles);
            ScanProfiles = _ScanVrsProfiles.ConvertToSdkCollection();

            _SeparationProfiles.ConvertFromCoreModel(coreModelObject.SeparationProfiles);
            SeparationProfiles = _SeparationProfiles.ConvertToSdkCollection();

            _ServerVariables.ConvertFromCoreModel(
                coreModelObject.ServerVariables);
            ServerVariables = _ServerVariables.ConvertToSdkCollection();

            _ServerVariablesCollection.ConvertFromCoreModel(
                coreModelObject.ServerVariablesCollection);
            ServerVariablesCollection = _ServerVariablesCollection.ConvertToSdkCollection();

            _Sites.ConvertFromCoreModel(coreModelObject.Sites);
            Sites = _Sites.ConvertToSdkCollection();

            _Skins.ConvertFromCoreModel(coreModelObject.Skins);
            Skins = _Skins.ConvertToSdkCollection();

            _Targets.ConvertFromCoreModel(coreModelObject.Targets);
            Targets = _Targets.ConvertToSdkCollection();

            _Themes.ConvertFromCoreModel(coreModelObject.Themes);
            Themes = _Themes.ConvertToSdkCollection();

            _ThreadPools.ConvertFromCoreModel(coreModelObject.ThreadPools);
            ThreadPools = _ThreadPools.ConvertToSdkCollection();

            _WorkAllocationRules.ConvertFromCoreModel(coreModelObject.WorkAllocationRules);
            WorkAllocationRules = _WorkAllocationRules.ConvertToSdkCollection();

            _WorkTypes.ConvertFromCoreModel(coreModelObject.WorkTypes);
            WorkTypes = _WorkTypes.ConvertToSdkCollection();

            _Queries.ConvertFromCoreModel(coreModelObject.Queries);
            Queries = _Queries.ConvertToSdkCollection();

            // Core MiscellaneousFiles return only to MiscellaneousFiles, not to Assets.
            _MiscellaneousFiles.ConvertFromCoreModel(coreModelObject.MiscellaneousFiles);
            MiscellaneousFiles = _MiscellaneousFiles.ConvertToSdkCollection();

            _Packages.ConvertFromCoreModel(coreModelObject.Packages);
            Packages = _Packages.ConvertToSdkCollection();

            _WebServices.ConvertFromCoreModel(coreModelObject.WebServices);
            WebServices = _WebServices.ConvertToSdkCollection();

            _WebServiceReferences.ConvertFromCoreModel(coreModelObject.WebServiceReferences);
            WebServiceReferences = _WebServiceReferences.ConvertToSdkCollection();

            _CaptureControlLayouts.ConvertFromCoreModel(coreModelObject.CaptureControlLayouts);
            CaptureControlLayouts = _CaptureControlLayouts.ConvertToSdkCollection();

            _CustomServices.ConvertFromCoreModel(coreModelObject.CustomServices);
            CustomServices = _CustomServices.ConvertToSdkCollection();

            _CustomServiceGroups.ConvertFromCoreModel(coreModelObject.CustomServiceGroups);
            CustomServiceGroups = _CustomServiceGroups.ConvertToSdkCollection();

            // Filled in place on the existing ProcessImportOptions, which therefore must not be
            // null. When the core value is null, the SDK options keep their current values, such
            // as the defaults from the constructor.
            if (coreModelObject.ProcessImportOptions != null)
            {
                ProcessImportOptions
                    .ConvertFromCoreModel(coreModelObject.ProcessImportOptions);
            }

            // Form import options follow the same in-place rule.
            if (coreModelObject.FormImportOptions != null)
            {
                FormImportOptions.ConvertFromCoreModel(
                    coreModelObject.FormImportOptions);
            }

            // Scalar flags are copied directly and need no converter.
            OverwriteNonVersionedItems = coreModelObject.OverwriteNonVersionedItems;

            OverwriteExistingServerVariables
                = coreModelObject.OverwriteExistingServerVariables;

            // System export options are also filled in place, and are kept as they are when the
            // core value is null.
            if (coreModelObject.SystemExportOptions != null)
            {
                SystemExportOptions.ConvertFromCoreModel(coreModelObject.SystemExportOptions);
            }

            // Device setting overrides replace the public DeviceSettings collection, like the
            // other item lists.
            _DeviceSettings.ConvertFromCoreModel(coreModelObject.DeviceSettings);
            DeviceSettings = _DeviceSettings.ConvertToSdkCollection();

            _ExportConnectorDeploymentProperties.ConvertFromCoreModel(coreModelObject.ExportConnectorDeploymentProperties);
            ExportConnectorDeploymentProperties = _ExportConnectorDeploymentProperties.ConvertToSdkCollection();

            _ImportConnections.ConvertFromCoreModel(coreModelObject.ImportConnections);
            ImportConnections = _ImportConnections.ConvertToSdkCollection();

            _ImportSources.ConvertFromCoreModel(coreModelObject.ImportSources);
            ImportSources = _ImportSources.ConvertToSdkCollection();

            _OAuthServers.ConvertFromCoreModel(coreModelObject.OAuthServers);
            OAuthServers = _OAuthServers.ConvertToSdkCollection();

            _DataModels.ConvertFromCoreModel(coreModelObject.DataModels);
            DataModels = _DataModels.ConvertToSdkCollection();

            // A new SDK deployment is created before it is filled, so unlike the option objects
            // above, this member may be null beforehand. A null core value keeps the current SDK
            // deployment.
            if (coreModelObject.SelectedDeployment != null)
            {
                SelectedDeployment = new PackageDeployment();
                SelectedDeployment.ConvertFromCoreModel(coreModelObject.SelectedDeployment);
            }

            // An enum-to-short cast; a core value that fits in a short comes back as the same
            // number.
            SpaPackageImportType = (short)coreModelObject.SpaPackageImportType;

            // The overwrite flags are copied back one by one, mirroring ConvertToCoreModel.
            OverwriteExistingDevices = coreModelObject.OverwriteExistingDevices;

            OverwriteExistingDeviceSettings = coreModelObject.OverwriteExistingDeviceSettings;

            OverwriteExistingDeviceProfiles = coreModelObject.OverwriteExistingDeviceProfiles;

            OverwriteWebServiceReferences = coreModelObject.OverwriteWebServiceReferences;

            // Fills the existing CaptureSolution only when the core solution exists and its Id is
            // neither null nor empty; otherwise the SDK solution is left as it was.
            // CaptureSolution must hold an instance whenever that condition holds, as the
            // constructor ensures.
            if ((coreModelObject.CaptureSolution != null) && !string.IsNullOrEmpty(coreModelObject.CaptureSolution.Id))
            {
                CaptureSolution.ConvertFromCoreModel(coreModelObject.CaptureSolution);
            }

            // QuickApp uses the same rule: it is filled in place only for a non-null core value
            // with a non-empty Id.
            if ((coreModelObject.QuickApp != null) && !string.IsNullOrEmpty(coreModelObject.QuickApp.Id))
            {
                QuickApp.ConvertFromCoreModel(coreModelObject.QuickApp);
            }

            // Converted unconditionally here, whereas ConvertToCoreModel loads this converter only
            // when AIAgentProviders is non-null.
            _AIAgentProviders.ConvertFromCoreModel(coreModelObject.AIAgentProviders);
            AIAgentProviders = _AIAgentProviders.ConvertToSdkCollection();
        }

        /// <summary>
        /// Raises PropertyChanged with the given property name; nothing happens when no handler is
        /// attached.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            // Reads the event once into a local, so the null check and the call use the same
            // delegate even if handlers change on another thread in between.
            var eVar = PropertyChanged;

            eVar?.Invoke(this,
                new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Assigns a newly constructed converter to each private pair property listed here,
        /// discarding any earlier instance, and touches no public member. It runs from the
        /// constructor, from OnDeserializing and at the start of ConvertToCoreModel, but not from
        /// ConvertFromCoreModel.
        /// </summary>
        [SuppressMessage(
           "Microsoft.Maintainability",
           "CA1506:AvoidExcessiveClassCoupling",
           Justification = "Ok")]
        private void InitializePrivateFields()
        {
            // Each assignment uses the same SDK and core type arguments as the property
            // declaration, since any other pair would not compile. Adding a category therefore
            // means adding its converter here as well as declaring it.
            _Processes = new InternalSpaPackageItemImportOptionsCollection<ProcessIdentity,
                DalsaTix.Core.Model.Processes.ProcessIdentity>();
            _Assets = new InternalSpaPackageItemImportOptionsCollection<AssetIdentity,
                DalsaTix.Core.Model.Assets.AssetIdentity>();

            _DotNetReferences =
                new InternalSpaPackageItemImportOptionsCollection<
                    DotNetReferenceIdentity,
                    DalsaTix.Core.Model.References.DotNet.
                        DotNetReferenceIdentity>();

            _Alerts = new InternalSpaPackageItemImportOptionsCollection<AlertDefinitionIdentity,
                DalsaTix.Core.Model.BusinessEvents.AlertDefinitionIdentity>();
            _BusinessRules = new InternalSpaPackageItemImportOptionsCollection<BusinessRuleIdentity,
                DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity>();
            _Categories = new InternalSpaPackageItemImportOptionsCollection<CategoryIdentity,
                DalsaTix.Core.Model.Categories.CategoryIdentity>();
            _ChecklistItems = new InternalSpaPackageItemImportOptionsCollection<ChecklistItemIdentity,
                DalsaTix.Core.Model.Checklists.ChecklistItemIdentity>();
            _CheckLists = new InternalSpaPackageItemImportOptionsCollection<ChecklistTemplateIdentity,
                DalsaTix.Core.Model.Checklists.ChecklistTemplateIdentity>();
            _ClassificationGroups = new InternalSpaPackageItemImportOptionsCollection<ClassificationGroupIdentity,
                DalsaTix.Core.Model.Capture.ClassificationGroupIdentity>();
            _Entities = new
                InternalSpaPackageItemImportOptionsCollection<
                    EntityDefinitionIdentity,
                    DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity>();
            _Events = new InternalSpaPackageItemImportOptionsCollection<EventDefinitionIdentity,
                DalsaTix.Core.Model.BusinessEvents.EventDefinitionIdentity>();

            _ExtractionGroups =
                new InternalSpaPackageItemImportOptionsCollection<DocumentGroupIdentity,
                    DalsaTix.Core.Model.Capture.DocumentGroupIdentity>();
            _Folders = new InternalSpaPackageItemImportOptionsCollection<FolderTypeIdentity,
                DalsaTix.Core.Model.Capture.FolderTypeIdentity>();
            _Formatters = new InternalSpaPackageItemImportOptionsCollection<FormatterIdentity,
                DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity>();
            _FieldValidators = new InternalSpaPackageItemImportOptionsCollection<ValidatorIdentity,
                DalsaTix.Core.Model.Capture.Validation.ValidatorIdentity>();
            _Forms = new InternalSpaPackageItemImportOptionsCollection<FormIdentity,
                DalsaTix.Core.Model.Forms.FormIdentity>();
            // Both global variable converters are recreated, one for identities and one for whole
            // SessionVariable objects.
            _GlobalVariables = new InternalSpaPackageItemImportOptionsCollection<SessionVariableIdentity, DalsaTix.Core.Model.Variables.SessionVariableIdentity>();
            _GlobalVariablesCollection = new InternalSpaPackageItemImportOptionsCollection<SessionVariable, DalsaTix.Core.Model.Variables.SessionVariable>();
            _JobSchedules =
                new InternalSpaPackageItemImportOptionsCollection<JobScheduleIdentity,
                    DalsaTix.Core.Model.JobSchedulers.JobScheduleIdentity>();
            _Lookups = new InternalSpaPackageItemImportOptionsCollection<LookupIdentity,
                DalsaTix.Core.Model.Lookups.LookupIdentity>();
            _Navigations =
                new InternalSpaPackageItemImportOptionsCollection<NavigationMenuIdentity,
                    DalsaTix.Core.Model.Navigation.NavigationMenuIdentity>();
            _PdfGenerationProfiles =
                new InternalSpaPackageItemImportOptionsCollection<
                    PdfGenerationProfileIdentity,
                    DalsaTix.Core.Model.Capture.PdfGeneration.
                    PdfGenerationProfileIdentity>();
            _Personas = new InternalSpaPackageItemImportOptionsCollection<PersonaIdentity, DalsaTix.Core.Model.Personas.PersonaIdentity>();
            _RegularExpressions =
                new InternalSpaPackageItemImportOptionsCollection<
                    RegularExpressionIdentity,
                    DalsaTix.Core.Model.Server.
                    RegularExpressionIdentity>();
            _Resources = new InternalSpaPackageItemImportOptionsCollection<ResourceIdentity,
                DalsaTix.Core.Model.Resources.ResourceIdentity>();
            _CaptureControlLayouts =
                new InternalSpaPackageItemImportOptionsCollection<CaptureControlLayoutIdentity,
                    DalsaTix.Core.Model.Capture.CaptureControlLayoutIdentity>();

            _ScanVrsProfiles = new InternalSpaPackageItemImportOptionsCollection<ScanVrsProfileIdentity,
                DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentity>();

            _SeparationProfiles =
                new InternalSpaPackageItemImportOptionsCollection<SeparationProfileIdentity,
                    DalsaTix.Core.Model.Capture.Separation.SeparationProfileIdentity>();

            _ServerVariables = new InternalSpaPackageItemImportOptionsCollection<VariableIdentity,
                DalsaTix.Core.Model.Variables.VariableIdentity>();

            // Server variable objects use the fully qualified SDK Variable type here too, matching
            // the property declaration.
            _ServerVariablesCollection = new InternalSpaPackageItemImportOptionsCollection<Agility.Sdk.Model.Variables.Variable, DalsaTix.Core.Model.Variables.Variable>();
            
            _Sites = new InternalSpaPackageItemImportOptionsCollection<SiteIdentity,
                DalsaTix.Core.Model.Forms.SiteIdentity>();
            _Skins = new InternalSpaPackageItemImportOptionsCollection<SkinIdentity,
                DalsaTix.Core.Model.Skins.SkinIdentity>();
            _Targets = new InternalSpaPackageItemImportOptionsCollection<TargetDefinitionIdentity,
                DalsaTix.Core.Model.BusinessEvents.TargetDefinitionIdentity>();
            _Themes = new InternalSpaPackageItemImportOptionsCollection<ThemeIdentity,
                DalsaTix.Core.Model.Forms.ThemeIdentity>();
            _ThreadPools = new InternalSpaPackageItemImportOptionsCollection<ThreadPoolIdentity,
                DalsaTix.Core.Model.Processes.ThreadPoolIdentity>();
            _WorkAllocationRules =
                new InternalSpaPackageItemImportOptionsCollection<WorkAllocationRuleIdentity,
                    DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentity>();
            _WorkTypes = new InternalSpaPackageItemImportOptionsCollection<WorkQueueDefinitionIdentity,
                DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity>();
            _Queries = new InternalSpaPackageItemImportOptionsCollection<QueryInfo,
                DalsaTix.Core.Model.Queries.QueryInfo>();
            _FormTemplates = new InternalSpaPackageItemImportOptionsCollection<FormTemplateIdentity,
                DalsaTix.Core.Model.Forms.FormTemplateIdentity>();
            // A separate instance from _Assets, although both pair the same two AssetIdentity
            // types.
            _MiscellaneousFiles = new InternalSpaPackageItemImportOptionsCollection<AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity>();
            _Packages = new InternalSpaPackageItemImportOptionsCollection<SpaPackageIdentity, DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity>();
            _WebServices = new InternalSpaPackageItemImportOptionsCollection<WebServiceReferenceIdentity, DalsaTix.Core.Model.References.WebServices.WebServiceIdentity>();
            _WebServiceReferences = new InternalSpaPackageItemImportOptionsCollection<WebServiceReference, DalsaTix.Core.Model.References.WebServices.WebService>();
            _DeviceSettings = new InternalSpaPackageItemImportOptionsCollection<DeviceOverridableSettings, DalsaTix.Core.Model.Devices.DeviceOverridableSettings>();
            _ExportConnectorDeploymentProperties = new InternalSpaPackageItemImportOptionsCollection<ConnectorDeploymentProperty,
                DalsaTix.Core.Model.Capture.Export.ConnectorDeploymentProperty>();
            _DocumentConversionProfiles = new InternalSpaPackageItemImportOptionsCollection<DocumentConversionProfileIdentity,
                DalsaTix.Core.Model.Capture.Import.DocumentConversionProfileIdentity>();

            _CustomServiceGroups = new InternalSpaPackageItemImportOptionsCollection<CustomServiceGroupIdentity,
                DalsaTix.Core.Model.Activities.CustomServiceGroupIdentity>();
            _CustomServices =
                new InternalSpaPackageItemImportOptionsCollection<
                    CustomServiceIdentity,
                    DalsaTix.Core.Model.Activities.
                    CustomServiceIdentity>();
            _ImportConnections =
                new InternalSpaPackageItemImportOptionsCollection<ImportConnectionIdentity,
                    DalsaTix.Core.Model.Capture.Import.ImportConnectionIdentity>();

            _ImportSources =
                new InternalSpaPackageItemImportOptionsCollection<ImportSourceSummary,
                    DalsaTix.Core.Model.Capture.Import.ImportSourceSummary>();

            _OAuthServers =
                new InternalSpaPackageItemImportOptionsCollection<OAuthServer.OAuthServer,
                    DalsaTix.Core.Model.OAuthServer.OAuthServer>();

            _DataModels =
                new InternalSpaPackageItemImportOptionsCollection<DataModelIdentity,
                    DalsaTix.Core.Model.Server.DataModelIdentity>();

           // This is the last converter recreated. _AIAgentProviders is therefore freshly
           // constructed at the start of every ConvertToCoreModel call, which is why nothing is
           // appended when AIAgentProviders is null.
           _AIAgentProviders =
                new InternalSpaPackageItemImportOptionsCollection<AIProviderIdentity,
                    DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderIdentity>();
        }

        /// <summary>
        /// Gives each public collection an empty instance and each option object a default one, so
        /// callers can add items or set options right after construction without null checks. It
        /// runs only from the constructor, so members absent from a deserialized payload are not
        /// filled by it.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1506:AvoidExcessiveClassCoupling",
            Justification = "Ok")]
        private void InitializePublicFields()
        {
            Alerts = new SpaPackageItemImportOptionsCollection<AlertDefinitionIdentity>();
            Assets = new SpaPackageItemImportOptionsCollection<AssetIdentity>();
            DotNetReferences = new SpaPackageItemImportOptionsCollection<DotNetReferenceIdentity>();
            BusinessRules = new SpaPackageItemImportOptionsCollection<BusinessRuleIdentity>();
            Categories = new SpaPackageItemImportOptionsCollection<CategoryIdentity>();
            ChecklistItems = new SpaPackageItemImportOptionsCollection<ChecklistItemIdentity>();
            CheckLists = new SpaPackageItemImportOptionsCollection<ChecklistTemplateIdentity>();
            ClassificationGroups = new SpaPackageItemImportOptionsCollection<ClassificationGroupIdentity>();
            Entities = new SpaPackageItemImportOptionsCollection<EntityDefinitionIdentity>();
            Events = new SpaPackageItemImportOptionsCollection<EventDefinitionIdentity>();
            ExtractionGroups = new SpaPackageItemImportOptionsCollection<DocumentGroupIdentity>();
            Folders = new SpaPackageItemImportOptionsCollection<FolderTypeIdentity>();
            Formatters = new SpaPackageItemImportOptionsCollection<FormatterIdentity>();
            FieldValidators = new SpaPackageItemImportOptionsCollection<ValidatorIdentity>();
            Forms = new SpaPackageItemImportOptionsCollection<FormIdentity>();
            JobSchedules = new SpaPackageItemImportOptionsCollection<JobScheduleIdentity>();
            Navigations = new SpaPackageItemImportOptionsCollection<NavigationMenuIdentity>();
            PdfGenerationProfiles = new SpaPackageItemImportOptionsCollection<PdfGenerationProfileIdentity>();
            Personas = new SpaPackageItemImportOptionsCollection<PersonaIdentity>();
            Processes = new SpaPackageItemImportOptionsCollection<ProcessIdentity>();
            Resources = new SpaPackageItemImportOptionsCollection<ResourceIdentity>();
            CaptureControlLayouts = new SpaPackageItemImportOptionsCollection<CaptureControlLayoutIdentity>();
            ScanProfiles = new SpaPackageItemImportOptionsCollection<ScanVrsProfileIdentity>();
            Sites = new SpaPackageItemImportOptionsCollection<SiteIdentity>();
            Skins = new SpaPackageItemImportOptionsCollection<SkinIdentity>();
            Targets = new SpaPackageItemImportOptionsCollection<TargetDefinitionIdentity>();
            Themes = new SpaPackageItemImportOptionsCollection<ThemeIdentity>();
            WorkAllocationRules = new SpaPackageItemImportOptionsCollection<WorkAllocationRuleIdentity>();
            WorkTypes = new SpaPackageItemImportOptionsCollection<WorkQueueDefinitionIdentity>();
            SeparationProfiles = new SpaPackageItemImportOptionsCollection<SeparationProfileIdentity>();
            GlobalVariables = new SpaPackageItemImportOptionsCollection<SessionVariableIdentity>();
            GlobalVariablesCollection = new SpaPackageItemImportOptionsCollection<SessionVariable>();
            RegularExpressions = new SpaPackageItemImportOptionsCollection<RegularExpressionIdentity>();
            ServerVariables = new SpaPackageItemImportOptionsCollection<VariableIdentity>();
            ServerVariablesCollection = new SpaPackageItemImportOptionsCollection<Agility.Sdk.Model.Variables.Variable>();
            ThreadPools = new SpaPackageItemImportOptionsCollection<ThreadPoolIdentity>();
            Tags = new SpaPackageItemImportOptionsCollection<TagIdentity>();

            Lookups = new SpaPackageItemImportOptionsCollection<LookupIdentity>();
            // The default option objects created here are what ConvertFromCoreModel fills in
            // place, and what ConvertToCoreModel converts instead of falling back to new core
            // defaults.
            ProcessImportOptions = new Processes.ProcessImportOptions();
            FormImportOptions = new Forms.FormImportOptions();
            Queries = new SpaPackageItemImportOptionsCollection<QueryInfo>();
            FormTemplates = new SpaPackageItemImportOptionsCollection<FormTemplateIdentity>();
            MiscellaneousFiles = new SpaPackageItemImportOptionsCollection<AssetIdentity>();
            // SystemExportOptions gets its default here; the fallback to a new core default in
            // ConvertToCoreModel applies only after a caller or payload leaves it null.
            SystemExportOptions = new Server.SystemExportOptions();
            Packages = new SpaPackageItemImportOptionsCollection<SpaPackageIdentity>();
            WebServices = new SpaPackageItemImportOptionsCollection<WebServiceReferenceIdentity>();
            WebServiceReferences = new SpaPackageItemImportOptionsCollection<WebServiceReference>();
            DeviceSettings = new SpaPackageItemImportOptionsCollection<DeviceOverridableSettings>();
            ExportConnectorDeploymentProperties = new SpaPackageItemImportOptionsCollection<ConnectorDeploymentProperty>();
            DocumentConversionProfiles = new SpaPackageItemImportOptionsCollection<DocumentConversionProfileIdentity>();

            CustomServiceGroups = new SpaPackageItemImportOptionsCollection<CustomServiceGroupIdentity>();
            CustomServices = new SpaPackageItemImportOptionsCollection<CustomServiceIdentity>();
            ImportConnections = new SpaPackageItemImportOptionsCollection<ImportConnectionIdentity>();
            ImportSources = new SpaPackageItemImportOptionsCollection<ImportSourceSummary>();
            OAuthServers = new SpaPackageItemImportOptionsCollection<OAuthServer.OAuthServer>();
            DataModels = new SpaPackageItemImportOptionsCollection<DataModelIdentity>();
            // The CaptureSolution and QuickApp defaults are needed by ConvertFromCoreModel, which
            // fills them in place when the core value has a non-empty Id.
            CaptureSolution = new CaptureSolution();
            QuickApp = new QuickAppIdentity();
            // AIAgentProviders starts empty, not null, so the null check in ConvertToCoreModel
            // matters only when a caller or the payload leaves it null.
            AIAgentProviders = new SpaPackageItemImportOptionsCollection<AIProviderIdentity>();
        }

        /// <summary>
        /// The data-contract serializer creates instances without running the constructor. This
        /// hook runs before any member is read and recreates the private converters, so conversion
        /// can run on a deserialized object. Public members are not initialized here, so any that
        /// the payload omits stay null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Private converters marked DataMember may then be replaced by payload values read
            // after this call.
            InitializePrivateFields();
        }
    }
}
