using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Defines when patch codes are found.
    /// </summary>
    [DataContract]
    public enum CapturePatchcodeWhenFound
    {
        /// <summary>
        /// Keep page when the patch code is found
        /// </summary>
        [EnumMember]
        KeepPage,

        /// <summary>
        /// Delete page when the patch code is found
        /// </summary>
        [EnumMember]
        DeletePage,

        /// <summary>
        /// Delete page when a specific patch code is found
        /// </summary>
        [EnumMember]
        DeletePageWithSpecificPatchcode,
    }
}
