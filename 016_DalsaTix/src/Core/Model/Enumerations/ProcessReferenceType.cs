using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// None is -1 so that 0 stays a real kind, LocalScriptAssembly. Values 5 and 6 are unused, so
    /// do not fill them.
    /// </summary>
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
        /// <summary>
        /// Exchange is 11 here but 14 in IntegrationAssociationType; values are per enum and not
        /// shared.
        /// </summary>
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
        /// <summary>
        /// AIProviderUsedBy (33) and AIProvider (34) are separate kinds. Keep both when matching
        /// references.
        /// </summary>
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
        /// Append new kinds after 38 so stored references keep their meaning.
        /// </summary>
        [EnumMember]
        KBFieldProcess = 38
    }
}
