/*
 * Reads activity data from the main and archive SQL Server databases for the activity repository:
 * upgrade-eligible nodes, live activities by status and due-date window, activity preconditions,
 * grouped activity summaries, the next node id to use, summed activity thresholds and SLA
 * thresholds. Each method builds its own DatabaseAccessor from the shared connection strings and
 * binds identity strings as binary through BinaryConverter. Each method reads result columns by
 * their position, so every select list and its reads must change together. Most methods catch
 * DbException and rethrow it as a system DatabaseError, while other exceptions pass through
 * unchanged. The summary method builds SQL with two generators and runs it through a binder; for
 * completed work it merges the main and archive results by group.
 */
#pragma warning disable CSE0001
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Repository.SqlCommon.SqlBinders;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
namespace DalsaTix.Repository.SqlCommon
{
	using System.Data.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Targets;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    /// <summary>
    /// Manages the activity entities for database
    /// </summary>
    public partial class ActivityCommonRepository : BaseRepository, IActivityRepository
    {        /// <summary>
             /// Fetches all the node ids eligible to get the upgrade
             /// </summary>
             /// <param name="jobIdentity">Job Identity</param>
             /// <param name="processIdentity">Process Identity</param>
             /// <returns>Node ids</returns>
        public NodeIdentityCollection GetActiveNodesForUpgrade(JobIdentity jobIdentity, ProcessIdentity processIdentity)
		{
			// The collection is created before the try block, so a query that matches no rows
			// returns an empty collection, not null.
			NodeIdentityCollection activeNodesForUpgrade = new NodeIdentityCollection();
			try
			{
				// Both identities are checked before any connection is made. Their Id strings are
				// then converted to byte arrays to match the binary JOB_ID and PROCESS_ID
				// parameters.
				ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
				ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

				// calling get database
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(
				MainDBConnectionString, DatabaseType.SqlServer);

				// write the sql 
				string sql = "SELECT NODE_ID FROM LIVE_ACTIVITY WHERE JOB_ID = @JobId AND PROCESS_ID = @ProcessId" +
							 " AND TYPE NOT IN (@ManualAdhoc, @AlertTask)";

				//	create the sql command object
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

				databaseAccessor.AddInParameter(databaseCommand, "@JobId", DbType.Binary,
					BinaryConverter.ConvertStringToByte(jobIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary,
					BinaryConverter.ConvertStringToByte(processIdentity.Id));
				// The two activity types excluded by the NOT IN clause are bound as fixed integer
				// values. These must match how TYPE is stored in LIVE_ACTIVITY.
				databaseAccessor.AddInParameter(databaseCommand, "@manualAdhoc", System.Data.DbType.Int32,
					262144);
				databaseAccessor.AddInParameter(databaseCommand, "@alertTask", System.Data.DbType.Int32,
					1048576);

				// Each row becomes one NodeIdentity. The query has no DISTINCT, so a node with
				// several matching live activities is added once per row. NODE_ID is narrowed to
				// Int16, so a value outside the short range makes Convert throw OverflowException.
				using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (databaseReader.Read())
					{
						NodeIdentity nodeIdentity = new NodeIdentity();
						nodeIdentity.Id = Convert.ToInt16(
							databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
						activeNodesForUpgrade.Add(nodeIdentity);
					}
				}
			}
			catch (DbException exception)
			{
				// Only database failures are converted here; the caller gets a system exception
				// with ErrorCode.DatabaseError, built from the original DbException.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
			}
			return activeNodesForUpgrade;
		}

        /// <summary>
        /// Returns the live activities whose status is in the set built from status, optionally
        /// limited to a due-date window and ordered by earliest due date. Unlike the other queries
        /// in this class, this method does not wrap DbException, so database errors reach the
        /// caller as raised.
        /// </summary>
        public LiveActivityCollection GetLiveActivitiesOfStatus(DateTime startDate,
           DateTime endDate, short status, bool useStartDate, bool useEndDate)
        {
            LiveActivityCollection liveActivities = new LiveActivityCollection();
            // The status list is built first and formatted directly into the IN clause text rather
            // than bound as a parameter, so the returned string must already be valid SQL.
            string inClauseValues = ConstructActivityStatuses(status);
            //calling get database
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(
              MainDBConnectionString, DatabaseType.SqlServer);

            //write the sql
            string sql = @"SELECT    
                                           JOB_ID,
                                           PROCESS_ID, 
                                           NODE_ID, 
                                           DUE_DATE, 
										   PRIORITY, 
                                           SKILL, 
                                           SECURITY, 
                                           EMBEDDED_PROCESS_COUNT, 
                                           VERSION, 
										   NODE_NAME, 
                                           HELP_TEXT, 
                                           PROCESS_NAME, 
										   ASSOCIATED_FILE, 
                                           EXPECTED_DURATION_IN_SECONDS 
                                        FROM LIVE_ACTIVITY WITH (NOLOCK) 
									    WHERE ACTIVITY_STATUS IN ({0})";
            // Formatting happens before the date conditions are appended, so {0} is the only
            // placeholder the format call sees. The NOLOCK table hint lets SQL Server read
            // uncommitted rows without waiting on locks.
            sql = string.Format(CultureInfo.InvariantCulture, sql, inClauseValues);
            // Each date condition is added only when its flag is set. The same flags later decide
            // which parameters are added, so both pairs of checks must stay in step; otherwise the
            // command would reference an undeclared parameter.
            if (useStartDate)
            {
                sql += " AND LIVE_ACTIVITY.DUE_DATE >= @StartDate ";
            }
            if (useEndDate)
            {
                sql += " AND LIVE_ACTIVITY.DUE_DATE <= @EndDate ";
            }
            // ORDER BY is appended after any date conditions so it stays at the end of the
            // statement.
            sql += " ORDER BY LIVE_ACTIVITY.DUE_DATE ASC";

            //create the sql command object
            DatabaseCommand databaseCommand =
               databaseAccessor.GetSqlStringCommand(sql);
            if (useStartDate)
            {
                databaseAccessor.AddInParameter(databaseCommand, "@StartDate",
                    DbType.DateTime, startDate);
            }
            if (useEndDate)
            {
                databaseAccessor.AddInParameter(databaseCommand, "@EndDate",
                    DbType.DateTime, endDate);
            }
            using (DatabaseReader databaseReader =
             databaseAccessor.ExecuteReader(databaseCommand))
            {
                // Columns are read by position in select-list order, from 0 for JOB_ID to 13 for
                // EXPECTED_DURATION_IN_SECONDS. Inserting or reordering a selected column shifts
                // every later read.
                while (databaseReader.Read())
                {
                    LiveActivity liveActivity = new LiveActivity();
                    liveActivity.Identity = new JobActivityIdentity();
                    // JOB_ID and PROCESS_ID are cast straight to byte[] before conversion, so both
                    // columns are expected to hold non-null binary values.
                    liveActivity.Identity.JobId = BinaryConverter.ConvertByteToString(
                        (byte[])databaseReader.GetColumnValue(0));
                    liveActivity.ProcessId = BinaryConverter.ConvertByteToString(
                        (byte[])databaseReader.GetColumnValue(1));
                    liveActivity.Identity.NodeId = Convert.ToInt16(
                        databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    liveActivity.DueDate = Convert.ToDateTime(
                        databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    liveActivity.Priority = Convert.ToInt16(
                       databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                    liveActivity.Skill = Convert.ToInt16(
                        databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                    liveActivity.Security = Convert.ToInt16(
                       databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                    liveActivity.Identity.EmbeddedProcessCount = Convert.ToInt16(
                       databaseReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                    // VERSION is read as a double, the same type other methods here bind back as a
                    // Decimal parameter.
                    liveActivity.Version = Convert.ToDouble(
                        databaseReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                    // Convert.ToString turns a DBNull into an empty string, so missing text
                    // columns give empty strings rather than null.
                    liveActivity.NodeName = Convert.ToString(
                        databaseReader.GetColumnValue(9), CultureInfo.InvariantCulture);
                    liveActivity.HelpText = Convert.ToString(
                        databaseReader.GetColumnValue(10), CultureInfo.InvariantCulture);
                    liveActivity.ProcessName = Convert.ToString(
                        databaseReader.GetColumnValue(11), CultureInfo.InvariantCulture);
                    liveActivity.AssociatedFile = Convert.ToString(
                       databaseReader.GetColumnValue(12), CultureInfo.InvariantCulture);
                    liveActivity.ExpectedDurationInSeconds = Convert.ToInt32(
                      databaseReader.GetColumnValue(13), CultureInfo.InvariantCulture);
                    liveActivities.Add(liveActivity);
                }
            }
            return liveActivities;
        }

        /// <summary>
        /// Returns the precondition text for the activity definition matching the live activity's
        /// process, node and version. It returns an empty string when no definition row exists and
        /// reads only the first row.
        /// </summary>
        public string GetActivityPrecondition(LiveActivity activity)
        {
            ArgumentValidator.ValidateForNotNull("activity", activity);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(
                  MainDBConnectionString, DatabaseType.SqlServer);

                string sql = @"Select PRECONDITION_TEXT FROM
                               ACTIVITY WHERE PROCESS_ID =@PROCESSID AND NODE_ID = @NODEID
                                AND VERSION = @VERSION";

                string precondition = string.Empty;
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@PROCESSID", DbType.Binary,
                    BinaryConverter.ConvertStringToByte(activity.ProcessId));
                // The activity's double Version is passed as a Decimal parameter for the VERSION
                // comparison.
                databaseAccessor.AddInParameter(databaseCommand, "@VERSION", DbType.Decimal,
                    activity.Version);
                databaseAccessor.AddInParameter(databaseCommand, "@NODEID", DbType.Int16,
                    activity.Identity.NodeId);
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        precondition = Convert.ToString(
                            databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
                return precondition;
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }

        /// <summary>
        /// Gets the activities summary
        /// </summary>
        /// <param name="resource">Resource</param>
        /// <param name="activitySummaryFilter">activitySummaryFilter</param>
        /// <returns>activities summary</returns>
        public JobActivitiesSummaryCollection GetActivitiesSummary(ResourceIdentity resource, JobActivitySummaryFilter activitySummaryFilter)
        {
            // Both arguments are checked first; the filter's WorkQueueDefinition is then used
            // without a null check, so it must be set.
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("activitySummaryFilter", activitySummaryFilter);
            JobActivitiesSummaryCollection jobActivitiesSummaryCollection = new JobActivitiesSummaryCollection();

            try
            {
                DatabaseAccessor databaseAccessorMainDB = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The enum casts assume the filter's numeric group-by, aggregate and
                // aggregate-type values line up with the ActivityStandardField and AggregateType
                // members.
                ActivitiesSummarySqlGenerator activitiesSummarySqlGenerator =
                   new ActivitiesSummarySqlGenerator((ActivityStandardField)activitySummaryFilter.GroupByStandardField,
                   activitySummaryFilter.GroupByMetadataField,
                   (ActivityStandardField)activitySummaryFilter.AggregateStandardField, activitySummaryFilter.AggregateMetadataField,
                   activitySummaryFilter.WorkQueueDefinition.Fields, (AggregateType)activitySummaryFilter.AggregateType, DatabaseType.SqlServer, activitySummaryFilter.TimeSeriesType);

                // The work queue generator writes the body of each summary query and takes the
                // summary generator as input. The code then extends its output with group-by text
                // from the summary generator.
                WorkQueueSqlGenerator workQueueSqlGenerator = new WorkQueueSqlGenerator(databaseAccessorMainDB);

                // The summary filter is converted into a general activity filter. The flags below
                // then override whatever the conversion set.
                JobActivityFilter jobActivityFilter = ConvertJobActivitySummaryFilterToJobActivityFilter(
                    activitySummaryFilter);

                // Skill usage, score filtering, score return and machine name are all switched off
                // for summary queries. Machine name can be switched back on just below.
                jobActivityFilter.UseSkillUsage = false;
                jobActivityFilter.UseScoreFilter = false;
                jobActivityFilter.ReturnScore = false;
                jobActivityFilter.UseMachineName = false;
                // Machine name is used when grouping by MachineName or when the filter already
                // holds a machine name. For example, grouping by another field with an empty
                // MachineName leaves it off.
                if ((ActivityStandardField)activitySummaryFilter.GroupByStandardField == ActivityStandardField.MachineName ||
                    !string.IsNullOrEmpty(jobActivityFilter.MachineName))
                {
                    jobActivityFilter.UseMachineName = true;
                }

                // One parameter collection is filled by reference while the SQL text is generated.
                // It is then passed to the binder so each placeholder has a value.
                DatabaseParameterInfoCollection activitiesSummaryParameters = new DatabaseParameterInfoCollection();

                // Completed work is read from both the main and the archive databases and
                // combined. Other work is read from the main database only.
                if (activitySummaryFilter.CompletedWork)
                {

                    string getActivitiesSummarySql = workQueueSqlGenerator.GenerateGetCompletedActivitiesSummarySql(resource, jobActivityFilter,
                        activitiesSummarySqlGenerator, ref activitiesSummaryParameters);

                    // This flag decides whether group-by text is appended to the completed-work
                    // queries at all.
                    bool getCountForAutomatics = workQueueSqlGenerator.GetCountForAutomatics(jobActivityFilter);

                    // Enable count for Automatics
                    if (!getCountForAutomatics)
                    {
                        // Without the automatics count, the completed group-by text with its count
                        // position is appended to the generated query.
                        getActivitiesSummarySql += activitiesSummarySqlGenerator.GenerateCompletedGroupBySql(GroupByFieldPositionInSql.WithCount);
                    }

                    // A query that ends with a bare GROUP BY keyword cannot run, so that keyword
                    // text is removed from the query string.
                    if (getActivitiesSummarySql.EndsWith("GROUP BY ", StringComparison.OrdinalIgnoreCase))
                    {
                        getActivitiesSummarySql = getActivitiesSummarySql.Replace("GROUP BY ", string.Empty);
                    }

                    ActivitiesSummarySqlBinder activitiesSummarySqlBinderMain = new ActivitiesSummarySqlBinder(databaseAccessorMainDB);
                    JobActivitiesSummaryCollection mainSummaryCollection = activitiesSummarySqlBinderMain.RunSqlAndBindData(
                        getActivitiesSummarySql, ref activitiesSummaryParameters);
                    // Groups whose aggregate, cast to int, is zero are dropped. The index advances
                    // only when nothing was removed, so the item that shifts into the current slot
                    // is still checked. For example, values 3, 0, 0, 5 leave 3, 5.
                    int index = 0;
                    while (index < mainSummaryCollection.Count && mainSummaryCollection.Count != 0)
                    {
                        if ((int)mainSummaryCollection[index].AggregateValue == 0)
                        {
                            mainSummaryCollection.RemoveAt(index);
                        }
                        else
                        {
                            index++;
                        }
                    }

                    // The archive query is generated into a fresh parameter collection so the main
                    // query's parameters do not carry over into the archive command.
                    DatabaseAccessor databaseAccessorArchiveDB = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.SqlServer);
                    activitiesSummaryParameters = new DatabaseParameterInfoCollection();
                    string getArchievedActivitiesSummarySql = workQueueSqlGenerator.GenerateGetArchivedActivitiesSummarySql(
                       resource, jobActivityFilter, activitiesSummarySqlGenerator, ref activitiesSummaryParameters);
                    // The archive query uses the same automatics rule as the main query, so both
                    // results are grouped the same way before merging.
                    if (!getCountForAutomatics)
                    {
                        // Enable count for Automatics
                        getArchievedActivitiesSummarySql += activitiesSummarySqlGenerator.GenerateArchivedGroupBySql(GroupByFieldPositionInSql.WithCount);
                    }
                    if (getArchievedActivitiesSummarySql.EndsWith("GROUP BY ", StringComparison.OrdinalIgnoreCase))
                    {
                        getArchievedActivitiesSummarySql = getArchievedActivitiesSummarySql.Replace("GROUP BY ", string.Empty);
                    }

                    ActivitiesSummarySqlBinder activitiesSummarySqlBinderArchive = new ActivitiesSummarySqlBinder(databaseAccessorArchiveDB);
                    JobActivitiesSummaryCollection archiveSummaryCollection = activitiesSummarySqlBinderArchive.
                        RunSqlAndBindData(getArchievedActivitiesSummarySql, ref activitiesSummaryParameters);
                    // Zero-valued archive groups are removed by the same in-place loop as the main
                    // results, so they are never merged or appended.
                    int archiveIndex = 0;
                    while (archiveIndex < archiveSummaryCollection.Count && archiveSummaryCollection.Count != 0)
                    {
                        if ((int)archiveSummaryCollection[archiveIndex].AggregateValue == 0)
                        {
                            archiveSummaryCollection.RemoveAt(archiveIndex);
                        }
                        else
                        {
                            archiveIndex++;
                        }
                    }
                    // Archive groups are merged into the main result by the string form of
                    // GroupByHiddenValue. A matching group gets the sum of both aggregates, and an
                    // unmatched group is appended. For example, main {A:4} and archive {A:2, B:1}
                    // give {A:6, B:1}.
                    foreach (JobActivitiesSummary summary in archiveSummaryCollection)
                    {
                        int index1 = mainSummaryCollection.FindIndex(x => x.GroupByHiddenValue.ToString() == summary.GroupByHiddenValue.ToString());
                        if (index1 != -1)
                        {
                            // Both aggregates are cast to int before adding, so the merged value
                            // stored back is an integer sum.
                            int concurrentUsersMain = (int)mainSummaryCollection[index1].AggregateValue;
                            int concurrentUsersArchive = (int)summary.AggregateValue;
                            int concurrentUsers = concurrentUsersMain + concurrentUsersArchive;
                            mainSummaryCollection[index1].AggregateValue = concurrentUsers;
                        }
                        else
                        {
                            mainSummaryCollection.Add(summary);
                        }
                    }
                    // The main collection, now holding the merged archive data, becomes the
                    // result.
                    jobActivitiesSummaryCollection = mainSummaryCollection;
                }
                else
                {

                    // For live work, the automatics flag is passed into the group-by generator
                    // instead of deciding whether group-by text is appended.
                    string getActivitiesSummarySql = workQueueSqlGenerator.GenerateGetActivitiesSummarySql(resource, jobActivityFilter,
                        activitiesSummarySqlGenerator, ref activitiesSummaryParameters);

                    bool getCountForAutomatics = workQueueSqlGenerator.GetCountForAutomatics(jobActivityFilter);

                    getActivitiesSummarySql += activitiesSummarySqlGenerator.GenerateGroupBySql(GroupByFieldPositionInSql.WithCount, getCountForAutomatics);

                    ActivitiesSummarySqlBinder activitiesSummarySqlBinderMain = new ActivitiesSummarySqlBinder(databaseAccessorMainDB);
                    jobActivitiesSummaryCollection = activitiesSummarySqlBinderMain.RunSqlAndBindData(
                        getActivitiesSummarySql, ref activitiesSummaryParameters);
                }
            }
            catch (DbException exception)
            {
                // Database failures from any of the queries in either branch surface as a single
                // DatabaseError system exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
            return jobActivitiesSummaryCollection;
        }
        /// <summary>
        /// Method to retrieve max nodeId out of live activities for a Job
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="activityType">activityType</param>
        /// <returns>Node Id</returns>
        public int RetrieveMaxNodeId(ProcessIdentity processIdentity, JobIdentity jobIdentity, LiveActivityType activityType)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            // Both values start at zero. The BP_NODE maximum stays zero unless the first query
            // returns an integer.
            int maxNodeIdInBpNodes = 0;
            int maxNodeIdInLiveActivity = 0;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(
                  MainDBConnectionString, DatabaseType.SqlServer);
                // First finds the highest node id defined in the BP_NODE rows for this process
                // version.
                string sql = "SELECT MAX(NODE_ID) FROM BP_NODE WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";

                DatabaseCommand databaseCommand =
                    databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary,
                    BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal,
                    Convert.ToDecimal(processIdentity.Version, CultureInfo.InvariantCulture));
                object columnValue = databaseAccessor.ExecuteScalar(databaseCommand);
                if (columnValue != null)
                {
                    // Only boxed int or short results are accepted. A DBNull from an empty set, or
                    // any other type, leaves the maximum at zero.
                    if (columnValue is int || columnValue is short)
                    {
                        maxNodeIdInBpNodes = Convert.ToInt32(columnValue, CultureInfo.InvariantCulture);
                    }
                }

                // Next finds the lowest NODE_ID among this job's live activities of the given
                // type. The method returns one less than that value, so each call yields an id
                // just below the lowest id already used for that type.
                sql = "SELECT MIN(NODE_ID) FROM LIVE_ACTIVITY WHERE JOB_ID = @JobId AND TYPE = @Type";

                databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@JobId", DbType.Binary,
                    BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Type", DbType.Int32, (int)activityType);
                columnValue = databaseAccessor.ExecuteScalar(databaseCommand);
                if (columnValue != null)
                {
                    if (columnValue is int || columnValue is short)
                    {
                        maxNodeIdInLiveActivity = Convert.ToInt32(columnValue, CultureInfo.InvariantCulture);
                        // A minimum of zero, a non-integer result or no result falls back to
                        // 32767, the largest Int16 value. For example, a minimum of 30000 yields
                        // 29999, and no live rows of this type yield 32767.
                        if (maxNodeIdInLiveActivity != 0)
                        {
                            maxNodeIdInLiveActivity--;
                        }
                        else
                        {
                            maxNodeIdInLiveActivity = 32767;
                        }
                    }
                    else
                    {
                        maxNodeIdInLiveActivity = 32767;
                    }
                }
                else
                {
                    maxNodeIdInLiveActivity = 32767;
                }

                // The returned id must be strictly above every BP_NODE id. For example, a BP_NODE
                // maximum of 29999 with a live minimum of 30000 gives 29999 and raises
                // MaxNodeIdReached. That exception is not a DbException, so it passes through the
                // catch unchanged.
                if (maxNodeIdInLiveActivity <= maxNodeIdInBpNodes)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.MaxNodeIdReached, null);
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
            return maxNodeIdInLiveActivity;
        }

        /// <summary>
        /// Gets all the activities specific information
        /// </summary>
        /// <param name="activityCollection">Activity Data collection object</param>
        /// <returns>Activity Threshold Output object</returns>
        public ActivityThresholdOutput GetAllActivitiesInfo(ActivityDataCollection activityCollection)
        {
            // Sums expected durations and updates skill and security values across the collection,
            // running one query per item. With runtime data, it also rewrites each item's process
            // id and version from its live row, changing the items the caller passed in.
            ArgumentValidator.ValidateForNotNull("activity Data", activityCollection);

            string sql = string.Empty;
            ActivityThresholdOutput output = new ActivityThresholdOutput();

            try
            {
                // calling get database
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(
                  MainDBConnectionString, DatabaseType.SqlServer);

                // write the sql
                foreach (ActivityData data in activityCollection)
                {
                    DatabaseCommand databaseCommand = null;
                    // The collection as a whole chooses the branch, so every item is looked up the
                    // same way. Without runtime data, items are matched to ACTIVITY rows by
                    // process, version and node. With runtime data, they are matched to
                    // LIVE_ACTIVITY rows by job, embedded process count and node.
                    if (!activityCollection.HasRuntimeData())
                    {
                        sql = @"SELECT TARGET_TIME_IN_SECONDS, SKILL_LEVEL, SECURITY_LEVEL FROM ACTIVITY WHERE PROCESS_ID = @ProcessId AND VERSION = @Version
									 AND NODE_ID = @NodeId";
                        databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                        databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary,
                            BinaryConverter.ConvertStringToByte(data.ProcessId));
                        databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal,
                            data.ProcessVersion);
                        databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16,
                            data.NodeId);
                    }
                    else
                    {
                        sql = @"SELECT EXPECTED_DURATION_IN_SECONDS, SKILL, SECURITY,DATA_PROCESS_ID,PROCESS_ID,VERSION FROM LIVE_ACTIVITY WHERE JOB_ID = @JobId
                                AND EMBEDDED_PROCESS_COUNT = @Epc AND NODE_ID = @NodeId";
                        databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                        databaseAccessor.AddInParameter(databaseCommand, "@JobId", DbType.Binary,
                            BinaryConverter.ConvertStringToByte(data.JobId));
                        // The embedded process count is bound as a Decimal parameter.
                        databaseAccessor.AddInParameter(databaseCommand, "@Epc", DbType.Decimal,
                           data.EmbeddedProcessCount);
                        databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16,
                            data.NodeId);
                    }
                    // Only the first row of each result is read. An item with no matching row adds
                    // nothing to the output and keeps its own fields.
                    using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                    {
                        if (databaseReader.Read())
                        {
                            // Expected durations add up across all matched items into the output
                            // total.
                            output.TotalExpectedDurationInSeconds += Convert.ToInt32(
                                databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            // Skill and security are unboxed directly to short, so these columns
                            // must return non-null Int16 values; anything else throws
                            // InvalidCastException, which the DbException handler does not catch.
                            // Each output value is replaced whenever the row's value is below it.
                            if (output.MaxSkill > (short)databaseReader.GetColumnValue(1))
                            {
                                output.MaxSkill = (short)databaseReader.GetColumnValue(1);
                            }
                            if (output.MaxSecurity > (short)databaseReader.GetColumnValue(2))
                            {
                                output.MaxSecurity = (short)databaseReader.GetColumnValue(2);
                            }
                            if (activityCollection.HasRuntimeData())
                            {
                                // DATA_PROCESS_ID defaults to an empty string when the column is
                                // NULL.
                                string processId = string.Empty;
                                if (!databaseReader.IsDBNull(3))
                                {
                                    processId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(3));
                                }
                                // When PROCESS_ID is present, the item's process id and version
                                // are overwritten from the live row.
                                if (!databaseReader.IsDBNull(4))
                                {
                                    data.ProcessId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(4));
                                    data.ProcessVersion = Convert.ToDouble(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                                }
                                // If the item's process id now differs from DATA_PROCESS_ID,
                                // ignoring case, it is replaced by DATA_PROCESS_ID and the version
                                // is reset to 0. For example, a NULL DATA_PROCESS_ID with a
                                // non-empty PROCESS_ID leaves the item with an empty id and
                                // version 0.
                                if (String.Compare(data.ProcessId, processId, StringComparison.OrdinalIgnoreCase) != 0)
                                {
                                    data.ProcessId = processId;
                                    data.ProcessVersion = 0;
                                }
                            }
                        }
                    }
                }
            }
            catch (DbException execption)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, execption);
            }
            // The output holds only what the matched rows contributed; an empty collection returns
            // the output in its initial state.
            return output;
        }
        /// <summary>
        /// Get Activity SLA Duration
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity of the Activity</param>
        /// <param name="nodeId">Node Id of the Activity</param>
        /// <param name="dueDate">Due Date</param>
        /// <returns>Sla Duration of the Activity</returns>
        public RagStatus GetActivitySlaDuration(ProcessIdentity processIdentity, Int16 nodeId,
           DateTime dueDate)
        {
            // Both the identity and its Id string must be present before the Id is converted to
            // binary for the query.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);
            try
            {
                // Reads the four SLA threshold columns of the activity definition for this process
                // version and node, converting each from seconds into a Duration.
                RagStatus slaDurationInSeconds = new RagStatus();
                // calling get database
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(
                  MainDBConnectionString, DatabaseType.SqlServer);

                // write the sql
                string sql = @"SELECT SLA_STATUS2_THRES_IN_SECS,SLA_STATUS3_THRES_IN_SECS,SLA_STATUS4_THRES_IN_SECS,SLA_STATUS5_THRES_IN_SECS FROM ACTIVITY WHERE PROCESS_ID = @ProcessId and 
							 NODE_ID = @NodeId AND VERSION=@Version";

                // create the sql command object
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary,
                    BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal,
                    processIdentity.Version);
                databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16,
                    Convert.ToInt16(nodeId, CultureInfo.InvariantCulture));
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Only the first matching row is used. Columns 0 to 3 map, in select order, to
                    // the status 2 to status 5 thresholds.
                    if (databaseReader.Read())
                    {
                        // Each threshold goes through Convert.ToInt32, so a NULL column fails the
                        // conversion rather than producing zero.
                        slaDurationInSeconds.SlaStatus2Threshold = Duration.ConvertFromSeconds(
                            Convert.ToInt32(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture));

                        slaDurationInSeconds.SlaStatus3Threshold = Duration.ConvertFromSeconds(
                            Convert.ToInt32(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture));

                        slaDurationInSeconds.SlaStatus4Threshold = Duration.ConvertFromSeconds(
                            Convert.ToInt32(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture));

                        slaDurationInSeconds.SlaStatus5Threshold = Duration.ConvertFromSeconds(
                            Convert.ToInt32(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        // A missing definition row is reported as the user error
                        // ActivitySLADurationsNotFound. It is not a DbException, so it is not
                        // turned into a DatabaseError.
                        throw ExceptionHandler.CreateUserException(ErrorCode.ActivitySLADurationsNotFound, null);
                    }
                }
                return slaDurationInSeconds;
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }
    }
}
