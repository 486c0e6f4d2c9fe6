/*
 * Caches dynamic specific knowledgebase folders keyed by transformation object identity. Each
 * folder is built through the knowledgebase manager with a repository, and an entry can be cleared
 * once it is unlocked and idle. A read cache and a write cache differ only in their idle limit,
 * which comes from configuration with defaults of 120 and 1 minutes.
 */
using System;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Core.FolderCache;
using Galtarix.CEBPM.CPUServer.Core.Projects;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.CPUServer.Core.OnlineLearning
{
    internal class DynamicSpecificKnowledgebaseCache
        :FolderCacheBase<TransformationObjectIdentity, DynamicSpecificKnowledgebaseData, IRepository>
    {
        private readonly bool _forWriting;
        private readonly int _minutesIdleRead;
        private readonly int _minutesIdleWrite;

        public DynamicSpecificKnowledgebaseCache(bool forWrite)
        {
            _forWriting = forWrite;
            _minutesIdleRead = Utilities.GetConfigItem("DskbReadCacheMinutes", 120);
            _minutesIdleWrite = Utilities.GetConfigItem("DskbWriteCacheMinutes", 1);
        }

        protected override DynamicSpecificKnowledgebaseData RetrieveFolderContent(TransformationObjectIdentity identity, IRepository repository)
        {
            return DynamicSpecificKnowledgebaseManager.CreateAndPrepareDskbFolder(repository, identity, _forWriting);
        }

        protected override bool CanBeCleared(DynamicSpecificKnowledgebaseData projectData)
        {
            // Take a write cache last accessed at 10:00 with the 1-minute default: the entry
            // becomes clearable after 10:01.
            return !projectData.IsLocked &&
                projectData.LastAccessed.AddMinutes(_forWriting ? _minutesIdleWrite : _minutesIdleRead).CompareTo(DateTime.Now) < 0;
        }
    }
}
