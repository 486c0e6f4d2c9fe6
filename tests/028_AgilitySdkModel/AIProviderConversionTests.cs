/*
 * Converts a core generative AI provider of ChatGPT type into the SDK model. It checks that the
 * SDK side picks its own ChatGPT settings class and keeps the model name.
 */
using DalsaTix.Core.Model.Enumerations;
using Xunit;
using CoreAI = DalsaTix.Core.Model.Integration.GenerativeAI;
using SdkAI = Agility.Sdk.Model.Integration.GenerativeAI;

namespace Tests.SdkModel
{
    public class AIProviderConversionTests
    {
        [Fact]
        public void AStoredChatGptProviderReachesTheSdkWithItsSettings()
        {
            // The repository reads a provider of type ChatGPT into ChatGPT settings.
            var core = new CoreAI.AIProvider { Settings = new CoreAI.ChatGPTOpenAIProviderSettings { Model = "gpt-4o" } };
            // The provider type is held on the summary, separately from the settings object; here
            // both say ChatGPT, as a stored provider of that type would.
            core.Summary.AIProviderType = AIProviderType.ChatGPT;

            var sdk = new SdkAI.AIProvider();
            sdk.ConvertFromCoreModel(core);

            var settings = Assert.IsType<SdkAI.ChatGPTOpenAIProviderSettings>(sdk.Settings);
            Assert.Equal("gpt-4o", settings.Model);
        }
    }
}
