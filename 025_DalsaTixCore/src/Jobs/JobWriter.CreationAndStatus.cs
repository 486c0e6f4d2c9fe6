using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Transactions;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Audit;
using DalsaTix.Common.Database;
using DalsaTix.Core.Activities;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.JobEvaluation;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Synchronous;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Variables;

namespace DalsaTix.Core.Jobs
{
    public partial class JobWriter
    {
        #region DeleteEscalationForMilestone

        /// <summary>
        /// Deleted Escalation Log for milestone
        /// </summary>
        /// <param name="jobIdentity">This is the job identity for which escalation log is to be deleted</param>
        /// <param name="milestone">Milestone</param>
        public void DeleteEscalationForMilestone(JobIdentity jobIdentity, string milestone)
        {
            // Runs the delete in its own transaction scope, so the row is gone only if Complete is
            // reached; an exception from the repository leaves the escalation log untouched.
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();
                jobRepository.DeleteEscalationForMilestone(jobIdentity, milestone);
                scope.Complete();
            }
        }

        #endregion DeleteEscalationForMilestone

        /// <summary>
        /// Get the summary information of the job
        /// </summary>
        /// <param name="jobId">Identity of job</param>
        /// <returns>Job summary</returns>
        public JobSummary GetJobInformation(string jobId)
        {
            // The new instance is always replaced by the repository result inside the scope, so
            // callers get whatever the repository returns, including null, and never this empty
            // summary.
            JobSummary jobSummary = new JobSummary();
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();
                jobSummary = jobRepository.GetJobInformation(jobId);
                scope.Complete();
            }

