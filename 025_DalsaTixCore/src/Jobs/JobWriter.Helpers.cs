#pragma warning disable 0618
namespace DalsaTix.Core.Jobs
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Security.Principal;
    using System.Transactions;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Activities;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.EmbeddedProcesses;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Roles;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.ThreadPools;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.Users;

    using Model = DalsaTix.Core.Model;

    /// <summary>
    /// Class containing methods used for obtaining job specific information.
    /// </summary>
    public partial class JobWriter
    {
        /// <summary>
        /// Copies the finished job to live.
        /// </summary>
        /// <param name="jobDetailsToMoveToLive">The job details to move to live.</param>
        /// <returns>Returns whether the job was copied successfully.</returns>
        private bool CopyJobToLiveDB(JobDetailsToMoveTo jobDetailsToMoveToLive)
        {
            bool succeeded = false;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.RequiresNew))
            {
                succeeded = RepositoryFactory.CreateJobRepository().CopyJobToLiveDB(jobDetailsToMoveToLive);
                scope.Complete();
            }
            return succeeded;
        }

        /// <summary>
        /// Deletes the finished job.
        /// </summary>
        /// <param name="jobDetailsToMoveToLive">The job details to move to live.</param>
        private void DeleteFinishedJob(JobDetailsToMoveTo jobDetailsToMoveToLive)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobRepository().DeleteFinishedJobAfterCopyingToLiveDB(jobDetailsToMoveToLive);
                scope.Complete();
            }
        }

        /// <summary>
        /// Method for deleting a job note.
        /// </summary>
        /// <param name="jobIdentity">The id of the job.</param>
        /// <param name="dateNoteEntered">Date the note was entered.</param>
        private void InternalDeleteNote(JobIdentity jobIdentity, DateTime dateNoteEntered)
        {
            string jobId = jobIdentity.Id;
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobRepository().DeleteNote(jobId, dateNoteEntered);
                scope.Complete();
            }
        }

        /// <summary>
        /// Method for updating a job note.
        /// </summary>
        /// <param name="jobNote">The note to be updated.</param>
        private void InternalUpdateNote(JobNote jobNote)
        {
            RepositoryFactory.CreateJobRepository().UpdateNote(jobNote);
        }

        /// <summary>
        /// Method for updating a job note creator.
        /// </summary>
        /// <param name="jobNote">The note to be updated.</param>
        /// <param name="resourceId">The id of the resource with which the note will be updated.</param>
        private void InternalUpdateNoteCreator(JobNote jobNote, string resourceId)
        {
            RepositoryFactory.CreateJobRepository().UpdateNoteCreator(jobNote, resourceId);
        }

        /// <summary>
        /// Validate the user's SessionID.
        /// </summary>
        /// <param name="sessionId">ID of the user.</param>
        /// <param name="jobIdentity">Identity of the job.</param>
        /// <param name="dateNoteEntered">Date time the note was entered.</param>
        /// <returns>Boolean indicating the validity of the sessionID.</returns>
        private bool ValidateNoteAdminSessionID(string sessionId, JobIdentity jobIdentity, DateTime dateNoteEntered)
        {
            string noteCreatorId = string.Empty;
            IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
            UserIdentity userIdentity = resourceRepository.ValidateUserSession(sessionId);
            bool noteCreatorDoesNotExist = false;
            JobNote jobNoteWithNoCreator = new JobNote();
            noteCreatorId = this.RetrieveNoteCreator(jobIdentity, dateNoteEntered, userIdentity, ref noteCreatorDoesNotExist, ref jobNoteWithNoCreator);

            if (string.IsNullOrEmpty(noteCreatorId))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ErrJobCouldNotDelNote);
            }

            if (SessionValidator.IsSystemSession(sessionId))
            {
                return true;
            }

            if (!userIdentity.ValidUser)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ErrInvalidSessionId);
            }

            string userId = userIdentity.UserId;
            ResourceIdentity adminIdentity = new ResourceIdentity();
            ResourceIdentity adminGroup = new ResourceIdentity { Name = "Administrators" };
            adminIdentity = resourceRepository.GetIdFromResourceName(adminGroup);
            ResourceIdentity resourceIdentity = new ResourceIdentity { Id = userIdentity.UserId };
            if (resourceRepository.IsResourceInGroup(resourceIdentity, adminIdentity))
            {
                if (noteCreatorDoesNotExist)
                {
                    this.InternalUpdateNoteCreator(jobNoteWithNoCreator, noteCreatorId);
                }

                return true;
            }

            if (noteCreatorDoesNotExist)
            {
                return false;
            }

            if (userId == noteCreatorId)
            {
                return true;
            }

            ResourceIdentity supervisorResourceIdentity;
            string noteCreatorSupervisorId = noteCreatorId;

            do
            {
                supervisorResourceIdentity = resourceRepository.GetResourceIdOfSupervisor(noteCreatorSupervisorId, false);
                if (supervisorResourceIdentity != null)
                {
                    if (userId == supervisorResourceIdentity.Id)
                    {
                        return true;
                    }

                    noteCreatorSupervisorId = supervisorResourceIdentity.Id;
                }
            }
            while (supervisorResourceIdentity != null && !string.IsNullOrEmpty(supervisorResourceIdentity.Id));

            return false;
        }

        /// <summary>
        /// Retrieve the resourceid of the note creator based upon the date that the note was entered. This will assign the jobNoteWithNoCreator
        /// object to the noteCreator if no note creator is specified. This will allow for the assignment of the jobNoteWithNoCreator to have
        /// a note creator set within the UpdateJobNote.
        /// </summary>
        /// <param name="jobIdentity">The identity of the job.</param>
        /// <param name="dateNoteEntered">The date and time that the note was entered into the process.</param>
        /// <param name="loggedOnResource">The resource object of the logged on user.</param>
        /// <param name="NoteCreatorDoesNotExist">Set to true if there is no note creator.</param>
        /// <param name="jobNoteWithNoCreator">Contains the job note to have the note creator specified and returned if no note creator exists.</param>
        /// <returns>The resource id of the note creator.</returns>
        private string RetrieveNoteCreator(JobIdentity jobIdentity, DateTime dateNoteEntered, UserIdentity loggedOnResource, ref bool NoteCreatorDoesNotExist, ref JobNote jobNoteWithNoCreator)
        {
            ResourceIdentity resourceIdentity = new ResourceIdentity();
            IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();
            IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
            JobHistoryFilter jobHistoryFilter = new JobHistoryFilter();
            int maximumVariableSize = 0;
            string sessionId = "7DF43CCDF24611D2804B00104B71BD10";
            resourceIdentity.Id = sessionId;
            JobNoteCollection jobNotes = jobRepository.GetJobDetails(jobIdentity, jobHistoryFilter, resourceIdentity, (short)maximumVariableSize, false, false).Notes;
            if (jobNotes != null && jobNotes.Count > 0)
            {
                foreach (JobNote note in jobNotes)
                {
                    if (dateNoteEntered == note.CreationDate)
                    {
                        ResourceIdentity resourceId = new ResourceIdentity();

                        if (string.IsNullOrEmpty(note.ResourceName))
                        {
                            NoteCreatorDoesNotExist = true;
                            jobNoteWithNoCreator = note;
                            return loggedOnResource.UserId;
                        }
                        else
                        {
                            resourceId.Name = note.ResourceName;
                            resourceId = resourceRepository.GetIdFromResourceName(resourceId);

                            return resourceId.Id;
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Get all resources of the named role.
        /// </summary>
        /// <param name="roles">The roles to search.</param>
        /// <param name="resourceName">Name of the role to get resources.</param>
        /// <returns>All resource identities of the role.</returns>
        private ResourceIdentityCollection GetResourcesForRoleName(RoleCollection roles, string resourceName)
        {
            ResourceIdentityCollection resourceIdentities = new ResourceIdentityCollection();
            if (roles.Count > 0)
            {
                foreach (Role role in roles)
                {
                    if (role.Identity.Name == resourceName)
                    {
                        ResourceIdentity resource = new ResourceIdentity();
                        resource.Id = role.Identity.Id;
                        resourceIdentities.Add(resource);
                    }
                }
            }

            return resourceIdentities;
        }

        /// <summary>
        /// Determines whether all usable resources have declined the activity.
        /// Only the arguments are validated; the activity is never treated as declined.
        /// </summary>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>
        ///   Always <c>false</c>.
        /// </returns>
        private bool HaveAllUsableResourcesDeclinedActivity(JobActivityIdentity jobActivityIdentity, ProcessIdentity processIdentity)
        {
            bool activityDeclined = false;
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            return activityDeclined;
        }

        /// <summary>
        /// Determines whether a given resource is the Logged On User or Guest.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <returns>false if the resource is one of the two built-in resources; otherwise true.</returns>
        private bool IsLoggedOnUser(string resourceId)
        {
            bool fIsLoggedOnUser = true;
            bool fGuest = string.CompareOrdinal(resourceId, "BCE5F4910FB311D493A7005004AE9629") == 0;
            bool fLoggedOnUser = string.CompareOrdinal(resourceId, "7DF43CCDF24611D2804B00104B71BD10") == 0;

            if (fGuest || fLoggedOnUser)
            {
                fIsLoggedOnUser = false;
            }

            return fIsLoggedOnUser;
        }

        /// <summary>
        /// Inserts the sub jobs with a fixed category id.
        /// </summary>
        /// <param name="subJobs">The collection of the sub jobs.</param>
        private void InsertSubJobs(JobCollection subJobs)
        {
            if (subJobs != null && subJobs.Count > 0)
            {
                using (TransactionScope scope = TransactionFactory.CreateTransaction())
                {
                    IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();

                    foreach (Job job in subJobs)
                    {
                        job.CategoryId = "201F370CA5164F76ADDD8EEEFF666AF7";
                        job.CreationTime = DateTime.Now;
                        job.LastModifiedTime = DateTime.Now;
                        jobRepository.AddJob(job.Creator, job);
                    }

                    scope.Complete();
                }
            }
        }

        /// <summary>
        /// Update the job status during commitEvaluateJob().
        /// </summary>
        /// <param name="job">The job which job status will be updated.</param>
        /// <param name="jobEvaluationResults">The results that should be used to find the correct job status for the job.</param>
        /// <returns>The number of affected rows.</returns>
        private int UpdateJobStatusDuringCommitEvaluate(Job job, JobEvaluationResults jobEvaluationResults)
        {
            int rowsAffected = 0;
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                rowsAffected = RepositoryFactory.CreateJobRepository().UpdateJobStatusDuringCommitEvaluate(
                    job.JobIdentity.Id,
                    job.JobType,
                    jobEvaluationResults.JobStatus,
                    jobEvaluationResults.TerminateAssocJobs,
                    jobEvaluationResults.CaseShouldBeCompletedNow,
                    job.AssociatedCaseJob.CaseId,
                    jobEvaluationResults.CostOverrun,
                    jobEvaluationResults.DurationOverrun);
                scope.Complete();
            }

            return rowsAffected;
        }

        /// <summary>
        /// Validate user rights.
        /// </summary>
        /// <param name="processIdentity">Process identity.</param>
        /// <param name="resourceId">Resource identifier.</param>
        /// <param name="accessType">Access type.</param>
        /// <param name="permissionType">Requested permission type.</param>
        private void CheckAccessRights(ProcessIdentity processIdentity, string resourceId, AccessType accessType, PermissionType permissionType)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);

            ProcessReader processReader = new ProcessReader();

            if (string.Compare(resourceId, "7DF43CCDF24611D2804B00104B71BD10", StringComparison.OrdinalIgnoreCase) != 0 && string.Compare(resourceId, "BCE5F4910FB311D493A7005004AE9629", StringComparison.OrdinalIgnoreCase) != 0)
            {
                PermissionType accessPermissions = processReader.GetAccessPermission(processIdentity, resourceId, accessType);

                if (!accessPermissions.Equals(PermissionType.None) && !permissionType.Equals(accessPermissions))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ErrJobInsufficientRights);
                }
            }
        }

        /// <summary>
        /// Store the job data that is captured during BPM Commit call.
        /// </summary>
        /// <param name="job">The job on which to store the information.</param>
        /// <param name="jobEvaluationResults">The results that should be committed.</param>
        private void CommitJobData(Job job, JobEvaluationResults jobEvaluationResults)
        {
            // add prepared child job roles
            if (jobEvaluationResults.EvaluationData.SubJobRoles != null && jobEvaluationResults.EvaluationData.SubJobRoles.Count > 0)
            {
                this.AddJobRoles(jobEvaluationResults.EvaluationData.SubJobRoles, true, job.Creator, false, false);
            }

            // add prepared child job milestones
            if (jobEvaluationResults.EvaluationData.ChildJobMilestones != null && jobEvaluationResults.EvaluationData.ChildJobMilestones.Count > 0)
            {
                this.AddJobMilestones(jobEvaluationResults.EvaluationData.ChildJobMilestones);
            }

            // update prepared job milestones
            if (jobEvaluationResults.EvaluationData.JobMilestoneCollection != null && jobEvaluationResults.EvaluationData.JobMilestoneCollection.Count > 0)
            {
                foreach (JobMilestone jobMilestone in jobEvaluationResults.EvaluationData.JobMilestoneCollection)
                {
                    if (!string.IsNullOrEmpty(jobMilestone.Name))
                    {
                        jobMilestone.ActualDate = DateTime.Now;
                        this.ModifyMilestoneActualDate(jobMilestone, job.ResourceIdentity, false);
                    }
                }
            }

            // update prepared job events
            if (jobEvaluationResults.EvaluationData.JobEventCollection != null && jobEvaluationResults.EvaluationData.JobEventCollection.Count > 0)
            {
                foreach (JobEvent jobEvent in jobEvaluationResults.EvaluationData.JobEventCollection)
                {
                    if (!string.IsNullOrEmpty(jobEvent.Event))
                    {
                        if (string.IsNullOrEmpty(jobEvent.Source))
                        {
                            jobEvent.Source = "TaldeRo";
                        }

                        this.AddJobEvent(jobEvent);
                    }
                }
            }
        }

        /// <summary>
        /// Synchronizes  job activities .
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="activeActivitiesToUpdate">The active activities to update.</param>
        /// <param name="embeddedProcesses">The embedded processes.</param>
        private void UpdateActiveActivities(JobIdentity jobIdentity, JobActivitySummaryCollection activeActivitiesToUpdate, EmbeddedProcessInfoCollection embeddedProcesses)
        {
            if (activeActivitiesToUpdate != null && embeddedProcesses != null)
            {
                foreach (JobActivitySummary activitySummary in activeActivitiesToUpdate)
                {
                    // we don't update activities from embedded processes that don't appear to the embeddedProcess array
                    // those can still be added and updated (updated only on comitt)
                    if (!embeddedProcesses.FindEmbeddedProcess(activitySummary.EmbeddedProcessCount))
                    {
                        // these activities are stale so remove them
                        if (activitySummary.SubNodeId == 0)
                        {
                            JobActivityIdentity activityIdentity = new JobActivityIdentity(jobIdentity, activitySummary.NodeId);
                            activityIdentity.EmbeddedProcessCount = activitySummary.EmbeddedProcessCount;
                            this.ChangeStatusFromTo(activityIdentity, LiveActivityStatus.Available, LiveActivityStatus.Timedout, false);
                        }
                        else
                        {
                            ActivityWriter activityWriter = new ActivityWriter();
                            activityWriter.ChangeStatusFromToUsingSubNodeId(jobIdentity.Id, activitySummary.EmbeddedProcessCount, activitySummary.NodeId, activitySummary.SubNodeId, LiveActivityStatus.Available, LiveActivityStatus.Timedout);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cleans up activities on embedded subprocesses.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="embeddedProcesses">The embedded processes.</param>
        private void DeleteOrUpdateLiveActivitiesForEmbeddedProcesses(JobIdentity jobIdentity, EmbeddedProcessInfoCollection embeddedProcesses)
        {
            if (embeddedProcesses != null)
            {
                ActivityWriter activityWriter = new ActivityWriter();

                foreach (EmbeddedProcessInfo embeddedProcessInfo in embeddedProcesses)
                {
                    switch ((EmbeddedProcessStatus)embeddedProcessInfo.Action)
                    {
                        case EmbeddedProcessStatus.Start:
                            LiveActivitySummaryCollection activitiesForProcess = activityWriter.GetActivitiesForProcessMinInfo(new JobIdentity(jobIdentity.Id, jobIdentity.SubJobId, embeddedProcessInfo.EmbeddedProcessCount));
                            if (activitiesForProcess != null)
                            {
                                foreach (LiveActivitySummary activity in activitiesForProcess)
                                {
                                    if (activity.ActivityStatus != LiveActivityStatus.Available && activity.ActivityStatus != LiveActivityStatus.Timedout)
                                    {
                                        JobActivityIdentity jobActivityIdentity = new JobActivityIdentity(jobIdentity, activity.NodeId);
                                        jobActivityIdentity.EmbeddedProcessCount = activity.EmbeddedProcessCount;
                                        jobActivityIdentity.SubNodeId = activity.SubNodeId;

                                        if (activity.SubNodeId == 0)
                                        {
                                            activityWriter.DeleteJobActivity(jobActivityIdentity);
                                        }
                                        else
                                        {
                                            activityWriter.DeleteActivityUsingSubNodeId(jobActivityIdentity);
                                        }
                                    }
                                    else
                                    {
                                        if (activity.ActivityStatus == LiveActivityStatus.Available)
                                        {
                                            activityWriter.ChangeStatusFromToUsingSubNodeId(jobIdentity.Id, activity.EmbeddedProcessCount, activity.NodeId, activity.SubNodeId, LiveActivityStatus.Available, LiveActivityStatus.Timedout);
                                        }
                                    }
                                }
                            }

                            break;
                        case EmbeddedProcessStatus.Cancel:
                        case EmbeddedProcessStatus.Exit:
                            activityWriter.DeleteActivitiesFromProcess(jobIdentity.Id, embeddedProcessInfo.EmbeddedProcessCount);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the live activities.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="activeActivitiesToRemove">The active activities to remove.</param>
        /// <param name="embeddedProcesses">The embedded processes.</param>
        /// <returns>Identities of the deleted activities.</returns>
        private JobActivityIdentityCollection DeleteLiveActivities(JobIdentity jobIdentity, JobActivitySummaryCollection activeActivitiesToRemove, EmbeddedProcessInfoCollection embeddedProcesses)
        {
            JobActivityIdentityCollection deletedActivityIdentities = new JobActivityIdentityCollection();
            if (activeActivitiesToRemove != null && embeddedProcesses != null)
            {
                ActivityWriter activityWriter = new ActivityWriter();
                foreach (JobActivitySummary activitySummary in activeActivitiesToRemove)
                {
                    // we don't remove activities from embedded processes that don't appear to the embeddedProcess array
                    // those can still be added and updated (updated only on comitt)
                    if (!embeddedProcesses.FindEmbeddedProcess(activitySummary.EmbeddedProcessCount))
                    {
                        JobActivityIdentity activityIdentity = new JobActivityIdentity(jobIdentity, activitySummary.NodeId);
                        activityIdentity.EmbeddedProcessCount = activitySummary.EmbeddedProcessCount;
                        activityIdentity.SubNodeId = activitySummary.SubNodeId;

                        // these activities are stale so remove them (or in the case of sub nodes, clean up the stale sub nodes)
                        if (activitySummary.SubNodeId == 0)
                        {
                            activityWriter.DeleteJobActivity(activityIdentity);
                            deletedActivityIdentities.Add(activityIdentity);
                        }
                        else
                        {
                            activityWriter.DeleteActivityUsingSubNodeId(activityIdentity);
                            deletedActivityIdentities.Add(activityIdentity);
                        }
                    }
                }
            }

            return deletedActivityIdentities;
        }

        /// <summary>
        /// Removes the activities on Job Status basis.
        /// </summary>
        /// <param name="pendingActivities">The pending activities.</param>
        /// <param name="jobStatus">The new status of Job.</param>
        private void RemoveActivitiesDueStatus(LiveActivityCollection pendingActivities, JobStatus jobStatus)
        {
            if (pendingActivities != null && pendingActivities.Count > 0)
            {
                // if the case is complete or terminated, then remove new sub-jobs created created from these activities!
                if (jobStatus == JobStatus.Completed || jobStatus == JobStatus.Terminated)
                {
                    pendingActivities.Clear();
                }
            }
        }

        /// <summary>
        /// Internal AddArchivingWorkerTask.
        /// </summary>
        /// <param name="jobId">The job identifier.</param>
        /// <param name="isCase">Pass true if the job is a Case Job.</param>
        /// <param name="jobStatus">The job status to be set after archiving.</param>
        /// <param name="archiveCompletedJob">Pass true if the completed job needs to be archived.</param>
        private void AddArchivingWorkerTaskInternal(string jobId, bool isCase, short jobStatus, bool archiveCompletedJob)
        {
            WorkerTask workerTask = new WorkerTask();
            workerTask.Identity.Id = jobId;
            workerTask.SystemLevel = false;
            workerTask.TaskType = WorkerTaskType.ArchiveJobTask;

            ArchivingWorkerTaskData archivingData = new ArchivingWorkerTaskData();
            archivingData.JobId.Id = jobId;
            archivingData.IsCase = isCase;
            archivingData.JobStatus = jobStatus;

            // For scheduled archiving, the PreArchivingJobStatus is the same as the target job status. It's used
            // in the exception handling scenario.
            archivingData.PreArchivingJobStatus = jobStatus;

            archivingData.ArchiveFinishedJob = archiveCompletedJob;

            workerTask.DataXML = archivingData.Serialize();

            workerTask.TakenTimeoutPeriodInSeconds = ApplicationSettings.ArchiveJobTaskTimeoutIntervalInMins * 60;

            ServerWriter serverWriter = new ServerWriter();
            serverWriter.AddWorkerTask(workerTask, false, false);
        }

        /// <summary>
        /// Internal AddArchivingWorkerTask.
        /// </summary>
        /// <param name="jobId">The job identifier.</param>
        /// <param name="isCase">Is the job related to a case.</param>
        /// <param name="jobStatus">The job status to be set after archiving.</param>
        /// <param name="preArchivingJobStatus">The job status before archiving.</param>
        private void AddArchivingWorkerTaskInternal(string jobId, bool isCase, short jobStatus, short preArchivingJobStatus)
        {
            WorkerTask workerTask = new WorkerTask();
            workerTask.Identity.Id = BinaryConverter.GenerateGuid();
            workerTask.SystemLevel = false;
            workerTask.TaskType = WorkerTaskType.ArchiveJobTask;

            ArchivingWorkerTaskData archivingData = new ArchivingWorkerTaskData();
            archivingData.JobId.Id = jobId;
            archivingData.IsCase = isCase;
            archivingData.JobStatus = jobStatus;
            archivingData.PreArchivingJobStatus = preArchivingJobStatus;
            archivingData.ArchiveFinishedJob = true;

            workerTask.DataXML = archivingData.Serialize();

            ServerWriter serverWriter = new ServerWriter();
            serverWriter.AddWorkerTask(workerTask, false, false);
        }

        /// <summary>
        /// Adds the dearchiving worker task.
        /// </summary>
        /// <param name="deArchiveJobInfo">DeArchiveJobInfo.</param>
        private void AddDearchivingWorkerTaskInternal(DeArchiveJobInfo deArchiveJobInfo)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.RequiresNew))
            {
                WorkerTask workerTask = new WorkerTask();
                workerTask.Identity.Id = BinaryConverter.GenerateGuid();
                workerTask.SystemLevel = false;
                workerTask.TaskType = WorkerTaskType.DeArchiveJobTask;

                DeArchivingWorkerTaskData archivingData = new DeArchivingWorkerTaskData();
                archivingData.DeArchiveJobInfo = deArchiveJobInfo;

                workerTask.DataXML = archivingData.Serialize();

                ServerWriter serverWriter = new ServerWriter();
                serverWriter.AddWorkerTask(workerTask, false, false);

                scope.Complete();
            }
        }

        /// <summary>
        /// Adding Job in Terminating Worker Task Queue.
        /// </summary>
        /// <param name="jobIdentity">The identity of the job.</param>
        /// <param name="caseIdentity">Identity of the associted case.</param>
        /// <param name="resourceIdentity">Identity of the resource for which the details are to be listed.</param>
        /// <param name="serverIdentity">Identity of server on which the tasks have to be performed.</param>
        /// <param name="jobType">The job type (standard, case, sub-process).</param>
        /// <param name="caseClosureOption">The case closure option (save completed, scheduled archiving).</param>
        /// <param name="previousJobStatus">The previous job status.</param>
        private void AddTerminatingWorkerTask(JobIdentity jobIdentity, Model.CaseProcesses.CaseIdentity caseIdentity, ResourceIdentity resourceIdentity, ServerIdentity serverIdentity, short jobType, short caseClosureOption, JobStatus previousJobStatus)
        {
            WorkerTask workerTask = new WorkerTask(WorkerTaskType.TerminateJobTask, new TimeSpan(), null, null, null);

            // if it's a case job then use the case identity to terminate the case completely.
            if (jobType == (short)JobType.CaseJob)
            {
                jobIdentity.Id = caseIdentity.CaseId;
                jobType = (short)JobType.StandardJob;
            }

            workerTask.Identity.Id = jobIdentity.Id;
            workerTask.SystemLevel = false;

            TerminatingWorkerTaskData parameters = new TerminatingWorkerTaskData();
            parameters.JobIdentity = jobIdentity;
            parameters.ResourceIdentity = resourceIdentity;
            parameters.ServerIdentity = serverIdentity;
            parameters.JobType = (JobType)jobType;
            parameters.CaseClosureOption = (CaseCompleteActionType)caseClosureOption;
            parameters.PreviousJobStatus = previousJobStatus;

            workerTask.DataXML = parameters.Serialize();

            ServerWriter serverWriter = new ServerWriter();
            serverWriter.AddWorkerTask(workerTask, false, false);
        }

        /// <summary>
        /// Raise the CloseCase Event.
        /// </summary>
        /// <param name="processData">This contains the data of the process.</param>
        /// <param name="jobType">Job type.</param>
        /// <param name="errorStatusCode">Error Status Code.</param>
        private void RaiseCloseCaseEvent(ProcessData processData, short jobType, string errorStatusCode)
        {
            bool parentHasProcess = false;
            ProcessData parentProcessData = new ProcessData();
            JobReader jobReader = new JobReader();

            if (!string.IsNullOrEmpty(errorStatusCode))
            {
                if (!errorStatusCode.Equals(ErrorCode.InvalidUserType.ToString(), StringComparison.OrdinalIgnoreCase) && !errorStatusCode.Equals(ErrorCode.StdErrUser.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    if (jobType == (short)JobType.CaseJob)
                    {
                        short parentJobType = 0;
                        JobIdentity jobIdentity = new JobIdentity();
                        jobIdentity.Id = processData.AssociatedCase.CaseId;

                        parentProcessData = jobReader.GetPrimaryProcessInformation(jobIdentity, out parentHasProcess, out parentJobType);

                        if (parentProcessData.AssociatedCase.CaseId.ToString(CultureInfo.InvariantCulture).Length > 0)
                        {
                            if (processData.CaseCompletion != null && processData.CaseCompletion.CompletionEventMap != null)
                            {
                                if (processData.CaseCompletion.CompletionEventMap.Id != null)
                                {
                                    this.CloseCaseEvent(processData.AssociatedCase, processData.CaseCompletion.CompletionEventMap.Id, parentProcessData.AssociatedCase.CaseId);
                                }
                            }
                        }
                    }
                    else if (jobType == (short)JobType.StandardJob)
                    {
                        if (processData.AssociatedCase.CaseId.ToString(CultureInfo.InvariantCulture).Length > 0)
                        {
                            if (processData.CaseCompletion != null && processData.CaseCompletion.CompletionEventMap != null)
                            {
                                if (processData.CaseCompletion.CompletionEventMap.Id != null)
                                {
                                    this.CloseCaseEvent(processData.AssociatedCase, processData.CaseCompletion.CompletionEventMap.Id, processData.AssociatedCase.CaseId);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get The input variables that need to be passed to the process during CreateJob call.
        /// This method converts plain value and variable name Strings to variable Objects of respective data types.
        /// The return type of this function is different from what is there in JobWriter.CreateJobInternal().
        /// So that the values need not be re-converted again when creating a job.
        /// </summary>
        /// <param name="processIdentity">The identity of the process.</param>
        /// <param name="variableValues">The variable value colleciton that is to be converted.</param>
        /// <returns>The process initialization collection that can be used during job creation.</returns>
        private ProcessInitialization GetInitialisationParameters(ProcessIdentity processIdentity, VariableValueCollection variableValues)
        {
            ProcessReader processReader = new ProcessReader();

            ProcessInitialization processInitialization = new ProcessInitialization();

            string caseName = string.Empty;
            string caseCategoryName = string.Empty;

            VariableCollection initVariables = processReader.GetInitVarList(processIdentity, false, false, false, out caseName, out caseCategoryName, true, true);

            // Let us just proceed if we find any input variables
            // This ideally should never be null.
            if (initVariables != null && initVariables.Count > 0)
            {
                if (variableValues != null && variableValues.Count > 0)
                {
                    short index = 0;
                    int variablesCount = initVariables.Count;

                    // Now convert the variable values respectively.
                    try
                    {
                        foreach (VariableValue variableValue in variableValues)
                        {
                            // Process the variableValue only if it's in the permissible limit
                            // Because no process variables can exist beyond initVariables.Count
                            if (index < variablesCount)
                            {
                                Variable processVariable = initVariables[index];

                                // Do not process built in variables.(For ex we shouldn't overwrite the case Id.)
                                if (processVariable.VariableType != VariableType.BuildInVariable)
                                {
                                    processVariable.Value = VariableConverter.ConvertVariableValue(variableValue.Value, processVariable.VariableType, processIdentity.Name, processVariable.Identity.DisplayName, false, false, false, false, false, false, false);
                                }

                                index++;
                            }
                        }
                    }

                    // This is a user defined exception!
                    catch (Exception)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ErrBpmVariableInvalid);
                    }

                    // If everything goes good, we are here. So set the value in initialisationParameters
                    processInitialization.InputVariables = new JobVariableCollection(initVariables);
                }
            }

            return processInitialization;
        }
    }
}
