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
        PlainQuery = 4,
        CASE_QUERY = 5,
        CaseWorkType = 6,
        Job = 7,
        JobQuery = 8,
        PERSONAL = 9,
        Queue = 10,
        QueueType = 11,
        Server = 12,
        Sql = 13,
        Work = 14,
        [EnumMember]
        Flat = 15,
        [EnumMember]
        Workload = 16,
    }
}
