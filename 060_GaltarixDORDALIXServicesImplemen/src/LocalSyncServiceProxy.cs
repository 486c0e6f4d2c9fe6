using System;
using Galtarix.Common.Logging;
using Galtarix.Common.Utils.Wcf;
using Galtarix.DORDALIX.Services.Contracts.Synchronization;

namespace Galtarix.DORDALIX.Services.Implementation
{
    /// <summary>
    /// The proxy class which will call the local sync service
    /// </summary>
    public class LocalSyncServiceProxy : ILocalSyncService, IDisposable
    {
        /// <summary>
        /// The proxy used to call the local sync service
        /// </summary>
        private WcfClient<ILocalSyncService> _proxy;

        private IGaltarixLogger logger = GaltarixLogger.GetLoggerFor(typeof(LocalSyncServiceProxy));

        /// <summary>
        /// Default constructor
        /// </summary>
        public LocalSyncServiceProxy()
        {
            _proxy = new WcfClient<ILocalSyncService>("LocalSyncServiceClient");
        }

        #region Contract

        /// <summary>
        /// Add user to sync queue
        /// </summary>
        /// <param name="userIdentity">The user identity to requeue</param>
        public void AddUser(string userIdentity)
        {
            _proxy.OpenChannel().AddUser(userIdentity);
        }

        /// <summary>
        /// Remove user from sync queue
        /// </summary>
        /// <param name="userIdentity">The user identity to requeue</param>
        public void RemoveUser(string userIdentity)
        {
            _proxy.OpenChannel().RemoveUser(userIdentity);
        }

        /// <summary>
        /// Immediately syncs with the configured external sources and waits until the response is returned
        /// </summary>
        public void SyncAndWait(string userIdentity)
        {
            _proxy.OpenChannel().SyncAndWait(userIdentity);
        }

        /// <summary>
        /// Immediately syncs with the common sync service
        /// </summary>
        public void Sync()
        {
            _proxy.OpenChannel().Sync();
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Dispose the proxy client
        /// </summary>
        public void Dispose()
        {
            if (_proxy != null)
            {
                _proxy.Dispose();
                _proxy = null;
            }
        }

        #endregion
    }
}
