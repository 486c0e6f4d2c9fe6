using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.CloudOCR
{
    /// <summary>
    /// PageWordCollection to collect objects of type PageWord.
    /// </summary>
    [CollectionDataContract()]
    public class PageWordCollection : BaseCollection<PageWord>
    {
    }
}
