// ReSharper disable once CheckNamespace
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enumeration for the activity filter data type
    /// </summary>
    [DataContract]
    public enum ActivityFilterData
    {
        /// <summary>
        /// No activity filter 
        /// </summary>
        [EnumMember]
        None,

        /// <summary>
        /// To filter out activities according to status
        /// </summary>
        [EnumMember]
        Status,

        /// <summary>
        /// To filter out activities according to assigned user
        /// </summary>
        [EnumMember]
        AssignedTo,

        /// <summary>
        /// The <see cref="ActivityFilterData"/>
        /// </summary>
        [EnumMember]
        Grouping,

        /// <summary>
        /// To filter out activities according to process
        /// </summary>
        [EnumMember]
        Process,

        /// <summary>
        /// To filter out activities according to process version
        /// </summary>
        [EnumMember]
        ProcessVersion,

        /// <summary>
        /// To filter out activities according to node name
        /// </summary>
        [EnumMember]
        NodeName,

        /// <summary>
        /// To filter out activities according to due date
        /// </summary>
        [EnumMember]
        DueDateRange,

        /// <summary>
        /// The <see cref="ActivityFilterData"/>
        /// </summary>
        [EnumMember]
        Priority,

        /// <summary>
        /// The <see cref="ActivityFilterData"/>
        /// </summary>
        [EnumMember]
        JobSla,

        /// <summary>
        /// The <see cref="ActivityFilterData"/>
        /// </summary>
        [EnumMember]
        ActivitySla,
        [EnumMember]
        Resource,
    }
}
