/*
 * Reads and writes service profiles, machine-to-profile assignments and worker task records
 * through a DatabaseAccessor, using one parameterized SQL command per call. SERVICE_PROFILE rows
 * hold each profile as XML produced by XmlConverter, and they use the tenant connection string on
 * multitenant deployments. Machine assignments and worker task data always use
 * MainDBConnectionString. Each public method builds its own accessor and command and binds string
 * ids as binary via BinaryConverter. Most DbExceptions become system exceptions, while key clashes
 * and zero-row results become user exceptions. Machine-level reads share SQL builders and take the
 * refresh interval from the server repository, and worker task queries pick their SQL by task
 * status.
 */
using System;
using System.Globalization;
using System.Data;
using System.Data.Common;

using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Management;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;


namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// This repository class contains all the calls to the managment database that is common across servers.
	/// </summary>
	public class ManagementCommonRepository : BaseRepository, IManagementRepository
	{
        #region Constructors

        /// <summary>
        /// Captures the tenant connection string for this instance. The profile methods prefer it
        /// over MainDBConnectionString whenever ApplicationSettings.IsMultitenantDeployment is
        /// true. MainDBConnectionString is not assigned here.
        /// </summary>
        public ManagementCommonRepository()
        {
            TenantDBConnectionString = ApplicationSettings.TenantDBConnectionString;
        }

		#endregion


        #region AddWorkerTaskHistory

        /// <summary>
        /// Records a finished worker task in WORKER_TASK_HISTORY, always with status Completed and
        /// the current machine name. TakenDateTime must have a value, because reading
        /// Nullable.Value on an empty one throws InvalidOperationException, which the DbException
        /// handler below does not catch. GetWorkerTasks and GetWorkerTaskStats read these rows back
        /// for the Completed status.
        /// </summary>
        public void AddWorkerTaskHistory(WorkerTask workerTask)
        {
            ArgumentValidator.ValidateForNotNull("workerTask", workerTask);

            try
            {
                string sql = @"INSERT INTO WORKER_TASK_HISTORY 
                                           (WORKER_TASK_ID,
                                            SET_TIME,
                                            NAME,
                                            TASK_TYPE,
                                            STATUS,
                                            TIME_SPENT_IN_SECONDS,
                                            PENDING_TIME_IN_SECONDS,
                                            MACHINE_NAME)
                                           VALUES
                                           (@WORKER_TASK_ID,@SET_TIME, @NAME, 
                                            @TASK_TYPE, @STATUS, @TIME_SPENT_IN_SECONDS, @PENDING_TIME_IN_SECONDS,
											@MACHINE_NAME)";

                // Worker task history always goes to the main database, even on multitenant
                // deployments, unlike the service profile methods.
                DatabaseAccessor _databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand _databaseCommand = _databaseAccessor.GetSqlStringCommand(sql);

                // The task's string id is stored as binary; GetWorkerTasks turns it back into a
                // string with BinaryConverter.ConvertByteToString.
                _databaseAccessor.AddInParameter(_databaseCommand, "@WORKER_TASK_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(workerTask.Identity.Id));
                _databaseAccessor.AddInParameter(_databaseCommand, "@SET_TIME", DbType.DateTime, DateTime.Now);
                // NAME holds the task type's enum name rather than a per-task name, and
                // GetWorkerTasks returns this column as the identity name for completed tasks.
                _databaseAccessor.AddInParameter(_databaseCommand, "@NAME", DbType.String, workerTask.TaskType.ToString());
                _databaseAccessor.AddInParameter(_databaseCommand, "@TASK_TYPE", DbType.Int16, workerTask.TaskType);
                _databaseAccessor.AddInParameter(_databaseCommand, "@STATUS", DbType.Int16, WorkerTaskStatus.Completed);
                // Pending time runs from CreatedDateTime to TakenDateTime, and time spent runs
                // from TakenDateTime to now. A task created at 10:00:00, taken at 10:00:30 and
                // finished at 10:02:00 gets 30 seconds pending and 90 seconds spent.
                // GetWorkerTasks later subtracts these from SET_TIME to rebuild the creation and
                // taken times.
                TimeSpan timeSpentInSeconds = DateTime.Now.Subtract(workerTask.TakenDateTime.Value);
                TimeSpan pendingTime = workerTask.TakenDateTime.Value.Subtract(workerTask.CreatedDateTime);
                // TotalSeconds is a double that can carry a fraction, such as 90.4. It is handed
                // to the accessor with an Int32 type, and the stored value is what
                // GenerateSqlForCompletedStatus later averages and compares.
                _databaseAccessor.AddInParameter(_databaseCommand, "@TIME_SPENT_IN_SECONDS", DbType.Int32, timeSpentInSeconds.TotalSeconds);
                _databaseAccessor.AddInParameter(_databaseCommand, "@PENDING_TIME_IN_SECONDS", DbType.Int32, pendingTime.TotalSeconds);
				_databaseAccessor.AddInParameter(_databaseCommand, "@MACHINE_NAME", DbType.String, GlobalSettings.MachineName);
                
                _databaseAccessor.ExecuteNonQuery(_databaseCommand);
            }
            catch (DbException ex)
            {
                // Every DbException is wrapped as a DatabaseException system error. Unlike the
                // profile inserts, constraint violations get no separate user error here.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
            }

            return;
        }

        #endregion


		#region AddCoreWorkerProfile


		/// <summary>
		/// Adds the core worker service profile.
		/// </summary>
		/// <param name="profile">The profile.</param>
		/// <param name="lastModifiedResource">The last modified resource.</param>
		public ServiceProfileIdentity AddCoreWorkerServiceProfile(CoreWorkerServiceProfile profile, ResourceIdentity lastModifiedResource)
		{
			ArgumentValidator.ValidateForNotNull("profile", profile);
			ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);
			
			try
			{
				// Inserts a new SERVICE_PROFILE row whose SETTINGS_XML is the whole profile
				// serialized by XmlConverter. The id must already be set on profile.Identity,
				// because it is converted to binary and stored as given rather than generated. The
				// service type column is fixed to CoreWorkerService, which
				// GetCoreWorkerServiceProfile and GetServiceProfiles filter on.
				string sql =@" INSERT INTO SERVICE_PROFILE 
                                                (ID, NAME, SERVICE_TYPE, SETTINGS_XML, LAST_MODIFIED_BY, LAST_MODIFIED_DATE) 					
            		    		            VALUES 
                                                (@Id, @Name, @ServiceType, @SettingsXml, @LastModifiedBy, @LastModifiedDate)";

				// Service profiles go to the tenant database on multitenant deployments and to the
				// main database otherwise. Every SERVICE_PROFILE read and write in this class
				// makes the same choice, except the machine-profile joins, which use the main
				// connection.
				DatabaseAccessor _databaseAccessor = new DatabaseAccessor(ApplicationSettings.IsMultitenantDeployment == true ? TenantDBConnectionString : MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand _databaseCommand = _databaseAccessor.GetSqlStringCommand(sql);

				_databaseAccessor.AddInParameter(_databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(profile.Identity.Id));
				// The name is trimmed before storing, so later lookups by name must use the
				// trimmed form. A null Name throws NullReferenceException here, which falls
				// outside the DbException handling.
				_databaseAccessor.AddInParameter(_databaseCommand, "@Name", DbType.String, profile.Identity.Name.Trim());
				_databaseAccessor.AddInParameter(_databaseCommand, "@ServiceType", DbType.Int16, ServiceType.CoreWorkerService);
				_databaseAccessor.AddInParameter(_databaseCommand, "@SettingsXml", DbType.String, XmlConverter.ConvertToXml(profile));
				_databaseAccessor.AddInParameter(_databaseCommand, "@LastModifiedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(lastModifiedResource.Id));
				_databaseAccessor.AddInParameter(_databaseCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);

				_databaseAccessor.ExecuteNonQuery(_databaseCommand);

			}
			catch (DbException ex)
			{
				// A primary key or unique constraint violation means the new row clashes with an
				// existing one. That case becomes the ProfileAlreadyExists user error carrying the
				// profile name, and every other database error becomes a system error.
				if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer) || DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.ProfileAlreadyExists, ex, profile.Identity.Name);
				}

				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
			}

			// Returns the caller's own identity object, with its untrimmed name, not a value read
			// back from the database.
			return profile.Identity;
		}


		#endregion


		#region AddTransServerServiceProfile


		/// <summary>
		/// Adds the trans server service profile.
		/// </summary>
		/// <param name="profile">The profile.</param>
		/// <param name="lastModifiedResource">The last modified resource.</param>
		public ServiceProfileIdentity AddTransServerServiceProfile(TransServerServiceProfile profile, ResourceIdentity lastModifiedResource)
		{
			ArgumentValidator.ValidateForNotNull("profile", profile);
			ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);

			try
			{
				// Performs the same insert as AddCoreWorkerServiceProfile, but with service type
				// TransformationService. The parameters are added in a different order, which does
				// not matter because they are bound by name.
				DatabaseAccessor _databaseAccessor = new DatabaseAccessor(ApplicationSettings.IsMultitenantDeployment == true ? TenantDBConnectionString : MainDBConnectionString, DatabaseType.SqlServer);

				string sql = @" INSERT INTO SERVICE_PROFILE 
                                                (ID, NAME, SERVICE_TYPE, SETTINGS_XML, LAST_MODIFIED_BY, LAST_MODIFIED_DATE) 					
            		    		            VALUES 
                                                (@Id, @Name, @ServiceType, @SettingsXml, @LastModifiedBy, @LastModifiedDate)";

				DatabaseCommand _databaseCommand = _databaseAccessor.GetSqlStringCommand(sql);
				
				_databaseAccessor.AddInParameter(_databaseCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(profile.Identity.Id));
				_databaseAccessor.AddInParameter(_databaseCommand, "@Name", DbType.String, profile.Identity.Name.Trim());
				_databaseAccessor.AddInParameter(_databaseCommand, "@ServiceType", DbType.Int16, ServiceType.TransformationService);
				_databaseAccessor.AddInParameter(_databaseCommand, "@SettingsXML", DbType.String, XmlConverter.ConvertToXml(profile));
				_databaseAccessor.AddInParameter(_databaseCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
				_databaseAccessor.AddInParameter(_databaseCommand, "@LastModifiedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(lastModifiedResource.Id));

				_databaseAccessor.ExecuteNonQuery(_databaseCommand);
			}
			catch (DbException ex)
			{
				// Uses the same duplicate handling as the core worker insert: a key clash becomes
				// ProfileAlreadyExists for this name.
				if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer) || DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.ProfileAlreadyExists, ex, profile.Identity.Name);
				}

				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
			}

			return profile.Identity;
		}


		#endregion


		#region AddExportServiceProfile


		/// <summary>
		/// Adds the export service profile.
		/// </summary>
		/// <param name="profile">The profile.</param>
		/// <param name="lastModifiedResource">The last modified resource.</param>
		public ServiceProfileIdentity AddExportServiceProfile(ExportServiceProfile profile, ResourceIdentity lastModifiedResource)
		{
			ArgumentValidator.ValidateForNotNull("profile", profile);
			ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);

			try
			{
				// Like the core and trans server profiles, export profiles go to the tenant database
				// on multitenant deployments. GetExportServiceProfile reads from the same place.
				DatabaseAccessor _databaseAccessor = new DatabaseAccessor(ApplicationSettings.IsMultitenantDeployment == true ? TenantDBConnectionString : MainDBConnectionString, DatabaseType.SqlServer);
				
				// Uses the same insert shape again, with service type ExportService so that
				// GetExportServiceProfile and GetServiceProfiles for that type find the row.
				string sql = @" INSERT INTO SERVICE_PROFILE 
                                                (ID, NAME, SERVICE_TYPE, SETTINGS_XML, LAST_MODIFIED_BY, LAST_MODIFIED_DATE) 					
            		    		            VALUES 
                                                (@Id, @Name, @ServiceType, @SettingsXml, @LastModifiedBy, @LastModifiedDate)";

				DatabaseCommand _databaseCommand = _databaseAccessor.GetSqlStringCommand(sql);

				_databaseAccessor.AddInParameter(_databaseCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(profile.Identity.Id));
				_databaseAccessor.AddInParameter(_databaseCommand, "@Name", DbType.String, profile.Identity.Name.Trim());
				_databaseAccessor.AddInParameter(_databaseCommand, "@ServiceType", DbType.Int16, ServiceType.ExportService);
				_databaseAccessor.AddInParameter(_databaseCommand, "@SettingsXML", DbType.String, XmlConverter.ConvertToXml(profile));
				_databaseAccessor.AddInParameter(_databaseCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
				_databaseAccessor.AddInParameter(_databaseCommand, "@LastModifiedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(lastModifiedResource.Id));

				_databaseAccessor.ExecuteNonQuery(_databaseCommand);
			}
			catch (DbException ex)
			{
				// A key clash on an export profile is reported as ProfileAlreadyExists with the
				// profile name; any other failure becomes a DatabaseException.
				if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer) || DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.ProfileAlreadyExists, ex, profile.Identity.Name);
				}

				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
			}

			return profile.Identity;
		}


		#endregion


		#region SaveMachineServiceProfiles


		/// <summary>
		/// Saves the machine service profiles.
		/// </summary>
		/// <param name="profiles">The profiles.</param>
		/// <param name="lastModifiedResource">The last modified resource.</param>
		public void SaveMachineServiceProfiles(MachineServiceProfileCollection profiles, ResourceIdentity lastModifiedResource)
		{
			// Replaces the machine-to-profile assignment for each machine and service type pair in
			// the collection, always in the main database. For each entry the code validates it,
			// deletes the pair's existing rows, and then inserts a new row only if the entry
			// carries a profile id. An entry with a null identity or an empty id therefore just
			// clears the assignment for its pair.
			ArgumentValidator.ValidateForNotNull("profiles", profiles);
			ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);
			
			try
			{
				foreach (MachineServiceProfile profile in profiles)
				{
					// MachineId and ServiceType must both be positive, or InValidProfileSaveInfo
					// is raised. The check runs inside the loop, so a bad entry at position three
					// stops processing after entries one and two have already been written.
					if (profile.MachineId <= 0 || profile.ServiceType <= 0)
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.InValidProfileSaveInfo, null);
					}


					//Delete the existing ones
					DeleteExistingMachineServiceProfiles(profile);

					//Save new ones
					if (profile.Identity != null && !String.IsNullOrEmpty(profile.Identity.Id))
					{
						// Inserts one MACHINE_SERVICE_PROFILE row linking the machine and service
						// type to the profile id. The delete above clears the pair first, so a
						// collection holding the same pair twice ends with only the later entry's
						// profile.
						string sql =@" INSERT INTO MACHINE_SERVICE_PROFILE 
                                                (MACHINE_ID, SERVICE_TYPE, PROFILE_ID, LAST_MODIFIED_BY, LAST_MODIFIED_DATE) 					
            		    		            VALUES 
                                                (@MachineId, @ServiceType, @ProfileId, @LastModifiedBy, @LastModifiedDate)";

						DatabaseAccessor _databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
						DatabaseCommand _databaseCommand = _databaseAccessor.GetSqlStringCommand(sql);

						_databaseAccessor.AddInParameter(_databaseCommand, "@MachineId", DbType.Int16, profile.MachineId);
						_databaseAccessor.AddInParameter(_databaseCommand, "@ServiceType", DbType.Int16, profile.ServiceType);
						_databaseAccessor.AddInParameter(_databaseCommand, "@ProfileId", DbType.Binary, BinaryConverter.ConvertStringToByte(profile.Identity.Id));
						_databaseAccessor.AddInParameter(_databaseCommand, "@LastModifiedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(lastModifiedResource.Id));
						_databaseAccessor.AddInParameter(_databaseCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);

						_databaseAccessor.ExecuteNonQuery(_databaseCommand);
					
					}

				}

			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
			}
		}


		/// <summary>
		/// Deletes the machine service profile for this profile.
		/// </summary>
		/// <param name="profile">The profile.</param>
		private void DeleteExistingMachineServiceProfiles(MachineServiceProfile profile)
		{
			// Removes every assignment row for the profile's machine and service type, whichever
			// profile it pointed to. Because of this, the insert that follows in
			// SaveMachineServiceProfiles leaves one row for the pair.
			ArgumentValidator.ValidateForNotNull("profile", profile);

			try
			{
				DatabaseAccessor _databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				// DELETE without FROM is valid T-SQL. When no rows match, there is no error, so a
				// first-time assignment passes through.
				string sql = @"DELETE MACHINE_SERVICE_PROFILE WHERE MACHINE_ID = @MachineId AND SERVICE_TYPE = @ServiceType";

				DatabaseCommand _databaseCommand = _databaseAccessor.GetSqlStringCommand(sql);
				_databaseAccessor.AddInParameter(_databaseCommand, "@MachineId", DbType.Int16, profile.MachineId);
				_databaseAccessor.AddInParameter(_databaseCommand, "@ServiceType", DbType.Int16, profile.ServiceType);
				_databaseAccessor.ExecuteNonQuery(_databaseCommand);
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
			}
		}

		#endregion


        #region DeleteWorkerTaskHistory

        /// <summary>
        /// Purges history rows older than each task type's retention period, running one DELETE per
        /// settings entry so each task type keeps its own limit. Age is measured with the database
        /// server's GETDATE() against SET_TIME, which AddWorkerTaskHistory writes from the
        /// application's DateTime.Now. With RetentionPeriodInSeconds 86400, a row set 25 hours ago
        /// gives a DATEDIFF of 90000 and is deleted, while a row exactly 86400 seconds old is kept.
        /// </summary>
        public void DeleteWorkerTaskHistory(WorkerTaskHistorySettingsCollection workerTaskHistorySettings)
        {
            ArgumentValidator.ValidateForNotNull("retentionPolicyDuration", workerTaskHistorySettings);

            try
            {
                foreach (WorkerTaskHistorySettings settings in workerTaskHistorySettings)
                {
                    DatabaseAccessor _databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                    string sql = @"DELETE FROM WORKER_TASK_HISTORY 
                                    WHERE 
                                    DATEDIFF(second, SET_TIME, GETDATE()) > @RETENTION_PERIOD 
                                    AND TASK_TYPE = @TASKTYPE";

                    DatabaseCommand _databaseCommand = _databaseAccessor.GetSqlStringCommand(sql);
                    // The retention is bound as Int64 while DATEDIFF in seconds yields an int; SQL
                    // Server widens the int to bigint for the comparison.
                    _databaseAccessor.AddInParameter(_databaseCommand, "@RETENTION_PERIOD", DbType.Int64, settings.RetentionPeriodInSeconds);
                    // The task type is cast to short to match the Int16 TASK_TYPE written by
                    // AddWorkerTaskHistory. An empty settings collection runs no command and
                    // deletes nothing.
                    _databaseAccessor.AddInParameter(_databaseCommand, "@TASKTYPE", DbType.Int16, (short)settings.TaskType);
                    _databaseAccessor.ExecuteNonQuery(_databaseCommand);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
            }
        }
        #endregion

        #region DeleteServiceProfile


		/// <summary>
		/// Deletes the service profile.
		/// </summary>
		/// <param name="identity">The identity.</param>
		public void DeleteServiceProfile(ServiceProfileIdentity identity)
		{
			// Deletes a service profile by id when identity.Id is set, and by name otherwise. The
			// same IsNullOrEmpty test picks both the SQL text and the parameter below, so the two
			// checks must stay in step. Deleting by name applies no SERVICE_TYPE condition, so it
			// removes every row with that name across all service types.
			ArgumentValidator.ValidateForNotNull("identity", identity);
			String sql = String.Empty;

			try
			{
				DatabaseAccessor _databaseAccessor = new DatabaseAccessor(ApplicationSettings.IsMultitenantDeployment == true ? TenantDBConnectionString : MainDBConnectionString, DatabaseType.SqlServer);
				if (String.IsNullOrEmpty(identity.Id))
				{
					sql = "DELETE SERVICE_PROFILE WHERE NAME = @ServiceProfileName ";
				}
				else
				{
					sql = "DELETE SERVICE_PROFILE WHERE ID = @ServiceProfileId ";
				}

				DatabaseCommand _databaseCommand = _databaseAccessor.GetSqlStringCommand(sql);

				if (String.IsNullOrEmpty(identity.Id))
				{
					_databaseAccessor.AddInParameter(_databaseCommand, "@ServiceProfileName", DbType.String, identity.Name);
				}
				else
				{
					_databaseAccessor.AddInParameter(_databaseCommand, "@ServiceProfileId", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));
				}

				// The accessor's result is taken as the affected row count. Zero means nothing
				// matched, which is reported as the ProfileNotFound user error instead of
				// returning normally.
				if (_databaseAccessor.ExecuteNonQuery(_databaseCommand) == 0)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.ProfileNotFound, null);
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
			}
		}


		#endregion

        #region GetWorkerTaskStats

        public WorkerTaskStats GetWorkerTaskStats(WorkerTaskStatsFilter filter)
        {
            // Computes count, duration and pending-time aggregates for worker tasks of one status.
            // Active, Failed, Taken and Upgrade tasks are read live from WORKER_TASK, and
            // Completed tasks from WORKER_TASK_HISTORY. A builder produces the SELECT and FROM,
            // and this method appends the status, task type and optional machine filters. Database
            // errors are not caught in this method, so they reach the caller as thrown.
            WorkerTaskStats workerTaskStats = new WorkerTaskStats();
            ArgumentValidator.ValidateForNotNull("filter", filter);

            DatabaseAccessor _databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            String sql = String.Empty;

            // The status picks both the source and the meaning of the numbers. For open tasks, the
            // times run up to the database's current time; for completed tasks, they are the
            // stored seconds.
            if(filter.Status == WorkerTaskStatus.Active || filter.Status == WorkerTaskStatus.Failed)
            {
                sql = GenerateSqlForActiveFailedStatus(filter);
            }
            else if (filter.Status == WorkerTaskStatus.Taken || filter.Status == WorkerTaskStatus.Upgrade)
            {
                sql = GenerateSqlForTakenUpgradeStatus(filter);
            }
            else if (filter.Status == WorkerTaskStatus.Completed)
            {
                sql = GenerateSqlForCompletedStatus(filter);
            }

            // The WHERE clause applies to whichever table the builder selected. History rows
            // always carry STATUS Completed, since AddWorkerTaskHistory writes only that value.
            sql = sql + " WHERE STATUS = @Status";
            // The task types come back as text that is placed directly inside the IN list. An
            // empty result means the filter's task type maps to nothing, and the method stops with
            // InvalidWorkerTaskType before any query runs.
            String taskTypes = Core.Model.Enumerations.Enums.GetWorkerTaskTypes(filter.TaskType);
            if (String.IsNullOrEmpty(taskTypes))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidWorkerTaskType, null);
            }
            sql = sql + " AND TASK_TYPE in (" + taskTypes + ")";
            // MACHINE_NAME is filtered only when a name is given. The matching parameter is added
            // below under the same test, so the SQL text and its parameters stay aligned.
            if (!String.IsNullOrEmpty(filter.MachineName))
            {
                sql = sql + " AND MACHINE_NAME= @MachineName";
            }
            DatabaseCommand _databaseCommand = _databaseAccessor.GetSqlStringCommand(sql.ToString());
            // The status enum is converted to its numeric value to match the Int16 STATUS column.
            _databaseAccessor.AddInParameter(_databaseCommand, "@Status", DbType.Int16, Convert.ToInt16(filter.Status, CultureInfo.InvariantCulture));
            if (!String.IsNullOrEmpty(filter.MachineName))
            {
                _databaseAccessor.AddInParameter(_databaseCommand, "@MachineName", DbType.String, filter.MachineName);
            }
            // When the SELECT list holds any aggregate and there is no GROUP BY, the query returns
            // exactly one row. The loop then runs once and fills the stats object.
            using (DatabaseReader _databaseReader = _databaseAccessor.ExecuteReader(_databaseCommand))
            {
                while (_databaseReader.Read())
                {
                    // Each value is read only when its flag is set, because the builders leave
                    // unrequested columns out of the query. The NULL checks cover empty groups,
                    // where AVG, MIN and MAX yield NULL, and also the placeholder duration columns
                    // of the Active/Failed query.
                    if (filter.GetCount)
                    {
                        workerTaskStats.Count = Convert.ToInt32(_databaseReader.GetColumnValue("COUNT"), CultureInfo.InvariantCulture);
                    }
                    if (filter.GetAverageDuration && !_databaseReader.IsDBNull("AVERAGEDURATION"))
                    {
                        workerTaskStats.AverageDuration = new TimePeriod(Convert.ToInt32(_databaseReader.GetColumnValue("AVERAGEDURATION"), CultureInfo.InvariantCulture));
                    }
                    if (filter.GetMinDuration && !_databaseReader.IsDBNull("MINDURATION"))
                    {
                        workerTaskStats.MinDuration = new TimePeriod(Convert.ToInt32(_databaseReader.GetColumnValue("MINDURATION"), CultureInfo.InvariantCulture));
                    }
                    if (filter.GetMaxDuration && !_databaseReader.IsDBNull("MAXDURATION"))
                    {
                        workerTaskStats.MaxDuration = new TimePeriod(Convert.ToInt32(_databaseReader.GetColumnValue("MAXDURATION"), CultureInfo.InvariantCulture));
                    }
                    if (filter.GetAveragePendingTime && !_databaseReader.IsDBNull("AVERAGEPENDINGTIME"))
                    {
                        // Convert.ToInt32 accepts the BIGINT average produced by the Active/Failed
                        // query as long as it fits an int; a larger value throws
                        // OverflowException.
                        workerTaskStats.AveragePendingTime = new TimePeriod(Convert.ToInt32(_databaseReader.GetColumnValue("AVERAGEPENDINGTIME"), CultureInfo.InvariantCulture));
                    }
                    if (filter.GetMinPendingTime && !_databaseReader.IsDBNull("MINPENDINGTIME"))
                    {
                        workerTaskStats.MinPendingTime = new TimePeriod(Convert.ToInt32(_databaseReader.GetColumnValue("MINPENDINGTIME"), CultureInfo.InvariantCulture));
                    }
                    if (filter.GetMaxPendingTime && !_databaseReader.IsDBNull("MAXPENDINGTIME"))
                    {
                        workerTaskStats.MaxPendingTime = new TimePeriod(Convert.ToInt32(_databaseReader.GetColumnValue("MAXPENDINGTIME"), CultureInfo.InvariantCulture));
                    }

                }
            }

            return workerTaskStats;
        }


        #endregion


        #region GetWorkerTasks

        public WorkerTaskDetailsCollection GetWorkerTasks(WorkerTasksFilter filter)
        {
            // Lists individual worker tasks of one status with their created, taken and completed
            // times. It uses the same status split, task type check and machine filter as
            // GetWorkerTaskStats and does not catch database errors either. Each SELECT returns
            // five columns in the same order (id, name, created, taken, completed), with NULL
            // placeholders where a status has no such time, so the reader can use fixed positions.
            WorkerTaskDetailsCollection workerTasks = new WorkerTaskDetailsCollection();
            ArgumentValidator.ValidateForNotNull("filter", filter);

            DatabaseAccessor _databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            String sql = String.Empty;

            if (filter.Status == WorkerTaskStatus.Active || filter.Status == WorkerTaskStatus.Failed)
            {
                sql = "SELECT ID, NAME, CREATED_DATE_TIME, null, null FROM WORKER_TASK WITH (NOLOCK)";
            }
            else if (filter.Status == WorkerTaskStatus.Taken || filter.Status == WorkerTaskStatus.Upgrade)
            {
                sql = "SELECT ID, NAME, CREATED_DATE_TIME, TAKEN_DATE_TIME, null FROM WORKER_TASK WITH (NOLOCK)";
            }
            else if (filter.Status == WorkerTaskStatus.Completed)
            {
                // History rows keep no creation or taken time, so both are rebuilt from SET_TIME
                // and the stored seconds. With SET_TIME 10:02:00, TIME_SPENT_IN_SECONDS 90 and
                // PENDING_TIME_IN_SECONDS 30, created comes out as 10:00:00 and taken as 10:00:30,
                // matching how AddWorkerTaskHistory split them. SET_TIME itself serves as the
                // completion time.
                sql = @"SELECT WORKER_TASK_ID, NAME,  DATEADD(S,-(TIME_SPENT_IN_SECONDS+PENDING_TIME_IN_SECONDS),SET_TIME) , 
                        DATEADD(S,-TIME_SPENT_IN_SECONDS,SET_TIME),
                        SET_TIME FROM WORKER_TASK_HISTORY WITH (NOLOCK)";
            }

            sql = sql + " WHERE STATUS = @Status";
            String taskTypes = Core.Model.Enumerations.Enums.GetWorkerTaskTypes(filter.TaskType);
            if (String.IsNullOrEmpty(taskTypes))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidWorkerTaskType, null);
            }
            sql = sql + " AND TASK_TYPE in (" + taskTypes + ")";
            if (!String.IsNullOrEmpty(filter.MachineName))
            {
                sql = sql + " AND MACHINE_NAME= @MachineName";
            }
            DatabaseCommand _databaseCommand = _databaseAccessor.GetSqlStringCommand(sql.ToString());
            _databaseAccessor.AddInParameter(_databaseCommand, "@Status", DbType.Int16, Convert.ToInt16(filter.Status, CultureInfo.InvariantCulture));
            if (!String.IsNullOrEmpty(filter.MachineName))
            {
                _databaseAccessor.AddInParameter(_databaseCommand, "@MachineName", DbType.String, filter.MachineName);
            }
            using (DatabaseReader _databaseReader = _databaseAccessor.ExecuteReader(_databaseCommand))
            {
                while (_databaseReader.Read())
                {
                    WorkerTaskDetails workerTaskDetails = new WorkerTaskDetails();
                    workerTaskDetails.WorkerTaskIdentity = new WorkerTaskIdentity();
                    // Column 0 is ID or WORKER_TASK_ID depending on the table. Both are binary and
                    // are converted back to the string id form that callers use.
                    workerTaskDetails.WorkerTaskIdentity.Id =  BinaryConverter.ConvertByteToString((Byte[])_databaseReader.GetColumnValue(0));
                    workerTaskDetails.WorkerTaskIdentity.Name = Convert.ToString(_databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    // Only the columns that the chosen SELECT fills with real times are read; the
                    // others are set to null, in line with the placeholders in the query.
                    if (filter.Status == WorkerTaskStatus.Active || filter.Status == WorkerTaskStatus.Failed)
                    {
                        workerTaskDetails.CreatedDateTime = Convert.ToDateTime(_databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        workerTaskDetails.CompletedDateTime = null;
                        workerTaskDetails.TakenDateTime = null;
                    }
                    else if (filter.Status == WorkerTaskStatus.Taken || filter.Status == WorkerTaskStatus.Upgrade)
                    {
                        workerTaskDetails.CreatedDateTime = Convert.ToDateTime(_databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        workerTaskDetails.TakenDateTime = Convert.ToDateTime(_databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        workerTaskDetails.CompletedDateTime = null;
                    }
                    else if (filter.Status == WorkerTaskStatus.Completed)
                    {
                        workerTaskDetails.CreatedDateTime = Convert.ToDateTime(_databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        workerTaskDetails.TakenDateTime = Convert.ToDateTime(_databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        workerTaskDetails.CompletedDateTime = Convert.ToDateTime(_databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                    }
                        workerTasks.Add(workerTaskDetails);
                }
            }

            return workerTasks;
        }


        #endregion

		
		#region GetServiceProfiles


		/// <summary>
		/// Gets the service profiles.
		/// </summary>
		/// <param name="filter">The filter.</param>
		public ServiceProfileSummaryCollection GetServiceProfiles(ServiceProfileFilter filter)
		{
			// Returns the id and name of every profile of the filter's service type without
			// loading any settings XML. An empty collection comes back when nothing matches.
			ArgumentValidator.ValidateForNotNull("filter", filter);
			ServiceProfileSummaryCollection summaries = new ServiceProfileSummaryCollection();

			try
			{
				DatabaseAccessor _databaseAccessor = new DatabaseAccessor(ApplicationSettings.IsMultitenantDeployment == true ? TenantDBConnectionString : MainDBConnectionString, DatabaseType.SqlServer);

				string sql = @"SELECT ID, NAME FROM SERVICE_PROFILE WHERE
                            SERVICE_TYPE = @ServiceType";

				DatabaseCommand _databaseCommand = _databaseAccessor.GetSqlStringCommand(sql);
				_databaseAccessor.AddInParameter(_databaseCommand, "@ServiceType", DbType.Int16, filter.ServiceType);

				using (DatabaseReader _databaseReader = _databaseAccessor.ExecuteReader(_databaseCommand))
				{
					while (_databaseReader.Read())
					{
						ServiceProfileSummary summary = new ServiceProfileSummary();
						summary.Identity = new ServiceProfileIdentity();
						summary.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])_databaseReader.GetColumnValue(0));
						summary.Identity.Name = Convert.ToString(_databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						// The service type is copied from the filter rather than read, because the
						// query selects only ID and NAME and every row already matches that type.
						summary.ServiceType = (short)filter.ServiceType;
						summaries.Add(summary);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
			}

			return summaries;
		}


		#endregion


		#region GetCoreWorkerServiceProfile


		/// <summary>
		/// Gets the core worker service profile.
		/// </summary>
		/// <param name="identity">The identity.</param>
		public CoreWorkerServiceProfile GetCoreWorkerServiceProfile(ServiceProfileIdentity identity)
		{
			// Loads one core worker profile by id, or by name when the identity has no id, and
			// throws ProfileNotFound when no row of this service type matches. The stored XML, if
			// present, replaces the default object entirely. The identity is then rewritten so
			// that the id and name combine the request with the row.
			ArgumentValidator.ValidateForNotNull("identity", identity);
			CoreWorkerServiceProfile profile = new CoreWorkerServiceProfile();
			profile.Identity = new ServiceProfileIdentity(); 
			string sql = String.Empty;

			try
			{
				profile.Identity.Id = identity.Id;

				DatabaseAccessor _databaseAccessor = new DatabaseAccessor(ApplicationSettings.IsMultitenantDeployment == true ? TenantDBConnectionString : MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand _databaseCommand;

				// GenerateGetProfileSql supplies the SQL and the @Id or @NAME parameter.
				// @ServiceType is added next because both of its queries use it.
				GenerateGetProfileSql(identity, profile.Identity.Id, out sql, _databaseAccessor, out _databaseCommand);

				_databaseAccessor.AddInParameter(_databaseCommand, "@ServiceType", DbType.Int16, ServiceType.CoreWorkerService);

				using (DatabaseReader _databaseReader = _databaseAccessor.ExecuteReader(_databaseCommand))
				{
					if (_databaseReader.Read())
					{
						String xmlString = null;
						// A NULL or blank SETTINGS_XML keeps the default profile created above, so
						// a row without settings still yields a profile with its identity filled
						// in.
						if (!_databaseReader.IsDBNull(1))
						{
							xmlString = Convert.ToString(_databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
							if (!String.IsNullOrEmpty(xmlString))
							{
								profile = (CoreWorkerServiceProfile)XmlConverter.ConvertFromXml(xmlString, typeof(CoreWorkerServiceProfile));
							}
						}
						// Column 0 means different things in the two lookup modes: searching by
						// name selects ID, and searching by id selects NAME. A request for name
						// Default with no id gets its id from the row's binary ID. A request by id
						// gets its name from the row, and TrimEnd with an empty array strips
						// trailing whitespace from it.
						if (String.IsNullOrEmpty(identity.Id))
						{
							profile.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])_databaseReader.GetColumnValue(0));
							profile.Identity.Name = identity.Name;
						}
						else
						{
							profile.Identity.Id = identity.Id;
							profile.Identity.Name = Convert.ToString(_databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture).TrimEnd(new char[] { });
						}
					}
					else
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.ProfileNotFound, null);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
			}

			return profile;
		}


		#endregion


		#region GetExportServiceProfile


		/// <summary>
		/// Gets the export service profile.
		/// </summary>
		/// <param name="identity">The identity.</param>
		public ExportServiceProfile GetExportServiceProfile(ServiceProfileIdentity identity)
		{
			// Performs the same lookup as GetCoreWorkerServiceProfile for service type
			// ExportService. It returns a deserialized ExportServiceProfile, or throws
			// ProfileNotFound when no row matches.
			ArgumentValidator.ValidateForNotNull("identity", identity);
			ExportServiceProfile profile = new ExportServiceProfile();
			profile.Identity = new ServiceProfileIdentity();
			string sql = String.Empty;

			try
			{
				profile.Identity.Id = identity.Id;

				DatabaseAccessor _databaseAccessor = new DatabaseAccessor(ApplicationSettings.IsMultitenantDeployment == true ? TenantDBConnectionString : MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand _databaseCommand;
				
				GenerateGetProfileSql(identity, profile.Identity.Id, out sql, _databaseAccessor, out _databaseCommand);
				
				_databaseAccessor.AddInParameter(_databaseCommand, "@ServiceType", DbType.Int16, ServiceType.ExportService);

				using (DatabaseReader _databaseReader = _databaseAccessor.ExecuteReader(_databaseCommand))
				{
					if (_databaseReader.Read())
					{
						String xmlString = null;

						// A value that is empty after trimming keeps the default profile created
						// above instead of deserializing.
						xmlString = Convert.ToString(_databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
						if (!String.IsNullOrEmpty(xmlString))
						{
							profile = (ExportServiceProfile)XmlConverter.ConvertFromXml(xmlString, typeof(ExportServiceProfile));
						}

						// As in the other profile reads, a lookup by name takes the id from column
						// 0, and a lookup by id takes the name from column 0.
						if (String.IsNullOrEmpty(identity.Id))
						{
							profile.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])_databaseReader.GetColumnValue(0));
							profile.Identity.Name = identity.Name;
						}
						else
						{
							profile.Identity.Id = identity.Id;
							profile.Identity.Name = Convert.ToString(_databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture).TrimEnd(new char[] { });
						}
					}
					else
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.ProfileNotFound, null);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
			}

			return profile;
		}


		#endregion


		#region GetTransServerServiceProfile


		/// <summary>
		/// Gets the trans server service profile.
		/// </summary>
		/// <param name="identity">The identity.</param>
		public TransServerServiceProfile GetTransServerServiceProfile(ServiceProfileIdentity identity)
		{
			// Performs the same lookup as GetCoreWorkerServiceProfile for service type
			// TransformationService, with the same name-or-id switch and the same ProfileNotFound
			// result when nothing matches.
			ArgumentValidator.ValidateForNotNull("identity", identity);
			TransServerServiceProfile profile = new TransServerServiceProfile();
			profile.Identity = new ServiceProfileIdentity();
			string sql = String.Empty;

			try
			{
				profile.Identity.Id = identity.Id;

				DatabaseAccessor _databaseAccessor = new DatabaseAccessor(ApplicationSettings.IsMultitenantDeployment == true ? TenantDBConnectionString : MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand _databaseCommand;

				GenerateGetProfileSql(identity, profile.Identity.Id, out sql, _databaseAccessor, out _databaseCommand);

				_databaseAccessor.AddInParameter(_databaseCommand, "@ServiceType", DbType.Int16, ServiceType.TransformationService);

				using (DatabaseReader _databaseReader = _databaseAccessor.ExecuteReader(_databaseCommand))
				{
					if (_databaseReader.Read())
					{
						String xmlString = null;
						// SETTINGS_XML is trimmed before the emptiness test, so a whitespace-only
						// value keeps the default TransServerServiceProfile.
						xmlString = Convert.ToString(_databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
						if (!String.IsNullOrEmpty(xmlString))
						{
							profile = (TransServerServiceProfile)XmlConverter.ConvertFromXml(xmlString, typeof(TransServerServiceProfile));
						}
						if (String.IsNullOrEmpty(identity.Id))
						{
							profile.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])_databaseReader.GetColumnValue(0));
							profile.Identity.Name = identity.Name;
						}
						else
						{
							profile.Identity.Id = identity.Id;
							profile.Identity.Name = Convert.ToString(_databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture).TrimEnd(new char[] { });
						}
					}
					else
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.ProfileNotFound, null);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
			}

			return profile;
		}


		#endregion


		#region GetMachineServiceProfiles


		/// <summary>
		/// Gets the machine service profiles.
		/// </summary>
		/// <param name="filter">The filter.</param>
		public MachineServiceProfileCollection GetMachineServiceProfiles(MachineServiceProfileFilter filter)
		{
			// Lists machine-to-profile assignments joined with each machine's name and its
			// profile's name. A null filter returns every assignment; otherwise the filter narrows
			// the list by machine id, service type or both.
			MachineServiceProfileCollection profiles = new MachineServiceProfileCollection();

			try
			{
				DatabaseAccessor _databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				
				string sql = @"SELECT MACHINE_SERVICE_PROFILE.MACHINE_ID, MACHINE_SERVICE_PROFILE.SERVICE_TYPE, PROFILE_ID, MACHINE_NAMES.MACHINE_NAME, 
                                SERVICE_PROFILE.NAME FROM MACHINE_SERVICE_PROFILE 
                            JOIN MACHINE_NAMES ON MACHINE_NAMES.MACHINE_ID = MACHINE_SERVICE_PROFILE.MACHINE_ID AND 
                            MACHINE_NAMES.SERVICE_TYPE = MACHINE_SERVICE_PROFILE.SERVICE_TYPE
							JOIN SERVICE_PROFILE ON SERVICE_PROFILE.ID = MACHINE_SERVICE_PROFILE.PROFILE_ID";

				//Generate SQL based on filters
				if (filter != null && filter.ServiceType == ServiceType.ALL && filter.MachineId > 0)
				{
					// ServiceType.ALL with a positive machine id selects every service type on
					// that machine.
					sql += " WHERE MACHINE_SERVICE_PROFILE.MACHINE_ID = @MachineId";
				}
				else if (filter != null && filter.ServiceType != ServiceType.ALL && filter.MachineId <= 0)
				{
					// A specific service type with no positive machine id lists that type across
					// all machines.
					sql += " WHERE MACHINE_SERVICE_PROFILE.SERVICE_TYPE = @ServiceType";
				}
				else if (filter != null && filter.ServiceType > 0 && filter.MachineId > 0)
				{
					// This branch is reached only when the type is not ALL and the machine id is
					// positive, because the first two branches take the other pairs. Any remaining
					// combination, such as ALL with machine id 0, adds no WHERE and lists
					// everything.
					sql += " WHERE MACHINE_SERVICE_PROFILE.MACHINE_ID = @MachineId AND  MACHINE_SERVICE_PROFILE.SERVICE_TYPE = @ServiceType";
				}

				DatabaseCommand _databaseCommand = _databaseAccessor.GetSqlStringCommand(sql);

				// The parameter checks repeat the SQL conditions so that each placeholder in the
				// chosen text receives its value.
				if (filter != null && filter.ServiceType != ServiceType.ALL && filter.MachineId <= 0)
				{
					_databaseAccessor.AddInParameter(_databaseCommand, "@ServiceType", DbType.Int16, filter.ServiceType);
				}
				else if (filter != null && filter.ServiceType == ServiceType.ALL && filter.MachineId > 0)
				{
					_databaseAccessor.AddInParameter(_databaseCommand, "@MachineId", DbType.Int16, filter.MachineId);
				}
				
				if (filter != null && filter.ServiceType > 0 && filter.MachineId > 0)
				{
					_databaseAccessor.AddInParameter(_databaseCommand, "@ServiceType", DbType.Int16, filter.ServiceType);
					_databaseAccessor.AddInParameter(_databaseCommand, "@MachineId", DbType.Int16, filter.MachineId);
				}

				using (DatabaseReader _databaseReader = _databaseAccessor.ExecuteReader(_databaseCommand))
				{
					while (_databaseReader.Read())
					{
						MachineServiceProfile profile = new MachineServiceProfile();
						// The columns follow the SELECT order: machine id, service type, profile
						// id, machine name, profile name. The machine name is trimmed of trailing
						// whitespace.
						profile.MachineId = Convert.ToInt32(_databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
						profile.ServiceType = (ServiceType)Convert.ToInt16(_databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						profile.Identity = new ServiceProfileIdentity();
						profile.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])_databaseReader.GetColumnValue(2));
						profile.MachineName = Convert.ToString(_databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture).TrimEnd(new char[] { });
						profile.Identity.Name = Convert.ToString(_databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
						profiles.Add(profile);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
			}

			return profiles;
		}

		
		#endregion


		#region GetMachineCoreWorkerServiceProfile


		/// <summary>
		/// Gets the machine core worker service profile.
		/// </summary>
		/// <param name="machineName">Name of the machine.</param>
		public MachineCoreWorkerServiceProfile GetMachineCoreWorkerServiceProfile(string machineName)
		{
			// Returns the core worker profile assigned to the named machine, together with its
			// last modified date and the server's refresh interval. Unlike the profile-by-id
			// reads, a machine with no assignment is not an error. In that case Profile is set to
			// null and the refresh interval is still filled in.
			ArgumentValidator.ValidateForNotNull("machineName", machineName);
			MachineCoreWorkerServiceProfile profile = new MachineCoreWorkerServiceProfile();

			string sql = String.Empty;
			try
			{
				DatabaseAccessor _databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand _databaseCommand;
				
				// The shared query needs @MachineName and @ServiceType, which are added right
				// after. It joins MACHINE_NAMES on both machine id and service type, so the name
				// must be registered for this service type to match.
				GenerateGetMachineServiceProfileSql(out sql, _databaseAccessor, out _databaseCommand);
				
				_databaseAccessor.AddInParameter(_databaseCommand, "@MachineName", DbType.String, machineName);
				_databaseAccessor.AddInParameter(_databaseCommand, "@ServiceType", DbType.Int16, ServiceType.CoreWorkerService);

				using (DatabaseReader _databaseReader = _databaseAccessor.ExecuteReader(_databaseCommand))
				{
					if (_databaseReader.Read())
					{
						String xmlString = null;
						// LastModifiedDate is set only when SETTINGS_XML is non-NULL, and Profile
						// only when the trimmed XML is non-empty. A row with blank XML therefore
						// yields a date but leaves Profile unset.
						if (!_databaseReader.IsDBNull(1))
						{
							xmlString = Convert.ToString(_databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
							if (!String.IsNullOrEmpty(xmlString))
							{
								profile.Profile = (CoreWorkerServiceProfile)XmlConverter.ConvertFromXml(xmlString, typeof(CoreWorkerServiceProfile));
							}
							profile.LastModifiedDate = Convert.ToDateTime(_databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						}
					}
					else
					{
						profile.Profile = null;
					}

					// The refresh interval is read from server settings on every call, including
					// calls where no assignment was found, which adds a second repository call per
					// request.
					profile.ServiceProfileRefreshInSeconds = GetServiceProfileRefreshInSeconds();
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
			}

			return profile;
		}

		
		#endregion


		#region GetMachineTransServerServiceProfile


		/// <summary>
		/// Gets the machine trans server service profile.
		/// </summary>
		/// <param name="machineName">Name of the machine.</param>
		public MachineTransServerServiceProfile GetMachineTransServerServiceProfile(string machineName)
		{
			// Works the same way as GetMachineCoreWorkerServiceProfile for TransformationService:
			// a machine without an assignment gets a null Profile rather than an exception.
			ArgumentValidator.ValidateForNotNull("machineName", machineName);
			MachineTransServerServiceProfile profile = new MachineTransServerServiceProfile();

			string sql = String.Empty;
			try
			{
				DatabaseAccessor _databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand _databaseCommand;

				GenerateGetMachineServiceProfileSql(out sql, _databaseAccessor, out _databaseCommand);

				_databaseAccessor.AddInParameter(_databaseCommand, "@MachineName", DbType.String, machineName);
				_databaseAccessor.AddInParameter(_databaseCommand, "@ServiceType", DbType.Int16, ServiceType.TransformationService);

				using (DatabaseReader _databaseReader = _databaseAccessor.ExecuteReader(_databaseCommand))
				{
					if (_databaseReader.Read())
					{
						String xmlString = null;
						if (!_databaseReader.IsDBNull(1))
						{
							// Whitespace-only XML leaves Profile unset, but LastModifiedDate is
							// still read because the column itself was not NULL.
							xmlString = Convert.ToString(_databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
							if (!String.IsNullOrEmpty(xmlString))
							{
								profile.Profile = (TransServerServiceProfile)XmlConverter.ConvertFromXml(xmlString, typeof(TransServerServiceProfile));
							}
							profile.LastModifiedDate = Convert.ToDateTime(_databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						}
					}
					else
					{
						profile.Profile = null;
					}

					profile.ServiceProfileRefreshInSeconds = GetServiceProfileRefreshInSeconds();
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
			}

			return profile;

		}
		
		#endregion


		#region GetMachineExportServiceProfile


		/// <summary>
		/// Gets the machine export service profile.
		/// </summary>
		/// <param name="machineName">Name of the machine.</param>
		public MachineExportServiceProfile GetMachineExportServiceProfile(string machineName)
		{
			// Works the same way as GetMachineCoreWorkerServiceProfile for ExportService,
			// including the null Profile for an unassigned machine and the refresh interval on
			// every call.
			ArgumentValidator.ValidateForNotNull("machineName", machineName);
			MachineExportServiceProfile profile = new MachineExportServiceProfile();

			string sql = String.Empty;
			try
			{
				DatabaseAccessor _databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand _databaseCommand;
				
				GenerateGetMachineServiceProfileSql(out sql, _databaseAccessor, out _databaseCommand);
				
				_databaseAccessor.AddInParameter(_databaseCommand, "@MachineName", DbType.String, machineName);
				_databaseAccessor.AddInParameter(_databaseCommand, "@ServiceType", DbType.Int16, ServiceType.ExportService);

				using (DatabaseReader _databaseReader = _databaseAccessor.ExecuteReader(_databaseCommand))
				{
					if (_databaseReader.Read())
					{
						String xmlString = null;
						if (!_databaseReader.IsDBNull(1))
						{
							xmlString = Convert.ToString(_databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
							if (!String.IsNullOrEmpty(xmlString))
							{
								profile.Profile = (ExportServiceProfile)XmlConverter.ConvertFromXml(xmlString, typeof(ExportServiceProfile));
							}
							profile.LastModifiedDate = Convert.ToDateTime(_databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						}
					}
					else
					{
						profile.Profile = null;
					}

					profile.ServiceProfileRefreshInSeconds = GetServiceProfileRefreshInSeconds();
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
			}

			return profile;

		}

		
		#endregion



		#region GetServiceProfileRefreshInSeconds


		/// <summary>
		/// Gets the service profile refresh in seconds settings.
		/// </summary>
		/// <returns></returns>
		private int GetServiceProfileRefreshInSeconds()
		{
			// Creates a server repository through RepositoryFactory and reads
			// ServiceProfileRefreshInSeconds from its server entity, so the value comes from
			// outside this repository's tables.
			return RepositoryFactory.CreateServerRepository().GetServerSettings(false).ServerEntity.ServiceProfileRefreshInSeconds;
		}


		#endregion


		#region GenerateGetMachineServiceProfileSql


		/// <summary>
		/// Generates the get machine service profile SQL.
		/// </summary>
		/// <param name="sql">The SQL.</param>
		/// <param name="databaseAccessor">The database accessor.</param>
		/// <param name="databaseCommand">The database command.</param>
		private void GenerateGetMachineServiceProfileSql(out string sql, DatabaseAccessor databaseAccessor, out DatabaseCommand databaseCommand)
		{
			// Selects PROFILE_ID, SETTINGS_XML and the profile's LAST_MODIFIED_DATE, matching the
			// positions the machine readers use for XML and date. The caller must add @ServiceType
			// and @MachineName before executing the returned command.
			sql = @"SELECT PROFILE_ID, SETTINGS_XML, SERVICE_PROFILE.LAST_MODIFIED_DATE FROM MACHINE_SERVICE_PROFILE JOIN
                        SERVICE_PROFILE ON MACHINE_SERVICE_PROFILE.PROFILE_ID = SERVICE_PROFILE.ID
                        JOIN MACHINE_NAMES ON MACHINE_NAMES.MACHINE_ID = MACHINE_SERVICE_PROFILE.MACHINE_ID AND 
                        MACHINE_NAMES.SERVICE_TYPE = MACHINE_SERVICE_PROFILE.SERVICE_TYPE
                        WHERE  MACHINE_SERVICE_PROFILE.SERVICE_TYPE = @ServiceType AND MACHINE_NAMES.MACHINE_NAME = @MachineName";

			databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
		}


		#endregion


		#region GenerateGetProfileSql


		/// <summary>
		/// Generates the get profile SQL.
		/// </summary>
		/// <param name="identity">The identity.</param>
		/// <param name="passedInserviceProfileId">The passed inservice profile id.</param>
		/// <param name="sql">The SQL.</param>
		/// <param name="databaseAccessor">The database accessor.</param>
		/// <param name="databaseCommand">The database command.</param>
		private void GenerateGetProfileSql(ServiceProfileIdentity identity, String passedInserviceProfileId, out string sql, DatabaseAccessor databaseAccessor, out DatabaseCommand databaseCommand)
		{
			// Builds the profile lookup for either key. With no id, it matches NAME and returns ID
			// in column 0; with an id, it matches ID and returns NAME in column 0. SETTINGS_XML is
			// always column 1. Callers pass identity.Id as the second argument, so the test and
			// the bound value agree, and each caller adds @ServiceType afterwards.
			if (String.IsNullOrEmpty(passedInserviceProfileId))
			{
				sql = @"SELECT ID, SETTINGS_XML
                    		    		FROM SERVICE_PROFILE 
                    		    		WHERE NAME = @NAME AND SERVICE_TYPE = @ServiceType";

				databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

				// The name is matched as given, while the inserts store trimmed names, so a name
				// with leading spaces finds nothing and the caller throws ProfileNotFound.
				databaseAccessor.AddInParameter(databaseCommand, "@NAME", DbType.String, identity.Name);
			}
			else
			{
				sql = @"SELECT NAME, SETTINGS_XML
                    		    		FROM SERVICE_PROFILE 
                    		    		WHERE ID = @Id AND SERVICE_TYPE = @ServiceType";

				databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

				databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));
			}
		}
	

		#endregion

        #region GenerateSqlForActiveFailedStatus

        private String GenerateSqlForActiveFailedStatus(WorkerTaskStatsFilter filter)
        {
            // Builds the SELECT list for open tasks in WORKER_TASK, where no work time exists yet.
            // The three duration columns are always NULL placeholders, and only the pending-time
            // aggregates are computed, each measured from CREATED_DATE_TIME to the server's
            // current time.
            String sql = "SELECT ";
            if (filter.GetCount)
            {
                sql = sql + "COUNT(ID) AS COUNT,";
            }

            sql = sql + " NULL AS AVERAGEDURATION, NULL AS MINDURATION, NULL AS MAXDURATION,";
           
            if (filter.GetAveragePendingTime)
            {
                // The seconds are cast to BIGINT before averaging, so summing many large int
                // values for AVG does not overflow int.
                sql = sql + " AVG(CAST(DATEDIFF(SECOND, CREATED_DATE_TIME, GETDATE()) AS BIGINT)) AS AVERAGEPENDINGTIME,";
            }
            if (filter.GetMinPendingTime)
            {
                sql = sql + " MIN(DATEDIFF(SECOND, CREATED_DATE_TIME, GETDATE())) AS MINPENDINGTIME,";
            }
            if (filter.GetMaxPendingTime)
            {
                sql = sql + " MAX(DATEDIFF(SECOND, CREATED_DATE_TIME, GETDATE())) AS MAXPENDINGTIME ";
            }
            // The placeholders always end with a comma, so a comma is trimmed whenever the last
            // requested piece leaves one. With only GetCount set, the text ends at NULL AS
            // MAXDURATION, and FROM WORKER_TASK WITH(NOLOCK) follows.
            if (sql.EndsWith(",", StringComparison.OrdinalIgnoreCase))
            {
                sql = sql.TrimEnd(',');
            }
            // WITH(NOLOCK) reads without taking shared locks, so the figures may include
            // uncommitted changes.
            sql = sql + " FROM WORKER_TASK WITH(NOLOCK)";

            return sql;
        }

        #endregion

        #region GenerateSqlForTakenUpgradeStatus

        private String GenerateSqlForTakenUpgradeStatus(WorkerTaskStatsFilter filter)
        {
            // Builds the SELECT list for taken tasks. Duration runs from TAKEN_DATE_TIME to the
            // server's current time, and pending time runs from CREATED_DATE_TIME to
            // TAKEN_DATE_TIME. A task created at 10:00:00, taken at 10:00:30 and checked at
            // 10:05:30 gives a duration of 300 seconds and a pending time of 30.
            String sql = "SELECT ";
            if (filter.GetCount)
            {
                sql = sql + "COUNT(ID) AS COUNT,";
            }
            if (filter.GetAverageDuration)
            {
                sql = sql + "AVG(DATEDIFF(SECOND, TAKEN_DATE_TIME, GETDATE())) AS AVERAGEDURATION,";
            }
            if (filter.GetMinDuration)
            {
                sql = sql + "MIN(DATEDIFF(SECOND, TAKEN_DATE_TIME, GETDATE())) AS MINDURATION,";
            }
            if (filter.GetMaxDuration)
            {
                sql = sql + "MAX(DATEDIFF(SECOND, TAKEN_DATE_TIME, GETDATE())) AS MAXDURATION,";
            }
            if (filter.GetAveragePendingTime)
            {
                sql = sql + "AVG(DATEDIFF(SECOND, CREATED_DATE_TIME, TAKEN_DATE_TIME)) AS AVERAGEPENDINGTIME,";
            }
            if (filter.GetMinPendingTime)
            {
                sql = sql + "MIN(DATEDIFF(SECOND, CREATED_DATE_TIME, TAKEN_DATE_TIME)) AS MINPENDINGTIME,";
            }
            if (filter.GetMaxPendingTime)
            {
                sql = sql + "MAX(DATEDIFF(SECOND, CREATED_DATE_TIME, TAKEN_DATE_TIME)) AS MAXPENDINGTIME";
            }
            // Trims the comma left by the last requested piece. With only GetCount and
            // GetAverageDuration set, the list ends in AS AVERAGEDURATION followed by a comma,
            // which is removed before FROM is appended.
            if (sql.EndsWith(",", StringComparison.OrdinalIgnoreCase))
            {
                sql = sql.TrimEnd(',');
            }
            sql = sql + " FROM WORKER_TASK WITH(NOLOCK)";
            return sql;
        }

        #endregion

        #region GenerateSqlForCompletedStatus

        private String GenerateSqlForCompletedStatus(WorkerTaskStatsFilter filter)
        {
            // Builds the SELECT list for finished tasks from the stored seconds in
            // WORKER_TASK_HISTORY, counting WORKER_TASK_ID because that is the history table's
            // task id column. Duration uses TIME_SPENT_IN_SECONDS and pending time uses
            // PENDING_TIME_IN_SECONDS, both written by AddWorkerTaskHistory. For two rows with 60
            // and 120 seconds spent, AVERAGEDURATION is 90.
            String sql = "SELECT ";
            if (filter.GetCount)
            {
                sql = sql + "COUNT(WORKER_TASK_ID) AS COUNT,";
            }
            if (filter.GetAverageDuration)
            {
                sql = sql + "AVG(TIME_SPENT_IN_SECONDS) AS AVERAGEDURATION,";
            }
            if (filter.GetMinDuration)
            {
                sql = sql + "MIN(TIME_SPENT_IN_SECONDS) AS MINDURATION,";
            }
            if (filter.GetMaxDuration)
            {
                sql = sql + "MAX(TIME_SPENT_IN_SECONDS) AS MAXDURATION,";
            }
            if (filter.GetAveragePendingTime)
            {
                sql = sql + "AVG(PENDING_TIME_IN_SECONDS) AS AVERAGEPENDINGTIME,";
            }
            if (filter.GetMinPendingTime)
            {
                sql = sql + " MIN(PENDING_TIME_IN_SECONDS) AS MINPENDINGTIME,";
            }
            if (filter.GetMaxPendingTime)
            {
                sql = sql + "MAX(PENDING_TIME_IN_SECONDS) AS MAXPENDINGTIME";
            }
            // Only GetMaxPendingTime's piece lacks a trailing comma, so any other last piece
            // leaves a comma that is removed here before FROM is appended.
            if (sql.EndsWith(",", StringComparison.OrdinalIgnoreCase))
            {
                sql = sql.TrimEnd(',');
            }
            sql = sql + " FROM WORKER_TASK_HISTORY WITH(NOLOCK)";
            return sql;
        }

        #endregion
    
		
		#region UpdateServiceProfile
		public void UpdateServiceProfile(ServiceType serviceType, ServiceProfileIdentity identity, Object profile, ResourceIdentity lastModifiedResource)
		{
			// Overwrites the name, settings XML and last-modified fields of the profile whose id
			// and service type both match. The name must be non-empty and is stored as given,
			// without the trimming that the inserts apply. The profile arrives as Object, and the
			// Get method for serviceType later reads its XML back and casts it to that type's
			// profile class.
			ArgumentValidator.ValidateForNotNull("identity", identity);
			ArgumentValidator.ValidateForNotNull("profile", profile);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Name", identity.Name);
			ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);

			try
			{
				string sql = @"UPDATE SERVICE_PROFILE SET NAME = @Name,
                                SETTINGS_XML = @SettingsXML,
                                LAST_MODIFIED_BY = @LastModifiedUser, 
							    LAST_MODIFIED_DATE = @LastModifiedDate
								WHERE ID = @Id AND SERVICE_TYPE = @ServiceType";

				DatabaseAccessor _databaseAccessor = new DatabaseAccessor(ApplicationSettings.IsMultitenantDeployment == true ? TenantDBConnectionString : MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand _databaseCommand = _databaseAccessor.GetSqlStringCommand(sql);

				_databaseAccessor.AddInParameter(_databaseCommand, "@Name", DbType.String, identity.Name);
				_databaseAccessor.AddInParameter(_databaseCommand, "@SettingsXML", DbType.String, XmlConverter.ConvertToXml(profile));
				_databaseAccessor.AddInParameter(_databaseCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
				_databaseAccessor.AddInParameter(_databaseCommand, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(lastModifiedResource.Id));
				_databaseAccessor.AddInParameter(_databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));
				_databaseAccessor.AddInParameter(_databaseCommand, "@ServiceType", DbType.Int16, serviceType);

				// Zero affected rows, caused by an unknown id or an id stored under a different
				// service type, raise ProfileNotFound instead of returning normally.
				if (_databaseAccessor.ExecuteNonQuery(_databaseCommand) == 0)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.ProfileNotFound, null);
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
			}
		}


		#endregion

	}
}
