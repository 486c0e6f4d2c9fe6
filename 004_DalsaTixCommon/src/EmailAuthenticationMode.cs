using System.Runtime.Serialization;

namespace DalsaTix.Common
{
    /// <summary>
    /// EmailAuthenticationMode
    /// </summary>
    [DataContract]
    public enum EmailAuthenticationMode
    {
        /// <summary>
        /// Microsoft Exchange or SMTP server is configured to use basic authentication
        /// </summary>
        [EnumMember]
        Basic,

        /// <summary>
        /// Microsoft Exchange or SMTP server is configured to use modern authentication
        /// </summary>
        [EnumMember]
        OAuth

    }
}
