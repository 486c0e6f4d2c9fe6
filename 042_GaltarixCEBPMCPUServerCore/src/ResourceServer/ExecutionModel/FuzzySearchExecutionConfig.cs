using DalsaTix.Core.Model.Forms.Events;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel
{
    /// <summary>
    /// What a fuzzy database search runs with: the database to search and the query.
    /// </summary>
    public class FuzzySearchExecutionConfig
    {
        public FuzzyDatabaseIdentity DatabaseIdentity { get; set; }

        public SearchQuery Query { get; set; }
    }
}
