/*
 * Kinds of integration, mostly with explicit values. None is -1, so default(IntegrationType),
 * which is 0, is DynamicsAx rather than None, and code that needs no integration must set None
 * explicitly. Several later names reuse an earlier value instead of taking a new one.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum IntegrationType
    {
        [EnumMember]
        None = -1,
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Ax", Justification = "Required")]
        DynamicsAx = 0,
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CRM", Justification = "Required")]
        DynamicsCRM = 1,
        [EnumMember]
        SharePoint = 2,
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "This is valid.")]
        Exchange = 3,
        [EnumMember]
        Trim = 4,
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "Required")]
        Cmis = 5,
        [EnumMember]
        SignDoc = 6,
        [EnumMember]
        Kapow = 7,
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CRM", Justification = "Required")]
        CCM = 8,
        [EnumMember]
        AutoStore = 9,
        /// <summary>
        /// LinkedServer, and CustomServiceGroups through AIProvider below, carry no EnumMember
        /// attribute; in a DataContract enum only members marked EnumMember belong to the
        /// serialized contract.
        /// </summary>
        LinkedServer = 10,
        [EnumMember]
        DotNetStore = 11,
        [EnumMember]
        DotNetLocal = 12,
        [EnumMember]
        WebService = 13,
        [EnumMember]
        ImportSettings = 14,
        CustomServiceGroups = 15,
        OAuthServer = 16,
        GIT = 17,
        /// <summary>
        /// AIProvider jumps to 34, leaving 18 to 33 without a name.
        /// </summary>
        AIProvider = 34,
        [EnumMember]
        AzureStorage = 35,
        [EnumMember]
        AIRag = 36,
        [EnumMember]
        MCPServer = 37,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        CrmListener = 38,
        /// <summary>
        /// GITIntegration reuses GIT's value 17 and, unlike GIT, is marked EnumMember.
        /// </summary>
        [EnumMember]
        GITIntegration = GIT,
        [EnumMember]
        GenericListener = 41,
        [EnumMember]
        ImportConnection = ImportSettings,
        [EnumMember]
        OpenIDProvider = 43,
        /// <summary>
        /// PubSubListener reuses 3 and Repository reuses 2, the values of two earlier members, so
        /// each compares equal to that member.
        /// </summary>
        [EnumMember]
        PubSubListener = Exchange,
        [EnumMember]
        Repository = SharePoint,
        [EnumMember]
        OutProcess = 46,
        [EnumMember]
        OutProcessRecognition = 47,
        [EnumMember]
        OutProcessRecognitionUpdateMetadata = 48,
        [EnumMember]
        OutProcessUpdateMetadata = 49,
        [EnumMember]
        AIRagIntegrationSetting = 50,
        [EnumMember]
        CrmOutbound365 = 51,
        /// <summary>
        /// Import and ImportConnection both alias ImportSettings, so 14 has three names, and
        /// Enum.ToString for 14 is not guaranteed to return any particular one of them.
        /// </summary>
        [EnumMember]
        Import = ImportSettings,
        [EnumMember]
        SixSigmaTrigger = 53,

    }
}
