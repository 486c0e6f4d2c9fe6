/*
 * Writes node definition data to the main database through parameterized SQL: skin node rows for a
 * cloned process or skin, embedded-process settings on BP_NODE, event-to-process node mappings and
 * their data mappings, due date escalations, and the variables that rules reference, stored in
 * ACTIVITY_RULE_INPUT. Each write builds a new DatabaseAccessor on MainDBConnectionString and runs
 * one command per row. Work on escalations, resources and activity variables is handed to
 * ActivityCommonRepository or to other methods of this partial class, which receive a ProcessData
 * or identity carrying the process id and version. The rule-reference methods first collect
 * variables from condition text or from mappings through VariableStore, then share one insert
 * helper. A DbException is rethrown through ExceptionHandler as a system DatabaseError; only
 * SaveSkinNodeInfo turns unique-constraint violations into a user exception.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Security.Principal;
using System.ServiceModel;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Integration.Common;
using DalsaTix.Integration.Model;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Targets;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class NodeCommonRepository : BaseRepository, INodeRepository
    {
        #region INodeRepository Members
        /// <summary>
        /// Saves a collection of skin nodes for a process/skin that was just cloned.
        /// This is called from CloneProcess in adding the node and skin node records and also in copying node to skin node tables when
        /// cloning a process.
        /// </summary>
        /// <param name="skinIdentity"> identity of the newly cloned process/skin</param>
        /// <param name="skinNodes"> the collection of skin nodes to be saved against the skinIdentity</param>
        public void SaveSkinNodeInfo(SkinIdentity skinIdentity, SkinNodeEntityCollection skinNodes)
        {
            ArgumentValidator.ValidateForNotNull("skinIdentity", skinIdentity);
            ArgumentValidator.ValidateForNotNull("skinNodes", skinNodes);

            // One ActivityCommonRepository instance serves every node in the loop below, for
            // escalations, static resources and same-as resources.
            ActivityCommonRepository activityCommonRepository = new ActivityCommonRepository();
            var strSql = string.Empty;

            try
            {
                // Only the first SERVER_DATA row is read; if the table has no rows, serverId stays
                // the empty string and is still passed on.
                strSql = "SELECT SERVER_ID FROM SERVER_DATA";
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand dbCmd = dbAccessor.GetSqlStringCommand(strSql);
                var serverId = string.Empty;
                using (DatabaseReader datareader = dbAccessor.ExecuteReader(dbCmd))
                {
                    if (datareader.Read())
                    {
                        // SERVER_ID is a binary column, so the raw byte array is turned into its
                        // string form before it is stored on processInfo.
                        serverId = BinaryConverter.ConvertByteToString((Byte[]) datareader.GetColumnValue(0));
                    }
                }
                // This ProcessData exists only to carry the skin id, version and server id into
                // the ActivityCommonRepository calls below, so the skin identity stands in as the
                // process identity for those rows.
                var processInfo = new ProcessData();
                processInfo.Identity.Id = skinIdentity.Id;
                processInfo.Identity.Version = skinIdentity.Version;
                processInfo.ServerId = serverId;

                // The INSERT text is built once and reused, but each node gets its own command,
                // because parameters are added per command.
                strSql = @"INSERT INTO NODE_SKIN
                        (SKIN_ID ,VERSION,NODE_ID,NODE_PROPERTY_DATA)
                       VALUES (@SKINID,@VERSION,@NODEID,@NODEPROPERTYDATA)";

                if (skinNodes != null)
                {
                    foreach (SkinNodeEntity skinNodeEntity in skinNodes)
                    {
                        // This accessor is used for both the node insert and the version cleanup
                        // delete at the end of the same iteration.
                        DatabaseAccessor dbAccessor1 = new DatabaseAccessor(MainDBConnectionString);
                        dbCmd = dbAccessor1.GetSqlStringCommand(strSql);

                        //this is moved to the separate tables
                        ActivityResources resources = null;
                        // The resources are copied out and then cleared on the caller's entity, so
                        // the XML in NODE_PROPERTY_DATA leaves them out. After this method
                        // returns, each entity that had resources keeps Resources as null.
                        if (skinNodeEntity.Resources != null)
                        {
                            resources = new ActivityResources(skinNodeEntity.Resources);
                            skinNodeEntity.Resources = null; //not saved as part of skin node XML
                        }

                        dbAccessor1.AddInParameter(dbCmd, "@SKINID", DbType.Binary,
                                                   BinaryConverter.ConvertStringToByte(skinIdentity.Id));
                        dbAccessor1.AddInParameter(dbCmd, "@VERSION", DbType.Decimal, skinIdentity.Version);
                        dbAccessor1.AddInParameter(dbCmd, "@NODEID", DbType.Int16, skinNodeEntity.NodeID);
                        // The whole entity, minus its resources, is serialized into the
                        // NODE_PROPERTY_DATA column.
                        dbAccessor1.AddInParameter(dbCmd, "@NODEPROPERTYDATA", DbType.String,
                                                   XmlConverter.ConvertToXml(skinNodeEntity));
                        // The NODE_SKIN row is inserted before any escalation or resource rows for
                        // the same node.
                        dbAccessor1.ExecuteNonQuery(dbCmd);

                        // A new ActivityNode is built only to carry this node's id and triggers,
                        // because AddActivityDueDateEscalations takes an ActivityNode together
                        // with the ProcessData.
                        if (skinNodeEntity.ActivityTriggers != null)
                        {
                            ActivityNode activityNodeEntity = new ActivityNode();
                            activityNodeEntity.Identity.Id = skinNodeEntity.NodeID;
                            activityNodeEntity.DueDateTriggers = skinNodeEntity.ActivityTriggers;
                            activityCommonRepository.AddActivityDueDateEscalations(activityNodeEntity, processInfo);
                        }

                        // The resource rows follow a fixed order: static usable and required
                        // resources, then dynamic resources and activity info, then the same-as
                        // resource.
                        if (resources != null)
                        {
                            ActivityNode activityNodeEntity = new ActivityNode();
                            activityNodeEntity.Identity.Id = skinNodeEntity.NodeID;
                            // This depends on a new ActivityNode already having a Resources
                            // object. A null usable or required list leaves that object's default
                            // in place instead of overwriting it.
                            if (resources.UsableResources != null)
                            {
                                activityNodeEntity.Resources.UsableResources = resources.UsableResources;
                            }
                            if (resources.RequiredResources != null)
                            {
                                activityNodeEntity.Resources.RequiredResources = resources.RequiredResources;
                            }

                            activityCommonRepository.InsertActivityStaticResources(activityNodeEntity, processInfo);

                            // AdvanceWorkflowRules is set only after the static-resource insert,
                            // so that insert runs on a node without the rules, while the
                            // dynamic-resource and activity-info inserts see them.
                            activityNodeEntity.Resources.AdvanceWorkflowRules = resources.AdvanceWorkflowRules;
                            // These two calls are methods of this partial class and receive only
                            // the ProcessIdentity, not the server id.
                            InsertActivityDynamicResources(activityNodeEntity, processInfo.Identity);

                            InsertActivityInfo(activityNodeEntity, processInfo.Identity);

                            if (resources.SameAsResource != null)
                            {
                                // UsableResources is cleared before InsertSameAsResourceInfo, so
                                // that call sees only the same-as reference and not the usable
                                // list that was already stored above. Note that its argument order
                                // is (processInfo, node).
                                activityNodeEntity.Resources.UsableResources = null;
                                activityNodeEntity.Resources.SameAsResource = resources.SameAsResource;
                                activityCommonRepository.InsertSameAsResourceInfo(processInfo, activityNodeEntity);
                            }
                        }
                        //when we are saving the resources again, the variables from
                        //the resources are being added. so now delete them from
                        //DYN_RES_ACTIVITY_VARIABLE where SkinVersion < current version
                        string deleteSql =
                            "Delete from DYN_RES_ACTIVITY_VARIABLE where PROCESS_ID = @SkinId and VERSION < @Version and NODE_ID = @NodeId";
                        // This delete runs for every node, including nodes without resources. It
                        // removes only rows of older versions, keeping the current version and
                        // newer ones. For example, saving version 3 of a skin removes node 5's
                        // rows for versions 1 and 2.
                        dbCmd = dbAccessor1.GetSqlStringCommand(deleteSql);
                        dbAccessor1.AddInParameter(dbCmd, "@SkinId", DbType.Binary,
                                                   BinaryConverter.ConvertStringToByte(skinIdentity.Id));
                        dbAccessor1.AddInParameter(dbCmd, "@NodeId", DbType.Int16, skinNodeEntity.NodeID);
                        dbAccessor1.AddInParameter(dbCmd, "@Version", DbType.Decimal, skinIdentity.Version);
                        dbAccessor1.ExecuteNonQuery(dbCmd);
                    }
                }
            }
            catch (DbException databaseExp)
            {
                // A unique-constraint violation, as DatabaseAccessor detects it for SQL Server,
                // becomes a user exception; any other DbException becomes a system DatabaseError.
                // Exceptions that are not a DbException pass through unchanged.
                if (DatabaseAccessor.IsUniqueConstraintError(databaseExp, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UniqueConstraintError, databaseExp);
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, databaseExp);
            }
        }

        /// <summary>
        /// Stores embedded bp id associated with node helper information like item, status and source type to the DB.
        /// </summary>
        /// <param name="embeddedNode">EmbeddedProcessNode object containing information specific to the EmbeddedBusinessProcess 
        /// Node</param>
        public void AddEmbeddedProcessNode(EmbeddedProcessNode embeddedNode)
        {
            // This only updates an existing BP_NODE row. If no row matches the process id, version
            // and node id, nothing changes and no error is raised, because the affected-row count
            // is not checked.
            ArgumentValidator.ValidateForNotNull("EmbeddedProcessNode", embeddedNode);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                string strSql = @"UPDATE BP_NODE 
                               SET EMBEDDED_ITEM = @EmbeddedItem,
                               EMBEDDED_PROCESS_ID_VAR_ID  = @EmbeddedProcessIdVarId,
                               EMBEDDED_PROCESS_NAME_VAR_ID = @EmbeddedProcessNameVarId
						       WHERE PROCESS_ID = @ProcessId 
                               AND VERSION = @Version 
                               AND NODE_ID = @NodeId";
                DatabaseCommand dbCmd = dbAccessor.GetSqlStringCommand(strSql);
                // EMBEDDED_ITEM gets the embedded process id as a plain string, while the
                // ProcessId key below is converted to binary.
                dbAccessor.AddInParameter(dbCmd, "@EmbeddedItem", DbType.String, embeddedNode.ProcessIdentity.Id);

                // Every branch adds both variable parameters, so the SQL always has a value for
                // each. For a dynamic process, exactly one column is set: the id variable when it
                // is present with a non-empty id, otherwise the name variable. A static process
                // clears both.
                if (embeddedNode.IsDynamicProcess)
                {
                    if (embeddedNode.EmbeddedProcessIdVariable != null && !string.IsNullOrEmpty(embeddedNode.EmbeddedProcessIdVariable.Id))
                    {
                        dbAccessor.AddInParameter(dbCmd, "@EmbeddedProcessIdVarId", DbType.String, embeddedNode.EmbeddedProcessIdVariable.Id);
                        dbAccessor.AddInParameter(dbCmd, "@EmbeddedProcessNameVarId", DbType.String, DBNull.Value);

                    }
                    else
                    {
                        // Reaching this branch requires EmbeddedProcessNameVariable to be set,
                        // since its Id is read without a null check.
                        dbAccessor.AddInParameter(dbCmd, "@EmbeddedProcessNameVarId", DbType.String, embeddedNode.EmbeddedProcessNameVariable.Id);
                        dbAccessor.AddInParameter(dbCmd, "@EmbeddedProcessIdVarId", DbType.String, DBNull.Value);
                    }
                }
                else
                {
                    dbAccessor.AddInParameter(dbCmd, "@EmbeddedProcessIdVarId", DbType.String, DBNull.Value);
                    dbAccessor.AddInParameter(dbCmd, "@EmbeddedProcessNameVarId", DbType.String, DBNull.Value);
                }

                // The row key comes from the node's owning Process identity, while EMBEDDED_ITEM
                // above came from ProcessIdentity.
                dbAccessor.AddInParameter(dbCmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(embeddedNode.Process.Identity.Id));
                dbAccessor.AddInParameter(dbCmd, "@Version", DbType.Double, embeddedNode.Process.Identity.Version);
                dbAccessor.AddInParameter(dbCmd, "@NodeId", DbType.Int16, embeddedNode.Identity.Id);
                dbAccessor.ExecuteNonQuery(dbCmd);
            }
            catch (DbException databaseExp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, databaseExp);
            }
        }

        /// <summary>
        /// Asynchronous event process on event node is added to definition.
        /// </summary>
        /// <param name="eventDefinition"></param>
        /// <param name="eventProcessNodeMapping"></param>
        public void SaveEventProcessNode(EventDefinition eventDefinition, EventProcessNodeMapping eventProcessNodeMapping)
        {
            ArgumentValidator.ValidateForNotNull("eventDefinition", eventDefinition);
            ArgumentValidator.ValidateForNotNull("eventProcessNodeMapping", eventProcessNodeMapping);

            try
            {
                string strSql = @" INSERT INTO EVENT_PROCESS_NODE
                                        (ID, EVENT_ID, PROCESS_ID, NODE_ID, VERSION, STATE_IDENTIFIER_VAR_ID)
                                    VALUES
                                        (@Id, @EventDefnId, @ProcessId, @NodeId, @Version, @StateID)";

                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand dbCmd = dbAccessor.GetSqlStringCommand(strSql);

                // A new GUID becomes the mapping row's id. It is written back to the mapping only
                // after the insert succeeds.
                string guid = BinaryConverter.GenerateGuid();
                dbAccessor.AddInParameter(dbCmd, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(guid));
                dbAccessor.AddInParameter(dbCmd, "@EventDefnId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinition.Id));

                dbAccessor.AddInParameter(dbCmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventProcessNodeMapping.ProcessId));
                dbAccessor.AddInParameter(dbCmd, "@Version", DbType.Double, eventProcessNodeMapping.Version);
                dbAccessor.AddInParameter(dbCmd, "@NodeId", DbType.Int16, eventProcessNodeMapping.NodeId);
                // A null or empty state variable id is stored as NULL.
                if (!string.IsNullOrEmpty(eventProcessNodeMapping.StateEventIdVar))
                {
                    dbAccessor.AddInParameter(dbCmd, "@StateID", DbType.String, eventProcessNodeMapping.StateEventIdVar);
                }
                else
                {
                    dbAccessor.AddInParameter(dbCmd, "@StateID", DbType.String, DBNull.Value);
                }
                dbAccessor.ExecuteNonQuery(dbCmd);
                // The Id has to be assigned before the runtime settings are saved, because
                // AddEventProcessData uses this Id as MAPPED_EVENT_PROCESS_ID for the data rows.
                eventProcessNodeMapping.Id = guid;

                // This runs after the mapping row exists, keyed by the node id. A DbException
                // raised inside it is wrapped by the catch below like one from the insert.
                UpdateProcessNodeRuntimeSettings(eventProcessNodeMapping.NodeId, eventProcessNodeMapping);
            }
            catch (DbException databaseExp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, databaseExp);
            }
        }

        /// <summary>
        /// Asynchronous event process data for runtime settings on event node is added to mapping table.
        /// </summary>
        /// <param name="eventProcessNodeMapping"></param>
        /// <param name="eventProcessDataMapping"></param>
        private void AddEventProcessData(EventProcessNodeMapping eventProcessNodeMapping,
            EventProcessDataMapping eventProcessDataMapping)
        {
            // Precondition: eventProcessNodeMapping.Id must already hold the GUID assigned in
            // SaveEventProcessNode, since it links each data row to its mapping.
            ArgumentValidator.ValidateForNotNull("eventProcessNodeMapping", eventProcessNodeMapping);
            ArgumentValidator.ValidateForNotNull("eventProcessDataMapping", eventProcessDataMapping);

            try
            {
                string strSql = @" INSERT INTO EVENT_PROCESS_DATA
                                    (ID, MAPPED_EVENT_PROCESS_ID, DATA_ID, FORM_FIELD_ID, VARIABLE_ID)
                                VALUES
                                    (@Id, @MappedEventProcId, @DataId, @FormFldId, @VariableId)";

                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand dbCmd = dbAccessor.GetSqlStringCommand(strSql);

                var guid = BinaryConverter.GenerateGuid();
                dbAccessor.AddInParameter(dbCmd, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(guid));
                dbAccessor.AddInParameter(dbCmd, "@MappedEventProcId", DbType.Binary,
                    BinaryConverter.ConvertStringToByte(eventProcessNodeMapping.Id));
                // EventDataId is always converted and written. The form field and variable targets
                // below are each optional and become NULL when empty, so a row may name a form
                // field, a variable, both or neither.
                dbAccessor.AddInParameter(dbCmd, "@DataId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventProcessDataMapping.EventDataId));
                if (!string.IsNullOrEmpty(eventProcessDataMapping.FormFieldId))
                {
                    // The form field id is stored as binary, while the variable id below is stored
                    // as a string.
                    dbAccessor.AddInParameter(dbCmd, "@FormFldId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventProcessDataMapping.FormFieldId));
                }
                else
                {
                    dbAccessor.AddInParameter(dbCmd, "@FormFldId", DbType.Binary, DBNull.Value);
                }
                if (!string.IsNullOrEmpty(eventProcessDataMapping.VariableId))
                {
                    dbAccessor.AddInParameter(dbCmd, "@VariableId", DbType.String,
                        eventProcessDataMapping.VariableId);
                }
                else
                {
                    dbAccessor.AddInParameter(dbCmd, "@VariableId", DbType.String, DBNull.Value);
                }

                dbAccessor.ExecuteNonQuery(dbCmd);
                // The new row id is written back to the data mapping only after a successful
                // insert.
                eventProcessDataMapping.Id = guid;
            }
            catch (DbException databaseExp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, databaseExp);
            }
        }
        #endregion INodeRepository Members

        #region Digital Assistant
        /// <summary>
        /// Saves a collection of input variable and output variable into ACTIVITY_RULE_INPUT table
        /// </summary>
        /// <param name="activityNode"></param>
        /// <param name="variableStore"></param>
        public void AddDigitalAssistantMappingReferences(ActivityNode activityNode, VariableStore variableStore)
        {
            // Both arguments must be non-null. Beyond that, the method writes nothing unless the
            // rule data, its rule id and its variable mapping are all present.
            ArgumentValidator.ValidateForNotNull("activityNode", activityNode);
            ArgumentValidator.ValidateForNotNull("variableStore", variableStore);
            // Nothing is recorded unless a rule id and a variable mapping are set.
            if (activityNode.DigitalAssistantRuleData != null && activityNode.DigitalAssistantRuleData.DigitalAssistantRuleId != null && activityNode.DigitalAssistantRuleData.VariableMapping != null)
            {
                // This collects the source variables of the input and output mappings that the
                // store's process variables do not contain. AddUnique keeps one entry per
                // identity. For example, inputs A (a process variable) and B (not one), plus
                // output B, yield the collection {B}.
                VariableIdentityCollection sourceMappingIdentityCollection = new VariableIdentityCollection();

                // Mappings whose source variable id is null or empty are skipped.
                activityNode.DigitalAssistantRuleData.VariableMapping.InputVariableMappings.ForEach(variableMapping =>
                {
                    if (!string.IsNullOrEmpty(variableMapping.SourceVariable.Identity.Id))
                    {
                        bool isPresent = false;
                        if (variableStore.ProcessVariables.FindVariable(variableMapping.SourceVariable.Identity.Id) != null)
                            isPresent = true;
                        if (!isPresent)
                            sourceMappingIdentityCollection.AddUnique(variableMapping.SourceVariable.Identity);
                    }
                });

                // The output mappings go through the same test as the inputs and feed the same
                // collection, so a variable used on both sides is recorded once.
                activityNode.DigitalAssistantRuleData.VariableMapping.OutputVariableMappings.ForEach(variableMapping =>
                {
                    if (!string.IsNullOrEmpty(variableMapping.SourceVariable.Identity.Id))
                    {
                        bool isPresent = false;
                        if (variableStore.ProcessVariables.FindVariable(variableMapping.SourceVariable.Identity.Id) != null)
                            isPresent = true;
                        if (!isPresent)
                            sourceMappingIdentityCollection.AddUnique(variableMapping.SourceVariable.Identity);
                    }
                });

                // When every mapped source is a process variable or has an empty id, no rows are
                // written.
                if (sourceMappingIdentityCollection.Count > 0)
                {
                    // The identities are turned into Variable objects, and
                    // variableStore.UpdateVariableBaseType is applied to each one before the
                    // insert, because the helper writes variable.BaseVariableType into
                    // BASE_VARIABLE_TYPE.
                    VariableCollection variables = sourceMappingIdentityCollection.ConvertToVariableCollection();
                    foreach (Variable variable in variables)
                    {
                        variableStore.UpdateVariableBaseType(variable);
                    }
                    AddReferencesToActivityRuleInput(variables,
                            activityNode.Process.Identity,
                            activityNode.Identity,
                            RuleEditorType.DigitalAssistant);
                }
            }
        }

        /// <summary>
        /// Stores a collection of variables used in decision node to the ACTIVITY_RULE_INPUT table.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="variableStore"></param>
        public void AddBranchingRuleVariableReferences(Node node, VariableStore variableStore)
        {
            ArgumentValidator.ValidateForNotNull("node", node);
            ArgumentValidator.ValidateForNotNull("variableStore", variableStore);
            if (node.BranchingRules != null && node.BranchingRules.Rules != null)
            {
                // References from all rules' condition text are merged with AddUniqueRange, so a
                // variable that several rules use gives one row. Unlike the precondition and
                // digital assistant paths, UpdateVariableBaseType is not called here.
                var variablesUsedCondition = new VariableCollection();
                foreach (var branchingRule in node.BranchingRules.Rules)
                {
                    var tempVarColl = variableStore.GetConditionTextReferences(branchingRule.ConditionText);
                    variablesUsedCondition.AddUniqueRange(tempVarColl);
                }

                // The rows are written under RuleEditorType.BranchingRule for this node. If no
                // condition references a variable, the helper writes nothing.
                AddReferencesToActivityRuleInput(variablesUsedCondition, node.Process.Identity,
                                                    node.Identity, RuleEditorType.BranchingRule);
            }
        }
        #endregion

        #region Private Methods and Helpers
        /// <summary>
        /// Stores a collection of variables used in adding Exit Condition to the ACTIVITY_RULE_INPUT table.
        /// </summary>
        /// <param name="activityNode"></param>
        /// <param name="variableStore"></param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required for upgarde")]
        public void AddRuleVariableReferences(ActivityNode activityNode, VariableStore variableStore, Boolean isUpgrade = false)
        {
            ArgumentValidator.ValidateForNotNull("activityNode", activityNode);
            ArgumentValidator.ValidateForNotNull("variableStore", variableStore);

            // Resources is read without a null check, so the activity node must always have a
            // Resources object.
            if ((activityNode.Resources.AdvanceWorkflowRules != null)
                && (activityNode.Resources.AdvanceWorkflowRules.ExitCondition != null))
            {
                // Exit condition references are stored under RuleEditorType.ExitCondition without
                // UpdateVariableBaseType being applied to them.
                var variablesUsedCondition = variableStore.GetConditionTextReferences(activityNode.Resources.AdvanceWorkflowRules.ExitCondition);

                AddReferencesToActivityRuleInput(
                    variablesUsedCondition,
                    activityNode.Process.Identity,
                    activityNode.Identity,
                    RuleEditorType.ExitCondition);
            }
            // When isUpgrade is true, precondition references are skipped entirely, while the exit
            // condition above is still recorded. Blank or whitespace-only precondition text is
            // also skipped.
            if (!isUpgrade && !string.IsNullOrWhiteSpace(activityNode.PreconditionText))
            {
                var variablesUsedCondition = variableStore.GetConditionTextReferences(activityNode.PreconditionText);
                // This check mainly skips the UpdateVariableBaseType loop; the helper performs the
                // same empty check itself.
                if (variablesUsedCondition.Count > 0)
                {
                    foreach (Variable variable in variablesUsedCondition)
                    {
                        variableStore.UpdateVariableBaseType(variable);
                    }

                    AddReferencesToActivityRuleInput(
                    variablesUsedCondition,
                    activityNode.Process.Identity,
                    activityNode.Identity,
                    RuleEditorType.Precondition);
                }
            }

        }

        /// <summary>
        /// Inserts one ACTIVITY_RULE_INPUT row per variable, each with its own accessor and
        /// command. RULE_TYPE holds the RuleEditorType as Int16, which keeps the references of a
        /// node's different rule kinds apart. An empty collection writes nothing. A DbException on
        /// any variable stops the loop and is rethrown as a system DatabaseError.
        /// </summary>
        private void AddReferencesToActivityRuleInput(VariableCollection variablesUsedCondition,
                    ProcessIdentity processIdentity, NodeIdentity nodeIdentity, RuleEditorType ruleEditorType)
        {
            if (variablesUsedCondition.Count > 0)
            {
                foreach (Variable variable in variablesUsedCondition)
                {
                    try
                    {
                        string strSql = @"INSERT INTO ACTIVITY_RULE_INPUT
                                        (PROCESS_ID, VERSION, NODE_ID, RULE_TYPE, RULE_INPUT_ID, BASE_VARIABLE_TYPE)
                                       VALUES
                                        (@ProcessId, @Version, @NodeId, @RuleType, @VariableId,@BaseVariableType)";

                        DatabaseAccessor DBAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                        DatabaseCommand dbCommand = DBAccessor.GetSqlStringCommand(strSql);
                        DBAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary,
                                BinaryConverter.ConvertStringToByte(processIdentity.Id));
                        DBAccessor.AddInParameter(dbCommand, "@Version", DbType.Double, processIdentity.Version);
                        DBAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeIdentity.Id);
                        DBAccessor.AddInParameter(dbCommand, "@RuleType", DbType.Int16, ruleEditorType);
                        DBAccessor.AddInParameter(dbCommand, "@VariableId", DbType.String, variable.Identity.Id);
                        DBAccessor.AddInParameter(dbCommand, "@BaseVariableType", DbType.Int16, variable.BaseVariableType);

                        DBAccessor.ExecuteNonQuery(dbCommand);
                    }
                    catch (DbException databaseExp)
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, databaseExp);
                    }
                }
            }
        }

        /// <summary>
        /// Stores output variables that are used as conditions in DecisionNode. 
        /// </summary>
        /// <param name="decisionNode"></param>
        private void AddConditionVariables(DecisionNode decisionNode)
        {
            // Saves the decision node's InputVariables through ActivityCommonRepository with
            // direction Input, starting the display sequence at 1. Nothing is written when the
            // list is empty, but the list itself must not be null, since Count is read directly.
            ArgumentValidator.ValidateForNotNull("decisionNode", decisionNode);

            try
            {
                Int16 variableDisplaySequence = 1;
                if (decisionNode.InputVariables.Count > 0)
                {
                    ActivityCommonRepository activityCommonRepository = new ActivityCommonRepository();
                    activityCommonRepository.AddActivityVariables(decisionNode.Process.Identity, decisionNode.Identity.Id, VariableInputOutput.Input, decisionNode.InputVariables, variableDisplaySequence);
                }
            }
            catch (DbException databaseExp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, databaseExp);
            }
        }

        /// <summary>
        /// Stores duedate escalations set on ActivityNode to ACTIVITY_DUEDATE_ESCALATION table.
        /// </summary>
        /// <param name="activityNode"></param>
        private void AddActivityDueDateTriggers(ActivityNode activityNode)
        {
            // Inserts one ACTIVITY_DUEDATE_ESCALATIONS row per due date trigger, each on its own
            // accessor. DueDateTriggers must not be null, and an empty collection writes nothing.
            ArgumentValidator.ValidateForNotNull("activityNode", activityNode);

            try
            {
                foreach (Trigger triggerObj in activityNode.DueDateTriggers)
                {
                    string strSql = @" INSERT INTO ACTIVITY_DUEDATE_ESCALATIONS
                                        (PROCESS_ID, VERSION, NODE_ID, NODE_ESCALATION_ID, 
                                        ESCALATION_TIME_IN_SECONDS, EXCEPTION_MAP_ID, ALERT_TASK_DATA)
				    				VALUES 
                                        (@ProcessId, @Version, @NodeId, @EscalationId, 
										@EscalationTime, @ExceptionMapId, @AlertTaskData)";

                    DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                    DatabaseCommand dbCmd = dbAccessor.GetSqlStringCommand(strSql);

                    dbAccessor.AddInParameter(dbCmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(activityNode.Process.Identity.Id));
                    dbAccessor.AddInParameter(dbCmd, "@Version", DbType.Double, activityNode.Process.Identity.Version);
                    dbAccessor.AddInParameter(dbCmd, "@NodeId", DbType.Int16, activityNode.Identity.Id);
                    dbAccessor.AddInParameter(dbCmd, "@EscalationId", DbType.Int16, triggerObj.Identity.Id);
                    // The duration's Negative flag is passed to ConvertIntoSeconds, so the stored
                    // seconds follow the sign that method computes. The result must fit in Int32.
                    Int32 escalationTimeInSecs = Duration.ConvertIntoSeconds(triggerObj.TargetDuration, triggerObj.TargetDuration.Negative);
                    dbAccessor.AddInParameter(dbCmd, "@EscalationTime", DbType.Int32, escalationTimeInSecs);

                    // A missing exception map, or one with an empty id, is stored as NULL.
                    if (triggerObj.ExceptionMap != null)
                    {
                        if (!string.IsNullOrEmpty(triggerObj.ExceptionMap.Id))
                        {
                            dbAccessor.AddInParameter(dbCmd, "@ExceptionMapId", DbType.Binary, BinaryConverter.ConvertStringToByte(triggerObj.ExceptionMap.Id));
                        }
                        else
                        {
                            dbAccessor.AddInParameter(dbCmd, "@ExceptionMapId", DbType.Binary, DBNull.Value);
                        }
                    }
                    else
                    {
                        dbAccessor.AddInParameter(dbCmd, "@ExceptionMapId", DbType.Binary, DBNull.Value);
                    }

                    // Alert task XML is stored only when the alert has a task name, given directly
                    // or through a variable, and also a resource, given directly or through a
                    // variable. For example, TaskName set but both ResourceId and ResourceVarId
                    // empty stores NULL.
                    if (triggerObj.AlertTaskDetails != null && ((!string.IsNullOrEmpty(triggerObj.AlertTaskDetails.TaskName) || !string.IsNullOrEmpty(triggerObj.AlertTaskDetails.TaskNameVarId)) && (!string.IsNullOrEmpty(triggerObj.AlertTaskDetails.ResourceId) || !string.IsNullOrEmpty(triggerObj.AlertTaskDetails.ResourceVarId))))
                    {
                        dbAccessor.AddInParameter(dbCmd, "@AlertTaskData", DbType.String, XmlConverter.ConvertToXml(triggerObj.AlertTaskDetails));
                    }
                    else
                    {
                        dbAccessor.AddInParameter(dbCmd, "@AlertTaskData", DbType.String, DBNull.Value);
                    }

                    dbAccessor.ExecuteNonQuery(dbCmd);
                }
            }
            catch (DbException databaseExp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, databaseExp);
            }
        }

        /// <summary>
        /// Overrides the automatic setting to true if nodetype is a Capture Activity, and to false for auto, gateway and embedded nodes.
        /// </summary>
        ///<param name="nodeType"></param>
        ///<param name="currentAutomaticValue"></param>
        ///<returns> processnode's automatic value.</returns>
        private Boolean OverrideAutomaticSettingForCaptureActivities(NodeType nodeType, Boolean currentAutomaticValue)
        {
            // Returns true for the three capture activity types and false for auto start, auto
            // end, parallel gateway and embedded process nodes, whatever the incoming value. Every
            // other type keeps currentAutomaticValue. For example, FormCaptureActivity with false
            // gives true, and ParallelGateway with true gives false.
            Boolean automatic = currentAutomaticValue;
            switch (nodeType)
            {
                case NodeType.FormCaptureActivity:
                case NodeType.DocumentCaptureActivity:
                case NodeType.DataCaptureActivity:
                    {
                        automatic = true;
                        break;
                    }
                case NodeType.AutoEndActivity:
                case NodeType.AutoStartActivity:
                case NodeType.ParallelGateway:
                case NodeType.EmbeddedProcessNode:
                    {
                        automatic = false;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            return automatic;
        }
        #endregion Private Methods and Helpers
    }
}
