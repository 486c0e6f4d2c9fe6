using Agility.Common.Validation;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.Devices;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.ServiceModel;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.CurrencyCodes;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.Integration.GenerativeAI;

namespace DalsaTix.Core.Model.SpaPackages
{
    /// <summary>
    /// Summarizes the comparison of two SPA packages.
    /// </summary>
    [MessageContract]
    public class SpaPackageComparisonSummaryResponse
    {
        /// <summary>
        /// Creates an instance of SpaPackageComparisonSummaryResponse.
        /// </summary>
        public SpaPackageComparisonSummaryResponse()
        {
            // Every member except Deployment gets an empty or default value here. The constructor
            // that takes a summary does not run this.
            Initialize();
        }

        /// <summary>
        /// Instantiates an instance of SpaPackageComparisonSummaryResponse for a given instance of SpaPackageComparisonSummary.
        /// </summary>
        /// <param name="spaPackageComparisonSummary" type="DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummary">
        /// <para>
        /// The object that is sent as a response when comparing two SpaPackages.
        /// </para>
        /// </param>
        public SpaPackageComparisonSummaryResponse(SpaPackageComparisonSummary spaPackageComparisonSummary)
        {
            // Checked before the first read, since every following line dereferences the argument.
            ArgumentValidator.ValidateForNotNull(nameof(spaPackageComparisonSummary), spaPackageComparisonSummary);

            // This constructor does not call Initialize. Each copied property takes exactly what
            // the summary returns, null included, with no empty default substituted. A property
            // added to this class must be mapped here as well as in Initialize, or responses built
            // from a summary leave it at null or false. The properties are plain auto-properties
            // with no cross-dependencies, so the order of these assignments has no effect.
            Alerts = spaPackageComparisonSummary.Alerts;
            Assets = spaPackageComparisonSummary.Assets;
            MiscellaneousFiles = spaPackageComparisonSummary.MiscellaneousFiles;
            BusinessRules = spaPackageComparisonSummary.BusinessRules;
            Categories = spaPackageComparisonSummary.Categories;
            ChecklistItems = spaPackageComparisonSummary.ChecklistItems;
            Checklists = spaPackageComparisonSummary.Checklists;
            ClassificationGroups = spaPackageComparisonSummary.ClassificationGroups;
            DotNetReferences = spaPackageComparisonSummary.DotNetReferences;
            Entities = spaPackageComparisonSummary.Entities;
            Events = spaPackageComparisonSummary.Events;
            ExtractionGroups = spaPackageComparisonSummary.ExtractionGroups;
            Folders = spaPackageComparisonSummary.Folders;
            Formatters = spaPackageComparisonSummary.Formatters;
            FieldValidators = spaPackageComparisonSummary.FieldValidators;
            Forms = spaPackageComparisonSummary.Forms;
            FormTemplates = spaPackageComparisonSummary.FormTemplates;
            GlobalVariables = spaPackageComparisonSummary.GlobalVariables;
            GlobalVariablesCollection = spaPackageComparisonSummary.GlobalVariablesCollection;
            JobSchedules = spaPackageComparisonSummary.JobSchedules;
            LeftPackageSummary = spaPackageComparisonSummary.LeftPackageSummary;
            Lookups = spaPackageComparisonSummary.Lookups;
            Navigations = spaPackageComparisonSummary.Navigations;
            PdfGenerationProfiles = spaPackageComparisonSummary.PdfGenerationProfiles;
            Personas = spaPackageComparisonSummary.Personas;
            Processes = spaPackageComparisonSummary.Processes;
            Queries = spaPackageComparisonSummary.Queries;
            RegularExpressions = spaPackageComparisonSummary.RegularExpressions;
            Resources = spaPackageComparisonSummary.Resources;
            RightPackageSummary = null;
            CaptureControlLayouts = spaPackageComparisonSummary.CaptureControlLayouts;
            ScanVrsProfiles = spaPackageComparisonSummary.ScanVrsProfiles;
            SeparationProfiles = spaPackageComparisonSummary.SeparationProfiles;
            BarcodePatchcodeProfiles = spaPackageComparisonSummary.BarcodePatchcodeProfiles;
            ServerVariables = spaPackageComparisonSummary.ServerVariables;
            ServerVariablesCollection = spaPackageComparisonSummary.ServerVariablesCollection;
            Sites = spaPackageComparisonSummary.Sites;
            Skins = spaPackageComparisonSummary.Skins;
            Targets = spaPackageComparisonSummary.Targets;
            Themes = spaPackageComparisonSummary.Themes;
            ThreadPools = spaPackageComparisonSummary.ThreadPools;
            WorkAllocationRules = spaPackageComparisonSummary.WorkAllocationRules;
            WorkTypes = spaPackageComparisonSummary.WorkTypes;
            FormImportOptions = spaPackageComparisonSummary.FormImportOptions;
            SystemExportOptions = spaPackageComparisonSummary.SystemExportOptions;
            Packages = spaPackageComparisonSummary.Packages;
            WebServices = spaPackageComparisonSummary.WebServices;
            DeviceOverridableSettings = spaPackageComparisonSummary.DeviceOverridableSettings;
            // The flags are copied as they are; this path does not reset them to false.
            ContainsDevices = spaPackageComparisonSummary.ContainsDevices;
            ContainsDeviceProfiles = spaPackageComparisonSummary.ContainsDeviceProfiles;
            // Initialize leaves Deployment unset, so outside deserialization this line is the only
            // place in the class that gives it a value.
            Deployment = spaPackageComparisonSummary.Deployment;
            ExportConnectorDeploymentProperties = spaPackageComparisonSummary.ExportConnectorDeploymentProperties;
            DocumentConversionProfiles = spaPackageComparisonSummary.DocumentConversionProfiles;
            CustomServiceGroups = spaPackageComparisonSummary.CustomServiceGroups;
            CustomServices = spaPackageComparisonSummary.CustomServices;
            // CaptureSolution and QuickApp are copied as single objects. If the summary holds
            // null, the response holds null too, not the default instance Initialize would give.
            CaptureSolution = spaPackageComparisonSummary.CaptureSolution;
            ImportConnections = spaPackageComparisonSummary.ImportConnections;
            ImportSources = spaPackageComparisonSummary.ImportSources;
            OAuthServers = spaPackageComparisonSummary.OAuthServers;
            DataModels = spaPackageComparisonSummary.DataModels;
            CurrencyCodes = spaPackageComparisonSummary.CurrencyCodes;
            QuickApp = spaPackageComparisonSummary.QuickApp;
            PackageItemAssociations = spaPackageComparisonSummary.PackageItemAssociations;
            QuickWorkflowSolutions = spaPackageComparisonSummary.QuickWorkflowSolutions;
            QuickRPASolutions = spaPackageComparisonSummary.QuickRPASolutions;
            QuickAIAgentSolutions = spaPackageComparisonSummary.QuickAIAgentSolutions;
            AIAgentProviders = spaPackageComparisonSummary.AIAgentProviders;
            QuickCaptureSolutions = spaPackageComparisonSummary.QuickCaptureSolutions;
        }


