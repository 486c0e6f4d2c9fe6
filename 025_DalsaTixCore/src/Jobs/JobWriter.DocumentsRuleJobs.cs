using System;
using System.Linq;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Activities;
using DalsaTix.Core.BusinessRules;
using DalsaTix.Core.DocumentSet;
using DalsaTix.Core.Model.DocumentSet;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Server;
using DalsaTix.Core.Variables;
using DalsaTix.Common;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.ThreadPools;
using DalsaTix.Integration.Common.ErrorHandling.FaultData;
using BusinessRuleLoggingData = DalsaTix.Core.Model.BusinessRules.BusinessRuleLoggingData;

namespace DalsaTix.Core.Jobs
{
    public partial class JobWriter
    {
#region UpdateJobStatusActivationAndFinishTime

        /// <summary>
        ///     Updates the job status with additional parameters in job table.
        /// </summary>
        /// <param name="job">Job.</param>
        public void UpdateJobStatusActivationAndFinishTime(Job job, DateTime activationTime, bool resetException)
        {
            ArgumentValidator.ValidateForNotNull("job", job);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                // The job row and the activity's expected finish time are updated in one
                // transaction so the two never disagree.
                RepositoryFactory.CreateJobRepository().UpdateJobStatusActivationAndFinishTime(job, activationTime, resetException);
                RepositoryFactory.CreateActivityRepository().UpdateJobExpectedFinishTime(job.JobIdentity,job.ExpFinishTime);
                transaction.Complete();
            }
        }

#endregion UpdateJobStatusActivationAndFinishTime

#region CheckAccessRights

        /// <summary>
        ///     Checks the access rights of the job in a process by the specified user.
        ///     Only job manager or the application administrator can access the process,
        ///     a non-administrator user cannot access this job.
        /// </summary>
        /// <param name="jobIdentity">A job identity.</param>
        /// <param name="resourceAccess">The resource access type.</param>
        public void CheckAccessRights(JobIdentity jobIdentity, ResourceAccess resourceAccess)
        {
            ArgumentValidator.ValidateForNotNull("resourceAccess", resourceAccess);

            bool isEmbeddedProcess;
            short nodeId;
            // The rights are checked against the job's primary process; whether it is embedded and
            // the node id are not used.
            ProcessData process = new JobReader().GetPrimaryProcessInformation(jobIdentity, out isEmbeddedProcess, out nodeId);
            this.CheckAccessRights(process.Identity, resourceAccess.ResourceIdentity.Id, resourceAccess.AccessType, resourceAccess.PermissionType);
        }

#endregion CheckAccessRights

#region AddJobDocument


        /// <summary>
        /// Adds the job document.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
		/// <param name="jobDocument">The document result</param>
        public JobDocumentSetStatus AddJobDocument(JobIdentity jobIdentity, JobDocument jobDocument, Model.Server.DataModel documentSet, ProcessIdentity processIdentity)
        {
            JobDocumentSetStatus documentSetStatus;

            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();
                // The document is inserted before the set is read back, so the evaluation includes
                // the new document. A failed evaluation rolls back the insert as well.
                jobRepository.AddJobDocument(jobIdentity, jobDocument);

                //Get all the document types in this set for this job
                JobDocumentSetDocTypeCollection jobDocSetDocTypes = jobRepository.GetJobDocumentSetDocuments(jobIdentity);

                //Evaluate all of the document
                DocumentSetProcessor docSetProcessor = new DocumentSetProcessor(documentSet, processIdentity, null);
                documentSetStatus = docSetProcessor.EvaluateJobDocumentSet(jobIdentity, jobDocSetDocTypes);

                transaction.Complete();
            }

