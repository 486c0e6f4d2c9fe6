/*
 * Reads and writes deployment-level settings and tenant history rows in the tenant database for
 * the partial TenantCommonRepository. Settings stored in the datacenter server settings XML are
 * fetched through GetDatacenterServerSettings, edited as an XmlDocument, and saved whole through
 * UpdateDatacenterServerSettings, so each settings update reads, modifies and writes back the full
 * document. The history writers pick insert or update from the item's executing status and fall
 * back to the other operation when the first one finds nothing or hits a primary key clash.
 * DeleteTenantHistory trims old rows in bounded batches and clears a flag in the caller's
 * TenantHistoryLogType once a log type has nothing left to delete. Most methods open their own
 * DatabaseAccessor on TenantDBConnectionString and rethrow DbException as a system exception with
 * ErrorCode.RepositoryGetOperationFailure.
 */
namespace DalsaTix.Repository.SqlCommon
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Common;
	using System.Globalization;
	using System.Xml;
	using Agility.Common.Validation;
	using DalsaTix.Common.Configuration;
	using DalsaTix.Common.Database;
	using DalsaTix.Common.ErrorHandling;
	using DalsaTix.Common.Logging;
	using DalsaTix.Common.Utilities;
	using DalsaTix.Common.Xml;
	using DalsaTix.Core.Model;
	using DalsaTix.Core.Model.Activities;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Interfaces.Repository;
	using DalsaTix.Core.Model.Jobs;
	using DalsaTix.Core.Model.Management;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Tenants;
	
	/// <summary>
	/// Represent a base class for Tenant repository.
	/// </summary>
	public partial class TenantCommonRepository : BaseRepository, ITenantRepository
	{
		#region Public Methods
		
		/// <summary>
		/// Retrieves the trans server service profile for specific deployment.
		/// </summary>
		public MachineTransServerServiceProfile GetDeploymentTransServerServiceProfile()
		{
			// The profile is created before the query, so the caller gets a non-null object even
			// when no deployment row matches; in that case only its Profile is null.
			MachineTransServerServiceProfile profile = new MachineTransServerServiceProfile();
			try
			{
				// Joins the deployment named by ApplicationSettings.DeploymentName to its trans
				// server service profile. Column 0 is the settings XML and column 1 the profile's
				// last modified date; both are read by index below, so the select order must stay
				// as it is.
				const string commandText =
                    "SELECT SETTINGS_XML, SP.LAST_MODIFIED_DATE FROM SERVICE_PROFILE SP INNER JOIN DEPLOYMENT ON SP.ID = DEPLOYMENT.TRANS_SERVER_SERVICE_PROFILE_ID WHERE  DEPLOYMENT.NAME = @DeploymentName ";
				DatabaseAccessor accessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand command = accessor.GetSqlStringCommand(commandText);
				
				accessor.AddInParameter(
					command, "@DeploymentName", DbType.String, ApplicationSettings.DeploymentName);

				// The refresh interval is filled in whether or not a row was found, while this
				// reader is still open, through a separate call that reads the datacenter
				// settings.
				using (DatabaseReader reader = accessor.ExecuteReader(command))
				{
					// Only the first row is read. A deployment with no trans server profile id, or
					// with an id that has no SERVICE_PROFILE row, yields no row because of the
					// inner join.
					if (reader.Read())
					{
						// The XML text is trimmed before XmlConverter turns it into a
						// TransServerServiceProfile.
						string xml = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();

                        profile.Profile = (TransServerServiceProfile)XmlConverter.ConvertFromXml(
                            xml,
                            typeof(TransServerServiceProfile));

                        profile.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
					}
					else
					{
						profile.Profile = null;
					}

					// Update the ServiceProfileRefreshInSeconds setting
					profile.ServiceProfileRefreshInSeconds = this.GetServiceProfileRefreshInterval();
				}					
			}
			catch (DbException ex)
			{
                // Only DbException is translated here; errors from XML conversion or date
                // conversion propagate unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryGetOperationFailure, ex);
			}

			return profile;
		}

		/// <summary>
		/// Gets the service profile refresh interval.
		/// </summary>		
		/// <returns>Service profile refresh interval in seconds</returns>
		public int GetServiceProfileRefreshInterval()
		{
			// Set the default value to 1 mins
			int serviceProfileRefreshInSeconds = 60;
			// The 60-second default set above is returned when the settings XML has no
			// ServiceProfileRefreshInSeconds element.
			try
			{
				// Get the datacenter settings xml
				string datacenterServerSettings = this.GetDatacenterServerSettings();
									
				// Load the settings in an XML document
				XmlDocument datacenterSettingsDocument = new XmlDocument();
				// LoadXml throws XmlException for an empty or malformed settings string. That is
				// not a DbException, so it leaves this method untranslated, unlike
				// GetTenantHistorySettings, which skips empty settings.
				datacenterSettingsDocument.LoadXml(datacenterServerSettings);
				
				// Get the ServiceProfileRefreshInSeconds node
				XmlNode node = datacenterSettingsDocument.SelectSingleNode("//ServiceProfileRefreshInSeconds");
				if (node != null)
				{
                    // The '//' path matches the first such element at any depth. Its text must be
                    // a plain integer: '300' gives 300 seconds, while anything else makes
                    // int.Parse throw FormatException, which is not caught here.
                    serviceProfileRefreshInSeconds = int.Parse(node.InnerText, CultureInfo.InvariantCulture);
				}
			}
			catch (DbException ex)
			{
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryGetOperationFailure, ex);
			}

			return serviceProfileRefreshInSeconds;
		}

		/// <summary>
		/// Updates the service profile refresh interval.
		/// </summary>
		/// <param name="serviceProfileRefreshInSeconds">The service profile refresh in seconds.</param>
		public void UpdateServiceProfileRefreshInterval(int serviceProfileRefreshInSeconds)
		{
			// This is a read-modify-write of the whole datacenter settings document. Another
			// writer's change made between the read and the save is overwritten by the full
			// document saved at the end.
			try
			{		
				// Get the datacenter settings xml
				string datacenterServerSettings = this.GetDatacenterServerSettings();
									
				// Load the settings in an XML document
				XmlDocument datacenterSettingsDocument = new XmlDocument();
				datacenterSettingsDocument.LoadXml(datacenterServerSettings);

				// Get the document root element
				XmlElement root = datacenterSettingsDocument.DocumentElement;

				// The existence test counts matching elements at any depth, while the update
				// addresses the element as a direct child of the root. The value is written in
				// invariant culture, so 120 becomes '120'.
				if (root.GetElementsByTagName("ServiceProfileRefreshInSeconds").Count > 0)
				{
					// This section already exists so just update it with the new values
					datacenterSettingsDocument.DocumentElement.SelectSingleNode("ServiceProfileRefreshInSeconds").InnerText = 
                        Convert.ToString(serviceProfileRefreshInSeconds, CultureInfo.InvariantCulture);
				}
				else
				{						
					// Add the ServiceProfileRefreshInSeconds node
					XmlElement newElement = datacenterSettingsDocument.CreateElement("ServiceProfileRefreshInSeconds");
                    newElement.InnerText = Convert.ToString(serviceProfileRefreshInSeconds, CultureInfo.InvariantCulture);
					// A new element is appended as the last child of the root, where the '//'
					// search in GetServiceProfileRefreshInterval finds it.
					root.AppendChild(newElement);					
				}					

				// Update it in the database
				this.UpdateDatacenterServerSettings(datacenterSettingsDocument.OuterXml);
			}
			catch (DbException ex)
			{
                // A failure while reading the settings and a failure while saving them both
                // surface under the same error code.
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryGetOperationFailure, ex);
			}
		}

		/// <summary>
		/// Gets the deployment summary.
		/// </summary>
		/// <returns>The deployment summary</returns>
		public DeploymentSummary GetDeploymentSummary()
		{
			// Returned as it is when no deployment row matches, so both ids keep their default
			// values.
			DeploymentSummary deploymentSummary = new DeploymentSummary();
			try
			{
				// Both columns hold binary ids of the current deployment's service profiles, and
				// either may be NULL.
				const string commandText = "SELECT COREWORKER_SERVICE_PROFILE_ID, TRANS_SERVER_SERVICE_PROFILE_ID FROM DEPLOYMENT WHERE NAME = @DeploymentName";
				DatabaseAccessor accessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand command = accessor.GetSqlStringCommand(commandText);
				
				accessor.AddInParameter(command, "@DeploymentName", DbType.String, ApplicationSettings.DeploymentName);

				using (DatabaseReader reader = accessor.ExecuteReader(command))
				{
					if (reader.Read())
					{
						// A NULL column leaves the id unset instead of reaching the byte[] cast.
						if (!reader.IsDBNull(0))
						{
							// BinaryConverter turns the binary id into the string form used by the
							// model; the delete methods below convert in the other direction with
							// ConvertStringToByte.
							deploymentSummary.CoreWorkerServiceProfileId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						}

						if (!reader.IsDBNull(1))
						{
							deploymentSummary.TransServerServiceProfileId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
						}
					}					
				}
			}
			catch (DbException ex)
			{
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryGetOperationFailure, ex);
			}

			return deploymentSummary;
		}

		/// <summary>
		/// Gets the tenant worker task history settings.
		/// </summary>
		public TenantHistorySettings GetTenantHistorySettings()
		{
			// The defaults from the parameterless constructor are returned when the settings XML
			// is null or empty, or when it has no TenantHistorySettings element.
			TenantHistorySettings tenantHistorySettings = new TenantHistorySettings();
			try
			{
				// Get the datacenter settings xml
				string datacenterServerSettings = this.GetDatacenterServerSettings();
				if (!string.IsNullOrEmpty(datacenterServerSettings))
				{
					XmlDocument datacenterSettingsDocument = new XmlDocument();
					datacenterSettingsDocument.LoadXml(datacenterServerSettings);

					// The '//' path takes the first element with this name at any depth in the
					// settings document.
					XmlNode node = datacenterSettingsDocument.SelectSingleNode("//TenantHistorySettings");

					if (node != null)
					{
						// Only that element's own OuterXml is deserialised, not the whole
						// document.
						tenantHistorySettings = (TenantHistorySettings)XmlConverter.ConvertFromXml(
							node.OuterXml,
							typeof(TenantHistorySettings));
					}
				}
			}
			catch (DbException ex)
			{
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryGetOperationFailure, ex);
			}

			return tenantHistorySettings;
		}

		/// <summary>
		/// Update the tenant history settings.
		/// </summary>
		/// <param name="tenantHistorySettings">tenant history settings.</param>		
		public void UpdateTenantHistorySettings(TenantHistorySettings tenantHistorySettings)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("tenantHistorySettings", tenantHistorySettings);

				// Serialised before the settings are fetched, so a serialisation failure leaves
				// the stored document untouched.
				string tenantHistorySettingsXml = XmlConverter.ToXML(tenantHistorySettings);

				// Get the datacenter settings xml
				string datacenterServerSettings = this.GetDatacenterServerSettings();
				XmlDocument datacenterSettingsDocument = new XmlDocument();
				// Unlike GetTenantHistorySettings, an empty settings string is not skipped here,
				// and LoadXml throws on it.
				datacenterSettingsDocument.LoadXml(datacenterServerSettings);

				// Get the document root element
				XmlElement root = datacenterSettingsDocument.DocumentElement;
				// The serialised settings live inside a TenantHistorySettingsPlaceholder wrapper
				// element. Its whole inner XML is replaced, so fields left out of the new
				// serialisation also disappear from storage.
				if (root.GetElementsByTagName("TenantHistorySettingsPlaceholder").Count > 0)
				{
					// This section already exists so just update it with the new values
					datacenterSettingsDocument.SelectSingleNode("//TenantHistorySettingsPlaceholder").InnerXml =	tenantHistorySettingsXml;
				}
				else
				{
					// Add the TenantHistorySettings node
					XmlElement newElement = datacenterSettingsDocument.CreateElement("TenantHistorySettingsPlaceholder");
					root.AppendChild(newElement);
					// The wrapper is added as the last child of the root, and setting InnerXml
					// parses the serialised fragment as its content.
					newElement.InnerXml = tenantHistorySettingsXml;
				}

				// Update it in the database
				this.UpdateDatacenterServerSettings(datacenterSettingsDocument.OuterXml);
			}
			catch (DbException ex)
			{
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryGetOperationFailure, ex);
			}
		}

		/// <summary>
		/// Inserts an activity history information for the specified tenant.
		/// </summary>
		/// <param name="tenantActivityHistory">The activity history information.</param>		
		public void AddTenantActivityHistory(TenantActivityHistory tenantActivityHistory)
		{
			// Validated outside the try block, so a null argument never reaches the DbException
			// handler below.
			ArgumentValidator.ValidateForNotNull("tenantActivityHistory", tenantActivityHistory);

			try
			{
				// Executing marks the start of an activity, so a new row is inserted. Any other
				// status first updates the existing row and inserts only when the update touched
				// zero rows, for example when a Completed status arrives with no earlier Executing
				// row.
				if (tenantActivityHistory.ActivityStatus == LiveActivityStatus.Executing)
				{
					this.InternalAddTenantActivityHistory(tenantActivityHistory);
				}
				else
				{
					if (this.InternalUpdateTenantActivityHistory(tenantActivityHistory) == 0)
					{
						this.InternalAddTenantActivityHistory(tenantActivityHistory);
					}
				}
			}
			catch (DbException ex)
			{
				// A primary key clash on the Executing insert means the row already exists, so it
				// is updated instead. For other statuses, the same clash from the fallback insert
				// is rethrown. An exception from this retry update is not wrapped.
				if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer) && tenantActivityHistory.ActivityStatus == LiveActivityStatus.Executing)
				{
					this.InternalUpdateTenantActivityHistory(tenantActivityHistory);
				}
				else
				{
                    throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryGetOperationFailure, ex);
				}
			}
		}

        /// <summary>
        /// Inserts or Updates the worker/system task history information for the specified tenant.
        /// </summary>
        /// <param name="workerTask">Instance of WorkerTask</param>
        /// <param name="nextDueDate">Next Due Date</param>     
        public void AddTenantWorkerTaskHistory(WorkerTask workerTask, DateTime? nextDueDate)
        {
            // Checked before the try block, so a null task is never handled as a database error.
            ArgumentValidator.ValidateForNotNull("workerTask", workerTask);
                       
            try
            {
                // Follows the same upsert rule as AddTenantActivityHistory, keyed on
                // WorkerTaskStatus.Executing, with debug logging around each step. nextDueDate is
                // passed unchanged to both the insert helper and the update helper.
                if (workerTask.Status == WorkerTaskStatus.Executing)
                {
                    Logger.LogMessage("Add Worker Task History:  Worker task id : " + workerTask.Identity.Id + ",  Status: " + workerTask.Status.ToString(), LogCategory.Debug);
                    this.InternalAddWorkerTaskHistory(workerTask, nextDueDate);
                    Logger.LogMessage("New record added with :  Worker task id : " + workerTask.Identity.Id + ",  Status: " + workerTask.Status.ToString(), LogCategory.Debug);
                }
                else
                {
                    Logger.LogMessage("Update Worker Task History:  Worker task id : " + workerTask.Identity.Id + ",  Status: " + workerTask.Status.ToString(), LogCategory.Debug);
                    if (this.InternalUpdateWorkerTaskHistory(workerTask, nextDueDate) == 0)
                    {
                        Logger.LogMessage("Update Worker Task History failed with status not found:  Worker task id : " + workerTask.Identity.Id + ",  Status: " + workerTask.Status.ToString(), LogCategory.Debug);
                        Logger.LogMessage("Since update failed, try to add Worker Task History failed with status:  Worker task id : " + workerTask.Identity.Id + ",  Status: " + workerTask.Status.ToString(), LogCategory.Debug);
                        this.InternalAddWorkerTaskHistory(workerTask, nextDueDate);
                    }
                }               
            }
            catch (DbException ex)
            {
                // An Executing insert that hits an existing key falls back to an update. The
                // update's row count is ignored here, and any exception it throws is not wrapped.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer) && workerTask.Status == WorkerTaskStatus.Executing)
                {
                    this.InternalUpdateWorkerTaskHistory(workerTask, nextDueDate);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryGetOperationFailure, ex);
                }
            }
        }
      
        /// <summary>
        /// Deletes the tenant activity history, worker/system task history and user/volume usage history.
        /// </summary>
        /// <param name="tenantHistorySettings">Instance of TenantHistorySettings</param>
        /// <param name="retentionPeriodSystemTaskStartTime">Retention Period System Task Start Time</param>   
        /// <param name="tenantHistoryLogType">Tenant History Log Type</param>  
        /// <param name="deleteTenantHistoryLogs">History Log Type to delete</param>
        public void DeleteTenantHistory(TenantHistorySettings tenantHistorySettings, DateTime retentionPeriodSystemTaskStartTime, ref TenantHistoryLogType tenantHistoryLogType, ref int deleteTenantHistoryLogs)
        {
            // Each call removes at most one batch of 10000 rows per log type. It clears that
            // type's bit in the ref tenantHistoryLogType once a batch removes nothing, so the
            // caller can tell from the flags which types may still have old rows.
            try
            {
                ArgumentValidator.ValidateForNotNull("tenantHistorySettings", tenantHistorySettings);
                // deleteTenantHistoryLogs carries TenantHistoryLogType flags as an int. Any value
                // above zero first runs ClearDownTenantHistory, which may change the flags through
                // ref, and the result is written back so the caller sees it.
                TenantHistoryLogType deleteHistoryLog = (TenantHistoryLogType)deleteTenantHistoryLogs;
                if (deleteHistoryLog > 0)
                {
                    Logger.LogMessage("ClearDown Tenant History Started for logs : " + deleteHistoryLog.ToString(),LogCategory.Debug);
                    this.ClearDownTenantHistory(tenantHistorySettings, ref deleteHistoryLog);
                    deleteTenantHistoryLogs = (int)deleteHistoryLog;
                    Logger.LogMessage("ClearDown Tenant History Completed for logs : " + deleteHistoryLog.ToString(), LogCategory.Debug);
                }
                
                DatabaseAccessor accessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = null;
                string sql = string.Empty;
                // Every cutoff below is derived from retentionPeriodSystemTaskStartTime rather
                // than from this initial value, so repeated calls given the same start time
                // compute the same cutoffs.
                DateTime retentionPeriodDateTime = DateTime.Now;
                int rowsDeleted = 0;
                int rowsDeletedTotal = 0;
                
                // Delete tenant activity history based on retention policy
                if (tenantHistoryLogType.HasFlag(TenantHistoryLogType.AutoActivityLog))
                {
                    // A type is skipped here when its bit is set in deleteHistoryLog, meaning the
                    // clear-down step owns it. With deleteHistoryLog set to None, every requested
                    // type is trimmed.
                    if (deleteHistoryLog == TenantHistoryLogType.None || !deleteHistoryLog.HasFlag(TenantHistoryLogType.AutoActivityLog))
                    {
                        // The cutoff is the start time minus the retention seconds. For example, a
                        // start of 10:00:00 with 86400 seconds gives 10:00:00 on the previous day,
                        // and rows whose SET_TIME is at or before that moment are eligible.
                        retentionPeriodDateTime = retentionPeriodSystemTaskStartTime.AddSeconds(-tenantHistorySettings.AutoActivityHistoryRetentionPeriodInSeconds);

                        Logger.LogMessage("Execution started for auto activity log: ", LogCategory.Debug);
                        Logger.LogMessage("Delete Tenant Auto Activity Hisoty Started for retention period : " + retentionPeriodDateTime.ToString(), LogCategory.Debug);
                        // Only rows with Completed status are removed, so activities that are
                        // still executing are kept however old they are.
                        sql = @"DELETE TOP (@RecordsToDelete) TENANT_ACTIVITY_HISTORY  
                            WHERE 
                            STATUS = @COMPLETED_STATUS 
                            AND SET_TIME <= @RetentionPeriodDateTime";
                        command = accessor.GetSqlStringCommand(sql);
                        command.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                        // TOP (@RecordsToDelete) limits each statement to 10000 rows, which bounds
                        // the work each call does within CommandTimeoutForDatabaseInSeconds.
                        accessor.AddInParameter(command, "@RecordsToDelete", DbType.Int32, 10000);
                        accessor.AddInParameter(command, "@COMPLETED_STATUS", DbType.Int16, (short)LiveActivityStatus.Completed);
                        accessor.AddInParameter(command, "@RetentionPeriodDateTime", DbType.DateTime, retentionPeriodDateTime);
                        rowsDeleted = accessor.ExecuteNonQuery(command);
                        if (rowsDeleted == 0)
                        {
                            // Zero rows means nothing older than the cutoff remains, so the
                            // AutoActivityLog bit is removed from the ref flags. A full batch of
                            // 10000 leaves the bit set so a later call continues.
                            tenantHistoryLogType = tenantHistoryLogType & ~TenantHistoryLogType.AutoActivityLog;
                            Logger.LogMessage("Delete Tenant Auto Activity Hisoty Completed for retention period : " + retentionPeriodDateTime.ToString(), LogCategory.Debug);
                        }
                        
                        rowsDeletedTotal = rowsDeletedTotal + rowsDeleted;
                        Logger.LogMessage("Execution completed for auto activity log: Rows deleted: " + rowsDeleted.ToString(), LogCategory.Debug);
                    }

                }

                // Delete tenant user history based on retention policy
                if (tenantHistoryLogType.HasFlag(TenantHistoryLogType.UserLog))
                {
                    if (deleteHistoryLog == TenantHistoryLogType.None || !deleteHistoryLog.HasFlag(TenantHistoryLogType.UserLog))
                    {
                        // The user log uses its own retention period from
                        // LoggedOnUserCountSettings and follows the same batch and flag-clearing
                        // rule. This DELETE filters only on SET_TIME.
                        retentionPeriodDateTime = retentionPeriodSystemTaskStartTime.AddSeconds(-tenantHistorySettings.LoggedOnUserCountSettings.RetentionPeriodInSeconds);            

                        Logger.LogMessage("Execution started for user activity log:", LogCategory.Debug);
                        Logger.LogMessage("Delete Tenant User Log Hisoty Started for retention period : " + retentionPeriodDateTime.ToString(), LogCategory.Debug);
                        sql = @"DELETE TOP (@RecordsToDelete) FROM LOGGEDON_USER_COUNT  
                               WHERE 
                               SET_TIME <= @RetentionPeriodDateTime";
                        command = accessor.GetSqlStringCommand(sql);
                        command.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                        accessor.AddInParameter(command, "@RecordsToDelete", DbType.Int32, 10000);
                        accessor.AddInParameter(command, "@RetentionPeriodDateTime", DbType.DateTime, retentionPeriodDateTime);
                        rowsDeleted = accessor.ExecuteNonQuery(command);
                        if (rowsDeleted == 0)
                        {
                            tenantHistoryLogType = tenantHistoryLogType & ~TenantHistoryLogType.UserLog;
                            Logger.LogMessage("Delete Tenant User Log Hisoty Completed for retention period : " + retentionPeriodDateTime.ToString(), LogCategory.Debug);
                        }

                        rowsDeletedTotal = rowsDeletedTotal + rowsDeleted;

                        Logger.LogMessage("Execution completed for user activity log: Rows deleted: " + rowsDeleted.ToString(), LogCategory.Debug);
                    }

                }

                // Delete tenant document volume history based on retention policy
                if (tenantHistoryLogType.HasFlag(TenantHistoryLogType.DocumentVolumeLog))
                {
                    if (deleteHistoryLog == TenantHistoryLogType.None || !deleteHistoryLog.HasFlag(TenantHistoryLogType.DocumentVolumeLog))
                    {
                        // Document volume rows use the retention period in
                        // DocumentVolumeUsedSettings, with the same batch limit and flag-clearing
                        // rule as above.
                        retentionPeriodDateTime = retentionPeriodSystemTaskStartTime.AddSeconds(-tenantHistorySettings.DocumentVolumeUsedSettings.RetentionPeriodInSeconds);

                        Logger.LogMessage("Execution started for document volume log: ", LogCategory.Debug);
                        Logger.LogMessage("Delete Tenant Document Volume Hisoty Started for retention period : " + retentionPeriodDateTime.ToString(), LogCategory.Debug);
                        sql = @"DELETE TOP (@RecordsToDelete) FROM DOC_VOLUME_USED  
                               WHERE 
                               SET_TIME <= @RetentionPeriodDateTime";
                        command = accessor.GetSqlStringCommand(sql);
                        command.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                        accessor.AddInParameter(command, "@RecordsToDelete", DbType.Int32, 10000);
                        accessor.AddInParameter(command, "@RetentionPeriodDateTime", DbType.DateTime, retentionPeriodDateTime);
                        rowsDeleted = accessor.ExecuteNonQuery(command);
                        if (rowsDeleted == 0)
                        {
                            tenantHistoryLogType = tenantHistoryLogType & ~TenantHistoryLogType.DocumentVolumeLog;
                            Logger.LogMessage("Delete Tenant Document Volume Hisoty Completed for retention period : " + retentionPeriodDateTime.ToString(), LogCategory.Debug);
                        }

                        rowsDeletedTotal = rowsDeletedTotal + rowsDeleted;

                        Logger.LogMessage("Execution completed for document volume log: Rows deleted: " + rowsDeleted.ToString(), LogCategory.Debug);
                    }

                }

                // Delete system task or worker task history
                if (tenantHistoryLogType.HasFlag(TenantHistoryLogType.WorkerTaskLog))
                {
                    if (deleteHistoryLog == TenantHistoryLogType.None || !deleteHistoryLog.HasFlag(TenantHistoryLogType.WorkerTaskLog))
                    {
                        Logger.LogMessage("Execution started for system tasks log: ", LogCategory.Debug);
                        // System task types and worker task types are trimmed by
                        // DeleteWorkerTaskHistory with separate retention periods, and both calls
                        // share this accessor. Their counts are summed, so the WorkerTaskLog bit
                        // is cleared only when both report zero rows.
                        rowsDeleted = DeleteWorkerTaskHistory(new CoreWorkerTaskTypeCollection().GetSystemTasks(), tenantHistorySettings.SystemTasksRetentionPeriodInSeconds, tenantHistorySettings, retentionPeriodSystemTaskStartTime, accessor);

                        Logger.LogMessage("Execution started for worker tasks log: ", LogCategory.Debug);
                        rowsDeleted = rowsDeleted + DeleteWorkerTaskHistory(new CoreWorkerTaskTypeCollection().GetWorkerTasks(), tenantHistorySettings.WorkerTasksRetentionPeriodInSeconds, tenantHistorySettings, retentionPeriodSystemTaskStartTime, accessor);
                        rowsDeletedTotal = rowsDeletedTotal + rowsDeleted;
                        if (rowsDeleted == 0)
                        {
                            tenantHistoryLogType = tenantHistoryLogType & ~TenantHistoryLogType.WorkerTaskLog;
                            Logger.LogMessage("Delete Tenant Worker/System Task Hisoty Completed. ", LogCategory.Debug);
                        }                        
                    }

                }
                             
                // rowsDeletedTotal adds up only the batches removed in this call, and it is used
                // only for this log line.
                Logger.LogMessage("Total Rows Deleted by retention policy system task : Total Rows deleted: " + rowsDeletedTotal.ToString(), LogCategory.Debug);                                  


            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryGetOperationFailure, ex);
            }
        }

        /// <summary>
        /// Deletes the failed worker task history.
        /// </summary>
        /// <param name="tenantHistorySettings">Instance of tenant history settings.</param>
        public void DeleteTenantFailedWorkerTaskHistory(TenantHistorySettings tenantHistorySettings)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("tenantHistorySettings", tenantHistorySettings);

                DatabaseAccessor accessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);

                // When no task types are configured, nothing is deleted, which also avoids
                // building an empty IN () list, which SQL Server rejects.
                if (tenantHistorySettings.TasksToRecordHistory.Count > 0)
                {                    
                    // build list of worker task type to clear the history below                  
                    List<int> workerTaskTypesToSearch = new List<int>();
                    foreach (TenantWorkerTaskHistorySettings workerTaskHistorycolleciton in tenantHistorySettings.TasksToRecordHistory)                    
                    {
                        // Each TaskType is cast to short and stored as an int, so types 3 and 7
                        // produce the text '3,7', which is placed inside the IN clause.
                        workerTaskTypesToSearch.Add((short)workerTaskHistorycolleciton.TaskType);
                    }
                    string workerTaskTypes = string.Join(",", workerTaskTypesToSearch);

                    // delete history record                   
                    string sql = @"DELETE FROM WORKER_TASK_HISTORY 
                               WHERE 
                               TENANT_CODE = @TenantCode
                               AND ENVIRONMENT_NAME = @EnvironmentName
                               AND TASK_TYPE IN (" + workerTaskTypes + ")";

                    DatabaseCommand command = accessor.GetSqlStringCommand(sql);
                    accessor.AddInParameter(command, "@TenantCode", DbType.String, GlobalSettings.GetTenantCode());                    
                    accessor.AddInParameter(command, "@EnvironmentName", DbType.String, GlobalSettings.GetEnvironmentName());

                    // All matching rows are removed in a single statement, and the affected row
                    // count is discarded.
                    accessor.ExecuteNonQuery(command);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryGetOperationFailure, ex);
            }
        }

		/// <summary>
		/// Deletes the tenant activity history for a job.
		/// </summary>
		/// <param name="jobIdentity">The job identity.</param>
		public void DeleteTenantActivityHistoryForJob(JobIdentity jobIdentity)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

				DatabaseAccessor accessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);
				// Removes every activity row of the job for the current tenant, environment and
				// deployment, across all node ids and embedded process counts.
				string sql = @"DELETE FROM TENANT_ACTIVITY_HISTORY 
                               WHERE 
                               TENANT_CODE = @TenantCode
                               AND ENVIRONMENT_NAME = @EnvironmentName
                               AND DEPLOYMENT_NAME = @DeploymentName
                               AND JOB_ID = @JobId";

				DatabaseCommand command = accessor.GetSqlStringCommand(sql);
				accessor.AddInParameter(command, "@TenantCode", DbType.String, GlobalSettings.GetTenantCode());
                accessor.AddInParameter(command, "@EnvironmentName", DbType.String, GlobalSettings.GetEnvironmentName());
				accessor.AddInParameter(command, "@DeploymentName", DbType.String, ApplicationSettings.DeploymentName);				                            
				// The string job id is converted to bytes to match the binary JOB_ID column.
				accessor.AddInParameter(command, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
				accessor.ExecuteNonQuery(command);
			}
			catch (DbException ex)
			{
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryGetOperationFailure, ex);
			}
		}

		/// <summary>
		/// Deletes the tenant activity history for job activities.
		/// </summary>
		/// <param name="jobActivities">The job activities.</param>
		public void DeleteTenantActivityHistoryForJobActivities(JobActivityIdentityCollection jobActivities)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("jobActivities", jobActivities);

				DatabaseAccessor accessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);

				// Runs one DELETE per activity, each keyed by job id, node id and embedded process
				// count. An empty collection runs no statements, and no transaction is opened here
				// to group them.
				foreach (JobActivityIdentity activityRef in jobActivities)
				{
					string sql = @"DELETE FROM TENANT_ACTIVITY_HISTORY 
                               WHERE 
                               TENANT_CODE = @TenantCode
                               AND ENVIRONMENT_NAME = @EnvironmentName
                               AND DEPLOYMENT_NAME = @DeploymentName
                               AND JOB_ID = @JobId AND NODE_ID = @NodeId AND EMBEDDED_PROCESS_COUNT = @EPC";

					DatabaseCommand command = accessor.GetSqlStringCommand(sql);
					accessor.AddInParameter(command, "@TenantCode", DbType.String, GlobalSettings.GetTenantCode());
					accessor.AddInParameter(command, "@EnvironmentName", DbType.String, GlobalSettings.GetEnvironmentName());
					accessor.AddInParameter(command, "@DeploymentName", DbType.String, ApplicationSettings.DeploymentName);
					accessor.AddInParameter(command, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(activityRef.JobId));
					// NodeId and EmbeddedProcessCount are both sent as Int16 to match the key
					// columns.
					accessor.AddInParameter(command, "@NodeId", DbType.Int16, activityRef.NodeId);
					accessor.AddInParameter(command, "@EPC", DbType.Int16, activityRef.EmbeddedProcessCount);
					accessor.ExecuteNonQuery(command);
				}
			}
			catch (DbException ex)
			{
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryGetOperationFailure, ex);
			}
		}

		/// <summary>
		/// Adds the number of people logged in to the tenant.
		/// </summary>
		/// <param name="userCount">The user count.</param>
		public void AddTenantLoggedOnUserCount(int userCount)
		{			
			try
			{
				// Each call appends a new row and never updates one; SET_TIME is the column that
				// DeleteTenantHistory compares with the user log cutoff.
				const string sql = @"INSERT INTO LOGGEDON_USER_COUNT 
                                           (SET_TIME,
                                            TENANT_CODE,
                                            USER_COUNT,
                                            DEPLOYMENT_NAME, ENVIRONMENT_NAME)
                                           VALUES
                                           (@SetTime, @TenantCode, @UserCount, @Deployment_Name, @Environment_name)";

				DatabaseAccessor accessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand command = accessor.GetSqlStringCommand(sql);

                // The local DateTime.Now is stored, so the cutoff that DeleteTenantHistory derives
                // from its start time must use the same clock for the comparison to match.
                accessor.AddInParameter(command, "@SetTime", DbType.DateTime, DateTime.Now);
                // The tenant, deployment and environment values for this insert come from
                // ApplicationSettings, while the delete methods above read tenant and environment
                // from GlobalSettings.
                accessor.AddInParameter(command, "@TenantCode", DbType.String, ApplicationSettings.TenantCode);				
				accessor.AddInParameter(command, "@UserCount", DbType.Int32, userCount);
				accessor.AddInParameter(command, "@Deployment_Name", DbType.String, ApplicationSettings.DeploymentName);
                accessor.AddInParameter(command, "@Environment_name", DbType.String, ApplicationSettings.EnvironmentName);
				accessor.ExecuteNonQuery(command);				
			}
			catch (DbException ex)
			{
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryGetOperationFailure, ex);
			}
		}						
		#endregion                       
	}
}
