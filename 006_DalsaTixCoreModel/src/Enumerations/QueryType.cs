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
        PlainQuery = All,
        CASE_QUERY = 5,
        CaseWorkType = 6,
        Job = JobList,
        JobQuery = JobList,
        PERSONAL = 9,
        Queue = WorkQueue,
        QueueType = WorkQueue,
        Server = 12,
        Sql = All,
        Work = WorkQueue,
        [EnumMember]
        Flat = 15,
        [EnumMember]
        Workload = 16,
    }
}
