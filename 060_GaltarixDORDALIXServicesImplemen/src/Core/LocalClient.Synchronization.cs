using System;
using Galtarix.DORDALIX.DataModel.WCF.Synchronization;
using Galtarix.DORDALIX.Services.Implementation;

namespace Galtarix.DORDALIX.LocalClient.Synchronization
{
    /// <summary>
    /// Synchronises a user's data of the local client with its parent server through the local
    /// sync service, and tells when it ran; a failure is handed back, not thrown.
    /// </summary>
    public static class SynchronizationHelper
    {
        public static SyncStatistics DoSync(string userIdentity, out Exception error)
        {
            var statistics = new SyncStatistics { SyncStartTime = DateTime.UtcNow };
            error = null;
            try
            {
                using (var proxy = new LocalSyncServiceProxy())
                {
                    proxy.SyncAndWait(userIdentity);
                }
            }
            catch (Exception exception)
            {
                error = exception;
            }

            statistics.SyncEndTime = DateTime.UtcNow;
            return statistics;
        }
    }
}
