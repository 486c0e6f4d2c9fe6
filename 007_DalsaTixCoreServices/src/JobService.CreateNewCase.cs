namespace DalsaTix.Core.Services
{
    using System;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Web;
    using System.Diagnostics.CodeAnalysis;
    using Agility.Common.Validation;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Activities;
    using DalsaTix.Core.CaseProcesses;
    using DalsaTix.Core.Jobs;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.CaseProcesses;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Nodes;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.Users;
    using DalsaTix.Core.Variables;

    /// <summary>
    /// Service used to perform Job-related actions exposed via the WCF services.
    /// </summary>
    public partial class JobService : DefaultServiceBehavior, IJobService
    {
        /// <summary>Creates a new Job using the passed in parameters and puts it in the passed in Case using the Case's Case Reference.</summary>
        /// <param name="caseProcessIdentity">The Identity of the Case Process.</param>
        /// <param name="caseJobIdentity">The Identity of the Case Job.</param>
        /// <param name="processInitialization">The Process initialization object.</param>
        /// <param name="dataFormat">The format of variable data in the returned object.</param>
        /// <param name="resourceIdentity">Represents a resource with resource ID and resource name.</param>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InCase", Justification = "Required now")]
        public JobIdentity CreateJobInCaseUsingRefMapName(ProcessIdentity caseProcessIdentity, CaseIdentity caseJobIdentity, ProcessInitialization processInitialization, DataFormat dataFormat, ResourceIdentity resourceIdentity)
        {
            // Process name and case reference are required because both are used to look things
            // up; a missing value fails here, before the try block turns errors into faults.
            ArgumentValidator.ValidateForNotNull("caseProcessIdentity", caseProcessIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessName", caseProcessIdentity.Name);
            ArgumentValidator.ValidateForNotNull("caseJobIdentity", caseJobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CaseReference", caseJobIdentity.CaseReference);
            JobIdentity jobIdentity = null;

            try
            {
                var caseReader = new CaseReader();
                DBFilter filter = new DBFilter();
                // The live database is read here rather than the audit copy, so a case created
                // moments earlier can still be found when this job is attached to it.
                filter.UseLiveDB = true;       // If Case is just created, Audit DB may not have been updated at the time of the creation of the job.
                // The case job found for the reference supplies the case id; the new job is tied
                // to the case by that id, not by the reference string.
                JobIdentity jobResult = caseReader.GetCaseJobId(caseJobIdentity, filter, true);
                caseJobIdentity.CaseId = jobResult.Id;

                ProcessReader processReader = new ProcessReader();
                // The process id always comes from the process name, so any Id the caller sent in
                // caseProcessIdentity is replaced.
                caseProcessIdentity.Id = processReader.GetProcessIdFromProcessName(caseProcessIdentity.Name);

                CreateJobInput createJobInput = new CreateJobInput(caseProcessIdentity, processInitialization, dataFormat, resourceIdentity);
                createJobInput.CaseId = caseJobIdentity.CaseId;
                // CaseReference is cleared because the job joins an existing case through CaseId;
                // a reference here would ask InternalCreateJob to set up a case of its own.
                createJobInput.CaseReference = null;
                // As in every other in-case create call, true is passed as the in-case flag.
                jobIdentity = InternalCreateJob(createJobInput, true);
            }
            catch (Exception ex)
            {
                // Every failure, including lookup errors, leaves as a fault built by
                // ExceptionHandler instead of a raw exception.
                throw (ExceptionHandler.ProcessExceptionAsFault(ex));
            }

            return jobIdentity;
        }

        /// <summary>Creates a new Job and immediately starts at the specified node; the Process doesn't run to completion.</summary>
        /// <param name="sessionId">User session ID.</param>
        /// <param name="processIdentity">Contains the Process identity of the Process used to create Job with.</param>
        /// <param name="nodeIdentity">Contains the Node identity that Job will begin at.</param>
        /// <param name="processInitialization">Contains InitialVariables and StartDate values.</param>
        /// <param name="dataFormat">The format of variable data in the returned Job object.</param>
        /// <returns>A JobIdentity that has Id property set to the new Job.</returns>
        public JobIdentity CreateNewJobAndStartAt(string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity, ProcessInitialization processInitialization, DataFormat dataFormat)
        {
            // Input Validation
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("NodeName", nodeIdentity.Name);
            JobIdentity jobIdentity = null;
            try
            {
                // The session id is passed by ref and may be replaced by the validator, so every
                // later call must use the variable, not the original argument.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);

                // A process needs either an Id or a Name; with neither there is nothing to
                // resolve, so the call fails with a user error before any job exists.
                if (string.IsNullOrEmpty(processIdentity.Id) && string.IsNullOrEmpty(processIdentity.Name))
                {
                    throw (ExceptionHandler.CreateUserException(ErrorCode.API_UnableToRetrieveEntity, null, "Process"));
                }

                // A Name wins over an Id. When both are given, the job is created from the name
                // and the Id is not used to pick the process.
                if (string.IsNullOrEmpty(processIdentity.Name))
                {
                    // The job is created with client-side evaluation so it does not run through
                    // the process on its own; the restart below then moves it to the requested
                    // node.
                    jobIdentity = CreateJob(sessionId, processIdentity, processInitialization, dataFormat, JobEvaluationType.Client);
                }
                else
                {
                    jobIdentity = CreateNewJobUsingMapName(sessionId, processIdentity, processInitialization, dataFormat, JobEvaluationType.Client);
                }

                // The start node is chosen by name within the job just created, so the name must
                // match a node in that process.
                JobActivityIdentity jobActivityIdentity = new JobActivityIdentity();
                jobActivityIdentity.JobId = jobIdentity.Id;
                jobActivityIdentity.NodeName = nodeIdentity.Name;

                // The collection of identity assignments is left empty, so the restart makes no
                // extra resource assignments.
                ProcessActivityIdentityCollection optionalIdentityAssignments = new ProcessActivityIdentityCollection();

                // AnyParent is the restart mode for both start-at methods; it is cast to short
                // because RestartJobUsingNodeName takes the mode as a short.
                RestartType restartType = RestartType.AnyParent;

                // If the restart fails, the job created above is not removed. The caller gets a
                // fault and never receives its id.
                RestartJobUsingNodeName(sessionId, jobActivityIdentity, optionalIdentityAssignments, (short)restartType);
            }
            catch (Exception ex)
            {
                throw (ExceptionHandler.ProcessExceptionAsFault(ex));
            }

            return jobIdentity;
        }

        /// <summary>Launches a new Job in the specified process.</summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="processType">The process type: a job, a case, or a job in an existing case.</param>
        /// <param name="caseReference">The case reference number. Only used for a case management process.</param>
        /// <param name="processIdentity">The process ID/name to start.</param>
        /// <param name="processInitialization">The initialization settings for the job. Do not include any variables or values marked as output only.</param>
        /// <param name="dataFormat">The format for data returned by the call.</param>
        /// <returns>The job created.</returns>
        public JobIdentity CreateJobUsingProcessType(string sessionId, ProcessType processType, string caseReference, ProcessIdentity processIdentity, ProcessInitialization processInitialization, DataFormat dataFormat)
        {
            // Input Validation
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("sessionId", sessionId);

            JobIdentity jobIdentity = null;
            try
            {

                // This check uses the caller's own session; the customer session is only swapped
                // for the system session after it has passed.
                SessionValidator.Validate2(new SessionSummary(sessionId), AclType.All, PermissionType.None);

                // Requests made under the customer session id run the rest of the call as the
                // system session. The comparison ignores case.
                if (sessionId.Equals(GlobalSettings.TaldeRoCustomerSessionId, StringComparison.OrdinalIgnoreCase))
                {
                    sessionId = GlobalSettings.SystemSessionId;
                }

                // This is checked after the session swap, so an empty process identity still fails
                // with a user error, whichever session was used.
                if (string.IsNullOrEmpty(processIdentity.Id) && string.IsNullOrEmpty(processIdentity.Name))
                {
                    throw (ExceptionHandler.CreateUserException(ErrorCode.API_Process_failed_to_retrieve_a_valid_process, null));
                }

                // Only three process types are handled. Any other value leaves jobIdentity null,
                // and null is returned without an error.
                switch (processType)
                {
                    case ProcessType.Job:
                        // A plain job uses server-side evaluation, unlike the start-at methods, so
                        // it runs on from its start instead of waiting to be moved.
                        jobIdentity = CreateJob(sessionId, processIdentity, processInitialization, dataFormat, JobEvaluationType.Server);
                        break;

                    case ProcessType.Case:
                        // caseReference is used only by the Case and JobInCase branches and is
                        // ignored for plain jobs.
                        jobIdentity = CreateNewCase(sessionId, processIdentity, caseReference, processInitialization, dataFormat);
                        break;

                    case ProcessType.JobInCase:
                        // Only the case reference is filled in; the case id is resolved from it
                        // further along.
                        CaseIdentity caseJobIdentity = new CaseIdentity { CaseReference = caseReference };
                        jobIdentity = CreateJobInCaseUsingRef(sessionId, processIdentity, caseJobIdentity, processInitialization, dataFormat);
                        break;
                }
            }
            catch (Exception ex)
            {
                throw (ExceptionHandler.ProcessExceptionAsFault(ex));
            }

            return jobIdentity;
        }

        /// <summary>Creates a new Job using the passed in process Id and version and immediately starts at the specified node; the Process doesn't run to completion.</summary>
        /// <param name="sessionId">User session ID.</param>
        /// <param name="processIdentity">Contains the Process identity of the Process used to create Job with.</param>
        /// <param name="nodeIdentity">Contains the Node identity that Job will begin at.</param>
        /// <param name="processInitialization">Contains InitialVariables and StartDate values.</param>
        /// <param name="dataFormat">The format of variable data in the returned Job object.</param>
        /// <returns>A JobIdentity that has Id property set to the new Job.</returns>
        public JobIdentity CreateNewJobAndStartAtUsingVersion(string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity, ProcessInitialization processInitialization, DataFormat dataFormat)
        {
            // Input Validation
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("NodeName", nodeIdentity.Name);

            JobIdentity jobIdentity = null;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);

                // Version 0 counts as no version and is refused before any lookup, because this
                // method must start the named version.
                if (processIdentity.Version == 0)
                {
                    throw (ExceptionHandler.CreateUserException(ErrorCode.API_Process_failed_to_retrieve_a_valid_process, null));
                }

                // The version check comes first, so a request with neither version nor identity
                // reports the process error, not the missing-entity error.
                if (string.IsNullOrEmpty(processIdentity.Id) && string.IsNullOrEmpty(processIdentity.Name))
                {
                    throw (ExceptionHandler.CreateUserException(ErrorCode.API_UnableToRetrieveEntity, null, "Process"));
                }

                // Name wins over Id here as well. The version is applied in both branches.
                if (string.IsNullOrEmpty(processIdentity.Name))
                {
                    // Client-side evaluation keeps the new job waiting, so the node restart below
                    // decides where it really begins.
                    jobIdentity = CreateNewJobUsingVersion(sessionId, processIdentity, processInitialization, dataFormat, JobEvaluationType.Client);
                }
                else
                {
                    jobIdentity = CreateNewJobUsingMapNameAndVersion(sessionId, processIdentity, processInitialization, dataFormat, JobEvaluationType.Client);
                }

                JobActivityIdentity jobActivityIdentity = new JobActivityIdentity();
                jobActivityIdentity.JobId = jobIdentity.Id;
                jobActivityIdentity.NodeName = nodeIdentity.Name;

                ProcessActivityIdentityCollection optionalIdentityAssignments = new ProcessActivityIdentityCollection();

                RestartType restartType = RestartType.AnyParent;

                // As in CreateNewJobAndStartAt, a failed restart leaves the job in place without
                // returning its id.
                RestartJobUsingNodeName(sessionId, jobActivityIdentity, optionalIdentityAssignments, (short)restartType);
            }
            catch (Exception ex)
            {
                throw (ExceptionHandler.ProcessExceptionAsFault(ex));
            }

            return jobIdentity;
        }

        /// <summary>Creates a new Case using the passed in parameters and puts it in the passed in Case management process.</summary>
        /// <param name="sessionId">User session ID.</param>
        /// <param name="caseProcessIdentity">The Identity of the Case Process.</param>
        /// <param name="caseReference">Case Reference.</param>
        /// <param name="processInitialization">The Process initialization object.</param>
        /// <param name="dataFormat">The format of variable data in the returned Case object.</param>
        public JobIdentity CreateNewCase(string sessionId, ProcessIdentity caseProcessIdentity, string caseReference, ProcessInitialization processInitialization, DataFormat dataFormat)
        {
            // Input Validation
            ArgumentValidator.ValidateForNotNull("processIdentity", caseProcessIdentity);
            // This overload finds the process only by Id; callers holding a name should use
            // CreateNewCaseUsingMapName.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", caseProcessIdentity.Id);
            JobIdentity jobIdentity = null;

            try
            {
                ResourceIdentity resourceIdentity = null;

                // The resource returned by session validation becomes the creator of the case.
                resourceIdentity = SessionValidator.Validate2(new SessionSummary(sessionId), AclType.All, PermissionType.None);

                CaseIdentity caseIdentity = new CaseIdentity();
                caseIdentity.CaseReference = caseReference;

                // Case references must be unique; the check runs before any job is created, so a
                // duplicate reference leaves nothing behind.
                this.CheckAndRaiseExceptionIfCaseReferenceExists(caseIdentity);

                var createJobInput = new CreateJobInput(caseProcessIdentity, processInitialization, dataFormat, resourceIdentity);
                // Setting CaseReference is what makes this a new case instead of a plain job.
                createJobInput.CaseReference = caseReference;

                jobIdentity = InternalCreateJob(createJobInput, false);
            }
            catch (Exception ex)
            {
                throw (ExceptionHandler.ProcessExceptionAsFault(ex));
            }

            return jobIdentity;
        }

        /// <summary>Launches a new Case in the specified Case management process.</summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="caseProcessIdentity">The process ID/name to start.</param>
        /// <param name="caseReference">The case reference number.</param>
        /// <param name="processInitialization">The initialization settings for the job. Do not include any variables or values marked as output only.</param>
        public JobIdentity CreateNewCase2(string sessionId, ProcessIdentity caseProcessIdentity, string caseReference, ProcessInitialization processInitialization)
        {
            // Input Validation
            ArgumentValidator.ValidateForNotNull("processIdentity", caseProcessIdentity);
            JobIdentity jobIdentity = null;
            ResourceIdentity resourceIdentity = null;
            try
            {
                // The resource found for the session is passed on, so the case is created on
                // behalf of the session's user.
                resourceIdentity = SessionValidator.Validate2(new SessionSummary(sessionId), AclType.All, PermissionType.None);
                // InternalCreateNewCase does the id and reference checks for this entry point;
                // none are done here.
                jobIdentity = this.InternalCreateNewCase(caseProcessIdentity, caseReference, processInitialization, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw (ExceptionHandler.ProcessExceptionAsFault(ex));
            }

            return jobIdentity;
        }

        /// <summary>Creates a new Case with associated documents using the passed in parameters.</summary>
        /// <param name="sessionId">User session ID.</param>
        /// <param name="caseProcessIdentity">The Identity of the Case Process.</param>
        /// <param name="caseReference">Case Reference.</param>
        /// <param name="processWithDocumentsInitialization">Initialization Object with list of documents to submit.</param>
        /// <returns>A JobIdentity that has Id property set to the new Job.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required now")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required now")]
        public CreateJobWithDocumentsOutputs CreateCaseWithDocuments(string sessionId, ProcessIdentity caseProcessIdentity, string caseReference, ProcessWithDocumentsInitialization processWithDocumentsInitialization)
        {
            // Input Validation
            ArgumentValidator.ValidateForNotNull("processIdentity", caseProcessIdentity);
            ArgumentValidator.ValidateForNotNull("ProcessId", caseProcessIdentity);
            ArgumentValidator.ValidateForNotNull("processWithDocumentsInitialization", processWithDocumentsInitialization);

            CreateJobWithDocumentsOutputs createJobWithDocumentsOutputs = new CreateJobWithDocumentsOutputs();
            ResourceIdentity resourceIdentity = null;
            // isValueOrCSV is passed by ref to the helper that finds the document variable, which
            // may set it; it is not read later in this method.
            bool isValueOrCSV = false;
            try
            {
                SessionSummary session = new SessionSummary(sessionId);
                resourceIdentity = SessionValidator.Validate2(session, AclType.All, PermissionType.None);

                // Only the session used for document and folder work is switched to the system
                // session. The resource found above still belongs to the original caller and is
                // used to create the case.
                if (session.SessionId.Equals(GlobalSettings.TaldeRoCustomerSessionId, StringComparison.OrdinalIgnoreCase))
                {
                    session.SessionId = GlobalSettings.SystemSessionId;
                }

                JobVariable documentVariable = null;
                CaptureObject captureObject = null;

                // With no documents supplied, a folder is still created, so the case always has a
                // folder id to return.
                if (processWithDocumentsInitialization.Documents != null && processWithDocumentsInitialization.Documents.Count > 0)
                {
                    // A null document variable means no document or folder is created, and the
                    // output ids stay unset while the case is still created.
                    documentVariable = CaptureDocumentServiceHelper.GetJobVariable(session.SessionId, caseProcessIdentity, processWithDocumentsInitialization.Documents, processWithDocumentsInitialization.InputVariables, ref isValueOrCSV);

                    if (documentVariable != null)
                    {
                        // The variable's type code decides between CreateDocument and
                        // CreateDocuments; any other code creates nothing.
                        if ((int)documentVariable.VariableType == 32760)
                        {
                            captureObject = CaptureDocumentServiceHelper.CreateDocument(session.SessionId, processWithDocumentsInitialization.Documents, processWithDocumentsInitialization.FolderFields, documentVariable, this.GetThinClientActivityTypeForDocumentServices(processWithDocumentsInitialization), null, false);
                        }
                        else if ((int)documentVariable.VariableType == 32759)
                        {
                            captureObject = CaptureDocumentServiceHelper.CreateDocuments(session.SessionId, processWithDocumentsInitialization.Documents, processWithDocumentsInitialization.FolderFields, documentVariable, this.GetThinClientActivityTypeForDocumentServices(processWithDocumentsInitialization), null, false);
                        }
                    }

                    // Document and folder ids are copied only when a capture object came back;
                    // otherwise they keep their defaults.
                    if (captureObject != null)
                    {
                        createJobWithDocumentsOutputs.DocumentId = captureObject.DocumentId;
                        createJobWithDocumentsOutputs.FolderId = captureObject.FolderId;
                    }
                }
                else
                {
                    // No Document, Create CaseFolder(Default Document Set) on DB
                    createJobWithDocumentsOutputs.FolderId = CaptureDocumentServiceHelper.CreateFolder(session.SessionId, caseProcessIdentity, processWithDocumentsInitialization);
                }

                // Only the input variables and the start date are carried over from the documents
                // initialization; the document list itself does not reach job creation.
                ProcessInitialization processInitialization = new ProcessInitialization();
                processInitialization.InputVariables = processWithDocumentsInitialization.InputVariables;
                processInitialization.StartDate = processWithDocumentsInitialization.StartDate;

                // processInitialization's StartDate will be used for Case
                createJobWithDocumentsOutputs.JobIdentity = InternalCreateNewCase(caseProcessIdentity, caseReference, processInitialization, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw (ExceptionHandler.ProcessExceptionAsFault(ex));
            }

            return createJobWithDocumentsOutputs;
        }

        /// <summary>Creates a new Case using the passed in parameters and puts it in the passed in Case Process using the Case Process's Name.</summary>
        /// <param name="sessionId">User session ID.</param>
        /// <param name="caseProcessIdentity">The Identity of the Case Process.</param>
        /// <param name="caseJobIdentity">The Identity of the Case Job.</param>
        /// <param name="processInitialization">The Process initialization object.</param>
        /// <param name="dataFormat">The format of variable data in the returned object.</param>
        public JobIdentity CreateNewCaseUsingMapName(string sessionId, ProcessIdentity caseProcessIdentity, CaseIdentity caseJobIdentity, ProcessInitialization processInitialization, DataFormat dataFormat)
        {
            // Input Validation
            ArgumentValidator.ValidateForNotNull("processIdentity", caseProcessIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessName", caseProcessIdentity.Name);
            ArgumentValidator.ValidateForNotNull("caseJobIdentity", caseJobIdentity);
            JobIdentity jobIdentity = null;

            try
            {
                // The session's resource is only passed to the job input, so an invalid session
                // fails before the reference check and the name lookup.
                var resourceIdentity = SessionValidator.Validate2(new SessionSummary(sessionId), AclType.All, PermissionType.None);

                // This runs before the process name is resolved, so a duplicate reference is
                // reported even when the name is wrong.
                this.CheckAndRaiseExceptionIfCaseReferenceExists(caseJobIdentity);
                
                ProcessReader processReader = new ProcessReader();
                // The Id on the caller's caseProcessIdentity is overwritten with the id found for
                // the name.
                caseProcessIdentity.Id = processReader.GetProcessIdFromProcessName(caseProcessIdentity.Name);

                var createJobInput = new CreateJobInput(caseProcessIdentity, processInitialization, dataFormat, resourceIdentity);
                // A missing case reference is not rejected here; whatever caseJobIdentity holds is
                // passed on.
                createJobInput.CaseReference = caseJobIdentity.CaseReference;

                jobIdentity = InternalCreateJob(createJobInput, false);
            }
            catch (Exception ex)
            {
                throw (ExceptionHandler.ProcessExceptionAsFault(ex));
            }

            return jobIdentity;
        }

        /// <summary>Creates a new Case using the passed in parameters and puts it in the passed in Case Process using the Case Process's Name.</summary>
        /// <param name="caseProcessIdentity">The Identity of the Case Process.</param>
        /// <param name="caseJobIdentity">The Identity of the Case Job.</param>
        /// <param name="processInitialization">The Process initialization object.</param>
        /// <param name="dataFormat">The format of variable data in the returned object.</param>
        /// <param name="resourceIdentity">Represents a resource with resource ID and resource name.</param>
        public JobIdentity CreateNewCaseUsingMapName(ProcessIdentity caseProcessIdentity, CaseIdentity caseJobIdentity, ProcessInitialization processInitialization, DataFormat dataFormat, ResourceIdentity resourceIdentity)
        {
            // Input Validation
            ArgumentValidator.ValidateForNotNull("processIdentity", caseProcessIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessName", caseProcessIdentity.Name);
            ArgumentValidator.ValidateForNotNull("caseJobIdentity", caseJobIdentity);
            JobIdentity jobIdentity = null;

            try
            {
                // This overload trusts resourceIdentity from the caller and checks no session, so
                // it is meant for callers that have already validated one.
                this.CheckAndRaiseExceptionIfCaseReferenceExists(caseJobIdentity);

                ProcessReader processReader = new ProcessReader();
                caseProcessIdentity.Id = processReader.GetProcessIdFromProcessName(caseProcessIdentity.Name);

                var createJobInput = new CreateJobInput(caseProcessIdentity, processInitialization, dataFormat, resourceIdentity);
                createJobInput.CaseReference = caseJobIdentity.CaseReference;
                // CreateJobType is set to CreateCase only in this overload; the session-based
                // overload relies on the case reference alone.
                createJobInput.CreateJobType = CreateJobType.CreateNewCase;

                jobIdentity = this.InternalCreateJob(createJobInput, false);
            }
            catch (Exception ex)
            {
                throw (ExceptionHandler.ProcessExceptionAsFault(ex));
            }

            return jobIdentity;
        }

        /// <summary>Re-evaluates the Precondition of an Await Event Activity.</summary>
        /// <param name="sessionId">User session ID.</param>
        /// <param name="jobIdentity">Job Identity Object.</param>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "Need method to allow build to succeed")]
        public void RevaluatePrecondition(string sessionId, JobIdentity jobIdentity)
        {
            // Input Validation  
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

            try
            {
                // The session is only validated; its resource is not used for the re-evaluation.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);

                var jobReader = new JobReader();
                // The true flag is passed here and after raising an event below, so both paths
                // re-evaluate waiting event activities the same way.
                jobReader.GetAndReevaluateAwaitingEventActIfRequired(jobIdentity, true);
            }

            catch (Exception ex)
            {
                throw (ExceptionHandler.ProcessExceptionAsFault(ex));
            }
        }

        /// <summary>Creates a Job and progress it until the workflow reaches a point which needs either a document or variable update.</summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="createJobAndProgressInput">Input for the creating and starting the process.</param>
        /// <param name="dataFormat">Indicates the format for data returned by the call.</param>
        /// <returns>Returns JobProgressOutput type</returns>
        public JobProgressOutput CreateJobAndProgress(string sessionId, CreateJobAndProgressInput createJobAndProgressInput, DataFormat dataFormat)
        {
            // Validation
            ArgumentValidator.ValidateForNotNull("createJobAndProgressInput", createJobAndProgressInput);
            ArgumentValidator.ValidateForNotNull("processIdentity", createJobAndProgressInput.ProcessIdentity);
            // A process Id is required unless UsingName is set, and the name lookup below then
            // replaces it.
            if (!createJobAndProgressInput.UsingName)
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", createJobAndProgressInput.ProcessIdentity.Id);
            }

            JobProgressOutput jobProgressOutput = new JobProgressOutput();
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);

                // With UsingName, the name must be non-empty and decides the process.
                if (createJobAndProgressInput.UsingName)
                {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessName", createJobAndProgressInput.ProcessIdentity.Name);
                    ProcessReader processReader = new ProcessReader();
                    createJobAndProgressInput.ProcessIdentity.Id = processReader.GetProcessIdFromProcessName(createJobAndProgressInput.ProcessIdentity.Name);
                }

                // A job inside a case needs the case id itself; a case reference alone is not
                // accepted on this path.
                if (createJobAndProgressInput.CreateJobIncase)
                {
                    ArgumentValidator.ValidateForNotNull("Case job id", createJobAndProgressInput.CaseIdentity);
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("Case job id", createJobAndProgressInput.CaseIdentity.CaseId);
                }

                // The input object, with its possibly replaced process Id, is handed on as it is.
                jobProgressOutput = this.InternalCreateJobAndProgress(sessionId, createJobAndProgressInput, dataFormat);
            }
            catch (Exception ex)
            {
                throw (ExceptionHandler.ProcessExceptionAsFault(ex));
            }

            return jobProgressOutput;
        }
        
        /// <summary>Updates the Job input variables and raise a event.</summary>
        /// <param name="sessionId">A session Id.</param>
        /// <param name="jobEvent">Contains the JobId to apply event and variable updates to.</param>
        /// <param name="variables">Contains the variables to update.</param>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "Need method to allow build to succeed")]
        public void RaiseEventUpdateVariables(string sessionId, JobEvent jobEvent, VariableCollection variables)
        {
            // Input Validation
            ArgumentValidator.ValidateForNotNull("jobEvent", jobEvent);
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobEvent.JobIdentity);
            ArgumentValidator.ValidateForNotNull("Event", jobEvent.Event);
            ArgumentValidator.ValidateForNotNull("Source", jobEvent.Source);
            ArgumentValidator.ValidateForNotNull("variables", variables);

            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);

                JobReader jobReader = new JobReader();
                // The job's current variables and its workqueue definition are read first, because
                // the new values are checked against them and the write needs the workqueue.
                VariableCollectionWithWorkqueueId allVariables = jobReader.GetJobVariablesWithWorkqueueId(jobEvent.JobIdentity, resourceIdentity);

                JobVariableProcessor jobVariableProcessor = new JobVariableProcessor();
                // Validation uses DataFormat.Typed, so incoming values must already be typed; a
                // bad variable stops the call before the event is stored.
                jobVariableProcessor.ValidateJobVariableParameters(jobEvent.JobIdentity.Id, allVariables.Variables, variables, DataFormat.Typed);

                JobWriter jobWriter = new JobWriter();
                // The event and the variable changes are written in one call, so an awaiting
                // activity never sees the event without the new values.
                jobWriter.AddEventAndUpdateVars(jobEvent, variables, resourceIdentity, allVariables.WorkQueueDefinitionId);

                // Re-evaluation comes after the write, so waiting preconditions see both the new
                // event and the updated variables.
                jobReader.GetAndReevaluateAwaitingEventActIfRequired(jobEvent.JobIdentity, true);
            }
            catch (Exception ex)
            {
                throw (ExceptionHandler.ProcessExceptionAsFault(ex));
            }
        }

        /// <summary>
        /// Gets the jobs found by the JobSummaryFilter.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="jobSummaryFilter">Filter to apply when returning the jobs</param>
        /// <returns>A Job Summary Collection</returns>
        public JobsSummaryCollection GetJobsSummary(string sessionId, JobSummaryFilter jobSummaryFilter)
        {
            JobsSummaryCollection resultCollection = new JobsSummaryCollection();
            try
            {
                // The caller's resource is passed to the reader, so the summaries can depend on
                // who is asking.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);

                var jobReader = new JobReader();

                // The filter is passed through unchecked; how a null filter is handled depends on
                // JobReader.
                resultCollection = jobReader.GetJobsSummary(resourceIdentity, jobSummaryFilter);
            }
            catch (Exception ex)
            {
                throw (ExceptionHandler.ProcessExceptionAsFault(ex));
            }

            return resultCollection;
        }
    }
}
