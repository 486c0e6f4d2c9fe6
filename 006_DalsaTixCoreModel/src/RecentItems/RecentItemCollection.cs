using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.RecentItems
{
    /// <summary>
    ///     RecentItemCollection
    /// </summary>
    [CollectionDataContract]
    public class RecentItemCollection : BaseCollection<RecentItem>
    {
    }
}
