/*
 * Handle for a transformation project item, locking it when built and freeing it on dispose.
 */
using Galtarix.CEBPM.CPUServer.Core.FolderCache;

namespace Galtarix.CEBPM.CPUServer.Core.Projects
{
    public class TransformationProjectHandle : FolderCacheItem<TransformationObjectIdentity>.FolderCacheItemHandle<TransformationProjectData>
    {
        public TransformationProjectHandle(TransformationProjectData item)
            : base(item)
        {
        }
    }
}
