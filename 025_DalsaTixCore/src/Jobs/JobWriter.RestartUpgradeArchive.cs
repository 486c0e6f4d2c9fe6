/*
 * Records job lifecycle changes in the job store: restarting jobs and cases, upgrading jobs to
 * newer process versions, archiving jobs and cases and copying their data to the historical
 * database in batches, adding escalations, roles, milestones and events, and suspending, holding,
 * activating and terminating jobs. Most public methods validate their arguments, open a scope from
 * TransactionFactory, hand the work to a repository from RepositoryFactory or to JobProcessor,
 * JobRestartProcessor or another writer, and call scope.Complete only when that work returns
 * normally. An exception therefore leaves the scope uncompleted. The restart and archive flows
 * make several changes inside one scope so that those changes commit or fail together.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.CaseProcesses;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Reports;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Processes;
using DalsaTix.Core.WorkQueueDefinitions;

namespace DalsaTix.Core.Jobs
{
    public partial class JobWriter
    {
        /// <summary>
        /// This method will dead with cleaning up of jobs before re-starting a job.
        /// </summary>
        /// <param name="job"></param>
        /// <param name="jobRestartInput"></param>
        /// <returns></returns>
        public JobRestartInfo RestartJob(Job job, JobRestartInput jobRestartInput)
        {
            // The parameter name passed for the input differs from the real parameter name, so a
            // validation failure reports "jobRestartInfo".
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("jobRestartInfo", jobRestartInput);

            // This stays null only if an exception leaves the using block. Otherwise it holds the
            // processor's result.
            JobRestartInfo jobRestartInfoClone = null;

            IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();

            // The status resets and the restart run in one scope, so the status changes are
            // committed together with the work done by ConfirmAndRestartJob.
            using (var scope = TransactionFactory.CreateTransaction())
            {
                // Failed is passed as the expected current status, so the row moves to Created
                // from Failed specifically. Cancelled and Terminated are reset below without such
                // a condition, and any other input status skips this first step.
                if (jobRestartInput.JobStatus == JobStatus.Failed)
                {
                    jobRepository.ChangeStatusFromTo(job.JobIdentity.Id, JobStatus.Failed, JobStatus.Created);
                }
                else if (jobRestartInput.JobStatus == JobStatus.Cancelled || jobRestartInput.JobStatus == JobStatus.Terminated)
                {
                    // Cancelled and Terminated jobs are reset to Created through the
                    // identity-based call, which carries no expected current status.
                    jobRepository.ChangeStatusTo(job.JobIdentity, (short)JobStatus.Created);
                }

                // A restart from the beginning leaves the job Restarted, any other Created (both await the evaluation).
                if (jobRestartInput.RestartType == RestartType.RestartFromBeginning)
                {
                    jobRepository.ChangeStatusTo(job.JobIdentity, (short)JobStatus.Restarted);
                }
                else
                {
                    jobRepository.ChangeStatusTo(job.JobIdentity, (short)JobStatus.Created);
                }

                var jobRestartProcessor = new JobRestartProcessor();

                // The restart processor does the actual restart work against the job whose status
                // was just reset, and its result becomes the method's return value.
                jobRestartInfoClone = jobRestartProcessor.ConfirmAndRestartJob(job, jobRestartInput);

                scope.Complete();
            }

            return jobRestartInfoClone;
        }

        /// <summary>
        /// Restarts a case job. The restart type is checked, the case status is reset, associated
        /// Cloned and AwaitingCancellation jobs are moved to their final statuses, and the restart
        /// processor runs. No transaction scope is opened here, so each write runs in whatever
        /// ambient transaction the caller supplies.
        /// </summary>
        public JobRestartInfo RestartCase(Job job, JobRestartInput jobRestartInput)
        {
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("jobRestartInfo", jobRestartInput);

            // Starts as an empty result rather than null. Because any exception is rethrown, the
            // caller only ever receives the processor's result.
            var jobRestartInfoClone = new JobRestartInfo();
            try
            {
                // Only RestartCurrentStage and RestartFromBeginning are accepted. Any other value
                // raises InvalidRestartType as a user exception, which the catch below handles
                // before it is rethrown.
                if (jobRestartInput.RestartType != RestartType.RestartCurrentStage && jobRestartInput.RestartType != RestartType.RestartFromBeginning)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidRestartType, null);
                }
                var jobWriter = new JobWriter();
                if (jobRestartInput.RestartType == RestartType.RestartFromBeginning)
                {
                    // Created is passed as the expected current status. A restart from the
                    // beginning moves the case to Restarted.
                    jobWriter.ChangeStatusFromTo(job.JobIdentity.Id, JobStatus.Created, JobStatus.Restarted);
                }
                else
                {
                    // For a current-stage restart the same call keeps the status at Created, using
                    // Created as both the expected and the new status.
                    jobWriter.ChangeStatusFromTo(job.JobIdentity.Id, JobStatus.Created, JobStatus.Created);
                }

                bool includeLiveAudit = true;

                // Associated jobs in Cloned status become Terminated, and those awaiting
                // cancellation become Cancelled on the next line, with live audit entries
                // requested for both.
                jobWriter.UpdateStatusOfAssociatedJobs(job.JobIdentity.Id, JobStatus.Cloned, true, JobStatus.Terminated, includeLiveAudit);
                jobWriter.UpdateStatusOfAssociatedJobs(job.JobIdentity.Id, JobStatus.AwaitingCancellation, true, JobStatus.Cancelled, includeLiveAudit);

                var nodeIdentity = new NodeIdentity();
                nodeIdentity.Id = jobRestartInput.NodeId;

                var jobRestartProcessor = new JobRestartProcessor();

                // The restart processor receives the original job and input after the status
                // updates above have been made.
                jobRestartInfoClone = jobRestartProcessor.ConfirmAndRestartJob(job, jobRestartInput);
            }
            catch (UserException)
            {
                // Only UserException is handled here, including the invalid restart type raised
                // above. Other exception types propagate without this call.
                using (var jobServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    // Before the original exception is rethrown, a RestartAccess action is
                    // performed for the job through the core job service under the system session.
                    // The channel factory is disposed as the rethrow leaves the using block.
                    jobServiceChannelFactory.CreateChannel().PerformAction(GlobalSettings.SystemSessionId, job.JobIdentity, AccessType.RestartAccess);
                    throw;
                }
            }
            return jobRestartInfoClone;
        }

        public RoleIdentity GetFloatingRoleIdForStaticRole(JobIdentity jobIdentity, RoleIdentity staticRoleIdentity)
        {
            var jobRoleIdentity = new RoleIdentity();

            using (var scope = TransactionFactory.CreateTransaction())
            {
                jobRoleIdentity = RepositoryFactory.CreateJobRepository().GetFloatingRoleIdForStaticRole(jobIdentity, staticRoleIdentity);

                scope.Complete();
            }

            return jobRoleIdentity;
        }

        /// <summary>
        /// Queues a worker task that creates a job from the given process map, passing the finished
        /// job's id and, for embedded and case-process jobs, the case reference as the values.
        /// </summary>
        private void TriggerJobCompletionProcess(JobIdentity jobIdentity, ProcessIdentity processMapIdentity, CaseIdentity associatedCaseIdentity, Int16 jobType)
        {
            var processVariables = new VariableCollection();

            // When the process map identity or its id is null, nothing is queued.
            if (processMapIdentity != null && processMapIdentity.Id != null)
            {
                var variableValues = new VariableValueCollection();
                // The values are added with empty names, so their order carries the meaning: first
                // the job id, then the case reference when one is added.
                variableValues.AddVariable(string.Empty, jobIdentity.Id);

                if ((JobType)jobType == JobType.Embedded || (JobType)jobType == JobType.CaseProcess)
                {
                    // An identity without a case reference is resolved by reading the live
                    // workflow database, and the returned identity replaces the local one.
                    if (string.IsNullOrEmpty(associatedCaseIdentity.CaseReference))
                    {
                        DBFilter dbFilter = new DBFilter();
                        CaseReader caseReader = new CaseReader();
                        dbFilter.UseLiveDB = true;
                        dbFilter.DatabaseConnectionType = DatabaseConnectionType.Workflow;
                        associatedCaseIdentity = caseReader.GetCaseReference(associatedCaseIdentity, dbFilter, false);
                    }
                    variableValues.AddVariable(string.Empty, associatedCaseIdentity.CaseReference);
                }

                // The task is queued with the same values collection that was built above.
                AddWorkerTaskToCreateJob(processMapIdentity, variableValues);
            }
        }

        /// <summary>
        /// Runs the processor's upgrade inside a scope. The audit details are passed by reference
        /// so that the processor can fill them in or replace them for the caller.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "ok")]
        public void UpgradeJob(JobIdentity jobIdentity, ResourceIdentity resourceIdentity, ref UpgradeJobDetailsForAudit upgradeJobDetailsForAudit)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            using (var scope = TransactionFactory.CreateTransaction())
            {
                JobProcessor jobProcessor = new JobProcessor();
                jobProcessor.UpgradeJob(jobIdentity, resourceIdentity, ref upgradeJobDetailsForAudit);
                scope.Complete();
            }
        }

        /// <summary>
        /// Selects the jobs that match the upgrade filter, queues their upgrade to the resource,
        /// and writes one audit entry with the latest process version. Only the filter is
        /// validated, not the resource.
        /// </summary>
        public void UpgradeJobsAsync(UpgradeJobFilter upgradeJobFilter, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("UpgradeJobFilter", upgradeJobFilter);

            JobReader jobReader = new JobReader();
            JobProcessor jobProcessor = new JobProcessor();

            // The upgrade filter is translated into a general job filter, which the exclusion
            // below may then adjust.
            JobFilter jobFilter = jobProcessor.GenerateJobFilter(upgradeJobFilter);
            var processReader = new Core.Processes.ProcessReader();

            // The latest version is looked up for the filter's process among processes with status
            // New, and it is also recorded in the audit entry.
            double latestVersion = processReader.GetLatestProcessVersion(upgradeJobFilter.Process, ProcessStatusType.New, false).LatestVersion;

            // Version 0 on the filter means the jobs are moved to the latest version. Jobs already
            // on that version are excluded: with a latest version of 3.0, jobs at 3.0 are left out
            // and only older ones are selected.
            if (upgradeJobFilter.Process.Version == 0)
            {/*We need to ensure that all upgradeable jobs from latest version are also filtered out to avoid job upgrade
               from latest version to latest version since we are going to upgrade all jobs to the latest process version*/
                jobFilter.ExcludedVersion = latestVersion;
            }

            var jobIdentities = new JobIdentityCollection();
            // Reading the jobs, queuing their upgrades and writing the audit entry share one
            // scope, so the audit commits only together with the queued upgrades.
            using (var scope = TransactionFactory.CreateTransaction())
            {
                jobIdentities = jobReader.GetJobsForUpgrade(jobFilter);
                jobProcessor.UpgradeJobAsync(jobIdentities, resource);

                jobProcessor.AddAuditEntryForJobsUpgrade(upgradeJobFilter, resource, latestVersion);
                scope.Complete();
            }
        }

        /// <summary>
        /// Archives one job inside a required scope. The caller supplies the status the job had
        /// before archiving.
        /// </summary>
        public void ArchiveJob(JobIdentity jobId, Int16 preArchivingJobStatus)
        {
            ArgumentValidator.ValidateForNotNull("jobId", jobId);

            int commandTimeoutInSeconds = 0;
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, commandTimeoutInSeconds))
            {
                // All archiving work is done by the shared internal routine, which ArchiveCase
                // also uses for every job of a case.
                InternalArchiveJob(jobId, preArchivingJobStatus);
                scope.Complete();
            }
        }

        /// <summary>
        /// Archives a case: every job of the case in the given collection (each with its own status
        /// as the pre-archiving status), then the case job itself, all in one transaction.
        /// </summary>
        public void ArchiveCase(JobIdentity caseJobId, Int16 preArchivingJobStatus, JobSummaryCollection caseJobs)
        {
            ArgumentValidator.ValidateForNotNull("caseJobId", caseJobId);

            int commandTimeoutInSeconds = 0;
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, commandTimeoutInSeconds))
            {
                // A null collection is allowed, and then only the case job itself is archived.
                if (caseJobs != null)
                {
                    foreach (JobSummary caseJob in caseJobs)
                    {
                        // Null entries are skipped. The entry for the case job is skipped too, so
                        // the case job is archived once, at the end, with the status the caller
                        // passed.
                        if (caseJob == null || caseJob.Id == caseJobId.Id)
                        {
                            continue;
                        }

                        // The identity is rebuilt from the summary, keeping its sub-job id and
                        // embedded process count, so that each job is archived with its own
                        // sub-job details.
                        var jobIdentity = new JobIdentity { Id = caseJob.Id, SubJobId = caseJob.SubJobId, EmbeddedProcessCount = caseJob.EmbeddedProcessCount };
                        InternalArchiveJob(jobIdentity, (Int16)caseJob.JobStatus);
                    }
                }

                // The case job is archived after all its jobs, in the same scope.
                InternalArchiveJob(caseJobId, preArchivingJobStatus);
                scope.Complete();
            }
        }

        /// <summary>
        /// Copy the job details to Historical DB
        /// The method needs to be called till all the variables are copied
        /// </summary>
        /// <param name="jobDetailsToMoveToHistory"></param>
        /// <returns> boolean</returns>
        public bool CopyJobToHistoricalDB(JobDetailsToMoveTo jobDetailsToMoveToHistory)
        {
            // The job, its identity, a non-empty id and the sub-job collection are all required.
            // The batch collections are read without any check.
            ArgumentValidator.ValidateForNotNull("jobDetailsToMoveToHistory", jobDetailsToMoveToHistory);
            ArgumentValidator.ValidateForNotNull("job", jobDetailsToMoveToHistory.Job);
            ArgumentValidator.ValidateForNotNull("job identity", jobDetailsToMoveToHistory.Job.JobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("job id ", jobDetailsToMoveToHistory.Job.JobIdentity.Id);
            ArgumentValidator.ValidateForNotNull("sub Jobs", jobDetailsToMoveToHistory.SubJobs);

            IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();

            int commandTimeoutInSeconds = 0;
            // RequiresNew gives every batch its own transaction, so a batch commits even when the
            // caller's ambient transaction later rolls back.
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.RequiresNew, commandTimeoutInSeconds))
            {
                // Each call writes the current batch of variable history and then the current
                // batch of job history. The caller keeps calling with further batches until the
                // method returns true.
                jobRepository.AddJobVariableHistoryToHistoricalDB(jobDetailsToMoveToHistory.VariableHistoryCollection);

                AddJobHistoryToArchiveDB(jobDetailsToMoveToHistory.JobHistoryType);

                // The finished-job records and the remaining archive data are written only in the
                // call where both the job history and the variable history are flagged as the
                // final batch.
                if (jobDetailsToMoveToHistory.JobHistoryType.FinalBatch && jobDetailsToMoveToHistory.VariableHistoryCollection.FinalBatch)
                {
                    // The job is stored with the status it had before archiving, not its current
                    // status.
                    jobDetailsToMoveToHistory.Job.Status = jobDetailsToMoveToHistory.PreArchivingJobStatus;
                    // When AddFinishedJob reports true, the method returns true at once and none
                    // of the remaining archive steps below run.
                    if (jobRepository.AddFinishedJob(jobDetailsToMoveToHistory.Job.ResourceIdentity, jobDetailsToMoveToHistory.Job))
                    {
                        return true;
                    }

                    // Each sub-job is stored as a finished job under the main job's resource
                    // identity.
                    foreach (var subjob in jobDetailsToMoveToHistory.SubJobs)
                    {
                        jobRepository.AddFinishedJob(jobDetailsToMoveToHistory.Job.ResourceIdentity, subjob);
                    }
                    jobRepository.AddVariablesToArchiveDB(jobDetailsToMoveToHistory.VariableCollection);
                    jobRepository.ArchiveJobStateChangeHistory(jobDetailsToMoveToHistory.Job.JobIdentity, jobDetailsToMoveToHistory.JobStateHistoryCollection);

                    foreach (var jobNote in jobDetailsToMoveToHistory.JobNoteCollection)
                    {
                        jobRepository.AddNoteHistoricalJob(jobNote);
                    }

                    // Work queue metadata is archived only for jobs linked to a work queue
                    // definition.
                    if (!string.IsNullOrEmpty(jobDetailsToMoveToHistory.Job.WorkQueueDefinitionId))
                    {
                        //Add WorkQueue summary details to the Archived db
                        jobRepository.AddMetaDataToArchiveDB(jobDetailsToMoveToHistory.Job.JobIdentity,
                            jobDetailsToMoveToHistory.WorkQueueDefinitionSummaryCollection);
                    }


                    //Collection of JobIdentity of embedded subJobs
                    var embeddedSubJobIdentitycollection = new JobIdentityCollection();
                    // The identities of the sub-jobs are collected so that the roles of the job
                    // and of its embedded sub-jobs are archived in one call.
                    embeddedSubJobIdentitycollection.AddRange(jobDetailsToMoveToHistory.SubJobs.Select(item => item.JobIdentity));
                    jobRepository.ArchiveJobRoles(jobDetailsToMoveToHistory.JobRolesCollection, jobDetailsToMoveToHistory.Job.JobIdentity, embeddedSubJobIdentitycollection);
                    

                    jobRepository.ArchiveJobMilestones(jobDetailsToMoveToHistory.JobMilestoneCollection);

                    // A case reference is archived only when one is present.
                    if (!string.IsNullOrEmpty(jobDetailsToMoveToHistory.CaseReference))
                    {
                        jobRepository.ArchiveCaseReference(jobDetailsToMoveToHistory.Job.JobIdentity, jobDetailsToMoveToHistory.CaseReference);
                    }
                    jobRepository.ArchiveJobEvents(jobDetailsToMoveToHistory.JobEventCollection);

                    jobRepository.ArchiveJobDocuments(jobDetailsToMoveToHistory.Job.JobIdentity, jobDetailsToMoveToHistory.JobDocumentCollection);
                }
                scope.Complete();
            }

            // The result is true only when both the job history and the variable history batches
            // were final. For example, a final job history batch with a non-final variable batch
            // returns false, and the caller sends the next batch.
            if (jobDetailsToMoveToHistory.JobHistoryType.FinalBatch)
            {
                return jobDetailsToMoveToHistory.VariableHistoryCollection.FinalBatch;
            }
            return false;
        }

        /// <summary>
        /// Updates the stored embedded process count of the job inside its own scope.
        /// </summary>
        public void UpdateEmbeddedProcessCount(JobIdentity jobIdentity)
        {
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobRepository().UpdateEmbeddedProcessCount(jobIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// Stores the budget escalations as one repository call inside a scope, with no argument
        /// checks here.
        /// </summary>
        public void AddJobBudgetEscalations(JobBudgetEscalationCollection jobBudgetEscalationCollection)
        {
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobRepository().AddJobBudgetEscalations(jobBudgetEscalationCollection);
                scope.Complete();
            }
        }

        /// <summary>
        /// Stores the milestone escalations in the same way as the budget escalations.
        /// </summary>
        public void AddJobMilestoneEscalations(JobMilestoneEscalationCollection jobMilestoneEscalationCollection)
        {
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobRepository().AddJobMilestoneEscalations(jobMilestoneEscalationCollection);
                scope.Complete();
            }
        }

        /// <summary>
        /// This method add job duration escalations.
        /// </summary>
        /// <param name="jobDurationEscalationCollection"></param>
        /// <param name="update">
        ///if paramater update is true then the method updates the job duration escalation status 
        ///else it inserts the status as new entry in the database. 
        ///</param>
        public void AddJobDurationEscalations(JobDurationEscalationCollection jobDurationEscalationCollection, bool update)
        {
            // All escalations are written in one scope, each with its finish time shifted by its
            // own tolerance.
            ArgumentValidator.ValidateForNotNull("jobDurationEscalationCollection", jobDurationEscalationCollection);

            using (var scope = TransactionFactory.CreateTransaction())
            {
                var jobRepository = RepositoryFactory.CreateJobRepository();

                TimeSpan jobDurationTolerance;
                // The business calendar is read from shared properties at most once per call, and
                // only when business calendar use is enabled and at least one escalation exists.
                bool businessCalendarRead = false;
                var businessCalendar = new BusinessCalendar();

                foreach (JobDurationEscalation jobDuratoinEscalation in jobDurationEscalationCollection)
                {
                    var expectedFinishTime = jobDuratoinEscalation.ExpectedFinishDate;

                    // The tolerance is given in seconds. For example, 90061 seconds becomes 1 day,
                    // 1 hour, 1 minute and 1 second.
                    jobDurationTolerance = new TimeSpan(0, 0, 0, jobDuratoinEscalation.Tolerance);

                    if (GlobalSettings.UseBusinessCalendar)
                    {
                        if(!businessCalendarRead)
                        {
                            businessCalendarRead = true;
                            businessCalendar.ReadFromSharedProperties();
                        }
                        // A tolerance of zero or more moves the finish time forward by that much
                        // working time. A negative tolerance is negated and moves it back: for
                        // example, -3600 becomes 1 hour earlier in working time.
                        if (jobDuratoinEscalation.Tolerance >= 0)
                        {
                            expectedFinishTime = businessCalendar.GetFutureDateUsingWorkingTime(jobDuratoinEscalation.ExpectedFinishDate, jobDurationTolerance.Days, jobDurationTolerance.Hours, jobDurationTolerance.Minutes, jobDurationTolerance.Seconds);
                        }
                        else
                        {
                            // Negating the span makes its components positive, which the past-date
                            // method takes as amounts to go back by.
                            jobDurationTolerance = -jobDurationTolerance;
                            expectedFinishTime = businessCalendar.GetPastDateUsingWorkingTime(jobDuratoinEscalation.ExpectedFinishDate, jobDurationTolerance.Days, jobDurationTolerance.Hours, jobDurationTolerance.Minutes, jobDurationTolerance.Seconds);
                        }    
                    }
                    else
                    {
                        // Without a business calendar the tolerance is added as plain elapsed
                        // time, and a negative tolerance makes the time earlier.
                        expectedFinishTime += jobDurationTolerance;
                    }

                    // The adjusted time is stored with the escalation. The update flag chooses
                    // between updating an existing row and inserting a new one.
                    jobRepository.AddJobDurationEscalation(jobDuratoinEscalation, expectedFinishTime, update);
                }

                scope.Complete();
            }
        }

        /// <summary>
        /// Passes the roles and the duplicate, restart and upgrade flags unchanged to the
        /// repository inside one scope.
        /// </summary>
        public void AddJobRoles(JobRoleCollection roles, bool ignoreDuplicates, ResourceIdentity lastModifiedResource, bool isJobRestart = false, bool isJobUpgrade = false)
        {
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobRepository().AddJobRoles(roles, ignoreDuplicates, lastModifiedResource, isJobRestart, isJobUpgrade);
                scope.Complete();
            }
        }

        /// <summary>
        /// Stores the job milestones inside one scope.
        /// </summary>
        public void AddJobMilestones(JobMilestoneCollection jobMilestones)
        {
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobRepository().AddJobMilestones(jobMilestones);
                scope.Complete();
            }
        }

        /// <summary>
        /// Writes the process data of an upgraded job through the repository. The flag decides
        /// whether a case reference is also inserted.
        /// </summary>
        public void SetDataForJobUpgrade(JobIdentity job, ProcessData processData, bool insertCaseReference)
        {
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobRepository().UpgradeJob(job, processData, insertCaseReference);
                scope.Complete();
            }
        }

        /// <summary>
        /// Adds work queue definition variables only for jobs linked to a work queue definition.
        /// For other jobs it does nothing.
        /// </summary>
        public void AddWorkQueueDefinitionVariablesToJob(Job job, VariableCollection processVariables, bool deleteDataFirst)
        {
            ArgumentValidator.ValidateForNotNull("job", job);

            if (!string.IsNullOrEmpty(job.WorkQueueDefinitionId))
            {
                var workQueueWriter = new WorkQueueDefinitionWriter();

                var workQueueDefinitionIdentity = new WorkQueueDefinitionIdentity();
                workQueueDefinitionIdentity.Id = job.WorkQueueDefinitionId;

                //Expected jobIdentity is the id for which we need to use for AddWorkQueueDefinitionVariablesToJob(i.e., this is the 
                //jobored along which we wish to add WQD variables
                var jobIdentity = new JobIdentity();

            
                // Primary-process and embedded jobs use their own id as the target job.
                if (job.JobType == JobType.PrimaryProcess || job.JobType == JobType.Embedded)
                {
                    //incase its Embedded or Primary process , directly use the jobId
                    jobIdentity.Id = job.JobIdentity.Id;
                }
                else if ((job.JobType == JobType.CaseProcess) && (job.ProcessType == ProcessType.Production) && !string.IsNullOrEmpty(job.AssociatedCaseJob.CaseId))
                {
                    // Production case-process jobs with an associated case id also use their own
                    // id.
                    jobIdentity.Id = job.JobIdentity.Id;
                }
                else
                {
                    // Every other job uses the id of its associated case job, so AssociatedCaseJob
                    // must be set on those jobs.
                    jobIdentity.Id = job.AssociatedCaseJob.CaseId;
                }

                // The job's own identity, the definition, the variables and the chosen target
                // identity are all passed along. The flag decides whether existing data is deleted
                // first.
                workQueueWriter.AddWorkQueueDefinitionVariablesToJob(job.JobIdentity, workQueueDefinitionIdentity, processVariables, 
                    jobIdentity, deleteDataFirst);
            }
        }

        /// <summary>
        /// Returns the primary process data of the job. The close-event flag and the job type are
        /// filled from the same repository call through out parameters.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "method should return two differnt types")]
        public ProcessData GetPrimaryProcessInformation(JobIdentity jobIdentity, out bool createCloseEvent, out Int16 jobType)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("job Id", jobIdentity.Id);

            var processData = new ProcessData();

            using (var scope = TransactionFactory.CreateTransaction())
            {
                processData = RepositoryFactory.CreateProcessRepository().GetPrimaryProcessInformation(jobIdentity, out createCloseEvent, out jobType);
                scope.Complete();
            }

            return processData;
        }

        /// <summary>
        /// This method Terminate the job or Sub Job.
        /// </summary>
        /// <param name="jobId"></param>
        /// <param name="resourceId"></param>
        /// <param name="jobType"></param>
        /// <param name="caseClosureOption"></param>
        /// <param name="previousJobStatus"></param>
        /// <param name="performTerminateJob"></param>
        /// <returns></returns>
        public TerminateJobOutput TerminateJob(string jobId, string resourceId, Int16 jobType, Int16 caseClosureOption, JobStatus previousJobStatus, bool performTerminateJob)
        {
            // Only the job id is checked. The remaining arguments go unchanged to the repository,
            // which performs the termination and builds the result.
            ArgumentValidator.ValidateForNotNull("jobId", jobId);

            TerminateJobOutput terminateJobOutputClone = null;
            var commandTimeoutInSeconds = 0;
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, commandTimeoutInSeconds))
            {
                terminateJobOutputClone = RepositoryFactory.CreateJobRepository().TerminateJob(jobId, resourceId, jobType, caseClosureOption, previousJobStatus, performTerminateJob);
                scope.Complete();
            }

            return terminateJobOutputClone;
        }

        /// <summary>
        /// Suspends the jobs matched by the filter and returns the live activities reported by the
        /// repository.
        /// </summary>
        public LiveActivityCollection SuspendJob(JobFilter jobFilter, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobFilter", jobFilter);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            LiveActivityCollection liveActivityCollectionClone = null;
            using (var scope = TransactionFactory.CreateTransaction())
            {
               liveActivityCollectionClone = RepositoryFactory.CreateJobRepository().SuspendJob(jobFilter, resourceIdentity);
                scope.Complete();
            }

            return liveActivityCollectionClone;
        }

        /// <summary>
        /// Activates the job and returns the live activities the repository reports. Without an
        /// exception the result is the repository's collection.
        /// </summary>
        public LiveActivityCollection ActivateJob(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            var liveActivityCollectionClone = new LiveActivityCollection();
            using(var scope = TransactionFactory.CreateTransaction())
            {
               liveActivityCollectionClone = RepositoryFactory.CreateJobRepository().ActivateJob(jobIdentity);
                scope.Complete();
            }
            return liveActivityCollectionClone;
        }

        /// <summary>
        /// Puts the job on hold until the reactivation time, with the given reason, and returns the
        /// live activities the repository reports.
        /// </summary>
        public LiveActivityCollection HoldJob(string jobId, DateTime reactivationTime, string reasonForHold)
        {
            ArgumentValidator.ValidateForNotNull("jobId", jobId);

            LiveActivityCollection liveActivityCollectionClone = null;
            using (var scope = TransactionFactory.CreateTransaction())
            {
              liveActivityCollectionClone = RepositoryFactory.CreateJobRepository().HoldJob(jobId, reactivationTime, reasonForHold);
                scope.Complete();
            }

            return liveActivityCollectionClone;
        }

        /// <summary>
        /// Reactivates a held job, measuring its hold from its hold time, and fails with
        /// FailedToActivateHoldJob if no held job is found or no live activity results.
        /// </summary>
        public LiveActivityCollection ActivateOnHoldJob(string jobId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Jobid", jobId);

            LiveActivityCollection liveActivityCollection = null;

            using (var scope = TransactionFactory.CreateTransaction())
            {
                IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();
                // The job is looked up first in the hold list and then through the hold details. A
                // system exception is raised only when both lookups return null.
                Job holdJob = jobRepository.GetHoldJobList(false, new DateTime(), jobId);
                if (holdJob == null)
                {
                    holdJob = jobRepository.GetHoldJobDetails(jobId);
                    if (holdJob == null)
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToActivateHoldJob, null);
                    }
                }

                // The hold time is used as the start time when it is set. Otherwise the current
                // time is used.
                var startTime = DateTime.Now;
                if (holdJob.HoldTime != null)
                {
                    startTime = (DateTime)holdJob.HoldTime;
                }

                holdJob.ExpFinishTime = holdJob.ExpFinishTime;
                // The processor receives the hold start and the current time so that it can work
                // with the period the job was held.
                var processTime = DateTime.Now;

                var jobProcessor = new JobProcessor();
                liveActivityCollection = jobProcessor.ActivateHoldJob(holdJob, startTime, processTime);
                // An empty activity collection is treated as a failure, so the scope is not
                // completed and an exception is raised.
                if (liveActivityCollection.Count < 1)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToActivateHoldJob, null);
                }

                scope.Complete();
            }

            return liveActivityCollection;
        }

        /// <summary>
        /// Requires the event to carry a job id, an event name and a source, and then stores it
        /// inside one scope.
        /// </summary>
        public void AddJobEvent(JobEvent jobEvent)
        {
            ArgumentValidator.ValidateForNotNull("jobEvent", jobEvent);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobEvent.JobIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Event", jobEvent.Event);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Source", jobEvent.Source);

            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobRepository().AddEvent(jobEvent);
                scope.Complete();
            }
        }
    }
}
