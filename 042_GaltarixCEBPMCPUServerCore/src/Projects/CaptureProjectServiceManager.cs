/*
 * Serves transformation projects, document type identities and document group identities for a
 * tenant from a capture project repository. A project lookup first asks the repository which
 * version matches the request. It then fetches the downloaded project folder from a disk cache
 * keyed by that resolved version, so requests that resolve to the same stored version share one
 * cached folder. The other lookups go straight to the repository, and the cache-clearing methods
 * pass through to the project cache.
 */
using System;
using Agility.Sdk.Model.Capture;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.Model;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces;

namespace Galtarix.CEBPM.CPUServer.Core.Projects
{
    public class CaptureProjectServiceManager : ICaptureProjectServiceManager
    {
        private static readonly Logger Logger = Logger.GetAssemblyLogger<CaptureProjectServiceManager>();
        private readonly ICaptureProjectServiceForTenant _repository;
        private readonly TransformationProjectsCache _projectsCache;
        
        public CaptureProjectServiceManager(ICaptureProjectServiceForTenant repository, CPUServerOptions options)
        {
            if (repository == null)
                throw new ArgumentNullException("repository");
            if (options == null)
                throw new ArgumentNullException("options");

            _repository = repository;
            // The cache receives the same repository, so cache misses download through it.
            _projectsCache = new TransformationProjectsCache(repository, options);
        }
        public void TryToClearCache()
        {
            _projectsCache.TryToClearCache();
        }

        public void Cleanup()
        {
            _projectsCache.ClearCache();
        }

        public TransformationProjectData GetTransformationProject(string projectId, double version, TenantInformation tenant)
        {
            using (new TenantSpecificScope(tenant))
            using (Logger.StartNewActivity("Getting project from cache"))
            {
                Logger.LogInfo("Trying with project ID {0}", projectId);
                var projectInfo = _repository.GetProject(tenant,
                    new ProjectIdentity
                    {
                        Id = projectId,
                        Version = version
                    });

                // The reported version can differ from the requested one, and this reported
                // version is the one that keys the cache entry.
                Logger.LogInfo("Got project version {0}", projectInfo.Identity.Version);

                var projectData = _projectsCache.GetFolderData(new TransformationObjectIdentity(projectId, projectInfo.Identity.Version, tenant));
                // Data is the cached ProjectInfo instance, so this assignment updates the shared
                // cached entry on every call; the folder id is null unless online learning is
                // enabled.
                projectData.Data.OnlineLearningFolderId = projectInfo.Info.IsOnlineLearningEnabled ? projectInfo.Info.OnlineLearningFolderId : null;

                return projectData;
            }
        }

        public DocumentTypeIdentity GetDocumentTypeIdentity(ClassificationGroupIdentity classificationGroupIdentity, string documentClassName,
            TenantInformation tenant)
        {
            return _repository.GetDocumentTypeIdentity(tenant, classificationGroupIdentity, documentClassName);
        }

        public DocumentGroupIdentity GetDocumentGroupIdentity(DocumentTypeIdentity documentTypeIdentity, TenantInformation tenant)
        {
            return _repository.GetDocumentGroupIdentity(tenant, documentTypeIdentity);
        }
    }
}
