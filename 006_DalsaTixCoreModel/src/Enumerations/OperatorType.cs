using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Comparison operators for filters; IN and Like work on sets and patterns rather than single
    /// values.
    /// </summary>
    [DataContract]
    public enum OperatorType
    {
        [EnumMember]
        Equals,
        [EnumMember]
        GreaterThan,
        [EnumMember]
        GreaterThanEqualTo,
        [EnumMember]
        LessThan,
        [EnumMember]
        LessThanEqualTo,
        [EnumMember]
        NotEqualTo,
        [EnumMember]
        IN,
        [EnumMember]
        Like,
        [EnumMember]
        NotLike,
        // Members the repositories (017, 037, 054) name.
        EqualTo,
        GreaterThanOrEqualTo,
        GreaterThanOrEquals,
        In,
        LessThanOrEqualTo,
        LessThanOrEquals,
        NotEquals,
    }
}
