using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.GenerativeAI;

namespace Agility.Sdk.Model.Integration.GenerativeAI
{
    /// <summary>
    /// A provider made up of a summary and type-specific settings. The last two members apply only
    /// to standard model providers, according to their own comments.
    /// </summary>
    [DataContract(Name = "AIProvider", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AIProvider : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.GenerativeAI.AIProvider>
    {
        [DataMember(Name = "Summary", Order = 0, IsRequired = false)]
        public AIProviderSummary Summary { get; set; }

        [DataMember(Name = "Settings", Order = 1, IsRequired = false)]
        public AIProviderSettings Settings { get; set; }

        /// <summary>
        /// Galtarix Standard Model Providers only: the access token 
        /// </summary>
        [DataMember(Name = "StandardModelAccessToken", Order = 2, IsRequired = false)]
        public string StandardModelAccessToken { get; set; }

        /// <summary>
        /// Galtarix Standard Model Providers only: true indicates the use of async calls on AI Proxy Service, false for sync calls
        /// </summary>
        [DataMember(Name = "AIProxyServiceUseAsyncCalls", Order = 3, IsRequired = false)]
        public bool AIProxyServiceUseAsyncCalls { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts an sdk object to a core model object
        /// </summary>
        /// <returns>Core Model object</returns>
        public DalsaTix.Core.Model.Integration.GenerativeAI.AIProvider ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Integration.GenerativeAI.AIProvider returnObject = new DalsaTix.Core.Model.Integration.GenerativeAI.AIProvider();
            // Summary is validated as present before conversion. Only Settings is treated as optional on the
            // way in.
            ArgumentValidator.ValidateForNotNull(nameof(this.Summary), this.Summary);
            returnObject.Summary = this.Summary.ConvertToCoreModel();
            //allow settings to be null coming in from paylaod
            if (this.Settings != null) // settings can be null if it is just summary save
            {
                returnObject.Settings = this.Settings.ConvertToCoreModel();
            }
            returnObject.StandardModelAccessToken = this.StandardModelAccessToken;
            returnObject.AIProxyServiceUseAsyncCalls = this.AIProxyServiceUseAsyncCalls;
            return returnObject;
        }

        /// <summary>
        /// Converts a core model object to an sdk object
        /// </summary>
        /// <param name="coreModelObject">Core Model Object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.AIProvider coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            //Summary is required on all retrievals
            if (this.Summary == null)
            {
                this.Summary = new AIProviderSummary();
            }

            //Populate Summary
            this.Summary.ConvertFromCoreModel(coreModelObject.Summary);

            //Populate Settings
            if (this.Settings == null)
            {
                // The switch reads coreModelObject.Summary after the summary has been converted,
                // so that core summary must be present.
                switch (coreModelObject.Summary.AIProviderType)
                {
                    case AIProviderType.AgilityChatGPTOpenAI:
                        this.Settings = new ChatGPTOpenAIProviderSettings(); break;
                    case AIProviderType.AgilityAzureOpenAI:
                        this.Settings = new AzureOpenAIProviderSettings(); break;
                    case AIProviderType.CustomExternalAI:
                        this.Settings = new CustomLLMProviderSettings(); break;
                    case AIProviderType.AgilityAIAgent:
                        this.Settings = new AIAgentProviderSettings(); break;
                    case AIProviderType.TungstenAI:
                        this.Settings = new TungstenAIProviderSettings(); break;
                    // For a provider type not listed here, no Settings instance is created.
                    default:
                        break;
                }
            }

            this.Settings.ConvertFromCoreModel(coreModelObject.Settings);
            this.StandardModelAccessToken = coreModelObject.StandardModelAccessToken;
            this.AIProxyServiceUseAsyncCalls = coreModelObject.AIProxyServiceUseAsyncCalls;
        }
    }
}
