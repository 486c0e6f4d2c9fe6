/*
 * Creates jobs, new cases and jobs inside existing cases for the job service, and can capture
 * documents first and return their field values afterwards. The case helpers choose a creation
 * path from whichever identifiers are filled: process Id or process Name, and case Id or case
 * Reference. The with-documents helpers share one sequence: validate the session, derive job
 * variable data from the submitted documents, create a document only when that data exists, create
 * and progress the job, then optionally read back variables and document fields and delete
 * documents left unprocessed. The synchronous path runs document and job creation inside an
 * in-memory document scope and commits to the database only when StoreFolderAndDocuments is set. A
 * query helper merges a stored query's filter with caller overrides and turns a no-permission
 * error into an access-denied user fault.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Synchronous;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Queries;
using DalsaTix.Core.Reporting;
using DalsaTix.Core.Users;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.TaldeRo.DocumentServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using Ex = DalsaTix.Common.ErrorHandling.ExceptionHandler;
using ActivityType = Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// JobService class.
    /// </summary>
    public partial class JobService : DefaultServiceBehavior, IJobService
    {
        #region Private Methods

        /// <summary>
        /// Method which create Job for New Case based on CaseType
        /// </summary>
        /// <param name="caseProcessIdentity">caseIdentity</param>
        /// <param name="caseReference">caseReference</param>
        /// <param name="processInitialization">ProcessInitializationInfo</param>
        /// <param name="resourceIdentity">Resource Identity</param>
        /// <returns>JobIdentity</returns>
        private JobIdentity InternalCreateNewCase(ProcessIdentity caseProcessIdentity, string caseReference, 
            ProcessInitialization processInitialization, ResourceIdentity resourceIdentity)
        {
            // Stays null when the process identity has neither Id nor Name, so the caller gets
            // null rather than an exception in that case.
            JobIdentity jobIdentity = null;
            // Only a JSON endpoint changes the format; every other endpoint passes
            // DataFormat.Unknown down unchanged.
            DataFormat dataFormat = DataFormat.Unknown;
            if (WcfUtilities.IsJsonEndpoint())
            {
                dataFormat = DataFormat.Json;
            }

            // Id wins over Name: with Id "P1" and Name "Claims" both set, only the Id path through
            // InternalCreateNewCase2 runs and the Name is ignored.
            if (!string.IsNullOrEmpty(caseProcessIdentity.Id))
            {
                jobIdentity = InternalCreateNewCase2(caseProcessIdentity, caseReference, processInitialization,
                    dataFormat, resourceIdentity);
            }
            else if (!string.IsNullOrEmpty(caseProcessIdentity.Name))
            {
                // The Name path wraps the reference in a CaseIdentity because
                // CreateNewCaseUsingMapName takes one, whereas InternalCreateNewCase2 takes the
                // raw reference string.
                CaseIdentity caseIdentity = new CaseIdentity();
                caseIdentity.CaseReference = caseReference;

                jobIdentity = CreateNewCaseUsingMapName(caseProcessIdentity, caseIdentity, processInitialization, dataFormat, resourceIdentity);
            }

            return jobIdentity;
        }

        /// <summary>
        /// Method which creates JobIdentity internally
        /// </summary>
        /// <param name="caseProcessIdentity">ProcessIdentity</param>
        /// <param name="caseJobIdentity">CaseIdentity</param>
        /// <param name="processInitilisation">processInitilisation</param>
        /// <param name="resourceIdentity">Resource Identity</param>
        /// <returns>JobIdentity</returns>
        private JobIdentity InternalCreateJobInCase(ProcessIdentity caseProcessIdentity, CaseIdentity caseJobIdentity, 
            ProcessInitialization processInitilisation, ResourceIdentity resourceIdentity)
        {
            // Returned as null when none of the four identifier combinations below matches.
            JobIdentity processJobIdentity = null;

            // Same endpoint-based format choice as InternalCreateNewCase; the progress variant
            // below takes the format as a parameter instead.
            DataFormat dataFormat = DataFormat.Unknown;
            if (WcfUtilities.IsJsonEndpoint())
            {
                dataFormat = DataFormat.Json;
            }

            // Branches are tested in order, so case Id beats case Reference and process Id beats
            // process Name. Example: CaseId "C7", CaseReference "R1" and only a process Name make
            // the first two tests fail on the empty process Id, and the third one calls
            // CreateJobInCaseUsingMapName.
            if (!string.IsNullOrEmpty(caseJobIdentity.CaseId) && !string.IsNullOrEmpty(caseProcessIdentity.Id))
            {
                processJobIdentity = CreateJobInCase(caseProcessIdentity, caseJobIdentity, processInitilisation,
                    dataFormat, resourceIdentity);
            }
            else if (!string.IsNullOrEmpty(caseJobIdentity.CaseReference) && !string.IsNullOrEmpty(caseProcessIdentity.Id))
            {
                processJobIdentity = CreateJobInCaseUsingRef(caseProcessIdentity, caseJobIdentity, processInitilisation,
                    dataFormat, resourceIdentity);
            }
            else if (!string.IsNullOrEmpty(caseJobIdentity.CaseId) && !string.IsNullOrEmpty(caseProcessIdentity.Name))
            {
                processJobIdentity = CreateJobInCaseUsingMapName(caseProcessIdentity, caseJobIdentity, processInitilisation,
                    dataFormat, resourceIdentity);
            }
            else if (!string.IsNullOrEmpty(caseJobIdentity.CaseReference) && !string.IsNullOrEmpty(caseProcessIdentity.Name))
            {
                processJobIdentity = CreateJobInCaseUsingRefMapName(caseProcessIdentity, caseJobIdentity, processInitilisation,
                    dataFormat, resourceIdentity);
            }

            return processJobIdentity;
        }

        /// <summary>
        /// Method which creates JobProgressOutput internally
        /// </summary>
        /// <param name="caseProcessIdentity">ProcessIdentity</param>
        /// <param name="caseJobIdentity">CaseIdentity</param>
        /// <param name="processInitilisation">processInitilisation</param>
        /// <param name="resourceIdentity">Resource Identity</param>
        /// <param name="dataFormat">dataFormat</param>
        /// <returns>JobProgressOutput</returns>
        private JobProgressOutput InternalCreateJobInCaseAndProgress(ProcessIdentity caseProcessIdentity, CaseIdentity caseJobIdentity,
            ProcessInitialization processInitilisation, ResourceIdentity resourceIdentity, DataFormat dataFormat)
        {
            // Created first so that whichever branch matches can store the new JobIdentity on it.
            JobProgressOutput jobProgressOutput = new JobProgressOutput();
            // This sets Evaluate on the caller's own ProcessInitialization object, so a caller
            // that reuses that object afterwards sees Evaluate as false.
            processInitilisation.Evaluate = false;

            // Same branch order and precedence as InternalCreateJobInCase.
            if (!string.IsNullOrEmpty(caseJobIdentity.CaseId) && !string.IsNullOrEmpty(caseProcessIdentity.Id))
            {
                jobProgressOutput.JobIdentity = CreateJobInCase(caseProcessIdentity, caseJobIdentity,
                    processInitilisation, dataFormat, resourceIdentity);
            }
            else if (!string.IsNullOrEmpty(caseJobIdentity.CaseReference) && !string.IsNullOrEmpty(caseProcessIdentity.Id))
            {
                jobProgressOutput.JobIdentity = CreateJobInCaseUsingRef(caseProcessIdentity, caseJobIdentity, 
                    processInitilisation, dataFormat, resourceIdentity);
            }
            else if (!string.IsNullOrEmpty(caseJobIdentity.CaseId) && !string.IsNullOrEmpty(caseProcessIdentity.Name))
            {
                jobProgressOutput.JobIdentity = CreateJobInCaseUsingMapName(caseProcessIdentity, caseJobIdentity, 
                    processInitilisation, dataFormat, resourceIdentity);
            }
            else if (!string.IsNullOrEmpty(caseJobIdentity.CaseReference) && !string.IsNullOrEmpty(caseProcessIdentity.Name))
            {
                jobProgressOutput.JobIdentity = CreateJobInCaseUsingRefMapName(caseProcessIdentity, caseJobIdentity, 
                    processInitilisation, dataFormat, resourceIdentity);
            }

            Job createdJob =  null;
            // Requires one branch above to have matched: otherwise JobIdentity is still null and
            // reading its Id here throws. ProcessId and ParentProcessId take the same value, as do
            // the two version fields.
            createdJob = new Job(new JobSummary()
            {
                Id = jobProgressOutput.JobIdentity.Id,
                ProcessId = caseProcessIdentity.Id,
                ProcessVersion = caseProcessIdentity.Version,
                //This will be same as the top level parent
                ParentProcessId = caseProcessIdentity.Id,
                ParentProcessVersion = caseProcessIdentity.Version,
                JobStatus = jobProgressOutput.JobStatus
            });

            // The job carries the session resource as well as receiving it as an argument to
            // ProgressJob.
            createdJob.ResourceIdentity = resourceIdentity;

            //Create Job Activity step
            jobProgressOutput = ProgressJob(createdJob, resourceIdentity, dataFormat);

            // The returned object is wholly the one ProgressJob produced; the output built above
            // served only to hold the identity used in the summary.
            return jobProgressOutput;
        }

        /// <summary>
        /// This method is used internally by other create Job methods.
        /// </summary>
        /// <param name="caseProcessIdentity">case process identity</param>
        /// <param name="caseReference">case reference</param>
        /// <param name="processInitialization">processInitialization</param>
        /// <param name="dataFormat">data format</param>
        /// <param name="resourceIdentity">Resource Identity</param>
        /// <returns>JobIdentity</returns>
        private JobIdentity InternalCreateNewCase2(ProcessIdentity caseProcessIdentity, string caseReference,
            ProcessInitialization processInitialization, DataFormat dataFormat, ResourceIdentity resourceIdentity)
        {
            // Both checks run outside the try block, so a null identity or empty Id fails with the
            // validator's own exception instead of going through ProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("processIdentity", caseProcessIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", caseProcessIdentity.Id);

            JobIdentity jobIdentity = null;
            try
            {
                CaseIdentity caseIdentity = new CaseIdentity();
                caseIdentity.CaseReference = caseReference;
                // The duplicate-reference check runs before the input is built, so an existing
                // reference stops the call before any job is created.
                CheckAndRaiseExceptionIfCaseReferenceExists(caseIdentity);
                CreateJobInput createJobInput = new CreateJobInput(caseProcessIdentity, processInitialization, dataFormat, resourceIdentity);
                createJobInput.CaseReference = caseReference;
                // Marks the request as a new-case creation for InternalCreateJob; the reference is
                // carried on the input, not on a CaseIdentity.
                createJobInput.CreateJobType = CreateJobType.CreateNewCase;
                jobIdentity = this.InternalCreateJob(createJobInput, false);
            }
            catch (Exception e)
            {
                // Any failure inside the try, including a duplicate case reference, is rethrown as
                // the fault ProcessExceptionAsFault builds.
                throw Ex.ProcessExceptionAsFault(e, true);
            }

            return jobIdentity;
        }

        /// <summary>
        /// Method gets the thin client activity depend on ProcessWithDocumentsInitialization instance FromImport, FromDORDALIX 
        /// </summary>
        /// <param name="initializationData">Initialization data</param>
        /// <returns>ActivityType value</returns>
        private ActivityType GetThinClientActivityTypeForDocumentServices(ProcessWithDocumentsInitialization initializationData)
        {
            // DataCapture is the default, including when initializationData is null. FromImport is
            // tested first, so an object with both FromImport and FromDordalix set yields Import.
            var activityType = ActivityType.DataCapture;
            if (initializationData != null && initializationData.FromImport)
            {
                activityType = ActivityType.Import;
            }
            else if (initializationData != null && initializationData.FromDordalix)
            {
                activityType = ActivityType.DordalixImport;
            }

            return activityType;
        }

        /// <summary>
        /// Method which creates a Job and return documents and fields for Documents
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="processWithDocumentsInitialization">ProcessWithDocumentInitialization</param>
        /// <param name="returnDocumentFields">returnDocumentFields</param>
        /// <param name="variablesToReturn">List of variables to return.</param>
        /// <param name="returnVariables">returnVariables</param>
        /// <param name="dataFormat">Data format of response.</param>
        /// <returns>Job with Documents</returns>
        private JobWithDocumentsProgressOutput InternalCreateJobWithDocumentsAndProgress(string sessionId, ProcessIdentity processIdentity,
            ProcessWithDocumentsInitialization processWithDocumentsInitialization, bool returnDocumentFields,
           VariableIdentityCollection variablesToReturn, bool returnVariables, DataFormat dataFormat)
        {
            // Passed by ref so GetJobVariable can report through it; this method does not read it
            // again.
            bool fromDummyConnector = false;
            // Session validation runs before any document work, and the returned resource identity
            // is used later when reading document field values.
            var resourceIdentity = SessionValidator.Validate2(new SessionSummary(sessionId, false), AclType.AccessAll, PermissionType.Allow);

            var response = new JobWithDocumentsProgressOutput();

            // A null result means no variable data could be derived from the submitted documents,
            // and then no document is created.
            var variableData = CaptureDocumentServiceHelper.GetJobVariable(sessionId, processIdentity, processWithDocumentsInitialization.Documents, processWithDocumentsInitialization.InputVariables, ref fromDummyConnector);
            // Collects the capture objects created in this call so that GetDocumentFieldValues can
            // later read fields for exactly those documents.
            var captureObjects = new List<CaptureObject>();

            //Call the EP_CreateDocuments only when the client has sent the 2 documents.
            if (variableData != null)
            {
                // The activity type is fixed to DataCapture here. Only the document and folder ids
                // are copied to the response; both stay unset when no document was created.
                var captureObject = CaptureDocumentServiceHelper.CreateDocument(sessionId, processWithDocumentsInitialization.Documents, processWithDocumentsInitialization.FolderFields, variableData, ActivityType.DataCapture, captureObjects);
                response.DocumentId = captureObject.DocumentId;
                response.FolderId = captureObject.FolderId;
            }

            // Only InputVariables and StartDate pass to the job; Documents and FolderFields were
            // already consumed by document creation above.
            var pi = new ProcessInitialization
            {
                InputVariables = processWithDocumentsInitialization.InputVariables,
                StartDate = processWithDocumentsInitialization.StartDate
            };

            // No CaseIdentity is set, so this creates a standalone job rather than a job inside a
            // case.
            var cpjInput = new CreateJobAndProgressInput
            {
                ProcessIdentity = processIdentity,
                ProcessInitialization = pi
            };

            var job = this.InternalCreateJobAndProgress(sessionId, cpjInput, dataFormat);  //if the session does not exist an error will be thrown.

            // Identity, status and pending manual activities come from the create-and-progress
            // result; ManualPendingActivities must already exist on the new response for AddRange
            // to work.
            response.JobIdentity = job.JobIdentity;
            response.JobStatus = job.JobStatus;
            response.ManualPendingActivities.AddRange(job.ManualPendingActivities);

            //Updating new Job variables 
            if (returnVariables && variablesToReturn != null)
            {
                // The process identity is passed here, while the in-case variant passes null in
                // this position.
                var variables = this.GetJobVariablesValues(sessionId, response.JobIdentity, variablesToReturn, processIdentity, true, dataFormat);
                response.ReturnedVariables = new VariableValueCollection();

                foreach (Variable v in variables)
                {
                    // Each variable becomes a VariableValue keyed by its identity Id, with true as
                    // the third argument.
                    var variableValue = new VariableValue(v.Value, v.Identity.Id, true);
                    response.ReturnedVariables.Add(variableValue);
                }
            }

            if (returnDocumentFields)
            {
                // Filled by GetDocumentFieldValues with ids of documents it did not process; those
                // documents are then deleted so they do not remain after the call.
                var unProcessedDocIds = new StringCollection();
                response.ReturnedDocumentFields = CaptureDocumentServiceHelper.GetDocumentFieldValues(sessionId, processWithDocumentsInitialization.Documents, captureObjects, resourceIdentity, unProcessedDocIds);

                // Cleanup runs only inside this block, so when returnDocumentFields is false no
                // unprocessed documents are deleted here.
                if (unProcessedDocIds.Count > 0)
                {
                    CaptureDocumentServiceHelper.DeleteDocuments(sessionId, unProcessedDocIds);
                }
            }

            return response;
        }

        /// <summary>
        /// Method which creates a Job and return documents and fields for Documents
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="caseIdentity">Case Identity</param>
        /// <param name="processWithDocumentsInitialization">Initialization Data</param>
        /// <param name="returnDocumentFields">returnDocumentFields</param>
        /// <param name="variablesToReturn">List of variables to return.</param>
        /// <param name="returnVariables">returnVariables</param>
        /// <param name="dataFormat">Format of the response.</param>
        /// <returns>Job with Documents</returns>
        private JobWithDocumentsProgressOutput InternalCreateJobInCaseWithDocumentsAndProgress(string sessionId,
                                ProcessIdentity processIdentity, CaseIdentity caseIdentity,
                                ProcessWithDocumentsInitialization processWithDocumentsInitialization, bool returnDocumentFields,
                                VariableIdentityCollection variablesToReturn, bool returnVariables, DataFormat dataFormat)
        {
            // Follows the same document, variable and field steps as
            // InternalCreateJobWithDocumentsAndProgress, but creates the job inside an existing
            // case.
            bool fromDummyConnector = false;
            var response = new JobWithDocumentsProgressOutput();
            var resourceIdentity = SessionValidator.Validate2(new SessionSummary(sessionId, false), AclType.AccessAll, PermissionType.Allow);
            var variableData = CaptureDocumentServiceHelper.GetJobVariable(sessionId, processIdentity, processWithDocumentsInitialization.Documents, processWithDocumentsInitialization.InputVariables, ref fromDummyConnector);
            var captureObjects = new List<CaptureObject>();

            //Call the EP_CreateDocuments only when the client has sent the 2 documents.
            if (variableData != null)
            {
                // Same rule as the standalone variant: a document is created only when variable
                // data was derived, always as DataCapture.
                var captureObject = CaptureDocumentServiceHelper.CreateDocument(sessionId, processWithDocumentsInitialization.Documents, processWithDocumentsInitialization.FolderFields, variableData, ActivityType.DataCapture, captureObjects);
                response.DocumentId = captureObject.DocumentId;
                response.FolderId = captureObject.FolderId;
            }

            // Only InputVariables and StartDate are carried into the job's initialization.
            var pi = new ProcessInitialization
            {
                InputVariables = processWithDocumentsInitialization.InputVariables,
                StartDate = processWithDocumentsInitialization.StartDate
            };

            // Routing by case Id or Reference and process Id or Name happens inside
            // InternalCreateJobInCaseAndProgress, which also sets Evaluate to false on this new
            // initialization object and uses the resource from session validation.
            var job = this.InternalCreateJobInCaseAndProgress(processIdentity, caseIdentity, pi, resourceIdentity, dataFormat);  //if the session does not exist an error will be thrown.
            response.JobIdentity = job.JobIdentity;
            response.JobStatus = job.JobStatus;
            response.ManualPendingActivities.AddRange(job.ManualPendingActivities);

            //Updating new Job variables 
            if (returnVariables && variablesToReturn != null)
            {
                // The process identity argument is null here, unlike the standalone and new-case
                // variants, which pass processIdentity.
                var variables = this.GetJobVariablesValues(sessionId, response.JobIdentity, variablesToReturn, null, true, dataFormat); ;
                response.ReturnedVariables = new VariableValueCollection();

                foreach (Variable v in variables)
                {
                    // Each returned variable is copied as a VariableValue keyed by its identity
                    // Id.
                    var variableValue = new VariableValue(v.Value, v.Identity.Id, true);
                    response.ReturnedVariables.Add(variableValue);
                }
            }

            if (returnDocumentFields)
            {
                // As in the other variants, documents that GetDocumentFieldValues leaves
                // unprocessed are deleted, and only when field values were requested.
                var unProcessedDocIds = new StringCollection();
                response.ReturnedDocumentFields = CaptureDocumentServiceHelper.GetDocumentFieldValues(sessionId, processWithDocumentsInitialization.Documents, captureObjects, resourceIdentity, unProcessedDocIds);

                if (unProcessedDocIds.Count > 0)
                {
                    CaptureDocumentServiceHelper.DeleteDocuments(sessionId, unProcessedDocIds);
                }
            }

            return response;
        }

        /// <summary>
        /// Method which creates a Job and return documents and fields for Documents
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="caseReference">caseReference</param>
        /// <param name="processWithDocumentsInitialization">ProcessWithDocumentInitialization</param>
        /// <param name="returnDocumentFields">returnDocumentFields</param>
        /// <param name="variablesToReturn">List of variables to return.</param>
        /// <param name="returnVariables">returnVariables</param>
        /// <param name="dataFormat">Data format</param>
        /// <returns>Job with Documents</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
        private JobWithDocumentsProgressOutput InternalCreateCaseWithDocumentsAndProgress(string sessionId,
            ProcessIdentity processIdentity, string caseReference, ProcessWithDocumentsInitialization processWithDocumentsInitialization,
            bool returnDocumentFields, VariableIdentityCollection variablesToReturn, bool returnVariables, DataFormat dataFormat)
        {
            // Declared up front and assigned later from InternalCreateCaseAndProgress.
            var response = new JobWithDocumentsProgressOutput();
            JobProgressOutput job = null;
            bool fromDummyConnector = false;

            // The session is validated before the duplicate check, so an invalid session fails
            // first even when the reference is already in use.
            var resourceIdentity = SessionValidator.Validate2(new SessionSummary(sessionId, false), AclType.AccessAll, PermissionType.Allow);

            CaseIdentity caseIdentity = new CaseIdentity();
            caseIdentity.CaseReference = caseReference;

            // Runs before document creation, so a duplicate case reference fails the call before
            // any document or job is created.
            CheckAndRaiseExceptionIfCaseReferenceExists(caseIdentity);

            var variableData = CaptureDocumentServiceHelper.GetJobVariable(sessionId, processIdentity, processWithDocumentsInitialization.Documents, processWithDocumentsInitialization.InputVariables, ref fromDummyConnector);
            var captureObjects = new List<CaptureObject>();

            //Call the EP_CreateDocuments only when the client has sent the 2 documents.
            if (variableData != null)
            {
                // A document is created only when variable data was derived; its document and
                // folder ids go to the response.
                var captureObject = CaptureDocumentServiceHelper.CreateDocument(sessionId, processWithDocumentsInitialization.Documents, processWithDocumentsInitialization.FolderFields, variableData, ActivityType.DataCapture, captureObjects);
                response.DocumentId = captureObject.DocumentId;
                response.FolderId = captureObject.FolderId;
            }

            // Only InputVariables and StartDate carry over to the new case's job.
            var pi = new ProcessInitialization
            {
                InputVariables = processWithDocumentsInitialization.InputVariables,
                StartDate = processWithDocumentsInitialization.StartDate
            };

            // The CaseIdentity holds only the reference, which marks this as a request for a new
            // case with that reference.
            var cpjInput = new CreateJobAndProgressInput
            {
                CaseIdentity = caseIdentity,
                ProcessInitialization = pi,
                ProcessIdentity = processIdentity
            };

            job = this.InternalCreateCaseAndProgress(sessionId, cpjInput, dataFormat);  //if the session does not exist an error will be thrown.

            // Response identity, status and pending manual activities are copied from the new
            // case's job.
            response.JobIdentity = job.JobIdentity;
            response.JobStatus = job.JobStatus;
            response.ManualPendingActivities.AddRange(job.ManualPendingActivities);

            //Updating new Job variables
            if (returnVariables && variablesToReturn != null)
            {
                // The process identity is passed here, as in the standalone variant.
                var variables = this.GetJobVariablesValues(sessionId, response.JobIdentity, variablesToReturn, processIdentity, true, dataFormat);
                response.ReturnedVariables = new VariableValueCollection();

                foreach (Variable v in variables)
                {
                    var variableValue = new VariableValue(v.Value, v.Identity.Id, true);
                    response.ReturnedVariables.Add(variableValue);
                }
            }

            if (returnDocumentFields)
            {
                var unProcessedDocIds = new StringCollection();
                // Reads fields for the documents created in this call; ids it reports as
                // unprocessed are deleted just below.
                response.ReturnedDocumentFields = CaptureDocumentServiceHelper.GetDocumentFieldValues(sessionId, processWithDocumentsInitialization.Documents, captureObjects, resourceIdentity, unProcessedDocIds);

                if (unProcessedDocIds.Count > 0)
                {
                    CaptureDocumentServiceHelper.DeleteDocuments(sessionId, unProcessedDocIds);
                }
            }

            return response;
        }

        /// <summary>
        /// To hold the created document in memory
        /// </summary>
        /// <param name="sessionId">Current Session ID</param>
        /// <param name="createJobSyncInput">Request parameter object</param>
        /// <param name="captureObjects">returns capture objects</param>
        /// <param name="isCreateJobSync">false by default and true when the method is called internally.</param>
        private void InternalCreateDocumentInMemory(string sessionId, CreateJobSyncInput createJobSyncInput, List<CaptureObject> captureObjects, bool isCreateJobSync = false)
        {
            // Stays null when Documents is null or no variable data is derived, and that null then
            // overwrites InMemoryCaptureObject at the end.
            CaptureObject captureObject = null;
            bool fromDummyConnector = false;

            // Documents null means no document is created; this method does not check for an empty
            // collection, which the caller does.
            if (createJobSyncInput.Documents != null)
            {
                // The process identity, documents and input variables all come from the request
                // object.
                var variableData = CaptureDocumentServiceHelper.GetJobVariable(sessionId, createJobSyncInput.ProcessIdentity, createJobSyncInput.Documents, createJobSyncInput.InputVariables, ref fromDummyConnector);

                //Call the EP_CreateDocuments only when the client has sent the 2 documents.
                if (variableData != null)
                {
                    // Any value other than false selects CreateDocuments, which handles the
                    // request's documents as several documents rather than one.
                    if (createJobSyncInput.MultipleDocuments == false)
                    {
                        // isCreateJobSync is forwarded unchanged to the helper in both branches.
                        captureObject = CaptureDocumentServiceHelper.CreateDocument(sessionId, createJobSyncInput.Documents, createJobSyncInput.FolderFields, variableData, ActivityType.DataCapture, captureObjects, isCreateJobSync);
                    }
                    else
                    {
                        captureObject = CaptureDocumentServiceHelper.CreateDocuments(sessionId, createJobSyncInput.Documents, createJobSyncInput.FolderFields, variableData, ActivityType.DataCapture, captureObjects, isCreateJobSync);
                    }
                }
            }

            // Always assigned, so the placeholder set by InternalCreateJobSyncWithDocument is
            // replaced by the created object or by null; later steps treat null as no document.
            createJobSyncInput.InMemoryCaptureObject = captureObject;
        }

        /// <summary>
        /// Process the CreateJobSyncInput when documents are sent against the request
        /// </summary>
        /// <param name="sessionId">SessionID</param>
        /// <param name="createJobSyncInput">Request parameter object</param>
        /// <param name="captureObjects">Capture objects</param>
        /// <returns>returns value of type DocumentFields2Collection</returns>
        private DocumentFields2Collection ProcessSyncJobWithDocumentOutput(string sessionId, CreateJobSyncInput createJobSyncInput, List<CaptureObject> captureObjects)
        {
            // Starts as an empty collection so callers can read Count without a null check.
            var respondDocumentFields = new DocumentFields2Collection();

            if (createJobSyncInput.InMemoryCaptureObject != null)
            {
                // Reads fields for the capture objects collected during in-memory creation, using
                // the request for any further settings.
                respondDocumentFields = CaptureDocumentServiceHelper.GetDocumentFieldValuesSynchronously(sessionId, captureObjects, createJobSyncInput);
            }

            return respondDocumentFields;
        }

        /// <summary>
        /// To iniatiate a job and ptoceed deeper
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="createJobSyncInput">Request parameter object</param>
        /// <param name="dataFormat">Data format of response.</param>
        /// <returns>Returns SyncJobWithDocuments instance</returns>
        private SyncJobWithDocuments InternalCreateJobSyncWithDocument(string sessionId, CreateJobSyncInput createJobSyncInput, DataFormat dataFormat)
        {
            // Returned empty, apart from defaults, when the synchronous job creation yields null.
            var response = new SyncJobWithDocuments();
            var captureObjects = new List<CaptureObject>();
            // The validated resource becomes the job's creator; this call passes true in
            // SessionSummary, whereas the progress methods pass false.
            createJobSyncInput.Creator = SessionValidator.Validate2(new SessionSummary(sessionId, true), AclType.AccessAll, PermissionType.Allow);
            //this will be assigned in InternalCreateDocumentInMemory method
            createJobSyncInput.InMemoryCaptureObject = new CaptureObject();

            // Document creation, job creation and the optional commit all happen inside this
            // scope, which is disposed when the block ends, including when an exception is thrown.
            using (var serviceScope = new DocumentServiceInMemoryScope(sessionId))
            {
                // Both null and empty document collections skip in-memory document creation.
                if (createJobSyncInput.Documents != null && createJobSyncInput.Documents.Count > 0)
                {
                    this.InternalCreateDocumentInMemory(sessionId, createJobSyncInput, captureObjects, true);
                }

                // The job is created from the request object, which now carries the creator and
                // the in-memory capture object.
                var syncJob = this.InternalCreateNewJobST(sessionId, createJobSyncInput, dataFormat);

                // A null job leaves the response unfilled and skips the database commit.
                if (syncJob != null)
                {
                    // Field values are read after the job exists, from the capture objects
                    // collected above.
                    var respondDocumentFields = this.ProcessSyncJobWithDocumentOutput(sessionId, createJobSyncInput, captureObjects);

                    response.ReturnedVariables = syncJob.ReturnedVariables;
                    response.JobIdentity = syncJob.JobIdentity;
                    response.ReturnedDocumentFields = respondDocumentFields;

                    // Null here means documents were sent but no variable data was derived, so no
                    // document or folder ids are returned.
                    if (createJobSyncInput.InMemoryCaptureObject != null)
                    {
                        response.DocumentId = createJobSyncInput.InMemoryCaptureObject.DocumentId;
                        response.FolderId = createJobSyncInput.InMemoryCaptureObject.FolderId;
                    }

                    // When at least one field set exists, the first one is also exposed as the
                    // single ReturnedDocumentField.
                    if (response.ReturnedDocumentFields.Count > 0)
                    {
                       response.ReturnedDocumentField = response.ReturnedDocumentFields[0];
                    }     

                    //We want to save the documents created for Job we will call this method in the end to update the database
                    if (createJobSyncInput.StoreFolderAndDocuments)
                    {
                        serviceScope.DocumentServicesInMemory.CommitToDatabase();
                    }
                }
            }

            return response;
        }
        #endregion

        #region Internal Method

        /// <summary>
        /// Method to get the Node Name.
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="nodeId">Node Id</param>
        /// <returns>Node Name</returns>
        private string GetNodeName(ProcessIdentity processIdentity, short nodeId)
        {
            // A new reader is created for each call, and the node type is fixed to Capture, so
            // only capture node names are looked up.
            var processReader = new Processes.ProcessReader();
            return processReader.GetNodeName(processIdentity, NodeType.Capture, nodeId);
        }
        /// <summary>
        /// Internalf method to use to retrieve the filtered job list that matches the given filter.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="queryIdentity">The query identity.</param>
        /// <param name="jobFieldValue">job field value to override</param>
        /// <param name="jobFilterOverride">The job filter object to get the Jobs list based on supported filters.</param>
        /// <returns>The jobs list.</returns>
        /// <exception cref="WebFaultException&lt;ServiceFault&gt;"> This results in NotFound (404) or InternalServerError(500) status codes.</exception>
        private JobList GetJobsWithQueryAndFilterInternal(string sessionId, QueryIdentity queryIdentity, JobFieldValue jobFieldValue, JobFilterOverride jobFilterOverride)
        {
            // jobList is reassigned inside the try block, and jobFilter starts empty so that calls
            // without a query still have a filter to override and pass on.
            var jobList = new JobList();
            JobFilter jobFilter = new JobFilter();

            // Validation runs outside the try, so its failures are not remapped below; sessionId
            // is passed by ref and the possibly updated value is used afterwards.
            SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.AccessAll, PermissionType.Allow);

            try
            {
                Query query = null;

                if (queryIdentity != null)
                {
                    // Either Id or Name is enough to load the query; an identity with both empty
                    // is treated like no query.
                    if (!string.IsNullOrEmpty(queryIdentity.Id) || !string.IsNullOrEmpty(queryIdentity.Name))
                    {
                        var queryReader = new QueryReader();
                        query = queryReader.GetQuery(queryIdentity, true);
                        // The filter becomes the query's own filter object, so the count flag and
                        // any overrides below are applied to that object.
                        jobFilter = query.Data.JobFilter;
                        jobFilter.GetQueryJobsCount = query.Data.ReturnQueryTotal;
                        // Checks the query's permission for the session's resource; its result, if
                        // any, is not used here.
                        GetQueryPermissionTypeForResource(sessionId, sessionData.ResourceIdentity, query);
                    }
                }

                // jobFieldValue takes precedence: when both it and jobFilterOverride are given,
                // only jobFieldValue is applied.
                if (jobFieldValue != null)
                {
                    this.UpdateJobFilter(jobFieldValue, jobFilter);
                }
                else if (jobFilterOverride != null)
                {
                    this.MergeJobFilters(jobFilterOverride, jobFilter);
                }

                // the below operations are required to execute before calling the below method                
                queryIdentity = null; //This is to ensure the Query is fetched from Database instead of cache.
                jobList = GetJobsWithQuery2(sessionId, false, queryIdentity, jobFilter, sessionData);

                // The query's columns replace the list's columns only when it defines at least
                // one; otherwise the columns from GetJobsWithQuery2 stay.
                if (query != null && query.Data.Columns.Count > 0)
                {
                    jobList.Columns = query.Data.Columns;
                }

                // Without a loaded query the bar-image flag is false.
                jobList.UseJobSLABarImage = query != null ? query.Data.UseJobSLABarImage : false;
            }
            catch (Exception ex)
            {
                // Matched by exact message text: only the no-permission message becomes an
                // access-denied user exception, and every other exception becomes a fault through
                // ProcessExceptionAsFault.
                if (ex.Message == ErrorStrings.GetErrorString(ErrorCode.SecurityNoPermissionError))
                {
                    throw Ex.CreateUserException(ErrorCode.AccessDeniedErr_ObjToResource, null);
                }
                else
                {
                    throw Ex.ProcessExceptionAsFault(ex, true);
                }
            }

            return jobList;
        }
        #endregion
    }

}
