/*
 * Data contract enum of the kinds of item a process can reference, from script and .NET assemblies
 * to connectors, capture profiles and AI settings. Many members are aliases that reuse another
 * member's number, so several names compare equal, and a switch over the type may list only one
 * name per value or it will not compile. Numbers are explicit and have gaps, and None is -1 rather
 * than 0.
 */
using System;
using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Enumerations
{
    [Serializable]
    [DataContract]
    public enum ProcessReferenceType
    {
        /// <summary>
        /// An unset field or default(ProcessReferenceType) is 0, which reads as
        /// LocalScriptAssembly, not None; code that means no reference must assign None explicitly.
        /// </summary>
        [EnumMember]
        None = -1,
        [EnumMember]
        LocalScriptAssembly = 0,
        [EnumMember]
        StoreScriptAssembly = 1,
        [EnumMember]
        StoreDotNetAssembly = 2,
        [EnumMember]
        LocalDotNetAssembly = 3,
        [EnumMember]
        WebService = 4,
        /// <summary>
        /// Values 5 and 6 belong to no member, so a number cast to this type from those values
        /// fails Enum.IsDefined.
        /// </summary>
        [EnumMember]
        Kapow = 7,
        [EnumMember]
        SignDoc = 8,
        [EnumMember]
        Cmis = 9,
        [EnumMember]
        Sharepoint = 10,
        [EnumMember]
        Exchange = 11,
        [EnumMember]
        Trim = 12,
        [EnumMember]
        CCM = 13,
        [EnumMember]
        DynamicsCRM = 14,
        [EnumMember]
        AutoStore = 15,
        [EnumMember]
        LinkedServer = 16,
        [EnumMember]
        CustomService = 17,
        [EnumMember]
        ImportSettings = 18,
        [EnumMember]
        ScanVrsProfile = 19,
        [EnumMember]
        SeparationProfile = 20,
        [EnumMember]
        PdfGenerationProfile = 21,
        [EnumMember]
        CustomServiceGroup = 22,
        [EnumMember]
        ClassificationGroup = 23,
        [EnumMember]
        DocumentConversionProfile = 24,
        [EnumMember]
        DataModel = 25,
        [EnumMember]
        TestSuite = 26,
        [EnumMember]
        ServerVariable = 27,
        [EnumMember]
        CaptureLayout = 28,
        [EnumMember]
        DigitalAssistantRule = 29,
        [EnumMember]
        BarcodePatchcodeProfile = 30,
        [EnumMember]
        SkinTemplate = 31,
        [EnumMember]
        ReportingServer = 32,
        [EnumMember]
        AIProviderUsedBy = 33,
        [EnumMember]
        AIProvider = 34,
        [EnumMember]
        AzureStorage = 35,
        [EnumMember]
        AIRag = 36,
        [EnumMember]
        MCPServer = 37,
        /// <summary>
        /// KBFieldProcess is the last sequential number; every member after it is either an alias
        /// of an earlier member or a new number from 86 upwards.
        /// </summary>
        [EnumMember]
        KBFieldProcess = 38,
        /// <summary>
        /// From here on, each alias shares its target's number, e.g. AutoStoreReference,
        /// ServerService and AutoStoreProcess all equal AutoStore (15). Enum.ToString may return
        /// any one of the names that share a value, so compare values, not name strings.
        /// </summary>
        [EnumMember]
        AutoStoreReference = AutoStore,
        [EnumMember]
        CCMReference = CCM,
        [EnumMember]
        CMISReference = Cmis,
        [EnumMember]
        DotNetLocalReference = LocalDotNetAssembly,
        [EnumMember]
        DotnetStoreReference = StoreDotNetAssembly,
        [EnumMember]
        DynamicsCrmReference = DynamicsCRM,
        [EnumMember]
        ExchangeReference = Exchange,
        [EnumMember]
        KapowReference = Kapow,
        [EnumMember]
        LinkedServerReference = LinkedServer,
        [EnumMember]
        SharePointReference = Sharepoint,
        [EnumMember]
        SignDocReference = SignDoc,
        [EnumMember]
        TRIMReference = Trim,
        [EnumMember]
        WebServiceReference = WebService,
        [EnumMember]
        AIConnectionReference = AIProvider,
        [EnumMember]
        CloudStorageReference = AzureStorage,
        [EnumMember]
        AIRagReference = AIRag,
        [EnumMember]
        MCPServerReference = MCPServer,
        [EnumMember]
        CCMServer = CCM,
        [EnumMember]
        ExchangeIntegrationService = Exchange,
        [EnumMember]
        DynamicsCrmIntegrationService = DynamicsCRM,
        [EnumMember]
        CmisIntegrationService = Cmis,
        [EnumMember]
        SharepointIntegrationService = Sharepoint,
        [EnumMember]
        AzureBlobStorage = AzureStorage,
        [EnumMember]
        KapowRobot = Kapow,
        [EnumMember]
        ServerService = AutoStore,
        [EnumMember]
        DotNetActivity = StoreDotNetAssembly,
        [EnumMember]
        DotNetActivityComponent = LocalDotNetAssembly,
        [EnumMember]
        RAGConfig = AIRag,
        [EnumMember]
        TrimConnector = Trim,
        [EnumMember]
        GarroTixSite = SignDoc,
        [EnumMember]
        ScanVRSProfile = ScanVrsProfile,
        [EnumMember]
        DocConversionProfile = DocumentConversionProfile,
        [EnumMember]
        BarcodeProfile = BarcodePatchcodeProfile,
        /// <summary>
        /// PdfGerenerationProfile equals PdfGenerationProfile (21); only the spelling differs.
        /// </summary>
        [EnumMember]
        PdfGerenerationProfile = PdfGenerationProfile,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        AIProviderIntegration = AIProvider,
        [EnumMember]
        AIRagIntegration = AIRag,
        [EnumMember]
        AutoStoreProcess = AutoStore,
        [EnumMember]
        CcmProcess = CCM,
        [EnumMember]
        CmisProcess = Cmis,
        [EnumMember]
        CustomActivityGroup = CustomServiceGroup,
        [EnumMember]
        DBDotNetAssembly = StoreDotNetAssembly,
        /// <summary>
        /// DBScriptAssembly equals StoreScriptAssembly (1), and DBDotNetAssembly above equals
        /// StoreDotNetAssembly (2).
        /// </summary>
        [EnumMember]
        DBScriptAssembly = StoreScriptAssembly,
        [EnumMember]
        DigitalAssistant = DigitalAssistantRule,
        [EnumMember]
        DynamicFormTemplate = DataModel,
        [EnumMember]
        DynamicsCRMProcess = DynamicsCRM,
        /// <summary>
        /// Eam equals CustomServiceGroup (22), the same value as CustomActivityGroup.
        /// </summary>
        [EnumMember]
        Eam = CustomServiceGroup,
        [EnumMember]
        ExchangeProcess = Exchange,
        /// <summary>
        /// KBIndexFieldLink takes a new number, 86, rather than aliasing an earlier member.
        /// </summary>
        [EnumMember]
        KBIndexFieldLink = 86,
        [EnumMember]
        KapowProcess = Kapow,
        /// <summary>
        /// Refers forward to DocumentSetVariables, which C# allows inside an enum; the value
        /// resolves to 103.
        /// </summary>
        [EnumMember]
        ProcessVersionPropertyLookupReferenceName = DocumentSetVariables,
        [EnumMember]
        SharepointProcess = Sharepoint,
        [EnumMember]
        SignDocProcess = SignDoc,
        [EnumMember]
        SkinProcessReference = 91,
        /// <summary>
        /// Chains through SkinProcessReference, so it equals 91, not ClassificationGroup (23).
        /// </summary>
        [EnumMember]
        Skin_ClassificationGroup = SkinProcessReference,
        [EnumMember]
        Test = TestSuite,
        [EnumMember]
        TrimProcess = Trim,
        [EnumMember]
        WebServicesIntegration = WebService,
        [EnumMember]
        Action = 96,
        [EnumMember]
        CaptureBarcodePatchcodeProfile = BarcodePatchcodeProfile,
        [EnumMember]
        CaptureClassificationGroup = ClassificationGroup,
        [EnumMember]
        CapturePdfGenerationProfile = PdfGenerationProfile,
        [EnumMember]
        CaptureScanVrsProfile = ScanVrsProfile,
        [EnumMember]
        CaptureSeparationProfile = SeparationProfile,
        /// <summary>
        /// ConfigSettingProcess shares 32 with ReportingServer.
        /// </summary>
        [EnumMember]
        ConfigSettingProcess = ReportingServer,
        /// <summary>
        /// DocumentSetVariables also supplies the value of
        /// ProcessVersionPropertyLookupReferenceName above.
        /// </summary>
        [EnumMember]
        DocumentSetVariables = 103,
        [EnumMember]
        DotNetActivityReferences = StoreDotNetAssembly,
        [EnumMember]
        DotNetBinariesReferences = LocalDotNetAssembly,
        [EnumMember]
        SyncProcessUsedInAddKBActivity = 106,
        [EnumMember]
        CustomServiceInterceptor = 107,
        [EnumMember]
        CustomServiceMap = 108,
        [EnumMember]
        DocConversionDestination = DocumentConversionProfile,
        /// <summary>
        /// 110 is the highest number; no member uses 104, 105 or 109.
        /// </summary>
        [EnumMember]
        GenerativeProcedureContextTranslator = 110,
    }

}
