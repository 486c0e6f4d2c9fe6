/*
 * Kinds of hold: ActivationDate is 0 and the default, ActivationPeriod is 1.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum HoldType
    {
        [EnumMember]
        ActivationDate,
        [EnumMember]
        ActivationPeriod,
    }
}
