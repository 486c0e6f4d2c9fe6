/*
 * Barcode is a serializable data contract holding a barcode's type, orientation, value, position,
 * size and page, and it converts to and from the barcode type under the KTAPl alias. One
 * constructor copies each value from a KTAPl.Barcode and narrows type and orientation to short.
 * ConvertToDocumentServicesBarcode casts them back to the data layer enums, so a round trip keeps
 * the same values as long as the enum values fit in a short. The OnDeserializing hook runs
 * Initialize because the data contract serializer does not call constructors.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using KTAPl = Galtarix.CEBPM.ThinClient.DocumentServices;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class Barcode
    {
        [DataMember]
        public short BarcodeOrientation { get; set; }

        [DataMember]
        public short BarcodeType { get; set; }

        [DataMember]
        public string Value { get; set; }

        /// <summary>
        /// Position, size and page members may be missing from incoming data. In that case they
        /// deserialize as 0 or null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int Left { get; set; }

        [DataMember(IsRequired = false)]
        public int Top { get; set; }

        [DataMember(IsRequired = false)]
        public int Height { get; set; }

        [DataMember(IsRequired = false)]
        public int Width { get; set; }

        [DataMember(IsRequired = false)]
        public int PageIndex { get; set; }

        [DataMember(IsRequired = false)]
        public string PageId { get; set; }

        public Barcode() { Initialize(); }

        public Barcode(KTAPl.Barcode barcode)
        {
            ArgumentValidator.ValidateForNotNull("barcode", barcode);

            Initialize();

            BarcodeOrientation = (short)barcode.Orientation;
            BarcodeType = (short)barcode.Type;
            Value = barcode.Value;
            Height = barcode.Height;
            Width = barcode.Width;
            Left = barcode.Left;
            Top = barcode.Top;
            PageIndex = barcode.PageIndex;
            PageId = barcode.PageId;
        }

        /// <summary>
        /// The document services barcode with the same values.
        /// </summary>
        public KTAPl.Barcode ConvertToDocumentServicesBarcode()
        {
            // Value, type, orientation and geometry go through the constructor, and the page index
            // and id are set by the initializer after it.
            return new KTAPl.Barcode(Value, (Galtarix.CEBPM.DataLayer.Api.BarcodeType)BarcodeType,
                (Galtarix.CEBPM.DataLayer.Api.BarcodeOrientation)BarcodeOrientation, Height, Width, Left, Top)
            {
                PageIndex = PageIndex,
                PageId = PageId
            };
        }

        private void Initialize() { }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
