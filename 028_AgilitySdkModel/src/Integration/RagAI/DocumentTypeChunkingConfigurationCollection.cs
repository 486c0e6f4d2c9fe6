/*
 * Declares the serializable collection of DocumentTypeChunkingConfiguration items, bound through
 * BaseCollection's type arguments with the SDK item type first and the core configuration type
 * second.
 */
using System.Runtime.Serialization;


namespace Agility.Sdk.Model.Integration.RagAI
{
    [CollectionDataContract(Name = "DocumentTypeChunkingConfigurationCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DocumentTypeChunkingConfigurationCollection : BaseCollection<DocumentTypeChunkingConfiguration, DalsaTix.Core.Model.Integration.RagAI.DocumentTypeChunkingConfiguration>
    {
        public DocumentTypeChunkingConfigurationCollection() { }
    }
}
