/*
 * Defines the serializable AI configuration objects: guidance prompts under a grouping, a provider
 * with its summary and type-specific settings, and top-level settings holding prompt groups and
 * JSON schemas. AIProvider reads Summary.AIProviderType to decide which concrete settings type to
 * cast Settings to. It does this both to pick the OAuth server identity for regular or vision
 * calls and to resolve the process id for custom LLM and agent providers. Constructors create
 * empty collections or summaries, and AIProvider also does so before data-contract
 * deserialization.
 */
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.OAuthServer;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    [DataContract]
    public class AIGuidancePrompts
    {
        public AIGuidancePrompts()
        {
            Initialize();
        }

        [DataMember]
        public AIGrouping Grouping { get; set; }

        [DataMember]
        public AIGuidancePromptMessageCollection GuidancePrompts { get; set; }

        /// <summary>
        /// Only the prompt collection is created; Grouping keeps its default value.
        /// </summary>
        private void Initialize()
        {
            this.GuidancePrompts = new AIGuidancePromptMessageCollection();
        }
    }

    [DataContract]
    public class AIProvider
    {
        public AIProvider()
        {
            Initialize();
        }

        [DataMember]
        public AIProviderSummary Summary { get; set; }

        [DataMember]
        public AIProviderSettings Settings { get; set; }

        [DataMember(IsRequired = false)]
        public string StandardModelAccessToken { get; set; }

        [DataMember(IsRequired = false)]
        public bool AIProxyServiceUseAsyncCalls { get; set; }

        /// <summary>
        /// Returns an identity only when the relevant authentication type is OAuth. With
        /// forVisionModel true it checks the vision authentication type and returns the vision
        /// identity; otherwise it checks and returns the main ones. Azure OpenAI and ChatGPT are
        /// handled the same way; any other provider type, or a non-OAuth authentication, yields
        /// null.
        /// </summary>
        public OAuthServerIdentity GetOAuthServer(bool forVisionModel)
        {
            switch (this.Summary.AIProviderType)
            {
                case AIProviderType.AzureOpenAI:
                    var azureOpenAIProviderSettings = this.Settings as AzureOpenAIProviderSettings;

                    if (forVisionModel)
                    {
                        if (azureOpenAIProviderSettings.VisionAuthenticationType != AIProviderAuthenticationType.OAuth)
                        {
                            return null;
                        }

                        return azureOpenAIProviderSettings.VisionOAuthServerIdentity;
                    }

                    if (azureOpenAIProviderSettings.AuthenticationType != AIProviderAuthenticationType.OAuth)
                    {
                        return null;
                    }

                    return azureOpenAIProviderSettings.OAuthServerIdentity;

                case AIProviderType.ChatGPT:
                    var chatGPTOpenAIProviderSettings = this.Settings as ChatGPTOpenAIProviderSettings;

                    if (forVisionModel)
                    {
                        if (chatGPTOpenAIProviderSettings.VisionAuthenticationType != AIProviderAuthenticationType.OAuth)
                        {
                            return null;
                        }

                        return chatGPTOpenAIProviderSettings.VisionOAuthServerIdentity;
                    }

                    if (chatGPTOpenAIProviderSettings.AuthenticationType != AIProviderAuthenticationType.OAuth)
                    {
                        return null;
                    }

                    return chatGPTOpenAIProviderSettings.OAuthServerIdentity;

                default:
                    return null;
            }
        }

        private void Initialize()
        {
            this.Summary = new AIProviderSummary();
        }

        /// <summary>
        /// Data-contract deserialization does not run the constructor, so this hook creates Summary
        /// first; a payload without a Summary member still leaves a non-null default.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        /// <summary>
        /// For CustomLLM and AIAgent providers, prefers Process.Id when Process is set and its Id
        /// is non-empty, and otherwise falls back to CustomService.Id. For example, a CustomLLM
        /// provider whose Process.Id is empty returns its CustomService id. All other provider
        /// types return an empty string.
        /// </summary>
        public string GetProcessIdFromAIProviderSettings()
        {
            string processId = string.Empty;
            if(this.Summary.AIProviderType == AIProviderType.CustomLLM)
            {
                CustomLLMProviderSettings customLLMProviderSettings = this.Settings as CustomLLMProviderSettings;
                if (customLLMProviderSettings.Process != null && !string.IsNullOrEmpty(customLLMProviderSettings.Process.Id))
                {
                    processId = customLLMProviderSettings.Process.Id;
                }
                else
                {
                    processId = customLLMProviderSettings.CustomService.Id;
                }
            }
            else if(this.Summary.AIProviderType == AIProviderType.AIAgent)
            {
                AIAgentProviderSettings aiAgentProviderSettings = this.Settings as AIAgentProviderSettings;
                if (aiAgentProviderSettings.Process != null && !string.IsNullOrEmpty(aiAgentProviderSettings.Process.Id))
                {
                    processId = aiAgentProviderSettings.Process.Id;
                }
                else
                {
                    processId = aiAgentProviderSettings.CustomService.Id;
                }
            }
            return processId;
        }
    }

    [DataContract]
    public class AISettings
    {
        public AISettings()
        {
            Initialize();
        }

        [DataMember]
        public AIProviderType AIProviderType { get; set; }

        [DataMember]
        public AIGuidancePromptsCollection GuidancePrompts { get; set; }

        [DataMember]
        public AIJsonSchemaCollection JsonSchemas { get; set; }

        /// <summary>
        /// Gives constructed settings empty prompt and schema collections instead of null.
        /// </summary>
        private void Initialize()
        {
            this.GuidancePrompts = new AIGuidancePromptsCollection();
            this.JsonSchemas = new AIJsonSchemaCollection();
        }
    }
}
