/*
 * Kinds of reference an integration can hold, numbered 0 to 3 with ProcessAIProvider at 5. Casting
 * 4 gives an undefined value.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum IntegrationReferenceType
    {
        [EnumMember]
        OAuthServer = 0,
        [EnumMember]
        MCPServer = 1,
        [EnumMember]
        WebServiceReference = 2,
        [EnumMember]
        MCPReference = 3,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        ProcessAIProvider = 5,
    }
}
