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
        [EnumMember]
        ValueQuery = 16,

        /// <summary>
        /// Is (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        Is = Equals,

        /// <summary>
        /// GreaterOrEqualThan (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        GreaterOrEqualThan = GreaterThanEqualTo,

        /// <summary>
        /// LowerThan (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        LowerThan = LessThan,

        /// <summary>
        /// LowerOrEqualThan (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        LowerOrEqualThan = LessThanEqualTo,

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
