/*
 * Carries the result of comparing two packages across a service boundary and converts it to and
 * from the matching core model object. The object has two layers: public collection properties
 * that DataContractSerializer writes under fixed member names, and a private
 * InternalPackageComparisonSummaryCollection for each of them that pairs the SDK item type with
 * the core item type and does the item conversion. ConvertToCoreModel moves each public collection
 * into its private partner and then into the new core object. ConvertFromCoreModel loads each
 * private partner from the core object and replaces the public property with the partner's SDK
 * collection. Both paths need the private collections to exist, so the constructor and the
 * deserialization callback create them.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Sdk.Model.BusinessEvents;
using Agility.Sdk.Model.Entities;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.WorkQueueDefinitions;

namespace Agility.Sdk.Model.SpaPackages
{
    /// <summary>
    /// The DataContract Name and Namespace fix the wire identity of this type, so renaming the
    /// class does not change what existing clients send or expect. KnownType registers the type
    /// with the serializer for places where the declared type is wider. The SuppressMessage
    /// attributes here and on the members only silence code-analysis rules and have no effect at
    /// run time.
    /// </summary>
    [KnownType(typeof(SpaPackageComparisonSummary))]
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "SpaPackageComparisonSummary")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required as agreed with Arch team")]
    public class SpaPackageComparisonSummary : IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummary>  
    {
        #region Constructors

        /// <summary>
        /// Public collections are created before the private ones, but neither setup reads the
        /// other, so the order only matters to readers. A constructed instance has empty
        /// collections, which lets callers add items at once and lets ConvertToCoreModel call
        /// AddToCollection without meeting a null property, unless a caller later assigns one.
        /// </summary>
        public SpaPackageComparisonSummary()
        {
            InitializePublicFields();
            InitializePrivateFields();
        }

        #endregion

        #region Fields

        /// <summary>
        /// Standard INotifyPropertyChanged event. The properties in this class are auto-properties,
        /// so setting them does not raise it by itself; it is raised only through
        /// OnPropertyChanged.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The pattern for the collection members: the DataMember Name is the name on the wire,
        /// Order sets where the member sits in the serialized stream, and IsRequired = false lets a
        /// payload leave the member out without a read error. Processes pairs with the private
        /// _Processes in both conversion methods.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Processes", Order = 1, IsRequired = false)]
        public PackageComparisonSummaryCollection<Processes.ProcessIdentity> Processes { get; set; }

        /// <summary>
        /// Pairs with _WorkAllocationRules; ConvertToCoreModel appends its converted items to
        /// coreObject.WorkAllocationRules, and ConvertFromCoreModel rebuilds it from the core
        /// object's WorkAllocationRules.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "WorkAllocationRules", Order = 2, IsRequired = false)]
        public PackageComparisonSummaryCollection<WorkAllocation.WorkAllocationRuleIdentity> WorkAllocationRules { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Skins", Order = 3, IsRequired = false)]
        public PackageComparisonSummaryCollection<Skins.SkinIdentity> Skins { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "BusinessRules", Order = 4, IsRequired = false)]
        public PackageComparisonSummaryCollection<BusinessRules.BusinessRuleIdentity> BusinessRules { get; set; }

        /// <summary>
        /// Assets and MiscellaneousFiles both hold AssetIdentity items, but each has its own
        /// private collection and its own core collection, so an asset placed in one never appears
        /// in the other after conversion.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Assets", Order = 5, IsRequired = false)]
        public PackageComparisonSummaryCollection<Assets.AssetIdentity> Assets { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Forms", Order = 6, IsRequired = false)]
        public PackageComparisonSummaryCollection<Forms.FormIdentity> Forms { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Navigations", Order = 7, IsRequired = false)]
        public PackageComparisonSummaryCollection<Navigation.NavigationMenuIdentity> Navigations { get; set; }

        /// <summary>
        /// Sites and Themes use identity types from the Forms namespace of both models. Each is
        /// converted through its own private collection, _Sites and _Themes.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Sites", Order = 8, IsRequired = false)]
        public PackageComparisonSummaryCollection<Forms.SiteIdentity> Sites { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Themes", Order = 9, IsRequired = false)]
        public PackageComparisonSummaryCollection<Forms.ThemeIdentity> Themes { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Lookups", Order = 10, IsRequired = false)]
        public PackageComparisonSummaryCollection<Lookups.LookupIdentity> Lookups { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Resources", Order = 11, IsRequired = false)]
        public PackageComparisonSummaryCollection<Resources.ResourceIdentity> Resources { get; set; }

        /// <summary>
        /// On the core side the partner type is SPPEntityDefinitionIdentity, not a type named like
        /// the SDK one; the mapping is fixed by the type arguments of _Entities.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Entities", Order = 12, IsRequired = false)]
        public PackageComparisonSummaryCollection<EntityDefinitionIdentity> Entities { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "WorkTypes", Order = 13, IsRequired = false)]
        public PackageComparisonSummaryCollection<WorkQueueDefinitionIdentity> WorkTypes { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Checklists", Order = 14, IsRequired = false)]
        public PackageComparisonSummaryCollection<Checklists.ChecklistTemplateIdentity> Checklists { get; set; }

        /// <summary>
        /// The public property and core member are named Folders, but the private partner is
        /// _FolderTypes, so a search for a matching _Folders field finds nothing.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Folders", Order = 15, IsRequired = false)]
        public PackageComparisonSummaryCollection<Capture.FolderTypeIdentity> Folders { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "ExtractionGroups", Order = 16, IsRequired = false)]
        public PackageComparisonSummaryCollection<Capture.DocumentGroupIdentity> ExtractionGroups { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "ClassificationGroups", Order = 17, IsRequired = false)]
        public PackageComparisonSummaryCollection<Capture.ClassificationGroupIdentity> ClassificationGroups { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Formatters", Order = 18, IsRequired = false)]
        public PackageComparisonSummaryCollection<Capture.Formatting.FormatterIdentity> Formatters { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "ChecklistItems", Order = 19, IsRequired = false)]
        public PackageComparisonSummaryCollection<Checklists.ChecklistItemIdentity> ChecklistItems { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Events", Order = 20, IsRequired = false)]
        public PackageComparisonSummaryCollection<EventDefinitionIdentity> Events { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Targets", Order = 21, IsRequired = false)]
        public PackageComparisonSummaryCollection<TargetDefinitionIdentity> Targets { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Alerts", Order = 22, IsRequired = false)]
        public PackageComparisonSummaryCollection<AlertDefinitionIdentity> Alerts { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Categories", Order = 23, IsRequired = false)]
        public PackageComparisonSummaryCollection<Categories.CategoryIdentity> Categories { get; set; }

        /// <summary>
        /// The property is ScanProfiles in code but is serialized as "ScanVrsProfiles" and maps to
        /// the core member ScanVrsProfiles. Renaming the property leaves the wire name unchanged;
        /// changing the DataMember Name would break payloads that use the current name.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "ScanVrsProfiles", Order = 24, IsRequired = false)]
        public PackageComparisonSummaryCollection<Capture.Scanning.ScanVrsProfileIdentity> ScanProfiles { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "PdfGenerationProfiles", Order = 25, IsRequired = false)]
        public PackageComparisonSummaryCollection<Capture.PdfGeneration.PdfGenerationProfileIdentity> PdfGenerationProfiles { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "JobSchedules", Order = 26, IsRequired = false)]
        public PackageComparisonSummaryCollection<JobSchedulers.JobScheduleIdentity> JobSchedules { get; set; }
            
        /// <summary>
        /// GlobalVariables holds SessionVariableIdentity items, while GlobalVariablesCollection
        /// further down holds full SessionVariable items. Each has its own private collection and
        /// core member, and the two lists are never merged.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "As per design")]
        [DataMember(Name = "GlobalVariables", Order = 27, IsRequired = false)]
        public PackageComparisonSummaryCollection<Variables.SessionVariableIdentity> GlobalVariables { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Personas", Order = 28, IsRequired = false)]
        public PackageComparisonSummaryCollection<Personas.PersonaIdentity> Personas { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "As per design")]
        [DataMember(Name = "RegularExpressions", Order = 29, IsRequired = false)]
        public PackageComparisonSummaryCollection<Server.RegularExpressionIdentity> RegularExpressions { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "SeparationProfiles", Order = 30, IsRequired = false)]
        public PackageComparisonSummaryCollection<Capture.Separation.SeparationProfileIdentity> SeparationProfiles { get; set; }

        /// <summary>
        /// ServerVariables holds VariableIdentity items and ServerVariablesCollection holds full
        /// Variable items, converted through _ServerVariables and _ServerVariablesCollection
        /// respectively and kept apart in the core object as well.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "As per design")]
        [DataMember(Name = "ServerVariables", Order = 31, IsRequired = false)]
        public PackageComparisonSummaryCollection<Variables.VariableIdentity> ServerVariables { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "As per design")]
        [DataMember(Name = "ThreadPools", Order = 32, IsRequired = false)]
        public PackageComparisonSummaryCollection<Processes.ThreadPoolIdentity> ThreadPools { get; set; }

        /// <summary>
        /// Created by InitializePublicFields, and ConvertFromCoreModel converts into this existing
        /// instance instead of making a new one. ConvertToCoreModel has no step for it, so its
        /// contents do not reach the core object through that method.
        /// </summary>
        [DataMember(Name = "LeftPackageSummary", Order = 33, IsRequired = false)]
        public SpaPackageSummary LeftPackageSummary { get; set; }

        /// <summary>
        /// Left null by the constructor. ConvertFromCoreModel assigns a fresh SpaPackageSummary
        /// only when the core object has one; otherwise the current value stays. ConvertToCoreModel
        /// does not copy it.
        /// </summary>
        [DataMember(Name = "RightPackageSummary", Order = 34, IsRequired = false)]
        public SpaPackageSummary RightPackageSummary { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "DotNetReferences", Order = 35, IsRequired = false)]
        public PackageComparisonSummaryCollection<References.DotNet.DotNetReferenceIdentity> DotNetReferences { get; set; }

        /// <summary>
        /// Items here are QueryInfo objects rather than an identity type; they go through _Queries
        /// like the other collections.
        /// </summary>
        [DataMember(Name = "Queries", Order = 36, IsRequired = false)]
        public PackageComparisonSummaryCollection<Queries.QueryInfo> Queries { get; set; }

        /// <summary>
        /// The constructor creates a default instance. ConvertToCoreModel converts it whenever it
        /// is non-null, with no check on its contents, so a default instance is still sent to the
        /// core object.
        /// </summary>
        [DataMember(Name = "FormImportOptions", Order = 37, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormImportOptions FormImportOptions { get; set; }

        [DataMember(Name = "GlobalVariablesCollection", Order = 38, IsRequired = false)]
        public PackageComparisonSummaryCollection<Variables.SessionVariable> GlobalVariablesCollection { get; set; }

        [DataMember(Name = "ServerVariablesCollection", Order = 39, IsRequired = false)]
        public PackageComparisonSummaryCollection<Agility.Sdk.Model.Variables.Variable> ServerVariablesCollection { get; set; }

        [DataMember(Name = "MiscellaneousFiles", Order = 40, IsRequired = false)]
        public PackageComparisonSummaryCollection<Assets.AssetIdentity> MiscellaneousFiles { get; set; }

        /// <summary>
        /// Same handling as FormImportOptions: created by the constructor, converted when non-null,
        /// and replaced by a new instance in ConvertFromCoreModel only when the core object carries
        /// one.
        /// </summary>
        [DataMember(Name = "SystemExportOptions", Order = 41, IsRequired = false)]
        public Server.SystemExportOptions SystemExportOptions { get; set; }

        /// <summary>
        /// Identities of packages in the comparison, converted through _Packages in both
        /// directions.
        /// </summary>
        [DataMember(Name = "Packages", Order = 42, IsRequired = false)]
        public PackageComparisonSummaryCollection<SpaPackageIdentity> Packages { get; set; }

        /// <summary>
        /// Copied as a plain string in both directions; nothing in this class parses or checks the
        /// XML. ConvertFromCoreModel overwrites it even with null.
        /// </summary>
        [DataMember(Name = "PackageInfoXml", Order = 43, IsRequired = false)]
        public string PackageInfoXml { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "DocumentConversionProfiles", Order = 44, IsRequired = false)]
        public PackageComparisonSummaryCollection<Capture.Import.DocumentConversionProfileIdentity> DocumentConversionProfiles { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "FormTemplates", Order = 45, IsRequired = false)]
        public PackageComparisonSummaryCollection<Forms.FormTemplateIdentity> FormTemplates { get; set; }

        /// <summary>
        /// ContainsDevices and ContainsDeviceProfiles are plain flags set to false by the
        /// constructor and copied unchanged in both conversions.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "ContainsDevices", Order = 46, IsRequired = false)]
        public bool ContainsDevices { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "ContainsDeviceProfiles", Order = 47, IsRequired = false)]
        public bool ContainsDeviceProfiles { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "CaptureControlLayouts", Order = 48, IsRequired = false)]
        public PackageComparisonSummaryCollection<Capture.CaptureControlLayoutIdentity> CaptureControlLayouts { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "CustomServiceGroups", Order = 49, IsRequired = false)]
        public PackageComparisonSummaryCollection<Activities.CustomServiceGroupIdentity> CustomServiceGroups { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "CustomServices", Order = 50, IsRequired = false)]
        public PackageComparisonSummaryCollection<Activities.CustomServiceIdentity> CustomServices { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "FieldValidators", Order = 51, IsRequired = false)]
        public PackageComparisonSummaryCollection<Capture.Validation.ValidatorIdentity> FieldValidators { get; set; }

        /// <summary>
        /// Created empty by the constructor. Both conversions pass it on only when it is non-null
        /// and its Id is neither null nor empty, so the identifier decides whether a capture
        /// solution is present.
        /// </summary>
        [DataMember(Name = "CaptureSolution", Order = 52, IsRequired = false)]
        public Agility.Sdk.Model.CaptureSolutions.CaptureSolution CaptureSolution { get; set; }

        [DataMember(Name = "ImportConnections", Order = 53, IsRequired = false)]
        public PackageComparisonSummaryCollection<Capture.Import.ImportConnectionIdentity> ImportConnections { get; set; }

        [DataMember(Name = "ImportSources", Order = 54, IsRequired = false)]
        public PackageComparisonSummaryCollection<Capture.Import.ImportSourceSummary> ImportSources { get; set; }

        [DataMember(Name = "OAuthServers", Order = 55, IsRequired = false)]
        public PackageComparisonSummaryCollection<OAuthServer.OAuthServer> OAuthServers { get; set; }

        [DataMember(Name = "DataModels", Order = 56, IsRequired = false)]
        public PackageComparisonSummaryCollection<Server.DataModelIdentity> DataModels { get; set; }

        /// <summary>
        /// Not created by the constructor, so it stays null until a caller sets it or
        /// ConvertFromCoreModel finds a core QuickApp with a non-empty Id. ConvertToCoreModel uses
        /// the same null-and-Id test before converting.
        /// </summary>
        [DataMember(Name = "QuickApp", Order = 57, IsRequired = false)]
        public Agility.Sdk.Model.QuickApps.QuickAppIdentity QuickApp { get; set; }

        /// <summary>
        /// Not created by the constructor. Only ConvertFromCoreModel fills it, with a new
        /// collection when the core object has associations; ConvertToCoreModel has no step for it.
        /// </summary>
        [DataMember(Name = "PackageItemAssociations", Order = 58, IsRequired = false)]
        public PackageItemAssociationCollection PackageItemAssociations { get; set; }

        [DataMember(Name = "CurrencyCodes", Order = 59, IsRequired = false)]
        public PackageComparisonSummaryCollection<CurrencyCodes.CurrencyCode> CurrencyCodes { get; set; }

        [DataMember(Name = "AIAgentProviders", Order = 60, IsRequired = false)]
        public PackageComparisonSummaryCollection<Integration.GenerativeAI.AIProviderIdentity> AIAgentProviders { get; set; }

        /// <summary>
        /// Required by IExtensibleDataObject. DataContractSerializer puts members it does not
        /// recognise here on read and writes them back on write, so data from a newer contract
        /// survives a round trip through this type.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// The private partners of the public collections. Each pairs the SDK item type with its
        /// core item type and holds the items between filling and converting. They are not
        /// DataMembers, so they are never serialized, and they live on the instance, so their state
        /// outlasts a single conversion call.
        /// </summary>
        private InternalPackageComparisonSummaryCollection<Processes.ProcessIdentity, DalsaTix.Core.Model.Processes.ProcessIdentity> _Processes { get; set; }
        private InternalPackageComparisonSummaryCollection<WorkAllocation.WorkAllocationRuleIdentity, DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentity> _WorkAllocationRules { get; set; }
        private InternalPackageComparisonSummaryCollection<Skins.SkinIdentity, DalsaTix.Core.Model.Skins.SkinIdentity> _Skins { get; set; }
        private InternalPackageComparisonSummaryCollection<BusinessRules.BusinessRuleIdentity, DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity> _BusinessRules { get; set; }
        private InternalPackageComparisonSummaryCollection<Activities.CustomServiceIdentity, DalsaTix.Core.Model.Activities.CustomServiceIdentity> _CustomServices { get; set; }
        private InternalPackageComparisonSummaryCollection<Activities.CustomServiceGroupIdentity, DalsaTix.Core.Model.Activities.CustomServiceGroupIdentity> _CustomServiceGroups { get; set; }
        private InternalPackageComparisonSummaryCollection<Assets.AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity> _Assets { get; set; }
        /// <summary>
        /// Same type arguments as _Assets but a separate instance, which is what keeps
        /// miscellaneous files apart from assets during conversion.
        /// </summary>
        private InternalPackageComparisonSummaryCollection<Assets.AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity> _MiscellaneousFiles { get; set; }
        private InternalPackageComparisonSummaryCollection<References.DotNet.DotNetReferenceIdentity, DalsaTix.Core.Model.References.DotNet.DotNetReferenceIdentity> _DotNetReferences { get; set; }
        private InternalPackageComparisonSummaryCollection<Forms.FormIdentity, DalsaTix.Core.Model.Forms.FormIdentity> _Forms { get; set; }
        private InternalPackageComparisonSummaryCollection<Forms.FormTemplateIdentity, DalsaTix.Core.Model.Forms.FormTemplateIdentity> _FormTemplates { get; set; }
        private InternalPackageComparisonSummaryCollection<Navigation.NavigationMenuIdentity, DalsaTix.Core.Model.Navigation.NavigationMenuIdentity> _Navigations { get; set; }
        private InternalPackageComparisonSummaryCollection<Forms.SiteIdentity, DalsaTix.Core.Model.Forms.SiteIdentity> _Sites { get; set; }
        private InternalPackageComparisonSummaryCollection<Forms.ThemeIdentity, DalsaTix.Core.Model.Forms.ThemeIdentity> _Themes { get; set; }
        private InternalPackageComparisonSummaryCollection<Lookups.LookupIdentity, DalsaTix.Core.Model.Lookups.LookupIdentity> _Lookups { get; set; }
        private InternalPackageComparisonSummaryCollection<Resources.ResourceIdentity, DalsaTix.Core.Model.Resources.ResourceIdentity> _Resources { get; set; }
        /// <summary>
        /// The second type argument fixes the core entity type as SPPEntityDefinitionIdentity;
        /// changing it changes what coreObject.Entities receives.
        /// </summary>
        private InternalPackageComparisonSummaryCollection<EntityDefinitionIdentity, DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity> _Entities { get; set; }
        private InternalPackageComparisonSummaryCollection<WorkQueueDefinitionIdentity, DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity> _WorkTypes { get; set; }
        private InternalPackageComparisonSummaryCollection<Checklists.ChecklistTemplateIdentity, DalsaTix.Core.Model.Checklists.ChecklistTemplateIdentity> _Checklists { get; set; }
        private InternalPackageComparisonSummaryCollection<Server.DataModelIdentity, DalsaTix.Core.Model.Server.DataModelIdentity> _DataModels { get; set; }
        private InternalPackageComparisonSummaryCollection<CurrencyCodes.CurrencyCode, DalsaTix.Core.Model.CurrencyCodes.CurrencyCode> _CurrencyCodes { get; set; }
        private InternalPackageComparisonSummaryCollection<Integration.GenerativeAI.AIProviderIdentity, DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderIdentity> _AIAgentProviders { get; set; }
        /// <summary>
        /// Named after folder types but paired with the public Folders property and the core
        /// Folders member in both conversion methods.
        /// </summary>
        private InternalPackageComparisonSummaryCollection<Capture.FolderTypeIdentity, DalsaTix.Core.Model.Capture.FolderTypeIdentity> _FolderTypes { get; set; }
        private InternalPackageComparisonSummaryCollection<Capture.DocumentGroupIdentity, DalsaTix.Core.Model.Capture.DocumentGroupIdentity> _ExtractionGroups { get; set; }
        private InternalPackageComparisonSummaryCollection<Capture.ClassificationGroupIdentity, DalsaTix.Core.Model.Capture.ClassificationGroupIdentity> _ClassificationGroups { get; set; }
        private InternalPackageComparisonSummaryCollection<Capture.Formatting.FormatterIdentity, DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity> _Formatters { get; set; }
        private InternalPackageComparisonSummaryCollection<Capture.Validation.ValidatorIdentity, DalsaTix.Core.Model.Capture.Validation.ValidatorIdentity> _FieldValidators { get; set; }
        private InternalPackageComparisonSummaryCollection<Checklists.ChecklistItemIdentity, DalsaTix.Core.Model.Checklists.ChecklistItemIdentity> _ChecklistItems { get; set; }
        private InternalPackageComparisonSummaryCollection<EventDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.EventDefinitionIdentity> _Events { get; set; }
        private InternalPackageComparisonSummaryCollection<TargetDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.TargetDefinitionIdentity> _Targets { get; set; }
        private InternalPackageComparisonSummaryCollection<AlertDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.AlertDefinitionIdentity> _Alerts { get; set; }
        private InternalPackageComparisonSummaryCollection<Categories.CategoryIdentity, DalsaTix.Core.Model.Categories.CategoryIdentity> _Categories { get; set; }
        private InternalPackageComparisonSummaryCollection<Capture.Scanning.ScanVrsProfileIdentity, DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentity> _ScanProfiles { get; set; }
        private InternalPackageComparisonSummaryCollection<Capture.PdfGeneration.PdfGenerationProfileIdentity, DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileIdentity> _PdfGenerationProfiles { get; set; }
        private InternalPackageComparisonSummaryCollection<Capture.Import.DocumentConversionProfileIdentity, DalsaTix.Core.Model.Capture.Import.DocumentConversionProfileIdentity> _DocumentConversionProfiles { get; set; }
        private InternalPackageComparisonSummaryCollection<JobSchedulers.JobScheduleIdentity, DalsaTix.Core.Model.JobSchedulers.JobScheduleIdentity> _JobSchedules { get; set; }
        /// <summary>
        /// Identity-level global variables; the full SessionVariable objects go through
        /// _GlobalVariablesCollection on the next line.
        /// </summary>
        private InternalPackageComparisonSummaryCollection<Variables.SessionVariableIdentity, DalsaTix.Core.Model.Variables.SessionVariableIdentity> _GlobalVariables { get; set; }
        private InternalPackageComparisonSummaryCollection<Variables.SessionVariable, DalsaTix.Core.Model.Variables.SessionVariable> _GlobalVariablesCollection { get; set; }
        private InternalPackageComparisonSummaryCollection<Personas.PersonaIdentity, DalsaTix.Core.Model.Personas.PersonaIdentity> _Personas { get; set; }
        private InternalPackageComparisonSummaryCollection<Server.RegularExpressionIdentity, DalsaTix.Core.Model.Server.RegularExpressionIdentity> _RegularExpressions { get; set; }
        private InternalPackageComparisonSummaryCollection<Capture.Separation.SeparationProfileIdentity, DalsaTix.Core.Model.Capture.Separation.SeparationProfileIdentity> _SeparationProfiles { get; set; }
        private InternalPackageComparisonSummaryCollection<Variables.VariableIdentity, DalsaTix.Core.Model.Variables.VariableIdentity> _ServerVariables { get; set; }
        private InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Variables.Variable, DalsaTix.Core.Model.Variables.Variable> _ServerVariablesCollection { get; set; }
        private InternalPackageComparisonSummaryCollection<Processes.ThreadPoolIdentity, DalsaTix.Core.Model.Processes.ThreadPoolIdentity> _ThreadPools { get; set; }
        private InternalPackageComparisonSummaryCollection<Queries.QueryInfo, DalsaTix.Core.Model.Queries.QueryInfo> _Queries { get; set; }
        private InternalPackageComparisonSummaryCollection<SpaPackageIdentity, DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity> _Packages { get; set; }

        private InternalPackageComparisonSummaryCollection<Capture.CaptureControlLayoutIdentity, DalsaTix.Core.Model.Capture.CaptureControlLayoutIdentity> _CaptureControlLayouts { get; set; }
        private InternalPackageComparisonSummaryCollection<Capture.Import.ImportConnectionIdentity, DalsaTix.Core.Model.Capture.Import.ImportConnectionIdentity> _ImportConnections { get; set; }
        private InternalPackageComparisonSummaryCollection<Capture.Import.ImportSourceSummary, DalsaTix.Core.Model.Capture.Import.ImportSourceSummary> _ImportSources { get; set; }
        private InternalPackageComparisonSummaryCollection<OAuthServer.OAuthServer, DalsaTix.Core.Model.OAuthServer.OAuthServer> _OAuthServers { get; set; }

        private PackageItemAssociationCollection _PackageItemAssociations { get; set; }

        #endregion

        #region Public Methods

        #region CoreModelConversion Methods

        /// <summary>
        /// Builds a new core object and fills it one item kind at a time. Each collection goes
        /// through the same two steps, and a few single objects are converted only when present.
        /// The private collections are reused across calls and are not reset here; the only place
        /// this class replaces them is InitializePrivateFields.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required as agreed with Arch team")]
        public DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummary ConvertToCoreModel()
        {
            // The later AddRange calls dereference the core object's collection members directly,
            // so this method relies on the core constructor leaving them non-null.
            var coreObject = new DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummary();

            // The step pattern used for every collection below: AddToCollection hands the public
            // items to the private partner, and the partner's parameterless ConvertToCoreModel
            // reads what it holds. Filling must come first, or the core list gets the partner's
            // earlier state. AddRange then appends to the core list rather than replacing it.
            _Alerts.AddToCollection(Alerts);
            coreObject.Alerts.AddRange(_Alerts.ConvertToCoreModel());

            _Assets.AddToCollection(Assets);
            coreObject.Assets.AddRange(_Assets.ConvertToCoreModel());

            // A separate partner and core member from Assets, even though the item type is the
            // same.
            _MiscellaneousFiles.AddToCollection(MiscellaneousFiles);
            coreObject.MiscellaneousFiles.AddRange(_MiscellaneousFiles.ConvertToCoreModel());

            _DotNetReferences.AddToCollection(DotNetReferences);
            coreObject.DotNetReferences.AddRange(_DotNetReferences.ConvertToCoreModel());

            _BusinessRules.AddToCollection(BusinessRules);
            coreObject.BusinessRules.AddRange(_BusinessRules.ConvertToCoreModel());

            _CustomServices.AddToCollection(CustomServices);
            coreObject.CustomServices.AddRange(_CustomServices.ConvertToCoreModel());

            _CustomServiceGroups.AddToCollection(CustomServiceGroups);
            coreObject.CustomServiceGroups.AddRange(_CustomServiceGroups.ConvertToCoreModel());

            _Categories.AddToCollection(Categories);
            coreObject.Categories.AddRange(_Categories.ConvertToCoreModel());

            _ChecklistItems.AddToCollection(ChecklistItems);
            coreObject.ChecklistItems.AddRange(_ChecklistItems.ConvertToCoreModel());

            _Checklists.AddToCollection(Checklists);
            coreObject.Checklists.AddRange(_Checklists.ConvertToCoreModel());

            _ClassificationGroups.AddToCollection(ClassificationGroups);
            coreObject.ClassificationGroups.AddRange(_ClassificationGroups.ConvertToCoreModel());

            _Entities.AddToCollection(Entities);
            coreObject.Entities.AddRange(_Entities.ConvertToCoreModel());

            _Events.AddToCollection(Events);
            coreObject.Events.AddRange(_Events.ConvertToCoreModel());

            _ExtractionGroups.AddToCollection(ExtractionGroups);
            coreObject.ExtractionGroups.AddRange(_ExtractionGroups.ConvertToCoreModel());

            // The name mismatch in one place: the public Folders goes through _FolderTypes into
            // coreObject.Folders.
            _FolderTypes.AddToCollection(Folders);
            coreObject.Folders.AddRange(_FolderTypes.ConvertToCoreModel());

            _Formatters.AddToCollection(Formatters);
            coreObject.Formatters.AddRange(_Formatters.ConvertToCoreModel());

            _FieldValidators.AddToCollection(FieldValidators);
            coreObject.FieldValidators.AddRange(_FieldValidators.ConvertToCoreModel());

            _Forms.AddToCollection(Forms);
            coreObject.Forms.AddRange(_Forms.ConvertToCoreModel());

            _FormTemplates.AddToCollection(FormTemplates);
            coreObject.FormTemplates.AddRange(_FormTemplates.ConvertToCoreModel());

            _GlobalVariables.AddToCollection(GlobalVariables);
            coreObject.GlobalVariables.AddRange(_GlobalVariables.ConvertToCoreModel());

            _GlobalVariablesCollection.AddToCollection(GlobalVariablesCollection);
            coreObject.GlobalVariablesCollection.AddRange(_GlobalVariablesCollection.ConvertToCoreModel());

            _JobSchedules.AddToCollection(JobSchedules);
            coreObject.JobSchedules.AddRange(_JobSchedules.ConvertToCoreModel());

            _Lookups.AddToCollection(Lookups);
            coreObject.Lookups.AddRange(_Lookups.ConvertToCoreModel());

            _Navigations.AddToCollection(Navigations);
            coreObject.Navigations.AddRange(_Navigations.ConvertToCoreModel());

            _PdfGenerationProfiles.AddToCollection(PdfGenerationProfiles);
            coreObject.PdfGenerationProfiles.AddRange(_PdfGenerationProfiles.ConvertToCoreModel());

            _DocumentConversionProfiles.AddToCollection(DocumentConversionProfiles);
            coreObject.DocumentConversionProfiles.AddRange(_DocumentConversionProfiles.ConvertToCoreModel());

            _Personas.AddToCollection(Personas);
            coreObject.Personas.AddRange(_Personas.ConvertToCoreModel());

            _Processes.AddToCollection(Processes);
            coreObject.Processes.AddRange(_Processes.ConvertToCoreModel());

            _RegularExpressions.AddToCollection(RegularExpressions);
            coreObject.RegularExpressions.AddRange(_RegularExpressions.ConvertToCoreModel());

            _Resources.AddToCollection(Resources);
            coreObject.Resources.AddRange(_Resources.ConvertToCoreModel());

            // The public ScanProfiles feeds the core member ScanVrsProfiles, matching the
            // DataMember name of the property.
            _ScanProfiles.AddToCollection(ScanProfiles);
            coreObject.ScanVrsProfiles.AddRange(_ScanProfiles.ConvertToCoreModel());

            _SeparationProfiles.AddToCollection(SeparationProfiles);
            coreObject.SeparationProfiles.AddRange(_SeparationProfiles.ConvertToCoreModel());

            _ServerVariables.AddToCollection(ServerVariables);
            coreObject.ServerVariables.AddRange(_ServerVariables.ConvertToCoreModel());

            _ServerVariablesCollection.AddToCollection(ServerVariablesCollection);
            coreObject.ServerVariablesCollection.AddRange(_ServerVariablesCollection.ConvertToCoreModel());

            _Sites.AddToCollection(Sites);
            coreObject.Sites.AddRange(_Sites.ConvertToCoreModel());

            _Skins.AddToCollection(Skins);
            coreObject.Skins.AddRange(_Skins.ConvertToCoreModel());

            _Targets.AddToCollection(Targets);
            coreObject.Targets.AddRange(_Targets.ConvertToCoreModel());

            _Themes.AddToCollection(Themes);
            coreObject.Themes.AddRange(_Themes.ConvertToCoreModel());

            _ThreadPools.AddToCollection(ThreadPools);
            coreObject.ThreadPools.AddRange(_ThreadPools.ConvertToCoreModel());

            _WorkAllocationRules.AddToCollection(WorkAllocationRules);
            coreObject.WorkAllocationRules.AddRange(_WorkAllocationRules.ConvertToCoreModel());

            _WorkTypes.AddToCollection(WorkTypes);
            coreObject.WorkTypes.AddRange(_WorkTypes.ConvertToCoreModel());

            _Queries.AddToCollection(Queries);
            coreObject.Queries.AddRange(_Queries.ConvertToCoreModel());

            _Packages.AddToCollection(Packages);
            coreObject.Packages.AddRange(_Packages.ConvertToCoreModel());

            // When FormImportOptions is null the core member is not assigned, so it keeps whatever
            // the core object already holds. A non-null instance is converted even if it is only
            // the constructor's default.
            if (FormImportOptions != null)
            {
                coreObject.FormImportOptions = FormImportOptions.ConvertToCoreModel();
            }

            // Same null-only test as FormImportOptions; no content check is made before
            // conversion.
            if (SystemExportOptions != null)
            {
                coreObject.SystemExportOptions = SystemExportOptions.ConvertToCoreModel();
            }

            // Scalars are copied as they stand; a null PackageInfoXml becomes null on the core
            // side.
            coreObject.PackageInfoXml = PackageInfoXml;
            coreObject.ContainsDevices = ContainsDevices;
            coreObject.ContainsDeviceProfiles = ContainsDeviceProfiles;

            _CaptureControlLayouts.AddToCollection(CaptureControlLayouts);
            coreObject.CaptureControlLayouts.AddRange(_CaptureControlLayouts.ConvertToCoreModel());

            // Two conditions must both hold. A CaptureSolution with Id "A1" is converted; one with
            // a null or empty Id is skipped, as is a null reference, so the constructor's empty
            // instance reaches the core object only after an Id is set.
            if (CaptureSolution != null && !string.IsNullOrEmpty(CaptureSolution.Id))
            {
                coreObject.CaptureSolution = CaptureSolution.ConvertToCoreModel();
            }

            // Same gate as CaptureSolution. Because the constructor leaves QuickApp null, the null
            // test is what keeps a fresh instance from throwing here.
            if (QuickApp != null && !string.IsNullOrEmpty(QuickApp.Id))
            {
                coreObject.QuickApp = QuickApp.ConvertToCoreModel();
            }

            _ImportConnections.AddToCollection(ImportConnections);
            coreObject.ImportConnections.AddRange(_ImportConnections.ConvertToCoreModel());

            _ImportSources.AddToCollection(ImportSources);
            coreObject.ImportSources.AddRange(_ImportSources.ConvertToCoreModel());

            _OAuthServers.AddToCollection(OAuthServers);
            coreObject.OAuthServers.AddRange(_OAuthServers.ConvertToCoreModel());

            _DataModels.AddToCollection(DataModels);
            coreObject.DataModels.AddRange(_DataModels.ConvertToCoreModel());

            _CurrencyCodes.AddToCollection(CurrencyCodes);
            coreObject.CurrencyCodes.AddRange(_CurrencyCodes.ConvertToCoreModel());

            _AIAgentProviders.AddToCollection(AIAgentProviders);
            coreObject.AIAgentProviders.AddRange(_AIAgentProviders.ConvertToCoreModel());

            // LeftPackageSummary, RightPackageSummary and PackageItemAssociations have no step in
            // this method, so the returned object carries no values from them.
            return coreObject;
        }

        /// <summary>
        /// Fills this object from a core object, mostly by replacing properties rather than merging
        /// into them. Collections are rebuilt through their private partners; single objects are
        /// replaced only when the core side has one, and otherwise the current value stays. The
        /// scalars are overwritten without condition.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required as agreed with Arch team")]
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummary coreModelObject)
        {
            // Runs before any member is read, so a null argument is reported by name instead of
            // failing on the first member access.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The step pattern used for every collection below: the private partner loads the core
            // items, then the public property is reassigned to what ConvertToSdkCollection
            // returns. Because the property is reassigned, a caller holding the previous
            // collection no longer sees this object's contents through that reference.
            _Alerts.ConvertFromCoreModel(coreModelObject.Alerts);
            Alerts = _Alerts.ConvertToSdkCollection();

            _Assets.ConvertFromCoreModel(coreModelObject.Assets);
            Assets = _Assets.ConvertToSdkCollection();

            _MiscellaneousFiles.ConvertFromCoreModel(coreModelObject.MiscellaneousFiles);
            MiscellaneousFiles = _MiscellaneousFiles.ConvertToSdkCollection();

            _DotNetReferences.ConvertFromCoreModel(coreModelObject.DotNetReferences);
            DotNetReferences = _DotNetReferences.ConvertToSdkCollection();

            _BusinessRules.ConvertFromCoreModel(coreModelObject.BusinessRules);
            BusinessRules = _BusinessRules.ConvertToSdkCollection();

            _CustomServices.ConvertFromCoreModel(coreModelObject.CustomServices);
            CustomServices = _CustomServices.ConvertToSdkCollection();

            _CustomServiceGroups.ConvertFromCoreModel(coreModelObject.CustomServiceGroups);
            CustomServiceGroups = _CustomServiceGroups.ConvertToSdkCollection();

            _Categories.ConvertFromCoreModel(coreModelObject.Categories);
            Categories = _Categories.ConvertToSdkCollection();

            _ChecklistItems.ConvertFromCoreModel(coreModelObject.ChecklistItems);
            ChecklistItems = _ChecklistItems.ConvertToSdkCollection();

            _Checklists.ConvertFromCoreModel(coreModelObject.Checklists);
            Checklists = _Checklists.ConvertToSdkCollection();

            _ClassificationGroups.ConvertFromCoreModel(coreModelObject.ClassificationGroups);
            ClassificationGroups = _ClassificationGroups.ConvertToSdkCollection();

            _Entities.ConvertFromCoreModel(coreModelObject.Entities);
            Entities = _Entities.ConvertToSdkCollection();

            _Events.ConvertFromCoreModel(coreModelObject.Events);
            Events = _Events.ConvertToSdkCollection();

            _ExtractionGroups.ConvertFromCoreModel(coreModelObject.ExtractionGroups);
            ExtractionGroups = _ExtractionGroups.ConvertToSdkCollection();

            // Core Folders loads into _FolderTypes, which then rebuilds the public Folders
            // property.
            _FolderTypes.ConvertFromCoreModel(coreModelObject.Folders);
            Folders = _FolderTypes.ConvertToSdkCollection();

            _Formatters.ConvertFromCoreModel(coreModelObject.Formatters);
            Formatters = _Formatters.ConvertToSdkCollection();

            _FieldValidators.ConvertFromCoreModel(coreModelObject.FieldValidators);
            FieldValidators = _FieldValidators.ConvertToSdkCollection();

            _Forms.ConvertFromCoreModel(coreModelObject.Forms);
            Forms = _Forms.ConvertToSdkCollection();

            _FormTemplates.ConvertFromCoreModel(coreModelObject.FormTemplates);
            FormTemplates = _FormTemplates.ConvertToSdkCollection();

            _GlobalVariables.ConvertFromCoreModel(coreModelObject.GlobalVariables);
            GlobalVariables = _GlobalVariables.ConvertToSdkCollection();

            _GlobalVariablesCollection.ConvertFromCoreModel(coreModelObject.GlobalVariablesCollection);
            GlobalVariablesCollection = _GlobalVariablesCollection.ConvertToSdkCollection();

            _JobSchedules.ConvertFromCoreModel(coreModelObject.JobSchedules);
            JobSchedules = _JobSchedules.ConvertToSdkCollection();

            _Lookups.ConvertFromCoreModel(coreModelObject.Lookups);
            Lookups = _Lookups.ConvertToSdkCollection();

            _Navigations.ConvertFromCoreModel(coreModelObject.Navigations);
            Navigations = _Navigations.ConvertToSdkCollection();

            _PdfGenerationProfiles.ConvertFromCoreModel(coreModelObject.PdfGenerationProfiles);
            PdfGenerationProfiles = _PdfGenerationProfiles.ConvertToSdkCollection();

            _DocumentConversionProfiles.ConvertFromCoreModel(coreModelObject.DocumentConversionProfiles);
            DocumentConversionProfiles = _DocumentConversionProfiles.ConvertToSdkCollection();

            _Personas.ConvertFromCoreModel(coreModelObject.Personas);
            Personas = _Personas.ConvertToSdkCollection();

            _Processes.ConvertFromCoreModel(coreModelObject.Processes);
            Processes = _Processes.ConvertToSdkCollection();

            _RegularExpressions.ConvertFromCoreModel(coreModelObject.RegularExpressions);
            RegularExpressions = _RegularExpressions.ConvertToSdkCollection();

            _Resources.ConvertFromCoreModel(coreModelObject.Resources);
            Resources = _Resources.ConvertToSdkCollection();

            // Reads the core member ScanVrsProfiles and rebuilds the public ScanProfiles property.
            _ScanProfiles.ConvertFromCoreModel(coreModelObject.ScanVrsProfiles);
            ScanProfiles = _ScanProfiles.ConvertToSdkCollection();

            _SeparationProfiles.ConvertFromCoreModel(coreModelObject.SeparationProfiles);
            SeparationProfiles = _SeparationProfiles.ConvertToSdkCollection();

            _ServerVariables.ConvertFromCoreModel(coreModelObject.ServerVariables);
            ServerVariables = _ServerVariables.ConvertToSdkCollection();

            _ServerVariablesCollection.ConvertFromCoreModel(coreModelObject.ServerVariablesCollection);
            ServerVariablesCollection = _ServerVariablesCollection.ConvertToSdkCollection();

            _Sites.ConvertFromCoreModel(coreModelObject.Sites);
            Sites = _Sites.ConvertToSdkCollection();

            _Skins.ConvertFromCoreModel(coreModelObject.Skins);
            Skins = _Skins.ConvertToSdkCollection();

            _Targets.ConvertFromCoreModel(coreModelObject.Targets);
            Targets = _Targets.ConvertToSdkCollection();

            _Themes.ConvertFromCoreModel(coreModelObject.Themes);
            Themes = _Themes.ConvertToSdkCollection();

            _ThreadPools.ConvertFromCoreModel(coreModelObject.ThreadPools);
            ThreadPools = _ThreadPools.ConvertToSdkCollection();

            _WorkAllocationRules.ConvertFromCoreModel(coreModelObject.WorkAllocationRules);
            WorkAllocationRules = _WorkAllocationRules.ConvertToSdkCollection();

            _WorkTypes.ConvertFromCoreModel(coreModelObject.WorkTypes);
            WorkTypes = _WorkTypes.ConvertToSdkCollection();

            _Queries.ConvertFromCoreModel(coreModelObject.Queries);
            Queries = _Queries.ConvertToSdkCollection();

            _Packages.ConvertFromCoreModel(coreModelObject.Packages);
            Packages = _Packages.ConvertToSdkCollection();

            // A new SpaPackageSummary is made each time the core object has one, so any earlier
            // right-hand summary is discarded. When the core value is null, the current
            // RightPackageSummary, null after construction, is kept.
            if (coreModelObject.RightPackageSummary != null)
            {
                RightPackageSummary = new SpaPackageSummary();
                RightPackageSummary.ConvertFromCoreModel(coreModelObject.RightPackageSummary);
            }

            // Unlike the right-hand summary, no new instance is made here; the conversion writes
            // into the one the constructor created. The call therefore relies on
            // LeftPackageSummary being non-null at this point.
            if (coreModelObject.LeftPackageSummary != null)
            {
                LeftPackageSummary.ConvertFromCoreModel(coreModelObject.LeftPackageSummary);
            }

            // A fresh instance replaces the constructor's default only when the core object has
            // options; a core null leaves the existing FormImportOptions in place.
            if (coreModelObject.FormImportOptions != null)
            {
                FormImportOptions = new Forms.FormImportOptions();
                FormImportOptions.ConvertFromCoreModel(coreModelObject.FormImportOptions);
            }

            // Same replace-only-when-present rule as FormImportOptions.
            if (coreModelObject.SystemExportOptions != null)
            {
                SystemExportOptions = new Server.SystemExportOptions();
                SystemExportOptions.ConvertFromCoreModel(coreModelObject.SystemExportOptions);
            }

            // A new collection is created for each call that finds core associations; a core null
            // leaves PackageItemAssociations unchanged, which after construction is null.
            if (coreModelObject.PackageItemAssociations != null)
            {
                PackageItemAssociations = new PackageItemAssociationCollection();
                PackageItemAssociations.ConvertFromCoreModel(coreModelObject.PackageItemAssociations);
            }

            // Overwritten whatever the core values are, unlike the single objects above that are
            // only replaced when present.
            PackageInfoXml = coreModelObject.PackageInfoXml;
            ContainsDevices = coreModelObject.ContainsDevices;
            ContainsDeviceProfiles = coreModelObject.ContainsDeviceProfiles;

            _CaptureControlLayouts.ConvertFromCoreModel(coreModelObject.CaptureControlLayouts);
            CaptureControlLayouts = _CaptureControlLayouts.ConvertToSdkCollection();

            _ImportConnections.ConvertFromCoreModel(coreModelObject.ImportConnections);
            ImportConnections = _ImportConnections.ConvertToSdkCollection();

            _ImportSources.ConvertFromCoreModel(coreModelObject.ImportSources);
            ImportSources = _ImportSources.ConvertToSdkCollection();

            _OAuthServers.ConvertFromCoreModel(coreModelObject.OAuthServers);
            OAuthServers = _OAuthServers.ConvertToSdkCollection();

            _DataModels.ConvertFromCoreModel(coreModelObject.DataModels);
            DataModels = _DataModels.ConvertToSdkCollection();

            _CurrencyCodes.ConvertFromCoreModel(coreModelObject.CurrencyCodes);
            CurrencyCodes = _CurrencyCodes.ConvertToSdkCollection();

            _AIAgentProviders.ConvertFromCoreModel(coreModelObject.AIAgentProviders);
            AIAgentProviders = _AIAgentProviders.ConvertToSdkCollection();

            // The gate matches the one in ConvertToCoreModel. A core solution with a null or empty
            // Id is ignored and the current CaptureSolution is kept, which for a constructed
            // instance is the empty object made by InitializePublicFields.
            if (coreModelObject.CaptureSolution != null && !string.IsNullOrEmpty(coreModelObject.CaptureSolution.Id))
            {
                CaptureSolution = new Agility.Sdk.Model.CaptureSolutions.CaptureSolution();
                CaptureSolution.ConvertFromCoreModel(coreModelObject.CaptureSolution);
            }

            // Same Id gate; when it fails, QuickApp keeps its current value, which is null unless
            // a caller set it.
            if (coreModelObject.QuickApp != null && !string.IsNullOrEmpty(coreModelObject.QuickApp.Id))
            {
                QuickApp = new QuickApps.QuickAppIdentity();
                QuickApp.ConvertFromCoreModel(coreModelObject.QuickApp);
            }
        }

        #endregion    

        #endregion

        #region Internal Methods

        /// <summary>
        /// Raises PropertyChanged with the given name.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            // The handler is read once into a local so that a subscriber removed by another thread
            // between the null test and the call cannot leave the invocation with a null delegate.
            var handler = PropertyChanged;
            if (handler != null)
            {
                var eventArgs = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
                handler(this, eventArgs);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Deserialization does not run the constructor, so the private conversion collections are
        /// created here before the members are read.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Only the private collections are rebuilt. InitializePublicFields is not called, so a
            // public member absent from the payload stays null rather than empty, and constructor
            // defaults such as LeftPackageSummary and FormImportOptions exist only if the payload
            // carries them.
            InitializePrivateFields();
        }

        /// <summary>
        /// Replaces every private partner with a new, empty one, discarding anything it held. Both
        /// conversion methods call these collections without null tests, so a new private partner
        /// needs a line here too, or the first conversion after construction or deserialization
        /// fails on it.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required as agreed with Arch team")]
        private void InitializePrivateFields()
        {
            _Processes = new InternalPackageComparisonSummaryCollection<Processes.ProcessIdentity, DalsaTix.Core.Model.Processes.ProcessIdentity>();
            _Assets = new InternalPackageComparisonSummaryCollection<Assets.AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity>();
            _MiscellaneousFiles = new InternalPackageComparisonSummaryCollection<Assets.AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity>();
            // The Sdk.Model prefix names the same DotNetReferenceIdentity type used in the field
            // declaration; only the spelling differs.
            _DotNetReferences = new InternalPackageComparisonSummaryCollection<Sdk.Model.References.DotNet.DotNetReferenceIdentity, DalsaTix.Core.Model.References.DotNet.DotNetReferenceIdentity>();
            _Alerts = new InternalPackageComparisonSummaryCollection<AlertDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.AlertDefinitionIdentity>();
            _BusinessRules = new InternalPackageComparisonSummaryCollection<BusinessRules.BusinessRuleIdentity, DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity>();
            _CustomServices = new InternalPackageComparisonSummaryCollection<Activities.CustomServiceIdentity, DalsaTix.Core.Model.Activities.CustomServiceIdentity>();
            _CustomServiceGroups = new InternalPackageComparisonSummaryCollection<Activities.CustomServiceGroupIdentity, DalsaTix.Core.Model.Activities.CustomServiceGroupIdentity>();
            _Categories = new InternalPackageComparisonSummaryCollection<Categories.CategoryIdentity, DalsaTix.Core.Model.Categories.CategoryIdentity>();
            _ChecklistItems = new InternalPackageComparisonSummaryCollection<Checklists.ChecklistItemIdentity, DalsaTix.Core.Model.Checklists.ChecklistItemIdentity>();
            _Checklists = new InternalPackageComparisonSummaryCollection<Checklists.ChecklistTemplateIdentity, DalsaTix.Core.Model.Checklists.ChecklistTemplateIdentity>();
            _ClassificationGroups = new InternalPackageComparisonSummaryCollection<Capture.ClassificationGroupIdentity, DalsaTix.Core.Model.Capture.ClassificationGroupIdentity>();
            _Entities = new InternalPackageComparisonSummaryCollection<EntityDefinitionIdentity, DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity>();
            _Events = new InternalPackageComparisonSummaryCollection<EventDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.EventDefinitionIdentity>();
            _ExtractionGroups = new InternalPackageComparisonSummaryCollection<Capture.DocumentGroupIdentity, DalsaTix.Core.Model.Capture.DocumentGroupIdentity>();
            // Creates the partner used by the public Folders property.
            _FolderTypes = new InternalPackageComparisonSummaryCollection<Capture.FolderTypeIdentity, DalsaTix.Core.Model.Capture.FolderTypeIdentity>();
            _Formatters = new InternalPackageComparisonSummaryCollection<Capture.Formatting.FormatterIdentity, DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity>();
            _FieldValidators = new InternalPackageComparisonSummaryCollection<Capture.Validation.ValidatorIdentity, DalsaTix.Core.Model.Capture.Validation.ValidatorIdentity>();
            _Forms = new InternalPackageComparisonSummaryCollection<Forms.FormIdentity, DalsaTix.Core.Model.Forms.FormIdentity>();
            _FormTemplates = new InternalPackageComparisonSummaryCollection<Forms.FormTemplateIdentity, DalsaTix.Core.Model.Forms.FormTemplateIdentity>();
            _GlobalVariables = new InternalPackageComparisonSummaryCollection<Variables.SessionVariableIdentity, DalsaTix.Core.Model.Variables.SessionVariableIdentity>();
            _GlobalVariablesCollection = new InternalPackageComparisonSummaryCollection<Variables.SessionVariable, DalsaTix.Core.Model.Variables.SessionVariable>();
            _JobSchedules = new InternalPackageComparisonSummaryCollection<JobSchedulers.JobScheduleIdentity, DalsaTix.Core.Model.JobSchedulers.JobScheduleIdentity>();
            _Lookups = new InternalPackageComparisonSummaryCollection<Lookups.LookupIdentity, DalsaTix.Core.Model.Lookups.LookupIdentity>();
            _Navigations = new InternalPackageComparisonSummaryCollection<Navigation.NavigationMenuIdentity, DalsaTix.Core.Model.Navigation.NavigationMenuIdentity>();
            _PdfGenerationProfiles = new InternalPackageComparisonSummaryCollection<Capture.PdfGeneration.PdfGenerationProfileIdentity, DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileIdentity>();
            _Personas = new InternalPackageComparisonSummaryCollection<Personas.PersonaIdentity, DalsaTix.Core.Model.Personas.PersonaIdentity>();
            _RegularExpressions = new InternalPackageComparisonSummaryCollection<Server.RegularExpressionIdentity, DalsaTix.Core.Model.Server.RegularExpressionIdentity>();
            _Resources = new InternalPackageComparisonSummaryCollection<Resources.ResourceIdentity, DalsaTix.Core.Model.Resources.ResourceIdentity>();
            _ScanProfiles = new InternalPackageComparisonSummaryCollection<Capture.Scanning.ScanVrsProfileIdentity, DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentity>();
            _SeparationProfiles = new InternalPackageComparisonSummaryCollection<Capture.Separation.SeparationProfileIdentity, DalsaTix.Core.Model.Capture.Separation.SeparationProfileIdentity>();
            _ServerVariables = new InternalPackageComparisonSummaryCollection<Variables.VariableIdentity, DalsaTix.Core.Model.Variables.VariableIdentity>();
            _ServerVariablesCollection = new InternalPackageComparisonSummaryCollection<Agility.Sdk.Model.Variables.Variable, DalsaTix.Core.Model.Variables.Variable>();
            _Sites = new InternalPackageComparisonSummaryCollection<Forms.SiteIdentity, DalsaTix.Core.Model.Forms.SiteIdentity>();
            _Skins = new InternalPackageComparisonSummaryCollection<Skins.SkinIdentity, DalsaTix.Core.Model.Skins.SkinIdentity>();
            _Targets = new InternalPackageComparisonSummaryCollection<TargetDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.TargetDefinitionIdentity>();
            _Themes = new InternalPackageComparisonSummaryCollection<Forms.ThemeIdentity, DalsaTix.Core.Model.Forms.ThemeIdentity>();
            _ThreadPools = new InternalPackageComparisonSummaryCollection<Processes.ThreadPoolIdentity, DalsaTix.Core.Model.Processes.ThreadPoolIdentity>();
            _WorkAllocationRules = new InternalPackageComparisonSummaryCollection<WorkAllocation.WorkAllocationRuleIdentity, DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentity>();
            _WorkTypes = new InternalPackageComparisonSummaryCollection<WorkQueueDefinitionIdentity, DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity>();
            _Queries = new InternalPackageComparisonSummaryCollection<Queries.QueryInfo, DalsaTix.Core.Model.Queries.QueryInfo>();
            _Packages = new InternalPackageComparisonSummaryCollection<SpaPackageIdentity, DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity>();
            _DocumentConversionProfiles = new InternalPackageComparisonSummaryCollection<Capture.Import.DocumentConversionProfileIdentity, DalsaTix.Core.Model.Capture.Import.DocumentConversionProfileIdentity>();

            _CaptureControlLayouts = new InternalPackageComparisonSummaryCollection<Capture.CaptureControlLayoutIdentity, DalsaTix.Core.Model.Capture.CaptureControlLayoutIdentity>();
            _ImportConnections = new InternalPackageComparisonSummaryCollection<Capture.Import.ImportConnectionIdentity, DalsaTix.Core.Model.Capture.Import.ImportConnectionIdentity>();
            _ImportSources = new InternalPackageComparisonSummaryCollection<Capture.Import.ImportSourceSummary, DalsaTix.Core.Model.Capture.Import.ImportSourceSummary>();
            _OAuthServers = new InternalPackageComparisonSummaryCollection<OAuthServer.OAuthServer, DalsaTix.Core.Model.OAuthServer.OAuthServer>();
            _DataModels = new InternalPackageComparisonSummaryCollection<Server.DataModelIdentity, DalsaTix.Core.Model.Server.DataModelIdentity>();
            _CurrencyCodes = new InternalPackageComparisonSummaryCollection<CurrencyCodes.CurrencyCode, DalsaTix.Core.Model.CurrencyCodes.CurrencyCode>();
            _AIAgentProviders = new InternalPackageComparisonSummaryCollection<Integration.GenerativeAI.AIProviderIdentity, DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderIdentity>();
        }

        /// <summary>
        /// Gives each public collection an empty instance and sets defaults for several single
        /// objects. RightPackageSummary, QuickApp, PackageItemAssociations and PackageInfoXml are
        /// not set here and stay null after construction.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required as agreed with Arch team")]
        private void InitializePublicFields()
        {
            Alerts = new PackageComparisonSummaryCollection<AlertDefinitionIdentity>();
            Assets = new PackageComparisonSummaryCollection<Assets.AssetIdentity>();
            MiscellaneousFiles = new PackageComparisonSummaryCollection<Assets.AssetIdentity>();
            DotNetReferences = new PackageComparisonSummaryCollection<References.DotNet.DotNetReferenceIdentity>();
            BusinessRules = new PackageComparisonSummaryCollection<BusinessRules.BusinessRuleIdentity>();
            Categories = new PackageComparisonSummaryCollection<Categories.CategoryIdentity>();
            ChecklistItems = new PackageComparisonSummaryCollection<Checklists.ChecklistItemIdentity>();
            Checklists = new PackageComparisonSummaryCollection<Checklists.ChecklistTemplateIdentity>();
            ClassificationGroups = new PackageComparisonSummaryCollection<Capture.ClassificationGroupIdentity>();
            Entities = new PackageComparisonSummaryCollection<EntityDefinitionIdentity>();
            Events = new PackageComparisonSummaryCollection<EventDefinitionIdentity>();
            ExtractionGroups = new PackageComparisonSummaryCollection<Capture.DocumentGroupIdentity>();
            Folders = new PackageComparisonSummaryCollection<Capture.FolderTypeIdentity>();
            Formatters = new PackageComparisonSummaryCollection<Capture.Formatting.FormatterIdentity>();
            FieldValidators = new PackageComparisonSummaryCollection<Capture.Validation.ValidatorIdentity>();
            Forms = new PackageComparisonSummaryCollection<Forms.FormIdentity>();
            FormTemplates = new PackageComparisonSummaryCollection<Forms.FormTemplateIdentity>();
            JobSchedules = new PackageComparisonSummaryCollection<JobSchedulers.JobScheduleIdentity>();
            Navigations = new PackageComparisonSummaryCollection<Navigation.NavigationMenuIdentity>();
            PdfGenerationProfiles = new PackageComparisonSummaryCollection<Capture.PdfGeneration.PdfGenerationProfileIdentity>();
            Personas = new PackageComparisonSummaryCollection<Personas.PersonaIdentity>();
            Processes = new PackageComparisonSummaryCollection<Processes.ProcessIdentity>();
            Resources = new PackageComparisonSummaryCollection<Resources.ResourceIdentity>();
            ScanProfiles = new PackageComparisonSummaryCollection<Capture.Scanning.ScanVrsProfileIdentity>();
            Sites = new PackageComparisonSummaryCollection<Forms.SiteIdentity>();
            Skins = new PackageComparisonSummaryCollection<Skins.SkinIdentity>();
            Targets = new PackageComparisonSummaryCollection<TargetDefinitionIdentity>();
            Themes = new PackageComparisonSummaryCollection<Forms.ThemeIdentity>();
            WorkAllocationRules = new PackageComparisonSummaryCollection<WorkAllocation.WorkAllocationRuleIdentity>();
            WorkTypes = new PackageComparisonSummaryCollection<WorkQueueDefinitionIdentity>();
            SeparationProfiles = new PackageComparisonSummaryCollection<Capture.Separation.SeparationProfileIdentity>();
            GlobalVariables = new PackageComparisonSummaryCollection<Variables.SessionVariableIdentity>();
            GlobalVariablesCollection = new PackageComparisonSummaryCollection<Variables.SessionVariable>();
            RegularExpressions = new PackageComparisonSummaryCollection<Server.RegularExpressionIdentity>();
            ServerVariables = new PackageComparisonSummaryCollection<Variables.VariableIdentity>();
            ServerVariablesCollection = new PackageComparisonSummaryCollection<Agility.Sdk.Model.Variables.Variable>();
            ThreadPools = new PackageComparisonSummaryCollection<Processes.ThreadPoolIdentity>();
            Lookups = new PackageComparisonSummaryCollection<Lookups.LookupIdentity>();
            Queries = new PackageComparisonSummaryCollection<Queries.QueryInfo>();
            // This is the only place LeftPackageSummary is created, and ConvertFromCoreModel
            // converts into this instance instead of making its own.
            LeftPackageSummary = new SpaPackageSummary();
            FormImportOptions = new Forms.FormImportOptions();
            SystemExportOptions = new Server.SystemExportOptions();
            Packages = new PackageComparisonSummaryCollection<SpaPackageIdentity>();
            DocumentConversionProfiles = new PackageComparisonSummaryCollection<Capture.Import.DocumentConversionProfileIdentity>();
            // Explicit false matches the default of bool; both flags are later overwritten by
            // ConvertFromCoreModel.
            ContainsDeviceProfiles = false;
            ContainsDevices = false;

            CaptureControlLayouts = new PackageComparisonSummaryCollection<Capture.CaptureControlLayoutIdentity>();
            CustomServices = new PackageComparisonSummaryCollection<Activities.CustomServiceIdentity>();
            CustomServiceGroups = new PackageComparisonSummaryCollection<Activities.CustomServiceGroupIdentity>();
            ImportConnections = new PackageComparisonSummaryCollection<Capture.Import.ImportConnectionIdentity>();
            ImportSources = new PackageComparisonSummaryCollection<Capture.Import.ImportSourceSummary>();
            OAuthServers = new PackageComparisonSummaryCollection<OAuthServer.OAuthServer>();
            // The empty instance created here reaches the core object only after its Id is set,
            // because of the Id gate in ConvertToCoreModel.
            CaptureSolution = new Agility.Sdk.Model.CaptureSolutions.CaptureSolution();
            DataModels = new PackageComparisonSummaryCollection<Agility.Sdk.Model.Server.DataModelIdentity>();
            CurrencyCodes = new PackageComparisonSummaryCollection<Agility.Sdk.Model.CurrencyCodes.CurrencyCode>();
            AIAgentProviders = new PackageComparisonSummaryCollection<Agility.Sdk.Model.Integration.GenerativeAI.AIProviderIdentity>();
        }

        #endregion

    }
}
