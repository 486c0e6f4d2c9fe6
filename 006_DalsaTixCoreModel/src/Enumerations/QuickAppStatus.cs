using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// Possible statuses for QuickApps.
    /// </summary>
    [DataContract]
    public enum QuickAppStatus
    {
        /// <summary>
        /// Saved as Apps
        /// </summary>
        [EnumMember]
        Saved = 0,

        /// <summary>
        /// Published as Apps which are ready to use
        /// </summary>
        [EnumMember]
        Published = 1
    }
}
