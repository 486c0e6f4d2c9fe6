/*
 * Models an axis-aligned integer rectangle and answers overlap questions between two of them. The
 * constructor derives Right and Bottom from position plus size, and the private setters are only
 * written there, so an instance keeps its values. Intersection builds the shared rectangle,
 * HasIntersectionWith measures how much of either rectangle it covers, and Expanded builds the box
 * enclosing both.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;

using Galtarix.CEBPM.DataLayer.Extensions.Logical.Properties;

namespace Galtarix.CEBPM.DataLayer.Extensions.Logical
{
    [DebuggerDisplay("{ToString()}")]
    internal class Border
    {
        public Border(int left, int top, int width, int height)
        {
            Left = left;
            Right = left + width;
            Top = top;
            Bottom = top + height;
            Width = width;
            Height = height;
        }

        public int Left { get; private set; }

        public int Right { get; private set; }

        public int Top { get; private set; }

        public int Bottom { get; private set; }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public int Area()
        {
            return Width * Height;
        }

        /// <summary>
        /// The DebuggerDisplay attribute on the class calls this, so the debugger shows the four
        /// values with invariant formatting.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ToString()
        {
            return string.Format(
                CultureInfo.InvariantCulture,
                @"l/t/w/h = [{0} / {1} / {2} / {3}]",
                Left,
                Top,
                Width,
                Height);
        }

        public bool HasIntersectionWith(Border other, double percentage)
        {
            // The bound check is inclusive, so both 0 and 1 are accepted.
            if (percentage < 0 || percentage > 1)
            {
                throw new ArgumentOutOfRangeException(
                  "percentage",
                  percentage,
                  string.Format(
                      CultureInfo.InvariantCulture,
                      Resources.Border_HasIntersectionWith_The_percentage_must_lie_between_0_and_1));
            }

            var neighbourArea = Intersection(other).Area();

            // A shared area of zero, which includes rectangles that only touch, counts as no
            // intersection.
            if (neighbourArea == 0)
            {
                return false;
            }

            // Takes the larger covered fraction, so a small box inside a large one counts.
            // Example: 10x10 with a 5x5 inside it share 25, giving 0.25 and 1.0; the result 1.0
            // passes a percentage of 0.5 because the comparison is strict.
            var overlay = Math.Max(
                neighbourArea / (double)Area(),
                neighbourArea / (double)other.Area());

            return overlay > percentage;
        }

        public Border Intersection(Border other)
        {
            // Disjoint boxes give an empty border at the origin; boxes touching along a top or
            // bottom edge fall through and get zero height.
            if (Top > other.Bottom || Bottom <= other.Top || Left >= other.Right || Right <= other.Left)
            {
                return new Border(0, 0, 0, 0);
            }

            var left = Math.Max(Left, other.Left);
            var top = Math.Max(Top, other.Top);
            return new Border(
                left,
                top,
                Math.Min(Right, other.Right) - left,
                Math.Min(Bottom, other.Bottom) - top);
        }

        public Border Expanded(Border other)
        {
            // Builds the bounding box of both: for (0,0,2,2) and (5,5,1,1), right and bottom
            // become 6, giving (0,0,6,6).
            var left = Math.Min(Left, other.Left);
            var top = Math.Min(Top, other.Top);
            var right = Math.Max(Right, other.Right);
            var bottom = Math.Max(Bottom, other.Bottom);

            return new Border(left, top, right - left, bottom - top);
        }
    }
}
