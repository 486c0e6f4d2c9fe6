/*
 * Private helpers of the server repository that write server configuration and definitions to SQL
 * Server. They delete target-definition criteria and work-queue fields, build a grouped SELECT
 * over RUNTIME_EVENT for a target definition, check a work queue definition before it is stored,
 * alter the BUSINESS_RULE schema, and rewrite sections of SERVER_DATA, EXCEPTION, THREADPOOL and
 * SCRIPTING_ENGINE. Each method creates its own DatabaseAccessor on MainDBConnectionString and
 * runs its statements one at a time through it. The SERVER_DATA updates only touch the row whose
 * LAST_MODIFIED_DATE equals the value in the settings object, and the affected-row count is not
 * checked. Database errors are turned into user or system exceptions through ExceptionHandler,
 * with unique-constraint violations told apart from other failures.
 */
#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Data;
using System.Data.Common;

using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Repository.SqlCommon;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.ErrorHandling;

									
using Microsoft.Data.SqlClient;

using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Server;

using DalsaTix.Common.Database;

using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Integration;

using System.Globalization;

using DalsaTix.Core.Model.Processes;

using DalsaTix.Core.Model.WorkQueueDefinitions;

using Diagnostics = System.Diagnostics;
#endregion

namespace DalsaTix.Repository.SqlCommon
{
  public partial class ServerCommonRepository : BaseRepository, IServerRepository
  {		
	/// <summary>
	/// Removes every criteria row of one target definition. The id string is turned into bytes by
	/// BinaryConverter to match the binary TARGET_ID column.
	/// </summary>
	private void DeleteTargetDefinitionCriteria(string targetDefinitionId)
		{
		// Runs before the try block, so a null or empty id fails through the validator's own
		// exception rather than an ExceptionHandler one.
		ArgumentValidator.ValidateStringForNotNullOrEmpty("targetDefinitionId", targetDefinitionId);

		string sqlCommand = string.Empty;
		try
			{
			sqlCommand = @"DELETE FROM TARGET_DEFINITION_CRITERIA WHERE TARGET_ID = @TargetId";

			DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
			DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
			dbAccessor.AddInParameter(dbCommand, "@TargetId", DbType.Binary, BinaryConverter.ConvertStringToByte(targetDefinitionId));
			dbAccessor.ExecuteNonQuery(dbCommand);
			}
		catch (SqlException exception)
			{
			// Only SqlException is caught here; other exception types from the accessor pass
			// through unchanged.
			if (DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType.SqlServer))
				{
				throw ExceptionHandler.CreateUserException(ErrorCode.E_AlreadyExists, exception);
				}
			else
				{
				throw ExceptionHandler.CreateSystemException(ErrorCode.E_SystemError, exception);
				}
			}
		}
	
