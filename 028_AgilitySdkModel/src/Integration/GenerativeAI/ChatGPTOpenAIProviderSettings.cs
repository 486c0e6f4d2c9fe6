/*
 * Holds connection settings for a ChatGPT OpenAI provider, split into a main endpoint and a vision
 * endpoint. Each endpoint has its own URL, key, model, timeout, retry count, authentication type,
 * optional OAuth identity and optional custom key header. As a subclass of AIProviderSettings it
 * overrides both conversions. ConvertToCoreModel has the one-argument base overload fill the
 * shared fields of a core ChatGPT object, then adds every field declared here.
 * ConvertFromCoreModel lets the base class read the shared fields first, then reads the rest from
 * the core object seen as the ChatGPT type. Enum values live as enums behind short properties, and
 * temperatures and identities are converted only when present.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.OAuthServer;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.GenerativeAI
{
    [DataContract(Name = "ChatGPTOpenAIProviderSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ChatGPTOpenAIProviderSettings : AIProviderSettings, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSettings>
    {
        #region Private fields

        /// <summary>
        /// Main endpoint settings; strings start null, numbers zero and flags false until assigned
        /// or read from a core object.
        /// </summary>
        private string apiUrl;
        private string apiKey;
        private string model;
        /// <summary>
        /// No bounds are enforced; a zero or negative token limit is carried through serialization
        /// and conversion as given.
        /// </summary>
        private int tokenLimit;
        /// <summary>
        /// Stays null unless assigned; each conversion tests for null instead of creating an empty
        /// collection.
        /// </summary>
        private AITemperatureCollection temperatures;

        /// <summary>
        /// Vision settings duplicate the main ones so the vision endpoint may differ in URL, key,
        /// model, timeout and authentication.
        /// </summary>
        private string visionApiUrl;
        private string visionApiKey;
        private string visionModel;
        private bool useLegacyFunctionSyntax;
        /// <summary>
        /// Both change flags default to false and are only ever copied; setting a key through its
        /// property leaves its flag unchanged.
        /// </summary>
        private bool apiKeyChanged = false;
        private bool visionApiKeyChanged = false;
        /// <summary>
        /// These four values are shorts, capping them at 32767; no unit for the timeouts is defined
        /// in this class.
        /// </summary>
        private short timeout;
        private short retryCount;
        private short visionTimeout;
        private short visionRetryCount;
        /// <summary>
        /// Kept as enums internally and surfaced as shorts through AuthenticationType and
        /// VisionAuthenticationType.
        /// </summary>
        private AIProviderAuthenticationType authenticationType;
        /// <summary>
        /// Null means no OAuth server identity; the conversions then skip it and leave the other
        /// side's identity as it was.
        /// </summary>
        private OAuthServerIdentity oaServerIdentity;
        private AIProviderAuthenticationType visionAuthenticationType;
        private OAuthServerIdentity visionOAServerIdentity;
        /// <summary>
        /// Flag and header name are independent fields; this class copies both without requiring a
        /// name when the flag is set.
        /// </summary>
        private bool useCustomAPIKeyHeaderName;
        private string apiKeyHeaderName;
        private bool visionUseCustomAPIKeyHeaderName;
        private string visionApiKeyHeaderName;

        #endregion

        #region Public properties

        /// <summary>
        /// Get/Set The URL for the ChatGPT Open AI API
        /// </summary>
        [DataMember(Name = "ApiUrl", Order = 0, IsRequired = false)]
        public string ApiUrl
        {
            get { return apiUrl; }
            set { apiUrl = value; }
        }

        /// <summary>
        /// Get/Set The API key for the ChatGPT Open AI API
        /// </summary>
        [DataMember(Name = "ApiKey", Order = 1, IsRequired = false)]
        public string ApiKey
        {
            get { return apiKey; }
            set { apiKey = value; }
        }

        /// <summary>
        /// Get/Set The language model to use
        /// </summary>
        [DataMember(Name = "Model", Order = 2, IsRequired = false)]
        public string Model
        {
            get { return model; }
            set { model = value; }
        }

        /// <summary>
        /// Get/Set The maximum number of tokens (chunk size) to send to the API in a single request
        /// </summary>
        [DataMember(Name = "TokenLimit", Order = 3, IsRequired = false)]
        public int TokenLimit
        {
            get { return tokenLimit; }
            set { tokenLimit = value; }
        }

        /// <summary>
        /// Get/Set The list of temperatures. That is, a randomness value for the AI
        /// </summary>
        [DataMember(Name = "Temperatures", Order = 4, IsRequired = false)]
        public AITemperatureCollection Temperatures
        {
            get { return temperatures; }
            set { temperatures = value; }
        }

        /// <summary>
        /// Get/Set The URL for the ChatGPT Open AI API's Vision tool
        /// </summary>
        [DataMember(Name = "VisionApiUrl", Order = 5, IsRequired = false)]
        public string VisionApiUrl
        {
            get { return visionApiUrl; }
            set { visionApiUrl = value; }
        }

        /// <summary>
        /// Get/Set The API key for the ChatGPT Open AI API's Vision tool
        /// </summary>
        [DataMember(Name = "VisionApiKey", Order = 6, IsRequired = false)]
        public string VisionApiKey
        {
            get { return visionApiKey; }
            set { visionApiKey = value; }
        }

        /// <summary>
        /// Get/Set The language model to use for the ChatGPT Open AI API's Vision tool
        /// </summary>
        [DataMember(Name = "VisionModel", Order = 7, IsRequired = false)]
        public string VisionModel
        {
            get { return visionModel; }
            set { visionModel = value; }
        }

        /// <summary>
        /// Get/Set If the legacy functions syntax should be used
        /// </summary>
        [DataMember(Name = "UseLegacyFunctionSyntax", Order = 8, IsRequired = false)]
        public bool UseLegacyFunctionSyntax
        {
            get { return useLegacyFunctionSyntax; }
            set { useLegacyFunctionSyntax = value; }
        }

        [DataMember(Name = "ApiKeyChanged", Order = 9, IsRequired = false)]
        public bool ApiKeyChanged
        {
            get { return apiKeyChanged; }
            set { apiKeyChanged = value; }
        }

        [DataMember(Name = "VisionApiKeyChanged", Order = 10, IsRequired = false)]
        public bool VisionApiKeyChanged
        {
            get { return visionApiKeyChanged; }
            set { visionApiKeyChanged = value; }
        }

        /// <summary>
        /// Without a Name the serializer falls back to the property name, so renaming any of these
        /// four properties changes the serialized element name.
        /// </summary>
        [DataMember(Order = 11, IsRequired = false)]
        public short Timeout
        {
            get { return timeout; }
            set { timeout = value; }
        }

        [DataMember(Order = 12, IsRequired = false)]
        public short RetryCount
        {
            get { return retryCount; }
            set { retryCount = value; }
        }

        [DataMember(Order = 13, IsRequired = false)]
        public short VisionTimeout
        {
            get { return visionTimeout; }
            set { visionTimeout = value; }
        }

        [DataMember(Order = 14, IsRequired = false)]
        public short VisionRetryCount
        {
            get { return visionRetryCount; }
            set { visionRetryCount = value; }
        }

        [DataMember(Name = "AuthenticationType", Order = 15, IsRequired = false)]
        public short AuthenticationType
        {
            get { return (short)this.authenticationType; }
            // The enum cast accepts any short, so an undefined number such as 42 is stored and
            // returned as 42 rather than rejected.
            set { this.authenticationType = (AIProviderAuthenticationType)value; }
        }

        [DataMember(Name = "OAuthServerIdentity", Order = 16, IsRequired = false)]
        public OAuthServerIdentity OAuthServerIdentity
        {
            get { return oaServerIdentity; }
            set { oaServerIdentity = value; }
        }

        [DataMember(Name = "VisionAuthenticationType", Order = 17, IsRequired = false)]
        public short VisionAuthenticationType
        {
            get { return (short)this.visionAuthenticationType; }
            set { this.visionAuthenticationType = (AIProviderAuthenticationType)value; }
        }

        [DataMember(Name = "VisionOAuthServerIdentity", Order = 18, IsRequired = false)]
        public OAuthServerIdentity VisionOAuthServerIdentity
        {
            get { return visionOAServerIdentity; }
            set { visionOAServerIdentity = value; }
        }

        [DataMember(Name = "UseCustomAPIKeyHeaderName", Order = 19, IsRequired = false)]
        public bool UseCustomAPIKeyHeaderName
        {
            get { return useCustomAPIKeyHeaderName; }
            set { useCustomAPIKeyHeaderName = value; }
        }

        [DataMember(Name = "ApiKeyHeaderName", Order = 20, IsRequired = false)]
        public string ApiKeyHeaderName
        {
            get { return apiKeyHeaderName; }
            set { apiKeyHeaderName = value; }
        }

        [DataMember(Name = "VisionUseCustomAPIKeyHeaderName", Order = 21, IsRequired = false)]
        public bool VisionUseCustomAPIKeyHeaderName
        {
            get { return visionUseCustomAPIKeyHeaderName; }
            set { visionUseCustomAPIKeyHeaderName = value; }
        }

        [DataMember(Name = "VisionApiKeyHeaderName", Order = 22, IsRequired = false)]
        public string VisionApiKeyHeaderName
        {
            get { return visionApiKeyHeaderName; }
            set { visionApiKeyHeaderName = value; }
        }



        #endregion

        #region ICoreModelConvertible implementation

        public override DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSettings ConvertToCoreModel()
        {
            // Built as the ChatGPT core type and passed to the base overload to receive the shared
            // provider fields; the downcast of the result relies on that runtime type.
            DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSettings coreModelObject =
                new DalsaTix.Core.Model.Integration.GenerativeAI.ChatGPTOpenAIProviderSettings();

            DalsaTix.Core.Model.Integration.GenerativeAI.ChatGPTOpenAIProviderSettings chatGptCoreModelObject =
                new DalsaTix.Core.Model.Integration.GenerativeAI.ChatGPTOpenAIProviderSettings();

            // Provider-specific fields below are set on the object the base overload returned.
            chatGptCoreModelObject = (DalsaTix.Core.Model.Integration.GenerativeAI.ChatGPTOpenAIProviderSettings)this.ConvertToCoreModel(coreModelObject);
            chatGptCoreModelObject.ApiUrl = this.ApiUrl;
            chatGptCoreModelObject.ApiKey = this.ApiKey;
            chatGptCoreModelObject.Model = this.Model;
            chatGptCoreModelObject.TokenLimit = this.TokenLimit;
            chatGptCoreModelObject.VisionApiUrl = this.VisionApiUrl;
            chatGptCoreModelObject.VisionApiKey = this.VisionApiKey;
            chatGptCoreModelObject.VisionModel = this.VisionModel;
            // Temperatures are added to the core object's existing collection, and only when this
            // side has one; otherwise that collection is not touched.
            if(this.Temperatures != null )
            {
                this.Temperatures.ConvertCollectionToCoreModel(chatGptCoreModelObject.Temperatures);
            }
            chatGptCoreModelObject.UseLegacyFunctionSyntax = this.UseLegacyFunctionSyntax;
            chatGptCoreModelObject.ApiKeyChanged = this.ApiKeyChanged;
            chatGptCoreModelObject.VisionApiKeyChanged = this.VisionApiKeyChanged;
            chatGptCoreModelObject.Timeout = this.Timeout;
            chatGptCoreModelObject.RetryCount = this.RetryCount;
            chatGptCoreModelObject.VisionTimeout = this.VisionTimeout;
            chatGptCoreModelObject.VisionRetryCount = this.VisionRetryCount;
            // Casting back to the enum mirrors the setter, so unknown numbers are carried through
            // unchanged.
            chatGptCoreModelObject.AuthenticationType = (AIProviderAuthenticationType)this.AuthenticationType;
            // Identities are converted only when present, so a null leaves the core property
            // unassigned.
            if (this.OAuthServerIdentity != null)
            {
                chatGptCoreModelObject.OAuthServerIdentity = this.OAuthServerIdentity.ConvertToCoreModel();
            }
            chatGptCoreModelObject.VisionAuthenticationType = (AIProviderAuthenticationType)this.VisionAuthenticationType;
            if (this.VisionOAuthServerIdentity != null)
            {
                chatGptCoreModelObject.VisionOAuthServerIdentity = this.VisionOAuthServerIdentity.ConvertToCoreModel();
            }
            chatGptCoreModelObject.UseCustomAPIKeyHeaderName = this.UseCustomAPIKeyHeaderName;
            chatGptCoreModelObject.ApiKeyHeaderName = this.ApiKeyHeaderName;
            chatGptCoreModelObject.VisionUseCustomAPIKeyHeaderName = this.VisionUseCustomAPIKeyHeaderName;
            chatGptCoreModelObject.VisionApiKeyHeaderName = this.VisionApiKeyHeaderName;

            // Declared as the base core settings by the override signature, while the runtime type
            // is the ChatGPT core object.
            return chatGptCoreModelObject;
        }

        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSettings coreModelObject)
        {
            // The argument is checked before the base conversion writes anything to this object.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The base class copies the shared provider fields first; only ChatGPT-specific fields
            // follow.
            base.ConvertFromCoreModel(coreModelObject);

            // The as cast yields null for any other provider type, so the argument must be the
            // ChatGPT core settings; the base fields have already been copied by this point.
            DalsaTix.Core.Model.Integration.GenerativeAI.ChatGPTOpenAIProviderSettings chatGptCoreModelObject =
                coreModelObject as DalsaTix.Core.Model.Integration.GenerativeAI.ChatGPTOpenAIProviderSettings;

            this.ApiUrl = chatGptCoreModelObject.ApiUrl;
            this.ApiKey = chatGptCoreModelObject.ApiKey;
            this.Model = chatGptCoreModelObject.Model;
            this.TokenLimit = chatGptCoreModelObject.TokenLimit;
            this.VisionApiUrl = chatGptCoreModelObject.VisionApiUrl;
            this.VisionApiKey = chatGptCoreModelObject.VisionApiKey;
            this.VisionModel = chatGptCoreModelObject.VisionModel;
            // When the core object has no temperatures, this object's existing collection is kept
            // rather than cleared.
            if( chatGptCoreModelObject.Temperatures != null )
            {
                // A new collection replaces any previous one before it is filled from the core
                // items.
                this.Temperatures = new AITemperatureCollection();
                this.Temperatures.ConvertFromCoreModel(chatGptCoreModelObject.Temperatures);
            }
            this.UseLegacyFunctionSyntax = chatGptCoreModelObject.UseLegacyFunctionSyntax;
            this.ApiKeyChanged = chatGptCoreModelObject.ApiKeyChanged;
            this.VisionApiKeyChanged = chatGptCoreModelObject.VisionApiKeyChanged;
            this.Timeout = chatGptCoreModelObject.Timeout;
            this.RetryCount = chatGptCoreModelObject.RetryCount;
            this.VisionTimeout = chatGptCoreModelObject.VisionTimeout;
            this.VisionRetryCount = chatGptCoreModelObject.VisionRetryCount;
            // Narrowing the core enum to short matches how the property setter stores it.
            this.AuthenticationType = (short)chatGptCoreModelObject.AuthenticationType;
            // A present core identity is converted into a new OAuthServerIdentity, while a null
            // one leaves the current value in place.
            if (chatGptCoreModelObject.OAuthServerIdentity != null)
            {
                this.OAuthServerIdentity = new OAuthServerIdentity();
                this.OAuthServerIdentity.ConvertFromCoreModel(chatGptCoreModelObject.OAuthServerIdentity);
            }
            this.VisionAuthenticationType = (short)chatGptCoreModelObject.VisionAuthenticationType;
            if (chatGptCoreModelObject.VisionOAuthServerIdentity != null)
            {
                this.VisionOAuthServerIdentity = new OAuthServerIdentity();
                this.VisionOAuthServerIdentity.ConvertFromCoreModel(chatGptCoreModelObject.VisionOAuthServerIdentity);
            }
            // Header flags and names are copied as plain values with no consistency check between
            // them.
            this.UseCustomAPIKeyHeaderName = chatGptCoreModelObject.UseCustomAPIKeyHeaderName;
            this.ApiKeyHeaderName = chatGptCoreModelObject.ApiKeyHeaderName;
            this.VisionUseCustomAPIKeyHeaderName = chatGptCoreModelObject.VisionUseCustomAPIKeyHeaderName;
            this.VisionApiKeyHeaderName = chatGptCoreModelObject.VisionApiKeyHeaderName;
        }

        #endregion
    }
}
