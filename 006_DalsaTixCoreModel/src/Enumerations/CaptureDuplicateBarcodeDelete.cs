namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// CaptureDuplicateBarcodeDelete.
    /// </summary>
    [DataContract]
    public enum CaptureDuplicateBarcodeDelete
    {
        /// <summary>
        /// None.
        /// </summary>
        [EnumMember]
        None = -1,

        /// <summary>
        /// Never.
        /// </summary>
        [EnumMember]
        Never = 0,

        /// <summary>
        /// WithinThePage.
        /// </summary>
        [EnumMember]
        WithinThePage = 1,

        /// <summary>
        /// WithinTheDocument.
        /// </summary>
        [EnumMember]
        WithinTheDocument = 2,

        /// <summary>
        /// WithinTheActivity.
        /// </summary>
        [EnumMember]
        WithinTheActivity = 3,
    }
}
