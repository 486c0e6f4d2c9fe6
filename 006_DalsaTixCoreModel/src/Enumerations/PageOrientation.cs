using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The page orientation.
    /// </summary>
    [DataContract]
    public enum PageOrientation
    {
        /// <summary>
        /// Default orientation.
        /// </summary>
        [EnumMember]
        Default,

        /// <summary>
        /// Portrait orientation.
        /// </summary>
        [EnumMember]
        Portrait,

        /// <summary>
        /// Landscape orientation.
        /// </summary>
        [EnumMember]
        Landscape
    }
}
