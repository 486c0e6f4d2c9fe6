namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// CaptureBarcodeWhenFound Enumeration.
    /// </summary>
    [DataContract]
    public enum CaptureBarcodeWhenFound
    {
        /// <summary>
        /// Keeps the Page.
        /// </summary>
        [EnumMember]
        KeepPage = 0,

        /// <summary>
        /// Delete the Page.
        /// </summary>
        [EnumMember]
        DeletePage = 1,

        /// <summary>
        /// Delete the Page if Specific barcode Value.
        /// </summary>
        [EnumMember]
        DeletePageWithSpecificBarcodeValue = 2,

        /// <summary>
        /// Delete the Page if Specific barcode Type.
        /// </summary>
        [EnumMember]
        DeletePageWithSpecificBarcodeType = 3,
    }
}
