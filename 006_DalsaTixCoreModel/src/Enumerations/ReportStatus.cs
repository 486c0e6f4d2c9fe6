using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Represents report status.
    /// </summary>
    [DataContract]
    public enum ReportStatus
    {
        /// <summary>
        /// Indicates report is saved
        /// </summary>
        [EnumMember]
        Save = 0,

        /// <summary>
        /// Indicates report is published
        /// </summary>
        [EnumMember]
        Publish = 1,

        /// <summary>
        /// Indicates report is updated
        /// </summary>
        [EnumMember]
        Update = 2,
        [EnumMember]
        Design = Save,
    }
}
