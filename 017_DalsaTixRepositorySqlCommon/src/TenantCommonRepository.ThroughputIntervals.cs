namespace DalsaTix.Repository.SqlCommon
{
    #region using
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Tenants;
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.Globalization;
    using System.Linq;
    using Constants = Common.Constants;
    #endregion using

    public partial class TenantCommonRepository : BaseRepository, ITenantRepository
    {
        /// <summary>
        /// To form query for logged on users count
        /// </summary>
        /// <param name="tenantCode">tenantCode</param>
        /// <param name="deploymentName">deploymentName</param>
        /// <param name="environmentName">environmentName</param>
        /// <param name="tableName">tableName</param>
        /// <param name="columnName">columnName</param>
        /// <param name="hours">hours</param>
        /// <param name="days">days</param>
        /// <returns></returns>
        private string GetSqlForLoggedOnUsersAndDocumentVolumeCount(string tenantCode, string deploymentName, string environmentName, string tableName, string columnName, int hours, int days)
        {
            // When both tenant and environment are given, GetGroupByClause returns an empty
            // string. The comma that separates the grouping columns from the next item must then
            // be left out, or the SQL would contain ", ," or a trailing comma.
            bool isFilterByTenantAndEnv = !string.IsNullOrEmpty(tenantCode) && !string.IsNullOrEmpty(environmentName);
            // Get the expected number of rows, in which the required data is to be filtered
            string sql = "SELECT DATE_SET_TIME, HOUR_SET_TIME, TOTAL_COUNT FROM (SELECT TOP " + this.GetRecordsCountForLoggedOnUsersAndDocumentVolume(tableName).ToString() + " DATE_SET_TIME, HOUR_SET_TIME, SUM(MAX_COUNT) AS TOTAL_COUNT FROM " + @" (select CONVERT(date, SET_TIME) AS DATE_SET_TIME,
                          FLOOR(DATEPART(HOUR, SET_TIME)/" + this.GetInterval(hours, days).ToString() + ") * " + this.GetInterval(hours, days).ToString() + " AS HOUR_SET_TIME, " + this.GetGroupByClause(tenantCode, environmentName);
            // This adds a comma only when GetGroupByClause produced columns to separate from the
            // MAX(...) expression.
            if (!isFilterByTenantAndEnv)
            {
                sql = sql + ",";
            }

            // GetDateAddClause leaves the DATEADD call open, so ",@Datetime)" closes it. For
            // example, with hours = 24 on DOC_VOLUME_USED this becomes "BETWEEN DATEADD(HOUR,
            // -25,@Datetime) AND @Datetime".
            sql = sql + " MAX(" + columnName + ") AS MAX_COUNT FROM " + tableName + " WHERE SET_TIME BETWEEN " + this.GetDateAddClause(hours, days, tableName) + ",@Datetime) AND @Datetime";
            sql = sql + " AND DEPLOYMENT_NAME = @Deployment_Name";

            // Add filter only if environment name is not empty
            if (!string.IsNullOrEmpty(environmentName))
            {
                sql = sql + " AND ENVIRONMENT_NAME = @Environment_name ";
            }

            // Add filter only if tenant code is not empty
            if (!string.IsNullOrEmpty(tenantCode))
            {
                sql = sql + " AND TENANT_CODE = @TenantCode";
            }

            // Buckets are grouped by FLOOR(hour / interval), without the multiply used in the
            // SELECT. Both forms give the same buckets, so the select list and the grouping stay
            // consistent.
            sql = sql + " GROUP BY CONVERT(date, SET_TIME), FLOOR(DATEPART(HOUR, SET_TIME)/" + this.GetInterval(hours, days).ToString() + ")";
            // This applies the same comma rule as in the SELECT list: the comma is needed only
            // when grouping columns follow.
            if (!isFilterByTenantAndEnv)
            {
                sql = sql + ",";
            }

            // The inner query takes the MAX per bucket for each remaining tenant or environment
            // column. The outer query then sums those maxima, so each bucket gets one total across
            // all the groups the filters left open.
            sql = sql + this.GetGroupByClause(tenantCode, environmentName) + @") INNER_SELECT GROUP BY DATE_SET_TIME, HOUR_SET_TIME ORDER BY DATE_SET_TIME DESC, HOUR_SET_TIME DESC) LATEST_SELECT ORDER BY DATE_SET_TIME, HOUR_SET_TIME";

            return sql;
        }

        /// <summary>
        /// To get interval
        /// </summary>
        /// <param name="hours">hours</param>
        /// <param name="days">days</param>
        /// <returns>Interval count</returns>
        private int GetInterval(int hours, int days)
        {
            int interval = 0;
            // Any non-zero hours value selects one-hour buckets, and days is then ignored.
            if (hours != 0)
            {
                return 1;
            }
            else if (days == -1)
            {
                return 28;
            }
            else if (days != 0)
            {
                // Otherwise the bucket width in hours equals days. For example, days = 7 groups
                // hours 0-6, 7-13, 14-20 and 21-23.
                return days;
            }
            else
            {
                return interval;
            }
        }

        /// <summary>
        /// To get the query of the DATEADD function for the columns
        /// </summary>
        /// <param name="hours">Number of hours</param>
        /// <param name="days">Number of days</param>
        /// <param name="tableName">Table name</param>
        /// <returns>String containing DATEADD funtion</returns>
        private string GetDateAddClause(int hours, int days, string tableName)
        {
            if (hours != 0)
            {
                // Document volume is stored cumulatively and converted to per-bucket deltas later.
                // One extra interval is reached back so that the first bucket has a predecessor to
                // subtract from.
                if (tableName == "DOC_VOLUME_USED")
                {
                    return "DATEADD(HOUR, -" + (hours + this.GetInterval(hours, days)).ToString();
                }
                else
                {
                    return "DATEADD(HOUR, -" + hours.ToString();
                }
            }
            else if (days == -1)
            {
                // For the all-time period (days == -1), the query reaches back as far as the
                // oldest row in the table.
                return "DATEADD(DAY, -" + this.GetIntervalInDaysForAllTimePeriod(tableName).ToString();
            }
            else
            {
                if (tableName == "DOC_VOLUME_USED")
                {
                    // For document volume, the day range is expressed in hours plus one extra
                    // bucket. For example, days = 2 gives DATEADD(HOUR, -50.
                    return "DATEADD(HOUR, -" + ((days * 24) + this.GetInterval(hours, days)).ToString();
                }
                else
                {
                    return "DATEADD(DAY, -" + days.ToString();
                }
            }
        }

        /// <summary>
        /// To get the statement containing group by clause columns
        /// </summary>
        /// <param name="tenantCode">Tenant code</param>
        /// <param name="environmentName">Environmen tname</param>
        /// <returns>Resultant SQL with grou by clause</returns>
        private string GetGroupByClause(string tenantCode, string environmentName)
        {
            if (string.IsNullOrEmpty(tenantCode) && string.IsNullOrEmpty(environmentName))
            {
                // With neither filter given, results are broken down by both environment and
                // tenant.
                return "ENVIRONMENT_NAME, TENANT_CODE";
            }
            else if (!string.IsNullOrEmpty(tenantCode) && !string.IsNullOrEmpty(environmentName))
            {
                // With both filters fixed, no grouping column is needed. Callers rely on this
                // empty result to decide whether to add commas and GROUP BY.
                return string.Empty;
            }
            else if (!string.IsNullOrEmpty(tenantCode))
            {
                return "ENVIRONMENT_NAME";
            }
            else
            {
                return "TENANT_CODE";
            }
        }

        /// <summary>
        /// To construct SQL to enhance result to have data for every day - even when data isn't available for every day
        /// </summary>
        /// <param name="sql">SQL to work on</param>
        /// <param name="tableName">Table name</param>
        /// <param name="filterColumnName">Filter column name</param>
        /// <returns>Resultant SQL</returns>
        private string GenerateSqlIntervalsForAllTimePeriod(string sql, string tableName, string filterColumnName)
        {
            string intervalsForAllTimePeriod, datetime;
            int days = 0;
            days = this.GetIntervalInDaysForAllTimePeriod(tableName);
            // A result of 0 means the table has no SET_TIME data. An empty string is returned
            // instead of a query, so callers must check for it.
            if (days == 0)
            {
                return string.Empty;
            }

            // This rounds @DateTime down to a multiple of days hours since the SQL epoch, then
            // steps back days hours per row n. For example, with days = 10, each n moves the point
            // 10 hours earlier.
            datetime = "DATEADD(HOUR, DATEDIFF(HOUR, 0, @DateTime) /" + days.ToString() + "*" + days.ToString() + " - (" + days.ToString() + "* (n.number)), 0)";
            // This always evaluates to 24 for any positive days, because days * 24 / days cancels
            // out. The period is therefore always split into 24 points of days hours each,
            // covering about days days in total.
            int numberOfIntervals = ((days * 24) / days);
            // This builds a "(0),(1),...,(n-1)" row list that the template uses as the source of
            // n.number.
            intervalsForAllTimePeriod = this.GenerateIntervals(numberOfIntervals);
            string tenantActivityHistoryCreatedDate = string.Format(CultureInfo.InvariantCulture, "DATEADD(HOUR, DATEDIFF(HOUR, 0, TAH.{0}) /", filterColumnName) + days.ToString() + "*" + days.ToString() + ", 0)";
            string csdlBETWEENtoDateClause = string.Format(CultureInfo.InvariantCulture, " AND TAH.{0} >= DATEADD(DAY,-{1}, @DateTime) ", filterColumnName, days);
            // sql must be a composite format string. Its placeholders are {0} = bucket start
            // expression, {1} = the "(0),(1),..." list, {2} = interval count, {3} = bucketed
            // column expression, {4} = lower-bound clause, and {5} = filter column name.
            return string.Format(CultureInfo.InvariantCulture, sql, datetime, intervalsForAllTimePeriod, numberOfIntervals, tenantActivityHistoryCreatedDate, csdlBETWEENtoDateClause, filterColumnName);
        }

        /// <summary>
        /// To generate intervals list math.
        /// This is important, SQL may not work on this data so framing manually as this interval math should be seeded in table partially.
        /// </summary>
        /// <param name="numberOfIntervals">Number of Intervals</param>
        /// <returns>String</returns>
        private string GenerateIntervals(int numberOfIntervals)
        {
            var intervals = Enumerable.Range(0, numberOfIntervals);
            var intervalsForAllTimePeriod = string.Empty;
            foreach (var interval in intervals)
            {
                if (!string.IsNullOrEmpty(intervalsForAllTimePeriod))
                {
                    intervalsForAllTimePeriod += ",";
                }

                intervalsForAllTimePeriod = intervalsForAllTimePeriod + "(" + interval.ToString() + ")";
            }

            return intervalsForAllTimePeriod;
        }

        /// <summary>
        /// To get number of days as a part of interval through EPOCHS
        /// </summary>
        /// <param name="tableName">Table name</param>
        /// <returns>Days through epoch</returns>
        private int GetIntervalInDaysForAllTimePeriod(string tableName)
        {
            int days = 0;
            DateTime minDateTime;
            DateTime maxDateTime = DateTime.Now;
            try
            {
                string sql = "SELECT MIN(SET_TIME) FROM " + tableName;
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(sql);
                using (DatabaseReader reader = dbAccessor.ExecuteReader(cmd))
                {
                    if (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                        {
                            minDateTime = Convert.ToDateTime(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            // MIN over an empty table returns NULL, so 0 days is reported in that
                            // case.
                            return days;
                        }

                        // This moves the end point to one tick before the same time tomorrow, so
                        // the span counts the current day. Days is the whole-day count between the
                        // earliest SET_TIME and that point.
                        maxDateTime = maxDateTime.AddDays(1).AddTicks(-1);
                        days = maxDateTime.Subtract(minDateTime).Days;
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GenericDatabaseFailure, ex);
            }

            return days;
        }

        /// <summary>
        /// To form query to obtain count for given filter conditions
        /// </summary>
        /// <param name="tenantCode">tantCode</param>
        /// <param name="deploymentName">deploymentName</param>
        /// <param name="environmentName">environmentName</param>
        /// <param name="tableName">tableName</param>
        /// <param name="columnName">columnName</param>
        /// <returns></returns>
        private int GetLatestSnapShotIntervalCount(string tenantCode, string deploymentName, string environmentName, string tableName, string columnName)
        {
            int userLogCount = 0;
            bool isFilterByTenantAndEnv = !string.IsNullOrEmpty(tenantCode) && !string.IsNullOrEmpty(environmentName);
            try
            {
                string sql = @"WITH LatestCount AS(SELECT " + this.GetGroupByClause(tenantCode, environmentName);
                if (!isFilterByTenantAndEnv)
                {
                    sql = sql + ",";
                }

                sql = sql + " Max(SET_TIME) AS MostRecentSetTime FROM " + tableName + " WHERE DEPLOYMENT_NAME = @Deployment_Name";

                // Add filter only if tenant code is not empty
                if (!string.IsNullOrEmpty(tenantCode))
                {
                    sql = sql + " AND TENANT_CODE = @TenantCode";
                }

                // Add filter only if environment name is not empty
                if (!string.IsNullOrEmpty(environmentName))
                {
                    sql = sql + " AND ENVIRONMENT_NAME = @Environment_name";
                }

                // GROUP BY is emitted only when grouping columns exist. When both filters are set,
                // the CTE returns a single MAX row.
                if (!isFilterByTenantAndEnv)
                {
                    sql = sql + " GROUP BY ";
                }

                // This sums the counts of the rows at each group's most recent SET_TIME. The
                // result is the latest snapshot total, not a total over a period.
                sql = sql + this.GetGroupByClause(tenantCode, environmentName) + @") SELECT SUM(luc." + columnName + ") AS TotalUserCount FROM " + tableName + @" luc INNER JOIN LatestCount l ON";
                if (!string.IsNullOrEmpty(tenantCode) && !string.IsNullOrEmpty(environmentName))
                {
                    // This is a deliberate no-op. With both filters set, the CTE has no key
                    // columns to join on, so ON is followed directly by the SET_TIME match.
                    sql = sql ?? string.Empty;
                }
                else if (string.IsNullOrEmpty(tenantCode) && string.IsNullOrEmpty(environmentName))
                {
                    sql = sql + @" luc.TENANT_CODE = l.TENANT_CODE AND luc.ENVIRONMENT_NAME = l.ENVIRONMENT_NAME AND";
                }
                else if (!string.IsNullOrEmpty(tenantCode))
                {
                    sql = sql + @" luc.ENVIRONMENT_NAME = l.ENVIRONMENT_NAME AND";
                }
                else
                {
                    sql = sql + @" luc.TENANT_CODE = l.TENANT_CODE AND";
                }

                // This line also ends any join clause added above, which finishes with "AND".
                sql = sql + " luc.SET_TIME = l.MostRecentSetTime ";
                sql = sql + " WHERE DEPLOYMENT_NAME = @Deployment_Name";

                // Add filter only if tenant code is not empty
                if (!string.IsNullOrEmpty(tenantCode))
                {
                    sql = sql + " AND TENANT_CODE = @TenantCode";
                }

                // Add filter only if environment name is not empty
                if (!string.IsNullOrEmpty(environmentName))
                {
                    sql = sql + " AND ENVIRONMENT_NAME = @Environment_name";
                }

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(sql);
                // Parameters are added only for the filters that were written into the SQL, so the
                // parameter set always matches the placeholders.
                dbAccessor.AddInParameter(cmd, "@Deployment_Name", DbType.String, deploymentName);
                if (!string.IsNullOrEmpty(tenantCode))
                {
                    dbAccessor.AddInParameter(cmd, "@TenantCode", DbType.String, tenantCode);
                }

                if (!string.IsNullOrEmpty(environmentName))
                {
                    dbAccessor.AddInParameter(cmd, "@Environment_name", DbType.String, environmentName);
                }

                using (DatabaseReader reader = dbAccessor.ExecuteReader(cmd))
                {
                    if (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                        {
                            // SUM over no matching rows returns NULL, which leaves the count at 0.
                            userLogCount = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GenericDatabaseFailure, ex);
            }

            return userLogCount;
        }

        /// <summary>
        /// To get the interval text which can be displayed in the graph
        /// </summary>
        /// <param name="datetime">datetime</param>
        /// <param name="days">days</param>
        /// <returns>returns interval text </returns>
        private string GetFormattedLabelTextForUserLogAndDocumentVolumeLog(DateTime datetime, int days)
        {
            string textToBeReturned = string.Empty;
            if (days > 0 || days == -1)
            {
                // The label includes the date for day-based periods and for the all-time period
                // (days == -1). Hour-based periods show the time only.
                textToBeReturned = Convert.ToDateTime(datetime, CultureInfo.CurrentCulture).ToShortDateString() + ' ' + datetime.ToString("HH:mm", CultureInfo.CurrentCulture);
            }
            else
            {
                // For hourly buckets, the label shows the whole hour, for example 14:00-14:59.
                textToBeReturned = (datetime.ToString("HH:mm", CultureInfo.CurrentCulture) + '-' + datetime.ToString("HH", CultureInfo.CurrentCulture)) + ':' + 59.ToString();
            }

            return textToBeReturned;
        }

        /// <summary>
        /// To get the interval text which can be displayed in the graph
        /// </summary>
        /// <param name="datetime">datetime</param>
        /// <param name="days">days</param>
        /// <returns>returns interval text </returns>
        private string GetFormattedLabelText(DateTime datetime, int days)
        {
            string textToBeReturned = string.Empty;
            if (days > 0 || days == -1)
            {
                textToBeReturned = Convert.ToDateTime(datetime, CultureInfo.CurrentCulture).ToShortDateString() + ' ' + datetime.ToString("HH:mm", CultureInfo.CurrentCulture);
            }
            else
            {
                textToBeReturned = datetime.ToString("HH:mm", CultureInfo.CurrentCulture);
            }

            return textToBeReturned;
        }

        /// <summary>
        /// To get the column name based on the status.
        /// </summary>
        /// <param name="status">Status code</param>
        /// <returns>Columne name for the status</returns>
        private string GetColumnNameByStatus(WorkerTaskStatus status)
        {
            switch (status)
            {
                case WorkerTaskStatus.Taken:
                    return "TAKEN_DATE_TIME";
                case WorkerTaskStatus.Queued:
                    return "PENDING_DATE_TIME";
                case WorkerTaskStatus.Failed:
                    return "FAILED_DATE_TIME";
                // Statuses without their own timestamp column fall back to SET_TIME.
                default:
                    return "SET_TIME";
            }
        }

        /// <summary>
        /// To get the column name based on the status.
        /// </summary>
        /// <param name="status">Status code</param>
        /// <returns>Columne name for the status</returns>
        private string GetColumnNameByStatus(LiveActivityStatus status)
        {
            switch (status)
            {
                case LiveActivityStatus.TakenForProcessing:
                    return "TAKEN_DATE_TIME";
                case LiveActivityStatus.Queued:
                    return "PENDING_DATE_TIME";
                case LiveActivityStatus.Locked:
                    return "LOCKED_DATE_TIME";
                case LiveActivityStatus.Suspended:
                    return "SUSPENDED_DATE_TIME";
                // Statuses without their own timestamp column, including Started, fall back to
                // SET_TIME.
                default:
                    return "SET_TIME";
            }
        }

        /// <summary>
        /// To get the value differences in a datavalues collection
        /// Data to be displayed is not cummulative, meaning to get the exact values, calculate the delta between actual data.
        /// </summary>
        /// <param name="dataValueCollection">collection of data values</param>
        /// <returns>Collection of value difference</returns>
        private DataValueCollection GetValueDifferencesForDocumentVolume(DataValueCollection dataValueCollection)
        {
            // A null or empty input is returned as is, without a new collection.
            if (dataValueCollection == null || dataValueCollection.Count == 0)
            {
                return dataValueCollection;
            }

            DataValueCollection collectionToBeReturned = new DataValueCollection();
            // The output starts at index 1 and so holds one item fewer than the input. Each value
            // is the current cumulative value minus the previous one. For example, 100, 130, 145
            // gives 30 and 15, labelled with the second and third labels.
            for (int index = 1; index < dataValueCollection.Count; index++)
            {
                string labelText = dataValueCollection[index].LabelText;
                // Value is cast to int, so the subtraction is integer arithmetic.
                int intTp1 = (int)dataValueCollection[index - 1].Value;
                int intT = (int)dataValueCollection[index].Value - intTp1;
                collectionToBeReturned.Add(new DataValue { LabelText = labelText, Value = intT });
            }

            return collectionToBeReturned;
        }

        /// <summary>
        /// To get records count for Logged-in users and Document volume
        /// </summary>
        /// <param name="tableName">Table Name</param>
        /// <returns>Returns records count</returns>
        private int GetRecordsCountForLoggedOnUsersAndDocumentVolume(string tableName)
        {
            ////For Document Volume, Past 24 hours is like - Current hour and interval count for 24 hours. Hence, additional one count for harvesting
            ////For Logged in users, Past 24 hours is like - interval count for 24 hours. Hence, no additional count for harvesting
            if (tableName == "DOC_VOLUME_USED")
            {
                return 25;
            }
            else
            {
                return 24;
            }
        }

        /// <summary>
        /// To get activity throughput details based on the status
        /// </summary>
        /// <param name="filter">Filter parameters</param>
        /// <param name="isCapture">Is capture activity</param>
        /// <returns>Activity throughput for Capture/Process Activities</returns>
        private ActivityDataValuesCollection GetActivityThroughPutForActivities(TenantActivityThroughputFilter filter, bool isCapture)
        {
            ActivityDataValuesCollection dataValuesCollection = new ActivityDataValuesCollection();

            // The same filter instance is reused and its Status is overwritten before each call.
            // After this method returns, filter.Status is left as TakenForProcessing. The
            // collection order is fixed as Started, Locked, Queued, Suspended, TakenForProcessing.
            filter.Status = (short)LiveActivityStatus.Started;
            ActivityDataValues started = this.InternalGetTenantActivityThroughput(filter, isCapture);
            // The status is set on each result explicitly, so every entry in the collection is
            // tagged with the state it was queried for.
            started.Status = LiveActivityStatus.Started;
            dataValuesCollection.Add(started);

            filter.Status = (short)LiveActivityStatus.Locked;
            ActivityDataValues locked = this.InternalGetTenantActivityThroughput(filter, isCapture);
            locked.Status = LiveActivityStatus.Locked;
            dataValuesCollection.Add(locked);

            filter.Status = (short)LiveActivityStatus.Queued;
            ActivityDataValues queued = this.InternalGetTenantActivityThroughput(filter, isCapture);
            queued.Status = LiveActivityStatus.Queued;
            dataValuesCollection.Add(queued);

            filter.Status = (short)LiveActivityStatus.Suspended;
            ActivityDataValues suspended = this.InternalGetTenantActivityThroughput(filter, isCapture);
            suspended.Status = LiveActivityStatus.Suspended;
            dataValuesCollection.Add(suspended);

            filter.Status = (short)LiveActivityStatus.TakenForProcessing;
            ActivityDataValues taken = this.InternalGetTenantActivityThroughput(filter, isCapture);
            taken.Status = LiveActivityStatus.TakenForProcessing;
            dataValuesCollection.Add(taken);

            return dataValuesCollection;
        }

        /// <summary>
        /// To return tenant code for worker task overview based on filter
        /// </summary>
        /// <param name="tenantCode">tenant code</param>
        /// <returns>Returns string to be appended in sql query</returns>
        private string GetTenantCodeForWorkerTaskOverview(string tenantCode)
        {
            if (string.IsNullOrEmpty(tenantCode))
            {
                // The leading comma lets the caller append this directly after an existing column
                // list. With no tenant filter, results are also split by TENANT_CODE.
                return " , TENANT_CODE";
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
