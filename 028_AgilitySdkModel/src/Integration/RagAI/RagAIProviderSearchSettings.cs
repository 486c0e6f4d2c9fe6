/*
 * Wraps the Azure RAG AI provider search settings in one data contract and converts it to and from
 * the core model. Its only payload is the nested Azure settings object, which is converted by its
 * own methods in both directions. A null nested object is skipped rather than copied.
 */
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
    /// A data contract item representing an RagAIProviderSearchSettings entity.
    /// </summary>
    [DataContract(Name = "RagAIProviderSearchSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RagAIProviderSearchSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.RagAI.RagAIProviderSearchSettings>
    {
        /// <summary>
        /// Backing store for ExtensionData, which keeps data members this contract does not know
        /// during data contract deserialization so they can be written back out.
        /// </summary>
        ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// The Azure AI RAG provider settings.
        /// </summary>
        [DataMember(Name = "AzureRagAIProviderSearchSettings", Order = 0, IsRequired = false)]
        public AzureRagAIProviderSearchSettings AzureRagAIProviderSearchSettings {get; set;}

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
        public DalsaTix.Core.Model.Integration.RagAI.RagAIProviderSearchSettings ConvertToCoreModel()
        {
            // Built fresh on each call; if the Azure settings are null here, the core property is
            // left at its constructed value.
            var result = new DalsaTix.Core.Model.Integration.RagAI.RagAIProviderSearchSettings();

            if (this.AzureRagAIProviderSearchSettings != null)
            {
                result.AzureRagAIProviderSearchSettings = this.AzureRagAIProviderSearchSettings.ConvertToCoreModel();
            }
            return result;
        }

        /// <inheritdoc cref="ICoreModelConvertible{TCoreModel}.ConvertFromCoreModel(TCoreModel)"/>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.RagAI.RagAIProviderSearchSettings coreModelObject)
        {
            // The argument is validated before the nested settings are read.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            // A null core value leaves any existing Azure settings on this object untouched rather
            // than clearing them.
            if (coreModelObject.AzureRagAIProviderSearchSettings != null)
            {
                // A new SDK settings object replaces any previous one before being filled, so
                // values held earlier on this object are not carried into the result.
                this.AzureRagAIProviderSearchSettings = new AzureRagAIProviderSearchSettings();
                this.AzureRagAIProviderSearchSettings.ConvertFromCoreModel(coreModelObject.AzureRagAIProviderSearchSettings);
            }
        }
    }
}
