/*
 * Builds the FROM part of the work queue SELECT text for three sources: live activities, completed
 * history and archived finished jobs. Each generator picks a base table from GetEmbeddedJobs, the
 * work queue field count and ExtendedWorkQueueAsStandard, then appends joins or comma-listed
 * tables for definition or meta data, resources, job, case, skill and category. The methods read
 * the instance fields isWorkTypeFieldSpecifiedInSorting and resourceSkill and the two helper
 * generators. They also write isCaseReference and isCase, so any reader of those flags must run
 * after the FROM generator. Comma-listed tables carry no ON condition here, so unless a WHERE
 * predicate links them the database forms a cross product.
 */
namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
    public partial class WorkQueueSqlGenerator
    {
        /// <summary>
        /// Generate the SQL of the From clause of the Work Queue query
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        /// <returns>The string of the Work Queue from.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        private string GenerateWorkQueueFrom(DalsaTix.Core.Model.Activities.JobActivityFilter activityFilter)
        {
            // A new SqlGeneratorResources is made on every call. Its ReturnResourceData decides,
            // from the filter and two flags, whether the resource tables are added.
            SqlGeneratorResources sqlGeneratorResources = new SqlGeneratorResources();
            var sqlResult = new System.Text.StringBuilder();
            // Both counts stay 0 when the filter is null. They are the two inputs to
            // GetMaximumWorkQueueFieldCount below.
            short workDefinitiondFieldCount = 0;
            if (activityFilter != null)
            {
                // WorkQueueDefinition and its Fields are read with no null check, so a non-null
                // filter must carry a definition object or this line throws.
                workDefinitiondFieldCount = (short)activityFilter.WorkQueueDefinition.Fields.Count;
            }

            short filterCount = 0;
            if (activityFilter != null)
            {
                // The filter's own field limit is passed as the second argument next to the
                // definition's actual field count.
                filterCount = activityFilter.MaximumWorkQueueDefinitionFieldCount;
            }

            // isWorkTypeList is reset before each ReturnResourceData call. It is true unless the
            // filter uses the design type and that type is an automatic node.
            bool isWorkTypeList = true;

            // Check whether work queue get specified field.
            var calculatedMaximumWorkQueueFieldCount =
                workQueueDefinitionSqlGenerator.GetMaximumWorkQueueFieldCount(workDefinitiondFieldCount, filterCount);

            // When GetEmbeddedJobs is true,we have to query both liveActivity and extendWorkqueue, as extendWorkqueue does not have IsEmbedded field to count-in outer wanted activies
            //  otherwise, we should just query extendWorkqueue if we have those extendWorkqueue fields
            if (activityFilter != null && activityFilter.GetEmbeddedJobs)
            {
                // The embedded path always starts from LIVE_ACTIVITY read with NOLOCK and always
                // ends by listing JOB, so the CASE_INSTANCE join further down is added whenever
                // this branch runs.
                sqlResult.Append(" FROM LIVE_ACTIVITY WITH (NOLOCK) ");

                // The machine name helper runs only outside multitenant deployments and only when
                // the filter asks for it. It writes to the same builder straight after the base
                // table, ahead of any comma-listed table.
                if (!DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment
                    && activityFilter.UseMachineName)
                {
                    this.GenerateMachineNameJoinSQL(sqlResult);
                }

                // With extended fields or a sort on a work type field, the definition table is
                // listed here only for resource filters outside the seven resource-based values.
                // For those seven values it is appended at the very end instead. This keeps
                // explicit JOIN ... ON LIVE_ACTIVITY clauses, such as the AssignedResource and
                // DynamicOfferList ones, directly after LIVE_ACTIVITY. In SQL Server a JOIN binds
                // tighter than a comma, so an ON that names LIVE_ACTIVITY after a comma table
                // would not bind.
                if (calculatedMaximumWorkQueueFieldCount > 0
                    || isWorkTypeFieldSpecifiedInSorting)
                {
                    if (activityFilter.AssignedResourceFilter
                            != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.AssignedResource
                        && activityFilter.AssignedResourceFilter
                               != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType
                                   .Worklist
                        && activityFilter.AssignedResourceFilter
                               != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType
                                   .AssignedToResource
                        && activityFilter.AssignedResourceFilter
                               != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType
                                   .WorklistForResource
                        && activityFilter.AssignedResourceFilter
                               != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType
                                   .OfferedToResource
                        && activityFilter.AssignedResourceFilter
                               != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType
                                   .AcceptedByResource
                        && activityFilter.AssignedResourceFilter
                               != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.DynamicOfferList)
                    {
                        // As defined the work queue defintion is for extended work queue,
                        // join the work queue defintion table.
                        sqlResult.Append(" , LIVE_WORK_QUEUE_DEFINITION WITH (NOLOCK)");
                    }
                }
                else if (activityFilter.ExtendedWorkQueueAsStandard)
                {
                    // An outer join keeps activities that have no definition row, with the
                    // definition columns left null. The link is LIVE_ACTIVITY.JOB_ID to
                    // LIVE_WORK_QUEUE_DEFINITION.JOBID.
                    sqlResult.Append(
                        " LEFT OUTER JOIN LIVE_WORK_QUEUE_DEFINITION WITH (NOLOCK) ON LIVE_ACTIVITY.JOB_ID = LIVE_WORK_QUEUE_DEFINITION.JOBID ");
                }

                // Example: UseActivityDesignType true and IsAnAutomaticDesignNodeType true gives
                // false. If either is false, the value stays true.
                isWorkTypeList = true;
                if (activityFilter.UseActivityDesignType && activityFilter.IsAnAutomaticDesignNodeType)
                {
                    isWorkTypeList = false;
                }

                // useResource becomes true only when the summary generator exists, is not grouping
                // by assigned-to, and the filter does not use the resource id. In every other case
                // it stays false. Only this call passes anything but false to ReturnResourceData.
                bool useResource = false;
                if (mainActivitySummarySqlGenerator != null && !this.mainActivitySummarySqlGenerator.GroupByAssignedTo)
                {
                    useResource = !activityFilter.UseResourceId;
                }

                // DynamicOfferList skips ReturnResourceData and always gets these outer joins. The
                // resource string starts with no space, so the text before it must end in one. The
                // base table does, the outer definition join does, and the comma-listed definition
                // table is never added for DynamicOfferList. Only resource rows with STATUS = 0
                // match, and activities with no such row are kept with null resource columns.
                if (activityFilter.AssignedResourceFilter
                    == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.DynamicOfferList)
                {
                    // we have more than one accepted resource - use outer join
                    sqlResult.Append("LEFT OUTER JOIN LIVE_ACTIVITY_RESOURCE WITH (NOLOCK) ON LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT = LIVE_ACTIVITY_RESOURCE.EMBEDDED_PROCESS_COUNT " +
                        "AND LIVE_ACTIVITY.NODE_ID = LIVE_ACTIVITY_RESOURCE.NODE_ID AND LIVE_ACTIVITY.JOB_ID = LIVE_ACTIVITY_RESOURCE.JOB_ID AND LIVE_ACTIVITY.SUB_NODE_ID = LIVE_ACTIVITY_RESOURCE.SUB_NODE_ID AND LIVE_ACTIVITY_RESOURCE.STATUS = 0 " +
                        "LEFT OUTER JOIN AW_RESOURCE WITH (NOLOCK) ON LIVE_ACTIVITY_RESOURCE.ASSIGNED_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID");
                }
                else if (sqlGeneratorResources.ReturnResourceData(activityFilter, isWorkTypeList, useResource))
                {
                    // For AssignedResource in the embedded path, LIVE_ACTIVITY_RESOURCE is an
                    // inner JOIN, so an activity with no STATUS = 0 resource row is dropped.
                    // AW_RESOURCE stays an outer join, so a resource row with no matching resource
                    // record still survives.
                    if (activityFilter.AssignedResourceFilter
                        == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.AssignedResource)
                    {
                        sqlResult.Append(
                            " JOIN LIVE_ACTIVITY_RESOURCE WITH (NOLOCK) ON LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT = LIVE_ACTIVITY_RESOURCE.EMBEDDED_PROCESS_COUNT " +
                            "AND LIVE_ACTIVITY.NODE_ID = LIVE_ACTIVITY_RESOURCE.NODE_ID AND LIVE_ACTIVITY.JOB_ID = LIVE_ACTIVITY_RESOURCE.JOB_ID " +
                            " AND LIVE_ACTIVITY.SUB_NODE_ID = LIVE_ACTIVITY_RESOURCE.SUB_NODE_ID AND LIVE_ACTIVITY_RESOURCE.STATUS = 0 " +
                            "LEFT OUTER JOIN AW_RESOURCE WITH (NOLOCK) ON LIVE_ACTIVITY_RESOURCE.ASSIGNED_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID ");
                    }
                    else
                    {
                        // Every other resource filter lists both tables after commas with no ON
                        // clause.
                        sqlResult.Append(" , LIVE_ACTIVITY_RESOURCE WITH (NOLOCK), AW_RESOURCE WITH (NOLOCK) ");
                    }
                }

                // For Job Table.
                sqlResult.Append(", JOB WITH (NOLOCK) ");
            }
            else
            {
                // The non-embedded live path has three base forms. Extended fields give a NOLOCK
                // base with an optional comma-listed definition table. ExtendedWorkQueueAsStandard
                // gives a base with an outer-joined definition. Otherwise the plain base is used.
                // Unlike the embedded path, a sort on a work type field alone does not take the
                // first form.
                if (calculatedMaximumWorkQueueFieldCount > 0)
                {
                    sqlResult.Append(" FROM LIVE_ACTIVITY WITH (NOLOCK) ");
                    // Same machine name rule as the embedded path, placed directly after the base
                    // table.
                    if (!DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment
                        && activityFilter.UseMachineName)
                    {
                        this.GenerateMachineNameJoinSQL(sqlResult);
                    }

                    // Same seven-value rule as the embedded path. For those values the definition
                    // table is deferred to the final block of the method.
                    if (activityFilter.AssignedResourceFilter != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.AssignedResource
                        && activityFilter.AssignedResourceFilter != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.Worklist
                        && activityFilter.AssignedResourceFilter != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.AssignedToResource
                        && activityFilter.AssignedResourceFilter != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.WorklistForResource
                        && activityFilter.AssignedResourceFilter != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.OfferedToResource
                        && activityFilter.AssignedResourceFilter != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.AcceptedByResource
                        && activityFilter.AssignedResourceFilter != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.DynamicOfferList)
                    {
                        // As defined the work queue defintion is for extended work queue,
                        // join the work queue defintion table.
                        sqlResult.Append(" , LIVE_WORK_QUEUE_DEFINITION WITH (NOLOCK)");
                    }
                }
                else if (activityFilter != null && activityFilter.ExtendedWorkQueueAsStandard)
                {
                    // Join these because for Standard Work Queue DynamicAssignFilter, our from statment 
                    // contains the LIVE_ACTIVITY.JOB_ID = LIVE_WORK_QUEUE_DEFINITION.JOBID
                    sqlResult.Append(" FROM  LIVE_ACTIVITY WITH (NOLOCK) LEFT OUTER JOIN " +
                        " LIVE_WORK_QUEUE_DEFINITION WITH (NOLOCK) ON LIVE_ACTIVITY.JOB_ID = LIVE_WORK_QUEUE_DEFINITION.JOBID ");

                    // Here the machine name output follows the definition outer join, whereas in
                    // the embedded path it comes before the definition table.
                    if (!DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment
                        && activityFilter.UseMachineName)
                    {
                        this.GenerateMachineNameJoinSQL(sqlResult);
                    }
                }
                else
                {
                    // This plain form has no NOLOCK hint. The trailing space keeps whatever is
                    // appended next apart from "LIVE_ACTIVITY".
                    sqlResult.Append(" FROM LIVE_ACTIVITY ");
                    if (!DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment
                        && activityFilter.UseMachineName)
                    {
                        this.GenerateMachineNameJoinSQL(sqlResult);
                    }
                }

                // Same rule as in the embedded path.
                isWorkTypeList = true;
                if (activityFilter.UseActivityDesignType && activityFilter.IsAnAutomaticDesignNodeType)
                {
                    isWorkTypeList = false;
                }

                // DynamicOfferList forces resource tables even when ReturnResourceData is false.
                // Resource data is asked for with useResource always false on this path.
                if (sqlGeneratorResources.ReturnResourceData(activityFilter, isWorkTypeList, false)
                    || activityFilter.AssignedResourceFilter == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.DynamicOfferList)
                {
                    // Unlike the embedded path, AssignedResource here uses LEFT OUTER JOIN for
                    // LIVE_ACTIVITY_RESOURCE, so activities with no STATUS = 0 resource row are
                    // kept. It shares these joins with DynamicOfferList.
                    if (activityFilter.AssignedResourceFilter
                        == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.AssignedResource
                        || activityFilter.AssignedResourceFilter
                        == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.DynamicOfferList)
                    {
                        sqlResult.Append(
                            "LEFT OUTER JOIN LIVE_ACTIVITY_RESOURCE WITH (NOLOCK) ON LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT = LIVE_ACTIVITY_RESOURCE.EMBEDDED_PROCESS_COUNT " +
                            "AND LIVE_ACTIVITY.NODE_ID = LIVE_ACTIVITY_RESOURCE.NODE_ID AND LIVE_ACTIVITY.JOB_ID = LIVE_ACTIVITY_RESOURCE.JOB_ID " +
                            " AND LIVE_ACTIVITY.SUB_NODE_ID = LIVE_ACTIVITY_RESOURCE.SUB_NODE_ID AND LIVE_ACTIVITY_RESOURCE.STATUS = 0 " +
                            "LEFT OUTER JOIN AW_RESOURCE WITH (NOLOCK) ON LIVE_ACTIVITY_RESOURCE.ASSIGNED_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID ");
                    }
                    else
                    {
                        // All other resource filters list both tables after commas, leaving the
                        // link to the WHERE clause.
                        sqlResult.Append(" , LIVE_ACTIVITY_RESOURCE WITH (NOLOCK), AW_RESOURCE WITH (NOLOCK) ");
                    }
                }

                // For Job Table (only required if we are using a specifiec job search or filtered columns).
                if (activityFilter != null
                    && (activityFilter.ReturnJobRag || activityFilter.ReturnScore
                    || activityFilter.UsePrioritySetting != Core.Model.Enumerations.UsePrioritySetting.NotUsingPriority
                    && activityFilter.PriorityType == Core.Model.Enumerations.PriorityDueDateType.WorkItemField
                    || activityFilter.DueDateType == Core.Model.Enumerations.PriorityDueDateType.WorkItemField))
                {
                    // && binds tighter than ||, so the test reads ReturnJobRag or ReturnScore or
                    // (priority in use and priority from a work item field) or due date from a
                    // work item field. Example: RAG and score off, NotUsingPriority, DueDateType
                    // WorkItemField gives JOB listed.
                    sqlResult.Append(" , JOB WITH (NOLOCK)");
                }
            }

            // Join the case job, because we need the data.
            if (sqlResult.ToString().Contains(", JOB WITH (NOLOCK)"))
            {
                // The text search matches both ", JOB WITH (NOLOCK) " from the embedded path and "
                // , JOB WITH (NOLOCK)" from the other path. At this point JOB is always the last
                // table written, so this ON clause naming JOB binds to it. Adding any table
                // between them would break that. The outer join keeps jobs with no associated
                // case.
                sqlResult.Append(" LEFT OUTER JOIN CASE_INSTANCE WITH (NOLOCK) ON JOB.ASSOCIATED_CASE_ID = CASE_INSTANCE.JOB_ID");
            }

            // The resource promote data only makes sense if we are looking for work items.
            isWorkTypeList = true;
            // The rule is recomputed here with the same inputs as inside the branches, so it has
            // the same value whichever branch ran. activityFilter is dereferenced without a null
            // test.
            if (activityFilter.UseActivityDesignType && activityFilter.IsAnAutomaticDesignNodeType)
            {
                isWorkTypeList = false;
            }

            // if the process skill level has been involved.
            if (activityFilter != null
                && sqlGeneratorResources.ReturnResourceData(activityFilter, isWorkTypeList, false)
                && activityFilter.UseResourceId
                && this.resourceSkill == DalsaTix.Core.Model.Enumerations.SkillUsage.ProcessLevel)
            {
                // Join the resource to get the default skill level.
                sqlResult.Append(" , RES_PROCESS_SKILL_LEVEL WITH (NOLOCK) ");
            }

            // SKILL_LEVEL depends only on ReturnResourceProcessSkill and ProcessLevel skill usage.
            // It is independent of the RES_PROCESS_SKILL_LEVEL test above, so either table, both
            // or neither may be listed.
            if (activityFilter != null
                && activityFilter.ReturnResourceProcessSkill
                && this.resourceSkill == DalsaTix.Core.Model.Enumerations.SkillUsage.ProcessLevel)
            {
                sqlResult.Append(" , SKILL_LEVEL WITH (NOLOCK) ");
            }

            if (activityFilter != null)
            {
                // The category text begins with a comma and no space, which is valid after any
                // table name or hint. An empty string leaves the builder unchanged.
                sqlResult.Append(this.GetCategoryJoin(activityFilter.UseCategory));
            }

            // For Case Reference filtering.
            if (activityFilter != null && activityFilter.Case != null)
            {
                // Reading the case properties can raise a FaultException. Only a fault whose code
                // name equals this number, formatted with the invariant culture, is swallowed, and
                // any other fault is rethrown. When it is swallowed, isCaseReference and isCase
                // keep whatever values they held before this call.
                try
                {
                    // These instance fields are written only when the filter carries a Case
                    // object; otherwise they keep the values left by an earlier call. Example:
                    // CaseReference "R" with an empty CaseId gives isCaseReference true and isCase
                    // false.
                    isCaseReference = !string.IsNullOrEmpty(activityFilter.Case.CaseReference);
                    // The && short-circuits, so CaseId is read only when CaseReference is
                    // non-empty. If reading CaseId raises the fault, isCaseReference has already
                    // been assigned on the line above.
                    isCase = isCaseReference && !string.IsNullOrEmpty(activityFilter.Case.CaseId);
                }
                catch (System.ServiceModel.FaultException caseFilteringEx)
                {
                    // The fault code name is compared as text with the number's invariant-culture
                    // decimal form. Any mismatch, including another fault code, is rethrown
                    // unchanged by the bare throw, which keeps its stack trace.
                    if (caseFilteringEx.Code.Name != (-2147199983).ToString(System.Globalization.CultureInfo.InvariantCulture))
                    {
                        throw;
                    }
                }
            }

            // This is the deferred half of the definition table rule. For the seven resource-based
            // values of AssignedResourceFilter, the table is listed last, after every explicit
            // join, so no ON clause that names an earlier table is cut off by it. In the embedded
            // path with extended fields or a work type sort, exactly one of this block and the
            // earlier one lists the table.
            if (calculatedMaximumWorkQueueFieldCount > 0
                || isWorkTypeFieldSpecifiedInSorting)
            {
                if (activityFilter.AssignedResourceFilter == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.AssignedResource
                    || activityFilter.AssignedResourceFilter == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.Worklist
                    || activityFilter.AssignedResourceFilter == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.AssignedToResource
                    || activityFilter.AssignedResourceFilter == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.WorklistForResource
                    || activityFilter.AssignedResourceFilter == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.OfferedToResource
                    || activityFilter.AssignedResourceFilter == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.AcceptedByResource
                    || activityFilter.AssignedResourceFilter == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.DynamicOfferList)
                {
                    // As defined the work queue defintion is for extended work queue,
                    // join the work queue defintion table.
                    sqlResult.Append(" , LIVE_WORK_QUEUE_DEFINITION WITH (NOLOCK)");
                }
            }

            // The result starts with a space before FROM, so it can be appended directly after a
            // SELECT list.
            return sqlResult.ToString();
        }

        /// <summary>
        /// Generate the SQL of the From clause of the completed Work Queue query
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        /// <returns>The string of the Work Queue from.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        private string GenerateCompletedWorkQueueFrom(DalsaTix.Core.Model.Activities.JobActivityFilter activityFilter)
        {
            // Same setup as the live generator: a new resource helper and counts that stay 0 for a
            // null filter.
            SqlGeneratorResources sqlGeneratorResources = new SqlGeneratorResources();
            var sqlResult = new System.Text.StringBuilder();
            short workDefinitiondFieldCount = 0;
            if (activityFilter != null)
            {
                // A non-null filter must carry a definition, or this line throws.
                workDefinitiondFieldCount = (short)activityFilter.WorkQueueDefinition.Fields.Count;
            }

            short filterCount = 0;
            if (activityFilter != null)
            {
                filterCount = activityFilter.MaximumWorkQueueDefinitionFieldCount;
            }

            bool isWorkTypeList = true;

            // Check whether work queue get specified field.
            var calculatedMaximumWorkQueueFieldCount =
                workQueueDefinitionSqlGenerator.GetMaximumWorkQueueFieldCount(workDefinitiondFieldCount, filterCount);

            // When GetEmbeddedJobs is true,we have to query both liveActivity and extendWorkqueue, as extendWorkqueue does not have IsEmbedded field to count-in outer wanted activies
            //  otherwise, we should just query extendWorkqueue if we have those extendWorkqueue fields
            if (activityFilter != null && activityFilter.GetEmbeddedJobs)
            {
                // Completed work starts from JOB_HISTORY. Machine names are joined explicitly
                // below instead of through the machine name helper.
                sqlResult.Append(" FROM JOB_HISTORY WITH (NOLOCK) ");

                if (calculatedMaximumWorkQueueFieldCount > 0
                    || isWorkTypeFieldSpecifiedInSorting)
                {
                    // This seven-value test reads CompletedResourceFilter. The deferred addition
                    // at the end of the method reads AssignedResourceFilter instead.
                    if (activityFilter.CompletedResourceFilter
                            != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.AssignedResource
                        && activityFilter.CompletedResourceFilter
                               != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType
                                   .Worklist
                        && activityFilter.CompletedResourceFilter
                               != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType
                                   .AssignedToResource
                        && activityFilter.CompletedResourceFilter
                               != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType
                                   .WorklistForResource
                        && activityFilter.CompletedResourceFilter
                               != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType
                                   .OfferedToResource
                        && activityFilter.CompletedResourceFilter
                               != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType
                                   .AcceptedByResource
                        && activityFilter.CompletedResourceFilter
                               != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.DynamicOfferList)
                    {
                        // As defined the work queue defintion is for extended work queue,
                        // join the work queue defintion table.
                        sqlResult.Append(" , LIVE_WORK_QUEUE_DEFINITION WITH (NOLOCK)");
                    }
                }
                else if (activityFilter.ExtendedWorkQueueAsStandard)
                {
                    // The definition is outer-joined on JOB_HISTORY.JOB_ID, so history rows with
                    // no definition are kept.
                    sqlResult.Append(
                        " LEFT OUTER JOIN LIVE_WORK_QUEUE_DEFINITION WITH (NOLOCK) ON JOB_HISTORY.JOB_ID = LIVE_WORK_QUEUE_DEFINITION.JOBID ");
                }

                isWorkTypeList = true;
                if (activityFilter.UseActivityDesignType && activityFilter.IsAnAutomaticDesignNodeType)
                {
                    isWorkTypeList = false;
                }

                // A machine table is joined when there is no summary generator, or when the
                // assigned filter is neither AssignedResource nor AcceptedByResource, or when
                // MachineName is set. Example: generator present, AssignedResource, MachineName
                // null gives no machine join.
                if (this.mainActivitySummarySqlGenerator == null
                    || (this.mainActivitySummarySqlGenerator != null
                        && activityFilter.AssignedResourceFilter
                        != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType
                            .AssignedResource
                        && activityFilter.AssignedResourceFilter
                        != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType
                            .AcceptedByResource)
                    || activityFilter.MachineName != null)
                {
                    // A Worklist aggregate takes machine names from MC_NAME_UNIQUE, and any other
                    // case from MACHINE_NAMES. Both are outer-joined on MACHINE_ID, so history
                    // rows with no machine are kept.
                    if (this.mainActivitySummarySqlGenerator != null
                        && this.mainActivitySummarySqlGenerator.AggregateType
                        == DalsaTix.Core.Model.Enumerations.AggregateType.Worklist)
                    {
                        sqlResult.Append(
                            "LEFT OUTER JOIN MC_NAME_UNIQUE WITH (NOLOCK) ON JOB_HISTORY.MACHINE_ID = MC_NAME_UNIQUE.MACHINE_ID ");
                    }
                    else
                    {
                        sqlResult.Append(
                            "LEFT OUTER JOIN MACHINE_NAMES WITH (NOLOCK) ON JOB_HISTORY.MACHINE_ID = MACHINE_NAMES.MACHINE_ID ");
                    }
                }

                // History rows carry RESOURCE_ID directly, so only AW_RESOURCE is needed. For
                // AssignedResource it is outer-joined; for other filters it is comma-listed.
                if (sqlGeneratorResources.ReturnResourceData(activityFilter, isWorkTypeList, false))
                {
                    if (activityFilter.CompletedResourceFilter
                        == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.AssignedResource)
                    {
                        sqlResult.Append(
                            "LEFT OUTER JOIN AW_RESOURCE WITH (NOLOCK) ON JOB_HISTORY.RESOURCE_ID = AW_RESOURCE.RESOURCE_ID ");
                    }
                    else
                    {
                        sqlResult.Append(" , AW_RESOURCE WITH (NOLOCK) ");
                    }
                }
                else if (activityFilter != null && activityFilter.ReturnOnlyAutomatic)
                {
                    sqlResult.Append(
                        "LEFT OUTER JOIN AW_RESOURCE WITH (NOLOCK) ON JOB_HISTORY.RESOURCE_ID = AW_RESOURCE.RESOURCE_ID ");
                }

                // For Job Table.
                sqlResult.Append(", JOB WITH (NOLOCK) ");
            }
            else
            {
                // Same three base forms as the live non-embedded path, built on JOB_HISTORY. This
                // branch adds no machine name join.
                if (calculatedMaximumWorkQueueFieldCount > 0)
                {
                    sqlResult.Append(" FROM JOB_HISTORY WITH (NOLOCK) ");

                    if (activityFilter.CompletedResourceFilter != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.AssignedResource
                        && activityFilter.CompletedResourceFilter != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.Worklist
                        && activityFilter.CompletedResourceFilter != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.AssignedToResource
                        && activityFilter.CompletedResourceFilter != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.WorklistForResource
                        && activityFilter.CompletedResourceFilter != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.OfferedToResource
                        && activityFilter.CompletedResourceFilter != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.AcceptedByResource
                        && activityFilter.CompletedResourceFilter != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.DynamicOfferList)
                    {
                        // As defined the work queue defintion is for extended work queue,
                        // join the work queue defintion table.
                        sqlResult.Append(" , LIVE_WORK_QUEUE_DEFINITION WITH (NOLOCK)");
                    }
                }
                else if (activityFilter != null && activityFilter.ExtendedWorkQueueAsStandard)
                {
                    // Join these because for Standard Work Queue DynamicAssignFilter, our from statment 
                    // contains the LIVE_ACTIVITY.JOB_ID = LIVE_WORK_QUEUE_DEFINITION.JOBID
                    sqlResult.Append(" FROM  JOB_HISTORY WITH (NOLOCK) LEFT OUTER JOIN " +
                        " LIVE_WORK_QUEUE_DEFINITION WITH (NOLOCK) ON JOB_HISTORY.JOB_ID = LIVE_WORK_QUEUE_DEFINITION.JOBID ");
                }
                else
                {
                    // This plain form has no NOLOCK hint. The trailing space keeps the next append
                    // apart from the table name.
                    sqlResult.Append(" FROM JOB_HISTORY ");
                }

                // Unlike the live path, the resource table is added here whatever
                // ReturnResourceData says. It is outer-joined for AssignedResource and
                // comma-listed otherwise.
                if (activityFilter.CompletedResourceFilter
                    == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.AssignedResource)
                {
                    sqlResult.Append("LEFT OUTER JOIN AW_RESOURCE WITH (NOLOCK) " +
                        "ON JOB_HISTORY.RESOURCE_ID = AW_RESOURCE.RESOURCE_ID ");
                }
                else
                {
                    sqlResult.Append(" , AW_RESOURCE WITH (NOLOCK) ");
                }

                // For Job Table (only required if we are using a specific job search or filtered columns).
                if (activityFilter != null
                    && (activityFilter.ReturnJobRag || activityFilter.ReturnScore
                    || activityFilter.UsePrioritySetting != Core.Model.Enumerations.UsePrioritySetting.NotUsingPriority
                    && activityFilter.PriorityType == Core.Model.Enumerations.PriorityDueDateType.WorkItemField
                    || activityFilter.DueDateType == Core.Model.Enumerations.PriorityDueDateType.WorkItemField))
                {
                    // Same precedence as the live test: && binds before ||.
                    sqlResult.Append(" , JOB WITH (NOLOCK)");
                }
            }

            // Join the case job, because we need the data.
            if (sqlResult.ToString().Contains(", JOB WITH (NOLOCK)"))
            {
                // JOB is the last table written when it is present, so this ON clause binds to it.
                sqlResult.Append(" LEFT OUTER JOIN CASE_INSTANCE WITH (NOLOCK) ON JOB.ASSOCIATED_CASE_ID = CASE_INSTANCE.JOB_ID");
            }

            // The resource promote data only makes sense if we are looking for work items.
            isWorkTypeList = true;
            // The same rule as before, recomputed from the filter.
            if (activityFilter.UseActivityDesignType && activityFilter.IsAnAutomaticDesignNodeType)
            {
                isWorkTypeList = false;
            }

            // if the process skill level has been involved.
            if (activityFilter != null
                && sqlGeneratorResources.ReturnResourceData(activityFilter, isWorkTypeList, false)
                && activityFilter.UseResourceId
                && this.resourceSkill == DalsaTix.Core.Model.Enumerations.SkillUsage.ProcessLevel)
            {
                // Join the resource to get the default skill level.
                sqlResult.Append(" , RES_PROCESS_SKILL_LEVEL WITH (NOLOCK) ");
            }

            if (activityFilter != null
                && activityFilter.ReturnResourceProcessSkill
                && this.resourceSkill == DalsaTix.Core.Model.Enumerations.SkillUsage.ProcessLevel)
            {
                sqlResult.Append(" , SKILL_LEVEL WITH (NOLOCK) ");
            }

            if (activityFilter != null)
            {
                sqlResult.Append(this.GetCategoryJoin(activityFilter.UseCategory));
            }

            // For Case Reference filtering.
            if (activityFilter != null && activityFilter.Case != null)
            {
                // Unlike the live generator, there is no fault handling here. Any exception from
                // reading the case properties reaches the caller, and the fields keep their
                // earlier values.
                isCaseReference = !string.IsNullOrEmpty(activityFilter.Case.CaseReference);
                isCase = isCaseReference && !string.IsNullOrEmpty(activityFilter.Case.CaseId);
            }

            if (calculatedMaximumWorkQueueFieldCount > 0
                || isWorkTypeFieldSpecifiedInSorting)
            {
                // The deferred definition table, chosen by AssignedResourceFilter as in the live
                // generator.
                if (activityFilter.AssignedResourceFilter == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.AssignedResource
                    || activityFilter.AssignedResourceFilter == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.Worklist
                    || activityFilter.AssignedResourceFilter == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.AssignedToResource
                    || activityFilter.AssignedResourceFilter == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.WorklistForResource
                    || activityFilter.AssignedResourceFilter == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.OfferedToResource
                    || activityFilter.AssignedResourceFilter == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.AcceptedByResource
                    || activityFilter.AssignedResourceFilter == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.DynamicOfferList)
                {
                    // As defined the work queue defintion is for extended work queue,
                    // join the work queue defintion table.
                    sqlResult.Append(" , LIVE_WORK_QUEUE_DEFINITION WITH (NOLOCK)");
                }
            }

            // The returned text starts with a space before FROM.
            return sqlResult.ToString();
        }

        /// <summary>
        /// Generate the SQL of the From clause of the archived Work Queue query
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        /// <returns>The string of the Work Queue from.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        private string GenerateArchivedWorkQueueFrom(DalsaTix.Core.Model.Activities.JobActivityFilter activityFilter)
        {
            // Same setup as the other two generators.
            SqlGeneratorResources sqlGeneratorResources = new SqlGeneratorResources();
            var sqlResult = new System.Text.StringBuilder();
            short workDefinitiondFieldCount = 0;
            if (activityFilter != null)
            {
                // A non-null filter must carry a definition, or this line throws.
                workDefinitiondFieldCount = (short)activityFilter.WorkQueueDefinition.Fields.Count;
            }

            short filterCount = 0;
            if (activityFilter != null)
            {
                filterCount = activityFilter.MaximumWorkQueueDefinitionFieldCount;
            }

            bool isWorkTypeList = true;

            // Check whether work queue get specified field.
            var calculatedMaximumWorkQueueFieldCount =
                workQueueDefinitionSqlGenerator.GetMaximumWorkQueueFieldCount(workDefinitiondFieldCount, filterCount);

            // When GetEmbeddedJobs is true,we have to query both liveActivity and extendWorkqueue, as extendWorkqueue does not have IsEmbedded field to count-in outer wanted activies
            //  otherwise, we should just query extendWorkqueue if we have those extendWorkqueue fields
            if (activityFilter != null && activityFilter.GetEmbeddedJobs)
            {
                // Archived work starts from FINISHED_JOB with its case outer-joined in place, so
                // this source has no JOB or CASE_INSTANCE step.
                sqlResult.Append(" FROM FINISHED_JOB WITH (NOLOCK)");
                sqlResult.Append(" LEFT OUTER JOIN FINISHED_CASE_INSTANCE WITH (NOLOCK) ON FINISHED_JOB.ASSOCIATED_CASE_ID = FINISHED_CASE_INSTANCE.JOB_ID");

                //Needed here to support joining once extended work queues are implemented
                sqlResult.Append(" INNER JOIN FINISHED_JOB_HISTORY ON FINISHED_JOB.JOB_ID = FINISHED_JOB_HISTORY.JOB_ID");

                // In this source FINISHED_JOB_META_DATA stands in for the definition table. Every
                // addition either checks the built text first or is the first in its branch, so
                // the table is listed at most once per query.
                if (calculatedMaximumWorkQueueFieldCount > 0
                    || isWorkTypeFieldSpecifiedInSorting)
                {
                    if (activityFilter.CompletedResourceFilter
                            != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.AssignedResource
                        && activityFilter.CompletedResourceFilter
                               != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType
                                   .Worklist
                        && activityFilter.CompletedResourceFilter
                               != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType
                                   .AssignedToResource
                        && activityFilter.CompletedResourceFilter
                               != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType
                                   .WorklistForResource
                        && activityFilter.CompletedResourceFilter
                               != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType
                                   .OfferedToResource
                        && activityFilter.CompletedResourceFilter
                               != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType
                                   .AcceptedByResource
                        && activityFilter.CompletedResourceFilter
                               != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.DynamicOfferList
                        && !sqlResult.ToString().Contains("FINISHED_JOB_META_DATA"))
                    {
                        // As defined the work queue defintion is for extended work queue,
                        // join the work queue defintion table.
                        sqlResult.Append(" , FINISHED_JOB_META_DATA WITH (NOLOCK)");
                    }
                }
                else if (activityFilter.ExtendedWorkQueueAsStandard
                         && !sqlResult.ToString().Contains("FINISHED_JOB_META_DATA"))
                {
                    // The meta data is outer-joined on the history JOB_ID, so history rows with no
                    // meta data are kept.
                    sqlResult.Append(
                        " LEFT OUTER JOIN FINISHED_JOB_META_DATA WITH (NOLOCK) ON FINISHED_JOB_HISTORY.JOB_ID = FINISHED_JOB_META_DATA.JOB_ID ");
                }

                isWorkTypeList = true;
                if (activityFilter.UseActivityDesignType && activityFilter.IsAnAutomaticDesignNodeType)
                {
                    isWorkTypeList = false;
                }

                // Whatever was chosen above, the embedded archived path always ends with
                // FINISHED_JOB_META_DATA listed, after a comma if it was not joined earlier.
                if (!sqlResult.ToString().Contains("FINISHED_JOB_META_DATA"))
                {
                    sqlResult.Append(", FINISHED_JOB_META_DATA WITH (NOLOCK) ");
                }
            }
            else
            {
                // Non-embedded archived queries use the same three base choices as the other
                // generators. The first two repeat the case and history joins.
                if (calculatedMaximumWorkQueueFieldCount > 0)
                {
                    sqlResult.Append(" FROM FINISHED_JOB WITH (NOLOCK) ");
                    sqlResult.Append(" LEFT OUTER JOIN FINISHED_CASE_INSTANCE WITH (NOLOCK) ON FINISHED_JOB.ASSOCIATED_CASE_ID = FINISHED_CASE_INSTANCE.JOB_ID");

                    //Needed here to support joining once extended work queues are implemented
                    sqlResult.Append(" INNER JOIN FINISHED_JOB_HISTORY ON FINISHED_JOB.JOB_ID = FINISHED_JOB_HISTORY.JOB_ID");

                    if (activityFilter.CompletedResourceFilter != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.AssignedResource
                        && activityFilter.CompletedResourceFilter != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.Worklist
                        && activityFilter.CompletedResourceFilter != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.AssignedToResource
                        && activityFilter.CompletedResourceFilter != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.WorklistForResource
                        && activityFilter.CompletedResourceFilter != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.OfferedToResource
                        && activityFilter.CompletedResourceFilter != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.AcceptedByResource
                        && activityFilter.CompletedResourceFilter != DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.DynamicOfferList
                        && !sqlResult.ToString().Contains("FINISHED_JOB_META_DATA"))
                    {
                        // As defined the work queue defintion is for extended work queue,
                        // join the work queue defintion table.
                        sqlResult.Append(" , FINISHED_JOB_META_DATA WITH (NOLOCK)");
                    }
                }
                else if (activityFilter != null && activityFilter.ExtendedWorkQueueAsStandard)
                {
                    // Join these because for Standard Work Queue DynamicAssignFilter, our from statment 
                    // contains the LIVE_ACTIVITY.JOB_ID = LIVE_WORK_QUEUE_DEFINITION.JOBID
                    sqlResult.Append(" FROM  FINISHED_JOB WITH (NOLOCK)");
                    sqlResult.Append(" LEFT OUTER JOIN FINISHED_CASE_INSTANCE WITH (NOLOCK) ON FINISHED_JOB.ASSOCIATED_CASE_ID = FINISHED_CASE_INSTANCE.JOB_ID");

                    //Needed here to support joining once extended work queues are implemented
                    sqlResult.Append(" INNER JOIN FINISHED_JOB_HISTORY ON FINISHED_JOB.JOB_ID = FINISHED_JOB_HISTORY.JOB_ID");

                    // The meta data outer join is the first meta data text in this branch, so it
                    // needs no containment check.
                    sqlResult.Append(" LEFT OUTER JOIN " +
                        " FINISHED_JOB_META_DATA WITH (NOLOCK) ON FINISHED_JOB_HISTORY.JOB_ID = FINISHED_JOB_META_DATA.JOB_ID ");
                }
                else
                {
                    // The plain form has no hint, no case join and no history join, and no
                    // trailing space. Every later append starts with a space or a comma, so the
                    // text stays well formed.
                    sqlResult.Append(" FROM FINISHED_JOB");
                }

                // For Job Table (only required if we are using a specific job search or filtered columns).
                if (activityFilter != null
                    && (activityFilter.ReturnJobRag || activityFilter.ReturnScore
                    || activityFilter.UsePrioritySetting != Core.Model.Enumerations.UsePrioritySetting.NotUsingPriority
                    && activityFilter.PriorityType == Core.Model.Enumerations.PriorityDueDateType.WorkItemField
                    || activityFilter.DueDateType == Core.Model.Enumerations.PriorityDueDateType.WorkItemField))
                {
                    // In this source the job-level data test adds meta data rather than a JOB
                    // table, and only when it is not already present.
                    if (!sqlResult.ToString().Contains("FINISHED_JOB_META_DATA"))
                    {
                        sqlResult.Append(" , FINISHED_JOB_META_DATA WITH (NOLOCK)");
                    }
                }
            }

            // The resource promote data only makes sense if we are looking for work items.
            isWorkTypeList = true;
            // The same rule as before, recomputed from the filter.
            if (activityFilter.UseActivityDesignType && activityFilter.IsAnAutomaticDesignNodeType)
            {
                isWorkTypeList = false;
            }

            // if the process skill level has been involved.
            if (activityFilter != null
                && sqlGeneratorResources.ReturnResourceData(activityFilter, isWorkTypeList, false)
                && activityFilter.UseResourceId
                && this.resourceSkill == DalsaTix.Core.Model.Enumerations.SkillUsage.ProcessLevel)
            {
                // Join the resource to get the default skill level.
                sqlResult.Append(" , RES_PROCESS_SKILL_LEVEL WITH (NOLOCK) ");
            }

            // Skill tables follow the same rules as the other two generators, even though this
            // source lists no resource table.
            if (activityFilter != null
                && activityFilter.ReturnResourceProcessSkill
                && this.resourceSkill == DalsaTix.Core.Model.Enumerations.SkillUsage.ProcessLevel)
            {
                sqlResult.Append(" , SKILL_LEVEL WITH (NOLOCK) ");
            }

            if (activityFilter != null)
            {
                sqlResult.Append(this.GetCategoryJoin(activityFilter.UseCategory));
            }

            // For Case Reference filtering.
            if (activityFilter != null && activityFilter.Case != null)
            {
                // Same case flag update as the completed generator, with no fault handling.
                isCaseReference = !string.IsNullOrEmpty(activityFilter.Case.CaseReference);
                isCase = isCaseReference && !string.IsNullOrEmpty(activityFilter.Case.CaseId);
            }

            if (calculatedMaximumWorkQueueFieldCount > 0
                || isWorkTypeFieldSpecifiedInSorting)
            {
                if (activityFilter.AssignedResourceFilter == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.AssignedResource
                    || activityFilter.AssignedResourceFilter == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.Worklist
                    || activityFilter.AssignedResourceFilter == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.AssignedToResource
                    || activityFilter.AssignedResourceFilter == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.WorklistForResource
                    || activityFilter.AssignedResourceFilter == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.OfferedToResource
                    || activityFilter.AssignedResourceFilter == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.AcceptedByResource
                    || activityFilter.AssignedResourceFilter == DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType.DynamicOfferList)
                {
                    // The deferred meta data addition is guarded by a text search, like every
                    // other meta data append in this method.
                    if (!sqlResult.ToString().Contains("FINISHED_JOB_META_DATA"))
                    {
                        // As defined the work queue defintion is for extended work queue,
                        // join the work queue defintion table.
                        sqlResult.Append(" , FINISHED_JOB_META_DATA WITH (NOLOCK)");
                    }
                }
            }

            // The returned text starts with a space before FROM.
            return sqlResult.ToString();
        }

        /// <summary>
        /// When grouped by process we join with Category to get ProcessName
        /// </summary>
        /// <param name="useCategory">if set to <c>true</c> the category table is joined.</param>
        /// <returns>The category join, or an empty string.</returns>
        private string GetCategoryJoin(bool useCategory)
        {
            // An empty string is returned when no category is needed, so callers can append the
            // result without a test. ", BUSINESS_PROCESS" is a comma-listed table with no ON
            // clause and no NOLOCK hint.
            string categoryJoin = string.Empty;
            if (useCategory)
            {
                categoryJoin = ", BUSINESS_PROCESS";
            }

            return categoryJoin;
        }

    }
}
