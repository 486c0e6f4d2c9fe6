using System.Linq;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Values are explicit and shared with stored and exchanged data, so existing numbers must not
    /// change. All is -1, outside the item range, and works only as a filter meaning every type.
    /// </summary>
    [DataContract]
    public enum SpaPackageItemType
    {
        [EnumMember]
        All = -1,
        [EnumMember]
        Process = 0,
        [EnumMember]
        Form = 1,
        [EnumMember]
        BusinessRule = 2,
        [EnumMember]
        Skin = 3,
        [EnumMember]
        Category = 4,
        [EnumMember]
        ExtractionGroup = 5,
        [EnumMember]
        ClassificationGroup = 6,
        [EnumMember]
        Folder = 7,
        [EnumMember]
        Case = 8,
        [EnumMember]
        CaseFragment = 9,
        [EnumMember]
        Query = 10,
        [EnumMember]
        WorkAllocationRule = 11,
        [EnumMember]
        Site = 12,
        [EnumMember]
        FormTemplate = 13,
        [EnumMember]
        CustomService = 14,
        [EnumMember]
        CustomServiceGroup = 15,
        [EnumMember]
        Lookup = 16,
        [EnumMember]
        Asset = 17,
        [EnumMember]
        Navigation = 18,
        [EnumMember]
        Dll = 19,
        [EnumMember]
        Persona = 20,
        [EnumMember]
        Theme = 21,
        [EnumMember]
        MiscellaneousFile = 22,
        [EnumMember]
        Resource = 23,
        [EnumMember]
        DataModel=24,
        [EnumMember]
        Package=25,
        [EnumMember]
        ImportConnection = 26,
        [EnumMember]
        ImportSource = 27,
        [EnumMember]
        FieldFormatter = 28,
        [EnumMember]
        Alert = 29,
        [EnumMember]
        Event = 30,
        [EnumMember]
        Target = 31,
        /// <summary>
        /// BenchmarkSet has no EnumMember attribute, so under the data contract this value is not
        /// among the enumeration's serializable members, unlike its neighbours.
        /// </summary>
        BenchmarkSet = 32,
        [EnumMember]
        JobSchedule = 33,
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId="Dotnet", Justification="required")]
        DotnetReference = 34,
        [EnumMember]
        AIProvider = 35,
        AgilityPackage = 36,
        Alerts = 37,
        Assets = 38,
        AuthenticationProviders = 39,
        BarcodePatchcodeProfiles = 40,
        BusinessRuleProcess = 41,
        BusinessRules = 42,
        CaptureClassificationGroup = 43,
        CaptureControlLayout = 44,
        CaptureExtractionGroup = 45,
        CapturePackage = 46,
        Categories = 47,
        ChecklistItems = 48,
        Checklists = 49,
        ClassificationGroups = 50,
        CloudProvider = 51,
        CurrencyCodes = 52,
        CustomServiceGroups = 53,
        CustomServiceProcess = 54,
        CustomServices = 55,
        Data = 56,
        DataManipulators = 57,
        DataModels = 58,
        Device = 59,
        DeviceProfile = 60,
        Document = 61,
        DocumentConversionProfiles = 62,
        DocumentGroup = 63,
        DocumentType = 64,
        DocumentTypeVariants = 65,
        DotNetReferences = 66,
        EformProcess = 67,
        EformQueue = 68,
        Entities = 69,
        EventDefinition = 70,
        Events = 71,
        ExportConnectors = 72,
        ExtractionGroups = 73,
        ExtractionProfile = 74,
        FieldValidators = 75,
        FolderType = 76,
        Folders = 77,
        FormAssembly = 78,
        FormGroup = 79,
        FormLibrary = 80,
        FormLocalizationResource = 81,
        FormTemplates = 82,
        FormType = 83,
        FormXslTransform = 84,
        Formatters = 85,
        Forms = 86,
        GlobalVariable = 87,
        GlobalVariables = 88,
        Group = 89,
        Image = 90,
        ImageProcessingProfile = 91,
        ImportConnections = 92,
        ImportSources = 93,
        IntegrationTarget = 94,
        JobSchedules = 95,
        Localization = 96,
        Lookups = 97,
        MatchingFunctionRule = 98,
        Navigations = 99,
        Packages = 100,
        PdfGenerationProfiles = 101,
        Personas = 102,
        ProcessDefinition = 103,
        Processes = 104,
        Queries = 105,
        RegularExpressions = 106,
        Reports = 107,
        Resources = 108,
        Role = 109,
        ScanVrsProfiles = 110,
        ScheduledTask = 111,
        SecurityTokenSet = 112,
        SeparationProfiles = 113,
        Sites = 114,
        Skins = 115,
        SmartDocumentType = 116,
        Tag = 117,
        Targets = 118,
        TemplateSkin = 119,
        Themes = 120,
        TransientDocument = 121,
        User = 122,
        UserExit = 123,
        Variables = 124,
        WebService = 125,
        Webservice = 126,
        WorkAllocationRules = 127,
        WorkTypes = 128,
    }
}
