using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ServiceModel.Activation;
using System.Web;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Activities;
using DalsaTix.Core.CaseProcesses;
using DalsaTix.Core.CustomActivityType;
using DalsaTix.Core.Email;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Localization;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Queries;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;
using DalsaTix.Core.WorkQueueDefinitions;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Jobs;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    using WorkQueue = DalsaTix.Core.Model.Activities.WorkQueue;
    using FieldFilterInfo = DalsaTix.Core.Model.VirtualFolders.FieldFilterInfo;
    /// <summary>
    /// Activity Service.
    /// </summary>
    public partial class ActivityService : DefaultServiceBehavior, Model.Interfaces.Services.IActivityService
    {
        /// <summary>
        /// GetActivityEmailSettings - this Method should not be decorated with TelemetryEnabled attribute
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processIdentity"></param>
        /// <param name="nodeIdentity"></param>
        /// <param name="jobIdentity"></param>
        /// <returns></returns>
        /// <exception cref="DalsaTix.Common.ErrorHandling.ExceptionHandler"></exception>
        public ActivityNotification GetActivityEmailSettings(string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity, JobIdentity jobIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                // The arguments are checked before the session, so a null identity is reported
                // even when the session is invalid.
                SessionValidator.Validate(ref sessionId);
                var caseId = new JobReader().GetCaseIdForJob(jobIdentity);
                return new EmailProcessor().GetFormattedEmailSettings(processIdentity, nodeIdentity, jobIdentity.Id, caseId);
            }
            catch (Exception e)
            {
                // Any failure, including the argument checks, is returned as a fault.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// To get the activities with the Query passed.
        /// If the default query boolean is set, the default queue query of the current user is used and its filter replaces the filter passed in.
        /// Otherwise, if a query identity with an id or name is passed, the query is read from the db and its stored filter is used.
        /// If neither applies, the filter passed in is used; a null filter results in an error.
        /// </summary>
        /// <param name="sessionId">current session id</param>
        /// <param name="useDefaultQuery">UseDefaultQuery boolean to tell if the default query needs to be used to get the activity data. If this boolean is not set, this function will use the query passed in.</param>
        /// <param name="queryIdentity">query identity whose stored filter is to be used</param>
        /// <param name="jobActivityFilter">JobActivityFilter definition structure with all the filter criteria, sorting details and output properties that are required.</param>
        /// <param name="doesQueryReturnCount">Set to tell whether the total count was requested for this query.</param>
        /// <param name="forceGetTotalCount">True forces query service to set flag doesQueryReturnCount</param>
        /// <param name="getActivityCountOnly">If this boolean is set, the total count of activities is requested.</param>
        /// <param name="aggregateType">aggregateType -> Aggregate Type to be considered for the aggregate Function based on the type in the filter</param>
        /// <param name="aggregateStandardField">To use the fields for a particular standard field in the server database</param>
        /// <param name="aggregateMetadataField">For metadata field, we use this field to refer to a particular field in the worktype</param>
        /// <returns>This returns the job activities based on the query</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Needed")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Ok")]
        public JobActivities GetActivitiesWithQuery(string sessionId, bool useDefaultQuery, QueryIdentity queryIdentity, JobActivityFilter jobActivityFilter, ref bool doesQueryReturnCount, bool forceGetTotalCount, bool getActivityCountOnly = false, AggregateFunction aggregateType = AggregateFunction.None,
            ActivityStandardField aggregateStandardField = ActivityStandardField.None, string aggregateMetadataField = "")
        {
            // Returned only on success; every exception path throws instead.
            JobActivities returnList = new JobActivities();
            Query qryTemp = null;
            bool validateDefaultFilter = true;

            try
            {
                //  Validate Session
                var session = SessionValidator.Validate3(ref sessionId);
                ResourceIdentity resourceId = session.ResourceIdentity;

                bool returnTotal = false;
                
                //  Get the server settings that limit the activity rows to retrieve
                var serverReader = new ServerReader();
                var serverDataUsed = serverReader.GetServerDataUsedByServicesAndController();

                // Pass in the confguration to get activities counts
                if (jobActivityFilter != null)
                {
                    // forceGetTotalCount wins over getActivityCountOnly, and the filter flag and
                    // returnTotal always get the same value here. When a query is used, the
                    // branches below replace both.
                    jobActivityFilter.GetQueryActivitiesCount = forceGetTotalCount ? true : getActivityCountOnly;
                    returnTotal = forceGetTotalCount ? true : getActivityCountOnly;
                    // Caps the row limit at the server setting. For example, a request for 5000
                    // rows with a server maximum of 1000 runs with 1000.
                    if (jobActivityFilter.MaxActivitiesCount > serverDataUsed.MaxActivityRowsToRetrieve)
                    {
                        jobActivityFilter.MaxActivitiesCount = (int)serverDataUsed.MaxActivityRowsToRetrieve;
                    }
                    // Only a caller-supplied filter is validated here. A filter read from a stored
                    // query below does not pass through this check.
                    ValidateJobActivityFilter(jobActivityFilter);
                }

                //  If QueryId is blank and QueryName is not null
                //  Get QueryId from Repository
                if (!useDefaultQuery && queryIdentity != null && string.IsNullOrEmpty(queryIdentity.Id)
                        && !string.IsNullOrEmpty(queryIdentity.Name))
                {
                    new QueryReader().GetQueryId(queryIdentity);
                }

                if (useDefaultQuery)
                {
                    //  Use the default queue query of the current user and its filter
                    var qryReader = new QueryReader();
                    QueryIdentity defQueryId = qryReader.GetDefaultQuery(resourceId, QueryType.Queue);
                    qryTemp = qryReader.GetQuery(defQueryId, validateDefaultFilter);
                    // The default queue query's filter replaces the caller's filter, so the count
                    // flag and row cap applied above do not carry over. A query without a
                    // WorkQueueFilter leaves the filter null, which fails at the null check below.
                    jobActivityFilter = qryTemp.Data.WorkQueueFilter;

                    if (jobActivityFilter != null)
                    {
                        if (forceGetTotalCount)
                        {
                            returnTotal = true;
                            jobActivityFilter.GetQueryActivitiesCount = true;
                        }
                        else
                        {
                            // Without forceGetTotalCount, the decision goes to GetActivityCount,
                            // given the query's ReturnQueryTotal setting and getActivityCountOnly.
                            returnTotal = GetActivityCount(qryTemp.Data.ReturnQueryTotal, jobActivityFilter, getActivityCountOnly);
                        }
                    }
                }
                //  If Query is passed from the UI
                //  Get Query and Filter details from Repository using QueryId (as of 1.3)
                else if (queryIdentity != null)
                {
                    //  Only when a query id or name is passed
                    if (!string.IsNullOrEmpty(queryIdentity.Id) || !string.IsNullOrEmpty(queryIdentity.Name))
                    {
                        var qryReader = new QueryReader();
                        qryTemp = qryReader.GetQuery(queryIdentity, validateDefaultFilter);
                        // Set SecurityFlag and EditablePermissionType correctly
                        GetQueryPermissionTypeForResource(sessionId, resourceId, qryTemp);
                        if (qryTemp.Data.WorkQueueFilter != null)
                        {
                            qryTemp.Data.WorkQueueFilter.ReturnJobIds = true;
                        }


                        //  Get ActivityFilter
                        jobActivityFilter = qryTemp.Data.WorkQueueFilter;

                        if (jobActivityFilter != null)
                        {
                            if (qryTemp.QueryType != QueryType.System)
                            {
                                // Non-system queries are limited to the calling resource, whatever
                                // resource the stored filter holds.
                                jobActivityFilter.ResourceId = resourceId;
                            }
                            //Limit ActivityCount to the server maximum
                            if (jobActivityFilter.MaxActivitiesCount > serverDataUsed.MaxActivityRowsToRetrieve)
                            {
                                jobActivityFilter.MaxActivitiesCount = (int)serverDataUsed.MaxActivityRowsToRetrieve;
                            }

                            // For system queries on completed work, use the completed resource and date filters
                            if (qryTemp.QueryType == QueryType.System && jobActivityFilter.CompletedWork)
                            {
                                // The completed resource filter is copied in before the check
                                // below. For completed work, that check therefore tests the
                                // completed resource filter rather than the assigned one.
                                // Reordering these two blocks changes which system queries keep
                                // the resource restriction.
                                jobActivityFilter.AssignedResourceFilter = jobActivityFilter.CompletedResourceFilter;
                                jobActivityFilter.DueDateFilterType = jobActivityFilter.CompletedDateFilterType;
                            }

                            // System queries are only restricted to the logged in resource when the assigned resource filter says so
                            if (qryTemp.QueryType == QueryType.System && jobActivityFilter.AssignedResourceFilter != DynamicResourceFilterType.LoggedInResource)
                            {
                                jobActivityFilter.ResourceId = null;
                            }

                            if (forceGetTotalCount)
                            {
                                returnTotal = true;
                                jobActivityFilter.GetQueryActivitiesCount = true;
                            }
                            else
                            {
                                returnTotal = GetActivityCount(qryTemp.Data.ReturnQueryTotal, jobActivityFilter, getActivityCountOnly);
                            }
                        }
                    }
                }

                // Throws when no filter is left: either none was passed and no query was used, or
                // the query held none. A query identity with neither id nor name uses the caller's
                // filter as passed.
                ArgumentValidator.ValidateForNotNull("JobActivityFilter", jobActivityFilter);

                UpdateDatesForJobActivityFilter(jobActivityFilter);

                #region Convert json date to datetime if field type is DateTime

                //  1. Get WorkQueueDefinitionFields if field filter is not null and filter count > 0
                //  2. Match FieldFilterId with WorkQueueDefinitionField by name and convert to datetime if field type = date
                WorkQueueDefinitionFieldCollection fields = null;
                WorkQueueDefinitionIdentity wqDefinitionIdentity = null;
                if (jobActivityFilter.WorkQueueDefinition.Identity != null && !string.IsNullOrEmpty(jobActivityFilter.WorkQueueDefinition.Identity.Id))
                {
                    wqDefinitionIdentity = jobActivityFilter.WorkQueueDefinition.Identity;
                    //  1
                    fields =
                        new WorkQueueDefinitionReader().GetFieldDetailsForDefinition(jobActivityFilter.WorkQueueDefinition.Identity);

                    //  2
                    if (jobActivityFilter.FieldFilter != null && jobActivityFilter.FieldFilter.Filter != null &&
                        jobActivityFilter.FieldFilter.Filter.Count > 0)
                    {
                        foreach (FieldFilterInfo fieldFilter in jobActivityFilter.FieldFilter.Filter)
                        {
                            // The name match is ordinal, so it is case-sensitive. Filters with an
                            // empty value never match and are left unconverted.
                            WorkQueueDefinitionField field = fields.Find(item => item.Name.Equals(fieldFilter.Id, StringComparison.Ordinal) &&
                                                                                !String.IsNullOrEmpty(fieldFilter.Value as string));

                            // 32763 is the field type of a calculated DateTime field
                            if (field != null &&
                                (field.FieldType == VariableType.DateTime || (int)field.FieldType == 32763))
                            {
                                // The value is rewritten in place on the filter object. When no
                                // query was used, that is the caller's own object.
                                fieldFilter.Value = DateHelper.ConvertJsonDateStringToDateTime(fieldFilter.Value);
                            }
                        }
                    }
                }

                #endregion Convert json date to datetime if field type is DateTime

                //US14043 - Auto select case id if case number is not null or empty
                // This is used to get the case Id for an input case ref number.
                if (jobActivityFilter != null && jobActivityFilter.Case != null && !string.IsNullOrEmpty(jobActivityFilter.Case.CaseReference)
                    && !ValidationHelper.DoesStringContainsWildcardCharacters(jobActivityFilter.Case.CaseReference))
                {
                    jobActivityFilter.Case.AutomaticallyPopulate = true;
                }

                //ActivityDesignType - for getting the LiveActivity type corresponding to the designtime activity type and find out if the type is an automatic type or not
                if (jobActivityFilter.UseActivityDesignType && jobActivityFilter.ActivityDesignType != NodeType.None)
                {
                    LiveActivityType liveActivityType = Enums.GetLiveActivityTypeFromNodeType((short)jobActivityFilter.ActivityDesignType, false, false, false, false, false, false, false, false);
                    jobActivityFilter.IsAnAutomaticDesignNodeType = Enums.IsActivityAutomatic(liveActivityType);
                }

                // True when either the passed identity or the loaded query is a system query. The
                // passed identity counts even when useDefaultQuery left it unused.
                jobActivityFilter.IsSystemQuery = (queryIdentity != null && queryIdentity.QueryType == QueryType.System) || (qryTemp != null && qryTemp.QueryType == QueryType.System);
                if (jobActivityFilter.GetQueryActivitiesCount)
                {
                    // Whenever counting is on, UseMachineName is cleared, regardless of what the
                    // caller set.
                    jobActivityFilter.UseMachineName = false;
                }
                // The aggregate settings always come from the parameters. With the defaults, None,
                // None and an empty field name replace any values the filter held.
                jobActivityFilter.AggregateType = aggregateType;
                jobActivityFilter.AggregateStandardField = aggregateStandardField;
                jobActivityFilter.AggregateMetadataField = aggregateMetadataField;

                // Aggregating a metadata field requires the worktype field to be numeric
                if (jobActivityFilter.WorkQueueDefinition != null && jobActivityFilter.WorkQueueDefinition.Id != null
                    && jobActivityFilter.AggregateStandardField == ActivityStandardField.MetadataField
                    && !string.IsNullOrEmpty(aggregateMetadataField) && fields != null && fields.Count > 0)
                {
                    new ValidationExecutor().ValidateWorktypeFieldIsNumeric(aggregateMetadataField, fields);
                }

                var jobActivityReader = new ActivityReader();
                returnList = jobActivityReader.GetActivities(resourceId, jobActivityFilter);
                // Set only after a successful read. On an exception, the ref argument keeps the
                // caller's value.
                doesQueryReturnCount = returnTotal;

                // Build up the Column list as well

                if (qryTemp != null)
                {
                    // Columns and SLA bar settings come only from a stored or default query. For
                    // an ad-hoc filter they stay as the reader returned them.
                    returnList.Columns = qryTemp.Data.Columns;

                    returnList.UseJobSLABarImage = qryTemp.Data.UseJobSLABarImage;
                    returnList.UseActivitySLABarImage = qryTemp.Data.UseActivitySLABarImage;

                    // Set the custom service group name for custom service activities
                    CustomServiceGroupFilter customServiceGroupFilter = new CustomServiceGroupFilter();
                    CustomServiceGroupCollection customServiceGroups = new CustomServiceGroupCollection();
                    // All custom service groups are read once per call, using an empty filter, and
                    // then matched per activity.
                    customServiceGroups = new CustomActivityTypeReader().GetCustomServiceGroups(customServiceGroupFilter, null);

                    foreach (JobActivitySummary summary in returnList.JobActivitySummaryCollection)
                    {
                        // Only node types at or above CustomServiceCommon are looked up, and the
                        // first group with a matching design-time type wins.
                        if (summary.NodeType >= (short)SystemActivityType.CustomServiceCommon)
                        {
                            foreach (CustomServiceGroup serviceGroup in customServiceGroups)
                            {
                                if (summary.NodeType == serviceGroup.DesignTimeType)
                                {
                                    summary.CustomServiceGroup = serviceGroup.Identity.Name;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (fields != null)
                {
                    // Replaces the result's field list with a summary of every field of the work
                    // queue definition, not just the filtered ones.
                    returnList.WorkQueueFields = new WorkQueueDefinitionFieldSummaryCollection();
                    foreach (
                        WorkQueueDefinitionField field in fields)
                    {
                        returnList.WorkQueueFields.Add(
                            new WorkQueueDefinitionFieldSummary
                            {
                                Identity =
                                    new WorkQueueDefinitionFieldIdentity
                                    {
                                        Name = field.Name,
                                        DisplayName= field.DisplayName
                                    },
                                FieldType = field.FieldType
                            });
                    }
                }
                // Activities are not localized for 6.x resource logons
                if (session != null && session.LogOnProtocol != LogOnProtocol.Resource_6x && session.LogOnProtocol != LogOnProtocol.ResourceExternal_6x)
                {
                    // wqDefinitionIdentity is null when the filter names no work queue definition.
                    LocalizationHelper.LocalizeJobActivities(returnList, wqDefinitionIdentity);
                }
            }
            catch (Exception e)
            {
                // Every exception, including argument and session validation failures, leaves as a
                // fault.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return returnList;
        }

        /// <summary>
        /// GetActivitiesWithQueryAndFilter - To get all the results for a query, filtered by the activity field values passed in.
        /// </summary>
        /// <param name="sessionId">CurrentLoggedInSessionId</param>
        /// <param name="queryIdentity">QueryIdentity of the query to use.</param>
        /// <param name="activityFieldValue">contains a dictionary of key and value, key - names of selection type of fields - cannot be text or multiline text</param>
        /// <returns>JobActivities - all activities associated with a query identity and using the filter passed in by the colleciton of the activity field values</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "OK")]
        public JobActivities GetActivitiesWithQueryAndFilter(string sessionId, QueryIdentity queryIdentity,
            ActivityFieldValue activityFieldValue)
        {
            return GetActivitiesWithQueryAndFilterInternal(sessionId, queryIdentity, activityFieldValue, null);
        }

        /// <summary>
        /// GetActivitiesWithQueryAndMergedFilter
        /// Gets the activities for a query, with the filter override merged into the filter of the query.
        /// </summary>
        /// <param name="sessionId">current login session id</param>
        /// <param name="queryIdentity">Query identity</param>
        /// <param name="activityFilterOverride">filter values to be merged into the filter of the query</param>
        /// <returns>JobActivities collecttion which has the details of the job activities with the input query identity and the filter merged with the querydefinition.</returns>
        public JobActivities GetActivitiesWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity,
            JobActivityFilterOverride activityFilterOverride)
        {
            return GetActivitiesWithQueryAndFilterInternal(sessionId, queryIdentity, null, activityFilterOverride);
        }

        /// <summary>
        /// Method to get activities count using merged filter
        /// </summary>
        /// <param name="sessionId">current login session id</param>
        /// <param name="queryIdentity">The query identity for the input query and filter pair.</param>
        /// <param name="activityFilterOverride">filter values to be merged into the filter of the query</param>
        /// <returns>Activities count for the input query, or -1 if no count is returned</returns>
        public int GetActivitiesCountWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity,
            JobActivityFilterOverride activityFilterOverride)
        {
            // Checked outside the try, so a null identity escapes without being converted to a
            // fault.
            ArgumentValidator.ValidateForNotNull("queryIdentity", queryIdentity);
            int returnTotal = -1;
            try
            {
                JobActivities jobActivities = GetActivitiesCountWithQueryAndMergedFilterInternal(sessionId, queryIdentity, activityFilterOverride);
                // The internal call always forces a count. -1 still means none came back, and the
                // method then returns -1.
                if (jobActivities.TotalActivityCount != -1)
                {
                    returnTotal = jobActivities.TotalActivityCount;
                }
            }
            catch (Exception e)
            {
                // The match is on exact message text: the generic server-limit error is re-raised
                // as the error specific to custom query ids. Any change to that message text
                // breaks the match.
                if (e.Message == ErrorStrings.GetErrorString(ErrorCode.TotalCountOfActivitiesReachedServerLimit))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CountOfActivitiesForThisCustomQueryIdReachedServerLimit, null);
                }
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
            return returnTotal;
        }


        /// <summary>
        /// Get aggregate value of activity fields
        /// </summary>
        /// <param name="sessionId">current login session id</param>
        /// <param name="queryIdentity">Query identity</param>
        /// <param name="aggregateType">Aggregate Type to be considered for the aggregate Function based on the type in the filter</param>
        /// <param name="aggregateStandardField">stanard Aggregate field to be considered for the activity with the input type from the aggregate function type enum</param>
        /// <param name="aggregateMetadataField">Aggregate metadata field used to pick the value of this field</param>
        /// <param name="activityFilterOverride">filter values to be merged into the filter of the query</param>
        /// <returns>Aggregate value of the query activities selected based on the input aggregate type and the standard activity field. The data is picked from the merged param pair of query and job activity filter used for this function</returns>
        public object GetActivitiesAggregateWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity, AggregateFunction aggregateType,  ActivityStandardField aggregateStandardField, string aggregateMetadataField, JobActivityFilterOverride activityFilterOverride)
        {
            ArgumentValidator.ValidateForNotNull("queryIdentity", queryIdentity);
            int aggregateValue = -1;
            try
            {
                ValidationExecutor validator = new ValidationExecutor();
                validator.ValidateAggregateFunction((short)aggregateType);
                // The field is checked only for a real aggregate function. With None, any field
                // value passes.
                if (aggregateType != AggregateFunction.None)
                {
                    validator.ValidateAggregateStandardField(aggregateStandardField);
                    if (aggregateStandardField == ActivityStandardField.MetadataField && string.IsNullOrEmpty(aggregateMetadataField))
                    {
                        // Reached only with an empty name, so this call always throws.
                        ArgumentValidator.ValidateStringForNotNullOrEmpty("aggregateMetadataField", aggregateMetadataField);
                    }
                }

                JobActivities jobActivities = GetActivitiesCountWithQueryAndMergedFilterInternal(sessionId, queryIdentity, activityFilterOverride, aggregateType, aggregateStandardField, aggregateMetadataField);
                aggregateValue = jobActivities.TotalAggregateValue;

                if (aggregateStandardField == ActivityStandardField.EstimatedTimeSpentPlusBreach ||  
                    aggregateStandardField == ActivityStandardField.EstimatedTimeSpent)
                {
                    // Estimated time aggregates are in seconds and come back as an
                    // hours-and-minutes string; for example, 5400 seconds becomes 1 hour 30
                    // minutes. Other fields return the boxed int.
                    return DateHelper.FormatSecondsToHoursMinutes(aggregateValue);
                }
            }
            catch (Exception e)
            {
                if (e.Message == ErrorStrings.GetErrorString(ErrorCode.TotalCountOfActivitiesReachedServerLimit))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CountOfActivitiesForThisCustomQueryIdReachedServerLimit, null);
                }
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
            return (object)aggregateValue;
        }

        private JobActivities GetActivitiesCountWithQueryAndMergedFilterInternal(string sessionId, QueryIdentity queryIdentity,
            JobActivityFilterOverride activityFilterOverride, AggregateFunction aggregateType = AggregateFunction.None,
            ActivityStandardField aggregateStandardField = ActivityStandardField.None, string aggregateMetadataField = "")
        {
            ArgumentValidator.ValidateForNotNull("queryIdentity", queryIdentity);
            // Replaced by the stored filter when the identity has an id or name.
            JobActivityFilter jobActivityFilter = new JobActivityFilter();
            var session = SessionValidator.Validate3(ref sessionId);
            bool returnTotal = false;
            bool getActivityCountOnly = true;

            Query qryTemp = null;
            // Read the query and take its stored filter
            if (!string.IsNullOrEmpty(queryIdentity.Id) || !string.IsNullOrEmpty(queryIdentity.Name))
            {
                var qryReader = new QueryReader();
                qryTemp = qryReader.GetQuery(queryIdentity, true);
                jobActivityFilter = qryTemp.Data.WorkQueueFilter;
                // Starts from the query's ReturnQueryTotal, though the call below forces counting
                // on regardless.
                jobActivityFilter.GetQueryActivitiesCount = qryTemp.Data.ReturnQueryTotal;

                // Set SecurityFlag and EditablePermissionType correctly
                GetQueryPermissionTypeForResource(sessionId, session.ResourceIdentity, qryTemp);
            }
            // Queue queries are limited to the calling resource before the override is merged, so
            // the override is applied on top of that restriction.
            QueryType queryType = qryTemp != null ? qryTemp.QueryType : queryIdentity.QueryType;
            if (queryType == QueryType.Queue)
            {
                jobActivityFilter.ResourceId = session.ResourceIdentity;
            }
            MergeActivityFilters(activityFilterOverride, jobActivityFilter, queryType);

            // Clearing the identity makes GetActivitiesWithQuery treat the merged filter as an
            // ad-hoc filter. If the identity were still set, it would reload the stored query and
            // replace the merged filter with the stored one. As a result, the callee copies no
            // columns or SLA bar settings from a query and sees no system query identity.
            queryIdentity = null;
            // The arguments are positional. getActivityCountOnly (true) goes in as
            // forceGetTotalCount and the literal true goes in as getActivityCountOnly. So a count
            // is always requested, overriding the ReturnQueryTotal value set above.
            return GetActivitiesWithQuery(sessionId, false, queryIdentity, jobActivityFilter, ref returnTotal, getActivityCountOnly, true, aggregateType, aggregateStandardField, aggregateMetadataField);
        }

        /// <summary>
        /// GetActivitiesWithQuery2 - Gets the activities like GetActivitiesWithQuery; if the total count is requested, it is read with a second call and set on the result.
        /// </summary>
        /// <param name="sessionId">current session id</param>
        /// <param name="useDefaultQuery">useDefaultQuery flag option</param>
        /// <param name="queryIdentity">Query identity</param>
        /// <param name="jobActivityFilter">Job activity filter definition</param>
        /// <returns>Job activities based on the default query or query idenitty and detailed job activity filter definition</returns>
        public JobActivities GetActivitiesWithQuery2(string sessionId, bool useDefaultQuery, QueryIdentity queryIdentity,
           JobActivityFilter jobActivityFilter)
        {
            JobActivities returnList = null;
            // The first call overwrites GetQueryActivitiesCount on the caller's filter; with both
            // count flags false it is set to false. The caller's request is saved here and
            // restored after that call.
            bool originalValueOfReturnTotal = false;
            try
            {
                if (jobActivityFilter != null)
                {
                    originalValueOfReturnTotal = jobActivityFilter.GetQueryActivitiesCount;
                }
                bool originalReturnTotal = false;
                returnList = GetActivitiesWithQuery(sessionId, useDefaultQuery, queryIdentity, jobActivityFilter, ref originalReturnTotal, false);
                // -1 means no count, and it stays so unless the second call returns one.
                returnList.TotalActivityCount = -1;
                if (jobActivityFilter != null)
                {
                    jobActivityFilter.GetQueryActivitiesCount = originalValueOfReturnTotal;
                }
                // A second call is made when the caller's filter asked for a count. With no filter
                // passed, it is made when the first call reported that the stored or default query
                // returns its total. A count therefore costs a second read.
                if ((jobActivityFilter != null && jobActivityFilter.GetQueryActivitiesCount == true) || (jobActivityFilter == null && originalReturnTotal == true))
                {
                    // This call has getActivityCountOnly set, so the callee turns counting on.
                    // Only TotalActivityCount is taken from its result.
                    JobActivities listWithTotal = GetActivitiesWithQuery(sessionId, useDefaultQuery, queryIdentity, jobActivityFilter, ref originalReturnTotal, false, true);
                    if (listWithTotal != null && listWithTotal.TotalActivityCount != -1 && returnList != null)
                    {
                        returnList.TotalActivityCount = listWithTotal.TotalActivityCount;
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
            return returnList;
        }

        /// <summary>
        /// GetActivitiesCountWithQuery - gets the total count of activities for a query and filter.
        /// </summary>
        /// <param name="sessionId">current session id</param>
        /// <param name="queryIdentity">Query identity</param>
        /// <param name="jobActivityFilter">Job activity filter definition</param>
        /// <returns>Total activity Count based on the query identity and job activity filter, or -1 if no count is returned</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Ok")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Required")]
        public int GetActivitiesCountWithQuery(string sessionId, QueryIdentity queryIdentity, JobActivityFilter jobActivityFilter)
        {
            int returnTotal = -1;
            try
            {
                bool returnTotalFlag = false;
                // Both forceGetTotalCount and getActivityCountOnly are true, so a count is always
                // requested. -1 comes back when the result carries none.
                JobActivities jobActivities = GetActivitiesWithQuery(sessionId, false, queryIdentity, jobActivityFilter, ref returnTotalFlag, true, true);
                if (jobActivities != null && jobActivities.TotalActivityCount != -1)
                {
                    returnTotal = jobActivities.TotalActivityCount;
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
            return returnTotal;
        }

        /// <summary>
        /// GetWorkQueueCount - Work Queue count for a particular query and filter combination
        /// This function returns -1 if the underlying call returns no count.
        /// </summary>
        /// <param name="sessionId">current session id</param>
        /// <param name="queryIdentity">Query identity</param>
        /// <param name="jobActivityFilter">Job activity filter definition</param>
        /// <returns>Work queue count</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Ok")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Required")]
        public int GetWorkQueueCountWithQuery(string sessionId, QueryIdentity queryIdentity, JobActivityFilter jobActivityFilter)
        {
            int returnTotal = -1;
            try
            {
                bool returnTotalFlag = false;
                WorkQueue jobActivities = GetWorkQueueWithQuery(sessionId, false, queryIdentity,
                    jobActivityFilter, ref returnTotalFlag, true);
                // -1 is returned when no work queue or no count comes back.
                if (jobActivities != null && jobActivities.TotalActivityCount != -1)
                {
                    returnTotal = jobActivities.TotalActivityCount;
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
            return returnTotal;
        }

        /// <summary>
        /// Method to get aggregate value of activity fields
        /// </summary>
        /// <param name="sessionId">current session id</param>
        /// <param name="queryIdentity">Query identity</param>
        /// <param name="jobActivityFilter">Job activity filter definition</param>
        /// <param name="aggregateType">Aggregate Type to be considered for the aggregate Function based on the type in the filter</param>
        /// <param name="aggregateStandardField">stanard Aggregate field to be considered for the activity with the input type from the aggregate function type enum</param>
        /// <param name="aggregateMetadataField">Aggregate metadata field used to pick the value of this field</param>
        /// <returns>The aggregate value, formatted as hours and minutes for estimated time fields.</returns>
        public object GetActivitiesAggregateWithQuery(string sessionId, QueryIdentity queryIdentity, JobActivityFilter jobActivityFilter, AggregateFunction aggregateType, ActivityStandardField aggregateStandardField, string aggregateMetadataField)
        {
            int aggregateValue = 0;
            try
            {
                bool returnTotalFlag = false;
                ValidationExecutor validator = new ValidationExecutor();
                validator.ValidateAggregateFunction((short)aggregateType);
                if (aggregateType != AggregateFunction.None)
                {
                    validator.ValidateAggregateStandardField(aggregateStandardField);
                    if (aggregateStandardField == ActivityStandardField.MetadataField && string.IsNullOrEmpty(aggregateMetadataField))
                    {
                        ArgumentValidator.ValidateStringForNotNullOrEmpty("aggregateMetadataField", aggregateMetadataField);
                    }
                }
                //Code on top ensures that aggregateType and aggregateStandardField are valid values if aggregateType is not None
                JobActivities jobActivities = GetActivitiesWithQuery(sessionId, false, queryIdentity,
               jobActivityFilter, ref returnTotalFlag, true, true, aggregateType, aggregateStandardField, aggregateMetadataField);
                aggregateValue = jobActivities.TotalAggregateValue;

                if (aggregateStandardField == ActivityStandardField.EstimatedTimeSpentPlusBreach ||
                    aggregateStandardField == ActivityStandardField.EstimatedTimeSpent)
                {
                    // Estimated time fields return a string in hours and minutes, and all other
                    // fields return the boxed int.
                    return DateHelper.FormatSecondsToHoursMinutes(aggregateValue);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
            return (object)aggregateValue;
        }
    }

}
