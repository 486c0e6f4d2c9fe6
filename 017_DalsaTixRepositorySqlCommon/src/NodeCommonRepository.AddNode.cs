/*
 * Writes process nodes and their type-specific details to SQL Server tables, and updates a few
 * stored activity and node settings. AddNode inserts the shared BP_NODE row. It merges freshly
 * derived runtime flags into those already stored for the node, then hands destinations,
 * dependants, branching rules and origin states to helpers. AddActivityNode and AddDecisionNode
 * write the activity and decision records directly or through helpers; AddActivityNode also calls
 * UpdateActivityNodeExtraData to patch the BP_NODE row and saves business-event mappings. Each
 * method builds parameterized commands on a new DatabaseAccessor for the main connection and wraps
 * any DbException as a DATA_ACCESS_EXCEPTION system exception, while user exceptions pass through
 * unchanged.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;

using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using modelstates = DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Variables;

using modelbe = DalsaTix.Core.Model.BusinessEvents;


namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Description: This class handles all activities (read/write/delete) that are related to updating nodes
    /// </summary>
    public partial class NodeCommonRepository : BaseRepository, INodeRepository
    {
        #region Private Methods

        /// <summary>
        /// This method validates whether the Is Branch and Record Gate Changes were not changed after the last time
        /// the process was modified when trying to update resource settings for an activity.
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="activityNode">Activity Node being updated with the resource settings.</param>
        private void ValidateExistingActivityForResourcesUpdate(ProcessIdentity processIdentity, ActivityNode activityNode)
        {
            // The two user exceptions thrown inside this try are not DbException, so they leave
            // the method as they are instead of being wrapped as data-access errors.
            try
            {
                // Matches the exact process version, so an activity stored only under another
                // version counts as not found and raises the second user exception below.
                string cmdText = @"SELECT ACTIVITY.ACTIVITY_TYPE, ACTIVITY.AUTOMATIC FROM ACTIVITY WHERE ACTIVITY.PROCESS_ID =  @ProcessId AND ACTIVITY.NODE_ID = @NodeId AND ACTIVITY.VERSION = @Version";

                // A new accessor is built per call from the main connection string; nothing is
                // shared between the methods of this class except that string.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(cmdText);
                // Process IDs are strings in the model but binary in the tables, so every query in
                // this class converts them with BinaryConverter before binding.
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, activityNode.Identity.Id);
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {

                    if (reader.Read())
                    {
                        // The stored ACTIVITY_TYPE holds activity-type codes, so the node's
                        // NodeType is first mapped through GetActivityTypeFromNodeType and both
                        // sides are compared as Int16 values.
                        short activityType = Convert.ToInt16(Enums.GetActivityTypeFromNodeType((short)activityNode.NodeType), CultureInfo.InvariantCulture);
                        short storeActivityType = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);

                        // The node's Automatic value and the stored AUTOMATIC column are both
                        // reduced to Int16 so they can be compared numerically.
                        short activityIsAutomatic = System.Convert.ToInt16(activityNode.Automatic, CultureInfo.InvariantCulture);
                        short storeActivityIsAutomatic = System.Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        // Example: the row holds type 2 and automatic 0 while the node maps to
                        // type 2 with automatic 1; the second test differs, so the resource update
                        // is refused with a user error.
                        if (activityType != storeActivityType || activityIsAutomatic != storeActivityIsAutomatic)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.NODE_UPDATE_ACTIVITY_AFTER_PROCESS_MODIFIED);
                        }
                    }
                    else
                    {
                        // A missing row is treated as a user error rather than letting the
                        // resource update go ahead against an activity that is not stored.
                        throw ExceptionHandler.CreateUserException(ErrorCode.NODE_UPDATE_FAILED_TO_OBTAIN_ACTIVITY);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_ACCESS_EXCEPTION, ex);
            }
        }

        /// <summary>
        /// This method update node info for an activity node.
        /// </summary>
        /// <param name="activityNode">Activity Node being updated with the resource settings.</param>
        /// <param name="processIdentity">Process Identity</param>
        private void UpdateActivityResourceInfo(ActivityNode activityNode, ProcessIdentity processIdentity)
        {
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);

                // Only USE_PREVIOUS_USER changes; the row is found by process ID, version and node
                // ID, and the affected-row count is not checked, so zero matches pass silently.
                string cmdText = "UPDATE ACTIVITY SET USE_PREVIOUS_USER = @UsePreviousItem WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(cmdText);
                // The column holds 1 when the resources name a same-as resource and 0 otherwise;
                // AddActivityNode calls AddActivitySameAsResourceInfo under the same non-null
                // test.
                short usePreviousItem = 0;

                if (activityNode.Resources.SameAsResource != null)
                {
                    usePreviousItem = 1;
                }

                dbAccessor.AddInParameter(dbCommand, "@UsePreviousItem", DbType.Int16, usePreviousItem);
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, activityNode.Identity.Id);
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);

                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_ACCESS_EXCEPTION, ex);
            }
        }

        /// <summary>
        /// This method update node info for an activity node.
        /// </summary>
        /// <param name="nodeId">Process Identity</param>
        /// <param name="eventProcessNodeMapping">Event Process Node Mapping</param>
        private void UpdateProcessNodeRuntimeSettings(Int16 nodeId, modelbe.EventProcessNodeMapping eventProcessNodeMapping)
        {
            ArgumentValidator.ValidateForNotNull("nodeId", nodeId);
            ArgumentValidator.ValidateForNotNull("eventProcessNodeMapping", eventProcessNodeMapping);

            try
            {
                // Retrieve the runtime settings from BP_NODE table
                string cmdText = @" SELECT RUNTIME_SETTINGS, VERSION
                                FROM BP_NODE 
                                WHERE PROCESS_ID = @ProcessId AND NODE_ID = @NodeId 
                                    AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId)";

                // The subquery takes the highest version in BUSINESS_PROCESS, so only the node row
                // of the latest process version is read and possibly updated.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(cmdText);

                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventProcessNodeMapping.ProcessId));
                dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);

                // Defaults for when no row is found: no flags and version 0, so the update below
                // runs only if the mapping's Version is also 0.
                NodeRuntimeSettings nodeRuntimeSettings = NodeRuntimeSettings.None;
                double eventProcessNodeMappingVersion = (double)0.0;

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        // RUNTIME_SETTINGS is read as Int16 and cast to the flags enum, which
                        // keeps every stored bit, named or not.
                        nodeRuntimeSettings = (NodeRuntimeSettings)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        eventProcessNodeMappingVersion = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                }

                // The flag is written at most once per node version: if it is already set, or the
                // mapping points at a version other than the latest, nothing is written.
                if (!nodeRuntimeSettings.HasFlag(NodeRuntimeSettings.AVAILABLE_EVENT_PROCESSED)
                    && eventProcessNodeMapping.Version == eventProcessNodeMappingVersion)
                {
                    // The flag is known to be clear here, so adding its value gives the same
                    // result as a bitwise OR; every other stored bit stays as it was.
                    int iNodeRuntimeSettings = (int)nodeRuntimeSettings + (int)NodeRuntimeSettings.AVAILABLE_EVENT_PROCESSED;
                    cmdText = @"UPDATE BP_NODE 
                            SET RUNTIME_SETTINGS = @RuntimeSettings 
                            WHERE PROCESS_ID = @ProcessId AND NODE_ID = @NodeId
                                AND VERSION = @Version";

                    // The SELECT command is not reused; a new accessor and command carry the
                    // UPDATE with its own parameter set.
                    dbAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);
                    dbCommand = dbAccessor.GetSqlStringCommand(cmdText);

                    dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventProcessNodeMapping.ProcessId));
                    dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);
                    dbAccessor.AddInParameter(dbCommand, "@RuntimeSettings", DbType.Int16, (Int16)iNodeRuntimeSettings);
                    // The version read from the row is bound, so the update targets the same row
                    // whose flags were just read.
                    dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Double, eventProcessNodeMappingVersion);

                    dbAccessor.ExecuteNonQuery(dbCommand);

                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_ACCESS_EXCEPTION, ex);
            }
        }

        /// <summary>
        /// UpdateActivityNodeExtraData: This function will update the extra activity details.
        /// </summary>
        /// <param name="activityNode">ActivityNode  being saved</param>
        private void UpdateActivityNodeExtraData(ActivityNode activityNode)
        {
            ArgumentValidator.ValidateForNotNull("activityNode", activityNode);

            try
            {
                // Patches the milestone due-date columns and the embedded item, and rewrites
                // NODE_TYPE, on one node's BP_NODE row for one process version.
                string cmdText = @" UPDATE BP_NODE 
                                SET MILESTONE_DUE_DATE = @MilestoneDueDate, 
							        MILESTONE_DUE_DATE_SCOPE = @MilestoneDueDateScope,
							        EMBEDDED_ITEM = @EmbeddedItem, 
							        NODE_TYPE = @NodeType  
							        WHERE PROCESS_ID = @ProcessID AND VERSION = @Version AND NODE_ID = @NodeId";

                DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(cmdText);

                // LagDuration is read without a check, so it must be non-null; the milestone's
                // name and scope are stored together, or both as NULL when there is no milestone.
                if (activityNode.LagDuration.Milestone != null)
                {
                    dbAccessor.AddInParameter(dbCommand, "@MilestoneDueDate", DbType.String, activityNode.LagDuration.Milestone.Identity.Name);
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@MilestoneDueDate", DbType.String, DBNull.Value);
                }

                if (activityNode.LagDuration.Milestone != null)
                {
                    dbAccessor.AddInParameter(dbCommand, "@MilestoneDueDateScope", DbType.Int16, activityNode.LagDuration.Milestone.Scope);
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@MilestoneDueDateScope", DbType.Int16, DBNull.Value);
                }
                // A library item stores its own name as the embedded item and the Library node
                // type; any other activity stores an empty string, not NULL, plus the type from
                // GetTaldeRoNodeTypeFromNodeType.
                if (activityNode.IsLibraryItem)
                {
                    dbAccessor.AddInParameter(dbCommand, "@EmbeddedItem", DbType.String, activityNode.Identity.Name);
                    dbAccessor.AddInParameter(dbCommand, "@NodeType", DbType.Int16, (int)NodeType.Library);

                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@EmbeddedItem", DbType.String, String.Empty);
                    dbAccessor.AddInParameter(dbCommand, "@NodeType", DbType.Int16, (int)(Enums.GetTaldeRoNodeTypeFromNodeType(activityNode.Identity.NodeType)));
                }

                // The node's Process and its Identity are read without checks, so both must be set
                // before this is called.
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(activityNode.Process.Identity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Double, activityNode.Process.Identity.Version);
                dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, activityNode.Identity.Id);

                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_ACCESS_EXCEPTION, ex);
            }
        }
        #endregion Private Methods

        #region Public Methods
        /// <summary>
        /// This function will save a new Node.
        /// </summary>
        /// <param name="node">Node being saved</param>
        /// <returns> Node Identity </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
                Justification = "Needed")]
        public NodeIdentity AddNode(Node node)
        {
            ArgumentValidator.ValidateForNotNull("node", node);
            try
            {
                // When the process already has an ID, the flags stored for the latest version of
                // this node are loaded first, so flags not rebuilt below carry over into the new
                // row. Without an ID, the node's own RuntimeSettings are used as they are.
                if (!String.IsNullOrEmpty(node.Process.Identity.Id))
                {
                    node.RuntimeSettings = GetLatestRuntimeSettingsForNode(node.Process.Identity, node.Identity);
                }

                // Inserts one row for this node in this process version. Several nullable
                // name-and-scope pairs below are written as NULL together when the name is
                // missing.
                string cmdText = @" INSERT INTO BP_NODE 
                                    (PROCESS_ID, VERSION, NODE_ID, EMBEDDED_ITEM, NODE_TYPE, TITLE_POS_NO, 
                                    START_NODE_STATUS, ACTIVATION, STATE, NODE_ORDER, COMBINED_ACTIVITY_TYPE, 
                                    DESIGN_TIME_SETTINGS, MILESTONE_PENDING, MILESTONE_PENDING_SCOPE, 
							        MILESTONE_COMPLETED, MILESTONE_COMPLETED_SCOPE, EVENT_PENDING, 
							        EVENT_PENDING_SCOPE, EVENT_COMPLETED, EVENT_COMPLETED_SCOPE,
							        BRANCHING_DEF_NODE_ID, STATE_SCOPE, RUNTIME_SETTINGS)
			    			        VALUES 
                                    (@ProcessId, @Version, @NodeId, @EmbeddedItem, @NodeType, @TitlePosNo, 
                                    @StartNodeStatus, @Activation, @State, @NodeOrder, @CombinedActivityType, 
                                    @DesignTimeSettings, @MilestonePending, @MilestonePendingScope, 
							        @MilestoneCompleted, @MilestoneCompletedScope, @EventPending, 
                                    @EventPendingScope, @EventCompleted, @EventCompletedScope,
							        @BranchingDefNodeID, @StateScope, @RuntimeSettings)";

                // Every value in the INSERT is bound as a parameter on this one command before it
                // is executed once.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(cmdText);

                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(node.Process.Identity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Double, node.Process.Identity.Version);
                dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, node.Identity.Id);
                dbAccessor.AddInParameter(dbCommand, "@EmbeddedItem", DbType.String, node.EmbeddedName);

                // Only dynamic embedded processes bind the variable parameters. The ID variable is
                // used when it has a non-empty Id; otherwise the name variable is bound, and it
                // must then be non-null. Non-embedded nodes bind both as NULL, and a non-dynamic
                // embedded node binds neither.
                if (node.NodeType == NodeType.EmbeddedProcess)
                {
                    EmbeddedProcessNode embeddedProcessNode = node as EmbeddedProcessNode;

                    if (embeddedProcessNode != null && embeddedProcessNode.IsDynamicProcess)
                    {
                        if (embeddedProcessNode.EmbeddedProcessIdVariable != null &&
                            !String.IsNullOrEmpty(embeddedProcessNode.EmbeddedProcessIdVariable.Id))
                        {
                            dbAccessor.AddInParameter(dbCommand, "@EmbeddedProcessIdVarId", DbType.String,
                                embeddedProcessNode.EmbeddedProcessIdVariable.Id);
                            dbAccessor.AddInParameter(dbCommand, "@EmbeddedProcessNameVarId", DbType.String,
                                DBNull.Value);
                        }
                        else
                        {
                            dbAccessor.AddInParameter(dbCommand, "@EmbeddedProcessNameVarId", DbType.String,
                                embeddedProcessNode.EmbeddedProcessNameVariable.Id);
                            dbAccessor.AddInParameter(dbCommand, "@EmbeddedProcessIdVarId", DbType.String,
                                DBNull.Value);
                        }
                    }
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@EmbeddedProcessIdVarId", DbType.String, DBNull.Value);
                    dbAccessor.AddInParameter(dbCommand, "@EmbeddedProcessNameVarId", DbType.String, DBNull.Value);

                }

                dbAccessor.AddInParameter(dbCommand, "@NodeType", DbType.Int16, (int)(Enums.GetTaldeRoNodeTypeFromNodeType(node.Identity.NodeType)));
                dbAccessor.AddInParameter(dbCommand, "@TitlePosNo", DbType.Int16, 5);
                dbAccessor.AddInParameter(dbCommand, "@StartNodeStatus", DbType.Int16, node.IsAfterStartNode);
                dbAccessor.AddInParameter(dbCommand, "@Activation", DbType.Int16, node.ActivationProbability);

                // Example: states [A not default, B default, C default] store B and its scope,
                // because the loop stops at the first default with a non-empty name. If none
                // qualifies, or the list is empty, the state is NULL with Scope.Undefined.
                if (node.States.Count > 0)
                {
                    bool bDefaultStateSet = false;
                    foreach (modelstates.StateSummary state in node.States)
                    {
                        if (!String.IsNullOrEmpty(state.Identity.Name) && state.IsDefault)
                        {
                            bDefaultStateSet = true;
                            dbAccessor.AddInParameter(dbCommand, "@State", DbType.String, state.Identity.Name);
                            dbAccessor.AddInParameter(dbCommand, "@StateScope", DbType.Int16, state.Scope);

                            break;
                        }
                    }
                    if (!bDefaultStateSet)
                    {
                        dbAccessor.AddInParameter(dbCommand, "@State", DbType.String, DBNull.Value);
                        dbAccessor.AddInParameter(dbCommand, "@StateScope", DbType.Int16, (int)(Scope.Undefined));
                    }
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@State", DbType.String, DBNull.Value);
                    dbAccessor.AddInParameter(dbCommand, "@StateScope", DbType.Int16, (int)(Scope.Undefined));
                }

                dbAccessor.AddInParameter(dbCommand, "@NodeOrder", DbType.Int16, 0);
                // The combined activity type and the design-time XML are computed by the node
                // model; this method only stores them.
                dbAccessor.AddInParameter(dbCommand, "@CombinedActivityType", DbType.Int32, Node.GetCombinedActivityType(node));
                dbAccessor.AddInParameter(dbCommand, "@DesignTimeSettings", DbType.String, node.GetDesignTimeSettingsAsXML());

                // A milestone counts only when its name is non-empty; otherwise name and scope are
                // both NULL. The completed milestone and the two fire events below follow the same
                // rule.
                if (node.MilestoneAvailable != null && !String.IsNullOrEmpty(node.MilestoneAvailable.Identity.Name))
                {
                    dbAccessor.AddInParameter(dbCommand, "@MilestonePending", DbType.String, node.MilestoneAvailable.Identity.Name);
                    dbAccessor.AddInParameter(dbCommand, "@MilestonePendingScope", DbType.Int16, node.MilestoneAvailable.Scope);
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@MilestonePending", DbType.String, DBNull.Value);
                    dbAccessor.AddInParameter(dbCommand, "@MilestonePendingScope", DbType.Int16, DBNull.Value);
                }

                if (node.MilestoneCompleted != null && !String.IsNullOrEmpty(node.MilestoneCompleted.Identity.Name))
                {
                    dbAccessor.AddInParameter(dbCommand, "@MilestoneCompleted", DbType.String, node.MilestoneCompleted.Identity.Name);
                    dbAccessor.AddInParameter(dbCommand, "@MilestoneCompletedScope", DbType.Int16, node.MilestoneCompleted.Scope);
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@MilestoneCompleted", DbType.String, DBNull.Value);
                    dbAccessor.AddInParameter(dbCommand, "@MilestoneCompletedScope", DbType.Int16, DBNull.Value);
                }

                if (node.AvailableFireEvent != null && !String.IsNullOrEmpty(node.AvailableFireEvent.Name))
                {
                    dbAccessor.AddInParameter(dbCommand, "@EventPending", DbType.String, node.AvailableFireEvent.Name);
                    dbAccessor.AddInParameter(dbCommand, "@EventPendingScope", DbType.Int16, node.AvailableFireEvent.Scope);
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@EventPending", DbType.String, DBNull.Value);
                    dbAccessor.AddInParameter(dbCommand, "@EventPendingScope", DbType.Int16, DBNull.Value);
                }

                if (node.CompletedFireEvent != null && !String.IsNullOrEmpty(node.CompletedFireEvent.Name))
                {
                    dbAccessor.AddInParameter(dbCommand, "@EventCompleted", DbType.String, node.CompletedFireEvent.Name);
                    dbAccessor.AddInParameter(dbCommand, "@EventCompletedScope", DbType.Int16, node.CompletedFireEvent.Scope);
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@EventCompleted", DbType.String, DBNull.Value);
                    dbAccessor.AddInParameter(dbCommand, "@EventCompletedScope", DbType.Int16, DBNull.Value);
                }

                // When branching rules exist, their DefaultNode must be set, since its Id is read
                // directly; without rules the column is NULL.
                if (node.BranchingRules != null)
                {
                    dbAccessor.AddInParameter(dbCommand, "@BranchingDefNodeID", DbType.Int16, node.BranchingRules.DefaultNode.Id);
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@BranchingDefNodeID", DbType.Int16, DBNull.Value);
                }

                // The flags rebuilt below are cleared and then set again from the node's current
                // values, each with a bitwise OR so they combine; other stored flags are kept.
                node.RuntimeSettings &= ~((int)NodeRuntimeSettings.MULTIPLE_STATE_NODE
                    | (int)NodeRuntimeSettings.SCORING_EVALUATION_AVAILABLE
                    | (int)NodeRuntimeSettings.SCORING_EVALUATION_COMPLETED
                    | (int)NodeRuntimeSettings.BRANCHING_RULE_XOR);
                // Example: a node with three states, ShouldEvaluateScoreWhenCompleted true and no
                // branching rules ends with MULTIPLE_STATE_NODE and SCORING_EVALUATION_COMPLETED
                // set. The other two rebuilt flags stay clear, and any loaded flag outside those
                // four is unchanged.
                if (node.States.Count > 1)
                {
                    node.RuntimeSettings |= (int)NodeRuntimeSettings.MULTIPLE_STATE_NODE;
                }

                if (node.ShouldEvaluateScoreWhenAvailable)
                {
                    node.RuntimeSettings |= (int)NodeRuntimeSettings.SCORING_EVALUATION_AVAILABLE;
                }

                if (node.ShouldEvaluateScoreWhenCompleted)
                {
                    node.RuntimeSettings |= (int)NodeRuntimeSettings.SCORING_EVALUATION_COMPLETED;
                }

                // The XOR flag needs branching rules to be present, so a node without rules always
                // leaves it clear.
                if (node.BranchingRules != null && node.BranchingRules.BranchingRuleXor)
                {
                    node.RuntimeSettings |= (int)NodeRuntimeSettings.BRANCHING_RULE_XOR;
                }

                // The merged flags also stay on node.RuntimeSettings, so the caller's node holds
                // the value that was stored.
                dbAccessor.AddInParameter(dbCommand, "@RuntimeSettings", DbType.Int16, node.RuntimeSettings);

                // The child records below are written only after this insert succeeds; if it
                // throws, none of them run.
                dbAccessor.ExecuteNonQuery(dbCommand);

                AddNodeDestinations(node);

                AddNodeDependants(node);

                AddNodeBranchingRules(node);

                // Origin states are saved under the same more-than-one-state test that sets
                // MULTIPLE_STATE_NODE, so the flag and those rows stay in step.
                if (node.States.Count > 1)
                {
                    AddNodeOriginStates(node);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_ACCESS_EXCEPTION, ex);
            }

            // Returns the identity already on the node; the node ID comes from the caller and is
            // not generated by the insert.
            return node.Identity;

        }

        /// <summary>
        /// Adds the node information that is stored as a part of Activity Node.
        /// </summary>
        /// <param name="activityNode">Activity Node being saved</param>
        /// <returns>Node Identity</returns>
        public NodeIdentity AddActivityNode(ActivityNode activityNode)
        {
            ArgumentValidator.ValidateForNotNull("activityNode", activityNode);

            try
            {
                // The steps run in a fixed order, each through its own helper; if one throws, the
                // later ones are skipped.
                AddActivityNodeDetails(activityNode);

                AddActivityStaticResources(activityNode);

                AddActivityDynamicResources(activityNode);

                // The dynamic due date, same-as resource, notification and due-date triggers are
                // saved only when present. Static and dynamic resources, workflow rules and the
                // extra BP_NODE data are always written.
                if (activityNode.LagDuration.DynamicVariable != null)
                {
                    AddActivityDynamicDueDate(activityNode);
                }

                if (activityNode.Resources.SameAsResource != null)
                {
                    AddActivitySameAsResourceInfo(activityNode);
                }

                AddActivityAdvanceWorkflowRules(activityNode);

                // Requires the node's LagDuration and Process to be set, as
                // UpdateActivityNodeExtraData reads both without checks.
                UpdateActivityNodeExtraData(activityNode);

                if (activityNode.Notification != null)
                {
                    AddActivityNotification(activityNode);
                }

                if (activityNode.HasDueDateTriggers)
                {
                    AddActivityDueDateTriggers(activityNode);
                }

                #region Business Event

                // Saves each node mapping of each business event's definition, then each of that
                // mapping's data mappings. A null or empty event list skips the block, but
                // EventDefinition and NodeMappings themselves are iterated without null checks.
                if (activityNode.BusinessEvents != null && activityNode.BusinessEvents.Count > 0)
                {
                    foreach (modelbe.BusinessEvent businessEvent in activityNode.BusinessEvents)
                    {
                        foreach (modelbe.EventProcessNodeMapping eventProcessNodeMapping in businessEvent.EventDefinition.NodeMappings)
                        {
                            // update this for existing business event, as they are not setting the ProcessId, Version and NodeId from the Activity.
                            eventProcessNodeMapping.Version = activityNode.Process.Identity.Version;
                            eventProcessNodeMapping.ProcessId = activityNode.Process.Identity.Id;
                            eventProcessNodeMapping.ProcessName = activityNode.Process.Identity.Name;
                            eventProcessNodeMapping.NodeId = activityNode.Identity.Id;

                            // SaveEventProcessNode receives the mapping with the process and node
                            // fields already overwritten above, so it is stored against this
                            // activity and process version.
                            SaveEventProcessNode(businessEvent.EventDefinition, eventProcessNodeMapping);

                            // A mapping with no data mappings is still saved; only the data step
                            // is skipped.
                            if (eventProcessNodeMapping.DataMappings != null)
                            {
                                foreach (modelbe.EventProcessDataMapping eventProcessDataMapping in
                                    eventProcessNodeMapping.DataMappings)
                                {
                                    AddEventProcessData(eventProcessNodeMapping, eventProcessDataMapping);
                                }
                            }
                        }
                    }
                }

                #endregion Business Event

                #region Digital assistant phrases
                // Runs last for every activity node, after all other records have been written.
                this.AddOrUpdateDigitalAssistantMappings(activityNode);
                #endregion
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_ACCESS_EXCEPTION, ex);
            }

            return activityNode.Identity;
        }


        /// <summary>
        /// Adds the node information that is stored as a part of decision template.
        /// </summary>
        /// <param name="decisionNode">Decision Node being saved</param>
        /// <returns>Node Identity</returns>
        public NodeIdentity AddDecisionNode(DecisionNode decisionNode)
        {
            ArgumentValidator.ValidateForNotNull("decisionNode", decisionNode);
            try
            {
                // Writes one DECISION row for this process version and then, only if that
                // succeeds, its condition variables.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);
                string cmdText = @"INSERT INTO DECISION (PROCESS_ID, VERSION, NODE_ID,DECISION_NAME, STORE_VARIABLE_HISTORY, HELP_TEXT,TRUE_ID, DECISION_TEXT,CASE_SENSITIVE)
			    			VALUES (@PROCESSID, @VERSION, @NODEID,@DECISIONNAME, @STOREVARIABLEHISTORY, @HELPTEXT, @TRUEID, @DECISIONTEXT,@CASESENSITIVE)";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(cmdText);

                dbAccessor.AddInParameter(dbCommand, "@PROCESSID", DbType.Binary, BinaryConverter.ConvertStringToByte(decisionNode.Process.Identity.Id));
                dbAccessor.AddInParameter(dbCommand, "@VERSION", DbType.Decimal, decisionNode.Process.Identity.Version);
                dbAccessor.AddInParameter(dbCommand, "@NODEID", DbType.Int16, decisionNode.Identity.Id);
                dbAccessor.AddInParameter(dbCommand, "@DECISIONNAME", DbType.String, decisionNode.Identity.Name);

                // The variable-history option is stored as an Int16 of 1 or 0.
                if (decisionNode.TrackVariableChanges)
                {
                    dbAccessor.AddInParameter(dbCommand, "@STOREVARIABLEHISTORY", DbType.Int16, 1);
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@STOREVARIABLEHISTORY", DbType.Int16, 0);
                }

                // An empty or whitespace-only description is stored as NULL rather than as an
                // empty string.
                if (!String.IsNullOrWhiteSpace(decisionNode.Description))
                {
                    dbAccessor.AddInParameter(dbCommand, "@HELPTEXT", DbType.String, decisionNode.Description);
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@HELPTEXT", DbType.String, DBNull.Value);
                }

                // TruePath is read without a check, so it must be set before the node is saved.
                dbAccessor.AddInParameter(dbCommand, "@TRUEID", DbType.Int16, decisionNode.TruePath.Id);
                dbAccessor.AddInParameter(dbCommand, "@DECISIONTEXT", DbType.String, decisionNode.DecisionText);
                // CaseSensitive is converted to Int16 before storing, in the same way as the other
                // flag columns.
                dbAccessor.AddInParameter(dbCommand, "@CASESENSITIVE", DbType.Int16, Convert.ToInt16(decisionNode.CaseSensitive, CultureInfo.InvariantCulture));

                dbAccessor.ExecuteNonQuery(dbCommand);

                // Condition variables are added only after the DECISION row is inserted; a
                // DbException from either step is wrapped below.
                AddConditionVariables(decisionNode);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_ACCESS_EXCEPTION, ex);
            }
            // Returns the identity passed in on the node; the insert does not change it.
            return decisionNode.Identity;
        }
        #endregion Public Methods


    }
}
