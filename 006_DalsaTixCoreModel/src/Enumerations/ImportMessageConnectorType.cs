/*
 * Kinds of import message connector, implicitly numbered Local 0, Shared 1, MessageConnectorPool
 * 2, DatabaseConnector 3 and Email 4.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ImportMessageConnectorType
    {
        [EnumMember]
        Local,
        [EnumMember]
        Shared,
        [EnumMember]
        MessageConnectorPool,
        [EnumMember]
        DatabaseConnector,
        [EnumMember]
        Email,
    }
}