            return documentSetStatus;
        }

        /// <summary>
        /// Adds the job document.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="jobDocument">The document result</param>
        public void AddJobDocument(JobIdentity jobIdentity, JobDocument jobDocument)
        {
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();
                jobRepository.AddJobDocument(jobIdentity, jobDocument);
                transaction.Complete();
            }
        }
        

        /// <summary>
        /// Removes the job document.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="jobDocumentIdentity">The job document identity.</param>
        public void RemoveJobDocument(JobIdentity jobIdentity, JobDocumentIdentity jobDocumentIdentity)
        {
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();
                jobRepository.RemoveJobDocument(jobIdentity, jobDocumentIdentity);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Updates the job document doc type fields.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="jobDocumentIdentity">The job document identity.</param>
        /// <param name="fields">The fields.</param>
        /// <returns>The updated job document set status</returns>
        public JobDocumentSetStatus UpdateJobDocumentFields(JobIdentity jobIdentity, JobDocumentIdentity jobDocumentIdentity, DocumentSetDocTypeFieldCollection fields, Model.Server.DataModel documentSet, ProcessIdentity processIdentity)
        {
            JobDocumentSetStatus documentSetStatus;

            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();
                // Same order as AddJobDocument: the fields are updated first, then the whole set
                // is re-evaluated within the same transaction.
                jobRepository.UpdateJobDocumentFields(jobDocumentIdentity, fields);

                //Get all the document types in this set for this job
                JobDocumentSetDocTypeCollection jobDocSetDocTypes = jobRepository.GetJobDocumentSetDocuments(jobIdentity);

                //Evaluate all of the document
                DocumentSetProcessor docSetProcessor = new DocumentSetProcessor(documentSet, processIdentity, null);
                documentSetStatus = docSetProcessor.EvaluateJobDocumentSet(jobIdentity, jobDocSetDocTypes);

                transaction.Complete();
            }

            return documentSetStatus;
        }

#endregion AddJobDocument

#region MoveSynchronousJobToLiveDB

        /// <summary>
        ///     Moves the synchronous job with its sub jobs, variables, history and notes to the live database.
        /// </summary>
        /// <param name="jobDetailsToMoveToHistory">Details of the job to be moved.</param>
        public void MoveSynchronousJobToLiveDB(JobDetailsToMoveTo jobDetailsToMoveToHistory)
        {
            //Validate input
            ArgumentValidator.ValidateForNotNull("jobDetailsToMoveToHistory", jobDetailsToMoveToHistory);
            ArgumentValidator.ValidateForNotNull("job", jobDetailsToMoveToHistory.Job);
            ArgumentValidator.ValidateForNotNull("job identity", jobDetailsToMoveToHistory.Job.JobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("job id ", jobDetailsToMoveToHistory.Job.JobIdentity.Id);
            ArgumentValidator.ValidateForNotNull("sub Jobs", jobDetailsToMoveToHistory.SubJobs);

            IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();
            IVariableRepository variableRepository = RepositoryFactory.CreateVariableRepository();

            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                // The main job is added before its sub jobs, and every sub job is filed under the
                // main job's resource, not its own.
                jobRepository.AddJob(jobDetailsToMoveToHistory.Job.ResourceIdentity, jobDetailsToMoveToHistory.Job);

                foreach (Job subJob in jobDetailsToMoveToHistory.SubJobs)
                {
                    jobRepository.AddJob(jobDetailsToMoveToHistory.Job.ResourceIdentity, subJob);
                    VariableCollection subJobVariables = jobDetailsToMoveToHistory.VariableCollection.FindVariables(subJob.Id);
                    // Each job's variables are picked out of the shared collection by that job's
                    // id. The flag pattern here matches the one used for the main job and in
                    // AddRuleJob.
                    variableRepository.AddJobVariables(subJob.JobIdentity, subJobVariables, false, false, true, false);
                }

                // A new identity is built from the job id alone, so the main job's variables are
                // stored without any sub job id or embedded process count.
                JobIdentity jobIdentity = new JobIdentity { Id = jobDetailsToMoveToHistory.Job.Id };
                VariableCollection jobVariables = jobDetailsToMoveToHistory.VariableCollection.FindVariables(jobIdentity.Id);
                variableRepository.AddJobVariables(jobIdentity, jobVariables, false, false, true, false);
                // Variable history is optional, but job history and notes are always written. A
                // null JobNoteCollection would throw and roll back the whole move.
                if (jobDetailsToMoveToHistory.VariableHistoryCollection != null)
                {
                    jobRepository.AddJobVariablesHistory(jobDetailsToMoveToHistory.VariableHistoryCollection);
                }

                jobRepository.AddJobHistory(jobDetailsToMoveToHistory.JobHistoryType, false);
                foreach (JobNote jobNote in jobDetailsToMoveToHistory.JobNoteCollection)
                {
                    jobRepository.AddNote(jobNote, true);
                }

                // The job, sub jobs, variables, history and notes commit as one unit, so a failure
                // partway leaves nothing half-moved in the live database.
                transaction.Complete();
            }
        }

