/*
 * Comparison operators for index tags. Unlike IndexFieldOperatorType there is no NotEquals, so
 * GreaterThan is 1 here but 2 there.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum IndexTagOperatorType
    {
        [EnumMember]
        Equals = 0,
        [EnumMember]
        GreaterThan = 1,
        [EnumMember]
        GreaterThanEqualTo = 2,
        [EnumMember]
        LessThan = 3,
        [EnumMember]
        LessThanEqualTo = 4,
    }
}
