/*
 * Finds where a process version uses a given variable, and loads the server variables and latest
 * rule versions that a process map needs. Three kinds of node use are checked: new-job automatic
 * outputs, XML activity details, and the pending or completed events on nodes. Each of these
 * methods runs one parameterised query for a process id and version. It checks each returned row
 * again in code and appends a VariableAssociation to a collection the caller passes in.
 * AddActivityTypeAndName sets the node identity for every association, and database errors are
 * wrapped in a system exception with the GetProcessMap error code.
 */
namespace DalsaTix.Repository.SqlCommon
{
   using System;
   using System.Data.Common;
   using Agility.Common.Validation;
   using DalsaTix.Common;
   using DalsaTix.Common.Database;
   using DalsaTix.Common.ErrorHandling;
   using DalsaTix.Common.Utilities;
   using DalsaTix.Core.Model;
   using DalsaTix.Core.Model.BusinessRules;
   using DalsaTix.Core.Model.Categories;
   using DalsaTix.Core.Model.Enumerations;
   using DalsaTix.Core.Model.Groupings;
   using DalsaTix.Core.Model.Nodes;
   using DalsaTix.Core.Model.Processes;
   using DalsaTix.Core.Model.Security;
   using DalsaTix.Core.Model.Users;
   using DalsaTix.Core.Model.Variables;
   using DalsaTix.Core.Model.Interfaces.Repository;

