/*
 * Serializable options for splitting a document into chunks: the chunking type, a maximum chunk
 * size and an overlap percentage. The constructor sets the size and overlap defaults.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    /// <summary>
    /// Defines chunking options when splitting documents into chunks
    /// </summary>
    [DataContract]
    public class ChunkingConfiguration
    {
        public ChunkingConfiguration()
        {
            Initialize();
        }

        [DataMember]
        public DocumentChunkingType ChunkingType { get; set; }

        [DataMember]
        public short OverlappingCharactersPercentage { get; set; }

        [DataMember]
        public short MaximumChunkSize { get; set; }

        void Initialize()
        {
            // ChunkingType is not set here, so it keeps the enum's zero value. Both numbers are
            // short, which limits them to 32767.
            OverlappingCharactersPercentage = 20;
            MaximumChunkSize = 2000;
        }
    }
}
