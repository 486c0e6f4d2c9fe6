/*
 * Holds four side lengths as a serializable value, with constructors for all-zero, uniform and
 * per-side values.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Space around (margin) or inside (padding) a form element, in pixels per side.
    /// </summary>
    [DataContract]
    public class Margin
    {
        /// <summary>
        /// Leaves all four sides at 0, the default for double.
        /// </summary>
        public Margin()
        {
        }

        /// <summary>
        /// Chains to the four-argument constructor, so Margin(5) sets Left, Top, Right and Bottom
        /// all to 5.
        /// </summary>
        public Margin(double uniformLength)
            : this(uniformLength, uniformLength, uniformLength, uniformLength)
        {
        }

        /// <summary>
        /// Arguments go clockwise from the left: left, top, right, bottom.
        /// </summary>
        public Margin(double left, double top, double right, double bottom)
        {
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }

        [DataMember]
        public double Left { get; set; }

        [DataMember]
        public double Top { get; set; }

        [DataMember]
        public double Right { get; set; }

        [DataMember]
        public double Bottom { get; set; }
    }
}
