/*
 * Which subordinates to include; All is 0, so it is the default value.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum SubordinateLevel
    {
        [EnumMember]
        All = 0,
        [EnumMember]
        Direct = 1,
        [EnumMember]
        Indirect = 2
    }
}
