using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.CurrencyCodes;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.FormVariants;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.References;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.RetentionPolicy;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Server.TextCodes;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;

namespace DalsaTix.Core.Model.Package
{
	/// <summary>
	/// DataContract for the rollback new data packages
	/// </summary>
	[DataContract]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
	public class RollbackNewData
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RollbackNewData"/> class.
		/// </summary>
		public RollbackNewData()
		{
			// Every collection is created here. The AddUnique methods call Find on them without a
			// null check, so they rely on this having run.
			Initialize();
		}

		/// <summary>
		/// Gets or sets the alerts.
		/// </summary>
		[DataMember]
		public RollbackLogCollection<AlertDefinitionIdentity> Alerts { get; set; }
 
		/// <summary>
		/// Gets or sets the events.
		/// </summary>
		[DataMember]
		public RollbackLogCollection<EventDefinitionIdentity> Events { get; set; }

		/// <summary>
		/// Gets or sets the targets.
		/// </summary>
		[DataMember]
		public RollbackLogCollection<TargetDefinitionIdentity> Targets { get; set; }

        /// <summary>
        /// Gets or sets the checklist templates.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<ChecklistTemplateIdentity> ChecklistTemplates { get; set; }

        /// <summary>
        /// Gets or sets the checklist items.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<ChecklistItemIdentity> ChecklistItems { get; set; }

        /// <summary>
        /// Gets or sets the data models.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<DataModelIdentity> DataModels { get; set; }

        /// <summary>
        /// Gets or sets the document templates.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<AssetIdentity> DocumentTemplates { get; set; }

        /// <summary>
        /// Gets or sets the lookups.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<LookupIdentity> Lookups { get; set; }

        /// <summary>
        /// Gets or sets the regular expressions.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<RegularExpressionIdentity> RegularExpressions { get; set; }

        /// <summary>
        /// Gets or sets the processes.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<ProcessIdentity> Processes { get; set; }

        /// <summary>
        /// Gets or sets the cases.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<ProcessIdentity> Cases { get; set; }

        /// <summary>
        /// Gets or sets the case fragments.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<ProcessIdentity> CaseFragments { get; set; }

        /// <summary>
        /// Gets or sets the business rules.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<BusinessRuleIdentity> BusinessRules { get; set; }

        /// <summary>
        /// Gets or sets the custom services.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<CustomServiceIdentity> CustomServices { get; set; }

        /// <summary>
        /// Gets or sets the forms.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<FormIdentity> Forms { get; set; }

        /// <summary>
        /// Gets or sets the form variants.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<FormVariantSummary> FormVariants { get; set; }

        /// <summary>
        /// Gets or sets the form templates.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<FormTemplateIdentity> FormTemplates { get; set; }

        /// <summary>
        /// Gets or sets the child packages.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<SpaPackageIdentity> ChildPackages { get; set; }

        /// <summary>
        /// Gets or sets the localizations.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<LocalisationIdentity> Localizations { get; set; }

        /// <summary>
        /// Gets or sets the skins.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<SkinIdentity> Skins { get; set; }

        /// <summary>
        /// Gets or sets the server variables.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<VariableSummary> ServerVariables { get; set; }

        /// <summary>
        /// Gets or sets the work types.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<WorkQueueDefinitionIdentity> WorkTypes { get; set; }

        /// <summary>
        /// Gets or sets the tags.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<TagIdentity> Tags { get; set; }

        /// <summary>
        /// Gets or sets the text codes.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<TextCode> TextCodes { get; set; }

        /// <summary>
        /// Gets or sets the miscellaneous files.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<AssetIdentity> MiscellaneousFiles { get; set; }

        /// <summary>
        /// Gets or sets the currency codes.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<CurrencyCode> CurrencyCodes { get; set; }

        /// <summary>
        /// Gets or sets the process rollback log data.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<ProcessRollbackLogData> ProcessRollbackLogData { get; set; }

        /// <summary>
        /// Gets or sets the field formatters.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<FormatterIdentity> FieldFormatters { get; set; }

        /// <summary>
        /// Gets or sets the PDF generation profiles.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<PdfGenerationProfileIdentity> PdfGenerationProfiles { get; set; }

        /// <summary>
        /// Gets or sets the separation profiles.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<SeparationProfileIdentity> SeparationProfiles { get; set; }
        
        /// <summary>
        /// Gets or sets the scan VRS profiles.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<ScanVrsProfileIdentity> ScanVrsProfiles { get; set; }

        /// <summary>
        /// Gets or sets the document conversion profiles.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<DocumentConversionProfileIdentity> DocumentConversionProfiles { get; set; }

        /// <summary>
        /// Gets or sets the barcode and patch code profiles.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<BarcodePatchcodeProfileIdentity> BarcodePatchcodeProfiles { get; set; }

        /// <summary>
        /// Gets or sets the import connections.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<ImportConnectionIdentity> ImportConnections { get; set; }

        /// <summary>
        /// Gets or sets the import sources.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<ImportSourceIdentity> ImportSources { get; set; }

        /// <summary>
        /// Gets or sets the field validators.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<ValidatorIdentity> FieldValidators { get; set; }
        
        /// <summary>
        /// Gets or sets the capture control layouts.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<CaptureControlLayoutIdentity> ControlLayouts { get; set; }

        /// <summary>
        /// Gets or sets the page renditions.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<PageRendition> PageRenditions { get; set; }

        /// <summary>
        /// Gets or sets the document types with custom zoom settings.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<DocumentTypeIdentity> ZoomSettings { get; set; }

        /// <summary>
        /// Gets or sets the document variants.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Capture.Variant.VariantIdentity> DocumentVariants { get; set; }

        /// <summary>
        /// Gets or sets the folders.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<FolderTypeIdentity> Folders { get; set; }

        /// <summary>
        /// Gets or sets the extraction groups.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<DocumentGroupIdentity> ExtractionGroups { get; set; }

        /// <summary>
        /// Gets or sets the classification groups.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<ClassificationGroupIdentity> ClassificationGroups { get; set; }

        /// <summary>
        /// Gets or sets the queries.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<QueryIdentity> Queries { get; set; }

        /// <summary>
        /// Gets or sets the job schedules.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<JobScheduleIdentity> JobSchedules { get; set; }

        /// <summary>
        /// Gets or sets the categories.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<CategoryIdentity> Categories { get; set; }

