#region Using

using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.AI;
using DalsaTix.Core.Model.Integration.GenerativeAI;

#endregion

namespace DalsaTix.Core.Model.Interfaces.Integration
{
    /// <summary>
    /// Calls generative AI providers, both for item generation and for running prompts.
    /// </summary>
    public interface IAICommunicator
    {

        #region ai_interface

        /// <summary>
        ///      Gets the item to generate from the AI service for the given prompts.
        /// </summary>
        /// <param name="aiProvider">The AI provider</param>
        /// <param name="aiSettings">The setting for the AI</param>
        /// <param name="inputPrompts">The prompts sent to the AI</param>
        /// <param name="existingItemJSON"> Preserved attribute or table data for prompt</param>
        /// <param name="aiGroupingType">Grouping based on which autosort is performed, allowed values: DOCUMENT, RECORD</param>
        ItemToGenerate GetItemToGenerate(AIProvider aiProvider, AISettings aiSettings, StringCollection inputPrompts, string existingItemJSON, AIGrouping aiGroupingType);

        /// <summary>
        /// The temperature and token limit are read from the provider settings.
        /// </summary>
        double GetTemperature(AIProviderSettings aiSettings);

        int GetTokenLimit(AIProviderSettings aiSettings);

        GenerativeAIOutput ExecutePrompt(ExecutePromptInputs executePromptInputs);

        /// <summary>
        /// This overload writes output to outputStream and can be cancelled through the token.
        /// </summary>
        Task<GenerativeAIOutput> ExecutePromptAsync(ExecutePromptInputs executePromptInputs, Stream outputStream, CancellationToken cancellationToken);

        /// <summary>
        /// suspendJobOnError defaults to false.
        /// </summary>
        GenerativeAIOutput GetGenerativeAIResult(GenerativeAIResultInputs generativeAIResultInputs, AIProvider aiProvider, bool suspendJobOnError = false);

        #endregion
    }
}
