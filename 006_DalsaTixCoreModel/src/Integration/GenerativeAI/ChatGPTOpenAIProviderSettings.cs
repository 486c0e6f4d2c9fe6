namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.OAuthServer;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    ///  The details for a ChatGPT / OpenAI provider
    /// </summary>
    [DataContract]
    public class ChatGPTOpenAIProviderSettings : AIProviderSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChatGPTOpenAIProviderSettings"/> class
        /// </summary>
        public ChatGPTOpenAIProviderSettings()
        {
            // Defaults are set here and again in OnDeserializing, so a new instance and a
            // deserialized one start from the same values.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the API url
        /// </summary>
        [DataMember]
        public string ApiUrl { get; set; }

        /// <summary>
        /// Gets or sets the API key
        /// </summary>
        [DataMember]
        public string ApiKey { get; set; }

        /// <summary>
        /// Gets or sets the model
        /// </summary>
        [DataMember]
        public string Model { get; set; }

        /// <summary>
        /// Gets or sets the token limit
        /// </summary>
        [DataMember]
        public int TokenLimit { get; set; }

        /// <summary>
        /// Gets or sets the use legacy function syntax
        /// </summary>
        [DataMember]
        public bool UseLegacyFunctionSyntax { get; set; }

        /// <summary>
        /// Gets or sets the temperatures
        /// </summary>
        [DataMember]
        public AITemperatureCollection Temperatures { get; set; }

        /// <summary>
        ///  Gets or sets the Vision API Url
        /// </summary>
        [DataMember]
        public string VisionApiUrl { get; set; }

        /// <summary>
        /// Gets or sets the vision api key
        /// </summary>
        [DataMember]
        public string VisionApiKey { get; set; }

        /// <summary>
        ///  Gets or sets the vision model
        /// </summary>
        [DataMember]
        public string VisionModel { get; set; }

        /// <summary>
        /// Gets or sets whether the API Key has been changed
        /// </summary>
        /// <remarks>
        /// Used by the designer and protected by encrypted values
        /// </remarks>
        [XmlIgnore]
        [DataMember]
        public bool ApiKeyChanged { get; set; }

        /// <summary>
        /// Gets or sets whether the vision API Key has been changed
        /// </summary>
        /// <remarks>
        /// Used by the designer and protected by encrypted values
        /// </remarks>
        [XmlIgnore]
        [DataMember]
        public bool VisionApiKeyChanged { get; set; }

        /// <summary>
        /// Gets the timeout
        /// </summary>
        [DataMember]
        public short Timeout { get; set; }

        /// <summary>
        /// Gets the retry count
        /// </summary>
        [DataMember]
        public short RetryCount { get; set; }

        /// <summary>
        /// Gets the vision timeout
        /// </summary>
        [DataMember]
        public short VisionTimeout { get; set; }

        /// <summary>
        /// Gets the vision retry count
        /// </summary>
        [DataMember]
        public short VisionRetryCount { get; set; }

        /// <summary>
        /// Gets the authentication type
        /// </summary>
        [DataMember]
        public AIProviderAuthenticationType AuthenticationType { get; set; }

        /// <summary>
        /// Gets the oauth server identity
        /// </summary>
        [DataMember]
        public OAuthServerIdentity OAuthServerIdentity { get; set; }

        /// <summary>
        /// Gets the authentication type for the vision API
        /// </summary>
        [DataMember]
        public AIProviderAuthenticationType VisionAuthenticationType { get; set; }

        /// <summary>
        /// Gets the oauth server identity for the vision API
        /// </summary>
        [DataMember]
        public OAuthServerIdentity VisionOAuthServerIdentity { get; set; }

        /// <summary>
        /// Gets whether the api key header name is used
        /// </summary>
        [DataMember]
        public bool UseCustomAPIKeyHeaderName { get; set; }

        /// <summary>
        /// Gets or sets the api key header name
        /// </summary>
        [DataMember]
        public string ApiKeyHeaderName { get; set; }

        /// <summary>
        /// Gets whether the vision api key header name is used
        /// </summary>
        [DataMember]
        public bool VisionUseCustomAPIKeyHeaderName { get; set; }

        /// <summary>
        /// Gets or sets the vision api key header name
        /// </summary>
        [DataMember]
        public string VisionApiKeyHeaderName { get; set; }

        /// <summary>
        /// Gets the api keys of a ChatGPT provider
        /// </summary>
        /// <param name="aiProvider">The ChatGPT provider</param>
        public override void GetAIProviderApiKeys(AIProvider aiProvider)
        {
            // Throws for a null provider before its summary or settings are read.
            ArgumentValidator.ValidateForNotNull(nameof(aiProvider), aiProvider);

            // Keys are only taken from a ChatGPT provider. Any other provider type leaves this
            // instance's keys as they are.
            if (aiProvider.Summary.AIProviderType == AIProviderType.ChatGPT)
            {
                // If the designer did not change the key, the incoming value is not used and the
                // stored key from the existing provider is restored.
                if (!this.ApiKeyChanged)
                {
                    this.ApiKey = (aiProvider.Settings as ChatGPTOpenAIProviderSettings).ApiKey;
                }

                // The vision key follows its own changed flag, independent of the main key.
                if (!this.VisionApiKeyChanged)
                {
                    this.VisionApiKey = (aiProvider.Settings as ChatGPTOpenAIProviderSettings).VisionApiKey;
                }
            }
        }

        /// <summary>
        /// This method will modify the settings to have the new api key values
        /// </summary>
        /// <param name="apiKey">The API key to set</param>
        /// <param name="visionApiKey">The API key to set</param>
        public override void UpdateAIProviderApiKeys(string apiKey, string visionApiKey)
        {
            // Both keys are replaced unconditionally, null and empty included. Callers must pass
            // existing keys through for any key they want to keep.
            this.ApiKey = apiKey;
            this.VisionApiKey = visionApiKey;
        }

        /// <summary>
        /// Gives an empty temperature collection, legacy function syntax on, and API key
        /// authentication for both the main and the vision endpoint.
        /// </summary>
        private void Initialize()
        {
            this.Temperatures = new AITemperatureCollection();
            this.UseLegacyFunctionSyntax = true;
            this.AuthenticationType = AIProviderAuthenticationType.APIKey;
            this.VisionAuthenticationType = AIProviderAuthenticationType.APIKey;
        }


        /// <summary>
        /// Constructors are skipped by DataContractSerializer. This hook runs before members are
        /// read, so absent members get these defaults and present members still override them.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Without this call, older data lacking these members would come back with a null
            // Temperatures and zero-valued authentication types.
            this.Initialize();
        }
    }
}
