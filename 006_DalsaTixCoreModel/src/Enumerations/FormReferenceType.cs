using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumerates the supported reference type.
    /// </summary>
    [DataContract]
    public enum FormReferenceType
    {
        /// <summary>
        /// No form reference.
        /// </summary>
        [EnumMember]
        None = -1,
        /// <summary>
        /// Business rule.
        /// </summary>
        [EnumMember]
        BusinessRule = 0,
        /// <summary>
        /// Web service.
        /// </summary>
        [EnumMember]
        WebService = 1,
        /// <summary>
        /// Navigation.
        /// </summary>
        [EnumMember]
        Navigation = 2,
        /// <summary>
        /// Navigation redirect.
        /// </summary>
        [EnumMember]
        NavigationRedirect = 3,
        /// <summary>
        /// Dot net reference.
        /// </summary>
        [EnumMember]
        DotNetReference = 4,
        /// <summary>
        /// Redirect.
        /// </summary>
        [EnumMember]
        Redirect = 5,
        /// <summary>
        /// Global variable.
        /// </summary>
        [EnumMember]
        GlobalVariable = 6,
        /// <summary>
        /// The reference performs a Kapow action.
        /// </summary>
        [EnumMember]
        Kapow = 7,
        /// <summary>
        /// The reference invokes a SignDoc navigation.
        /// </summary>
        [EnumMember]
        SignDoc = 8,

        /// <summary>
        /// The reference type is a <see cref="DalsaTix.Core.OData.Cmis.CmisDocumentListRow"/>
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "This is valid.")]
        Cmis = 9,

        /// <summary>
        /// The reference type is a SharePoint document.
        /// </summary>
        [EnumMember]
        Sharepoint = 10,

        /// <summary>
        /// The reference type is an Exchange Email.
        /// </summary>
        [EnumMember]
        Exchange = 11,

        /// <summary>
        /// The reference type is a TRIM Item.
        /// </summary>
        [EnumMember]
        Trim = 12,

        /// <summary>
        /// The reference type is a CCM Document.
        /// </summary>
        [EnumMember]
        CCM = 13,

        /// <summary>
        /// The reference type is a ImportSettings.
        /// </summary>
        [EnumMember]
        ImportSettings = 18,

        /// <summary>
        /// The reference type is a LinkedServer.
        /// </summary>
        [EnumMember]
        LinkedServer = 16,

        /// <summary>
        /// The reference type is a custom service.
        /// </summary>
        [EnumMember]
        CustomService = 17,

        /// <summary>
        /// The reference type is a XPath query.
        /// </summary>
        [EnumMember]
        Query = 19,

        /// <summary>
        /// The reference type is a process.
        /// </summary>
        [EnumMember]
        Process = 20,

        /// <summary>
        /// The reference type is a DynamicsCRM item.
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CRM", Justification = "Required")]
        DynamicsCRM = 14,

        /// <summary>
        /// The reference type is a AutoStore job.
        /// </summary>
        [EnumMember]
        AutoStore = 15,

        /// <summary>
        /// A datamodel
        /// </summary>
        [EnumMember]
        DataModel = 25,

        /// <summary>
        /// A capture layout
        /// </summary>
        [EnumMember]
        CaptureLayout = 28,

        /// <summary>
        /// An AI Provider
        /// </summary>
        [EnumMember]
        AIProvider = 34,

        /// <summary>
        /// Azure Storage
        /// </summary>
        [EnumMember]
        AzureStorage = 35,

        /// <summary>
        /// AI RAG
        /// </summary>
        [EnumMember]
        AIRag = 36,

        /// <summary>
        /// MCP Server
        /// </summary>
        [EnumMember]
        MCPServer = 37,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        AIIntegration = 38,
        [EnumMember]
        AIRagIntegration = 39,
        [EnumMember]
        Assembly = 40,
        [EnumMember]
        CaptureControl = CaptureLayout,
        [EnumMember]
        CaptureControlLayout = CaptureLayout,
        [EnumMember]
        ExternalWebService = 43,
        [EnumMember]
        Form = Redirect,
        [EnumMember]
        FormGenerationSetting = 45,
        [EnumMember]
        FormLevelParameters = 46,
        [EnumMember]
        GenerativeAI = 47,
        [EnumMember]
        GenerativeAIProvider = 48,
        [EnumMember]
        KapowChannelIntegrationSite = 49,
        [EnumMember]
        Layout = 50,
        [EnumMember]
        LinkedToProcess = 51,
        [EnumMember]
        NavigationMenu = 52,
        [EnumMember]
        QueryGenerationSetting = 53,
        [EnumMember]
        RedirectForm = Redirect,
        [EnumMember]
        Schema = 55,
        [EnumMember]
        SessionVariable = 56,
        [EnumMember]
        SharePointConnectionReference = 57,
    }
}
