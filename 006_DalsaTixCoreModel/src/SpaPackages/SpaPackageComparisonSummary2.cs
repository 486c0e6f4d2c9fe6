namespace DalsaTix.Core.Model.SpaPackages
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Xml.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Assets;
    using DalsaTix.Core.Model.BusinessEvents;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.Formatting;
    using DalsaTix.Core.Model.Capture.Import;
    using DalsaTix.Core.Model.Capture.PdfGeneration;
    using DalsaTix.Core.Model.Capture.Scanning;
    using DalsaTix.Core.Model.Capture.Separation;
    using DalsaTix.Core.Model.Capture.Validation;
    using DalsaTix.Core.Model.CaptureSolutions;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Checklists;
    using DalsaTix.Core.Model.CurrencyCodes;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.JobSchedulers;
    using DalsaTix.Core.Model.Lookups;
    using DalsaTix.Core.Model.Navigation;
    using DalsaTix.Core.Model.Queries;
    using DalsaTix.Core.Model.Integration.GenerativeAI;
    using DalsaTix.Core.Model.OAuthServer;
    using DalsaTix.Core.Model.Personas;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.QuickApps;
    using DalsaTix.Core.Model.References.DotNet;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Skins;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.WorkAllocation;
    using DalsaTix.Core.Model.WorkQueueDefinitions;

    /// <summary>
    /// Represents the comparison summary of all items in a spa package.
    /// </summary>
    [MessageContract]
    public class SpaPackageComparisonSummary2
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SpaPackageComparisonSummary2"/> class.
        /// </summary>
        public SpaPackageComparisonSummary2()
        {
            // After this call no collection member is null. PackageInfoXml is the exception,
            // because Initialize does not set it.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpaPackageComparisonSummary2"/> class using a given spa package comparison summary.
        /// </summary>
        /// <param name="spaPackageComparisonSummary">The spa packate comparison summary to use.</param>
        public SpaPackageComparisonSummary2(SpaPackageComparisonSummary spaPackageComparisonSummary)
        {
            // The argument is checked before any member is read from it, so a null source is
            // reported against this parameter name instead of failing partway through the
            // assignments below.
            ArgumentValidator.ValidateForNotNull("spaPackageComparisonSummary", spaPackageComparisonSummary);

            // This constructor does not call Initialize. Every member is assigned straight from
            // the source object, so a member that is null on the source stays null here rather
            // than becoming an empty collection. No new collections are created, and each member
            // holds what the source's matching member holds. When a member is added to this class,
            // it has to be assigned here as well as in Initialize, or it stays null on instances
            // built from the older summary.
            Alerts = spaPackageComparisonSummary.Alerts;
            Assets = spaPackageComparisonSummary.Assets;
            BusinessRules = spaPackageComparisonSummary.BusinessRules;
            CaptureControlLayouts = spaPackageComparisonSummary.CaptureControlLayouts;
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
            // GlobalVariablesCollection is copied separately from GlobalVariables. Copying one
            // does not fill the other.
            GlobalVariablesCollection = spaPackageComparisonSummary.GlobalVariablesCollection;
            JobSchedules = spaPackageComparisonSummary.JobSchedules;
            // The left summary is taken from the source, unlike the right summary set further
            // down.
            LeftPackageSummary = spaPackageComparisonSummary.LeftPackageSummary;
            Lookups = spaPackageComparisonSummary.Lookups;
            Navigations = spaPackageComparisonSummary.Navigations;
            PdfGenerationProfiles = spaPackageComparisonSummary.PdfGenerationProfiles;
            Personas = spaPackageComparisonSummary.Personas;
            Processes = spaPackageComparisonSummary.Processes;
            Queries = spaPackageComparisonSummary.Queries;
            RegularExpressions = spaPackageComparisonSummary.RegularExpressions;
            Resources = spaPackageComparisonSummary.Resources;
            // This is the one member whose value is not taken from the source. The parameterless
            // constructor sets it to a new SpaPackageSummary, but here it is always null, so code
            // that handles instances from both constructors has to allow a null right summary.
            RightPackageSummary = null; // No data will be available for the comaprison summary.
            ScanVrsProfiles = spaPackageComparisonSummary.ScanVrsProfiles;
            SeparationProfiles = spaPackageComparisonSummary.SeparationProfiles;
            ServerVariables = spaPackageComparisonSummary.ServerVariables;
            // ServerVariablesCollection is copied separately from ServerVariables. Copying one
            // does not fill the other.
            ServerVariablesCollection = spaPackageComparisonSummary.ServerVariablesCollection;
            Sites = spaPackageComparisonSummary.Sites;
            Skins = spaPackageComparisonSummary.Skins;
            Targets = spaPackageComparisonSummary.Targets;
            Themes = spaPackageComparisonSummary.Themes;
            ThreadPools = spaPackageComparisonSummary.ThreadPools;
            WorkAllocationRules = spaPackageComparisonSummary.WorkAllocationRules;
            WorkTypes = spaPackageComparisonSummary.WorkTypes;
            // The option objects are taken from the source as they are. If the source holds null,
            // they stay null here, unlike the parameterless constructor, which creates default
            // instances.
            FormImportOptions = spaPackageComparisonSummary.FormImportOptions;
            MiscellaneousFiles = spaPackageComparisonSummary.MiscellaneousFiles;
            SystemExportOptions = spaPackageComparisonSummary.SystemExportOptions;
            Packages = spaPackageComparisonSummary.Packages;
            // This may be null if the source has no package info XML. Nothing here supplies a
            // default.
            PackageInfoXml = spaPackageComparisonSummary.PackageInfoXml;
            // The names differ between the two formats. The older summary's
            // DocumentConversionProfiles maps to DocConversionProfiles here.
            DocConversionProfiles = spaPackageComparisonSummary.DocumentConversionProfiles;
            CustomServiceGroups = spaPackageComparisonSummary.CustomServiceGroups;
            CustomServices = spaPackageComparisonSummary.CustomServices;
            ImportConnections = spaPackageComparisonSummary.ImportConnections;
            ImportSources = spaPackageComparisonSummary.ImportSources;
            OAuthServers = spaPackageComparisonSummary.OAuthServers;
            DataModels = spaPackageComparisonSummary.DataModels;
            CurrencyCodes = spaPackageComparisonSummary.CurrencyCodes;
            QuickWorkflowSolutions = spaPackageComparisonSummary.QuickWorkflowSolutions;
            QuickRPASolutions = spaPackageComparisonSummary.QuickRPASolutions;
            QuickCaptureSolutions = spaPackageComparisonSummary.QuickCaptureSolutions;
            // PackageItemAssociations is copied as-is. If the source holds null, it stays null
            // here.
            PackageItemAssociations = spaPackageComparisonSummary.PackageItemAssociations;
            QuickAIAgentSolutions = spaPackageComparisonSummary.QuickAIAgentSolutions;
            // This is the last assignment from the source. Every public member is now either taken
            // from the source or, for RightPackageSummary, set to null.
            AIAgentProviders = spaPackageComparisonSummary.AIAgentProviders;
        }

        /// <summary>
        /// Gets or sets the collection of process comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="ProcessIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<ProcessIdentity> Processes
        {
            // IsRequired = false lets a message leave this member out. It then keeps the empty
            // collection set before reading, not null.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of work allocation rule comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="WorkAllocationRuleIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<WorkAllocationRuleIdentity> WorkAllocationRules
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of skin comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="SkinIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<SkinIdentity> Skins
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of business rule comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="BusinessRuleIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<BusinessRuleIdentity> BusinessRules
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of asset comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="AssetIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<AssetIdentity> Assets
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of Miscellaneous File comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="AssetIdentity"/>.
        /// </value>
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<AssetIdentity> MiscellaneousFiles
        {
            // This member shares its element type with Assets but is a separate collection,
            // initialized and copied on its own.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of .net reference comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="DotNetReferenceIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<DotNetReferenceIdentity> DotNetReferences
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of form comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="FormIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<FormIdentity> Forms
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of form template comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="FormTemplateIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<FormTemplateIdentity> FormTemplates
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of navigation comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="NavigationMenuIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<NavigationMenuIdentity> Navigations
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of site comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="SiteIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<SiteIdentity> Sites
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of theme comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="ThemeIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<ThemeIdentity> Themes
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of lookup comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="LookupIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<LookupIdentity> Lookups
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of resource comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="ResourceIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<ResourceIdentity> Resources
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of entity comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="SPPEntityDefinitionIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<SPPEntityDefinitionIdentity> Entities
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of work types summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="WorkQueueDefinitionIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<WorkQueueDefinitionIdentity> WorkTypes
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of checklist templates comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="ChecklistTemplateIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<ChecklistTemplateIdentity> Checklists
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of folder comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="FolderTypeIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<FolderTypeIdentity> Folders
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of extraction group comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="DocumentGroupIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<DocumentGroupIdentity> ExtractionGroups
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of classification group comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="ClassificationGroupIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<ClassificationGroupIdentity> ClassificationGroups
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of formatter comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection{FormatterIdentity}"/> of <see cref="FormatterIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<FormatterIdentity> Formatters
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of field validator comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection{ValidatorIdentity}"/> of <see cref="ValidatorIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<ValidatorIdentity> FieldValidators
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of checklist items comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="ChecklistItemIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<ChecklistItemIdentity> ChecklistItems
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of event comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="EventDefinitionIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<EventDefinitionIdentity> Events
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of target comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="TargetDefinitionIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<TargetDefinitionIdentity> Targets
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of alert comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="AlertDefinitionIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<AlertDefinitionIdentity> Alerts
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of category comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="CategoryIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<CategoryIdentity> Categories
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of scanvrs profiles comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="ScanVrsProfileIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<ScanVrsProfileIdentity> ScanVrsProfiles
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of PDF generation profiles comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="PdfGenerationProfileIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<PdfGenerationProfileIdentity> PdfGenerationProfiles
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of Doc Conversion profiles comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="DocumentConversionProfileIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<DocumentConversionProfileIdentity> DocConversionProfiles
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of job schedule comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="JobScheduleIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<JobScheduleIdentity> JobSchedules
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of Session Variable comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="SessionVariableIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "As per design")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<SessionVariableIdentity> GlobalVariables
        {
            // This holds identities for the comparison, while GlobalVariablesCollection holds
            // SessionVariable objects. The two are assigned and initialized separately, and
            // filling one does not fill the other.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of Global Session Variable List.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="SessionVariable"/>.
        /// </value>
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<SessionVariable> GlobalVariablesCollection
        {
            // This collection carries SessionVariable objects themselves, not identities. It is
            // kept apart from GlobalVariables and copied separately from the older summary.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of personas comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="PersonaIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<PersonaIdentity> Personas
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of regular expression comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="RegularExpressionIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "As per design")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<RegularExpressionIdentity> RegularExpressions
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of separation profiles comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="SeparationProfileIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<SeparationProfileIdentity> SeparationProfiles
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of server variable comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="VariableIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "As per design")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<VariableIdentity> ServerVariables
        {
            // This holds identities for the comparison, while ServerVariablesCollection holds
            // Variable objects. The two are assigned and initialized separately, and filling one
            // does not fill the other.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of Server Variable List.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="Variable"/>.
        /// </value>
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<Variable> ServerVariablesCollection
        {
            // This collection carries Variable objects, not identities. It is kept apart from
            // ServerVariables and copied separately from the older summary.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of thread pool comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="ThreadPoolIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "As per design")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<ThreadPoolIdentity> ThreadPools
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of query comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="QueryInfo"/>.
        /// </value>
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<QueryInfo> Queries
        {
            // Items here are QueryInfo objects rather than an identity type like most members.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of package identities.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection{T}"/> of <see cref="SpaPackageIdentity"/>.
        /// </value>
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<SpaPackageIdentity> Packages
        {
            // Lists the package identities in the comparison. It starts empty and is copied from
            // the older summary's Packages.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the left spa package summary.
        /// </summary>
        /// <value>
        /// The <see cref="SpaPackageSummary"/> object.
        /// </value>
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public SpaPackageSummary LeftPackageSummary
        {
            // Set to a new empty summary by Initialize and copied as-is from the older summary by
            // the other constructor.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the right spa package summary.
        /// </summary>
        /// <value>
        /// The <see cref="SpaPackageSummary"/> object.
        /// </value>
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public SpaPackageSummary RightPackageSummary
        {
            // Set to a new empty summary by Initialize but always null on instances built from the
            // older summary. Check for null before reading it.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the form import options to be used in current process
        /// </summary>
        /// <value>
        /// The <see cref="FormImportOptions"/> object.
        /// </value>
        [MessageHeader]
        [DataMember(IsRequired = false)]
        [XmlIgnore]
        public FormImportOptions FormImportOptions
        {
            // XmlIgnore leaves this member out of XmlSerializer output while it still travels as a
            // message header and data member. XmlSerializer runs the parameterless constructor, so
            // after an XML round trip this holds a new default FormImportOptions, not the value
            // that was sent.
            get;
            set;
        }


        /// <summary>
        /// Gets or sets the system export options to be used in current process
        /// </summary>
        /// <value>
        /// The <see cref="SystemExportOptions"/> object.
        /// </value>
        [MessageHeader]
        [DataMember(IsRequired = false)]
        [XmlIgnore]
        public SystemExportOptions SystemExportOptions
        {
            // As with FormImportOptions, XmlSerializer skips this member, so an XML round trip
            // yields the default SystemExportOptions created by the parameterless constructor, not
            // the sent value.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the spa package info xml.
        /// </summary>
        /// <value>
        /// The package info xml string.
        /// </value>
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public string PackageInfoXml
        {
            // Initialize never sets this string, so it is null on a new instance and after
            // deserializing a message that does not carry it. Unlike the collection members, code
            // reading it must allow null.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of capture control layout comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="CaptureControlLayoutIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<CaptureControlLayoutIdentity> CaptureControlLayouts
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of custom service group comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="CustomServiceGroupIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<CustomServiceGroupIdentity> CustomServiceGroups
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of custom service comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="CustomServiceIdentity"/>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<CustomServiceIdentity> CustomServices
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of import connection comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="ImportConnectionIdentity"/>.
        /// </value>
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<ImportConnectionIdentity> ImportConnections
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the list of import source summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="ImportSourceSummary"/>.
        /// </value>
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<ImportSourceSummary> ImportSources
        {
            // Items here are ImportSourceSummary objects rather than an identity type.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of OAuth server comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="OAuthServer"/>.
        /// </value>
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<OAuthServer> OAuthServers
        {
            // Items here are OAuthServer objects rather than an identity type.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of data model comparison summaries.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="DataModelIdentity"/>.
        /// </value>
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<DataModelIdentity> DataModels
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Currency Codes.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="CurrencyCode"/>.
        /// </value>
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<CurrencyCode> CurrencyCodes
        {
            // Items here are CurrencyCode objects rather than an identity type.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Quick Workflow Solutions.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="QuickAppIdentity"/>.
        /// </value>
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<QuickAppIdentity> QuickWorkflowSolutions
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Quick RPA Solutions.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="QuickAppIdentity"/>.
        /// </value>
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<QuickAppIdentity> QuickRPASolutions
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Quick Capture Solutions.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="CaptureSolutionIdentity"/>.
        /// </value>
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<CaptureSolutionIdentity> QuickCaptureSolutions
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Quick AI Agent Solutions.
        /// </summary>
        /// <value>
        /// The <see cref="PackageComparisonSummaryCollection"/> of <see cref="QuickAppIdentity"/>.
        /// </value>
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<QuickAppIdentity> QuickAIAgentSolutions
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of PackageItemAssociationComparison.
        /// </summary>
        /// <value>
        /// The <see cref="PackageItemAssociationCollection"/> of <see cref="PackageItemAssociationComparison"/>.
        /// </value>
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageItemAssociationCollection PackageItemAssociations
        {
            // Unlike the other members, this one is a PackageItemAssociationCollection and not a
            // generic PackageComparisonSummaryCollection.
            get;
            set;
        }

        /// <summary>
        /// Comparison summaries of AI agent provider identities. This member starts empty in
        /// Initialize and is copied from the older summary's AIAgentProviders.
        /// </summary>
        [MessageHeader]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<AIProviderIdentity> AIAgentProviders
        {
            get;
            set;
        }

        /// <summary>
        /// Initialize all PackageComparisonSummaryCollection to avoid null exception.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required as agreed with Arch team")]
        private void Initialize()
        {
            // This gives every collection member, both package summaries and both option objects a
            // fresh empty instance, so callers can add to or enumerate them without a null check.
            // Each assignment stands alone, so their order does not matter. It overwrites whatever
            // a member already held, which is why it is only called from the parameterless
            // constructor and from the hook that runs before deserialization reads any member.
            Alerts = new PackageComparisonSummaryCollection<AlertDefinitionIdentity>();
            Assets = new PackageComparisonSummaryCollection<AssetIdentity>();
            // MiscellaneousFiles uses the same element type as Assets but gets its own instance,
            // so an item added to one never shows up in the other.
            MiscellaneousFiles = new PackageComparisonSummaryCollection<AssetIdentity>();
            DotNetReferences = new PackageComparisonSummaryCollection<DotNetReferenceIdentity>();
            BusinessRules = new PackageComparisonSummaryCollection<BusinessRuleIdentity>();
            CaptureControlLayouts = new PackageComparisonSummaryCollection<CaptureControlLayoutIdentity>();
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
            ScanVrsProfiles = new PackageComparisonSummaryCollection<ScanVrsProfileIdentity>();
            Sites = new PackageComparisonSummaryCollection<SiteIdentity>();
            Skins = new PackageComparisonSummaryCollection<SkinIdentity>();
            Targets = new PackageComparisonSummaryCollection<TargetDefinitionIdentity>();
            Themes = new PackageComparisonSummaryCollection<ThemeIdentity>();
            WorkAllocationRules = new PackageComparisonSummaryCollection<WorkAllocationRuleIdentity>();
            WorkTypes = new PackageComparisonSummaryCollection<WorkQueueDefinitionIdentity>();
            SeparationProfiles = new PackageComparisonSummaryCollection<SeparationProfileIdentity>();
            // The identity list and the SessionVariable list for global variables each get their
            // own empty collection.
            GlobalVariables = new PackageComparisonSummaryCollection<SessionVariableIdentity>();
            GlobalVariablesCollection = new PackageComparisonSummaryCollection<SessionVariable>();
            RegularExpressions = new PackageComparisonSummaryCollection<RegularExpressionIdentity>();
            // The identity list and the Variable list for server variables each get their own
            // empty collection.
            ServerVariables = new PackageComparisonSummaryCollection<VariableIdentity>();
            ServerVariablesCollection = new PackageComparisonSummaryCollection<Variable>();
            ThreadPools = new PackageComparisonSummaryCollection<ThreadPoolIdentity>();
            Lookups = new PackageComparisonSummaryCollection<LookupIdentity>();
            Queries = new PackageComparisonSummaryCollection<QueryInfo>();
            // Both summaries start as empty objects on this path, while the constructor that takes
            // the older summary leaves the right one null.
            RightPackageSummary = new SpaPackageSummary();
            LeftPackageSummary = new SpaPackageSummary();
            // Both option objects start as default instances, so import and export code can read
            // their settings without a null check on a newly built summary.
            FormImportOptions = new FormImportOptions();
            SystemExportOptions = new SystemExportOptions();
            Packages = new PackageComparisonSummaryCollection<SpaPackageIdentity>();
            // This is the member that the older format names DocumentConversionProfiles.
            DocConversionProfiles = new PackageComparisonSummaryCollection<DocumentConversionProfileIdentity>();
            CustomServiceGroups = new PackageComparisonSummaryCollection<CustomServiceGroupIdentity>();
            CustomServices = new PackageComparisonSummaryCollection<CustomServiceIdentity>();
            ImportConnections = new PackageComparisonSummaryCollection<ImportConnectionIdentity>();
            ImportSources = new PackageComparisonSummaryCollection<ImportSourceSummary>();
            OAuthServers = new PackageComparisonSummaryCollection<OAuthServer>();
            DataModels = new PackageComparisonSummaryCollection<DataModelIdentity>();
            CurrencyCodes = new PackageComparisonSummaryCollection<CurrencyCode>();
            // QuickWorkflowSolutions, QuickRPASolutions and QuickAIAgentSolutions all hold
            // QuickAppIdentity. Only the member an item sits in tells these kinds apart, so an
            // item must be added to the member for its kind.
            QuickWorkflowSolutions = new PackageComparisonSummaryCollection<QuickAppIdentity>();
            QuickRPASolutions = new PackageComparisonSummaryCollection<QuickAppIdentity>();
            // Quick capture solutions use CaptureSolutionIdentity, unlike the other quick solution
            // members, which use QuickAppIdentity.
            QuickCaptureSolutions = new PackageComparisonSummaryCollection<CaptureSolutionIdentity>();
            // PackageItemAssociations uses its own collection type rather than
            // PackageComparisonSummaryCollection, but like the others it starts empty.
            PackageItemAssociations = new PackageItemAssociationCollection(); ;
            QuickAIAgentSolutions = new PackageComparisonSummaryCollection<QuickAppIdentity>();
            // This is the last member set here. Any member added to the class needs a line in this
            // method, or it is null on new and deserialized instances.
            AIAgentProviders = new PackageComparisonSummaryCollection<AIProviderIdentity>();
        }

        /// <summary>
        /// Called when deserializing.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // A serializer that recreates this object without running a constructor would leave
            // every member null. This hook runs before any member is read, so each collection and
            // summary starts empty. Members present in the stream then replace those defaults, and
            // members absent from it keep them. Without this call, code that reads, say, Processes
            // after a message that leaves it out would get null instead of an empty collection.
            Initialize();
        }
    }
}
