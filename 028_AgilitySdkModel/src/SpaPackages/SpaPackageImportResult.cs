/*
 * Carries the outcome of a package import across the boundary between the SDK contract and the
 * core model. It holds one serializable error collection per asset kind, plus a single quick-app
 * entry and an optional rollback log. ConvertToCoreModel feeds each public
 * SpaPackageItemImportErrorCollection into a private bridge typed with both the SDK and core
 * identity types, then appends the bridge's core output to a fresh core result;
 * ConvertFromCoreModel runs the same bridges the other way and reassigns each public property. The
 * constructor creates public collections and bridges, while deserialization recreates only the
 * bridges, which both conversions read without null checks. Defining CODE_ANALYSIS keeps the
 * SuppressMessage attributes in the compiled output, since that attribute is conditional on the
 * symbol.
 */
#define CODE_ANALYSIS
#pragma warning disable CA1304

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.BusinessEvents;
using Agility.Sdk.Model.BusinessRules;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles;
using Agility.Sdk.Model.Capture.ManageConfigurableKeys;
using Agility.Sdk.Model.Capture.PdfGeneration;
using Agility.Sdk.Model.Checklists;
using Agility.Sdk.Model.Entities;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.JobSchedulers;
using Agility.Sdk.Model.Lookups;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Queries;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Variables;
using Agility.Sdk.Model.WorkAllocation;
using Agility.Sdk.Model.WorkQueueDefinitions;

using Agility.Sdk.Model.Capture.Scanning;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Assets;
using Agility.Sdk.Model.Personas;
using Agility.Sdk.Model.Devices;
using Agility.Sdk.Model.Capture.Separation;
using Agility.Sdk.Model.JobSchedulers;

using SDKNavigation = Agility.Sdk.Model.Navigation;

using CoreModelRollbackLog = DalsaTix.Core.Model.Package.RollbackLog;
using Categories = Agility.Sdk.Model.Categories;
using CoreModelImport = DalsaTix.Core.Model.SpaPackages;
using Capture = DalsaTix.Core.Model.Capture;
using BusinessEvents = DalsaTix.Core.Model.BusinessEvents;
using Agility.Sdk.Model.JobSchedulers;
using Agility.Sdk.Model.Capture.Import;
using Agility.Sdk.Model.Navigation;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.QuickApps;
using Agility.Sdk.Model.Package;

namespace Agility.Sdk.Model.SpaPackages
{
    using SpaPackages = DalsaTix.Core.Model.SpaPackages;

