using System;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Licensing
{
    /// <summary>
    /// The image origin.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum ImageOrigin
    {
        /// <summary>
        /// Unknown origin
        /// </summary>
        [EnumMember]
        // ReSharper disable once UnusedMember.Global
        Unknown,
        /// <summary>
        /// image comes from scanning.
        /// </summary>
        [EnumMember]
        Scan,
        /// <summary>
        /// image comes from importing
        /// </summary>
        [EnumMember]
        Import
    }

    /// <summary>
    /// Image processing.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum ImageProcessing
    {
        /// <summary>
        /// Processing is unknown
        /// </summary>
        [EnumMember]
        // ReSharper disable once UnusedMember.Global
        Unknown,
        /// <summary>
        /// Processing is EVRS
        /// </summary>
        [EnumMember]
        Evrs,
        /// <summary>
        /// Processing is EZ-TWAIN
        /// </summary>
        [EnumMember]
        Eztwain
    }
}