        /// <summary>
        /// Gets or sets the note types.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<NoteType> NoteTypes { get; set; }

        /// <summary>
        /// Gets or sets the thread pools.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<ThreadPoolIdentity> ThreadPools { get; set; }

        /// <summary>
        /// Gets or sets the local .NET assemblies.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<DotNetReferenceIdentity> LocalDotNetAssemblies { get; set; }

        /// <summary>
        /// Gets or sets the stored .NET assemblies.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<AssetIdentity> StoreDotNetAssemblies { get; set; }

        /// <summary>
        /// Gets or sets the web service references.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<WebServiceIdentity> WebServiceReferences { get; set; }

        /// <summary>
        /// Gets or sets the custom service groups.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<CustomServiceGroupIdentity> CustomServiceGroups { get; set; }

        /// <summary>
        /// Gets or sets the OAuth servers.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<OAuthServerIdentity> OAuthServers { get; set; }

        /// <summary>
        /// Gets or sets the navigation menus.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<NavigationMenuIdentity> Navigations { get; set; }

        /// <summary>
        /// Gets or sets the themes.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<ThemeIdentity> Themes { get; set; }

        /// <summary>
        /// Gets or sets the style sheets.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<AssetIdentity> StyleSheets { get; set; }

        /// <summary>
        /// Gets or sets the images.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<AssetIdentity> Images { get; set; }

        /// <summary>
        /// Gets or sets the custom pages.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<AssetIdentity> CustomPages { get; set; }

        /// <summary>
        /// Gets or sets the sites.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<SiteIdentity> Sites { get; set; }
        
        /// <summary>
        /// Gets or sets the security tokens.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<SecurityTokenIdentity> SecurityTokens { get; set; }

        /// <summary>
        /// Gets or sets the session variables.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<SessionVariableIdentity> SessionVariables { get; set; }

        /// <summary>
        /// Gets or sets the security roles.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<SecurityRoleIdentity> SecurityRoles { get; set; }

        /// <summary>
        /// Gets or sets the resources.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<ResourceIdentity> Resources { get; set; }

        /// <summary>
        /// Gets or sets the resource extensions.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<SPPEntityDefinitionIdentity> ResourceExtensions { get; set; }

        /// <summary>
        /// Gets or sets the personas.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<PersonaIdentity> Personas { get; set; }

        /// <summary>
        /// Gets or sets the work allocation rules.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<WorkAllocationRuleIdentity> WorkAllocationRules { get; set; }

        /// <summary>
        /// Gets or sets the quick apps.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<QuickAppIdentity> QuickApps { get; set; }

        /// <summary>
        /// Gets or sets the capture solutions.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<CaptureSolutionIdentity> CaptureSolutions { get; set; }

        /// <summary>
        /// Gets or sets the document types with retention policies.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<DocumentTypeIdentity> DocumentTypeRetentionPolicies { get; set; }

        /// <summary>
        /// Method to Add Unique Alerts
        /// </summary>
        /// <param name="alert">AlertIdentity</param>
        public void AddUniqueAlerts(AlertDefinitionIdentity alert)
        {
            // All AddUnique methods follow the same rule. A null result from Find means the key is
            // not yet logged, and only then is the item appended. The first item logged for a key
            // wins. A later item with the same key is ignored, even if its other fields differ,
            // and it neither replaces nor merges with the first.
            if (Alerts.Find(x => x.Id == alert.Id) == null)
            {
                Alerts.Add(alert);
            }
        }
        /// <summary>
        /// Method to Add Unique Events
        /// </summary>
        /// <param name="eventIdentity">EventIdentity</param>
        public void AddUniqueEvents(EventDefinitionIdentity eventIdentity)
        {
            // Keyed by Id. DoesEventAlreadyExist answers with this same test.
            if (Events.Find(x => x.Id == eventIdentity.Id) == null)
            {
                Events.Add(eventIdentity);
            }
        }
        
        /// <summary>
        /// Method to Add Unique Targets
        /// </summary>
        /// <param name="target">TargetIdentity</param>
        public void AddUniqueTargets(TargetDefinitionIdentity target)
        {
            // Keyed by Id. A repeat target is ignored.
            if (Targets.Find(x => x.Id == target.Id) == null)
            {
                Targets.Add(target);
            }
        }

        /// <summary>
        /// Method to Add Unique Checklist Templates
        /// </summary>
        /// <param name="checklistTemplate">ChecklistTemplateIdentity</param>
        public void AddUniqueChecklistTemplates(ChecklistTemplateIdentity checklistTemplate)
        {
            // Keyed by Id. A repeat template is ignored.
            if (ChecklistTemplates.Find(x => x.Id == checklistTemplate.Id) == null)
            {
                ChecklistTemplates.Add(checklistTemplate);
            }
        }

        /// <summary>
        /// Method to Add Unique Checklist Items
        /// </summary>
        /// <param name="checklistItem">ChecklistItemIdentity</param>
        public void AddUniqueChecklistItems(ChecklistItemIdentity checklistItem)
        {
            // Keyed by Id. A checklist item already logged is not added again.
            if (ChecklistItems.Find(x => x.Id == checklistItem.Id) == null)
            {
                ChecklistItems.Add(checklistItem);
            }
        }

        /// <summary>
        /// Method to Add Unique Data Models
        /// </summary>
        /// <param name="dataModel">DataModelIdentity</param>
        public void AddUniqueDataModels(DataModelIdentity dataModel)
        {
            // Keyed by Id. The first data model logged for an Id is the one kept.
            if (DataModels.Find(x => x.Id == dataModel.Id) == null)
            {
                DataModels.Add(dataModel);
            }
        }

        /// <summary>
        /// Method to Add Unique Document Templates
        /// </summary>
        /// <param name="documentTemplate">AssetIdentity</param>
        public void AddUniqueDocumentTemplates(AssetIdentity documentTemplate)
        {
            // Asset type is not checked here. Callers must pass templates only, because
            // DoesAssetAlreadyExist looks for AssetType.Template in this list.
            if (DocumentTemplates.Find(x => x.Id == documentTemplate.Id) == null)
            {
                DocumentTemplates.Add(documentTemplate);
            }
        }

