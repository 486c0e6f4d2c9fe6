/*
 * Wraps management operations as instance methods that forward to an IManagementService channel:
 * worker task history retention and statistics, service profiles of the core worker, trans server
 * and export kinds, the profile refresh interval, and per-machine service profiles. Each method
 * asserts an unrestricted permission set, builds a fresh channel factory from the stored binding
 * through CreateSdkManagementServiceChannelFactory, creates one channel, makes one call, disposes
 * the factory and reverts the assertion in a finally block. The binding field is the only state
 * shared across calls, and no method here depends on another having run first.
 */
using Agility.Sdk.Model;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Management;
using DalsaTix.Common.Utilities;
using System.Security;
using System.Security.Permissions;
using System.ServiceModel.Channels;

namespace TaldeRo.Sdk
{
    /// <summary>
    /// Keeps no connection open between calls, so one instance can serve many calls in any order;
    /// each profile kind has its own add, get and update methods, while deletion goes through a
    /// single method for all kinds.
    /// </summary>
    public class ManagementService
    {
        /// <summary>
        /// Null when the parameterless constructor is used, and passed as-is to the factory method
        /// on every call; only the second constructor ever assigns it.
        /// </summary>
        private Binding binding;

        /// <summary>
        /// Leaves the binding null, so CreateSdkManagementServiceChannelFactory alone decides what
        /// a null binding means.
        /// </summary>
        public ManagementService()
        {
            // Called before any channel can exist, the same as in the binding constructor.
            WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// Used when the caller supplies the WCF binding; that binding is reused by every method on
        /// this instance.
        /// </summary>
        public ManagementService(Binding binding)
        {
            WcfUtilities.SetSecurityProtocol();
            this.binding = binding;
        }

        /// <summary>
        /// The period is given in seconds as a long, so one week is 7 × 86400 = 604800; the task
        /// type is a short code, and neither value is checked here before being sent.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateWorkerTaskHistoryRetention(string sessionId, short workerTaskType, long retentionPeriodInSeconds)
        {
            try
            {
                // The assertion lets the channel work go ahead whatever permissions the callers
                // further up the stack hold, and SecuritySafeCritical on the method is what lets
                // transparent callers reach it. It must be reverted on this same frame, which the
                // finally block does.
                new PermissionSet(PermissionState.Unrestricted).Assert();
                // Each call builds and disposes its own factory, so a failure in one call leaves
                // nothing broken for the next and no channel is shared between threads.
                using (SdkServiceChannelFactory<IManagementService> channelFactory = SdkServicesCommunicator.CreateSdkManagementServiceChannelFactory(this.binding))
                {
                    IManagementService channel = channelFactory.CreateChannel();
                    // A void call, so success is known only by the absence of an exception.
                    channel.UpdateWorkerTaskHistoryRetention(sessionId, workerTaskType, retentionPeriodInSeconds);
                }
            }
            finally
            {
                // Runs after the using block has disposed the factory, and also on any exception,
                // which then continues to the caller unchanged.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Returns one WorkerTaskStats object for the filter, whereas GetWorkerTasks returns a
        /// WorkerTaskDetailsCollection.
        /// </summary>
        [SecuritySafeCritical]
        public WorkerTaskStats GetWorkerTaskStats(string sessionId, WorkerTaskStatsFilter filter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IManagementService> channelFactory = SdkServicesCommunicator.CreateSdkManagementServiceChannelFactory(this.binding))
                {
                    IManagementService channel = channelFactory.CreateChannel();
                    return channel.GetWorkerTaskStats(sessionId, filter);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// The filter is sent as given with no defaults filled in here; a null filter is passed to
        /// the channel as null.
        /// </summary>
        [SecuritySafeCritical]
        public WorkerTaskDetailsCollection GetWorkerTasks(string sessionId, WorkerTasksFilter filter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IManagementService> channelFactory = SdkServicesCommunicator.CreateSdkManagementServiceChannelFactory(this.binding))
                {
                    IManagementService channel = channelFactory.CreateChannel();
                    return channel.GetWorkerTasks(sessionId, filter);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Returns summaries only; the full profile for an identity comes from the get method
        /// matching its kind, core worker, export or trans server.
        /// </summary>
        [SecuritySafeCritical]
        public ServiceProfileSummaryCollection GetServiceProfiles(string sessionId, ServiceProfileFilter filter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IManagementService> channelFactory = SdkServicesCommunicator.CreateSdkManagementServiceChannelFactory(this.binding))
                {
                    IManagementService channel = channelFactory.CreateChannel();
                    return channel.GetServiceProfiles(sessionId, filter);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Every profile kind uses the same ServiceProfileIdentity type, so nothing in this method
        /// ties the identity to the core worker kind; the caller picks the method that matches.
        /// </summary>
        [SecuritySafeCritical]
        public CoreWorkerServiceProfile GetCoreWorkerServiceProfile(string sessionId, ServiceProfileIdentity identity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IManagementService> channelFactory = SdkServicesCommunicator.CreateSdkManagementServiceChannelFactory(this.binding))
                {
                    IManagementService channel = channelFactory.CreateChannel();
                    return channel.GetCoreWorkerServiceProfile(sessionId, identity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Same pattern as GetCoreWorkerServiceProfile but returns an ExportServiceProfile.
        /// </summary>
        [SecuritySafeCritical]
        public ExportServiceProfile GetExportServiceProfile(string sessionId, ServiceProfileIdentity identity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IManagementService> channelFactory = SdkServicesCommunicator.CreateSdkManagementServiceChannelFactory(this.binding))
                {
                    IManagementService channel = channelFactory.CreateChannel();
                    return channel.GetExportServiceProfile(sessionId, identity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Returns an int with no unit conversion on this side; the setter below names its argument
        /// in seconds.
        /// </summary>
        [SecuritySafeCritical]
        public int GetServiceProfileRefreshInterval(string sessionId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IManagementService> channelFactory = SdkServicesCommunicator.CreateSdkManagementServiceChannelFactory(this.binding))
                {
                    IManagementService channel = channelFactory.CreateChannel();
                    return channel.GetServiceProfileRefreshInterval(sessionId);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// The interval is sent in seconds as an int, e.g. 15 minutes is 15 × 60 = 900; no bounds
        /// are enforced here, so zero or negative values reach the service unchanged.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateServiceProfileRefreshInterval(string sessionId, int serviceProfileRefreshInSeconds)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IManagementService> channelFactory = SdkServicesCommunicator.CreateSdkManagementServiceChannelFactory(this.binding))
                {
                    IManagementService channel = channelFactory.CreateChannel();
                    channel.UpdateServiceProfileRefreshInterval(sessionId, serviceProfileRefreshInSeconds);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// One delete method serves every profile kind, taking only the shared
        /// ServiceProfileIdentity.
        /// </summary>
        [SecuritySafeCritical]
        public void DeleteServiceProfile(string sessionId, ServiceProfileIdentity identity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IManagementService> channelFactory = SdkServicesCommunicator.CreateSdkManagementServiceChannelFactory(this.binding))
                {
                    IManagementService channel = channelFactory.CreateChannel();
                    channel.DeleteServiceProfile(sessionId, identity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the ServiceProfileIdentity the service reports for the new profile, the type
        /// GetCoreWorkerServiceProfile and DeleteServiceProfile accept.
        /// </summary>
        [SecuritySafeCritical]
        public ServiceProfileIdentity AddCoreWorkerServiceProfile(string sessionId, CoreWorkerServiceProfile profile)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IManagementService> channelFactory = SdkServicesCommunicator.CreateSdkManagementServiceChannelFactory(this.binding))
                {
                    IManagementService channel = channelFactory.CreateChannel();
                    return channel.AddCoreWorkerServiceProfile(sessionId, profile);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Sends the whole profile; no identity is passed separately and nothing is returned.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateCoreWorkerServiceProfile(string sessionId, CoreWorkerServiceProfile profile)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IManagementService> channelFactory = SdkServicesCommunicator.CreateSdkManagementServiceChannelFactory(this.binding))
                {
                    IManagementService channel = channelFactory.CreateChannel();
                    channel.UpdateCoreWorkerServiceProfile(sessionId, profile);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Trans server counterpart of AddCoreWorkerServiceProfile, returning the same identity
        /// type.
        /// </summary>
        [SecuritySafeCritical]
        public ServiceProfileIdentity AddTransServerServiceProfile(string sessionId, TransServerServiceProfile profile)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IManagementService> channelFactory = SdkServicesCommunicator.CreateSdkManagementServiceChannelFactory(this.binding))
                {
                    IManagementService channel = channelFactory.CreateChannel();
                    return channel.AddTransServerServiceProfile(sessionId, profile);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Export counterpart of the two add methods above.
        /// </summary>
        [SecuritySafeCritical]
        public ServiceProfileIdentity AddExportServiceProfile(string sessionId, ExportServiceProfile profile)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IManagementService> channelFactory = SdkServicesCommunicator.CreateSdkManagementServiceChannelFactory(this.binding))
                {
                    IManagementService channel = channelFactory.CreateChannel();
                    return channel.AddExportServiceProfile(sessionId, profile);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Fetches a trans server profile by the shared identity type.
        /// </summary>
        [SecuritySafeCritical]
        public TransServerServiceProfile GetTransServerServiceProfile(string sessionId, ServiceProfileIdentity identity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IManagementService> channelFactory = SdkServicesCommunicator.CreateSdkManagementServiceChannelFactory(this.binding))
                {
                    IManagementService channel = channelFactory.CreateChannel();
                    return channel.GetTransServerServiceProfile(sessionId, identity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Sends the whole trans server profile; void, so errors arrive only as exceptions.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateTransServerServiceProfile(string sessionId, TransServerServiceProfile profile)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IManagementService> channelFactory = SdkServicesCommunicator.CreateSdkManagementServiceChannelFactory(this.binding))
                {
                    IManagementService channel = channelFactory.CreateChannel();
                    channel.UpdateTransServerServiceProfile(sessionId, profile);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Export counterpart of the two update methods above.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateExportServiceProfile(string sessionId, ExportServiceProfile profile)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IManagementService> channelFactory = SdkServicesCommunicator.CreateSdkManagementServiceChannelFactory(this.binding))
                {
                    IManagementService channel = channelFactory.CreateChannel();
                    channel.UpdateExportServiceProfile(sessionId, profile);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }    

        /// <summary>
        /// Reads back the retention for one task type as a long, the same type
        /// UpdateWorkerTaskHistoryRetention sends as seconds.
        /// </summary>
        [SecuritySafeCritical]
        public long GetWorkerTaskHistoryRetention(string sessionId, short workerTaskType)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IManagementService> channelFactory = SdkServicesCommunicator.CreateSdkManagementServiceChannelFactory(this.binding))
                {
                    IManagementService channel = channelFactory.CreateChannel();
                    return channel.GetWorkerTaskHistoryRetention(sessionId, workerTaskType);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Saves a whole collection in one call, unlike the single-profile methods; the collection
        /// is passed on without any check for emptiness.
        /// </summary>
        [SecuritySafeCritical]
        public void SaveMachineServiceProfiles(string sessionId, MachineServiceProfileCollection profiles)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IManagementService> channelFactory = SdkServicesCommunicator.CreateSdkManagementServiceChannelFactory(this.binding))
                {
                    IManagementService channel = channelFactory.CreateChannel();
                    channel.SaveMachineServiceProfiles(sessionId, profiles);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Filtered read returning the same collection type SaveMachineServiceProfiles takes, so a
        /// result can be changed and passed back to that method.
        /// </summary>
        [SecuritySafeCritical]
        public MachineServiceProfileCollection GetMachineServiceProfiles(string sessionId, MachineServiceProfileFilter filter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IManagementService> channelFactory = SdkServicesCommunicator.CreateSdkManagementServiceChannelFactory(this.binding))
                {
                    IManagementService channel = channelFactory.CreateChannel();
                    return channel.GetMachineServiceProfiles(sessionId, filter);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Looks up by machine name string rather than by ServiceProfileIdentity; the name is
        /// passed unchanged, with no trimming or case change here.
        /// </summary>
        [SecuritySafeCritical]
        public MachineCoreWorkerServiceProfile GetMachineCoreWorkerServiceProfile(string sessionId, string machineName)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IManagementService> channelFactory = SdkServicesCommunicator.CreateSdkManagementServiceChannelFactory(this.binding))
                {
                    IManagementService channel = channelFactory.CreateChannel();
                    return channel.GetMachineCoreWorkerServiceProfile(sessionId, machineName);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Trans server counterpart of GetMachineCoreWorkerServiceProfile, also keyed by machine
        /// name.
        /// </summary>
        [SecuritySafeCritical]
        public MachineTransServerServiceProfile GetMachineTransServerServiceProfile(string sessionId, string machineName)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IManagementService> channelFactory = SdkServicesCommunicator.CreateSdkManagementServiceChannelFactory(this.binding))
                {
                    IManagementService channel = channelFactory.CreateChannel();
                    return channel.GetMachineTransServerServiceProfile(sessionId, machineName);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Export counterpart of the two machine lookups above; like every method here it opens and
        /// disposes its own factory.
        /// </summary>
        [SecuritySafeCritical]
        public MachineExportServiceProfile GetMachineExportServiceProfile(string sessionId, string machineName)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IManagementService> channelFactory = SdkServicesCommunicator.CreateSdkManagementServiceChannelFactory(this.binding))
                {
                    IManagementService channel = channelFactory.CreateChannel();
                    return channel.GetMachineExportServiceProfile(sessionId, machineName);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
    }
}
