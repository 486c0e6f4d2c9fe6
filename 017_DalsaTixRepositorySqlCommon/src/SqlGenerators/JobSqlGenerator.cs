using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
    /// <summary>
    /// Class used to generate SQL code to manipulate the JOB table
    /// </summary>
    public class JobSqlGenerator
    {
        #region Private Data Members

        /// <summary>
        /// MainDatabaseAccessor property
        /// </summary>
        private DatabaseAccessor mainDatabaseAccessor;

        /// <summary>
        /// jobTable
        /// </summary>
        private string jobTable = String.Empty;

        /// <summary>
        /// Work queue definition sql generator
        /// </summary>
        private WorkQueueDefinitionSqlGenerator workQueueDefinitionSqlGenerator;

        /// <summary>
        /// Resource sql generator
        /// </summary>
        private ResourceSqlGenerator resourceSqlGenerator;

        /// <summary>
        /// ScoreFilter sql generator
        /// </summary>
        private ScoreFilterSqlGenerator scoreFilterSqlGenerator;

        /// <summary>
        /// jobSummarySqlGenerator private member
        /// </summary>
        private JobsSummarySqlGenerator mainJobsSummarySqlGenerator;

        /// <summary>
        /// Filter by live database columns.
        /// </summary>
        private bool useLiveDB;

        /// <summary>
        /// Determines whether specified field is available to use in sorting.
        /// </summary>
        private bool isStatePercentageSpecifiedInSorting;

        /// <summary>
        /// Determines whether version of the process is specified in filter
        /// </summary>
        private bool useVersion;

        /// <summary>
        /// SLA sql generator
        /// </summary>
        private SLASqlGenerator slaSqlGenerator;

        /// <summary>
        /// Variable table based on the state of job. Whether it is in live or archived database.
        /// </summary>
        private string variableTable = String.Empty;
        #endregion

        /// <summary>
        /// Initializes a new instance of the JobSqlGenerator class
        /// </summary>
        /// <param name="databaseAccessor">The database accessor to use to generate the SQL statements.</param>
        /// <param name="jobsSummarySqlGenerator">The job summary sql generator instance.</param>
        public JobSqlGenerator(DatabaseAccessor databaseAccessor, JobsSummarySqlGenerator jobsSummarySqlGenerator)
        {
            this.mainDatabaseAccessor = databaseAccessor;
            this.mainJobsSummarySqlGenerator = jobsSummarySqlGenerator;
            this.workQueueDefinitionSqlGenerator = new WorkQueueDefinitionSqlGenerator();
            this.resourceSqlGenerator = new ResourceSqlGenerator(databaseAccessor);
            this.scoreFilterSqlGenerator = new ScoreFilterSqlGenerator();
            this.slaSqlGenerator = new SLASqlGenerator();
        }

        /// <summary>
        /// Generates the SQL to query for jobs
        /// </summary>
        /// <param name="resource">The resource for whom this action is being performed.</param>
        /// <param name="jobFilter">The job filter.</param>
        /// <param name="parameters">The database parameters.</param>
        /// <returns>The SQL statement to execute.</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Required")]
        public string GenerateGetJobsSql(
            ResourceIdentity resource,
            JobFilter jobFilter,
            ref DatabaseParameterInfoCollection parameters)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("jobFilter", jobFilter);

            var sql = new StringBuilder();

            // Every later helper reads this field rather than the filter: GetJobTable,
            // GetVariableTable, the join builders and the where-clause builders. It must be
            // assigned before any of them runs. Several helpers also test jobFilter.UseLiveDB
            // directly, so the two are expected to agree for a given filter.
            this.useLiveDB = (jobFilter.DatabaseConnectionType != DatabaseConnectionType.Archive);

            // The table name follows useLiveDB: "JOB" for the live store and "FINISHED_JOB" for
            // the archive. It is cached in a field that the select, where and order-by builders
            // all concatenate into column references.
            this.jobTable = this.GetJobTable();

            // When a summary generator is supplied, it owns the select list and the GROUP BY. Row
            // selection and ordering are then skipped.
            if (this.mainJobsSummarySqlGenerator != null)
            {
                sql.Append(this.mainJobsSummarySqlGenerator.GenerateSelectSql(jobFilter, this.jobTable));
            }
            else
            {
                // This sets a flag that GenerateGetJobsFrom reads to add the state-percentage
                // join. It must run before that method.
                this.CheckIfWorkTypeOrStatePercentageFieldSpecifiedInSorting(jobFilter);
                sql.Append(this.GenerateGetJobsSelect(jobFilter));
            }

            sql.Append(this.GenerateGetJobsFrom(jobFilter, resource));

            sql.Append(this.GenerateGetJobsWhere(jobFilter, ref parameters, resource));

            if (GlobalSettings.GetJobViewAccess())
            {
                // This fixed resource id bypasses the view-access restriction. The same check
                // guards the ACCESS_TOKEN join added in GenerateGetJobsFrom. Both sites must stay
                // in step, or the WHERE text will reference ACCESS_TOKEN without a join, or the
                // join will be left unfiltered.
                if (resource.Id != "7DF43CCDF24611D2804B00104B71BD10")
                {
                    sql.Append(this.GetViewAccess(resource.Id, false));
                }
            }

            if (this.mainJobsSummarySqlGenerator != null)
            {
                sql.Append(this.mainJobsSummarySqlGenerator.GenerateGroupBySql(GroupByFieldPositionInSql.End));
            }
            else
            {
                // Count and aggregate queries return a single value, so no ORDER BY is added.
                if (!jobFilter.GetQueryJobsCount)
                {
                    // Custom sorting applies only when the first sort option names a real field.
                    // If custom sorting is enabled with options but the first field is None,
                    // neither branch adds an ORDER BY.
                    if (GlobalSettings.ServerSettings.ServerEntity.CustomSorting.EnableJobListCustomSorting && jobFilter.SortOptions != null && jobFilter.SortOptions.Count > 0)
                    {
                        if (jobFilter.SortOptions[0].JobField != null && jobFilter.SortOptions[0].JobField.FieldType != JobStandardField.JobFieldNotUsed)
                        {
                            sql.Append(this.ConstructCustomOrderByClause(jobFilter, jobFilter.UseLiveDB));
                        }
                    }
                    else
                    {
                        sql.Append(this.ConstructOrderByClause(jobFilter.ReturnDueDate));
                    }
                }
            }

            return sql.ToString();
        }

        /// <summary>
        /// Generates the SQL to update the job state
        /// </summary>
        /// <param name="status">The job status.</param>
        /// <param name="suspendReason">The suspend reason.</param>
        /// <param name="ignoreFinishTime">Whether the FINISH_TIME field should be updated SQL statement or not.</param>
        /// <returns>The SQL statement.</returns>
        public string GenerateJobStatusSql(JobStatus status, string suspendReason, bool ignoreFinishTime)
        {
            string sql = String.Empty;

            string suspend = String.Empty;

            // Every status update clears SUSPEND_REASON, except for EvaluationFailed and
            // PendingCompletion, which build their own SET lists.
            suspend = ", SUSPEND_REASON = NULL ";

            string finishTime = string.Empty;
            if (!ignoreFinishTime)
            {
                // The trailing comma is needed because this text is placed before SPEND_SO_FAR in
                // the SET list.
                finishTime = " FINISH_TIME = getDate(), ";
            }

            switch (status)
            {
                case JobStatus.Completed:
                case JobStatus.Terminated:

                  // {0} takes the optional FINISH_TIME assignment and {1} the suspend-reason
                  // reset. With ignoreFinishTime true, {0} is empty and FINISH_TIME is left as it
                  // was.
                  sql = @"UPDATE JOB SET JOB_STATUS = @JobStatus  , LAST_MODIFIED_DATE = getDate(), 
                            {0} SPEND_SO_FAR = (SPEND_SO_FAR + @Cost) {1}
                            WHERE JOB_ID = @JodId";
                    sql = string.Format(CultureInfo.InvariantCulture, sql, finishTime, suspend);
                    break;

                case JobStatus.AwaitingCaseCompletionTerminated:

                        // FINISH_TIME is always set here, whatever ignoreFinishTime says. A row
                        // already in the terminating status is left untouched.
                        sql = @"UPDATE JOB SET JOB_STATUS = @JobStatus  , LAST_MODIFIED_DATE = getDate(), 
                            FINISH_TIME = getDate(), SPEND_SO_FAR = (SPEND_SO_FAR + @Cost) {0}
                            WHERE JOB_ID = @JodId AND JOB_STATUS <> @terminating";
                    sql = string.Format(CultureInfo.InvariantCulture, sql, suspend);
                    break;

                case JobStatus.PendingCompletion:
                    // The status is written back unchanged. Only the cost accumulates and the
                    // modified date moves.
                    sql = @"UPDATE JOB SET JOB_STATUS = JOB_STATUS, LAST_MODIFIED_DATE = getDate(), 						  
                             SPEND_SO_FAR = (SPEND_SO_FAR + @Cost) WHERE JOB_ID = @JodId";
                    break;

                case JobStatus.EvaluationFailed:
                   // The update is skipped when the job is already in the evaluation-failed
                   // status.
                   sql = @"UPDATE JOB SET JOB_STATUS = @JobStatus,LAST_MODIFIED_DATE = getDate(), 
                            SPEND_SO_FAR = (SPEND_SO_FAR + @Cost) {0} WHERE JOB_ID = @JodId 
                            AND JOB_STATUS NOT IN (@evaluationFailed)";

                    string evaluationFailedSuspendReason = string.Empty;
                    // The reason is set only when one is given. Otherwise the existing
                    // SUSPEND_REASON is kept rather than cleared.
                    if (!string.IsNullOrWhiteSpace(suspendReason))
                    {
                        evaluationFailedSuspendReason = ", SUSPEND_REASON = @SuspendReason";
                    }

                    sql = string.Format(CultureInfo.InvariantCulture, sql, evaluationFailedSuspendReason);
                    break;

                case JobStatus.Suspended:
                    // The update is skipped while the job is ready for evaluation or has failed
                    // evaluation.
                    sql = @"UPDATE JOB SET JOB_STATUS = @JobStatus,LAST_MODIFIED_DATE = getDate(), 
                            SPEND_SO_FAR = (SPEND_SO_FAR + @Cost) {0} WHERE JOB_ID = @JodId 
                            AND JOB_STATUS NOT IN (@readyForEvaluation, @evaluationFailed)";
                    sql = string.Format(CultureInfo.InvariantCulture, sql, suspend);
                    break;

                case JobStatus.ReadyForEvaluation:
                    // A job becomes ready for evaluation only from the active or
                    // pending-completion statuses. Any other current status makes this a no-op.
                    sql = @"UPDATE JOB SET JOB_STATUS = @JobStatus,LAST_MODIFIED_DATE = getDate(), 
                            SPEND_SO_FAR = (SPEND_SO_FAR + @Cost) {0} 
                            WHERE JOB_ID = @JodId AND JOB_STATUS IN (@active, @pendingCompletion)";
                    sql = string.Format(CultureInfo.InvariantCulture, sql, suspend);
                    break;

                case JobStatus.Ready:
                    // A finished or terminating job is never made ready again.
                    sql = @"UPDATE JOB SET JOB_STATUS = @JobStatus,LAST_MODIFIED_DATE = getDate(), 
                             SPEND_SO_FAR = (SPEND_SO_FAR + @Cost) {0} 
                            WHERE JOB_ID = @JodId AND JOB_STATUS NOT IN (@completed, @terminated, @terminating)";

                    sql = string.Format(CultureInfo.InvariantCulture, sql, suspend);
                    break;

                case JobStatus.NotReady:
                    // Only jobs that are finished, terminating, awaiting completion or archiving
                    // are moved to not ready.
                    sql = @"UPDATE JOB SET JOB_STATUS = @JobStatus,LAST_MODIFIED_DATE = getDate(), 
                            SPEND_SO_FAR = (SPEND_SO_FAR + @Cost) {0} 
                             WHERE JOB_ID = @JodId AND JOB_STATUS IN (@completed, @terminated, @terminating, @awaitingcompletion, @awaitingcasecompletion, @awaitingcompletionterminated, @awaitingcasecompletionterminated, @archiving)";

                    sql = string.Format(CultureInfo.InvariantCulture, sql, suspend);
                    break;

                case JobStatus.AwaitingCompletion:
                    sql = @"UPDATE JOB SET JOB_STATUS = @JobStatus,LAST_MODIFIED_DATE = getDate(), 
                            SPEND_SO_FAR = (SPEND_SO_FAR + @Cost) {0} 
                            WHERE JOB_ID = @JodId";

                    sql = string.Format(CultureInfo.InvariantCulture, sql, suspend);
                    break;

                case JobStatus.AwaitingCaseCompletion:
                case JobStatus.AwaitingCasecompletionSuspended:
                    // FINISH_TIME is always set here, whatever ignoreFinishTime says. Completed
                    // and terminated jobs are excluded.
                    sql = @"UPDATE JOB SET JOB_STATUS = @JobStatus, FINISH_TIME = getDate(),
                                LAST_MODIFIED_DATE = getDate(),
                             SPEND_SO_FAR = (SPEND_SO_FAR + @Cost) {0} WHERE 
                            JOB_ID = @JodId	AND JOB_STATUS NOT IN (@completed, @terminated)";

                    sql = string.Format(CultureInfo.InvariantCulture, sql, suspend);
                    break;

                default:

                    // For all other statuses, jobs that are completed, terminated or terminating
                    // are left unchanged.
                    sql = @"UPDATE JOB SET JOB_STATUS = @JobStatus, LAST_MODIFIED_DATE = getDate(),
                             SPEND_SO_FAR = (SPEND_SO_FAR + @Cost) {0} WHERE 
                            JOB_ID = @JodId	AND JOB_STATUS NOT IN (@completed, @terminated, @terminating)";

                    sql = string.Format(CultureInfo.InvariantCulture, sql, suspend);
                    break;
            }

            return sql;
        }

        /// <summary>
        /// Generates the SQL to query for jobs
        /// </summary>
        /// <param name="addHistory">if set to <c>true</c> contains adding, otherwise contains updating.</param>
        /// <param name="useJobHistoryStatus">Indicates whether this method should generate where clause
        /// for status column. If this is false, properties will be ignored</param>
        /// <param name="status">jobHistoryStatus indicates that status of the activity.</param>
        /// <param name="simulated">if set to <c>true</c>, the added row names its job's simulation (SIM_ID, @SimulationId).</param>
        /// <returns>
        /// The SQL statement to execute.
        /// </returns>
        public string GenerateJobHistorySql(bool addHistory, bool useJobHistoryStatus, JobHistoryStatus status, bool simulated = false)
        {
            string sql = String.Empty;

            if (addHistory)
            {
                sql = @"INSERT INTO JOB_HISTORY (JOB_ID, EMBEDDED_PROCESS_COUNT, NODE_ID, SET_TIME,
                                    SET_TIME_MILLISECS, VERSION, PERFORMED, OVERRUN, PROCESS_ID, PROCESS_NAME,
                                    NODE_NAME, RESOURCE_ID, COST, EXPECTED_COST, TIME_SPENT_IN_SECONDS,
                                    NODE_ID_AFTER_DECISION, OVERRUN_EXCEPTION, MACHINE_ID, WORKING_TIME_SPENT_IN_SECONDS,
                                    DEPENDENCY_INCLUDE, USE_ADV_WORKFLOW_RULES, PERF_RES_INCLUDE, TIME_PENDING_IN_SECS,
                                    WORKING_TIME_PENDING_IN_SECS, DUE_DATE, SUB_JOB_ID, STARTED_SUB_JOB_ID,
                                    MONITORING_DUE_DATE, TARGET_TIME_IN_SECONDS, ACTIVITY_TYPE, DESIGN_TIME_TYPE, AUTOMATIC, DOCUMENT_COUNT, PAGE_COUNT, COMPLETED_BY_DA, TARGET_PROCESS_ID{0}) 
                                    VALUES (@JobId, @EmbeddedProcessCount, @NodeId, @SetTime, @SetTimeMillisecs,
                                    @Version, @Performed, @Overrun, @ProcessId, @ProcessName,
                                    @NodeName, @ResourceId, @Cost, @ExpectedCost, @TimeSpentInSeconds,
                                    @NodeIdAfterDecision, @OverrunException, @MachineId, @WorkingTimeSpentInSeconds,
                                    @DependencyInclude, @UseAdvWorkflowRules, @PerfResInclude, @TimePendingInSecs,
                                    @WorkingTimePendingInSecs, @DueDate, @SubJobId, @StartedSubJobId,
                                    @MonitoringDueDate, @TargetTimeInSeconds, @ActivityType, @DesignTimeType, @Automatic, @DocumentCount, @PageCount, @CompletedByDA, @targetProcessId{1}) ";
                var activitySqlGenerator = new ActivitySqlGenerator();
                sql = string.Format(CultureInfo.InvariantCulture, sql, activitySqlGenerator.GetSimulationIdColumnName(simulated), activitySqlGenerator.GetSimulationIdVariableName(simulated));
            }
            else
            {
                // Rows are keyed by job, embedded process count and node. Every history row for
                // that key is updated unless the PERFORMED condition below narrows it.
                sql = @"UPDATE JOB_HISTORY SET SET_TIME= @SetTime,
                                    SET_TIME_MILLISECS=@SetTimeMillisecs, VERSION=@Version, PERFORMED=@Performed, OVERRUN=@Overrun, PROCESS_ID=@ProcessId, PROCESS_NAME=@ProcessName,
                                    NODE_NAME=@NodeName, RESOURCE_ID=@ResourceId, COST=@Cost, EXPECTED_COST=@ExpectedCost, TIME_SPENT_IN_SECONDS=@TimeSpentInSeconds,
                                    NODE_ID_AFTER_DECISION=@NodeIdAfterDecision, OVERRUN_EXCEPTION=@OverrunException, MACHINE_ID=@MachineId, WORKING_TIME_SPENT_IN_SECONDS=@WorkingTimeSpentInSeconds,
                                    DEPENDENCY_INCLUDE=@DependencyInclude, USE_ADV_WORKFLOW_RULES= @UseAdvWorkflowRules, PERF_RES_INCLUDE= @PerfResInclude, TIME_PENDING_IN_SECS=@TimePendingInSecs,
                                    WORKING_TIME_PENDING_IN_SECS= @WorkingTimePendingInSecs, DUE_DATE=@DueDate, SUB_JOB_ID= @SubJobId, STARTED_SUB_JOB_ID=@StartedSubJobId,
                                    MONITORING_DUE_DATE=@MonitoringDueDate, TARGET_TIME_IN_SECONDS=@TargetTimeInSeconds, ACTIVITY_TYPE=@ActivityType, DESIGN_TIME_TYPE=@DesignTimeType, AUTOMATIC= @Automatic, 
                                    DOCUMENT_COUNT = @DocumentCount, PAGE_COUNT = @PageCount, COMPLETED_BY_DA = @CompletedByDA, TARGET_PROCESS_ID = @targetProcessId
                                    WHERE
                                    JOB_ID =@JobId AND EMBEDDED_PROCESS_COUNT=@EmbeddedProcessCount AND NODE_ID=@NodeId";

                // The paused and resumed activity should be again update because after resume,if we do not 
                // apply with below condition, the update operation called in TerminateProcess will update 
                // the paused activity also. We do not want that.So we are applying with the below condition.
                if (useJobHistoryStatus && status == JobHistoryStatus.Paused)
                {
                    // A paused row is updated only when PERFORMED still equals @status. This
                    // prevents an update for the same job, node and embedded count from also
                    // overwriting the paused activity.
                    sql += " AND PERFORMED = @status";
                }
            }

            return sql;
        }

        /// <summary>
        /// Retrieves the dictionary of column names and their data types
        /// </summary>
        /// <returns>Dictionary of column names and their data types</returns>
        public static Dictionary<string, string> RetrieveJobHistoryTableColumns()
        {
            // The order of these entries is the column order used by the data table and by both
            // column-list builders. The type names are resolved with Type.GetType, so they must be
            // fully qualified core types.
            return new Dictionary<string, string>()
                       {
                           { "JOB_ID", "System.Byte[]" },
                           { "ACTIVITY_TYPE", "System.Int32" },
                           { "SET_TIME", "System.DateTime" },
                           { "SET_TIME_MILLISECS", "System.Int16" },
                           { "EMBEDDED_PROCESS_COUNT", "System.Int16" },
                           { "NODE_ID", "System.Int16" },
                           { "COST", "System.Double" },
                           { "DEPENDENCY_INCLUDE", "System.Int16" },
                           { "EXPECTED_COST", "System.Double" },
                           { "MACHINE_ID", "System.Int16" },
                           { "NODE_ID_AFTER_DECISION", "System.Int16" },
                           { "NODE_NAME", "System.String" },
                           { "OVERRUN", "System.Int16" },
                           { "OVERRUN_EXCEPTION", "System.Int16" },
                           { "PERF_RES_INCLUDE", "System.Int16" },
                           { "PERFORMED", "System.Int16" },
                           { "PROCESS_ID", "System.Byte[]" },
                           { "PROCESS_NAME", "System.String" },
                           { "RESOURCE_ID", "System.Byte[]" },
                           { "RESOURCE_NAME", "System.String" },
                           { "MACHINE_NAME", "System.String" },
                           { "TARGET_TIME_IN_SECONDS", "System.Int32" },
                           { "TIME_PENDING_IN_SECS", "System.Int32" },
                           { "TIME_SPENT_IN_SECONDS", "System.Int32" },
                           { "USE_ADV_WORKFLOW_RULES", "System.Int16" },
                           { "VERSION", "System.Double" },
                           { "WORKING_TIME_PENDING_IN_SECS", "System.Int32" },
                           { "WORKING_TIME_SPENT_IN_SECONDS", "System.Int32" },
                           { "DUE_DATE", "System.DateTime" },
                           { "MONITORING_DUE_DATE", "System.DateTime" },
                           { "STARTED_SUB_JOB_ID", "System.Byte[]" },
                           { "SUB_JOB_ID", "System.Byte[]" },
                           { "DESIGN_TIME_TYPE", "System.Int32" },
                           { "AUTOMATIC", "System.Int16" },
                           { "DOCUMENT_COUNT", "System.Int32" },
                           { "PAGE_COUNT", "System.Int32" },
                           { "OUTCOME_NODE_INFO", "System.String" },
                           { "COMPLETED_BY_DA", "System.Int16" },
                           { "TARGET_PROCESS_ID", "System.Byte[]" }
                       };
        }

        /// <summary>
        /// This method populates jobHistoryDataTable with only required columns.
        /// </summary>
        /// <param name="jobHistoryTableType">Data table object which needs required columns</param>
        public static void PopulateJobHistoryDataTable(JobHistoryTableType jobHistoryTableType)
        {
            if (jobHistoryTableType != null)
            {
                Dictionary<string, string> columnsList = RetrieveJobHistoryTableColumns();
                foreach (string key in columnsList.Keys)
                {
                    // Nothing happens when a null table type is passed.
                    jobHistoryTableType.JobHistoryDataTable.Columns.Add(key, Type.GetType(columnsList[key]));
                }
            }
        }

        /// <summary>
        /// Returns comma separated list of JOB_HISTORY table columns
        /// </summary>
        /// <param name="isLive">whether this method should return columns for live database or archive database</param>
        /// <returns>comma separated list of JOB_HISTORY table columns</returns>
        public static String GetJobHistoryTableColumns(bool isLive)
        {
            IEnumerable<string> columns = RetrieveJobHistoryTableColumns().Select(x => x.Key);

            // The live JOB_HISTORY table has no RESOURCE_NAME or MACHINE_NAME columns. Those names
            // exist only in the archive, or come from joins when moving rows.
            columns = isLive
                ? columns.Where(x => x != "RESOURCE_NAME" && x != "MACHINE_NAME")
                : columns;

            return string.Join(", ", columns);
        }

        /// <summary>
        /// Returns comma separated list of JOB_HISTORY table columns along with the table name to use in select statement.
        /// </summary>
        /// <param name="isLive">whether this method should return columns for live database or archive database</param>
        /// <returns>comma separated list of JOB_HISTORY table columns</returns>
        public static String GetJobHistoryTableColumnsForMove(bool isLive)
        {
            String jobHistoryTableColumns = String.Empty;
            foreach (String column in RetrieveJobHistoryTableColumns().Keys)
            {
                if (isLive)
                {
                    if (column == "RESOURCE_NAME")
                    {
                        // In the live store the resource and machine names are read from joined
                        // tables. The move query must therefore join AW_RESOURCE and
                        // MACHINE_NAMES.
                        jobHistoryTableColumns += "AW_RESOURCE" + "." + column;
                    }
                    else if (column == "MACHINE_NAME")
                    {
                        jobHistoryTableColumns += "MACHINE_NAMES" + "." + column;
                    }
                    else
                    {
                        jobHistoryTableColumns += "JOB_HISTORY" + "." + column;
                    }
                }
                else
                {
                    jobHistoryTableColumns += column;
                }

                jobHistoryTableColumns += ",";
            }

            // This removes the trailing comma added after the last column.
            jobHistoryTableColumns = jobHistoryTableColumns.Trim(',');
            return jobHistoryTableColumns;
        }

        /// <summary>
        /// Generates SQL statement to get a comma separated list of column names from the JOB table based on the filter conditions.
        /// </summary>
        /// <param name="getProcessData">Whether to include the proecess data.</param> 
        /// <param name="getResourceData">Whether to include the resource data.</param> 
        /// <param name="getCaseData">Whether to include the case data.</param> 
        /// <returns>Returns the SQL statement to execute.</returns>
        public static string GetJobTableColumnNames(bool getProcessData, bool getResourceData, bool getCaseData)
        {
            string sql = @"SELECT JOB.CREATION_TIME, JOB.START_TIME,								JOB.FINISH_TIME,JOB.EXPECTED_FINISH_TIME,JOB.JOB_STATUS,JOB.VERSION,JOB.CREATOR,JOB.PROCESS_ID,
									JOB.PROCESS_NAME,JOB.JOB_ID, ORIGIN_SERVER_ID,JOB.COST_OVERRUN,
									JOB.DURATION_OVERRUN,JOB.RAISED_BY,JOB.EXCEPTION_CODE, JOB.OWNER_PROCESS_ID,
									JOB.JOB_OWNER_ID,JOB.STATE,	JOB.ASSOCIATED_CASE_ID,JOB.BUDGET,
									JOB.HOLD_TIME,JOB.ACTIVATION_TIME,	JOB.REASON_FOR_HOLD,JOB.EMBEDDED_PROCESS_COUNT,
									JOB.PRIORITY,JOB.WORK_QUEUE_DEFINITION_ID,
									 JOB.SPEND_SO_FAR,
									JOB.TYPE, JOB.ROOT_JOB_ID, JOB.CATEGORY_ID, JOB.EXPECTED_COST, JOB.EXPECTED_DURATION_IN_SECONDS,
									JOB.SKIN_ID, JOB.LAST_MODIFIED_DATE, JOB.SLA_STATUS2_DATE, JOB.SLA_STATUS3_DATE, JOB.SLA_STATUS4_DATE, 
                                    JOB.SLA_STATUS5_DATE, JOB.SCORE, JOB.CUST_DATA, JOB.JOB_SOURCE, JOB.LANGUAGE, JOB.CAPTURE_ENABLED, JOB.TEST_DEBUG_MODE, JOB.MACHINE_ID, JOB.DOCUMENT_SET_RULES";

            // These extra columns require the matching AW_RESOURCE, BUSINESS_PROCESS,
            // BUSINESS_PROCESS_STATE and CASE_INSTANCE joins in whatever query uses this list.
            if (getResourceData)
            {
                sql += ",AW_RESOURCE.RESOURCE_NAME ";
            }

            if (getProcessData)
            {
                sql += ",BUSINESS_PROCESS.PROCESS_TYPE,BUSINESS_PROCESS_STATE.STATE_PERCENT ";
            }

            if (getCaseData)
            {
                sql += ",CASE_INSTANCE.CASE_REFERENCE ";
            }

            return sql;
        }

        /// <summary>
        /// Checks if the liveDb is true and if the worktype or work queue meta data field is specified as sort field the job, 
        /// before framing the build SQL
        /// </summary>
        /// <param name="jobFilter">The job filter.</param>
        private void CheckIfWorkTypeOrStatePercentageFieldSpecifiedInSorting(JobFilter jobFilter)
        {
            if (GlobalSettings.ServerSettings.ServerEntity.CustomSorting.EnableJobListCustomSorting && jobFilter.SortOptions != null && jobFilter.SortOptions.Count > 0)
            {
                if (jobFilter.SortOptions[0].JobField != null && jobFilter.SortOptions[0].JobField.FieldType != JobStandardField.JobFieldNotUsed)
                {
                    // The flag is only ever set to true here, never reset. On a reused instance it
                    // stays true for later queries.
                    if (jobFilter.SortOptions.Exists(x => x.JobField != null && x.JobField.FieldType == JobStandardField.StatePercentage))
                    {
                        this.isStatePercentageSpecifiedInSorting = true;
                    }
                }
            }
        }

        /// <summary>
        /// BuildAggregateTypeSelect.
        /// </summary>
        /// <param name="jobFilter">job filter.</param>
        /// <param name="sql">Sql Statement.</param>
        /// <param name="columnPosition">Column Position.</param>
        private void BuildAggregateTypeSelect(JobFilter jobFilter, StringBuilder sql, string columnPosition)
        {
            // AggregateFunction.None writes nothing here. The caller handles that case with COUNT
            // before reaching this method.
            switch (jobFilter.AggregateType)
            {
                case AggregateFunction.Sum:
                    sql.Append("SELECT SUM(CAST(FIELD" + columnPosition + "VALUE AS DECIMAL)) ");
                    break;

                case AggregateFunction.Average:
                    sql.Append("SELECT AVG(CAST(FIELD" + columnPosition + "VALUE AS DECIMAL)) ");
                    break;

                case AggregateFunction.Max:
                    sql.Append("SELECT MAX(CAST(FIELD" + columnPosition + "VALUE AS DECIMAL)) ");
                    break;

                case AggregateFunction.Min:
                    sql.Append("SELECT MIN(CAST(FIELD" + columnPosition + "VALUE AS DECIMAL)) ");
                    break;
            }
        }

        /// <summary>
        /// Returns the select clause of select statement.
        /// </summary>
        /// <param name="jobFilter">JobFilter.</param>
        /// <returns>Select clause of select statement.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        private string GenerateGetJobsSelect(JobFilter jobFilter)
        {
            ArgumentValidator.ValidateForNotNull("jobFilter", jobFilter);

            var sql = new StringBuilder();

            this.jobTable = this.GetJobTable();

            string businessProcessTableInLive = string.Empty;

            // The category where clause in the live store references BUSINESS_PROCESS.
            // ConstructSqlJoins only joins BUSINESS_PROCESS when no process name is given. So when
            // a process name is present and a real category is chosen, the table is added to the
            // FROM list as a comma join instead. The fixed category id compared here is treated
            // the same as no category.
            if (!String.IsNullOrEmpty(jobFilter.Category.Id)
               && jobFilter.Category.Id != "DF6F07856D1D47BBB68F35901162EAD1"
               && !String.IsNullOrEmpty(jobFilter.Process.Name))
            {
                businessProcessTableInLive = "BUSINESS_PROCESS, ";
            }

            if (jobFilter.GetQueryJobsCount)
            {
                if (jobFilter.AggregateType == AggregateFunction.None)
                {
                    // Without an aggregate, the count uses the job id.
                    sql.Append("SELECT COUNT(" + this.jobTable + ".JOB_ID) ");
                }
                else
                {
                    var wqDefSqlGenerator = new WorkQueueDefinitionSqlGenerator();
                    var targetMetadata = new WorkQueueDefinitionField { Name = jobFilter.AggregateMetadataField };
                    // The aggregate column is found by field name in the definition. An unknown
                    // name fails the request rather than producing SQL for a missing column.
                    targetMetadata = wqDefSqlGenerator.FindWorkQueueDefinitionFieldUsingName(targetMetadata, jobFilter.WorkQueueDefinition.Fields);
                    if (targetMetadata == null)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.WorkQueueFieldNameInvalid, null);
                    }

                    // The field position selects the column. For example, position 2 with Sum
                    // gives "SELECT SUM(CAST(FIELD2VALUE AS DECIMAL))".
                    string columnPosition = targetMetadata.Position.ToString(CultureInfo.InvariantCulture);
                    this.BuildAggregateTypeSelect(jobFilter, sql, columnPosition);
                }
            }
            else
            {
                if (!jobFilter.IsOracle)
                {
                    // SQL Server limits the rows with TOP. The Oracle branch adds no row limit in
                    // this text.
                    sql.Append("SELECT TOP " + jobFilter.MaxNumberToRetrieve.ToString() + " CREATION_TIME, START_TIME, FINISH_TIME, JOB_STATUS, \r\n" +
                       "\t\t\t\t\t   " + this.jobTable + ".VERSION, " + this.jobTable + ".JOB_ID, " + this.jobTable + ".PROCESS_ID, " + this.jobTable + ".SKIN_ID, LANGUAGE, " + this.jobTable + ".BUDGET, " + this.jobTable + ".EXPECTED_COST, " + this.GetSpendColumnName());
                }
                else
                {
                    sql.Append("SELECT CREATION_TIME, START_TIME, FINISH_TIME, JOB_STATUS,\r\n" +
                      "\t\t\t\t\t   " + this.jobTable + ".VERSION, " + this.jobTable + ".JOB_ID, " + this.jobTable + ".PROCESS_ID, " + this.jobTable + ".SKIN_ID, LANGUAGE, " + this.jobTable + ".BUDGET, " + this.jobTable + ".EXPECTED_COST, " + this.GetSpendColumnName());
                }

                if (jobFilter.ReturnPriority)
                {
                    sql.Append(", " + this.jobTable + ".PRIORITY ");
                }

                sql.Append(", " + this.jobTable + ".TYPE ");

                if (jobFilter.UseLiveDB)
                {
                    sql.Append(", AW_RESOURCE.RESOURCE_NAME ");
                }
                else
                {
                    sql.Append(", RESOURCE_NAME, CREATOR ");
                }

                if (jobFilter.ReturnAdvancedJobDetails)
                {
                    if (jobFilter.UseLiveDB)
                    {
                        sql.Append(", CASE_INSTANCE.CASE_REFERENCE ");
                    }
                    else
                    {
                        sql.Append(", FINISHED_CASE_INSTANCE.CASE_REFERENCE ");
                    }
                }

                if (String.IsNullOrEmpty(jobFilter.Process.Name))
                {
                    if (jobFilter.UseLiveDB)
                    {
                        sql.Append(", JOB.PROCESS_NAME ");
                    }
                    else
                    {
                        sql.Append(", PROCESS_NAME ");
                    }
                }

                if (String.IsNullOrEmpty(jobFilter.OriginServer.Name))
                {
                    if (jobFilter.UseLiveDB)
                    {
                        sql.Append(", KNOWN_SERVERS.SERVER_NAME ");
                    }
                    else
                    {
                        sql.Append(", ORIGIN_SERVER_NAME ");
                    }
                }

                if (jobFilter.ReturnExtraSlaData)
                {
                    if (jobFilter.UseLiveDB)
                    {
                        sql.Append(", JOB.SLA_STATUS2_DATE,JOB.SLA_STATUS3_DATE,JOB.SLA_STATUS4_DATE,JOB.SLA_STATUS5_DATE ");
                    }
                    else
                    {
                        sql.Append(", FINISHED_JOB.SLA_STATUS2_DATE,FINISHED_JOB.SLA_STATUS3_DATE,FINISHED_JOB.SLA_STATUS4_DATE,FINISHED_JOB.SLA_STATUS5_DATE  ");
                    }
                }

                // This test uses the instance field rather than jobFilter.UseLiveDB.
                if (useLiveDB)
                {
                    sql.Append(",JOB.STATE ");
                }

                if (jobFilter.ReturnDueDate)
                {
                    sql.Append(", " + this.jobTable + ".EXPECTED_FINISH_TIME ");
                }

                sql.Append(", " + this.jobTable + ".CUST_DATA");

                if (jobFilter.ReturnScore)
                {
                    sql.Append(", " + this.jobTable + ".SCORE ");
                }

                if (jobFilter.ReturnOwnerDetails)
                {
                    if (jobFilter.UseLiveDB)
                    {
                        sql.Append(",JOB.JOB_OWNER_ID,OWNER.RESOURCE_NAME ");
                    }
                    else
                    {
                        sql.Append(",FINISHED_JOB.JOB_OWNER_ID,FINISHED_JOB.OWNER_NAME ");
                    }
                }

                // In the archive store the state column is read from FINISHED_JOB at this point.
                // The live store adds JOB.STATE above.
                if (!jobFilter.UseLiveDB)
                {
                    sql.Append(",FINISHED_JOB.STATE");
                }

                if (jobFilter.ReturnStatePercentage)
                {
                    if (jobFilter.UseLiveDB)
                    {
                        sql.Append(", BUSINESS_PROCESS_STATE.STATE_PERCENT ");
                    }
                    else
                    {
                        sql.Append(", FINISHED_JOB.JOB_PERCENT ");
                    }
                }

                // The count is narrowed to short, and the number of queue columns selected is
                // capped by MaxWQFieldCount.
                short wqDefFieldsCount = (short)jobFilter.WorkQueueDefinition.Fields.Count;
                if (wqDefFieldsCount > 0)
                {
                    short retrievalWQFieldCount = this.workQueueDefinitionSqlGenerator.GetMaximumWorkQueueFieldCount(wqDefFieldsCount, jobFilter.MaxWQFieldCount);
                    sql.Append(this.workQueueDefinitionSqlGenerator.GetCommaSeparatedFields(retrievalWQFieldCount, jobFilter.UseLiveDB));
                }

                if (jobFilter.UseLiveDB)
                {
                    sql.Append(", JOB.SUSPEND_REASON ");
                }

                if (jobFilter.UseLiveDB)
                {
                    sql.Append(", AW_RESOURCE.RESOURCE_ID, AW_RESOURCE.PROFILE_PICTURE_FILENAME AS CREATOR_PROFILE_PIC");
                }

                if (jobFilter.ReturnOwnerDetails && jobFilter.UseLiveDB)
                {
                    sql.Append(",OWNER.PROFILE_PICTURE_FILENAME AS OWNER_PROFILE_PIC ");
                }
            }

            if (jobFilter.UseLiveDB)
            {
                // In the live store the FROM list is completed by GenerateGetJobsFrom, which
                // appends the JOB table itself. With a category and a process name, the result
                // reads "FROM BUSINESS_PROCESS, {oj JOB WITH (NOLOCK) ...}". Without them it reads
                // "FROM  {oj JOB ...}".
                sql.Append(" FROM " + businessProcessTableInLive + " ");
            }
            else
            {
                sql.Append(" FROM " + this.jobTable + " ");
            }

            return sql.ToString();
        }

        /// <summary>
        /// Returns the from clause of select query for Jobs
        /// </summary>
        /// <param name="jobFilter">JobFilter.</param>
        /// <param name="resource">The resource.</param>
        /// <returns>From clause of select statement.</returns> 
        private string GenerateGetJobsFrom(JobFilter jobFilter, ResourceIdentity resource)
        {
            var sql = new StringBuilder();

            string joins = string.Empty;
            bool isJoinsEmpty = false;

            if (jobFilter.UseLiveDB)
            {
                joins = ConstructSqlJoins(jobFilter.Process.Name, jobFilter.OriginServer.Name, jobFilter.ReturnOwnerDetails, jobFilter.WorkQueueDefinition.Id);

                if (!string.IsNullOrEmpty(joins))
                {
                    // "{oj ... }" is the ODBC outer-join escape. The brace opened here is closed
                    // only after the case, view-access and state-percentage joins have been
                    // appended below. Those joins must therefore stay between the open and close
                    // brace.
                    sql.Append("{oj JOB WITH (NOLOCK) ");
                    sql.Append(joins);
                    // Despite its name, the flag is true when joins were written and the escape
                    // brace was opened. It tells the code below to emit the closing brace.
                    isJoinsEmpty = true;
                }
                else
                {
                    sql.Append(" JOB WITH (NOLOCK) ");
                }
            }
            else if (this.mainJobsSummarySqlGenerator != null && UseWorkQueueDefinition(jobFilter.WorkQueueDefinition.Id))
            {
                // In the archive store, summary queries over queue metadata join the metadata
                // table here. There is no opening join escape in this case.
                sql.Append("LEFT OUTER JOIN FINISHED_JOB_META_DATA WITH (NOLOCK) ON FINISHED_JOB.JOB_ID = FINISHED_JOB_META_DATA.JOB_ID ");
            }

            bool useCaseReferenceInGroupByOrAggregationQuery = false;
            if (this.mainJobsSummarySqlGenerator != null)
            {
                useCaseReferenceInGroupByOrAggregationQuery = this.mainJobsSummarySqlGenerator.UseCaseReference;
            }

            // The case join is needed whenever the case reference is selected or filtered on, or
            // is used by the summary generator.
            if (jobFilter.ReturnAdvancedJobDetails || !string.IsNullOrEmpty(jobFilter.Case.CaseReference) || !string.IsNullOrEmpty(jobFilter.Case.CaseId) ||
                useCaseReferenceInGroupByOrAggregationQuery)
            {
                sql.Append(this.GetCaseReferenceJoin());
            }

            if (GlobalSettings.GetJobViewAccess())
            {
                if (resource.Id != "7DF43CCDF24611D2804B00104B71BD10")
                {
                    sql.Append(this.GetViewAccess(null, true));
                }
            }

            if (jobFilter.ReturnStatePercentage || this.isStatePercentageSpecifiedInSorting)
            {
                if (jobFilter.UseLiveDB)
                {
                    sql.Append(this.GetStatePercentageJoin());
                }
            }

            // This closes the ODBC escape opened above. It is skipped when the escape was never
            // opened, for example in the archive store, so the braces always balance.
            if (isJoinsEmpty)
            {
                sql.Append(" } ");
            }

            if (!string.IsNullOrEmpty(jobFilter.WorkQueueDefinition.Id))
            {
                // The metadata table is added as a comma join after the closing brace. The
                // condition linking it to the job row is added in
                // GetWorkQueueDefnitionWhereClause, and only when a definition name is given.
                sql.Append(this.GetMetaDataJoin());
            }

            return sql.ToString();
        }

        /// <summary>
        /// Will get the view access sql
        /// </summary>
        /// <param name="isJoin">if set to <c>true</c> [is join].</param>
        /// <param name="resourceId">The resource id.</param>
        /// <returns>The where clause for the view access.</returns>
        private string GetViewAccess(string resourceId, bool isJoin)
        {
            if (this.useLiveDB)
            {
                if (isJoin)
                {
                    return @" LEFT OUTER JOIN ACCESS_TOKEN WITH (NOLOCK) ON JOB.PROCESS_ID = ACCESS_TOKEN.OWNER_ID AND 
                              ACCESS_TOKEN.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS BP2 WHERE BP2.PROCESS_ID=JOB.PROCESS_ID)";
                }
                else
                {
                    // The access check accepts the resource's groups plus the resource itself,
                    // giving for example "IN ( g1,g2,r )", or just "IN ( r )" when it has no
                    // groups.
                    string resourceIds = this.resourceSqlGenerator.RetrieveGroups(resourceId);

                    if (!string.IsNullOrEmpty(resourceIds))
                    {
                        resourceIds += ",";
                    }

                    resourceIds += this.mainDatabaseAccessor.FormatGuid(resourceId);

                    // Only the latest process version's tokens count. A job is visible through an
                    // everyone token, or through a participants token when the job is a case.
                    return @" AND ACCESS_TOKEN.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS BP2 WHERE BP2.PROCESS_ID = JOB.PROCESS_ID) AND 
                        (ACCESS_TOKEN.ACCESS_TYPE =" + (short)AccessType.EveryOne + " OR (JOB.TYPE = " + (short)JobType.Case + " AND ACCESS_TOKEN.ACCESS_TYPE = " + (short)AccessType.Participants + ")) AND ACCESS_TOKEN.RESOURCE_ID IN ( " + resourceIds + " )";
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// get meta data join sql.
        /// </summary>
        /// <returns>Meta join clause.</returns>
        private string GetMetaDataJoin()
        {
            if (this.useLiveDB)
            {
                return ",LIVE_WORK_QUEUE_DEFINITION WITH (NOLOCK) ";
            }

            return ",FINISHED_JOB_META_DATA WITH (NOLOCK) ";
        }

        /// <summary>
        /// get Case Reference Join Sql.
        /// </summary>
        /// <returns>A string sql clause.</returns>
        private string GetCaseReferenceJoin()
        {
            if (this.useLiveDB)
            {
                return "LEFT OUTER JOIN CASE_INSTANCE WITH (NOLOCK) ON JOB.ASSOCIATED_CASE_ID = CASE_INSTANCE.JOB_ID ";
            }

            return "LEFT OUTER JOIN FINISHED_CASE_INSTANCE WITH (NOLOCK) ON FINISHED_JOB.ASSOCIATED_CASE_ID = FINISHED_CASE_INSTANCE.JOB_ID ";
        }

        /// <summary>
        /// Get the state percentage join sql.
        /// </summary>
        /// <returns>sql string.</returns>
        private string GetStatePercentageJoin()
        {
            return "LEFT OUTER JOIN BUSINESS_PROCESS_STATE WITH (NOLOCK) ON JOB.PROCESS_ID = BUSINESS_PROCESS_STATE.PROCESS_ID AND JOB.VERSION = BUSINESS_PROCESS_STATE.VERSION AND JOB.STATE = BUSINESS_PROCESS_STATE.STATE ";
        }

        /// <summary>
        /// Will construct the where clause of the sql statement
        /// </summary>
        /// <param name="jobFilter">The job filter.</param>
        /// <param name="parameters">The database parameters.</param>
        /// <param name="resource">The resource for whom this action is being performed.</param>
        /// <returns>Where clause of the sql statement.</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Required")]
        private string GenerateGetJobsWhere(
            JobFilter jobFilter,
            ref DatabaseParameterInfoCollection parameters,
            ResourceIdentity resource)
        {
            var sql = new StringBuilder();

            sql.Append(" WHERE ");

            // This is the first predicate after WHERE and carries no leading AND. Every fragment
            // appended after it starts with " AND ", so it must stay first. It always excludes
            // sub-process jobs.
            sql.Append(this.GetSubJobsExcludedSql());

            this.variableTable = this.GetVariableTable();

            sql.Append(this.GetStartTimeFromSql(jobFilter.StartTimeFrom, jobFilter.StartTimeFromExpression));
            sql.Append(this.GetStartTimeToSql(jobFilter.StartTimeTo, jobFilter.StartTimeToExpression));
            sql.Append(this.GetFinishTimeFromSql(jobFilter.FinishTimeFrom, jobFilter.FinishTimeFromExpression));
            sql.Append(this.GetFinishTimeToSql(jobFilter.FinishTimeTo, jobFilter.FinishTimeToExpression));

            sql.Append(this.GetCreatorWhereClause(jobFilter, resource, ref parameters));

            sql.Append(this.GetStatusFilter(jobFilter.UseJobStatus, jobFilter.JobStatus, jobFilter.JobStatusFilter));

            sql.Append(this.GetProcessWhereClause(jobFilter.Process, jobFilter.ExcludedVersion, ref parameters, jobFilter.UseProcessName));

            sql.Append(this.GetCategoryWhereClause(jobFilter, ref parameters));

            sql.Append(this.GetProcessTemplateVariablesWhereClause(jobFilter.Variables, jobFilter.IsOracle, ref parameters));

            sql.Append(this.GetJobOwnerWhereClause(jobFilter, resource, ref parameters));

            sql.Append(this.GetJobStateWhereClause(jobFilter.JobState, ref parameters));

            sql.Append(this.GetJobTypeWhereClause(jobFilter.UseJobType, jobFilter.JobType));

            // Set AutomaticallyPopulate to false so that we do not return columns in JobIdentity that require additional queries to populate them for the caseids.
            jobFilter.Case.AutomaticallyPopulate = false;
            sql.Append(this.GetCaseReferenceAndCaseIdWhereClause(jobFilter.Case.CaseId, jobFilter.Case.CaseReference, ref parameters));

            sql.Append(this.GetPriorityWhereClause(jobFilter.UseJobPriority, jobFilter.JobPriority));

            sql.Append(this.GetJobDueDateWhereClause(jobFilter.DueDateFrom, jobFilter.DueDateFromExpression, jobFilter.DueDateTo, jobFilter.DueDateToExpression));

            if (jobFilter.UseLiveDB && !string.IsNullOrWhiteSpace(jobFilter.SuspendReason))
            {
                DatabaseParameterInfo suspendReasonParameter = new DatabaseParameterInfo { ParameterName = "@SuspendReason", ParameterType = DbType.String, ParameterValue = jobFilter.SuspendReason };
                parameters.Add(suspendReasonParameter);
                sql.Append(" AND SUSPEND_REASON = @SuspendReason");
            }

            if (jobFilter.UseJobSla)
            {
                sql.Append(" AND ");
                // The table name is refreshed before the SLA clause is built. The clause also
                // needs a leading AND, which the generator does not supply.
                this.jobTable = this.GetJobTable();
                sql.Append(this.slaSqlGenerator.GenerateWhereClauseForSLAStatus(this.jobTable, (short)jobFilter.JobSla));
            }

            if (jobFilter.UseScoreFilter)
            {
                // The parentheses flag returned by the generator is not used after this call.
                var useParentheses = false;
                sql.Append(this.scoreFilterSqlGenerator.GenerateWhereClauseForScoreFilter(jobFilter.UseScoreFilter, jobFilter.ScoreFilter, this.useLiveDB, ref useParentheses));
            }

            sql.Append(this.GetWorkQueueDefnitionWhereClause(jobFilter.WorkQueueDefinition, jobFilter.FieldFilter, ref parameters));

            sql.Append(this.GenerateJobIdsSearchSql(jobFilter.JobIdsFilter, ref parameters));

            sql.Append(this.GetJobIdWhereClause(jobFilter.Id, ref parameters));

            return sql.ToString();
        }

        /// <summary>
        /// GetVariableTable based on the state of job. Whether it is in live or archived database.
        /// </summary>
        /// <returns>Returns string containing the variable table name.</returns>
        private string GetVariableTable()
        {
            if (this.useLiveDB)
            {
                return "VARIABLE";
            }
            else
            {
                return "FINISHED_JOB_VARIABLE";
            }
        }

        /// <summary>
        /// Will get the select query where clause for fetching jobs based on job id filter.
        /// </summary>
        /// <param name="jobId">Job Id.</param>
        /// <param name="parameters">The database parameters</param>
        /// <returns>Where clause of the sql statement.</returns>
        private string GetJobIdWhereClause(string jobId, ref DatabaseParameterInfoCollection parameters)
        {
            var sql = string.Empty;

            if (!string.IsNullOrWhiteSpace(jobId))
            {
                var jobIdFilter = new DatabaseParameterInfo
                {
                    ParameterName = "@JobIdFilter",
                    ParameterType = DbType.Binary,
                    ParameterValue = jobId
                };
                parameters.Add(jobIdFilter);

                // The job id is bound as binary. The id string is passed as the parameter value,
                // and conversion is left to the data layer.
                sql = " AND " + this.jobTable + ".JOB_ID = @JobIdFilter ";
            }

            return sql;
        }

        /// <summary>
        /// Will construct the order by clause of the sql statement
        /// </summary>
        /// <param name="returnDueDate">Whether the result needs to be ordered by due date</param>
        /// <returns>Order by clause of the sql statement.</returns>
        private string ConstructOrderByClause(bool returnDueDate)
        {
            var sql = string.Empty;

            if (returnDueDate)
            {
                // Without custom sorting, rows are ordered only when the due date is requested.
                // Otherwise the order is left to the database.
                sql = " ORDER BY EXPECTED_FINISH_TIME ";
            }

            return sql;
        }

        /// <summary>
        /// Will construct the custom order by clause of the sql statement
        /// </summary>
        /// <param name="jobFilter">The job filter.</param>
        /// <param name="useLiveDatabase">The use live database.</param>
        /// <returns>Where clause of the sql statement.</returns>
        private string ConstructCustomOrderByClause(JobFilter jobFilter, bool useLiveDatabase)
        {
            var sql = new StringBuilder(" ORDER BY ");

            if (jobFilter != null && jobFilter.SortOptions != null && jobFilter.SortOptions.Count > 0)
            {
                int columnPosition = 1;
                int sortCountPosition = 1;
                string columnName = string.Empty;

                foreach (var sortOption in jobFilter.SortOptions)
                {
                    // Only the first three sort options are used. Any further options are ignored,
                    // and they are not validated.
                    if (sortCountPosition <= 3)
                    {
                        if (sortOption.JobField != null)
                        {
                            if (this.IsValidSortField(sortOption.JobField.FieldType))
                            {
                                columnName = this.GetColumnName(sortOption.JobField.FieldType, useLiveDatabase, sortOption.JobField.MetaDataFieldName, jobFilter.WorkQueueDefinition);

                                // Duplicates are detected by a substring search of the text built
                                // so far. A column is skipped if its name already appears anywhere
                                // in the ORDER BY text.
                                if (!sql.ToString().Contains(columnName)) // Check for duplicate columns
                                {
                                    // A comma is written before every column after the first.
                                    // columnPosition counts valid options, including skipped
                                    // duplicates, so a duplicate still advances the position.
                                    if (columnPosition > 1 && columnPosition <= jobFilter.SortOptions.Count)
                                    {
                                        sql.Append(",");
                                    }

                                    sql.Append(columnName + Enums.GetEnumDescription(sortOption.SortOrder));
                                }

                                columnPosition++;
                            }
                            else
                            {
                                // An unsupported field aborts the whole query with a user error,
                                // instead of being dropped from the sort.
                                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidSortField, null);
                            }
                        }
                    }

                    sortCountPosition++;
                }
            }

            return sql.ToString();
        }

        /// <summary>
        /// Will get the appropriate work type and case reference based on the state of job
        /// </summary>
        /// <param name="sortField">The sort field.</param>
        /// <param name="useLiveDatabase">whether job will reside in live or archived database.</param>
        /// <param name="metaDataFieldName">Work queue meta datat field name</param>
        /// <param name="workQueueDefinition">Work queue definition</param>
        /// <returns>Returns the appropriate work type and case reference based on the state of job</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        private string GetColumnName(JobStandardField sortField, bool useLiveDatabase, string metaDataFieldName, WorkQueueDefinition workQueueDefinition)
        {
            string sql = string.Empty;

            switch (sortField)
            {
                case JobStandardField.JobProcessNameField:
                    {
                        if (useLiveDatabase)
                        {
                            sql = " JOB.PROCESS_NAME ";
                        }
                        else
                        {
                            sql = " PROCESS_NAME ";
                        }
                    }

                    break;

                case JobStandardField.JobDueDateField:
                    {
                        sql = this.jobTable + ".EXPECTED_FINISH_TIME ";
                    }

                    break;

                case JobStandardField.Resource:
                    {
                        if (useLiveDatabase)
                        {
                            sql = " AW_RESOURCE.RESOURCE_NAME ";
                        }
                        else
                        {
                            sql = " RESOURCE_NAME ";
                        }
                    }

                    break;

                case JobStandardField.JobPriorityField:
                    {
                        sql = this.jobTable + ".PRIORITY ";
                    }

                    break;

                case JobStandardField.StateField:
                    {
                        sql = "JOB_STATUS ";
                    }

                    break;

                case JobStandardField.StatePercentage:
                    {
                        // BUSINESS_PROCESS_STATE is joined only in the live store. The join is
                        // added when the state percentage is requested or when this field was
                        // found in the sort options.
                        if (useLiveDatabase)
                        {
                            sql = " BUSINESS_PROCESS_STATE.STATE_PERCENT ";
                        }
                        else
                        {
                            sql = " FINISHED_JOB.JOB_PERCENT ";
                        }
                    }

                    break;

                case JobStandardField.ProcessState:
                    {
                        if (useLiveDatabase)
                        {
                            sql = " JOB.STATE ";
                        }
                        else
                        {
                            sql = " FINISHED_JOB.STATE ";
                        }
                    }

                    break;

                case JobStandardField.JobIDField:
                    {
                        sql = this.jobTable + ".JOB_ID ";
                    }

                    break;

                case JobStandardField.JobProcessVersionField:
                    {
                        sql = this.jobTable + ".VERSION ";
                    }

                    break;

                case JobStandardField.JobCreationTimeField:
                    {
                        sql = " CREATION_TIME ";
                    }

                    break;

                case JobStandardField.CustomerData:
                    sql = this.jobTable + ".CUST_DATA ";
                    break;

                case JobStandardField.JobOwnerField:
                    {
                        if (useLiveDatabase)
                        {
                            sql = " OWNER.RESOURCE_NAME ";
                        }
                        else
                        {
                            sql = " FINISHED_JOB.OWNER_NAME ";
                        }
                    }

                    break;

                case JobStandardField.JobFinishTimeField:
                    {
                        sql = " FINISH_TIME ";
                    }

                    break;

                case JobStandardField.CaseRefField:
                    if (useLiveDatabase)
                    {
                        sql = @"CASE_INSTANCE.CASE_REFERENCE ";
                    }
                    else
                    {
                        sql = " FINISHED_CASE_INSTANCE.CASE_REFERENCE ";
                    }

                    break;

                case JobStandardField.WorkType:
                    {
                        sql = this.jobTable + ".TYPE ";
                    }

                    break;

                case JobStandardField.Score:
                    {
                        sql = this.jobTable + ".SCORE ";
                    }

                    break;

                case JobStandardField.StartDate:
                    {
                        sql = this.jobTable + ".START_TIME ";
                    }

                    break;

                case JobStandardField.WorkQueueField:
                    {
                        if (workQueueDefinition != null)
                        {
                            if (!String.IsNullOrEmpty(workQueueDefinition.Name) || !String.IsNullOrEmpty(workQueueDefinition.Id))
                            {
                                // Lets get the position of the field from the definition in the DB.
                                IWorkQueueDefinitionRepository workQueueDefaintionRepository = RepositoryFactory.CreateWorkQueueDefinitionRepository();

                                var wqField = new WorkQueueDefinitionField();

                                wqField.Name = metaDataFieldName;

                                // This performs a repository lookup to find the field's column
                                // position, so sorting on a queue field costs an extra query. For
                                // example, position 3 gives FIELD3VALUE.
                                wqField = workQueueDefaintionRepository.GetPositionAndTypeForFieldInDefinition(workQueueDefinition.Identity, wqField);

                                if (this.useLiveDB)
                                {
                                    // The live or archive choice here follows the instance field,
                                    // not the useLiveDatabase argument. The metadata table name
                                    // must match the one joined in GetMetaDataJoin.
                                    sql = " LIVE_WORK_QUEUE_DEFINITION.FIELD" + wqField.Position.ToString() + "VALUE ";
                                }
                                else
                                {
                                    sql = " FINISHED_JOB_META_DATA.FIELD" + wqField.Position.ToString() + "VALUE ";
                                }

                                sql = this.workQueueDefinitionSqlGenerator.GetWorkQueueFieldOrderBy(wqField, sql);
                            }
                            else
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.WorkQueueFieldNamesNotSpecified, null);
                            }
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.WorkQueueFieldNamesNotSpecified, null);
                        }
                    }

                    break;
            }

            return sql;
        }

        /// <summary>
        /// Determines whether specified field is valid for sorting
        /// </summary>
        /// <param name="sortField">The sort field.</param>
        /// <returns>True if valid sort field false otherwise</returns>
        private bool IsValidSortField(JobStandardField sortField)
        {
            switch (sortField)
            {
                case JobStandardField.StateField:
                case JobStandardField.JobCreationTimeField:
                case JobStandardField.Resource:
                case JobStandardField.JobFinishTimeField:
                case JobStandardField.JobIDField:
                case JobStandardField.JobProcessNameField:
                case JobStandardField.JobProcessVersionField:
                case JobStandardField.JobPriorityField:
                case JobStandardField.ProcessState:
                case JobStandardField.CaseRefField:
                case JobStandardField.WorkType:
                case JobStandardField.Score:
                case JobStandardField.WorkQueueField:
                case JobStandardField.CustomerData:
                case JobStandardField.JobOwnerField:
                case JobStandardField.JobDueDateField:
                case JobStandardField.StatePercentage:
                case JobStandardField.StartDate:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Will get the work queue definition filters sql.
        /// </summary>
        /// <param name="workQueueDefinition">Work queue definition.</param>
        /// <param name="fieldFilter">Field Filter.</param>
        /// <param name="parameters">The database parameters.</param>
        /// <returns>Returns the work queue definition filter sql.</returns>
        private string GetWorkQueueDefnitionWhereClause(WorkQueueDefinition workQueueDefinition, FieldFilter fieldFilter,
                                                        ref DatabaseParameterInfoCollection parameters)
        {
            var sql = string.Empty;

            if (!String.IsNullOrEmpty(workQueueDefinition.Name))
            {
                var definitionNameFilter = new DatabaseParameterInfo
                {
                    ParameterName = "@WQDefNameFilter",
                    ParameterType = DbType.String,
                    ParameterValue = workQueueDefinition.Name
                };
                parameters.Add(definitionNameFilter);

                sql += " AND DEFINITION_NAME = @WQDefNameFilter ";

                if (this.useLiveDB)
                {
                    sql += " AND JOB.JOB_ID = LIVE_WORK_QUEUE_DEFINITION.JOBID ";
                }
                else
                {
                    sql += " AND FINISHED_JOB.JOB_ID = FINISHED_JOB_META_DATA.JOB_ID ";
                }

                // Field filters apply only when the definition has fields and the filter has
                // entries.
                if (workQueueDefinition.Fields.Count > 0 && fieldFilter.Filter.Count > 0)
                {
                    sql += this.workQueueDefinitionSqlGenerator.GenerateWhereClauseForFieldFilter(workQueueDefinition, fieldFilter, ref parameters);
                }
            }

            return sql;
        }

        /// <summary>
        /// Will get the where clause of the sql statement for filtering jobs based on SQL Dates column.
        /// </summary>
        /// <param name="dueDateFrom">Due Date From.</param>
        /// <param name="dueDateFromExpression">Due Date From Expression.</param>
        /// <param name="dueDateTo">Due Date To.</param>
        /// <param name="dueDateToExpression">Due Date To Expression.</param>
        /// <returns>Where clause of the sql statement.</returns>
        private string GetJobDueDateWhereClause(Nullable<DateTime> dueDateFrom, string dueDateFromExpression, Nullable<DateTime> dueDateTo, string dueDateToExpression)
        {
            string sql = String.Empty;

            bool hasDueDateFrom = dueDateFrom.HasValue;
            bool hasDueDateTo = dueDateTo.HasValue;

            if (hasDueDateFrom)
            {
                sql = " AND EXPECTED_FINISH_TIME >= " + this.GetDateAsString(dueDateFrom.Value);
            }
            else if (this.workQueueDefinitionSqlGenerator.IsDateExpression(dueDateFromExpression))
            {
                // Date expressions compare on the date part only. Explicit dates compare the full
                // timestamp.
                sql = " AND CONVERT(DATE, EXPECTED_FINISH_TIME) >= " + this.workQueueDefinitionSqlGenerator.GetDateFieldFilterValue(dueDateFromExpression);
            }

            if (hasDueDateTo)
            {
                sql = sql + " AND EXPECTED_FINISH_TIME <= " + this.GetDateAsString(dueDateTo.Value);
            }
            else if (this.workQueueDefinitionSqlGenerator.IsDateExpression(dueDateToExpression))
            {
                sql = sql + " AND CONVERT(DATE, EXPECTED_FINISH_TIME) <= " + this.workQueueDefinitionSqlGenerator.GetDateFieldFilterValue(dueDateToExpression);
            }

            return sql;
        }

        /// <summary>
        /// Will get the where clause of the sql statement for filtering jobs based on priority.
        /// </summary>
        /// <param name="useJobPriority">Use priority in sql.</param>
        /// <param name="jobPriority">Job Priority.</param>
        /// <returns>Sql string of priority filter.</returns>
        private string GetPriorityWhereClause(bool useJobPriority, int jobPriority)
        {
            var sql = string.Empty;

            if (useJobPriority)
            {
                sql = " AND " + this.jobTable + ".PRIORITY = " + jobPriority.ToString() + " ";
            }

            return sql;
        }

        /// <summary>
        /// Will constructs the where clause of the sql statement for filtering jobs based on case reference and case id.
        /// </summary>
        /// <param name="caseId">Case Id.</param>
        /// <param name="caseReference">Case Reference.</param>
        /// <param name="parameters">The database parameters.</param>
        /// <returns>Where clause of the sql statement.</returns>
        private string GetCaseReferenceAndCaseIdWhereClause(
            string caseId,
            string caseReference,
            ref DatabaseParameterInfoCollection parameters)
        {
            var sql = string.Empty;

            bool hasCaseReference = !String.IsNullOrEmpty(caseReference);

            bool hasCaseId = !String.IsNullOrEmpty(caseId);

            // When both a case reference and a case id are given, only the case id is filtered on.
            if (hasCaseReference && hasCaseId)
            {
                hasCaseReference = false;
            }

            if (hasCaseReference)
            {
                bool useWildcards = false;
                bool escapeCharInSQL = false;
                // "*" and "?" switch the comparison from equality to LIKE. The value is rewritten
                // by FormatSqlValueForWildcards. When that call reports escaped characters, the
                // ESCAPE '~' clause is appended below.
                if (caseReference.Contains("*") || caseReference.Contains("?"))
                {
                    useWildcards = true;
                    caseReference = CommonSqlGenerator.FormatSqlValueForWildcards(caseReference, ref escapeCharInSQL);
                }

                if (this.useLiveDB)
                {
                    if (useWildcards)
                    {
                        // RTRIM is applied before LIKE so that trailing blanks stored in the
                        // column do not stop a pattern from matching.
                        sql = " AND RTRIM(CASE_INSTANCE.CASE_REFERENCE) LIKE @CaseReferenceFilter ";
                    }
                    else
                    {
                        sql = " AND CASE_INSTANCE.CASE_REFERENCE = @CaseReferenceFilter ";
                    }
                }
                else
                {
                    if (useWildcards)
                    {
                        sql = " AND RTRIM(FINISHED_CASE_INSTANCE.CASE_REFERENCE) LIKE @CaseReferenceFilter ";
                    }
                    else
                    {
                        sql = " AND FINISHED_CASE_INSTANCE.CASE_REFERENCE = @CaseReferenceFilter ";
                    }
                }

                if (escapeCharInSQL)
                {
                    sql = sql + "ESCAPE '~' ";
                }

                var caseReferenceFilter = new DatabaseParameterInfo
                {
                    ParameterName = "@CaseReferenceFilter",
                    ParameterType = DbType.String,
                    ParameterValue = caseReference
                };
                parameters.Add(caseReferenceFilter);
            }

            if (hasCaseId)
            {
                if (this.useLiveDB)
                {
                    // This assignment replaces any case-reference text built above. Together with
                    // the rule above, at most one case predicate is ever emitted.
                    sql = " AND CASE_INSTANCE.JOB_ID = @caseIdFilter ";
                }
                else
                {
                    sql = " AND FINISHED_CASE_INSTANCE.JOB_ID = @caseIdFilter ";
                }

                var filter = new DatabaseParameterInfo
                {
                    ParameterName = "@caseIdFilter",
                    ParameterType = DbType.Binary,
                    ParameterValue = caseId
                };
                parameters.Add(filter);
            }

            return sql;
        }

        /// <summary>
        /// Will get the where clause of the sql statement for filtering jobs based on job type.
        /// </summary>
        /// <param name="useJobType">Whether job type should be used to filter.</param>
        /// <param name="jobType">job type.</param>
        /// <returns>Sql string of job type filter.</returns>
        private string GetJobTypeWhereClause(bool useJobType, JobType jobType)
        {
            var sql = string.Empty;

            if (useJobType)
            {
                // The type is compared unqualified, so TYPE must stay unambiguous across the
                // joined tables.
                sql = " AND TYPE = " + ((short)jobType).ToString() + " ";
            }

            return sql;
        }

        /// <summary>
        /// Will get the where clause of the sql statement for filter jobs based on job state.
        /// </summary>
        /// <param name="jobState">Job State.</param>
        /// <param name="parameters">The database parameters.</param>
        /// <returns>Where clause of the sql statement.</returns>
        private string GetJobStateWhereClause(string jobState, ref DatabaseParameterInfoCollection parameters)
        {
            string sql = string.Empty;

            if (!string.IsNullOrEmpty(jobState))
            {
                var jobStateFilter = new DatabaseParameterInfo
                {
                    ParameterName = "@JobStateFilter",
                    ParameterType = DbType.String,
                    ParameterValue = jobState
                };
                parameters.Add(jobStateFilter);

                if (this.useLiveDB)
                {
                    sql = " AND JOB.STATE = @JobStateFilter ";
                }
                else
                {
                    sql = " AND FINISHED_JOB.STATE = @JobStateFilter ";
                }
            }

            return sql;
        }

        /// <summary>
        /// Will get the where clause of the sql statement for filter jobs based on job owner.
        /// </summary>
        /// <param name="jobFilter">JobFilter.</param>
        /// <param name="resource">The resource.</param>
        /// <param name="databaseParameters">The database parameters.</param>
        /// <returns>Where clause of the sql statement.</returns>
        private string GetJobOwnerWhereClause(JobFilter jobFilter, ResourceIdentity resource, ref DatabaseParameterInfoCollection databaseParameters)
        {
            string sql = string.Empty;

            if (!string.IsNullOrEmpty(jobFilter.JobOwner.Id))
            {
                var dynamicResourceFilter = new DynamicResourceFilter()
                {
                    AssignedResourceFilter = jobFilter.JobOwnerFilter,
                    ResourceIdentity = jobFilter.JobOwner,
                    UseResourceId = true,
                    RetrieveAllIndirectSubordinates = true
                };

                var resourceIdentifiedResources = this.resourceSqlGenerator.GetDynamicResources(dynamicResourceFilter, resource);
                var resourceIds = resourceIdentifiedResources.GetDynamicResourceInClause(ref databaseParameters);
                // The returned text supplies the IN list and its parameters. This adds one
                // parameter per resolved owner.
                sql = " AND JOB_OWNER_ID " + resourceIds;
            }

            return sql;
        }

        /// <summary>
        /// Will build the where clause of the sql statement for filter jobs based on process variables.
        /// </summary>
        /// <param name="processVariables">Process Variables.</param>
        /// <param name="isOracle">Whether the current database is Oracle.</param>
        /// <param name="parameters">The database parameters collection.</param>
        /// <returns>Where clause of the sql statement.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is okay")]
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Required")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Required")]
        private string GetProcessTemplateVariablesWhereClause(VariableValueCollection processVariables, bool isOracle, ref DatabaseParameterInfoCollection parameters)
        {
            var sql = new StringBuilder();

            // Match all the variables for the process through the values supplied for those variables.
            string nolock = string.Empty;
            if (processVariables != null && processVariables.Count > 0)
            {
                sql.Append(" AND ");
                if (!isOracle)
                {
                    nolock = " (NOLOCK) ";
                }

                // The flag becomes true after the first variable so that each later comparison is
                // joined with AND. The leading AND for the whole group was appended above.
                bool firstTimeThru = false;
                int variableIndex = 0;

                foreach (VariableValue variableValue in processVariables)
                {
                    if (firstTimeThru)
                    {
                        // Join up all the Variable value comparisons with the "AND" clause.
                        sql.Append(" AND ");
                    }

                    string variableValueAsString = this.GetVariableValueAsString(variableValue.Value);

                    bool isString = (variableValue.Value == null || variableValue.Value.GetType().FullName == "System.String");

                    // Each variable gets its own indexed parameter names, for example
                    // @VarIdFilter0 and @VarValueFilter0, then @VarIdFilter1. This keeps several
                    // variable filters from colliding in one parameter collection.
                    string indexSuffix = variableIndex.ToString(CultureInfo.InvariantCulture);

                    var variableIdParameter = new DatabaseParameterInfo
                    {
                        ParameterName = "@VarIdFilter" + indexSuffix,
                        ParameterType = DbType.String,
                        ParameterValue = variableValue.VarId
                    };
                    parameters.Add(variableIdParameter);

                    // If a string variable is distinctly empty, i.e. not even a space then empty variable values are saved in the database as NULL.
                    if (isString && string.IsNullOrEmpty(variableValueAsString))
                    {
                        sql.Append(this.jobTable);
                        sql.Append(".JOB_ID IN (SELECT OWNER_ID FROM ");
                        sql.Append(this.variableTable);
                        sql.Append(nolock);
                        sql.Append(" WHERE VAR_ID = ");
                        sql.Append(variableIdParameter.ParameterName);
                        sql.Append(" AND VAR_VALUE IS NULL) ");
                    }
                    else
                    {
                        var variableValueParameter = new DatabaseParameterInfo
                        {
                            ParameterName = "@VarValueFilter" + indexSuffix,
                            ParameterType = DbType.String,
                            ParameterValue = variableValueAsString
                        };
                        parameters.Add(variableValueParameter);

                        if (isOracle)
                        {
                            sql.Append(this.jobTable);
                            sql.Append(".JOB_ID IN (SELECT OWNER_ID FROM ");
                            sql.Append(this.variableTable);
                            sql.Append(" WHERE VAR_ID = ");
                            sql.Append(variableIdParameter.ParameterName);
                            // VAR_VALUE is a LOB column in Oracle, so it cannot be compared with
                            // "=". A match at position 1, combined with equal lengths, gives an
                            // exact comparison. For example, "abc" matches "abc" but not "abcd".
                            sql.Append(" AND DBMS_LOB.INSTR(VAR_VALUE,");
                            sql.Append(variableValueParameter.ParameterName);
                            sql.Append(") = 1 AND DBMS_LOB.GETLENGTH(VAR_VALUE) = LENGTH(");
                            sql.Append(variableValueParameter.ParameterName);
                            sql.Append(")) ");
                        }
                        else
                        {
                            sql.Append(this.jobTable);
                            sql.Append(".JOB_ID IN (SELECT OWNER_ID FROM ");
                            sql.Append(this.variableTable);
                            sql.Append(nolock);
                            sql.Append(" WHERE VAR_ID = ");
                            sql.Append(variableIdParameter.ParameterName);
                            // LIKE is used without adding wildcards. A value containing no "%" or
                            // "_" therefore behaves as an equality test, while any such characters
                            // in the value act as patterns.
                            sql.Append(" AND VAR_VALUE LIKE ");
                            sql.Append(variableValueParameter.ParameterName);
                            sql.Append(") ");
                        }
                    }

                    firstTimeThru = true;
                    variableIndex++;
                }
            }

            return sql.ToString();
        }

        /// <summary>
        /// FormatStringVariableId are not allowed to contain single quote in database. 
        /// This method will format variable Id for the sql to be generated.
        /// </summary>
        /// <param name="variableIdAsString">String containing serialized variable id.</param>
        /// <returns>Returns string which is escaped for the characters not allowed in database.</returns>
        private string FormatStringVariableId(string variableIdAsString)
        {
            variableIdAsString = variableIdAsString.Replace("'", "''");
            return variableIdAsString;
        }

        /// <summary>
        /// FormatStringVariableValue are not allowed to contain single quote in database. 
        /// This method will format variable value for the sql to be generated.
        /// </summary>
        /// <param name="variableValueAsString">String variable value.</param>
        /// <returns>Returns string which is escaped for the characters not allowed in database.</returns>
        private string FormatStringVariableValue(string variableValueAsString)
        {
            variableValueAsString = variableValueAsString.Replace("'", "''");

            return variableValueAsString;
        }

        /// <summary>
        /// Will get the specified <paramref name="value"/> as a string.
        /// </summary>
        /// <param name="value">The value whose string representation should be returned.</param>
        /// <returns>A string representation of the <paramref name="value"/> provided.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "required")]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "This is required", MessageId = "System.DateTime.ToString(System.String)")]
        private string GetVariableValueAsString(object value)
        {
            var output = string.Empty;

            if (value != null)
            {
                switch (value.GetType().FullName)
                {
                    case "System.Byte":
                    case "System.Int16":
                    case "System.Int32":
                    case "System.Int64":
                    case "System.String":
                        output = string.Format(CultureInfo.InvariantCulture, "{0}", value);
                        break;

                    case "System.Float":
                    case "System.Single":
                    case "System.Double":
                        output = Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("G", CultureInfo.InvariantCulture);
                        break;

                    case "System.Decimal":
                    case "Syste.Currency":
                        output = ((decimal)value).ToString(CultureInfo.InvariantCulture);
                        break;

                    case "System.DateTime":
                        output = ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss");
                        break;

                    case "System.Boolean":
                        if ((bool)value)
                        {
                            output = "true";
                        }
                        else
                        {
                            output = "false";
                        }

                        break;

                    case "System.Array":
                        output = string.Empty;
                        break;
                }
            }

            return output;
        }

        /// <summary>
        /// Will get the where clause of the sql statement for filtering jobs based on category.
        /// </summary>
        /// <param name="jobFilter">JobFilter.</param>
        /// <param name="parameters">The database parameters.</param>
        /// <returns>Returns the sql string for the category where clause.</returns>
        private string GetCategoryWhereClause(JobFilter jobFilter, ref DatabaseParameterInfoCollection parameters)
        {
            var sql = string.Empty;

            bool hasCategory = !String.IsNullOrEmpty(jobFilter.Category.Id) && jobFilter.Category.Id != "DF6F07856D1D47BBB68F35901162EAD1";
            if (hasCategory)
            {
                sql = "AND ";
                if (this.useLiveDB)
                {
                    var categoryFilterParameterList = String.Empty;

                    if (jobFilter.SearchInSubcategories)
                    {
                        var subCategories = this.GetSubCategories(jobFilter.Category, ref parameters);
                        var categoryIdFilter = new DatabaseParameterInfo
                        {
                            ParameterName = "@CategoryIdFilter",
                            ParameterType = DbType.Binary,
                            ParameterValue = jobFilter.Category.Id
                        };
                        parameters.Add(categoryIdFilter);

                        if (!string.IsNullOrEmpty(subCategories))
                        {
                            // The parent category is always included along with its subcategories,
                            // giving for example
                            // "IN(@CategoryIdFilter,@SubCategoryIdFilter0,@SubCategoryIdFilter1)".
                            categoryFilterParameterList = categoryIdFilter.ParameterName + "," + subCategories;
                        }
                        else
                        {
                            categoryFilterParameterList = categoryIdFilter.ParameterName;
                        }
                    }
                    else
                    {
                        var categoryIdFilter = new DatabaseParameterInfo
                        {
                            ParameterName = "@CategoryIdFilter",
                            ParameterType = DbType.Binary,
                            ParameterValue = jobFilter.Category.Id
                        };
                        parameters.Add(categoryIdFilter);
                        categoryFilterParameterList = categoryIdFilter.ParameterName;
                    }

                    // This assignment replaces the "AND " set above and supplies its own leading
                    // AND. It also links BUSINESS_PROCESS to the job row, which the comma join in
                    // the select relies on.
                    sql = "AND BUSINESS_PROCESS.PROCESS_ID = " + this.jobTable + ".PROCESS_ID AND BUSINESS_PROCESS.CATEGORY_ID IN(" + categoryFilterParameterList + ")";
                    sql += this.GetVersionFilter(jobFilter.Process.Version);
                }
                else
                {
                    var processRepository = RepositoryFactory.CreateProcessRepository();
                    var processList = processRepository.GetProcessListForCategory(jobFilter.Category, jobFilter.Process, jobFilter.SearchInSubcategories);
                    // When no process belongs to the category, "IN (NULL)" is emitted. This
                    // matches no rows, so the result is empty rather than unfiltered.
                    if (string.IsNullOrEmpty(processList))
                    {
                        processList = "NULL";
                    }

                    sql = sql + this.jobTable + ".PROCESS_ID IN (" + processList + ")";
                }
            }

            return sql;
        }

        /// <summary>
        /// This method performs nested search for categories and returns sub categories for given category.
        /// </summary>
        /// <param name="category">Category to start nested search with.</param>
        /// <param name="parameters">The database parameters.</param>
        /// <returns>Comma spearated string of sub categories information.</returns>
        private string GetSubCategories(CategoryIdentity category, ref DatabaseParameterInfoCollection parameters)
        {
            var sql = string.Empty;

            var categoryRepository = RepositoryFactory.CreateCategoryRepository();

            var subCategories = categoryRepository.GetSubcategoriesForCategory(category, null);
            var currentIndex = 0;
            foreach (CategoryIdentity subCategory in subCategories)
            {
                if (!string.IsNullOrEmpty(sql))
                {
                    sql += ",";
                }

                var subCategoryIdFilter = new DatabaseParameterInfo
                {
                    ParameterName = "@SubCategoryIdFilter" + currentIndex.ToString(CultureInfo.InvariantCulture),
                    ParameterType = DbType.Binary,
                    ParameterValue = subCategory.Id
                };
                parameters.Add(subCategoryIdFilter);

                sql += subCategoryIdFilter.ParameterName;

                currentIndex++;
            }

            return sql;
        }

        /// <summary>
        /// Gets the version filter.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <returns>Version filter.</returns>
        private string GetVersionFilter(double version)
        {
            if (this.useVersion)
            {
                // The version is written as a literal number, not as a parameter.
                return " AND BUSINESS_PROCESS.VERSION =" + version.ToString(CultureInfo.InvariantCulture) + " ";
            }
            else
            {
                return " AND BUSINESS_PROCESS.VERSION = JOB.VERSION ";
            }
        }

        /// <summary>
        /// Will get the where clause of the sql statement for filter jobs based on process.
        /// </summary>
        /// <param name="process">process definition identity.</param>
        /// <param name="excludedVersion">version of process which is excluded.</param>
        /// <param name="parameters">The database parameters.</param>
        /// <param name="useProcessName">If true, Agility client is retrieving jobs by process name.</param>
        /// <returns>Where clause of the Sql statement.</returns>
        private string GetProcessWhereClause(
            ProcessIdentity process,
            double excludedVersion,
            ref DatabaseParameterInfoCollection parameters,
            bool useProcessName = false)
        {
            var sql = string.Empty;

            if (!string.IsNullOrEmpty(process.Id))
            {
                var processIdFilter = new DatabaseParameterInfo
                    {
                        ParameterName = "@ProcessIdFilter",
                        ParameterType = DbType.Binary,
                        ParameterValue = process.Id
                    };
                parameters.Add(processIdFilter);

                sql = @" AND (" + this.jobTable + ".PROCESS_ID = @ProcessIdFilter)";
            }

            // This flag is instance state that outlives the call. GetVersionFilter reads it later,
            // when the category clause is built, so GenerateGetJobsWhere must keep calling
            // GetProcessWhereClause before GetCategoryWhereClause. If that order is reversed, the
            // category clause sees the version flag left over from the previous query.
            this.useVersion = process.Version > 0;
            // An explicit version is applied only when no version is excluded and the caller is
            // not searching by process name. In every other case the clause excludes a version
            // instead. With excludedVersion 0, the result is "VERSION <>0", which drops only jobs
            // stored with version 0.
            if (this.useVersion && excludedVersion == 0 && !useProcessName)
            {
                // We use version only if user has specified version explicitly.
                // Query with version and retrieve from archive and live database is slow.
                sql = sql + " AND " + this.jobTable + ".VERSION =" + process.Version.ToString(CultureInfo.InvariantCulture) + " ";
            }
            else
            {
                sql = sql + " AND " + this.jobTable + ".VERSION <>" + excludedVersion.ToString(CultureInfo.InvariantCulture) + " ";
            }

            return sql;
        }

        /// <summary>
        /// Will get the where clause of the sql statement for filtering jobs based on status.
        /// </summary>
        /// <param name="useJobStatus">Whether sql should use JobStatus.</param>
        /// <param name="jobStatus">JobStatus.</param>
        /// <param name="jobStatusFilter">JobStatusFilter.</param>
        /// <returns>Sql string of status filter.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is okay")]
        private string GetStatusFilter(bool useJobStatus, JobStatus jobStatus, JobCriteriaStatus jobStatusFilter)
        {
            var sql = string.Empty;

            if (useJobStatus)
            {
                // An explicit status overrides the current or finished grouping.
                sql = " AND JOB_STATUS = " + ((short)jobStatus).ToString();
            }
            else
            {
                // "Current" lists the statuses that are still running. "IsOver" excludes those and
                // the other in-progress statuses.
                if (jobStatusFilter == JobCriteriaStatus.Current)
                {
                    sql = " AND JOB_STATUS IN (" + ((short)JobStatus.Active).ToString() + ", " + ((short)JobStatus.Ready).ToString()
                        + ", " + ((short)JobStatus.Suspended).ToString() + ", " + ((short)JobStatus.NotReady).ToString()
                        + ", " + ((short)JobStatus.PendingCompletion).ToString() + ", " + ((short)JobStatus.EvaluationFailed).ToString()
                        + ", " + ((short)JobStatus.AwaitingCaseCompletion).ToString() + ", "
                        + ((short)JobStatus.AwaitingCompletion).ToString() + ", " + ((short)JobStatus.Pause).ToString() + " )";
                }
                else if (jobStatusFilter == JobCriteriaStatus.IsOver)
                {
                    sql = " AND JOB_STATUS NOT IN (" + ((short)JobStatus.Active).ToString() + ", " + ((short)JobStatus.Ready).ToString()
                        + ", " + ((short)JobStatus.Suspended).ToString() + ", " + ((short)JobStatus.NotReady).ToString()
                        + ", " + ((short)JobStatus.AwaitingCompletion).ToString() + ", "
                        + ((short)JobStatus.Pause).ToString()
                        + ", " + ((short)JobStatus.AwaitingCaseCompletion).ToString() + "," + ((short)JobStatus.PendingCompletion).ToString()
                        + "," + ((short)JobStatus.AwaitingCasecompletionSuspended).ToString()
                        + "," + ((short)JobStatus.EvaluationFailed).ToString()
                        + "," + ((short)JobStatus.Archiving).ToString()
                        + "," + ((short)JobStatus.AwaitingCompletionSuspended).ToString() + " )";
                }
            }

            return sql;
        }

        /// <summary>
        /// Will get the where clause of the sql statement for filtering jobs based on job creator.
        /// </summary>
        /// <param name="jobFilter">JobFilter.</param>
        /// <param name="resource">The resource.</param>
        /// <param name="parameters">The database parameters.</param>
        /// <returns>Where clause of the sql statement.</returns>
        private string GetCreatorWhereClause(JobFilter jobFilter, ResourceIdentity resource, ref DatabaseParameterInfoCollection parameters)
        {
            var sql = string.Empty;

            if (jobFilter != null && jobFilter.Creator != null && !string.IsNullOrEmpty(jobFilter.Creator.Id))
            {
                // The direct group-membership lookup is used only for the Anyone filter and for
                // non-worker callers. Every other combination goes through the dynamic-resource
                // expansion, which includes indirect subordinates.
                if (!jobFilter.IsWorkerResource && jobFilter.CreatorFilter == DynamicResourceFilterType.Anyone)
                {
                    if (this.useLiveDB)
                    {
                        var creatorIdFilter = new DatabaseParameterInfo
                            {
                                ParameterName = "@CreatorIdFilter",
                                ParameterType = DbType.Binary,
                                ParameterValue = jobFilter.Creator.Id
                            };
                        parameters.Add(creatorIdFilter);

                        sql = @" AND JOB.CREATOR IN (SELECT MEMBER_RESOURCE_ID FROM 
							   GROUP_MEMBERS WHERE GROUP_RESOURCE_ID = @CreatorIdFilter) ";
                    }
                    else
                    {
                        var creatorIdParameter = this.resourceSqlGenerator.AddMembersOfGroupToQuery(jobFilter.Creator, ref parameters);
                        if (!string.IsNullOrEmpty(creatorIdParameter))
                        {
                            sql = " AND FINISHED_JOB.CREATOR IN (" + creatorIdParameter + ") ";
                        }
                        else
                        {
                            // When the group resolves to no members, the clause matches only jobs
                            // with no creator, rather than all jobs.
                            sql = " AND FINISHED_JOB.CREATOR IS NULL ";
                        }
                    }
                }
                else
                {
                    var dynamicResourceFilter = new DynamicResourceFilter()
                    {
                        AssignedResourceFilter = jobFilter.CreatorFilter,
                        ResourceIdentity = jobFilter.Creator,
                        UseResourceId = true,
                        RetrieveAllIndirectSubordinates = true
                    };

                    var resourceIdentifiedResources = this.resourceSqlGenerator.GetDynamicResources(dynamicResourceFilter, resource);
                    sql = " AND " + this.jobTable + ".CREATOR IN " + resourceIdentifiedResources.Resources;
                }
            }

            return sql;
        }

        /// <summary>
        /// Will get the where cluase of the sql statement for filter jobs based on from datetime searching.
        /// </summary>
        /// <param name="datetime">From datetime.</param>
        /// <param name="startTimeFromExpression">The start time from expression.</param>
        /// <returns>Where clause of the sql statement.</returns>
        private string GetStartTimeFromSql(Nullable<DateTime> datetime, string startTimeFromExpression)
        {
            string sql = String.Empty;

            if (datetime.HasValue)
            {
                sql = " AND START_TIME >= " + this.GetDateAsString(datetime.Value);
            }
            else if (this.workQueueDefinitionSqlGenerator.IsDateExpression(startTimeFromExpression))
            {
                sql = " AND CONVERT(DATE, START_TIME) >= " + this.workQueueDefinitionSqlGenerator.GetDateFieldFilterValue(startTimeFromExpression);
            }

            return sql;
        }

        /// <summary>
        /// Will get the where cluase of the sql statement for filter jobs based on to datetime searching.
        /// </summary>
        /// <param name="datetime">To datetime.</param>
        /// <param name="startTimeToExpression">The start time to expression.</param>
        /// <returns>Where clause of the sql statement.</returns>
        private string GetStartTimeToSql(Nullable<DateTime> datetime, string startTimeToExpression)
        {
            string sql = String.Empty;

            if (datetime.HasValue)
            {
                sql = " AND START_TIME <= " + this.GetDateAsString(datetime.Value);
            }
            else if (this.workQueueDefinitionSqlGenerator.IsDateExpression(startTimeToExpression))
            {
                sql = " AND CONVERT(DATE, START_TIME) <= " + this.workQueueDefinitionSqlGenerator.GetDateFieldFilterValue(startTimeToExpression);
            }

            return sql;
        }

        /// <summary>
        /// Will get the where cluase of the sql statement for filter jobs based on from datetime searching.
        /// </summary>
        /// <param name="datetime">From datetime.</param>
        /// <param name="finishTimeFromExpression">The finish time from expression.</param>
        /// <returns>Where clause of the sql statement.</returns>
        private string GetFinishTimeFromSql(Nullable<DateTime> datetime, string finishTimeFromExpression)
        {
            string sql = String.Empty;

            if (datetime.HasValue)
            {
                sql = " AND FINISH_TIME >= " + this.GetDateAsString(datetime.Value);
            }
            else if (this.workQueueDefinitionSqlGenerator.IsDateExpression(finishTimeFromExpression))
            {
                sql = " AND CONVERT(DATE, FINISH_TIME) >= " + this.workQueueDefinitionSqlGenerator.GetDateFieldFilterValue(finishTimeFromExpression);
            }

            return sql;
        }

        /// <summary>
        /// Will get the where cluase of the sql statement for filter jobs based on to datetime searching.
        /// </summary>
        /// <param name="datetime">To datetime.</param>
        /// <param name="finishTimeToExpression">The finish time to expression.</param>
        /// <returns>Where clause of the sql statement.</returns>
        private string GetFinishTimeToSql(Nullable<DateTime> datetime, string finishTimeToExpression)
        {
            string sql = String.Empty;

            if (datetime.HasValue)
            {
                sql = " AND FINISH_TIME <= " + this.GetDateAsString(datetime.Value);
            }
            else if (this.workQueueDefinitionSqlGenerator.IsDateExpression(finishTimeToExpression))
            {
                sql = " AND CONVERT(DATE, FINISH_TIME) <= " + this.workQueueDefinitionSqlGenerator.GetDateFieldFilterValue(finishTimeToExpression);
            }

            return sql;
        }

        /// <summary>
        /// Will get the where clause of the sql statement for filtering jobs which is not subjob.
        /// </summary>
        /// <returns>Where clause of the sql statement.</returns>
        private string GetSubJobsExcludedSql()
        {
            if (this.useLiveDB)
            {
                return " JOB.TYPE <>" + ((short)JobType.Subprocess).ToString() + " ";
            }

            return " FINISHED_JOB.TYPE <>" + ((short)JobType.Subprocess).ToString() + " ";
        }

        /// <summary>
        /// Will get the sql for filtering jobs based on JobIds.
        /// </summary>
        /// <param name="jobIdsFilter">JobId Collection.</param>
        /// <param name="parameters">The database parameters.</param>
        /// <returns>Where Clause of the SQL Statement.</returns>
        private string GenerateJobIdsSearchSql(JobIdentityCollection jobIdsFilter, ref DatabaseParameterInfoCollection parameters)
        {
            var sql = new StringBuilder();

            if (jobIdsFilter != null && jobIdsFilter.Count > 0)
            {
                sql.Append(" AND " + this.GetJobTable() + ".JOB_ID IN ( ");
                int i = 0;
                foreach (JobIdentity jobIdentity in jobIdsFilter)
                {
                    var jobId = new DatabaseParameterInfo
                    {
                        ParameterName = "@JobIdsFilter" + i.ToString(CultureInfo.InvariantCulture),
                        ParameterType = DbType.Binary,
                        ParameterValue = jobIdentity.Id
                    };
                    parameters.Add(jobId);
                    sql.Append(jobId.ParameterName);
                    // A comma is written after every id except the last. For three ids this gives
                    // "IN ( @JobIdsFilter0,@JobIdsFilter1,@JobIdsFilter2)".
                    if (i < jobIdsFilter.Count - 1)
                    {
                        sql.Append(",");
                    }

                    i++;
                }

                sql.Append(")");
            }

            return sql.ToString();
        }

        /// <summary>
        /// Will get the JOB table name based on the live database or archived database.
        /// </summary>
        /// <returns>The JOB table name.</returns>
        private string GetJobTable()
        {
            if (this.useLiveDB)
            {
                return "JOB";
            }

            return "FINISHED_JOB";
        }

        /// <summary>
        /// Will get the spend column name based on the archived db or live db.
        /// </summary>
        /// <returns>The specific column name</returns>
        private string GetSpendColumnName()
        {
            if (this.useLiveDB)
            {
                return " JOB.SPEND_SO_FAR ";
            }

            return " FINISHED_JOB.SPEND ";
        }

        /// <summary>
        /// This method constructs inner join SQL
        /// </summary>
        /// <param name="processName">Process name</param>
        /// <param name="serverName">Server Name</param>
        /// <param name="returnOwnerDetails">if return owner details</param>
        /// <param name="workQueueDefinitionId">Work queue definition id</param>
        /// <returns>Returns the inner join SQL</returns>
        private string ConstructSqlJoins(string processName, string serverName, bool returnOwnerDetails, string workQueueDefinitionId)
        {
            var sql = new StringBuilder();
            bool isNullOrEmptyProcessName = String.IsNullOrEmpty(processName);
            bool isNullOrEmptyServerName = String.IsNullOrEmpty(serverName);

            sql.Append("LEFT OUTER JOIN AW_RESOURCE WITH (NOLOCK) ON JOB.CREATOR = AW_RESOURCE.RESOURCE_ID ");

            bool returnOwnerDetailsInAggregationOrGroupby = false;
            bool queryInvolvesWorkqueueDefinitions = false;
            if (this.mainJobsSummarySqlGenerator != null)
            {
                returnOwnerDetailsInAggregationOrGroupby = this.mainJobsSummarySqlGenerator.UseOwnerDetails;
                // The definition join is added only for summary queries.
                queryInvolvesWorkqueueDefinitions = UseWorkQueueDefinition(workQueueDefinitionId);
            }

            if (queryInvolvesWorkqueueDefinitions)
            {
                sql.Append("LEFT OUTER JOIN LIVE_WORK_QUEUE_DEFINITION WITH (NOLOCK) ON JOB.JOB_ID = LIVE_WORK_QUEUE_DEFINITION.JOBID ");
            }

            if (returnOwnerDetails || returnOwnerDetailsInAggregationOrGroupby)
            {
                sql.Append(" LEFT OUTER JOIN AW_RESOURCE OWNER WITH (NOLOCK) ON JOB.JOB_OWNER_ID = OWNER.RESOURCE_ID ");
            }

            // BUSINESS_PROCESS is joined on both id and version only when no process name is
            // given. Otherwise it is supplied as a comma table.
            if (isNullOrEmptyProcessName)
            {
                sql.Append(@"LEFT OUTER JOIN BUSINESS_PROCESS WITH (NOLOCK) ON JOB.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID  
                             AND JOB.VERSION = BUSINESS_PROCESS.VERSION ");
            }

            if (isNullOrEmptyServerName)
            {
                sql.Append("LEFT OUTER JOIN KNOWN_SERVERS WITH (NOLOCK) ON JOB.ORIGIN_SERVER_ID = KNOWN_SERVERS.SERVER_ID ");
            }

            return sql.ToString();
        }

        /// <summary>
        /// Returns the boolean value based on the existence of work queue definitions
        /// </summary>
        /// <param name="workQueueDefinitionId">Work queue definition Id.</param>
        /// <returns>Boolean value.</returns>
        private bool UseWorkQueueDefinition(string workQueueDefinitionId)
        {
            bool useWorkQueueDefinition = false;

            // This is true only when no definition id is given and the summary groups or
            // aggregates by queue metadata.
            if (string.IsNullOrEmpty(workQueueDefinitionId))
            {
                if (this.mainJobsSummarySqlGenerator.JobGroupByStandardField == JobStandardField.WorkQueueMetaData ||
                    this.mainJobsSummarySqlGenerator.JobAggregateStandardField == JobStandardField.WorkQueueMetaData)
                {
                    useWorkQueueDefinition = true;
                }
            }

            return useWorkQueueDefinition;
        }

        /// <summary>
        /// Return date after converting to GMT and GMT date format.
        /// </summary>
        /// <param name="date">Variable Date.</param>
        /// <returns>Returns date in string.</returns>
        private string GetDateAsString(DateTime date)
        {
            var convertedDate = VariableConverter.ConvertToUniversalTime(date, VariableDateFormat.GMT);
            // The value goes into an ODBC timestamp escape, for example "{ts'...'}". Its text is
            // produced by DateTime.ToString after conversion to universal time.
            return "{ts'" + convertedDate.ToString() + "'}";
        }
    }
}
