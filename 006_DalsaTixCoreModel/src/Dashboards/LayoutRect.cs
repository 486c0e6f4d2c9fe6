using System.Runtime.Serialization;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Dashboards
{
    /// <summary>
    /// Rectangle object with helper methods
    /// </summary>

    [DataContract]
    public class LayoutRect
    {
        public LayoutRect() : this(0, 0, 0, 0)
        {
        }

        /// <summary>
        /// Copies the four edges; Width and Height follow because they are computed.
        /// </summary>
        public LayoutRect(LayoutRect layoutRect)
        {
            ArgumentValidator.ValidateForNotNull("layoutRect", layoutRect);
            this.Left = layoutRect.Left;
            this.Top = layoutRect.Top;
            this.Right = layoutRect.Right;
            this.Bottom = layoutRect.Bottom;
        }

        public LayoutRect(double left, double top, double right, double bottom)
        {
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }

        /// <summary>
        /// Left
        /// </summary>
        [DataMember]
        public double Left { get; set; }

        /// <summary>
        /// Top
        /// </summary>
        [DataMember]
        public double Top { get; set; }

        /// <summary>
        /// Right
        /// </summary>
        [DataMember]
        public double Right { get; set; }

        /// <summary>
        /// Bottom
        /// </summary>
        [DataMember]
        public double Bottom { get; set; }

        /// <summary>
        /// Width (computed; the data contract needs a setter, and a value read in is not kept)
        /// </summary>
        [DataMember]
        public double Width { get => Right-Left; private set { } }

        /// <summary>
        /// Height (computed, as Width)
        /// </summary>
        [DataMember]
        public double Height { get => Bottom-Top; private set { } }

        /// <summary>
        /// Merge layoutRectA and layoutRectB
        /// </summary>
        public static LayoutRect Merge(LayoutRect rectA, LayoutRect rectB)
        {
            // Seed with an inverted rectangle so the first input always replaces every edge.
            // Coordinates beyond 9999 or below -9999 are clamped to the seed, e.g. two rects with
            // Left 10000 merge to Left 9999.
            var mergeRect = new LayoutRect(9999,9999,-9999,-9999);
            // Neither argument may be null; a null element throws when its edges are read.
            foreach (var rect in new[] {rectA, rectB})
            {
                // Each edge keeps the outermost value, so the result is the bounding box of both,
                // e.g. (0,0,5,5) and (3,2,8,4) give (0,0,8,5).
                if (rect.Left < mergeRect.Left)
                    mergeRect.Left = rect.Left;
                if (rect.Top < mergeRect.Top)
                    mergeRect.Top = rect.Top;
                if (rect.Right > mergeRect.Right)
                    mergeRect.Right = rect.Right;
                if (rect.Bottom > mergeRect.Bottom)
                    mergeRect.Bottom = rect.Bottom;
            }

            return mergeRect;

        }

        /// <summary>
        /// Check for basic rectangle rules
        /// Left &lt;= Right
        /// Top &lt;= Bottom
        /// </summary>
        public bool IsValid()
        {
            // Equal edges pass, so zero-width or zero-height rectangles count as valid.
            if (this.Left > this.Right)
                return false;

            if (this.Top > this.Bottom)
                return false;

            return true;
        }
    }
}