#endregion MoveSynchronousJobToLiveDB

#region DeleteFloatingRolesForJob
        public void DeleteFloatingRolesForJob(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();
                // The sub job ids are read inside the same transaction as the delete, so the
                // floating roles of the job and its sub jobs are removed against one consistent
                // list.
                JobIdentityCollection subJobIdsList = jobRepository.GetJobSubJobIds(jobIdentity, false);
                jobRepository.DeleteFloatingRolesForJob(jobIdentity.Id, subJobIdsList);
                transaction.Complete();
            }
        }
#endregion DeleteFloatingRolesForJob

#region ArchiveJob

        /// <summary>
        ///     Archive the finished jobs from the given job ids.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <param name="jobs">Finished jobs to be archived.</param>
        public void ArchiveJobs(ResourceIdentity resource, JobCollection jobs)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("jobs", jobs);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                foreach (Job job in jobs)
                {
                    // Jobs are not archived here; a worker task is queued for each one. Case-ness
                    // comes from JobType, and the status is passed as its numeric short value. All
                    // tasks commit together or none do.
                    AddArchivingWorkerTaskInternal(job.Id, job.JobType == JobType.Case, (short)job.Status, true);
                }

                transaction.Complete();
            }
        }
#endregion ArchiveJob

#region Sync Node
        /// <summary>
        /// This method updates the job status for the completed synchronous node and removes its dummy entries
        /// </summary>
        /// <param name="liveActivitySummary">Summary of the activity of the node</param>
        /// <param name="jobIdentity">Job Identity associated with the synchronous node</param>
        /// <param name="jobStatus">jobStatus of the job</param>
        /// <param name="nodeId">NodeId of the node</param>
        /// <param name="parentEmbeddedProcessCount">parentEmbeddedProcessCount of the node</param>
        public void ProcessSyncNode(LiveActivitySummary liveActivitySummary, JobIdentity jobIdentity, JobStatus jobStatus,
            short nodeId, short parentEmbeddedProcessCount)
        {
            ArgumentValidator.ValidateForNotNull("liveActivitySummary", liveActivitySummary);
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);
            JobReader jobReader = new JobReader();
            // The embedded node identity is resolved before the transaction opens, so this read is
            // not part of the scope that deletes the dummy entries.
            JobActivityIdentity activityIdentity = jobReader.GetChildEmbeddedNodeIdentity(jobIdentity.Id, nodeId, parentEmbeddedProcessCount);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
			{
                ActivityProcessor activityProcessor = new ActivityProcessor();
                // jobStatus is passed by reference, and the updated value is not returned to the
                // caller.
                activityProcessor.UpdateJobStatusForActivityComplete(jobIdentity, liveActivitySummary.TotalCost,
                    liveActivitySummary.ActivityType, ref jobStatus);

                // The dummy sync-node entries are removed in the same scope as the status update,
                // so the job never shows as completed while those entries are still left behind.
                RepositoryFactory.CreateJobRepository().DeleteDummySyncNodeEntries(activityIdentity, parentEmbeddedProcessCount);

				transaction.Complete();
			}
        }

        #endregion Sync Node

        #region Suspend Business rule job
        /// <summary>
        /// Updates Jobstatus for failed Suspend Rule jobs to Wait
        /// </summary>
        /// <param name="failedRuleJobs">Failed Business Rule jobs collections</param>
        public void SuspendBusinessRuleJob(BusinessRuleLoggingFailureCollection failedRuleJobs)
        {
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobRepository().SuspendBusinessRuleJob(failedRuleJobs);

                transaction.Complete();
            }
        }
        #endregion

        public void AddRuleJob(ResourceIdentity resource, Job job, VariableCollection processVariables,
            BusinessRuleLoggingData loggingData)
        {
            ArgumentValidator.ValidateForNotNull("job", job);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();
                jobRepository.AddJob(resource, job);

                VariableWriter variableWriter = new VariableWriter();
                variableWriter.AddJobVariables(job.JobIdentity, processVariables, false, false, true, false);

                //If the business rule hits a case terminal node but the parent process is a workflow
                //we need to log an activity here
                if (loggingData != null && loggingData.ParentBusinessRuleSummary != null && loggingData.SaveActivity)
                {
                    ActivityProcessor activityProcessor = new ActivityProcessor();
                    JobActivityIdentity activityIdentity = new JobActivityIdentity
                    {
                        JobId = loggingData.ParentBusinessRuleSummary.JobId,
                        EmbeddedProcessCount = loggingData.ParentBusinessRuleSummary.EmbeddedProcessCount,
                        NodeId = loggingData.ParentBusinessRuleSummary.NodeId,
                        NodeName = loggingData.ParentBusinessRuleSummary.NodeName,
                        SubJobId = loggingData.ParentBusinessRuleSummary.SubJobId
                    };
                    // An embedded activity with no sub job id gets that id looked up from the
                    // parent job id and embedded process count, so the activity history is logged
                    // against the sub job.
                    if (activityIdentity.EmbeddedProcessCount > 0 && string.IsNullOrEmpty(activityIdentity.SubJobId))
                    {
                        activityIdentity.SubJobId =
                            jobRepository.GetSubJobId(new JobIdentity
                            {
                                EmbeddedProcessCount = activityIdentity.EmbeddedProcessCount,
                                Id = activityIdentity.JobId
                            });
                    }

                    ProcessIdentity processIdentity = new ProcessIdentity
                    {
                        Id = loggingData.ParentBusinessRuleSummary.ActivityProcessIdentity.ProcessId,
                        Name = loggingData.ParentBusinessRuleSummary.ActivityProcessIdentity.ProcessName,
                        Version = loggingData.ParentBusinessRuleSummary.ActivityProcessIdentity.Version
                    };

                    Job parentJob = new Job
                    {
                        ProcessIdentity = processIdentity,
                        Id = activityIdentity.JobId,
                        EmbeddedProcessCount = activityIdentity.EmbeddedProcessCount,
                        ResourceIdentity = job.ResourceIdentity,
                        SubJobId = activityIdentity.SubJobId
                    };
                    // The parent job is rebuilt from the logging summary and not loaded, so only
                    // the fields set above are available to the history call. Cost and the count
                    // passed as zero mean the rule adds no cost to the parent activity.
                    activityProcessor.AddHistoryForActivityComplete(parentJob, 0,
                        0, loggingData.BusinessRuleJobId, false, activityIdentity,
                        loggingData.ParentBusinessRuleSummary, null, JobHistoryStatus.Completed,null);

                    // Clearing SaveActivity stops the activity from being logged a second time if
                    // the same logging data is passed in again.
                    loggingData.SaveActivity = false;
                }
                transaction.Complete();
            }
        }

        #region Snapshots
        /// <summary>
        ///  This method add sub job history for the business rule based on the sub job or parent job
        /// </summary>
        /// <param name="history">
        /// This history will be parent job history of business rule if node type is JobData Sync.<br></br>This history will have associated subJobId that will be this sub jobId<br></br>
        /// This history will be historyentry of businessrule job itself for all other case
        /// </param>
        /// <param name="outputVariables">Output variable of the Business Rule</param>
        /// <param name="cost">Cost of the Business Rule</param>
        /// <param name="subJob">subJob Identity of Business Rule</param>
        /// <param name="activityAvailable">This determines whether the activity should be logged or history entry will be added without activity</param>
        public void AddRuleJobHistory(JobHistory history, VariableCollection outputVariables, double cost, Job subJob, bool activityAvailable)
        {
            ArgumentValidator.ValidateForNotNull("history", history);

            //Transcation will automatically create and will be nested based on ambient transcation
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                // A BusinessRuleSync node with a sub job creates that sub job together with its
                // own variables. A top-level, finished BusinessRule node instead sets the parent
                // job back to Wait and records the rule's cost. Other combinations change neither.
                if (history.NodeType == (short)NodeType.BusinessRuleSync && subJob != null)
                {
                    RepositoryFactory.CreateJobRepository().AddJob(subJob.Creator, subJob);
                    VariableWriter variableWriter = new VariableWriter();

                    //For the subjob, set the JobVariables that is sent along with business rule
                    if (subJob.JobVariables != null)
                    {
                        JobVariableCollection jobVariables = subJob.JobVariables.FindJobVariables(subJob.Id);
                        if (jobVariables != null && jobVariables.Count > 0)
                        {
                            variableWriter.AddJobVariables(subJob.JobIdentity, jobVariables.ConvertToVariables(), false, false, true, false);
                        }
                    }
                }
                else if (history.NodeType == (short)NodeType.BusinessRule && history.EmbeddedProcessCount == 0 && history.Status == JobHistoryStatus.Finished)
                {
                    // EmbeddedProcessCount zero limits this status change to a rule that runs
                    // directly on the main job and not inside an embedded process.
                    UpdateJobStatus(new JobIdentity { Id = history.JobId }, JobStatus.Wait, cost);
                }
                //Updating output variables.
                if (outputVariables != null && outputVariables.Count > 0)
                {
                    //If SubJobId is not available then we need to use this JobId to update the variable as they are currently in same case and can be logged against parent job
                    RepositoryFactory.CreateVariableRepository().UpdateJobVariables(!string.IsNullOrEmpty(history.SubJobId) ? history.SubJobId : history.JobId, 0,
                        outputVariables);
                }

                //If the rule has errored before activity insertion or has failed to insert activity for some reason
                //the history entry is to be inserted directly without updating the activity as its not available.
                //Later in worker activity retry will save the activity. For the other case, update the logged
                //activity with end and then the history entry
                if (!activityAvailable)
                    history.AddItemToDb();
                else
                    UpdateJobHistory(history, true, JobHistoryStatus.Completed);

                // Because the scope nests in any ambient transaction, the sub job, status,
                // variables and history all commit only when the outer transaction does.
                transaction.Complete();
            }

        }

        #endregion

        #region Job breakpoints

        public void AddJobBreakpoint(JobBreakpointIdentity breakpoint)
        {
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobRepository().AddJobBreakpoint(breakpoint);
                transaction.Complete();
            }
        }

        public void RemoveJobBreakpoint(JobBreakpointIdentity breakpoint)
        {
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobRepository().RemoveJobBreakpoint(breakpoint);
                transaction.Complete();
            }
            
        }

        /// <summary>
        /// Removes all of the breakpoints on the specified job
        /// </summary>
        public void RemoveJobBreakpoints(string jobId)
        {
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobRepository().RemoveJobBreakpoints(jobId);
                transaction.Complete();
            }
        }
        
        /// <summary>
        /// Updates the job debug mode if the old mode matches the passed in value
        /// </summary>
        /// <param name="jobId">The job to update</param>
        /// <param name="oldJobDebugMode">The old job debug mode to verify with existing</param>
        /// <param name="newJobDebugMode">The new desired job debug mode</param>
        public void UpdateJobDebugMode(string jobId, TestDebugMode oldJobDebugMode, TestDebugMode newJobDebugMode)
        {
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobRepository().UpdateJobDebugMode(jobId, oldJobDebugMode, newJobDebugMode);
                transaction.Complete();
            }
        }
        #endregion


        #region Delete logging

        /// <summary>
        /// Deletes the business rule job together with its associated jobs.
        /// </summary>
        /// <param name="businessRuleJobDetails"></param>
        public void DeleteLogging(BusinessRuleJobDetails businessRuleJobDetails)
        {
            ArgumentValidator.ValidateForNotNull("businessRuleJobDetails", businessRuleJobDetails);

            JobReader jobReader = new JobReader();

            JobIdentity jobIdentity = new JobIdentity {Id = businessRuleJobDetails.JobId };
            JobSummary jobSummary = jobReader.GetJobSummary(jobIdentity);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();
                // The associated jobs are read inside the transaction, while the summary was read
                // before it opened, so the delete runs against a summary taken outside the scope.
                JobIdentityCollection associatedJobs = jobRepository.GetAssociatedJobs(businessRuleJobDetails);
                jobRepository.Delete(jobIdentity, associatedJobs, true, jobSummary);

                transaction.Complete();
            }
        }
        #endregion

       #region GetJobDocumentSetStatus
        /// <summary>
        /// Get DocumentSet Status based on jobIdentity
        /// </summary>
        /// <param name="jobIdentity"></param>
        /// <returns>DocumentSetStatus</returns>
        public JobDocumentSetStatus GetJobDocumentSetStatus(JobIdentity jobIdentity)
        {
            JobDocumentSetStatus jobDocumentSetStatus = new JobDocumentSetStatus();
            // This is a read wrapped in a transaction scope, so it joins any ambient transaction.
            // The default status assigned above is always replaced by the repository result.
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                jobDocumentSetStatus = RepositoryFactory.CreateJobRepository().GetJobDocumentSetStatus(jobIdentity);
                transaction.Complete();
            }
        return jobDocumentSetStatus;
        }
        #endregion GetJobDocumentSetStatus

        #region DeArchiving
        public bool DeArchiveCaseJob(DeArchiveJobInfo deArchiveJobInfo)
        {
            ArgumentValidator.ValidateForNotNull("deArchiveJobInfo", deArchiveJobInfo);
            bool deArchived = false;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {

                if (deArchiveJobInfo.JobSummary.JobType == JobType.Case)
                {
                    //Check if the Case Job is already being de archived via some other Archive - Case worker tasks
                    JobIdentity caseJobIdentity = new JobIdentity(deArchiveJobInfo.JobSummary.Id, deArchiveJobInfo.JobSummary.SubJobId, deArchiveJobInfo.JobSummary.EmbeddedProcessCount);

                    // A zero row count means the status change to de-archiving did not apply,
                    // which this method reads as another worker already de-archiving this case; it
                    // returns false without completing the scope, so the ambient transaction rolls
                    // back.
                    bool caseAlreadyBeingDeArchived = (UpdateJobStatusToDeArchiving(caseJobIdentity) == 0);

                    if (caseAlreadyBeingDeArchived)
                    {
                        return false;
                    }
                }

                // Fragments are de-archived one per call. A fragment carried over from an earlier
                // call is reused; otherwise the first job associated with the case is picked, and
                // null here means the case has no associated fragment left to restore.
                JobSummary currentJobInfo = deArchiveJobInfo.CurrentCaseFragBeingDeArchived ??
                                            new JobReader().GetAssociatedJobsOfCase(new DalsaTix.Core.Model.CaseProcesses.CaseIdentity
                                            {
                                                CaseId = deArchiveJobInfo.JobSummary.AssociatedCaseId
                                            }, true).FirstOrDefault();

                if (currentJobInfo != null)
				{
                    deArchiveJobInfo.CurrentCaseFragBeingDeArchived = currentJobInfo;
                    // After a fragment is restored, the reference is cleared and a new
                    // de-archiving worker task is queued, so the next call looks up the next
                    // associated fragment. The method still returns false in this branch, because
                    // the case as a whole is not finished yet.
                    if (DeArchiveJob(deArchiveJobInfo))
                    {
                        deArchiveJobInfo.CurrentCaseFragBeingDeArchived = null;
                        AddDearchivingWorkerTaskInternal(deArchiveJobInfo);
                    }
                }
                else
                {
                    // Only this branch, with no fragment left, can return true, and that reflects
                    // whether the case job itself was copied back.
                    deArchived = DeArchiveJob(deArchiveJobInfo);
                }
                transaction.Complete();
            }

            return deArchived;
        }

        public bool DeArchiveJob(DeArchiveJobInfo deArchiveJobInfo)
        {
            ArgumentValidator.ValidateForNotNull("deArchiveJobInfo", deArchiveJobInfo);
            JobIdentity jobIdentity = new JobIdentity();
            if (deArchiveJobInfo.CurrentCaseFragBeingDeArchived != null)
            {
                jobIdentity = new JobIdentity(deArchiveJobInfo.CurrentCaseFragBeingDeArchived.Id, deArchiveJobInfo.CurrentCaseFragBeingDeArchived.SubJobId, deArchiveJobInfo.CurrentCaseFragBeingDeArchived.EmbeddedProcessCount);
			}
			else
			{
                jobIdentity = new JobIdentity(deArchiveJobInfo.JobSummary.Id, deArchiveJobInfo.JobSummary.SubJobId, deArchiveJobInfo.JobSummary.EmbeddedProcessCount);
            } 
            bool deArchived = false;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                //Update the status of the job to de archiving.
                int updatedJobRowCount = this.UpdateJobStatusToDeArchiving(jobIdentity);

                // Zero rows updated means the job is not in a state that can move to de-archiving,
                // usually because another worker has already claimed it. Nothing was changed, so
                // the scope is completed before returning and any ambient transaction is not
                // aborted.
                if (updatedJobRowCount == 0)
                {
                    transaction.Complete();
                    return false;
                }

                JobReader jobReader = new JobReader();
                JobDetailsToMoveTo jobDetailsToMoveTo = jobReader.GetJobDetailsToMoveToLive(jobIdentity);
                if (deArchiveJobInfo.CurrentCaseFragBeingDeArchived != null)
                {
                    // A restored case fragment is marked ArchivedSuspended when it was waiting and
                    // ArchivedTerminated for any other status, so the live copy keeps a record of
                    // the state it was archived in.
                    jobDetailsToMoveTo.Job.Status = deArchiveJobInfo.CurrentCaseFragBeingDeArchived.JobStatus == JobStatus.Wait ? JobStatus.ArchivedSuspended : JobStatus.ArchivedTerminated;
                }

                // CopyJobToLiveDB returns false instead of throwing. The delete below therefore
                // runs only after a successful copy, so a failed copy never loses the archived
                // data.
                deArchived = this.CopyJobToLiveDB(jobDetailsToMoveTo);
                if (deArchived)
                {
                    if (jobDetailsToMoveTo.Job.AreArchivedRoleMovedToLiveDB)
                    {
                        // This flag is only ever set to true here, never reset, so for a case it
                        // collects the result across several fragment calls.
                        deArchiveJobInfo.AreArchivedRoleMovedToLiveDB = true;
                    }

                    // The finished copy is deleted only after the live copy succeeds and inside
                    // the same scope, so the copy and the delete commit or roll back together.
                    this.DeleteFinishedJob(jobDetailsToMoveTo);
                }
                else
                {
                    //Put the job back with the appropriate status so that subsequent  Retriving dearchived Job workers will retry
                    //the de archiving 
                    //This infact needs to be done so because CopyJobToLiveDB catches the exception and returns false.
                    //we cannot retry in CopyJobToLiveDB as some of the DB calls involved in the update execute in their own 
                    //Transactions which cannot be rolled back when retried in CopyJobToLiveDB.

                    AddDearchivingWorkerTaskInternal(deArchiveJobInfo);
                }
                // The scope is completed on both paths. On failure this commits the requeued
                // de-archiving task, so a later worker retries the job.
                transaction.Complete();
            }

            return deArchived;
        }
        #endregion DeArchiving

        #region ChangeJobStatus

        /// <summary>
        /// Changes the job status to the specified status
        /// </summary>
        /// <param name="jobIdentity"></param>
        /// <param name="jobStatus"></param>
        public void ChangeStatusTo(JobIdentity jobIdentity, short jobStatus)
        {
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobRepository().ChangeStatusTo(jobIdentity, jobStatus);
                transaction.Complete();
            }
        }
        #endregion ChangeJobStatus
        

        public void AddWorkerTaskToCreateJob(ProcessIdentity processIdentity, VariableValueCollection InitVariables)
        {
            ArgumentValidator.ValidateForNotNull("InitVariables", InitVariables);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // An empty process id queues nothing, and no error is raised.
            if (!string.IsNullOrEmpty(processIdentity.Id))
            {
                CreateJobsWorkerTaskData createJobsWorkerTaskData = new CreateJobsWorkerTaskData();
                createJobsWorkerTaskData.ProcessId = processIdentity;
                createJobsWorkerTaskData.InitializationParameters = GetInitialisationParameters(createJobsWorkerTaskData.ProcessId, InitVariables);
                WorkerTask createJobsWorkerTask = new WorkerTask(WorkerTaskType.CreateJobTask, createJobsWorkerTaskData);

                //No transaction needed as its just a single entry to add a worker task. So no need to create a transaction 
                RetryHandler.ExecuteAction(() =>
                {
                    ServerWriter serverWriter = new ServerWriter();
                    serverWriter.AddWorkerTask(createJobsWorkerTask, false, false);
                }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }
        }

        #region Private Methods

		/// <summary>
		/// Updates the job status to de archiving.
		/// </summary>
		/// <param name="jobIdentity">The job identity.</param>
        /// <returns>1 if updated. 0 if not.</returns>
        private int UpdateJobStatusToDeArchiving(JobIdentity jobIdentity)
        {
            int updatedJobRowCount = 0;

            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                // This returns the number of rows the repository updated; callers treat zero as
                // meaning another worker already holds the job.
                updatedJobRowCount = RepositoryFactory.CreateJobRepository().UpdateJobStatusToDeArchiving(jobIdentity);
                transaction.Complete();
            }

            return updatedJobRowCount;
        }
		#endregion

    }
}
