/*
 * Exposes case operations and job-in-case operations as HTTP routes under services/sdk/v1/cases,
 * plus two existence checks under services/sdk/cases. Each action turns REST request models into
 * SDK model objects and forwards them to a case or job service reached through a channel factory.
 * Most operations come in pairs: one action takes caseId from the route, the other takes caseRef
 * from the query. Both build a CaseIdentity with only that one field set and call a shared private
 * helper. The helper reads the session key from the Authorization header, opens a fresh factory in
 * a using block, makes the service call and converts the result back to a REST model. Every action
 * catches any exception and returns CreateErrorResponse for it; otherwise it returns
 * CreateResponse with the result, or with an empty string when there is no result.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Web.Http;
using Swashbuckle.Swagger.Annotations;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.CaseProcesses;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Jobs;
using Agility.Sdk.Model.Logging;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Rest.CaseProcesses;
using Agility.Sdk.Model.Rest.Jobs;
using Agility.Sdk.Model.Roles;
using Agility.Sdk.Model.Rest.Variables;
using Agility.Sdk.Model.Rest.Capture;
using Agility.Sdk.Model.Variables;
using Agility.Sdk.Services.Rest.SharedLogic;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using Agility.Common.Validation;
using Agility.Sdk.Model.States;
using ProcessState = Agility.Sdk.Model.Rest.CaseProcesses.ProcessState;
using ProcessStateCollection = Agility.Sdk.Model.Rest.ProcessStateCollection;
using JobProgressOutput = Agility.Sdk.Model.Rest.Jobs.JobProgressOutput;
using JobInitialization = Agility.Sdk.Model.Jobs.JobInitialization;
using InputVariable = Agility.Sdk.Model.Variables.InputVariable;
using InputVariableCollection = Agility.Sdk.Model.Variables.InputVariableCollection;
using CaseInitialization = Agility.Sdk.Model.CaseProcesses.CaseInitialization;
using JobInfoCollection = Agility.Sdk.Model.Rest.Jobs.JobInfoCollection;
using JobNoteCollection = Agility.Sdk.Model.Rest.Jobs.JobNoteCollection;
using JobEventCollection = Agility.Sdk.Model.Rest.Jobs.JobEventCollection;
using JobMilestoneCollection = Agility.Sdk.Model.Rest.Jobs.JobMilestoneCollection;
using JobHistoryCollection = Agility.Sdk.Model.Rest.Jobs.JobHistoryCollection;
using VariableValueCollection = Agility.Sdk.Model.Rest.Variables.VariableValueCollection;
using LinkedCaseCollection = Agility.Sdk.Model.Rest.CaseProcesses.LinkedCaseCollection;
using JobRoleCollection = Agility.Sdk.Model.Rest.Jobs.JobRoleCollection;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Agility.Sdk.Model.Server;

namespace Agility.Sdk.Services.Rest.Cases
{
    /// <summary>
    /// Turns off Newtonsoft item type-name handling for this object, so its serialized items carry
    /// no type-name metadata.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = Newtonsoft.Json.TypeNameHandling.None)]
    [SuppressMessage("Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling",
        Justification =
            "Class need to have more methods")]
    public class CaseController : BaseApiController
    {
        /// <summary>
        /// Creates a new TALSATOR case.
        /// </summary>
        /// <param name="newCase">Contains the information about the new case.</param>
        [HttpPost]
        [Route("services/sdk/v1/cases")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case is created", typeof(CreatedJob))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Missing or invalid data")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"Unauthorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage CreateCase([FromBody] [Required] NewCase newCase)
        {
            // Created before the try so that either creation branch below can fill in JobId. The
            // object is returned only when no exception reaches the catch.
            var createdCaseResult = new CreatedJob();

            try
            {
                // The body is checked first. A request with no body fails here, before the
                // Authorization header is read or any channel factory is created.
                ArgumentValidator.ValidateForNotNull(nameof(newCase), newCase);

                // This throws only when the process id and the process name are both null or
                // empty. For example, id "" with name "Claims" passes, and the empty id is still
                // sent as given in the identity built below.
                ValidateProcessDetails(newCase.ProcessId, newCase.ProcessName);

                // The key read from the Authorization header is passed as the first argument of
                // the service call below. It is read only after the body has passed validation.
                string sessionId = RetrieveApiKeyFromHeader("Authorization");

                // The factory lives only for this request and is disposed when the using block
                // ends. The channel created from it is used only inside the block.
                using (SdkServiceChannelFactory<ICaseService> sdkCaseServiceChannelFactory
                    = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory())
                {
                    ICaseService caseService
                        = sdkCaseServiceChannelFactory.CreateChannel();

                    // The identity is built straight from the request fields with no lookup, so
                    // the service receives whichever of id and name the caller supplied.
                    var processIdentity
                        = GetProcessIdentity(newCase.ProcessId, newCase.ProcessName);

                    // A document list that is non-null and has at least one item goes through the
                    // with-documents creation call. A null or empty list falls through to the
                    // plain CreateCase call, so an empty array behaves the same as no documents.
                    if (newCase.Documents != null && newCase.Documents.Count > 0)
                    {
                        // Every document is validated before any is converted or sent. One invalid
                        // document therefore throws into the catch before a case is created, and
                        // no partial case results from a bad document list.
                        foreach (var document in newCase.Documents)
                        {
                            DocumentHelper.ValidateDocumentDetails(document.Base64Data,
                                document.MimeType, document.DocumentTypeId, document.DocumentTypeName,
                                document.DocumentGroupName, document.DocumentGroupId);
                        }
                        var caseWithDocumentsInitialization
                            = new CaseWithDocumentsInitialization();

                        // The REST document list is converted as a whole into the SDK document
                        // collection that the service call expects.
                        caseWithDocumentsInitialization.Documents
                            = newCase.Documents.Convert();

                        // Input variables are optional. When CaseInitialization or its
                        // InputVariables is null, this code leaves InputVariables unset on the
                        // initialization object.
                        if (newCase.CaseInitialization != null && newCase.CaseInitialization.InputVariables != null)
                        {
                            caseWithDocumentsInitialization.InputVariables
                                = newCase.CaseInitialization.InputVariables.Convert();
                        }

                        // The with-documents call returns an identity object, and only its Id is
                        // kept. The other branch receives the job id directly from CreateCase.
                        var caseIdentity = caseService.CreateCaseWithDocuments(sessionId,
                            processIdentity, newCase.CaseReference, caseWithDocumentsInitialization);

                        // The response holds only the new id. The returned identity's other fields
                        // are not copied.
                        createdCaseResult.JobId = caseIdentity.Id;
                    }
                    else
                    {
                        // Same optional-variable rule as the document branch: variables are copied
                        // only when both CaseInitialization and its InputVariables are non-null.
                        var caseInitialization = new CaseInitialization();
                        if (newCase.CaseInitialization != null && newCase.CaseInitialization.InputVariables != null)
                        {
                            caseInitialization.InputVariables
                                = newCase.CaseInitialization.InputVariables.Convert();
                        }

                        // The return value of CreateCase is stored as JobId unchanged.
                        createdCaseResult
                            .JobId = caseService.CreateCase(sessionId, processIdentity, newCase.CaseReference,
                            caseInitialization);
                    }
                }
            }
            catch (Exception ex)
            {
                // Validation failures and service failures both end up here. The partly filled
                // createdCaseResult is discarded, and the response is whatever CreateErrorResponse
                // builds from the exception.
                return CreateErrorResponse(ex);
            }

            return CreateResponse(createdCaseResult);
        }

        /// <summary>
        /// Creates a new TALSATOR case and progress it until its quiescent state.
        /// </summary>
        /// <param name="newCaseAndProgress">Contains the information about the new case and progress.</param>
        [HttpPost]
        [Route("services/sdk/v1/cases/progress")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case is created and progressed", typeof(JobProgressOutput))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Missing or invalid data")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"Unauthorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage CreateCaseAndProgress([FromBody] [Required] NewCaseAndProgress newCaseAndProgress)
        {
            // This is a placeholder. Each branch below replaces it with a newly mapped output
            // object.
            var jobProgressOutput
                = new JobProgressOutput();

            try
            {
                // Same validation order as CreateCase: first the body null check, then the process
                // id-or-name rule, then the session key from the header.
                ArgumentValidator.ValidateForNotNull(nameof(newCaseAndProgress), newCaseAndProgress);

                ValidateProcessDetails(newCaseAndProgress.ProcessId, newCaseAndProgress.ProcessName);

                string sessionId = RetrieveApiKeyFromHeader("Authorization");

                using (SdkServiceChannelFactory<ICaseService> sdkCaseServiceChannelFactory
                    = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory())
                {
                    ICaseService caseService
                        = sdkCaseServiceChannelFactory.CreateChannel();

                    var processIdentity
                        = GetProcessIdentity(newCaseAndProgress.ProcessId,
                        newCaseAndProgress.ProcessName);

                    // The branch rule is the same as in CreateCase. Only a non-null, non-empty
                    // document list takes the with-documents path, and only that path passes
                    // VariablesToReturn to the service.
                    if (newCaseAndProgress.Documents != null
                        && newCaseAndProgress.Documents.Count > 0)
                    {
                        // All documents are validated before the case is created, so an invalid
                        // entry stops the request before any service call.
                        foreach (var document in newCaseAndProgress.Documents)
                        {
                            DocumentHelper.ValidateDocumentDetails(document.Base64Data,
                                document.MimeType, document.DocumentTypeId, document.DocumentTypeName,
                                document.DocumentGroupName, document.DocumentGroupId);
                        }
                        var caseWithDocumentsInitialization
                            = new CaseWithDocumentsInitialization();

                        caseWithDocumentsInitialization.Documents
                            = newCaseAndProgress.Documents.Convert();

                        // Starts from an empty collection so that InputVariables is non-null when
                        // the request has no input variables. It is replaced below when the
                        // request does carry them.
                        caseWithDocumentsInitialization.InputVariables= new InputVariableCollection();

                        if (newCaseAndProgress.CaseInitialization != null && newCaseAndProgress.CaseInitialization.InputVariables != null)
                        {
                            caseWithDocumentsInitialization.InputVariables
                               = newCaseAndProgress.CaseInitialization.InputVariables.Convert();
                        }

                        // Stays null when the request names no variables to return, and that null
                        // is passed to the service as is.
                        VariableIdentityCollection variablesToReturn = null;
                     
                        if(newCaseAndProgress.VariablesToReturn != null)
                        {
                            variablesToReturn = newCaseAndProgress.VariablesToReturn
                                .Convert();
                        }

                        // This service call takes the variables to return. Its output goes to
                        // GetJobWithDocumentsProgressOutput, which maps job id, status, pending
                        // manual activities, document id, folder id, returned document fields and
                        // returned variables.
                        var jobWithDocumentsProgressOutput
                            = caseService.CreateCaseWithDocumentsAndProgress2(sessionId, processIdentity,
                            newCaseAndProgress.CaseReference, caseWithDocumentsInitialization,variablesToReturn);

                        jobProgressOutput = GetJobWithDocumentsProgressOutput(jobWithDocumentsProgressOutput);
                    }
                    else
                    {
                        // Same pattern as the document branch: an empty collection first, replaced
                        // only when the request supplies input variables.
                        var caseInitialization = new CaseInitialization();

                        caseInitialization.InputVariables = new InputVariableCollection();

                        if (newCaseAndProgress.CaseInitialization != null && newCaseAndProgress.CaseInitialization.InputVariables != null)
                        {
                            caseInitialization.InputVariables
                               = newCaseAndProgress.CaseInitialization.InputVariables.Convert();
                        }

                        // This call has no variables-to-return parameter, so any VariablesToReturn
                        // in the request is not used on this branch.
                        var caseProgress
                            = caseService.CreateCaseAndProgress(sessionId, processIdentity,
                            newCaseAndProgress.CaseReference, caseInitialization);

                        // GetJobProgressOutputDetails maps only job id, status and pending manual
                        // activities. The document, folder and returned-field members of the
                        // response are left as a new JobProgressOutput has them.
                        jobProgressOutput = GetJobProgressOutputDetails(caseProgress);
                    }
                }
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(jobProgressOutput);
        }

        /// <summary>
        /// Creates a new TALSATOR job in the specified case reference.
        /// </summary>
        /// <param name="newJobInCase">Contains the information about the new job.</param>
        /// <param name="caseRef">The case reference in which the job is to be created.</param>
        /// <returns>Returns the job identity of the new job.</returns>
        [HttpPost]
        [Route("services/sdk/v1/cases/jobs")]
        [SwaggerResponse(HttpStatusCode.OK, @"Job in case is created", typeof(CreatedJob))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(
            HttpStatusCode.InternalServerError,
            @"Internal server error")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        public HttpResponseMessage CreateJobInCaseUsingCaseRef([FromBody] NewJob newJobInCase, [FromUri] string caseRef)
        {
            // The holder for the new job id. It is returned only if CreateJobInCase completes
            // without throwing.
            var createdJob = new CreatedJob();

            try
            {
                // Only the body is null-checked here. The caseRef string goes into the identity as
                // received, and CreateJobInCase then applies the process id-or-name rule.
                ArgumentValidator.ValidateForNotNull(nameof(newJobInCase), newJobInCase);

                // Only CaseReference is set on the identity. The job service receives this partial
                // identity as it stands.
                var caseIdentity = new CaseIdentity()
                {
                    CaseReference = caseRef,
                };

                // CreateJobInCase reads the session key, validates the process details and
                // documents, and returns the Id of the job identity it gets back.
                createdJob.JobId = CreateJobInCase(newJobInCase, caseIdentity);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(createdJob);
        }

        /// <summary>
        /// Creates a new TALSATOR job in the specified case ID.
        /// </summary>
        /// <param name="newJobInCase">Contains the information about the new job.</param>
        /// <param name="caseId">The case ID in which the job is to be created.</param>
        /// <returns>Returns the job identity of the new job.</returns>
        [HttpPost]
        [Route("services/sdk/v1/cases/{caseId}/jobs")]
        [SwaggerResponse(HttpStatusCode.OK, @"Job in case is created", typeof(CreatedJob))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(
            HttpStatusCode.InternalServerError,
            @"Internal server error")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        public HttpResponseMessage CreateJobInCaseUsingCaseId(
            [FromBody] NewJob newJobInCase, [FromUri] string caseId)
        {
            // The holder for the new job id. It is used only on the success path.
            var createdJob = new CreatedJob();

            try
            {
                // The body null check happens before the identity is built. The caseId route value
                // is not checked at this level.
                ArgumentValidator.ValidateForNotNull(nameof(newJobInCase), newJobInCase);

                // Only CaseId is set. The job service receives it without a reference.
                var caseIdentity = new CaseIdentity()
                {
                    CaseId = caseId,
                };

                // This shares CreateJobInCase with the caseRef action, so the two routes differ
                // only in which identity field is filled.
                createdJob.JobId = CreateJobInCase(newJobInCase, caseIdentity);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(createdJob);
        }

        /// <summary>
        /// Creates a new TALSATOR job in the specified case ID and progresses until its quiescent state.
        /// </summary>
        /// <param name="newJobInCaseAndProgress">The data of the new job to create in the case ID and the data to progress the job once created.</param>
        /// <param name="caseId">The case ID in which the job is to be created.</param>
        /// <returns>Returns the job identity of the new job.</returns>
        [HttpPost]
        [Route("services/sdk/v1/cases/{caseId}/jobs/progress")]
        [SwaggerResponse(HttpStatusCode.OK, @"Job in case is created", typeof(JobProgressOutput))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(
            HttpStatusCode.InternalServerError,
            @"Internal server error")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        public HttpResponseMessage CreateJobInCaseAndProgressUsingCaseId(
            [FromBody] NewJobAndProgress newJobInCaseAndProgress, [FromUri] string caseId)
        {
            // This placeholder is replaced by the mapped output of CreateJobInCaseAndProgress.
            var jobProgressOutput = new JobProgressOutput();

            // The identity is built before the try. The body is not checked here, because
            // CreateJobInCaseAndProgress null-checks it as its first validation and that check
            // runs inside the try.
            var caseIdentity
                = new CaseIdentity();

            caseIdentity.CaseId = caseId;

            try
            {
                // Creates the job in the case and progresses it. Whether documents were supplied
                // decides which service call is used and how much of the output is filled.
                jobProgressOutput = CreateJobInCaseAndProgress(newJobInCaseAndProgress, caseIdentity);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(jobProgressOutput);
        }

        /// <summary>
        /// Creates a new TALSATOR job in the specified case reference and progresses until its quiescent state.
        /// </summary>
        /// <param name="newJobInCaseAndProgress">The data of the new job to create in the case reference and the data to progress the job once created.</param>
        /// <param name="caseRef">The case reference in which the job is to be created.</param>
        /// <returns>Returns the job identity of the new job.</returns>
        [HttpPost]
        [Route("services/sdk/v1/cases/jobs/progress")]
        [SwaggerResponse(HttpStatusCode.OK, @"Job in case is created", typeof(JobProgressOutput))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(
            HttpStatusCode.InternalServerError,
            @"Internal server error")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        public HttpResponseMessage CreateJobInCaseAndProgressUsingCaseRef(
            [FromBody] NewJobAndProgress newJobInCaseAndProgress, [FromUri] string caseRef)
        {
            // This placeholder is replaced by the mapped output of CreateJobInCaseAndProgress.
            var jobProgressOutput = new JobProgressOutput();

            // Only CaseReference is set. The body is validated later, inside
            // CreateJobInCaseAndProgress, which runs within the try.
            var caseIdentity
                = new CaseIdentity();

            caseIdentity.CaseReference = caseRef;

            try
            {
                // This uses the same helper as the caseId route, so both routes share one set of
                // validation and mapping rules.
                jobProgressOutput = CreateJobInCaseAndProgress(newJobInCaseAndProgress, caseIdentity);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(jobProgressOutput);
        }

        /// <summary>
        /// Suspends a case identified by the caseId route value. SuspendAllAssociatedJobs from the
        /// body is passed on to the service.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        [HttpPost]
        [Route("services/sdk/v1/cases/{caseId}/suspend")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case is suspended")]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage SuspendCaseUsingCaseId([FromUri]string caseId, [FromBody]SuspendCaseOptions suspendCaseOptions)
        {
            try
            {
                // Uses ValidateForNotNull rather than the string null-or-empty check that several
                // other actions here use for the same kind of value.
                ArgumentValidator.ValidateForNotNull(nameof(caseId), caseId);
                // The options object is checked here because SuspendCase reads
                // SuspendAllAssociatedJobs from it without checking it for null itself.
                ArgumentValidator.ValidateForNotNull(nameof(suspendCaseOptions), suspendCaseOptions);
                var caseIdentity = new CaseIdentity()
                {
                    CaseId = caseId
                };
                // SuspendCase reads the session key from the header and calls the case service
                // with the identity and the associated-jobs flag.
                SuspendCase(caseIdentity, suspendCaseOptions);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            // On success the response body is built from an empty string, because suspending
            // produces no data.
            return CreateResponse(string.Empty); ;
        }

        /// <summary>
        /// Suspends a case identified by the caseRef query value. This is the same flow as the
        /// caseId action, with CaseReference set instead of CaseId.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        [HttpPost]
        [Route("services/sdk/v1/cases/suspend")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case is suspended")]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage SuspendCaseUsingCaseRef([FromUri] string caseRef, [FromBody] SuspendCaseOptions suspendCaseOptions)
        {
            try
            {
                // caseRef is checked with ValidateForNotNull before the identity is built, and the
                // options body is checked next.
                ArgumentValidator.ValidateForNotNull(nameof(caseRef), caseRef);
                ArgumentValidator.ValidateForNotNull(nameof(suspendCaseOptions), suspendCaseOptions);
                var caseIdentity = new CaseIdentity()
                {
                    CaseReference = caseRef
                };
                // The suspend call receives an identity that holds only the reference.
                SuspendCase(caseIdentity, suspendCaseOptions);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(string.Empty); ;
        }

        /// <summary>
        /// Activates a case identified by caseId. ActivateAllAssociatedJobs from the body is
        /// forwarded to the service.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        [HttpPost]
        [Route("services/sdk/v1/cases/{caseId}/activate")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case is activated")]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage ActivateCaseUsingCaseId([FromUri] string caseId,[FromBody]ActivateCaseOptions activateCaseOptions)
        {
            try
            {
                // Both inputs are checked here. ActivateCase then checks the identity and the
                // options again before it reads the header.
                ArgumentValidator.ValidateForNotNull(nameof(caseId), caseId);
                ArgumentValidator.ValidateForNotNull(nameof(activateCaseOptions), activateCaseOptions);
                var caseIdentity = new CaseIdentity()
                {
                    CaseId = caseId
                };

                // ActivateCase opens its own case-service factory and forwards the flag unchanged.
                ActivateCase(caseIdentity, activateCaseOptions);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(string.Empty); ;
        }

        /// <summary>
        /// Activates a case identified by caseRef. This is the same flow as the caseId action.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        [HttpPost]
        [Route("services/sdk/v1/cases/activate")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case is activated")]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage ActivateCaseUsingCaseRef([FromUri] string caseRef, [FromBody] ActivateCaseOptions activateCaseOptions)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull(nameof(caseRef), caseRef);
                ArgumentValidator.ValidateForNotNull(nameof(activateCaseOptions), activateCaseOptions);
                var caseIdentity = new CaseIdentity()
                {
                    CaseReference = caseRef
                };

                // This shares ActivateCase with the caseId route, so the only difference is which
                // identity field is set.
                ActivateCase(caseIdentity, activateCaseOptions);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(string.Empty); ;
        }

        /// <summary>
        /// Closes a case identified by caseId. The action has no request body.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        [HttpPost]
        [Route("services/sdk/v1/cases/{caseId}/close")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case is closed")]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage CloseCaseUsingCaseId([FromUri] string caseId)
        {
            try
            {
                // This is the only check on the close path, because CloseCase itself does no
                // validation.
                ArgumentValidator.ValidateForNotNull(nameof(caseId), caseId);
                var caseIdentity = new CaseIdentity()
                {
                    CaseId = caseId
                };

                // CloseCase reads the session key and makes a single CloseCase service call with
                // this identity.
                CloseCase(caseIdentity);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(string.Empty); ;
        }

        /// <summary>
        /// Closes a case identified by caseRef. The action has no request body.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        [HttpPost]
        [Route("services/sdk/v1/cases/close")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case is closed")]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage CloseCaseUsingCaseRef([FromUri] string caseRef)
        {
            try
            {
                // caseRef must be non-null. No other check happens before the service call.
                ArgumentValidator.ValidateForNotNull(nameof(caseRef), caseRef);
                var caseIdentity = new CaseIdentity()
                {
                    CaseReference = caseRef
                };

                CloseCase(caseIdentity);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            // On success the response body is built from an empty string.
            return CreateResponse(string.Empty);
        }

        /// <summary>
        /// Puts a case identified by caseId on hold. The body's options are converted to the
        /// service's on-hold options inside HoldCase.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        [HttpPost]
        [Route("services/sdk/v1/cases/{caseId}/hold")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case is put on hold")]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage HoldCaseUsingCaseId([FromUri] string caseId, [FromBody] HoldCaseOptions holdCaseOptions)
        {
            try
            {
                // The identity is later checked again inside HoldCase, where the same null check
                // runs under the name "caseId".
                ArgumentValidator.ValidateForNotNull(nameof(caseId), caseId);
                ArgumentValidator.ValidateForNotNull(nameof(holdCaseOptions), holdCaseOptions);
                var caseIdentity = new CaseIdentity()
                {
                    CaseId = caseId
                };

                // HoldCase converts the options with ConvertToOnHoldOptions before it opens the
                // channel, so a conversion failure throws before any factory is created.
                HoldCase(caseIdentity, holdCaseOptions);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(string.Empty);
        }

        /// <summary>
        /// Puts a case identified by caseRef on hold, through the same helper as the caseId route.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        [HttpPost]
        [Route("services/sdk/v1/cases/hold")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case is put on hold")]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage HoldCaseUsingCaseRef([FromUri] string caseRef, [FromBody] HoldCaseOptions holdCaseOptions)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull(nameof(caseRef), caseRef);
                ArgumentValidator.ValidateForNotNull(nameof(holdCaseOptions), holdCaseOptions);
                var caseIdentity = new CaseIdentity()
                {
                    CaseReference = caseRef
                };

                // HoldCase receives an identity that holds only the reference.
                HoldCase(caseIdentity, holdCaseOptions);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(string.Empty);
        }

        /// <summary>
        /// Takes a case identified by caseId off hold. UnHoldAllAssociatedJobs from the body is
        /// forwarded as is.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        [HttpPost]
        [Route("services/sdk/v1/cases/{caseId}/unhold")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case is activated")]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage UnHoldCaseUsingCaseId([FromUri] string caseId, [FromBody] UnholdCaseOptions unholdCaseOptions)
        {
            try
            {
                // Both the id and the options are null-checked before the identity is built.
                // UnHoldCase repeats the checks.
                ArgumentValidator.ValidateForNotNull(nameof(caseId), caseId);
                ArgumentValidator.ValidateForNotNull(nameof(unholdCaseOptions), unholdCaseOptions);
                var caseIdentity = new CaseIdentity()
                {
                    CaseId = caseId
                };

                // UnHoldCase calls TakeCaseOffHold with the identity and the associated-jobs flag.
                UnHoldCase(caseIdentity, unholdCaseOptions);

            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(string.Empty);
        }

        /// <summary>
        /// Takes a case identified by caseRef off hold, through the same helper as the caseId
        /// route.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        [HttpPost]
        [Route("services/sdk/v1/cases/unhold")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case is activated")]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage UnHoldCaseUsingCaseRef([FromUri] string caseRef, [FromBody] UnholdCaseOptions unholdCaseOptions)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull(nameof(caseRef), caseRef);
                ArgumentValidator.ValidateForNotNull(nameof(unholdCaseOptions), unholdCaseOptions);
                var caseIdentity = new CaseIdentity()
                {
                    CaseReference = caseRef
                };

                // The unhold call receives an identity that holds only the reference.
                UnHoldCase(caseIdentity, unholdCaseOptions);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(string.Empty);
        }

        /// <summary>
        /// Links the case identified by caseId to a target case. The target is named in the body by
        /// its reference.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        [HttpPost]
        [Route("services/sdk/v1/cases/{caseId}/links")]
        [SwaggerResponse(HttpStatusCode.OK, @"Added link to cases")]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage AddLinkedCaseUsingCaseId([FromUri] string caseId, [FromBody] LinkCaseInput linkCaseInput)
        {
            try
            {
                // These three checks run here and again inside AddLinkedCase. TargetCaseRef must
                // be non-null and non-empty, because it becomes the target identity.
                ArgumentValidator.ValidateForNotNull(nameof(caseId), caseId);
                ArgumentValidator.ValidateForNotNull(nameof(linkCaseInput), linkCaseInput);
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(linkCaseInput.TargetCaseRef), linkCaseInput.TargetCaseRef);

                // This identity becomes the source side of the link. The target identity is built
                // inside AddLinkedCase from TargetCaseRef.
                var caseIdentity = new CaseIdentity()
                {
                    CaseId = caseId
                };
                // AddLinkedCase passes LinkDescription to the service without validating it.
                AddLinkedCase(caseIdentity, linkCaseInput);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(string.Empty);
        }

        /// <summary>
        /// Links the case identified by caseRef to a target case. Source and target are both
        /// identified by reference on this route.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        [HttpPost]
        [Route("services/sdk/v1/cases/links")]
        [SwaggerResponse(HttpStatusCode.OK, @"Added link to cases")]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage AddLinkedCaseUsingCaseRef([FromUri] string caseRef, [FromBody] LinkCaseInput linkCaseInput)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull(nameof(caseRef), caseRef);
                ArgumentValidator.ValidateForNotNull(nameof(linkCaseInput), linkCaseInput);
                // An empty TargetCaseRef is rejected, just as a null one is.
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(linkCaseInput.TargetCaseRef), linkCaseInput.TargetCaseRef);

                var caseIdentity = new CaseIdentity()
                {
                    CaseReference = caseRef
                };
                // Source is this reference, and the target comes from the body's TargetCaseRef.
                AddLinkedCase(caseIdentity, linkCaseInput);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(string.Empty);
        }

        /// <summary>
        /// Adds a note to a case identified by caseId. The note body is validated inside
        /// AddCaseNote, not here.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "ok")]
        [HttpPost]
        [Route("services/sdk/v1/cases/{caseId}/notes")]
        [SwaggerResponse(HttpStatusCode.OK, @"Note is added for case.")]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage AddCaseNoteUsingCaseId([FromUri] string caseId, [FromBody]NewJobNote caseNote)
        {
            try
            {
                // Only the case id is checked at this level. A null note body is caught by
                // AddCaseNote, which reports it under the name "jobNote".
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(caseId), caseId);
                var caseIdentity = new CaseIdentity()
                {
                    CaseId = caseId
                };

                // AddCaseNote requires non-empty NoteText and forwards TypeId unchecked.
                AddCaseNote(caseIdentity, caseNote);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(string.Empty);
        }

        /// <summary>
        /// Adds a note to a case identified by caseRef, with the same validation split as the
        /// caseId route.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "ok")]
        [HttpPost]
        [Route("services/sdk/v1/cases/notes")]
        [SwaggerResponse(HttpStatusCode.OK, @"Note is added for case.")]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage AddCaseNoteUsingCaseRef([FromUri] string caseRef, [FromBody] NewJobNote caseNote)
        {
            try
            {
                // caseRef must be non-null and non-empty. The note body is checked later in
                // AddCaseNote.
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(caseRef), caseRef);
                var caseIdentity = new CaseIdentity()
                {
                    CaseReference = caseRef
                };

                // The note is sent with a reference-only identity.
                AddCaseNote(caseIdentity, caseNote);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(string.Empty);
        }

        /// <summary>
        /// Adds a resource as a member of a case role, with the case given by caseId and the role
        /// given by roleId, both from the route.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "ok")]
        [HttpPost]
        [Route("services/sdk/v1/cases/{caseId}/roles/{roleId}/members")]
        [SwaggerResponse(HttpStatusCode.OK, @"Role member is added.")]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage AddCaseRoleMemberUsingCaseId([FromUri] string caseId, [FromUri] string roleId, [FromBody] JobRoleMember newCaseRoleMember)
        {
            try
            {
                // Case id and role id must be non-empty and the member body non-null.
                // AddCaseRoleMember repeats the null checks and also requires a resource id or
                // name.
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(caseId), caseId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(roleId), roleId);
                ArgumentValidator.ValidateForNotNull(nameof(newCaseRoleMember), newCaseRoleMember);

                var caseIdentity = new CaseIdentity()
                {
                    CaseId = caseId
                };
                // The role is identified only by Id. No role name is set.
                var roleIdentity = new RoleIdentity()
                {
                    Id = roleId
                };
                // AddCaseRoleMember builds a ResourceIdentity from the member's ResourceId and
                // ResourceName and forwards both identities.
                AddCaseRoleMember(caseIdentity, roleIdentity, newCaseRoleMember);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(string.Empty);
        }


        /// <summary>
        /// Adds a role member to a case identified by caseRef. Here roleId is still a route value,
        /// while caseRef comes from the query.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "ok")]
        [HttpPost]
        [Route("services/sdk/v1/cases/roles/{roleId}/members")]
        [SwaggerResponse(HttpStatusCode.OK, @"Role member is added.")]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage AddCaseRoleMemberUsingCaseRef([FromUri] string caseRef, [FromUri] string roleId, [FromBody] JobRoleMember newCaseRoleMember)
        {
            try
            {
                // These are the same three checks as the caseId route, applied to the reference
                // instead.
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(caseRef), caseRef);
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(roleId), roleId);
                ArgumentValidator.ValidateForNotNull(nameof(newCaseRoleMember), newCaseRoleMember);

                var caseIdentity = new CaseIdentity()
                {
                    CaseReference = caseRef
                };

                var roleIdentity = new RoleIdentity()
                {
                    Id = roleId
                };
                // This uses the same helper as the caseId route, with only the reference set on
                // the identity.
                AddCaseRoleMember(caseIdentity, roleIdentity, newCaseRoleMember);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(string.Empty);
        }

        /// <summary>
        /// Changes the state of a case identified by caseId, using HTTP PUT. The new state name
        /// comes from the body's JobState.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "ok")]
        [HttpPut]
        [Route("services/sdk/v1/cases/{caseId}/state")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case state is updated.")]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage ChangeCaseStateUsingCaseId([FromUri] string caseId, [FromBody] NewJobState newCaseState)
        {
            try
            {
                // Only the case id is validated here. ChangeCaseState rejects a null body or an
                // empty JobState with SdkJobStateMissing.
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(caseId), caseId);
                var caseIdentity = new CaseIdentity()
                {
                    CaseId = caseId
                };
                // ChangeCaseState forwards only the JobState string from the body.
                ChangeCaseState(caseIdentity, newCaseState);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(string.Empty);
        }


        /// <summary>
        /// Changes the state of a case identified by caseRef, with the same body rules as the
        /// caseId route.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "ok")]
        [HttpPut]
        [Route("services/sdk/v1/cases/state")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case state is updated.")]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage ChangeCaseStateUsingCaseRef([FromUri] string caseRef, [FromBody] NewJobState newCaseState)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(caseRef), caseRef);
                var caseIdentity = new CaseIdentity()
                {
                    CaseReference = caseRef
                };
                // The state change is sent with a reference-only identity.
                ChangeCaseState(caseIdentity, newCaseState);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(string.Empty);
        }

        /// <summary>
        /// Raises a named event on a case identified by caseRef. RaiseCaseEvent resolves the case
        /// id before the event is sent.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "ok")]
        [SuppressMessage("Microsoft.Design", "CA1030:Conseder making an event",
            Justification =
                "This should be a mathed")]
        [HttpPost]
        [Route("services/sdk/v1/cases/events")]
        [SwaggerResponse(HttpStatusCode.OK, @"Process event is raised.")]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage RaiseCaseEventUsingCaseRef([FromUri] string caseRef, [FromBody] NewJobEvent newCaseEvent)
        {
            try
            {
                // caseRef must be non-null and non-empty. Event name and source are checked inside
                // RaiseCaseEvent.
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(caseRef), caseRef);
                var caseIdentity = new CaseIdentity()
                {
                    CaseReference = caseRef
                };
                // CaseId is empty on this identity, so RaiseCaseEvent first calls GetCaseIdentity
                // and raises the event with the resolved identity. That makes two service calls.
                RaiseCaseEvent(caseIdentity, newCaseEvent);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(string.Empty);
        }

        /// <summary>
        /// Raises a named event on a case identified by caseId. No identity lookup is needed on
        /// this route.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "ok")]
        [SuppressMessage("Microsoft.Design", "CA1030:Conseder making an event",
            Justification =
                "This should be a mathed")]
        [HttpPost]
        [Route("services/sdk/v1/cases/{caseId}/events")]
        [SwaggerResponse(HttpStatusCode.OK, @"Process event is raised.")]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage RaiseCaseEventUsingCaseId([FromUri] string caseId, [FromBody] NewJobEvent newCaseEvent)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(caseId), caseId);
                var caseIdentity = new CaseIdentity()
                {
                    CaseId = caseId
                };
                // CaseId is set here, so RaiseCaseEvent skips the lookup and makes a single
                // RaiseEvent call.
                RaiseCaseEvent(caseIdentity, newCaseEvent);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(string.Empty);
        }

        /// <summary>
        /// Reports whether a case identified by caseId exists. The route has no v1 segment, unlike
        /// the other case routes.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "ok")]
        [HttpGet]
        [Route("services/sdk/cases/{caseId}/exists")]
        [SwaggerResponse(HttpStatusCode.OK, @"Returns true if case exist else false.", typeof(CaseExists))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage DoesCaseExistUsingCaseId([FromUri] string caseId)
        {
            // Holds the flag. It is returned only when both service calls complete.
            var caseExists = new CaseExists();

            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(caseId), caseId);

                // The session key is read here rather than in a helper, because both
                // GetCaseIdentity and DoesCaseExist take it as a parameter.
                string sessionId = RetrieveApiKeyFromHeader("Authorization");

                var caseIdentity = new CaseIdentity()
                {
                    CaseId = caseId
                };
                // The id is first resolved into the identity the service returns. DoesCaseExist is
                // then asked with that resolved identity. The two calls each open their own
                // channel factory.
                caseIdentity = GetCaseIdentity(sessionId, caseIdentity);
                // The boolean returned by the service is copied into the response unchanged.
                caseExists.DoesCaseExist = DoesCaseExist(sessionId, caseIdentity);

            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(caseExists);
        }

        /// <summary>
        /// Reports whether a case identified by caseRef exists. This also uses the unversioned
        /// route prefix.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "ok")]
        [HttpGet]
        [Route("services/sdk/cases/exists")]
        [SwaggerResponse(HttpStatusCode.OK, @"Returns true if case exist else false.", typeof(CaseExists))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage DoesCaseExistUsingCaseRef([FromUri] string caseRef)
        {
            var caseExists = new CaseExists();

            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(caseRef), caseRef);

                string sessionId = RetrieveApiKeyFromHeader("Authorization");

                var caseIdentity = new CaseIdentity()
                {
                    CaseReference = caseRef
                };
                // Unlike the caseId route, the reference identity is sent directly without
                // resolving it first, so only one service call is made.
                caseExists.DoesCaseExist = DoesCaseExist(sessionId, caseIdentity);

            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(caseExists);
        }

        /// <summary>
        /// Lists the jobs associated with a case identified by caseRef, converted to REST job info.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "ok")]
        [HttpGet]
        [Route("services/sdk/v1/cases/associated-jobs")]
        [SwaggerResponse(HttpStatusCode.OK, @"Retrieves all the jobs that are associated with the specified case", typeof(JobInfoCollection))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage GetJobsAssociatedWithCaseUsingCaseRef([FromUri] string caseRef)
        {
            var jobInfoCollection = new JobInfoCollection();

            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(caseRef), caseRef);
                var caseIdentity = new CaseIdentity()
                {
                    CaseReference = caseRef
                };
                // GetJobsAssociatedWithCase reads the session key itself and converts the service
                // result with ConvertToRestSdk.
                jobInfoCollection = GetJobsAssociatedWithCase(caseIdentity);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(jobInfoCollection);
        }

        /// <summary>
        /// Lists the jobs associated with a case identified by caseId.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "ok")]
        [HttpGet]
        [Route("services/sdk/v1/cases/{caseId}/associated-jobs")]
        [SwaggerResponse(HttpStatusCode.OK, @"Retrieves all the jobs that are associated with the specified case", typeof(JobInfoCollection))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage GetJobsAssociatedWithCaseUsingCaseId([FromUri] string caseId)
        {
            var jobInfoCollection = new JobInfoCollection();

            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(caseId), caseId);
                var caseIdentity = new CaseIdentity()
                {
                    CaseId = caseId
                };
                // This shares the helper with the caseRef route, with only CaseId set.
                jobInfoCollection = GetJobsAssociatedWithCase(caseIdentity);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(jobInfoCollection);
        }

        /// <summary>
        /// Returns case job properties for a case identified by caseRef. Two optional query values
        /// shape the history filter.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed",
           Justification =
               "Default values for parameters are not setting In the Swagger UI, so need default parameters here")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        [HttpGet]
        [Route("services/sdk/v1/cases/job-properties")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case job properties are retrieved", typeof(CaseProperties))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage GetCaseJobPropertiesUsingCaseRef([FromUri]string caseRef, [FromUri] bool associatedJobsHistory = false, [FromUri] short historyActivityType = -1)
        {
            var caseJobProperties = new CaseProperties();

            try
            {
                // Only a null caseRef is rejected here. An empty string passes this check.
                ArgumentValidator.ValidateForNotNull(nameof(caseRef), caseRef);
                var caseIdentity = new CaseIdentity()
                {
                    CaseReference = caseRef

                };

                // Omitted query values arrive as their defaults, false and -1. Both are copied
                // into the JobHistoryFilter unchanged.
                caseJobProperties = GetCaseJobProperties(caseIdentity, associatedJobsHistory, historyActivityType);

            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(caseJobProperties);
        }

        /// <summary>
        /// Returns case job properties for a case identified by caseId, with the same optional
        /// history filter values.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed",
            Justification =
                "Default values for parameters are not setting In the Swagger UI, so need default parameters here")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        [HttpGet]
        [Route("services/sdk/v1/cases/{caseId}/job-properties")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case job properties are retrieved", typeof(CaseProperties))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage GetCaseJobPropertiesUsingCaseId([FromUri]string caseId, [FromUri] bool associatedJobsHistory = false, [FromUri] short historyActivityType = -1)
        {
            var caseJobProperties = new CaseProperties();

            try
            {
                // Only a null caseId is rejected by this check.
                ArgumentValidator.ValidateForNotNull(nameof(caseId), caseId);
                var caseIdentity = new CaseIdentity()
                {
                    CaseId = caseId

                };

                // The filter is built inside GetCaseJobProperties from the two query values.
                caseJobProperties = GetCaseJobProperties(caseIdentity, associatedJobsHistory, historyActivityType);

            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(caseJobProperties);
        }

        /// <summary>
        /// Returns the notes of a case identified by caseRef, filtered by an optional note type id.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed",
            Justification =
                "Default values for parameters are not setting In the Swagger UI, so need default parameters here")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        [HttpGet]
        [Route("services/sdk/v1/cases/notes")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case notes are retrieved", typeof(JobNoteCollection))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage GetCaseNotesUsingCaseRef([FromUri]string caseRef, [FromUri] string noteTypeId = "")
        {
            var jobNoteCollection = new JobNoteCollection();
            try
            {
                // A null caseRef throws. Any other string, empty included, becomes the identity's
                // reference.
                ArgumentValidator.ValidateForNotNull(nameof(caseRef), caseRef);

                var caseIdentity = new CaseIdentity()
                {
                    CaseReference = caseRef
                };
                // noteTypeId goes into the CaseNoteFilter exactly as received, including its
                // default when omitted.
                jobNoteCollection = GetCaseNotes(caseIdentity, noteTypeId);

            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(jobNoteCollection);
        }

        /// <summary>
        /// Returns the notes of a case identified by caseId, filtered by an optional note type id.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed",
            Justification =
                "Default values for parameters are not setting In the Swagger UI, so need default parameters here")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        [HttpGet]
        [Route("services/sdk/v1/cases/{caseId}/notes")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case notes are retrieved", typeof(JobNoteCollection))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage GetCaseNotesUsingCaseId([FromUri]string caseId, [FromUri] string noteTypeId = "")
        {
            var jobNoteCollection = new JobNoteCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull(nameof(caseId), caseId);

                var caseIdentity = new CaseIdentity()
                {
                    CaseId = caseId
                };
                // This shares GetCaseNotes with the caseRef route, so filtering is the same for
                // both.
                jobNoteCollection = GetCaseNotes(caseIdentity, noteTypeId);

            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(jobNoteCollection);
        }

        /// <summary>
        /// Returns values of the listed variables for a case identified by caseRef. It uses POST so
        /// that the id list can travel in the body.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        [HttpPost]
        [Route("services/sdk/v1/cases/retrieve-variables-values")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case variable values are retrieved", typeof(VariableValueCollection))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage GetCaseVariablesValuesUsingCaseRef([FromUri]string caseRef, [FromBody]VariableIdCollection variableIdCollection)
        {
            var variableValueCollection = new VariableValueCollection();

            try
            {
                // Only caseRef is checked here. A null variable id body is rejected inside
                // GetCaseVariablesValues.
                ArgumentValidator.ValidateForNotNull(nameof(caseRef), caseRef);

                var caseIdentity = new CaseIdentity()
                {
                    CaseReference = caseRef
                };
                // The REST id list is converted to a VariableIdentityCollection before the service
                // call, and the service result is converted back.
                variableValueCollection = GetCaseVariablesValues(caseIdentity, variableIdCollection);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(variableValueCollection);
        }

        /// <summary>
        /// Returns values of the listed variables for a case identified by caseId, through POST.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        [HttpPost]
        [Route("services/sdk/v1/cases/{caseId}/retrieve-variables-values")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case variable values are retrieved", typeof(VariableValueCollection))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage GetCaseVariablesValuesUsingCaseId([FromUri]string caseId, [FromBody]VariableIdCollection variableIdCollection)
        {
            var variableValueCollection = new VariableValueCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull(nameof(caseId), caseId);

                var caseIdentity = new CaseIdentity()
                {
                    CaseId = caseId
                };
                // This uses the same helper as the caseRef route.
                variableValueCollection = GetCaseVariablesValues(caseIdentity, variableIdCollection);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(variableValueCollection);
        }

        /// <summary>
        /// Lists the cases linked to the case identified by caseRef.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "ok")]
        [HttpGet]
        [Route("services/sdk/v1/cases/links")]
        [SwaggerResponse(HttpStatusCode.OK, @"Linked cases are retrieved", typeof(LinkedCaseCollection))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage GetLinkedCasesForCaseUsingCaseRef([FromUri] string caseRef)
        {
            var linkedCaseCollection = new LinkedCaseCollection();

            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(caseRef), caseRef);
                var caseIdentity = new CaseIdentity()
                {
                    CaseReference = caseRef
                };
                // GetLinkedCasesForCase converts the service result with ConvertToRestSdk.
                linkedCaseCollection = GetLinkedCasesForCase(caseIdentity);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(linkedCaseCollection);
        }

        /// <summary>
        /// Lists the cases linked to the case identified by caseId.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "ok")]
        [HttpGet]
        [Route("services/sdk/v1/cases/{caseId}/links")]
        [SwaggerResponse(HttpStatusCode.OK, @"Linked cases are retrieved", typeof(LinkedCaseCollection))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage GetLinkedCasesForCaseUsingCaseId([FromUri] string caseId)
        {
            var linkedCaseCollection = new LinkedCaseCollection();

            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(caseId), caseId);
                var caseIdentity = new CaseIdentity()
                {
                    CaseId = caseId
                };
                // This uses the same helper as the caseRef route, with only CaseId set.
                linkedCaseCollection = GetLinkedCasesForCase(caseIdentity);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(linkedCaseCollection);
        }

        /// <summary>
        /// Lists the events of a case identified by caseRef.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "ok")]
        [HttpGet]
        [Route("services/sdk/v1/cases/events")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case events are retrieved", typeof(JobEventCollection))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage GetCaseEventsUsingCaseRef([FromUri] string caseRef)
        {
            var jobEventCollection = new JobEventCollection();

            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(caseRef), caseRef);
                // The session key is read in the action because GetCaseEvents takes it as a
                // parameter instead of reading the header itself.
                string sessionId = RetrieveApiKeyFromHeader("Authorization");

                var caseIdentity = new CaseIdentity()
                {
                    CaseReference = caseRef
                };

                // The reference-only identity is sent directly, with no lookup.
                jobEventCollection = GetCaseEvents(sessionId, caseIdentity);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(jobEventCollection);
        }

        /// <summary>
        /// Lists the events of a case identified by caseId.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "ok")]
        [HttpGet]
        [Route("services/sdk/v1/cases/{caseId}/events")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case events are retrieved", typeof(JobEventCollection))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage GetCaseEventsUsingCaseId([FromUri] string caseId)
        {
            var jobEventCollection = new JobEventCollection();

            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(caseId), caseId);
                string sessionId = RetrieveApiKeyFromHeader("Authorization");

                // The id is first resolved through GetCaseIdentity, and the events are requested
                // with the returned identity. That makes two factory-and-call rounds in total.
                var caseIdentity = GetCaseIdentity(sessionId, new CaseIdentity()
                {
                    CaseId = caseId
                });

                jobEventCollection = GetCaseEvents(sessionId, caseIdentity);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(jobEventCollection);
        }

        /// <summary>
        /// Lists the milestones of a case identified by caseRef.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "ok")]
        [HttpGet]
        [Route("services/sdk/v1/cases/milestones")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case milestones are retrieved", typeof(JobMilestoneCollection))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage GetCaseMilestonesUsingCaseRef([FromUri] string caseRef)
        {
            var jobMilestoneCollection = new JobMilestoneCollection();

            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(caseRef), caseRef);
                var caseIdentity = new CaseIdentity()
                {
                    CaseReference = caseRef
                };
                // GetCaseMilestones reads the session key and converts the service collection to
                // REST milestones.
                jobMilestoneCollection = GetCaseMilestones(caseIdentity);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(jobMilestoneCollection);
        }

        /// <summary>
        /// Lists the milestones of a case identified by caseId.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "ok")]
        [HttpGet]
        [Route("services/sdk/v1/cases/{caseId}/milestones")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case milestones are retrieved", typeof(JobMilestoneCollection))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage GetCaseMilestonesUsingCaseId([FromUri] string caseId)
        {
            var jobMilestoneCollection = new JobMilestoneCollection();

            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(caseId), caseId);
                var caseIdentity = new CaseIdentity()
                {
                    CaseId = caseId
                };
                jobMilestoneCollection = GetCaseMilestones(caseIdentity);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(jobMilestoneCollection);
        }

        /// <summary>
        /// Lists the roles of a case identified by caseRef.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "ok")]
        [HttpGet]
        [Route("services/sdk/v1/cases/roles")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case roles are retrieved", typeof(JobRoleCollection))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage GetCaseRolesUsingCaseRef([FromUri] string caseRef)
        {
            var jobRoleCollection = new JobRoleCollection();

            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(caseRef), caseRef);
                var caseIdentity = new CaseIdentity()
                {
                    CaseReference = caseRef
                };
                // The helper calls GetCaseRoles2 and converts the result with
                // ConvertToRestSdkJobRole2.
                jobRoleCollection = GetCaseRoles(caseIdentity);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(jobRoleCollection);
        }

        /// <summary>
        /// Lists the roles of a case identified by caseId.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "ok")]
        [HttpGet]
        [Route("services/sdk/v1/cases/{caseId}/roles")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case roles are retrieved", typeof(JobRoleCollection))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage GetCaseRolesUsingCaseId([FromUri] string caseId)
        {
            var jobRoleCollection = new JobRoleCollection();

            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(caseId), caseId);
                var caseIdentity = new CaseIdentity()
                {
                    CaseId = caseId
                };
                jobRoleCollection = GetCaseRoles(caseIdentity);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(jobRoleCollection);
        }

        /// <summary>
        /// Resolves a caseId to its case reference. This public action shares its name with the
        /// private two-argument GetCaseIdentity helper, and the calls inside it pick the helper by
        /// argument count.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "ok")]
        [HttpGet]
        [Route("services/sdk/v1/cases/{caseId}/case-ref")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case reference is retrieved", typeof(CaseRefOutput))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage GetCaseIdentity([FromUri] string caseId)
        {
            var caseRefOutput = new CaseRefOutput();

            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(caseId), caseId);
                string sessionId = RetrieveApiKeyFromHeader("Authorization");
                var caseIdentity = new CaseIdentity()
                {
                    CaseId = caseId
                };
                // The helper returns the service's identity, which replaces the local one. Only
                // its CaseReference is copied into the output.
                caseIdentity = GetCaseIdentity(sessionId, caseIdentity);

                caseRefOutput.CaseReference = caseIdentity.CaseReference;
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(caseRefOutput);
        }

        /// <summary>
        /// Resolves a case reference to its case id. This is the reverse of the caseId-to-reference
        /// action.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "ok")]
        [HttpGet]
        [Route("services/sdk/v1/cases/case-id")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case reference is retrieved", typeof(CaseIdOutput))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage GetCaseIdentityByCaseRef([FromUri] string caseRef)
        {
            var caseIdOutput = new CaseIdOutput();

            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(caseRef), caseRef);
                string sessionId = RetrieveApiKeyFromHeader("Authorization");
                var caseIdentity = new CaseIdentity()
                {
                    CaseReference = caseRef
                };
                // The service is asked with a reference-only identity, and the CaseId of the
                // returned identity goes into the response.
                caseIdentity = GetCaseIdentity(sessionId, caseIdentity);

                caseIdOutput.CaseId = caseIdentity.CaseId;
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(caseIdOutput);
        }

        /// <summary>
        /// Lists the states for a case identified by caseRef.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "ok")]
        [HttpGet]
        [Route("services/sdk/v1/cases/states")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case states are retrieved", typeof(ProcessStateCollection))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage GetCaseStatesUsingCaseRef([FromUri] string caseRef)
        {
            var processStateCollection = new ProcessStateCollection();

            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(caseRef), caseRef);
                var caseIdentity = new CaseIdentity()
                {
                    CaseReference = caseRef
                };
                // GetCaseStates first fetches the case summary, then requests states by the
                // summary's process identity.
                processStateCollection = GetCaseStates(caseIdentity);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(processStateCollection);
        }

        /// <summary>
        /// Lists the states for a case identified by caseId.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "ok")]
        [HttpGet]
        [Route("services/sdk/v1/cases/{caseId}/states")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case states are retrieved", typeof(ProcessStateCollection))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage GetCaseStatesUsingCaseId([FromUri] string caseId)
        {
            var processStateCollection = new ProcessStateCollection();

            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(caseId), caseId);
                var caseIdentity = new CaseIdentity()
                {
                    CaseId = caseId
                };
                processStateCollection = GetCaseStates(caseIdentity);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(processStateCollection);
        }

        /// <summary>
        /// Returns the history of a case identified by caseRef. It can optionally include the
        /// history of associated jobs.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed",
        Justification = "Default values for parameters are not setting In the Swagger UI, so need default parameters here")]
        [HttpGet]
        [Route("services/sdk/v1/cases/history")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case job history is retrieved", typeof(JobHistoryCollection))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage GetCaseHistoryUsingCaseRef([FromUri] string caseRef, [FromUri] bool associatedJobsHistory = false)
        {
            JobHistoryCollection jobHistory = new JobHistoryCollection();

            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(caseRef), caseRef);

                var caseIdentity = new CaseIdentity();
                caseIdentity.CaseReference = caseRef;

                // associatedJobsHistory defaults to false when omitted and is passed to the
                // service as a plain flag.
                jobHistory = GetCaseHistory(caseIdentity, associatedJobsHistory);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(jobHistory);
        }

        /// <summary>
        /// Returns the history of a case identified by caseId. It can optionally include the
        /// history of associated jobs.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", 
            Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed",
        Justification = "Default values for parameters are not setting In the Swagger UI, so need default parameters here")]
        [HttpGet]
        [Route("services/sdk/v1/cases/{caseId}/history")]
        [SwaggerResponse(HttpStatusCode.OK, @"Case job history is retrieved", typeof(JobHistoryCollection))]
        [SwaggerResponse(HttpStatusCode.BadRequest, @"Input data is invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, @"User not authorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, @"Internal server error")]
        public HttpResponseMessage GetCaseHistoryUsingCaseId([FromUri] string caseId, [FromUri] bool associatedJobsHistory = false)
        {
            JobHistoryCollection jobHistory = new JobHistoryCollection();

            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(caseId), caseId);

                var caseIdentity = new CaseIdentity();
                caseIdentity.CaseId = caseId;

                // This shares GetCaseHistory with the caseRef route.
                jobHistory = GetCaseHistory(caseIdentity, associatedJobsHistory);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

            return CreateResponse(jobHistory);
        }

        #region Helper Methods
        /// <summary>
        /// Copies REST job initialization variables into an SDK JobInitialization, one
        /// InputVariable per entry, keeping Id and Value and the source order. A null argument or a
        /// null variable list yields an initialization with an empty, non-null collection. For
        /// example, two REST variables give two model variables.
        /// </summary>
        private static JobInitialization GetProcessInitialization(
            Model.Rest.Jobs.JobInitialization jobInitialization)
        {
            var jobIinitialization = new JobInitialization();
            jobIinitialization.InputVariables = new InputVariableCollection();

            // Both null checks are needed because the initialization itself and its variable list
            // are each optional in the request.
            if (jobInitialization != null && jobInitialization.InputVariables != null)
            {
                foreach (var jobInitializationVariable in jobInitialization.InputVariables)
                {
                    var inputVariable = new InputVariable();
                    inputVariable.Id = jobInitializationVariable.Id;
                    inputVariable.Value = jobInitializationVariable.Value;
                    jobIinitialization.InputVariables.Add(inputVariable);
                }
            }

            return jobIinitialization;
        }

        /// <summary>
        /// Maps the with-documents progress output to the REST JobProgressOutput: job id, status
        /// value and text, document id, folder id, pending manual activities, and when present
        /// returned document fields and returned variables.
        /// </summary>
        private Model.Rest.Jobs.JobProgressOutput GetJobWithDocumentsProgressOutput(JobWithDocumentsProgressOutput2 jobWithDocumentsProgressOutput)
        {
            var jobProgressOutput = new Model.Rest.Jobs.JobProgressOutput();

            jobProgressOutput.JobId = jobWithDocumentsProgressOutput.JobIdentity.Id;
            jobProgressOutput.JobStatus = new Model.Rest.Jobs.JobStatus();
            jobProgressOutput.JobStatus.Value = jobWithDocumentsProgressOutput.JobStatus.Value;
            jobProgressOutput.JobStatus.FormattedAsText = jobWithDocumentsProgressOutput.JobStatus.FormattedAsText;
            // The collection is created before the loop because PopulateManualPendingActivties
            // appends to it and does not create it.
            jobProgressOutput.ManualPendingActivities =
                new JobManualActivityCollection();

            jobProgressOutput.DocumentId = jobWithDocumentsProgressOutput.DocumentId;

            jobProgressOutput.FolderId = jobWithDocumentsProgressOutput.FolderId;

            // Each summary already carries an ActivityIdentity, which is handed on as is, unlike
            // the non-document mapping that has to rebuild one.
            foreach (JobActivitySummary manualPendingActivity in jobWithDocumentsProgressOutput
                .ManualPendingActivities)
            {
                PopulateManualPendingActivties(jobProgressOutput, manualPendingActivity.Process,
                    manualPendingActivity.ActivityIdentity, manualPendingActivity.AssociatedFile,
                    manualPendingActivity.DueDateTime, manualPendingActivity.Priority);
            }

            // ReturnedDocumentFields on the response is created only when the source has at least
            // one entry. With zero entries it stays as a new JobProgressOutput has it.
            if (jobWithDocumentsProgressOutput.ReturnedDocumentFields.Count > 0)
            {
                jobProgressOutput.ReturnedDocumentFields
                    = new Model.Rest.Capture.DocumentFieldsCollection();

                foreach (var documentField in jobWithDocumentsProgressOutput.ReturnedDocumentFields)
                {
                    var documentFields = new Model.Rest.Capture.DocumentFields();
                    documentFields.DocumentId = documentField.DocumentId;
                    // An entry whose field list is null still produces a DocumentFields item,
                    // holding only the DocumentId.
                    if (documentField.ReturnedDocumentFields != null)
                    {
                        documentFields.ReturnedDocumentFields = new Model.Rest.Capture.RuntimeFieldCollection();
                        documentFields.ReturnedDocumentFields.ConvertToRestSdk(documentField.ReturnedDocumentFields);
                    }
                    jobProgressOutput.ReturnedDocumentFields.Add(documentFields);
                }
            }

            // Returned variables follow the same rule: the REST collection is created only when
            // the source holds at least one value.
            if (jobWithDocumentsProgressOutput.ReturnedVariables.Count > 0)
            {
                jobProgressOutput.ReturnedVariables = new VariableValueCollection();
                jobProgressOutput.ReturnedVariables.ConvertToRestSdk(jobWithDocumentsProgressOutput.ReturnedVariables);
            }

            return jobProgressOutput;
        }

        /// <summary>
        /// Builds one JobManualActivity from process, activity identity, file, due date and
        /// priority, and appends it to the response. The JobActivityId string comes from
        /// JobActivityHelper.BuildJobActivityId applied to the activity identity. The response's
        /// ManualPendingActivities must already exist, and both callers create it before their
        /// loops.
        /// </summary>
        private static void PopulateManualPendingActivties(Model.Rest.Jobs.JobProgressOutput responseJobProgressOutput,
            ProcessIdentity processIdentity, JobActivityIdentity jobActivityIdentity, string associatedFile,
            DateTime? dateTime, short priority)
        {
            var manualActivity = new JobManualActivity();
            manualActivity.ProcessId = processIdentity.Id;
            manualActivity.ProcessName = processIdentity.Name;
            manualActivity.ActivityName = jobActivityIdentity.ActivityName;
            manualActivity.AssociatedFile = associatedFile;
            manualActivity.DueDate = dateTime;
            manualActivity.Priority = priority;
            manualActivity.JobActivityId
                = JobActivityHelper.BuildJobActivityId(jobActivityIdentity);
            responseJobProgressOutput.ManualPendingActivities.Add(manualActivity);
        }

        /// <summary>
        /// Maps the plain progress output to the REST model: job id, status and pending manual
        /// activities only. Document-related members are not filled on this path.
        /// </summary>
        private Model.Rest.Jobs.JobProgressOutput GetJobProgressOutputDetails(Model.Jobs.JobProgressOutput jobProgressOutput)
        {
            var responseJob = new Model.Rest.Jobs.JobProgressOutput();

            responseJob.JobId = jobProgressOutput.JobIdentity.Id;
            responseJob.JobStatus = new Model.Rest.Jobs.JobStatus();
            responseJob.JobStatus.Value = jobProgressOutput.JobStatus.Value;
            responseJob.JobStatus.FormattedAsText = jobProgressOutput.JobStatus.FormattedAsText;
            responseJob.ManualPendingActivities =
                new Model.Rest.Jobs.JobManualActivityCollection();

            // This source activity type has no ActivityIdentity. One is built from NodeName,
            // JobId, EmbeddedProcessCount and NodeId, and it is what BuildJobActivityId receives
            // in PopulateManualPendingActivties.
            foreach (var manualPendingActivity in jobProgressOutput.ManualPendingActivities)
            {
                PopulateManualPendingActivties(responseJob, manualPendingActivity.Process,
                    new JobActivityIdentity()
                    {
                        ActivityName = manualPendingActivity.NodeName,
                        JobId = manualPendingActivity.JobId,
                        EmbeddedProcessCount = manualPendingActivity.EmbeddedProcessCount,
                        NodeId = manualPendingActivity.NodeId
                    },
                    manualPendingActivity.AssociatedFile, manualPendingActivity.DueDate, manualPendingActivity.Priority);
            }

            return responseJob;
        }

        /// <summary>
        /// Builds a process identity from the raw id and name with no lookup or trimming. Either
        /// value may be null or empty.
        /// </summary>
        private static Model.Processes.ProcessIdentity GetProcessIdentity(string processId,
            string processName)
        {
            return new ProcessIdentity()
            {
                Id = processId,
                Name = processName
            };
        }

        /// <summary>
        /// Throws a user exception with SdkProcessDetailsMissing only when both values are null or
        /// empty. A single non-empty value is enough to pass. For example, (null, "Claims") passes
        /// and ("", null) throws.
        /// </summary>
        private void ValidateProcessDetails(string processId, string processName)
        {
            if (string.IsNullOrEmpty(processId) && string.IsNullOrEmpty(processName))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.SdkProcessDetailsMissing,
                    null);
            }
        }

        /// <summary>
        /// Uses the same either-or rule as ValidateProcessDetails, but for a resource.
        /// AddCaseRoleMember uses it so that a role member names at least a resource id or a
        /// resource name.
        /// </summary>
        private void ValidateResourceDetails(string resourceId, string resourceName)
        {
            if (string.IsNullOrEmpty(resourceId) && string.IsNullOrEmpty(resourceName))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.SdkResourceDetailsMissing,
                    null);
            }
        }

        /// <summary>
        /// Asks the case service for the full identity that matches a partial one. Callers read
        /// CaseId or CaseReference from the result. The result is whatever the service returns.
        /// </summary>
        private CaseIdentity GetCaseIdentity(string sessionId, CaseIdentity caseIdentity)
        {
            // This placeholder is replaced by the service result inside the using block.
            var caseIdentityResult = new CaseIdentity();

            using (SdkServiceChannelFactory<ICaseService> sdkCaseServiceChannelFactory
                  = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory())
            {
                caseIdentityResult = sdkCaseServiceChannelFactory.CreateChannel()
                    .GetCaseIdentity(sessionId, caseIdentity);
            }

            return caseIdentityResult;
        }
        /// <summary>
        /// Add a note to a TALSATOR case.
        /// </summary>
        /// <param name="caseIdentity">The ID of the case to add the note to</param>
        /// <param name="caseNote">The details of the note to add</param>
        private void AddCaseNote(CaseIdentity caseIdentity, NewJobNote caseNote)
        {
            // The null check reports the name "jobNote". An empty or null NoteText then throws
            // SdkNoteTextMissing before the header is read. TypeId is not validated.
            ArgumentValidator.ValidateForNotNull("jobNote", caseNote);
            if (string.IsNullOrEmpty(caseNote.NoteText))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.SdkNoteTextMissing,
                   null);
            }

            string sessionId = RetrieveApiKeyFromHeader("Authorization");
            // Only the note text and type id are copied into the NoteInfo sent to the service.
            var noteInformation = new NoteInfo()
            {
                NoteText = caseNote.NoteText,
                TypeId = caseNote.TypeId
            };
            // A fresh factory is created for this single call and disposed right after it.
            using (var caseServiceChannel = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory())
            {
                caseServiceChannel.CreateChannel()
                    .AddCaseNote(sessionId, caseIdentity, noteInformation);
            }
        }

        /// <summary>
        /// Validates the new state, then sends only its JobState string. A null body or an empty
        /// JobState throws a user exception before any service call.
        /// </summary>
        private void ChangeCaseState(CaseIdentity caseIdentity, NewJobState newCaseState)
        {
            ArgumentValidator.ValidateForNotNull(nameof(newCaseState), newCaseState);
            if (string.IsNullOrEmpty(newCaseState.JobState))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.SdkJobStateMissing,
                   null);
            }
            // The session key is read after validation, so invalid input fails without touching
            // the header.
            string sessionId = RetrieveApiKeyFromHeader("Authorization");

            using (var caseServiceChannel = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory())
            {
                caseServiceChannel.CreateChannel()
                    .ChangeCaseState(sessionId, caseIdentity, newCaseState.JobState);
            }
        }

        /// <summary>
        /// Creates a job in the given case through the job service and returns the new job's id
        /// string. Documents decide between two service calls, and the input variables built by
        /// GetProcessInitialization are used on both paths.
        /// </summary>
        private string CreateJobInCase(NewJob newJob, CaseIdentity caseIdentity)
        {
            // This method reads the session key before validating the process details, unlike
            // CreateJobInCaseAndProgress, which validates first.
            string sessionId = RetrieveApiKeyFromHeader("Authorization");

            // validate if the process id is populated
            ValidateProcessDetails(newJob.ProcessId, newJob.ProcessName);

            // This path uses the job-service factory, while most other helpers in this controller
            // use the case-service factory.
            using (var sdkJobserviceChannelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
            {
                var jobService = sdkJobserviceChannelFactory.CreateChannel();

                var processIdentity = GetProcessIdentity(
                    newJob.ProcessId, newJob.ProcessName);

                // Built before the branch so that its non-null InputVariables collection can feed
                // either service call.
                var jobInitialization = GetProcessInitialization(newJob.JobInitialization);

                var jobIdentity = new JobIdentity();
                // A non-null list with at least one document selects the with-documents call. A
                // null or empty list uses CreateJobInCase.
                if (newJob.Documents != null && newJob.Documents.Count > 0)
                {
                    // All documents are validated first, so a bad document aborts before the job
                    // is created.
                    foreach (var document in newJob.Documents)
                    {
                        DocumentHelper.ValidateDocumentDetails(document.Base64Data,
                            document.MimeType, document.DocumentTypeId, document.DocumentTypeName,
                            document.DocumentGroupName, document.DocumentGroupId);
                    }
                    var jobWithDocumentsInitialzation
                       = new JobWithDocumentsInitialization();

                    jobWithDocumentsInitialzation.Documents
                        = newJob.Documents.Convert();

                    // The already converted variables are reused, so the documents path gets the
                    // same empty-collection default when none were sent.
                    jobWithDocumentsInitialzation.InputVariables
                        = jobInitialization.InputVariables;

                    // The returned identity's Id is what the caller receives.
                    jobIdentity = jobService.CreateJobInCaseWithDocuments(sessionId,
                       processIdentity, caseIdentity, jobWithDocumentsInitialzation);
                }
                else
                {
                    jobIdentity = jobService.CreateJobInCase(sessionId,
                        processIdentity, caseIdentity, jobInitialization);
                }

                // Only the id leaves this method. The rest of the returned identity is dropped.
                return jobIdentity.Id;
            }
        }
        /// <summary>
        /// Creates a job in the given case and progresses it through the job service, returning the
        /// REST progress output. Validation runs first: body not null, then the process id-or-name
        /// rule, then the session key.
        /// </summary>
        private JobProgressOutput CreateJobInCaseAndProgress(NewJobAndProgress newJobInCaseAndProgress, CaseIdentity caseIdentity)
        {

            // This placeholder is replaced in either branch by the mapped service output.
            JobProgressOutput jobProgressOutput = new JobProgressOutput();
            ArgumentValidator.ValidateForNotNull(nameof(newJobInCaseAndProgress), newJobInCaseAndProgress);
            ValidateProcessDetails(newJobInCaseAndProgress.ProcessId, newJobInCaseAndProgress.ProcessName);
            
            string sessionId = RetrieveApiKeyFromHeader("Authorization");

            using (var sdkJobserviceChannelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
            {
                var jobService = sdkJobserviceChannelFactory.CreateChannel();

                // As in CreateJobInCase, process details are validated first; the identity is then
                // sent as given.
                var processIdentity
                    = GetProcessIdentity(newJobInCaseAndProgress.ProcessId,
                    newJobInCaseAndProgress.ProcessName);

                // The variables come from GetProcessInitialization, so a missing initialization
                // still yields an empty, non-null variable collection.
                var jobInitialization
                    = GetProcessInitialization(newJobInCaseAndProgress.JobInitialization);

                // Only a non-null, non-empty document list uses the with-documents progress call,
                // which is also the only one that takes VariablesToReturn.
                if (newJobInCaseAndProgress.Documents != null
                    && newJobInCaseAndProgress.Documents.Count > 0)
                {
                    // Every document is validated before the job is created.
                    foreach (var document in newJobInCaseAndProgress.Documents)
                    {
                        DocumentHelper.ValidateDocumentDetails(document.Base64Data,
                            document.MimeType, document.DocumentTypeId, document.DocumentTypeName,
                            document.DocumentGroupName, document.DocumentGroupId);
                    }
                    var jobWithDocumentsInitialzation
                      = new JobWithDocumentsInitialization();

                    jobWithDocumentsInitialzation.Documents
                        = newJobInCaseAndProgress.Documents.Convert();

                    jobWithDocumentsInitialzation.InputVariables
                        = jobInitialization.InputVariables;

                    // This stays null when the request names no variables, and the null is
                    // forwarded to the service.
                    VariableIdentityCollection variablesToReturn = null;

                    if (newJobInCaseAndProgress.VariablesToReturn != null)
                    {
                        variablesToReturn = newJobInCaseAndProgress.VariablesToReturn
                            .Convert();
                    }

                    // The output is mapped with GetJobWithDocumentsProgressOutput, which also
                    // fills document id, folder id, returned document fields and returned
                    // variables.
                    var jobWithDocumentsProgressOutput
                        = jobService.CreateJobInCaseWithDocumentsAndProgress2(sessionId,
                       processIdentity, caseIdentity, jobWithDocumentsInitialzation,variablesToReturn);

                    jobProgressOutput = GetJobWithDocumentsProgressOutput(jobWithDocumentsProgressOutput);
                }
                else
                {
                    // This new object is overwritten by the service result on the next statement.
                    var jobProgress = new Model.Jobs.JobProgressOutput();

                    jobProgress = jobService.CreateJobInCaseAndProgress(sessionId,
                      processIdentity, caseIdentity, jobInitialization);

                    // The plain mapping fills only job id, status and pending manual activities.
                    jobProgressOutput = GetJobProgressOutputDetails(jobProgress);
                }
            }

            return jobProgressOutput;
        }
        /// <summary>
        /// Suspends the case, passing the SuspendAllAssociatedJobs flag to the service. Only the
        /// identity is null-checked here, so both public callers check the options before calling.
        /// </summary>
        private void SuspendCase(Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity,
            SuspendCaseOptions suspendCaseOptions)
        {
            ArgumentValidator.ValidateForNotNull(nameof(caseIdentity), caseIdentity);
            string sessionId = RetrieveApiKeyFromHeader("Authorization");

            using (var sdkCaseServiceChannelFactory = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory())
            {
                var caseService = sdkCaseServiceChannelFactory.CreateChannel();

                caseService.SuspendCase(sessionId, caseIdentity,suspendCaseOptions.SuspendAllAssociatedJobs);
                
            }
        }

        /// <summary>
        /// Activates the case with the ActivateAllAssociatedJobs flag. It checks identity and
        /// options again before reading the session key.
        /// </summary>
        private void ActivateCase(CaseIdentity caseIdentity, ActivateCaseOptions activateCaseOptions)
        {
            ArgumentValidator.ValidateForNotNull(nameof(caseIdentity), caseIdentity);
            ArgumentValidator.ValidateForNotNull(nameof(activateCaseOptions), activateCaseOptions);

            string sessionId = RetrieveApiKeyFromHeader("Authorization");

            using (var sdkCaseServiceChannelFactory = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory())
            {
                var caseService = sdkCaseServiceChannelFactory.CreateChannel();

                caseService.ActivateCase(sessionId, caseIdentity, activateCaseOptions.ActivateAllAssociatedJobs);

            }

        }

        /// <summary>
        /// Puts the case on hold. The null check on the identity reports the name "caseId" even
        /// when the identity was built from a reference.
        /// </summary>
        private void HoldCase(CaseIdentity caseIdentity, HoldCaseOptions holdCaseOptions)
        {
            ArgumentValidator.ValidateForNotNull("caseId", caseIdentity);
            ArgumentValidator.ValidateForNotNull(nameof(holdCaseOptions), holdCaseOptions);

            string sessionId = RetrieveApiKeyFromHeader("Authorization");

            // The options are converted before the factory is opened, so a conversion error throws
            // before any channel exists.
            var onHoldOptions = holdCaseOptions.ConvertToOnHoldOptions();

            using (var sdkCaseServiceChannelFactory = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory())
            {
                var caseService = sdkCaseServiceChannelFactory.CreateChannel();

                caseService.PutCaseOnHold(sessionId, caseIdentity, onHoldOptions);

            }
        }

        /// <summary>
        /// Takes the case off hold, forwarding UnHoldAllAssociatedJobs. The identity check reports
        /// the name "caseId", as in HoldCase.
        /// </summary>
        private void UnHoldCase(CaseIdentity caseIdentity, UnholdCaseOptions unholdCaseOptions)
        {
            ArgumentValidator.ValidateForNotNull("caseId", caseIdentity);
            ArgumentValidator.ValidateForNotNull(nameof(unholdCaseOptions), unholdCaseOptions);

            string sessionId = RetrieveApiKeyFromHeader("Authorization");

            using (var sdkCaseServiceChannelFactory = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory())
            {
                var caseService = sdkCaseServiceChannelFactory.CreateChannel();

                caseService.TakeCaseOffHold(sessionId, caseIdentity, unholdCaseOptions.UnHoldAllAssociatedJobs);
            }
        }

        /// <summary>
        /// Links a source case to a target case. The source is the identity built by the action;
        /// the target is an identity holding only TargetCaseRef. LinkDescription is forwarded as
        /// received, null included.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification =
                "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        private void AddLinkedCase(CaseIdentity caseIdentity, LinkCaseInput linkCaseInput)
        {
            ArgumentValidator.ValidateForNotNull(nameof(caseIdentity), caseIdentity);
            ArgumentValidator.ValidateForNotNull(nameof(linkCaseInput), linkCaseInput);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(linkCaseInput.TargetCaseRef), linkCaseInput.TargetCaseRef);

            string sessionId = RetrieveApiKeyFromHeader("Authorization");

            // The source is the caller's identity object itself, passed on without a lookup.
            var sourceCaseIdentity = caseIdentity;

            var targetCaseIdentity = new CaseIdentity()
            {
                CaseReference = linkCaseInput.TargetCaseRef
            };

            using (var sdkCaseServiceChannelFactory = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory())
            {
                sdkCaseServiceChannelFactory.CreateChannel()
                    .AddLinkedCase(sessionId, sourceCaseIdentity, targetCaseIdentity, linkCaseInput.LinkDescription);
            }
        }


        /// <summary>
        /// Adds a resource to a case role. After the null checks, ValidateResourceDetails requires
        /// a non-empty resource id or name before the session key is read.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "ok")]
        private void AddCaseRoleMember(CaseIdentity caseIdentity, RoleIdentity roleIdentity, JobRoleMember newCaseRoleMember)
        {
            ArgumentValidator.ValidateForNotNull(nameof(caseIdentity), caseIdentity);
            ArgumentValidator.ValidateForNotNull(nameof(roleIdentity), roleIdentity);
            ArgumentValidator.ValidateForNotNull(nameof(newCaseRoleMember), newCaseRoleMember);
            ValidateResourceDetails(newCaseRoleMember.ResourceId, newCaseRoleMember.ResourceName);

            string sessionId = RetrieveApiKeyFromHeader("Authorization");

            // Id and name are both copied as received, so one of them may be null or empty.
            var resourceIdentity = new ResourceIdentity()
            {
                Id = newCaseRoleMember.ResourceId,
                Name = newCaseRoleMember.ResourceName
            };
            using (var sdkCaseServiceChannelFactory = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory())
            {
                sdkCaseServiceChannelFactory.CreateChannel()
                    .AddCaseRoleMember(sessionId, caseIdentity, roleIdentity, resourceIdentity);
            }

        }

        /// <summary>
        /// Raises a named event on a case. Both EventName and EventSource must be non-empty, or
        /// SdkJobEventMissingProperties is thrown. An identity without a CaseId is first resolved
        /// through GetCaseIdentity.
        /// </summary>
        private void RaiseCaseEvent(CaseIdentity caseIdentity, NewJobEvent newCaseEvent)
        {
            ArgumentValidator.ValidateForNotNull(nameof(newCaseEvent), newCaseEvent);
            if (string.IsNullOrEmpty(newCaseEvent.EventName) || string.IsNullOrEmpty(newCaseEvent.EventSource))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.SdkJobEventMissingProperties,
                  null);
            }
            string sessionId = RetrieveApiKeyFromHeader("Authorization");

            // A reference-only identity is replaced by the service's resolved identity before the
            // event call, which takes two factory-and-call rounds. An identity with CaseId goes
            // straight through.
            if (string.IsNullOrEmpty(caseIdentity.CaseId))
            {
                caseIdentity = GetCaseIdentity(sessionId, caseIdentity);
            }

            // This stays null when the event carries no updated variables, and the null is
            // forwarded to RaiseEvent.
            InputVariableCollection inputVariables = null;
            if (newCaseEvent.UpdatedVariables != null)
            {
                inputVariables = newCaseEvent.UpdatedVariables.Convert();
            }

            using (var sdkCaseServiceChannelFactory = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory())
            {
                sdkCaseServiceChannelFactory.CreateChannel()
                    .RaiseEvent(sessionId, caseIdentity, newCaseEvent.EventName,
                    newCaseEvent.EventSource, inputVariables);
            }
        }

        /// <summary>
        /// Fetches the jobs associated with a case and converts them to REST job info.
        /// </summary>
        private JobInfoCollection GetJobsAssociatedWithCase(
            CaseIdentity caseIdentity)
        {
            var resultJobInfoCollection = new JobInfoCollection();
            string sessionId = RetrieveApiKeyFromHeader("Authorization");

            // Although the local name mentions jobs, the factory and the call are on the case
            // service.
            using (var sdkJobServiceChannelFactory = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory())
            {
                var jobInfoCollection = sdkJobServiceChannelFactory
                    .CreateChannel().GetJobsAssociatedWithCase(sessionId, caseIdentity);
                resultJobInfoCollection.ConvertToRestSdk(jobInfoCollection);
            }

            return resultJobInfoCollection;
        }

        /// <summary>
        /// Builds a JobHistoryFilter from the two query values, fetches case job properties with
        /// it, and converts the result with ConvertToRest.
        /// </summary>
        private CaseProperties GetCaseJobProperties(CaseIdentity caseIdentity,
            bool associatedJobsHistory, short historyActivityType)
        {
            var caseProperties = new CaseProperties();

            var jobHistoryFilter = new JobHistoryFilter();
            jobHistoryFilter.AssociatedJobs = associatedJobsHistory;
            // The short value from the query is written into ActivityType.Value as given. When the
            // query omits it, the default -1 is used.
            jobHistoryFilter.ActivityType.Value = historyActivityType;

            string sessionId = RetrieveApiKeyFromHeader("Authorization");

            using (var sdkCaseServiceChannelFactory
                = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory())
            {
                var jobPropertiesOutput
                    = sdkCaseServiceChannelFactory.CreateChannel()
                    .GetCaseJobProperties(sessionId, caseIdentity, jobHistoryFilter);

                caseProperties.ConvertToRest(jobPropertiesOutput);
            }

            return caseProperties;
        }

        /// <summary>
        /// Fetches case notes, filtered by a CaseNoteFilter whose NoteTypeId is the query value as
        /// given.
        /// </summary>
        private JobNoteCollection GetCaseNotes(CaseIdentity caseIdentity, string noteTypeId)
        {
            var resultJobNoteCollection = new JobNoteCollection();
            string sessionId = RetrieveApiKeyFromHeader("Authorization");
            var caseNoteFilter = new CaseNoteFilter()
            {
                NoteTypeId = noteTypeId
            };
            using (var sdkCaseServiceChannelFactory = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory())
            {
                var jobNoteCollection = sdkCaseServiceChannelFactory
                    .CreateChannel().GetCaseNotes(sessionId, caseIdentity, caseNoteFilter);
                resultJobNoteCollection.ConvertToRestSdk(jobNoteCollection);
            }

            return resultJobNoteCollection;
        }

        /// <summary>
        /// Converts the requested variable ids to SDK identities and fetches their values for the
        /// case. A null id collection throws before the session key is read.
        /// </summary>
        private VariableValueCollection GetCaseVariablesValues(
            CaseIdentity caseIdentity, VariableIdCollection variableIdCollection)
        {
            ArgumentValidator.ValidateForNotNull(nameof(variableIdCollection), variableIdCollection);

            var resultVariableValueCollection = new VariableValueCollection();
            string sessionId = RetrieveApiKeyFromHeader("Authorization");

            var variableIdentityCollection
                = variableIdCollection.Convert();

            using (var sdkCaseServiceChannelFactory = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory())
            {
                var variableValueCollection = sdkCaseServiceChannelFactory
                    .CreateChannel().GetCaseVariablesValues(sessionId, caseIdentity, variableIdentityCollection);
                resultVariableValueCollection.ConvertToRestSdk(variableValueCollection);
            }

            return resultVariableValueCollection;
        }


        /// <summary>
        /// Closes the case with a single service call. There is no validation here; callers
        /// null-check the id or reference first.
        /// </summary>
        private void CloseCase(CaseIdentity caseIdentity)
        {
            string sessionId = RetrieveApiKeyFromHeader("Authorization");

            using (var sdkCaseServiceChannelFactory = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory())
            {
                sdkCaseServiceChannelFactory.CreateChannel().CloseCase(sessionId, caseIdentity);
            }
        }

        /// <summary>
        /// Fetches the cases linked to a case and converts them to REST linked-case items.
        /// </summary>
        private LinkedCaseCollection GetLinkedCasesForCase(CaseIdentity caseIdentity)
        {
            var resultLinkedCasesCollection = new LinkedCaseCollection();
            string sessionId = RetrieveApiKeyFromHeader("Authorization");

            using (var sdkCaseServiceChannelFactory = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory())
            {
                var linkedCasesCollection = sdkCaseServiceChannelFactory
                    .CreateChannel().GetLinkedCasesForCase(sessionId, caseIdentity);
                resultLinkedCasesCollection.ConvertToRestSdk(linkedCasesCollection);
            }

            return resultLinkedCasesCollection;
        }

        /// <summary>
        /// Takes the session key from the caller instead of reading the header, because some
        /// callers have already read it to resolve the case identity first.
        /// </summary>
        private JobEventCollection GetCaseEvents(string sessionId, CaseIdentity caseIdentity)
        {
            var resultJobEventCollection = new JobEventCollection();

            using (var sdkCaseServiceChannelFactory = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory())
            {
                var jobEventCollection = sdkCaseServiceChannelFactory
                    .CreateChannel().GetCaseEvents(sessionId, caseIdentity);
                resultJobEventCollection.ConvertToRestSdk(jobEventCollection);
            }

            return resultJobEventCollection;
        }

        /// <summary>
        /// Fetches case milestones and converts them with ConvertToRestSdk.
        /// </summary>
        private JobMilestoneCollection GetCaseMilestones(CaseIdentity caseIdentity)
        {
            var resultJobMilestonesCollection = new JobMilestoneCollection();
            string sessionId = RetrieveApiKeyFromHeader("Authorization");

            using (var sdkCaseServiceChannelFactory = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory())
            {
                var jobMilestoneCollection = sdkCaseServiceChannelFactory
                    .CreateChannel().GetCaseMilestones(sessionId, caseIdentity);
                resultJobMilestonesCollection.ConvertToRestSdk(jobMilestoneCollection);
            }

            return resultJobMilestonesCollection;
        }

        /// <summary>
        /// Fetches case roles through the GetCaseRoles2 service call and converts them with the
        /// matching ConvertToRestSdkJobRole2 conversion.
        /// </summary>
        private JobRoleCollection GetCaseRoles(CaseIdentity caseIdentity)
        {
            var resultJobRolesCollection = new JobRoleCollection();
            string sessionId = RetrieveApiKeyFromHeader("Authorization");

            using (var sdkCaseServiceChannelFactory = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory())
            {
                var jobRoleCollection = sdkCaseServiceChannelFactory
                    .CreateChannel().GetCaseRoles2(sessionId, caseIdentity);
                resultJobRolesCollection.ConvertToRestSdkJobRole2(jobRoleCollection);
            }

            return resultJobRolesCollection;
        }

        /// <summary>
        /// Looks up case states in two calls on one channel. It first gets the case summary, then
        /// asks for the states of the summary's ProcessIdentity. The states are therefore found
        /// through the case's process, not through the case identity.
        /// </summary>
        private Model.Rest.ProcessStateCollection GetCaseStates(CaseIdentity caseIdentity)
        {
            var processStateCollection = new Model.Rest.ProcessStateCollection();
            string sessionId = RetrieveApiKeyFromHeader("Authorization");

            using (var sdkCaseServiceChannelFactory = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory())
            {
                var caseService = sdkCaseServiceChannelFactory.CreateChannel();

                // The summary is needed only for its ProcessIdentity, which the states call takes
                // in place of the case identity.
                var caseSummary = caseService.GetCaseSummary(sessionId, caseIdentity);

                var stateCollection = caseService.GetCaseStates(sessionId, caseSummary.ProcessIdentity);

                processStateCollection.ConvertToRestSdk(stateCollection);

            }

            return processStateCollection;
        }

        /// <summary>
        /// Fetches case history, optionally including the history of associated jobs, and converts
        /// it with ConvertToRestSdk.
        /// </summary>
        private JobHistoryCollection GetCaseHistory(CaseIdentity caseIdentity, bool associatedJobsHistory)
        {
            var jobHistoryCollection = new JobHistoryCollection();

            string sessionId = RetrieveApiKeyFromHeader("Authorization");

            using (var sdkCaseServiceChannelFactory = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory())
            {
                var caseJobHistoryCollection = sdkCaseServiceChannelFactory.CreateChannel().GetCaseHistory(sessionId, caseIdentity, associatedJobsHistory);

                jobHistoryCollection.ConvertToRestSdk(caseJobHistoryCollection);
            }

            return jobHistoryCollection;
        }

        /// <summary>
        /// Returns the service's existence flag for the given identity. The false initial value is
        /// always overwritten when the call returns, and a failing call throws instead of returning
        /// false.
        /// </summary>
        private bool DoesCaseExist(string sessionId, CaseIdentity caseIdentity)
        {
            var caseExists = false;
            using (SdkServiceChannelFactory<ICaseService> sdkCaseServiceChannelFactory
                  = SdkServicesCommunicator.CreateSdkCaseServiceChannelFactory())
            {
                caseExists = sdkCaseServiceChannelFactory.CreateChannel()
                    .DoesCaseExist(sessionId, caseIdentity);
            }

            return caseExists;
        }
        #endregion Helper Methods
    }
}
