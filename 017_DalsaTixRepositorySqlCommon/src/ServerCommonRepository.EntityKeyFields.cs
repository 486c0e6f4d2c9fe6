/*
 * Reads entity, process, navigation, script and target data from a SQL Server database and maps
 * the rows into model objects for the repository. GetEntity turns entity XML into an SPPEntity.
 * For each EntityList and EntityListField field it fills in key field data, calling
 * GetEntityInstanceKeyFields when an instance id is set or GetEntityDefinitionKeyFields when only
 * a definition id is set. GetEntityTypeData walks the same fields of an entity already in memory,
 * after turning JSON values back into XML. Both key-field lookups read the stored ENTITY_DATA XML
 * and parse it through DeSerializeEntity. Each query helper opens its own DatabaseAccessor on
 * MainDBConnectionString, binds string ids as binary parameters and, except IsUsedByTarget, wraps
 * a DbException in a system exception.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Server;
using DalsaTix.Integration.Common;
using System.Xml.Serialization;
using EntityRef = DalsaTix.Core.Model.Entities.EntityRef;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Navigation;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Provides access to the underlying database to perform CRUD operations for the various resources that constitute the Server
    /// </summary>
    public partial class ServerCommonRepository : BaseRepository, DalsaTix.Core.Model.Interfaces.Repository.IServerRepository
    {

        /// <summary>
        /// Stored as a negative int: the hex literal is above int.MaxValue, so the unchecked cast
        /// is what lets it compile as a constant. Each catch block in this file casts it to
        /// ErrorCode when wrapping a DbException.
        /// </summary>
        private const int CommonDataAccessErrorCode = unchecked((int)0x80045403);

        /// <summary>
        /// Used only by GetNavigationIdFromName, as a user exception, when a navigation name
        /// matches more than one row.
        /// </summary>
        private const int CommonNavigationNameNotUniqueErrorCode = unchecked((int)0x80045906);

        #region Private methods

        /// <summary>
        /// Returns null for a null or empty string. Otherwise it returns the parsed entity after
        /// its EntityList and EntityListField fields are rewritten in place with key field data
        /// read from the database. With DataFormat.Json, the rewritten field values are converted
        /// from XML to JSON before being stored back.
        /// </summary>
        private SPPEntity GetEntity(string entityXml, DataFormat dataFormat = DataFormat.Xml)
        {

            SPPEntity entity = null;

            if (!string.IsNullOrEmpty(entityXml))
            {
                entity = DeSerializeEntity(entityXml);

                // Replaced by a fresh object for every list item below, so one item's key fields
                // never carry over to the next.
                EntityField entityKeyFields = new EntityField();

                foreach (ProcessDataFieldEntity fieldEntity in entity.DataFieldsEntity.Fields)
                {
                    // An EntityList field holds one referenced entity, serialized as EntityField
                    // XML in its Value. Its EntityID says which instance or definition it points
                    // to.
                    if (fieldEntity.Field.Type == ProcessDataType.EntityList)
                    {
                        EntityVariableValue entityVariableValue = new EntityVariableValue();
                        EntityField entityList = new EntityField();
                        // Field.Value must hold EntityField XML at this point, because the
                        // converted result is cast directly to EntityField.
                        entityList = (EntityField)XmlConverter.ConvertFromXml(fieldEntity.Field.Value.ToString(), typeof(EntityField));
                        entityVariableValue = entityList.EntityID;

                        EntityField entityField = new EntityField();

                        // An instance id wins over a definition id: the instance lookup returns
                        // names and stored values, while the definition lookup returns names only.
                        // With neither id set, the empty EntityField from above is kept and only
                        // EntityID is filled in.
                        if (!string.IsNullOrEmpty(entityVariableValue.InstanceID))
                        {
                            EntityRef entityRef = new EntityRef();
                            entityRef.ID = entityVariableValue.InstanceID;
                            entityField = GetEntityInstanceKeyFields(entityRef);

                        }
                        else if (!string.IsNullOrEmpty(entityVariableValue.DefinitionID))
                        {
                            SPPEntityDefinitionIdentity entityDefinitionRef = new SPPEntityDefinitionIdentity();
                            entityDefinitionRef.ID = entityVariableValue.DefinitionID;
                            entityField = GetEntityDefinitionKeyFields(entityDefinitionRef);
                        }

                        // Puts the reference onto the looked-up object, since neither lookup sets
                        // EntityID on what it returns.
                        entityField.EntityID = entityVariableValue;

                        var entityListData = XmlConverter.ConvertToXml(entityField);

                        // Conversion happens only after the XML is built, so the same EntityField
                        // ends up in Value as either XML or JSON text.
                        if (dataFormat == DataFormat.Json)
                        {
                            entityListData = JsonConverter.ConvertToJson(entityListData);
                        }

                        //ssetting default value
                        fieldEntity.Field.Value = entityListData;

                        // The list collection is seeded only when it is null or empty; an existing
                        // non-empty collection is left untouched. The item added is the originally
                        // parsed entityList, not the refreshed entityField.
                        if (fieldEntity.Field.EntityListField == null || fieldEntity.Field.EntityListField.Count == 0)
                        {
                            if (fieldEntity.Field.EntityListField == null)
                            {
                                fieldEntity.Field.EntityListField = new EntityFieldCollection();
                            }
                            fieldEntity.Field.EntityListField.Add(entityList);
                        }
                    }
                    else if (fieldEntity.Field.Type == ProcessDataType.EntityListField)
                    {
                        EntityVariableValue entityListfield = new EntityVariableValue();
                        EntityFieldCollection entityListFieldValues = fieldEntity.Field.EntityListField;

                        // Skips the loop when the collection is null, is empty, or has a null
                        // first item.
                        if (entityListFieldValues != null && entityListFieldValues.Count > 0 && entityListFieldValues.FirstOrDefault() != null)
                        {
                            foreach (var entityFieldValues in entityListFieldValues)
                            {

                                entityKeyFields = new EntityField();
                                entityListfield = entityFieldValues.EntityID;

                                if (!string.IsNullOrEmpty(entityListfield.InstanceID))
                                {
                                    EntityRef entityRef = new EntityRef();
                                    entityRef.ID = entityListfield.InstanceID;
                                    entityKeyFields = GetEntityInstanceKeyFields(entityRef);

                                }
                                else if (!string.IsNullOrEmpty(entityListfield.DefinitionID))
                                {
                                    SPPEntityDefinitionIdentity entityDefinitionRef = new SPPEntityDefinitionIdentity();
                                    entityDefinitionRef.ID = entityListfield.DefinitionID;
                                    entityKeyFields = GetEntityDefinitionKeyFields(entityDefinitionRef);
                                }

                                // All six values are copied. A definition lookup sets names only,
                                // so the item's values are replaced by those of a new EntityField,
                                // and an item with no ids gets a new EntityField's names and
                                // values.
                                entityFieldValues.KeyField1Name = entityKeyFields.KeyField1Name;
                                entityFieldValues.KeyField2Name = entityKeyFields.KeyField2Name;
                                entityFieldValues.KeyField3Name = entityKeyFields.KeyField3Name;
                                entityFieldValues.KeyField1Value = entityKeyFields.KeyField1Value;
                                entityFieldValues.KeyField2Value = entityKeyFields.KeyField2Value;
                                entityFieldValues.KeyField3Value = entityKeyFields.KeyField3Value;
                            }

                        }

                        // Assigns the same collection object back; its items were already changed
                        // in place.
                        fieldEntity.Field.EntityListField = entityListFieldValues;

                        // The value is cast to string, so for this field type Value must be a
                        // string or null; any other type throws InvalidCastException.
                        var entityListFieldVal = (string)fieldEntity.Field.Value;

                        // Only the Value text is converted to JSON; the collection items stay as
                        // objects.
                        if (dataFormat == DataFormat.Json)
                        {
                            entityListFieldVal = JsonConverter.ConvertToJson(entityListFieldVal);
                            fieldEntity.Field.Value = entityListFieldVal;
                        }

                    }
                }
            }
            return entity;
        }

        /// <summary>
        /// Walks the fields of an entity already in memory, the counterpart of GetEntity. With
        /// DataFormat.Json, the EntityList and EntityListField values are turned from JSON back
        /// into XML in place, and EntityListField items get refreshed key field names and values.
        /// Returns the same entity object it was given, which must not be null.
        /// </summary>
        private SPPEntity GetEntityTypeData(SPPEntity entity, DataFormat dataFormat)
        {
            EntityField entityKeyFields = new EntityField();

            foreach (ProcessDataFieldEntity fieldEntity in entity.DataFieldsEntity.Fields)
            {
                if (fieldEntity.Field.Type == ProcessDataType.EntityList)
                {
                    EntityVariableValue entityVariableValue = new EntityVariableValue();

                    // The JSON-to-XML conversion must come before the parse on the next line,
                    // which reads XML only.
                    if (dataFormat == DataFormat.Json)
                    {
                        fieldEntity.Field.Value = JsonConverter.ConvertToXml(fieldEntity.Field.Value.ToString());
                    }

                    var entityVal = (EntityField)XmlConverter.ConvertFromXml(fieldEntity.Field.Value.ToString(), typeof(EntityField));
                    entityVariableValue = entityVal.EntityID;

                    EntityField entityField = new EntityField();

                    // Uses the same lookup choice as GetEntity: the instance id first, then the
                    // definition id.
                    if (!string.IsNullOrEmpty(entityVariableValue.InstanceID))
                    {
                        EntityRef entityRef = new EntityRef();
                        entityRef.ID = entityVariableValue.InstanceID;
                        entityField = GetEntityInstanceKeyFields(entityRef);

                    }
                    else if (!string.IsNullOrEmpty(entityVariableValue.DefinitionID))
                    {
                        SPPEntityDefinitionIdentity entityDefinitionRef = new SPPEntityDefinitionIdentity();
                        entityDefinitionRef.ID = entityVariableValue.DefinitionID;
                        entityField = GetEntityDefinitionKeyFields(entityDefinitionRef);
                    }
                    entityField.EntityID = entityVariableValue;
                    XmlConverter.ConvertToXml(entityField);

                }
                else if (fieldEntity.Field.Type == ProcessDataType.EntityListField)
                {
                    EntityVariableValue entityListfield = new EntityVariableValue();
                    EntityFieldCollection entityListFieldValues = fieldEntity.Field.EntityListField;

                    if (entityListFieldValues != null && entityListFieldValues.Count > 0 && entityListFieldValues.FirstOrDefault() != null)
                    {
                        // Items are updated in place, exactly as in GetEntity.
                        foreach (var entityFieldValues in entityListFieldValues)
                        {

                            entityKeyFields = new EntityField();
                            entityListfield = entityFieldValues.EntityID;

                            if (!string.IsNullOrEmpty(entityListfield.InstanceID))
                            {
                                EntityRef entityRef = new EntityRef();
                                entityRef.ID = entityListfield.InstanceID;
                                entityKeyFields = GetEntityInstanceKeyFields(entityRef);

                            }
                            else if (!string.IsNullOrEmpty(entityListfield.DefinitionID))
                            {
                                SPPEntityDefinitionIdentity entityDefinitionRef = new SPPEntityDefinitionIdentity();
                                entityDefinitionRef.ID = entityListfield.DefinitionID;
                                entityKeyFields = GetEntityDefinitionKeyFields(entityDefinitionRef);
                            }

                            entityFieldValues.KeyField1Name = entityKeyFields.KeyField1Name;
                            entityFieldValues.KeyField2Name = entityKeyFields.KeyField2Name;
                            entityFieldValues.KeyField3Name = entityKeyFields.KeyField3Name;
                            entityFieldValues.KeyField1Value = entityKeyFields.KeyField1Value;
                            entityFieldValues.KeyField2Value = entityKeyFields.KeyField2Value;
                            entityFieldValues.KeyField3Value = entityKeyFields.KeyField3Value;
                        }

                    }

                    fieldEntity.Field.EntityListField = entityListFieldValues;

                    var entityListFieldVal = (string)fieldEntity.Field.Value;

                    // Reverses the step in GetEntity: the stored text goes from JSON back to XML.
                    if (dataFormat == DataFormat.Json)
                    {
                        entityListFieldVal = JsonConverter.ConvertToXml(entityListFieldVal);
                        fieldEntity.Field.Value = entityListFieldVal;
                    }

                }
            }
            return entity;
        }
        /// <summary>
        /// Shared by GetEntity and both key-field lookups to turn incoming XML or stored
        /// ENTITY_DATA into an SPPEntity. A null string is rejected by the validator before
        /// conversion.
        /// </summary>
        private SPPEntity DeSerializeEntity(string entityXml)
        {
            ArgumentValidator.ValidateForNotNull("entityXml", entityXml);

            return (SPPEntity)XmlConverter.ConvertFromXml(entityXml, typeof(SPPEntity));
        }

        /// <summary>
        /// Looks up one ENTITY_INSTANCE row by id. It returns the row's three stored key field
        /// values, plus key field names taken from the entity's own field definitions. Returns an
        /// empty EntityField when no row matches.
        /// </summary>
        private EntityField GetEntityInstanceKeyFields(EntityRef entityIdentity)
        {
            ArgumentValidator.ValidateForNotNull("entityIdentity", entityIdentity);

            string sqlString = string.Empty;

            EntityField entityKeyFields = new EntityField();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // The inner join with AW_RESOURCE means an instance whose LAST_MODIFIED_BY_USER
                // has no matching resource row yields no row. Column order matters: KEYFIELD1 to
                // KEYFIELD3 are columns 0 to 2, and ENTITY_DATA is column 3.
                sqlString = @"SELECT ENTITY_INSTANCE.KEYFIELD1,
                                    ENTITY_INSTANCE.KEYFIELD2, 
                                    ENTITY_INSTANCE.KEYFIELD3,
                                    ENTITY_INSTANCE.ENTITY_DATA
                            FROM ENTITY_INSTANCE
                            JOIN AW_RESOURCE ON ENTITY_INSTANCE.LAST_MODIFIED_BY_USER = AW_RESOURCE.RESOURCE_ID
                            WHERE ENTITY_INSTANCE.ID = @EntityId";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlString);

                // Ids are strings in the model but are bound as binary, so the string is converted
                // to bytes for the parameter.
                databaseAccessor.AddInParameter(dbCommand, "@EntityId", DbType.Binary, BinaryConverter.ConvertStringToByte(entityIdentity.ID));

                // Only the first matching row is read, and the reader is disposed when the block
                // ends.
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dbReader.Read())
                    {
                        // The entity XML is parsed first because it says which stored key column
                        // holds which key field.
                        SPPEntity entity = DeSerializeEntity(Convert.ToString(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture));

                        // Storage indexes are 1-based and reader columns are 0-based, so storage
                        // index 2 maps to column 1, which is KEYFIELD2. A null column leaves the
                        // matching value unset.
                        int keyField1Index = entity.GetKeyFieldStorageIndex(1) - 1;
                        int keyField2Index = entity.GetKeyFieldStorageIndex(2) - 1;
                        int keyField3Index = entity.GetKeyFieldStorageIndex(3) - 1;

                        if (!dbReader.IsDBNull(keyField1Index))
                        {
                            entityKeyFields.KeyField1Value = Convert.ToString(dbReader.GetColumnValue(keyField1Index), CultureInfo.InvariantCulture);
                        }

                        if (!dbReader.IsDBNull(keyField2Index))
                        {
                            entityKeyFields.KeyField2Value = Convert.ToString(dbReader.GetColumnValue(keyField2Index), CultureInfo.InvariantCulture);
                        }

                        if (!dbReader.IsDBNull(keyField3Index))
                        {
                            entityKeyFields.KeyField3Value = Convert.ToString(dbReader.GetColumnValue(keyField3Index), CultureInfo.InvariantCulture);
                        }


                        // Names are assigned by constraint, not by position. A unique key field
                        // becomes KeyField1Name, the first non-unique one becomes KeyField2Name,
                        // and each later non-unique one overwrites KeyField3Name. For key fields A
                        // (unique), B, C and D, the result is A, B, D.
                        foreach (ProcessDataFieldEntity fieldEntity in entity.DataFieldsEntity.Fields)
                        {

                            if (fieldEntity.Field.Constraints.IsKeyField == true)
                            {
                                if (fieldEntity.Field.Constraints.IsUnique == true)
                                {
                                    entityKeyFields.KeyField1Name = fieldEntity.Field.Name;
                                }
                                else
                                {
                                    if (string.IsNullOrEmpty(entityKeyFields.KeyField2Name))
                                    {
                                        entityKeyFields.KeyField2Name = fieldEntity.Field.Name;
                                    }
                                    else
                                    {
                                        entityKeyFields.KeyField3Name = fieldEntity.Field.Name;
                                    }
                                }
                            }
                        }
                    }
                }
                return entityKeyFields;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(unchecked((ErrorCode)CommonDataAccessErrorCode), ex);
            }
        }

        /// <summary>
        /// Looks up one ENTITY_DEFINITION row and returns key field names only; the values are
        /// never set here. An id with no matching row returns an empty EntityField.
        /// </summary>
        private EntityField GetEntityDefinitionKeyFields(SPPEntityDefinitionIdentity entityDefinitionIdentity)
        {
            ArgumentValidator.ValidateForNotNull("entityDefinitionIdentity", entityDefinitionIdentity);

            string sqlString = string.Empty;

            EntityField entityKeyFields = new EntityField();

            try
            {
                // Follows the same inner join rule as the instance lookup: the definition needs an
                // AW_RESOURCE row matching LAST_MODIFIED_BY_USER.
                sqlString = @"SELECT ENTITY_DEFINITION.ENTITY_DATA
                            FROM ENTITY_DEFINITION
                            JOIN AW_RESOURCE ON ENTITY_DEFINITION.LAST_MODIFIED_BY_USER = AW_RESOURCE.RESOURCE_ID
                            WHERE ENTITY_DEFINITION.ID = @EntityId";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlString);

                databaseAccessor.AddInParameter(dbCommand, "@EntityId", DbType.Binary, BinaryConverter.ConvertStringToByte(entityDefinitionIdentity.ID));

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dbReader.Read())
                    {
                        SPPEntity entity = DeSerializeEntity(Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture));

                        // keyfields
                        int keyFieldCount = 1;
                        // Names are assigned by position among key fields, unlike the instance
                        // lookup. The first three key fields, in field order, fill KeyField1Name
                        // to KeyField3Name. A fourth or later key field is counted but ignored,
                        // because the switch has no case for it.
                        foreach (ProcessDataFieldEntity fieldEntity in entity.DataFieldsEntity.Fields)
                        {

                            if (fieldEntity.Field.Constraints.IsKeyField == true)
                            {
                                switch (keyFieldCount)
                                {
                                    case 1:
                                        {
                                            entityKeyFields.KeyField1Name = fieldEntity.Field.Name;
                                            break;
                                        }
                                    case 2:
                                        {
                                            entityKeyFields.KeyField2Name = fieldEntity.Field.Name;
                                            break;
                                        }
                                    case 3:
                                        {
                                            entityKeyFields.KeyField3Name = fieldEntity.Field.Name;
                                            break;
                                        }
                                }
                                // The counter moves only on key fields, so non-key fields between
                                // them do not shift the slots.
                                keyFieldCount++;
                            }
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(unchecked((ErrorCode)CommonDataAccessErrorCode), ex);
            }
            return entityKeyFields;
        }

        /// <summary>
        /// Reports whether any TARGET_DEFINITION row refers to the event definition. It has no
        /// catch, so a DbException reaches the caller as is.
        /// </summary>
        private bool IsUsedByTarget(string eventDefinitionId)
        {
            ArgumentValidator.ValidateForNotNull("eventDefinitionId", eventDefinitionId);

            bool isUsed = false;

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

            // Only the existence of a row is tested; none of the selected columns are read.
            string sqlString = @"SELECT * FROM TARGET_DEFINITION WHERE EVENT_ID = @EventDefId";

            DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlString);
            databaseAccessor.AddInParameter(dbCommand, "@EventDefId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinitionId));

            using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
            {
                if (dbReader.Read())
                {
                    isUsed = true;
                }
            }

            return isUsed;
        }

        /// <summary>
        /// Returns one ScriptLanguage per SCRIPTING_ENGINE row, in whatever order the server
        /// returns them, since the query has no ORDER BY. An empty table gives an empty collection.
        /// </summary>
        private ScriptLanguageCollection GetDefaultScripts()
        {
            ScriptLanguageCollection retVal = new ScriptLanguageCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new
                    DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // NOLOCK reads without taking shared locks, so the rows may include uncommitted
                // changes.
                string sqlString = @"SELECT SCRIPT_ENGINE_NAME,SAMPLE_SCRIPT ,PRELOAD_SCRIPT 
                               FROM SCRIPTING_ENGINE WITH (NOLOCK)";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlString);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        ScriptLanguage scriptInfoModel = new ScriptLanguage();
                        // Convert.ToString turns a DBNull column into an empty string, so missing
                        // script text comes back empty rather than null.
                        scriptInfoModel.ScriptEngineName = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        scriptInfoModel.SampleScript = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        scriptInfoModel.PreloadScript = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        retVal.Add(scriptInfoModel);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(
                    unchecked((ErrorCode)CommonDataAccessErrorCode),
                 ex);
            }

            return retVal;
        }

        /// <summary>
        /// True only when BUSINESS_PROCESS has a row matching the process, version and definition
        /// together, and that row's DEFINITION_ID is not null.
        /// </summary>
        private bool WorkQueueDefinitionInUse(string processId, double latestVersion, string definitionId)
        {

            bool inUse = false;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand dbCommand = null;
                string sqlString = string.Empty;

                sqlString = @"SELECT DEFINITION_ID FROM BUSINESS_PROCESS
							      WHERE PROCESS_ID = @ProcessMapId and VERSION = @VersionNum AND DEFINITION_ID = @DefinitId";

                dbCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                databaseAccessor.AddInParameter(dbCommand, "@ProcessMapId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                // The version is bound as a double and compared with equality, so it must match
                // the stored value exactly.
                databaseAccessor.AddInParameter(dbCommand, "@VersionNum", DbType.Double, latestVersion);
                databaseAccessor.AddInParameter(dbCommand, "@DefinitId", DbType.Binary, BinaryConverter.ConvertStringToByte(definitionId));

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dbReader.Read() && !dbReader.IsDBNull(0))
                    {
                        inUse = true;
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(
                unchecked((ErrorCode)CommonDataAccessErrorCode),
             ex);
            }
            return inUse;
        }

        /// <summary>
        /// Resolves a navigation menu by name, optionally within one category, and writes the found
        /// id and trimmed name back into the object passed in, which is also returned. With no
        /// match the object comes back unchanged; with more than one match a user exception is
        /// thrown.
        /// </summary>
        private NavigationMenuIdentity GetNavigationIdFromName(NavigationMenuIdentity navigationMenuIdentity, CategoryIdentity categoryIdentity)
        {
            ArgumentValidator.ValidateForNotNull("navigationMenuIdentity", navigationMenuIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("navigationMenuName", navigationMenuIdentity.Name);
            ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("categoryId", categoryIdentity.Id);
            bool isCategoryId = false;

            int navigationRowCount = 0;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // {0} is filled with either nothing or a fixed category clause; the name and id go
                // in only as parameters, never into the text.
                string sqlString = @"SELECT NAV_ID, NAME FROM NAVIGATION
							WHERE NAME = @NavigationName {0}";

                string categoryIdWhere = string.Empty;
                //if not default category guid
                if (!categoryIdentity.Id.Equals(@"DF6F07856D1D47BBB68F35901162EAD1", StringComparison.OrdinalIgnoreCase) && !categoryIdentity.Name.Equals("All", StringComparison.OrdinalIgnoreCase))
                {
                    categoryIdWhere = " AND CATEGORY_ID = @CategoryId ";
                    isCategoryId = true;
                }
                // For example, for a category named Sales with any other id, the text ends in
                // WHERE NAME = @NavigationName AND CATEGORY_ID = @CategoryId. Otherwise it ends
                // right after the name parameter.
                sqlString = string.Format(CultureInfo.InvariantCulture, sqlString, categoryIdWhere);

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                databaseAccessor.AddInParameter(dbCommand, "@NavigationName", DbType.String, navigationMenuIdentity.Name);
                // The parameter is added only when the clause was inserted, which keeps
                // placeholders and parameters in step.
                if (isCategoryId == true)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryIdentity.Id));
                }
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Every row overwrites the same object, so after several rows it already holds
                    // the last row's values when the exception below is thrown.
                    while (dbReader.Read())
                    {
                        navigationMenuIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        navigationMenuIdentity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        navigationRowCount++;
                    }
                }
                //if there are more than 1 Navigation with the same name, it is ambiguous and we cannot return any NAV_ID
                if (navigationRowCount > 1)
                {
                    // Zero rows are not an error here; only two or more are, and no inner
                    // exception is passed.
                    throw ExceptionHandler.CreateUserException(unchecked((ErrorCode)CommonNavigationNameNotUniqueErrorCode), null);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(unchecked((ErrorCode)CommonDataAccessErrorCode), ex);
            }
            return navigationMenuIdentity;
        }

        /// <summary>
        /// Appends one SearchItemResult per matching process to the caller's collection, without
        /// clearing it first. A null searchItem applies no filters and returns the latest version
        /// of every process that has a category row.
        /// </summary>
        private void SearchProcesses(SearchItem searchItem, SearchItemResultCollection searchItemResults)
        {
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                StringBuilder sbSQLStatement = new StringBuilder();

                // The query is shaped by a subquery and two joins. The correlated subquery keeps
                // only each process's highest version. The comma join to CATEGORY drops processes
                // whose category row is missing. The left join to AW_RESOURCE keeps unlocked
                // processes, with null lock columns. The WHERE clause is already open, so each
                // filter below begins with AND.
                sbSQLStatement.Append(@"SELECT BUSINESS_PROCESS.PROCESS_ID, 
									BUSINESS_PROCESS.VERSION, 
									BUSINESS_PROCESS.PROCESS_NAME,
									BUSINESS_PROCESS.CATEGORY_ID, 
									CATEGORY.NAME,
									BUSINESS_PROCESS.LOCKED_BY,
									AW_RESOURCE.RESOURCE_NAME FROM BUSINESS_PROCESS  BUSINESS_PROCESS
									LEFT OUTER JOIN AW_RESOURCE ON 
									BUSINESS_PROCESS.LOCKED_BY = AW_RESOURCE.RESOURCE_ID,
									CATEGORY   
									WHERE BUSINESS_PROCESS.CATEGORY_ID = 
									CATEGORY.CATEGORY_ID AND BUSINESS_PROCESS.version in (select max(version) from BUSINESS_PROCESS BUSINESS_PROCESS2 where BUSINESS_PROCESS2.PROCESS_ID=BUSINESS_PROCESS.PROCESS_ID)");

                bool isSearch = false;
                // The name search is a contains match: the text is wrapped in % when bound, and
                // any % or _ inside the name still act as LIKE wildcards. For example, Order
                // matches Purchase Order Review.
                if ((searchItem != null) && !string.IsNullOrEmpty(searchItem.Name))
                {
                    sbSQLStatement.Append(" AND BUSINESS_PROCESS.PROCESS_NAME LIKE @ProcessesSearchText ");
                    isSearch = true;
                }

                bool isLockedBy = false;
                // A specific lock holder takes precedence: LockedStatus is only checked when no
                // LockedByResource is given, and any status other than Locked or Unlocked adds no
                // lock filter.
                if (searchItem != null && searchItem.LockedByResource != null)
                {
                    sbSQLStatement.Append(" AND BUSINESS_PROCESS.LOCKED_BY = @LockedById ");
                    isLockedBy = true;
                }
                else if (searchItem != null && searchItem.LockedStatus == SearchLockedStatus.Locked)
                {
                    sbSQLStatement.Append(" AND BUSINESS_PROCESS.LOCKED_BY IS NOT NULL ");
                }
                else if (searchItem != null && searchItem.LockedStatus == SearchLockedStatus.Unlocked)
                {
                    sbSQLStatement.Append(" AND BUSINESS_PROCESS.LOCKED_BY IS NULL ");
                }

                // Must be appended after all the filters, because ORDER BY ends the statement.
                sbSQLStatement.Append(" ORDER BY BUSINESS_PROCESS.PROCESS_NAME ASC, BUSINESS_PROCESS.VERSION DESC ");

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sbSQLStatement.ToString());

                // Parameters are bound only for the clauses that were appended, as tracked by the
                // two flags.
                if (isSearch)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@ProcessesSearchText", DbType.String, "%" + searchItem.Name + "%");
                }

                if (isLockedBy)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@LockedById", DbType.Binary, BinaryConverter.ConvertStringToByte(searchItem.LockedByResource.Id));
                }

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {

                        SearchItemResult searchItemResult = new SearchItemResult();
                        searchItemResult.ItemType = SearchItemType.Process;
                        searchItemResult.BusinessProcess = new ProcessSummary();
                        // Column positions follow the SELECT list: 0 is the process id, 1 the
                        // version, 2 the name, 3 the category id, 4 the category name, 5 the lock
                        // holder id and 6 the lock holder name.
                        searchItemResult.BusinessProcess.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        searchItemResult.BusinessProcess.Identity.Version = Convert.ToDouble(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        searchItemResult.BusinessProcess.Identity.Name = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        searchItemResult.Name = searchItemResult.BusinessProcess.Identity.Name;
                        searchItemResult.BusinessProcess.Category = new CategoryIdentity();
                        searchItemResult.BusinessProcess.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(3));
                        searchItemResult.BusinessProcess.Category.Name = Convert.ToString(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();

                        // LockedBy stays null for unlocked processes. A lock holder with no
                        // matching resource row gets an id but no name.
                        if (!dbReader.IsDBNull(5))
                        {
                            searchItemResult.BusinessProcess.LockedBy = new ResourceIdentity();
                            searchItemResult.BusinessProcess.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(5));
                            if (!dbReader.IsDBNull(6))
                            {
                                searchItemResult.BusinessProcess.LockedBy.Name = Convert.ToString(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                            }
                        }

                        searchItemResults.Add(searchItemResult);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(unchecked((ErrorCode)CommonDataAccessErrorCode), ex);
            }
        }

        #endregion

    }
}
