using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Custom Header Type
    /// </summary>
    [DataContract]
    public enum CustomHeaderType
    {
        /// <summary>
        /// Plain text header
        /// </summary>
        [EnumMember]
        PlainText,

        /// <summary>
        /// JSON Web Token Authentication
        /// </summary>
        [EnumMember]
        JSONWebToken,
        [EnumMember]
        JsonWebSignature,
    }
}
