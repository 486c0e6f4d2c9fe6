namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Border style enumeration.
    /// </summary>
    [DataContract]
    public enum BorderStyle
    {
        /// <summary>
        /// Card Without Border.
        /// </summary>
        [EnumMember]
        WithoutBorder,

        /// <summary>
        /// Card With Border.
        /// </summary>
        [EnumMember]
        WithBorder,

        /// <summary>
        /// Card With Rounded Corner and with out Border.
        /// </summary>
        [EnumMember]
        RoundedCornerWithoutBorder,
        [EnumMember] All = 3,
        [EnumMember] Default = 4,
        [EnumMember] NoViewableBorder = 5,
        [EnumMember] None = 6,
        [EnumMember] RegularViewableBorder = 7,
        [EnumMember] Rounded = 8,
        [EnumMember] RoundedCorner = 9,
        [EnumMember] RoundedCornersNoViewableBorder = 10,
        [EnumMember] Single = 11,

        /// <summary>
        /// Solid (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        Solid = WithBorder,

        /// <summary>
        /// RoundCorners (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        RoundCorners = RoundedCornerWithoutBorder,
    }
}
