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
        KBFieldProcess = 38
    }

}
