using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    /// <summary>
    /// IndexField collection
    /// </summary>
    [CollectionDataContract]
    public class IndexFieldCollection : BaseCollection<IndexField>
    {
    }
}
