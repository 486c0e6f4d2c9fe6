/*
 * Carries the before-and-after state of the configuration items in a package as a data contract,
 * and converts that state to and from the matching core-model rollback object. Each of the fifty
 * kinds has two members: a serialized RollbackLogCollection of SDK items, and a private,
 * unserialized InternalRollbackLogCollection that pairs the SDK item type with its core type and
 * does the per-item conversion. ConvertToCoreModel hands each public collection to its internal
 * partner and appends the partner's core conversion to a fresh core object. ConvertFromCoreModel
 * runs the other way and replaces each public collection with one the partner builds. Both
 * conversions need the partners, which the constructor creates and OnDeserializing creates again
 * after deserialization.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Assets;
using Agility.Sdk.Model.BusinessEvents;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Checklists;
using Agility.Sdk.Model.CurrencyCodes;
using Agility.Sdk.Model.Devices;
using Agility.Sdk.Model.Entities;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.JobSchedulers;
using Agility.Sdk.Model.Lookups;
using Agility.Sdk.Model.Navigation;
using Agility.Sdk.Model.OAuthServer;
using Agility.Sdk.Model.Personas;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Queries;
using Agility.Sdk.Model.References.WebServices;
using Agility.Sdk.Model.RetentionPolicy;
using Agility.Sdk.Model.Security;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Server.TextCodes;
using Agility.Sdk.Model.Variables;
using Agility.Sdk.Model.WorkAllocation;
using Agility.Sdk.Model.WorkQueueDefinitions;

namespace Agility.Sdk.Model.Package
{
    /// <summary>
    /// Instances are written under the contract name and namespace set here, so renaming the class
    /// or a property leaves the wire format alone, while changing a Name or Order value changes it.
    /// Members go out in Order 1 to 50. The four private collections for hot key mappings, note
    /// types, thread pools and node colors are still serialized, because the DataContract
    /// serializer honours DataMember on private members as well as public ones.
    /// ICoreModelConvertible ties the class to the core RollbackModifiedData through the two
    /// conversion methods below.
    /// </summary>
    [DataContract(Name = "RollbackModifiedData", Namespace = "http://www.galtarix.example/agility/services/sdk")]
    public class RollbackModifiedData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Package.RollbackModifiedData>
    {
        #region Constructor

        /// <summary>
        /// Builds both sets of collections, so a new instance can be filled through its public
        /// properties and converted at once. The two calls read nothing from each other, so their
        /// order is free. The DataContract serializer does not run this constructor when it creates
        /// an instance, which is why OnDeserializing repeats the private half.
        /// </summary>
        public RollbackModifiedData()
        {
            // Gives each of the fifty public properties, the four private serialized ones
            // included, an empty collection, so a caller can add items straight away without a
            // null check.
            InitializePublicFields();
            // Creates the unserialized internal partners. ConvertToCoreModel and
            // ConvertFromCoreModel dereference one on every block, so neither method can run
            // before this.
            InitializePrivateFields();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Initial and Final State of all the Alerts included in the package.
        /// </summary>
        [DataMember(Name = "Alerts", Order = 1, IsRequired = false)]
        public RollbackLogCollection<AlertDefinition> Alerts { get; set; }

        /// <summary>
        /// Initial and Final State of all the Events included in the package.
        /// </summary>
        [DataMember(Name = "Events", Order = 2, IsRequired = false)]
        public RollbackLogCollection<EventDefinition> Events { get; set; }

        /// <summary>
        /// Initial and Final State of all the Targets included in the package.
        /// </summary>
        [DataMember(Name = "Targets", Order = 3, IsRequired = false)]
        public RollbackLogCollection<TargetDefinition> Targets { get; set; }

        /// <summary>
        /// Initial and Final State of all the ChecklistTemplates included in the package.
        /// </summary>
        [DataMember(Name = "ChecklistTemplates", Order = 4, IsRequired = false)]
        public RollbackLogCollection<ChecklistTemplate> ChecklistTemplates { get; set; }

        /// <summary>
        /// Initial and Final State of all the ChecklistItems included in the package.
        /// </summary>
        [DataMember(Name = "ChecklistItems", Order = 5, IsRequired = false)]
        public RollbackLogCollection<ChecklistItem> ChecklistItems { get; set; }

        /// <summary>
        /// Initial and Final State of all the Document Templates included in the package.
        /// </summary>
        [DataMember(Name = "DocumentTemplates", Order = 6, IsRequired = false)]
        public RollbackLogCollection<Asset> DocumentTemplates { get; set; }

        /// <summary>
        /// Initial and Final State of all the Lookups included in the package.
        /// </summary>
        [DataMember(Name = "Lookups", Order = 7, IsRequired = false)]
        public RollbackLogCollection<Lookup> Lookups { get; set; }

        /// <summary>
        /// Initial and Final State of all the RegularExpressions included in the package. 
        /// </summary>
        [DataMember(Name = "RegularExpressions", Order = 8, IsRequired = false)]
        public RollbackLogCollection<RegularExpression2> RegularExpressions { get; set; }

        /// <summary>
        /// Initial and Final State of all the ServerVariables included in the package.
        /// </summary>
        [DataMember(Name = "ServerVariables", Order = 9, IsRequired = false)]
        public RollbackLogCollection<VariableSummary> ServerVariables { get; set; }

        /// <summary>
        /// Initial and Final State of all the WorkTypes included in the package.
        /// </summary>
        [DataMember(Name = "WorkTypes", Order = 10, IsRequired = false)]
        public RollbackLogCollection<WorkQueueDefinition> WorkTypes { get; set; }

        /// <summary>
        /// Initial and Final State of all the TextCodes included in the package.
        /// </summary>
        [DataMember(Name = "TextCode", Order = 11, IsRequired = false)]
        public RollbackLogCollection<TextCode> TextCodes { get; set; }

        /// <summary>
        /// Initial and Final State of all the MiscellaneousFiles included in the package. 
        /// </summary>
        [DataMember(Name = "MiscellaneousFiles", Order = 12, IsRequired = false)]
        public RollbackLogCollection<Asset> MiscellaneousFiles { get; set; }

        /// <summary>
        /// Initial and Final State of all the CurrencyCodes included in the package.
        /// </summary>
        [DataMember(Name = "CurrencyCodes", Order = 13, IsRequired = false)]
        public RollbackLogCollection<CurrencyCode> CurrencyCodes { get; set; }

        /// <summary>
        /// Initial and Final State of all the FieldFormatters included in the package.
        /// </summary>
        [DataMember(Name = "FieldFormatters", Order = 14, IsRequired = false)]
        public RollbackLogCollection<Capture.Formatting.FieldFormatter> FieldFormatters { get; set; }

        /// <summary>
        /// Initial and Final State of all the PdfGenerationProfiles included in the package.
        /// </summary>
        [DataMember(Name = "PdfGenerationProfiles", Order = 15, IsRequired = false)]
        public RollbackLogCollection<Capture.PdfGeneration.PdfGenerationProfile> PdfGenerationProfiles { get; set; }

        /// <summary>
        /// Initial and Final State of all the SeparationProfiles included in the package.
        /// </summary>
        [DataMember(Name = "SeparationProfiles", Order = 16, IsRequired = false)]
        public RollbackLogCollection<Capture.Separation.SeparationProfile> SeparationProfiles { get; set; }

        /// <summary>
        /// Initial and Final State of all the ScanVrsProfiles included in the package.
        /// </summary>
        [DataMember(Name = "ScanVrsProfiles", Order = 17, IsRequired = false)]
        public RollbackLogCollection<Capture.Scanning.ScanVrsProfile> ScanVrsProfiles { get; set; }

        /// <summary>
        /// Initial and Final State of all the DocumentConversionProfiles included in the package.
        /// </summary>
        [DataMember(Name = "DocumentConversionProfiles", Order = 18, IsRequired = false)]
        public RollbackLogCollection<Capture.Import.DocumentConversionProfile> DocumentConversionProfiles { get; set; }

        /// <summary>
        /// Initial and Final State of all the BarcodePatchcodeProfiles included in the package.
        /// </summary>
        [DataMember(Name = "BarcodePatchcodeProfiles", Order = 19, IsRequired = false)]
        public RollbackLogCollection<Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfile>
            BarcodePatchcodeProfiles { get; set; }

        /// <summary>
        /// Initial and Final State of all the ImportConnections included in the package.
        /// </summary>
        [DataMember(Name = "ImportConnections", Order = 20, IsRequired = false)]
        public RollbackLogCollection<Capture.Import.ImportConnection> ImportConnections { get; set; }

        /// <summary>
        /// Initial and Final State of all the ImportSources included in the package.
        /// </summary>
        [DataMember(Name = "ImportSources", Order = 21, IsRequired = false)]
        public RollbackLogCollection<Capture.Import.ImportSourceLog> ImportSources { get; set; }

        /// <summary>
        /// Initial and Final State of the All FieldValidators included in the package .
        /// </summary>
        [DataMember(Name = "FieldValidators", Order = 22, IsRequired = false)]
        public RollbackLogCollection<Capture.Validation.GlobalFieldValidator> FieldValidators { get; set; }

        /// <summary>
        /// Initial and Final State of the All ControlLayouts included in the package.
        /// </summary>     
        [DataMember(Name = "ControlLayouts", Order = 23, IsRequired = false)]
        public RollbackLogCollection<Capture.CaptureControlLayout> ControlLayouts { get; set; }

        /// <summary>
        /// Initial and Final State of the All PageRenditions included in the package.
        /// </summary>      
        [DataMember(Name = "PageRenditions", Order = 24, IsRequired = false)]
        public RollbackLogCollection<Capture.PageRendition> PageRenditions { get; set; }

        /// <summary>
        /// Initial and Final State of the All ZoomSettings included in the package.
        /// </summary>
        [DataMember(Name = "ZoomSettings", Order = 25, IsRequired = false)]
        public RollbackLogCollection<Capture.DocumentTypeCustomZoom> ZoomSettings { get; set; }

        /// <summary>
        /// Initial and Final State of the All DocumentVariants included in the package.
        /// </summary>
        [DataMember(Name = "DocumentVariants", Order = 26, IsRequired = false)]
        public RollbackLogCollection<Capture.Variant.DocumentTypeVariant> DocumentVariants { get; set; }

        /// <summary>
        /// Initial and Final State of all the Queries included in the package.
        /// </summary>
        [DataMember(Name = "Queries", Order = 27, IsRequired = false)]
        public RollbackLogCollection<Query> Queries { get; set; }

        /// <summary>
        /// Initial and Final State of all the ConfigurableKeys included in the package.
        /// </summary>
        [DataMember(Name = "HotKeyMappings", Order = 28, IsRequired = false)]
        private RollbackLogCollection<Capture.ManageConfigurableKeys.HotKeyMapping> HotKeyMappings { get; set; }

        /// <summary>
        /// Note types
        /// </summary>
        [DataMember(Name = "NoteTypes", Order = 29, IsRequired = false)]
        private RollbackLogCollection<NoteType> NoteTypes { get; set; }

        /// <summary>
        /// ThreadPools
        /// </summary>
        [DataMember(Name = "ThreadPools", Order = 30, IsRequired = false)]
        private RollbackLogCollection<ThreadPool> ThreadPools { get; set; }

        /// <summary>
        /// Node Colors
        /// </summary>
        [DataMember(Name = "NodeColors", Order = 31, IsRequired = false)]
        private RollbackLogCollection<NodeColor> NodeColors { get; set; }

        /// <summary>
        /// The JobSchedules included in the package.
        /// </summary>
        [DataMember(Name = "JobSchedules", Order = 32, IsRequired = false)]
        public RollbackLogCollection<JobSchedule> JobSchedules { get; set; }

        /// <summary>
        /// StoreDotNetAssemblies
        /// </summary>
        [DataMember(Name = "StoreDotNetAssemblies", Order = 33, IsRequired = false)]
        public RollbackLogCollection<Asset> StoreDotNetAssemblies { get; set; }

        /// <summary>
        /// Web service references in the package. The internal partner pairs these SDK items with
        /// the core WebService type rather than with a core type of the same name, so looking for a
        /// core WebServiceReference finds nothing.
        /// </summary>
        [DataMember(Name = "WebServiceReferences", Order = 34, IsRequired = false)]
        public RollbackLogCollection<WebServiceReference> WebServiceReferences { get; set; }

        /// <summary>
        /// Auth Servers
        /// </summary>
        [DataMember(Name = "OAuthServers", Order = 35, IsRequired = false)]
        public RollbackLogCollection<OAuthServer.OAuthServer> OAuthServers { get; set; }

        /// <summary>
        /// Navigation Menus
        /// </summary>
        [DataMember(Name = "Navigations", Order = 36, IsRequired = false)]
        public RollbackLogCollection<NavigationMenu2> Navigations { get; set; }

        /// <summary>
        /// Themes
        /// </summary>
        [DataMember(Name = "Themes", Order = 37, IsRequired = false)]
        public RollbackLogCollection<Theme> Themes { get; set; }

        /// <summary>
        /// StyleSheets
        /// </summary>
        [DataMember(Name = "StyleSheets", Order = 38, IsRequired = false)]
        public RollbackLogCollection<Asset> StyleSheets { get; set; }

        /// <summary>
        /// Images
        /// </summary>
        [DataMember(Name = "Images", Order = 39, IsRequired = false)]
        public RollbackLogCollection<Asset> Images { get; set; }

        /// <summary>
        /// CustomPages
        /// </summary>
        [DataMember(Name = "CustomPages", Order = 40, IsRequired = false)]
        public RollbackLogCollection<Asset> CustomPages { get; set; }

        /// <summary>
        /// Sites
        /// </summary>
        [DataMember(Name = "Sites", Order = 41, IsRequired = false)]
        public RollbackLogCollection<Site> Sites { get; set; }

        /// <summary>
        /// SecurityTokens
        /// </summary>
        [DataMember(Name = "SecurityTokens", Order = 42, IsRequired = false)]
        public RollbackLogCollection<SecurityToken> SecurityTokens { get; set; }

        /// <summary>
        /// SessionVariables
        /// </summary>
        [DataMember(Name = "SessionVariables", Order = 43, IsRequired = false)]
        public RollbackLogCollection<SessionVariable> SessionVariables { get; set; }

        /// <summary>
        /// SecurityRoles
        /// </summary>
        [DataMember(Name = "SecurityRoles", Order = 44, IsRequired = false)]
        public RollbackLogCollection<SecurityRole> SecurityRoles { get; set; }

        /// <summary>
        /// DeviceLog
        /// </summary>
        [DataMember(Name = "DeviceLog", Order = 45, IsRequired = false)]
        public RollbackLogCollection<DeviceLog> DeviceLogs { get; set; }

        /// <summary>
        /// Resource Extensions
        /// </summary>
        [DataMember(Name = "ResourceExtensions", Order = 46, IsRequired = false)]
        public RollbackLogCollection<EntityDefinition> ResourceExtensions { get; set; }

        /// <summary>
        /// Personas
        /// </summary>
        [DataMember(Name = "Personas", Order = 47, IsRequired = false)]
        public RollbackLogCollection<Persona> Personas { get; set; }

        /// <summary>
        /// Work Allocation Rules
        /// </summary>
        [DataMember(Name = "WorkAllocationRules", Order = 48, IsRequired = false)]
        public RollbackLogCollection<WorkAllocationRule> WorkAllocationRules { get; set; }

        /// <summary>
        /// Categories
        /// </summary>
        [DataMember(Name = "Categories", Order = 49, IsRequired = false)]
        public RollbackLogCollection<Category> Categories { get; set; }

        /// <summary>
        /// Document Type Retention Policy
        /// </summary>
        [DataMember(Name = "DocumentTypeRetentionPolicies", Order = 50, IsRequired = false)]
        public RollbackLogCollection<DocumentTypeRetentionPolicy> DocumentTypeRetentionPolicies { get; set; }

        #endregion

        #region IExtensibleDataObject

        /// <summary>
        /// Holds elements met during deserialization that match no DataMember here, so they are
        /// written back out when the same instance is serialized again. Neither conversion reads or
        /// writes it, so anything kept here never reaches the core model.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Private Properties

        /// <summary>
        /// Internal partners follow, one per public collection. They carry no DataMember, so they
        /// never reach the wire. Each pairs an SDK item type with its core type and holds items
        /// between the feeding call and the conversion call of the same block in ConvertToCoreModel
        /// or ConvertFromCoreModel.
        /// </summary>
        private InternalRollbackLogCollection<AlertDefinition,DalsaTix.Core.Model.BusinessEvents.AlertDefinition> _Alerts { get; set; }

        private InternalRollbackLogCollection<EventDefinition, DalsaTix.Core.Model.BusinessEvents.EventDefinition> _Events { get; set; }

        /// <summary>
        /// Alerts, events and targets all pair with types from the core BusinessEvents namespace,
        /// and each has its own partner so their items never share a list.
        /// </summary>
        private InternalRollbackLogCollection<TargetDefinition, DalsaTix.Core.Model.BusinessEvents.TargetDefinition>
            _Targets { get; set; }

        /// <summary>
        /// Checklist templates and checklist items are kept in separate partners even though both
        /// come from the core Checklists namespace; the core object receives them in separate lists
        /// too.
        /// </summary>
        private InternalRollbackLogCollection<ChecklistTemplate, DalsaTix.Core.Model.Checklists.ChecklistTemplate>
            _ChecklistTemplates { get; set; }

        private InternalRollbackLogCollection<ChecklistItem, DalsaTix.Core.Model.Checklists.ChecklistItem>
            _ChecklistItems { get; set; }

        /// <summary>
        /// DocumentTemplates, MiscellaneousFiles, StoreDotNetAssemblies, StyleSheets, Images and
        /// CustomPages all pair the same Asset types. Only the property an item sits in tells these
        /// kinds apart, so moving an item from one of these properties to another changes which
        /// core list it lands in without any type error.
        /// </summary>
        private InternalRollbackLogCollection<Asset, DalsaTix.Core.Model.Assets.Asset> _DocumentTemplates { get; set; }

        private InternalRollbackLogCollection<Lookup, DalsaTix.Core.Model.Lookups.Lookup> _Lookups { get; set; }

        /// <summary>
        /// The SDK RegularExpression2 pairs with the core RegularExpression. The names differ, so a
        /// search of the core model for RegularExpression2 finds nothing.
        /// </summary>
        private InternalRollbackLogCollection<RegularExpression2, DalsaTix.Core.Model.Server.RegularExpression>
            _RegularExpressions { get; set; }

        /// <summary>
        /// Server variables pair VariableSummary on both sides, from the SDK and core Variables
        /// namespaces.
        /// </summary>
        private InternalRollbackLogCollection<VariableSummary, DalsaTix.Core.Model.Variables.VariableSummary>
            _ServerVariables { get; set; }

        /// <summary>
        /// The public side of this pair is named WorkTypes, but its items are work queue
        /// definitions on both sides.
        /// </summary>
        private InternalRollbackLogCollection<WorkQueueDefinition,
            DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinition> _WorkTypes { get; set; }

        /// <summary>
        /// The public partner of this collection is serialized under the element name TextCode, not
        /// TextCodes. A client reading or writing the data must use that singular name; renaming
        /// the property keeps it.
        /// </summary>
        private InternalRollbackLogCollection<TextCode, DalsaTix.Core.Model.Server.TextCodes.TextCode> _TextCodes
        {
            get;
            set;
        }

        private InternalRollbackLogCollection<Asset, DalsaTix.Core.Model.Assets.Asset> _MiscellaneousFiles { get; set; }

        /// <summary>
        /// Currency codes are handled before miscellaneous files in ConvertToCoreModel and after
        /// them in ConvertFromCoreModel; the blocks share no state, so either order gives the same
        /// result.
        /// </summary>
        private InternalRollbackLogCollection<CurrencyCode, DalsaTix.Core.Model.CurrencyCodes.CurrencyCode>
            _CurrencyCodes { get; set; }

        /// <summary>
        /// The SDK and core FieldFormatter share a name but live in separate Capture namespaces;
        /// only the fully qualified core name keeps the two type arguments apart.
        /// </summary>
        private InternalRollbackLogCollection<Capture.Formatting.FieldFormatter, DalsaTix.Core.Model.Capture.Formatting.FieldFormatter>
           _FieldFormatters { get; set; }

        /// <summary>
        /// The capture profile partners that follow all pair same-named SDK and core types,
        /// qualified by namespace in the same way.
        /// </summary>
        private InternalRollbackLogCollection<Capture.PdfGeneration.PdfGenerationProfile,
                DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfile> _PdfGenerationProfiles
                { get; set; }

        private InternalRollbackLogCollection<Capture.Separation.SeparationProfile,
                DalsaTix.Core.Model.Capture.Separation.SeparationProfile> _SeparationProfiles { get; set; }

        private InternalRollbackLogCollection<Capture.Scanning.ScanVrsProfile,
            DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfile> _ScanVrsProfiles { get; set; }

        /// <summary>
        /// Document conversion profiles and import connections sit in the same Capture.Import
        /// namespace on each side, but they are separate kinds with separate partners.
        /// </summary>
        private InternalRollbackLogCollection<Capture.Import.DocumentConversionProfile,
            DalsaTix.Core.Model.Capture.Import.DocumentConversionProfile> _DocumentConversionProfiles { get; set; }

        private InternalRollbackLogCollection<Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfile,
            DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfile> _BarcodePatchcodeProfiles 
            { get; set; }

        private InternalRollbackLogCollection<Capture.Import.ImportConnection, DalsaTix.Core.Model.Capture.Import.ImportConnection>
            _ImportConnections { get; set; }

        /// <summary>
        /// SDK ImportSourceLog items pair with the core ImportSource type, so the SDK side carries
        /// a log type while the core side carries the source type itself.
        /// </summary>
        private InternalRollbackLogCollection<Capture.Import.ImportSourceLog, DalsaTix.Core.Model.Capture.Import.ImportSource>
            _ImportSources { get; set; }

        /// <summary>
        /// Unlike the other partners, this one's core type is Validator, not GlobalFieldValidator.
        /// ConvertToCoreModel therefore skips this partner's own conversion and converts each
        /// validator by hand, while ConvertFromCoreModel still uses it.
        /// </summary>
        private InternalRollbackLogCollection<Capture.Validation.GlobalFieldValidator,
            DalsaTix.Core.Model.Capture.Validation.Validator> _FieldValidators
        { get; set; }

        /// <summary>
        /// Control layouts, page renditions and zoom settings pair types that sit directly in the
        /// Capture namespace on both sides.
        /// </summary>
        private InternalRollbackLogCollection<Capture.CaptureControlLayout,
            DalsaTix.Core.Model.Capture.CaptureControlLayout> _ControlLayouts { get; set; }

        private InternalRollbackLogCollection<Capture.PageRendition,
            DalsaTix.Core.Model.Capture.PageRendition> _PageRenditions { get; set; }

        private InternalRollbackLogCollection<Capture.DocumentTypeCustomZoom, DalsaTix.Core.Model.Capture.DocumentTypeCustomZoom> _ZoomSettings { get; set; }

        /// <summary>
        /// Document variants pair DocumentTypeVariant from the Capture.Variant namespaces on both
        /// sides.
        /// </summary>
        private InternalRollbackLogCollection<Capture.Variant.DocumentTypeVariant,
            DalsaTix.Core.Model.Capture.Variant.DocumentTypeVariant> _DocumentVariants { get; set; }

        private InternalRollbackLogCollection<Query, DalsaTix.Core.Model.Queries.Query> _Queries { get; set; }

        /// <summary>
        /// Job schedules are the only kind whose public summary calls them items included in the
        /// package rather than an initial and final state; the partner still handles them like the
        /// other kinds.
        /// </summary>
        private InternalRollbackLogCollection<JobSchedule, DalsaTix.Core.Model.JobSchedulers.JobSchedule> _JobSchedules
        {
            get;
            set;
        }

        /// <summary>
        /// Partner of a private DataMember. Because the public side is private too, hot key
        /// mappings reach this object only through deserialization or ConvertFromCoreModel, and
        /// leave it only through serialization or ConvertToCoreModel.
        /// </summary>
        private InternalRollbackLogCollection<Capture.ManageConfigurableKeys.HotKeyMapping, DalsaTix.Core.Model.Capture.ManageConfigurableKeys.HotKeyMapping> _HotKeyMappings
        {
            get;
            set;
        }

        /// <summary>
        /// Note types, like the thread pools and node colors below, have a private public-side
        /// collection, so the same two paths are the only ways in and out.
        /// </summary>
        private InternalRollbackLogCollection<NoteType, DalsaTix.Core.Model.Server.NoteType> _NoteTypes
        {
            get;
            set;
        }

        /// <summary>
        /// ThreadPool here names the SDK type, paired with the core Processes ThreadPool.
        /// </summary>
        private InternalRollbackLogCollection<ThreadPool, DalsaTix.Core.Model.Processes.ThreadPool> _ThreadPools
        {
            get;
            set;
        }

        private InternalRollbackLogCollection<NodeColor, DalsaTix.Core.Model.Server.NodeColor> _NodeColors
        {
            get;
            set;
        }

        /// <summary>
        /// Stored .NET assemblies are one more kind of Asset; see the DocumentTemplates partner for
        /// what that means when items are moved between kinds.
        /// </summary>
        private InternalRollbackLogCollection<Asset, DalsaTix.Core.Model.Assets.Asset> _StoreDotNetAssemblies
        {
            get;
            set;
        }

        /// <summary>
        /// The core type argument is WebService, so the core model sees these items under a
        /// different name than the SDK.
        /// </summary>
        private InternalRollbackLogCollection<WebServiceReference, DalsaTix.Core.Model.References.WebServices.WebService> _WebServiceReferences
        {
            get;
            set;
        }

        /// <summary>
        /// OAuthServer.OAuthServer names the class inside the SDK namespace of the same name; the
        /// qualification keeps the type from clashing with that namespace.
        /// </summary>
        private InternalRollbackLogCollection<OAuthServer.OAuthServer, DalsaTix.Core.Model.OAuthServer.OAuthServer> _OAuthServers { get; set; }

        /// <summary>
        /// The SDK NavigationMenu2 pairs with the core NavigationMenu, so the names differ across
        /// the two models.
        /// </summary>
        private InternalRollbackLogCollection<NavigationMenu2, DalsaTix.Core.Model.Navigation.NavigationMenu> _Navigations
        {
            get;
            set;
        }

        /// <summary>
        /// Themes and sites both pair with types from the core Forms namespace, but each has its
        /// own partner and its own core list.
        /// </summary>
        private InternalRollbackLogCollection<Theme, DalsaTix.Core.Model.Forms.Theme> _Themes { get; set; }

        private InternalRollbackLogCollection<Asset, DalsaTix.Core.Model.Assets.Asset> _StyleSheets { get; set; }

        private InternalRollbackLogCollection<Asset, DalsaTix.Core.Model.Assets.Asset> _Images { get; set; }

        private InternalRollbackLogCollection<Asset, DalsaTix.Core.Model.Assets.Asset> _CustomPages { get; set; }

        private InternalRollbackLogCollection<Site, DalsaTix.Core.Model.Forms.Site> _Sites { get; set; }

        /// <summary>
        /// Security tokens, session variables and security roles each have their own partner;
        /// ConvertFromCoreModel reads roles before session variables, the reverse of
        /// ConvertToCoreModel, which makes no difference because the blocks share nothing.
        /// </summary>
        private InternalRollbackLogCollection<SecurityToken, DalsaTix.Core.Model.Security.SecurityToken> _SecurityTokens
        {
            get;
            set;
        }

        private InternalRollbackLogCollection<SessionVariable, DalsaTix.Core.Model.Variables.SessionVariable> _SessionVariables
        {
            get;
            set;
        }

        private InternalRollbackLogCollection<SecurityRole, DalsaTix.Core.Model.Security.SecurityRole> _SecurityRoles
        {
            get;
            set;
        }

        /// <summary>
        /// The public side of this pair is serialized under the singular element name DeviceLog
        /// while the property is DeviceLogs; the wire uses the attribute's name.
        /// </summary>
        private InternalRollbackLogCollection<DeviceLog, DalsaTix.Core.Model.Devices.DeviceLog> _DeviceLogs { get; set; }

        /// <summary>
        /// SDK EntityDefinition items pair with the core SPPEntityDefinition; the public side calls
        /// them ResourceExtensions.
        /// </summary>
        private InternalRollbackLogCollection<EntityDefinition, DalsaTix.Core.Model.Entities.SPPEntityDefinition> _ResourceExtensions { get; set; }

        private InternalRollbackLogCollection<Persona, DalsaTix.Core.Model.Personas.Persona> _Personas { get; set; }

        /// <summary>
        /// The SDK WorkAllocationRule pairs with the core WorkAllocationRuleEntity, so the names
        /// differ across the two models.
        /// </summary>
        private InternalRollbackLogCollection<WorkAllocationRule, DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleEntity> _WorkAllocationRules { get; set; }

        private InternalRollbackLogCollection<Category, DalsaTix.Core.Model.Categories.Category> _Categories { get; set; }

        /// <summary>
        /// Last partner. Adding a kind takes a public DataMember with the next Order, a partner
        /// here, a line in each initializer and a block in each conversion; leaving the partner out
        /// of InitializePrivateFields leaves it null after deserialization.
        /// </summary>
        private InternalRollbackLogCollection<DocumentTypeRetentionPolicy, DalsaTix.Core.Model.RetentionPolicy.DocumentTypeRetentionPolicy> _DocumentTypeRetentionPolicies { get; set; }

        #endregion

        #region region ConvertToCoreModel


        /// <summary>
        /// The attribute only silences the class-coupling analyzer warning that fifty paired types
        /// raise. The method builds a new core object and fills it kind by kind: the public
        /// collection goes to its partner through AddToCollection, then the partner's core
        /// conversion is appended with AddRange. Each block reads and writes only its own kind, so
        /// the blocks can be reordered; they already differ from the property order in places.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
            Justification = "No need to avoid excessive class coupling")]
        public DalsaTix.Core.Model.Package.RollbackModifiedData ConvertToCoreModel()
        {
            // AddRange is called on this object's collections straight away, so they must exist
            // once the core constructor returns.
            DalsaTix.Core.Model.Package.RollbackModifiedData rollbackData = new DalsaTix.Core.Model.Package.RollbackModifiedData();

            // The partner is fed before it is converted. Swapping the two lines of a block would
            // convert the partner as it stood before the public collection was passed in.
            _Alerts.AddToCollection(Alerts);
            rollbackData.Alerts.AddRange(_Alerts.ConvertToCoreModel());

            _Events.AddToCollection(Events);
            rollbackData.Events.AddRange(_Events.ConvertToCoreModel());

            _Targets.AddToCollection(Targets);
            rollbackData.Targets.AddRange(_Targets.ConvertToCoreModel());

            _ChecklistTemplates.AddToCollection(ChecklistTemplates);
            rollbackData.ChecklistTemplates.AddRange(_ChecklistTemplates.ConvertToCoreModel());

            _ChecklistItems.AddToCollection(ChecklistItems);
            rollbackData.ChecklistItems.AddRange(_ChecklistItems.ConvertToCoreModel());

            // The same Asset pairing serves document templates, miscellaneous files, stored
            // assemblies, style sheets, images and custom pages; each goes to its own core list
            // only because of the block it is in.
            _DocumentTemplates.AddToCollection(DocumentTemplates);
            rollbackData.DocumentTemplates.AddRange(_DocumentTemplates.ConvertToCoreModel());

            _Lookups.AddToCollection(Lookups);
            rollbackData.Lookups.AddRange(_Lookups.ConvertToCoreModel());

            _RegularExpressions.AddToCollection(RegularExpressions);
            rollbackData.RegularExpressions.AddRange(_RegularExpressions.ConvertToCoreModel());

            _ServerVariables.AddToCollection(ServerVariables);
            rollbackData.ServerVariables.AddRange(_ServerVariables.ConvertToCoreModel());

            _WorkTypes.AddToCollection(WorkTypes);
            rollbackData.WorkTypes.AddRange(_WorkTypes.ConvertToCoreModel());

            _TextCodes.AddToCollection(TextCodes);
            rollbackData.TextCodes.AddRange(_TextCodes.ConvertToCoreModel());

            // Currency codes come before miscellaneous files here, the reverse of the property
            // order; nothing depends on it because the two blocks share no state.
            _CurrencyCodes.AddToCollection(CurrencyCodes);
            rollbackData.CurrencyCodes.AddRange(_CurrencyCodes.ConvertToCoreModel());

            _MiscellaneousFiles.AddToCollection(MiscellaneousFiles);
            rollbackData.MiscellaneousFiles.AddRange(_MiscellaneousFiles.ConvertToCoreModel());

            _FieldFormatters.AddToCollection(FieldFormatters);
            rollbackData.FieldFormatters.AddRange(_FieldFormatters.ConvertToCoreModel());

            _PdfGenerationProfiles.AddToCollection(PdfGenerationProfiles);
            rollbackData.PdfGenerationProfiles.AddRange(_PdfGenerationProfiles.ConvertToCoreModel());

            _SeparationProfiles.AddToCollection(SeparationProfiles);
            rollbackData.SeparationProfiles.AddRange(_SeparationProfiles.ConvertToCoreModel());

            _ScanVrsProfiles.AddToCollection(ScanVrsProfiles);
            rollbackData.ScanVrsProfiles.AddRange(_ScanVrsProfiles.ConvertToCoreModel());

            _DocumentConversionProfiles.AddToCollection(DocumentConversionProfiles);
            rollbackData.DocumentConversionProfiles.AddRange(_DocumentConversionProfiles.ConvertToCoreModel());

            _BarcodePatchcodeProfiles.AddToCollection(BarcodePatchcodeProfiles);
            rollbackData.BarcodePatchcodeProfiles.AddRange(_BarcodePatchcodeProfiles.ConvertToCoreModel());

            _ImportConnections.AddToCollection(ImportConnections);
            rollbackData.ImportConnections.AddRange(_ImportConnections.ConvertToCoreModel());

            _ImportSources.AddToCollection(ImportSources);
            rollbackData.ImportSources.AddRange(_ImportSources.ConvertToCoreModel());

            // Validators are fed to the partner like the other kinds, but are then converted one
            // by one rather than through the partner's own ConvertToCoreModel, because the
            // partner's core type is Validator while the items added below are core
            // GlobalFieldValidator objects.
            _FieldValidators.AddToCollection(FieldValidators);
            // The explicit loop variable type casts each item the partner yields to the SDK
            // GlobalFieldValidator; an item of any other type throws InvalidCastException here.
            foreach (Capture.Validation.GlobalFieldValidator x in _FieldValidators)
            {
                // Each SDK validator converts itself, and the result is cast to the core
                // GlobalFieldValidator before Add. A result of another type throws
                // InvalidCastException rather than being skipped. With two validators in
                // FieldValidators, the loop runs twice and makes two Add calls.
                rollbackData.FieldValidators.Add((DalsaTix.Core.Model.Capture.Validation.GlobalFieldValidator)x.ConvertToCoreModel());
            }

            // From here the blocks go back to the usual feed-then-append form.
            _ControlLayouts.AddToCollection(ControlLayouts);
            rollbackData.ControlLayouts.AddRange(_ControlLayouts.ConvertToCoreModel());

            _PageRenditions.AddToCollection(PageRenditions);
            rollbackData.PageRenditions.AddRange(_PageRenditions.ConvertToCoreModel());

            _ZoomSettings.AddToCollection(ZoomSettings);
            rollbackData.ZoomSettings.AddRange(_ZoomSettings.ConvertToCoreModel());

            _DocumentVariants.AddToCollection(DocumentVariants);
            rollbackData.DocumentVariants.AddRange(_DocumentVariants.ConvertToCoreModel());

            // Device logs come straight after document variants here, not in the property order;
            // the position has no effect on the result.
            _DeviceLogs.AddToCollection(DeviceLogs);
            rollbackData.DeviceLogs.AddRange(_DeviceLogs.ConvertToCoreModel());

            _Queries.AddToCollection(Queries);
            rollbackData.Queries.AddRange(_Queries.ConvertToCoreModel());

            _JobSchedules.AddToCollection(JobSchedules);
            rollbackData.JobSchedules.AddRange(_JobSchedules.ConvertToCoreModel());

            // HotKeyMappings is private, so apart from serialization this block is the only way
            // its contents leave the SDK object.
            _HotKeyMappings.AddToCollection(HotKeyMappings);
            rollbackData.HotKeyMappings.AddRange(_HotKeyMappings.ConvertToCoreModel());

            _NoteTypes.AddToCollection(NoteTypes);
            rollbackData.NoteTypes.AddRange(_NoteTypes.ConvertToCoreModel());

            _ThreadPools.AddToCollection(ThreadPools);
            rollbackData.ThreadPools.AddRange(_ThreadPools.ConvertToCoreModel());

            _NodeColors.AddToCollection(NodeColors);
            rollbackData.NodeColors.AddRange(_NodeColors.ConvertToCoreModel());

            // Categories and retention policies are handled before the web-facing kinds here,
            // although they come last in the property order.
            _Categories.AddToCollection(Categories);
            rollbackData.Categories.AddRange(_Categories.ConvertToCoreModel());

            _DocumentTypeRetentionPolicies.AddToCollection(DocumentTypeRetentionPolicies);
            rollbackData.DocumentTypeRetentionPolicies.AddRange(_DocumentTypeRetentionPolicies.ConvertToCoreModel());

            _StoreDotNetAssemblies.AddToCollection(StoreDotNetAssemblies);
            rollbackData.StoreDotNetAssemblies.AddRange(_StoreDotNetAssemblies.ConvertToCoreModel());

            _WebServiceReferences.AddToCollection(WebServiceReferences);
            rollbackData.WebServiceReferences.AddRange(_WebServiceReferences.ConvertToCoreModel());

            _OAuthServers.AddToCollection(OAuthServers);
            rollbackData.OAuthServers.AddRange(_OAuthServers.ConvertToCoreModel());

            _Navigations.AddToCollection(Navigations);
            rollbackData.Navigations.AddRange(_Navigations.ConvertToCoreModel());

            _Themes.AddToCollection(Themes);
            rollbackData.Themes.AddRange(_Themes.ConvertToCoreModel());

            _StyleSheets.AddToCollection(StyleSheets);
            rollbackData.StyleSheets.AddRange(_StyleSheets.ConvertToCoreModel());

            _Images.AddToCollection(Images);
            rollbackData.Images.AddRange(_Images.ConvertToCoreModel());

            _Sites.AddToCollection(Sites);
            rollbackData.Sites.AddRange(_Sites.ConvertToCoreModel());

            // Custom pages come after sites here, the reverse of the property order; the blocks
            // share no state.
            _CustomPages.AddToCollection(CustomPages);
            rollbackData.CustomPages.AddRange(_CustomPages.ConvertToCoreModel());

            _SecurityTokens.AddToCollection(SecurityTokens);
            rollbackData.SecurityTokens.AddRange(_SecurityTokens.ConvertToCoreModel());

            _SessionVariables.AddToCollection(SessionVariables);
            rollbackData.SessionVariables.AddRange(_SessionVariables.ConvertToCoreModel());

            _SecurityRoles.AddToCollection(SecurityRoles);
            rollbackData.SecurityRoles.AddRange(_SecurityRoles.ConvertToCoreModel());

            _ResourceExtensions.AddToCollection(ResourceExtensions);
            rollbackData.ResourceExtensions.AddRange(_ResourceExtensions.ConvertToCoreModel());

            _Personas.AddToCollection(Personas);
            rollbackData.Personas.AddRange(_Personas.ConvertToCoreModel());

            _WorkAllocationRules.AddToCollection(WorkAllocationRules);
            rollbackData.WorkAllocationRules.AddRange(_WorkAllocationRules.ConvertToCoreModel());

            // A new core object is returned on each call; this instance keeps its own public
            // collections and partners, with whatever the partners were given.
            return rollbackData;
        }

        #endregion

        #region region ConvertFromCoreModel


        /// <summary>
        /// The attribute only silences the class-coupling analyzer warning. The method rebuilds the
        /// SDK side from a core object: each partner takes in the core list, then the public
        /// property is replaced by the SDK collection the partner returns. Public collections are
        /// reassigned rather than cleared and refilled, so a reference a caller held to an old
        /// collection no longer reflects this object afterwards.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
            Justification = "No need to avoid excessive class coupling")]
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Package.RollbackModifiedData coreModelObject)
        {
            // The argument is checked here, before any partner or property is touched.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // In each block the partner reads the core list first; calling ConvertToSdkCollection
            // before that would return what the partner held before this core list was passed in.
            _Alerts.ConvertFromCoreModel(coreModelObject.Alerts);
            Alerts = _Alerts.ConvertToSdkCollection();

            _Events.ConvertFromCoreModel(coreModelObject.Events);
            Events = _Events.ConvertToSdkCollection();

            _Targets.ConvertFromCoreModel(coreModelObject.Targets);
            Targets = _Targets.ConvertToSdkCollection();

            _ChecklistTemplates.ConvertFromCoreModel(coreModelObject.ChecklistTemplates);
            ChecklistTemplates = _ChecklistTemplates.ConvertToSdkCollection();

            _ChecklistItems.ConvertFromCoreModel(coreModelObject.ChecklistItems);
            ChecklistItems = _ChecklistItems.ConvertToSdkCollection();

            // Asset kinds are read from their own core lists, so each lands back in the public
            // property it came from.
            _DocumentTemplates.ConvertFromCoreModel(coreModelObject.DocumentTemplates);
            DocumentTemplates = _DocumentTemplates.ConvertToSdkCollection();

            _Lookups.ConvertFromCoreModel(coreModelObject.Lookups);
            Lookups = _Lookups.ConvertToSdkCollection();

            _RegularExpressions.ConvertFromCoreModel(coreModelObject.RegularExpressions);
            RegularExpressions = _RegularExpressions.ConvertToSdkCollection();

            _ServerVariables.ConvertFromCoreModel(coreModelObject.ServerVariables);
            ServerVariables = _ServerVariables.ConvertToSdkCollection();

            _WorkTypes.ConvertFromCoreModel(coreModelObject.WorkTypes);
            WorkTypes = _WorkTypes.ConvertToSdkCollection();

            // The result is stored in TextCodes, which the wire carries under the name TextCode.
            _TextCodes.ConvertFromCoreModel(coreModelObject.TextCodes);
            TextCodes = _TextCodes.ConvertToSdkCollection();

            _MiscellaneousFiles.ConvertFromCoreModel(coreModelObject.MiscellaneousFiles);
            MiscellaneousFiles = _MiscellaneousFiles.ConvertToSdkCollection();

            _CurrencyCodes.ConvertFromCoreModel(coreModelObject.CurrencyCodes);
            CurrencyCodes = _CurrencyCodes.ConvertToSdkCollection();

            _FieldFormatters.ConvertFromCoreModel(coreModelObject.FieldFormatters);
            FieldFormatters = _FieldFormatters.ConvertToSdkCollection();

            _PdfGenerationProfiles.ConvertFromCoreModel(coreModelObject.PdfGenerationProfiles);
            PdfGenerationProfiles = _PdfGenerationProfiles.ConvertToSdkCollection();

            _SeparationProfiles.ConvertFromCoreModel(coreModelObject.SeparationProfiles);
            SeparationProfiles = _SeparationProfiles.ConvertToSdkCollection();

            _ScanVrsProfiles.ConvertFromCoreModel(coreModelObject.ScanVrsProfiles);
            ScanVrsProfiles = _ScanVrsProfiles.ConvertToSdkCollection();

            _DocumentConversionProfiles.ConvertFromCoreModel(coreModelObject.DocumentConversionProfiles);
            DocumentConversionProfiles = _DocumentConversionProfiles.ConvertToSdkCollection();

            _BarcodePatchcodeProfiles.ConvertFromCoreModel(coreModelObject.BarcodePatchcodeProfiles);
            BarcodePatchcodeProfiles = _BarcodePatchcodeProfiles.ConvertToSdkCollection();

            _ImportConnections.ConvertFromCoreModel(coreModelObject.ImportConnections);
            ImportConnections = _ImportConnections.ConvertToSdkCollection();

            _ImportSources.ConvertFromCoreModel(coreModelObject.ImportSources);
            ImportSources = _ImportSources.ConvertToSdkCollection();

            // Here validators go through the partner like every other kind, using its Validator
            // pairing; only the opposite direction converts them one by one.
            _FieldValidators.ConvertFromCoreModel(coreModelObject.FieldValidators);
            FieldValidators = _FieldValidators.ConvertToSdkCollection();

            _ControlLayouts.ConvertFromCoreModel(coreModelObject.ControlLayouts);
            ControlLayouts = _ControlLayouts.ConvertToSdkCollection();

            _PageRenditions.ConvertFromCoreModel(coreModelObject.PageRenditions);
            PageRenditions = _PageRenditions.ConvertToSdkCollection();

            _ZoomSettings.ConvertFromCoreModel(coreModelObject.ZoomSettings);
            ZoomSettings = _ZoomSettings.ConvertToSdkCollection();

            _DocumentVariants.ConvertFromCoreModel(coreModelObject.DocumentVariants);
            DocumentVariants = _DocumentVariants.ConvertToSdkCollection();

            _Queries.ConvertFromCoreModel(coreModelObject.Queries);
            Queries = _Queries.ConvertToSdkCollection();

            _JobSchedules.ConvertFromCoreModel(coreModelObject.JobSchedules);
            JobSchedules = _JobSchedules.ConvertToSdkCollection();

            // This and the blocks for note types, thread pools and node colors assign private
            // DataMember properties; this method is the only public one that sets them.
            _HotKeyMappings.ConvertFromCoreModel(coreModelObject.HotKeyMappings);
            HotKeyMappings = _HotKeyMappings.ConvertToSdkCollection();

            _NoteTypes.ConvertFromCoreModel(coreModelObject.NoteTypes);
            NoteTypes = _NoteTypes.ConvertToSdkCollection();

            _ThreadPools.ConvertFromCoreModel(coreModelObject.ThreadPools);
            ThreadPools = _ThreadPools.ConvertToSdkCollection();

            _NodeColors.ConvertFromCoreModel(coreModelObject.NodeColors);
            NodeColors = _NodeColors.ConvertToSdkCollection();

            // Device logs are read after node colors here, a different place than in
            // ConvertToCoreModel; the position has no effect.
            _DeviceLogs.ConvertFromCoreModel(coreModelObject.DeviceLogs);
            DeviceLogs = _DeviceLogs.ConvertToSdkCollection();

            _Categories.ConvertFromCoreModel(coreModelObject.Categories);
            Categories = _Categories.ConvertToSdkCollection();

            _DocumentTypeRetentionPolicies.ConvertFromCoreModel(coreModelObject.DocumentTypeRetentionPolicies);
            DocumentTypeRetentionPolicies = _DocumentTypeRetentionPolicies.ConvertToSdkCollection();

            _StoreDotNetAssemblies.ConvertFromCoreModel(coreModelObject.StoreDotNetAssemblies);
            StoreDotNetAssemblies = _StoreDotNetAssemblies.ConvertToSdkCollection();

            _WebServiceReferences.ConvertFromCoreModel(coreModelObject.WebServiceReferences);
            WebServiceReferences = _WebServiceReferences.ConvertToSdkCollection();

            _OAuthServers.ConvertFromCoreModel(coreModelObject.OAuthServers);
            OAuthServers = _OAuthServers.ConvertToSdkCollection();

            _Navigations.ConvertFromCoreModel(coreModelObject.Navigations);
            Navigations = _Navigations.ConvertToSdkCollection();

            _Themes.ConvertFromCoreModel(coreModelObject.Themes);
            Themes = _Themes.ConvertToSdkCollection();

            _StyleSheets.ConvertFromCoreModel(coreModelObject.StyleSheets);
            StyleSheets = _StyleSheets.ConvertToSdkCollection();

            _Images.ConvertFromCoreModel(coreModelObject.Images);
            Images = _Images.ConvertToSdkCollection();

            _Sites.ConvertFromCoreModel(coreModelObject.Sites);
            Sites = _Sites.ConvertToSdkCollection();

            _CustomPages.ConvertFromCoreModel(coreModelObject.CustomPages);
            CustomPages = _CustomPages.ConvertToSdkCollection();

            _SecurityTokens.ConvertFromCoreModel(coreModelObject.SecurityTokens);
            SecurityTokens = _SecurityTokens.ConvertToSdkCollection();

            // Security roles are read before session variables here, the reverse of
            // ConvertToCoreModel; the blocks are independent, so either order gives the same
            // object.
            _SecurityRoles.ConvertFromCoreModel(coreModelObject.SecurityRoles);
            SecurityRoles = _SecurityRoles.ConvertToSdkCollection();

            _SessionVariables.ConvertFromCoreModel(coreModelObject.SessionVariables);
            SessionVariables = _SessionVariables.ConvertToSdkCollection();

            _ResourceExtensions.ConvertFromCoreModel(coreModelObject.ResourceExtensions);
            ResourceExtensions = _ResourceExtensions.ConvertToSdkCollection();

            _Personas.ConvertFromCoreModel(coreModelObject.Personas);
            Personas = _Personas.ConvertToSdkCollection();

            _WorkAllocationRules.ConvertFromCoreModel(coreModelObject.WorkAllocationRules);
            // Last block; after it every public property refers to a collection the matching
            // partner produced in this call.
            WorkAllocationRules = _WorkAllocationRules.ConvertToSdkCollection();
        }
        #endregion

        #region Initializer

        /// <summary>
        /// Creates one empty partner per kind. The constructor and OnDeserializing both call it, so
        /// it must list every partner: one left out stays null and the conversion block that
        /// reaches it throws NullReferenceException.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
            Justification = "This is required as agreed with Arch team")]
        private void InitializePrivateFields()
        {
            // Each line replaces any partner already present, so a second call drops whatever the
            // partners held.
            _Alerts = new InternalRollbackLogCollection<AlertDefinition, DalsaTix.Core.Model.BusinessEvents.AlertDefinition>();
            _Events = new InternalRollbackLogCollection<EventDefinition, DalsaTix.Core.Model.BusinessEvents.EventDefinition>();
            _Targets = new InternalRollbackLogCollection<TargetDefinition, DalsaTix.Core.Model.BusinessEvents.TargetDefinition>();
            _ChecklistTemplates = new InternalRollbackLogCollection<ChecklistTemplate, DalsaTix.Core.Model.Checklists.ChecklistTemplate>();
            _ChecklistItems = new InternalRollbackLogCollection<ChecklistItem, DalsaTix.Core.Model.Checklists.ChecklistItem>();
            // The Asset partners for different kinds are separate instances; sharing one between
            // kinds would mix their items in a single list.
            _DocumentTemplates = new InternalRollbackLogCollection<Asset, DalsaTix.Core.Model.Assets.Asset>();
            _Lookups = new InternalRollbackLogCollection<Lookup, DalsaTix.Core.Model.Lookups.Lookup>();
            _RegularExpressions = new InternalRollbackLogCollection<RegularExpression2, DalsaTix.Core.Model.Server.RegularExpression>();
            _ServerVariables = new InternalRollbackLogCollection<VariableSummary, DalsaTix.Core.Model.Variables.VariableSummary>();
            _WorkTypes = new InternalRollbackLogCollection<WorkQueueDefinition, DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinition>();
            _TextCodes = new InternalRollbackLogCollection<TextCode, DalsaTix.Core.Model.Server.TextCodes.TextCode>();
            _MiscellaneousFiles = new InternalRollbackLogCollection<Asset, DalsaTix.Core.Model.Assets.Asset>();
            _CurrencyCodes = new InternalRollbackLogCollection<CurrencyCode, DalsaTix.Core.Model.CurrencyCodes.CurrencyCode>();
            _FieldFormatters = new InternalRollbackLogCollection<Capture.Formatting.FieldFormatter, DalsaTix.Core.Model.Capture.Formatting.FieldFormatter>();
            _PdfGenerationProfiles = new InternalRollbackLogCollection<Capture.PdfGeneration.PdfGenerationProfile, DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfile>();
            _SeparationProfiles = new InternalRollbackLogCollection<Capture.Separation.SeparationProfile, DalsaTix.Core.Model.Capture.Separation.SeparationProfile>();
            _ScanVrsProfiles = new InternalRollbackLogCollection<Capture.Scanning.ScanVrsProfile, DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfile>();
            _DocumentConversionProfiles = new InternalRollbackLogCollection<Capture.Import.DocumentConversionProfile, DalsaTix.Core.Model.Capture.Import.DocumentConversionProfile>();
            _BarcodePatchcodeProfiles = new InternalRollbackLogCollection<Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfile, DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfile>();
            _ImportConnections = new InternalRollbackLogCollection<Capture.Import.ImportConnection, DalsaTix.Core.Model.Capture.Import.ImportConnection>();
            _ImportSources = new InternalRollbackLogCollection<Capture.Import.ImportSourceLog, DalsaTix.Core.Model.Capture.Import.ImportSource>();
            // The Validator type argument here has to match the declaration of _FieldValidators,
            // or the assignment will not compile.
            _FieldValidators = new InternalRollbackLogCollection<Capture.Validation.GlobalFieldValidator, DalsaTix.Core.Model.Capture.Validation.Validator>();
            _ControlLayouts = new InternalRollbackLogCollection<Capture.CaptureControlLayout, DalsaTix.Core.Model.Capture.CaptureControlLayout>();
            _PageRenditions = new InternalRollbackLogCollection<Capture.PageRendition, DalsaTix.Core.Model.Capture.PageRendition>();
            _ZoomSettings = new InternalRollbackLogCollection<Capture.DocumentTypeCustomZoom, DalsaTix.Core.Model.Capture.DocumentTypeCustomZoom>();
            _DocumentVariants = new InternalRollbackLogCollection<Capture.Variant.DocumentTypeVariant, DalsaTix.Core.Model.Capture.Variant.DocumentTypeVariant>();
            _Queries = new InternalRollbackLogCollection<Query, DalsaTix.Core.Model.Queries.Query>();
            _JobSchedules = new InternalRollbackLogCollection<JobSchedule, DalsaTix.Core.Model.JobSchedulers.JobSchedule>();
            _HotKeyMappings = new InternalRollbackLogCollection<Capture.ManageConfigurableKeys.HotKeyMapping, DalsaTix.Core.Model.Capture.ManageConfigurableKeys.HotKeyMapping>();
            _NoteTypes = new InternalRollbackLogCollection<NoteType, DalsaTix.Core.Model.Server.NoteType>();
            _ThreadPools = new InternalRollbackLogCollection<ThreadPool, DalsaTix.Core.Model.Processes.ThreadPool>();
            _NodeColors = new InternalRollbackLogCollection<NodeColor, DalsaTix.Core.Model.Server.NodeColor>();
            _DeviceLogs = new InternalRollbackLogCollection<DeviceLog, DalsaTix.Core.Model.Devices.DeviceLog>();
            _Categories = new InternalRollbackLogCollection<Category, DalsaTix.Core.Model.Categories.Category>();
            _DocumentTypeRetentionPolicies = new InternalRollbackLogCollection<DocumentTypeRetentionPolicy, DalsaTix.Core.Model.RetentionPolicy.DocumentTypeRetentionPolicy>();
            _StoreDotNetAssemblies = new InternalRollbackLogCollection<Asset, DalsaTix.Core.Model.Assets.Asset>();
            _WebServiceReferences = new InternalRollbackLogCollection<WebServiceReference, DalsaTix.Core.Model.References.WebServices.WebService>();
            // The qualified OAuthServer.OAuthServer type again names the class, not its namespace.
            _OAuthServers = new InternalRollbackLogCollection<OAuthServer.OAuthServer, DalsaTix.Core.Model.OAuthServer.OAuthServer>();
            _Navigations = new InternalRollbackLogCollection<NavigationMenu2, DalsaTix.Core.Model.Navigation.NavigationMenu>();
            _Themes = new InternalRollbackLogCollection<Theme, DalsaTix.Core.Model.Forms.Theme>();
            _StyleSheets = new InternalRollbackLogCollection<Asset, DalsaTix.Core.Model.Assets.Asset>();
            _Images = new InternalRollbackLogCollection<Asset, DalsaTix.Core.Model.Assets.Asset>();
            _Sites = new InternalRollbackLogCollection<Site, DalsaTix.Core.Model.Forms.Site>();
            _CustomPages = new InternalRollbackLogCollection<Asset, DalsaTix.Core.Model.Assets.Asset>();
            _SecurityRoles = new InternalRollbackLogCollection<SecurityRole, DalsaTix.Core.Model.Security.SecurityRole>();
            _SecurityTokens = new InternalRollbackLogCollection<SecurityToken, DalsaTix.Core.Model.Security.SecurityToken>();
            _SessionVariables = new InternalRollbackLogCollection<SessionVariable, DalsaTix.Core.Model.Variables.SessionVariable>();
            _ResourceExtensions = new InternalRollbackLogCollection<EntityDefinition, DalsaTix.Core.Model.Entities.SPPEntityDefinition>();
            _Personas = new InternalRollbackLogCollection<Persona, DalsaTix.Core.Model.Personas.Persona>();
            // Last partner; any new kind needs its line here as well as in InitializePublicFields.
            _WorkAllocationRules = new InternalRollbackLogCollection<WorkAllocationRule, DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleEntity>();
        }

        /// <summary>
        /// Only the constructor calls this, so the public collections are not created again on
        /// deserialization; they take whatever the data stream holds.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
            Justification = "This is required as agreed with Arch team")]
        private void InitializePublicFields()
        {
            // Each assignment is a new empty collection. It runs before any outside code sees the
            // instance, so no caller can already hold a reference that would be cut off.
            Alerts = new RollbackLogCollection<AlertDefinition>();
            Events = new RollbackLogCollection<EventDefinition>();
            Targets = new RollbackLogCollection<TargetDefinition>();
            ChecklistTemplates = new RollbackLogCollection<ChecklistTemplate>();
            ChecklistItems = new RollbackLogCollection<ChecklistItem>();
            DocumentTemplates = new RollbackLogCollection<Asset>();
            Lookups = new RollbackLogCollection<Lookup>();
            RegularExpressions = new RollbackLogCollection<RegularExpression2>();
            ServerVariables = new RollbackLogCollection<VariableSummary>();
            WorkTypes = new RollbackLogCollection<WorkQueueDefinition>();
            TextCodes = new RollbackLogCollection<TextCode>();
            MiscellaneousFiles = new RollbackLogCollection<Asset>();
            CurrencyCodes = new RollbackLogCollection<CurrencyCode>();
            FieldFormatters = new RollbackLogCollection<Capture.Formatting.FieldFormatter>();
            PdfGenerationProfiles = new RollbackLogCollection<Capture.PdfGeneration.PdfGenerationProfile>();
            SeparationProfiles = new RollbackLogCollection<Capture.Separation.SeparationProfile>();
            ScanVrsProfiles = new RollbackLogCollection<Capture.Scanning.ScanVrsProfile>();
            DocumentConversionProfiles = new RollbackLogCollection<Capture.Import.DocumentConversionProfile>();
            BarcodePatchcodeProfiles = new RollbackLogCollection<Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfile>();
            ImportConnections = new RollbackLogCollection<Capture.Import.ImportConnection>();
            // The SDK item type here is ImportSourceLog, matching the public property's
            // declaration.
            ImportSources = new RollbackLogCollection<Capture.Import.ImportSourceLog>();
            FieldValidators = new RollbackLogCollection<Capture.Validation.GlobalFieldValidator>();
            ControlLayouts = new RollbackLogCollection<Capture.CaptureControlLayout>();
            PageRenditions = new RollbackLogCollection<Capture.PageRendition>();
            ZoomSettings = new RollbackLogCollection<Capture.DocumentTypeCustomZoom>();
            DocumentVariants = new RollbackLogCollection<Capture.Variant.DocumentTypeVariant>();
            DeviceLogs = new RollbackLogCollection<DeviceLog>();
            Queries = new RollbackLogCollection<Query>();
            JobSchedules = new RollbackLogCollection<JobSchedule>();
            // The private serialized collections for hot key mappings, note types, thread pools
            // and node colors get empty collections here too, since callers cannot set them.
            HotKeyMappings = new RollbackLogCollection<Capture.ManageConfigurableKeys.HotKeyMapping>();
            NoteTypes = new RollbackLogCollection<NoteType>();
            ThreadPools = new RollbackLogCollection<ThreadPool>();
            NodeColors = new RollbackLogCollection<NodeColor>();
            Categories = new RollbackLogCollection<Category>();
            DocumentTypeRetentionPolicies = new RollbackLogCollection<DocumentTypeRetentionPolicy>();
            StoreDotNetAssemblies = new RollbackLogCollection<Asset>();
            WebServiceReferences = new RollbackLogCollection<WebServiceReference>();
            OAuthServers = new RollbackLogCollection<OAuthServer.OAuthServer>();
            Navigations = new RollbackLogCollection<NavigationMenu2>();
            Themes = new RollbackLogCollection<Theme>();
            StyleSheets = new RollbackLogCollection<Asset>();
            Images = new RollbackLogCollection<Asset>();
            Sites = new RollbackLogCollection<Site>();
            CustomPages = new RollbackLogCollection<Asset>();
            SecurityTokens = new RollbackLogCollection<SecurityToken>();
            SecurityRoles = new RollbackLogCollection<SecurityRole>();
            SessionVariables = new RollbackLogCollection<SessionVariable>();
            ResourceExtensions = new RollbackLogCollection<EntityDefinition>();
            Personas = new RollbackLogCollection<Persona>();
            // Last public collection; a kind added to the class needs its line here so a new
            // instance starts with an empty collection for it.
            WorkAllocationRules = new RollbackLogCollection<WorkAllocationRule>();
        }

        /// <summary>
        /// Runs before the serializer reads any member. DataContract deserialization does not call
        /// the constructor, so without this callback the partners would stay null and both
        /// conversions would fail at their first block.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Only the private half is rebuilt. The public collections come from the stream, and
            // one whose element is absent keeps its default null, since every DataMember here has
            // IsRequired set to false.
            InitializePrivateFields();
        }

        #endregion
    }
}
