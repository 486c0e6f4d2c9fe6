/*
 * Holds the result of comparing two packages as a set of typed item lists, plus two package
 * summaries, two option objects, raw package XML and item associations, and converts all of it to
 * and from the core model type of the same name. The constructor gives every public collection,
 * the left summary and both option objects an empty instance, then builds one private generic
 * wrapper per collection that pairs the SDK item type with its core item type. ConvertToCoreModel
 * first recreates any wrapper that is null, which is the state after data-contract deserialization
 * because it skips constructors. It then, per collection, loads the public list into its wrapper
 * and appends the wrapper's core conversion to the matching list on a new core object.
 * ConvertFromCoreModel runs the reverse: each wrapper takes a core list and the public property is
 * replaced with the wrapper's SDK collection, while the options, the summaries and the
 * associations are rebuilt only when the core value is non-null.
 */
#define CODE_ANALYSIS
#pragma warning disable CS1591, CS0507, CS1998, CS8981, CA1416
namespace Agility.Sdk.Model.SpaPackages {
    using Agility.Sdk.Model.Activities;
    using Agility.Sdk.Model.Assets;
    using Agility.Sdk.Model.BusinessEvents;
    using Agility.Sdk.Model.BusinessRules;
    using Agility.Sdk.Model.Capture;
    using Agility.Sdk.Model.Capture.Formatting;
    using Agility.Sdk.Model.Capture.Import;
    using Agility.Sdk.Model.Capture.PdfGeneration;
    using Agility.Sdk.Model.Capture.Scanning;
    using Agility.Sdk.Model.Capture.Separation;
    using Agility.Sdk.Model.Capture.Validation;
    using Agility.Sdk.Model.CaptureSolutions;
    using Agility.Sdk.Model.Categories;
    using Agility.Sdk.Model.Checklists;
    using Agility.Sdk.Model.CurrencyCodes;
    using Agility.Sdk.Model.Entities;
    using Agility.Sdk.Model.Forms;
    using Agility.Sdk.Model.Integration.GenerativeAI;
    using Agility.Sdk.Model.JobSchedulers;
    using Agility.Sdk.Model.Lookups;
    using Agility.Sdk.Model.Navigation;
    using Agility.Sdk.Model.OAuthServer;
    using Agility.Sdk.Model.Personas;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.QuickApps;
    using Agility.Sdk.Model.Queries;
    using Agility.Sdk.Model.References.DotNet;
    using Agility.Sdk.Model.Resources;
    using Agility.Sdk.Model.Server;
    using Agility.Sdk.Model.Skins;
    using Agility.Sdk.Model.Variables;
    using Agility.Sdk.Model.WorkAllocation;
    using Agility.Sdk.Model.WorkQueueDefinitions;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.SpaPackages;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Package comparison summary
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required as agreed with Arch team")]
    [KnownType(typeof(SpaPackageComparisonSummary2))]
    [DataContract(Name = "SpaPackageComparisonSummary2", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class SpaPackageComparisonSummary2 : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummary2> {

        #region Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="SpaPackageComparisonSummary2"/> class.
            /// </summary>
            public SpaPackageComparisonSummary2() {
                // InitializePublicFields runs before InitializePrivateFields, but the two touch
                // disjoint members, so their order does not change the result. An instance
                // produced by DataContractSerializer never reaches this line, because that
                // serializer creates objects without running constructors; the public collections
                // of such an instance come only from the payload, and the private wrappers stay
                // null.
                InitializePublicFields();
                // Creates the wrapper for each collection. ConvertFromCoreModel uses these
                // wrappers directly and never checks them for null, so it depends on this call
                // having run, whereas ConvertToCoreModel can recover missing wrappers through
                // InitializePrivateFieldsIfNull.
                InitializePrivateFields();
            }

        #endregion
        #region Public Events

            /// <summary>
            /// OnPropertyChanged events to call when a property changes.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        #region Fields

            /// <summary>
            /// SuppressMessage is marked conditional on CODE_ANALYSIS, and the define at the top of
            /// the file keeps these attributes in the compiled metadata. Processes flows through
            /// the _Processes wrapper, which maps ProcessIdentity items to the core
            /// ProcessIdentity, into the core Processes list, and the reverse conversion assigns
            /// this property from the same wrapper.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "Processes", Order = 1, IsRequired = false)]
            public PackageComparisonSummaryCollection<ProcessIdentity> Processes { get; set; }

            /// <summary>
            /// Converted through _WorkAllocationRules into the core WorkAllocationRules list.
            /// Because IsRequired is false, a payload without this element still deserializes, and
            /// the property is then left at its default, which is null, since no constructor ran.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "WorkAllocationRules", Order = 2, IsRequired = false)]
            public PackageComparisonSummaryCollection<WorkAllocationRuleIdentity> WorkAllocationRules { get; set; }

            /// <summary>
            /// Order fixes where the element is written and expected on the wire, so reordering
            /// properties in source does not change the contract, but renumbering does. Skins pairs
            /// with _Skins and the core Skins list.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "Skins", Order = 3, IsRequired = false)]
            public PackageComparisonSummaryCollection<SkinIdentity> Skins { get; set; }

            /// <summary>
            /// Converted by _BusinessRules. Each conversion block touches only its own wrapper and
            /// its own core list, so moving this block before or after its neighbours in either
            /// conversion method has no effect on the outcome.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "BusinessRules", Order = 4, IsRequired = false)]
            public PackageComparisonSummaryCollection<BusinessRuleIdentity> BusinessRules { get; set; }

            /// <summary>
            /// Assets and MiscellaneousFiles both carry AssetIdentity items, yet each has its own
            /// wrapper (_Assets and _MiscellaneousFiles) and its own core list, which keeps the two
            /// sets apart in the core object even though their item types are the same.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "Assets", Order = 5, IsRequired = false)]
            public PackageComparisonSummaryCollection<AssetIdentity> Assets { get; set; }

            /// <summary>
            /// Form identities, converted by _Forms. FormTemplates, although also from the Forms
            /// namespace, is a separate collection with its own wrapper and core list.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "Forms", Order = 6, IsRequired = false)]
            public PackageComparisonSummaryCollection<FormIdentity> Forms { get; set; }

            /// <summary>
            /// Holds NavigationMenuIdentity items; the public property and the core list share the
            /// name Navigations, and _Navigations performs the per-item conversion in both
            /// directions.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "Navigations", Order = 7, IsRequired = false)]
            public PackageComparisonSummaryCollection<NavigationMenuIdentity> Navigations { get; set; }

            /// <summary>
            /// SiteIdentity comes from the Forms namespace on both the SDK and the core side, as
            /// the type arguments of the _Sites wrapper show.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "Sites", Order = 8, IsRequired = false)]
            public PackageComparisonSummaryCollection<SiteIdentity> Sites { get; set; }

            /// <summary>
            /// ThemeIdentity also lives under Forms on both sides; the _Themes wrapper converts it
            /// to and from the core Themes list.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "Themes", Order = 9, IsRequired = false)]
            public PackageComparisonSummaryCollection<ThemeIdentity> Themes { get; set; }

            /// <summary>
            /// After ConvertFromCoreModel this property refers to whatever
            /// _Lookups.ConvertToSdkCollection returned, not to the empty collection the
            /// constructor created, so a reference taken before that call points to the earlier
            /// collection.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "Lookups", Order = 10, IsRequired = false)]
            public PackageComparisonSummaryCollection<LookupIdentity> Lookups { get; set; }

            /// <summary>
            /// Resource identities, converted through _Resources into the core Resources list and
            /// back.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "Resources", Order = 11, IsRequired = false)]
            public PackageComparisonSummaryCollection<ResourceIdentity> Resources { get; set; }

            /// <summary>
            /// The one pairing here whose core item type has a different name: SDK
            /// EntityDefinitionIdentity items map to the core SPPEntityDefinitionIdentity through
            /// _Entities, and the same pair of type arguments appears in the field, in both
            /// initializers and in no other wrapper.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "Entities", Order = 12, IsRequired = false)]
            public PackageComparisonSummaryCollection<EntityDefinitionIdentity> Entities { get; set; }

            /// <summary>
            /// Named WorkTypes here, in the wrapper and in the core model, but its items are
            /// WorkQueueDefinitionIdentity values from the WorkQueueDefinitions namespace.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "WorkTypes", Order = 13, IsRequired = false)]
            public PackageComparisonSummaryCollection<WorkQueueDefinitionIdentity> WorkTypes { get; set; }

            /// <summary>
            /// Checklist templates. Checklist items are a separate collection, ChecklistItems, with
            /// their own wrapper, so the two are converted independently.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "Checklists", Order = 14, IsRequired = false)]
            public PackageComparisonSummaryCollection<ChecklistTemplateIdentity> Checklists { get; set; }

            /// <summary>
            /// The public property and the core list are both called Folders, while the wrapper is
            /// _FolderTypes and the items are FolderTypeIdentity values; renaming any of the three
            /// means updating both conversion methods and both initializers together.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "Folders", Order = 15, IsRequired = false)]
            public PackageComparisonSummaryCollection<FolderTypeIdentity> Folders { get; set; }

            /// <summary>
            /// Items are DocumentGroupIdentity values, yet the public property, the wrapper and the
            /// core list all use the name ExtractionGroups.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "ExtractionGroups", Order = 16, IsRequired = false)]
            public PackageComparisonSummaryCollection<DocumentGroupIdentity> ExtractionGroups { get; set; }

            /// <summary>
            /// ClassificationGroupIdentity items from the Capture namespace, converted by
            /// _ClassificationGroups into the core ClassificationGroups list.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "ClassificationGroups", Order = 17, IsRequired = false)]
            public PackageComparisonSummaryCollection<ClassificationGroupIdentity> ClassificationGroups { get; set; }

            /// <summary>
            /// Formatter identities from Capture.Formatting; _Formatters handles the conversion in
            /// both directions.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "Formatters", Order = 18, IsRequired = false)]
            public PackageComparisonSummaryCollection<FormatterIdentity> Formatters { get; set; }

            /// <summary>
            /// Individual checklist items, distinct from the Checklists templates; _ChecklistItems
            /// converts them.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "ChecklistItems", Order = 19, IsRequired = false)]
            public PackageComparisonSummaryCollection<ChecklistItemIdentity>ChecklistItems { get; set; }

            /// <summary>
            /// EventDefinitionIdentity items from the BusinessEvents namespace, which also supplies
            /// the item types for Targets and Alerts; each of the three has its own wrapper.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "Events", Order = 20, IsRequired = false)]
            public PackageComparisonSummaryCollection<EventDefinitionIdentity> Events { get; set; }

            /// <summary>
            /// TargetDefinitionIdentity items, converted by _Targets into the core Targets list.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "Targets", Order = 21, IsRequired = false)]
            public PackageComparisonSummaryCollection<TargetDefinitionIdentity>Targets { get; set; }

            /// <summary>
            /// AlertDefinitionIdentity items. This collection is the first one handled in both
            /// ConvertToCoreModel and ConvertFromCoreModel, through the _Alerts wrapper.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "Alerts", Order = 22, IsRequired = false)]
            public PackageComparisonSummaryCollection<AlertDefinitionIdentity> Alerts { get; set; }

            /// <summary>
            /// Category identities, converted by _Categories.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "Categories", Order = 23, IsRequired = false)]
            public PackageComparisonSummaryCollection<CategoryIdentity> Categories { get; set; }

            /// <summary>
            /// The wire name ScanVrsProfiles differs from the property name ScanProfiles, so
            /// serialized payloads and the core property ScanVrsProfiles use the longer name while
            /// code here uses the shorter one; renaming the property leaves the contract unchanged.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "ScanVrsProfiles", Order = 24, IsRequired = false)]
            public PackageComparisonSummaryCollection<ScanVrsProfileIdentity> ScanProfiles { get; set; }

            /// <summary>
            /// PdfGenerationProfileIdentity items from Capture.PdfGeneration, converted by
            /// _PdfGenerationProfiles.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "PdfGenerationProfiles", Order = 25, IsRequired = false)]
            public PackageComparisonSummaryCollection<PdfGenerationProfileIdentity> PdfGenerationProfiles { get; set; }

            /// <summary>
            /// Job schedule identities from the JobSchedulers namespace, handled by _JobSchedules.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "JobSchedules", Order = 26, IsRequired = false)]
            public PackageComparisonSummaryCollection<JobScheduleIdentity> JobSchedules { get; set; }

            /// <summary>
            /// Identities of session variables. The full SessionVariable objects travel separately
            /// in GlobalVariablesCollection, and each of the two has its own wrapper and core list,
            /// so filling one never fills the other.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "As per design")]
            [DataMemberAttribute(Name = "GlobalVariables", Order = 27, IsRequired = false)]
            public PackageComparisonSummaryCollection<SessionVariableIdentity> GlobalVariables { get; set; }

            /// <summary>
            /// Persona identities, converted by _Personas.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "Personas", Order = 28, IsRequired = false)]
            public PackageComparisonSummaryCollection<PersonaIdentity> Personas { get; set; }

            /// <summary>
            /// RegularExpressionIdentity items come from the Server namespace on both sides, as the
            /// _RegularExpressions wrapper shows.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "As per design")]
            [DataMemberAttribute(Name = "RegularExpressions", Order = 29, IsRequired = false)]
            public PackageComparisonSummaryCollection<RegularExpressionIdentity>RegularExpressions { get; set; }

            /// <summary>
            /// Separation profile identities from Capture.Separation, converted by
            /// _SeparationProfiles.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "SeparationProfiles", Order = 30, IsRequired = false)]
            public PackageComparisonSummaryCollection<SeparationProfileIdentity> SeparationProfiles { get; set; }

            /// <summary>
            /// VariableIdentity items; the full Variable objects go in ServerVariablesCollection,
            /// which mirrors the split between GlobalVariables and GlobalVariablesCollection.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "As per design")]
            [DataMemberAttribute(Name = "ServerVariables", Order = 31, IsRequired = false)]
            public PackageComparisonSummaryCollection<VariableIdentity> ServerVariables { get; set; }

            /// <summary>
            /// ThreadPoolIdentity items are taken from the Processes namespace on both sides and
            /// converted by _ThreadPools.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "As per design")]
            [DataMemberAttribute(Name = "ThreadPools", Order = 32, IsRequired = false)]
            public PackageComparisonSummaryCollection<ThreadPoolIdentity> ThreadPools { get; set; }

            #region Summeries
            /// <summary>
            /// Created empty by InitializePublicFields. ConvertFromCoreModel fills this existing
            /// instance in place when the core left summary is non-null, rather than creating a new
            /// one, so it needs the constructor-made object to be present.
            /// </summary>
            [DataMemberAttribute(Name = "LeftPackageSummary", Order = 33, IsRequired = false)]
            public SpaPackageSummary LeftPackageSummary { get; set; }

            /// <summary>
            /// Not created by the constructor, so it stays null until ConvertFromCoreModel finds a
            /// non-null core right summary, builds a new SpaPackageSummary and fills it.
            /// </summary>
            [DataMemberAttribute(Name = "RightPackageSummary", Order = 34, IsRequired = false)]
            public SpaPackageSummary RightPackageSummary { get; set; }
            #endregion

            /// <summary>
            /// DotNet References
            /// </summary>
            /// <value>The .NET reference.</value>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "DotNetReferences", Order = 35, IsRequired = false)]
            public PackageComparisonSummaryCollection<DotNetReferenceIdentity> DotNetReferences { get; set; }

            /// <summary>
            /// Gets or sets the queries.
            /// </summary>
            /// <value>The queries.</value>
            [DataMemberAttribute(Name = "Queries", Order = 36, IsRequired = false)]
            public PackageComparisonSummaryCollection<QueryInfo> Queries { get; set; }

            /// <summary>
            /// Starts as a new FormImportOptions from the constructor. ConvertToCoreModel converts
            /// it only when it is non-null, and ConvertFromCoreModel replaces it with a fresh
            /// instance only when the core value is non-null; otherwise the current value is kept.
            /// </summary>
            [DataMemberAttribute(Name = "FormImportOptions", Order = 37, IsRequired = false)]
            public FormImportOptions FormImportOptions { get; set; }

            /// <summary>
            /// Full SessionVariable objects rather than identities, converted by
            /// _GlobalVariablesCollection into the core GlobalVariablesCollection.
            /// </summary>
            [DataMemberAttribute(Name = "GlobalVariablesCollection", Order = 38, IsRequired = false)]
            public PackageComparisonSummaryCollection<SessionVariable> GlobalVariablesCollection { get; set; }

            /// <summary>
            /// The item type is written fully qualified as Agility.Sdk.Model.Variables.Variable
            /// here, in its wrapper and in its initializer; _ServerVariablesCollection maps it to
            /// the core Variable type.
            /// </summary>
            [DataMemberAttribute(Name = "ServerVariablesCollection", Order = 39, IsRequired = false)]
            public PackageComparisonSummaryCollection<Agility.Sdk.Model.Variables.Variable> ServerVariablesCollection { get; set; }

            /// <summary>
            /// A second AssetIdentity collection with its own wrapper, _MiscellaneousFiles, and its
            /// own core list, so these files stay separate from Assets.
            /// </summary>
            [DataMemberAttribute(Name = "MiscellaneousFiles", Order = 40, IsRequired = false)]
            public PackageComparisonSummaryCollection<AssetIdentity> MiscellaneousFiles { get; set; }

            /// <summary>
            /// Handled like FormImportOptions: created by the constructor, converted to the core
            /// object only when non-null, and replaced from the core object only when the core
            /// value is non-null.
            /// </summary>
            [DataMemberAttribute(Name = "SystemExportOptions", Order = 41, IsRequired = false)]
            public SystemExportOptions SystemExportOptions { get; set; }

            /// <summary>
            /// Identities of packages, converted by _Packages into the core Packages list and back.
            /// </summary>
            [DataMemberAttribute(Name = "Packages", Order = 42, IsRequired = false)]
            public PackageComparisonSummaryCollection<SpaPackageIdentity> Packages { get; set; }

            /// <summary>
            /// Copied as the same string in both directions without being parsed, so a null value
            /// is carried through unchanged; the constructor leaves it null.
            /// </summary>
            [DataMemberAttribute(Name = "PackageInfoXml", Order = 43, IsRequired = false)]
            public string PackageInfoXml { get; set; }

            /// <summary>
            /// Public name DocumentConversionProfiles, wrapper _DocConversionProfiles and core list
            /// DocConversionProfiles: three different names for one collection, so both conversion
            /// methods must stay matched if any of them changes.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "DocumentConversionProfiles", Order = 44, IsRequired = false)]
            public PackageComparisonSummaryCollection<DocumentConversionProfileIdentity> DocumentConversionProfiles { get; set; }

            /// <summary>
            /// Form template identities. ConvertToCoreModel handles this block at the end of its
            /// first group, while ConvertFromCoreModel handles it right after Forms; since the
            /// blocks are independent, the position does not matter.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "FormTemplates", Order = 45, IsRequired = false)]
            public PackageComparisonSummaryCollection<FormTemplateIdentity> FormTemplates { get; set; }

            /// <summary>
            /// Both conversion methods handle this collection after the option objects and
            /// PackageInfoXml, through _CaptureControlLayouts.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "CaptureControlLayouts", Order = 46, IsRequired = false)]
            public PackageComparisonSummaryCollection<CaptureControlLayoutIdentity> CaptureControlLayouts { get; set; }

            /// <summary>
            /// CustomServiceGroupIdentity items from the Activities namespace, converted by
            /// _CustomServiceGroups.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "CustomServiceGroups", Order = 47, IsRequired = false)]
            public PackageComparisonSummaryCollection<CustomServiceGroupIdentity> CustomServiceGroups { get; set; }

            /// <summary>
            /// CustomServiceIdentity items, also from Activities, with their own wrapper
            /// _CustomServices.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "CustomServices", Order = 48, IsRequired = false)]
            public PackageComparisonSummaryCollection<CustomServiceIdentity> CustomServices { get; set; }

            /// <summary>
            /// Items are ValidatorIdentity values from Capture.Validation, while the property, the
            /// wrapper and the core list are all called FieldValidators.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "FieldValidators", Order = 49, IsRequired = false)]
            public PackageComparisonSummaryCollection<ValidatorIdentity> FieldValidators { get; set; }

            /// <summary>
            /// Gets or sets the import connections.
            /// </summary>
            /// <value>The import connections.</value>
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
            [DataMemberAttribute(Name = "ImportConnections", Order = 50, IsRequired = false)]
            public PackageComparisonSummaryCollection<ImportConnectionIdentity> ImportConnections { get; set; }

            /// <summary>
            /// Gets or sets the import sources.
            /// </summary>
            /// <value>The import sources.</value>
            [DataMemberAttribute(Name = "ImportSources", Order = 51, IsRequired = false)]
            public PackageComparisonSummaryCollection<ImportSourceSummary> ImportSources { get; set; }

            /// <summary>
            /// Holds whole OAuthServer objects rather than identities; _OAuthServers maps them to
            /// the core OAuthServer type in both directions.
            /// </summary>
            [DataMemberAttribute(Name = "OAuthServers", Order = 52, IsRequired = false)]
            public PackageComparisonSummaryCollection<OAuthServer> OAuthServers { get; set; }

            /// <summary>
            /// Gets or sets the data models.
            /// </summary>
            /// <value>
            /// The data models.
            /// </value>
            [DataMemberAttribute(Name = "DataModels", Order = 53, IsRequired = false)]
            public PackageComparisonSummaryCollection<DataModelIdentity>DataModels {get; set;}
            
            /// <summary>
            /// Gets or sets the package item associations.
            /// </summary>
            /// <value>
            /// The package item associations.
            /// </value>
            [DataMemberAttribute(Name = "PackageItemAssociations", Order = 54, IsRequired = false)]
            public PackageItemAssociationCollection PackageItemAssociations {get; set;}

            /// <summary>
            /// Gets or sets the currency codes.
            /// </summary>
            /// <value>
            /// The currency codes.
            /// </value>
            [DataMemberAttribute(Name = "CurrencyCodes", Order = 55, IsRequired = false)]
            public PackageComparisonSummaryCollection<CurrencyCode> CurrencyCodes {get; set;}

            /// <summary>
            /// Gets or sets the quick workflow solutions.
            /// </summary>
            /// <value>
            /// The quick workflow solutions.
            /// </value>
            [DataMemberAttribute(Name = "QuickWorkflowSolutions", Order = 56, IsRequired = false)]
            public PackageComparisonSummaryCollection<QuickAppIdentity> QuickWorkflowSolutions {get; set;}

            /// <summary>
            /// Gets or sets the quick RPA solutions.
            /// </summary>
            /// <value>
            /// The quick RPA solutions.
            /// </value>
            [DataMemberAttribute(Name = "QuickRPASolutions", Order = 57, IsRequired = false)]
            public PackageComparisonSummaryCollection<QuickAppIdentity> QuickRPASolutions {get; set;}
            
            /// <summary>
            /// Gets or sets the quick capture solutions.
            /// </summary>
            /// <value>
            /// The quick capture solutions.
            /// </value>
            [DataMemberAttribute(Name = "QuickCaptureSolutions", Order = 58, IsRequired = false)]
            public PackageComparisonSummaryCollection<CaptureSolutionIdentity> QuickCaptureSolutions {get; set;}

            /// <summary>
            /// Gets or sets the quick AI agent solutions.
            /// </summary>
            /// <value>
            /// The quick ai agent solutions.
            /// </value>
            [DataMemberAttribute(Name = "QuickAIAgentSolutions", Order = 59, IsRequired = false)]
            public PackageComparisonSummaryCollection<QuickAppIdentity> QuickAIAgentSolutions {get; set;}

            /// <summary>
            /// Gets or sets the AI agent providers.
            /// </summary>
            /// <value>
            /// The ai agent providers.
            /// </value>
            [DataMemberAttribute(Name = "AIAgentProviders", Order = 60, IsRequired = false)]
            public PackageComparisonSummaryCollection<AIProviderIdentity> AIAgentProviders {get; set;}

            /// <summary>
            /// Required by IExtensibleDataObject: DataContractSerializer keeps elements it does not
            /// recognise here when reading and writes them back when writing, so data from a newer
            /// contract survives a round trip through this type. It plays no part in either
            /// conversion method.
            /// </summary>
            public ExtensionDataObject ExtensionData { get; set; }

            /// <summary>
            /// Private wrappers carry no DataMember attribute, so they are never serialized and are
            /// null after deserialization. Each pairs an SDK item type with its core counterpart
            /// and performs the item conversion for exactly one public collection in both
            /// directions.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Processes.ProcessIdentity, DalsaTix.Core.Model.Processes.ProcessIdentity> _Processes { get; set; }

            /// <summary>
            /// Wrapper for WorkAllocationRules, mapping the SDK WorkAllocationRuleIdentity to the
            /// core type of the same name.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.WorkAllocation.WorkAllocationRuleIdentity, DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentity> _WorkAllocationRules { get; set; }

            /// <summary>
            /// Wrapper for Skins, created by InitializePrivateFields and recreated by
            /// InitializePrivateFieldsIfNull when missing.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Skins.SkinIdentity, DalsaTix.Core.Model.Skins.SkinIdentity> _Skins { get; set; }

            /// <summary>
            /// Wrapper for BusinessRules, used by both conversion methods.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity, DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity> _BusinessRules { get; set; }

            /// <summary>
            /// Wrapper for Assets. It has the same type arguments as _MiscellaneousFiles, so the
            /// compiler cannot catch the two being swapped in a conversion block; only the names
            /// tell them apart.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Assets.AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity> _Assets { get; set; }

            /// <summary>
            /// Wrapper for MiscellaneousFiles; kept separate from _Assets so the two AssetIdentity
            /// sets reach different core lists.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Assets.AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity> _MiscellaneousFiles { get; set; }

            /// <summary>
            /// Wrapper for DotNetReferences, mapping DotNetReferenceIdentity items from
            /// References.DotNet on both sides.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.References.DotNet.DotNetReferenceIdentity, DalsaTix.Core.Model.References.DotNet.DotNetReferenceIdentity> _DotNetReferences { get; set; }

            /// <summary>
            /// Wrapper for Forms, converting FormIdentity items.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Forms.FormIdentity, DalsaTix.Core.Model.Forms.FormIdentity> _Forms { get; set; }

            /// <summary>
            /// Wrapper for FormTemplates, converting FormTemplateIdentity items, which share the
            /// Forms namespace with _Forms.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Forms.FormTemplateIdentity, DalsaTix.Core.Model.Forms.FormTemplateIdentity> _FormTemplates { get; set; }

            /// <summary>
            /// Wrapper for Navigations, converting NavigationMenuIdentity items.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Navigation.NavigationMenuIdentity, DalsaTix.Core.Model.Navigation.NavigationMenuIdentity> _Navigations { get; set; }

            /// <summary>
            /// Wrapper for Sites, with SiteIdentity from the Forms namespace on both sides.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Forms.SiteIdentity, DalsaTix.Core.Model.Forms.SiteIdentity> _Sites { get; set; }

            /// <summary>
            /// Wrapper for Themes, with ThemeIdentity from the Forms namespace on both sides.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Forms.ThemeIdentity, DalsaTix.Core.Model.Forms.ThemeIdentity> _Themes { get; set; }

            /// <summary>
            /// Wrapper for Lookups.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Lookups.LookupIdentity, DalsaTix.Core.Model.Lookups.LookupIdentity> _Lookups { get; set; }

            /// <summary>
            /// Wrapper for Resources.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Resources.ResourceIdentity, DalsaTix.Core.Model.Resources.ResourceIdentity> _Resources { get; set; }

            /// <summary>
            /// Wrapper for Entities; its core type argument is SPPEntityDefinitionIdentity rather
            /// than an EntityDefinitionIdentity, the only name mismatch between the two sides among
            /// the wrappers.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Entities.EntityDefinitionIdentity, DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity> _Entities { get; set; }

            /// <summary>
            /// Wrapper for WorkTypes, whose items are WorkQueueDefinitionIdentity values.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity, DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity> _WorkTypes { get; set; }

            /// <summary>
            /// Wrapper for Checklists, converting checklist template identities.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Checklists.ChecklistTemplateIdentity, DalsaTix.Core.Model.Checklists.ChecklistTemplateIdentity> _Checklists { get; set; }

            /// <summary>
            /// Wrapper for DataModels, with DataModelIdentity taken from the Server namespace on
            /// both sides.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Server.DataModelIdentity, DalsaTix.Core.Model.Server.DataModelIdentity> _DataModels { get; set; }

            /// <summary>
            /// Wrapper for CurrencyCodes; the items are whole CurrencyCode objects rather than
            /// identities.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.CurrencyCodes.CurrencyCode, DalsaTix.Core.Model.CurrencyCodes.CurrencyCode> _CurrencyCodes { get; set; }

            /// <summary>
            /// Wrapper for QuickWorkflowSolutions. It, _QuickRPASolutions and
            /// _QuickAIAgentSolutions share the same QuickAppIdentity type arguments, so only the
            /// field names keep the three solution kinds apart.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.QuickApps.QuickAppIdentity, DalsaTix.Core.Model.QuickApps.QuickAppIdentity> _QuickWorkflowSolutions { get; set; }

            /// <summary>
            /// Wrapper for QuickRPASolutions, typed identically to the workflow and AI agent
            /// wrappers.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.QuickApps.QuickAppIdentity, DalsaTix.Core.Model.QuickApps.QuickAppIdentity> _QuickRPASolutions { get; set; }
            
            /// <summary>
            /// Wrapper for QuickCaptureSolutions; unlike the other quick solution wrappers, it
            /// converts CaptureSolutionIdentity items from the CaptureSolutions namespace.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.CaptureSolutions.CaptureSolutionIdentity, DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionIdentity> _QuickCaptureSolutions { get; set; }
            
            /// <summary>
            /// Wrapper for QuickAIAgentSolutions, the third wrapper over QuickAppIdentity.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.QuickApps.QuickAppIdentity, DalsaTix.Core.Model.QuickApps.QuickAppIdentity> _QuickAIAgentSolutions { get; set; }
            
            /// <summary>
            /// Wrapper for AIAgentProviders, mapping AIProviderIdentity from
            /// Integration.GenerativeAI on both sides.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Integration.GenerativeAI.AIProviderIdentity, DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderIdentity> _AIAgentProviders { get; set; }
            

            /// <summary>
            /// Wrapper for the public Folders collection and the core Folders list; the field alone
            /// is named after the FolderTypeIdentity item type.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.FolderTypeIdentity, DalsaTix.Core.Model.Capture.FolderTypeIdentity> _FolderTypes { get; set; }

            /// <summary>
            /// Wrapper for ExtractionGroups, converting DocumentGroupIdentity items.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.DocumentGroupIdentity, DalsaTix.Core.Model.Capture.DocumentGroupIdentity> _ExtractionGroups { get; set; }

            /// <summary>
            /// Wrapper for ClassificationGroups.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.ClassificationGroupIdentity, DalsaTix.Core.Model.Capture.ClassificationGroupIdentity> _ClassificationGroups { get; set; }

            /// <summary>
            /// Wrapper for Formatters, from Capture.Formatting.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.Formatting.FormatterIdentity, DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity> _Formatters { get; set; }

            /// <summary>
            /// Wrapper for FieldValidators, converting ValidatorIdentity items from
            /// Capture.Validation.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.Validation.ValidatorIdentity, DalsaTix.Core.Model.Capture.Validation.ValidatorIdentity> _FieldValidators { get; set; }

            /// <summary>
            /// Wrapper for ChecklistItems.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Checklists.ChecklistItemIdentity, DalsaTix.Core.Model.Checklists.ChecklistItemIdentity>_ChecklistItems { get; set; }

            /// <summary>
            /// Wrapper for Events, converting EventDefinitionIdentity items.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.BusinessEvents.EventDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.EventDefinitionIdentity> _Events { get; set; }

            /// <summary>
            /// Wrapper for Targets, converting TargetDefinitionIdentity items.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.BusinessEvents.TargetDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.TargetDefinitionIdentity>_Targets { get; set; }

            /// <summary>
            /// Wrapper for Alerts, converting AlertDefinitionIdentity items.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.BusinessEvents.AlertDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.AlertDefinitionIdentity> _Alerts { get; set; }

            /// <summary>
            /// Wrapper for Categories.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Categories.CategoryIdentity, DalsaTix.Core.Model.Categories.CategoryIdentity> _Categories { get; set; }

            /// <summary>
            /// Wrapper for the public ScanProfiles property; on the core side it feeds and reads
            /// ScanVrsProfiles.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileIdentity, DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentity> _ScanProfiles { get; set; }

            /// <summary>
            /// Wrapper for PdfGenerationProfiles.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.PdfGeneration.PdfGenerationProfileIdentity, DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileIdentity> _PdfGenerationProfiles { get; set; }

            /// <summary>
            /// Wrapper for the public DocumentConversionProfiles property and the core
            /// DocConversionProfiles list, using DocumentConversionProfileIdentity from
            /// Capture.Import.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.Import.DocumentConversionProfileIdentity, DalsaTix.Core.Model.Capture.Import.DocumentConversionProfileIdentity> _DocConversionProfiles { get; set; }

            /// <summary>
            /// Wrapper for JobSchedules.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.JobSchedulers.JobScheduleIdentity, DalsaTix.Core.Model.JobSchedulers.JobScheduleIdentity> _JobSchedules { get; set; }

            /// <summary>
            /// Wrapper for GlobalVariables, converting SessionVariableIdentity items.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Variables.SessionVariableIdentity, DalsaTix.Core.Model.Variables.SessionVariableIdentity> _GlobalVariables { get; set; }

            /// <summary>
            /// Wrapper for GlobalVariablesCollection, converting full SessionVariable objects
            /// rather than identities.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Variables.SessionVariable, DalsaTix.Core.Model.Variables.SessionVariable> _GlobalVariablesCollection { get; set; }

            /// <summary>
            /// Wrapper for Personas.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Personas.PersonaIdentity, DalsaTix.Core.Model.Personas.PersonaIdentity> _Personas { get; set; }

            /// <summary>
            /// Wrapper for RegularExpressions, with the item type from the Server namespace.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Server.RegularExpressionIdentity, DalsaTix.Core.Model.Server.RegularExpressionIdentity> _RegularExpressions { get; set; }

            /// <summary>
            /// Wrapper for SeparationProfiles.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.Separation.SeparationProfileIdentity, DalsaTix.Core.Model.Capture.Separation.SeparationProfileIdentity> _SeparationProfiles { get; set; }

            /// <summary>
            /// Wrapper for ServerVariables, converting VariableIdentity items.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Variables.VariableIdentity, DalsaTix.Core.Model.Variables.VariableIdentity> _ServerVariables { get; set; }

            /// <summary>
            /// Wrapper for ServerVariablesCollection, converting full Variable objects.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Variables.Variable, DalsaTix.Core.Model.Variables.Variable> _ServerVariablesCollection { get; set; }

            /// <summary>
            /// Wrapper for ThreadPools, with ThreadPoolIdentity taken from the Processes namespace.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Processes.ThreadPoolIdentity, DalsaTix.Core.Model.Processes.ThreadPoolIdentity> _ThreadPools { get; set; }

            /// <summary>
            /// Wrapper for Queries, converting QueryInfo items from the Queries namespace.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Queries.QueryInfo, DalsaTix.Core.Model.Queries.QueryInfo> _Queries { get; set; }

            /// <summary>
            /// Wrapper for Packages; its SDK type argument is written unqualified, unlike the other
            /// wrappers.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<SpaPackageIdentity, DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity> _Packages { get; set; }

            /// <summary>
            /// Wrapper for CaptureControlLayouts.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.CaptureControlLayoutIdentity, DalsaTix.Core.Model.Capture.CaptureControlLayoutIdentity> _CaptureControlLayouts { get; set; }

            /// <summary>
            /// Wrapper for CustomServiceGroups.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Activities.CustomServiceGroupIdentity, DalsaTix.Core.Model.Activities.CustomServiceGroupIdentity> _CustomServiceGroups { get; set; }

            /// <summary>
            /// Wrapper for CustomServices.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Activities.CustomServiceIdentity, DalsaTix.Core.Model.Activities.CustomServiceIdentity> _CustomServices { get; set; }

            /// <summary>
            /// Wrapper for ImportConnections, from Capture.Import.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.Import.ImportConnectionIdentity, DalsaTix.Core.Model.Capture.Import.ImportConnectionIdentity> _ImportConnections { get; set; }

            /// <summary>
            /// Wrapper for ImportSources; the items are ImportSourceSummary objects rather than
            /// identities.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.Import.ImportSourceSummary, DalsaTix.Core.Model.Capture.Import.ImportSourceSummary> _ImportSources { get; set; }

            /// <summary>
            /// Wrapper for OAuthServers, converting whole OAuthServer objects.
            /// </summary>
            private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.OAuthServer.OAuthServer, DalsaTix.Core.Model.OAuthServer.OAuthServer> _OAuthServers { get; set; }

        #endregion

        #region Methods

            /// <summary>
            /// Converts the <see cref="SpaPackageComparisonSummary2"/> to a core model object of type <see cref="DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummary2"/>.
            /// </summary>
            /// <returns>
            /// A core model object of type <see cref="DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummary2"/> that is populated from the <see cref="SpaPackageComparisonSummary2"/> instance.
            /// </returns>
            [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required as agreed with Arch team")]
            public DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummary2 ConvertToCoreModel() {

                // Create the core type instance.
                DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummary2 coreObject = new DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummary2();

                // Deserialization leaves every wrapper null because the constructor never runs;
                // this call recreates only the missing ones so each AddToCollection below has a
                // target, and any wrapper that already exists is reused as it is.
                InitializePrivateFieldsIfNull();

                #region Binding the package comparison collections that are not null
                {
                    // Each block runs two steps in this order: load this instance's SDK collection
                    // into the wrapper, then append the wrapper's core conversion to the matching
                    // list on coreObject. Reversing them would convert the wrapper before it
                    // receives this instance's items.
                    _Alerts.AddToCollection(Alerts);
                    // AddRange appends to the list exposed by the core object created at the top
                    // of this method, so the core side receives exactly what the wrapper converts.
                    coreObject.Alerts.AddRange(_Alerts.ConvertToCoreModel());
                }
                {
                    // Assets feeds the core Assets list through _Assets.
                    _Assets.AddToCollection(Assets);
                    coreObject.Assets.AddRange(_Assets.ConvertToCoreModel());
                }
                {
                    // MiscellaneousFiles uses its own wrapper, so its AssetIdentity items reach
                    // coreObject.MiscellaneousFiles and not coreObject.Assets.
                    _MiscellaneousFiles.AddToCollection(MiscellaneousFiles);
                    coreObject.MiscellaneousFiles.AddRange(_MiscellaneousFiles.ConvertToCoreModel());
                }
                {
                    // DotNetReferences goes through _DotNetReferences into the core
                    // DotNetReferences list.
                    _DotNetReferences.AddToCollection(DotNetReferences);
                    coreObject.DotNetReferences.AddRange(_DotNetReferences.ConvertToCoreModel());
                }
                {
                    // BusinessRules goes through _BusinessRules.
                    _BusinessRules.AddToCollection(BusinessRules);
                    coreObject.BusinessRules.AddRange(_BusinessRules.ConvertToCoreModel());
                }
                {
                    // Categories goes through _Categories.
                    _Categories.AddToCollection(Categories);
                    coreObject.Categories.AddRange(_Categories.ConvertToCoreModel());
                }
                {
                    // ChecklistItems goes through its own wrapper, separate from the checklist
                    // templates handled in the next block.
                    _ChecklistItems.AddToCollection(ChecklistItems);
                    coreObject.ChecklistItems.AddRange(_ChecklistItems.ConvertToCoreModel());
                }
                {
                    // Checklist templates go through _Checklists.
                    _Checklists.AddToCollection(Checklists);
                    coreObject.Checklists.AddRange(_Checklists.ConvertToCoreModel());
                }
                {
                    // ClassificationGroups goes through _ClassificationGroups.
                    _ClassificationGroups.AddToCollection(ClassificationGroups);
                    coreObject.ClassificationGroups.AddRange(_ClassificationGroups.ConvertToCoreModel());
                }
                {
                    // The wrapper turns SDK EntityDefinitionIdentity items into the core
                    // SPPEntityDefinitionIdentity items that coreObject.Entities holds.
                    _Entities.AddToCollection(Entities);
                    coreObject.Entities.AddRange(_Entities.ConvertToCoreModel());
                }
                {
                    // Events goes through _Events.
                    _Events.AddToCollection(Events);
                    coreObject.Events.AddRange(_Events.ConvertToCoreModel());
                }
                {
                    // ExtractionGroups carries DocumentGroupIdentity items into the core
                    // ExtractionGroups list.
                    _ExtractionGroups.AddToCollection(ExtractionGroups);
                    coreObject.ExtractionGroups.AddRange(_ExtractionGroups.ConvertToCoreModel());
                }
                {
                    // The wrapper's name differs from both the public property and the core list,
                    // which are Folders on both sides.
                    _FolderTypes.AddToCollection(Folders);
                    coreObject.Folders.AddRange(_FolderTypes.ConvertToCoreModel());
                }
                {
                    // Formatters goes through _Formatters.
                    _Formatters.AddToCollection(Formatters);
                    coreObject.Formatters.AddRange(_Formatters.ConvertToCoreModel());
                }
                {
                    // FieldValidators goes through _FieldValidators, converting ValidatorIdentity
                    // items.
                    _FieldValidators.AddToCollection(FieldValidators);
                    coreObject.FieldValidators.AddRange(_FieldValidators.ConvertToCoreModel());
                }
                {
                    // Forms goes through _Forms.
                    _Forms.AddToCollection(Forms);
                    coreObject.Forms.AddRange(_Forms.ConvertToCoreModel());
                }
                {
                    // Session variable identities go to coreObject.GlobalVariables.
                    _GlobalVariables.AddToCollection(GlobalVariables);
                    coreObject.GlobalVariables.AddRange(_GlobalVariables.ConvertToCoreModel());
                }
                {
                    // Full session variables go to coreObject.GlobalVariablesCollection, a list
                    // separate from the identities above.
                    _GlobalVariablesCollection.AddToCollection(GlobalVariablesCollection);
                    coreObject.GlobalVariablesCollection.AddRange(_GlobalVariablesCollection.ConvertToCoreModel());
                }
                {
                    // JobSchedules goes through _JobSchedules.
                    _JobSchedules.AddToCollection(JobSchedules);
                    coreObject.JobSchedules.AddRange(_JobSchedules.ConvertToCoreModel());
                }
                {
                    // Lookups goes through _Lookups.
                    _Lookups.AddToCollection(Lookups);
                    coreObject.Lookups.AddRange(_Lookups.ConvertToCoreModel());
                }
                {
                    // Navigations goes through _Navigations.
                    _Navigations.AddToCollection(Navigations);
                    coreObject.Navigations.AddRange(_Navigations.ConvertToCoreModel());
                }
                {
                    // PdfGenerationProfiles goes through _PdfGenerationProfiles.
                    _PdfGenerationProfiles.AddToCollection(PdfGenerationProfiles);
                    coreObject.PdfGenerationProfiles.AddRange(_PdfGenerationProfiles.ConvertToCoreModel());
                }
                {
                    // The public DocumentConversionProfiles goes through _DocConversionProfiles
                    // into the core list named DocConversionProfiles.
                    _DocConversionProfiles.AddToCollection(DocumentConversionProfiles);
                    coreObject.DocConversionProfiles.AddRange(_DocConversionProfiles.ConvertToCoreModel());
                }
                {
                    // Personas goes through _Personas.
                    _Personas.AddToCollection(Personas);
                    coreObject.Personas.AddRange(_Personas.ConvertToCoreModel());
                }
                {
                    // Processes goes through _Processes.
                    _Processes.AddToCollection(Processes);
                    coreObject.Processes.AddRange(_Processes.ConvertToCoreModel());
                }
                {
                    // RegularExpressions goes through _RegularExpressions.
                    _RegularExpressions.AddToCollection(RegularExpressions);
                    coreObject.RegularExpressions.AddRange(_RegularExpressions.ConvertToCoreModel());
                }
                {
                    // Resources goes through _Resources.
                    _Resources.AddToCollection(Resources);
                    coreObject.Resources.AddRange(_Resources.ConvertToCoreModel());
                }
                {
                    // The public ScanProfiles is appended to the core list named ScanVrsProfiles,
                    // matching its wire name rather than its property name.
                    _ScanProfiles.AddToCollection(ScanProfiles);
                    coreObject.ScanVrsProfiles.AddRange(_ScanProfiles.ConvertToCoreModel());
                }
                {
                    // SeparationProfiles goes through _SeparationProfiles.
                    _SeparationProfiles.AddToCollection(SeparationProfiles);
                    coreObject.SeparationProfiles.AddRange(_SeparationProfiles.ConvertToCoreModel());
                }
                {
                    // Server variable identities go to coreObject.ServerVariables.
                    _ServerVariables.AddToCollection(ServerVariables);
                    coreObject.ServerVariables.AddRange(_ServerVariables.ConvertToCoreModel());
                }

                {
                    // Full server variables go to the separate core ServerVariablesCollection.
                    _ServerVariablesCollection.AddToCollection(ServerVariablesCollection);
                    coreObject.ServerVariablesCollection.AddRange(_ServerVariablesCollection.ConvertToCoreModel());
                }

                {
                    // Sites goes through _Sites.
                    _Sites.AddToCollection(Sites);
                    coreObject.Sites.AddRange(_Sites.ConvertToCoreModel());
                }
                {
                    // Skins goes through _Skins.
                    _Skins.AddToCollection(Skins);
                    coreObject.Skins.AddRange(_Skins.ConvertToCoreModel());
                }
                {
                    // Targets goes through _Targets.
                    _Targets.AddToCollection(Targets);
                    coreObject.Targets.AddRange(_Targets.ConvertToCoreModel());
                }
                {
                    // Themes goes through _Themes.
                    _Themes.AddToCollection(Themes);
                    coreObject.Themes.AddRange(_Themes.ConvertToCoreModel());
                }
                {
                    // ThreadPools goes through _ThreadPools.
                    _ThreadPools.AddToCollection(ThreadPools);
                    coreObject.ThreadPools.AddRange(_ThreadPools.ConvertToCoreModel());
                }
                {
                    // WorkAllocationRules goes through _WorkAllocationRules.
                    _WorkAllocationRules.AddToCollection(WorkAllocationRules);
                    coreObject.WorkAllocationRules.AddRange(_WorkAllocationRules.ConvertToCoreModel());
                }
                {
                    // WorkTypes carries WorkQueueDefinitionIdentity items into the core WorkTypes
                    // list.
                    _WorkTypes.AddToCollection(WorkTypes);
                    coreObject.WorkTypes.AddRange(_WorkTypes.ConvertToCoreModel());
                }

                {
                    // Queries carries QueryInfo items through _Queries.
                    _Queries.AddToCollection(Queries);
                    coreObject.Queries.AddRange(_Queries.ConvertToCoreModel());
                }

                {
                    // Packages goes through _Packages.
                    _Packages.AddToCollection(Packages);                    
                    coreObject.Packages.AddRange(_Packages.ConvertToCoreModel());
                }

                {
                    // FormTemplates goes through _FormTemplates, the last collection of this
                    // group.
                    _FormTemplates.AddToCollection(FormTemplates);
                    coreObject.FormTemplates.AddRange(_FormTemplates.ConvertToCoreModel());
                }
                #endregion

                #region Bind the Uncommon Fields
                // The option object is converted only when present; when it is null,
                // coreObject.FormImportOptions keeps whatever value the core type's constructor
                // gave it.
                if(FormImportOptions != null) {
                    coreObject.FormImportOptions = FormImportOptions.ConvertToCoreModel();
                }

                // Same rule as FormImportOptions: a null SystemExportOptions leaves the core value
                // as the core constructor set it.
                if(SystemExportOptions != null) {
                    coreObject.SystemExportOptions = SystemExportOptions.ConvertToCoreModel();
                }

                // Assigned directly with no conversion, so a null string here becomes null on the
                // core side.
                coreObject.PackageInfoXml = PackageInfoXml;
                #endregion

                {
                    // Collection blocks resume after the option fields; CaptureControlLayouts goes
                    // through _CaptureControlLayouts.
                    _CaptureControlLayouts.AddToCollection(CaptureControlLayouts);
                    coreObject.CaptureControlLayouts.AddRange(_CaptureControlLayouts.ConvertToCoreModel());
                }
                {
                    // CustomServiceGroups goes through _CustomServiceGroups.
                    _CustomServiceGroups.AddToCollection(CustomServiceGroups);
                    coreObject.CustomServiceGroups.AddRange(_CustomServiceGroups.ConvertToCoreModel());
                }
                {
                    // CustomServices goes through _CustomServices.
                    _CustomServices.AddToCollection(CustomServices);
                    coreObject.CustomServices.AddRange(_CustomServices.ConvertToCoreModel());
                }

                {
                    // ImportConnections goes through _ImportConnections.
                    _ImportConnections.AddToCollection(ImportConnections);
                    coreObject.ImportConnections.AddRange(_ImportConnections.ConvertToCoreModel());
                }

                {
                    // ImportSources carries ImportSourceSummary objects through _ImportSources.
                    _ImportSources.AddToCollection(ImportSources);
                    coreObject.ImportSources.AddRange(_ImportSources.ConvertToCoreModel());
                }
                {
                    // OAuthServers carries whole OAuthServer objects through _OAuthServers.
                    _OAuthServers.AddToCollection(OAuthServers);
                    coreObject.OAuthServers.AddRange(_OAuthServers.ConvertToCoreModel());
                }
                {
                    // DataModels goes through _DataModels.
                    _DataModels.AddToCollection(DataModels);
                    coreObject.DataModels.AddRange(_DataModels.ConvertToCoreModel());
                }
               
                {
                    // CurrencyCodes carries whole CurrencyCode objects through _CurrencyCodes.
                    _CurrencyCodes.AddToCollection(CurrencyCodes);
                    coreObject.CurrencyCodes.AddRange(_CurrencyCodes.ConvertToCoreModel());
                }

                {
                    // Workflow solutions use their own QuickAppIdentity wrapper, so they land in
                    // coreObject.QuickWorkflowSolutions only.
                    _QuickWorkflowSolutions.AddToCollection(QuickWorkflowSolutions);
                    coreObject.QuickWorkflowSolutions.AddRange(_QuickWorkflowSolutions.ConvertToCoreModel());
                }

                {
                    // RPA solutions, a second QuickAppIdentity set, go to
                    // coreObject.QuickRPASolutions through their own wrapper.
                    _QuickRPASolutions.AddToCollection(QuickRPASolutions);
                    coreObject.QuickRPASolutions.AddRange(_QuickRPASolutions.ConvertToCoreModel());
                }

                {
                    // Capture solutions carry CaptureSolutionIdentity items, unlike the other
                    // quick solution lists.
                    _QuickCaptureSolutions.AddToCollection(QuickCaptureSolutions);
                    coreObject.QuickCaptureSolutions.AddRange(_QuickCaptureSolutions.ConvertToCoreModel());
                }

                {
                    // AI agent solutions, the third QuickAppIdentity set, go to
                    // coreObject.QuickAIAgentSolutions.
                    _QuickAIAgentSolutions.AddToCollection(QuickAIAgentSolutions);
                    coreObject.QuickAIAgentSolutions.AddRange(_QuickAIAgentSolutions.ConvertToCoreModel());
                }

                {
                    _AIAgentProviders.AddToCollection(AIAgentProviders);
                    // AIAgentProviders goes through _AIAgentProviders.
                    coreObject.AIAgentProviders.AddRange(_AIAgentProviders.ConvertToCoreModel());
                }

                // Associations have no private wrapper: the collection converts itself, and a null
                // value skips the step, leaving the core list as the core object created it.
                if(PackageItemAssociations != null) {
                    coreObject.PackageItemAssociations.AddRange(PackageItemAssociations.ConvertToCoreModel());
                }

                // Return the core-model object.
                return coreObject;
            }

            /// <summary>
            /// Converts the specified <paramref name="coreModelObject"/> to an instance of <see cref="SpaPackageComparisonSummary2"/>.
            /// </summary>
            /// <param name="coreModelObject">The core model object that should be used to populate the instance of the <see cref="SpaPackageComparisonSummary2"/>.</param>
            /// <exception cref="System.ArgumentException">
            /// Throw if the <paramref name="coreModelObject"/> is null.
            /// </exception>
            [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required as agreed with Arch team")]
            public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummary2 coreModelObject) {
                // Validate the coreModelObject
                ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

                #region Binding the package comparison collections that are not null
                {
                    // Each block loads the core list into the constructor-made wrapper, then
                    // replaces the public property with the wrapper's SDK collection. This method
                    // does not call InitializePrivateFieldsIfNull, so it relies on the constructor
                    // having built every wrapper.
                    _Alerts.ConvertFromCoreModel(coreModelObject.Alerts);
                    // The property now refers to the collection the wrapper returns, replacing the
                    // empty one the constructor created.
                    Alerts = _Alerts.ConvertToSdkCollection();
                }
                {
                    // Core Assets come back through _Assets.
                    _Assets.ConvertFromCoreModel(coreModelObject.Assets);
                    Assets = _Assets.ConvertToSdkCollection();
                }
                {
                    // Core MiscellaneousFiles come back through their own wrapper into
                    // MiscellaneousFiles, not into Assets.
                    _MiscellaneousFiles.ConvertFromCoreModel(coreModelObject.MiscellaneousFiles);
                    MiscellaneousFiles = _MiscellaneousFiles.ConvertToSdkCollection();
                }
                {
                    // Core DotNetReferences come back through _DotNetReferences.
                    _DotNetReferences.ConvertFromCoreModel(coreModelObject.DotNetReferences);
                    DotNetReferences = _DotNetReferences.ConvertToSdkCollection();
                }
                {
                    // Core BusinessRules come back through _BusinessRules.
                    _BusinessRules.ConvertFromCoreModel(coreModelObject.BusinessRules);
                    BusinessRules = _BusinessRules.ConvertToSdkCollection();
                }
                {
                    // Core Categories come back through _Categories.
                    _Categories.ConvertFromCoreModel(coreModelObject.Categories);
                    Categories = _Categories.ConvertToSdkCollection();
                }
                {
                    // Core ChecklistItems come back through _ChecklistItems.
                    _ChecklistItems.ConvertFromCoreModel(coreModelObject.ChecklistItems);
                    ChecklistItems = _ChecklistItems.ConvertToSdkCollection();
                }
                {
                    // Core Checklists come back through _Checklists.
                    _Checklists.ConvertFromCoreModel(coreModelObject.Checklists);
                    Checklists = _Checklists.ConvertToSdkCollection();
                }
                {
                    // Core ClassificationGroups come back through _ClassificationGroups.
                    _ClassificationGroups.ConvertFromCoreModel(coreModelObject.ClassificationGroups);
                    ClassificationGroups = _ClassificationGroups.ConvertToSdkCollection();
                }
                {
                    // Core SPPEntityDefinitionIdentity items become SDK EntityDefinitionIdentity
                    // items in Entities.
                    _Entities.ConvertFromCoreModel(coreModelObject.Entities);
                    Entities = _Entities.ConvertToSdkCollection();
                }
                {
                    // Core Events come back through _Events.
                    _Events.ConvertFromCoreModel(coreModelObject.Events);
                    Events = _Events.ConvertToSdkCollection();
                }
                {
                    // Core ExtractionGroups come back through _ExtractionGroups.
                    _ExtractionGroups.ConvertFromCoreModel(coreModelObject.ExtractionGroups);
                    ExtractionGroups = _ExtractionGroups.ConvertToSdkCollection();
                }
                {
                    // The core Folders list is read through _FolderTypes and assigned to the
                    // public Folders.
                    _FolderTypes.ConvertFromCoreModel(coreModelObject.Folders);
                    Folders = _FolderTypes.ConvertToSdkCollection();
                }
                {
                    // Core Formatters come back through _Formatters.
                    _Formatters.ConvertFromCoreModel(coreModelObject.Formatters);
                    Formatters = _Formatters.ConvertToSdkCollection();
                }
                {
                    // Core FieldValidators come back through _FieldValidators.
                    _FieldValidators.ConvertFromCoreModel(coreModelObject.FieldValidators);
                    FieldValidators = _FieldValidators.ConvertToSdkCollection();
                }
                {
                    // Core Forms come back through _Forms.
                    _Forms.ConvertFromCoreModel(coreModelObject.Forms);
                    Forms = _Forms.ConvertToSdkCollection();
                }
                {
                    // Core FormTemplates come back here, right after Forms, whereas
                    // ConvertToCoreModel handles them at the end of its first group.
                    _FormTemplates.ConvertFromCoreModel(coreModelObject.FormTemplates);
                    FormTemplates = _FormTemplates.ConvertToSdkCollection();
                }
                {
                    // Session variable identities come back into GlobalVariables.
                    _GlobalVariables.ConvertFromCoreModel(coreModelObject.GlobalVariables);
                    GlobalVariables = _GlobalVariables.ConvertToSdkCollection();
                }
                {
                    // Full session variables come back into GlobalVariablesCollection.
                    _GlobalVariablesCollection.ConvertFromCoreModel(coreModelObject.GlobalVariablesCollection);
                    GlobalVariablesCollection = _GlobalVariablesCollection.ConvertToSdkCollection();
                }
                {
                    // Core JobSchedules come back through _JobSchedules.
                    _JobSchedules.ConvertFromCoreModel(coreModelObject.JobSchedules);
                    JobSchedules = _JobSchedules.ConvertToSdkCollection();
                }
                {
                    // Core Lookups come back through _Lookups.
                    _Lookups.ConvertFromCoreModel(coreModelObject.Lookups);
                    Lookups = _Lookups.ConvertToSdkCollection();
                }
                {
                    // Core Navigations come back through _Navigations.
                    _Navigations.ConvertFromCoreModel(coreModelObject.Navigations);
                    Navigations = _Navigations.ConvertToSdkCollection();
                }
                {
                    // Core PdfGenerationProfiles come back through _PdfGenerationProfiles.
                    _PdfGenerationProfiles.ConvertFromCoreModel(coreModelObject.PdfGenerationProfiles);
                    PdfGenerationProfiles = _PdfGenerationProfiles.ConvertToSdkCollection();
                }
                {
                    // The core DocConversionProfiles list fills the public
                    // DocumentConversionProfiles.
                    _DocConversionProfiles.ConvertFromCoreModel(coreModelObject.DocConversionProfiles);
                    DocumentConversionProfiles = _DocConversionProfiles.ConvertToSdkCollection();
                }
                {
                    // Core Personas come back through _Personas.
                    _Personas.ConvertFromCoreModel(coreModelObject.Personas);
                    Personas = _Personas.ConvertToSdkCollection();
                }
                {
                    // Core Processes come back through _Processes.
                    _Processes.ConvertFromCoreModel(coreModelObject.Processes);
                    Processes = _Processes.ConvertToSdkCollection();
                }
                {
                    // Core RegularExpressions come back through _RegularExpressions.
                    _RegularExpressions.ConvertFromCoreModel(coreModelObject.RegularExpressions);
                    RegularExpressions = _RegularExpressions.ConvertToSdkCollection();
                }
                {
                    // Core Resources come back through _Resources.
                    _Resources.ConvertFromCoreModel(coreModelObject.Resources);
                    Resources = _Resources.ConvertToSdkCollection();
                }
                {
                    // The core ScanVrsProfiles list fills the public ScanProfiles.
                    _ScanProfiles.ConvertFromCoreModel(coreModelObject.ScanVrsProfiles);
                    ScanProfiles = _ScanProfiles.ConvertToSdkCollection();
                }
                {
                    // Core SeparationProfiles come back through _SeparationProfiles.
                    _SeparationProfiles.ConvertFromCoreModel(coreModelObject.SeparationProfiles);
                    SeparationProfiles = _SeparationProfiles.ConvertToSdkCollection();
                }
                {
                    // Server variable identities come back into ServerVariables.
                    _ServerVariables.ConvertFromCoreModel(coreModelObject.ServerVariables);
                    ServerVariables = _ServerVariables.ConvertToSdkCollection();
                }

                {
                    // Full server variables come back into ServerVariablesCollection.
                    _ServerVariablesCollection.ConvertFromCoreModel(coreModelObject.ServerVariablesCollection);
                    ServerVariablesCollection = _ServerVariablesCollection.ConvertToSdkCollection();
                }


                {
                    // Core Sites come back through _Sites.
                    _Sites.ConvertFromCoreModel(coreModelObject.Sites);
                    Sites = _Sites.ConvertToSdkCollection();
                }
                {
                    // Core Skins come back through _Skins.
                    _Skins.ConvertFromCoreModel(coreModelObject.Skins);
                    Skins = _Skins.ConvertToSdkCollection();
                }
                {
                    // Core Targets come back through _Targets.
                    _Targets.ConvertFromCoreModel(coreModelObject.Targets);
                    Targets = _Targets.ConvertToSdkCollection();
                }
                {
                    // Core Themes come back through _Themes.
                    _Themes.ConvertFromCoreModel(coreModelObject.Themes);
                    Themes = _Themes.ConvertToSdkCollection();
                }
                {
                    // Core ThreadPools come back through _ThreadPools.
                    _ThreadPools.ConvertFromCoreModel(coreModelObject.ThreadPools);
                    ThreadPools = _ThreadPools.ConvertToSdkCollection();
                }
                {
                    // Core WorkAllocationRules come back through _WorkAllocationRules.
                    _WorkAllocationRules.ConvertFromCoreModel(coreModelObject.WorkAllocationRules);
                    WorkAllocationRules = _WorkAllocationRules.ConvertToSdkCollection();
                }
                {
                    // Core WorkTypes come back through _WorkTypes.
                    _WorkTypes.ConvertFromCoreModel(coreModelObject.WorkTypes);
                    WorkTypes = _WorkTypes.ConvertToSdkCollection();
                }

                {
                    // Core Queries come back through _Queries.
                    _Queries.ConvertFromCoreModel(coreModelObject.Queries);
                    Queries = _Queries.ConvertToSdkCollection();
                }

                {
                    // Core Packages come back through _Packages.
                    _Packages.ConvertFromCoreModel(coreModelObject.Packages);
                    Packages = _Packages.ConvertToSdkCollection();
                }

                #endregion

                #region Summeries 
                // The right summary gets a fresh SpaPackageSummary only when the core side has
                // one; otherwise RightPackageSummary keeps its current value, which for a newly
                // constructed instance is null.
                if(coreModelObject.RightPackageSummary != null) {
                    RightPackageSummary = new SpaPackageSummary();
                    RightPackageSummary.ConvertFromCoreModel(coreModelObject.RightPackageSummary);
                }
                // The left summary is filled in place on the instance created by
                // InitializePublicFields, so this step needs LeftPackageSummary to be non-null
                // whenever the core left summary is present.
                if(coreModelObject.LeftPackageSummary != null) {
                    LeftPackageSummary.ConvertFromCoreModel(coreModelObject.LeftPackageSummary);
                }
                #endregion


                // A fresh FormImportOptions replaces the constructor default only when the core
                // object supplies one; a null core value leaves the existing options untouched.
                if(coreModelObject.FormImportOptions != null) {
                    FormImportOptions = new Agility.Sdk.Model.Forms.FormImportOptions();
                    FormImportOptions.ConvertFromCoreModel(coreModelObject.FormImportOptions);
                }


                // Same rule as FormImportOptions: the SDK options are rebuilt only from a non-null
                // core value.
                if(coreModelObject.SystemExportOptions != null) {
                    SystemExportOptions = new Agility.Sdk.Model.Server.SystemExportOptions();
                    SystemExportOptions.ConvertFromCoreModel(coreModelObject.SystemExportOptions);
                }

                // Copied as is, so a null core value overwrites any string set earlier.
                PackageInfoXml = coreModelObject.PackageInfoXml;

                {
                    // Collection blocks resume after the option fields; core CaptureControlLayouts
                    // come back through _CaptureControlLayouts.
                    _CaptureControlLayouts.ConvertFromCoreModel(coreModelObject.CaptureControlLayouts);
                    CaptureControlLayouts = _CaptureControlLayouts.ConvertToSdkCollection();
                }
                {
                    // Core CustomServiceGroups come back through _CustomServiceGroups.
                    _CustomServiceGroups.ConvertFromCoreModel(coreModelObject.CustomServiceGroups);
                    CustomServiceGroups = _CustomServiceGroups.ConvertToSdkCollection();
                }

                {
                    // Core CustomServices come back through _CustomServices.
                    _CustomServices.ConvertFromCoreModel(coreModelObject.CustomServices);
                    CustomServices = _CustomServices.ConvertToSdkCollection();
                }

                {
                    // Core ImportConnections come back through _ImportConnections.
                    _ImportConnections.ConvertFromCoreModel(coreModelObject.ImportConnections);
                    ImportConnections = _ImportConnections.ConvertToSdkCollection();
                }

                {
                    // Core ImportSources come back through _ImportSources.
                    _ImportSources.ConvertFromCoreModel(coreModelObject.ImportSources);
                    ImportSources = _ImportSources.ConvertToSdkCollection();
                }

                {
                    // Core OAuthServers come back through _OAuthServers.
                    _OAuthServers.ConvertFromCoreModel(coreModelObject.OAuthServers);
                    OAuthServers = _OAuthServers.ConvertToSdkCollection();
                }

                {
                    // Core DataModels come back through _DataModels.
                    _DataModels.ConvertFromCoreModel(coreModelObject.DataModels);
                    DataModels = _DataModels.ConvertToSdkCollection();
                }

                
                {
                    // Core CurrencyCodes come back through _CurrencyCodes.
                    _CurrencyCodes.ConvertFromCoreModel(coreModelObject.CurrencyCodes);
                    CurrencyCodes = _CurrencyCodes.ConvertToSdkCollection();
                }

                // Associations are rebuilt only when the core side has them; a null core value
                // keeps the collection the constructor made.
                if (coreModelObject.PackageItemAssociations != null) {
                // A new collection replaces the existing one, so earlier associations are not
                // merged with the converted ones.
                PackageItemAssociations = new PackageItemAssociationCollection();
                PackageItemAssociations.ConvertFromCoreModel(coreModelObject.PackageItemAssociations);
                }

                {
                    // Workflow solutions come back through their own QuickAppIdentity wrapper.
                    _QuickWorkflowSolutions.ConvertFromCoreModel(coreModelObject.QuickWorkflowSolutions);
                    QuickWorkflowSolutions = _QuickWorkflowSolutions.ConvertToSdkCollection();
                }

                {
                    // RPA solutions come back through a separate wrapper of the same type.
                    _QuickRPASolutions.ConvertFromCoreModel(coreModelObject.QuickRPASolutions);
                    QuickRPASolutions = _QuickRPASolutions.ConvertToSdkCollection();
                }

                {
                    // Capture solutions come back as CaptureSolutionIdentity items.
                    _QuickCaptureSolutions.ConvertFromCoreModel(coreModelObject.QuickCaptureSolutions);
                    QuickCaptureSolutions = _QuickCaptureSolutions.ConvertToSdkCollection();
                }

                {
                    // AI agent solutions come back through the third QuickAppIdentity wrapper.
                    _QuickAIAgentSolutions.ConvertFromCoreModel(coreModelObject.QuickAIAgentSolutions);
                    QuickAIAgentSolutions = _QuickAIAgentSolutions.ConvertToSdkCollection();
                }

                {
                    // Core AIAgentProviders come back through _AIAgentProviders.
                    _AIAgentProviders.ConvertFromCoreModel(coreModelObject.AIAgentProviders);
                    AIAgentProviders = _AIAgentProviders.ConvertToSdkCollection();
                }
            }

            /// <summary>
            /// Notified about the property changes in the Object.
            /// </summary>
            /// <param name="propertyName">Name of the property.</param>
            private void OnPropertyChanged(string propertyName) {

                // Copying the delegate to a local means a subscriber removed on another thread
                // between the null check and the call cannot turn the call into a null
                // dereference.
                PropertyChangedEventHandler localPropertyChanged = PropertyChanged;

                // With no subscribers, no event args object is allocated and nothing is raised.
                if(null != localPropertyChanged) {
                    // A new PropertyChangedEventArgs carries the property name given by the
                    // caller.
                    PropertyChangedEventArgs e =
                    new PropertyChangedEventArgs(propertyName);
                    // Invokes every subscriber with this instance as sender.
                    localPropertyChanged(this, e);
                }
            }

            /// <summary>
            /// Initializes private fields for .
            /// </summary>
            [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required as agreed with Arch team")]
            private void InitializePrivateFields() {
            
                // Every line here assigns unconditionally, so calling this method again would
                // discard whatever each wrapper held; in the shown code only the constructor calls
                // it.
                _Processes = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Processes.ProcessIdentity, DalsaTix.Core.Model.Processes.ProcessIdentity>();

                // Assets and MiscellaneousFiles each receive their own instance even though the
                // type arguments are identical.
                _Assets = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Assets.AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity>();

                _MiscellaneousFiles = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Assets.AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity>();

                // DotNetReferences wrapper.
                _DotNetReferences = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.References.DotNet.DotNetReferenceIdentity, DalsaTix.Core.Model.References.DotNet.DotNetReferenceIdentity>();

                // Alerts wrapper.
                _Alerts = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.BusinessEvents.AlertDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.AlertDefinitionIdentity>();

                _BusinessRules = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity, DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity>();

                _Categories = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Categories.CategoryIdentity, DalsaTix.Core.Model.Categories.CategoryIdentity>();

                _ChecklistItems = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Checklists.ChecklistItemIdentity, DalsaTix.Core.Model.Checklists.ChecklistItemIdentity>();

                _Checklists = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Checklists.ChecklistTemplateIdentity, DalsaTix.Core.Model.Checklists.ChecklistTemplateIdentity>();

                _ClassificationGroups = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.ClassificationGroupIdentity, DalsaTix.Core.Model.Capture.ClassificationGroupIdentity>();

                // The Entities wrapper carries the SPPEntityDefinitionIdentity core type, which
                // must match the field declaration.
                _Entities = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Entities.EntityDefinitionIdentity, DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity>();

                _Events = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.BusinessEvents.EventDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.EventDefinitionIdentity>();

                _ExtractionGroups = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.DocumentGroupIdentity, DalsaTix.Core.Model.Capture.DocumentGroupIdentity>();

                // The FolderTypes wrapper backs the public Folders collection.
                _FolderTypes = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.FolderTypeIdentity, DalsaTix.Core.Model.Capture.FolderTypeIdentity>();

                _Formatters = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.Formatting.FormatterIdentity, DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity>();

                _FieldValidators = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.Validation.ValidatorIdentity, DalsaTix.Core.Model.Capture.Validation.ValidatorIdentity>();

                _Forms = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Forms.FormIdentity, DalsaTix.Core.Model.Forms.FormIdentity>();

                _FormTemplates = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Forms.FormTemplateIdentity, DalsaTix.Core.Model.Forms.FormTemplateIdentity>();

                // GlobalVariables and GlobalVariablesCollection get separate wrappers with
                // different item types.
                _GlobalVariables = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Variables.SessionVariableIdentity, DalsaTix.Core.Model.Variables.SessionVariableIdentity>();

                _GlobalVariablesCollection = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Variables.SessionVariable, DalsaTix.Core.Model.Variables.SessionVariable>();

                _JobSchedules = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.JobSchedulers.JobScheduleIdentity, DalsaTix.Core.Model.JobSchedulers.JobScheduleIdentity>();

                _Lookups = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Lookups.LookupIdentity, DalsaTix.Core.Model.Lookups.LookupIdentity>();

                _Navigations = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Navigation.NavigationMenuIdentity, DalsaTix.Core.Model.Navigation.NavigationMenuIdentity>();

                _PdfGenerationProfiles = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.PdfGeneration.PdfGenerationProfileIdentity, DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileIdentity>();

                _Personas = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Personas.PersonaIdentity, DalsaTix.Core.Model.Personas.PersonaIdentity>();

                _RegularExpressions = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Server.RegularExpressionIdentity, DalsaTix.Core.Model.Server.RegularExpressionIdentity>();

                _Resources = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Resources.ResourceIdentity, DalsaTix.Core.Model.Resources.ResourceIdentity>();

                // The ScanProfiles wrapper serves the core ScanVrsProfiles list.
                _ScanProfiles = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileIdentity, DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentity>();

                _SeparationProfiles = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.Separation.SeparationProfileIdentity, DalsaTix.Core.Model.Capture.Separation.SeparationProfileIdentity>();

                // ServerVariables and ServerVariablesCollection get separate wrappers with
                // different item types.
                _ServerVariables = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Variables.VariableIdentity, DalsaTix.Core.Model.Variables.VariableIdentity>();

                _ServerVariablesCollection = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Variables.Variable, DalsaTix.Core.Model.Variables.Variable>();

                _Sites = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Forms.SiteIdentity, DalsaTix.Core.Model.Forms.SiteIdentity>();

                _Skins = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Skins.SkinIdentity, DalsaTix.Core.Model.Skins.SkinIdentity>();

                _Targets = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.BusinessEvents.TargetDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.TargetDefinitionIdentity>();

                _Themes = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Forms.ThemeIdentity, DalsaTix.Core.Model.Forms.ThemeIdentity>();

                _ThreadPools = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Processes.ThreadPoolIdentity, DalsaTix.Core.Model.Processes.ThreadPoolIdentity>();

                _WorkAllocationRules = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.WorkAllocation.WorkAllocationRuleIdentity, DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentity>();

                _WorkTypes = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity, DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity>();

                _Queries = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Queries.QueryInfo, DalsaTix.Core.Model.Queries.QueryInfo>();

                // The Packages wrapper is created with the fully qualified SDK SpaPackageIdentity,
                // matching the field's unqualified type.
                _Packages = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.SpaPackages.SpaPackageIdentity, DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity>();

                // The DocConversionProfiles wrapper serves the public DocumentConversionProfiles.
                _DocConversionProfiles = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.Import.DocumentConversionProfileIdentity, DalsaTix.Core.Model.Capture.Import.DocumentConversionProfileIdentity>();

                _CaptureControlLayouts = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.CaptureControlLayoutIdentity, DalsaTix.Core.Model.Capture.CaptureControlLayoutIdentity>();

                _CustomServiceGroups = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Activities.CustomServiceGroupIdentity, DalsaTix.Core.Model.Activities.CustomServiceGroupIdentity>();

                _CustomServices = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Activities.CustomServiceIdentity, DalsaTix.Core.Model.Activities.CustomServiceIdentity>();

                _ImportConnections = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.Import.ImportConnectionIdentity, DalsaTix.Core.Model.Capture.Import.ImportConnectionIdentity>();

                // The ImportSources wrapper converts summary objects rather than identities.
                _ImportSources = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.Import.ImportSourceSummary, DalsaTix.Core.Model.Capture.Import.ImportSourceSummary>();

                _OAuthServers = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.OAuthServer.OAuthServer, DalsaTix.Core.Model.OAuthServer.OAuthServer>();

                _DataModels = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Server.DataModelIdentity, DalsaTix.Core.Model.Server.DataModelIdentity>();
                
                _CurrencyCodes = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.CurrencyCodes.CurrencyCode, DalsaTix.Core.Model.CurrencyCodes.CurrencyCode>();
                
                // The three QuickAppIdentity wrappers are created as distinct instances so the
                // workflow, RPA and AI agent solution sets stay apart.
                _QuickWorkflowSolutions = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.QuickApps.QuickAppIdentity, DalsaTix.Core.Model.QuickApps.QuickAppIdentity>();

                _QuickRPASolutions = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.QuickApps.QuickAppIdentity, DalsaTix.Core.Model.QuickApps.QuickAppIdentity>();
                
                // The capture solutions wrapper uses CaptureSolutionIdentity, unlike its QuickApp
                // neighbours.
                _QuickCaptureSolutions = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.CaptureSolutions.CaptureSolutionIdentity, DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionIdentity>();
                
                _QuickAIAgentSolutions = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.QuickApps.QuickAppIdentity, DalsaTix.Core.Model.QuickApps.QuickAppIdentity>();
                
                // The AIAgentProviders wrapper is the last one created;
                // InitializePrivateFieldsIfNull ends with the same wrapper.
                _AIAgentProviders = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Integration.GenerativeAI.AIProviderIdentity, DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderIdentity>();
                
            }

            /// <summary>
            /// Initializes the public fields.
            /// </summary>
            [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required as agreed with Arch team")]
            private void InitializePublicFields() {
            
                // Each collection starts empty, so code reading a freshly constructed instance
                // sees empty lists instead of null; a deserialized instance gets only what the
                // payload contained.
                Alerts = new PackageComparisonSummaryCollection<AlertDefinitionIdentity>();

                // Assets and MiscellaneousFiles get separate empty collections.
                Assets = new PackageComparisonSummaryCollection<AssetIdentity>();

                MiscellaneousFiles = new PackageComparisonSummaryCollection<AssetIdentity>();

                DotNetReferences = new PackageComparisonSummaryCollection<DotNetReferenceIdentity>();

                BusinessRules = new PackageComparisonSummaryCollection<BusinessRuleIdentity>();

                // CaptureControlLayouts begins empty.
                CaptureControlLayouts = new PackageComparisonSummaryCollection<CaptureControlLayoutIdentity>();

                Categories = new PackageComparisonSummaryCollection<CategoryIdentity>();

                ChecklistItems = new PackageComparisonSummaryCollection<ChecklistItemIdentity>();

                Checklists = new PackageComparisonSummaryCollection<ChecklistTemplateIdentity>();

                ClassificationGroups = new PackageComparisonSummaryCollection<ClassificationGroupIdentity>();

                // Entities holds SDK EntityDefinitionIdentity items; the core type differs only
                // inside the wrapper.
                Entities = new PackageComparisonSummaryCollection<EntityDefinitionIdentity>();

                Events = new PackageComparisonSummaryCollection<EventDefinitionIdentity>();

                ExtractionGroups = new PackageComparisonSummaryCollection<DocumentGroupIdentity>();

                // The public Folders collection is created here, while its wrapper is named
                // _FolderTypes.
                Folders = new PackageComparisonSummaryCollection<FolderTypeIdentity>();

                Formatters = new PackageComparisonSummaryCollection<FormatterIdentity>();

                FieldValidators = new PackageComparisonSummaryCollection<ValidatorIdentity>();

                Forms = new PackageComparisonSummaryCollection<FormIdentity>();

                FormTemplates = new PackageComparisonSummaryCollection<FormTemplateIdentity>();

                JobSchedules = new PackageComparisonSummaryCollection<JobScheduleIdentity>();

                Navigations = new PackageComparisonSummaryCollection<NavigationMenuIdentity>();

                PdfGenerationProfiles = new PackageComparisonSummaryCollection<PdfGenerationProfileIdentity>();

                // DocumentConversionProfiles begins empty.
                DocumentConversionProfiles = new PackageComparisonSummaryCollection<DocumentConversionProfileIdentity>();

                Personas = new PackageComparisonSummaryCollection<PersonaIdentity>();

                Processes = new PackageComparisonSummaryCollection<ProcessIdentity>();

                Resources = new PackageComparisonSummaryCollection<ResourceIdentity>();

                // The public ScanProfiles collection is created here under its property name.
                ScanProfiles = new PackageComparisonSummaryCollection<ScanVrsProfileIdentity>();

                Sites = new PackageComparisonSummaryCollection<SiteIdentity>();

                Skins = new PackageComparisonSummaryCollection<SkinIdentity>();

                Targets = new PackageComparisonSummaryCollection<TargetDefinitionIdentity>();

                Themes = new PackageComparisonSummaryCollection<ThemeIdentity>();

                WorkAllocationRules = new PackageComparisonSummaryCollection<WorkAllocationRuleIdentity>();

                WorkTypes = new PackageComparisonSummaryCollection<WorkQueueDefinitionIdentity>();

                SeparationProfiles = new PackageComparisonSummaryCollection<SeparationProfileIdentity>();

                // Identity and full-object variable collections are created separately:
                // GlobalVariables here, GlobalVariablesCollection next.
                GlobalVariables = new PackageComparisonSummaryCollection<SessionVariableIdentity>();

                GlobalVariablesCollection = new PackageComparisonSummaryCollection<SessionVariable>();

                RegularExpressions = new PackageComparisonSummaryCollection<RegularExpressionIdentity>();

                // ServerVariables and ServerVariablesCollection are also created as separate
                // collections.
                ServerVariables = new PackageComparisonSummaryCollection<VariableIdentity>();

                ServerVariablesCollection = new PackageComparisonSummaryCollection<Agility.Sdk.Model.Variables.Variable>();

                ThreadPools = new PackageComparisonSummaryCollection<ThreadPoolIdentity>();

                Lookups = new PackageComparisonSummaryCollection<LookupIdentity>();

                // Queries begins empty.
                Queries = new PackageComparisonSummaryCollection<QueryInfo>();
            
                // Only the left summary is created here; RightPackageSummary stays null until
                // ConvertFromCoreModel assigns it.
                LeftPackageSummary = new SpaPackageSummary();

                // Default options mean ConvertToCoreModel converts them unless a caller sets the
                // property to null.
                FormImportOptions = new Agility.Sdk.Model.Forms.FormImportOptions();

                // Same as FormImportOptions: present by default, so it is converted unless
                // cleared.
                SystemExportOptions = new Agility.Sdk.Model.Server.SystemExportOptions();

                // Packages begins empty.
                Packages = new PackageComparisonSummaryCollection<SpaPackageIdentity>();

                CustomServiceGroups = new PackageComparisonSummaryCollection<CustomServiceGroupIdentity>();

                CustomServices = new PackageComparisonSummaryCollection<CustomServiceIdentity>();

                ImportConnections = new PackageComparisonSummaryCollection<ImportConnectionIdentity>();

                ImportSources = new PackageComparisonSummaryCollection<ImportSourceSummary>();

                // OAuthServers begins empty.
                OAuthServers = new PackageComparisonSummaryCollection<OAuthServer>();

                DataModels = new PackageComparisonSummaryCollection<DataModelIdentity>();

                CurrencyCodes = new PackageComparisonSummaryCollection<CurrencyCode>();

                // Each of the three QuickAppIdentity collections gets its own instance.
                QuickWorkflowSolutions = new PackageComparisonSummaryCollection<QuickAppIdentity>();

                QuickRPASolutions = new PackageComparisonSummaryCollection<QuickAppIdentity>();
                
                // QuickCaptureSolutions begins empty with CaptureSolutionIdentity items.
                QuickCaptureSolutions = new PackageComparisonSummaryCollection<CaptureSolutionIdentity>();

                // Associations start as an empty collection, so ConvertToCoreModel appends an
                // empty conversion instead of skipping the step.
                PackageItemAssociations = new PackageItemAssociationCollection();

                // QuickAIAgentSolutions begins empty.
                QuickAIAgentSolutions = new PackageComparisonSummaryCollection<QuickAppIdentity>();
                
                // AIAgentProviders begins empty; PackageInfoXml is not set anywhere in this method
                // and stays null.
                AIAgentProviders = new PackageComparisonSummaryCollection<AIProviderIdentity>();
            }

            /// <summary>
            /// Initializes the private fields if null for.
            /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is required as agreed with Arch team")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required as agreed with Arch team")]
        private void InitializePrivateFieldsIfNull() {
            // Debug log messages bracket the checks, so the log shows when ConvertToCoreModel had
            // to restore wrappers.
            DalsaTix.Common.Logging.Logger.LogMessage("Calling Initialize Private Fields", DalsaTix.Common.Logging.LogCategory.Debug);
            // Each check creates a wrapper only when it is missing, so a wrapper already holding
            // items from an earlier call is reused without being cleared.
            if(_Processes == null) {
                _Processes = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Processes.ProcessIdentity, DalsaTix.Core.Model.Processes.ProcessIdentity>();
            }
            // Assets wrapper restored when null.
            if(_Assets == null) {
                _Assets = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Assets.AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity>();
            }
            // MiscellaneousFiles gets its own wrapper even when Assets was just restored, keeping
            // the two AssetIdentity sets apart.
            if(_MiscellaneousFiles == null) {
                _MiscellaneousFiles = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Assets.AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity>();
            }
            // DotNetReferences wrapper restored when null.
            if(_DotNetReferences == null) {
                _DotNetReferences = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.References.DotNet.DotNetReferenceIdentity, DalsaTix.Core.Model.References.DotNet.DotNetReferenceIdentity>();
            }
            // Alerts wrapper, needed by the first conversion block, restored when null.
            if(_Alerts == null) {
                _Alerts = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.BusinessEvents.AlertDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.AlertDefinitionIdentity>();
            }
            // BusinessRules wrapper restored when null.
            if(_BusinessRules == null) {
                _BusinessRules = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity, DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity>();
            }
            // Categories wrapper restored when null.
            if(_Categories == null) {
                _Categories = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Categories.CategoryIdentity, DalsaTix.Core.Model.Categories.CategoryIdentity>();
            }
            // ChecklistItems wrapper restored when null.
            if(_ChecklistItems == null) {
                _ChecklistItems = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Checklists.ChecklistItemIdentity, DalsaTix.Core.Model.Checklists.ChecklistItemIdentity>();
            }
            // Checklists wrapper restored when null.
            if(_Checklists == null) {
                _Checklists = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Checklists.ChecklistTemplateIdentity, DalsaTix.Core.Model.Checklists.ChecklistTemplateIdentity>();
            }
            // ClassificationGroups wrapper restored when null.
            if(_ClassificationGroups == null) {
                _ClassificationGroups = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.ClassificationGroupIdentity, DalsaTix.Core.Model.Capture.ClassificationGroupIdentity>();
            }
            // The restored Entities wrapper uses the same SPPEntityDefinitionIdentity core type as
            // the constructor's.
            if(_Entities == null) {
                _Entities = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Entities.EntityDefinitionIdentity, DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity>();
            }
            // Events wrapper restored when null.
            if(_Events == null) {
                _Events = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.BusinessEvents.EventDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.EventDefinitionIdentity>();
            }
            // ExtractionGroups wrapper restored when null.
            if(_ExtractionGroups == null) {
                _ExtractionGroups = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.DocumentGroupIdentity, DalsaTix.Core.Model.Capture.DocumentGroupIdentity>();
            }
            // FolderTypes wrapper, which serves the public Folders, restored when null.
            if(_FolderTypes == null) {
                _FolderTypes = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.FolderTypeIdentity, DalsaTix.Core.Model.Capture.FolderTypeIdentity>();
            }
            // Formatters wrapper restored when null.
            if(_Formatters == null) {
                _Formatters = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.Formatting.FormatterIdentity, DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity>();
            }
            // FieldValidators wrapper restored when null.
            if(_FieldValidators == null) {
                _FieldValidators = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.Validation.ValidatorIdentity, DalsaTix.Core.Model.Capture.Validation.ValidatorIdentity>();
            }
            // Forms wrapper restored when null.
            if(_Forms == null) {
                _Forms = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Forms.FormIdentity, DalsaTix.Core.Model.Forms.FormIdentity>();
            }
            // FormTemplates wrapper restored when null.
            if(_FormTemplates == null) {
                _FormTemplates = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Forms.FormTemplateIdentity, DalsaTix.Core.Model.Forms.FormTemplateIdentity>();
            }
            // GlobalVariables wrapper restored when null.
            if(_GlobalVariables == null) {
                _GlobalVariables = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Variables.SessionVariableIdentity, DalsaTix.Core.Model.Variables.SessionVariableIdentity>();
            }
            // GlobalVariablesCollection wrapper restored when null.
            if(_GlobalVariablesCollection == null) {
                _GlobalVariablesCollection = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Variables.SessionVariable, DalsaTix.Core.Model.Variables.SessionVariable>();
            }
            // JobSchedules wrapper restored when null.
            if(_JobSchedules == null) {
                _JobSchedules = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.JobSchedulers.JobScheduleIdentity, DalsaTix.Core.Model.JobSchedulers.JobScheduleIdentity>();
            }
            // Lookups wrapper restored when null.
            if(_Lookups == null) {
                _Lookups = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Lookups.LookupIdentity, DalsaTix.Core.Model.Lookups.LookupIdentity>();
            }
            // Navigations wrapper restored when null.
            if(_Navigations == null) {
                _Navigations = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Navigation.NavigationMenuIdentity, DalsaTix.Core.Model.Navigation.NavigationMenuIdentity>();
            }
            // PdfGenerationProfiles wrapper restored when null.
            if(_PdfGenerationProfiles == null) {
                _PdfGenerationProfiles = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.PdfGeneration.PdfGenerationProfileIdentity, DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileIdentity>();
            }
            // Personas wrapper restored when null.
            if(_Personas == null) {
                _Personas = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Personas.PersonaIdentity, DalsaTix.Core.Model.Personas.PersonaIdentity>();
            }
            // RegularExpressions wrapper restored when null.
            if(_RegularExpressions == null) {
                _RegularExpressions = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Server.RegularExpressionIdentity, DalsaTix.Core.Model.Server.RegularExpressionIdentity>();
            }
            // Resources wrapper restored when null.
            if(_Resources == null) {
                _Resources = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Resources.ResourceIdentity, DalsaTix.Core.Model.Resources.ResourceIdentity>();
            }
            // ScanProfiles wrapper restored when null.
            if(_ScanProfiles == null) {
                _ScanProfiles = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileIdentity, DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentity>();
            }
            // SeparationProfiles wrapper restored when null.
            if(_SeparationProfiles == null) {
                _SeparationProfiles = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.Separation.SeparationProfileIdentity, DalsaTix.Core.Model.Capture.Separation.SeparationProfileIdentity>();
            }
            // ServerVariables wrapper restored when null.
            if(_ServerVariables == null) {
                _ServerVariables = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Variables.VariableIdentity, DalsaTix.Core.Model.Variables.VariableIdentity>();
            }
            // ServerVariablesCollection wrapper restored when null.
            if(_ServerVariablesCollection == null) {
                _ServerVariablesCollection = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Variables.Variable, DalsaTix.Core.Model.Variables.Variable>();
            }
            // Sites wrapper restored when null.
            if(_Sites == null) {
                _Sites = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Forms.SiteIdentity, DalsaTix.Core.Model.Forms.SiteIdentity>();
            }
            // Skins wrapper restored when null.
            if(_Skins == null) {
                _Skins = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Skins.SkinIdentity, DalsaTix.Core.Model.Skins.SkinIdentity>();
            }
            // Targets wrapper restored when null.
            if(_Targets == null) {
                _Targets = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.BusinessEvents.TargetDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.TargetDefinitionIdentity>();
            }
            // Themes wrapper restored when null.
            if(_Themes == null) {
                _Themes = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Forms.ThemeIdentity, DalsaTix.Core.Model.Forms.ThemeIdentity>();
            }
            // ThreadPools wrapper restored when null.
            if(_ThreadPools == null) {
                _ThreadPools = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Processes.ThreadPoolIdentity, DalsaTix.Core.Model.Processes.ThreadPoolIdentity>();
            }
            // WorkAllocationRules wrapper restored when null.
            if(_WorkAllocationRules == null) {
                _WorkAllocationRules = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.WorkAllocation.WorkAllocationRuleIdentity, DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentity>();
            }
            // WorkTypes wrapper restored when null.
            if(_WorkTypes == null) {
                _WorkTypes = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity, DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity>();
            }
            // Queries wrapper restored when null.
            if(_Queries == null) {
                _Queries = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Queries.QueryInfo, DalsaTix.Core.Model.Queries.QueryInfo>();
            }
            // Packages wrapper restored when null.
            if(_Packages == null) {
                _Packages = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.SpaPackages.SpaPackageIdentity, DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity>();
            }
            // DocConversionProfiles wrapper restored when null.
            if(_DocConversionProfiles == null) {
                _DocConversionProfiles = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.Import.DocumentConversionProfileIdentity, DalsaTix.Core.Model.Capture.Import.DocumentConversionProfileIdentity>();
            }
            // CaptureControlLayouts wrapper restored when null.
            if(_CaptureControlLayouts == null) {
                _CaptureControlLayouts = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.CaptureControlLayoutIdentity, DalsaTix.Core.Model.Capture.CaptureControlLayoutIdentity>();
            }
            // CustomServiceGroups wrapper restored when null.
            if(_CustomServiceGroups == null) {
                _CustomServiceGroups = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Activities.CustomServiceGroupIdentity, DalsaTix.Core.Model.Activities.CustomServiceGroupIdentity>();
            }
            // CustomServices wrapper restored when null.
            if(_CustomServices == null) {
                _CustomServices = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Activities.CustomServiceIdentity, DalsaTix.Core.Model.Activities.CustomServiceIdentity>();
            }
            // ImportConnections wrapper restored when null.
            if(_ImportConnections == null) {
                _ImportConnections = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.Import.ImportConnectionIdentity, DalsaTix.Core.Model.Capture.Import.ImportConnectionIdentity>();
            }
            // ImportSources wrapper restored when null.
            if(_ImportSources == null) {
                _ImportSources = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Capture.Import.ImportSourceSummary, DalsaTix.Core.Model.Capture.Import.ImportSourceSummary>();
            }
            // OAuthServers wrapper restored when null.
            if(_OAuthServers == null) {
                _OAuthServers = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.OAuthServer.OAuthServer, DalsaTix.Core.Model.OAuthServer.OAuthServer>();
            }
            // DataModels wrapper restored when null.
            if(_DataModels == null) {
                _DataModels = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Server.DataModelIdentity, DalsaTix.Core.Model.Server.DataModelIdentity>();
            }
            
            // CurrencyCodes wrapper restored when null.
            if(_CurrencyCodes == null) {
                _CurrencyCodes = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.CurrencyCodes.CurrencyCode, DalsaTix.Core.Model.CurrencyCodes.CurrencyCode>();
            }
            
            // QuickWorkflowSolutions wrapper restored when null, as a separate instance from the
            // other QuickAppIdentity wrappers.
            if(_QuickWorkflowSolutions == null) {
                _QuickWorkflowSolutions = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.QuickApps.QuickAppIdentity, DalsaTix.Core.Model.QuickApps.QuickAppIdentity>();
            }
            // QuickRPASolutions wrapper restored when null.
            if(_QuickRPASolutions == null) {
                _QuickRPASolutions = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.QuickApps.QuickAppIdentity, DalsaTix.Core.Model.QuickApps.QuickAppIdentity>();
            }
            // QuickCaptureSolutions wrapper restored when null.
            if(_QuickCaptureSolutions == null) {
                _QuickCaptureSolutions = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.CaptureSolutions.CaptureSolutionIdentity, DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionIdentity>();
            }            
            // QuickAIAgentSolutions wrapper restored when null.
            if(_QuickAIAgentSolutions == null) {
                _QuickAIAgentSolutions = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.QuickApps.QuickAppIdentity, DalsaTix.Core.Model.QuickApps.QuickAppIdentity>();
            }            
            // AIAgentProviders wrapper restored when null; once this check passes, every wrapper
            // used by ConvertToCoreModel is non-null.
            if(_AIAgentProviders == null) {
                _AIAgentProviders = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Integration.GenerativeAI.AIProviderIdentity, DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderIdentity>();
            }
            // Closing debug message; reaching it means every wrapper check above has run.
            DalsaTix.Common.Logging.Logger.LogMessage("End Calling Initialize Private Fields", DalsaTix.Common.Logging.LogCategory.Debug);
        }

        #endregion
    }
}
#pragma warning restore CS1591, CS0507, CS1998, CS8981, CA1416
