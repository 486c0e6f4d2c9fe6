/*
 * Implements the delete operations of the business event repository for event, alert and target
 * definitions, along with two private insert helpers for event data rows. Each public delete first
 * clears the child rows that point at a definition and then removes the definition itself, because
 * several WHERE clauses find children through their parent rows. The child-delete methods can also
 * return the rows they removed: an OUTPUT clause is appended and the result set is read back into
 * a model collection. Every database call builds its own DatabaseAccessor from
 * MainDBConnectionString and DatabaseType. A DbException is rethrown through ExceptionHandler as a
 * system exception coded ERROR_EXECUTING_SQL; some deletes instead report unique constraint errors
 * as user exceptions.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.BusinessEvents;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Resources;
    
    /// <summary>
    /// Implementation of BusinessEventCommonRepository
    /// </summary>    
    public partial class BusinessEventCommonRepository : BaseRepository, IBusinessEventRepository
    {
        /// <summary>
        /// Inserts one EVENT_PROCESS_DATA row that links a data mapping to its parent node mapping.
        /// The node mapping's Id is stored as MAPPED_EVENT_PROCESS_ID, and every Id string is
        /// turned into bytes by BinaryConverter before it is bound as a Binary parameter.
        /// </summary>
        private void AddEventProcessData(EventProcessNodeMapping nodeMapping, EventProcessDataMapping eventProcessDataMapping)
        {
            ArgumentValidator.ValidateForNotNull("nodeMapping", nodeMapping);
            ArgumentValidator.ValidateForNotNull("eventProcessDataMapping", eventProcessDataMapping);

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);

                string strSql = @"INSERT INTO EVENT_PROCESS_DATA(ID, MAPPED_EVENT_PROCESS_ID,DATA_ID,FORM_FIELD_ID,VARIABLE_ID)
                                 VALUES(@Id, @MappedEventProcId,@DataId,@FormFldId,@VariableId)";

                DatabaseCommand dbCmd = dba.GetSqlStringCommand(strSql);

                // ReSharper disable AssignNullToNotNullAttribute
                if (string.IsNullOrEmpty(eventProcessDataMapping.Id))
                {
                    // The generated Id is written back into the mapping object, so after the call
                    // the caller holds the same key that was inserted.
                    eventProcessDataMapping.Id = BinaryConverter.GenerateGuid();
                }

                dba.AddInParameter(dbCmd, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(eventProcessDataMapping.Id));
                dba.AddInParameter(dbCmd, "@MappedEventProcId", DbType.Binary, BinaryConverter.ConvertStringToByte(nodeMapping.Id));
                dba.AddInParameter(dbCmd, "@DataId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventProcessDataMapping.EventDataId));
                // A null or empty FormFieldId is bound as DBNull, which stores SQL NULL. Such a
                // value is never passed to ConvertStringToByte.
                if (string.IsNullOrEmpty(eventProcessDataMapping.FormFieldId))
                {
                    dba.AddInParameter(dbCmd, "@FormFldId", DbType.Binary, DBNull.Value);
                }
                else
                {
                    dba.AddInParameter(dbCmd, "@FormFldId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventProcessDataMapping.FormFieldId));
                }

                dba.AddInParameter(dbCmd, "@VariableId", DbType.String, eventProcessDataMapping.VariableId);

                // Only DbException is caught and wrapped. Validation failures and any other
                // exception reach the caller unchanged.
                dba.ExecuteNonQuery(dbCmd);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_EXECUTING_SQL, exception);
            }
        }

        /// <summary>
        /// Inserts one EVENT_DEFINITION_DATA row under the given event definition. The
        /// caller-supplied orderByCounter is stored in ORDER_BY, which fixes the item's position
        /// within the event.
        /// </summary>
        private void AddEventDefinitionData(EventDefinition eventDefinition, EventDefinitionData definitionData, short orderByCounter)
        {
            ArgumentValidator.ValidateForNotNull("eventDefinition", eventDefinition);
            ArgumentValidator.ValidateForNotNull("defnData", definitionData);

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);

                string strSql = @"INSERT INTO EVENT_DEFINITION_DATA(ID, EVENT_ID,NAME,TYPE,ORDER_BY)
                                 VALUES(@Id, @EventDefnId,@Name,@Type,@OrderBy)";

                DatabaseCommand dbCmd = dba.GetSqlStringCommand(strSql);

                // A null or empty Id, or one containing a hyphen, is replaced by a newly generated
                // Guid and written back into definitionData. For example, an incoming Id with any
                // "-" in it is never stored. The row gets the fresh value, and the object now
                // carries that value too.
                if (string.IsNullOrEmpty(definitionData.Id))
                {
                    definitionData.Id = BinaryConverter.GenerateGuid();
                }
                else if (definitionData.Id.Contains("-"))
                {
                    definitionData.Id = BinaryConverter.GenerateGuid();
                }

                dba.AddInParameter(dbCmd, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(definitionData.Id));
                dba.AddInParameter(dbCmd, "@EventDefnId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinition.Id));
                dba.AddInParameter(dbCmd, "@Name", DbType.String, definitionData.Name);
                // ProcessDataType is bound as a 16-bit integer.
                // ExecuteEventDefinitionDataCollectionDataReaderForDelete turns the TYPE column
                // back into the enum with Convert.ToInt16 and a cast.
                dba.AddInParameter(dbCmd, "@Type", DbType.Int16, definitionData.ProcessDataType);
                dba.AddInParameter(dbCmd, "@OrderBy", DbType.Int16, orderByCounter);

                dba.ExecuteNonQuery(dbCmd);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_EXECUTING_SQL, exception);
            }
        }

        /// <summary>
        /// Deletes one event definition together with its data items, process data and process node
        /// mappings. The definition is loaded first, and the delete is refused with a user
        /// exception when it cannot be found or when a target or alert definition still refers to
        /// it.
        /// </summary>
        public void DeleteEventDefinition(EventDefinitionIdentity eventDefinitionIdentity)
        {
            ArgumentValidator.ValidateForNotNull("eventDefinitionIdentity", eventDefinitionIdentity);

            // The lookup runs outside the try block, so a DbException raised while loading is not
            // converted by the catch below.
            EventDefinition eventDefinition = this.GetEventDefinition(eventDefinitionIdentity);

            try
            {
                // A null definition, a null Id or a zero-length Id all count as not found. In each
                // of these cases nothing is deleted.
                if (eventDefinition == null || eventDefinition.Id == null || eventDefinition.Id.Length == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.EVENT_DEFINITION_NOT_FOUND_DELETE, null);
                }

                // Refuses the delete while any TARGET_DEFINITION or ALERT_DEFINITION row still
                // refers to this event, so those rows never point at a missing definition.
                if (this.IsEventInUse(eventDefinition))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.EVENT_DEFINITION_DELETE_IN_USE, null);
                }

                // delete event data
                var eventDefinitionDataCollection = eventDefinition.Data;
                // Clears the event's EVENT_DEFINITION_DATA rows, keyed by the identity's Id. No
                // delete is issued when the loaded definition has a null or empty Data collection.
                if (eventDefinitionDataCollection != null && eventDefinitionDataCollection.Count > 0)
                {
                    for (int counter = 0; counter < eventDefinitionDataCollection.Count; counter++)
                    {
                        this.DeleteEventDefinitionData(eventDefinitionIdentity.Id); 
                    }
                }

                // delete any event process data
                this.DeleteEventProcessData(eventDefinitionIdentity.Id);

                // delete any mapped processes 
                this.DeleteEventProcessNodeMapping(eventDefinitionIdentity.Id);

                // finally delete the event
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);

                // The definition row is removed last, after every dependent row has been cleared.
                string strSql = "DELETE FROM EVENT_DEFINITION WHERE ID=@Id";
                DatabaseCommand dbCmd = dba.GetSqlStringCommand(strSql);
                dba.AddInParameter(dbCmd, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinitionIdentity.Id));
                dba.ExecuteNonQuery(dbCmd);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_EXECUTING_SQL, exception);
            }
        }

        /// <summary>
        /// Deletes every event definition in a category, and their data items, using two set-based
        /// statements. Unlike DeleteEventDefinition, it makes no in-use check and sends no
        /// per-definition deletes.
        /// </summary>
        public void DeleteEventDefinitions(CategoryIdentity categoryIdentity)
        {
            ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);

                // The data rows are deleted first because the subquery finds them through
                // EVENT_DEFINITION.CATEGORY_ID. If the definitions were removed first, the
                // subquery would match no rows.
                string strSql = @"DELETE FROM EVENT_DEFINITION_DATA
                        WHERE  EVENT_ID IN (SELECT ID FROM EVENT_DEFINITION
                        WHERE EVENT_DEFINITION.CATEGORY_ID = @CategoryId)";
                DatabaseCommand dbCmd = dba.GetSqlStringCommand(strSql);
                dba.AddInParameter(dbCmd, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryIdentity.Id));
                dba.ExecuteNonQuery(dbCmd);

                strSql = "DELETE FROM EVENT_DEFINITION WHERE CATEGORY_ID = @CategoryId";
                // A new command is built for the second statement, so the category parameter has
                // to be added to it again.
                dbCmd = dba.GetSqlStringCommand(strSql);
                dba.AddInParameter(dbCmd, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryIdentity.Id));
                dba.ExecuteNonQuery(dbCmd);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_EXECUTING_SQL, exception);
            }
        }

        /// <summary>
        /// Deletes one alert definition after removing its criteria rows. It throws
        /// ALRT_ALERT_DEF_NOT_FOUND_FOR_DELETE when the loaded definition is null or has a null or
        /// empty Id.
        /// </summary>
        public void DeleteAlertDefinition(AlertDefinitionIdentity alertDefinitionIdentity)
        {
            ArgumentValidator.ValidateForNotNull("alertDefinitionIdentity", alertDefinitionIdentity);

            AlertDefinition alertDefinition = this.GetAlertDefinition(alertDefinitionIdentity);

            try
            {
                if (alertDefinition == null || string.IsNullOrEmpty(alertDefinition.Id))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ALRT_ALERT_DEF_NOT_FOUND_FOR_DELETE, null);
                }

                // The criteria are deleted before the alert row, keyed by the same identity. No
                // rollback data is requested, so the returned collection is ignored.
                this.DeleteAlertDefinitionCriteria(alertDefinitionIdentity);

                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);

                string strSql = "DELETE FROM ALERT_DEFINITION WHERE ID = @AlertId";
                DatabaseCommand dbCmd = dba.GetSqlStringCommand(strSql);
                dba.AddInParameter(dbCmd, "@AlertId", DbType.Binary, BinaryConverter.ConvertStringToByte(alertDefinitionIdentity.Id));
                dba.ExecuteNonQuery(dbCmd);
            }
            catch (DbException exception)
            {
                // A DbException that DatabaseAccessor classifies as a unique constraint error for
                // the current DatabaseType becomes a user exception. Every other DbException
                // becomes a system exception, and both carry ERROR_EXECUTING_SQL.
                if (DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ERROR_EXECUTING_SQL, exception);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_EXECUTING_SQL, exception);
            }
        }

        /// <summary>
        /// Deletes one target definition after removing its criteria. Existence is judged by the
        /// loaded object's Identity.Id, which must be non-null and non-empty, while the deletes
        /// themselves use the Id of the identity passed in.
        /// </summary>
        public void DeleteTargetDefinition(TargetDefinitionIdentity targetDefinitionIdentity)
        {
            ArgumentValidator.ValidateForNotNull("targetDefinitionIdentity", targetDefinitionIdentity);

            TargetDefinition targetDefinition = this.GetTargetDefinition(targetDefinitionIdentity);

            try
            {
                if (targetDefinition == null || string.IsNullOrEmpty(targetDefinition.Identity.Id))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.TARGET_DEFINITION_NOT_FOUND_DELETE, null);
                }

                this.DeleteTargetDefinitionCriteria(targetDefinitionIdentity);

                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);

                string strSql = "DELETE FROM TARGET_DEFINITION WHERE ID = @TargetId";
                DatabaseCommand dbCmd = dba.GetSqlStringCommand(strSql);
                dba.AddInParameter(dbCmd, "@TargetId", DbType.Binary, BinaryConverter.ConvertStringToByte(targetDefinitionIdentity.Id));
                dba.ExecuteNonQuery(dbCmd);
            }
            catch (DbException exception)
            {
                if (DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ERROR_EXECUTING_SQL, exception);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_EXECUTING_SQL, exception);
            }
        }

        /// <summary>
        /// Deletes every target definition in a category in two statements. The criteria rows are
        /// removed first because their subquery finds targets through
        /// TARGET_DEFINITION.CATEGORY_ID.
        /// </summary>
        public void DeleteTargetDefinitions(CategoryIdentity categoryIdentity)
        {
            ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);

                string strSql = @"DELETE FROM TARGET_DEFINITION_CRITERIA
                        WHERE  TARGET_ID IN (SELECT ID FROM TARGET_DEFINITION
                        WHERE TARGET_DEFINITION.CATEGORY_ID = @CategoryId)";
                DatabaseCommand dbCmd = dba.GetSqlStringCommand(strSql);
                dba.AddInParameter(dbCmd, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryIdentity.Id));
                dba.ExecuteNonQuery(dbCmd);

                strSql = "DELETE FROM TARGET_DEFINITION WHERE CATEGORY_ID = @CategoryId";
                dbCmd = dba.GetSqlStringCommand(strSql);
                dba.AddInParameter(dbCmd, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryIdentity.Id));
                dba.ExecuteNonQuery(dbCmd);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_EXECUTING_SQL, exception);
            }
        }

        /// <summary>
        /// Deletes the EVENT_PROCESS_DATA rows of every process node mapped to the event. When
        /// getRollbackLogData is true, the deleted rows are returned. When it is false, an empty
        /// collection is returned, never null.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "getRollbackLogData to be passed with default value")]
        public EventProcessDataMappingCollection DeleteEventProcessData(string eventDefinitionId, bool getRollbackLogData = false)
        {
            EventProcessDataMappingCollection eventProcessDataMappingCollection = new EventProcessDataMappingCollection();
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);
                string strSql = "DELETE FROM EVENT_PROCESS_DATA ";
                if (getRollbackLogData)
                {
                    // In T-SQL the OUTPUT clause comes after the target table and before WHERE, so
                    // it is appended here ahead of the WHERE text. It makes the DELETE return each
                    // removed row as a result set.
                    strSql += @" OUTPUT
                                DELETED.ID, DELETED.DATA_ID, DELETED.FORM_FIELD_ID, DELETED.VARIABLE_ID, DELETED.MAPPED_EVENT_PROCESS_ID";
                }
                strSql = strSql + " WHERE MAPPED_EVENT_PROCESS_ID IN (SELECT ID FROM EVENT_PROCESS_NODE WHERE EVENT_ID = @eventId)";
                DatabaseCommand dbCmd = dba.GetSqlStringCommand(strSql);
                dba.AddInParameter(dbCmd, "@eventId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinitionId));
                if (getRollbackLogData)
                {
                    // With OUTPUT present, the command is run as a reader so the returned rows can
                    // be mapped. Without it, a non-query execution is enough.
                    eventProcessDataMappingCollection = this.ExecuteEventProcessDataMappingCollectionDataReaderForDelete(dba, dbCmd);
                }
                else
                {
                    dba.ExecuteNonQuery(dbCmd);
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_EXECUTING_SQL, exception);
            }

            return eventProcessDataMappingCollection;
        }

        /// <summary>
        /// Deletes all EVENT_DEFINITION_DATA rows of one event. When getRollbackLogData is true, it
        /// returns them mapped back into EventDefinitionData objects. Otherwise it returns an empty
        /// collection.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "getRollbackLogData to be passed with default value")]
        public EventDefinitionDataCollection DeleteEventDefinitionData(string eventDefinitionId, bool getRollbackLogData = false)
        {
            EventDefinitionDataCollection eventDefinitionDataCollection = new EventDefinitionDataCollection();
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);
                string strSql = "DELETE FROM EVENT_DEFINITION_DATA ";
                if (getRollbackLogData)
                {
                    // The column order matters.
                    // ExecuteEventDefinitionDataCollectionDataReaderForDelete reads index 0 as ID,
                    // 1 as NAME and 2 as TYPE.
                    strSql += @" OUTPUT
                                DELETED.ID, DELETED.NAME, DELETED.TYPE, DELETED.ORDER_BY";
                }
                strSql = strSql + " WHERE EVENT_ID=@EventDefnId";
                DatabaseCommand dbCmd = dba.GetSqlStringCommand(strSql);
                dba.AddInParameter(dbCmd, "@EventDefnId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinitionId));
                if (getRollbackLogData)
                {
                    eventDefinitionDataCollection = this.ExecuteEventDefinitionDataCollectionDataReaderForDelete(dba, dbCmd);
                }
                else
                {
                    dba.ExecuteNonQuery(dbCmd);
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_EXECUTING_SQL, exception);
            }

            return eventDefinitionDataCollection;
        }

        /// <summary>
        /// Deletes the EVENT_PROCESS_NODE rows mapped to one event. When rollback data is
        /// requested, the removed ID, PROCESS_ID, NODE_ID, VERSION and STATE_IDENTIFIER_VAR_ID
        /// values are returned. Callers must delete the event's process data first, because that
        /// delete finds its rows through these node rows.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "getRollbackLogData to be passed with default value")]
        public EventProcessNodeMappingCollection DeleteEventProcessNodeMapping(string eventDefinitionId, bool getRollbackLogData = false)
        {
            EventProcessNodeMappingCollection eventNodeMappingCollection = new EventProcessNodeMappingCollection();
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);
                string strSql = "DELETE FROM EVENT_PROCESS_NODE ";
                if (getRollbackLogData)
                {
                    strSql = strSql + @" OUTPUT
                                DELETED.ID, DELETED.PROCESS_ID, DELETED.NODE_ID, DELETED.VERSION, DELETED.STATE_IDENTIFIER_VAR_ID";
                }

                strSql = strSql + " WHERE EVENT_ID=@EventDefnId";
                DatabaseCommand dbCmd = dba.GetSqlStringCommand(strSql);
                dba.AddInParameter(dbCmd, "@EventDefnId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinitionId));
                if (getRollbackLogData)
                {
                    eventNodeMappingCollection = this.ExecuteEventProcessNodeMappingCollectionDataReaderForDelete(dba, dbCmd);
                }
                else
                {
                    dba.ExecuteNonQuery(dbCmd);
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_EXECUTING_SQL, exception);
            }

            return eventNodeMappingCollection;
        }

        /// <summary>
        /// Deletes the criteria rows of one alert definition. It can return the removed rows when
        /// getRollbackLogData is true, and otherwise returns an empty collection.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "getRollbackLogData to be passed with default value")]
        public AlertDefinitionCriteriaCollection DeleteAlertDefinitionCriteria(AlertDefinitionIdentity alertDefinitionIdentity, bool getRollbackLogData = false)
        {
            ArgumentValidator.ValidateForNotNull("alertDefinitionIdentity", alertDefinitionIdentity);

            AlertDefinitionCriteriaCollection definitionCriteriaCollection = new AlertDefinitionCriteriaCollection();

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);

                string strSql = "DELETE FROM ALERT_DEFINITION_CRITERIA ";
                if (getRollbackLogData)
                {
                    strSql = strSql + @" OUTPUT
                                DELETED.ID, DELETED.DATA_ID, DELETED.FUNCTION_TYPE,
	                            DELETED.OPERATOR, DELETED.VALUE";
                }

                strSql = strSql + " WHERE ALERT_ID = @AlertId";

                DatabaseCommand dbCmd = dba.GetSqlStringCommand(strSql);

                dba.AddInParameter(dbCmd, "@AlertId", DbType.Binary, BinaryConverter.ConvertStringToByte(alertDefinitionIdentity.Id));
                if (getRollbackLogData)
                {
                    definitionCriteriaCollection = this.ExecuteAlertDefinitionCriteriaCollectionDataReaderForDelete(dba, dbCmd);
                }
                else
                {
                    dba.ExecuteNonQuery(dbCmd);
                }
            }
            catch (DbException exception)
            {
                // Uses the same split as DeleteAlertDefinition: unique constraint errors surface
                // as user exceptions, and any other DbException as a system exception.
                if (DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ERROR_EXECUTING_SQL, exception);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_EXECUTING_SQL, exception);
            }

            return definitionCriteriaCollection;
        }

        /// <summary>
        /// Reports whether any target definition or alert definition still refers to the event. The
        /// result is false only when both COUNT(*) queries return zero or no row.
        /// </summary>
        private bool IsEventInUse(EventDefinition eventDefinition)
        {
            ArgumentValidator.ValidateForNotNull("eventDefinition", eventDefinition);

            bool inUse = false;
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);

                string strSql = "SELECT COUNT(*) FROM TARGET_DEFINITION WHERE EVENT_ID = @EventId";
                DatabaseCommand dbCmd = dba.GetSqlStringCommand(strSql);
                dba.AddInParameter(dbCmd, "@EventId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinition.Id));

                using (DatabaseReader dataReader = dba.ExecuteReader(dbCmd))
                {
                    // The check needs both a row to read and a count above zero. For example, a
                    // count of 2 sets inUse, a count of 0 leaves it false, and an empty reader
                    // also leaves it false. The count is converted with the invariant culture.
                    if (dataReader.Read() && Convert.ToInt32(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
                    {
                        inUse = true;
                    }
                }

                // The alert query is skipped once a target reference has been found, because one
                // reference is enough to mark the event as in use.
                if (!inUse)
                {
                    strSql = "SELECT COUNT(*) FROM ALERT_DEFINITION WHERE EVENT_ID = @EventId";
                    dbCmd = dba.GetSqlStringCommand(strSql);
                    dba.AddInParameter(dbCmd, "@EventId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinition.Id));
                    
                    using (DatabaseReader dataReader = dba.ExecuteReader(dbCmd))
                    {
                        if (dataReader.Read() && Convert.ToInt32(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
                        {
                            inUse = true;
                        }
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_EXECUTING_SQL, exception);
            }

            return inUse;
        }

        /// <summary>
        /// Deletes the criteria rows of one target definition. It follows the same OUTPUT and
        /// rollback pattern, and the same exception classification, as
        /// DeleteAlertDefinitionCriteria.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "getRollbackLogData to be passed with default value")]
        private TargetDefinitionCriteriaCollection DeleteTargetDefinitionCriteria(TargetDefinitionIdentity targetDefinitionIdentity, bool getRollbackLogData = false)
        {
            ArgumentValidator.ValidateForNotNull("targetDefinitionIdentity", targetDefinitionIdentity);

            TargetDefinitionCriteriaCollection definitionCriteriaCollection = new TargetDefinitionCriteriaCollection();

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType);

                string strSql = "DELETE FROM TARGET_DEFINITION_CRITERIA ";
                if (getRollbackLogData)
                {
                    strSql = strSql + @" OUTPUT
                                DELETED.ID, DELETED.DATA_ID, DELETED.FUNCTION_TYPE,
	                            DELETED.OPERATOR, DELETED.VALUE";
                }

                strSql = strSql + " WHERE TARGET_ID = @TargetId";

                DatabaseCommand dbCmd = dba.GetSqlStringCommand(strSql);

                dba.AddInParameter(dbCmd, "@TargetId", DbType.Binary, BinaryConverter.ConvertStringToByte(targetDefinitionIdentity.Id));
                if (getRollbackLogData)
                {
                    definitionCriteriaCollection = this.ExecuteTargetDefinitionCriteriaCollectionDataReaderForDelete(dba, dbCmd);
                }
                else
                {
                    dba.ExecuteNonQuery(dbCmd);
                }
            }
            catch (DbException exception)
            {
                if (DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ERROR_EXECUTING_SQL, exception);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.ERROR_EXECUTING_SQL, exception);
            }

            return definitionCriteriaCollection;
        }

        /// <summary>
        /// Runs a DELETE that has an OUTPUT clause as a reader and builds one EventDefinitionData
        /// per returned row. The reader is disposed by the using block, and only the first three
        /// columns are mapped.
        /// </summary>
        private EventDefinitionDataCollection ExecuteEventDefinitionDataCollectionDataReaderForDelete(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            EventDefinitionDataCollection eventDefinitionDataCollection = new EventDefinitionDataCollection();
            using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (dataReader.Read())
                {
                    EventDefinitionData definitionData = new EventDefinitionData();
                    // Column 0 must hold the binary ID; it is cast to byte[] and turned back into
                    // the string form used by the model.
                    definitionData.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                    // The name is trimmed, so surrounding whitespace stored in the column is not
                    // carried into the model.
                    definitionData.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                    // This reverses the Int16 binding used on insert: the TYPE value is read as a
                    // short and cast to ProcessDataType.
                    definitionData.ProcessDataType = (ProcessDataType)Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    eventDefinitionDataCollection.Add(definitionData);
                }
            }

            return eventDefinitionDataCollection;
        }

    }
}
