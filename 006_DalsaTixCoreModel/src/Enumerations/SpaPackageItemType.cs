/*
 * Names the item types of a SPA package as a data contract enumeration whose members all carry
 * EnumMember and, apart from one alias, an explicit number. All (-1) sits below the item values.
 * The numbers 0 to 35 are contiguous, while the later block skips many values, so an integer from
 * that range may have no named member. FolderType is the one alias, reusing Folder's 7.
 */
using System.Linq;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum SpaPackageItemType
    {
        /// <summary>
        /// All is -1, outside the 0-based item range, so it never equals any single item type; a
        /// zero-initialized field reads as Process, not All.
        /// </summary>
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
        /// BenchmarkSet carries the EnumMember attribute, so under the data contract this value is
        /// among the enumeration's serializable members, like its neighbours.
        /// </summary>
        [EnumMember]
        BenchmarkSet = 32,
        [EnumMember]
        JobSchedule = 33,
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId="Dotnet", Justification="required")]
        DotnetReference = 34,
        [EnumMember]
        AIProvider = 35,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        ConvApp = 37,
        /// <summary>
        /// HybridProcess is 41, and 36 and 38 to 40 have no member, so Enum.IsDefined returns false
        /// for them and ToString yields only the digits.
        /// </summary>
        [EnumMember]
        HybridProcess = 41,
        [EnumMember]
        AgilityPackage = 43,
        [EnumMember]
        AuthenticationProviders = 46,
        [EnumMember]
        BarcodePatchcodeProfiles = 47,
        [EnumMember]
        BusinessRuleProcess = 48,
        [EnumMember]
        CaptureClassificationGroup = 49,
        /// <summary>
        /// The same name has a different number in SpaPackageArtifactType (45), so a value cannot
        /// be carried between the two enumerations by casting its integer; Tag (119 here, 46 there)
        /// is another such case.
        /// </summary>
        [EnumMember]
        CaptureControlLayout = 50,
        [EnumMember]
        CaptureExtractionGroup = 51,
        [EnumMember]
        CapturePackage = 52,
        [EnumMember]
        Categories = 53,
        [EnumMember]
        ChecklistItems = 54,
        [EnumMember]
        Checklists = 55,
        [EnumMember]
        CloudProvider = 57,
        [EnumMember]
        CurrencyCodes = 58,
        [EnumMember]
        CustomServiceProcess = 60,
        [EnumMember]
        Data = 61,
        [EnumMember]
        DataManipulators = 62,
        [EnumMember]
        Device = 64,
        [EnumMember]
        DeviceProfile = 65,
        [EnumMember]
        Document = 66,
        [EnumMember]
        DocumentConversionProfiles = 67,
        [EnumMember]
        DocumentGroup = 68,
        [EnumMember]
        DocumentType = 69,
        [EnumMember]
        DocumentTypeVariants = 70,
        [EnumMember]
        EformProcess = 72,
        [EnumMember]
        EformQueue = 73,
        [EnumMember]
        Entities = 74,
        [EnumMember]
        EventDefinition = 75,
        [EnumMember]
        ExportConnectors = 77,
        [EnumMember]
        ExtractionProfile = 79,
        [EnumMember]
        FieldValidators = 80,
        /// <summary>
        /// FolderType is declared as Folder rather than given a new number, so it is 7 and equals
        /// Folder; the next member takes 83 explicitly, leaving 81 and 82 unnamed.
        /// </summary>
        [EnumMember]
        FolderType = Folder,
        [EnumMember]
        FormAssembly = 83,
        [EnumMember]
        FormGroup = 84,
        [EnumMember]
        FormLibrary = 85,
        [EnumMember]
        FormLocalizationResource = 86,
        [EnumMember]
        FormType = 87,
        [EnumMember]
        FormXslTransform = 88,
        [EnumMember]
        Formatters = 89,
        /// <summary>
        /// GlobalVariable (90) and GlobalVariables (91) are distinct values, like Category (4) and
        /// Categories (53) or Query (10) and Queries (107), so a check against one does not match
        /// the other.
        /// </summary>
        [EnumMember]
        GlobalVariable = 90,
        [EnumMember]
        GlobalVariables = 91,
        [EnumMember]
        Group = 92,
        [EnumMember]
        Image = 93,
        [EnumMember]
        ImageProcessingProfile = 94,
        [EnumMember]
        IntegrationTarget = 97,
        [EnumMember]
        Localization = 99,
        [EnumMember]
        MatchingFunctionRule = 101,
        [EnumMember]
        PdfGenerationProfiles = 104,
        [EnumMember]
        ProcessDefinition = 106,
        [EnumMember]
        Queries = 107,
        [EnumMember]
        RegularExpressions = 108,
        [EnumMember]
        Reports = 109,
        [EnumMember]
        Role = 111,
        [EnumMember]
        ScanVrsProfiles = 112,
        [EnumMember]
        ScheduledTask = 113,
        [EnumMember]
        SecurityTokenSet = 114,
        [EnumMember]
        SeparationProfiles = 115,
        [EnumMember]
        SmartDocumentType = 118,
        [EnumMember]
        Tag = 119,
        [EnumMember]
        TemplateSkin = 121,
        [EnumMember]
        TransientDocument = 123,
        [EnumMember]
        User = 124,
        [EnumMember]
        UserExit = 125,
        [EnumMember]
        Variables = 126,
        /// <summary>
        /// WebService (127) and Webservice (128) differ only in letter case, so a name match that
        /// ignores case cannot tell them apart.
        /// </summary>
        [EnumMember]
        WebService = 127,
        [EnumMember]
        Webservice = 128,
        [EnumMember]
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
        /// <summary>
        /// Warning holds 139, the highest number here. A new member with a number already taken
        /// above would become an alias of that member rather than a new type.
        /// </summary>
        [EnumMember]
        Warning = 139,
    }
}
