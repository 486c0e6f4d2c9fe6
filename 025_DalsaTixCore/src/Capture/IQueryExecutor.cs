using System.Data;
using DalsaTix.Core.Model.Queries;

namespace DalsaTix.Core.Capture
{
    /// <summary>
    /// Runs a core query against the given database aggregator and returns the rows as a data set.
    /// </summary>
    public interface IQueryExecutor
    {
        DataSet ExecuteCoreQuery(Query query, IKCMDatabaseAggregator forDbAggregator);
    }

    /// <summary>
    /// The databases a core query is run across, gathered behind one connection.
    /// </summary>
    public interface IKCMDatabaseAggregator
    {
    }
}
