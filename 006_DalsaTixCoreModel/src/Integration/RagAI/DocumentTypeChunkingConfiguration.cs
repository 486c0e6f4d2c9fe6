/*
 * Links one document type identity to two chunking configurations, a default one and a word one.
 * The constructor creates all three objects so that none is null on instances built in code.
 */
using DalsaTix.Core.Model.Capture;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    /// <summary>
    /// Defines chunking configuration of a single document type
    /// </summary>
    [DataContract]
    public class DocumentTypeChunkingConfiguration
    {
        /// <summary>
        /// Document Type that the configuration belongs to
        /// </summary>
        [DataMember]
        public DocumentTypeIdentity DocumentTypeIdentity { get; set; }

        [DataMember]
        public ChunkingConfiguration DefaultChunkingConfiguration { get; set; }

        [DataMember]
        public ChunkingConfiguration WordChunkingConfiguration { get; set; }

        public DocumentTypeChunkingConfiguration()
        {
            Initialize();
        }

        void Initialize()
        {
            // Each property gets its own ChunkingConfiguration instance, so changing the word
            // settings never changes the default settings.
            DefaultChunkingConfiguration = new ChunkingConfiguration();
            WordChunkingConfiguration = new ChunkingConfiguration();
            DocumentTypeIdentity = new DalsaTix.Core.Model.Capture.DocumentTypeIdentity();
        }
    }
}
