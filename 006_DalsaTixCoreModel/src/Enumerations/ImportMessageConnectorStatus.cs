/*
 * Run state of an import message connector. Unknown is 0, so an unset value reads as Unknown
 * rather than NotRunning.
 */
using System.Resources;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ImportMessageConnectorStatus
    {
        [EnumMember]
        Unknown,
        [EnumMember]
        Running,
        [EnumMember]
        NotRunning,
    }
}
