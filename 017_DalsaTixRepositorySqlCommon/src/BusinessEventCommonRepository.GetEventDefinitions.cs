/*
 * Reads event definitions, alert definitions and their mapping and criteria rows from the main SQL
 * Server database into model collections, and answers whether a name or ID is already taken. Each
 * public method validates its argument, opens a new DatabaseAccessor on MainDBConnectionString,
 * runs a parameterized command and maps reader columns by position, not by name. Any DbException
 * is rewrapped as a system exception with ErrorCode.ProcessingError, while other exceptions pass
 * through unchanged. The two list queries append a WHERE clause and its parameters, both built by
 * SearchTextSqlGenerator from the caller's filter. GetEventDefinition fills one definition and
 * then calls IsUsedByTarget, GetEventDefinitionDataCollection and GetNodeMappings to load its
 * related data.
 */
namespace DalsaTix.Repository.SqlCommon
{
	using System;
	using System.Data;
	using System.Data.Common;
	using System.Globalization;
	using System.Text;
	using System.Security.Principal;

	using Agility.Common.Validation;
	using DalsaTix.Common;
	using DalsaTix.Common.ErrorHandling;
	using DalsaTix.Common.Database;
	using DalsaTix.Common.Utilities;
	using DalsaTix.Core.Model;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Interfaces.Repository;
	using DalsaTix.Core.Model.BusinessEvents;
	using DalsaTix.Repository.SqlCommon.SqlGenerators;
	using DalsaTix.Core.Model.Search;

	using Utility = DalsaTix.Common.Utilities;

	/// <summary>
	/// Contains methods to handle all Business Event related operations
	/// </summary>
	public partial class BusinessEventCommonRepository : BaseRepository, IBusinessEventRepository
	{
		/// <summary>
		/// ExecuteEventProcessDataMappingCollectionDataReaderForDelete
		/// </summary>
		/// <param name="databaseAccessor">databaseAccessor</param>
		/// <param name="databaseCommand">databaseCommand</param>
		/// <returns>EventProcessDataMappingCollection</returns>
		private EventProcessDataMappingCollection ExecuteEventProcessDataMappingCollectionDataReaderForDelete(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
		{
			// Starts empty and is returned empty when the command yields no rows.
			EventProcessDataMappingCollection eventProcessDataMappingCollection = new EventProcessDataMappingCollection();

			// The caller supplies the command, and its SELECT must return Id, EventDataId,
			// FormFieldId, VariableId and EventNodeId in that column order. The using block
			// disposes the reader before the collection is returned.
			using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
			{
				while (dataReader.Read())
				{
					EventProcessDataMapping mapping = new EventProcessDataMapping();
					// Columns 0, 1 and 4 are cast straight to byte[] without a null check, so the
					// query must return non-null values for them.
					mapping.Id = Utility.BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
					mapping.EventDataId = Utility.BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1));
					// FormFieldId is optional, and the property keeps its default when the column
					// is null.
					if (!dataReader.IsDBNull(2))
					{
						mapping.FormFieldId = Utility.BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(2));
					}

					if (!dataReader.IsDBNull(3))
					{
						// VariableId is read as text and trimmed, so trailing padding from a
						// fixed-width column is removed.
						mapping.VariableId = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
					}

					mapping.EventNodeId = Utility.BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4));

