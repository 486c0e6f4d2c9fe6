namespace Agility.Sdk.Model
{
    /// <summary>
    /// An enum containing endcap style of the annotation line
    /// </summary>
    public enum AnnotationLineCapStyle
    {
        /// <summary>
        /// A line is plain.
        /// </summary>
        None = 0,

        /// <summary>
        /// A line with an open arrow at one end or both.
        /// </summary>
        Arrow = 1,

        /// <summary>
        /// A line with a solid arrow at one end or both.
        /// </summary>
        FilledArrow = 2,

        /// <summary>
        /// A line with a circle at one end or both.
        /// </summary>
        FilledEllipse = 3,

        /// <summary>
        /// A line with a diamond at one end or both.
        /// </summary>
        FilledDiamond = 4
    }
}
