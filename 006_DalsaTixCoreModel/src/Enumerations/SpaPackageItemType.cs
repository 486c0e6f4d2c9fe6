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
        // Members the repositories (017, 037, 054) name.
        BusinessRules = 36,
        ConvApp = 37,
        CustomServices = 38,
        FormTemplates = 39,
        Forms = 40,
        HybridProcess = 41,
        Processes = 42,
        AgilityPackage = 43,
        Alerts = 44,
        Assets = 45,
        AuthenticationProviders = 46,
        BarcodePatchcodeProfiles = 47,
        BusinessRuleProcess = 48,
        CaptureClassificationGroup = 49,
        CaptureControlLayout = 50,
        CaptureExtractionGroup = 51,
        CapturePackage = 52,
        Categories = 53,
        ChecklistItems = 54,
        Checklists = 55,
        ClassificationGroups = 56,
        CloudProvider = 57,
        CurrencyCodes = 58,
        CustomServiceGroups = 59,
        CustomServiceProcess = 60,
        Data = 61,
        DataManipulators = 62,
        DataModels = 63,
        Device = 64,
        DeviceProfile = 65,
        Document = 66,
        DocumentConversionProfiles = 67,
        DocumentGroup = 68,
        DocumentType = 69,
        DocumentTypeVariants = 70,
        DotNetReferences = 71,
        EformProcess = 72,
        EformQueue = 73,
        Entities = 74,
        EventDefinition = 75,
        Events = 76,
        ExportConnectors = 77,
        ExtractionGroups = 78,
        ExtractionProfile = 79,
        FieldValidators = 80,
        FolderType = 81,
        Folders = 82,
        FormAssembly = 83,
        FormGroup = 84,
        FormLibrary = 85,
        FormLocalizationResource = 86,
        FormType = 87,
        FormXslTransform = 88,
        Formatters = 89,
        GlobalVariable = 90,
        GlobalVariables = 91,
        Group = 92,
        Image = 93,
        ImageProcessingProfile = 94,
        ImportConnections = 95,
        ImportSources = 96,
        IntegrationTarget = 97,
        JobSchedules = 98,
        Localization = 99,
        Lookups = 100,
        MatchingFunctionRule = 101,
        Navigations = 102,
        Packages = 103,
        PdfGenerationProfiles = 104,
        Personas = 105,
        ProcessDefinition = 106,
        Queries = 107,
        RegularExpressions = 108,
        Reports = 109,
        Resources = 110,
        Role = 111,
        ScanVrsProfiles = 112,
        ScheduledTask = 113,
        SecurityTokenSet = 114,
        SeparationProfiles = 115,
        Sites = 116,
        Skins = 117,
        SmartDocumentType = 118,
        Tag = 119,
        Targets = 120,
        TemplateSkin = 121,
        Themes = 122,
        TransientDocument = 123,
        User = 124,
        UserExit = 125,
        Variables = 126,
        WebService = 127,
        Webservice = 128,
        WorkAllocationRules = 129,
        WorkTypes = 130,
        [EnumMember]
        CSharpCustomService = 131,
        [EnumMember]
        CaptureDocumentClass = 132,
        [EnumMember]
        CaptureDocumentGroup = 133,
        [EnumMember]
        CaptureFolderType = 134,
        [EnumMember]
        Rule = 135,
        [EnumMember]
        TACaptureDocument = 136,
        [EnumMember]
        TAClass = 137,
        [EnumMember]
        TAFolderType = 138,
        [EnumMember]
        Warning = 139,
    }
}
