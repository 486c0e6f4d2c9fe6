/*
 * Collects the outcome of a package import, per artifact. Each kind of artifact has one result
 * collection, and there are single results for the QuickApp and the capture solution, plus a
 * language collection and a rollback log. The public constructor and the [OnDeserializing]
 * callback both run Initialize. So a new instance and one being read by DataContractSerializer
 * both start with empty collections, which any members present in the incoming data then replace.
 * CheckIfAnyArtefactFailedToImport reads this state afterwards: it walks every public property by
 * reflection and returns true as soon as one item carries a non-empty error list.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
    using Capture.BarcodePatchcodeProfiles;
    using Forms;
    using Package;
    using Processes;
    using WorkAllocation;
    using Skins;
    using BusinessRules;
    using Assets;
    using Navigation;
    using Lookups;
    using References.WebServices;
    using Resources;
    using Entities;
    using WorkQueueDefinitions;
    using Checklists;
    using Capture;
    using Capture.Formatting;
    using Capture.Validation;
    using BusinessEvents;
    using Categories;
    using Capture.Scanning;
    using Variables;
    using Capture.Separation;
    using Capture.PdfGeneration;
    using Capture.Import;
    using Capture.Export;
    using Queries;
    using Capture.ManageConfigurableKeys;
    using Capture.Variant;
    using Devices;
    using Personas;
    using Activities;
    using Server;
    using Server.TextCodes;
    using CurrencyCodes;
    using OAuthServer;
    using QuickApps;
    using CaptureSolutions;
    using References.DotNet;
    using JobSchedulers;
    using Integration.GenerativeAI;

    /// <summary>
    /// Result of a import package action performed by <see cref="IPackageManager"/> object.
    /// </summary>
    [DataContract]
    public class SpaPackageImportResult
	{
		/// <summary>
		/// Initialize an instance of the <see cref="SpaPackageImportResult"/> class.
		/// </summary>
		public SpaPackageImportResult()
		{
			// Inconsistent use of a parameterized constructor causes an exception
			// during deserialization because of the OnDeserializing() method.
			Initialize();
		}

		/// <summary>
		/// Tells whether any artifact of the import, of whatever kind, failed with at least one error.
		/// </summary>
		/// <returns>True when some artifact's Error lists an error.</returns>
		public bool CheckIfAnyArtefactFailedToImport()
		{
			// Reflection on the runtime type picks up every public property, static ones too. That
			// includes any declared in a subclass and any without [DataMember], such as
			// ExportConnectorDeploymentProperties, so a new artifact kind is checked without
			// editing this method. The order GetProperties returns is not fixed, which is harmless
			// here because only the boolean result matters, not which failing item is met first.
			foreach (System.Reflection.PropertyInfo property in this.GetType().GetProperties())
			{
				// Indexed properties are treated as null and skipped below, because calling
				// GetValue on an indexer without index arguments throws. Properties that are
				// simply null, such as Languages or RollbackLog when never assigned, also yield
				// null here and cause no exception.
				object value = property.GetIndexParameters().Length == 0 ? property.GetValue(this, null) : null;
				// The `as` cast leaves items null for any value that is not enumerable, null
				// itself included, which selects the single-value branch on the next line.
				System.Collections.IEnumerable items = value as System.Collections.IEnumerable;
				// Collections are opened so that their elements are examined, not the collection
				// object. Any other value, such as a non-enumerable single result, is wrapped in a
				// one-element array and examined itself. Strings are excluded because they
				// enumerate as characters, which would only be tested one by one for an Error
				// property they do not have. Example: a collection with three elements gives three
				// passes, and a null property gives one pass with a null item.
				foreach (object item in items != null && !(value is string) ? items : new[] { value })
				{
					// The error is found by name on the item's runtime type rather than through a
					// shared interface. Any element type works, derived ones included, as long as
					// it has a public property named exactly Error. Items without one, and null
					// items, produce null here and are passed over.
					System.Reflection.PropertyInfo errorProperty = item == null ? null : item.GetType().GetProperty("Error");
					// The value must be an ImportErrorsInfo. An Error property of some other type,
					// or one holding null, fails the `as` cast and counts as no error. If the
					// Error getter itself throws, reflection wraps that in a
					// TargetInvocationException, which leaves this method.
					DalsaTix.Core.Model.Processes.ImportErrorsInfo error = errorProperty == null ? null : errorProperty.GetValue(item, null) as DalsaTix.Core.Model.Processes.ImportErrorsInfo;
					// An ImportErrorsInfo that exists but whose Errors is null or empty means the
					// item was recorded without failing, so only a count of at least one marks a
					// failure. Example: Forms holds two items, the first with Error null and the
					// second with one entry in Errors. The first is skipped and the second returns
					// true here.
					if (error != null && error.Errors != null && error.Errors.Count > 0)
					{
						// Returns at the first failure found, so later items and properties are
						// not read once any error turns up.
						return true;
					}
				}
			}

			// Reached only when no examined item had an Error with entries. This includes a fresh
			// instance where every collection created by Initialize is still empty.
			return false;
		}

		/// <summary>
		/// Processes.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<ProcessIdentity> Processes { get; set; }

		/// <summary>
		/// Rules.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<WorkAllocationRuleIdentity> WorkAllocationRules { get; set; }

		/// <summary>
		/// Skins.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<SkinIdentity> Skins { get; set; }

		/// <summary>
		/// Business rules.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<BusinessRuleIdentity> BusinessRules { get; set; }

		/// <summary>
		/// Assets.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<AssetIdentity> Assets { get; set; }

		/// <summary>
		/// Forms.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<FormIdentity> Forms { get; set; }

		/// <summary>
		/// Navigations.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<NavigationMenuIdentity> Navigations { get; set; }
		/// <summary>
		/// Sites.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<SiteIdentity> Sites { get; set; }

		/// <summary>
		/// Themes.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<ThemeIdentity> Themes { get; set; }

		/// <summary>
		/// Languages.
		/// </summary>
		[DataMember]
		public LanguageCollection Languages { get; set; }

		/// <summary>
		/// Lookups.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<LookupIdentity> Lookups { get; set; }

		/// <summary>
		/// Web services.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<WebServiceIdentity> WebServices { get; set; }

		/// <summary>
		/// Resources.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<ResourceIdentity> Resources { get; set; }

		/// <summary>
		/// Entities.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<SPPEntityDefinitionIdentity> Entities { get; set; }

		/// <summary>
		/// Work Queue Definitions.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<WorkQueueDefinitionIdentity> WorkTypes { get; set; }

		/// <summary>
		/// Checklists.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "CheckLists", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<ChecklistTemplateIdentity> CheckLists { get; set; }

		/// <summary>
		/// Folders.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<FolderTypeIdentity> Folders { get; set; }

		/// <summary>
		/// Extraction Groups.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<DocumentGroupIdentity> ExtractionGroups { get; set; }

		/// <summary>
		/// Classification Groups.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<ClassificationGroupIdentity> ClassificationGroups { get; set; }

		/// <summary>
		/// Formatters.
		/// </summary>
		/// <remarks>
		/// These are document field formatters.
		/// </remarks>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<FormatterIdentity> Formatters { get; set; }

		/// <summary>
		/// Validators.
		/// </summary>
		/// <remarks>
		/// These are document field validators.
		/// </remarks>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<ValidatorIdentity> FieldValidators { get; set; }

		/// <summary>
		/// Checklist items.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<ChecklistItemIdentity> ChecklistItems { get; set; }

		/// <summary>
		/// Business events.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<EventDefinitionIdentity> Events { get; set; }

		/// <summary>
		/// Business event targets.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<TargetDefinitionIdentity> Targets { get; set; }

		/// <summary>
		/// Business event alerts.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<AlertDefinitionIdentity> Alerts { get; set; }

		/// <summary>
		/// Categories.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<CategoryIdentity> Categories { get; set; }

		/// <summary>
		/// Custom layouts.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<CaptureControlLayoutIdentity> CaptureControlLayouts { get; set; }

		/// <summary>
		/// Scan Profiles.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<ScanVrsProfileIdentity> ScanVrsProfiles { get; set; }

		/// <summary>
		/// Thread pools.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<ThreadPoolIdentity> ThreadPools { get; set; }

		/// <summary>
		/// Personas.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<PersonaIdentity> Personas { get; set; }

		/// <summary>
		/// Regular expressions.	
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<RegularExpressionIdentity> RegularExpressions { get; set; }

		/// <summary>
		/// Job schedules.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<JobScheduleIdentity> JobSchedules { get; set; }

		/// <summary>
		/// Global variables.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<SessionVariableIdentity> GlobalVariables { get; set; }

		/// <summary>
		/// Localisation strings.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<LocalisationIdentity> LocalisationStrings { get; set; }

		/// <summary>
		/// Server variables.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<VariableIdentity> ServerVariables { get; set; }

		/// <summary>
		/// Separation profiles
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<SeparationProfileIdentity> SeparationProfiles { get; set; }

		/// <summary>
		/// Barcode/patchcode profiles
		/// </summary>
		[DataMember]
		public SpaPackageItemImportErrorCollection<BarcodePatchcodeProfileIdentity> BarcodePatchcodeProfiles { get; set; }

		/// <summary>
		/// Document Generation Profiles.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<PdfGenerationProfileIdentity> PdfGenerationProfiles { get; set; }

		/// <summary>
		/// Document Conversion Profiles.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<DocumentConversionProfileIdentity> DocumentConversionProfiles { get; set; }

		/// <summary>
		/// Queries
		/// </summary>
		[DataMember]
		public SpaPackageItemImportErrorCollection<QueryIdentity> Queries { get; set; }

		/// <summary>
		/// Form Templates
		/// </summary>
		[DataMember]
		public SpaPackageItemImportErrorCollection<FormTemplateIdentity> FormTemplates { get; set; }

		/// <summary>
		/// Note Types
		/// </summary>
		[DataMember]
		public SpaPackageItemImportErrorCollection<NoteType> NoteTypes { get; set; }

		/// <summary>
		/// Hot Keys
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "HotKeys", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<HotKeyMapping> HotKeys { get; set; }

		/// <summary>
		/// Packages
		/// </summary>
		[DataMember]
		public SpaPackageItemImportErrorCollection<SpaPackageIdentity> Packages { get; set; }

		/// <summary>
		/// Variants
		/// </summary>
		[DataMember]
		public SpaPackageItemImportErrorCollection<VariantIdentity> Variants { get; set; }

		/// <summary>
		/// PageRenditions
		/// </summary>
		[DataMember]
		public SpaPackageItemImportErrorCollection<PageRendition> PageRenditions { get; set; }

		/// <summary>
		/// Device override settings results. Like the other collections, it is created in
		/// Initialize, so it is empty rather than null after construction or deserialization,
		/// unless a caller assigns null through the public setter.
		/// </summary>
		[DataMember]
		public SpaPackageItemImportErrorCollection<DeviceOverridableSettings> DeviceSettings { get; set; }

		/// <summary>
		/// Export Connector Deployment Properties.
		/// </summary>
		public SpaPackageItemImportErrorCollection<ConnectorDeploymentProperty> ExportConnectorDeploymentProperties { get; set; }

		/// <summary>
		/// Custom services.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<CustomServiceIdentity> CustomServices { get; set; }

		/// <summary>
		/// Custom service groups.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
		[DataMember]
		public SpaPackageItemImportErrorCollection<CustomServiceGroupIdentity> CustomServiceGroups { get; set; }

		/// <summary>
		/// Import connections.
		/// </summary>
		[DataMember]
		public SpaPackageItemImportErrorCollection<ImportConnectionIdentity> ImportConnections { get; set; }

		/// <summary>
		/// Import sources.
		/// </summary>
		[DataMember]
		public SpaPackageItemImportErrorCollection<ImportSourceIdentity> ImportSources { get; set; }

		/// <summary>
		/// OAuth servers.
		/// </summary>
		[DataMember]
		public SpaPackageItemImportErrorCollection<OAuthServerIdentity> OAuthServers { get; set; }

		/// <summary>
		/// Data models.
		/// </summary>
		[DataMember]
		public SpaPackageItemImportErrorCollection<DataModelIdentity> DataModels { get; set; }

		/// <summary>
		/// Currency codes.
		/// </summary>
		[DataMember]
		public SpaPackageItemImportErrorCollection<CurrencyCode> CurrencyCodes { get; set; }

		/// <summary>
		/// Text codes.
		/// </summary>
		[DataMember]
		public SpaPackageItemImportErrorCollection<TextCode> TextCodes { get; set; }

		/// <summary>
		/// QuickApp.
		/// </summary>
		[DataMember]
		public SpaPackageItemImportError<QuickAppIdentity> QuickApp { get; set; }

		/// <summary>
		/// Capture solution.
		/// </summary>
		[DataMember]
		public SpaPackageItemImportError<CaptureSolutionIdentity> CaptureSolution { get; set; }

		/// <summary>
		/// Capture reporting tags.
		/// </summary>
		[DataMember]
		public SpaPackageItemImportErrorCollection<ReportingTag> ReportingTags { get; set; }

		/// <summary>
		/// Rollback log.
		/// </summary>
		[DataMember]
		public RollbackLog RollbackLog { get; set; }

		/// <summary>
		/// Local .NET assemblies (stored in the file system).
		/// </summary>
		[DataMember]
		public SpaPackageItemImportErrorCollection<DotNetReferenceIdentity> LocalDotNetAssemblies { get; set; }

        /// <summary>
        /// AI Agent Providers.
        /// </summary>
        [DataMember]
        public SpaPackageItemImportErrorCollection<AIProviderIdentity> AIAgentProviders { get; set; }

		/// <summary>
		/// Initialize an instance of the <see cref="SpaPackageImportResult"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
		private void Initialize()
		{
			// DataContractSerializer does not run constructors, and OnDeserializing runs before
			// any member is read. Calling this method there gives every listed property an empty
			// instance first. A member present in the data then replaces that instance, and one
			// absent from the data keeps it, so readers need no null checks for these properties.
			// The constructor calls this method too, so both paths yield the same starting state.
			this.Alerts = new SpaPackageItemImportErrorCollection<AlertDefinitionIdentity>();
			// Each assignment stands alone, so the order of lines in this method has no effect and
			// need not follow the order of the property declarations.
			this.Assets = new SpaPackageItemImportErrorCollection<AssetIdentity>();
			this.BusinessRules = new SpaPackageItemImportErrorCollection<BusinessRuleIdentity>();
			// Every property gets its own new collection, so no two artifact kinds share one
			// instance and adding to one never shows up in another.
			this.Categories = new SpaPackageItemImportErrorCollection<CategoryIdentity>();
			this.ChecklistItems = new SpaPackageItemImportErrorCollection<ChecklistItemIdentity>();
			this.CheckLists = new SpaPackageItemImportErrorCollection<ChecklistTemplateIdentity>();
			this.ClassificationGroups = new SpaPackageItemImportErrorCollection<ClassificationGroupIdentity>();
			this.Entities = new SpaPackageItemImportErrorCollection<SPPEntityDefinitionIdentity>();
			this.Events = new SpaPackageItemImportErrorCollection<EventDefinitionIdentity>();
			this.ExtractionGroups = new SpaPackageItemImportErrorCollection<DocumentGroupIdentity>();
			this.Folders = new SpaPackageItemImportErrorCollection<FolderTypeIdentity>();
			this.Formatters = new SpaPackageItemImportErrorCollection<FormatterIdentity>();
			this.FieldValidators = new SpaPackageItemImportErrorCollection<ValidatorIdentity>();
			this.Forms = new SpaPackageItemImportErrorCollection<FormIdentity>();
			this.Navigations = new SpaPackageItemImportErrorCollection<NavigationMenuIdentity>();
			// A line here records no result. It only makes the property start empty; the
			// collections are filled by whatever performs the import.
			this.Processes = new SpaPackageItemImportErrorCollection<ProcessIdentity>();
			this.Resources = new SpaPackageItemImportErrorCollection<ResourceIdentity>();
			this.CaptureControlLayouts = new SpaPackageItemImportErrorCollection<CaptureControlLayoutIdentity>();
			this.ScanVrsProfiles = new SpaPackageItemImportErrorCollection<ScanVrsProfileIdentity>();
			this.Sites = new SpaPackageItemImportErrorCollection<SiteIdentity>();
			this.Skins = new SpaPackageItemImportErrorCollection<SkinIdentity>();
			this.Targets = new SpaPackageItemImportErrorCollection<TargetDefinitionIdentity>();
			this.Themes = new SpaPackageItemImportErrorCollection<ThemeIdentity>();
			this.WorkAllocationRules = new SpaPackageItemImportErrorCollection<WorkAllocationRuleIdentity>();
			this.WorkTypes = new SpaPackageItemImportErrorCollection<WorkQueueDefinitionIdentity>();
			this.Lookups = new SpaPackageItemImportErrorCollection<LookupIdentity>();
			this.ThreadPools = new SpaPackageItemImportErrorCollection<ThreadPoolIdentity>();
			this.Personas = new SpaPackageItemImportErrorCollection<PersonaIdentity>();
			this.RegularExpressions = new SpaPackageItemImportErrorCollection<RegularExpressionIdentity>();
			this.JobSchedules = new SpaPackageItemImportErrorCollection<JobScheduleIdentity>();
			this.GlobalVariables = new SpaPackageItemImportErrorCollection<SessionVariableIdentity>();
			// Because these properties start as empty collections rather than null, a kind with no
			// items is still written out by the serializer as an empty member instead of being
			// left out.
			this.LocalisationStrings = new SpaPackageItemImportErrorCollection<LocalisationIdentity>();
			this.ServerVariables = new SpaPackageItemImportErrorCollection<VariableIdentity>();
			this.SeparationProfiles = new SpaPackageItemImportErrorCollection<SeparationProfileIdentity>();
			this.BarcodePatchcodeProfiles = new SpaPackageItemImportErrorCollection<BarcodePatchcodeProfileIdentity>();
			this.PdfGenerationProfiles = new SpaPackageItemImportErrorCollection<PdfGenerationProfileIdentity>();
			this.Queries = new SpaPackageItemImportErrorCollection<QueryIdentity>();
			this.FormTemplates = new SpaPackageItemImportErrorCollection<FormTemplateIdentity>();
			// NoteTypes and several later properties use model types rather than identity types as
			// the type argument. The failure scan treats them the same way, since it only looks at
			// what each collection enumerates.
			this.NoteTypes = new SpaPackageItemImportErrorCollection<NoteType>();
			this.HotKeys = new SpaPackageItemImportErrorCollection<HotKeyMapping>();
			this.Packages = new SpaPackageItemImportErrorCollection<SpaPackageIdentity>();
			this.DocumentConversionProfiles = new SpaPackageItemImportErrorCollection<DocumentConversionProfileIdentity>();
			this.Variants = new SpaPackageItemImportErrorCollection<VariantIdentity>();
			this.PageRenditions = new SpaPackageItemImportErrorCollection<PageRendition>();
			this.WebServices = new SpaPackageItemImportErrorCollection<WebServiceIdentity>();
			this.DeviceSettings = new SpaPackageItemImportErrorCollection<DeviceOverridableSettings>();
			// ExportConnectorDeploymentProperties has no [DataMember], so the serializer neither
			// writes nor reads it. After deserialization it holds only the empty collection
			// created here, yet the failure scan still examines it because reflection ignores the
			// attribute.
			this.ExportConnectorDeploymentProperties = new SpaPackageItemImportErrorCollection<ConnectorDeploymentProperty>();
			this.CustomServiceGroups = new SpaPackageItemImportErrorCollection<CustomServiceGroupIdentity>();
			this.CustomServices = new SpaPackageItemImportErrorCollection<CustomServiceIdentity>();
			this.ImportConnections = new SpaPackageItemImportErrorCollection<ImportConnectionIdentity>();
			this.ImportSources = new SpaPackageItemImportErrorCollection<ImportSourceIdentity>();
			this.OAuthServers = new SpaPackageItemImportErrorCollection<OAuthServerIdentity>();
			this.DataModels = new SpaPackageItemImportErrorCollection<DataModelIdentity>();
			// CurrencyCodes and TextCodes, like every collection here, start empty. A count of
			// zero after deserialization therefore means nothing of that kind was recorded, or the
			// member was absent from the data; it never shows up as null.
			this.CurrencyCodes = new SpaPackageItemImportErrorCollection<CurrencyCode>();
			this.TextCodes = new SpaPackageItemImportErrorCollection<TextCode>();
			// QuickApp and CaptureSolution each hold a single result object rather than a
			// collection. The failure scan wraps such a value and reads its Error directly, unless
			// its type is itself enumerable.
			this.QuickApp = new SpaPackageItemImportError<QuickAppIdentity>();
			this.CaptureSolution = new SpaPackageItemImportError<CaptureSolutionIdentity>();
			this.LocalDotNetAssemblies = new SpaPackageItemImportErrorCollection<DotNetReferenceIdentity>();
			this.ReportingTags = new SpaPackageItemImportErrorCollection<ReportingTag>();
			// Languages and RollbackLog are not set here, so they stay null until assigned or read
			// from data. A new artifact property needs a matching line in this method to keep the
			// non-null state after deserialization. The failure scan needs no change, as long as
			// the property's items expose an Error property of type ImportErrorsInfo.
			this.AIAgentProviders = new SpaPackageItemImportErrorCollection<AIProviderIdentity>();
        }

		/// <summary>
		/// Invoked before the object is deserialized.
		/// </summary>
		/// <param name="context">A context for serialization.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Inconsistent use of a parameterized constructor causes an exception
			Initialize();
		}
	}
}
