/*
 * Declares the serializable list of IndexField items paired with the core field type;
 * AzureAISearchIndex converts its IndexFields through it.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.RagAI
{
    [CollectionDataContract(Name = "IndexFieldCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class IndexFieldCollection : BaseCollection<IndexField, DalsaTix.Core.Model.Integration.RagAI.IndexField>
    {
        public IndexFieldCollection() { }
    }
}
