/*
 * Carries the inputs for a knowledge base search result: a result id, prompt text and a flag for
 * auditing the conversation. Both construction and deserialization reset these to defaults.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    /// <summary>
    /// Inputs for a knowledge base search result
    /// </summary>
    [DataContract]
    public class KBSearchResultInputs
    {
        public KBSearchResultInputs()
        {
            Initialize();
        }

        void Initialize()
        {
            ResultId = string.Empty;
            AuditConversation = false;
            PromptText = string.Empty;
        }

        [DataMember]
        public string ResultId { get; set; }

        [DataMember]
        public string PromptText { get; set; }

        [DataMember]
        public bool AuditConversation { get; set; }

        /// <summary>
        /// The constructor is skipped during deserialization. Re-running Initialize here leaves
        /// ResultId and PromptText empty rather than null when the payload omits them.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
