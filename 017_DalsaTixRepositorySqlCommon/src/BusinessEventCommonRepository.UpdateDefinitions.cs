/*
 * Updates stored alert and target definitions in the main database. A timestamp check can guard
 * against concurrent changes, and when solution rollback applies the row's previous values are
 * captured. Each update method builds a parameterised UPDATE and runs it either as a plain command
 * or through a reader helper that fills a fresh object from the OUTPUT DELETED columns. It then
 * replaces the definition's criteria rows, folding the deleted criteria into the captured object
 * and inserting the new ones. Zero updated rows become a user error, and database exceptions are
 * mapped to constraint or system error codes.
 */
#region Using

using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Integration.Common;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
	public partial class BusinessEventCommonRepository : BaseRepository, IBusinessEventRepository
	{
		/// <summary>
		/// An accessor of the main database, where the alert definitions are stored.
		/// </summary>
		private DatabaseAccessor DBConnectionSource()
		{
			// A new accessor is built on every call from the main connection string and the
			// configured database type, so each update works with its own accessor instance.
			return new DatabaseAccessor(this.MainDBConnectionString, this.DBConnectionSourceType);
		}

		/// <summary>
		/// The type of the main database, for the constraint-error checks.
		/// </summary>
		private DatabaseType DBConnectionSourceType
		{
			// Passes the repository's configured database type to the unique-key and foreign-key
			// checks in the catch blocks, so they interpret the exception for the right database
			// type.
			get { return this.DatabaseType; }
		}

		#region AlertDefinition

		#region Update

		/// <summary>
		/// Saves an alert definition's row and its criteria, then returns either null or, on a
		/// solution rollback, a new AlertDefinition holding the values the row had before this
		/// update. With overwrite false the update applies only if the stored last-modified time
		/// still matches the caller's to the second. The caller's object is changed along the way:
		/// custom criteria without an id get the SQL-query function, and CategoryId is replaced by
		/// its normalised form.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
		public AlertDefinition UpdateAlertDefinition(ResourceIdentity resource, AlertDefinition alertDefinition, bool overwrite, bool isImport)
		{
			// Both arguments are validated before any database work starts.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resource", resource);
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("alertDefinition", alertDefinition);
			// Remains null unless the rollback path below creates it, so null is what a normal
			// save returns.
			AlertDefinition currentAlertDefinition = null;

            // All three conditions are needed: the server setting, overwrite and import. Example:
            // an import with overwrite true on a server that disallows rollback still updates the
            // row, but reads nothing back and returns null.
            bool isSolutionRollback = ServerSettings.ServerEntity.AllowSolutionRollback && overwrite && isImport;

			try
			{
				DatabaseAccessor databaseAccessor = DBConnectionSource();

                //additional criteria without an id are custom SQL queries
                if (alertDefinition.AdditionalFilterCriteria != null)
                {
                    foreach (AlertDefinitionCriteria additionalCriteria in alertDefinition.AdditionalFilterCriteria)
                    {
                        // A criterion with no Id is a new custom SQL condition; stamping it with
                        // UDF_SQL_Query here means the insert loop further down stores it with
                        // that function.
                        if (String.IsNullOrEmpty(additionalCriteria.Id))
                        {
                            additionalCriteria.Function = (short)FunctionType.UDF_SQL_Query;
                        }
                    }
                }

				// Every column in this SET list is rewritten from the definition on each call;
				// there is no partial update of single fields.
				string sql = @"UPDATE ALERT_DEFINITION SET CATEGORY_ID=@CategoryId, NAME=@Name, DESCRIPTION=@Description,
	                            EVENT_ID=@EventId, GENERATED_SQL=@GenSQL, LAST_MODIFIED_DATE=@LastModifiedDate, 
                                LAST_MODIFIED_RESOURCE_ID=@ResId, FREQUENCY=@Frequency, 
                                ALERT_PROCESS_ID=@AlertProcessId, DATETIME_TO_NEXT_PROCESS=@DateTimeNextProcess";

                if(isSolutionRollback)
                {
                    // OUTPUT DELETED returns the row as it was before this UPDATE within the same
                    // statement, so the old values arrive without a separate SELECT. The clause
                    // must sit between SET and WHERE, which is why it is appended before the WHERE
                    // text. ExecuteAlertDefinitionDataReaderForUpdate reads these columns by
                    // position, so their order must stay in step with that method.
                    sql += @" OUTPUT
                                DELETED.CATEGORY_ID, DELETED.NAME, DELETED.DESCRIPTION, DELETED.EVENT_ID, DELETED.GENERATED_SQL, 
                                DELETED.LAST_MODIFIED_DATE, DELETED.LAST_MODIFIED_RESOURCE_ID, DELETED.FREQUENCY, 
                                DELETED.ALERT_PROCESS_ID, DELETED.DATETIME_TO_NEXT_PROCESS";
                }

                sql += " WHERE ID=@AlertId";


                //we don't do this time check on import
				if (overwrite == false)
				{
					// Optimistic concurrency check with the stored time truncated to whole
					// seconds. Example: a stored 10:15:30.457 gives DATEPART(ms) = 457, and
					// DATEADD subtracts 457 ms to leave 10:15:30.000, which must equal
					// @OriginalDateTimeModified. If another process saved in between, no row
					// matches and zero rows are reported.
					sql += " AND DATEADD(ms, -DATEPART(ms, LAST_MODIFIED_DATE), LAST_MODIFIED_DATE) = @OriginalDateTimeModified";
				}

                //get the SQL command
				DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(sql);

                //add the parameters
				databaseAccessor.AddInParameter(sqlStringCommand, "@AlertId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(alertDefinition.Identity.Id));
                // The normalised category id is written back onto the caller's object before the
                // binary conversion, so the caller holds the same value that is stored.
                alertDefinition.CategoryId = GetCategoryIdForAddInParameter(alertDefinition.CategoryId);
				databaseAccessor.AddInParameter(sqlStringCommand, "@CategoryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(alertDefinition.CategoryId));
				databaseAccessor.AddInParameter(sqlStringCommand, "@Name", System.Data.DbType.String, alertDefinition.Name);
				databaseAccessor.AddInParameter(sqlStringCommand, "@Description", System.Data.DbType.String, alertDefinition.Description);
				databaseAccessor.AddInParameter(sqlStringCommand, "@EventId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(alertDefinition.EventDefinitionIdentity.Id));
                // The generated SQL column is regenerated from the definition being saved, so it
                // follows the criteria of this update.
                databaseAccessor.AddInParameter(sqlStringCommand, "@GenSQL", System.Data.DbType.String, GenerateSQLForAlertDefinition(alertDefinition));

				// An import keeps the timestamp that came with the definition. DateTime.MinValue
				// means none was supplied, and then, as for every non-import save, the current
				// local time is stored.
				if (isImport && alertDefinition.LastModifiedDate != DateTime.MinValue)
				{
					databaseAccessor.AddInParameter(sqlStringCommand, "@LastModifiedDate", System.Data.DbType.DateTime, alertDefinition.LastModifiedDate);
				}
				else
				{
					databaseAccessor.AddInParameter(sqlStringCommand, "@LastModifiedDate", System.Data.DbType.DateTime, DateTime.Now);
				}

				// The last-modified-by column records the resource performing this update, not the
				// one stored in the definition.
				databaseAccessor.AddInParameter(sqlStringCommand, "@ResId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
				databaseAccessor.AddInParameter(sqlStringCommand, "@Frequency", System.Data.DbType.Int16, alertDefinition.Frequency);

				// A null or empty ProcessId is stored as database NULL instead of being passed to
				// the binary converter.
				if (string.IsNullOrEmpty(alertDefinition.ProcessId))
				{
					databaseAccessor.AddInParameter(sqlStringCommand, "@AlertProcessId", System.Data.DbType.Binary, System.DBNull.Value);
				}
				else
				{
					databaseAccessor.AddInParameter(sqlStringCommand, "@AlertProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(alertDefinition.ProcessId));
				}

				//get next process date
				DateTime nextProcess = GetAlertStartDate((Frequency)alertDefinition.Frequency);
				// The next run time is recomputed from the frequency on every update, so any
				// previously stored next-run time is replaced.
				databaseAccessor.AddInParameter(sqlStringCommand, "@DateTimeNextProcess", System.Data.DbType.DateTime, nextProcess);

				if (overwrite == false)
				{
					// This parameter is added under the same overwrite test as the WHERE condition
					// that references it. The caller's time goes through
					// DateHelper.RemoveMilliseconds to match the whole-second comparison.
					databaseAccessor.AddInParameter(sqlStringCommand, "@OriginalDateTimeModified", System.Data.DbType.DateTime, DateHelper.RemoveMilliseconds(alertDefinition.LastModifiedDate));
				}
                   
                //if this is a solution rollback, we want to read back the original data
                int rowsAffected = 0;
                if(isSolutionRollback)
                {
                    // The captured object starts with only the id; the reader fills everything
                    // else from the pre-update row.
                    currentAlertDefinition = new AlertDefinition();
                    currentAlertDefinition.Identity.Id = alertDefinition.Identity.Id;
                    // The reader path both runs the UPDATE and counts the OUTPUT rows, and that
                    // count stands in for rows affected.
                    rowsAffected = ExecuteAlertDefinitionDataReaderForUpdate(currentAlertDefinition, databaseAccessor, sqlStringCommand);
                }
                else
                {
                    //just execute the update
                    rowsAffected = databaseAccessor.ExecuteNonQuery(sqlStringCommand);
                }

				// Zero rows means either that no row has this id or that the timestamp check
				// failed. A fresh read by identity decides which error is raised. For example, a
				// row edited by someone else after it was loaded still exists, so
				// ConstraintError_Modified is raised.
				if (rowsAffected <= 0)
				{
				
					AlertDefinition existingAlert = GetAlertDefinition(alertDefinition.Identity);

					if (existingAlert == null)
					{
						//We check that this event exists, if not, return a different error message.
						throw ExceptionHandler.CreateUserException(ErrorCode.IntegrityConstraintError, null);
					}
					else
					{
						//We return (throw error) the error saying this event has been modified by another process
						throw ExceptionHandler.CreateUserException(ErrorCode.ConstraintError_Modified, null);
					}
				}

                //delete the criteria
                List<AlertDefinitionCriteria> deletedCriteriaList = DeleteAlertDefinitionCriteria(alertDefinition.Identity, isSolutionRollback);
                // DeleteAlertDefinitionCriteria is given the rollback flag, and each returned
                // criterion is folded into the captured pre-update object.
                foreach (AlertDefinitionCriteria deletedCriteria in deletedCriteriaList)
                {
                    // Custom SQL criteria go to the additional list. Any other criterion sets the
                    // primary field, function, condition and value, with a later one overwriting
                    // an earlier one.
                    if (deletedCriteria.Function == (short)FunctionType.UDF_SQL_Query)
                    {
                        currentAlertDefinition.AdditionalFilterCriteria.Add(deletedCriteria);
                    }
                    else
                    {
                        // The field id is copied only when it differs from the definition's own
                        // id.
                        if (deletedCriteria.DataId != currentAlertDefinition.Identity.Id)
                            currentAlertDefinition.FieldId = deletedCriteria.DataId;
                        currentAlertDefinition.Function = deletedCriteria.Function;
                        currentAlertDefinition.AlertCondition = deletedCriteria.Operator;
                        currentAlertDefinition.AlertValue = deletedCriteria.Value;                        
                    }
                }
               
                //need to check these conditions separately because after the update, the parameters will be read only
                //and will trigger the exception
                AlertDefinitionCriteria criteria = new AlertDefinitionCriteria();


				//If no criteria then the default alert value becomes the last modified date
                criteria.DataId = alertDefinition.FieldId;
                // The primary criterion is assembled from the definition's own field, function,
                // condition and value rather than from its criteria list.
                criteria.Function = alertDefinition.Function;
                criteria.Operator = alertDefinition.AlertCondition;
                criteria.Value = alertDefinition.AlertValue;

                // A ContentLastModified criterion has no data field, so its DataId is cleared
                // before the insert.
                if (criteria.Function == (int)FunctionType.ContentLastModified)
                {
                    criteria.DataId = null;
                }

                // The primary criterion is inserted unconditionally, even with empty values, while
                // the additional ones below are filtered.
                AddAlertDefinitionDataCriteria(alertDefinition.Identity.Id, criteria);



                //handle additional criteria
                if (alertDefinition.AdditionalFilterCriteria != null)
                {
                    foreach (AlertDefinitionCriteria customCriteria in alertDefinition.AdditionalFilterCriteria)
                    {
                        // An additional criterion is inserted only when its Value as text and its
                        // Operator are both non-empty; incomplete entries are skipped without an
                        // error.
                        if (customCriteria.Value != null
                            && customCriteria.Operator != null
                            && !String.IsNullOrEmpty(customCriteria.Value.ToString()) && !String.IsNullOrEmpty(customCriteria.Operator))
                        {
                            AddAlertDefinitionDataCriteria(alertDefinition.Identity.Id, customCriteria);
                        }
                    }
                }

                if (rowsAffected == 0)
                {
                    currentAlertDefinition = null;
                }


			}
			catch (DbException e)
			{
				// Only DbException is mapped here. Unique-key and foreign-key violations become
				// user errors, and anything else becomes a system DatabaseError, each keeping the
				// original exception as its cause.
				if (DatabaseAccessor.IsUniqueConstraintError(e, DBConnectionSourceType))
				{
				    throw ExceptionHandler.CreateUserException(ErrorCode.ConstraintError_UniqueNameOrId, e);
				}
				else if (DatabaseAccessor.IsForeignKeyConstraintError(e, DBConnectionSourceType))
				{
                    throw ExceptionHandler.CreateUserException(ErrorCode.ConstraintError_KeyMissing, e);
				}

				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
			}

            // After a successful save this is the captured pre-update definition on the rollback
            // path, otherwise null.
            return currentAlertDefinition;
		}

		#endregion

		#endregion

		#region TargetDefinition

		#region Update

		/// <summary>
		/// Does the same as the alert update for a target definition, but has no process id or
		/// next-run column. It returns the pre-update values only on a solution rollback and null
		/// otherwise. Concurrency checking, timestamp handling and error mapping follow the same
		/// rules: overwrite false compares stored and original times to the second.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        public TargetDefinition UpdateTargetDefinition(ResourceIdentity resource, TargetDefinition targetDefinition, bool overwrite, bool isImport)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resource", resource);
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("targetDefinition", targetDefinition);
            TargetDefinition currentTargetDefinition = null;
            // Rollback capture again requires the server setting together with overwrite and
            // import.
            bool isSolutionRollback = ServerSettings.ServerEntity.AllowSolutionRollback && overwrite && isImport;

			try
			{
                //additional criteria are custom SQL queries
                if (targetDefinition.Criteria != null)
                {
                    foreach (TargetDefinitionCriteria additionalCriteria in targetDefinition.Criteria)
                    {
                        // Unlike the alert update, every criterion in the list is stamped as a
                        // custom SQL query, whether or not it has an id.
                        additionalCriteria.Function = FunctionType.UDF_SQL_Query;
                    }
                }

				//Creating the SQL update query
                DatabaseAccessor databaseAccessor = DBConnectionSource();
				string strSqlQuery = @"UPDATE TARGET_DEFINITION SET CATEGORY_ID=@CategoryId, NAME=@Name, DESCRIPTION=@Description,
	                            EVENT_ID=@EventId, GENERATED_SQL=@GenSQL, LAST_MODIFIED_DATE=@LastModifiedDate, 
                                LAST_MODIFIED_RESOURCE_ID=@ResId,FREQUENCY=@Frequency ";

                if (isSolutionRollback)
                {
                    // The OUTPUT DELETED order must match
                    // ExecuteTargetDefinitionDataReaderForUpdate, which reads these eight columns
                    // by position.
                    strSqlQuery += @" OUTPUT
                                DELETED.CATEGORY_ID, DELETED.NAME, DELETED.DESCRIPTION, DELETED.EVENT_ID, 
                                DELETED.GENERATED_SQL, DELETED.LAST_MODIFIED_DATE, DELETED.LAST_MODIFIED_RESOURCE_ID, DELETED.FREQUENCY";
                }

                strSqlQuery += " WHERE ID=@TargetId";


                //we don't do this time check on import
				if (overwrite == false)
				{
					// Same whole-second comparison as for alerts; a mismatch leaves zero rows
					// updated.
					strSqlQuery += " AND DATEADD(ms, -DATEPART(ms, LAST_MODIFIED_DATE), LAST_MODIFIED_DATE) = @OriginalDateTimeModified";
				}

                //get the SQL command
                DatabaseCommand sqlStringCommand = databaseAccessor.GetSqlStringCommand(strSqlQuery);
				
                //add the parameters
                databaseAccessor.AddInParameter(sqlStringCommand, "@TargetId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(targetDefinition.Identity.Id));
                // The normalised category id is written back into the caller's CategoryIdentity
                // before conversion.
                targetDefinition.CategoryIdentity.Id = GetCategoryIdForAddInParameter(targetDefinition.CategoryIdentity.Id);
                databaseAccessor.AddInParameter(sqlStringCommand, "@CategoryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(targetDefinition.CategoryIdentity.Id));
                databaseAccessor.AddInParameter(sqlStringCommand, "@Name", System.Data.DbType.String, targetDefinition.Identity.Name);
                databaseAccessor.AddInParameter(sqlStringCommand, "@Description", System.Data.DbType.String, targetDefinition.Description);
                databaseAccessor.AddInParameter(sqlStringCommand, "@EventId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(targetDefinition.EventDefinitionIdentity.Id));
                // The generated SQL is rebuilt from the target definition being saved.
                databaseAccessor.AddInParameter(sqlStringCommand, "@GenSQL", System.Data.DbType.String, GenerateSQLForTargetDefinition(targetDefinition));

                // An import keeps a supplied timestamp; otherwise, or when the date is
                // DateTime.MinValue, the current local time is stored.
                if (isImport && targetDefinition.LastModifiedDate != DateTime.MinValue)
                {
                    databaseAccessor.AddInParameter(sqlStringCommand, "@LastModifiedDate", System.Data.DbType.DateTime, targetDefinition.LastModifiedDate);
                }
                else
                {
                    databaseAccessor.AddInParameter(sqlStringCommand, "@LastModifiedDate", System.Data.DbType.DateTime, DateTime.Now);
                }

                databaseAccessor.AddInParameter(sqlStringCommand, "@ResId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
                // Frequency is an enum on the target definition, so it is cast to short for the
                // Int16 parameter.
                databaseAccessor.AddInParameter(sqlStringCommand, "@Frequency", System.Data.DbType.Int16, (short)(targetDefinition.Frequency));

                if (overwrite == false)
                {
                    // Added only when the WHERE clause carries the timestamp condition, with
                    // milliseconds removed to match it.
                    databaseAccessor.AddInParameter(sqlStringCommand, "@OriginalDateTimeModified", System.Data.DbType.DateTime, DateHelper.RemoveMilliseconds(targetDefinition.LastModifiedDate));
                }

                //if this is a solution rollback, we want to read back the original data
                int rowsAffected = 0;
                if (isSolutionRollback)
                {
                    currentTargetDefinition = new TargetDefinition();
                    currentTargetDefinition.Identity.Id = targetDefinition.Identity.Id;
                    // Runs the UPDATE through the reader so the old row fills the new object, and
                    // the row count doubles as rows affected.
                    rowsAffected = ExecuteTargetDefinitionDataReaderForUpdate(currentTargetDefinition, databaseAccessor, sqlStringCommand);
                }
                else
                {
                    //just execute the update
                    rowsAffected = databaseAccessor.ExecuteNonQuery(sqlStringCommand);
                }

			    // No matching row: a fresh lookup tells a missing target (integrity error) from
			    // one changed by another process (modified error).
			    if (rowsAffected <= 0)
			    {
			        TargetDefinition existingtarget = GetTargetDefinition(targetDefinition.Identity);

			        if (existingtarget == null)
			        {
			            //We check that this event exists, if not, return a different error message.
			            throw ExceptionHandler.CreateUserException(ErrorCode.IntegrityConstraintError, null);
			        }
			        else
			        {
			            //We return (throw error) the error saying this event has been modified by another process
			            throw ExceptionHandler.CreateUserException(ErrorCode.ConstraintError_Modified, null);
			        }
			    }


                //delete the criteria
                List<TargetDefinitionCriteria> deletedCriteriaList = DeleteTargetDefinitionCriteria(targetDefinition.Identity, isSolutionRollback);
                // Deleted criteria are folded into the captured object: custom SQL ones go to its
                // criteria list, and any other sets the primary values, with the enum function
                // cast to short.
                foreach (TargetDefinitionCriteria deletedCriteria in deletedCriteriaList)
                {
                    if (deletedCriteria.Function == FunctionType.UDF_SQL_Query)
                    {
                        currentTargetDefinition.Criteria.Add(deletedCriteria);
                    }
                    else
                    {
                        // The field id is taken only when it differs from the target's own id.
                        if (deletedCriteria.DataId != currentTargetDefinition.Identity.Id)
                            currentTargetDefinition.FieldId = deletedCriteria.DataId;
                        currentTargetDefinition.Function = (short)deletedCriteria.Function;
                        currentTargetDefinition.TargetCondition = deletedCriteria.Operator;
                        currentTargetDefinition.TargetValue = deletedCriteria.Value;
                    }
                }


                //need to check these conditions separately because after the update, the parameters will be read only
                //and will trigger the exception
                TargetDefinitionCriteria criteria = new TargetDefinitionCriteria();


                //If no criteria then the default alert value becomes the last modified date
                criteria.DataId = targetDefinition.FieldId;
                // The definition keeps Function as a number, so it is cast to FunctionType for the
                // criterion.
                criteria.Function = (FunctionType)targetDefinition.Function;
                criteria.Operator = targetDefinition.TargetCondition;
                criteria.Value = targetDefinition.TargetValue;

                // ContentLastModified needs no data field, so DataId is cleared before inserting.
                if (criteria.Function == FunctionType.ContentLastModified)
                {
                    criteria.DataId = null;
                }


                // The primary criterion is always inserted, whatever its values.
                AddTargetDefinitionCriteria(targetDefinition.Identity.Id, criteria);


                //handle additional criteria
                if (targetDefinition.Criteria != null)
                {
                    foreach (TargetDefinitionCriteria customCriteria in targetDefinition.Criteria)
                    {
                        // Additional criteria need a non-empty Value as text and a non-empty
                        // Operator; String.IsNullOrEmpty also covers a null Operator.
                        if (customCriteria.Value != null && !String.IsNullOrEmpty(customCriteria.Value.ToString())
                            && !String.IsNullOrEmpty(customCriteria.Operator))
                        {
                            AddTargetDefinitionCriteria(targetDefinition.Identity.Id, customCriteria);
                        }
                    }
                }
            }
            catch (DbException e)
			{
				// Unique-key and foreign-key violations become user errors; any other database
				// error becomes a system error wrapping the original.
				if (DatabaseAccessor.IsUniqueConstraintError(e, DBConnectionSourceType))
				{
                    throw ExceptionHandler.CreateUserException(ErrorCode.ConstraintError_UniqueNameOrId, e);
				}
				else if (DatabaseAccessor.IsForeignKeyConstraintError(e, DBConnectionSourceType))
				{
                    throw ExceptionHandler.CreateUserException(ErrorCode.ConstraintError_KeyMissing, e);
				}

				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
			}

            // After a successful save this holds the pre-update values on the rollback path,
            // otherwise null.
            return currentTargetDefinition;
		}

		#endregion

		#endregion

		#region EventDefinition

        #region private methods

        /// <summary>
        /// Runs the update command as a reader and copies each returned row into
        /// currentAlertDefinition, in the column order of the alert OUTPUT clause. It returns the
        /// number of rows read, which the caller treats as rows affected. Columns 2, 6 and 8 may be
        /// NULL and are then left unchanged; the others are cast or converted directly. If several
        /// rows came back, the last row's values would remain.
        /// </summary>
        private int ExecuteAlertDefinitionDataReaderForUpdate(AlertDefinition currentAlertDefinition, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            int recordCount = 0;

            // The using block disposes the reader after all rows are read and before the count is
            // returned.
            using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (dataReader.Read())
                {
                    currentAlertDefinition.CategoryId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                    currentAlertDefinition.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                    if (dataReader.IsDBNull(2) == false)
                        currentAlertDefinition.Description = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                    currentAlertDefinition.EventId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(3));
                    // EventDefinitionIdentity is rebuilt from the same id, so the two event
                    // references agree.
                    currentAlertDefinition.EventDefinitionIdentity = new EventDefinitionIdentity() { Id = currentAlertDefinition.EventId };
                    currentAlertDefinition.GeneratedSql = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                    currentAlertDefinition.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                    if (dataReader.IsDBNull(6) == false)
                        currentAlertDefinition.LastModifiedById = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(6));
                    // The Int16 column is converted with the invariant culture and stored as the
                    // numeric frequency.
                    currentAlertDefinition.Frequency = Convert.ToInt16(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                    if (dataReader.IsDBNull(8) == false)
                        currentAlertDefinition.ProcessId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(8));
                    recordCount++;
                }
            }

            return recordCount;
        }

        /// <summary>
        /// Follows the same pattern for targets, reading the eight columns of the target OUTPUT
        /// clause. Category and name go into the nested identity objects, only description and
        /// last-modified-by are NULL-checked, and the Int16 frequency is cast back to the enum.
        /// </summary>
        private int ExecuteTargetDefinitionDataReaderForUpdate(TargetDefinition currentTargetDefinition, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            int recordCount = 0;
            using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (dataReader.Read())
                {
                    currentTargetDefinition.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                    currentTargetDefinition.Identity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                    if (dataReader.IsDBNull(2) == false)
                        currentTargetDefinition.Description = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                    currentTargetDefinition.EventId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(3));
                    currentTargetDefinition.EventDefinitionIdentity = new EventDefinitionIdentity() { Id = currentTargetDefinition.EventId };
                    currentTargetDefinition.GeneratedSql = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                    currentTargetDefinition.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                    if (dataReader.IsDBNull(6) == false)
                        currentTargetDefinition.LastModifiedById = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(6));
                    currentTargetDefinition.Frequency = (Frequency)(Convert.ToInt16(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture));
                    recordCount++;
                }
            }

            return recordCount;
        }

        /// <summary>
        /// Reads rows in the order category, name, description, last-modified date and
        /// last-modified-by into an event definition, returning the row count. Description and
        /// last-modified-by are set only when not NULL. The last-modified-by id is written into the
        /// existing LastModifiedBy object, which must therefore already exist.
        /// </summary>
        private int ExecuteEventDefinitionDataReaderForUpdate(EventDefinition currentEventDefinition, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            int recordCount = 0;
            using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (dataReader.Read())
                {
                    currentEventDefinition.CategoryId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                    currentEventDefinition.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                    if (dataReader.IsDBNull(2) == false)
                        currentEventDefinition.Description = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                    currentEventDefinition.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    if (dataReader.IsDBNull(4) == false)
                        currentEventDefinition.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4));
                    recordCount++;
                }
            }

            return recordCount;
        }

        #endregion

        #endregion
    }
}
