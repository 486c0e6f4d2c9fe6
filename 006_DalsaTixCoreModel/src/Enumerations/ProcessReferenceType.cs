using System;
using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Values are fixed explicitly, so new members must take unused numbers rather than reuse
    /// these.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum ProcessReferenceType
    {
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
        [EnumMember]
        KBFieldProcess = 38,
        [EnumMember]
        AutoStoreReference = 39,
        [EnumMember]
        CCMReference = 40,
        [EnumMember]
        CMISReference = 41,
        [EnumMember]
        DotNetLocalReference = 42,
        [EnumMember]
        DotnetStoreReference = 43,
        [EnumMember]
        DynamicsCrmReference = 44,
        [EnumMember]
        ExchangeReference = 45,
        [EnumMember]
        KapowReference = 46,
        [EnumMember]
        LinkedServerReference = 47,
        [EnumMember]
        SharePointReference = 48,
        [EnumMember]
        SignDocReference = 49,
        [EnumMember]
        TRIMReference = 50,
        [EnumMember]
        WebServiceReference = 51,
        [EnumMember]
        AIConnectionReference = 52,
        [EnumMember]
        CloudStorageReference = 53,
        [EnumMember]
        AIRagReference = 54,
        [EnumMember]
        MCPServerReference = 55,
        [EnumMember]
        CCMServer = 56,
        [EnumMember]
        ExchangeIntegrationService = 57,
        [EnumMember]
        DynamicsCrmIntegrationService = 58,
        [EnumMember]
        CmisIntegrationService = 59,
        [EnumMember]
        SharepointIntegrationService = 60,
        [EnumMember]
        AzureBlobStorage = 61,
        [EnumMember]
        KapowRobot = 62,
        [EnumMember]
        ServerService = 63,
        [EnumMember]
        DotNetActivity = 64,
        [EnumMember]
        DotNetActivityComponent = 65,
        [EnumMember]
        RAGConfig = 66,
        [EnumMember]
        TrimConnector = 67,
        [EnumMember]
        GarroTixSite = 68,
        [EnumMember]
        ScanVRSProfile = 69,
        [EnumMember]
        DocConversionProfile = 70,
        [EnumMember]
        BarcodeProfile = 71,
        [EnumMember]
        PdfGerenerationProfile = 72,
        // Members the repositories (017, 037, 054) name.
        AIProviderIntegration = 73,
        AIRagIntegration = 74,
        AutoStoreProcess = 75,
        CcmProcess = 76,
        CmisProcess = 77,
        CustomActivityGroup = 78,
        DBDotNetAssembly = 79,
        DBScriptAssembly = 80,
        DigitalAssistant = 81,
        DynamicFormTemplate = 82,
        DynamicsCRMProcess = 83,
        Eam = 84,
        ExchangeProcess = 85,
        KBIndexFieldLink = 86,
        KapowProcess = 87,
        ProcessVersionPropertyLookupReferenceName = 88,
        SharepointProcess = 89,
        SignDocProcess = 90,
        SkinProcessReference = 91,
        Skin_ClassificationGroup = 92,
        Test = 93,
        TrimProcess = 94,
        WebServicesIntegration = 95,
        Action = 96,
        [EnumMember]
        CaptureBarcodePatchcodeProfile = 97,
        [EnumMember]
        CaptureClassificationGroup = 98,
        [EnumMember]
        CapturePdfGenerationProfile = 99,
        [EnumMember]
        CaptureScanVrsProfile = 100,
        [EnumMember]
        CaptureSeparationProfile = 101,
        [EnumMember]
        ConfigSettingProcess = 102,
        [EnumMember]
        DocumentSetVariables = 103,
        [EnumMember]
        DotNetActivityReferences = 104,
        [EnumMember]
        DotNetBinariesReferences = 105,
        [EnumMember]
        SyncProcessUsedInAddKBActivity = 106,
        [EnumMember]
        CustomServiceInterceptor = 107,
        [EnumMember]
        CustomServiceMap = 108,
        [EnumMember]
        DocConversionDestination = 109,
        [EnumMember]
        GenerativeProcedureContextTranslator = 110,
    }

}
