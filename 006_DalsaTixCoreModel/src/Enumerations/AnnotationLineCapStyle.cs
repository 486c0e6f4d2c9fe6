namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The annotation line cap style
    /// </summary>
    public enum AnnotationLineCapStyle
    {
        /// <summary>
        /// Nothing on line cap style
        /// </summary>
        [EnumMember]
        None,

        /// <summary>
        /// Arrow
        /// </summary>
        [EnumMember]
        Arrow,

        /// <summary>
        /// Filled arrow
        /// </summary>
        [EnumMember]
        FilledArrow,

        /// <summary>
        /// Filled ellipse
        /// </summary>
        [EnumMember]
        FilledEllipse,

        /// <summary>
        /// Filled diamond
        /// </summary>
        [EnumMember]
        FilledDiamond,

        [EnumMember]
        NoAnchor,

        [EnumMember]
        ArrowAnchor,

        [EnumMember]
        RoundAnchor,

        [EnumMember]
        RectangularAnchor,

        [EnumMember]
        DiamondAnchor
    }
}