	private string GenerateSqlForTargetDefinition(TargetDefinition targetDefinition)
		{
		StringBuilder stringBuilder = new StringBuilder();

		// The event definition is fetched once so that each criterion's data id can be checked for
		// a numeric type in the loop below.
		EventDefinition eventDefinition = GetEventDefinition(targetDefinition.EventId);
		
		stringBuilder.Append("SELECT " + GetFunctionString(targetDefinition) + " FROM RUNTIME_EVENT WITH (NOLOCK) WHERE ");

		int count = 0;

		// Becomes true when at least one criterion passes the same test used by the building loop.
		// It therefore decides whether a joining AND is needed between the criteria and the fixed
		// filters.
		bool doNumericColumnFilterExist = false;

		//Check free string search filter should applied or not
		foreach (TargetDefinitionCriteria criteria in targetDefinition.Criteria)
			{
			// A criterion counts only with a data id, the StringFilter function, and an operator
			// that is neither empty nor a single space; all others are ignored in both loops.
			if (!string.IsNullOrEmpty(criteria.DataId) && criteria.Function == FunctionType.StringFilter && !string.IsNullOrEmpty(criteria.Operator) && criteria.Operator != " ")
			{
				doNumericColumnFilterExist = true;
			}
		}

		StringBuilder dataCriteraBulider = new StringBuilder();
		
		foreach (TargetDefinitionCriteria criteria in targetDefinition.Criteria)
			{
			if (!string.IsNullOrEmpty(criteria.DataId) && criteria.Function == FunctionType.StringFilter && !string.IsNullOrEmpty(criteria.Operator) && criteria.Operator != " ")
			{
				// The count holds only criteria already written, so AND goes between conditions
				// and never before the first.
				if (count > 0)
				{
					dataCriteraBulider.Append(" AND ");
				}

				// The numeric check is passed to both GetColumnText and GetValueText, so the
				// column and its compared value are rendered consistently for that data type.
				bool isNumericColumn = IsNumericEventData(criteria.DataId, eventDefinition);
				dataCriteraBulider.Append(GetColumnText(isNumericColumn, GetColumnNameForDataId(criteria.DataId)) + " " + BusinessEventCommonRepository.GetComparisonOperator(criteria.Operator) + " " + GetValueText(isNumericColumn, criteria.Value));
				count++;
				}
			}

		if (dataCriteraBulider.Length > 0)
		{
			stringBuilder.Append(dataCriteraBulider);

			// Without this AND the last criterion would run straight into DATETIME_RAISED and the
			// SQL would not parse.
			if (doNumericColumnFilterExist) stringBuilder.Append(" AND ");
		}

		// EventId is placed after the 0x prefix, making it a binary literal in SQL Server, so it
		// must be a string of hex digits.
		stringBuilder.Append("DATETIME_RAISED >= @ParamDateTimeRaised AND EVENT_ID = 0x"
			+ targetDefinition.EventId + " AND ACTIVE = 1 GROUP BY EVENT_ID");

		return Convert.ToString(stringBuilder, System.Globalization.CultureInfo.InvariantCulture);
		}
      
	/// <summary>
	/// Alters BUSINESS_RULE in three steps: drop RULE_DATA_WIP, drop the primary key, then recreate
	/// it over UNIQUE_ID and VERSION.
	/// </summary>
	private void UpdateBusinessRuleTableTo42()
		{
		string sqlCommand = string.Empty;

		try
			{
			//To support Upgrade from 4.1 to 4.2 beta1b
			sqlCommand = @"ALTER TABLE BUSINESS_RULE
                        DROP COLUMN RULE_DATA_WIP";

			DatabaseAccessor dataAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
			DatabaseCommand dbCommand = dataAccessor.GetSqlStringCommand(sqlCommand);
			dataAccessor.ExecuteNonQuery(dbCommand);

			// The old PK_BUSINESS_RULE must be dropped before a constraint of the same name can be
			// added with the new key columns.
			sqlCommand = @"ALTER TABLE BUSINESS_RULE DROP CONSTRAINT PK_BUSINESS_RULE";
			dbCommand = dataAccessor.GetSqlStringCommand(sqlCommand);
			dataAccessor.ExecuteNonQuery(dbCommand);

			sqlCommand = @"ALTER TABLE BUSINESS_RULE
                        ADD CONSTRAINT PK_BUSINESS_RULE 
                        PRIMARY KEY (UNIQUE_ID, VERSION)";
			dbCommand = dataAccessor.GetSqlStringCommand(sqlCommand);
			dataAccessor.ExecuteNonQuery(dbCommand);
			}
		catch (Exception exception)
			{
			throw ExceptionHandler.CreateSystemException(ErrorCode.E_SystemError, exception);
			}
		}
	
