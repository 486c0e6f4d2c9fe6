using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// File extensions mode.
    /// </summary>
    [DataContract]
    public enum FileExtensionsMode
    {
        /// <summary>
        /// Allowed.
        /// </summary>
        [EnumMember]
        Allowed = 0,
        /// <summary>
        /// Restricted.
        /// </summary>
        [EnumMember]
        Restricted
    }
}
