/*
 * Runs two cleanups against the core services under the system session. CheckSessionTimeouts asks
 * the server service for the timeout length, asks the resource service for the users past it, and
 * has the user service log off those sessions. DeleteRequestTokensExceededTimeout has the server
 * service drop the request tokens older than the configured minutes. Each service call opens its
 * own channel factory and disposes it before the next step.
 */
using DalsaTix.Common.Configuration;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Worker
{
    /// <summary>
    /// The session timeout work of the process session timeouts worker: logs off the users whose
    /// sessions passed the server's session timeout, and drops the replay protection request tokens
    /// that passed theirs.
    /// </summary>
    public class SessionsTimeoutThread
    {
        public void CheckSessionTimeouts()
        {
            int sessionTimeoutIntervalInMinutes;
            using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                // The timeout is read from the server on every run, so a changed setting applies
                // at the next check without restarting the worker.
                sessionTimeoutIntervalInMinutes = factory.CreateChannel().GetSessionTimeoutIntervalInMinutes(GlobalSettings.SystemSessionId);
            }

            LoggedOnUserCollection timedOutUsers;
            using (CoreServiceChannelFactory<IResourceService> factory = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
            {
                timedOutUsers = factory.CreateChannel().GetResourcesExceededTimeout(GlobalSettings.SystemSessionId, sessionTimeoutIntervalInMinutes);
            }

            // A null or empty result skips the user service entirely, so LogOffUsers is never
            // called with an empty list.
            if (timedOutUsers != null && timedOutUsers.Count > 0)
            {
                StringCollection sessionIds = new StringCollection();
                foreach (LoggedOnUser user in timedOutUsers)
                {
                    sessionIds.Add(user.SessionId);
                }

                using (CoreServiceChannelFactory<IUserService> factory = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    factory.CreateChannel().LogOffUsers(GlobalSettings.SystemSessionId, sessionIds);
                }
            }
        }

        public void DeleteRequestTokensExceededTimeout()
        {
            using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                factory.CreateChannel().DeleteRequestTokensExceededTimeout(GlobalSettings.SystemSessionId, ApplicationSettings.RequestTokenTimeoutIntervalInMinutes);
            }
        }
    }
}