        /// <summary>
        /// Collection of processes contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<ProcessIdentity> Processes { get; set; }

        /// <summary>
        /// Collection of work allocation rules contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<WorkAllocationRuleIdentity> WorkAllocationRules { get; set; }


        /// <summary>
        /// Collection of Skins contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<SkinIdentity> Skins { get; set; }

        /// <summary>
        /// Collection of business rules referenced by the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<BusinessRuleIdentity> BusinessRules { get; set; }

        /// <summary>
        /// Collection of custom services contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<CustomServiceIdentity> CustomServices { get; set; }

        /// <summary>
        /// Collection of custom service groups contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<CustomServiceGroupIdentity> CustomServiceGroups { get; set; }


        /// <summary>
        /// Collection of assets contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<AssetIdentity> Assets { get; set; }

        /// <summary>
        /// Collection of Miscellaneous Files contained in the package.
        /// </summary>
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<AssetIdentity> MiscellaneousFiles { get; set; }

        /// <summary>
        /// Collection of DotNetReferences contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<DotNetReferenceIdentity> DotNetReferences { get; set; }

        /// <summary>
        /// Collection of Forms contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<FormIdentity> Forms { get; set; }

        /// <summary>
        /// Collection of FormTemplates contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<FormTemplateIdentity> FormTemplates { get; set; }

