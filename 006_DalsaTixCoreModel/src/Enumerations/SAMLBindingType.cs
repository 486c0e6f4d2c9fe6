using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// This enum is to represent the SAML binding types
    /// </summary>
    [DataContract]
    public enum SAMLBindingType
    {
        /// <summary>
        /// Represents HTTP Redirect binding
        /// </summary>
        [EnumMember]
        HttpRedirect = 0,

        /// <summary>
        /// Represents HTTP Post binding
        /// </summary>
        [EnumMember]
        HttpPost = 1
    }
}
