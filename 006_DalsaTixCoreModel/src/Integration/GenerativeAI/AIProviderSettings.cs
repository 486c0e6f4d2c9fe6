namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    ///  The details for a generative AI provider
    /// </summary>
    [DataContract]
    [KnownType(typeof(ChatGPTOpenAIProviderSettings))]
    [KnownType(typeof(AzureOpenAIProviderSettings))]
    [KnownType(typeof(CustomLLMProviderSettings))]
    [KnownType(typeof(AIAgentProviderSettings))]
    [KnownType(typeof(TungstenAIProviderSettings))]
    [XmlInclude(typeof(ChatGPTOpenAIProviderSettings))]
    [XmlInclude(typeof(AzureOpenAIProviderSettings))]
    [XmlInclude(typeof(CustomLLMProviderSettings))]
    [XmlInclude(typeof(AIAgentProviderSettings))]
    [XmlInclude(typeof(TungstenAIProviderSettings))]
    public class AIProviderSettings
    {
        /// <summary>
        /// Gets the api keys of an AI provider
        /// </summary>
        /// <param name="aiProvider">The AI provider</param>
        public virtual void GetAIProviderApiKeys(AIProvider aiProvider)
        {
        }

        /// <summary>
        /// This method will modify the settings to have the new api key values
        /// </summary>
        /// <param name="apiKey">The API key to set</param>
        /// <param name="visionApiKey">The API key to set</param>
        public virtual void UpdateAIProviderApiKeys(string apiKey, string visionApiKey)
        {
        }
    }
}
