/*
 * Gathers, for one process version, the associations between that process and variables owned by
 * the current server, with one method per kind of use: score-rule inputs, complex-variable
 * members, XML expressions, dynamic due dates, dynamic resources and advanced workflow rules. All
 * six methods validate the process identity and the target collection, open a DatabaseAccessor on
 * the main database and run SQL filtered by the binary process id and decimal version. Each then
 * turns matching rows into VariableAssociation objects and passes them to the caller's collection
 * through AddUniqueVariableAssociation. The methods share no state except that collection, so
 * callers may run them in any order. A DbException is rethrown as a system exception with
 * ErrorCode.SqlError.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        /// <summary>
        /// Reads the stored score rule of the process version and, for each rule input naming a
        /// variable owned by the current server, adds a ScoreRule association. It makes one query
        /// for the rule and then one more query per rule input, so round trips grow with the number
        /// of inputs.
        /// </summary>
        private void GeScoreRuleAssociatedServerVariables(ProcessIdentity processIdentity,
            VariableAssociationCollection mapAssociations)
        {
            //Get the ScoreRuled PMM and check the InputVariables whether is associated to any variable. Only variables from current server should be considered.

            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // Id must be non-empty because it becomes the binary process-id parameter, and Name
            // because it is stamped on every association as the node name.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateForNotNull("mapAssociations", mapAssociations);

            try
            {
                // A new accessor is built on every call on the main connection string; none of the
                // methods here keep one between calls.
                DatabaseAccessor dba =
                    new DatabaseAccessor(MainDBConnectionString, DatabaseType.Microsoft);
                // dbCmd is reused: it first holds the score-rule query and is then replaced by a
                // fresh command for every rule input.
                DatabaseCommand dbCmd = null;

                // This first query filters only by process id and version; the current-server
                // restriction is applied later, in the per-input lookup.
                const string sqlQuery = @"SELECT SCORE_RULE FROM BUSINESS_PROCESS WHERE 
                                PROCESS_ID = @ProcessId AND  BUSINESS_PROCESS.VERSION = @Version";

                dbCmd = dba.GetSqlStringCommand(sqlQuery);
                // Add Input parameter
                dba.AddInParameter(dbCmd, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dba.AddInParameter(dbCmd, "@Version", DbType.Decimal, processIdentity.Version);

                // Starts as an empty entity so the checks after the reader still run when no row
                // comes back or every SCORE_RULE value is null.
                PredictiveModelEntity pmm = new PredictiveModelEntity();

                using (DatabaseReader dataReader = dba.ExecuteReader(dbCmd))
                {
                    // If several rows match, each non-null one is deserialized in turn and the
                    // last one replaces the earlier results.
                    while (dataReader.Read())
                    {
                        if (!dataReader.IsDBNull(0))
                        {
                            // The column text is trimmed before XML deserialization, and the cast
                            // needs the converter to return a PredictiveModelEntity.
                            pmm =
                                (PredictiveModelEntity)
                                XmlConverter.ConvertFromXml(
                                    Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim(),
                                    typeof (PredictiveModelEntity));
                        }
                    }
                }
                // A missing score rule, or one with no inputs, adds nothing and skips all further
                // queries.
                if (pmm.ScoreRules != null && pmm.ScoreRules.RuleData.RuleInputs.Count > 0)
                {
                    foreach (RuleInput inputVariable in pmm.ScoreRules.RuleData.RuleInputs)
                    {
                        //Get variable id from variable and input variable relation
                        const string queryParentVariableIdFromInputVariableRelation =
                            @" SELECT VARIABLE.VAR_ID,VARIABLE.DISPLAY_NAME FROM VARIABLE, BUSINESS_PROCESS WHERE 
	                                           VARIABLE.OWNER_ID = @serverId AND VARIABLE.VAR_ID=@VarId AND
	                                         BUSINESS_PROCESS.PROCESS_ID = @ProcessId AND BUSINESS_PROCESS.VERSION = @Version";

                        // VARIABLE and BUSINESS_PROCESS are cross joined: the BUSINESS_PROCESS
                        // conditions only require that the process version exists, while VARIABLE
                        // is narrowed to the input's id and to the current server as owner. An
                        // input that names another server's variable returns no row and is
                        // skipped.
                        dbCmd = dba.GetSqlStringCommand(queryParentVariableIdFromInputVariableRelation);
                        // Add Input parameter
                        dba.AddInParameter(dbCmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                        dba.AddInParameter(dbCmd, "@Version", DbType.Decimal, processIdentity.Version);
                        dba.AddInParameter(dbCmd, "@serverId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));
                        dba.AddInParameter(dbCmd, "@VarId", DbType.String, inputVariable.Id);

                        // Only the first returned row is used; any further matching rows are
                        // ignored.
                        using (DatabaseReader varDataReader = dba.ExecuteReader(dbCmd))
                        {
                            if (varDataReader.Read())
                            {
                                string varId = Convert.ToString(varDataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                                string varDisplayName = Convert.ToString(varDataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                                // An id that is empty after trimming produces no association.
                                if (!string.IsNullOrEmpty(varId))
                                {
                                    VariableAssociation asscItem = new VariableAssociation();
                                    asscItem.AssociationType = AssociationType.Predictive;
                                    asscItem.Identity.Id = varId;
                                    asscItem.Usage = Usage.ScoreRule;
                                    // The parent is named with the localized score-rule string
                                    // instead of a variable, since a score rule has no parent
                                    // variable id; the variable id goes in Identity.Id.
                                    asscItem.ParentVariable.Name = Strings.GetString(StringName.StrScorerule);
                                    asscItem.Name = varDisplayName;
                                    asscItem.NodeIdentity.Name = processIdentity.Name;
                                    // mapAssociations belongs to the caller and keeps collecting
                                    // items from every method in this class that is run against
                                    // it.
                                    mapAssociations.AddUniqueVariableAssociation(asscItem);
                                }
                            }
                        }
                    }
                }
            }
            catch (DbException dbExcep)
            {
                // Only database errors are wrapped; validation failures and XML conversion errors
                // pass up unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, dbExcep);
            }
        }

        /// <summary>
        /// Finds the complex variables of this process version whose members are variables owned by
        /// the current server, and adds one ComplexVariable association for each distinct member
        /// row.
        /// </summary>
        private void GetComplexVarAssociatedServerVariables(ProcessIdentity processIdentity,
            VariableAssociationCollection mapAssociations)
        {
            //Get the Complex variable and check the Variablemembers whether is associated to any variable. Only variables from current server should be considered.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateForNotNull("mapAssociations", mapAssociations);

            try
            {
                DatabaseAccessor dba =
                    new DatabaseAccessor(MainDBConnectionString, DatabaseType.Microsoft);
                // VARIABLE_MEMBERS rows owned by the process version are kept only if
                // MEM_VAR_OWNER_ID is the current server, and MEM_VAR_ID is joined to VARIABLE for
                // the member's display name; DISTINCT drops repeated triples.
                const string sqlQuery = @"SELECT DISTINCT VARIABLE_MEMBERS.VAR_ID, VARIABLE.VAR_ID, VARIABLE.DISPLAY_NAME FROM VARIABLE, VARIABLE_MEMBERS
                                 WHERE VARIABLE_MEMBERS.OWNER_ID= @ProcessId 
                                AND VARIABLE_MEMBERS.VERSION= @Version and MEM_VAR_OWNER_ID = @serverId and MEM_VAR_ID = VARIABLE.VAR_ID";
                DatabaseCommand dbCmd = dba.GetSqlStringCommand(sqlQuery);
                // Add Input parameter
                dba.AddInParameter(dbCmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dba.AddInParameter(dbCmd, "@Version", DbType.Decimal, processIdentity.Version);
                dba.AddInParameter(dbCmd, "@serverId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));

                // Rows are buffered first so the reader is closed before any association is built.
                VariableIdentityCollection complexVariables = new VariableIdentityCollection();
                using (DatabaseReader dataReader = dba.ExecuteReader(dbCmd))
                {
                    while (dataReader.Read())
                    {
                        VariableIdentity variableIdentity = new VariableIdentity();
                        // Id takes column 0, the complex variable's VARIABLE_MEMBERS.VAR_ID; Name
                        // takes column 1, the member's VARIABLE.VAR_ID; DisplayName takes column
                        // 2, the member's display name. Both ids are trimmed, the display name is
                        // not.
                        variableIdentity.Id = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        variableIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        variableIdentity.DisplayName = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        complexVariables.Add(variableIdentity);
                    }
                }
                foreach (VariableIdentity variableIdentity in complexVariables)
                {
                    // A row whose complex-variable id is empty after trimming adds nothing.
                    if (!string.IsNullOrEmpty(variableIdentity.Id))
                    {
                        //Add association for complex variable
                        VariableAssociation asscItem = new VariableAssociation();
                        asscItem.AssociationType = AssociationType.Predictive;
                        asscItem.Usage = Usage.ComplexVariable;
                        // The association Id is the member variable id, held in Name, and the
                        // whole identity becomes ParentVariable, so the parent's Id is the complex
                        // variable. For example, row ("CV1", "M7", "Amount") gives Id "M7",
                        // ParentVariable.Id "CV1" and Name "Amount".
                        asscItem.Id = variableIdentity.Name;
                        asscItem.ParentVariable = variableIdentity;
                        asscItem.Name = variableIdentity.DisplayName;
                        asscItem.NodeIdentity.Name = processIdentity.Name;
                        mapAssociations.AddUniqueVariableAssociation(asscItem);
                    }
                }
            }
            catch (DbException dbExcep)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, dbExcep);
            }
        }

        /// <summary>
        /// Reads the XML expressions of this process version whose variable is owned by the current
        /// server; each row can add an XmlScriptVariable association, an XmlScriptSchemaVariable
        /// association, both, or neither.
        /// </summary>
        private void GetXMLExpressionVarAssociatedServerVariables(ProcessIdentity processIdentity,
            VariableAssociationCollection mapAssociations)
        {
            //Get the Xml expression variables and check whether the variable or schema variable is associated to any variable. Only variables from current server should be considered.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateForNotNull("mapAssociations", mapAssociations);

            try
            {
                DatabaseAccessor dba =
                    new DatabaseAccessor(MainDBConnectionString, DatabaseType.Microsoft);
                // VARIABLE is joined on XML_EXPRESSION.VAR_ID, so VARIABLE.VAR_ID and the
                // expression's VAR_ID share the join key, while SCHEMA_VAR_ID is only selected,
                // not joined.
                const string sqlQuery = @"SELECT EXPRESSION_ID, XML_EXPRESSION.VAR_ID, SCHEMA_VAR_ID,VARIABLE.VAR_ID,VARIABLE.DISPLAY_NAME FROM VARIABLE, XML_EXPRESSION WHERE
                                 XML_EXPRESSION.OWNER_ID = @ProcessId AND 
                                 XML_EXPRESSION.VERSION = @Version AND XML_EXPRESSION.VAR_ID=variable.VAR_ID AND VARIABLE.OWNER_ID = @serverId";
                DatabaseCommand dbCmd = dba.GetSqlStringCommand(sqlQuery);
                // Add Input parameter
                dba.AddInParameter(dbCmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dba.AddInParameter(dbCmd, "@Version", DbType.Decimal, processIdentity.Version);
                dba.AddInParameter(dbCmd, "@serverId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));
                using (DatabaseReader dataReader = dba.ExecuteReader(dbCmd))
                {
                    while (dataReader.Read())
                    {
                        // Columns in order are expression id, expression VAR_ID, SCHEMA_VAR_ID,
                        // VARIABLE.VAR_ID and display name; varVarId holds the schema id and
                        // varbVarId holds VARIABLE.VAR_ID.
                        string xmlExprId = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        string varId = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        string varVarId = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        string varbVarId = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        string varDisplayName = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);

                        // == is a case-sensitive ordinal match on the trimmed values, unlike the
                        // ignore-case matches in the node methods below. For example, expression
                        // variable "V1" joined to VARIABLE "V1" matches.
                        if (!string.IsNullOrEmpty(xmlExprId) && !string.IsNullOrEmpty(varId) && varbVarId == varId)
                        {
                            VariableAssociation asscItem = new VariableAssociation();
                            asscItem.AssociationType = AssociationType.Predictive;
                            asscItem.Usage = Usage.XmlScriptVariable;
                            asscItem.Identity.Id = varbVarId;
                            asscItem.Id = varbVarId;
                            // The parent id is the expression id, so the association points at the
                            // XML expression rather than at a parent variable.
                            asscItem.ParentVariable.Id = xmlExprId;
                            asscItem.Name = varDisplayName;
                            asscItem.NodeIdentity.Name = processIdentity.Name;
                            mapAssociations.AddUniqueVariableAssociation(asscItem);
                        }

                        // The schema association is added only when the schema id equals
                        // VARIABLE.VAR_ID. VAR_ID "V1" with SCHEMA_VAR_ID "V1" adds both
                        // associations; with "S2", or an empty schema id, only the first is added.
                        if (!string.IsNullOrEmpty(xmlExprId) && !string.IsNullOrEmpty(varVarId) && varbVarId == varVarId)
                        {
                            VariableAssociation asscItem = new VariableAssociation();
                            asscItem.AssociationType = AssociationType.Predictive;
                            asscItem.Usage = Usage.XmlScriptSchemaVariable;
                            asscItem.Identity.Id = varbVarId;
                            asscItem.Id = varbVarId;
                            asscItem.ParentVariable.Id = xmlExprId;
                            asscItem.Name = varDisplayName;
                            asscItem.NodeIdentity.Name = processIdentity.Name;
                            mapAssociations.AddUniqueVariableAssociation(asscItem);
                        }

                    }
                }
            }
            catch (DbException dbExcep)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, dbExcep);
            }
        }

        /// <summary>
        /// Finds the dynamic due-date variables of this process version's nodes that are owned by
        /// the current server, and adds a Process-type association carrying the node's activity
        /// details for each matching row.
        /// </summary>
        private void GetNodeDynamicDueDateAssociatedServerVariables(ProcessIdentity processIdentity,
            VariableAssociationCollection mapAssociations)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateForNotNull("mapAssociations", mapAssociations);

            try
            {
                DatabaseAccessor dba =
                    new DatabaseAccessor(MainDBConnectionString, DatabaseType.Microsoft);
                // {oj ...} is the ODBC outer-join escape, so BP_NODE rows are kept even without a
                // matching ACTIVITY row, and ACTIVITY columns then come back empty. Joining
                // VARIABLE with OWNER_ID = @serverId limits the results to variables of the
                // current server.
                const string sqlQuery =
                    @"SELECT DYN_DUEDATE_ACTIVITY_VARIABLE.VAR_ID, BP_NODE.COMBINED_ACTIVITY_TYPE, BP_NODE.EMBEDDED_ITEM, ACTIVITY.ACTIVITY_TYPE,
                                     ACTIVITY.ACTIVITY_NAME, ACTIVITY.NODE_ID, VARIABLE.VAR_ID, VARIABLE.DISPLAY_NAME FROM VARIABLE, DYN_DUEDATE_ACTIVITY_VARIABLE, {oj BP_NODE LEFT OUTER JOIN ACTIVITY ON
                                      (BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND BP_NODE.VERSION = ACTIVITY.VERSION AND  BP_NODE.NODE_ID = ACTIVITY.NODE_ID)}
                                       WHERE DYN_DUEDATE_ACTIVITY_VARIABLE.PROCESS_ID= BP_NODE.PROCESS_ID AND DYN_DUEDATE_ACTIVITY_VARIABLE.VERSION= BP_NODE.VERSION 
                                       AND DYN_DUEDATE_ACTIVITY_VARIABLE.NODE_ID= BP_NODE.NODE_ID AND DYN_DUEDATE_ACTIVITY_VARIABLE.PROCESS_ID= @ProcessId 
                                    AND DYN_DUEDATE_ACTIVITY_VARIABLE.VERSION=@Version AND VARIABLE.VAR_ID = DYN_DUEDATE_ACTIVITY_VARIABLE.VAR_ID
                                     AND VARIABLE.OWNER_ID = @serverId";

                DatabaseCommand dbCmd = dba.GetSqlStringCommand(sqlQuery);
                // Add Input parameter
                dba.AddInParameter(dbCmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dba.AddInParameter(dbCmd, "@Version", DbType.Decimal, processIdentity.Version);
                dba.AddInParameter(dbCmd, "@serverId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));

                using (DatabaseReader dataReader = dba.ExecuteReader(dbCmd))
                {
                    while (dataReader.Read())
                    {
                        // The value stored in activityType comes from
                        // BP_NODE.COMBINED_ACTIVITY_TYPE (column 1), combinedActivityType from
                        // ACTIVITY.ACTIVITY_TYPE (column 3) and nodeID from ACTIVITY.NODE_ID. They
                        // reach AddActivityTypeAndName in this arrangement, so keep the mapping
                        // when changing either side.
                        string varId = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        int activityType = Convert.ToInt32(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        string embededItem = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        short combinedActivityType = Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        string activityName = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        short nodeID = Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        string varVarId = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                        string varDisplayName = Convert.ToString(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);

                        // The match ignores case, so "ab12" and "AB12" count as the same variable;
                        // an empty due-date variable id is skipped.
                        if (!string.IsNullOrEmpty(varId) && string.Compare(varVarId, varId, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            VariableAssociation asscItem = new VariableAssociation();
                            asscItem.AssociationType = AssociationType.Process;
                            asscItem.Usage = Usage.DynamicDueDate;

                            // Runs before the node id, name and variable id are set, so those
                            // later assignments win if it touches the same properties.
                            AddActivityTypeAndName(asscItem, activityType, combinedActivityType, embededItem,
                                activityName);

                            // The node id is narrowed to short by Convert.ToInt16.
                            asscItem.NodeIdentity.Id = nodeID;
                            asscItem.Name = varDisplayName;
                            // The stored id is VARIABLE.VAR_ID, trimmed, which can differ in case
                            // from the due-date value it matched.
                            asscItem.Id = varVarId;
                            mapAssociations.AddUniqueVariableAssociation(asscItem);
                        }
                    }
                }
            }
            catch (DbException dbExcep)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, dbExcep);
            }
        }

        /// <summary>
        /// Same flow as the due-date lookup, but for dynamic-resource variables of the nodes, and
        /// it keeps only rows not marked as excluded.
        /// </summary>
        private void GetNodeDynamicResourceAssociatedServerVariables(ProcessIdentity processIdentity,
            VariableAssociationCollection mapAssociations)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateForNotNull("mapAssociations", mapAssociations);

            try
            {
                DatabaseAccessor dba =
                    new DatabaseAccessor(MainDBConnectionString, DatabaseType.Microsoft);
                // Same joins as the due-date query on DYN_RES_ACTIVITY_VARIABLE, plus EXCLUDED =
                // 0, which drops excluded rows before they reach the code.
                const string sqlQuery =
                    @"SELECT DYN_RES_ACTIVITY_VARIABLE.VAR_ID, BP_NODE.COMBINED_ACTIVITY_TYPE, BP_NODE.EMBEDDED_ITEM, 
                                ACTIVITY.ACTIVITY_TYPE, ACTIVITY.ACTIVITY_NAME, ACTIVITY.NODE_ID, VARIABLE.VAR_ID, VARIABLE.DISPLAY_NAME FROM VARIABLE, DYN_RES_ACTIVITY_VARIABLE, 
                                {oj BP_NODE LEFT OUTER JOIN ACTIVITY ON  (BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND BP_NODE.VERSION = ACTIVITY.VERSION 
                                AND BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} WHERE DYN_RES_ACTIVITY_VARIABLE.PROCESS_ID= BP_NODE.PROCESS_ID AND	
                                DYN_RES_ACTIVITY_VARIABLE.VERSION= BP_NODE.VERSION AND 	DYN_RES_ACTIVITY_VARIABLE.NODE_ID= BP_NODE.NODE_ID AND	
                                DYN_RES_ACTIVITY_VARIABLE.PROCESS_ID = @ProcessId AND DYN_RES_ACTIVITY_VARIABLE.VERSION = @Version
                                 AND VARIABLE.VAR_ID = DYN_RES_ACTIVITY_VARIABLE.VAR_ID AND VARIABLE.OWNER_ID = @serverId AND DYN_RES_ACTIVITY_VARIABLE.EXCLUDED = 0";

                DatabaseCommand dbCmd = dba.GetSqlStringCommand(sqlQuery);
                // Add Input parameter
                dba.AddInParameter(dbCmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dba.AddInParameter(dbCmd, "@Version", DbType.Decimal, processIdentity.Version);
                dba.AddInParameter(dbCmd, "@serverId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));

                using (DatabaseReader dataReader = dba.ExecuteReader(dbCmd))
                {
                    while (dataReader.Read())
                    {
                        // The column layout matches the due-date query, so the same
                        // column-to-variable mapping and the same AddActivityTypeAndName
                        // arrangement apply.
                        string varId = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        int activityType = Convert.ToInt32(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        string embededItem = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        short combinedActivityType = Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        string activityName = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        short nodeID = Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        string varVarId = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                        string varDisplayName = Convert.ToString(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);

                        // Case-insensitive match of the resource variable id against
                        // VARIABLE.VAR_ID; an empty id is skipped.
                        if (!string.IsNullOrEmpty(varId) && string.Compare(varVarId, varId, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            VariableAssociation asscItem = new VariableAssociation();
                            asscItem.AssociationType = AssociationType.Process;
                            asscItem.Usage = Usage.DynamicResource;

                            AddActivityTypeAndName(asscItem, activityType, combinedActivityType, embededItem,
                                activityName);

                            asscItem.NodeIdentity.Id = nodeID;
                            asscItem.Name = varDisplayName;
                            asscItem.Id = varVarId;
                            mapAssociations.AddUniqueVariableAssociation(asscItem);

                        }
                    }
                }
            }
            catch (DbException dbExcep)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, dbExcep);
            }
        }

        /// <summary>
        /// Finds ACTIVITY_INFO rows of this process version whose number-of-usable-resources
        /// variable is owned by the current server, and adds an AdvancedWorkflowRule association
        /// for each match.
        /// </summary>
        private void GetNodeAdvancedWorkflowRuleAssociatedServerVariables(ProcessIdentity processIdentity,
            VariableAssociationCollection mapAssociations)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateForNotNull("mapAssociations", mapAssociations);

            try
            {
                DatabaseAccessor dba =
                    new DatabaseAccessor(MainDBConnectionString, DatabaseType.Microsoft);

                // VARIABLE is joined on NO_OF_USABLE_RES_REQ_VARID, so a row is returned only when
                // that column names a variable of the current server. EXIT_CONDITION sits in
                // column 1, which shifts every later column by one compared with the two previous
                // queries.
                const string sqlQuery =
                    @"SELECT ACTIVITY_INFO.NO_OF_USABLE_RES_REQ_VARID, ACTIVITY_INFO.EXIT_CONDITION, BP_NODE.COMBINED_ACTIVITY_TYPE, BP_NODE.EMBEDDED_ITEM,
                                 ACTIVITY.ACTIVITY_TYPE, ACTIVITY.ACTIVITY_NAME, ACTIVITY.NODE_ID, VARIABLE.VAR_ID, VARIABLE.DISPLAY_NAME FROM VARIABLE, ACTIVITY_INFO, {oj BP_NODE LEFT OUTER JOIN ACTIVITY ON  
                                 (BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND  BP_NODE.VERSION = ACTIVITY.VERSION AND BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} 
                                 WHERE ACTIVITY_INFO.PROCESS_ID= BP_NODE.PROCESS_ID AND	ACTIVITY_INFO.VERSION= BP_NODE.VERSION AND ACTIVITY_INFO.NODE_ID= BP_NODE.NODE_ID 
                                 AND ACTIVITY_INFO.PROCESS_ID= @ProcessId AND	
                                ACTIVITY_INFO.VERSION=@Version AND VARIABLE.VAR_ID = ACTIVITY_INFO.NO_OF_USABLE_RES_REQ_VARID AND VARIABLE.OWNER_ID = @serverId AND
                                 (ACTIVITY_INFO.NO_OF_USABLE_RES_REQ_VARID <> '' OR ACTIVITY_INFO.EXIT_CONDITION IS NOT NULL)";

                DatabaseCommand dbCmd = dba.GetSqlStringCommand(sqlQuery);
                // Add Input parameter
                dba.AddInParameter(dbCmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dba.AddInParameter(dbCmd, "@Version", DbType.Decimal, processIdentity.Version);
                dba.AddInParameter(dbCmd, "@serverId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));

                using (DatabaseReader dataReader = dba.ExecuteReader(dbCmd))
                {
                    while (dataReader.Read())
                    {
                        // Column 0 is the resource-count variable id and column 1 the exit
                        // condition; activityType reads BP_NODE.COMBINED_ACTIVITY_TYPE from column
                        // 2 and combinedActivityType reads ACTIVITY.ACTIVITY_TYPE from column 4.
                        string noOfResVarId = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        string exitCondVarId = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        int activityType = Convert.ToInt32(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        string embededItem = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        short combinedActivityType = Convert.ToInt16(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        string activityName = Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        short nodeID = Convert.ToInt16(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        string varVarId = Convert.ToString(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
                        string varDisplayName = Convert.ToString(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture);

                        // Only the resource-count id is compared, ignoring case, with
                        // VARIABLE.VAR_ID; an empty id adds nothing.
                        if (!string.IsNullOrEmpty(noOfResVarId) && string.Compare(varVarId, noOfResVarId, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            VariableAssociation asscItem = new VariableAssociation();
                            asscItem.AssociationType = AssociationType.Process;
                            asscItem.Usage = Usage.AdvancedWorkflowRule;

                            AddActivityTypeAndName(asscItem, activityType, combinedActivityType, embededItem,
                                activityName);

                            asscItem.NodeIdentity.Id = nodeID;
                            asscItem.Name = varDisplayName;
                            // The association id is the trimmed VARIABLE.VAR_ID, and the node is
                            // identified by ACTIVITY.NODE_ID, which is set just above.
                            asscItem.Id = varVarId;
                            mapAssociations.AddUniqueVariableAssociation(asscItem);
                        }
                    }
                }
            }
            catch (DbException dbExcep)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, dbExcep);
            }
        }
    }
}
