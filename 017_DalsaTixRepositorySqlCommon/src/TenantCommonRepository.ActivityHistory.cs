/*
 * Stores and reads tenant deployment, server-settings and activity-history rows, and checks that a
 * tenant's database login matches its database user, all through DatabaseAccessor commands built
 * from SQL text and named parameters. Most methods open their own accessor on
 * TenantDBConnectionString; the identity check instead edits a builder passed in by the caller,
 * reading server principals first and then database principals in the tenant database. Deployment
 * writes act as an upsert, because the insert falls back to the update when a unique constraint
 * fails. Activity rows are inserted once and later updated on each status change, keyed by job,
 * embedded-process count and node. Throughput reporting builds a bucketed count query in two
 * formatting passes: GenerateSqlIntervals fills the interval placeholders first, and the
 * activity-type filter is filled afterwards.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Net.Mime;

using Microsoft.Data.SqlClient;

using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Repository.SqlCommon  {
    public partial class TenantCommonRepository : BaseRepository, ITenantRepository {


        /// <summary>
        /// Runs on Azure only and changes activation codes in place. The main license code is set
        /// to null only when it is already empty or whitespace, while each additional environment's
        /// license code is set to null whatever its value. Outside Azure the tenant is not changed.
        /// On Azure, tenant.TenantData is dereferenced without a null check.
        /// </summary>
        private void ClearAzureTenantActivationCode(Tenant tenant) {

            if(ConfigSettings.IsAzure()) {
                if(tenant.ProductLicenses != null && tenant.ProductLicenses.LicenseDetails != null && 
                    string.IsNullOrWhiteSpace(tenant.ProductLicenses.LicenseDetails.ActivationCode)) {

                    tenant.ProductLicenses.LicenseDetails.ActivationCode = null;
                }
                
                if(tenant.TenantData.AdditionalEnvironments != null && tenant.TenantData.AdditionalEnvironments.Count > 0) {

                    foreach(var additionalEnv in tenant.TenantData.AdditionalEnvironments) {
                        if(additionalEnv.EnvironmentLicenses != null && additionalEnv.EnvironmentLicenses.LicenseDetails != null) {
                            additionalEnv.EnvironmentLicenses.LicenseDetails.ActivationCode = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks sql login server security identifier is in sync with tenant's user's database user
        /// </summary>
        /// <param name="connectionStringBuilder">connectionStringBuilder</param>
        /// <param name="tenant">Tenant</param>
        /// <param name="tenantDatabaseName">tenantDatabaseName</param>
        /// <param name="environmentName">environmentName</param>
        private bool DoesTenantUserSecurityIdentifierIsInSync(SqlConnectionStringBuilder connectionStringBuilder, Tenant tenant, 
            string tenantDatabaseName, string environmentName) {

            string sqlLoginName = string.Empty;
            string loginNameSecurityIdentifier = string.Empty;
            // The server login and the database user are both looked up by this one name, for
            // example tenant code "T01" with environment "Prod" gives "T01_Prod".
            string userName = tenant.Identity.Code + "_" + environmentName;
            string cmdText = string.Format(CultureInfo.InvariantCulture,
                    "SELECT NAME, SID FROM SYS.SERVER_PRINCIPALS WHERE NAME=@userName");

            // get server login information of tenant user
            if(!string.IsNullOrWhiteSpace(tenant.TenantData.LoginCreatorPassword)) {
                // This writes into the caller's builder, so the login-creator credentials stay on
                // it after the method returns. When the password is blank, the builder's existing
                // credentials are used.
                connectionStringBuilder.UserID = tenant.TenantData.LoginCreator;
                connectionStringBuilder.Password = tenant.TenantData.LoginCreatorPassword;
            }

            var masterDbAccessor = new DatabaseAccessor(connectionStringBuilder.ConnectionString);
            var masterDbCommand = masterDbAccessor.GetSqlStringCommand(cmdText);
            masterDbAccessor.AddInParameter(masterDbCommand, "@userName", DbType.String, userName);
            // Only the first matching principal is read, and its SID bytes are turned into a
            // string so they can be compared with the database user's SID later.
            using(DatabaseReader rdr = masterDbAccessor.ExecuteReader(masterDbCommand)) {
                if(rdr.Read()) {
                    sqlLoginName = Convert.ToString(rdr.GetColumnValue(0), CultureInfo.InvariantCulture);
                    loginNameSecurityIdentifier = BinaryConverter.ConvertByteToString((byte[])rdr.GetColumnValue(1));
                }
            }

            // When no server login is found, the method returns false before it ever connects to
            // the tenant database.
            if(string.IsNullOrWhiteSpace(sqlLoginName) || string.IsNullOrWhiteSpace(loginNameSecurityIdentifier))
                return false;

            string databaseUserName = string.Empty;
            string userNameSecurityIdentifier = string.Empty;
            try {

                // get database user info for this tenant login
                connectionStringBuilder.InitialCatalog = tenantDatabaseName;

                // The database-creator credentials replace the current ones only when their
                // password is set; otherwise the login-creator credentials or the caller's
                // original credentials remain.
                if(!string.IsNullOrWhiteSpace(tenant.TenantData.DBCreatorPassword)) {
                    connectionStringBuilder.UserID = tenant.TenantData.DBCreator;
                    connectionStringBuilder.Password = tenant.TenantData.DBCreatorPassword;
                }

                var tenantDbAccessor = new DatabaseAccessor(connectionStringBuilder.ConnectionString);

                cmdText = string.Format(CultureInfo.InvariantCulture,
                    "SELECT NAME, SID FROM SYS.DATABASE_PRINCIPALS WHERE NAME=@userName");

                // The masterDbCommand variable is reused here, but this command runs against the
                // tenant database through tenantDbAccessor.
                masterDbCommand = tenantDbAccessor.GetSqlStringCommand(cmdText);
                tenantDbAccessor.AddInParameter(masterDbCommand, "@userName", DbType.String, userName);
                using(DatabaseReader rdr = tenantDbAccessor.ExecuteReader(masterDbCommand)) {
                    if(rdr.Read()) {
                        databaseUserName = Convert.ToString(rdr.GetColumnValue(0), CultureInfo.InvariantCulture);
                        userNameSecurityIdentifier = BinaryConverter.ConvertByteToString((byte[])rdr.GetColumnValue(1));
                    }

                    // A missing database user returns false from inside the using block, so the
                    // reader is still disposed.
                    if(string.IsNullOrWhiteSpace(databaseUserName) || string.IsNullOrWhiteSpace(userNameSecurityIdentifier))
                        return false;
                }
            }
            catch(Exception ex) {
                // This catch also covers failures to connect to the tenant database with the
                // credentials chosen above.
                ExceptionHandler.ProcessExceptionAsFault(ex, true);
                Logger.LogMessage(ex.Message);

                // if error; return true so that check on sync process carry out through running upgrade with skip integrity check true
                return true;
            }

            // The SID strings are compared ordinally while ignoring case, so strings that differ
            // only in letter case count as in sync.
            if(string.Compare(loginNameSecurityIdentifier, userNameSecurityIdentifier, StringComparison.OrdinalIgnoreCase) == 0)
                return true;

            // is not in sync
            var errorMessage = ErrorStrings.GetErrorString(ErrorCode.DatabaseLoginIsNotInSyncWithDatabaseUser, new[] { tenant.Identity.Code });
            // A mismatch is reported through the fault handler and the log rather than thrown, and
            // the caller sees it only as the false return value.
            ExceptionHandler.ProcessExceptionAsFault(new Exception(errorMessage), true);
            Logger.LogMessage(errorMessage);

            return false;
        }

        /// <summary>
        /// The UPDATE has no WHERE clause, so every row in SERVER_DATA receives the same settings
        /// XML.
        /// </summary>
        private void UpdateDatacenterServerSettings(string settingsXml) {

            string cmdText = "UPDATE SERVER_DATA SET SETTINGS_XML = @settingsXml";

            var dbAccessor = new DatabaseAccessor(TenantDBConnectionString);
            var dbCommand = dbAccessor.GetSqlStringCommand(cmdText);

            dbAccessor.AddInParameter(dbCommand, "@settingsXml", DbType.String, settingsXml);

            dbAccessor.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Inserts the deployment row for ApplicationSettings.DeploymentName. If the insert breaks
        /// a unique constraint, the same values are written through InternalUpdateDeployment, so
        /// calling this twice for one deployment still ends with a single, current row.
        /// </summary>
        private void InternalAddDeployment(DeploymentSummary deploymentSummary) {

            try {
                var cmdText = @"INSERT INTO DEPLOYMENT ( NAME, COREWORKER_SERVICE_PROFILE_ID, TRANS_SERVER_SERVICE_PROFILE_ID ) 
                               VALUES ( @DeploymentName, @CoreWorkerProfileId, @TransServerProfileId )";

                var dbAccessor = new DatabaseAccessor(TenantDBConnectionString);
                var dbCommand = dbAccessor.GetSqlStringCommand(cmdText);

                dbAccessor.AddInParameter(dbCommand, "@DeploymentName", DbType.String, ApplicationSettings.DeploymentName);

                // A null or whitespace profile ID is stored as database NULL instead of being
                // converted to bytes.
                if(!string.IsNullOrWhiteSpace(deploymentSummary.CoreWorkerServiceProfileId))
                    dbAccessor.AddInParameter(dbCommand, "@CoreWorkerProfileId", DbType.Binary, BinaryConverter.ConvertStringToByte(deploymentSummary.CoreWorkerServiceProfileId));
                else
                    dbAccessor.AddInParameter(dbCommand, "@CoreWorkerProfileId", DbType.Binary, DBNull.Value);

                if(!string.IsNullOrWhiteSpace(deploymentSummary.TransServerServiceProfileId))
                    dbAccessor.AddInParameter(dbCommand, "@TransServerProfileId", DbType.Binary, BinaryConverter.ConvertStringToByte(deploymentSummary.TransServerServiceProfileId));
                else
                    dbAccessor.AddInParameter(dbCommand, "@TransServerProfileId", DbType.Binary, DBNull.Value);

                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch(DbException ex) {

                // Only a unique-constraint failure is treated as "row already exists". Any other
                // database error is wrapped as DeploymentInternalError, and exceptions that are
                // not DbException, such as a failed ID conversion, propagate unchanged.
                if(DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer)) {
                    InternalUpdateDeployment(deploymentSummary);
                }
                else {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DeploymentInternalError, ex);
                }
            }
        }
        /// <summary>
        /// Updates the row whose NAME is the configured deployment name, not a name taken from the
        /// summary. The affected-row count is ignored, so matching no row goes unnoticed here.
        /// </summary>
        private void InternalUpdateDeployment(DeploymentSummary deploymentSummary) {

            try {
                var cmdText = @"UPDATE DEPLOYMENT 
                               SET COREWORKER_SERVICE_PROFILE_ID = @CoreWorkerProfileId,
                                   TRANS_SERVER_SERVICE_PROFILE_ID = @TransServerProfileId 
                               WHERE NAME = @DeploymentName ";

                var dbAccessor = new DatabaseAccessor(TenantDBConnectionString);
                var dbCommand = dbAccessor.GetSqlStringCommand(cmdText);

                dbAccessor.AddInParameter(dbCommand, "@DeploymentName", DbType.String, ApplicationSettings.DeploymentName);
                // This test uses IsNullOrWhiteSpace like the insert path, so a blank ID is stored
                // as NULL.
                dbAccessor.AddInParameter(dbCommand, "@CoreWorkerProfileId", DbType.Binary, String.IsNullOrWhiteSpace(deploymentSummary.CoreWorkerServiceProfileId) ? (object)DBNull.Value : BinaryConverter.ConvertStringToByte(deploymentSummary.CoreWorkerServiceProfileId));

                if(!string.IsNullOrWhiteSpace(deploymentSummary.TransServerServiceProfileId))
                    dbAccessor.AddInParameter(dbCommand, "@TransServerProfileId", DbType.Binary, BinaryConverter.ConvertStringToByte(deploymentSummary.TransServerServiceProfileId));
                else
                    dbAccessor.AddInParameter(dbCommand, "@TransServerProfileId", DbType.Binary, DBNull.Value);

                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch(DbException ex) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DeploymentInternalError, ex);
            }
        }

        /// <summary>
        /// Inserts one history row for a job, node and embedded-process count, copying every timing
        /// field from the object. A later status change for the same triple is written by
        /// InternalUpdateTenantActivityHistory.
        /// </summary>
        private void InternalAddTenantActivityHistory(TenantActivityHistory tenantActivityHistory) {

            var cmdText = @"INSERT INTO TENANT_ACTIVITY_HISTORY 
                                           (JOB_ID,
                                            EMBEDDED_PROCESS_COUNT,
                                            NODE_ID,
                                            SET_TIME,
                                            TENANT_CODE,
                                            NAME,
                                            DESIGN_TIME_TYPE,
                                            STATUS,
                                            TIME_LOCKED_IN_SECONDS,
                                            TIME_SPENT_IN_SECONDS,
                                            TIME_PENDING_IN_SECONDS,
                                            PENDING_DATE_TIME,
                                            DUE_DATE_TIME, LOCKED_DATE_TIME, 
                                            TAKEN_DATE_TIME, SUSPENDED_DATE_TIME,
                                            MACHINE_NAME, DEPLOYMENT_NAME, ENVIRONMENT_NAME)
                                           VALUES
                                           (@JobId, @Epc, @NodeId,@SetTime, @TenantCode, @Name,
                                            @DesignTimeType, @Status, @Time_Locked_In_Seconds, @Time_Spent_In_Seconds,
                                            @Time_Pending_In_Seconds, @Pending_Date_Time, @Due_Date_Time, @Locked_Date_Time,
                                            @Taken_Date_Time, @Suspended_Date_Time, @Machine_Name, @Deployment_Name, @Environment_name)";

            var dbAccessor = new DatabaseAccessor(TenantDBConnectionString);
            var dbCommand = dbAccessor.GetSqlStringCommand(cmdText);

            // JobId travels as a string and is stored as bytes through BinaryConverter, and the
            // update's WHERE clause matches it the same way.
            dbAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(tenantActivityHistory.JobId));
            dbAccessor.AddInParameter(dbCommand, "@Epc", DbType.Int16, tenantActivityHistory.EmbeddedProcessCount);
            dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, tenantActivityHistory.NodeId);

            // SET_TIME is stamped with the local server clock when the call runs, not taken from
            // the history object.
            dbAccessor.AddInParameter(dbCommand, "@SetTime", DbType.DateTime, DateTime.Now);

            dbAccessor.AddInParameter(dbCommand, "@TenantCode", DbType.String, tenantActivityHistory.TenantCode);
            dbAccessor.AddInParameter(dbCommand, "@Name", DbType.String, tenantActivityHistory.Name);

            dbAccessor.AddInParameter(dbCommand, "@DesignTimeType", DbType.Int32, tenantActivityHistory.DesignTimeType);
            // The status is stored as a 16-bit integer cast from the enum, so enum values must fit
            // in Int16.
            dbAccessor.AddInParameter(dbCommand, "@Status", DbType.Int16, (Int16)tenantActivityHistory.ActivityStatus);

            dbAccessor.AddInParameter(dbCommand, "@Time_Locked_In_Seconds", DbType.Int32, tenantActivityHistory.TimeLockedInSeconds);
            dbAccessor.AddInParameter(dbCommand, "@Due_Date_Time", DbType.DateTime, tenantActivityHistory.DueDateTime);
            dbAccessor.AddInParameter(dbCommand, "@Locked_Date_Time", DbType.DateTime, tenantActivityHistory.LockedDateTime);
            dbAccessor.AddInParameter(dbCommand, "@Taken_Date_Time", DbType.DateTime, tenantActivityHistory.TakenDateTime);
            dbAccessor.AddInParameter(dbCommand, "@Time_Spent_In_Seconds", DbType.Int32, tenantActivityHistory.TimeSpentInSeconds);
            dbAccessor.AddInParameter(dbCommand, "@Time_Pending_In_Seconds", DbType.Int32, tenantActivityHistory.TimePendingInSeconds);
            dbAccessor.AddInParameter(dbCommand, "@Pending_Date_Time", DbType.DateTime, tenantActivityHistory.PendingDateTime);
            dbAccessor.AddInParameter(dbCommand, "@Suspended_Date_Time", DbType.DateTime, tenantActivityHistory.SuspendedDateTime);
            dbAccessor.AddInParameter(dbCommand, "@Machine_Name", DbType.String, tenantActivityHistory.MachineName);
            dbAccessor.AddInParameter(dbCommand, "@Deployment_Name", DbType.String, tenantActivityHistory.DeploymentName);
            dbAccessor.AddInParameter(dbCommand, "@Environment_name", DbType.String, tenantActivityHistory.EnvironmentName);

            dbAccessor.ExecuteNonQuery(dbCommand);
        }
        /// <summary>
        /// Builds an UPDATE whose SET list depends on the new status and on the three Update*
        /// flags, then returns the number of rows affected. The result is 0 when no row has the
        /// given job, embedded-process count and node.
        /// </summary>
        private int InternalUpdateTenantActivityHistory(TenantActivityHistory tenantActivityHistory) {

            var cmdText = @"UPDATE TENANT_ACTIVITY_HISTORY SET STATUS = @Status 
                            , SET_TIME = @SetTime
                            , DUE_DATE_TIME = @Due_Date_Time";

            // Moving back to Pending restarts the row's timing: the locked, taken and suspended
            // timestamps are cleared and all three seconds counters are set to zero before any
            // flagged counter below sets them again.
            if(tenantActivityHistory.ActivityStatus == LiveActivityStatus.Pending) {
                cmdText += @", PENDING_DATE_TIME = @Pending_Date_Time, LOCKED_DATE_TIME = NULL, TAKEN_DATE_TIME = NULL
                         , SUSPENDED_DATE_TIME = NULL
                         , TIME_SPENT_IN_SECONDS = 0 ,TIME_PENDING_IN_SECONDS = 0
                         , TIME_LOCKED_IN_SECONDS = 0 ";
            }
            else if(tenantActivityHistory.ActivityStatus == LiveActivityStatus.Taken) {
                cmdText += ", TAKEN_DATE_TIME = @Taken_Date_Time";
            }
            else if(tenantActivityHistory.ActivityStatus == LiveActivityStatus.Suspended) {
                cmdText += ", SUSPENDED_DATE_TIME = @Suspended_Date_Time";
            }
            // This is a separate test rather than part of the else-if chain, but the statuses
            // exclude each other, so at most one status-specific timestamp clause is added.
            if(tenantActivityHistory.ActivityStatus == LiveActivityStatus.Locked) {
                cmdText += ", LOCKED_DATE_TIME = @Locked_Date_Time";
            }

            if(tenantActivityHistory.UpdateTimeSpentInSeconds) {
                cmdText += ", TIME_SPENT_IN_SECONDS = @Time_Spent_In_Seconds";
            }

            if(tenantActivityHistory.UpdateTimePendingInSeconds) {
                cmdText += ", TIME_PENDING_IN_SECONDS = @Time_Pending_In_Seconds";
            }

            if(tenantActivityHistory.UpdateTimeLockedInSeconds) {
                // Locked time is worked out in SQL as seconds from the stored LOCKED_DATE_TIME to
                // @Taken_Date_Time, or 0 when the row was never locked. For example, locked at
                // 10:00:00 and taken at 10:02:30 gives 150.
                cmdText += @", TIME_LOCKED_IN_SECONDS = 
                                CASE WHEN LOCKED_DATE_TIME  IS NOT NULL THEN DATEDIFF(SECOND, LOCKED_DATE_TIME,@Taken_Date_Time) ELSE 0 END ";
            }

            // The three key columns together identify the row written by
            // InternalAddTenantActivityHistory.
            cmdText += " WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @Epc AND NODE_ID = @NodeId";

            var dbAccessor = new DatabaseAccessor(TenantDBConnectionString);
            var dbCommand = dbAccessor.GetSqlStringCommand(cmdText);

            dbAccessor.AddInParameter(dbCommand, "@SetTime", DbType.DateTime, DateTime.Now);

            dbAccessor.AddInParameter(dbCommand, "@Status", DbType.Int16, (Int16)tenantActivityHistory.ActivityStatus);

            dbAccessor.AddInParameter(dbCommand, "@Due_Date_Time", DbType.DateTime, tenantActivityHistory.DueDateTime);

            if(tenantActivityHistory.ActivityStatus == LiveActivityStatus.Locked || tenantActivityHistory.ActivityStatus == LiveActivityStatus.Pending)
                dbAccessor.AddInParameter(dbCommand, "@Locked_Date_Time", DbType.DateTime, tenantActivityHistory.LockedDateTime);

            if(tenantActivityHistory.ActivityStatus == LiveActivityStatus.Taken)
                dbAccessor.AddInParameter(dbCommand, "@Taken_Date_Time", DbType.DateTime, tenantActivityHistory.TakenDateTime);
            else if(tenantActivityHistory.ActivityStatus == LiveActivityStatus.Pending)
                dbAccessor.AddInParameter(dbCommand, "@Pending_Date_Time", DbType.DateTime, tenantActivityHistory.PendingDateTime);

            else if(tenantActivityHistory.ActivityStatus == LiveActivityStatus.Suspended)
                dbAccessor.AddInParameter(dbCommand, "@Suspended_Date_Time", DbType.DateTime, tenantActivityHistory.SuspendedDateTime);

            // The optional counters are bound under the same flags that added their SET clauses
            // above, so a change to one place must also be made in the other.
            if(tenantActivityHistory.UpdateTimeSpentInSeconds) {
                dbAccessor.AddInParameter(dbCommand, "@Time_Spent_In_Seconds", DbType.Int32, tenantActivityHistory.TimeSpentInSeconds);
            }
            if(tenantActivityHistory.UpdateTimePendingInSeconds) {
                dbAccessor.AddInParameter(dbCommand, "@Time_Pending_In_Seconds", DbType.Int32, tenantActivityHistory.TimePendingInSeconds);
            }

            dbAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(tenantActivityHistory.JobId));

            dbAccessor.AddInParameter(dbCommand, "@Epc", DbType.Int16, tenantActivityHistory.EmbeddedProcessCount);

            dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, tenantActivityHistory.NodeId);

            return dbAccessor.ExecuteNonQuery(dbCommand);
        }
        /// <summary>
        /// Counts activity-history rows in time buckets that end at the current time. A CTE lists
        /// the bucket start times, and each one is LEFT JOINed to the rows whose filter column
        /// falls into that bucket. Placeholders {0}–{5} are the bucket-start expression, the VALUES
        /// number list, the highest bucket index, the row's bucket expression, the time-window
        /// clause and the timestamp column name. The capture flag chooses which design-time types
        /// are counted.
        /// </summary>
        private ActivityDataValues InternalGetTenantActivityThroughput(TenantActivityThroughputFilter filter, bool getThroughputForCaptureActivities) {

            var cmdText = @"WITH Intervals AS(
                               SELECT {0}
                               AS IntervalStart
                               FROM(
                               SELECT ROW_NUMBER() OVER(ORDER BY(SELECT NULL)) - 1 AS number
                               FROM(VALUES{1}) AS numbers(number)  ) AS n
                               WHERE n.number <= {2})
                               SELECT Intervals.IntervalStart,
                               ISNULL(COUNT(TAH.{5}), 0) AS ActivityCount
                               FROM Intervals LEFT JOIN
                               TENANT_ACTIVITY_HISTORY AS TAH ON 
                               Intervals.IntervalStart = {3}
                               {4}";

            var filterStatus = (LiveActivityStatus)filter.Status;

            // For any status other than Pending, rows whose chosen timestamp column is NULL are
            // left out of the join. The {5} here is filled by the first formatting pass.
            if(filterStatus != LiveActivityStatus.Pending)
                cmdText += " AND TAH.{5} IS NOT NULL";

            // When the status value equals 131, the join also matches on STATUS, and the same test
            // binds @Status further down.
            if((int)filterStatus == 131)
                cmdText += " AND STATUS = @Status";


            var filterColumnName = GetColumnNameByStatus(filterStatus);
            // The first formatting pass must run before the type filter's {0} is appended;
            // otherwise that placeholder would receive the bucket-start expression.
            cmdText = GenerateSqlIntervals(filter.Interval, cmdText, filterColumnName);

            // These filters are appended to the LEFT JOIN's ON clause, not to a WHERE clause, so
            // buckets with no matching rows still appear with a count of 0.
            if(!string.IsNullOrEmpty(filter.TenantCode))
                cmdText += " AND TAH.TENANT_CODE = @TenantCode";

            if(!string.IsNullOrEmpty(filter.DeploymentName))
                cmdText += " AND TAH.DEPLOYMENT_NAME = @Deployment_Name";

            if(!string.IsNullOrEmpty(filter.EnvironmentName))
                cmdText += " AND TAH.ENVIRONMENT_NAME = @Environment_name";

            // This {0} is added after the first pass, so only the second string.Format below fills
            // it. The tenant, deployment and environment clauses appended above contain no braces.
            cmdText += " AND DESIGN_TIME_TYPE {0}";

            string dvt = string.Empty;
            if(getThroughputForCaptureActivities) {
                dvt = " IN (" + this.GetCommaSeparatedCaptureActivityTypes() + ")";
            }
            else {
                dvt = " IN (" + this.GetCommaSeparatedNonCaptureActivityTypes() + ")";
            }

            // When GenerateSqlIntervals did not recognise the period, placeholders {0}–{5} are
            // still in the text, so this call consumes the type filter as {0} and throws
            // FormatException on {1} because only one argument is given.
            cmdText = string.Format(System.Globalization.CultureInfo.InvariantCulture, cmdText, dvt);


            // Grouping by bucket start gives one row per bucket, in ascending time order.
            cmdText += " GROUP BY Intervals.IntervalStart ORDER BY Intervals.IntervalStart";

            var dbAccessor = new DatabaseAccessor(TenantDBConnectionString);
            var dbCommand = dbAccessor.GetSqlStringCommand(cmdText);

            if(!string.IsNullOrEmpty(filter.TenantCode))
                dbAccessor.AddInParameter(dbCommand, "@TenantCode", DbType.String, filter.TenantCode);

            if(!string.IsNullOrEmpty(filter.DeploymentName))
                dbAccessor.AddInParameter(dbCommand, "@Deployment_Name", DbType.String, filter.DeploymentName);

            if(!string.IsNullOrEmpty(filter.EnvironmentName))
                dbAccessor.AddInParameter(dbCommand, "@Environment_name", DbType.String, filter.EnvironmentName);

            // @DateTime anchors both the bucket starts and the lower bound of the time window, so
            // every bucket is measured back from this moment.
            dbAccessor.AddInParameter(dbCommand, "@DateTime", DbType.DateTime, DateTime.Now);

            if((int)filterStatus == 131)
                dbAccessor.AddInParameter(dbCommand, "@Status", DbType.Int16, (Int16)filterStatus);

            // Values stays null when the query returns no rows.
            var result = new ActivityDataValues();
            result.IsCaptureActivity = getThroughputForCaptureActivities;
            using(DatabaseReader rdr = dbAccessor.ExecuteReader(dbCommand)) {
                while(rdr.Read()) {
                    var dataValue = new DataValue();
                    var dateVal = Convert.ToDateTime(rdr.GetColumnValue(0), CultureInfo.InvariantCulture);
                    // Labels are formatted according to the period's Days, so multi-day periods
                    // can be labelled differently from periods given in hours.
                    dataValue.LabelText = GetFormattedLabelText(dateVal, filter.Interval.Days);
                    dataValue.Value = Convert.ToInt32(rdr.GetColumnValue(1), CultureInfo.InvariantCulture);

                    if(result.Values == null) {
                        result.Values = new DataValueCollection();
                    }

                    result.Values.Add(dataValue);

                }
            }

            return result;
        }
        /// <summary>
        /// Fills the query's {0}–{5} placeholders for the supported periods. Hour periods are
        /// checked before day periods, and each branch chooses a bucket width, a bucket count and a
        /// lower time bound. Any other period returns the SQL unchanged, with its placeholders
        /// still in place.
        /// </summary>
        private string GenerateSqlIntervals(TimePeriod timePeriod, string sql, string filterColumnName) {
            string intervals;

            if(timePeriod.Hours == 1) {
                // DATEDIFF(MINUTE, 0, x) counts whole minutes from SQL Server's zero date; integer
                // division and multiplication by 5 round this down to a 5-minute mark, and each
                // n.number steps back another 5 minutes. For example, @DateTime at 10:37 gives
                // 10:35, 10:30 and so on down to 09:35 for numbers 0 to 12.
                var n1 = "DATEADD(MINUTE, DATEDIFF(MINUTE, 0, @DateTime) / 5 * 5 - (5 * (n.number)), 0) ";
                // 60 * 1 / 5 = 12, so the CTE keeps numbers 0 to 12, which is 13 buckets.
                var n2 = 60 * timePeriod.Hours / 5;
                intervals = GenerateIntervals(n2);
                // Each history row is rounded down to its own 5-minute mark in the same way, so it
                // joins the bucket with an equal start time.
                var n3 = "DATEADD(MINUTE, DATEDIFF(MINUTE, 0, TAH." + filterColumnName + ") / 5 * 5, 0) ";
                // Only rows at or after one hour before @DateTime are counted, so the oldest
                // bucket may hold only part of its five minutes.
                var n4 = " AND TAH." + filterColumnName + " >= DATEADD(HOUR, -" + timePeriod.Hours.ToString() + ", @DateTime) ";

                return string.Format(System.Globalization.CultureInfo.InvariantCulture, sql, n1, intervals, n2, n3, n4, filterColumnName);
            }

            if(timePeriod.Hours == 4) {
                var n1 = "DATEADD(MINUTE, DATEDIFF(MINUTE, 0, @DateTime) / 15 * 15 - (15 * (n.number)), 0)";
                // 60 * 4 / 15 = 16, giving numbers 0 to 16, which is 17 quarter-hour buckets
                // reaching back four hours.
                var n2 = 60 * timePeriod.Hours / 15;
                intervals = GenerateIntervals(n2);
                var n3 = "DATEADD(MINUTE, DATEDIFF(MINUTE, 0, TAH." + filterColumnName + ") / 15 * 15, 0)";

                var n4 = " AND TAH." + filterColumnName + " >= DATEADD(HOUR, -" + timePeriod.Hours.ToString() + ", @DateTime)";

                return string.Format(System.Globalization.CultureInfo.InvariantCulture, sql, n1, intervals, n2, n3, n4, filterColumnName);

            }

            if(timePeriod.Hours == 8) {
                var n1 = "DATEADD(MINUTE, DATEDIFF(MINUTE, 0, @DateTime) / 30 * 30 - (30 * (n.number)), 0)";
                // 60 * 8 / 30 = 16, giving half-hour buckets for numbers 0 to 16.
                var n2 = 60 * timePeriod.Hours / 30;
                intervals = GenerateIntervals(n2);
                var n3 = "DATEADD(MINUTE, DATEDIFF(MINUTE, 0, TAH." + filterColumnName + ") / 30 * 30, 0)";

                var n4 = " AND TAH." + filterColumnName + " >= DATEADD(HOUR, -" + timePeriod.Hours.ToString() + ", @DateTime)";

                return string.Format(System.Globalization.CultureInfo.InvariantCulture, sql, n1, intervals, n2, n3, n4, filterColumnName);
            }

            if(timePeriod.Hours == 12 || timePeriod.Hours == 24) {
                var n1 = "DATEADD(MINUTE, DATEDIFF(MINUTE, 0, @DateTime) / 60 * 60 - (60 * (n.number)), 0)";
                // Hourly buckets: 12 hours gives n2 = 12 and 24 hours gives n2 = 24.
                var n2 = 60 * timePeriod.Hours / 60;

                intervals = GenerateIntervals(n2);
                var n3 = "DATEADD(MINUTE, DATEDIFF(MINUTE, 0, TAH." + filterColumnName + ") / 60 * 60, 0)";
                var n4 = " AND TAH." + filterColumnName + " >= DATEADD(HOUR,-" + timePeriod.Hours.ToString() + ", @DateTime)";

                return string.Format(System.Globalization.CultureInfo.InvariantCulture, sql, n1, intervals, n2, n3, n4, filterColumnName);

            }

            if(timePeriod.Days == 2 || timePeriod.Days == 3 || timePeriod.Days == 5 || timePeriod.Days == 7) {
                // Buckets here are Days hours wide: whole hours since the zero date are rounded
                // down to a multiple of Days. For example, Days = 7 uses 7-hour steps, and 24
                // steps cover 168 hours, which is seven days.
                var n1 = @"DATEADD(HOUR, DATEDIFF(HOUR, 0, @DateTime) /" + timePeriod.Days.ToString() + "*" + timePeriod.Days.ToString() +
                    " - (" + timePeriod.Days.ToString() + "* (n.number)), 0)";

                // This always gives 24, so every multi-day period has indices 0 to 24 and the
                // bucket width alone sets how far back the buckets reach. For example, 2 days
                // gives 2-hour buckets.
                var n2 = timePeriod.Days * 24 / timePeriod.Days;
                intervals = GenerateIntervals(n2);
                var n3 = @"DATEADD(HOUR, DATEDIFF(HOUR, 0, TAH." + filterColumnName + ") /" +
                    timePeriod.Days.ToString() + "*" + timePeriod.Days.ToString() + ", 0)";

                // The lower bound is whole days before @DateTime, matching the Days value that
                // sets the bucket width.
                var n4 = @" AND TAH." + filterColumnName + " >= DATEADD(DAY,-" + timePeriod.Days.ToString() + ", @DateTime) ";

                return string.Format(System.Globalization.CultureInfo.InvariantCulture, sql, n1, intervals, n2, n3, n4, filterColumnName);

            }

            // Periods not listed above leave the SQL unformatted, and the caller's second
            // string.Format then fails.
            return sql;
        }
    }
}
