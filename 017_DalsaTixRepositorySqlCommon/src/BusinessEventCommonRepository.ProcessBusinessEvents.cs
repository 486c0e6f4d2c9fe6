/*
 * Reads alert, business event, event definition and target data from SQL Server tables and maps
 * each result row into the model collections the callers use. Each public method checks its
 * argument, creates a DatabaseAccessor on the main connection string, runs a parameterized query,
 * and turns binary id columns into strings with BinaryConverter. Database exceptions are rethrown
 * as system exceptions with the DbSqlExceptionFailed code. The two lookups by many identities
 * build an IN list with GetIdentityParameterList and bind it with AddIdentityParameters, which
 * must enumerate the same collection in the same order. Those two lookups then fill each row
 * further with follow-up calls after the reader is closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using System.Globalization;


namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// BusinessEventCommonRepository is database implementation for business event calls
    /// </summary> 	
    public partial class BusinessEventCommonRepository : BaseRepository, IBusinessEventRepository
    {
        #region Public Methods
        /// <summary>
        /// Method to Process and fetch the Alert details for the EventId
        /// And the timespam of execution <= Current Date Time of server
        /// </summary>
        /// <param name="alertDefinitionIdentity">AlertDefinition(EventId) Identity</param>
        /// <returns>Collection of alert definitions that can be raised</returns>
        public AlertDefinitionCollection ProcessAlerts(AlertDefinitionIdentity alertDefinitionIdentity)
        {
            // Validation runs before any connection is made, so a null identity fails without
            // touching the database.
            ArgumentValidator.ValidateForNotNull("alertDefinitionIdentity", alertDefinitionIdentity);
            var returnAlerts = new AlertDefinitionCollection();
            try
            {

                // The same accessor is later handed to AlertSQLExecutor, so the follow-up work
                // uses this connection configuration.
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // NOLOCK reads without taking shared locks, so rows being written by other
                // transactions may be seen uncommitted. The time filter keeps only alerts for this
                // event whose next processing time has already arrived.
                const string sqlData = @"SELECT ID, FREQUENCY, ALERT_PROCESS_ID, GENERATED_SQL FROM ALERT_DEFINITION WITH (NOLOCK)
                                      WHERE EVENT_ID = @EventId AND DATETIME_TO_NEXT_PROCESS <= @RaisedTime";
                var sqlDataCommand = databaseAccessor.GetSqlStringCommand(sqlData);
                databaseAccessor.AddInParameter(sqlDataCommand, "@EventId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(alertDefinitionIdentity.Id));
                // DateTime.Now is the server's local time, so the comparison only holds if
                // DATETIME_TO_NEXT_PROCESS is stored on the same local clock.
                databaseAccessor.AddInParameter(sqlDataCommand, "@RaisedTime", System.Data.DbType.DateTime, DateTime.Now);

                using (var reader = databaseAccessor.ExecuteReader(sqlDataCommand))
                {
                    while (reader.Read())
                    {
                        var alertDefinition = new AlertDefinition();
                        // The id column is cast to a byte array without a null check, so every
                        // alert row is expected to carry an id.
                        alertDefinition.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        // Convert.ToInt16 throws OverflowException for a stored frequency above
                        // 32767 or below -32768.
                        alertDefinition.Frequency = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // ALERT_PROCESS_ID is optional; when it is NULL, ProcessId keeps whatever
                        // default AlertDefinition gives it.
                        if (!reader.IsDBNull(2))
                        {
                            alertDefinition.ProcessId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(2));
                        }
                        alertDefinition.GeneratedSql = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        returnAlerts.Add(alertDefinition);
                    }
                }
                // The collection holds every due alert for the event, and AlertSQLExecutor decides
                // the final result from it. A DbException thrown inside that call is also wrapped
                // by the catch below.
                return AlertSQLExecutor(returnAlerts, databaseAccessor);
            }
            catch (System.Data.Common.DbException databaseEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbSqlExceptionFailed, databaseEx);
            }
        }

        /// <summary>
        /// Method to Process and fetch the Business Event collection for the ProcessIdentity and NodeId
        /// </summary>
        /// <param name="jobActivityIdentity">JobActivity identity</param>
        /// <returns>Collection of event defintions that can be raised</returns>
        public RuntimeBusinessEventCollection ProcessBusinessEvent(JobActivityIdentity jobActivityIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            var runtimeEventCollection = new RuntimeBusinessEventCollection();
            // The accessor is created outside the try, so an exception from its constructor is not
            // wrapped as DbSqlExceptionFailed.
            var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            try
            {
                // One row is returned for each data field of each event mapped to this process
                // node. The LEFT joins keep an event that has no data fields, and keep a field
                // that has no mapped process data. The INNER join drops mappings whose event
                // definition row is gone. A VERSION of 0 matches every process version. Example:
                // event E with fields F1 (order 1) and F2 (order 2) mapped at node 3 yields two
                // rows, E/F1 then E/F2.
                const string sqlData = @"SELECT EVENT_PROCESS_NODE.EVENT_ID,EVENT_PROCESS_DATA.FORM_FIELD_ID,EVENT_DEFINITION_DATA.ORDER_BY,
                        EVENT_PROCESS_DATA.VARIABLE_ID, EVENT_PROCESS_NODE.STATE_IDENTIFIER_VAR_ID,EVENT_DEFINITION_DATA.ID FROM EVENT_PROCESS_NODE
                        LEFT OUTER JOIN EVENT_DEFINITION_DATA ON EVENT_PROCESS_NODE.EVENT_ID = EVENT_DEFINITION_DATA.EVENT_ID 
                        LEFT OUTER JOIN EVENT_PROCESS_DATA ON EVENT_PROCESS_NODE.ID = EVENT_PROCESS_DATA.MAPPED_EVENT_PROCESS_ID
                       AND  EVENT_DEFINITION_DATA.ID = EVENT_PROCESS_DATA.DATA_ID INNER JOIN EVENT_DEFINITION ON 
                        EVENT_PROCESS_NODE.EVENT_ID = EVENT_DEFINITION.ID WHERE (EVENT_PROCESS_NODE.PROCESS_ID = @PROCESSID) 
                        AND (EVENT_PROCESS_NODE.NODE_ID = @NODEID) AND 
                            (EVENT_PROCESS_NODE.VERSION = @VERSION OR EVENT_PROCESS_NODE.VERSION = 0) 
                        ORDER BY EVENT_PROCESS_NODE.EVENT_ID,EVENT_DEFINITION_DATA.ORDER_BY";
                var sqlDataCommand = databaseAccessor.GetSqlStringCommand(sqlData);

                databaseAccessor.AddInParameter(sqlDataCommand, "@PROCESSID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.ProcessId));
                // NodeId is bound as Int16, so node numbers must fit in that range.
                databaseAccessor.AddInParameter(sqlDataCommand, "@NODEID", System.Data.DbType.Int16, jobActivityIdentity.NodeId);
                databaseAccessor.AddInParameter(sqlDataCommand, "@VERSION", System.Data.DbType.Decimal, jobActivityIdentity.ProcessVersion);


                using (var reader = databaseAccessor.ExecuteReader(sqlDataCommand))
                {
                    while (reader.Read())
                    {
                        var eventData = new RuntimeBusinessEvent();
                        eventData.EvenId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        // FieldId prefers the form field mapped in EVENT_PROCESS_DATA. When that
                        // join found no row, FieldId falls back to the event's own data field id
                        // from column 5. Example: if F2 has no process data row, FieldId becomes
                        // F2's definition id and VariableId stays unset. When both columns are
                        // NULL, as for an event with no data fields, FieldId is left at its
                        // default.
                        if (!reader.IsDBNull(1))
                        {
                            eventData.FieldId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(1));
                        }
                        else if (!reader.IsDBNull(5))//If it is Event Data, we don't have the FORM_FIELD_ID value yet.
                        {
                            eventData.FieldId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(5));
                        }
                        // ORDER_BY is NULL when the event has no data fields, so OrderBy then
                        // keeps its default.
                        if (!reader.IsDBNull(2))
                        {
                            eventData.OrderBy = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }

                        if (!reader.IsDBNull(3))//Value for this field exist only for Event Data
                        {
                            eventData.VariableId = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        }

                        // The state identifier variable comes from the node mapping row, so it
                        // repeats on every field row of the same event.
                        if (!reader.IsDBNull(4))
                        {
                            eventData.StateEventId = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        }
                        // Rows are not merged, so an event with three data fields appears three
                        // times, once per field, in ORDER_BY order.
                        runtimeEventCollection.Add(eventData);
                    }
                }
                return runtimeEventCollection;
            }
            catch (Microsoft.Data.SqlClient.SqlException databaseEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbSqlExceptionFailed, databaseEx);
            }
        }

        /// <summary>
        /// Method to Process and fetch the Business Event collection for the ProcessIdentity and Current State
        /// </summary>
        /// <param name="jobStateSummary">JobActivity summary</param>
        /// <returns>Collection of event defintions that can be raised</returns>
        public RuntimeBusinessEventCollection ProcessBusinessEventForState(JobStateSummary jobStateSummary)
        {
            ArgumentValidator.ValidateForNotNull("jobStateSummary", jobStateSummary);
            var runtimeEventCollection = new RuntimeBusinessEventCollection();
            var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            try
            {
                // This is the same shape as the node-based query, but it starts from the actions
                // defined for one state of the process. STATE_EVENT_DATA matches only when
                // process, field, version and state all agree. Because the join requires
                // DATA_FIELD_ID to equal EVENT_DEFINITION_DATA.ID, a non-NULL column 1 is the
                // definition field id itself. A VERSION of 0 again matches every process version.
                const string sqlData = @"SELECT BUSINESS_PROCESS_STATE.ACTION_EVENT_ID,STATE_EVENT_DATA.DATA_FIELD_ID,EVENT_DEFINITION_DATA.ORDER_BY,
                        STATE_EVENT_DATA.VARIABLE_ID, BUSINESS_PROCESS_STATE.ACTION_STATE_EVENT_IDENTIFIER FROM BUSINESS_PROCESS_STATE
                        LEFT OUTER JOIN EVENT_DEFINITION_DATA ON BUSINESS_PROCESS_STATE.ACTION_EVENT_ID = EVENT_DEFINITION_DATA.EVENT_ID 
                        LEFT OUTER JOIN STATE_EVENT_DATA ON BUSINESS_PROCESS_STATE.PROCESS_ID = STATE_EVENT_DATA.PROCESS_ID
                        AND  EVENT_DEFINITION_DATA.ID = STATE_EVENT_DATA.DATA_FIELD_ID 
                        AND BUSINESS_PROCESS_STATE.VERSION =  STATE_EVENT_DATA.VERSION 
                        AND  BUSINESS_PROCESS_STATE.STATE = STATE_EVENT_DATA.STATE 
                        INNER JOIN EVENT_DEFINITION ON BUSINESS_PROCESS_STATE.ACTION_EVENT_ID = EVENT_DEFINITION.ID 
                        WHERE (BUSINESS_PROCESS_STATE.PROCESS_ID = @PROCESSID) AND (BUSINESS_PROCESS_STATE.STATE = @STATE) 
                        AND (BUSINESS_PROCESS_STATE.VERSION = @VERSION OR BUSINESS_PROCESS_STATE.VERSION = 0) 
                        ORDER BY BUSINESS_PROCESS_STATE.ACTION_EVENT_ID,EVENT_DEFINITION_DATA.ORDER_BY";
                var sqlDataCommand = databaseAccessor.GetSqlStringCommand(sqlData);

                databaseAccessor.AddInParameter(sqlDataCommand, "@PROCESSID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobStateSummary.ProcessIdentity.Id));
                // The state is matched by its name as a string, not by an id.
                databaseAccessor.AddInParameter(sqlDataCommand, "@STATE", System.Data.DbType.String, jobStateSummary.StateIdentity.Name);
                databaseAccessor.AddInParameter(sqlDataCommand, "@VERSION", System.Data.DbType.Decimal, jobStateSummary.ProcessIdentity.Version);

                using (var reader = databaseAccessor.ExecuteReader(sqlDataCommand))
                {
                    while (reader.Read())
                    {
                        var eventData = new RuntimeBusinessEvent();
                        eventData.EvenId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        // There is no fallback to the definition field id here. A field without a
                        // STATE_EVENT_DATA row leaves FieldId unset, even though its ORDER_BY is
                        // still read.
                        if (!reader.IsDBNull(1))
                        {
                            eventData.FieldId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(1));
                        }

                        if (!reader.IsDBNull(2))
                        {
                            eventData.OrderBy = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }

                        if (!reader.IsDBNull(3))//Value for this field exist only for Event Data
                        {
                            eventData.VariableId = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        }

                        if (!reader.IsDBNull(4))
                        {
                            eventData.StateEventId = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        }
                        // As with node events, each field row becomes its own RuntimeBusinessEvent
                        // entry.
                        runtimeEventCollection.Add(eventData);
                    }
                }
                return runtimeEventCollection;
            }
            catch (Microsoft.Data.SqlClient.SqlException databaseEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbSqlExceptionFailed, databaseEx);
            }
        }


        /// <summary>
        /// This method is to get the Event Definition Data Field Name from the Event Definition Data Field Id.
        /// </summary> 
        /// <param name="eventDefinitionDataFieldId">Event Definition Data FieldId</param>
        /// <returns>A string representing the Event Definition Data Field name.</returns>
        public string GetEventDefinitionDataFieldName(string eventDefinitionDataFieldId)
        {
            // When no row matches the id, the method returns string.Empty instead of throwing.
            string eventDefDataFldName = string.Empty;
            try
            {

                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                const string sqlData = "SELECT NAME FROM EVENT_DEFINITION_DATA WHERE ID = @EventDefFldId";
                var sqlDataCommand = databaseAccessor.GetSqlStringCommand(sqlData);
                databaseAccessor.AddInParameter(sqlDataCommand, "@EventDefFldId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinitionDataFieldId));

                using (var reader = databaseAccessor.ExecuteReader(sqlDataCommand))
                {
                    // If several rows were returned, the loop keeps the name from the last one.
                    while (reader.Read())
                    {
                        eventDefDataFldName = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                    }
                }
            }
            catch (System.Data.Common.DbException databaseEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbSqlExceptionFailed, databaseEx);
            }

            return eventDefDataFldName;
        }

        /// <summary>
        /// This method is to return a TargetDefinition Identity from a target definition name.
        /// If the same name exists, please enter the id.
        /// </summary> 
        /// <param name="targetDefinitionIdentity">TargetDefinition Identity</param>
        /// <returns>TargetDefinition Identity.</returns>
        public TargetDefinitionIdentity GetTargetDefinitionIdentity(TargetDefinitionIdentity targetDefinitionIdentity)
        {
            ArgumentValidator.ValidateForNotNull("targetDefinitionIdentity", targetDefinitionIdentity);
            try
            {

                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Targets are looked up by name, and ExecuteScalar takes the ID from the first row
                // returned. When names repeat, which target wins depends on the row order SQL
                // Server returns.
                const string sqlData = "SELECT ID FROM TARGET_DEFINITION WHERE NAME = @TargetName";
                var sqlDataCommand = databaseAccessor.GetSqlStringCommand(sqlData);
                databaseAccessor.AddInParameter(sqlDataCommand, "@TargetName", System.Data.DbType.String, targetDefinitionIdentity.Name);
                var eventDefTargetId = databaseAccessor.ExecuteScalar(sqlDataCommand);
                // ExecuteScalar yields null when no row matches, and that case is reported to the
                // caller as an invalid target name.
                if (eventDefTargetId != null)
                {
                    // The passed-in identity is changed in place and returned, so the caller's own
                    // object receives the Id.
                    targetDefinitionIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])eventDefTargetId);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidEventTargetName, null);
                }
                return targetDefinitionIdentity;
            }
            catch (System.Data.Common.DbException databaseEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbSqlExceptionFailed, databaseEx);
            }
        }

        /// <summary>
        /// This method is to return a AlertDefinitionIdentity collection. 
        /// </summary> 
        /// <param name="collection">Collection of AlertDefinition Identities</param>
        /// <returns>Alert Definition collection.</returns>
        public AlertDefinitionCollection GetAlertsByIdentities(StringCollection collection)
        {
            var retAlerts = new AlertDefinitionCollection();
            ArgumentValidator.ValidateForNotNull("collection", collection);
            try
            {
                // Only placeholder names are placed into the SQL text, never the id values.
                // Example: three ids give "@Id0,@Id1,@Id2". An empty collection gives "IN ( )",
                // which SQL Server rejects with a syntax error that surfaces through the
                // DbException catch. SQL Server's limit of 2100 parameters per command also caps
                // the collection size.
                var commaSeparatedList = GetIdentityParameterList(collection);
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The BUSINESS_PROCESS join is limited to the highest version of the alert's
                // process, so there is at most one category per alert. An alert without
                // ALERT_PROCESS_ID matches nothing, and column 12 is NULL. EVENT_NAME comes from a
                // correlated subquery on EVENT_DEFINITION.
                var sqlData = String.Format(CultureInfo.InvariantCulture, @"SELECT A.ID, A.CATEGORY_ID, A.NAME, A.DESCRIPTION, A.EVENT_ID, A.GENERATED_SQL, A.LAST_MODIFIED_DATE,
                        A.LAST_MODIFIED_RESOURCE_ID, A.FREQUENCY, A.ALERT_PROCESS_ID, AW_RESOURCE.RESOURCE_NAME, (SELECT NAME FROM EVENT_DEFINITION WHERE ID = A.EVENT_ID) AS EVENT_NAME,BUSINESS_PROCESS.CATEGORY_ID 
                        FROM ALERT_DEFINITION AS A 
                        LEFT OUTER JOIN AW_RESOURCE ON A.LAST_MODIFIED_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID 
                        LEFT OUTER JOIN BUSINESS_PROCESS ON A.ALERT_PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID 
                        AND BUSINESS_PROCESS.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = A.ALERT_PROCESS_ID) 
                        WHERE A.ID in ( {0})", commaSeparatedList);
                var sqlDataCommand = databaseAccessor.GetSqlStringCommand(sqlData);
                // This must use the same collection as GetIdentityParameterList so that each @IdN
                // placeholder gets the Nth id.
                AddIdentityParameters(databaseAccessor, sqlDataCommand, collection);

                using (var reader = databaseAccessor.ExecuteReader(sqlDataCommand))
                {
                    while (reader.Read())
                    {
                        var alert = new AlertDefinition();
                        alert.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        alert.CategoryId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(1));
                        alert.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        if (!reader.IsDBNull(3))
                        {
                            alert.Description = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        }
                        alert.EventId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(4));
                        // The event identity combines the EVENT_ID column with the subquery's
                        // EVENT_NAME (column 11), so callers get both without another lookup.
                        var eventDefinitionIdentity = new EventDefinitionIdentity() { Id = alert.EventId, Name = Convert.ToString(reader.GetColumnValue(11), CultureInfo.InvariantCulture).Trim() };
                        alert.EventDefinitionIdentity = eventDefinitionIdentity;
                        alert.GeneratedSql = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        alert.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        if (!reader.IsDBNull(7))
                        {
                            alert.LastModifiedById = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(7));
                        }
                        alert.Frequency = Convert.ToInt16(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        if (!reader.IsDBNull(9))
                        {
                            alert.ProcessId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(9));
                        }
                        // LastModifiedBy falls back to the literal "Unknown" when the resource row
                        // is missing or has no name.
                        if (!reader.IsDBNull(10))
                        {
                            alert.LastModifiedBy = Convert.ToString(reader.GetColumnValue(10), CultureInfo.InvariantCulture).Trim();
                        }
                        else
                        {
                            alert.LastModifiedBy = "Unknown";
                        }

                        if (!reader.IsDBNull(12))
                        {
                            alert.ProcessCategoryId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(12));
                        }

                        retAlerts.Add(alert);
                    }
                }
                // Enrichment runs only after the reader has been disposed, so the per-alert
                // follow-up queries do not overlap an open reader. Each alert costs at least two
                // more database round trips.
                foreach (var alert in retAlerts)
                {
                    //Getting the latest tokens for the given event -- TokenCollection
                    AlertDefinitionCriteriaCollection additionalCriterias = GetAdditionalFilterCriteria(alert);

                    var eventIdentity = new EventDefinitionIdentity();
                    eventIdentity.Id = alert.EventId;
                    EventDefinition evtDefn = GetEventDefinition(eventIdentity);

                    //Add only those that doesn't exist -- Don't add a token that exists in the filter criteria already
                    if (evtDefn.Data != null)
                        foreach (EventDefinitionData evtDef in evtDefn.Data)
                        {
                            // A field is treated as present when any existing criterion already
                            // has its DataId.
                            Boolean exists = additionalCriterias.Any(filter => filter.DataId == evtDef.Id);

                            //If this field already exists as criteria -- exclude
                            if (evtDef.Id == alert.FieldId)
                                exists = true;
                            if (!exists)
                            {
                                // Appended criteria carry only DataId and DataName and no filter
                                // value.
                                var filter = new AlertDefinitionCriteria();
                                filter.DataId = evtDef.Id;
                                filter.DataName = evtDef.Name;
                                additionalCriterias.Add(filter);
                            }
                        }
                    // The criteria are assigned back even when nothing was appended, so
                    // AdditionalFilterCriteria always reflects the GetAdditionalFilterCriteria
                    // result.
                    alert.AdditionalFilterCriteria = additionalCriterias;
                }
            }
            catch (System.Data.Common.DbException databaseEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbSqlExceptionFailed, databaseEx);
            }
            return retAlerts;
        }

        /// <summary>
        /// This method is to return a EventDefinition collection. 
        /// </summary> 
        /// <param name="collection">Collection of EventDefintion Identities</param>
        /// <returns>Event Definition collection.</returns>
        public EventDefinitionCollection GetEventDefinitionsByIdentities(StringCollection collection)
        {
            ArgumentValidator.ValidateForNotNull("collection", collection);
            EventDefinitionCollection retEvents = new EventDefinitionCollection();
            try
            {
                // Placeholders are built the same way as for alerts, with the same
                // empty-collection and parameter-count limits.
                var commaSeparatedList = GetIdentityParameterList(collection);
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                var sqlData = String.Format(CultureInfo.InvariantCulture, @"SELECT E.ID, E.CATEGORY_ID, E.NAME, E.DESCRIPTION, 
                        E.LAST_MODIFIED_DATE, E.LAST_MODIFIED_RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME 
                        FROM EVENT_DEFINITION AS E 
                        LEFT OUTER JOIN AW_RESOURCE ON E.LAST_MODIFIED_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID 
                        WHERE E.ID in ( {0})", commaSeparatedList);
                var sqlDataCommand = databaseAccessor.GetSqlStringCommand(sqlData);
                AddIdentityParameters(databaseAccessor, sqlDataCommand, collection);

                using (var reader = databaseAccessor.ExecuteReader(sqlDataCommand))
                {
                    while (reader.Read())
                    {
                        EventDefinition evtDef = new EventDefinition();
                        evtDef.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        evtDef.CategoryId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(1));
                        evtDef.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        if (!reader.IsDBNull(3))
                        {
                            evtDef.Description = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        }
                        evtDef.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        if (!reader.IsDBNull(5))
                        {
                            evtDef.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(5));
                        }
                        // A missing resource name falls back to "Unknown", matching the alert
                        // mapping.
                        if (!reader.IsDBNull(6))
                        {
                            evtDef.LastModifiedBy.Name = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                        }
                        else
                        {
                            evtDef.LastModifiedBy.Name = "Unknown";
                        }
                        retEvents.Add(evtDef);
                    }
                }
                // Each event then gets three further lookups: target usage, its data fields, and
                // its node mappings. These run after the reader is closed, as in
                // GetAlertsByIdentities.
                foreach (EventDefinition eventDef in retEvents)
                {
                    if (eventDef != null)
                    {
                        eventDef.IsUsedByTarget = IsUsedByTarget(eventDef.Id);
                        eventDef.Data = GetEventDefinitionDataCollection(eventDef.Id);
                        eventDef.NodeMappings = GetNodeMappings(eventDef.Id);
                    }
                }
            }
            catch (System.Data.Common.DbException databaseEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbSqlExceptionFailed, databaseEx);
            }
            return retEvents;

        }


        /// <summary>
        /// This method is to return BEE event definition identity that are used in the given Process Definition. 
        /// </summary> 
        /// <param name="processIdentity">Process Definition Identitiy</param>
        /// <returns>Business Event Definition Identity collection.</returns>
        public EventDefinitionIdentityCollection GetBusinessEventsUsedInProcess(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // A non-null identity with an empty Id is also rejected, because the Id is converted
            // to the binary process key.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processIdentity.Id", processIdentity.Id);
            var returnCol = new EventDefinitionIdentityCollection();
            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The WHERE clause filters on EVENT_PROCESS_NODE columns, so unmatched LEFT JOIN
                // rows are dropped and the join behaves like an inner join. Only mappings at the
                // latest BUSINESS_PROCESS version count. Unlike ProcessBusinessEvent, a version 0
                // mapping is therefore not included unless the latest version is itself 0.
                const string sqlData = @"SELECT EVENT_DEFINITION.ID, EVENT_DEFINITION.NAME FROM EVENT_DEFINITION
                               LEFT OUTER JOIN EVENT_PROCESS_NODE ON EVENT_DEFINITION.ID = EVENT_PROCESS_NODE.EVENT_ID
                               WHERE EVENT_PROCESS_NODE.PROCESS_ID = @ProcessId
                               AND EVENT_PROCESS_NODE.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS 
                               WHERE PROCESS_ID=@ProcessId)";
                var sqlDataCommand = databaseAccessor.GetSqlStringCommand(sqlData);
                databaseAccessor.AddInParameter(sqlDataCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                using (var reader = databaseAccessor.ExecuteReader(sqlDataCommand))
                {
                    while (reader.Read())
                    {
                        EventDefinitionIdentity customervalue = new EventDefinitionIdentity();
                        customervalue.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        customervalue.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        // Both queries add into returnCol through AddUnique, so the result merges
                        // node-mapped events and state-action events into one collection.
                        returnCol.AddUnique(customervalue);
                    }
                }

                //Query below is to check if events are used in the state given by the user for a particular process version.
                const string sqlDataState = @"SELECT EVENT_DEFINITION.ID, EVENT_DEFINITION.NAME FROM EVENT_DEFINITION
                               LEFT OUTER JOIN BUSINESS_PROCESS_STATE ON EVENT_DEFINITION.ID = BUSINESS_PROCESS_STATE.ACTION_EVENT_ID
                               WHERE BUSINESS_PROCESS_STATE.PROCESS_ID = @ProcessId
                               AND BUSINESS_PROCESS_STATE.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS 
                               WHERE PROCESS_ID=@ProcessId)";



                // A new command is built for the second query, so @ProcessId must be bound again
                // on it.
                sqlDataCommand = databaseAccessor.GetSqlStringCommand(sqlDataState);
                databaseAccessor.AddInParameter(sqlDataCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                using (var reader = databaseAccessor.ExecuteReader(sqlDataCommand))
                {
                    while (reader.Read())
                    {
                        EventDefinitionIdentity customervalue = new EventDefinitionIdentity();
                        customervalue.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        customervalue.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        returnCol.AddUnique(customervalue);
                    }
                }
            }
            catch (System.Data.Common.DbException databaseEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbSqlExceptionFailed, databaseEx);
            }
            return returnCol;
        }

        #endregion //Public Methods

        /// <summary>
        /// Builds a comma separated list of parameter names, one for each identity in the collection.
        /// </summary>
        private static string GetIdentityParameterList(StringCollection collection)
        {
            // The running Count serves as the index, so n identities give @Id0 through @Id(n-1).
            // The identity values themselves are not used here.
            var parameterNames = new List<string>();
            foreach (string identity in collection)
            {
                parameterNames.Add("@Id" + parameterNames.Count.ToString(CultureInfo.InvariantCulture));
            }
            return string.Join(",", parameterNames);
        }

        /// <summary>
        /// Adds a binary parameter for each identity in the collection, matching the names built by GetIdentityParameterList.
        /// </summary>
        private static void AddIdentityParameters(DatabaseAccessor databaseAccessor, DatabaseCommand sqlDataCommand, StringCollection collection)
        {
            // The index advances in the same enumeration order as GetIdentityParameterList, which
            // keeps each name paired with its value. A duplicate id gets its own parameter, and
            // the IN test still returns the matching row once.
            var index = 0;
            foreach (string identity in collection)
            {
                databaseAccessor.AddInParameter(sqlDataCommand, "@Id" + index.ToString(CultureInfo.InvariantCulture), System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(identity));
                index++;
            }
        }
    }
}
