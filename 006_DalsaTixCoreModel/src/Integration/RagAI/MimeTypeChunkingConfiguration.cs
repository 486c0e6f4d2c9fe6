/*
 * Groups the chunking settings for one MIME type: default, word and non-capture-data
 * configurations, plus a collection of per-document-type overrides. The constructor creates each
 * of these, all starting with the ChunkingConfiguration defaults.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    /// <summary>
    /// Defines chunking configuration of a single MimeType format
    /// </summary>
    [DataContract]
    public class MimeTypeChunkingConfiguration
    {
        [DataMember]
        public ChunkingConfiguration DefaultChunkingConfiguration { get; set; }

        [DataMember]
        public ChunkingConfiguration WordChunkingConfiguration { get; set; }

        [DataMember]
        public ChunkingConfiguration NonCaptureDataConfiguration { get; set; }

        [DataMember]
        public DocumentTypeChunkingConfigurationCollection DocumentTypesChunkingConfigurations { get; set; }

        public MimeTypeChunkingConfiguration()
        {
            Initialize();
        }

        void Initialize()
        {
            DefaultChunkingConfiguration = new ChunkingConfiguration();
            WordChunkingConfiguration = new ChunkingConfiguration();
            NonCaptureDataConfiguration = new ChunkingConfiguration();
            // Only the non-capture-data configuration is switched to FixedSize. The default and
            // word configurations keep the enum's zero value for ChunkingType.
            NonCaptureDataConfiguration.ChunkingType = DocumentChunkingType.FixedSize;

            // The per-document-type collection starts empty, so a new instance holds no
            // document-type overrides until entries are added.
            DocumentTypesChunkingConfigurations = new DocumentTypeChunkingConfigurationCollection();
        }
    }
}
