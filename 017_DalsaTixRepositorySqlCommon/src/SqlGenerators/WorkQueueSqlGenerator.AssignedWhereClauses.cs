/*
 * Builds SQL WHERE text for work-queue activity queries and collects the matching database
 * parameters. The archived builder reads from the FINISHED_JOB tables, while the other helpers
 * target JOB_HISTORY or LIVE_ACTIVITY. GenerateWorkQueueArchivedWhere creates a clause that starts
 * with WHERE and adds one fragment per active filter. The shown helpers return either an empty
 * string or text that begins with " AND". A bool passed by ref travels through the fragment
 * helpers: when true, WHERE has been written with no condition after it yet, so the next fragment
 * leaves out its AND and then clears the flag. Filter values are either added as named parameters
 * or written in as invariant-culture numbers.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Common.Configuration;

namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
    /// <summary>
    /// Generates the sql.
    /// </summary>
    public partial class WorkQueueSqlGenerator
    {
        #region Methods

        /// <summary>
        /// Generate Where clause used to query archived activities
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <param name="activityFilter">The activity filter.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>string instances</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need if here")]
        private string GenerateWorkQueueArchivedWhere(ResourceIdentity resource, JobActivityFilter activityFilter, ref Core.Model.Activities.DatabaseParameterInfoCollection parameters)
        {
            // Builds the clause in two parts. This builder gets the resource part, which starts
            // with WHERE or whatever GetArchivedResourceFilter writes. The next builder gets the
            // AND-prefixed job rag, job state, machine, time and digital-assistant fragments. The
            // second part is joined onto the first only after the work queue definition, field and
            // score filters, and the rest follow after that. The order of the appends decides
            // where the AND-skipping flag is spent.
            StringBuilder sqlForResourceFilter = new StringBuilder();
            StringBuilder sqlForJobStateAndJobRagAndMachine = new StringBuilder();
            // Supplies only the ReturnResourceData decision that chooses between the resource
            // filter and the bare WHERE branch.
            SqlGeneratorResources resources = new SqlGeneratorResources();
            // Set to true whenever WHERE has just been written with no condition after it. Every
            // helper that receives it by ref reads it to decide whether to write a leading AND.
            bool isPreviousFilterPresent = false;
            // Filtering by activity type flags and by design type at once is rejected as
            // conflicting before any SQL is built.
            if (activityFilter.ActivityTypeFilters != ActivityTypeFilters.None && activityFilter.UseActivityDesignType)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ConflictingFilters, null);
            }

            if (activityFilter != null)
            {
                // Both helpers get true, as do the other archive-side calls in this method. They
                // also get the parameter collection by ref so their values travel with the query.
                sqlForJobStateAndJobRagAndMachine.Append(this.GetJobRagFilter(activityFilter, true, ref parameters));
                sqlForJobStateAndJobRagAndMachine.Append(this.GetJobStateFilter(activityFilter, true, ref parameters));
            }

            // Only when the job rag is to be returned and no job rag, job state or activity rag
            // filter is in use does this add the join condition from FINISHED_JOB_HISTORY to
            // FINISHED_JOB.
            if (activityFilter != null && activityFilter.ReturnJobRag && (!activityFilter.UseJobRagStatus && !activityFilter.UseJobState && !activityFilter.UseActivityRagStatus))
            {
                sqlForJobStateAndJobRagAndMachine.Append(" AND FINISHED_JOB_HISTORY.JOB_ID = FINISHED_JOB.JOB_ID ");
            }

            // The machine filter applies only to a named machine other than "All", and never in a
            // multitenant deployment. The trimmed name goes in as @MachineName, so " PC1 " is
            // matched as "PC1".
            if (!string.IsNullOrEmpty(activityFilter.MachineName) && activityFilter.MachineName != "All" && !ApplicationSettings.IsMultitenantDeployment)
            {
                var machineNameParameter = new DatabaseParameterInfo();
                machineNameParameter.ParameterName = "@MachineName";
                machineNameParameter.ParameterType = System.Data.DbType.String;
                machineNameParameter.ParameterValue = activityFilter.MachineName.Trim();
                parameters.Add(machineNameParameter);
                sqlForJobStateAndJobRagAndMachine.Append(" AND FINISHED_JOB_HISTORY.MACHINE_NAME = @MachineName ");
            }

            // Each of these three returns either an empty string or text starting with " AND". The
            // later step that cuts four characters depends on that prefix.
            sqlForJobStateAndJobRagAndMachine.Append(this.GetTimeSpentWhereClause(activityFilter, true));
            sqlForJobStateAndJobRagAndMachine.Append(this.GetTimePendingWhereClause(activityFilter, true));
            sqlForJobStateAndJobRagAndMachine.Append(this.GetDigitalAssistantWhereClause(activityFilter, true));

            // Resource data is turned off only when filtering by design type for an automatic
            // design node type. The flag then feeds ReturnResourceData.
            bool returnResourceData = !(activityFilter.UseActivityDesignType && activityFilter.IsAnAutomaticDesignNodeType);

            // When resource data is wanted, the resource filter writes the opening of the clause
            // and may set the skip flag. Otherwise the clause opens with a bare WHERE followed by
            // the activity type filter text.
            if (activityFilter == null || (activityFilter != null && resources.ReturnResourceData(activityFilter, returnResourceData, false)))
            {
                sqlForResourceFilter.Append(GetArchivedResourceFilter(resource, activityFilter, ref parameters, ref isPreviousFilterPresent));
            }
            else
            {
                sqlForResourceFilter.Append(" WHERE ");
                isPreviousFilterPresent = true;
                // Starts from the activityTypeFilters field text. When that text is empty, only "
                // WHERE " is written and the flag stays true.
                string sql = activityTypeFilters;

                if (!string.IsNullOrEmpty(activityTypeFilters))
                {
                    // A leading AND is removed so the text can follow WHERE directly. For example,
                    // " AND X = 1" trims to "AND X = 1", which becomes "  X = 1". The flag is then
                    // cleared because a condition now follows WHERE.
                    sql = sql.TrimStart(' ');
                    if (sql.IndexOf("AND", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        sql = " " + sql.Substring(3);
                        isPreviousFilterPresent = false;
                    }
                }

                sqlForResourceFilter.Append(sql);
            }

            // Activity Name filter
            if (activityFilter != null)
            {
                // The activity name fragment receives the flag by ref, so it can skip its AND
                // right after a bare WHERE.
                sqlForResourceFilter.Append(GetActivityNameFilter(activityFilter.UseActivityName, activityFilter.ActivityName, ref parameters, ref isPreviousFilterPresent));
            }

            if (activityFilter != null && activityFilter.WorkQueueDefinition != null)
            {
                // The definition parameter and join are added only when the definition has fields
                // or sorting uses the work type field. Otherwise no work queue definition
                // condition is written at all.
                if (activityFilter.WorkQueueDefinition.Fields.Count > 0 || this.isWorkTypeFieldSpecifiedInSorting)
                {
                    DatabaseParameterInfo workQueueDefinitionFilter = new DatabaseParameterInfo();
                    workQueueDefinitionFilter.ParameterName = "@WQDefFilter";
                    // A non-empty Id is bound as a Binary @WQDefFilter and compared with
                    // FINISHED_JOB.WORK_QUEUE_DEFINITION_ID. Without an Id, the definition Name is
                    // bound as a String and compared with FINISHED_JOB_META_DATA.DEFINITION_NAME.
                    if (!string.IsNullOrEmpty(activityFilter.WorkQueueDefinition.Id))
                    {
                        workQueueDefinitionFilter.ParameterType = System.Data.DbType.Binary;
                        workQueueDefinitionFilter.ParameterValue = activityFilter.WorkQueueDefinition.Id;
                        parameters.Add(workQueueDefinitionFilter);
                        // If the clause so far is exactly " WHERE ", the flag is forced true so
                        // that the join is written without AND.
                        if (sqlForResourceFilter.ToString() == " WHERE ")
                        {
                            isPreviousFilterPresent = true;
                        }

                        if (isPreviousFilterPresent)
                        {
                            // Both forms join FINISHED_JOB_META_DATA to FINISHED_JOB_HISTORY on
                            // JOB_ID before comparing the definition. They differ only in the
                            // leading AND.
                            sqlForResourceFilter.Append(" FINISHED_JOB_META_DATA.JOB_ID = FINISHED_JOB_HISTORY.JOB_ID AND FINISHED_JOB.WORK_QUEUE_DEFINITION_ID = @WQDefFilter ");
                            isPreviousFilterPresent = false;
                        }
                        else
                        {
                            sqlForResourceFilter.Append(" AND FINISHED_JOB_META_DATA.JOB_ID = FINISHED_JOB_HISTORY.JOB_ID AND FINISHED_JOB.WORK_QUEUE_DEFINITION_ID = @WQDefFilter ");
                        }
                    }
                    else
                    {
                        workQueueDefinitionFilter.ParameterType = System.Data.DbType.String;
                        workQueueDefinitionFilter.ParameterValue = activityFilter.WorkQueueDefinition.Name;
                        parameters.Add(workQueueDefinitionFilter);
                        if (sqlForResourceFilter.ToString() == " WHERE ")
                        {
                            isPreviousFilterPresent = true;
                        }

                        if (isPreviousFilterPresent)
                        {
                            sqlForResourceFilter.Append(" FINISHED_JOB_META_DATA.JOB_ID = FINISHED_JOB_HISTORY.JOB_ID AND FINISHED_JOB_META_DATA.DEFINITION_NAME = @WQDefFilter ");
                            isPreviousFilterPresent = false;
                        }
                        else
                        {
                            sqlForResourceFilter.Append(" AND FINISHED_JOB_META_DATA.JOB_ID = FINISHED_JOB_HISTORY.JOB_ID AND FINISHED_JOB_META_DATA.DEFINITION_NAME = @WQDefFilter ");
                        }
                    }
                }
            }

            // Field-level filtering needs both definition fields and at least one field filter
            // entry. The workQueueDefinitionSqlGenerator builds that text and its parameters, and
            // the skip flag is not passed to it.
            if (activityFilter != null && activityFilter.WorkQueueDefinition.Fields.Count > 0 && activityFilter.FieldFilter.Filter.Count > 0)
            {
                sqlForResourceFilter.Append(this.workQueueDefinitionSqlGenerator.GenerateWhereClauseForFieldFilter(activityFilter.WorkQueueDefinition, activityFilter.FieldFilter, ref parameters));
            }

            if (activityFilter != null && activityFilter.UseScoreFilter)
            {
                // useLiveDB is false here because this clause reads the archived tables. The score
                // generator receives the flag by ref, like the other fragment helpers.
                sqlForResourceFilter.Append(this.scoreFilterSqlGenerator.GenerateWhereClauseForScoreFilter(activityFilter.UseScoreFilter, activityFilter.ScoreFilter, useLiveDB: false, ref isPreviousFilterPresent));
            }

            // If the resource part wrote WHERE but no condition, the first four characters, "
            // AND", are cut from the job state part so it can follow WHERE directly. For example,
            // " AND FINISHED_JOB_HISTORY.MACHINE_NAME = @MachineName " becomes "
            // FINISHED_JOB_HISTORY.MACHINE_NAME = @MachineName ". This relies on that part
            // starting with " AND". When that part is empty, the flag stays set, so the next
            // fragment still leaves out its AND.
            if (sqlForResourceFilter.ToString() == " WHERE ")
            {
                isPreviousFilterPresent = sqlForJobStateAndJobRagAndMachine.Length == 0;
                if (!isPreviousFilterPresent)
                {
                    sqlForJobStateAndJobRagAndMachine.Remove(0, 4);
                }
            }

            // After this append, the job state part is part of the clause, and every later
            // fragment follows it.
            sqlForResourceFilter.Append(sqlForJobStateAndJobRagAndMachine.ToString());

            if (activityFilter != null && activityFilter.CaseTasksOnly)
            {
                // The case-tasks, process, case, category, process version and job id fragments
                // are appended in this order. Each gets the shared flag by ref, and those that
                // bind values also get the parameter collection.
                sqlForResourceFilter.Append(GenerateArchivedWhereClauseCaseWorkQueue(ref isPreviousFilterPresent));
            }

            // process filter.
            if (activityFilter != null && activityFilter.Process != null && !string.IsNullOrEmpty(activityFilter.Process.Id))
            {
                sqlForResourceFilter.Append(GenerateArchivedWhereClauseForProcess(activityFilter.Process.Id, ref parameters, ref isPreviousFilterPresent));
            }

            // Case filter
            sqlForResourceFilter.Append(GetArchivedWhereClauseForCaseFilter(activityFilter, ref parameters, ref isPreviousFilterPresent));

            // Category filter
            if (activityFilter != null && activityFilter.UseCategory)
            {
                sqlForResourceFilter.Append(ConstructArchivedCategoryWhereClause(activityFilter.Category.Id, ref parameters, ref isPreviousFilterPresent));
            }

            // Process Version Filter
            if (activityFilter != null && activityFilter.ProcessVersion > 0)
            {
                // A process version of zero or less adds no version filter.
                sqlForResourceFilter.Append(this.GetArchivedProcessVersionFilter(activityFilter.ProcessVersion, ref parameters, ref isPreviousFilterPresent));
            }

            // JobIds Filter
            if (activityFilter != null)
            {
                sqlForResourceFilter.Append(this.GenerateArchivedJobIdsSearchSql(activityFilter.JobIdsFilter, ref parameters, ref isPreviousFilterPresent));
            }

            // The completed-resource restriction comes last, so it is the final place where the
            // flag can make a fragment skip its AND.
            sqlForResourceFilter.Append(GetAssignedResourceArchivedWhereClause(activityFilter, ref isPreviousFilterPresent));

            // The result holds only SQL text. The values it refers to were added to parameters
            // along the way, so the caller must run the text together with that same collection.
            return sqlForResourceFilter.ToString();
        }

        /// <summary>
        /// Gets the assigned resource where clause.
        /// </summary>
        /// <param name="activityFilter"></param>
        /// <param name="skipAndStatement"></param>
        /// <returns></returns>
        private string GetAssignedResourceWhereClause(JobActivityFilter activityFilter, ref bool skipAndStatement)
        {
            // Picks the table from CompletedWork. Completed work is filtered on JOB_HISTORY by
            // CompletedResourceFilter, and live work on LIVE_ACTIVITY by AssignedResourceFilter.
            // Each filter type maps to one AUTOMATIC value: Machine 1, ServiceType 2, WorkType 3,
            // App 0. BPMRunAs allows 1, 2 or 3. A filter type that matches no case returns an
            // empty string and leaves the flag unchanged.
            string sqlFilter = string.Empty;
            if (activityFilter.CompletedWork)
            {
                switch (activityFilter.CompletedResourceFilter)
                {
                    case DynamicResourceFilterType.Machine:
                        {
                            // With the flag false this gives " AND JOB_HISTORY.AUTOMATIC = 1". The
                            // fragment is then passed by ref, together with the filter type, to
                            // GenerateMachineServiceTypeSQL, which may change it in place.
                            sqlFilter = skipAndStatement
                                ? " JOB_HISTORY.AUTOMATIC = " + 1.ToString(CultureInfo.InvariantCulture)
                                : " AND JOB_HISTORY.AUTOMATIC = " + 1.ToString(CultureInfo.InvariantCulture);
                            this.GenerateMachineServiceTypeSQL(ref sqlFilter, activityFilter.CompletedResourceFilter);
                            skipAndStatement = false;
                            break;
                        }
                    case DynamicResourceFilterType.ServiceType:
                        {
                            sqlFilter = skipAndStatement
                                ? " JOB_HISTORY.AUTOMATIC = " + 2.ToString(CultureInfo.InvariantCulture)
                                : " AND JOB_HISTORY.AUTOMATIC = " + 2.ToString(CultureInfo.InvariantCulture);
                            this.GenerateMachineServiceTypeSQL(ref sqlFilter, activityFilter.CompletedResourceFilter);
                            skipAndStatement = false;
                            break;
                        }
                    case DynamicResourceFilterType.WorkType:
                        {
                            sqlFilter = skipAndStatement
                                ? " JOB_HISTORY.AUTOMATIC = " + 3.ToString(CultureInfo.InvariantCulture)
                                : " AND JOB_HISTORY.AUTOMATIC = " + 3.ToString(CultureInfo.InvariantCulture);
                            this.GenerateMachineServiceTypeSQL(ref sqlFilter, activityFilter.CompletedResourceFilter);
                            skipAndStatement = false;
                            break;
                        }
                    case DynamicResourceFilterType.BPMRunAs:
                        {
                            // For the two design type integer values checked here, BPMRunAs writes
                            // nothing and leaves the flag as it is.
                            if ((int)activityFilter.ActivityDesignType == 131 || (int)activityFilter.ActivityDesignType == 133)
                            {
                                break;
                            }

                            // Only the AND prefix depends on the flag. The condition text is then
                            // concatenated after it, so the result is either " AND (...)" or just
                            // "(...)" when the flag was set.
                            if (!skipAndStatement)
                            {
                                sqlFilter = " AND";
                                skipAndStatement = false;
                            }
                            // For a WorkQueue design type, the condition also admits rows with
                            // AUTOMATIC 0 whose ACTIVITY_TYPE is one of two fixed values. The
                            // parentheses keep that OR from escaping the surrounding AND chain.
                            if (activityFilter.ActivityDesignType == NodeType.WorkQueue)
                            {
                                //WLQ Assigned to BPM Run as
                                sqlFilter = sqlFilter
                                    + " (JOB_HISTORY.AUTOMATIC IN ("
                                    + 1.ToString(CultureInfo.InvariantCulture)
                                    + ", "
                                    + 2.ToString(CultureInfo.InvariantCulture)
                                    + ", "
                                    + 3.ToString(CultureInfo.InvariantCulture)
                                    + ") OR ( JOB_HISTORY.AUTOMATIC = 0 AND JOB_HISTORY.ACTIVITY_TYPE IN ( "
                                    + 131095.ToString(CultureInfo.InvariantCulture)
                                    + ", "
                                    + 131096.ToString(CultureInfo.InvariantCulture)
                                    + " ))) ";
                            }
                            else
                            {
                                // Other than WLQ's Assigned to BPM Run as
                                sqlFilter = sqlFilter
                                    + " JOB_HISTORY.AUTOMATIC IN ("
                                    + 1.ToString(CultureInfo.InvariantCulture)
                                    + ", "
                                    + 2.ToString(CultureInfo.InvariantCulture)
                                    + ", "
                                    + 3.ToString(CultureInfo.InvariantCulture)
                                    + ") ";
                            }

                            break;
                        }

                    case DynamicResourceFilterType.App:
                        {
                            // App filters on AUTOMATIC 0. Here the int 0 is concatenated directly,
                            // which gives " AND JOB_HISTORY.AUTOMATIC = 0 " when the flag is
                            // false.
                            sqlFilter = skipAndStatement
                                ? " JOB_HISTORY.AUTOMATIC = " + 0 + " "
                                : " AND JOB_HISTORY.AUTOMATIC = " + 0 + " ";
                            skipAndStatement = false;
                            break;
                        }
                }
            }
            else
            {
                // The live-activity branch mirrors the completed one, using LIVE_ACTIVITY columns
                // and AssignedResourceFilter. Its BPMRunAs check uses LIVE_ACTIVITY.TYPE, and its
                // Machine, ServiceType and WorkType cases do not call
                // GenerateMachineServiceTypeSQL.
                switch (activityFilter.AssignedResourceFilter)
                {
                    case DynamicResourceFilterType.Machine:
                        {
                            // For example, with the flag true and the Machine filter, the fragment
                            // is " LIVE_ACTIVITY.AUTOMATIC = 1 " and the flag is cleared, so later
                            // fragments write their AND again.
                            sqlFilter = skipAndStatement
                                ? " LIVE_ACTIVITY.AUTOMATIC = " + 1.ToString(CultureInfo.InvariantCulture) + " "
                                : " AND LIVE_ACTIVITY.AUTOMATIC = " + 1.ToString(CultureInfo.InvariantCulture) + " ";
                            skipAndStatement = false;
                            break;
                        }
                    case DynamicResourceFilterType.ServiceType:
                        {
                            sqlFilter = skipAndStatement
                                ? " LIVE_ACTIVITY.AUTOMATIC = " + 2.ToString(CultureInfo.InvariantCulture) + " "
                                : " AND LIVE_ACTIVITY.AUTOMATIC = " + 2.ToString(CultureInfo.InvariantCulture) + " ";
                            skipAndStatement = false;
                            break;
                        }
                    case DynamicResourceFilterType.WorkType:
                        {
                            sqlFilter = skipAndStatement
                                ? " LIVE_ACTIVITY.AUTOMATIC = " + 3.ToString(CultureInfo.InvariantCulture) + " "
                                : " AND LIVE_ACTIVITY.AUTOMATIC = " + 3.ToString(CultureInfo.InvariantCulture) + " ";
                            skipAndStatement = false;
                            break;
                        }
                    case DynamicResourceFilterType.BPMRunAs:
                        {
                            if ((int)activityFilter.ActivityDesignType == 131 || (int)activityFilter.ActivityDesignType == 133)
                            {
                                break;
                            }

                            if (!skipAndStatement)
                            {
                                sqlFilter = " AND";
                                skipAndStatement = false;
                            }
                            if (activityFilter.ActivityDesignType == NodeType.WorkQueue)
                            {
                                //WLQ Assigned to BPM Run as
                                sqlFilter = sqlFilter
                                    + " (LIVE_ACTIVITY.AUTOMATIC IN ("
                                    + 1.ToString(CultureInfo.InvariantCulture)
                                    + ", "
                                    + 2.ToString(CultureInfo.InvariantCulture)
                                    + ", "
                                    + 3.ToString(CultureInfo.InvariantCulture)
                                    + ") OR ( LIVE_ACTIVITY.AUTOMATIC = 0 AND LIVE_ACTIVITY.TYPE IN ( "
                                    + 131095.ToString(CultureInfo.InvariantCulture)
                                    + ", "
                                    + 131096.ToString(CultureInfo.InvariantCulture)
                                    + " ))) ";
                            }
                            else
                            {
                                // Other than WLQ's Assigned to BPM Run as
                                sqlFilter = sqlFilter
                                    + " LIVE_ACTIVITY.AUTOMATIC IN ("
                                    + 1.ToString(CultureInfo.InvariantCulture)
                                    + ", "
                                    + 2.ToString(CultureInfo.InvariantCulture)
                                    + ", "
                                    + 3.ToString(CultureInfo.InvariantCulture)
                                    + ") ";
                            }

                            break;
                        }

                    case DynamicResourceFilterType.App:
                        {
                            sqlFilter = skipAndStatement
                                ? " LIVE_ACTIVITY.AUTOMATIC = " + 0 + " "
                                : " AND LIVE_ACTIVITY.AUTOMATIC = " + 0 + " ";
                            skipAndStatement = false;

                            break;
                        }
                }
            }

            return sqlFilter;
        }

        /// <summary>
        /// Gets the assigned machine where clause.
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        private string GetAssignedMachineWhereClause(JobActivityFilter activityFilter, ref Core.Model.Activities.DatabaseParameterInfoCollection parameters)
        {
            string sqlForMachine = string.Empty;
            // Uses the same conditions as the archived machine filter: a named machine other than
            // "All", outside multitenant deployments. The trimmed name is added as @MachineName,
            // and the result always starts with " AND" because this helper takes no skip flag.
            if (!string.IsNullOrEmpty(activityFilter.MachineName) && activityFilter.MachineName != "All" && !ApplicationSettings.IsMultitenantDeployment)
            {
                var machineNameParameter = new DatabaseParameterInfo();
                machineNameParameter.ParameterName = "@MachineName";
                machineNameParameter.ParameterType = System.Data.DbType.String;
                machineNameParameter.ParameterValue = activityFilter.MachineName.Trim();
                parameters.Add(machineNameParameter);
                // The column's table name depends on the summary generator. It is MC_NAME_UNIQUE
                // when that generator exists and its AggregateType is
                // CommonApplicationServerNotUsed, and MACHINE_NAMES otherwise, including when the
                // generator is null.
                sqlForMachine = this.mainActivitySummarySqlGenerator != null &&
                                this.mainActivitySummarySqlGenerator.AggregateType ==
                                AggregateType.CommonApplicationServerNotUsed
                    ? " AND MC_NAME_UNIQUE.MACHINE_NAME = @MachineName "
                    : " AND MACHINE_NAMES.MACHINE_NAME = @MachineName ";
            }

            return sqlForMachine;
        }

        /// <summary>
        /// Gets the time spent where clause.
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        /// <param name="isArchive">if set to <c>true</c> [is archive].</param>
        /// <returns></returns>
        private string GetTimeSpentWhereClause(JobActivityFilter activityFilter, bool isArchive)
        {
            string sqlFilter = string.Empty;
            // A duration that converts to zero seconds adds no filter. Any other value, negative
            // included, becomes a literal in the SQL rather than a parameter.
            int timespanInSeconds = Duration.ConvertIntoSeconds(activityFilter.TimeSpent);
            if (timespanInSeconds != 0)
            {
                // Only GreaterThan gives ">". Every other operator value gives "<". For example,
                // 90 seconds with GreaterThan on the archive gives " AND
                // FINISHED_JOB_HISTORY.TIME_SPENT_IN_SECONDS > 90 ".
                string opFilterStr = activityFilter.TimeSpentFilterOperator == OperatorType.GreaterThan ? "> " : "< ";
                sqlFilter = isArchive
                    ? " AND FINISHED_JOB_HISTORY.TIME_SPENT_IN_SECONDS " + opFilterStr + timespanInSeconds.ToString(CultureInfo.InvariantCulture) + " "
                    : " AND JOB_HISTORY.TIME_SPENT_IN_SECONDS " + opFilterStr + timespanInSeconds.ToString(CultureInfo.InvariantCulture) + " ";
            }

            return sqlFilter;
        }

        /// <summary>
        /// Gets the time pending where clause.
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        /// <param name="isArchive">if set to <c>true</c> [is archive].</param>
        /// <returns></returns>
        private string GetTimePendingWhereClause(JobActivityFilter activityFilter, bool isArchive)
        {
            string sqlFilter = string.Empty;
            // A pending duration of zero seconds adds no filter.
            int timespanInSeconds = Duration.ConvertIntoSeconds(activityFilter.TimePending);
            if (timespanInSeconds != 0)
            {
                string opFilterStr = activityFilter.TimePendingFilterOperator == OperatorType.GreaterThan ? "> " : "< ";
                // Completed work compares the stored TIME_PENDING_IN_SECS column of the archive or
                // history table. Live work ignores isArchive and works out the seconds from
                // LIVE_ACTIVITY.PENDING_TIME to the database's current time when the query runs.
                // For example, 300 with LessThan gives " AND DATEDIFF(SECOND,
                // LIVE_ACTIVITY.PENDING_TIME, GETDATE()) < 300 ".
                sqlFilter = activityFilter.CompletedWork
                    ? (isArchive
                        ? " AND FINISHED_JOB_HISTORY.TIME_PENDING_IN_SECS " + opFilterStr + timespanInSeconds.ToString(CultureInfo.InvariantCulture) + " "
                        : " AND JOB_HISTORY.TIME_PENDING_IN_SECS " + opFilterStr + timespanInSeconds.ToString(CultureInfo.InvariantCulture) + " ")
                    : " AND DATEDIFF(SECOND, LIVE_ACTIVITY.PENDING_TIME, GETDATE()) " + opFilterStr + timespanInSeconds.ToString(CultureInfo.InvariantCulture) + " ";
            }

            return sqlFilter;
        }

        /// <summary>
        /// Gets the digital assistant where clause.
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        /// <param name="isArchive">if set to <c>true</c> [is archive].</param>
        /// <returns></returns>
        private string GetDigitalAssistantWhereClause(JobActivityFilter activityFilter, bool isArchive)
        {
            string sqlFilter = string.Empty;
            // The digital-assistant filter applies only to completed work, and only when that
            // option is set. Live queries never get it.
            if (activityFilter.CompletedWork && activityFilter.DigitalAssistantActivitiesOnly)
            {
                if (isArchive)
                {
                    // Unlike most fragments here, this one has no trailing space, so the next
                    // fragment must supply its own leading space.
                    sqlFilter = " AND FINISHED_JOB_HISTORY.COMPLETED_BY_DA = 1";
                }
                else
                {
                    sqlFilter = " AND JOB_HISTORY.COMPLETED_BY_DA = 1";
                }
            }

            return sqlFilter;
        }

        /// <summary>
        /// Gets the archieved specific resource filter.
        /// </summary>
        /// <param name="activityFilter"></param>
        /// <param name="skipAndStatement"></param>
        /// <returns></returns>
        private string GetAssignedResourceArchivedWhereClause(JobActivityFilter activityFilter, ref bool skipAndStatement)
        {
            string sqlFilter = string.Empty;

                // This archived version always reads CompletedResourceFilter and
                // FINISHED_JOB_HISTORY, and it does not check CompletedWork. The AUTOMATIC values
                // are the same as in the live and history version: Machine 1, ServiceType 2,
                // WorkType 3, App 0, with BPMRunAs allowing 1, 2 or 3. Its cases never call
                // GenerateMachineServiceTypeSQL.
                switch (activityFilter.CompletedResourceFilter)
                {
                    case DynamicResourceFilterType.Machine:
                        {
                            sqlFilter = skipAndStatement
                                ? " FINISHED_JOB_HISTORY.AUTOMATIC = " + 1.ToString(CultureInfo.InvariantCulture) + " "
                                : " AND FINISHED_JOB_HISTORY.AUTOMATIC = " + 1.ToString(CultureInfo.InvariantCulture) + " ";
                            skipAndStatement = false;

                            break;
                        }
                    case DynamicResourceFilterType.ServiceType:
                        {
                            sqlFilter = skipAndStatement
                                ? " FINISHED_JOB_HISTORY.AUTOMATIC = " + 2.ToString(CultureInfo.InvariantCulture) + " "
                                : " AND FINISHED_JOB_HISTORY.AUTOMATIC = " + 2.ToString(CultureInfo.InvariantCulture) + " ";
                            skipAndStatement = false;
                            break;
                        }
                    case DynamicResourceFilterType.WorkType:
                        {
                            sqlFilter = skipAndStatement
                                ? " FINISHED_JOB_HISTORY.AUTOMATIC = " + 3.ToString(CultureInfo.InvariantCulture) + " "
                                : " AND FINISHED_JOB_HISTORY.AUTOMATIC = " + 3.ToString(CultureInfo.InvariantCulture) + " ";
                            skipAndStatement = false;
                            break;
                        }
                    case DynamicResourceFilterType.BPMRunAs:
                        {
                            // For the same two design type integer values as elsewhere, BPMRunAs
                            // adds nothing, so the caller's final append is empty.
                            if ((int)activityFilter.ActivityDesignType == 131 || (int)activityFilter.ActivityDesignType == 133)
                            {
                                break;
                            }

                            if (!skipAndStatement)
                            {
                                sqlFilter = " AND";
                                skipAndStatement = false;
                            }
                            // For a WorkQueue design type, rows with AUTOMATIC 0 are also matched
                            // when their FINISHED_JOB_HISTORY.ACTIVITY_TYPE is one of the two
                            // fixed values. The parentheses group the OR so it sits as one
                            // condition after the AND.
                            if (activityFilter.ActivityDesignType == NodeType.WorkQueue)
                            {
                                //WLQ Assigned to BPM Run as
                                sqlFilter = sqlFilter
                                    + " (FINISHED_JOB_HISTORY.AUTOMATIC IN ("
                                    + 1.ToString(CultureInfo.InvariantCulture)
                                    + ", "
                                    + 2.ToString(CultureInfo.InvariantCulture)
                                    + ", "
                                    + 3.ToString(CultureInfo.InvariantCulture)
                                    + ") OR ( FINISHED_JOB_HISTORY.AUTOMATIC = 0 AND FINISHED_JOB_HISTORY.ACTIVITY_TYPE IN ( "
                                    + 131095.ToString(CultureInfo.InvariantCulture)
                                    + ", "
                                    + 131096.ToString(CultureInfo.InvariantCulture)
                                    + " ))) ";
                            }
                            else
                            {
                                // Other than WLQ's Assigned to BPM Run as
                                sqlFilter = sqlFilter
                                    + " FINISHED_JOB_HISTORY.AUTOMATIC IN ("
                                    + 1.ToString(CultureInfo.InvariantCulture)
                                    + ", "
                                    + 2.ToString(CultureInfo.InvariantCulture)
                                    + ", "
                                    + 3.ToString(CultureInfo.InvariantCulture)
                                    + ") ";
                            }
                            break;
                        }
                    case DynamicResourceFilterType.App:
                        {
                            // When this is the first condition after a bare WHERE, the result is "
                            // FINISHED_JOB_HISTORY.AUTOMATIC = 0 " and the flag is cleared.
                            sqlFilter = skipAndStatement
                                ? " FINISHED_JOB_HISTORY.AUTOMATIC = " + 0 + " "
                                : " AND FINISHED_JOB_HISTORY.AUTOMATIC = " + 0 + " ";
                            skipAndStatement = false;
                            break;
                        }
                }

            return sqlFilter;
        }
        #endregion
    }
}