	/// <summary>
	/// Throws a user exception for the first rule the definition breaks. The name must be 1 to 40
	/// characters, not an integer, free of the listed characters and apostrophes, and must not
	/// start with a digit. There must be 1 to 30 fields, field names at most 30 characters, display
	/// names at most 50, and no two fields may share a position or a name.
	/// </summary>
	private void CheckIfWorkQueueDefinitionValid(WorkQueueDefinition workQueueDefinition)
		{
		char[] reservedCharsInAllPages = { '\\', '?', '/', ':', '*', '"', '<', '>', '|', '%', '#', '&' };
		char[] reservedCharsInSomePages = { '?', '*', '"', '<', '>', '|', '%', '#', '&' };
		char[] specialCharsNotAllowedintheFirstChar = { '(', ')', '+', '$', '£', '€', '^', '{', '}', '[', ']', '@', '~', '.', ',', ';', '!' };

		// The null and empty check must come first, because the later length, IndexOfAny and
		// Name[0] calls would fail on a null or empty name.
		if (workQueueDefinition.Name == null || workQueueDefinition.Name.Length == 0)
		{
			throw ExceptionHandler.CreateUserException(ErrorCode.E_WorkqueueIdError, null);
		}
		if (workQueueDefinition.Name.Length > 40)
		{
			throw ExceptionHandler.CreateUserException(ErrorCode.E_WorkQueueNameValidation, null);
		}

		if (workQueueDefinition.Fields == null || workQueueDefinition.Fields.Count == 0)
		{
			throw ExceptionHandler.CreateUserException(ErrorCode.E_RtfWizState_RtfFieldsEmpty, null);
		}

		if (workQueueDefinition.Fields.Count > 30)
		{
			throw ExceptionHandler.CreateUserException(ErrorCode.E_Upm_MaxFieldsReached, null);
		}

		// A name that ValidationHelper.ValidateInt32 accepts, such as "123", is rejected as a
		// whole.
		if (ValidationHelper.ValidateInt32(workQueueDefinition.Name))
		{
			throw ExceptionHandler.CreateUserException(ErrorCode.E_WorkqueueIdError, null);
		}

		//Since name is used as Full Table Name there should not be special characters. 
		if (workQueueDefinition.Name.IndexOfAny(reservedCharsInAllPages) >= 0
			|| workQueueDefinition.Name.IndexOfAny(reservedCharsInSomePages) >= 0
			|| workQueueDefinition.Name.IndexOfAny(specialCharsNotAllowedintheFirstChar) >= 0
						|| workQueueDefinition.Name.IndexOfAny("'".ToCharArray()) >= 0)
		{
			throw ExceptionHandler.CreateUserException(ErrorCode.E_WorkqueueIdError, null);
		}
		char character = workQueueDefinition.Name[0];

		// validation for First charcter is digit is performed to take care of all unicode digit characters
		if (ValidationHelper.ValidateInt32(character.ToString()))
		{
			throw ExceptionHandler.CreateUserException(ErrorCode.E_WorkqueueIdError, null);
		}

		foreach (WorkQueueDefinitionField field in workQueueDefinition.Fields)
		{
			// Null field names and display names skip these length checks.
			if (field.Name != null && field.Name.Length > 30)
			{
				throw ExceptionHandler.CreateUserException(ErrorCode.E_RtfWizState_NameNot30Chars, null);
			}

			if (field.DisplayName != null && field.DisplayName.Length > 50)
			{
				throw ExceptionHandler.CreateUserException(ErrorCode.E_Upm_InvalidFieldLabelMaxLength, null);
			}
		}

		// Compares each field with every field, itself included, so both counters are at least 1
		// and only a value above 1 means a duplicate. With positions 1, 2, 2 the second field
		// counts 2 matches and the position error is thrown. Two null names compare equal with ==
		// and so count as a duplicate name.
		foreach (WorkQueueDefinitionField field in workQueueDefinition.Fields)
		{
			int index = 0;
			int nameIndex = 0;

			foreach (WorkQueueDefinitionField field1 in workQueueDefinition.Fields)
			{
				if (field.Position == field1.Position)
				{
					index++;
				}

				if (field.Name == field1.Name)
				{
					nameIndex++;
				}
			}

			// The position check runs before the name check for each field, so a field with both a
			// repeated position and a repeated name reports the position error.
			if (index > 1)
			{
				throw ExceptionHandler.CreateUserException(ErrorCode.E_RtfWizState_NoDuplicatePositions, null);
			}

			if (nameIndex > 1)
			{
				throw ExceptionHandler.CreateUserException(ErrorCode.E_RtfWizState_NoDuplicateNames, null);
			}
		}
		}
	
