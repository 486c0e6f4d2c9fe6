/*
 * Turns saved work-queue queries and caller-supplied criteria into job activity filters and runs
 * them. GetActivitiesWithQueryAndFilterInternal loads a stored query's filter, applies either a
 * single ActivityFieldValue or a whole override object, and then runs the merged filter.
 * MergeActivityFilters breaks an override into separate field values and passes each one to
 * UpdateActivityFilter, so all criteria go through the same parsing and rejection rules. The
 * methods share no state of their own: they change the JobActivityFilter or ActivityField they are
 * given in place. ConvertJobActivityFilterToJobActivitySummaryFilter copies a filter into a
 * grouped summary filter, and the group-by helpers check or rewrite the ActivityField that it
 * reads for grouping.
 */
#region Assets Reference
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Activities;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Users;
using DalsaTix.Core.WorkQueueDefinitions;
using Newtonsoft.Json;
using Galtarix.CEBPM.DataLayer;
using DalsaTix.Core.Queries;
using Agility.Common.Validation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.ServiceModel.Activation;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Processes;
#endregion

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    using FieldFilterInfo = DalsaTix.Core.Model.VirtualFolders.FieldFilterInfo;
    public partial class ActivityService : DefaultServiceBehavior, IActivityService
    {
        /// <summary> 
        /// Populate job activity summary filter from the job activity filter
        /// </summary>
        /// <param name="groupByField">Group By Field</param>
        /// <param name="jobActivityFilter">JobActivityFilter</param>        
        /// <returns>JobActivitySummaryFilter</returns>
        private JobActivitySummaryFilter ConvertJobActivityFilterToJobActivitySummaryFilter(ActivityField groupByField, JobActivityFilter jobActivityFilter)
        { 
            // Builds a new summary filter from the activity filter by copying values field by
            // field. The group-by field supplies the grouping and aggregate columns, and the
            // source filter is only read, apart from the job ids list shared below. The member
            // assignments further down reach into WorkQueueDefinition and FieldFilter on the new
            // object, so they expect its constructor to have created both.
            JobActivitySummaryFilter jobActivitySummaryFilter = new JobActivitySummaryFilter();
            jobActivitySummaryFilter.AssignedResourceFilter = jobActivityFilter.AssignedResourceFilter;
            jobActivitySummaryFilter.UseStartDate = jobActivityFilter.UseStartDate;
            jobActivitySummaryFilter.UseEndDate = jobActivityFilter.UseEndDate;
            jobActivitySummaryFilter.StartDateTime = jobActivityFilter.StartDateTime;
            jobActivitySummaryFilter.EndDateTime = jobActivityFilter.EndDateTime;
            // When an end date is present, UseEndDate is set to true even if the source flag was
            // false, so a supplied date always takes effect. When there is no date, the copied
            // flag stays as it is.
            if (jobActivitySummaryFilter.EndDateTime.HasValue)
            {
                jobActivitySummaryFilter.UseEndDate = jobActivitySummaryFilter.EndDateTime.HasValue;
            }
            // Same rule for the start date: a StartDateTime with a value switches UseStartDate on,
            // and a missing date leaves the copied flag unchanged.
            if (jobActivitySummaryFilter.StartDateTime.HasValue)
            {
                jobActivitySummaryFilter.UseStartDate = jobActivitySummaryFilter.StartDateTime.HasValue;
            }
            jobActivitySummaryFilter.DueDateType = jobActivityFilter.DueDateType;
            jobActivitySummaryFilter.StartPendingTime = jobActivityFilter.StartPendingTime;
            jobActivitySummaryFilter.ActivityTypeFilters = jobActivityFilter.ActivityTypeFilters;
            // Only the identity of the work queue definition is copied, not the whole definition
            // object, so any field list held by the source definition is not carried over.
            jobActivitySummaryFilter.WorkQueueDefinition.Identity = jobActivityFilter.WorkQueueDefinition.Identity;
            jobActivitySummaryFilter.MachineName = jobActivityFilter.MachineName;
            // The field filter list and its operator are copied only when at least one filter
            // entry exists. A null or empty source leaves the summary filter's own FieldFilter as
            // it was created, which keeps the dereference safe when nothing is set.
            if (jobActivityFilter.FieldFilter != null && jobActivityFilter.FieldFilter.Filter != null && jobActivityFilter.FieldFilter.Filter.Count > 0)
            {
                jobActivitySummaryFilter.FieldFilter.Filter = jobActivityFilter.FieldFilter.Filter;
                jobActivitySummaryFilter.FieldFilter.FilterOperator = jobActivityFilter.FieldFilter.FilterOperator;
            }
            jobActivitySummaryFilter.UsePrioritySetting = jobActivityFilter.UsePrioritySetting;
            jobActivitySummaryFilter.Priority = jobActivityFilter.Priority;
            // The activity name in the source filter becomes the node name in the summary filter.
            jobActivitySummaryFilter.NodeName = jobActivityFilter.ActivityName;
            jobActivitySummaryFilter.UseResourceId = jobActivityFilter.UseResourceId;
            jobActivitySummaryFilter.Resource = jobActivityFilter.ResourceId;

            // A combined work queue makes the summary group by process work type; otherwise no
            // grouping mode is applied.
            if (jobActivityFilter.UseCombinedWorkQueue)
            {
                jobActivitySummaryFilter.Grouping = (short)GroupingMode.ProcessWorkType;
            }
            else
            {
                jobActivitySummaryFilter.Grouping = (short)GroupingMode.None;
            }
            jobActivitySummaryFilter.UseJobRagStatus = jobActivityFilter.UseJobRagStatus;
            jobActivitySummaryFilter.JobRagStatus = jobActivityFilter.JobRagStatus;
            // No flag is copied for job state. The flag is derived from the text, so any non-empty
            // JobState turns the filter on, and a null or empty one turns it off.
            jobActivitySummaryFilter.UseJobState = !String.IsNullOrEmpty(jobActivityFilter.JobState);
            jobActivitySummaryFilter.JobState = jobActivityFilter.JobState;
            jobActivitySummaryFilter.UseActivityRagStatus = jobActivityFilter.UseActivityRagStatus;
            jobActivitySummaryFilter.ActivityRagStatus = jobActivityFilter.ActivityRagStatus;
            jobActivitySummaryFilter.Process = jobActivityFilter.Process;
            // A process version of 0 means no specific version. For example, version 0 gives
            // ProcessVersionNotUsed = true, and version 3 gives false.
            jobActivitySummaryFilter.ProcessVersionNotUsed = jobActivityFilter.ProcessVersion == 0;
            jobActivitySummaryFilter.UseCategory = jobActivityFilter.UseCategory;
            jobActivitySummaryFilter.Category = jobActivityFilter.Category;
            jobActivitySummaryFilter.UseScoreFilter = jobActivityFilter.UseScoreFilter;
            jobActivitySummaryFilter.ScoreFilter = jobActivityFilter.ScoreFilter;
            jobActivitySummaryFilter.EndDateTime = jobActivityFilter.EndDateTime;
            jobActivitySummaryFilter.JobIdsFilter = jobActivityFilter.JobIdsFilter;
            // For a case-tasks-only query with a known case id, the case id is added to the job
            // ids filter as a JobIdentity. The summary then treats the case as one more job to
            // restrict on. The list it is added to is the one assigned from the source filter just
            // above.
            if (jobActivityFilter.CaseTasksOnly && jobActivityFilter.Case != null && !String.IsNullOrEmpty(jobActivityFilter.Case.CaseId))
            {
                JobIdentity jobIdentity = new JobIdentity();
                jobIdentity.Id = jobActivityFilter.Case.CaseId;
                jobActivitySummaryFilter.JobIdsFilter.Add(jobIdentity);
            }
            jobActivitySummaryFilter.StatusFilter = jobActivityFilter.StatusFilter;
            jobActivitySummaryFilter.NodeId = jobActivityFilter.NodeId;
            jobActivitySummaryFilter.UseLoanResource = jobActivityFilter.UseLoanResource;
            jobActivitySummaryFilter.LoanResource = jobActivityFilter.LoanResource;
            jobActivitySummaryFilter.PriorityType = jobActivityFilter.PriorityType;
            jobActivitySummaryFilter.CaseTasksOnly = jobActivityFilter.CaseTasksOnly;
            jobActivitySummaryFilter.Case = jobActivityFilter.Case;
            // No aggregate calculation is requested. Grouping and aggregation both use the same
            // standard field, taken from the group-by field's type.
            jobActivitySummaryFilter.AggregateType = (short)AggregateFieldCalculationMode.None;
            jobActivitySummaryFilter.GroupByStandardField = (short)groupByField.FieldType;
            jobActivitySummaryFilter.AggregateStandardField = (short)groupByField.FieldType;

            // Metadata field names matter only when grouping by work type data fields. For every
            // other standard field they are left unset.
            if (jobActivitySummaryFilter.AggregateStandardField == (short)ActivityStandardField.WorkTypeDataFields)
            {
                jobActivitySummaryFilter.AggregateMetadataField = groupByField.MetaDataFieldName;
                jobActivitySummaryFilter.GroupByMetadataField = groupByField.MetaDataFieldName;
            }
            jobActivitySummaryFilter.PendingTimeFilter = jobActivityFilter.PendingTimeFilter;
            jobActivitySummaryFilter.UseActivityDesignType = jobActivityFilter.UseActivityDesignType;
            // The custom service group design type is copied only when its value is at or above
            // NodeType.CustomService. Smaller values leave the summary filter's default in place.
            if (jobActivityFilter.CustomServiceGroupDesignTimeType >= (int)NodeType.CustomService)
            {
                jobActivitySummaryFilter.CustomServiceGroupDesignType = jobActivityFilter.CustomServiceGroupDesignTimeType;
            }
            jobActivitySummaryFilter.ActivityDesignType = jobActivityFilter.ActivityDesignType;
            jobActivitySummaryFilter.ReturnJobRag = jobActivityFilter.ReturnJobRag;
            jobActivitySummaryFilter.CompletedWork = jobActivityFilter.CompletedWork;
            jobActivitySummaryFilter.CompletedResourceFilter = jobActivityFilter.CompletedResourceFilter;
            jobActivitySummaryFilter.IsSystemQuery = jobActivityFilter.IsSystemQuery;
            // The time series type comes from the group-by field, not from the activity filter.
            jobActivitySummaryFilter.TimeSeriesType = groupByField.TimeSeriesType;

            return jobActivitySummaryFilter;
        }

        /// <summary>
        /// Gets and then populates job activity filter with data and activities for activitiesSummaryReport
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="queryIdentity">queryIdentity. if QueryId is not 0 we will attempt to append the filter details of the query on top of the filter values passed in.</param>       
        /// <param name="activityFieldValue">Activity Field Value</param>
        /// <param name="activityFilterOverride">Override Job Activity Filter Criterias </param>
        /// <returns>List of job activitiy</returns>
        private JobActivities GetActivitiesWithQueryAndFilterInternal(string sessionId, QueryIdentity queryIdentity, ActivityFieldValue activityFieldValue, JobActivityFilterOverride activityFilterOverride)
        {
            // Both results start as empty objects, so when no query is named, the work runs on a
            // blank JobActivityFilter. Any failure below is rethrown as a fault rather than
            // returned.
            JobActivities jobActivitySummaries = new JobActivities();
            JobActivityFilter jobActivityFilter = new JobActivityFilter();
            try
            {
                //we do not validate acl at this point here. processes and resource acl in query fliter will be checked as part of Job Activity Report method
                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.None, PermissionType.READ);
                Query query = null;
                // A saved query is loaded only when the identity carries an Id or a Name. A null
                // identity, or one with both values empty, skips the lookup and leaves query null.
                if (queryIdentity != null && (!string.IsNullOrEmpty(queryIdentity.Id) || !(string.IsNullOrEmpty(queryIdentity.Name))))
                {
                    query = new QueryReader().GetQuery(queryIdentity, true);
                    // The loaded query's stored work-queue filter becomes the working filter.
                    // Every later change in this method goes into that object, not into the blank
                    // one created above.
                    jobActivityFilter = query.Data.WorkQueueFilter;
                    jobActivityFilter.GetQueryActivitiesCount = query.Data.ReturnQueryTotal;
                    // Called with the caller's resource identity and the loaded query, and only
                    // when a query was found.
                    GetQueryPermissionTypeForResource(sessionId, sessionData.ResourceIdentity, query);
                }
                // A personal query always runs against the calling session's own resource,
                // whatever resource the stored filter held.
                if (query != null && query.QueryType == QueryType.PERSONAL)
                {
                    jobActivityFilter.ResourceId = sessionData.ResourceIdentity;
                }
                // A single field value takes precedence, and the override object is used only when
                // no field value is given. Without a loaded query, both paths treat the query type
                // as PERSONAL. As a result, the PendingTime and DesignActivityType criteria are
                // ignored, because those apply only to case queries.
                if (activityFieldValue != null)
                {
                    UpdateActivityFilter(activityFieldValue, jobActivityFilter, query != null ? query.QueryType : QueryType.PERSONAL);
                }
                else if (activityFilterOverride != null)
                {
                    // JavaScript SDK Work Queue Query Filter Overrides
                    MergeActivityFilters(activityFilterOverride, jobActivityFilter, query != null ? query.QueryType : QueryType.PERSONAL);
                }
                queryIdentity = null; //Assigning Null to QueryIdentity as this has been already executed in Merge method
                //calling internal method for actual processing for Query
                jobActivitySummaries = GetActivitiesWithQuery2(sessionId, false, queryIdentity, jobActivityFilter);
                // The query's saved column layout is attached to the result only when it has at
                // least one column. Ad hoc filters without a query keep the result's default
                // columns.
                if (query != null && query.Data.Columns.Count > 0)
                {
                    jobActivitySummaries.Columns = query.Data.Columns;
                }
            }
            catch (Exception e)
            {
                // A generic privilege error is recognised by comparing its message text with the
                // standard privilege error string. It is then replaced by the more specific "no
                // permission for activity report" user error.
                if (e.Message == ErrorStrings.GetErrorString(Common.ErrorHandling.ErrorCode.ePrivilegeError))
                {
                    throw Common.ErrorHandling.ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.eNoPermissionForActivityReport, null);
                }
                // Any other exception, including the user exceptions thrown by the filter-mapping
                // helpers, is converted into a service fault here.
                throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return jobActivitySummaries;
        }
        /// <summary>
        /// Merge Query Filter and Override Filter from Override Object
        /// </summary>
        private void MergeActivityFilters(JobActivityFilterOverride activityFilterOverride, JobActivityFilter queryFilter, QueryType queryType)
        {

            // Each part of the override that is set is wrapped in an ActivityFieldValue and passed
            // to UpdateActivityFilter. Parsing, enum checks and error reporting are therefore the
            // same as for a single field value. The order of these steps matters: the work queue
            // definition change must run before the field filter entries are added, because
            // changing the definition clears existing field filters, and data-field entries need a
            // definition id.
            if (activityFilterOverride != null)
            {
                if (activityFilterOverride.UseActivityStatus)
                {
                    ActivityFieldValue activityFieldValue = new ActivityFieldValue(ActivityStandardField.Status, (short)activityFilterOverride.ActivityStatus, "");
                    UpdateActivityFilter(activityFieldValue, queryFilter, queryType);
                }
                // Resource, Process, Case, WorkQueueDefinition and FieldFilter are read without
                // null checks. The override object must always hold these nested members, even
                // when they are empty.
                if (!string.IsNullOrEmpty(activityFilterOverride.Resource.Id))
                {
                    ActivityFieldValue activityFieldValue = new ActivityFieldValue(ActivityStandardField.ResourceId, activityFilterOverride.Resource.Id, "");
                    UpdateActivityFilter(activityFieldValue, queryFilter, queryType);
                }
                if (!string.IsNullOrEmpty(activityFilterOverride.Process.Id))
                {
                    ActivityFieldValue activityFieldValue = new ActivityFieldValue(ActivityStandardField.ProcessId, activityFilterOverride.Process.Id, "");
                    UpdateActivityFilter(activityFieldValue, queryFilter, queryType);
                }
                if (!string.IsNullOrEmpty(activityFilterOverride.ActivityName))
                {
                    ActivityFieldValue activityFieldValue = new ActivityFieldValue(ActivityStandardField.ActivityName, activityFilterOverride.ActivityName, "");
                    UpdateActivityFilter(activityFieldValue, queryFilter, queryType);
                }
                // Priority counts only when it is 1 or more. Zero or a negative value means no
                // priority override.
                if (activityFilterOverride.Priority >= 1)
                {
                    ActivityFieldValue activityFieldValue = new ActivityFieldValue(ActivityStandardField.Priority, activityFilterOverride.Priority, "");
                    UpdateActivityFilter(activityFieldValue, queryFilter, queryType);
                }
                if (activityFilterOverride.UseActivitySla)
                {
                    ActivityFieldValue activityFieldValue = new ActivityFieldValue(ActivityStandardField.ActivitySla, (short)activityFilterOverride.ActivitySla, "");
                    UpdateActivityFilter(activityFieldValue, queryFilter, queryType);
                }
                if (activityFilterOverride.UseJobSla)
                {
                    ActivityFieldValue activityFieldValue = new ActivityFieldValue(ActivityStandardField.JobSla, (short)activityFilterOverride.JobSla, "");
                    UpdateActivityFilter(activityFieldValue, queryFilter, queryType);
                }
                if (!string.IsNullOrEmpty(activityFilterOverride.JobState))
                {
                    ActivityFieldValue activityFieldValue = new ActivityFieldValue(ActivityStandardField.JobState, activityFilterOverride.JobState, "");
                    UpdateActivityFilter(activityFieldValue, queryFilter, queryType);
                }
                if (!string.IsNullOrEmpty(activityFilterOverride.Case.CaseReference))
                {
                    ActivityFieldValue activityFieldValue = new ActivityFieldValue(ActivityStandardField.CaseReference, activityFilterOverride.Case.CaseReference, "");
                    UpdateActivityFilter(activityFieldValue, queryFilter, queryType);
                }
                if (activityFilterOverride.UseActivityType)
                {
                    ActivityFieldValue activityFieldValue = new ActivityFieldValue(ActivityStandardField.Type, (int)activityFilterOverride.ActivityType, "");
                    UpdateActivityFilter(activityFieldValue, queryFilter, queryType);
                }
                // Runs before the field filter entries. If the definition id differs from the
                // query's, UpdateActivityFilter clears the old field filters, and the entries
                // added below then belong to the new definition.
                if (!string.IsNullOrEmpty(activityFilterOverride.WorkQueueDefinition.Id))
                {
                    ActivityFieldValue activityFieldValue = new ActivityFieldValue(ActivityStandardField.WorkTypeField, activityFilterOverride.WorkQueueDefinition.Id, "");
                    UpdateActivityFilter(activityFieldValue, queryFilter, queryType);
                }
                if (activityFilterOverride.UsePendingTimeFilter)
                {
                    ActivityFieldValue activityFieldValue = new ActivityFieldValue(ActivityStandardField.PendingTime, (short)activityFilterOverride.PendingTimeFilter, "");
                    UpdateActivityFilter(activityFieldValue, queryFilter, queryType);
                }
                if (activityFilterOverride.UseActivityDesignType)
                {
                    ActivityFieldValue activityFieldValue = new ActivityFieldValue(ActivityStandardField.DesignActivityType, (short)activityFilterOverride.ActivityDesignType, "");
                    UpdateActivityFilter(activityFieldValue, queryFilter, queryType);
                }
                if (!string.IsNullOrEmpty(activityFilterOverride.MachineName))
                {
                    ActivityFieldValue activityFieldValue = new ActivityFieldValue(ActivityStandardField.MachineName, activityFilterOverride.MachineName, "");
                    UpdateActivityFilter(activityFieldValue, queryFilter, queryType);
                }
                // Each field filter entry becomes a WorkTypeDataFields value that carries the
                // entry's value, its Id and its operator. Each call appends one filter entry, so
                // the entries are added in list order.
                if (activityFilterOverride.FieldFilter.Filter.Count > 0)
                {
                    activityFilterOverride.FieldFilter.Filter.ForEach(x =>
                    {
                        ActivityFieldValue activityFieldValue = new ActivityFieldValue(ActivityStandardField.WorkTypeDataFields, x.Value, x.Id, x.OperatorValue);
                        UpdateActivityFilter(activityFieldValue, queryFilter, queryType);
                    });
                }
            }
        }
        /// <summary> 
        /// Update JAF based on Lookup Columns
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "OK")]
        private void UpdateActivityFilter(ActivityFieldValue activityFieldValue, JobActivityFilter jobActivityFilter, QueryType queryType)
        {
            // A null field value does nothing. Otherwise the field type picks which filter member
            // is set. Enum-backed fields throw eActivityFieldValueMapping for values the enum does
            // not define, and field types not handled here throw the same error.
            if (activityFieldValue != null)
            {
                switch (activityFieldValue.FieldType)
                {
                    case ActivityStandardField.Status:
                        LiveActivityStatus liveActivityStatus = (LiveActivityStatus)LiveActivityStatus.All;
                        // The value must name a defined LiveActivityStatus. It is then turned into
                        // the matching ActivityStatusFilters, which replace any status filter the
                        // query held.
                        if (Enums.IsDefinedTryParse<LiveActivityStatus>(activityFieldValue.FieldValue, out liveActivityStatus))
                        {
                            ActivityStatusFilters activityStatusFilter = Enums.GetActivityStatusFiltersFromLiveActivityStatus(liveActivityStatus);
                            jobActivityFilter.StatusFilter = activityStatusFilter;
                        }
                        else
                        {
                            throw Common.ErrorHandling.ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.eActivityFieldValueMapping, null, "ActivityStatusField", activityFieldValue.FieldValue.ToString());
                        }
                        break;
                    case ActivityStandardField.ResourceId:
                        // A specific resource replaces any dynamic resource selection.
                        // AssignedResourceFilter is reset to NONE so the two kinds of resource
                        // criteria are not both in force.
                        jobActivityFilter.AssignedResourceFilter = DynamicResourceFilterType.NONE;
                        jobActivityFilter.ResourceId = new ResourceIdentity() { Id = activityFieldValue.FieldValue.ToString() };
                        jobActivityFilter.UseResourceId = true;
                        break;
                    case ActivityStandardField.ProcessId:
                        // A new ProcessIdentity is created, so any other identity details from the
                        // saved query's process are dropped and only the new id is kept.
                        jobActivityFilter.Process = new Core.Model.Processes.ProcessIdentity();
                        jobActivityFilter.Process.Id = activityFieldValue.FieldValue.ToString();
                        break;
                    case ActivityStandardField.ActivityName:
                        jobActivityFilter.ActivityName = activityFieldValue.FieldValue.ToString();
                        break;
                    case ActivityStandardField.Priority:
                        short priorityValue;
                        // Unlike the enum fields, a value that does not parse as a 16-bit integer
                        // is silently ignored. For example, "3" sets priority 3 and switches to
                        // UsingSpecificPriority, while "high" or "40000" leaves the existing
                        // priority settings unchanged.
                        if (Int16.TryParse(activityFieldValue.FieldValue.ToString(), out priorityValue))
                        {
                            jobActivityFilter.Priority = priorityValue;
                            jobActivityFilter.UsePrioritySetting = UsePrioritySetting.UsingSpecificPriority;
                        }
                        break;
                    case ActivityStandardField.ActivitySla:
                        SlaStatusMode activityRagFilterMode = SlaStatusMode.NONE;
                        // The value must be a defined SlaStatusMode. When it is, it sets the
                        // activity RAG status and switches its flag on; anything else throws,
                        // naming ActivitySlaField.
                        if (Enums.IsDefinedTryParse<SlaStatusMode>(activityFieldValue.FieldValue.ToString(), out activityRagFilterMode))
                        {
                            jobActivityFilter.ActivityRagStatus = activityRagFilterMode;
                            jobActivityFilter.UseActivityRagStatus = true;
                        }
                        else
                        {
                            throw Common.ErrorHandling.ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.eActivityFieldValueMapping, null, "ActivitySlaField", activityFieldValue.FieldValue.ToString());
                        }
                        break;
                    case ActivityStandardField.JobSla:
                        SlaStatusMode jobRagFilterMode = SlaStatusMode.NONE;
                        // Same as the activity SLA case, but it sets the job RAG status and flag,
                        // and errors name JobSlaField.
                        if (Enums.IsDefinedTryParse<SlaStatusMode>(activityFieldValue.FieldValue.ToString(), out jobRagFilterMode))
                        {
                            jobActivityFilter.JobRagStatus = jobRagFilterMode;
                            jobActivityFilter.UseJobRagStatus = true;
                        }
                        else
                        {
                            throw Common.ErrorHandling.ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.eActivityFieldValueMapping, null, "JobSlaField", activityFieldValue.FieldValue.ToString());
                        }
                        break;
                    case ActivityStandardField.JobState:
                        jobActivityFilter.JobState = activityFieldValue.FieldValue.ToString();
                        break;
                    case ActivityStandardField.CaseReference:
                        // A new CaseIdentity holds only the case reference, so any case id from
                        // the saved query is dropped. The summary conversion adds a case to the
                        // job ids only when a CaseId is present.
                        jobActivityFilter.Case = new CaseIdentity();
                        jobActivityFilter.Case.CaseReference = activityFieldValue.FieldValue.ToString();
                        break;
                    case ActivityStandardField.Type:
                        LiveActivityType ActivityTypeMode = LiveActivityType.ALL_CURRENT_ACTIVITIES;
                        // The value must be a defined LiveActivityType, which is then turned into
                        // ActivityTypeFilters that replace the query's activity type filters.
                        if (Enums.IsDefinedTryParse(activityFieldValue.FieldValue, out ActivityTypeMode))
                        {
                            ActivityTypeFilters activityTypefilter = Enums.GetActivityTypeFilterFromLiveActivityType(ActivityTypeMode);
                            jobActivityFilter.ActivityTypeFilters = activityTypefilter;
                        }
                        else
                        {
                            throw Common.ErrorHandling.ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.eActivityFieldValueMapping, null, "ActivityType", activityFieldValue.FieldValue.ToString());
                        }
                        break;
                    case ActivityStandardField.WorkTypeField:
                        // The definition is swapped only when a definition object exists and its
                        // id differs. The old field list and the field filters are then cleared,
                        // because they describe the previous definition. Passing the same id keeps
                        // the existing field filters, and a null definition makes this a no-op.
                        if (jobActivityFilter.WorkQueueDefinition != null && jobActivityFilter.WorkQueueDefinition.Id != activityFieldValue.FieldValue.ToString())
                        {
                            jobActivityFilter.WorkQueueDefinition.Identity = new WorkQueueDefinitionIdentity();
                            jobActivityFilter.WorkQueueDefinition.Identity.Id = activityFieldValue.FieldValue.ToString();
                            jobActivityFilter.WorkQueueDefinition.Fields.Clear();
                            jobActivityFilter.FieldFilter.Filter.Clear();
                        }
                        break;
                    case ActivityStandardField.PendingTime:
                        // Pending time is applied only to case queries. For any other query type
                        // the value is ignored without an error, even if it is invalid.
                        if (queryType == QueryType.CASE_QUERY)
                        {
                            PendingTimeFilterType pendingTimeFilterType = PendingTimeFilterType.Any;
                            if (Enums.IsDefinedTryParse<PendingTimeFilterType>(activityFieldValue.FieldValue.ToString(), out pendingTimeFilterType))
                            {
                                jobActivityFilter.PendingTimeFilter = pendingTimeFilterType;
                            }
                            else
                            {
                                throw Common.ErrorHandling.ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.eActivityFieldValueMapping, null, "PendingTime", activityFieldValue.FieldValue.ToString());
                            }
                        }
                        break;
                    case ActivityStandardField.DesignActivityType:
                        // The design activity type is also applied only to case queries. A defined
                        // NodeType sets the type and switches its flag on, and an undefined one
                        // throws.
                        if (queryType == QueryType.CASE_QUERY)
                        {
                            NodeType NodeType = NodeType.None;
                            if (Enums.IsDefinedTryParse<NodeType>(activityFieldValue.FieldValue.ToString(), out NodeType))
                            {
                                jobActivityFilter.ActivityDesignType = NodeType;
                                jobActivityFilter.UseActivityDesignType = true;
                            }
                            else
                            {
                                throw Common.ErrorHandling.ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.eActivityFieldValueMapping, null, "DesignActivityType", activityFieldValue.FieldValue.ToString());
                            }
                        }
                        break;
                    case ActivityStandardField.WorkTypeDataFields:
                        // An empty metadata field name makes the value a no-op. A named field
                        // needs a work queue definition with an id, or it throws
                        // eFieldFilterWorkQueuedefinitionEmpty. Each call appends a new entry that
                        // is already marked as used, so sending the same field twice gives two
                        // filter entries.
                        if (!String.IsNullOrEmpty(activityFieldValue.MetaDataFieldName))
                        {
                            if (jobActivityFilter.WorkQueueDefinition != null && !String.IsNullOrEmpty(jobActivityFilter.WorkQueueDefinition.Id))
                            {
                                FieldFilterInfo fieldFilterValue = new FieldFilterInfo();
                                fieldFilterValue.OperatorValue = activityFieldValue.OperatorValue;
                                fieldFilterValue.Id = activityFieldValue.MetaDataFieldName;
                                fieldFilterValue.Value = activityFieldValue.FieldValue.ToString();
                                fieldFilterValue.IsFieldUsed = true;
                                jobActivityFilter.FieldFilter.Filter.Add(fieldFilterValue);
                            }
                            else
                            {
                                throw Common.ErrorHandling.ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.eFieldFilterWorkQueuedefinitionEmpty, null);
                            }
                        }
                        break;
                    case ActivityStandardField.MachineName:
                        {
                            jobActivityFilter.MachineName = activityFieldValue.FieldValue.ToString();
                        }
                        break;
                    default:
                        // Any field type without a case above, such as TargetResource, is
                        // rejected. The error reports both the field type and the value.
                        throw Common.ErrorHandling.ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.eActivityFieldValueMapping, null, activityFieldValue.FieldType.ToString(), activityFieldValue.FieldValue.ToString());
                }
            }
        }



        /// <summary>
        /// Validate GroupBy Field is Valid for Workqueue/Case query
        /// </summary>
        private void ValidateQueryGroupByField(ActivityField groupByField, QueryType queryType, JobActivityFilter jobActivityFilter)
        {
            //Validate if Prohibited Fields are used for Case
            if (queryType != QueryType.CASE_QUERY)
            {
                // Checks that the group-by field suits the query type. For any query other than a
                // case query, grouping by design activity type, status or machine name is
                // rejected. Grouping by target resource is rejected for every query type. Work
                // type data field grouping is then checked against the filter's definition.
                if (groupByField.FieldType == ActivityStandardField.DesignActivityType || groupByField.FieldType == ActivityStandardField.Status || groupByField.FieldType == ActivityStandardField.MachineName)
                {
                    throw Common.ErrorHandling.ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.eActivityFieldValueNotCompatibleWithCaseQuery, null);
                }
            }
            if (groupByField.FieldType == ActivityStandardField.TargetResource)
            {
                throw Common.ErrorHandling.ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.eInvalidGroupBy, null);
            }
            ValidateWorkTypeAndWorkTypeField(groupByField, jobActivityFilter);
        }

        /// <summary>
        /// Uses Priorty Type filter determine which Priority Field should be used when calculating metrics for Prioritization Overdue and Prioritization Due
        /// </summary>
        private void UpdateGroupByFieldBasedOnPriorityType(ActivityField groupByField, JobActivityFilter jobActivityFilter)
        {
            // Changes the caller's ActivityField in place. Escalated priority types select
            // EscalatedPriority, and every other priority type selects Priority. Any field type
            // the caller had set before is overwritten.
            if (jobActivityFilter.PriorityType == PriorityDueDateType.Escalated)
            {
                groupByField.FieldType = ActivityStandardField.EscalatedPriority;
            }
            else
            {
                groupByField.FieldType = ActivityStandardField.Priority;
            }
        }
        /// <summary>
        /// Validate WorkTypeName and WorkTypeField GroupBy Colums
        /// </summary>
        private void ValidateWorkTypeAndWorkTypeField(ActivityField groupByField, JobActivityFilter jobActivityFilter)
        {
            // Grouping by work type data fields needs a work queue definition identity with an id.
            // Without one it throws eGroupByFieldSpecifiedWithoutWorkqueueDefinition before any
            // field lookup.
            if (groupByField.FieldType == ActivityStandardField.WorkTypeDataFields)
            {
                if (jobActivityFilter.WorkQueueDefinition.Identity == null || String.IsNullOrEmpty(jobActivityFilter.WorkQueueDefinition.Identity.Id))
                {
                    throw Common.ErrorHandling.ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.eGroupByFieldSpecifiedWithoutWorkqueueDefinition, null);
                }
            }
            if (groupByField.FieldType == ActivityStandardField.WorkTypeDataFields)
            {
                // The metadata field name is upper-cased in place on the caller's object, so later
                // users of this ActivityField, such as the summary conversion, see the upper-case
                // name.
                groupByField.MetaDataFieldName = groupByField.MetaDataFieldName.ToUpperInvariant();
                ArgumentValidator.ValidateStringForNotNullOrEmpty("groupByField.MetaDataFieldName", groupByField.MetaDataFieldName);

                // Looks the name up among the definition's field details using an ordinal,
                // case-sensitive comparison. For example, "amount" becomes "AMOUNT" and matches
                // only a field stored exactly as "AMOUNT". When no field matches,
                // eGroupByFieldMappingInvalidInWorkQueueDefinition is thrown.
                if ((new WorkQueueDefinitionReader().GetFieldDetailsForDefinition(jobActivityFilter.WorkQueueDefinition.Identity)).Find(item => item.Name.Equals(groupByField.MetaDataFieldName, StringComparison.Ordinal)) == null)
                {
                    throw Common.ErrorHandling.ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.eGroupByFieldMappingInvalidInWorkQueueDefinition, null);
                }
            }
        }
    }
}
