using Agility.Common.Validation;
using DalsaTix.Core.Activities;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Localization;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.CustomException;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Users;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    using WorkQueue = DalsaTix.Core.Model.Activities.WorkQueue;
    /// <summary>
    /// Provides operations that can be performed against activities.
    /// <para>Activities are tasks which are created as inputs for a process and as outputs from a successfully completed activity.
    /// </para>
    /// </summary>
    public partial class ActivityService : DefaultServiceBehavior, IActivityService
    {
        #region CreateAdhocActivity

        /// <summary>
        /// Creates the specified ad-hoc activity.
        /// </summary>
        /// <param name="adhocActivity">Details of the ad-hoc activity to be created.</param>
        /// <param name="sessionId">The session id</param>
        /// <exception cref="System.ServiceModel.FaultException">Creating ad-hoc activity failed due to the reason specified within this structure.</exception>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public void CreateAdhocActivity(string sessionId, ActivityOfType adhocActivity)
        {
            ArgumentValidator.ValidateForNotNull("adhocActivity", adhocActivity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", adhocActivity.JobIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Name", adhocActivity.NodeName);
            ArgumentValidator.ValidateNumberForNegative("Priority", adhocActivity.Priority);
            ArgumentValidator.ValidateForNotNull("usableResources", adhocActivity.UsableResources);

            // Node name of an ad hoc activity should not exceed the character limit of 40 characters
            try
            {
                if (adhocActivity.NodeName.Length > 40)
                    throw ExceptionHandler.CreateUserException(ErrorCode.AdhocActivityLengthReached, null);

                adhocActivity.LiveActivityType = LiveActivityType.AdhocActivity;

                //Only users are allowed to use this method; also validate permissions.
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Default);

                RetryHandler.ExecuteAction(
                    () =>
                    {
                        ActivityWriter activityWriter = new ActivityWriter();
                        activityWriter.CreateActivityOfType(adhocActivity);
                    },
                    RetryType.Database,
                    ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }
        /// <summary>
        /// Creates the specified alert with activity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="alertActivity">The alert activity.</param>
        /// <exception cref="System.ServiceModel.FaultException">Creating ad-hoc activity failed due to the reason specified within this structure.</exception>
        public void CreateAlertActivity(string sessionId, ActivityOfType alertActivity)
        {
            ArgumentValidator.ValidateForNotNull("adhocActivity", alertActivity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", alertActivity.JobIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("Name", alertActivity.NodeName);
            ArgumentValidator.ValidateForNotNull("usableResources", alertActivity.UsableResources);

            try
            {
                if (alertActivity.NodeName.Length > 40)
                    throw ExceptionHandler.CreateUserException(ErrorCode.AdhocActivityLengthReached, null);

                if (alertActivity.UsableResources.Count == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ResourceNotFoundOrNotActive, null);
                }

                alertActivity.LiveActivityType = LiveActivityType.AlertActivity;

                //Only users are allowed to use this method; also validate permissions.
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Default);

                RetryHandler.ExecuteAction(
                    () =>
                    {
                        ActivityWriter activityWriter = new ActivityWriter();
                        activityWriter.CreateActivityOfType(alertActivity);
                    },
                    RetryType.Database,
                    ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }
        #endregion

        #region PendingActivityComplete

        /// <summary>
        /// Completes an activity (updates the activity's output, destinations).
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="jobActivityIdentity">Specifies the activity to be completed.</param>
        /// <param name="jobActivityOutput">The output information of the activity including its destinations.</param>
        /// <param name="dataFormat">The format used to pass case data specified in the jobActivityOutput parameter.</param>
        /// <exception cref="System.ServiceModel.FaultException">Completion failed due to the reason specified within this structure.</exception>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "Need method to allow build to succeed")]
        public void PendingActivityComplete(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput, DataFormat dataFormat)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);
            ArgumentValidator.ValidateNumberForNegative("EmbeddedProcessCount", jobActivityIdentity.EmbeddedProcessCount);
            ArgumentValidator.ValidateNumberForNegative("NodeId", jobActivityIdentity.NodeId);

            try
            {
                ResourceIdentity completedByDACResource = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Default);
                if (jobActivityOutput != null && jobActivityOutput.DigitalAssistantActivitySettings.CompletedByDigitalAssistant)
                {
                    completedByDACResource = jobActivityOutput.DigitalAssistantActivitySettings.OnBehalfOfResource;
                }

                InternalPendingActivityComplete(sessionId, jobActivityIdentity, jobActivityOutput, completedByDACResource, dataFormat);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        #endregion

        #region TakePendingActivity

        /// <summary>
        /// Transitions the live activity from Alerted/Available to Accepted state.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="jobActivityIdentity">Specifies the activity for which this method is invoked.</param>
        /// <param name="dataFormat">Specifies the data format for the case data that is to be returned by the server.</param>
        /// <returns>
        /// A JobActivity object.
        /// </returns>
        /// <exception cref="System.ServiceModel.FaultException">Pending activities could not be taken due to the reason specified within this structure.</exception>
        public JobActivity TakePendingActivity(string sessionId, JobActivityIdentity jobActivityIdentity, DataFormat dataFormat)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);
            ArgumentValidator.ValidateNumberForNegative("EmbeddedProcessCount", jobActivityIdentity.EmbeddedProcessCount);
            ArgumentValidator.ValidateNumberForNegative("NodeId", jobActivityIdentity.NodeId);

            JobActivity jobActivity = null;
            SessionData sessionData = null;

            try
            {
                sessionData = SessionValidator.Validate3(ref sessionId, AclType.None, PermissionType.Default);

                RetryHandler.ExecuteAction(
                    () =>
                    {
                        ActivityWriter activityWriter = new ActivityWriter();
                        jobActivity = activityWriter.InternalTakePendingActivity(sessionData.ResourceIdentity, jobActivityIdentity, dataFormat);
                    },
                    RetryType.Database,
                    ApplicationSettings.DatabaseRetryCount);

                if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.Agent && sessionData.LogOnProtocol != LogOnProtocol.Service)
                {
                    LocalizationHelper.LocalizeJobActivity(jobActivity); //Field I of BR2595
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return jobActivity;
        }
        #endregion

        #region TakeNextActivity

        /// <summary>
        /// Takes the next available activity for the session user.
        /// </summary>
        /// <param name="filter">The criteria used to identify the next activity to take.</param>
        /// <param name="sessionId">Session id.</param>
        /// <returns>
        /// The NextActivity containing the activity to be ready to run or None to indicate no activities available.
        /// </returns>
        /// <exception cref="System.ServiceModel.FaultException">Taking next activity failed due to the reason specified within this structure.</exception>
        public NextActivity TakeNextActivity(string sessionId, TakeNextActivityFilter filter)
        {
            NextActivity nextActivity = null;
            ResourceIdentity logonUser = null;

            try
            {
                //Only users are allowed to use this method, also validate permissions.
                logonUser = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Default);
                if (filter != null && filter.UseWorkAllocationRules)
                {
                    nextActivity = InternalTakeNextActivity2(logonUser, filter);
                }
                else
                {
                    nextActivity = InternalTakeNextActivity(logonUser, filter);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return nextActivity;
        }

        #endregion

        #region TakeAnyActivity
        /// <summary>
        /// Takes any activity within the organization that the user is allowed to take. This is based on the resource for the logged on user, the qualifications, permissions, and other criteria.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <returns>
        /// A JobActivity instance that contains the activity.
        /// </returns>
        /// <exception cref="System.ServiceModel.FaultException">Taking any activity failed due to the reason specified within this structure.</exception>
        public JobActivity TakeAnyActivity(string sessionId)
        {
            JobActivity jobActivity = null;

            try
            {
                //Only users are allowed to use this method, also validate permissions.
                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.None, PermissionType.Default);

                jobActivity = InternalTakeAnyActivity(sessionData);

            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return jobActivity;
        }
        #endregion

        #region TakeActivityUsingProcess
        /// <summary>
        /// Takes a pending activity from the specified embedded process of the specified job process, via the logged on user's queues.
        /// </summary>
        /// <param name="jobActivityIdentity">Contains the primary keys (or unique identifier) for correctly identifying the activity that is to be taken and the process definition type.</param>
        /// <param name="sessionId">Session id.</param>
        /// <returns>
        /// A JobActivity instance that contains the activity.
        /// </returns>
        /// <exception cref="System.ServiceModel.FaultException">Activity could not be taken due to the reason specified within this structure.</exception>
        public JobActivity TakeActivityUsingProcess(string sessionId, JobActivityIdentity jobActivityIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", jobActivityIdentity.ProcessId);

            JobActivity jobActivity = null;

            bool isActivityTaken = false;
            ResourceIdentity logonUser = null;

            try
            {
                //Only users are allowed to use this method, also validate permissions.
                logonUser = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Default);

                #region Find the appropriate liveActivityId
                // Get the embedded process count of the activity using its node id.
                ActivityReader activityReader = new ActivityReader();
                jobActivityIdentity.EmbeddedProcessCount = activityReader.GetEPCountForActivityUsingNodeId(jobActivityIdentity);

                #endregion

                RetryHandler.ExecuteAction(
                    () =>
                    {
                        ActivityWriter activityWriter = new ActivityWriter();
                        jobActivity = activityWriter.InternalTakePendingActivity(logonUser, jobActivityIdentity, DataFormat.None);
                    },
                    RetryType.Database,
                    ApplicationSettings.DatabaseRetryCount);

                isActivityTaken = true;
            }
            catch (UserException ue)
            {
                if (ue.ErrorCode != ErrorCode.LiveActivityAlreadyTaken)
                {
                    // Cancel the activity because we were unable to write the return state to the activity row
                    if (isActivityTaken)
                    {
                        InternalCancelActivity(logonUser, jobActivityIdentity, null);
                    }
                    throw ExceptionHandler.ProcessExceptionAsFault(ue, true);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return jobActivity;
        }
        #endregion

        #region TakeActivityUsingActivityName
        /// <summary>
        /// Takes a pending activity from a specified job, via the session user's queues.
        /// </summary>
        /// <param name="jobActivityIdentity">Job activity identity.</param>
        /// <param name="sessionId">Session id.</param>
        /// <returns>
        /// An instance of JobActivity initialized with activity's name and job id.
        /// </returns>
        /// <exception cref="System.ServiceModel.FaultException">Taking activity failed due to the reason specified within this structure.</exception>
        public JobActivity TakeActivityUsingActivityName(string sessionId, JobActivityIdentity jobActivityIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("NodeName", jobActivityIdentity.NodeName);

            JobActivity jobActivity = null;

            bool isActivityTaken = false;
            ResourceIdentity logonUser = null;

            try
            {
                //Only users are allowed to use this method, also validate permissions.
                logonUser = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Default);

                #region Find the appropriate liveActivityId
                // Get information about the activity using its node name.
                ActivityReader activityReader = new ActivityReader();
                activityReader.GetInfoForLiveActivityUsingNodeName(jobActivityIdentity);

                #endregion

                RetryHandler.ExecuteAction(
                    () =>
                    {
                        ActivityWriter activityWriter = new ActivityWriter();
                        jobActivity = activityWriter.InternalTakePendingActivity(logonUser, jobActivityIdentity, DataFormat.None);
                    },
                    RetryType.Database,
                    ApplicationSettings.DatabaseRetryCount);

                isActivityTaken = true;
            }
            catch (UserException ue)
            {
                if (ue.ErrorCode != ErrorCode.LiveActivityAlreadyTaken)
                {
                    // Cancel the activity because we were unable to write the return state to the activity row
                    if (isActivityTaken)
                    {
                        InternalCancelActivity(logonUser, jobActivityIdentity, null);
                    }
                    throw ExceptionHandler.ProcessExceptionAsFault(ue, true);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return jobActivity;
        }
        #endregion

        #region TakeActivityUsingActivityNameAndProcess
        /// <summary>
        /// Takes a pending activity of a specified process in a specified job, via the session user's queues.
        /// </summary>
        /// <param name="jobActivityIdentity">Job activity identity.</param>
        /// <param name="sessionId">Session id.</param>
        /// <returns>
        /// An instance of JobActivity initialized with activity's name and job id.
        /// </returns>
        /// <exception cref="System.ServiceModel.FaultException">Taking activity failed due to the reason specified within this structure.</exception>
        public JobActivity TakeActivityUsingActivityNameAndProcess(string sessionId, JobActivityIdentity jobActivityIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", jobActivityIdentity.ProcessId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("NodeName", jobActivityIdentity.NodeName);

            JobActivity jobActivity = null;

            bool isActivityTaken = false;
            ResourceIdentity logonUser = null;

            try
            {
                //Only users are allowed to use this method, also validate permissions.
                logonUser = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Default);

                #region Find the appropriate liveActivityId
                // Get information about the activity using its node name and process.
                ActivityReader activityReader = new ActivityReader();
                activityReader.GetInfoForLiveActivityUsingNodeNameAndProcess(jobActivityIdentity);
                #endregion

                RetryHandler.ExecuteAction(
                    () =>
                    {
                        ActivityWriter activityWriter = new ActivityWriter();
                        jobActivity = activityWriter.InternalTakePendingActivity(logonUser, jobActivityIdentity, DataFormat.None);
                    },
                    RetryType.Database,
                    ApplicationSettings.DatabaseRetryCount);

                isActivityTaken = true;
            }
            catch (UserException ue)
            {
                if (ue.ErrorCode != ErrorCode.LiveActivityAlreadyTaken)
                {
                    // Cancel the activity because we were unable to write the return state to the activity row
                    if (isActivityTaken)
                    {
                        InternalCancelActivity(logonUser, jobActivityIdentity, null);
                    }
                    throw ExceptionHandler.ProcessExceptionAsFault(ue, true);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return jobActivity;
        }
        #endregion

        #region TakeActivityFromJob
        /// <summary>
        /// Takes a pending activity of a specified job which resource is allowed to take.
        /// </summary>
        /// <param name="jobIdentity">The job which  activity is to be taken.</param>
        /// <param name="sessionId">Session id.</param>
        /// <returns>
        /// An instance of JobActivity initialized with activity's name and job id.
        /// </returns>
        /// <exception cref="System.ServiceModel.FaultException">Taking activity failed due to the reason specified within this structure.</exception>
        public JobActivity TakeActivityFromJob(string sessionId, JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

            JobActivity jobActivity = null;

            try
            {
                //Only users are allowed to use this method, also validate permissions.
                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.None, PermissionType.Default);
                jobActivity = InternalTakeActivityFromJob(sessionId, jobIdentity, sessionData);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return jobActivity;
        }
        #endregion

        #region GetActivitiesInJobWithStatus
        /// <summary>
        /// Gets the activities based on the jobId and the liveActivityStatus and returns
        /// an array collection of the live Activities.
        /// </summary>
        /// <param name="jobIdentity">Job id.</param>
        /// <param name="liveActivityStatus">Live activity status.</param>
        /// <param name="sessionId">Session id.</param>
        /// <returns>
        /// A collection of the live activities.
        /// </returns>
        /// <exception cref="System.ServiceModel.FaultException">Activity could not be read due to the reason specified within this structure.</exception>
        public LiveActivityCollection GetActivitiesInJobWithStatus(string sessionId, JobIdentity jobIdentity, short liveActivityStatus)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

            LiveActivityCollection liveActivityCollection = new LiveActivityCollection();
            try
            {
                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.None, PermissionType.Default);

                ActivityReader ar = new ActivityReader();
                liveActivityCollection = ar.GetActivitiesForJobWithStatus(jobIdentity, (LiveActivityStatus)liveActivityStatus);
                if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.Agent && sessionData.LogOnProtocol != LogOnProtocol.Service) //Field I of BR2595
                    LocalizationHelper.LocalizeLiveActivityCollection(liveActivityCollection);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return liveActivityCollection;
        }
        #endregion

        #region GetActivitiesForCase

        /// <summary>
        /// Gets activities for a particular case.
        /// </summary>
        /// <param name="resource">Resource for which the activities need to be fetched.</param>
        /// <param name="caseIdentity">Case id.</param>
        /// <param name="activityFilter">Activity filter</param>
        /// <param name="sessionId">Session id.</param>
        /// <returns>
        /// An instance of JobActivities.
        /// </returns>
        /// <exception cref="System.ServiceModel.FaultException">Activities could not be fetched due to the reason specified within this structure.</exception>
        public JobActivities GetActivitiesForCase(string sessionId, ResourceIdentity resource, CaseIdentity caseIdentity, JobActivityFilter activityFilter)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
            ArgumentValidator.ValidateForNotNull("activityFilter", activityFilter);

            JobActivities jobActivities = new JobActivities();

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Default);

                ActivityReader activityReader = new ActivityReader();
                jobActivities = activityReader.GetActivitiesForCase(resource, caseIdentity, activityFilter);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return jobActivities;
        }

        #endregion

        #region GetExpectedDurationForActivities

        /// <summary>
        /// Gets the expected duration for active activities within a job.
        /// </summary>
        /// <param name="jobActivityIdentityCollection">
        /// A collection of JobActivityIdentity with job id, process id, embedded process count
        /// and ID of nodes of type activity.
        /// </param>
        /// <param name="sessionId">Session id.</param>
        /// <returns>
        /// A structure that contains the expected duration for the activities.
        /// </returns>
        /// <exception cref="System.ServiceModel.FaultException">Activitie's expected durations could not be fetched due to the reason specified within this structure.</exception>
        public TimePeriod GetExpectedDurationForActivities(string sessionId, JobActivityIdentityCollection jobActivityIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentityCollection", jobActivityIdentityCollection);

            TimePeriod expectedDurationForActivities = null;

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Default);

                JobReader jobReader = new JobReader();
                expectedDurationForActivities = jobReader.GetExpectedDurationForActivities(jobActivityIdentityCollection);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return expectedDurationForActivities;
        }

        #endregion

        #region GetIndividualWorkQueue

        /// <summary>
        /// Gets job activities in queues of the logged session user.
        /// </summary>
        /// <param name="jobActivityFilter">Filter which defines the work queue to be returned.</param>
        /// <param name="sessionId">Session id.</param>
        /// <returns>
        /// The WorkItem collection.
        /// </returns>
        /// <exception cref="System.ServiceModel.FaultException">Individual work queue could not be fetched due to the reason specified within this structure.</exception>
        public WorkQueue GetIndividualWorkQueue(string sessionId, JobActivityFilter jobActivityFilter)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityFilter", jobActivityFilter);

            WorkQueue workQueue = new WorkQueue();

            try
            {
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Default);

                ActivityReader activityReader = new ActivityReader();
                workQueue = activityReader.GetIndividualWorkQueue(resource, jobActivityFilter);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return workQueue;
        }

        #endregion

        #region GetWorkQueueUsingActivityName

        /// <summary>
        /// Gets job activities in queues of the logged session user.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="jobActivityFilter">The filter which defines the work queue to be returned.</param>
        /// <returns>
        /// A WorkQueue instance.
        /// </returns>
        /// <exception cref="System.ServiceModel.FaultException">Work queue could not be fetched due to the reason specified within this structure.</exception>
        public WorkQueue GetWorkQueueUsingActivityName(string sessionId, JobActivityFilter jobActivityFilter)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityFilter", jobActivityFilter);

            WorkQueue workQueue = new WorkQueue();

            try
            {
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Default);

                ActivityReader activityReader = new ActivityReader();
                workQueue = activityReader.GetWorkQueueUsingActivityName(resource, jobActivityFilter);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return workQueue;
        }

        #endregion

        #region ProcessAutomaticActivityFailure

        /// <summary>
        /// Completes activity in case of any failure during automatic activity execution
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="automaticActivityErrorInfo">automatic Activity Error info.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Needed")]
        public void ProcessAutomaticActivityFailure(string sessionId, AutomaticActivityErrorInfo automaticActivityErrorInfo)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", automaticActivityErrorInfo);
            try
            {
                ResourceIdentity logonUser = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Default);

                JobActivityIdentity jobActivityIdentity = new JobActivityIdentity(
                    automaticActivityErrorInfo.JobIdentity,
                    automaticActivityErrorInfo.NodeIdentity.Id,
                    automaticActivityErrorInfo.EmbeddedProcessCount,
                    automaticActivityErrorInfo.Process
                );

                jobActivityIdentity.NodeName = automaticActivityErrorInfo.NodeIdentity.Name;

                if (automaticActivityErrorInfo.CancelActivity && automaticActivityErrorInfo.ActivityType != LiveActivityType.BlockStart)
                {
                    try
                    {
                        InternalCancelActivity(logonUser, jobActivityIdentity, automaticActivityErrorInfo.CustomData as BusinessRuleLoggingData);
                    }
                    catch (UserException ue)
                    {
                        if (ue.ErrorCode != ErrorCode.LiveActivityAlreadyExecutedOrCancelled)
                            throw;
                    }
                }

                ActivityType activityType = Enums.GetActivityTypeFromLiveActivityType(automaticActivityErrorInfo.ActivityType);
                jobActivityIdentity.NodeType = Enums.GetNodeTypeFromActivityType(activityType);

                if (automaticActivityErrorInfo.DesignTimeType == (int)NodeType.CaseCommentaryHandler)
                    jobActivityIdentity.NodeType = NodeType.CaseCommentaryHandler;

                AutomaticActivityFailed(sessionId, jobActivityIdentity, automaticActivityErrorInfo.ErrorMessage);
            }
            catch (Exception ex)
            {
                AddDataAccessAuditLog(ex, automaticActivityErrorInfo);
            }
        }

        #endregion
        #region CancelActivityandSuspendJob

        /// <summary>
        /// Cancels an activity and reports the failure of the activity for its job.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobActivityIdentity">Specifies the activity to cancel.</param>
        /// <param name="liveActivityType">The liveActivityType indicates if the activitytype is Automatic or Userform</param>
        /// <param name="errorMessage">The error message passed to the method.</param>
        /// <exception cref="System.ServiceModel.FaultException">Activity could not be cancelled and job could not be suspended due to the reason specified within this structure.</exception>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Needed")]
        public void CancelActivityAndSuspendJob(string sessionId, JobActivityIdentity jobActivityIdentity, LiveActivityType liveActivityType, string errorMessage)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            try
            {
                ResourceIdentity logonUser = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Default);

                try
                {
                    InternalCancelActivity(logonUser, jobActivityIdentity, null);
                }
                catch (UserException ue)
                {
                    if (ue.ErrorCode != ErrorCode.LiveActivityAlreadyExecutedOrCancelled)
                        throw;
                }

                ActivityType activityType = Enums.GetActivityTypeFromLiveActivityType(liveActivityType);
                jobActivityIdentity.NodeType = Enums.GetNodeTypeFromActivityType(activityType);

                AutomaticActivityFailed(sessionId, jobActivityIdentity, errorMessage);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }
        #endregion

        #region ReAssignActivity

        /// <summary>
        /// Reassign the specified activities from a resource to another.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="originalResource">ResourceIdentity identifying the resource the job activities are currently assigned to.</param>
        /// <param name="newResource">ResourceIdentity identifying the resource that the job activities will be reassigned to.</param>
        /// <param name="jobActivityIdentities">List of JobActivities to be reassigned.</param>
        /// <exception cref="System.ServiceModel.FaultException">Activities could not be reassigned due to the reason specified within this structure.</exception>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        public void ReAssignActivities(string sessionId, ResourceIdentity originalResource, ResourceIdentity newResource, JobActivityIdentityCollection jobActivityIdentities)
        {
            StringBuilder sb = new StringBuilder();
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentities);

            SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Default);

            foreach (JobActivityIdentity c in jobActivityIdentities)
            {
                try
                {
                    ReAssignActivity(sessionId, originalResource, newResource, c);
                }
                catch (Exception e)
                {
                    ExceptionHandler.ProcessException(e);
                    sb = sb.AppendLine(ErrorStrings.GetErrorString(
                        ErrorCode.AssignManyActivitiesFailed,
                        c.JobId,
                        c.NodeId,
                        c.EmbeddedProcessCount,
                        e.Message));
                }
            }

            if (sb.Length > 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.FailedToAssignSomeActivities, null, "\r\n" + sb);
            }
        }

        #endregion
    }
}
