using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// StorageMode is 0 and therefore the default mode.
    /// </summary>
    [DataContract]
    public enum ImportConnectorConnectionMode
    {
        [EnumMember]
        StorageMode = 0,
        [EnumMember]
        DirectMode,
        ConnectViaApplicationService = 2,
        MessageConnectorDaemon = 3,
        MessageConnectorDirect = 4,
    }
}
