using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Cloud OCR mode
    /// </summary>
    [DataContract]
    public enum CloudOCRMode
    {
        /// <summary>
        /// None
        /// </summary>
        [EnumMember]
        None,

        /// <summary>
        /// Async
        /// </summary>
        [EnumMember]
        Async,

        /// <summary>
        /// Sync
        /// </summary>
        [EnumMember]
        Sync,
        [EnumMember]
        Enhanced,
        [EnumMember]
        SyncPDF,
        [EnumMember]
        Full,
    }
}
