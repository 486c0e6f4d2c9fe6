using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// This enum is to represent the type of the Query.
    /// </summary>
    [DataContract]
    public enum QueryType
    {
        /// <summary>
        /// For JobList
        /// </summary>
        [EnumMember]
        JobList = 0,

        /// <summary>
        /// For WorkQueue
        /// </summary>
        [EnumMember]
        WorkQueue = 1,

        /// <summary>
        /// For All
        /// </summary>
        [EnumMember]
        All = 2,

        /// <summary>
        /// For system refresh queries.
        /// </summary>
        [EnumMember]
        System = 3,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        PlainQuery = All,
        [EnumMember]
        CASE_QUERY = 5,
        [EnumMember]
        CaseWorkType = System,
        [EnumMember]
        Job = JobList,
        [EnumMember]
        JobQuery = JobList,
        [EnumMember]
        PERSONAL = 9,
        [EnumMember]
        Queue = WorkQueue,
        [EnumMember]
        QueueType = WorkQueue,
        [EnumMember]
        Server = 12,
        [EnumMember]
        Sql = All,
        [EnumMember]
        Work = WorkQueue,
        [EnumMember]
        Flat = 15,
        [EnumMember]
        Workload = 16,
    }
}