        /// <summary>
        /// Method to Add Unique Lookups
        /// </summary>
        /// <param name="lookup">LookupIdentity</param>
        public void AddUniqueLookups(LookupIdentity lookup)
        {
            // Keyed by Id. A repeat lookup is ignored.
            if (Lookups.Find(x => x.Id == lookup.Id) == null)
            {
                Lookups.Add(lookup);
            }
        }

        /// <summary>
        /// Method to Add Unique RegularExpressions
        /// </summary>
        /// <param name="regularExpression">RegularExpressionIdentity</param>
        public void AddUniqueRegularExpressions(RegularExpressionIdentity regularExpression)
        {
            // Keyed by Id. A repeat regular expression is ignored.
            if (RegularExpressions.Find(x => x.Id == regularExpression.Id) == null)
            {
                RegularExpressions.Add(regularExpression);
            }
        }

        /// <summary>
        /// Method to Add Unique Child Packages
        /// </summary>
        /// <param name="package">SpaPackageIdentity</param>
        public void AddUniqueChildPackages(SpaPackageIdentity package)
        {
            // Keyed by Id. A child package already logged is not added again.
            if (ChildPackages.Find(x => x.Id == package.Id) == null)
            {
                ChildPackages.Add(package);
            }
        }

        /// <summary>
        /// Method to Add Unique Localization
        /// </summary>
        /// <param name="localization">LocalisationIdentity</param>
        public void AddUniqueLocalization(LocalisationIdentity localization)
        {
            // Keyed by Id. A repeat localization is ignored.
            if (Localizations.Find(x => x.Id == localization.Id) == null)
            {
                Localizations.Add(localization);
            }
        }

        /// <summary>
        /// Method to Add Unique Skins
        /// </summary>
        /// <param name="skin">SkinIdentity</param>
        public void AddUniqueSkins(SkinIdentity skin)
        {
            // Keyed by Id. A repeat skin is ignored.
            if (Skins.Find(x => x.Id == skin.Id) == null)
            {
                Skins.Add(skin);
            }
        }
        
        /// <summary>
        /// Method to AddUnique Form
        /// </summary>
        /// <param name="formIdentity">FormIdentity</param>
        public void AddUniqueForm(FormIdentity formIdentity)
        {
            // Keyed by Id. The first form logged for an Id is the one kept.
            if (Forms.Find(x => x.Id == formIdentity.Id) == null)
            {
                Forms.Add(formIdentity);
            }
        }

        /// <summary>
        /// Method to AddUnique FormTemplate
        /// </summary>
        /// <param name="formTemplateIdentity">FormTemplateIdentity</param>
        public void AddUniqueFormTemplate(FormTemplateIdentity formTemplateIdentity)
        {
            // Keyed by Id. A repeat form template is ignored.
            if (FormTemplates.Find(x => x.Id == formTemplateIdentity.Id) == null)
            {
                FormTemplates.Add(formTemplateIdentity);
            }
        }

        /// <summary>
        /// Method to AddUnique FormVariant
        /// </summary>
        /// <param name="formVariant">FormVariantSummary</param>
        public void AddUniqueFormVariant(FormVariantSummary formVariant)
        {
            // A form variant summary is keyed by the Id of its VariantIdentity, so the summary
            // carries no key of its own here.
            if (FormVariants.Find(x => x.VariantIdentity.Id == formVariant.VariantIdentity.Id) == null)
            {
                FormVariants.Add(formVariant);
            }
        }

        /// <summary>
        /// Method to AddUnique Process
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        public void AddUniqueProcess(ProcessIdentity processIdentity)
        {
            // Processes, Cases and CaseFragments are separate lists of ProcessIdentity. The same
            // Id can sit once in each, because each method checks only its own list.
            if (Processes.Find(x => x.Id == processIdentity.Id) == null)
            {
                Processes.Add(processIdentity);
            }
        }

        /// <summary>
        /// Method to AddUnique ProcessRollbackData
        /// </summary>
        /// <param name="processRollbackLogData">ProcessRollbackLogData</param>
        public void AddUniqueProcessRollbackData(ProcessRollbackLogData processRollbackLogData)
        {
            // There is one log entry per process, keyed by ProcessIdentity.Id. Later rollback data
            // for a process already listed is dropped, not merged.
            if (ProcessRollbackLogData.Find(x => x.ProcessIdentity.Id == processRollbackLogData.ProcessIdentity.Id) == null)
            {
                ProcessRollbackLogData.Add(processRollbackLogData);
            }
        }

        /// <summary>
        /// Method to AddUnique CaseDefinition
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        public void AddUniqueCaseDefinition(ProcessIdentity processIdentity)
        {
            // Only Cases is checked. A process already in Processes or CaseFragments with this Id
            // does not stop it being added here.
            if (Cases.Find(x => x.Id == processIdentity.Id) == null)
            {
                Cases.Add(processIdentity);
            }
        }

        /// <summary>
        /// Method to AddUnique CaseFragment
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        public void AddUniqueCaseFragment(ProcessIdentity processIdentity)
        {
            // Only CaseFragments is checked, so the same Id may also appear in Processes or Cases.
            if (CaseFragments.Find(x => x.Id == processIdentity.Id) == null)
            {
                CaseFragments.Add(processIdentity);
            }
        }

        /// <summary>
        /// Method to AddUnique BusinessRule
        /// </summary>
        /// <param name="businessRuleIdentity">BusinessRuleIdentity</param>
        public void AddUniqueBusinessRule(BusinessRuleIdentity businessRuleIdentity)
        {
            // Keyed by Id. A repeat business rule is ignored.
            if (BusinessRules.Find(x => x.Id == businessRuleIdentity.Id) == null)
            {
                BusinessRules.Add(businessRuleIdentity);
            }
        }

        /// <summary>
        /// Method to AddUnique CustomService
        /// </summary>
        /// <param name="customService">CustomServiceIdentity</param>
        public void AddUniqueCustomService(CustomServiceIdentity customService)
        {
            // Keyed by Id. Custom service groups are logged apart, in CustomServiceGroups.
            if (CustomServices.Find(x => x.Id == customService.Id) == null)
            {
                CustomServices.Add(customService);
            }
        }

        /// <summary>
        /// Method to AddUnique ServerVariable
        /// </summary>
        /// <param name="serverVariable">ServerVariable</param>
        public void AddUniqueServerVariable(VariableSummary serverVariable)
        {
            // A server variable summary is keyed by the Id of its Identity.
            if (ServerVariables.Find(x => x.Identity.Id == serverVariable.Identity.Id) == null)
            {
                ServerVariables.Add(serverVariable);
            }
        }

