using System;
using System.ServiceModel;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.CustomException;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Targets;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.WorkAllocation;
using CustomExceptionDetail = DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Service contract for providing Activity service related features.
    /// </summary>
    [ServiceContract]
    public interface IActivityService
    {

        /// <summary>
        /// Deletes all the activities from the specified associated jobs.
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="caseId">id of the case which is to be deleted.</param>
        /// <param name="associatedJobIds">associated jobs with case</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteAllActivitiesFromAssociatedJobs(string sessionId, string caseId, JobIdentityCollection associatedJobIds);

        /// <summary>
        /// Handles Automatic Activity Failure.
        /// </summary>
        /// <param name="sessionID">Caller session id.</param>
        /// <param name="automaticActivityErrorInfo">Failure Information.</param>
        /// <param name="activityType">ActivityType</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void HandleAutomaticActivityFailure(string sessionID,
            AutomaticActivityErrorInfo automaticActivityErrorInfo,
            ActivityType activityType);

        /// <summary>
        /// To Get WorkQueue
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="jobActivityFilter">JobActivityFilter Object</param>
        /// <returns>WorkQueue</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Activities.WorkQueue GetWorkQueue(string sessionId, JobActivityFilter jobActivityFilter);

        /// <summary>
        /// To TakeActivityFromJob
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="jobIdentity">JobIdentity Object</param>
        /// <returns>JobActivity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobActivity TakeActivityFromJob(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// To TakeActivityUsingActivityName
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="jobActivityIdentity">JobActivityIdentity Object</param>
        /// <returns>JobActivity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobActivity TakeActivityUsingActivityName(string sessionId, JobActivityIdentity jobActivityIdentity);

        /// <summary>
        /// To TakeActivityUsingActivityNameAndProcess
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="jobActivityIdentity">JobActivityIdentity Object</param>
        /// <returns>JobActivity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobActivity TakeActivityUsingActivityNameAndProcess(string sessionId, JobActivityIdentity jobActivityIdentity);

        /// <summary>
        /// To TakeActivityUsingProcess
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="jobActivityIdentity">JobActivityIdentity Object</param>
        /// <returns>JobActivity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobActivity TakeActivityUsingProcess(string sessionId, JobActivityIdentity jobActivityIdentity);

        /// <summary>
        /// To TakeAnyActivity
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <returns>JobActivity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobActivity TakeAnyActivity(string sessionId);

        /// <summary>
        /// To CompleteActivity
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="jobActivityIdentity">JobActivityIdentity Object</param>
        /// <param name="jobActivityOutput">JobActivityOutput Object</param>
        /// <param name="dataFormat">Dataformat</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CompleteActivity(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput, DataFormat dataFormat);

        /// <summary>
        /// To CompleteActivityWithDocuments
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="jobActivityIdentity">JobActivityIdentity Object</param>
        /// <param name="jobActivityWithDocumentsOutput">JobActivityWithDocumentsOutput Object</param>
        /// <param name="dataFormat">Dataformat</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CompleteActivityWithDocuments(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityWithDocumentsOutput jobActivityWithDocumentsOutput, DataFormat dataFormat);

        /// <summary>
        /// To Take PendingActivity
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="jobActivityIdentity">JobActivityIdentity Object</param>
        /// <param name="dataFormat">DataFormat</param>
        /// <returns>JobActivity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobActivity TakePendingActivity(string sessionId, JobActivityIdentity jobActivityIdentity, DataFormat dataFormat);

        /// <summary>
        /// To CancelActivity
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="jobActivityIdentity">JobActivityIdentity Object</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CancelActivity(string sessionId, JobActivityIdentity jobActivityIdentity);

        /// <summary>
        /// To Retrieve All TakenActivities For Resource
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="resourceId">Id of the resource</param>
        /// <returns>JobActivitySummaryCollection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobActivitySummaryCollection RetrieveAllTakenActivitiesForResource(string sessionId, string resourceId);

        /// <summary>
        /// To Get Auto Activities
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="activityFilter">JobActivityFilter Object</param>
        /// <returns>JobActivitySummaryCollection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobActivitySummaryCollection GetAutoActivities(string sessionId, JobActivityFilter activityFilter);

        /// <summary>
        /// To SaveActivity
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="jobActivityIdentity">JobActivityIdentity Object</param>
        /// <param name="jobActivityOutput">JobActivityOutput Object</param>
        /// <param name="dataFormat">DataFormat</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveActivity(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput, DataFormat dataFormat);

        /// <summary>
        /// To Get Number Of Activities Using Criteria
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="jobActivityCountFilter">JobActivityCountFilter Object</param>
        /// <returns>int</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetNumberOfActivitiesUsingCriteria(string sessionId, JobActivityCountFilter jobActivityCountFilter);

        /// <summary>
        /// To Update Priority For Activity
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="nodeIdentity">Identifies the the Node</param>
        /// <param name="priority">Activity Priority</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdatePriorityForActivity(string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity, short priority);

        /// <summary>
        /// To Update ActivityPriority For Activity
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="jobActivityIdentity">JobActivityIdentity Object</param>
        /// <param name="activityPriority">ActivityPriority</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateActivityPriority(string sessionId, JobActivityIdentity jobActivityIdentity, short activityPriority);

        /// <summary>
        /// To Update Target DueDate Activity
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="nodeIdentity">Identifies the the Node</param>
        /// <param name="duration">Duration</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTargetDueDateForActivity(string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity, Duration duration);

        /// <summary>
        /// To Update Target Duration Activity
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="nodeIdentity">Identifies the the Node</param>
        /// <param name="duration">Duration</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTargetDurationForActivity(string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity, Duration duration);

        /// <summary>
        /// To Update the Live Activity DueDate.
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="jobActivityIdentity">Job Activity Identity</param>
        /// <param name="dueDate">Due Date</param>
        /// <param name="resetException">To Reset Exception Notifications</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateLiveActivityDueDate(string sessionId, JobActivityIdentity jobActivityIdentity, DateTime dueDate, bool resetException);

        /// <summary>
        /// To Re-assign Activity
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="originalResource">Original ResourceIdentity</param>
        /// <param name="newResource">New ResourceIdentity</param>
        /// <param name="jobActivityIdentity">JobActivityIdentity Object</param>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ReAssignActivity(string sessionId, ResourceIdentity originalResource, ResourceIdentity newResource, JobActivityIdentity jobActivityIdentity);

        /// <summary>
        /// To Retrieve All TakenActivities
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <returns>JobActivitySummaryCollection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobActivitySummaryCollection RetrieveAllTakenActivities(string sessionId);

        /// <summary>
        /// To Allocate Activity
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="resource">ResourceIdentity</param>
        /// <param name="jobActivityIdentity">JobActivityIdentity Object</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AllocateActivity(string sessionId, ResourceIdentity resource, JobActivityIdentity jobActivityIdentity);

        /// <summary>
        /// To Allocate Activities Foy a Resource
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="resource">ResourceIdentity</param>
        /// <param name="activities">Collection of Job Activity Identity</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AllocateActivities(string sessionId, ResourceIdentity resource, JobActivityIdentityCollection activities);

        /// <summary>
        /// To Get Activities
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="jobActivityFilter">JobActivityFilter Object</param>
        /// <returns>JobActivities</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobActivities GetActivities(string sessionId, JobActivityFilter jobActivityFilter);

        /// <summary>
        /// To Get Live And Usable Resource Email Addresses.
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="jobActivityIdentity">JobActivityIdentity Object</param>
        /// <param name="sendTo">sendTo ID</param>
        /// <returns>string</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetLiveUsableResourceEmailAddresses(string sessionId, JobActivityIdentity jobActivityIdentity, short sendTo);

        /// <summary>
        /// To Get Activities For Case
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="resource">ResourceIdentity</param>
        /// <param name="caseIdentity">CaseIdentity Object</param>
        /// <param name="activityFilter">JobActivityFilter Object</param>
        /// <returns>JobActivities</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobActivities GetActivitiesForCase(string sessionId, ResourceIdentity resource, CaseIdentity caseIdentity, JobActivityFilter activityFilter);

        /// <summary>
        /// To ReAssign Activities
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="originalResource">Original ResourceIdentity</param>
        /// <param name="newResource">New ResourceIdentity</param>
        /// <param name="jobActivityIdentities">Collection of JobActivityIdentity</param>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ReAssignActivities(string sessionId, ResourceIdentity originalResource, ResourceIdentity newResource, JobActivityIdentityCollection jobActivityIdentities);

        /// <summary>
        /// To Get Expected Duration For Activities
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="jobActivityIdentityCollection">Collection of JobActivityIdentity</param>
        /// <returns>TimePeriod</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TimePeriod GetExpectedDurationForActivities(string sessionId, JobActivityIdentityCollection jobActivityIdentityCollection);

        /// <summary>
        /// Gets the work queue using activity name.
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="jobActivityFilter">The jobActivitiesFilter.</param>
        /// <returns>WorkQueue ovject.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Activities.WorkQueue GetWorkQueueUsingActivityName(string sessionId, JobActivityFilter jobActivityFilter);

        /// <summary>
        /// Gets the Activities in job that are of given activity status.
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="jobIdentity">JobIdentity object.</param>
        /// <param name="liveActivityStatus">LiveActivityStatus id.</param>
        /// <returns>LiveActivityCollection object.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LiveActivityCollection GetActivitiesInJobWithStatus(string sessionId, JobIdentity jobIdentity, short liveActivityStatus);

        /// <summary>
        /// Gets the individual work queue.
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="jobActivityFilter">Defines filter for Job Activities that can be found by the resource</param>
        /// <returns>WorkQueue object.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Activities.WorkQueue GetIndividualWorkQueue(string sessionId, JobActivityFilter jobActivityFilter);

        /// <summary>
        /// Processes the automatic activity failure.
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="automaticActivityErrorInfo">Error information</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ProcessAutomaticActivityFailure(string sessionId, AutomaticActivityErrorInfo automaticActivityErrorInfo);

        /// <summary>
        /// Completes the activity.
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="jobActivityIdentity">JobActivityIdentity Object</param>
        /// <param name="activityOutput">JobActivityOutput Object</param>
        /// <param name="dataFormat">Dataformat</param>
        /// <returns>JobProgressOutput</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobProgressOutput CompleteActivityAndProgress(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityOutput activityOutput, DataFormat dataFormat);

        /// <summary>
        /// Creates the adhoc activity.
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="adhocActivity">The Adhoc activity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        void CreateAdhocActivity(string sessionId, ActivityOfType adhocActivity);

        /// <summary>
        /// Creates the alert activity.
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="alertActivity">The Alert activity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CreateAlertActivity(string sessionId, ActivityOfType alertActivity);

        /// <summary>
        /// Pending the activity complete.
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="jobActivityIdentity">the job activity identity</param>
        /// <param name="jobActivityOutput">the job activity output</param>
        /// <param name="dataFormat">the data format</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "Need method to allow build to succeed")]
        void PendingActivityComplete(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput, DataFormat dataFormat);

        /// <summary>
        /// Pending the activity complete using the activity name.
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="jobActivityIdentity">the job activity identity</param>
        /// <param name="outputVariables">the output variables</param>
        /// <param name="activityName">the activity name</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void PendingActivityCompleteUsingActivityName(string sessionId, JobActivityIdentity jobActivityIdentity, VariableCollection outputVariables, string activityName);

        /// <summary>
        /// Gets the capture activity settings.
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="activityIdentity">The activity identity.</param>
        /// <returns>ActivitySettings</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ActivitySettings GetCaptureActivitySettings(string sessionId, ProcessActivityIdentity activityIdentity);

        /// <summary>
        /// Gets the activity details.
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="jobActivityIdentity">JobActivityIdentity Object</param>
        /// <param name="getActivityDescription">get Activity Description flag</param>
        /// <returns>LiveActivity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LiveActivity GetActivityDetails(string sessionId, JobActivityIdentity jobActivityIdentity, bool getActivityDescription);

        /// <summary>
        /// To Lock Activities
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="activityFilter">activityFilter Object</param>
        /// <returns>LockedActivityCollection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LockedActivityCollection LockActivities(string sessionId, LockActivitiesFilter activityFilter);

        /// <summary>
        /// To Unlock Activities
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="activitiesToUnlock">JobActivityIdentityCollection Object</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnlockActivities(string sessionId, JobActivityIdentityCollection activitiesToUnlock);

        /// <summary>
        /// Resets the timed out activity from lock mode to unlocked mode.
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="activityFilter">the activity search filter</param>
        /// <param name="activityTimeoutIntervalInMinutes">Activity Timeout Interval in Minutes</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ResetTimedOutActivities(string sessionId, LockActivitiesFilter activityFilter, int activityTimeoutIntervalInMinutes);

        /// <summary>
        /// Gets activities summary
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="activitySummaryFilter">activity summary filter</param>
        /// <returns>JobActivitiesSummaryCollection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobActivitiesSummaryCollection GetActivitiesSummary(string sessionId, JobActivitySummaryFilter activitySummaryFilter);



        /// <summary>
        /// Resets taken activities for a resource.
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="resource">Resource Identity</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ResetTakenActivitiesForResource(string sessionId, ResourceIdentity resource);

        /// <summary>
        /// Resets all taken activities for the resource to pending state.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="resourceIdentity">Resource Identity</param>
        /// <returns>Collection of updated activities.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobActivityIdentityCollection ResetAllTakenActivitiesForResourceToPending(string sessionId, ResourceIdentity resourceIdentity);


        /// <summary>
        /// Performs automatic work allocation of activities.
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="filter">filter defining the activities for automatic work allocation.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void PerformAutoWorkAllocation(string sessionId, AutoWorkAllocationFilter filter);

        /// <summary>
        /// Updates the pending and saved activity status.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdatePendingAndSavedActivityStatus(string sessionId, JobActivityIdentity jobActivityIdentity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Adds the activity resources.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="resourceIdentityCollection">The resource identity collection.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddActivityResources(string sessionId, JobActivityIdentity jobActivityIdentity, ResourceIdentityCollection resourceIdentityCollection);

        /// <summary>
        /// Deletes the activity resource.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="resourceIdentityCollection">The resource identity collection.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteActivityResources(string sessionId, JobActivityIdentity jobActivityIdentity, ResourceIdentityCollection resourceIdentityCollection);

        /// <summary>
        /// Gets the activity usable resources.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <returns>Collection of live and usable resources.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ResourceIdentityCollection GetActivityUsableResources(string sessionId, JobActivityIdentity jobActivityIdentity);

        /// <summary>
        /// Gets the work summary.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="filter">filter settings which defines the activities to obtain.</param>
        /// <returns>work summary collection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkSummary GetWorkSummary(string sessionId, WorkSummaryFilter filter);

        /// <summary>
        /// Get Formatted Email Settings.
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="nodeIdentity">Identifies the the Node</param>
        /// <param name="variablesOwnerId">VariablesOwnerId</param>
        /// <param name="caseIdentity">Identifies the the Case</param>
        /// <returns>ActivityNotification</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ActivityNotification GetFormattedEmailSettings(string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity, string variablesOwnerId, CaseIdentity caseIdentity);

        /// <summary>
        /// Resets taken activities for a resource.
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="activitiesToReset">Activity Identity Collection</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ResetTakenActivities(string sessionId, JobActivityIdentityCollection activitiesToReset);

        /// <summary>
        /// To Take NextActivity
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="filter">TakeNextActivityFilter Object</param>
        /// <returns>NextActivity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NextActivity TakeNextActivity(string sessionId, TakeNextActivityFilter filter);

        /// <summary>
        /// Gets the JobActivityIdentity
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="jobActivityIdentity">JobActivityIdentity</param>
        /// <returns>JobActivityIdentity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobActivityIdentity GetJobActivityIdentity(string sessionId, JobActivityIdentity jobActivityIdentity);

        /// <summary>
        /// Gets the ProcessActivityIdentity
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="processActivityIdentity">ProcessActivityIdentity</param>
        /// <returns>ProcessActivityIdentity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessActivityIdentity GetProcessActivityIdentity(string sessionId, ProcessActivityIdentity processActivityIdentity);

        /// <summary>
        /// Completes the activity with documents and progress.
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="jobActivityIdentity">JobActivityIdentity Object</param>
        /// <param name="jobActivityWithDocumentsOutput">JobActivityWithDocumentsOutput Object</param>
        /// <param name="dataFormat">Dataformat</param>
        /// <returns>JobProgressOutput</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobProgressOutput CompleteActivityWithDocumentsAndProgress(string sessionId,
            JobActivityIdentity jobActivityIdentity,
            JobActivityWithDocumentsOutput jobActivityWithDocumentsOutput,
            DataFormat dataFormat);

        /// <summary>
        /// Pendings the activity complete with documents.
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="jobActivityIdentity">the job activity identity</param>
        /// <param name="jobActivityWithDocumentsOutput">the job activity with documents  output</param>
        /// <param name="dataFormat">the data format</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void PendingActivityCompleteWithDocuments(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityWithDocumentsOutput jobActivityWithDocumentsOutput, DataFormat dataFormat);

        /// <summary>
        /// Partially completes the activity (for staged processing).
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="jobActivityIdentity">the job activity identity</param>
        /// <param name="jobActivityOutput">the job activity output</param>
        /// <param name="dataFormat">the data format</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void PartiallyCompleteActivity(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput, DataFormat dataFormat);

        /// <summary>
        /// Get Activity Email Settings.
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="nodeIdentity">Identifies the the Node</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <returns>ActivityNotification</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ActivityNotification GetActivityEmailSettings(string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity, JobIdentity jobIdentity);

        /// <summary>
        /// To Get WorkQueue With a Query.
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="useDefaultQuery">Use Default Query flag</param>
        /// <param name="queryIdentity">QueryIdentity</param>
        /// <param name="jobActivityFilter">JobActivityFilter Object</param>
        /// <param name="doesQueryReturnCount">Returns a flag indicating whether the row count from the query was returned</param>
        /// <returns>WorkQueue</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Needed")]
        Activities.WorkQueue GetWorkQueueWithQuery(string sessionId, bool useDefaultQuery, QueryIdentity queryIdentity, JobActivityFilter jobActivityFilter, ref bool doesQueryReturnCount, bool getWorkQueueCount = false);

        /// <summary>
        /// To Get WorkQueue With a Query.
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="useDefaultQuery">Use Default Query flag</param>
        /// <param name="queryIdentity">QueryIdentity</param>
        /// <param name="jobActivityFilter">JobActivityFilter Object</param>
        /// <returns>WorkQueue</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        Activities.WorkQueue GetWorkQueueWithQuery2(string sessionId, bool useDefaultQuery, QueryIdentity queryIdentity, JobActivityFilter jobActivityFilter);

        /// <summary>
        /// To Get Activities With a Query.
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="useDefaultQuery">Use Default Query flag</param>
        /// <param name="queryIdentity">QueryIdentity</param>
        /// <param name="jobActivityFilter">JobActivityFilter Object</param>
        /// <param name="doesQueryReturnCount">Returns a flag indicating whether the row count from the query was returned</param>
        /// <param name="forceGetTotalCount">Flag that determines whether the system should recalculate the count</param>
        /// <param name="getActivityCountOnly">Flag that determines whether the system will return just the count</param>
        /// <param name="aggregateType">The aggregation to be done:  Count, CountDistinct, Min, Max, Average, Total</param>
        /// <param name="aggregateStandardField">The standard field for aggregation: DueDate, DateCreated, Priority, EventTime</param>
        /// <param name="aggregateMetadataField">The metadata field for aggregation</param>
        /// <returns>JobActivities</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Needed")]
        JobActivities GetActivitiesWithQuery(string sessionId, bool useDefaultQuery, QueryIdentity queryIdentity, JobActivityFilter jobActivityFilter, ref bool doesQueryReturnCount, bool forceGetTotalCount, bool getActivityCountOnly = false, AggregateFunction aggregateType = AggregateFunction.Count, ActivityStandardField aggregateStandardField = ActivityStandardField.ActivityFieldNotUsed, string aggregateMetadataField = "");

        /// <summary>
        /// To Get Activities With a Query.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="useDefaultQuery">The use default activitiy query flag</param>
        /// <param name="queryIdentity">The ID of the query to run</param>
        /// <param name="jobActivityFilter">JobActivityFilter Object</param>
        /// <returns>JobActivities</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        JobActivities GetActivitiesWithQuery2(string sessionId, bool useDefaultQuery, QueryIdentity queryIdentity, JobActivityFilter jobActivityFilter);

        /// <summary>
        /// To Get Activities With the specified query id and field value.
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="queryIdentity">the query id</param>
        /// <param name="activityFieldValue">the activity field value</param>
        /// <returns>JobActivities</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobActivities GetActivitiesWithQueryAndFilter(string sessionId, QueryIdentity queryIdentity, ActivityFieldValue activityFieldValue);

        /// <summary>
        /// To Get Activities With the specified query id/filter override combination
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="queryIdentity">the query id</param>
        /// <param name="activityFilterOverride">the job activity filter override</param>
        /// <returns>JobActivities</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobActivities GetActivitiesWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity, JobActivityFilterOverride activityFilterOverride);

        /// <summary>
        /// To Get Activities Count With the specified query id/filter override combination
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="queryIdentity">the query id</param>
        /// <param name="activityFilterOverride">the job activity filter override</param>
        /// <returns>number of activities count</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Int32 GetActivitiesCountWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity, JobActivityFilterOverride activityFilterOverride);

        /// <summary>
        /// To obtain a count of activities filtered by query.
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="queryIdentity">the query id</param>
        /// <param name="jobActivityFilter">The jobActivity filter</param>
        /// <returns>activity count</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Int32 GetActivitiesCountWithQuery(string sessionId, QueryIdentity queryIdentity, JobActivityFilter jobActivityFilter);

        /// <summary>
        /// To obtain an aggregate value for activities filtered by query.
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="queryIdentity">the query id</param>
        /// <param name="jobActivityFilter">The jobActivity filter</param>
        /// <param name="aggregateType">The aggregation to be done:  Count, CountDistinct, Min, Max, Average, Total</param>
        /// <param name="aggregateStandardField">The standard field for aggregation: DueDate, DateCreated, Priority, EventTime</param>
        /// <param name="aggregateMetadataField">The metadata field for aggregation</param>
        /// <returns>Object with an aggregate value for the filtered activities</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object GetActivitiesAggregateWithQuery(string sessionId, QueryIdentity queryIdentity, JobActivityFilter jobActivityFilter, AggregateFunction aggregateType, ActivityStandardField aggregateStandardField, string aggregateMetadataField);

        /// <summary>
        /// To obtain a Work Queue count of activities filtered by query.
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="queryIdentity">the query id</param>
        /// <param name="jobActivityFilter">The jobActivity filter</param>
        /// <returns>activity count</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Int32 GetWorkQueueCountWithQuery(string sessionId, QueryIdentity queryIdentity, JobActivityFilter jobActivityFilter);

        /// <summary>
        /// Gets activities summary with a query.
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="queryIdentity">the query id</param>
        /// <param name="groupByField">the activity field to group by</param>
        /// <returns>set of results with activities grouped by specified field</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ActivitiesSummaryResults GetActivitiesSummaryWithQuery(string sessionId, QueryIdentity queryIdentity, ActivityField groupByField);

        /// <summary>
        /// Generates the SDK json payload.
        /// </summary>
        /// <param name="sessionId">the session identifier</param>
        /// <param name="methodName">Name of the method to generate the payload for</param>
        /// <param name="processIdentity">The process identifier</param>
        /// <param name="nodeId">the node identifier</param>
        /// <param name="associatedCaseIdentity">The case identity. (Optional)</param>
        /// <returns>JsonPayload</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Server.JsonPayload GenerateSdkJsonPayload(string sessionId, string methodName, ProcessIdentity processIdentity, short nodeId, CaseIdentity associatedCaseIdentity);

        /// <summary>
        /// Generates the Rest SDK json payload.
        /// </summary>
        /// <param name="sessionId">the session identifier</param>
        /// <param name="serviceUrl">The URL for the rest service operation to generate the payload for</param>
        /// <param name="processIdentity">The process identifier</param>
        /// <param name="nodeId">the node identifier</param>
        /// <param name="associatedCaseIdentity">The case identity. (Optional)</param>
        /// <returns>JsonPayload</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "1#", Justification = "Relative URL, fine as per SDK request")]
        DalsaTix.Core.Model.Server.JsonPayload GenerateRestSdkJsonPayload(string sessionId, string serviceUrl, ProcessIdentity processIdentity, short nodeId, CaseIdentity associatedCaseIdentity);

        /// <summary>
        /// Gets activities summary with a query and merged filter combination.
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="queryIdentity">the query id</param>
        /// <param name="groupByField">the activity field to group by</param>
        /// <param name="activityFilterOverride">the job activity filter override</param>
        /// <returns>
        /// set of results with activities grouped by specified field
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ActivitiesSummaryResults GetActivitiesSummaryWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity, ActivityField groupByField, JobActivityFilterOverride activityFilterOverride);

        /// <summary>
        /// To obtain an aggregate value for activities with the specified query id/filter override combination
        /// </summary>
        /// <param name="sessionId">Caller session id.</param>
        /// <param name="queryIdentity">the query id</param>
        /// <param name="aggregateType">The aggregation to be done:  Count, CountDistinct, Min, Max, Average, Total</param>
        /// <param name="aggregateStandardField">The standard field for aggregation: DueDate, DateCreated, Priority, EventTime</param>
        /// <param name="aggregateMetadataField">The metadata field for aggregation</param>
        /// <param name="activityFilterOverride">the job activity filter override</param>
        /// <returns>Object with an aggregate value for the filtered activities</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object GetActivitiesAggregateWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity, AggregateFunction aggregateType, ActivityStandardField aggregateStandardField, string aggregateMetadataField, JobActivityFilterOverride activityFilterOverride);

        /// <summary>
        /// Updates the on hold activity to previous status.
        /// </summary>
        /// <param name="sessionId">The session identifier</param>
        /// <param name="liveActivity">the LiveActivity</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateOnHoldActivityToPreviousStatus(string sessionId, LiveActivity liveActivity);

        /// <summary>
        /// Cancels the activity and suspends job.
        /// </summary>
        /// <param name="sessionId">Caller session id</param>
        /// <param name="jobActivityIdentity">The live activity identity</param>
        /// <param name="liveActivityType">The live activity type</param>
        /// <param name="errorMessage">The error message</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CancelActivityAndSuspendJob(string sessionId, JobActivityIdentity jobActivityIdentity, LiveActivityType liveActivityType, string errorMessage);
    }
}
