/*
 * Helpers of the tenant repository that read and write tenant and worker-task rows in the tenant
 * database, each building its own DatabaseAccessor and SQL command. The worker-task update
 * overwrites a finished task's row with its successor's values and a new id in one statement,
 * reads the row's prior values back through OUTPUT DELETED, and can record history for both
 * occurrences. Tenant lookups query by id when one is present and otherwise by code; the
 * retry-status helper uses that lookup to reset environments that are marked Inaccessible. Other
 * helpers map system task names to localized display names, select or count transformation server
 * rows, wait asynchronously, and rewrite the telemetry opt-out flag in the datacenter server
 * settings XML. The worker-task update may change the shared TenantWorkerSettings tenant code and
 * environment name, and always restores them in its finally block.
 */
#region Namespaces

using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Model.Users;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
  public partial class TenantCommonRepository : Core.Model.Interfaces.Repository.BaseRepository, Core.Model.Interfaces.Repository.ITenantRepository
  {
    /// <summary>
    /// Reuses the row of workerTaskToComplete for the next occurrence described by workerTask, then
    /// copies the row's previous values back into workerTaskToComplete. If no row matched, neither
    /// task is updated from the database and no history is written. The caller's workerTask always
    /// receives a newly generated id, even when no row matched.
    /// </summary>
    [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "This is needed")]
    private void UpdateWorkerTaskToActive(WorkerTask workerTaskToComplete, WorkerTask workerTask)
    {
      // Saved so the finally block can put back the ambient tenant and environment, which the
      // history branch below may overwrite.
      string originaltenantCode = TenantWorkerSettings.TenantCode;
      string originalEnvironmentName = TenantWorkerSettings.EnvironmentName;
      try
      {
        // Because ID itself is changed, WHERE ID = @WorkerTaskId matches only while the row still
        // carries the old id, so a second caller with the same old id gets zero rows. Clearing
        // TAKEN_DATE_TIME and TAKEN_TIMEOUT_DATE_TIME releases the task. The OUTPUT list fixes the
        // 16 column positions that the loop below reads by index. SYSTEM_LEVEL, TENANT_CODE,
        // INTERVAL_PERIOD_IN_SECS, ENVIRONMENT_NAME and the operating hours are not in the SET
        // list, so the row keeps them.
        string sql = @"UPDATE WORKER_TASK SET DUE_DATE_TIME = @DueDateTime, STATUS=@Status, CREATED_DATE_TIME = @CreatedDateTime, TAKEN_TIMEOUT_PERIOD_IN_SECS=@TakenTimeoutPeriodInSeconds, DATA_XML=@DataXml,
                                ID = @TaskId, TAKEN_DATE_TIME = NULL, TAKEN_TIMEOUT_DATE_TIME = NULL
                                OUTPUT DELETED.ID, DELETED.TASK_TYPE, DELETED.DATA_XML, 
                                DELETED.CREATED_DATE_TIME, DELETED.DUE_DATE_TIME, DELETED.SYSTEM_LEVEL,
                                DELETED.TENANT_CODE, DELETED.INTERVAL_PERIOD_IN_SECS, DELETED.ENVIRONMENT_NAME,
                                DELETED.OP_START_TIME_HOURS, DELETED.OP_START_TIME_MINS, DELETED.OP_END_TIME_HOURS, DELETED.OP_END_TIME_MINS,
                                DELETED.TAKEN_TIMEOUT_PERIOD_IN_SECS, DELETED.TAKEN_DATE_TIME, DELETED.STATUS 
                                WHERE ID = @WorkerTaskId";

        DatabaseAccessor dbAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.Tenant);

        DatabaseCommand command = dbAccessor.GetSqlStringCommand(sql);
        dbAccessor.AddInParameter(command, "@DueDateTime", DbType.DateTime, workerTask.DueDateTime);
        dbAccessor.AddInParameter(command, "@Status", DbType.Int16, workerTask.Status);
        dbAccessor.AddInParameter(command, "@TakenTimeoutPeriodInSeconds", DbType.Int32, workerTask.TakenTimeoutPeriodInSeconds);
        // An empty or null DataXML is stored as SQL NULL rather than as an empty XML value.
        dbAccessor.AddInParameter(command, "@DataXml", DbType.Xml, (!string.IsNullOrEmpty(workerTask.DataXML) ? (object)workerTask.DataXML : System.DBNull.Value));
        // The id is generated before the parameter is built, so the caller's workerTask carries
        // the new row id once this method returns.
        workerTask.Identity.Id = BinaryConverter.GenerateGuid();
        dbAccessor.AddInParameter(command, "@TaskId", DbType.Binary, BinaryConverter.ConvertStringToByte(workerTask.Identity.Id));
        dbAccessor.AddInParameter(command, "@WorkerTaskId", DbType.Binary, BinaryConverter.ConvertStringToByte(workerTaskToComplete.Identity.Id));
        // The created time is the server's local time at the moment of the update, not any value
        // carried by workerTask.
        dbAccessor.AddInParameter(command, "@CreatedDateTime", DbType.DateTime, DateTime.Now);

        // Only the first table is read; a null DataSet skips all of the remaining work.
        DataSet dataSet = dbAccessor.ExecuteDataSet(command);
        WorkerTaskCollection workerTasks = new WorkerTaskCollection();
        if (dataSet != null)
        {
          // Each index below must match the position in the OUTPUT DELETED list; reordering the
          // SQL columns changes which value each cast receives.
          foreach (DataRow row in dataSet.Tables[0].Rows)
          {
            WorkerTask aTask = new WorkerTask();
            aTask.Identity.Id = BinaryConverter.ConvertByteToString((byte[])row[0]);
            // TASK_TYPE, STATUS and the operating hour and minute columns are read as short before
            // any enum cast or DateTime construction.
            aTask.TaskType = (WorkerTaskType)(short)row[1];

            if (row[2] != System.DBNull.Value) aTask.DataXML = row[2].ToString();
            aTask.CreatedDateTime = (DateTime)row[3];
            aTask.DueDateTime = (DateTime)row[4];
            aTask.SystemLevel = (bool)row[5];
            if (row[6] != System.DBNull.Value)
            {
              aTask.TenantIdentity = new TenantIdentity();
              aTask.TenantIdentity.Code = (string)row[6];
            }
            aTask.IntervalPeriodInSeconds = (int)row[7];
            aTask.EnvironmentName = (string)row[8];
            // Operating hours and minutes are stored as separate numbers and wrapped into a
            // DateTime on 1900-01-01, so only the time part carries meaning: hours 9 and minutes
            // 30 give 1900-01-01 09:30. Only the hour column is checked for NULL; the minute
            // column is cast directly.
            if (!row.IsNull(9))
              aTask.OperatingStartTime = new DateTime(1900, 1, 1, (short)row[9], (short)row[10], 0);
            if (!row.IsNull(11))
              aTask.OperatingEndTime = new DateTime(1900, 1, 1, (short)row[11], (short)row[12], 0);
            // The taken timeout is read only for system-level tasks; for any other task it keeps
            // its default value.
            if (aTask.SystemLevel)
              aTask.TakenTimeoutPeriodInSeconds = (int)row[13];
            if (!row.IsNull(14))
              aTask.TakenDateTime = (DateTime)row[14];
            if (!row.IsNull(15))
              aTask.Status = (WorkerTaskStatus)(short)row[15];

            workerTasks.Add(aTask);
          }

          //If we successfully updated the worker task - otherwise the row was updated first by another row
          if (workerTasks.Count > 0)
          {
            // The previous row values, including the old Identity and the TakenDateTime from
            // before the update, make workerTaskToComplete describe the occurrence that just
            // finished. SystemLevel, the interval and the operating times are not copied.
            workerTaskToComplete.CreatedDateTime = workerTasks[0].CreatedDateTime;
            workerTaskToComplete.Status = workerTasks[0].Status;
            workerTaskToComplete.DataXML = workerTasks[0].DataXML;
            workerTaskToComplete.DueDateTime = workerTasks[0].DueDateTime;
            workerTaskToComplete.EnvironmentName = workerTasks[0].EnvironmentName;
            workerTaskToComplete.Identity = workerTasks[0].Identity;
            workerTaskToComplete.TakenDateTime = workerTasks[0].TakenDateTime;
            workerTaskToComplete.TaskType = workerTasks[0].TaskType;
            workerTaskToComplete.TenantIdentity = workerTasks[0].TenantIdentity;
            Logger.CoreWorkerLogMessage($"Update worker task:  Worker task id : {workerTaskToComplete.Identity.Id},  Due date time: {workerTask.DueDateTime.ToString(System.Globalization.CultureInfo.InvariantCulture)},  ShouldRecordSystemTaskHistory: {GlobalSettings.ShouldRecordSystemTaskHistory(workerTaskToComplete.TaskType)}");

            if (GlobalSettings.ShouldRecordSystemTaskHistory(workerTask.TaskType))
            {
              // This SystemTask Type should record AddTenantSystemTaskHistory
              // The worker task is added properly
              //Needed orginal status: MachineName and EnvironmentName
              if (string.IsNullOrEmpty(workerTaskToComplete.MachineName))
              { //Assume these values are not set for real updates to inprogress tasks (which should all have Transformation Server set)
                // Points the shared worker settings at the finished task's tenant and environment
                // for the history writes; a task without TenantIdentity sets the code to null.
                // Both values are restored in the finally block.
                TenantWorkerSettings.TenantCode = workerTaskToComplete.TenantIdentity?.Code;
                TenantWorkerSettings.EnvironmentName = workerTaskToComplete.EnvironmentName;

                // The DNS host name becomes the machine name of both tasks when the finished task
                // had none.
                workerTaskToComplete.MachineName = ApplicationSettings.MachineName.DnsHostName;
                workerTask.MachineName = workerTaskToComplete.MachineName;
              }

              // History is written twice: first for the finished occurrence, marked Completed and
              // paired with the next due date, then for the successor.
              workerTaskToComplete.Status = WorkerTaskStatus.Completed;
              AddTenantSystemTaskHistory(workerTaskToComplete, workerTask.DueDateTime);
              Logger.CoreWorkerLogMessage($"Complete worker task: Add worker task history:  Worker task id : {workerTaskToComplete.Identity.Id},  Next Due date time: {workerTask.DueDateTime.ToString(System.Globalization.CultureInfo.InvariantCulture)},  ShouldRecordSystemTaskHistory: {GlobalSettings.ShouldRecordSystemTaskHistory(workerTaskToComplete.TaskType)}");

              // The successor inherits the machine and environment names only where its own are
              // empty.
              if (string.IsNullOrEmpty(workerTask.MachineName))
                workerTask.MachineName = workerTaskToComplete.MachineName;
              if (string.IsNullOrEmpty(workerTask.EnvironmentName))
                workerTask.EnvironmentName = workerTaskToComplete.EnvironmentName;
              
              AddTenantSystemTaskHistory(workerTask, workerTask.DueDateTime);
            }
          }
        }
      }
      catch (DbException dbEx)
      {
        // Only DbException is wrapped; any other exception propagates unchanged, and the finally
        // block still restores the settings.
        throw ExceptionHandler.CreateSystemException(ErrorCode.FailToUpdateWorkerTask, dbEx);
      }
      finally
      {
        TenantWorkerSettings.TenantCode = originaltenantCode;
        TenantWorkerSettings.EnvironmentName = originalEnvironmentName;
      }
    }

    /// <summary>
    /// Forwards both arguments unchanged to InternalAddTenantWorkerTaskHistory.
    /// </summary>
    private void AddTenantSystemTaskHistory(WorkerTask workerTask, DateTime? nextDueDate)
    {
      InternalAddTenantWorkerTaskHistory(workerTask, nextDueDate);
    }

    private object CheckOrSelectTSInstance(string sql, bool checkrowCount)
    {
      TransformationServer transformationServer = null;
      int rowCount = 0;
      DatabaseAccessor dbAccessor = new DatabaseAccessor(TenantDBConnectionString, DatabaseType.Tenant);

      DatabaseCommand command = dbAccessor.GetSqlStringCommand(sql);
      // @LastAccessedTime is added only in select mode, so SQL used for counting must not
      // reference it.
      if (!checkrowCount)
        dbAccessor.AddInParameter(command, "@LastAccessedTime", DbType.DateTime, DateTime.Now);

      dbAccessor.AddInParameter(command, "@DeploymentName", DbType.String, ApplicationSettings.DeploymentName);

      using (DatabaseReader reader = dbAccessor.ExecuteReader(command))
      {
        // Only the first row is read; any further rows are ignored.
        if (reader.Read())
        {
          if (checkrowCount)
          {
            rowCount = Convert.ToInt32(reader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
          }
          else
          {

            transformationServer = new Core.Model.Server.TransformationServer(
              BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0)),
              Convert.ToString(reader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture));
          }
        }
      }

      return (checkrowCount ? (object)rowCount : (object)transformationServer);
    }

    /// <summary>
    /// Maps an internal task name to its localized display name through a string resource key. The
    /// match is exact and case-sensitive, and some pairs of names share one display name, such as
    /// the two archive names and the two scheduling names.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
    private string GetSystemTaskName(string taskName)
    {
      switch (taskName)
      {
        case WorkerTaskNames.ArchiveDeleteItemsSystemTaskName:
        case WorkerTaskNames.ArchiveJobsSystemTaskName:
          return Agility.Common.Strings.GetString("ArchiveOrDeleteItemsSystemTask");
        case WorkerTaskNames.CreateExceptionsSystemTaskName:
          return Agility.Common.Strings.GetString("CreateExceptionsSystemTask");
        case WorkerTaskNames.CreateJobsSystemTaskName:
          return Agility.Common.Strings.GetString("CreateJobsSystemTask");
        case WorkerTaskNames.SchedulingSystemTaskName:
        case WorkerTaskNames.JobSchedulingSystemTaskName:
          return Agility.Common.Strings.GetString("SchedulingSystemTask");
        case WorkerTaskNames.MonitoringSystemTaskName:
          return Agility.Common.Strings.GetString("MonitoringSystemTask");
        case WorkerTaskNames.PerformAutoActivitiesSystemTaskName:
          return Agility.Common.Strings.GetString("PerformAutoActivitiesSystemTask");
        case WorkerTaskNames.ProcessActivitiesSystemTaskName:
          return Agility.Common.Strings.GetString("ProcessActivitiesSystemTask");
        case WorkerTaskNames.ProcessSessionTimeoutsSystemTaskName:
          return Agility.Common.Strings.GetString("ProcessSessionTimeoutsSystemTask");
        case WorkerTaskNames.ProcessStateActionsSystemTaskName:
          return Agility.Common.Strings.GetString("ProcessStateActionsSystemTask");
        case WorkerTaskNames.TransformationServerExecutionSystemTaskName:
          return Agility.Common.Strings.GetString("TransformationServerExecutionSystemTask");
        case WorkerTaskNames.CpuServerSystemTaskName:
          return Agility.Common.Strings.GetString("CpuServerSystemTask");
        case WorkerTaskNames.OnlineLearningSystemTaskName:
          return Agility.Common.Strings.GetString("OnlineLearningSystemTask");
        // This name is matched by a literal in upper case rather than by a WorkerTaskNames
        // constant.
        case "XEROXFTPFETCHSYSTEMTASK":
          return Agility.Common.Strings.GetString("ObrefenFtpFetchSystemTask");
        case WorkerTaskNames.KMFTPFetchSystemTaskName:
          return Agility.Common.Strings.GetString("KMFtpFetchSystemTask");
        case WorkerTaskNames.ProcessCaptureTimeoutsSystemTaskName:
          return Agility.Common.Strings.GetString("ProcessCaptureTimeoutsSystemTask");
        // The display name of the ingest task depends on whether the deployment is multitenant.
        case WorkerTaskNames.IngestSystemTaskName:
          if (ApplicationSettings.IsMultitenantDeployment)
            return Agility.Common.Strings.GetString("IngestLocalConnectorsSystemTask");
          else
            return Agility.Common.Strings.GetString("IngestSystemTask");
        case WorkerTaskNames.DeviceManagementCleanupSystemTaskName:
          return Agility.Common.Strings.GetString("DeviceManagementCleanupSystemTask");
        case WorkerTaskNames.ExportSystemTaskName:
          return Agility.Common.Strings.GetString("ExportSystemTask");
        case WorkerTaskNames.ReportingSystemTaskName:
          return Agility.Common.Strings.GetString("ReportingSystemTask");
        case WorkerTaskNames.EvaluateJobsSystemTaskName:
          return Agility.Common.Strings.GetString("EvaluateJobsSystemTask");
        case WorkerTaskNames.RetentionPolicySystemTaskName:
          return Agility.Common.Strings.GetString("RetentionPolicySystemTask");
        case WorkerTaskNames.LicenseMonitoringSystemTaskName:
          return Agility.Common.Strings.GetString("LicenseMonitoringSystemTask");
        case WorkerTaskNames.OAuthServerTokenRefreshSystemTaskName:
          return Agility.Common.Strings.GetString("OAuthServerTokenRefreshSystemTask");
        case WorkerTaskNames.UpgradeJobsSystemTaskName:
          return Agility.Common.Strings.GetString("UpgradeJobsSystemTask");
        case WorkerTaskNames.CaptureDataCleanUpSystemTaskName:
          return Agility.Common.Strings.GetString("CaptureDataCleanUpSystemTaskDisplayName");
        case WorkerTaskNames.ExchangeEventsSystemTaskName:
          return Agility.Common.Strings.GetString("ExchangeEventsSystemTask");
        case WorkerTaskNames.IngestSharedConnectorsSystemTaskName:
          return Agility.Common.Strings.GetString("IngestSharedConnectorsSystemTask");
        case WorkerTaskNames.TelemetrySystemTaskName:
          return Agility.Common.Strings.GetString("TelemetrySystemTask");
        case WorkerTaskNames.SharepointOnlineEventsSystemTaskName:
          return Agility.Common.Strings.GetString("SharepointOnlineEventsSystemTask");
        case WorkerTaskNames.MonitorReportingSystemTaskName:
          return Agility.Common.Strings.GetString("MonitorReportingSystemTask");
        case WorkerTaskNames.GenerativeAISystemTaskName:
          return Agility.Common.Strings.GetString("GenerativeAISystemTask");
        case WorkerTaskNames.AbandonedScanSessionsRetentionSystemTaskName:
          return Agility.Common.Strings.GetString("AbandonedScanSessionsRetentionSystemTask");
        case WorkerTaskNames.ManagementConsoleSystemTaskName:
          return Agility.Common.Strings.GetString("ManagementConsoleSystemTask");
        case WorkerTaskNames.LicenseExpirationSystemTaskName:
          return Agility.Common.Strings.GetString("LicenseExpirationSystemTask");
        // An unknown name yields an empty string, not null, so callers can test for it with
        // string.IsNullOrEmpty.
        default:
          return string.Empty;
      }
    }

    /// <summary>
    /// Loads a full tenant by id when tenantIdentity.Id is non-empty, otherwise by code. When no
    /// row matches, it throws TenantNotFound if a code is set, even when the lookup was by id, and
    /// returns null otherwise. A null tenantIdentity fails validation first.
    /// </summary>
    private Tenant InternalGetTenant(TenantIdentity tenantIdentity)
    {
      ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

      Tenant tenant = null;
      DatabaseAccessor dbAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.Tenant);
      // The columns are read by position in the order of this list, from 0 to 15; STATUS at 6 is
      // read late, together with LIVE_UPGRADE_STATUS.
      string sql = @"SELECT TENANT.ID, CODE, DESCRIPTION, ADMINISTRATOR_USER_ID, ADMINISTRATOR_RESOURCE_ID, DATA_XML,STATUS, EXPIRY_DATE,
                            LICENSE, DATE_STARTED, LAST_MODIFIED_DATE, LAST_MODIFIED_USER, CONN_STRING, DB_SERVER_ID, STORAGE_CONN_STRING, LIVE_UPGRADE_STATUS
                            FROM TENANT WHERE ";
      // This condition is tested again when the parameter is added; both tests must agree, because
      // one parameter name, @TenantId, carries either a string code or a binary id.
      if (string.IsNullOrEmpty(tenantIdentity.Id))
      {
        sql += "TENANT.CODE = @TenantId";
      }
      else
      {
        sql += "TENANT.ID = @TenantId";
      }
      DatabaseCommand command = dbAccessor.GetSqlStringCommand(sql);

      if (string.IsNullOrEmpty(tenantIdentity.Id))
      {
        dbAccessor.AddInParameter(command, "@TenantId", DbType.String, tenantIdentity.Code);
      }
      else
      {
        dbAccessor.AddInParameter(command, "@TenantId", DbType.Binary, BinaryConverter.ConvertStringToByte(tenantIdentity.Id));
      }

      using (DatabaseReader reader = dbAccessor.ExecuteReader(command))
      {
        if (reader.Read())
        {
          tenant = new Tenant();
          // The id columns 0, 4 and 13 are cast straight to byte[], so the code expects them to be
          // non-null.
          tenant.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
          tenant.Identity.Code = Convert.ToString(reader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
          tenant.Description = Convert.ToString(reader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
          tenant.AdministratorUserID = Convert.ToString(reader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
          tenant.Administrator.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
          string tenantData = Convert.ToString(reader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture);
          // Environment and other tenant settings come from the DATA_XML column deserialized into
          // TenantData, not from separate columns.
          tenant.TenantData = (TenantData)XmlConverter.ConvertFromXml(tenantData, typeof(TenantData));
          // ExpiryDate and DateStarted keep their defaults when the column is NULL;
          // LastModifiedDate is converted without a NULL check.
          if (!reader.IsDBNull(7))
          {
            tenant.ExpiryDate = Convert.ToDateTime(reader.GetColumnValue(7), System.Globalization.CultureInfo.InvariantCulture);
          }
          tenant.License = Convert.ToString(reader.GetColumnValue(8), System.Globalization.CultureInfo.InvariantCulture);
          if (!reader.IsDBNull(9))
          {
            tenant.DateStarted = Convert.ToDateTime(reader.GetColumnValue(9), System.Globalization.CultureInfo.InvariantCulture);
          }
          tenant.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(10), System.Globalization.CultureInfo.InvariantCulture);
          tenant.LastModifiedUser = Convert.ToString(reader.GetColumnValue(11), System.Globalization.CultureInfo.InvariantCulture);
          tenant.ConnectionString = Convert.ToString(reader.GetColumnValue(12), System.Globalization.CultureInfo.InvariantCulture);
          tenant.TenantDBServerIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(13));
          tenant.StorageAccount = new StorageAccount();
          tenant.StorageAccount.ConnectionString = Convert.ToString(reader.GetColumnValue(14), System.Globalization.CultureInfo.InvariantCulture);
          TenantStatuses tenantStatuses = new TenantStatuses();
          tenantStatuses.LiveStatus = (TenantStatus)Convert.ToInt16(reader.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture);
          tenantStatuses.LiveUpgradeStatus = (UpgradeScriptOption)Convert.ToInt16(reader.GetColumnValue(15), System.Globalization.CultureInfo.InvariantCulture);
          
          // Each status of an additional environment is copied from the deserialized XML. When
          // there are none, AdditionalEnvironmentStatuses is never assigned here.
          if (tenant.TenantData.AdditionalEnvironments != null && tenant.TenantData.AdditionalEnvironments.Count > 0)
          {
            AdditionalEnvironmentStatusCollection additionalEnvironmentStatuses = new AdditionalEnvironmentStatusCollection();
            
            foreach(var additionalEnvironment in tenant.TenantData.AdditionalEnvironments)
            {
              AdditionalEnvironmentStatus additionalEnvironmentStatus = new AdditionalEnvironmentStatus();
              additionalEnvironmentStatus.EnvironmentIdentity = additionalEnvironment.EnvironmentIdentity;
              additionalEnvironmentStatus.Status = additionalEnvironment.Status;
              additionalEnvironmentStatus.UpgradeStatus = additionalEnvironment.UpgradeStatus;
              additionalEnvironmentStatus.AssociatedDeploymentName = additionalEnvironment.AssociatedDeploymentName;
              additionalEnvironmentStatuses.Add(additionalEnvironmentStatus);
            }
            tenantStatuses.AdditionalEnvironmentStatuses = additionalEnvironmentStatuses;
          }
          tenant.TenantStatuses = tenantStatuses;
        }
        else
        {
          if (!string.IsNullOrEmpty(tenantIdentity.Code))
          {
            throw ExceptionHandler.CreateUserException(ErrorCode.TenantNotFound, null, tenantIdentity.Code);
          }
        }
      }

      return tenant;
    }

    /// <summary>
    /// Returns only the raw DATA_XML of a tenant, found by id when one is present and otherwise by
    /// code. If no row matches, it returns an empty string when no code is set and throws
    /// TenantNotFound when one is.
    /// </summary>
    private string GetTenantData(TenantIdentity tenantIdentity)
    {
      ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
      string tenantData = string.Empty;
      DatabaseAccessor dbAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.Tenant);
      string sql = @"SELECT DATA_XML FROM TENANT WHERE ";
      if (string.IsNullOrEmpty(tenantIdentity.Id))
      {
        sql += "CODE = @TenantCode";
      }
      else
      {
        sql += "ID = @TenantId";
      }
      DatabaseCommand command = dbAccessor.GetSqlStringCommand(sql);

      if (string.IsNullOrEmpty(tenantIdentity.Id))
      {
        dbAccessor.AddInParameter(command, "@TenantCode", DbType.String, tenantIdentity.Code);
      }
      else
      {
        dbAccessor.AddInParameter(command, "@TenantId", DbType.Binary, BinaryConverter.ConvertStringToByte(tenantIdentity.Id));
      }

      using (DatabaseReader reader = dbAccessor.ExecuteReader(command))
      {
        if (reader.Read())
        {
          tenantData = Convert.ToString(reader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
        }
        else
        {
          if (!string.IsNullOrEmpty(tenantIdentity.Code))
          {
            throw ExceptionHandler.CreateUserException(ErrorCode.TenantNotFound, null, tenantIdentity.Code);
          }
        }
      }

      return tenantData;
    }

    /// <summary>
    /// Reloads the tenant and does nothing unless some environment is Inaccessible. It then writes
    /// tenantStatus only to the environment named by environmentName, and only if that environment
    /// is itself Inaccessible. "live" names the primary environment. For example, with live
    /// Inaccessible, environmentName "live" and tenantStatus Online, only the live status is
    /// updated. SingleOrDefault throws if two additional environments share the name.
    /// </summary>
    private void UpdateTenantStatusAfterRetry(TenantIdentity tenantIdentity, short tenantStatus, string environmentName)
    {
      Tenant tenant = InternalGetTenant(tenantIdentity);
      bool isTenantStatusInaccessible = IsTenantInAccessible(tenant.TenantStatuses);
      if (isTenantStatusInaccessible)
      {
        if (tenant.TenantStatuses.LiveStatus == TenantStatus.Inaccessible && environmentName == "live")
          UpdateTenantEnvironmentStatus(tenantIdentity, tenantStatus, "live", false);
        if (tenant.TenantData.AdditionalEnvironments != null && tenant.TenantData.AdditionalEnvironments.Count > 0)
        {
          var additionalEnvironment = tenant.TenantData.AdditionalEnvironments.SingleOrDefault(item => item.EnvironmentIdentity.Name == environmentName);
          if (additionalEnvironment != null && additionalEnvironment.Status == TenantStatus.Inaccessible)
            UpdateTenantEnvironmentStatus(tenantIdentity, tenantStatus, additionalEnvironment.EnvironmentIdentity.Name, false);
        }
        //If any of the update retry failed then report the failure
        if (tenantStatus == (short)TenantStatus.TimedOut)
        {
          // The exception is built only to be processed as a fault and is not thrown, so after
          // logging the method returns normally.
          string errorMessage = ErrorStrings.GetErrorString(ErrorCode.FailToUpdateTenantStatus, new object[] { tenantIdentity.Code });
          ExceptionHandler.ProcessExceptionAsFault(new Exception(errorMessage), true);
          Logger.LogMessage(errorMessage);
        }
      }
    }

    /// <summary>
    /// Returns true when the live environment or any additional environment is Inaccessible; a null
    /// or empty additional list leaves only the live check.
    /// </summary>
    private bool IsTenantInAccessible(TenantStatuses tenantStatuses)
    {
      if (tenantStatuses.LiveStatus == TenantStatus.Inaccessible) //if live inaccessible then return true else continue checking other env status
        return true;

      if (tenantStatuses.AdditionalEnvironmentStatuses != null 
        && tenantStatuses.AdditionalEnvironmentStatuses.Count > 0
        && tenantStatuses.AdditionalEnvironmentStatuses.Find(item => item.Status == TenantStatus.Inaccessible) != null) //if any additional env is inaccessible then return true
        return true;

      //return false if none of the env is inaccessible
      return false;
    }

    /// <summary>
    /// The seconds are cast to int before the multiplication by 1000, so the product must fit in an
    /// int. That allows up to 2,147,483 seconds; for example, 30 gives a delay of 30000 ms.
    /// </summary>
    private async Task ExecuteAsyncSleep(long sleepPeriodInSeconds)
    {
      try
      {
        await Task.Delay((int)sleepPeriodInSeconds * 1000);
      }
      catch (Exception)
      {
        throw;
      }
    }

    #region Application Analytics Settings
    /// <summary>
    /// Read-modify-write of the datacenter server settings XML that sets TelemetryDataOptOut to
    /// "True" or "False". The element is updated if it is present and appended to the root
    /// otherwise.
    /// </summary>
    public void UpdateApplicationAnalyticsSettings(bool telemetryDataOptOut)
    {
      try
      {
        string outerXml = GetDatacenterServerSettings();
        XmlDocument tempDoc = new XmlDocument();
        tempDoc.LoadXml(outerXml);
        XmlElement rootNode = tempDoc.DocumentElement;
        // GetElementsByTagName searches every descendant, but SelectSingleNode with this relative
        // name looks only at direct children of the root, so the update path expects the element
        // to be a direct child.
        if (rootNode.GetElementsByTagName("TelemetryDataOptOut").Count > 0)
        {
          tempDoc.DocumentElement.SelectSingleNode("TelemetryDataOptOut").InnerText = Convert.ToString(telemetryDataOptOut, System.Globalization.CultureInfo.InvariantCulture);
        }
        else
        {
          XmlElement logElement = tempDoc.CreateElement("TelemetryDataOptOut");
          logElement.InnerText = Convert.ToString(telemetryDataOptOut, System.Globalization.CultureInfo.InvariantCulture);
          rootNode.AppendChild(logElement);
        }
        // The whole document is written back, so every other setting in the XML is kept as it was
        // read.
        UpdateDatacenterServerSettings(tempDoc.OuterXml);
      }
      catch (DbException dbEx)
      {
        // Only database failures while reading or writing the settings are wrapped; XML parsing
        // errors propagate unchanged.
        throw ExceptionHandler.CreateSystemException(ErrorCode.FailToUpdateWorkerTask, dbEx);
      }

    }
    #endregion
  }
}
