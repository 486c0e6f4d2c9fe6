using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Integration.RagAI;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.RagAI;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Agility.Sdk.Model.Integration.RagAI
{
    /// <summary>
    /// A data contract item representing an AzureRagAIProviderSearchSettings entity.
    /// </summary>
    [DataContract(Name = "AzureRagAIProviderSearchSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AzureRagAIProviderSearchSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.RagAI.AzureRagAIProviderSearchSettings>
    {
        /// <summary>
        /// Holds members from a newer contract version that this type does not know, so a round
        /// trip through an older client does not drop them.
        /// </summary>
        ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// The url to the AI RAG AI provider.
        /// </summary>
        [DataMember(Name = "AIProviderUrl", Order = 0, IsRequired = false)]
        public string AIProviderUrl {get; set;}

        /// <summary>
        /// The API Key for the RAG AIO Provider.
        /// </summary>
        [DataMember(Name = "AIProviderApiKey", Order = 1, IsRequired = false)]
        public string AIProviderApiKey {get; set;}

        /// <summary>
        /// The Azure AI Search query type.
        /// </summary>
        [DataMember(Name = "QueryType", Order = 2, IsRequired = false)]
        public short QueryType {get; set;}

        /// <summary>
        /// The max number of documents to return.
        /// </summary>
        [DataMember(Name = "MaxNumberOfDocuments", Order = 3, IsRequired = false)]
        public short MaxNumberOfDocuments {get; set;}

        /// <summary>
        /// The strictness.
        /// </summary>
        [DataMember(Name = "Strictness", Order = 4, IsRequired = false)]
        public short Strictness {get; set;}

        /// <summary>
        /// <para>
        /// Gets or sets the timeout.
        /// </para>
        /// </summary>

        [DataMember(IsRequired = false, Order = 5)]
        public short Timeout { get; set; }

        /// <summary>
        /// <para>
        /// Gets or sets the retry count.
        /// </para>
        /// </summary>

        [DataMember(IsRequired = false, Order = 6)]
        public short RetryCount { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to [use custom AI provider Aip key header name].
        /// </summary>
        [DataMember(Name = "UseCustomAIProviderApiKeyHeaderName", Order = 7, IsRequired = false)]
        public bool UseCustomAIProviderApiKeyHeaderName { get; set; }

        /// <summary>
        /// Gets or sets the name of the AI provider Aip key header.
        /// </summary>
        [DataMember(Name = "AIProviderApiKeyHeaderName", Order = 8, IsRequired = false)]
        public string AIProviderApiKeyHeaderName { get; set; }

        /// <summary>
        /// If a query type is defined in an activity that will override the query type configuration.
        /// </summary>
        [DataMember(Name = "EnableQueryTypeOverride", Order = 9, IsRequired = false)]
        public bool EnableQueryTypeOverride { get; set; }

        /// <summary>
        /// Gets or sets the authentication type for the Gen AI provider URL.
        /// </summary>
        [DataMember(Name = "AIProviderAuthenticationType", Order = 10, IsRequired =  false)]
        public short AIProviderAuthenticationType { get; set; }

        /// <summary>
        /// Gets or sets the OAuthServer that an activity will use to obtain an access token if the Ai provider url uses OAuth authentication.
        /// </summary>
        [DataMember(Name = "AIProviderOAuthServer", Order = 11, IsRequired = false)]
        public Sdk.Model.OAuthServer.OAuthServerIdentity AIProviderOAuthServer { get; set; }

        /// <inheritdoc cref="System.Runtime.Serialization.IExtensibleDataObject.ExtensionData" />
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataObjectvalue;
            }
            set
            {
                this.extensionDataObjectvalue = value;
            }
        }

        /// <inheritdoc cref="ICoreModelConvertible{TCoreModel}.ConvertToCoreModel()"/>
        public DalsaTix.Core.Model.Integration.RagAI.AzureRagAIProviderSearchSettings ConvertToCoreModel()
        {
            // The enum-backed members travel as short on the wire and are cast back here; a number
            // with no matching enum member still casts without error and reaches the core model as
            // is.
            var result = new DalsaTix.Core.Model.Integration.RagAI.AzureRagAIProviderSearchSettings();

            result.AIProviderUrl = this.AIProviderUrl;
            result.AIProviderApiKey = this.AIProviderApiKey;
            // Cast without a range check, so for example a QueryType of 7 becomes
            // (AzureAISearchQueryType)7 whether or not that member exists.
            result.QueryType = (AzureAISearchQueryType)this.QueryType;
            result.MaxNumberOfDocuments = this.MaxNumberOfDocuments;
            result.Strictness = this.Strictness;
            result.Timeout = this.Timeout;
            result.RetryCount = this.RetryCount;
            result.UseCustomAIProviderApiKeyHeaderName = this.UseCustomAIProviderApiKeyHeaderName;
            result.AIProviderApiKeyHeaderName = this.AIProviderApiKeyHeaderName;
            result.EnableQueryTypeOverride = this.EnableQueryTypeOverride;
            // The same short-to-enum cast applies to the authentication type; the OAuth server
            // below is only copied when one is set, whatever this value says.
            result.AIProviderAuthenticationType = (AIProviderAuthenticationType)this.AIProviderAuthenticationType;
            // A null OAuth server leaves the core member at its default instead of converting a
            // null.
            if (this.AIProviderOAuthServer != null)
            {
                result.AIProviderOAuthServer = this.AIProviderOAuthServer.ConvertToCoreModel();
            }
            return result;
        }

        /// <inheritdoc cref="ICoreModelConvertible{TCoreModel}.ConvertFromCoreModel(TCoreModel)"/>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.RagAI.AzureRagAIProviderSearchSettings coreModelObject)
        {
            // Throws on a null core object before any property is touched.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            this.AIProviderUrl = coreModelObject.AIProviderUrl;
            this.AIProviderApiKey = coreModelObject.AIProviderApiKey;
            // Enum values go back to short, so the wire value equals the enum's underlying number;
            // renumbering the enum changes what older callers see.
            this.QueryType = (short)coreModelObject.QueryType;
            this.MaxNumberOfDocuments = coreModelObject.MaxNumberOfDocuments;
            this.Strictness = coreModelObject.Strictness;
            this.Timeout = coreModelObject.Timeout;
            this.RetryCount = coreModelObject.RetryCount;
            this.UseCustomAIProviderApiKeyHeaderName = coreModelObject.UseCustomAIProviderApiKeyHeaderName;
            this.AIProviderApiKeyHeaderName = coreModelObject.AIProviderApiKeyHeaderName;
            this.EnableQueryTypeOverride = coreModelObject.EnableQueryTypeOverride;
            this.AIProviderAuthenticationType = (short)coreModelObject.AIProviderAuthenticationType;
            // A null core OAuth server leaves this property as it was, so reusing an instance can
            // keep a previous server.
            if (coreModelObject.AIProviderOAuthServer != null)
            {
                this.AIProviderOAuthServer = new OAuthServer.OAuthServerIdentity();
                this.AIProviderOAuthServer.ConvertFromCoreModel(coreModelObject.AIProviderOAuthServer);
            }
        }
    }
}