        /// <summary>
        /// Collection of Navigations contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<NavigationMenuIdentity> Navigations { get; set; }

        /// <summary>
        /// Collection of Sites contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<SiteIdentity> Sites { get; set; }

        /// <summary>
        /// Collection of Themes contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<ThemeIdentity> Themes { get; set; }

        /// <summary>
        /// Collection of Lookups contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<LookupIdentity> Lookups { get; set; }

        /// <summary>
        /// Collection of localization resources contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<ResourceIdentity> Resources { get; set; }

        /// <summary>
        /// Collection of Entities contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<SPPEntityDefinitionIdentity> Entities { get; set; }

        /// <summary>
        /// Collection of work queues contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<WorkQueueDefinitionIdentity> WorkTypes { get; set; }

        /// <summary>
        /// Collection of checklists contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<ChecklistTemplateIdentity> Checklists { get; set; }

        /// <summary>
        /// Collection of folder types contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<FolderTypeIdentity> Folders { get; set; }

        /// <summary>
        /// Collection of extraction groups contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<DocumentGroupIdentity> ExtractionGroups { get; set; }

        /// <summary>
        /// Collection of classification groups contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<ClassificationGroupIdentity> ClassificationGroups { get; set; }

        /// <summary>
        /// Collection of formatter contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<FormatterIdentity> Formatters { get; set; }

        /// <summary>
        /// Collection of Field Validators contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<ValidatorIdentity> FieldValidators { get; set; }

        /// <summary>
        /// Collection of checklist items contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<ChecklistItemIdentity> ChecklistItems { get; set; }

        /// <summary>
        /// Collection of business events contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<EventDefinitionIdentity> Events { get; set; }

        /// <summary>
        /// Collection of targets contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<TargetDefinitionIdentity> Targets { get; set; }

        /// <summary>
        /// Collection of alert definitions contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<AlertDefinitionIdentity> Alerts { get; set; }

        /// <summary>
        /// Collection of categories contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<CategoryIdentity> Categories { get; set; }

        /// <summary>
        /// Collection of captureControlLayouts contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember()]
        public PackageComparisonSummaryCollection<CaptureControlLayoutIdentity> CaptureControlLayouts { get; set; }

        /// <summary>
        /// Collection of scan profiles contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<ScanVrsProfileIdentity> ScanVrsProfiles { get; set; }

        /// <summary>
        /// Collection of PDF Generation Profiles contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<PdfGenerationProfileIdentity> PdfGenerationProfiles { get; set; }

        /// <summary>
        /// Collection of document conversion profiles contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<DocumentConversionProfileIdentity> DocumentConversionProfiles { get; set; }

        /// <summary>
        /// Collection of JobSchedule contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<JobScheduleIdentity> JobSchedules { get; set; }

        /// <summary>
        /// Collection of global variable identities contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "As per design")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<SessionVariableIdentity> GlobalVariables { get; set; }

        /// <summary>
        /// Collection of global variables contained in the package.
        /// </summary>
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<SessionVariable> GlobalVariablesCollection { get; set; }

        /// <summary>
        /// Collection of Personas contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<PersonaIdentity> Personas { get; set; }

        /// <summary>
        /// Collection of RegularExpressionIdentifiers contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "As per design")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<RegularExpressionIdentity> RegularExpressions { get; set; }


        /// <summary>
        /// Collection of Separation profiles contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<SeparationProfileIdentity> SeparationProfiles { get; set; }

        /// <summary>
        /// Collection of Barcode Patchcode profiles contained in the package.
        /// </summary>
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<BarcodePatchcodeProfileIdentity> BarcodePatchcodeProfiles { get; set; }

