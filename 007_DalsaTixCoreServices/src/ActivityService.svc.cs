using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Activities;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Model;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Localization;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Users;
using DalsaTix.Core.Variables;
using DalsaTix.Core.WorkQueueDefinitions;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    using WorkQueue = DalsaTix.Core.Model.Activities.WorkQueue;
    /// <summary>
    /// This class provides all available functions applicable to live activities in the TaldeRo system.
    /// </summary>
    /// <remarks>This class is designed to be used as part of a WCF service.</remarks>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:coupledwith31differenttypes",Justification="This is class")]
    public partial class ActivityService : DefaultServiceBehavior, IActivityService
    {
        #region DeleteAllActivitiesFromAssociatedJobs
        /// <summary>
        /// This method deletes all activities from associated jobs.
        /// </summary>
        /// <param name="sessionId">Session identifier for the currently logged in user</param>
        /// <param name="caseId">The identifier of the employee included in the jobs</param>
        /// <param name="associatedJobIds">Id of the jobs that needs to be deleted</param>
        public void DeleteAllActivitiesFromAssociatedJobs(string sessionId, string caseId, JobIdentityCollection associatedJobIds)
        {
            try
            {
                // Validate Arguments
                ArgumentValidator.ValidateStringForNotNullOrEmpty("caseId", caseId);
                ArgumentValidator.ValidateForNotNull("associatedJobIds", associatedJobIds);

                // Validate sessionId for null, Empty. and session timeout.
                SessionValidator.Validate(ref sessionId);

                RetryHandler.ExecuteAction(delegate
                                           {
                                               ActivityWriter writers = new ActivityWriter();

                                               JobIdentity currentCaseIdentity = new JobIdentity();
                                               currentCaseIdentity.Id = caseId;
                                               writers.DeleteAllActivitiesFromAssociatedJobs(currentCaseIdentity,
                                                                                            associatedJobIds);
                                           }, RetryType.OnConcurrencyDatabaseError,
                                     ApplicationSettings.DatabaseRetryCount);
                
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
        #endregion

        #region AddLiveActivity

        /// <summary>
        /// This method adds live activity(activity object with input or output variables) in current case so they will be available in work queue of allocator(s).
        /// </summary>
        /// <param name="creator">Resource which is creator of the activity</param>
        /// <param name="liveActivity">Live activity which has to be added along with full variable list</param>
        /// <remarks>
        /// These activities will not be handled by autoallocator.
        /// </remarks>
        public void AddLiveActivity(ResourceIdentity creator, LiveActivity liveActivity)
        {
            ArgumentValidator.ValidateForNotNull("liveActivity", liveActivity);

            RetryHandler.ExecuteAction(delegate
                                       {
                                           ActivityWriter activityWriter = new ActivityWriter();
                                           activityWriter.AddLiveActivity(creator, liveActivity);
                                       }, RetryType.OnConcurrencyDatabaseError,
                                 ApplicationSettings.DatabaseRetryCount);
        }
        #endregion

        #region GetWorkQueue
        /// <summary>
        /// This method returns the work queue for the current logged on user. As a part of the work queue a look ahead time is specified. 
        /// Any activity which has a target due date within the next look ahead time will also be returned as part of the work queue.
        /// </summary>
        /// <param name="sessionId">Session identifier for the currently logged in user</param>
        /// <param name="jobActivityFilter">It defines the criteria to fetch the Work queue</param>
        /// <returns>It returns the Work Queue</returns>
        public WorkQueue GetWorkQueue(string sessionId, JobActivityFilter jobActivityFilter)
        {
            WorkQueue wq = new WorkQueue();

            try
            {
                ArgumentValidator.ValidateForNotNull("jobActivityFilter", jobActivityFilter);
                //validate MaxActivitiesCount for negative value
                ArgumentValidator.ValidateNumberForNegative("MaxActivitiesCount", (double)jobActivityFilter.MaxActivitiesCount);
                SessionData sessionData = SessionValidator.Validate3(ref sessionId);
                if (!SessionValidator.IsSystemSession(sessionId))
                {
                    bool bIsFound = false;
                    if ((string.CompareOrdinal(sessionData.ResourceIdentity.Id, jobActivityFilter.ResourceId.Id) != 0)
                        && (!string.IsNullOrEmpty(jobActivityFilter.ResourceId.Id)))
                    {
                        ResourceSummaryCollection associatedGroups = new ResourceReader().GetRuntimeAssociatedGroups(sessionData.ResourceIdentity);
                        jobActivityFilter.AssociatedGroups = associatedGroups;
                        foreach (ResourceSummary resourceSummary in associatedGroups)
                        {
                            if (string.CompareOrdinal(resourceSummary.Identity.Id, jobActivityFilter.ResourceId.Id) == 0)
                            {
                                bIsFound = true;
                                break;
                            }
                        }
                        if (!bIsFound)
                        {
                            //throw exception to let user know that it does not have permission to do requested action.
                            throw ExceptionHandler.CreateUserException(ErrorCode.QueueUserDoesNotHaveRequiredPermission, null);
                        }
                    }
                }
                jobActivityFilter.GetWorkQueue = true;
                wq = new ActivityReader().GetWorkQueue(sessionData.ResourceIdentity, jobActivityFilter);

                //To localize the activity names if the logged in resource is different from the resource for which the activities are returned
                if ((sessionData != null) && (sessionData.LogOnProtocol != LogOnProtocol.RenewToken) && (sessionData.LogOnProtocol != LogOnProtocol.SsoAuthenticationData))
                {
                    LocalizationHelper.LocalizeWorkqueue(wq, jobActivityFilter.WorkQueueDefinition.Identity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return wq;
        }
        #endregion

        #region CompleteActivity
        /// <summary>
        /// This methid complete the activty.
        /// </summary>
        /// <param name="sessionId">Session identifier for the currently logged in user</param>
        /// <param name="jobActivityIdentity">Identifier of the activity which is being saved</param>
        /// <param name="jobActivityOutput">Output variables with values. This must be the full list of output variables.</param>
        /// <param name="dataFormat">Format for variable serialization.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="TODO: This needs to be refactored in next release")]
        public void CompleteActivity(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput, DataFormat dataFormat)
        {
            InternalCompleteActivity(sessionId, jobActivityIdentity, jobActivityOutput, dataFormat);   
        }
        #endregion

        #region RetrieveAllTakenActivitiesForResource
        /// <summary>
        /// This method retrieves all the activities which are taken for particular resource.
        /// </summary>
        /// <param name="sessionId">Session identifier for the currently logged in user</param>
        /// <param name="resourceId">Resource identifier for user or group that has taken the activity. If a group id is used, all activities taken by users of that group will be returned</param>
        /// <returns>Summary of all taken activities for resource</returns>
        public JobActivitySummaryCollection RetrieveAllTakenActivitiesForResource(string sessionId, string resourceId)
        {
            JobActivitySummaryCollection jobActivityCollection = new JobActivitySummaryCollection();

            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);

                SessionData sessionData = SessionValidator.Validate3(ref sessionId);
                jobActivityCollection = new ActivityReader().RetrieveAllTakenActivitiesForResource(resourceId);

                if ((sessionData != null) && (sessionData.LogOnProtocol != LogOnProtocol.RenewToken) && (sessionData.LogOnProtocol != LogOnProtocol.SsoAuthenticationData))
                {
                    LocalizationHelper.LocalizeJobActivitySummaryCollection(jobActivityCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return jobActivityCollection;
        }
        #endregion

        #region CancelActivity
        /// <summary>
        /// This method cancels the activity by the resource.
        /// </summary>
        /// <param name="sessionId">Session identifier for the currently logged in user</param>
        /// <param name="jobActivityIdentity">Activity identifier which has to be cancel</param>
        public void CancelActivity(string sessionId, JobActivityIdentity jobActivityIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);

                InternalCancelActivity(resourceIdentity, jobActivityIdentity, null);                
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
        #endregion

        #region SaveActivity
        /// <summary>
        /// This method saves the activity in the system.
        /// Here the final i.e. output list of variables is not provided to this method, so go to database to retrieve the same
        /// </summary>
        /// <param name="sessionId">Session identifier for the currently logged in user</param>
        /// <param name="jobActivityIdentity">Identifier of the activity which is being saved</param>
        /// <param name="jobActivityOutput">The output variables with values. This must be the full list of output variables.</param>
        /// <param name="dataFormat">Format for variable serialization.</param>
        public void SaveActivity(string sessionId, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput, DataFormat dataFormat)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            try
            {
                // Validate sessionId for null, Empty. and session timeout.

                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                //Get output variables
                VariableReader variableReader = new VariableReader();

                JobIdentity jobIdentity = new JobIdentity();
                jobIdentity.Id = jobActivityIdentity.JobId;

                // Read the job details based on the Job Identity. Specify whether or not to read the case data.
                JobSummary jobDetail = new JobReader().GetProcessDetails(jobIdentity, false);

                var processIdentity = new ProcessIdentity();

                processIdentity.Id = jobDetail.ParentProcessId;
                processIdentity.Version = jobDetail.ParentProcessVersion;
                VariableCollection outputvariablesproperties = variableReader.GetActivityInputOutputVariables(jobDetail, jobActivityIdentity, true, VariableInputOutput.Output, true, resourceIdentity, null).OutputVariables;
             
                InternalSaveActivity(jobActivityIdentity, jobActivityOutput, outputvariablesproperties, resourceIdentity, dataFormat);

            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
        #endregion

        #region GetAutoActivities
        /// <summary>
        /// This method returns a summary of auto activities based on the filter supplied.
        /// </summary>
        /// <param name="sessionId">Session identifier for the currently logged in user</param>
        /// <param name="activityFilter">This filter determines the number of activities to return per process and the total Job count limit for the query</param>
        /// <returns>Returns all auto activities for the auto allocator</returns>
        /// <remarks>
        /// Auto activities are used by the auto allocator and return activities which are in the system but not are taken by any resource. 
        /// The user controls the overall limit and the max per job limit so the starvation of an older active case is prevented. 
        /// This function can be used to offload activities to other agility servers as well.
        /// </remarks>
        public JobActivitySummaryCollection GetAutoActivities(string sessionId, JobActivityFilter activityFilter)
        {
            ArgumentValidator.ValidateForNotNull("activityFilter", activityFilter);

            SessionValidator.ValidateForSystemSession(sessionId);
            return new ActivityReader().GetAutoActivities(activityFilter);
        }
        #endregion

        #region GetNumberOfActivities
        /// <summary>
        /// This method returns the number of activities for a job.
        /// </summary>
        /// <param name="sessionId">Session identifier for the currently logged in user</param>
        /// <param name="jobActivityCountFilter">This filter determines the number of activities need to count by jobid.</param>
        /// <remarks>
        /// Auto activities are used by the auto allocator and return activities which are in the system but not are taken by any resource. 
        /// This function can be used to offload activities to other agility servers as well.
        /// </remarks>
        /// <returns>It returns number of activtities count for particular jobid or count of all in-progress activties in whole system.</returns>
        public int GetNumberOfActivitiesUsingCriteria(string sessionId, JobActivityCountFilter jobActivityCountFilter)
        {
            int result = 0;

            try
            {
                SessionValidator.Validate(ref sessionId);

                ActivityReader activityReader = new ActivityReader();
                bool bJobIdentityValue = false;
                bool useActivityStatus = false;
                JobIdentity jobIdentity = null;
                LiveActivityStatus jaStatus = LiveActivityStatus.NotSet;

                if (jobActivityCountFilter != null && jobActivityCountFilter.JobIdentity != null)
                {
                    bJobIdentityValue = true;
                    jobIdentity = jobActivityCountFilter.JobIdentity;
                }

                if (jobActivityCountFilter != null)
                {
                    useActivityStatus = jobActivityCountFilter.UseActivityStatus;
                    jaStatus = jobActivityCountFilter.ActivityStatus;
                }

                result = activityReader.GetNumberOfActivitiesUsingCriteria(bJobIdentityValue, jobIdentity, useActivityStatus, jaStatus);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            return result;
        }
        #endregion

        #region UpdatePriorityForActivity
        /// <summary>
        /// This method updates the Priority for the activity with given identifier.
        /// </summary>
        /// <param name="sessionId">Session identifier for the currently logged in user</param>
        /// <param name="processIdentity">Identifier of the process to which the activity is assosiated</param>
        /// <param name="nodeIdentity">Identifier of the node of the process</param>
        /// <param name="priority">New priority value</param>
        public void UpdatePriorityForActivity(string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity, short priority)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Process, PermissionType.Edit);

                RetryHandler.ExecuteAction(delegate
                {
                    ActivityWriter activityWriter = new ActivityWriter();

                    activityWriter.UpdatePriorityForActivity(processIdentity, nodeIdentity, priority);
                }, RetryType.OnConcurrencyDatabaseError, ApplicationSettings.DatabaseRetryCount);


                new ProcessReader().RetrieveCachedMapControlXml(processIdentity.Id, string.Empty, processIdentity.Version, false);

                RetryHandler.ExecuteAction(delegate
                {
                    AuditExecutor.AddActivityPropertyUpdatedAuditLog("Priority", nodeIdentity, processIdentity, resourceIdentity);
                }, RetryType.OnConcurrencyDatabaseError, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
        #endregion

        #region UpdateActivityPriority
        /// <summary>
        /// This method updates the priority for the activity with the given identifier.
        /// This method does not check the permission for the activity as these permissions
        /// are checked in the calling code.
        /// </summary>
        /// <param name="sessionId">Session identifier for the currently logged in user</param>
        /// <param name="jobActivityIdentity">Identifier of the activity which to update</param>
        /// <param name="activityPriority">New activity priority value</param>
        public void UpdateActivityPriority(string sessionId, JobActivityIdentity jobActivityIdentity, short activityPriority)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);
            ArgumentValidator.ValidateForNotNull("NodeId", jobActivityIdentity.NodeId);
            ArgumentValidator.ValidateForNotNull("EmbeddedProcessCount", jobActivityIdentity.EmbeddedProcessCount);
            try
            {
                SessionValidator.Validate(ref sessionId);

                RetryHandler.ExecuteAction(delegate
                {
                    ActivityWriter activityWriter = new ActivityWriter();

                    activityWriter.UpdateActivityPriority(jobActivityIdentity, activityPriority);
                }, RetryType.OnConcurrencyDatabaseError, ApplicationSettings.DatabaseRetryCount);

            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
        #endregion

        #region UpdateTargetDueDateForActivity
        /// <summary>
        /// This method updates the TargetDueDate for the activity with the given identifier.
        /// </summary>
        /// <param name="sessionId">Session identifier for the currently logged in user</param>
        /// <param name="processIdentity">Identifier of the process to which the activity is assosiated</param>
        /// <param name="nodeIdentity">Identifier of the node of the process</param>
        /// <param name="duration">New TargetDue Date value</param>
        public void UpdateTargetDueDateForActivity(string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity, Duration duration)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);
            ArgumentValidator.ValidateForNotNull("duration", duration);
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Process, PermissionType.Edit);

                RetryHandler.ExecuteAction(delegate
                {
                    ActivityWriter activityWriter = new ActivityWriter();

                    activityWriter.UpdateTargetDueDateForActivity(processIdentity, nodeIdentity, duration);
                }, RetryType.OnConcurrencyDatabaseError, ApplicationSettings.DatabaseRetryCount);

                new ProcessReader().RetrieveCachedMapControlXml(processIdentity.Id, string.Empty, processIdentity.Version, false);

                RetryHandler.ExecuteAction(delegate
                {
                    AuditExecutor.AddActivityPropertyUpdatedAuditLog("Target Due Date", nodeIdentity, processIdentity, resourceIdentity);
                }, RetryType.OnConcurrencyDatabaseError, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
        #endregion

        #region UpdateTargetDurationForActivity
        /// <summary>
        /// This method updates the TargetDuration for the activity with the given identifier.
        /// </summary>
        /// <param name="sessionId">Session identifier for the currently logged in user</param>
        /// <param name="processIdentity">Identifier of the process to which the activity is assosiated</param>
        /// <param name="nodeIdentity">Identifier of the node of the process</param>
        /// <param name="duration">New TargetDuration value</param>
        public void UpdateTargetDurationForActivity(string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity, Duration duration)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);
            ArgumentValidator.ValidateForNotNull("duration", duration);
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Process, PermissionType.Edit);

                RetryHandler.ExecuteAction(delegate
                {
                    ActivityWriter activityWriter = new ActivityWriter();

                    activityWriter.UpdateTargetDurationForActivity(processIdentity, nodeIdentity, duration);
                }, RetryType.OnConcurrencyDatabaseError, ApplicationSettings.DatabaseRetryCount);

                new ProcessReader().RetrieveCachedMapControlXml(processIdentity.Id, string.Empty, processIdentity.Version, false);

                RetryHandler.ExecuteAction(delegate
                {
                    AuditExecutor.AddActivityPropertyUpdatedAuditLog("Target Duration", nodeIdentity, processIdentity, resourceIdentity);
                }, RetryType.OnConcurrencyDatabaseError, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
        #endregion

        #region Update Live Activity Due Date
        /// <summary>
        /// Updates the due date of the activity.
        /// </summary>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="dueDate">The due date.</param>
        /// <param name="resetException">The flag used to reset aged and late flag for the activity </param>
        public void UpdateLiveActivityDueDate(string sessionId, JobActivityIdentity jobActivityIdentity, DateTime dueDate, bool resetException)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            try
            {
                SessionValidator.Validate(ref sessionId);
                RetryHandler.ExecuteAction(delegate
                {
                    ActivityProcessor activityProsessor = new ActivityProcessor();
					activityProsessor.UpdateLiveActivityDueDate(jobActivityIdentity, dueDate, resetException,LiveActivityType.Unknown);
                }, RetryType.OnConcurrencyDatabaseError, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
        #endregion

        #region PerformAutoWorkAllocation
        /// <summary>
        /// This method auto allocates work items to users based on allocation rules, username/password given
        /// </summary>
        /// <param name="sessionId">Session identifier for the currently logged in user</param>
        /// <param name="filter">Filter values to perform auto work allocation</param>
        public void PerformAutoWorkAllocation(string sessionId, AutoWorkAllocationFilter filter)
        {
            SessionValidator.Validate(ref sessionId);
            InternalPerformAutoWorkAllocation(sessionId, filter);
        }
        #endregion

        #region RetrieveAllTakenActivities
        /// <summary>
        /// This method retrieves all the activities which are in Taken or Required Help state
        /// </summary>
        /// <returns>A list of live activity</returns>
        public JobActivitySummaryCollection RetrieveAllTakenActivities(string sessionId)
        {
            JobActivitySummaryCollection jobActivityCollection = new JobActivitySummaryCollection();

            try
            {
                SessionData sessionData = SessionValidator.Validate3(ref sessionId);
                jobActivityCollection = new ActivityReader().RetrieveActivitiesOfStatusWithResourceIds(LiveActivityStatus.Taken);

                if ((sessionData != null) && (sessionData.LogOnProtocol != LogOnProtocol.RenewToken) && (sessionData.LogOnProtocol != LogOnProtocol.SsoAuthenticationData))
                {
                    LocalizationHelper.LocalizeJobActivitySummaryCollection(jobActivityCollection);
                }

                return jobActivityCollection;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
        #endregion

        #region Reassign Activity

        /// <summary>
        /// This method allows a resource to reassign a live activity to another user or group.
        /// </summary>
        /// <param name="sessionId">Session identifier for currently logged in user</param>  
        /// <param name="originalResource">Resource from which activity has to be reassigned</param>
        /// <param name="newResource">Resource to which activity has to be reassigned.</param>
        /// <param name="jobActivityIdentity">Identifier of the activity which should be reassigned.</param>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification="we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification="we need to port Old code as it is, Hence no changes required.")]
        public void ReAssignActivity(string sessionId, ResourceIdentity originalResource, ResourceIdentity newResource, JobActivityIdentity jobActivityIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            try
            {
                if (!string.IsNullOrEmpty(originalResource.Id) && !BinaryConverter.IsValidGuid(originalResource.Id))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidResourceIdToAssociateWithActivity, null);
                }

                if (!string.IsNullOrEmpty(newResource.Id) && !BinaryConverter.IsValidGuid(newResource.Id))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidResourceIdToAssociateWithActivity, null);
                }

                // Log in user id is taken to make the request of reassigning the activity.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);

                RetryHandler.ExecuteAction(delegate
                {
                    ActivityWriter activityWriter = new ActivityWriter();

                    activityWriter.ReAssignActivity(originalResource, newResource, jobActivityIdentity, resourceIdentity);
                }, RetryType.OnConcurrencyDatabaseError, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
        #endregion

        #region AllocateActivity
        /// <summary>
        /// Allocates the activity.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        public void AllocateActivity(string sessionId, ResourceIdentity resource, JobActivityIdentity jobActivityIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            try
            {
                ResourceIdentity logonUser = SessionValidator.Validate(ref sessionId);

                RetryHandler.ExecuteAction(delegate
                {
                    ActivityWriter activityWriter = new ActivityWriter();

                    activityWriter.AllocateActivity(resource, jobActivityIdentity, logonUser);
                    
                }, RetryType.OnConcurrencyDatabaseError, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
        #endregion

        #region AllocateActivities
        /// <summary>
        /// Allocates the activities.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <param name="activities">The job activity identity collection.</param>
        public void AllocateActivities(string sessionId, ResourceIdentity resource, JobActivityIdentityCollection activities)
        {
            ArgumentValidator.ValidateForNotNull("activities", activities);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            try
            {
                ResourceIdentity logonUser = SessionValidator.Validate(ref sessionId);

                RetryHandler.ExecuteAction(delegate
                {
                    ActivityWriter activityWriter = new ActivityWriter();

                    activityWriter.AllocateActivities(resource, activities, logonUser);
                }, RetryType.OnConcurrencyDatabaseError, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
        #endregion

        #region GetActivities
        /// <summary>
        /// This method is used to retrieve activities corresponding to the supplied activity filter.
        /// </summary>
        /// <param name="jobActivityFilter">Filter for retrieving list of activities</param>
        /// <returns>Collection of activities that fits the supplied activity filter.</returns>
        public JobActivities GetActivities(string sessionId, JobActivityFilter jobActivityFilter)
        {
            JobActivities activities = new JobActivities();
            try
            {
                SessionData sessionData = SessionValidator.Validate3(ref sessionId);

                if (jobActivityFilter != null && jobActivityFilter.MaxActivitiesCount > GlobalSettings.ServerSettings.WQSettings.MaxWorkQueueRows)
                {
                    jobActivityFilter.MaxActivitiesCount = (int)GlobalSettings.ServerSettings.WQSettings.MaxWorkQueueRows;
                }
                activities = new ActivityReader().GetActivities(sessionData.ResourceIdentity, jobActivityFilter);

                if ((sessionData != null) && (sessionData.LogOnProtocol != LogOnProtocol.RenewToken) && (sessionData.LogOnProtocol != LogOnProtocol.SsoAuthenticationData))
                {
                    WorkQueueDefinitionIdentity workQueueDefinitionIdentity = new WorkQueueDefinitionIdentity();
                    if (jobActivityFilter != null && jobActivityFilter.WorkQueueDefinition != null)
                    {
                        workQueueDefinitionIdentity = new WorkQueueDefinitionIdentity();
                        workQueueDefinitionIdentity = jobActivityFilter.WorkQueueDefinition.Identity;
                    }
                    LocalizationHelper.LocalizeJobActivities(activities, workQueueDefinitionIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return activities;
        }
        #endregion

        #region GetLiveUsableResourceEmailAddresses

        /// <summary>
        /// Retrieves email addresses of the live usable resources like groups and users.
        /// </summary>
        /// <param name="jobActivityIdentity">Identifier of the activity</param>
        /// <param name="sendTo">To whom email alert s to be delivered, user of group</param>
        /// <returns>String which is array of email addresses.</returns>
        public string GetLiveUsableResourceEmailAddresses(string sessionId, JobActivityIdentity jobActivityIdentity, short sendTo)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            string emailAddress = string.Empty;

            try
            {
                SessionValidator.Validate(ref sessionId);
                emailAddress = new ActivityReader().GetLiveUsableResourceEmailAddresses(jobActivityIdentity, (EmailToType)sendTo);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return emailAddress;
        }
        #endregion
    }
}
