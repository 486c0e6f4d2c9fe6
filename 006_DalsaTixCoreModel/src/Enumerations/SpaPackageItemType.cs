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
        ConvApp = 37,
        HybridProcess = 41,
        AgilityPackage = 43,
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
        CloudProvider = 57,
        CurrencyCodes = 58,
        CustomServiceProcess = 60,
        Data = 61,
        DataManipulators = 62,
        Device = 64,
        DeviceProfile = 65,
        Document = 66,
        DocumentConversionProfiles = 67,
        DocumentGroup = 68,
        DocumentType = 69,
        DocumentTypeVariants = 70,
        EformProcess = 72,
        EformQueue = 73,
        Entities = 74,
        EventDefinition = 75,
        ExportConnectors = 77,
        ExtractionProfile = 79,
        FieldValidators = 80,
        FolderType = Folder,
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
        IntegrationTarget = 97,
        Localization = 99,
        MatchingFunctionRule = 101,
        PdfGenerationProfiles = 104,
        ProcessDefinition = 106,
        Queries = 107,
        RegularExpressions = 108,
        Reports = 109,
        Role = 111,
        ScanVrsProfiles = 112,
        ScheduledTask = 113,
        SecurityTokenSet = 114,
        SeparationProfiles = 115,
        SmartDocumentType = 118,
        Tag = 119,
        TemplateSkin = 121,
        TransientDocument = 123,
        User = 124,
        UserExit = 125,
        Variables = 126,
        WebService = 127,
        Webservice = 128,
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
