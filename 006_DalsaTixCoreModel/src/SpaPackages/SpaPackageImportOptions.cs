namespace DalsaTix.Core.Model.SpaPackages
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Assets;
    using DalsaTix.Core.Model.BusinessEvents;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
    using DalsaTix.Core.Model.Capture.Formatting;
    using DalsaTix.Core.Model.Capture.Import;
    using DalsaTix.Core.Model.Capture.PdfGeneration;
    using DalsaTix.Core.Model.Capture.Projects;
    using DalsaTix.Core.Model.Capture.Scanning;
    using DalsaTix.Core.Model.Capture.Separation;
    using DalsaTix.Core.Model.Capture.Validation;
    using DalsaTix.Core.Model.Capture.Variant;
    using DalsaTix.Core.Model.CaptureSolutions;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Checklists;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Integration.GenerativeAI;
    using DalsaTix.Core.Model.JobSchedulers;
    using DalsaTix.Core.Model.Lookups;
    using DalsaTix.Core.Model.Navigation;
    using DalsaTix.Core.Model.OAuthServer;
    using DalsaTix.Core.Model.Personas;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Queries;
    using DalsaTix.Core.Model.QuickApps;
    using DalsaTix.Core.Model.References.DotNet;
    using DalsaTix.Core.Model.References.WebServices;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Skins;
    using DalsaTix.Core.Model.Tags;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.WorkAllocation;
    using DalsaTix.Core.Model.WorkQueueDefinitions;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Capture.Export;
    using DalsaTix.Core.Model.Devices;

    /// <summary>
    /// Holds information about what assets in a spa package should be imported.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "'SpaPackageImportOptions' has a complicated hierarchy of mappings to underlying types -that are unavoidable.")]
    [DataContract]
    public class SpaPackageImportOptions
    {
        #region constructors
        /// <summary>
        /// Initializes a new instance of the SpaPackageImportOptions class.
        /// </summary>
        public SpaPackageImportOptions()
        {
            // The constructor and OnDeserializing share Initialize because DataContractSerializer
            // does not call this constructor when it reads an object back. Any setup added here
            // alone would be missing from deserialized instances.
            this.Initialize();
        }
        #endregion
        #region properties
        /// <summary>
        /// Gets or sets the alerts.
        /// </summary>
        /// <value>The alerts.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<AlertDefinitionIdentity> Alerts { get; set; }
        /// <summary>
        /// Gets or sets the assets.
        /// </summary>
        /// <value>The assets.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<AssetIdentity> Assets { get; set; }
        /// <summary>
        /// Gets or sets the DotNet references.
        /// </summary>
        /// <value>The DotNet references.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<DotNetReferenceIdentity> DotNetReferences { get; set; }
        /// <summary>
        /// Gets or sets the business rules.
        /// </summary>
        /// <value>
        /// The business rules.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<BusinessRuleIdentity> BusinessRules { get; set; }
        /// <summary>
        /// Gets or sets the categories.
        /// </summary>
        /// <value>The categories.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<CategoryIdentity> Categories { get; set; }

        /// <summary>
        /// Gets or sets the check lists.
        /// </summary>
        /// <value>The check lists.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming","CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId ="CheckLists", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<ChecklistTemplateIdentity> CheckLists { get; set; }

        /// <summary>
        /// Gets or sets the ChecklistItems.
        /// </summary>
        /// <value>The ChecklistItems.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<ChecklistItemIdentity> ChecklistItems { get; set; }

        /// <summary>
        /// Gets or sets the extraction groups.
        /// </summary>
        /// <value>The extraction groups.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<Model.Capture.DocumentGroupIdentity> ExtractionGroups { get; set; }
        /// <summary>
        /// Gets or sets the classification groups.
        /// </summary>
        /// <value>The classification groups.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<ClassificationGroupIdentity> ClassificationGroups { get; set; }

        /// <summary>
        /// Gets or sets the document type variants.
        /// </summary>
        /// <value>The document type variants.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<VariantIdentity> DocumentTypeVariants { get; set; }

        /// <summary>
        /// Gets or sets the entities.
        /// </summary>
        /// <value>The entities.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<SPPEntityDefinitionIdentity> Entities { get; set; }

        /// <summary>
        /// Gets or sets the events.
        /// </summary>
        /// <value>The events.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<EventDefinitionIdentity> Events { get; set; }

        /// <summary>
        /// Gets or sets the folders.
        /// </summary>
        /// <value>
        /// The folders.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<FolderTypeIdentity> Folders { get; set; }
        /// <summary>
        /// Gets or sets the formatters.
        /// </summary>
        /// <value>The formatters.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<FormatterIdentity> Formatters { get; set; }

        /// <summary>
        /// Gets or sets the field validators.
        /// </summary>
        /// <value>
        /// The field validators.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<ValidatorIdentity> FieldValidators { get; set; }
        /// <summary>
        /// Gets or sets the forms.
        /// </summary>
        /// <value>The forms.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<FormIdentity> Forms { get; set; }

        /// <summary>
        /// Gets or sets the form templates.
        /// </summary>
        /// <value>The form templates.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<FormTemplateIdentity> FormTemplates { get; set; }

        /// <summary>
        /// Gets or sets the job schedules.
        /// </summary>
        /// <value>The job schedules.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<JobScheduleIdentity> JobSchedules { get; set; }

        /// <summary>
        /// Gets or sets the navigations.
        /// </summary>
        /// <value>
        /// The navigations.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<NavigationMenuIdentity> Navigations { get; set; }
        /// <summary>
        /// Gets or sets the PDF generation profiles.
        /// </summary>
        /// <value>The PDF generation profiles.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<PdfGenerationProfileIdentity> PDFGenerationProfiles { get; set; }

        /// <summary>
        /// Gets or sets the document conversion profiles.
        /// </summary>
        /// <value>The document conversion profiles.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<DocumentConversionProfileIdentity> DocumentConversionProfiles { get; set; }

        /// <summary>
        /// Gets or sets the barcode patchcode profiles.
        /// </summary>
        /// <value>The barcode patchcode profiles.</value>
        [DataMember]
        public SpaPackageItemImportOptionsCollection<BarcodePatchcodeProfileIdentity> BarcodePatchcodeProfiles { get; set; }

        /// <summary>
        /// Gets or sets the projects information.
        /// </summary>
        /// <value>The projects information.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<ProjectIdentity> ProjectsInfo { get; set; }

        /// <summary>
        /// Load the configuration information.
        /// This consists of additional localisation string resources that can
        /// be defined to add to (or replace) the localisation strings held server side.
        /// </summary>
        [DataMember]
        public LanguageCollection Languages { get; set; }

        /// <summary>
        /// Gets or sets the lookups.
        /// </summary>
        /// <value>The lookups.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<LookupIdentity> Lookups { get; set; }
        /// <summary>
        /// Gets or sets the personas.
        /// </summary>
        /// <value>The personas.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<PersonaIdentity> Personas { get; set; }
        /// <summary>
        /// Gets or sets the processes.
        /// </summary>
        /// <value>The processes.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<ProcessIdentity> Processes { get; set; }

        /// <summary>
        /// Gets or sets the work allocation rules.
        /// </summary>
        /// <value>The work allocation rules.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<WorkAllocationRuleIdentity> WorkAllocationRules { get; set; }

        /// <summary>
        /// Gets or sets the work types.
        /// </summary>
        /// <value>The work types.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<WorkQueueDefinitionIdentity> WorkTypes { get; set; }

        /// <summary>
        /// Gets or sets the web services.
        /// </summary>
        /// <value>
        /// The web services.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<WebServiceIdentity> WebServices { get; set; }

        /// <summary>
        /// Gets or sets the resources.
        /// </summary>
        /// <value>The resources.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<ResourceIdentity> Resources { get; set; }
        /// <summary>
        /// Gets or sets the capture control layouts.
        /// </summary>
        /// <value>The capture control layouts.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "As per design")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<CaptureControlLayoutIdentity> CaptureControlLayouts { get; set; }

        /// <summary>
        /// Gets or sets the scan VRS profiles.
        /// </summary>
        /// <value>The scan VRS profiles.</value>
        [DataMember]
        public SpaPackageItemImportOptionsCollection<ScanVrsProfileIdentity> ScanVrsProfiles { get; set; }

        /// <summary>
        /// Gets or sets the sites.
        /// </summary>
        /// <value>The sites.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<SiteIdentity> Sites { get; set; }
        /// <summary>
        /// Gets or sets the CustomServices.
        /// </summary>
        /// <value>The CustomServices.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<CustomServiceIdentity> CustomServices { get; set; }
        /// <summary>
        /// Gets or sets the custom service groups.
        /// </summary>
        /// <value>The custom service groups.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<CustomServiceGroupIdentity> CustomServiceGroups { get; set; }

        /// <summary>
        /// Gets or sets the separation profiles.
        /// </summary>
        /// <value>The separation profiles.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<SeparationProfileIdentity> SeparationProfiles { get; set; }

        /// <summary>
        /// Gets or sets the skins.
        /// </summary>
        /// <value>
        /// The skins.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<SkinIdentity> Skins { get; set; }

        /// <summary>
        /// Gets or sets the targets.
        /// </summary>
        /// <value>The targets.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<TargetDefinitionIdentity> Targets { get; set; }

        /// <summary>
        /// Gets or sets the themes.
        /// </summary>
        /// <value>The themes.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<ThemeIdentity> Themes { get; set; }

        /// <summary>
        /// Gets the global variables.
        /// </summary>
        /// <value>The global variables.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<SessionVariableIdentity> GlobalVariables { get; set; }

        /// <summary>
        /// Gets or sets the global variables collection.
        /// </summary>
        /// <value>The global variables.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<SessionVariable> GlobalVariablesCollection { get; set; }

        /// <summary>
        /// Gets or sets the regular expressions.
        /// </summary>
        /// <value>The regular expressions.</value>
        [DataMember]
        public SpaPackageItemImportOptionsCollection<RegularExpressionIdentity> RegularExpressions { get; set; }

        /// <summary>
        /// Gets the server variables.
        /// </summary>
        /// <value>The server variables.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<VariableIdentity> ServerVariables { get; set; }

        /// <summary>
        /// Gets the server variables collection.
        /// </summary>
        /// <value>The server variables.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<Variable> ServerVariablesCollection { get; set; }

        /// <summary>
        /// Gets or sets the thread pools.
        /// </summary>
        /// <value>The thread pools.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<ThreadPoolIdentity> ThreadPools { get; set; }

        /// <summary>
        /// Gets or sets the tags.
        /// </summary>
        /// <value>The tags.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<TagIdentity> Tags { get; set; }

        /// <summary>
        /// Gets or sets the Localisations.
        /// </summary>
        /// <value>The localisations.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisations", Justification = "Required")]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<LocalisationIdentity> Localisations { get; set; }

        /// <summary>
        /// Gets or sets the import options for processes.
        /// </summary>
        /// <value>The import options for processes.</value>
        [DataMember]
        [System.Xml.Serialization.XmlIgnore]
        public ProcessImportOptions ProcessImportOptions
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the import options for forms.
        /// </summary>
        /// <value>The import options for forms.</value>
        [DataMember]
        [System.Xml.Serialization.XmlIgnore]
        public FormImportOptions FormImportOptions
        {
            get;
            set;
        } 	
        /// <summary>
        /// Gets or sets the queries.
        /// </summary>
        /// <value>The queries.</value>
        [DataMember]
        public SpaPackageItemImportOptionsCollection<QueryInfo> Queries
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to [overwrite non versioned items].
        /// </summary>
        /// <value><c>true</c> if [overwrite non versioned items]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool OverwriteNonVersionedItems
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether to [overwrite existing server variables].
        /// </summary>
        /// <value>
        /// <c>true</c> if [overwrite existing server variables]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool OverwriteExistingServerVariables
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Miscellaneous files.
        /// </summary>
        /// <value>The Miscellaneous files.</value>
        [DataMember]
        public SpaPackageItemImportOptionsCollection<AssetIdentity> MiscellaneousFiles { get; set; }

        /// <summary>
        /// Gets the join service packages.
        /// </summary>
        /// <value>The join service packages.</value>
        [DataMember]
        public SpaPackageItemImportOptionsCollection<SpaPackageIdentity> Packages { get; set; }

        /// <summary>
        /// Gets or sets the system export options
        /// </summary>
        [DataMember]
        public SystemExportOptions SystemExportOptions { get; set; }
        /// <summary>
        /// Used to decide what kind of package deployment needs to be performed either in build or run time.
        /// </summary>
        [DataMember(IsRequired = false)]
        public SpaPackageImportType SpaPackageImportType { get; set; }

        /// <summary>
        /// Stores the deployment artifact infomration to perform package based deployment.
        /// </summary>
        /// <value>Deployment Artifact information.</value>
        [DataMember(IsRequired = false)]
        public PackageDeployment SelectedDeployment { get; set; }

        /// <summary>
        /// Customer settings during package deployment.
        /// </summary>
        /// <value>To Overwrite or not.</value>
        [DataMember]
        public bool OverwriteExistingDevices { get; set; }

        /// <summary>
        /// Customer settings during package deployment.
        /// </summary>
        /// <value>To Overwrite or not.</value>
        [DataMember]
        public bool OverwriteExistingDeviceProfiles { get; set; }

        /// <summary>
        /// Customer settings during package deployment.
        /// </summary>
        /// <value>To Overwrite or not.</value>
        [DataMember]
        public bool OverwriteExistingDeviceSettings { get; set; }

        /// <summary>
        /// Customer settings during package deployment.
        /// </summary>
        /// <value>To Overwrite or not.</value>
        [DataMember]
        public bool OverwriteWebServiceReferences { get; set; }

        /// <summary>
        /// Select SPA Device settings.
        /// </summary>
        /// <value>Device settings.</value>
        [DataMember]
        public SpaPackageItemImportOptionsCollection<DeviceOverridableSettings> DeviceSettings { get; set; }

        /// <summary>
        /// Select SPA Export Connector properties.
        /// </summary>
        /// <value>Connector properties.</value>
        [DataMember]
        public SpaPackageItemImportOptionsCollection<ConnectorDeploymentProperty> ExportConnectorDeploymentProperties{ get; set; }

        /// <summary>
        /// Gets the web services to import.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public SpaPackageItemImportOptionsCollection<WebService> WebServiceReferences { get; set; }

        /// <summary>
        /// Coption for restore the solution.
        /// </summary>
        /// <value>The Solution.</value>
        [DataMember]
        public CaptureSolution CaptureSolution { get; set; }
        
        /// <summary>
        /// Option for restore Import connections.
        /// </summary>
        /// <value>The import connections.</value>
        [DataMember]
        public SpaPackageItemImportOptionsCollection<ImportConnectionIdentity> ImportConnections { get; set; }

        /// <summary>
        /// Option for restore Import sources. 
        /// </summary>
        /// <value>The import sources.</value>
        [DataMember]
        public SpaPackageItemImportOptionsCollection<ImportSourceSummary> ImportSources { get; set; }

        /// <summary>
        /// Gets or sets the OAuthServers.
        /// </summary>
        [DataMember]
        public SpaPackageItemImportOptionsCollection<OAuthServer> OAuthServers { get; set; }

        /// <summary>
        /// Gets or sets the Data Models.
        /// </summary>
        [DataMember]
        public SpaPackageItemImportOptionsCollection<DataModelIdentity> DataModels { get; set; }
        /// <summary>
        /// Option to restore a QuickApp.
        /// </summary>
        /// <value>The QuickApp.</value>
        [DataMember]
        public QuickAppIdentity QuickApp { get; set; }

        /// <summary>
        /// Gets or sets the AI providers to import. HasArtifactItem matches them by Id under
        /// SpaPackageArtifactType.AIProvider.
        /// </summary>
        [DataMember]
        public SpaPackageItemImportOptionsCollection<AIProviderIdentity> AIAgentProviders { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether it is deployment mode.
        /// </summary>
        /// <value>The is deployment mode.</value>
        public bool IsDeploymentMode { get; set; }

        /// <summary>
        /// Artifacts the of item.
        /// </summary>
        /// <param name="itemId">The item ID.</param>
        /// <param name="artifact">The artifact.</param>
        /// <returns>Set of artifacts and Packages environments.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        public bool HasArtifactItem(string itemId, SpaPackageArtifactType artifact)
        {
            // Each case looks for itemId in the collection that backs that artifact type. Asset is
            // the exception and checks three collections. A case reports true when FindIndex
            // returns 0 or more. FindIndex returns -1 when nothing matches, so an empty collection
            // always gives false. Keys compared with == on strings use ordinal, case-sensitive
            // comparison, so "Abc" does not match "abc". A null itemId matches only entries whose
            // key is also null. If a collection property has been set to null through its public
            // setter, its case throws NullReferenceException instead of returning false.
            switch (artifact)
            {
                case SpaPackageArtifactType.Process:
                    return this.Processes.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.BusinessRule:
                    return this.BusinessRules.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.ChecklistItem:
                    return this.ChecklistItems.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.ChecklistTemplate:
                    return this.CheckLists.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.Lookup:
                    return this.Lookups.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.Entity:
                    // Entity identities expose their key as ID, unlike the Id used by most other
                    // cases.
                    return this.Entities.FindIndex(x => itemId == x.Identity.ID) > -1;
                case SpaPackageArtifactType.ThreadPool:
                    // Convert.ToInt16 is called inside the predicate, once per entry. It never
                    // runs when ThreadPools is empty, and the result is then false for any itemId.
                    // When entries exist, "7" compares as 7 and a null itemId converts to 0. Text
                    // that is not a whole number throws FormatException. A value outside -32768 to
                    // 32767, such as "40000", throws OverflowException.
                    return this.ThreadPools.FindIndex(x => Convert.ToInt16(itemId, CultureInfo.InvariantCulture) == x.Identity.Id) > -1;
                case SpaPackageArtifactType.Tag:
                    // Tags are keyed by Name, so itemId must carry the tag name.
                    return this.Tags.FindIndex(x => itemId == x.Identity.Name) > -1;
                case SpaPackageArtifactType.RegularExpression:
                    return this.RegularExpressions.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.Persona:
                    return this.Personas.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.Query:
                    // QueryInfo wraps its identity, so the key is the Id one level further down.
                    // ImportSource and OAuthServer below follow the same pattern.
                    return this.Queries.FindIndex(x => itemId == x.Identity.Identity.Id) > -1;
                case SpaPackageArtifactType.Skin:
                    return this.Skins.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.WorkType:
                    return this.WorkTypes.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.JobSchedule:
                    // A job schedule counts as selected when itemId equals either its Id written
                    // as invariant-culture text or its ScheduleId, so callers may pass either key.
                    // Convert.ToString returns a string argument unchanged, and null stays null.
                    // The second pass over JobSchedules only runs when the first finds nothing.
                    return this.JobSchedules.FindIndex(x => Convert.ToString(itemId, CultureInfo.InvariantCulture) == Convert.ToString(x.Identity.Id, CultureInfo.InvariantCulture)) > -1 || 
                        this.JobSchedules.FindIndex(x => Convert.ToString(itemId, CultureInfo.InvariantCulture) == x.Identity.ScheduleId) > -1;
                case SpaPackageArtifactType.WorkAllocationRule:
                    return this.WorkAllocationRules.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.Event:
                    return this.Events.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.Target:
                    return this.Targets.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.Alert:
                    return this.Alerts.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.Theme:
                    return this.Themes.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.Site:
                    return this.Sites.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.Category:
                    return this.Categories.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.Resource:
                    return this.Resources.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.ServerVariable:
                    // This case searches ServerVariablesCollection, which holds full Variable
                    // entries keyed by their nested Identity.Id. An item held only in
                    // ServerVariables is not found here.
                    return this.ServerVariablesCollection.FindIndex(x => itemId == x.Identity.Identity.Id) > -1;
                case SpaPackageArtifactType.CaptureControlLayout:
                    return this.CaptureControlLayouts.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.ScanVrsProfile:
                    return this.ScanVrsProfiles.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.SeparationProfile:
                    return this.SeparationProfiles.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.BarcodePatchcodeProfile:
                    return this.BarcodePatchcodeProfiles.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.PdfGenerationProfile:
                    return this.PDFGenerationProfiles.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.DocumentConversionProfile:
                    return this.DocumentConversionProfiles.FindIndex(x => itemId == x.Identity.Id) > -1;               
                case SpaPackageArtifactType.ClassificationGroup:
                    return this.ClassificationGroups.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.ExtractionGroup:
                    return this.ExtractionGroups.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.Folder:
                    return this.Folders.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.Formatter:
                    return this.Formatters.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.FieldValidators:
                    return this.FieldValidators.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.Variant:
                    return this.DocumentTypeVariants.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.GlobalVariable:
                    // This case searches GlobalVariablesCollection, keyed by the nested
                    // Identity.Id of each SessionVariable. An item held only in GlobalVariables is
                    // not found here.
                    return this.GlobalVariablesCollection.FindIndex(x => itemId == x.Identity.Identity.Id) > -1;
                case SpaPackageArtifactType.WebService:
                    // This case searches WebServiceReferences, keyed by WebServiceIdentity.Id. An
                    // item held only in WebServices is not found here.
                    return this.WebServiceReferences.FindIndex(x => itemId == x.Identity.WebServiceIdentity.Id) > -1;
                case SpaPackageArtifactType.Navigation:
                    return this.Navigations.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.Devices:
                    // Device settings are keyed by Name, so itemId must carry the device name.
                    return this.DeviceSettings.FindIndex(x => itemId == x.Identity.Name) > -1;
                case SpaPackageArtifactType.ExportConnectors:
                    // Export connector properties are keyed by ConnectorId.
                    return this.ExportConnectorDeploymentProperties.FindIndex(x => itemId == x.Identity.ConnectorId) > -1;
                case SpaPackageArtifactType.CustomServices:
                    return this.CustomServices.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.CustomServiceGroups:
                    return this.CustomServiceGroups.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.Asset:
                    // Asset selection is spread over three lists. DotNetReferences is matched on
                    // ReferenceId, while MiscellaneousFiles and Assets are matched on Id. A hit in
                    // any one of them is enough, and the || chain stops at the first hit.
                    if (this.DotNetReferences.FindIndex(x => itemId == x.Identity.ReferenceId) > -1
                    || this.MiscellaneousFiles.FindIndex(x => itemId == x.Identity.Id) > -1
                    ||
                    this.Assets.FindIndex(x => itemId == x.Identity.Id) > -1)
                        return true;
                    else
                        return false;
                case SpaPackageArtifactType.Package:
                    return this.Packages.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.ImportConnection:
                    return this.ImportConnections.FindIndex(x => itemId == x.Identity.Id) > -1;
                case SpaPackageArtifactType.ImportSource:
                    return this.ImportSources.FindIndex(x => itemId == x.Identity.Identity.Id) > -1;                
                case SpaPackageArtifactType.OAuthServer:
                    return this.OAuthServers.FindIndex(x => itemId == x.Identity.Identity.Id) > -1;
                case SpaPackageArtifactType.DataModel:
                    return this.DataModels.FindIndex(x => itemId == x.Identity.Id) > -1;                
                case SpaPackageArtifactType.AIProvider:
                    return this.AIAgentProviders.FindIndex(x => itemId == x.Identity.Id) > -1;                
                // Any artifact type without a case here reports false, even when a matching
                // collection exists on this class. A newly added type needs its own case before it
                // can be found.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Clears the selected items.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "this is not a complex method")]
        public void ClearSelectedItems()
        {
            // This empties the existing collection instances in place rather than replacing them,
            // so code holding a reference to one of them sees it empty as well. Localisations,
            // WebServices, WebServiceReferences, GlobalVariablesCollection,
            // ServerVariablesCollection, DeviceSettings, ExportConnectorDeploymentProperties and
            // OAuthServers keep their entries. The overwrite flags, SpaPackageImportType,
            // SystemExportOptions, CaptureSolution, QuickApp, ProcessImportOptions,
            // FormImportOptions, SelectedDeployment and Languages are also left as they are. As a
            // result, HasArtifactItem can still return true for ServerVariable, GlobalVariable,
            // WebService, Devices, ExportConnectors and OAuthServer after this call. A collection
            // that has been set to null throws NullReferenceException here.
            this.Alerts.Clear();
            this.Assets.Clear();
            this.DotNetReferences.Clear();
            this.BusinessRules.Clear();
            this.Categories.Clear();
            this.ChecklistItems.Clear();
            this.CheckLists.Clear();
            this.ClassificationGroups.Clear();
            this.Entities.Clear();
            this.Events.Clear();
            this.ExtractionGroups.Clear();
            this.Folders.Clear();
            this.Formatters.Clear();
            this.FieldValidators.Clear();
            this.Forms.Clear();
            this.FormTemplates.Clear();
            this.JobSchedules.Clear();
            this.Navigations.Clear();
            this.PDFGenerationProfiles.Clear();
            this.Personas.Clear();
            this.Processes.Clear();
            this.Resources.Clear();
            this.ScanVrsProfiles.Clear();
            this.CaptureControlLayouts.Clear();
            this.Sites.Clear();
            this.Skins.Clear();
            this.Targets.Clear();
            this.Themes.Clear();
            this.WorkAllocationRules.Clear();
            this.WorkTypes.Clear();
            this.SeparationProfiles.Clear();
            this.GlobalVariables.Clear();
            this.DocumentConversionProfiles.Clear();
            this.BarcodePatchcodeProfiles.Clear();
            this.RegularExpressions.Clear();
            this.ServerVariables.Clear();
            this.ThreadPools.Clear();
            this.Tags.Clear();
            this.Lookups.Clear();
            this.Queries.Clear();
            this.MiscellaneousFiles.Clear();
            this.Packages.Clear();
            this.CustomServices.Clear();
            this.CustomServiceGroups.Clear();
            this.ImportConnections.Clear();
            this.ImportSources.Clear();
            this.DataModels.Clear();
            this.AIAgentProviders.Clear();
            this.DocumentTypeVariants.Clear();
        }

        #region helpermethods
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Ok")]
        private void Initialize()
        {
            // Every collection starts out as a new, empty instance, so a fresh or deserialized
            // object has no selected items and lookups return false instead of failing. A new
            // DataMember collection has to be created here, or it will be null on both the
            // constructor and the deserialization path. It also needs its own case in
            // HasArtifactItem and a Clear call in ClearSelectedItems if it should take part in
            // those. The order of these assignments has no effect.
            this.Alerts = new SpaPackageItemImportOptionsCollection<AlertDefinitionIdentity>();
            this.Assets = new SpaPackageItemImportOptionsCollection<AssetIdentity>();
            this.DotNetReferences = new SpaPackageItemImportOptionsCollection<DotNetReferenceIdentity>();
            this.BusinessRules = new SpaPackageItemImportOptionsCollection<BusinessRuleIdentity>();
            this.Categories = new SpaPackageItemImportOptionsCollection<CategoryIdentity>();
            this.ChecklistItems = new SpaPackageItemImportOptionsCollection<ChecklistItemIdentity>();
            this.CheckLists = new SpaPackageItemImportOptionsCollection<ChecklistTemplateIdentity>();
            this.ClassificationGroups = new SpaPackageItemImportOptionsCollection<ClassificationGroupIdentity>();
            this.Entities = new SpaPackageItemImportOptionsCollection<SPPEntityDefinitionIdentity>();
            this.Events = new SpaPackageItemImportOptionsCollection<EventDefinitionIdentity>();
            this.ExtractionGroups = new SpaPackageItemImportOptionsCollection<Model.Capture.DocumentGroupIdentity>();
            this.Folders = new SpaPackageItemImportOptionsCollection<FolderTypeIdentity>();
            this.Formatters = new SpaPackageItemImportOptionsCollection<FormatterIdentity>();
            this.FieldValidators = new SpaPackageItemImportOptionsCollection<ValidatorIdentity>();
            this.Forms = new SpaPackageItemImportOptionsCollection<FormIdentity>();
            this.FormTemplates = new SpaPackageItemImportOptionsCollection<FormTemplateIdentity>();
            this.JobSchedules = new SpaPackageItemImportOptionsCollection<JobScheduleIdentity>();
            this.Navigations = new SpaPackageItemImportOptionsCollection<NavigationMenuIdentity>();
            this.PDFGenerationProfiles = new SpaPackageItemImportOptionsCollection<PdfGenerationProfileIdentity>();
            this.Personas = new SpaPackageItemImportOptionsCollection<PersonaIdentity>();
            this.Processes = new SpaPackageItemImportOptionsCollection<ProcessIdentity>();
            this.Resources = new SpaPackageItemImportOptionsCollection<ResourceIdentity>();
            this.CaptureControlLayouts = new SpaPackageItemImportOptionsCollection<CaptureControlLayoutIdentity>();
            this.ScanVrsProfiles = new SpaPackageItemImportOptionsCollection<ScanVrsProfileIdentity>();
            this.Sites = new SpaPackageItemImportOptionsCollection<SiteIdentity>();
            this.Skins = new SpaPackageItemImportOptionsCollection<SkinIdentity>();
            this.Targets = new SpaPackageItemImportOptionsCollection<TargetDefinitionIdentity>();
            this.Themes = new SpaPackageItemImportOptionsCollection<ThemeIdentity>();
            this.WorkAllocationRules = new SpaPackageItemImportOptionsCollection<WorkAllocationRuleIdentity>();
            this.WorkTypes = new SpaPackageItemImportOptionsCollection<WorkQueueDefinitionIdentity>();
            this.SeparationProfiles = new SpaPackageItemImportOptionsCollection<SeparationProfileIdentity>();
            this.GlobalVariables = new SpaPackageItemImportOptionsCollection<SessionVariableIdentity>();
            this.GlobalVariablesCollection = new SpaPackageItemImportOptionsCollection<SessionVariable>();
            this.RegularExpressions = new SpaPackageItemImportOptionsCollection<RegularExpressionIdentity>();
            this.ServerVariables = new SpaPackageItemImportOptionsCollection<VariableIdentity>();
            this.ServerVariablesCollection = new SpaPackageItemImportOptionsCollection<Variable>();
            this.ThreadPools = new SpaPackageItemImportOptionsCollection<ThreadPoolIdentity>();
            this.Tags = new SpaPackageItemImportOptionsCollection<TagIdentity>();
            this.Lookups = new SpaPackageItemImportOptionsCollection<LookupIdentity>();
            this.Localisations = new SpaPackageItemImportOptionsCollection<LocalisationIdentity>();
            this.Queries = new SpaPackageItemImportOptionsCollection<QueryInfo>();
            this.MiscellaneousFiles = new SpaPackageItemImportOptionsCollection<AssetIdentity>();            
            // SystemExportOptions gets a default instance here. ProcessImportOptions,
            // FormImportOptions, SelectedDeployment and Languages are not created here, so they
            // stay null until assigned or read from the payload.
            this.SystemExportOptions = new SystemExportOptions();
            this.Packages = new SpaPackageItemImportOptionsCollection<SpaPackageIdentity>();
            this.WebServices = new SpaPackageItemImportOptionsCollection<WebServiceIdentity>();
            this.WebServiceReferences = new SpaPackageItemImportOptionsCollection<WebService>();
            this.DocumentTypeVariants = new SpaPackageItemImportOptionsCollection<VariantIdentity>();
            this.DeviceSettings = new SpaPackageItemImportOptionsCollection<DeviceOverridableSettings>();
            this.ExportConnectorDeploymentProperties = new SpaPackageItemImportOptionsCollection<ConnectorDeploymentProperty>();
            this.DocumentConversionProfiles = new SpaPackageItemImportOptionsCollection<DocumentConversionProfileIdentity>();
            this.BarcodePatchcodeProfiles = new SpaPackageItemImportOptionsCollection<BarcodePatchcodeProfileIdentity>();
            this.CustomServices = new SpaPackageItemImportOptionsCollection<CustomServiceIdentity>();
            this.CustomServiceGroups = new SpaPackageItemImportOptionsCollection<CustomServiceGroupIdentity>();
            this.ImportConnections = new SpaPackageItemImportOptionsCollection<ImportConnectionIdentity>();
            this.ImportSources = new SpaPackageItemImportOptionsCollection<ImportSourceSummary>();
            this.OAuthServers = new SpaPackageItemImportOptionsCollection<OAuthServer>();
            this.DataModels = new SpaPackageItemImportOptionsCollection<DataModelIdentity>();
            // CaptureSolution and QuickApp always receive empty instances, even when a package
            // carries neither. A null check alone therefore cannot tell whether a package supplied
            // one.
            this.CaptureSolution = new CaptureSolution();
            this.QuickApp = new QuickAppIdentity();
            this.AIAgentProviders = new SpaPackageItemImportOptionsCollection<AIProviderIdentity>();
            this.ProjectsInfo = new SpaPackageItemImportOptionsCollection<ProjectIdentity>();
        }
        #endregion
        #endregion
        /// <summary>
        /// Called when [deserializing].
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer creates this object without running its constructor. Without
            // this call, every collection the payload leaves out would be null, and
            // HasArtifactItem or ClearSelectedItems would then throw NullReferenceException. This
            // runs before member values are read in. Members present in the payload therefore
            // replace the empty defaults, and members absent from it keep them. An explicit nil
            // element in the payload still sets its property to null. IsDeploymentMode has no
            // DataMember, so it is never carried over and comes back false. Members are matched by
            // property name, so renaming a property changes the contract. Older payloads will then
            // leave the renamed member at its default without any error.
            this.Initialize();
        }
    }
}
