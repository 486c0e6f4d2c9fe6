/*
 * Reads event, business rule, entity, add-in and server settings records from a SQL Server
 * database and maps each row into model objects. Each public method builds its own
 * DatabaseAccessor on MainDBConnectionString, runs parameterized text queries, turns binary id
 * columns into strings with BinaryConverter, and turns string ids back into bytes for parameters.
 * Any DbException raised while querying is rethrown as a system exception with
 * RESOURCE_GET_INFO_FAILED. GetEventDefinition chains four query stages (header, data items, node
 * mappings, then data mappings for each node mapping). GetEntityDefinition and GetSystemSettings
 * pass the raw row on to other members of the class for parsing and enrichment.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Server;
using XmlHelper = DalsaTix.Integration.Common.Xml.XmlHelper;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>                                                                  
    /// This serves as the database access implementation of the Server Repository.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
        /// <summary>
        /// This method retrieves the Event Definition
        /// </summary>
        /// <remarks>
        /// This method retrieves the Event Definition
        /// </remarks>
        /// <param name="eventDefinitionId">Unique Id for Event Definition</param>
        /// <returns>EventDefinition</returns>
        /// <item>ArgumentValidator.ValidateForNotNull</item>
        public EventDefinition GetEventDefinition(string eventDefinitionId)
        {
            // The id is validated before any database work, so a rejected argument fails without
            // opening a connection or raising a database error.
            ArgumentValidator.ValidateForNotNull("eventDefinitionId", eventDefinitionId);
            string query = string.Empty;

            //-- Event Definition
            EventDefinition eventDefinition = new EventDefinition();

            // This collection is always assigned to Data, even when the second query returns no
            // rows, so callers see an empty collection rather than the property's default.
            EventDefinitionDataCollection eventDefinitionDataCollection = new EventDefinitionDataCollection();

            //-- NodeMappings
            EventProcessNodeMappingCollection eventProcessNodeMappingCollection = new EventProcessNodeMappingCollection();

            // Only DbException is translated; cast, overflow or format errors from the column
            // conversions below propagate to the caller unchanged.
            try
            {
                // One accessor is reused for every query in this method, including the loop that
                // runs one query for each node mapping.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // The filter is on the unique id, so at most one row is expected; if none matches,
                // the method still returns the new EventDefinition with default values, and the
                // stages below still run with the input id.
                query = @"SELECT E.ID, E.CATEGORY_ID, E.NAME, E.DESCRIPTION, 
                        E.LAST_MODIFIED_DATE, E.LAST_MODIFIED_RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME 
                        FROM EVENT_DEFINITION AS E 
                        LEFT OUTER JOIN AW_RESOURCE ON E.LAST_MODIFIED_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID 
                        WHERE E.ID = @EventDefId 
                        ORDER BY E.NAME";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);

                // The id columns are binary, so the string id is converted to bytes; each new
                // command needs its own copy of this parameter, which is why the conversion is
                // repeated for every query.
                databaseAccessor.AddInParameter(dbCommand, "@EventDefId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinitionId));


                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // The loop overwrites the same object, so if several rows ever matched, the
                    // last row read would win.
                    while (dataReader.Read())
                    {
                        // The Id property is set from column 0.
                        eventDefinition.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));

                        eventDefinition.CategoryId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1));

                        eventDefinition.Name = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        // DESCRIPTION is nullable; when it is null, Description is left at
                        // whatever the EventDefinition constructor set.
                        if (!dataReader.IsDBNull(3))
                        {
                            eventDefinition.Description = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        }

                        // LAST_MODIFIED_DATE is read without a null check, so this code needs the
                        // column to hold a value; Convert.ToDateTime throws InvalidCastException
                        // on DBNull.
                        eventDefinition.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);

                        if (!dataReader.IsDBNull(5))
                        {
                            // The modifier id is set only when the row records one; otherwise
                            // LastModifiedBy.Id keeps its default.
                            eventDefinition.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(5));
                        }

                        // Because AW_RESOURCE is joined with LEFT OUTER JOIN, RESOURCE_NAME is
                        // null both when no resource id is stored and when the id matches no
                        // resource; both cases end with the name "Unknown".
                        if (!dataReader.IsDBNull(6))
                        {
                            eventDefinition.LastModifiedBy.Name = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            eventDefinition.LastModifiedBy.Name = "Unknown";
                        }
                    }
                }

                // The usage flag is computed from the caller's id, not from the id read back, and
                // runs even when the header query found no row.
                eventDefinition.IsUsedByTarget = IsUsedByTarget(eventDefinitionId);

                // ORDER_BY fixes the sequence of the data items, and the collection keeps that
                // sequence because rows are appended in reading order.
                query = @"SELECT ID, NAME, TYPE FROM EVENT_DEFINITION_DATA 
                      WHERE EVENT_ID = @EventDefId ORDER BY ORDER_BY";

                dbCommand = databaseAccessor.GetSqlStringCommand(query);

                databaseAccessor.AddInParameter(dbCommand, "@EventDefId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinitionId));

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        EventDefinitionData eventDefinitionData = new EventDefinitionData();
                        eventDefinitionData.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));

                        eventDefinitionData.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        // The column value is unboxed straight to the enum, so the boxed value
                        // must already be the enum's underlying integral type; any other type
                        // throws InvalidCastException, which the DbException handler does not
                        // catch.
                        eventDefinitionData.ProcessDataType = (ProcessDataType)dataReader.GetColumnValue(2);

                        eventDefinitionDataCollection.Add(eventDefinitionData);
                    }
                }

                eventDefinition.Data = eventDefinitionDataCollection;

                // Only mappings whose process and activity rows are at their highest version are
                // returned. The E.VERSION filter keeps the latest mapping version for this event
                // and process, and restricts the outer row.
                query = @"SELECT E.ID, E.PROCESS_ID, E.NODE_ID, E.VERSION, P.PROCESS_NAME, A.ACTIVITY_NAME, E.STATE_IDENTIFIER_VAR_ID
                        FROM EVENT_PROCESS_NODE AS E
                        JOIN BUSINESS_PROCESS AS P ON P.PROCESS_ID = E.PROCESS_ID
                        JOIN ACTIVITY AS A ON (A.PROCESS_ID = E.PROCESS_ID AND  A.node_ID = E.NODE_ID)
                        WHERE E.EVENT_ID = @EventDefId
                        AND P.VERSION = (SELECT MAX(BUSINESS_PROCESS.VERSION) from BUSINESS_PROCESS WHERE BUSINESS_PROCESS.PROCESS_ID = E.PROCESS_ID)
                        AND A.VERSION = (SELECT MAX(ACTIVITY.VERSION) from ACTIVITY WHERE ACTIVITY.PROCESS_ID = E.PROCESS_ID)
                        AND E.VERSION = (SELECT MAX(EPN.VERSION) FROM EVENT_PROCESS_NODE AS EPN WHERE EPN.EVENT_ID = E.EVENT_ID AND EPN.PROCESS_ID = E.PROCESS_ID)";

                // Each row is one node mapping for this event; the header comment on the query
                // above describes which versions survive the filter.
                dbCommand = databaseAccessor.GetSqlStringCommand(query);

                databaseAccessor.AddInParameter(dbCommand, "@EventDefId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinitionId));

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        EventProcessNodeMapping eventProcessNodeMapping = new EventProcessNodeMapping();
                        eventProcessNodeMapping.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));

                        eventProcessNodeMapping.ProcessId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1));

                        // NODE_ID is narrowed to Int16; a stored value outside -32768 to 32767
                        // throws OverflowException.
                        eventProcessNodeMapping.NodeId = Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        // The version goes through Int64 before widening to Double, so a stored 3
                        // becomes 3.0; a fractional stored value would first be rounded by
                        // Convert.ToInt64 to the nearest integer (2.5 becomes 2, halves going to
                        // the even neighbour).
                        eventProcessNodeMapping.Version = (Double)Convert.ToInt64(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        eventProcessNodeMapping.ProcessName = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);

                        // Convert.ToString turns DBNull into an empty string, so a null
                        // ACTIVITY_NAME gives "" here rather than an exception, and Trim strips
                        // any surrounding spaces.
                        eventProcessNodeMapping.ActivityName = Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();

                        if (!dataReader.IsDBNull(6))
                        {
                            // The same trimmed value feeds both StateEventIdVar and StateEventId;
                            // when the column is null, neither property is touched.
                            eventProcessNodeMapping.StateEventIdVar = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                            eventProcessNodeMapping.StateEventId = eventProcessNodeMapping.StateEventIdVar;
                        }

                        eventProcessNodeMappingCollection.Add(eventProcessNodeMapping);
                    }
                }

                // NodeMappings is assigned only inside this branch, so an event with no mappings
                // keeps the property's default instead of receiving an empty collection, unlike
                // Data above.
                if (eventProcessNodeMappingCollection.Count > 0)
                {
                    // One extra query runs for each mapping, all on the same accessor; three
                    // mappings mean three more round trips after the first three queries.
                    foreach (EventProcessNodeMapping eventProcessNodeMapping in eventProcessNodeMappingCollection)
                    {
                        query = @"SELECT ID,DATA_ID,FORM_FIELD_ID,VARIABLE_ID FROM EVENT_PROCESS_DATA 
                        WHERE MAPPED_EVENT_PROCESS_ID = @EventProcessNodeId";

                        dbCommand = databaseAccessor.GetSqlStringCommand(query);

                        // The mapping id read earlier as a string is converted back to bytes to
                        // match the binary MAPPED_EVENT_PROCESS_ID column.
                        databaseAccessor.AddInParameter(dbCommand, "@EventProcessNodeId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventProcessNodeMapping.Id));

                        EventProcessDataMappingCollection eventProcessDataMappingCollection = new EventProcessDataMappingCollection();

                        using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                        {
                            while (dataReader.Read())
                            {
                                EventProcessDataMapping eventProcessDataMapping = new EventProcessDataMapping();

                                eventProcessDataMapping.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));

                                eventProcessDataMapping.EventDataId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1));

                                // A data mapping can target a form field, a variable, both or
                                // neither; each optional column is copied only when present.
                                if (!dataReader.IsDBNull(2))
                                {
                                    eventProcessDataMapping.FormFieldId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(2));
                                }

                                if (!dataReader.IsDBNull(3))
                                {
                                    eventProcessDataMapping.VariableId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(3));
                                }

                                eventProcessDataMappingCollection.Add(eventProcessDataMapping);
                            }
                        }

                        // As with NodeMappings, DataMappings is set only when at least one row
                        // exists, so a mapping without data rows keeps its default value.
                        if (eventProcessDataMappingCollection.Count > 0)
                        {
                            eventProcessNodeMapping.DataMappings = eventProcessDataMappingCollection;
                        }
                    }

                    eventDefinition.NodeMappings = eventProcessNodeMappingCollection;
                }

            }
            catch (System.Data.Common.DbException dbEx)
            {
                // The database exception is wrapped as the inner exception of the system
                // exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.RESOURCE_GET_INFO_FAILED, dbEx);
            }

            // The object is returned even when no header row was found, so a missing definition
            // shows up as default values, not as null.
            return eventDefinition;
        }

        /// <summary>
        /// This method retrieves the Event Definitions
        /// </summary>
        /// <remarks>
        /// This method retrieves the Event Definitions
        /// </remarks>
        /// <param name="categoryId">Unique Id for Category</param>
        /// <returns>EventDefinitionCollection</returns>
        /// <item>ArgumentValidator.ValidateForNotNull</item>
        public EventDefinitionCollection GetEventDefinitions(string categoryId)
        {
            // Only the category id is checked; the query below returns header fields alone,
            // without Data, NodeMappings or IsUsedByTarget.
            ArgumentValidator.ValidateForNotNull("categoryId", categoryId);

            string query = string.Empty;

            EventDefinitionCollection eventDefinitionCollection = new EventDefinitionCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // Rows come back sorted by name, so the collection is in name order; a category
                // with no definitions yields an empty collection, not null.
                query = @"SELECT E.ID, E.CATEGORY_ID, E.NAME, E.DESCRIPTION, 
                        E.LAST_MODIFIED_DATE, E.LAST_MODIFIED_RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME
                        FROM EVENT_DEFINITION AS E
                        LEFT OUTER JOIN AW_RESOURCE ON E.LAST_MODIFIED_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID
                        WHERE E.CATEGORY_ID = @CatId
                        ORDER BY NAME";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);

                databaseAccessor.AddInParameter(dbCommand, "@CatId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        // A fresh object is created for each row, unlike GetEventDefinition, which
                        // fills a single object.
                        EventDefinition eventDefinition = new EventDefinition();

                        eventDefinition.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));

                        eventDefinition.CategoryId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1));

                        eventDefinition.Name = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        // The nullable-column handling matches GetEventDefinition: Description and
                        // LastModifiedBy.Id are set only when present.
                        if (!dataReader.IsDBNull(3))
                        {
                            eventDefinition.Description = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        }

                        eventDefinition.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);

                        if (!dataReader.IsDBNull(5))
                        {
                            eventDefinition.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(5));
                        }

                        // The same "Unknown" fallback as in GetEventDefinition covers both a
                        // missing resource id and an unmatched one from the outer join.
                        if (!dataReader.IsDBNull(6))
                        {
                            eventDefinition.LastModifiedBy.Name = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            eventDefinition.LastModifiedBy.Name = "Unknown";
                        }

                        eventDefinitionCollection.Add(eventDefinition);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RESOURCE_GET_INFO_FAILED, dbEx);
            }

            return eventDefinitionCollection;
        }

        /// <summary>
        /// This method Gets Business Rule Versions for the given Id
        /// </summary>
        /// <remarks>
        /// This method Gets Business Rule Versions for the given Id
        /// </remarks>
        /// <param name="businessRuleIdentity">Business Rule Identity object </param>
        /// <returns>BusinessRuleIdentityCollection</returns>
        /// <item>ArgumentValidator.ValidateForNotNull</item>
        public BusinessRuleIdentityCollection GetBusinessRuleVersions(BusinessRuleIdentity businessRuleIdentity)
        {
            // The identity object itself is validated; only its Id is used below, and the other
            // properties of the argument play no part.
            ArgumentValidator.ValidateForNotNull("businessRuleIdentityCollection", businessRuleIdentity);

            BusinessRuleIdentityCollection businessRuleIdentityCollection = new BusinessRuleIdentityCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // Each row is one version of the rule with the given unique id; ORDER BY VERSION
                // returns the versions in ascending order, oldest first.
                string query = @"SELECT DISTINCT 
								BR1.UNIQUE_ID,
								BR1.NAME,
								BR1.VERSION,
								BR1.CATEGORY_ID,
                                BR1.PROCESS_ID
								FROM BUSINESS_RULE AS BR1 
								WHERE BR1.UNIQUE_ID = @UniqueId
                                ORDER BY BR1.VERSION ";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);

                // The rule's string id is converted to bytes to match the binary UNIQUE_ID column.
                databaseAccessor.AddInParameter(dbCommand, "@UniqueId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(businessRuleIdentity.Id));

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        BusinessRuleIdentity businessRuleIdentity1 = new BusinessRuleIdentity();

                        businessRuleIdentity1.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));

                        // Trim strips any surrounding spaces from the stored name.
                        businessRuleIdentity1.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

                        // The version is read as Double, matching the Double Version property of
                        // BusinessRuleIdentity.
                        businessRuleIdentity1.Version = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        // Column index 4 is PROCESS_ID; the direct byte[] cast needs a non-null
                        // value, since DBNull would throw InvalidCastException.
                        businessRuleIdentity1.ProcessId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4));

                        businessRuleIdentityCollection.Add(businessRuleIdentity1);

                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RESOURCE_GET_INFO_FAILED, dbEx);
            }

            return businessRuleIdentityCollection;
        }

        /// <summary>
        /// The method is used to get the Entity Definition for the entityDefinitionIdentity.
        /// </summary>
        /// <remarks>
        /// The method is used to get the Entity Definition for the entityDefinitionIdentity.
        /// </remarks>
        /// <param name="entityDefinitionIdentity">Entity Definition Identity object </param>
        /// <param name="dataFormat">DataFormat of the entity data</param>
        /// <param name="language">culture of the client</param>
        /// <returns>returns Entity Definition</returns>
        /// <item>ArgumentValidator.ValidateForNotNull</item>
        /// <item>ExceptionHandler.CreateSystemException</item>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Ported as in 5.5")]
        public SPPEntityDefinition GetEntityDefinition(SPPEntityDefinitionIdentity entityDefinitionIdentity, DataFormat dataFormat, string language = null)
        {
            // The identity object is checked here; its ID is checked separately below for null or
            // empty before it is turned into a parameter.
            ArgumentValidator.ValidateForNotNull("entityDefinitionIdentity", entityDefinitionIdentity);

            string query = string.Empty;

            SPPEntityDefinition entityDefinition = null;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                query = @"SELECT ENTITY_DEFINITION.ID,
                                ENTITY_DEFINITION.CATEGORY_ID, 
                                ENTITY_DEFINITION.NAME,
                                ENTITY_DEFINITION.DESCRIPTION, 
                                ENTITY_DEFINITION.ENTITY_DATA, 
                                ENTITY_DEFINITION.AUDIT_LOG_FLAG,
                                ENTITY_DEFINITION.EVENT_PROCESS_ID,
                                ENTITY_DEFINITION.LAST_MODIFIED_DATE, 
                                ENTITY_DEFINITION.LAST_MODIFIED_BY_USER, 
                                AW_RESOURCE.RESOURCE_NAME
                            FROM ENTITY_DEFINITION
                            LEFT OUTER JOIN AW_RESOURCE ON ENTITY_DEFINITION.LAST_MODIFIED_BY_USER = AW_RESOURCE.RESOURCE_ID
                            WHERE ENTITY_DEFINITION.ID = @EntityId";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);

                // An empty or null ID is rejected with ENTITY_GET_INFO_FAILED before the query
                // runs, because there would be nothing to convert into the binary parameter.
                if (string.IsNullOrEmpty(entityDefinitionIdentity.ID))
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.ENTITY_GET_INFO_FAILED, null);
                }

                databaseAccessor.AddInParameter(dbCommand, "@EntityId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(entityDefinitionIdentity.ID));

                string entityData = string.Empty;
                // The definition is created before reading, so when no row matches, a default
                // object is returned and entityData stays an empty string for GetEntity.
                entityDefinition = new SPPEntityDefinition();

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first row is read, since the filter is on the unique id.
                    if (dataReader.Read())
                    {
                        entityDefinition.Identity.ID = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));

                        entityDefinition.Category.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1));

                        entityDefinition.Identity.Name = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        // DESCRIPTION has no null check here; Convert.ToString turns DBNull into
                        // an empty string.
                        entityDefinition.Description = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        entityData = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);

                        // AUDIT_LOG_FLAG must be non-null, because Convert.ToBoolean throws
                        // InvalidCastException on DBNull.
                        entityDefinition.AuditLog = Convert.ToBoolean(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);

                        if (!dataReader.IsDBNull(6))
                        {
                            entityDefinition.EventProcess.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(6));
                        }

                        entityDefinition.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);

                        // Column 9 is the joined RESOURCE_NAME, so an unmatched resource gives an
                        // empty string here rather than the "Unknown" used for event definitions.
                        entityDefinition.LastModifiedUser = Convert.ToString(dataReader.GetColumnValue(9), CultureInfo.InvariantCulture);
                    }
                }

                if (entityDefinition != null)
                {
                    SPPEntity entity = new SPPEntity();
                    // GetEntity turns the raw ENTITY_DATA text into an entity according to
                    // dataFormat; its result replaces the object created on the previous line.
                    entity = this.GetEntity(entityData, dataFormat);

                    if (entity != null)
                    {
                        // Lookups are expanded only for a non-null entity; language defaults to
                        // null when the caller omits it.
                        this.ExpandLookup(entity, language);
                    }

                    entityDefinition.Entity = entity;
                }

                // The instance check uses the caller's identity, so it runs even when no
                // definition row was found.
                entityDefinition.HasInstances = this.DoesEntityDefintionHaveInstances(entityDefinitionIdentity);

                // The name and highest version of the linked event process are fetched only when
                // the row supplied an event process id.
                if (!(string.IsNullOrEmpty(entityDefinition.EventProcess.Id)))
                {
                    entityDefinition.EventProcess.Name = this.GetBusinessProcessName(entityDefinition.EventProcess.Id);

                    entityDefinition.EventProcess.Version = this.GetProcessMaxVersion(entityDefinition.EventProcess, 0);
                }
            }
            catch (UserException userEx)
            {
                // A user exception raised by the helper calls is rewrapped with
                // GENERIC_PROCESSING_FAILURE, keeping the original as the inner exception.
                throw ExceptionHandler.CreateUserException(ErrorCode.GENERIC_PROCESSING_FAILURE, userEx);
            }
            catch (DbException dbEx)
            {
                // Database failures from any of the queries, including those inside the helper
                // calls, surface as RESOURCE_GET_INFO_FAILED.
                throw ExceptionHandler.CreateSystemException(ErrorCode.RESOURCE_GET_INFO_FAILED, dbEx);
            }

            return entityDefinition;
        }

        /// <summary>
        /// This method gets the entity data of an Entity Definition
        /// </summary>
        /// <remarks>
        /// This method gets the entity data of an Entity Definition
        /// </remarks>
        /// <param name="definitionId">Unique Id for Entity Definition</param>
        /// <returns>string</returns>        
        public string GetEntityDefinition(string definitionId)
        {
            // The result stays an empty string when no row matches or the column is null; the id
            // is not validated before conversion.
            string entityData = string.Empty;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string query = "SELECT ENTITY_DATA FROM ENTITY_DEFINITION WHERE ID = @DefinitionId";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);

                databaseAccessor.AddInParameter(dbCommand, "@DefinitionId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(definitionId));

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        // Convert.ToString returns an empty string for a null ENTITY_DATA, so
                        // callers cannot tell a missing row from an empty value.
                        entityData = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RESOURCE_GET_INFO_FAILED, dbEx);
            }
            return entityData;
        }

        /// <summary>
        /// This method retrieves AddIn Details from database.
        /// </summary>
        /// <remarks>
        /// This method retrieves AddIn Details from database.
        /// </remarks>
        /// <returns>AddInCollection</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public AddInCollection GetAddInCollection()
        {
            AddInCollection addInCollection = new AddInCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // Every add-in row is read, with no filter and no ORDER BY, so the collection
                // order is whatever order the database returns.
                string query = @"   SELECT ADDIN_ID, ASSEMBLY_ID, ASSEMBLY_LOAD_TYPE, 
                                           ASSEMBLY_NAME, NAME, CLASS_NAME, TYPE 
                                           FROM ADD_IN";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        AddIn addIn = new AddIn();
                        addIn.AddInIdentity = new AddInIdentity();

                        addIn.AddInIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        addIn.AssemblyId = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        addIn.AssemblyLoadType = Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        addIn.AssemblyName = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        // FilePath must take the raw ASSEMBLY_ID before the branch below, because
                        // that branch can overwrite AssemblyId.
                        addIn.FilePath = addIn.AssemblyId;
                        // For load type 1 the assembly name replaces the id, while FilePath still
                        // keeps the stored ASSEMBLY_ID.
                        if (addIn.AssemblyLoadType == 1)
                        {
                            addIn.AssemblyId = addIn.AssemblyName;
                        }

                        addIn.Name = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        // The identity's name mirrors the trimmed add-in name.
                        addIn.AddInIdentity.Name = addIn.Name;

                        addIn.ClassName = Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();

                        // TYPE is read as Int16 and then cast to AddInType, so any integer in
                        // range is accepted even if no enum member has that value.
                        addIn.AddInType = (AddInType)Convert.ToInt16(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);

                        // The display name is the text after the last dot: for "A.B.Calc" the
                        // index is 3, and Substring(4, 8 - 3 - 1) gives "Calc". With no dot the
                        // index is -1, so the whole name is kept.
                        int addInDisplayNameIndex = addIn.Name.LastIndexOf(".", StringComparison.OrdinalIgnoreCase);
                        addIn.DisplayName = addIn.Name.Substring(addInDisplayNameIndex + 1, addIn.Name.Length - addInDisplayNameIndex - 1);

                        addInCollection.Add(addIn);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RESOURCE_GET_INFO_FAILED, dbEx);
            }

            return addInCollection;
        }

        /// <summary>
        /// This method retrieves SystemSettings from database.
        /// </summary>
        /// <returns>SystemSettings: System Settings object</returns>
        public SystemSettings GetSystemSettings()
        {
            SystemSettings systemSettings = new SystemSettings();

            string query = string.Empty;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // SERVER_DATA is treated as a single row; only the first row returned is read.
                query = @"SELECT BAM_SYSTEM_SESSION_ID, SERVER_SETTINGS FROM SERVER_DATA";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        // BAM_SYSTEM_SESSION_ID is cast without a null check, so the column needs
                        // a value.
                        systemSettings.BamSessionId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));

                        // When SERVER_SETTINGS is null, ServerSettings keeps the default from the
                        // SystemSettings constructor.
                        if (!dataReader.IsDBNull(1))
                        {
                            string serverSettingsXml = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            systemSettings.ServerSettings = new ServerSettingsServerEntity();
                            // The stored document is expected to hold a top-level
                            // ServerSettingsServerEntity element wrapping another element of the
                            // same name; its inner XML is what gets deserialized, matching the
                            // nested path used in GetInternalSecurityKey.
                            string innerXml = XmlHelper.GetXmlDocument(serverSettingsXml, null).SelectNodes("ServerSettingsServerEntity").Item(0).InnerXml;
                            systemSettings.ServerSettings = (ServerSettingsServerEntity)XmlConverter.ConvertFromXml(innerXml, typeof(ServerSettingsServerEntity));

                            // The chain of null checks ensures the PDF generation profiles exist
                            // before they are passed on for updating.
                            if (systemSettings.ServerSettings != null && systemSettings.ServerSettings.CaptureProfiles != null && systemSettings.ServerSettings.CaptureProfiles.PdfGenerationProfiles != null)
                            {
                                UpdateOldPdfGenerationProfile(systemSettings.ServerSettings.CaptureProfiles.PdfGenerationProfiles);
                            }
                        }
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RESOURCE_GET_INFO_FAILED, dbEx);
            }

            return systemSettings;
        }

        /// <summary>
        /// This method retrieves CEBPM Xml from database.
        /// </summary>
        /// <returns>returns CEBPM Settings</returns>
        public string GetCEBPMSettingsXml()
        {
            // An empty string is returned when SERVER_DATA has no row or the column is null.
            string cebpmSettings = string.Empty;
            string query = string.Empty;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                query = @"SELECT CEBPM_SETTINGS FROM SERVER_DATA";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        // Only the first row of SERVER_DATA is read, matching GetSystemSettings.
                        cebpmSettings = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RESOURCE_GET_INFO_FAILED, dbEx);
            }

            return cebpmSettings;
        }

        /// <summary>
        /// Method to read the Internal Security Key
        /// </summary>
        /// <returns>Internal Security Key</returns>
        public string GetInternalSecurityKey()
        {
            // The result stays an empty string when SERVER_DATA has no row.
            string internalSecurityKey = string.Empty;
            string query = string.Empty;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The xml query() method runs inside SQL Server, so only the SecurityKey text node
                // is returned, not the whole settings document; the path assumes the same nested
                // structure that GetSystemSettings unwraps.
                query = @"SELECT SERVER_SETTINGS.query('/ServerSettingsServerEntity/ServerSettingsServerEntity/SecurityKey/text()') as Security_Key FROM SERVER_DATA";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        // The xml result is turned into a string, which becomes the returned key.
                        internalSecurityKey = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RESOURCE_GET_INFO_FAILED, dbEx);
            }

            return internalSecurityKey;
        }
    }
}
