using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// This class is a collection of LockedItem
    /// </summary>
    [CollectionDataContract]
    public class LockedItemCollection : BaseCollection<LockedItem>
    {
    }
}
