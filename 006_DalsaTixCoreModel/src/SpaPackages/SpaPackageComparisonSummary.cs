/*
 * Carries a package comparison summary as one data-contract object, with one collection per kind
 * of package item plus left and right package summaries, deployment data, import and export
 * options and device flags. An instance is built by one of three paths: the parameterless
 * constructor and the deserialization hook both run Initialize, which gives most members a fresh
 * empty collection or default object, while the second constructor takes each value from a
 * SpaPackageComparisonSummaryResponse as it stands. Because Initialize runs before the serializer
 * reads incoming members, a member missing from a payload keeps its empty value rather than ending
 * up null. Defining CODE_ANALYSIS keeps the SuppressMessage attributes below in the compiled
 * metadata, since that attribute is conditional on this symbol.
 */
#define CODE_ANALYSIS

using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.CurrencyCodes;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.Devices;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Model.Integration.GenerativeAI;

namespace DalsaTix.Core.Model.SpaPackages
{
    /// <summary>
    /// Represent the serializable mode of SpaPackageComparisonSummaryResponse.
    /// NOTE: Careful not to break serialization
    /// </summary>
    [DataContract]
    public class SpaPackageComparisonSummary
    {
        #region Constructors
        /// <summary>Overloaded constructor</summary>
        public SpaPackageComparisonSummary()
        {
            // Every collection member starts out empty rather than null here; Deployment and
            // PackageInfoXml are the members Initialize never touches, so they stay null until a
            // caller sets them.
            Initialize();
        }
        /// <summary>Overloaded constructor</summary>
        public SpaPackageComparisonSummary(SpaPackageComparisonSummaryResponse spaPackageComparisonSummaryResponse)
        {
            // The argument is checked before any property of it is read, and the name passed must
            // match the parameter's own name if it is renamed. Initialize is not called in this
            // constructor, so each member gets exactly what the response holds, null included.
            // Deployment, WebServices, PackageInfoXml and QuickApp are not taken from the
            // response, so on this path they keep their default of null.
            ArgumentValidator.ValidateForNotNull("spaPackageComparisonSummaryResponse", spaPackageComparisonSummaryResponse);
            Alerts = spaPackageComparisonSummaryResponse.Alerts;
            Assets = spaPackageComparisonSummaryResponse.Assets;
            BusinessRules = spaPackageComparisonSummaryResponse.BusinessRules;
            Categories = spaPackageComparisonSummaryResponse.Categories;
            ChecklistItems = spaPackageComparisonSummaryResponse.ChecklistItems;
            Checklists = spaPackageComparisonSummaryResponse.Checklists;
            ClassificationGroups = spaPackageComparisonSummaryResponse.ClassificationGroups;
            DotNetReferences = spaPackageComparisonSummaryResponse.DotNetReferences;
            Entities = spaPackageComparisonSummaryResponse.Entities;
            Events = spaPackageComparisonSummaryResponse.Events;
            ExtractionGroups = spaPackageComparisonSummaryResponse.ExtractionGroups;
            Folders = spaPackageComparisonSummaryResponse.Folders;
            Formatters = spaPackageComparisonSummaryResponse.Formatters;
            Forms = spaPackageComparisonSummaryResponse.Forms;
            FormTemplates = spaPackageComparisonSummaryResponse.FormTemplates;
            GlobalVariables = spaPackageComparisonSummaryResponse.GlobalVariables;
            GlobalVariablesCollection = spaPackageComparisonSummaryResponse.GlobalVariablesCollection;
            JobSchedules = spaPackageComparisonSummaryResponse.JobSchedules;
            // The left summary is carried over unchanged; only the right-hand one is cleared a few
            // lines below.
            LeftPackageSummary = spaPackageComparisonSummaryResponse.LeftPackageSummary;
            Lookups = spaPackageComparisonSummaryResponse.Lookups;
            Navigations = spaPackageComparisonSummaryResponse.Navigations;
            PdfGenerationProfiles = spaPackageComparisonSummaryResponse.PdfGenerationProfiles;
            Personas = spaPackageComparisonSummaryResponse.Personas;
            Processes = spaPackageComparisonSummaryResponse.Processes;
            Queries = spaPackageComparisonSummaryResponse.Queries;
            RegularExpressions = spaPackageComparisonSummaryResponse.RegularExpressions;
            Resources = spaPackageComparisonSummaryResponse.Resources;
            RightPackageSummary = null; // Don't copy response.RightPackageSummary as this is to be used in Client side and Client will not have the Right Package extracted
            CaptureControlLayouts = spaPackageComparisonSummaryResponse.CaptureControlLayouts;
            ScanVrsProfiles = spaPackageComparisonSummaryResponse.ScanVrsProfiles;
            SeparationProfiles = spaPackageComparisonSummaryResponse.SeparationProfiles;
            BarcodePatchcodeProfiles = spaPackageComparisonSummaryResponse.BarcodePatchcodeProfiles;
            ServerVariables = spaPackageComparisonSummaryResponse.ServerVariables;
            ServerVariablesCollection = spaPackageComparisonSummaryResponse.ServerVariablesCollection;
            Sites = spaPackageComparisonSummaryResponse.Sites;
            Skins = spaPackageComparisonSummaryResponse.Skins;
            Targets = spaPackageComparisonSummaryResponse.Targets;
            Themes = spaPackageComparisonSummaryResponse.Themes;
            ThreadPools = spaPackageComparisonSummaryResponse.ThreadPools;
            WorkAllocationRules = spaPackageComparisonSummaryResponse.WorkAllocationRules;
            WorkTypes = spaPackageComparisonSummaryResponse.WorkTypes;
            FormImportOptions = spaPackageComparisonSummaryResponse.FormImportOptions;
            MiscellaneousFiles = spaPackageComparisonSummaryResponse.MiscellaneousFiles;
            SystemExportOptions = spaPackageComparisonSummaryResponse.SystemExportOptions;
            Packages = spaPackageComparisonSummaryResponse.Packages;
            DeviceOverridableSettings = spaPackageComparisonSummaryResponse.DeviceOverridableSettings;
            // The two device flags are plain bool values taken straight from the response, so
            // whatever the response reports is what the client sees.
            ContainsDevices = spaPackageComparisonSummaryResponse.ContainsDevices;
            ContainsDeviceProfiles = spaPackageComparisonSummaryResponse.ContainsDeviceProfiles;
            ExportConnectorDeploymentProperties = spaPackageComparisonSummaryResponse.ExportConnectorDeploymentProperties;
            DocumentConversionProfiles = spaPackageComparisonSummaryResponse.DocumentConversionProfiles;
            CustomServices = spaPackageComparisonSummaryResponse.CustomServices;
            CustomServiceGroups = spaPackageComparisonSummaryResponse.CustomServiceGroups;
            // CaptureSolution is a single object, not a collection, and is taken over as-is, so a
            // null in the response stays null here.
            CaptureSolution = spaPackageComparisonSummaryResponse.CaptureSolution;
            FieldValidators = spaPackageComparisonSummaryResponse.FieldValidators;
            ImportConnections = spaPackageComparisonSummaryResponse.ImportConnections;
            ImportSources = spaPackageComparisonSummaryResponse.ImportSources;
            OAuthServers = spaPackageComparisonSummaryResponse.OAuthServers;
            DataModels = spaPackageComparisonSummaryResponse.DataModels;
            CurrencyCodes = spaPackageComparisonSummaryResponse.CurrencyCodes;
            // Item associations use their own collection type rather than
            // PackageComparisonSummaryCollection, so code that walks all comparison collections
            // generically will not pick this member up.
            PackageItemAssociations = spaPackageComparisonSummaryResponse.PackageItemAssociations;
            QuickWorkflowSolutions = spaPackageComparisonSummaryResponse.QuickWorkflowSolutions;
            QuickRPASolutions = spaPackageComparisonSummaryResponse.QuickRPASolutions;
            QuickAIAgentSolutions = spaPackageComparisonSummaryResponse.QuickAIAgentSolutions;
            AIAgentProviders = spaPackageComparisonSummaryResponse.AIAgentProviders;
            QuickCaptureSolutions = spaPackageComparisonSummaryResponse.QuickCaptureSolutions;
        }
        #endregion Constructors

