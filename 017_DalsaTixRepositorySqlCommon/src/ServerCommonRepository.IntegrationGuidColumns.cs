/*
 * Holds private helpers of the server repository in three groups. The first is a staged migration
 * that replaces the old key columns of INTEGRATION_SITE, INTEGRATION_EVENT_ACTION and
 * INTEGRATION_EVENT_ACTION_DATA with binary(16) keys. The second is a set of writers for
 * target-definition criteria, entity relationships and process variables. The third builds the
 * aggregate query for a target definition. The migration steps must run in this order:
 * UpdateIntegrationSiteWithGuid, UpdateIntegrationEventActionWithGuid,
 * UpdateIntegrationEventActionDataWithGuid, DropIntColumnAndAddGuidColumnsWithUpdatedValue, then
 * DropIntegrationTempColumns, because each step reads columns that an earlier step created or
 * still needs. Each migration statement runs through ExecuteSQLScript on MainDBConnectionString.
 * The writers convert string ids to binary parameters with BinaryConverter and map SQL errors to
 * user or system exceptions through ExceptionHandler.
 */
#region Using Directives
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using Microsoft.Data.SqlClient;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Groupings;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Variables;
using DalsaTix.Core.Model.Calculations;
#endregion

namespace DalsaTix.Repository.SqlCommon
{
    // ServerCommonRepository Class
    //------------------------

    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
        // DropIntColumnAndAddGuidColumnsWithUpdatedValue
        //--------------------------------
        private void DropIntColumnAndAddGuidColumnsWithUpdatedValue()
        {
            string sql = string.Empty;
            // Fourth migration step: it swaps in the old column names as binary(16) columns filled
            // from the _GUID staging columns, then restores keys and indexes. It needs all three
            // Update*WithGuid methods to have run first.
            try
            {
                // drop existing columns
                sql = "ALTER TABLE INTEGRATION_SITE DROP COLUMN UNIQUE_ID";
                // SQL Server refuses to drop a column that a constraint still uses, so this works
                // only after UpdateIntegrationSiteWithGuid has dropped PK_INTEG_SITE_UNIQUE_ID.
                this.ExecuteSQLScript(sql);

                sql = "ALTER TABLE INTEGRATION_EVENT_ACTION DROP COLUMN UNIQUE_ID";
                // Needs PK_UNIQUE_ID to be gone already; UpdateIntegrationEventActionWithGuid
                // drops it.
                this.ExecuteSQLScript(sql);

                sql = "ALTER TABLE INTEGRATION_EVENT_ACTION DROP COLUMN SITE_ID";
                // SITE_ID is a column of INTEG_EVENT_NAME_UNIQUE, which
                // UpdateIntegrationEventActionWithGuid drops beforehand.
                this.ExecuteSQLScript(sql);

                sql = "ALTER TABLE INTEGRATION_EVENT_ACTION_DATA DROP COLUMN EVENT_ACTION_ID";
                // EVENT_ACTION_ID is part of PK_INTEGRATION_EVT_ACTION_DATA, which
                // UpdateIntegrationEventActionDataWithGuid drops beforehand.
                this.ExecuteSQLScript(sql);

                // Add new guid columns with null values.
                sql = "ALTER TABLE INTEGRATION_SITE ADD UNIQUE_ID binary(16) NULL";
                // The columns are added as NULL because existing rows have no value until the copy
                // below; NOT NULL is applied only after that copy.
                this.ExecuteSQLScript(sql);

                sql = "ALTER TABLE INTEGRATION_EVENT_ACTION ADD UNIQUE_ID binary(16) NULL";
                this.ExecuteSQLScript(sql);

                sql = "ALTER TABLE INTEGRATION_EVENT_ACTION ADD SITE_ID binary(16) NULL";
                this.ExecuteSQLScript(sql);

                sql = "ALTER TABLE INTEGRATION_EVENT_ACTION_DATA ADD EVENT_ACTION_ID binary(16) NULL";
                this.ExecuteSQLScript(sql);

                // Update the null value guid columns with the values from the _GUID columns.
                sql = "UPDATE INTEGRATION_SITE SET UNIQUE_ID = UNIQUE_ID_GUID";
                // The copies read the _GUID staging columns. Those columns must still exist at
                // this point, which is why DropIntegrationTempColumns runs afterwards.
                this.ExecuteSQLScript(sql);

                sql = "UPDATE INTEGRATION_EVENT_ACTION SET UNIQUE_ID = UNIQUE_ID_GUID";
                this.ExecuteSQLScript(sql);

                sql = "UPDATE INTEGRATION_EVENT_ACTION SET SITE_ID = SITE_ID_GUID";
                // SITE_ID_GUID was filled by a subquery. Any row whose old SITE_ID matched no site
                // holds NULL, so the NOT NULL step for SITE_ID below would fail.
                this.ExecuteSQLScript(sql);

                sql = "UPDATE INTEGRATION_EVENT_ACTION_DATA SET EVENT_ACTION_ID = EVENT_ACTION_ID_GUID";
                this.ExecuteSQLScript(sql);

                // Apply the NOT NULL contraint for the updated guid columns with values.
                sql = "ALTER TABLE INTEGRATION_SITE ALTER COLUMN UNIQUE_ID binary(16) NOT NULL";
                // ALTER COLUMN to NOT NULL raises a SqlException if any row still holds NULL, and
                // the catch below wraps it.
                this.ExecuteSQLScript(sql);

                sql = "ALTER TABLE INTEGRATION_EVENT_ACTION ALTER COLUMN UNIQUE_ID binary(16) NOT NULL";
                this.ExecuteSQLScript(sql);

                sql = "ALTER TABLE INTEGRATION_EVENT_ACTION ALTER COLUMN SITE_ID binary(16) NOT NULL";
                this.ExecuteSQLScript(sql);

                sql = "ALTER TABLE INTEGRATION_EVENT_ACTION_DATA ALTER COLUMN EVENT_ACTION_ID binary(16) NOT NULL";
                this.ExecuteSQLScript(sql);

                // re-create key constraints/indexes.
                sql = "ALTER TABLE INTEGRATION_SITE ADD CONSTRAINT PK_INTEG_SITE_UNIQUE_ID PRIMARY KEY(UNIQUE_ID)";
                // Keys and indexes are recreated under the names dropped by the Update*WithGuid
                // methods, now over the binary columns.
                this.ExecuteSQLScript(sql);

                sql = "CREATE UNIQUE INDEX INTEG_SITE_NAME_UNIQUE ON INTEGRATION_SITE(ADD_IN, NAME,CATEGORY_ID)";
                // This index does not involve the key column. It is recreated because
                // UpdateIntegrationSiteWithGuid dropped it, and it fails if two rows share ADD_IN,
                // NAME and CATEGORY_ID.
                this.ExecuteSQLScript(sql);

                sql = "ALTER TABLE INTEGRATION_EVENT_ACTION ADD CONSTRAINT PK_UNIQUE_ID PRIMARY KEY(UNIQUE_ID)";
                this.ExecuteSQLScript(sql);

                sql = "CREATE UNIQUE INDEX INTEG_EVENT_NAME_UNIQUE ON INTEGRATION_EVENT_ACTION(SITE_ID, EVENT_SOURCE_ID, EVENT_RUNTIME_NAME)";
                // Uniqueness is now checked against the binary SITE_ID. Two actions of the same
                // site with the same source and runtime name still collide.
                this.ExecuteSQLScript(sql);

                sql = "ALTER TABLE INTEGRATION_EVENT_ACTION_DATA ADD CONSTRAINT PK_INTEGRATION_EVT_ACTION_DATA PRIMARY KEY (EVENT_ACTION_ID, DEST_MAPPING_DATA_ID, DEST_MAPPING_TYPE)";
                // Composite key: one data row per event action, mapping id and mapping type.
                this.ExecuteSQLScript(sql);

            }
            catch (SqlException exception)
            {
                // Only SqlException is wrapped as STR_E_DatabaseException; other exception types
                // pass through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.STR_E_DatabaseException, exception);
            }
        }

