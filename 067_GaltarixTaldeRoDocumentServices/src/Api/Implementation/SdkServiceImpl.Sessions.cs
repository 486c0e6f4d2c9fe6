using System;
using System.Collections.Generic;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Galtarix.TaldeRo.DocumentServices.Context.Implementation;

using ThinClientDocumentServices = Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServices;

namespace Galtarix.TaldeRo.DocumentServices.Api.Implementation
{
    internal partial class SdkServiceImpl
    {
        /// <summary>
        /// Unloads, as abandoned, the batch sessions still held for root folders that have not
        /// changed for retentionIntervalInDays days; returns the results of those unloads (the
        /// licence usage records of the sessions).
        /// </summary>
        public IEnumerable<string> CleanupAbandonedSessions(int retentionIntervalInDays)
        {
            var results = new List<string>();
            var repository = DataAccessor.GetRepository();
            var configManager = (DataAccessor as BatchDataAccessor)?.ConfigManager ?? ConfigurationManager.GetInstance();
            var search = repository.SearchFolder(new FolderSearchParameter { UnchangedSince = DateTime.Now.AddDays(-retentionIntervalInDays) });

            foreach (IFolder folder in search.FoundItems)
            {
                using (var services = new ThinClientDocumentServices(folder.Id, repository, configManager, false))
                {
                    if (services.SessionDataManager.GetSessionData(folder.Id, false) != null)
                    {
                        results.Add(services.UnloadBatch(folder.Id, SessionState.Abandoned));
                    }
                }
            }

            return results;
        }
    }
}
