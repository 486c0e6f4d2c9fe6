/*
 * Writes edited values for several kinds of stored records back to the main database, one
 * parameterised SQL UPDATE per method, run through a DatabaseAccessor built from
 * MainDBConnectionString. The worker-task and security-question updates apply unconditionally. The
 * lookup, text code, currency code, business rule and time category updates can instead guard the
 * write with an optimistic concurrency check on LAST_MODIFIED_DATE, compared to the whole second,
 * whenever overwrite is false. When such an update touches no row, the method reads the record
 * again to tell a conflicting edit apart from a deleted record, and throws a different user error
 * for each. The lookup, text code and currency code updates can also add an OUTPUT DELETED clause
 * so that the values before the update are read into a rollback entity and returned to the caller.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.CurrencyCodes;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Server.TextCodes;
using DbType = System.Data.DbType;

namespace DalsaTix.Repository.SqlCommon
{
	#region ServerCommonRepository

	/// <summary>
	/// Repository class for server specific operations.
	/// </summary>
	public partial class ServerCommonRepository : BaseRepository, IServerRepository
	{

		#region System Tasks

		/// <summary>
		/// Update a WORKER_TASK row.
		/// </summary>
		/// <param name="systemTaskSettings"></param>
		public void UpdateSystemTaskSettings(WorkerTaskSummary systemTaskSettings)
		{
            // Identity is checked as well because its Id is turned into the binary key below. Both
            // checks sit outside the try, so a null argument surfaces directly instead of being
            // wrapped as a SqlError.
            ArgumentValidator.ValidateForNotNull("SystemTaskSettings", systemTaskSettings);
            ArgumentValidator.ValidateForNotNull("SystemTaskSettings.Identity", systemTaskSettings.Identity);

		    // Scratch task used only to work out a due date from the operating window. It is never
		    // saved itself; only its DueDateTime reaches the command.
		    var workerTask = new WorkerTask();

			try
			{
				// Every scheduling column is overwritten for the row matched by ID, with no
				// last-modified check, so the last writer wins. MACHINE_NAME is always stamped
				// with the machine running this code.
				string sqlQuery = @"UPDATE WORKER_TASK SET 
                                        DUE_DATE_TIME = @DueDateTime, 
                                        ACTIVE = @Active, 
                                        TAKEN_TIMEOUT_PERIOD_IN_SECS = @TimeoutIntervalInSecs,
                                        INTERVAL_PERIOD_IN_SECS = @IntervalPeriodInSecs, 
                                        START_DATE_TIME = @StartDateTime,
                                        OP_START_TIME_HOURS = @OperatingStartTimeHours,
                                        OP_START_TIME_MINS = @OperatingStartTimeMinutes,
                                        OP_END_TIME_HOURS = @OperatingEndTimeHours,
                                        OP_END_TIME_MINS = @OperatingEndTimeMinutes,      
                                        MACHINE_NAME = @Machinename
                               WHERE ID = @Id" ;

				var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
				// The string Id is converted to bytes to match the binary key column; the same
				// conversion is used for every binary identifier in this class.
				databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(systemTaskSettings.Identity.Id));
			    databaseAccessor.AddInParameter(databaseCommand, "@Machinename", DbType.String, GlobalSettings.MachineName);

				// The due date is chosen in this order: null for in-memory tasks, then a value
				// computed from the operating window, then StartDateTime, then ten minutes from
				// now. For example, a stored task with no window and no start, saved at 09:00
				// local time, becomes due at 09:10.
				if(!systemTaskSettings.InMemory)
				{
				    // Both bounds must be set to use the window. If only one is set, the
				    // StartDateTime branch is used, although the hour and minute columns below
				    // still store the bound that is set.
				    if (systemTaskSettings.OperatingStartTime != null && systemTaskSettings.OperatingEndTime != null)
				    {
                        workerTask.OperatingStartTime = systemTaskSettings.OperatingStartTime;
                        workerTask.OperatingEndTime = systemTaskSettings.OperatingEndTime;
                        // The due date written is whatever this call leaves in
                        // workerTask.DueDateTime, based on the two operating times copied above.
                        workerTask.UpdateDueDateForOperatingTime();                        
                        databaseAccessor.AddInParameter(databaseCommand, "@DueDateTime", DbType.DateTime, workerTask.DueDateTime);                       
				    }
				    else if (systemTaskSettings.StartDateTime != null)
				    {
				        databaseAccessor.AddInParameter(databaseCommand, "@DueDateTime", DbType.DateTime, systemTaskSettings.StartDateTime);
				    }
				    else
				    {
				        // Uses local time, like the other timestamps in this class.
				        databaseAccessor.AddInParameter(databaseCommand, "@DueDateTime", DbType.DateTime, DateTime.Now.AddMinutes(10));				        
				    }
				}
				else
				{
					// In-memory tasks get no due date in the table.
					databaseAccessor.AddInParameter(databaseCommand, "@DueDateTime", DbType.DateTime, null);
				}
				
				databaseAccessor.AddInParameter(databaseCommand, "@Active", DbType.Boolean, systemTaskSettings.Active);
				// TimeSpan.TotalSeconds is a double, and Convert rounds it to the nearest integer
				// with ties going to even, so 90.5 seconds is stored as 90. A value beyond the
				// Int32 range throws OverflowException, which the catch below rethrows as a
				// SqlError.
				databaseAccessor.AddInParameter(databaseCommand, "@TimeoutIntervalInSecs", DbType.Int32, Convert.ToInt32(systemTaskSettings.TimeoutInterval.TotalSeconds, CultureInfo.InvariantCulture));
				databaseAccessor.AddInParameter(databaseCommand, "@IntervalPeriodInSecs", DbType.Int32, Convert.ToInt32(systemTaskSettings.IntervalPeriod.TotalSeconds, CultureInfo.InvariantCulture));
				// StartDateTime is stored as given, even when it is null or when the due date came
				// from the operating window.
				databaseAccessor.AddInParameter(databaseCommand, "@StartDateTime", DbType.DateTime, systemTaskSettings.StartDateTime);

                // Only hour and minute are kept, so the seconds are dropped: an operating start of
                // 08:30:45 is stored as 8 and 30.
                if (systemTaskSettings.OperatingStartTime.HasValue)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@OperatingStartTimeHours", DbType.Int32, systemTaskSettings.OperatingStartTime.Value.Hour);
                    databaseAccessor.AddInParameter(databaseCommand, "@OperatingStartTimeMinutes", DbType.Int32, systemTaskSettings.OperatingStartTime.Value.Minute);
                }
                else
                {
                    // A missing bound clears both of its columns with DBNull rather than leaving
                    // the previous values in place.
                    databaseAccessor.AddInParameter(databaseCommand, "@OperatingStartTimeHours", DbType.Int32, DBNull.Value);
                    databaseAccessor.AddInParameter(databaseCommand, "@OperatingStartTimeMinutes", DbType.Int32, DBNull.Value);
                }

                if (systemTaskSettings.OperatingEndTime.HasValue)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@OperatingEndTimeHours", DbType.Int32, systemTaskSettings.OperatingEndTime.Value.Hour);
                    databaseAccessor.AddInParameter(databaseCommand, "@OperatingEndTimeMinutes", DbType.Int32, systemTaskSettings.OperatingEndTime.Value.Minute);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@OperatingEndTimeHours", DbType.Int32, DBNull.Value);
                    databaseAccessor.AddInParameter(databaseCommand, "@OperatingEndTimeMinutes", DbType.Int32, DBNull.Value);
                }

				// The row count is ignored, so an ID that matches no row updates nothing and
				// raises no error.
				databaseAccessor.ExecuteNonQuery(databaseCommand);
			}
			catch (Exception exception)
			{
				// Every failure inside the try is reported as a SqlError system exception,
				// including non-database ones such as the overflow above.
				throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, exception);
			}
		}
		#endregion
		
		#region Security Questions

		/// <summary>
		/// Update a SECURITY_QUESTION.
		/// </summary>
		/// <param name="securityQuestion"></param>
		public void UpdateSecurityQuestion(SecurityQuestion securityQuestion)
		{
            // Checked outside the try so that a null argument is not relabelled as a SqlError.
            ArgumentValidator.ValidateForNotNull("securityQuestion", securityQuestion);
			try
			{
				var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
				// Keyed only by SECURITY_QUESTION_ID, with no concurrency check.
				string sqlQuery = 
                    "UPDATE SECURITY_QUESTION SET QUESTION_NUMBER = @QuestionNumber, QUESTION = @Question " +
                    "WHERE SECURITY_QUESTION_ID = @SecurityQuestion_ID";
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
                databaseAccessor.AddInParameter(databaseCommand, "@SecurityQuestion_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(securityQuestion.SecurityQuestionId));
				// The question number is sent as a 16-bit integer.
				databaseAccessor.AddInParameter(databaseCommand, "@QuestionNumber", DbType.Int16, securityQuestion.QuestionNumber);
				// Surrounding whitespace is trimmed before saving. A null Question throws on Trim,
				// and the catch below reports that as a SqlError.
				databaseAccessor.AddInParameter(databaseCommand, "@Question", DbType.String, securityQuestion.Question.Trim());
				databaseAccessor.ExecuteNonQuery(databaseCommand);
			}
			catch (Exception exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, exception);
			}
		}

		#region Lookup

        /// <summary>
        /// Update a STATIC_DATA_LIST.
        /// </summary>
        public Lookup UpdateLookup(Lookup lookup, ResourceIdentity lastModifiedResource, bool overwrite, bool isImport)
        {
            // Both the category identity and its Id are required because the Id is converted to
            // the binary CATEGORY_ID value below.
            ArgumentValidator.ValidateForNotNull("staticDataList", lookup);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);
            ArgumentValidator.ValidateForNotNull("categoryId", lookup.CategoryIdentity);
            ArgumentValidator.ValidateForNotNull("categoryId", lookup.CategoryIdentity.Id);

            // Stays null unless rollback data is captured, so a null return means no rollback
            // record was made.
            Lookup rollbackEntity = null;
            
            try
            {
                // Values are captured for rollback only when the server allows solution rollback
                // and the call is an overwriting import; any other combination runs a plain
                // update.
                bool getRollbackInfo = GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && overwrite && isImport;
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                #region Script
                string sqlQuery = @"UPDATE STATIC_DATA_LIST SET CATEGORY_ID = @CategoryId,
                    NAME = @Name,
                    LIST_DATA = @ListData,
					LAST_MODIFIED_DATE = @LastModifiedDate, 
					LAST_MODIFIED_BY_USER = @LastModifiedUser ";
                //OUTPUT logging information
                if (getRollbackInfo)
                {
                    // OUTPUT DELETED returns the column values as they were before this update, as
                    // a result set that ExecuteLookupDataReaderForUpdate reads.
                    sqlQuery += @" OUTPUT
                                  DELETED.CATEGORY_ID, DELETED.NAME, DELETED.LIST_DATA, 
                                  DELETED.LAST_MODIFIED_DATE, DELETED.LAST_MODIFIED_BY_USER";
                }
                // The appends must stay in this order, because T-SQL requires the OUTPUT clause
                // after SET and before WHERE, and the concurrency condition must come after WHERE.
                sqlQuery += @" WHERE ID = @Id";

                if (!overwrite)
                {
                    // Milliseconds are stripped from the stored date so that it matches the
                    // caller's date, which is stripped the same way. For example, a stored
                    // 10:15:30.457 and a loaded 10:15:30.123 both compare as 10:15:30.
                    sqlQuery += @" AND DATEADD(ms, -DATEPART(ms, LAST_MODIFIED_DATE), LAST_MODIFIED_DATE) = @OriginalDateTimeModified";
                }

                #endregion Script

                #region Parameters
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);

                databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(lookup.Identity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(lookup.CategoryIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Name", DbType.String, lookup.Identity.Name);

                // An import keeps the source's modified date when it carries one; otherwise, and
                // for every non-import, the current local time is written.
                if (isImport && lookup.LastModifiedDate != default(DateTime))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, lookup.LastModifiedDate);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                }

                // Changes the caller's lookup, and is assigned before SetLookupAsXml so that the
                // XML is built from the updated object.
                lookup.LastModifiedUser = lastModifiedResource;                
                string lookupAsXml = lookup.SetLookupAsXml();                

                databaseAccessor.AddInParameter(databaseCommand, "@ListData", DbType.String, lookupAsXml);
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(lastModifiedResource.Id));                

                if (!overwrite)
                {
                    // The caller's LastModifiedDate serves as the original date, so on a
                    // non-overwriting import that keeps its own date, the comparison and the new
                    // value are the same instant.
                    databaseAccessor.AddInParameter(databaseCommand, "@OriginalDateTimeModified", DbType.DateTime, DateHelper.RemoveMilliseconds(lookup.LastModifiedDate));
                }
                #endregion Parameters

                int rowsUpdated = 0;
                if (getRollbackInfo)
                {

                    // The rollback entity starts with only the Id. The helper fills it from the
                    // OUTPUT rows, and its return value is treated as the number of rows updated.
                    rollbackEntity = new Lookup();
                    rollbackEntity.Identity.Id = lookup.Identity.Id;
                    rowsUpdated = ExecuteLookupDataReaderForUpdate(rollbackEntity, databaseAccessor, databaseCommand);
                }
                else
                {
                    rowsUpdated = databaseAccessor.ExecuteNonQuery(databaseCommand);
                }

                // No row updated means either the date check failed because someone else saved
                // first, or the row is gone. Reading the lookup again tells the two apart:
                // DataCorruption is thrown if it still exists, and StaticDataListDoesNotExists if
                // it does not.
                if (rowsUpdated <= 0)
                {
                    if (GetLookup(lookup.Identity, null) != null)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.DataCorruption, null);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.StaticDataListDoesNotExists, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                // The lookup name is unique. On import a duplicate name is swallowed, and the
                // method returns rollbackEntity, which is set only if it was created before the
                // failing execute. Exceptions that are not DbException pass through unwrapped.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    if (!isImport)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.StaticDataListAlreadyExists, dbException); //lookup name is unique
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, dbException);
                }
            }

            // Null unless the rollback path ran.
            return rollbackEntity;
        }

        #endregion
		#endregion

		#region TextCode

        /// <summary>
        /// Update a TEXT_CODE.
        /// </summary>
        /// <param name="textCode"></param>
        /// <param name="lastModifiedResource"></param>
        /// <param name="overwrite"></param>
        /// <param name="getRollbackLogData"></param>
        public TextCode UpdateTextCode(TextCode textCode, ResourceIdentity lastModifiedResource, bool overwrite, bool getRollbackLogData)
        {
            ArgumentValidator.ValidateForNotNull("textCode", textCode);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);

            // The accessor is created outside the try, so a failure in its constructor is not
            // mapped to a repository error.
            TextCode textCodeRollback = null;
            var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

            #region Script
            // The row is located by UNIQUE_ID while TEXT_CODE_ID is itself in the SET list, so the
            // visible code ID can be changed by this update.
            string sqlQuery = @"UPDATE TEXT_CODE SET DESCRIPTION = @Description, TEXT_CODE_ID = @TextCodeId, TEXT_CODE_NAME = @TextCodeName, LAST_MODIFIED_DATE = @LastModifiedDateTime, LAST_MODIFIED_BY = @LastModifiedUser ";

            // Unlike the lookup and currency updates, capture is controlled directly by the
            // caller's flag and not by the server rollback setting.
            if (getRollbackLogData)
            {
                sqlQuery += @" OUTPUT
                                  DELETED.TEXT_CODE_ID, DELETED.TEXT_CODE_NAME, DELETED.DESCRIPTION,
                                  DELETED.LAST_MODIFIED_DATE, DELETED.LAST_MODIFIED_BY";
            }

            sqlQuery += @" WHERE UNIQUE_ID =  @Id ";            

            // when checking for conflicts, we ignore milliseconds because SQL Server can't seem to handle it        
            if (!overwrite)
            {
                // The same check to the whole second as in UpdateLookup: the stored date and the
                // caller's date are both truncated to whole seconds.
                sqlQuery += @" AND DATEADD(ms, -DATEPART(ms, LAST_MODIFIED_DATE), LAST_MODIFIED_DATE) = @OriginalDateTimeModified";
            }
            #endregion Script

            try
            {
                #region Parameters

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
               
                databaseAccessor.AddInParameter(databaseCommand, "@Description", DbType.String, textCode.Description);
                databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(textCode.UniqueID));
                databaseAccessor.AddInParameter(databaseCommand, "@TextCodeId", DbType.String, textCode.ID);
                databaseAccessor.AddInParameter(databaseCommand, "@TextCodeName", DbType.String, textCode.Name);

                // The new timestamp goes only to the command; textCode.LastModifiedDate keeps the
                // value the caller loaded.
                DateTime dateModified = DateTime.Now;
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDateTime", DbType.DateTime, dateModified);
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(lastModifiedResource.Id));
                if (!overwrite)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@OriginalDateTimeModified", DbType.DateTime, DateHelper.RemoveMilliseconds(textCode.LastModifiedDate));
                }
                #endregion Parameters

                int rowsUpdates = 0;
                if (getRollbackLogData)
                {
                    textCodeRollback = new TextCode();
                    textCodeRollback.UniqueID = textCode.UniqueID;                    
                    // The rollback entity is seeded with UniqueID, and the helper fills it from
                    // the OUTPUT rows and returns the row count.
                    rowsUpdates = ExecuteTextCodeDataReaderForUpdate(textCodeRollback, databaseAccessor, databaseCommand);
                }
                else
                {
                    rowsUpdates = databaseAccessor.ExecuteNonQuery(databaseCommand);
                }

                // check for concurrent write
                if (rowsUpdates <= 0)
                {
                    // The existence check looks up the ID value supplied in textCode, not
                    // UniqueID. If it is found, the failed update is treated as a conflict; if
                    // not, the code is reported missing with an empty message argument.
                    if (GetTextCode(textCode.ID) != null)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.TextCodeUpdateConflict, null);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.TextCodeNameDoesNotExist, null, new [] {string.Empty});
                    }
                }

                // The base localisation is written only after the row update matched a row, since
                // every zero-row case has already thrown.
                string localizedText = AddOrUpdateTextCodeLocalization(textCode, "base");

                if (getRollbackLogData)
                {
                    // Records the text that AddOrUpdateTextCodeLocalization returned on the
                    // rollback entity.
                    textCodeRollback.LocalisedText = localizedText;
                }
            }
            catch (DbException dbException)
            {
                // A primary key violation is reported as an existing text code name; there is no
                // import exemption here, unlike the lookup and currency updates.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.TextCodeNameAlreadyExists, dbException);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, dbException);
                }
            }

            return textCodeRollback; 
        }

        #endregion

        #region CurrencyCode

        /// <summary>
        /// UpdateCurrencyCode
        /// </summary>
        /// <param name="currencyCode"></param>
        /// <param name="lastModifiedResource"></param>
        /// <param name="overwrite"></param>
        /// <param name="isImport"></param>
        /// <returns>A non-null entity if there was a rollback log created, or null.</returns>
        public CurrencyCode UpdateCurrencyCode(CurrencyCode currencyCode, ResourceIdentity lastModifiedResource, bool overwrite, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("CurrencyCode", currencyCode);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);

            CurrencyCode rollbackEntity = null;            

            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                // Same rule as UpdateLookup: rollback values are captured only for an overwriting
                // import while the server allows solution rollback.
                bool getRollbackInfo = GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && overwrite && isImport;

                #region Script
                // Keyed by CODE, which is not in the SET list, so only name, symbol and audit
                // columns change.
                string sqlQuery = @"UPDATE CURRENCY_CODE SET NAME = @Name,
                    SYMBOL = @Symbol,
					LAST_MODIFIED_DATE = @LastModifiedDate, 
					LAST_MODIFIED_BY = @LastModifiedUser";

                //OUTPUT logging information
                if (getRollbackInfo)
                {
                    // Must precede the WHERE clause appended next, as the T-SQL UPDATE syntax
                    // requires.
                    sqlQuery += @" OUTPUT
                              DELETED.NAME, DELETED.SYMBOL, DELETED.LAST_MODIFIED_DATE, DELETED.LAST_MODIFIED_BY";
                }
                sqlQuery += @" WHERE CODE =  @Code ";
          
                if (!overwrite)
                {
                    // Compares to the whole second, as in the other updates; conflicting edits
                    // made within the same second are not detected.
                    sqlQuery += " AND DATEADD(ms, -DATEPART(ms, LAST_MODIFIED_DATE), LAST_MODIFIED_DATE) = @OriginalDateTimeModified";
                }
                                                                                               
                #endregion Script

                #region Parameters                                                    
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);

                databaseAccessor.AddInParameter(databaseCommand, "@Code", DbType.String, currencyCode.Code);
                databaseAccessor.AddInParameter(databaseCommand, "@Name", DbType.String, currencyCode.Name);

                // The new date is written to the row but not copied back to currencyCode.
                DateTime lastModifiedDate = DateTime.Now;
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, lastModifiedDate);               
                
                // Changes the caller's object; only the user, not the date, is updated on it.
                currencyCode.LastModifiedUser = lastModifiedResource;

                databaseAccessor.AddInParameter(databaseCommand, "@Symbol", DbType.String, currencyCode.Symbol);
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(lastModifiedResource.Id));
                if (!overwrite)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@OriginalDateTimeModified", DbType.DateTime, DateHelper.RemoveMilliseconds(currencyCode.LastModifiedDate));
                }
                #endregion Parameters
                
                int rowsUpdated = 0;
                if (getRollbackInfo)
                {
                    
                    rollbackEntity = new CurrencyCode();
                    rollbackEntity.Code = currencyCode.Code;
                    // Seeded with the code so the helper can fill in the old name, symbol and
                    // audit values from the OUTPUT rows; the helper's return value is the row
                    // count.
                    rowsUpdated = ExecuteCurrencyCodeDataReaderForUpdate(rollbackEntity, databaseAccessor, databaseCommand);
                }
                else
                {
                    rowsUpdated = databaseAccessor.ExecuteNonQuery(databaseCommand);
                }

                // check for concurrent write
                if (rowsUpdated <= 0)
                {
                    // Reads the currency again by code to tell a concurrent edit (the row exists)
                    // from a removed code.
                    if (GetCurrencyCode(currencyCode.Code) != null)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.CurrencyCodeUpdateConflict, null);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.CurrencyCodeNameDoesNotExist, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                // On import a primary key violation is swallowed and the method returns whatever
                // rollbackEntity holds. Other database errors become SqlError system exceptions.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    if (!isImport)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.CurrencyCodeNameAlreadyExists, dbException);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, dbException);
                }
            }

            return rollbackEntity;
        }
        #endregion

        #region BusinessRule

        /// <summary>
        /// Updates a rule row by UNIQUE_ID with no rollback capture. The user written is the id in
        /// businessRule.LastModifiedUser, which the validation below requires to be non-empty.
        /// </summary>
        public void UpdateBusinessRule(BusinessRule businessRule, ResourceIdentity lastModifiedResource, bool overwrite)
        {
            ArgumentValidator.ValidateForNotNull("Business Rule", businessRule);
            // The Id must be a non-empty string because it is converted to the binary RULE_ID key.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", businessRule.Identity.Id);            
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Last Modified User", businessRule.LastModifiedUser);

            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                // The base query already ends in WHERE, so the concurrency condition is appended
                // with AND.
                string sqlQuery = @"UPDATE BUSINESS_RULE SET NAME = @Name,
					DESCRIPTION = @Description,
					RULE_DATA = @RuleData,
					LAST_MODIFIED_DATE = @LastModifiedDate, 
					LAST_MODIFIED_BY_USER = @LastModifiedUser,
                    CATEGORY_ID = @CategoryId,
                    RULE_TYPE = @Type,
                    PROCESS_ID = @ProcessID,
                    VERSION = @Version
                    WHERE UNIQUE_ID = @RuleId";

                if (!overwrite)
                {
                    sqlQuery += @" AND DATEADD(ms, -DATEPART(ms, LAST_MODIFIED_DATE), LAST_MODIFIED_DATE) = @OriginalDateTimeModified";
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);

                databaseAccessor.AddInParameter(databaseCommand, "@RuleId", DbType.Binary, BinaryConverter.ConvertStringToByte(businessRule.Identity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Name", DbType.String, businessRule.Identity.Name);
                databaseAccessor.AddInParameter(databaseCommand, "@Description", DbType.String, businessRule.Description);

                // Release rule data takes precedence over work-in-progress data. If neither is
                // present, RULE_DATA is cleared with DBNull.
                if (businessRule.ReleaseRuleData != null)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@RuleData", DbType.String, SerializeBusinessRule(businessRule.ReleaseRuleData));
                }
                else if (businessRule.WIPRuleData != null)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@RuleData", DbType.String, SerializeBusinessRule(businessRule.WIPRuleData));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@RuleData", DbType.String, DBNull.Value);
                }
                
                databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(businessRule.CategoryIdentity.Id));
                // Converted through Convert.ToInt16, so a value outside the Int16 range throws
                // OverflowException, which is not a DbException and propagates unwrapped.
                databaseAccessor.AddInParameter(databaseCommand, "@Type", DbType.Int16, Convert.ToInt16(businessRule.RuleType, CultureInfo.InvariantCulture));
                
                // A null or empty process Id stores DBNull instead of an empty byte array.
                if (!string.IsNullOrEmpty(businessRule.ProcessIdentity.Id))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(businessRule.ProcessIdentity.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ProcessID", DbType.Binary, DBNull.Value);
                }

                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, businessRule.Version);
                // The loaded date is saved before the object is stamped with the current time,
                // because the conflict check must use the original value. The caller's rule keeps
                // the new date even if the update then fails.
                var originalDateModified = businessRule.LastModifiedDate;
                businessRule.LastModifiedDate = DateTime.Now;
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, businessRule.LastModifiedDate);
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(businessRule.LastModifiedUser));
                
                if (!overwrite)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@OriginalDateTimeModified", DbType.DateTime, DateHelper.RemoveMilliseconds(originalDateModified));
                }
                // check for concurrent write
                if (databaseAccessor.ExecuteNonQuery(databaseCommand) <= 0)
                {
                    // Zero rows updated: if the rule can still be read, another edit won the race;
                    // otherwise the rule was removed.
                    if (GetBusinessRule(businessRule.Identity, true) != null)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.BusinessRuleUpdateConflict, null);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.RuleNameDoesNotExist, null);
                    }
                }
            }
            catch (DbException dbException)
            {               
                // A unique constraint violation means another rule already uses this name for the
                // rule type; other database errors become SqlError system exceptions.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.RuleNameExistsForRuleType, dbException); //Rule name already exists
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, dbException);
                }
            }


        }
        #endregion BusinessRule

        #region Time Category

        /// <summary>
        /// Unlike the other updates, the overwrite flag comes first and the modifying user is taken
        /// from the entity itself.
        /// </summary>
        public void UpdateTimeCategory(bool overwrite, TimeCategory timeCategory)
        {
            ArgumentValidator.ValidateForNotNull("timeCategory", timeCategory);
            try
            {
                // The name must be 1 to 40 characters long; a 41-character name raises
                // CalendarTimeCategoryNameTooLong. These user exceptions are not DbException, so
                // the catch below lets them through unchanged.
                if (timeCategory.Name == null || timeCategory.Name.Length == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CalendarTimeCategoryNameRequired, null);
                }
                else if (timeCategory.Name.Length > 40)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CalendarTimeCategoryNameTooLong, null);
                }

                // Only 0 and 1 are accepted for DebitOrCredit.
                if (timeCategory.DebitOrCredit < 0 
                    || timeCategory.DebitOrCredit > 1)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.TimeCategoryDebitOrCreditRequired, null);
                }

                // Every parameter is read from this copy rather than from the argument.
                var editTimeCategory = new TimeCategory(timeCategory);
                
                #region Script
                string sqlQuery = @"UPDATE CALENDAR_TIME_CATEGORY SET NAME = @Name,
						DEBIT_OR_CREDIT = @DebitOrCredit,
						CATEGORY = @Category,
						LAST_MODIFIED_DATE = @NewDateTimeModified, 
						LAST_MODIFIED_RESOURCE_ID = @ModifiedBy
						WHERE TIME_CATEGORY_ID = @Id";

                // when checking for conflicts, we ignore milliseconds because SQL Server can't seem to handle it        
                if (!overwrite)
                {
                    sqlQuery += @" AND DATEADD(ms, -DATEPART(ms, LAST_MODIFIED_DATE), LAST_MODIFIED_DATE) = @OriginalDateTimeModified";
                }
                #endregion Script
                #region Parameters
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
                databaseAccessor.AddInParameter(databaseCommand, "@Name", DbType.String, editTimeCategory.Name);
                databaseAccessor.AddInParameter(databaseCommand, "@DebitOrCredit", DbType.Int16, editTimeCategory.DebitOrCredit);
                databaseAccessor.AddInParameter(databaseCommand, "@Category", DbType.Int16, editTimeCategory.Category);
                databaseAccessor.AddInParameter(databaseCommand, "@ModifiedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(editTimeCategory.LastModifiedUser));
                // The Id is passed as a string, unlike the binary Ids used elsewhere in this
                // class.
                databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.String, editTimeCategory.Id);

                // The new timestamp is cut to whole seconds, so 14:05:09.873 is stored as
                // 14:05:09. The rebuilt DateTime has Kind Unspecified.
                var dateModifiedAsTime = DateTime.Now;

                // Remove milliseconds because SQL Server can't seem to handle it               
                var newDateModifiedCast = new DateTime(dateModifiedAsTime.Year, dateModifiedAsTime.Month, dateModifiedAsTime.Day,
                    dateModifiedAsTime.Hour, dateModifiedAsTime.Minute, dateModifiedAsTime.Second);
                databaseAccessor.AddInParameter(databaseCommand, "@NewDateTimeModified", DbType.DateTime, newDateModifiedCast);

                if (!overwrite)
                {
                    // Compared against the stored date with its milliseconds removed in the WHERE
                    // clause.
                    databaseAccessor.AddInParameter(databaseCommand, "@OriginalDateTimeModified", DbType.DateTime, DateHelper.RemoveMilliseconds(editTimeCategory.LastModifiedDate));
                }
                #endregion Parameters
                // A zero row count can mean a conflicting edit or a deleted row; the query below
                // decides which error to raise.
                if (databaseAccessor.ExecuteNonQuery(databaseCommand) <= 0)
                {
                    // Possibility that somebody deleted the row, let's find out
                    TimeCategoryEntity timeCategoryEntity = new TimeCategoryEntity();
                    // Only the Id is set, since that is all GetTimeCategory needs here to find the
                    // row.
                    timeCategoryEntity.Id = editTimeCategory.Id;

                    if (GetTimeCategory(timeCategoryEntity) != null)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.TimeCategoryUpdateConflict, null);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.TimeCategoryDoesNotExist, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Every database failure here becomes a user exception with no inner exception
                // attached; a duplicate name maps to TimeCategoryAlreadyExists, and anything else
                // to SqlError.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.TimeCategoryAlreadyExists, null);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SqlError, null);
                }
            }
        }

        #endregion

        
	}
	#endregion

}
