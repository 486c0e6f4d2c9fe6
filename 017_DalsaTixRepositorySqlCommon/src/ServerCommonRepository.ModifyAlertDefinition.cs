/*
 * Writes changes for several server-side records to a SQL Server Compact database: alert
 * definitions with their filter criteria, schedule locks, note states, work allocation rules,
 * server runtime settings and navigation menus. Each method validates its arguments, builds a
 * parameterised UPDATE, runs it through a fresh DatabaseAccessor on MainDBConnectionString, and in
 * most cases checks the affected row count afterwards. A zero or short count becomes a user
 * exception with a specific error code. A DbException raised inside the try blocks becomes either
 * a user error for a known constraint violation or a DatabaseAccessError system exception. The
 * alert and navigation methods fall back to a fixed category id when the given one is missing or
 * unknown, and they follow the main update with dependent writes to criteria, localisation strings
 * and form references.
 */
#region Using directives

using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Runtime.InteropServices;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Security;
using DalsaTix.Integration.Model;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
	public partial class ServerCommonRepository : BaseRepository, IServerRepository
	{
        #region IServerRepository Members

        /// <summary>
        /// Modifies an alert definition in the database using the information in the alertDefinition.
        /// </summary>
        /// <param name="resourceId">The resource modifying the alert definition.</param>
        /// <param name="alertDefinition">The <see cref="AlertDefinition"/> to be used to 
        /// update the database.</param>
        /// <param name="isImport">Indicates if its import context or not</param>
        /// <returns>The <see cref="AlertDefinition"/> that has been updated</returns>
        public AlertDefinition ModifyAlertDefinition(string resourceId, AlertDefinition alertDefinition, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("alertDefinition", alertDefinition);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);

            string query = string.Empty;

            try
            {
                // A null AdditionalFilterCriteria is allowed: both loops over it are skipped, so
                // only the main criterion is written for this definition.
                if (alertDefinition.AdditionalFilterCriteria != null)
                {
                    foreach (AlertDefinitionCriteria criteria in alertDefinition.AdditionalFilterCriteria)
                    {
                        bool condition = false;

                        // An Id counts as present only when it is non-null and non-empty, so a
                        // criterion with an empty-string Id is treated as new, just like one with
                        // a null Id.
                        if (criteria.Id != null && criteria.Id.Length > 0)
                        {
                            condition = true;
                        }
                        // Criteria with no Id are new. They are given the DateNow (NotUsed)
                        // function before the SQL is generated, which marks them as additional
                        // filter criteria when the definition is read back.
                        if (!condition)
                        {
                            criteria.Function = (Int16)DataFunctions.DateNow;
                        }
                    }
                }

                // The WHERE clause matches on ID alone, with no check of an earlier modification
                // date, so this update overwrites whatever the row held.
                query = @"UPDATE ALERT_DEFINITION SET CATEGORY_ID=@CategoryId, NAME=@Name, DESCRIPTION=@Description,
	                            EVENT_ID=@EventId, GENERATED_SQL=@GenSQL, LAST_MODIFIED_DATE=@LastModifiedDate, 
                                LAST_MODIFIED_RESOURCE_ID=@ResId, FREQUENCY=@Frequency, 
                                ALERT_PROCESS_ID=@AlertProcessId, DATETIME_TO_NEXT_PROCESS=@DateTimeNextProcess
                                where ID=@AlertId";

                string categoryId = string.Empty;
                // Resolves the category to store. A null id, or one that CheckCategoryIdExists
                // rejects, is replaced by a fixed category id. The replacement is also written
                // back onto alertDefinition, so the returned object matches the stored row.
                if (alertDefinition.CategoryId != null)
                {
                    if (RepositoryFactory.CreateCategoryRepository().CheckCategoryIdExists(alertDefinition.CategoryId))
                    {
                        categoryId = alertDefinition.CategoryId;
                    }
                    else
                    {
                        alertDefinition.CategoryId = "201F370CA5164F76ADDD8EEEFF666AF7";
                        categoryId = "201F370CA5164F76ADDD8EEEFF666AF7";
                    }
                }
                else
                {
                    alertDefinition.CategoryId = "201F370CA5164F76ADDD8EEEFF666AF7";
                    categoryId = "201F370CA5164F76ADDD8EEEFF666AF7";
                }
                // A null or empty ProcessId leaves DBNull.Value here, which passes through
                // Convert.ToString before the byte conversion at the @AlertProcessId parameter.
                object alertProcessId = DBNull.Value;
                if (!string.IsNullOrEmpty(alertDefinition.ProcessId))
                {
                    alertProcessId = alertDefinition.ProcessId;
                }
                // Ids are held as strings and sent as binary parameters through
                // BinaryConverter.ConvertStringToByte, as in the other methods here that take ids.
                DatabaseAccessor baseDatabaseAccessorWriteSql = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServerCe);
                DatabaseCommand baseDatabaseCommandReadSql = baseDatabaseAccessorWriteSql.GetSqlStringCommand(query);
                baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));
                baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@Name", System.Data.DbType.String, Convert.ToString(alertDefinition.Name, CultureInfo.InvariantCulture));
                baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@Description", DbType.String, Convert.ToString(alertDefinition.Description, CultureInfo.InvariantCulture));
                // Convert.ToInt16 throws for an EventId that cannot be represented as an Int16.
                // That exception is not a DbException, so it leaves the method without passing
                // through the translation in the catch block.
                baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@EventId", DbType.Int16, Convert.ToInt16(alertDefinition.EventId, CultureInfo.InvariantCulture));
                // The SQL is generated while the parameters are being built, so a failure in
                // GenerateSqlForAlertDefinitionData happens before anything is written.
                baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@GenSQL", DbType.String, Convert.ToString(GenerateSqlForAlertDefinitionData(alertDefinition), CultureInfo.InvariantCulture));
                // On import, a definition that carries a real modification date keeps it, and
                // DateTime.MinValue counts as unset. Outside import, the current local time is
                // always used, and alertDefinition.LastModifiedDate itself is left unchanged in
                // that case.
                if (isImport && alertDefinition.LastModifiedDate != DateTime.MinValue)
                {
                    baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@LastModifiedDate", DbType.DateTime, alertDefinition.LastModifiedDate);
                }
                else
                {
                    baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                }
                baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@ResId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                // Only LastModifiedBy is copied back onto the returned definition; the date
                // written to the row is not.
                alertDefinition.LastModifiedBy = resourceId;
                baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@Frequency", DbType.Int16, alertDefinition.Frequency);
                baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@AlertProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(Convert.ToString(alertProcessId, CultureInfo.InvariantCulture)));
                // The next processing time is recomputed from the frequency on every modification,
                // by casting Frequency to the Frequency enumeration and passing it to
                // GetAlertStartDate.
                baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@DateTimeNextProcess", DbType.DateTime, GetAlertStartDate((Frequency)alertDefinition.Frequency));
                baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@AlertId", DbType.Binary, BinaryConverter.ConvertStringToByte(alertDefinition.Identity.Id));

                // The affected row count is not examined here, and the criteria steps below run
                // whether or not a row matched the identity.
                baseDatabaseAccessorWriteSql.ExecuteNonQuery(baseDatabaseCommandReadSql);

                BusinessEventCommonRepository businessEventCommonRepository = new BusinessEventCommonRepository();
                AlertDefinitionIdentity alertDefinitionId = new AlertDefinitionIdentity();
                alertDefinitionId.Id = alertDefinition.Identity.Id;
                businessEventCommonRepository.DeleteAlertDefinitionCriteria(alertDefinitionId, false);//delete for only given alert and standard(old filter), not for custom added later.
                // Rebuilds the main criterion from the definition's own FieldId, Function,
                // AlertCondition and AlertValue, so it is re-added after the delete on every
                // modification.
                AlertDefinitionCriteria alertDefinitionCriteria = new AlertDefinitionCriteria();
                alertDefinitionCriteria.DataId = alertDefinition.FieldId;
                alertDefinitionCriteria.Function = alertDefinition.Function;
                alertDefinitionCriteria.Operator = alertDefinition.AlertCondition;
                alertDefinitionCriteria.Value = alertDefinition.AlertValue;
                // A criterion whose Function equals DataFunctions.DateNow is stored with a null
                // DataId, whatever FieldId the definition carries.
                if (alertDefinitionCriteria.Function == (Int16)DataFunctions.DateNow)
                {
                    alertDefinitionCriteria.DataId = null;
                }
                AddAlertDefinitionDataCriteria(alertDefinition.Identity.Id, alertDefinitionCriteria);
                if (alertDefinition.AdditionalFilterCriteria != null)
                {
                    foreach (AlertDefinitionCriteria additionalfilterCriteria in alertDefinition.AdditionalFilterCriteria)
                    {
                        // Additional criteria are saved only when both Value and Operator are
                        // non-null and non-empty, with Value checked through ToString. A criterion
                        // missing either one is skipped rather than stored.
                        if (additionalfilterCriteria.Value != null && additionalfilterCriteria.Operator != null
                            && !string.IsNullOrEmpty(additionalfilterCriteria.Value.ToString()) && !string.IsNullOrEmpty(additionalfilterCriteria.Operator))
                        {
                            AddAlertDefinitionDataCriteria(alertDefinition.Identity.Id, additionalfilterCriteria);
                        }
                    }
                }
            }
            catch (DbException e)
            {
                // A unique-constraint violation maps to a non-unique alert name and a foreign-key
                // violation maps to a missing event definition. Every other database error becomes
                // DatabaseAccessError, and exceptions that are not DbException pass through
                // unchanged.
                if (DatabaseAccessor.IsUniqueConstraintError(e, DatabaseType.SqlServerCe))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AlertDefinitionNameNotUnique, e);
                }
                if (DatabaseAccessor.IsForeignKeyConstraintError(e, DatabaseType.SqlServerCe))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.EventDefinitionNotFound, e);
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, e);
            }

            return alertDefinition;
        }

		/// <summary>
		/// This method obtains a lock on the scheduler record in the database on the behalf
		/// of the given resource.
		/// </summary>
		/// <param name="resourceId">Guid of the resource.</param>
		/// <param name="scheduleId">Guid of the schedule.</param>
		public void LockSchedule(string resourceId, string scheduleId)
		{
			ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("scheduleId", scheduleId);

			string query = string.Empty;
			// The WHERE clause makes the lock conditional: the row changes only when it is
			// unlocked or already held by resourceId. Locking again as the same resource therefore
			// succeeds and counts one row.
			try
			{
				// get the lock on the schedule
				query = @"UPDATE JOB_CREATION_SCHEDULE SET LOCKED_BY = @resourceId WHERE UNIQUE_ID = @scheduleId AND (LOCKED_BY IS NULL OR LOCKED_BY = @resourceId)";

				DatabaseAccessor baseDatabaseAccessorWriteSql = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServerCe);
				DatabaseCommand baseDatabaseCommandReadSql = baseDatabaseAccessorWriteSql.GetSqlStringCommand(query);
				baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
				baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@scheduleId", DbType.Binary, BinaryConverter.ConvertStringToByte(scheduleId));

				// The count is the number of rows changed: one when the lock was taken or renewed,
				// and zero when the schedule id matched nothing or another resource holds the
				// lock.
				int conflictCount = baseDatabaseAccessorWriteSql.ExecuteNonQuery(baseDatabaseCommandReadSql);

				// GetSchedulerResourceName is called on every path, including success. On zero
				// rows, a non-empty result raises ScheduleIsLockedByAnotherUser and an empty or
				// null one raises ScheduleNotFound.
				string lockedResource = this.GetSchedulerResourceName(scheduleId);
				if (conflictCount == 0 && !string.IsNullOrEmpty(lockedResource))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.ScheduleIsLockedByAnotherUser, null);
				}
				else if (conflictCount == 0)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.ScheduleNotFound, null);
				}
			}
			catch (DbException de)
			{
				// The user exceptions thrown above are not DbException, so they pass through this
				// catch unchanged; only database errors are wrapped here.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, de);
			}
		}

		/// <summary>
		/// This method is used to unlock a scheduler in the database on the behalf
		/// of the given resource.
		/// </summary>
		/// <param name="resourceId">Guid of the resource.</param>
		/// <param name="scheduleId">Guid of the schedule to unlock.</param>
		/// <param name="force">Indicates whether to force the unlock.</param>
		public void UnlockSchedule(string resourceId, string scheduleId, bool force)
		{
			ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("scheduleId", scheduleId);

			string query = string.Empty;
			try
			{
				query = @"UPDATE JOB_CREATION_SCHEDULE SET LOCKED_BY = NULL WHERE UNIQUE_ID = @scheduleId";
				// if this is a forced unlock then we don't care who is currently locking
				// the schedule, so we don't need to perform any checks
				if (!force)
				{
					// Without force, only the holder can unlock. For example, resource A unlocking
					// a schedule held by B matches no row, and so does unlocking an unlocked
					// schedule, because LOCKED_BY = @resourceId is not true for NULL.
					query += " AND LOCKED_BY = @resourceId";
				}

				DatabaseAccessor baseDatabaseAccessorWriteSql = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServerCe);
				DatabaseCommand baseDatabaseCommandReadSql = baseDatabaseAccessorWriteSql.GetSqlStringCommand(query);
				// The @resourceId parameter is added only when the query text references it, which
				// keeps the placeholders and the parameters in step.
				if (!force)
				{
					baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
				}
				baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@scheduleId", DbType.Binary, BinaryConverter.ConvertStringToByte(scheduleId));

				int conflictCount = baseDatabaseAccessorWriteSql.ExecuteNonQuery(baseDatabaseCommandReadSql);

				// On zero rows, a non-empty GetSchedulerResourceName result raises
				// ScheduleUnlockNotAllowed and an empty or null one raises ScheduleNotFound. A
				// forced unlock of an existing schedule always matches its row.
				string lockedResource = this.GetSchedulerResourceName(scheduleId);
				if (conflictCount == 0 && !string.IsNullOrEmpty(lockedResource))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.ScheduleUnlockNotAllowed, null);
				}
				else if (conflictCount == 0)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.ScheduleNotFound, null);
				}
			}
			catch (DbException de)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, de);
			}
		}

		/// <summary>
		/// Updates all the given notes in the database to the given state.
		/// </summary>
		/// <param name="noteIds"><see cref="NoteIdentityCollection"/> containing the identities of the notes to be updated</param>
		/// <param name="status">State to change the notes to</param>
		public void UpdateNotes(NoteIdentityCollection noteIds, Int16 status)
		{
			try
			{
				// A null or empty collection is rejected before any database work, and so is any
				// identity with a null or empty Id.
				if (noteIds == null || noteIds.Count == 0)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.NoNotesToUpdate, null);
				}

				// need to validate the arguments
				foreach (NoteIdentity id in noteIds)
				{
					if (string.IsNullOrEmpty(id.Id))
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.NoteNotFound, null);
					}
				}

				// Only the DEL and REM note states are accepted; any other status value raises
				// NoteStateNotRecognised.
				if (status != (Int16)StateValues.NoteState.DEL && status != (Int16)StateValues.NoteState.REM)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.NoteStateNotRecognised, null);
				}

				DatabaseAccessor baseDatabaseAccessorWriteSql = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServerCe);
				string strQuery = @"UPDATE NOTE SET STATUS = @Status,LAST_MODIFIED_DATE = @LastModifiedDate 
                            WHERE ID IN ({0})";

				// Builds one placeholder per note so that each id is bound as its own parameter.
				// For example, three ids give @Id0,@Id1,@Id2 and the clause WHERE ID IN
				// (@Id0,@Id1,@Id2). The earlier empty check guarantees the list is non-empty, so
				// the Substring that cuts the trailing comma is always valid.
				string paramList = string.Empty;
				for (int i = 0; i < noteIds.Count; i++)
				{
					string param = "@Id" + i.ToString();
					paramList += param + ",";
				}
				paramList = paramList.Substring(0, paramList.Length - 1);
				strQuery = string.Format(CultureInfo.InvariantCulture, strQuery, paramList);

				DatabaseCommand baseDatabaseCommandReadSql = baseDatabaseAccessorWriteSql.GetSqlStringCommand(strQuery);
				baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@Status", DbType.Int16, status);
				baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@LastModifiedDate", DbType.DateTime, DateTime.Now);

				// Parameter names are rebuilt with the same pattern and index order as the
				// placeholder list, so @Idi binds noteIds[i].
				for (int i = 0; i < noteIds.Count; i++)
				{
					string param = "@Id" + i.ToString();
					baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, param, DbType.Binary, BinaryConverter.ConvertStringToByte(noteIds[i].Id));
				}

				Int32 rowsAffected = baseDatabaseAccessorWriteSql.ExecuteNonQuery(baseDatabaseCommandReadSql);

				// Fewer rows than ids means at least one id matched no note. A repeated id matches
				// its row only once, so a list containing a duplicate also raises NoteNotFound. In
				// both cases the UPDATE for the matched rows has already been executed.
				if (rowsAffected < noteIds.Count)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.NoteNotFound, null);
				}
			}
			catch (DbException de)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, de);
			}
		}

		/// <summary>
		/// Update the work allocation rule in the database.
		/// </summary>
		/// <param name="workAllocationRuleEntity"><see cref="WorkAllocationRuleEntity"/>
		/// to be used to update the database.</param>
		/// <param name="useLastModifiedResource">False for setup Import, true for all other cases</param>
		/// <param name="isImport">Indicates if the call is come from import or not</param>
		public WorkAllocationRuleEntity UpdateWorkAllocationRule(WorkAllocationRuleEntity workAllocationRuleEntity, bool useLastModifiedResource, bool isImport)
		{
			ArgumentValidator.ValidateForNotNull("workAllocRuleEntity", workAllocationRuleEntity);

			WorkAllocationRuleEntity workAllocationRuleEntityOriginal = null;
			// The original values are captured only for an import while AllowSolutionRollback is
			// on in the server settings. On two bools, & gives the same result as &&, but both
			// sides are always evaluated.
			bool makeOriginalobjectCall = DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback & isImport;
			try
			{
				DatabaseAccessor baseDatabaseAccessorWriteSql = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServerCe);
				string query = @"UPDATE WORK_ALLOCATION_RULE
                                SET CATEGORY_ID = @CATEGORY_ID,
                                RULE_NAME = @RULE_NAME, 
                                RULE_DESCRIPTION = @RULE_DESCRIPTION, 
                                RULE_DATA = @RULE_DATA, 
                                LAST_MODIFIED_DATE = @LAST_MODIFIED_DATE, 
                                LAST_MODIFIED_RESOURCE = @LAST_MODIFIED_RESOURCE ";
				if (makeOriginalobjectCall)
				{
					// OUTPUT DELETED returns the row's column values as they were before the
					// update, so the statement yields a result set instead of only a row count.
					query += @" OUTPUT
                                  DELETED.CATEGORY_ID, DELETED.RULE_NAME, DELETED.RULE_DESCRIPTION, DELETED.RULE_DATA, DELETED.LAST_MODIFIED_DATE, DELETED.LAST_MODIFIED_RESOURCE ";
				}
				query += " WHERE RULE_ID = @RULE_ID ";
				// With useLastModifiedResource set, the update is optimistic: it matches only
				// while LAST_MODIFIED_DATE still equals the entity's LastModifiedDate. If the row
				// was changed in between, no row is updated.
				if (useLastModifiedResource)
				{
					query += "AND LAST_MODIFIED_DATE = @OrgLAST_MODIFIED_DATE";
				}

				DatabaseCommand baseDatabaseCommandReadSql = baseDatabaseAccessorWriteSql.GetSqlStringCommand(query);

				baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@CATEGORY_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(workAllocationRuleEntity.CategoryID));
				baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@RULE_NAME", DbType.String, workAllocationRuleEntity.Name);
				// A null or empty description is stored as NULL rather than as an empty string.
				if (!string.IsNullOrEmpty(workAllocationRuleEntity.Description))
				{
					baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@RULE_DESCRIPTION", DbType.String, workAllocationRuleEntity.Description);
				}
				else
				{
					baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@RULE_DESCRIPTION", DbType.String, DBNull.Value);
				}
				baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@RULE_DATA", DbType.String, XmlConverter.ConvertToXml(workAllocationRuleEntity.RuleData));
				DateTime dateLastModified = DateTime.Now;
				// Drops the fractional second, so the stored date has whole-second precision; for
				// example, 14:05:09.873 becomes 14:05:09.
				dateLastModified = new DateTime(dateLastModified.Year, dateLastModified.Month, dateLastModified.Day, dateLastModified.Hour, dateLastModified.Minute, dateLastModified.Second);
				// The entity's own date is stored only on import, and only when it is not
				// DateTime.MinValue; otherwise the truncated current time is used.
				if (isImport && workAllocationRuleEntity.LastModifiedDate != DateTime.MinValue)
				{
					baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@LAST_MODIFIED_DATE", DbType.DateTime, workAllocationRuleEntity.LastModifiedDate);
				}
				else
				{
					baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@LAST_MODIFIED_DATE", DbType.DateTime, dateLastModified);
				}
				baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@LAST_MODIFIED_RESOURCE", DbType.Binary, BinaryConverter.ConvertStringToByte(workAllocationRuleEntity.LastModifiedResourceId));
				baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@RULE_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(workAllocationRuleEntity.Id));
				// @OrgLAST_MODIFIED_DATE is bound even when the WHERE clause does not reference
				// it. It carries the LastModifiedDate the entity held on entry, which on import
				// may also be the value written to LAST_MODIFIED_DATE.
				baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@OrgLAST_MODIFIED_DATE", DbType.DateTime, workAllocationRuleEntity.LastModifiedDate);

				int conflictCount = 0;
				if (makeOriginalobjectCall)
				{
					//set before values
					workAllocationRuleEntityOriginal = new WorkAllocationRuleEntity();
					// The original object gets the entity's Identity first. It is then passed,
					// along with the accessor and the command, to
					// ExecuteWorkAllocationRuleDataReaderForUpdate, and that method's return value
					// serves as the row count below.
					workAllocationRuleEntityOriginal.Identity = workAllocationRuleEntity.Identity;
					conflictCount = ExecuteWorkAllocationRuleDataReaderForUpdate(workAllocationRuleEntityOriginal, baseDatabaseAccessorWriteSql, baseDatabaseCommandReadSql);
				}
				else
				{
					conflictCount = baseDatabaseAccessorWriteSql.ExecuteNonQuery(baseDatabaseCommandReadSql);
				}

				//throw an exception if no record has been affected
				if (conflictCount <= 0)
				{
					// Zero rows covers both a RULE_ID that matches nothing and, when the date
					// check is on, a rule modified since it was read. Both cases raise the same
					// concurrency violation.
					throw ExceptionHandler.CreateUserException(ErrorCode.WorkAllocRuleUpdateDbConcurrencyViolation, null);
				}
			}
			catch (DbException de)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, de);
			}

			// Returns null unless the original values were captured, so callers receive a
			// before-image only in the rollback-enabled import case.
			return workAllocationRuleEntityOriginal;
		}

		/// <summary>
		/// Updates the Server's runtime settings with the given settings
		/// </summary>
		/// <param name="serverSettings">New set of runtime settings to update the database with</param>
		public void UpdateServerRuntimeSettings(ServerSettings serverSettings)
		{
			ArgumentValidator.ValidateForNotNull("serverSettings", serverSettings);

			try
			{
				DatabaseAccessor baseDatabaseAccessorWriteSql = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServerCe);

				// The statement has no WHERE clause, so it sets these columns on every row of
				// SERVER_DATA.
				string query = @"UPDATE SERVER_DATA 
                                SET 
                                REQUIRED_RESOURCES_FLAG = @RequiredResourcesFlag,
                                USE_BUSINESS_CALENDAR = @UseBusinessCalendar,                                
                                PUSH_FLAG = @AutomaticAllocation,
                                RES_SKILL_LEVEL_USAGE = @SkillLevel";

				DatabaseCommand baseDatabaseCommandReadSql = baseDatabaseAccessorWriteSql.GetSqlStringCommand(query);

				// Each boolean setting is stored as the Int16 value 1 for true and 0 for false.
				if (serverSettings.RequiredResources)
				{
					baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@RequiredResourcesFlag", DbType.Int16, (Int16)1);
				}
				else
				{
					baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@RequiredResourcesFlag", DbType.Int16, (Int16)0);
				}
				if (serverSettings.UseBusinessCalendar)
				{
					baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@UseBusinessCalendar", DbType.Int16, (Int16)1);
				}
				else
				{
					baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@UseBusinessCalendar", DbType.Int16, (Int16)0);
				}
				if (serverSettings.AutomaticAllocation)
				{
					baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@AutomaticAllocation", DbType.Int16, (Int16)1);
				}
				else
				{
					baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@AutomaticAllocation", DbType.Int16, (Int16)0);
				}
				// Convert.ToInt16 throws for a SkillLevel that cannot be represented as an Int16.
				// That exception is not a DbException, so the catch below does not wrap it.
				baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@SkillLevel", DbType.Int16, Convert.ToInt16(serverSettings.SkillLevel, CultureInfo.InvariantCulture));

				baseDatabaseAccessorWriteSql.ExecuteNonQuery(baseDatabaseCommandReadSql);
			}
			catch (DbException de)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, de);
			}
		}

		/// <summary>
		/// Update a Navigation Menu in the database if it has been modified.
		/// </summary>
		/// <param name="navigationMenu"><see cref="NavigationMenu"/> to be updated in database.</param>
		/// <param name="newNavigationMenuId">This id will be used if user changed the Id manually.</param>
		/// <param name="forms"><see cref="FormIdentityCollection"/> that references this Navigation Menu</param>
		/// <param name="isImport">Import mode switch for performance enhancement</param>
		/// <returns>The last modified date for the navigation</returns>
		public DateTime UpdateNavigationMenu(NavigationMenu navigationMenu, string newNavigationMenuId, FormIdentityCollection forms, bool isImport)
		{
			ArgumentValidator.ValidateForNotNull("navigationMenu", navigationMenu);
			// Identity.Id must be set even when a new id is given, because it is the id that
			// selects the row to update.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("navigationMenuId", navigationMenu.Identity.Id);

			// Runs before the try block, using the effective id: newNavigationMenuId when given,
			// otherwise the current id. Database errors from this call are therefore not
			// translated by the catch below.
			UpdateNavigationWithFormIDs(navigationMenu, (string.IsNullOrEmpty(newNavigationMenuId) ? navigationMenu.Identity.Id : newNavigationMenuId), forms);

			string query = string.Empty;

			DateTime dateLastModified = new DateTime();

			try
			{
				query = @"UPDATE NAVIGATION SET 
								NAV_CONTROL_ID = @NavCtrlID,
								NAME = @Name,
								NAVIGATION_DATA = @NavData,
								LAST_MODIFIED_DATE_TIME = @LastModifiedDate, 
								INTERNAL_MODIFIED_DATE_TIME = @InternalModifiedDate, 
								LAST_MODIFIED_BY_USER = @LastModifiedUser,
                                CATEGORY_ID = @CategoryId";

				// A non-empty newNavigationMenuId changes the row's NAV_ID in the same statement,
				// while the WHERE clause still matches on the current id.
				if (!string.IsNullOrEmpty(newNavigationMenuId))
				{
					query += ", NAV_ID = @NewNavItemID";
				}

				query += " WHERE NAV_ID = @NavItemID";


				// This is the value returned. The parameters below take their own DateTime.Now
				// readings, so the returned time can differ slightly from the stored times. On
				// import, LAST_MODIFIED_DATE_TIME may instead hold the menu's own date.
				dateLastModified = DateTime.Now;

				DatabaseAccessor baseDatabaseAccessorWriteSql = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServerCe);
				DatabaseCommand baseDatabaseCommandReadSql = baseDatabaseAccessorWriteSql.GetSqlStringCommand(query);
				baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@NavCtrlID", System.Data.DbType.Int32, navigationMenu.Control.Id);
				baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@Name", System.Data.DbType.String, navigationMenu.Identity.Name);

				// PopulateStringMappings is called before NavigationData is serialised into the
				// @NavData parameter.
				navigationMenu.PopulateStringMappings();
				CategoryCommonRepository categoryCommonRepository = new CategoryCommonRepository();
				// An empty or unknown category id is replaced on the menu itself by the fixed
				// category id. This must happen before @CategoryId is bound below, so that the
				// stored row and the caller's menu agree.
				if (string.IsNullOrEmpty(navigationMenu.Category.Id) || !categoryCommonRepository.CheckCategoryIdExists(navigationMenu.Category.Id))
				{
					navigationMenu.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
				}
				baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@NavData", System.Data.DbType.Xml, XmlConverter.ConvertToXml(navigationMenu.NavigationData));
				if (isImport && navigationMenu.LastModifiedDate != DateTime.MinValue)
				{
					baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@LastModifiedDate", System.Data.DbType.DateTime, navigationMenu.LastModifiedDate);
				}
				else
				{
					baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@LastModifiedDate", System.Data.DbType.DateTime, DateTime.Now);
				}
				// INTERNAL_MODIFIED_DATE_TIME always receives the current time, on import as well.
				baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@InternalModifiedDate", System.Data.DbType.DateTime, DateTime.Now);
				baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@LastModifiedUser", System.Data.DbType.String, navigationMenu.LastModifiedUser.Name);
				baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@NavItemID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(navigationMenu.Identity.Id));
				baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@CategoryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(navigationMenu.Category.Id));

				if (!string.IsNullOrEmpty(newNavigationMenuId))
				{
					baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSql, "@NewNavItemID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(newNavigationMenuId));
				}

				// Zero rows means no row had NAV_ID equal to the current id.
				if (0 == baseDatabaseAccessorWriteSql.ExecuteNonQuery(baseDatabaseCommandReadSql))
				{
					// Sometimes, the dateLastModified is different to the LAST_MODIFIED_DATE
					// when retrieved by other different reads. In this case, we have to read
					// the exact DB date as throw it in an exception
					string getDateQuery = @"SELECT LAST_MODIFIED_DATE_TIME, LAST_MODIFIED_BY_USER  
									FROM NAVIGATION
									WHERE NAV_ID = @NavItemID
                                    AND CATEGORY_ID = @CategoryId";

					// The follow-up read filters on both NAV_ID and CATEGORY_ID, using the
					// category as possibly replaced above. If nothing matches, lastModifiedDate
					// stays at DateTime's default and modifiedUser stays empty; if several rows
					// match, the last one read wins.
					DatabaseCommand baseDatabaseCommandReadSqlForDate = baseDatabaseAccessorWriteSql.GetSqlStringCommand(getDateQuery);
					baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSqlForDate, "@NavItemID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(navigationMenu.Identity.Id));
					baseDatabaseAccessorWriteSql.AddInParameter(baseDatabaseCommandReadSqlForDate, "@CategoryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(navigationMenu.Category.Id));

					DateTime lastModifiedDate = new DateTime();
					string modifiedUser = string.Empty;

					using (DatabaseReader baseDatabaseReader = baseDatabaseAccessorWriteSql.ExecuteReader(baseDatabaseCommandReadSqlForDate))
					{
						while (baseDatabaseReader.Read())
						{
							lastModifiedDate = Convert.ToDateTime(baseDatabaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
							modifiedUser = Convert.ToString(baseDatabaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						}
					}

					// pass the date now so that the application can prompt the user with 
					// a more meanful error

					UserException userException = new UserException();
					// CustomData carries the stored modifying user and date, in that order, for
					// the caller to show with the concurrency error.
					userException.CustomData = new object[] { modifiedUser, lastModifiedDate };
					throw ExceptionHandler.CreateUserException(ErrorCode.NavItemDbConcurrencyViolation, userException);
				}

				LocalisationIdentity searchLocalisationIdentity = new LocalisationIdentity();
				searchLocalisationIdentity.Id = navigationMenu.Identity.Id;
				// Localisation strings are looked up under the current id. When some exist, they
				// are updated with the effective id passed as the target id.
				if (GetLocalisationStrings(searchLocalisationIdentity).Count != 0)
				{
					if (!string.IsNullOrEmpty(newNavigationMenuId))
					{
						UpdateNavigationMenuLocalisation(navigationMenu, newNavigationMenuId);
					}
					else
					{
						UpdateNavigationMenuLocalisation(navigationMenu, navigationMenu.Identity.Id);
					}
				}
				else
				{
					// A menu with no localisation strings gets its base-language strings added
					// under the effective id, the new one if given or otherwise the current one.
					AddBaseLanguageLocalisationData((string.IsNullOrEmpty(newNavigationMenuId) ? navigationMenu.Identity.Id : newNavigationMenuId), 0.0, navigationMenu.LocalisedStringCollection);
				}

				// Form references are updated last, with the effective id, after the row and
				// localisation writes have succeeded.
				UpdateFormReferenceForNavMenu(navigationMenu, (string.IsNullOrEmpty(newNavigationMenuId) ? navigationMenu.Identity.Id : newNavigationMenuId));
			}
			catch (DbException de)
			{
				// Unique-constraint errors map to NavNameNotUnique, and any other database error
				// maps to DatabaseAccessError.
				if (DatabaseAccessor.IsUniqueConstraintError(de, DatabaseType.SqlServerCe))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.NavNameNotUnique, de);
				}
				else
				{
					throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, de);
				}
			}

			return dateLastModified;
		}

        #endregion
    }
}
