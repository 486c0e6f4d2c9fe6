/*
 * Builds the parameterized INSERT statement for a WORKER_TASK row; the caller binds the named
 * parameters. A task stored as Taken also gets its taken time and taken timeout columns.
 */
namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
    #region

    using System.Globalization;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Server;

    #endregion

    public static class WorkerTaskSqlGenerator
    {
        /// <summary>
        /// Generates the insert SQL.
        /// </summary>
        /// <param name="workerTaskStatus">The worker task status.</param>
        /// <returns></returns>
        public static string GenerateInsertSql(WorkerTaskStatus workerTaskStatus)
        {
            // Columns and parameters are listed in the same order, so the n-th column receives the
            // n-th parameter; any change must be made in both strings.
            string columns = @"ID, NAME, TASK_TYPE, CREATED_DATE_TIME, 
                                      DUE_DATE_TIME, SYSTEM_LEVEL, STATUS, TAKEN_TIMEOUT_PERIOD_IN_SECS, DATA_XML, INTERVAL_PERIOD_IN_SECS, START_DATE_TIME, ACTIVE, MACHINE_NAME, RETRY_COUNT";

            string parameters = @"@TaskId, @Name, @TaskType, @CreatedDateTime, 
                                             @DueDateTime, @SystemLevel, @Status, @TakenTimeoutPeriodInSeconds, @DataXml, @IntervalPeriodInSecs, @StartDateTime, @Active, @Machinename, @RetryCount";

            string takenDateColumn = string.Empty;

            string takenDateParameter = string.Empty;

            // Only the Taken status adds TAKEN_DATE_TIME and TAKEN_TIMEOUT_DATE_TIME with
            // @TakenDateTime and @TakenTimeout; for any other status those columns are left out of
            // the insert.
            if (workerTaskStatus == WorkerTaskStatus.Taken)
			{
				takenDateColumn = ",TAKEN_DATE_TIME, TAKEN_TIMEOUT_DATE_TIME";
				takenDateParameter = ", @TakenDateTime, @TakenTimeout";
			}

			return string.Format(CultureInfo.InvariantCulture, "INSERT INTO WORKER_TASK ({0}{1}) VALUES({2}{3})", columns, takenDateColumn, parameters, takenDateParameter);
        }
    }
}
