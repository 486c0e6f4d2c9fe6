using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using Agility.Common.Validation;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Jobs;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Queries;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Rest.Activities;
using Agility.Sdk.Model.Rest.Jobs;
using Agility.Sdk.Services.Rest.SharedLogic;
using Newtonsoft.Json;
using Swashbuckle.Swagger.Annotations;
using NextActivity = Agility.Sdk.Model.Rest.Activities.NextActivity;
using JobActivity = Agility.Sdk.Model.Rest.Activities.JobActivity;
using ActivityProgressOutput = Agility.Sdk.Model.Rest.Activities.ActivityProgressOutput;
using WorkQueueQueryResult = Agility.Sdk.Model.Rest.Activities.WorkQueueQueryResult;
using JobStatus = Agility.Sdk.Model.Rest.Jobs.JobStatus;
using ActivityType = Agility.Sdk.Model.Rest.ActivityType;
using NodeType = Agility.Sdk.Model.Rest.NodeType;
using StringCollection = Agility.Sdk.Model.Server.StringCollection;
using JobProgressOutput = Agility.Sdk.Model.Jobs.JobProgressOutput;
using Newtonsoft.Json.Converters;

namespace Agility.Sdk.Services.Rest.Activities
{
    /// <summary>
    /// The Json.NET attribute sets ItemTypeNameHandling to None for this type, so no type-name
    /// metadata is written for collection items when this type is serialized by Json.NET.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class ActivityController : BaseApiController
    {
        /// <summary>
        ///     Method that handles a POST request to cancel an activity
        /// </summary>
        /// <remarks>
        ///     POST /services/sdk/v1/activities/{jobActivityId}/cancel
        /// </remarks>
        /// <param name="jobActivityId">
        ///     The ID of the activity. Only <see cref="Agility.Sdk.Model.Activities.JobActivityCalloutAssignment" />
        ///     ,<see cref="Agility.Sdk.Model.Activities.JobActivityRuleActivityAssignment" /> and
        ///     <see cref="Agility.Sdk.Model.Activities.JobActivityReviewerAssignment" /> can be cancelled
        /// </param>
        /// <response code="200">Activity is cancelled</response>
        /// <response code="400">Activity is not cancelled</response>
        /// <response code="403">User not authorized</response>
        /// <response code="500">Internal server error</response>
        [HttpPost]
        [Route("services/sdk/v1/activities/{jobActivityID}/cancel")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "Activity is cancelled", Type = null)]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "Activity is not cancelled", Type = null)]
        [SwaggerResponse(HttpStatusCode.Forbidden, Description = "User not authorized", Type = null)]
        [SwaggerResponse(HttpStatusCode.InternalServerError, Description = "Internal server error", Type = null)]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "coreJobIdentity",
            Justification = "ok")]
        public HttpResponseMessage CancelActivity(string jobActivityId)
        {
            // The try covers validation, key retrieval and the whole channel exchange, so any
            // failure along that path ends in the single catch below.
            try
            {
                // The id is checked before the header is read or a factory is created, so a
                // missing route id fails without any service traffic.
                ArgumentValidator.ValidateForNotNull("jobActivityId", jobActivityId);
                // The key read here is handed to the service as the first argument of the call
                // below; this action does nothing else with it.
                var apiKey = RetrieveApiKeyFromHeader("Authorization");
                // The factory sits in a using block, so it is disposed when the block exits,
                // whether the service call returns or throws; the channel created from it is used
                // only inside this block.
                using (var activityServiceChannelFactory = SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory())
                {
                    // A fresh channel is created for this one request from the factory opened just
                    // above.
                    var activityServiceChannel = activityServiceChannelFactory.CreateChannel();
                    // The route string is parsed into the core identity that every channel
                    // operation on a single activity expects.
                    var coreJobIdentity = JobActivityHelper.GetJobActivityIdentity(jobActivityId);
                    // This controller makes no assignment-type check before the call; whatever the
                    // service decides about the activity surfaces either as a normal return or as
                    // an exception caught below.
                    activityServiceChannel.CancelActivity(apiKey, coreJobIdentity);
                }
            }
            catch (Exception exception)
            {
                // Any exception from validation, id parsing, channel creation or the service call
                // ends here and is returned as the response that CreateErrorResponse builds.
                return CreateErrorResponse(exception);
            }
            // Reached only when every step succeeded. The body is an empty string, and this action
            // and the two reassign actions use CreateResponseWithStatus, while the complete and
            // save actions use CreateResponse.
            return CreateResponseWithStatus(messageObject: "");
        }

        /// <summary>
        ///     Method that handles a POST request to complete an activity
        /// </summary>
        /// <remarks>
        ///     POST /services/sdk/v1/activities/{jobActivityId}/complete
        /// </remarks>
        /// <param name="jobActivityId">
        ///     The ID of the activity. Only <see cref="Agility.Sdk.Model.Activities.JobActivityCalloutAssignment" />
        ///     ,<see cref="Agility.Sdk.Model.Activities.JobActivityManualActivityAssignment" />,
        ///     <see cref="Agility.Sdk.Model.Activities.JobActivityRuleActivityAssignment" />,
        ///     <see cref="Agility.Sdk.Model.Activities.JobActivityReviewerAssignment" /> and
        ///     <see cref="Agility.Sdk.Model.Activities.JobActivityEventActivityAssignment" /> can be completed
        /// </param>
        /// <param name="completedActivity">The activity and its output data that needs to be completed</param>
        /// <response code="200">Activity is completed</response>
        /// <response code="400">Activity is not completed</response>
        /// <response code="403">User not authorized</response>
        /// <response code="500">Internal server error</response>
        [HttpPost]
        [Route("services/sdk/v1/activities/{jobActivityID}/complete")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "Activity is completed", Type = null)]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "Activity is not completed", Type = null)]
        [SwaggerResponse(HttpStatusCode.Forbidden, Description = "User not authorized", Type = null)]
        [SwaggerResponse(HttpStatusCode.InternalServerError, Description = "Internal server error", Type = null)]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "coreJobIdentity",
            Justification = "ok")]
        public HttpResponseMessage CompleteActivity(string jobActivityId, [FromBody] CompletedActivity completedActivity)
        {
            // Same outer shape as the cancel action: validate, read the key, open a channel, call
            // once, and turn any exception into an error response.
            try
            {
                // Only the route id is required at this point; the body is inspected further down.
                ArgumentValidator.ValidateForNotNull("jobActivityId", jobActivityId);
                var apiKey = RetrieveApiKeyFromHeader("Authorization");

                // The factory and its channel live only for this request and are disposed when the
                // using block exits.
                using (var activityServiceChannelFactory = SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory())
                {
                    var activityServiceChannel = activityServiceChannelFactory.CreateChannel();
                    // The route id is parsed before the body is examined, so a malformed id fails
                    // before any document validation runs.
                    var activityIdentity = JobActivityHelper.GetJobActivityIdentity(jobActivityId);
                    // The content of the body decides which of the two service operations is
                    // called below.
                    if (completedActivity != null)
                    {
                        // A non-null list with at least one entry selects the documents path; a
                        // null list, or one with Count 0, takes the plain path. Example: Documents
                        // = [] has Count 0 and goes to CompleteActivity.
                        if (completedActivity.Documents != null && completedActivity.Documents.Count > 0)
                        {
                            // Every document is validated before anything is converted or sent.
                            // The first invalid one throws out of the loop, so the service is
                            // never called with a partly valid set.
                            foreach (var document in completedActivity.Documents)
                            {
                                // Payload, MIME type, and document type and group (each given by
                                // id and name) are all passed together, so one check covers both
                                // the content and its classification.
                                DocumentHelper.ValidateDocumentDetails(
                                     document.Base64Data,
                                     document.MimeType,
                                     document.DocumentTypeId,
                                     document.DocumentTypeName,
                                     document.DocumentGroupName,
                                     document.DocumentGroupId);
                            }

                            // The conversion to the with-documents output class runs only after
                            // every document has passed validation.
                            var jobActivityWithDocumentsOutput =
                                completedActivity.PopulateSdkJobActivityWithDocumentsOutputClass();
                            // Documents and output data travel in one call, so the completion and
                            // its attachments reach the service together.
                            activityServiceChannel.CompleteActivityWithDocuments(apiKey, activityIdentity,
                                jobActivityWithDocumentsOutput);
                        }
                        else
                        {
                            // Without documents, the body is converted to the plain output class
                            // and sent through the call that takes no attachments.
                            var activityOutput =
                                completedActivity.PopulateSdkJobActivityOutputClass();
                            activityServiceChannel.CompleteActivity(apiKey, activityIdentity, activityOutput);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Document validation failures land here too, because they are thrown inside the
                // same try block.
                return CreateErrorResponse(exception);
            }
            // Success returns an empty-string body through CreateResponse.
            return CreateResponse(messageObject: "");
        }

        /// <summary>
        ///     Method that handles a POST request to complete an activity and at the same time complete the parent process
        /// </summary>
        /// <remarks>
        ///     POST /services/sdk/v1/activities/{jobActivityId}/complete/progress
        /// </remarks>
        /// <param name="jobActivityId">
        ///     The ID of the activity. Only <see cref="Agility.Sdk.Model.Activities.JobActivityCalloutAssignment" />
        ///     ,<see cref="Agility.Sdk.Model.Activities.JobActivityManualActivityAssignment" />,
        ///     <see cref="Agility.Sdk.Model.Activities.JobActivityRuleActivityAssignment" />,
        ///     <see cref="Agility.Sdk.Model.Activities.JobActivityReviewerAssignment" /> and
        ///     <see cref="Agility.Sdk.Model.Activities.JobActivityEventActivityAssignment" /> can be completed
        /// </param>
        /// <param name="completedActivity">The activity and its output data that needs to be completed</param>
        /// <response code="200">Activity is completed and progressed</response>
        /// <response code="400">Activity is not completed and progressed</response>
        /// <response code="403">User not authorized</response>
        /// <response code="500">Internal server error</response>
        [HttpPost]
        [Route("services/sdk/v1/activities/{jobActivityID}/complete/progress")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "Activity is completed and progressed",
            Type = typeof (Agility.Sdk.Model.Rest.Activities.ActivityProgressOutput))]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "Activity is not completed and progressed", Type = null)]
        [SwaggerResponse(HttpStatusCode.Forbidden, Description = "User not authorized", Type = null)]
        [SwaggerResponse(HttpStatusCode.InternalServerError, Description = "Internal server error", Type = null)]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "coreJobIdentity",
            Justification = "ok")]
        public HttpResponseMessage CompleteActivityAndProgress(string jobActivityId,
            [FromBody] CompletedActivity completedActivity)
        {
            // The result object is created before the try so it is still in scope for the return
            // after the catch; on success it is replaced with the mapped service result.
            var responseActivityProgressOutput = new Agility.Sdk.Model.Rest.Activities.ActivityProgressOutput();
            try
            {
                // Same guard as the plain complete action: the route id must be present before
                // anything else happens.
                ArgumentValidator.ValidateForNotNull("jobActivityId", jobActivityId);
                var apiKey = RetrieveApiKeyFromHeader("Authorization");

                using (var activityServiceChannelFactory = SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory())
                {
                    var activityServiceChannel = activityServiceChannelFactory.CreateChannel();
                    var activityIdentity = JobActivityHelper.GetJobActivityIdentity(jobActivityId);
                    // Starts as an empty instance; either branch below replaces it with the
                    // progress output the service returns.
                    var jobProgressOutput = new JobProgressOutput();

                    if (completedActivity != null)
                    {
                        // The branching rule matches the plain complete action: a non-empty
                        // Documents list selects the documents call, anything else selects the
                        // plain one.
                        if (completedActivity.Documents != null && completedActivity.Documents.Count > 0)
                        {
                            // All documents are validated first, so one bad entry aborts the
                            // request before the service completes or progresses anything.
                            foreach (var document in completedActivity.Documents)
                            {
                                DocumentHelper.ValidateDocumentDetails(
                                     document.Base64Data,
                                     document.MimeType,
                                     document.DocumentTypeId,
                                     document.DocumentTypeName,
                                     document.DocumentGroupName,
                                     document.DocumentGroupId);
                            }

                            var jobActivityWithDocumentsOutput =
                                completedActivity.PopulateSdkJobActivityWithDocumentsOutputClass();
                            // The with-documents variant returns the job's progress, which is
                            // captured for mapping below.
                            jobProgressOutput = activityServiceChannel.CompleteActivityWithDocumentsAndProgress(apiKey,
                                activityIdentity, jobActivityWithDocumentsOutput);
                        }
                        else
                        {
                            var activityOutput =
                                completedActivity.PopulateSdkJobActivityOutputClass();
                            // The plain variant returns the same kind of progress output as the
                            // documents variant, so the mapping below is shared by both paths.
                            jobProgressOutput = activityServiceChannel.CompleteActivityAndProgress(apiKey, activityIdentity,
                                activityOutput);
                        }
                    }

                    // Mapping runs inside the using block right after the call.
                    // GetActivityProgressOutputDetails dereferences the job identity, job status
                    // and pending list, so an exception there is also caught below.
                    responseActivityProgressOutput = GetActivityProgressOutputDetails(jobProgressOutput);
                }
            }
            catch (Exception exception)
            {
                return CreateErrorResponse(exception);
            }
            // The mapped progress object is serialized as the body of the success response.
            return CreateResponse(responseActivityProgressOutput);
        }

        /// <summary>
        ///     Method that handles a GET request of retrieving activities from a query
        /// </summary>
        /// <remarks>
        ///     GET /services/sdk/v1/activities/{queryName}
        /// </remarks>
        /// <param name="queryName">
        ///     An activity query name to specify which activity query should be used to retrieve all
        ///     activities
        /// </param>  
        /// <response code="200">Activities are retrieved</response>
        /// <response code="400">Activities are not retrieved</response>
        /// <response code="403">User not authorized</response>
        /// <response code="500">Internal server error</response>
        [HttpGet]
        [Route("services/sdk/v1/activities/{queryName}")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "Activities are retrieved",
            Type = typeof (Agility.Sdk.Model.Rest.Activities.ActivityQueryResult))]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "Activities are not retrieved", Type = null)]
        [SwaggerResponse(HttpStatusCode.Forbidden, Description = "User not authorized", Type = null)]
        [SwaggerResponse(HttpStatusCode.InternalServerError, Description = "Internal server error", Type = null)]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "coreJobIdentity",
            Justification = "ok")]
        public HttpResponseMessage GetActivitiesWithQuery([FromUri] string queryName)
        {
            // The REST result is created before the try and filled in place by its Populate method
            // further down.
            var restActivityQueryResult = new Agility.Sdk.Model.Rest.Activities.ActivityQueryResult();
            try
            {
                // A null query name is rejected before the key is read or a channel is opened.
                ArgumentValidator.ValidateForNotNull("queryName", queryName);
                var apiKey = RetrieveApiKeyFromHeader("Authorization");

                using (var activityServiceChannelFactory = SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory())
                {
                    var activityServiceChannel = activityServiceChannelFactory.CreateChannel();
                    // The query is identified by the route's name, with QueryType set to 1 as in
                    // the other query lookups of this controller.
                    var activityQueryIdentity = new QueryIdentity
                    {
                        Name = queryName,
                        QueryType = 1
                    };
                    // The named identity is passed with useDefaultQuery set to false and no job
                    // activity filter, so the route's query name is the only selection input sent.
                    var activityQueryResult = activityServiceChannel.GetActivitiesWithQuery2(apiKey,
                        useDefaultQuery: false, queryIdentity: activityQueryIdentity, jobActivityFilter: null);
                    // The core result is copied into the REST object that was created before the
                    // try.
                    restActivityQueryResult.PopulateRestActivityQueryResultClass(activityQueryResult);
                }
            }
            catch (Exception exception)
            {
                // A failure anywhere in the lookup returns the error response, and the partly
                // filled REST result is discarded.
                return CreateErrorResponse(exception);
            }
            return CreateResponse(restActivityQueryResult);
        }

        /// <summary>
        ///     Method that handles a POST request to save an activity with the given data
        /// </summary>
        /// <remarks>
        ///     POST /services/sdk/v1/activities/{jobActivityId}/save
        /// </remarks>
        /// <param name="jobActivityId">
        ///     The ID of the activity. Only <see cref="Agility.Sdk.Model.Activities.JobActivityCalloutAssignment" />
        ///     ,<see cref="Agility.Sdk.Model.Activities.JobActivityManualActivityAssignment" />,
        ///     <see cref="Agility.Sdk.Model.Activities.JobActivityRuleActivityAssignment" /> and
        ///     <see cref="Agility.Sdk.Model.Activities.JobActivityReviewerAssignment" /> can be saved
        /// </param>
        /// <param name="savedActivity">The activity and its output data that needs to be saved</param>
        /// <response code="200">Activity is saved</response>
        /// <response code="400">Input data is invalid</response>
        /// <response code="403">User not authorized</response>
        /// <response code="500">Internal server error</response>
        [HttpPost]
        [Route("services/sdk/v1/activities/{jobActivityID}/save")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "Activity is saved", Type = null)]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "Input data is invalid", Type = null)]
        [SwaggerResponse(HttpStatusCode.Forbidden, Description = "User not authorized", Type = null)]
        [SwaggerResponse(HttpStatusCode.InternalServerError, Description = "Internal server error", Type = null)]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        public HttpResponseMessage SaveActivity([FromUri] string jobActivityId, [FromBody] SavedActivity savedActivity)
        {
            // Same guard, channel and error-handling pattern as the other single-activity actions.
            try
            {
                ArgumentValidator.ValidateForNotNull("jobActivityId", jobActivityId);
                var apiKey = RetrieveApiKeyFromHeader("Authorization");

                using (var activityServiceChannelFactory = SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory())
                {
                    var activityServiceChannel = activityServiceChannelFactory.CreateChannel();
                    var coreJobIdentity = JobActivityHelper.GetJobActivityIdentity(jobActivityId);
                    // Defaults to an empty output object, so SaveActivity is still called when the
                    // request has no body.
                    var activityOutput = new JobActivityOutput();
                    if (savedActivity != null)
                    {
                        // With a body present, its data replaces the empty default. The save path
                        // has no document branch, so only the plain output class is used.
                        activityOutput = savedActivity.PopulateSdkJobActivityOutputClass();
                    }
                    // The identity and the output are sent together in one call, and nothing from
                    // the service is returned to the client.
                    activityServiceChannel.SaveActivity(apiKey, coreJobIdentity, activityOutput);
                }
            }
            catch (Exception exception)
            {
                return CreateErrorResponse(exception);
            }
            // An empty-string body signals success, as in the complete actions.
            return CreateResponse(messageObject: "");
        }

        /// <summary>
        ///     Method that handles a GET request to get the count of all activities
        /// </summary>
        /// <remarks>
        ///     GET /services/sdk/v1/activities/count
        /// </remarks>
        /// <param name="queryName">
        ///     An activity query name to specify which activity query should be used to get the number of all
        ///     activities
        /// </param>
        /// <param name="jobId">The ID of the job to filter activities</param>
        /// <param name="activityStatus">
        ///     The status of activities to filter activities. Only
        ///     <see cref="Agility.Sdk.Model.Activities.ActivityStatus.OnHold" />,
        ///     <see cref="Agility.Sdk.Model.Activities.ActivityStatus.Open" />,
        ///     <see cref="Agility.Sdk.Model.Activities.ActivityStatus.Paused" />,
        ///     <see cref="Agility.Sdk.Model.Activities.ActivityStatus.Suspended" /> are currently supported
        /// </param>
        /// <response code="200">Activities count is retrieved</response>
        /// <response code="400">Input data is invalid</response>
        /// <response code="403">User not authorized</response>
        /// <response code="500">Internal server error</response>
        [HttpGet]
        [Route("services/sdk/v1/activities/count")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "Activities count is retrieved",
            Type = typeof (ActivitiesCount))]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "Input data is invalid", Type = null)]
        [SwaggerResponse(HttpStatusCode.Forbidden, Description = "User not authorized", Type = null)]
        [SwaggerResponse(HttpStatusCode.InternalServerError, Description = "Internal server error", Type = null)]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed",
            Justification =
                "Default values for parameters are not setting In the Swagger UI, so need default parameters here")]
        public HttpResponseMessage GetActivitiesCount([FromUri] string queryName = null,
            [FromUri] string jobId = null, [FromUri] short activityStatus = -1)
        {
            // Created before the try so its Count can be returned after the catch.
            var activityCounts = new ActivitiesCount();
            try
            {
                // No parameter is validated here, because all three are optional and each has a
                // default.
                var apiKey = RetrieveApiKeyFromHeader("Authorization");

                using (var activityServiceChannelFactory = SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory())
                {
                    var activityServiceChannel = activityServiceChannelFactory.CreateChannel();

                    // A non-empty queryName takes precedence: jobId and activityStatus are then
                    // ignored. Example: queryName "open", jobId "J1" counts by the query alone.
                    if (!string.IsNullOrEmpty(queryName))
                    {
                        // The identity construction matches the other query lookups, with
                        // QueryType 1.
                        var queryIdentity = new QueryIdentity
                        {
                            Name = queryName,
                            QueryType = 1
                        };
                        // An empty query filter is sent, so only the named query shapes the count.
                        var jobActivityQueryFilter = new JobActivityQueryFilter();
                        // The count returned by the query variant is stored directly on the
                        // response object.
                        activityCounts.Count = activityServiceChannel.GetActivitiesCountWithQuery(apiKey, queryIdentity,
                            jobActivityQueryFilter);
                    }
                    else
                    {
                        // Only null leaves JobIdentity unset, so an empty jobId still produces an
                        // identity with an empty Id. The value -1 marks "no status":
                        // activityStatus -1 gives UseActivityStatus false, while activityStatus 2
                        // gives ActivityStatus 2 with UseActivityStatus true.
                        var jobActivityCountFilter = new JobActivityCountFilter
                        {
                            JobIdentity = jobId != null ? new JobIdentity {Id = jobId} : null,
                            ActivityStatus = activityStatus,
                            UseActivityStatus = activityStatus != -1
                        };
                        // Without a query, the count comes from the filter-based service call.
                        activityCounts.Count = activityServiceChannel.GetNumberOfActivities(apiKey, jobActivityCountFilter);
                    }
                }
            }
            catch (Exception exception)
            {
                return CreateErrorResponse(exception);
            }
            // The count object is returned whichever branch produced the count.
            return CreateResponse(activityCounts);
        }
        
        /// <summary>
        ///     Method that handles a GET request for retrieving activities in a workqueue from a query
        /// </summary>
        /// <remarks>
        ///     GET /services/sdk/v1/activities/workqueue
        /// </remarks>
        /// <param name="queryName">
        ///     A workqueue query name to specify which workqueue query should be used to get all activities in
        ///     a workqueue
        /// </param>  
        /// <response code="200">Workqueue activities are retrieved</response>
        /// <response code="400">Input data is invalid</response>
        /// <response code="403">User not authorized</response>
        /// <response code="500">Internal server error</response>
        [HttpGet]
        [Route("services/sdk/v1/activities/workqueue")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "Workqueue activities are retrieved",
            Type = typeof (WorkQueueQueryResult))]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "Input data is invalid", Type = null)]
        [SwaggerResponse(HttpStatusCode.Forbidden, Description = "User not authorized", Type = null)]
        [SwaggerResponse(HttpStatusCode.InternalServerError, Description = "Internal server error", Type = null)]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        public HttpResponseMessage GetWorkQueueWithQuery([FromUri] string queryName)
        {
            // Filled in place after the call; if the call fails, the empty instance is never
            // returned because the catch returns first.
            var restWorkQueueQueryResult = new WorkQueueQueryResult();
            try
            {
                // The query name is required here, unlike in the count action, where it is
                // optional.
                ArgumentValidator.ValidateForNotNull("queryName", queryName);
                var apiKey = RetrieveApiKeyFromHeader("Authorization");

                using (var activityServiceChannelFactory = SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory())
                {
                    var activityServiceChannel = activityServiceChannelFactory.CreateChannel();
                    // Same identity shape as the activity query lookup: the name from the query
                    // string and QueryType 1.
                    var activityQueryIdentity = new QueryIdentity
                    {
                        Name = queryName,
                        QueryType = 1
                    };
                    // The work-queue variant takes the same arguments as the activity query call:
                    // the named identity with useDefaultQuery false and a null filter.
                    var workQueueQueryResult = activityServiceChannel.GetWorkQueueWithQuery2(apiKey,
                        useDefaultQuery: false, queryIdentity: activityQueryIdentity, jobActivityFilter: null);
                    // The core work-queue result is copied into the REST result object.
                    restWorkQueueQueryResult.PopulateRestWorkQueueQueryResultClass(workQueueQueryResult);
                }
            }
            catch (Exception exception)
            {
                return CreateErrorResponse(exception);
            }
            return CreateResponse(restWorkQueueQueryResult);
        }

        /// <summary>
        ///     Method that handles a POST request to complete a pending activity
        /// </summary>
        /// <remarks>
        ///     POST /services/sdk/v1/activities/{jobActivityId}/complete-pending
        /// </remarks>
        /// <param name="jobActivityId">The ID of the pending activity to complete. </param>
        /// <param name="completedActivity">The activity and its output data that needs to be completed</param>
        /// <response code="200">Pending Activity is completed</response>
        /// <response code="400">Pending Activity is not completed</response>
        /// <response code="403">User not authorized</response>
        /// <response code="500">Internal server error</response>
        [HttpPost]
        [Route("services/sdk/v1/activities/{jobActivityID}/complete-pending")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "Pending Activity is completed", Type = null)]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "Pending Activity is not completed", Type = null)]
        [SwaggerResponse(HttpStatusCode.Forbidden, Description = "User not authorized", Type = null)]
        [SwaggerResponse(HttpStatusCode.InternalServerError, Description = "Internal server error", Type = null)]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        public HttpResponseMessage CompletePendingActivity(string jobActivityId, [FromBody] CompletedActivity completedActivity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobActivityId", jobActivityId);
                // Unlike the other complete actions, this one rejects a null body outright, so a
                // pending completion always reaches one of the two service calls below.
                ArgumentValidator.ValidateForNotNull("completedActivity", completedActivity);
                var apiKey = RetrieveApiKeyFromHeader("Authorization");

                using (var activityServiceChannelFactory = SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory())
                {
                    var activityServiceChannel = activityServiceChannelFactory.CreateChannel();
                    // The route id is parsed before any document validation, so a bad id fails
                    // first.
                    var activityIdentity = JobActivityHelper.GetJobActivityIdentity(jobActivityId);

                    // The same rule picks the branch as in the other complete actions: at least
                    // one document selects the documents call.
                    if (completedActivity.Documents != null && completedActivity.Documents.Count > 0)
                    {
                        // All documents must pass validation before the pending activity is
                        // completed with any of them.
                        foreach (var document in completedActivity.Documents)
                        {
                            DocumentHelper.ValidateDocumentDetails(
                                document.Base64Data,
                                document.MimeType,
                                document.DocumentTypeId,
                                document.DocumentTypeName,
                                document.DocumentGroupName,
                                document.DocumentGroupId);
                        }

                        // The body is converted to the with-documents class only after validation
                        // succeeds.
                        var jobActivityWithDocumentsOutput =
                            completedActivity.PopulateSdkJobActivityWithDocumentsOutputClass();
                        // The pending-specific operation with documents is called; no progress
                        // output is returned to the client.
                        activityServiceChannel.CompletePendingActivityWithDocuments(apiKey, activityIdentity, jobActivityWithDocumentsOutput);
                    }
                    else
                    {
                        // Without documents, the plain output class is built from the body.
                        var activityOutput =
                            completedActivity.PopulateSdkJobActivityOutputClass();
                        // This is the pending-specific plain call; the complete action above calls
                        // CompleteActivity instead.
                        activityServiceChannel.CompletePendingActivity(apiKey, activityIdentity, activityOutput);
                    }
                }
            }
            catch (Exception exception)
            {
                return CreateErrorResponse(exception);
            }
            // An empty-string body is returned on success.
            return CreateResponse(messageObject: "");
        }
        
        /// <summary>
        ///     Method that handles a GET request for retrieving count of all activities in a workqueue
        /// </summary>
        /// <remarks>
        ///     GET /services/sdk/v1/activities/workqueue/count
        /// </remarks>
        /// <param name="queryName">
        ///     A workqueue query name to specify which workqueue query should be used to get the number of all
        ///     activities in a workqueue
        /// </param>
        /// <response code="200">Workqueue count is retrieved</response>
        /// <response code="400">Workqueue count is not retrieved</response>
        /// <response code="403">User not authorized</response>
        /// <response code="500">Internal server error</response>
        [HttpGet]
        [Route("services/sdk/v1/activities/workqueue/count")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "Workqueue count is retrieved",
            Type = typeof (ActivitiesCount))]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "Workqueue count is not retrieved",
            Type = null)]
        [SwaggerResponse(HttpStatusCode.Forbidden, Description = "User not authorized", Type = null)]
        [SwaggerResponse(HttpStatusCode.InternalServerError, Description = "Internal server error", Type = null)]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        public HttpResponseMessage GetWorkQueueCountWithQuery([FromUri] string queryName)
        {
            // Created before the try so its Count is available to the success return.
            var activityCounts = new ActivitiesCount();
            try
            {
                // A null query name stops the request before the header is read.
                ArgumentValidator.ValidateForNotNull("queryName", queryName);
                var apiKey = RetrieveApiKeyFromHeader("Authorization");
                // As in the other query lookups, QueryType is set to 1 here.
                var queryIdentity = new QueryIdentity
                {
                    Name = queryName,
                    QueryType = 1
                };
                // An empty filter is created outside the using block, so the identity and filter
                // are ready before the factory is opened.
                var jobActivityQueryFilter = new JobActivityQueryFilter();

                // The channel is opened only for the single count call.
                using (var activityServiceChannelFactory = SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory())
                {
                    var activityServiceChannel = activityServiceChannelFactory.CreateChannel();
                    // The work-queue count is written straight onto the response object.
                    activityCounts.Count = activityServiceChannel.GetWorkQueueCountWithQuery(apiKey,
                        queryIdentity, jobActivityQueryFilter);
                }
            }
            catch (Exception exception)
            {
                return CreateErrorResponse(exception);
            }
            return CreateResponse(activityCounts);
        }

        /// <summary>
        /// Maps the core progress output to the REST one. It needs a non-null job identity, job
        /// status and pending list on its input; a null in any of them throws, and the calling
        /// action's catch handles it.
        /// </summary>
        private ActivityProgressOutput GetActivityProgressOutputDetails(JobProgressOutput jobProgressOutput)
        {
            // A fresh REST object is built rather than the core object being reused, so only the
            // fields copied below reach the client.
            var activityProgressOutput = new ActivityProgressOutput();
            activityProgressOutput.JobId = jobProgressOutput.JobIdentity.Id;
            // A new REST JobStatus is created and its value and text are copied field by field
            // from the core status.
            activityProgressOutput.JobStatus = new JobStatus();
            activityProgressOutput.JobStatus.Value = jobProgressOutput.JobStatus.Value;
            activityProgressOutput.JobStatus.FormattedAsText = jobProgressOutput.JobStatus.FormattedAsText;
            // The list is created empty here so that PopulateManualPendingActivties can append to
            // it.
            activityProgressOutput.ManualPendingActivities = new JobManualActivityCollection();

            // Each pending manual activity becomes one REST entry, added in the order the service
            // returned them. An empty list leaves the REST list empty but still present.
            foreach (var jobActivityInfo in jobProgressOutput.ManualPendingActivities)
            {
                // A process identity and an activity identity are built from the flat fields of
                // each entry; the node name becomes the identity's ActivityName.
                PopulateManualPendingActivties(activityProgressOutput, new ProcessIdentity
                {
                    Id = jobActivityInfo.Process.Id,
                    Name = jobActivityInfo.Process.Name
                }, new JobActivityIdentity
                {
                    ActivityName = jobActivityInfo.NodeName,
                    JobId = jobActivityInfo.JobId,
                    EmbeddedProcessCount = jobActivityInfo.EmbeddedProcessCount,
                    NodeId = jobActivityInfo.NodeId
                }, jobActivityInfo.AssociatedFile, jobActivityInfo.DueDate, jobActivityInfo.Priority);
            }
            // The result carries the job id, the status and the converted pending list.
            return activityProgressOutput;
        }

        /// <summary>
        /// Builds one REST manual-activity entry from the identities and loose fields and appends
        /// it to the output's list, which must already exist.
        /// </summary>
        private static void PopulateManualPendingActivties(ActivityProgressOutput responseActivityProgressOutput,
            ProcessIdentity processIdentity, JobActivityIdentity jobActivityIdentity, string associatedFile,
            DateTime? dateTime, short priority)
        {
            // The namespace is written out because the short name would not resolve to the REST
            // Jobs type here.
            var jobManualActivity = new Model.Rest.Jobs.JobManualActivity();
            jobManualActivity.ProcessId = processIdentity.Id;
            jobManualActivity.ProcessName = processIdentity.Name;
            jobManualActivity.ActivityName = jobActivityIdentity.ActivityName;
            jobManualActivity.AssociatedFile = associatedFile;
            jobManualActivity.DueDate = dateTime;
            jobManualActivity.Priority = priority;
            // The public id string is rebuilt from the activity identity, so clients can pass it
            // back to the single-activity routes in this controller.
            jobManualActivity.JobActivityId = JobActivityHelper.BuildJobActivityId(jobActivityIdentity);
            // Appending depends on ManualPendingActivities having been created by the caller
            // beforehand.
            responseActivityProgressOutput.ManualPendingActivities.Add(jobManualActivity);
        }

        /// <summary>
        ///     Method that handles a POST request to reassign many activities
        /// </summary>
        /// <remarks>
        ///     POST /services/sdk/v1/activities/reassign
        /// </remarks>
        ///<param name="activitiestoReassign">Contains required properties for ReassignmeActivities</param>
        /// <response code="200">Activities are reassigned</response>
        /// <response code="400">Input data is invalid</response>
        /// <response code="403">User not authorized</response>
        /// <response code="500">Internal server error</response>
        [HttpPost]
        [Route("services/sdk/v1/activities/reassign")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "Activities are reassigned", Type = null)]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "Input data is invalid", Type = null)]
        [SwaggerResponse(HttpStatusCode.Forbidden, Description = "User not authorized", Type = null)]
        [SwaggerResponse(HttpStatusCode.InternalServerError, Description = "Internal server error", Type = null)]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "coreJobIdentity",
            Justification = "resolved")]
        public HttpResponseMessage ReassignActivities([FromBody] ReassignedActivities activitiestoReassign)
        {
            // Declared before the try and assigned inside the using block.
            ResourceIdentity sdkNewResource = null;
            ResourceIdentity sdkOldResource = null;
            JobActivityIdentityCollection sdkJobActivityIdentities = null;

            try
            {
                // Here the key is read before the body check, the reverse of the single-activity
                // actions; both steps sit inside the try, so either failure is caught.
                var apiKey = RetrieveApiKeyFromHeader("Authorization");
                // A null body is rejected before any of its properties are read in the checks
                // below.
                ArgumentValidator.ValidateForNotNull("reassignedActivity", activitiestoReassign);

                // The validator is reached only when both the id and the name of the old resource
                // are missing. Example: OldResourceId null with OldResourceName "x" skips the
                // check, so a name alone is accepted.
                if (string.IsNullOrEmpty(activitiestoReassign.OldResourceId) &&
                    string.IsNullOrEmpty(activitiestoReassign.OldResourceName))
                {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("oldReosurceId", activitiestoReassign.OldResourceId);
                }
                // The same rule applies to the new resource: an id or a name is enough.
                if (string.IsNullOrEmpty(activitiestoReassign.NewResourceId) &&
                    string.IsNullOrEmpty(activitiestoReassign.NewResourceName))
                {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("newReosurceId", activitiestoReassign.NewResourceId);
                }
                
                using (var activityServiceChannelFactory = SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory())
                {
                    var activityServiceChannel = activityServiceChannelFactory.CreateChannel();

                    // The new resource identity is built from whichever of its id and name the
                    // body carries.
                    sdkNewResource = RestfulSdkHelper.GetResourceIdentityDetails(activitiestoReassign.NewResourceId, activitiestoReassign.NewResourceName);
                    
                    // The old resource is resolved the same way, from its own id and name pair.
                    sdkOldResource = RestfulSdkHelper.GetResourceIdentityDetails(
                        activitiestoReassign.OldResourceId, activitiestoReassign.OldResourceName);

                    // Each id string in the body becomes one core identity, and the list keeps the
                    // body's order.
                    sdkJobActivityIdentities = GetJobActivityIdentities(activitiestoReassign.JobActivityIds);
                    
                    // && binds tighter than ||, so this reads as (Count == 1 and first entry null)
                    // or Count == 0. Example: an empty id list, or one id that resolves to null,
                    // throws below.
                    if (sdkJobActivityIdentities.Count == 1 &&
                        sdkJobActivityIdentities[0] == null || sdkJobActivityIdentities.Count == 0)
                    {
                        // A user exception with the SdkActivityNotFound code and no extra detail
                        // is thrown; the catch below turns it into the error response.
                        throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException
                            (DalsaTix.Common.ErrorHandling.ErrorCode.SdkActivityNotFound,null);
                    }

                    // The old and new resources and every identity go to the service in a single
                    // call.
                    activityServiceChannel.ReassignActivities(apiKey, sdkOldResource, sdkNewResource, sdkJobActivityIdentities);
                }
            }
            catch (Exception exception)
            {
                return CreateErrorResponse(exception);
            }
            // Success returns an empty-string body through CreateResponseWithStatus, as in the
            // cancel action.
            return CreateResponseWithStatus(messageObject: "");
        }

        /// <summary>
        ///     Method that handles a POST request to reassign activity
        /// </summary>
        /// <remarks>
        ///     POST /services/sdk/v1/activities/{jobActivityId}/reassign
        /// </remarks>
        /// <param name="jobActivityId">The ID of the activity </param>
        ///<param name="activitytoReassign">Contains required properties for ReassignmeActivity</param>
        /// <response code="200">Activity is reassigned</response>
        /// <response code="400">Input data is invalid</response>
        /// <response code="403">User not authorized</response>
        /// <response code="500">Internal server error</response>
        [HttpPost]
        [Route("services/sdk/v1/activities/{jobActivityID}/reassign")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "Activity is reassigned", Type = null)]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "Input data is invalid", Type = null)]
        [SwaggerResponse(HttpStatusCode.Forbidden, Description = "User not authorized", Type = null)]
        [SwaggerResponse(HttpStatusCode.InternalServerError, Description = "Internal server error", Type = null)]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "coreJobIdentity",
            Justification = "resolved")]
        public HttpResponseMessage ReassignActivity(string jobActivityId, [FromBody] ReassignedActivity activitytoReassign)
        {
            // Declared outside the try and assigned inside the using block.
            ResourceIdentity sdkNewResource = null;
            ResourceIdentity sdkOldResource = null;
            JobActivityIdentity sdkJobActivityIdentity = null;

            try
            {
                var apiKey = RetrieveApiKeyFromHeader("Authorization");
                // A null body is rejected before its resource fields are read.
                ArgumentValidator.ValidateForNotNull("reassignedActivity", activitytoReassign);

                // The check fires only when both the old id and the old name are empty; either one
                // on its own satisfies the requirement.
                if (string.IsNullOrEmpty(activitytoReassign.OldResourceId) && string.IsNullOrEmpty(activitytoReassign.OldResourceName))
                {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("oldReosurceId", activitytoReassign.OldResourceId);
                }
                // The same either-id-or-name rule applies to the new resource.
                if (string.IsNullOrEmpty(activitytoReassign.NewResourceId) && string.IsNullOrEmpty(activitytoReassign.NewResourceName))
                {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("newReosurceId", activitytoReassign.NewResourceId);
                }
                using (var activityServiceChannelFactory = SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory())
                {
                    var activityServiceChannel = activityServiceChannelFactory.CreateChannel();
                    // The route id is parsed inside the using block, after the factory is created.
                    sdkJobActivityIdentity = JobActivityHelper.GetJobActivityIdentity(jobActivityId);

                    // The new resource identity is built from the body's id and name.
                    sdkNewResource = RestfulSdkHelper.GetResourceIdentityDetails(activitytoReassign.NewResourceId, activitytoReassign.NewResourceName);

                    sdkOldResource = RestfulSdkHelper.GetResourceIdentityDetails(
                        activitytoReassign.OldResourceId, activitytoReassign.OldResourceName);

                    // One activity moves from the old resource to the new one in a single service
                    // call.
                    activityServiceChannel.ReassignActivity(apiKey, sdkOldResource, sdkNewResource, sdkJobActivityIdentity);
                }
            }
            catch (Exception exception)
            {
                return CreateErrorResponse(exception);
            }
            // An empty-string body with CreateResponseWithStatus signals success.
            return CreateResponseWithStatus(messageObject: "");
        }

        /// <summary>
        ///     Method that handles a POST request to take an activity
        /// </summary>
        /// <remarks>
        ///     POST /services/sdk/v1/activities/{jobActivityId}/take
        /// </remarks>
        /// <param name="jobActivityId">
        ///     The ID of the activity.
        /// </param>
        /// <response code="200">Activity is Taken</response>
        /// <response code="400">Input data is invalid</response>
        /// <response code="403">User not authorized</response>
        /// <response code="500">Internal server error</response>
        [HttpPost]
        [Route("services/sdk/v1/activities/{jobActivityID}/take")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "Activity is Taken", Type = typeof (JobActivity))]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "Input data is invalid", Type = null)]
        [SwaggerResponse(HttpStatusCode.Forbidden, Description = "User not authorized", Type = null)]
        [SwaggerResponse(HttpStatusCode.InternalServerError, Description = "Internal server error", Type = null)]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "coreJobIdentity",
            Justification = "resolved")]
        public HttpResponseMessage TakeActivity(string jobActivityId)
        {
            // The REST result is created before the try so it can be returned after the catch.
            var jobActivity = new JobActivity();
            try
            {
                var apiKey = RetrieveApiKeyFromHeader("Authorization");
                // The route id is parsed before the factory is created, so a bad id never opens a
                // channel.
                var coreJobActivityIdentity = JobActivityHelper.GetJobActivityIdentity(jobActivityId);

                // This placeholder is overwritten by the service result inside the using block.
                var coreJobActivity = new Model.Activities.JobActivity();
                using (var activityServiceChannelFactory = SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory())
                {
                    // The channel is created and used in one expression, and nothing holds it
                    // after the call.
                    coreJobActivity =activityServiceChannelFactory.CreateChannel().TakeActivity(apiKey, coreJobActivityIdentity);
                    // Conversion happens inside the using block, right after the take call
                    // returns.
                    jobActivity = GetJobActivityDetails(coreJobActivity);
                }   
            }
            catch (Exception exception)
            {
                return CreateErrorResponse(exception);
            }
            // The taken activity is returned in its REST shape.
            return CreateResponse(jobActivity);
        }

        /// <summary>
        ///     Method that handles a POST request to take next available activity based on specified filter
        /// </summary>
        /// <remarks>
        ///     POST /services/sdk/v1/activities/take-next
        /// </remarks>
        /// <response code="200">Activity is Taken</response>
        /// <response code="400">Input data is invalid</response>
        /// <response code="403">User not authorized</response>
        /// <response code="500">Internal server error</response>
        [HttpPost]
        [Route("services/sdk/v1/activities/take-next")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "Activity is Taken", Type = typeof (NextActivity))]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "Input data is invalid", Type = null)]
        [SwaggerResponse(HttpStatusCode.Forbidden, Description = "User not authorized", Type = null)]
        [SwaggerResponse(HttpStatusCode.InternalServerError, Description = "Internal server error", Type = null)]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "coreJobIdentity",
            Justification = "resolved")]
        public HttpResponseMessage TakeNextActivity()
        {
            // Created before the try so it is in scope for the final return.
            var activeActivity = new NextActivity();
            try
            {
                var apiKey = RetrieveApiKeyFromHeader("Authorization");
                // The filter is left at its defaults because this route takes no parameters, so no
                // request data narrows the search.
                var coreTakeNextActivityFilter = new TakeNextActivityFilter();
                
                // A placeholder that the service result replaces.
                var coreNextActivity = new Model.Activities.NextActivity();
                using (var activityServiceChannelFactory = SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory())
                {
                    // The service's TakeNextActivity2 operation is called with the default filter.
                    coreNextActivity = activityServiceChannelFactory.CreateChannel().TakeNextActivity2(apiKey, coreTakeNextActivityFilter);
                    // The core result is mapped into the REST NextActivity before the factory is
                    // disposed.
                    activeActivity = GetNextActivityDetails(coreNextActivity);
                }
            }
            catch (Exception exception)
            {
                return CreateErrorResponse(exception);
            }
            // The REST NextActivity is returned, carrying the FoundActivity flag from the service.
            return CreateResponse(activeActivity);
        }

        /// <summary>
        /// Copies a core activity into the REST shape. Identity, ActivityType, ParentProcess,
        /// Process and both variable collections must be non-null; a null among them throws inside
        /// TakeActivity's try.
        /// </summary>
        private JobActivity GetJobActivityDetails(Model.Activities.JobActivity jobActivity)
        {
            
            var sdkJobActivity = new JobActivity
            {
                AssociatedFile = jobActivity.AssociatedFile
            };
            // The identity for the public id is built from JobId, EmbeddedProcessCount and NodeId
            // only; ActivityName is not set here.
            var activityId = new JobActivityIdentity()
            {
                JobId = jobActivity.Identity.JobId,
                EmbeddedProcessCount = jobActivity.Identity.EmbeddedProcessCount,
                NodeId = jobActivity.Identity.NodeId
            };
            sdkJobActivity.AssociatedCaseId = jobActivity.AssociatedCaseId;
            sdkJobActivity.CustomData = jobActivity.CustomData;
            // A new REST ActivityType is created and filled from the core activity type's value
            // and text.
            sdkJobActivity.ActivityType = new ActivityType();
            sdkJobActivity.ActivityType.Value = jobActivity.ActivityType.Value;
            sdkJobActivity.ActivityType.FormattedAsText = jobActivity.ActivityType.FormattedAsText;
            sdkJobActivity.NodeType = new NodeType();
            // NodeType's value comes from the core DesignTimeType.
            sdkJobActivity.NodeType.Value = jobActivity.DesignTimeType;
            sdkJobActivity.NodeType.FormattedAsText = jobActivity.ActivityType.FormattedAsText;
            sdkJobActivity.DueDate = jobActivity.DueDate;
            sdkJobActivity.ExpectedDurationInSeconds = jobActivity.ExpectedDurationInSeconds;
            sdkJobActivity.Priority = jobActivity.Priority;
            sdkJobActivity.HelpText = jobActivity.HelpText;
            // Only the process names are copied, not the process ids.
            sdkJobActivity.ParentProcessName = jobActivity.ParentProcess.Name;
            sdkJobActivity.ProcessName = jobActivity.Process.Name;
            // The id string is built the same way as for pending activities, so it round-trips
            // through GetJobActivityIdentity on the other routes.
            sdkJobActivity.JobActivityId = JobActivityHelper.BuildJobActivityId(activityId);
            // A fresh variables container is created; ConvertToRestSdk then fills its input and
            // output collections from the core ones.
            sdkJobActivity.InputOutputVariables = new Model.Rest.Activities.InputOutputVariables();
            // Input variables are converted into the new container's InputVariables collection.
            sdkJobActivity.InputOutputVariables.InputVariables.ConvertToRestSdk(
                jobActivity.InputOutputVariables.InputVariables);
            // Output variables go through the same conversion into OutputVariables.
            sdkJobActivity.InputOutputVariables.OutputVariables.ConvertToRestSdk(
                jobActivity.InputOutputVariables.OutputVariables);
            return sdkJobActivity;
        }

        /// <summary>
        /// Maps the core next-activity result into the REST shape, building the public id from the
        /// job, embedded-process and node fields.
        /// </summary>
        private NextActivity GetNextActivityDetails(Model.Activities.NextActivity nextActivity)
        {
            // The associated file and the FoundActivity flag are copied as they are.
            var sdkNextActivity = new NextActivity
            {
                AssociatedFile = nextActivity.AssociatedFile,
                FoundActivity = nextActivity.FoundActivity
            };
            // NodeId is narrowed with an explicit short cast before it goes into the identity.
            var activityId = new JobActivityIdentity()
            {
                JobId = nextActivity.JobId,
                EmbeddedProcessCount = nextActivity.EmbeddedProcessCount,
                NodeId = (short)nextActivity.NodeId
            };
            // The id is built through the same helper as for taken and pending activities.
            sdkNextActivity.JobActivityId = JobActivityHelper.BuildJobActivityId(activityId);
            return sdkNextActivity;
        }

        /// <summary>
        /// Converts each id string to a core identity in order. Duplicates are kept as separate
        /// entries, and whatever GetJobActivityIdentity returns, null included, is added, which the
        /// caller's empty-or-null check then inspects.
        /// </summary>
        private JobActivityIdentityCollection GetJobActivityIdentities(StringCollection jobActivityIdentities)
        {
            var coreJobActivityIdentityCollectiion = new JobActivityIdentityCollection();
            // If the list itself is null, foreach throws NullReferenceException, which
            // ReassignActivities' catch turns into an error response.
            foreach (var jobActivityIdentity in jobActivityIdentities)
            {
                JobActivityIdentity coreJobActivityIdentity = JobActivityHelper.GetJobActivityIdentity(jobActivityIdentity);
                coreJobActivityIdentityCollectiion.Add(coreJobActivityIdentity);
            }

            // The list has one entry per input string.
            return coreJobActivityIdentityCollectiion;
        }
    }
}
