namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// CaptureFolderSeparation.
    /// </summary>
    [DataContract]
    public enum CaptureFolderSeparation
    {
        /// <summary>
        /// BarcodeAndPatchCode.
        /// </summary>
        [EnumMember]
        BarcodeAndPatchCode,

        /// <summary>
        /// Manual.
        /// </summary>
        [EnumMember]
        Manual,
    }
}
