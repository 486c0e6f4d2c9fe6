/*
 * Holds every kind of item a package export collects, each kind in its own data contract member,
 * plus a few single values such as the package type, identity and form info text. The constructor
 * gives each collection property a fresh empty instance, while the single values start null or at
 * their enum default. GetAggregateObject walks all public read-write properties by reflection, so
 * a property added to the class joins the merge with no further code. Collection properties are
 * concatenated into a new list, and any other property takes the first value that is not empty.
 * The merged helper shares item objects with both inputs rather than copying them.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Core.Model.SpaPackages
{
    /// <summary>
    /// Gathers the full items of every kind that a package export collects before it writes them.
    /// Every collection starts empty, so callers add to them and count them without null checks.
    /// </summary>
    [DataContract]
    public class SpaPackageExportHelper
    {
        /// <summary>
        /// Runs only on plain construction: DataContractSerializer creates instances without
        /// calling constructors, so a deserialized helper holds null for any collection absent from
        /// its data. Each property gets its own instance even where types repeat, so the four
        /// AssetCollection properties (Assets, DocumentTemplates, Images, MiscellaneousFiles) never
        /// share one list.
        /// </summary>
        public SpaPackageExportHelper()
        {
            this.WorkTypes = new WorkQueueDefinitionCollection();
            this.AIProviders = new Model.Integration.GenerativeAI.AIProviderCollection();
            // Alerts, Events and Targets all use ExportTargetsAndEventsCollection in separate
            // instances, so the member that holds an entry is what marks its kind.
            this.Alerts = new Model.BusinessEvents.ExportTargetsAndEventsCollection();
            this.Assets = new Model.Assets.AssetCollection();
            this.BarcodePatchcodeProfiles = new Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileCollection();
            this.BusinessRules = new Model.BusinessRules.BusinessRuleCollection();
            this.CaptureControlLayouts = new Model.Capture.CaptureControlLayoutCollection();
            this.CaptureProjectDataCollection = new Model.Capture.CaptureProjectDataCollection();
            this.Categories = new Model.Categories.CategoryCollection();
            this.ChecklistItems = new Model.Checklists.ChecklistItemCollection();
            this.ChecklistTemplates = new Model.Checklists.ChecklistTemplateCollection();
            this.ClassificationGroups = new Model.Capture.ClassificationGroupCollection();
            this.CurrencyCodes = new Model.CurrencyCodes.CurrencyCodeCollection();
            this.CustomServiceGroups = new Model.Activities.CustomServiceGroupCollection();
            this.CustomServices = new Model.Activities.CustomServiceCollection();
            this.DataModels = new Model.Server.DataModelCollection();
            this.DeviceOverridableSettings = new Model.Devices.DeviceOverridableSettingsCollection();
            this.DocConversionProfiles = new Model.Capture.Import.DocConversionProfileCollection();
            this.DocumentTemplates = new Model.Assets.AssetCollection();
            this.DocumentTypeRetentionPolicyCollection = new Model.RetentionPolicy.DocumentTypeRetentionPolicyCollection();
            this.DocumentTypeVariantCollection = new Model.Capture.Variant.DocumentTypeVariantCollection();
            this.DocumentTypesChunkingConfigurations = new Model.Integration.RagAI.DocumentTypeChunkingConfigurationCollection();
            this.DotNetReferences = new Model.References.DotNet.DotNetReferenceCollection();
            this.Entities = new Model.Entities.SPPEntityDefinitionCollection();
            this.Events = new Model.BusinessEvents.ExportTargetsAndEventsCollection();
            this.ExportConnectorDeploymentProperties = new Model.Capture.Export.ConnectorDeploymentPropertyCollection();
            this.ExtractionGroups = new Model.Capture.DocumentGroupCollection();
            this.FieldValidators = new Model.Capture.Validation.GlobalFieldValidatorCollection();
            this.FolderTypes = new Model.Capture.FolderTypeCollection();
            this.FormIdentities = new Model.Forms.FormIdentityCollection();
            this.FormTemplates = new Model.Forms.ExportedFormCollection();
            this.Formatters = new Model.Capture.Formatting.FieldFormatterCollection();
            this.Forms = new Model.Forms.ExportedFormCollection();
            this.GlobalVariables = new Model.Variables.SessionVariableCollection();
            this.HotKeyMappings = new Model.Capture.ManageConfigurableKeys.HotKeyMappingCollection();
            // Holds strings rather than model items, kept apart from the Images asset collection.
            this.ImagePathCollection = new StringCollection();
            this.Images = new Model.Assets.AssetCollection();
            this.ImportConnections = new Model.Capture.Import.ImportConnectionCollection();
            this.ImportSources = new Model.Capture.Import.ImportSourceCollection();
            this.JobSchedules = new Model.JobSchedulers.JobScheduleCollection();
            this.Languages = new Model.Server.LanguageCollection();
            this.Lookups = new Model.Lookups.LookupCollection();
            this.MiscellaneousFiles = new Model.Assets.AssetCollection();
            this.Navigations = new Model.Navigation.NavigationMenuCollection();
            this.NodeColors = new Model.Server.NodeColorCollection();
            this.NoteTypes = new Model.Server.NoteTypeCollection();
            this.OAuthServers = new Model.OAuthServer.OAuthServerCollection();
            this.Packages = new SpaPackageCollection();
            this.PageRenditions = new Model.Capture.PageRenditionCollection();
            this.PdfGenerationProfiles = new Model.Capture.PdfGeneration.PdfGenerationProfileCollection();
            this.Personas = new Model.Personas.PersonaCollection();
            this.ProcessIdentities = new Model.Processes.ProcessIdentityCollection();
            this.Processes = new Model.Processes.ExportedProcessCollection();
            this.Queries = new Model.Queries.QueryCollection();
            this.RegularExpressions = new Model.Server.RegularExpressionCollection();
            this.ReportingTags = new Model.Capture.ReportingTagCollection();
            this.ScanVrsProfiles = new Model.Capture.Scanning.ScanVrsProfileCollection();
            this.SeparationProfiles = new Model.Capture.Separation.SeparationProfileCollection();
            this.ServerVariables = new Model.Variables.VariableCollection();
            // Same VariableCollection type as ServerVariables, but a separate instance.
            this.ServerXmlExpressionVariables = new Model.Variables.VariableCollection();
            this.Sites = new Model.Forms.SiteCollection();
            // Skins uses ExportedProcessCollection, the type of Processes, in its own instance.
            this.Skins = new Model.Processes.ExportedProcessCollection();
            this.TaggedItems = new Model.Tags.TaggedItemCollection();
            this.Targets = new Model.BusinessEvents.ExportTargetsAndEventsCollection();
            this.TextCodes = new Model.Server.TextCodes.TextCodeCollection();
            this.Themes = new Model.Forms.ThemeCollection();
            this.ThreadPools = new Model.Processes.ThreadPoolCollection();
            this.WebServices = new Model.References.WebServices.WebServiceCollection();
            this.WorkAllocationRules = new Model.WorkAllocation.WorkAllocationRuleEntityCollection();
            this.WorkerGroupResources = new Model.Resources.WorkerGroupResourceCollection();
            this.WorkerResources = new Model.Resources.WorkerResourceCollection();
        }

        /// <summary>
        /// Merges this helper with another into a new one: every collection holds this helper's items
        /// followed by the other's; a single value is this helper's, or the other's where this one has none.
        /// </summary>
        /// <param name="other">The helper whose items follow this one's.</param>
        /// <returns>A new helper holding the items of both.</returns>
        public SpaPackageExportHelper GetAggregateObject(SpaPackageExportHelper other)
        {
            // A null other returns this same instance rather than a new one, so the caller's
            // result aliases this helper and later changes to either show in both.
            if (other == null)
            {
                return this;
            }

            // The loop below sets every read-write property on this new helper, so each empty
            // collection the constructor made here is replaced and never reaches the result.
            SpaPackageExportHelper merged = new SpaPackageExportHelper();
            // Reflection covers every public property of the class, so a new property is merged
            // with no change here; each property is handled on its own, so the order reflection
            // returns them in does not matter.
            foreach (System.Reflection.PropertyInfo property in typeof(SpaPackageExportHelper).GetProperties())
            {
                // Skips any property lacking a getter or a setter; the present properties are all
                // auto-properties with both, so none of them are skipped.
                if (!property.CanRead || !property.CanWrite)
                {
                    continue;
                }

                // Either value may be null, for example when a helper came from deserialization
                // without that member or a caller set the property to null.
                object left = property.GetValue(this, null);
                object right = property.GetValue(other, null);
                // The as casts yield null for values that are not IList, which sends those
                // properties to the single-value branch below.
                System.Collections.IList leftList = left as System.Collections.IList;
                System.Collections.IList rightList = right as System.Collections.IList;
                // Concatenation happens only when both sides are lists. If one side is null, the
                // else branch hands over the other side's list object itself, so the merged helper
                // then shares that list with its source.
                if (leftList != null && rightList != null)
                {
                    // Builds an empty list of the property's declared type through its
                    // parameterless constructor, so neither input list is changed by the adds
                    // below.
                    System.Collections.IList mergedList = (System.Collections.IList)System.Activator.CreateInstance(property.PropertyType);
                    // Duplicates are kept: for example, 2 lookups here and 3 in other give 5 in
                    // the merged Lookups, even if the same lookup appears on both sides.
                    foreach (object item in leftList)
                    {
                        // Adds the item object itself, so the merged list and the source list hold
                        // the same items, and a change to an item shows through both helpers.
                        mergedList.Add(item);
                    }

                    foreach (object item in rightList)
                    {
                        mergedList.Add(item);
                    }

                    property.SetValue(merged, mergedList, null);
                }
                else
                {
                    // Decides whether this helper's value counts as missing: a null reference, or
                    // a value type equal to its default as made by Activator.CreateInstance. For
                    // example, SpaPackageType left at its zero default here and set on other makes
                    // the merged helper take other's value. For reference types such as
                    // FormInfoXml, only null counts as missing.
                    bool leftIsEmpty = left == null || (property.PropertyType.IsValueType && left.Equals(System.Activator.CreateInstance(property.PropertyType)));
                    // A present value on this helper wins even when other holds a different one;
                    // single objects such as CaptureSolution or SpaPackageIdentity are passed by
                    // reference, not copied.
                    property.SetValue(merged, leftIsEmpty ? right : left, null);
                }
            }

            return merged;
        }

        /// <summary>
        /// Not set by the constructor, so it starts at the enum's zero value, which
        /// GetAggregateObject treats as unset.
        /// </summary>
        [DataMember]
        public SpaPackageType SpaPackageType { get; set; }

        [DataMember]
        public WorkQueueDefinitionCollection WorkTypes { get; set; }

        [DataMember]
        public Model.Integration.GenerativeAI.AIProviderCollection AIProviders { get; set; }

        [DataMember]
        public Model.BusinessEvents.ExportTargetsAndEventsCollection Alerts { get; set; }

        [DataMember]
        public Model.Assets.AssetCollection Assets { get; set; }

        [DataMember]
        public Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileCollection BarcodePatchcodeProfiles { get; set; }

        [DataMember]
        public Model.BusinessRules.BusinessRuleCollection BusinessRules { get; set; }

        [DataMember]
        public Model.Capture.CaptureControlLayoutCollection CaptureControlLayouts { get; set; }

        [DataMember]
        public Model.Capture.CaptureProjectDataCollection CaptureProjectDataCollection { get; set; }

        /// <summary>
        /// A single object that stays null until set; a merge keeps this helper's unless it is
        /// null.
        /// </summary>
        [DataMember]
        public Model.CaptureSolutions.CaptureSolution CaptureSolution { get; set; }

        [DataMember]
        public Model.Categories.CategoryCollection Categories { get; set; }

        [DataMember]
        public Model.Checklists.ChecklistItemCollection ChecklistItems { get; set; }

        [DataMember]
        public Model.Checklists.ChecklistTemplateCollection ChecklistTemplates { get; set; }

        [DataMember]
        public Model.Capture.ClassificationGroupCollection ClassificationGroups { get; set; }

        [DataMember]
        public Model.CurrencyCodes.CurrencyCodeCollection CurrencyCodes { get; set; }

        [DataMember]
        public Model.Activities.CustomServiceGroupCollection CustomServiceGroups { get; set; }

        [DataMember]
        public Model.Activities.CustomServiceCollection CustomServices { get; set; }

        [DataMember]
        public Model.Server.DataModelCollection DataModels { get; set; }

        [DataMember]
        public Model.Devices.DeviceOverridableSettingsCollection DeviceOverridableSettings { get; set; }

        [DataMember]
        public Model.Capture.Import.DocConversionProfileCollection DocConversionProfiles { get; set; }

        [DataMember]
        public Model.Assets.AssetCollection DocumentTemplates { get; set; }

        [DataMember]
        public Model.RetentionPolicy.DocumentTypeRetentionPolicyCollection DocumentTypeRetentionPolicyCollection { get; set; }

        [DataMember]
        public Model.Capture.Variant.DocumentTypeVariantCollection DocumentTypeVariantCollection { get; set; }

        [DataMember]
        public Model.Integration.RagAI.DocumentTypeChunkingConfigurationCollection DocumentTypesChunkingConfigurations { get; set; }

        [DataMember]
        public Model.References.DotNet.DotNetReferenceCollection DotNetReferences { get; set; }

        [DataMember]
        public Model.Entities.SPPEntityDefinitionCollection Entities { get; set; }

        [DataMember]
        public Model.BusinessEvents.ExportTargetsAndEventsCollection Events { get; set; }

        [DataMember]
        public Model.Capture.Export.ConnectorDeploymentPropertyCollection ExportConnectorDeploymentProperties { get; set; }

        [DataMember]
        public Model.Capture.DocumentGroupCollection ExtractionGroups { get; set; }

        [DataMember]
        public Model.Capture.Validation.GlobalFieldValidatorCollection FieldValidators { get; set; }

        [DataMember]
        public Model.Capture.FolderTypeCollection FolderTypes { get; set; }

        [DataMember]
        public Model.Forms.FormIdentityCollection FormIdentities { get; set; }

        /// <summary>
        /// Stays null after construction; in a merge only null, not an empty string, lets the other
        /// helper's text replace it.
        /// </summary>
        [DataMember]
        public string FormInfoXml { get; set; }

        [DataMember]
        public string FormTemplateInfoXml { get; set; }

        [DataMember]
        public Model.Forms.ExportedFormCollection FormTemplates { get; set; }

        [DataMember]
        public Model.Capture.Formatting.FieldFormatterCollection Formatters { get; set; }

        [DataMember]
        public Model.Forms.ExportedFormCollection Forms { get; set; }

        [DataMember]
        public Model.Variables.SessionVariableCollection GlobalVariables { get; set; }

        [DataMember]
        public Model.Capture.ManageConfigurableKeys.HotKeyMappingCollection HotKeyMappings { get; set; }

        [DataMember]
        public StringCollection ImagePathCollection { get; set; }

        [DataMember]
        public Model.Assets.AssetCollection Images { get; set; }

        [DataMember]
        public Model.Capture.Import.ImportConnectionCollection ImportConnections { get; set; }

        [DataMember]
        public Model.Capture.Import.ImportSourceCollection ImportSources { get; set; }

        [DataMember]
        public Model.JobSchedulers.JobScheduleCollection JobSchedules { get; set; }

        [DataMember]
        public Model.Server.LanguageCollection Languages { get; set; }

        [DataMember]
        public Model.Lookups.LookupCollection Lookups { get; set; }

        [DataMember]
        public Model.Assets.AssetCollection MiscellaneousFiles { get; set; }

        [DataMember]
        public Model.Navigation.NavigationMenuCollection Navigations { get; set; }

        [DataMember]
        public Model.Server.NodeColorCollection NodeColors { get; set; }

        [DataMember]
        public Model.Server.NoteTypeCollection NoteTypes { get; set; }

        [DataMember]
        public Model.OAuthServer.OAuthServerCollection OAuthServers { get; set; }

        [DataMember]
        public SpaPackageCollection Packages { get; set; }

        [DataMember]
        public Model.Capture.PageRenditionCollection PageRenditions { get; set; }

        [DataMember]
        public Model.Capture.PdfGeneration.PdfGenerationProfileCollection PdfGenerationProfiles { get; set; }

        [DataMember]
        public Model.Personas.PersonaCollection Personas { get; set; }

        [DataMember]
        public Model.Processes.ProcessIdentityCollection ProcessIdentities { get; set; }

        [DataMember]
        public Model.Processes.ExportedProcessCollection Processes { get; set; }

        [DataMember]
        public Model.Queries.QueryCollection Queries { get; set; }

        [DataMember]
        public Model.QuickApps.QuickApp QuickApp { get; set; }

        /// <summary>
        /// Like SpaPackageType, it starts at its enum default and a merge replaces it only while it
        /// is at that default.
        /// </summary>
        [DataMember]
        public Enumerations.QuickAppType QuickAppType { get; set; }

        [DataMember]
        public Model.Server.RegularExpressionCollection RegularExpressions { get; set; }

        [DataMember]
        public Model.Capture.ReportingTagCollection ReportingTags { get; set; }

        [DataMember]
        public Model.Capture.Scanning.ScanVrsProfileCollection ScanVrsProfiles { get; set; }

        [DataMember]
        public Model.Capture.Separation.SeparationProfileCollection SeparationProfiles { get; set; }

        [DataMember]
        public Model.Variables.VariableCollection ServerVariables { get; set; }

        [DataMember]
        public Model.Variables.VariableCollection ServerXmlExpressionVariables { get; set; }

        [DataMember]
        public Model.Forms.SiteCollection Sites { get; set; }

        [DataMember]
        public Model.Processes.ExportedProcessCollection Skins { get; set; }

        /// <summary>
        /// Null after construction; GetAggregateObject keeps this helper's identity whenever it has
        /// one.
        /// </summary>
        [DataMember]
        public SpaPackageIdentity SpaPackageIdentity { get; set; }

        [DataMember]
        public Model.Tags.TaggedItemCollection TaggedItems { get; set; }

        [DataMember]
        public Model.BusinessEvents.ExportTargetsAndEventsCollection Targets { get; set; }

        [DataMember]
        public Model.Server.TextCodes.TextCodeCollection TextCodes { get; set; }

        [DataMember]
        public Model.Forms.ThemeCollection Themes { get; set; }

        [DataMember]
        public Model.Processes.ThreadPoolCollection ThreadPools { get; set; }

        [DataMember]
        public Model.References.WebServices.WebServiceCollection WebServices { get; set; }

        [DataMember]
        public Model.WorkAllocation.WorkAllocationRuleEntityCollection WorkAllocationRules { get; set; }

        [DataMember]
        public Model.Resources.WorkerGroupResourceCollection WorkerGroupResources { get; set; }

        [DataMember]
        public Model.Resources.WorkerResourceCollection WorkerResources { get; set; }
    }
}