        // DropIntegrationTempColumns
        //--------------------------------
        private void DropIntegrationTempColumns()
        {
            string sql = string.Empty;
            try
            {
                // drop existing columns
                sql = "ALTER TABLE INTEGRATION_SITE DROP COLUMN UNIQUE_ID_GUID";
                // Last migration step. It removes the staging columns, so it must follow
                // DropIntColumnAndAddGuidColumnsWithUpdatedValue, whose copy reads them.
                this.ExecuteSQLScript(sql);

                sql = "ALTER TABLE INTEGRATION_EVENT_ACTION DROP COLUMN UNIQUE_ID_GUID";
                this.ExecuteSQLScript(sql);

                sql = "ALTER TABLE INTEGRATION_EVENT_ACTION DROP COLUMN SITE_ID_GUID";
                this.ExecuteSQLScript(sql);

                sql = "ALTER TABLE INTEGRATION_EVENT_ACTION_DATA DROP COLUMN EVENT_ACTION_ID_GUID";
                this.ExecuteSQLScript(sql);
            }
            catch (SqlException exception)
            {
                // Only SqlException is wrapped; other exception types pass through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.STR_E_DatabaseException, exception);
            }
        }

        #region TargetDefinition

        // AddTargetDefinitionCriteria
        //--------------------------
        private void AddTargetDefinitionCriteria(string targetDefintionId, TargetDefinitionCriteria criteria)
        {
            // Inserts one TARGET_DEFINITION_CRITERIA row linked to targetDefintionId and writes
            // the generated id and any defaulted DataId back into the caller's criteria object.
            ArgumentValidator.ValidateForNotNull("targetDefintionId", targetDefintionId);
            ArgumentValidator.ValidateForNotNull("criteria", criteria);
            string commandText = string.Empty;
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

            try
            {
                commandText = @"INSERT INTO TARGET_DEFINITION_CRITERIA(ID, DATA_ID, TARGET_ID, FUNCTION_TYPE,
	                            OPERATOR, VALUE)
                                VALUES(@CriteriaId, @DataId,@TargetId,@Function,@Operator
                                        ,@Value)";

                DatabaseCommand cmd = databaseAccessor.GetSqlStringCommand(commandText);

                // A new id is generated on every call and overwrites any id the caller set, so
                // calling twice with the same object stores two rows.
                criteria.Id = BinaryConverter.GenerateGuid();
                databaseAccessor.AddInParameter(cmd, "@CriteriaId", DbType.Binary, BinaryConverter.ConvertStringToByte(criteria.Id));

                // If DataId is Empty then use the targetDefinitionId as the reference.
                if (string.IsNullOrEmpty(criteria.DataId))
                {
                    // Mutates the caller's criteria, so after the call DataId equals the target id
                    // whenever it was null or empty.
                    criteria.DataId = targetDefintionId;
                }
                databaseAccessor.AddInParameter(cmd, "@DataId", DbType.Binary, BinaryConverter.ConvertStringToByte(criteria.DataId));          
                databaseAccessor.AddInParameter(cmd, "@TargetId", DbType.Binary, BinaryConverter.ConvertStringToByte(targetDefintionId));
                // The FunctionType enum is stored as its numeric value narrowed to Int16.
                databaseAccessor.AddInParameter(cmd, "@Function", DbType.Int16, Convert.ToInt16(criteria.Function, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(cmd, "@Operator", DbType.String, criteria.Operator);
                databaseAccessor.AddInParameter(cmd, "@Value", DbType.String, criteria.Value);

                databaseAccessor.ExecuteNonQuery(cmd);
            }
            catch (UserException exception)
            {
                // A UserException raised inside the try is reported as STR_TargetDefinitionExists.
                throw ExceptionHandler.CreateUserException(ErrorCode.STR_TargetDefinitionExists, exception);
            }
            catch (SqlException exception)
            {
                // A unique-constraint violation becomes a user error saying the criterion already
                // exists; any other SQL error becomes a system error.
                if (DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.STR_E_TargetDefinitionCriteriaAlreadyExists, exception);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.STR_E_DatabaseException, exception);
                }
            }
        }

     

        // GenerateSQLForTargetDefinition
        //-------------------------------
        private string GenerateSQLForTargetDefinition(TargetDefinition targetDefinition)
        {
            // Builds an aggregate query over RUNTIME_EVENT for one event id, filtered by value
            // criteria. The caller must bind @ParamDateTimeRaised before running it.
            ArgumentValidator.ValidateForNotNull("targetDefinition", targetDefinition);
            StringBuilder findSql = new StringBuilder();
            // The event definition is loaded once and used for every criterion, to decide whether
            // its data is numeric.
            EventDefinition eventDefinition = GetEventDefinition(targetDefinition.EventId);

            // NOLOCK reads without shared locks, so uncommitted rows can be counted.
            findSql.Append("SELECT " + GetFunctionString(targetDefinition) + " FROM RUNTIME_EVENT WITH (NOLOCK) WHERE ");
            int index = 0;

            bool hasAdditionalWherePredicate = false;
            // The first pass applies the same test as the filter loop below. As a result,
            // hasAdditionalWherePredicate is true exactly when whereClause ends up non-empty.
            foreach (TargetDefinitionCriteria criteria in targetDefinition.Criteria)
            {
                // A criterion filters rows only when it names a data id, uses FunctionType.Value
                // and has an operator; an operator of a single space counts as none.
                if (!String.IsNullOrEmpty(criteria.DataId) && criteria.Function == FunctionType.Value && !String.IsNullOrEmpty(criteria.Operator) && criteria.Operator != " ")
                {
                    hasAdditionalWherePredicate = true;
                }
            }

            // build where clause
            StringBuilder whereClause = new StringBuilder();
            foreach (TargetDefinitionCriteria criteria in targetDefinition.Criteria)
            {
                if (!String.IsNullOrEmpty(criteria.DataId) && criteria.Function == FunctionType.Value && !String.IsNullOrEmpty(criteria.Operator) && criteria.Operator != " ")
                {
                    // index counts the filters already appended, so AND appears only between
                    // filters and never before the first one.
                    if (index > 0)
                    {
                        whereClause.Append(" AND ");
                    }
                    // The numeric flag makes GetColumnText and GetValueText render the column and
                    // the value as numbers rather than text.
                    var isNumeric = this.IsNumericEventData(criteria.DataId, eventDefinition);
                    // Each filter is rendered as column text, then the operator mapped by
                    // GetComparisonOperator, then the value text.
                    whereClause.Append(GetColumnText(isNumeric, GetColumnNameForDataId(criteria.DataId)) + " " + BusinessEventCommonRepository.GetComparisonOperator(criteria.Operator) + " " + GetValueText(isNumeric, criteria.Value));
                    index++;
                }
            }

            if (whereClause.Length > 0)
            {
                findSql.Append(whereClause);
                // Joins the last filter to the fixed predicates; when there are no filters,
                // nothing is added and WHERE is followed directly by DATETIME_RAISED.
                if (hasAdditionalWherePredicate)
                {
                    findSql.Append(" AND ");
                }
            }

            // EventId is appended after 0x, so it must be a hex string. For example, with no
            // filters and a Count criterion the result is SELECT Count(EVENT_ID) FROM
            // RUNTIME_EVENT WITH (NOLOCK) WHERE DATETIME_RAISED >= @ParamDateTimeRaised AND
            // EVENT_ID = 0x<EventId> AND ACTIVE = 1 GROUP BY EVENT_ID.
            findSql.Append("DATETIME_RAISED >= @ParamDateTimeRaised AND EVENT_ID = 0x" + targetDefinition.EventId + " AND ACTIVE = 1 GROUP BY EVENT_ID");

            return findSql.ToString();
        }

        // GetFunctionString
        //------------------
        private string GetFunctionString(TargetDefinition targetDefinition)
        {
            // Only the first criterion whose function is not Value sets the aggregate; later ones
            // are ignored.
            foreach (TargetDefinitionCriteria criteria in targetDefinition.Criteria)
            {
                if (criteria.Function != FunctionType.Value)
                {
                    if (criteria.Function == FunctionType.Count)
                    {
                        // The enum name is concatenated directly, so FunctionType.Count yields
                        // Count(EVENT_ID).
                        return criteria.Function + "(EVENT_ID)";
                    }
                    // Other aggregates wrap the criterion's data column and pass true so
                    // GetColumnText treats it as numeric.
                    return criteria.Function + "(" + GetColumnText(true, this.GetColumnNameForDataId(criteria.DataId)) + ")";
                }
            }
            // Returned when the list is empty or every criterion uses FunctionType.Value.
            return String.Empty;
        }

        #endregion

        #region EntityDefinition

        /// <summary>
        /// Inserts one ENTITY_RELATIONSHIP row. There is no try/catch, so a SqlException, including
        /// a duplicate-key error, reaches the caller unwrapped.
        /// </summary>
        private void InsertNewEntityRelationship(string fromEntityID, string attributeID, string toEntityID, int relType)
        {
            ArgumentValidator.ValidateForNotNull("fromEntityID", fromEntityID);
            ArgumentValidator.ValidateForNotNull("attributeID", attributeID);
            ArgumentValidator.ValidateForNotNull("toEntityID", toEntityID);
            ArgumentValidator.ValidateForNotNull("relType", relType);

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            string sqlCommand = string.Empty;

            sqlCommand = @"INSERT INTO ENTITY_RELATIONSHIP(FROM_ENTITY_ID, ATTRIBUTE_ID, TO_ENTITY_ID, REL_TYPE) 
                						VALUES(@FROM_ENTITY_ID, @ATTRIBUTE_ID, @TO_ENTITY_ID, @REL_TYPE)";
            DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sqlCommand);

            databaseAccessor.AddInParameter(command, "@FROM_ENTITY_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(fromEntityID));
            databaseAccessor.AddInParameter(command, "@ATTRIBUTE_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(attributeID));
            databaseAccessor.AddInParameter(command, "@TO_ENTITY_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(toEntityID));
            // Convert.ToInt16 throws OverflowException for relType values outside -32768 to 32767.
            databaseAccessor.AddInParameter(command, "@REL_TYPE", DbType.Int16, Convert.ToInt16(relType, CultureInfo.InvariantCulture));

            databaseAccessor.ExecuteNonQuery(command);
        }

        private void DeleteEntityDefinitionRelationships(SPPEntityDefinitionIdentity entityDefinitionIdentity)
        {
            ArgumentValidator.ValidateForNotNull("entityDefinitionIdentity", entityDefinitionIdentity);
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

            try
            {
                // Removes every relationship that starts at this entity; when none exist, nothing
                // happens and no error is raised.
                string commandText = @"DELETE FROM ENTITY_RELATIONSHIP WHERE FROM_ENTITY_ID = @FROM_ENTITY_ID";

                DatabaseCommand cmd = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(cmd, "@FROM_ENTITY_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(entityDefinitionIdentity.ID));

                databaseAccessor.ExecuteNonQuery(cmd);
            }
            catch (UserException exception)
            {
                // A UserException from the delete is reported as
                // STR_E_CantDeleteInterfaceDefinition; SQL errors become system errors.
                throw ExceptionHandler.CreateUserException(ErrorCode.STR_E_CantDeleteInterfaceDefinition, exception);
            }
            catch (SqlException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.STR_E_DatabaseException, exception);
            }
        }

        #endregion

        #region Variable Data

        // AddVariableData
        //---------------
        private void AddVariableData(ProcessData processDataEntity, VariableIdentity variableIdentity, string description, SimpleVariableType simpleVariableType, object value, bool dynamic)
        {
            // Inserts VARIABLE rows for one variable id at the process's current version, then
            // marks the process's skin variables.
            ArgumentValidator.ValidateForNotNull("processDataEntity", processDataEntity);
            ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("variableIdentity", variableIdentity.Id);
            ArgumentValidator.ValidateForNotNull("description", description);
            ArgumentValidator.ValidateForNotNull("variableType", simpleVariableType);
            ArgumentValidator.ValidateForNotNull("value", value);
            ArgumentValidator.ValidateForNotNull("dynamic", dynamic);
            try
            {
                string commandText = @"INSERT INTO VARIABLE
								(OWNER_ID,VAR_ID,VERSION,VAR_TYPE,
								DYNAMIC, VAR_VALUE, DISPLAY_NAME,ENTITY_ID,CATEGORY_ID,IS_SECURE)
								VALUES
								(@ProcessId, @VariableId, @Version, @VarType,
								@Dynamic, @VarValue, @DisplayName,@EntityID,@Category_ID,@IsSecure)";

                // Stays true only when no grouping contains a variable with this id; in that case
                // the fallback insert below runs instead.
                bool isNewVariable = true;

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand cmd = null;
                // Every grouping is scanned. Each match inserts its own row carrying that
                // grouping's id in ENTITY_ID, so an id found in two groupings produces two
                // inserts.
                foreach (Grouping entity in processDataEntity.Groupings)
                {
                    if (null != entity.Variables)
                    {
                        foreach (Variable hwc in entity.Variables)
                        {
                            if (hwc.Identity.Id == variableIdentity.Id)
                            {
                                // A fresh command is built for each match so parameters from a
                                // previous match are not reused.
                                cmd = databaseAccessor.GetSqlStringCommand(commandText);
                                databaseAccessor.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processDataEntity.Identity.Id));
                                databaseAccessor.AddInParameter(cmd, "@VariableId", DbType.String, variableIdentity.Id);
                                databaseAccessor.AddInParameter(cmd, "@Version", DbType.Double, processDataEntity.Identity.Version);
                                databaseAccessor.AddInParameter(cmd, "@VarType", DbType.Int16, Convert.ToInt16(simpleVariableType, CultureInfo.InvariantCulture));
                                databaseAccessor.AddInParameter(cmd, "@IsSecure", DbType.Boolean, Convert.ToBoolean(hwc.IsSecure, CultureInfo.InvariantCulture));
                                // Version 0 stores the dynamic flag. Later versions store it only
                                // for type 8204 or Blob; for any other type the numeric type value
                                // itself is written into @Dynamic.
                                if (processDataEntity.Identity.Version == 0)
                                {
                                    databaseAccessor.AddInParameter(cmd, "@Dynamic", DbType.Int16, Convert.ToInt16(dynamic, CultureInfo.InvariantCulture));
                                }
                                else
                                {
                                    if (Convert.ToInt32(simpleVariableType, CultureInfo.InvariantCulture) == 8204 || simpleVariableType == SimpleVariableType.Blob)
                                    {
                                        databaseAccessor.AddInParameter(cmd, "@Dynamic", DbType.Int16, Convert.ToInt16(dynamic, CultureInfo.InvariantCulture));
                                    }
                                    else
                                    {
                                        databaseAccessor.AddInParameter(cmd, "@Dynamic", DbType.Int16, Convert.ToInt16(simpleVariableType, CultureInfo.InvariantCulture));
                                    }
                                }
                                // Types 32763 and 32762 store NULL for empty text. Type 32763 is
                                // converted to universal time in UTCFormat, and type 32762 is
                                // passed as given.
                                if (Convert.ToInt32(simpleVariableType, CultureInfo.InvariantCulture) == 32763
                                   || Convert.ToInt32(simpleVariableType, CultureInfo.InvariantCulture) == 32762)
                                {
                                    if (value == null || String.IsNullOrEmpty(Convert.ToString(value, CultureInfo.InvariantCulture)))
                                    {
                                        databaseAccessor.AddInParameter(cmd, "@VarValue", DbType.String, DBNull.Value);
                                    }
                                    else if (Convert.ToInt32(simpleVariableType, CultureInfo.InvariantCulture) == 32763)
                                    {
                                        databaseAccessor.AddInParameter(cmd, "@VarValue", DbType.String, VariableConverter.ConvertToUniversalTime(value, VariableDateFormat.UTCFormat).ToString());
                                    }
                                    else
                                    {
                                        databaseAccessor.AddInParameter(cmd, "@VarValue", DbType.String, value);
                                    }

                                }
                                else if (simpleVariableType == SimpleVariableType.DateAndTime)
                                {
                                    // DateAndTime values are converted by ConvertToUniversalTime
                                    // and stored as the result's ToString text.
                                    databaseAccessor.AddInParameter(cmd, "@VarValue", DbType.String, VariableConverter.ConvertToUniversalTime(value).ToString());
                                }
                                else if (simpleVariableType == SimpleVariableType.Boolean)
                                {
                                    // Boolean.Parse accepts only true or false, in any case and
                                    // with surrounding whitespace; other text throws
                                    // FormatException, which the DbException catch does not
                                    // handle. The stored value is the text 1 or 0.
                                    if (Boolean.Parse(Convert.ToString(value, CultureInfo.InvariantCulture)))
                                    {
                                        string BoolToStr = Convert.ToString((short)1, CultureInfo.InvariantCulture);
                                        databaseAccessor.AddInParameter(cmd, "@VarValue", DbType.String, BoolToStr);
                                    }
                                    else
                                    {
                                        string BoolToStr = Convert.ToString((short)0, CultureInfo.InvariantCulture);
                                        databaseAccessor.AddInParameter(cmd, "@VarValue", DbType.String, BoolToStr);
                                    }
                                }
                                else if (Convert.ToInt32(simpleVariableType, CultureInfo.InvariantCulture) == 32749)
                                {
                                    // Type 32749 is stored as the XML text produced by
                                    // XmlConverter.
                                    databaseAccessor.AddInParameter(cmd, "@VarValue", DbType.String, XmlConverter.ConvertToXml(value));
                                }
                                else
                                {
                                    databaseAccessor.AddInParameter(cmd, "@VarValue", DbType.String, value);
                                }
                                databaseAccessor.AddInParameter(cmd, "@DisplayName", DbType.String, description);
                                databaseAccessor.AddInParameter(cmd, "@EntityID", DbType.Binary, BinaryConverter.ConvertStringToByte(entity.Identity.Id));
                                databaseAccessor.AddInParameter(cmd, "@Category_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(processDataEntity.Category.Id));
                                // Clearing the flag on any match stops the fallback insert, even
                                // if a later insert fails.
                                isNewVariable = false;
                                databaseAccessor.ExecuteNonQuery(cmd);
                            }
                        }
                    }
                }
                if (null != variableIdentity)
                {
                    if (isNewVariable)
                    {
                        // Fallback insert for an id found in no grouping. It stores the value
                        // without the per-type conversions above.
                        cmd = databaseAccessor.GetSqlStringCommand(commandText);
                        databaseAccessor.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processDataEntity.Identity.Id));
                        databaseAccessor.AddInParameter(cmd, "@VariableId", DbType.String, variableIdentity.Id);
                        databaseAccessor.AddInParameter(cmd, "@Version", DbType.Double, processDataEntity.Identity.Version);
                        databaseAccessor.AddInParameter(cmd, "@VarType", DbType.Int16, Convert.ToInt16(simpleVariableType, CultureInfo.InvariantCulture));
                        databaseAccessor.AddInParameter(cmd, "@Dynamic", DbType.Int16, Convert.ToInt16(dynamic, CultureInfo.InvariantCulture));
                        // The hard cast throws InvalidCastException when value is not a string.
                        databaseAccessor.AddInParameter(cmd, "@VarValue", DbType.String, (string)value);
                        databaseAccessor.AddInParameter(cmd, "@DisplayName", DbType.String, description);
                        // This path uses a fixed ENTITY_ID and always stores IsSecure as false.
                        databaseAccessor.AddInParameter(cmd, "@EntityID", DbType.Binary, BinaryConverter.ConvertStringToByte("4FEE4E069417475DAC5D2C2E5C95CA49"));
                        databaseAccessor.AddInParameter(cmd, "@Category_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(processDataEntity.Category.Id));
                        databaseAccessor.AddInParameter(cmd, "@IsSecure", DbType.Boolean, false);
                        databaseAccessor.ExecuteNonQuery(cmd);
                    }
                }

                // Populate the Skin variables
                this.AddProcessSkinVariables(processDataEntity);
            }
            catch (System.Data.Common.DbException exception)
            {
                // Unique or primary-key violations are reported to the user as
                // STR_E_VariableExistsInParent; other database errors become system errors.
                if (DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType.SqlServer) || DatabaseAccessor.IsPrimaryKeyConstraintError(exception, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.STR_E_VariableExistsInParent, exception);
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.STR_E_DatabaseException, exception);
            }
        }

        // AddProcessSkinVariables
        //------------------------
        /// <summary>
        /// Update the Skin Variables in the database.
        /// </summary>
        private void AddProcessSkinVariables(ProcessData processDataEntity)
        {
            ArgumentValidator.ValidateForNotNull("processDataEntity", processDataEntity);

            int index = 1;
            // Each skin variable that passes IsValidRuleVariable gets its own UPDATE; invalid ones
            // are skipped silently.
            foreach (Variable variable in processDataEntity.SkinVariables)
            {
                if (VariableValidator.IsValidRuleVariable(variable))
                {
                    // Rows are matched by owner, version and padded variable id; an UPDATE that
                    // matches no row changes nothing and raises no error.
                    string commandText = @"UPDATE VARIABLE SET USE_AS_SKIN_VARIABLE = 1
		    		    WHERE OWNER_ID = @ProcessId
                        AND VERSION = @Version
                        AND VAR_ID = @VariableId";

                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                    DatabaseCommand cmd = databaseAccessor.GetSqlStringCommand(commandText);

                    databaseAccessor.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processDataEntity.Identity.Id));
                    databaseAccessor.AddInParameter(cmd, "@Version", DbType.Double, processDataEntity.Identity.Version);
                    // The id is right-padded to 30 characters by CheckVarIdLength before matching.
                    databaseAccessor.AddInParameter(cmd, "@VariableId", DbType.String, this.CheckVarIdLength(variable.Identity.Id));

                    index++;
                    databaseAccessor.ExecuteNonQuery(cmd);
                }
            }
        }

        // CheckVarIdLength
        //-----------------
        private string CheckVarIdLength(string strVarId)
        {
            ArgumentValidator.ValidateForNotNull("strVarId", strVarId);

            // Pads with trailing spaces up to 30 characters. For example, SPEED (5 characters)
            // gets 25 spaces. Ids of 30 or more characters are returned unchanged, not truncated.
            if (strVarId.Length < 30)
            {
                int spaces = 30 - strVarId.Length;
                StringBuilder buffer = new StringBuilder();
                for (int i = 0; i < spaces; i = i + 1)
                {
                    buffer.Append(" ");
                }
                strVarId = strVarId + buffer;

            }
            return strVarId;
        }

        #endregion

        //UpdateIntegrationSiteWithGuid
        //-------------------------------
        private void UpdateIntegrationSiteWithGuid()
        {
            string sql = string.Empty;
            try
            {
                // First migration step. The primary key must go so that UNIQUE_ID can be dropped
                // in the later step.
                sql = "ALTER TABLE INTEGRATION_SITE DROP CONSTRAINT PK_INTEG_SITE_UNIQUE_ID";
                this.ExecuteSQLScript(sql);

                // This index is recreated with the same columns in
                // DropIntColumnAndAddGuidColumnsWithUpdatedValue.
                sql = "DROP INDEX INTEG_SITE_NAME_UNIQUE ON INTEGRATION_SITE";
                this.ExecuteSQLScript(sql);

                sql = "ALTER TABLE INTEGRATION_SITE ADD UNIQUE_ID_GUID binary(16) NULL";
                this.ExecuteSQLScript(sql);

                // newid() is evaluated per row, so each site gets its own random 16-byte value.
                // UpdateIntegrationEventActionWithGuid looks these values up, so this step must
                // run first.
                sql = "UPDATE INTEGRATION_SITE SET UNIQUE_ID_GUID = CAST(newid() AS binary(16))";
                this.ExecuteSQLScript(sql);
            }
            catch (SqlException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.STR_E_DatabaseException, exception);
            }

        }

        // UpdateIntegrationEventActionWithGuid
        //-------------------------------
        private void UpdateIntegrationEventActionWithGuid()
        {
            string sql = string.Empty;
            try
            {
                // Second migration step. It drops the key and index that cover UNIQUE_ID and
                // SITE_ID so that both columns can be dropped later.
                sql = "ALTER TABLE INTEGRATION_EVENT_ACTION DROP CONSTRAINT PK_UNIQUE_ID";
                this.ExecuteSQLScript(sql);

                sql = "DROP INDEX INTEG_EVENT_NAME_UNIQUE ON INTEGRATION_EVENT_ACTION";
                this.ExecuteSQLScript(sql);

                sql = "ALTER TABLE INTEGRATION_EVENT_ACTION ADD UNIQUE_ID_GUID binary(16) NULL";
                this.ExecuteSQLScript(sql);

                // Each action row gets its own random 16-byte value, which
                // UpdateIntegrationEventActionDataWithGuid looks up.
                sql = "UPDATE INTEGRATION_EVENT_ACTION SET UNIQUE_ID_GUID = CAST(newid() AS binary(16))";
                this.ExecuteSQLScript(sql);

                sql = "ALTER TABLE INTEGRATION_EVENT_ACTION ADD SITE_ID_GUID binary(16) NULL";
                this.ExecuteSQLScript(sql);

                // Translates each old site reference by joining on the old UNIQUE_ID, which must
                // still exist in INTEGRATION_SITE; rows with no matching site get NULL.
                sql = @"UPDATE INTEGRATION_EVENT_ACTION
                                SET SITE_ID_GUID = (SELECT UNIQUE_ID_GUID FROM INTEGRATION_SITE 
                                WHERE INTEGRATION_SITE.UNIQUE_ID = INTEGRATION_EVENT_ACTION.SITE_ID)";
                this.ExecuteSQLScript(sql);

            }
            catch (SqlException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.STR_E_DatabaseException, exception);
            }

        }

        // UpdateIntegrationEventActionDataWithGuid
        //-------------------------------
        private void UpdateIntegrationEventActionDataWithGuid()
        {
            string sql = string.Empty;
            try
            {
                // Third migration step. The primary key covers EVENT_ACTION_ID and must go before
                // that column can be dropped.
                sql = "ALTER TABLE INTEGRATION_EVENT_ACTION_DATA DROP CONSTRAINT PK_INTEGRATION_EVT_ACTION_DATA";
                this.ExecuteSQLScript(sql);

                sql = "ALTER TABLE INTEGRATION_EVENT_ACTION_DATA ADD EVENT_ACTION_ID_GUID binary(16)NULL";
                this.ExecuteSQLScript(sql);

                // Joins on the old integer key of INTEGRATION_EVENT_ACTION, so it needs
                // UNIQUE_ID_GUID from the previous step; rows with no matching action get NULL.
                sql = @"UPDATE INTEGRATION_EVENT_ACTION_DATA
                            SET EVENT_ACTION_ID_GUID = (SELECT UNIQUE_ID_GUID FROM INTEGRATION_EVENT_ACTION 
                            WHERE INTEGRATION_EVENT_ACTION.UNIQUE_ID = INTEGRATION_EVENT_ACTION_DATA.EVENT_ACTION_ID)";
                this.ExecuteSQLScript(sql);
            }
            catch (SqlException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.STR_E_DatabaseException, exception);
            }
        }

        // ExecuteSQLScript
        //-------------------
        private void ExecuteSQLScript(string sql)
        {
            // Runs one statement as a non-query on a new DatabaseAccessor for each call.
            ArgumentValidator.ValidateForNotNull("sql", sql);
            try
            {
                DatabaseAccessor dbaccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand cmd = dbaccessor.GetSqlStringCommand(sql);
                dbaccessor.ExecuteNonQuery(cmd);
            }
            catch (SqlException)
            {
                // The bare throw keeps the original stack trace so that each caller's catch can
                // wrap the SqlException.
                throw;
            }
        }
    }
}
