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
    /// A data contract item representing an AzureRagDocumentChunkingSettings entity.
    /// </summary>
    [DataContract(Name = "AzureRagDocumentChunkingSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AzureRagDocumentChunkingSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.RagAI.AzureRagDocumentChunkingSettings>
    {
        /// <summary>
        /// Holds members from a newer contract version so they survive a round trip through this
        /// type.
        /// </summary>
        ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// The url to the Azure Document Intelligence provider.
        /// </summary>
        [DataMember(Name = "AzureDocIntelligenceUrl", Order = 0, IsRequired = false)]
        public string AzureDocIntelligenceUrl {get; set;}

        /// <summary>
        /// The API key for the Azure Document Intelligence provider.
        /// </summary>
        [DataMember(Name = "AzureDocIntelligenceApiKey", Order = 1, IsRequired = false)]
        public string AzureDocIntelligenceApiKey {get; set;}

        /// <summary>
        /// Gets or sets a value indicating whether to [use custom azure document intelligence access key header name].
        /// </summary>
        [DataMember(Name = "UseCustomAzureDocIntelligenceApiKeyHeaderName", Order = 2, IsRequired = false)]
        public bool UseCustomAzureDocIntelligenceApiKeyHeaderName { get; set; }

        /// <summary>
        /// Gets or sets the name of the azure document intelligence access key header.
        /// </summary>
        [DataMember(Name = "AzureDocIntelligenceApiKeyHeaderName", Order = 3, IsRequired = false)]
        public string AzureDocIntelligenceApiKeyHeaderName { get; set; }

        /// <summary>
        /// Gets or sets the authentication type for the Azure document intelligence URL.
        /// </summary>
        [DataMember(Name = "AzureDocIntelligenceAuthenticationType", Order = 4, IsRequired =  false)]
        public short AzureDocIntelligenceAuthenticationType { get; set; }

        /// <summary>
        /// Gets or sets the OAuthServer that an activity will use to obtain an access token if the Azure document intelligence url uses OAuth authentication.
        /// </summary>
        [DataMember(Name = "AzureDocIntelligenceOAuthServer", Order = 5, IsRequired = false)]
        public Sdk.Model.OAuthServer.OAuthServerIdentity AzureDocIntelligenceOAuthServer { get; set; }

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
        public DalsaTix.Core.Model.Integration.RagAI.AzureRagDocumentChunkingSettings ConvertToCoreModel()
        {
            // All string members are copied by reference and may be null; nothing here checks the
            // URL or key.
            var result = new DalsaTix.Core.Model.Integration.RagAI.AzureRagDocumentChunkingSettings();

            result.AzureDocIntelligenceUrl = this.AzureDocIntelligenceUrl;
            result.AzureDocIntelligenceApiKey = this.AzureDocIntelligenceApiKey;
            result.UseCustomAzureDocIntelligenceApiKeyHeaderName = this.UseCustomAzureDocIntelligenceApiKeyHeaderName;
            result.AzureDocIntelligenceApiKeyHeaderName = this.AzureDocIntelligenceApiKeyHeaderName;
            // The short is cast to DocIntelAuthenticationType without a range check, so an unknown
            // number passes straight through.
            result.AzureDocIntelligenceAuthenticationType = (DocIntelAuthenticationType)this.AzureDocIntelligenceAuthenticationType;
            // The OAuth server is converted only when present; a null leaves the core default in
            // place.
            if (this.AzureDocIntelligenceOAuthServer != null)
            {
                result.AzureDocIntelligenceOAuthServer = this.AzureDocIntelligenceOAuthServer.ConvertToCoreModel();
            }
            return result;
        }

        /// <inheritdoc cref="ICoreModelConvertible{TCoreModel}.ConvertFromCoreModel(TCoreModel)"/>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.RagAI.AzureRagDocumentChunkingSettings coreModelObject)
        {
            // Throws on a null core object before any property is assigned.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            this.AzureDocIntelligenceUrl = coreModelObject.AzureDocIntelligenceUrl;
            this.AzureDocIntelligenceApiKey = coreModelObject.AzureDocIntelligenceApiKey;
            this.UseCustomAzureDocIntelligenceApiKeyHeaderName = coreModelObject.UseCustomAzureDocIntelligenceApiKeyHeaderName;
            this.AzureDocIntelligenceApiKeyHeaderName = coreModelObject.AzureDocIntelligenceApiKeyHeaderName;
            // Stored as the enum's underlying number, so the wire value follows the enum's
            // numbering.
            this.AzureDocIntelligenceAuthenticationType = (short)coreModelObject.AzureDocIntelligenceAuthenticationType;
            // A null core OAuth server leaves this property unchanged rather than clearing it.
            if (coreModelObject.AzureDocIntelligenceOAuthServer != null)
            {
                this.AzureDocIntelligenceOAuthServer = new OAuthServer.OAuthServerIdentity();
                this.AzureDocIntelligenceOAuthServer.ConvertFromCoreModel(coreModelObject.AzureDocIntelligenceOAuthServer);
            }
        }
    }
}
