/*
 * Keeps, for each of 69 kinds of installed artifact, a serializable collection of item identities,
 * and converts that whole record to and from its core-model counterpart. Each kind has two
 * collections. One is a public RollbackLogCollection, which is what the data contract carries. The
 * other is a private InternalRollbackLogCollection, which pairs the SDK item type with the core
 * item type and does the item-level conversion. ConvertToCoreModel loads each public collection
 * into its internal partner and appends the converted items to a new core object.
 * ConvertFromCoreModel runs the same path in reverse and reassigns the public properties. The
 * constructor builds both sets of collections, and OnDeserializing rebuilds only the internal set.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Assets;
using Agility.Sdk.Model.BusinessEvents;
using Agility.Sdk.Model.BusinessRules;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles;
using Agility.Sdk.Model.Capture.Formatting;
using Agility.Sdk.Model.Capture.Import;
using Agility.Sdk.Model.Capture.PdfGeneration;
using Agility.Sdk.Model.Capture.Scanning;
using Agility.Sdk.Model.Capture.Separation;
using Agility.Sdk.Model.Capture.Validation;
using Agility.Sdk.Model.Capture.Variant;
using Agility.Sdk.Model.CaptureSolutions;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Checklists;
using Agility.Sdk.Model.CurrencyCodes;
using Agility.Sdk.Model.Entities;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.Forms.FormVariants;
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
using Agility.Sdk.Model.Security;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Server.TextCodes;
using Agility.Sdk.Model.Skins;
using Agility.Sdk.Model.SpaPackages;
using Agility.Sdk.Model.Tags;
using Agility.Sdk.Model.Variables;
using Agility.Sdk.Model.WorkAllocation;
using Agility.Sdk.Model.WorkQueueDefinitions;

namespace Agility.Sdk.Model.Package
{
    /// <summary>
    /// Object that stores new data that was inserted during ppackage installation. It will be used by the rollback API to delete all data that was newly added
    /// through the RAW assets.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required.")]
    [DataContract(Name = "RollbackNewData", Namespace = "http://services.example/agility/services/sdk")]
    public class RollbackNewData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Package.RollbackNewData>
    {
        #region Constructors

        /// <summary>
        /// Instantiates an instance of the class.
        /// </summary>
        public RollbackNewData()
        {
            // This creates all 69 public collections so that a new object can be filled or
            // converted at once. Both conversion methods dereference every public property
            // directly. InitializePublicFields assigns only public properties and
            // InitializePrivateFields assigns only the underscore properties, so swapping these
            // two calls would not change the result.
            this.InitializePublicFields();
            // This creates the 69 internal converters that both conversion methods depend on. The
            // same method is the only initializer that OnDeserializing calls. Any internal
            // collection added to the class must therefore be created there, or a deserialized
            // instance will not have it.
            this.InitializePrivateFields();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the Alert Definition names.
        /// </summary>
        [DataMember(Name = "Alerts", Order = 1, IsRequired = false)]
        public RollbackLogCollection<AlertDefinitionIdentity> Alerts { get; set; }

        /// <summary>
        /// Gets or sets the Event Definition names.
        /// </summary>
        [DataMember(Name = "Events", Order = 2, IsRequired = false)]
        public RollbackLogCollection<EventDefinitionIdentity> Events { get; set; }

        /// <summary>
        /// Gets or sets the Target Definition names.
        /// </summary>
        [DataMember(Name = "Targets", Order = 3, IsRequired = false)]
        public RollbackLogCollection<TargetDefinitionIdentity> Targets { get; set; }

        /// <summary>
        /// Gets or sets the Checklist Template names.
        /// </summary>
        [DataMember(Name = "ChecklistTemplates", Order = 4, IsRequired = false)]
        public RollbackLogCollection<ChecklistTemplateIdentity> ChecklistTemplates { get; set; }

        /// <summary>
        /// Gets or sets the Checklist Item names.
        /// </summary>
        [DataMember(Name = "ChecklistItems", Order = 5, IsRequired = false)]
        public RollbackLogCollection<ChecklistItemIdentity> ChecklistItems { get; set; }

        /// <summary>
        /// Gets or sets the Data Models names.
        /// </summary>
        [DataMember(Name = "DataModels", Order = 6, IsRequired = false)]
        public RollbackLogCollection<DataModelIdentity> DataModels { get; set; }

        /// <summary>
        /// Gets or sets the DocumentTemplate Names.
        /// </summary>
        [DataMember(Name = "DocumentTemplates", Order = 7, IsRequired = false)]
        public RollbackLogCollection<AssetIdentity> DocumentTemplates { get; set; }

        /// <summary>
        /// Gets or sets the Lookup names.
        /// </summary>
        [DataMember(Name = "Lookups", Order = 8, IsRequired = false)]
        public RollbackLogCollection<LookupIdentity> Lookups { get; set; }

        /// <summary>
        /// Gets or sets the RegularExpression Ids.
        /// </summary>
        [DataMember(Name = "RegularExpressions", Order = 9, IsRequired = false)]
        public RollbackLogCollection<RegularExpressionIdentity> RegularExpressions { get; set; }

        /// <summary>
        /// Gets or sets the Process names.
        /// </summary>
        [DataMember(Name = "Processes", Order = 10, IsRequired = false)]
        public RollbackLogCollection<ProcessIdentity> Processes { get; set; }

        /// <summary>
        /// Gets or sets the Case names.
        /// </summary>
        [DataMember(Name = "Cases", Order = 11, IsRequired = false)]
        public RollbackLogCollection<ProcessIdentity> Cases { get; set; }

        /// <summary>
        /// Gets or sets the CaseFragments names.
        /// </summary>
        [DataMember(Name = "CaseFragments", Order = 12, IsRequired = false)]
        public RollbackLogCollection<ProcessIdentity> CaseFragments { get; set; }

        /// <summary>
        /// Gets or sets the BusinessRule names.
        /// </summary>
        [DataMember(Name = "BusinessRules", Order = 13, IsRequired = false)]
        public RollbackLogCollection<BusinessRuleIdentity> BusinessRules { get; set; }

        /// <summary>
        /// Gets or sets the CustomService names.
        /// </summary>
        [DataMember(Name = "CustomServices", Order = 14, IsRequired = false)]
        public RollbackLogCollection<CustomServiceIdentity> CustomServices { get; set; }

        /// <summary>
        /// Gets or sets the Form names.
        /// </summary>
        [DataMember(Name = "Forms", Order = 15, IsRequired = false)]
        public RollbackLogCollection<FormIdentity> Forms { get; set; }

        /// <summary>
        /// Gets or sets the FormTemplate names.
        /// </summary>
        [DataMember(Name = "FormTemplates", Order = 16, IsRequired = false)]
        public RollbackLogCollection<FormTemplateIdentity> FormTemplates { get; set; }

        /// <summary>
        /// Gets or sets the child package names.
        /// </summary>
        [DataMember(Name = "ChildPackages", Order = 17, IsRequired = false)]
        public RollbackLogCollection<SpaPackageIdentity> ChildPackages { get; set; }

        /// <summary>
        /// Gets or sets the Localizations.
        /// </summary>
        [DataMember(Name = "Localizations", Order = 18, IsRequired = false)]
        public RollbackLogCollection<LocalisationIdentity> Localizations { get; set; }

        /// <summary>
        /// Gets or sets the Skin names.
        /// </summary>
        [DataMember(Name = "Skins", Order = 19, IsRequired = false)]
        public RollbackLogCollection<SkinIdentity> Skins { get; set; }

        /// <summary>
        /// Gets or sets the FormVariant names.
        /// </summary>
        [DataMember(Name = "FormVariants", Order = 20, IsRequired = false)]
        public RollbackLogCollection<FormVariantSummary> FormVariants { get; set; }

        /// <summary>
        /// Gets or sets the Variable names.
        /// </summary>
        [DataMember(Name = "ServerVariables", Order = 21, IsRequired = false)]
        public RollbackLogCollection<VariableSummary> ServerVariables { get; set; }

        /// <summary>
        /// Gets or sets the WorkQueueDefinition Ids.
        /// </summary>
        [DataMember(Name = "WorkTypes", Order = 22, IsRequired = false)]
        public RollbackLogCollection<WorkQueueDefinitionIdentity> WorkTypes { get; set; }

        /// <summary>
        /// Gets or sets the Tag Names.
        /// </summary>
        [DataMember(Name = "Tags", Order = 23, IsRequired = false)]
        public RollbackLogCollection<TagIdentity> Tags { get; set; }

        /// <summary>
        /// Gets or sets the TextCode Names.
        /// </summary>
        [DataMember(Name = "TextCode", Order = 24, IsRequired = false)]
        public RollbackLogCollection<TextCode> TextCodes { get; set; }

        /// <summary>
        /// Gets or sets the Named Files (Miscellaneous Files) names.
        /// </summary>
        [DataMember(Name = "MiscellaneousFiles", Order = 25, IsRequired = false)]
        public RollbackLogCollection<AssetIdentity> MiscellaneousFiles { get; set; }

        /// <summary>
        /// Gets or sets the CurrencyCodes.
        /// </summary>
        [DataMember(Name = "CurrencyCodes", Order = 26, IsRequired = false)]
        public RollbackLogCollection<CurrencyCode> CurrencyCodes { get; set; }

        /// <summary>
        /// Gets or sets the ProcessRollbackLogData.
        /// </summary>
        [DataMember(Name = "ProcessRollbackLogData", Order = 27, IsRequired = false)]
        public RollbackLogCollection<ProcessRollbackLogData> ProcessRollbackLogData { get; set; }

        /// <summary>
        /// Gets or sets the FormatterIdentity.
        /// </summary>
        [DataMember(Name = "FieldFormatters", Order = 28, IsRequired = false)]
        public RollbackLogCollection<FormatterIdentity> FieldFormatters { get; set; }

        /// <summary>
        /// Gets or sets the PdfGenerationProfileIdentity.
        /// </summary>
        [DataMember(Name = "PdfGenerationProfiles", Order = 29, IsRequired = false)]
        public RollbackLogCollection<PdfGenerationProfileIdentity> PdfGenerationProfiles { get; set; }

        /// <summary>
        /// Gets or sets the SeperationProfileIdentity.
        /// </summary>
        [DataMember(Name = "SeparationProfiles", Order = 30, IsRequired = false)]
        public RollbackLogCollection<SeparationProfileIdentity> SeparationProfiles { get; set; }

        /// <summary>
        /// Gets or sets the ScanVrsProfileidentity.
        /// </summary>
        [DataMember(Name = "ScanVrsProfiles", Order = 31, IsRequired = false)]
        public RollbackLogCollection<ScanVrsProfileIdentity> ScanVrsProfiles { get; set; }

        /// <summary>
        /// Gets or sets the DocumentConversionProfileIdentity.
        /// </summary>
        [DataMember(Name = "DocumentConversionProfiles", Order = 32, IsRequired = false)]
        public RollbackLogCollection<DocumentConversionProfileIdentity> DocumentConversionProfiles { get; set; }

        /// <summary>
        /// Gets or sets the BarcodePatchcodeProfileIdentity.
        /// </summary>
        [DataMember(Name = "BarcodePatchcodeProfiles", Order = 33, IsRequired = false)]
        public RollbackLogCollection<BarcodePatchcodeProfileIdentity> BarcodePatchcodeProfiles { get; set; }

        /// <summary>
        /// Gets or sets the ImportConnectionIdentity.
        /// </summary>
        [DataMember(Name = "ImportConnections", Order = 34, IsRequired = false)]
        public RollbackLogCollection<ImportConnectionIdentity> ImportConnections { get; set; }

        /// <summary>
        /// Gets or sets the ImportSourceIdentity.
        /// </summary>
        [DataMember(Name = "ImportSources", Order = 35, IsRequired = false)]
        public RollbackLogCollection<ImportSourceIdentity> ImportSources { get; set; }

        /// <summary>
        /// Gets or sets the ValidatorIdentity.
        /// </summary>
        [DataMember(Name = "FieldValidators", Order = 36, IsRequired = false)]
        public RollbackLogCollection<ValidatorIdentity> FieldValidators { get; set; }

        /// <summary>
        /// Gets or sets the CaptureControlLayoutIdentity.
        /// </summary>
        [DataMember(Name = "ControlLayouts", Order = 37, IsRequired = false)]
        public RollbackLogCollection<CaptureControlLayoutIdentity> ControlLayouts { get; set; }

        /// <summary>
        /// Gets or sets the PageRendition.
        /// </summary>
        [DataMember(Name = "PageRenditions", Order = 38, IsRequired = false)]
        public RollbackLogCollection<PageRendition> PageRenditions { get; set; }

        /// <summary>
        /// Gets or sets the DocumentTypeIdentity.
        /// </summary>
        [DataMember(Name = "ZoomSettings", Order = 39, IsRequired = false)]
        public RollbackLogCollection<DocumentTypeIdentity> ZoomSettings { get; set; }

        /// <summary>
        /// Gets or sets the VariantIdentity.
        /// </summary>
        [DataMember(Name = "DocumentVariants", Order = 40, IsRequired = false)]
        public RollbackLogCollection<VariantIdentity> DocumentVariants { get; set; }

        /// <summary>
        /// Gets or sets the FolderTypeIdentity.
        /// </summary>
        [DataMember(Name = "Folders", Order = 41, IsRequired = false)]
        public RollbackLogCollection<FolderTypeIdentity> Folders { get; set; }

        /// <summary>
        /// Gets or sets the DocumentGroupTypeIdentity.
        /// </summary>
        [DataMember(Name = "ExtractionGroups", Order = 42, IsRequired = false)]
        public RollbackLogCollection<DocumentGroupIdentity> ExtractionGroups { get; set; }

        /// <summary>
        /// Gets or sets the ClassificationGroupTypeIdentity.
        /// </summary>
        [DataMember(Name = "ClassificationGroups", Order = 43, IsRequired = false)]
        public RollbackLogCollection<ClassificationGroupIdentity> ClassificationGroups { get; set; }

        /// <summary>
        /// Gets or sets the QueryIdentity.
        /// </summary>
        [DataMember(Name = "Queries", Order = 44, IsRequired = false)]
        public RollbackLogCollection<QueryIdentity> Queries { get; set; }

        /// <summary>
        /// Gets or sets the JobScheduleIdentity.
        /// </summary>
        [DataMember(Name = "JobSchedules", Order = 45, IsRequired = false)]
        public RollbackLogCollection<JobScheduleIdentity> JobSchedules { get; set; }

        /// <summary>
        /// Gets or sets the CategoryIdentity.
        /// </summary>
        [DataMember(Name = "Categories", Order = 46, IsRequired = false)]
        public RollbackLogCollection<CategoryIdentity> Categories { get; set; }

        /// <summary>
        /// Gets or sets the NoteTypeIdentity.
        /// </summary>
        [DataMember(Name = "NoteTypes", Order = 47, IsRequired = false)]
        private RollbackLogCollection<NoteType> NoteTypes { get; set; }

        /// <summary>
        /// Gets or sets the ThreadPoolIdentity.
        /// </summary>
        [DataMember(Name = "ThreadPools", Order = 48, IsRequired = false)]
        private RollbackLogCollection<ThreadPoolIdentity> ThreadPools { get; set; }

        /// <summary>
        /// Gets or sets the DotNetReferenceIdentity.
        /// </summary>
        [DataMember(Name = "LocalDotNetAssemblies", Order = 49, IsRequired = false)]
        public RollbackLogCollection<DotNetReferenceIdentity> LocalDotNetAssemblies { get; set; }

        /// <summary>
        /// Gets or sets the DotNetReferenceIdentity.
        /// </summary>
        [DataMember(Name = "StoreDotNetAssemblies", Order = 50, IsRequired = false)]
        public RollbackLogCollection<AssetIdentity> StoreDotNetAssemblies { get; set; }

        /// <summary>
        /// Gets or sets the WebServiceReferenceIdentity.
        /// </summary>
        [DataMember(Name = "WebServiceReferences", Order = 51, IsRequired = false)]
        public RollbackLogCollection<WebServiceReferenceIdentity> WebServiceReferences { get; set; }

        /// <summary>
        /// Gets or sets the CustomServiceGroupIdentity.
        /// </summary>
        [DataMember(Name = "CustomServiceGroups", Order = 52, IsRequired = false)]
        public RollbackLogCollection<CustomServiceGroupIdentity> CustomServiceGroups { get; set; }

        /// <summary>
        /// Gets or sets the OAuthServerIdentity.
        /// </summary>
        [DataMember(Name = "OAuthServers", Order = 53, IsRequired = false)]
        public RollbackLogCollection<OAuthServerIdentity> OAuthServers { get; set; }

        /// <summary>
        /// Gets or sets the NavigationMenuIdentity.
        /// </summary>
        [DataMember(Name = "Navigations", Order = 54, IsRequired = false)]
        public RollbackLogCollection<NavigationMenuIdentity> Navigations { get; set; }

        /// <summary>
        /// Gets or sets the ThemeIdentity.
        /// </summary>
        [DataMember(Name = "Themes", Order = 55, IsRequired = false)]
        public RollbackLogCollection<ThemeIdentity> Themes { get; set; }

        /// <summary>
        /// Gets or sets the AssetIdentity.
        /// </summary>
        [DataMember(Name = "StyleSheets", Order = 56, IsRequired = false)]
        public RollbackLogCollection<AssetIdentity> StyleSheets { get; set; }

        /// <summary>
        /// Gets or sets the AssetIdentity.
        /// </summary>
        [DataMember(Name = "Images", Order = 57, IsRequired = false)]
        public RollbackLogCollection<AssetIdentity> Images { get; set; }

        /// <summary>
        /// Gets or sets the CustomPages.
        /// </summary>
        [DataMember(Name = "CustomPages", Order = 58, IsRequired = false)]
        public RollbackLogCollection<AssetIdentity> CustomPages { get; set; }

        /// <summary>
        /// Gets or sets the SiteIdentity.
        /// </summary>
        [DataMember(Name = "Sites", Order = 59, IsRequired = false)]
        public RollbackLogCollection<SiteIdentity> Sites { get; set; }

        /// <summary>
        /// Gets or sets the SecurityTokenIdentity.
        /// </summary>
        [DataMember(Name = "SecurityTokens", Order = 60, IsRequired = false)]
        public RollbackLogCollection<SecurityTokenIdentity> SecurityTokens { get; set; }

        /// <summary>
        /// Gets or sets the SessionVariableIdentity.
        /// </summary>
        [DataMember(Name = "SessionVariables", Order = 61, IsRequired = false)]
        public RollbackLogCollection<SessionVariableIdentity> SessionVariables { get; set; }

        /// <summary>
        /// Gets or sets the SecurityRoleIdentity.
        /// </summary>
        [DataMember(Name = "SecurityRoles", Order = 62, IsRequired = false)]
        public RollbackLogCollection<SecurityRoleIdentity> SecurityRoles { get; set; }

        /// <summary>
        /// Gets or sets the ResourceIdentity.
        /// </summary>
        [DataMember(Name = "Resources", Order = 63, IsRequired = false)]
        public RollbackLogCollection<ResourceIdentity> Resources { get; set; }

        /// <summary>
        /// Gets or sets the ResourceExtension.
        /// </summary>
        [DataMember(Name = "ResourceExtensions", Order = 64, IsRequired = false)]
        public RollbackLogCollection<EntityDefinitionIdentity> ResourceExtensions { get; set; }

        /// <summary>
        /// Gets or sets the PersonaIdentity.
        /// </summary>
        [DataMember(Name = "Personas", Order = 65, IsRequired = false)]
        public RollbackLogCollection<PersonaIdentity> Personas { get; set; }

        /// <summary>
        /// Gets or sets the WorkAllocationRuleIdentity.
        /// </summary>
        [DataMember(Name = "WorkAllocationRules", Order = 66, IsRequired = false)]
        public RollbackLogCollection<WorkAllocationRuleIdentity> WorkAllocationRules { get; set; }

        /// <summary>
        /// Gets or sets the QuickAppIdentity.
        /// </summary>
        [DataMember(Name = "QuickApps", Order = 67, IsRequired = false)]
        public RollbackLogCollection<QuickAppIdentity> QuickApps { get; set; }

        /// <summary>
        /// Gets or sets the CaptureSolutionIdentity.
        /// </summary>
        [DataMember(Name = "CaptureSolutions", Order = 68, IsRequired = false)]
        public RollbackLogCollection<CaptureSolutionIdentity> CaptureSolutions { get; set; }

        /// <summary>
        /// Gets or sets the document types whose retention policies were added.
        /// </summary>
        [DataMember(Name = "DocumentTypeRetentionPolicies", Order = 69, IsRequired = false)]
        public RollbackLogCollection<DocumentTypeIdentity> DocumentTypeRetentionPolicies { get; set; }

        /// <summary>
        /// Gets or sets the ExtensionDataObject.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Private Properties

        /// <summary>
        /// The underscore properties carry no DataMember attribute. The data contract never writes
        /// or reads them, and they exist only as working state for the two conversion methods. Each
        /// one mirrors the public property of the same name without the underscore. Its first type
        /// argument matches that property's item type, and its second argument is the core type it
        /// converts to. Both conversion methods reuse these instances for as long as the object
        /// lives; they are not rebuilt per call.
        /// </summary>
        private InternalRollbackLogCollection<AlertDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.AlertDefinitionIdentity> _Alerts { get; set; }

        /// <summary>
        /// Event identities use their own SDK and core types. Items from the Events list therefore
        /// cannot end up in the alert or target converters, even though all three come from the
        /// same business-events area.
        /// </summary>
        private InternalRollbackLogCollection<EventDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.EventDefinitionIdentity> _Events { get; set; }

        private InternalRollbackLogCollection<TargetDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.TargetDefinitionIdentity> _Targets { get; set; }

        /// <summary>
        /// Checklist templates and checklist items have separate converters. Rolling back a
        /// template's items relies on ChecklistItems being filled on its own, because nothing here
        /// derives items from templates.
        /// </summary>
        private InternalRollbackLogCollection<ChecklistTemplateIdentity, DalsaTix.Core.Model.Checklists.ChecklistTemplateIdentity> _ChecklistTemplates { get; set; }

        private InternalRollbackLogCollection<ChecklistItemIdentity, DalsaTix.Core.Model.Checklists.ChecklistItemIdentity> _ChecklistItems { get; set; }

        private InternalRollbackLogCollection<DataModelIdentity, DalsaTix.Core.Model.Server.DataModelIdentity> _DataModels { get; set; }

        /// <summary>
        /// This is the first of six converters typed on AssetIdentity in both models. The others
        /// are _MiscellaneousFiles, _StoreDotNetAssemblies, _StyleSheets, _Images and _CustomPages.
        /// The item type does not tell these categories apart; only the property an identity sits
        /// in decides its category. For example, an AssetIdentity placed in Images instead of
        /// StyleSheets reaches the core model's Images list.
        /// </summary>
        private InternalRollbackLogCollection<AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity> _DocumentTemplates { get; set; }

        private InternalRollbackLogCollection<LookupIdentity, DalsaTix.Core.Model.Lookups.LookupIdentity> _Lookups { get; set; }

        private InternalRollbackLogCollection<RegularExpressionIdentity, DalsaTix.Core.Model.Server.RegularExpressionIdentity> _RegularExpressions { get; set; }

        /// <summary>
        /// _Processes, _Cases and _CaseFragments all convert ProcessIdentity to the same core
        /// ProcessIdentity type. As with the asset categories, only the property a ProcessIdentity
        /// is stored in separates a process from a case or a case fragment in the converted core
        /// record.
        /// </summary>
        private InternalRollbackLogCollection<ProcessIdentity, DalsaTix.Core.Model.Processes.ProcessIdentity> _Processes { get; set; }

        private InternalRollbackLogCollection<ProcessIdentity, DalsaTix.Core.Model.Processes.ProcessIdentity> _Cases { get; set; }

        private InternalRollbackLogCollection<ProcessIdentity, DalsaTix.Core.Model.Processes.ProcessIdentity> _CaseFragments { get; set; }

        private InternalRollbackLogCollection<BusinessRuleIdentity, DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity> _BusinessRules { get; set; }

        private InternalRollbackLogCollection<CustomServiceIdentity, DalsaTix.Core.Model.Activities.CustomServiceIdentity> _CustomServices { get; set; }

        private InternalRollbackLogCollection<FormIdentity, DalsaTix.Core.Model.Forms.FormIdentity> _Forms { get; set; }

        private InternalRollbackLogCollection<FormTemplateIdentity, DalsaTix.Core.Model.Forms.FormTemplateIdentity> _FormTemplates { get; set; }

        /// <summary>
        /// Form variants are kept as FormVariantSummary objects rather than an identity type.
        /// Whatever fields the summary carries are what the converter passes across to the core
        /// FormVariantSummary.
        /// </summary>
        private InternalRollbackLogCollection<FormVariantSummary, DalsaTix.Core.Model.Forms.FormVariants.FormVariantSummary> _FormVariants { get; set; }

        private InternalRollbackLogCollection<SpaPackageIdentity, DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity> _ChildPackages { get; set; }

        private InternalRollbackLogCollection<LocalisationIdentity, DalsaTix.Core.Model.Server.LocalisationIdentity> _Localizations { get; set; }

        private InternalRollbackLogCollection<SkinIdentity, DalsaTix.Core.Model.Skins.SkinIdentity> _Skins { get; set; }

        /// <summary>
        /// Server variables also use a summary type, VariableSummary. Session variables have a
        /// separate SessionVariableIdentity converter further down, so the two kinds of variable
        /// never share a list.
        /// </summary>
        private InternalRollbackLogCollection<VariableSummary, DalsaTix.Core.Model.Variables.VariableSummary> _ServerVariables { get; set; }

        private InternalRollbackLogCollection<WorkQueueDefinitionIdentity, DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity> _WorkTypes { get; set; }

        private InternalRollbackLogCollection<TagIdentity, DalsaTix.Core.Model.Tags.TagIdentity> _Tags { get; set; }

        /// <summary>
        /// This converter is named _TextCodes, but its public partner is serialized under the
        /// contract name "TextCode". The wire name comes from the DataMember attribute and not from
        /// the property name, so renaming the property does not change the serialized form.
        /// </summary>
        private InternalRollbackLogCollection<TextCode, DalsaTix.Core.Model.Server.TextCodes.TextCode> _TextCodes { get; set; }

        private InternalRollbackLogCollection<AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity> _MiscellaneousFiles { get; set; }

        private InternalRollbackLogCollection<CurrencyCode, DalsaTix.Core.Model.CurrencyCodes.CurrencyCode> _CurrencyCodes { get; set; }

        /// <summary>
        /// Unlike its neighbours, this category holds ProcessRollbackLogData entries rather than
        /// identities. The item type and the property share the name ProcessRollbackLogData, which
        /// is why the public property is typed RollbackLogCollection&lt;ProcessRollbackLogData&gt;.
        /// </summary>
        private InternalRollbackLogCollection<ProcessRollbackLogData, DalsaTix.Core.Model.Processes.ProcessRollbackLogData> _ProcessRollbackLogData { get; set; }

        private InternalRollbackLogCollection<FormatterIdentity, DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity> _FieldFormatters { get; set; }

        private InternalRollbackLogCollection<PdfGenerationProfileIdentity, DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileIdentity> _PdfGenerationProfiles { get; set; }

        private InternalRollbackLogCollection<SeparationProfileIdentity, DalsaTix.Core.Model.Capture.Separation.SeparationProfileIdentity> _SeparationProfiles { get; set; }

        private InternalRollbackLogCollection<ScanVrsProfileIdentity, DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentity> _ScanVrsProfiles { get; set; }

        private InternalRollbackLogCollection<DocumentConversionProfileIdentity, DalsaTix.Core.Model.Capture.Import.DocumentConversionProfileIdentity> _DocumentConversionProfiles { get; set; }

        private InternalRollbackLogCollection<BarcodePatchcodeProfileIdentity, DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity> _BarcodePatchcodeProfiles { get; set; }

        private InternalRollbackLogCollection<ImportConnectionIdentity, DalsaTix.Core.Model.Capture.Import.ImportConnectionIdentity> _ImportConnections { get; set; }

        private InternalRollbackLogCollection<ImportSourceIdentity, DalsaTix.Core.Model.Capture.Import.ImportSourceIdentity> _ImportSources { get; set; }

        private InternalRollbackLogCollection<ValidatorIdentity, DalsaTix.Core.Model.Capture.Validation.ValidatorIdentity> _FieldValidators { get; set; }

        private InternalRollbackLogCollection<CaptureControlLayoutIdentity, DalsaTix.Core.Model.Capture.CaptureControlLayoutIdentity> _ControlLayouts { get; set; }

        private InternalRollbackLogCollection<PageRendition, DalsaTix.Core.Model.Capture.PageRendition> _PageRenditions { get; set; }

        /// <summary>
        /// _ZoomSettings and _DocumentTypeRetentionPolicies both convert DocumentTypeIdentity to
        /// the core DocumentTypeIdentity. Only the property decides whether a document type is
        /// recorded for zoom settings or for an added retention policy.
        /// </summary>
        private InternalRollbackLogCollection<DocumentTypeIdentity, DalsaTix.Core.Model.Capture.DocumentTypeIdentity> _ZoomSettings { get; set; }

        private InternalRollbackLogCollection<VariantIdentity, DalsaTix.Core.Model.Capture.Variant.VariantIdentity> _DocumentVariants { get; set; }

        private InternalRollbackLogCollection<FolderTypeIdentity, DalsaTix.Core.Model.Capture.FolderTypeIdentity> _Folders { get; set; }

        /// <summary>
        /// The public property is ExtractionGroups, but the item type is DocumentGroupIdentity on
        /// both sides. Searches for "ExtractionGroup" types will not find this mapping.
        /// </summary>
        private InternalRollbackLogCollection<DocumentGroupIdentity, DalsaTix.Core.Model.Capture.DocumentGroupIdentity> _ExtractionGroups { get; set; }

        private InternalRollbackLogCollection<ClassificationGroupIdentity, DalsaTix.Core.Model.Capture.ClassificationGroupIdentity> _ClassificationGroups { get; set; }

        private InternalRollbackLogCollection<QueryIdentity, DalsaTix.Core.Model.Queries.QueryIdentity> _Queries { get; set; }

        private InternalRollbackLogCollection<JobScheduleIdentity, DalsaTix.Core.Model.JobSchedulers.JobScheduleIdentity> _JobSchedules { get; set; }

        private InternalRollbackLogCollection<CategoryIdentity, DalsaTix.Core.Model.Categories.CategoryIdentity> _Categories { get; set; }

        /// <summary>
        /// _NoteTypes and _ThreadPools pair with public partners that are declared private. Those
        /// partners still carry DataMember attributes, which the data contract serializer honours
        /// on private members. They are therefore serialized like the rest, but outside code cannot
        /// read or set them. They are reachable only through the two conversion methods.
        /// </summary>
        private InternalRollbackLogCollection<NoteType, DalsaTix.Core.Model.Server.NoteType> _NoteTypes { get; set; }

        /// <summary>
        /// The internal collection for thread pools follows the same pattern as _NoteTypes. Its
        /// items arrive only through ConvertFromCoreModel or through deserialization, because the
        /// public ThreadPools property is private.
        /// </summary>
        private InternalRollbackLogCollection<ThreadPoolIdentity, DalsaTix.Core.Model.Processes.ThreadPoolIdentity> _ThreadPools { get; set; }

        private InternalRollbackLogCollection<DotNetReferenceIdentity, DalsaTix.Core.Model.References.DotNet.DotNetReferenceIdentity> _LocalDotNetAssemblies { get; set; }

        /// <summary>
        /// Assemblies taken from the store are recorded as plain AssetIdentity values. Assemblies
        /// referenced locally are recorded through DotNetReferenceIdentity in
        /// _LocalDotNetAssemblies, which keeps the two sources in separate lists.
        /// </summary>
        private InternalRollbackLogCollection<AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity> _StoreDotNetAssemblies { get; set; }

        /// <summary>
        /// The core-side type here is WebServiceIdentity, not WebServiceReferenceIdentity. This is
        /// one of the mappings where the SDK and core names differ, so matching types by name alone
        /// would miss it.
        /// </summary>
        private InternalRollbackLogCollection<WebServiceReferenceIdentity, DalsaTix.Core.Model.References.WebServices.WebServiceIdentity> _WebServiceReferences { get; set; }

        private InternalRollbackLogCollection<CustomServiceGroupIdentity, DalsaTix.Core.Model.Activities.CustomServiceGroupIdentity> _CustomServiceGroups { get; set; }

        private InternalRollbackLogCollection<OAuthServerIdentity, DalsaTix.Core.Model.OAuthServer.OAuthServerIdentity> _OAuthServers { get; set; }

        private InternalRollbackLogCollection<NavigationMenuIdentity, DalsaTix.Core.Model.Navigation.NavigationMenuIdentity> _Navigations { get; set; }

        /// <summary>
        /// Themes and sites take their core types from the core Forms namespace, while the SDK
        /// types come through this file's own using directives. The converter's second type
        /// argument is what fixes the core target.
        /// </summary>
        private InternalRollbackLogCollection<ThemeIdentity, DalsaTix.Core.Model.Forms.ThemeIdentity> _Themes { get; set; }

        private InternalRollbackLogCollection<AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity> _StyleSheets { get; set; }

        private InternalRollbackLogCollection<AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity> _Images { get; set; }

        private InternalRollbackLogCollection<AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity> _CustomPages { get; set; }

        private InternalRollbackLogCollection<SiteIdentity, DalsaTix.Core.Model.Forms.SiteIdentity> _Sites { get; set; }

        private InternalRollbackLogCollection<SecurityTokenIdentity, DalsaTix.Core.Model.Security.SecurityTokenIdentity> _SecurityTokens { get; set; }

        private InternalRollbackLogCollection<SessionVariableIdentity, DalsaTix.Core.Model.Variables.SessionVariableIdentity> _SessionVariables { get; set; }

        private InternalRollbackLogCollection<SecurityRoleIdentity, DalsaTix.Core.Model.Security.SecurityRoleIdentity> _SecurityRoles { get; set; }

        private InternalRollbackLogCollection<ResourceIdentity, DalsaTix.Core.Model.Resources.ResourceIdentity> _Resources { get; set; }

        /// <summary>
        /// The SDK EntityDefinitionIdentity maps to the core SPPEntityDefinitionIdentity. It is
        /// stored under ResourceExtensions, so entity definitions recorded here are treated as
        /// resource extensions in both models.
        /// </summary>
        private InternalRollbackLogCollection<EntityDefinitionIdentity, DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity> _ResourceExtensions { get; set; }

        private InternalRollbackLogCollection<PersonaIdentity, DalsaTix.Core.Model.Personas.PersonaIdentity> _Personas { get; set; }

        private InternalRollbackLogCollection<WorkAllocationRuleIdentity, DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentity> _WorkAllocationRules { get; set; }

        private InternalRollbackLogCollection<QuickAppIdentity, DalsaTix.Core.Model.QuickApps.QuickAppIdentity> _QuickApps { get; set; }

        private InternalRollbackLogCollection<CaptureSolutionIdentity, DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionIdentity> _CaptureSolutions { get; set; }

        /// <summary>
        /// This is the last converter in the declared order. Order 69 on its public partner is the
        /// highest DataMember order in the contract, so a new category would take order 70 and be
        /// appended after it.
        /// </summary>
        private InternalRollbackLogCollection<DocumentTypeIdentity, DalsaTix.Core.Model.Capture.DocumentTypeIdentity> _DocumentTypeRetentionPolicies { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Converts the Package Rollback New Data model to Core Model.
        /// </summary>
        /// <returns>The converted Core Model.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "The class is having more poperties. ")]
        public DalsaTix.Core.Model.Package.RollbackNewData ConvertToCoreModel()
        {
            // A fresh core object is built on every call. Its per-category lists are used directly
            // by the AddRange calls below, so each must already exist on a newly constructed core
            // instance. The same call, repeated, fills a new object each time; it does not add to
            // an earlier result.
            DalsaTix.Core.Model.Package.RollbackNewData coreModel = new DalsaTix.Core.Model.Package.RollbackNewData();

            // Each category takes two steps. First the public SDK collection is handed to its
            // internal partner through AddToCollection. Then the partner's core conversion is
            // appended to the matching core list. The second step reads only the internal partner,
            // so skipping the first step would convert whatever the partner already held instead
            // of the current public contents.
            this._Alerts.AddToCollection(this.Alerts);
            // AddRange appends rather than replaces, so the core list ends up holding exactly the
            // converted items of this step on top of whatever the new core object started with.
            // Each step touches only one internal collection and one core list. The order of the
            // 69 steps therefore does not change the result.
            coreModel.Alerts.AddRange(this._Alerts.ConvertToCoreModel());

            this._Events.AddToCollection(this.Events);
            // Events follow the identical load-then-convert pair. Nothing from the alert step
            // carries over, because _Alerts and _Events are separate instances created in
            // InitializePrivateFields.
            coreModel.Events.AddRange(this._Events.ConvertToCoreModel());

            this._Targets.AddToCollection(this.Targets);
            coreModel.Targets.AddRange(this._Targets.ConvertToCoreModel());

            this._ChecklistTemplates.AddToCollection(this.ChecklistTemplates);
            coreModel.ChecklistTemplates.AddRange(this._ChecklistTemplates.ConvertToCoreModel());

            this._ChecklistItems.AddToCollection(this.ChecklistItems);
            coreModel.ChecklistItems.AddRange(this._ChecklistItems.ConvertToCoreModel());

            this._DataModels.AddToCollection(this.DataModels);
            coreModel.DataModels.AddRange(this._DataModels.ConvertToCoreModel());

            this._DocumentTemplates.AddToCollection(this.DocumentTemplates);
            // Document templates go through an AssetIdentity converter. The core list chosen here,
            // DocumentTemplates, is the only thing that marks these assets as templates in the
            // core record.
            coreModel.DocumentTemplates.AddRange(this._DocumentTemplates.ConvertToCoreModel());

            this._Lookups.AddToCollection(this.Lookups);
            coreModel.Lookups.AddRange(this._Lookups.ConvertToCoreModel());

            this._RegularExpressions.AddToCollection(this.RegularExpressions);
            coreModel.RegularExpressions.AddRange(this._RegularExpressions.ConvertToCoreModel());

            this._Processes.AddToCollection(this.Processes);
            // Processes, cases and case fragments each have their own internal instance and their
            // own core list. The three steps stay independent even though their item types are the
            // same.
            coreModel.Processes.AddRange(this._Processes.ConvertToCoreModel());

            this._Cases.AddToCollection(this.Cases);
            // Cases use their own _Cases instance. For example, if the Cases property holds two
            // identities and Processes holds one, core Cases receives the two and core Processes
            // receives the one. Nothing crosses between them.
            coreModel.Cases.AddRange(this._Cases.ConvertToCoreModel());

            this._CaseFragments.AddToCollection(this.CaseFragments);
            coreModel.CaseFragments.AddRange(this._CaseFragments.ConvertToCoreModel());

            this._BusinessRules.AddToCollection(this.BusinessRules);
            coreModel.BusinessRules.AddRange(this._BusinessRules.ConvertToCoreModel());

            this._CustomServices.AddToCollection(this.CustomServices);
            coreModel.CustomServices.AddRange(this._CustomServices.ConvertToCoreModel());

            this._Forms.AddToCollection(this.Forms);
            coreModel.Forms.AddRange(this._Forms.ConvertToCoreModel());

            this._FormTemplates.AddToCollection(this.FormTemplates);
            coreModel.FormTemplates.AddRange(this._FormTemplates.ConvertToCoreModel());

            this._FormVariants.AddToCollection(this.FormVariants);
            // In this method FormVariants is converted before ChildPackages, whereas the
            // declarations list ChildPackages first. This is harmless because every step is
            // self-contained. A new category can therefore be inserted anywhere in this sequence.
            coreModel.FormVariants.AddRange(this._FormVariants.ConvertToCoreModel());

            this._ChildPackages.AddToCollection(this.ChildPackages);
            coreModel.ChildPackages.AddRange(this._ChildPackages.ConvertToCoreModel());

            this._Localizations.AddToCollection(this.Localizations);
            coreModel.Localizations.AddRange(this._Localizations.ConvertToCoreModel());

            this._Skins.AddToCollection(this.Skins);
            coreModel.Skins.AddRange(this._Skins.ConvertToCoreModel());

            this._ServerVariables.AddToCollection(this.ServerVariables);
            coreModel.ServerVariables.AddRange(this._ServerVariables.ConvertToCoreModel());

            this._WorkTypes.AddToCollection(this.WorkTypes);
            coreModel.WorkTypes.AddRange(this._WorkTypes.ConvertToCoreModel());

            this._Tags.AddToCollection(this.Tags);
            coreModel.Tags.AddRange(this._Tags.ConvertToCoreModel());

            this._TextCodes.AddToCollection(this.TextCodes);
            // The core list is named TextCodes, matching the property and not the serialized name
            // "TextCode". Only the data contract uses the singular form.
            coreModel.TextCodes.AddRange(this._TextCodes.ConvertToCoreModel());

            this._MiscellaneousFiles.AddToCollection(this.MiscellaneousFiles);
            coreModel.MiscellaneousFiles.AddRange(this._MiscellaneousFiles.ConvertToCoreModel());

            this._CurrencyCodes.AddToCollection(this.CurrencyCodes);
            coreModel.CurrencyCodes.AddRange(this._CurrencyCodes.ConvertToCoreModel());

            this._ProcessRollbackLogData.AddToCollection(this.ProcessRollbackLogData);
            // Process rollback log data passes through the same generic converter as the identity
            // categories. Its core counterpart is the core ProcessRollbackLogData type named in
            // the converter's second type argument.
            coreModel.ProcessRollbackLogData.AddRange(this._ProcessRollbackLogData.ConvertToCoreModel());

            this._FieldFormatters.AddToCollection(this.FieldFormatters);
            coreModel.FieldFormatters.AddRange(this._FieldFormatters.ConvertToCoreModel());

            this._PdfGenerationProfiles.AddToCollection(this.PdfGenerationProfiles);
            coreModel.PdfGenerationProfiles.AddRange(this._PdfGenerationProfiles.ConvertToCoreModel());

            this._SeparationProfiles.AddToCollection(this.SeparationProfiles);
            coreModel.SeparationProfiles.AddRange(this._SeparationProfiles.ConvertToCoreModel());

            this._ScanVrsProfiles.AddToCollection(this.ScanVrsProfiles);
            coreModel.ScanVrsProfiles.AddRange(this._ScanVrsProfiles.ConvertToCoreModel());

            this._DocumentConversionProfiles.AddToCollection(this.DocumentConversionProfiles);
            coreModel.DocumentConversionProfiles.AddRange(this._DocumentConversionProfiles.ConvertToCoreModel());

            this._BarcodePatchcodeProfiles.AddToCollection(this.BarcodePatchcodeProfiles);
            coreModel.BarcodePatchcodeProfiles.AddRange(this._BarcodePatchcodeProfiles.ConvertToCoreModel());

            this._ImportConnections.AddToCollection(this.ImportConnections);
            coreModel.ImportConnections.AddRange(this._ImportConnections.ConvertToCoreModel());

            this._ImportSources.AddToCollection(this.ImportSources);
            coreModel.ImportSources.AddRange(this._ImportSources.ConvertToCoreModel());

            this._FieldValidators.AddToCollection(this.FieldValidators);
            coreModel.FieldValidators.AddRange(this._FieldValidators.ConvertToCoreModel());

            this._ControlLayouts.AddToCollection(this.ControlLayouts);
            coreModel.ControlLayouts.AddRange(this._ControlLayouts.ConvertToCoreModel());

            this._PageRenditions.AddToCollection(this.PageRenditions);
            coreModel.PageRenditions.AddRange(this._PageRenditions.ConvertToCoreModel());

            this._ZoomSettings.AddToCollection(this.ZoomSettings);
            // Zoom settings and, near the end, DocumentTypeRetentionPolicies each convert document
            // type identities into their own core lists. A document type that appears in both
            // properties is converted twice, once into each core list.
            coreModel.ZoomSettings.AddRange(this._ZoomSettings.ConvertToCoreModel());

            this._DocumentVariants.AddToCollection(this.DocumentVariants);
            coreModel.DocumentVariants.AddRange(this._DocumentVariants.ConvertToCoreModel());

            this._Folders.AddToCollection(this.Folders);
            coreModel.Folders.AddRange(this._Folders.ConvertToCoreModel());

            this._ExtractionGroups.AddToCollection(this.ExtractionGroups);
            // The SDK ExtractionGroups collection, whose items are DocumentGroupIdentity values,
            // fills the core ExtractionGroups list. The category name is kept the same across both
            // models even though the item type name differs.
            coreModel.ExtractionGroups.AddRange(this._ExtractionGroups.ConvertToCoreModel());

            this._ClassificationGroups.AddToCollection(this.ClassificationGroups);
            coreModel.ClassificationGroups.AddRange(this._ClassificationGroups.ConvertToCoreModel());

            this._Queries.AddToCollection(this.Queries);
            coreModel.Queries.AddRange(this._Queries.ConvertToCoreModel());

            this._JobSchedules.AddToCollection(this.JobSchedules);
            coreModel.JobSchedules.AddRange(this._JobSchedules.ConvertToCoreModel());

            this._Categories.AddToCollection(this.Categories);
            coreModel.Categories.AddRange(this._Categories.ConvertToCoreModel());

            this._NoteTypes.AddToCollection(this.NoteTypes);
            // NoteTypes is a private property, so this method is the only route by which its
            // contents reach the core model. The same holds for ThreadPools in the next step.
            coreModel.NoteTypes.AddRange(this._NoteTypes.ConvertToCoreModel());

            this._ThreadPools.AddToCollection(this.ThreadPools);
            coreModel.ThreadPools.AddRange(this._ThreadPools.ConvertToCoreModel());

            this._LocalDotNetAssemblies.AddToCollection(this.LocalDotNetAssemblies);
            coreModel.LocalDotNetAssemblies.AddRange(this._LocalDotNetAssemblies.ConvertToCoreModel());

            this._StoreDotNetAssemblies.AddToCollection(this.StoreDotNetAssemblies);
            // Store assemblies are converted from AssetIdentity values, separately from the local
            // assembly references handled in the step above.
            coreModel.StoreDotNetAssemblies.AddRange(this._StoreDotNetAssemblies.ConvertToCoreModel());

            this._WebServiceReferences.AddToCollection(this.WebServiceReferences);
            // Here the SDK WebServiceReferenceIdentity items become core WebServiceIdentity items
            // through the converter's second type argument. The core list keeps the name
            // WebServiceReferences.
            coreModel.WebServiceReferences.AddRange(this._WebServiceReferences.ConvertToCoreModel());

            this._CustomServiceGroups.AddToCollection(this.CustomServiceGroups);
            coreModel.CustomServiceGroups.AddRange(this._CustomServiceGroups.ConvertToCoreModel());

            this._OAuthServers.AddToCollection(this.OAuthServers);
            coreModel.OAuthServers.AddRange(this._OAuthServers.ConvertToCoreModel());

            this._Navigations.AddToCollection(this.Navigations);
            coreModel.Navigations.AddRange(this._Navigations.ConvertToCoreModel());

            this._Themes.AddToCollection(this.Themes);
            coreModel.Themes.AddRange(this._Themes.ConvertToCoreModel());

            this._StyleSheets.AddToCollection(this.StyleSheets);
            coreModel.StyleSheets.AddRange(this._StyleSheets.ConvertToCoreModel());

            this._Images.AddToCollection(this.Images);
            coreModel.Images.AddRange(this._Images.ConvertToCoreModel());

            this._Sites.AddToCollection(this.Sites);
            // Sites are converted before CustomPages here, which is the reverse of their
            // declaration order. As with the other reorderings, the result does not depend on it.
            coreModel.Sites.AddRange(this._Sites.ConvertToCoreModel());

            this._CustomPages.AddToCollection(this.CustomPages);
            coreModel.CustomPages.AddRange(this._CustomPages.ConvertToCoreModel());

            this._SecurityTokens.AddToCollection(this.SecurityTokens);
            coreModel.SecurityTokens.AddRange(this._SecurityTokens.ConvertToCoreModel());

            this._SessionVariables.AddToCollection(this.SessionVariables);
            coreModel.SessionVariables.AddRange(this._SessionVariables.ConvertToCoreModel());

            this._SecurityRoles.AddToCollection(this.SecurityRoles);
            coreModel.SecurityRoles.AddRange(this._SecurityRoles.ConvertToCoreModel());

            this._Resources.AddToCollection(this.Resources);
            coreModel.Resources.AddRange(this._Resources.ConvertToCoreModel());

            this._ResourceExtensions.AddToCollection(this.ResourceExtensions);
            // Resource extensions hold EntityDefinitionIdentity values on the SDK side. They land
            // in the core list as SPPEntityDefinitionIdentity values, as set by the converter's
            // type arguments.
            coreModel.ResourceExtensions.AddRange(this._ResourceExtensions.ConvertToCoreModel());

            this._Personas.AddToCollection(this.Personas);
            coreModel.Personas.AddRange(this._Personas.ConvertToCoreModel());

            this._WorkAllocationRules.AddToCollection(this.WorkAllocationRules);
            coreModel.WorkAllocationRules.AddRange(this._WorkAllocationRules.ConvertToCoreModel());

            this._QuickApps.AddToCollection(this.QuickApps);
            coreModel.QuickApps.AddRange(this._QuickApps.ConvertToCoreModel());

            this._CaptureSolutions.AddToCollection(this.CaptureSolutions);
            coreModel.CaptureSolutions.AddRange(this._CaptureSolutions.ConvertToCoreModel());

            this._DocumentTypeRetentionPolicies.AddToCollection(this.DocumentTypeRetentionPolicies);
            // This step handles the last of the 69 categories. After it, every public collection
            // has been loaded into its internal partner and every core list has received its
            // converted items.
            coreModel.DocumentTypeRetentionPolicies.AddRange(this._DocumentTypeRetentionPolicies.ConvertToCoreModel());

            // The returned core object is independent of later changes to the public properties.
            // Those properties are read only while this method runs.
            return coreModel;
        }

        /// <summary>
        /// Converts the Package Rollback New Data Core Model to SDK Package Rollback New Data model.
        /// </summary>
        /// <param name="coreModelObject">Package Rollback New Data as Core Model.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "The class is having more poperties. ")]
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Package.RollbackNewData coreModelObject)
        {
            // The core object is checked for null before any collection is touched. With a null
            // argument, the method stops before any public property is reassigned.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            // Each category again takes two steps. The internal partner takes in the core list
            // through its own ConvertFromCoreModel, and then the public property is replaced by
            // the SDK collection that the partner builds. Skipping the first step would leave the
            // property rebuilt from the partner's earlier contents.
            this._Alerts.ConvertFromCoreModel(coreModelObject.Alerts);
            // The public property is reassigned here, not filled in place. Code that held the
            // previous Alerts collection keeps the old instance and will not see the converted
            // items.
            this.Alerts = this._Alerts.ConvertToSdkCollection();

            this._Events.ConvertFromCoreModel(coreModelObject.Events);
            this.Events = this._Events.ConvertToSdkCollection();

            this._Targets.ConvertFromCoreModel(coreModelObject.Targets);
            this.Targets = this._Targets.ConvertToSdkCollection();

            this._ChecklistTemplates.ConvertFromCoreModel(coreModelObject.ChecklistTemplates);
            this.ChecklistTemplates = this._ChecklistTemplates.ConvertToSdkCollection();

            this._ChecklistItems.ConvertFromCoreModel(coreModelObject.ChecklistItems);
            this.ChecklistItems = this._ChecklistItems.ConvertToSdkCollection();

            this._DataModels.ConvertFromCoreModel(coreModelObject.DataModels);
            this.DataModels = this._DataModels.ConvertToSdkCollection();

            this._DocumentTemplates.ConvertFromCoreModel(coreModelObject.DocumentTemplates);
            this.DocumentTemplates = this._DocumentTemplates.ConvertToSdkCollection();

            this._Lookups.ConvertFromCoreModel(coreModelObject.Lookups);
            this.Lookups = this._Lookups.ConvertToSdkCollection();

            this._RegularExpressions.ConvertFromCoreModel(coreModelObject.RegularExpressions);
            this.RegularExpressions = this._RegularExpressions.ConvertToSdkCollection();

            this._Processes.ConvertFromCoreModel(coreModelObject.Processes);
            this.Processes = this._Processes.ConvertToSdkCollection();

            this._Cases.ConvertFromCoreModel(coreModelObject.Cases);
            // Cases reads only the core Cases list and writes only the Cases property. Core
            // process identities stay in the category they arrived in on the way back as well.
            this.Cases = this._Cases.ConvertToSdkCollection();

            this._CaseFragments.ConvertFromCoreModel(coreModelObject.CaseFragments);
            this.CaseFragments = this._CaseFragments.ConvertToSdkCollection();

            this._BusinessRules.ConvertFromCoreModel(coreModelObject.BusinessRules);
            this.BusinessRules = this._BusinessRules.ConvertToSdkCollection();

            this._CustomServices.ConvertFromCoreModel(coreModelObject.CustomServices);
            this.CustomServices = this._CustomServices.ConvertToSdkCollection();

            this._Forms.ConvertFromCoreModel(coreModelObject.Forms);
            this.Forms = this._Forms.ConvertToSdkCollection();

            this._FormTemplates.ConvertFromCoreModel(coreModelObject.FormTemplates);
            this.FormTemplates = this._FormTemplates.ConvertToSdkCollection();

            this._FormVariants.ConvertFromCoreModel(coreModelObject.FormVariants);
            this.FormVariants = this._FormVariants.ConvertToSdkCollection();

            this._ChildPackages.ConvertFromCoreModel(coreModelObject.ChildPackages);
            this.ChildPackages = this._ChildPackages.ConvertToSdkCollection();

            this._Localizations.ConvertFromCoreModel(coreModelObject.Localizations);
            this.Localizations = this._Localizations.ConvertToSdkCollection();

            this._Skins.ConvertFromCoreModel(coreModelObject.Skins);
            this.Skins = this._Skins.ConvertToSdkCollection();

            this._ServerVariables.ConvertFromCoreModel(coreModelObject.ServerVariables);
            this.ServerVariables = this._ServerVariables.ConvertToSdkCollection();

            this._WorkTypes.ConvertFromCoreModel(coreModelObject.WorkTypes);
            this.WorkTypes = this._WorkTypes.ConvertToSdkCollection();

            this._Tags.ConvertFromCoreModel(coreModelObject.Tags);
            this.Tags = this._Tags.ConvertToSdkCollection();

            this._TextCodes.ConvertFromCoreModel(coreModelObject.TextCodes);
            // The TextCodes property is rebuilt from the core TextCodes list. When this object is
            // serialized afterwards, the property is written under the contract name "TextCode".
            this.TextCodes = this._TextCodes.ConvertToSdkCollection();

            this._MiscellaneousFiles.ConvertFromCoreModel(coreModelObject.MiscellaneousFiles);
            this.MiscellaneousFiles = this._MiscellaneousFiles.ConvertToSdkCollection();

            this._CurrencyCodes.ConvertFromCoreModel(coreModelObject.CurrencyCodes);
            this.CurrencyCodes = this._CurrencyCodes.ConvertToSdkCollection();

            this._ProcessRollbackLogData.ConvertFromCoreModel(coreModelObject.ProcessRollbackLogData);
            // Process rollback log data is rebuilt by the same generic conversion back to SDK
            // form. Its items are ProcessRollbackLogData entries rather than identities.
            this.ProcessRollbackLogData = this._ProcessRollbackLogData.ConvertToSdkCollection();

            this._FieldFormatters.ConvertFromCoreModel(coreModelObject.FieldFormatters);
            this.FieldFormatters = this._FieldFormatters.ConvertToSdkCollection();

            this._PdfGenerationProfiles.ConvertFromCoreModel(coreModelObject.PdfGenerationProfiles);
            this.PdfGenerationProfiles = this._PdfGenerationProfiles.ConvertToSdkCollection();

            this._SeparationProfiles.ConvertFromCoreModel(coreModelObject.SeparationProfiles);
            this.SeparationProfiles = this._SeparationProfiles.ConvertToSdkCollection();

            this._ScanVrsProfiles.ConvertFromCoreModel(coreModelObject.ScanVrsProfiles);
            this.ScanVrsProfiles = this._ScanVrsProfiles.ConvertToSdkCollection();

            this._DocumentConversionProfiles.ConvertFromCoreModel(coreModelObject.DocumentConversionProfiles);
            this.DocumentConversionProfiles = this._DocumentConversionProfiles.ConvertToSdkCollection();

            this._BarcodePatchcodeProfiles.ConvertFromCoreModel(coreModelObject.BarcodePatchcodeProfiles);
            this.BarcodePatchcodeProfiles = this._BarcodePatchcodeProfiles.ConvertToSdkCollection();

            this._ImportConnections.ConvertFromCoreModel(coreModelObject.ImportConnections);
            this.ImportConnections = this._ImportConnections.ConvertToSdkCollection();

            this._ImportSources.ConvertFromCoreModel(coreModelObject.ImportSources);
            this.ImportSources = this._ImportSources.ConvertToSdkCollection();

            this._FieldValidators.ConvertFromCoreModel(coreModelObject.FieldValidators);
            this.FieldValidators = this._FieldValidators.ConvertToSdkCollection();

            this._ControlLayouts.ConvertFromCoreModel(coreModelObject.ControlLayouts);
            this.ControlLayouts = this._ControlLayouts.ConvertToSdkCollection();

            this._PageRenditions.ConvertFromCoreModel(coreModelObject.PageRenditions);
            this.PageRenditions = this._PageRenditions.ConvertToSdkCollection();

            this._ZoomSettings.ConvertFromCoreModel(coreModelObject.ZoomSettings);
            this.ZoomSettings = this._ZoomSettings.ConvertToSdkCollection();

            this._DocumentVariants.ConvertFromCoreModel(coreModelObject.DocumentVariants);
            this.DocumentVariants = this._DocumentVariants.ConvertToSdkCollection();

            this._Folders.ConvertFromCoreModel(coreModelObject.Folders);
            this.Folders = this._Folders.ConvertToSdkCollection();

            this._ExtractionGroups.ConvertFromCoreModel(coreModelObject.ExtractionGroups);
            this.ExtractionGroups = this._ExtractionGroups.ConvertToSdkCollection();

            this._ClassificationGroups.ConvertFromCoreModel(coreModelObject.ClassificationGroups);
            this.ClassificationGroups = this._ClassificationGroups.ConvertToSdkCollection();

            this._Queries.ConvertFromCoreModel(coreModelObject.Queries);
            this.Queries = this._Queries.ConvertToSdkCollection();

            this._JobSchedules.ConvertFromCoreModel(coreModelObject.JobSchedules);
            this.JobSchedules = this._JobSchedules.ConvertToSdkCollection();

            this._Categories.ConvertFromCoreModel(coreModelObject.Categories);
            this.Categories = this._Categories.ConvertToSdkCollection();

            this._NoteTypes.ConvertFromCoreModel(coreModelObject.NoteTypes);
            // This assignment and the ThreadPools one below are the only writes to those private
            // properties outside initialization and deserialization.
            this.NoteTypes = this._NoteTypes.ConvertToSdkCollection();

            this._ThreadPools.ConvertFromCoreModel(coreModelObject.ThreadPools);
            this.ThreadPools = this._ThreadPools.ConvertToSdkCollection();

            // In this method DocumentTypeRetentionPolicies is converted right after ThreadPools
            // instead of last. Because each category touches only its own pair of collections,
            // this position gives the same result as any other.
            this._DocumentTypeRetentionPolicies.ConvertFromCoreModel(coreModelObject.DocumentTypeRetentionPolicies);
            this.DocumentTypeRetentionPolicies = this._DocumentTypeRetentionPolicies.ConvertToSdkCollection();

            this._LocalDotNetAssemblies.ConvertFromCoreModel(coreModelObject.LocalDotNetAssemblies);
            this.LocalDotNetAssemblies = this._LocalDotNetAssemblies.ConvertToSdkCollection();

            this._StoreDotNetAssemblies.ConvertFromCoreModel(coreModelObject.StoreDotNetAssemblies);
            // Store assemblies come back as AssetIdentity values, while the local references in
            // the step above come back as DotNetReferenceIdentity values. The two lists stay
            // separate after conversion.
            this.StoreDotNetAssemblies = this._StoreDotNetAssemblies.ConvertToSdkCollection();

            this._WebServiceReferences.ConvertFromCoreModel(coreModelObject.WebServiceReferences);
            // Core WebServiceIdentity items are turned back into SDK WebServiceReferenceIdentity
            // items here. This is the reverse of the name-changing mapping used in
            // ConvertToCoreModel.
            this.WebServiceReferences = this._WebServiceReferences.ConvertToSdkCollection();

            this._CustomServiceGroups.ConvertFromCoreModel(coreModelObject.CustomServiceGroups);
            this.CustomServiceGroups = this._CustomServiceGroups.ConvertToSdkCollection();

            this._OAuthServers.ConvertFromCoreModel(coreModelObject.OAuthServers);
            this.OAuthServers = this._OAuthServers.ConvertToSdkCollection();

            this._Navigations.ConvertFromCoreModel(coreModelObject.Navigations);
            this.Navigations = this._Navigations.ConvertToSdkCollection();

            this._Themes.ConvertFromCoreModel(coreModelObject.Themes);
            this.Themes = this._Themes.ConvertToSdkCollection();

            this._StyleSheets.ConvertFromCoreModel(coreModelObject.StyleSheets);
            this.StyleSheets = this._StyleSheets.ConvertToSdkCollection();

            this._Images.ConvertFromCoreModel(coreModelObject.Images);
            this.Images = this._Images.ConvertToSdkCollection();

            this._Sites.ConvertFromCoreModel(coreModelObject.Sites);
            this.Sites = this._Sites.ConvertToSdkCollection();

            this._CustomPages.ConvertFromCoreModel(coreModelObject.CustomPages);
            this.CustomPages = this._CustomPages.ConvertToSdkCollection();

            this._SecurityTokens.ConvertFromCoreModel(coreModelObject.SecurityTokens);
            this.SecurityTokens = this._SecurityTokens.ConvertToSdkCollection();

            // SecurityRoles is handled before SessionVariables here, the reverse of the declared
            // order. As elsewhere, no step depends on another, so this ordering has no effect on
            // the outcome.
            this._SecurityRoles.ConvertFromCoreModel(coreModelObject.SecurityRoles);
            this.SecurityRoles = this._SecurityRoles.ConvertToSdkCollection();

            this._SessionVariables.ConvertFromCoreModel(coreModelObject.SessionVariables);
            this.SessionVariables = this._SessionVariables.ConvertToSdkCollection();

            this._Resources.ConvertFromCoreModel(coreModelObject.Resources);
            this.Resources = this._Resources.ConvertToSdkCollection();

            this._ResourceExtensions.ConvertFromCoreModel(coreModelObject.ResourceExtensions);
            // Core SPPEntityDefinitionIdentity values are turned back into SDK
            // EntityDefinitionIdentity values and stored under ResourceExtensions.
            this.ResourceExtensions = this._ResourceExtensions.ConvertToSdkCollection();

            this._Personas.ConvertFromCoreModel(coreModelObject.Personas);
            this.Personas = this._Personas.ConvertToSdkCollection();

            this._WorkAllocationRules.ConvertFromCoreModel(coreModelObject.WorkAllocationRules);
            this.WorkAllocationRules = this._WorkAllocationRules.ConvertToSdkCollection();

            this._QuickApps.ConvertFromCoreModel(coreModelObject.QuickApps);
            this.QuickApps = this._QuickApps.ConvertToSdkCollection();

            this._CaptureSolutions.ConvertFromCoreModel(coreModelObject.CaptureSolutions);
            // After this final step, all 69 public properties refer to collections built from the
            // given core object. The core object itself is only read, not modified, by this
            // method.
            this.CaptureSolutions = this._CaptureSolutions.ConvertToSdkCollection();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initialize Private fields with sub objects.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required as agreed with Arch team")]
        private void InitializePrivateFields()
        {
            // Each underscore property gets an empty converter typed on its SDK and core item
            // types. This method is the single place that fixes those type pairs at runtime, so a
            // mismatch between a pair here and the property's declared type would not compile.
            this._Alerts = new InternalRollbackLogCollection<AlertDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.AlertDefinitionIdentity>();
            this._Events = new InternalRollbackLogCollection<EventDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.EventDefinitionIdentity>();
            this._Targets = new InternalRollbackLogCollection<TargetDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.TargetDefinitionIdentity>();
            this._ChecklistTemplates = new InternalRollbackLogCollection<ChecklistTemplateIdentity, DalsaTix.Core.Model.Checklists.ChecklistTemplateIdentity>();
            this._ChecklistItems = new InternalRollbackLogCollection<ChecklistItemIdentity, DalsaTix.Core.Model.Checklists.ChecklistItemIdentity>();
            this._DataModels = new InternalRollbackLogCollection<DataModelIdentity, DalsaTix.Core.Model.Server.DataModelIdentity>();
            this._DocumentTemplates = new InternalRollbackLogCollection<AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity>();
            this._Lookups = new InternalRollbackLogCollection<LookupIdentity, DalsaTix.Core.Model.Lookups.LookupIdentity>();
            this._RegularExpressions = new InternalRollbackLogCollection<RegularExpressionIdentity, DalsaTix.Core.Model.Server.RegularExpressionIdentity>();
            this._Processes = new InternalRollbackLogCollection<ProcessIdentity, DalsaTix.Core.Model.Processes.ProcessIdentity>();
            // _Cases gets its own instance even though its type arguments match _Processes.
            // Sharing one instance would merge the two categories during conversion.
            this._Cases = new InternalRollbackLogCollection<ProcessIdentity, DalsaTix.Core.Model.Processes.ProcessIdentity>();
            this._CaseFragments = new InternalRollbackLogCollection<ProcessIdentity, DalsaTix.Core.Model.Processes.ProcessIdentity>();
            this._BusinessRules = new InternalRollbackLogCollection<BusinessRuleIdentity, DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity>();
            this._CustomServices = new InternalRollbackLogCollection<CustomServiceIdentity, DalsaTix.Core.Model.Activities.CustomServiceIdentity>();
            this._Forms = new InternalRollbackLogCollection<FormIdentity, DalsaTix.Core.Model.Forms.FormIdentity>();
            // Here _FormVariants is created before _FormTemplates, unlike the declaration order.
            // Each line assigns a different property, so the creation order has no effect.
            this._FormVariants = new InternalRollbackLogCollection<FormVariantSummary, DalsaTix.Core.Model.Forms.FormVariants.FormVariantSummary>();
            this._FormTemplates = new InternalRollbackLogCollection<FormTemplateIdentity, DalsaTix.Core.Model.Forms.FormTemplateIdentity>();
            this._ChildPackages = new InternalRollbackLogCollection<SpaPackageIdentity, DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity>();
            this._Localizations = new InternalRollbackLogCollection<LocalisationIdentity, DalsaTix.Core.Model.Server.LocalisationIdentity>();
            this._Skins = new InternalRollbackLogCollection<SkinIdentity, DalsaTix.Core.Model.Skins.SkinIdentity>();
            this._ServerVariables = new InternalRollbackLogCollection<VariableSummary, DalsaTix.Core.Model.Variables.VariableSummary>();
            this._WorkTypes = new InternalRollbackLogCollection<WorkQueueDefinitionIdentity, DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity>();
            this._Tags = new InternalRollbackLogCollection<TagIdentity, DalsaTix.Core.Model.Tags.TagIdentity>();
            this._TextCodes = new InternalRollbackLogCollection<TextCode, DalsaTix.Core.Model.Server.TextCodes.TextCode>();
            this._MiscellaneousFiles = new InternalRollbackLogCollection<AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity>();
            this._CurrencyCodes = new InternalRollbackLogCollection<CurrencyCode, DalsaTix.Core.Model.CurrencyCodes.CurrencyCode>();
            this._ProcessRollbackLogData = new InternalRollbackLogCollection<ProcessRollbackLogData, DalsaTix.Core.Model.Processes.ProcessRollbackLogData>();
            this._FieldFormatters = new InternalRollbackLogCollection<FormatterIdentity, DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity>();
            this._PdfGenerationProfiles = new InternalRollbackLogCollection<PdfGenerationProfileIdentity, DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileIdentity>();
            this._SeparationProfiles = new InternalRollbackLogCollection<SeparationProfileIdentity, DalsaTix.Core.Model.Capture.Separation.SeparationProfileIdentity>();
            this._ScanVrsProfiles = new InternalRollbackLogCollection<ScanVrsProfileIdentity, DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentity>();
            this._DocumentConversionProfiles = new InternalRollbackLogCollection<DocumentConversionProfileIdentity, DalsaTix.Core.Model.Capture.Import.DocumentConversionProfileIdentity>();
            this._BarcodePatchcodeProfiles = new InternalRollbackLogCollection<BarcodePatchcodeProfileIdentity, DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity>();
            this._ImportConnections = new InternalRollbackLogCollection<ImportConnectionIdentity, DalsaTix.Core.Model.Capture.Import.ImportConnectionIdentity>();
            this._ImportSources = new InternalRollbackLogCollection<ImportSourceIdentity, DalsaTix.Core.Model.Capture.Import.ImportSourceIdentity>();
            this._FieldValidators = new InternalRollbackLogCollection<ValidatorIdentity, DalsaTix.Core.Model.Capture.Validation.ValidatorIdentity>();
            this._ControlLayouts = new InternalRollbackLogCollection<CaptureControlLayoutIdentity, DalsaTix.Core.Model.Capture.CaptureControlLayoutIdentity>();
            this._PageRenditions = new InternalRollbackLogCollection<PageRendition, DalsaTix.Core.Model.Capture.PageRendition>();
            this._ZoomSettings = new InternalRollbackLogCollection<DocumentTypeIdentity, DalsaTix.Core.Model.Capture.DocumentTypeIdentity>();
            this._DocumentVariants = new InternalRollbackLogCollection<VariantIdentity, DalsaTix.Core.Model.Capture.Variant.VariantIdentity>();
            this._Folders = new InternalRollbackLogCollection<FolderTypeIdentity, DalsaTix.Core.Model.Capture.FolderTypeIdentity>();
            this._ExtractionGroups = new InternalRollbackLogCollection<DocumentGroupIdentity, DalsaTix.Core.Model.Capture.DocumentGroupIdentity>();
            this._ClassificationGroups = new InternalRollbackLogCollection<ClassificationGroupIdentity, DalsaTix.Core.Model.Capture.ClassificationGroupIdentity>();
            this._Queries = new InternalRollbackLogCollection<QueryIdentity, DalsaTix.Core.Model.Queries.QueryIdentity>();
            this._JobSchedules = new InternalRollbackLogCollection<JobScheduleIdentity, DalsaTix.Core.Model.JobSchedulers.JobScheduleIdentity>();
            this._Categories = new InternalRollbackLogCollection<CategoryIdentity, DalsaTix.Core.Model.Categories.CategoryIdentity>();
            this._NoteTypes = new InternalRollbackLogCollection<NoteType, DalsaTix.Core.Model.Server.NoteType>();
            this._ThreadPools = new InternalRollbackLogCollection<ThreadPoolIdentity, DalsaTix.Core.Model.Processes.ThreadPoolIdentity>();
            this._LocalDotNetAssemblies = new InternalRollbackLogCollection<DotNetReferenceIdentity, DalsaTix.Core.Model.References.DotNet.DotNetReferenceIdentity>();
            // _StoreDotNetAssemblies is one of six AssetIdentity converters created in this
            // method. Each gets its own instance so that the asset categories stay apart.
            this._StoreDotNetAssemblies = new InternalRollbackLogCollection<AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity>();
            this._WebServiceReferences = new InternalRollbackLogCollection<WebServiceReferenceIdentity, DalsaTix.Core.Model.References.WebServices.WebServiceIdentity>();
            this._CustomServiceGroups = new InternalRollbackLogCollection<CustomServiceGroupIdentity, DalsaTix.Core.Model.Activities.CustomServiceGroupIdentity>();
            this._OAuthServers = new InternalRollbackLogCollection<OAuthServerIdentity, DalsaTix.Core.Model.OAuthServer.OAuthServerIdentity>();
            this._Navigations = new InternalRollbackLogCollection<NavigationMenuIdentity, DalsaTix.Core.Model.Navigation.NavigationMenuIdentity>();
            this._Themes = new InternalRollbackLogCollection<ThemeIdentity, DalsaTix.Core.Model.Forms.ThemeIdentity>();
            this._StyleSheets = new InternalRollbackLogCollection<AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity>();
            this._Images = new InternalRollbackLogCollection<AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity>();
            // _Sites is created before _CustomPages. This follows the conversion order in
            // ConvertToCoreModel rather than the declarations, and either order gives the same
            // objects.
            this._Sites = new InternalRollbackLogCollection<SiteIdentity, DalsaTix.Core.Model.Forms.SiteIdentity>();
            this._CustomPages = new InternalRollbackLogCollection<AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity>();
            // _SecurityRoles is created before _SecurityTokens here. Each assignment is
            // independent, so this ordering does not matter.
            this._SecurityRoles = new InternalRollbackLogCollection<SecurityRoleIdentity, DalsaTix.Core.Model.Security.SecurityRoleIdentity>();
            this._SecurityTokens = new InternalRollbackLogCollection<SecurityTokenIdentity, DalsaTix.Core.Model.Security.SecurityTokenIdentity>();
            this._SessionVariables = new InternalRollbackLogCollection<SessionVariableIdentity, DalsaTix.Core.Model.Variables.SessionVariableIdentity>();
            this._Resources = new InternalRollbackLogCollection<ResourceIdentity, DalsaTix.Core.Model.Resources.ResourceIdentity>();
            // The second type argument here is the core SPPEntityDefinitionIdentity. This is the
            // one place where that type is named for the resource extension category.
            this._ResourceExtensions = new InternalRollbackLogCollection<EntityDefinitionIdentity, DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity>();
            this._Personas = new InternalRollbackLogCollection<PersonaIdentity, DalsaTix.Core.Model.Personas.PersonaIdentity>();
            this._WorkAllocationRules = new InternalRollbackLogCollection<WorkAllocationRuleIdentity, DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentity>();
            this._QuickApps = new InternalRollbackLogCollection<QuickAppIdentity, DalsaTix.Core.Model.QuickApps.QuickAppIdentity>();
            this._CaptureSolutions = new InternalRollbackLogCollection<CaptureSolutionIdentity, DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionIdentity>();
            // This is the last of the 69 assignments. Because OnDeserializing calls this method,
            // every internal converter exists both after construction and after deserialization.
            this._DocumentTypeRetentionPolicies = new InternalRollbackLogCollection<DocumentTypeIdentity, DalsaTix.Core.Model.Capture.DocumentTypeIdentity>();
        }

        /// <summary>
        /// Initialize the public fields that has no sub objects.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required as agreed with Arch team")]
        private void InitializePublicFields()
        {
            // Every public property starts as an empty collection, so ConvertToCoreModel can run
            // on a freshly constructed object without any setter having been called. For example,
            // it then produces a core object whose 69 lists hold only what the new core instance
            // started with.
            this.Alerts = new RollbackLogCollection<AlertDefinitionIdentity>();
            this.Events = new RollbackLogCollection<EventDefinitionIdentity>();
            this.Targets = new RollbackLogCollection<TargetDefinitionIdentity>();
            this.ChecklistTemplates = new RollbackLogCollection<ChecklistTemplateIdentity>();
            this.ChecklistItems = new RollbackLogCollection<ChecklistItemIdentity>();
            this.DataModels = new RollbackLogCollection<DataModelIdentity>();
            this.DocumentTemplates = new RollbackLogCollection<AssetIdentity>();
            this.Lookups = new RollbackLogCollection<LookupIdentity>();
            this.RegularExpressions = new RollbackLogCollection<RegularExpressionIdentity>();
            this.Processes = new RollbackLogCollection<ProcessIdentity>();
            // Cases gets a separate empty collection from Processes and CaseFragments, matching
            // the separate internal instances created for those categories.
            this.Cases = new RollbackLogCollection<ProcessIdentity>();
            this.CaseFragments = new RollbackLogCollection<ProcessIdentity>();
            this.BusinessRules = new RollbackLogCollection<BusinessRuleIdentity>();
            this.CustomServices = new RollbackLogCollection<CustomServiceIdentity>();
            this.Forms = new RollbackLogCollection<FormIdentity>();
            this.FormTemplates = new RollbackLogCollection<FormTemplateIdentity>();
            this.FormVariants = new RollbackLogCollection<FormVariantSummary>();
            this.ChildPackages = new RollbackLogCollection<SpaPackageIdentity>();
            this.Localizations = new RollbackLogCollection<LocalisationIdentity>();
            this.Skins = new RollbackLogCollection<SkinIdentity>();
            this.ServerVariables = new RollbackLogCollection<VariableSummary>();
            this.WorkTypes = new RollbackLogCollection<WorkQueueDefinitionIdentity>();
            this.Tags = new RollbackLogCollection<TagIdentity>();
            // TextCodes starts empty here. Its serialized name "TextCode" has no effect on
            // initialization.
            this.TextCodes = new RollbackLogCollection<TextCode>();
            this.MiscellaneousFiles = new RollbackLogCollection<AssetIdentity>();
            this.CurrencyCodes = new RollbackLogCollection<CurrencyCode>();
            this.ProcessRollbackLogData = new RollbackLogCollection<ProcessRollbackLogData>();
            this.FieldFormatters = new RollbackLogCollection<FormatterIdentity>();
            this.PdfGenerationProfiles = new RollbackLogCollection<PdfGenerationProfileIdentity>();
            this.SeparationProfiles = new RollbackLogCollection<SeparationProfileIdentity>();
            this.ScanVrsProfiles = new RollbackLogCollection<ScanVrsProfileIdentity>();
            this.DocumentConversionProfiles = new RollbackLogCollection<DocumentConversionProfileIdentity>();
            this.BarcodePatchcodeProfiles = new RollbackLogCollection<BarcodePatchcodeProfileIdentity>();
            this.ImportConnections = new RollbackLogCollection<ImportConnectionIdentity>();
            this.ImportSources = new RollbackLogCollection<ImportSourceIdentity>();
            this.FieldValidators = new RollbackLogCollection<ValidatorIdentity>();
            this.ControlLayouts = new RollbackLogCollection<CaptureControlLayoutIdentity>();
            this.PageRenditions = new RollbackLogCollection<PageRendition>();
            this.ZoomSettings = new RollbackLogCollection<DocumentTypeIdentity>();
            this.DocumentVariants = new RollbackLogCollection<VariantIdentity>();
            this.Folders = new RollbackLogCollection<FolderTypeIdentity>();
            this.ExtractionGroups = new RollbackLogCollection<DocumentGroupIdentity>();
            this.ClassificationGroups = new RollbackLogCollection<ClassificationGroupIdentity>();
            this.Queries = new RollbackLogCollection<QueryIdentity>();
            this.JobSchedules = new RollbackLogCollection<JobScheduleIdentity>();
            this.Categories = new RollbackLogCollection<CategoryIdentity>();
            // NoteTypes and ThreadPools are private properties, but they are still created here.
            // Both conversion methods read or write them like every other category.
            this.NoteTypes = new RollbackLogCollection<NoteType>();
            this.ThreadPools = new RollbackLogCollection<ThreadPoolIdentity>();
            this.LocalDotNetAssemblies = new RollbackLogCollection<DotNetReferenceIdentity>();
            this.StoreDotNetAssemblies = new RollbackLogCollection<AssetIdentity>();
            this.WebServiceReferences = new RollbackLogCollection<WebServiceReferenceIdentity>();
            this.CustomServiceGroups = new RollbackLogCollection<CustomServiceGroupIdentity>();
            this.OAuthServers = new RollbackLogCollection<OAuthServerIdentity>();
            this.Navigations = new RollbackLogCollection<NavigationMenuIdentity>();
            this.Themes = new RollbackLogCollection<ThemeIdentity>();
            // StyleSheets, Images and CustomPages each get their own collection of AssetIdentity,
            // so adding an asset to one does not make it appear in another.
            this.StyleSheets = new RollbackLogCollection<AssetIdentity>();
            this.Images = new RollbackLogCollection<AssetIdentity>();
            this.Sites = new RollbackLogCollection<SiteIdentity>();
            this.CustomPages = new RollbackLogCollection<AssetIdentity>();
            this.SecurityTokens = new RollbackLogCollection<SecurityTokenIdentity>();
            this.SecurityRoles = new RollbackLogCollection<SecurityRoleIdentity>();
            this.SessionVariables = new RollbackLogCollection<SessionVariableIdentity>();
            this.Resources = new RollbackLogCollection<ResourceIdentity>();
            this.ResourceExtensions = new RollbackLogCollection<EntityDefinitionIdentity>();
            this.Personas = new RollbackLogCollection<PersonaIdentity>();
            this.WorkAllocationRules = new RollbackLogCollection<WorkAllocationRuleIdentity>();
            this.QuickApps = new RollbackLogCollection<QuickAppIdentity>();
            this.CaptureSolutions = new RollbackLogCollection<CaptureSolutionIdentity>();
            // This is the last public collection. A new category needs a line here, a line in
            // InitializePrivateFields, a public and an internal property, and a step in each
            // conversion method.
            this.DocumentTypeRetentionPolicies = new RollbackLogCollection<DocumentTypeIdentity>();
        }

        /// <summary>
        /// Used to dezerialize
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The data contract serializer does not run the constructor when it creates this
            // object, so the internal converters would otherwise be null. This handler runs before
            // any member is read and recreates them. The public collections are not recreated
            // here; their values come from the serialized data, and ExtensionData keeps any
            // members the contract does not declare.
            this.InitializePrivateFields();
        }

        #endregion
    }
}
