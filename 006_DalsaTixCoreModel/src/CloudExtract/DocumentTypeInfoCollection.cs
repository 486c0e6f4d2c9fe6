using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.CloudExtract
{
    /// <summary>
    /// DocumentTypeInfoCollection.
    /// </summary>
    [CollectionDataContract]
    public class DocumentTypeInfoCollection : BaseCollection<DocumentTypeInfo>
    {
    }
}
