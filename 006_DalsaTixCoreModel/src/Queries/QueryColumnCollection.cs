using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Queries
{
    /// <summary>
    ///     QueryColumnCollection
    /// </summary>
    [CollectionDataContract]
    public class QueryColumnCollection : BaseCollection<QueryColumn>
    {
    }

    /// <summary>
    ///     JobSortOptionsCollection
    /// </summary>
    [CollectionDataContract]
    public class JobSortOptionsCollection : BaseCollection<JobSortOptions>
    {
    }

    /// <summary>
    ///     ActivitySortOptionsCollection
    /// </summary>
    [CollectionDataContract]
    public class ActivitySortOptionsCollection : BaseCollection<ActivitySortOptions>
    {
    }
}
