using Galtarix.CEBPM.CPUServer.Core.Model;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;

namespace Galtarix.CEBPM.CPUServer.Core.OnlineLearning
{
    /// <summary>
    /// Describes an operation of DSKBManager.
    /// </summary>
    public interface IDynamicSpecificKnowledgebaseManager
    {
        /// <summary>
        /// Read and update are separate so that the update variant can serve as the base passed
        /// back into UpdateDskbFromFolder.
        /// </summary>
        DynamicSpecificKnowledgebaseData GetLatestDskbExtensionForRead(IRepository repository, string ollFolderId, TenantInformation tenant);

        DynamicSpecificKnowledgebaseData GetLatestDskbExtensionForUpdate(IRepository repository, string ollFolderId, TenantInformation tenant);

        void UpdateDskbFromFolder(IRepository repository, string ollFolderId, DynamicSpecificKnowledgebaseData oldInfo);

        /// <summary>A new, empty folder in the tenant's knowledge base cache, for a task to write into.</summary>
        string GetEmptyTempFolder(string tenantCode);
    }
}
