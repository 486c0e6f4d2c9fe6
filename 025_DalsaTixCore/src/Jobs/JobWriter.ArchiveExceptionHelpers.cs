#pragma warning disable SA1005 // Single line comments should begin with single space
#pragma warning restore SA1005 // Single line comments should begin with single space

using System;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Transactions;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.CaseProcesses;
using DalsaTix.Core.Exception;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Documents;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Monitor;
using VariableIdentity = DalsaTix.Core.Model.Variables.VariableIdentity;

#pragma warning disable SA1005 // Single line comments should begin with single space
namespace DalsaTix.Core.Jobs
{
    /// <summary>
    ///  This module defines the class JobWriter, which provides common
    ///  infrastructure services used for updating job information within the
    ///  database.
    /// </summary>
    /// <filetype>Source File</filetype>
    /// <filetype> C#  File </filetype>
    public partial class JobWriter
    {
        /// <summary>
        /// Closes a case event
        /// </summary>
        /// <param name="caseIdentity">Identity of the case.</param>
        /// <param name="processId">Value of process Id</param>
        /// <param name="eventMapId">Value of Event Map Id</param>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals",
            Justification = "Need method to allow build to succeed")]
        private void CloseCaseEvent(CaseIdentity caseIdentity, string processId, string eventMapId)
        {
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("caseId", caseIdentity.CaseId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("eventMapId", eventMapId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);

            try
            {
                CaseReader caseReader = new CaseReader();
                DBFilter dbFilter = new DBFilter { DatabaseConnectionType = DatabaseConnectionType.Current };
                // The case reference is re-read on the current connection, and the returned case
                // id becomes the id of the exception job.
                CaseIdentity returnedCaseIdentity = caseReader.GetCaseReference(caseIdentity, dbFilter, false);
                var jobId = new JobIdentity { Id = returnedCaseIdentity.CaseId };
                // Create the exception summary for close event.
                CustomExceptionSummary customExceptionSummary = new CustomExceptionSummary();

                // Create the exception parameters.
                customExceptionSummary.ExceptionParameters.AddVariable(string.Empty, returnedCaseIdentity.CaseId);
                customExceptionSummary.ExceptionParameters.AddVariable(string.Empty, returnedCaseIdentity.CaseReference);
                customExceptionSummary.ExceptionCode = "EXP0034";
                customExceptionSummary.MapId = processId;
                // Not server level: the exception is raised against the process given as both map
                // and owner.
                customExceptionSummary.ServerLevel = false;
                customExceptionSummary.OwnerProcessId = processId;

                CustomExceptionProcessor customExceptionProcessor = new CustomExceptionProcessor();
                customExceptionProcessor.CreateExceptionJob(jobId, customExceptionSummary);
            }
            catch (System.Exception exception)
            {
                // Any failure is rethrown as a fault through the common handler instead of
                // propagating unchanged.
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }


        /// <summary>
        /// Updates the dependant milestones.
        /// </summary>
        /// <param name="milestones">The milestones.</param>
        private void UpdateDependantMilestones(JobMilestoneCollection milestones)
        {
            // An empty milestone list is rejected here, before any transaction is opened.
            ArgumentValidator.ValidateListForNotNullOrEmpty("milestones", milestones);

            // Required joins an ambient transaction when there is one, so the update commits with
            // the caller's work.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateJobRepository().UpdateDependantMilestones(milestones);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Gets the dependant milestones.
        /// </summary>
        /// <param name="jobId">The job id.</param>
        /// <returns>Collection of job milestones.</returns>
        private JobMilestoneCollection GetDependantMilestones(string jobId)
        {
            JobMilestoneCollection jobMilestones = null;

            // The read is done under a Required scope so it takes part in any transaction the
            // caller has open.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                jobMilestones = RepositoryFactory.CreateJobRepository().GetDependantMilestones(jobId);
                transactionScope.Complete();
            }

            return jobMilestones;
        }

        /// <summary>
        /// Add Job history records to the archived Job history DB.
        /// </summary>
        /// <param name="jobHistoryTableType">Represents a historical Job table containing the job history records to be archived.</param>
        private void AddJobHistoryToArchiveDB(JobHistoryTableType jobHistoryTableType)
        {
            IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();

            // A null or empty history table writes nothing.
            if (jobHistoryTableType.JobHistoryDataTable != null && jobHistoryTableType.JobHistoryDataTable.Rows.Count > 0)
            {
                // Selects only rows that need fixing: sub-job start rows that still hold a sub-job
                // id, and rows lacking a machine or resource name.
                string jobHistorySelect = string.Format(CultureInfo.InvariantCulture, "([DESIGN_TIME_TYPE] = {0} AND [STARTED_SUB_JOB_ID] IS NOT NULL) OR [MACHINE_NAME] IS NULL OR [RESOURCE_NAME] IS NULL", (short)JobStatus.StartSubJob);

                foreach (DataRow jobHistoryRow in jobHistoryTableType.JobHistoryDataTable.Select(jobHistorySelect))
                {
                    if (jobHistoryRow.IsNull("MACHINE_NAME"))
                    {
                        // Missing machine or resource names are replaced with the localized
                        // Unknown text before the rows are written to the archive.
                        jobHistoryRow["MACHINE_NAME"] = Strings.GetString(StringName.Unknown);
                    }

                    if (jobHistoryRow.IsNull("RESOURCE_NAME"))
                    {
                        jobHistoryRow["RESOURCE_NAME"] = Strings.GetString(StringName.Unknown);
                    }

                    // The cast assumes DESIGN_TIME_TYPE holds a short; a value of another type
                    // throws InvalidCastException.
                    if (((short)jobHistoryRow["DESIGN_TIME_TYPE"] == (short)JobStatus.StartSubJob) && !jobHistoryRow.IsNull("STARTED_SUB_JOB_ID"))
                    {
                        BusinessRuleJobDetails businessRuleJobDetails = new BusinessRuleJobDetails();
                        businessRuleJobDetails.JobId = BinaryConverter.ConvertByteToString((Byte[])jobHistoryRow["STARTED_SUB_JOB_ID"]);
                        // The sub-job id is cleared from the row before the archive write, so
                        // archived start-sub-job rows hold no sub-job id.
                        jobHistoryRow["STARTED_SUB_JOB_ID"] = null;
                    }
                } // end of foreach jobHistoryRow

                jobRepository.AddJobHistory(jobHistoryTableType, true);
            }  // end of if (jobHistoryDataTable != null )
        }

        // Get the suspend reason
        // - if SuspendReasonText is null or works space then
        //            - if SuspendReasonVarId is null or empty then
        //                - return null
        //- end if
        // - Fetch jobs Id and subjobs and check if specified SuspendReasonVarId is an embedded variable
        // - if suspendReasonVarId is found then fets it's value
        // - if value found return value else return null
        private string GetSuspendReason(ActivityNode runtimeData, JobIdentity jobIdentity)
        {
            // isSuspendReasonText stays true on the variable path, where the reason is read from a
            // variable, and false when literal text is used.
            bool isSuspendReasonText = true;
            bool isSuspendReason = true;
            // Literal reason text wins over the variable; the variable is read only when the text
            // is null or whitespace and a variable id is given, otherwise null is returned.
            if (string.IsNullOrWhiteSpace(runtimeData.SuspendReasonText))
            {
                if (string.IsNullOrWhiteSpace(runtimeData.SuspendReasonVarId))
                {
                    isSuspendReason = false;
                }
            }
            else
            {
                isSuspendReason = true;
                isSuspendReasonText = false;
            }

            if (isSuspendReason)
            {
                if (isSuspendReasonText)
                {
                    return GetVariableValue(runtimeData.SuspendReasonVarId, jobIdentity);
                }
                else
                {
                    return runtimeData.SuspendReasonText;
                }
            }
            else
            {
                return null;
            }
        }

        private string GetVariableValue(string suspendReasonVarId, JobIdentity jobIdentity)
        {
            IVariableRepository variableRepository = RepositoryFactory.CreateVariableRepository();
            VariableIdentity varIdentity = new VariableIdentity();
            varIdentity.Id = suspendReasonVarId;
            // Version 0 is passed as the variable version for this lookup.
            varIdentity.Version = 0;
            varIdentity.OwnerId = jobIdentity.Id;
            // When a sub-job id is set, the variable is owned by and looked up in that sub-job
            // instead of the main job.
            if (!string.IsNullOrEmpty(jobIdentity.SubJobId))
                varIdentity.OwnerId = jobIdentity.SubJobId;

            DalsaTix.Core.Model.Variables.Variable variable = new DalsaTix.Core.Model.Variables.Variable();
            variable.Identity = varIdentity;
            DalsaTix.Core.Model.Variables.VariableFilter filter = new DalsaTix.Core.Model.Variables.VariableFilter();
            filter.JobIdentity = new JobIdentity();
            filter.JobIdentity.Id = jobIdentity.Id;
            filter.ServerId = GlobalSettings.ServerId;
            if (!string.IsNullOrEmpty(jobIdentity.SubJobId))
                filter.JobIdentity.Id = jobIdentity.SubJobId; // We always look for Variables of only one Job/Sub Job at a time

            variableRepository.GetVariableValue(variable, filter, false);
            // Throws if the repository leaves Value null.
            return variable.Value.ToString();
        }

        private void InternalArchiveJob(JobIdentity jobId, Int16 preArchivingJobStatus)
        {
            // Validate the parameters
            ArgumentValidator.ValidateForNotNull("jobId", jobId);

            // 1. Update the job's status and last updated date to the ARCHIVING status,
            // and check if this job has already been archiving
            int numberOfRows = UpdateJobStatus(jobId, JobStatus.Archiving, 0);
            if (numberOfRows == 0)
            {
                // Somebody else has already been archving the job, return immediately
                return;
            }

            // 2. Get details of the job instance, its sub-jobs and their linked
            // processes that are complete or in archiving
            JobDetailsToMoveTo jobDetailsToMoveTo = new JobReader().GetJobDetailsToMoveToHistory(jobId);
            // The status the job had before it was set to Archiving is carried along, since the
            // stored status is now Archiving.
            jobDetailsToMoveTo.PreArchivingJobStatus = (JobStatus)preArchivingJobStatus;
            // 3. Copy job instance, its sub-jobs and their linked process
            // instances, and attachments to the historical job tables
            if (CopyJobToHistoricalDB(jobDetailsToMoveTo))
            {
                // 4. If copying is successful, delete from the runtime tables
                JobIdentityCollection subJobIdentities = new JobIdentityCollection();
                // A job with no sub-jobs leaves the collection empty rather than null, so the
                // delete call always receives a collection.
                if (jobDetailsToMoveTo.SubJobs != null)
                {
                    foreach (Job subjob in jobDetailsToMoveTo.SubJobs)
                    {
                        JobIdentity subjobIdentity = new JobIdentity();
                        subjobIdentity.Id = subjob.Id;
                        subjobIdentity.EmbeddedProcessCount = subjob.EmbeddedProcessCount;
                        subJobIdentities.Add(subjobIdentity);
                    }
                }

                // This job is being deleted, no need to update its status
                JobSummary jobSummary = new JobSummary() { Id = jobDetailsToMoveTo.Job.Id, RootJobId = jobDetailsToMoveTo.Job.RootJobId };
                // Tells the repository delete that history tables were already filled, so it
                // removes runtime rows without copying them again.
                jobSummary.ArchivingCopyCompleted = true; // CopyCompleted is true - no need to copy job/process/attachment tables to history db

                RepositoryFactory.CreateJobRepository().InternalDeleteJob(jobSummary, subJobIdentities, true, false, false);
            }
            else
            {
                // 5. If copying is not successful, queue an archiving worker task for the job
                AddArchivingWorkerTaskInternal(jobDetailsToMoveTo.Job.JobIdentity.Id, !string.IsNullOrEmpty(jobDetailsToMoveTo.CaseReference),checked((short)jobDetailsToMoveTo.Job.Status),checked((short)jobDetailsToMoveTo.PreArchivingJobStatus));
            }
        }

        /// <summary>
        /// Creates the exception for cost and duration overrun on job complete.
        /// </summary>
        /// <param name="job">Instance of Job.</param>
        /// <param name="jobEvaluationResults">The job evaluation results.</param>
        /// <param name="writeOutEvaluateResults">If event handler busing "evaluate" or "Worse" operator being used, the writeout count may not be 1.</param>
        private void CreateExceptionForCostAndDurationOverrunOnJobComplete(Job job, JobEvaluationResults jobEvaluationResults, Int32 writeOutEvaluateResults)
        {
            // Overrun exceptions are raised only for a completed job whose evaluation results were
            // written out at least once.
            if (Enums.IsJobComplete(jobEvaluationResults.JobStatus) && writeOutEvaluateResults > 0)
            {
                if (jobEvaluationResults.DurationOverrun || jobEvaluationResults.CostOverrun)
                {
                    JobOverrunSummaryCollection jobOverrunSummaryCollection = new JobOverrunSummaryCollection();
                    JobOverrunSummary jobOverrunSummary = new JobOverrunSummary();
                    jobOverrunSummary.JobId = job.Id;
                    jobOverrunSummary.ProcessId = job.ProcessId;
                    // The process id is used as the owner id too, so the exception is owned by the
                    // job's own process.
                    jobOverrunSummary.ProcessOwnerId = job.ProcessId;
                    jobOverrunSummary.ProcessVersion = job.ProcessVersion;
                    jobOverrunSummaryCollection.Add(jobOverrunSummary);
                    CustomExceptionProcessor customExceptionProcessor = new CustomExceptionProcessor();
                    if (jobEvaluationResults.DurationOverrun)
                    {
                        customExceptionProcessor.CreateExceptionForDurationOverrun(jobOverrunSummaryCollection);
                        // Flags are cleared after raising so a later pass over the same results
                        // does not raise the exception twice.
                        jobEvaluationResults.DurationOverrun = false;
                    }

                    if (jobEvaluationResults.CostOverrun)
                    {
                        // The cost overrun call is passed null for its second argument.
                        customExceptionProcessor.CreateExceptionForCostOverrun(jobOverrunSummaryCollection, null);
                        jobEvaluationResults.CostOverrun = false;
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Checks if any parallel path is about to complete, compare it with existing
        /// activities of the same node id, if not found, Create Process Stalled Exception
        /// </summary>
        /// <param name="job">Processed Job.</param>
        /// <param name="jobActivitiesToRemove">To be Removed Activities.</param>
        /// <param name="nextNodes">Next Nodes Collection.</param>
        private void CheckAndRaiseProcessStalledException(Job job, JobActivitySummaryCollection jobActivitiesToRemove, NodeCollection nextNodes)
        {
            // Nothing is raised when either collection is null or empty, because there is no path
            // to compare.
            if (jobActivitiesToRemove != null && jobActivitiesToRemove.Count > 0
                && nextNodes != null && nextNodes.Count > 0)
            {
                Int32 counter = 0;
                bool found = false;
                foreach (Node node in nextNodes)
                {
                    // Reset per node so that found reflects only the current node after the inner
                    // loop ends.
                    found = false;
                    foreach (JobActivitySummary jobActivity in jobActivitiesToRemove)
                    {
                        // A node matches only when both its node id and its embedded process count
                        // agree, so the same node in a different embedded process does not count.
                        if (jobActivity.NodeId == node.Identity.Id
                            && jobActivity.EmbeddedProcessCount == node.EmbeddedProcessCount)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        break;
                    }

                    counter++;
                }

                // Raises the stalled exception only when every next node matched an activity being
                // removed; the loop stops at the first node with no match, leaving counter below
                // the node count and found false.
                if (counter == nextNodes.Count && found)
                {
                    CustomExceptionProcessor customExceptionProcessor = new CustomExceptionProcessor();
                    customExceptionProcessor.CreateProcessStalledException(ErrorCode.ProcessStalledException, job.JobIdentity, job.ProcessIdentity);
                }
            }
        }
    }
}
