/*
 * Direct or indirect subordinates; an unset value reads as Direct.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum SubordinateType
    {
        [EnumMember]
        Direct = 0,
        [EnumMember]
        Indirect = 1
    }
}
