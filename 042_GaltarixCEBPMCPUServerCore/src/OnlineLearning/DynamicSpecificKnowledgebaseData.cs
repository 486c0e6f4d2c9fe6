using Galtarix.CEBPM.CPUServer.Core.FolderCache;
using Galtarix.CEBPM.CPUServer.Core.Projects;

namespace Galtarix.CEBPM.CPUServer.Core.OnlineLearning
{
    /// <summary>
    /// A knowledge base of online learning (the dynamic, project-specific extension of a KTT
    /// project) held in a folder of the local cache.
    /// </summary>
    public class DynamicSpecificKnowledgebaseData : FolderCacheItem<TransformationObjectIdentity>
    {
        public DynamicSpecificKnowledgebaseData(string folderPath, TransformationObjectIdentity identity)
            : base(folderPath, identity)
        {
        }

        public DynamicSpecificKnowledgebaseHandle GetNewHandle()
        {
            return new DynamicSpecificKnowledgebaseHandle(this);
        }
    }
}
