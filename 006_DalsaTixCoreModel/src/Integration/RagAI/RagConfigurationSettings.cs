/*
 * Data contract that gathers one named RAG configuration. It holds the chunking, storage and
 * search, and AI provider settings, plus the provider type chosen for each stage.
 */
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.RagAI;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    [DataContract]
    public class RagConfigurationSettings
    {
        #region Constructors

        /// <summary>
        /// Selects Azure for all three stages. The three nested settings objects are not created
        /// here, so they stay null until they are assigned or deserialized.
        /// </summary>
        public RagConfigurationSettings()
        {
            AIRagDocumentChunkerType = AIRagDocumentChunkerType.Azure;
            AIRagStorageType = AIRagStorageType.Azure;
            AIRagSearchType = AIRagSearchType.Azure;
        }

        #endregion

        #region Properties
        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public RagDocumentChunkingSettings RagDocumentChunkingSettings { get; set; }

        [DataMember]
        public RagDocumentStorageSearchSettings RagDocumentStorageSearchSettings { get; set; }

        [DataMember]
        public RagAIProviderSearchSettings RagAIProviderSearchSettings { get; set; }

        [DataMember]
        public AIRagDocumentChunkerType AIRagDocumentChunkerType { get; set; }

        [DataMember]
        public AIRagStorageType AIRagStorageType { get; set; }

        [DataMember]
        public AIRagSearchType AIRagSearchType { get; set; }

        #endregion
    }
}
