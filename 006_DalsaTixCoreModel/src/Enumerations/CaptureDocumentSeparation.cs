namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// CaptureDocumentSeparation.
    /// </summary>
    [DataContract]
    public enum CaptureDocumentSeparation
    {
        /// <summary>
        /// BarcodeAndPatchCode.
        /// </summary>
        [EnumMember]
        BarcodeAndPatchCode,

        /// <summary>
        /// FixedSheet.
        /// </summary>
        [EnumMember]
        FixedSheet,

        /// <summary>
        /// Manual.
        /// </summary>
        [EnumMember]
        Manual,
    }
}
