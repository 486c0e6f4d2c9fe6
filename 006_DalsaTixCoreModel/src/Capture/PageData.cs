/*
 * Carries one page's content (raw bytes, base64 text, MIME type) plus optional attributes for a
 * page transfer.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class PageData
    {
        /// <summary>
        /// Data and Base64Data are independent members, and nothing here keeps them consistent.
        /// </summary>
        [DataMember]
        public byte[] Data { get; set; }

        [DataMember]
        public string MimeType { get; set; }

        [DataMember]
        public string Base64Data { get; set; }

        [DataMember]
        public RuntimeFieldCollection RuntimeFields { get; set; }

        [DataMember]
        public int Index { get; set; }

        /// <summary>
        /// From here on, properties come in pairs, a Use flag followed by its value. The type does
        /// not link them, so a value is carried even while its flag is false, and the reader must
        /// check the flag.
        /// </summary>
        [DataMember]
        public bool UseSheetId { get; set; }

        [DataMember]
        public string SheetId { get; set; }

        [DataMember]
        public bool UseIsFront { get; set; }

        [DataMember]
        public bool IsFront { get; set; }

        [DataMember]
        public bool UseHorizontalResolution { get; set; }

        [DataMember]
        public float HorizontalResolution { get; set; }

        [DataMember]
        public bool UseVerticalResolution { get; set; }

        [DataMember]
        public float VerticalResolution { get; set; }

        [DataMember]
        public bool UseRotationType { get; set; }

        [DataMember]
        public short RotationType { get; set; }

        [DataMember]
        public bool UseBarcodes { get; set; }

        /// <summary>
        /// Barcodes and RuntimeFields are never initialized and stay null unless they are set or
        /// deserialized.
        /// </summary>
        [DataMember]
        public BarcodeCollection Barcodes { get; set; }

        [DataMember]
        public bool UseLayoutHeight { get; set; }

        [DataMember]
        public int LayoutHeight { get; set; }

        [DataMember]
        public bool UseLayoutWidth { get; set; }

        [DataMember]
        public int LayoutWidth { get; set; }

        [DataMember]
        public bool UseImprintedText { get; set; }

        [DataMember]
        public string ImprintedText { get; set; }

        [DataMember]
        public bool UseVrsProcessed { get; set; }

        [DataMember]
        public bool VrsProcessed { get; set; }

        /// <summary>
        /// OCRData has no Use flag, so null is the only way to tell that it is absent.
        /// </summary>
        [DataMember]
        public string OCRData { get; set; }
    }
}