    /// <summary>
    /// This is a response object.
    /// It contains the Information about assets and packages which got import as a part of package Import
    /// </summary>
    #pragma warning disable CA1506
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required as agreed with Arch team")]
    [DataContract(Name = "SpaPackageImportResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [KnownType(typeof(SpaPackageImportOptions))]
    public class SpaPackageImportResult : IExtensibleDataObject, ICoreModelConvertible<CoreModelImport.SpaPackageImportResult>
    {        
        /// <summary>
        /// Initializes a new instance with empty collections.
        /// </summary>
        public SpaPackageImportResult()
        {
            // Public collections are created first so each error collection starts empty rather
            // than null and QuickApp starts as an empty entry; Languages and RollbackLog are not
            // set here and stay null until a caller, the serializer or a conversion assigns them.
            InitializePublicFields();
            // The bridges must exist before either conversion runs, because ConvertToCoreModel and
            // ConvertFromCoreModel call into them directly. The two initializers set disjoint
            // members, so swapping these calls would not change the result.
            InitializePrivateFields();
        }

        /// <summary>
        /// Collection of error information about Alert Asset which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Alerts", Order = 1)]
        public SpaPackageItemImportErrorCollection<AlertDefinitionIdentity> Alerts { get; set; }

        /// <summary>
        /// Collection of error information about SDK Asset which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Assets", Order = 2)]
        public SpaPackageItemImportErrorCollection<AssetIdentity> Assets { get; set; }

        /// <summary>
        /// Collection of error information about SDK Business Rules which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "BusinessRules", Order = 3)]
        public SpaPackageItemImportErrorCollection<BusinessRuleIdentity> BusinessRules { get; set; }

        /// <summary>
        /// Collection of error information about SDK Categories which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Categories", Order = 4)]
        public SpaPackageItemImportErrorCollection<Categories.CategoryIdentity> Categories { get; set; }

        /// <summary>
        /// Collection of error information about SDK Checklist Items which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "ChecklistItems", Order = 5)]
        public SpaPackageItemImportErrorCollection<ChecklistItemIdentity> ChecklistItems { get; set; }

        /// <summary>
        /// Collection of error information about SDK Checklist Templates which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "CheckLists", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "CheckLists", Order = 6)]
        public SpaPackageItemImportErrorCollection<ChecklistTemplateIdentity> CheckLists { get; set; }

        /// <summary>
        /// Collection of error information about SDK Extraction Classification which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "ClassificationGroups", Order = 7)]
        public SpaPackageItemImportErrorCollection<ClassificationGroupIdentity> ClassificationGroups { get; set; }

        /// <summary>
        /// Collection of error information about SDK Devices Setting which are overridden and got Import
        /// </summary>
        [DataMember(Name = "DeviceSettings", Order = 8, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<DeviceOverridableSettings> DeviceSettings { get; set; }

        /// <summary>
        /// Collection of error information about SDK Entity which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Entities", Order = 9)]
        public SpaPackageItemImportErrorCollection<EntityDefinitionIdentity> Entities { get; set; }

        /// <summary>
        /// Collection of error information about SDK Business Events which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Events", Order = 10)]
        public SpaPackageItemImportErrorCollection<EventDefinitionIdentity> Events { get; set; }

        /// <summary>
        /// Collection of error information about SDK Groups which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "ExtractionGroups", Order = 11)]
        public SpaPackageItemImportErrorCollection<DocumentGroupIdentity> ExtractionGroups { get; set; }

        /// <summary>
        /// Collection of error information about SDK Folder Types which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Folders", Order = 12)]
        public SpaPackageItemImportErrorCollection<FolderTypeIdentity> Folders { get; set; }

        /// <summary>
        /// Collection of error information about SDK Formatter which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Formatters", Order = 13)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Capture.Formatting.FormatterIdentity> Formatters { get; set; }

        /// <summary>
        /// Collection of error information about SDK Forms which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Forms", Order = 14)]
        public SpaPackageItemImportErrorCollection<FormIdentity> Forms { get; set; }             

        /// <summary>
        /// Collection of error information about SDK Global Variables which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "GlobalVariables", Order = 15)]
        public SpaPackageItemImportErrorCollection<SessionVariableIdentity> GlobalVariables { get; set; }        

        /// <summary>
        /// Collection of error information about SDK Hot Keys which are overridden and got Import
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "HotKeys", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "HotKeys", Order = 16, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<HotKeyMapping> HotKeys { get; set; }

        /// <summary>
        /// Collection of error information about SDK Job Schedules which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "JobSchedules", Order = 17)]
        public SpaPackageItemImportErrorCollection<JobScheduleIdentity> JobSchedules { get; set; }

        /// <summary>
        /// Collection of error information about SDK Languages which got Import
        /// </summary>
        [DataMember(Name = "Languages", Order = 18)]
        public LanguageCollection Languages { get; set; }

        /// <summary>
        /// Collection of error information about SDK Localization Strings which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Required")]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "LocalisationStrings", Order = 19)]
        public SpaPackageItemImportErrorCollection<LocalisationIdentity> LocalisationStrings { get; set; }

        /// <summary>
        /// Collection of error information about SDK Lookups which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Lookups", Order = 20)]
        public SpaPackageItemImportErrorCollection<LookupIdentity> Lookups { get; set; }

        /// <summary>
        /// Collection of error information about SDK Navigation which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Navigations", Order = 21)]
        public SpaPackageItemImportErrorCollection<NavigationMenuIdentity> Navigations { get; set; }   
     
        /// <summary>
        /// NoteTypes holds NoteType values directly rather than identity objects, and is bridged
        /// through _NoteTypes. Order 22 places its element between Navigations (21) and
        /// PageRenditions (23) on the wire. As with every member here, changing Name or Order
        /// changes the serialized contract, while renaming the C# property alone does not, because
        /// Name is given explicitly.
        /// </summary>
        [DataMember(Name = "NoteTypes", Order = 22)]
        public SpaPackageItemImportErrorCollection<NoteType> NoteTypes { get; set; }

        /// <summary>
        /// Collection of error information about SDK Page Renditions which are overridden and got Import
        /// </summary>
        [DataMember(Name = "PageRenditions", Order = 23, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<PageRendition> PageRenditions { get; set; }

        /// <summary>
        /// Collection of error information about SDK PDF generations profiles which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "PdfGenerationProfiles", Order = 24)]
        public SpaPackageItemImportErrorCollection<PdfGenerationProfileIdentity> PdfGenerationProfiles { get; set; }

        /// <summary>
        /// Collection of error information about SDK Personas which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Personas", Order = 25)]
        public SpaPackageItemImportErrorCollection<PersonaIdentity> Personas { get; set; }

        /// <summary>
        /// Collection of error information about SDK Process which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Processes", Order = 26)]
        public SpaPackageItemImportErrorCollection<ProcessIdentity> Processes { get; set; }

        /// <summary>
        /// Collection of error information about SDK Projects which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "ProjectsInfo", Order = 27)]
        public SpaPackageItemImportErrorCollection<ProjectIdentity> ProjectsInfo { get; set; }

        /// <summary>
        /// Collection of error information about SDK Queries which got Import
        /// </summary>
        [DataMember(Name = "Queries", Order = 28)]
        public SpaPackageItemImportErrorCollection<QueryIdentity> Queries { get; set; }

        /// <summary>
        /// Collection of error information about SDK RegularExpressions which got Import
        /// </summary>
        [DataMember(Name = "RegularExpressions", Order = 29)]
        public SpaPackageItemImportErrorCollection<RegularExpressionIdentity> RegularExpressions { get; set; }

        /// <summary>
        /// Collection of error information about SDK Resource which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Resources", Order = 30)]
        public SpaPackageItemImportErrorCollection<ResourceIdentity> Resources { get; set; }

        /// <summary>
        /// Collection of error information about SDK Scan VRS Profiles which got Import
        /// </summary>
        [DataMember(Name = "ScanProfiles", Order = 31)]
        public SpaPackageItemImportErrorCollection<ScanVrsProfileIdentity> ScanProfiles { get; set; }

        /// <summary>
        /// Collection of error information about SDK Separation Profile which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "SeparationProfiles", Order = 32)]
        public SpaPackageItemImportErrorCollection<SeparationProfileIdentity> SeparationProfiles { get; set; }

        /// <summary>
        /// Collection of error information about SDK Server Variables which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "ServerVariables", Order = 33)]
        public SpaPackageItemImportErrorCollection<VariableIdentity> ServerVariables { get; set; }

        /// <summary>
        /// Collection of error information about SDK Sites which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Sites", Order = 34)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Forms.SiteIdentity> Sites { get; set; }

        /// <summary>
        /// Collection of error information about SDK Skins which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Skins", Order = 35)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Skins.SkinIdentity> Skins { get; set; }

        /// <summary>
        /// Collection of error information about SDK Targets which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Targets", Order = 36)]
        public SpaPackageItemImportErrorCollection<TargetDefinitionIdentity> Targets { get; set; }

        /// <summary>
        /// Collection of error information about SDK Themes which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Themes", Order = 37)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Forms.ThemeIdentity> Themes { get; set; }

        /// <summary>
        /// Collection of error information about SDK ThreadPools which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "ThreadPools", Order = 38)]
        public SpaPackageItemImportErrorCollection<ThreadPoolIdentity> ThreadPools { get; set; }

        /// <summary>
        /// Collection of error information about SDK Work Allocation Rule which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "WorkAllocationRules", Order = 39)]
        public SpaPackageItemImportErrorCollection<WorkAllocationRuleIdentity> WorkAllocationRules { get; set; }

        /// <summary>
        /// Collection of error information about SDK Work Queues which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "WorkTypes", Order = 40)]
        public SpaPackageItemImportErrorCollection<WorkQueueDefinitionIdentity> WorkTypes { get; set; }
      
        /// <summary>
        /// Collection of error information about SDK Sub Package which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Packages", Order = 41, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<SpaPackageIdentity> Packages { get; set; }

        /// <summary>
        /// Collection of error information about SDK Document Conversion Profiles which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "DocumentConversionProfiles", Order = 42, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<DocumentConversionProfileIdentity> DocumentConversionProfiles { get; set; }

        /// <summary>
        /// Collection of error information about SDK FormTemplate which got Import
        /// </summary>
        [DataMember(Name = "FormTemplates", Order = 43, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<FormTemplateIdentity> FormTemplates { get; set; }

        /// <summary>
        /// Collection of error information about SDK Custom Service Groups which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "CustomServiceGroups", Order = 44, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<CustomServiceGroupIdentity> CustomServiceGroups { get; set; }
        
        /// <summary>
        /// Collection of error information about SDK Custom Services which got Import
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "CustomServices", Order = 45, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<CustomServiceIdentity> CustomServices { get; set; }

        /// <summary>
        /// Collection of error information about SDK Barcode Patchcode Profiles which got Import
        /// </summary>
        [DataMember(Name = "BarcodePatchcodeProfiles", Order = 46)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity> BarcodePatchcodeProfiles { get; set; }

        /// <summary>
        /// Rollback log of the package import
        /// </summary>
        [DataMember(Name = "RollbackLog", Order = 47, IsRequired = false)]
        public RollbackLog RollbackLog { get; set; }

        /// <summary>
        /// Collection of error information about SDK Quick App which got imported.
        /// </summary>
        [DataMember(Name = "QuickApp", Order = 48, IsRequired = false)]
        public SpaPackageItemImportError<QuickAppIdentity> QuickApp { get; set; }

        /// <summary>
        /// Collections of error information regarding SDK Reporting Tags imported.
        /// </summary>
        [DataMember(Name = "ReportingTags", Order = 49, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<ReportingTag> ReportingTags { get; set; }

        #region internal variables
        /// <summary>
        /// Process list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<ProcessIdentity, DalsaTix.Core.Model.Processes.ProcessIdentity> _Processes { get; set; }

        /// <summary>
        /// Skin list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Skins.SkinIdentity, DalsaTix.Core.Model.Skins.SkinIdentity> _Skins { get; set; }

        /// <summary>
        /// WorkAllocationRule list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<WorkAllocationRuleIdentity, DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentity> _WorkAllocationRules { get; set; }

        /// <summary>
        /// BusinessRules list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<BusinessRuleIdentity, DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity> _BusinessRules { get; set; }

        /// <summary>
        /// Asset list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity> _Assets { get; set; }

        /// <summary>
        /// Form list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<FormIdentity, DalsaTix.Core.Model.Forms.FormIdentity> _Forms { get; set; }

        /// <summary>
        /// Site list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<SiteIdentity, DalsaTix.Core.Model.Forms.SiteIdentity> _Sites { get; set; }

        /// <summary>
        /// Theme list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<ThemeIdentity, DalsaTix.Core.Model.Forms.ThemeIdentity> _Themes { get; set; }

        /// <summary>
        /// Navigations list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<NavigationMenuIdentity, DalsaTix.Core.Model.Navigation.NavigationMenuIdentity> _Navigations { get; set; }

        /// <summary>
        /// Lookup list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<LookupIdentity, DalsaTix.Core.Model.Lookups.LookupIdentity> _Lookups { get; set; }

        /// <summary>
        /// Resources list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<ResourceIdentity, DalsaTix.Core.Model.Resources.ResourceIdentity> _Resources { get; set; }

        /// <summary>
        /// Entities list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<EntityDefinitionIdentity, DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity> _Entities { get; set; }

        /// <summary>
        /// WorkTypes list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<WorkQueueDefinitionIdentity, DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity> _WorkTypes { get; set; }
        
        /// <summary>
        /// Checklist Template list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<ChecklistTemplateIdentity, DalsaTix.Core.Model.Checklists.ChecklistTemplateIdentity> _CheckLists { get; set; }

        /// <summary>
        /// Checklist Items list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<ChecklistItemIdentity, DalsaTix.Core.Model.Checklists.ChecklistItemIdentity> _ChecklistItems { get; set; }

        /// <summary>
        /// Folders list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<FolderTypeIdentity, DalsaTix.Core.Model.Capture.FolderTypeIdentity> _Folders { get; set; }

        /// <summary>
        /// Page Group list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<DocumentGroupIdentity, DalsaTix.Core.Model.Capture.DocumentGroupIdentity> _ExtractionGroups { get; set; }

        /// <summary>
        /// Classification Group list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<ClassificationGroupIdentity, DalsaTix.Core.Model.Capture.ClassificationGroupIdentity> _ClassificationGroups { get; set; }

        /// <summary>
        /// Formatter list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Capture.Formatting.FormatterIdentity, 
            DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity> _Formatters { get; set; }

        /// <summary>
        /// Event list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<EventDefinitionIdentity, 
            DalsaTix.Core.Model.BusinessEvents.EventDefinitionIdentity> _Events { get; set; }

        /// <summary>
        /// Target list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<TargetDefinitionIdentity, 
            DalsaTix.Core.Model.BusinessEvents.TargetDefinitionIdentity> _Targets { get; set; }

        /// <summary>
        /// Alert list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<AlertDefinitionIdentity,
            DalsaTix.Core.Model.BusinessEvents.AlertDefinitionIdentity> _Alerts { get; set; }

        /// <summary>
        /// Category list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<Categories.CategoryIdentity,
            DalsaTix.Core.Model.Categories.CategoryIdentity> _Categories { get; set; }

        /// <summary>
        /// ScanVrsProfile list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<ScanVrsProfileIdentity, DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentity> _ScanVrsProfiles { get; set; }

        /// <summary>
        /// RegularExpression list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<RegularExpressionIdentity, DalsaTix.Core.Model.Server.RegularExpressionIdentity> _RegularExpressions { get; set; }

        /// <summary>
        /// Persona list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<PersonaIdentity, DalsaTix.Core.Model.Personas.PersonaIdentity> _Personas { get; set; }

        /// <summary>
        /// ThreadPools list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<ThreadPoolIdentity,
            DalsaTix.Core.Model.Processes.ThreadPoolIdentity> _ThreadPools { get; set; }

        /// <summary>
        /// Localisations list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<LocalisationIdentity, DalsaTix.Core.Model.Server.LocalisationIdentity> _Localisations { get; set; }

        /// <summary>
        /// Server variables list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<VariableIdentity, DalsaTix.Core.Model.Variables.VariableIdentity> _ServerVariables { get; set; }

        /// <summary>
        /// Global Variables list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<SessionVariableIdentity, DalsaTix.Core.Model.Variables.SessionVariableIdentity> _GlobalVariables { get; set; }

        /// <summary>
        /// SeparationProfile list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<SeparationProfileIdentity,
            DalsaTix.Core.Model.Capture.Separation.SeparationProfileIdentity> _SeparationProfiles { get; set; }

        /// <summary>
        /// Barcode Patchcode Profiles list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<BarcodePatchcodeProfileIdentity, DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity> _BarcodePatchcodeProfiles { get; set; }

        /// <summary>
        /// PDFGenerationProfiles list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<PdfGenerationProfileIdentity,
            DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileIdentity> _PdfGenerationProfiles { get; set; }

        /// <summary>
        /// JobSchedules list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<JobScheduleIdentity, DalsaTix.Core.Model.JobSchedulers.JobScheduleIdentity> _JobSchedules { get; set; }

        /// <summary>
        /// Queries list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<QueryIdentity, DalsaTix.Core.Model.Queries.QueryIdentity> _Queries { get; set; }

        /// <summary>
        /// Form Templates ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<FormTemplateIdentity,
            DalsaTix.Core.Model.Forms.FormTemplateIdentity> _FormTemplates { get; set; }

        /// <summary>
        /// NoteTypes list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<NoteType, DalsaTix.Core.Model.Server.NoteType> _NoteTypes { get; set; }

        /// <summary>
        /// HotKeys list ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<HotKeyMapping, DalsaTix.Core.Model.Capture.ManageConfigurableKeys.HotKeyMapping> _HotKeys { get; set; }
        
        /// <summary>
        /// PageRendition ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<PageRendition, DalsaTix.Core.Model.Capture.PageRendition> _PageRenditions { get; set; }

        /// <summary>
        /// Package ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<SpaPackageIdentity, DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity> _Packages { get; set; }

        /// <summary>
        /// DeviceSettings ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Devices.DeviceOverridableSettings, DalsaTix.Core.Model.Devices.DeviceOverridableSettings> _DeviceSettings { get; set; }

        /// <summary>
        /// Bridge for DocumentConversionProfiles, pairing the SDK and core Capture.Import identity
        /// types. Its two type arguments must match the ones used where it is created in
        /// InitializePrivateFields and the element type named in the cast in ConvertFromCoreModel,
        /// or the code will not compile or the cast will fail at run time.
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Capture.Import.DocumentConversionProfileIdentity, DalsaTix.Core.Model.Capture.Import.DocumentConversionProfileIdentity> _DocumentConversionProfiles { get; set; }

        /// <summary>
        /// Custom Services Groups ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<CustomServiceGroupIdentity, DalsaTix.Core.Model.Activities.CustomServiceGroupIdentity> _CustomServiceGroups { get; set; }

        /// <summary>
        /// Custom Services ids
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<CustomServiceIdentity, DalsaTix.Core.Model.Activities.CustomServiceIdentity> _CustomServices { get; set; }

        /// <summary>
        /// Quick App Id
        /// </summary>
        private InternalSpaPackageItemImportError<QuickAppIdentity, DalsaTix.Core.Model.QuickApps.QuickAppIdentity> _QuickApp { get; set; }

        /// <summary>
        /// List of IDs for reporting tags which got imported.
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<ReportingTag, DalsaTix.Core.Model.Capture.ReportingTag> _ReportingTags { get; set; }

        #endregion internal variables


        /// <summary>
        /// Holds any XML elements in an incoming payload that match no DataMember, so members added
        /// by a newer sender survive a deserialize-then-serialize round trip through this type.
        /// Neither conversion reads or writes it, so extension data never reaches the core model.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<CoreModelImport.SpaPackageImportResult> Members

        /// <summary>
        /// Builds a new core result by running each kind through its bridge in two steps.
        /// AddToCollection loads the public SDK collection into the bridge, the bridge's
        /// ConvertToCoreModel yields core entries, and AddRange appends them to the matching core
        /// collection. Each block uses only its own bridge and core collection, so reordering
        /// blocks does not change the result. QuickApp is assigned as a single value, and
        /// RollbackLog is converted only when set.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required as agreed with Arch team")]
        public CoreModelImport.SpaPackageImportResult ConvertToCoreModel()
        {
            // A new core object is made on each call. The AddRange calls below assume its
            // constructor supplies a non-null collection for every kind, since none of them is
            // checked.
            CoreModelImport.SpaPackageImportResult coreModelObject = new CoreModelImport.SpaPackageImportResult();

            // The bridge for alerts knows both the SDK and the core AlertDefinitionIdentity types,
            // which is what lets it turn the loaded SDK entries into core ones in the next step.
            _Alerts.AddToCollection(Alerts);
            // AddRange appends to the core collection rather than replacing it. The same load,
            // convert and append pattern repeats below for each kind.
            coreModelObject.Alerts.AddRange(_Alerts.ConvertToCoreModel());

            // Assets become core entries keyed by the core Assets.AssetIdentity type. The this.
            // qualifier used on some of these lines does not change which member is read.
            _Assets.AddToCollection(this.Assets);
            coreModelObject.Assets.AddRange(_Assets.ConvertToCoreModel());

            // Business rules go through a bridge whose core side is the
            // BusinessRules.BusinessRuleIdentity type.
            _BusinessRules.AddToCollection(this.BusinessRules);
            coreModelObject.BusinessRules.AddRange(_BusinessRules.ConvertToCoreModel());

            // Here this.Categories is the property. In type positions such as
            // Categories.CategoryIdentity, the same name resolves to the namespace alias declared
            // at the top of the file.
            _Categories.AddToCollection(this.Categories);
            coreModelObject.Categories.AddRange(_Categories.ConvertToCoreModel());

            // ChecklistItems and CheckLists are separate kinds: this one carries checklist item
            // identities, and the next block carries checklist template identities.
            _ChecklistItems.AddToCollection(ChecklistItems);
            coreModelObject.ChecklistItems.AddRange(_ChecklistItems.ConvertToCoreModel());

            // CheckLists holds ChecklistTemplateIdentity entries even though its name speaks of
            // lists. The core collection has the same CheckLists name.
            _CheckLists.AddToCollection(CheckLists);
            coreModelObject.CheckLists.AddRange(_CheckLists.ConvertToCoreModel());

            // Classification groups map to the core Capture.ClassificationGroupIdentity type.
            _ClassificationGroups.AddToCollection(ClassificationGroups);
            coreModelObject.ClassificationGroups.AddRange(_ClassificationGroups.ConvertToCoreModel());

            // On the core side, entities are typed as SPPEntityDefinitionIdentity rather than
            // EntityDefinitionIdentity, so the bridge pairs two differently named identity types.
            _Entities.AddToCollection(this.Entities);
            coreModelObject.Entities.AddRange(_Entities.ConvertToCoreModel());

            // Business events map to core BusinessEvents.EventDefinitionIdentity entries. Targets
            // and Alerts share that core namespace but use their own bridges.
            _Events.AddToCollection(this.Events);
            coreModelObject.Events.AddRange(_Events.ConvertToCoreModel());

            // ExtractionGroups carries DocumentGroupIdentity entries. The property name and the
            // identity type name differ, but both sides use the same ExtractionGroups member name.
            _ExtractionGroups.AddToCollection(ExtractionGroups);
            coreModelObject.ExtractionGroups.AddRange(_ExtractionGroups.ConvertToCoreModel());

            // Folders carries folder type identities and maps to core Capture.FolderTypeIdentity.
            _Folders.AddToCollection(Folders);
            coreModelObject.Folders.AddRange(_Folders.ConvertToCoreModel());

            // Formatters use the Capture.Formatting identity types on both sides, named in full in
            // the declarations.
            _Formatters.AddToCollection(Formatters);
            coreModelObject.Formatters.AddRange(_Formatters.ConvertToCoreModel());

            // Forms, Sites, Themes and FormTemplates all map into the core Forms namespace, each
            // through its own bridge and its own core collection.
            _Forms.AddToCollection(this.Forms);
            coreModelObject.Forms.AddRange(_Forms.ConvertToCoreModel());

            // Lookups map to core Lookups.LookupIdentity entries.
            _Lookups.AddToCollection(this.Lookups);
            coreModelObject.Lookups.AddRange(_Lookups.ConvertToCoreModel());

            // Navigation menus map to core Navigation.NavigationMenuIdentity entries.
            _Navigations.AddToCollection(Navigations);
            coreModelObject.Navigations.AddRange(_Navigations.ConvertToCoreModel());

            // Personas map to core Personas.PersonaIdentity entries.
            _Personas.AddToCollection(this.Personas);
            coreModelObject.Personas.AddRange(_Personas.ConvertToCoreModel());

            // Processes map to core Processes.ProcessIdentity. ThreadPools use a different bridge,
            // though their core type lives in the same namespace.
            _Processes.AddToCollection(this.Processes);
            coreModelObject.Processes.AddRange(_Processes.ConvertToCoreModel());

            // Regular expressions map to the core Server.RegularExpressionIdentity type.
            _RegularExpressions.AddToCollection(RegularExpressions);
            coreModelObject.RegularExpressions.AddRange(_RegularExpressions.ConvertToCoreModel());

            // Resources map to core Resources.ResourceIdentity entries.
            _Resources.AddToCollection(this.Resources);
            coreModelObject.Resources.AddRange(_Resources.ConvertToCoreModel());

            // The name changes across the boundary: the SDK property is ScanProfiles, while the
            // bridge and the core collection are named ScanVrsProfiles.
            _ScanVrsProfiles.AddToCollection(ScanProfiles);
            coreModelObject.ScanVrsProfiles.AddRange(_ScanVrsProfiles.ConvertToCoreModel());

            // Sites use the Forms.SiteIdentity types on both sides.
            _Sites.AddToCollection(Sites);
            coreModelObject.Sites.AddRange(_Sites.ConvertToCoreModel());

            // Skins use the Skins.SkinIdentity types, named in full, on both sides.
            _Skins.AddToCollection(this.Skins);
            coreModelObject.Skins.AddRange(_Skins.ConvertToCoreModel());

            // Targets map to core BusinessEvents.TargetDefinitionIdentity entries.
            _Targets.AddToCollection(this.Targets);
            coreModelObject.Targets.AddRange(_Targets.ConvertToCoreModel());

            // Themes use the Forms.ThemeIdentity types on both sides.
            _Themes.AddToCollection(Themes);
            coreModelObject.Themes.AddRange(_Themes.ConvertToCoreModel());

            // Work allocation rules map to core WorkAllocation.WorkAllocationRuleIdentity entries.
            _WorkAllocationRules.AddToCollection(WorkAllocationRules);
            coreModelObject.WorkAllocationRules.AddRange(_WorkAllocationRules.ConvertToCoreModel());

            // WorkTypes carries work queue definition identities. The name WorkTypes is kept on
            // both the SDK and the core side.
            _WorkTypes.AddToCollection(WorkTypes);
            coreModelObject.WorkTypes.AddRange(_WorkTypes.ConvertToCoreModel());

            // Thread pools map to core Processes.ThreadPoolIdentity, sharing a namespace with
            // processes but not a bridge.
            _ThreadPools.AddToCollection(ThreadPools);
            coreModelObject.ThreadPools.AddRange(_ThreadPools.ConvertToCoreModel());

            // The bridge is named _Localisations, while the public property and the core
            // collection are both LocalisationStrings.
            _Localisations.AddToCollection(LocalisationStrings);
            coreModelObject.LocalisationStrings.AddRange(_Localisations.ConvertToCoreModel());

            // ServerVariables holds VariableIdentity entries. GlobalVariables, next, holds
            // SessionVariableIdentity entries; the two come from the same core Variables
            // namespace.
            _ServerVariables.AddToCollection(ServerVariables);
            coreModelObject.ServerVariables.AddRange(_ServerVariables.ConvertToCoreModel());

            // Global variables are session variable identities on both sides.
            _GlobalVariables.AddToCollection(GlobalVariables);
            coreModelObject.GlobalVariables.AddRange(_GlobalVariables.ConvertToCoreModel());

            // Separation profiles map to core Capture.Separation.SeparationProfileIdentity
            // entries.
            _SeparationProfiles.AddToCollection(SeparationProfiles);
            coreModelObject.SeparationProfiles.AddRange(_SeparationProfiles.ConvertToCoreModel());

            // Barcode and patchcode profiles map to the core Capture.BarcodePatchcodeProfiles
            // identity type.
            _BarcodePatchcodeProfiles.AddToCollection(BarcodePatchcodeProfiles);
            coreModelObject.BarcodePatchcodeProfiles.AddRange(_BarcodePatchcodeProfiles.ConvertToCoreModel());

            // PDF generation profiles map to core
            // Capture.PdfGeneration.PdfGenerationProfileIdentity entries.
            _PdfGenerationProfiles.AddToCollection(PdfGenerationProfiles);
            coreModelObject.PdfGenerationProfiles.AddRange(_PdfGenerationProfiles.ConvertToCoreModel());

            // Document conversion profiles map to the core Capture.Import identity type.
            _DocumentConversionProfiles.AddToCollection(DocumentConversionProfiles);
            coreModelObject.DocumentConversionProfiles.AddRange(_DocumentConversionProfiles.ConvertToCoreModel());

            // Job schedules map to core JobSchedulers.JobScheduleIdentity entries.
            _JobSchedules.AddToCollection(this.JobSchedules);
            coreModelObject.JobSchedules.AddRange(_JobSchedules.ConvertToCoreModel());

            // Queries map to core Queries.QueryIdentity entries.
            _Queries.AddToCollection(this.Queries);
            coreModelObject.Queries.AddRange(_Queries.ConvertToCoreModel());

            // Form templates map to core Forms.FormTemplateIdentity entries.
            _FormTemplates.AddToCollection(FormTemplates);
            coreModelObject.FormTemplates.AddRange(_FormTemplates.ConvertToCoreModel());

            // Note types are bridged as whole NoteType values rather than identities, pairing the
            // SDK NoteType with the core Server.NoteType.
            _NoteTypes.AddToCollection(NoteTypes);
            coreModelObject.NoteTypes.AddRange(_NoteTypes.ConvertToCoreModel());

            // Hot keys are bridged as HotKeyMapping values from the Capture.ManageConfigurableKeys
            // area.
            _HotKeys.AddToCollection(HotKeys);
            coreModelObject.HotKeys.AddRange(_HotKeys.ConvertToCoreModel());
            
            // Page renditions are bridged as PageRendition values, with the core type in the
            // Capture namespace.
            _PageRenditions.AddToCollection(PageRenditions);
            coreModelObject.PageRenditions.AddRange(_PageRenditions.ConvertToCoreModel());

            // Packages and DeviceSettings are loaded into their bridges here, but their core
            // output is appended further down, after the custom service blocks. Each uses its own
            // bridge, so this split does not change what ends up in the core object.
            _Packages.AddToCollection(Packages);
            // Device settings are bridged as DeviceOverridableSettings values. Their conversion
            // happens below, together with the packages.
            _DeviceSettings.AddToCollection(DeviceSettings);

            // Custom service groups map to core Activities.CustomServiceGroupIdentity entries.
            _CustomServiceGroups.AddToCollection(CustomServiceGroups);
            coreModelObject.CustomServiceGroups.AddRange(_CustomServiceGroups.ConvertToCoreModel());

            // Custom services map to core Activities.CustomServiceIdentity entries.
            _CustomServices.AddToCollection(CustomServices);
            coreModelObject.CustomServices.AddRange(_CustomServices.ConvertToCoreModel());

            // The bridge loaded a few lines above for device settings is converted and appended
            // here.
            coreModelObject.DeviceSettings.AddRange(_DeviceSettings.ConvertToCoreModel());
            // Sub-package entries loaded earlier are appended to the core Packages collection
            // here.
            coreModelObject.Packages.AddRange(_Packages.ConvertToCoreModel());
            // Reporting tags are bridged as ReportingTag values, with the core type in the Capture
            // namespace.
            _ReportingTags.AddToCollection(ReportingTags);
            coreModelObject.ReportingTags.AddRange(_ReportingTags.ConvertToCoreModel());

            // QuickApp is a single entry rather than a collection, so the bridge's result is
            // assigned, replacing whatever the core constructor put in that property.
            coreModelObject.QuickApp = _QuickApp.ConvertToCoreModel();

            // RollbackLog is optional. When it is null, the core object's RollbackLog keeps the
            // value its constructor gave it.
            if (this.RollbackLog != null)
            {                
                // The rollback log converts itself, so its own fields stay out of this class.
                coreModelObject.RollbackLog = this.RollbackLog.ConvertToCoreModel();
            }        
            // The returned object does not reference the public SDK collections, since every entry
            // reached it through a bridge conversion.
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from a core result. Each core collection is loaded into its bridge,
        /// and the public property is then reassigned from the bridge's SDK output, replacing the
        /// collection it held before. These are the same bridge instances that ConvertToCoreModel
        /// uses, so they must exist, which the constructor and OnDeserializing both ensure.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required as agreed with Arch team")]
        public void ConvertFromCoreModel(CoreModelImport.SpaPackageImportResult coreModelObject)
        {
            // The argument check runs before any member of coreModelObject is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The explicit cast presents the core collection as a sequence of core item errors
            // whose identity type matches the bridge's second type argument. If the collection's
            // run-time type cannot be cast that way, an InvalidCastException is thrown and the
            // properties after this one are left as they were.
            _Alerts.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.BusinessEvents.AlertDefinitionIdentity>>)coreModelObject.Alerts);
            // The property gets the bridge's result, so a reference a caller kept to the previous
            // Alerts collection no longer reflects this property.
            this.Alerts = _Alerts.ConvertToSdkCollection();

            // The core Assets collection is cast to core AssetIdentity item errors before loading.
            _Assets.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Assets.AssetIdentity>>)coreModelObject.Assets);
            this.Assets = _Assets.ConvertToSdkCollection();

            // Business rules follow the same cast, load and reassign sequence.
            _BusinessRules.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity>>)coreModelObject.BusinessRules);
            this.BusinessRules = _BusinessRules.ConvertToSdkCollection();

            // The cast names the full core Categories.CategoryIdentity type, because the bare name
            // Categories here refers to the SDK alias.
            _Categories.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Categories.CategoryIdentity>>)coreModelObject.Categories);
            this.Categories = _Categories.ConvertToSdkCollection();

            // Checklist items are read from the core ChecklistItems collection.
            _ChecklistItems.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Checklists.ChecklistItemIdentity>>)coreModelObject.ChecklistItems);
            this.ChecklistItems = _ChecklistItems.ConvertToSdkCollection();

            // Checklist templates come from the core CheckLists collection.
            _CheckLists.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Checklists.ChecklistTemplateIdentity>>)coreModelObject.CheckLists);
            this.CheckLists = _CheckLists.ConvertToSdkCollection();

            // Classification groups come back as SDK ClassificationGroupIdentity entries.
            _ClassificationGroups.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Capture.ClassificationGroupIdentity>>)coreModelObject.ClassificationGroups);
            this.ClassificationGroups = _ClassificationGroups.ConvertToSdkCollection();

