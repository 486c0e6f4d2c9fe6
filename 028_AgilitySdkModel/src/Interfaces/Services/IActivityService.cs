namespace Agility.Sdk.Model.Interfaces.Services
{
    using System;

    using Agility.Sdk.Model.Activities;
    using Agility.Sdk.Model.CaseProcesses;
    using Agility.Sdk.Model.CustomException;
    using Agility.Sdk.Model.Jobs;
    using Agility.Sdk.Model.Nodes;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.Queries;
    using Agility.Sdk.Model.Resources;
    using Agility.Sdk.Model.Server;
    using Agility.Sdk.Model.WorkAllocation;
    using DalsaTix.Integration.Common.ErrorHandling;

    /// <summary>
    /// Interface to create a JobActivity in KTA.
    /// </summary>
    [System.ServiceModel.ServiceContract(Name = "IActivityService", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IActivityService
    {
        #region Methods

        /// <summary>
        /// Method to get the Job Activity information
        /// </summary>
        /// <param name="sessionId">Session Identifier.</param>
        /// <param name="jobActivityIdentity">Job Activity Identity</param>
        /// <param name="simulationId">Simulation Identifier</param>
        /// <returns>Returns the Job Activity Information</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two primitive types")]
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        JobActivityInfo GetJobActivityInfo(string sessionId, JobActivityIdentity jobActivityIdentity, string simulationId);
        
        /// <summary>
        /// Locks the activities.
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <param name="activityFilter">Filter details for locking activities</param>
        /// <returns>Returns the locked activities.</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        LockedActivityCollection LockActivities(string sessionId, LockActivitiesFilter activityFilter);

        /// <summary>
        /// handles automatic activity failure.
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <param name="automaticActivityErrorInfo">AutomaticActivityErrorInfo</param>
        /// <param name="activityType">Activity Type</param>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        void HandleAutomaticActivityFailure(string sessionId, AutomaticActivityErrorInfo automaticActivityErrorInfo, short activityType);

        /// <summary>
        /// Gets the capture activity settings .
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="activityIdentity">Identity of the activity</param>
        /// <returns>Returns the capture activity settings</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        ActivitySettings GetCaptureActivitySettings(string sessionId, ProcessActivityIdentity activityIdentity);

        /// <summary>
        /// Unlocks the activities.
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <param name="activitiesToUnlock">The activities to unlock.</param>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        void UnlockActivities(string sessionId, JobActivityIdentityCollection activitiesToUnlock);

        /// <summary>
        /// Gets the activities.
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <param name="jobActivityFilter">The job activity filter.</param>
        /// <returns>Returns the activities.</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        WorkQueue GetWorkQueue(string sessionId, JobActivityFilter jobActivityFilter);

        /// <summary>
        /// Takes an activity and returns the job activity output.
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <returns>Returns the job activity.</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        JobActivity TakeActivity(string sessionId, JobActivityIdentity jobActivityIdentity);

        /// <summary>
        /// Completes an activity.
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="jobActivityOutput">The job activity output.</param>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        void CompleteActivity(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput);

        /// <summary>
        /// Completes an activity with documents
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="jobActivityWithDocumentsOutput">The job activity output.</param>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        void CompleteActivityWithDocuments(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityWithDocumentsOutput jobActivityWithDocumentsOutput);

        /// <summary>
        /// Method to cancel an activity
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        void CancelActivity(string sessionId, JobActivityIdentity jobActivityIdentity);

        /// <summary>
        /// Method to update an activity's priority
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="activityPriority">The job activity priority.</param>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        void UpdateActivityPriority(string sessionId, JobActivityIdentity jobActivityIdentity, short activityPriority);

        /// <summary>
        /// Updates the activity due date.
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="dueDate">The new due date.</param>
        /// <param name="resetException">if set to <c>true</c> [reset exception].</param>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        void UpdateActivityDueDate(string sessionId, JobActivityIdentity jobActivityIdentity, DateTime dueDate, Boolean resetException);

        /// <summary>
        /// Reassigns an activity from one resource to another.
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <param name="originalResource">The resource to which the activity is currently assigned.</param>
        /// <param name="newResource">The resource to which the activity should be assigned.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
             "Microsoft.Naming",
             "CA1702:CompoundWordsShouldBeCasedCorrectly",
             Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
             "Microsoft.Naming",
             "CA1709:IdentifiersShouldBeCasedCorrectly",
             Justification = "we need to port Old code as it is, Hence no changes required.")]
        void ReassignActivity(string sessionId, ResourceIdentity originalResource, ResourceIdentity newResource, JobActivityIdentity jobActivityIdentity);

        /// <summary>
        /// Allocate an activity to a resource.
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <param name="resource">The resource that will take the activity.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        void AllocateActivity(string sessionId, ResourceIdentity resource, JobActivityIdentity jobActivityIdentity);

        /// <summary>
        /// Allocate a set of activities to a resource.
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <param name="resource">The resource that will take the activity.</param>
        /// <param name="activities">The activities to reassign.</param>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        void AllocateActivities(string sessionId, ResourceIdentity resource, JobActivityIdentityCollection activities);

        /// <summary>
        /// Gets the activities using <see cref="JobActivityFilter2"/>
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <param name="jobActivityFilter"><see cref="JobActivityFilter2"/> to filter the search.</param>
        /// <returns>a collection if <see cref="Activity"/> filtered.</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        ActivityList GetActivities(string sessionId, JobActivityFilter2 jobActivityFilter);

        /// <summary>
        /// Gets the Live Usable resource email addresses.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="sendTo">The send to.</param>
        /// <returns></returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        string GetLiveUsableResourceEmailAddresses(string sessionId, JobActivityIdentity jobActivityIdentity, short sendTo);

        /// <summary>
        /// Reassigns a collection of activities from one resource to another.
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <param name="originalResource">The resource to which the activity is currently assigned.</param>
        /// <param name="newResource">The resource to which the activity should be assigned.</param>
        /// <param name="jobActivityIdentities">The job activity identities.</param>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
             "Microsoft.Naming",
             "CA1702:CompoundWordsShouldBeCasedCorrectly",
             Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
             "Microsoft.Naming",
             "CA1709:IdentifiersShouldBeCasedCorrectly",
             Justification = "we need to port Old code as it is, Hence no changes required.")]
        void ReassignActivities(string sessionId, ResourceIdentity originalResource, ResourceIdentity newResource, JobActivityIdentityCollection jobActivityIdentities);

        /// <summary>
        /// Reassigns the replacement resources for an activity.
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="resourceIdentityCollection">The resources to which the activity should be assigned.</param>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        void UpdateActivityResources(string sessionId, JobActivityIdentity jobActivityIdentity, ResourceIdentityCollection resourceIdentityCollection);

        /// <summary>
        /// Gets all activities that a resource has taken.
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <returns>A collection of activity details for activities taken by the resource.</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        JobActivityInfoCollection GetAllTakenActivities(string sessionId);

        /// <summary>
        /// Gets the number of activities that match a specified filter.
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <param name="jobActivityCountFilter">The job activity filter.</param>
        /// <returns>The number of activities that match the specified filter.</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        int GetNumberOfActivities(string sessionId, JobActivityCountFilter jobActivityCountFilter);

        /// <summary>
        /// Gets the expected durations of all the provided activities.
        /// </summary>
        /// <param name="sessionId">The session id associated with the service call.</param>
        /// <param name="jobActivityIdentityCollection">The activities whose expected duration is to be returned.</param>
        /// <returns>A collection of <see cref="TimePeriod"/>s representing the expected durations of the provided process activities.</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        TimePeriod GetExpectedDurationForActivities(string sessionId, JobActivityIdentityCollection jobActivityIdentityCollection);

        /// <summary>
        /// Gets the work queue overview.
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <param name="resource">The resource.</param>
        /// <param name="activityFilter">The activity filter.</param>
        /// <returns>Work Queue Overview</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        WorkQueueOverview GetWorkQueueOverview(string sessionId, ResourceIdentity resource, WorkQueueOverviewFilter activityFilter);

        /// <summary>
        /// Gets the activities in job with specified status.
        /// </summary>
        /// <param name="sessionId">The session id associated with the service call.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="liveActivityStatus">Status of the live activity.</param>
        /// <returns>Job activity information collection.</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        JobActivityInfoCollection GetActivitiesInJobWithStatus(string sessionId, JobIdentity jobIdentity, short liveActivityStatus);

        /// <summary>
        /// Saves an activity.
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="jobActivityOutput">The job activity output.</param>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        void SaveActivity(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput);

        /// <summary>
        /// Gets the completed activities for a resource.
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="activitiesFilter">The activities filter.</param>
        /// <returns>Completed activities for resource.</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        JobHistoryCollection GetCompletedActivitiesForResource(string sessionId, ResourceIdentity resourceIdentity, CompletedActivitiesFilter activitiesFilter);

        /// <summary>
        /// Reassigns all activities.
        /// </summary>
        /// <param name="sessionId">The session id associated with the service call.</param>
        /// <param name="originalResource">The original resource.</param>
        /// <param name="newResource">The new resource.</param>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        void ReassignAllActivities(string sessionId, ResourceIdentity originalResource, ResourceIdentity newResource);

        /// <summary>
        /// Gets the assigned activity count for resource.
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="activityCountFilter">The activity count filter.</param>
        /// <returns>Assigned activity count for resource.</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        int GetAssignedActivityCountForResource(string sessionId, ResourceIdentity resourceIdentity, ActivityCountFilter activityCountFilter);

        /// <summary>
        /// Resets the taken activities for resource.
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <param name="resource">The resource.</param>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        void ResetTakenActivitiesForResource(string sessionId, ResourceIdentity resource);

        /// <summary>
        /// Resets the timed out activities.
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <param name="activityFilter">The activity filter.</param>
        /// <param name="activityTimeoutIntervalInMinutes">The activity timeout interval in minutes.</param>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        void ResetTimedOutActivities(string sessionId, LockActivitiesFilter activityFilter, int activityTimeoutIntervalInMinutes);

        /// <summary>
        /// Completes a pending activity.
        /// </summary>
        /// <param name="sessionId">The session id associated with the service call.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="jobActivityOutput">The job activity output.</param>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        void CompletePendingActivity(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput);
        
        /// <summary>
        /// Takes an activity from a given job identifier and the work queue manner
        /// </summary>
        /// <param name="sessionId">Unique Id to track each request sent to the Integration Services</param>
        /// <param name="jobIdentity">The identity of the job</param>
        /// <returns>Returns a Job Activity</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        JobActivity TakeActivityFromJob(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Takes an activity for the current resource.
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <returns>Returns the job activity.</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        JobActivity TakeAnyActivity(string sessionId);

        /// <summary>
        /// Gets all activities that a resource has taken.
        /// </summary>
        /// <param name="sessionId">The session id associated with the service call.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>A collection of taken activities.</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        JobActivityInfoCollection GetTakenActivitiesForResource(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Creates an ad hoc activity.
        /// </summary>
        /// <param name="sessionId">Unique Id to track each request sent to the Integration Services</param>
        /// <param name="adhocActivity">The ad hoc activity.</param>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:Correct spelling in method name",
            Justification = "For Now no change")]
        void CreateAdhocActivity(string sessionId, AdhocActivity adhocActivity);

        /// <summary>
        /// Performs the auto work allocation.
        /// </summary>
        /// <param name="sessionId">The session id associated with the service call.</param>
        /// <param name="filter">The filter to indicate node or cross process auto work allocation.</param>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        void PerformAutoWorkAllocation(string sessionId, AutoWorkAllocationOptions filter);

        /// <summary>
        /// Performs the auto work allocation.
        /// </summary>
        /// <param name="sessionId">The session id associated with the service call.</param>
        /// <param name="filter">The filter to indicate node or cross process auto work allocation.</param>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        void PerformAutoWorkAllocation2(string sessionId, AutoWorkAllocationOptions2 filter);

        /// <summary>
        /// Add the replacement resource for an activity.
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="resourceIdentityCollection">The resources to which the activity should be assigned.</param>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        void AddActivityResources(string sessionId, JobActivityIdentity jobActivityIdentity, ResourceIdentityCollection resourceIdentityCollection);

        /// <summary>
        /// Delete the replacement resource for an activity.
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="resourceIdentityCollection">The resources to which the activity should be assigned.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1650:ElementDocumentationMustBeSpelledCorrectly",
            Justification = "Reviewed.")]
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        void DeleteActivityResources(string sessionId, JobActivityIdentity jobActivityIdentity, ResourceIdentityCollection resourceIdentityCollection);

        /// <summary>
        /// Gets the activity usable Resource list.
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <returns>Resource List.</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        ResourceIdentityCollection GetActivityUsableResources(string sessionId, JobActivityIdentity jobActivityIdentity);

        /// <summary>
        /// Generates work summary based on the set filter values.
        /// </summary>
        /// <param name="sessionId">Unique Id to track each request sent to the Integration Services</param>
        /// <param name="filter">Filter, which will be used to generate the WorkSummary.</param>
        /// <returns>A WorkSummary instance, which holds information on the active and to be completed activities for the set filter.</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        WorkSummary GetWorkSummary(string sessionId, WorkSummaryFilter filter);


        /// <summary>
        /// Completes the activity and progress.
        /// </summary>
        /// <param name="sessionId">Unique ID to track request sent to the integration services.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="jobActivityOutput">The job activity output.</param>
        /// <returns>Job Progress Output</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        JobProgressOutput CompleteActivityAndProgress(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput);

        /// <summary>
        /// Creates the alert activity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="alertActivity">The alert activity.</param>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        void CreateAlertActivity(string sessionId, AlertActivity alertActivity);

        /// <summary>
        /// Resets the taken activities.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="activitiesToReset">The activities to reset.</param>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        void ResetTakenActivities(string sessionId, JobActivityIdentityCollection activitiesToReset);

        /// <summary>
        /// Takes the next activity from the current resource's default work queue.
        /// </summary>
        /// <param name="sessionId">The session id associated with the service call.</param>
        /// <param name="filter">Activity queue filter.</param>
        /// <returns>The next activity in the work queue</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        NextActivity TakeNextActivity2(string sessionId, TakeNextActivityFilter filter);

        /// <summary>
        /// Takes the next activity from the current resource's work queue.
        /// </summary>
        /// <param name="sessionId">The session id associated with the service call.</param>
        /// <param name="useCombinedWorkQueue">if set to <c>true</c> [use combined work queue].</param>
        /// <returns>The next activity in the work queue.</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        NextActivity TakeNextActivity(string sessionId, Boolean useCombinedWorkQueue);

        /// <summary>
        /// Completes an activity with documents and progresses the job forward.
        /// </summary>
        /// <param name="sessionId">Unique ID to track each request sent to the integration services.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="jobActivityWithDocumentsOutput">The job activity output.</param>
        /// <returns>Job Progress Output</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        JobProgressOutput CompleteActivityWithDocumentsAndProgress(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityWithDocumentsOutput jobActivityWithDocumentsOutput);

        /// <summary>
        /// Completes a pending activity and documents.
        /// </summary>
        /// <param name="sessionId">The session id associated with the service call.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="jobActivityWithDocumentsOutput">The job activity with documents output.</param>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        void CompletePendingActivityWithDocuments(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityWithDocumentsOutput jobActivityWithDocumentsOutput);

        /// <summary>
        /// Gets the work queue2.
        /// </summary>
        /// <param name="sessionId">The session id associated with the service call.</param>
        /// <param name="jobActivityFilter">The job activity filter.</param>
        /// <returns>Work Queue2</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        WorkQueue2 GetWorkQueue2(string sessionId, JobActivityFilter3 jobActivityFilter);

        /// <summary>
        /// Partially completes the activity.
        /// </summary>
        /// <param name="sessionId">Unique ID to track request sent to the integration services.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="jobActivityOutput">The job activity output.</param>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        void PartiallyCompleteActivity(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput);

        /// <summary>
        /// Gets the job activity information2.
        /// </summary>
        /// <param name="sessionId">The session id associated with the service call.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="simulationId">The simulation id.</param>
        /// <returns>Job Activity Info 2</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        JobActivityInfo2 GetJobActivityInfo2(string sessionId, JobActivityIdentity2 jobActivityIdentity, string simulationId);

        /// <summary>
        /// Gets the activities2.
        /// </summary>
        /// <param name="sessionId">The session id associated with the service call.</param>
        /// <param name="jobActivityFilter">The job activity filter.</param>
        /// <returns>Activity List.</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        ActivityList GetActivities2(string sessionId, JobActivityFilter3 jobActivityFilter);

        /// <summary>
        /// Gets the activities summary.
        /// </summary>
        /// <param name="sessionId">The session id associated with the service call.</param>
        /// <param name="activitySummaryFilter">The activity summary filter.</param>
        /// <returns>Activities summary.</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        JobActivitiesSummaryCollection GetActivitiesSummary(string sessionId, JobActivitySummaryFilter activitySummaryFilter);

        /// <summary>
        /// Gets the activity email settings.
        /// </summary>
        /// <param name="sessionId">The session id associated with the service call.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="nodeIdentity">The node identity.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <returns>Activity notification.</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        ActivityNotification GetActivityEmailSettings(string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity, JobIdentity jobIdentity);

        /// <summary>
        /// Gets the job activity information3.
        /// </summary>
        /// <param name="sessionId">The session id associated with the service call.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <returns>Job Activity Info 3</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        JobActivityInfo3 GetJobActivityInfo3(string sessionId, JobActivityIdentity2 jobActivityIdentity);

        /// <summary>
        /// Gets the job activity information as a JobActivityInfo4 for an activity identified by a
        /// JobActivityIdentity2, the same identity type that GetJobActivityInfo2 and
        /// GetJobActivityInfo3 take, but without the simulation id that GetJobActivityInfo2
        /// accepts. Because the OperationContract sets no Name, WCF builds the operation's wire
        /// name and action from the method name, so renaming this method or changing its parameters
        /// breaks clients already built against the contract; a new shape should be added as a
        /// further numbered operation, as the 2, 3 and 4 variants here are. Failures reach the
        /// caller as a fault carrying CustomExceptionDetail, as with every other operation in this
        /// service.
        /// </summary>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        JobActivityInfo4 GetJobActivityInfo4(string sessionId, JobActivityIdentity2 jobActivityIdentity);

        /// <summary>
        /// Generates work summary based on the set filter values.
        /// </summary>
        /// <param name="sessionId">Unique Id to track each request sent to the Integration Services</param>
        /// <param name="filter">Filter, which will be used to generate the WorkSummary.</param>
        /// <returns>A WorkSummary instance, which holds information on the active and to be completed activities for the set filter.</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        WorkSummary GetWorkSummary2(string sessionId, WorkSummaryFilter2 filter);

        /// <summary>
        /// Gets the work queue with query.
        /// </summary>
        /// <param name="sessionId">The session id associated with the service call.</param>
        /// <param name="useDefaultQuery">if set to <c>true</c> [use default query].</param>
        /// <param name="queryIdentity">The query identity.</param>
        /// <param name="jobActivityFilter">The job activity filter.</param>
        /// <returns>WorkQueueQueryResult object with fetched activities.</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        WorkQueueQueryResult GetWorkQueueWithQuery(string sessionId, Boolean useDefaultQuery, QueryIdentity queryIdentity, JobActivityQueryFilter jobActivityFilter);

        /// <summary>
        /// Gets the work queue with query2.
        /// </summary>
        /// <param name="sessionId">The session id associated with the service call.</param>
        /// <param name="useDefaultQuery">if set to <c>true</c> [use default query].</param>
        /// <param name="queryIdentity">The query identity.</param>
        /// <param name="jobActivityFilter">The job activity filter.</param>
        /// <returns>WorkQueueQueryResult2 object with fetched activities.</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        WorkQueueQueryResult2 GetWorkQueueWithQuery2(string sessionId, Boolean useDefaultQuery, QueryIdentity queryIdentity, JobActivityQueryFilter jobActivityFilter);

        /// <summary>
        /// Returns activities based on query
        /// </summary>
        /// <param name="sessionId">The session id associated with the service call.</param>
        /// <param name="useDefaultQuery">if set to <c>true</c> [use default query].</param>
        /// <param name="queryIdentity">The query identity.</param>
        /// <param name="jobActivityFilter">The job activity filter.</param>
        /// <returns>ActivityQueryResult object with fetched activities.</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        ActivityQueryResult GetActivitiesWithQuery(string sessionId, Boolean useDefaultQuery, QueryIdentity queryIdentity, JobActivityQueryFilter jobActivityFilter);

        /// <summary>
        /// Gets the activities with query and filter.
        /// </summary>
        /// <param name="sessionId">The session id associated with the service call.</param>
        /// <param name="queryIdentity">The query identity.</param>
        /// <param name="activityFieldValue">The activity field value.</param>
        /// <returns>ActivityQueryResult2 object with fetched activities.</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        ActivityQueryResult2 GetActivitiesWithQueryAndFilter(string sessionId, QueryIdentity queryIdentity, ActivityFieldValue activityFieldValue);

        /// <summary>
        /// Gets the activities with query and merged filter.
        /// </summary>
        /// <param name="sessionId">The session id associated with the service call.</param>
        /// <param name="queryIdentity">The query identity.</param>
        /// <param name="activityFilterOverride">The activity filter override.</param>
        /// <returns>ActivityQueryResult2 with fetched activities.</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        ActivityQueryResult2 GetActivitiesWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity, JobActivityFilterOverride activityFilterOverride);

        /// <summary>
        /// Gets the activities count with query and merged filter.
        /// </summary>
        /// <param name="sessionId">The session id associated with the service call.</param>
        /// <param name="queryIdentity">The query identity.</param>
        /// <param name="activityFilterOverride">The activity filter override.</param>
        /// <returns>Returns the activities count</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        Int32 GetActivitiesCountWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity, JobActivityFilterOverride activityFilterOverride);

        /// <summary>
        /// Gets the activities count with query.
        /// </summary>
        /// <param name="sessionId">The session id associated with the service call.</param>
        /// <param name="queryIdentity">The query identity.</param>
        /// <param name="jobActivityFilter">The job activity filter.</param>
        /// <returns>Returns the activities count</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        Int32 GetActivitiesCountWithQuery(string sessionId, QueryIdentity queryIdentity, JobActivityQueryFilter jobActivityFilter);

        /// <summary>
        /// Gets the activities aggregate with query.
        /// </summary>
        /// <param name="sessionId">The session id associated with the service call.</param>
        /// <param name="queryIdentity">The query identity.</param>
        /// <param name="jobActivityFilter">The job activity filter.</param>
        /// <param name="aggregateType">Type of the aggregate.</param>
        /// <param name="aggregateStandardField">The aggregate standard field.</param>
        /// <param name="aggregateMetadataField">The aggregate metadata field.</param>
        /// <returns>Activity Aggregate</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        Object GetActivitiesAggregateWithQuery(string sessionId, QueryIdentity queryIdentity, JobActivityQueryFilter jobActivityFilter, Int16 aggregateType, Int16 aggregateStandardField, String aggregateMetadataField);

        /// <summary>
        /// Gets the summary for a specified query and group by field.
        /// </summary>
        /// <param name="sessionId">The session.</param>
        /// <param name="queryIdentity">The query identity.</param>
        /// <param name="groupByField">Filter for the activities.</param>
        /// <returns>The Activities Summary Results.</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        ActivitiesSummaryResults GetActivitiesSummaryWithQuery(string sessionId, QueryIdentity queryIdentity, ActivityField groupByField);

        /// <summary>
        /// Gets the activities with query2.
        /// </summary>
        /// <param name="sessionId">The session.</param>
        /// <param name="useDefaultQuery">if set to <c>true</c> [use default query].</param>
        /// <param name="queryIdentity">The query identity.</param>
        /// <param name="jobActivityFilter">The job activity filter.</param>
        /// <returns>ActivityQueryResult2 object with fetched activity</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        ActivityQueryResult2 GetActivitiesWithQuery2(string sessionId, Boolean useDefaultQuery, QueryIdentity queryIdentity, JobActivityQueryFilter jobActivityFilter);

        /// <summary>
        /// Gets the work queue count with query.
        /// </summary>
        /// <param name="sessionId">The session id associated with the service call.</param>
        /// <param name="queryIdentity">The query identity.</param>
        /// <param name="jobActivityFilter">The job activity filter.</param>
        /// <returns>Returns Count</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        Int32 GetWorkQueueCountWithQuery(string sessionId, QueryIdentity queryIdentity, JobActivityQueryFilter jobActivityFilter);

        #endregion

        #region Integration

        /// <summary>
        /// Generates the SDK json payload.
        /// </summary>
        /// <param name="sessionId">The session.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="nodeId">The node identity.</param>
        /// <param name="associatedCaseIdentity">The associated case identity.</param>
        /// <returns>Returns <see cref="JsonPayload"/> object.</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        JsonPayload GenerateSdkJsonPayload(string sessionId, string methodName, ProcessIdentity processIdentity, Int16 nodeId, CaseIdentity associatedCaseIdentity);

        /// <summary>
        /// Generates the rest SDK json payload.
        /// </summary>
        /// <param name="sessionId">The session.</param>
        /// <param name="serviceUrl">The service URL word after api/caseworker.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="nodeId">The node identifier.</param>
        /// <param name="associatedCaseIdentity">The associated case identity.</param>
        /// <returns>Returns <see cref="JsonPayload"/> object.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "1#", Justification = "Relative URL, fine as per SDK request")]
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        JsonPayload GenerateRestSdkJsonPayload(string sessionId, string serviceUrl, ProcessIdentity processIdentity, Int16 nodeId, CaseIdentity associatedCaseIdentity);

        #endregion

        /// <summary>
        /// Gets the summary for a specified query, group by field and merged filter.
        /// </summary>
        /// <param name="sessionId">The session id associated with the service call.</param>
        /// <param name="queryIdentity">The query identity.</param>
        /// <param name="groupByField">The field to group the activities by.</param>
        /// <param name="activityFilterOverride">The activity filter override.</param>
        /// <returns>The Activities Summary Results.</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        ActivitiesSummaryResults GetActivitiesSummaryWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity, ActivityField groupByField, JobActivityFilterOverride activityFilterOverride);

        /// <summary>
        /// Gets the activities aggregate with query and merged filter.
        /// </summary>
        /// <param name="sessionId">The session id associated with the service call.</param>
        /// <param name="queryIdentity">The query identity.</param>
        /// <param name="aggregateType">Type of the aggregate.</param>
        /// <param name="aggregateStandardField">The aggregate standard field.</param>
        /// <param name="aggregateMetadataField">The aggregate metadata field.</param>
        /// <param name="activityFilterOverride">The activity filter override.</param>
        /// <returns>Activity Aggregate</returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomExceptionDetail))]
        Object GetActivitiesAggregateWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity, Int16 aggregateType, Int16 aggregateStandardField, String aggregateMetadataField, JobActivityFilterOverride activityFilterOverride);
    }
}
