using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Text.RegularExpressions;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using Agility.Common.Validation;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Configuration;
using DalsaTix.Core.Activities;
using DalsaTix.Core.JsonPayload;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.JobEvents;
using DalsaTix.Core.Localization;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Queries;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Users;
using DalsaTix.Core.WorkQueueDefinitions;
using Galtarix.TaldeRo.Common.Diagnostics;
using Galtarix.TaldeRo.Common.EnumStrings;
using DalsaTix.Common;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    using WorkQueue = DalsaTix.Core.Model.Activities.WorkQueue;
    using JsonPayload = DalsaTix.Core.Model.Server.JsonPayload;
    using PerformanceCounter = Galtarix.TaldeRo.Common.Diagnostics.PerformanceCounter;
    using FieldFilterInfo = DalsaTix.Core.Model.VirtualFolders.FieldFilterInfo;

    /// <summary>
    /// Describes the activity service
    /// </summary>
    public partial class ActivityService : DefaultServiceBehavior, IActivityService
    {
        /// <summary>
        /// The method is used to Get the Work Queue with Query
        /// </summary>
        /// <param name="sessionId">Represents the token instance</param>
        /// <param name="useDefaultQuery">The input is TRUE if the method has to retrieve work queue by using default query.
        /// If the value is TRUE, the values of the arguments - queryIdentity and jobActivityFilter are ignored</param>
        /// <param name="queryIdentity">Represents the queryIdentity instance needs to be used to retrieve work queue details</param>
        /// <param name="jobActivityFilter">Represents the JobActivityFilter instance for specifying the filter conditions while retrieving
        /// the work queue details</param>
        /// <param name="doesQueryReturnCount">The Out paramater returns flag to boolean variable
        /// A boolean value, specifies whether to return the total count of activities returned by
        /// the query as a separate element</param>
        /// <param name="getWorkQueueCount">True if we need to fetch the Total count for the activity</param>
        /// <returns>An instance of the WorkQueue
        /// The detailed description of the Work queue instance is as follows:
        /// This object includes the list of job activities along with the assigned process instance id and node id</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification = "Ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
            Justification = "Ok")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used",
            Justification = "need to use default parameters")]
#pragma warning disable CS1572 // XML comment has a param tag, but there is no parameter by that name
        public WorkQueue GetWorkQueueWithQuery(string sessionId, bool useDefaultQuery, QueryIdentity queryIdentity, 
            JobActivityFilter jobActivityFilter,
            ref bool doesQueryReturnCount, bool getWorkQueueCount = false)