	/// <summary>
	/// Deletes all field rows of one work queue definition. The definition id string is turned into
	/// bytes for the binary DEFINITION_ID column.
	/// </summary>
	private void DeleteWorkQueueDefinitionFieldData(string workqueueDefinition)
		{
		ArgumentValidator.ValidateStringForNotNullOrEmpty("WorkqueueDefinitionRef", workqueueDefinition);

		try
			{
			string sqlCommand = @"DELETE WORK_QUEUE_DEFINITION_FIELD WHERE DEFINITION_ID = @Definition_ID";
			DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

			DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
			dbAccessor.AddInParameter(dbCommand, "@Definition_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(workqueueDefinition));

			dbAccessor.ExecuteNonQuery(dbCommand);
			}
		catch (Exception exception)
			{
			throw ExceptionHandler.CreateSystemException(ErrorCode.E_SystemError, exception);
			}
		}
		
	/// <summary>
	/// Replaces the whole EXCEPTION table with the settings' process exception list, one insert per
	/// item.
	/// </summary>
	private void UpdateServerExceptionData(ServerSettings serverSettings)
		{
		ArgumentValidator.ValidateForNotNull("serverSettings", serverSettings);

		try
			{
			DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

			//Cleaning out the system exceptions table
			if (serverSettings.BusinessProcessException.Count > 0)
				{

				string sqlCmd = @"DELETE FROM EXCEPTION";
				DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCmd);
				dbAccessor.ExecuteNonQuery(dbCommand);

				foreach (ProcessException busprocessException in serverSettings.BusinessProcessException)
					{

					sqlCmd = @"INSERT INTO EXCEPTION(CODE, SERVER_ONLY, HELP_TEXT, PROCESS_ID, NAME, AVAILABLE_TO_USE)
                                        VALUES (@CODE, @SERVER_ONLY, @HELP_TEXT, @PROCESS_ID, @NAME, @AVAILABLE_TO_USE)";

					dbCommand = dbAccessor.GetSqlStringCommand(sqlCmd);

					dbAccessor.AddInParameter(dbCommand, "@CODE", DbType.String, busprocessException.Code);
					dbAccessor.AddInParameter(dbCommand, "@SERVER_ONLY", DbType.Int16, busprocessException.ServerOnly);
					dbAccessor.AddInParameter(dbCommand, "@Name", DbType.String, busprocessException.Name);
					dbAccessor.AddInParameter(dbCommand, "@HELP_TEXT", DbType.String, busprocessException.Description);

					// Both a missing process and a process with an empty id store NULL in
					// PROCESS_ID. Only a non-empty id is converted to bytes.
					if (busprocessException.Process == null)
						{
						dbAccessor.AddInParameter(dbCommand, "@PROCESS_ID", DbType.Binary, System.DBNull.Value);
						}
					else if (string.IsNullOrEmpty(busprocessException.Process.Id))
						{
						dbAccessor.AddInParameter(dbCommand, "@PROCESS_ID", DbType.Binary, System.DBNull.Value);
						}
					else
						{
						dbAccessor.AddInParameter(dbCommand, "@PROCESS_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(busprocessException.Process.Id));
						}

					dbAccessor.AddInParameter(dbCommand, "@AVAILABLE_TO_USE", DbType.Int16, busprocessException.AvailableToUse);

					dbAccessor.ExecuteNonQuery(dbCommand);
					}
				}
			}
		catch (DbException exception)
			{
			// A unique-constraint violation becomes a user exception, but it still carries the
			// generic E_SystemError code.
			if (DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType.SqlServer))
				{
				throw ExceptionHandler.CreateUserException(ErrorCode.E_SystemError, exception);
				}
			else
				{
				throw ExceptionHandler.CreateSystemException(ErrorCode.E_SystemError, exception);
				}
			}
		}
		