        /// <summary>
        /// Method to AddUniqueWorkQueueDefinition
        /// </summary>
        /// <param name="workQueueDefinitionIdentity">WorkQueueDefinitionIdentity</param>
        public void AddUniqueWorkType(WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            // Keyed by Id. A work type already logged is not added again.
            if (WorkTypes.Find(x => x.Id == workQueueDefinitionIdentity.Id) == null)
            {
                WorkTypes.Add(workQueueDefinitionIdentity);
            }
        }

        /// <summary>
        /// Add Unique document tags
        /// </summary>
        /// <param name="tagIdentity">Tag identity</param>
        public void AddUniqueTag(TagIdentity tagIdentity)
        {
            // Tags are keyed by Name, not Id. Two tags with different Ids but the same Name leave
            // only the first. Two tags with the same Id but different Names are both kept.
            if (Tags.Find(x => x.Name == tagIdentity.Name) == null)
            {
                Tags.Add(tagIdentity);
            }
        }

        /// <summary>
        /// Add text code
        /// </summary>
        /// <param name="textCode">Text code</param>
        public void AddUniqueTextCode(TextCode textCode)
        {
            // Text codes are keyed on their ID member.
            if (TextCodes.Find(x => x.ID == textCode.ID) == null)
            {
                TextCodes.Add(textCode);
            }
        }

        /// <summary>
        /// Adds the unique miscellaneous file.
        /// </summary>
        /// <param name="assetIdentity">The asset identity.</param>
        public void AddUniqueMiscellaneousFile(AssetIdentity assetIdentity)
        {
            // Asset type is not checked. DoesAssetAlreadyExist looks for
            // AssetType.MiscellaneousFile in this list.
            if (MiscellaneousFiles.Find(x => x.Id == assetIdentity.Id) == null)
            {
                MiscellaneousFiles.Add(assetIdentity);
            }
        }

        /// <summary>
        /// Adds a unique CurrencyCode
        /// </summary>
        public void AddUniqueCurrencyCode(CurrencyCode currencyCode)
        {
            // Currency codes are keyed by Code. A second currency code with the same Code is
            // dropped, even if its other values differ.
            if (CurrencyCodes.Find(x => x.Code == currencyCode.Code) == null)
            {
                CurrencyCodes.Add(currencyCode);
            }
        }

        /// <summary>
        /// Adds a unique Field Formatter
        /// </summary>
        public void AddUniqueFieldFormatter(FormatterIdentity fieldFormatter)
        {
            // Keyed by Id. Field validators are logged apart, in FieldValidators.
            if (FieldFormatters.Find(x => x.Id == fieldFormatter.Id) == null)
            {
                FieldFormatters.Add(fieldFormatter);
            }
        }

        /// <summary>
        /// Adds a unique Field Validator
        /// </summary>
        public void AddUniqueFieldValidator(ValidatorIdentity fieldValidator)
        {
            // Keyed by Id. A repeat validator is ignored.
            if (FieldValidators.Find(x => x.Id == fieldValidator.Id) == null)
            {
                FieldValidators.Add(fieldValidator);
            }
        }

        /// <summary>
        /// Add unique PdfGenerationProfiles
        /// </summary>
        public void AddUniquePdfGenerationProfiles(PdfGenerationProfileIdentity pdfGenerationProfile)
        {
            // Keyed by Id. This list counts towards HasCaptureProfileItems.
            if (PdfGenerationProfiles.Find(x => x.Id == pdfGenerationProfile.Id) == null)
            {
                PdfGenerationProfiles.Add(pdfGenerationProfile);
            }
        }
        /// <summary>
        /// Add unique SeparationProfiles
        /// </summary>
        public void AddUniqueSeparationProfiles(SeparationProfileIdentity separationProfile)
        {
            // Keyed by Id. This list counts towards HasCaptureProfileItems.
            if (SeparationProfiles.Find(x => x.Id == separationProfile.Id) == null)
            {
                SeparationProfiles.Add(separationProfile);
            }
        }

        /// <summary>
        /// Add Unique ScanProfiles
        /// </summary>
        public void AddUniqueScanVrsProfiles(ScanVrsProfileIdentity scanProfile)
        {
            // Keyed by Id. This list counts towards HasCaptureProfileItems.
            if (ScanVrsProfiles.Find(x => x.Id == scanProfile.Id) == null)
            {
                ScanVrsProfiles.Add(scanProfile);
            }
        }

        /// <summary>
        /// Add Unique DocumentConversionProfiles
        /// </summary>
        public void AddUniqueDocumentConversionProfiles(DocumentConversionProfileIdentity docConversionProfile)
        {
            // Keyed by Id. This list counts towards HasCaptureProfileItems.
            if (DocumentConversionProfiles.Find(x => x.Id == docConversionProfile.Id) == null)
            {
                DocumentConversionProfiles.Add(docConversionProfile);
            }
        }

        /// <summary>
        /// Add Unique BarcodePatchcodeProfiles
        /// </summary>
        public void AddUniqueBarcodePatchcodeProfileProfiles(BarcodePatchcodeProfileIdentity barcodePatchcodeProfile)
        {
            // Keyed by Id. This list counts towards HasCaptureProfileItems.
            if (BarcodePatchcodeProfiles.Find(x => x.Id == barcodePatchcodeProfile.Id) == null)
            {
                BarcodePatchcodeProfiles.Add(barcodePatchcodeProfile);
            }
        }

        /// <summary>
        /// Add Unique ImportConnections
        /// </summary>
        public void AddUniqueImportConnections(ImportConnectionIdentity importConnection)
        {
            // Keyed by Id. This list does not count towards HasCaptureProfileItems.
            if (ImportConnections.Find(x => x.Id == importConnection.Id) == null)
            {
                ImportConnections.Add(importConnection);
            }
        }


        /// <summary>
        /// Add Unique ImportSource
        /// </summary>
        public void AddUniqueImportSources(ImportSourceIdentity importSource)
        {
            // Keyed by Id. This list does not count towards HasCaptureProfileItems.
            if (ImportSources.Find(x => x.Id == importSource.Id) == null)
            {
                ImportSources.Add(importSource);
            }
        }

