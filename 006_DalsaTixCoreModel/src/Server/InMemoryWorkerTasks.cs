#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Resources ;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.ThreadPools;

#endregion

namespace DalsaTix.Core.Model.Server
{
	/// <summary>
	/// Represents the in memory worker tasks.
	/// 
	/// Could be used to store worker tasks that are to created manually
	/// or are system created and represent scenario where the client 
	/// must be running and so are not stored in the database.
	/// 
	/// The worker tasks are periodically compared to the database as well
	/// and should the system have been taken by another worker task then 
	/// the worker task is adjusted accordingly - All code taken from TWorker.cs 
	/// </summary>
	/// <remarks>Basic Version</remarks>
    [CollectionDataContract()]
    [DataContract()]
	public static class InMemoryWorkerTasks
	{

		#region Variables

		/// <summary>
		/// Shared by every caller of this static class. The loops in this file go through it inside
		/// lock(mutex).
		/// </summary>
		private static BaseCollection<WorkerTask> workerTaskCollection = new BaseCollection<WorkerTask>();

        // make this thread safe
        private static object mutex = new object();

        /// <summary>
        /// Starts true so the first call to GetOutstandingWorkerTasks in integration server mode
        /// runs the version check. Once it is false, the check branch is skipped and only the
        /// mismatch branch runs.
        /// </summary>
        private static bool IsIntegrationServerVersionCompatible = true; 
        /// <summary>
        /// Makes the version mismatch exception throw only once per process. After that, each call
        /// only logs and returns an empty collection.
        /// </summary>
        private static bool IsUpgradeErrorRaised = false;
        /// <summary>
        /// Set when the type is initialised, so the first version check happens no earlier than one
        /// minute after that.
        /// </summary>
        private static DateTime upgradeLastPoll = DateTime.Now;

		#endregion

		#region Public Methods