	/// <summary>
	/// Writes only AUTO_ACTIVITY_RETRY_COUNT from the cache settings, stored as a 16-bit value.
	/// </summary>
	private void UpdateServerCachedData(ServerSettings serverSettings)
		{

		ArgumentValidator.ValidateForNotNull("serverSettings", serverSettings);

		try
			{
			DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
			#region Update SQL String
			// The WHERE clause matches only a row whose LAST_MODIFIED_DATE equals the value the
			// settings were loaded with. If another writer changed it, no row is updated and no
			// error is raised.
			string updateSqlString = @"UPDATE SERVER_DATA 
                                SET 
                                AUTO_ACTIVITY_RETRY_COUNT = @AutoRetryCount
                                WHERE LAST_MODIFIED_DATE = @OriginalLastModifiedDate";
			#endregion // SQL Update String

			DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(updateSqlString);
			dbAccessor.AddInParameter(dbCommand, "@AutoRetryCount", DbType.Int16, serverSettings.CacheSettings.AutoRetryCount);
			dbAccessor.AddInParameter(dbCommand, "@OriginalLastModifiedDate", DbType.DateTime, serverSettings.LastModifiedDate);
			dbAccessor.ExecuteNonQuery(dbCommand);
			}
		catch (DbException exception)
			{
			if (DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType.SqlServer))
				{
				throw ExceptionHandler.CreateUserException(ErrorCode.E_SystemError, exception);
				}
			else
				{
				throw ExceptionHandler.CreateSystemException(ErrorCode.E_SystemError, exception);
				}
			}

		}

	/// <summary>
	/// Writes the client refresh interval, session timeout and maximum rows from the work-queue
	/// settings into SERVER_DATA under the same LAST_MODIFIED_DATE condition.
	/// </summary>
	private void UpdateServerWorkQueueData(ServerSettings serverSettings)
		{

		ArgumentValidator.ValidateForNotNull("serverSettings", serverSettings);

		try
			{
			DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
			#region Update SQL String
			string updateSqlString = @"UPDATE SERVER_DATA 
                                SET 
                                AUTO_UPDATE_INTERVAL = @AutoClientRefreshal,
                                SESSION_TIMEOUT_INTERVAL = @SessionTimeoutforInternetClients,
                                MAX_ACTIVITY_ROWS_TO_RETRIEVE = @MaxWorkQueueRows
                                WHERE LAST_MODIFIED_DATE = @OriginalLastModifiedDate";
			#endregion // SQL Update String

			DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(updateSqlString);
			WorkQueueSettings workqueueSettings = new WorkQueueSettings();
			// The assignment replaces the new instance, so the null check that follows tests
			// serverSettings.WQSettings itself.
			workqueueSettings = serverSettings.WQSettings;
			ArgumentValidator.ValidateForNotNull("workqueueSettings", workqueueSettings);

			dbAccessor.AddInParameter(dbCommand, "@AutoClientRefreshal", DbType.Int16, workqueueSettings.AutoClientRefreshInterval);
			dbAccessor.AddInParameter(dbCommand, "@SessionTimeoutforInternetClients", DbType.Int16, serverSettings.WQSettings.SessionTimeoutInterval);
			dbAccessor.AddInParameter(dbCommand, "@MaxWorkQueueRows", DbType.Int16, workqueueSettings.MaxWorkQueueRows);
			dbAccessor.AddInParameter(dbCommand, "@OriginalLastModifiedDate", DbType.DateTime, serverSettings.LastModifiedDate);
			dbAccessor.ExecuteNonQuery(dbCommand);
			}
		catch (DbException exception)
			{
			if (DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType.SqlServer))
				{
				throw ExceptionHandler.CreateUserException(ErrorCode.E_SystemError, exception);
				}
			else
				{
				throw ExceptionHandler.CreateSystemException(ErrorCode.E_SystemError, exception);
				}
			}
		}
		
	/// <summary>
	/// Writes the resource idle time and idle period from the timeframe settings into SERVER_DATA,
	/// matched on LAST_MODIFIED_DATE.
	/// </summary>
	private void UpdateServerTimeframeData(ServerSettings serverSettings)
		{
		ArgumentValidator.ValidateForNotNull("serverSettings", serverSettings);
		try
			{
			DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

			#region Update SQL String
			string updateSqlString = @"UPDATE SERVER_DATA 
                                        SET 
                                        RES_IDLE_TIME = @ResourceIdleTime,
                                        RES_IDLE_PERIOD = @ResourceIdlePeriod
                                        WHERE LAST_MODIFIED_DATE = @OriginalLastModifiedDate";
			#endregion // SQL Update String

			DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(updateSqlString);
			dbAccessor.AddInParameter(dbCommand, "@ResourceIdleTime", DbType.Int16, serverSettings.TimeframeSettings.ResourceIdleTime);
			dbAccessor.AddInParameter(dbCommand, "@ResourceIdlePeriod", DbType.Int16, serverSettings.TimeframeSettings.ResourceIdlePeriod);
			dbAccessor.AddInParameter(dbCommand, "@AdvanceScanTimeHrs", DbType.Int16, serverSettings.TimeframeSettings.AdvanceScanHours);
			dbAccessor.AddInParameter(dbCommand, "@AdvanceScanTimeMins", DbType.Int16, serverSettings.TimeframeSettings.AdvanceScanMins);
			dbAccessor.AddInParameter(dbCommand, "@OriginalLastModifiedDate", DbType.DateTime, serverSettings.LastModifiedDate);
			dbAccessor.ExecuteNonQuery(dbCommand);
			}
		catch (DbException exception)
			{
			if (DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType.SqlServer))
				{
				throw ExceptionHandler.CreateUserException(ErrorCode.E_SystemError, exception);
				}
			else
				{
				throw ExceptionHandler.CreateSystemException(ErrorCode.E_SystemError, exception);
				}
			}
		}
		
	/// <summary>
	/// Writes six work-allocation values from WorkAllocationSettings into SERVER_DATA as 16-bit
	/// values, matched on LAST_MODIFIED_DATE. These are required resources, business calendar use,
	/// protocol, algorithm, automatic allocation and assign allocation.
	/// </summary>
	private void UpdateWorkAllocationGeneralData(ServerSettings serverSettings)
		{
		ArgumentValidator.ValidateForNotNull("serverSettings", serverSettings);
		try
			{
			DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

			#region Update SQL String
			string updateSqlString = @"UPDATE SERVER_DATA 
                                SET 
                                REQUIRED_RESOURCES_FLAG = @ResourceRequired,
                                USE_BUSINESS_CALENDAR = @BusinesscalendarRequired,
                                WORK_ALLOCATION_PROTOCOL = @WorkAllocationprotocal,
                                ALLOCATION_ALGORITHM = @AllocationAlgorithm,
                                PUSH_FLAG = @AutomaticAllocation,
                                PUSH_ASSIGN_FLAG = @AssignAllocation
                                WHERE LAST_MODIFIED_DATE = @OriginalLastModifiedDate";
			#endregion // SQL Update String

			DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(updateSqlString);
			dbAccessor.AddInParameter(dbCommand, "@ResourceRequired", DbType.Int16, serverSettings.WorkAllocationSettings.UseRequiredResources);
			dbAccessor.AddInParameter(dbCommand, "@BusinesscalendarRequired", DbType.Int16, serverSettings.WorkAllocationSettings.UseBusinessCalendar);
			dbAccessor.AddInParameter(dbCommand, "@WorkAllocationprotocal", DbType.Int16, serverSettings.WorkAllocationSettings.Protocol);
			dbAccessor.AddInParameter(dbCommand, "@AllocationAlgorithm", DbType.Int16, serverSettings.WorkAllocationSettings.AllocationAlgorithm);
			dbAccessor.AddInParameter(dbCommand, "@AutomaticAllocation", DbType.Int16, serverSettings.WorkAllocationSettings.AutoWorkAllocation);
			dbAccessor.AddInParameter(dbCommand, "@AssignAllocation", DbType.Int16, serverSettings.WorkAllocationSettings.AssignWorkAllocation);
			dbAccessor.AddInParameter(dbCommand, "@OriginalLastModifiedDate", DbType.DateTime, serverSettings.LastModifiedDate);

			dbAccessor.ExecuteNonQuery(dbCommand);
			}
		catch (DbException exception)
			{
			if (DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType.SqlServer))
				{
				throw ExceptionHandler.CreateUserException(ErrorCode.E_SystemError, exception);
				}
			else
				{
				throw ExceptionHandler.CreateSystemException(ErrorCode.E_SystemError, exception);
				}
			}
		}

	/// <summary>
	/// Applies each pool in the collection to THREADPOOL, with Identity.Id choosing the action. An
	/// id of -2 deletes by pool name, -1 inserts a new pool, and any other value updates the row
	/// with that POOLID.
	/// </summary>
	private void UpdateThreadPools(ThreadPoolCollection threadPool)
		{
		ArgumentValidator.ValidateForNotNull("threadPool", threadPool);
		int maxId = -1;
		try
			{
			DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
			string cmdText = @"SELECT MAX(POOLID) FROM THREADPOOL";
			DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(cmdText);
			using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
				{
				// MAX(POOLID) is read once before the loop, and new ids come from incrementing it
				// in memory. With a current maximum of 5, two new pools in one call get ids 6 and
				// 7.
				if (reader.Read())
					{
					maxId = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}

			foreach (ThreadPool thread in threadPool)
				{
				// The delete matches on name, not id, so every row with that name is removed.
				if (thread.Identity.Id == -2)
					{
					cmdText = @"DELETE FROM THREADPOOL WHERE POOLNAME = @poolname";
					dbCommand = dbAccessor.GetSqlStringCommand(cmdText);
					dbAccessor.AddInParameter(dbCommand, "@poolname", DbType.String, thread.Identity.Name);
					dbAccessor.ExecuteScalar(dbCommand);
					}
				else if (thread.Identity.Id == -1)
					{
					cmdText = @"INSERT INTO THREADPOOL(POOLID, POOLNAME, POOLSIZE, MAXTHRESHOLD, MINTHRESHOLD, URGENCY, POOL_TYPE)
                            VALUES(@POOLID, @POOLNAME, @POOLSIZE, @MAXTHRESHOLD, @MINTHRESHOLD, @URGENCY, @POOL_TYPE)";
					dbCommand = dbAccessor.GetSqlStringCommand(cmdText);
					// The prefix increment moves maxId before it is bound, so each inserted pool
					// gets a value above the maximum read earlier.
					dbAccessor.AddInParameter(dbCommand, "@POOLID", DbType.Int16, ++maxId);
					dbAccessor.AddInParameter(dbCommand, "@POOLNAME", DbType.String, thread.Identity.Name);
					dbAccessor.AddInParameter(dbCommand, "@POOLSIZE", DbType.String, thread.Size);
					dbAccessor.AddInParameter(dbCommand, "@MAXTHRESHOLD", DbType.String, thread.Max);
					dbAccessor.AddInParameter(dbCommand, "@MINTHRESHOLD", DbType.String, thread.Min);
					dbAccessor.AddInParameter(dbCommand, "@URGENCY", DbType.String, thread.Urgency);
					dbAccessor.AddInParameter(dbCommand, "@POOL_TYPE", DbType.Int16, thread.ThreadPoolType);
					dbAccessor.ExecuteScalar(dbCommand);
					}
				else
					{
					cmdText = @"UPDATE THREADPOOL SET POOLNAME = @poolname, POOLSIZE = @poolsize,
                            MAXTHRESHOLD = @maxthreshold, MINTHRESHOLD = @minthreshold,
                            URGENCY = @urgency, POOL_TYPE = @POOL_TYPE where POOLID = @poolid";
					dbCommand = dbAccessor.GetSqlStringCommand(cmdText);
					dbAccessor.AddInParameter(dbCommand, "@POOLID", DbType.Int16, thread.Identity.Id);
					dbAccessor.AddInParameter(dbCommand, "@POOLNAME", DbType.String, thread.Identity.Name);
					dbAccessor.AddInParameter(dbCommand, "@POOLSIZE", DbType.String, thread.Size);
					dbAccessor.AddInParameter(dbCommand, "@MAXTHRESHOLD", DbType.String, thread.Max);
					dbAccessor.AddInParameter(dbCommand, "@MINTHRESHOLD", DbType.String, thread.Min);
					dbAccessor.AddInParameter(dbCommand, "@URGENCY", DbType.String, thread.Urgency);
					dbAccessor.AddInParameter(dbCommand, "@POOL_TYPE", DbType.Int16, thread.ThreadPoolType);
					dbAccessor.ExecuteScalar(dbCommand);
					}
				}
			}
		catch (DbException exception)
			{
			if (DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType.SqlServer))
				{
				throw ExceptionHandler.CreateUserException(ErrorCode.E_SystemError, exception);
				}
			else
				{
				throw ExceptionHandler.CreateSystemException(ErrorCode.E_SystemError, exception);
				}
			}
		}

	/// <summary>
	/// Replaces the SCRIPTING_ENGINE table with the configured script languages. It deletes all
	/// rows and then inserts each language's engine name, sample script and preload script.
	/// </summary>
	private void UpdateServerScriptData(ServerSettings serverSettings)
		{
		ArgumentValidator.ValidateForNotNull("serverSettings", serverSettings);

		try
			{
			DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
			string cmdText;

			// The delete runs whatever the list holds, so an empty ScriptLanguages collection
			// leaves the table empty. This differs from the exception data update, which skips an
			// empty list.
			cmdText = @"DELETE FROM SCRIPTING_ENGINE";
			DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(cmdText);
			dbAccessor.ExecuteNonQuery(dbCommand);

			foreach (ScriptLanguage scriptLanguage in serverSettings.ScriptSettings.ScriptLanguages)
				{
				cmdText = @"INSERT INTO  SCRIPTING_ENGINE 	(SCRIPT_ENGINE_NAME, SAMPLE_SCRIPT , PRELOAD_SCRIPT )  
                            VALUES (@SCRIPT_ENGINE_NAME, @SAMPLE_SCRIPT , @PRELOAD_SCRIPT)";

				dbCommand = dbAccessor.GetSqlStringCommand(cmdText);
				dbAccessor.AddInParameter(dbCommand, "@SCRIPT_ENGINE_NAME", DbType.String, scriptLanguage.ScriptEngineName);
				dbAccessor.AddInParameter(dbCommand, "@SAMPLE_SCRIPT", DbType.String, scriptLanguage.SampleScript);
				dbAccessor.AddInParameter(dbCommand, "@PRELOAD_SCRIPT", DbType.String, scriptLanguage.PreloadScript);
				dbAccessor.ExecuteNonQuery(dbCommand);
				}
			}
		catch (DbException exception)
			{
			if (DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType.SqlServer))
				{
				throw ExceptionHandler.CreateUserException(ErrorCode.E_SystemError, exception);
				}
			else
				{
				throw ExceptionHandler.CreateSystemException(ErrorCode.E_SystemError, exception);
				}
			}

		}
	}
  }
