/*
 * Exposes process-job operations as HTTP endpoints under services/sdk/v1/jobs and forwards each
 * request to a job service reached through a channel proxy. Each action follows the same path: it
 * checks its inputs (most actions do), reads the API key from the Authorization header, and maps
 * REST request objects to SDK model objects. It then opens a channel factory for that single
 * request, makes one proxy call, and maps the SDK result back into a REST object for the response.
 * Any exception raised along the way is turned into the HTTP reply by CreateErrorResponse. The
 * controller has no fields, so requests share no state. The three create endpoints pick a document
 * or non-document service call depending on the request, and the private helpers at the end
 * convert the service results into REST shapes.
 */
namespace Agility.Sdk.Services.Job
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Net;
    using System.Net.Http;
    using System.Web.Http;
    using Agility.Common.Validation;
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.Activities;
    using Agility.Sdk.Model.Capture;
    using Agility.Sdk.Model.Factories;
    using Agility.Sdk.Model.Interfaces.Services;
    using Agility.Sdk.Model.Jobs;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.Queries;
    using Agility.Sdk.Model.Resources;
    using Agility.Sdk.Model.Roles;
    using Agility.Sdk.Model.Rest.Capture;
    using Agility.Sdk.Model.Rest.Jobs;
    using Agility.Sdk.Model.Rest.Variables;
    using Agility.Sdk.Model.Server;
    using Agility.Sdk.Model.Variables;
    using Agility.Sdk.Services.Rest;
    using Agility.Sdk.Services.Rest.SharedLogic;
    using Newtonsoft.Json;
    using JobInitialization = Agility.Sdk.Model.Jobs.JobInitialization;
    using NewJobAndProgress = Agility.Sdk.Model.Rest.Jobs.NewJobAndProgress;
    using NewJobEvent = Agility.Sdk.Model.Rest.Jobs.NewJobEvent;
    using NewJobNote = Agility.Sdk.Model.Rest.Jobs.NewJobNote;
    using NewJobPriority = Agility.Sdk.Model.Rest.Jobs.NewJobPriority;
    using NewJobState = Agility.Sdk.Model.Rest.Jobs.NewJobState;
    using NewJobOwner = Agility.Sdk.Model.Rest.Jobs.NewJobOwner;
    using JobWithDocumentsInitialization = Agility.Sdk.Model.Jobs.JobWithDocumentsInitialization;
    using NewDocument2 = Agility.Sdk.Model.Rest.Capture.NewDocument2;
    using JobWithDocumentsProgressOutput2 = Agility.Sdk.Model.Jobs.JobWithDocumentsProgressOutput2;
    using CreatedSyncJob = Agility.Sdk.Model.Rest.Jobs.CreatedSyncJob;
    using NewSyncJob = Agility.Sdk.Model.Rest.Jobs.NewSyncJob;
    using NewDocument3 = Agility.Sdk.Model.Rest.Capture.NewDocument3;
    using OnHoldOptions2 = Agility.Sdk.Model.Jobs.OnHoldOptions2;
    using JobProgressOutput = Agility.Sdk.Model.Rest.Jobs.JobProgressOutput;
    using JobRoleCollection = Agility.Sdk.Model.Rest.Jobs.JobRoleCollection;
    using JobHistoryCollection = Agility.Sdk.Model.Rest.Jobs.JobHistoryCollection;
    using JobMilestoneCollection = Agility.Sdk.Model.Rest.Jobs.JobMilestoneCollection;
    using JobNoteCollection = Agility.Sdk.Model.Rest.Jobs.JobNoteCollection;
    using SuspendJobInfo = Agility.Sdk.Model.Rest.Jobs.SuspendJobInfo;
    using JobVariableCollection = Agility.Sdk.Model.Rest.JobVariableCollection;
    using VariableValueCollection = Agility.Sdk.Model.Rest.Variables.VariableValueCollection;
    using ComplexVariableValueRowCollection = Agility.Sdk.Model.Rest.Variables.ComplexVariableValueRowCollection;
    using DocumentFields = Agility.Sdk.Model.Capture.DocumentFields;
    using DocumentFieldsCollection = Agility.Sdk.Model.Rest.Capture.DocumentFieldsCollection;
    using VariableIdentityCollection = Agility.Sdk.Model.Variables.VariableIdentityCollection;
    using JobCount = Agility.Sdk.Model.Rest.Jobs.JobCount;
    using JobQueryResult = Agility.Sdk.Model.Rest.Jobs.JobQueryResult;

    /// <summary>
    /// Job controller class.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
    public class JobController : BaseApiController
    {

        #region Public method(s)

        /// <summary>
        /// Create new job of specified process
        /// </summary>
        /// <param name="newJob">The newJob object</param>
        /// <returns>The httpResponseMessage</returns>
        [HttpPost]
        [Route("services/sdk/v1/jobs")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "Job is created", typeof(CreatedJob))]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage CreateJob([FromBody] Model.Rest.Jobs.NewJob newJob)
        {
            // createdJob is only filled after the service call succeeds. Any failure returns from
            // the catch before this object is used, so a half-filled job id never reaches the
            // caller.
            CreatedJob createdJob = new CreatedJob();

            // One try covers argument validation, header reading, document checks and the service
            // call. A null body, a bad document or a service fault all leave through
            // CreateErrorResponse rather than escaping to Web API.
            try
            {
                // Validate input parameter in not null.
                ArgumentValidator.ValidateForNotNull("newJob", newJob);

                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");
                // A new channel factory is created for each request and disposed when the using
                // block ends, including when the call throws. The proxy taken from it is used only
                // inside this block.
                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {
                    // The channel comes from this request's own factory. Nothing is cached on the
                    // controller, so concurrent requests never share a proxy instance.
                    var proxy = channelFactory.CreateChannel();

                    // Convert NewJob to ProcessIdentity object
                    ProcessIdentity processId = GetProcessIdentity(newJob.ProcessId, newJob.ProcessName);

                    // Convert NewJob to JobInitialization object
                    JobInitialization processInitialization = GetProcessInitialization(newJob.JobInitialization);

                    // Create new job without documents if Documents is null or empty else with documents
                    if (newJob.Documents != null && newJob.Documents.Count > 0)
                    {
                        // Every document is checked before any conversion or service call. If the
                        // validator throws on, say, the second of three documents, the loop stops
                        // there and no job is created, so a partly checked batch never reaches the
                        // service.
                        foreach (var item in newJob.Documents)
                        {
                            // The document type and group each arrive as both an id and a name.
                            // All six values go to DocumentHelper unchanged, and it decides which
                            // members of each pair must be present.
                            DocumentHelper.ValidateDocumentDetails(
                                item.Base64Data,
                                item.MimeType,
                                item.DocumentTypeId,
                                item.DocumentTypeName,
                                item.DocumentGroupName,
                                item.DocumentGroupId);
                        }

                        // From processInitialization only the input variables are carried over.
                        // Everything else in the documents initialization comes from the request's
                        // own documents and folder fields.
                        var initializationWithDocuments = new JobWithDocumentsInitialization();
                        // Convert maps the REST document list into the SDK document collection
                        // that CreateJobWithDocuments takes.
                        initializationWithDocuments.Documents = newJob.Documents.Convert();
                        initializationWithDocuments.InputVariables = processInitialization.InputVariables;
                        // FolderFields is optional. When it is null the property keeps whatever
                        // default JobWithDocumentsInitialization gives it. Folder fields are read
                        // only in this document branch, so a request with folder fields but no
                        // documents does not send them.
                        if (newJob.FolderFields != null)
                        {
                            initializationWithDocuments.FolderFields = newJob.FolderFields.ConvertRestToSDK();
                        }

                        // Only the Id of the returned result is copied into the response. Nothing
                        // else the documents call returns is read by this endpoint.
                        var result = proxy.CreateJobWithDocuments(apiKey, processId, initializationWithDocuments);
                        createdJob.JobId = result.Id;
                    }
                    else
                    {
                        // Null and empty lists both end up here. For Documents = [] the Count > 0
                        // test fails, so a request with an empty array creates the same
                        // documentless job as one that omits the property.
                        var result = proxy.CreateJob(apiKey, processId, processInitialization);
                        createdJob.JobId = result.Id;
                    }
                }
            }
            catch (Exception exception)
            {
                // CreateErrorResponse receives the raw exception, whether it came from validation,
                // the header lookup or the proxy, and its result is sent in place of createdJob.
                return this.CreateErrorResponse(exception);
            }

            // The success response is built outside the try, so it runs only when no exception
            // occurred. It carries the job id set by whichever branch ran.
            return this.CreateResponse(createdJob);
        }

        /// <summary>
        /// Create new job and progress it to the first manual activity, returns information about manual activities required to continue processing.
        /// </summary>
        /// <param name="newJobAndProgress">The newJob And Progress object</param>
        /// <returns>The httpResponseMessage</returns>
        [HttpPost]
        [Route("services/sdk/v1/jobs/progress")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "Job with progress is created", typeof(JobProgressOutput))]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage CreateJobAndProgress([FromBody] NewJobAndProgress newJobAndProgress)
        {
            // Both branches overwrite this variable with a converted result, so the empty instance
            // created here reaches the response only if neither branch assigns it.
            JobProgressOutput responseJobProgressOutput = new JobProgressOutput();

            // The same single try as in CreateJob: any failure, from the null check to the
            // conversion of the service output, is turned into an error response.
            try
            {
                // Validate input parameter is not null.
                ArgumentValidator.ValidateForNotNull("newJobAndProgress", newJobAndProgress);

                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");
                // The factory is disposed at the end of the block, so the whole progress call and
                // its conversion to the REST output happen while the channel is still available.
                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {
                    var proxy = channelFactory.CreateChannel();
                    // Both the process id and the process name are passed through as given.
                    // Neither is validated here, so the job service decides how the pair
                    // identifies the process.
                    ProcessIdentity processId = GetProcessIdentity(newJobAndProgress.ProcessId, newJobAndProgress.ProcessName);

                    // Convert InputVariables to JobInitialization
                    JobInitialization processInitialization = GetProcessInitialization(newJobAndProgress.JobInitialization);

                    // Create Job With Document
                    if (newJobAndProgress.Documents != null && newJobAndProgress.Documents.Count > 0)
                    {
                        // All documents are validated before conversion, as in CreateJob. On this
                        // route the items are NewDocument2, the document type accepted by the
                        // progress endpoint.
                        foreach (NewDocument2 item in newJobAndProgress.Documents)
                        {
                            // Any exception thrown by this check aborts the request before a job
                            // exists, so no partial job is left behind by an invalid document.
                            DocumentHelper.ValidateDocumentDetails(
                                item.Base64Data,
                                item.MimeType,
                                item.DocumentTypeId,
                                item.DocumentTypeName,
                                item.DocumentGroupName,
                                item.DocumentGroupId);
                        }

                        // The documents initialization reuses the input variables already mapped
                        // by GetProcessInitialization, so both branches pass the same variable
                        // values.
                        var jobWithDocumentsInitialization = new JobWithDocumentsInitialization();
                        // Convert maps the NewDocument2 list into the SDK document collection that
                        // CreateJobWithDocumentsAndProgress2 expects.
                        jobWithDocumentsInitialization.Documents = newJobAndProgress.Documents.Convert();
                        jobWithDocumentsInitialization.InputVariables = processInitialization.InputVariables;
                        // variablesToReturn stays null unless the request names variables, and in
                        // that case null is passed to the service as is.
                        VariableIdentityCollection variablesToReturn = null;

                        // The VariablesToReturn list is read only in this document branch. The
                        // non-document progress call below takes no such argument, so requests
                        // without documents never use it.
                        if (newJobAndProgress.VariablesToReturn != null)
                        {
                            // Convert turns the REST list of variable identities into the SDK
                            // VariableIdentityCollection.
                            variablesToReturn = newJobAndProgress.VariablesToReturn.Convert();
                        }

                        // The freshly constructed instance is replaced on the next line by the
                        // service result, so its initial state is never read.
                        JobWithDocumentsProgressOutput2 jobWithDocumentsProgressOutput2 = new JobWithDocumentsProgressOutput2();
                        // The documents progress call gets the key, the process identity, the
                        // documents initialization and the optional list of variables to return,
                        // all in one request.
                        jobWithDocumentsProgressOutput2 = proxy.CreateJobWithDocumentsAndProgress2(apiKey, processId, jobWithDocumentsInitialization, variablesToReturn);
                        // GetJobWithDocumentsProgressOutput copies the job id and status, and adds
                        // document id, folder id, pending manual activities, returned document
                        // fields and, when present, returned variables.
                        responseJobProgressOutput = this.GetJobWithDocumentsProgressOutput(jobWithDocumentsProgressOutput2);
                    }
                    else
                    {
                        var jobProgressOutput = new Model.Jobs.JobProgressOutput();
                        // The plain progress call receives only the key, process identity and
                        // input variables. No documents or variable list is sent.
                        jobProgressOutput = proxy.CreateJobAndProgress(apiKey, processId, processInitialization);
                        // GetJobProgressOutputDetails fills only job id, status and pending manual
                        // activities. Document id, folder id, document fields and returned
                        // variables keep their defaults in this branch.
                        responseJobProgressOutput = this.GetJobProgressOutputDetails(jobProgressOutput);
                    }
                }
            }
            catch (Exception exception)
            {
                // Errors from either branch, including those raised inside the output converters,
                // are reported here instead of a partial JobProgressOutput.
                return this.CreateErrorResponse(exception);
            }

            // Reached only after one of the two branches has assigned the converted output.
            return this.CreateResponse(responseJobProgressOutput);
        }

        /// <summary>
        /// Create new job of specified process synchronously. If there is no background activity immediately created, Create and Initialization will be completed synchronous. Will throw exceptions and we will collect variables that are specified for return at that stage. If an activity is created as a result of the job instantiation, create call returns and the go methods will run in background.
        /// </summary>
        /// <param name="newSyncJob">The newSyncJob object</param>
        /// <returns>The httpResponseMessage</returns>
        [HttpPost]
        [Route("services/sdk/v1/jobs/sync")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "Job is created", typeof(CreatedSyncJob))]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage CreateJobSync([FromBody] NewSyncJob newSyncJob)
        {
            // createdSyncJob is replaced by GetRestResponse at the end of the try, so this empty
            // instance is returned only if that assignment is never reached.
            CreatedSyncJob createdSyncJob = new CreatedSyncJob();
           
            // The single try covers validation, both sync service calls and the conversion of
            // their differently typed results.
            try
            {
                // proxyResponse is typed as object because the two branches return different
                // result types. GetRestResponse later tells them apart by runtime type.
                object proxyResponse = null;
                // Validate input parameter not null.
                ArgumentValidator.ValidateForNotNull("newSyncJob", newSyncJob);

                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");
                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {
                    var proxy = channelFactory.CreateChannel();

                    // Convert NewJob to ProcessIdentity object
                    ProcessIdentity processIdentity = GetProcessIdentity(newSyncJob.ProcessId, newSyncJob.ProcessName);

                    // Convert Rest Layer Object to input Variable to SDK Input Variable
                    JobInitialization processInitialization = GetProcessInitialization(newSyncJob.JobInitialization);
                    
                    // Unlike CreateJobAndProgress, the list of variables to return is prepared
                    // before the branch, so both sync calls receive it.
                    VariableIdentityCollection variablesToReturn = null;
                    if (newSyncJob.VariablesToReturn != null)
                    {
                        // Convert maps the REST identity list to the SDK
                        // VariableIdentityCollection. When VariablesToReturn is absent, null is
                        // passed on.
                        variablesToReturn = newSyncJob.VariablesToReturn.Convert();
                    }

                    if (newSyncJob.Documents != null && newSyncJob.Documents.Count > 0)
                    {
                        // Every document is validated before any service call, so one invalid
                        // document rejects the whole request. On this route the items are
                        // NewDocument3.
                        foreach (NewDocument3 item in newSyncJob.Documents)
                        {
                            // Any exception from this check stops the loop and skips the service
                            // call, so no job is created.
                            DocumentHelper.ValidateDocumentDetails(
                                item.Base64Data,
                                item.MimeType,
                                item.DocumentTypeId,
                                item.DocumentTypeName,
                                item.DocumentGroupName,
                                item.DocumentGroupId);
                        }

                        // JobWithDocumentsInitialization2 carries two settings that the other
                        // create routes do not send, ReturnOnlySpecifiedDocuments and
                        // StoreFolderAndDocuments. Both are filled below straight from the
                        // request.
                        var jobInitialization = new Model.Jobs.JobWithDocumentsInitialization2();
                        // ConvertToSdk is the mapping for NewDocument3 lists. The other create
                        // routes use Convert because their document types differ.
                        jobInitialization.Documents = newSyncJob.Documents.ConvertToSdk();
                        // The input variables come from the same GetProcessInitialization result
                        // used by the documentless branch, so variable handling is identical in
                        // both branches.
                        jobInitialization.InputVariables = processInitialization.InputVariables;
                        // Both flags are copied unchanged. Their effect on which documents and
                        // fields come back is decided by the job service, not here.
                        jobInitialization.ReturnOnlySpecifiedDocuments = newSyncJob.ReturnOnlySpecifiedDocuments;
                        jobInitialization.StoreFolderAndDocuments = newSyncJob.StoreFolderAndDocuments;
                        // The documents sync call gets the key, process identity, the extended
                        // initialization and the optional list of variables to return. Its result
                        // is stored untyped for GetRestResponse.
                        proxyResponse = proxy.CreateJobSyncWithDocuments(apiKey, processIdentity, jobInitialization, variablesToReturn);
                    }
                    else
                    {
                        // Null and empty document lists both land here. The documentless sync call
                        // still receives variablesToReturn. Its result then goes through the same
                        // GetRestResponse conversion below.
                        proxyResponse = proxy.CreateJobSync(apiKey, processIdentity, processInitialization, variablesToReturn);
                    }

                    // Convert the SDK Model Job to  the Rest Model Layer Job
                    createdSyncJob = GetRestResponse(proxyResponse);
                }
            }
            catch (Exception exception)
            {
                // Failures during validation, either sync call or the result conversion all end
                // here, so the caller never receives a partly converted CreatedSyncJob.
                return this.CreateErrorResponse(exception);
            }

            // Built outside the try, so it runs only when the sync call and its conversion both
            // succeeded.
            return this.CreateResponse(createdSyncJob);
        }

        /// <summary>
        /// Get the job variables
        /// </summary>
        /// <param name="jobId">The jobId</param>
        /// <returns>The HttpResponseMessage</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [HttpGet]
        [Route("services/sdk/v1/jobs/{jobId}/variables")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "Job variables are retrieved", typeof(JobVariableCollection))]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage GetJobVariables([FromUri] string jobId)
        {
            // The empty collection is replaced inside the try by the converter's return value.
            JobVariableCollection responseJobVariablesCollection = new JobVariableCollection();
            
            // jobId is checked for null or empty before any header read or service call, so a
            // missing route value fails without contacting the service.
            try
            {
                // Validate Input paramater
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");

                // Initialise job identity
                JobIdentity jobIdentity = new JobIdentity { Id = jobId };

                // Call SDK to get the variables
                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {
                    // The proxy comes from this request's factory and is used for one call before
                    // the factory is disposed.
                    var proxy = channelFactory.CreateChannel();
                    // The service result is converted while still inside the using block, so
                    // conversion errors are caught by the same catch.
                    var response = proxy.GetJobVariables(apiKey, jobIdentity);

                    // conversion to new Rest Layer Job Variable Collection from SDK Job Variable Collection
                    responseJobVariablesCollection = responseJobVariablesCollection.ConvertToRestSdk(response);
                }
            }
            catch (Exception exception)
            {
                return this.CreateErrorResponse(exception);
            }

            // Returns the converted collection. This line is reached only if validation, the call
            // and the conversion all succeeded.
            return this.CreateResponse(responseJobVariablesCollection);
        }

        /// <summary>
        /// Get the variable value for the process started
        /// </summary>
        /// <param name="jobId">The jobId</param>
        /// <param name="variableId">The variableId</param>
        /// <returns>The HttpResponseMessage</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [HttpGet]
        [Route("services/sdk/v1/jobs/{jobId}/variablevalue/{variableId}")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "Job variable value is retrieved", typeof(Model.Rest.Variables.VariableValue))]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage GetJobVariableValue([FromUri] string jobId, string variableId)
        {
            // Value and Found are filled one by one from the service result below. On failure the
            // catch returns first, so this object is never sent half-filled.
            Model.Rest.Variables.VariableValue responseVariableValue = new Model.Rest.Variables.VariableValue();
            
            try
            {
                // Validate the input parameters
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
                // Both route values must be non-empty. A failure on jobId stops validation before
                // variableId is checked.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("variableId", variableId);

                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");
                // Only the Id is set on each identity, so the service looks up the job and the
                // variable by id alone.
                JobIdentity jobIdentity = new JobIdentity { Id = jobId };

                // Initialise variable
                VariableIdentity variableIdentity = new VariableIdentity { Id = variableId };

                // Call SDK to get the variables
                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {
                    var proxy = channelFactory.CreateChannel();
                    // The service result carries a Value object and a Found flag, which are copied
                    // separately below.
                    var response = proxy.GetJobVariableValue(apiKey, jobIdentity, variableIdentity);
                    // RestVariableConverter renders the value as a string for the REST layer,
                    // whatever SDK type the variable holds.
                    responseVariableValue.Value = Model.Rest.Variables.RestVariableConverter.ConvertObjectValueToString(response.Value);
                    // Found is copied as it stands, so a caller can tell a variable that is absent
                    // from one that is present but empty.
                    responseVariableValue.Found = response.Found;
                }
            }
            catch (Exception exception)
            {
                return this.CreateErrorResponse(exception);
            }

            // Returns the value and the Found flag, both set inside the using block.
            return this.CreateResponse(responseVariableValue);
        }

        /// <summary>
        /// Get the jobs using query
        /// </summary>
        /// <param name="queryName">The queryName</param>
        /// <returns>The HttpResponseMessage</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [HttpGet]
        [Route("services/sdk/v1/jobs")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "Jobs are retrieved", typeof(JobQueryResult))]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage GetJobsWithQuery([FromUri] string queryName)
        {
            // Filled in place by ConvertToRestSdk inside the try. The converter's return value, if
            // any, is not used.
            JobQueryResult responseJobQueryResult = new JobQueryResult();
            
            try
            {
                // Validate inputs not null
                ArgumentValidator.ValidateStringForNotNullOrEmpty("queryName", queryName);

                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");

                // Initialise query identity
                QueryIdentity queryIdentity = new QueryIdentity { Name = queryName };

                // Call SDK to get the result 
                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {
                    var proxy = channelFactory.CreateChannel();
                    // Only the query name comes from the caller. The second and fourth arguments
                    // of GetJobsWithQuery2 are fixed at false and null for every request through
                    // this route.
                    var result = proxy.GetJobsWithQuery2(apiKey, false, queryIdentity, null);

                    // Convert SDK job query result to Rest Sdk job query results
                    responseJobQueryResult.ConvertToRestSdk(result);
                }
            }
            catch (Exception exception)
            {
                return this.CreateErrorResponse(exception);
            }

            return this.CreateResponse(responseJobQueryResult);
        }

        /// <summary>
        /// Get the job roles
        /// </summary>
        /// <param name="jobId">The jobId</param>
        /// <returns>The HttpResponseMessage</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [HttpGet]
        [Route("services/sdk/v1/jobs/{jobId}/roles")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "Job roles are retrieved", typeof(JobRoleCollection))]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage GetJobRoles([FromUri] string jobId)
        {
            // Filled in place by ConvertToRestSdk after the roles call.
            JobRoleCollection responseJobRoleCollection = new JobRoleCollection();

            try
            {
                // Validate input parameter
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");

                // Initialise identities
                JobIdentity jobIdentity = new JobIdentity { Id = jobId };

                // Call SDK to get the job roles
                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {
                    var proxy = channelFactory.CreateChannel();
                    // GetJobRoles takes only the key and the job identity, so the route exposes no
                    // filtering of the roles returned.
                    var result = proxy.GetJobRoles(apiKey, jobIdentity);

                    // Convert SDK roles collections to Rest Sdk roles collections
                    responseJobRoleCollection.ConvertToRestSdk(result);
                }
            }
            catch (Exception exception)
            {
                return this.CreateErrorResponse(exception);
            }

            return this.CreateResponse(responseJobRoleCollection);
        }

        /// <summary>
        /// Get the Job History
        /// </summary>
        /// <param name="jobId">The jobId</param>
        /// <param name="associatedJobsHistory">The associatedJobsHistory</param>
        /// <returns>The HttpResponseMessage</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Default values for parameters are not setting In the Swagger UI, so need default parameters here")]
        [HttpGet]
        [Route("services/sdk/v1/jobs/{JobId}/history")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "Job history is retrieved", typeof(JobHistoryCollection))]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage GetJobHistory([FromUri] string jobId, [FromUri] bool associatedJobsHistory = false)
        {
            // Filled in place by ConvertToRestSdk from the GetJobHistory2 output.
            JobHistoryCollection result = new JobHistoryCollection();
            
            try
            {
                // Validate input parameters
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");

                // Initialise identities
                JobIdentity jobIdentity = new JobIdentity { Id = jobId };

                // Initilise the Job History filter
                JobHistoryFilter jobhistoryFilter = new JobHistoryFilter
                {
                    AssociatedJobs = associatedJobsHistory
                };

                // Call SDK to get the job history
                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {
                    var proxy = channelFactory.CreateChannel();
                    // The filter sets only AssociatedJobs, which defaults to false when the query
                    // string omits associatedJobsHistory. No activity type is set here, unlike the
                    // filter in GetJobProperties.
                    var output = proxy.GetJobHistory2(apiKey, jobIdentity, jobhistoryFilter);

                    // Conversion to Rest Sdk job history collection from sdk job history collection
                    result.ConvertToRestSdk(output);
                }
            }
            catch (Exception exception)
            {
                return this.CreateErrorResponse(exception);
            }

            return this.CreateResponse(result);
        }

        /// <summary>
        /// Get the job properties
        /// </summary>
        /// <param name="jobId">The jobId</param>
        /// <param name="associatedJobsHistory">The associatedJobsHistory</param>
        /// <param name="historyActivityType">The historyActivityType</param>
        /// <returns>The HttpResponseMessage</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Default values for parameters are not setting In the Swagger UI, so need default parameters here")]
        [HttpGet]
        [Route("services/sdk/v1/jobs/{jobId}")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "Job properties are retrieved", typeof(Model.Rest.Jobs.JobProperties))]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage GetJobProperties([FromUri] string jobId, [FromUri] bool associatedJobsHistory = false, [FromUri] short historyActivityType = -1)
        {
            // Filled in place by ConvertToRestSdk from the GetJobProperties2 result.
            Model.Rest.Jobs.JobProperties restJob = new Model.Rest.Jobs.JobProperties();
            
            // The try wraps identity and filter construction as well as the call, so any error in
            // building them is reported through CreateErrorResponse.
            try
            {
                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");
                // jobId goes into the identity as received from the route. This action calls no
                // ArgumentValidator before building it.
                JobIdentity jobIdentity = new JobIdentity { Id = jobId };

                // Initilise the Job History filter
                JobHistoryFilter jobhistoryFilter = new JobHistoryFilter
                {
                    AssociatedJobs = associatedJobsHistory,
                    ActivityType = new Model.Activities.ActivityType { Value = historyActivityType }
                };

                // Call SDK to get the job properties
                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {
                    var proxy = channelFactory.CreateChannel();
                    // GetJobProperties2 takes the same kind of JobHistoryFilter as GetJobHistory2,
                    // so properties and history can be filtered the same way.
                    var sdkJob = proxy.GetJobProperties2(apiKey, jobIdentity, jobhistoryFilter);
                    // The REST job object converts itself from the SDK result in place.
                    restJob.ConvertToRestSdk(sdkJob);
                }
            }
            catch (Exception exception)
            {
                return this.CreateErrorResponse(exception);
            }

            return this.CreateResponse(restJob);
        }

        /// <summary>
        /// Add the job note
        /// </summary>
        /// <param name="jobId">The jobId</param>
        /// <param name="jobNote">The jobNote object</param>
        /// <returns>The HttpResponseMessage</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [HttpPost]
        [Route("services/sdk/v1/jobs/{jobId}/notes")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "Job note is added.")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage AddJobNote([FromUri] string jobId, [FromBody] NewJobNote jobNote)
        {
            try
            {
                // Validate input parameters
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
                // The body check comes after the route check, so a request with both jobId and
                // body missing reports jobId first.
                ArgumentValidator.ValidateForNotNull("jobNote", jobNote);

                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");

                // Initialise identities
                JobIdentity jobIdentity = new JobIdentity { Id = jobId };

                // Initialise noteInfo
                NoteInfo noteInfo = new NoteInfo { NoteText = jobNote.NoteText, TypeId = jobNote.TypeId };

                // Call SDK to add the note
                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {
                    var proxy = channelFactory.CreateChannel();
                    // Nothing is kept from this call; the action only needs it to complete without
                    // throwing.
                    proxy.AddJobNote(apiKey, jobIdentity, noteInfo);
                }
            }
            catch (Exception exception)
            {
                return this.CreateErrorResponse(exception);
            }

            // No data comes back from adding a note, so the success response is built from
            // string.Empty rather than a result object.
            return this.CreateResponse(string.Empty);
        }

        /// <summary>
        /// Add the role member
        /// </summary>
        /// <param name="jobId">The jobId</param>
        /// <param name="roleId">The roleId</param>
        /// <param name="jobRoleMember">The jobRoleMember object</param>
        /// <returns>The HttpResponseMessage</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [HttpPost]
        [Route("services/sdk/v1/jobs/{jobId}/roles/{roleId}/members")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "Role member is added.")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage AddRoleMember([FromUri] string jobId, [FromUri] string roleId, [FromBody] JobRoleMember jobRoleMember)
        {
            try
            {
                // Validate input parameters
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
                // The route checks for jobId and roleId run before the body check, so the first
                // missing value is the one reported.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("roleId", roleId);
                ArgumentValidator.ValidateForNotNull("jobRoleMember", jobRoleMember);

                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");

                // Initialise the identities
                JobIdentity jobIdentity = new JobIdentity { Id = jobId };
                // The role is identified by id only.
                RoleIdentity roleIdentity = new RoleIdentity { Id = roleId };
                // The resource is passed with both Id and Name from the body. Neither is validated
                // here, so which of them identifies the member is up to the service.
                ResourceIdentity resourceIdentity = new ResourceIdentity { Id = jobRoleMember.ResourceId, Name = jobRoleMember.ResourceName };

                // Call SDK to add the role member
                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {
                    var proxy = channelFactory.CreateChannel();
                    // The job, role and resource identities go to the service in one call. Nothing
                    // is returned to the caller apart from success or an error.
                    proxy.AddRoleMember(apiKey, jobIdentity, roleIdentity, resourceIdentity);
                }
            }
            catch (Exception exception)
            {
                return this.CreateErrorResponse(exception);
            }

            return this.CreateResponse(string.Empty);
        }

        /// <summary>
        /// Raise the process event
        /// </summary>
        /// <param name="jobId">The jobId</param>
        /// <param name="newJobEvent">The newJobEvent object</param>
        /// <returns>The HttpResponseMessage</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1030:Conseder making an event", Justification = "This should be a mathed")]
        [HttpPost]
        [Route("services/sdk/v1/jobs/{jobId}/events")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "Process event is raised.")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage RaiseEvent([FromUri] string jobId, [FromBody] NewJobEvent newJobEvent)
        {
            try
            {
                // Validate input parameters
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
                ArgumentValidator.ValidateForNotNull("newJobEvent", newJobEvent);

                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");

                // The job is addressed by id only. The event details travel as separate arguments
                // rather than inside an identity object.
                JobIdentity jobIdentity = new JobIdentity { Id = jobId };

                // Call SDK to Raise Event
                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {
                    var proxy = channelFactory.CreateChannel();
                    // The event name and source are passed as received, and UpdatedVariables is
                    // converted to the SDK collection in the same expression. A failure in that
                    // conversion is caught like any service error.
                    proxy.RaiseEvent(apiKey, jobIdentity, newJobEvent.EventName, newJobEvent.EventSource, newJobEvent.UpdatedVariables.Convert());
                }
            }
            catch (Exception exception)
            {
                return this.CreateErrorResponse(exception);
            }

            return this.CreateResponse(string.Empty);
        }

        /// <summary>
        /// Suspend the job
        /// </summary>
        /// <param name="jobId">The jobId</param>
        /// <param name="suspendJobInfo">The suspendJobInfo object</param>
        /// <returns>The HttpResponseMessage</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [HttpPost]
        [Route("services/sdk/v1/jobs/{jobId}/suspend")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "Job is suspended.")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage SuspendJob([FromUri] string jobId, [FromBody] SuspendJobInfo suspendJobInfo)
        {
            try
            {
                // Validate input parameters
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
                // suspendJobInfo must be non-null before its nested note is read on the next
                // lines.
                ArgumentValidator.ValidateForNotNull("suspendJobInfo", suspendJobInfo);

                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");

                // Initialise the identities and note
                JobIdentity jobIdentity = new JobIdentity { Id = jobId };
                // The REST note uses TypeId while the SDK JobNote uses NoteTypeId. The value is
                // copied across under the new name together with the note text.
                Agility.Sdk.Model.Jobs.JobNote jobNote = new Agility.Sdk.Model.Jobs.JobNote { NoteText = suspendJobInfo.NewJobNote.NoteText, NoteTypeId = suspendJobInfo.NewJobNote.TypeId };

                // Initialise the suspend job info
                var suspendJob = new Model.Jobs.SuspendJobInfo()
                {
                    JobIdentity = jobIdentity,
                    JobNote = jobNote,
                    SuspendReason = suspendJobInfo.SuspendReason
                };

                // Call SDK to suspend the job
                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {
                    var proxy = channelFactory.CreateChannel();
                    // SuspendJob2 takes the whole suspend request object rather than separate
                    // arguments.
                    proxy.SuspendJob2(apiKey, suspendJob);
                }
            }
            catch (Exception exception)
            {
                return this.CreateErrorResponse(exception);
            }

            return this.CreateResponse(string.Empty);
        }

        /// <summary>
        /// Terminate the job
        /// </summary>
        /// <param name="jobId">The jobId</param>
        /// <returns>The HttpResponseMessage</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [HttpPost]
        [Route("services/sdk/v1/jobs/{jobId}/terminate")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "Job is terminated.")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage TerminateJob([FromUri] string jobId)
        {
            try
            {
                // Validate input parameters
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");
                // The job is addressed by id only. Termination needs no body, so the route value
                // is the only input.
                JobIdentity jobIdentity = new JobIdentity { Id = jobId };

                // Call SDK to terminate the job
                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {
                    var proxy = channelFactory.CreateChannel();
                    // Nothing is returned by this action beyond success or an error response.
                    proxy.TerminateJob(apiKey, jobIdentity);
                }
            }
            catch (Exception exception)
            {
                return this.CreateErrorResponse(exception);
            }

            return this.CreateResponse(string.Empty);
        }

        /// <summary>
        /// Update the job Priority
        /// </summary>
        /// <param name="jobId">The jobId</param>
        /// <param name="newJobPriority">The newJobPriority object</param>
        /// <returns>The HttpResponseMessage</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [HttpPut]
        [Route("services/sdk/v1/jobs/{jobId}/priority")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "Job priority is updated.")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage UpdateJobPriority([FromUri] string jobId, [FromBody] NewJobPriority newJobPriority)
        {
            try
            {
                // Validate input parameters
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
                ArgumentValidator.ValidateForNotNull("newJobPriority", newJobPriority);

                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");
                JobIdentity jobIdentity = new JobIdentity { Id = jobId };

                // Call SDK to update the job priority
                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {
                    var proxy = channelFactory.CreateChannel();
                    // The priority from the body is passed through unchanged. Its range is
                    // enforced, if at all, by the service, not here.
                    proxy.UpdateJobPriority(apiKey, jobIdentity, newJobPriority.JobPriority);
                }
            }
            catch (Exception exception)
            {
                return this.CreateErrorResponse(exception);
            }

            return this.CreateResponse(string.Empty);
        }

        /// <summary>
        /// Update the job state
        /// </summary>
        /// <param name="jobId">The jobId</param>
        /// <param name="newJobState">The newJobState object</param>
        /// <returns>The HttpResponseMessage</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [HttpPut]
        [Route("services/sdk/v1/jobs/{jobId}/state")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "Job state is updated.")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage UpdateJobState([FromUri] string jobId, [FromBody] NewJobState newJobState)
        {
            try
            {
                // Validate input parameters
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
                ArgumentValidator.ValidateForNotNull("newJobState", newJobState);

                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");
                JobIdentity jobIdentity = new JobIdentity { Id = jobId };

                // Call SDK to update the job State
                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {
                    var proxy = channelFactory.CreateChannel();
                    // The requested state is passed through unchanged. Whether a given transition
                    // is allowed is decided by the service.
                    proxy.UpdateJobState(apiKey, jobIdentity, newJobState.JobState);
                }
            }
            catch (Exception exception)
            {
                return this.CreateErrorResponse(exception);
            }

            return this.CreateResponse(string.Empty);
        }

        /// <summary>
        /// Activate the job
        /// </summary>
        /// <param name="jobId">The jobId</param>
        /// <returns>The HttpResponseMessage</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [HttpPost]
        [Route("services/sdk/v1/jobs/{jobId}/activate")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "Job is activated.")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage ActivateJob([FromUri] string jobId)
        {
            try
            {
                // Validate input parameters
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");
                JobIdentity jobIdentity = new JobIdentity { Id = jobId };

                // Call SDK to activate the job
                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {
                    var proxy = channelFactory.CreateChannel();
                    // Activation needs only the job identity. The success response is built from
                    // string.Empty.
                    proxy.ActivateJob(apiKey, jobIdentity);
                }
            }
            catch (Exception exception)
            {
                return this.CreateErrorResponse(exception);
            }

            return this.CreateResponse(string.Empty);
        }

        /// <summary>
        /// Get the job case roles
        /// </summary>
        /// <param name="jobId">The jobId</param>
        /// <returns>The HttpResponseMessage</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [HttpGet]
        [Route("services/sdk/v1/jobs/{JobId}/case-roles")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "Case job roles are retrieved", typeof(JobRoleCollection))]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage GetJobCaseRoles([FromUri] string jobId)
        {
            JobRoleCollection responseJobRoleCollection = new JobRoleCollection();

            try
            {
                // Validate input parameter
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");

                // Initialise identities
                JobIdentity jobIdentity = new JobIdentity { Id = jobId };

                // Call SDK to get the job roles
                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {
                    var proxy = channelFactory.CreateChannel();
                    // The case-roles call returns a result that is converted with
                    // ConvertToRestSdkJobRole, not the ConvertToRestSdk used by GetJobRoles. Both
                    // routes still answer with a JobRoleCollection.
                    var result = proxy.GetJobCaseRoles(apiKey, jobIdentity);

                    // Convert SDK roles collections to Rest Sdk roles collections
                    responseJobRoleCollection.ConvertToRestSdkJobRole(result);
                }
            }
            catch (Exception exception)
            {
                return this.CreateErrorResponse(exception);
            }

            return this.CreateResponse(responseJobRoleCollection);
        }

        /// <summary>
        ///  Get the list of milestones reached by a job
        /// </summary>
        /// <param name="jobId">The jobId</param>
        /// <returns>The httpResponseMessage</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [HttpGet]
        [Route("services/sdk/v1/jobs/{JobId}/milestones")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "Job milestones are retrieved", typeof(JobMilestoneCollection))]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage GetJobMilestones([FromUri] string jobId)
        {
            JobMilestoneCollection responseJobMilestoneCollection = new JobMilestoneCollection();

            try
            {
                // Validate input parameter
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");

                // Initialise identities
                JobIdentity jobIdentity = new JobIdentity { Id = jobId };

                // Call SDK to get the job milestones
                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {
                    var proxy = channelFactory.CreateChannel();
                    // The milestone result is converted in place into the REST collection declared
                    // at the start of the method.
                    var result = proxy.GetJobMilestones(apiKey, jobIdentity);

                    // Convert SDK milestone collections to Rest Sdk milestone collections
                    responseJobMilestoneCollection.ConvertToRestSdk(result);
                }
            }
            catch (Exception exception)
            {
                return this.CreateErrorResponse(exception);
            }

            return this.CreateResponse(responseJobMilestoneCollection);
        }
       
        /// <summary>
        /// Get the job notes
        /// </summary>        
        /// <param name="jobId">The jobId</param>
        /// <param name="noteTypeId">The noteTypeId</param>
        /// <returns>The httpResponseMessage</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Default values for parameters are not setting In the Swagger UI, so need default parameters here")]
        [HttpGet]
        [Route("services/sdk/v1/jobs/{JobId}/notes")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "Job notes are retrieved", typeof(JobNoteCollection))]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage GetJobNotes([FromUri] string jobId, [FromUri] string noteTypeId = "")
        {
            // Filled in place by ConvertToRestSdk from the GetJobNotes result.
            JobNoteCollection jobNotes = new JobNoteCollection();
            
            try
            {
                // Validate input parameters
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
                
                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");
                JobIdentity jobIdentity = new JobIdentity { Id = jobId };

                // Initilise the Job Note filter
                JobNoteFilter noteFilter = new JobNoteFilter
                {
                    NoteTypeId = noteTypeId
                };

                // Call SDK to get the job notes
                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {
                    var proxy = channelFactory.CreateChannel();
                    // The call receives the job identity and the note filter together. The result
                    // is converted while the channel is still open.
                    var result = proxy.GetJobNotes(apiKey, jobIdentity, noteFilter);

                    // Convert SDK job note collections to Rest Sdk job note collections
                    jobNotes.ConvertToRestSdk(result);
                }
            }
            catch (Exception exception)
            {
                return this.CreateErrorResponse(exception);
            }

            return this.CreateResponse(jobNotes);
        }
        
        /// <summary>
        /// Get the job count using query
        /// </summary>
        /// <param name="queryName">The queryName</param>
        /// <returns>The HttpResponseMessage</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [HttpGet]
        [Route("services/sdk/v1/jobs/count")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "Job count is retrieved", typeof(JobCount))]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage GetJobsCountWithQuery([FromUri] string queryName)
        {
            JobCount responseJobCounter = new JobCount();
            
            try
            {
                // Validate inputs not null
                ArgumentValidator.ValidateStringForNotNullOrEmpty("queryName", queryName);

                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");
                QueryIdentity sdkQueryIdentity = new QueryIdentity { Name = queryName };
                // The filter is created with no members set, so only the query name determines
                // what is counted.
                JobQueryFilter sdkQueryFilter = new JobQueryFilter { };

                // Call SDK to get the result 
                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {
                    var proxy = channelFactory.CreateChannel();
                    // The count from the service is stored directly in the response object. No
                    // conversion step is needed for a plain count.
                    responseJobCounter.Count = proxy.GetJobsCountWithQuery(apiKey, sdkQueryIdentity, sdkQueryFilter);
                }
            }
            catch (Exception exception)
            {
                return this.CreateErrorResponse(exception);
            }

            return this.CreateResponse(responseJobCounter);
        }
        
        /// <summary>
        /// Get the job state
        /// </summary>
        /// <param name="jobId">The jobId</param>
        /// <returns>The HttpResponseMessage</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [HttpGet]
        [Route("services/sdk/v1/jobs/{JobId}/state")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "Job state is retrieved", typeof(JobState))]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage GetJobState([FromUri] string jobId)
        {
            // State is the only member filled, with whatever GetJobState returns.
            JobState responseJobState = new JobState();
            
            try
            {
                // Validate input parameter
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");

                // Initialise identities
                JobIdentity jobIdentity = new JobIdentity { Id = jobId };

                // Call SDK to get the job state
                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {
                    var proxy = channelFactory.CreateChannel();
                    // The state comes back from the service in a form that is assigned directly to
                    // the response, with no REST conversion helper.
                    responseJobState.State = proxy.GetJobState(apiKey, jobIdentity);
                }
            }
            catch (Exception exception)
            {
                return this.CreateErrorResponse(exception);
            }

            return this.CreateResponse(responseJobState);
        }

        /// <summary>
        /// Get the sub-job properties
        /// </summary>
        /// <param name="jobId">The jobId</param>
        /// <param name="subJobId">The subJobId</param>
        /// <returns>The HttpResponseMessage</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [HttpGet]
        [Route("services/sdk/v1/jobs/{jobId}/sub-jobs/{subJobId}")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "Sub job properties are retrieved", typeof(Model.Rest.Jobs.SubJobProperties))]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage GetSubJobProperties([FromUri] string jobId, [FromUri] string subJobId)
        {
            // Filled in place by ConvertToRestSdk from the sub-job result.
            Model.Rest.Jobs.SubJobProperties restSubJobProperties = new Model.Rest.Jobs.SubJobProperties();
            
            try
            {
                // Validate input parameter
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");

                // Initialise identities
                Model.Jobs.SubJobIdentity sselectedSubJobIdentity = new Model.Jobs.SubJobIdentity { JobId = jobId, SubJobId = subJobId };

                // Call SDK to get the sub job properties
                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {
                    var proxy = channelFactory.CreateChannel();
                    // The enum value RuntimeVariableOptions.SelectedVariables is cast to short
                    // because the service takes a short for this argument. Every request through
                    // this route uses that same option.
                    var response = proxy.GetSubJobProperties(apiKey, sselectedSubJobIdentity, (short)Model.Labels.RuntimeVariableOptions.SelectedVariables);
                    // The REST sub-job object converts itself from the service response in place.
                    restSubJobProperties.ConvertToRestSdk(response);
                }
            }
            catch (Exception exception)
            {
                return this.CreateErrorResponse(exception);
            }

            return this.CreateResponse(restSubJobProperties);
        }
      
        /// <summary>
        /// Causes a processes activity to wait at that activity until it is taken off 'hold'. The processes activity will revert to its original behavior when unblocked. If this action is performed on a job that is already on 'hold' an exception is thrown. If this action is performed on a 'background' activity, it will be placed on hold when it completes. If onHoldNotes is not null, it is included in the job history that an on-hold event has occurred.
        /// </summary>
        /// <param name="jobId">The jobId</param>
        /// <param name="onHoldJob">The OnHoldOptions object</param>
        /// <returns>The HttpResponseMessage</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        [HttpPost]
        [Route("services/sdk/v1/jobs/{JobId}/hold")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "Job is put on hold")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage HoldJob([FromUri] string jobId, [FromBody] Model.Rest.Jobs.HoldJobOptions onHoldJob)
        {
            try
            {
                // Validate input parameters
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
                // The validator is given the name "holdJob" for the onHoldJob argument, so that is
                // the name an error for a missing body reports.
                ArgumentValidator.ValidateForNotNull("holdJob", onHoldJob);

                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");

                // Initialise the identities
                JobIdentity jobIdentity = new JobIdentity { Id = jobId };
                // ConvertToSdk builds the OnHoldOptions2 that HoldJob2 takes. It runs inside the
                // try, so a conversion failure is reported like a service error.
                OnHoldOptions2 onHoldOption = onHoldJob.ConvertToSdk();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {
                    var proxy = channelFactory.CreateChannel();
                    // HoldJob2 receives the job identity and the converted hold options. Nothing
                    // is returned to the caller beyond success or an error.
                    proxy.HoldJob2(apiKey, jobIdentity, onHoldOption);
                }
            }
            catch (Exception exception)
            {
                return this.CreateErrorResponse(exception);
            }

            return this.CreateResponse(string.Empty);
        }
        
        /// <summary>
        /// Takes a job off 'hold' and places it back at the manual activity at which it has been put on hold. If takeOffHoldNotes is not null, it is included in the job history that an off-hold event has occurred.
        /// </summary>
        /// <param name="jobId">The jobId</param>        
        /// <returns>The HttpResponseMessage</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        [HttpPost]
        [Route("services/sdk/v1/jobs/{jobId}/unhold")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "Job is activated")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage UnHoldJob([FromUri] string jobId)
        {
            try
            {
                // Validate input parameters
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");

                // Initialise the identities
                JobIdentity jobIdentity = new JobIdentity { Id = jobId };
                
                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {
                    var proxy = channelFactory.CreateChannel();
                    // Only the job identity is sent. This route takes no body, so no off-hold
                    // options are passed.
                    proxy.UnHoldJob(apiKey, jobIdentity);
                }
            }
            catch (Exception exception)
            {
                return this.CreateErrorResponse(exception);
            }

            return this.CreateResponse(string.Empty);
        }
        
        /// <summary>
        /// Recover Jobs
        /// </summary>
        /// <param name="jobId">The jobId</param>
        /// <returns>The HttpResponseMessage</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        [HttpPost]
        [Route("services/sdk/v1/jobs/{jobId}/recover")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "Job is recovered")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage RecoverJob([FromUri] string jobId)
        {
            try
            {
                // Validate input parameters
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");

                // Initialise the identities
                JobIdentity jobIdentity = new JobIdentity { Id = jobId };

                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {
                    var proxy = channelFactory.CreateChannel();
                    // Recovery takes only the job identity, and the success response is built from
                    // string.Empty.
                    proxy.RecoverJob(apiKey, jobIdentity);
                }
            }
            catch (Exception exception)
            {
                return this.CreateErrorResponse(exception);
            }

            return this.CreateResponse(string.Empty);
        }
        
        /// <summary>
        /// Update Job Owner
        /// </summary>
        /// <param name="jobId">The jobId</param>
        /// <param name="newJobOwner">The newJobOwner object</param>
        /// <returns>The HttpResponseMessage</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "The exceptions are processed as per requirement")]
        [HttpPut]
        [Route("services/sdk/v1/jobs/{JobId}/owner")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "Job Owner is updated")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage UpdateJobOwner([FromUri] string jobId, [FromBody] Model.Rest.Jobs.NewJobOwner newJobOwner)
        {
            try
            {
                // Validate input parameters
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
                ArgumentValidator.ValidateForNotNull("newJobOwner", newJobOwner);

                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");

                // Initialise the identities
                JobIdentity jobIdentity = new JobIdentity { Id = jobId };
                // Only the Id is set on the new owner's resource identity. A name is not passed,
                // unlike the resource built in AddRoleMember.
                ResourceIdentity resource = new ResourceIdentity { Id = newJobOwner.JobOwnerId };

                // Call SDK to update the job owner
                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {                                       
                    var proxy = channelFactory.CreateChannel();
                    // The job identity and the owner resource go to the service in one call. No
                    // result is kept.
                    proxy.UpdateJobOwner(apiKey, jobIdentity, resource);
                }
            }
            catch (Exception exception)
            {
                return this.CreateErrorResponse(exception);
            }

            return this.CreateResponse(string.Empty);
        }

        /// <summary>
        /// Update Job Complex Variable From Table.
        /// </summary>
        /// <param name="jobId">The jobId</param>
        /// <param name="variableId">The variableId</param>
        /// <param name="complexVariableValueRows">The complexVariableValueRows object</param>
        /// <returns>The HttpResponseMessage</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "The exceptions are processed as per requirement")]
        [HttpPut]
        [Route("services/sdk/v1/jobs/{jobId}/variables/{variableId}/complex-value-from-table")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.OK, "The dynamic complex variable is updated")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.BadRequest, "Input data is invalid")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.Forbidden, "User not authorized")]
        [Swashbuckle.Swagger.Annotations.SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage UpdateJobComplexVariableFromTable([FromUri] string jobId, [FromUri] string variableId, [FromBody] ComplexVariableValueRowCollection complexVariableValueRows)
        {
            try
            {
                // Validate input parameters
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
                // Both route values are checked before the body, so a missing jobId is reported
                // ahead of a missing variableId or missing rows.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("variableId", variableId);
                ArgumentValidator.ValidateForNotNull("complexVariableValueRows", complexVariableValueRows);

                // Retrieve API key from header
                string apiKey = RetrieveApiKeyFromHeader("Authorization");

                // Initialise the identities
                JobIdentity jobIdentity = new JobIdentity { Id = jobId };
                // The variable is addressed by id only, matching how GetJobVariableValue
                // identifies variables.
                VariableIdentity variableIdentity = new VariableIdentity { Id = variableId };

                // The REST row collection is converted into the SDK
                // ComplexVariableValueRowCollection before the channel is opened, so a conversion
                // error happens without contacting the service.
                Agility.Sdk.Model.Variables.ComplexVariableValueRowCollection sdkComplexVariableValueRows = complexVariableValueRows.ConvertToSdk();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkJobServiceChannelFactory())
                {
                    var proxy = channelFactory.CreateChannel();
                    // The whole row collection is sent in one call together with the job and
                    // variable identities.
                    proxy.UpdateJobComplexVariableFromTable(apiKey, jobIdentity, variableIdentity, sdkComplexVariableValueRows);
                }
            }
            catch (Exception exception)
            {
                return this.CreateErrorResponse(exception);
            }

            return this.CreateResponse(string.Empty);
        }           


        #endregion

        #region Private Method(s)

        /// <summary>
        /// Gets the process identity.
        /// </summary>
        /// <param name="processId">processId.</param>
        /// <param name="processName">processName.</param>
        /// <returns>Returns the initialized <see cref="ProcessIdentity"/></returns>
        private static ProcessIdentity GetProcessIdentity(string processId, string processName)
        {
            // Both members are copied as given, including null. The create actions rely on the
            // service to reject a pair that names no process.
            return new ProcessIdentity
            {
                Id = processId,
                Name = processName
            };
        }

        /// <summary>
        /// Get The process Initialization
        /// </summary>
        /// <param name="jobInitialization">The jobInitialization</param>
        /// <returns>Returns the initialized <see cref="Agility.Sdk.Model.Jobs.JobInitialization"/></returns>
        private static Agility.Sdk.Model.Jobs.JobInitialization GetProcessInitialization(Model.Rest.Jobs.JobInitialization jobInitialization)
        {
            // A new SDK initialization is built each time, so the REST object is never modified.
            var processInitialization = new Agility.Sdk.Model.Jobs.JobInitialization();
            // InputVariables is always set to a collection, even when the request supplies none.
            // That lets the create actions copy processInitialization.InputVariables into the
            // documents initializations without a null check.
            processInitialization.InputVariables = new Model.Variables.InputVariableCollection();
            // A null jobInitialization, or one whose InputVariables is null, leaves the collection
            // empty. For example, a request body with no JobInitialization yields zero input
            // variables.
            if (jobInitialization != null && jobInitialization.InputVariables != null)
            {
                // Each REST input variable becomes one SDK input variable in the same order. Two
                // entries in, say Id a and Id b, give two SDK entries in that order.
                foreach (var targetInputVariable in jobInitialization.InputVariables)
                {
                    var inputVariable = new Model.Variables.InputVariable();
                    inputVariable.Id = targetInputVariable.Id;
                    inputVariable.Value = targetInputVariable.Value;
                    // Only Id and Value are copied, and duplicates are added as they come, since
                    // the loop does not check for repeated ids.
                    processInitialization.InputVariables.Add(inputVariable);
                }
            }

            // The returned object always has a non-null InputVariables collection, possibly empty.
            return processInitialization;
        }

        /// <summary>
        /// Convert The Job Progress Output To Rest Job Progress Output
        /// </summary>
        /// <param name="jobProgressOutput">The jobProgressOutput</param>
        /// <returns>Returns the initialized <see cref="JobProgressOutput"/></returns>
        private JobProgressOutput GetJobProgressOutputDetails(Model.Jobs.JobProgressOutput jobProgressOutput)
        {
            // Used only by the documentless branch of CreateJobAndProgress. Members for documents,
            // folders and returned values are not set here.
            JobProgressOutput responseJobProgressOutput = new JobProgressOutput();
            // The job id is read from JobIdentity.Id of the service output.
            responseJobProgressOutput.JobId = jobProgressOutput.JobIdentity.Id;
            // A new REST status object is created and both Value and FormattedAsText are copied,
            // so the response does not hold the SDK status instance.
            responseJobProgressOutput.JobStatus = new Model.Rest.Jobs.JobStatus();
            responseJobProgressOutput.JobStatus.Value = jobProgressOutput.JobStatus.Value;
            responseJobProgressOutput.JobStatus.FormattedAsText = jobProgressOutput.JobStatus.FormattedAsText;

            // The collection is created before the loop, so an output with no pending manual
            // activities still returns an empty, non-null list.
            responseJobProgressOutput.ManualPendingActivities = new JobManualActivityCollection();
            // Items here are JobActivityInfo, which carry the activity location as separate fields
            // rather than as an identity object, so one is assembled below.
            foreach (JobActivityInfo processProgressActivity in jobProgressOutput.ManualPendingActivities)
            {
                // The identity is assembled from NodeName, JobId, EmbeddedProcessCount and NodeId
                // so that PopulateManualPendingActivties can build the same activity id as for the
                // documents output. DueDate and Priority are passed as received.
                PopulateManualPendingActivties(
                    responseJobProgressOutput,
                    processProgressActivity.Process,
                    new JobActivityIdentity { ActivityName = processProgressActivity.NodeName, JobId = processProgressActivity.JobId, EmbeddedProcessCount = processProgressActivity.EmbeddedProcessCount, NodeId = processProgressActivity.NodeId },
                    processProgressActivity.AssociatedFile,
                    processProgressActivity.DueDate,
                    processProgressActivity.Priority);
            }

            return responseJobProgressOutput;
        }

        /// <summary>
        /// Convert The Job With Documents Progress Output To Rest Job Progress Output
        /// </summary>
        /// <param name="jobWithDocumentsProgressOutput">The jobWithDocumentsProgressOutput</param>
        /// <returns>Returns the initialized <see cref="JobProgressOutput"/></returns>
        private JobProgressOutput GetJobWithDocumentsProgressOutput(JobWithDocumentsProgressOutput2 jobWithDocumentsProgressOutput)
        {
            // Used only by the documents branch of CreateJobAndProgress. Besides id, status and
            // activities it also fills document id, folder id, document fields and, when present,
            // returned variables.
            JobProgressOutput responseJobProgressOutput = new JobProgressOutput();
            responseJobProgressOutput.JobId = jobWithDocumentsProgressOutput.JobIdentity.Id;
            responseJobProgressOutput.JobStatus = new Model.Rest.Jobs.JobStatus();
            responseJobProgressOutput.JobStatus.Value = jobWithDocumentsProgressOutput.JobStatus.Value;
            responseJobProgressOutput.JobStatus.FormattedAsText = jobWithDocumentsProgressOutput.JobStatus.FormattedAsText;

            // As in GetJobProgressOutputDetails, the activity list is created before the loop so
            // it is never null in the response.
            responseJobProgressOutput.ManualPendingActivities = new JobManualActivityCollection();
            // DocumentId and FolderId are copied as returned by the service.
            responseJobProgressOutput.DocumentId = jobWithDocumentsProgressOutput.DocumentId;
            responseJobProgressOutput.FolderId = jobWithDocumentsProgressOutput.FolderId;
            // Items here are JobActivitySummary, which already carry an ActivityIdentity, so that
            // identity is passed on unchanged.
            foreach (JobActivitySummary processProgressActivity in jobWithDocumentsProgressOutput.ManualPendingActivities)
            {
                // DueDateTime from the summary becomes DueDate on the manual activity. Both
                // converters funnel into the same helper, so their activity ids are built the same
                // way.
                PopulateManualPendingActivties(
                    responseJobProgressOutput,
                    processProgressActivity.Process,
                    processProgressActivity.ActivityIdentity,
                    processProgressActivity.AssociatedFile,
                    processProgressActivity.DueDateTime,
                    processProgressActivity.Priority);
            }

            // This collection is always set, so callers receive a list even when the service
            // returned no document fields.
            responseJobProgressOutput.ReturnedDocumentFields = new DocumentFieldsCollection();
            // Each SDK DocumentFields entry becomes one REST entry in the same order. For example,
            // three documents in give three entries out.
            foreach (DocumentFields inputDocumentFields in jobWithDocumentsProgressOutput.ReturnedDocumentFields)
            {
                var outputDocumentFields = new Model.Rest.Capture.DocumentFields();
                outputDocumentFields.DocumentId = inputDocumentFields.DocumentId;
                // An entry whose ReturnedDocumentFields is null keeps its DocumentId and is still
                // added, with its field list left at the REST default.
                if (inputDocumentFields.ReturnedDocumentFields != null)
                {
                    // The converter is called on a fresh collection and its return value replaces
                    // that collection, so the result is whatever ConvertToRestSdk returns.
                    outputDocumentFields.ReturnedDocumentFields = new Model.Rest.Capture.RuntimeFieldCollection();
                    outputDocumentFields.ReturnedDocumentFields = outputDocumentFields.ReturnedDocumentFields.ConvertToRestSdk(inputDocumentFields.ReturnedDocumentFields);
                }

                // The entry is added whether or not it had fields, so the response has one entry
                // per document reported by the service.
                responseJobProgressOutput.ReturnedDocumentFields.Add(outputDocumentFields);
            }

            // Convert SDK VariableValueCollection to rest layer VariableValueCollection
            if (jobWithDocumentsProgressOutput.ReturnedVariables != null)
            {
                // ReturnedVariables is set only when the service returned variables. Otherwise the
                // REST property keeps its default, unlike ReturnedDocumentFields, which is always
                // a collection.
                responseJobProgressOutput.ReturnedVariables = new VariableValueCollection();
                responseJobProgressOutput.ReturnedVariables.ConvertToRestSdk(jobWithDocumentsProgressOutput.ReturnedVariables);
            }

            return responseJobProgressOutput;
        }

        /// <summary>
        /// Convert The SDK sync job response to Rest Sync Job Response
        /// </summary>
        /// <param name="responseOfSdkSyncJob">The responseOfSdkSyncJob</param>
        /// <returns>Returns the initialized <see cref="CreatedSyncJob"/></returns>
        private CreatedSyncJob GetRestResponse(object responseOfSdkSyncJob)
        {
            // The result starts empty. If proxyResponse matches neither expected type, including
            // when it is null, this empty instance is returned unchanged.
            CreatedSyncJob responseCreateSyncJob = new CreatedSyncJob();
            // The as-cast yields null instead of throwing when the type does not match, which is
            // what lets the method fall through to the documents case.
            Model.Jobs.SyncJob responseSyncJob = responseOfSdkSyncJob as Model.Jobs.SyncJob;
            if (responseSyncJob != null)
            {
                // In the documentless result the job id comes from Job.Id, while the documents
                // result exposes it as JobIdentity.Id.
                responseCreateSyncJob.JobId = responseSyncJob.Job.Id;

                // ReturnedVariables is always replaced by a new collection and filled from the
                // service result in place.
                responseCreateSyncJob.ReturnedVariables = new VariableValueCollection();
                responseCreateSyncJob.ReturnedVariables.ConvertToRestSdk(responseSyncJob.ReturnedVariables);
            }
            else
            {
                // Reached only when the response is not the documentless type. The second cast
                // selects the documents result.
                Model.Jobs.SyncJobWithDocuments responseSyncJobWithDocuments = responseOfSdkSyncJob as Model.Jobs.SyncJobWithDocuments;
                if (responseSyncJobWithDocuments != null)
                {
                    // The job, document and folder ids are copied directly from the documents
                    // result.
                    responseCreateSyncJob.JobId = responseSyncJobWithDocuments.JobIdentity.Id;
                    responseCreateSyncJob.DocumentId = responseSyncJobWithDocuments.DocumentId;
                    responseCreateSyncJob.FolderId = responseSyncJobWithDocuments.FolderId;
                    responseCreateSyncJob.ReturnedVariables = new VariableValueCollection();
                    // The document fields use DocumentFields2Collection, which differs from the
                    // DocumentFieldsCollection used by the progress output. Both variables and
                    // fields are created and then filled in place.
                    responseCreateSyncJob.ReturnedDocumentFields = new Model.Rest.Capture.DocumentFields2Collection();
                    responseCreateSyncJob.ReturnedVariables.ConvertToRestSdk(responseSyncJobWithDocuments.ReturnedVariables);
                    responseCreateSyncJob.ReturnedDocumentFields.ConvertToRestSdk(responseSyncJobWithDocuments.ReturnedDocumentFields);
                } 
            }
            // One CreatedSyncJob shape serves both sync calls. The document id, folder id and
            // document fields are set only when the documents type matched.
            return responseCreateSyncJob;
        }

        /// <summary>
        /// Populate Manual Pending Activties to Rest Sdk Job Progress Output
        /// </summary>
        /// <param name="responseJobProgressOutput">The responseJobProgressOutput</param>
        /// <param name="processIdentity">The processIdentity</param>
        /// <param name="jobActivityIdentity">The jobActivityIdentity</param>
        /// <param name="associatedFile">The associatedFile</param>
        /// <param name="dateTime">The dateTime</param>
        /// <param name="priority">The priority</param>        
        private static void PopulateManualPendingActivties(JobProgressOutput responseJobProgressOutput, ProcessIdentity processIdentity, JobActivityIdentity jobActivityIdentity, string associatedFile, DateTime? dateTime, short priority)
        {
            // One manual activity is built per call and appended to the response's list, so the
            // list grows in the order the callers iterate.
            JobManualActivity manualActivity = new JobManualActivity();
            manualActivity.ProcessId = processIdentity.Id;
            manualActivity.ProcessName = processIdentity.Name;
            manualActivity.ActivityName = jobActivityIdentity.ActivityName;
            manualActivity.AssociatedFile = associatedFile;
            manualActivity.DueDate = dateTime;
            manualActivity.Priority = priority;
            // The REST activity id is derived from the whole identity by JobActivityHelper, so
            // both converters must supply a complete identity for the same activity to get the
            // same id.
            manualActivity.JobActivityId = JobActivityHelper.BuildJobActivityId(jobActivityIdentity);

            // ManualPendingActivities must already be a collection. Both callers create it before
            // their loops.
            responseJobProgressOutput.ManualPendingActivities.Add(manualActivity);
        }

        #endregion
    }
}
