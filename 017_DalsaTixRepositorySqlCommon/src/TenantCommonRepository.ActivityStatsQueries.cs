/*
 * Builds and runs SQL Server queries that turn TENANT_ACTIVITY_HISTORY rows into tenant activity
 * statistics, and writes computed durations back to WORKER_TASK_HISTORY. InternalGetActivityStats
 * drives the statistics path: for each grouping the filter asks for, it calls
 * GetCountByArtifactFromTenantActivityHistory, then calls GetTimePeriodsFromActivityHistory for
 * max, min and average durations. Each query is built in stages: SELECT fragments first, then a
 * WHERE clause from InternalAddWhereCondition, then parameters from the AddParametersFor methods.
 * Those parameters must cover every placeholder the fragments reference. Every method opens its
 * own DatabaseAccessor on TenantDBConnectionString, so no connection or command is shared between
 * calls.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tenants;

namespace DalsaTix.Repository.SqlCommon
{
	public partial class TenantCommonRepository : BaseRepository,  ITenantRepository
	{
        #region Private Method

        /// <summary>
        /// Overwrites the history row that matches both the task id and the task type. It stores
        /// the current status, the task timestamps and three durations, all measured against one
        /// snapshot of the current time.
        /// </summary>
        private int InternalUpdateWorkerTaskHistory(WorkerTask workerTask, DateTime? nextDueDate)
        {
            var sql =
                @"UPDATE WORKER_TASK_HISTORY
                            SET SET_TIME = @SET_TIME,
                                STATUS = @STATUS,
                                TIME_SPENT_IN_SECONDS = @TIME_SPENT_IN_SECONDS,
                                PENDING_TIME_IN_SECONDS = @PENDING_TIME_IN_SECONDS,
                                TIME_TAKEN_IN_SECONDS = @TIME_TAKEN_IN_SECONDS,
                                NEXT_DUE_DATE_TIME = @NEXT_DUE_DATE_TIME,
                                DUE_DATE_TIME = @DUE_DATE_TIME,
                                TAKEN_DATE_TIME = @TAKEN_DATE_TIME,
                                PENDING_DATE_TIME = @PENDING_DATE_TIME, 
                                FAILED_DATE_TIME = @FAILED_DATE_TIME 
                            WHERE WORKER_TASK_ID = @WORKER_TASK_ID AND TASK_TYPE = @TASK_TYPE";

            // One snapshot serves SET_TIME and every duration below, so the stored values agree
            // with each other even if this method runs slowly.
            DateTime currentDateTime = DateTime.Now;

            var databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);
            var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

            // The identity is held as a string but the key column is binary, so it is converted to
            // bytes before binding.
            databaseAccessor.AddInParameter(databaseCommand, "@WORKER_TASK_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(workerTask.Identity.Id));
            databaseAccessor.AddInParameter(databaseCommand, "@SET_TIME", DbType.DateTime, currentDateTime);
            databaseAccessor.AddInParameter(databaseCommand, "@NAME", DbType.String, workerTask.TaskType.ToString());
            databaseAccessor.AddInParameter(databaseCommand, "@TASK_TYPE", DbType.Int16, workerTask.TaskType);
            databaseAccessor.AddInParameter(databaseCommand, "@STATUS", DbType.Int16, workerTask.Status);
            // Each duration starts at zero. A task that was never taken stores 0 pending and 0
            // taken seconds, and 0 spent seconds unless execution has started.
            var timeSpentInSeconds = new TimeSpan();
            var pendingTimeInSeconds = new TimeSpan();
            var timeTakenInSeconds = new TimeSpan();

            if (workerTask.ExecutionStartedTime != null)
            {
                // Spent time runs from execution start to now when a start time is known.
                // Otherwise the fallback further down measures it from the taken time instead.
                timeSpentInSeconds = currentDateTime - workerTask.ExecutionStartedTime.Value;
            }

            if (workerTask.TakenDateTime != null)
            {
                Logger.LogMessage("WorkerTask.TakenDateTime is not null " + Convert.ToDateTime(workerTask.TakenDateTime, CultureInfo.InvariantCulture).ToString());
                var  takenDateTime = workerTask.TakenDateTime.Value;
                Logger.LogMessage("WorkerTask.PendingDateTime is not null " + Convert.ToDateTime(workerTask.CreatedDateTime, CultureInfo.InvariantCulture).ToString());
                // Pending time is the gap between creation and taking. For example, created at
                // 10:00 and taken at 10:05 gives 300 seconds.
                pendingTimeInSeconds = workerTask.TakenDateTime.Value - workerTask.CreatedDateTime;
                // A negative interval is only logged. It is still written to the row unchanged.
                if (pendingTimeInSeconds.TotalSeconds < 0)
                {
                    Logger.LogMessage("pendingTimeInSeconds is negative " + pendingTimeInSeconds.ToString());
                }

                // Taken time runs from taking to now. Taken at 10:05 with now at 10:20 gives 900
                // seconds.
                timeTakenInSeconds = currentDateTime - takenDateTime;
                if (timeTakenInSeconds.TotalSeconds < 0)
                {
                    Logger.LogMessage("timeTakenInSeconds is negative " + timeTakenInSeconds.ToString());
                }

                // With no execution start, spent time equals taken time. With the example above
                // that is 900 seconds, or 600 seconds if execution had started at 10:10 (taking
                // the earlier branch).
                if (workerTask.ExecutionStartedTime == null)
                {
                    timeSpentInSeconds = currentDateTime - workerTask.TakenDateTime.Value;
                    if (timeSpentInSeconds.TotalSeconds < 0)
                    {
                        Logger.LogMessage("timeSpentInSeconds is negative " + timeSpentInSeconds.ToString());
                    }

                    Logger.LogMessage("Current Time " + currentDateTime.ToString());
                    Logger.LogMessage("DateTime.Now " + Convert.ToDateTime(DateTime.Now, CultureInfo.InvariantCulture).ToString());
                }
            }

            // Durations are bound from the TimeSpan totals, so all three columns hold seconds.
            databaseAccessor.AddInParameter(databaseCommand, "@TIME_SPENT_IN_SECONDS", DbType.Int32, timeSpentInSeconds.TotalSeconds);
            databaseAccessor.AddInParameter(databaseCommand, "@PENDING_TIME_IN_SECONDS", DbType.Int32, pendingTimeInSeconds.TotalSeconds);
            databaseAccessor.AddInParameter(databaseCommand, "@TIME_TAKEN_IN_SECONDS", DbType.Int32, timeTakenInSeconds.TotalSeconds);
            // nextDueDate is bound as given and may be null.
            databaseAccessor.AddInParameter(databaseCommand, "@NEXT_DUE_DATE_TIME", DbType.DateTime, nextDueDate);
            databaseAccessor.AddInParameter(databaseCommand, "@DUE_DATE_TIME", DbType.DateTime, workerTask.DueDateTime);
            databaseAccessor.AddInParameter(databaseCommand, "@TAKEN_DATE_TIME", DbType.DateTime, workerTask.TakenDateTime);
            // PENDING_DATE_TIME receives CreatedDateTime, the same starting point used for the
            // pending duration above.
            databaseAccessor.AddInParameter(databaseCommand, "@PENDING_DATE_TIME", DbType.DateTime, workerTask.CreatedDateTime);
            databaseAccessor.AddInParameter(databaseCommand, "@FAILED_DATE_TIME", DbType.DateTime, workerTask.FailedDateTime);

            return databaseAccessor.ExecuteNonQuery(databaseCommand);
        }

        /// <summary>
        /// Fills a new details object: one grouped count per grouping flag set on the filter,
        /// followed by the time statistics. getStatsForCaptureActivities is passed through to
        /// choose whether capture activity types are included or excluded.
        /// </summary>
        private TenantActivityStatsDetails InternalGetActivityStats(TenantActivityStatsFilter filter, bool getStatsForCaptureActivities)
		{
            var tenantActivityStatsDetails = new TenantActivityStatsDetails();

            if (filter != null)
            {
                if (filter.GetCountByTenant)
                {
                    // Each call passes a fixed column name, which is formatted straight into the
                    // SQL, together with the artefact value the reader loop uses to decide how to
                    // map each row.
                    tenantActivityStatsDetails.CountByTenant = GetCountByArtifactFromTenantActivityHistory("TENANT_CODE", filter, getStatsForCaptureActivities, CountByTenantArtefact.Tenant);
                }

                if (filter.GetCountByMachine)
                {
                    tenantActivityStatsDetails.CountByMachine = GetCountByArtifactFromTenantActivityHistory("MACHINE_NAME", filter, getStatsForCaptureActivities, CountByTenantArtefact.Machine);
                }

                if (filter.GetCountByDeployment)
                {
                    tenantActivityStatsDetails.CountByDeployment = GetCountByArtifactFromTenantActivityHistory("DEPLOYMENT_NAME", filter, getStatsForCaptureActivities, CountByTenantArtefact.Deployment);
                }

                if (filter.GetCountByEnvironment)
                {
                    tenantActivityStatsDetails.CountByEnvironment = GetCountByArtifactFromTenantActivityHistory("ENVIRONMENT_NAME", filter, getStatsForCaptureActivities, CountByTenantArtefact.Environment);
                }

                if (filter.GetCountByStatus)
                {
                    tenantActivityStatsDetails.CountByStatus = GetCountByArtifactFromTenantActivityHistory("STATUS", filter, getStatsForCaptureActivities, CountByTenantArtefact.Status);
                }

                if (filter.GetCountByType)
                {
                    tenantActivityStatsDetails.CountByType = GetCountByArtifactFromTenantActivityHistory("DESIGN_TIME_TYPE", filter, getStatsForCaptureActivities, CountByTenantArtefact.ModelingElement);
                }
            }

			// This call is made only when a filter is given, so a null filter returns empty stats.
			if (filter != null)
			{
				// Runs after the counts and fills only the duration fields it is asked for. If no
				// duration flag is set, it returns without querying.
				GetTimePeriodsFromActivityHistory(filter, ref tenantActivityStatsDetails, getStatsForCaptureActivities);
			}

            return tenantActivityStatsDetails;
        }

        /// <summary>
        /// Produces one GroupByCount per distinct value of columnName among rows that match the
        /// filter's tenant, machine, deployment and environment values and the design-time-type
        /// condition. Rows with the completed status are left out.
        /// </summary>
        private GroupByCountCollection GetCountByArtifactFromTenantActivityHistory(string columnName, TenantActivityStatsFilter filter,
            bool getStatsForCaptureActivities, CountByTenantArtefact countByTenantArtefact)
		{
			var groupByCountCollection = new GroupByCountCollection();

			// The {0} placeholder is filled at once with the column name, so the WHERE builder
			// gets a string that has no braces left in it.
			string sql = "SELECT COUNT({0}),{0} FROM TENANT_ACTIVITY_HISTORY ";

			sql = string.Format(CultureInfo.InvariantCulture, sql, columnName);

			// The WHERE builder runs its own string.Format over the whole string. The GROUP BY
			// placeholder is therefore appended only after it, or it would be filled with the IN
			// list.
			sql = InternalAddWhereCondition(filter, getStatsForCaptureActivities, false, true, sql);

			sql += " GROUP BY {0}";

			sql = string.Format(CultureInfo.InvariantCulture, sql, columnName);

			var databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);

			var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

			AddParametersForArtifactBasedOnFilter(filter, databaseAccessor, databaseCommand);

			// Needed because excludeCompletedStatus was passed as true, which makes the WHERE
			// clause reference @CompletedStatus.
			databaseAccessor.AddInParameter(databaseCommand, "@CompletedStatus", DbType.Int32, 131);

			using (var databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
			{
				while (databaseReader.Read())
				{
					var groupByCount = new GroupByCount();

					// Column 0 is the count and column 1 is the grouped value, trimmed of padding.
					groupByCount.Count = Convert.ToInt32(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
					groupByCount.GroupByValue = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

					// A row is kept only when both the filter flag and the artefact match. Since
					// InternalGetActivityStats calls this only for flags that are set, every row
					// read is normally added.
					if (filter.GetCountByDeployment && countByTenantArtefact== CountByTenantArtefact.Deployment)
						groupByCountCollection.Add(groupByCount); 
					else if (filter.GetCountByEnvironment && countByTenantArtefact==CountByTenantArtefact.Environment)
						groupByCountCollection.Add(groupByCount);
					else if (filter.GetCountByTenant && countByTenantArtefact == CountByTenantArtefact.Tenant)
						groupByCountCollection.Add(groupByCount); 
					else if (filter.GetCountByStatus && countByTenantArtefact == CountByTenantArtefact.Status)
					{
						// The status is stored as an integer, so it is cast to LiveActivityStatus
						// and replaced by that value's description. A non-numeric value would make
						// Convert.ToInt32 throw.
						groupByCount.GroupByValue = EnumDescriptor.GetDescription((LiveActivityStatus)Convert.ToInt32(groupByCount.GroupByValue, CultureInfo.InvariantCulture));
						groupByCountCollection.Add(groupByCount);
					}
					else if (filter.GetCountByMachine && countByTenantArtefact == CountByTenantArtefact.Machine)
						groupByCountCollection.Add(groupByCount);
					else if (filter.GetCountByType && countByTenantArtefact == CountByTenantArtefact.ModelingElement)
					{
						// Design-time types are converted to NodeType descriptions in the same way
						// as statuses.
						groupByCount.GroupByValue = EnumDescriptor.GetDescription((Core.Model.Enumerations.NodeType)Convert.ToInt32(groupByCount.GroupByValue, CultureInfo.InvariantCulture));
						groupByCountCollection.Add(groupByCount);
					}
				}
			}

			return groupByCountCollection;
		}

		/// <summary>
		/// Joins the auto-capture activity values, in invariant culture, with ", " for use inside
		/// an IN list. For example, values 3 and 7 give "3, 7".
		/// </summary>
		private string GetCommaSeparatedCaptureActivityTypes()
		{
			var autoCaptureActivityTypes = Core.Model.Enumerations.Enums.GetAutoCaptureActivities();

			var commaSeparatedCaptureActivityTypes = string.Join(", ", autoCaptureActivityTypes.Select(x => x.ToString(CultureInfo.InvariantCulture)));

			return commaSeparatedCaptureActivityTypes;
		}

		/// <summary>
		/// Builds the same kind of list from the auto non-capture activity values.
		/// </summary>
		private string GetCommaSeparatedNonCaptureActivityTypes()
		{
			var autoNonCaptureActivityTypes = Core.Model.Enumerations.Enums.GetAutoNonCaptureActivities();

			var commaSeparatedCaptureActivityTypes = string.Join(", ", autoNonCaptureActivityTypes.Select(x => x.ToString(CultureInfo.InvariantCulture)));

			return commaSeparatedCaptureActivityTypes;
		}


		/// <summary>
		/// Runs one aggregate query for the requested spent, pending and locked statistics and
		/// copies the single result row into tenantActivityStatsDetails.
		/// </summary>
		private void GetTimePeriodsFromActivityHistory(TenantActivityStatsFilter filter, ref TenantActivityStatsDetails tenantActivityStatsDetails, bool getStatsForCaptureActivities)
		{
			ArgumentValidator.ValidateForNotNull(nameof(filter), filter);
			ArgumentValidator.ValidateForNotNull(nameof(tenantActivityStatsDetails), tenantActivityStatsDetails);

			// When no duration flag is set, nothing is queried and the duration fields keep their
			// existing values.
			if (!(filter.GetMaxTimeSpent || filter.GetMinTimeSpent || filter.GetAverageTimeSpent ||
                  filter.GetMaxTimePending || filter.GetMinTimePending || filter.GetAverageTimePending ||
                  filter.GetMaxTimeLocked || filter.GetMinTimeLocked || filter.GetAverageTimeLocked))
			{
				return;
			}

			// Each fragment appended below ends in a comma, so the last one leaves a trailing
			// comma.
			var sql = "SELECT ";
			
			sql = InternalGetSqlForTimeSpent(filter.GetMaxTimeSpent, filter.GetMinTimeSpent, filter.GetAverageTimeSpent, sql);
            sql = InternalGetSqlForTimePending(filter.GetMaxTimePending, filter.GetMinTimePending, filter.GetAverageTimePending, sql);
            sql = InternalGetSqlForTimeLocked(filter.GetMaxTimeLocked, filter.GetMinTimeLocked, filter.GetAverageTimeLocked, sql);

            // Drops the trailing comma. For example, "SELECT MAX(...) AS a, MIN(...) AS b,"
            // becomes "... AS b".
            if (sql.EndsWith(",", StringComparison.OrdinalIgnoreCase))
			{
				sql = sql.TrimEnd(',');
			}

			sql += " FROM TENANT_ACTIVITY_HISTORY ";

			// Completed rows are kept here, so @CompletedStatus is not referenced and is not
			// bound.
			sql = InternalAddWhereCondition(filter, getStatsForCaptureActivities, false, false, sql);

			var databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);

			var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

			// The artifact parameters are added under the same non-empty checks the WHERE builder
			// used, so each placeholder it wrote has a value.
			AddParametersForArtifactBasedOnFilter(filter, databaseAccessor, databaseCommand);

            AddParametersForTimePeriodParameters(filter, databaseAccessor, databaseCommand);

            // The time parameters bind the status codes and the shared @DateTime that the CASE
            // expressions compare against.
            using (var databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                // An aggregate without GROUP BY yields exactly one row, so only the first row is
                // read.
                if (databaseReader.Read())
                {
                    var i = 0;

                    // The reads follow the order in which the SELECT columns were appended: spent,
                    // pending, locked, each as max, min, average. Changing one order without the
                    // other would shift the values.
                    tenantActivityStatsDetails.MaxTimeSpent = GetDuration(filter.GetMaxTimeSpent, databaseReader, ref i);
                    tenantActivityStatsDetails.MinTimeSpent = GetDuration(filter.GetMinTimeSpent, databaseReader, ref i);
                    tenantActivityStatsDetails.AverageTimeSpent = GetDuration(filter.GetAverageTimeSpent, databaseReader, ref i);

                    tenantActivityStatsDetails.MaxTimePending = GetDuration(filter.GetMaxTimePending, databaseReader, ref i);
                    tenantActivityStatsDetails.MinTimePending = GetDuration(filter.GetMinTimePending, databaseReader, ref i);
                    tenantActivityStatsDetails.AverageTimePending = GetDuration(filter.GetAverageTimePending, databaseReader, ref i);

                    tenantActivityStatsDetails.MaxTimeLocked = GetDuration(filter.GetMaxTimeLocked, databaseReader, ref i);
                    tenantActivityStatsDetails.MinTimeLocked = GetDuration(filter.GetMinTimeLocked, databaseReader, ref i);
                    tenantActivityStatsDetails.AverageTimeLocked = GetDuration(filter.GetAverageTimeLocked, databaseReader, ref i);
                }
            }
        }



        /// <summary>
        /// Works like GetTimePeriodsFromActivityHistory but covers only pending and locked times.
        /// It uses the all-activities flags, applies no design-time-type condition, and writes into
        /// TenantActivityStats.
        /// </summary>
        private void GetAllActivitiesTimePeriodsFromActivityHistory(TenantActivityStatsFilter filter, ref TenantActivityStats tenantActivityStats)
        {
            ArgumentValidator.ValidateForNotNull(nameof(filter), filter);
            ArgumentValidator.ValidateForNotNull(nameof(tenantActivityStats), tenantActivityStats);

            if (!(filter.GetAllActivitiesMaxTimePending || filter.GetAllActivitiesMinTimePending || filter.GetAllActivitiesAverageTimePending ||
                  filter.GetAllActivitiesMaxTimeLocked || filter.GetAllActivitiesMinTimeLocked || filter.GetAllActivitiesAverageTimeLocked))
            {
                return;
            }

            var sql = "SELECT ";

            sql = InternalGetSqlForTimePending(filter.GetAllActivitiesMaxTimePending, filter.GetAllActivitiesMinTimePending, filter.GetAllActivitiesAverageTimePending, sql);
            sql = InternalGetSqlForTimeLocked(filter.GetAllActivitiesMaxTimeLocked, filter.GetAllActivitiesMinTimeLocked, filter.GetAllActivitiesAverageTimeLocked, sql);

            if (sql.EndsWith(",", StringComparison.OrdinalIgnoreCase))
            {
                sql = sql.TrimEnd(",".ToCharArray());
            }

            sql += " FROM TENANT_ACTIVITY_HISTORY ";

            // Passing getForAllActivities as true skips the DESIGN_TIME_TYPE condition, so the
            // capture flag passed as false has no effect here.
            sql = InternalAddWhereCondition(filter, false, true, false, sql);

            var databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);

            var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

            AddParametersForArtifactBasedOnFilter(filter, databaseAccessor, databaseCommand);

            // This helper also checks the per-type flags, so it may bind status parameters that
            // this query's fragments do not reference.
            AddParametersForTimePeriodParameters(filter, databaseAccessor, databaseCommand);

            using (var databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                if (databaseReader.Read())
                {
                    var i = 0;

                    tenantActivityStats.MaxTimePending = GetDuration(filter.GetAllActivitiesMaxTimePending, databaseReader, ref i);
                    tenantActivityStats.MinTimePending = GetDuration(filter.GetAllActivitiesMinTimePending, databaseReader, ref i);
                    tenantActivityStats.AverageTimePending = GetDuration(filter.GetAllActivitiesAverageTimePending, databaseReader, ref i);

                    tenantActivityStats.MaxTimeLocked = GetDuration(filter.GetAllActivitiesMaxTimeLocked, databaseReader, ref i);
                    tenantActivityStats.MinTimeLocked = GetDuration(filter.GetAllActivitiesMinTimeLocked, databaseReader, ref i);
                    tenantActivityStats.AverageTimeLocked = GetDuration(filter.GetAllActivitiesAverageTimeLocked, databaseReader, ref i);
                }
            }
        }

        /// <summary>
        /// Adds each filter parameter only when its value is non-empty. These are the same
        /// conditions InternalAddWhereCondition uses to write the matching placeholder, so the two
        /// methods must change together.
        /// </summary>
        private void AddParametersForArtifactBasedOnFilter(TenantActivityStatsFilter filter, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            if (!string.IsNullOrEmpty(filter.TenantCode))
            {
                databaseAccessor.AddInParameter(databaseCommand, "@TenantCode", DbType.String, filter.TenantCode);
            }

            if (!string.IsNullOrEmpty(filter.DeploymentName))
            {
                databaseAccessor.AddInParameter(databaseCommand, "@DeploymentName", DbType.String, filter.DeploymentName);
            }

            if (!string.IsNullOrEmpty(filter.EnvironmentName))
            {
                databaseAccessor.AddInParameter(databaseCommand, "@EnvironmentName", DbType.String, filter.EnvironmentName);
            }

            if (!string.IsNullOrEmpty(filter.MachineName))
            {
                databaseAccessor.AddInParameter(databaseCommand, "@MachineName", DbType.String, filter.MachineName);
            }
        }

        private void AddParametersForTimePeriodParameters(TenantActivityStatsFilter filter, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            bool addDateTime = false;

            if (filter.GetMaxTimeLocked || filter.GetMinTimeLocked || filter.GetAverageTimeLocked ||
                filter.GetAllActivitiesMaxTimeLocked || filter.GetAllActivitiesMinTimeLocked || filter.GetAllActivitiesAverageTimeLocked)
            {
                addDateTime = true;
                databaseAccessor.AddInParameter(databaseCommand, "@LockedStatus", DbType.Int32, 4);
            }

            if (filter.GetMaxTimePending || filter.GetMinTimePending || filter.GetAverageTimePending ||
                filter.GetAllActivitiesMaxTimePending || filter.GetAllActivitiesMinTimePending || filter.GetAllActivitiesAverageTimePending)
            {
                addDateTime = true;
                databaseAccessor.AddInParameter(databaseCommand, "@PendingStatus", DbType.Int32, 0);
            }

            if (filter.GetMaxTimeSpent || filter.GetMinTimeSpent || filter.GetAverageTimeSpent)
            {
                addDateTime = true;
                databaseAccessor.AddInParameter(databaseCommand, "@TakenStatus", DbType.Int32, 1);
            }


            if (addDateTime)
            {
                // A single @DateTime is shared by every fragment, so all rows still in progress
                // are measured up to the same moment.
                databaseAccessor.AddInParameter(databaseCommand, "@DateTime", DbType.DateTime, DateTime.Now);
            }
        }


        private void AddParametersForTimePeriod(TenantWorkerTaskStatsFilter filter, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            bool addDateTime = false;

            if (filter.GetMaxTimePending || filter.GetMinTimePending || filter.GetAverageTimePending)
            {
                addDateTime = true;
                databaseAccessor.AddInParameter(databaseCommand, "@PendingStatus", DbType.Int32, 0);
            }

            if (filter.GetMaxTimeTaken || filter.GetMinTimeTaken || filter.GetAverageTimeTaken)
            {
                addDateTime = true;
                databaseAccessor.AddInParameter(databaseCommand, "@TakenStatus", DbType.Int32, 1);
            }

            if (filter.GetMaxTimeSpent || filter.GetMinTimeSpent || filter.GetAverageTimeSpent)
            {
                addDateTime = true;
                databaseAccessor.AddInParameter(databaseCommand, "@TakenSpentStatus", DbType.Int32, 1);
            }

            if (addDateTime)
            {
                databaseAccessor.AddInParameter(databaseCommand, "@DateTime", DbType.DateTime, DateTime.Now);
            }
        }


        /// <summary>
        /// Appends equality conditions for each non-empty filter value, then optionally a
        /// design-time-type IN or NOT IN list, then optionally the completed-status exclusion. Each
        /// condition is joined with WHERE or AND as needed.
        /// </summary>
        private string InternalAddWhereCondition(TenantActivityStatsFilter filter, bool getStatsForCaptureActivities,
            bool getForAllActivities, bool excludeCompletedStatus, string sql)
		{
			// Records whether WHERE has been written yet, so that every later condition starts
			// with AND.
			var isWhereadded = false;

			if (!string.IsNullOrEmpty(filter.TenantCode))
			{
				sql = AddWhereCondition(sql, isWhereadded, "TENANT_CODE", "@TenantCode");
				isWhereadded = true;
			}

			if (!string.IsNullOrEmpty(filter.MachineName))
			{
				sql = AddWhereCondition(sql, isWhereadded, "MACHINE_NAME", "@MachineName");
				isWhereadded = true;
			}

			if (!string.IsNullOrEmpty(filter.DeploymentName))
			{
				sql = AddWhereCondition(sql, isWhereadded, "DEPLOYMENT_NAME", "@DeploymentName");
				isWhereadded = true;
			}

			if (!string.IsNullOrEmpty(filter.EnvironmentName))
			{
				sql = AddWhereCondition(sql, isWhereadded, "ENVIRONMENT_NAME", "@EnvironmentName");
				isWhereadded = true;
			}

            // Unless all activities are requested, rows are limited to, or kept out of, the
            // auto-capture activity types.
            if (!getForAllActivities)
            {
                if (isWhereadded)
                {
                    sql += " AND DESIGN_TIME_TYPE {0}";
                }
                else
                {
                    sql += " WHERE DESIGN_TIME_TYPE {0}";
                }

                isWhereadded = true;

                var inCondition = string.Empty;

                if (getStatsForCaptureActivities)
                {
                    inCondition = " IN (" + GetCommaSeparatedCaptureActivityTypes() + ")";
                }
                else
                {
                    // The non-capture case excludes the capture list rather than matching the
                    // separate non-capture list.
                    inCondition = "NOT IN (" + GetCommaSeparatedCaptureActivityTypes() + ")";
                }

                // This formats the whole accumulated SQL, so callers must not leave any other
                // braces or placeholders in sql before calling this method.
                sql = string.Format(CultureInfo.InvariantCulture, sql, inCondition);
            }

			// Only the grouped counts pass true here, which is why only they bind
			// @CompletedStatus.
			if (excludeCompletedStatus)
			{
				if (isWhereadded)
				{
					sql += " AND STATUS != @CompletedStatus ";
				}
				else
				{
					sql += " WHERE STATUS != @CompletedStatus";
				}
			}

            return sql;
		}

		private string AddWhereCondition(string sql, bool isWhereadded, string columnName, string parameterName)
		{
			if (!isWhereadded)
			{
				sql += " WHERE ";
			}
			else
			{
				sql += " AND ";
			}

			sql += columnName + " = " + parameterName;

			return sql;
		}

        private string InternalGetSqlForTimeLocked(bool getMaxTimeLocked, bool getMinTimeLocked, bool getAverageTimeLocked, string sql)
        {
            if (getMaxTimeLocked)
            {
                sql +=
                    @" MAX(CAST(CASE WHEN STATUS = @LockedStatus THEN DATEDIFF(SECOND, LOCKED_DATE_TIME, @DateTime) ELSE TIME_LOCKED_IN_SECONDS END AS BIGINT)) AS max_time_locked_in_secs,";
            }

            if (getMinTimeLocked)
            {
                sql +=
                    @" MIN(CAST(CASE WHEN STATUS = @LockedStatus THEN DATEDIFF(SECOND, LOCKED_DATE_TIME, @DateTime) ELSE TIME_LOCKED_IN_SECONDS END AS BIGINT)) AS min_time_locked_in_secs,";
            }

            if (getAverageTimeLocked)
            {
                sql +=
                    @" AVG(CAST(CASE WHEN STATUS = @LockedStatus THEN DATEDIFF(SECOND, LOCKED_DATE_TIME, @DateTime) ELSE TIME_LOCKED_IN_SECONDS END AS BIGINT)) AS avg_time_locked_in_secs,";
            }

            return sql;
        }

        private string InternalGetSqlForTimeTaken(bool getMaxTimeTaken, bool getMinTimeTaken, bool getAverageTimeTaken, string sql)
        {
            if (getMaxTimeTaken)
            {
                sql +=
                    @" MAX(CAST(CASE WHEN STATUS = @TakenStatus THEN DATEDIFF(SECOND, TAKEN_DATE_TIME, @DateTime) ELSE TIME_TAKEN_IN_SECONDS END AS BIGINT)) AS max_time_taken_in_secs,";
            }

            if (getMinTimeTaken)
            {
                sql +=
                    @" MIN(CAST(CASE WHEN STATUS = @TakenStatus THEN DATEDIFF(SECOND, TAKEN_DATE_TIME, @DateTime) ELSE TIME_TAKEN_IN_SECONDS END AS BIGINT)) AS min_time_taken_in_secs,";
            }

            if (getAverageTimeTaken)
            {
                sql +=
                    @" AVG(CAST(CASE WHEN STATUS = @TakenStatus THEN DATEDIFF(SECOND, TAKEN_DATE_TIME, @DateTime) ELSE TIME_TAKEN_IN_SECONDS END AS BIGINT)) AS avg_time_taken_in_secs,";
            }

            return sql;
        }

        /// <summary>
        /// Rows still in the taken status measure spent time live from TAKEN_DATE_TIME. Finished
        /// rows use the stored TIME_SPENT_IN_SECONDS.
        /// </summary>
        private string InternalGetSqlForTimeSpent(bool getMaxTimeSpent, bool getMinTimeSpent, bool getAverageTimeSpent, string sql)
        {
            if (getMaxTimeSpent)
            {
                sql +=
                    @" MAX(CAST(CASE WHEN STATUS = @TakenStatus THEN DATEDIFF(SECOND, TAKEN_DATE_TIME, @DateTime) ELSE TIME_SPENT_IN_SECONDS END AS BIGINT)) AS max_time_spent_in_secs,";
            }

            if (getMinTimeSpent)
            {
                sql +=
                    @" MIN(CAST(CASE WHEN STATUS = @TakenStatus THEN DATEDIFF(SECOND, TAKEN_DATE_TIME, @DateTime) ELSE TIME_SPENT_IN_SECONDS END AS BIGINT)) AS min_time_spent_in_secs,";
            }

            if (getAverageTimeSpent)
            {
                sql +=
                    @" AVG(CAST(CASE WHEN STATUS = @TakenStatus THEN DATEDIFF(SECOND, TAKEN_DATE_TIME, @DateTime) ELSE TIME_SPENT_IN_SECONDS END AS BIGINT)) AS avg_time_spent_in_secs,";
            }

            return sql;
        }

        private string InternalGetSqlForTimeSpent2(bool getMaxTimeSpent, bool getMinTimeSpent, bool getAverageTimeSpent, string sql)
        {
            if (getMaxTimeSpent)
            {
                sql +=
                    @" MAX(CAST(CASE WHEN STATUS = @TakenSpentStatus THEN DATEDIFF(SECOND, TAKEN_DATE_TIME, @DateTime) ELSE TIME_SPENT_IN_SECONDS END AS BIGINT)) AS max_time_spent_in_secs,";
            }

            if (getMinTimeSpent)
            {
                sql +=
                    @" MIN(CAST(CASE WHEN STATUS = @TakenSpentStatus THEN DATEDIFF(SECOND, TAKEN_DATE_TIME, @DateTime) ELSE TIME_SPENT_IN_SECONDS END AS BIGINT)) AS min_time_spent_in_secs,";
            }

            if (getAverageTimeSpent)
            {
                sql +=
                    @" AVG(CAST(CASE WHEN STATUS = @TakenSpentStatus THEN DATEDIFF(SECOND, TAKEN_DATE_TIME, @DateTime) ELSE TIME_SPENT_IN_SECONDS END AS BIGINT)) AS avg_time_spent_in_secs,";
            }

            return sql;
        }

        private string InternalGetSqlForTimePending(bool getMaxTimePending, bool getMinTimePending, bool getAverageTimePending, string sql)
        {
            if (getMaxTimePending)
            {
                sql +=
                  @" MAX(CAST(CASE WHEN STATUS = @PendingStatus THEN DATEDIFF(SECOND, PENDING_DATE_TIME, @DateTime) ELSE TIME_PENDING_IN_SECONDS END AS BIGINT)) AS max_time_pending_in_secs,";
            }

            if (getMinTimePending)
            {
                sql +=
                  @" MIN(CAST(CASE WHEN STATUS = @PendingStatus THEN DATEDIFF(SECOND, PENDING_DATE_TIME, @DateTime) ELSE TIME_PENDING_IN_SECONDS END AS BIGINT)) AS min_time_pending_in_secs,";
            }

            if (getAverageTimePending)
            {
                sql +=
                    @" AVG(CAST(CASE WHEN STATUS = @PendingStatus THEN DATEDIFF(SECOND, PENDING_DATE_TIME, @DateTime) ELSE TIME_PENDING_IN_SECONDS END AS BIGINT)) AS avg_time_pending_in_secs,";
            }

            return sql;
        }
        #endregion Private Method
    }
}
