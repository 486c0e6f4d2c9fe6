using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// This enum is to represent the orientation of the process viewer. 
    /// </summary>
    [DataContract]
    public enum ProcessViewerOrientation
    {
        /// <summary>
        /// Represents vertical orientation
        /// </summary>
        [EnumMember]
        Vertical = 0,

        /// <summary>
        /// Represents horizaontal orientation 
        /// </summary>
        [EnumMember]
        Horizontal = 1,

        /// <summary>
        /// Not determined orientation
        /// </summary>
        [EnumMember]
        None = 2
    }
}
