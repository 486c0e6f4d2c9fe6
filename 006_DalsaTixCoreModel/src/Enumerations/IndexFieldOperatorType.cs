/*
 * Comparison operators for index field filters, each given an explicit value from 0 to 7.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum IndexFieldOperatorType
    {
        [EnumMember]
        Equals = 0,
        [EnumMember]
        NotEquals = 1,
        [EnumMember]
        GreaterThan = 2,
        [EnumMember]
        GreaterThanOrEqual = 3,
        [EnumMember]
        LessThan = 4,
        [EnumMember]
        LessThanOrEqual = 5,
        [EnumMember]
        AllExcluding = 6,
        [EnumMember]
        Any = 7,
        /// <summary>
        /// AntiSearch equals AllExcluding (6), and its Description carries the text AllExcluding.
        /// Contains equals Any (7), so both names compare equal to their targets.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("AllExcluding")]
        AntiSearch = AllExcluding,
        [EnumMember]
        Contains = Any,
    }
}
