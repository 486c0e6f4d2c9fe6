using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// Process viewer view type
    /// </summary>
    [DataContract]
    public enum ProcessViewerViewType
    {
        /// <summary>
        /// For job view
        /// </summary>
        [EnumMember]
        Job = 0,

        /// <summary>
        /// For process view
        /// </summary>
        [EnumMember]
        Process = 1
    }
}
