/*
 * Adds synchronous job creation with documents, bulk archiving, suspending, terminating and
 * reactivating jobs, complex-variable and data-list variable operations, capture-variable setup,
 * de-archiving, and query-based job summaries to the job service. Public entry points validate
 * arguments and usually the session. They then pass the work to shared helpers such as
 * InternalCreateJobSyncWithDocument, InternalPerformAction and InternalValidateAndCreateJob, to
 * ComplexVariableProcessor or DataObjectProcessor, or to JobWriter calls wrapped in RetryHandler.
 * ArchiveJobs runs its checks on the calling thread and then starts the archive on a background
 * task, so the caller returns before archiving ends. SuspendJobs handles each job by calling
 * SuspendJob.
 */
#region Using Directives
using System;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Users;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Server;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Variables;
using System.Linq;
using DalsaTix.Core.CaseProcesses;
using DalsaTix.Core.Model.CaseProcesses;
using System.Threading.Tasks;
using DalsaTix.Core.Model.Synchronous;
using DalsaTix.Core.Authentication;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Users;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Audit;
using DalsaTix.Common;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Localization;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Queries;

using DalsaTix.Core.Model;
#endregion
namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    using BusinessRuleJobDetails = DalsaTix.Core.Model.Interfaces.Repository.BusinessRuleJobDetails;
    public partial class JobService : DefaultServiceBehavior, IJobService
    {
        #region IJobService Members


        /// <summary>
        /// Builds one CreateJobSyncInput that is not a warm-up job. It copies the documents, input
        /// variables, storage flag, document-return flag and cloud OCR mode from the initialization
        /// and marks the input as having multiple documents. The using block disposes the input
        /// only after InternalCreateJobSyncWithDocument has produced the result.
        /// </summary>
        public SyncJobWithDocuments CreateJobSyncWithDocuments(string sessionId, ProcessIdentity processIdentity, ProcessWithDocumentsInitialization jobWithDocsInitialization, VariableIdentityCollection variablesToReturn, DataFormat dataFormat)
        {
            //Validate Input parameters
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // Both null checks run outside the try block, so they surface as validator exceptions
            // rather than faults.
            ArgumentValidator.ValidateForNotNull("jobWithDocInitialization", jobWithDocsInitialization);

            try
            {
                bool isWarmUpJob = false;
                // The empty string and the trailing false and null arguments are passed to the
                // CreateJobSyncInput constructor as they stand.
                using (var createjobInput = new CreateJobSyncInput(processIdentity, String.Empty, jobWithDocsInitialization, variablesToReturn, isWarmUpJob, null,false, null))
                {
                    createjobInput.Documents = jobWithDocsInitialization.Documents;
                    createjobInput.MultipleDocuments = true;
                    createjobInput.InputVariables = jobWithDocsInitialization.InputVariables;
                    createjobInput.StoreFolderAndDocuments = jobWithDocsInitialization.StoreFolderAndDocuments;
                    createjobInput.ReturnOnlySpecifiedDocuments = jobWithDocsInitialization.ReturnOnlySpecifiedDocuments;
                    createjobInput.CloudOCRMode = jobWithDocsInitialization.CloudOCRMode;
                    return InternalCreateJobSyncWithDocument(sessionId, createjobInput, dataFormat);
                }

            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Single-document variant. The optional document is wrapped in a collection, which stays
        /// empty when no document is given. MultipleDocuments is false and
        /// ReturnOnlySpecifiedDocuments is forced to true. The multi-document result is converted
        /// to SyncJobWithDocument before it is returned.
        /// </summary>
        public SyncJobWithDocument CreateJobSyncWithDocument(string sessionId, ProcessIdentity processIdentity, ProcessWithDocumentInitialization jobWithDocInitialization, VariableIdentityCollection variablesToReturn, DataFormat dataFormat)
        {
            //Validate Input parameters
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("jobWithDocInitialization", jobWithDocInitialization);

            SyncJobWithDocument syncJobWithDocument;
            try
            {
                bool isWarmUpJob = false;
				// An empty collection is still assigned when Document is null, so the creation
				// path always receives a non-null document list.
				RuntimeDocumentCollection documents = new RuntimeDocumentCollection();
                if(jobWithDocInitialization.Document != null){
					documents.Add(jobWithDocInitialization.Document);
				}
				using (var createjobInput = new CreateJobSyncInput(processIdentity, String.Empty, jobWithDocInitialization, variablesToReturn, isWarmUpJob, null,false, null))
                {
                    createjobInput.Documents = documents;
                    createjobInput.MultipleDocuments = false;
                    createjobInput.InputVariables = jobWithDocInitialization.InputVariables;
                    createjobInput.StoreFolderAndDocuments = jobWithDocInitialization.StoreFolderAndDocuments;
                    createjobInput.ReturnOnlySpecifiedDocuments = true;
                    // Overrides the false given to the constructor with the initialization's own
                    // warm-up flag.
                    createjobInput.IsWarmUpJob = jobWithDocInitialization.IsWarmUpJob;
                    createjobInput.CloudOCRMode = jobWithDocInitialization.CloudOCRMode;
                    syncJobWithDocument = InternalCreateJobSyncWithDocument(sessionId, createjobInput, dataFormat).ConvertToSyncJobWithDocument();
                }

            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return syncJobWithDocument;

        }

        /// <summary>
        /// Requires JobDef/Edit rights. Refuses with a user exception when finished-job archiving
        /// is enabled in the server settings, when an archive worker task already exists, or when
        /// no jobs qualify. Tenant code and environment name are read on the request thread and
        /// handed to the background task together with the job list.
        /// </summary>
        public void ArchiveJobs(string sessionId)
        {
            ResourceIdentity resourceIdentity;
            JobCollection jobs;
            string tenantCode;
            string envName;
            try
            {
                resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.JobDef, PermissionType.Edit);
                if (GlobalSettings.ServerSettings.ArchiveFinishedJobs)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ErrorArchiveFinishedJobsEnabled, null);
                }

                ServerReader serverReader = new ServerReader();
                // This check stops a second manual archive when the server reports an archive
                // worker task already exists.
                if (serverReader.ArchiveWorkerTaskAlreadyExists())
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ErrorArchiveTaskAlreadyExists, null);
                }

                JobReader jobReader = new JobReader();
                jobs = jobReader.GetJobsToArchive();
                if (jobs.Count == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ErrorArchiveNoJobsToArchive, null);
                }
                tenantCode = ApplicationSettings.TenantCode;
                envName = ApplicationSettings.EnvironmentName;
                // Started without awaiting, so exceptions thrown inside InternalArchiveJobsWrapper
                // do not reach the catch below and the caller gets no result from the archive.
                Task.Run(() =>
                {
                    InternalArchiveJobsWrapper(resourceIdentity, jobs, tenantCode, envName);
                });

            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Session validation here asks for no ACL or permission. Whether the caller may suspend
        /// the job is left to InternalPerformAction with SuspendAccess, which also receives the
        /// note and reason.
        /// </summary>
        public void SuspendJob(string sessionId, SuspendJobInfo suspendJobInfo)
        {
            ArgumentValidator.ValidateForNotNull("suspendJobInfo", suspendJobInfo);
            try
            {

                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                InternalPerformAction(resourceIdentity, suspendJobInfo.JobIdentity, AccessType.SuspendAccess, suspendJobInfo.JobNote, suspendJobInfo.SuspendReason);

            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Suspends jobs one at a time through SuspendJob, which validates the session again for
        /// each job. An exception on any job ends the loop, and jobs suspended earlier stay
        /// suspended.
        /// </summary>
        public void SuspendJobs(string sessionId, SuspendJobsInfo suspendJobsInfo)
        {
            ArgumentValidator.ValidateForNotNull("suspendJobsInfo", suspendJobsInfo);
            ArgumentValidator.ValidateForNotNull("jobIdentityCollection", suspendJobsInfo.JobIdentityCollection);
            try
            {
                foreach (JobIdentity jobIdentity in suspendJobsInfo.JobIdentityCollection)
                {

                    SuspendJobInfo singleJobInfo = new SuspendJobInfo()
                    {
                        JobIdentity = jobIdentity,
                        JobNote = suspendJobsInfo.JobNote,
                        SuspendReason = suspendJobsInfo.SuspendReason
                    };

                    // All iterations share the one JobNote object. Its JobId is overwritten with
                    // the current job before each call, so after the loop it holds the last job's
                    // id.
                    if (singleJobInfo.JobNote != null)
                        singleJobInfo.JobNote.JobId = jobIdentity.Id;
                    this.SuspendJob(sessionId, singleJobInfo);
                }
            }

            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Only the non-identity arguments are checked for null here; sessionId is null-checked but
        /// not validated against a session. The main job is terminated first. Only when it was not
        /// already terminated are an audit entry written and its tenant activity history deleted.
        /// For a case (jobType 1), each associated job is then terminated as an AssociatedJob and
        /// audited the same way. Last, the previous status is recorded and post entries are
        /// deleted.
        /// </summary>
        public void TerminateJob(string sessionId,
            WorkerTask workerTask,
            JobIdentity jobIdentity,
            ResourceIdentity resourceIdentity,
            ServerIdentity serverIdentity,
            short jobType,
            short caseClosureOption,
            JobStatus previousJobStatus)
        {

            // Validate Input parameters
            ArgumentValidator.ValidateForNotNull("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            try
            {
                JobWriter jobWriter = new JobWriter();
                JobReader jobReader = new JobReader();
                TerminateJobOutput terminateJobOutput = new TerminateJobOutput();
                // The lambda assigns the writer's output to the outer variable, so the result of
                // the attempt that succeeded is visible after RetryHandler returns.
                RetryHandler.ExecuteAction(() => terminateJobOutput = jobWriter.TerminateJob(jobIdentity.Id, resourceIdentity.Id, jobType, caseClosureOption, previousJobStatus, true), default(RetryType), ApplicationSettings.DatabaseRetryCount);
                if (!terminateJobOutput.IsCurrentJobAlreadyTerminated)
                {
                    AddAuditEntryForTerminatejob(jobIdentity, resourceIdentity, serverIdentity);
                    new JobProcessor().DeleteTenantActivityHistory(jobIdentity, null);
                }

                // A jobType of 1 is treated as a case here and in isCase below, which decides
                // whether associated jobs are terminated.
                if (jobType == 1)
                {
                    CaseIdentity caseIdentity = new CaseIdentity();
                    caseIdentity.CaseId = jobIdentity.Id;
                    foreach (JobIdentity associatedJob in jobReader.GetAssociatedJobsOfCase(caseIdentity, false).GetJobIdentityCollection())
                    {
                        TerminateJobOutput fragmentTerminateJobOutput = new TerminateJobOutput();
                        RetryHandler.ExecuteAction(() => fragmentTerminateJobOutput = jobWriter.TerminateJob(associatedJob.Id, resourceIdentity.Id, (short)JobType.AssociatedJob, caseClosureOption, previousJobStatus, true), default(RetryType), ApplicationSettings.DatabaseRetryCount);
                        if (!fragmentTerminateJobOutput.IsCurrentJobAlreadyTerminated)
                        {
                            AddAuditEntryForTerminatejob(associatedJob, resourceIdentity, serverIdentity);
                        }
                    }
                }

                // Runs for every termination, including a job that was already terminated.
                RetryHandler.ExecuteAction(() => jobWriter.SetLastStatus(jobIdentity, previousJobStatus), default(RetryType), ApplicationSettings.DatabaseRetryCount);

                bool isCase = jobType == 1;
                RetryHandler.ExecuteAction(() => jobWriter.DeletePostEntries(jobIdentity, isCase), default(RetryType), ApplicationSettings.DatabaseRetryCount);

            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Does not activate jobs directly. It queues a non-system ActivateSuspendedJobsTask worker
        /// task whose DataXML holds the serialized suspend reason, so activation happens when that
        /// task is processed, not within this call.
        /// </summary>
        public void ActivateJobsWithSuspendReason(string sessionId, string suspendReason)
        {
            // Null or empty reasons are rejected outside the try block, before any session check.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Suspend Reason", suspendReason);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                WorkerTask workerTask = new WorkerTask
                {
                    SystemLevel = false,
                    TaskType = WorkerTaskType.ActivateSuspendedJobsTask

                };
                ActivateSuspendedJobsTaskData jobTaskData = new ActivateSuspendedJobsTaskData()
                {
                    SuspendReason = suspendReason
                };
                workerTask.DataXML = jobTaskData.Serialize();
                ServerWriter serverWriter = new ServerWriter();
                serverWriter.AddWorkerTask(workerTask);

            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Passes the resolved caller identity and data format to ComplexVariableProcessor and
        /// returns its result as an untyped object.
        /// </summary>
        public object UpdateJobComplexVariable(string sessionId, UpdateComplexVariableAction updateComplexVariableAction, DataFormat dataFormat)
        {
            ArgumentValidator.ValidateForNotNull("Update complex variable action", updateComplexVariableAction);
            object output = null;
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                output = new ComplexVariableProcessor().UpdateJobComplexVariable(resourceIdentity, updateComplexVariableAction, dataFormat);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return output;
        }

        public ComplexVariableActionOutput GetJobComplexVariableRows(string sessionId, UpdateComplexVariableAction updateComplexVariableAction)
        {
            ArgumentValidator.ValidateForNotNull("Update complex variable action", updateComplexVariableAction);
            ComplexVariableActionOutput output = null;
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                output = new ComplexVariableProcessor().GetJobComplexVariableRows(resourceIdentity, updateComplexVariableAction);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return output;
        }

        /// <summary>
        /// Both identities and their ids must be non-empty before the session is checked. The empty
        /// collection assigned at the start is replaced by the processor's result.
        /// </summary>
        public ComplexVariableValueRowCollection GetJobComplexVariableForTable(string sessionId, JobIdentity jobIdentity, VariableIdentity variableIdentity)
        {
            // Validate Input Parameter
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
            ArgumentValidator.ValidateForNotNull("VariableIdentity", variableIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", variableIdentity.Id);

            ComplexVariableValueRowCollection result = new ComplexVariableValueRowCollection();
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                result = new ComplexVariableProcessor().GetJobComplexVariableForTable(resourceIdentity, jobIdentity, variableIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return result;
        }

        /// <summary>
        /// The row collection must be non-null as well. The rows replace the variable's table
        /// through ComplexVariableProcessor using the given data format.
        /// </summary>
        public void UpdateJobComplexVariableFromTable(string sessionId, JobIdentity jobIdentity, VariableIdentity variableIdentity, ComplexVariableValueRowCollection complexVariableRows, DataFormat dataFormat)
        {
            // Validate Input Parameter
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
            ArgumentValidator.ValidateForNotNull("VariableIdentity", variableIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", variableIdentity.Id);
            ArgumentValidator.ValidateForNotNull("complexVariableRows", complexVariableRows);

            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                new ComplexVariableProcessor().UpdateJobComplexVariableFromTable(resourceIdentity, jobIdentity, variableIdentity, complexVariableRows, dataFormat);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Takes no session id and has no try block, so exceptions from
        /// InternalValidateAndCreateJob propagate unchanged. The out flag about the process schema
        /// reference is discarded.
        /// </summary>
        public Job ValidateAndCreateJob(CreateJobInput input, bool createNewJobAndProgress, bool createJobIncase, bool useReleasedVersion, DataFormat dataFormat)
        {
            ArgumentValidator.ValidateForNotNull("input", input);
            bool referenceToProcessSchemaIsRemoved = false;
            return InternalValidateAndCreateJob(input, createNewJobAndProgress, createJobIncase, useReleasedVersion, out referenceToProcessSchemaIsRemoved, dataFormat);
        }

        /// <summary>
        /// Wraps the job id in a BusinessRuleJobDetails and has JobWriter.DeleteLogging remove the
        /// entries for that job under the database retry policy.
        /// </summary>
        public void DeleteBusinessRuleJob(string sessionId, JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                BusinessRuleJobDetails businessRuleJobDetails = new BusinessRuleJobDetails();
                businessRuleJobDetails.JobId = jobIdentity.Id;
                RetryHandler.ExecuteAction(
                    () => new JobWriter().DeleteLogging(businessRuleJobDetails),
                    default(RetryType), ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// For each Document or Folder process variable, looks for an initial value with the same
        /// id. When that value is an object array, it builds documents from the stream data and
        /// creates the documents and folder. The created variable's value then replaces the raw
        /// array. Values that are not arrays are left untouched. There is no session validation or
        /// fault wrapping here.
        /// </summary>
        public void InitializeCaptureVariable(string sessionId, VariableCollection processVariables, JobVariableCollection initVariables)
        {
            //validate
            ArgumentValidator.ValidateForNotNull("initVariables", initVariables);

            // Where is lazy, so the filter runs once for Any and again for the foreach.
            IEnumerable<Variable> captureVariables = processVariables.Where(x => x.VariableType == VariableType.Document || x.VariableType == VariableType.Folder);

            if (captureVariables == null || !captureVariables.Any())
                return;

            JobVariable newJobVariable = null;

            foreach (Variable captureVariable in captureVariables)
            {
                // Find returns null when the caller supplied no initial value for this capture
                // variable, and that variable is skipped.
                JobVariable jobVariable = initVariables.Find(x => x.Id == captureVariable.Identity.Id);

                if (jobVariable != null && jobVariable.Value is object[])
                {
                    RuntimeDocumentCollection documentCollection = DalsaTix.Core.Variables.JobVariableProcessor.CreateDocumentFromStream(captureVariable.VariableType, captureVariable.Value as string, jobVariable.Value);
                    newJobVariable = new JobVariable(captureVariable);
                    // newJobVariable is passed by ref, so the value read on the next line is
                    // whatever CreateDocumentAndFolder left in it.
                    CreateDocumentAndFolder(sessionId, initVariables, ref newJobVariable, documentCollection);
                    jobVariable.Value = newJobVariable.Value;
                }
            }
        }

        /// <summary>
        /// Passes the caller identity to DataObjectProcessor and returns its output as an untyped
        /// object.
        /// </summary>
        public object UpdateDataObjectListVariable(string sessionId, UpdateDataListVariableAction updateDataListVariableAction)
        {
            ArgumentValidator.ValidateForNotNull("updateDataListVariableAction", updateDataListVariableAction);
            object output = null;
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                output = new DataObjectProcessor().UpdateDataObjectListVariable(resourceIdentity, updateDataListVariableAction);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return output;
        }

        /// <summary>
        /// The empty output built at the start is replaced by the processor's result, or no result
        /// is returned when an exception is turned into a fault.
        /// </summary>
        public DataListVariableActionOutput GetDataObjectListVariableRows(string sessionId, UpdateDataListVariableAction updateDataListVariableAction)
        {
            ArgumentValidator.ValidateForNotNull("updateDataListVariableAction", updateDataListVariableAction);
            DataListVariableActionOutput output = new DataListVariableActionOutput();
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                output = new DataObjectProcessor().GetDataObjectListVariableRows(resourceIdentity, updateDataListVariableAction);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return output;
        }

        /// <summary>
        /// Takes no session id. The null check is inside the try block, so even a null argument
        /// reaches the caller as a fault.
        /// </summary>
        public void DeArchiveJob(DeArchiveJobInfo deArchiveJobInfo)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull(nameof(deArchiveJobInfo), deArchiveJobInfo);
                MoveJobToLiveDBAndRestart(deArchiveJobInfo);

            }

            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
        /// <summary>
        /// Creates a job from the released process version without progressing it and outside any
        /// case. On failure, a CreateJob activity audit entry is logged when the process name is
        /// known, before the fault is thrown. Returns null when creation produced no job.
        /// </summary>
        internal JobIdentity InternalCreateJob(CreateJobInput createjobInput, bool checkCaseFragmentCompatibility = false)
        {
            JobIdentity jobIdentity = null;
            Job job = null;
            try
            {
                bool isReferenceToProcessSchemaRemoved = false;
                job = InternalValidateAndCreateJob(createjobInput, false, false, true, out isReferenceToProcessSchemaRemoved, createjobInput.DataFormat, checkCaseFragmentCompatibility);
            }
            catch (Exception ex)
            {
                if (createjobInput != null && createjobInput.ProcessIdentity != null && !string.IsNullOrEmpty(createjobInput.ProcessIdentity.Name))
                {
                    AuditExecutor.AddActivityAuditLog(DalsaTix.Common.Audit.AuditEntryType.CreateJob, createjobInput.ProcessIdentity.Name, createjobInput.LogOnUser);
                }
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            if (job != null)
            {
                jobIdentity = job.JobIdentity;
            }
            return jobIdentity;
        }

        /// <summary>
        /// Loads the saved query and merges any override into the query's own JobFilter object. It
        /// rejects queries that are not server-based, checks the caller's query permission and
        /// validates the group-by field. The filter is then converted to a summary filter and the
        /// grouped summary is read. Results are localized unless the log-on protocol is OAuth or
        /// Card, and are copied into JobsSummary2 items.
        /// </summary>
        public JobsSummaryResults GetJobsSummaryWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity, JobField groupByField, JobFilterOverride jobFilterOverride)
        {
            ArgumentValidator.ValidateForNotNull("queryIdentity", queryIdentity);
            ArgumentValidator.ValidateForNotNull("groupByField", groupByField);

            JobsSummary2Collection queryResults = new JobsSummary2Collection();
            int totalCount;
            try
            {
                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.None, PermissionType.None);
                QueryReader queryReader = new QueryReader();
                Query query = queryReader.GetQuery(queryIdentity, true);
                JobFilter jobFilter = query.Data.JobFilter;
                if (jobFilterOverride != null)
                {
                    // MergeJobFilters writes into jobFilter, the filter held by the loaded query,
                    // and later steps use that merged filter.
                    MergeJobFilters(jobFilterOverride, jobFilter);
                }
                //query sanity check - job summary queries are always server-based:
                if (query.QueryType != QueryType.Server)
                    throw ExceptionHandler.CreateUserException(ErrorCode.ErrorJobSummaryQueryHasToBeServerBased, null);

                // The returned permission type is not kept, so the call only matters for any
                // exception it raises.
                GetQueryPermissionTypeForResource(sessionId, sessionData.ResourceIdentity, query);

                ValidateQueryGroupByField(groupByField, jobFilter);
                JobSummaryFilter jobSummaryFilter = ConvertJobFilterToJobSummaryFilter(groupByField, jobFilter);
                JobsSummaryCollection jobsSummary = GetJobsSummary(sessionId, jobSummaryFilter);

                if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.OAuth && sessionData.LogOnProtocol != LogOnProtocol.Card)
                {
                    LocalizationHelper.LocalizeJobsSummaryCollection(jobsSummary, groupByField);
                }
                //Convert JobsSummaryCollection to JobsSummary2Collection
                foreach (JobsSummary jobSummaryItem in jobsSummary)
                {
                    queryResults.Add(new JobsSummary2()
                    {
                        GroupByValue = jobSummaryItem.GroupByValue,
                        AggregateValue = jobSummaryItem.AggregateValue,
                        GroupByHiddenValue = jobSummaryItem.GroupByHiddenValue
                    });
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            // TotalCount sums AggregateValue across groups, parsed with the invariant culture. For
            // example, groups with "3" and "5" give 8. This runs outside the try block, so a value
            // that cannot be parsed escapes without being turned into a fault.
            totalCount = 0;
            foreach (JobsSummary2 jobsSummary2 in queryResults)
            {
                totalCount += Convert.ToInt32(jobsSummary2.AggregateValue, System.Globalization.CultureInfo.InvariantCulture);
            }

            return new JobsSummaryResults()
            {
                QueryResults = queryResults,
                TotalCount = totalCount
            };
        }
        #endregion

    }
}
