/*
 * Validates a create-job request against the process it targets and then writes the job. It also
 * restarts an existing job from a node or as a case, and routes a parameter-based creation request
 * to the matching creation helper. Creation first resolves the process version, then checks the
 * case and fragment rules against the loaded process summary. It then either writes the job
 * through a retried writer or runs the synchronous creation path. Restart reads the job's minimal
 * summary, checks access and status, and either de-archives the job into the live database or
 * restarts it in place; both routes end in ProgressJobAfterRestart, which evaluates and progresses
 * the job and writes the restart audit entry.
 */
using System;
using System.ServiceModel;
using System.Diagnostics;
using System.Web;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Windows.Forms;
using System.Threading;
using TransactionScopeOption = System.Transactions.TransactionScopeOption;

using DalsaTix.Common.CustomAttributes;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Threading;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.JobEvaluation;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Synchronous;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.CaseProcesses;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Synchronous;
using DalsaTix.Core.Users;
using DalsaTix.Core.Variables;


using System.Dynamic;
using DalsaTix.Core.Integration;
using System.Web.Routing;
using System.Web.UI.WebControls;
using System.Web;
using System.Dynamic;
using DalsaTix.Core.Processes;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    public partial class JobService : DefaultServiceBehavior, IJobService
    {
        #region Validate And Create Job

        /// <summary>
        /// Method to Validate all the inputs for the CreateJob operation and create orchestration.
        /// </summary>
        /// <param name="input"> The input contains the context that includes the sessionID etc. </param>
        /// <param name="createNewJobAndProgress"> to determine if the job should be created using the input information. </param>
        /// <param name="createJobincase"> Indicates whether the job is created within a case. </param>
        /// <param name="useReleasedVersion"> Indicates whether the released version of the process must be used. </param>
        /// <param name="synchronousMap"> Returns whether the process is synchronous. </param>
        /// <param name="dataFormat"> The data format of the requesting entity.. </param>
        /// <param name="checkCaseFragmentCompatibility"> Indicates whether the case fragment compatibility should be checked. </param>
        /// <returns>
        /// The job created for the Job Evaluation.
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private Job InternalValidateAndCreateJob(CreateJobInput input, bool createNewJobAndProgress, bool createJobincase, bool useReleasedVersion, out bool synchronousMap, DataFormat dataFormat, bool checkCaseFragmentCompatibility = false)
        {
            //// Local Variables
            ProcessReader processReader = new ProcessReader();
            JobReader jobReader = new JobReader();            
            // These three objects start empty and are filled in place by GetProcessDetails further
            // down; every later type, status and synchronous check reads them.
            ProcessSummary processSummary = new ProcessSummary();
            ProcessData processData = new ProcessData();
            Job job = null;
            MilestoneSummary milestoneSummary = new MilestoneSummary();
            // A create-and-progress request forces synchronous evaluation. For a non-test job on a
            // synchronous process, this combination is later rejected with
            // CreateJobSyncPdvsArentSupported.
            if (createNewJobAndProgress)
            {
                input.EvaluationType = JobEvaluationType.EvaluateSynchronously;
            }

            bool isRetiredOrInvalidStatus = false;
            string processStatus = string.Empty;
            // Test/debug jobs look up the latest version with a status argument other than
            // Released. The result overwrites the version on the caller's process identity in
            // place.
            if (Enums.IsTestDebugJob(input.TestDebugMode))
            {
                // Validate that the Process Status is Saved in case of Testdebug

                // testmode/debug mode always in process folder.
                input.ProcessIdentity.Version = processReader.GetLatestVersionForProcessOrSkin(input.ProcessIdentity, unchecked((ProcessStatusType)(-1)), false, out isRetiredOrInvalidStatus, out processStatus);

                // A saved version goes through ProcessService.ValidateProcess with Release and
                // CheckIfServerVariable set before a job can use it. The validation runs under the
                // system session, not the caller's session.
                if (input.ProcessIdentity.IsSavedVersion)
                {
                    // The full process is loaded only for this validation; nothing else in this
                    // method reads it.
                    DalsaTix.Core.Model.Processes.Process process = processReader.GetProcess(input.ProcessIdentity, false);
                    SaveProcessOptions savePrcessOptions = new SaveProcessOptions();
                    savePrcessOptions.CheckIfServerVariable = true;
                    savePrcessOptions.Release = true;
                    ProcessService processService = new ProcessService();
                    processService.ValidateProcess(GlobalSettings.SystemSessionId, process, savePrcessOptions);
                }
            }
            else
            {
                // Normal jobs use the latest Released version. The result replaces any version the
                // caller supplied, so the released-status checks further down see the resolved
                // value.
                input.ProcessIdentity.Version = processReader.GetLatestVersionForProcessOrSkin(input.ProcessIdentity, ProcessStatusType.Released, 
                    false, out isRetiredOrInvalidStatus, out processStatus);
            }
            
            // Runs before GetProcessDetails so that a compatible fragment version, when one is
            // found, replaces the version whose details are loaded next. The returned flag means
            // the compatibility lookup failed with JobVersionCompatibilityError, and it causes a
            // throw further down only if the process is a fragment.
            bool handleError = CheckCaseFragmentCompatability(input, checkCaseFragmentCompatibility);
            
            // Fills processSummary, processData and milestoneSummary for the identity as resolved
            // above.
            processReader.GetProcessDetails(input.ProcessIdentity, processSummary, processData, milestoneSummary);
            if (Enums.IsTestDebugJob(input.TestDebugMode))
            {
                // In test/debug mode, case definitions and fragments need a case reference. A case
                // definition must not reuse an existing case, while a fragment must attach to an
                // existing live case.
                if (processSummary.ProcessType == ProcessType.CaseDefinition || processSummary.ProcessType == ProcessType.Fragment)
                {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("case reference", input.CaseReference);

                    if (processSummary.ProcessType == ProcessType.CaseDefinition)
                    {
                        // Checks the CaseJobIdentity on the input, not the CaseReference string
                        // validated just above.
                        CheckAndRaiseExceptionIfCaseReferenceExists(input.CaseJobIdentity);
                    }
                    else
                    {
                        // With throwUserException false, any lookup failure is turned into a
                        // fault. Afterwards the resolved case id is copied to the input. The
                        // reference is cleared so the case-field checks further down take the
                        // assigned-case branch, and createJobincase is set so the
                        // create-and-progress type check is skipped.
                        ValidateCaseIdentity(input.CaseJobIdentity, false, DatabaseConnectionType.Live);
                        input.CaseId = input.CaseJobIdentity.CaseId;
                        input.CaseReference = null;
                        createJobincase = true;
                    }
                }
            }

            // If skipping the compatability check and the Route to Fragment needs to be incompatible then error
            if (handleError && processSummary.ProcessType == ProcessType.Fragment)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.JobVersionCompatibilityError, null);
            }

            // Runs only when at least one input variable is supplied; the null-conditional skips a
            // null InitializationParameters without throwing.
            if (input.InitializationParameters?.InputVariables != null && input.InitializationParameters.InputVariables.Count > 0)
            {
                JobVariableProcessor jobVariableProcessor = new JobVariableProcessor();
                // The process's declared variables are loaded, and the supplied values are
                // captured into them. The supplied values are then checked against those
                // definitions in the request's data format.
                VariableCollection initVariables = jobVariableProcessor.GetProcessVariables(input.ProcessIdentity);
                InitializeCaptureVariable(GlobalSettings.SystemSessionId, initVariables, input.InitializationParameters.InputVariables);
                jobVariableProcessor.ValidateInitializationParameters(input.ProcessIdentity.Id, input.ProcessIdentity, initVariables, input.InitializationParameters.InputVariables, dataFormat);
            }

            if (!Enums.IsTestDebugJob(input.TestDebugMode))
            {
                // Applies to non-test jobs only: a synchronous process cannot be created with
                // synchronous evaluation, which is always the case for create-and-progress
                // requests.
                if (processData.Synchronous &&
                    (input.EvaluationType == JobEvaluationType.EvaluateSynchronously))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CreateJobSyncPdvsArentSupported, null);
                }
            }

            // The released-status checks apply only when the caller asked for the released
            // version, the resolved version is not -1, and GetInstallationType returns 1.
            bool isCreateReleasedVersion = useReleasedVersion && input.ProcessIdentity.Version != -1 &&
                                      GetInstallationType() == 1;

            if (isCreateReleasedVersion)
            {
                // InDevelopment and NeedsUpdating are rejected with separate errors; every other
                // status passes.
                if (processSummary.Status == ProcessStatusType.InDevelopment)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CreateJobProcessNotReleased, null);
                }
                else if (processSummary.Status == ProcessStatusType.NeedsUpdating)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CreateJobProcessOutOfDate, null);
                }
            }

            // A new case can be requested only for a process that is not a business process.
            if (input.CreateJobType == CreateJobType.CreateNewCase && processSummary.ProcessType == ProcessType.BusinessProcess)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.CanOnlyCreateCaseForCaseRouting, null);
            }

            // Outside test/debug mode, a create-and-progress request that is not made within a
            // case accepts only case definitions and business processes.
            if (!Enums.IsTestDebugJob(input.TestDebugMode) && !createJobincase && (createNewJobAndProgress))
            {
                if (processSummary.ProcessType != ProcessType.CaseDefinition && processSummary.ProcessType != ProcessType.BusinessProcess)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CanOnlyCreateCaseJobForCaseOrGeneralRouting, null);
                }
            }

            // The two case fields select one of three branches: neither set (standalone job),
            // reference only (new case), or id only (assigned case). When both are set, no branch
            // matches and nothing is checked here. For example, a non-test BusinessProcess with a
            // reference and no id fails with CanOnlyCreateCaseForCaseRouting.
            if (string.IsNullOrEmpty(input.CaseReference) && string.IsNullOrEmpty(input.CaseId))
            {
                // both are null 
                if (!Enums.IsTestDebugJob(input.TestDebugMode) && processSummary.ProcessType != ProcessType.BusinessProcess && processSummary.ProcessType != ProcessType.CaseDefinition)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CanOnlyCreateCaseJobForCaseOrGeneralRouting, null);
                }
            }
            else if (!Enums.IsTestDebugJob(input.TestDebugMode) && !string.IsNullOrEmpty(input.CaseReference) && string.IsNullOrEmpty(input.CaseId))
            {
                // case reference is NOT null and case id is null ( CASE CREATION)                
                if (processSummary.ProcessType != ProcessType.CaseDefinition)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CanOnlyCreateCaseForCaseRouting, null);
                }
            }
            else if (string.IsNullOrEmpty(input.CaseReference) && !string.IsNullOrEmpty(input.CaseId))
            {
                // case reference is  null and case id is not null ( ASSIGNED CASE)
                if (processSummary.ProcessType != ProcessType.Fragment && processSummary.ProcessType != ProcessType.BusinessProcess)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CanOnlyCreateFragmentJobOrAssignCaseForGeneralRouting, null);
                }

                // if it is well-defined case (on top of it we are creating Case's assigned fragment) 
                if (processSummary.ProcessType == ProcessType.Fragment)
                {
                    // For a fragment, the case id is read back as a job to find the process that
                    // job runs, using the live database only.
                    JobIdentity caseJobIdentity = new JobIdentity();
                    caseJobIdentity.Id = input.CaseId;
                    caseJobIdentity.EmbeddedProcessCount = 0;
                    ProcessIdentity caseProcessIdentity = jobReader.ReadProcessIdAndVersion(caseJobIdentity, DatabaseConnectionType.Live);

                    // case id is not provided which is not well defined.
                    if (caseProcessIdentity == null || string.Compare(caseProcessIdentity.Id, processSummary.AssociatedCase.CaseId, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.CreateFragmentMustBeInstantiatedFromWithinCase, null);
                    }
                }
            }

            // Reported to the caller from the loaded process data; it also chooses the creation
            // path below.
            synchronousMap = processData.Synchronous;

            // A new CaseIdentity replaces whatever CaseJobIdentity held, keeping only the id and
            // the reference. In the test/debug fragment case, it carries the id resolved earlier
            // and a null reference.
            CaseIdentity caseIdentity = new CaseIdentity();
            caseIdentity.CaseId = input.CaseId;
            caseIdentity.CaseReference = input.CaseReference;

            input.CaseJobIdentity = caseIdentity;
            // The milestones loaded with the process details travel to the writer on the input.
            input.MilestoneSummary = milestoneSummary;
            
            // Asynchronous processes, and every test/debug job, are written directly through
            // JobWriter. Synchronous non-test processes go through CreateJobSync instead.
            if (!synchronousMap || Enums.IsTestDebugJob(input.TestDebugMode))
            {
                if (input.CaseJobIdentity != null)
                {
                    // Cleared before the snapshots are taken, so the first attempt and any
                    // restored copy both carry false.
                    input.CaseJobIdentity.AutomaticallyPopulate = false;
                }
                // Binary snapshots of the input, summary and data are taken before the first
                // attempt. A retry then starts from the state before that attempt, whatever a
                // failed attempt left in the objects.
                string copyOfJobInputText = CustomSerializer.SerializeBinary(input,
                                string.Empty, string.Empty);
                string copyOfProcessSummaryText = CustomSerializer.SerializeBinary(processSummary,
                   string.Empty, string.Empty);
                string copyOfprocessDataText = CustomSerializer.SerializeBinary(processData,
                  string.Empty, string.Empty);

                // Set by the catch on any failure so that the next attempt restores the snapshots.
                // The exception is rethrown so that RetryHandler, with TransientActiveOnly and
                // DatabaseRetryCount, decides whether another attempt runs.
                bool isRetry = false;
                RetryHandler.ExecuteAction(() =>
                {
                    JobWriter jobWriter = new JobWriter();

                    try
                    {
                        if (isRetry)
                        {
                            // The lambda reassigns the captured locals, so after a retry the
                            // method's input, processSummary and processData refer to the restored
                            // copies.
                            input = (CreateJobInput)CustomSerializer.DeserializeBinary(copyOfJobInputText,
                                            string.Empty, string.Empty);
                            processSummary = (ProcessSummary)CustomSerializer.DeserializeBinary(copyOfProcessSummaryText,
                               string.Empty, string.Empty);
                            processData = (ProcessData)CustomSerializer.DeserializeBinary(copyOfprocessDataText,
                              string.Empty, string.Empty);

                        }
                        // The created job is stored in the captured local and returned once the
                        // retry handler finishes.
                        job = jobWriter.CreateJob(input, processSummary, processData);
                    }
                    catch
                    {
                        isRetry = true;
                        throw;
                    }
                }
                , RetryType.TransientActiveOnly, ApplicationSettings.DatabaseRetryCount);
            }
            else
            {
                RetryHandler.ExecuteAction(() =>
                {
                    //// Create /Progress of Job.
                    VariableIdentityCollection ucCUserDefnedNoSave = new VariableIdentityCollection();
                    // Built with the process identity, job id, initialization parameters and an
                    // empty variable collection.
                    CreateJobSyncInput createJobSyncInput = new CreateJobSyncInput(input.ProcessIdentity, input.JobId, input.InitializationParameters, ucCUserDefnedNoSave, true, null);

                    try
                    {
                        createJobSyncInput.Creator = input.LogOnUser;
                        // Creation runs under the system session in native format, with the
                        // caller's logon user as creator.
                        SyncJob syncJob = CreateJobSync(GlobalSettings.SystemSessionId, createJobSyncInput, DataFormat.Native);
                        job = new Job();
                        // The returned Job carries only the new job id on this path.
                        job.Id = syncJob.JobIdentity.Id;
                    }
                    finally
                    {
                        // Disposed after each attempt, whether it succeeded or threw; each retry
                        // builds a new input.
                        if (createJobSyncInput != null)
                        {
                            createJobSyncInput.Dispose();
                        }
                    }
                }, RetryType.TransientActiveOnly, ApplicationSettings.DatabaseRetryCount);
            }

            return job;
        }

        /// <summary>
        /// Returns true only when the check was requested and the lookup failed with
        /// JobVersionCompatibilityError; any other user exception propagates. A compatible version
        /// above -1 overwrites the input's process version. For example, a result of 3 sets the
        /// version to 3, while -1 keeps the version resolved earlier.
        /// </summary>
        private bool CheckCaseFragmentCompatability(CreateJobInput input, bool checkCaseFragmentCompatibility)
        {
            JobReader jobReader = new JobReader();
            bool returnErrorOnFalse = false;
            if (checkCaseFragmentCompatibility)
            {
                JobIdentity caseJobIdentity = new JobIdentity();
                // The case job is located by input.CaseId alone.
                caseJobIdentity.Id = input.CaseId;

                try
                {
                    double caseVersion = jobReader.GetCompatibleVersionOfFragmentForCase(caseJobIdentity, input.ProcessIdentity);
                    if (caseVersion > -1)
                    {
                        input.ProcessIdentity.Version = caseVersion;
                    }
                }
                catch (UserException e)
                {
                    // If we couldnt complete then return error true.
                    if (e.ErrorCode == ErrorCode.JobVersionCompatibilityError)
                    {
                        returnErrorOnFalse = true;
                    }
                    else
                    {
                        throw e;
                    }
                }
            }
            return returnErrorOnFalse;
        }

        // This function validates the case reference and throw user exception
        // if throwUserException is true. On the other hand if it is set to
        // false then it trows the system exception indicating some unexpected error.
        private void ValidateCaseIdentity(CaseIdentity caseIdentity, bool throwUserException = false,
            DatabaseConnectionType connectionType = DatabaseConnectionType.LiveAndArchive)
        {
            try
            {
                CaseReader caseReader = new CaseReader();
                // The connection type selects the databases searched. The default covers live and
                // archive, while the callers in this file pass Live.
                DBFilter dbFilter = new DBFilter() { DatabaseConnectionType = connectionType };

                // Fills whichever field is missing, in place on the caller's object. With no id,
                // the id is looked up from the reference; with an id but no reference, the
                // reference is looked up. When both are present, nothing is read.
                if (string.IsNullOrEmpty(caseIdentity.CaseId))
                {
                    JobIdentity jobIdentity = caseReader.GetCaseJobId(caseIdentity, dbFilter);
                    caseIdentity.CaseId = jobIdentity.Id;
                }
                else if (string.IsNullOrEmpty(caseIdentity.CaseReference))
                {
                    CaseIdentity caseReferenceIdentity = caseReader.GetCaseReference(caseIdentity, dbFilter);
                    caseIdentity.CaseReference = caseReferenceIdentity.CaseReference;
                }
            }
            catch (Exception ex)
            {
                // When throwUserException is false, every exception, user exceptions included, is
                // converted by ProcessExceptionAsFault. When it is true, the original is rethrown
                // unchanged, which lets InternalRestartJob catch a UserException and replace it
                // with its own error.
                if (!throwUserException)
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
                }
                throw;
            }
        }

        #endregion

        #region Restart Job

        /// <summary>
        /// Restart a Job
        /// </summary>
        /// <param name="sessionId"> The session ID. </param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="embeddedProcessList">The embedded process list.</param>
        /// <param name="restartType">Type of the restart..</param>
        private void InternalRestartJob(string sessionId, JobActivityIdentity jobActivityIdentity, ProcessActivityIdentityCollection embeddedProcessList, short restartType)
        {
            if (restartType != (short)RestartType.Default && restartType != (short)RestartType.RestartCase)
            {
                ExceptionHandler.CreateUserException(ErrorCode.InvalidRestartType, null);
            }

            // sessionId is passed by ref, and the later system-session check reads its value after
            // this call. The returned identity is used as creator and for access checks.
            ResourceIdentity creator = SessionValidator.Validate(ref sessionId);

            JobIdentity jobIdentity = new JobIdentity();
            jobIdentity.Id = jobActivityIdentity.JobId;
            jobIdentity.SubJobId = jobActivityIdentity.SubJobId;

            JobRestartInfo jobRestartProcessInfo = null;
            JobReader jobReader = new JobReader();
            Job job = null;
            // The loop runs at most MaxActivityRetryCount times. isJobBusy is cleared at the start
            // of each pass and set again only on DatabaseLoginFailed, so any pass that finishes
            // ends the loop.
            long retryMaxCount = ApplicationSettings.MaxActivityRetryCount;
            bool isJobBusy = true;

            while (retryMaxCount > 0 && isJobBusy)
            {
                try
                {
                    isJobBusy = false;
                    // Reads from live and archive databases so that archived jobs can also be
                    // restarted.
                    JobSummary jobSummary = jobReader.GetMinJobInfo(jobIdentity.Id, DatabaseConnectionType.LiveAndArchive, false);

                    // The root job's access check applies only to non-system sessions,
                    // non-test/debug jobs and jobs other than server jobs.
                    if (!SessionValidator.IsSystemSession(sessionId))
                    {
                        if (!Enums.IsTestDebugJob(jobSummary.TestDebugMode))
                        {
                            if (jobSummary.JobType != JobType.ServerJob)
                            {
                                CheckUserHasAccess(new JobIdentity { Id = jobSummary.RootJobId }, creator);
                            }
                        }
                    }

                    // Completed, terminated and deleted jobs cannot be restarted; each gets its
                    // own error.
                    switch (jobSummary.JobStatus)
                    {
                        case JobStatus.Completed:
                            throw ExceptionHandler.CreateUserException(ErrorCode.RestartJobCompletedJob, null);
                        case JobStatus.Terminated:
                            throw ExceptionHandler.CreateUserException(ErrorCode.RestartJobTerminatedJob, null);
                        case JobStatus.Deleted:
                            throw ExceptionHandler.CreateUserException(ErrorCode.RestartJobDeletedJob, null);
                    }

                    ProcessIdentity pId = new ProcessIdentity { Id = jobSummary.ParentProcessId, Version = jobSummary.ParentProcessVersion };
                    ProcessReader processReader = new ProcessReader();
                    // Checked on the parent process id and version. Synchronous processes can be
                    // restarted only in test/debug mode.
                    bool isSyncProcess = processReader.IsSynchronousProcess(pId);
                    if (isSyncProcess && !Enums.IsTestDebugJob(jobSummary.TestDebugMode))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.RestartJobSyncProcessNotSupported, null);
                    }

                    // When the requested id is a sub job, Id becomes the root job and SubJobId the
                    // requested job. For example, sub job B under root A gives Id = A and SubJobId
                    // = B, which overwrites the SubJobId taken from the activity identity.
                    if (!string.Equals(jobSummary.RootJobId, jobIdentity.Id, StringComparison.OrdinalIgnoreCase))
                    {
                        jobIdentity.SubJobId = jobIdentity.Id;
                        jobIdentity.Id = jobSummary.RootJobId;
                    }

                    jobSummary.Id = jobIdentity.Id;
                    jobSummary.SubJobId = jobIdentity.SubJobId;
                    // The summary is updated so the Job built from it targets the root and sub
                    // job, with the validated caller as creator.
                    jobSummary.Creator = creator;

                    // An associated job needs its case to still exist in the live database. Any
                    // user error from that lookup is reported as RestartRootCaseNotExist.
                    if (jobSummary.JobType == JobType.AssociatedJob)
                    {
                        try
                        {
                            CaseIdentity caseIdentity = new CaseIdentity();
                            caseIdentity.CaseId = jobSummary.AssociatedCaseId;
                            ValidateCaseIdentity(caseIdentity, true, DatabaseConnectionType.Live);
                        }
                        catch (UserException)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.RestartRootCaseNotExist, null);
                        }
                    }

                    job = new Job(jobSummary);
                    job.ResourceIdentity = creator;

                    // Carries the node and embedded process count of the activity to restart from,
                    // the embedded process list, the job's current status and the restart type.
                    JobRestartInput jobRestartInput = new JobRestartInput
                    {
                        EmbeddedProcessIdentityCollection = embeddedProcessList,
                        ActivityEmbeddedProcessCount = jobActivityIdentity.EmbeddedProcessCount,
                        JobStatus = jobSummary.JobStatus,
                        NodeId = jobActivityIdentity.NodeId,
                        RestartType = (RestartType)restartType
                    };
                    job.ExpFinishTime = jobSummary.DueDate;
                    // An archived job is moved to the live database and restarted there. That path
                    // does its own progression, so this method returns without reaching the
                    // progression at its end.
                    if (!jobSummary.IsLive)
                    {
                        DeArchiveJobInfo deArchiveJobInfo = new DeArchiveJobInfo();
                        deArchiveJobInfo.JobSummary = jobSummary;
                        deArchiveJobInfo.JobRestartInput = jobRestartInput;
                        deArchiveJobInfo.JobActivityIdentity = jobActivityIdentity;

                        MoveJobToLiveDBAndRestart(deArchiveJobInfo);
                        return;
                    }
                    else
                    {
                        // Non-case jobs, and case jobs in any status other than Suspended,
                        // Terminated or Active, are restarted with RestartJob. The rest take the
                        // RestartCase branch.
                        if (jobSummary.JobType != JobType.CaseJob || (jobSummary.JobType == JobType.CaseJob && jobSummary.JobStatus != JobStatus.Suspended && jobSummary.JobStatus != JobStatus.Terminated && jobSummary.JobStatus != JobStatus.Active))
                        {
                            RetryHandler.ExecuteAction(() =>
                            {
                                JobWriter jobWriter = new JobWriter();
                                jobRestartProcessInfo = jobWriter.RestartJob(job, jobRestartInput);
                            }, RetryType.TransientActiveOnly, ApplicationSettings.DatabaseRetryCount);
                        }
                        else
                        {
                            RetryHandler.ExecuteAction(() =>
                            {
                                JobWriter jobWriter = new JobWriter();
                                // Sub jobs are read inside the retried action, so each attempt
                                // reads them again and sets every status to Pending again before
                                // RestartCase.
                                JobIdentityCollection subjobIds = jobReader.GetJobSubJobIds(jobIdentity, true);

                                // Change status to pending before restarting it
                                jobWriter.ChangeStatusTo(jobIdentity, (short)JobStatus.Pending);
                                // Each sub job is addressed by its SubJobId used as the job id.
                                subjobIds.ForEach(x => jobWriter.ChangeStatusTo(new JobIdentity(x.SubJobId, string.Empty, (short)JobStatus.Pending), (short)JobStatus.Pending));

                                jobRestartProcessInfo = jobWriter.RestartCase(job, jobRestartInput);
                            }, RetryType.TransientActiveOnly, ApplicationSettings.DatabaseRetryCount);
                        }
                    }
                }
                catch (UserException ex)
                {
                    // Only DatabaseLoginFailed is retried: the loop sleeps for the configured
                    // interval and tries again, and once the count reaches zero the error is
                    // rethrown. For example, with a count of 3, the third failure in a row
                    // rethrows. Other user exceptions rethrow at once, and non-user exceptions are
                    // not caught here.
                    if (ex.ErrorCode == ErrorCode.DatabaseLoginFailed)
                    {
                        isJobBusy = true;
                        DalsaTix.Common.Threading.Thread.Sleep((int)ApplicationSettings.MaxActivityRetryIntervalInMilliseconds);
                        retryMaxCount--;
                        if (retryMaxCount == 0)
                        {
                            throw;
                        }
                    }
                    else
                    {
                        throw;
                    }
                }
            }

            //// Evaluate the job till last firestop after complete restart of job
            ProgressJobAfterRestart(job, jobRestartProcessInfo, (RestartType)restartType, jobActivityIdentity, creator);
        }

        /// <summary>
        /// Points the job at the process and embedded process count the restart produced. It then
        /// progresses the job and records the restart in the audit trail. When evaluation runs, the
        /// caller's jobActivityIdentity is updated in place, so the audit entry records the
        /// evaluation's embedded process count.
        /// </summary>
        private void ProgressJobAfterRestart(Job job, JobRestartInfo jobRestartProcessInfo, RestartType restartType, JobActivityIdentity jobActivityIdentity, ResourceIdentity resourceIdentity)
        {
            job.ProcessIdentity = jobRestartProcessInfo.ProcessIdentity;
            job.EmbeddedProcessCount = jobRestartProcessInfo.EvaluationEmbeddedProcessCount;
            JobEvaluationResults jobEvaluationResults = new JobEvaluationResults();
            jobEvaluationResults.LiveActivitiesToBecomePending = jobRestartProcessInfo.Activities;

            // A restart that made no activity at its node (RestartAfter, a case restart, a restart from the start node)
            // re-evaluates the job. A restart at a node progresses only the activities it made pending. If evaluation
            // raises a user error, it is handled and progression still runs with the restart's pending activities.
            if (jobRestartProcessInfo.Activities == null)
            {
                try
                {
                    jobActivityIdentity.ProcessId = jobRestartProcessInfo.ProcessIdentity.Id;
                    jobActivityIdentity.ProcessVersion = jobRestartProcessInfo.ProcessIdentity.Version;
                    jobActivityIdentity.ProcessName = jobRestartProcessInfo.ProcessIdentity.Name;
                    jobActivityIdentity.EmbeddedProcessCount = jobRestartProcessInfo.EvaluationEmbeddedProcessCount;

                    JobEvaluationInput jobEvaluationInput = new JobEvaluationInput(job, job.ProcessIdentity, jobActivityIdentity,
                        resourceIdentity, jobRestartProcessInfo.RestartJobFromBeginning, false, (short)0, null);

                    // Evaluation runs under the system session and passes RestartJobFromBeginning
                    // through from the restart result.
                    jobEvaluationResults = EvaluateJob(GlobalSettings.SystemSessionId, jobEvaluationInput, true, false);
                }
                catch (UserException e)
                {
                    // After a handled error, jobEvaluationResults is still the object created
                    // above. Its pending activities are null, because this branch runs only when
                    // Activities is null.
                    JobProcessor.HandleEvaluateErrors(job.JobIdentity, job.ProcessIdentity, e, false);
                }
            }

            // Progression runs whether or not evaluation ran or failed.
            JobProgresser jobProgresser = new JobProgresser();
            jobProgresser.ProgressJob(job, jobEvaluationResults);

            // A new identity copies only the id, version and name for the audit entry.
            ProcessIdentity newProcessIdentity = new ProcessIdentity
            {
                Id = jobRestartProcessInfo.ProcessIdentity.Id,
                Version = jobRestartProcessInfo.ProcessIdentity.Version,
                Name = jobRestartProcessInfo.ProcessIdentity.Name
            };

            WriteRestartAuditEntry(restartType, resourceIdentity, job.JobIdentity.Id, newProcessIdentity, jobActivityIdentity.NodeId, jobActivityIdentity.EmbeddedProcessCount);
        }

        private void MoveJobToLiveDBAndRestart(DeArchiveJobInfo deArchiveJobInfo)
        {
            JobWriter jobWriter = new JobWriter();
            bool isSuccess;
            // Case jobs and other jobs use separate de-archive calls.
            isSuccess = deArchiveJobInfo.JobSummary.JobType == JobType.CaseJob
                ? jobWriter.DeArchiveCaseJob(deArchiveJobInfo)
                : jobWriter.DeArchiveJob(deArchiveJobInfo);

            // When de-archiving reports failure, the job is neither restarted nor progressed, and
            // the caller has already returned.
            if (isSuccess)
            {
                // Rebuilt from the summary with its creator, due date and the role-moved flag read
                // from deArchiveJobInfo after de-archiving.
                Job job = new Job(deArchiveJobInfo.JobSummary)
                {
                    ResourceIdentity = deArchiveJobInfo.JobSummary.Creator,
                    ExpFinishTime = deArchiveJobInfo.JobSummary.DueDate,
                    AreArchivedRoleMovedToLiveDB = deArchiveJobInfo.AreArchivedRoleMovedToLiveDB,
                };
                JobRestartInfo jobRestartInfo = null;
                RetryHandler.ExecuteAction(() =>
                {
                    // The same case or non-case split picks RestartCase or RestartJob. Unlike the
                    // live path, no status is set to Pending first.
                    jobRestartInfo = deArchiveJobInfo.JobSummary.JobType == JobType.CaseJob
                        ? jobWriter.RestartCase(job, deArchiveJobInfo.JobRestartInput)
                        : jobWriter.RestartJob(job, deArchiveJobInfo.JobRestartInput);

                }, RetryType.TransientActiveOnly, ApplicationSettings.DatabaseRetryCount);

                // Uses the restart type and activity identity stored by InternalRestartJob, so
                // progression and audit match the live path.
                ProgressJobAfterRestart(job, jobRestartInfo, deArchiveJobInfo.JobRestartInput.RestartType, deArchiveJobInfo.JobActivityIdentity, deArchiveJobInfo.JobSummary.Creator);
            }
        }

        #endregion

        /// <summary>
        /// Creates a job based on the job initialization parameters.
        /// </summary>
        /// <param name="processIdentity">The identity  of the process.</param>
        /// <param name="processInitilisation">The process initilisation.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>A Job And Route Identity</returns>
        private JobIdentity CreateJobBasedOnParameters(ProcessIdentity processIdentity, ProcessInitialization processInitilisation, ResourceIdentity resourceIdentity)
        {
            JobIdentity jobIdentity = null;

            // get the output format
            DataFormat outputFormat = DataFormat.Native;
            // JSON endpoints get JSON output; every other endpoint gets native format.
            if (WcfUtilities.IsJsonEndpoint())
            {
                outputFormat = DataFormat.Json;
            }

            // Without a start date, the route depends on which identity field is set and whether
            // Version is positive: id with version, id alone, name with version, or name alone. Id
            // takes precedence over name. If neither is set, no branch runs and null is returned.
            if (processInitilisation == null || !processInitilisation.StartDate.HasValue)
            {
                if (!string.IsNullOrEmpty(processIdentity.Id) && processIdentity.Version > 0)
                {
                    jobIdentity = CreateNewJobUsingVersion(processIdentity, processInitilisation, outputFormat, resourceIdentity);
                }
                else if (!string.IsNullOrEmpty(processIdentity.Id) && processIdentity.Version <= 0)
                {
                    // A version of 0 or below is passed to InternalCreateJob inside a
                    // CreateJobInput built from the same parameters.
                    CreateJobInput input = new CreateJobInput(processIdentity, processInitilisation, outputFormat, resourceIdentity);
                    jobIdentity = InternalCreateJob(input, false);
                }
                else if (!string.IsNullOrEmpty(processIdentity.Name) && processIdentity.Version > 0)
                {
                    jobIdentity = CreateNewJobUsingMapNameAndVersion(processIdentity, processInitilisation, outputFormat, resourceIdentity);
                }
                else if (!string.IsNullOrEmpty(processIdentity.Name) && processIdentity.Version <= 0)
                {
                    jobIdentity = CreateNewJobUsingMapName(processIdentity, processInitilisation, outputFormat, resourceIdentity);
                }
            }
            else
            {
                // With a start date, only id-based identities are handled; a name-only identity
                // returns null. For example, Id set, Version 0 and a StartDate goes to
                // CreateNewJobUsingStartDate.
                if (!string.IsNullOrEmpty(processIdentity.Id) && processIdentity.Version <= 0)
                {
                    if (processInitilisation.StartDate.HasValue)
                    {
                        jobIdentity = CreateNewJobUsingStartDate(processIdentity, processInitilisation, outputFormat, resourceIdentity);
                    }
                }
                else if (!string.IsNullOrEmpty(processIdentity.Id) && processIdentity.Version > 0)
                {
                    if (processInitilisation.StartDate.HasValue)
                    {
                        jobIdentity = CreateNewJobUsingStartDateUsingVersion(processIdentity, processInitilisation, outputFormat, resourceIdentity);
                    }
                }
            }

            // Null whenever no branch above matched the identity and start date.
            return jobIdentity;
        }
    }
}