		/// <summary>
        /// initializes the in memory tasks.
		/// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "This is needed")]
        public static void Initialize()
		{
            // this will ensure the filter is filled from app settings which has already been validated by the time the constructor below is called
            WorkerTaskFilter filter = CreateInMemoryTaskFilter();

            // delegate retrieval of worker tasks to each core server instance
            if( ApplicationSettings.IsMultitenantDeployment )
            {
                // don't retrieve any older worker task types from other tenants - for session based security
                if( !ApplicationSettings.IgnoreWorkerTasks ) // needed for record/play utility
                {
                    using ( CoreServiceChannelFactory<ITenantService> factory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory() )
                    {
                        ITenantService tenantService = factory.CreateChannel();

                        // the filter must not include an older task type or this will make calls against the new core services and throw due to the session id being default and thus empty
                        workerTaskCollection.AddRange( tenantService.GetInMemoryWorkerTasks( filter ) );
                    }
                }
            }
            else if( ApplicationSettings.IntegrationServerMode )
            {
                // Integration server or sub server site mode
                if ( ApplicationSettings.IsIntegrationServerTargetMultitenanted )
                {
                    // Integration server or sub server mode
                    // Get all the IS ongoing in memory worker task 
                    using ( CoreServiceChannelFactory<ITenantService> factory =
                        CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory() )
                    {
                        ITenantService tenantService = factory.CreateChannel();

                        workerTaskCollection.AddRange( tenantService.GetIntegrationServerWorkerTasks( filter ) );
                    }
                }
                else
                {
                    // Get all the IS ongoing in memory worker task
                    using ( CoreServiceChannelFactory<IServerService> factory =
                        CoreServicesCommunicator.CreateCoreServerServiceChannelFactory() )
                    {
                        IServerService tenantService = factory.CreateChannel();

                        workerTaskCollection.AddRange( tenantService.GetIntegrationServerWorkerTasks( filter ) );
                    }
                }
            }
            else
            {
                using( CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory() )
                {
                    IServerService tenantService = factory.CreateChannel();

                    workerTaskCollection.AddRange( tenantService.GetInMemoryWorkerTasks( filter ));
                }
            }

            // set correct duedate so that workertask get executed at the correct time, and log it.
            foreach( WorkerTask workerTask in workerTaskCollection)
            {
                workerTask.UpdateDueDateForOperatingTime();
                Logger.LogMessage("InMemoryWorkerTasks::Initialize : Worker task id: " + workerTask.Identity.Id + ", Worker task type: "
                    + workerTask.TaskType.ToString() + ", Due date time: " + workerTask.DueDateTime.ToString(CultureInfo.InvariantCulture) + " ", LogCategory.DebugWithNoDbLogging
                    );
            }

        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "we need this as method")]
         [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "This is needed")]
        public static WorkerTaskCollection GetOutstandingWorkerTasks()
		{
			// This local shadows the static field of the same name. The static set is reached
			// through the class name below.
			WorkerTaskCollection workerTaskCollection = new WorkerTaskCollection();
            // The version check applies only in integration server mode outside cloud OCR mode,
            // and only while the last known result is compatible.
            if ( !ApplicationSettings.IsInCloudOCRMode && ApplicationSettings.IntegrationServerMode && IsIntegrationServerVersionCompatible)
            {
                // Upgrade Validation check for Core - IS and OPMT product version when product version is outdated.
                Logger.LogMessage("GetOutstandingWorkerTasks : check started for IsIntegrationServerVersionCompatible", LogCategory.DebugWithNoDbLogging);
                TimeSpan pollingIntervalFromNow = new TimeSpan(0, 1, 0); // 1 min interval
                // Polls core services at most once a minute. For example, with a last poll at
                // 10:00:00, calls before 10:01:00 skip the check and go on to hand out due tasks.
                if (DateTime.Now >= (upgradeLastPoll + pollingIntervalFromNow))
                {
                    Logger.LogMessage("GetOutstandingWorkerTasks : Before calling IsProductVersionCompatible API", LogCategory.DebugWithNoDbLogging);
                    try
                    {
                        using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                        {
                            // The poll time is stamped before the call. A call that throws
                            // therefore still waits a full minute before the next attempt.
                            upgradeLastPoll = DateTime.Now;
                            // The result is kept across calls. A false result stops further
                            // polling and sends every later call into the mismatch branch below.
                            IsIntegrationServerVersionCompatible = factory.CreateChannel().IsProductVersionCompatible(CoreWorkerData.SystemSessionId, GetAssemblyVersion(), 0);
                            Logger.LogMessage("GetOutstandingWorkerTasks : after calling IsProductVersionCompatible API", LogCategory.DebugWithNoDbLogging);
                        }
                    }
                    catch(System.Exception)
                    {
                        // On any failure, the compatibility flag stays as it was and no tasks are
                        // handed out during this call.
                        Logger.LogMessage("GetOutstandingWorkerTasks : catching the exception for odd case where IS is upgraded before OPMT/Azure and returning the tasks ", LogCategory.DebugWithNoDbLogging);
                        return workerTaskCollection;
                    }
                    
                }
            }
            // IF NOT IsIntegrationServerVersionCompatible then raise event viewer error only once.
            // Below If Block: Nested if, is necessary for error event only once. 
            if (!ApplicationSettings.IsInCloudOCRMode && ApplicationSettings.IntegrationServerMode && !IsIntegrationServerVersionCompatible)
            {
                // The exception is raised only on the first call after a mismatch is found. The
                // flag is set before the throw so later calls do not throw again.
                if(!IsUpgradeErrorRaised)
                {
                    Logger.LogMessage("GetOutstandingWorkerTasks : if not IsIntegrationServerVersionCompatible then raise event viewer error only once ", LogCategory.DebugWithNoDbLogging);
                    IsUpgradeErrorRaised = true;
                    string productName = Enums.GetEnumDescription(ProductType.IntegrationServer);
                    throw new System.Exception(ErrorStrings.GetErrorString(ErrorCode.VersionMissmatch, productName));
                }
                // this code will run  every poll interval
                Logger.LogMessage("GetOutstandingWorkerTasks : AutoUpgrade exe which is available at the CoreWorkerService folder should be executed manually to upgrade integration server. ",
                    LogCategory.DebugWithNoDbLogging
                    );
                // Every call while the versions are mismatched returns here, so no in-memory task
                // is ever taken in that state.
                return workerTaskCollection; // return blank collection for takenworker details
            }

            // this lock statement keeps the in-memory components from forgetting tasks when adding new ones
            lock (mutex)
            {
                // now inefficient but will do will not be many tasks in collection
                foreach( WorkerTask task in InMemoryWorkerTasks.workerTaskCollection )
                {
                    // A task is handed out only when it is not already Taken and its due time has
                    // passed. Marking it Taken keeps later calls from returning it again until
                    // UpdateWorkerTask or ResetTimedOutWorkerTasks makes it Active again.
                    if( task.Status != WorkerTaskStatus.Taken && (task.DueDateTime <= DateTime.Now) )
                    {
                        task.Status = WorkerTaskStatus.Taken;
                        // ResetTimedOutWorkerTasks measures the taken timeout from this stamp.
                        task.TakenDateTime = DateTime.Now;
                        workerTaskCollection.Add( task );

                        // logging purpose added : adding due date, current time and worker task info for more log details
                        Logger.LogMessage("InMemoryWorkerTasks :: GetOutstandingWorkerTasks : Worker task id: " + task.Identity.Id + ", Worker task type: "
                            + task.TaskType.ToString() + ", Due date time: " + task.DueDateTime.ToString(CultureInfo.InvariantCulture) + " " , LogCategory.DebugWithNoDbLogging
                            );
                    }
                }
            }

			return workerTaskCollection;
		}


        /// <summary>
        /// Updates a worker task - specifically it sets the due date time of system tasks.
        /// </summary>
        /// <param name="workerTask">The worker task being updated.</param>
        /// <param name="waitTime">The time to increase the worker task</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "This is needed")]
        public static void UpdateWorkerTask( WorkerTask workerTask, TimeSpan waitTime )
        {
            // The Identity of workerTask is read below, so a null task is rejected before the lock
            // is taken.
            if( workerTask == null )
            {
                throw new ArgumentNullException( "workerTask" );
            }

            // this lock statement keeps the in-memory components from forgetting tasks when adding new ones
            lock( mutex )
            {
                // now inefficient but will do will not be many tasks in collection
                foreach( WorkerTask task in InMemoryWorkerTasks.workerTaskCollection )
                {
                    // Ids are matched ordinally and without regard to case. The loop stops at the
                    // first match, so a duplicate id only ever matches its first entry.
                    if( string.Compare( workerTask.Identity.Id, task.Identity.Id, StringComparison.OrdinalIgnoreCase ) == 0 )
                    {
                        // These writes go to the matching element of the collection.
                        task.Status = WorkerTaskStatus.Active;
                        task.TakenDateTime = null;
                        // Truncates toward zero. For example, 90.7 s gives 90 s, and any wait
                        // under one second gives 0, which makes the task due immediately.
                        int iAdditionalWaitTimeSeconds = (int) waitTime.TotalSeconds;

                        if( iAdditionalWaitTimeSeconds == 0 )
                        {
                            task.DueDateTime = DateTime.Now;
                        }
                        else
                        {
                            // worker Task wait times need to remain relative to Core Services time to support multiple local servers with differing clock settings
                            task.DueDateTime = workerTask.DueDateTime + new TimeSpan( 0, 0, 0, iAdditionalWaitTimeSeconds );
                        }
                        // ensure due dates are correct in light of operating day settings
                        task.UpdateDueDateForOperatingTime();

                        // logging purpose added : added due date and current time for more log details
                        Logger.LogMessage("InMemoryWorkerTasks::UpdateWorkerTask : Worker task id: " + task.Identity.Id + ", Worker task type: "
                            + task.TaskType.ToString() + ", Due date time: " + task.DueDateTime.ToString(CultureInfo.InvariantCulture) + " ", LogCategory.DebugWithNoDbLogging
                            );
                        break;
                    }
                }
            }
        }


		/// <summary>
		/// Resets the timed out in memory worker tasks so that they can be invoked again.
		/// Note that we not able to use _workerTaskCollection.GetTimedOutWorkerTasks as 
		/// we need to take the worker tasks from memory and reset them individually 
		/// </summary>
		public static void ResetTimedOutWorkerTasks()
		{
            // this lock statement keeps the in-memory components from forgetting tasks when adding new ones
            lock (mutex)
            {
                // now inefficient but will do will not be many tasks in collection
                foreach (WorkerTask task in InMemoryWorkerTasks.workerTaskCollection)
                {
                    // TakenDateTime is nullable. If it is null, the sum is null and the comparison
                    // is false, so such a task is never reset here. For example, a task taken at
                    // 10:00 with a 600 s timeout becomes Active again from 10:10.
                    if (task.Status == WorkerTaskStatus.Taken && (task.TakenDateTime + new TimeSpan(0, 0, 0, task.TakenTimeoutPeriodInSeconds) <= DateTime.Now))
                    {
                        task.Status = WorkerTaskStatus.Active;
                        // Cleared so the task looks never taken the next time
                        // GetOutstandingWorkerTasks runs.
                        task.TakenDateTime = null;
                    }
                }
            }
		}

        /// <summary>
        /// Gets  product build version.
        /// </summary>
        /// <returns>AssemblyVersion</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Its for logging")]
        public static string GetAssemblyVersion()
        {
            return FileAccessor.GetAssemblyVersion();
        }

		/// <summary>
		/// Refresh the local system tasks with those from the tenants database - can't be sure that session token will not be blown away after core services worker inits so 
		/// added this to the singleton side in additon to the worker - because we don't know how big the tenant table could get - can't be picky with 
		/// the work around as most tenants will only have at top 2 core services servers i.e at least two in a high availabilty setup
		/// </summary>
		/// <param name="lastRefreshTime">The last refresh time.</param>
		/// <returns>The current time. Returns the last refresh time if the refresh interval hasn't expired yet</returns>
        public static DateTime? RefreshForMultiTenancy( DateTime? lastRefreshTime )
        {
            // Returned unchanged when the deployment is not multitenant or the refresh interval
            // has not yet passed.
            DateTime? returnLastRefreshTime = lastRefreshTime;

            if( ApplicationSettings.IsMultitenantDeployment )
            {
                // Built from seconds only. The TimeSpan constructor normalises values of 60 or
                // more, so 90 gives one minute thirty seconds.
                TimeSpan refreshTimeSpan = new TimeSpan( 0, 0, ApplicationSettings.RefreshMultitenantInMemorySystemTasksIntervalInSecondsInSeconds );
                DateTime currentTime = DateTime.Now;

                // A null lastRefreshTime makes the sum null and the comparison false, so no
                // refresh happens and null is returned.
                if( lastRefreshTime + refreshTimeSpan <= currentTime )
                {
                    // we now don't remove needed task from cloud, because we use the FLAG (StartAt=UntilExpired,Repeat=0) to ensure the task have been executed successfully at least once
                    // Handle Error worker task remove scenario - intentional dup only one worker task server in multitenanted deployments
                    WorkerTaskFilter filter = CreateInMemoryTaskFilter();
                    // A fresh snapshot from the tenant service on every refresh. It is compared
                    // with the local set rather than copied over it.
                    BaseCollection<WorkerTask> tenantsWorkerTaskCollection = new BaseCollection<WorkerTask>(); ;
                    if( !ApplicationSettings.IgnoreWorkerTasks ) // needed for record/play utility
                    {
                        using( CoreServiceChannelFactory<ITenantService> factory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory() )
                        {
                            ITenantService tenantService = factory.CreateChannel();
                            tenantsWorkerTaskCollection.AddRange( tenantService.GetInMemoryWorkerTasks( filter ) );
                        }
                        // When the local set is empty, the whole snapshot is added, including the
                        // status and due dates the service returned.
                        lock (mutex)
                        {
                        if (!workerTaskCollection.Any())
                        {
                            workerTaskCollection.AddRange(tenantsWorkerTaskCollection);
                        }
                        else
                        {
                            // this lock statement keeps the in-memory components from forgetting tasks when adding new ones
                            lock (mutex)
                            {
                                // Removes local tasks that are no longer in the tenant snapshot.
                                // ToList materialises the matches first so the collection is not
                                // changed while it is being enumerated. Ids here are compared with
                                // ==, which is case-sensitive.
                                foreach (WorkerTask task in workerTaskCollection.Where(task => !tenantsWorkerTaskCollection.Any((t) => t.Identity.Id == task.Identity.Id)).ToList())
                                {
                                    workerTaskCollection.Remove(task);
                                }
                                // Adds only ids that are not already held. Tasks that exist both
                                // locally and remotely keep their local status, taken time and due
                                // date.
                                var tasksToAdd = tenantsWorkerTaskCollection.Where(task => !workerTaskCollection.Any(t => t.Identity.Id == task.Identity.Id)).ToList();
                                workerTaskCollection.AddRange(tasksToAdd);
                            }
                        }
                        }
                        // Handle Error worker task add scenario - intentional dup only one worker task server in multitenanted deployments
                    }
                    // Advanced even when IgnoreWorkerTasks skips the fetch, so the next attempt
                    // waits a full interval.
                    returnLastRefreshTime = currentTime;
                }
            }

            return returnLastRefreshTime;
        }

		#endregion

		#region Private Methods

        /// <summary>
        /// Create a worker task filter used for in memory singleton retreival.
        /// Decision to ignore tenant source as this is used for singleton retrieval.
        /// </summary>
        /// <returns>WorkerTaskFilter</returns>
        private static WorkerTaskFilter CreateInMemoryTaskFilter()
        {
            WorkerTaskFilter filter = new WorkerTaskFilter();

            // The modes are checked in order, so cloud OCR mode wins over integration server mode,
            // and either one wins over the exclusion list below.
            if( ApplicationSettings.IsInCloudOCRMode )
            {
                filter.TaskType.Add( WorkerTaskType.CloudOCRSystemTask );
            }
            else if( ApplicationSettings.IntegrationServerMode )
            {
                // In integration server mode, tasks are limited to the tenant taken from the core
                // services location and to these two task types.
                filter.TenantCode = GlobalSettings.GetTenantCodeFromCoreServicesLocation();
                filter.TaskType.Add( WorkerTaskType.PerformAutoActivitiesSystemTask );
                filter.TaskType.Add( WorkerTaskType.IngestSystemTask );
            }
            // Nothing say this is a in memory task type
            else
            {
                // The default mode uses an exclusion list, so every type not listed here is loaded
                // into memory.
                filter.ExcludeType.Add( WorkerTaskType.TransformationServerExecutionSystemTask );

                // The ingestsystem task should not be excluded if the core server is single tenant {Now server can be single tenant or multi tenant}
                // Because the msmq queue times out any task that is not run on a single tenanted core server
                filter.ExcludeType.Add( WorkerTaskType.OnlineLearningSystemTask );
                filter.ExcludeType.Add( WorkerTaskType.ReportingSystemTask );

                // Multitenant deployments also exclude the ingest task. Single-tenant servers keep
                // it.
                if( ApplicationSettings.IsMultitenantDeployment )
                {
                    // We should not delete DP worker tasks as well as IS tasks
                    filter.ExcludeType.Add( WorkerTaskType.IngestSystemTask );
                }                
            }

            return filter;
        }

		#endregion

	}
}
