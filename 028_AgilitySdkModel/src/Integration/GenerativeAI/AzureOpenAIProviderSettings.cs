/*
 * Holds connection settings for an Azure OpenAI provider, with a main endpoint and a separate
 * vision endpoint. Each endpoint has its own URL, key, model, timeout, retry count, authentication
 * type, optional OAuth server identity and optional custom key header name. The class extends
 * AIProviderSettings and overrides its two conversion methods. ConvertToCoreModel lets the
 * one-argument base overload fill the shared fields of a core Azure object, then copies every
 * field declared here; ConvertFromCoreModel runs the base conversion first and then reads the same
 * fields back from the downcast core object. Enum settings are stored as enums and exposed as
 * shorts, and nested objects are converted only when present, so a null leaves the target's value
 * as it was.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.OAuthServer;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.GenerativeAI
{
    [DataContract(Name = "AzureOpenAIProviderSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AzureOpenAIProviderSettings : AIProviderSettings, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSettings>
    {
        #region Private fields

        /// <summary>
        /// Main endpoint settings; each field stays null, zero or false until it is assigned or
        /// read from a core object.
        /// </summary>
        private string apiUrl;
        private string apiKey;
        private string model;
        /// <summary>
        /// Zero when unset; no range check is made here, so a zero or negative limit is serialized
        /// and converted as given.
        /// </summary>
        private int tokenLimit;
        /// <summary>
        /// Null until assigned; both conversions skip a null collection rather than creating an
        /// empty one.
        /// </summary>
        private AITemperatureCollection temperatures;

        /// <summary>
        /// The vision fields mirror the main ones, so the vision endpoint can use a different URL,
        /// key, model, timeout and authentication.
        /// </summary>
        private string visionApiUrl;
        private string visionApiKey;
        private string visionModel;
        private bool useLegacyFunctionSyntax;
        /// <summary>
        /// The two change flags start false and pass through both conversions as plain values;
        /// assigning ApiKey or VisionApiKey does not set them.
        /// </summary>
        private bool apiKeyChanged = false;
        private bool visionApiKeyChanged = false;
        /// <summary>
        /// Timeouts and retry counts are shorts, so they cannot exceed 32767; this class fixes no
        /// unit for the timeouts.
        /// </summary>
        private short timeout;
        private short retryCount;
        private short visionTimeout;
        private short visionRetryCount;
        /// <summary>
        /// Stored as the enum and exposed as a short by AuthenticationType and
        /// VisionAuthenticationType.
        /// </summary>
        private AIProviderAuthenticationType authenticationType;
        /// <summary>
        /// Null when no OAuth server identity is configured; conversion then leaves the target's
        /// identity untouched.
        /// </summary>
        private OAuthServerIdentity oaServerIdentity;
        private AIProviderAuthenticationType visionAuthenticationType;
        private OAuthServerIdentity visionOAServerIdentity;
        /// <summary>
        /// Each custom-header flag is copied together with its header name; nothing here requires a
        /// name when the flag is true.
        /// </summary>
        private bool useCustomAPIKeyHeaderName;
        private string apiKeyHeaderName;
        private bool visionUseCustomAPIKeyHeaderName;
        private string visionApiKeyHeaderName;

        #endregion

        #region Public properties

        /// <summary>
        /// Get/Set The URL for the Azure Open AI API
        /// </summary>
        [DataMember(Name = "ApiUrl", Order = 0, IsRequired = false)]
        public string ApiUrl
        {
            get { return apiUrl; }
            set { apiUrl = value; }
        }

        /// <summary>
        /// Get/Set The API key for the Azure Open AI API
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
        /// Get/Set The URL for the Azure Open AI API's Vision tool
        /// </summary>
        [DataMember(Name = "VisionApiUrl", Order = 5, IsRequired = false)]
        public string VisionApiUrl
        {
            get { return visionApiUrl; }
            set { visionApiUrl = value; }
        }

        /// <summary>
        /// Get/Set The API key for the Azure Open AI API's Vision tool
        /// </summary>
        [DataMember(Name = "VisionApiKey", Order = 6, IsRequired = false)]
        public string VisionApiKey
        {
            get { return visionApiKey; }
            set { visionApiKey = value; }
        }

        /// <summary>
        /// Get/Set The language model to use for the Azure Open AI API's Vision tool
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
        /// No Name is given, so the serializer uses the property name; renaming Timeout,
        /// RetryCount, VisionTimeout or VisionRetryCount therefore changes the serialized element
        /// name.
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
            // Casting a short to the enum never validates it, so an undefined value such as 42 is
            // stored and later returned as 42.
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
            // Created as the Azure core type and handed to the base overload, which fills the
            // fields every provider shares; the downcast of its result expects that runtime type.
            DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSettings coreModelObject =
                new DalsaTix.Core.Model.Integration.GenerativeAI.AzureOpenAIProviderSettings();

            DalsaTix.Core.Model.Integration.GenerativeAI.AzureOpenAIProviderSettings azureCoreModelObject =
                new DalsaTix.Core.Model.Integration.GenerativeAI.AzureOpenAIProviderSettings();

            // From here on the provider-specific fields are written onto the object the base
            // overload returned.
            azureCoreModelObject = (DalsaTix.Core.Model.Integration.GenerativeAI.AzureOpenAIProviderSettings)this.ConvertToCoreModel(coreModelObject);
            azureCoreModelObject.ApiUrl = this.ApiUrl;
            azureCoreModelObject.ApiKey = this.ApiKey;
            azureCoreModelObject.Model = this.Model;
            azureCoreModelObject.TokenLimit = this.TokenLimit;
            azureCoreModelObject.VisionApiUrl = this.VisionApiUrl;
            azureCoreModelObject.VisionApiKey = this.VisionApiKey;
            azureCoreModelObject.VisionModel = this.VisionModel;
            // Temperatures are written into the collection the core object already exposes, and
            // only when this side has one; otherwise that collection is left untouched.
            if(this.Temperatures != null )
            {
                this.Temperatures.ConvertCollectionToCoreModel(azureCoreModelObject.Temperatures);
            }
            azureCoreModelObject.UseLegacyFunctionSyntax = this.UseLegacyFunctionSyntax;
            azureCoreModelObject.ApiKeyChanged = this.ApiKeyChanged;
            azureCoreModelObject.VisionApiKeyChanged = this.VisionApiKeyChanged;
            azureCoreModelObject.Timeout = this.Timeout;
            azureCoreModelObject.RetryCount = this.RetryCount;
            azureCoreModelObject.VisionTimeout = this.VisionTimeout;
            azureCoreModelObject.VisionRetryCount = this.VisionRetryCount;
            // A plain cast back to the enum mirrors the setter, so an unknown number passes
            // through unchanged.
            azureCoreModelObject.AuthenticationType = (AIProviderAuthenticationType)this.AuthenticationType;
            // Each identity is converted only when present; a null leaves the core property
            // unassigned.
            if (this.OAuthServerIdentity != null)
            {
                azureCoreModelObject.OAuthServerIdentity = this.OAuthServerIdentity.ConvertToCoreModel();
            }
            azureCoreModelObject.VisionAuthenticationType = (AIProviderAuthenticationType)this.VisionAuthenticationType;
            if (this.VisionOAuthServerIdentity != null)
            {
                azureCoreModelObject.VisionOAuthServerIdentity = this.VisionOAuthServerIdentity.ConvertToCoreModel();
            }
            azureCoreModelObject.UseCustomAPIKeyHeaderName = this.UseCustomAPIKeyHeaderName;
            azureCoreModelObject.ApiKeyHeaderName = this.ApiKeyHeaderName;
            azureCoreModelObject.VisionUseCustomAPIKeyHeaderName = this.VisionUseCustomAPIKeyHeaderName;
            azureCoreModelObject.VisionApiKeyHeaderName = this.VisionApiKeyHeaderName;

            // Typed as the base core settings by the override, but at run time this is the Azure
            // core object.
            return azureCoreModelObject;
        }

        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSettings coreModelObject)
        {
            // The argument check comes first, before the base conversion starts overwriting fields
            // on this object.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Shared provider fields are read by the base class before the Azure-specific ones
            // below.
            base.ConvertFromCoreModel(coreModelObject);

            // The explicit cast throws InvalidCastException for another provider's core settings,
            // and by then the base fields have already been overwritten, so callers must pass the
            // Azure core type.
            DalsaTix.Core.Model.Integration.GenerativeAI.AzureOpenAIProviderSettings azureCoreModelObject =
                (DalsaTix.Core.Model.Integration.GenerativeAI.AzureOpenAIProviderSettings)coreModelObject;

            this.ApiUrl = azureCoreModelObject.ApiUrl;
            this.ApiKey = azureCoreModelObject.ApiKey;
            this.Model = azureCoreModelObject.Model;
            this.TokenLimit = azureCoreModelObject.TokenLimit;
            this.VisionApiUrl = azureCoreModelObject.VisionApiUrl;
            this.VisionApiKey = azureCoreModelObject.VisionApiKey;
            this.VisionModel = azureCoreModelObject.VisionModel;
            // A null core collection leaves this object's current Temperatures in place rather
            // than clearing it.
            if(azureCoreModelObject.Temperatures != null )
            {
                // A fresh collection replaces any earlier one before it is filled from the core
                // items.
                this.Temperatures = new AITemperatureCollection();
                this.Temperatures.ConvertFromCoreModel(azureCoreModelObject.Temperatures);
            }
            this.UseLegacyFunctionSyntax = azureCoreModelObject.UseLegacyFunctionSyntax;
            this.ApiKeyChanged = azureCoreModelObject.ApiKeyChanged;
            this.VisionApiKeyChanged = azureCoreModelObject.VisionApiKeyChanged;
            this.Timeout = azureCoreModelObject.Timeout;
            this.RetryCount = azureCoreModelObject.RetryCount;
            this.VisionTimeout = azureCoreModelObject.VisionTimeout;
            this.VisionRetryCount = azureCoreModelObject.VisionRetryCount;
            // Narrowing the core enum to short matches the storage used by the property setter.
            this.AuthenticationType = (short)azureCoreModelObject.AuthenticationType;
            // A present core identity is converted into a new OAuthServerIdentity; a null one
            // keeps the current value, just as with temperatures.
            if (azureCoreModelObject.OAuthServerIdentity != null)
            {
                this.OAuthServerIdentity = new OAuthServerIdentity();
                this.OAuthServerIdentity.ConvertFromCoreModel(azureCoreModelObject.OAuthServerIdentity);
            }
            this.VisionAuthenticationType = (short)azureCoreModelObject.VisionAuthenticationType;
            if (azureCoreModelObject.VisionOAuthServerIdentity != null)
            {
                this.VisionOAuthServerIdentity = new OAuthServerIdentity();
                this.VisionOAuthServerIdentity.ConvertFromCoreModel(azureCoreModelObject.VisionOAuthServerIdentity);
            }
            // The header flags and names are copied as plain values, with no check that they
            // agree.
            this.UseCustomAPIKeyHeaderName = azureCoreModelObject.UseCustomAPIKeyHeaderName;
            this.ApiKeyHeaderName = azureCoreModelObject.ApiKeyHeaderName;
            this.VisionUseCustomAPIKeyHeaderName = azureCoreModelObject.VisionUseCustomAPIKeyHeaderName;
            this.VisionApiKeyHeaderName = azureCoreModelObject.VisionApiKeyHeaderName;
        }

        #endregion
    }
}
