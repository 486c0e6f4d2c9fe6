/*
 * Collects, for each kind of configuration item, the copies an import logged before changing them,
 * so that a rollback can put them back. Callers log items through the AddUnique methods. Each of
 * these passes its collection and a key selector to one generic helper, which skips nulls and any
 * item whose key is already logged, so the first copy per key is kept. Initialize creates the
 * collections and runs both in the constructor and before deserialization. HasCaptureProfileItems
 * and ConvertToPageRenditionCollection read the logged state back out.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Package
{
    /// <summary>
    /// The items that an import changed, as they were before the import, so that a rollback can
    /// restore them. Every collection is created by the constructor.
    /// </summary>
    [DataContract]
    public class RollbackModifiedData
    {
        /// <summary>
        /// The collections must exist before any AddUnique call, because the helper calls Exists
        /// and Add on them without a null check. Assigning null to a property through its public
        /// setter would make the matching AddUnique method throw.
        /// </summary>
        public RollbackModifiedData()
        {
            Initialize();
        }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.BusinessEvents.AlertDefinition> Alerts { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.BusinessEvents.EventDefinition> Events { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.BusinessEvents.TargetDefinition> Targets { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Checklists.ChecklistTemplate> ChecklistTemplates { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Checklists.ChecklistItem> ChecklistItems { get; set; }

        /// <summary>
        /// DocumentTemplates is one of six Asset collections, along with MiscellaneousFiles,
        /// StoreDotNetAssemblies, StyleSheets, Images and CustomPages. Duplicates are checked only
        /// within one collection, so the same asset id can be logged in several of them.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Assets.Asset> DocumentTemplates { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Lookups.Lookup> Lookups { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Server.RegularExpression> RegularExpressions { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Variables.VariableSummary> ServerVariables { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinition> WorkTypes { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Server.TextCodes.TextCode> TextCodes { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Assets.Asset> MiscellaneousFiles { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.CurrencyCodes.CurrencyCode> CurrencyCodes { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Capture.Formatting.FieldFormatter> FieldFormatters { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfile> PdfGenerationProfiles { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Capture.Separation.SeparationProfile> SeparationProfiles { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfile> ScanVrsProfiles { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Capture.Import.DocumentConversionProfile> DocumentConversionProfiles { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfile> BarcodePatchcodeProfiles { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Capture.Import.ImportConnection> ImportConnections { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Capture.Import.ImportSource> ImportSources { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Capture.Validation.Validator> FieldValidators { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Capture.CaptureControlLayout> ControlLayouts { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Capture.PageRendition> PageRenditions { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Capture.DocumentTypeCustomZoom> ZoomSettings { get; set; }

        /// <summary>
        /// No AddUnique method in this class fills DocumentVariants, so nothing here filters
        /// duplicates in it.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Capture.Variant.DocumentTypeVariant> DocumentVariants { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Queries.Query> Queries { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.JobSchedulers.JobSchedule> JobSchedules { get; set; }

        /// <summary>
        /// HotKeyMappings has no AddUnique method in this class, so entries are not deduplicated
        /// here.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Capture.ManageConfigurableKeys.HotKeyMapping> HotKeyMappings { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Server.NoteType> NoteTypes { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Processes.ThreadPool> ThreadPools { get; set; }

        /// <summary>
        /// NodeColors has no AddUnique method in this class, so entries are not deduplicated here.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Server.NodeColor> NodeColors { get; set; }

        /// <summary>
        /// DeviceLogs has no AddUnique method in this class, so entries are not deduplicated here.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Devices.DeviceLog> DeviceLogs { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Categories.Category> Categories { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.RetentionPolicy.DocumentTypeRetentionPolicy> DocumentTypeRetentionPolicies { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Assets.Asset> StoreDotNetAssemblies { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.References.WebServices.WebService> WebServiceReferences { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.OAuthServer.OAuthServer> OAuthServers { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Navigation.NavigationMenu> Navigations { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Forms.Theme> Themes { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Assets.Asset> StyleSheets { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Assets.Asset> Images { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Forms.Site> Sites { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Assets.Asset> CustomPages { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Security.SecurityRole> SecurityRoles { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Security.SecurityToken> SecurityTokens { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Variables.SessionVariable> SessionVariables { get; set; }

        /// <summary>
        /// ResourceExtensions holds SPPEntityDefinition items and has no AddUnique method in this
        /// class, so nothing here deduplicates them.
        /// </summary>
        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Entities.SPPEntityDefinition> ResourceExtensions { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.Personas.Persona> Personas { get; set; }

        [DataMember]
        public RollbackLogCollection<DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleEntity> WorkAllocationRules { get; set; }

        /// <summary>
        /// Logs an item as it was before the import; the first item logged for a key wins and a
        /// null item is ignored.
        /// </summary>
        private static void AddUnique<T>(RollbackLogCollection<T> items, T item, System.Func<T, object> key)
            where T : class
        {
            // Exists calls key on every logged item and compares the result with the static
            // object.Equals. Value-type ids therefore compare by value after boxing, and two null
            // keys count as equal. Each call scans the whole collection, and the selector throws
            // if the chain it reads is null, for example an item whose Identity is null. Example:
            // logging alert id 7, then a changed copy with id 7, leaves only the first copy in
            // Alerts.
            if (item != null && !items.Exists(x => Equals(key(x), key(item))))
            {
                items.Add(item);
            }
        }

        public void AddUniqueAlerts(DalsaTix.Core.Model.BusinessEvents.AlertDefinition alert)
        {
            // This is keyed by Identity.Id, as are most helpers below; the ones with a different
            // key are noted where they appear.
            AddUnique(this.Alerts, alert, x => x.Identity.Id);
        }

        public void AddUniqueBarcodePatchcodeProfileProfiles(DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfile profile)
        {
            AddUnique(this.BarcodePatchcodeProfiles, profile, x => x.Identity.Id);
        }

        public void AddUniqueCaptureControlLayout(DalsaTix.Core.Model.Capture.CaptureControlLayout layout)
        {
            AddUnique(this.ControlLayouts, layout, x => x.Identity.Id);
        }

        public void AddUniqueCategory(DalsaTix.Core.Model.Categories.Category category)
        {
            AddUnique(this.Categories, category, x => x.Identity.Id);
        }

        public void AddUniqueChecklistItems(DalsaTix.Core.Model.Checklists.ChecklistItem checklistItem)
        {
            AddUnique(this.ChecklistItems, checklistItem, x => x.Identity.Id);
        }

        public void AddUniqueChecklistTemplates(DalsaTix.Core.Model.Checklists.ChecklistTemplate checklistTemplate)
        {
            AddUnique(this.ChecklistTemplates, checklistTemplate, x => x.Identity.Id);
        }

        public void AddUniqueCustomPage(DalsaTix.Core.Model.Assets.Asset asset)
        {
            AddUnique(this.CustomPages, asset, x => x.Identity.Id);
        }

        public void AddUniqueDocumentConversionProfiles(DalsaTix.Core.Model.Capture.Import.DocumentConversionProfile profile)
        {
            AddUnique(this.DocumentConversionProfiles, profile, x => x.Identity.Id);
        }

        public void AddUniqueDocumentTemplates(DalsaTix.Core.Model.Assets.Asset asset)
        {
            AddUnique(this.DocumentTemplates, asset, x => x.Identity.Id);
        }

        public void AddUniqueDocumentTypeCustomZoom(DalsaTix.Core.Model.Capture.DocumentTypeCustomZoom zoomSetting)
        {
            // The key is DocumentTypeId rather than an identity, so at most one zoom setting per
            // document type is logged. A second setting for the same type is ignored even if other
            // values differ.
            AddUnique(this.ZoomSettings, zoomSetting, x => x.DocumentTypeId);
        }

        public void AddUniqueDocumentTypeRetentionPolicy(DalsaTix.Core.Model.RetentionPolicy.DocumentTypeRetentionPolicy retentionPolicy)
        {
            // Retention policies are keyed by their own Id property, not by an Identity object.
            AddUnique(this.DocumentTypeRetentionPolicies, retentionPolicy, x => x.Id);
        }

        public void AddUniqueDotNetAssembly(DalsaTix.Core.Model.Assets.Asset asset)
        {
            // Assemblies are deduplicated only against StoreDotNetAssemblies, not against the
            // other Asset collections.
            AddUnique(this.StoreDotNetAssemblies, asset, x => x.Identity.Id);
        }

        public void AddUniqueEvents(DalsaTix.Core.Model.BusinessEvents.EventDefinition eventDefinition)
        {
            AddUnique(this.Events, eventDefinition, x => x.Identity.Id);
        }

        public void AddUniqueFieldFormatter(DalsaTix.Core.Model.Capture.Formatting.FieldFormatter formatter)
        {
            AddUnique(this.FieldFormatters, formatter, x => x.Identity.Id);
        }

        public void AddUniqueFieldValidator(DalsaTix.Core.Model.Capture.Validation.Validator validator)
        {
            AddUnique(this.FieldValidators, validator, x => x.Identity.Id);
        }

        public void AddUniqueImage(DalsaTix.Core.Model.Assets.Asset asset)
        {
            AddUnique(this.Images, asset, x => x.Identity.Id);
        }

        public void AddUniqueImportConnections(DalsaTix.Core.Model.Capture.Import.ImportConnection importConnection)
        {
            AddUnique(this.ImportConnections, importConnection, x => x.Identity.Id);
        }

        public void AddUniqueImportSources(DalsaTix.Core.Model.Capture.Import.ImportSource importSource)
        {
            AddUnique(this.ImportSources, importSource, x => x.Identity.Id);
        }

        public void AddUniqueJobSchedule(DalsaTix.Core.Model.JobSchedulers.JobSchedule jobSchedule)
        {
            AddUnique(this.JobSchedules, jobSchedule, x => x.Identity.Id);
        }

        public void AddUniqueLookups(DalsaTix.Core.Model.Lookups.Lookup lookup)
        {
            AddUnique(this.Lookups, lookup, x => x.Identity.Id);
        }

        public void AddUniqueMiscellaneousFile(DalsaTix.Core.Model.Assets.Asset asset)
        {
            AddUnique(this.MiscellaneousFiles, asset, x => x.Identity.Id);
        }

        public void AddUniqueNavigationMenu(DalsaTix.Core.Model.Navigation.NavigationMenu navigationMenu)
        {
            AddUnique(this.Navigations, navigationMenu, x => x.Identity.Id);
        }

        public void AddUniqueOAuthServer(DalsaTix.Core.Model.OAuthServer.OAuthServer oAuthServer)
        {
            AddUnique(this.OAuthServers, oAuthServer, x => x.Identity.Id);
        }

        public void AddUniquePageRenditions(DalsaTix.Core.Model.Capture.PageRendition pageRendition)
        {
            // Page renditions are keyed by their Id property; this single-item overload is also
            // the path that the collection overload uses.
            AddUnique(this.PageRenditions, pageRendition, x => x.Id);
        }

        /// <summary>
        /// Adds each page rendition of the collection that is not logged yet (keyed by Id).
        /// </summary>
        public void AddUniquePageRenditions(DalsaTix.Core.Model.Capture.PageRenditionCollection pageRenditions)
        {
            // A null pageRenditions throws, because foreach needs an instance. Each element goes
            // through the single-item overload, so null entries are skipped. An id that is already
            // logged, or that appeared earlier in the same collection, is ignored.
            foreach (var pageRendition in pageRenditions)
            {
                this.AddUniquePageRenditions(pageRendition);
            }
        }

        /// <summary>
        /// The logged page renditions as one collection, for restoring them all at once.
        /// </summary>
        public DalsaTix.Core.Model.Capture.PageRenditionCollection ConvertToPageRenditionCollection()
        {
            // A new collection is built on every call from PageRenditions. Adding to it or
            // clearing it does not change the logged collection, and with nothing logged it comes
            // back empty.
            var pageRenditions = new DalsaTix.Core.Model.Capture.PageRenditionCollection();
            pageRenditions.AddRange(this.PageRenditions);
            return pageRenditions;
        }

        /// <summary>
        /// Whether any capture profile was logged; as for the new items, only the separation, scan,
        /// PDF generation, document conversion and barcode/patch code profiles count.
        /// </summary>
        public bool HasCaptureProfileItems()
        {
            // Only Count is read, so each of these five collections must be non-null. A log
            // holding only field formatters, validators, import connections or import sources
            // returns false.
            return SeparationProfiles.Count > 0 || ScanVrsProfiles.Count > 0 || PdfGenerationProfiles.Count > 0 ||
                DocumentConversionProfiles.Count > 0 || BarcodePatchcodeProfiles.Count > 0;
        }

        public void AddUniquePdfGenerationProfiles(DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfile profile)
        {
            AddUnique(this.PdfGenerationProfiles, profile, x => x.Identity.Id);
        }

        public void AddUniquePersonas(DalsaTix.Core.Model.Personas.Persona persona)
        {
            AddUnique(this.Personas, persona, x => x.Identity.Id);
        }

        public void AddUniqueQueries(DalsaTix.Core.Model.Queries.Query query)
        {
            AddUnique(this.Queries, query, x => x.Identity.Id);
        }

        public void AddUniqueRegularExpressions(DalsaTix.Core.Model.Server.RegularExpression regularExpression)
        {
            AddUnique(this.RegularExpressions, regularExpression, x => x.Identity.Id);
        }

        public void AddUniqueScanVrsProfiles(DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfile profile)
        {
            AddUnique(this.ScanVrsProfiles, profile, x => x.Identity.Id);
        }

        public void AddUniqueSecurityRole(DalsaTix.Core.Model.Security.SecurityRole securityRole)
        {
            AddUnique(this.SecurityRoles, securityRole, x => x.Identity.Id);
        }

        public void AddUniqueSecurityToken(DalsaTix.Core.Model.Security.SecurityToken securityToken)
        {
            AddUnique(this.SecurityTokens, securityToken, x => x.Identity.Id);
        }

        public void AddUniqueSeparationProfiles(DalsaTix.Core.Model.Capture.Separation.SeparationProfile profile)
        {
            AddUnique(this.SeparationProfiles, profile, x => x.Identity.Id);
        }

        public void AddUniqueSessionVariable(DalsaTix.Core.Model.Variables.SessionVariable sessionVariable)
        {
            AddUnique(this.SessionVariables, sessionVariable, x => x.Identity.Id);
        }

        public void AddUniqueStyleSheet(DalsaTix.Core.Model.Assets.Asset asset)
        {
            AddUnique(this.StyleSheets, asset, x => x.Identity.Id);
        }

        public void AddUniqueTargets(DalsaTix.Core.Model.BusinessEvents.TargetDefinition target)
        {
            AddUnique(this.Targets, target, x => x.Identity.Id);
        }

        public void AddUniqueWebService(DalsaTix.Core.Model.References.WebServices.WebService webService)
        {
            // Web services are keyed by WebServiceIdentity.Id, so the WebServiceIdentity of every
            // logged service must be non-null.
            AddUnique(this.WebServiceReferences, webService, x => x.WebServiceIdentity.Id);
        }

        public void AddUniqueWorkAllocationRule(DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleEntity workAllocationRule)
        {
            AddUnique(this.WorkAllocationRules, workAllocationRule, x => x.Identity.Id);
        }

        public void AddUniqueSite(DalsaTix.Core.Model.Forms.Site site)
        {
            // Sites are keyed by SiteIdentity.Id.
            AddUnique(this.Sites, site, x => x.SiteIdentity.Id);
        }

        public void AddUniqueTheme(DalsaTix.Core.Model.Forms.Theme theme)
        {
            // Themes are keyed by ThemeIdentity.Id.
            AddUnique(this.Themes, theme, x => x.ThemeIdentity.Id);
        }

        public void AddUniqueThreadPool(DalsaTix.Core.Model.Processes.ThreadPool threadPool)
        {
            AddUnique(this.ThreadPools, threadPool, x => x.Identity.Id);
        }

        public void AddUniqueWorkType(DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinition workType)
        {
            AddUnique(this.WorkTypes, workType, x => x.Identity.Id);
        }

        public void AddUniqueServerVariable(DalsaTix.Core.Model.Variables.VariableSummary serverVariable)
        {
            AddUnique(this.ServerVariables, serverVariable, x => x.Identity.Id);
        }

        public void AddUniqueTextCode(DalsaTix.Core.Model.Server.TextCodes.TextCode textCode)
        {
            // Text codes are keyed by their ID property rather than an identity object.
            AddUnique(this.TextCodes, textCode, x => x.ID);
        }

        public void AddUniqueCurrencyCode(DalsaTix.Core.Model.CurrencyCodes.CurrencyCode currencyCode)
        {
            // Currency codes are keyed by Code, so two currency codes with the same code value
            // count as one entry.
            AddUnique(this.CurrencyCodes, currencyCode, x => x.Code);
        }

        public void AddUniqueNoteType(DalsaTix.Core.Model.Server.NoteType noteType)
        {
            // Note types are keyed by their Id property.
            AddUnique(this.NoteTypes, noteType, x => x.Id);
        }

        /// <summary>
        /// This replaces each of the 50 collection properties with a new empty collection, so
        /// calling it on a filled instance discards the whole log. A collection property added to
        /// the class without a line here stays null, and its AddUnique method would throw.
        /// </summary>
        private void Initialize()
        {
            Alerts = new RollbackLogCollection<DalsaTix.Core.Model.BusinessEvents.AlertDefinition>();
            Events = new RollbackLogCollection<DalsaTix.Core.Model.BusinessEvents.EventDefinition>();
            Targets = new RollbackLogCollection<DalsaTix.Core.Model.BusinessEvents.TargetDefinition>();
            ChecklistTemplates = new RollbackLogCollection<DalsaTix.Core.Model.Checklists.ChecklistTemplate>();
            ChecklistItems = new RollbackLogCollection<DalsaTix.Core.Model.Checklists.ChecklistItem>();
            DocumentTemplates = new RollbackLogCollection<DalsaTix.Core.Model.Assets.Asset>();
            Lookups = new RollbackLogCollection<DalsaTix.Core.Model.Lookups.Lookup>();
            RegularExpressions = new RollbackLogCollection<DalsaTix.Core.Model.Server.RegularExpression>();
            ServerVariables = new RollbackLogCollection<DalsaTix.Core.Model.Variables.VariableSummary>();
            WorkTypes = new RollbackLogCollection<DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinition>();
            TextCodes = new RollbackLogCollection<DalsaTix.Core.Model.Server.TextCodes.TextCode>();
            MiscellaneousFiles = new RollbackLogCollection<DalsaTix.Core.Model.Assets.Asset>();
            CurrencyCodes = new RollbackLogCollection<DalsaTix.Core.Model.CurrencyCodes.CurrencyCode>();
            FieldFormatters = new RollbackLogCollection<DalsaTix.Core.Model.Capture.Formatting.FieldFormatter>();
            PdfGenerationProfiles = new RollbackLogCollection<DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfile>();
            SeparationProfiles = new RollbackLogCollection<DalsaTix.Core.Model.Capture.Separation.SeparationProfile>();
            ScanVrsProfiles = new RollbackLogCollection<DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfile>();
            DocumentConversionProfiles = new RollbackLogCollection<DalsaTix.Core.Model.Capture.Import.DocumentConversionProfile>();
            BarcodePatchcodeProfiles = new RollbackLogCollection<DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfile>();
            ImportConnections = new RollbackLogCollection<DalsaTix.Core.Model.Capture.Import.ImportConnection>();
            ImportSources = new RollbackLogCollection<DalsaTix.Core.Model.Capture.Import.ImportSource>();
            FieldValidators = new RollbackLogCollection<DalsaTix.Core.Model.Capture.Validation.Validator>();
            ControlLayouts = new RollbackLogCollection<DalsaTix.Core.Model.Capture.CaptureControlLayout>();
            PageRenditions = new RollbackLogCollection<DalsaTix.Core.Model.Capture.PageRendition>();
            ZoomSettings = new RollbackLogCollection<DalsaTix.Core.Model.Capture.DocumentTypeCustomZoom>();
            DocumentVariants = new RollbackLogCollection<DalsaTix.Core.Model.Capture.Variant.DocumentTypeVariant>();
            Queries = new RollbackLogCollection<DalsaTix.Core.Model.Queries.Query>();
            JobSchedules = new RollbackLogCollection<DalsaTix.Core.Model.JobSchedulers.JobSchedule>();
            HotKeyMappings = new RollbackLogCollection<DalsaTix.Core.Model.Capture.ManageConfigurableKeys.HotKeyMapping>();
            NoteTypes = new RollbackLogCollection<DalsaTix.Core.Model.Server.NoteType>();
            ThreadPools = new RollbackLogCollection<DalsaTix.Core.Model.Processes.ThreadPool>();
            NodeColors = new RollbackLogCollection<DalsaTix.Core.Model.Server.NodeColor>();
            DeviceLogs = new RollbackLogCollection<DalsaTix.Core.Model.Devices.DeviceLog>();
            Categories = new RollbackLogCollection<DalsaTix.Core.Model.Categories.Category>();
            DocumentTypeRetentionPolicies = new RollbackLogCollection<DalsaTix.Core.Model.RetentionPolicy.DocumentTypeRetentionPolicy>();
            StoreDotNetAssemblies = new RollbackLogCollection<DalsaTix.Core.Model.Assets.Asset>();
            WebServiceReferences = new RollbackLogCollection<DalsaTix.Core.Model.References.WebServices.WebService>();
            OAuthServers = new RollbackLogCollection<DalsaTix.Core.Model.OAuthServer.OAuthServer>();
            Navigations = new RollbackLogCollection<DalsaTix.Core.Model.Navigation.NavigationMenu>();
            Themes = new RollbackLogCollection<DalsaTix.Core.Model.Forms.Theme>();
            StyleSheets = new RollbackLogCollection<DalsaTix.Core.Model.Assets.Asset>();
            Images = new RollbackLogCollection<DalsaTix.Core.Model.Assets.Asset>();
            Sites = new RollbackLogCollection<DalsaTix.Core.Model.Forms.Site>();
            CustomPages = new RollbackLogCollection<DalsaTix.Core.Model.Assets.Asset>();
            SecurityRoles = new RollbackLogCollection<DalsaTix.Core.Model.Security.SecurityRole>();
            SecurityTokens = new RollbackLogCollection<DalsaTix.Core.Model.Security.SecurityToken>();
            SessionVariables = new RollbackLogCollection<DalsaTix.Core.Model.Variables.SessionVariable>();
            ResourceExtensions = new RollbackLogCollection<DalsaTix.Core.Model.Entities.SPPEntityDefinition>();
            Personas = new RollbackLogCollection<DalsaTix.Core.Model.Personas.Persona>();
            WorkAllocationRules = new RollbackLogCollection<DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleEntity>();
        }

        /// <summary>
        /// The serializer skips constructors, so the collections are created here for received instances.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before any member is read. Collections present in the payload replace
            // these empty ones, and those absent from it stay empty rather than null.
            Initialize();
        }
    }
}
