/*
 * Defines the SDK form of an SPA package: identity collections for processes, forms, capture
 * items, events and other package items, together with export options and inclusion flags. The
 * type is serialized as a data contract and converts to and from the core SpaPackageData model.
 * The default constructor gives every collection and option member a new empty object with fixed
 * option defaults. The copy constructor keeps only the source's options and flags, shares its
 * custom service collections and takes a converted copy of its deployments, so most collections
 * start empty. ConvertToCoreModel builds a new core object from each non-null member, and
 * ConvertFromCoreModel loads core data into this instance's existing member objects, which
 * therefore have to be non-null beforehand. Properties with backing fields raise PropertyChanged
 * on every set, while the auto-implemented ones raise nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.SpaPackages;
using System.Diagnostics.CodeAnalysis;

namespace Agility.Sdk.Model.SpaPackages
{
    /// <summary>
    /// The SPA Package Data model class.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "All Properties required")]
    [KnownType(typeof (SpaPackageData))]
    [DataContract(Name = "SpaPackageData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SpaPackageData : IExtensibleDataObject, INotifyPropertyChanged,
        ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.SpaPackageData>
    {
        #region private objects

        /// <summary>
        /// Backing fields for the notifying properties. Each field is written only inside its own
        /// property setter, so every assignment in the constructors and in ConvertFromCoreModel
        /// goes through OnPropertyChanged. A few reads use the field directly; these return the
        /// same value as the getter.
        /// </summary>
        private Agility.Sdk.Model.Processes.ProcessIdentityCollection processes;
        /// <summary>
        /// A single options object, not a collection. ConvertToCoreModel replaces the core object's
        /// option with a converted one instead of adding items to it.
        /// </summary>
        private Agility.Sdk.Model.Processes.ProcessExportOptions2 processExportOption;
        private WorkAllocation.WorkAllocationRuleIdentityCollection workAllocationRules;
        private Agility.Sdk.Model.Skins.SkinIdentityCollection skins;
        private BusinessRules.BusinessRuleIdentityCollection businessRules;        
        private Agility.Sdk.Model.Assets.AssetIdentityCollection assets;
        private Agility.Sdk.Model.Forms.FormIdentityCollection forms;
        private Agility.Sdk.Model.Forms.FormTemplateIdentityCollection formTemplates;
        private Agility.Sdk.Model.Forms.FormExportOptions formExportOptions;
        private Agility.Sdk.Model.Navigation.NavigationMenuIdentityCollection navigations;
        private Agility.Sdk.Model.Forms.SiteIdentityCollection sites;
        private Agility.Sdk.Model.Forms.ThemeIdentityCollection themes;
        /// <summary>
        /// A plain language collection rather than an identity collection; its converted items are
        /// core Language objects.
        /// </summary>
        private Server.LanguageCollection languages;
        /// <summary>
        /// The SDK collection type is ResourceIdentity2Collection, but ConvertToCoreModel yields
        /// core ResourceIdentity items from it.
        /// </summary>
        private Agility.Sdk.Model.Resources.ResourceIdentity2Collection resources;
        private Agility.Sdk.Model.Lookups.LookupIdentityCollection lookups;
        /// <summary>
        /// Converts to core items of type SPPEntityDefinitionIdentity, not a type named after the
        /// SDK collection.
        /// </summary>
        private Entities.EntityDefinitionIdentityCollection entities;
        /// <summary>
        /// Holds work queue definition identities although the property is named WorkTypes; the
        /// core model uses the same WorkTypes member name.
        /// </summary>
        private WorkQueueDefinitions.WorkQueueDefinitionIdentityCollection workTypes;
        private Checklists.ChecklistTemplateIdentityCollection checklists;
        private Agility.Sdk.Model.Capture.FolderTypeIdentityCollection folders;
        private Capture.ClassificationGroupIdentityCollection classificationGroups;
        /// <summary>
        /// Holds document group identities; both sides expose them under the name ExtractionGroups.
        /// </summary>
        private Capture.DocumentGroupIdentityCollection extractionGroups;
        private Capture.Formatting.FormatterIdentityCollection formatters;
        private Capture.Validation.ValidatorIdentityCollection fieldValidators;
        private Checklists.ChecklistItemIdentityCollection checklistItems;
        private Agility.Sdk.Model.BusinessEvents.EventDefinitionIdentityCollection events;
        private Agility.Sdk.Model.BusinessEvents.AlertDefinitionIdentityCollection alerts;
        private Agility.Sdk.Model.BusinessEvents.AlertExportOptions alertExportOption;
        private Agility.Sdk.Model.BusinessEvents.TargetDefinitionIdentityCollection targets;
        private Categories.CategoryIdentityCollection categories;
        private Capture.Scanning.ScanVrsProfileIdentityCollection scanVrsProfiles;
        private Capture.PdfGeneration.PdfGenerationProfileIdentityCollection pdfGenerationProfiles;
        private Capture.Import.DocConversionProfileIdentityCollection documentConversionProfiles;
        private JobSchedulers.JobScheduleIdentityCollection jobSchedules;
        private Server.RegularExpressionIdentityCollection regularExpressions;
        private Personas.PersonaIdentityCollection personas;
        private Capture.Separation.SeparationProfileIdentityCollection separationProfiles;
        private Queries.QueryInfoCollection queries;
        /// <summary>
        /// Package items collected as missing associations; they convert to core SpaPackageItem
        /// objects.
        /// </summary>
        private SpaPackageItemCollection missingAssociations;
        /// <summary>
        /// The three show-association flags are plain values. They are copied directly in both
        /// constructors and in both conversion methods, never through an options object.
        /// </summary>
        private bool showProcessAssociations;
        private bool showFormAssociations;
        private Server.SystemExportOptions systemExportOptions;
        private bool showCategoryAssociations;
        private SpaPackageIdentityCollection packages;
        private Agility.Sdk.Model.Security.ProtectedItemsData protectedItemsData;
        private Capture.Variant.DocumentTypeVariantCollection documentTypeVariantCollection;
        private bool includeRoleMembers;
        private bool includeDevices;
        private bool includeDeviceProfiles;
        private bool includeDeviceSettings;
        /// <summary>
        /// Starts as an empty string in the default constructor.
        /// </summary>
        private string version;
        /// <summary>
        /// Deployment data, which the copy constructor copies and may strip of device settings.
        /// </summary>
        private PackageDeploymentCollection deployments;
        /// <summary>
        /// Package errors; converted to core one error at a time in ConvertToCoreModel.
        /// </summary>
        private SpaPackageItemErrorCollection errorList;
        private Activities.CustomServiceIdentityCollection customServiceIdentities;
        private Activities.CustomServiceGroupIdentityCollection customServiceGroupIdentities;
        /// <summary>
        /// A single identity object. Both conversion methods handle it only when the Id involved is
        /// non-empty.
        /// </summary>
        private CaptureSolutions.CaptureSolutionIdentity captureSolutionIdentity;

        #endregion

        #region constructors

        /// <summary>
        /// The constructor.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
        public SpaPackageData()
        {
            // Each assignment in this constructor runs a setter that calls OnPropertyChanged. No
            // handler can be attached during construction, so the event is not raised.
            // DataContractSerializer does not run this constructor when it deserializes, so
            // members missing from a payload stay null instead of getting these empty objects.
            Processes = new Sdk.Model.Processes.ProcessIdentityCollection();
            // Must be created before the ExportExtractionClassificationData flag is set further
            // down; setting the flag on a null reference would throw NullReferenceException.
            ProcessExportOption = new Sdk.Model.Processes.ProcessExportOptions2();
            WorkAllocationRules = new WorkAllocation.WorkAllocationRuleIdentityCollection();
            Skins = new Agility.Sdk.Model.Skins.SkinIdentityCollection();
            BusinessRules = new BusinessRules.BusinessRuleIdentityCollection();
            Assets = new Agility.Sdk.Model.Assets.AssetIdentityCollection();
            Forms = new Agility.Sdk.Model.Forms.FormIdentityCollection();
            // Must be created before ExportGlobalVariables is set further down, for the same
            // reason as the process export option.
            FormExportOptions = new Agility.Sdk.Model.Forms.FormExportOptions();
            Navigations = new Agility.Sdk.Model.Navigation.NavigationMenuIdentityCollection();
            Sites = new Agility.Sdk.Model.Forms.SiteIdentityCollection();
            Themes = new Agility.Sdk.Model.Forms.ThemeIdentityCollection();
            // The namespace is written out in full here, while the copy constructor uses the same
            // type under the same name; both produce a new LanguageCollection.
            Languages = new Agility.Sdk.Model.Server.LanguageCollection();
            Lookups = new Agility.Sdk.Model.Lookups.LookupIdentityCollection();
            Resources = new Agility.Sdk.Model.Resources.ResourceIdentity2Collection();
            Entities = new Sdk.Model.Entities.EntityDefinitionIdentityCollection();
            WorkTypes = new WorkQueueDefinitions.WorkQueueDefinitionIdentityCollection();
            Checklists = new Checklists.ChecklistTemplateIdentityCollection();
            Folders = new Agility.Sdk.Model.Capture.FolderTypeIdentityCollection();
            ExtractionGroups = new Capture.DocumentGroupIdentityCollection();
            ClassificationGroups = new Capture.ClassificationGroupIdentityCollection();
            Formatters = new Capture.Formatting.FormatterIdentityCollection();
            FieldValidators = new Capture.Validation.ValidatorIdentityCollection();
            ChecklistItems = new Checklists.ChecklistItemIdentityCollection();
            Events = new Agility.Sdk.Model.BusinessEvents.EventDefinitionIdentityCollection();
            Targets = new Agility.Sdk.Model.BusinessEvents.TargetDefinitionIdentityCollection();
            Alerts = new Agility.Sdk.Model.BusinessEvents.AlertDefinitionIdentityCollection();
            AlertExportOption = new Agility.Sdk.Model.BusinessEvents.AlertExportOptions();
            Categories = new Categories.CategoryIdentityCollection();
            ScanVrsProfiles = new Capture.Scanning.ScanVrsProfileIdentityCollection();
            PdfGenerationProfiles = new Capture.PdfGeneration.PdfGenerationProfileIdentityCollection();
            JobSchedules = new JobSchedulers.JobScheduleIdentityCollection();
            RegularExpressions = new Server.RegularExpressionIdentityCollection();
            Personas = new Sdk.Model.Personas.PersonaIdentityCollection();
            // Runs after ProcessExportOption exists, so a new package starts with
            // ExportExtractionClassificationData switched on; every other option keeps whatever
            // ProcessExportOptions2 sets by default.
            ProcessExportOption.ExportExtractionClassificationData = true;
            // Runs after FormExportOptions exists, so a new package starts with
            // ExportGlobalVariables on.
            FormExportOptions.ExportGlobalVariables = true;
            SeparationProfiles = new Capture.Separation.SeparationProfileIdentityCollection();
            Queries = new Queries.QueryInfoCollection();
            MissingAssociations = new SpaPackageItemCollection();
            // Process and form associations start shown (true); category associations start hidden
            // (false) a few lines below.
            ShowProcessAssociations = true;
            ShowFormAssociations = true;
            // A fresh SystemExportOptions with its own defaults. The copy constructor instead
            // shares the source's instance.
            SystemExportOptions = new Server.SystemExportOptions();
            ShowCategoryAssociations = false;
            Packages = new SpaPackageIdentityCollection();
            DocumentConversionProfiles = new Capture.Import.DocConversionProfileIdentityCollection();
            FormTemplates = new Forms.FormTemplateIdentityCollection();
            // A new ProtectedItemsData with its own defaults. The copy constructor also creates a
            // new one but copies ProtectAllItems into it.
            ProtectedItemsData = new Agility.Sdk.Model.Security.ProtectedItemsData();
            // An empty string, not null, for a newly built package. A deserialized package that
            // lacks Version in its payload has null here because constructors are not run.
            Version = string.Empty;
            DocumentTypeVariantCollection = new Capture.Variant.DocumentTypeVariantCollection();
            // All four inclusion flags start false. The copy constructor reads
            // IncludeDeviceSettings to decide whether device settings stay in the deployments.
            IncludeRoleMembers = false;
            IncludeDevices = false;
            IncludeDeviceProfiles = false;
            IncludeDeviceSettings = false;
            // Empty deployments and an empty error list for a new package. ConvertToCoreModel and
            // ConvertFromCoreModel both work on these objects in place.
            Deployments = new PackageDeploymentCollection();
            ErrorList = new SpaPackageItemErrorCollection();
            CaptureControlLayouts = new Capture.CaptureControlLayoutIdentityCollection();
            CustomServiceIdentities = new Activities.CustomServiceIdentityCollection();
            CustomServiceGroupIdentities = new Activities.CustomServiceGroupIdentityCollection();
            // Created empty here; ConvertToCoreModel converts it only when its Id is non-empty, so
            // the core object keeps its own default until an Id is set.
            CaptureSolutionIdentity = new CaptureSolutions.CaptureSolutionIdentity();
            ImportConnections = new Capture.Import.ImportConnectionIdentityCollection();
            ImportSources = new Capture.Import.ImportSourceSummaryCollection();
            OAuthServers = new OAuthServer.OAuthServerIdentityCollection();
            DataModels = new Server.DataModelIdentityCollection();
            // Same rule as CaptureSolutionIdentity: converted to the core model only when
            // QuickApp.Id is non-empty.
            QuickApp = new QuickApps.QuickAppIdentity();
            // These collections are converted through ConvertCollectionToCoreModel, which receives
            // the core object's matching collection as its target. Unlike the loops, it does not
            // return items for this class to add.
            PackageItemAssociations = new PackageItemAssociationCollection();
            GlobalVariables = new Variables.SessionVariableIdentityCollection();
            ServerVariables = new Variables.VariableIdentityCollection();
            DotNetReferences = new References.DotNet.DotNetReferenceIdentityCollection();
            CurrencyCodes = new CurrencyCodes.CurrencyCodeCollection();
            BarcodePatchcodeProfiles = new Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentityColleciton();
            // Last assignment of the default constructor. GitFolderName, QuickAppType and
            // ExtensionData are not set here, so they keep their field defaults (null, 0 and
            // null).
            AIAgentProviders = new Integration.GenerativeAI.AIProviderIdentityCollection();
    }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="spaPackageData"></param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
        public SpaPackageData(SpaPackageData spaPackageData)
        {
            // With a null source nothing is assigned: every reference member stays null and every
            // flag false, which differs from the default constructor.
            if (spaPackageData != null)
            {
                // Item collections are created new and empty rather than copied. The copy carries
                // over only options, flags, ProtectAllItems, deployments and the custom service
                // collections.
                Processes = new Sdk.Model.Processes.ProcessIdentityCollection();
                WorkAllocationRules = new WorkAllocation.WorkAllocationRuleIdentityCollection();
                Skins = new Agility.Sdk.Model.Skins.SkinIdentityCollection();
                BusinessRules = new BusinessRules.BusinessRuleIdentityCollection();
                Assets = new Agility.Sdk.Model.Assets.AssetIdentityCollection();
                Forms = new Agility.Sdk.Model.Forms.FormIdentityCollection();
                Navigations = new Agility.Sdk.Model.Navigation.NavigationMenuIdentityCollection();
                Sites = new Agility.Sdk.Model.Forms.SiteIdentityCollection();
                Themes = new Agility.Sdk.Model.Forms.ThemeIdentityCollection();
                Languages = new Agility.Sdk.Model.Server.LanguageCollection();
                Lookups = new Agility.Sdk.Model.Lookups.LookupIdentityCollection();
                Resources = new Sdk.Model.Resources.ResourceIdentity2Collection();
                Entities = new Sdk.Model.Entities.EntityDefinitionIdentityCollection();
                WorkTypes = new WorkQueueDefinitions.WorkQueueDefinitionIdentityCollection();
                Checklists = new Checklists.ChecklistTemplateIdentityCollection();
                Folders = new Agility.Sdk.Model.Capture.FolderTypeIdentityCollection();
                ExtractionGroups = new Capture.DocumentGroupIdentityCollection();
                ClassificationGroups = new Capture.ClassificationGroupIdentityCollection();
                Formatters = new Capture.Formatting.FormatterIdentityCollection();
                FieldValidators = new Capture.Validation.ValidatorIdentityCollection();
                ChecklistItems = new Checklists.ChecklistItemIdentityCollection();
                Events = new Agility.Sdk.Model.BusinessEvents.EventDefinitionIdentityCollection();
                Targets = new Agility.Sdk.Model.BusinessEvents.TargetDefinitionIdentityCollection();
                Alerts = new Agility.Sdk.Model.BusinessEvents.AlertDefinitionIdentityCollection();
                Categories = new Categories.CategoryIdentityCollection();
                ScanVrsProfiles = new Capture.Scanning.ScanVrsProfileIdentityCollection();
                PdfGenerationProfiles = new Capture.PdfGeneration.PdfGenerationProfileIdentityCollection();
                JobSchedules = new JobSchedulers.JobScheduleIdentityCollection();
                RegularExpressions = new Server.RegularExpressionIdentityCollection();
                Personas = new Sdk.Model.Personas.PersonaIdentityCollection();
                // A reference assignment, so both packages hold the same ProcessExportOption
                // object; FormExportOptions, AlertExportOption and SystemExportOptions below work
                // the same way. A change made through either package, including
                // ConvertFromCoreModel loading data into it, shows in both.
                ProcessExportOption = spaPackageData.ProcessExportOption;
                FormExportOptions = spaPackageData.FormExportOptions;
                AlertExportOption = spaPackageData.AlertExportOption;
                SeparationProfiles = new Capture.Separation.SeparationProfileIdentityCollection();
                BarcodePatchcodeProfiles = new Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentityColleciton();
                Queries = new Queries.QueryInfoCollection();
                // Flags are value types and are copied by value, so later changes to one package's
                // flags do not affect the other.
                ShowProcessAssociations = spaPackageData.ShowProcessAssociations;
                ShowFormAssociations = spaPackageData.ShowFormAssociations;
                ShowCategoryAssociations = spaPackageData.ShowCategoryAssociations;
                // Shared with the source by reference like the other option objects, not converted
                // or rebuilt.
                SystemExportOptions = spaPackageData.SystemExportOptions;
                Packages = new SpaPackageIdentityCollection();
                FormTemplates = new Forms.FormTemplateIdentityCollection();
                DocumentConversionProfiles = new Capture.Import.DocConversionProfileIdentityCollection();
                MissingAssociations = new SpaPackageItemCollection();
                ErrorList = new SpaPackageItemErrorCollection();
                ImportConnections = new Capture.Import.ImportConnectionIdentityCollection();
                ImportSources = new Capture.Import.ImportSourceSummaryCollection();
                OAuthServers = new OAuthServer.OAuthServerIdentityCollection();
                DataModels = new Server.DataModelIdentityCollection();
                // A new protection object is created instead of sharing the source's, and only
                // ProtectAllItems is taken over; any other protection data starts at the new
                // object's defaults.
                ProtectedItemsData = new Agility.Sdk.Model.Security.ProtectedItemsData();
                // Reads the source's ProtectedItemsData without a null check, so the source must
                // have a non-null ProtectedItemsData or this line throws NullReferenceException.
                ProtectedItemsData.ProtectAllItems = spaPackageData.ProtectedItemsData.ProtectAllItems;
                DocumentTypeVariantCollection = new Capture.Variant.DocumentTypeVariantCollection();
                CaptureControlLayouts = new Capture.CaptureControlLayoutIdentityCollection();
                CurrencyCodes = new CurrencyCodes.CurrencyCodeCollection();
                // These four flags are copied before the device-settings clean-up further down,
                // which depends on IncludeDeviceSettings already holding the source's value.
                IncludeRoleMembers = spaPackageData.IncludeRoleMembers;
                IncludeDevices = spaPackageData.IncludeDevices;
                IncludeDeviceProfiles = spaPackageData.IncludeDeviceProfiles;
                IncludeDeviceSettings = spaPackageData.IncludeDeviceSettings;
                // Deployments is a separate copy of the source's, made through the core model. The
                // clean-up loop below therefore changes only this instance's deployments.
                Deployments = new PackageDeploymentCollection();
                // When the source has no deployments, this package keeps the empty collection just
                // created, and the clean-up loop has nothing to walk.
                if (spaPackageData.Deployments != null)
                {
                    // A temporary core package serves only as a holder for a core deployment
                    // collection. Its Deployments must be non-null after construction, or the Add
                    // call below throws.
                    var coreCopy = new DalsaTix.Core.Model.SpaPackages.SpaPackageData();
                    // The source's deployments are converted to core objects and then converted
                    // back into a new SDK collection, instead of sharing the source's collection.
                    foreach (var coreDeployment in spaPackageData.Deployments.ConvertToCoreModel())
                    {
                        coreCopy.Deployments.Add(coreDeployment);
                    }
                    // Loads the converted deployments into this package's own collection, which
                    // was created empty a few lines above.
                    Deployments.ConvertFromCoreModel(coreCopy.Deployments);
                }
                // A reference assignment: both packages hold the same custom service collection,
                // so ConvertFromCoreModel on either one loads items into an object the other also
                // holds.
                CustomServiceIdentities = spaPackageData.CustomServiceIdentities;
                // Reads the source's backing field directly instead of its property; the value is
                // the same as the CustomServiceGroupIdentities getter returns, and it is shared by
                // reference as well.
                CustomServiceGroupIdentities = spaPackageData.customServiceGroupIdentities;
                //If package is set to not include settings, remove settings from deployment data.
                if (!this.IncludeDeviceSettings && Deployments != null)
                {
                    // This step has to come after IncludeDeviceSettings is copied above, because
                    // the test reads this instance's flag. It walks this instance's own
                    // Deployments. Every
                    // PackageDeployment in it must have a non-null PackageDeploymentItems, or the
                    // loop throws.
                    foreach (PackageDeployment deployment in Deployments)
                    {
                        // Only a non-null, non-empty settings collection is replaced. For example,
                        // a deployment with three device settings gets an empty collection, while
                        // a deployment with an empty or null collection is left untouched.
                        if (deployment.PackageDeploymentItems.DeviceOverridableSettings != null && deployment.PackageDeploymentItems.DeviceOverridableSettings.Count > 0)
                        {
                            // A new empty collection replaces the reference instead of clearing
                            // the old one, so any other holder of the old collection object keeps
                            // its items.
                            deployment.PackageDeploymentItems.DeviceOverridableSettings = new Devices.DeviceOverridableSettingsCollection();
                        }
                    }
                }
                // Not taken from the source. These identities start as new objects, and
                // ConvertToCoreModel converts CaptureSolutionIdentity and QuickApp only once their
                // Id is non-empty.
                CaptureSolutionIdentity = new CaptureSolutions.CaptureSolutionIdentity();
                QuickApp = new QuickApps.QuickAppIdentity();
                // Members this constructor never assigns, such as Version, GitFolderName,
                // QuickAppType, PackageItemAssociations, GlobalVariables, ServerVariables and
                // DotNetReferences, keep their field defaults. ConvertFromCoreModel skips the last
                // four because it checks this instance's member for null.
                AIAgentProviders = new Integration.GenerativeAI.AIProviderIdentityCollection(); 
            }
        }
        #endregion

        #region public members

        /// <summary>
        /// See <b>PropertyChangedEventHandler</b> documentation in the .Net Framework.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the processes.
        /// </summary>
        /// <value>The processes.</value>
        [DataMember(Name = "Processes", Order = 0, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentityCollection Processes
        {
            // Non-null after the default constructor and empty after the copy constructor.
            // ConvertFromCoreModel loads core processes into this object in place, so it must be
            // non-null whenever the core package has processes.
            get { return processes; }
            set
            {
                processes = value;
                // The name is a string literal and must match the property name exactly, or
                // listeners filtering on the property name will not react. The event is raised
                // even when the same reference is assigned again.
                OnPropertyChanged("Processes");
            }
        }

        /// <summary>
        /// Gets or sets the process export options.
        /// </summary>
        /// <value>The process export options.</value>
        [DataMember(Name = "ProcessExportOption", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessExportOptions2 ProcessExportOption
        {
            // The default constructor creates this option object with
            // ExportExtractionClassificationData set to true. The copy constructor shares the
            // source's instance, so both packages read and write the same options.
            get { return processExportOption; }
            set
            {
                processExportOption = value;
                OnPropertyChanged("ProcessExportOption");
            }
        }

        /// <summary>
        /// Gets or sets the Work Allocation Rules.
        /// </summary>
        /// <value>The Work Allocation Rules.</value>
        [DataMember(Name = "WorkAllocationRules", Order = 2, IsRequired = false)]
        public WorkAllocation.WorkAllocationRuleIdentityCollection WorkAllocationRules
        {
            // ConvertToCoreModel turns each rule into a core WorkAllocationRuleIdentity and adds
            // it to the core package. A null value is skipped rather than failing.
            get { return workAllocationRules; }
            set
            {
                workAllocationRules = value;
                OnPropertyChanged("WorkAllocationRules");
            }
        }

        /// <summary>
        /// Gets or sets the skins.
        /// </summary>
        /// <value>The skins.</value>
        [DataMember(Name = "Skins", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Skins.SkinIdentityCollection Skins
        {
            // ConvertToCoreModel skips a null value here, while ConvertFromCoreModel calls into
            // this object whenever the core package's Skins is non-null.
            get { return skins; }
            set
            {
                skins = value;
                OnPropertyChanged("Skins");
            }
        }

        /// <summary>
        /// Gets or sets the Business Rule.
        /// </summary>
        /// <value>The Business Rule.</value>
        [DataMember(Name = "BusinessRules", Order = 4, IsRequired = false)]
        public BusinessRules.BusinessRuleIdentityCollection BusinessRules
        {
            // ConvertFromCoreModel loads business rules into this same collection object instead
            // of assigning a new one, so no PropertyChanged is raised for BusinessRules during
            // that load.
            get { return businessRules; }
            set
            {
                businessRules = value;
                OnPropertyChanged("BusinessRules");
            }
        }

        /// <summary>
        /// Gets or sets the Assets.
        /// </summary>
        /// <value>The Assets.</value>
        [DataMember(Name = "Assets", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Assets.AssetIdentityCollection Assets
        {
            // Converted item by item into core AssetIdentity objects; the copy constructor starts
            // it empty whatever the source holds.
            get { return assets; }
            set
            {
                assets = value;
                OnPropertyChanged("Assets");
            }
        }

        /// <summary>
        /// Gets or sets the forms.
        /// </summary>
        /// <value>The forms.</value>
        [DataMember(Name = "Forms", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormIdentityCollection Forms
        {
            // Each form converts to a core FormIdentity. The related export options live in the
            // separate FormExportOptions member, which is converted as one object.
            get { return forms; }
            set
            {
                forms = value;
                OnPropertyChanged("Forms");
            }
        }

        /// <summary>
        /// Gets or sets the form export options.
        /// </summary>
        /// <value>The form export options.</value>
        [DataMember(Name = "FormExportOptions", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormExportOptions FormExportOptions
        {
            // The default constructor switches ExportGlobalVariables on. The copy constructor
            // shares the source's instance, and ConvertFromCoreModel loads core options into it in
            // place.
            get { return formExportOptions; }
            set
            {
                formExportOptions = value;
                OnPropertyChanged("FormExportOptions");
            }
        }

        /// <summary>
        /// Gets or sets the Navigation.
        /// </summary>
        /// <value>The Navigation.</value>
        [DataMember(Name = "Navigations", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Navigation.NavigationMenuIdentityCollection Navigations
        {
            // Converted to core NavigationMenuIdentity items; empty in both a new package and a
            // copied one.
            get { return navigations; }
            set
            {
                navigations = value;
                OnPropertyChanged("Navigations");
            }
        }

        /// <summary>
        /// Gets or sets the Site.
        /// </summary>
        /// <value>The Site.</value>
        [DataMember(Name = "Sites", Order = 9, IsRequired = false)]
        public Agility.Sdk.Model.Forms.SiteIdentityCollection Sites
        {
            // Site identities come from the Forms namespace and convert to core SiteIdentity
            // items.
            get { return sites; }
            set
            {
                sites = value;
                OnPropertyChanged("Sites");
            }
        }

        /// <summary>
        /// Gets or sets the Themes.
        /// </summary>
        /// <value>The Themes.</value>
        [DataMember(Name = "Themes", Order = 10, IsRequired = false)]
        public Agility.Sdk.Model.Forms.ThemeIdentityCollection Themes
        {
            // Theme identities come from the Forms namespace as well and convert to core
            // ThemeIdentity items.
            get { return themes; }
            set
            {
                themes = value;
                OnPropertyChanged("Themes");
            }
        }

        /// <summary>
        /// Gets or sets the Languages.
        /// </summary>
        /// <value>The Languages.</value>
        [DataMember(Name = "Languages", Order = 11, IsRequired = false)]
        public Server.LanguageCollection Languages
        {
            // Items convert to core Language objects. Like the identity collections, it is filled
            // in place by ConvertFromCoreModel.
            get { return languages; }
            set
            {
                languages = value;
                OnPropertyChanged("Languages");
            }
        }
        
       /// <summary>
        /// Gets or sets the Lookup.
        /// </summary>
        /// <value>The Lookup.</value>
        [DataMember(Name = "Lookups", Order = 12, IsRequired = false)]
        public Agility.Sdk.Model.Lookups.LookupIdentityCollection Lookups
        {
            // Converted to core LookupIdentity items; a null value is skipped in both directions.
            get { return lookups; }
            set
            {
                lookups = value;
                OnPropertyChanged("Lookups");
            }
        }

       /// <summary>
        /// Gets or sets the Resources.
        /// </summary>
        /// <value>The Resources.</value>
        [DataMember(Name = "Resources", Order = 13, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity2Collection Resources
        {
            // ConvertToCoreModel reads each item as a core ResourceIdentity; the foreach casts
            // each element, so an element of another type would throw InvalidCastException.
            get { return resources; }
            set
            {
                resources = value;
                OnPropertyChanged("Resources");
            }
        }
                
       /// <summary>
        /// Gets or sets the Entity.
        /// </summary>
        /// <value>The Entity.</value>
        [DataMember(Name = "Entities", Order = 14, IsRequired = false)]
        public Entities.EntityDefinitionIdentityCollection Entities
        {
            // Converted to core SPPEntityDefinitionIdentity items. ConvertFromCoreModel passes the
            // core Entities collection to this object's own conversion.
            get { return entities; }
            set
            {
                entities = value;
                OnPropertyChanged("Entities");
            }
        }

        /// <summary>
        /// Gets or sets the Work Queue.
        /// </summary>
        /// <value>The Work Queue.</value>
        [DataMember(Name = "WorkTypes", Order = 15, IsRequired = false)]
        public WorkQueueDefinitions.WorkQueueDefinitionIdentityCollection WorkTypes
        {
            // The property is named WorkTypes but holds work queue definition identities, which
            // ConvertToCoreModel adds to the core package's WorkTypes.
            get { return workTypes; }
            set
            {
                workTypes = value;
                OnPropertyChanged("WorkTypes");
            }
        }
        
        /// <summary>
        /// Gets or sets the Checklist.
        /// </summary>
        /// <value>The Checklist.</value>
        [DataMember(Name = "Checklists", Order = 16, IsRequired = false)]
        public Checklists.ChecklistTemplateIdentityCollection Checklists
        {
            // Checklist templates; the individual checklist items are kept separately in
            // ChecklistItems, and each collection is converted on its own.
            get { return checklists; }
            set
            {
                checklists = value;
                OnPropertyChanged("Checklists");
            }
        }

        /// <summary>
        /// Gets or sets the Folders.
        /// </summary>
        /// <value>The Folders.</value>
        [DataMember(Name = "Folders", Order = 17, IsRequired = false)]
        public Agility.Sdk.Model.Capture.FolderTypeIdentityCollection Folders
        {
            // Folder type identities; each converts to a core FolderTypeIdentity.
            get { return folders; }
            set
            {
                folders = value;
                OnPropertyChanged("Folders");
            }
        }

        /// <summary>
        /// Gets or sets the Extraction Group.
        /// </summary>
        /// <value>The Extraction Group.</value>
        [DataMember(Name = "ExtractionGroups", Order = 18, IsRequired = false)]
        public Capture.DocumentGroupIdentityCollection ExtractionGroups
        {
            // Document group identities stored under the extraction group name; the core package
            // receives them in its ExtractionGroups.
            get { return extractionGroups; }
            set
            {
                extractionGroups = value;
                OnPropertyChanged("ExtractionGroups");
            }
        }

        /// <summary>
        /// Gets or sets the Classification Group.
        /// </summary>
        /// <value>The Classification Group.</value>
        [DataMember(Name = "ClassificationGroups", Order = 19, IsRequired = false)]
        public Capture.ClassificationGroupIdentityCollection ClassificationGroups
        {
            // Converted to core ClassificationGroupIdentity items and, like every collection here,
            // started empty by the copy constructor.
            get { return classificationGroups; }
            set
            {
                classificationGroups = value;
                OnPropertyChanged("ClassificationGroups");
            }
        }


        /// <summary>
        /// Gets or sets the formatter.
        /// </summary>
        /// <value>The formatter.</value>
        [DataMember(Name = "Formatters", Order = 20, IsRequired = false)]
        public Capture.Formatting.FormatterIdentityCollection Formatters
        {
            // Formatter identities from the capture formatting namespace, converted to core
            // FormatterIdentity items.
            get { return formatters; }
            set
            {
                formatters = value;
                OnPropertyChanged("Formatters");
            }
        }
        
        /// <summary>
        /// Gets or sets the ChecklistItem.
        /// </summary>
        /// <value>The ChecklistItem.</value>
        [DataMember(Name = "ChecklistItems", Order = 21, IsRequired = false)]
        public Checklists.ChecklistItemIdentityCollection ChecklistItems
        {
            // Converted to core ChecklistItemIdentity items, independently of the Checklists
            // templates.
            get { return checklistItems; }
            set
            {
                checklistItems = value;
                OnPropertyChanged("ChecklistItems");
            }
        }

        /// <summary>
        /// Gets or sets the Event.
        /// </summary>
        /// <value>The Event.</value>
        [DataMember(Name = "Events", Order = 22, IsRequired = false)]
        public Agility.Sdk.Model.BusinessEvents.EventDefinitionIdentityCollection Events
        {
            // Business event definitions; each converts to a core EventDefinitionIdentity.
            get { return events; }
            set
            {
                events = value;
                OnPropertyChanged("Events");
            }
        }

        /// <summary>
        /// Gets or sets the Targets.
        /// </summary>
        /// <value>The Targets.</value>
        [DataMember(Name = "Targets", Order = 23, IsRequired = false)]
        public Agility.Sdk.Model.BusinessEvents.TargetDefinitionIdentityCollection Targets
        {
            // Target definitions for business events, converted to core TargetDefinitionIdentity
            // items.
            get { return targets; }
            set
            {
                targets = value;
                OnPropertyChanged("Targets");
            }
        }

        /// <summary>
        /// Gets or sets the Alerts.
        /// </summary>
        /// <value>The Alerts.</value>
        [DataMember(Name = "Alerts", Order = 24, IsRequired = false)]
        public Agility.Sdk.Model.BusinessEvents.AlertDefinitionIdentityCollection Alerts
        {
            // Alert definitions. The alert export option is a separate single object, converted by
            // assignment rather than item by item.
            get { return alerts; }
            set
            {
                alerts = value;
                OnPropertyChanged("Alerts");
            }
        }


        /// <summary>
        /// Gets or sets the Alerts export options.
        /// </summary>
        /// <value>The Alerts export options.</value>
        [DataMember(Name = "AlertExportOption", Order = 25, IsRequired = false)]
        public Agility.Sdk.Model.BusinessEvents.AlertExportOptions AlertExportOption
        {
            // Created with its own defaults by the default constructor, with no flag changed. The
            // copy constructor shares the source's instance by reference.
            get { return alertExportOption; }
            set
            {
                alertExportOption = value;
                OnPropertyChanged("AlertExportOption");
            }
        }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        [DataMember(Name = "Categories", Order = 26, IsRequired = false)]
        public Categories.CategoryIdentityCollection Categories
        {
            // Category identities; whether their associations are shown is the separate
            // ShowCategoryAssociations flag.
            get { return categories; }
            set
            {
                categories = value;
                OnPropertyChanged("Categories");
            }
        }

        /// <summary>
        /// Gets or sets the ScanVrs profile.
        /// </summary>
        /// <value>The ScanVrs profile.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Ok", MessageId = "Vrs")]
        [DataMember(Name = "ScanVrsProfiles", Order = 27, IsRequired = false)]
        public Capture.Scanning.ScanVrsProfileIdentityCollection ScanVrsProfiles
        {
            // Scan profile identities, converted to core ScanVrsProfileIdentity items.
            get { return scanVrsProfiles; }
            set
            {
                scanVrsProfiles = value;
                OnPropertyChanged("ScanVrsProfiles");
            }
        }

        /// <summary>
        /// Gets or sets the PDF generation profiles.
        /// </summary>
        /// <value>The PDF generation profiles.</value>
        [DataMember(Name = "PdfGenerationProfiles", Order = 28, IsRequired = false)]
        public Capture.PdfGeneration.PdfGenerationProfileIdentityCollection PdfGenerationProfiles
        {
            // ConvertToCoreModel iterates this collection with an implicitly typed variable, so
            // items are added with whatever type the collection's conversion returns.
            get { return pdfGenerationProfiles; }
            set
            {
                pdfGenerationProfiles = value;
                OnPropertyChanged("PdfGenerationProfiles");
            }
        }

        /// <summary>
        /// Gets or sets the job sechdule.
        /// </summary>
        /// <value>The job sechdule.</value>
        [DataMember(Name = "JobSchedules", Order = 29, IsRequired = false)]
        public JobSchedulers.JobScheduleIdentityCollection JobSchedules
        {
            // Job schedule identities; each converts to a core JobScheduleIdentity.
            get { return jobSchedules; }
            set
            {
                jobSchedules = value;
                OnPropertyChanged("JobSchedules");
            }
        }

        /// <summary>
        /// Gets or sets the regular expression.
        /// </summary>
        /// <value>The regular expression.</value>
        [DataMember(Name = "RegularExpressions", Order = 30, IsRequired = false)]
        public Server.RegularExpressionIdentityCollection RegularExpressions
        {
            // Regular expression identities from the server namespace, converted to core
            // RegularExpressionIdentity items.
            get { return regularExpressions; }
            set
            {
                regularExpressions = value;
                OnPropertyChanged("RegularExpressions");
            }
        }

        /// <summary>
        /// Gets or sets the persona.
        /// </summary>
        /// <value>The persona.</value>
        [DataMember(Name = "Personas", Order = 31, IsRequired = false)]
        public Personas.PersonaIdentityCollection Personas
        {
            // Persona identities; each converts to a core PersonaIdentity.
            get { return personas; }
            set
            {
                personas = value;
                OnPropertyChanged("Personas");
            }
        }

        /// <summary>
        /// Gets or sets the separation profile.
        /// </summary>
        /// <value>The separation profile.</value>
        [DataMember(Name = "SeparationProfiles", Order = 32, IsRequired = false)]
        public Sdk.Model.Capture.Separation.SeparationProfileIdentityCollection SeparationProfiles
        {
            // Separation profile identities, converted to core SeparationProfileIdentity items.
            get { return separationProfiles; }
            set
            {
                separationProfiles = value;
                OnPropertyChanged("SeparationProfiles");
            }
        }

        /// <summary>
        /// Gets or sets the Queries.
        /// </summary>
        /// <value>The Queries.</value>
        [DataMember(Name = "Queries", Order = 33, IsRequired = false)]
        public Queries.QueryInfoCollection Queries
        {
            // Holds QueryInfo objects rather than identities; each converts to a core QueryInfo.
            get { return queries; }
            set
            {
                queries = value;
                OnPropertyChanged("Queries");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show process associations].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [show process associations]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "ShowProcessAssociations", Order = 34, IsRequired = false)]
        public bool ShowProcessAssociations
        {
            // True in a new package. Copied as a value by the copy constructor and by both
            // conversion methods, so all four paths keep it.
            get { return showProcessAssociations; }
            set
            {
                showProcessAssociations = value;
                OnPropertyChanged("ShowProcessAssociations");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show form associations].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [show form associations]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "ShowFormAssociations", Order = 35, IsRequired = false)]
        public bool ShowFormAssociations
        {
            // True in a new package and carried as a value through copying and both conversions,
            // like ShowProcessAssociations.
            get { return showFormAssociations; }
            set
            {
                showFormAssociations = value;
                OnPropertyChanged("ShowFormAssociations");
            }
        }

        /// <summary>
        /// Gets or sets the system export options.
        /// </summary>
        /// <value>The system export options.</value>
        [DataMember(Name = "SystemExportOptions", Order = 36, IsRequired = false)]
        public Server.SystemExportOptions SystemExportOptions
        {
            // Converted as one object by ConvertToCoreModel and loaded in place by
            // ConvertFromCoreModel. In a copied package it is the same instance as the source's.
            get { return systemExportOptions; }
            set
            {
                systemExportOptions = value;
                OnPropertyChanged("SystemExportOptions");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show category associations].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [show category associations]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "ShowCategoryAssociations", Order = 37, IsRequired = false)]
        public bool ShowCategoryAssociations
        {
            // False in a new package, unlike the other two show flags. Copied as a value
            // everywhere.
            get { return showCategoryAssociations; }
            set
            {
                showCategoryAssociations = value;
                OnPropertyChanged("ShowCategoryAssociations");
            }
        }

        /// <summary>
        /// Gets or sets the Packages.
        /// </summary>
        /// <value>The Packages.</value>
        [DataMember(Name = "Packages", Order = 38, IsRequired = false)]
        public SpaPackageIdentityCollection Packages
        {
            // Identities of other packages; each converts to a core SpaPackageIdentity.
            get { return packages; }
            set
            {
                packages = value;
                OnPropertyChanged("Packages");
            }
        }

        /// <summary>
        /// Gets or sets the protection Data.
        /// </summary>
        /// <value>The protection Data.</value>
        [DataMember(Name = "ProtectedItemsData", Order = 39, IsRequired = false)]
        public Agility.Sdk.Model.Security.ProtectedItemsData ProtectedItemsData
        {
            // The copy constructor builds a new instance and copies only ProtectAllItems.
            // ConvertToCoreModel replaces the core object's protection data with a converted one
            // when this is non-null.
            get { return protectedItemsData; }
            set
            {
                protectedItemsData = value;
                OnPropertyChanged("ProtectedItemsData");
            }
        }

        /// <summary>
        /// Gets or sets the Version.
        /// </summary>
        /// <value>The Version.</value>
        [DataMember(Name = "Version", Order = 40, IsRequired = false)]
        public string Version
        {
            // An empty string in a new package and null after the copy constructor. Neither
            // ConvertToCoreModel nor ConvertFromCoreModel reads or writes it, so it travels only
            // through data contract serialization.
            get { return version; }
            set
            {
                version = value;
                OnPropertyChanged("Version");
            }
        }

        /// <summary>
        /// Gets or sets the MissingAssociations.
        /// </summary>
        /// <value>The MissingAssociations.</value>
        [DataMember(Name = "MissingAssociations", Order = 41, IsRequired = false)]
        public SpaPackageItemCollection MissingAssociations
        {
            // Converted to core SpaPackageItem items. The copy constructor starts it empty, so a
            // copy reports no missing associations until it is filled again.
            get { return missingAssociations; }
            set
            {
                missingAssociations = value;
                OnPropertyChanged("MissingAssociations");
            }
        }

        
        /// <summary>
        /// Gets or sets the Document Type Variant.
        /// </summary>
        /// <value>The Document Type Variant.</value>
        [DataMember(Name = "DocumentTypeVariantCollection", Order = 42, IsRequired = false)]
        public Capture.Variant.DocumentTypeVariantCollection DocumentTypeVariantCollection
        {
            // Document type variants; ConvertToCoreModel adds each converted variant to the core
            // package's collection of the same name.
            get { return documentTypeVariantCollection; }
            set
            {
                documentTypeVariantCollection = value;
                OnPropertyChanged("DocumentTypeVariantCollection");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the package includes Role Memberships.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if package includes Role Memberships; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "IncludeRoleMembers", Order = 43, IsRequired = false)]
        public bool IncludeRoleMembers
        {
            // False in a new package; copied as a value in the copy constructor and in both
            // conversions.
            get { return includeRoleMembers; }
            set
            {
                includeRoleMembers = value;
                OnPropertyChanged("IncludeRoleMembers");
            }
        }

        /// <summary>
        /// Gets or sets Deployments
        /// </summary>
        /// <value>
        /// Deployment data.
        /// </value>
        [DataMember(Name = "Deployments", Order = 44, IsRequired = false)]
        public PackageDeploymentCollection Deployments
        {
            // The copy constructor gives this instance its own copy of the source's collection and
            // may replace device settings inside its deployments.
            get { return deployments; }
            // ConvertToCoreModel adds every converted deployment to the core package when this is
            // non-null. A collection assigned here after copy construction is kept as given,
            // without the device-settings clean-up.
            set
            {
                deployments = value;
                OnPropertyChanged("Deployments");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [contain devices].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [contain devices]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "IncludeDevices", Order = 45, IsRequired = false)]
        public bool IncludeDevices
        {
            // False in a new package; carried as a value through copying and both conversions.
            get { return includeDevices; }
            set 
            { 
                includeDevices = value;
                OnPropertyChanged("IncludeDevices");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [include device profiles].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [contain device profiles]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "IncludeDeviceProfiles", Order = 46, IsRequired = false)]
        public bool IncludeDeviceProfiles
        {
            // ConvertToCoreModel reads the backing field for this flag rather than the property;
            // both give the same value.
            get { return includeDeviceProfiles; }
            set 
            { 
                includeDeviceProfiles = value;
                OnPropertyChanged("IncludeDeviceProfiles");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [include device settings].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [include device settings]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "IncludeDeviceSettings", Order = 47, IsRequired = false)]
        public bool IncludeDeviceSettings
        {
            // False in a new package. When false during copy construction, device settings are
            // removed from the copied deployments.
            get { return includeDeviceSettings; }
            set
            {
                includeDeviceSettings = value;
                OnPropertyChanged("IncludeDeviceSettings");
            }
        }

        /// <summary>
        /// Gets or sets the document conversion profiles.
        /// </summary>
        /// <value>The document conversion profiles.</value>
        [DataMember(Name = "DocumentConversionProfiles", Order = 48, IsRequired = false)]
        public Capture.Import.DocConversionProfileIdentityCollection DocumentConversionProfiles
        {
            // Document conversion profiles; ConvertToCoreModel adds each converted profile using
            // an implicitly typed loop variable.
            get { return documentConversionProfiles; }
            set
            {
                documentConversionProfiles = value;
                OnPropertyChanged("DocumentConversionProfiles");
            }
        }

        /// <summary>
        /// Gets or sets the form templates.
        /// </summary>
        [DataMember(Name = "FormTemplates", Order = 49, IsRequired = false)]
        public Forms.FormTemplateIdentityCollection FormTemplates
        {
            // Form templates; each converts to a core FormTemplateIdentity. Present in a copied
            // package as an empty collection.
            get { return formTemplates; }
            set
            {
                formTemplates = value;
                OnPropertyChanged("FormTemplates");
            }
        }

        /// <summary>
        /// Gets or sets all the package errors
        /// </summary>
        /// <value>
        /// All package errors.
        /// </value>
        [DataMember(Name = "ErrorList", Order = 50, IsRequired = false)]
        public SpaPackageItemErrorCollection ErrorList
        {
            // ConvertToCoreModel walks this collection directly and converts each error on its
            // own, while ConvertFromCoreModel hands the whole core list to this collection's
            // conversion.
            get { return errorList; }
            set
            {
                errorList = value;
                OnPropertyChanged("ErrorList");
            }
        }

        /// <summary>
        /// Gets or sets capture control layouts.
        /// </summary>
        [DataMember(Name = "CaptureControlLayouts", Order = 51, IsRequired = false)]
        public Capture.CaptureControlLayoutIdentityCollection CaptureControlLayouts { get; set; }

        /// <summary>
        /// Gets or sets the Custom Service Identities.
        /// </summary>
        /// <value>The Custom Service Identities.</value>
        [DataMember(Name = "CustomServiceIdentities", Order = 52, IsRequired = false)]
        public Activities.CustomServiceIdentityCollection CustomServiceIdentities
        {
            // Shared by reference in a copied package, so items loaded through either package
            // appear in both.
            get { return customServiceIdentities; }
            set
            {
                customServiceIdentities = value;
                OnPropertyChanged("CustomServiceIdentities");
            }
        }

        /// <summary>
        /// Gets or sets the Custom Service Group Identities.
        /// </summary>
        /// <value>The Custom Service Group Identities.</value>
        [DataMember(Name = "CustomServiceGroupIdentities", Order = 53, IsRequired = false)]
        public Activities.CustomServiceGroupIdentityCollection CustomServiceGroupIdentities
        {
            // Shared by reference in a copied package like CustomServiceIdentities; the copy
            // constructor reads the source's backing field to get it.
            get { return customServiceGroupIdentities; }
            set
            {
                customServiceGroupIdentities = value;
                OnPropertyChanged("CustomServiceGroupIdentities");
            }
        }


        /// <summary>
        /// Gets or sets the field validator.
        /// </summary>
        /// <value>The field validator.</value>
        [DataMember(Name = "FieldValidators", Order = 54, IsRequired = false)]
        public Capture.Validation.ValidatorIdentityCollection FieldValidators
        {
            // Field validator identities; each converts to a core ValidatorIdentity.
            get { return fieldValidators; }
            set
            {
                fieldValidators = value;
                OnPropertyChanged("FieldValidators");
            }
        }

       /// <summary>
        /// Gets or sets the Capture Solution Identity.
        /// </summary>
        /// <value>The Capture Solution Identity.</value>
        [DataMember(Name = "CaptureSolutionIdentity", Order = 55, IsRequired = false)]
        public CaptureSolutions.CaptureSolutionIdentity CaptureSolutionIdentity
        {
            // Converted to the core model only when its Id is non-empty, and loaded from it only
            // when the core Id is non-empty. With a null or empty Id, the other side keeps its own
            // value.
            get { return captureSolutionIdentity; }
            set
            {
                captureSolutionIdentity = value;
                OnPropertyChanged("CaptureSolutionIdentity");
            }
        }

        /// <summary>
        /// Gets or sets the import connections.
        /// </summary>
        [DataMember(Name = "ImportConnections", Order = 56, IsRequired = false)]
        public Capture.Import.ImportConnectionIdentityCollection ImportConnections { get; set; }

        /// <summary>
        /// Gets or sets the import sources.
        /// </summary>
        [DataMember(Name = "ImportSources", Order = 57, IsRequired = false)]
        public Capture.Import.ImportSourceSummaryCollection ImportSources { get; set; }

        /// <summary>
        /// Gets or sets the OAuth Servers.
        /// </summary>
        [DataMember(Name = "OAuthServers", Order = 58, IsRequired = false)]
        public OAuthServer.OAuthServerIdentityCollection OAuthServers { get; set; }

        /// <summary>
        /// Gets or sets the Data Models.
        /// </summary>
        [DataMember(Name = "DataModels", Order = 59, IsRequired = false)]
        public Agility.Sdk.Model.Server.DataModelIdentityCollection DataModels { get; set; }

        /// <summary>
        /// Gets or sets the Quick App Identity.
        /// </summary>
        /// <value>The Quick App Identity.</value>
        [DataMember(Name = "QuickApp", Order = 60, IsRequired = false)]
        public QuickApps.QuickAppIdentity QuickApp { get; set; }

        /// <summary>
        /// Source control folder name - representative of this system.
        /// </summary>
        [DataMember(Name = "GitFolderName", Order = 61, IsRequired = false)]
        public string GitFolderName { get; set; }

        /// <summary>
        /// Gets or sets the PackageItemAssociations.
        /// </summary>
        [DataMember(Name = "PackageItemAssociations", Order = 62, IsRequired = false)]
        public PackageItemAssociationCollection PackageItemAssociations { get; set; }

        /// <summary>
        /// Gets or sets the GlobalVariables.
        /// </summary>
        [DataMember(Name = "GlobalVariables", Order = 63, IsRequired = false)]
        public Variables.SessionVariableIdentityCollection GlobalVariables { get; set; }

        /// <summary>
        /// Gets or sets the ServerVariables.
        /// </summary>
        [DataMember(Name = "ServerVariables", Order = 64, IsRequired = false)]
        public Variables.VariableIdentityCollection ServerVariables { get; set; }

        /// <summary>
        /// Gets or sets the DotNetReferences.
        /// </summary>
        [DataMember(Name = "DotNetReferences", Order = 65, IsRequired = false)]
        public References.DotNet.DotNetReferenceIdentityCollection DotNetReferences { get; set; }

        /// <summary>
        /// Gets or sets the CurrencyCodes.
        /// </summary>
        [DataMember(Name = "CurrencyCodes", Order = 66, IsRequired = false)]
        public CurrencyCodes.CurrencyCodeCollection CurrencyCodes { get; set; }

        /// <summary>
        /// Gets or sets the BarcodePatchcodeProfiles.
        /// </summary>
        [DataMember(Name = "BarcodePatchcodeProfiles", Order = 67, IsRequired = false)]
        public Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentityColleciton BarcodePatchcodeProfiles { get; set; }
        
        /// <summary>
        /// Gets or sets the QuickAppType.
        /// </summary>
        [DataMember(Name = "QuickAppType", Order = 68, IsRequired = false)]
        public short QuickAppType { get; set; }

    /// <summary>
    /// Gets or sets the AIAgentProviders.
    /// </summary>
    [DataMember(Name = "AIAgentProviders", Order = 69, IsRequired = false)]
    public Integration.GenerativeAI.AIProviderIdentityCollection AIAgentProviders { get; set; }

        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>
        /// <value>The extension data object.</value>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region conversion routines

        /// <summary>
        /// This static function will return the "Core Model" object that
        /// has the same datamembers as this object.
        /// </summary>
        /// <returns>
        /// returns reference to the "Core Model" object
        /// </returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "Required")]
        public DalsaTix.Core.Model.SpaPackages.SpaPackageData ConvertToCoreModel()
        {
            // The result is a new core object, and each loop adds into its collections. The core
            // constructor must leave those collections non-null, or the first Add on a missing one
            // throws. This instance itself is not changed.
            var objectToReturn = new DalsaTix.Core.Model.SpaPackages.SpaPackageData();

            // A null member is skipped and the core object keeps its own default for that member;
            // an empty collection adds no items. Each block writes a different core member, so the
            // order of the blocks does not change the result.
            if (Processes != null)
            {
                // The explicitly typed loop variable casts each converted element, so an element
                // of a different type would throw InvalidCastException.
                foreach (DalsaTix.Core.Model.Processes.ProcessIdentity processIdentity in Processes.ConvertToCoreModel())
                {
                    objectToReturn.Processes.Add(processIdentity);
                }
            }

            if (ProcessExportOption != null)
            {
                // Option objects are converted as a whole and replace the core object's value,
                // instead of being merged item by item.
                objectToReturn.ProcessExportOption = ProcessExportOption.ConvertToCoreModel();
            }

            if (WorkAllocationRules != null)
            {
                foreach (DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentity workAllocationRuleIdentity in WorkAllocationRules.ConvertToCoreModel())
                {
                    objectToReturn.WorkAllocationRules.Add(workAllocationRuleIdentity);
                }
            }

            if (Skins != null)
            {
                foreach (DalsaTix.Core.Model.Skins.SkinIdentity skinIdentity in Skins.ConvertToCoreModel())
                {
                    objectToReturn.Skins.Add(skinIdentity);
                }
            }

            if (BusinessRules != null)
            {
                foreach (DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity businessRuleIdentity in BusinessRules.ConvertToCoreModel())
                {
                    objectToReturn.BusinessRules.Add(businessRuleIdentity);
                }
            }

            // Custom service collections are converted here between business rules and assets.
            // Like every block, each one reads and writes only its own member.
            if (CustomServiceIdentities != null)
            {
                foreach (DalsaTix.Core.Model.Activities.CustomServiceIdentity customServiceIdentity in CustomServiceIdentities.ConvertToCoreModel())
                {
                    objectToReturn.CustomServiceIdentities.Add(customServiceIdentity);
                }
            }

            if (CustomServiceGroupIdentities != null)
            {
                foreach (DalsaTix.Core.Model.Activities.CustomServiceGroupIdentity customServiceGroupIdentity in CustomServiceGroupIdentities.ConvertToCoreModel())
                {
                    objectToReturn.CustomServiceGroupIdentities.Add(customServiceGroupIdentity);
                }
            }


            if (Assets != null)
            {
                foreach (DalsaTix.Core.Model.Assets.AssetIdentity assetIdentity in Assets.ConvertToCoreModel())
                {
                    objectToReturn.Assets.Add(assetIdentity);
                }
            }


            if (Forms != null)
            {
                foreach (DalsaTix.Core.Model.Forms.FormIdentity formidentity in Forms.ConvertToCoreModel())
                {
                    objectToReturn.Forms.Add(formidentity);
                }
            }

            if (FormExportOptions != null)
            {
                // Replaces the core package's form export options with a converted copy of this
                // instance's, including ExportGlobalVariables.
                objectToReturn.FormExportOptions = FormExportOptions.ConvertToCoreModel();
            }

            if (Navigations != null)
            {
                foreach (DalsaTix.Core.Model.Navigation.NavigationMenuIdentity navigationMenuIdentity in Navigations.ConvertToCoreModel())
                {
                    objectToReturn.Navigations.Add(navigationMenuIdentity);
                }
            }

            if (Sites != null)
            {
                foreach (DalsaTix.Core.Model.Forms.SiteIdentity siteIdentity in Sites.ConvertToCoreModel())
                {
                    objectToReturn.Sites.Add(siteIdentity);
                }
            }


            if (Themes != null)
            {
                foreach (DalsaTix.Core.Model.Forms.ThemeIdentity themeIdentity in Themes.ConvertToCoreModel())
                {
                    objectToReturn.Themes.Add(themeIdentity);
                }
            }

            if (Languages != null)
            {
                // Languages are added as core Language objects, not identities, because the
                // collection itself holds languages.
                foreach (DalsaTix.Core.Model.Server.Language language in Languages.ConvertToCoreModel())
                {
                    objectToReturn.Languages.Add(language);
                }
            }
            
            if (Lookups != null)
            {
                foreach (DalsaTix.Core.Model.Lookups.LookupIdentity lookupIdentity in Lookups.ConvertToCoreModel())
                {
                    objectToReturn.Lookups.Add(lookupIdentity);
                }
            }

            if (Resources != null)
            {
                foreach (DalsaTix.Core.Model.Resources.ResourceIdentity resourceIdentity in Resources.ConvertToCoreModel())
                {
                    objectToReturn.Resources.Add(resourceIdentity);
                }
            }

            if (Entities != null)
            {
                // Entity items arrive as core SPPEntityDefinitionIdentity objects and are added to
                // the core Entities collection.
                foreach (DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity entityDefinitionIdentity in Entities.ConvertToCoreModel())
                {
                    objectToReturn.Entities.Add(entityDefinitionIdentity);
                }
            }

            if (WorkTypes != null)
            {
                foreach (DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity workQueueDefinitionIdentity in WorkTypes.ConvertToCoreModel())
                {
                    objectToReturn.WorkTypes.Add(workQueueDefinitionIdentity);
                }
            }

            if (Checklists != null)
            {
                foreach (DalsaTix.Core.Model.Checklists.ChecklistTemplateIdentity checklistTemplateIdentity in Checklists.ConvertToCoreModel())
                {
                    objectToReturn.Checklists.Add(checklistTemplateIdentity);
                }
            }

            if (Folders != null)
            {
                foreach (DalsaTix.Core.Model.Capture.FolderTypeIdentity folderTypeIdentity in Folders.ConvertToCoreModel())
                {
                    objectToReturn.Folders.Add(folderTypeIdentity);
                }
            }

            if (ExtractionGroups != null)
            {
                foreach (DalsaTix.Core.Model.Capture.DocumentGroupIdentity documentGroupIdentity in ExtractionGroups.ConvertToCoreModel())
                {
                    objectToReturn.ExtractionGroups.Add(documentGroupIdentity);
                }
            }

            if (ClassificationGroups != null)
            {
                foreach (DalsaTix.Core.Model.Capture.ClassificationGroupIdentity classificationgroupIdentity in ClassificationGroups.ConvertToCoreModel())
                {
                    objectToReturn.ClassificationGroups.Add(classificationgroupIdentity);
                }
            }



            if (Formatters != null)
            {
                foreach (DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity formatteridentity in Formatters.ConvertToCoreModel())
                {
                    objectToReturn.Formatters.Add(formatteridentity);
                }
            }

            if (FieldValidators != null)
            {
                foreach (DalsaTix.Core.Model.Capture.Validation.ValidatorIdentity fieldValidator in FieldValidators.ConvertToCoreModel())
                {
                    objectToReturn.FieldValidators.Add(fieldValidator);
                }
            }

            if (ChecklistItems != null)
            {
                foreach (DalsaTix.Core.Model.Checklists.ChecklistItemIdentity checklistItemIdentity in ChecklistItems.ConvertToCoreModel())
                {
                    objectToReturn.ChecklistItems.Add(checklistItemIdentity);
                }
            }

            if (Events != null)
            {
                foreach (DalsaTix.Core.Model.BusinessEvents.EventDefinitionIdentity eventDefinitionIdentity in Events.ConvertToCoreModel())
                {
                    objectToReturn.Events.Add(eventDefinitionIdentity);
                }
            }

            if (Targets != null)
            {
                foreach (DalsaTix.Core.Model.BusinessEvents.TargetDefinitionIdentity targetDefinitionIdentity in Targets.ConvertToCoreModel())
                {
                    objectToReturn.Targets.Add(targetDefinitionIdentity);
                }
            }

            if (Alerts != null)
            {
                foreach (DalsaTix.Core.Model.BusinessEvents.AlertDefinitionIdentity alertDefinitionIdentity in Alerts.ConvertToCoreModel())
                {
                    objectToReturn.Alerts.Add(alertDefinitionIdentity);
                }
            }

            if (AlertExportOption != null)
            {
                // Replaces the core alert export option with a converted one. When null, the core
                // object's own option stays.
                objectToReturn.AlertExportOption = AlertExportOption.ConvertToCoreModel();
            }

            if (Categories != null)
            {
                foreach (DalsaTix.Core.Model.Categories.CategoryIdentity categoryIdentity in Categories.ConvertToCoreModel())
                {
                    objectToReturn.Categories.Add(categoryIdentity);
                }
            }

            if (ScanVrsProfiles != null)
            {
                foreach (DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentity scanVrsProfileIdentity in ScanVrsProfiles.ConvertToCoreModel())
                {
                    objectToReturn.ScanVrsProfiles.Add(scanVrsProfileIdentity);
                }
            }

            if (PdfGenerationProfiles != null)
            {
                // The implicitly typed variable takes whatever element type the conversion
                // returns, so there is no cast here.
                foreach (var pdfGenerationProfileIdentity in PdfGenerationProfiles.ConvertToCoreModel())
                {
                    objectToReturn.PdfGenerationProfiles.Add(pdfGenerationProfileIdentity);
                }
            }

            if (DocumentConversionProfiles != null)
            {
                foreach (var documentConversionProfileIdentity in DocumentConversionProfiles.ConvertToCoreModel())
                {
                    objectToReturn.DocumentConversionProfiles.Add(documentConversionProfileIdentity);
                }
            }

            if (JobSchedules != null)
            {
                foreach (DalsaTix.Core.Model.JobSchedulers.JobScheduleIdentity jobScheduleIdentity in JobSchedules.ConvertToCoreModel())
                {
                    objectToReturn.JobSchedules.Add(jobScheduleIdentity);
                }
            }

            if (RegularExpressions != null)
            {
                foreach (DalsaTix.Core.Model.Server.RegularExpressionIdentity regularExpressionIdentity in RegularExpressions.ConvertToCoreModel())
                {
                    objectToReturn.RegularExpressions.Add(regularExpressionIdentity);
                }
            }

            if (Personas != null)
            {
                foreach (DalsaTix.Core.Model.Personas.PersonaIdentity personaIdentity in Personas.ConvertToCoreModel())
                {
                    objectToReturn.Personas.Add(personaIdentity);
                }
            }

            if (SeparationProfiles != null)
            {
                foreach (DalsaTix.Core.Model.Capture.Separation.SeparationProfileIdentity separationProfileIdentity in SeparationProfiles.ConvertToCoreModel())
                {
                    objectToReturn.SeparationProfiles.Add(separationProfileIdentity);
                }
            }

            if (BarcodePatchcodeProfiles != null)
            {
                foreach (DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity barcodeprofileidentity in BarcodePatchcodeProfiles.ConvertToCoreModel())
                {
                    objectToReturn.BarcodePatchcodeProfiles.Add(barcodeprofileidentity);
                }
            }

            if (Queries != null)
            {
                foreach (DalsaTix.Core.Model.Queries.QueryInfo qi in Queries.ConvertToCoreModel())
                {
                    objectToReturn.Queries.Add(qi);
                }
            }

            if (MissingAssociations != null)
            {
                foreach (DalsaTix.Core.Model.SpaPackages.SpaPackageItem spaPackageItem in MissingAssociations.ConvertToCoreModel())
                {
                    objectToReturn.MissingAssociations.Add(spaPackageItem);
                }
            }

            // The flags are copied unconditionally, so the core package always ends up with this
            // instance's values, including false.
            objectToReturn.ShowProcessAssociations = ShowProcessAssociations;
            objectToReturn.ShowFormAssociations = ShowFormAssociations;
            objectToReturn.ShowCategoryAssociations = ShowCategoryAssociations;
            objectToReturn.IncludeRoleMembers = IncludeRoleMembers;
            objectToReturn.IncludeDevices = IncludeDevices;
            // Reads the backing field rather than the property; the result is the same as the
            // getter would return.
            objectToReturn.IncludeDeviceProfiles = includeDeviceProfiles;
            objectToReturn.IncludeDeviceSettings = IncludeDeviceSettings;

            if (FormTemplates != null)
            {
                foreach (DalsaTix.Core.Model.Forms.FormTemplateIdentity id in FormTemplates.ConvertToCoreModel())
                {
                    objectToReturn.FormTemplates.Add(id);
                }
            }
            if (SystemExportOptions != null)
            {
                // Converted as one object, replacing the core package's system export options.
                objectToReturn.SystemExportOptions = SystemExportOptions.ConvertToCoreModel();
            }

            if (Packages != null)
            {
                foreach (DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity spapackageid in Packages.ConvertToCoreModel())
                {
                    objectToReturn.Packages.Add(spapackageid);
                }
            }

            if (CaptureControlLayouts != null)
            {
                foreach (DalsaTix.Core.Model.Capture.CaptureControlLayoutIdentity layoutid in CaptureControlLayouts.ConvertToCoreModel())
                {
                    objectToReturn.CaptureControlLayouts.Add(layoutid);
                }
            }

            if (ProtectedItemsData != null)
            {
                // Replaces the core protection data with a converted copy when this instance has
                // one.
                objectToReturn.ProtectedItemsData = ProtectedItemsData.ConvertToCoreModel();
            }

            if (DocumentTypeVariantCollection != null)
            {
                foreach(var docVariant in DocumentTypeVariantCollection.ConvertToCoreModel())
                {
                    objectToReturn.DocumentTypeVariantCollection.Add(docVariant);
                }
            }

            if (Deployments != null)
            {
                foreach (var deployment in Deployments.ConvertToCoreModel())
                {
                    objectToReturn.Deployments.Add(deployment);
                }
            }

            if (ErrorList != null)
            {
                // Converted error by error through each SpaPackageItemError's own conversion, not
                // through a collection-level call.
                foreach (SpaPackageItemError errorItem in ErrorList)
                {
                    objectToReturn.ErrorList.Add(errorItem.ConvertToCoreModel());
                } 
            }

            // Converted only when the identity exists and its Id is non-empty. For example, an
            // identity with Id "" leaves the core object's own CaptureSolutionIdentity in place.
            if (CaptureSolutionIdentity != null && !string.IsNullOrEmpty(CaptureSolutionIdentity.Id))
            {
                objectToReturn.CaptureSolutionIdentity = CaptureSolutionIdentity.ConvertToCoreModel();
            }

            if (ImportConnections != null)
            {
                foreach (var importConnection in ImportConnections.ConvertToCoreModel())
                {
                    objectToReturn.ImportConnections.Add(importConnection);
                }
            }
            if (ImportSources != null)
            {
                foreach (var importSource in ImportSources.ConvertToCoreModel())
                {
                    objectToReturn.ImportSources.Add(importSource);
                }
            }

            if (OAuthServers != null)
            {
                foreach (var item in OAuthServers.ConvertToCoreModel())
                {
                    objectToReturn.OAuthServers.Add(item);
                }
            }

            if (DataModels != null)
            {
                foreach (var dataModel in DataModels.ConvertToCoreModel())
                {
                    objectToReturn.DataModels.Add(dataModel);
                }
            }

            // Same Id test as CaptureSolutionIdentity: a QuickApp with a null or empty Id is not
            // converted.
            if (QuickApp != null && !string.IsNullOrEmpty(QuickApp.Id))
            {
                objectToReturn.QuickApp = QuickApp.ConvertToCoreModel();
            }

            // The short value is cast to the core enum without any range check, so a number with
            // no named enum member passes through unchanged.
            objectToReturn.QuickAppType = (DalsaTix.Core.Model.Enumerations.QuickAppType)QuickAppType;

            if (AIAgentProviders != null)
            {
                // Passes the core object's collection in as the target, unlike the loops above,
                // which receive converted items and add them here.
                AIAgentProviders.ConvertCollectionToCoreModel(objectToReturn.AIAgentProviders);
            }
            
            // Copied as is, including null.
            objectToReturn.GitFolderName = GitFolderName;

            if (PackageItemAssociations != null)
            {
                PackageItemAssociations.ConvertCollectionToCoreModel(objectToReturn.PackageItemAssociations);
            }

            if (GlobalVariables != null)
            {
                GlobalVariables.ConvertCollectionToCoreModel(objectToReturn.GlobalVariables);
            }

            if (ServerVariables != null)
            {
                ServerVariables.ConvertCollectionToCoreModel(objectToReturn.ServerVariables);
            }

            if(DotNetReferences != null)
            {
                DotNetReferences.ConvertCollectionToCoreModel(objectToReturn.DotNetReferences);
            }

            if(CurrencyCodes != null)
            {
                CurrencyCodes.ConvertCollectionToCoreModel(objectToReturn.CurrencyCodes);
            }


            // Every member converted above now sits on the new core object. Version is not among
            // them.
            return objectToReturn;
        }

        /// <summary>
        /// This object attempts to fill itself up with data coming from the
        /// "Core Model" object.
        /// </summary>
        /// <param name="coreModelObject">core model object</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.SpaPackageData coreModelObject)
        {
            // The argument is checked by ArgumentValidator.ValidateForNotNull before any of its
            // members is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core member leaves this instance's member as it was. A non-null core member
            // is loaded into this instance's existing object, so that member must be non-null
            // first; a deserialized instance lacking it in the payload has null here.
            if (coreModelObject.Processes != null)
            {
                // Loads data into the existing collection object through its own conversion rather
                // than through the setter, so no PropertyChanged is raised for Processes.
                Processes.ConvertFromCoreModel(coreModelObject.Processes);
            }

            if (coreModelObject.ProcessExportOption != null)
            {
                // Loads core options into the existing object. In a copied package this object is
                // shared with the source, so the source sees the new values too.
                ProcessExportOption.ConvertFromCoreModel(coreModelObject.ProcessExportOption);
            }

            if (coreModelObject.WorkAllocationRules != null)
            {
                WorkAllocationRules.ConvertFromCoreModel(coreModelObject.WorkAllocationRules);
            }

            if (coreModelObject.Skins != null)
            {
                Skins.ConvertFromCoreModel(coreModelObject.Skins);
            }

            if (coreModelObject.BusinessRules != null)
            {
                BusinessRules.ConvertFromCoreModel(coreModelObject.BusinessRules);
            }

            if (coreModelObject.CustomServiceIdentities != null)
            {
                // In a copied package this collection is the source's instance, so loaded items
                // also appear in the source.
                CustomServiceIdentities.ConvertFromCoreModel(coreModelObject.CustomServiceIdentities);
            }

            if (coreModelObject.CustomServiceGroupIdentities != null)
            {
                CustomServiceGroupIdentities.ConvertFromCoreModel(coreModelObject.CustomServiceGroupIdentities);
            }

            if (coreModelObject.Assets != null)
            {
                Assets.ConvertFromCoreModel(coreModelObject.Assets);
            }

            if (coreModelObject.Forms != null)
            {
                Forms.ConvertFromCoreModel(coreModelObject.Forms);
            }

            if (coreModelObject.FormExportOptions != null)
            {
                FormExportOptions.ConvertFromCoreModel(coreModelObject.FormExportOptions);
            }

            if (coreModelObject.Navigations != null)
            {
                Navigations.ConvertFromCoreModel(coreModelObject.Navigations);
            }

            if (coreModelObject.Sites != null)
            {
                Sites.ConvertFromCoreModel(coreModelObject.Sites);
            }
            if (coreModelObject.Themes != null)
            {
                Themes.ConvertFromCoreModel(coreModelObject.Themes);
            }

            if (coreModelObject.Languages != null)
            {
                Languages.ConvertFromCoreModel(coreModelObject.Languages);
            }

            if (coreModelObject.Lookups != null)
            {
                Lookups.ConvertFromCoreModel(coreModelObject.Lookups);
            }

            if (coreModelObject.Resources != null)
            {
                Resources.ConvertFromCoreModel(coreModelObject.Resources);
            }


            if (coreModelObject.Entities != null)
            {
                Entities.ConvertFromCoreModel(coreModelObject.Entities);
            }

            if (coreModelObject.WorkTypes != null)
            {
                WorkTypes.ConvertFromCoreModel(coreModelObject.WorkTypes);
            }

            if (coreModelObject.Checklists != null)
            {
                Checklists.ConvertFromCoreModel(coreModelObject.Checklists);
            }

            if (coreModelObject.Folders != null)
            {
                Folders.ConvertFromCoreModel(coreModelObject.Folders);
            }

            if (coreModelObject.ExtractionGroups != null)
            {
                ExtractionGroups.ConvertFromCoreModel(coreModelObject.ExtractionGroups);
            }

            if (coreModelObject.ClassificationGroups != null)
            {
                ClassificationGroups.ConvertFromCoreModel(coreModelObject.ClassificationGroups);
            }

            if (coreModelObject.Formatters != null)
            {
                Formatters.ConvertFromCoreModel(coreModelObject.Formatters);
            }

            if (coreModelObject.FieldValidators != null)
            {
                FieldValidators.ConvertFromCoreModel(coreModelObject.FieldValidators);
            }

            if (coreModelObject.ChecklistItems != null)
            {
                ChecklistItems.ConvertFromCoreModel(coreModelObject.ChecklistItems);
            }

            if (coreModelObject.Events != null)
            {
                Events.ConvertFromCoreModel(coreModelObject.Events);
            }

            if (coreModelObject.Targets != null)
            {
                Targets.ConvertFromCoreModel(coreModelObject.Targets);
            }

            if (coreModelObject.Alerts != null)
            {
                Alerts.ConvertFromCoreModel(coreModelObject.Alerts);
            }

            if (coreModelObject.AlertExportOption != null)
            {
                AlertExportOption.ConvertFromCoreModel(coreModelObject.AlertExportOption);
            }

            if (coreModelObject.Categories != null)
            {
                Categories.ConvertFromCoreModel(coreModelObject.Categories);
            }

            if (coreModelObject.ScanVrsProfiles != null)
            {
                ScanVrsProfiles.ConvertFromCoreModel(coreModelObject.ScanVrsProfiles);
            }

            if (coreModelObject.PdfGenerationProfiles != null)
            {
                PdfGenerationProfiles.ConvertFromCoreModel(coreModelObject.PdfGenerationProfiles);
            }

            if (coreModelObject.DocumentConversionProfiles != null)
            {
                DocumentConversionProfiles.ConvertFromCoreModel(coreModelObject.DocumentConversionProfiles);
            }

            if (coreModelObject.JobSchedules != null)
            {
                JobSchedules.ConvertFromCoreModel(coreModelObject.JobSchedules);
            }

            if (coreModelObject.RegularExpressions != null)
            {
                RegularExpressions.ConvertFromCoreModel(coreModelObject.RegularExpressions);
            }

            if (coreModelObject.Personas != null)
            {
                Personas.ConvertFromCoreModel(coreModelObject.Personas);
            }

            if (coreModelObject.SeparationProfiles != null)
            {
                SeparationProfiles.ConvertFromCoreModel(coreModelObject.SeparationProfiles);
            }

            if (coreModelObject.BarcodePatchcodeProfiles != null)
            {
                BarcodePatchcodeProfiles.ConvertFromCoreModel(coreModelObject.BarcodePatchcodeProfiles);
            }

            if (coreModelObject.Queries != null)
            {
                Queries.ConvertFromCoreModel(coreModelObject.Queries);
            }

            if (coreModelObject.MissingAssociations != null)
            {
                MissingAssociations.ConvertFromCoreModel(coreModelObject.MissingAssociations);
            }

            // Flags are assigned through their setters, so each one raises PropertyChanged, unlike
            // the collections loaded in place.
            ShowProcessAssociations = coreModelObject.ShowProcessAssociations;
            ShowFormAssociations = coreModelObject.ShowFormAssociations;
            if (coreModelObject.SystemExportOptions != null)
            {
                // Loads the core system export options into the existing object, which in a copied
                // package is shared with the source.
                SystemExportOptions.ConvertFromCoreModel(coreModelObject.SystemExportOptions);
            }

            ShowCategoryAssociations = coreModelObject.ShowCategoryAssociations;
            IncludeRoleMembers = coreModelObject.IncludeRoleMembers;
            IncludeDevices = coreModelObject.IncludeDevices;
            IncludeDeviceProfiles = coreModelObject.IncludeDeviceProfiles;
            // Setting IncludeDeviceSettings here does not strip device settings from deployments;
            // only the copy constructor does that.
            IncludeDeviceSettings = coreModelObject.IncludeDeviceSettings;
            if (coreModelObject.Packages != null)
            {
                Packages.ConvertFromCoreModel(coreModelObject.Packages);
            }
            if (coreModelObject.CaptureControlLayouts != null)
            {
                CaptureControlLayouts.ConvertFromCoreModel(coreModelObject.CaptureControlLayouts);
            }
            if (coreModelObject.ProtectedItemsData != null)
            {
                ProtectedItemsData.ConvertFromCoreModel(coreModelObject.ProtectedItemsData);
            }

            if (coreModelObject.DocumentTypeVariantCollection != null)
            {
                DocumentTypeVariantCollection.ConvertFromCoreModel(coreModelObject.DocumentTypeVariantCollection);
            }

            if (coreModelObject.Deployments != null)
            {
                // The incoming deployments are merged into the current collection object.
                Deployments.ConvertFromCoreModel(coreModelObject.Deployments);
            }

            if (coreModelObject.FormTemplates != null)
            {
                FormTemplates.ConvertFromCoreModel(coreModelObject.FormTemplates);
            }

            if (coreModelObject.ErrorList != null)
            {
                ErrorList.ConvertFromCoreModel(coreModelObject.ErrorList);
            }

            // Loaded only when the core identity has a non-empty Id; otherwise this instance's
            // identity keeps its current values.
            if (coreModelObject.CaptureSolutionIdentity != null && !string.IsNullOrEmpty(coreModelObject.CaptureSolutionIdentity.Id))
            {
                CaptureSolutionIdentity.ConvertFromCoreModel(coreModelObject.CaptureSolutionIdentity);
            }

            if (coreModelObject.ImportConnections != null)
            {
                ImportConnections.ConvertFromCoreModel(coreModelObject.ImportConnections);
            }
            if (coreModelObject.ImportSources != null)
            {
                ImportSources.ConvertFromCoreModel(coreModelObject.ImportSources);
            }

            if (coreModelObject.OAuthServers != null)
            {
                OAuthServers.ConvertFromCoreModel(coreModelObject.OAuthServers);
            }

            if (coreModelObject.DataModels != null)
            {
                DataModels.ConvertFromCoreModel(coreModelObject.DataModels);
            }

            // Same non-empty Id rule as CaptureSolutionIdentity: a core QuickApp with a null or
            // empty Id leaves this instance's QuickApp unchanged.
            if (coreModelObject.QuickApp != null && !string.IsNullOrEmpty(coreModelObject.QuickApp.Id))
            {
                QuickApp.ConvertFromCoreModel(coreModelObject.QuickApp);
            }

            // Converts the core enum back to short with an explicit cast, which does not check the
            // range.
            QuickAppType = (short)coreModelObject.QuickAppType;
            
            // From here the checks test this instance's member, not the core member, so the core
            // member is passed on even when it is null.
            if (AIAgentProviders != null)
            {
                AIAgentProviders.ConvertFromCoreModel(coreModelObject.AIAgentProviders);
            }

            // Overwritten unconditionally, so a core package with a null GitFolderName clears this
            // value.
            GitFolderName = coreModelObject.GitFolderName;

            // After copy construction this member is null, so this block and the next three are
            // skipped for a copied package.
            if (PackageItemAssociations != null)
            {
                PackageItemAssociations.ConvertFromCoreModel(coreModelObject.PackageItemAssociations);
            }

            if (GlobalVariables != null)
            {
                GlobalVariables.ConvertFromCoreModel(coreModelObject.GlobalVariables);
            }

            if (ServerVariables != null)
            {
                ServerVariables.ConvertFromCoreModel(coreModelObject.ServerVariables);
            }

            if (DotNetReferences != null)
            {
                DotNetReferences.ConvertFromCoreModel(coreModelObject.DotNetReferences);
            }

            if (CurrencyCodes != null)
            {
                // The last member loaded. Version is not touched, so it keeps whatever value this
                // instance already had.
                CurrencyCodes.ConvertFromCoreModel(coreModelObject.CurrencyCodes);
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Raises PropertyChanged for the named property. With no subscribers the event is null and
        /// nothing happens.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var eventArgs = new PropertyChangedEventArgs(propertyName);
                // The sender is this package. Handlers run synchronously on the thread that ran
                // the setter.
                handler(this, eventArgs);
            }
        }
        #endregion
    }
}
