namespace DalsaTix.Core.Model.Integration.AI
{
    using DalsaTix.Core.Model.Integration.GenerativeAI;
    using DalsaTix.Core.Model.Integration.RagAI;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents AI Rag Settings
    /// </summary>
    [DataContract]
    public class AIRagSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AIRagSettings"/> class
        /// </summary>
        public AIRagSettings()
        {
            // Both members start non-null for instances built in code. DataContractSerializer does
            // not call this constructor, so a deserialized instance only has what the stream
            // contained.
            this.GuidancePrompts = new AIGuidancePromptsCollection();
            this.MimeTypeChunkingConfiguration = new MimeTypeChunkingConfiguration();
        }

        /// <summary>
        /// Gets or sets the guidance prompts
        /// </summary>
        [DataMember]
        public AIGuidancePromptsCollection GuidancePrompts { get; set; }

        /// <summary>
        /// Gets or sets the mime type chunking configuration
        /// </summary>
        [DataMember]
        public MimeTypeChunkingConfiguration MimeTypeChunkingConfiguration { get; set; }
    }
}
