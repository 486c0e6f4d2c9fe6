/*
 * Handle for a dynamic specific knowledgebase item: building it marks the item in use, and
 * disposing it frees the item.
 */
using Galtarix.CEBPM.CPUServer.Core.FolderCache;
using Galtarix.CEBPM.CPUServer.Core.Projects;

namespace Galtarix.CEBPM.CPUServer.Core.OnlineLearning
{
    public class DynamicSpecificKnowledgebaseHandle : FolderCacheItem<TransformationObjectIdentity>.FolderCacheItemHandle<DynamicSpecificKnowledgebaseData>
    {
        public DynamicSpecificKnowledgebaseHandle(DynamicSpecificKnowledgebaseData item)
            : base(item)
        {
        }
    }
}
