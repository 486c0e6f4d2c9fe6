using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Integration.GenerativeAI;

namespace Agility.Sdk.Model.Integration.GenerativeAI
{
    /// <summary>
    /// Base type for all provider settings. XmlInclude and KnownType list every derived settings
    /// class, so both serializers can write and read the concrete type behind this base. A new
    /// settings class must be added to both lists.
    /// </summary>
    [DataContract(Name = "AIProviderSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [XmlInclude(typeof(ChatGPTOpenAIProviderSettings))]
    [XmlInclude(typeof(AzureOpenAIProviderSettings))]
    [XmlInclude(typeof(CustomLLMProviderSettings))]
    [XmlInclude(typeof(AIAgentProviderSettings))]
    [XmlInclude(typeof(TungstenAIProviderSettings))]
    [KnownType(typeof(ChatGPTOpenAIProviderSettings))]
    [KnownType(typeof(AzureOpenAIProviderSettings))]
    [KnownType(typeof(CustomLLMProviderSettings))]
    [KnownType(typeof(AIAgentProviderSettings))]
    [KnownType(typeof(TungstenAIProviderSettings))]
    public class AIProviderSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSettings>
    {
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts an sdk object to a core model object
        /// </summary>
        /// <returns>Core Model object</returns>
        public virtual DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSettings ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSettings();
        }

        /// <summary>
        /// Converts an sdk object to a core model object
        /// handling derived class props
        /// </summary>
        /// <param name="coreObject">Core Model Object</param>
        /// <returns>Core Model object</returns>
        public DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSettings ConvertToCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSettings coreObject)
        {
            return coreObject;
        }

        /// <summary>
        /// Converts a core model object to an sdk object
        /// </summary>
        /// <param name="coreModelObject">Core Model Object</param>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
        }
    }
}
