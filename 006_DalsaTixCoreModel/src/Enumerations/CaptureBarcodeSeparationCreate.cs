namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// CaptureBarcodeSeparationCreate.
    /// </summary>
    [DataContract]
    public enum CaptureBarcodeSeparationCreate
    {
        /// <summary>
        /// CaptureBarcodeSeparationCreate.
        /// </summary>
        [EnumMember]
        BarcodeTypeFound,

        /// <summary>
        /// CaptureBarcodeSeparationCreate.
        /// </summary>
        [EnumMember]
        BarcodeValueChanges,

        /// <summary>
        /// CaptureBarcodeSeparationCreate.
        /// </summary>
        [EnumMember]
        BarcodeValueFound,
    }
}