        /// <summary>
        /// Collection of DeviceOverridableSettings contained in the package.
        /// </summary>
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<DeviceOverridableSettings> DeviceOverridableSettings { get; set; }

        /// <summary>
        /// Collection of ServerVariableIdentifiers contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "As per design")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<VariableIdentity> ServerVariables { get; set; }

        /// <summary>
        /// Collection of serverVariablesCollections contained in the package.
        /// </summary>
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<Variable> ServerVariablesCollection { get; set; }

        /// <summary>
        /// Collection of ThreadPoolIdentifiers contained in the package.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "As per design")]
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<ThreadPoolIdentity> ThreadPools { get; set; }

        /// <summary>
        /// Collection of query information contained in this package.
        /// </summary>
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<QueryInfo> Queries { get; set; }

        /// <summary>
        /// Collection of Packages contained in the package.
        /// </summary>
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<SpaPackageIdentity> Packages { get; set; }

        /// <summary>
        /// Deployment information of the package.
        /// </summary>
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageDeployment Deployment { get; set; }

        /// <summary>
        /// Collection of web services contained in the package.
        /// </summary>
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<WebService> WebServices { get; set; }

        /// <summary>
        /// Represents Left package summary.
        /// </summary>
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public SpaPackageSummary LeftPackageSummary { get; set; }

        /// <summary>
        /// Represents Right package summary.
        /// </summary>
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public SpaPackageSummary RightPackageSummary { get; set; }

        /// <summary>
        /// FormImportOptions for SPA package.
        /// </summary>
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public FormImportOptions FormImportOptions { get; set; }

        /// <summary>
        /// SystemExportOptions for SPA package.
        /// </summary>
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public SystemExportOptions SystemExportOptions { get; set; }

        /// <summary>
        /// Flag to determine whether or not package contains devices. False by default.
        /// </summary>
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public bool ContainsDevices { get; set; }

        /// <summary>
        /// Flag to determine whether or not package contains device profiles. False by default.
        /// </summary>
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public bool ContainsDeviceProfiles { get; set; }

        /// <summary>
        /// List of export connector deployment properties.
        /// </summary>
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<ConnectorDeploymentProperty> ExportConnectorDeploymentProperties
        {
            get;
            set;
        }

        /// <summary>
        /// Capture solution contained in the package.
        /// </summary>
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public CaptureSolutions.CaptureSolution CaptureSolution { get; set; }

        /// <summary>
        /// Collection of import connections contained in the package.
        /// </summary>
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<ImportConnectionIdentity> ImportConnections { get; set; }

        /// <summary>
        /// Collection of import sources contained in the package.
        /// </summary>
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<Capture.Import.ImportSourceSummary> ImportSources { get; set; }

        /// <summary>
        /// Collection of OAuth servers contained in the package.
        /// </summary>
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<OAuthServer.OAuthServer> OAuthServers { get; set; }

        /// <summary>
        /// Collection of DataModels contained in the package.
        /// </summary>
        [DataMember()]
        public PackageComparisonSummaryCollection<DataModelIdentity> DataModels { get; set; }

        /// <summary>
        /// Collection of CurrencyCodes contained in the package.
        /// </summary>
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<CurrencyCode> CurrencyCodes { get; set; }

        /// <summary>
        /// Represent a Quick apps. 
        /// </summary>
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public QuickAppIdentity QuickApp { get; set; }

        /// <summary>
        /// Package item association, to maintain relation between packageItemId and packageId
        /// </summary>
        [DataMember()]
        public PackageItemAssociationCollection PackageItemAssociations { get; set; }

        /// <summary>
        /// Collection of quickworkflow contained in the package.
        /// </summary>
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<QuickAppIdentity> QuickWorkflowSolutions { get; set; }


        /// <summary>
        /// Collection of quickrpa contained in the package.
        /// </summary>
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<QuickAppIdentity> QuickRPASolutions { get; set; }

        /// <summary>
        /// Collection of quick capture solutions contained in the package.
        /// </summary>
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<CaptureSolutionIdentity> QuickCaptureSolutions { get; set; }

