/*
 * Data-contract parameter directions Input (0) and Return (1), where OUT and Out alias Return, so
 * all three names share 1 and differ only as strings.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ParameterDirection
    {
        [EnumMember]
        Input,
        [EnumMember]
        Return,
        [EnumMember] OUT = Return,
        [EnumMember] Out = Return,
    }
}
