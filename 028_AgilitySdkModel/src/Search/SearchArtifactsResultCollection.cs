using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using DalsaTix.Core.Model.Search;
using ServerModel = DalsaTix.Core.Model.Search;

namespace Agility.Sdk.Model.Search
{
    /// <summary>
    /// This class represents a collection of SearchArtifactsResult.
    /// </summary>
    [CollectionDataContract(
        Name = "SearchArtifactsResultCollection",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SearchArtifactsResultCollection
        : BaseCollection<SearchArtifactsResult, ServerModel.SearchArtifactsResult>
    {
    }
}
