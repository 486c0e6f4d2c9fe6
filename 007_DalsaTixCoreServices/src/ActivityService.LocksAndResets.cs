using System;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Core.Activities;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CustomException;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Users;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.CustomActivityType;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Localization;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Audit;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// Implementation of ActivityService. Service to execute all the Activity operations.
    /// </summary>
    public partial class ActivityService :DefaultServiceBehavior, IActivityService
    {
        #region public methods
        /// <summary>
        /// This method is stores the recognized data corresponding to the input variables of an 
        /// advanced capture activity into the Dalsatix.
        ///<para>Required Permission: 'Execute' for the 'Activity' (identified by 'activityId') in the 'Job' (identified by 'jobId').</para>
        /// </summary>
        /// <param name="sessionId">The unique identifier of the client session.</param>
        /// <param name="jobActivityIdentity">Contains NodeId, EmbeddedProcessCount and JobId to identify the activity and its associated job </param>
        /// <param name="outputVariables">Collection of output variables to be appended to the job's variables collection.</param>
        /// <param name="activityName">Activity name used to identify the resources</param>
        public void PendingActivityCompleteUsingActivityName(string sessionId, 
            JobActivityIdentity jobActivityIdentity,
            VariableCollection outputVariables,
            string activityName)
        {
            //<check id="31112"></check>
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);
            ArgumentValidator.ValidateNumberForNegative("EmbeddedProcessCount", jobActivityIdentity.EmbeddedProcessCount);
            ArgumentValidator.ValidateNumberForNegative("NodeId", jobActivityIdentity.NodeId);
            ArgumentValidator.ValidateForNotNull("outputVariables", outputVariables);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("activityName", activityName);
            try
            {
                //Validating session and getting the resource indentity.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.GeneralUsage);
                //Getting the job and checking whether it is not locked.
                new ActivityReader().GetInfoForLiveActivityUsingNodeName(jobActivityIdentity);
                JobActivityOutput jobBatchOutput = new JobActivityOutput();
                jobBatchOutput.OutputVariables = outputVariables;
                //Fulfilling the request with recognized data in a job.
                this.InternalPendingActivityComplete(sessionId, jobActivityIdentity, jobBatchOutput, resourceIdentity, DataFormat.Unknown);
            }
            catch (Exception ex)
            {
                //<check id="31102"></check>
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The GetActivityDetails method is used to get the details of an activity.
        ///<para>Required Permission: 'GeneralUsage' for the 'System' object type.</para>
        /// </summary>
        /// <param name="sessionId"> Session identifier from the login session.
        ///                         Throws a fault exception if:
        ///                          SessionId does not exist in SessionData
        ///                          Does not belong to an atomic transaction
        ///                          Have the System GeneralUsage permission</param>
        /// <param name="jobActivityIdentity"> Identity of the activity which contains EmbeddedProcessCount, NodeId and JobId</param>
        /// <param name="getActivityDescription">Boolean property to determine whether the activity description needs to be retrieved or not.</param>
        /// <returns>LiveActivity</returns>
        public LiveActivity GetActivityDetails(string sessionId, JobActivityIdentity jobActivityIdentity, bool getActivityDescription)
        {
            LiveActivity liveActivity = null;
            try
            {
                //validation
                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
                //<check id="31126"/>
                SessionData session = SessionValidator.Validate3(ref sessionId, AclType.None, PermissionType.GeneralUsage);

                //Getting the activity details that need to be localized.
                ActivityReader activityReader = new ActivityReader();
                ProcessReader processReader = new ProcessReader();
                ProcessActivity processActivity = new ProcessActivity();
                string activityXml = string.Empty;
                liveActivity = activityReader.GetActivityDetails(jobActivityIdentity, getActivityDescription);
                ProcessIdentity processIdentity = new ProcessIdentity();
                processIdentity.Id = liveActivity.ProcessId;
                processIdentity.Name = liveActivity.ProcessName;
                processIdentity.Version = liveActivity.Version;
                processActivity = processReader.GetActivityDetails(processIdentity, jobActivityIdentity.NodeId, out activityXml);
                liveActivity.SettingsXml = processActivity.SettingsXml;

                if (session != null && session.LogOnProtocol != LogOnProtocol.ClientProtocol && session.LogOnProtocol != LogOnProtocol.Device)
                {
                    //localize the activity details
                    LocalizationHelper.LocalizeLiveActivity(liveActivity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return liveActivity;
        }

        /// <summary>
        /// The GetCaptureActivitySettings method is used to get the capture activity settings.
        ///<para>Required Permission: 'GeneralUsage' for the 'System' object type.</para>
        /// </summary>
        /// <param name="sessionId"> Session identifier from the login session.
        ///                         Throws a fault exception if:
        ///                          SessionId does not exist in SessionData
        ///                          Does not belong to an atomic transaction
        ///                          Have the System GeneralUsage permission</param>
        /// <param name="activityIdentity">the identity of the activity</param>
        /// <returns>Activity settings containing the information about the activity.</returns>
        public ActivitySettings GetCaptureActivitySettings(string sessionId, ProcessActivityIdentity activityIdentity)
        {
            ActivitySettings activitySettings = null;
            try
            {
                //validation
                ArgumentValidator.ValidateForNotNull("activityIdentity", activityIdentity);
                //<check id="31126"/>
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.GeneralUsage);

                //Getting the activity details that need to be localized.
                ActivityReader activityReader = new ActivityReader();
                activitySettings = activityReader.GetCaptureActivitySettings(activityIdentity);

            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return activitySettings;
        }

        /// <summary>
        /// The LockActivities method is used to lock live activities (Manual activity).
        ///<para>Required Permission: 'GeneralUsage' for the 'System' object type.</para>
        /// </summary>
        /// <param name="sessionId"> Session identifier from the login session.
        ///                         Throws a fault exception if:
        ///                          SessionId does not exist in SessionData
        ///                          Does not belong to an atomic transaction
        ///                          Have the System GeneralUsage permission</param>
        /// <param name="activityFilter"> used to filter activities</param>
        /// <returns> returns LiveActivityCollection containing information about the activities locked</returns>
        public LockedActivityCollection LockActivities(string sessionId, LockActivitiesFilter activityFilter)
        {
            ResourceIdentity resource;
            LockedActivityCollection liveActivities = null;
            try
            {
                //validation
                ArgumentValidator.ValidateForNotNull("activityFilter", activityFilter);
                //<check id="31139"/>
                resource = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.GeneralUsage);
                //<check id="31112" />
                //<check id="31138"/>
                RetryHandler.ExecuteAction(delegate
                {
                    ActivityWriter agent = new ActivityWriter();
                    liveActivities = agent.LockActivities(resource, activityFilter);
                }, RetryType.Transport, ApplicationSettings.DatabaseRetryCount);

                SetPerformanceCounters(activityFilter, liveActivities);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return liveActivities;
        }

        /// <summary>
        /// The UnlockActivities method is used to unlock live activities (Manual activity).
        ///<para>Required Permission: 'GeneralUsage' for the 'System' object type.</para>
        /// </summary>
        /// <param name="sessionId"> Session identifier from the login session.
        ///                         Throws a fault exception if:
        ///                          SessionId does not exist in SessionData
        ///                          Does not belong to an atomic transaction
        ///                          Have the System GeneralUsage permission</param>
        /// <param name="activitiesToUnlock">Collection of JobActivityIdentity containing EmbeddedProcessCount, NodeId and JobId</param>
        public void UnlockActivities(string sessionId, JobActivityIdentityCollection activitiesToUnlock)
        {
            try
            {
                //validation
                ArgumentValidator.ValidateForNotNull("activitiesToUnlock", activitiesToUnlock);
                //<check id="31112"/>
                //<check id="31141"/>
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.GeneralUsage);

                foreach (JobActivityIdentity activityToUnlock in activitiesToUnlock)
                {
                    this.ChangeStatusFromTo(activityToUnlock, LiveActivityStatus.Paused, LiveActivityStatus.Pending);
                }


            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The HandleAutomaticActivityFailure method determines the automatic activity failure
        /// 1.LogError
        /// 2.retry counter and recover the activity or fail the activity
        ///<para>Required Permission: 'GeneralUsage' for the 'System' object type.</para>
        /// </summary>
        /// <param name="sessionID">Session identifier from the login session.
        ///                         Throws a fault exception if:
        ///                          SessionId does not exist in SessionData
        ///                          Does not belong to an atomic transaction
        ///                          Have the System GeneralUsage permission</param>
        /// <param name="automaticActivityErrorInfo">AutomaticActivityErrorInfo object to be processed</param>
        /// <param name="activityType">Activity type used to identify resolver and logging of task error</param>
        public void HandleAutomaticActivityFailure(string sessionID, AutomaticActivityErrorInfo automaticActivityErrorInfo, ActivityType activityType)
        {
            try
            {
                //<check id = "31112"/>
                //<check id = "31140"/>
                //<check id = "31143"/>
                SessionValidator.Validate(ref sessionID, false, AclType.None, PermissionType.GeneralUsage);

                //validation
                ArgumentValidator.ValidateForNotNull("automaticActivityErrorInfo", automaticActivityErrorInfo);
                ActivityExecutor activityExecutor = new ActivityExecutor();
                activityExecutor.ImplementHandleAutomaticActivityFailure(automaticActivityErrorInfo, activityType);
                
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

         /// <summary>
        /// The ResetTimedOutActivities method resets an existing activity based on criteria received to LiveActivity table.
        ///
        /// <para>Required Permission: 'GeneralUsage' for the 'System' object type.</para>
        /// </summary>
        /// <param name="sessionId">Session identifier from the login session.
        ///                         Throws a fault exception if:
        ///                          SessionId does not exist in SessionData
        ///                          Does not belong to an atomic transaction
        ///                          Have the System GeneralUsage permission</param>
        /// <param name="activityFilter">Filter for criteria of fetching timed out activities</param>
        /// <param name="activityTimeoutIntervalInMinutes">Activity times out if still has a status of 
        /// taken, or running after this number of minutes has passed since the activity was last taken</param>
        public void ResetTimedOutActivities(string sessionId, LockActivitiesFilter activityFilter, int activityTimeoutIntervalInMinutes)
        {
            LiveActivityCollection automaticActivitiesInTimeoutStateCollection = null;
            JobActivityIdentityCollection timedOutActivitiesIdentityCollection = new JobActivityIdentityCollection();

            try
            {
                //validation
                ArgumentValidator.ValidateForNotNull("activityFilter", activityFilter);
                //<check id="31144"/>
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.GeneralUsage);

                RetryHandler.ExecuteAction(delegate
                {
                    //Reset timed out activities
                    timedOutActivitiesIdentityCollection = new JobActivityIdentityCollection();
                    ActivityWriter activityWriter = new ActivityWriter();
                    automaticActivitiesInTimeoutStateCollection = activityWriter.ResetTimedOutActivities(activityFilter, activityTimeoutIntervalInMinutes);

                    //Create JobActivityIdentityCollection object out of the list of activities submitted to the server service
                    if (automaticActivitiesInTimeoutStateCollection != null && automaticActivitiesInTimeoutStateCollection.Count > 0)
                    {
                        foreach (LiveActivity automaticActivity in automaticActivitiesInTimeoutStateCollection)
                        {
                            if (automaticActivity.TimedOutActivity)
                            {
                                JobActivityIdentity activity = new JobActivityIdentity();
                                activity.NodeId = automaticActivity.Identity.NodeId;
                                activity.JobId = automaticActivity.Identity.JobId;
                                activity.SubNodeId = automaticActivity.SubNodeId;
                                activity.EmbeddedProcessCount = automaticActivity.Identity.EmbeddedProcessCount;
                                timedOutActivitiesIdentityCollection.Add(activity);
                            }
                        }

                        if (GlobalSettings.ShouldRecordActivityHistory())
                        {
                            LiveActivityCollection liveActivities = new LiveActivityCollection();
                            liveActivities.AddRange(automaticActivitiesInTimeoutStateCollection.FindAll(i => i.Automatic && !i.TimedOutActivity));
                            if (liveActivities.Count > 0)
                            {
                                TenantActivityHistoryProcessor processor = new TenantActivityHistoryProcessor();
                                processor.AddTenantActHistoryForActivities(liveActivities, ApplicationSettings.TenantCode, GlobalSettings.MachineName,
                                    ApplicationSettings.DeploymentName, ApplicationSettings.EnvironmentName);
                            }
                        }
                    }
                }, RetryType.Transport, ApplicationSettings.DatabaseRetryCount);

                using(CoreServiceChannelFactory<IJobService> jobServicesFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService jobService = jobServicesFactory.CreateChannel();
                    jobService.SuspendJobsForTimedOutActivities(sessionId, timedOutActivitiesIdentityCollection);
                }

                ServerService serverService = new ServerService();
                //<check id="31145"/>
                serverService.MachineHeartbeat(sessionId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The ResetAllTakenActivitiesForResourceToPending reset all the activity to pending  for a resource.
        ///<para>Required Permission: 'GeneralUsage' for the 'System' object type.</para>
        /// </summary>
        /// <param name="sessionId">Session identifier from the login session.
        ///                         Throws a fault exception if:
        ///                          SessionId does not exist in SessionData
        ///                          Does not belong to an atomic transaction
        ///                          Have the System GeneralUsage permission</param>
        /// <param name="resourceIdentity">Resource Identity</param>
        public JobActivityIdentityCollection ResetAllTakenActivitiesForResourceToPending(string sessionId, ResourceIdentity resourceIdentity)
        {
            JobActivityIdentityCollection jobActivityCollection = null;
            try
            {
                //<check id="31112"/>
                //validation
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                //<check id="31146"/>
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.GeneralUsage);
                
                jobActivityCollection = this.SysResetAllTakenActivitiesForResource(sessionId, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return jobActivityCollection;
        }

        /// <summary>
        /// This method reset all the taken activity for a resource. It doesn't check for session. 
        /// It  is called in internal methods after session has been checked for external methods
        /// </summary>
        /// <param name="sessionId">The unique identifier of the client session.</param>
        /// <param name="resourceIdentity">The resource identity of the logged in resource.</param>
        /// <returns>List of all the activities reset</returns>
        public JobActivityIdentityCollection SysResetAllTakenActivitiesForResource(string sessionId, ResourceIdentity resourceIdentity)
        {
            JobActivityIdentityCollection jobActivities = null;
            
            try
            {
                //validation
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                //<check id="31112"/>
                //<check id="31147"/>
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.GeneralUsage);
                // Get all the Taken activities for acquisition station
                ActivityReader reader = new ActivityReader();
                jobActivities = reader.GetAllActivitiesWithStatusForUser(resourceIdentity, LiveActivityStatus.Taken);
                
                // Unlock all the Taken Activities and update its status to "Pending".
                foreach (JobActivityIdentity activity in jobActivities)
                {
                    this.InternalCancelActivity(resourceIdentity, activity, null);
                    //write the activity rollback audit log.
                    AuditExecutor.AddActivityResetAuditLog(activity, resourceIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }


            return jobActivities;
        }

        /// <summary>
        /// This method returns all the activitiees based on groupby and aggregate field combination.
        /// </summary>
        /// <param name="sessionId">The unique identifier of the client session.</param>
        /// <param name="activitySummaryFilter">ActivitySummaryFilter object with filters set for querying live activities</param>
        /// <returns>return an instance of JobActivitiesSummaryCollection</returns>
        public JobActivitiesSummaryCollection GetActivitiesSummary(string sessionId, JobActivitySummaryFilter activitySummaryFilter)
        {
            JobActivitiesSummaryCollection returnValue = new JobActivitiesSummaryCollection();
            try
            {
                //validation
                ArgumentValidator.ValidateForNotNull("activitySummaryFilter", activitySummaryFilter);
                //<check id="31112" />
                //<check id="31148"/>
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.GeneralUsage);
                ActivityReader activityReader = new ActivityReader();
                returnValue = activityReader.GetActivitiesSummary(resource, activitySummaryFilter);
                
                CustomServiceGroupFilter filter = new CustomServiceGroupFilter();
                CustomServiceGroupCollection customServiceGroups = new CustomActivityTypeReader().GetCustomServiceGroups(filter, null);

                foreach (JobActivitiesSummary activity in returnValue)
                {
                    if(activitySummaryFilter.AggregateStandardField == (int)ActivityStandardField.CustomServiceTypeName || activitySummaryFilter.AggregateStandardField == (int)ActivityStandardField.DefaultCustomServiceName)
                    {
                        foreach (CustomServiceGroup customServiceGroup in customServiceGroups)
                        {
                            if (System.Convert.ToInt32(activity.GroupByHiddenValue, System.Globalization.CultureInfo.InvariantCulture) == customServiceGroup.DesignTimeType)
                            {
                                activity.GroupByValue = customServiceGroup.Identity.Name;
                                break;
                            }
                        }
                    }
                }

                //Excpetion activity name with no activity
                returnValue.RemoveAll(activity => activity.GroupByValue == null);
                
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return returnValue;
        }

        /// <summary>
        /// This method is used to reset all live activities with state Taken back to Pending.
        /// </summary>
        /// <param name="sessionId">The unique identifier of the client session.</param>
        /// <param name="resource">resource to be used to filter live activities</param>
        public void ResetTakenActivitiesForResource(string sessionId, ResourceIdentity resource)
        {
            try
            {
                //validation
                ArgumentValidator.ValidateForNotNull("resource", resource);
                //<check id="31146"/>
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.GeneralUsage);

                Session session = new Session();
                session.ResourceId = resource.Id;

                session.SessionId = sessionId;
                //<check id="31149"/>
                RetryHandler.ExecuteAction(delegate
                {
                    ActivityWriter agent = new ActivityWriter();
                    agent.ResetTakenActivitiesForResource(session);
                }, RetryType.Transport, ApplicationSettings.DatabaseRetryCount);

            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method is used to Update Pending And Savedctivity Status.
        /// </summary>
        /// <param name="sessionId">The unique identifier of the client session.</param>
        /// <param name="jobActivityIdentity">Job activity identity</param>
        /// <param name="resourceIdentity">The resource identity of the logged in resource.</param>
        public void UpdatePendingAndSavedActivityStatus(string sessionId,JobActivityIdentity jobActivityIdentity,ResourceIdentity resourceIdentity)
        {
            //<check id="31112"/>
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);
            ArgumentValidator.ValidateNumberForNegative("EmbeddedProcessCount", jobActivityIdentity.EmbeddedProcessCount);
            ArgumentValidator.ValidateNumberForNegative("NodeId", jobActivityIdentity.NodeId);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);

            try
            {
                //<check id="31146"/>
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.GeneralUsage);
                //<check id="31150"/>
                RetryHandler.ExecuteAction(delegate
                {
                    DalsaTix.Core.Jobs.JobWriter agent = new DalsaTix.Core.Jobs.JobWriter();
                    agent.UpdatePendingAndSavedActivityStatus(jobActivityIdentity,resourceIdentity);
                }, RetryType.Transport, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method is used to update or insert a row into LiveActivityResource table. 
        /// It is used as a part acquire task for manual activity
        /// </summary>
        /// <param name="sessionId">The unique identifier of the client session.</param>
        /// <param name="jobActivityIdentity">Job activity identity</param>
        /// <param name="resourceIdentityCollection">The collection of resources available for the activity.</param>
        public void AddActivityResources(string sessionId, JobActivityIdentity jobActivityIdentity, ResourceIdentityCollection resourceIdentityCollection)
        {
            try
            {
                //validation
                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
                ArgumentValidator.ValidateForNotNull("ResourceIdentityCollection", resourceIdentityCollection);
                //<check id="31112"/>
                //<check id="31151"/>
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.GeneralUsage);
                RetryHandler.ExecuteAction(delegate
                {
                    new ActivityWriter().AddLiveActivityResources(jobActivityIdentity, resourceIdentityCollection);

                }, RetryType.Transport, ApplicationSettings.DatabaseRetryCount);

            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method is used to delete rows from LiveActivityResource corresponding to a jobActivityIdentity 
        /// and the resources returned in the resourceIdentityCollection. It is used as a part acquire task for manual activity
        /// </summary>
        /// <param name="sessionId">The unique identifier of the client session.</param>
        /// <param name="jobActivityIdentity">Job activity identity</param>
        /// <param name="resourceIdentityCollection">The collection of resources to remove.</param>
        public void DeleteActivityResources(string sessionId, JobActivityIdentity jobActivityIdentity, ResourceIdentityCollection resourceIdentityCollection)
        {
            try
            {
                //validation
                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
                ArgumentValidator.ValidateForNotNull("ResourceIdentityCollection", resourceIdentityCollection);
                //<check id="31112"/>
                //<check id="31146"/>
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.GeneralUsage);
                RetryHandler.ExecuteAction(delegate
                {
                    new ActivityWriter().DeleteLiveActivityResources(jobActivityIdentity, resourceIdentityCollection);

                }, RetryType.Transport, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method is used to get usable resource defined for a given live activity based on the ury clause associated with the activity
        /// </summary> 
        /// <param name="sessionId">The unique identifier of the client session.</param>
        /// <param name="jobActivityIdentity">The activity identifier used to retrieve the associated ury</param>
        /// <returns>ResourceIdentityCollection</returns>
        public ResourceIdentityCollection GetActivityUsableResources(string sessionId, JobActivityIdentity jobActivityIdentity)
        {
            ResourceIdentityCollection returnValue = new ResourceIdentityCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
                //<check id="31112" />
                //<check id="31148"/>
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.GeneralUsage);
                ActivityReader reader = new ActivityReader();
                returnValue = reader.GetLiveUsableResources(jobActivityIdentity, true);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return returnValue;
        }
        #endregion public methods
    }
}
