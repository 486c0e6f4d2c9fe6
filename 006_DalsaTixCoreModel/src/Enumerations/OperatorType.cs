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
        ValueQuery,

        /// <summary>
        /// Is (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        Is = EqualTo,

        /// <summary>
        /// GreaterOrEqualThan (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        GreaterOrEqualThan = GreaterThanOrEqualTo,

        /// <summary>
        /// LowerThan (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        LowerThan = LessThan,

        /// <summary>
        /// LowerOrEqualThan (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        LowerOrEqualThan = LessThanOrEqualTo,

        /// <summary>
        /// DifferentThan (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        DifferentThan = NotEqualTo,

        /// <summary>
        /// Between (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        Between = 17,
    }
}
