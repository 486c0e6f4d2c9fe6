namespace DalsaTix.Core.Activities
{
    using System;
    using System.Collections.Generic;
    using System.Transactions;
    using Agility.Common.Validation;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.BusinessCalendars;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Events;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Milestones;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Queries;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.WorkQueueDefinitions;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.Resource;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.WorkQueue;
    using FieldFilterInfo = DalsaTix.Core.Model.VirtualFolders.FieldFilterInfo;

    /// <summary>
    /// Helper for job activities.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
    public class ActivityReader
    {
        /// <summary>
        /// Get Work Queue Information for the specified Resource.
        /// </summary>
        /// <param name="resource">The Resource for which the Work Queue information is to be fetched.</param>
        /// <param name="activityFilter">The Job Activity Filter to be used for fetching Work Queue.</param>
        /// <returns>The Work Queue for the specified Resource.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design", 
            "CA1062:Validate arguments of public methods", 
            MessageId = "activityFilter.WorkQueueDefinition", 
            Justification = "False Positive.Is already validated by validator.ValidateForNotNull call.")]
        public WorkQueue GetWorkQueue(ResourceIdentity resource, JobActivityFilter activityFilter)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("activityFilter", activityFilter);

            WorkQueue info = new WorkQueue();
            ServerReader readerServer = new ServerReader();
            ServerSettings settings = readerServer.GetServerDataUsedByServicesAndController();

            // The caller's filter is changed in place, so the capped count is still there after
            // this method returns. For example, a request for 1000 rows with a server limit of 500
            // leaves MaxActivitiesCount at 500. A request at or below the limit is left as it is.
            if (activityFilter.MaxActivitiesCount > settings.MaxActivityRowsToRetrieve)
            {
                // The cast narrows the server setting to int. This cannot lose information here,
                // because the branch runs only when the setting is below an int value that is
                // already held.
                activityFilter.MaxActivitiesCount = (int)settings.MaxActivityRowsToRetrieve;
            }

            // This check runs against the WorkQueueDefinition the caller supplied. The stored
            // definition that replaces it further down is not checked again.
            ValidationExecutor.ValidateExtendWorkQueueParameters(activityFilter.WorkQueueDefinition, activityFilter.FieldFilter);
            // If the score filter has entries, this can switch UseScoreFilter on before the filter
            // is validated. A caller who sends entries without setting the flag still gets them
            // applied.
            this.ValidateScoreFilter(activityFilter);

            // activityFilter was already checked for null at the top of the method, so this block
            // always runs.
            if (activityFilter != null)
            {
                this.ValidateJobActivityFilter(activityFilter);
            }

            // Each Use flag is worked out from whether its value is present, which overrides
            // whatever the caller set. A StartDateTime of null means no start date filter, and a
            // JobState of null or "" means no job state filter.
            activityFilter.UseStartDate = (activityFilter.StartDateTime.HasValue) ? true : false;
            activityFilter.UseStartPendingTime = (activityFilter.StartPendingTime.HasValue) ? true : false;
            activityFilter.UseJobState = (string.IsNullOrEmpty(activityFilter.JobState) == false) ? true : false;
            activityFilter.UseActivityName = (string.IsNullOrEmpty(activityFilter.ActivityName) == false) ? true : false;
            // This method always asks for the extended work queue, laid out as standard, with up
            // to 30 definition fields. GetWorkQueueUsingActivityName asks for 10.
            activityFilter.ExtendedWorkQueueAsStandard = true;
            activityFilter.MaximumWorkQueueDefinitionFieldCount = 30;
            activityFilter.ReturnJobRag = true;
            activityFilter.ReturnStatus = true;
            activityFilter.ReturnActivityRag = true;
            activityFilter.ReturnPendingTime = true;
            // ReturnActivityRag was set to true on the line above, so additional information is
            // always returned here.
            activityFilter.ReturnAdditionalInformation = activityFilter.ReturnActivityRag;
            activityFilter.ReturnCustomData = true;
            // ResourceId must not be null, because its Id is read directly. When the caller names
            // a resource in the filter, that resource is kept and the combined work queue is
            // switched off.
            if (!string.IsNullOrEmpty(activityFilter.ResourceId.Id))
            {
                activityFilter.UseCombinedWorkQueue = false;
            }
            else
            {
                // When the filter names no resource, the work queue is read for the resource
                // passed in. UseCombinedWorkQueue then keeps the caller's value.
                activityFilter.ResourceId = resource;
            }

            // Category must not be null, because its Id is read directly. An empty or null Id
            // switches off the category filter.
            activityFilter.UseCategory = (string.IsNullOrEmpty(activityFilter.Category.Id) == false) ? true : false;
            // UseResourceId is always on, because the filter's ResourceId was either given by the
            // caller or filled in just above.
            activityFilter.UseResourceId = true;
            activityFilter.GetEmbeddedJobs = false;
            activityFilter.ReturnResourceProcessSkill = false;
            activityFilter.ReturnActivityExpectedDuration = false; 
            // LoanResource is optional. When it is null, UseLoanResource keeps whatever value the
            // caller set.
            if (activityFilter.LoanResource != null)
            {
                activityFilter.UseLoanResource = (string.IsNullOrEmpty(activityFilter.LoanResource.Id) == false) ? true : false;
            }

            // A definition given only by Id is replaced with the full stored definition. The
            // repository then works from the stored fields, not from what the caller sent.
            if ((activityFilter.WorkQueueDefinition != null) && (!string.IsNullOrEmpty(activityFilter.WorkQueueDefinition.Id)))
            {
                IWorkQueueDefinitionRepository reader = RepositoryFactory.CreateWorkQueueDefinitionRepository();
                activityFilter.WorkQueueDefinition = reader.GetWorkQueueDefinition(activityFilter.WorkQueueDefinition.Identity);
            }

            // With TransactionScopeOption.Suppress, the read runs with no ambient transaction, so
            // it does not enlist in a transaction the caller may hold. Complete on a suppressed
            // scope commits nothing. It only closes the scope in the usual way.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                info = RepositoryFactory.CreateActivityRepository().GetWorkQueue(resource, activityFilter);

                scope.Complete();
            }

            return info;
        }

        /// <summary>
        /// Gets the activities of the resource's work queue that match the filter, read outside
        /// any ambient transaction.
        /// </summary>
        /// <param name="resource">The resource whose activities are read.</param>
        /// <param name="activityFilter">The activity filter.</param>
        /// <returns>The matching activities.</returns>
        public JobActivities GetActivities(ResourceIdentity resource, JobActivityFilter activityFilter)
        {
            JobActivities result = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateActivityRepository().GetActivities(resource, activityFilter);
                scope.Complete();
            }

            return result;
        }

        /// <summary>
        /// Gets the activities of the case's jobs that match the filter, read outside any ambient
        /// transaction.
        /// </summary>
        /// <param name="resource">The resource reading the activities.</param>
        /// <param name="caseIdentity">The case.</param>
        /// <param name="activityFilter">The activity filter.</param>
        /// <returns>The matching activities.</returns>
        public JobActivities GetActivitiesForCase(ResourceIdentity resource, DalsaTix.Core.Model.CaseProcesses.CaseIdentity caseIdentity, JobActivityFilter activityFilter)
        {
            JobActivities result = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateActivityRepository().GetActivitiesForCase(resource, caseIdentity, activityFilter);
                scope.Complete();
            }

            return result;
        }

        /// <summary>
        /// gets the activity's details
        /// </summary>
        /// <param name="jobActivityIdentity">The Job Activity Identity.</param>
        /// <returns>LiveActivity object</returns>
        public LiveActivity GetLiveActivity(JobActivityIdentity jobActivityIdentity)
        {
            // The result is whatever the repository returns, including null. No argument check is
            // made here.
            LiveActivity result = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateActivityRepository().GetLiveActivity(jobActivityIdentity);
                scope.Complete();
            }

            return result;
        }

        /// <summary>
        /// Gets the activity settings.
        /// </summary>
        /// <param name="activityIdentity">The activity identity.</param>
        /// <returns>ActivitySettings object</returns>
        public ActivitySettings GetCaptureActivitySettings(ProcessActivityIdentity activityIdentity)
        {
            ActivitySettings result = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateActivityRepository().GetCaptureActivitySettings(activityIdentity);

                scope.Complete();
            }

            return result;
        }

        /// <summary>
        /// Gets the Pending Activities (Activities in suspended state) for a specified job.
        /// </summary>
        /// <param name="jobIdentity">JobIdentiy identifying the job for which pending activities are to be fetched.</param>
        /// <param name="activityTypeFilters">ActivityTypeFilters</param>
        /// <returns>A collection of JobActivitySummary describing the pending activities. Null if there are no 
        /// activities in the suspended state.</returns>
        public JobActivitySummaryCollection GetPendingActivitiesForJob(JobIdentity jobIdentity, ActivityTypeFilters activityTypeFilters)
        {
            // As the summary describes, the result may be null when no activity is suspended.
            // Callers must check for null rather than for an empty collection.
            JobActivitySummaryCollection jobActivitySummaryCollection = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                jobActivitySummaryCollection = RepositoryFactory.CreateActivityRepository().GetPendingActivitiesForJob(jobIdentity, activityTypeFilters);

                scope.Complete();
            }

            return jobActivitySummaryCollection;
        }

        /// <summary>
        /// Gets all Activities for resource and given job that are in the specified status, but (for individual) does not return Activities that
        /// already have been taken by somebody else.
        /// </summary>
        /// <param name="resource">Resource identifier</param>
        /// <param name="jobIdentity">Job identifier</param>
        /// <param name="status">LiveActivityStatus</param>
        /// <returns>A Collection of JobActivityDetails describing the activities that have been taken from an specified job with the specified status.</returns>
        public JobActivityIdentityCollection GetActivitiesForUserForJobWithStatus(ResourceIdentity resource, JobIdentity jobIdentity, LiveActivityStatus status)
        {
            // The new collection is replaced by the repository result, so the value returned is
            // the repository's and may be null.
            JobActivityIdentityCollection jobActivityIdentityCollection = new JobActivityIdentityCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                jobActivityIdentityCollection = RepositoryFactory.CreateActivityRepository().GetActivitiesForUserForJobWithStatus(resource, jobIdentity, status);

                scope.Complete();
            }

            return jobActivityIdentityCollection;
        }

        /// <summary>
        /// Gets all Activities for resource that are in the specified status, but (for individual) does not return Activities that
        /// already have been taken by somebody else.
        /// </summary>
        /// <param name="resource">Resource identifier</param>
        /// <param name="status">LiveActivityStatus</param>
        /// <returns>A Collection of JobActivityDetails describing the activities that have been given Resource and specified status.</returns>
        public JobActivityIdentityCollection GetAllActivitiesWithStatusForUser(ResourceIdentity resource, LiveActivityStatus status)
        {
            JobActivityIdentityCollection jobActivityIdentityCollection = new JobActivityIdentityCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                jobActivityIdentityCollection = RepositoryFactory.CreateActivityRepository().GetAllActivitiesWithStatusForUser(resource, status);

                scope.Complete();
            }

            return jobActivityIdentityCollection;
        }

        /// <summary>
        ///  Gets activities for a given job's readonly activities for a supervisor.
        /// </summary>
        /// <param name="resourceIdentity">Resource identifier</param>
        /// <param name="jobIdentity">Job identifier</param>
        /// <param name="status">LiveActivityStatus</param>
        /// <returns>A Collection of JobActivityDetails describing the activities for the given job's readonly activities for a supervisor.</returns>
        public JobActivityIdentityCollection GetReadOnlyActivitiesForSupervisor(ResourceIdentity resourceIdentity, JobIdentity jobIdentity, LiveActivityStatus status)
        {
            JobActivityIdentityCollection jobActivityIdentityCollection = new JobActivityIdentityCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                jobActivityIdentityCollection = RepositoryFactory.CreateActivityRepository().GetReadOnlyActivitiesForSupervisor(resourceIdentity, jobIdentity, status);
                scope.Complete();
            }

            return jobActivityIdentityCollection;
        }

        /// <summary>
        /// Get Job Activities using Status
        /// </summary>
        /// <param name="jobIdentity">The job identity</param>
        /// <param name="status">Activity status</param>
        /// <returns>JobActivityIdentityCollection</returns>
        public JobActivityIdentityCollection GetActivitiesForJobWithStatusMinInfo(JobIdentity jobIdentity, LiveActivityStatus status)
        {
            JobActivityIdentityCollection jobActivityIdentityCollection = new JobActivityIdentityCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                jobActivityIdentityCollection = RepositoryFactory.CreateActivityRepository().GetActivitiesForJobWithStatusMinInfo(jobIdentity, status);
                scope.Complete();
            }

            return jobActivityIdentityCollection;
        }

        /// <summary>
        /// Returns the job and sequence for an activity with the supplied node name.
        /// </summary>
        /// <param name="jobActivity">JobActivity</param>
        /// <returns>JobActivity</returns>
        public JobActivityIdentity GetInfoForLiveActivityUsingNodeName(JobActivityIdentity jobActivity)
        {
            // The repository fills the passed identity in place. The same object is returned, so
            // the caller's instance is changed too.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                RepositoryFactory.CreateActivityRepository().GetInfoForLiveActivityUsingNodeName(jobActivity);

                scope.Complete();
            }

            return jobActivity;
        }

        /// <summary>
        /// Gets the EP Count for activity using nodeId.
        /// </summary>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <returns>EP Count</returns>
        public short GetEPCountForActivityUsingNodeId(JobActivityIdentity jobActivityIdentity)
        {
            // Starts at 0 and is overwritten by the repository count.
            short activityEPCount = 0;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                activityEPCount = RepositoryFactory.CreateActivityRepository().GetEPCountForActivityUsingNodeId(jobActivityIdentity);
                scope.Complete();
            }

            return activityEPCount;
        }

        /// <summary>
        /// Returns the job and sequence for an activity with the supplied node name.
        /// </summary>
        /// <param name="jobActivity">JobActivity</param>
        /// <returns>JobActivity</returns>
        public JobActivityIdentity GetInfoForLiveActivityUsingNodeNameAndProcess(JobActivityIdentity jobActivity)
        {
            // Like GetInfoForLiveActivityUsingNodeName, but the lookup also filters on the process.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The repository fills jobActivity in place, and that same instance is returned.
                RepositoryFactory.CreateActivityRepository().GetInfoForLiveActivityUsingNodeNameAndProcess(jobActivity);

                scope.Complete();
            }

            return jobActivity;
        }

        /// <summary>
        /// Gets all Activities using Resource ID
        /// </summary>
        /// <param name="resourceId">The Resource ID for which the Activities has to be retrieved</param>
        /// <returns>All Activities for the Resource</returns>
        public JobActivitySummaryCollection RetrieveAllTakenActivitiesForResource(string resourceId)
        {
            JobActivitySummaryCollection jobActivitySummaryCollection = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                jobActivitySummaryCollection = RepositoryFactory.CreateActivityRepository().RetrieveAllTakenActivitiesForResource(resourceId);

                scope.Complete();
            }

            return jobActivitySummaryCollection;
        }

        /// <summary>
        /// Gets the work queues for an auto Activity.
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param> 
        /// <returns>Auto WorkQueues</returns>
        public JobActivitySummaryCollection GetAutoActivities(JobActivityFilter activityFilter)
        {
            // The empty collection is replaced by the repository result.
            JobActivitySummaryCollection autoWorkQueues = new JobActivitySummaryCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                autoWorkQueues = RepositoryFactory.CreateActivityRepository().GetAutoActivities(activityFilter);

                scope.Complete();
            }

            return autoWorkQueues;
        }

        /// <summary>
        /// Returns all the completed activities by the given Resource
        /// </summary>
        /// <param name="resourceIdentity">The Resource Identity</param>
        /// <param name="useLiveDatabase">If true, it uses live database</param>
        /// <param name="date">The date which the Activity</param>
        /// <param name="definitionId">The definition identifier.</param>
        /// <returns>Collection of completed activities</returns>
        public JobHistoryCollection GetActivitiesCompletedByResource(ResourceIdentity resourceIdentity, bool useLiveDatabase, DateTime? date, string definitionId)
        {
            // The empty collection is replaced by the repository result once the arguments have
            // passed their checks.
            JobHistoryCollection completedActivityCollection = new JobHistoryCollection();

            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            // The resource identity must carry a non-empty Id, because only the Id is passed on to
            // the job repository.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceIdentity.Id);

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The live or history store is chosen by useLiveDatabase. A null date and
                // definitionId are passed through to the repository unchanged.
                completedActivityCollection = RepositoryFactory.CreateJobRepository().GetActivitiesCompletedByResource(resourceIdentity.Id, useLiveDatabase, date, definitionId);

                scope.Complete();
            }

            return completedActivityCollection;
        }

        /// <summary>
        /// Returns the live activity summary
        /// </summary>
        /// <param name="jobActivityIdentity">Job Node Identiy</param>
        /// <returns>LiveActivitySummary</returns>
        public LiveActivitySummary GetLiveActivitySummary(JobActivityIdentity jobActivityIdentity)
        {
            // The name given in the check is "jobNodeIdentity", so that is the name an exception
            // for a null argument reports.
            ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobActivityIdentity);
            LiveActivitySummary liveActivitySummary = null;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                liveActivitySummary = RepositoryFactory.CreateActivityRepository().GetLiveActivitySummary(jobActivityIdentity);

                // Working times are worked out only when the global business calendar setting is
                // on and the activity is not automatic. Otherwise the summary is returned as the
                // repository gave it.
                if (liveActivitySummary != null && DalsaTix.Core.Model.GlobalSettings.UseBusinessCalendar && !Enums.IsActivityAutomatic(liveActivitySummary.ActivityType))
                {
                    BusinessCalendar calendar = new BusinessCalendar();
                    long seconds = 0;

                    // The calendar is read in its own suppressed scope. That scope is disposed
                    // without Complete, which has no transactional effect when the scope is
                    // suppressed.
                    using (TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
                    {
                        calendar.ReadFromSharedProperties();
                    }

                    // The outer condition already requires a non-null summary, so this check
                    // always passes here.
                    if (liveActivitySummary != null)
                    {
                        // Working time spent is measured only for a taken activity. Without a
                        // TakenTime, WorkingTimeSpentInSeconds keeps the repository's value.
                        if (liveActivitySummary.TakenTime.HasValue)
                        {
                            // This measures working seconds from the time the activity was taken
                            // until the local time now, and writes them into seconds by ref. For
                            // example, one full 8 hour working day between the two times gives
                            // 28800.
                            calendar.GetWorkingSecondsBetweenDates(liveActivitySummary.TakenTime.Value, DateTime.Now, ref seconds);

                            // Convert.ToInt32 throws OverflowException above Int32.MaxValue. That
                            // is about 68 years of working seconds, so in practice the conversion
                            // fits.
                            liveActivitySummary.WorkingTimeSpentInSeconds = Convert.ToInt32(seconds);
                        }
                    }

                    // The same null check repeats, so this block runs whenever the outer condition
                    // held.
                    if (liveActivitySummary != null)
                    {
                        if (liveActivitySummary.TakenTime.HasValue)
                        {
                            // Pending working time needs both times, because it is measured from
                            // PendingTime up to TakenTime. With either missing,
                            // WorkingPendingTimeInSecs keeps the repository's value.
                            if (liveActivitySummary.PendingTime.HasValue)
                            {
                                // The start comes first and the end second, matching the call
                                // above. The seconds variable is reused, and the calendar writes a
                                // new value into it by ref.
                                calendar.GetWorkingSecondsBetweenDates(liveActivitySummary.PendingTime.Value, liveActivitySummary.TakenTime.Value, ref seconds);

                                liveActivitySummary.WorkingPendingTimeInSecs = Convert.ToInt32(seconds);
                            }
                        }
                    }
                }

                scope.Complete();
            }

            return liveActivitySummary;
        }

        /// <summary>
        /// Returns the count of activities in a process with the specified status excluding the activity with the given jobActivityIdentity
        /// </summary>
        /// <param name="jobActivityIdentity">Job Node Identity</param>
        /// <param name="status">Node Status</param>
        /// <returns>int</returns>
        public int GetNumberOfActivitiesInProcessWithStatusExceptNodeId(JobActivityIdentity jobActivityIdentity, LiveActivityStatus status)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            // Starts at 0 and is overwritten by the repository count.
            int count = 0;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                count = RepositoryFactory.CreateActivityRepository().GetNumberOfActivitiesInProcessWithStatusExceptNodeId(jobActivityIdentity, status);

                scope.Complete();
            }

            return count;
        }

        /// <summary>
        /// Returns the process activity summary
        /// </summary>
        /// <param name="processActivityIdentity">Process Node Identity</param>
        /// <returns>ProcessActivitySummary</returns>
        public ProcessActivitySummary GetProcessActivitySummary(ProcessActivityIdentity processActivityIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processActivityIdentity", processActivityIdentity);
            ProcessActivitySummary processActivitySummary = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                processActivitySummary = RepositoryFactory.CreateActivityRepository().GetProcessActivitySummary(processActivityIdentity);

                scope.Complete();
            }

            return processActivitySummary;
        }

        /// <summary>
        /// Returns the count of activities in a job with the specified status excluding the activity with the given processActivityIdentity
        /// </summary>
        /// <param name="jobActivityIdentity">Process Node Identity</param>
        /// <param name="status">Node Status</param>
        /// <returns>int</returns>
        public int GetNumberOfActivitiesInJobWithStatusExceptNodeId(JobActivityIdentity jobActivityIdentity, LiveActivityStatus status)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            int count = 0;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                count = RepositoryFactory.CreateActivityRepository().GetNumberOfActivitiesInJobWithStatusExceptNodeId(jobActivityIdentity, status);

                scope.Complete();
            }

            return count;
        }

        /// <summary>
        /// Gets the number of activities using criteria
        /// </summary>
        /// <param name="usingJobId">If set to <c>true</c> [using job id].</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="usingStatus">If set to <c>true</c> [using status].</param>
        /// <param name="status">The status.</param>
        /// <returns>
        /// Int32
        /// </returns>
        public int GetNumberOfActivitiesUsingCriteria(bool usingJobId, JobIdentity jobIdentity, bool usingStatus, LiveActivityStatus status)
        {
            // No argument check is made. With usingJobId false, jobIdentity is passed on as it is,
            // even when it is null.
            int activityCount = 0;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                activityCount = RepositoryFactory.CreateActivityRepository().GetNumberOfActivitiesUsingCriteria(usingJobId, jobIdentity, usingStatus, status);

                scope.Complete();
            }

            return activityCount;
        }

        /// <summary>
        /// Gets the activities from Activity User
        /// </summary>
        /// <param name="jobActivityUserFilter">The activity filter object.</param>
        /// <returns>JobActivityIdentityCollection</returns>
        public JobActivityIdentityCollection GetJobActivitiesForUser(JobActivityUserFilter jobActivityUserFilter)
        {
            // The repository result is returned as it is, which may be null.
            JobActivityIdentityCollection result = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateActivityRepository().GetJobActivitiesForUser(jobActivityUserFilter);

                scope.Complete();
            }

            return result;
        }

        /// <summary>
        /// Gets the Resources associated with the given activity.
        /// </summary>
        /// <param name="jobActivityIdentity">Job activity identity</param>
        /// <param name="retrieveResourceNameAndType">If set to <c>true</c> retrieves the Resource name and type.</param>
        /// <returns>
        /// Identity of Resources that are associated with the given activity
        /// </returns>
        public ResourceIdentityCollection GetLiveUsableResources(JobActivityIdentity jobActivityIdentity, bool retrieveResourceNameAndType)
        {
            // The repository adds the resources into this collection, so it must exist before the
            // call.
            ResourceIdentityCollection resourceIdentities = new ResourceIdentityCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The returned flag is not used. The third argument is always false here, and only
                // the filled collection is returned.
                bool emptyResourceNames = RepositoryFactory.CreateActivityRepository().GetLiveUsableResources(jobActivityIdentity, resourceIdentities, false, retrieveResourceNameAndType);

                scope.Complete();
            }

            return resourceIdentities;
        }

        /// <summary>
        /// Checks whether the Resource is excluded from taking the activity.
        /// </summary>
        /// <param name="resourcesString">The resources as string.</param>
        /// <param name="jobActivity">The job activity identity.</param>
        /// <returns>
        /// true/false
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "ok")]
        public bool IsExcludedFromActivity(string resourcesString, JobActivityIdentity jobActivity)
        {
            // The result is returned from inside the using block, after Complete. The scope is
            // disposed as the method leaves.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                bool result = RepositoryFactory.CreateActivityRepository().IsExcludedFromActivity(resourcesString, jobActivity);

                scope.Complete();

                return result;
            }
        }

        /// <summary>
        /// Returns true if the resource is valid for the activity
        /// </summary>
        /// <param name="jobActivityIdentity">Job Activity Identity</param>
        /// <param name="resource">for which the information should be checked. Pass system resource in checkDebugMode is true</param>
        /// <param name="associatedResourceGroups">Resource Group information.Resource groups of supplied resource, when supplied resource is a user Resource.
        /// Else pass empty ResourceIdentity collection.No need to retrieve resource group of passed resource as it is made optional here to improve performance</param>
        /// <param name="getNameAndType">IF true gets the Resource name</param>
        /// <param name="validateResource">if set to <c>true</c> [validate Resource].</param>
        /// <param name="testDebugMode">IF set to true compares all passed resource against the activity Resource and excludes those that are 
        /// not associated with the activity.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design", 
            "CA1026:DefaultParametersShouldNotBeUsed", 
            Justification = "Default parameter is required")]
        public void ValidateActivityResources(
            JobActivityIdentity jobActivityIdentity, 
            ResourceSummary resource, 
            ResourceSummaryCollection associatedResourceGroups, 
            bool getNameAndType, 
            bool validateResource, 
            bool testDebugMode = false)
        {
            // The method returns nothing. Any result comes from how the repository changes the
            // passed objects or from an exception it throws.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                RepositoryFactory.CreateActivityRepository().ValidateActivityResources(jobActivityIdentity, resource, associatedResourceGroups, getNameAndType, validateResource, testDebugMode);

                scope.Complete();
            }
        }

        /// <summary>
        /// Gets the activity performance stats.
        /// </summary>
        /// <param name="performanceDetails">The performance details.</param>
        /// <param name="storedProcName">Name of the stored proc.</param>
        /// <returns>PerformanceDetailsCollection</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Proc", Justification = "Ported as is")]
        public PerformanceDetailsCollection GetActivityPerformanceStats(PerformanceDetailsCollection performanceDetails, string storedProcName)
        {
            ArgumentValidator.ValidateForNotNull("performanceDetails", performanceDetails);
            // The empty collection is replaced by the repository result. storedProcName is passed
            // through without a check.
            PerformanceDetailsCollection temp = new PerformanceDetailsCollection();
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                temp = RepositoryFactory.CreateActivityRepository().GetActivityPerformanceStats(performanceDetails, storedProcName);

                scope.Complete();
            }

            return temp;
        }

        /// <summary>
        /// Gets the latest live node sequence order for the given job node id.
        /// </summary>
        /// <param name="jobNodeIdentity">The job node identity.</param>
        /// <returns>
        /// int
        /// </returns>
        public int GetLatestLiveNodeSequenceOrder(JobNodeIdentity jobNodeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobNodeIdentity);

            // Starts at 0 and is overwritten by the repository value.
            int sequenceOrder = 0;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Only JobId, EmbeddedProcessCount and NodeId of the identity are passed to the
                // repository.
                sequenceOrder = RepositoryFactory.CreateActivityRepository().GetLatestLiveNodeSequenceOrder(jobNodeIdentity.JobId, jobNodeIdentity.EmbeddedProcessCount, jobNodeIdentity.NodeId);
                scope.Complete();
            }

            return sequenceOrder;
        }

        /// <summary>
        /// Gets the Live Activities Resources count excluding given order Number.
        /// </summary>
        /// <param name="jobNodeIdentity">The job node identity.</param>
        /// <param name="excludedOrder">The excluded order.</param>
        /// <returns>
        /// Resources count
        /// </returns>
        public int GetLiveActivityResourceSeqCountExclOrder(JobNodeIdentity jobNodeIdentity, short excludedOrder)
        {
            ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobNodeIdentity);

            // Starts at 0 and is overwritten by the repository count.
            int resourceCount = 0;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                resourceCount = RepositoryFactory.CreateActivityRepository().GetLiveActivityResourceSeqCountExclOrder(jobNodeIdentity, excludedOrder);
                scope.Complete();
            }

            return resourceCount;
        }

        /// <summary>
        /// Returns the details of activities that have the specified status for the job.
        /// </summary>
        /// <param name="jobIdentity">The job identity</param>
        /// <param name="activityStatuses">The activity status types</param>
        /// <param name="useEmbeddedProcessCount">If true returns live activities in Embedded processes. If false returns live activities in top level process.</param>
        /// <returns>
        /// The details of all activities in specified list, that have the specified status for the given job
        /// </returns>
        public LiveActivityCollection GetActivityCountAndDetailsInJobWithStatus(JobIdentity jobIdentity, ActivityStatusCollection activityStatuses, bool useEmbeddedProcessCount)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("activityStatuses", activityStatuses);

            // The repository result is returned as it is, which may be null.
            LiveActivityCollection liveActivityDetails = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                liveActivityDetails = RepositoryFactory.CreateActivityRepository().GetActivityCountAndDetailsInJobWithStatus(jobIdentity, activityStatuses, useEmbeddedProcessCount);

                scope.Complete();
            }

            return liveActivityDetails;
        }

        /// <summary>
        /// Gets the node extra data.
        /// </summary>
        /// <param name="processActivityIdentity">The process activity identity.</param>
        /// <param name="milestone">The milestone.</param>
        /// <param name="eventIdentity">The event identity.</param>
        /// <param name="branchingDefaultNodeId">The default branching activity node id.</param>
        /// <param name="runtimeSetting">The runtime setting.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two primitive types")]
        public void GetNodeExtraData(ProcessActivityIdentity processActivityIdentity, MilestoneSummary milestone, EventIdentity eventIdentity, out short branchingDefaultNodeId, out short runtimeSetting)
        {
            // ProcessId must be a non-empty string, and milestone and eventIdentity must not be
            // null. The repository reads them to fill both out values.
            ArgumentValidator.ValidateForNotNull("processActivityIdentity", processActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processActivityIdentity.ProcessId);
            ArgumentValidator.ValidateForNotNull("milestone", milestone);
            ArgumentValidator.ValidateForNotNull("eventIdentity", eventIdentity);

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Both out values are assigned by the repository call. An exception thrown from it
                // leaves them unassigned at the caller.
                RepositoryFactory.CreateActivityRepository().GetNodeExtraData(processActivityIdentity, milestone, eventIdentity, out branchingDefaultNodeId, out runtimeSetting); 

                scope.Complete();
            }
        }

        /// <summary>
        /// Gets the Live Activities Resources count.
        /// </summary>
        /// <param name="jobNodeIdentity">The job node identity.</param>
        /// <returns>
        /// Resources count
        /// </returns>
        public int GetLiveActivityResourceSeqCount(JobNodeIdentity jobNodeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobNodeIdentity);

            int resourceCount = 0;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                resourceCount = RepositoryFactory.CreateActivityRepository().GetLiveActivityResourceSeqCount(jobNodeIdentity);
                scope.Complete();
            }

            return resourceCount;
        }

        /// <summary>
        /// Gets the live activity resource count.
        /// </summary>
        /// <param name="jobNodeIdentity">The job node identity.</param>
        /// <returns>live activity resource count</returns>
        public int GetLiveActivityResourceCount(JobNodeIdentity jobNodeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobNodeIdentity);

            int resourceCount = 0;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                resourceCount = RepositoryFactory.CreateActivityRepository().GetLiveActivityResourceCount(jobNodeIdentity);
                scope.Complete();
            }

            return resourceCount;
        }
        
        /// <summary>
        /// Retrieves all sub nodes based on the Live Activity
        /// </summary>
        /// <param name="jobActivityIdentity">The Job Activity Identity.</param>
        /// <returns>All the Live sub nodes.</returns>
        public LiveActivitySummaryCollection GetLiveActivitySubNodes(JobActivityIdentity jobActivityIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            // The empty collection is replaced by the repository result.
            LiveActivitySummaryCollection subNodeCollection = new LiveActivitySummaryCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                subNodeCollection = RepositoryFactory.CreateActivityRepository().GetLiveActivitySubNodes(jobActivityIdentity);

                scope.Complete();
            }

            return subNodeCollection;
        }

        /// <summary>
        /// Returns all the jobs in the particular status
        /// </summary>
        /// <param name="status">Activity Status</param>
        /// <returns>Collection of jobs</returns>
        public JobActivitySummaryCollection RetrieveActivitiesOfStatusWithResourceIds(LiveActivityStatus status)
        {
            // LiveActivityStatus is passed into a not-null check. For an enum value, this check
            // does not limit which statuses are accepted.
            ArgumentValidator.ValidateForNotNull("status", status);
            JobActivitySummaryCollection jobActivitySummaryCollection = new JobActivitySummaryCollection();
            // This scope is disposed without Complete, which commits nothing when the scope is
            // suppressed.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                jobActivitySummaryCollection = RepositoryFactory.CreateActivityRepository().RetrieveActivitiesOfStatusWithResourceIds(status);
            }

            return jobActivitySummaryCollection;
        }

        /// <summary>
        /// Gets the activity information.
        /// </summary>
        /// <param name="processSummary">The process summary.</param>
        /// <param name="activityNode">The activity node.</param>
        public void GetActivityInfo(ProcessSummary processSummary, ActivityNode activityNode)
        {
            // Both objects must not be null, because the repository fills them in place and
            // nothing is returned.
            ArgumentValidator.ValidateForNotNull("processSummary", processSummary);
            ArgumentValidator.ValidateForNotNull("activityNode", activityNode);

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                RepositoryFactory.CreateActivityRepository().GetActivityInfo(processSummary, activityNode);

                scope.Complete();
            }
        }

        /// <summary>
        /// Returns all resources for matching live activity node sequence.
        /// </summary>
        /// <param name="jobActivityIdentity">Job Activity Identity</param>
        /// <param name="order">Order Number</param>
        /// <returns>
        /// identity of Resources that are associated with the given Resource Groups/Resource
        /// </returns>
        public ResourceIdentityCollection GetLiveActivityResourceSeqUsingOrder(JobActivityIdentity jobActivityIdentity, short order)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            // The empty collection is replaced by the repository result for the given order
            // number.
            ResourceIdentityCollection resourceIdentityCollection = new ResourceIdentityCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                resourceIdentityCollection = RepositoryFactory.CreateActivityRepository().GetLiveActivityResourceSeqUsingOrder(jobActivityIdentity, order);

                scope.Complete();
            }

            return resourceIdentityCollection;
        }

        /// <summary>
        /// Gets the user Resource email addresses for activity.
        /// </summary>
        /// <param name="jobActivityIdentity">The Job activity identity.</param>
        /// <param name="sendTo">The send to.</param>
        /// <returns>
        /// Resource Email Id
        /// </returns>
        public string GetLiveUsableResourceEmailAddresses(JobActivityIdentity jobActivityIdentity, EmailToType sendTo)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            // The identity's JobId must be non-empty. The error names it as "jobActivityIdentity
            // Id".
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobActivityIdentity Id", jobActivityIdentity.JobId);
            // Starts as an empty string and is overwritten by the repository value.
            string emailId = string.Empty;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                emailId = RepositoryFactory.CreateActivityRepository().GetLiveUsableResourceEmailAddresses(jobActivityIdentity, sendTo);

                scope.Complete();
            }

            return emailId;
        }

        /// <summary>
        /// Gets WorkQueue Information for a particular Resource and activity.
        /// </summary>
        /// <param name="resource">Resource identity</param>
        /// <param name="jobActivityFilter">Job activity Filters</param>
        /// <returns>The WorkQueue Information for a particular Resource and activity.</returns>
        public WorkQueue GetWorkQueueUsingActivityName(ResourceIdentity resource, JobActivityFilter jobActivityFilter)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("activityFilter", jobActivityFilter);

            WorkQueue info = new WorkQueue();

            ValidationExecutor.ValidateExtendWorkQueueParameters(jobActivityFilter.WorkQueueDefinition, jobActivityFilter.FieldFilter);

            // Unlike GetWorkQueue, this method does not switch UseScoreFilter on by itself. A
            // score filter with entries is validated against the flag exactly as the caller set
            // it. It also does not cap MaxActivitiesCount or run the enum checks.
            if (jobActivityFilter.ScoreFilter != null)
            {
                jobActivityFilter.ScoreFilter.Validate(jobActivityFilter.UseScoreFilter);
            }

            // This method always filters by activity name on the combined work queue, with at most
            // 10 definition fields.
            jobActivityFilter.UseActivityName = true;
            jobActivityFilter.UseCombinedWorkQueue = true;
            jobActivityFilter.ExtendedWorkQueueAsStandard = true;
            jobActivityFilter.MaximumWorkQueueDefinitionFieldCount = 10;
            jobActivityFilter.UseResourceId = true;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                info = RepositoryFactory.CreateActivityRepository().GetWorkQueue(resource, jobActivityFilter);

                scope.Complete();
            }

            return info;
        }

        /// <summary>
        /// Gets the activities for job with status.
        /// </summary>
        /// <param name="jobIdentity">The Job identity.</param>
        /// <param name="liveActivityStatus">The live activity status.</param>
        /// <returns>Collection of activities</returns>
        public LiveActivityCollection GetActivitiesForJobWithStatus(JobIdentity jobIdentity, LiveActivityStatus liveActivityStatus)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
            // The empty collection is replaced by the repository result once the checks pass.
            LiveActivityCollection activityList = new LiveActivityCollection();

            // Enum.IsDefined rejects any number cast to LiveActivityStatus that has no named
            // member.
            if (!Enum.IsDefined(typeof(LiveActivityStatus), liveActivityStatus))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidEnumValueAtPosition, null);
            }

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                activityList = RepositoryFactory.CreateActivityRepository().GetActivitiesForJobWithStatus(jobIdentity, liveActivityStatus);

                scope.Complete();
            }

            return activityList;
        }

        /// <summary>
        /// Used by Reporting
        /// </summary>
        /// <param name="jobId">Job Id</param>
        /// <returns>LiveActivityCollection</returns>
        public LiveActivityCollection GetPendingActivities(string jobId)
        {
            // jobId is passed through without a check.
            LiveActivityCollection activityCollection = new LiveActivityCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                activityCollection = RepositoryFactory.CreateActivityRepository().GetPendingActivities(jobId);

                scope.Complete();
            }

            return activityCollection;
        }

        /// <summary>
        /// Gets the next activity.
        /// </summary>
        /// <param name="jobId">The job id.</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="embeddedProcessCount">The embedded process count.</param>
        /// <returns>
        /// The next LiveActivity
        /// </returns>
        public LiveActivity GetNextActivity(string jobId, short nodeId, short embeddedProcessCount)
        {
            // The new LiveActivity is replaced by the repository result, so the returned value may
            // be null.
            LiveActivity activity = new LiveActivity();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                activity = RepositoryFactory.CreateActivityRepository().GetNextActivity(jobId, nodeId, embeddedProcessCount);

                scope.Complete();
            }

            return activity;
        }

        /// <summary>
        /// Gets the activities for job with status.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="liveActivityStatus">The activity status.</param>
        /// <returns>
        /// List of activities
        /// </returns>
        public LiveActivityCollection GetActivitiesWithStatus(JobIdentity jobIdentity, LiveActivityStatus liveActivityStatus)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
            // Unlike GetActivitiesForJobWithStatus, this method does not check that the status
            // value is defined.
            LiveActivityCollection activityList = new LiveActivityCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                activityList = RepositoryFactory.CreateActivityRepository().GetActivitiesWithStatus(jobIdentity, liveActivityStatus);

                scope.Complete();
            }

            return activityList;
        }

        /// <summary>
        /// Gets the Work Queue for Supervisor.
        /// </summary>
        /// <param name="resource">The Resource for which the Work Queue information is to be fetched.</param>
        /// <param name="jobActivityFilter">The Job Activity Filter to be used for fetching Work Queue.</param>
        /// <returns>The Work Queue for the specified Resource.</returns>
        public WorkQueue GetIndividualWorkQueue(ResourceIdentity resource, JobActivityFilter jobActivityFilter)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("activityFilter", jobActivityFilter);

            WorkQueue matchingActivities = new WorkQueue();

            ValidationExecutor.ValidateExtendWorkQueueParameters(jobActivityFilter.WorkQueueDefinition, jobActivityFilter.FieldFilter);

            // As in GetWorkQueueUsingActivityName, the score filter is validated against the
            // caller's UseScoreFilter, without switching it on.
            if (jobActivityFilter.ScoreFilter != null)
            {
                jobActivityFilter.ScoreFilter.Validate(jobActivityFilter.UseScoreFilter);
            }

            // The individual work queue always leaves out the combined queue, and allows up to 30
            // definition fields.
            jobActivityFilter.UseCombinedWorkQueue = false;
            jobActivityFilter.ExtendedWorkQueueAsStandard = true;
            jobActivityFilter.MaximumWorkQueueDefinitionFieldCount = 30;
            jobActivityFilter.UseResourceId = true;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                matchingActivities = RepositoryFactory.CreateActivityRepository().GetWorkQueue(resource, jobActivityFilter);

                scope.Complete();
            }

            return matchingActivities;
        }

        /// <summary>
        /// gets the activity's details
        /// </summary>
        /// <param name="jobActivityIdentity">The JobActivityIdentity.</param>
        /// <param name="getActivityDescription">If set to <c>true</c> gets the activity description.</param>
        /// <returns>LiveActivity object</returns>
        public LiveActivity GetActivityDetails(JobActivityIdentity jobActivityIdentity, bool getActivityDescription = false)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            LiveActivity result = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateActivityRepository().GetActivityDetails(jobActivityIdentity, getActivityDescription);

                scope.Complete();
            }

            return result;
        }

        /// <summary>
        /// Gets the number of activities using Status.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="status">The status.</param>
        /// <returns>
        /// int
        /// </returns>
        public int GetNumberOfActivitiesInJobWithStatus(JobIdentity jobIdentity, short status)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            // The status is a raw short, and its value is not checked here.
            int count = 0;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                count = RepositoryFactory.CreateActivityRepository().GetNumberOfActivitiesInJobWithStatus(jobIdentity, status);

                scope.Complete();
            }

            return count;
        }

        /// <summary>
        /// Returns all the active manual activities for the job
        /// </summary>
        /// <param name="jobIdentity">The job identity</param>
        /// <param name="activityType">Activity type to be read</param>
        /// <returns>Collection of activities</returns>
        public LiveActivityCollection GetActiveActivitiesOfTypeDetailsForJob(JobIdentity jobIdentity, RuntimeActivityType activityType)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);
            LiveActivityCollection liveActivityCollection = new LiveActivityCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                liveActivityCollection = RepositoryFactory.CreateActivityRepository().GetActiveActivitiesOfTypeDetailsForJob(jobIdentity, activityType);

                scope.Complete();
            }

            return liveActivityCollection;
        }

        /// <summary>
        /// Gets the activity precondition.
        /// </summary>
        /// <param name="activity">The activity.</param>
        /// <returns>
        /// Precondition
        /// </returns>
        public string GetActivityPrecondition(LiveActivity activity)
        {
            ArgumentValidator.ValidateForNotNull("activity", activity);

            // Starts as an empty string and is overwritten by the repository value.
            string precondition = string.Empty;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                precondition = RepositoryFactory.CreateActivityRepository().GetActivityPrecondition(activity);

                scope.Complete();
            }

            return precondition;
        }
        
        /// <summary>
        /// Returns the live activity summary for the given Resource.Resource id the TakenBy id in live activity.Resource
        /// Existence is not checked and a result is returned even id the Resource does not exists.
        /// </summary>
        /// <param name="jobActivityIdentity">The activity identity. </param>
        /// <param name="resourceIdentity">The Resource Identity</param>
        /// <returns>LiveActivitySummary</returns>
        public LiveActivitySummary GetLiveActivitySummaryForResource(JobActivityIdentity jobActivityIdentity, ResourceIdentity resourceIdentity)
        {
            // As the summary notes, this does not check whether the resource exists. Both
            // identities are passed through unchecked.
            LiveActivitySummary liveActivityResult = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                liveActivityResult = RepositoryFactory.CreateActivityRepository().GetLiveActivitySummaryForResource(jobActivityIdentity, resourceIdentity);
                scope.Complete();
            }

            return liveActivityResult;
        }

        /// <summary>
        /// Gets the activities with status.
        /// </summary>
        /// <param name="startDate">Start date</param>
        /// <param name="endDate">End Date</param>
        /// <param name="status">Status</param>
        /// <param name="useStartDate">Whether to use start date</param>
        /// <param name="useEndDate">Whether to use end date</param>
        /// <returns>Collection of activities</returns>
        public LiveActivityCollection GetLiveActivitiesOfStatus(DateTime startDate, DateTime endDate, short status, bool useStartDate, bool useEndDate)
        {
            // This read runs without a suppressed scope, so it takes part in any ambient
            // transaction the caller has open.
            LiveActivityCollection activityList = RepositoryFactory.CreateActivityRepository().GetLiveActivitiesOfStatus(startDate, endDate, status, useStartDate, useEndDate);

            return activityList;
        }

        /// <summary>
        /// Gets the live activity extra data and returns it as a string.If the activity has been tagged to more than one Resource it will return a 
        /// custom message.
        /// </summary>
        /// <param name="jobId">The job id.</param>
        /// <param name="embeddedProcessCount">The embedded process count.</param>
        /// <param name="nodeId">The node id.</param>
        /// <returns>
        /// live activity extra data
        /// </returns>
        public LiveActivityExtraData GetLiveActivityExtraData(string jobId, short embeddedProcessCount, short nodeId)
        {
            // The repository result is returned as it is, which may be null.
            LiveActivityExtraData acitivitiyExtraData = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
               acitivitiyExtraData = RepositoryFactory.CreateActivityRepository().GetLiveActivityExtraData(jobId, embeddedProcessCount, nodeId);

               scope.Complete();
            }
            
            return acitivitiyExtraData;
        }

        /// <summary>
        /// Gets the activity input output variable.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="activityType">The activity type.</param>
        /// <returns>Collection of Input Output variables</returns>
        public InputOutputVariables GetInputOutputVariables(ProcessIdentity processIdentity, short nodeId, ActivityType activityType)
        {
            InputOutputVariables inputOutputVariables = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // This method always asks for the Output variables of the node.
                inputOutputVariables = RepositoryFactory.CreateProcessRepository().GetInputOutputVariables(processIdentity, nodeId, activityType, VariableInputOutput.Output);

                scope.Complete();
            }

            return inputOutputVariables;
        }

        /// <summary>
        /// Gets the Activity Details for Supervisor.
        /// </summary>
        /// <param name="resource">The Resource for which the Work Queue information is to be fetched.</param>
        /// <param name="activitySummaryFilter">The Job Activity Summary Filter to be used for fetching Work Queue.</param>
        /// <returns>
        /// The Activity Details for the specified Resource.
        /// </returns>
        public JobActivitiesSummaryCollection GetActivitiesSummary(ResourceIdentity resource, JobActivitySummaryFilter activitySummaryFilter)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("activitySummaryFilter", activitySummaryFilter);

            JobActivitiesSummaryCollection activitiesSummary = new JobActivitiesSummaryCollection();

            // Process must not be null, because its Id and Version are read here. UseNodeName and
            // UseResourceId are checked with the caller's values, before they are worked out again
            // further down.
            this.ValidateInputParameters(activitySummaryFilter.UseResourceId, activitySummaryFilter.Resource, activitySummaryFilter.Grouping, activitySummaryFilter.UseProcessDetails, activitySummaryFilter.Process.Id, activitySummaryFilter.Process.Version, activitySummaryFilter.UseNodeName, activitySummaryFilter.NodeName);

            ValidationExecutor executor = new ValidationExecutor();

            executor.ValidateActivityStandardField(activitySummaryFilter.GroupByStandardField);
            // A value of 0 means no standard field is set. Grouping then needs a metadata field
            // instead.
            if (activitySummaryFilter.GroupByStandardField == 0 && activitySummaryFilter.GroupByMetadataField == null)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.GroupByStandardOrCustomFieldValueInvalid, null);
            }

            executor.ValidateActivityStandardField(activitySummaryFilter.AggregateStandardField);
            // The aggregate follows the same rule as the grouping, and reports the same error
            // code.
            if (activitySummaryFilter.AggregateStandardField == 0 && activitySummaryFilter.AggregateMetadataField == null)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.GroupByStandardOrCustomFieldValueInvalid, null);
            }

            // A DueDate grouping or aggregate needs a time series type other than ANone.
            if (activitySummaryFilter.TimeSeriesType == TimeSeriesType.None)
            {
                if (activitySummaryFilter.GroupByStandardField == (short)ActivityStandardField.DueDate || activitySummaryFilter.AggregateStandardField == (short)ActivityStandardField.DueDate)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.WhenTimeSeriesTypeIsNoneDueDateNotAllowed, null);
                }
            }

            // An Unknown design type switches off filtering by design type before that setting is
            // validated.
            if (activitySummaryFilter.ActivityDesignType == NodeType.Unknown)
            {
                activitySummaryFilter.UseActivityDesignType = false;
            }

            executor.ValidateActivityDesignType(activitySummaryFilter.UseActivityDesignType, activitySummaryFilter.ActivityDesignType);

            executor.ValidateAggregateType(activitySummaryFilter.AggregateType);

            ValidationExecutor.ValidateExtendWorkQueueParameters(activitySummaryFilter.WorkQueueDefinition, activitySummaryFilter.FieldFilter);

            // The flag is worked out again from NodeName after validation. A name the caller sends
            // without setting the flag is still applied.
            activitySummaryFilter.UseNodeName = (string.IsNullOrEmpty(activitySummaryFilter.NodeName) == false) ? true : false;

            // The flag is worked out again from whether Resource has a non-empty Id. This
            // overrides the value that was validated above.
            if (activitySummaryFilter.Resource != null && !string.IsNullOrEmpty(activitySummaryFilter.Resource.Id))
            {
                activitySummaryFilter.UseResourceId = true;
            }
            else
            {
                activitySummaryFilter.UseResourceId = false;
            }

            // Only the Standard and Extended types pass this check.
            if (!this.ValidatePriorityDueDateType(activitySummaryFilter.PriorityType))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.PriorityTypeInvalid, null);
            }

            if (!this.ValidatePriorityDueDateType(activitySummaryFilter.DueDateType))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.DueDateTypeInvalid, null);
            }

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                activitiesSummary = RepositoryFactory.CreateActivityRepository().GetActivitiesSummary(resource, activitySummaryFilter);

                scope.Complete();
            }

            return activitiesSummary;
        }

        /// <summary>
        /// Gets the activities information.
        /// </summary>
        /// <param name="activityDataCollection">The activity data collection.</param>
        /// <returns>
        /// Activities information
        /// </returns>
        public ActivityThresholdOutput GetAllActivitiesInfo(ActivityDataCollection activityDataCollection)
        {
            // The repository result is returned as it is, which may be null.
            ActivityThresholdOutput activities = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
               activities = RepositoryFactory.CreateActivityRepository().GetAllActivitiesInfo(activityDataCollection);

               scope.Complete();
            }
            
            return activities;
        }
        
        /// <summary>
        /// Gets the Job activity identity.
        /// </summary>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <returns>Job activity identifier</returns>
        public JobActivityIdentity GetJobActivityIdentity(JobActivityIdentity jobActivityIdentity)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The repository result replaces the argument, so the caller gets a new or the
                // same instance depending on the repository.
                jobActivityIdentity = RepositoryFactory.CreateActivityRepository().GetJobActivityIdentity(jobActivityIdentity);

                scope.Complete();
            }

            return jobActivityIdentity;
        }

        /// <summary>
        /// Gets the process activity identity.
        /// </summary>
        /// <param name="processActivityIdentity">The process activity identity.</param>
        /// <returns>
        /// ProcessActivityIdentity
        /// </returns>
        public ProcessActivityIdentity GetProcessActivityIdentity(ProcessActivityIdentity processActivityIdentity)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // As above, the repository result replaces the argument.
                processActivityIdentity = RepositoryFactory.CreateActivityRepository().GetProcessActivityIdentity(processActivityIdentity);

                scope.Complete();
            }

            return processActivityIdentity;
        }
        
        /// <summary>
        /// Gets all activities in job.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <returns>LiveActivityCollection</returns>
        public LiveActivityCollection GetAllActivitiesInJob(JobIdentity jobIdentity)
        {
            LiveActivityCollection liveActivityCollection = null;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                liveActivityCollection = RepositoryFactory.CreateActivityRepository().GetAllActivitiesInJob(jobIdentity);

                scope.Complete();
            }

            return liveActivityCollection;
        }

        /// <summary>
        /// Gets the on hold activities info for job.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <returns>
        /// The live activity result collection
        /// </returns>
        public LiveActivitySummaryCollection GetOnHoldActivitiesInfoForJob(JobIdentity jobIdentity)
        {
            LiveActivitySummaryCollection liveActivitySummaryCollection = null;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                liveActivitySummaryCollection = RepositoryFactory.CreateActivityRepository().GetOnHoldActivitiesInfoForJob(jobIdentity);

                scope.Complete();
            }

            return liveActivitySummaryCollection;
        }

        /// <summary>
        /// Gets the activity SLA.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="dueDate">The due date.</param>
        /// <returns>
        /// Sla status
        /// </returns>
        public RagStatus GetActivitySlaDuration(ProcessIdentity processIdentity, short nodeId, DateTime dueDate)
        {
            RagStatus ragStatus = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                ragStatus = RepositoryFactory.CreateActivityRepository().GetActivitySlaDuration(processIdentity, nodeId, dueDate);
                scope.Complete();
            }

            return ragStatus;
        }
        
        /// <summary>
        /// Gets the name of the activity.
        /// </summary>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <returns>
        /// Name of the activity
        /// </returns>
        public string GetActivityName(JobActivityIdentity jobActivityIdentity)
        {
            string result = string.Empty;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateActivityRepository().GetActivityName(jobActivityIdentity);
                scope.Complete();
            }

            return result;
        }

        /// <summary>
        /// Will get the previous activity from the supplied job node id and take activity from this activity.
        /// It will then read the Resource(s) from this previous activity and return a resource(s) identity.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="nodeIdentity">The node identity.</param>
        /// <returns>
        /// The Resource information of the previous activity
        /// </returns>
        public SameAsResource GetPreviousActivityResourceInfo(ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            // The process Id must be non-empty. nodeIdentity is passed through without a check.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            SameAsResource sameAsResource = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                sameAsResource = RepositoryFactory.CreateActivityRepository().GetPreviousActivityResourceInfo(processIdentity, nodeIdentity);

                scope.Complete();
            }

            return sameAsResource;
        }

        /// <summary>
        /// Get the Resource identities of the resources which are eligible to take the ticket/live activity.
        /// </summary>
        /// <param name="jobId">The job id</param>
        /// <param name="liveActivity">The live activity</param>
        /// <param name="useSubNodeId">set to true if you need to consider both the embedded process node id one (live activity node id + embedded process count) and the live activity node id</param>
        /// <returns>Active Resource identity collection</returns>
        public ResourceIdentityCollection GetLiveUsableResourcesUsingAdvanceWorkflowRules(string jobId, LiveActivity liveActivity, bool useSubNodeId)
        {
            // The repository result is returned as it is, which may be null.
            ResourceIdentityCollection resourceIdentityCollection = null;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                resourceIdentityCollection = RepositoryFactory.CreateActivityRepository().GetLiveUsableResourcesUsingAdvanceWorkflowRules(jobId, liveActivity, useSubNodeId);

                scope.Complete();
            }

            return resourceIdentityCollection;
        }
        
        /// <summary>
        /// Count activities executed between dates
        /// </summary>
        /// <param name="fromDate">From date</param>
        /// <param name="toDate">To date</param>
        /// <param name="isCapture">True/false</param>
        /// <param name="isManual">True/false </param>
        /// <returns>
        /// number of activiites
        /// </returns>
        public int GetNumberOfActivitiesExecutedBetweenDates(DateTime fromDate, DateTime toDate, bool isCapture, bool isManual)
        {
            // The count is returned from inside the using block, after Complete.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                int numberOfActivities = RepositoryFactory.CreateActivityRepository().GetNumberOfActivitiesExecutedBetweenDates(fromDate, toDate, isCapture, isManual);

                scope.Complete();

                return numberOfActivities;
            }
        }

        /// <summary>
        /// Validates the input parameters.
        /// </summary>
        /// <param name="useResourceId">If set to <c>true</c> [use Resource id].</param>
        /// <param name="resource">The Resource id.</param>
        /// <param name="grouping">The grouping.</param>
        /// <param name="useProcessDetails">if set to <c>true</c> [use process details].</param>
        /// <param name="processId">The process id.</param>
        /// <param name="version">The version.</param>
        /// <param name="useNodeName">true/false</param>
        /// <param name="nodeName">name of the node</param>
        private void ValidateInputParameters(bool useResourceId, ResourceIdentity resource, short grouping, bool useProcessDetails, string processId, double version, bool useNodeName, string nodeName)
        {
            // length stays 0 unless process details are used and processId is non-empty.
            int length = 0;
            if (useProcessDetails == true && string.IsNullOrEmpty(processId) == false)
            {
                length = processId.Length;
            }

            if (useProcessDetails)
            {
                // Process details need a non-empty id. A version below -1 is rejected here, while
                // -1 and higher pass to the lookup below.
                if (length == 0 || version < -1)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ProcessIdOrMapVersionInvalidCombination, null);
                }
            }

            if (useNodeName)
            {
                // length is reset so that the process id check does not carry over into the node
                // name check.
                length = 0;
                if (string.IsNullOrEmpty(nodeName) == false)
                {
                    length = nodeName.Length;
                }

                if (length == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ProcessIdOrMapVersionInvalidCombination, null);
                }
            }

            if (useResourceId == true)
            {
                // A negative grouping or a null resource is rejected before the grouping value and
                // the resource are checked further.
                if (grouping < 0 || resource == null)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.BothIndividualAndGroupingUserSpecifiedForResourceId, null);
                }

                ValidationExecutor executor = new ValidationExecutor();

                executor.ValidateResourceGrouping(grouping);

                // This is checked against the stored resources. It runs outside any suppressed
                // scope.
                if (!this.ValidateResourceId(resource))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ResourceIdInvalid, null);
                }
            }

            if (useProcessDetails == true)
            {
                ProcessIdentity processIdentity = new ProcessIdentity();
                ProcessReader processReader = new ProcessReader();

                processIdentity.Id = processId;
                processIdentity.Version = version;
                // The lookup updates processIdentity.Version for the ACTIVE status. A version
                // still at or below 0 after the lookup is rejected.
                processReader.GetLatestMapVersion(processIdentity, ProcessStatusType.ACTIVE);
                if (processIdentity.Version <= 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ProcessIdOrMapVersionInvalidCombination, null);
                }
            }
        }

        /// <summary>
        /// Validates the score filter.
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        private void ValidateScoreFilter(JobActivityFilter activityFilter)
        {
            // Null filters and null score filters are skipped without an error.
            if (activityFilter != null && activityFilter.ScoreFilter != null)
            {
                if (activityFilter.ScoreFilter != null)
                {
                    // A score filter with at least one entry turns UseScoreFilter on. The flag is
                    // never turned off here.
                    if (!activityFilter.UseScoreFilter && activityFilter.ScoreFilter.Filter != null && activityFilter.ScoreFilter.Filter.Count > 0)
                    {
                        activityFilter.UseScoreFilter = true;
                    }

                    // Validation runs with the flag as it now stands, after the change above.
                    activityFilter.ScoreFilter.Validate(activityFilter.UseScoreFilter);
                }
            }
        }

        /// <summary>
        /// Checks the Resource id exists and not deleted.
        /// </summary>
        /// <param name="resourceId">The Resource id.</param>
        /// <returns>true/false</returns>
        private bool ValidateResourceId(ResourceIdentity resourceId)
        {
            ResourceReader reader = new ResourceReader();
            return reader.ValidateResourceId(resourceId);
        }
        
        /// <summary>
        /// Validates the priority due Date type.
        /// </summary>
        /// <param name="priorityDueDateType">Type of the priority due Date.</param>
        /// <returns>
        /// Valid or not
        /// </returns>
        private bool ValidatePriorityDueDateType(PriorityDueDateType priorityDueDateType)
        {
            // Any other value, including one that is not defined, returns false.
            if (priorityDueDateType == PriorityDueDateType.Standard || priorityDueDateType == PriorityDueDateType.Extended)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Validates the job activity filter.
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        private void ValidateJobActivityFilter(JobActivityFilter activityFilter)
        {
            if (!this.ValidatePriorityDueDateType(activityFilter.PriorityType))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.PriorityTypeInvalid, null);
            }

            if (!this.ValidatePriorityDueDateType(activityFilter.DueDateType))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.DueDateTypeInvalid, null);
            }

            // The RAG status is checked only when it is used. An unused value may be out of range.
            if (activityFilter.UseActivityRagStatus && !Enum.IsDefined(typeof(SlaStatusMode), activityFilter.ActivityRagStatus))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ActivityRagStatusInvalid, null);
            }

            // Enum.IsDefined matches named members only. If ActivityTypeFilters combines flags, a
            // combination that is not declared is rejected.
            if (!Enum.IsDefined(typeof(ActivityTypeFilters), activityFilter.ActivityTypeFilters))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ActivityTypeFiltersInvalid, null);
            }

            // A job RAG status that is not valid reports the activity RAG error code.
            if (activityFilter.UseJobRagStatus && !Enum.IsDefined(typeof(SlaStatusMode), activityFilter.JobRagStatus))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ActivityRagStatusInvalid, null);
            }

            // The logical operator is checked only when a field filter is present.
            if (activityFilter.FieldFilter != null && !Enum.IsDefined(typeof(LogicalOperatorType), activityFilter.FieldFilter.FilterOperator))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.WorkQueueDefinitionLogicalOperatorInvalid, null);
            }

            if (!Enum.IsDefined(typeof(MFPFilterCriteriaType), activityFilter.MFPFilterCriteria))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.MFPFilterTypeInvalid, null);
            }

            if (!Enum.IsDefined(typeof(UsePrioritySetting), activityFilter.UsePrioritySetting))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.PrioritySettingInvalid, null);
            }

            // A negative priority is allowed only with the Equal setting.
            if (activityFilter.Priority < 0 && activityFilter.UsePrioritySetting != UsePrioritySetting.Equal)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.PriorityInvalid, null);
            }

            // SortOptions must not be null, and each ActivityField must not be null. An empty list
            // passes.
            foreach (ActivitySortOptions sortOption in activityFilter.SortOptions)
            {
                if (!Enum.IsDefined(typeof(TimeSeriesType), sortOption.ActivityField.TimeSeriesType))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.WorkQueueDefinitionTimeSeriesTypeInvalid, null);
                }
            }

            if (activityFilter.FieldFilter != null)
            {
                // Each filter entry's operator must be a defined OperatorType. The Filter list
                // must not be null when FieldFilter is present.
                foreach (FieldFilterInfo operatorType in activityFilter.FieldFilter.Filter)
                {
                    if (!Enum.IsDefined(typeof(OperatorType), operatorType.OperatorValue))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.WorkQueueDefinitionOperatorInvalid, null);
                    }
                }
            }
        }
    }
}
