using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// This class is a collection of PageData objects
    /// </summary>
    [CollectionDataContract]
    public class PageDataCollection : BaseCollection<PageData>
    {
    }
}
