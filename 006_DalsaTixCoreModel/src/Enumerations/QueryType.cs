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
        CASE_QUERY = 4,
        CaseWorkType = 5,
        Job = 6,
        JobQuery = 7,
        PERSONAL = 8,
        Queue = 9,
        QueueType = 10,
        Server = 11,
        Sql = 12,
        Work = 13,
    }
}
