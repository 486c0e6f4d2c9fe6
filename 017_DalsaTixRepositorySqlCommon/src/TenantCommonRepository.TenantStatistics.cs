/*
 * Reads tenant activity, worker task, logged-on user, document volume and license-expiry
 * statistics from the tenant database, and writes the license-expiry table and worker task due
 * times. Each public method validates its filter, builds SQL text, runs it through a new
 * DatabaseAccessor on TenantDBConnectionString and maps each row into the returned model. Several
 * methods hand the querying to helper methods of this class and only put the results together. A
 * DbException raised inside a method's try block is rethrown as a system exception with
 * GeneralRepositoryReadError, and any other exception passes through unchanged.
 * GetTenantWorkerThroughput changes the Status of the filter it is given, and the logged-on user
 * and document volume methods share one SQL builder and differ only in table, column and
 * post-processing.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Dynamic;
using System.Globalization;
using System.Text;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Common.ErrorHandling;

using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using Agility.Common.Validation;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class TenantCommonRepository : BaseRepository, ITenantRepository
    {
        #region Public Methods

        /// <summary>
        /// Returns throughput values for one activity kind; the filter's IsCaptureActivity flag
        /// chooses which kind the helper queries.
        /// </summary>
        public TenantActivityThroughput GetTenantActivityThroughput(TenantActivityThroughputFilter filter)
        {
            #region Validations

            ArgumentValidator.ValidateForNotNull("filter", filter);

            #endregion

            TenantActivityThroughput result = new TenantActivityThroughput();
            try
            {
                result.Values = new ActivityDataValuesCollection();

                // Both branches call the same helper and differ only in the second argument: true
                // for capture activities, false for non-capture ones. The empty collection set
                // just above is replaced in either case.
                if (filter.IsCaptureActivity)
                {
                    result.Values = this.GetActivityThroughPutForActivities(filter, true);
                }
                else
                {
                    result.Values = this.GetActivityThroughPutForActivities(filter, false);
                }
            }
            catch (DbException ex)
            {
                // Only database errors are wrapped here; validation failures and other exceptions
                // reach the caller in their original form.
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralRepositoryReadError, ex);
            }

            return result;
        }

        /// <summary>
        /// Fills one stats object in three steps: capture activity stats, non-capture activity
        /// stats, then time periods from activity history.
        /// </summary>
        public TenantActivityStats GetTenantActivityStats(TenantActivityStatsFilter filter)
        {
            #region Validations

            ArgumentValidator.ValidateForNotNull("filter", filter);

            #endregion

            TenantActivityStats result = new TenantActivityStats();
            try
            {
                // The same helper serves both collections, and the boolean selects capture (true)
                // or non-capture (false) activities.
                result.CaptureActivities = this.InternalGetActivityStats(filter, true);

                result.NonCaptureActivities = this.InternalGetActivityStats(filter, false);

                // Runs last and receives the result by reference after both activity collections
                // are set, so it adds the period data to an object that already holds them.
                this.GetAllActivitiesTimePeriodsFromActivityHistory(filter, ref result);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralRepositoryReadError, ex);
            }

            return result;
        }

        /// <summary>
        /// Builds worker task statistics in which every count grouping is optional and the
        /// aggregate time periods are always computed.
        /// </summary>
        public TenantWorkerTaskStats GetTenantWorkerTaskStats(TenantWorkerTaskStatsFilter filter)
        {
            #region Validations

            ArgumentValidator.ValidateForNotNull("filter", filter);

            #endregion

            TenantWorkerTaskStats result = new TenantWorkerTaskStats();

            try
            {
                #region Counts

                // Each flag independently requests one grouping. The column name and the
                // CountByTenantArtefact value passed together must describe the same grouping, and
                // a count whose flag is false is left at the result's initial value.
                if (filter.GetCountByDeployment)
                {
                    result.CountByDeployment = this.GetCountByArtifact("DEPLOYMENT_NAME", filter, CountByTenantArtefact.Deployment);
                }

                if (filter.GetCountByTenant)
                {
                    result.CountByTenant = this.GetCountByArtifact("TENANT_CODE", filter, CountByTenantArtefact.Tenant);
                }

                if (filter.GetCountByEnvironment)
                {
                    result.CountByEnvironment = this.GetCountByArtifact("ENVIRONMENT_NAME", filter, CountByTenantArtefact.Environment);
                }

                if (filter.GetCountByStatus)
                {
                    result.CountByStatus = this.GetCountByArtifact("STATUS", filter, CountByTenantArtefact.Status);
                }

                #endregion

                // Called whatever the count flags are, so a filter with every flag false still
                // yields the aggregate time periods.
                this.GetAggregateTimePeriods(filter, ref result);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralRepositoryReadError, ex);
            }

            return result;
        }

        /// <summary>
        /// Runs the throughput query four times, once per status, and returns four entries in the
        /// fixed order Queued, Running, Failed, Completed.
        /// </summary>
        public TenantWorkerTaskThroughput GetTenantWorkerThroughput(TenantWorkerTaskThroughputFilter filter)
        {
            #region Validations

            ArgumentValidator.ValidateForNotNull("filter", filter);

            #endregion

            try
            {
                TenantWorkerTaskThroughput result = new TenantWorkerTaskThroughput();

                #region Queued
                
                // The status reaches the helper only through the filter, so the caller's filter is
                // changed. After the method returns, its Status is Completed.
                filter.Status = WorkerTaskStatus.Queued;
                WorkerTaskDataValues queuedTaskDataValues = this.InternalGetTenantWorkerThroughput(filter);
                // The status is written onto the returned values so that each of the four entries
                // is labeled by the status it was queried for.
                queuedTaskDataValues.Status = WorkerTaskStatus.Queued;
                result.Values.Add(queuedTaskDataValues);

                #endregion

                #region Running

                filter.Status = WorkerTaskStatus.Running;
                WorkerTaskDataValues runningTaskDataValues = this.InternalGetTenantWorkerThroughput(filter);
                runningTaskDataValues.Status = WorkerTaskStatus.Running;
                result.Values.Add(runningTaskDataValues);

                #endregion

                #region Failed

                filter.Status = WorkerTaskStatus.Failed;
                WorkerTaskDataValues failedTaskDataValues = this.InternalGetTenantWorkerThroughput(filter);
                failedTaskDataValues.Status = WorkerTaskStatus.Failed;
                result.Values.Add(failedTaskDataValues);

                #endregion

                #region Completed

                filter.Status = WorkerTaskStatus.Completed;
                WorkerTaskDataValues completedTaskDataValues = this.InternalGetTenantWorkerThroughput(filter);
                completedTaskDataValues.Status = WorkerTaskStatus.Completed;
                result.Values.Add(completedTaskDataValues);

                #endregion

                // The result is returned inside the try block, so a database error in any of the
                // four queries replaces the whole result with the wrapped exception.
                return result;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralRepositoryReadError, ex);
            }
        }

        /// <summary>
        /// Get tenants with expiring licenses
        /// </summary>
        /// <returns></returns>
        public TenantLicenseExpiringCollection GetTenantsWithExpiringLicense()
        {
            // Lists every row of TENANT_LICENSE_EXPIRING with no tenant or environment filter. An
            // empty table gives an empty collection.
            TenantLicenseExpiringCollection result = new TenantLicenseExpiringCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);

                // ORDER BY EXPIRATION_DATE sorts ascending, so the license that expires first is
                // the first item of the result.
                const string sql = " SELECT TENANT_CODE, ENVIRONMENT_NAME, LICENSE_ID, LICENSE_NAME, EXPIRATION_DATE" +
                                   "                                FROM TENANT_LICENSE_EXPIRING" +
                                   " ORDER BY EXPIRATION_DATE";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sql);

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (databaseReader.Read())
                    {
                        TenantLicenseExpiring tenantLicense = new TenantLicenseExpiring();

                        tenantLicense.TenantIdentity = new TenantIdentity();
                        // The column indexes 0 to 4 follow the SELECT list order, so the SELECT
                        // and these reads must be changed together.
                        tenantLicense.TenantIdentity.Code = databaseReader.GetColumnValue(0).ToString();

                        tenantLicense.EnvironmentIdentity = new EnvironmentIdentity();
                        tenantLicense.EnvironmentIdentity.Name = databaseReader.GetColumnValue(1).ToString();

                        // The invariant culture makes the conversion independent of the server's
                        // regional settings.
                        tenantLicense.LicenseId = Convert.ToInt32(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        tenantLicense.LicenseName = databaseReader.GetColumnValue(3).ToString();

                        tenantLicense.ExpirationDate = Convert.ToDateTime(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);

                        result.Add(tenantLicense);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralRepositoryReadError, ex);
            }

            return result;
        }

        /// <summary>
        /// Get worker task statistics for a tenant
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public TenantWorkerTaskOverview GetTenantWorkerTaskOverview(WorkerTaskOverviewFilter filter)
        {
            #region Validations

            // DeploymentName is mandatory and may not be whitespace; TenantCode, EnvironmentName
            // and MachineName are optional and are checked only for null or empty.
            ArgumentValidator.ValidateForNotNull("filter", filter);
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("DeploymentName", filter.DeploymentName);

            #endregion

            try
            {
                TenantWorkerTaskOverview result = new TenantWorkerTaskOverview();

                // Counts queued worker tasks per task type, optionally split by tenant. The SQL
                // text is built in SELECT, FROM, WHERE, GROUP BY, HAVING, ORDER BY order.
                string sql = "SELECT TASK_TYPE, COUNT(TASK_TYPE) AS COUNT ";
                
                // The same tenant-code fragment goes into the SELECT, GROUP BY and ORDER BY
                // clauses. The row mapping below reads a third column only when TenantCode is
                // empty, so it relies on the fragment adding the tenant column in exactly that
                // case.
                sql += this.GetTenantCodeForWorkerTaskOverview(filter.TenantCode)
                       + " FROM WORKER_TASK_HISTORY"
                       + " WHERE STATUS = " + ((short)WorkerTaskStatus.Queued).ToString();

                // The task types allowed in the IN list come from this collection's GetWorkerTasks
                // result, not from the filter.
                CoreWorkerTaskTypeCollection coreWorkerTaskTypeCollection = new CoreWorkerTaskTypeCollection().GetWorkerTasks();

                string taskTypes = "";

                // Joins the numeric task type values with commas and no trailing comma; for
                // example, types 3, 7 and 9 give "3,7,9".
                for (int i = 0; i < coreWorkerTaskTypeCollection.Count; i++)
                {
                    taskTypes += (short)coreWorkerTaskTypeCollection[i].TaskType;
                    if (i < coreWorkerTaskTypeCollection.Count - 1)
                    {
                        taskTypes += ",";
                    }
                }

                // Each optional condition appended here has a matching parameter added further
                // down under the same IsNullOrEmpty test. Both must be changed together, or the
                // command will have a placeholder without a value or a value without a
                // placeholder.
                sql += " AND TASK_TYPE IN (" + taskTypes + ") AND DEPLOYMENT_NAME = @Deployment_Name";
                // A whitespace-only TenantCode passes this test and is used as a real filter
                // value.
                if (!string.IsNullOrEmpty(filter.TenantCode))
                {
                    sql += " AND TENANT_CODE = @TenantCode";
                }
                if (!string.IsNullOrEmpty(filter.EnvironmentName))
                {
                    sql += " AND ENVIRONMENT_NAME = @Environment_name";
                }
                if (!string.IsNullOrEmpty(filter.MachineName))
                {
                    sql += " AND MACHINE_NAME = @Machine_name";
                }

                sql += " GROUP BY TASK_TYPE" 
                        + this.GetTenantCodeForWorkerTaskOverview(filter.TenantCode);
               
                // A threshold of zero or less adds no HAVING clause, so every task type with at
                // least one queued task is returned. A value of 5 keeps only types with 6 or more.
                if (filter.GreaterThanTaskCount > 0)
                {
                    sql += " HAVING COUNT(TASK_TYPE) > " + filter.GreaterThanTaskCount.ToString();
                }

                sql += " ORDER BY TASK_TYPE " 
                        + this.GetTenantCodeForWorkerTaskOverview(filter.TenantCode);

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sql);

                // The deployment name is always bound, because its condition is always present in
                // the WHERE clause.
                databaseAccessor.AddInParameter(dbCommand, "@Deployment_Name", DbType.String, filter.DeploymentName);
                if (!string.IsNullOrEmpty(filter.TenantCode))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@TenantCode", DbType.String, filter.TenantCode);
                }
                if (!string.IsNullOrEmpty(filter.EnvironmentName))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Environment_name", DbType.String, filter.EnvironmentName);
                }
                if (!string.IsNullOrEmpty(filter.MachineName))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Machine_name", DbType.String, filter.MachineName);
                }

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (databaseReader.Read())
                    {
                        TenantWorkerTaskCount count = new TenantWorkerTaskCount();
                        // The stored number is cast to WorkerTaskType, and the enum's description
                        // becomes the display name.
                        var taskType = (WorkerTaskType)Convert.ToInt32(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);

                        count.TaskName = EnumDescriptor.GetDescription(taskType);
                        count.Count = Convert.ToInt32(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // With no tenant filter the tenant code is read from the third column of
                        // the row; with a filter every row gets the filter's own code.
                        count.TenantCode = string.IsNullOrEmpty(filter.TenantCode) ? Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture) : filter.TenantCode;

                        result.TenantWorkerTaskCounts.Add(count);
                    }
                }

                return result;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralRepositoryReadError, ex);
            }
        }

        /// <summary>
        /// Returns logged-on user counts over the interval as labeled data values, plus the most
        /// recent snapshot count.
        /// </summary>
        public TenantLoggedOnUserCount GetTenantLoggedOnUserCount(TenantLoggedOnUserCountFilter tenantLoggedOnUserCountFilter)
        {
            #region Validations

            ArgumentValidator.ValidateForNotNull("tenantLoggedOnUserCountFilter", tenantLoggedOnUserCountFilter);
            // Both Hours and Days of the interval are passed to the SQL builder, and Days also
            // controls the label format of each point.
            ArgumentValidator.ValidateForNotNull("Interval", tenantLoggedOnUserCountFilter.Interval);

            #endregion

            TenantLoggedOnUserCount result = new TenantLoggedOnUserCount();

            try
            {
                #region  Execute sql

                // The shared builder is given the table LOGGEDON_USER_COUNT and the column
                // USER_COUNT; the document volume method calls it with its own table and column.
                string sql = this.GetSqlForLoggedOnUsersAndDocumentVolumeCount(tenantLoggedOnUserCountFilter.TenantCode,
                                                                    tenantLoggedOnUserCountFilter.DeploymentName,
                                                                    tenantLoggedOnUserCountFilter.EnvironmentName,
                                                                    "LOGGEDON_USER_COUNT",
                                                                    "USER_COUNT",
                                                                    tenantLoggedOnUserCountFilter.Interval.Hours,
                                                                    tenantLoggedOnUserCountFilter.Interval.Days);
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sql);

                // Each optional parameter is bound only when its filter value is set; the
                // placeholders in the built SQL have to follow the same rule.
                if (!string.IsNullOrEmpty(tenantLoggedOnUserCountFilter.TenantCode))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@TenantCode", DbType.String, tenantLoggedOnUserCountFilter.TenantCode);
                }
                if (!string.IsNullOrEmpty(tenantLoggedOnUserCountFilter.DeploymentName))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Deployment_Name", DbType.String, tenantLoggedOnUserCountFilter.DeploymentName);
                }
                if (!string.IsNullOrEmpty(tenantLoggedOnUserCountFilter.EnvironmentName))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Environment_name", DbType.String, tenantLoggedOnUserCountFilter.EnvironmentName);
                }

                // The reference time is the server's local current time, bound as @Datetime, and
                // that name has to match the placeholder in the built SQL.
                databaseAccessor.AddInParameter(dbCommand, "@Datetime", DbType.DateTime, DateTime.Now);
                #endregion

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    result.Values = new DataValueCollection();

                    while (databaseReader.Read())
                    {
                        DataValue dataValue = new DataValue();

                        // Column 0 holds the date and column 1 the hour; only the year, month and
                        // day of column 0 are kept.
                        string dateValue = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        string hourValue = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        DateTime parsedDate;
                        // The date text must match the format exactly in the invariant culture, or
                        // the whole call fails with InvalidateTimeFormat.
                        if (DateTime.TryParseExact(dateValue, "MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedDate))
                        {
                            int parsedHour;
                            if (int.TryParse(hourValue, out parsedHour))
                            {
                                // Combines the parsed date with the hour from column 1. An hour
                                // value of "14" gives that day at 14:00:00, which the label
                                // formatter then turns into display text.
                                DateTime labelTextDateTime = new DateTime(parsedDate.Year, parsedDate.Month, parsedDate.Day
                                                  , parsedHour, 0, 0);
                                dataValue.LabelText = this.GetFormattedLabelTextForUserLogAndDocumentVolumeLog(labelTextDateTime, tenantLoggedOnUserCountFilter.Interval.Days);
                            }
                            else
                            {
                                // This is a user exception rather than a DbException, so the catch
                                // below lets it through unchanged and no partial result is
                                // returned.
                                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidateTimeFormat, null);
                            }
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.InvalidateTimeFormat, null);
                        }

                        // Column 2 is the counted value and is converted to Int32 with the
                        // invariant culture.
                        dataValue.Value = Convert.ToInt32(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        result.Values.Add(dataValue);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralRepositoryReadError, ex);
            }
            // Runs after the try block, so a database error in the latest-count lookup is not
            // wrapped with GeneralRepositoryReadError here.
            result.LatestCount = this.GetLatestSnapShotIntervalCount(tenantLoggedOnUserCountFilter.TenantCode, tenantLoggedOnUserCountFilter.DeploymentName,
                                                        tenantLoggedOnUserCountFilter.EnvironmentName, "LOGGEDON_USER_COUNT", "USER_COUNT");

            return result;
        }

        /// <summary>
        /// Builds document volume data the same way as the logged-on user count, but the rows read
        /// are raw readings that are passed through a difference step before being returned.
        /// </summary>
        public TenantDocumentVolumeUsed GetTenantDocumentVolumeUsed(TenantDocumentVolumeUsedFilter tenantDocumentVolumeUsedFilter)
        {
            #region Validations

            ArgumentValidator.ValidateForNotNull("tenantDocumentVolumeUsedFilter", tenantDocumentVolumeUsedFilter);
            ArgumentValidator.ValidateForNotNull("Interval", tenantDocumentVolumeUsedFilter.Interval);

            #endregion

            TenantDocumentVolumeUsed result = new TenantDocumentVolumeUsed();

            try
            {
                #region  Execute sql

                // The shared builder is given the table DOC_VOLUME_USED and the column
                // VOLUME_USED; the interval handling matches the logged-on user query.
                string sql = this.GetSqlForLoggedOnUsersAndDocumentVolumeCount(tenantDocumentVolumeUsedFilter.TenantCode,
                                                                    tenantDocumentVolumeUsedFilter.DeploymentName,
                                                                    tenantDocumentVolumeUsedFilter.EnvironmentName,
                                                                    "DOC_VOLUME_USED",
                                                                    "VOLUME_USED",
                                                                    tenantDocumentVolumeUsedFilter.Interval.Hours,
                                                                    tenantDocumentVolumeUsedFilter.Interval.Days);
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sql);

                if (!string.IsNullOrEmpty(tenantDocumentVolumeUsedFilter.TenantCode))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@TenantCode", DbType.String, tenantDocumentVolumeUsedFilter.TenantCode);
                }
                if (!string.IsNullOrEmpty(tenantDocumentVolumeUsedFilter.DeploymentName))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Deployment_Name", DbType.String, tenantDocumentVolumeUsedFilter.DeploymentName);
                }
                if (!string.IsNullOrEmpty(tenantDocumentVolumeUsedFilter.EnvironmentName))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Environment_name", DbType.String, tenantDocumentVolumeUsedFilter.EnvironmentName);
                }
                // Binds the local current time as @DateTime, and that name has to match the
                // placeholder in the built SQL.
                databaseAccessor.AddInParameter(dbCommand, "@DateTime", DbType.DateTime, DateTime.Now);
                #endregion

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    DataValueCollection dataValueCollectionActualReading = new DataValueCollection();

                    while (databaseReader.Read())
                    {
                        DataValue dataValue = new DataValue();

                        string dateValue = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        string hourValue = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        DateTime parsedDate;
                        // Rows whose date or hour cannot be parsed end the call with
                        // InvalidateTimeFormat, in the same way as the user count method.
                        if (DateTime.TryParseExact(dateValue, "MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedDate))
                        {
                            int parsedHour;
                            if (int.TryParse(hourValue, out parsedHour))
                            {
                                DateTime labelTextDateTime = new DateTime(parsedDate.Year, parsedDate.Month, parsedDate.Day
                                                  , parsedHour, 0, 0);
                                dataValue.LabelText = this.GetFormattedLabelTextForUserLogAndDocumentVolumeLog(labelTextDateTime, tenantDocumentVolumeUsedFilter.Interval.Days);
                            }
                            else
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidateTimeFormat, null);
                            }
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.InvalidateTimeFormat, null);
                        }

                        dataValue.Value = Convert.ToInt32(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        // Raw readings are collected first, because the difference step needs the
                        // complete ordered list.
                        dataValueCollectionActualReading.Add(dataValue);
                    }

                    // The returned values are whatever the helper derives from all raw readings,
                    // so their count and meaning are set by that helper, not by the rows one to
                    // one.
                    result.Values = this.GetValueDifferencesForDocumentVolume(dataValueCollectionActualReading);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralRepositoryReadError, ex);
            }

            // As in the user count method, this lookup runs outside the try block, so its database
            // errors are not wrapped here.
            result.LatestCount = this.GetLatestSnapShotIntervalCount(tenantDocumentVolumeUsedFilter.TenantCode, tenantDocumentVolumeUsedFilter.DeploymentName,
                                                        tenantDocumentVolumeUsedFilter.EnvironmentName, "DOC_VOLUME_USED", "VOLUME_USED");
            return result;
        }

        /// <summary>
        /// Add tenants whose licenses are expired or about to expire.
        /// </summary>
        /// <param name="expiringTenantLicenses"></param>
        public void AddTenantsWithExpiringLicense(TenantLicenseExpiringCollection expiringTenantLicenses)
        {
            #region Validations

            // A null collection is rejected, while an empty one clears the configured tenant's
            // rows and inserts nothing.
            ArgumentValidator.ValidateForNotNull("tenantLicenseExpiring", expiringTenantLicenses);

            #endregion

            // The rows cleared belong to the tenant and environment in ApplicationSettings, while
            // each insert uses the tenant and environment of its own item. The clear and the
            // inserts run as separate commands with no transaction in this method, so a failure
            // part-way leaves the earlier changes in place.
            try
            {
                // Clear all licenses for a tenant
                ClearTenantLicenseExpiration(ApplicationSettings.TenantCode, ApplicationSettings.EnvironmentName);

                // Add tenant license expiring
                foreach (TenantLicenseExpiring tenantLicenseExpiring in expiringTenantLicenses)
                {
                    // One parameterized INSERT is run per item, each through its own new accessor
                    // and command.
                    const string sql = "INSERT INTO TENANT_LICENSE_EXPIRING"
                                      + " (TENANT_CODE, ENVIRONMENT_NAME, LICENSE_ID, LICENSE_NAME, EXPIRATION_DATE)" +
                                       " VALUES" +
                                       " (@TenantCode, @EnvironmentName, @LicenseId, @LicenseName, @ExpirationDate)";

                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);

                    DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sql);

                    // Each item's TenantIdentity and EnvironmentIdentity are read directly, so
                    // every item needs both set.
                    databaseAccessor.AddInParameter(dbCommand, "@TenantCode", DbType.String, tenantLicenseExpiring.TenantIdentity.Code);
                    databaseAccessor.AddInParameter(dbCommand, "@EnvironmentName", DbType.String, tenantLicenseExpiring.EnvironmentIdentity.Name);
                    databaseAccessor.AddInParameter(dbCommand, "@LicenseId", DbType.Int32, tenantLicenseExpiring.LicenseId);
                    databaseAccessor.AddInParameter(dbCommand, "@LicenseName", DbType.String, tenantLicenseExpiring.LicenseName);
                    databaseAccessor.AddInParameter(dbCommand, "@ExpirationDate", DbType.DateTime, tenantLicenseExpiring.ExpirationDate);

                    databaseAccessor.ExecuteNonQuery(dbCommand);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralRepositoryReadError, ex);
            }
        }

        /// <summary>
        /// This method updates the worker tasks in 'Worker_Task' table. 
        /// It updates the 'Due_Date_Time' to current time for in memory worker tasks.
        /// </summary>
        /// <param name="tenant"></param>
        /// <param name="environmentName"></param>
        public void UpdateTenantSystemTasksForInMemory(Tenant tenant, string environmentName)
        {
            // Sets or clears the due time of every in-memory task type for one tenant and
            // environment. The validation failures thrown inside the try are not DbExceptions, so
            // they reach the caller unwrapped.
            try
            {
                #region Validations

                ArgumentValidator.ValidateForNotNull("tenant", tenant);
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenant.Identity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("environmentName", environmentName);
                
                #endregion

                // The {0} placeholder is replaced by the comma-separated task type numbers before
                // the command is created. The tenant, environment and due time stay bound
                // parameters.
                const string sql = "UPDATE WORKER_TASK SET DUE_DATE_TIME = @DueDateTime " +
                                   "               WHERE TENANT_CODE = @TenantCode AND " +
                                   "                     ENVIRONMENT_NAME = @EnvironmentName AND " + 
                                   "                     TASK_TYPE IN ({0})";

                WorkerTaskTypeCollection inMemoryTaskCollection = Enums.GetInMemoryWorkerTaskCollection();
                StringBuilder taskTypeCollectionString = new StringBuilder();
                bool isFirstAppend = true;
                // Puts a comma before every value except the first; for example, in-memory types 2
                // and 5 give "2,5".
                foreach (WorkerTaskType inMemoryWorkerTaskType in inMemoryTaskCollection)
                {
                    if (!isFirstAppend)
                    {
                        taskTypeCollectionString.Append(",");
                    }
                    else
                    {
                        isFirstAppend = false;
                    }

                    taskTypeCollectionString.Append((short)inMemoryWorkerTaskType);
                }

                // The invariant culture keeps the number formatting in the IN list independent of
                // the current culture.
                string queryString = string.Format(CultureInfo.InvariantCulture, sql, taskTypeCollectionString.ToString());

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(queryString);
                
                databaseAccessor.AddInParameter(dbCommand, "@TenantCode", DbType.String, tenant.Identity.Code);
                databaseAccessor.AddInParameter(dbCommand, "@EnvironmentName", DbType.String, environmentName);

                // Clear the 'Due_Date_Time' when concurrent system tasks are enabled, otherwise set it to the current time.
                if (tenant.TenantData.EnableConcurrentSystemTasks)
                {
                    // Empty the 'Due_Date_Time'.
                    databaseAccessor.AddInParameter(dbCommand, "@DueDateTime", DbType.DateTime, DBNull.Value);
                }
                else
                {
                    // Without concurrent system tasks the due time is set to the server's local
                    // current time.
                    databaseAccessor.AddInParameter(dbCommand, "@DueDateTime", DbType.DateTime, DateTime.Now);
                }

                // Updates every matching WORKER_TASK row; a tenant with no such rows is updated
                // without error.
                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralRepositoryReadError, ex);
            }
        }

        #endregion
    }
}
