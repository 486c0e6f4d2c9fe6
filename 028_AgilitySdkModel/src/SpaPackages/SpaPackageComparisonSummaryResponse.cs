/*
 * Carries the result of comparing two SPA packages and converts it between the SDK data contract
 * and the core model. It holds per-kind comparison collections, left and right package summaries,
 * option objects, a deployment, single capture-solution and quick-app entries, and two device
 * flags, all serialized under explicit data contract names and a fixed member order. The
 * constructor sets most public collections to empty instances and creates a private internal
 * collection for each kind, typed with both the SDK item type and the core item type.
 * ConvertToCoreModel loads each public collection into its internal partner and appends that
 * partner's core items to a new core response. ConvertFromCoreModel does the reverse: it loads
 * each partner from the core lists and replaces the public property with the partner's SDK
 * collection. The internal collections are the state shared by both directions, and only the
 * constructor creates them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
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
using Agility.Sdk.Model.CurrencyCodes;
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
using Agility.Sdk.Model.QuickApps;
using Agility.Sdk.Model.References.DotNet;
using Agility.Sdk.Model.References.WebServices;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Skins;
using Agility.Sdk.Model.Variables;
using Agility.Sdk.Model.WorkAllocation;
using Agility.Sdk.Model.WorkQueueDefinitions;

namespace Agility.Sdk.Model.SpaPackages
{
    /// <summary>
    /// SPA Package Comparison Summary Response 
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required as agreed with Arch team")]
    [DataContract(Name = "SpaPackageComparisonSummaryResponse", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [KnownType(typeof(SpaPackageComparisonSummary))]
    public class SpaPackageComparisonSummaryResponse : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummaryResponse>
    {
        #region Constructors

        /// <summary>
        /// SpaPackageComparisonSummaryResponse Parameterless Constructor
        /// </summary>
        public SpaPackageComparisonSummaryResponse()
        {
            // Sets most public collection properties to empty collections and gives
            // CaptureSolution and QuickApp fresh objects, so callers can add items to them right
            // away. LeftPackageSummary, RightPackageSummary, FormImportOptions,
            // SystemExportOptions, Deployment and ExtensionData are not set here and start out
            // null.
            InitializePublicFields();
            // Creates the internal staging collections that both conversion methods read and
            // write. They are assigned nowhere else in the class, and neither conversion method
            // checks them for null before using them. The two initializer calls set separate
            // groups of members, so their order does not matter.
            InitializePrivateFields();
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Property Changed Event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// Processes property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Processes", Order = 1, IsRequired = false)]
        public PackageComparisonSummaryCollection<ProcessIdentity> Processes { get; set; }

        /// <summary>
        /// WorkAllocationRules property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "WorkAllocationRules", Order = 2, IsRequired = false)]
        public PackageComparisonSummaryCollection<WorkAllocationRuleIdentity> WorkAllocationRules { get; set; }

        /// <summary>
        /// Skins property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Skins", Order = 3, IsRequired = false)]
        public PackageComparisonSummaryCollection<SkinIdentity> Skins { get; set; }

        /// <summary>
        /// BusinessRules property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "BusinessRules", Order = 4, IsRequired = false)]
        public PackageComparisonSummaryCollection<BusinessRuleIdentity> BusinessRules { get; set; }

        /// <summary>
        /// Assets property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Assets", Order = 5, IsRequired = false)]
        public PackageComparisonSummaryCollection<AssetIdentity> Assets { get; set; }

        /// <summary>
        /// Forms property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Forms", Order = 6, IsRequired = false)]
        public PackageComparisonSummaryCollection<FormIdentity> Forms { get; set; }

        /// <summary>
        /// Navigations property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Navigations", Order = 7, IsRequired = false)]
        public PackageComparisonSummaryCollection<NavigationMenuIdentity> Navigations { get; set; }

        /// <summary>
        /// Sites property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Sites", Order = 8, IsRequired = false)]
        public PackageComparisonSummaryCollection<SiteIdentity> Sites { get; set; }

        /// <summary>
        /// Themes property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Themes", Order = 9, IsRequired = false)]
        public PackageComparisonSummaryCollection<ThemeIdentity> Themes { get; set; }

        /// <summary>
        /// Lookups Serialized Collection property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Lookups", Order = 10, IsRequired = false)]
        public PackageComparisonSummaryCollection<LookupIdentity> Lookups { get; set; }

        /// <summary>
        /// Resources property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Resources", Order = 11, IsRequired = false)]
        public PackageComparisonSummaryCollection<ResourceIdentity> Resources { get; set; }

        /// <summary>
        /// Entities property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Entities", Order = 12, IsRequired = false)]
        public PackageComparisonSummaryCollection<EntityDefinitionIdentity> Entities { get; set; }

        /// <summary>
        /// WorkTypes property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "WorkTypes", Order = 13, IsRequired = false)]
        public PackageComparisonSummaryCollection<WorkQueueDefinitionIdentity> WorkTypes { get; set; }

        /// <summary>
        /// Checklists property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Checklists", Order = 14, IsRequired = false)]
        public PackageComparisonSummaryCollection<ChecklistTemplateIdentity> Checklists { get; set; }

        /// <summary>
        /// Folders property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Folders", Order = 15, IsRequired = false)]
        public PackageComparisonSummaryCollection<FolderTypeIdentity> Folders { get; set; }

        /// <summary>
        /// ExtractionGroups property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "ExtractionGroups", Order = 16, IsRequired = false)]
        public PackageComparisonSummaryCollection<DocumentGroupIdentity> ExtractionGroups { get; set; }

        /// <summary>
        /// ClassificationGroups property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "ClassificationGroups", Order = 17, IsRequired = false)]
        public PackageComparisonSummaryCollection<ClassificationGroupIdentity> ClassificationGroups { get; set; }

        /// <summary>
        /// Formatters property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Formatters", Order = 18, IsRequired = false)]
        public PackageComparisonSummaryCollection<FormatterIdentity> Formatters { get; set; }

        /// <summary>
        /// ChecklistItems property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "ChecklistItems", Order = 19, IsRequired = false)]
        public PackageComparisonSummaryCollection<ChecklistItemIdentity> ChecklistItems { get; set; }

        /// <summary>
        /// Events property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Events", Order = 20, IsRequired = false)]
        public PackageComparisonSummaryCollection<EventDefinitionIdentity> Events { get; set; }

        /// <summary>
        /// Targets property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Targets", Order = 21, IsRequired = false)]
        public PackageComparisonSummaryCollection<TargetDefinitionIdentity> Targets { get; set; }

        /// <summary>
        /// Alerts property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Alerts", Order = 22, IsRequired = false)]
        public PackageComparisonSummaryCollection<AlertDefinitionIdentity> Alerts { get; set; }

        /// <summary>
        /// Categories property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Categories", Order = 23, IsRequired = false)]
        public PackageComparisonSummaryCollection<CategoryIdentity> Categories { get; set; }

        /// <summary>
        /// ScanProfiles property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "ScanVrsProfiles", Order = 24, IsRequired = false)]
        public PackageComparisonSummaryCollection<ScanVrsProfileIdentity> ScanProfiles { get; set; }

        /// <summary>
        /// PdfGenerationProfiles property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "PdfGenerationProfiles", Order = 25, IsRequired = false)]
        public PackageComparisonSummaryCollection<PdfGenerationProfileIdentity> PdfGenerationProfiles { get; set; }

        /// <summary>
        /// JobSchedules property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "JobSchedules", Order = 26, IsRequired = false)]
        public PackageComparisonSummaryCollection<JobScheduleIdentity> JobSchedules { get; set; }

        /// <summary>
        /// GlobalVariables property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "As per design")]
        [DataMember(Name = "GlobalVariables", Order = 27, IsRequired = false)]
        public PackageComparisonSummaryCollection<SessionVariableIdentity> GlobalVariables { get; set; }

        /// <summary>
        /// Personas property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Personas", Order = 28, IsRequired = false)]
        public PackageComparisonSummaryCollection<PersonaIdentity> Personas { get; set; }

        /// <summary>
        /// RegularExpressions property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "As per design")]
        [DataMember(Name = "RegularExpressions", Order = 29, IsRequired = false)]
        public PackageComparisonSummaryCollection<RegularExpressionIdentity> RegularExpressions { get; set; }

        /// <summary>
        /// SeparationProfiles property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "SeparationProfiles", Order = 30, IsRequired = false)]
        public PackageComparisonSummaryCollection<SeparationProfileIdentity> SeparationProfiles { get; set; }

        /// <summary>
        /// ServerVariables property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "As per design")]
        [DataMember(Name = "ServerVariables", Order = 31, IsRequired = false)]
        public PackageComparisonSummaryCollection<VariableIdentity> ServerVariables { get; set; }

        /// <summary>
        /// ThreadPools property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "As per design")]
        [DataMember(Name = "ThreadPools", Order = 32, IsRequired = false)]
        public PackageComparisonSummaryCollection<ThreadPoolIdentity> ThreadPools { get; set; }

        /// <summary>
        /// LeftPackageSummary property
        /// </summary>
        [DataMember(Name = "LeftPackageSummary", Order = 33, IsRequired = false)]
        public SpaPackageSummary LeftPackageSummary { get; set; }

        /// <summary>
        /// RightPackageSummary property
        /// </summary>
        [DataMember(Name = "RightPackageSummary", Order = 34, IsRequired = false)]
        public SpaPackageSummary RightPackageSummary { get; set; }

        /// <summary>
        /// DotNetReferences property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "DotNetReferences", Order = 35, IsRequired = false)]
        public PackageComparisonSummaryCollection<DotNetReferenceIdentity> DotNetReferences { get; set; }

        /// <summary>
        /// Queries property
        /// </summary>
        [DataMember(Name = "Queries", Order = 36, IsRequired = false)]
        public PackageComparisonSummaryCollection<Queries.QueryInfo> Queries { get; set; }

        /// <summary>
        /// FormImportOptions Property
        /// </summary>
        [DataMember(Name = "FormImportOptions", Order = 37, IsRequired = false)]
        public FormImportOptions FormImportOptions { get; set; }

        /// <summary>
        /// GlobalVariablesCollection property
        /// </summary>
        [DataMember(Name = "GlobalVariablesCollection", Order = 38, IsRequired = false)]
        public PackageComparisonSummaryCollection<SessionVariable> GlobalVariablesCollection { get; set; }

        /// <summary>
        /// ServerVariablesCollection property
        /// </summary>
        [DataMember(Name = "ServerVariablesCollection", Order = 39, IsRequired = false)]
        public PackageComparisonSummaryCollection<Agility.Sdk.Model.Variables.Variable> ServerVariablesCollection { get; set; }

        /// <summary>
        /// MiscellaneousFiles Property
        /// </summary>
        [DataMember(Name = "MiscellaneousFiles", Order = 40, IsRequired = false)]
        public PackageComparisonSummaryCollection<AssetIdentity> MiscellaneousFiles { get; set; }

        /// <summary>
        /// SystemExportOptions
        /// </summary>
        [DataMember(Name = "SystemExportOptions", Order = 41, IsRequired = false)]
        public SystemExportOptions SystemExportOptions { get; set; }

        /// <summary>
        /// Packages Collection property
        /// </summary>
        [DataMember(Name = "Packages", Order = 42, IsRequired = false)]
        public PackageComparisonSummaryCollection<SpaPackageIdentity> Packages { get; set; }

        /// <summary>
        /// Deployment
        /// </summary>
        [DataMember(Name = "Deployment", Order = 43, IsRequired = false)]
        public PackageDeployment Deployment { get; set; }

        /// <summary>
        /// WebServices Collection property
        /// </summary>
        [DataMember(Name = "WebServices", Order = 44, IsRequired = false)]
        public PackageComparisonSummaryCollection<WebServiceReference> WebServices { get; set; }

        /// <summary>
        /// DeviceOverridableSettings Collection property
        /// </summary>
        [DataMember(Name = "DeviceOverridableSettings", Order = 45, IsRequired = false)]
        public PackageComparisonSummaryCollection<DeviceOverridableSettings> DeviceOverridableSettings { get; set; }

        /// <summary>
        /// ExportConnectorDeploymentPropertiesCollection property
        /// </summary>
        [DataMember(Name = "ExportConnectorDeploymentProperties", Order = 46, IsRequired = false)]
        public PackageComparisonSummaryCollection<ConnectorDeploymentProperty> ExportConnectorDeploymentProperties { get; set; }

        /// <summary>
        /// DocumentConversionProfiles property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "DocumentConversionProfiles", Order = 47, IsRequired = false)]
        public PackageComparisonSummaryCollection<DocumentConversionProfileIdentity> DocumentConversionProfiles { get; set; }

        /// <summary>
        /// FormTemplates property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "FormTemplates", Order = 48, IsRequired = false)]
        public PackageComparisonSummaryCollection<FormTemplateIdentity> FormTemplates { get; set; }

        /// <summary>
        /// ContainsDevices property will indicate true/false based on if the package includes device object
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "ContainsDevices", Order = 49, IsRequired = false)]
        public bool ContainsDevices { get; set; }

        /// <summary>
        /// ContainsDeviceProfiles property will indicate true/false based on if the package includes device object
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "ContainsDeviceProfiles", Order = 50, IsRequired = false)]
        public bool ContainsDeviceProfiles { get; set; }

        /// <summary>
        /// CaptureControlLayouts property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "CaptureControlLayouts", Order = 51, IsRequired = false)]
        public PackageComparisonSummaryCollection<CaptureControlLayoutIdentity> CaptureControlLayouts { get; set; }

        /// <summary>
        /// CustomServices property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "CustomServices", Order = 52, IsRequired = false)]
        public PackageComparisonSummaryCollection<CustomServiceIdentity> CustomServices { get; set; }

        /// <summary>
        /// CustomServiceGroups property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "CustomServiceGroups", Order = 53, IsRequired = false)]
        public PackageComparisonSummaryCollection<CustomServiceGroupIdentity> CustomServiceGroups { get; set; }

        /// <summary>
        /// FieldValidators property
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "FieldValidators", Order = 54, IsRequired = false)]
        public PackageComparisonSummaryCollection<ValidatorIdentity> FieldValidators { get; set; }

        /// <summary>
        /// CaptureSolution for CaptureSolution default destination source to pure source in COMPARE SUMMARY
        /// </summary>
        [DataMember(Name = "CaptureSolution", Order = 55, IsRequired = false)]
        public CaptureSolution CaptureSolution { get; set; }

        /// <summary>
        /// ImportConnections property
        /// </summary>
        [DataMember(Name = "ImportConnections", Order = 56, IsRequired = false)]
        public PackageComparisonSummaryCollection<ImportConnectionIdentity> ImportConnections { get; set; }

        /// <summary>
        /// ImportSources summary
        /// </summary>
        [DataMember(Name = "ImportSources", Order = 57, IsRequired = false)]
        public PackageComparisonSummaryCollection<ImportSourceSummary> ImportSources { get; set; }

        /// <summary>
        /// OAuthServers property
        /// </summary>
        [DataMember(Name = "OAuthServers", Order = 58, IsRequired = false)]
        public PackageComparisonSummaryCollection<OAuthServer.OAuthServer> OAuthServers { get; set; }

        /// <summary>
        /// DataModels property
        /// </summary>
        [DataMember(Name = "DataModels", Order = 59, IsRequired = false)]
        public PackageComparisonSummaryCollection<DataModelIdentity> DataModels { get; set; }

        /// <summary>
        ///  Gets and sets details about QuickApp object
        /// </summary>
        [DataMember(Name = "QuickApp", Order = 60, IsRequired = false)]
        public QuickAppIdentity QuickApp { get; set; }

        /// <summary>
        /// Gets the PackageItemAssociations collection, which contains typed 
        ///	collections of all API that this package references
        /// </summary>
        [DataMember(Name = "PackageItemAssociations", Order = 61, IsRequired = false)]
        public PackageItemAssociationCollection PackageItemAssociations { get; set; }

        /// <summary>
        /// CurrencyCodes property
        /// </summary>
        [DataMember(Name = "CurrencyCodes", Order = 62, IsRequired = false)]
        public PackageComparisonSummaryCollection<CurrencyCode> CurrencyCodes { get; set; }

        /// <summary>
        /// BarcodePatchcodeProfiles property
        /// </summary>
        [DataMember(Name = "BarcodePatchcodeProfiles", Order = 63, IsRequired = false)]
        public PackageComparisonSummaryCollection<Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity> BarcodePatchcodeProfiles { get; set; }

        /// <summary>
        /// QuickWorkflowSolutions property
        /// </summary>
        [DataMember(Name = "QuickWorkflowSolutions", Order = 64, IsRequired = false)]
        public PackageComparisonSummaryCollection<QuickAppIdentity> QuickWorkflowSolutions { get; set; }

        /// <summary>
        /// QuickRPASolutions property
        /// </summary>
        [DataMember(Name = "QuickRPASolutions", Order = 65, IsRequired = false)]
        public PackageComparisonSummaryCollection<QuickAppIdentity> QuickRPASolutions { get; set; }

        /// <summary>
        /// QuickCaptureSolutions property
        /// </summary>
        [DataMember(Name = "QuickCaptureSolutions", Order = 66, IsRequired = false)]
        public PackageComparisonSummaryCollection<CaptureSolutionIdentity> QuickCaptureSolutions { get; set; }
        
        /// <summary>
        /// QuickAIAgentSolutions property
        /// </summary>
        [DataMember(Name = "QuickAIAgentSolutions", Order = 67, IsRequired = false)]
        public PackageComparisonSummaryCollection<QuickAppIdentity> QuickAIAgentSolutions { get; set; }

        /// <summary>
        /// AIAgentProviders property
        /// </summary>
        [DataMember(Name = "AIAgentProviders", Order = 68, IsRequired = false)]
        public PackageComparisonSummaryCollection<AIProviderIdentity> AIAgentProviders { get; set; }

        /// <summary>
        /// See base class
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Private Properties

        /// <summary>
        /// Private backing field for Processes property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<ProcessIdentity, DalsaTix.Core.Model.Processes.ProcessIdentity> _Processes { get; set; }

        /// <summary>
        /// Private backing field for WorkAllocationRules property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<WorkAllocationRuleIdentity, DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentity> _WorkAllocationRules { get; set; }

        /// <summary>
        /// Private backing field for Skins property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<SkinIdentity, DalsaTix.Core.Model.Skins.SkinIdentity> _Skins { get; set; }

        /// <summary>
        /// Private backing field for BusinessRules property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<BusinessRuleIdentity, DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity> _BusinessRules { get; set; }

        /// <summary>
        /// Private backing field for CustomServices property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<CustomServiceIdentity, DalsaTix.Core.Model.Activities.CustomServiceIdentity> _CustomServices { get; set; }

        /// <summary>
        /// Private backing field for CustomServiceGroups property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<CustomServiceGroupIdentity, DalsaTix.Core.Model.Activities.CustomServiceGroupIdentity> _CustomServiceGroups { get; set; }

        /// <summary>
        /// Private backing field for Assets property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity> _Assets { get; set; }

        /// <summary>
        /// Private backing field for Miscellaneous Files property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity> _MiscellaneousFiles { get; set; }

        /// <summary>
        /// Private backing field for Packages property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<SpaPackageIdentity, DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity> _Packages { get; set; }

        /// <summary>
        /// Private backing field for DotNetReference property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<DotNetReferenceIdentity, DalsaTix.Core.Model.References.DotNet.DotNetReferenceIdentity> _DotNetReferences { get; set; }

        /// <summary>
        /// Private backing field for Forms property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<FormIdentity, DalsaTix.Core.Model.Forms.FormIdentity> _Forms { get; set; }

        /// <summary>
        /// Private backing field for FormTemplates property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<FormTemplateIdentity, DalsaTix.Core.Model.Forms.FormTemplateIdentity> _FormTemplates { get; set; }

        /// <summary>
        /// Private backing field for Navigations property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<NavigationMenuIdentity, DalsaTix.Core.Model.Navigation.NavigationMenuIdentity> _Navigations { get; set; }

        /// <summary>
        /// Private backing field for Sites property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<SiteIdentity, DalsaTix.Core.Model.Forms.SiteIdentity> _Sites { get; set; }

        /// <summary>
        /// Private backing field for Themes property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<ThemeIdentity, DalsaTix.Core.Model.Forms.ThemeIdentity> _Themes { get; set; }

        /// <summary>
        /// Private backing field for Lookups property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<LookupIdentity, DalsaTix.Core.Model.Lookups.LookupIdentity> _Lookups { get; set; }

        /// <summary>
        /// Private backing field for Resources property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<ResourceIdentity, DalsaTix.Core.Model.Resources.ResourceIdentity> _Resources { get; set; }

        /// <summary>
        /// Private backing field for Entities property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<EntityDefinitionIdentity, DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity> _Entities { get; set; }

        /// <summary>
        /// Private backing field for WorkTypes property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<WorkQueueDefinitionIdentity, DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity> _WorkTypes { get; set; }

        /// <summary>
        /// Private backing field for Checklists property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<ChecklistTemplateIdentity, DalsaTix.Core.Model.Checklists.ChecklistTemplateIdentity> _Checklists { get; set; }

        /// <summary>
        /// Private backing field for DataModels property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<DataModelIdentity, DalsaTix.Core.Model.Server.DataModelIdentity> _DataModels { get; set; }

        /// <summary>
        /// Private backing field for currency codes
        /// </summary>
        private InternalPackageComparisonSummaryCollection<CurrencyCode, DalsaTix.Core.Model.CurrencyCodes.CurrencyCode> _CurrencyCodes { get; set; }

        /// <summary>
        /// Private backing field for FolderTypes property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<FolderTypeIdentity, DalsaTix.Core.Model.Capture.FolderTypeIdentity> _FolderTypes { get; set; }

        /// <summary>
        /// Private backing field for ExtractionGroups property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<DocumentGroupIdentity, DalsaTix.Core.Model.Capture.DocumentGroupIdentity> _ExtractionGroups { get; set; }

        /// <summary>
        /// Private backing field for ClassificationGroups property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<ClassificationGroupIdentity, DalsaTix.Core.Model.Capture.ClassificationGroupIdentity> _ClassificationGroups { get; set; }

        /// <summary>
        /// Private backing field for Formatters property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<FormatterIdentity, DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity> _Formatters { get; set; }

        /// <summary>
        /// Private backing field for FieldValidators property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<ValidatorIdentity, DalsaTix.Core.Model.Capture.Validation.ValidatorIdentity> _FieldValidators { get; set; }

        /// <summary>
        /// Private backing field for ChecklistItems property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<ChecklistItemIdentity, DalsaTix.Core.Model.Checklists.ChecklistItemIdentity> _ChecklistItems { get; set; }

        /// <summary>
        /// Private backing field for Events property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<EventDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.EventDefinitionIdentity> _Events { get; set; }

        /// <summary>
        /// Private backing field for Targets property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<TargetDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.TargetDefinitionIdentity> _Targets { get; set; }

        /// <summary>
        /// Private backing field for Alerts property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<AlertDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.AlertDefinitionIdentity> _Alerts { get; set; }

        /// <summary>
        /// Private backing field for Categories property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<CategoryIdentity, DalsaTix.Core.Model.Categories.CategoryIdentity> _Categories { get; set; }

        /// <summary>
        /// Private backing field for ScanProfiles property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<ScanVrsProfileIdentity, DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentity> _ScanProfiles { get; set; }

        /// <summary>
        /// Private backing field for PdfGenerationProfiles property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<PdfGenerationProfileIdentity, DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileIdentity> _PdfGenerationProfiles { get; set; }

        /// <summary>
        /// Private backing field for DocumentConversionProfiles property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<DocumentConversionProfileIdentity, DalsaTix.Core.Model.Capture.Import.DocumentConversionProfileIdentity> _DocumentConversionProfiles { get; set; }

        /// <summary>
        /// Private backing field for JobSchedules property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<JobScheduleIdentity, DalsaTix.Core.Model.JobSchedulers.JobScheduleIdentity> _JobSchedules { get; set; }

        /// <summary>
        /// Private backing field for GlobalVariables property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<SessionVariableIdentity, DalsaTix.Core.Model.Variables.SessionVariableIdentity> _GlobalVariables { get; set; }

        /// <summary>
        /// Private backing field for SessionVariables property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<SessionVariable, DalsaTix.Core.Model.Variables.SessionVariable> _GlobalVariablesCollection { get; set; }

        /// <summary>
        /// Private backing field for Personas property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<PersonaIdentity, DalsaTix.Core.Model.Personas.PersonaIdentity> _Personas { get; set; }

        /// <summary>
        /// Private backing field for RegularExpressions property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<RegularExpressionIdentity, DalsaTix.Core.Model.Server.RegularExpressionIdentity> _RegularExpressions { get; set; }

        /// <summary>
        /// Private backing field for SeparationProfiles property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<SeparationProfileIdentity, DalsaTix.Core.Model.Capture.Separation.SeparationProfileIdentity> _SeparationProfiles { get; set; }

        /// <summary>
        /// Private backing field for BatchcodePatchcodeProfiles property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity, DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity> _BatchcodePatchcodeProfiles { get; set; }

        /// <summary>
        /// Private backing field for ServerVariables property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<VariableIdentity, DalsaTix.Core.Model.Variables.VariableIdentity> _ServerVariables { get; set; }

        /// <summary>
        /// Private backing field for ServerVariablesCollection property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Variables.Variable, DalsaTix.Core.Model.Variables.Variable> _ServerVariablesCollection { get; set; }

        /// <summary>
        /// Private backing field for ThreadPools property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<ThreadPoolIdentity, DalsaTix.Core.Model.Processes.ThreadPoolIdentity> _ThreadPools { get; set; }

        /// <summary>
        /// Private backing field for Queries property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<Queries.QueryInfo, DalsaTix.Core.Model.Queries.QueryInfo> _Queries { get; set; }

        /// <summary>
        /// Private backing field for WebServices property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<WebServiceReference, DalsaTix.Core.Model.References.WebServices.WebService> _WebServices { get; set; }

        /// <summary>
        /// Private backing field for DeviceOverridableSettings property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<DeviceOverridableSettings, DalsaTix.Core.Model.Devices.DeviceOverridableSettings> _DeviceOverridableSettings { get; set; }

        /// <summary>
        /// Private backing field for ExportConnectorDeploymentProperties property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<ConnectorDeploymentProperty, DalsaTix.Core.Model.Capture.Export.ConnectorDeploymentProperty> _ExportConnectorDeploymentProperties { get; set; }

        /// <summary>
        /// Private backing field for CaptureControlLayouts property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<Capture.CaptureControlLayoutIdentity, DalsaTix.Core.Model.Capture.CaptureControlLayoutIdentity> _CaptureControlLayouts { get; set; }

        /// <summary>
        /// Private backing field for ImportConnections property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<ImportConnectionIdentity, DalsaTix.Core.Model.Capture.Import.ImportConnectionIdentity> _ImportConnections { get; set; }

        /// <summary>
        /// Private backing field for ImportSources property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<ImportSourceSummary, DalsaTix.Core.Model.Capture.Import.ImportSourceSummary> _ImportSources { get; set; }

        /// <summary>
        /// Private backing field for OAuthServers property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<OAuthServer.OAuthServer, DalsaTix.Core.Model.OAuthServer.OAuthServer> _OAuthServers { get; set; }

        /// <summary>
        /// Private backing field for _QuickWorkflowSolutions property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<QuickAppIdentity, DalsaTix.Core.Model.QuickApps.QuickAppIdentity> _QuickWorkflowSolutions { get; set; }

        /// <summary>
        /// Private backing field for _QuickRPASolutions property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<QuickAppIdentity, DalsaTix.Core.Model.QuickApps.QuickAppIdentity> _QuickRPASolutions { get; set; }

        /// <summary>
        /// Private backing field for CaptureSolutions property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<CaptureSolutionIdentity, DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionIdentity> _QuickCaptureSolutions { get; set; }

        /// <summary>
        /// Private backing field for _QuickAIAgentSolutions property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<QuickAppIdentity, DalsaTix.Core.Model.QuickApps.QuickAppIdentity> _QuickAIAgentSolutions { get; set; }

        /// <summary>
        /// Private backing field for _AIAgentProviders property
        /// </summary>
        private InternalPackageComparisonSummaryCollection<AIProviderIdentity, DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderIdentity> _AIAgentProviders { get; set; }

        /// <summary>
        /// Private backing field for the PackageItemAssociations property
        /// </summary>
        private PackageItemAssociationCollection _PackageItemAssociations { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Converts this to a core model object
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required as agreed with Arch team")]
        public DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummaryResponse ConvertToCoreModel()
        {
            // A new core response is built on each call, so only the internal collections on this
            // instance carry over from one call to the next. The steps below call AddRange on its
            // lists straight after construction, so they rely on the core constructor creating
            // those lists.
            DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummaryResponse coreResponse = new DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummaryResponse();

            // Populate the Alerts collection
            _Alerts.AddToCollection(Alerts);
            // AddToCollection loads the public Alerts items into the internal collection, which is
            // typed with both the SDK and the core AlertDefinitionIdentity. Its ConvertToCoreModel
            // then yields core items, which AddRange appends to the response's Alerts list rather
            // than assigning over it. The conversion works on whatever the internal collection
            // holds, so the load step runs first to bring in the current public items. Most kinds
            // below repeat this two-step pattern.
            coreResponse.Alerts.AddRange(_Alerts.ConvertToCoreModel());

            // Populate teh Assets collection
            _Assets.AddToCollection(Assets);
            // Assets and MiscellaneousFiles both carry AssetIdentity on each side, but each has
            // its own staging collection. Assets therefore reach only coreResponse.Assets through
            // this step.
            coreResponse.Assets.AddRange(_Assets.ConvertToCoreModel());

            //Populate the Misc files collection
            _MiscellaneousFiles.AddToCollection(MiscellaneousFiles);
            // Miscellaneous files go through _MiscellaneousFiles, a separate staging instance with
            // the same type pair as _Assets, and land in the core MiscellaneousFiles list, not in
            // Assets.
            coreResponse.MiscellaneousFiles.AddRange(_MiscellaneousFiles.ConvertToCoreModel());

            // Populate the Dotnet References collection
            _DotNetReferences.AddToCollection(DotNetReferences);
            // The SDK DotNetReferenceIdentity from References.DotNet is paired with the core type
            // of the same name in the core References.DotNet namespace.
            coreResponse.DotNetReferences.AddRange(_DotNetReferences.ConvertToCoreModel());

            // Populate the Business Rules collection
            _BusinessRules.AddToCollection(BusinessRules);
            // The converted business rules are appended with AddRange, so anything already in the
            // new core object's BusinessRules list stays ahead of them.
            coreResponse.BusinessRules.AddRange(_BusinessRules.ConvertToCoreModel());

            // Populate the CustomServices collection
            _CustomServices.AddToCollection(CustomServices);
            // Custom services and custom service groups both map to core types in the Activities
            // namespace. Each has its own staging collection, and no step here passes data from
            // one to the other.
            coreResponse.CustomServices.AddRange(_CustomServices.ConvertToCoreModel());

            // Populate the CustomServiceGroups collection
            _CustomServiceGroups.AddToCollection(CustomServiceGroups);
            // The groups are converted after the services, but their staging collections are
            // independent, so the order of these two steps does not affect either result.
            coreResponse.CustomServiceGroups.AddRange(_CustomServiceGroups.ConvertToCoreModel());
            
            // Populate the Categories collection
            _Categories.AddToCollection(Categories);
            // Categories are data member 23 on the wire. The conversion order in this method
            // follows neither the DataMember Order values nor the declaration order of the
            // properties.
            coreResponse.Categories.AddRange(_Categories.ConvertToCoreModel());

            // Populate the ChecklistItems collection
            _ChecklistItems.AddToCollection(ChecklistItems);
            // ChecklistItems carry ChecklistItemIdentity, while the next step handles Checklists,
            // whose items are ChecklistTemplateIdentity. These are two kinds with two core lists.
            coreResponse.ChecklistItems.AddRange(_ChecklistItems.ConvertToCoreModel());

            // Populate the Checklists collection
            _Checklists.AddToCollection(Checklists);
            // Checklist templates come from the public Checklists property and go to the core
            // Checklists list, which is paired with core ChecklistTemplateIdentity.
            coreResponse.Checklists.AddRange(_Checklists.ConvertToCoreModel());

            // Populate the ClassificationGroups collection
            _ClassificationGroups.AddToCollection(ClassificationGroups);
            // The SDK ClassificationGroupIdentity from the Capture namespace is paired with the
            // core ClassificationGroupIdentity in the core Capture namespace.
            coreResponse.ClassificationGroups.AddRange(_ClassificationGroups.ConvertToCoreModel());

            // Populate the Entities collection
            _Entities.AddToCollection(Entities);
            // The SDK EntityDefinitionIdentity is paired with the core
            // SPPEntityDefinitionIdentity, so the core Entities list holds a type with a different
            // name from the public property's item type.
            coreResponse.Entities.AddRange(_Entities.ConvertToCoreModel());

            // Populate the Events collection
            _Events.AddToCollection(Events);
            // Events, Targets and Alerts all map to the core BusinessEvents namespace, but each
            // keeps its own staging collection and its own core list.
            coreResponse.Events.AddRange(_Events.ConvertToCoreModel());

            // Populate the ExtractionGroups collection
            _ExtractionGroups.AddToCollection(ExtractionGroups);
            // ExtractionGroups carries DocumentGroupIdentity items. The property name and the item
            // type name differ, and the core list is also named ExtractionGroups.
            coreResponse.ExtractionGroups.AddRange(_ExtractionGroups.ConvertToCoreModel());
            
            // Populate the FolderTypes collection
            _FolderTypes.AddToCollection(Folders);
            // The public property is Folders and its staging field is _FolderTypes. Both sides use
            // FolderTypeIdentity, and the core list is named Folders.
            coreResponse.Folders.AddRange(_FolderTypes.ConvertToCoreModel());

            // Populate the Formatters collection
            _Formatters.AddToCollection(Formatters);
            // Formatters pair the SDK FormatterIdentity with the core FormatterIdentity from
            // Capture.Formatting.
            coreResponse.Formatters.AddRange(_Formatters.ConvertToCoreModel());

            // Populate the FieldValidators collection
            _FieldValidators.AddToCollection(FieldValidators);
            // FieldValidators carry ValidatorIdentity items, paired with the core
            // Capture.Validation type, and fill the core FieldValidators list.
            coreResponse.FieldValidators.AddRange(_FieldValidators.ConvertToCoreModel());

            // Populate the Forms collection
            _Forms.AddToCollection(Forms);
            // Forms map to the core Forms namespace, which also holds the core types for
            // FormTemplates, Sites and Themes.
            coreResponse.Forms.AddRange(_Forms.ConvertToCoreModel());

            // Populate the FormTemplates
            _FormTemplates.AddToCollection(FormTemplates);
            // FormTemplates carry FormTemplateIdentity and have their own staging collection,
            // separate from Forms.
            coreResponse.FormTemplates.AddRange(_FormTemplates.ConvertToCoreModel());

            // Populate the GlobalVariables collection
            _GlobalVariables.AddToCollection(GlobalVariables);
            // GlobalVariables carries SessionVariableIdentity items. The next step handles
            // GlobalVariablesCollection, which carries full SessionVariable objects, and each
            // fills its own core list.
            coreResponse.GlobalVariables.AddRange(_GlobalVariables.ConvertToCoreModel());

            // Populate the GlobalVariables collection
            _GlobalVariablesCollection.AddToCollection(GlobalVariablesCollection);
            // This step moves the full SessionVariable objects of GlobalVariablesCollection into
            // the core GlobalVariablesCollection list, separately from the identity list handled
            // before it.
            coreResponse.GlobalVariablesCollection.AddRange(_GlobalVariablesCollection.ConvertToCoreModel());

            // Populate the JobSchedules collection
            _JobSchedules.AddToCollection(JobSchedules);
            // JobSchedules map to core JobScheduleIdentity in the JobSchedulers namespace.
            coreResponse.JobSchedules.AddRange(_JobSchedules.ConvertToCoreModel());

            // Populate the Lookups Collection
            _Lookups.AddToCollection(Lookups);
            // Lookups are sent under the wire name Lookups and map to core LookupIdentity.
            coreResponse.Lookups.AddRange(_Lookups.ConvertToCoreModel());
            
            // Populate the Navigations collection
            _Navigations.AddToCollection(Navigations);
            // Navigations hold NavigationMenuIdentity items and fill the core Navigations list.
            coreResponse.Navigations.AddRange(_Navigations.ConvertToCoreModel());
            
            // Populate the PdfGenerationProfiles collection
            _PdfGenerationProfiles.AddToCollection(PdfGenerationProfiles);
            // PdfGenerationProfiles pair with core types from Capture.PdfGeneration.
            coreResponse.PdfGenerationProfiles.AddRange(_PdfGenerationProfiles.ConvertToCoreModel());

            // Populate the DocumentConversionProfiles collection
            _DocumentConversionProfiles.AddToCollection(DocumentConversionProfiles);
            // DocumentConversionProfiles map to the core Capture.Import namespace, as
            // ImportConnections and ImportSources do.
            coreResponse.DocumentConversionProfiles.AddRange(_DocumentConversionProfiles.ConvertToCoreModel());

            // Populate the Personas collection
            _Personas.AddToCollection(Personas);
            // Personas map to core PersonaIdentity.
            coreResponse.Personas.AddRange(_Personas.ConvertToCoreModel());

            // Populate the Processes collection
            _Processes.AddToCollection(Processes);
            // Processes are data member 1 on the wire but are converted here, partway through.
            // Nothing in this method depends on one kind being converted before another.
            coreResponse.Processes.AddRange(_Processes.ConvertToCoreModel());

            // Populate the RegularExpressions collection
            _RegularExpressions.AddToCollection(RegularExpressions);
            // RegularExpressions map to the core Server namespace, as DataModels do.
            coreResponse.RegularExpressions.AddRange(_RegularExpressions.ConvertToCoreModel());

            // Populate the Resources collection
            _Resources.AddToCollection(Resources);
            // Resources map to core ResourceIdentity.
            coreResponse.Resources.AddRange(_Resources.ConvertToCoreModel());

            // Populate the CaptureControlLayouts collection
            _CaptureControlLayouts.AddToCollection(CaptureControlLayouts);
            // CaptureControlLayouts use the Capture.CaptureControlLayoutIdentity type on both
            // sides.
            coreResponse.CaptureControlLayouts.AddRange(_CaptureControlLayouts.ConvertToCoreModel());

            // Populate the ScanProfiles collection
            _ScanProfiles.AddToCollection(ScanProfiles);
            // The C# property is ScanProfiles, but its DataMember name and the core list are both
            // ScanVrsProfiles, so the wire name matches the core model and only the SDK property
            // name differs.
            coreResponse.ScanVrsProfiles.AddRange(_ScanProfiles.ConvertToCoreModel());

            // Populate the SeparationProfiles collection
            _SeparationProfiles.AddToCollection(SeparationProfiles);
            // SeparationProfiles map to core types in Capture.Separation.
            coreResponse.SeparationProfiles.AddRange(_SeparationProfiles.ConvertToCoreModel());

            // Populate the BatchcodePatchcodeProfiles collection
            _BatchcodePatchcodeProfiles.AddToCollection(BarcodePatchcodeProfiles);
            // The staging field is spelled _BatchcodePatchcodeProfiles, but it carries the
            // BarcodePatchcodeProfileIdentity pair and fills the core BarcodePatchcodeProfiles
            // list.
            coreResponse.BarcodePatchcodeProfiles.AddRange(_BatchcodePatchcodeProfiles.ConvertToCoreModel());
            
            // Populate the ServerVariables collection
            _ServerVariables.AddToCollection(ServerVariables);
            // ServerVariables carry VariableIdentity items. ServerVariablesCollection, handled
            // next, carries full Variable objects under its own core list.
            coreResponse.ServerVariables.AddRange(_ServerVariables.ConvertToCoreModel());

            // Populate the ServerVariablesCollection collection
            _ServerVariablesCollection.AddToCollection(ServerVariablesCollection);
            // The SDK Variable type is written fully qualified as
            // Agility.Sdk.Model.Variables.Variable, both here and in the property declaration.
            coreResponse.ServerVariablesCollection.AddRange(_ServerVariablesCollection.ConvertToCoreModel());

            // Populate the Sites collection
            _Sites.AddToCollection(Sites);
            // Sites map to core SiteIdentity, which lives in the core Forms namespace.
            coreResponse.Sites.AddRange(_Sites.ConvertToCoreModel());

            // Populate the Skins collection
            _Skins.AddToCollection(Skins);
            // Skins map to core SkinIdentity.
            coreResponse.Skins.AddRange(_Skins.ConvertToCoreModel());

            // Populate the Targets collection
            _Targets.AddToCollection(Targets);
            // Targets map to core TargetDefinitionIdentity from BusinessEvents.
            coreResponse.Targets.AddRange(_Targets.ConvertToCoreModel());

            // Populate the Themes Collection
            _Themes.AddToCollection(Themes);
            // Themes go out as they were loaded. The AutomaticallyPopulate flags that
            // ConvertFromCoreModel clears are not changed on this path.
            coreResponse.Themes.AddRange(_Themes.ConvertToCoreModel());
            
            // Populate the ThreadPools collection
            _ThreadPools.AddToCollection(ThreadPools);
            // ThreadPools map to core ThreadPoolIdentity in the core Processes namespace.
            coreResponse.ThreadPools.AddRange(_ThreadPools.ConvertToCoreModel());

            // Populate the WorkAllocationRules Collection
            _WorkAllocationRules.AddToCollection(WorkAllocationRules);
            // WorkAllocationRules map to core types in the WorkAllocation namespace.
            coreResponse.WorkAllocationRules.AddRange(_WorkAllocationRules.ConvertToCoreModel());

            // Populate the WorkTypes collection
            _WorkTypes.AddToCollection(WorkTypes);
            // WorkTypes hold WorkQueueDefinitionIdentity items and fill the core WorkTypes list.
            coreResponse.WorkTypes.AddRange(_WorkTypes.ConvertToCoreModel());

            // Populate the Queries collection
            _Queries.AddToCollection(Queries);
            // Queries carry QueryInfo items, paired with the core Queries.QueryInfo.
            coreResponse.Queries.AddRange(_Queries.ConvertToCoreModel());

            // Packages collection
            _Packages.AddToCollection(Packages);
            // Packages hold SpaPackageIdentity items, which are kept apart from the left and right
            // package summary objects.
            coreResponse.Packages.AddRange(_Packages.ConvertToCoreModel());

            // Populate the WebServices collection
            coreResponse.WebServices.AddRange(_WebServices.ConvertToCoreModel());
            _WebServices.AddToCollection(WebServices);

            // Populate the DeviceOverridableSetting collection
            coreResponse.DeviceOverridableSettings.AddRange(_DeviceOverridableSettings.ConvertToCoreModel());
            _DeviceOverridableSettings.AddToCollection(DeviceOverridableSettings);

            // Populate the ExportConnector collection
            coreResponse.ExportConnectorDeploymentProperties.AddRange(_ExportConnectorDeploymentProperties.ConvertToCoreModel());
            _ExportConnectorDeploymentProperties.AddToCollection(ExportConnectorDeploymentProperties);

            // Populate the ImportConnections collection
            coreResponse.ImportConnections.AddRange(_ImportConnections.ConvertToCoreModel());
            _ImportConnections.AddToCollection(ImportConnections);

            // Populate the ImportSources collection
            coreResponse.ImportSources.AddRange(_ImportSources.ConvertToCoreModel());
            _ImportSources.AddToCollection(ImportSources);

            // Populate the OAuthServers collection
            coreResponse.OAuthServers.AddRange(_OAuthServers.ConvertToCoreModel());
            _OAuthServers.AddToCollection(OAuthServers);

            // Populate the DataModels collection
            coreResponse.DataModels.AddRange(_DataModels.ConvertToCoreModel());
            _DataModels.AddToCollection(DataModels);

            // Populate the CurrencyCodes collection
            coreResponse.CurrencyCodes.AddRange(_CurrencyCodes.ConvertToCoreModel());
            _CurrencyCodes.AddToCollection(CurrencyCodes);

            // FormImportOptions
            if (FormImportOptions != null)
                coreResponse.FormImportOptions = FormImportOptions.ConvertToCoreModel();

            // SystemExportOptions
            if (SystemExportOptions != null)
                coreResponse.SystemExportOptions = SystemExportOptions.ConvertToCoreModel(); 

            // ContainsDevices
            coreResponse.ContainsDevices = ContainsDevices;

            // ContainsDeviceProfiles
            coreResponse.ContainsDeviceProfiles = ContainsDeviceProfiles;

            // CaptureSolutions
            if (CaptureSolution != null && !string.IsNullOrEmpty(CaptureSolution.Id))
                coreResponse.CaptureSolution = CaptureSolution.ConvertToCoreModel(); 

            // QuickApp
            if(QuickApp != null && !string.IsNullOrEmpty(QuickApp.Id))
                coreResponse.QuickApp = QuickApp.ConvertToCoreModel();

            // Quick Workflow Solutions
            _QuickWorkflowSolutions.AddToCollection(QuickWorkflowSolutions);
            // The workflow, RPA and AI agent solution lists all hold QuickAppIdentity items. Each
            // is staged in its own internal collection, so the three stay separate in the core
            // response. Unlike the single QuickApp above, which is sent only when its Id is
            // non-empty, these lists are converted whatever they contain.
            coreResponse.QuickWorkflowSolutions.AddRange(_QuickWorkflowSolutions.ConvertToCoreModel());

            // Quick RPA Solutions
            _QuickRPASolutions.AddToCollection(QuickRPASolutions);
            // RPA solutions go through _QuickRPASolutions and into the core QuickRPASolutions
            // list.
            coreResponse.QuickRPASolutions.AddRange(_QuickRPASolutions.ConvertToCoreModel());

            // Quick Capture Solutions
            _QuickCaptureSolutions.AddToCollection(QuickCaptureSolutions);
            // Quick capture solutions use CaptureSolutionIdentity, paired with the core
            // CaptureSolutions type, rather than QuickAppIdentity.
            coreResponse.QuickCaptureSolutions.AddRange(_QuickCaptureSolutions.ConvertToCoreModel());
            
            // Quick AI Agent Solutions
            _QuickAIAgentSolutions.AddToCollection(QuickAIAgentSolutions);
            // AI agent solutions have the same QuickAppIdentity pairing as workflow and RPA
            // solutions but their own staging collection.
            coreResponse.QuickAIAgentSolutions.AddRange(_QuickAIAgentSolutions.ConvertToCoreModel());

            // AI Agent Providers
            _AIAgentProviders.AddToCollection(AIAgentProviders);
            // AIAgentProviders pair with core AIProviderIdentity from Integration.GenerativeAI.
            coreResponse.AIAgentProviders.AddRange(_AIAgentProviders.ConvertToCoreModel());

            // Returns the new core object. The caller owns it, and later changes to this
            // instance's public properties do not reach it.
            return coreResponse;
        }

        /// <summary>
        /// Constructs this object from a core model object
        /// </summary>
        /// <param name="coreModelObject"></param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required as agreed with Arch team")]
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummaryResponse coreModelObject)
        {
            // Checks coreModelObject before any of its members are read. Every later step
            // dereferences it.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Alerts convert to sdk collection
            _Alerts.ConvertFromCoreModel(coreModelObject.Alerts);
            // ConvertFromCoreModel loads the core Alerts list into the staging collection, and
            // ConvertToSdkCollection supplies the SDK collection. Unlike ConvertToCoreModel, which
            // appends, this step assigns the property, so the collection set by the constructor or
            // by an earlier caller is no longer reachable through Alerts.
            Alerts = _Alerts.ConvertToSdkCollection();

            // Assets convert to sdk collection
            _Assets.ConvertFromCoreModel(coreModelObject.Assets);
            // Assets are reassigned from _Assets, which the core Assets list has just loaded.
            Assets = _Assets.ConvertToSdkCollection();

            // Miscellaneous files convert to sdk collection
            _MiscellaneousFiles.ConvertFromCoreModel(coreModelObject.MiscellaneousFiles);
            // Miscellaneous files come back from the core MiscellaneousFiles list, through their
            // own staging instance, not from core Assets.
            MiscellaneousFiles = _MiscellaneousFiles.ConvertToSdkCollection();

            // DotNetReferences convert to sdk collection
            _DotNetReferences.ConvertFromCoreModel(coreModelObject.DotNetReferences);
            // DotNetReferences are rebuilt from the core list of the same name.
            DotNetReferences = _DotNetReferences.ConvertToSdkCollection();

            // BusinessRules convert to sdk collection
            _BusinessRules.ConvertFromCoreModel(coreModelObject.BusinessRules);
            // BusinessRules is replaced by the collection built from the core BusinessRules list.
            BusinessRules = _BusinessRules.ConvertToSdkCollection();

            // CustomServices
            _CustomServices.ConvertFromCoreModel(coreModelObject.CustomServices);
            // CustomServices is rebuilt from its own staging collection, separately from the
            // groups that follow.
            CustomServices = _CustomServices.ConvertToSdkCollection();
            
            // CustomServiceGroups
            _CustomServiceGroups.ConvertFromCoreModel(coreModelObject.CustomServiceGroups);
            // CustomServiceGroups is rebuilt from the core CustomServiceGroups list.
            CustomServiceGroups = _CustomServiceGroups.ConvertToSdkCollection();

            // Categories convert to sdk collection
            _Categories.ConvertFromCoreModel(coreModelObject.Categories);
            // Categories are replaced from the core Categories list.
            Categories = _Categories.ConvertToSdkCollection();

            // ChecklistItems convert to sdk collection
            _ChecklistItems.ConvertFromCoreModel(coreModelObject.ChecklistItems);
            // ChecklistItems come from the core ChecklistItems list, not from Checklists.
            ChecklistItems = _ChecklistItems.ConvertToSdkCollection();

            // Checklists convert to sdk collection
            _Checklists.ConvertFromCoreModel(coreModelObject.Checklists);
            // Checklists, holding template identities, are rebuilt from the core Checklists list.
            Checklists = _Checklists.ConvertToSdkCollection();

            // ClassificationGroups convert to sdk collection
            _ClassificationGroups.ConvertFromCoreModel(coreModelObject.ClassificationGroups);
            // ClassificationGroups are rebuilt from the core Capture types.
            ClassificationGroups = _ClassificationGroups.ConvertToSdkCollection();

            // Entities convert to sdk collection
            _Entities.ConvertFromCoreModel(coreModelObject.Entities);
            // The core SPPEntityDefinitionIdentity items are converted back into SDK
            // EntityDefinitionIdentity items for Entities.
            Entities = _Entities.ConvertToSdkCollection();

            // Events convert to sdk collection
            _Events.ConvertFromCoreModel(coreModelObject.Events);
            // Events are rebuilt from core EventDefinitionIdentity items.
            Events = _Events.ConvertToSdkCollection();

            // ExtractionGroups convert to sdk collection
            _ExtractionGroups.ConvertFromCoreModel(coreModelObject.ExtractionGroups);
            // ExtractionGroups get DocumentGroupIdentity items from the core ExtractionGroups
            // list.
            ExtractionGroups = _ExtractionGroups.ConvertToSdkCollection();

            // FolderTypes convert to sdk collection
            _FolderTypes.ConvertFromCoreModel(coreModelObject.Folders);
            // The core Folders list loads _FolderTypes, and the result is assigned to the public
            // Folders property.
            Folders = _FolderTypes.ConvertToSdkCollection();

            // Formatters convert to sdk collection
            _Formatters.ConvertFromCoreModel(coreModelObject.Formatters);
            // Formatters are rebuilt from the core Formatting types.
            Formatters = _Formatters.ConvertToSdkCollection();

            // FieldValidators convert to sdk collection
            _FieldValidators.ConvertFromCoreModel(coreModelObject.FieldValidators);
            // FieldValidators are rebuilt from core ValidatorIdentity items.
            FieldValidators = _FieldValidators.ConvertToSdkCollection();

            // Forms convert to sdk collection
            _Forms.ConvertFromCoreModel(coreModelObject.Forms);
            // Forms are replaced from the core Forms list.
            Forms = _Forms.ConvertToSdkCollection();

            // FormTemplates convert to sdk collection
            _FormTemplates.ConvertFromCoreModel(coreModelObject.FormTemplates);
            // FormTemplates are replaced from the core FormTemplates list.
            FormTemplates = _FormTemplates.ConvertToSdkCollection();
            
            // GlobalVariables convert to sdk collection
            _GlobalVariables.ConvertFromCoreModel(coreModelObject.GlobalVariables);
            // GlobalVariables get the identity-only items. The full variables follow in the next
            // step.
            GlobalVariables = _GlobalVariables.ConvertToSdkCollection();

            // GlobalVariablesCollection convert to sdk collection
            _GlobalVariablesCollection.ConvertFromCoreModel(coreModelObject.GlobalVariablesCollection);
            // GlobalVariablesCollection gets full SessionVariable objects from the core list of
            // the same name.
            GlobalVariablesCollection = _GlobalVariablesCollection.ConvertToSdkCollection();

            // JobSchedules convert to sdk collection
            _JobSchedules.ConvertFromCoreModel(coreModelObject.JobSchedules);
            // JobSchedules are rebuilt from the core JobSchedules list.
            JobSchedules = _JobSchedules.ConvertToSdkCollection();

            // Lookups
            _Lookups.ConvertFromCoreModel(coreModelObject.Lookups);
            // Lookups are rebuilt from core LookupIdentity items.
            Lookups = _Lookups.ConvertToSdkCollection();

            // Navigations convert to sdk collection
            _Navigations.ConvertFromCoreModel(coreModelObject.Navigations);
            // Navigations are rebuilt from core NavigationMenuIdentity items.
            Navigations = _Navigations.ConvertToSdkCollection();
            
            // PdfGenerationProfiles convert to sdk collection
            _PdfGenerationProfiles.ConvertFromCoreModel(coreModelObject.PdfGenerationProfiles);
            // PdfGenerationProfiles are rebuilt from the core list.
            PdfGenerationProfiles = _PdfGenerationProfiles.ConvertToSdkCollection();

            // DocumentConversionProfiles convert to sdk collection
            _DocumentConversionProfiles.ConvertFromCoreModel(coreModelObject.DocumentConversionProfiles);
            // DocumentConversionProfiles are rebuilt from the core Capture.Import types.
            DocumentConversionProfiles = _DocumentConversionProfiles.ConvertToSdkCollection();

            // Personas convert to sdk collection
            _Personas.ConvertFromCoreModel(coreModelObject.Personas);
            // Personas are rebuilt from the core Personas list.
            Personas = _Personas.ConvertToSdkCollection();

            // Processes convert to sdk collection
            _Processes.ConvertFromCoreModel(coreModelObject.Processes);
            // Processes are rebuilt from the core Processes list.
            Processes = _Processes.ConvertToSdkCollection();

            // RegularExpressions
            _RegularExpressions.ConvertFromCoreModel(coreModelObject.RegularExpressions);
            // RegularExpressions are rebuilt from core Server types.
            RegularExpressions = _RegularExpressions.ConvertToSdkCollection();

            // Resources convert to sdk collection
            _Resources.ConvertFromCoreModel(coreModelObject.Resources);
            // Resources are rebuilt from the core Resources list.
            Resources = _Resources.ConvertToSdkCollection();

            // CaptureControlLayouts convert to sdk collection
            _CaptureControlLayouts.ConvertFromCoreModel(coreModelObject.CaptureControlLayouts);
            // CaptureControlLayouts are rebuilt from the core Capture types.
            CaptureControlLayouts = _CaptureControlLayouts.ConvertToSdkCollection();

            // ScanVrsProfiles convert to sdk collection
            _ScanProfiles.ConvertFromCoreModel(coreModelObject.ScanVrsProfiles);
            // The core list is read as ScanVrsProfiles and assigned to the SDK property
            // ScanProfiles.
            ScanProfiles = _ScanProfiles.ConvertToSdkCollection();

            // SeparationProfiles convert to sdk collection
            _SeparationProfiles.ConvertFromCoreModel(coreModelObject.SeparationProfiles);
            // SeparationProfiles are rebuilt from the core Capture.Separation types.
            SeparationProfiles = _SeparationProfiles.ConvertToSdkCollection();

            // BarcodePatchcodeProfiles convert to sdk collection
            _BatchcodePatchcodeProfiles.ConvertFromCoreModel(coreModelObject.BarcodePatchcodeProfiles);
            // The _BatchcodePatchcodeProfiles staging field fills the public
            // BarcodePatchcodeProfiles property.
            BarcodePatchcodeProfiles = _BatchcodePatchcodeProfiles.ConvertToSdkCollection();

            // ServerVariables convert to sdk collection
            _ServerVariables.ConvertFromCoreModel(coreModelObject.ServerVariables);
            // ServerVariables get the identity-only items. ServerVariablesCollection follows with
            // full Variable objects.
            ServerVariables = _ServerVariables.ConvertToSdkCollection();

            // ServerVariablesCollection convert to sdk collection
            _ServerVariablesCollection.ConvertFromCoreModel(coreModelObject.ServerVariablesCollection);
            // ServerVariablesCollection gets full Variable objects from the core list of the same
            // name.
            ServerVariablesCollection = _ServerVariablesCollection.ConvertToSdkCollection();

            // Sites convert to sdk collection
            _Sites.ConvertFromCoreModel(coreModelObject.Sites);
            // Sites are rebuilt from core SiteIdentity items.
            Sites = _Sites.ConvertToSdkCollection();

            // Skins convert to sdk collection
            _Skins.ConvertFromCoreModel(coreModelObject.Skins);
            // Skins are rebuilt from core SkinIdentity items.
            Skins = _Skins.ConvertToSdkCollection();

            // Targets convert to sdk collection
            _Targets.ConvertFromCoreModel(coreModelObject.Targets);
            // Targets are rebuilt from core TargetDefinitionIdentity items.
            Targets = _Targets.ConvertToSdkCollection();

            // Themes convert to sdk collection
            if (coreModelObject.Themes != null)
            {
                // The null check covers only this flag loop. The staging call after it receives
                // coreModelObject.Themes as it is, null or not.
                foreach (var themeIdentity in coreModelObject.Themes)
                {
                    // The flag is set on the resource objects inside the core themes themselves,
                    // so the caller's core object is also changed. A null resource is skipped.
                    if (themeIdentity.LeftItemLastModifiedResource != null)
                        themeIdentity.LeftItemLastModifiedResource.AutomaticallyPopulate = false;
                    // The right side gets the same treatment as the left. A theme with only one
                    // resource set has only that one changed.
                    if (themeIdentity.RightItemLastModifiedResource != null)
                        themeIdentity.RightItemLastModifiedResource.AutomaticallyPopulate = false;
                }
            }

            // The conversion runs after the loop, so it sees AutomaticallyPopulate false on each
            // left and right last-modified resource that exists.
            _Themes.ConvertFromCoreModel(coreModelObject.Themes);
            // Themes is replaced by the SDK collection built from the adjusted core themes.
            Themes = _Themes.ConvertToSdkCollection();

            // Thread Pools convert to sdk collection
            _ThreadPools.ConvertFromCoreModel(coreModelObject.ThreadPools);
            // ThreadPools are rebuilt from core ThreadPoolIdentity items.
            ThreadPools = _ThreadPools.ConvertToSdkCollection();

            // WorkAllocationRules convert to sdk collection
            _WorkAllocationRules.ConvertFromCoreModel(coreModelObject.WorkAllocationRules);
            // WorkAllocationRules are rebuilt from the core list.
            WorkAllocationRules = _WorkAllocationRules.ConvertToSdkCollection();

            // WorkTypes convert to sdk collection
            _WorkTypes.ConvertFromCoreModel(coreModelObject.WorkTypes);
            // WorkTypes are rebuilt from core WorkQueueDefinitionIdentity items.
            WorkTypes = _WorkTypes.ConvertToSdkCollection();

            // Queries convert to sdk collection 
            _Queries.ConvertFromCoreModel(coreModelObject.Queries);
            // Queries are rebuilt from core QueryInfo items.
            Queries = _Queries.ConvertToSdkCollection();

            // Packages convert to sdk collection
            _Packages.ConvertFromCoreModel(coreModelObject.Packages);
            // Packages are rebuilt from core SpaPackageIdentity items.
            Packages = _Packages.ConvertToSdkCollection();

            // WebServices
            _WebServices.ConvertFromCoreModel(coreModelObject.WebServices);
            // WebServices pair the core WebService type with the SDK WebServiceReference type.
            WebServices = _WebServices.ConvertToSdkCollection();

            // DeviceOverridableSettings
            _DeviceOverridableSettings.ConvertFromCoreModel(coreModelObject.DeviceOverridableSettings);
            // DeviceOverridableSettings are rebuilt from the core Devices type of the same name.
            DeviceOverridableSettings = _DeviceOverridableSettings.ConvertToSdkCollection();

            // Export Settings
            _ExportConnectorDeploymentProperties.ConvertFromCoreModel(coreModelObject.ExportConnectorDeploymentProperties);
            // ExportConnectorDeploymentProperties are rebuilt from the core Capture.Export types.
            ExportConnectorDeploymentProperties = _ExportConnectorDeploymentProperties.ConvertToSdkCollection();

            // Deployment
            if (coreModelObject.Deployment != null)
            {
                // A new PackageDeployment is created only when the core object has one. When the
                // core value is null, Deployment keeps whatever value it already had.
                Deployment = new PackageDeployment();
                // The new deployment fills itself from the core deployment through its own
                // ConvertFromCoreModel.
                Deployment.ConvertFromCoreModel(coreModelObject.Deployment);
            }

            // RightPackageSummary
            if (coreModelObject.RightPackageSummary != null)
            {
                // When the core right summary is null, RightPackageSummary is left unchanged,
                // which is null on a freshly constructed instance.
                RightPackageSummary = new SpaPackageSummary();
                // The summary converts itself from the core summary.
                RightPackageSummary.ConvertFromCoreModel(coreModelObject.RightPackageSummary);
            }

            // LeftPackgeSummary
            if (coreModelObject.LeftPackageSummary != null)
            {
                // The left summary follows the same rule: it is replaced only when the core object
                // supplies one.
                LeftPackageSummary = new SpaPackageSummary();
                // The new summary fills itself from the core left summary.
                LeftPackageSummary.ConvertFromCoreModel(coreModelObject.LeftPackageSummary);
            }
            
            // FormImportOptions
            if (coreModelObject.FormImportOptions != null)
            {
                // FormImportOptions is replaced only when the core object has options. Otherwise
                // it keeps its earlier value.
                FormImportOptions = new FormImportOptions();
                // The options object converts itself from the core options.
                FormImportOptions.ConvertFromCoreModel(coreModelObject.FormImportOptions);
            }
            
            // SystemExportOptions
            if (coreModelObject.SystemExportOptions != null)
            {
                // SystemExportOptions follows the same replace-only-when-present rule.
                SystemExportOptions = new SystemExportOptions();
                // The new export options fill themselves from the core options.
                SystemExportOptions.ConvertFromCoreModel(coreModelObject.SystemExportOptions);
            }

            // Copied without any condition, so a false core value overwrites a true value set
            // earlier on this instance.
            ContainsDevices = coreModelObject.ContainsDevices;

            // Like ContainsDevices, this flag is taken straight from the core object.
            ContainsDeviceProfiles = coreModelObject.ContainsDeviceProfiles;

            // CaptureSolutions
            if (coreModelObject.CaptureSolution != null && !string.IsNullOrEmpty(coreModelObject.CaptureSolution.Id))
            {
                // A core CaptureSolution that is null or has a null or empty Id is skipped.
                // CaptureSolution then keeps its current value, which is the constructor's
                // placeholder unless someone changed it.
                CaptureSolution = new CaptureSolution();
                // The new solution fills itself from the core CaptureSolution.
                CaptureSolution.ConvertFromCoreModel(coreModelObject.CaptureSolution);
            }

            // ImportConnections
            _ImportConnections.ConvertFromCoreModel(coreModelObject.ImportConnections);
            // ImportConnections are rebuilt from the core Capture.Import types.
            ImportConnections = _ImportConnections.ConvertToSdkCollection();

            // ImportSources
            _ImportSources.ConvertFromCoreModel(coreModelObject.ImportSources);
            // ImportSources are rebuilt from core ImportSourceSummary items.
            ImportSources = _ImportSources.ConvertToSdkCollection();

            // OAuthServers
            _OAuthServers.ConvertFromCoreModel(coreModelObject.OAuthServers);
            // OAuthServers are rebuilt from core OAuthServer objects.
            OAuthServers = _OAuthServers.ConvertToSdkCollection();

            // DataModels
            _DataModels.ConvertFromCoreModel(coreModelObject.DataModels);
            // DataModels are rebuilt from core DataModelIdentity items in the Server namespace.
            DataModels = _DataModels.ConvertToSdkCollection();

            // CurrencyCodes
            _CurrencyCodes.ConvertFromCoreModel(coreModelObject.CurrencyCodes);
            // CurrencyCodes are rebuilt from core CurrencyCode items.
            CurrencyCodes = _CurrencyCodes.ConvertToSdkCollection();

            //QuickApp
            if (coreModelObject.QuickApp != null && !string.IsNullOrEmpty(coreModelObject.QuickApp.Id))
            {
                // QuickApp is replaced only when the core QuickApp exists and its Id is non-empty,
                // which is the same test ConvertToCoreModel applies in the other direction.
                QuickApp = new QuickAppIdentity();
                // The new identity fills itself from the core QuickApp.
                QuickApp.ConvertFromCoreModel(coreModelObject.QuickApp);
            }

            // Quick Workflow Solutions
            _QuickWorkflowSolutions.ConvertFromCoreModel(coreModelObject.QuickWorkflowSolutions);
            // Workflow solutions are rebuilt from their own staging collection, independently of
            // the RPA and AI agent lists.
            QuickWorkflowSolutions = _QuickWorkflowSolutions.ConvertToSdkCollection();

            // Qucik RPA Solutions
            _QuickRPASolutions.ConvertFromCoreModel(coreModelObject.QuickRPASolutions);
            // RPA solutions are rebuilt from the core QuickRPASolutions list.
            QuickRPASolutions = _QuickRPASolutions.ConvertToSdkCollection();

            // Quick Capture Solutions
            _QuickCaptureSolutions.ConvertFromCoreModel(coreModelObject.QuickCaptureSolutions);
            // Quick capture solutions are rebuilt from core CaptureSolutionIdentity items.
            QuickCaptureSolutions = _QuickCaptureSolutions.ConvertToSdkCollection();

            // Quick AI Agent Solutions
            _QuickAIAgentSolutions.ConvertFromCoreModel(coreModelObject.QuickAIAgentSolutions);
            // AI agent solutions are rebuilt from the core QuickAIAgentSolutions list.
            QuickAIAgentSolutions = _QuickAIAgentSolutions.ConvertToSdkCollection();

            // AI Agent Providers
            _AIAgentProviders.ConvertFromCoreModel(coreModelObject.AIAgentProviders);
            // AIAgentProviders are rebuilt from core AIProviderIdentity items.
            AIAgentProviders = _AIAgentProviders.ConvertToSdkCollection();

            // PackageItemAssociations
            _PackageItemAssociations.ConvertFromCoreModel(coreModelObject.PackageItemAssociations);
            // Unlike the other kinds, the public property is pointed at the private instance
            // itself. After this step PackageItemAssociations and _PackageItemAssociations are one
            // object, and the collection created by the constructor is dropped.
            PackageItemAssociations = _PackageItemAssociations;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Used to raise PropertyChanged event
        /// </summary>
        /// <param name="propertyName"></param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Needed")]
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local keeps the null check and the call on the same value,
            // even if a subscriber is removed on another thread between them.
            PropertyChangedEventHandler handler = PropertyChanged;

            // With no subscribers the delegate is null and nothing is raised.
            if (handler != null)
            {
                // The event arguments carry only the property name passed in.
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                // Invokes every subscribed handler with this instance as sender.
                handler(this, e);
            }
        }

        /// <summary>
        /// Initializes the backing private fields
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required as agreed with Arch team")]
        private void InitializePrivateFields()
        {
            // Each staging collection below pairs the SDK item type with its core counterpart.
            // Both conversion methods reach these fields without null checks.
            _Processes = new InternalPackageComparisonSummaryCollection<ProcessIdentity, DalsaTix.Core.Model.Processes.ProcessIdentity>();
            _Assets = new InternalPackageComparisonSummaryCollection<AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity>();
            // This is a separate instance with the same type pair as _Assets, so miscellaneous
            // files and assets never share storage.
            _MiscellaneousFiles = new InternalPackageComparisonSummaryCollection<AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity>();
            _DotNetReferences = new InternalPackageComparisonSummaryCollection<DotNetReferenceIdentity, DalsaTix.Core.Model.References.DotNet.DotNetReferenceIdentity>();
            // Alerts, Events and Targets each get their own BusinessEvents-typed collection.
            _Alerts = new InternalPackageComparisonSummaryCollection<AlertDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.AlertDefinitionIdentity>();
            _BusinessRules = new InternalPackageComparisonSummaryCollection<BusinessRuleIdentity, DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity>();
            _CustomServices = new InternalPackageComparisonSummaryCollection<CustomServiceIdentity, DalsaTix.Core.Model.Activities.CustomServiceIdentity>();
            _CustomServiceGroups = new InternalPackageComparisonSummaryCollection<CustomServiceGroupIdentity, DalsaTix.Core.Model.Activities.CustomServiceGroupIdentity>();
            _Categories = new InternalPackageComparisonSummaryCollection<CategoryIdentity, DalsaTix.Core.Model.Categories.CategoryIdentity>();
            _ChecklistItems = new InternalPackageComparisonSummaryCollection<ChecklistItemIdentity, DalsaTix.Core.Model.Checklists.ChecklistItemIdentity>();
            _Checklists = new InternalPackageComparisonSummaryCollection<ChecklistTemplateIdentity, DalsaTix.Core.Model.Checklists.ChecklistTemplateIdentity>();
            _ClassificationGroups = new InternalPackageComparisonSummaryCollection<ClassificationGroupIdentity, DalsaTix.Core.Model.Capture.ClassificationGroupIdentity>();
            // Entities pair the SDK EntityDefinitionIdentity with the core
            // SPPEntityDefinitionIdentity.
            _Entities = new InternalPackageComparisonSummaryCollection<EntityDefinitionIdentity, DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity>();
            _Events = new InternalPackageComparisonSummaryCollection<EventDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.EventDefinitionIdentity>();
            _ExtractionGroups = new InternalPackageComparisonSummaryCollection<DocumentGroupIdentity, DalsaTix.Core.Model.Capture.DocumentGroupIdentity>();
            // This field stages the public Folders property, despite its name.
            _FolderTypes = new InternalPackageComparisonSummaryCollection<FolderTypeIdentity, DalsaTix.Core.Model.Capture.FolderTypeIdentity>();
            _Formatters = new InternalPackageComparisonSummaryCollection<FormatterIdentity, DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity>();
            _FieldValidators = new InternalPackageComparisonSummaryCollection<ValidatorIdentity, DalsaTix.Core.Model.Capture.Validation.ValidatorIdentity>();
            _Forms = new InternalPackageComparisonSummaryCollection<FormIdentity, DalsaTix.Core.Model.Forms.FormIdentity>();
            _FormTemplates = new InternalPackageComparisonSummaryCollection<FormTemplateIdentity, DalsaTix.Core.Model.Forms.FormTemplateIdentity>();
            // The identity list and, on the next line, the full SessionVariable list are staged
            // separately.
            _GlobalVariables = new InternalPackageComparisonSummaryCollection<SessionVariableIdentity, DalsaTix.Core.Model.Variables.SessionVariableIdentity>();
            _GlobalVariablesCollection = new InternalPackageComparisonSummaryCollection<SessionVariable, DalsaTix.Core.Model.Variables.SessionVariable>();
            _JobSchedules = new InternalPackageComparisonSummaryCollection<JobScheduleIdentity, DalsaTix.Core.Model.JobSchedulers.JobScheduleIdentity>();
            _Lookups = new InternalPackageComparisonSummaryCollection<LookupIdentity, DalsaTix.Core.Model.Lookups.LookupIdentity>();
            _Navigations = new InternalPackageComparisonSummaryCollection<NavigationMenuIdentity, DalsaTix.Core.Model.Navigation.NavigationMenuIdentity>();
            _PdfGenerationProfiles = new InternalPackageComparisonSummaryCollection<PdfGenerationProfileIdentity, DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileIdentity>();
            _Personas = new InternalPackageComparisonSummaryCollection<PersonaIdentity, DalsaTix.Core.Model.Personas.PersonaIdentity>();
            _RegularExpressions = new InternalPackageComparisonSummaryCollection<RegularExpressionIdentity, DalsaTix.Core.Model.Server.RegularExpressionIdentity>();
            _Resources = new InternalPackageComparisonSummaryCollection<ResourceIdentity, DalsaTix.Core.Model.Resources.ResourceIdentity>();
            _CaptureControlLayouts = new InternalPackageComparisonSummaryCollection<Capture.CaptureControlLayoutIdentity, DalsaTix.Core.Model.Capture.CaptureControlLayoutIdentity>();
            // This collection stages ScanProfiles, which the core model names ScanVrsProfiles.
            _ScanProfiles = new InternalPackageComparisonSummaryCollection<ScanVrsProfileIdentity, DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentity>();
            _SeparationProfiles = new InternalPackageComparisonSummaryCollection<SeparationProfileIdentity, DalsaTix.Core.Model.Capture.Separation.SeparationProfileIdentity>();
            // Stages BarcodePatchcodeProfiles, despite the field's spelling.
            _BatchcodePatchcodeProfiles = new InternalPackageComparisonSummaryCollection<Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity, DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity>();
            _ServerVariables = new InternalPackageComparisonSummaryCollection<VariableIdentity, DalsaTix.Core.Model.Variables.VariableIdentity>();
            // Full server Variable objects, staged apart from the VariableIdentity list above.
            _ServerVariablesCollection = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Variables.Variable, DalsaTix.Core.Model.Variables.Variable>();
            _Sites = new InternalPackageComparisonSummaryCollection<SiteIdentity, DalsaTix.Core.Model.Forms.SiteIdentity>();
            _Skins = new InternalPackageComparisonSummaryCollection<SkinIdentity, DalsaTix.Core.Model.Skins.SkinIdentity>();
            _Targets = new InternalPackageComparisonSummaryCollection<TargetDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.TargetDefinitionIdentity>();
            // Stages themes in both directions. On the inbound side, ConvertFromCoreModel clears
            // the resource flags before loading it.
            _Themes = new InternalPackageComparisonSummaryCollection<ThemeIdentity, DalsaTix.Core.Model.Forms.ThemeIdentity>();
            _ThreadPools = new InternalPackageComparisonSummaryCollection<ThreadPoolIdentity, DalsaTix.Core.Model.Processes.ThreadPoolIdentity>();
            _WorkAllocationRules = new InternalPackageComparisonSummaryCollection<WorkAllocationRuleIdentity, DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentity>();
            _WorkTypes = new InternalPackageComparisonSummaryCollection<WorkQueueDefinitionIdentity, DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity>();
            _Queries = new InternalPackageComparisonSummaryCollection<Queries.QueryInfo, DalsaTix.Core.Model.Queries.QueryInfo>();
            _Packages = new InternalPackageComparisonSummaryCollection<SpaPackageIdentity, DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity>();
            // Pairs the SDK WebServiceReference with the core WebService type.
            _WebServices = new InternalPackageComparisonSummaryCollection<WebServiceReference, DalsaTix.Core.Model.References.WebServices.WebService>();
            _DeviceOverridableSettings = new InternalPackageComparisonSummaryCollection<DeviceOverridableSettings, DalsaTix.Core.Model.Devices.DeviceOverridableSettings>();
            _ExportConnectorDeploymentProperties = new InternalPackageComparisonSummaryCollection<ConnectorDeploymentProperty, DalsaTix.Core.Model.Capture.Export.ConnectorDeploymentProperty>();
            _DocumentConversionProfiles = new InternalPackageComparisonSummaryCollection<DocumentConversionProfileIdentity, DalsaTix.Core.Model.Capture.Import.DocumentConversionProfileIdentity>();
            _ImportConnections = new InternalPackageComparisonSummaryCollection<ImportConnectionIdentity, DalsaTix.Core.Model.Capture.Import.ImportConnectionIdentity>();
            _ImportSources = new InternalPackageComparisonSummaryCollection<ImportSourceSummary, DalsaTix.Core.Model.Capture.Import.ImportSourceSummary>();
            _OAuthServers = new InternalPackageComparisonSummaryCollection<OAuthServer.OAuthServer, DalsaTix.Core.Model.OAuthServer.OAuthServer>();
            _DataModels = new InternalPackageComparisonSummaryCollection<DataModelIdentity, DalsaTix.Core.Model.Server.DataModelIdentity>();
            _CurrencyCodes = new InternalPackageComparisonSummaryCollection<CurrencyCode, DalsaTix.Core.Model.CurrencyCodes.CurrencyCode>();
            // The workflow, RPA and AI agent collections share one type pair but are three
            // distinct instances.
            _QuickWorkflowSolutions = new InternalPackageComparisonSummaryCollection<QuickAppIdentity, DalsaTix.Core.Model.QuickApps.QuickAppIdentity>();
            _QuickRPASolutions = new InternalPackageComparisonSummaryCollection<QuickAppIdentity, DalsaTix.Core.Model.QuickApps.QuickAppIdentity>();
            _QuickAIAgentSolutions = new InternalPackageComparisonSummaryCollection<QuickAppIdentity, DalsaTix.Core.Model.QuickApps.QuickAppIdentity>();
            _AIAgentProviders = new InternalPackageComparisonSummaryCollection<AIProviderIdentity, DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderIdentity>();
            // Quick capture solutions use the CaptureSolutionIdentity pair rather than
            // QuickAppIdentity.
            _QuickCaptureSolutions = new InternalPackageComparisonSummaryCollection<CaptureSolutionIdentity, DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionIdentity>();
            // This is a plain PackageItemAssociationCollection, not a two-type staging collection.
            // ConvertFromCoreModel hands it out directly as the public property.
            _PackageItemAssociations = new PackageItemAssociationCollection();
        }

        /// <summary>
        /// Initializes the publicly exposed fields to be non-null by default
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required as agreed with Arch team")]
        private void InitializePublicFields()
        {
            // Each assignment gives a public collection an empty instance, so a newly built
            // response can be filled directly. ConvertFromCoreModel later replaces these
            // instances.
            Alerts = new PackageComparisonSummaryCollection<AlertDefinitionIdentity>();
            Assets = new PackageComparisonSummaryCollection<AssetIdentity>();
            // MiscellaneousFiles gets its own empty instance, separate from Assets, even though
            // both hold AssetIdentity.
            MiscellaneousFiles = new PackageComparisonSummaryCollection<AssetIdentity>();
            DotNetReferences = new PackageComparisonSummaryCollection<DotNetReferenceIdentity>();
            BusinessRules = new PackageComparisonSummaryCollection<BusinessRuleIdentity>();
            Categories = new PackageComparisonSummaryCollection<CategoryIdentity>();
            ChecklistItems = new PackageComparisonSummaryCollection<ChecklistItemIdentity>();
            Checklists = new PackageComparisonSummaryCollection<ChecklistTemplateIdentity>();
            ClassificationGroups = new PackageComparisonSummaryCollection<ClassificationGroupIdentity>();
            Entities = new PackageComparisonSummaryCollection<EntityDefinitionIdentity>();
            Events = new PackageComparisonSummaryCollection<EventDefinitionIdentity>();
            ExtractionGroups = new PackageComparisonSummaryCollection<DocumentGroupIdentity>();
            // Folders starts empty and is staged through _FolderTypes during conversion.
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
            CaptureControlLayouts = new PackageComparisonSummaryCollection<Capture.CaptureControlLayoutIdentity>();
            // ScanProfiles starts empty. On the wire and in the core model it appears as
            // ScanVrsProfiles.
            ScanProfiles = new PackageComparisonSummaryCollection<ScanVrsProfileIdentity>();
            Sites = new PackageComparisonSummaryCollection<SiteIdentity>();
            Skins = new PackageComparisonSummaryCollection<SkinIdentity>();
            Targets = new PackageComparisonSummaryCollection<TargetDefinitionIdentity>();
            Themes = new PackageComparisonSummaryCollection<ThemeIdentity>();
            WorkAllocationRules = new PackageComparisonSummaryCollection<WorkAllocationRuleIdentity>();
            WorkTypes = new PackageComparisonSummaryCollection<WorkQueueDefinitionIdentity>();
            SeparationProfiles = new PackageComparisonSummaryCollection<SeparationProfileIdentity>();
            GlobalVariables = new PackageComparisonSummaryCollection<SessionVariableIdentity>();
            // The identity list and the full-object list for global variables start empty as two
            // separate collections.
            GlobalVariablesCollection = new PackageComparisonSummaryCollection<SessionVariable>();
            RegularExpressions = new PackageComparisonSummaryCollection<RegularExpressionIdentity>();
            ServerVariables = new PackageComparisonSummaryCollection<VariableIdentity>();
            // The full server variable list starts empty, apart from the ServerVariables identity
            // list.
            ServerVariablesCollection = new PackageComparisonSummaryCollection<Agility.Sdk.Model.Variables.Variable>();
            ThreadPools = new PackageComparisonSummaryCollection<ThreadPoolIdentity>();
            Lookups = new PackageComparisonSummaryCollection<LookupIdentity>();
            Queries = new PackageComparisonSummaryCollection<Queries.QueryInfo>();
            Packages = new PackageComparisonSummaryCollection<SpaPackageIdentity>();
            WebServices = new PackageComparisonSummaryCollection<WebServiceReference>();
            DeviceOverridableSettings = new PackageComparisonSummaryCollection<DeviceOverridableSettings>();
            ExportConnectorDeploymentProperties = new PackageComparisonSummaryCollection<ConnectorDeploymentProperty>();
            DocumentConversionProfiles = new PackageComparisonSummaryCollection<DocumentConversionProfileIdentity>();
            CustomServices = new PackageComparisonSummaryCollection<CustomServiceIdentity>();
            CustomServiceGroups = new PackageComparisonSummaryCollection<CustomServiceGroupIdentity>();
            // Both device flags start false. ConvertFromCoreModel overwrites them unconditionally.
            ContainsDeviceProfiles = false;
            ContainsDevices = false;
            // Whether this placeholder reaches the core model depends on its Id, because
            // ConvertToCoreModel skips a CaptureSolution whose Id is null or empty.
            CaptureSolution = new CaptureSolution();
            ImportConnections = new PackageComparisonSummaryCollection<ImportConnectionIdentity>();
            ImportSources = new PackageComparisonSummaryCollection<ImportSourceSummary>();
            OAuthServers = new PackageComparisonSummaryCollection<OAuthServer.OAuthServer>();
            DataModels = new PackageComparisonSummaryCollection<DataModelIdentity>();
            CurrencyCodes = new PackageComparisonSummaryCollection<CurrencyCode>();
            // The QuickApp placeholder is governed by the same Id test in ConvertToCoreModel and
            // ConvertFromCoreModel.
            QuickApp = new QuickAppIdentity();
            // This instance is discarded when ConvertFromCoreModel points the property at the
            // private _PackageItemAssociations object.
            PackageItemAssociations = new PackageItemAssociationCollection();
            // The three QuickAppIdentity solution lists start as separate empty collections.
            QuickWorkflowSolutions = new PackageComparisonSummaryCollection<QuickAppIdentity>();
            QuickRPASolutions = new PackageComparisonSummaryCollection<QuickAppIdentity>();
            // Quick capture solutions start empty and hold CaptureSolutionIdentity items.
            QuickCaptureSolutions = new PackageComparisonSummaryCollection<CaptureSolutionIdentity>();
            QuickAIAgentSolutions = new PackageComparisonSummaryCollection<QuickAppIdentity>();
            // AIAgentProviders starts empty and is filled or replaced during conversion.
            AIAgentProviders = new PackageComparisonSummaryCollection<AIProviderIdentity>();
        }

        #endregion
    }
}
