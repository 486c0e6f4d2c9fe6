namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// CaptureBarcodeType Enumeration.
    /// </summary>
    [DataContract]
    public enum CaptureBarcodeType
    {
        /// <summary>
        /// All.
        /// </summary>
        [EnumMember]
        All = -1,

        /// <summary>
        /// Aztec.
        /// </summary>
        [EnumMember]
        Aztec = 0,

        /// <summary>
        /// Codabar.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704", Justification = "The name should be required")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [EnumMember]
        Codabar = 1,

        /// <summary>
        /// Code39.
        /// </summary>
        [EnumMember]
        Code39 = 2,

        /// <summary>
        /// Code39FullASCII.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ASCII", Justification = "Required")]
        [EnumMember]
        Code39FullASCII = 3,

        /// <summary>
        /// Code93.
        /// </summary>
        [EnumMember]
        Code93 = 4,

        /// <summary>
        /// Code128.
        /// </summary>
        [EnumMember]
        Code128 = 5,

        /// <summary>
        /// DataMatrix.
        /// </summary>
        [EnumMember]
        DataMatrix = 6,

        /// <summary>
        /// Ean8.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Ean", Justification = "Required")]
        [EnumMember]
        Ean8 = 7,

        /// <summary>
        /// Ean13.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Ean", Justification = "Required")]
        [EnumMember]
        Ean13 = 8,

        /// <summary>
        /// Interleaved2Of5.
        /// </summary>
        [EnumMember]
        Interleaved2Of5 = 9,

        /// <summary>
        /// Pdf417.
        /// </summary>
        [EnumMember]
        Pdf417 = 10,

        /// <summary>
        /// MicroPdf417.
        /// </summary>
        [EnumMember]
        MicroPdf417 = 11,

        /// <summary>
        /// PostNet.
        /// </summary>
        [EnumMember]
        PostNet = 12,

        /// <summary>
        /// QRCode.
        /// </summary>
        [EnumMember]
        QRCode = 13,

        /// <summary>
        /// MicroQRCode.
        /// </summary>
        [EnumMember]
        MicroQRCode = 14,

        /// <summary>
        /// UPCA.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704", Justification = "The name should be required")]
        [EnumMember]
        UpcA = 15,

        /// <summary>
        /// UPCE.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704", Justification = "The name should be required")]
        [EnumMember]
        UpcE = 16,

        /// <summary>
        /// Code128 with automatic code set selection.
        /// </summary>
        [EnumMember]
        Code128Automatic = 17,

        /// <summary>
        /// Code128 with escaped characters.
        /// </summary>
        [EnumMember]
        Code128Escaped = 18,

        /// <summary>
        /// Code25.
        /// </summary>
        [EnumMember]
        Code25 = 19,

        /// <summary>
        /// IATA25.
        /// </summary>
        [EnumMember]
        IATA25 = 20,

        /// <summary>
        /// HIBCI128.
        /// </summary>
        [EnumMember]
        HIBCI128 = 21,

        /// <summary>
        /// UCC128.
        /// </summary>
        [EnumMember]
        UCC128 = 22,
    }
}