            return jobSummary;
        }

        /// <summary>
        /// Update Job Score
        /// </summary>
        /// <param name="variableFilter">VariableFilter is the collection which contains the job identity as well as variables to be excluded
        /// </param>
        /// <param name="jobScoreSystemVariable">
        /// Variable jobScoreSystemVariable. 
        /// It could be null if user has not created JobScore variable in the system type.
        /// if it has been passed as null the system will update Job Score in the database else only in the DB and variable 
        /// </param>
        /// <param name="score">int score. This is the value of the job score to be updated in the DB</param>
        public void UpdateJobScore(VariableFilter variableFilter, Variable jobScoreSystemVariable, int score)
        {
            // Only the filter is checked here; a null JobIdentity inside it fails on the next
            // database call rather than with an argument error.
            ArgumentValidator.ValidateForNotNull("variableFilter", variableFilter);
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                var jobRepository = RepositoryFactory.CreateJobRepository();

                // The database score is written first and unconditionally, so the job row carries
                // the new score even when no JobScore system variable exists for the process.
                jobRepository.UpdateJobScore(variableFilter.JobIdentity.Id, score);

                // A null variable means the system type has no JobScore variable; the variable
                // update is then skipped and only the job row changes.
                if (jobScoreSystemVariable != null)
                {
                    VariableWriter variableWriter = new VariableWriter();

                    // The variable's value is overwritten in place with the same score, so the
                    // caller's Variable object reflects the new score after this call.
                    jobScoreSystemVariable.Value = score;

                    // This runs inside the same scope as the row update, so if updating the
                    // variable fails the score change on the job row rolls back with it.
                    variableWriter.UpdateVariable(variableFilter, jobScoreSystemVariable);
                }

                scope.Complete();
            }
        }

        #region AddJob

        /// <summary>
        /// Creates Job with all the dataIDependants
        /// </summary>
        /// <param name="input">Input to create jobs</param>
        /// <param name="processSummary">Summary of the process</param>
        /// <param name="processData">Data of the process</param>
        /// <returns>Job identity</returns>
        public Job CreateJob(CreateJobInput input, ProcessSummary processSummary, ProcessData processData)
        {
            // Input and its LogOnUser are checked before anything else because the logged-on
            // user's Id is read for rights checks, activity time and the audit entry.
            ArgumentValidator.ValidateForNotNull("input", input);
            ArgumentValidator.ValidateForNotNull("creator", input.LogOnUser);
            ArgumentValidator.ValidateForNotNull("processData", processData);
            ArgumentValidator.ValidateForNotNull("processSummary", processSummary);

            #region Job is created a part of a transaction

            // Stays null only if creation throws; every path that reaches the return has a job
            // from the processor.
            Job job = null;
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                // Submit rights are checked only for processes that are not synchronous;
                // synchronous process types get their check in CreateJobSynchronous, which callers
                // must go through instead.
                if (!Enums.IsSynchronousProcess(processSummary.ProcessType))
                {
                    // Check access rights of the creator
                    CheckAccessRights(input.ProcessIdentity, input.LogOnUser.Id, AccessType.Submit, PermissionType.None);

                    // In test mode with a named owner other than the creator, the owner also needs
                    // Submit rights, because the job will run on the owner's behalf. An empty
                    // owner Id or one equal to the creator skips the second check.
                    if (Enums.IsTestMode(input.TestDebugMode) && input.JobOwner != null && !string.IsNullOrEmpty(input.JobOwner.Id) &&
                        input.LogOnUser.Id != input.JobOwner.Id)
                    {
                        CheckAccessRights(input.ProcessIdentity, input.JobOwner.Id, AccessType.Submit, PermissionType.None);
                    }
                }

                // Rights checks come first so that a refused Submit throws before any job rows are
                // written inside the scope.
                JobProcessor jobProcessor = new JobProcessor();
                job = jobProcessor.CreateJob(input, processSummary, processData);

                // Asynchronous jobs and test/debug jobs keep their initial status here; only a
                // synchronous, non-test job is moved straight to Ongoing in the else branch.
                if (!processData.Synchronous || Enums.IsTestDebugJob(input.TestDebugMode))
                {
                    // Last-active time is refreshed only when the Id belongs to a real logged-on
                    // user, so jobs created under a system identity do not update any resource.
                    if (ResourceConstants.IsLoggedOnUser(input.LogOnUser.Id))
                    {
                        ResourceWriter resourceWriter = new ResourceWriter();
                        // Uses local time, not UTC, so the stored value depends on the server's
                        // time zone.
                        resourceWriter.UpdateLastActiveTime(input.LogOnUser, DateTime.Now);
                    }
                }
                else
                {
                    // A fresh writer is used for the status change; its own transaction scope
                    // joins this outer one, so the status change and the job creation commit or
                    // roll back together.
                    JobWriter jobWriter = new JobWriter();

                    // Let's set the job status to OnGoing. Otherwise it would be in NotStarted state
                    jobWriter.UpdateJobStatus(job.JobIdentity, JobStatus.Ongoing, 0);
                }

                // The creation audit entry is written inside the same transaction, so a job that
                // fails later in this method leaves no audit record either.
                AuditExecutor.AddActivityAuditLog(AuditEntryType.Creation, job.JobIdentity.Id, input.LogOnUser);

                // None means the job is only created; evaluation is left to whoever triggers it
                // later.
                if (input.EvaluationType != JobEvaluationType.NoEvaluation)
                {
                    // Built for every evaluation type, but only the direct service call below uses
                    // it; the backup worker path sends the smaller input instead.
                    JobEvaluationInput jobEvaluationInput = new JobEvaluationInput(job, input.ProcessIdentity, null, input.LogOnUser,
                        true, false, 0, null, false, 1);

                    // For the backup worker process the evaluation is queued as a task with a
                    // retry count of 1 rather than run now, so this call returns without waiting
                    // for evaluation.
                    if (input.EvaluationType == JobEvaluationType.BackupWorkerProcess)
                    {
                        JobEvaluationInputMin jobEvaluationInputMin = new JobEvaluationInputMin
                        {
                            JobIdentity = job.JobIdentity,
                            NewJob = true,
                            ResourceIdentity = input.LogOnUser,
                            RetryCount = 1
                        };
                        jobProcessor.AddEvaluationTask(jobEvaluationInputMin, false);
                    }
                    else
                    {
                        // reset the job's artefacts as we have different user id's for the instantiated job
                        job.ResetArtefacts();
                        // The other evaluation types call the job service over a channel under the
                        // system session, so evaluation runs as the system rather than the
                        // creator. The call happens before scope.Complete, so a failure there
                        // rolls back the new job.
                        using (CoreServiceChannelFactory<IJobService> serviceChannelProxy = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                        {
                            serviceChannelProxy.CreateChannel().EvaluateAndProcessJob(GlobalSettings.SystemSessionId, jobEvaluationInput);
                        }
                    }
                }

                // Reached only if rights checks, creation, status, audit and evaluation all
                // succeed; any exception before this discards the whole job.
                scope.Complete();
            }
            #endregion

            return job;
        }

        #endregion

        #region UpdateActivityPerformedStatus

        /// <summary>
        /// This method updates the activity log with the data passed after evaluation
        /// </summary>
        /// <param name="jobActivityIdentity">Job activity identity</param>
        /// <param name="performedTime">DateTime performedTime</param>
        /// <param name="branchingRulesSatisfiedNodes">NodeIdentityCollection branchingRulesSatisfiedNodes</param>
        public void UpdateActivityPerformedStatus(JobActivityIdentity jobActivityIdentity, DateTime performedTime, NodeIdentityCollection branchingRulesSatisfiedNodes)
        {
            // No argument checks here; null identities or collections go straight to the
            // repository.
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                var jobRepository = RepositoryFactory.CreateJobRepository();
                jobRepository.UpdateActivityPerformedStatus(jobActivityIdentity, performedTime, branchingRulesSatisfiedNodes);
                scope.Complete();
            }
        }

        #endregion

        #region UpdateLastExecutedActivityOutcomes

        /// <summary>
        /// This method updates the activity log with the data passed after evaluation
        /// </summary>
        /// <param name="jobActivityIdentity">Job activity identiy</param>
        /// <param name="branchingRulesOutcomes">NodeIdentityCollection branchingRulesSatisfiedNodes</param>
        public void UpdateLastExecutedActivityOutcomes(JobActivityIdentity jobActivityIdentity, NodeCollection branchingRulesOutcomes)
        {
            ArgumentValidator.ValidateForNotNull("branchingRulesOutcomes", branchingRulesOutcomes);
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            // The outcomes are turned into XML before the scope opens, so a conversion failure
            // never starts a transaction.
            string strBranchingRulesOutcomes = branchingRulesOutcomes.ConvertNodeIdsToXml();

            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                var jobRepository = RepositoryFactory.CreateJobRepository();
                jobRepository.UpdateLastExecutedActivityOutcomes(jobActivityIdentity, strBranchingRulesOutcomes);
                scope.Complete();
            }
        }

        #endregion

        #region EvaluateScore

        /// <summary>
        /// This method is used to evaluate score for the job
        /// </summary>
        /// <param name="resource">Resource evaluating score</param>
        /// <param name="jobIdentity">Job identity</param>
        /// <returns>Score</returns>
        public int EvaluateScore(ResourceIdentity resource, JobIdentity jobIdentity)
        {
            // Both arguments are required: the job Id drives the read and the resource Id goes on
            // the note.
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            int score = 0;

            #region Score evaluation is a part of this transaction

            // Reads and evaluates inside one scope, although nothing is written; the score is only
            // returned to the caller, not stored.
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();
                JobFilter jobFilter = new JobFilter();
                // The read covers live and history views, so a job that has already moved to
                // history can still be scored.
                jobFilter.UseLiveDB = true;
                jobFilter.DatabaseConnectionType = DatabaseConnectionType.LiveAndHistoryViews;
                jobFilter.Id = jobIdentity.Id;
                Job job = jobRepository.ReadJob(jobFilter, false);

                // The identity is filled from the job's own process fields, so scoring uses the
                // exact process version the job was created under.
                ProcessIdentity processIdentity = new ProcessIdentity(); //Dummy
                processIdentity.Id = job.ProcessId;
                processIdentity.Name = job.ProcessName;
                processIdentity.Version = job.ProcessVersion;

                JobScoreEvaluator jobScoreEvaluator = new JobScoreEvaluator();
                // Passed empty, so scoring uses only the job's own variables.
                VariableCollection additionalVariables = new VariableCollection();
                score = jobScoreEvaluator.EvaluateScore(job, processIdentity, additionalVariables);

                // This note is built but never stored or returned.
                JobNote jobNote = new JobNote();
                jobNote.JobId = jobIdentity.Id;
                jobNote.ResourceId = resource.Id;
                jobNote.JobNoteText = Strings.GetString(StringName.JobScoreReEvaluated);

                scope.Complete();
            }

            #endregion Score evaluation is a part of this transaction

            return score;
        }

        #endregion EvaluateScore

        /// <summary>
        /// This method creates job for Synchronous Processes
        /// </summary>
        /// <param name="createJobSyncInput">Input structure for the create job sync</param>
        /// <param name="dataFormat">DataFormat dataformat</param>
        /// <returns>Job with the information</returns>
        public SyncJob CreateJobSynchronous(CreateJobSyncInput createJobSyncInput, DataFormat dataFormat)
        {
            // Creator and process identity must be present because both feed the Submit rights
            // check that comes next.
            ArgumentValidator.ValidateForNotNull("createJobSyncInput", createJobSyncInput);
            ArgumentValidator.ValidateForNotNull("creator", createJobSyncInput.Creator);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", createJobSyncInput.ProcessIdentity);

            // Check access rights of the creator
            CheckAccessRights(createJobSyncInput.ProcessIdentity, createJobSyncInput.Creator.Id, AccessType.Submit, PermissionType.None);

            // No transaction is opened here; any transaction handling is left to the processor.
            JobProcessor jobProcessor = new JobProcessor();

            // The data format is passed through unchecked.
            return jobProcessor.CreateJobSynchronous(createJobSyncInput, dataFormat);
        }

        /// <summary>
        /// This method gets the resource who performed the last manual activity of the job
        /// </summary>
        /// <param name="jobIdentity">Job identity</param>
        /// <returns>Resource identity</returns>
        public ResourceIdentity GetResourceWhoPerformedLastManualActivity(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            // Stays null if the repository finds no manual activity and returns null.
            ResourceIdentity resource = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                var jobRepository = RepositoryFactory.CreateJobRepository();
                resource = jobRepository.GetResourceWhoPerformedLastManualActivity(jobIdentity);
                scope.Complete();
            }

            return resource;
        }

        #region GetJobCreator

        /// <summary>
        /// This method gets the creator of the job
        /// </summary>
        /// <param name="jobIdentity">Job for whose backlog has to be shown</param>
        /// <returns>Creator identity</returns>
        public ResourceIdentity GetJobCreator(JobIdentity jobIdentity)
        {
            // Replaced by the repository result, so a job with no creator row yields whatever the
            // repository returns, not this empty identity.
            ResourceIdentity creator = new ResourceIdentity();

            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                var jobRepository = RepositoryFactory.CreateJobRepository();
                creator = jobRepository.GetCreatorIdOfJob(jobIdentity);
                scope.Complete();
            }

            return creator;
        }

        #endregion GetJobCreator

        /// <summary>
        /// This method gets the owner of the job
        /// </summary>
        /// <param name="jobIdentity">Job for whose backlog has to be shown</param>
        /// <returns>Owner identity</returns>
        public ResourceIdentity GetJobOwner(JobIdentity jobIdentity)
        {
            // Unlike the creator lookup, only the Id is filled, so other fields on the returned
            // owner stay at their defaults.
            ResourceIdentity owner = new ResourceIdentity();

            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();
                owner.Id = jobRepository.GetJobOwnerId(jobIdentity);
                scope.Complete();
            }

            return owner;
        }

        /// <summary>
        /// This method gets the supervisor of the job
        /// </summary>
        /// <param name="creatorIdentity">Resource Identity of the creator of the job of whose supervisor has to be got</param>
        /// <param name="jobIdentity">Job for whose backlog has to be shown</param>
        /// <returns>Supervisor identity</returns>
        public ResourceIdentity GetJobCreatorsSupervisor(ResourceIdentity creatorIdentity, JobIdentity jobIdentity)
        {
            // The repository result replaces this instance, so the caller sees what the repository
            // returns, including null.
            ResourceIdentity supervisor = new ResourceIdentity();

            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                var jobRepository = RepositoryFactory.CreateJobRepository();
                supervisor = jobRepository.GetJobCreatorsSupervisor(creatorIdentity, jobIdentity);
                scope.Complete();
            }

            return supervisor;
        }

        #region FindResourceWhoPerformedActivity

        /// <summary>
        /// This method gets the List of Resources who performed the activity
        /// </summary>
        /// <param name="jobActivityIdentity">Job activity whose performers have to be found out</param>
        /// <returns>ResourceIdentityCollection (resources which performed)</returns>
        public ResourceIdentityCollection FindResourceWhoPerformedActivity(JobActivityIdentity jobActivityIdentity)
        {
            // Only the identity is checked; an empty result comes back as whatever the repository
            // returns.
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            ResourceIdentityCollection resources = new ResourceIdentityCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                var jobRepository = RepositoryFactory.CreateJobRepository();
                resources = jobRepository.FindResourceWhoPerformedActivity(jobActivityIdentity);
                scope.Complete();
            }

            return resources;
        }

        #endregion FindResourceWhoPerformedActivity

        #region ResetDependentCountsUsingEPList

        /// <summary>
        /// This method is used to reset the job counts using the EPList
        /// </summary>
        /// <param name="jobIdentity">Job identity</param>
        /// <param name="processesToBeDeleted">Processes To Be Deleted</param>
        public void ResetDependentCountsUsingEPList(JobIdentity jobIdentity, List<short> processesToBeDeleted)
        {
            // The list of embedded process numbers is passed through unchecked; how null or empty
            // lists behave depends on the repository.
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                var jobRepository = RepositoryFactory.CreateJobRepository();
                jobRepository.ResetDependentCountsUsingEPList(jobIdentity, processesToBeDeleted);
                scope.Complete();
            }
        }

        #endregion ResetDependentCountsUsingEPList

        /// <summary>
        /// This method is used to update counts in Job
        /// </summary>
        /// <param name="jobIdentity">Job identity</param>
        public void ResetDependentCounts(JobIdentity jobIdentity)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                var jobRepository = RepositoryFactory.CreateJobRepository();
                jobRepository.ResetDependentCounts(jobIdentity);
                scope.Complete();
            }
        }

        #region DeleteEmbeddedProcess

        /// <summary>
        /// This method deletes the embedded process when used the retry option from the skin
        /// </summary>
        /// <param name="jobId">Job id</param>
        public void DeleteEmbeddedProcess(string jobId)
        {
            // The fixed false and 0 arguments are always sent, so this entry point never varies
            // the repository's other options.
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();
                jobRepository.DeleteEmbeddedProcess(jobId, false, 0);
                scope.Complete();
            }
        }

        #endregion DeleteEmbeddedProcess

        /// <summary>
        /// This method is used to delete all the activities associated with job
        /// </summary>
        /// <param name="jobId">Job id whose activities are to be deleted</param>
        /// <param name="embeddedProcessList">EP List</param>
        public void DeleteActivitiesFromJobUsingEPList(string jobId, List<short> embeddedProcessList)
        {
            // An empty or null list is passed as given.
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
                activityRepository.DeleteActivitiesFromJobUsingEPList(jobId, embeddedProcessList);
                scope.Complete();
            }
        }

        /// <summary>
        /// This method is used to delete all the activities associated with job
        /// </summary>
        /// <param name="jobId">Job id whose activities are to be deleted</param>
        public void DeleteAllActivitiesFromJob(string jobId)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
                // Always passes true, so this path always uses the repository's flagged variant of
                // the delete.
                activityRepository.DeleteAllActivitiesFromJob(jobId, true);
                scope.Complete();
            }
        }

        #region ChangeStatusOfActivitiesInJobFromTo

        /// <summary>
        /// This method changes status of the activities in a job
        /// </summary>
        /// <param name="jobIdentity">Job identity</param>
        /// <param name="originalStatus">Original status</param>
        /// <param name="newStatus">New status</param>
        public void ChangeStatusOfActivitiesInJobFromTo(JobIdentity jobIdentity, LiveActivityStatus originalStatus, LiveActivityStatus newStatus)
        {
            // Only activities currently in originalStatus change; others in the job keep their
            // status.
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
                activityRepository.ChangeStatusOfActivitiesInJobFromTo(jobIdentity, originalStatus, newStatus);
                scope.Complete();
            }
        }

        #endregion ChangeStatusOfActivitiesInJobFromTo

        /// <summary>
        /// This method changes status of the job from
        /// </summary>
        /// <param name="jobId">Job id</param>
        /// <param name="fromStatus">JobStatus from status</param>
        /// <param name="toStatus">JobStatus to status</param>
        public void ChangeStatusFromTo(string jobId, JobStatus fromStatus, JobStatus toStatus)
        {
            // The change applies only when the job is in fromStatus, so calling it on a job in
            // another status changes nothing.
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();
                jobRepository.ChangeStatusFromTo(jobId, fromStatus, toStatus);
                scope.Complete();
            }
        }

        #region UpdateStatusOfAssociatedJobs

        /// <summary>
        /// Update status of the Associated job
        /// </summary>
        /// <param name="jobId">JobId</param>
        /// <param name="jobStatus">JobStatus jobStatus</param>
        /// <param name="checkForOldStatus">if any other case in case hierarchy has old status, set it to Ongoing</param>
        /// <param name="jobPreviousStatus">Job Previous status</param>
        /// <param name="ignoreFinishTimeForAssociatedCaseJobs">bool ignoreFinishTimeForAssociatedCaseJobs</param>
        public void UpdateStatusOfAssociatedJobs(string jobId, JobStatus jobStatus, bool checkForOldStatus, JobStatus jobPreviousStatus,
            bool ignoreFinishTimeForAssociatedCaseJobs)
        {
            // The previous status and old-status flag are passed as given; for each case in the
            // hierarchy that still has the old status, the flag says to set it back to Ongoing.
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();
                jobRepository.UpdateStatusOfAssociatedJobs(jobId, jobStatus, checkForOldStatus, jobPreviousStatus, ignoreFinishTimeForAssociatedCaseJobs);
                scope.Complete();
            }
        }

        #endregion

        /// <summary>
        /// The job is associated with new map version
        /// </summary>
        /// <param name="jobIdentity">Job identity</param>
        /// <param name="processIdentity">Process identity</param>
        public void AssociateJobWithNewMapVersion(JobIdentity jobIdentity, ProcessIdentity processIdentity)
        {
            // Moves the job onto the given process version in one transaction.
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                var jobRepository = RepositoryFactory.CreateJobRepository();

                jobRepository.AssociateJobWithNewMapVersion(jobIdentity, processIdentity);

                scope.Complete();
            }
        }

        #region GetSubJobInfo

        /// <summary>
        /// This method is used to get details for the sub job like RootJobId, activity name and status
        /// </summary>
        /// <param name="rootJobId">Root job id</param>
        /// <param name="subJobId">Sub job id</param>
        /// <returns>Return sub job info object</returns>
        public SubJobInfo GetSubJobInfo(string rootJobId, string subJobId)
        {
            // Replaced by the repository result inside the scope.
            SubJobInfo subJobInfo = new SubJobInfo();

            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                var jobRepository = RepositoryFactory.CreateJobRepository();
                subJobInfo = jobRepository.GetSubJobInfo(rootJobId, subJobId);
                scope.Complete();
            }

            return subJobInfo;
        }

        #endregion GetSubJobInfo

        #region GetActivitiesForJobWithStatus

        /// <summary>
        /// This method gets the activities for the job id passed
        /// </summary>
        /// <param name="jobIdentity">Job id of the job</param>
        /// <param name="liveActivityStatus">Fetch only activity with this status</param>
        /// <returns>LiveActivityCollection Collection of job activities</returns>
        public LiveActivityCollection GetActivitiesForJobWithStatus(JobIdentity jobIdentity, LiveActivityStatus liveActivityStatus)
        {
            // A JobIdentity with a null or empty Id fails here instead of reaching the query.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
            LiveActivityCollection liveActivityCollection = new LiveActivityCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                var activityRepository = RepositoryFactory.CreateActivityRepository();
                liveActivityCollection = activityRepository.GetActivitiesForJobWithStatus(jobIdentity, liveActivityStatus);
                scope.Complete();
            }

            return liveActivityCollection;
        }

        #endregion GetActivitiesForJobWithStatus

        #region GetJobEvents

        /// <summary>
        /// This method returns all the job events belong to the job id passed
        /// </summary>
        /// <param name="jobId">Job id</param>
        /// <param name="caseId">Case id</param>
        /// <param name="useJobType">Specify the job type</param>
        /// <param name="jobType">Job type</param>
        /// <returns>Returns job events</returns>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "EPC is a well known name in TA")]
        public JobEventCollection GetJobEvents(string jobId, string caseId, bool useJobType, JobType jobType)
        {
            // Stays null only if an exception escapes; otherwise the repository result is
            // returned.
            JobEventCollection jobEvents = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                JobType jobTypeVar = jobType;
                IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();

                // When the caller cannot vouch for the job type, it is read from the live views
                // first. A job missing from the live views makes this lookup return null and throw
                // on .JobType.
                if (!useJobType)
                {
                    jobTypeVar = jobRepository.GetMinJobInfo(jobId, DatabaseConnectionType.LiveViews, false).JobType;
                }

                jobEvents = jobRepository.GetJobEvents(jobId, caseId, jobTypeVar);
                scope.Complete();
            }

            return jobEvents;
        }

        #endregion GetJobEvents

        #region ReadJobType

        /// <summary>
        /// Retrieves the job type from the job specified
        /// </summary>
        /// <param name="jobId">jobId from which job type is to be extracted</param>
        /// <returns>Job Type</returns>
        public JobType ReadJobType(string jobId)
        {
            // The Normal default is overwritten by the repository result and exists only to
            // initialize the local.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            JobType jobType = JobType.Normal;

            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                var jobRepository = RepositoryFactory.CreateJobRepository();
                jobType = jobRepository.ReadJobType(jobId);
                scope.Complete();
            }

            return jobType;
        }

        #endregion ReadJobType

        #region ReadJobDetails

        /// <summary>
        /// Get all details for the job passed
        /// </summary>
        /// <param name="jobId">jobId whose details are to be extracted</param>
        /// <param name="databaseConnectionType"> view type</param>
        /// <returns>Job details</returns>
        public JobData ReadJobDetails(string jobId, DatabaseConnectionType databaseConnectionType)
        {
            // The view type chooses between live and history data and is passed through unchanged.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            JobData job = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                var jobRepository = RepositoryFactory.CreateJobRepository();
                job = jobRepository.ReadJobDetails(jobId, databaseConnectionType);
                scope.Complete();
            }

            return job;
        }

        #endregion ReadJobDetails

        /// <summary>
        /// To get the number of active associated jobs
        /// </summary>
        /// <param name="caseId">Controlling case Id</param>
        /// <returns>Number of associated jobs</returns>
        public int GetNumberOfActiveAssociatedJobs(string caseId)
        {
            // An empty case Id is refused, because an empty key would match no case.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("caseId", caseId);
            int numOfJobs = 0;

            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();

                numOfJobs = jobRepository.GetNumberOfActiveAssociatedJobs(caseId);

                scope.Complete();
            }

            return numOfJobs;
        }

        /// <summary>
        /// This method is used to add the archiving worker task to the queue
        /// </summary>
        /// <param name="jobId">Job id</param>
        /// <param name="isCase">Is the job a case</param>
        /// <param name="jobStatus">Job status</param>
        /// <param name="archiveCompletedJob">Is job completed</param>
        public void AddArchivingWorkerTask(string jobId, bool isCase, short jobStatus, bool archiveCompletedJob)
        {
            // Completed-job archiving is queued only when the server setting allows it; archiving
            // requests for jobs not yet complete are always queued. When the setting is off and
            // the job is complete, the call does nothing and the job Id is not even validated.
            if (GlobalSettings.ServerSettings.ArchiveFinishedJobs || !archiveCompletedJob)
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

                // The job will be archived by a worker process.
                AddArchivingWorkerTaskInternal(jobId, isCase, jobStatus, archiveCompletedJob);
            }
        }

        #region UpdateSkinProperties

        /// <summary>
        /// This method is used to update the skin properties such as the skin id, theme id
        /// </summary>
        /// <param name="job">Job to be updated</param>
        /// <param name="skinId">SkinId</param>
        public void UpdateSkinProperties(Job job, string skinId)
        {
            ArgumentValidator.ValidateForNotNull("job", job);

            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                // Skin properties and the activities' expected finish time are written in one
                // scope so that the job and its activities never disagree on the finish time.
                var jobRepository = RepositoryFactory.CreateJobRepository();
                jobRepository.UpdateSkinProperties(job, skinId);

                var activityRepository = RepositoryFactory.CreateActivityRepository();
                // Uses the finish time already on the job object, so the caller must set
                // ExpFinishTime before calling.
                activityRepository.UpdateJobExpectedFinishTime(job.JobIdentity, job.ExpFinishTime);
                scope.Complete();
            }
        }

        #endregion UpdateSkinProperties

        #region DeleteBudgetEscalations

        /// <summary>
        /// This method is used to delete the budget escalations for the specified job
        /// </summary>
        /// <param name="jobId">Job Id for which escalations are to be deleted</param>
        public void DeleteBudgetEscalations(string jobId)
        {
            // Removes only budget escalations; duration escalations are handled by their own
            // method.
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                var jobRepository = RepositoryFactory.CreateJobRepository();
                jobRepository.DeleteBudgetEscalations(jobId);
                scope.Complete();
            }
        }

        #endregion DeleteBudgetEscalations

        #region DeleteDurationEscalations

        /// <summary>
        /// This method is used to delete the duration escalations for the specified job
        /// </summary>
        /// <param name="jobId">Job Id for which escalations are to be deleted</param>
        public void DeleteDurationEscalations(string jobId)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                var jobRepository = RepositoryFactory.CreateJobRepository();
                jobRepository.DeleteDurationEscalations(jobId);
                scope.Complete();
            }
        }

        #endregion DeleteDurationEscalations

        #region GetJobCreatorEmailAddress

        /// <summary>
        /// This method gets the job creaators email address
        /// </summary>
        /// <param name="creatorIdentity">Pass the resource identity of the creator</param>
        /// <param name="jobIdentity">Job identity for which the email address of the job creator is to be fetched</param>
        /// <returns>Email address of the job creator</returns>
        public string GetJobCreatorEmailAddress(ResourceIdentity creatorIdentity, JobIdentity jobIdentity)
        {
            // Replaced by the repository result, so a missing address comes back as the repository
            // returns it rather than empty.
            string emailAddress = string.Empty;

            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                var jobRepository = RepositoryFactory.CreateJobRepository();
                emailAddress = jobRepository.GetJobCreatorEmailAddress(creatorIdentity, jobIdentity);
                scope.Complete();
            }

            return emailAddress;
        }

        #endregion GetJobCreatorEmailAddress

        #region GetJobCreatorSupervisorEmailAddress

        /// <summary>
        /// This method gets the email address of the job creator's supervisor
        /// </summary>
        /// <param name="creatorIdentity">Resource identity of the creator</param>
        /// <param name="jobIdentity">Job identity for which the email address of the job creator's supervisor is to be fetched</param>
        /// <returns>Email address of the job creator's supervisor</returns>
        public string GetJobCreatorSupervisorEmailAddress(ResourceIdentity creatorIdentity, JobIdentity jobIdentity)
        {
            // Replaced by the repository result, as for the creator's address.
            string emailAddress = string.Empty;

            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                var jobRepository = RepositoryFactory.CreateJobRepository();
                emailAddress = jobRepository.GetJobCreatorSupervisorEmailAddress(creatorIdentity, jobIdentity);
                scope.Complete();
            }

            return emailAddress;
        }

        #endregion GetJobCreatorSupervisorEmailAddress
    }
}
