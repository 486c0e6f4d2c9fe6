/*
 * Persists event, alert and target definitions to SQL Server and records raised alerts and runtime
 * events. Each public Add method validates its arguments, gives the definition a generated GUID
 * when it has no id, resolves its category through GetCategoryIdForAddInParameter, and inserts the
 * header row before any child rows, so criteria and mappings can refer to an id that is already
 * stored. Alert definitions get a next-processing time aligned to the start of the current period,
 * and GenerateAlert later replaces it. The definition Add methods turn unique and foreign key
 * violations into user exceptions and any other DbException into a system exception.
 */
using System;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using System.Data;
using System.Data.Common;
using DalsaTix.Core.Model.Factories;
using System.Security;
using DalsaTix.Core.Model.Enumerations;
namespace DalsaTix.Repository.SqlCommon
{
	public partial class BusinessEventCommonRepository : BaseRepository, IBusinessEventRepository
	{
		#region IBusinessEventRepository Members

		/// <summary>
		/// Adds the event definition.
		/// </summary>
		/// <param name="resource">The resource.</param>
		/// <param name="eventDefinition">The event definition.</param>
		/// <param name="isImport">if set to <c>true</c> [is import].</param>
		/// <returns></returns>
		public EventDefinitionIdentity AddEventDefinition(ResourceIdentity resource, EventDefinition eventDefinition, bool isImport)
		{
			// Both arguments are checked before any database work, so a null argument fails before
			// a connection or command is created.
			ArgumentValidator.ValidateForNotNull("resource", resource);
			ArgumentValidator.ValidateForNotNull("eventDefinition", eventDefinition);

			try
			{
				// Each method creates its own accessor on the main connection string, and each
				// statement below runs as a separate command.
				DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				string sql = @"INSERT INTO EVENT_DEFINITION(ID, CATEGORY_ID, NAME,DESCRIPTION,
                                  LAST_MODIFIED_DATE,LAST_MODIFIED_RESOURCE_ID)
                                VALUES(@Id, @CategoryId,@Name,@Description,@LastModifiedDate,@ResourceId)";

				DatabaseCommand cmd = dba.GetSqlStringCommand(sql);
				// Automatic population of the identity is switched off before the Id is read or
				// assigned below.
				eventDefinition.Identity.AutomaticallyPopulate = false;
				// Only an empty id is replaced, so a caller or import can supply an id that is
				// then kept; the returned identity carries whichever id was stored.
				if (String.IsNullOrEmpty(eventDefinition.Id))
				{
					eventDefinition.Identity.Id = BinaryConverter.GenerateGuid();
				}
				dba.AddInParameter(cmd, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinition.Id));
				// The resolved category id is written back onto the definition, so the caller's
				// object shows a fallback category if one was substituted.
				eventDefinition.CategoryId = GetCategoryIdForAddInParameter(eventDefinition.CategoryId);
				dba.AddInParameter(cmd, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinition.CategoryId));
				dba.AddInParameter(cmd, "@Name", DbType.String, eventDefinition.Name);
				dba.AddInParameter(cmd, "@Description", DbType.String, eventDefinition.Description);
				// An import keeps the incoming modification date unless it is the DateTime
				// default; an ordinary add, or an import with no date, stamps the current local
				// time.
				if (isImport && eventDefinition.LastModifiedDate != default(DateTime))
					dba.AddInParameter(cmd, "@LastModifiedDate", DbType.DateTime, eventDefinition.LastModifiedDate);
				else
					dba.AddInParameter(cmd, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
				dba.AddInParameter(cmd, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));

				// The header row is inserted first because the data rows and node mappings below
				// are keyed to this definition.
				dba.ExecuteNonQuery(cmd);

				//Adds the data calculation : user-defined calculations
				if (eventDefinition.Data != null && eventDefinition.Data.Count > 0)
				{
					// Each data item gets a 1-based position in list order; for three items the
					// positions passed are 1, 2 and 3. The counter is a short, so it only covers
					// lists up to short.MaxValue items.
					short count = 1;
					foreach (EventDefinitionData nextData in eventDefinition.Data)
					{
						this.AddEventDefinitionData(eventDefinition, nextData, count);
						count++;
					}
				}

