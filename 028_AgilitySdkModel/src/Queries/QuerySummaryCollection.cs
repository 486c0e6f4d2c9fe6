namespace Agility.Sdk.Model.Queries
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Queries.QuerySummaryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "QuerySummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class QuerySummaryCollection : BaseCollection<Agility.Sdk.Model.Queries.QuerySummary, DalsaTix.Core.Model.Queries.QuerySummary>
    {
    }
}
