using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.CloudOCR
{
    /// <summary>
    /// PageCollection to collect objects of type Page.
    /// </summary>
    [CollectionDataContract()]
    public class PageCollection : BaseCollection<Page>
    {
    }
}
