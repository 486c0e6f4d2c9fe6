using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    /// <summary>
    /// Document Type Chunking Configuration Collection
    /// </summary>
    [CollectionDataContract]
    public class DocumentTypeChunkingConfigurationCollection : BaseCollection<DocumentTypeChunkingConfiguration>
    {
    }
}