					eventProcessDataMappingCollection.Add(mapping);
				}
			}

			return eventProcessDataMappingCollection;
		}

		/// <summary>
		/// ExecuteEventProcessNodeMappingCollectionDataReaderForDelete
		/// </summary>
		/// <param name="databaseAccessor">databaseAccessor</param>
		/// <param name="databaseCommand">databaseCommand</param>
		/// <returns>EventProcessNodeMappingCollection</returns>
		private EventProcessNodeMappingCollection ExecuteEventProcessNodeMappingCollectionDataReaderForDelete(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
		{
			EventProcessNodeMappingCollection eventProcessNodeMappingCollection = new EventProcessNodeMappingCollection();

			// Expected column order is Id, ProcessId, NodeId, Version, then the optional state
			// event id.
			using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
			{
				while (dataReader.Read())
				{
					EventProcessNodeMapping mapping = new EventProcessNodeMapping();
					mapping.Id = Utility.BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
					mapping.ProcessId = Utility.BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1));
					// Convert.ToInt16 throws OverflowException for values outside -32768..32767.
					// Version is read as Int64 instead.
					mapping.NodeId = Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
					mapping.Version = Convert.ToInt64(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
					if (!dataReader.IsDBNull(4))
					{
						// Both StateEventIdVar and StateEventId get the same trimmed string. When
						// the column is null, both keep their defaults.
						mapping.StateEventIdVar = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
						mapping.StateEventId = mapping.StateEventIdVar;
					}

					eventProcessNodeMappingCollection.Add(mapping);
				}
			}

			return eventProcessNodeMappingCollection;
		}

		/// <summary>
		/// ExecuteAlertDefinitionCriteriaCollectionDataReaderForDelete
		/// </summary>
		/// <param name="databaseAccessor">databaseAccessor</param>
		/// <param name="databaseCommand">databaseCommand</param>
		/// <returns>AlertDefinitionCriteriaCollection</returns>
		private AlertDefinitionCriteriaCollection ExecuteAlertDefinitionCriteriaCollectionDataReaderForDelete(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
		{
			AlertDefinitionCriteriaCollection alertDefinitionCriteriaCollection = new AlertDefinitionCriteriaCollection();

			// Expected column order is Id, DataId, Function, Operator, Value. None of the last
			// three are null-checked.
			using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
			{
				while (dataReader.Read())
				{
					AlertDefinitionCriteria alertDefinitionCriteria = new AlertDefinitionCriteria();
					alertDefinitionCriteria.Id = Utility.BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
					alertDefinitionCriteria.DataId = Utility.BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1));
					// Function is stored here as a raw short, while the target criteria reader
					// casts the same column to FunctionType.
					alertDefinitionCriteria.Function = Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
					// Convert.ToString on a DBNull value gives an empty string, so a null Operator
					// or Value becomes "" rather than failing.
					alertDefinitionCriteria.Operator = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
					alertDefinitionCriteria.Value = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();

					alertDefinitionCriteriaCollection.Add(alertDefinitionCriteria);
				}
			}

			return alertDefinitionCriteriaCollection;
		}

		/// <summary>
		/// ExecuteTargetDefinitionCriteriaCollectionDataReaderForDelete
		/// </summary>
		/// <param name="databaseAccessor">databaseAccessor</param>
		/// <param name="databaseCommand">databaseCommand</param>
		/// <returns>TargetDefinitionCriteriaCollection</returns>
		private TargetDefinitionCriteriaCollection ExecuteTargetDefinitionCriteriaCollectionDataReaderForDelete(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
		{
			TargetDefinitionCriteriaCollection targetDefinitionCriteriaCollection = new TargetDefinitionCriteriaCollection();

			// Same column layout as the alert criteria reader: Id, DataId, Function, Operator,
			// Value.
			using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
			{
				while (dataReader.Read())
				{
					TargetDefinitionCriteria targetDefinitionCriteria = new TargetDefinitionCriteria();
					targetDefinitionCriteria.Id = Utility.BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
					targetDefinitionCriteria.DataId = Utility.BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1));
					// An enum cast does not range-check, so a number with no matching FunctionType
					// member is still stored as is.
					targetDefinitionCriteria.Function = (FunctionType)Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
					targetDefinitionCriteria.Operator = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
					targetDefinitionCriteria.Value = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
					
					targetDefinitionCriteriaCollection.Add(targetDefinitionCriteria);
				}
			}

			return targetDefinitionCriteriaCollection;
		}

		/// <summary>
		/// Gets event defintions from the DB that satisfy the search criteria
		/// </summary>
		/// <param name="eventDefinitionFilter">Event definition struct ure containg the search criteria</param>
		/// <returns>The collection of event definitions</returns>
		/// <exception cref="InvalidOperationException">Thrown if data could not be returned or relationships could not be established.</exception>
		public EventDefinitionCollection GetEventDefinitions(EventDefinitionFilter eventDefinitionFilter)
		{
			// Parameter cannot be null
			ArgumentValidator.ValidateForNotNull("eventDefinitionFilter", eventDefinitionFilter);

			// Returned empty when no definition matches the filter.
			EventDefinitionCollection eventDefinitionCollection = new EventDefinitionCollection();

			try
			{
				// Each call builds its own accessor. No connection or accessor is shared between
				// the methods.
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				// The SQL is built in three steps: the fixed SELECT with its join, then the
				// generated WHERE clause, then ORDER BY. The WHERE clause has to come before ORDER
				// BY, so that order must be kept.
				var sqlCommand = new StringBuilder();
				var searchTextSqlGenerator = new SearchTextSqlGenerator();

				// Add the statements for selection of objects
				sqlCommand.Append(@"SELECT E.ID, E.CATEGORY_ID, E.NAME, E.DESCRIPTION, 
                        E.LAST_MODIFIED_DATE, E.LAST_MODIFIED_RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME
                        FROM EVENT_DEFINITION AS E
                        LEFT OUTER JOIN AW_RESOURCE ON E.LAST_MODIFIED_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID");

				// The filter carries the caller's search text, category and resource. The column
				// fields tell the generator to compare against the E alias used in the SELECT.
				var searchTextFilter = new SearchTextFilter();
				searchTextFilter.SearchText = eventDefinitionFilter.SearchText;
				searchTextFilter.Category = eventDefinitionFilter.CategoryIdentity;
				searchTextFilter.CategoryColumn = "E.CATEGORY_ID";
				searchTextFilter.Resource = eventDefinitionFilter.ResourceIdentity;
				searchTextFilter.SearchColumn = "E.NAME";

				DatabaseParameterCollection dbParameters;
				// The generator returns a clause fragment that is appended right after the join,
				// and hands back through dbParameters the values that clause refers to.
				sqlCommand.Append(searchTextSqlGenerator.GetCategoryWhereClauseForSearchText(searchTextFilter, out dbParameters));

				sqlCommand.Append(" ORDER BY E.NAME ASC");

				DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sqlCommand.ToString());

				// Parameters are bound only when the generator produced some, because it may
				// return null or an empty collection for an unrestricted search.
				if (dbParameters != null && dbParameters.Count > 0)
				{
					databaseAccessor.AddInParameters(command, dbParameters);
				}

				// Rows arrive sorted by name, and the collection keeps that order.
				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(command))
				{
					while (dataReader.Read())
					{
						EventDefinition eventDefinition = new EventDefinition();

						// Id and CategoryId are cast without a null check, so both columns must be
						// non-null.
						eventDefinition.Id = Utility.BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));                        
						eventDefinition.CategoryId = Utility.BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1));
						eventDefinition.Name = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
						// Identity is built from the Id and Name just read, so it always matches
						// the definition's own fields.
						eventDefinition.Identity = new EventDefinitionIdentity { Id = eventDefinition.Id, Name = eventDefinition.Name };

						if (!dataReader.IsDBNull(3))
						{
							eventDefinition.Description = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
						}

						if (!dataReader.IsDBNull(4))
						{
							// Here LastModifiedDate is set only when the column is non-null.
							// GetEventDefinition instead reads it unconditionally.
							eventDefinition.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
						}

						if (!dataReader.IsDBNull(5))
						{
							eventDefinition.LastModifiedBy.Id = Utility.BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(5));
						}

						// Because of the LEFT OUTER JOIN, RESOURCE_NAME is null when the resource
						// id is null or has no AW_RESOURCE row. In that case the name falls back
						// to "Unknown".
						if (!dataReader.IsDBNull(6))
						{
							eventDefinition.LastModifiedBy.Name = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
						}
						else
						{
							eventDefinition.LastModifiedBy.Name = "Unknown";
						}

						// Add event definition to event definition collection
						eventDefinitionCollection.Add(eventDefinition);
					}
				}
			}
			catch (DbException dbException)
			{
				// Throw system exception error
				throw ExceptionHandler.CreateSystemException(ErrorCode.ProcessingError, dbException);
			}

			// Cast or conversion errors raised while mapping are not DbException, so they escape
			// the catch above unwrapped.
			return eventDefinitionCollection;
		}

		/// <summary>
		/// Gets event defintion from the DB that satisfy the search criteria
		/// </summary>
		/// <param name="eventDefinitionIdentity">Event definition struct ure containg the search criteria</param>
		/// <returns>Event definition if searched by id
		/// Event definition Identifier for searched by name.</returns>
		/// <exception cref="InvalidOperationException">Thrown if data could not be returned or relationships could not be established.</exception>
		public EventDefinitionIdentity GetEventDefinitionIdentity(EventDefinitionIdentity eventDefinitionIdentity)
		{
			// Parameter cannot be null
			ArgumentValidator.ValidateForNotNull("eventDefinitionIdentity", eventDefinitionIdentity);

			try
			{
				// Matches the name exactly. If several rows share the name, only the first row
				// read is used.
				string sqlCommand = @"SELECT ID FROM EVENT_DEFINITION WHERE NAME = @Name";

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sqlCommand);
				// The name is bound as a parameter, not concatenated into the SQL text.
				databaseAccessor.AddInParameter(command, "@Name", DbType.String, eventDefinitionIdentity.Name);

				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(command))
				{
					if (dataReader.Read())
					{
						// Writes the Id into the caller's object. The same instance is then
						// returned, so the argument is modified in place.
						eventDefinitionIdentity.Id = Utility.BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
					}
					else
					{
						// A missing name raises a user exception. It is not a DbException, so it
						// passes through the catch unchanged.
						throw ExceptionHandler.CreateUserException(ErrorCode.EventDefinitionNotFound, null);
					}
				}
			}
			catch (DbException dbException)
			{
				// Throw system exception error
				throw ExceptionHandler.CreateSystemException(ErrorCode.ProcessingError, dbException);
			}

			return eventDefinitionIdentity;
		}

		/// <summary>
		/// Gets event defintion from the DB that satisfy the search criteria
		/// </summary>
		/// <param name="eventDefinitionIdentity">Event definition struct ure containg the search criteria</param>
		/// <returns>Event definition</returns>
		/// <exception cref="InvalidOperationException">Thrown if data could not be returned or relationships could not be established.</exception>
		public EventDefinition GetEventDefinition(EventDefinitionIdentity eventDefinitionIdentity)
		{
			// Parameter cannot be null
			ArgumentValidator.ValidateForNotNull("eventDefinitionIdentity", eventDefinitionIdentity);

			// Stays null when no row has the given Id, so a caller gets null here rather than an
			// exception.
			EventDefinition eventDefinition = null;

			try
			{
				string sqlCommand = @"SELECT E.ID, E.CATEGORY_ID, E.NAME, E.DESCRIPTION, 
                        E.LAST_MODIFIED_DATE, E.LAST_MODIFIED_RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME 
                        FROM EVENT_DEFINITION AS E 
                        LEFT OUTER JOIN AW_RESOURCE ON E.LAST_MODIFIED_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID 
                        WHERE E.ID = @EventDefId 
                        ORDER BY E.NAME";

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sqlCommand);
				// The string Id is converted to bytes to match the binary ID column.
				databaseAccessor.AddInParameter(command, "@EventDefId", DbType.Binary, Utility.BinaryConverter.ConvertStringToByte(eventDefinitionIdentity.Id));

				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(command))
				{
					// Each row replaces the previous object, so if more than one row came back,
					// the last one would be kept.
					while (dataReader.Read())
					{
						eventDefinition = new EventDefinition();

						eventDefinition.Id = Utility.BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));                        
						eventDefinition.CategoryId = Utility.BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1));
						eventDefinition.Name = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();

						if (!dataReader.IsDBNull(3))
						{
							eventDefinition.Description = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
						}

						// Unlike the list query, this reads LastModifiedDate without a null check,
						// so the column must hold a value.
						eventDefinition.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);

						if (!dataReader.IsDBNull(5))
						{
							eventDefinition.LastModifiedBy.Id = Utility.BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(5));
						}

						if (!dataReader.IsDBNull(6))
						{
							eventDefinition.LastModifiedBy.Name = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
						}
						else
						{
							// Same "Unknown" fallback as the list query when the joined resource
							// name is null.
							eventDefinition.LastModifiedBy.Name = "Unknown";
						}
					}
				}

				// Related data is loaded only for a found definition. The loads run after the
				// reader above is disposed, each through its own call.
				if (eventDefinition != null)
				{
					eventDefinition.IsUsedByTarget = this.IsUsedByTarget(eventDefinition.Id);
					eventDefinition.Data = this.GetEventDefinitionDataCollection(eventDefinition.Id);
					eventDefinition.NodeMappings = this.GetNodeMappings(eventDefinition.Id);
				}
			}
			catch (DbException dbException)
			{
				// Throw system exception error
				throw ExceptionHandler.CreateSystemException(ErrorCode.ProcessingError, dbException);
			}

			// Return the event defintion
			return eventDefinition;
		}

		/// <summary>
		/// Whether event definition exists or not in the database
		/// </summary>
		/// <param name="eventDefinitionIdentity">Event defintion identity</param>
		/// <returns>Whether event definition exists or not in the database true if event defintion exists, else false.</returns>
		/// <exception cref="InvalidOperationException">Thrown if data could not be returned or relationships could not be established.</exception>
		public bool DoesEventDefinitionNameAlreadyExist(EventDefinitionIdentity eventDefinitionIdentity)
		{
			// Parameter cannot be null
			ArgumentValidator.ValidateForNotNull("eventDefinitionIdentity", eventDefinitionIdentity);

			try
			{
				// Excluding the row with the same Id lets a definition keep its own name. For
				// example, if row A is named "X", then checking {Id A, Name "X"} returns false,
				// while checking {Id B, Name "X"} returns true.
				string sqlCommand = @" Select ID, NAME
							    FROM EVENT_DEFINITION
							    WHERE NAME = @Name AND ID <> @Id";

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sqlCommand);
				databaseAccessor.AddInParameter(command, "@Name", DbType.String, eventDefinitionIdentity.Name);
				// The Id is compared as binary, so the string must convert to the same bytes that
				// are stored in the ID column.
				databaseAccessor.AddInParameter(command, "@Id", DbType.Binary, Utility.BinaryConverter.ConvertStringToByte(eventDefinitionIdentity.Id));

				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(command))
				{
					// Finding any row is enough. Returning from inside the using block still
					// disposes the reader.
					if (dataReader.Read())
					{
						// Name already exists
						return true;
					}
				}
			}
			catch (DbException dbException)
			{
				// Throw system exception error
				throw ExceptionHandler.CreateSystemException(ErrorCode.ProcessingError, dbException);
			}

			// Reached only when no other row carries the name.
			return false;
		}

		/// <summary>
		/// Whether target definition exists or not in the database
		/// </summary>
		/// <param name="targetDefinitionIdentity">target defintion identity</param>
		/// <returns>Whether target definition name exists or not in the database true if target defintion name exists, else false.</returns>
		/// <exception cref="InvalidOperationException">Thrown if data could not be returned or relationships could not be established.</exception>
		public bool DoesTargetDefinitionNameAlreadyExist(TargetDefinitionIdentity targetDefinitionIdentity)
		{
			// Parameter cannot be null
			ArgumentValidator.ValidateForNotNull("targetDefinitionIdentity", targetDefinitionIdentity);

			try
			{
				// Same duplicate-name rule as the event check, applied to TARGET_DEFINITION. A row
				// with the caller's own Id is ignored.
				string sqlCommand = @" Select ID, NAME
							    FROM TARGET_DEFINITION
							    WHERE NAME = @Name AND ID <> @Id";

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sqlCommand);
				databaseAccessor.AddInParameter(command, "@Name", DbType.String, targetDefinitionIdentity.Name);
				// The target Id is bound as binary, like the event Id in the method above.
				databaseAccessor.AddInParameter(command, "@Id", DbType.Binary, Utility.BinaryConverter.ConvertStringToByte(targetDefinitionIdentity.Id));

				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(command))
				{
					// Any returned row means another target definition already uses the name.
					if (dataReader.Read())
					{
						// Name already exists
						return true;
					}
				}
			}
			catch (DbException dbException)
			{
				// Throw system exception error
				throw ExceptionHandler.CreateSystemException(ErrorCode.ProcessingError, dbException);
			}

			return false;
		}

		/// <summary>
		/// Whether event definition exists or not in the database
		/// </summary>
		/// <param name="eventDefinitionIdentity">Event defintion identity</param>
		/// <returns>true if event defintion exists, else false.</returns>
		public bool DoesEventDefinitionExists(EventDefinitionIdentity eventDefinitionIdentity)
		{
			// Parameter cannot be null
			ArgumentValidator.ValidateForNotNull("eventDefinitionIdentity", eventDefinitionIdentity);

			// Stays false unless the count proves a match.
			bool eventExists = false;

			try
			{
				// COUNT(*) returns exactly one row even when nothing matches, so the decision
				// rests on the value, not on whether a row exists.
				string sqlCommand = "SELECT COUNT(*) FROM EVENT_DEFINITION WHERE ID = @EventId";

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sqlCommand);
				databaseAccessor.AddInParameter(command, "@EventId", DbType.Binary, Utility.BinaryConverter.ConvertStringToByte(eventDefinitionIdentity.Id));

				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(command))
				{
					if (dataReader.Read())
					{
						// Any count above zero means the Id exists. A zero count leaves
						// eventExists false.
						if (Convert.ToInt32(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
						{
							eventExists = true;
						}
					}
				}
			}
			catch (DbException dbException)
			{
				// Throw system exception error
				throw ExceptionHandler.CreateSystemException(ErrorCode.ProcessingError, dbException);
			}

			// Return whether the event defintion exists
			return eventExists;
		}

		/// <summary>
		/// Gets alert defintions from the DB that satisfy the search criteria
		/// </summary>
		/// <param name="alertDefinitionFilter">Alert definition struct ure containg the search criteria</param>
		/// <returns>The collection of alert definitions</returns>
		/// <exception cref="InvalidOperationException">Thrown if data could not be returned or relationships could not be established.</exception>
		public AlertDefinitionCollection GetAlertDefinitions(AlertDefinitionFilter alertDefinitionFilter)
		{
			// Parameter cannot be null
			ArgumentValidator.ValidateForNotNull("alertDefinitionFilter", alertDefinitionFilter);
			// This query requires a non-null CategoryIdentity, while GetEventDefinitions passes
			// its category on without that check.
			ArgumentValidator.ValidateForNotNull("alertDefinitionFilter CategoryIdentity", alertDefinitionFilter.CategoryIdentity);

			AlertDefinitionCollection alertDefinitionCollection = new AlertDefinitionCollection();

			try
			{
				var sqlCommand = new StringBuilder();
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				// Columns are read by position in this order: ID, CATEGORY_ID, NAME, DESCRIPTION,
				// EVENT_ID, GENERATED_SQL, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID,
				// FREQUENCY, RESOURCE_NAME.
				sqlCommand.Append(@"SELECT A.ID, A.CATEGORY_ID, A.NAME, A.DESCRIPTION, A.EVENT_ID, A.GENERATED_SQL, A.LAST_MODIFIED_DATE,
                        A.LAST_MODIFIED_RESOURCE_ID, A.FREQUENCY, AW_RESOURCE.RESOURCE_NAME
                        FROM ALERT_DEFINITION AS A
                        LEFT OUTER JOIN AW_RESOURCE ON A.LAST_MODIFIED_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID");
				DatabaseCommand command;

				var searchTextSqlGenerator = new SearchTextSqlGenerator();
				var searchTextFilter = new SearchTextFilter();
				// Filter composition mirrors the event query, but uses the A alias for the
				// category and name columns.
				searchTextFilter.Category = alertDefinitionFilter.CategoryIdentity;
				searchTextFilter.SearchText = alertDefinitionFilter.SearchText;
				searchTextFilter.Resource = alertDefinitionFilter.ResourceIdentity;
				searchTextFilter.CategoryColumn = "A.CATEGORY_ID";
				searchTextFilter.SearchColumn = "A.NAME";

				DatabaseParameterCollection dbParameters;

				// The generated WHERE clause must be appended before ORDER BY. Its parameters come
				// back through dbParameters.
				sqlCommand.Append(searchTextSqlGenerator.GetCategoryWhereClauseForSearchText(searchTextFilter, out dbParameters));
				sqlCommand.Append(" ORDER BY A.NAME");

				command = databaseAccessor.GetSqlStringCommand(sqlCommand.ToString());

				// Parameters are bound only when the generator returned some.
				if (dbParameters != null && dbParameters.Count > 0)
				{
					databaseAccessor.AddInParameters(command, dbParameters);
				}
				
				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(command))
				{
					while (dataReader.Read())
					{
						AlertDefinition alertDefinition = new AlertDefinition();

						// The Id is stored on the definition's Identity object instead of on a
						// top-level Id property.
						alertDefinition.Identity.Id = Utility.BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
						alertDefinition.CategoryId = Utility.BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1));
						alertDefinition.Name = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();

						if (!dataReader.IsDBNull(3))
						{
							alertDefinition.Description = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
						}

						// EventId, GeneratedSql and LastModifiedDate are read without null checks.
						// A null EventId fails the byte[] cast, and a null date fails the DateTime
						// conversion.
						alertDefinition.EventId = Utility.BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4));
						alertDefinition.GeneratedSql = Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
						alertDefinition.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);

						if (!dataReader.IsDBNull(7))
						{
							// LastModifiedById holds the resource id as a string, while
							// LastModifiedBy below holds the display name.
							alertDefinition.LastModifiedById = Utility.BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(7));
						}

						// Frequency must fit in a short, or Convert.ToInt16 throws
						// OverflowException.
						alertDefinition.Frequency = Convert.ToInt16(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture);

						if (!dataReader.IsDBNull(9))
						{
							alertDefinition.LastModifiedBy = Convert.ToString(dataReader.GetColumnValue(9), CultureInfo.InvariantCulture).Trim();
						}
						else
						{
							// Falls back to "Unknown" when the left join finds no resource name.
							alertDefinition.LastModifiedBy = "Unknown";
						}

						// Add alert definition to alert definition collection
						alertDefinitionCollection.Add(alertDefinition);
					}
				}
			}
			catch (DbException dbException)
			{
				// Throw system exception error
				throw ExceptionHandler.CreateSystemException(ErrorCode.ProcessingError, dbException);
			}

			// Returned empty when no alert definition matches the filter.
			return alertDefinitionCollection;
		}

		/// <summary>
		/// Gets alert defintion from the DB that satisfy the search criteria
		/// </summary>
		/// <param name="alertDefinitionIdentity">Alert definition struct ure containg the search criteria</param>
		/// <returns>Alert definition if searched by id
		/// Alert definition Identifier for searched by name.</returns>
		/// <exception cref="InvalidOperationException">Thrown if data could not be returned or relationships could not be established.</exception>
		public AlertDefinitionIdentity GetAlertDefinitionIdentity(AlertDefinitionIdentity alertDefinitionIdentity)
		{
			// Parameter cannot be null
			ArgumentValidator.ValidateForNotNull("alertDefinitionIdentity", alertDefinitionIdentity);

			try
			{
				// Exact name match. If several rows share the name, the first one read supplies
				// the Id.
				string sqlCommand = @"SELECT ID FROM ALERT_DEFINITION WHERE NAME = @Name";

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sqlCommand);
				// The name is bound as a string parameter.
				databaseAccessor.AddInParameter(command, "@Name", DbType.String, alertDefinitionIdentity.Name);
				
				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(command))
				{
					if (dataReader.Read())
					{
						// Sets the Id on the caller's object, which is then returned as the same
						// instance.
						alertDefinitionIdentity.Id = Utility.BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
					}
					else
					{
						// A name with no row raises a user exception, which passes through the
						// DbException catch unchanged.
						throw ExceptionHandler.CreateUserException(ErrorCode.AlertDefinitionNotFound, null);
					}
				}
			}
			catch (DbException dbException)
			{
				// Throw system exception error
				throw ExceptionHandler.CreateSystemException(ErrorCode.ProcessingError, dbException);
			}

			return alertDefinitionIdentity;
		}
	}
}
