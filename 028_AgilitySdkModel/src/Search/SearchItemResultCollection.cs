using System.Runtime.Serialization;
using System.Xml.Serialization;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Search;

namespace Agility.Sdk.Model.Search
{/// <summary>
 /// This class represents a collection of SearchItemResult.
 /// </summary>
    [CollectionDataContract(
    Name = "SearchItemResultCollection",
    Namespace = "http://www.galtarix.com/agility/services/sdk"
    )]
    public class SearchItemResultCollection
        : BaseCollection<Agility.Sdk.Model.Search.SearchItemResult, DalsaTix.Core.Model.Search.SearchItemResult>
    {
    }

}
