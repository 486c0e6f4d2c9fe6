/*
 * Holds the per-item outcome of importing a package as a serializable contract object, and
 * converts it to and from the matching core model response. Each kind of imported item appears as
 * a public, serialized collection, and most are paired with a private two-type converter
 * collection that does the mapping; QuickApp has the same pairing as a single item, while
 * CaptureSolution, RollbackLog and HasTestPlanErrors are mapped by hand. ConvertToCoreModel pushes
 * each public collection into its converter and appends the converted items to a new core object.
 * ConvertFromCoreModel runs the other way and replaces each public collection with the converter's
 * SDK output. Both need the converters to exist first, so they are built by the constructor and
 * again by the pre-deserialization callback, because the serializer does not run the constructor.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.BusinessRules;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Checklists;
using Agility.Sdk.Model.Devices;
using Agility.Sdk.Model.Entities;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.JobSchedulers;
using Agility.Sdk.Model.Package;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Queries;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Skins;
using Agility.Sdk.Model.Variables;
using Agility.Sdk.Model.WorkAllocation;
using Agility.Sdk.Model.WorkQueueDefinitions;
using Agility.Sdk.Model.References.WebServices;
using Agility.Sdk.Model.Capture;
using CaptureRender = Agility.Sdk.Model.Capture.Import;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.OAuthServer;
using DalsaTix.Core.Model.OAuthServer;
using Agility.Sdk.Model.Navigation;
using Agility.Sdk.Model.QuickApps;
using Agility.Sdk.Model.CaptureSolutions;
using Agility.Sdk.Model.Integration.GenerativeAI;

namespace Agility.Sdk.Model.SpaPackages
{
    /// <summary>
    /// DataContractSerializer writes this class under the contract name and namespace given below,
    /// so changing either value, or the class name they describe, changes the wire contract
    /// existing callers expect. KnownType lets the serializer recognise SpaPackageImportOptions
    /// instances where they appear in this object graph. IExtensibleDataObject keeps unrecognised
    /// elements in ExtensionData across a round trip. ICoreModelConvertible binds the class to its
    /// core counterpart through the two Convert methods further down.
    /// </summary>
    [SuppressMessage(
    "Microsoft.Maintainability",
    "CA1506:AvoidExcessiveClassCoupling",
    Justification = "This is required as agreed with Arch team")]
    [KnownType(typeof(SpaPackageImportOptions))]
    [DataContract(Name = "SpaPackageImportResultResponse", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SpaPackageImportResultResponse : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.SpaPackageImportResultResponse>
    {
        /// <summary>
        /// Public members are filled first and then the private converters, so a newly built
        /// response has empty item containers and a ready converter for each converted kind.
        /// DataContractSerializer does not run this constructor when it creates the object; that
        /// path relies on OnDeserializing instead, which rebuilds only the converters.
        /// </summary>
        public SpaPackageImportResultResponse()
        {
            InitializePublicFields();
            InitializePrivateFields();
        }

        /// <summary>
        /// Item-result collections share one shape. IsRequired=false lets a message omit the
        /// member, the Order value fixes its element position on the wire, and a private converter
        /// field with the matching SDK and core item types carries it through the Convert methods.
        /// A member missing from an incoming message does not get the constructor's empty
        /// collection, because deserialization skips the constructor and rebuilds only the
        /// converters.
        /// </summary>
        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Alerts", Order = 1, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.BusinessEvents.AlertDefinitionIdentity> Alerts { get; set; }

        [SuppressMessage("Microsoft.Design",
           "CA1006:DoNotNestGenericTypesInMemberSignatures",
           Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Assets", Order = 2, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Assets.AssetIdentity> Assets { get; set; }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "BusinessRules", Order = 3, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity> BusinessRules { get; set; }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Categories", Order = 4, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Categories.CategoryIdentity> Categories { get; set; }

        /// <summary>
        /// Holds checklist templates rather than checklist items; the separate ChecklistItems
        /// member at Order 6 carries those. The two are converted by different private fields,
        /// _CheckLists and _ChecklistItems, so each keeps its own SDK-to-core pairing.
        /// </summary>
        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [SuppressMessage("Microsoft.Naming",
            "CA1702:CompoundWordsShouldBeCasedCorrectly",
            MessageId = "CheckLists",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "CheckLists", Order = 5, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Checklists.ChecklistTemplateIdentity> CheckLists { get; set; }

        /// <summary>
        /// ChecklistItemIdentity is written unqualified here and resolves through the Checklists
        /// using directive. InitializePublicFields spells it as
        /// Agility.Sdk.Model.Checklists.ChecklistItemIdentity, and the assignment compiles only
        /// because both name one type.
        /// </summary>
        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "ChecklistItems", Order = 6, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<ChecklistItemIdentity> ChecklistItems { get; set; }

        /// <summary>
        /// Classification groups come from the Capture namespace, which resolves to
        /// Agility.Sdk.Model.Capture because this file's namespace sits under Agility.Sdk.Model.
        /// The converter _ClassificationGroups pairs the type with the core Capture type of the
        /// same name.
        /// </summary>
        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "ClassificationGroups", Order = 7, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Capture.ClassificationGroupIdentity> ClassificationGroups { get; set; }

        /// <summary>
        /// Unlike its neighbours, the element type is a settings object rather than an identity.
        /// Its converter pairs it with the core DeviceOverridableSettings type of the same name, so
        /// settings results travel through the same two-step conversion as identity results.
        /// </summary>
        [DataMember(Name = "DeviceSettings", Order = 8, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Devices.DeviceOverridableSettings> DeviceSettings { get; set; }

        /// <summary>
        /// The core counterpart used by _Entities is SPPEntityDefinitionIdentity. Items on this
        /// member therefore reach the core result under a differently named identity type from the
        /// SDK one.
        /// </summary>
        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Entities", Order = 9, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Entities.EntityDefinitionIdentity> Entities { get; set; }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Events", Order = 10, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.BusinessEvents.EventDefinitionIdentity> Events { get; set; }

        /// <summary>
        /// The wire name is ExtractionGroups, but the element type is DocumentGroupIdentity. Its
        /// converter _ExtractionGroups maps it to the core DocumentGroupIdentity, and the core
        /// member it fills is also called ExtractionGroups.
        /// </summary>
        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "ExtractionGroups", Order = 11, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Capture.DocumentGroupIdentity> ExtractionGroups { get; set; }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Folders", Order = 12, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Capture.FolderTypeIdentity> Folders { get; set; }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Formatters", Order = 13, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Capture.Formatting.FormatterIdentity> Formatters { get; set; }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Forms", Order = 14, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Forms.FormIdentity> Forms { get; set; }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "GlobalVariables", Order = 15, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Variables.SessionVariableIdentity> GlobalVariables { get; set; }

        [SuppressMessage("Microsoft.Naming",
            "CA1702:CompoundWordsShouldBeCasedCorrectly",
            MessageId = "HotKeys",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "HotKeys", Order = 16, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Capture.ManageConfigurableKeys.HotKeyMapping> HotKeys { get; set; }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "JobSchedules", Order = 17, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.JobSchedulers.JobScheduleIdentity> JobSchedules { get; set; }

        /// <summary>
        /// A plain LanguageCollection with no private converter partner. InitializePublicFields
        /// does not assign it, so on a newly constructed response it stays null until a caller sets
        /// it or an incoming message supplies it.
        /// </summary>
        [DataMember(Name = "Languages", Order = 18, IsRequired = false)]
        public LanguageCollection Languages { get; set; }

        /// <summary>
        /// Its converter field is named _Localisations, and the core member it maps to is
        /// LocalisationStrings. A search for the property name alone will not find the converter
        /// that serves it.
        /// </summary>
        [SuppressMessage("Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "Localisation",
            Justification = "Required")]
        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "LocalisationStrings", Order = 19, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Server.LocalisationIdentity> LocalisationStrings { get; set; }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Lookups", Order = 20, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Lookups.LookupIdentity> Lookups { get; set; }
        
        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Navigations", Order = 21, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Navigation.NavigationMenuIdentity> Navigations { get; set; }

        /// <summary>
        /// Elements are NoteType values themselves rather than identities. The unqualified name
        /// must resolve to Agility.Sdk.Model.Server.NoteType, since InitializePrivateFields assigns
        /// a converter built with that spelling to the field declared with this one.
        /// </summary>
        [DataMember(Name = "NoteTypes", Order = 22, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<NoteType> NoteTypes { get; set; }

        /// <summary>
        /// Package results use the same collection shape as every other item kind, with
        /// SpaPackageIdentity elements and _Packages as the converter to the core
        /// SpaPackageIdentity.
        /// </summary>
        [DataMember(Name = "Packages", Order = 23, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<SpaPackageIdentity> Packages { get; set; }

        /// <summary>
        /// Like NoteTypes and CurrencyCodes, this collection carries the rendition objects
        /// themselves rather than identity objects. The converter _PageRenditions maps them to the
        /// core Capture.PageRendition type.
        /// </summary>
        [DataMember(Name = "PageRenditions", Order = 24, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Capture.PageRendition> PageRenditions { get; set; }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "PdfGenerationProfiles", Order = 25, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Capture.PdfGeneration.PdfGenerationProfileIdentity> PdfGenerationProfiles { get; set; }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Personas", Order = 26, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Personas.PersonaIdentity> Personas { get; set; }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Processes", Order = 27, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Processes.ProcessIdentity> Processes { get; set; }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "ProjectsInfo", Order = 28, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Capture.ProjectIdentity> ProjectsInfo { get; set; }

        [DataMember(Name = "Queries", Order = 29, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Queries.QueryIdentity> Queries { get; set; }

        [DataMember(Name = "RegularExpressions", Order = 30, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Server.RegularExpressionIdentity> RegularExpressions { get; set; }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Resources", Order = 31, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Resources.ResourceIdentity> Resources { get; set; }

        /// <summary>
        /// The wire and SDK name is ScanProfiles, but the converter is _ScanVrsProfiles and the
        /// core member is ScanVrsProfiles. Both Convert methods bridge that name difference
        /// explicitly, so renaming either side means editing both blocks.
        /// </summary>
        [DataMember(Name = "ScanProfiles", Order = 32, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Capture.Scanning.ScanVrsProfileIdentity> ScanProfiles { get; set; }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "SeparationProfiles", Order = 33, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Capture.Separation.SeparationProfileIdentity> SeparationProfiles { get; set; }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "ServerVariables", Order = 34, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Variables.VariableIdentity> ServerVariables { get; set; }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Sites", Order = 35, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Forms.SiteIdentity> Sites { get; set; }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Skins", Order = 36, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Skins.SkinIdentity> Skins { get; set; }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Targets", Order = 37, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.BusinessEvents.TargetDefinitionIdentity> Targets { get; set; }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "Themes", Order = 38, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Forms.ThemeIdentity> Themes { get; set; }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "ThreadPools", Order = 39, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Processes.ThreadPoolIdentity> ThreadPools { get; set; }

        [DataMember(Name = "Variants", Order = 40, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Capture.Variant.VariantIdentity> Variants { get; set; }

        /// <summary>
        /// The SDK element is WebServiceReferenceIdentity. The core side used by _WebServices is
        /// WebServiceIdentity from the core References.WebServices namespace, so this converter
        /// also bridges a type rename.
        /// </summary>
        [DataMember(Name = "WebServices", Order = 41, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.References.WebServices.WebServiceReferenceIdentity> WebServices { get; set; }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "WorkAllocationRules", Order = 42, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.WorkAllocation.WorkAllocationRuleIdentity> WorkAllocationRules { get; set; }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "WorkTypes", Order = 43, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity> WorkTypes { get; set; }

        /// <summary>
        /// DocumentConversionProfileIdentity is reached through the CaptureRender alias, which
        /// names Agility.Sdk.Model.Capture.Import. Its core counterpart lives in the core
        /// Capture.Import namespace.
        /// </summary>
        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "DocumentConversionProfiles", Order = 44, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<CaptureRender.DocumentConversionProfileIdentity> DocumentConversionProfiles { get; set; }

        [SuppressMessage("Microsoft.Design",
           "CA1006:DoNotNestGenericTypesInMemberSignatures",
           Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "FormTemplates", Order = 45, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Forms.FormTemplateIdentity> FormTemplates { get; set; }

        [SuppressMessage("Microsoft.Design",
           "CA1006:DoNotNestGenericTypesInMemberSignatures",
           Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "CaptureControlLayouts", Order = 46, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Capture.CaptureControlLayoutIdentity> CaptureControlLayouts { get; set; }

        [SuppressMessage("Microsoft.Design",
           "CA1006:DoNotNestGenericTypesInMemberSignatures",
           Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "CustomServices", Order = 47, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Activities.CustomServiceIdentity> CustomServices { get; set; }

        [SuppressMessage("Microsoft.Design",
           "CA1006:DoNotNestGenericTypesInMemberSignatures",
           Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "CustomServiceGroups", Order = 48, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Activities.CustomServiceGroupIdentity> CustomServiceGroups { get; set; }

        [SuppressMessage("Microsoft.Design",
           "CA1006:DoNotNestGenericTypesInMemberSignatures",
           Justification = "This is required as agreed with Arch team")]
        [DataMember(Name = "FieldValidators", Order = 49, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Capture.Validation.ValidatorIdentity> FieldValidators { get; set; }

        [DataMember(Name = "ImportConnections", Order = 50, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Capture.Import.ImportConnectionIdentity> ImportConnections { get; set; }

        [DataMember(Name = "ImportSources", Order = 51, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Capture.Import.ImportSourceIdentity> ImportSources { get; set; }

        /// <summary>
        /// Both Agility.Sdk.Model.OAuthServer and DalsaTix.Core.Model.OAuthServer are imported, and
        /// the converter field shows that each defines an OAuthServerIdentity. An unqualified name
        /// would be ambiguous, so the full namespace must stay on this type.
        /// </summary>
        [DataMember(Name = "OAuthServers", Order = 52, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.OAuthServer.OAuthServerIdentity> OAuthServers { get; set; }

        [DataMember(Name = "DataModels", Order = 53, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Server.DataModelIdentity> DataModels { get; set; }

        /// <summary>
        /// A single object rather than an item collection, and it has no converter field. The
        /// constructor does not create it, so it stays null until a message supplies it or
        /// ConvertFromCoreModel meets a non-null core log.
        /// </summary>
        [DataMember(Name = "RollbackLog", Order = 54, IsRequired = false)]
        public Agility.Sdk.Model.Package.RollbackLog RollbackLog { get; set; }

        [DataMember(Name = "CurrencyCodes", Order = 55, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.CurrencyCodes.CurrencyCode> CurrencyCodes { get; set; }

        /// <summary>
        /// A plain flag copied straight across in both directions. False is the value
        /// InitializePublicFields sets, and it is also what a message without this element leaves,
        /// since a bool defaults to false.
        /// </summary>
        [DataMember(Name = "HasTestPlanErrors", Order = 56, IsRequired = false)]
        public bool HasTestPlanErrors { get; set; }

        [DataMember(Name = "BarcodePatchcodeProfiles", Order = 57, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity> BarcodePatchcodeProfiles { get; set; }
		
        /// <summary>
        /// Holds one item result rather than a collection, typed SpaPackageItemImportError. Its
        /// converter _QuickApp is likewise the single-item InternalSpaPackageItemImportError, and
        /// ConvertToCoreModel copies into that converter member by member.
        /// </summary>
        [DataMember(Name = "QuickApp", Order = 58, IsRequired = false)]
        public SpaPackageItemImportError<QuickAppIdentity> QuickApp { get; set; }

        [DataMember(Name = "LocalDotNetAssemblies", Order = 59, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.References.DotNet.DotNetReferenceIdentity> LocalDotNetAssemblies { get; set; }

        [DataMember(Name = "ReportingTags", Order = 60, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Capture.ReportingTag> ReportingTags { get; set; }

        /// <summary>
        /// Also a single item result, but unlike QuickApp it has no private converter. Both Convert
        /// methods map its Identity, Error and Warning members one at a time, each through that
        /// member's own conversion methods.
        /// </summary>
        [DataMember(Name = "CaptureSolution", Order = 61, IsRequired = false)]
        public SpaPackageItemImportError<CaptureSolutionIdentity> CaptureSolution { get; set; }

        /// <summary>
        /// Carries the highest Order value in the contract. A member added later needs a number
        /// above this one to be placed after it on the wire.
        /// </summary>
        [DataMember(Name = "AIAgentProviders", Order = 62, IsRequired = false)]
        public SpaPackageItemImportErrorCollection<AIProviderIdentity> AIAgentProviders { get; set; }

        /// <summary>
        /// DataContractSerializer fills this, through IExtensibleDataObject, with elements it does
        /// not recognise, and writes them back out when the object is serialized again. Neither
        /// Convert method reads or writes it, so such data never reaches the core model.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Private converters, one per converted item kind, each typed with the SDK item type and
        /// its core counterpart. They carry no DataMember attribute, so they are never serialized.
        /// They exist only in memory and must be created by InitializePrivateFields before either
        /// Convert method runs.
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Processes.ProcessIdentity, DalsaTix.Core.Model.Processes.ProcessIdentity> _Processes { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Skins.SkinIdentity, DalsaTix.Core.Model.Skins.SkinIdentity> _Skins { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.WorkAllocation.WorkAllocationRuleIdentity, DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentity> _WorkAllocationRules { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity, DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity> _BusinessRules { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Assets.AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity> _Assets { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Forms.FormIdentity, DalsaTix.Core.Model.Forms.FormIdentity> _Forms { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Forms.FormTemplateIdentity, DalsaTix.Core.Model.Forms.FormTemplateIdentity> _FormTemplates { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Forms.SiteIdentity, DalsaTix.Core.Model.Forms.SiteIdentity> _Sites { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Forms.ThemeIdentity, DalsaTix.Core.Model.Forms.ThemeIdentity> _Themes { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Navigation.NavigationMenuIdentity, DalsaTix.Core.Model.Navigation.NavigationMenuIdentity> _Navigations { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Lookups.LookupIdentity, DalsaTix.Core.Model.Lookups.LookupIdentity> _Lookups { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Resources.ResourceIdentity, DalsaTix.Core.Model.Resources.ResourceIdentity> _Resources { get; set; }

        /// <summary>
        /// Pairs the SDK entity identity with the core SPPEntityDefinitionIdentity, the one pairing
        /// in this group whose core type name adds a prefix to the SDK name.
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Entities.EntityDefinitionIdentity, DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity> _Entities { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity, DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity> _WorkTypes { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Checklists.ChecklistTemplateIdentity, DalsaTix.Core.Model.Checklists.ChecklistTemplateIdentity> _CheckLists { get; set; }

        private InternalSpaPackageItemImportErrorCollection<ChecklistItemIdentity, DalsaTix.Core.Model.Checklists.ChecklistItemIdentity> _ChecklistItems { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Capture.FolderTypeIdentity, DalsaTix.Core.Model.Capture.FolderTypeIdentity> _Folders { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Capture.DocumentGroupIdentity, DalsaTix.Core.Model.Capture.DocumentGroupIdentity> _ExtractionGroups { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Capture.ClassificationGroupIdentity, DalsaTix.Core.Model.Capture.ClassificationGroupIdentity> _ClassificationGroups { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Capture.Formatting.FormatterIdentity, DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity> _Formatters { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Capture.Validation.ValidatorIdentity, DalsaTix.Core.Model.Capture.Validation.ValidatorIdentity> _FieldValidators { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.BusinessEvents.EventDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.EventDefinitionIdentity> _Events { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.BusinessEvents.TargetDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.TargetDefinitionIdentity> _Targets { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.BusinessEvents.AlertDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.AlertDefinitionIdentity> _Alerts { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Categories.CategoryIdentity, DalsaTix.Core.Model.Categories.CategoryIdentity> _Categories { get; set; }

        /// <summary>
        /// Named after the core member ScanVrsProfiles rather than the public ScanProfiles property
        /// whose items it converts.
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<Capture.Scanning.ScanVrsProfileIdentity, DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentity> _ScanVrsProfiles { get; set; }

        private InternalSpaPackageItemImportErrorCollection<RegularExpressionIdentity, DalsaTix.Core.Model.Server.RegularExpressionIdentity> _RegularExpressions { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Personas.PersonaIdentity, DalsaTix.Core.Model.Personas.PersonaIdentity> _Personas { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Processes.ThreadPoolIdentity, DalsaTix.Core.Model.Processes.ThreadPoolIdentity> _ThreadPools { get; set; }

        /// <summary>
        /// Serves the public LocalisationStrings collection and the core member of the same name,
        /// despite its shorter field name.
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Server.LocalisationIdentity, DalsaTix.Core.Model.Server.LocalisationIdentity> _Localisations { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Variables.VariableIdentity, DalsaTix.Core.Model.Variables.VariableIdentity> _ServerVariables { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Variables.SessionVariableIdentity, DalsaTix.Core.Model.Variables.SessionVariableIdentity> _GlobalVariables { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Capture.Separation.SeparationProfileIdentity, DalsaTix.Core.Model.Capture.Separation.SeparationProfileIdentity> _SeparationProfiles { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity, DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity> _BarcodePatchcodeProfiles { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Capture.PdfGeneration.PdfGenerationProfileIdentity, DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileIdentity> _PdfGenerationProfiles { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.JobSchedulers.JobScheduleIdentity, DalsaTix.Core.Model.JobSchedulers.JobScheduleIdentity> _JobSchedules { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Queries.QueryIdentity, DalsaTix.Core.Model.Queries.QueryIdentity> _Queries { get; set; }

        private InternalSpaPackageItemImportErrorCollection<NoteType, DalsaTix.Core.Model.Server.NoteType> _NoteTypes { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Capture.ManageConfigurableKeys.HotKeyMapping, DalsaTix.Core.Model.Capture.ManageConfigurableKeys.HotKeyMapping> _HotKeys { get; set; }

        private InternalSpaPackageItemImportErrorCollection<SpaPackageIdentity, DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity> _Packages { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Capture.Variant.VariantIdentity, DalsaTix.Core.Model.Capture.Variant.VariantIdentity> _Variants { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Capture.PageRendition, DalsaTix.Core.Model.Capture.PageRendition> _PageRenditions { get; set; }

        /// <summary>
        /// Maps WebServiceReferenceIdentity on the SDK side to WebServiceIdentity on the core side.
        /// It is one of two converters here whose two type names differ.
        /// </summary>
        private InternalSpaPackageItemImportErrorCollection<WebServiceReferenceIdentity, DalsaTix.Core.Model.References.WebServices.WebServiceIdentity> _WebServices { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Devices.DeviceOverridableSettings, DalsaTix.Core.Model.Devices.DeviceOverridableSettings> _DeviceSettings { get; set; }

        private InternalSpaPackageItemImportErrorCollection<CaptureRender.DocumentConversionProfileIdentity, DalsaTix.Core.Model.Capture.Import.DocumentConversionProfileIdentity> _DocumentConversionProfiles { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Capture.CaptureControlLayoutIdentity, DalsaTix.Core.Model.Capture.CaptureControlLayoutIdentity> _CaptureControlLayouts { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Activities.CustomServiceIdentity, DalsaTix.Core.Model.Activities.CustomServiceIdentity> _CustomServices { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Activities.CustomServiceGroupIdentity, DalsaTix.Core.Model.Activities.CustomServiceGroupIdentity> _CustomServiceGroups { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Capture.Import.ImportConnectionIdentity, DalsaTix.Core.Model.Capture.Import.ImportConnectionIdentity> _ImportConnections { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Capture.Import.ImportSourceIdentity, DalsaTix.Core.Model.Capture.Import.ImportSourceIdentity> _ImportSources { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.OAuthServer.OAuthServerIdentity, DalsaTix.Core.Model.OAuthServer.OAuthServerIdentity> _OAuthServers { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Server.DataModelIdentity, DalsaTix.Core.Model.Server.DataModelIdentity> _DataModels { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.CurrencyCodes.CurrencyCode, DalsaTix.Core.Model.CurrencyCodes.CurrencyCode> _CurrencyCodes { get; set; }

        /// <summary>
        /// Single-item converter for QuickApp. ConvertToCoreModel sets its members directly instead
        /// of calling an AddToCollection method, and ConvertFromCoreModel reads it back through
        /// ConvertToSdk.
        /// </summary>
        private InternalSpaPackageItemImportError<Agility.Sdk.Model.QuickApps.QuickAppIdentity, DalsaTix.Core.Model.QuickApps.QuickAppIdentity> _QuickApp { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.References.DotNet.DotNetReferenceIdentity, DalsaTix.Core.Model.References.DotNet.DotNetReferenceIdentity> _LocalDotNetAssemblies { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Capture.ReportingTag, DalsaTix.Core.Model.Capture.ReportingTag> _ReportingTags { get; set; }

        private InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Integration.GenerativeAI.AIProviderIdentity, DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderIdentity> _AIAgentProviders { get; set; }

        /// <summary>
        /// Builds a new core response and fills it one kind at a time. Each public collection goes
        /// to its converter, and the converter's core output is appended to the matching core
        /// member. After that, the single items, the rollback log and the flag are mapped by hand.
        /// Each block touches only its own converter and core member, so their order does not
        /// change the result. Public members are read as they stand, so one left null by
        /// deserialization is passed to its converter as null.
        /// </summary>
        [SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "This is required as agreed with Arch team")]
        public DalsaTix.Core.Model.SpaPackages.SpaPackageImportResultResponse ConvertToCoreModel()
        {
            // The core collections below are filled with AddRange, so this relies on the core
            // object's constructor leaving each of them as an existing collection. The same holds
            // for result.CaptureSolution, which is written into rather than assigned.
            DalsaTix.Core.Model.SpaPackages.SpaPackageImportResultResponse result = new DalsaTix.Core.Model.SpaPackages.SpaPackageImportResultResponse();

            // The first call loads the SDK items into the converter, and the second converts the
            // converter's contents and appends them to the core result. The converter is a field
            // of this instance and is not re-created between calls, so the same converter object
            // serves every call to this method.
            _Alerts.AddToCollection(Alerts);
            result.Alerts.AddRange(_Alerts.ConvertToCoreModel());

            _Assets.AddToCollection(Assets);
            result.Assets.AddRange(_Assets.ConvertToCoreModel());

            _BusinessRules.AddToCollection(BusinessRules);
            result.BusinessRules.AddRange(_BusinessRules.ConvertToCoreModel());

            _Categories.AddToCollection(Categories);
            result.Categories.AddRange(_Categories.ConvertToCoreModel());

            _ChecklistItems.AddToCollection(ChecklistItems);
            result.ChecklistItems.AddRange(_ChecklistItems.ConvertToCoreModel());

            _CheckLists.AddToCollection(CheckLists);
            result.CheckLists.AddRange(_CheckLists.ConvertToCoreModel());

            _ClassificationGroups.AddToCollection(ClassificationGroups);
            result.ClassificationGroups.AddRange(_ClassificationGroups.ConvertToCoreModel());

            // Entity results reach result.Entities as core SPPEntityDefinitionIdentity items
            // through the _Entities pairing.
            _Entities.AddToCollection(Entities);
            result.Entities.AddRange(_Entities.ConvertToCoreModel());

            _Events.AddToCollection(Events);
            result.Events.AddRange(_Events.ConvertToCoreModel());

            _ExtractionGroups.AddToCollection(ExtractionGroups);
            result.ExtractionGroups.AddRange(_ExtractionGroups.ConvertToCoreModel());

            _Folders.AddToCollection(Folders);
            result.Folders.AddRange(_Folders.ConvertToCoreModel());

            _Formatters.AddToCollection(Formatters);
            result.Formatters.AddRange(_Formatters.ConvertToCoreModel());

            _FieldValidators.AddToCollection(FieldValidators);
            result.FieldValidators.AddRange(_FieldValidators.ConvertToCoreModel());

            _Forms.AddToCollection(Forms);
            result.Forms.AddRange(_Forms.ConvertToCoreModel());

            _FormTemplates.AddToCollection(FormTemplates);
            result.FormTemplates.AddRange(_FormTemplates.ConvertToCoreModel());

            _Lookups.AddToCollection(Lookups);
            result.Lookups.AddRange(_Lookups.ConvertToCoreModel());

            _Navigations.AddToCollection(Navigations);
            result.Navigations.AddRange(_Navigations.ConvertToCoreModel());

            _Personas.AddToCollection(Personas);
            result.Personas.AddRange(_Personas.ConvertToCoreModel());

            // Process results follow the standard two-step pattern. The DataMember order places
            // Processes far later, but the order of blocks here has no effect because none reads
            // another's output.
            _Processes.AddToCollection(Processes);
            result.Processes.AddRange(_Processes.ConvertToCoreModel());

            _RegularExpressions.AddToCollection(RegularExpressions);
            result.RegularExpressions.AddRange(_RegularExpressions.ConvertToCoreModel());

            _Resources.AddToCollection(Resources);
            result.Resources.AddRange(_Resources.ConvertToCoreModel());

            _CaptureControlLayouts.AddToCollection(CaptureControlLayouts);
            result.CaptureControlLayouts.AddRange(_CaptureControlLayouts.ConvertToCoreModel());

            // The public ScanProfiles collection feeds the converter named after the core member,
            // and the output lands in result.ScanVrsProfiles.
            _ScanVrsProfiles.AddToCollection(ScanProfiles);
            result.ScanVrsProfiles.AddRange(_ScanVrsProfiles.ConvertToCoreModel());

            _Sites.AddToCollection(Sites);
            result.Sites.AddRange(_Sites.ConvertToCoreModel());

            _Skins.AddToCollection(Skins);
            result.Skins.AddRange(_Skins.ConvertToCoreModel());

            _Targets.AddToCollection(Targets);
            result.Targets.AddRange(_Targets.ConvertToCoreModel());

            _Themes.AddToCollection(Themes);
            result.Themes.AddRange(_Themes.ConvertToCoreModel());

            _WorkAllocationRules.AddToCollection(WorkAllocationRules);
            result.WorkAllocationRules.AddRange(_WorkAllocationRules.ConvertToCoreModel());

            _WorkTypes.AddToCollection(WorkTypes);
            result.WorkTypes.AddRange(_WorkTypes.ConvertToCoreModel());

            _ThreadPools.AddToCollection(ThreadPools);
            result.ThreadPools.AddRange(_ThreadPools.ConvertToCoreModel());

            // LocalisationStrings goes through _Localisations into the core member that is also
            // named LocalisationStrings.
            _Localisations.AddToCollection(LocalisationStrings);
            result.LocalisationStrings.AddRange(_Localisations.ConvertToCoreModel());

            _ServerVariables.AddToCollection(ServerVariables);
            result.ServerVariables.AddRange(_ServerVariables.ConvertToCoreModel());

            _GlobalVariables.AddToCollection(GlobalVariables);
            result.GlobalVariables.AddRange(_GlobalVariables.ConvertToCoreModel());

            _SeparationProfiles.AddToCollection(SeparationProfiles);
            result.SeparationProfiles.AddRange(_SeparationProfiles.ConvertToCoreModel());

            _BarcodePatchcodeProfiles.AddToCollection(BarcodePatchcodeProfiles);
            result.BarcodePatchcodeProfiles.AddRange(_BarcodePatchcodeProfiles.ConvertToCoreModel());

            _PdfGenerationProfiles.AddToCollection(PdfGenerationProfiles);
            result.PdfGenerationProfiles.AddRange(_PdfGenerationProfiles.ConvertToCoreModel());

            _JobSchedules.AddToCollection(JobSchedules);
            result.JobSchedules.AddRange(_JobSchedules.ConvertToCoreModel());

            _Queries.AddToCollection(Queries);
            result.Queries.AddRange(_Queries.ConvertToCoreModel());

            _Packages.AddToCollection(Packages);
            result.Packages.AddRange(_Packages.ConvertToCoreModel());

            _NoteTypes.AddToCollection(NoteTypes);
            result.NoteTypes.AddRange(_NoteTypes.ConvertToCoreModel());

            _HotKeys.AddToCollection(HotKeys);
            result.HotKeys.AddRange(_HotKeys.ConvertToCoreModel());

            _Variants.AddToCollection(Variants);
            result.Variants.AddRange(_Variants.ConvertToCoreModel());

            _PageRenditions.AddToCollection(PageRenditions);
            result.PageRenditions.AddRange(_PageRenditions.ConvertToCoreModel());

            // The web-service block is where the SDK reference identity becomes the core
            // WebServiceIdentity, through the converter's two type parameters.
            _WebServices.AddToCollection(WebServices);
            result.WebServices.AddRange(_WebServices.ConvertToCoreModel());

            _DeviceSettings.AddToCollection(DeviceSettings);
            result.DeviceSettings.AddRange(_DeviceSettings.ConvertToCoreModel());

            _DocumentConversionProfiles.AddToCollection(DocumentConversionProfiles);
            result.DocumentConversionProfiles.AddRange(_DocumentConversionProfiles.ConvertToCoreModel());

            _CustomServices.AddToCollection(CustomServices);
            result.CustomServices.AddRange(_CustomServices.ConvertToCoreModel());

            _CustomServiceGroups.AddToCollection(CustomServiceGroups);
            result.CustomServiceGroups.AddRange(_CustomServiceGroups.ConvertToCoreModel());

            _ImportConnections.AddToCollection(ImportConnections);
            result.ImportConnections.AddRange(_ImportConnections.ConvertToCoreModel());

            _ImportSources.AddToCollection(ImportSources);
            result.ImportSources.AddRange(_ImportSources.ConvertToCoreModel());

            _OAuthServers.AddToCollection(OAuthServers);
            result.OAuthServers.AddRange(_OAuthServers.ConvertToCoreModel());

            _DataModels.AddToCollection(DataModels);
            result.DataModels.AddRange(_DataModels.ConvertToCoreModel());

            _CurrencyCodes.AddToCollection(CurrencyCodes);
            result.CurrencyCodes.AddRange(_CurrencyCodes.ConvertToCoreModel());

            // QuickApp is copied member by member into the single-item converter. The copy is
            // skipped when QuickApp is null, as a deserialized message omitting it leaves it.
            if (QuickApp != null)
            {
                _QuickApp.Identity = QuickApp.Identity;
                _QuickApp.Error = QuickApp.Error;
                _QuickApp.Warning = QuickApp.Warning;
                _QuickApp.Duplicate = QuickApp.Duplicate;
            }
            // This runs whether or not QuickApp was null. On a response read from a message with
            // no QuickApp element, _QuickApp is the fresh converter made by OnDeserializing, so
            // the core QuickApp comes from an empty converter. After an earlier
            // ConvertFromCoreModel on the same instance, it would come from the values that call
            // loaded.
            result.QuickApp = _QuickApp.ConvertToCoreModel();

            // CaptureSolution has no converter, so each of its members is converted separately and
            // written into result.CaptureSolution. Each member has its own guard. For example,
            // with Identity set and Error null, the core Identity is replaced while the core Error
            // keeps the value the core constructor gave it.
            if (CaptureSolution != null && CaptureSolution.Identity != null)
            {
                result.CaptureSolution.Identity = CaptureSolution.Identity.ConvertToCoreModel();
            }
            if (CaptureSolution != null && CaptureSolution.Error != null)
            {
                result.CaptureSolution.Error = CaptureSolution.Error.ConvertToCoreModel();
            }

            // Warning uses the same guard. When CaptureSolution itself is null, all three blocks
            // are skipped and result.CaptureSolution stays exactly as the core constructor left
            // it.
            if (CaptureSolution != null && CaptureSolution.Warning != null)
            {
                result.CaptureSolution.Warning = CaptureSolution.Warning.ConvertToCoreModel();
            }

            // Reporting tags are handled after the single items here, out of DataMember order. As
            // with every collection block, no other step reads their output.
            _ReportingTags.AddToCollection(ReportingTags);
            result.ReportingTags.AddRange(_ReportingTags.ConvertToCoreModel());

            // Converted only when present. A response without a RollbackLog yields a core result
            // whose RollbackLog is whatever the core constructor set.
            if (RollbackLog != null)
            {
                result.RollbackLog = RollbackLog.ConvertToCoreModel();
            }

           // Copied as is. It is a value type, so it needs no null guard of the kind RollbackLog
           // has.
           result.HasTestPlanErrors = HasTestPlanErrors;

           _LocalDotNetAssemblies.AddToCollection(LocalDotNetAssemblies);
            result.LocalDotNetAssemblies.AddRange(_LocalDotNetAssemblies.ConvertToCoreModel());

           // AIAgentProviders is the newest kind on the wire. A new item kind needs a block here,
           // a matching block in ConvertFromCoreModel, a converter field, and lines in both
           // initialisers; otherwise it is serialized but never reaches the core model.
           _AIAgentProviders.AddToCollection(AIAgentProviders);
            result.AIAgentProviders.AddRange(_AIAgentProviders.ConvertToCoreModel());

            // Each call returns a new core object. This instance keeps no reference to the
            // returned object itself.
            return result;
        }

        /// <summary>
        /// Fills this response from a core response kind by kind, in the reverse direction to
        /// ConvertToCoreModel. Each converter is loaded from the core member, and its SDK output
        /// replaces the public property, so the constructor's collections are discarded rather than
        /// appended to. The single items are then rebuilt, RollbackLog is set only when the core
        /// one exists, and the flag is copied.
        /// </summary>
        [SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "This is required as agreed with Arch team")]
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.SpaPackageImportResultResponse coreModelObject)
        {
            // The argument is checked before any of its members is read, because every later line
            // dereferences coreModelObject directly.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The converter is loaded from the core collection, and ConvertToSdkCollection then
            // produces the SDK collection assigned to the public property. Because the assignment
            // replaces the property, any items Alerts held before this call are not kept.
            _Alerts.ConvertFromCoreModel(coreModelObject.Alerts);
            Alerts = _Alerts.ConvertToSdkCollection();

            _Assets.ConvertFromCoreModel(coreModelObject.Assets);
            Assets = _Assets.ConvertToSdkCollection();

            _BusinessRules.ConvertFromCoreModel(coreModelObject.BusinessRules);
            BusinessRules = _BusinessRules.ConvertToSdkCollection();

            _Categories.ConvertFromCoreModel(coreModelObject.Categories);
            Categories = _Categories.ConvertToSdkCollection();

            _ChecklistItems.ConvertFromCoreModel(coreModelObject.ChecklistItems);
            ChecklistItems = _ChecklistItems.ConvertToSdkCollection();

            _CheckLists.ConvertFromCoreModel(coreModelObject.CheckLists);
            CheckLists = _CheckLists.ConvertToSdkCollection();

            _ClassificationGroups.ConvertFromCoreModel(coreModelObject.ClassificationGroups);
            ClassificationGroups = _ClassificationGroups.ConvertToSdkCollection();

            // Core SPPEntityDefinitionIdentity items come back as SDK EntityDefinitionIdentity
            // items through the same _Entities pairing used in the other direction.
            _Entities.ConvertFromCoreModel(coreModelObject.Entities);
            Entities = _Entities.ConvertToSdkCollection();

            _Events.ConvertFromCoreModel(coreModelObject.Events);
            Events = _Events.ConvertToSdkCollection();

            _ExtractionGroups.ConvertFromCoreModel(coreModelObject.ExtractionGroups);
            ExtractionGroups = _ExtractionGroups.ConvertToSdkCollection();

            _Folders.ConvertFromCoreModel(coreModelObject.Folders);
            Folders = _Folders.ConvertToSdkCollection();

            _Formatters.ConvertFromCoreModel(coreModelObject.Formatters);
            Formatters = _Formatters.ConvertToSdkCollection();

            _FieldValidators.ConvertFromCoreModel(coreModelObject.FieldValidators);
            FieldValidators = _FieldValidators.ConvertToSdkCollection();

            _Forms.ConvertFromCoreModel(coreModelObject.Forms);
            Forms = _Forms.ConvertToSdkCollection();

            _FormTemplates.ConvertFromCoreModel(coreModelObject.FormTemplates);
            FormTemplates = _FormTemplates.ConvertToSdkCollection();

            _Lookups.ConvertFromCoreModel(coreModelObject.Lookups);
            Lookups = _Lookups.ConvertToSdkCollection();

            _Navigations.ConvertFromCoreModel(coreModelObject.Navigations);
            Navigations = _Navigations.ConvertToSdkCollection();

            _Personas.ConvertFromCoreModel(coreModelObject.Personas);
            Personas = _Personas.ConvertToSdkCollection();

            _Processes.ConvertFromCoreModel(coreModelObject.Processes);
            Processes = _Processes.ConvertToSdkCollection();

            _Resources.ConvertFromCoreModel(coreModelObject.Resources);
            Resources = _Resources.ConvertToSdkCollection();

            _CaptureControlLayouts.ConvertFromCoreModel(coreModelObject.CaptureControlLayouts);
            CaptureControlLayouts = _CaptureControlLayouts.ConvertToSdkCollection();

            // This reverses the ScanProfiles mapping: the core ScanVrsProfiles member feeds
            // _ScanVrsProfiles, and its output becomes the public ScanProfiles property.
            _ScanVrsProfiles.ConvertFromCoreModel(coreModelObject.ScanVrsProfiles);
            ScanProfiles = _ScanVrsProfiles.ConvertToSdkCollection();

            _Sites.ConvertFromCoreModel(coreModelObject.Sites);
            Sites = _Sites.ConvertToSdkCollection();

            _Skins.ConvertFromCoreModel(coreModelObject.Skins);
            Skins = _Skins.ConvertToSdkCollection();

            _Targets.ConvertFromCoreModel(coreModelObject.Targets);
            Targets = _Targets.ConvertToSdkCollection();

            _Themes.ConvertFromCoreModel(coreModelObject.Themes);
            Themes = _Themes.ConvertToSdkCollection();

            _WorkAllocationRules.ConvertFromCoreModel(coreModelObject.WorkAllocationRules);
            WorkAllocationRules = _WorkAllocationRules.ConvertToSdkCollection();

            _WorkTypes.ConvertFromCoreModel(coreModelObject.WorkTypes);
            WorkTypes = _WorkTypes.ConvertToSdkCollection();

            _ThreadPools.ConvertFromCoreModel(coreModelObject.ThreadPools);
            ThreadPools = _ThreadPools.ConvertToSdkCollection();

            // The core LocalisationStrings member passes through _Localisations back to the public
            // LocalisationStrings.
            _Localisations.ConvertFromCoreModel(coreModelObject.LocalisationStrings);
            LocalisationStrings = _Localisations.ConvertToSdkCollection();

            _ServerVariables.ConvertFromCoreModel(coreModelObject.ServerVariables);
            ServerVariables = _ServerVariables.ConvertToSdkCollection();

            _GlobalVariables.ConvertFromCoreModel(coreModelObject.GlobalVariables);
            GlobalVariables = _GlobalVariables.ConvertToSdkCollection();

            _SeparationProfiles.ConvertFromCoreModel(coreModelObject.SeparationProfiles);
            SeparationProfiles = _SeparationProfiles.ConvertToSdkCollection();

            _BarcodePatchcodeProfiles.ConvertFromCoreModel(coreModelObject.BarcodePatchcodeProfiles);
            BarcodePatchcodeProfiles = _BarcodePatchcodeProfiles.ConvertToSdkCollection();

            _PdfGenerationProfiles.ConvertFromCoreModel(coreModelObject.PdfGenerationProfiles);
            PdfGenerationProfiles = _PdfGenerationProfiles.ConvertToSdkCollection();

            _JobSchedules.ConvertFromCoreModel(coreModelObject.JobSchedules);
            JobSchedules = _JobSchedules.ConvertToSdkCollection();

            _Queries.ConvertFromCoreModel(coreModelObject.Queries);
            Queries = _Queries.ConvertToSdkCollection();

            _Packages.ConvertFromCoreModel(coreModelObject.Packages);
            Packages = _Packages.ConvertToSdkCollection();

            _NoteTypes.ConvertFromCoreModel(coreModelObject.NoteTypes);
            NoteTypes = _NoteTypes.ConvertToSdkCollection();

            _HotKeys.ConvertFromCoreModel(coreModelObject.HotKeys);
            HotKeys = _HotKeys.ConvertToSdkCollection();

            _Variants.ConvertFromCoreModel(coreModelObject.Variants);
            Variants = _Variants.ConvertToSdkCollection();

            _PageRenditions.ConvertFromCoreModel(coreModelObject.PageRenditions);
            PageRenditions = _PageRenditions.ConvertToSdkCollection();

            // Core WebServiceIdentity items are turned back into SDK WebServiceReferenceIdentity
            // items here.
            _WebServices.ConvertFromCoreModel(coreModelObject.WebServices);
            WebServices = _WebServices.ConvertToSdkCollection();

            _DeviceSettings.ConvertFromCoreModel(coreModelObject.DeviceSettings);
            DeviceSettings = _DeviceSettings.ConvertToSdkCollection();

            _DocumentConversionProfiles.ConvertFromCoreModel(coreModelObject.DocumentConversionProfiles);
            DocumentConversionProfiles = _DocumentConversionProfiles.ConvertToSdkCollection();

            _CustomServices.ConvertFromCoreModel(coreModelObject.CustomServices);
            CustomServices = _CustomServices.ConvertToSdkCollection();

            _CustomServiceGroups.ConvertFromCoreModel(coreModelObject.CustomServiceGroups);
            CustomServiceGroups= _CustomServiceGroups.ConvertToSdkCollection();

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

            // RegularExpressions is converted near the end here, whereas ConvertToCoreModel
            // handles it between Processes and Resources. Each block is independent, so the
            // difference does not change the outcome.
            _RegularExpressions.ConvertFromCoreModel(coreModelObject.RegularExpressions);
            RegularExpressions = _RegularExpressions.ConvertToSdkCollection();

            _ReportingTags.ConvertFromCoreModel(coreModelObject.ReportingTags);
            ReportingTags = _ReportingTags.ConvertToSdkCollection();

            // QuickApp is replaced with the converter's single SDK item, so, unlike
            // ConvertToCoreModel, this direction has no null check on the public side.
            _QuickApp.ConvertFromCoreModel(coreModelObject.QuickApp);
            QuickApp = _QuickApp.ConvertToSdk();

            // Identity, Error and Warning on CaptureSolution are each replaced with a new empty
            // SDK object, then filled only when the core member exists. For example, a core
            // CaptureSolution with an Identity but no Error or Warning leaves this response with a
            // converted Identity, an empty ImportErrorsInfo and an empty ImportWarningsInfo, never
            // null members. The existing CaptureSolution object is written into, not replaced.
            CaptureSolution.Identity = new Model.CaptureSolutions.CaptureSolutionIdentity();
            if (coreModelObject.CaptureSolution.Identity != null)
            {
               CaptureSolution.Identity.ConvertFromCoreModel(coreModelObject.CaptureSolution.Identity);
            }
			
            // The error slot uses ImportErrorsInfo from the Processes namespace. The fresh object
            // stays empty when the core CaptureSolution has no Error.
            CaptureSolution.Error = new Model.Processes.ImportErrorsInfo();
            if (coreModelObject.CaptureSolution.Error != null)
            {
                CaptureSolution.Error.ConvertFromCoreModel(coreModelObject.CaptureSolution.Error);
            }

            // Warnings follow the same rule through ImportWarningsInfo: a new empty object, filled
            // only from a non-null core Warning.
            CaptureSolution.Warning = new Model.Processes.ImportWarningsInfo();
            if (coreModelObject.CaptureSolution.Warning != null)
            {
                CaptureSolution.Warning.ConvertFromCoreModel(coreModelObject.CaptureSolution.Warning);
            }

            // A new SDK RollbackLog is created only when the core object has one. Otherwise
            // RollbackLog keeps its current value, which is null on a freshly constructed
            // response.
            if (coreModelObject.RollbackLog != null)
            {
                RollbackLog = new Agility.Sdk.Model.Package.RollbackLog();
                RollbackLog.ConvertFromCoreModel(coreModelObject.RollbackLog);
            }

            // Copied across unconditionally, matching the plain copy in ConvertToCoreModel.
            HasTestPlanErrors = coreModelObject.HasTestPlanErrors;

            // The last two kinds use the same two-step pattern, and each result replaces its
            // public property.
            _LocalDotNetAssemblies.ConvertFromCoreModel(coreModelObject.LocalDotNetAssemblies);
            LocalDotNetAssemblies = _LocalDotNetAssemblies.ConvertToSdkCollection();

            _AIAgentProviders.ConvertFromCoreModel(coreModelObject.AIAgentProviders);
            AIAgentProviders = _AIAgentProviders.ConvertToSdkCollection();
        }
        
        /// <summary>
        /// Creates every private converter with its SDK and core item types. It is called from both
        /// the constructor and OnDeserializing, so both creation paths end with a full set. A
        /// converter left out of this method would be null when either Convert method reached its
        /// block.
        /// </summary>
        [SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "This is required as agreed with Arch team")]
        private void InitializePrivateFields()
        {
            // Calling this method again replaces every converter with a new empty one, discarding
            // whatever earlier conversions had loaded into them.
            _Processes = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Processes.ProcessIdentity, DalsaTix.Core.Model.Processes.ProcessIdentity>();
            _Assets = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Assets.AssetIdentity, DalsaTix.Core.Model.Assets.AssetIdentity>();
            _Alerts = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.BusinessEvents.AlertDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.AlertDefinitionIdentity>();
            _BusinessRules = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity, DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity>();
            _Categories = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Categories.CategoryIdentity, DalsaTix.Core.Model.Categories.CategoryIdentity>();
            _ChecklistItems = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Checklists.ChecklistItemIdentity, DalsaTix.Core.Model.Checklists.ChecklistItemIdentity>();
            _CheckLists = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Checklists.ChecklistTemplateIdentity, DalsaTix.Core.Model.Checklists.ChecklistTemplateIdentity>();
            _ClassificationGroups = new InternalSpaPackageItemImportErrorCollection<Capture.ClassificationGroupIdentity, DalsaTix.Core.Model.Capture.ClassificationGroupIdentity>();
            _Entities = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Entities.EntityDefinitionIdentity, DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity>();
            _Events = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.BusinessEvents.EventDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.EventDefinitionIdentity>();
            _ExtractionGroups = new InternalSpaPackageItemImportErrorCollection<Capture.DocumentGroupIdentity, DalsaTix.Core.Model.Capture.DocumentGroupIdentity>();
            _Folders = new InternalSpaPackageItemImportErrorCollection<Capture.FolderTypeIdentity, DalsaTix.Core.Model.Capture.FolderTypeIdentity>();
            _Formatters = new InternalSpaPackageItemImportErrorCollection<Capture.Formatting.FormatterIdentity, DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity>();
            _FieldValidators = new InternalSpaPackageItemImportErrorCollection<Capture.Validation.ValidatorIdentity, DalsaTix.Core.Model.Capture.Validation.ValidatorIdentity>();
            _Forms = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Forms.FormIdentity, DalsaTix.Core.Model.Forms.FormIdentity>();
            _FormTemplates = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Forms.FormTemplateIdentity, DalsaTix.Core.Model.Forms.FormTemplateIdentity>();
            _Lookups = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Lookups.LookupIdentity, DalsaTix.Core.Model.Lookups.LookupIdentity>();
            _Navigations = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Navigation.NavigationMenuIdentity, DalsaTix.Core.Model.Navigation.NavigationMenuIdentity>();
            _Personas = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Personas.PersonaIdentity, DalsaTix.Core.Model.Personas.PersonaIdentity>();
            _RegularExpressions = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Server.RegularExpressionIdentity, DalsaTix.Core.Model.Server.RegularExpressionIdentity>();
            _Resources = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Resources.ResourceIdentity, DalsaTix.Core.Model.Resources.ResourceIdentity>();
            _CaptureControlLayouts = new InternalSpaPackageItemImportErrorCollection<Capture.CaptureControlLayoutIdentity, DalsaTix.Core.Model.Capture.CaptureControlLayoutIdentity>();
            _ScanVrsProfiles = new InternalSpaPackageItemImportErrorCollection<Capture.Scanning.ScanVrsProfileIdentity, DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentity>();
            _Sites = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Forms.SiteIdentity, DalsaTix.Core.Model.Forms.SiteIdentity>();
            _Skins = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Skins.SkinIdentity, DalsaTix.Core.Model.Skins.SkinIdentity>();
            _Targets = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.BusinessEvents.TargetDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.TargetDefinitionIdentity>();
            _Themes = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Forms.ThemeIdentity, DalsaTix.Core.Model.Forms.ThemeIdentity>();
            _WorkAllocationRules = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.WorkAllocation.WorkAllocationRuleIdentity, DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentity>();
            _WorkTypes = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity, DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity>();
            _ThreadPools = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Processes.ThreadPoolIdentity, DalsaTix.Core.Model.Processes.ThreadPoolIdentity>();
            _Localisations = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Server.LocalisationIdentity, DalsaTix.Core.Model.Server.LocalisationIdentity>();
            _ServerVariables = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Variables.VariableIdentity, DalsaTix.Core.Model.Variables.VariableIdentity>();
            _GlobalVariables = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Variables.SessionVariableIdentity, DalsaTix.Core.Model.Variables.SessionVariableIdentity>();
            _SeparationProfiles = new InternalSpaPackageItemImportErrorCollection<Capture.Separation.SeparationProfileIdentity, DalsaTix.Core.Model.Capture.Separation.SeparationProfileIdentity>();
            _BarcodePatchcodeProfiles = new InternalSpaPackageItemImportErrorCollection<Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity, DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity>();
            _PdfGenerationProfiles = new InternalSpaPackageItemImportErrorCollection<Capture.PdfGeneration.PdfGenerationProfileIdentity, DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileIdentity>();
            _JobSchedules = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.JobSchedulers.JobScheduleIdentity, DalsaTix.Core.Model.JobSchedulers.JobScheduleIdentity>();
            _Queries = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Queries.QueryIdentity, DalsaTix.Core.Model.Queries.QueryIdentity>();
            _NoteTypes = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Server.NoteType, DalsaTix.Core.Model.Server.NoteType>();
            _HotKeys = new InternalSpaPackageItemImportErrorCollection<Capture.ManageConfigurableKeys.HotKeyMapping, DalsaTix.Core.Model.Capture.ManageConfigurableKeys.HotKeyMapping>();
            _Packages = new InternalSpaPackageItemImportErrorCollection<SpaPackageIdentity, DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity>();
            _Variants = new InternalSpaPackageItemImportErrorCollection<Capture.Variant.VariantIdentity, DalsaTix.Core.Model.Capture.Variant.VariantIdentity>();
            _PageRenditions = new InternalSpaPackageItemImportErrorCollection<Capture.PageRendition, DalsaTix.Core.Model.Capture.PageRendition>();
            _WebServices = new InternalSpaPackageItemImportErrorCollection<WebServiceReferenceIdentity, DalsaTix.Core.Model.References.WebServices.WebServiceIdentity>();
            _DeviceSettings = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Devices.DeviceOverridableSettings, DalsaTix.Core.Model.Devices.DeviceOverridableSettings>();
            _DocumentConversionProfiles = new InternalSpaPackageItemImportErrorCollection<CaptureRender.DocumentConversionProfileIdentity, DalsaTix.Core.Model.Capture.Import.DocumentConversionProfileIdentity>();
            _CustomServices = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Activities.CustomServiceIdentity, DalsaTix.Core.Model.Activities.CustomServiceIdentity>();
            _CustomServiceGroups = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Activities.CustomServiceGroupIdentity, DalsaTix.Core.Model.Activities.CustomServiceGroupIdentity>();
            _ImportConnections = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Capture.Import.ImportConnectionIdentity, DalsaTix.Core.Model.Capture.Import.ImportConnectionIdentity>();
            _ImportSources = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Capture.Import.ImportSourceIdentity, DalsaTix.Core.Model.Capture.Import.ImportSourceIdentity>();
            _OAuthServers = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.OAuthServer.OAuthServerIdentity, DalsaTix.Core.Model.OAuthServer.OAuthServerIdentity>();
            _DataModels = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Server.DataModelIdentity, DalsaTix.Core.Model.Server.DataModelIdentity>();
            _CurrencyCodes = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.CurrencyCodes.CurrencyCode, DalsaTix.Core.Model.CurrencyCodes.CurrencyCode>();
            // The single-item converter for QuickApp is created here with the collections, so
            // ConvertToCoreModel can set its members without a null check.
            _QuickApp = new InternalSpaPackageItemImportError<Agility.Sdk.Model.QuickApps.QuickAppIdentity, DalsaTix.Core.Model.QuickApps.QuickAppIdentity>();
            _ReportingTags = new InternalSpaPackageItemImportErrorCollection<Capture.ReportingTag, DalsaTix.Core.Model.Capture.ReportingTag>();
            _LocalDotNetAssemblies = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.References.DotNet.DotNetReferenceIdentity, DalsaTix.Core.Model.References.DotNet.DotNetReferenceIdentity>();
            _AIAgentProviders = new InternalSpaPackageItemImportErrorCollection<Agility.Sdk.Model.Integration.GenerativeAI.AIProviderIdentity, DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderIdentity>();
        }

        /// <summary>
        /// Gives the item-result collections, plus the QuickApp and CaptureSolution items, empty
        /// starting values, so a constructed response can be filled and converted without null
        /// checks. RollbackLog, Languages and ExtensionData are not assigned here. This method is
        /// not called during deserialization.
        /// </summary>
        [SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "This is required as agreed with Arch team")]
        private void InitializePublicFields()
        {
            Alerts = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.BusinessEvents.AlertDefinitionIdentity>();
            Assets = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Assets.AssetIdentity>();
            BusinessRules = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity>();
            Categories = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Categories.CategoryIdentity>();
            ChecklistItems = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Checklists.ChecklistItemIdentity>();
            CheckLists = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Checklists.ChecklistTemplateIdentity>();
            ClassificationGroups = new SpaPackageItemImportErrorCollection<Capture.ClassificationGroupIdentity>();
            Entities = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Entities.EntityDefinitionIdentity>();
            Events = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.BusinessEvents.EventDefinitionIdentity>();
            ExtractionGroups = new SpaPackageItemImportErrorCollection<Capture.DocumentGroupIdentity>();
            Folders = new SpaPackageItemImportErrorCollection<Capture.FolderTypeIdentity>();
            Formatters = new SpaPackageItemImportErrorCollection<Capture.Formatting.FormatterIdentity>();
            Forms = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Forms.FormIdentity>();
            FormTemplates = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Forms.FormTemplateIdentity>();
            FieldValidators = new SpaPackageItemImportErrorCollection<Capture.Validation.ValidatorIdentity>();
            JobSchedules = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.JobSchedulers.JobScheduleIdentity>();
            Navigations = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Navigation.NavigationMenuIdentity>();
            PdfGenerationProfiles = new SpaPackageItemImportErrorCollection<Capture.PdfGeneration.PdfGenerationProfileIdentity>();
            Personas = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Personas.PersonaIdentity>();
            Processes = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Processes.ProcessIdentity>();
            Resources = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Resources.ResourceIdentity>();
            CaptureControlLayouts = new SpaPackageItemImportErrorCollection<Capture.CaptureControlLayoutIdentity>();
            ScanProfiles = new SpaPackageItemImportErrorCollection<Capture.Scanning.ScanVrsProfileIdentity>();
            Sites = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Forms.SiteIdentity>();
            Skins = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Skins.SkinIdentity>();
            Targets = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.BusinessEvents.TargetDefinitionIdentity>();
            Themes = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Forms.ThemeIdentity>();
            WorkAllocationRules = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.WorkAllocation.WorkAllocationRuleIdentity>();
            WorkTypes = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity>();
            SeparationProfiles = new SpaPackageItemImportErrorCollection<Capture.Separation.SeparationProfileIdentity>();
            BarcodePatchcodeProfiles = new SpaPackageItemImportErrorCollection<Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity>();
            GlobalVariables = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Variables.SessionVariableIdentity>();
            RegularExpressions = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Server.RegularExpressionIdentity>();
            ServerVariables = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Variables.VariableIdentity>();
            ThreadPools = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Processes.ThreadPoolIdentity>();
            Lookups = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Lookups.LookupIdentity>();
            LocalisationStrings = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Server.LocalisationIdentity>();
            Queries = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Queries.QueryIdentity>();
            NoteTypes = new SpaPackageItemImportErrorCollection<NoteType>();
            HotKeys = new SpaPackageItemImportErrorCollection<Capture.ManageConfigurableKeys.HotKeyMapping>();
            Packages = new SpaPackageItemImportErrorCollection<SpaPackageIdentity>();
            Variants = new SpaPackageItemImportErrorCollection<Capture.Variant.VariantIdentity>();
            PageRenditions = new SpaPackageItemImportErrorCollection<Capture.PageRendition>();
            WebServices = new SpaPackageItemImportErrorCollection<WebServiceReferenceIdentity>();
            DeviceSettings = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Devices.DeviceOverridableSettings>();
            DocumentConversionProfiles = new SpaPackageItemImportErrorCollection<CaptureRender.DocumentConversionProfileIdentity>();
            CustomServices = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Activities.CustomServiceIdentity>();
            CustomServiceGroups = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Activities.CustomServiceGroupIdentity>();
            // CaptureRender aliases Agility.Sdk.Model.Capture.Import, so this is the same type as
            // the Capture.Import.ImportConnectionIdentity the property declares. The ImportSources
            // line below relies on the same alias.
            ImportConnections = new SpaPackageItemImportErrorCollection<CaptureRender.ImportConnectionIdentity>();
            ImportSources = new SpaPackageItemImportErrorCollection<CaptureRender.ImportSourceIdentity>();
            OAuthServers = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.OAuthServer.OAuthServerIdentity>();
            DataModels = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Server.DataModelIdentity>();
            CurrencyCodes = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.CurrencyCodes.CurrencyCode>();
            // QuickApp starts as an empty item, so on a constructed response ConvertToCoreModel
            // always takes its copy branch.
            QuickApp = new SpaPackageItemImportError<QuickAppIdentity>();
            // CaptureSolution starts as an empty item, and ConvertFromCoreModel writes its members
            // into this object rather than creating a new one.
            CaptureSolution = new SpaPackageItemImportError<CaptureSolutionIdentity>();
            LocalDotNetAssemblies = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.References.DotNet.DotNetReferenceIdentity>();
            ReportingTags = new SpaPackageItemImportErrorCollection<Agility.Sdk.Model.Capture.ReportingTag>();
            // Sensible defaults
            HasTestPlanErrors = false;
            // Assigned after the flag. Its position in this method has no effect, since each line
            // sets an independent property.
            AIAgentProviders = new SpaPackageItemImportErrorCollection<AIProviderIdentity>();
        }

        /// <summary>
        /// DataContractSerializer creates the object without running the constructor and calls this
        /// before it reads any member. Rebuilding the converters here keeps the Convert methods
        /// from meeting null converter fields on a deserialized response.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs before any member is read, so the converters exist once deserialization
            // finishes, whatever the message contained.
            InitializePrivateFields();
        }
    }
}
