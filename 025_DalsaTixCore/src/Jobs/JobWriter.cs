/*
 * Writes job data through the repository layer. It covers creating a job with its variables,
 * roles, milestones and escalation triggers, committing the results of a job evaluation, and small
 * single-field updates such as language, source, customer data, notes and cost. Each public method
 * opens a TransactionScope from TransactionFactory and calls Complete only after every step has
 * succeeded, so an exception anywhere leaves the scope uncompleted and its writes are rolled back.
 * EvaluateJob runs an optional recovery step, asks JobReader for evaluation results, then hands
 * them to CommitJobEvaluation, which persists status, variables, embedded processes, state changes
 * and live activities in a fixed order. Repositories are created fresh for each call through
 * RepositoryFactory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Transactions;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Audit;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.JobEvaluation;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Activities;
using DalsaTix.Core.Variables;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Common.Configuration;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.EmbeddedProcesses;
using DalsaTix.Core.Server;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Integration;


namespace DalsaTix.Core.Jobs
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class JobWriter
    {
        /// <summary>
        /// Creates the job row and everything attached to it inside one transaction, and returns
        /// the identity the repository assigned. Order matters: the job row must exist before
        /// variables, roles, milestones and escalations are written against it. Derived expressions
        /// are evaluated before the variables are saved, so the stored values are the computed
        /// ones. For test-mode jobs, resourceIdentity is replaced by the job owner.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "required")]
        public JobIdentity AddJob(ResourceIdentity resourceIdentity, Model.Jobs.Job job, Model.Variables.VariableCollection processVariables)
        {
            // Only job and processVariables are checked; resourceIdentity is not validated here
            // and, for test-mode jobs, is overwritten anyway.
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("processVariables", processVariables);

            // Assigned inside the scope; if any step throws, the exception propagates and no
            // identity is returned.
            JobIdentity jobIdentity = null;

            // All writes below share this scope, and none of them is kept unless Complete is
            // reached at the end.
            using (TransactionScope tscope = TransactionFactory.CreateTransaction())
            {
                //Create Job record in ACM_Job
                if (job.Synchronous && !job.TestDebugMode.IsTestDebugJob())
                {
                    // Only synchronous jobs that are not test/debug jobs start as Active; for
                    // example, a synchronous job in debug mode falls to the else branch and starts
                    // as AddInProgress, like every asynchronous job.
                    job.Status = JobStatus.Active;
                }
                else
                {
                    job.Status = JobStatus.AddInProgress;
                }

                // Checked independently of the status choice above, so a synchronous or
                // asynchronous debug job always reaches the repository with ArchiveFinishedJob set
                // to 0, whatever the caller set.
                if (job.TestDebugMode.IsTestDebugJob())
                {
                    // force to do not archive debug or mock jobs ever
                    job.ArchiveFinishedJob = 0;
                }

                // The caller-supplied resource is discarded here, so a test-mode job is added
                // under its owner's identity.
                if (job.TestDebugMode.IsTestMode())
                {
                    // do no create executing job as the other user...never process such jobs
                    resourceIdentity = job.JobOwner;
                }

                // The repository returns the new job identity, and the variable writes below use
                // that returned value.
                IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();
                jobIdentity = jobRepository.AddJob(resourceIdentity, job);

                //Process variables to cater for derived expressions
                JobVariableProcessor processor = new JobVariableProcessor();
                // Must run before AddJobVariables so that the derived values computed into
                // processVariables are the ones persisted.
                processor.EvaluateDerivedExpressions(processVariables, job);

                //Save process variables
                VariableWriter writer = new VariableWriter();
                // The four boolean flags differ from the ones used when committing evaluation
                // results (true, true, false, false); their meaning is decided inside
                // VariableWriter.
                writer.AddJobVariables(jobIdentity, processVariables, false, false, true, false);

                //Update Derived Expression Process Variable Value to corresponding ACM_Job_Variable Value 
                processVariables.FindAll(x => x.IsDerivedExpression).ForEach(x =>
                   {
                       // Copies each derived value back onto the in-memory job's variables, so
                       // later steps see the computed values; it expects a job variable with the
                       // same id to exist for every derived process variable.
                       job.JobVariables.FindJobVariable(x.Identity.Id).Value = x.Value;
                   });


                //Add work queue definition variables
                AddWorkQueueDefinitionVariablesToJob(job, processVariables, false);

                //Create role assignments
                if (job.HasFloatingRoles && (job.Roles != null))
                {
                    // Both HasFloatingRoles and a non-null Roles list are required; if either is
                    // missing, no role rows are written.
                    JobRoleCollection jobRoleCollection = new JobRoleCollection();

                    //Have to wrap the ProcessRole inside the JobRoleCollection, so that they can be 
                    //used inside the RoleResolver engine
                    jobRoleCollection.PopulateJobRoles(job.VariableOwnerId, job.Roles);

                    // Roles are recorded with job.Creator passed along, not the resource identity
                    // used to add the job.
                    jobRepository.AddJobRoles(jobRoleCollection, false, job.Creator, false);
                }

                //Add milestones...
                if (job.HasMilestones && job.JobMilestones != null)
                {
                    // Milestones need only a non-null collection; unlike the escalation lists
                    // below, an empty collection is still passed to the repository.
                    jobRepository.AddJobMilestones(job.JobMilestones);
                }
                // A case job with no case reference gets an id as its own reference, and that
                // value is read from job.JobIdentity rather than from the identity returned by the
                // repository above.
                if (string.IsNullOrEmpty(job.AssociatedCaseJob.CaseReference) && job.JobType == JobType.Case)
                {
                    job.AssociatedCaseJob.CaseReference = job.JobIdentity.Id;
                }

                // For case jobs this holds after the previous block, unless job.JobIdentity.Id was
                // itself empty; non-case jobs never store a case reference here.
                if (!string.IsNullOrEmpty(job.AssociatedCaseJob.CaseReference) && job.JobType == JobType.Case)
                {
                    jobRepository.AddCaseReference(job.JobIdentity, job.AssociatedCaseJob.CaseReference);
                }
                //Add the budget trigger...
                if (job.HasBudgetTriggers && job.JobBudgetEscalations != null && job.JobBudgetEscalations.Count > 0)
                {
                    // Each trigger type needs its flag set, a non-null list and at least one
                    // entry; for example, HasBudgetTriggers with an empty list writes nothing.
                    jobRepository.AddJobBudgetEscalations(job.JobBudgetEscalations);
                }

                //Add the duration trigger...
                if (job.HasDurationTriggers && job.JobDurationEscalations != null && job.JobDurationEscalations.Count > 0)
                {
                    // Duration escalations go through this class's own AddJobDurationEscalations
                    // rather than straight to the repository, and CommitJobEvaluation repeats the
                    // same call after each committed evaluation.
                    AddJobDurationEscalations(job.JobDurationEscalations, false);
                }

                //Add the milestone trigger...
                if (job.HasMilestoneTriggers && job.JobMilestoneEscalations != null && job.JobMilestoneEscalations.Count > 0)
                {
                    jobRepository.AddJobMilestoneEscalations(job.JobMilestoneEscalations);
                }

                //....commit the job transaction.
                tscope.Complete();
            }
            // Reached only after the scope has completed without an exception.
            return jobIdentity;
        }

        /// <summary>
        /// Adds JobHistory
        /// </summary>
        /// <param name="jobHistory"></param>
        public void AddJobHistory(JobHistory jobHistory)
        {
            // Wraps one repository call in its own scope; if the repository throws, Complete is
            // skipped and the insert is rolled back. The next several single-call methods follow
            // the same pattern.
            using (TransactionScope tscope = TransactionFactory.CreateTransaction())
            {
                IJobRepository repository = RepositoryFactory.CreateJobRepository();
                repository.AddJobHistory(jobHistory);
                tscope.Complete();
            }
        }

        /// <summary>
        /// Updates JobHistory
        /// </summary>
        /// <param name="jobHistory"></param>
        public void UpdateJobHistory(JobHistory jobHistory, bool useJobHistoryStatus, JobHistoryStatus status)
        {
            // useJobHistoryStatus and status are forwarded unchanged; how they combine is decided
            // by the repository.
            using (TransactionScope tscope = TransactionFactory.CreateTransaction())
            {
                IJobRepository repository = RepositoryFactory.CreateJobRepository();
                repository.UpdateJobHistory(jobHistory, useJobHistoryStatus, status);
                tscope.Complete();
            }
        }

        /// <summary>
        /// Sets the job's language
        /// </summary>
        /// <param name="jobId">Job id</param>
        /// <param name="languageName">Language name</param>
        public void SetJobLanguage(String jobId, string languageName)
        {
            // No argument validation is done here; jobId and languageName go straight to the
            // repository.
            using (TransactionScope tscope = TransactionFactory.CreateTransaction())
            {
                IJobRepository repository = RepositoryFactory.CreateJobRepository();
                repository.SetJobLanguage(jobId, languageName);
                tscope.Complete();
            }
        }

        /// <summary>
        /// Sets the job's source
        /// </summary>
        /// <param name="jobId">Job id</param>
        /// <param name="jobSource">Job source</param>
        public void UpdateJobSource(String jobId, string jobSource)
        {
            // Like SetJobLanguage, this passes the raw id and text through without validation.
            using (TransactionScope tscope = TransactionFactory.CreateTransaction())
            {
                IJobRepository repository = RepositoryFactory.CreateJobRepository();
                repository.UpdateJobSource(jobId, jobSource);
                tscope.Complete();
            }
        }

        /// <summary>
        /// A read wrapped in a transaction scope; it returns whatever the repository returns.
        /// </summary>
        public Model.Jobs.JobMilestone GetJobMilestone(JobIdentity jobIdentity, MilestoneIdentity milestoneIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("milestoneIdentity", milestoneIdentity);

            Model.Jobs.JobMilestone jobMilestone = new Model.Jobs.JobMilestone();

            using (TransactionScope tscope = TransactionFactory.CreateTransaction())
            {
                // The new JobMilestone created above is replaced by this result, so a null from
                // the repository is returned as null.
                jobMilestone = RepositoryFactory.CreateJobRepository().GetJobMilestone(jobIdentity, milestoneIdentity);
                tscope.Complete();
            }

            return jobMilestone;
        }

        /// <summary>
        /// Updates customer data
        /// </summary>
        /// <param name="jobId">Job id</param>
        /// <param name="customerData">Customer data</param>
        public void UpdateCustomerData(String jobId, String customerData)
        {
            // Unvalidated pass-through of the job id and customer data to the repository inside
            // its own scope.
            using (TransactionScope tscope = TransactionFactory.CreateTransaction())
            {
                IJobRepository repository = RepositoryFactory.CreateJobRepository();
                repository.UpdateCustomerData(jobId, customerData);
                tscope.Complete();
            }
        }

        /// <summary>
        /// Evaluates a job and commits the results in one transaction, so a failure in
        /// JobReader.EvaluateJob or in CommitJobEvaluation also rolls back the recovery step.
        /// recoverJob adds worker-task processing before the evaluation.
        /// </summary>
        public JobEvaluationResults EvaluateJob(JobEvaluationInput jobEvaluationInput, bool recoverJob)
        {
            ArgumentValidator.ValidateForNotNull("jobEvaluationInput", jobEvaluationInput);
            ArgumentValidator.ValidateForNotNull("job", jobEvaluationInput.Job);

            JobEvaluationResults jobEvaluationResults = null;
            // The node id and embedded process count of the last executed activity are copied
            // before evaluation, so the values from before JobReader runs can be written back onto
            // the same object afterward.
            short lastExecutedActiveNodeId = 0;
            short lastExecutedActiveEmbeddedProcessCount = 0;
            if (jobEvaluationInput.LastExecutedActivity != null) 
            {
                lastExecutedActiveNodeId = jobEvaluationInput.LastExecutedActivity.NodeId;
                lastExecutedActiveEmbeddedProcessCount = jobEvaluationInput.LastExecutedActivity.EmbeddedProcessCount;
            }

            using (TransactionScope tscope = TransactionFactory.CreateTransaction())
            {
                // E3.2 R1: If this is a job recover, perform before "evaluate" activities.
                if (recoverJob)
                {
                    // Runs before evaluation with the job's previous status; normal evaluations
                    // skip it.
                    WorkerTaskProcessor.ProcessActiveWorkerTaskForJob(jobEvaluationInput.Job.Id, jobEvaluationInput.PreviousJobStatus);
                }

                JobReader jobReader = new JobReader();
                // Produces the results that CommitJobEvaluation persists below.
                jobEvaluationResults = jobReader.EvaluateJob(jobEvaluationInput);
                //E2.8 R2: Update the Duration corresponding to the previous active node  
                if (jobEvaluationInput.LastExecutedActivity != null)
                {
                    // Setting this completion time is what later makes CommitJobEvaluation call
                    // UpdateActivityPerformedStatus, since it checks
                    // PreviousActivityCompletionTime.HasValue.
                    jobEvaluationResults.EvaluationData.PreviousActivityCompletionTime = jobEvaluationInput.LastExecutedActivity.CompletionTime;
                    // The restore happens only when the saved node id was positive. For example, a
                    // saved NodeId 5 and count 2 are written back even if evaluation changed them,
                    // while a saved NodeId 0 keeps whatever evaluation left.
                    if (lastExecutedActiveNodeId > 0) 
                    {
                        jobEvaluationInput.LastExecutedActivity.NodeId = lastExecutedActiveNodeId;
                        jobEvaluationInput.LastExecutedActivity.EmbeddedProcessCount = lastExecutedActiveEmbeddedProcessCount;
                    }
                }

                // ActivityEvaluationData may be null; then no evaluate task id is passed, and
                // CommitJobEvaluation skips completing an evaluation task.
                CommitJobEvaluation(jobEvaluationInput.Resource, jobEvaluationInput.Job, jobEvaluationInput.LastExecutedActivity,
                                    jobEvaluationResults, jobEvaluationInput.LockActivitiesByDefault, jobEvaluationInput.ActivityEvaluationData == null ? null : jobEvaluationInput.ActivityEvaluationData.EvaluationTaskId);

                // The audit entry is added only for a Completed status, after the commit, and
                // still inside the scope, so it rolls back together with everything else.
                if (jobEvaluationResults.JobStatus == JobStatus.Completed)
                {
                    // 5.2.0: Add completed log for each automated activity that was completed with this job
                    AuditExecutor.AddActivityAuditLog(AuditEntryType.AutoComplete, jobEvaluationInput.Job.JobIdentity.Id, jobEvaluationInput.Job.ResourceIdentity);
                }
                // Commits the recovery step, the evaluation commit and the audit entry together.
                tscope.Complete();
            }

            // Results include PendingActivities, which CommitJobEvaluation fills in when next
            // nodes exist.
            return jobEvaluationResults;
        }

        /// <summary>
        /// Persists a job evaluation. The job status update gates most of the work: variables,
        /// embedded processes, state changes, live activities and escalations are written only when
        /// at least one status row was updated. Sub-job insertion, overrun exceptions, the
        /// stalled-process check and evaluation-task completion run regardless.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "No need to avoid excessive class coupling")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502: Avoid Cyclomatic complexity", Scope = "class", Justification = "No need to avoid excessive class coupling")]
        public void CommitJobEvaluation(ResourceIdentity creator, Model.Jobs.Job job, JobActivityIdentity lastExecutedActivity, JobEvaluationResults jobEvaluationResults, bool lockActivitiesByDefault, WorkerTaskIdentity evaluateTaskIdentity)
        {
            //Validate input
            ArgumentValidator.ValidateForNotNull("creator", creator);
            // lastExecutedActivity is not validated; evaluateTaskIdentity may be null, which skips
            // task completion at the end.
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("jobEvaluationResults", jobEvaluationResults);

            using (TransactionScope tscope = TransactionFactory.CreateTransaction())
            {
                //Update job status(i.e. IsComplete), job cost
                int updated = 0;
                // One processor serves the terminate-task, live-activity, escalation, history and
                // task-completion calls below.
                JobProcessor processor = new JobProcessor();
                if (jobEvaluationResults.SynchronousJob)
                {
                    // A synchronous job is set straight to CompletedSynchronously with cost 0; if
                    // zero rows are updated, the method throws and the whole scope is abandoned.
                    if (0 == UpdateJobStatus(job.JobIdentity, JobStatus.CompletedSynchronously, 0))
                    {
                        //couldn't update job status. This condition is not supported in this method.
                        throw ExceptionHandler.CreateUserException(ErrorCode.FePersistOperationFailed, null);
                    }

                    // After a successful synchronous update, updated becomes 1, so the detailed
                    // processing below runs.
                    updated += 1;
                }
                else 
                {
                    // For asynchronous jobs the count comes from the helper; a result of 0 means
                    // no status change, and the detailed block is skipped without an error.
                    updated = UpdateJobStatusDuringCommitEvaluate(job, jobEvaluationResults);

                    // Associated jobs get a terminate worker task only when all three hold:
                    // finished jobs are not archived server-wide, the evaluation asked for
                    // termination, and this is a case job.
                    if (!GlobalSettings.ServerSettings.ArchiveFinishedJobs &&
                        jobEvaluationResults.TerminateAssocJobs &&
                        job.JobType == JobType.Case) 
                    {
                          processor.AddTerminateJobWorkerTaskForEachAssociatedJob(job.JobIdentity, creator);
                    }
                }

                // Insert sub jobs into database
                if (jobEvaluationResults != null && jobEvaluationResults.EvaluationData != null)
                {
                    // Sub-jobs are inserted before the updated check, so they are written even
                    // when the status update changed no rows.
                    InsertSubJobs(jobEvaluationResults.EvaluationData.SubJobs);
                }

                //If the job status was updated then process the rest; otherwise, ignore.
                if (updated > 0)
                {
                    // This needs to happen first, and before the NextNodes section, so the
                    // activities get the embedded process count of the job.
                    UpdateEmbeddedProcessCount(job.JobIdentity);
                    VariableWriter variableWriter = new VariableWriter();
                    if (jobEvaluationResults.NewJobVariables != null && jobEvaluationResults.NewJobVariables.Count > 0)
                    {
                        // New variables are converted once, then data backbone and data object
                        // values are prepared in place before the single AddJobVariables call.
                        VariableCollection newJobVariables = jobEvaluationResults.NewJobVariables.ConvertToVariables();
                        IntegrationSiteCollection integrationSiteCollection = new IntegrationSiteCollection();
                        JobVariableProcessor jobVariableProcessor = new JobVariableProcessor();
                        DataObjectProcessor dataObjectProcessor = new DataObjectProcessor();
                        foreach (Variable var in newJobVariables)
                        {
                            if (var.VariableType == VariableType.DataBackboneVariable && var.Value != null)
                            {
                                string xmlStr = (string)var.Value;
                                // Initialization runs only for non-empty text that contains both
                                // an XML declaration and a CCMDataBackboneVariable element,
                                // matched case-insensitively anywhere in the string; any other
                                // text is stored as given.
                                if (xmlStr.Length > 0 && xmlStr.IndexOf("<?xml", StringComparison.OrdinalIgnoreCase) >= 0 &&
                                    xmlStr.IndexOf("<CCMDataBackboneVariable", StringComparison.OrdinalIgnoreCase) >= 0)
                                {
                                    // The same integrationSiteCollection is passed by reference on
                                    // every iteration, so the method can replace it and later
                                    // variables work with the replacement.
                                    jobVariableProcessor.InitializeDataBackboneVariable(var, ref integrationSiteCollection);
                                }
                            }

                            if (var.VariableType == VariableType.DataObject && var.Value != null)
                            {
                                DataObject dbObj = dataObjectProcessor.DeserializeDataObject((string)var.Value);
                                // A data object whose model id is set but which has no fields is
                                // rebuilt from its serialized value; objects that already have
                                // fields, or that have no model id, keep their value.
                                if (!string.IsNullOrEmpty(dbObj.ModelIdentity.Id) && dbObj.Fields.Count == 0)
                                {
                                    var.Value = dataObjectProcessor.InitializeDataObjectVariable((string)var.Value, string.Empty, null);
                                }
                            }
                        }
                        // Written once, after every new variable has been prepared, with flags
                        // that differ from the ones used in AddJob.
                        variableWriter.AddJobVariables(job.JobIdentity, newJobVariables, true, true, false, false);
                    }

                    if (jobEvaluationResults.UpdatedJobVariables != null && jobEvaluationResults.UpdatedJobVariables.Count > 0)
                    {
                        // VariableOwnerId is blanked during UpdateJobVariables and restored
                        // afterward; if UpdateJobVariables throws, the restore is skipped and the
                        // job object keeps the empty value.
                        string variableOwnerId = job.VariableOwnerId;
                        job.VariableOwnerId = string.Empty;
                        VariableCollection updatedJobVariables = jobEvaluationResults.UpdatedJobVariables.ConvertToVariables();
                        variableWriter.UpdateJobVariables(job, updatedJobVariables, null);
                        job.VariableOwnerId = variableOwnerId;
                    }

                    // Score evaluation runs on the next nodes before the live activities are set
                    // up from the same list further down.
                    if (jobEvaluationResults.EvaluationData.NextNodes != null && jobEvaluationResults.EvaluationData.NextNodes.Count > 0)
                    {
                        JobScoreEvaluator jobScoreEvaluator = new JobScoreEvaluator();
                        jobScoreEvaluator.ProcessAvailableNodesForScoreEvaluation(jobEvaluationResults.EvaluationData.NextNodes, job);
                    }
                    // CommitEmbeddedProcesses validates its arguments, so
                    // EmbeddedProcessCollection and EmbeddedInfoList must be non-null here or it
                    // throws.
                    CommitEmbeddedProcesses(job, jobEvaluationResults.EvaluationData.EmbeddedProcessCollection, jobEvaluationResults.EvaluationData.EmbeddedInfoList);

                    if (jobEvaluationResults.EvaluationData.PreviousActivityCompletionTime.HasValue)
                    {
                        // Uses the completion time that EvaluateJob copied from the last executed
                        // activity.
                        UpdateActivityPerformedStatus(lastExecutedActivity, jobEvaluationResults.EvaluationData.PreviousActivityCompletionTime.Value, null);
                    }
                    
                    // History gathered during evaluation is saved after the embedded processes and
                    // activity status have been written.
                    jobEvaluationResults.EvaluationData.HistoryCollection.SaveHistory();

                    // The last performed activity calculates an additional route (branching rule) which must
                    // be remembered for process route analysis.
                    if (jobEvaluationResults.EvaluationData.PreviousCompletedActivityHasBranchingRules && jobEvaluationResults.EvaluationData.NextNodes.Count > 0)
                    {
                        // Routes are recorded on the last activity only when it had branching
                        // rules and at least one next node exists.
                        UpdateLastExecutedActivityOutcomes(lastExecutedActivity, jobEvaluationResults.EvaluationData.NextNodes);
                    }

                    // Starts as Active and is passed by reference to each ChangeJobState call, so
                    // each call sees the value left by the previous one.
                    JobStatus updatedJobStatus = JobStatus.Active;
                    if (jobEvaluationResults.EvaluationData.StateCollection != null)
                    {
                        // Now look at the state collection, and see if any of these have a state change
                        foreach (JobStateSummary summary in jobEvaluationResults.EvaluationData.StateCollection)
                        {
                            // Case scope changes the state of the associated case job
                            if (summary.Scope == 1)
                            {
                                // For case scope the state change targets the associated case job:
                                // an identity built from CaseId and an empty ProcessIdentity
                                // replace the summary's own identities, while the summary's job id
                                // is still passed as the later id argument.
                                JobIdentity processJobIdentity = new JobIdentity();
                                processJobIdentity.Id = job.AssociatedCaseJob.CaseId;
                                ProcessIdentity processIdentity = new ProcessIdentity();
                                ChangeJobState(processJobIdentity, processIdentity, job.ResourceIdentity, summary.StateIdentity.Name, summary.JobIdentity.Id, true, false, ref updatedJobStatus);
                            }
                            else
                            {
                                // Any scope other than 1 changes the state of the job and process
                                // named in the summary itself.
                                ChangeJobState(summary.JobIdentity, summary.ProcessIdentity, job.ResourceIdentity, summary.StateIdentity.Name, summary.JobIdentity.Id, true, false, ref updatedJobStatus);
                            }
                        }
                    }

                    // Job data is committed after state changes and before live activities are
                    // created.
                    CommitJobData(job, jobEvaluationResults);

                    //Setup requested de-activated nodes, if any...
                    if (jobEvaluationResults.EvaluationData.NextNodes != null && jobEvaluationResults.EvaluationData.NextNodes.Count > 0)
                    {
                        // create liveactivities either as Inactive, Pending, Available
                        jobEvaluationResults.PendingActivities = processor.SetupLiveActivities(creator, jobEvaluationResults.EvaluationData.NextNodes, job,
                                                                jobEvaluationResults.NewJobVariables, jobEvaluationResults.UpdatedJobVariables,
                                                                jobEvaluationResults.EvaluationData.ChildJobMilestones, false,
                                                                jobEvaluationResults.EvaluationData.EmbeddedProcessCollection,
                                                                job.ProcessIdentity, jobEvaluationResults.LiveActivitiesToBecomePending, true, lockActivitiesByDefault, false, 0, 0);
                    }
                    // Runs after the new live activities are set up, using the same embedded info
                    // list that CommitEmbeddedProcesses applied.
                    DeleteOrUpdateLiveActivitiesForEmbeddedProcesses(job.JobIdentity, jobEvaluationResults.EvaluationData.EmbeddedInfoList);

                    //Update and delete ACT_Process_Activity records for completed activities...
                    UpdateActiveActivities(job.JobIdentity, jobEvaluationResults.JobActivitiesToUpdate, jobEvaluationResults.EvaluationData.EmbeddedInfoList);
                    // Updates run before deletions, and the deleted activities are returned so
                    // their tenant activity history can be removed next.
                    JobActivityIdentityCollection deletedActivities = DeleteLiveActivities(job.JobIdentity, jobEvaluationResults.JobActivitiesToRemove, jobEvaluationResults.EvaluationData.EmbeddedInfoList);

                    // Only the deleted activities list is supplied; the first argument is null.
                    processor.DeleteTenantActivityHistory(null, deletedActivities);

                    //Remove DueStatus for activities that were completed or terminated
                    RemoveActivitiesDueStatus(jobEvaluationResults.LiveActivitiesToBecomePending, job.Status);

                    //add resource sequences or remove resource sequences if the activity is terminated
                    processor.AddOrDeleteLiveNodeResSeqEntries(job, jobEvaluationResults);

                    // Handles escalations for sub-jobs carried in the results, after live
                    // activities have been settled.
                    processor.ProcessSubJobEscalations(jobEvaluationResults);

                    //Update the Duration Escalations
                    if (job.JobDurationEscalations != null && job.JobDurationEscalations.Count > 0)
                    {
                        // Duration escalations held on the job object are written again after each
                        // committed evaluation, with the same call and flag that AddJob uses.
                        AddJobDurationEscalations(job.JobDurationEscalations, false);
                    }
                }


                //Create Exception for cost/Duration Overrun during process completion.
                CreateExceptionForCostAndDurationOverrunOnJobComplete(job, jobEvaluationResults, updated);

                // Runs even when no status row was updated; NextNodes is passed as it is and may
                // be null.
                CheckAndRaiseProcessStalledException(job, jobEvaluationResults.JobActivitiesToRemove, jobEvaluationResults.EvaluationData.NextNodes);

                // E3.2 R1: Complete evaluate task (if any).
                if (evaluateTaskIdentity != null)
                {
                    // A minimal task object carrying only identity and type is passed to
                    // CompleteEvaluationTask.
                    WorkerTask workerTask = new WorkerTask();
                    workerTask.Identity = evaluateTaskIdentity;
                    workerTask.TaskType = WorkerTaskType.EvaluateJobTask;

                    processor.CompleteEvaluationTask(workerTask);
                }
                // A single Complete covers the status update, sub-jobs, the gated writes, the
                // exceptions and the task completion.
                tscope.Complete();
            }
        }

        /// <summary>
        /// This gets called only when:
        /// -new sub-processes are being created (e.g. process started up)
        /// -an existing sub-process is timed out
        /// </summary>
        /// <param name="job"></param>
        /// <param name="embeddedProcessCollection"></param>
        /// <param name="embeddedInfoList"></param>
        public void CommitEmbeddedProcesses(Model.Jobs.Job job, EmbeddedProcessCollection embeddedProcessCollection, EmbeddedProcessInfoCollection embeddedInfoList)
        {
            // All three arguments are required. Every sub-process in the collection is persisted
            // first, then the info list applies deletions and cancellations by embedded process
            // count. Actions other than 1 and 3 cause no change here.
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("embeddedProcessCollection", embeddedProcessCollection);
            ArgumentValidator.ValidateForNotNull("embeddedInfoList", embeddedInfoList);

            // Create/update rows in the table for each sub-process
            embeddedProcessCollection.PersistEmbeddedProcesses(job.JobIdentity.Id);

            // Make modifications to the table in list "embeddedInfoList"
            foreach (EmbeddedProcessInfo embeddedInfo in embeddedInfoList)
            {
                // Skip embedded process count 0 - this is the parent job...
                if (embeddedInfo.EmbeddedProcessCount == 0)
                {
                    // Count 0 entries stand for the parent job and must never be deleted or
                    // cancelled as sub-processes.
                    continue;
                }

                // Timed out sub-process
                if (embeddedInfo.Action == 3)
                {
                    // A timed-out entry is deleted by job id and embedded process count, using a
                    // repository created for this entry.
                    RepositoryFactory.CreateJobRepository().DeleteEmbeddedProcess(job.JobIdentity.Id, true, embeddedInfo.EmbeddedProcessCount);
                }

                // Cancelled sub-process
                else if (embeddedInfo.Action == 1)
                {
                    // A cancel changes only Status; UpdateOnly change control and the count
                    // identify the row, and 0 is passed as the second argument.
                    EmbeddedProcess updateDetails = new EmbeddedProcess();
                    updateDetails.ChangeControlStatus = JobVariableChangeControl.UpdateOnly;
                    updateDetails.EmbeddedProcessCount = embeddedInfo.EmbeddedProcessCount;
                    updateDetails.Status = EmbeddedProcessStatus.Cancelled;
                    RepositoryFactory.CreateJobRepository().UpdateEmbeddedProcess(job.JobIdentity.Id,
                        0, updateDetails);
                }
            }
        }

        /// <summary>
        /// Updates job status and cost
        /// </summary>
        /// <param name="jobIdentity">Job id</param>
        /// <param name="status">Job status</param>
        /// <param name="cost">Job cost</param>
        /// <returns>Row updated or not</returns>
        public int UpdateJobStatus(JobIdentity jobIdentity, JobStatus status, double cost)
        {
            // Returns the repository's count of updated rows; CommitJobEvaluation treats 0 as a
            // failure for synchronous jobs. The trailing null and false arguments are fixed.
            int ret = 0;
            using (TransactionScope tscope = TransactionFactory.CreateTransaction())
            {
                ret = RepositoryFactory.CreateJobRepository().UpdateJobStatus(jobIdentity, status, cost, null, false);
                tscope.Complete();
            }
            return ret;
        }

        /// <summary>
        /// Sets job evaluation to false
        /// </summary>
        /// <param name="jobIdentity">Job id</param>
        public void SetJobEvaluationFailedStatus(JobIdentity jobIdentity)
        {
            // The status change and the activity move share one scope; history is recorded
            // afterward, outside it, so a failure there does not undo the failed status.
            LiveActivityCollection liveActivities = null;
            using (TransactionScope tscope = TransactionFactory.CreateTransaction())
            {
                IJobRepository repository = RepositoryFactory.CreateJobRepository();

                // Mark the job as failed in evaluation
                repository.UpdateJobStatus(jobIdentity, JobStatus.EvaluationFailed, 0, string.Empty, false);

                // Move the live activities of the job off the process flow
                liveActivities = RepositoryFactory.CreateActivityRepository().ChangeStatusOfActivitiesInJob(jobIdentity, LiveActivityStatus.NoLongerOnProcessFlow);

                tscope.Complete();
            }

            // We need to create an activity history for auto activities upon association/child job failure
            if (GlobalSettings.ShouldRecordActivityHistory() && liveActivities != null && liveActivities.Count > 0)
            {
                // History is written only when recording is enabled and the job had live
                // activities, and only automatic ones are kept; for example, with 3 live
                // activities of which 1 is automatic, only that one is passed on.
                LiveActivityCollection activityHistoryCandidates = new LiveActivityCollection();

                activityHistoryCandidates.AddRange(liveActivities.FindAll(i => i.Automatic));

                if (activityHistoryCandidates.Count > 0)
                {
                    TenantActivityHistoryProcessor tenantActivityHistoryProcessor = new TenantActivityHistoryProcessor();
                    // Record the entry in the history table with the opened status...
                    tenantActivityHistoryProcessor.AddTenantActHistoryForActivities(activityHistoryCandidates, ApplicationSettings.TenantCode, GlobalSettings.MachineName,
                        ApplicationSettings.DeploymentName, ApplicationSettings.EnvironmentName);
                }

            }
        }

        /// <summary>
        /// Adds linked case
        /// </summary>
        /// <param name="linkedCase">Linked case</param>
        public void AddLinkedCase(LinkedCase linkedCase)
        {
            // Links are stored in both directions in one transaction: for a link from A to B, a
            // second row from B to A is added with the same LinkedBy, and if either insert fails
            // both are rolled back.
            ArgumentValidator.ValidateForNotNull("linkedCase", linkedCase);

            using (TransactionScope tscope = TransactionFactory.CreateTransaction())
            {
                ICaseRepository caseRepository = RepositoryFactory.CreateCaseRepository();
                caseRepository.AddLinkedCase(linkedCase);

                //add the reverse link as well.
                LinkedCase linkedCaseClone = new LinkedCase();
                linkedCaseClone.SourceCaseId = linkedCase.TargetCaseId;
                linkedCaseClone.SourceCaseReference = linkedCase.TargetCaseReference;
                linkedCaseClone.TargetCaseId = linkedCase.SourceCaseId;
                linkedCaseClone.TargetCaseReference = linkedCase.SourceCaseReference;
                // Only the source, target and LinkedBy values are copied; any other LinkedCase
                // properties keep their defaults on the reverse row.
                linkedCaseClone.LinkedBy = linkedCase.LinkedBy;

                caseRepository.AddLinkedCase(linkedCaseClone);

                tscope.Complete();
            }
        }

        /// <summary>
        /// Adds a note to a job
        /// </summary>
        /// <param name="jobNote">Job note</param>
        public void AddNote(JobNote jobNote)
        {
            // Validates the note, normalizes its type id, checks the resource id, and then stores
            // the note with a flag telling whether the job was found.
            ArgumentValidator.ValidateForNotNull("jobNote", jobNote);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobNote.JobId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobNoteText", jobNote.JobNoteText);

            // A null, empty or "0" type id is replaced by a fixed default id.
            if (string.IsNullOrEmpty(jobNote.NoteTypeId) || jobNote.NoteTypeId.Equals("0", StringComparison.OrdinalIgnoreCase))
            {
                // Corrects only null or empty string note type ID
                jobNote.NoteTypeId = "9E298F8BC47F49B3BAD91B852862B4D6";
            }
            // Trimming can turn an all-whitespace id into an empty one, which is rejected just
            // below.
            jobNote.NoteTypeId = jobNote.NoteTypeId.TrimEnd(); // remove possible trailing spaces
            if (string.IsNullOrEmpty(jobNote.NoteTypeId))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.NullOrEmptyValue);
            }

            //Additional validation
            ResourceReader resourceReader = new ResourceReader();
            // The note's ResourceId must pass ValidateResourceId; an invalid one throws before
            // anything is written.
            ResourceIdentity processResourceIdentity = new ResourceIdentity() { Id = jobNote.ResourceId };
            if (!resourceReader.ValidateResourceId(processResourceIdentity))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidArgument);
            }

            JobReader jobReader = new JobReader();
            // The status is read before the transaction scope is opened.
            int jobStatus = jobReader.GetJobStatus(new JobIdentity { Id = jobNote.JobId });
            // if the job was not found, the status would be "-1"
            bool viewedJob = jobStatus != -1;
            using (TransactionScope tscope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobRepository().AddNote(jobNote, viewedJob);
                tscope.Complete();
            }
        }

        /// <summary>
        /// Updates the cost spend
        /// </summary>
        /// <param name="jobIdentity">Job id</param>
        /// <param name="value">Cost</param>
        public void UpdateSpend(JobIdentity jobIdentity, double value)
        {
            using (TransactionScope tscope = TransactionFactory.CreateTransaction())
            { 
                // The value and a true flag go to UpdateJobCost; whether the cost is added or
                // replaced is decided by the repository.
                RepositoryFactory.CreateJobRepository().UpdateJobCost(jobIdentity, value, true);
                tscope.Complete();
            }
        }
    }
}
