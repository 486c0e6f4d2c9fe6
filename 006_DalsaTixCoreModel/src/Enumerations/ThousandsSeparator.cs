/*
 * Thousands separator choices; None is -1, so an unset value is SystemDefault (0), not None.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ThousandsSeparator
    {
        [EnumMember]
        None = -1,
        [EnumMember]
        SystemDefault = 0,
        [EnumMember]
        Comma = 1,
        [EnumMember]
        Period = 2
    }
}
