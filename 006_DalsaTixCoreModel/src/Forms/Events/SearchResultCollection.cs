using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events
{
    /// <summary>
    /// Collection of SearchResult.
    /// </summary>
    [CollectionDataContract()]
    public class SearchResultCollection : BaseCollection<SearchResult>
    {
    }
}
