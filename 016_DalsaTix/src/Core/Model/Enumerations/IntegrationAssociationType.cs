/*
 * Identifies what kind of item an integration association refers to, using explicit values that
 * skip 3, 4, 19 to 21 and 24 to 27.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum IntegrationAssociationType
    {
        [EnumMember]
        BusinessProcess = 0,
        [EnumMember]
        CaseDefinition = 1,
        [EnumMember]
        CaseFragment = 2,
        [EnumMember]
        BusinessRule = 5,
        [EnumMember]
        Form = 6,
        [EnumMember]
        FormTemplate = 7,
        [EnumMember]
        CustomService = 8,
        [EnumMember]
        ImportSettings = 9,
        [EnumMember]
        WebService = 10,
        [EnumMember]
        OAuthServer = 11,
        [EnumMember]
        GIT = 12,
        [EnumMember]
        SharePoint = 13,
        [EnumMember]
        Exchange = 14,
        [EnumMember]
        DecisionTree =15,
        [EnumMember]
        AIProvider = 16,
        [EnumMember]
        MCPServer = 17,
        [EnumMember]
        AIRag = 18,
        /// <summary>
        /// ImportSettingConnections, WebServices and Git are aliases that share the values 9, 10
        /// and 12 with earlier members. Enum.ToString or Enum.GetName on such a value may return
        /// either name, so compare by value.
        /// </summary>
        [EnumMember]
        ImportSettingConnections = ImportSettings,
        [EnumMember]
        WebServices = WebService,
        [EnumMember]
        Git = GIT,
        [EnumMember]
        Kapow = 22,
        [EnumMember]
        WebServiceReference = 23,
        // A member the repositories name.
        [EnumMember]
        Resource = 28,
    }
}
