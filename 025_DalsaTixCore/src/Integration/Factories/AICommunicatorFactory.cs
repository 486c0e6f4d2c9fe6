using System.Runtime.Serialization;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Integration.GenerativeAI;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Integration;

namespace DalsaTix.Core.Integration.Factories
{
    /// <summary>
    /// Creates the appropriate AI communicator based on the specified type.
    /// </summary>
    [DataContract]
    public static class AICommunicatorFactory
    {
        /// <summary>
        /// Creates the appropriate AI communicator based on the provided type.
        /// </summary>
        /// <param name="AIProviderType">The type of AI communicator to create.</param>
        /// <returns>
        /// An instance of an AI communicator that implements <see cref="IAICommunicator"/>.
        /// </returns>
        /// <exception cref="ExceptionHandler">
        /// Thrown when an unsupported <see cref="AIProviderType"/> is provided.
        /// </exception>
        public static IAICommunicator CreateAICommunicator(AIProviderType AIProviderType)
        {
            // Picks the communicator class for an AI provider.
            IAICommunicator communicator = null;

            switch (AIProviderType)
            {
                case AIProviderType.ChatGPT:
                    communicator = new ChatGPTCommunicator();
                    break;
                case AIProviderType.AzureOpenAI:
                    communicator = new AzureOpenAICommunicator();
                    break;
                case AIProviderType.CustomLLM:
                    communicator = new CustomLLMCommunicator();
                    break;
                case AIProviderType.AIAgent:
                    communicator = new AIAgentCommunicator();
                    break;
#if TaldeRo
                // AIProxyServiceCommunicator is built only under TaldeRo, like its own file.
                case AIProviderType.AIProxy:
                    communicator = new AIProxyServiceCommunicator();
                    break;
#endif
                default:
                    // Provider types without a case here are rejected as unsupported user errors;
                    // add a case whenever a provider is added to the enum.
                    throw ExceptionHandler.CreateUserException(ErrorCode.UnsupportedIntegrationType, null);
            }

            return communicator;
        }
    }
}
