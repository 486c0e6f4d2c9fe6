/*
 * Ways an import connector connects, valued 0 to 4. DirectMode takes 1 implicitly between the
 * explicit StorageMode 0 and ConnectViaApplicationService 2.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ImportConnectorConnectionMode
    {
        [EnumMember]
        StorageMode = 0,
        [EnumMember]
        DirectMode,
        [EnumMember]
        ConnectViaApplicationService = 2,
        [EnumMember]
        MessageConnectorDaemon = 3,
        [EnumMember]
        MessageConnectorDirect = 4,
    }
}