        /// <summary>
        /// Collection of quickAIAgent contained in the package.
        /// </summary>
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<QuickAppIdentity> QuickAIAgentSolutions { get; set; }

        /// <summary>
        /// Collection of AI agent providers contained in the package.
        /// </summary>
        [MessageHeader()]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<AIProviderIdentity> AIAgentProviders { get; set; }


        /// <summary>
        /// Initializes the object.
        /// </summary>        
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required as agreed with Arch team")]
        private void Initialize()
        {
            // Every collection gets its own new, empty instance on each call, so two responses
            // never share a default collection and callers need no null check before using one.
            // Deployment is the only member not set here, so it keeps its current value, which is
            // null on a new instance.
            Alerts = new PackageComparisonSummaryCollection<AlertDefinitionIdentity>();
            Assets = new PackageComparisonSummaryCollection<AssetIdentity>();
            MiscellaneousFiles = new PackageComparisonSummaryCollection<AssetIdentity>();
            DotNetReferences = new PackageComparisonSummaryCollection<DotNetReferenceIdentity>();
            BusinessRules = new PackageComparisonSummaryCollection<BusinessRuleIdentity>();
            Categories = new PackageComparisonSummaryCollection<CategoryIdentity>();
            ChecklistItems = new PackageComparisonSummaryCollection<ChecklistItemIdentity>();
            Checklists = new PackageComparisonSummaryCollection<ChecklistTemplateIdentity>();
            ClassificationGroups = new PackageComparisonSummaryCollection<ClassificationGroupIdentity>();
            Entities = new PackageComparisonSummaryCollection<SPPEntityDefinitionIdentity>();
            Events = new PackageComparisonSummaryCollection<EventDefinitionIdentity>();
            ExtractionGroups = new PackageComparisonSummaryCollection<DocumentGroupIdentity>();
            Folders = new PackageComparisonSummaryCollection<FolderTypeIdentity>();
            Formatters = new PackageComparisonSummaryCollection<FormatterIdentity>();
            FieldValidators = new PackageComparisonSummaryCollection<ValidatorIdentity>();
            Forms = new PackageComparisonSummaryCollection<FormIdentity>();
            FormTemplates = new PackageComparisonSummaryCollection<FormTemplateIdentity>();
            JobSchedules = new PackageComparisonSummaryCollection<JobScheduleIdentity>();
            Navigations = new PackageComparisonSummaryCollection<NavigationMenuIdentity>();
            PdfGenerationProfiles = new PackageComparisonSummaryCollection<PdfGenerationProfileIdentity>();
            Personas = new PackageComparisonSummaryCollection<PersonaIdentity>();
            Processes = new PackageComparisonSummaryCollection<ProcessIdentity>();
            Resources = new PackageComparisonSummaryCollection<ResourceIdentity>();
            CaptureControlLayouts = new PackageComparisonSummaryCollection<CaptureControlLayoutIdentity>();
            ScanVrsProfiles = new PackageComparisonSummaryCollection<ScanVrsProfileIdentity>();
            Sites = new PackageComparisonSummaryCollection<SiteIdentity>();
            Skins = new PackageComparisonSummaryCollection<SkinIdentity>();
            Targets = new PackageComparisonSummaryCollection<TargetDefinitionIdentity>();
            Themes = new PackageComparisonSummaryCollection<ThemeIdentity>();
            WorkAllocationRules = new PackageComparisonSummaryCollection<WorkAllocationRuleIdentity>();
            WorkTypes = new PackageComparisonSummaryCollection<WorkQueueDefinitionIdentity>();

            // Seperation and BarcodePatchcode
            SeparationProfiles = new PackageComparisonSummaryCollection<SeparationProfileIdentity>();
            BarcodePatchcodeProfiles = new PackageComparisonSummaryCollection<BarcodePatchcodeProfileIdentity>();

            // GlobalVariables holds SessionVariableIdentity items and GlobalVariablesCollection
            // holds full SessionVariable items. They are separate instances, so adding to one does
            // not change the other.
            GlobalVariables = new PackageComparisonSummaryCollection<SessionVariableIdentity>();
            GlobalVariablesCollection = new PackageComparisonSummaryCollection<SessionVariable>();
            RegularExpressions = new PackageComparisonSummaryCollection<RegularExpressionIdentity>();
            // Same identity and full-object split as the global variables: ServerVariables holds
            // VariableIdentity items and ServerVariablesCollection holds Variable items, each in
            // its own instance.
            ServerVariables = new PackageComparisonSummaryCollection<VariableIdentity>();
            ServerVariablesCollection = new PackageComparisonSummaryCollection<Variable>();
            ThreadPools = new PackageComparisonSummaryCollection<ThreadPoolIdentity>();
            Lookups = new PackageComparisonSummaryCollection<LookupIdentity>();
            Queries = new PackageComparisonSummaryCollection<QueryInfo>();
            // Both summaries start as empty SpaPackageSummary objects, so a response built with
            // the parameterless constructor exposes non-null left and right summaries.
            RightPackageSummary = new SpaPackageSummary();
            LeftPackageSummary = new SpaPackageSummary();

            // Form import and system export options
            FormImportOptions = new FormImportOptions();
            SystemExportOptions = new SystemExportOptions();

            Packages = new PackageComparisonSummaryCollection<SpaPackageIdentity>();
            WebServices = new PackageComparisonSummaryCollection<WebService>();
            DeviceOverridableSettings = new PackageComparisonSummaryCollection<DeviceOverridableSettings>();

            // A new object already holds false for these. They are set here so the "False by
            // default" rule in their doc comments sits with all the other defaults.
            ContainsDevices = false;
            ContainsDeviceProfiles = false;

            ExportConnectorDeploymentProperties = new PackageComparisonSummaryCollection<ConnectorDeploymentProperty>();
            DocumentConversionProfiles = new PackageComparisonSummaryCollection<DocumentConversionProfileIdentity>();
            CustomServices = new PackageComparisonSummaryCollection<CustomServiceIdentity>();
            CustomServiceGroups = new PackageComparisonSummaryCollection<CustomServiceGroupIdentity>();
            // CaptureSolution, like QuickApp below, is a single object, not a collection, yet
            // still gets a default instance instead of null.
            CaptureSolution = new Core.Model.CaptureSolutions.CaptureSolution();
            ImportConnections = new PackageComparisonSummaryCollection<ImportConnectionIdentity>();
            ImportSources = new PackageComparisonSummaryCollection<Capture.Import.ImportSourceSummary>();
            OAuthServers = new PackageComparisonSummaryCollection<OAuthServer.OAuthServer>();
            DataModels = new PackageComparisonSummaryCollection<DataModelIdentity>();
            CurrencyCodes = new PackageComparisonSummaryCollection<CurrencyCode>();
            QuickApp = new Core.Model.QuickApps.QuickAppIdentity();
            PackageItemAssociations = new PackageItemAssociationCollection();
            // These three collections share the item type QuickAppIdentity but are separate
            // instances. An item appears only in the collection it is added to.
            QuickWorkflowSolutions = new PackageComparisonSummaryCollection<QuickAppIdentity>();
            QuickRPASolutions = new PackageComparisonSummaryCollection<QuickAppIdentity>();
            QuickAIAgentSolutions = new PackageComparisonSummaryCollection<QuickAppIdentity>();
            AIAgentProviders = new PackageComparisonSummaryCollection<AIProviderIdentity>();
            QuickCaptureSolutions = new PackageComparisonSummaryCollection<CaptureSolutionIdentity>();
        }

        /// <summary>
        /// Runs before any deserialized member is assigned. Members missing from the incoming data
        /// therefore end up as the empty defaults from Initialize instead of null, and members
        /// present in the data replace those defaults. This holds whether or not a constructor ran
        /// for the instance being filled.
        /// </summary>
        [System.Runtime.Serialization.OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Nothing from the incoming data has been read yet at this point. Initialize allocates
            // fresh instances on every call, so if a constructor already ran, this only swaps one
            // set of empty defaults for another.
            Initialize();
        }
    }
}
