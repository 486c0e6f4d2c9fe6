/*
 * Holds the box that Barcode and StickyNote share (height, width, left and top), serialized under
 * the short names hg, wd, lf and tp, and bases equality and hashing on those four values only.
 */
using System;
using System.Runtime.Serialization;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    [Serializable]
    [DataContract]
    public abstract class Layout
    {
        [DataMember(Name = "hg", Order = 1)]
        public int Height { get; set; }
        [DataMember(Name = "wd", Order = 2)]
        public int Width { get; set; }
        [DataMember(Name = "lf", Order = 3)]
        public int Left { get; set; }
        [DataMember(Name = "tp", Order = 4)]
        public int Top { get; set; }

        protected Layout()
        { }

        protected Layout(int height, int width, int left, int top)
        {
            Height = height;
            Width = width;
            Left = left;
            Top = top;
        }

        protected Layout(ICellBaseData dlBaseData) : this(dlBaseData.Height, dlBaseData.Width, dlBaseData.Left, dlBaseData.Top)
        { }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Requires the exact runtime type, so two different derived kinds with the same box
            // compare unequal.
            if (obj.GetType() != GetType())
                return false;
            return Equals((Layout) obj);
        }

        protected bool Equals(Layout other)
        {
            return Height == other.Height && Width == other.Width && Left == other.Left && Top == other.Top;
        }

        public override int GetHashCode()
        {
            // Overflow wraps instead of throwing. For Height 10, Width 20, Left 0, Top 0:
            // 10*397=3970, 3970^20=3990, 3990*397=1584030, and 1584030*397=628859910.
            unchecked
            {
                int hashCode = Height;
                hashCode = (hashCode*397) ^ Width;
                hashCode = (hashCode*397) ^ Left;
                hashCode = (hashCode*397) ^ Top;
                return hashCode;
            }
        }
    }
}
