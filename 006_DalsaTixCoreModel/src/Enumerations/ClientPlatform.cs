using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Specifies the client platform
    /// </summary>
    [DataContract]
    public enum ClientPlatform
    {
        /// <summary>
        /// Silverlight
        /// </summary>
        [EnumMember]
        Silverlight,

        /// <summary>
        ///  iOS
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "i", Justification = "iOS is a technology platform")]
        iOS,

        /// <summary>
        /// Android
        /// </summary>
        [EnumMember]
        Android,
        [EnumMember]
        Other,
        [EnumMember]
        Unknown,
    }
}