        /// <summary>
        /// Add Unique CaptureControlLayouts
        /// </summary>
        public void AddUniqueCaptureControlLayout(CaptureControlLayoutIdentity captureControlLayout)
        {
            // Keyed by Id. Layouts do not count towards HasCaptureProfileItems.
            if (ControlLayouts.Find(x => x.Id == captureControlLayout.Id) == null)
            {
                ControlLayouts.Add(captureControlLayout);
            }
        }

        /// <summary>
        /// Add Unique Page Renditions
        /// </summary>
        public void AddUniquePageRenditions(PageRenditionCollection pageRenditions)
        {            
            // The argument is validated before the loop runs, so this check happens before any
            // rendition is added.
            ArgumentValidator.ValidateForNotNull(nameof(pageRenditions), pageRenditions);

            // Each rendition added here is visible to Find for the rest of the loop, so duplicates
            // inside the batch are dropped as well. An input of [A, B, A] adds A and B once each.
            foreach (PageRendition pageRendition in pageRenditions)
            {
                if (PageRenditions.Find(x => x.Id == pageRendition.Id) == null)
                {
                    PageRenditions.Add(pageRendition);
                }
            }
        }

        /// <summary>
        /// Add unique custom document zoom
        /// </summary>
        /// <param name="documentTypeIdentity">DocumentTypeIdentity</param>
        public void AddUniqueDocumentTypeCustomZoom(DocumentTypeIdentity documentTypeIdentity)
        {
            // ZoomSettings and DocumentTypeRetentionPolicies both hold DocumentTypeIdentity but
            // are separate. A document type may be listed once in each.
            if (ZoomSettings.Find(x => x.Id == documentTypeIdentity.Id) == null)
            {
                ZoomSettings.Add(documentTypeIdentity);
            }
        }

        /// <summary>
        /// Add unique document variant
        /// </summary>
        public void AddUniqueDocumentVariant(DalsaTix.Core.Model.Capture.Variant.VariantIdentity documentVariantIdentity)
        {
            // The key is Id and Version together. The same variant at version 1 and at version 2
            // gives two entries, and only an exact match on both is skipped.
            if (DocumentVariants.Find(x => x.Id == documentVariantIdentity.Id && x.Version == documentVariantIdentity.Version) == null)
            {
                DocumentVariants.Add(documentVariantIdentity);
            }
        }

        /// <summary>
        /// Add Unique Folders
        /// </summary>
        /// <param name="folders">FolderTypeIdentityCollection</param>
        public void AddUniqueFolders(FolderTypeIdentityCollection folders)
        {
            // Validated before iterating, so the check comes ahead of any change to Folders.
            ArgumentValidator.ValidateForNotNull(nameof(folders), folders);

            // Repeats within this batch are dropped too, because each added folder is seen by
            // later Find calls. An input of [F1, F1] adds F1 once.
            foreach (FolderTypeIdentity folder in folders)
            {
                if (Folders.Find(x => x.Id == folder.Id) == null)
                {
                    Folders.Add(folder);
                }
            }
        }

        /// <summary>
        /// Add Unique Extraction Groups
        /// </summary>
        public void AddUniqueExtractionGroups(DocumentGroupIdentityCollection documentGroups)
        {
            // Validated before iterating, so the check comes ahead of any change to
            // ExtractionGroups.
            ArgumentValidator.ValidateForNotNull(nameof(documentGroups), documentGroups);

            // A group already listed, or repeated earlier in the same batch, is skipped. The first
            // occurrence is the one kept.
            foreach (DocumentGroupIdentity documentGroup in documentGroups)
            {
                if (ExtractionGroups.Find(x => x.Id == documentGroup.Id) == null)
                {
                    ExtractionGroups.Add(documentGroup);
                }
            }
        }

        /// <summary>
        /// Add Unique Classification Groups
        /// </summary>
        public void AddUniqueClassificationGroups(ClassificationGroupIdentityCollection classificationGroups)
        {
            // Validated before iterating, so the check comes ahead of any change to
            // ClassificationGroups.
            ArgumentValidator.ValidateForNotNull(nameof(classificationGroups), classificationGroups);

            // Works like the extraction group loop: each classification group Id enters the log
            // once, whatever order or repeats the input has.
            foreach (ClassificationGroupIdentity classificationGroup in classificationGroups)
            {
                if (ClassificationGroups.Find(x => x.Id == classificationGroup.Id) == null)
                {
                    ClassificationGroups.Add(classificationGroup);
                }
            }
        }

        /// <summary>
        /// Method to AddUniqueQuerys
        /// </summary>
        /// <param name="query">QueryIdentity</param>
        public void AddUniqueQueries(QueryIdentity query)
        {
            // Keyed by Id. A repeat query is ignored.
            if (Queries.Find(x => x.Id == query.Id) == null)
            {
                Queries.Add(query);
            }
        }

        /// <summary>
        /// Add unique JobSchedule
        /// </summary>
        public void AddUniqueJobSchedule(JobScheduleIdentity jobSchedule)
        {
            // Job schedules are keyed by ScheduleId.
            if (JobSchedules.Find(x => x.ScheduleId == jobSchedule.ScheduleId) == null)
            {
                JobSchedules.Add(jobSchedule);
            }
        }

        /// <summary>
        /// Add Unique ThreadPool
        /// </summary>
        /// <param name="threadPool">ThreadPoolIdentity</param>
        public void AddUniqueThreadPool(ThreadPoolIdentity threadPool)
        {
            // Keyed by Id. A repeat thread pool is ignored.
            if (ThreadPools.Find(x => x.Id == threadPool.Id) == null)
            {
                ThreadPools.Add(threadPool);
            }
        }

        /// <summary>
        /// Adds a unique NoteType
        /// </summary>
        /// <param name="noteType">NoteType</param>
        public void AddUniqueNoteType(NoteType noteType)
        {
            // Keyed by Id. A repeat note type is ignored.
            if (NoteTypes.Find(x => x.Id == noteType.Id) == null)
            {
                NoteTypes.Add(noteType);
            }
        }

        /// <summary>
        /// Adds a unique Category
        /// </summary>
        /// <param name="categoryIdentity">CategoryIdentity</param>
        public void AddUniqueCategory(CategoryIdentity categoryIdentity)
        {
            // Keyed by Id. A repeat category is ignored.
            if (Categories.Find(x => x.Id == categoryIdentity.Id) == null)
            {
                Categories.Add(categoryIdentity);
            }
        }