    /// <summary>
    /// Provides functionality for retrieving, saving, or removing a process or 
    /// subprocess from the database.
    /// </summary>
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        /// <summary>
        /// Appends one Usage association of kind New_Job_AutomaticOutput for each new-job output
        /// row of this process version whose variable id matches varId. The collection is never
        /// cleared, so the caller can gather results from several of these lookups into one
        /// collection.
        /// </summary>
        private void GetNodeMappedOutputAssociation(ProcessIdentity processIdentity, string varId, VariableAssociationCollection nodeAssociations)
        {
            // All argument checks run before the try block, so a failed check throws from the
            // validator and is not wrapped as a database error.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
            ArgumentValidator.ValidateForNotNull("mapAssociations", nodeAssociations);

            try
            {
                // A new accessor is built on each call from the main connection string, so these
                // lookups share no connection or reader.
                DatabaseAccessor dBaccess = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.NativeXml);

                // The {oj ...} ODBC outer-join escape keeps BP_NODE rows that have no ACTIVITY
                // row, and their ACTIVITY columns then come back as DBNull.
                const string SelectQuery = @"SELECT ACTIVITY_NEW_JOB_OUTPUT.VARIABLE_ID, BP_NODE.COMBINED_ACTIVITY_TYPE, BP_NODE.EMBEDDED_ITEM, ACTIVITY.ACTIVITY_TYPE,ACTIVITY.ACTIVITY_NAME, ACTIVITY_NEW_JOB_OUTPUT.NODE_ID  FROM ACTIVITY_NEW_JOB_OUTPUT, {oj BP_NODE  LEFT OUTER JOIN ACTIVITY ON  (BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID and BP_NODE.VERSION = ACTIVITY.VERSION and BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} WHERE  ACTIVITY_NEW_JOB_OUTPUT.PROCESS_ID= BP_NODE.PROCESS_ID AND ACTIVITY_NEW_JOB_OUTPUT.VERSION= BP_NODE.VERSION AND ACTIVITY_NEW_JOB_OUTPUT.NODE_ID= BP_NODE.NODE_ID AND ACTIVITY_NEW_JOB_OUTPUT.PROCESS_ID= @ProcessId AND ACTIVITY_NEW_JOB_OUTPUT.VERSION=@Version AND ACTIVITY_NEW_JOB_OUTPUT.VARIABLE_ID = @VarId";
                DatabaseCommand dbCommand = dBaccess.GetSqlStringCommand(SelectQuery);
                // The process id is kept as a string in the model but stored as binary, so it is
                // converted to bytes before it is bound.
                dBaccess.AddInParameter(dbCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dBaccess.AddInParameter(dbCommand, "@Version", System.Data.DbType.Decimal, processIdentity.Version);
                dBaccess.AddInParameter(dbCommand, "@VarId", System.Data.DbType.String, varId);

                using (DatabaseReader dbReader = dBaccess.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        string varIdOut = Convert.ToString(dbReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        int nodeType = Convert.ToInt32(dbReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                        string nodeName = Convert.ToString(dbReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        // Under the outer join, ACTIVITY_TYPE can be DBNull, and that case is read
                        // as 0 so the conversion does not fail.
                        short nodeType1 = dbReader.IsDBNull(3) ? (short)0 : Convert.ToInt16(dbReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                        string nodeName1 = Convert.ToString(dbReader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        short nodeId = Convert.ToInt16(dbReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture);

                        // The SQL already filters on the variable id, and this check repeats that
                        // match ignoring case and skips blank ids.
                        if (!string.IsNullOrEmpty(varIdOut) && string.Compare(varId, varIdOut, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            VariableAssociation variableAssocn = new VariableAssociation();
                            variableAssocn.AssociationType = AssociationType.Usage;
                            variableAssocn.Usage = Usage.New_Job_AutomaticOutput;

                            // This runs before NodeIdentity.Id is set because it can replace
                            // NodeIdentity with a new object, and an Id set earlier would then be
                            // lost.
                            AddActivityTypeAndName(variableAssocn, nodeType, nodeType1, nodeName, nodeName1);
                            variableAssocn.NodeIdentity.Id = nodeId;
                            // The association's Name holds the process name, while the node's own
                            // name is kept in NodeIdentity.Name.
                            variableAssocn.Name = processIdentity.Name;

                            nodeAssociations.Add(variableAssocn);
                        }
                    }
                }
            }
            catch (DbException exception)
            {
               // Only DbException is wrapped here, so conversion or cast errors from reading rows
               // reach the caller unchanged.
               throw ExceptionHandler.CreateSystemException(ErrorCode.GetProcessMap, exception);
            }
        }

        /// <summary>
        /// Finds XML activity rows of this process version in which the XML, schema or value
        /// variable column names varId. For each matching column it appends an association that
        /// carries its own Usage value.
        /// </summary>
        private void GetNodeXMLActivityAssociation(ProcessIdentity processIdentity, string varId, VariableAssociationCollection nodeAssociations)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
            ArgumentValidator.ValidateForNotNull("mapAssociations", nodeAssociations);

            try
            {
                DatabaseAccessor dBaccess = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.NativeXml);

                // The OR on the three variable columns lets one row come back when the variable
                // fills any of them, and the checks below decide which usages that row yields.
                const string SelectQuery = @"SELECT XML_ACTIVITY_DETAILS.XML_VAR_ID, XML_ACTIVITY_DETAILS.SCHEMA_VAR_ID, XML_ACTIVITY_DETAILS.VALUE_VAR_ID, 	BP_NODE.COMBINED_ACTIVITY_TYPE, BP_NODE.EMBEDDED_ITEM, 	ACTIVITY.ACTIVITY_TYPE,	ACTIVITY.ACTIVITY_NAME, ACTIVITY.NODE_ID  FROM XML_ACTIVITY_DETAILS, {oj BP_NODE  LEFT OUTER JOIN ACTIVITY ON  (BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND  BP_NODE.VERSION = ACTIVITY.VERSION AND  BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} WHERE XML_ACTIVITY_DETAILS.PROCESS_ID= BP_NODE.PROCESS_ID AND XML_ACTIVITY_DETAILS.VERSION= BP_NODE.VERSION AND XML_ACTIVITY_DETAILS.NODE_ID= BP_NODE.NODE_ID AND XML_ACTIVITY_DETAILS.PROCESS_ID = @ProcessId AND XML_ACTIVITY_DETAILS.VERSION = @Version AND ((XML_ACTIVITY_DETAILS.XML_VAR_ID = @VarId) OR (XML_ACTIVITY_DETAILS.SCHEMA_VAR_ID = @VarId) OR (XML_ACTIVITY_DETAILS.VALUE_VAR_ID = @VarId))";
                DatabaseCommand dbCommand = dBaccess.GetSqlStringCommand(SelectQuery);
                dBaccess.AddInParameter(dbCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dBaccess.AddInParameter(dbCommand, "@Version", System.Data.DbType.Decimal, processIdentity.Version);
                dBaccess.AddInParameter(dbCommand, "@VarId", System.Data.DbType.String, varId);

                using (DatabaseReader dbReader = dBaccess.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        string xmlVarId = Convert.ToString(dbReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        string schemaVarId = Convert.ToString(dbReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        string valueVarId = Convert.ToString(dbReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        int nodeType = Convert.ToInt32(dbReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                        string nodeName = Convert.ToString(dbReader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        // ACTIVITY_TYPE is read here with no DBNull check, unlike the new-job
                        // output lookup.
                        short nodeType1 = Convert.ToInt16(dbReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture);
                        string nodeName1 = Convert.ToString(dbReader.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        short nodeId = Convert.ToInt16(dbReader.GetColumnValue(7), System.Globalization.CultureInfo.InvariantCulture);

                        // As an example, a row whose XML_VAR_ID and VALUE_VAR_ID both equal varId
                        // adds two associations, one of each usage kind.
                        if (!string.IsNullOrEmpty(xmlVarId) && string.Compare(varId, xmlVarId, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            VariableAssociation variableAssocn = new VariableAssociation();
                            variableAssocn.AssociationType = AssociationType.Usage;
                            variableAssocn.Usage = Usage.XMLActivityVariableAssociationMatchesXMLVarId;
                                
                            AddActivityTypeAndName(variableAssocn, nodeType, nodeType1, nodeName, nodeName1);
                            variableAssocn.NodeIdentity.Id = nodeId;
                            variableAssocn.Name = processIdentity.Name;

                            nodeAssociations.Add(variableAssocn);
                        }

                        // As with the XML variable id check above, this match ignores case.
                        if (!string.IsNullOrEmpty(schemaVarId) && string.Compare(varId, schemaVarId, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            VariableAssociation variableAssocn = new VariableAssociation();
                            variableAssocn.AssociationType = AssociationType.Usage;
                            variableAssocn.Usage = Usage.XMLActivityVariableAssociationMatchesSchemaVarId;

                            AddActivityTypeAndName(variableAssocn, nodeType, nodeType1, nodeName, nodeName1);
                            variableAssocn.NodeIdentity.Id = nodeId;
                            variableAssocn.Name = processIdentity.Name;

                            nodeAssociations.Add(variableAssocn);
                        }

                        // Same case-insensitive match as for the schema id. One row can add up to
                        // three associations, one for each column that names the variable.
                        if (!string.IsNullOrEmpty(valueVarId) && string.Compare(varId, valueVarId, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            VariableAssociation variableAssocn = new VariableAssociation();
                            variableAssocn.AssociationType = AssociationType.Usage;
                            variableAssocn.Usage = Usage.XMLActivityVariableAssociationMatchesValueVarId;

                            AddActivityTypeAndName(variableAssocn, nodeType, nodeType1, nodeName, nodeName1);
                            variableAssocn.NodeIdentity.Id = nodeId;
                            variableAssocn.Name = processIdentity.Name;

                            nodeAssociations.Add(variableAssocn);
                        }
                    }
                }
            }
            catch (DbException exception)
            {
               throw ExceptionHandler.CreateSystemException(ErrorCode.GetProcessMap, exception);
            }
        }

        /// <summary>
        /// Appends an association for each node of this process version whose pending event uses
        /// varId, limited to rows where EVENT_PENDING_SCOPE is 1.
        /// </summary>
        private void GetNodePendEventsAssociation(ProcessIdentity processIdentity, string varId, VariableAssociationCollection nodeAssociations)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
            ArgumentValidator.ValidateForNotNull("mapAssociations", nodeAssociations);

            try
            {
                DatabaseAccessor dBaccess = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.NativeXml);

                // This query uses an inner join, so a node with no ACTIVITY row is never returned.
                const string SelectQuery = @"SELECT BP_NODE.EVENT_PENDING, BP_NODE.COMBINED_ACTIVITY_TYPE, BP_NODE.EMBEDDED_ITEM, ACTIVITY.ACTIVITY_TYPE, ACTIVITY.ACTIVITY_NAME,  ACTIVITY.NODE_ID FROM BP_NODE,  ACTIVITY WHERE  BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND   BP_NODE.VERSION = ACTIVITY.VERSION AND   BP_NODE.NODE_ID = ACTIVITY.NODE_ID AND  	BP_NODE.PROCESS_ID= @ProcessId AND 	BP_NODE.VERSION=@Version AND BP_NODE.EVENT_PENDING = @VarId AND BP_NODE.EVENT_PENDING_SCOPE = 1";
                DatabaseCommand dbCommand = dBaccess.GetSqlStringCommand(SelectQuery);
                dBaccess.AddInParameter(dbCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dBaccess.AddInParameter(dbCommand, "@Version", System.Data.DbType.Decimal, processIdentity.Version);
                dBaccess.AddInParameter(dbCommand, "@VarId", System.Data.DbType.String, varId);

                using (DatabaseReader dbReader = dBaccess.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        string eventVarId = Convert.ToString(dbReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        int nodeType = Convert.ToInt32(dbReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                        string nodeName = Convert.ToString(dbReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        short nodeType1 = Convert.ToInt16(dbReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                        string nodeName1 = Convert.ToString(dbReader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        short nodeId = Convert.ToInt16(dbReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture);

                        // Matching ignores case here, so a stored event id that differs from varId
                        // only in case still adds an association.
                        if (!string.IsNullOrEmpty(eventVarId) && string.Compare(varId, eventVarId, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            VariableAssociation variableAssocn = new VariableAssociation();
                            variableAssocn.AssociationType = AssociationType.Usage;
                            variableAssocn.Usage = Usage.EventActivityOnPendVariableAssociationMatchesEventPendingVarId;

                            AddActivityTypeAndName(variableAssocn, nodeType, nodeType1, nodeName, nodeName1);
                            variableAssocn.NodeIdentity.Id = nodeId;
                            variableAssocn.Name = processIdentity.Name;

                            nodeAssociations.Add(variableAssocn);
                        }
                    }
                }
            }
            catch (DbException exception)
            {
               throw ExceptionHandler.CreateSystemException(ErrorCode.GetProcessMap, exception);
            }
        }

        /// <summary>
        /// Works like the pending-event lookup above, but reads the EVENT_COMPLETED column and
        /// filters on EVENT_COMPLETED_SCOPE = 1.
        /// </summary>
        private void GetNodeCompleteEventsAssociation(ProcessIdentity processIdentity, string varId, VariableAssociationCollection nodeAssociations)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
            ArgumentValidator.ValidateForNotNull("mapAssociations", nodeAssociations);

            try
            {
                DatabaseAccessor dBaccess = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.NativeXml);

                // This query also uses an inner join, so only nodes that have an ACTIVITY row can
                // produce an association.
                const string SelectQuery = @"SELECT BP_NODE.EVENT_COMPLETED, BP_NODE.COMBINED_ACTIVITY_TYPE, BP_NODE.EMBEDDED_ITEM, ACTIVITY.ACTIVITY_TYPE,  	ACTIVITY.ACTIVITY_NAME, ACTIVITY.NODE_ID FROM BP_NODE, ACTIVITY WHERE  BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND BP_NODE.VERSION = ACTIVITY.VERSION  AND BP_NODE.NODE_ID = ACTIVITY.NODE_ID and BP_NODE.PROCESS_ID= @ProcessId AND BP_NODE.VERSION=@Version AND BP_NODE.EVENT_COMPLETED = @VarId AND BP_NODE.EVENT_COMPLETED_SCOPE = 1";
                DatabaseCommand dbCommand = dBaccess.GetSqlStringCommand(SelectQuery);
                dBaccess.AddInParameter(dbCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dBaccess.AddInParameter(dbCommand, "@Version", System.Data.DbType.Decimal, processIdentity.Version);
                dBaccess.AddInParameter(dbCommand, "@VarId", System.Data.DbType.String, varId);

                using (DatabaseReader dbReader = dBaccess.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        string eventVarId = Convert.ToString(dbReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        int nodeType = Convert.ToInt32(dbReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                        string nodeName = Convert.ToString(dbReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        short nodeType1 = Convert.ToInt16(dbReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                        string nodeName1 = Convert.ToString(dbReader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        short nodeId = Convert.ToInt16(dbReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture);

                        // Blank event ids are skipped, and otherwise the id must equal varId when
                        // case is ignored.
                        if (!string.IsNullOrEmpty(eventVarId) && string.Compare(varId, eventVarId, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            VariableAssociation variableAssocn = new VariableAssociation();
                            variableAssocn.AssociationType = AssociationType.Usage;
                            variableAssocn.Usage = Usage.EventActivityOnCompleteVariableAssociationMatchesEventCompleteVarId;

                            AddActivityTypeAndName(variableAssocn, nodeType, nodeType1, nodeName, nodeName1);
                            variableAssocn.NodeIdentity.Id = nodeId;
                            variableAssocn.Name = processIdentity.Name;

                            nodeAssociations.Add(variableAssocn);
                        }
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GetProcessMap, exception);
            }
        }

        /// <summary>
        /// Returns the highest BUSINESS_RULE version for the rule whose kind, whole or fractional,
        /// fits the requested status. Through the out parameter it also gives the latest version of
        /// the map that owns the rule.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502: Avoid excessive complexity", Scope = "class", Justification = "No need to avoid excessive complexity")]
        private double InternalGetRulesLatestVersion(string ruleId, ProcessStatusType ruleStatus, out double flowRuleVersion)
        {
            // Both results default to 0, and they stay 0 when no row is found or the owning
            // process id is null.
            double latestVersionRule = 0;
            flowRuleVersion = 0;
            try
            {
                string query = string.Empty;
                DatabaseAccessor dBaccess = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.NativeXml);

                // For Deployed, only whole-number versions qualify because VERSION/FLOOR(VERSION)
                // equals 1.0, for example 3.0/3 = 1.0. FLOOR(VERSION) > 0 leaves out versions
                // below 1, so the division never uses a zero divisor.
                if (ruleStatus == ProcessStatusType.Deployed)
                {
                    query = @"SELECT MAX (VERSION),PROCESS_ID FROM BUSINESS_RULE WHERE UNIQUE_ID = @RuleId AND 
                                    (FLOOR (VERSION) > 0 AND (VERSION/FLOOR(VERSION))=(1.0)) GROUP BY PROCESS_ID";
                }
                else
                {
                    // For any other status, only fractional versions qualify, for example 3.2/3 ≈
                    // 1.067 > 1.0, while 3.0 is left out.
                    query = @"SELECT MAX (VERSION),PROCESS_ID FROM BUSINESS_RULE WHERE UNIQUE_ID = @RuleId AND 
                            (FLOOR (VERSION)>0 AND (VERSION/FLOOR(VERSION))>(1.0)) GROUP BY PROCESS_ID";
                }

                DatabaseCommand dbCommand = dBaccess.GetSqlStringCommand(query);
                dBaccess.AddInParameter(dbCommand, "@RuleId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(ruleId));

                ProcessIdentity processIdentity = null;
                using (DatabaseReader dbReader = dBaccess.ExecuteReader(dbCommand))
                {
                    // The query groups by PROCESS_ID and may return several rows, but only the
                    // first row that is read is used.
                    if (dbReader.Read())
                    {
                        latestVersionRule = Convert.ToDouble(dbReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                        // A null PROCESS_ID leaves processIdentity null, so the lookup of the
                        // map's version below is skipped.
                        if (!dbReader.IsDBNull(1))
                        {
                            processIdentity = new ProcessIdentity();
                            processIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(1));
                        }
                    }
                }

                if (processIdentity != null && !string.IsNullOrWhiteSpace(processIdentity.Id))
                {
                    // The map's latest version is fetched with the same status as the rule, so a
                    // deployed rule is paired with the deployed map version.
                    ProcessVersion flowProcessVersion = GetLatestVersionForMap(processIdentity, ruleStatus, false);
                    flowRuleVersion = flowProcessVersion.LatestVersion;
                }
            }
            catch (DbException exception)
            {
               throw ExceptionHandler.CreateSystemException(ErrorCode.GetProcessMap, exception);
            }
            // The rule version and the map version are separate values, so a caller can compare
            // the rule's own version with its map's version.
            return latestVersionRule;
        }

        /// <summary>
        /// Sets the association's node identity from the activity name or the embedded item, with a
        /// non-empty activity name taking priority. It returns false and leaves NodeIdentity as it
        /// was when both strings are empty.
        /// </summary>
        private bool AddActivityTypeAndName(VariableAssociation associations, int combinedActivityType, short activityType, string embeddedItem, string activityName)
        {
            bool associationCreated = false;
            // The embedded item is used only when there is no activity name. For example,
            // activityName "" with embeddedItem "Sub1" gives a node named "Sub1", whose type comes
            // from the combined activity type.
            if (activityName.Length <= 0 && embeddedItem.Length > 0)
            {
                associations.NodeIdentity = new NodeIdentity();
                // The combined column is read as a LiveActivityType and mapped to an ActivityType,
                // and then to a node type.
                associations.NodeIdentity.NodeType = Enums.GetNodeTypeFromActivityType(Enums.GetActivityTypeFromLiveActivityType((LiveActivityType)combinedActivityType));
                associations.NodeIdentity.Name = embeddedItem;
                associationCreated = true;
            }
            else if (activityName.Length > 0)
            {
                associations.NodeIdentity = new NodeIdentity();
                // When an activity name exists, the ACTIVITY_TYPE value is cast straight to
                // ActivityType and mapped to a node type.
                associations.NodeIdentity.NodeType = Enums.GetNodeTypeFromActivityType((ActivityType)activityType);
                associations.NodeIdentity.Name = activityName;
                associationCreated = true;
            }

            // The result only reports whether a NodeIdentity was created.
            return associationCreated;
        }

        /// <summary>
        /// Runs a select query supplied by the caller and builds a Variable from each row. It adds
        /// each new variable and its grouping to the caller's collections, and adds category
        /// details if needed. Each id list is kept in step with the collection it guards, so
        /// repeated ids across rows or calls are added only once.
        /// </summary>
        private void GetServerVariablesForMap(string selectQuery, bool  getCategories, StringCollection categoryIds, CategoryCollection  categories, StringCollection dataGroupIds, GroupingCollection dataGroupsCollection, StringCollection serverVariableIds, VariableCollection serverVariableCollection, string processName)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("selectQuery", selectQuery);
            ArgumentValidator.ValidateForNotNull("categoryIds", categoryIds);
            ArgumentValidator.ValidateForNotNull("Categories", categories);
            ArgumentValidator.ValidateForNotNull("dataGroupIds", dataGroupIds);
            ArgumentValidator.ValidateForNotNull("dataGroupsCollection", dataGroupsCollection);
            ArgumentValidator.ValidateForNotNull("serverVariableIds", serverVariableIds);
            ArgumentValidator.ValidateForNotNull("serverVariableCollection", serverVariableCollection);

            try
            {
                DatabaseAccessor dBaccess = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.NativeXml);
                // The query runs with no parameters, so any filter must already be part of
                // selectQuery.
                DatabaseCommand dbCommand = dBaccess.GetSqlStringCommand(selectQuery);

                using (DatabaseReader dbReader = dBaccess.ExecuteReader(dbCommand))
                {
                    // The columns must come in this order: id, type, dynamic flag, category id,
                    // grouping id, display name, value and secure flag.
                    while (dbReader.Read())
                    {
                        Variable lvariable = new Variable();
                        lvariable.Identity.Id = Convert.ToString(dbReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        short variableType = Convert.ToInt16(dbReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                        // Both the type and the base type are set from the same stored value.
                        lvariable.VariableType = (VariableType)variableType;
                        lvariable.BaseVariableType = (VariableType)variableType;
                        lvariable.Dynamic = Convert.ToBoolean(dbReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                        lvariable.IsSecure = Convert.ToBoolean(dbReader.GetColumnValue(7), System.Globalization.CultureInfo.InvariantCulture);

                        lvariable.Category = new CategoryIdentity();
                        // The category id is cast to byte[] with no DBNull check, while the
                        // grouping id in column 4 may be null.
                        lvariable.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(3));
                        lvariable.Grouping = new Grouping();

                        // A null grouping id leaves the grouping id at its default, and it is
                        // replaced further down with the fixed id.
                        if (!dbReader.IsDBNull(4))
                        {
                            lvariable.Grouping.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(4));
                        }

                        lvariable.Identity.DisplayName = Convert.ToString(dbReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        // The value is not trimmed, unlike the id and the display name, so leading
                        // and trailing spaces are kept.
                        lvariable.Value = Convert.ToString(dbReader.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture);

                        // A secure variable's value is set to empty and never converted, so its
                        // stored value is not passed on.
                        if(lvariable.IsSecure)
                        {
                            lvariable.Value = string.Empty;
                        }
                        else if (lvariable.VariableType != VariableType.Expression)
                        {
                            // Expression variables keep their raw value, and every other
                            // non-secure type is converted with the process name and display name
                            // passed in.
                            lvariable.Value = VariableConverter.ConvertVariableValue(lvariable.Value, lvariable.VariableType, processName, lvariable.Identity.DisplayName, false, false, false, false, false, false, false);
                        }

                        // The value is converted before this duplicate check, so a repeated row is
                        // read in full and then dropped.
                        if (serverVariableIds.FindStringBasedOnName(lvariable.Identity.Id) == null)
                        {
                            // The getCategories flag is passed through, so the decision to load
                            // category details is made inside that helper.
                            this.GetCategoryDetailsIfNecessary(getCategories, lvariable.Category, categoryIds, categories);

                            if(string.IsNullOrEmpty(lvariable.Grouping.Identity.Id))
                            {
                                // Variables with an empty grouping id all get this fixed id, so
                                // they share one data-group entry.
                                lvariable.Grouping.Identity.Id = "4FEE4E069417475DAC5D2C2E5C95CA49";
                            }

                            //We can omit getting Grouping details for Entityless variable, as it is already null/"" by default
                            if (lvariable.Grouping.Identity.Id != "4FEE4E069417475DAC5D2C2E5C95CA49")
                            {
                                this.GetEntityDetails(lvariable.Grouping);
                            }

                            // The grouping is added only the first time its id is seen, so
                            // variables that share a grouping get one entry in
                            // dataGroupsCollection.
                            if (dataGroupIds.FindStringBasedOnName(lvariable.Grouping.Identity.Id) == null)
                            {
                                dataGroupIds.Add(lvariable.Grouping.Identity.Id);
                                dataGroupsCollection.Add(lvariable.Grouping);
                            }

                            // The variable and its id are added together, which keeps
                            // serverVariableIds matching serverVariableCollection for the
                            // duplicate check above.
                            serverVariableCollection.Add(lvariable);
                            serverVariableIds.Add(lvariable.Identity.Id);
                        }
                    }
                }
            }
            catch (DbException exception)
            {
               // Only database errors are wrapped here, and a failed byte[] cast on a null
               // category id would reach the caller unchanged.
               throw ExceptionHandler.CreateSystemException(ErrorCode.GetProcessMap, exception);
            }
        }
    }
}