        #region Serialized Properties

        /// <summary>
        /// Gets or Sets the Processes
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<ProcessIdentity> Processes
        {
            // No DataMember here sets Name or Order, so DataContractSerializer uses each property
            // name as the element name and writes members in alphabetical order. Renaming a
            // property therefore changes the wire format, while moving a declaration within the
            // class does not.
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the WorkAllocationRules
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<WorkAllocationRuleIdentity> WorkAllocationRules
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Skins
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<SkinIdentity> Skins
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the BusinessRules
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<BusinessRuleIdentity> BusinessRules
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the CustomServices
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<CustomServiceIdentity> CustomServices
        {
            // IsRequired = false is already the DataMember default, so a payload without this
            // element still deserializes and the member keeps the empty collection that
            // OnDeserializing set up.
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the CustomServiceGroups
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(IsRequired = false)]
        public PackageComparisonSummaryCollection<CustomServiceGroupIdentity> CustomServiceGroups
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Assets
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<AssetIdentity> Assets
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Miscellaneous Files
        /// </summary>
        [DataMember]
        public PackageComparisonSummaryCollection<AssetIdentity> MiscellaneousFiles
        {
            // Holds AssetIdentity items like Assets but is a separate list. An identity can appear
            // in either one, and both are initialized and copied independently. It has no
            // SuppressMessage attribute, which has no effect on serialization.
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the DotNetReferences
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<DotNetReferenceIdentity> DotNetReferences
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Forms
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<FormIdentity> Forms
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the FormTemplates
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<FormTemplateIdentity> FormTemplates
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Navigation Menus
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<NavigationMenuIdentity> Navigations
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Sites
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<SiteIdentity> Sites
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Themes
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<ThemeIdentity> Themes
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Lookups
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<LookupIdentity> Lookups
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Resources
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<ResourceIdentity> Resources
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Entities
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<SPPEntityDefinitionIdentity> Entities
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the WorkTypes
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<WorkQueueDefinitionIdentity> WorkTypes
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Checklists
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<ChecklistTemplateIdentity> Checklists
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Folders
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<FolderTypeIdentity> Folders
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the ExtractionGroups
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<DocumentGroupIdentity> ExtractionGroups
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ClassificationGroups
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<ClassificationGroupIdentity> ClassificationGroups
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Formatters
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<FormatterIdentity> Formatters
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Field Validators
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<ValidatorIdentity> FieldValidators
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Checklist Items
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<ChecklistItemIdentity> ChecklistItems
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Events
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<EventDefinitionIdentity> Events
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Targets
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<TargetDefinitionIdentity> Targets
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Alerts
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<AlertDefinitionIdentity> Alerts
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Categories
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<CategoryIdentity> Categories
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the scan settings
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<ScanVrsProfileIdentity> ScanVrsProfiles
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the PdfGenerationProfiles
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<PdfGenerationProfileIdentity> PdfGenerationProfiles
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the document conversion profiles
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<DocumentConversionProfileIdentity> DocumentConversionProfiles
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the JobSchedules
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<JobScheduleIdentity> JobSchedules
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets GlobalVariables
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "As per design")]
        [DataMember]
        public PackageComparisonSummaryCollection<SessionVariableIdentity> GlobalVariables
        {
            // Carries the identities of the global variables, while GlobalVariablesCollection
            // carries full SessionVariable objects. Both are initialized and copied independently,
            // so the code here does not keep them in step with each other.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the GlobalVariables of type SessionVariable
        /// </summary>
        [DataMember]
        public PackageComparisonSummaryCollection<SessionVariable> GlobalVariablesCollection
        {
            // The element type is SessionVariable itself rather than an identity, so each entry
            // serializes the whole variable instead of just its key.
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Personas
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<PersonaIdentity> Personas
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the RegularExpression
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "As per design")]
        [DataMember]
        public PackageComparisonSummaryCollection<RegularExpressionIdentity> RegularExpressions
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the captureControlLayouts
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<CaptureControlLayoutIdentity> CaptureControlLayouts
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the SeparationProfiles
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember]
        public PackageComparisonSummaryCollection<SeparationProfileIdentity> SeparationProfiles
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the BarcodePatchcodeProfiles
        /// </summary>
        [DataMember]
        public PackageComparisonSummaryCollection<BarcodePatchcodeProfileIdentity> BarcodePatchcodeProfiles
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Server Variables
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "As per design")]
        [DataMember]
        public PackageComparisonSummaryCollection<VariableIdentity> ServerVariables
        {
            // Same split as the global variables: VariableIdentity entries here, full Variable
            // objects in ServerVariablesCollection, each filled and copied on its own.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ServerVariables of type Variable
        /// </summary>
        [DataMember]
        public PackageComparisonSummaryCollection<Variable> ServerVariablesCollection
        {
            // Full Variable objects; both constructors handle this member separately from
            // ServerVariables.
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the ThreadPools
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "As per design")]
        [DataMember]
        public PackageComparisonSummaryCollection<ThreadPoolIdentity> ThreadPools
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Queries
        /// </summary>
        [DataMember]
        public PackageComparisonSummaryCollection<QueryInfo> Queries
        {
            // The element type is QueryInfo rather than an identity type, so query entries carry
            // whatever QueryInfo holds.
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Packages
        /// </summary>
        [DataMember]
        public PackageComparisonSummaryCollection<SpaPackageIdentity> Packages
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Deployment
        /// </summary>
        [DataMember]
        public PackageDeployment Deployment
        {
            // Neither Initialize nor the response constructor assigns Deployment, so it is null on
            // every construction path shown. It becomes non-null only when a caller sets it or
            // when a payload contains it during deserialization.
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the WebServices
        /// </summary>
        [DataMember]
        public PackageComparisonSummaryCollection<WebService> WebServices
        {
            // Initialize creates an empty collection here, but the response constructor does not
            // copy it. An instance built from a response therefore has null WebServices, while a
            // default-constructed or deserialized one has an empty collection.
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the DeviceOverridableSettings
        /// </summary>
        [DataMember]
        public PackageComparisonSummaryCollection<DeviceOverridableSettings> DeviceOverridableSettings
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets ContainsDevices
        /// </summary>
        [DataMember]
        public bool ContainsDevices
        {
            // A bool member, so it is false unless set. Initialize also resets it to false
            // explicitly before deserialization.
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets ContainsDeviceProfiles
        /// </summary>
        [DataMember]
        public bool ContainsDeviceProfiles
        {
            // Follows the same rules as ContainsDevices: false by default and reset by Initialize,
            // and copied by value from the response.
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets ExportConnectorDeploymentProperties
        /// </summary>
        [DataMember]
        public PackageComparisonSummaryCollection<ConnectorDeploymentProperty> ExportConnectorDeploymentProperties
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the LeftPackageSummary
        /// </summary>
        [DataMember]
        public SpaPackageSummary LeftPackageSummary
        {
            // The parameterless constructor gives an empty SpaPackageSummary here, and the
            // response constructor gives whatever the response holds.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the RightPackageSummary
        /// </summary>
        [DataMember]
        public SpaPackageSummary RightPackageSummary
        {
            // The value depends on how the instance was built: an empty SpaPackageSummary after
            // the parameterless constructor or deserialization without this element, and null
            // after the response constructor. Code reading it must handle both cases.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Import options for Form Import
        /// </summary>
        [DataMember]
        [XmlIgnore]
        public FormImportOptions FormImportOptions
        {
            // XmlIgnore drops this member for XmlSerializer only, and DataContractSerializer still
            // writes it because of DataMember. After an XmlSerializer round trip the receiver
            // holds the fresh FormImportOptions that the parameterless constructor created through
            // Initialize, not the sender's value.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Export options for system export
        /// </summary>
        [DataMember]
        [XmlIgnore]
        public SystemExportOptions SystemExportOptions
        {
            // Same serializer split as FormImportOptions: kept by DataContractSerializer, skipped
            // by XmlSerializer. After XML deserialization it is the new SystemExportOptions from
            // Initialize.
            get;
            set;
        }
        /// <summary>
        /// gets or sets the package info XML
        /// </summary>
        [DataMember]
        public string PackageInfoXml
        {
            // A plain string that no construction path shown assigns, so it is null unless a
            // caller or an incoming payload sets it.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets the Capture Solution
        /// </summary>
        [DataMember]        
        public CaptureSolution CaptureSolution
        {
            // Initialize gives a new CaptureSolution object, while the response constructor passes
            // through the response's value, which may be null.
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Import Connections
        /// </summary>
        [DataMember]
        public PackageComparisonSummaryCollection<ImportConnectionIdentity> ImportConnections
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Import Sources
        /// </summary>
        [DataMember]
        public PackageComparisonSummaryCollection<ImportSourceSummary> ImportSources
        {
            // The element type is ImportSourceSummary rather than an identity, unlike
            // ImportConnections above.
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the OAuthServers
        /// </summary>
        [DataMember]
        public PackageComparisonSummaryCollection<OAuthServer.OAuthServer> OAuthServers
        {
            // The type is written as OAuthServer.OAuthServer because, inside this namespace, the
            // bare name OAuthServer first resolves to the sibling namespace
            // DalsaTix.Core.Model.OAuthServer. The qualified form picks the type of the same name
            // declared in it.
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the DataModels
        /// </summary>
        [DataMember]
        public PackageComparisonSummaryCollection<DataModelIdentity> DataModels
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the CurrencyCodes
        /// </summary>
        [DataMember]
        public PackageComparisonSummaryCollection<CurrencyCode> CurrencyCodes
        {
            // CurrencyCode items are full objects rather than identities, and both constructors
            // handle them like the other collections.
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the QuickWorkflowSolutions
        /// </summary>
        [DataMember]
        public PackageComparisonSummaryCollection<QuickAppIdentity> QuickWorkflowSolutions
        {
            // QuickWorkflowSolutions, QuickRPASolutions and QuickAIAgentSolutions all hold
            // QuickAppIdentity entries but are separate lists, each initialized and copied on its
            // own.
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the QuickRPASolutions
        /// </summary>
        [DataMember]
        public PackageComparisonSummaryCollection<QuickAppIdentity> QuickRPASolutions
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the QuickAIAgentSolutions
        /// </summary>
        [DataMember]
        public PackageComparisonSummaryCollection<QuickAppIdentity> QuickAIAgentSolutions
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the AIAgentProviders
        /// </summary>
        [DataMember]
        public PackageComparisonSummaryCollection<AIProviderIdentity> AIAgentProviders
        {
            // Holds AIProviderIdentity items; it is initialized and copied like the other
            // collections.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Quick Capture Solution
        /// </summary>
        [DataMember]
        public PackageComparisonSummaryCollection<CaptureSolutionIdentity> QuickCaptureSolutions
        {
            // Holds CaptureSolutionIdentity entries, which is distinct from the single
            // CaptureSolution object above.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the QuickApp
        /// </summary>
        [DataMember]
        public QuickAppIdentity QuickApp
        {
            // A single identity rather than a collection. Initialize creates a new
            // QuickAppIdentity here, but the response constructor does not assign it, so it is
            // null on that path.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Package Item Associations
        /// </summary>
        [DataMember]
        public PackageItemAssociationCollection PackageItemAssociations
        {
            // Uses PackageItemAssociationCollection, which Initialize creates empty and the
            // response constructor takes from the response.
            get;
            set;
        }
        #endregion Serialized Properties

        #region Private Methods

        /// <summary>
        /// The CA1506 suppression covers the many model types this method instantiates. Initialize
        /// replaces each member it assigns with a new, empty instance and discards any previous
        /// contents, so calling it on a populated object clears it. It is private and is called
        /// only from the parameterless constructor and from OnDeserializing.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required as agreed with Arch team")]
        private void Initialize()
        {
            // The assignments are independent of one another, so their order does not matter. A
            // new collection member added to the class also needs a line here, or it will be null
            // after deserializing a payload that lacks it, and a line in the response constructor
            // if it should be carried over from a response.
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
            SeparationProfiles = new PackageComparisonSummaryCollection<SeparationProfileIdentity>();
            BarcodePatchcodeProfiles = new PackageComparisonSummaryCollection<BarcodePatchcodeProfileIdentity>();
            GlobalVariables = new PackageComparisonSummaryCollection<SessionVariableIdentity>();
            // The full-object variable collection is created alongside its identity counterpart,
            // so both start empty together.
            GlobalVariablesCollection = new PackageComparisonSummaryCollection<SessionVariable>();
            RegularExpressions = new PackageComparisonSummaryCollection<RegularExpressionIdentity>();
            ServerVariables = new PackageComparisonSummaryCollection<VariableIdentity>();
            ServerVariablesCollection = new PackageComparisonSummaryCollection<Variable>();
            ThreadPools = new PackageComparisonSummaryCollection<ThreadPoolIdentity>();
            Lookups = new PackageComparisonSummaryCollection<LookupIdentity>();
            Queries = new PackageComparisonSummaryCollection<QueryInfo>();
            // Both package summaries start as empty objects. The response constructor never calls
            // Initialize and sets the right-hand one to null instead.
            RightPackageSummary = new SpaPackageSummary();
            LeftPackageSummary = new SpaPackageSummary();
            FormImportOptions = new FormImportOptions();
            SystemExportOptions = new SystemExportOptions();
            Packages = new PackageComparisonSummaryCollection<SpaPackageIdentity>();
            WebServices = new PackageComparisonSummaryCollection<WebService>();
            DeviceOverridableSettings = new PackageComparisonSummaryCollection<DeviceOverridableSettings>();
            // The bool flags are false on every path; these lines make the reset sit alongside the
            // collection resets.
            ContainsDevices = false;
            ContainsDeviceProfiles = false;
            ExportConnectorDeploymentProperties = new PackageComparisonSummaryCollection<ConnectorDeploymentProperty>();
            DocumentConversionProfiles = new PackageComparisonSummaryCollection<DocumentConversionProfileIdentity>();
            CustomServices = new PackageComparisonSummaryCollection<CustomServiceIdentity>();
            CustomServiceGroups = new PackageComparisonSummaryCollection<CustomServiceGroupIdentity>();
            // These are single default objects rather than collections, so after Initialize they
            // hold whatever a new CaptureSolution or QuickAppIdentity defaults to.
            CaptureSolution = new CaptureSolution();
            QuickApp = new QuickAppIdentity();
            ImportConnections = new PackageComparisonSummaryCollection<ImportConnectionIdentity>();
            ImportSources = new PackageComparisonSummaryCollection<ImportSourceSummary>();
            OAuthServers = new PackageComparisonSummaryCollection<OAuthServer.OAuthServer>();
            DataModels = new PackageComparisonSummaryCollection<DataModelIdentity>();
            CurrencyCodes = new PackageComparisonSummaryCollection<CurrencyCode>();
            // The association collection has its own type, so it is created here with its own
            // constructor rather than as a PackageComparisonSummaryCollection.
            PackageItemAssociations = new PackageItemAssociationCollection();
            QuickWorkflowSolutions = new PackageComparisonSummaryCollection<QuickAppIdentity>();
            QuickRPASolutions = new PackageComparisonSummaryCollection<QuickAppIdentity>();
            QuickAIAgentSolutions = new PackageComparisonSummaryCollection<QuickAppIdentity>();
            AIAgentProviders = new PackageComparisonSummaryCollection<AIProviderIdentity>();
            QuickCaptureSolutions = new PackageComparisonSummaryCollection<CaptureSolutionIdentity>();
        }

        /// <summary>
        /// DataContractSerializer creates the instance without running any constructor, so without
        /// this hook every member missing from the payload would be null. The callback runs before
        /// members are read: elements present in the payload overwrite the empty defaults, and
        /// absent ones keep them. For example, a payload with no QuickCaptureSolutions element
        /// yields an empty collection on the receiver.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Deployment and PackageInfoXml are not reset by Initialize, so they stay null
            // whenever the payload omits them.
            Initialize();
        }

        #endregion Private Methods
    }
}