        /// <summary>
        /// Add Unique DocumentTypeIdentity
        /// </summary>
        /// <param name="documentTypeRetentionPolicy">DocumentTypeRetentionPolicy</param>
        public void AddUniqueDocumentTypeRetentionPolicy(DocumentTypeRetentionPolicy documentTypeRetentionPolicy)
        {
            // Only the document type Id is kept from the policy. A new DocumentTypeIdentity with
            // just Id set is stored, so the rest of the policy is not recorded. Its DocumentTypeId
            // is matched against the stored Id, so two policies for document type 7 leave one
            // entry, { Id = 7 }.
            if (DocumentTypeRetentionPolicies.Find(x => x.Id == documentTypeRetentionPolicy.DocumentTypeId) == null)
            {
                DocumentTypeRetentionPolicies.Add(new DocumentTypeIdentity() { Id = documentTypeRetentionPolicy.DocumentTypeId });
            }
        }

        /// <summary>
        /// Add Unique DotNetReferences
        /// </summary>
        /// <param name="dotNetReferences">DotNetReferenceCollection</param>
        public void AddUniqueDotNetReferences(DotNetReferenceCollection dotNetReferences)
        {
            // Validated before iterating, so the check comes ahead of any change to
            // LocalDotNetAssemblies.
            ArgumentValidator.ValidateForNotNull(nameof(dotNetReferences), dotNetReferences);

            foreach (DotNetReference dotNetReference in dotNetReferences)
            {
                // The key is ReferenceInfo.ReferenceId. What gets stored is ReferenceInfo, not the
                // DotNetReference, so only the reference identity is logged.
                if (LocalDotNetAssemblies.Find(x => x.ReferenceId == dotNetReference.ReferenceInfo.ReferenceId) == null)
                {
                    // LocalDotNetAssemblies holds reference identities. Stored assemblies are kept
                    // apart, as AssetIdentity items in StoreDotNetAssemblies.
                    LocalDotNetAssemblies.Add(dotNetReference.ReferenceInfo);
                }
            }
        }

        /// <summary>
        /// Add Unique DotNetAssembly
        /// </summary>
        /// <param name="assetIdentity">AssetIdentity</param>
        public void AddUniqueDotNetAssembly(AssetIdentity assetIdentity)
        {
            // Asset type is not checked. DoesAssetAlreadyExist looks for AssetType.DotNetAssembly
            // in this list.
            if (StoreDotNetAssemblies.Find(x => x.Id == assetIdentity.Id) == null)
            {
                StoreDotNetAssemblies.Add(assetIdentity);
            }
        }
        
        /// <summary>
        /// Add Unique Image
        /// </summary>
        /// <param name="assetIdentity">AssetIdentity</param>
        public void AddUniqueImage(AssetIdentity assetIdentity)
        {
            // Images is not searched by DoesAssetAlreadyExist. Only this method's own check stops
            // a repeat.
            if (Images.Find(x => x.Id == assetIdentity.Id) == null)
            {
                Images.Add(assetIdentity);
            }
        }


        /// <summary>
        /// Add Unique StyleSheet
        /// </summary>
        /// <param name="assetIdentity">AssetIdentity</param>
        public void AddUniqueStyleSheet(AssetIdentity assetIdentity)
        {
            // StyleSheets is not searched by DoesAssetAlreadyExist, so the check here is the only
            // guard against a repeat.
            if (StyleSheets.Find(x => x.Id == assetIdentity.Id) == null)
            {
                StyleSheets.Add(assetIdentity);
            }
        }
        
        /// <summary>
        /// Add Unique CustomPage
        /// </summary>
        /// <param name="assetIdentity">AssetIdentity</param>
        public void AddUniqueCustomPage(AssetIdentity assetIdentity)
        {
            // CustomPages is not searched by DoesAssetAlreadyExist, so the check here is the only
            // guard against a repeat.
            if (CustomPages.Find(x => x.Id == assetIdentity.Id) == null)
            {
                CustomPages.Add(assetIdentity);
            }
        }

        /// <summary>
        /// Add Unique NavigationMenu
        /// </summary>
        /// <param name="navigationMenu">NavigationMenuIdentity</param>
        public void AddUniqueNavigationMenu(NavigationMenuIdentity navigationMenu)
        {
            // Keyed by Id. A repeat navigation menu is ignored.
            if (Navigations.Find(x => x.Id == navigationMenu.Id) == null)
            {
                Navigations.Add(navigationMenu);
            }
        }

        /// <summary>
        /// Add Unique Site
        /// </summary>
        public void AddUniqueSite(SiteIdentity site)
        {
            // Keyed by Id. A repeat site is ignored.
            if (Sites.Find(x => x.Id == site.Id) == null)
            {
                Sites.Add(site);
            }
        }

        /// <summary>
        /// Add Unique ThemeIdentity
        /// </summary>
        /// <param name="theme">ThemeIdentity</param>
        public void AddUniqueTheme(ThemeIdentity theme)
        {
            // Keyed by Id. A repeat theme is ignored.
            if (Themes.Find(x => x.Id == theme.Id) == null)
            {
                Themes.Add(theme);
            }
        }

        /// <summary>
        /// Add Unique SecurityToken
        /// </summary>
        /// <param name="securityToken">SecurityTokenIdentity</param>
        public void AddUniqueSecurityToken(SecurityTokenIdentity securityToken)
        {
            // Keyed by Id. A repeat security token is ignored.
            if (SecurityTokens.Find(x => x.Id == securityToken.Id) == null)
            {
                SecurityTokens.Add(securityToken);
            }
        }

        /// <summary>
        /// Add Unique SecurityRole
        /// </summary>
        /// <param name="securityRole">SecurityRoleIdentity</param>
        public void AddUniqueSecurityRole(SecurityRoleIdentity securityRole)
        {
            // Keyed by Id. A repeat security role is ignored.
            if (SecurityRoles.Find(x => x.Id == securityRole.Id) == null)
            {
                SecurityRoles.Add(securityRole);
            }
        }

