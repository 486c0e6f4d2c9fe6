/*
 * Selects how an Exchange server connection authenticates: Basic (0) or OAuth (1).
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ExchangeServerAuthenticationType
    {
        [EnumMember]
        Basic=0,
        [EnumMember]
        OAuth=1
    }

}
