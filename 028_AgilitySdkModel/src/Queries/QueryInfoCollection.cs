namespace Agility.Sdk.Model.Queries
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Queries.QueryInfoCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "QueryInfoCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class QueryInfoCollection : BaseCollection<Agility.Sdk.Model.Queries.QueryInfo, DalsaTix.Core.Model.Queries.QueryInfo>
    {
    }
}