				// Adding node mappings
				if (eventDefinition.NodeMappings != null && eventDefinition.NodeMappings.Count > 0)
				{
					// One node repository instance is reused for all mappings of this definition.
					NodeCommonRepository nodeRepository = new NodeCommonRepository();
					foreach (EventProcessNodeMapping nodeMappings in eventDefinition.NodeMappings)
					{
						// The node mapping is saved before its own data mappings, which are
						// attached to that node.
						nodeRepository.SaveEventProcessNode(eventDefinition, nodeMappings);
						if (nodeMappings.DataMappings != null && nodeMappings.DataMappings.Count > 0)
						{
							foreach (EventProcessDataMapping dataMappings in nodeMappings.DataMappings)						
									this.AddEventProcessData(nodeMappings, dataMappings);							
						}
					}
				}
			}
			catch (DbException exception)
			{
				// Unique and foreign key violations become user exceptions that carry their own
				// error codes; any other DbException becomes a system exception. Exceptions that
				// are not DbException pass through unchanged.
				if (DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType.SqlServer))
					throw ExceptionHandler.CreateUserException(ErrorCode.UniqueConstraintError, exception);
				else if (DatabaseAccessor.IsForeignKeyConstraintError(exception, DatabaseType.SqlServer))
					throw ExceptionHandler.CreateUserException(ErrorCode.ForeignKeyConstraintError, exception);
				else
					throw ExceptionHandler.CreateSystemException(ErrorCode.UnhandledException, exception);
			}
			// Returns the definition's own identity object, which now holds the stored id.
			return eventDefinition.Identity;
		}

		/// <summary>
		/// Adds the alert definition.
		/// </summary>
		/// <param name="resource">The resource.</param>
		/// <param name="alertDefinition">The alert definition.</param>
		/// <param name="isImport">if set to <c>true</c> [is import].</param>
		/// <returns></returns>
		public AlertDefinitionIdentity AddAlertDefinition(ResourceIdentity resource, AlertDefinition alertDefinition, bool isImport)
		{
			// Both arguments must be non-null; the alert's nested identities and criteria are not
			// checked here.
			ArgumentValidator.ValidateForNotNull("resource", resource);
			ArgumentValidator.ValidateForNotNull("alertDefinition", alertDefinition);

			try
			{
				DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				// Records whether the caller supplied an id, before an id is generated below, so a
				// new alert can be told apart from one that already carries an id.
				bool idFilled = false;
				alertDefinition.Identity.AutomaticallyPopulate = false;
				if (alertDefinition.Identity.Id != null && alertDefinition.Identity.Id.Length > 0)
				{
					idFilled = true;
				}

				// Only for an alert that arrived without an id is the function of each additional
				// filter criterion reset to NotUsed, following the reason given in the comment
				// below.
				if (!idFilled)
				{ 
					if (alertDefinition.AdditionalFilterCriteria != null)
					{
					//Since an extra criteria will be added in FilterTransform method,
					// in order to avoid double impact of filters, FUNCTION_TYPE of Addtitional Filter is set as NONE
						foreach (AlertDefinitionCriteria nextCriteria in alertDefinition.AdditionalFilterCriteria)
						{
							nextCriteria.Function = (short)FunctionType.NotUsed;
						}
					}
				}
				
				// The generated SQL column is produced from the alert definition by
				// GenerateSQLForAlertDefinition while the parameters are bound.
				string sql = @"INSERT INTO ALERT_DEFINITION(ID, CATEGORY_ID, NAME, DESCRIPTION,
			                            EVENT_ID, GENERATED_SQL, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID, FREQUENCY, 
                                ALERT_PROCESS_ID, DATETIME_TO_NEXT_PROCESS)
                                VALUES(@AlertId, @CatId, @Name, @Description, @EventId,
                                        @GeneratedSql, @ModiDate, @ModResId, @Frequency, 
                                        @AlertProcessId, @DateTimeNextProcess)";
				DatabaseCommand cmd = dba.GetSqlStringCommand(sql);

				// An alert that already had an id keeps it; otherwise a new GUID is assigned and
				// used for the header row and every criteria row.
				if (String.IsNullOrEmpty(alertDefinition.Identity.Id))
				{
					alertDefinition.Identity.Id = BinaryConverter.GenerateGuid();
				}
				dba.AddInParameter(cmd, "@AlertId", DbType.Binary, BinaryConverter.ConvertStringToByte(alertDefinition.Identity.Id));
				// Replaces the category id with the fallback id when it is empty or not found, and
				// writes the result back onto the alert.
				alertDefinition.CategoryId = GetCategoryIdForAddInParameter(alertDefinition.CategoryId);
				dba.AddInParameter(cmd, "@CatId", DbType.Binary, BinaryConverter.ConvertStringToByte(alertDefinition.CategoryId));

				dba.AddInParameter(cmd, "@Name", DbType.String, alertDefinition.Name);
				dba.AddInParameter(cmd, "@Description", DbType.String, alertDefinition.Description);

				// The linked event definition's id is stored as binary in EVENT_ID.
				dba.AddInParameter(cmd, "@EventId", DbType.Binary, BinaryConverter.ConvertStringToByte(alertDefinition.EventDefinitionIdentity.Id));
				dba.AddInParameter(cmd, "@GeneratedSql", DbType.String, GenerateSQLForAlertDefinition(alertDefinition));

				// Same date rule as for event definitions: an import keeps a non-default date,
				// otherwise the current local time is used.
				if (isImport && alertDefinition.LastModifiedDate != default(DateTime))
					dba.AddInParameter(cmd, "@ModiDate", DbType.DateTime, alertDefinition.LastModifiedDate);
				else
					dba.AddInParameter(cmd, "@ModiDate", DbType.DateTime, DateTime.Now);
				dba.AddInParameter(cmd, "@ModResId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
				// The stored frequency is the raw short value; it is cast to the Frequency enum
				// only to compute the start date below.
				dba.AddInParameter(cmd, "@Frequency", DbType.Int16, alertDefinition.Frequency);

				// Null is inserted when no alert process is set
				if (string.IsNullOrEmpty(alertDefinition.ProcessId))
				{
					// DBNull is passed explicitly so that ALERT_PROCESS_ID is stored as NULL
					// rather than as a converted empty string.
					dba.AddInParameter(cmd, "@AlertProcessId", DbType.Binary, DBNull.Value);
				}
				else
				{
				dba.AddInParameter(cmd, "@AlertProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(alertDefinition.ProcessId));
				}

				// Calculate the start date and time of the current period based on the frequency entered by the client
				DateTime nextProcessDate = GetAlertStartDate((Frequency)alertDefinition.Frequency);
				dba.AddInParameter(cmd, "@DateTimeNextProcess", DbType.DateTime, nextProcessDate);
				// The alert header must exist before its criteria rows are inserted.
				dba.ExecuteNonQuery(cmd);

				// The alert's own field, function, condition and value are stored as its first
				// criteria row, ahead of the additional filters.
				AlertDefinitionCriteria originalCriteria = new AlertDefinitionCriteria();
				originalCriteria.DataId = alertDefinition.FieldId;
				originalCriteria.Function = alertDefinition.Function;
				originalCriteria.Operator = alertDefinition.AlertCondition;
				originalCriteria.Value = alertDefinition.AlertValue;
				// For a Count function no data field applies, so DataId is cleared;
				// AddAlertDefinitionDataCriteria then stores the alert's own id in its place.
				if (originalCriteria.Function == (short)FunctionType.Count)
				{
					originalCriteria.DataId = null;
				}

				this.AddAlertDefinitionDataCriteria(alertDefinition.Identity.Id, originalCriteria);
				if (alertDefinition.AdditionalFilterCriteria != null)
				{
					foreach (AlertDefinitionCriteria nextCriteria in alertDefinition.AdditionalFilterCriteria)
					{
						// An additional filter is stored only when both its value and operator are
						// present, and the value's string form is non-empty; incomplete filters
						// are skipped without an error.
						if (nextCriteria.Value != null && nextCriteria.Operator != null)
							if (!string.IsNullOrEmpty(nextCriteria.Value.ToString()) && !string.IsNullOrEmpty(nextCriteria.Operator))
							{

								AddAlertDefinitionDataCriteria(alertDefinition.Identity.Id, nextCriteria);

							}
					}
				}
			}
			catch (DbException exception)
			{
				if (DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType.SqlServer))
					throw ExceptionHandler.CreateUserException(ErrorCode.UniqueConstraintError, exception);
				else if (DatabaseAccessor.IsForeignKeyConstraintError(exception, DatabaseType.SqlServer))
					throw ExceptionHandler.CreateUserException(ErrorCode.ForeignKeyConstraintError, exception);
				else
					throw ExceptionHandler.CreateSystemException(ErrorCode.UnhandledException, exception);
			}

			return alertDefinition.Identity;
		}

		/// <summary>
		/// Adds the target definition.
		/// </summary>
		/// <param name="resource">The resource.</param>
		/// <param name="targetDefinition">The target definition.</param>
		/// <param name="isImport">Import.</param>
		/// <returns></returns>
		public TargetDefinitionIdentity AddTargetDefinition(ResourceIdentity resource, TargetDefinition targetDefinition, bool isImport)
		{

			// Both arguments must be non-null; the nested category and event identities are used
			// without further checks.
			ArgumentValidator.ValidateForNotNull("resource", resource);
			ArgumentValidator.ValidateForNotNull("targetDefinition", targetDefinition);			

			try
			{
				// Unlike alerts, target criteria always have their function reset to NotUsed,
				// whether or not the target already has an id.
				if (targetDefinition.Criteria != null)
				{
					foreach (TargetDefinitionCriteria nextCriteria in targetDefinition.Criteria)
					{
						nextCriteria.Function = FunctionType.NotUsed;
					}
				}
				
				DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				string sql = @"INSERT INTO TARGET_DEFINITION(ID, CATEGORY_ID, NAME, DESCRIPTION,
			                            EVENT_ID, GENERATED_SQL, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID,FREQUENCY)
                                VALUES(@TargetId, @CatId,@Name,@Description,@EventId,@GeneratedSql,@ModiDate,@ModResId,@Frequency)";

				DatabaseCommand cmd = dba.GetSqlStringCommand(sql);
				// Automatic population is turned off before the id is checked and possibly
				// generated.
				targetDefinition.Identity.AutomaticallyPopulate = false;

				if (String.IsNullOrEmpty(targetDefinition.Identity.Id))
				{
					targetDefinition.Identity.Id = BinaryConverter.GenerateGuid();
				}
				dba.AddInParameter(cmd, "@TargetId", DbType.Binary, BinaryConverter.ConvertStringToByte(targetDefinition.Identity.Id));
				// The target keeps its category in CategoryIdentity rather than a plain
				// CategoryId, and the resolved value is written back there.
				targetDefinition.CategoryIdentity.Id = GetCategoryIdForAddInParameter(targetDefinition.CategoryIdentity.Id);
				dba.AddInParameter(cmd, "@CatId", DbType.Binary, BinaryConverter.ConvertStringToByte(targetDefinition.CategoryIdentity.Id));
				// The name comes from the identity object, not from a property on the definition
				// itself.
				dba.AddInParameter(cmd, "@Name", DbType.String, targetDefinition.Identity.Name);
				dba.AddInParameter(cmd, "@Description", DbType.String, targetDefinition.Description);
				
				dba.AddInParameter(cmd, "@EventId", DbType.Binary, BinaryConverter.ConvertStringToByte(targetDefinition.EventDefinitionIdentity.Id));
				// The generated SQL text is computed from the target, after its criteria functions
				// were reset above.
				dba.AddInParameter(cmd, "@GeneratedSql", DbType.String, GenerateSQLForTargetDefinition(targetDefinition));

				if (isImport && targetDefinition.LastModifiedDate != default(DateTime))
					dba.AddInParameter(cmd, "@ModiDate", DbType.DateTime, targetDefinition.LastModifiedDate);
				else
					dba.AddInParameter(cmd, "@ModiDate", DbType.DateTime, DateTime.Now);
				dba.AddInParameter(cmd, "@ModResId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
				dba.AddInParameter(cmd, "@Frequency", DbType.Int16, targetDefinition.Frequency);

				// The header row is inserted before the criteria rows that refer to it by
				// TARGET_ID.
				dba.ExecuteNonQuery(cmd);

				TargetDefinitionCriteria originalCriteria = new TargetDefinitionCriteria();
				originalCriteria.DataId = targetDefinition.FieldId;
				// The target's stored function is cast to FunctionType so it can be compared with
				// Count below.
				originalCriteria.Function = (FunctionType)targetDefinition.Function;
				originalCriteria.Operator = targetDefinition.TargetCondition;
				originalCriteria.Value = targetDefinition.TargetValue;
				// As with alerts, a Count target has no data field, so DataId is cleared and later
				// replaced by the target id.
				if (originalCriteria.Function == FunctionType.Count)
				{
					originalCriteria.DataId = null;
				}

				this.AddTargetDefinitionCriteria(targetDefinition.Identity.Id, originalCriteria);
				if (targetDefinition.Criteria != null)
				{
					foreach (TargetDefinitionCriteria nextCriteria in targetDefinition.Criteria)
					{
						// Extra criteria need a non-null value with a non-empty string form and a
						// non-empty operator; others are silently skipped.
						if (nextCriteria.Value != null)
							if (!string.IsNullOrEmpty(nextCriteria.Value.ToString()) && !string.IsNullOrEmpty(nextCriteria.Operator))
							{

								AddTargetDefinitionCriteria(targetDefinition.Identity.Id, nextCriteria);

							}
					}
				}
			}
			catch (DbException exception)
			{
				if (DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType.SqlServer))
					throw ExceptionHandler.CreateUserException(ErrorCode.UniqueConstraintError, exception);
				else if (DatabaseAccessor.IsForeignKeyConstraintError(exception, DatabaseType.SqlServer))
					throw ExceptionHandler.CreateUserException(ErrorCode.ForeignKeyConstraintError, exception);
				else
					throw ExceptionHandler.CreateSystemException(ErrorCode.UnhandledException, exception);
			}

			return targetDefinition.Identity;
		}

		/// <summary>
		/// Generates the alert.
		/// </summary>
		/// <param name="alertDefinition">The alert definition.</param>
		public void GenerateAlert(AlertDefinition alertDefinition)
		{
			// Only the alert argument is checked; its identity and frequency are used as they are.
			ArgumentValidator.ValidateForNotNull("alertDefinition", alertDefinition);

			try
			{
				DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				string sql = @"INSERT INTO RUNTIME_ALERT (ID, ALERT_ID, DATETIME_RAISED) VALUES(@ID, @ALERTID, @DATETIME_RAISED)";
				DatabaseCommand cmd = dba.GetSqlStringCommand(sql);
				// Each raised alert gets its own new GUID, so raising the same alert twice adds
				// two RUNTIME_ALERT rows.
				string id = BinaryConverter.GenerateGuid();
				dba.AddInParameter(cmd, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(id));
				dba.AddInParameter(cmd, "@ALERTID", DbType.Binary, BinaryConverter.ConvertStringToByte(alertDefinition.Identity.Id));
				dba.AddInParameter(cmd, "@DATETIME_RAISED", DbType.DateTime, DateTime.Now);
				// The raised-alert row is inserted before the definition's next processing time is
				// moved.
				dba.ExecuteNonQuery(cmd);

				// Calculate the next date and time based on the frequency
				DateTime nextProcessDate = GetNextDateBasedOnFrequency((Frequency)alertDefinition.Frequency);
				sql = "UPDATE ALERT_DEFINITION SET DATETIME_TO_NEXT_PROCESS = @DATETIME_RAISED WHERE ID = @ID";
				cmd = dba.GetSqlStringCommand(sql);
				dba.AddInParameter(cmd, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(alertDefinition.Identity.Id));
				// The @DATETIME_RAISED parameter here holds the next processing date, not the time
				// the alert was raised.
				dba.AddInParameter(cmd, "@DATETIME_RAISED", DbType.DateTime, nextProcessDate);
				dba.ExecuteNonQuery(cmd);

			}
			catch (DbException exception)
			{
				// Every database error here becomes a system exception; no constraint errors are
				// reported as user errors.
				throw ExceptionHandler.CreateSystemException(ErrorCode.UnhandledException, exception);
			}
		}

		/// <summary>
		/// Records one raised runtime event. When a state identifier is given, earlier active
		/// events with that identifier are deactivated before the new row is inserted as active.
		/// dataColumns and dataColumnValues are comma-separated SQL fragments that are placed
		/// directly into the insert.
		/// </summary>
		public void AddRuntimeBusinessEvent(RuntimeBusinessEvent businessEvent,
			string stateIdentifierValue, string dataColumns, string dataColumnValues)
		{
			ArgumentValidator.ValidateForNotNull("businessEvent", businessEvent);

			try
			{
				DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand cmd = null;
				string sql = string.Empty;

				// With a null or empty state identifier, no earlier rows are deactivated.
				if (!string.IsNullOrEmpty(stateIdentifierValue))
				{
					// Clearing ACTIVE before the insert means the newest event for this identifier
					// is the active one once the insert succeeds.
					sql = "UPDATE RUNTIME_EVENT SET ACTIVE = 0 WHERE ACTIVE = 1 AND STATE_EVENT_IDENTIFIER = @STATEEVENTIDENTIFIER";
					cmd = dba.GetSqlStringCommand(sql);
					dba.AddInParameter(cmd, "@STATEEVENTIDENTIFIER", DbType.String, stateIdentifierValue);
					dba.ExecuteNonQuery(cmd);
				}

				// The new event row's id is generated here and is not returned to the caller.
				string id = BinaryConverter.GenerateGuid();
				sql = "INSERT INTO RUNTIME_EVENT(ID,EVENT_ID, DATETIME_RAISED ,";

				// The extra columns are used only when both the names and the values are
				// non-empty; if either is missing, both are left out so the column and value
				// counts still match.
				if (!string.IsNullOrEmpty(dataColumns) && !string.IsNullOrEmpty(dataColumnValues))
				{
					sql += dataColumns + ",";
				}

				// For dataColumns "A,B" and dataColumnValues "1,2" the finished statement reads
				// INSERT INTO RUNTIME_EVENT(ID,EVENT_ID, DATETIME_RAISED ,A,B,
				// STATE_EVENT_IDENTIFIER, ACTIVE ) VALUES (@ID, @EVENTID,
				// @DATETIMERAISED,1,2,@STATEEVENTIDENTIFIER,1).
				sql += " STATE_EVENT_IDENTIFIER, ACTIVE ) VALUES (@ID, @EVENTID, @DATETIMERAISED,";
				if (!string.IsNullOrEmpty(dataColumns) && !string.IsNullOrEmpty(dataColumnValues))
				{
					sql += dataColumnValues + ",";
				}
				// The new row is always inserted with ACTIVE set to 1.
				sql += "@STATEEVENTIDENTIFIER,1)";

				cmd = dba.GetSqlStringCommand(sql);

				dba.AddInParameter(cmd, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(id));
				dba.AddInParameter(cmd, "@EVENTID", DbType.Binary, BinaryConverter.ConvertStringToByte(businessEvent.EvenId));
				dba.AddInParameter(cmd, "@DATETIMERAISED", DbType.DateTime, DateTime.Now);
				// The state identifier is bound even when it is empty, because the statement
				// always contains @STATEEVENTIDENTIFIER.
				dba.AddInParameter(cmd, "@STATEEVENTIDENTIFIER", DbType.String, stateIdentifierValue);
				dba.ExecuteNonQuery(cmd);
			}
			catch (DbException exception)
			{
				// Database errors are reported only as system exceptions.
				throw ExceptionHandler.CreateSystemException(ErrorCode.UnhandledException, exception);
			}
		}
		#endregion // IBusinessEventRepository Members

		#region Utility Functions

		/// <summary>
		/// Adds a criteria of the target definition.
		/// </summary>
		/// <param name="targetDefinitionId">The target definition id.</param>
		/// <param name="criteria">The target definition criteria.</param>
		private void AddTargetDefinitionCriteria(string targetDefinitionId, TargetDefinitionCriteria criteria)
		{
			// Only the criteria object is checked; targetDefinitionId is used as given.
			ArgumentValidator.ValidateForNotNull("criteria", criteria);

			try
			{
				DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				string sql = @"INSERT INTO TARGET_DEFINITION_CRITERIA(ID, DATA_ID, TARGET_ID, FUNCTION_TYPE,
			                            OPERATOR, VALUE)
                                VALUES(@CriteriaId, @DataId,@TargetId,@Function,@Operator,@Value)";
				DatabaseCommand cmd = dba.GetSqlStringCommand(sql);
				// A new GUID is always assigned, overwriting any id the criteria object already
				// had, and it is written back onto the caller's criteria.
				criteria.Id = BinaryConverter.GenerateGuid();
				dba.AddInParameter(cmd, "@CriteriaId", DbType.Binary, BinaryConverter.ConvertStringToByte(criteria.Id));
				// An empty DataId is replaced with the target's own id and written back onto the
				// criteria; this is the Count case set up by AddTargetDefinition.
				if (String.IsNullOrEmpty(criteria.DataId))
				{
					criteria.DataId = targetDefinitionId;
				}
				dba.AddInParameter(cmd, "@DataId", DbType.Binary, BinaryConverter.ConvertStringToByte(criteria.DataId));
				dba.AddInParameter(cmd, "@TargetId", DbType.Binary, BinaryConverter.ConvertStringToByte(targetDefinitionId));
				// The FunctionType value is passed with an Int16 parameter type for FUNCTION_TYPE.
				dba.AddInParameter(cmd, "@Function", DbType.Int16, criteria.Function);
				dba.AddInParameter(cmd, "@Operator", DbType.String, criteria.Operator);
				dba.AddInParameter(cmd, "@Value", DbType.String, criteria.Value);

				dba.ExecuteNonQuery(cmd);

			}
			catch (DbException exception)
			{
				// Only unique violations become user exceptions here; foreign key and other
				// database errors become system exceptions.
				if (DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType.SqlServer))
					throw ExceptionHandler.CreateUserException(ErrorCode.UniqueConstraintError, exception);
				else
					throw ExceptionHandler.CreateSystemException(ErrorCode.UnhandledException, exception);
			}

		}

		/// <summary>
		/// Adds a criteria of the alert definition.
		/// </summary>
		/// <param name="alertDefinitionId">The alert definition id.</param>
		/// <param name="alertCriteria">The alert criteria.</param>
		private void AddAlertDefinitionDataCriteria(string alertDefinitionId, AlertDefinitionCriteria alertCriteria)
		{
			// Only the criteria object is checked; alertDefinitionId is used as given.
			ArgumentValidator.ValidateForNotNull("alertCriteria", alertCriteria);

			try
			{
				DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				string sql = @"INSERT INTO ALERT_DEFINITION_CRITERIA(ID, DATA_ID, ALERT_ID, FUNCTION_TYPE,
			                            OPERATOR, VALUE)
                                VALUES(@CriteriaId, @DataId,@AlertId,@Function,@Operator,@Value)";
				DatabaseCommand cmd = dba.GetSqlStringCommand(sql);
				// Each call creates a fresh GUID for the criteria row, replacing any id already on
				// the object.
				alertCriteria.Id = BinaryConverter.GenerateGuid();
				dba.AddInParameter(cmd, "@CriteriaId", DbType.Binary, BinaryConverter.ConvertStringToByte(alertCriteria.Id));
				// An empty DataId falls back to the alert's own id; the change stays on the
				// caller's criteria object.
				if (String.IsNullOrEmpty(alertCriteria.DataId))
				{
					alertCriteria.DataId = alertDefinitionId;
				}
				dba.AddInParameter(cmd, "@DataId", DbType.Binary, BinaryConverter.ConvertStringToByte(alertCriteria.DataId));
				dba.AddInParameter(cmd, "@AlertId", DbType.Binary, BinaryConverter.ConvertStringToByte(alertDefinitionId));
				// The function is stored as a short; additional filters of a new alert arrive here
				// already set to NotUsed.
				dba.AddInParameter(cmd, "@Function", DbType.Int16, alertCriteria.Function);
				dba.AddInParameter(cmd, "@Operator", DbType.String, alertCriteria.Operator);
				dba.AddInParameter(cmd, "@Value", DbType.String, alertCriteria.Value);

				dba.ExecuteNonQuery(cmd);

			}
			catch (DbException exception)
			{
				// Unique violations become user exceptions; all other database errors become
				// system exceptions.
				if (DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType.SqlServer))
					throw ExceptionHandler.CreateUserException(ErrorCode.UniqueConstraintError, exception);
				else
					throw ExceptionHandler.CreateSystemException(ErrorCode.UnhandledException, exception);
			}

		}

		/// <summary>
		/// Gets the alert start date.
		/// </summary>
		/// <param name="frequency">The frequency.</param>
		private DateTime GetAlertStartDate(Frequency frequency)
		{
			// Current local time is the result for any frequency value not handled by the switch.
			DateTime startDate = DateTime.Now;
			switch (frequency)
			{
				case Frequency.Hourly:
					// Truncates to the start of the current hour; 14:37:52 becomes 14:00:00 on the
					// same day.
					startDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0, 0);
					break;
				case Frequency.Daily:
					startDate = DateTime.Today;
					break;
				case Frequency.Weekly:
					// The week start depends on the current thread culture, so the same moment can
					// give different dates under different cultures.
					CultureInfo currCulture = CultureInfo.CurrentCulture;
					// For example, on a Wednesday with Sunday as the culture's first day, the date
					// steps back three days to that Sunday.
					startDate = GetFirstDateOfWeek(DateTime.Now, currCulture);
					break;
				case Frequency.Monthly:
					// Start of the current month at midnight.
					startDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
					break;
				case Frequency.Quarterly:
					// Start of the current calendar quarter, e.g. any date in August gives 1 July.
					startDate = FirstDayOfQuarter(DateTime.Now);
					break;
				case Frequency.Annually:
					// Start of the current calendar year.
					startDate = new DateTime(DateTime.Now.Year, 1, 1);
					break;
			}
			return startDate;
		}

		/// <summary>
		/// Walks back one day at a time from the given date's midnight until it reaches the
		/// culture's first day of the week; this takes at most six steps, and none when the date
		/// already falls on that day.
		/// </summary>
		private DateTime GetFirstDateOfWeek(DateTime dayInWeek, CultureInfo cultureInfo)
		{

			System.DayOfWeek firstDay = cultureInfo.DateTimeFormat.FirstDayOfWeek;
			DateTime firstDayInWeek = dayInWeek.Date;
			// The time of day was dropped above, so the result is always midnight.
			while (firstDayInWeek.DayOfWeek != firstDay)
				firstDayInWeek = firstDayInWeek.AddDays(-1);

			return firstDayInWeek;
		}
		/// <summary>
		/// Works out the calendar quarter and returns its first day at midnight.
		/// </summary>
		private DateTime FirstDayOfQuarter(DateTime dateIn)
		{
			// Quarter number 1 to 4: month 8 gives (7 / 3) + 1 = 3 using integer division.
			var q = (dateIn.Month - 1) / 3 + 1;
			// The first month of quarter q is 3q - 2, so quarter 3 starts in month 7 and quarter 1
			// in month 1.
			return new DateTime(dateIn.Year, (3 * q) - 2, 1);
		}

		/// <summary>
		/// Returns the given category id if it is non-empty and the category repository confirms it
		/// exists; otherwise returns a fixed fallback category id, so every definition row gets
		/// some category.
		/// </summary>
		private string GetCategoryIdForAddInParameter(string categoryId)
		{
			if (!String.IsNullOrEmpty(categoryId))
			{
				// A category repository is created on each call that has a non-empty id.
				var repository = RepositoryFactory.CreateCategoryRepository();
				if (!repository.CheckCategoryIdExists(categoryId))
				{
					// An id that does not exist is replaced by the same fallback used for an empty
					// id.
					categoryId = "201F370CA5164F76ADDD8EEEFF666AF7";
				}
			}
			else
			{
				// A null or empty id gets the fallback without consulting the repository.
				categoryId = "201F370CA5164F76ADDD8EEEFF666AF7";
			}
			return categoryId;
		}
		#endregion // Utility Functions

	}
}
