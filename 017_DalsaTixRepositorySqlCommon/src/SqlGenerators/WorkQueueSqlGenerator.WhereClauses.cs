/*
 * Builds the WHERE text for work queue queries, one method for live activities (LIVE_ACTIVITY) and
 * one for completed work (JOB_HISTORY), by appending SQL fragments to StringBuilders and adding
 * bound values to a parameter collection passed by ref. Each generator starts either from a
 * resource filter or from a bare " WHERE " followed by the activity type fragment held in the
 * activityTypeFilters field, then appends conditions in a fixed order. A shared isFirstClause
 * flag, passed by ref to most helpers, decides whether the next fragment needs an AND prefix. Job
 * RAG, job state and count conditions are collected separately in otherClauses and appended after
 * the score filter. ApplyActivityTypeFilters turns a bit-flag filter into an OR group of type
 * codes using the lookup table from GetHashtable.
 */
namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Text;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.WorkQueueDefinitions;

    /// <summary>
    /// Provides methods to create SQL statements used in work queue performances.
    /// </summary>
    public partial class WorkQueueSqlGenerator
    {
        /// <summary>
        /// Applies the activity type filters.
        /// </summary>
        /// <param name="filterValue">The filter value.</param>
        /// <param name="queryString">The query string.</param>
        /// <param name="isCompletedWorkSystemQuery">if set to <c>true</c> [is completed work system query].</param>
        private void ApplyActivityTypeFilters(ActivityTypeFilters filterValue, StringBuilder queryString, bool isCompletedWorkSystemQuery)
        {
            // The lookup table is rebuilt on every call; it maps each filter flag to the activity
            // type whose integer code goes into the SQL.
            Hashtable filterNames = this.GetHashtable();
            // The builder is cleared first so the caller's previous content is replaced, and so
            // the emptiness test below can recognise the first matching flag.
            queryString.Clear();

            // AllActivities returns with the builder empty, which adds no type restriction at all.
            if (filterValue == ActivityTypeFilters.AllActivities)
            {
                return;
            }

            // Walks the powers of two 1, 2, 4, 8 and so on up to the PdfActionActivity value,
            // testing one flag bit per pass; bits above that value are never tested.
            for (int i = 1; i <= Convert.ToInt32(ActivityTypeFilters.PdfActionActivity, System.Globalization.CultureInfo.InvariantCulture); i *= 2)
            {
                // Tests one bit of the combined filter value; for example a filter value of 5
                // passes at i = 1 and i = 4 and fails at i = 2.
                if (Convert.ToBoolean(Convert.ToInt32(filterValue, System.Globalization.CultureInfo.InvariantCulture) & i))
                {
                    // The cast back to ActivityTypeFilters is needed because the table keys are
                    // boxed enum values, and a boxed int would not match them; a bit with no table
                    // entry gives null, which Convert.ToInt32 turns into 0.
                    int filterValueToInt = Convert.ToInt32(filterNames[(ActivityTypeFilters)i], System.Globalization.CultureInfo.InvariantCulture);

                    // Completed-work queries compare the ACTIVITY_TYPE column, live queries
                    // compare LIVE_ACTIVITY.TYPE.
                    if (isCompletedWorkSystemQuery)
                    {
                        // The first match opens the group with " AND (" and each later match adds
                        // " OR "; two flags with codes 2 and 7 give " AND (ACTIVITY_TYPE = 2 OR
                        // ACTIVITY_TYPE = 7", and the method appends nothing after the last code.
                        if (string.IsNullOrEmpty(queryString.ToString()))
                        {
                            queryString.Append(string.Format(CultureInfo.InvariantCulture, " AND (ACTIVITY_TYPE = {0}", filterValueToInt));
                        }
                        else
                        {
                            queryString.Append(string.Format(CultureInfo.InvariantCulture, " OR ACTIVITY_TYPE = {0}", filterValueToInt));
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(queryString.ToString()))
                        {
                            queryString.Append(string.Format(CultureInfo.InvariantCulture, " AND (LIVE_ACTIVITY.TYPE = {0}", filterValueToInt));
                        }
                        else
                        {
                            queryString.Append(string.Format(CultureInfo.InvariantCulture, " OR LIVE_ACTIVITY.TYPE = {0}", filterValueToInt));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the hash table.
        /// </summary>
        /// <returns>Hash table</returns>
        private Hashtable GetHashtable()
        {
            // Holds 15 entries, one per single-flag ActivityTypeFilters value from
            // AutomaticActivity to PdfActionActivity, each paired with the LiveActivityType of the
            // same meaning.
            Hashtable ht = new Hashtable();
            ht[ActivityTypeFilters.AutomaticActivity] = LiveActivityType.AutomaticActivity;
            ht[ActivityTypeFilters.ManualActivity] = LiveActivityType.ManualActivity;
            ht[ActivityTypeFilters.WorkAssignmentActivity] = LiveActivityType.WorkAssignmentActivity;
            ht[ActivityTypeFilters.PostProcessingTriggerActivity] = LiveActivityType.PostProcessingTriggerActivity;
            ht[ActivityTypeFilters.RenderingActivity] = LiveActivityType.RenderingActivity;
            ht[ActivityTypeFilters.ProcessingActivity] = LiveActivityType.ProcessingActivity;
            ht[ActivityTypeFilters.ApprovalActivity] = LiveActivityType.ApprovalActivity;
            ht[ActivityTypeFilters.ReportingActivity] = LiveActivityType.ReportingActivity;
            ht[ActivityTypeFilters.DocumentAutomationActivity] = LiveActivityType.DocumentAutomationActivity;
            ht[ActivityTypeFilters.DocumentDeliveryActivity] = LiveActivityType.DocumentDeliveryActivity;
            ht[ActivityTypeFilters.FormsProcessingActivity] = LiveActivityType.FormsProcessingActivity;
            ht[ActivityTypeFilters.WebServiceActivity] = LiveActivityType.WebServiceActivity;
            ht[ActivityTypeFilters.ExchangeIntegrationActivity] = LiveActivityType.ExchangeIntegrationActivity;
            ht[ActivityTypeFilters.PdfGenerationActivity] = LiveActivityType.PDFGenerationActivity;
            ht[ActivityTypeFilters.PdfActionActivity] = LiveActivityType.PDFActionActivity;

            return ht;
        }

        /// <summary>
        /// The GenerateWorkQueueWhere.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <param name="activityFilter">The activity filter.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>Processor Work Queue Where Clause</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need if here")]
        private string GenerateWorkQueueWhere(ResourceIdentity resource, JobActivityFilter activityFilter, ref DatabaseParameterInfoCollection parameters)
        {
            // sbWhere receives the WHERE text in order, while otherClauses gathers AND-prefixed
            // fragments that are appended in one piece further down.
            StringBuilder sbWhere = new StringBuilder();
            StringBuilder otherClauses = new StringBuilder();
            SqlGeneratorResources sqlGenHelper = new SqlGeneratorResources();
            // False means the next fragment must start with AND; it becomes true only when this
            // method writes its own bare WHERE.
            bool isFirstClause = false;

            // Activity type flags and design-type filtering cannot be combined; supplying both
            // throws a user exception before any SQL is built.
            if (activityFilter.ActivityTypeFilters != 0 && activityFilter.UseActivityDesignType == true)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.Client_NotAllowedActivityFilterMutuallyExclusive, null);
            }

            if (activityFilter != null)
            {
                // These fragments go to otherClauses rather than straight into sbWhere, so they
                // land after the score filter; none of these helpers receives the isFirstClause
                // flag.
                otherClauses.Append(this.GetJobRagFilter(activityFilter, false, ref parameters));
                otherClauses.Append(this.GetActivityRagFilter(activityFilter.UseActivityRagStatus, activityFilter.ActivityRagStatus, ref parameters));
                otherClauses.Append(this.GetJobStateFilter(activityFilter, false, ref parameters));
            }

            // The join from LIVE_ACTIVITY to JOB is added for a job RAG result only when none of
            // the job RAG, job state or activity RAG filters is in use.
            if (activityFilter != null && activityFilter.ReturnJobRag && !activityFilter.UseJobRagStatus && !activityFilter.UseJobState && !activityFilter.UseActivityRagStatus)
            {
                otherClauses.Append(" AND LIVE_ACTIVITY.JOB_ID = JOB.JOB_ID ");
            }

            // Count filters are written into otherClauses and apply only when the value is
            // positive, so zero means no filter.
            ApplyDocumentCountAndPageCountFilter(activityFilter, otherClauses);

            // Automatic design node types turn off pool filtering, and the flag feeds each
            // ReturnResourceData call below.
            bool isFilterOnPool = true;
            if (activityFilter.UseActivityDesignType && activityFilter.IsAnAutomaticDesignNodeType)
            {
                isFilterOnPool = false;
            }

            // True only when a main activity summary generator exists, it is not grouping by
            // assigned resource, and no resource id filter is set.
            bool onlyOwnedResourceQuery = false;

            // Not owned by OR in group by mode
            if (this.mainActivitySummarySqlGenerator != null && !this.mainActivitySummarySqlGenerator.GroupByAssignedTo)
            {
                onlyOwnedResourceQuery = !activityFilter.UseResourceId;
            }

            // The resource filter path is taken when there is no filter, or when the assigned
            // filter is not ItemNotAssigned and ReturnResourceData reports that resource data is
            // needed; GetResourceFilter then supplies the start of the clause, and isFirstClause
            // stays false.
            if (activityFilter == null || (activityFilter != null && activityFilter.AssignedResourceFilter != DynamicResourceFilterType.ItemNotAssigned &&
                (sqlGenHelper.ReturnResourceData(activityFilter, isFilterOnPool, onlyOwnedResourceQuery)) == true))
            {
                sbWhere.Append(this.GetResourceFilter(resource, activityFilter, ref parameters));
            }
            else
            {
                sbWhere.Append(@" WHERE ");

                // For live work the join condition opens the list with a trailing AND, so the next
                // fragment must be written without its own AND.
                if (activityFilter != null && activityFilter.CompletedWork == false)
                {
                    sbWhere.Append(" LIVE_ACTIVITY.JOB_ID = JOB.JOB_ID AND ");
                }

                // Nothing has followed the WHERE (or the trailing AND of the join) yet, so the
                // next fragment must not start with AND.
                isFirstClause = true;
                string activityTypeFilter = this.activityTypeFilters;

                if (!string.IsNullOrEmpty(this.activityTypeFilters))
                {
                    activityTypeFilter = activityTypeFilter.TrimStart(' ');

                    // A fragment in the form ApplyActivityTypeFilters produces starts with AND,
                    // which cannot follow WHERE directly; " AND (LIVE_ACTIVITY.TYPE = 3" becomes "
                    // (LIVE_ACTIVITY.TYPE = 3". It now supplies the first condition, so later
                    // fragments need AND; a fragment not starting with AND is appended unchanged
                    // and the flag stays true. The match ignores case.
                    if (activityTypeFilter.IndexOf("AND", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        activityTypeFilter = " " + activityTypeFilter.Substring(3);

                        isFirstClause = false;
                    }
                }

                sbWhere.Append(activityTypeFilter);
            }

            if (activityFilter != null)
            {
                // Both helpers take isFirstClause by ref, so each decides its own AND prefix and
                // clears the flag once it writes a condition.
                sbWhere.Append(this.GetActivityNameFilter(activityFilter.UseActivityName, activityFilter.ActivityName, ref parameters, ref isFirstClause));
                sbWhere.Append(PriorityDueDatePendingTimeSqlGenerator.GeneratePriorityFilterSqlWithDatabaseParameter(activityFilter.UsePrioritySetting, activityFilter.Priority, activityFilter.PriorityType, ref parameters, ref isFirstClause));
            }

            // The MFP work queue (MFPFriendlyAndMFPOnly) takes every MFP friendly and MFP only
            // activity. By default (ExcludeMFPOnly) only activities that are not MFP ready or are
            // MFP friendly pass, so those only an MFP can work never appear in the default view.
            if (activityFilter != null && activityFilter.MFPFilterCriteria == MFPFilterCriteriaType.ItemsReadyForCompletion)
            {
                if (isFirstClause)
                {
                    // Ready for completion accepts Ready, DocumentFailure and
                    // DocumentFatalFailure, written inline as numeric literals rather than
                    // parameters.
                    sbWhere.Append(" LIVE_ACTIVITY.MFP_READY IN (" + Convert.ToInt16(MFPReady.Ready, System.Globalization.CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + "," + Convert.ToInt16(MFPReady.DocumentFailure, System.Globalization.CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + "," + Convert.ToInt16(MFPReady.DocumentFatalFailure, System.Globalization.CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + ")");
                    isFirstClause = false;
                }
                else
                {
                    sbWhere.Append(" AND LIVE_ACTIVITY.MFP_READY IN (" + Convert.ToInt16(MFPReady.Ready, System.Globalization.CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + "," + Convert.ToInt16(MFPReady.DocumentFailure, System.Globalization.CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + "," + Convert.ToInt16(MFPReady.DocumentFatalFailure, System.Globalization.CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + ")");
                }
            }
            else if (activityFilter != null && activityFilter.MFPFilterCriteria == MFPFilterCriteriaType.ItemsInRetry)
            {
                // Retry accepts only the two failure states.
                sbWhere.Append((isFirstClause ? " " : " AND ") + "LIVE_ACTIVITY.MFP_READY IN (" + Convert.ToInt16(MFPReady.DocumentFailure, System.Globalization.CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + "," + Convert.ToInt16(MFPReady.DocumentFatalFailure, System.Globalization.CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + ")");
                isFirstClause = false;
            }
            else if (isFirstClause)
            {
                // Any other MFPFilterCriteria value gets the default set of Ready and NotReady;
                // every branch of this chain writes a condition, so isFirstClause is always false
                // afterwards.
                sbWhere.Append(" LIVE_ACTIVITY.MFP_READY IN (" + Convert.ToInt16(MFPReady.Ready, System.Globalization.CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + "," + Convert.ToInt16(MFPReady.NotReady, System.Globalization.CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + ")");
                isFirstClause = false;
            }
            else
            {
                sbWhere.Append(" AND LIVE_ACTIVITY.MFP_READY IN (" + Convert.ToInt16(MFPReady.Ready, System.Globalization.CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + "," + Convert.ToInt16(MFPReady.NotReady, System.Globalization.CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + ")");
            }

            // A simulation's resources list only its jobs' activities; no other queue lists a simulated job's.
            if (activityFilter != null && !string.IsNullOrEmpty(activityFilter.SimulationId))
            {
                // The simulation id is bound as the @SimulationId parameter rather than written
                // into the text, and both branches can safely start with AND because the MFP
                // condition above always precedes them.
                sbWhere.Append(" AND LIVE_ACTIVITY.SIM_ID = @SimulationId ");
                parameters.Add(new DatabaseParameterInfo { ParameterName = "@SimulationId", ParameterType = DbType.Binary, ParameterValue = activityFilter.SimulationId });
            }
            else
            {
                // Without a simulation id only rows that belong to no simulation pass.
                sbWhere.Append(" AND LIVE_ACTIVITY.SIM_ID IS NULL ");
            }

            // This check passes false for the owned-only argument, unlike the resource-filter
            // check above, so its result can differ from that one.
            if (activityFilter == null || (activityFilter != null && sqlGenHelper.ReturnResourceData(activityFilter, isFilterOnPool, false) == true))
            {
                sbWhere.Append(this.GetProcessSkillLevelFilter(activityFilter, ref parameters, ref isFirstClause));
            }

            if (activityFilter != null && activityFilter.WorkQueueDefinition != null)
            {
                // The definition join is added when the definition has fields or when sorting uses
                // the work type field; it matches by Id bound as Binary when an Id is present,
                // otherwise by Name bound as String, both under @WQDefFilter.
                if (activityFilter.WorkQueueDefinition.Fields.Count > 0 || this.isWorkTypeFieldSpecifiedInSorting)
                {
                    DatabaseParameterInfo wqDef = new DatabaseParameterInfo();
                    wqDef.ParameterName = "@WQDefFilter";

                    if (!string.IsNullOrEmpty(activityFilter.WorkQueueDefinition.Id))
                    {
                        wqDef.ParameterType = DbType.Binary;
                        wqDef.ParameterValue = activityFilter.WorkQueueDefinition.Id;
                        parameters.Add(wqDef);
                        if (isFirstClause)
                        {
                            sbWhere.Append(" LIVE_WORK_QUEUE_DEFINITION.JOBID = LIVE_ACTIVITY.JOB_ID AND LIVE_WORK_QUEUE_DEFINITION.DEFINITION_ID = @WQDefFilter ");
                            isFirstClause = false;
                        }
                        else
                        {
                            sbWhere.Append(" AND LIVE_WORK_QUEUE_DEFINITION.JOBID = LIVE_ACTIVITY.JOB_ID AND LIVE_WORK_QUEUE_DEFINITION.DEFINITION_ID = @WQDefFilter ");
                        }
                    }
                    else
                    {
                        wqDef.ParameterType = DbType.String;
                        wqDef.ParameterValue = activityFilter.WorkQueueDefinition.Name;
                        parameters.Add(wqDef);
                        if (isFirstClause)
                        {
                            sbWhere.Append(" LIVE_WORK_QUEUE_DEFINITION.JOBID = LIVE_ACTIVITY.JOB_ID AND LIVE_WORK_QUEUE_DEFINITION.DEFINITION_NAME = @WQDefFilter ");
                            isFirstClause = false;
                        }
                        else
                        {
                            sbWhere.Append(" AND LIVE_WORK_QUEUE_DEFINITION.JOBID = LIVE_ACTIVITY.JOB_ID AND LIVE_WORK_QUEUE_DEFINITION.DEFINITION_NAME = @WQDefFilter ");
                        }
                    }
                }
            }

            // The field filter fragment comes from workQueueDefinitionSqlGenerator, which does not
            // receive isFirstClause.
            if (activityFilter != null && (activityFilter.WorkQueueDefinition.Fields.Count > 0 && activityFilter.FieldFilter.Filter.Count > 0))
            {
                sbWhere.Append(this.workQueueDefinitionSqlGenerator.GenerateWhereClauseForFieldFilter(activityFilter.WorkQueueDefinition, activityFilter.FieldFilter, ref parameters));
            }

            if (activityFilter != null && activityFilter.GetEmbeddedJobs)
            {
                // Uses the same test as the resource-filter path above, so embedded-job resource
                // status is added only when the resource filter would be built.
                if (activityFilter.AssignedResourceFilter != DynamicResourceFilterType.ItemNotAssigned && (sqlGenHelper.ReturnResourceData(activityFilter, isFilterOnPool, onlyOwnedResourceQuery)) == true)
                {
                    sbWhere.Append(this.GetResourceStatusForEmbeddedJobs(activityFilter.GetEmbeddedJobs, ref parameters, ref isFirstClause));
                }
            }

            if (activityFilter != null)
            {
                if (activityFilter.UseScoreFilter)
                {
                    sbWhere.Append(this.scoreFilterSqlGenerator.GenerateWhereClauseForScoreFilter(activityFilter.UseScoreFilter, activityFilter.ScoreFilter, true, ref isFirstClause));
                }
            }

            // The collected fragments all start with AND, and by this point the MFP and simulation
            // conditions always exist, so the prefix never follows WHERE directly.
            sbWhere.Append(otherClauses.ToString());

            // From here each helper that takes isFirstClause by ref decides its own AND prefix and
            // updates the flag for the next one.
            if (activityFilter != null && activityFilter.CaseTasksOnly == true)
            {
                sbWhere.Append(this.GenerateWhereClauseCaseWorkQueue(ref isFirstClause));
            }

            if (activityFilter != null && activityFilter.Process != null && !string.IsNullOrEmpty(activityFilter.Process.Id))
            {
                sbWhere.Append(this.GenerateWhereClauseForProcess(activityFilter.Process.Id, ref parameters, ref isFirstClause));
            }

            sbWhere.Append(this.GetWhereClauseForCaseFilter(activityFilter, ref parameters, ref isFirstClause));

            if (activityFilter != null && activityFilter.UseCategory)
            {
                sbWhere.Append(this.ConstructCategoryWhereClause(activityFilter.Category.Id, ref parameters, ref isFirstClause));
            }

            if (activityFilter != null && activityFilter.ProcessVersion > 0)
            {
                sbWhere.Append(this.GetProcessVersionFilter(activityFilter.ProcessVersion, ref parameters, ref isFirstClause));
            }

            if (activityFilter != null)
            {
                sbWhere.Append(this.GenerateJobIdsSearchSql(activityFilter.JobIdsFilter, ref parameters, ref isFirstClause));
            }

            if (activityFilter != null && activityFilter.Job != null && !String.IsNullOrEmpty(activityFilter.Job.Id))
            {
                sbWhere.Append(this.GetJobIdWhereClause(activityFilter.Job.Id, ref parameters, ref isFirstClause));
            }

            if (activityFilter != null && activityFilter.NodeId > 0)
            {
                // The flag is passed by value here, so this helper cannot clear it for the helpers
                // that follow.
                sbWhere.Append(this.GetNodeIdWhereClause(activityFilter.NodeId, ref parameters, isFirstClause));
            }

            if (activityFilter != null && activityFilter.PendingTimeFilter != PendingTimeFilterType.NotSet)
            {
                // The pending time filter receives neither the flag nor the parameter collection.
                sbWhere.Append(PriorityDueDatePendingTimeSqlGenerator.CreatePendingTimeFilter(activityFilter));
            }

            sbWhere.Append(this.GetAssignedResourceWhereClause(activityFilter, ref isFirstClause));

            // The machine name filter applies only outside multitenant deployments.
            if (!ApplicationSettings.IsMultitenantDeployment && activityFilter.UseMachineName)
            {
                sbWhere.Append(this.GetAssignedMachineWhereClause(activityFilter, ref parameters));
            }

            if (activityFilter != null && !string.IsNullOrWhiteSpace(activityFilter.SuspendReason))
            {
                sbWhere.Append(this.GenerateWhereClauseForSuspendReason(activityFilter.SuspendReason, ref parameters, ref isFirstClause));
            }

            // These two helpers receive neither the flag nor the parameter collection.
            sbWhere.Append(this.GetTimePendingWhereClause(activityFilter, false));
            sbWhere.Append(this.GetDigitalAssistantWhereClause(activityFilter, false));
            return sbWhere.ToString();
        }

        /// <summary>
        /// Appends exact-match conditions as integer literals, each prefixed with AND, so the
        /// result must follow an existing condition; a DocumentCount of 3 gives " AND
        /// LIVE_ACTIVITY.DOCUMENT_COUNT = 3".
        /// </summary>
        private void ApplyDocumentCountAndPageCountFilter(JobActivityFilter activityFilter, StringBuilder sqlClause)
        {
            if (activityFilter.DocumentCount > 0)
            {
                sqlClause.Append(" AND LIVE_ACTIVITY.DOCUMENT_COUNT = ");
                sqlClause.Append(activityFilter.DocumentCount);
            }

            if (activityFilter.PageCount > 0)
            {
                sqlClause.Append(" AND LIVE_ACTIVITY.PAGE_COUNT = ");
                sqlClause.Append(activityFilter.PageCount);
            }
        }

        /// <summary>
        /// The GenerateWorkQueueCompletedWhere.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <param name="activityFilter">The activity filter.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>Processor Work Queue Completed Where Clause</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need if here")]
        private string GenerateWorkQueueCompletedWhere(ResourceIdentity resource, JobActivityFilter activityFilter, ref DatabaseParameterInfoCollection parameters)
        {
            // Follows the same order as the live version against JOB_HISTORY, but writes no MFP or
            // simulation condition, so it must check whether sbWhere is still just " WHERE "
            // before adding AND-prefixed text.
            StringBuilder sbWhere = new StringBuilder();
            StringBuilder otherClauses = new StringBuilder();
            SqlGeneratorResources sqlGenHelper = new SqlGeneratorResources();
            bool isFirstClause = false;

            // Activity type flags and design-type filtering cannot be combined; supplying both
            // throws a user exception before any SQL is built.
            if (activityFilter.ActivityTypeFilters != 0 && activityFilter.UseActivityDesignType == true)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.Client_NotAllowedActivityFilterMutuallyExclusive, null);
            }

            if (activityFilter != null)
            {
                // Unlike the live version, no activity RAG fragment is collected here.
                otherClauses.Append(this.GetJobRagFilter(activityFilter, false, ref parameters));
                otherClauses.Append(this.GetJobStateFilter(activityFilter, false, ref parameters));
            }

            if (activityFilter != null && activityFilter.ReturnJobRag && !activityFilter.UseJobRagStatus && !activityFilter.UseJobState && !activityFilter.UseActivityRagStatus)
            {
                otherClauses.Append(" AND JOB_HISTORY.JOB_ID = JOB.JOB_ID ");
            }

            bool isFilterOnPool = true;
            if (activityFilter.UseActivityDesignType && activityFilter.IsAnAutomaticDesignNodeType)
            {
                isFilterOnPool = false;
            }

            // Unlike the live version, this test has no ItemNotAssigned check and passes false for
            // owned-only; GetCompletedResourceFilter takes isFirstClause by ref and may set it.
            if (activityFilter == null || (activityFilter != null && sqlGenHelper.ReturnResourceData(activityFilter, isFilterOnPool, false) == true))
            {
                sbWhere.Append(this.GetCompletedResourceFilter(resource, activityFilter, ref parameters, ref isFirstClause));
            }
            else
            {
                // No join to JOB is written here, unlike the live version.
                sbWhere.Append(@" WHERE ");

                isFirstClause = true;
                // A leading AND is stripped from the stored type fragment for the same reason as
                // in the live version, and isFirstClause is then cleared.
                string activityTypeFilter = this.activityTypeFilters;

                if (!string.IsNullOrEmpty(this.activityTypeFilters))
                {
                    activityTypeFilter = activityTypeFilter.TrimStart(' ');

                    if (activityTypeFilter.IndexOf("AND", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        activityTypeFilter = " " + activityTypeFilter.Substring(3);

                        isFirstClause = false;
                    }
                }

                sbWhere.Append(activityTypeFilter);
            }

            if (activityFilter != null)
            {
                sbWhere.Append(this.GetActivityNameFilter(activityFilter.UseActivityName, activityFilter.ActivityName, ref parameters, ref isFirstClause));
            }

            if (activityFilter != null && activityFilter.WorkQueueDefinition != null)
            {
                if (activityFilter.WorkQueueDefinition.Fields.Count > 0 || this.isWorkTypeFieldSpecifiedInSorting)
                {
                    DatabaseParameterInfo wqDef = new DatabaseParameterInfo();
                    wqDef.ParameterName = "@WQDefFilter";

                    if (!string.IsNullOrEmpty(activityFilter.WorkQueueDefinition.Id))
                    {
                        wqDef.ParameterType = DbType.Binary;
                        wqDef.ParameterValue = activityFilter.WorkQueueDefinition.Id;
                        parameters.Add(wqDef);
                        // If nothing has followed the WHERE yet, for example with no type fragment
                        // and no activity name filter, the flag is forced true so the join is
                        // written without AND.
                        if (sbWhere.ToString() == " WHERE ")
                        {
                            isFirstClause = true;
                        }

                        if (isFirstClause)
                        {
                            sbWhere.Append(" LIVE_WORK_QUEUE_DEFINITION.JOBID = JOB_HISTORY.JOB_ID AND LIVE_WORK_QUEUE_DEFINITION.DEFINITION_ID = @WQDefFilter ");
                            isFirstClause = false;
                        }
                        else
                        {
                            sbWhere.Append(" AND LIVE_WORK_QUEUE_DEFINITION.JOBID = JOB_HISTORY.JOB_ID AND LIVE_WORK_QUEUE_DEFINITION.DEFINITION_ID = @WQDefFilter ");
                        }
                    }
                    else
                    {
                        wqDef.ParameterType = DbType.String;
                        wqDef.ParameterValue = activityFilter.WorkQueueDefinition.Name;
                        parameters.Add(wqDef);
                        // Same check as in the Id branch, for the name-matched join.
                        if (sbWhere.ToString() == " WHERE ")
                        {
                            isFirstClause = true;
                        }

                        if (isFirstClause)
                        {
                            sbWhere.Append(" LIVE_WORK_QUEUE_DEFINITION.JOBID = JOB_HISTORY.JOB_ID AND LIVE_WORK_QUEUE_DEFINITION.DEFINITION_NAME = @WQDefFilter ");
                            isFirstClause = false;
                        }
                        else
                        {
                            sbWhere.Append(" AND LIVE_WORK_QUEUE_DEFINITION.JOBID = JOB_HISTORY.JOB_ID AND LIVE_WORK_QUEUE_DEFINITION.DEFINITION_NAME = @WQDefFilter ");
                        }
                    }
                }
            }

            // The field filter fragment comes from workQueueDefinitionSqlGenerator, which does not
            // receive isFirstClause.
            if (activityFilter != null && (activityFilter.WorkQueueDefinition.Fields.Count > 0 && activityFilter.FieldFilter.Filter.Count > 0))
            {
                sbWhere.Append(this.workQueueDefinitionSqlGenerator.GenerateWhereClauseForFieldFilter(activityFilter.WorkQueueDefinition, activityFilter.FieldFilter, ref parameters));
            }

            if (activityFilter != null)
            {
                if (activityFilter.UseScoreFilter)
                {
                    sbWhere.Append(this.scoreFilterSqlGenerator.GenerateWhereClauseForScoreFilter(activityFilter.UseScoreFilter, activityFilter.ScoreFilter, true, ref isFirstClause));
                }
            }

            if (sbWhere.ToString() == " WHERE ")
            {
                // Cleared only when collected clauses are present, because they then supply the
                // first condition, and later helpers must prefix theirs with AND.
                isFirstClause = otherClauses.Length == 0;
                if (!isFirstClause)
                {
                    // Removes the first four characters, which must be " AND"; " AND
                    // JOB_HISTORY.JOB_ID = JOB.JOB_ID " becomes " JOB_HISTORY.JOB_ID = JOB.JOB_ID
                    // ". Any fragment placed in otherClauses must therefore begin with " AND".
                    otherClauses.Remove(0, 4);
                }
            }

            // When sbWhere holds more than " WHERE ", the collected fragments keep their leading
            // AND and follow the conditions already written.
            sbWhere.Append(otherClauses.ToString());

            if (activityFilter != null && activityFilter.CaseTasksOnly == true)
            {
                sbWhere.Append(this.GenerateWhereClauseCaseWorkQueue(ref isFirstClause));
            }

            if (activityFilter != null && activityFilter.Process != null && !string.IsNullOrEmpty(activityFilter.Process.Id))
            {
                sbWhere.Append(this.GenerateWhereClauseForProcess(activityFilter.Process.Id, ref parameters, ref isFirstClause));
            }

            sbWhere.Append(this.GetWhereClauseForCaseFilter(activityFilter, ref parameters, ref isFirstClause));

            if (activityFilter != null && activityFilter.UseCategory)
            {
                // Completed-work versions of the category, process version and job id helpers are
                // used here, in place of the live ones.
                sbWhere.Append(this.ConstructCompletedCategoryWhereClause(activityFilter.Category.Id, ref parameters, ref isFirstClause));
            }

            if (activityFilter != null && activityFilter.ProcessVersion > 0)
            {
                sbWhere.Append(this.GetCompletedProcessVersionFilter(activityFilter.ProcessVersion, ref parameters, ref isFirstClause));
            }

            if (activityFilter != null)
            {
                sbWhere.Append(this.GenerateCompletedJobIdsSearchSql(activityFilter.JobIdsFilter, ref parameters, ref isFirstClause));
            }

            // Here the machine name filter is appended regardless of deployment type, unlike the
            // live version.
            sbWhere.Append(this.GetAssignedResourceWhereClause(activityFilter, ref isFirstClause));
            sbWhere.Append(this.GetAssignedMachineWhereClause(activityFilter, ref parameters));
            // The time-spent clause appears only in the completed version.
            sbWhere.Append(this.GetTimeSpentWhereClause(activityFilter, false));

            sbWhere.Append(this.GetTimePendingWhereClause(activityFilter, false));
            sbWhere.Append(this.GetDigitalAssistantWhereClause(activityFilter, false));

            return sbWhere.ToString();
        }
    }
}
