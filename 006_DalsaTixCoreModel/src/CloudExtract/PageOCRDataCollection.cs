/*
 * Serializable list of PageOCRData items built on BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CloudExtract
{
    [CollectionDataContract]
    public class PageOCRDataCollection : BaseCollection<PageOCRData>
    {
    }
}
