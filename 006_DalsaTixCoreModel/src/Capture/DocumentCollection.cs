using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// type representing a collection of capture documents
    /// </summary>
    [CollectionDataContract]
    public class DocumentCollection : BaseCollection<Document>
    {
    }
}