#pragma warning restore CS1572 // XML comment has a param tag, but there is no parameter by that name
        {
            // The filter comes from one of three sources in this order: the caller's default queue
            // query, a saved query named by id or name, or the ad-hoc filter. Whatever is chosen
            // is then read, shaped and localised the same way.
            WorkQueue workQueue = new WorkQueue();
            try
            {
                //Validate and get session instance
                SessionData sessionData = SessionValidator.Validate4(ref sessionId);
                Query query = null;

                bool isSystemCall = true;
                ResourceIdentity actualResourceIdentity = sessionData.ResourceIdentity;
                bool returnActivitiesCountInQuery = false;

                if (jobActivityFilter != null)
                {
                    // This has effect only on the ad-hoc path. On the default and saved paths the
                    // filter is replaced below and GetActivityCount sets the flag instead.
                    jobActivityFilter.GetQueryActivitiesCount = getWorkQueueCount;
                    returnActivitiesCountInQuery = getWorkQueueCount;
                }

                if (useDefaultQuery)
                {
                    // Get the default query using querybuilder
                    // Query will be a QueueType Query as part of the investigation of 263444
                    var queryReader = new QueryReader();
                    QueryIdentity defaultQueryIdentity = queryReader.GetDefaultQuery(sessionData.ResourceIdentity, QueryType.QueueType);
                    query = queryReader.GetQuery(defaultQueryIdentity, isSystemCall);

                    // The caller's filter is discarded here, and the default query's filter is
                    // used as stored, including its ResourceId.
                    jobActivityFilter = query.Data.WorkQueueFilter;
                    if (jobActivityFilter != null)
                    {
                        returnActivitiesCountInQuery = GetActivityCount(query.Data.ReturnQueryTotal, jobActivityFilter, getWorkQueueCount);
                    }
                }
                else
                {
                    if (queryIdentity != null &&
                        (!string.IsNullOrEmpty(queryIdentity.Id) || !string.IsNullOrEmpty(queryIdentity.Name)))
                    {
                        // set query data/columns
                        var reader = new QueryReader();
                        query = reader.GetQuery(queryIdentity, isSystemCall);
                        GetQueryPermissionTypeForResource(sessionId, sessionData.ResourceIdentity, query);

                        jobActivityFilter = query.Data.WorkQueueFilter;
                        if (jobActivityFilter != null)
                        {
                            if (query.QueryType != QueryType.CaseWorkType)
                            {
                                // For queue queries the caller's resource replaces the one stored
                                // with the query, so the stored resource never decides whose queue
                                // is read. CaseWorkType queries keep the stored resource.
                                jobActivityFilter.ResourceId = actualResourceIdentity;
                            }
                            returnActivitiesCountInQuery = GetActivityCount(query.Data.ReturnQueryTotal, jobActivityFilter, getWorkQueueCount);
                        }
                    }
                    else
                    {
                        // An ad-hoc filter is required, and MaxActivitiesCount must be zero or
                        // more. ResourceId and WorkQueueDefinition are dereferenced below, so they
                        // must be set too.
                        ArgumentValidator.ValidateForNotNull("jobActivityFilter", jobActivityFilter);
                        ArgumentValidator.ValidateNumberForNegative("MaxActivitiesCount", jobActivityFilter.MaxActivitiesCount);

                        // System sessions may read any resource's queue without the membership
                        // check.
                        if (!SessionValidator.IsSystemSession(sessionId))
                        {
                            // This piece of code will set the group details only
                            // if the value is not already set using other web service methods
                            bool resourceExist = false;

                            // Reading another resource's queue is allowed only if that resource is
                            // one of the caller's runtime associated groups. The lookup is skipped
                            // for the caller's own id or an empty id. The comparison is ordinal,
                            // so ids must match exactly, case included.
                            if (string.CompareOrdinal(sessionData.ResourceIdentity.Id, jobActivityFilter.ResourceId.Id) != 0 && !string.IsNullOrEmpty(jobActivityFilter.ResourceId.Id))
                            {
                                ResourceSummaryCollection resources = new ResourceReader().GetRuntimeAssociatedGroups(sessionData.ResourceIdentity);
                                // AssociatedGroups is set only on this branch. Own-queue and
                                // system-session reads leave it as the caller sent it.
                                jobActivityFilter.AssociatedGroups = resources;
                                foreach (ResourceSummary resource in resources)
                                {
                                    if (string.CompareOrdinal(resource.Identity.Id, jobActivityFilter.ResourceId.Id) == 0)
                                    {
                                        resourceExist = true;
                                        break;
                                    }
                                }
                                if (!resourceExist)
                                {
                                    // Raised as a user exception and then turned into a fault by
                                    // the catch below.
                                    throw ExceptionHandler.CreateUserException(ErrorCode.WorkQueueUserNotMember, null);
                                }
                            }

                        }
                    }
                }

                UpdateDatesForJobActivityFilter(jobActivityFilter);

                // we need to pull up the definition fields here and pass them to the activity reader - so they can be correctly retrieved
                WorkQueueDefinitionFieldCollection workqueueDefinitionFields = null;
                WorkQueueDefinitionIdentity workQueueDefinitionIdentity = null;
                // Definition fields are loaded only when the filter names a definition by id.
                // Without one, no date conversion happens and WorkQueueFields stays unset.
                if (jobActivityFilter.WorkQueueDefinition.Identity != null
                    && !string.IsNullOrEmpty(jobActivityFilter.WorkQueueDefinition.Identity.Id))
                {
                    workQueueDefinitionIdentity = jobActivityFilter.WorkQueueDefinition.Identity;
                    workqueueDefinitionFields = new WorkQueueDefinitionReader().GetFieldDetailsForDefinition(jobActivityFilter.WorkQueueDefinition.Identity);

                    if (jobActivityFilter.FieldFilter != null && jobActivityFilter.FieldFilter.Filter != null && jobActivityFilter.FieldFilter.Filter.Count > 0)
                    {
                        // Convert values of all filters from json date (if found) to the server specific date-time format
                        foreach (FieldFilterInfo fieldFilter in jobActivityFilter.FieldFilter.Filter)
                        {
                            //Using local variable since anonymous method doesn't accepts a parameter for WorkQueueDefinitionFieldCollection.Find method 
                            string filterId = fieldFilter.Id;
                            WorkQueueDefinitionField workQueueDefinitionField = null;
                            // Matches a field by exact name, and only when the filter value is
                            // non-empty, so empty values are never converted. The first matching
                            // field wins.
                            workQueueDefinitionField = workqueueDefinitionFields.Find(
                            delegate (WorkQueueDefinitionField item)
                            {
                                return item.Name.Equals(filterId, StringComparison.Ordinal) && !string.IsNullOrEmpty(fieldFilter.Value as string);
                            });

                            if (workQueueDefinitionField != null)
                            {
                                if (workQueueDefinitionField.FieldType == VariableType.Date || workQueueDefinitionField.FieldType == VariableType.DateTime)
                                {
                                    // The value is rewritten on the filter object itself, so the
                                    // caller's filter keeps the converted value afterwards.
                                    fieldFilter.Value = DateHelper.ConvertJsonDateStringToDateTime(fieldFilter.Value);
                                }
                            }
                        }
                    }
                }


                if (jobActivityFilter.GetQueryActivitiesCount)
                {
                    jobActivityFilter.UseMachineName = false;
                }

                // Retrieve the work queue with the specified filters
                workQueue = new ActivityReader().GetWorkQueue(sessionData.ResourceIdentity, jobActivityFilter);

                // Set only when the read succeeds; on failure the ref argument keeps the caller's
                // value. On the query paths it reports the query's ReturnQueryTotal, not whether a
                // count was fetched. On the ad-hoc path it echoes getWorkQueueCount.
                doesQueryReturnCount = returnActivitiesCountInQuery;

                // An ad-hoc request carries no column layout, so only a default or saved query
                // supplies Columns.
                if (query != null)
                {
                    workQueue.Columns = query.Data.Columns;
                }

                if (workqueueDefinitionFields != null)
                {
                    workQueue.WorkQueueFields = new WorkQueueDefinitionFieldSummaryCollection();
                    foreach (WorkQueueDefinitionField workQueueDefinitionField in workqueueDefinitionFields)
                    {

                        workQueue.WorkQueueFields.Add(new WorkQueueDefinitionFieldSummary()
                        {
                            Identity = new WorkQueueDefinitionFieldIdentity()
                            {
                                Name = workQueueDefinitionField.Name,
                                DisplayName = workQueueDefinitionField.DisplayName
                            },
                            FieldType = workQueueDefinitionField.FieldType
                        });
                    }
                }
                // Sessions logged on through the internal or transaction service get the work
                // queue unlocalised.
                if (sessionData != null
                    && sessionData.LogOnProtocol != LogOnProtocol.InternalService
                    && sessionData.LogOnProtocol != LogOnProtocol.TransactionService)
                {
                    // Localize work queue (fix for 119111)
                    LocalizationHelper.LocalizeWorkqueue(workQueue, workQueueDefinitionIdentity);
                }
            }
            catch (Exception ex)
            {
                // Every failure leaves as a fault, including the user exceptions raised above.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return workQueue;
        }

        /// <summary>
        /// The method is used to Get the Work Queue with Query
        /// This method calls GetWorkQueueWithQuery method, and gets the total count of activities returned by the query , only if
        /// the value of returnActivitiesCountInQuery is set to 0.If the value is not 0 it directly holds the count of the activities, 
        /// which is fetched in the first call
        /// </summary>
        /// <param name="sessionId">Represents the token instance</param>
        /// <param name="useDefaultQuery">The input is TRUE if the method has to retrieve work queue by using default query.
        /// If the value is TRUE, the values of the arguments - queryIdentity and jobActivityFilter are ignored</param>
        /// <param name="queryIdentity">Represents the queryIdentity instance needs to be used to retrieve work queue details</param>
        /// <param name="jobActivityFilter">Represents the JobActivityFilter instance for specifying the filter conditions while retrieving
        /// the work queue details</param>
        /// <returns>An instance of the WorkQueue
        /// The detailed description of the Work queue instance is as follows:
        /// This object includes the list of job activities along with the assigned process instance id and node id</returns>
        public WorkQueue GetWorkQueueWithQuery2(string sessionId, bool useDefaultQuery, 
            QueryIdentity queryIdentity,
            JobActivityFilter jobActivityFilter)
        {
            // Calls GetWorkQueueWithQuery up to twice: once for the activities and, only if a
            // total is wanted, once more for the count.
            WorkQueue workQueue = null;
            bool getWorkqueueCount = false;
            try
            {
             
                // flag to see if activity count is required to be taken in GetCount methods.
                if (jobActivityFilter != null)
                {
                    // Captured before the first pass, which resets GetQueryActivitiesCount on a
                    // caller's filter to false because it passes getWorkQueueCount as false.
                    getWorkqueueCount = jobActivityFilter.GetQueryActivitiesCount;
                }

                bool returnActivitiesCountInQuery = false;
                // The first pass fetches only the activity list. Passing false keeps the count off
                // on every path, through the assignment on the ad-hoc path and through
                // GetActivityCount on the query paths.
                workQueue = GetWorkQueueWithQuery(sessionId, useDefaultQuery, queryIdentity, jobActivityFilter, 
                    ref returnActivitiesCountInQuery, false);

                // Activity count is -1 by defaut.
                // if activity count is default or NOT required  then don't call again
                workQueue.TotalActivityCount = -1;

                // Restore the original filter value
                if (jobActivityFilter != null)
                {
                    // Restores the caller's flag so the condition below sees it and the caller's
                    // object keeps the value it came in with.
                    jobActivityFilter.GetQueryActivitiesCount = getWorkqueueCount;
                }

                // if activity count is required then call again.
                if ((jobActivityFilter != null && jobActivityFilter.GetQueryActivitiesCount) ||
                    (jobActivityFilter == null && returnActivitiesCountInQuery))
                {
                    // return the activities run first time, IGNORING the activity count
                    // run query again to get the activity count
                    WorkQueue workQueueStatusCount = GetWorkQueueWithQuery(sessionId, useDefaultQuery, queryIdentity, jobActivityFilter, ref returnActivitiesCountInQuery, true);

                    // Only the total is taken from the second pass and its activity list is
                    // dropped, so a counted request reads the queue twice.
                    if (workQueueStatusCount.TotalActivityCount != -1)
                    {
                        // copy the total activity count, but NOT the list of activities
                        workQueue.TotalActivityCount = workQueueStatusCount.TotalActivityCount;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return workQueue;
        }

        /// <summary>
        /// The method is used to Get the activity summary
        /// </summary>
        /// <param name="sessionId">Represents the token instance</param>
        /// <param name="queryIdentity">Unique identity of the Query.</param>
        /// <param name="groupByField">The value against which the aggregate function will be applied</param> 
        /// <returns>A collection of JobActivitiesSummary
        /// The detailed description of the JobActivitiesSummary collection is as follows:
        /// This object includes the value of the group by field (Eg. Job Status, Activity Status etc.)
        /// and the count of the root jobs for which that job status exists in the DB.</returns>
        public ActivitiesSummaryResults GetActivitiesSummaryWithQuery(string sessionId, QueryIdentity queryIdentity, ActivityField groupByField)
        {
            JobActivitiesSummaryCollection jobActivitiesSummaryCollection = new JobActivitiesSummaryCollection();

            // These checks run outside the try, so their failures are not converted by
            // ProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("groupByField", groupByField);
            ArgumentValidator.ValidateForNotNull("queryIdentity", queryIdentity);

            try
            {
                //Validate and get session instance
                SessionData sessionData = SessionValidator.Validate4(ref sessionId);
                ResourceIdentity resourceIdentity = sessionData.ResourceIdentity;

                // Get the Filter Properties from Query
                bool isSystemCall = true;
                Query query = null;
                JobActivityFilter jobActivityFilter = null;

                var queryReader = new QueryReader();
                query = queryReader.GetQuery(queryIdentity, isSystemCall);
                jobActivityFilter = query.Data.WorkQueueFilter;
                // Only queue and case-work queries can be summarised. Other query types are
                // rejected after loading.
                if (query.QueryType != QueryType.QueueType && query.QueryType != QueryType.CaseWorkType)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.OnlyWorkQueueQueryAreSupported, null);
                }

                // Its result is discarded, so only its side effects or exceptions matter here.
                GetQueryPermissionTypeForResource(sessionId, sessionData.ResourceIdentity, query);

                // For queue queries the caller's resource replaces the one saved with the query.
                if (query.QueryType != QueryType.CaseWorkType)
                {
                    /*
                     * Covers all cases for work queue query except the system queue cases
                     */
                    jobActivityFilter.ResourceId = resourceIdentity;
                }
                else
                {
                    /*
                     * Covers the case for system queue. Essentially, we are trying to ignore the ResourceId
                     * filter, while fetching activities from a system queue.
                     * 
                     * BUG in the current code that is triggered while fetching the Job Process rag.
                     * In this case, the ProcessIntanceId is set to zero (0) rather than a proper id. If you try
                     * look into the underlying routine, that routine considers a 0 value as
                     * well. This puts queue activities of other users as well - which is not the intention of this call.
                     * 
                     * with the NEW code below:
                     * The ReturnJobRag is set to true - such that the query does not include the ProcessInstanceId filter
                     * in the query. Since, we are checking for summaries of all processes - the ProcessInstanceId filter
                     * should be blank.
                     *
                     * Handle in case is a system query
                     */
                    jobActivityFilter.ReturnJobRag = true;
                }

                // This is the same object, not a copy, so the flag below is set on
                // jobActivityFilter.
                JobActivityFilter activityFilter = jobActivityFilter;

                // Set if system query in activity filter
                activityFilter.IsSystemQuery = ((queryIdentity != null ? queryIdentity.QueryType == QueryType.CaseWorkType : false) ||
                        (query != null ? query.QueryType == QueryType.CaseWorkType : false));

                if (query.QueryType == QueryType.CaseWorkType && jobActivityFilter.CompletedWork)
                {
                    // For system queue queries, Completed Resource Filter is also used while Resource Filter is maintained 
                    // for all other queue types. Following code assigns Completed Resource Filter to Assigned Resource Filter
                    // so that correct query condition is generated internally
                    //
                    // NOTE : If Resource Filter of a system queue is defined as 'Single User' with property 
                    // 'Completed Resource' value as Rest Of The World then internal query looks like -
                    //
                    // where (COMPLEXACTIVITY."COMPLETEDRESOURCEID" = hextoraw('XXX')) and 
                    // (COMPLEXACTIVITY."ASSIGNEDRESOURCEID" = hextoraw('ZZZ'))
                    //
                    // Here  hextoraw('ZZZ') is the resource identity of current user and not of Rest of The World
                    // Thats why to ensure correct query handling following code is added
                    jobActivityFilter.AssignedResourceFilter = jobActivityFilter.CompletedResourceFilter;
                }

                // Check our Group by field to see whether it is a "Priority"
                // if so - we need to convert if it is "PriorityText" - to "Priortity"
                if (groupByField.FieldType == ActivityStandardField.Priority)
                {
                    UpdateGroupByFieldBasedOnPriorityType(groupByField, jobActivityFilter);
                }

                // Validate a query to see if all the data is valid, for example, Execution Start Date Time
                // cannot use Created On Date Time
                ValidateQueryGroupByField(groupByField, query.QueryType, jobActivityFilter);

                // Update the time portion in the ToDateTime fields
                UpdateDatesForJobActivityFilter(jobActivityFilter);

                // Convert jobActivityFilter to JobActivitySummaryFilter and add the required properties
                // used in query now
                JobActivitySummaryFilter jobActivitySummaryFilter = ConvertJobActivityFilterToJobActivitySummaryFilter(groupByField, jobActivityFilter);

                jobActivitiesSummaryCollection = GetActivitiesSummary(sessionId, jobActivitySummaryFilter);

                if (sessionData != null
                    && sessionData.LogOnProtocol != LogOnProtocol.InternalService
                    && sessionData.LogOnProtocol != LogOnProtocol.TransactionService)
                {
                    // Localize JobActivitiesSummaryCollection
                    LocalizationHelper.LocalizeJobActivities(jobActivitiesSummaryCollection, groupByField);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            // Runs after the try, so a value that cannot be converted to Int32 is not turned into
            // a fault. A null value counts as 0 and an empty collection gives 0. For example,
            // aggregates 3, 5 and 0 give TotalCount 8.
            int totalCount = 0;
            foreach (JobActivitiesSummary jobActivitiesSummary in jobActivitiesSummaryCollection)
            {
                totalCount += Convert.ToInt32(jobActivitiesSummary.AggregateValue, CultureInfo.InvariantCulture);
            }
            return new ActivitiesSummaryResults() { QueryResults = jobActivitiesSummaryCollection, TotalCount = totalCount };
        }

        /// <summary>
        /// Requires only a valid session. No session data is passed to the generator, so the
        /// payload depends only on the arguments.
        /// </summary>
        public JsonPayload GenerateSdkJsonPayload(string sessionId, string methodName, ProcessIdentity processIdentity, Int16 nodeId, CaseIdentity associatedCaseIdentity)
        {
            JsonPayload jsonPayload = null;
            try
            {
                //Validate and get session instance
                SessionValidator.Validate(ref sessionId);
                JsonPayloadGenerator jsonPayloadGenerator = new JsonPayloadGenerator();
                jsonPayload = jsonPayloadGenerator.GenerateSdkJsonPayloadForActivity(methodName, processIdentity, nodeId, associatedCaseIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return jsonPayload;
        }

        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "1#", Justification = "Relative URL, fine as per SDK request")]
        public JsonPayload GenerateRestSdkJsonPayload(string sessionId, string serviceUrl, ProcessIdentity processIdentity, Int16 nodeId, CaseIdentity associatedCaseIdentity)
        {
            JsonPayload jsonPayload = null;
            try
            {
                //Validate and get session instance
                SessionValidator.Validate(ref sessionId);
                JsonPayloadGenerator jsonPayloadGenerator = new JsonPayloadGenerator();
                jsonPayload = jsonPayloadGenerator.GenerateRestSdkJsonPayloadForActivity(serviceUrl, processIdentity, nodeId, associatedCaseIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return jsonPayload;
        }

        /// <summary>
        /// The method is used to Get the activity summary with given Query + MergedFilterOverride
        /// </summary>
        /// <param name="sessionId">Represents the token instance</param>
        /// <param name="queryIdentity">Unique identity of the Query.</param>
        /// <param name="groupByField">The value against which the aggregate function will be applied</param>         
        /// <param name="activityFilterOverride">Mege ActivityFilter properties to saved Query Properties</param>
        /// <returns>A collection of JobActivitiesSummary
        /// The detailed description of the JobActivitiesSummary collection is as follows:
        /// This object includes the value of the group by field (Eg. Job Status, Activity Status etc.)
        /// and the count of the root jobs for which that job status exists in the DB.</returns>
        public ActivitiesSummaryResults GetActivitiesSummaryWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity,
            DalsaTix.Core.Model.Activities.ActivityField groupByField, JobActivityFilterOverride activityFilterOverride)
        {
            JobActivitiesSummaryCollection jobActivitiesSummaryCollection = new JobActivitiesSummaryCollection();

            // validations
            ArgumentValidator.ValidateForNotNull("groupByField", groupByField);
            ArgumentValidator.ValidateForNotNull("queryIdentity", queryIdentity);

            try
            {
                //Validate and get session instance
                SessionData sessionData = SessionValidator.Validate4(ref sessionId);
                ResourceIdentity resourceIdentity = sessionData.ResourceIdentity;

                // Get the Filter Properties from Query
                bool isSystemCall = true;
                Query query = null;
                JobActivityFilter jobActivityFilter = null;

                var queryReader = new QueryReader();
                query = queryReader.GetQuery(queryIdentity, isSystemCall);
                jobActivityFilter = query.Data.WorkQueueFilter;

                // The override is merged before the type check, so an unsupported query still goes
                // through the merge before it is rejected.
                MergeActivityFilters(activityFilterOverride, jobActivityFilter, query.QueryType);

                if (query.QueryType != QueryType.QueueType && query.QueryType != QueryType.CaseWorkType)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.OnlyWorkQueueQueryAreSupported, null);
                }

                GetQueryPermissionTypeForResource(sessionId, sessionData.ResourceIdentity, query);

                // This runs after the merge, so for queue queries the caller's resource replaces
                // any ResourceId from the saved query or the override.
                if (query.QueryType != QueryType.CaseWorkType)
                {
                    /*
                     * Covers all cases for work queue query except the system queue cases
                     */
                    jobActivityFilter.ResourceId = resourceIdentity;
                }
                else
                {
                    /*
                     * Covers the case for system queue. Essentially, we are trying to ignore the ResourceId
                     * filter, while fetching activities from a system queue.
                     * 
                     * BUG in the current code that is triggered while fetching the Job Process rag.
                     * In this case, the ProcessIntanceId is set to zero (0) rather than a proper id. If you try
                     * look into the underlying routine, that routine considers a 0 value as
                     * well. This puts queue activities of other users as well - which is not the intention of this call.
                     * 
                     * with the NEW code below:
                     * The ReturnJobRag is set to true - such that the query does not include the ProcessInstanceId filter
                     * in the query. Since, we are checking for summaries of all processes - the ProcessInstanceId filter
                     * should be blank.
                     *
                     * Handle in case is a system query
                     */
                    jobActivityFilter.ReturnJobRag = true;
                }

                // This is the same object, not a copy, so the flag below is set on
                // jobActivityFilter.
                JobActivityFilter activityFilter = jobActivityFilter;


                // Set if system query in activity filter
                activityFilter.IsSystemQuery = ((queryIdentity != null ? queryIdentity.QueryType == QueryType.CaseWorkType : false) ||
                        (query != null ? query.QueryType == QueryType.CaseWorkType : false));

                if (query.QueryType == QueryType.CaseWorkType && jobActivityFilter.CompletedWork)
                {
                    // For system queue queries, Completed Resource Filter is also used while Resource Filter is maintained 
                    // for all other queue types. Following code assigns Completed Resource Filter to Assigned Resource Filter
                    // so that correct query condition is generated internally
                    //
                    // NOTE : If Resource Filter of a system queue is defined as 'Single User' with property 
                    // 'Completed Resource' value as Rest Of The World then internal query looks like -
                    //
                    // where (COMPLEXACTIVITY."COMPLETEDRESOURCEID" = hextoraw('XXX')) and 
                    // (COMPLEXACTIVITY."ASSIGNEDRESOURCEID" = hextoraw('ZZZ'))
                    //
                    // Here  hextoraw('ZZZ') is the resource identity of current user and not of Rest of The World
                    // Thats why to ensure correct query handling following code is added
                    jobActivityFilter.AssignedResourceFilter = jobActivityFilter.CompletedResourceFilter;
                }

                // Check our Group by field to see whether it is a "Priority"
                // if so - we need to convert if it is "PriorityText" - to "Priortity"
                if (groupByField.FieldType == ActivityStandardField.Priority)
                {
                    UpdateGroupByFieldBasedOnPriorityType(groupByField, jobActivityFilter);
                }

                // Validate a query to see if all the data is valid, for example, Execution Start Date Time
                // cannot use Created On Date Time

                ValidateQueryGroupByField(groupByField, query.QueryType, jobActivityFilter);

                // Update the time portion in the ToDateTime fields
                UpdateDatesForJobActivityFilter(jobActivityFilter);

                // Convert jobActivityFilter to JobActivitySummaryFilter and add the required properties
                // used in query now
                JobActivitySummaryFilter jobActivitySummaryFilter = ConvertJobActivityFilterToJobActivitySummaryFilter(groupByField, jobActivityFilter);

                jobActivitiesSummaryCollection = GetActivitiesSummary(sessionId, jobActivitySummaryFilter);

                if (sessionData != null
                    && sessionData.LogOnProtocol != LogOnProtocol.InternalService
                    && sessionData.LogOnProtocol != LogOnProtocol.TransactionService)
                {
                    // Localize JobActivitiesSummaryCollection
                    LocalizationHelper.LocalizeJobActivities(jobActivitiesSummaryCollection, groupByField);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            // Runs after the try, so a value that cannot be converted to Int32 is not turned into
            // a fault. A null value counts as 0 and an empty collection gives 0.
            int totalCount = 0;
            foreach (JobActivitiesSummary jobActivitiesSummary in jobActivitiesSummaryCollection)
            {
                totalCount += Convert.ToInt32(jobActivitiesSummary.AggregateValue, CultureInfo.InvariantCulture);
            }
            return new ActivitiesSummaryResults() { QueryResults = jobActivitiesSummaryCollection, TotalCount = totalCount };
        }

        /// <summary>
        /// The service method is used to updates the OnHold activity to previous activity status
        /// </summary>
        /// <param name="sessionId">Represents an identity of the session</param>
        /// <param name="liveActivity">The liveActivity to be updated</param>
        public void UpdateOnHoldActivityToPreviousStatus(string sessionId, LiveActivity liveActivity)
        {
            // validations
            ArgumentValidator.ValidateForNotNull("liveActivity", liveActivity);

            try
            {
                //Validate and get session instance
                SessionValidator.Validate(ref sessionId);

                ActivityWriter writer = new ActivityWriter();

                JobActivityIdentity jobActIdentity = liveActivity.Identity;
                JobReader jobReader = new JobReader();
                // The job's status is read from storage using the job id, embedded-process count
                // and sub-job id taken from the activity's identity.
                short jobStatus = jobReader.GetJobStatus(new JobIdentity() { Id = jobActIdentity.JobId, EmbeddedProcessCount = jobActIdentity.EmbeddedProcessCount, SubJobId = jobActIdentity.SubJobId });

                // if the job state is Processing then the activity always will be set to Pending and once activity will start from 
                // API-URL it will be changed to Processing
                bool computeHoldJobs = false;

                // For a running job only the stored previous status changes: Hold or Error are
                // kept and anything else becomes Active. The current status is not written, and no
                // history is recorded on this branch.
                if (jobStatus == (short)JobStatus.Running)
                {
                    if (liveActivity.PreviousActivityStatus == LiveActivityStatus.OnHold || liveActivity.PreviousActivityStatus == LiveActivityStatus.Error)
                    {
                        liveActivity.PreviousActivityStatus = liveActivity.PreviousActivityStatus;
                    }
                    else
                    {
                        liveActivity.PreviousActivityStatus = LiveActivityStatus.Active;
                    }
                    writer.UpdateLiveActivityPreviousStatus(jobActIdentity, liveActivity.PreviousActivityStatus);
                }
                else if (liveActivity.PreviousActivityStatus == LiveActivityStatus.Disabled)
                {
                    LiveActivityCollection liveActs = new LiveActivityCollection();
                    liveActs.Add(liveActivity);

                    JobEventsHelper jobEventHelper = new JobEventsHelper() { };

                    // The liveactivity passed will have previous status as Availabale(8) and an attempt will be made to ensure it's previous status is proper
                    jobEventHelper.ReevaluateActivitiesPrecondition(jobActIdentity.JobId, liveActs, true);
                    // The liveactivity is now updated and will be in the correct previous state: so do NOT write Disbaled into the DB!
                    writer.UpdateLiveActivityStatus(jobActIdentity, liveActs[0].ActivityStatus);

                    // disabled goes straight to active - so post this vote here
                    if (liveActs[0].ActivityStatus == LiveActivityStatus.Active)
                    {
                        computeHoldJobs = true;
                    }
                }
                else
                {
                    // Any other previous status is restored as the current status without change.
                    writer.UpdateLiveActivityStatus(jobActIdentity, liveActivity.PreviousActivityStatus);
                    if (liveActivity.PreviousActivityStatus == LiveActivityStatus.Active)
                    {
                        // Update the liveActivity object with new details 
                        // To handle the revert activity status change
                        liveActivity.ActivityStatus = LiveActivityStatus.Active;

                        computeHoldJobs = true;
                    }
                }

                // post process - update the tenant table if it's included
                if (computeHoldJobs && liveActivity.Automatic)
                {
                    if (GlobalSettings.ShouldRecordActivityHistory())
                    {
                        LiveActivityCollection liveActivities = new LiveActivityCollection();
                        liveActivities.Add(liveActivity);
                        // add the required information to the tenanthistory tables
                        new TenantActivityHistoryProcessor().AddTenantActHistoryForActivities(liveActivities, ApplicationSettings.TenantCode,
                        GlobalSettings.MachineName, ApplicationSettings.DeploymentName, ApplicationSettings.EnvironmentName);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure leaves as a fault. The null check on liveActivity runs before the
                // try and is not converted.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Sets the locked-activities counter for userless or microwork lock requests to the size
        /// of the given collection. Other activity types leave every counter untouched.
        /// </summary>
        private void SetPerformanceCounters(LockActivitiesFilter activityFilter, LockedActivityCollection lockedActivityCollection)
        {
            PerformanceCounterString performanceCounter = PerformanceCounterString.None;
            // ActivityType is an int. Values other than the two cases leave performanceCounter as
            // None.
            switch ((AutomaticType)activityFilter.ActivityType)
            {
                case AutomaticType.Userless:
                    performanceCounter = PerformanceCounterString.TenantLockedUserlessActivitiesCount;
                    break;
                case AutomaticType.MicroWork:
                    performanceCounter = PerformanceCounterString.TenantLockedMicroWorkCount;
                    break;
            }

            if (activityFilter.ActivityType != (int)AutomaticType.NotAutomated)
            {
                // HasFlag is true when every bit of the given value is set in the value chosen
                // above.
                if (performanceCounter.HasFlag(PerformanceCounterString.TenantLockedUserlessActivitiesCount))
                {
                    // Single-tenant deployments write the default counter instance. Multitenant
                    // ones write a tenant-specific instance, and only when multitenant counters
                    // are enabled; otherwise nothing is set.
                    if (!ApplicationSettings.IsMultitenantDeployment)
                    {
                        using (PerformanceCounter lockedActivitiesCounter = PerformanceCounters.CreateCounter(
                                performanceCounter, PerformanceCounterString.LockedActivities))
                        {
                            SetLockedAutoActivitiesCounter(lockedActivityCollection, lockedActivitiesCounter);
                        }

                    }
                    else if (DalsaTix.Common.Utilities.PerformanceCounter.DoMultiTenantedPerformanceCounters())
                    {
                        using (PerformanceCounter lockedActivitiesCounter = PerformanceCounters.CreateCounter(
                            performanceCounter, PerformanceCounterString.LockedActivities, PerformanceCounters.GetTenantSpecificPerformanceCounterInstance(
                                ApplicationSettings.TenantCode, ApplicationSettings.EnvironmentName, ApplicationSettings.IsMultitenantDeployment)))
                        {
                            SetLockedAutoActivitiesCounter(lockedActivityCollection, lockedActivitiesCounter);
                        }
                    }
                }
                else if (performanceCounter.HasFlag(PerformanceCounterString.TenantLockedMicroWorkCount))
                {
                    // Microwork always uses the default counter instance, whether or not the
                    // deployment is multitenant.
                    using (PerformanceCounter lockedActivitiesCounter = PerformanceCounters.CreateCounter(
                            performanceCounter, PerformanceCounterString.LockedActivities))
                    {
                        SetLockedAutoActivitiesCounter(lockedActivityCollection, lockedActivitiesCounter);
                    }
                }
            }
        }

        private void SetLockedAutoActivitiesCounter(LockedActivityCollection lockedActivityCollection,
                                                   PerformanceCounter lockedAutoActivitesCounter)
        {
            if (lockedActivityCollection != null)
            {
                // The counter is set to the count, not added to. A null collection sets it to 0.
                lockedAutoActivitesCounter.Value = lockedActivityCollection.Count;
            }
            else
            {
                lockedAutoActivitesCounter.Value = 0;
            }
        }

        /// <summary>
        /// Returns returnQueryTotal, and leaves the filter's GetQueryActivitiesCount true only when
        /// both the query and the caller want a count; any earlier value of the flag is
        /// overwritten. For example, query true and caller false returns true with the flag false;
        /// both true returns true with the flag true; query false returns false with the flag
        /// false, whatever the caller asked.
        /// </summary>
        private bool GetActivityCount(bool returnQueryTotal, JobActivityFilter jobActivityFilter, bool getActivitiesCount)
        {
            bool returnActivitiesCountInQuery = false;
            jobActivityFilter.GetQueryActivitiesCount = returnQueryTotal;
            if (jobActivityFilter.GetQueryActivitiesCount)
            {
                returnActivitiesCountInQuery = true;
            }

            jobActivityFilter.GetQueryActivitiesCount = false;
            if (getActivitiesCount)
            {
                if (returnActivitiesCountInQuery)
                {
                    jobActivityFilter.GetQueryActivitiesCount = true;
                }
            }
            return returnActivitiesCountInQuery;
        }
    }
}
