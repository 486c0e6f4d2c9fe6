/*
 * Carries a barcode's text, symbology type, orientation and box between the data-layer IBarcode
 * and a data-contract form that serializes value, type and orientation along with Layout's
 * geometry. The internal constructor copies an IBarcode in, and UpdateDataLayer writes the same
 * seven values back onto an IBarcode the caller supplies. PageIndex and PageId are set inside the
 * assembly, are not serialized and take no part in equality. GetSystemPropertyValue reads a single
 * value straight from an IBarcode by field id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    [Serializable]
    [DataContract]
    public class Barcode : Layout
    {
        /// <summary>
        /// The setter is private, so after construction Value changes only through deserialization.
        /// </summary>
        [DataMember(Name = "value")]
        public string Value { get; private set; }
        [DataMember(Name = "type")]
        public BarcodeType Type { get; set; }
        [DataMember(Name = "orientation")]
        public BarcodeOrientation Orientation { get; set; }
        public int PageIndex { get; internal set; }
        public string PageId { get; internal set; }

        public Barcode(string value, BarcodeType type, BarcodeOrientation orientation, int height, int width, int left,
            int top) : base(height, width, left, top)
        {
            Value = value;
            Type = type;
            Orientation = orientation;
        }

        internal Barcode(IBarcode dlBarcode)
            : this(
                dlBarcode.Text, dlBarcode.BarcodeType, dlBarcode.Orientation, dlBarcode.Height, dlBarcode.Width,
                dlBarcode.Left, dlBarcode.Top)
        { }

        /// <summary>
        /// Changes and returns the same instance it was given, so the call can be chained; unlike
        /// StickyNote, this also writes Height and Width.
        /// </summary>
        internal IBarcode UpdateDataLayer(IBarcode dlBarcode)
        {
            dlBarcode.Text = Value;
            dlBarcode.BarcodeType = Type;
            dlBarcode.Orientation = Orientation;
            dlBarcode.Height = Height;
            dlBarcode.Left = Left;
            dlBarcode.Top = Top;
            dlBarcode.Width = Width;
            return dlBarcode;
        }

        /// <summary>
        /// Maps field ids to getters on IBarcode; the two enums come back boxed as short through
        /// Convert.ToInt16 rather than as enum values, and the keys used here for Text, Top and
        /// Left are the same strings StickyNote uses for its Text, Top and Left.
        /// </summary>
        private static readonly Dictionary
            <string, Func<IBarcode, object>> DLGetters =
                new Dictionary<string, Func<IBarcode, object>>()
                {
                    {"D7C1C8CF878F46B49C26A46445C41DD5", (b) => Convert.ToInt16(b.BarcodeType)},
                    {"238976BE133D4C9F99BC50C18E444585", (b) => Convert.ToInt16(b.Orientation)},
                    {"9335F2D66B904A7EB76F6689C33A2E2E", (b) => b.Text},
                    {"0D5434EA13E643D19E84881202A74271", (b) => b.Height},
                    {"57491C9612194E639DBF85ECD794ECB2", (b) => b.Width},
                    {"BC0BFE7CE83D448D86EF1EBB1308415E", (b) => b.Top},
                    {"9B3664814F774B37A0E8BA94288EFF4C", (b) => b.Left}
                };

        public static bool GetSystemPropertyValue(IBarcode dlBarcode, string fieldId, out object value, out Type type)
        {
            return Utils.GetPropertyValueFromDict(DLGetters, dlBarcode, fieldId, out value, out type);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Requires the exact runtime type, so a Barcode never equals a subclass instance or a
            // different Layout kind with the same box.
            if (obj.GetType() != GetType())
                return false;
            return Equals((Barcode) obj);
        }

        protected bool Equals(Barcode other)
        {
            return base.Equals(other) && string.Equals(Value, other.Value) && Type == other.Type &&
                   Orientation == other.Orientation;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = base.GetHashCode();
                hashCode = (hashCode*397) ^ (Value != null ? Value.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (int) Type;
                hashCode = (hashCode*397) ^ (int) Orientation;
                return hashCode;
            }
        }
    }
}