        /// <summary>
        /// Add Unique SessionVariable
        /// </summary>
        /// <param name="sessionVariable">SessionVariableIdentity</param>
        public void AddUniqueSessionVariable(SessionVariableIdentity sessionVariable)
        {
            // Keyed by Id. A repeat session variable is ignored.
            if (SessionVariables.Find(x => x.Id == sessionVariable.Id) == null)
            {
                SessionVariables.Add(sessionVariable);
            }
        }

        /// <summary>
        /// Add Unique Web Service
        /// </summary>
        /// <param name="webService">WebServiceIdentity</param>
        public void AddUniqueWebService(WebServiceIdentity webService)
        {
            // Keyed by Id. A repeat web service reference is ignored.
            if (WebServiceReferences.Find(x => x.Id == webService.Id) == null)
            {
                WebServiceReferences.Add(webService);
            }
        }

        /// <summary>
        /// Add Unique CustomServiceGroup
        /// </summary>
        /// <param name="customServiceGroupIdentity">CustomServiceGroupIdentity</param>
        public void AddUniqueCustomServiceGroup(CustomServiceGroupIdentity customServiceGroupIdentity)
        {
            // Keyed by Id. Individual custom services are logged apart, in CustomServices.
            if (CustomServiceGroups.Find(x => x.Id == customServiceGroupIdentity.Id) == null)
            {
                CustomServiceGroups.Add(customServiceGroupIdentity);
            }
        }


