using System.Data;

namespace DalsaTix.Core.Capture
{
    /// <summary>
    /// Runs a core query against the given database aggregator and returns the rows as a data set.
    /// </summary>
    public interface IQueryExecutor
    {
        DataSet ExecuteCoreQuery(Query query, IKCMDatabaseAggregator forDbAggregator);
    }
}
