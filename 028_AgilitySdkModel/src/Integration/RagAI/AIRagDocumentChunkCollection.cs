/*
 * Declares the serializable collection of AIRagDocumentChunk items, bound through BaseCollection's
 * type arguments with the SDK item type first and the core chunk type second.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.RagAI
{
    [CollectionDataContract(Name = "AIRagDocumentChunkCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class AIRagDocumentChunkCollection : BaseCollection<AIRagDocumentChunk, DalsaTix.Core.Model.Integration.RagAI.AIRagDocumentChunk>
    {
        public AIRagDocumentChunkCollection() { }
    }
}