        /// <summary>
        /// Add Unique OAuth Server
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "o", Justification = "it is required.")]
        public void AddUniqueOAuthServer(OAuthServerIdentity oAuthServer)
        {
            // Keyed by Id. A repeat OAuth server is ignored.
            if (OAuthServers.Find(x => x.Id == oAuthServer.Id) == null)
            {
                OAuthServers.Add(oAuthServer);
            }
        }

        /// <summary>
        /// Add Unique Resource
        /// </summary>
        /// <param name="resource">ResourceIdentity</param>
        public void AddUniqueResource(ResourceIdentity resource)
        {
            // Keyed by Id. Resource extensions are held apart, in ResourceExtensions.
            if (Resources.Find(x => x.Id == resource.Id) == null)
            {
                Resources.Add(resource);
            }
        }


        /// <summary>
        /// Add Unique Persona
        /// </summary>
        /// <param name="persona">PersonaIdentity</param>
        public void AddUniquePersonas(PersonaIdentity persona)
        {
            // Keyed by Id. A repeat persona is ignored.
            if (Personas.Find(x => x.Id == persona.Id) == null)
            {
                Personas.Add(persona);
            }
        }
        
        /// <summary>
        /// Add Unique Work Allocation Rule
        /// </summary>
        public void AddUniqueWorkAllocationRule(WorkAllocationRuleIdentity workAllocationRule)
        {
            // Keyed by Id. A repeat work allocation rule is ignored.
            if (WorkAllocationRules.Find(x => x.Id == workAllocationRule.Id) == null)
            {
                WorkAllocationRules.Add(workAllocationRule);
            }
        }

        /// <summary>
        /// Add Unique QuickApps
        /// </summary>        
        public void AddUniqueQuickApps(QuickAppIdentity quickApp)
        {
            // Keyed by Id. A repeat quick app is ignored.
            if (QuickApps.Find(x => x.Id == quickApp.Id) == null)
            {
                QuickApps.Add(quickApp);
            }
        }

        /// <summary>
        /// Add Unique Capture Solutions
        /// </summary>        
        public void AddUniqueCaptureSolutions(CaptureSolutionIdentity captureSolutionIdentity)
        {
            // Keyed by Id. A repeat capture solution is ignored.
            if (CaptureSolutions.Find(x => x.Id == captureSolutionIdentity.Id) == null)
            {
                CaptureSolutions.Add(captureSolutionIdentity);
            }
        }

        /// <summary>
        /// Checks whether the event is already added
        /// </summary>
        /// <param name="eventIdentity">Event identity</param>
        /// <returns>Boolean</returns>
        public bool DoesEventAlreadyExist(EventDefinitionIdentity eventIdentity)
        {
            // This uses the same Id key as AddUniqueEvents, so true here means AddUniqueEvents
            // would skip the event.
            if (Events.Find(x => x.Id == eventIdentity.Id) == null)
            {
                return false;
            }

            // Reached only when an event with the same Id is already in Events.
            return true;
        }

        /// <summary>
        /// Checks whether the asset is already added
        /// </summary>
        /// <param name="assetIdentity">Asset identity</param>
        /// <returns>Boolean</returns>
        public bool DoesAssetAlreadyExist(AssetIdentity assetIdentity)
        {
            // This stays null when the asset type has no list to search, which makes the method
            // return false.
            AssetIdentity existingAssetIdentity = null;
            // Only document templates, miscellaneous files and stored .NET assemblies are
            // searched. Images, StyleSheets and CustomPages also hold AssetIdentity items but are
            // never checked here. An asset of any other AssetType takes the default branch and
            // reports false, even if it is listed in one of those lists.
            switch (assetIdentity.AssetType)
            {
                case AssetType.Template:
                    existingAssetIdentity = DocumentTemplates.Find(x => x.Id == assetIdentity.Id);

                    break;
                case AssetType.MiscellaneousFile:
                    existingAssetIdentity = MiscellaneousFiles.Find(x => x.Id == assetIdentity.Id);

                    break;
                case AssetType.DotNetAssembly:
                    existingAssetIdentity = StoreDotNetAssemblies.Find(x => x.Id == assetIdentity.Id);

                    break;
                default:
                    break;
            }

            // Null means no entry with this Id was found in the one list chosen by AssetType. An
            // entry with the same Id in a different asset list does not count.
            if (existingAssetIdentity == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks whether capture profile items to be installed
        /// </summary>
        /// <returns>Boolean</returns>
        public bool HasCaptureProfileItems()
        {
            // Only these five profile lists count. Import connections, import sources, field
            // formatters, field validators and control layouts do not make this true.
            return SeparationProfiles.Count > 0 || ScanVrsProfiles.Count > 0 || PdfGenerationProfiles.Count > 0 ||
                DocumentConversionProfiles.Count > 0 || BarcodePatchcodeProfiles.Count > 0;
        }

        /// <summary>
        /// This creates an empty collection for every logged kind. A new property must also be
        /// created here, or its first AddUnique or Has check dereferences null. The order of the
        /// assignments does not matter. DataContractSerializer does not run constructors, so on a
        /// deserialized instance each collection is whatever the payload carried.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "No need to avoid excessive class coupling")]
        private void Initialize()
        {
            // Every list starts empty, so HasCaptureProfileItems is false and every
            // Does...AlreadyExist check is false until items are added.
            Alerts = new RollbackLogCollection<AlertDefinitionIdentity>();
            Events = new RollbackLogCollection<EventDefinitionIdentity>();
            Targets = new RollbackLogCollection<TargetDefinitionIdentity>();
            ChecklistTemplates = new RollbackLogCollection<ChecklistTemplateIdentity>();
            ChecklistItems = new RollbackLogCollection<ChecklistItemIdentity>();
            DataModels = new RollbackLogCollection<DataModelIdentity>();
            DocumentTemplates = new RollbackLogCollection<AssetIdentity>();
            Lookups = new RollbackLogCollection<LookupIdentity>();
            RegularExpressions = new RollbackLogCollection<RegularExpressionIdentity>();
            Processes = new RollbackLogCollection<ProcessIdentity>();
            Cases = new RollbackLogCollection<ProcessIdentity>();
            CaseFragments = new RollbackLogCollection<ProcessIdentity>();
            BusinessRules = new RollbackLogCollection<BusinessRuleIdentity>();
            CustomServices = new RollbackLogCollection<CustomServiceIdentity>();
            Forms = new RollbackLogCollection<FormIdentity>();
            FormTemplates = new RollbackLogCollection<FormTemplateIdentity>();
            FormVariants = new RollbackLogCollection<FormVariantSummary>();
            ChildPackages = new RollbackLogCollection<SpaPackageIdentity>();
            Localizations = new RollbackLogCollection<LocalisationIdentity>();
            Skins = new RollbackLogCollection<SkinIdentity>();
            ServerVariables = new RollbackLogCollection<VariableSummary>();
            Tags = new RollbackLogCollection<TagIdentity>();
            TextCodes = new RollbackLogCollection<TextCode>();
            WorkTypes = new RollbackLogCollection<WorkQueueDefinitionIdentity>();
            MiscellaneousFiles = new RollbackLogCollection<AssetIdentity>();
            CurrencyCodes = new RollbackLogCollection<CurrencyCode>();
            ProcessRollbackLogData = new RollbackLogCollection<ProcessRollbackLogData>();
            FieldFormatters = new RollbackLogCollection<FormatterIdentity>();
            PdfGenerationProfiles = new RollbackLogCollection<PdfGenerationProfileIdentity>();
            SeparationProfiles = new RollbackLogCollection<SeparationProfileIdentity>();
            ScanVrsProfiles = new RollbackLogCollection<ScanVrsProfileIdentity>();
            DocumentConversionProfiles = new RollbackLogCollection<DocumentConversionProfileIdentity>();
            BarcodePatchcodeProfiles = new RollbackLogCollection<BarcodePatchcodeProfileIdentity>();
            ImportConnections = new RollbackLogCollection<ImportConnectionIdentity>();
            ImportSources = new RollbackLogCollection<ImportSourceIdentity>();
            FieldValidators = new RollbackLogCollection<ValidatorIdentity>();
            ControlLayouts = new RollbackLogCollection<CaptureControlLayoutIdentity>();
            PageRenditions = new RollbackLogCollection<PageRendition>();
            ZoomSettings = new RollbackLogCollection<DocumentTypeIdentity>();
            // Entries are keyed by Id and Version, so one variant may appear once per version.
            DocumentVariants = new RollbackLogCollection<DalsaTix.Core.Model.Capture.Variant.VariantIdentity>();
            Folders = new RollbackLogCollection<FolderTypeIdentity>();
            ExtractionGroups = new RollbackLogCollection<DocumentGroupIdentity>();
            ClassificationGroups = new RollbackLogCollection<ClassificationGroupIdentity>();
            Queries = new RollbackLogCollection<QueryIdentity>();
            JobSchedules = new RollbackLogCollection<JobScheduleIdentity>();
            Categories = new RollbackLogCollection<CategoryIdentity>();
            NoteTypes = new RollbackLogCollection<NoteType>();
            ThreadPools = new RollbackLogCollection<ThreadPoolIdentity>();
            // This holds only document type Ids built by AddUniqueDocumentTypeRetentionPolicy, not
            // the policies.
            DocumentTypeRetentionPolicies = new RollbackLogCollection<DocumentTypeIdentity>();
            // Filled from DotNetReference.ReferenceInfo by AddUniqueDotNetReferences, keyed on
            // ReferenceId.
            LocalDotNetAssemblies = new RollbackLogCollection<DotNetReferenceIdentity>();
            StoreDotNetAssemblies = new RollbackLogCollection<AssetIdentity>();
            WebServiceReferences = new RollbackLogCollection<WebServiceIdentity>();
            CustomServiceGroups = new RollbackLogCollection<CustomServiceGroupIdentity>();
            OAuthServers = new RollbackLogCollection<OAuthServerIdentity>();
            Navigations = new RollbackLogCollection<NavigationMenuIdentity>();
            Themes = new RollbackLogCollection<ThemeIdentity>();
            StyleSheets = new RollbackLogCollection<AssetIdentity>();
            Images = new RollbackLogCollection<AssetIdentity>();
            Sites = new RollbackLogCollection<SiteIdentity>();
            CustomPages = new RollbackLogCollection<AssetIdentity>();
            SecurityTokens = new RollbackLogCollection<SecurityTokenIdentity>();
            SecurityRoles = new RollbackLogCollection<SecurityRoleIdentity>();
            SessionVariables = new RollbackLogCollection<SessionVariableIdentity>();
            Resources = new RollbackLogCollection<ResourceIdentity>();
            // This is created empty like the rest, so reading Count or iterating it is valid even
            // when nothing was added.
            ResourceExtensions = new RollbackLogCollection<SPPEntityDefinitionIdentity>();
            Personas = new RollbackLogCollection<PersonaIdentity>();
            WorkAllocationRules = new RollbackLogCollection<WorkAllocationRuleIdentity>();
            QuickApps = new RollbackLogCollection<QuickAppIdentity>();
            CaptureSolutions = new RollbackLogCollection<CaptureSolutionIdentity>();
        }

    }
}
