/*
 * Private helpers for the job service. They check and dispatch job actions, archive jobs in
 * batches, write terminate and restart audit entries, build restart node lookups, and create jobs
 * that are either synchronous or progressed at once. Most database writes go through
 * RetryHandler.ExecuteAction with the configured database retry count, so each write block may run
 * more than once. The creation helpers pass InternalValidateAndCreateJob's result to ProgressJob,
 * which evaluates the job and then either progresses it or re-reads its stored status. Several
 * helpers change the objects they are given, such as a filter, a resource name, a ref node id or
 * the input's Creator and ProcessData.
 */
using System;
using System.Linq.Expressions;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using System.Globalization;
using System.Xml.XPath;
using System.Web;
using System.ServiceModel;
using System.Security;
using System.Linq;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Audit;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Scripting;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.JobEvaluation;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Synchronous;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Processes;
using DalsaTix.Core.CaseProcesses;
using DalsaTix.Core.Variables;
using DalsaTix.Core.Rules;
using DalsaTix.Core.Activities;
using DalsaTix.Core.Users;
using DalsaTix.Core.Nodes;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Forms;
using System.Globalization;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// JobService implements the IJobService interface.
    /// </summary>
    public partial class JobService : DefaultServiceBehavior, IJobService
    {
        /// <summary>
        /// Records a terminate-job audit entry whose values are the job id, the resource name and
        /// the server id, in that order.
        /// </summary>
        private void AddAuditEntryForTerminatejob(JobIdentity jobIdentity, ResourceIdentity resourceIdentity, ServerIdentity serverIdentity)
        {
        AuditEntryType type = AuditEntryType.ProcessJob;
    
        ResourceReader resourceReader = new ResourceReader();
    
        // The looked-up name is written back into the caller's resource identity, so the caller
        // sees the changed Name after this call.
        resourceIdentity.Name = resourceReader.GetResourceName(resourceIdentity);
    
            object[] auditEntryList = new object[]{ jobIdentity.Id, resourceIdentity.Name, serverIdentity.Id };
    
            ResourceIdentity systemResource = new ResourceIdentity();
            // The entry is attributed to the caller's resource when it has an id. Otherwise it is
            // attributed to the fixed resource id used elsewhere in this class.
            if (resourceIdentity != null && !String.IsNullOrEmpty(resourceIdentity.Id))
            {
                systemResource.Id = resourceIdentity.Id;
            }
            else
            {
                systemResource.Id = "7DF43CCDF24611D2804B00104B71BD10";
            }
            // The name is read again here because the attributed resource may differ from the
            // caller's.
            systemResource.Name = resourceReader.GetResourceName(systemResource); //Get name for systemResource
            AuditEntry auditEntry = new AuditEntry(type, systemResource);
            AuditWriter auditWriter = new AuditWriter();
            auditWriter.AddAuditEntry(auditEntry, auditEntryList);
        }

        /// <summary>
        /// Marks the job's evaluation as failed and discards any exception from the write, so this
        /// call itself never throws.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed, we need to catch all exceptions here")]
        private void SetJobEvaluationFailedStatus(JobIdentity jobIdentity)
        {
            try
            {
                JobWriter jobWriter = new JobWriter();
                jobWriter.SetJobEvaluationFailedStatus(jobIdentity);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Core Method called for perform actions
        /// </summary>
        /// <param name="resourceIdentity"></param>
        /// <param name="jobIdentity"></param>
        /// <param name="actionType"></param>
        /// <param name="jobNote"></param>
        /// <param name="suspendReason"></param>
        /// <returns>PerformActionResults collection</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "OK")]
        private PerformActionResults InternalPerformAction(ResourceIdentity resourceIdentity, JobIdentity jobIdentity, AccessType actionType,
            JobNote jobNote = null, string suspendReason = null)
        {
            // Only Start, Resume, SuspendAccess, Abort and RestartAccess are accepted. Any other
            // access type fails before the session's server or resource is used.
            if (actionType != AccessType.Start && actionType != AccessType.Resume && actionType != AccessType.SuspendAccess
                && actionType != AccessType.Abort && actionType != AccessType.RestartAccess)
                throw ExceptionHandler.CreateUserException(ErrorCode.JSInvalidAccessType, null);

            ServerIdentity serverIdentity = new ServerIdentity { Id = GlobalSettings.ServerId };
            ResourceAccess resourceAccess = new ResourceAccess() { ResourceIdentity = resourceIdentity, AccessType = actionType };
            PerformActionResults returnLiveActivityCollection = new PerformActionResults();

            // The writer is rebuilt inside the retried block, so each attempt starts with a fresh
            // JobWriter. The results of the last successful attempt replace the empty collection
            // made above.
            RetryHandler.ExecuteAction(() =>
            {
                JobWriter writer = new JobWriter();
                returnLiveActivityCollection = writer.PerformAction(jobIdentity, resourceAccess, serverIdentity, DateTime.Now, jobNote, false, null, suspendReason, null);
            }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);


            // Only starting or aborting a job can make the listed sign-document and
            // compose/distribute activities live, so only those two actions hand them to workers.
            if (actionType == AccessType.Start || actionType == AccessType.Abort)
                ActivateSigndocAndKCMActivities(returnLiveActivityCollection);

        return returnLiveActivityCollection;
    }

        /// <summary>
        /// Walks the live activities returned by an action and queues a worker task for each one
        /// that is a manual sign-documents, compose or distribute activity. Every task is raised
        /// under the fixed resource id rather than the caller.
        /// </summary>
        private void ActivateSigndocAndKCMActivities(PerformActionResults performActionResults)
        {
            foreach (var liveActivity in performActionResults.LiveActivities)
            {
                var systemResource = new ResourceIdentity()
                {
                    Id = "7DF43CCDF24611D2804B00104B71BD10"
                };

                var activityProcessor = new ActivityProcessor();
                if (liveActivity.ActivityType == LiveActivityType.ManualGarrotixSignDocumentsActivity || liveActivity.ActivityType == LiveActivityType.ManualCCMComposeActivity ||
                    liveActivity.ActivityType == LiveActivityType.ManualCCMDistributeActivity)
                    activityProcessor.AddProcessActivityWorkerTask(systemResource, liveActivity, null);
            }
        }

        /// <summary>
        /// A non-blank suspend reason overrides the caller's status settings. The filter is
        /// switched to suspended-by-user jobs read from the live database. A null, empty or
        /// whitespace reason leaves the filter as it was.
        /// </summary>
        private void CheckSuspendReason(JobFilter jobFilter)
        {
            if (!String.IsNullOrWhiteSpace(jobFilter.SuspendReason))
            {
                jobFilter.JobStatus = JobStatus.Suspended;
                jobFilter.JobStatusFilter = JobCriteriaStatus.SuspendedByUser;
                jobFilter.UseJobStatus = true;
                jobFilter.UseLiveDB = true;
                jobFilter.DatabaseConnectionType = DatabaseConnectionType.Live;
            }
        }

        /// <summary>
        /// Wrapper method for internal archive jobs to contain the tenant info context
        /// </summary>
        /// <param name="resource">resource identity</param>
        /// <param name="jobs">jobs to be archived</param>
        /// <param name="tenantCode">Tenant code</param>
        private void InternalArchiveJobsWrapper(ResourceIdentity resource, JobCollection jobs, string tenantCode, string environmentName)
        {
            try
            {
                // The tenant code and environment name are set before archiving so the archive
                // code runs in that tenant's context.
                TenantWorkerSettings.TenantCode = tenantCode;
                TenantWorkerSettings.EnvironmentName = environmentName;
                InternalArchiveJobs(resource, jobs);
            }
            finally
            {
                // Clearing in finally means a failed archive does not leave the tenant context set
                // for later work.
                TenantWorkerSettings.TenantCode = null;
                TenantWorkerSettings.EnvironmentName = null;
            }
        }

        /// <summary>
        /// Archives the given jobs in batches of 100, each retried on its own. For example, 250
        /// jobs give batches of 100, 100 and 50. The caller's collection is consumed: it is empty
        /// after success, and after a failure it still holds the batch that failed and those after
        /// it.
        /// </summary>
        private void InternalArchiveJobs(ResourceIdentity resource, JobCollection jobs)
        {
            try
            {
                JobWriter jobWriter = new JobWriter();

                while (jobs.Count > 0)
                {
                    JobCollection jobsToArchive = new JobCollection();
                    // Take(100) copes with a short final batch. With 50 jobs left, the batch holds
                    // all 50.
                    jobsToArchive.AddRange(jobs.Select(job => job).Take(100).ToList());
                    RetryHandler.ExecuteAction(() =>
                    {
                        jobWriter.ArchiveJobs(resource, jobsToArchive);
                    }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);
                    jobsToArchive.Clear();
                    // The remainder is copied out before Clear, because the source collection is
                    // emptied on the next line.
                    List<Job> reduceJobs = jobs.Select(job => job).Skip(100).ToList();
                    jobs.Clear();
                    jobs.AddRange(reduceJobs);
                }

            }
            catch (Exception exp)
            {
                // Any failure, including one after earlier batches were archived, is converted to
                // a fault. The earlier batches stay archived.
                throw ExceptionHandler.ProcessExceptionAsFault(exp);
            }
        }

        /// <summary>
        /// This method will return the value of function returnQueryTotal also will update the JF value
        /// </summary>
        /// <param name="returnQueryTotal">Need to return the jobCount</param>
        /// <param name="jobFilter">Job filter</param>
        /// <param name="getJobsCount">If Filter value isGetJobsCount</param>
        /// <returns>bool reterive the Count</returns>
        private bool GetJobCount(bool returnQueryTotal, JobFilter jobFilter, bool getJobsCount)
        {
            bool getJobCount = false;
            // The flag is written into the filter only so it can be read back. The method returns
            // returnQueryTotal unchanged.
            jobFilter.GetQueryJobsCount = returnQueryTotal;
            if (jobFilter.GetQueryJobsCount)
            {
                getJobCount = true;
            }

            // On exit the filter's count flag is true only when both returnQueryTotal and
            // getJobsCount are true. For example, true and false give a returned true but a filter
            // flag of false.
            jobFilter.GetQueryJobsCount = false;

            if (getJobsCount)
            {
                if (getJobCount)
                {
                    jobFilter.GetQueryJobsCount = true;
                }

            }

            return getJobCount;
        }

        /// <summary>
        /// Writes a JobRestarted audit entry under the fixed resource id. The requesting resource's
        /// name is stored on the entry and also in the values.
        /// </summary>
        private void WriteRestartAuditEntry(RestartType restartType, ResourceIdentity resource, string jobId, ProcessIdentity processIdentity, short nodeId, short embeddedProcessCount)
        {
            ResourceReader resourceReader = new ResourceReader();
            string resourceName = resourceReader.GetResourceName(resource);

            string nodeName = string.Empty;
            // A node id of -1 stands for the start node, which is not looked up in the process.
            // Any other id is resolved to its name in the given process version.
            if (nodeId != -1)
            {
                nodeName = new ProcessReader().GetNodeName(processIdentity, NodeType.None, nodeId);
            }
            else
            {
                nodeName = "Start Node";
            }

            string restartAt = string.Empty;
            // Only RestartAt and RestartAfter set a label. Any other restart type leaves it empty
            // in the audit values.
            switch (restartType)
            {
                case RestartType.RestartAt:
                    {
                        restartAt = "At";
                    }
                    break;
                case RestartType.RestartAfter:
                    {
                        restartAt = "After";
                    }
                    break;
            }
            // The position of each value in this array is what the audit entry uses, so the order
            // must not change.
            object[] auditEntryList = { jobId, restartAt, processIdentity.Id, processIdentity.Version, embeddedProcessCount, nodeId, nodeName, resourceName };
            ResourceIdentity systemResource = new ResourceIdentity();
            systemResource.Id = "7DF43CCDF24611D2804B00104B71BD10";
            RetryHandler.ExecuteAction(() =>
            {
                AuditWriter auditWriter = new AuditWriter();
                AuditEntry auditEntry = new AuditEntry(AuditEntryType.JobRestarted, systemResource);
                auditEntry.ResourceName = resourceName;
                auditWriter.AddAuditEntry(auditEntry, auditEntryList);
            }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);
        }

        /// <summary>
        /// Raises an exception if a case with the given case reference already exists
        /// </summary>
        /// <param name="caseJobIdentity">CaseIdentity</param>
        private void CheckAndRaiseExceptionIfCaseReferenceExists(CaseIdentity caseJobIdentity)
        {
            var caseReader = new CaseReader();
            var dbFilter = new DBFilter();
            // The existence check reads from the backup connection rather than the live one.
            dbFilter.DatabaseConnectionType = DatabaseConnectionType.Backup;
            // An empty or null case reference skips the check, so no duplicate error can arise.
            if (!String.IsNullOrEmpty(caseJobIdentity.CaseReference))
            {
                JobIdentity caseJobId = null;
                try
                {
                    // The "reference not found" and "case does not exist" errors mean the
                    // reference is free and are swallowed. Any other UserException is rethrown.
                    caseJobId = caseReader.GetCaseJobId(caseJobIdentity, dbFilter, false);
                }
                catch (UserException ex)
                {
                    // Case not found with case reference number
                    if (ex.ErrorCode != ErrorCode.JSInvalidCaseReference && ex.ErrorCode != ErrorCode.PmCaseNotExists)
                        throw;
                }
                // A job id means a case with this reference already exists, so creation is
                // refused.
                if (caseJobId != null)
                    throw ExceptionHandler.CreateUserException(ErrorCode.CreateCaseRefExists, null);
                    
            }
        }

        /// <summary>
        /// Turns a restart node given as XML into a lookup list, and rewrites the ref node id to
        /// the plain id of that node.
        /// </summary>
        private ProcessActivityIdentityCollection GenerateNodeIDAndEPListForRestartJob(ref string nodeId)
        {
            ProcessActivityIdentityCollection restartNodeLookups = new ProcessActivityIdentityCollection();
            try
            {
                short shortNodeId;
                // A node id that parses as a short is already plain. The list comes back empty and
                // nodeId is unchanged, so "12" stays "12".
                if (!short.TryParse(nodeId, out shortNodeId))
                {
                    StringCollection ePIdList = null;
                    RestartAtNode restartAtNode = new RestartAtNode();
                    // A value that is not a short is treated as XML describing the restart node
                    // and its owning process.
                    restartAtNode = restartAtNode.GetRestartAtNodeFromXml(nodeId, ref ePIdList, false);
                    ProcessReader processReader = new ProcessReader();
                    ProcessActivityIdentity nodeLookup = new ProcessActivityIdentity();
                    ProcessIdentity processIdentity = new ProcessIdentity();
                    nodeLookup.ProcessId = restartAtNode.ProcessIdentity.Id;
                    processIdentity.Id = nodeLookup.ProcessId;
                    // The lookup uses the process's latest version, not the version the XML may
                    // describe.
                    ProcessVersion ver = processReader.GetProcessLatestVersion(processIdentity);
                    nodeLookup.Version = ver.LatestVersion;
                    nodeLookup.NodeId = restartAtNode.ParentNode.Id;
                    nodeLookup.ActivityName = restartAtNode.Name;
                    restartNodeLookups.Add(nodeLookup);
                    // The ref argument now holds the restart node's id in invariant-culture form.
                    // This is what the caller continues with.
                    nodeId = Convert.ToString(restartAtNode.Id, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
            // Any failure while parsing or looking up is converted to a fault before it reaches
            // the caller.
            return restartNodeLookups;
        }

        /// <summary>
        /// Attempts to create a new job and return a result immediately in a synchronous manner. 
        /// </summary>
        /// <param name="sessionId">session identifier</param>
        /// <param name="createJobSyncInput">Contains all input requirements for this method</param>
        /// <param name="dataFormat">Format of passed-in data</param>
        /// <returns>SyncJob</returns>
        private SyncJob InternalCreateNewJobST(string sessionId, CreateJobSyncInput createJobSyncInput, DataFormat dataFormat)
        {
            //handling create job end point by System will force to validate session
            if ((createJobSyncInput.Creator == null) ||
                (createJobSyncInput.Creator != null && String.IsNullOrEmpty(createJobSyncInput.Creator.Id)))
            {
                // A missing creator or one with an empty id is replaced by the resource from
                // validating the session with Execute permission on jobs. That resource then owns
                // the job.
                createJobSyncInput.Creator = SessionValidator.Validate2(new SessionSummary(sessionId, true),
                    AclType.Job, PermissionType.Execute);
            }

            if (sessionId.Equals(GlobalSettings.TaldeRoCustomerSessionId, StringComparison.OrdinalIgnoreCase))
            {
                sessionId = GlobalSettings.SystemSessionId;
            }

            ProcessReader processReader = new ProcessReader();

            var logonUserId = "";
            createJobSyncInput.ProcessData = processReader.GetMapSttxSettingsAndDuration(createJobSyncInput.ProcessIdentity, logonUserId);

            // A non-empty SimulationId marks a simulated run. It skips input-variable validation
            // and uses the caller's expected duration.
            var performSimulation = !string.IsNullOrEmpty(createJobSyncInput.SimulationId);

            // Validate process initialization data
            if ((!performSimulation) && (createJobSyncInput.ProcessInitialization != null) &&
                (createJobSyncInput.ProcessInitialization.InputVariables != null) &&
                (createJobSyncInput.ProcessInitialization.InputVariables.Count > 0))
            {
                JobVariableProcessor jobVariableProcessor = new JobVariableProcessor();
                jobVariableProcessor.ValidateInitializationParameters(createJobSyncInput.ProcessIdentity.Id, createJobSyncInput.ProcessIdentity,
                    null, createJobSyncInput.ProcessInitialization.InputVariables, dataFormat);
            }

            // The requested id and version are copied into both the process data and its summary,
            // so the writer sees the caller's version in both places.
            createJobSyncInput.ProcessData.Identity.Id = createJobSyncInput.ProcessIdentity.Id;
            createJobSyncInput.ProcessData.Identity.Version = createJobSyncInput.ProcessIdentity.Version;

            createJobSyncInput.ProcessData.ProcessSummary.Identity.Id = createJobSyncInput.ProcessIdentity.Id;
            createJobSyncInput.ProcessData.ProcessSummary.Identity.Version = createJobSyncInput.ProcessIdentity.Version;

            // Among types that are neither Sinhtml nor synchronous, a straight-through map is
            // accepted only when straight-through execution mode is requested.
            if (createJobSyncInput.ProcessData.ProcessSummary.ProcessType != ProcessType.Sinhtml &&
                !Enums.IsProcessTypeSynchronous(createJobSyncInput.ProcessData.ProcessSummary.ProcessType))
            {
                //Conditional Check for Added STTXSync Mode
                if ((createJobSyncInput.ProcessData.ProcessSummary.ProcessType == ProcessType.StraightThroughMap) && (!createJobSyncInput.ExecuteStraightThroughMode))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.JSSynchronousSTTX, null);
                }
            }

            if ((createJobSyncInput.ProcessIdentity.Version != -1) && (GetInstallationType() == 1))
            {
                switch (createJobSyncInput.ProcessData.Status)
                {
                    case ProcessStatusType.Disabled:
                        throw ExceptionHandler.CreateUserException(ErrorCode.JSCannotExecDisableShapeOff, null);
                    case ProcessStatusType.Invalid:
                        throw ExceptionHandler.CreateUserException(ErrorCode.JSCannotExecInvalidShapeOn, null);
                }
            }

            // Only synchronous processes can be executed here
            if (!createJobSyncInput.ProcessData.Synchronous)
                throw ExceptionHandler.CreateUserException(ErrorCode.JSProcessNotSynchronous, null);

            // Set only after all checks have passed, so a rejected request leaves the duration
            // untouched.
            if (performSimulation)
                createJobSyncInput.ProcessData.ExpectedDuration = createJobSyncInput.ExpectedDuration;

            SyncJob syncJob = null;

            // The job is created and run inside the retried block, and the last successful
            // attempt's SyncJob is returned.
            RetryHandler.ExecuteAction(() =>
            {
                JobWriter jobWriter = new JobWriter();
                syncJob = jobWriter.CreateJobSynchronous(createJobSyncInput, dataFormat);
            }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);

            return syncJob;
        }

        private short GetInstallationType()
        {
            return 0;
        }

        /// <summary>
        /// Create a new job of simulated with given activities.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="createJobAndProgressInput">Createjob and progress input info</param>
        /// <param name="dataFormat">Data Format</param>
        /// <returns>Job Progress Output</returns>
        private JobProgressOutput InternalCreateJobAndProgress(string sessionId,
           CreateJobAndProgressInput createJobAndProgressInput, DataFormat dataFormat)
        {
            JobProgressOutput jobProgressOutput = new JobProgressOutput();
            // The session must allow Execute on jobs, and the resolved resource becomes the job's
            // creator.
            ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Job, PermissionType.Execute);

            // A default case identity is supplied so that reading CaseId below works when the
            // caller gave none.
            if (createJobAndProgressInput.CaseIdentity == null)
                createJobAndProgressInput.CaseIdentity = new CaseIdentity();

            CreateJobInput createJobInput = new CreateJobInput(createJobAndProgressInput.ProcessIdentity,
                createJobAndProgressInput.ProcessInitialization, DataFormat.Normal, resourceIdentity);
            createJobInput.CaseId = createJobAndProgressInput.CaseIdentity.CaseId;

            //ST Optimization Changes - Forced to off
            bool forwardAsync = false;

            // InternalValidateAndCreateJob sets forwardAsync through its out argument. The false
            // starting value is only there for the out call.
            Job job = InternalValidateAndCreateJob(createJobInput, true, createJobAndProgressInput.CreateJobIncase, false, out forwardAsync, dataFormat, false);

            // A job is progressed inline unless it was forwarded for asynchronous processing. Any
            // debug option forces inline progression even then. A forwarded job without a debug
            // option is reported as not processed.
            if (!forwardAsync || createJobAndProgressInput.DebugOption != DebugOption.None)
                jobProgressOutput = ProgressJob(job, resourceIdentity, dataFormat);
            else
                throw ExceptionHandler.CreateUserException(ErrorCode.JSCaseNotProcessed, null);

            return jobProgressOutput;
        }

        /// <summary>
        /// Progress Job based on Id 
        /// </summary>
        /// <param name="createdJob">Job Data</param>
        /// <param name="resourceIdentity">Resource</param>
        /// <param name="dataFormat">Data Format</param>
        /// <returns>JobProgressOutput data</returns>
        private JobProgressOutput ProgressJob(Job createdJob, ResourceIdentity resourceIdentity, DataFormat dataFormat)
        {
            // Passed by ref, so the evaluator can decide whether this method should commit the
            // progression or leave it.
            bool performTransaction = true;
            JobProgresser jobProgresser = new JobProgresser();
            JobEvaluationResults jobEvaluationResults = new JobEvaluationResults();

            try
            {
                JobEvaluationInput jobEvaluationInput = new JobEvaluationInput(createdJob, createdJob.ProcessIdentity,
                    null, resourceIdentity, true, true, Convert.ToInt16(0), null);

                // The evaluation input marks the job as new and starts at embedded process count
                // 0.
                jobEvaluationResults = jobProgresser.EvaluateAndProgress(jobEvaluationInput, null, ref performTransaction, dataFormat);

                // No results means nothing to progress, so the stored status is returned instead.
                if (jobEvaluationResults == null)
                    performTransaction = false;
            }
            catch (UserException applicationException)
            {
                // Evaluation errors of type UserException are recorded against the job under retry
                // and not rethrown. Other exception types propagate to the caller.
                RetryHandler.ExecuteAction(() =>
                {
                    JobProcessor.HandleEvaluateErrors(createdJob.JobIdentity, createdJob.ProcessIdentity, applicationException, false);
                }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }

            JobProgressOutput output;
            // When the progression is to be committed, the output is filled from the evaluation
            // results before the job is progressed.
            if (performTransaction)
            {
                output = new JobProgressOutput();

                // If the job is success do not call below method, as it will override pending act property and send manual activities
                if (jobEvaluationResults.JobStatus != JobStatus.Success)
                {
                    ActivityTypeFilters activityFilter = ActivityTypeFilters.ShowManualPendingActivities | ActivityTypeFilters.ShowDelayPendingActivities;
                    output.ManualPendingActivities = this.GetManualPendingActivities(createdJob.JobIdentity, activityFilter);
                }

                output.JobIdentity = createdJob.JobIdentity;
                output.JobStatus = jobEvaluationResults.JobStatus;

                // The output is built before ProgressJob runs, so the pending activities reflect
                // the state seen after evaluation.
                jobProgresser.ProgressJob(createdJob, jobEvaluationResults);
                return output;
            }

            // When the progression is not committed, the status is read from the database for the
            // job id.
            JobProgressOutput jobProgressOutput = new JobProgressOutput();
            JobReader jobReader = new JobReader();
            JobIdentity jobIdentity = new JobIdentity();
            jobIdentity.Id = createdJob.Id;
            jobProgressOutput.JobStatus = (JobStatus)jobReader.GetJobStatus(jobIdentity);
            jobProgressOutput.JobIdentity.Id = jobIdentity.Id;
            return jobProgressOutput;
        }

        /// <summary>
        /// Internal method to get manual pending activities to be progressed.
        /// </summary>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="activityFilter">Activity filter</param>
        /// <returns>Job activities</returns>
        private JobActivitySummaryCollection GetManualPendingActivities(JobIdentity jobIdentity, ActivityTypeFilters activityFilter)
        {
            // Keeps only the pending activities that an end user can act on manually. Others from
            // the reader are dropped. No matches give an empty collection.
            JobActivitySummaryCollection jobActivitySummaryCollection = new JobActivitySummaryCollection();
            ActivityReader activityReader = new ActivityReader();
            JobActivitySummaryCollection jobActivitySummaries =
                activityReader.GetPendingActivitiesForJob(jobIdentity, activityFilter);

            foreach (JobActivitySummary jobActivitySummary in jobActivitySummaries)
            {
                // The filter passed in selects which pending activities the reader returns, and
                // this check narrows them further to manual end-user types.
                if (Enums.IsManualActivityForEndUser(jobActivitySummary.LiveActivityType))
                {
                    jobActivitySummaryCollection.Add(jobActivitySummary);
                }
            }

            return jobActivitySummaryCollection;
        }

        /// <summary>
        /// Create a new case and progress the job .
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="createJobAndProgressInput">Createjob and progress input info</param>
        /// <param name="dataFormat">Data Format</param>
        /// <returns>Job Progress Output</returns>
        private JobProgressOutput InternalCreateCaseAndProgress(string sessionId,
          CreateJobAndProgressInput createJobAndProgressInput, DataFormat dataFormat)
        {
            JobProgressOutput jobProgressOutput = new JobProgressOutput();

            ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Job, PermissionType.Execute);

            //ST Optimization Changes - Forced to off
            bool forwardAsync = false;

            CreateJobInput createJobInput = new CreateJobInput(createJobAndProgressInput.ProcessIdentity,
                createJobAndProgressInput.ProcessInitialization, DataFormat.Normal, resourceIdentity);
            // Unlike InternalCreateJobAndProgress, the case is identified here by its reference
            // rather than its id, and the job type is a new job.
            createJobInput.CaseReference = createJobAndProgressInput.CaseIdentity.CaseReference;
            createJobInput.CreateJobType = CreateJobType.CreateNewJob;

            // The third argument is false, so the job is not created inside an existing case.
            Job job = InternalValidateAndCreateJob(createJobInput, true, false, false, out forwardAsync, dataFormat, false);

            // These values are replaced by ProgressJob's output when the job is progressed inline.
            jobProgressOutput.JobIdentity = job.JobIdentity;
            jobProgressOutput.JobStatus = job.Status;
            // A job forwarded for asynchronous processing is reported as not processed. There is
            // no debug override here.
            if (!forwardAsync)
                jobProgressOutput = ProgressJob(job, resourceIdentity, dataFormat);
            else
                throw ExceptionHandler.CreateUserException(ErrorCode.JSCaseNotProcessed, null);

            return jobProgressOutput;
        }

    }
}
