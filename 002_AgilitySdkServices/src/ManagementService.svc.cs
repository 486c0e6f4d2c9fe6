/*
 * Exposes management operations over WCF and forwards each one to a core management service:
 * worker-task history retention and statistics, service profiles of the core worker, trans server
 * and export kinds, the profile refresh interval, and per-machine profiles. Most operations follow
 * the same path. They validate the SDK arguments, open a new channel factory from
 * CoreServicesCommunicator, create a channel, and convert the SDK model to its core counterpart
 * with ConvertToCoreModel. They then call the core operation of the same name and copy the reply
 * back with ConvertFromCoreModel. The class holds no fields of its own and each call builds and
 * disposes its own factory, so operations can be called in any order. Every method catches any
 * exception, including its own validation failures, and rethrows it through
 * ExceptionHandler.ProcessExceptionAsFault.
 */
using System;
using System.Globalization;
using System.ServiceModel;
using System.ServiceModel.Activation;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model.Common;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Management;

using ManagementServicesNamespace = DalsaTix.Core.Model.Interfaces.Services;
using ManagementModelsNamespace = DalsaTix.Core.Model.Management;

namespace Agility.Sdk.Services
{
	/// <summary>
	/// Allowed lets WCF host this service whether or not ASP.NET compatibility mode is turned on in
	/// the hosting configuration; it neither requires nor forbids that mode.
	/// </summary>
	[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class ManagementService : DefaultSdkServiceBehavior, IManagementService
	{
		#region Public methodss

		#region worker task methods

        /// <summary>
        /// Updates retention for the worker tasks history.
        /// </summary>
        /// <param name="sessionId">GUID</param>
        /// <param name="workerTaskType">Type of the worker task</param>
        /// <param name="retentionPeriodInSeconds">The retention period in seconds</param>
        public void UpdateWorkerTaskHistoryRetention(string sessionId, Int16 workerTaskType, Int64 retentionPeriodInSeconds)
        {
            // The whole body, including the type parse, sits inside the try. This way the user
            // exception raised for an unparsable type goes through ProcessExceptionAsFault just
            // like a core-service failure.
            try
            {
                WorkerTaskType workerTypeToBeUpdated;
                // The Int16 is formatted as invariant-culture decimal text and parsed as
                // WorkerTaskType, so 3 becomes "3" whatever the server culture is. If parsing
                // fails, the method throws before any channel factory is created, so the core
                // service is never called.
                if (!WorkerTaskType.TryParse(workerTaskType.ToString(CultureInfo.InvariantCulture), out workerTypeToBeUpdated))
                    throw ExceptionHandler.CreateUserException((ErrorCode.ErrorWorkerTaskUpdateHistoryRetentionInvalidWorkerTaskType), null);

                // The factory is created for this call alone and disposed when the using block
                // ends, so its channel is never shared with other requests or reused later.
                using (CoreServiceChannelFactory<ManagementServicesNamespace.IManagementService> managementServiceChannel = CoreServicesCommunicator.CreateCoreManagementServiceChannelFactory())
                {
                    ManagementServicesNamespace.IManagementService mSvc = managementServiceChannel.CreateChannel();
                    // The core service receives the parsed WorkerTaskType value rather than the
                    // raw Int16. The retention seconds are passed through with no range check in
                    // this method.
                    mSvc.UpdateWorkerTaskHistoryRetention(sessionId, workerTypeToBeUpdated, retentionPeriodInSeconds);
                }
            }
            catch (Exception ex)
            {
                // ProcessExceptionAsFault builds the exception that is thrown here. Callers
                // therefore receive whatever that handler produces instead of the original
                // exception, and the method never completes normally after a failure.
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

		/// <summary>
		/// Get worker task statistics based on a filter
		/// </summary>
		/// <param name="sessionId">GUID</param>
		/// <param name="filter">Filter</param>
        /// <returns>Worker task statistics</returns>
		public WorkerTaskStats GetWorkerTaskStats(string sessionId, WorkerTaskStatsFilter filter)
		{
            try
            {
                // The null check runs inside the try, so a null filter reaches the caller as a
                // processed fault rather than as the validator's own exception.
                ArgumentValidator.ValidateForNotNull("filter", filter);            

                // This SDK object is created before the channel so the core reply can be copied
                // into it. It is returned only after the core call and the conversion both finish
                // without throwing.
                WorkerTaskStats statistics = new WorkerTaskStats();
                using (CoreServiceChannelFactory<ManagementServicesNamespace.IManagementService> managementServiceChannel = CoreServicesCommunicator.CreateCoreManagementServiceChannelFactory())
                {
                    ManagementServicesNamespace.IManagementService mSvc = managementServiceChannel.CreateChannel();
                    ManagementModelsNamespace.WorkerTaskStatsFilter coreFilter = new ManagementModelsNamespace.WorkerTaskStatsFilter();
                    coreFilter = filter.ConvertToCoreModel();

                    // The session id is forwarded unchanged; this method makes no session checks
                    // of its own.
                    ManagementModelsNamespace.WorkerTaskStats coreStatistics = mSvc.GetWorkerTaskStats(sessionId, coreFilter);

                    // ConvertFromCoreModel fills the existing SDK object in place from the core
                    // statistics instead of returning a new object.
                    statistics.ConvertFromCoreModel(coreStatistics);
                    // Returning from inside the using block still disposes the factory before
                    // control reaches the caller.
                    return statistics;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
		}

		/// <summary>
		/// Get worker tasks based on a filter
		/// </summary>
		/// <param name="sessionId">GUID</param>
		/// <param name="filter">Filter</param>
        /// <returns>Worker tasks</returns>
		public WorkerTaskDetailsCollection GetWorkerTasks(string sessionId, WorkerTasksFilter filter)
		{
            // Validation and core-service exceptions leave this method through
            // ExceptionHandler.ProcessExceptionAsFault, like every other
            // operation in this class.
            try
            {
                // Like the statistics call, a null filter is rejected before any factory is
                // created.
                ArgumentValidator.ValidateForNotNull("filter", filter);

                WorkerTaskDetailsCollection workerTasks = new WorkerTaskDetailsCollection();
                using (CoreServiceChannelFactory<ManagementServicesNamespace.IManagementService> managementServiceChannel = CoreServicesCommunicator.CreateCoreManagementServiceChannelFactory())
                {
                    // Each call gets its own channel from its own factory; nothing here is cached
                    // between requests.
                    ManagementServicesNamespace.IManagementService mSvc = managementServiceChannel.CreateChannel();
                    ManagementModelsNamespace.WorkerTasksFilter coreFilter = new ManagementModelsNamespace.WorkerTasksFilter();
                    coreFilter = filter.ConvertToCoreModel();

                    // This follows the same forward-and-convert path as GetWorkerTaskStats, using
                    // the tasks filter and the task details collection types.
                    ManagementModelsNamespace.WorkerTaskDetailsCollection coreTasks = mSvc.GetWorkerTasks(sessionId, coreFilter);

                    // ConvertFromCoreModel copies the core collection's contents into the SDK
                    // collection created above, and that collection is what the caller receives.
                    workerTasks.ConvertFromCoreModel(coreTasks);
                    return workerTasks;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
		}

		#endregion worker task methods

        #region service profile methods

        /// <summary>
        /// Add a core worker service profile
        /// </summary>
        /// <param name="sessionId">GUID</param>
        /// <param name="profile">Core worker service profile</param>
        /// <returns>Service profile identity</returns>
        public ServiceProfileIdentity AddCoreWorkerServiceProfile(string sessionId, CoreWorkerServiceProfile profile)
        {
            // Declared before the try so it stays in scope for the return after the catch. It is
            // returned only once the core call and the copy-back have succeeded, because any
            // failure is rethrown.
            ServiceProfileIdentity identity = new ServiceProfileIdentity();
            try
            {
                // The profile is checked for null before conversion, because ConvertToCoreModel is
                // called on it directly.
                ArgumentValidator.ValidateForNotNull("profile", profile);                

                using (CoreServiceChannelFactory<ManagementServicesNamespace.IManagementService> managementServiceChannel = CoreServicesCommunicator.CreateCoreManagementServiceChannelFactory())
                {
                    ManagementServicesNamespace.IManagementService mSvc = managementServiceChannel.CreateChannel();
                    // The SDK profile is converted to the core model before the call. The core
                    // service then returns the identity of the profile it stored.
                    ManagementModelsNamespace.CoreWorkerServiceProfile coreProfile = profile.ConvertToCoreModel();
                    ManagementModelsNamespace.ServiceProfileIdentity coreIdentity = mSvc.AddCoreWorkerServiceProfile(sessionId, coreProfile);

                    // The identity returned by the core service is copied into the SDK identity,
                    // which becomes the method's result.
                    identity.ConvertFromCoreModel(coreIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return identity;
        }

        /// <summary>
        ///  Update core worker service profile
        /// </summary>
        /// <param name="sessionId">GUID</param>
        /// <param name="profile">Core worker service profile</param>
        public void UpdateCoreWorkerServiceProfile(string sessionId, CoreWorkerServiceProfile profile)
        {
            // Update follows the add path but returns nothing, so a success is signalled only by
            // the absence of a fault.
            try
            {
                ArgumentValidator.ValidateForNotNull("profile", profile);                

                using (CoreServiceChannelFactory<ManagementServicesNamespace.IManagementService> managementServiceChannel = CoreServicesCommunicator.CreateCoreManagementServiceChannelFactory())
                {
                    ManagementServicesNamespace.IManagementService mSvc = managementServiceChannel.CreateChannel();
                    ManagementModelsNamespace.CoreWorkerServiceProfile coreProfile = profile.ConvertToCoreModel();
                    // The whole converted profile is sent, so the core side receives every field
                    // the SDK profile carries, not just the changed ones.
                    mSvc.UpdateCoreWorkerServiceProfile(sessionId, coreProfile);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
        
		/// <summary>
		/// Get the service profiles
		/// </summary>
		/// <param name="sessionId">GUID</param>
		/// <param name="filter">Filter</param>
        /// <returns>List of service profiles</returns>
		public ServiceProfileSummaryCollection GetServiceProfiles(string sessionId, ServiceProfileFilter filter)
		{
            // Starts empty, so the caller gets an empty collection rather than null when the core
            // service returns null.
            ServiceProfileSummaryCollection serviceProfiles = new ServiceProfileSummaryCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("filter", filter);

                ServiceType convertedServiceType;
                // The filter's ServiceType is formatted with the invariant culture and parsed as
                // the core ServiceType. A value that does not parse is reported as
                // ErrorCode.ErrorServiceProfileNotFound, and no core call is made.
                if (!ServiceType.TryParse(filter.ServiceType.ToString(CultureInfo.InvariantCulture), out convertedServiceType))
                    throw (ExceptionHandler.CreateUserException((ErrorCode.ErrorServiceProfileNotFound), null));

                using (CoreServiceChannelFactory<ManagementServicesNamespace.IManagementService> managementServiceChannel = CoreServicesCommunicator.CreateCoreManagementServiceChannelFactory())
                {
                    ManagementServicesNamespace.IManagementService mSvc = managementServiceChannel.CreateChannel();
                    // The rest of the filter goes through the normal conversion; only ServiceType
                    // is handled separately.
                    ManagementModelsNamespace.ServiceProfileFilter coreFilter = filter.ConvertToCoreModel();
                    // The parsed value replaces whatever ServiceType the conversion produced, so
                    // the core filter always carries the value validated above.
                    coreFilter.ServiceType = convertedServiceType;
                    var coreSummaryProfiles = mSvc.GetServiceProfiles(sessionId, coreFilter);

                    if (coreSummaryProfiles != null)
                    {
                        // Each core summary is copied by hand into a new SDK summary rather than
                        // through a conversion method. Only Identity.Id, Identity.Name and
                        // ServiceType are carried over, in the order the core service returned
                        // them.
                        foreach (ManagementModelsNamespace.ServiceProfileSummary profileSummary in coreSummaryProfiles)
                        {
                            // Qualified as Model.Management to select the SDK summary type,
                            // because the core namespace has a type with the same name.
                            Model.Management.ServiceProfileSummary activityProfiles = new Model.Management.ServiceProfileSummary();
                            // Identity is read from each core summary with no null check. A core
                            // summary without an identity would throw here, and the whole call
                            // would end in a fault.
                            activityProfiles.Identity = new ServiceProfileIdentity
                            {
                                Id = profileSummary.Identity.Id,
                                Name = profileSummary.Identity.Name
                            };
                            activityProfiles.ServiceType = profileSummary.ServiceType;
                            serviceProfiles.Add(activityProfiles);                            
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return serviceProfiles;
		}

        /// <summary>
        /// Get the core worker service profile
        /// </summary>
        /// <param name="sessionId">GUID</param>
        /// <param name="identity">Service profile identity</param>
        /// <returns>Core worker service profile</returns>
        public CoreWorkerServiceProfile GetCoreWorkerServiceProfile(string sessionId, ServiceProfileIdentity identity)
        {
            // Starts as a default profile. If the core service returns null, this blank instance
            // is returned instead, so callers cannot detect a missing profile by testing for null.
            CoreWorkerServiceProfile profile = new CoreWorkerServiceProfile();
            try
            {
                // The identity is required because it is converted and used as the lookup key.
                ArgumentValidator.ValidateForNotNull("identity", identity);                

                using (CoreServiceChannelFactory<ManagementServicesNamespace.IManagementService> managementServiceChannel = CoreServicesCommunicator.CreateCoreManagementServiceChannelFactory())
                {
                    ManagementServicesNamespace.IManagementService mSvc = managementServiceChannel.CreateChannel();
                    // The SDK identity is converted into the core identity that the core lookup
                    // expects.
                    ManagementModelsNamespace.ServiceProfileIdentity coreIdentity = identity.ConvertToCoreModel();
                    ManagementModelsNamespace.CoreWorkerServiceProfile coreProfile = mSvc.GetCoreWorkerServiceProfile(sessionId, coreIdentity);

                    if (coreProfile != null)
                    {
                        profile.ConvertFromCoreModel(coreProfile);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return profile;
        }

        /// <summary>
        /// Get the export service profile
        /// </summary>
        /// <param name="sessionId">GUID</param>
        /// <param name="identity">Service profile identity</param>
        /// <returns>Export service profile</returns>
        public ExportServiceProfile GetExportServiceProfile(string sessionId, ServiceProfileIdentity identity)
        {
            // As with the core worker getter, a null reply leaves this default export profile
            // untouched, and it is returned as it is.
            ExportServiceProfile profile = new ExportServiceProfile();
            try
            {
                ArgumentValidator.ValidateForNotNull("identity", identity);                

                using (CoreServiceChannelFactory<ManagementServicesNamespace.IManagementService> managementServiceChannel = CoreServicesCommunicator.CreateCoreManagementServiceChannelFactory())
                {
                    ManagementServicesNamespace.IManagementService mSvc = managementServiceChannel.CreateChannel();
                    // The lookup key is converted the same way as in the other identity-based
                    // calls.
                    ManagementModelsNamespace.ServiceProfileIdentity coreIdentity = identity.ConvertToCoreModel();
                    ManagementModelsNamespace.ExportServiceProfile coreProfile = mSvc.GetExportServiceProfile(sessionId, coreIdentity);

                    if (coreProfile != null)
                    {
                        profile.ConvertFromCoreModel(coreProfile);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return profile;
        }

		/// <summary>
		/// Gets the refresh interval that modifies the behavior of the background thread
		/// running on el server to asynchronously refresh the service profiles stored in memory.
		/// </summary>
		/// <param name="sessionId">GUID</param>
        /// <returns>Refresh interval in seconds</returns>
		public int GetServiceProfileRefreshInterval(string sessionId)
		{
            // The zero starting value is always replaced before a normal return, because any
            // failure in the call is rethrown as a fault instead of falling through.
            int serviceProfileRefreshInterval = 0;
            try
            {
                // No arguments are validated here; the session id goes straight to the core
                // service.
                using (CoreServiceChannelFactory<ManagementServicesNamespace.IManagementService> managementServiceChannel = CoreServicesCommunicator.CreateCoreManagementServiceChannelFactory())
                {
                    ManagementServicesNamespace.IManagementService mSvc = managementServiceChannel.CreateChannel();

                    // The core service supplies the value in seconds, and it is returned
                    // unchanged.
                    serviceProfileRefreshInterval = mSvc.GetServiceProfileRefreshInterval(sessionId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return serviceProfileRefreshInterval;
		}

		/// <summary>
        /// Updates the refresh interval that modifies the behavior of the background thread
		/// running on el server to asynchronously refresh the service profiles stored in memory.
		/// </summary>
		/// <param name="sessionId">GUID</param>
		/// <param name="serviceProfileRefreshInSeconds">Service profile refresh interval</param>
		public void UpdateServiceProfileRefreshInterval(string sessionId, int serviceProfileRefreshInSeconds)
		{
            try
            {
                // The interval is checked with ValidateNumberForNegative before any channel is
                // opened. A rejected value therefore never reaches the core service and reaches
                // the caller as a processed fault.
                ArgumentValidator.ValidateNumberForNegative("serviceProfileRefreshInSeconds", serviceProfileRefreshInSeconds);

                using (CoreServiceChannelFactory<ManagementServicesNamespace.IManagementService> managementServiceChannel = CoreServicesCommunicator.CreateCoreManagementServiceChannelFactory())
                {
                    ManagementServicesNamespace.IManagementService mSvc = managementServiceChannel.CreateChannel();

                    // The seconds value is forwarded as given, with no conversion.
                    mSvc.UpdateServiceProfileRefreshInterval(sessionId, serviceProfileRefreshInSeconds);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
		}

		/// <summary>
		/// Deletes the service profile with the specified details.
		/// </summary>
		/// <param name="sessionId">GUID</param>
		/// <param name="identity">Service profile identity</param>
		public void DeleteServiceProfile(string sessionId, ServiceProfileIdentity identity)
		{
            try
            {
                // The identity is required because it is converted and used to select the profile
                // to delete.
                ArgumentValidator.ValidateForNotNull("identity", identity);

                using (CoreServiceChannelFactory<ManagementServicesNamespace.IManagementService> managementServiceChannel = CoreServicesCommunicator.CreateCoreManagementServiceChannelFactory())
                {
                    ManagementServicesNamespace.IManagementService mSvc = managementServiceChannel.CreateChannel();
                    ManagementModelsNamespace.ServiceProfileIdentity coreIdentity = identity.ConvertToCoreModel();

                    // Deletion is by identity only and returns nothing; the core service decides
                    // which profile matches, and success shows only as the absence of a fault.
                    mSvc.DeleteServiceProfile(sessionId, coreIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
		}

        /// <summary>
        /// Adds a trans server profile using the same convert, call and copy-back path as the core
        /// worker add, and returns the identity the core service assigns.
        /// </summary>
        public ServiceProfileIdentity AddTransServerServiceProfile(string sessionId, TransServerServiceProfile profile)
        {
            ServiceProfileIdentity identity = new ServiceProfileIdentity();
            try
            {
                ArgumentValidator.ValidateForNotNull("profile", profile);

                using (CoreServiceChannelFactory<ManagementServicesNamespace.IManagementService> managementServiceChannel = CoreServicesCommunicator.CreateCoreManagementServiceChannelFactory())
                {
                    ManagementServicesNamespace.IManagementService mSvc = managementServiceChannel.CreateChannel();
                    // The trans server profile has its own core type, so it is converted with its
                    // own ConvertToCoreModel.
                    ManagementModelsNamespace.TransServerServiceProfile coreProfile = profile.ConvertToCoreModel();
                    ManagementModelsNamespace.ServiceProfileIdentity coreIdentity = mSvc.AddTransServerServiceProfile(sessionId, coreProfile);

                    identity.ConvertFromCoreModel(coreIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return identity;
        }

        /// <summary>
        /// Export counterpart of the add methods above: the profile is converted, sent to
        /// AddExportServiceProfile, and the returned identity is copied into the SDK identity.
        /// </summary>
        public ServiceProfileIdentity AddExportServiceProfile(string sessionId, ExportServiceProfile profile)
        {
            ServiceProfileIdentity identity = new ServiceProfileIdentity();
            try
            {
                ArgumentValidator.ValidateForNotNull("profile", profile);

                using (CoreServiceChannelFactory<ManagementServicesNamespace.IManagementService> managementServiceChannel = CoreServicesCommunicator.CreateCoreManagementServiceChannelFactory())
                {
                    ManagementServicesNamespace.IManagementService mSvc = managementServiceChannel.CreateChannel();
                    ManagementModelsNamespace.ExportServiceProfile coreProfile = profile.ConvertToCoreModel();
                    // The core service decides the identity values. This method only copies them
                    // back to the caller.
                    ManagementModelsNamespace.ServiceProfileIdentity coreIdentity = mSvc.AddExportServiceProfile(sessionId, coreProfile);

                    identity.ConvertFromCoreModel(coreIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return identity;
        }

        /// <summary>
        /// Looks up a trans server profile by identity and copies the core reply into the default
        /// SDK profile created before the try.
        /// </summary>
        public TransServerServiceProfile GetTransServerServiceProfile(string sessionId, ServiceProfileIdentity identity)
        {
            TransServerServiceProfile profile = new TransServerServiceProfile();
            try
            {
                ArgumentValidator.ValidateForNotNull("identity", identity);

                using (CoreServiceChannelFactory<ManagementServicesNamespace.IManagementService> managementServiceChannel = CoreServicesCommunicator.CreateCoreManagementServiceChannelFactory())
                {
                    ManagementServicesNamespace.IManagementService mSvc = managementServiceChannel.CreateChannel();
                    // The identity is converted to its core form before the lookup, as in the
                    // other identity-based getters.
                    ManagementModelsNamespace.ServiceProfileIdentity coreIdentity = identity.ConvertToCoreModel();
                    ManagementModelsNamespace.TransServerServiceProfile coreProfile = mSvc.GetTransServerServiceProfile(sessionId, coreIdentity);

                    profile.ConvertFromCoreModel(coreProfile);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return profile;
        }   

        /// <summary>
        /// Sends the converted trans server profile to the core update operation. Nothing is
        /// returned, so any failure reaches the caller only as a fault.
        /// </summary>
        public void UpdateTransServerServiceProfile(string sessionId, TransServerServiceProfile profile)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("profile", profile);

                using (CoreServiceChannelFactory<ManagementServicesNamespace.IManagementService> managementServiceChannel = CoreServicesCommunicator.CreateCoreManagementServiceChannelFactory())
                {
                    ManagementServicesNamespace.IManagementService mSvc = managementServiceChannel.CreateChannel();
                    ManagementModelsNamespace.TransServerServiceProfile coreProfile = profile.ConvertToCoreModel();
                    mSvc.UpdateTransServerServiceProfile(sessionId, coreProfile);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }   

        /// <summary>
        /// Export version of the update: the profile is checked for null, converted, and passed to
        /// UpdateExportServiceProfile without any reply.
        /// </summary>
        public void UpdateExportServiceProfile(string sessionId, ExportServiceProfile profile)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("profile", profile);

                using (CoreServiceChannelFactory<ManagementServicesNamespace.IManagementService> managementServiceChannel = CoreServicesCommunicator.CreateCoreManagementServiceChannelFactory())
                {
                    ManagementServicesNamespace.IManagementService mSvc = managementServiceChannel.CreateChannel();
                    ManagementModelsNamespace.ExportServiceProfile coreProfile = profile.ConvertToCoreModel();
                    mSvc.UpdateExportServiceProfile(sessionId, coreProfile);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }  

        #endregion service profile methods

        #region system methods

        /// <summary>
        /// Get worker task history retention.
        /// </summary>
        /// <param name="sessionId">GUID</param>
        /// <param name="workerTaskType">Type of the worker task</param>
        ///<returns>Retention period in seconds</returns>
        public long GetWorkerTaskHistoryRetention(string sessionId, Int16 workerTaskType)
        {
            // Parses the type the same way as UpdateWorkerTaskHistoryRetention and reuses its
            // error code, so an unparsable type fails with the same user error for both reading
            // and updating.
            try
            {
                WorkerTaskType workerTypeToBeGet;
                if (!WorkerTaskType.TryParse(workerTaskType.ToString(CultureInfo.InvariantCulture), out workerTypeToBeGet))
                    throw ExceptionHandler.CreateUserException((ErrorCode.ErrorWorkerTaskUpdateHistoryRetentionInvalidWorkerTaskType), null);

                using (CoreServiceChannelFactory<ManagementServicesNamespace.IManagementService> managementServiceChannel = CoreServicesCommunicator.CreateCoreManagementServiceChannelFactory())
                {
                    ManagementServicesNamespace.IManagementService mSvc = managementServiceChannel.CreateChannel();
                    // The core retention value, in seconds, is returned directly from inside the
                    // using block, because a plain long needs no conversion step.
                    return mSvc.GetWorkerTaskHistoryRetention(sessionId, workerTypeToBeGet);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Save machine service profiles
        /// </summary>
        /// <param name="sessionId">GUID</param>
        /// <param name="profiles">List of service profile information</param>
        public void SaveMachineServiceProfiles(string sessionId, MachineServiceProfileCollection profiles)
		{
            try
            {
                // Only the collection itself is checked for null; its items are left to the
                // conversion and to the core service.
                ArgumentValidator.ValidateForNotNull("profiles", profiles);

                using (CoreServiceChannelFactory<ManagementServicesNamespace.IManagementService> managementServiceChannel = CoreServicesCommunicator.CreateCoreManagementServiceChannelFactory())
                {
                    ManagementServicesNamespace.IManagementService mSvc = managementServiceChannel.CreateChannel();
                    ManagementModelsNamespace.MachineServiceProfileCollection coreProfiles = new ManagementModelsNamespace.MachineServiceProfileCollection();
                    // Unlike the other conversions here, ConvertCollectionToCoreModel fills the
                    // empty core collection passed to it rather than returning one, so that
                    // collection must be created first.
                    profiles.ConvertCollectionToCoreModel(coreProfiles);

                    // The whole converted set is sent in one core call.
                    mSvc.SaveMachineServiceProfiles(sessionId, coreProfiles);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
		}

		/// <summary>
		/// Get machine service profiles given a filter
		/// </summary>
		/// <param name="sessionId">GUID</param>
		/// <param name="filter">Filter</param>
        /// <returns>List of machine service profiles</returns>
        public MachineServiceProfileCollection GetMachineServiceProfiles(string sessionId, MachineServiceProfileFilter filter)
		{
            // Starts empty so that a null core reply produces an empty collection rather than
            // null.
            MachineServiceProfileCollection machineServiceProfiles = new MachineServiceProfileCollection();
            try
            {
                using (CoreServiceChannelFactory<ManagementServicesNamespace.IManagementService> managementServiceChannel = CoreServicesCommunicator.CreateCoreManagementServiceChannelFactory())
                {
                    ManagementServicesNamespace.IManagementService mSvc = managementServiceChannel.CreateChannel();
                    // The filter is optional here. A null filter is passed to the core service as
                    // null instead of being rejected, and a non-null filter is converted first.
                    ManagementModelsNamespace.MachineServiceProfileFilter coreFilter = filter != null ? filter.ConvertToCoreModel() : null;
                    ManagementModelsNamespace.MachineServiceProfileCollection coreMachineProfiles = mSvc.GetMachineServiceProfiles(sessionId, coreFilter);

                    if (coreMachineProfiles != null)
                    {
                        machineServiceProfiles.ConvertFromCoreModel(coreMachineProfiles);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return machineServiceProfiles;
		}

        /// <summary>
        /// Get machine core worker profile.
        /// </summary>
        /// <param name="sessionId">GUID</param>
        /// <param name="machineName">Name of the machine</param>
        /// <returns>Machine service profile of type Core</returns>
        public MachineCoreWorkerServiceProfile GetMachineCoreWorkerServiceProfile(string sessionId, String machineName)
        {
            MachineCoreWorkerServiceProfile machine = new MachineCoreWorkerServiceProfile();
            try
            {
                // The machine name is required because it is the only lookup key; it is passed to
                // the core service as a plain string without conversion.
                ArgumentValidator.ValidateForNotNull("machineName", machineName);

                using (CoreServiceChannelFactory<ManagementServicesNamespace.IManagementService> managementServiceChannel = CoreServicesCommunicator.CreateCoreManagementServiceChannelFactory())
                {
                    ManagementServicesNamespace.IManagementService mSvc = managementServiceChannel.CreateChannel();
                    ManagementModelsNamespace.MachineCoreWorkerServiceProfile coreMachine = mSvc.GetMachineCoreWorkerServiceProfile(sessionId, machineName);

                    // If the core service returns null for this machine, the default instance
                    // created above is returned unchanged.
                    if (coreMachine != null)
                    {
                        machine.ConvertFromCoreModel(coreMachine);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return machine;
        }

        /// <summary>
        /// Get machine trans server profile.
        /// </summary>
        /// <param name="sessionId">GUID</param>
        /// <param name="machineName">Name of the machine</param>
        /// <returns>Machine service profile of type TransServer</returns>
        public MachineTransServerServiceProfile GetMachineTransServerServiceProfile(string sessionId, String machineName)
        {
            MachineTransServerServiceProfile machine = new MachineTransServerServiceProfile();
            try
            {
                // Same null check on the machine name as the core worker variant; only the name
                // string passed to the validator differs.
                ArgumentValidator.ValidateForNotNull("MachineName", machineName);

                using (CoreServiceChannelFactory<ManagementServicesNamespace.IManagementService> managementServiceChannel = CoreServicesCommunicator.CreateCoreManagementServiceChannelFactory())
                {
                    ManagementServicesNamespace.IManagementService mSvc = managementServiceChannel.CreateChannel();
                    // Same lookup by machine name as the core worker variant, but for the trans
                    // server profile type.
                    ManagementModelsNamespace.MachineTransServerServiceProfile coreMachine = mSvc.GetMachineTransServerServiceProfile(sessionId, machineName);

                    if (coreMachine != null)
                    {
                        machine.ConvertFromCoreModel(coreMachine);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return machine;
        }

        /// <summary>
        /// Get machine export service profile.
        /// </summary>
        /// <param name="sessionId">GUID</param>
        /// <param name="machineName">Name of the machine</param>
        /// <returns>Machine service profile of type Export</returns>
        public MachineExportServiceProfile GetMachineExportServiceProfile(string sessionId, String machineName)
        {
            // Starts as a default export profile, so a missing machine profile still produces an
            // object and not null.
            MachineExportServiceProfile machine = new MachineExportServiceProfile();
            try
            {
                ArgumentValidator.ValidateForNotNull("MachineName", machineName);

                using (CoreServiceChannelFactory<ManagementServicesNamespace.IManagementService> managementServiceChannel = CoreServicesCommunicator.CreateCoreManagementServiceChannelFactory())
                {
                    ManagementServicesNamespace.IManagementService mSvc = managementServiceChannel.CreateChannel();
                    ManagementModelsNamespace.MachineExportServiceProfile export = mSvc.GetMachineExportServiceProfile(sessionId, machineName);

                    // A null export reply leaves the default instance unchanged, and that instance
                    // is returned.
                    if (export != null)
                    {
                        machine.ConvertFromCoreModel(export);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return machine;
        }                      

        #endregion system methods

        #endregion Public methodss
    }
}
