using System;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Jobs
{
    public partial class JobWriter
    {
        /// <summary>
        /// Carries out a resource's action on a job, in one transaction: start takes it off hold, resume
        /// activates it, suspend (also by a job operator) suspends it, hold puts it on hold until
        /// activationDate, abort terminates it, restart makes a case set Pending for a refused restart Active
        /// again, or Suspended again when its activities are. The job note, when it has text, is added to the job.
        /// The access rights of the resource are checked first, except for an action raised by an
        /// automatic activity (fromAutoActivity), which runs under the rights of its map.
        /// </summary>
        /// <param name="jobIdentity">The job.</param>
        /// <param name="resourceAccess">The resource and the action (its access type).</param>
        /// <param name="serverIdentity">The server carrying out the action.</param>
        /// <param name="activationDate">For hold, when the job becomes active again.</param>
        /// <param name="jobNote">The note to add to the job, or null.</param>
        /// <param name="fromAutoActivity">Whether an automatic activity raised the action.</param>
        /// <param name="callingNode">The node of the automatic activity, when fromAutoActivity.</param>
        /// <param name="suspendReason">For suspend, the reason; it becomes the note when no note is given.</param>
        /// <param name="processIdentity">The process of the automatic activity, when fromAutoActivity.</param>
        /// <returns>The live activities the action changed.</returns>
        public PerformActionResults PerformAction(JobIdentity jobIdentity, ResourceAccess resourceAccess, ServerIdentity serverIdentity, DateTime activationDate,
            JobNote jobNote, bool fromAutoActivity = false, NodeIdentity callingNode = null, string suspendReason = null, ProcessIdentity processIdentity = null)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobIdentity.Id", jobIdentity.Id);
            ArgumentValidator.ValidateForNotNull("resourceAccess", resourceAccess);
            ArgumentValidator.ValidateForNotNull("resourceAccess.ResourceIdentity", resourceAccess.ResourceIdentity);

            if (!fromAutoActivity)
            {
                this.CheckAccessRights(jobIdentity, resourceAccess);
            }

            var results = new PerformActionResults();
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                LiveActivityCollection changedActivities = null;
                switch (resourceAccess.AccessType)
                {
                    case AccessType.Start:
                    case AccessType.START:
                        // Start takes a held job off hold (002's UnHoldJob), whose activities are on hold, not suspended.
                        changedActivities = this.ActivateOnHoldJob(jobIdentity.Id);
                        break;

                    case AccessType.Resume:
                        changedActivities = this.ActivateJob(jobIdentity);
                        break;

                    case AccessType.SuspendAccess:
                    case AccessType.JobOperator:
                        changedActivities = this.SuspendJob(new JobFilter { Id = jobIdentity.Id, SubJobId = jobIdentity.SubJobId }, resourceAccess.ResourceIdentity);
                        if (jobNote == null && !string.IsNullOrEmpty(suspendReason))
                        {
                            jobNote = new JobNote { JobId = jobIdentity.Id, JobNoteText = suspendReason, ResourceId = resourceAccess.ResourceIdentity.Id, ResourceName = resourceAccess.ResourceIdentity.Name };
                        }

                        break;

                    case AccessType.HoldAccess:
                        changedActivities = this.HoldJob(jobIdentity.Id, activationDate, jobNote == null ? null : jobNote.JobNoteText);
                        break;

                    case AccessType.Abort:
                        short jobType = this.GetJobType(jobIdentity);
                        JobSummary jobSummary = new JobReader().GetMinJobInfo(jobIdentity.Id, DatabaseConnectionType.Live, false);
                        JobStatus previousStatus = jobSummary == null ? JobStatus.Active : jobSummary.JobStatus;
                        TerminateJobOutput terminated = this.TerminateJob(jobIdentity.Id, resourceAccess.ResourceIdentity.Id, jobType, 0, previousStatus, true);
                        // A job already completed or terminated is refused; what the repository wrote before it said so
                        // is undone with this transaction.
                        if (terminated.ErrorString == ErrorCode.CannotTerminateTerminatedOrCompletedJobs.ToString())
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.CannotTerminateTerminatedOrCompletedJobs, null);
                        }

                        results.IsCaseTerminated = jobType == (short)JobType.CaseInstance;
                        break;

                    case AccessType.RestartAccess:
                        // RestartCase asks it when it refuses a case restart: the case and its sub-jobs, which 007's RestartJob set
                        // Pending for that restart, are again what they were, Suspended when their activities are (suspend and resume
                        // move a job and its activities together), else Active.
                        Func<string, JobStatus> was = id => RepositoryFactory.CreateActivityRepository().GetActivityIdsInJob(new JobActivityIdentity { JobId = id }, LiveActivityStatus.Suspended).Count > 0 ? JobStatus.Suspended : JobStatus.Active;
                        new JobReader().GetJobSubJobIds(jobIdentity, true).ForEach(x => this.ChangeStatusFromTo(x.SubJobId, JobStatus.Pending, was(x.SubJobId)));
                        this.ChangeStatusFromTo(jobIdentity.Id, JobStatus.Pending, was(jobIdentity.Id));
                        break;

                    default:
                        throw ExceptionHandler.CreateUserException(ErrorCode.JSInvalidAccessType, null);
                }

                if (changedActivities != null)
                {
                    results.LiveActivities = changedActivities;
                }

                if (jobNote != null && !string.IsNullOrEmpty(jobNote.JobNoteText))
                {
                    if (string.IsNullOrEmpty(jobNote.JobId))
                    {
                        jobNote.JobId = jobIdentity.Id;
                    }

                    if (string.IsNullOrEmpty(jobNote.ResourceId))
                    {
                        jobNote.ResourceId = resourceAccess.ResourceIdentity.Id;
                        jobNote.ResourceName = resourceAccess.ResourceIdentity.Name;
                    }

                    RepositoryFactory.CreateJobRepository().AddNote(jobNote, true);
                }

                scope.Complete();
            }

            return results;
        }
    }
}
