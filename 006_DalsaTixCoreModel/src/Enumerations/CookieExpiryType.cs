using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Expiry mode for the cookie
    /// </summary>
    [DataContract]
    public enum CookieExpiryType
    {
        /// <summary>
        /// Absolute
        /// </summary>
        [EnumMember]
        Absolute,

        /// <summary>
        /// Sliding
        /// </summary>
        [EnumMember]
        Sliding,
        [EnumMember]
        Time,
    }
}
