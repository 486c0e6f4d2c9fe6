using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumerates the available component load types.
    /// </summary>
    [DataContract]
    public enum ComponentLoadType
    {
        /// <summary>
        /// Load from url
        /// </summary>
        [EnumMember]
        LoadFromUrl,
        /// <summary>
        /// Load from full name
        /// </summary>
        [EnumMember]
        LoadFromFullName,
        /// <summary>
        /// Web service proxy
        /// </summary>
        [EnumMember]
        WebServiceProxy,
        [EnumMember]
        Local,
    }
}
