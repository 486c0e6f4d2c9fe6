using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// This enum is used to specify how ClientID value is generated for System.Web.UI.Control.
    /// </summary>
    [DataContract]
    public enum ClientIdMode
    {
        /// <summary>
        /// Inherit
        /// </summary>
        [EnumMember]
        Inherit,
        /// <summary>
        /// AutoID
        /// </summary>
        [EnumMember]
        AutoId,
        /// <summary>
        /// Predictable
        /// </summary>
        [EnumMember]
        Predictable,
        /// <summary>
        /// Static
        /// </summary>
        [EnumMember]
        Static
    }
}
