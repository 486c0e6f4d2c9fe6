namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.OAuthServer;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    ///  The details for a Azure OpenAI provider
    /// </summary>
    [DataContract]
    public class AzureOpenAIProviderSettings : AIProviderSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AzureOpenAIProviderSettings"/> class
        /// </summary>
        public AzureOpenAIProviderSettings()
        {
            // Defaults are set here and again in OnDeserializing, so both code paths start from
            // the same values.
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
        /// Gets the authentication type
        /// </summary>
        [DataMember]
        public AIProviderAuthenticationType VisionAuthenticationType { get; set; }

        /// <summary>
        /// Gets the oauth server identity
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
        /// Gets the api keys of an azure open ai provider
        /// </summary>
        /// <param name="aiProvider">The azure open ai provider</param>
        public override void GetAIProviderApiKeys(AIProvider aiProvider)
        {
            // Throws for a null provider before anything is read from it.
            ArgumentValidator.ValidateForNotNull(nameof(aiProvider), aiProvider);

            // Keys are only taken from a provider of the same type. For any other type, this
            // instance keeps whatever keys it already holds.
            if (aiProvider.Summary.AIProviderType == AIProviderType.AzureOpenAI)
            {
                // An unchanged key from the designer is not a real value, so the stored key from
                // the existing provider is copied in. A changed key is kept as the caller sent it.
                if (!this.ApiKeyChanged)
                {
                    this.ApiKey = (aiProvider.Settings as AzureOpenAIProviderSettings).ApiKey;
                }

                // The vision key is handled on its own, so one key can be edited while the other
                // keeps its stored value.
                if (!this.VisionApiKeyChanged)
                {
                    this.VisionApiKey = (aiProvider.Settings as AzureOpenAIProviderSettings).VisionApiKey;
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
            // Both keys are overwritten, including with null or empty values. Pass the current key
            // for any key that should stay unchanged.
            this.ApiKey = apiKey;
            this.VisionApiKey = visionApiKey;
        }

        /// <summary>
        /// Temperatures starts as an empty collection rather than null, legacy function syntax is
        /// on, and both endpoints default to API key authentication.
        /// </summary>
        private void Initialize()
        {
            this.Temperatures = new AITemperatureCollection();
            this.UseLegacyFunctionSyntax = true;
            this.AuthenticationType = AIProviderAuthenticationType.APIKey;
            this.VisionAuthenticationType = AIProviderAuthenticationType.APIKey;
        }


        /// <summary>
        /// DataContractSerializer does not run constructors. This hook runs before members are
        /// read, so defaults cover members missing from the stream, and stored members still
        /// overwrite them.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Removing this call leaves Temperatures null and the authentication types at the
            // enum's zero value for data saved without those members.
            this.Initialize();
        }
    }
}