            // The cast element type is SPPEntityDefinitionIdentity, matching the bridge's core
            // type argument; casting to the SDK entity type name here would fail at run time.
            _Entities.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity>>)coreModelObject.Entities);
            this.Entities = _Entities.ConvertToSdkCollection();

            // Events are read from the core Events collection.
            _Events.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.BusinessEvents.EventDefinitionIdentity>>)coreModelObject.Events);
            this.Events = _Events.ConvertToSdkCollection();

            // Extraction groups come back as DocumentGroupIdentity entries.
            _ExtractionGroups.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Capture.DocumentGroupIdentity>>)coreModelObject.ExtractionGroups);
            this.ExtractionGroups = _ExtractionGroups.ConvertToSdkCollection();

            // Folder types come from the core Folders collection.
            _Folders.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Capture.FolderTypeIdentity>>)coreModelObject.Folders);
            this.Folders = _Folders.ConvertToSdkCollection();

            // Formatters are cast using the full Capture.Formatting name.
            _Formatters.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity>>)coreModelObject.Formatters);
            this.Formatters = _Formatters.ConvertToSdkCollection();

            // Forms are read from the core Forms collection.
            _Forms.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Forms.FormIdentity>>)coreModelObject.Forms);
            this.Forms = _Forms.ConvertToSdkCollection();

            // Lookups are read from the core Lookups collection.
            _Lookups.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Lookups.LookupIdentity>>)coreModelObject.Lookups);
            this.Lookups = _Lookups.ConvertToSdkCollection();

            // Navigation menus are read from the core Navigations collection.
            _Navigations.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Navigation.NavigationMenuIdentity>>)coreModelObject.Navigations);
            this.Navigations = _Navigations.ConvertToSdkCollection();

            // Personas are read from the core Personas collection.
            _Personas.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Personas.PersonaIdentity>>)coreModelObject.Personas);
            this.Personas = _Personas.ConvertToSdkCollection();

            // Unlike most blocks, Processes is passed without a cast, so ConvertFromCoreModel
            // receives it as the core property's declared type. Resources, ThreadPools, Packages,
            // DeviceSettings and both custom service kinds are passed the same way.
            _Processes.ConvertFromCoreModel(coreModelObject.Processes);
            this.Processes = _Processes.ConvertToSdkCollection();

            // Resources are passed uncast, like Processes.
            _Resources.ConvertFromCoreModel(coreModelObject.Resources);
            this.Resources = _Resources.ConvertToSdkCollection();

            // The name change runs in reverse here: the core ScanVrsProfiles collection fills the
            // SDK ScanProfiles property.
            _ScanVrsProfiles.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentity>>)coreModelObject.ScanVrsProfiles);
            this.ScanProfiles = _ScanVrsProfiles.ConvertToSdkCollection();

            // Sites are cast to core Forms.SiteIdentity item errors.
            _Sites.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Forms.SiteIdentity>>)coreModelObject.Sites);
            this.Sites = _Sites.ConvertToSdkCollection();

            // Skins are cast to core Skins.SkinIdentity item errors.
            _Skins.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Skins.SkinIdentity>>)coreModelObject.Skins);
            this.Skins = _Skins.ConvertToSdkCollection();

            // Targets are cast to core BusinessEvents.TargetDefinitionIdentity item errors.
            _Targets.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.BusinessEvents.TargetDefinitionIdentity>>)coreModelObject.Targets);
            this.Targets = _Targets.ConvertToSdkCollection();

            // Themes are cast to core Forms.ThemeIdentity item errors.
            _Themes.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Forms.ThemeIdentity>>)coreModelObject.Themes);
            this.Themes = _Themes.ConvertToSdkCollection();

            // Work allocation rules are read from the core WorkAllocationRules collection.
            _WorkAllocationRules.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentity>>)coreModelObject.WorkAllocationRules);
            this.WorkAllocationRules = _WorkAllocationRules.ConvertToSdkCollection();

            // Work queue definitions come back into the SDK WorkTypes property.
            _WorkTypes.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity>>)coreModelObject.WorkTypes);
            this.WorkTypes = _WorkTypes.ConvertToSdkCollection();

            // Thread pools are passed uncast, like Processes.
            _ThreadPools.ConvertFromCoreModel(coreModelObject.ThreadPools);
            this.ThreadPools = _ThreadPools.ConvertToSdkCollection();

            // The core LocalisationStrings collection goes through the _Localisations bridge into
            // the SDK LocalisationStrings property.
            _Localisations.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Server.LocalisationIdentity>>)coreModelObject.LocalisationStrings);
            this.LocalisationStrings = _Localisations.ConvertToSdkCollection();

            // Server variables are cast to core VariableIdentity item errors.
            _ServerVariables.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Variables.VariableIdentity>>)coreModelObject.ServerVariables);
            this.ServerVariables = _ServerVariables.ConvertToSdkCollection();

            // Global variables are cast to core SessionVariableIdentity item errors.
            _GlobalVariables.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Variables.SessionVariableIdentity>>)coreModelObject.GlobalVariables);
            this.GlobalVariables = _GlobalVariables.ConvertToSdkCollection();

            // Separation profiles come from the core SeparationProfiles collection.
            _SeparationProfiles.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Capture.Separation.SeparationProfileIdentity>>)coreModelObject.SeparationProfiles);
            this.SeparationProfiles = _SeparationProfiles.ConvertToSdkCollection();

            // Barcode and patchcode profiles come from the core BarcodePatchcodeProfiles
            // collection.
            _BarcodePatchcodeProfiles.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity>>)coreModelObject.BarcodePatchcodeProfiles);
            this.BarcodePatchcodeProfiles = _BarcodePatchcodeProfiles.ConvertToSdkCollection();

            // PDF generation profiles come from the core PdfGenerationProfiles collection.
            _PdfGenerationProfiles.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileIdentity>>)coreModelObject.PdfGenerationProfiles);
            this.PdfGenerationProfiles = _PdfGenerationProfiles.ConvertToSdkCollection();

            // Document conversion profiles are cast to the core Capture.Import identity type.
            _DocumentConversionProfiles.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Capture.Import.DocumentConversionProfileIdentity>>)coreModelObject.DocumentConversionProfiles);
            this.DocumentConversionProfiles = _DocumentConversionProfiles.ConvertToSdkCollection();

            // Job schedules come from the core JobSchedules collection.
            _JobSchedules.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.JobSchedulers.JobScheduleIdentity>>)coreModelObject.JobSchedules);
            this.JobSchedules = _JobSchedules.ConvertToSdkCollection();

            // Queries come from the core Queries collection.
            _Queries.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Queries.QueryIdentity>>)coreModelObject.Queries);
            this.Queries = _Queries.ConvertToSdkCollection();

            // Form templates come from the core FormTemplates collection.
            _FormTemplates.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Forms.FormTemplateIdentity>>)coreModelObject.FormTemplates);
            this.FormTemplates = _FormTemplates.ConvertToSdkCollection();

            // Note types are cast to item errors over core NoteType values.
            _NoteTypes.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Server.NoteType>>)coreModelObject.NoteTypes);
            this.NoteTypes = _NoteTypes.ConvertToSdkCollection();

            // Hot keys are cast to item errors over core HotKeyMapping values.
            _HotKeys.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Capture.ManageConfigurableKeys.HotKeyMapping>>)coreModelObject.HotKeys);
            this.HotKeys = _HotKeys.ConvertToSdkCollection();                    

            // Page renditions are cast to item errors over core PageRendition values.
            _PageRenditions.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Capture.PageRendition>>)coreModelObject.PageRenditions);
            this.PageRenditions = _PageRenditions.ConvertToSdkCollection();

            // Packages and DeviceSettings are both loaded into their bridges here, and both are
            // copied back to their public properties in this method.
            _Packages.ConvertFromCoreModel(coreModelObject.Packages);
            _DeviceSettings.ConvertFromCoreModel(coreModelObject.DeviceSettings);

            this.Packages = _Packages.ConvertToSdkCollection();
            this.DeviceSettings = _DeviceSettings.ConvertToSdkCollection();

            // Custom service groups are passed uncast to their bridge.
            _CustomServiceGroups.ConvertFromCoreModel(coreModelObject.CustomServiceGroups);
            this.CustomServiceGroups = _CustomServiceGroups.ConvertToSdkCollection();

            // Custom services are passed uncast to their bridge.
            _CustomServices.ConvertFromCoreModel(coreModelObject.CustomServices);
            this.CustomServices = _CustomServices.ConvertToSdkCollection();

            // Reporting tags are cast to item errors over core ReportingTag values.
            _ReportingTags.ConvertFromCoreModel((IEnumerable<SpaPackages.SpaPackageItemImportError<DalsaTix.Core.Model.Capture.ReportingTag>>)coreModelObject.ReportingTags);
            this.ReportingTags = _ReportingTags.ConvertToSdkCollection();

            // QuickApp goes through the single-entry bridge, which takes one core item error
            // rather than a sequence.
            _QuickApp.ConvertFromCoreModel(coreModelObject.QuickApp);
            // ConvertToSdk is the single-entry counterpart of ConvertToSdkCollection, and its
            // result replaces the QuickApp the constructor created.
            this.QuickApp = _QuickApp.ConvertToSdk();

            // When the core result has no rollback log, this.RollbackLog keeps its current value,
            // which is null on a freshly constructed or deserialized object unless the payload
            // supplied one.
            if (coreModelObject.RollbackLog != null)
            {               
                // A new RollbackLog is created each time, so an instance already held in the
                // property is replaced rather than updated.
                this.RollbackLog = new RollbackLog();
                this.RollbackLog.ConvertFromCoreModel(coreModelObject.RollbackLog);
            }
        }
        #endregion ICoreModelConvertible<CoreModelImport.SpaPackageImportResult> Members

        /// <summary>
        /// DataContractSerializer creates instances without running the constructor, so this
        /// callback, which runs before any member is read, recreates the bridges that both
        /// conversions need. Public collections are not recreated here; they hold only what the
        /// payload supplies.
        /// </summary>
        [OnDeserializing]
        #pragma warning restore CA1506
        private void OnDeserializing(StreamingContext context)
        {
            // Any bridges that existed before are replaced with new, empty ones.
            InitializePrivateFields();
        }

        /// <summary>
        /// Creates a new, empty bridge for each converted kind; the constructor and OnDeserializing
        /// both call it. Calling it again discards whatever the bridges held. Adding a new kind
        /// means a public DataMember, a private bridge property, a line here, a line in
        /// InitializePublicFields and a block in each conversion method, all with the same type
        /// arguments.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required as agreed with Arch team")]
        #pragma warning restore CA1506
        private void InitializePrivateFields()
        {
            // Each assignment is independent, so the order of these lines has no effect.
            _Processes = new InternalSpaPackageItemImportErrorCollection<ProcessIdentity, DalsaTix.Core.Model.Processes.ProcessIdentity>();
            _Assets = new InternalSpaPackageItemImportErrorCollection<AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity>();
            _Alerts = new InternalSpaPackageItemImportErrorCollection<AlertDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.AlertDefinitionIdentity>();
            _BusinessRules = new InternalSpaPackageItemImportErrorCollection<BusinessRuleIdentity, DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity>();
            _Categories = new InternalSpaPackageItemImportErrorCollection<Categories.CategoryIdentity, DalsaTix.Core.Model.Categories.CategoryIdentity>();
            _ChecklistItems = new InternalSpaPackageItemImportErrorCollection<ChecklistItemIdentity, DalsaTix.Core.Model.Checklists.ChecklistItemIdentity>();
            _CheckLists = new InternalSpaPackageItemImportErrorCollection<ChecklistTemplateIdentity, DalsaTix.Core.Model.Checklists.ChecklistTemplateIdentity>();
            _ClassificationGroups = new InternalSpaPackageItemImportErrorCollection<ClassificationGroupIdentity, DalsaTix.Core.Model.Capture.ClassificationGroupIdentity>();
            // The core type argument is SPPEntityDefinitionIdentity, matching the _Entities
            // declaration and the cast in ConvertFromCoreModel.
            _Entities = new InternalSpaPackageItemImportErrorCollection<EntityDefinitionIdentity, DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity>();
            _Events = new InternalSpaPackageItemImportErrorCollection<EventDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.EventDefinitionIdentity>();
            _ExtractionGroups = new InternalSpaPackageItemImportErrorCollection<DocumentGroupIdentity, DalsaTix.Core.Model.Capture.DocumentGroupIdentity>();
            _Folders = new InternalSpaPackageItemImportErrorCollection<FolderTypeIdentity, DalsaTix.Core.Model.Capture.FolderTypeIdentity>();
            _Formatters = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Capture.Formatting.FormatterIdentity, DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity>();
            _Forms = new InternalSpaPackageItemImportErrorCollection<FormIdentity, DalsaTix.Core.Model.Forms.FormIdentity>();            
            _Lookups = new InternalSpaPackageItemImportErrorCollection<LookupIdentity, DalsaTix.Core.Model.Lookups.LookupIdentity>();
            _Navigations = new InternalSpaPackageItemImportErrorCollection<NavigationMenuIdentity, DalsaTix.Core.Model.Navigation.NavigationMenuIdentity>();
            _Personas = new InternalSpaPackageItemImportErrorCollection<PersonaIdentity, DalsaTix.Core.Model.Personas.PersonaIdentity>();            
            _RegularExpressions = new InternalSpaPackageItemImportErrorCollection<RegularExpressionIdentity, DalsaTix.Core.Model.Server.RegularExpressionIdentity>();
            _Resources = new InternalSpaPackageItemImportErrorCollection<ResourceIdentity, DalsaTix.Core.Model.Resources.ResourceIdentity>();
            // This bridge serves the SDK ScanProfiles property and the core ScanVrsProfiles
            // collection.
            _ScanVrsProfiles = new InternalSpaPackageItemImportErrorCollection<ScanVrsProfileIdentity, DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentity>();
            _Sites = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Forms.SiteIdentity, DalsaTix.Core.Model.Forms.SiteIdentity>();
            _Skins = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Skins.SkinIdentity, DalsaTix.Core.Model.Skins.SkinIdentity>();
            _Targets = new InternalSpaPackageItemImportErrorCollection<TargetDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.TargetDefinitionIdentity>();
            _Themes = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Forms.ThemeIdentity, DalsaTix.Core.Model.Forms.ThemeIdentity>();
            _WorkAllocationRules = new InternalSpaPackageItemImportErrorCollection<WorkAllocationRuleIdentity, DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentity>();
            _WorkTypes = new InternalSpaPackageItemImportErrorCollection<WorkQueueDefinitionIdentity, DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity>();
            _ThreadPools = new InternalSpaPackageItemImportErrorCollection<ThreadPoolIdentity, DalsaTix.Core.Model.Processes.ThreadPoolIdentity>();
            // This bridge serves the LocalisationStrings property on both sides.
            _Localisations = new InternalSpaPackageItemImportErrorCollection<LocalisationIdentity, DalsaTix.Core.Model.Server.LocalisationIdentity>();
            _ServerVariables = new InternalSpaPackageItemImportErrorCollection<VariableIdentity, DalsaTix.Core.Model.Variables.VariableIdentity>();
            _GlobalVariables = new InternalSpaPackageItemImportErrorCollection<SessionVariableIdentity, DalsaTix.Core.Model.Variables.SessionVariableIdentity>();
            _SeparationProfiles = new InternalSpaPackageItemImportErrorCollection<SeparationProfileIdentity, DalsaTix.Core.Model.Capture.Separation.SeparationProfileIdentity>();
            _BarcodePatchcodeProfiles = new InternalSpaPackageItemImportErrorCollection<BarcodePatchcodeProfileIdentity, DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity>();
            _PdfGenerationProfiles = new InternalSpaPackageItemImportErrorCollection<PdfGenerationProfileIdentity, DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileIdentity>();            
            _JobSchedules = new InternalSpaPackageItemImportErrorCollection<JobScheduleIdentity, DalsaTix.Core.Model.JobSchedulers.JobScheduleIdentity>();
            _Queries = new InternalSpaPackageItemImportErrorCollection<QueryIdentity, DalsaTix.Core.Model.Queries.QueryIdentity>();
            _FormTemplates = new InternalSpaPackageItemImportErrorCollection<FormTemplateIdentity, DalsaTix.Core.Model.Forms.FormTemplateIdentity>();
            _NoteTypes = new InternalSpaPackageItemImportErrorCollection<NoteType, DalsaTix.Core.Model.Server.NoteType>();
            _HotKeys = new InternalSpaPackageItemImportErrorCollection<HotKeyMapping, DalsaTix.Core.Model.Capture.ManageConfigurableKeys.HotKeyMapping>();
            _PageRenditions = new InternalSpaPackageItemImportErrorCollection<PageRendition, DalsaTix.Core.Model.Capture.PageRendition>();
            _Packages = new InternalSpaPackageItemImportErrorCollection<SpaPackageIdentity, DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity>();
            _DeviceSettings = new InternalSpaPackageItemImportErrorCollection<DeviceOverridableSettings, DalsaTix.Core.Model.Devices.DeviceOverridableSettings>();
            _DocumentConversionProfiles = new InternalSpaPackageItemImportErrorCollection<DocumentConversionProfileIdentity, DalsaTix.Core.Model.Capture.Import.DocumentConversionProfileIdentity>();
            _CustomServiceGroups = new InternalSpaPackageItemImportErrorCollection<CustomServiceGroupIdentity, DalsaTix.Core.Model.Activities.CustomServiceGroupIdentity>();
            _CustomServices = new InternalSpaPackageItemImportErrorCollection<CustomServiceIdentity, DalsaTix.Core.Model.Activities.CustomServiceIdentity>();
            // The quick-app bridge is a single-entry type, not a collection, matching the single
            // QuickApp property.
            _QuickApp = new InternalSpaPackageItemImportError<QuickAppIdentity, DalsaTix.Core.Model.QuickApps.QuickAppIdentity>();
            _ReportingTags = new InternalSpaPackageItemImportErrorCollection<ReportingTag, DalsaTix.Core.Model.Capture.ReportingTag>();
        }

        #pragma warning disable CA1506
        /// <summary>
        /// Runs only from the constructor. It gives each public error collection an empty instance
        /// so callers can add entries without null checks, and so an untouched result serializes
        /// empty elements instead of nil ones. Languages and RollbackLog are not set here.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required as agreed with Arch team")]
        private void InitializePublicFields()
        {
            // Each type argument must match the property's declared element type, since the
            // property setters accept only that exact collection type.
            this.Alerts = new SpaPackageItemImportErrorCollection<AlertDefinitionIdentity>();
            this.Assets = new SpaPackageItemImportErrorCollection<AssetIdentity>();
            this.BusinessRules = new SpaPackageItemImportErrorCollection<BusinessRuleIdentity>();
            // Categories.CategoryIdentity here resolves through the namespace alias, not the
            // property of the same name.
            this.Categories = new SpaPackageItemImportErrorCollection<Categories.CategoryIdentity>();
            this.ChecklistItems = new SpaPackageItemImportErrorCollection<ChecklistItemIdentity>();
            this.CheckLists = new SpaPackageItemImportErrorCollection<ChecklistTemplateIdentity>();
            this.ClassificationGroups = new SpaPackageItemImportErrorCollection<ClassificationGroupIdentity>();
            this.Entities = new SpaPackageItemImportErrorCollection<EntityDefinitionIdentity>();
            this.Events = new SpaPackageItemImportErrorCollection<EventDefinitionIdentity>();
            this.ExtractionGroups = new SpaPackageItemImportErrorCollection<DocumentGroupIdentity>();
            this.Folders = new SpaPackageItemImportErrorCollection<FolderTypeIdentity>();
            this.Formatters = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Capture.Formatting.FormatterIdentity>();
            this.Forms = new SpaPackageItemImportErrorCollection<FormIdentity>();
            this.JobSchedules = new SpaPackageItemImportErrorCollection<JobScheduleIdentity>();
            this.Navigations = new SpaPackageItemImportErrorCollection<NavigationMenuIdentity>();
            this.PdfGenerationProfiles = new SpaPackageItemImportErrorCollection<PdfGenerationProfileIdentity>();
            this.Personas = new SpaPackageItemImportErrorCollection<PersonaIdentity>();
            this.Processes = new SpaPackageItemImportErrorCollection<ProcessIdentity>();
            this.Resources = new SpaPackageItemImportErrorCollection<ResourceIdentity>();
            // ScanProfiles is the SDK-side name; its bridge is _ScanVrsProfiles.
            this.ScanProfiles = new SpaPackageItemImportErrorCollection<ScanVrsProfileIdentity>();
            this.Sites = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Forms.SiteIdentity>();
            this.Skins = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Skins.SkinIdentity>();
            this.Targets = new SpaPackageItemImportErrorCollection<TargetDefinitionIdentity>();
            this.Themes = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Forms.ThemeIdentity>();
            this.WorkAllocationRules = new SpaPackageItemImportErrorCollection<WorkAllocationRuleIdentity>();
            this.WorkTypes = new SpaPackageItemImportErrorCollection<WorkQueueDefinitionIdentity>();
            this.SeparationProfiles = new SpaPackageItemImportErrorCollection<SeparationProfileIdentity>();
            this.GlobalVariables = new SpaPackageItemImportErrorCollection<SessionVariableIdentity>();
            this.RegularExpressions = new SpaPackageItemImportErrorCollection<RegularExpressionIdentity>();
            this.ServerVariables = new SpaPackageItemImportErrorCollection<VariableIdentity>();
            this.ThreadPools = new SpaPackageItemImportErrorCollection<ThreadPoolIdentity>();            
            this.Lookups = new SpaPackageItemImportErrorCollection<LookupIdentity>();
            // LocalisationStrings is paired with the _Localisations bridge.
            this.LocalisationStrings = new SpaPackageItemImportErrorCollection<LocalisationIdentity>();            
            this.Queries = new SpaPackageItemImportErrorCollection<QueryIdentity>();            
            this.NoteTypes = new SpaPackageItemImportErrorCollection<NoteType>();
            this.HotKeys = new SpaPackageItemImportErrorCollection<HotKeyMapping>();
            this.PageRenditions = new SpaPackageItemImportErrorCollection<PageRendition>();
            // Packages and DeviceSettings start empty even though their DataMembers are marked not
            // required.
            this.Packages = new SpaPackageItemImportErrorCollection<SpaPackageIdentity>();
            this.DeviceSettings = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Devices.DeviceOverridableSettings>();
            this.DocumentConversionProfiles = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Capture.Import.DocumentConversionProfileIdentity>();
            this.FormTemplates = new SpaPackageItemImportErrorCollection<FormTemplateIdentity>();
            this.CustomServiceGroups = new SpaPackageItemImportErrorCollection<CustomServiceGroupIdentity>();
            this.CustomServices = new SpaPackageItemImportErrorCollection<CustomServiceIdentity>();
            // QuickApp starts as an empty single entry rather than null.
            this.QuickApp = new SpaPackageItemImportError<QuickAppIdentity>();
            // ReportingTags is the last public member set, matching its place at Order 49 among
            // the collection members.
            this.ReportingTags = new SpaPackageItemImportErrorCollection<ReportingTag>();
        }
    }
}
