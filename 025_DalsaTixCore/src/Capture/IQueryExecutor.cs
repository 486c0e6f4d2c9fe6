using System.Data;
using DalsaTix.Core.Capture.Exceptions;
using Galtarix.CEBPM.Shared.Data;
using Galtarix.CEBPM.Shared.Data.Querying;
using Galtarix.CEBPM.Shared.Data.Querying.Filters;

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
