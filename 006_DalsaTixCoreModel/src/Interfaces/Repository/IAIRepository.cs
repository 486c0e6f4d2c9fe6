/*
 * Persistence contract for AI providers. It covers add, update and delete, and lookups by
 * identity, by filter or by a list of identities. It also picks providers for copilot, extraction
 * and classification, and reads or cancels generated items keyed by worker task identity.
 */
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Holds the operations for AI Provider
    /// </summary>
    public interface IAIRepository
    {
        AIProviderIdentity AddAIProvider(AIProvider provider);
        void UpdateAIProvider(AIProvider provider);
        void DeleteAIProvider(AIProviderIdentity providerIdentity);
        void CancelGenerateItem(WorkerTaskIdentity workerTaskIdentity);
        AIProvider GetAIProvider(AIProviderIdentity providerIdentity);
        AIProviderSummaryCollection GetAIProviders(AIProviderFilter filter);
        AIProviderCollection GetAIProvidersByIdentities(StringCollection identities);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is required")]
        AIProvider GetAIProviderForCoPilot();
        /// <summary>
        /// Here and in GetAIProviderName, the bool chooses whether a provider that cannot be found
        /// is treated as an error.
        /// </summary>
        AIProviderIdentity GetAIProviderIdentity(AIProviderIdentity aiProviderIdentity, bool raiseError);
        string GetAIProviderName(AIProviderIdentity aiProviderIdentity, bool failIfNotFound);
        ItemToGenerate GetGeneratedItem(WorkerTaskIdentity workerTaskIdentity);
        AIProvider GetAIProviderForExtraction();
        AIProvider GetAIProviderForClassification();
    }
}
