/*
 * Loads node definitions from the database into node objects for one process version, which is
 * identified by a binary process id and a version number. GetNode runs a single query on BP_NODE
 * and copies its columns into a caller-supplied node. It then calls sibling loaders for branching
 * rules, destinations, dependants and origins. GetActivityNode adds activity data through other
 * loaders, and also through ActivityCommonRepository and the variable repository. GetDecisionNode
 * fills one decision node from the DECISION table, while GetDecisionNodesForProcess builds a new
 * decision node for each DECISION row of a process. All four methods rethrow a DbException as a
 * system exception carrying ErrorAccessingDatabase.
 */
using System;
using System.Globalization;
using System.Data.Common;
using System.Data;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Milestones;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class NodeCommonRepository : BaseRepository, INodeRepository
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is Ok")]
        public void GetNode(Node node)
        {
            ArgumentValidator.ValidateForNotNull("node", node);
            ArgumentValidator.ValidateForNotNull("processIdentity", node.Process.Identity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", node.Identity);

            try
            {
                // A new accessor is built on each call from the main connection string and is not
                // kept between calls.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // The reader below reads columns by position, so the order of this select list
                // sets the ordinals 0 to 15 used later. For example, STATE_SCOPE is ordinal 13 and
                // ACTIVATION is 15. Inserting or moving a column here shifts every index after it.
                string strSQL = " SELECT TITLE_POS_NO, START_NODE_STATUS, STATE, DESIGN_TIME_SETTINGS, " +
                                    "MILESTONE_PENDING, MILESTONE_PENDING_SCOPE, MILESTONE_COMPLETED, MILESTONE_COMPLETED_SCOPE, " +
                                    "EVENT_PENDING, EVENT_PENDING_SCOPE, EVENT_COMPLETED, EVENT_COMPLETED_SCOPE, " +
                                    "BRANCHING_DEF_NODE_ID, STATE_SCOPE,RUNTIME_SETTINGS, ACTIVATION\r\n" +
								"			    FROM BP_NODE\r\n" +
								"			    WHERE PROCESS_ID = @ProcessID AND VERSION = @Version AND NODE_ID = @NodeId";

                DatabaseCommand sqlDBCmd = databaseAccessor.GetSqlStringCommand(strSQL);
                // The process id string is converted to bytes to match a binary PROCESS_ID column,
                // and the node id is bound as a 16-bit integer.
                databaseAccessor.AddInParameter(sqlDBCmd, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(node.Process.Identity.Id));
                databaseAccessor.AddInParameter(sqlDBCmd, "@Version", DbType.Decimal, node.Process.Identity.Version);
                databaseAccessor.AddInParameter(sqlDBCmd, "@NodeId", DbType.Int16, node.Identity.Id);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(sqlDBCmd))
                {
                    // Only the first matching row is read, because process id, version and node id
                    // together are expected to select at most one node.
                    if (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                        {
                            // The stored number is cast straight to the TextPosition enum, so it
                            // must match one of that enum's underlying values.
                            node.TitlePosition = (TextPosition)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }

                        if (!reader.IsDBNull(1))
                        {
                            // Any nonzero START_NODE_STATUS counts as true, so 0 gives false while
                            // 1 or 2 both give true. A null leaves IsAfterStartNode unchanged.
                            if (Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture) == 0)
                            {
                                node.IsAfterStartNode = false;
                            }
                            else
                            {
                                node.IsAfterStartNode = true;
                            }
                        }

                        //build default node state
                        StateSummary defaultNodeState = null;
                        // A default state is created only when STATE is not null. It is kept in
                        // defaultNodeState so that the visit-log branch further down can pass it
                        // to GetNodeStates.
                        if (!reader.IsDBNull(2))
                        {
                            defaultNodeState = new StateSummary();
                            defaultNodeState.Identity.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                            // If STATE_SCOPE is null, the state keeps the scope that StateSummary
                            // gives it on construction.
                            if (!reader.IsDBNull(13))
                            {
                                defaultNodeState.Scope = Convert.ToInt16(reader.GetColumnValue(13), CultureInfo.InvariantCulture);
                            }
                            defaultNodeState.IsDefault = true;
                            node.States.Add(defaultNodeState);
                        }

                        // RUNTIME_SETTINGS is a bit field that is kept raw on the node and decoded
                        // here into the two score flags. Each flag is true only when all of its
                        // bits are present in the stored value.
                        node.RuntimeSettings = Convert.ToInt16(reader.GetColumnValue(14), CultureInfo.InvariantCulture);
                        NodeRuntimeSettings runtimeSettings = (NodeRuntimeSettings)Convert.ToInt16(reader.GetColumnValue(14), CultureInfo.InvariantCulture);
                        node.ShouldEvaluateScoreWhenAvailable = ((runtimeSettings & NodeRuntimeSettings.ShouldEvaluateScoreWhenAvailable) == NodeRuntimeSettings.ShouldEvaluateScoreWhenAvailable);
                        node.ShouldEvaluateScoreWhenCompleted = ((runtimeSettings & NodeRuntimeSettings.ShouldEvaluateScoreWhenCompleted) == NodeRuntimeSettings.ShouldEvaluateScoreWhenCompleted);

                        // The trimmed XML is stored on the node and then parsed by the node
                        // itself, so that its design-time properties are set from it.
                        if (!reader.IsDBNull(3))
                        {
                            node.DesignTimeSettingsXml = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();

                            node.SetDesignTimeSettingsFromXML(node.DesignTimeSettingsXml);
                        }

                        // A pending milestone is created only when the name is non-null and not
                        // blank after trimming. Its scope is read from the next column, ordinal 5.
                        if (!reader.IsDBNull(4))
                        {
                            string milestoneName = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                            if (!String.IsNullOrEmpty(milestoneName))
                            {
                                node.MilestoneAvailable = new MilestoneSummary();
                                node.MilestoneAvailable.Identity.Name = milestoneName;
                                node.MilestoneAvailable.Scope = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);

                                // The display name is the name followed by a localized scope
                                // suffix. A scope that is neither Global nor Local leaves
                                // DisplayName unset.
                                if (node.MilestoneAvailable.Scope == (short)LimitScope.Global)
                                {
                                    node.MilestoneAvailable.DisplayName = milestoneName + Strings.GetString(StringName.ScopeGlobal);
                                }
                                else if (node.MilestoneAvailable.Scope == (short)LimitScope.Local)
                                {
                                    node.MilestoneAvailable.DisplayName = milestoneName + Strings.GetString(StringName.ScopeLocal);
                                }
                            }
                        }

                        // Follows the same rules as the pending milestone, but reads the
                        // completed-milestone name at ordinal 6 and its scope at ordinal 7.
                        if (!reader.IsDBNull(6))
                        {
                            if (!String.IsNullOrEmpty(Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim()))
                            {
                                node.MilestoneCompleted = new MilestoneSummary();
                                node.MilestoneCompleted.Identity.Name = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                                node.MilestoneCompleted.Scope = Convert.ToInt16(reader.GetColumnValue(7), CultureInfo.InvariantCulture);

                                if (node.MilestoneCompleted.Scope == (short)LimitScope.Global)
                                {
                                    node.MilestoneCompleted.DisplayName = node.MilestoneCompleted.Identity.Name.Trim() + Strings.GetString(StringName.ScopeGlobal);
                                }
                                else if (node.MilestoneCompleted.Scope == (short)LimitScope.Local)
                                {
                                    node.MilestoneCompleted.DisplayName = node.MilestoneCompleted.Identity.Name.Trim() + Strings.GetString(StringName.ScopeLocal);
                                }
                            }
                        }

                        // Unlike the milestones, the event is created for any non-null name, even
                        // one that is empty after trimming. Its scope comes from ordinal 9.
                        if (!reader.IsDBNull(8))
                        {
                            node.AvailableFireEvent = new EventIdentity();
                            node.AvailableFireEvent.Name = Convert.ToString(reader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();
                            node.AvailableFireEvent.Scope = Convert.ToInt16(reader.GetColumnValue(9), CultureInfo.InvariantCulture);

                            if (node.AvailableFireEvent.Scope == (short)LimitScope.Global)
                            {
                                node.AvailableFireEvent.DisplayName = node.AvailableFireEvent.Name.Trim() + Strings.GetString(StringName.ScopeGlobal);
                            }
                            else if (node.AvailableFireEvent.Scope == (short)LimitScope.Local)
                            {
                                node.AvailableFireEvent.DisplayName = node.AvailableFireEvent.Name.Trim() + Strings.GetString(StringName.ScopeLocal);
                            }
                        }

                        // Follows the same pattern for the completed event, reading the name at
                        // ordinal 10 and the scope at ordinal 11.
                        if (!reader.IsDBNull(10))
                        {
                            node.CompletedFireEvent = new EventIdentity();
                            node.CompletedFireEvent.Name = Convert.ToString(reader.GetColumnValue(10), CultureInfo.InvariantCulture).Trim();
                            node.CompletedFireEvent.Scope = Convert.ToInt16(reader.GetColumnValue(11), CultureInfo.InvariantCulture);

                            if (node.CompletedFireEvent.Scope == (short)LimitScope.Global)
                            {
                                node.CompletedFireEvent.DisplayName = node.CompletedFireEvent.Name.Trim() + Strings.GetString(StringName.ScopeGlobal);
                            }
                            else if (node.CompletedFireEvent.Scope == (short)LimitScope.Local)
                            {
                                node.CompletedFireEvent.DisplayName = node.CompletedFireEvent.Name.Trim() + Strings.GetString(StringName.ScopeLocal);
                            }
                        }

                        // BranchingRules exists only when a default branch node id is stored. Its
                        // rule list is loaded later, after the reader is closed, and only if this
                        // object was created.
                        if (!reader.IsDBNull(12))
                        {
                            node.BranchingRules = new BranchingRules();
                            node.BranchingRules.DefaultNode = new NodeIdentity();
                            node.BranchingRules.DefaultNode.Id = Convert.ToInt16(reader.GetColumnValue(12), CultureInfo.InvariantCulture);

                            // The XOR mode comes from a RuntimeSettings bit rather than from its
                            // own column, so it is set from the value read at ordinal 14.
                            if ((node.RuntimeSettings & (Int16)NodeRuntimeSettings.BranchEvalXOR) == (Int16)NodeRuntimeSettings.BranchEvalXOR)
                            {
                                node.BranchingRules.BranchingRuleXor = true;
                            }
                            else
                            {
                                node.BranchingRules.BranchingRuleXor = false;
                            }
                        }

                        node.ActivationProbability = Convert.ToInt16(reader.GetColumnValue(15), CultureInfo.InvariantCulture);

                        // When the NodeVisitLog flag is set, the States collection is replaced by
                        // the result of GetNodeStates. That result may drop the default state
                        // added above unless GetNodeStates includes the state passed to it, which
                        // can also be null.
                        NodeRuntimeSettings nodeRuntimeSettings = (NodeRuntimeSettings)Convert.ToInt16(reader.GetColumnValue(14), CultureInfo.InvariantCulture);

                        if (nodeRuntimeSettings.HasFlag(NodeRuntimeSettings.NodeVisitLog))
                        {
                            node.States = GetNodeStates(node.Process.Identity, node.Identity, defaultNodeState);
                        }
                    }
                }

                // This runs after the reader has been disposed, so the extra query does not
                // overlap the open result set.
                if (node.BranchingRules != null)
                {
                    node.BranchingRules.Rules = GetNodeBranchingRules(node.Process.Identity, node.Identity);
                }

                // These three loaders run whether or not the BP_NODE row was found.
                node.Destinations = GetNodeDestinations(node.Process.Identity, node.Identity);

                node.Dependants = GetNodeDependants(node.Process.Identity, node.Identity);

                node.Origins = GetNodeOrigins(node.Process.Identity, node.Identity);
            }
            catch (DbException databaseException)
            {
                // Only DbException is translated into a system exception, and any other exception
                // reaches the caller unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorAccessingDatabase, databaseException);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed")]
        public void GetActivityNode(ActivityNode activityNode, SkinIdentity skinIdentity, bool loadLightObject = false)
        {
            ArgumentValidator.ValidateForNotNull("activityNode", activityNode);
            ArgumentValidator.ValidateForNotNull("processSummary", activityNode.Process);

            ActivityCommonRepository commonRepository = new ActivityCommonRepository();

            try
            {
                if (!loadLightObject)
                {
                    GetActivityNodeDetails(activityNode);
                }

                // Resources are loaded only when none are present yet. A node that already has
                // usable resources keeps them along with their related settings.
                if (activityNode.Resources == null || activityNode.Resources.UsableResources == null || activityNode.Resources.UsableResources.Count == 0)
                {
                    // The static resources replace the whole Resources object. The dynamic
                    // resources are then appended to its usable list, so both kinds end up in one
                    // collection.
                    activityNode.Resources = GetActivityStaticResources(activityNode.Process.Identity, activityNode.Identity);

                    ActivityResourceCollection dynamicResources = GetActivityDynamicResources(activityNode.Process, activityNode.Identity);

                    activityNode.Resources.UsableResources.AddRange(dynamicResources);

                    activityNode.Resources.SameAsResource = commonRepository.GetPreviousActivityResourceInfo(activityNode.Process.Identity, activityNode.Identity);

                    activityNode.Resources.AdvanceWorkflowRules = GetActivityAdvanceWorkFlowRules(activityNode.Process, activityNode.Identity);

                    // Records whether the dynamic resources should replace the static ones for
                    // this activity rather than add to them.
                    if (IsActivityOverwriteStaticResources(activityNode.Process.Identity, activityNode.Identity))
                    {
                        activityNode.Resources.DynamicResourcesOverwriteStatic = true;
                    }
                    else
                    {
                        activityNode.Resources.DynamicResourcesOverwriteStatic = false;
                    }
                }

                // The lag's dynamic variable is reloaded from the database only when one is
                // already set on the node. The reload can return null, which is why the same null
                // check is repeated afterwards.
                if (activityNode.LagDuration.DynamicVariable != null)
                {
						activityNode.LagDuration.DynamicVariable = GetActivityDynamicDueDateVariable(activityNode.Process.Identity, activityNode.Identity);

						VariableIdentity activityDynamicDueDateVariableIdentity = new VariableIdentity();

						if (activityNode.LagDuration.DynamicVariable != null)
						{
							activityDynamicDueDateVariableIdentity.Id = activityNode.LagDuration.DynamicVariable.Id;
						}

						// For case processes, the variable is looked up under the associated case
						// id with version 0, and its display name is fetched through the variable
						// repository. For other process types, DisplayName stays as
						// GetActivityDynamicDueDateVariable returned it.
						if (activityNode.Process.ProcessType == ProcessType.Case && activityNode.LagDuration.DynamicVariable != null)
						{
							activityDynamicDueDateVariableIdentity.OwnerId = activityNode.Process.AssociatedCase.CaseId;
							activityDynamicDueDateVariableIdentity.Version = 0;
							IVariableRepository variableRepository = RepositoryFactory.CreateVariableRepository();
							activityNode.LagDuration.DynamicVariable.DisplayName = variableRepository.GetVariableDisplayName(activityDynamicDueDateVariableIdentity);
						}
					}

                // The lag milestone is always reloaded, replacing any value already present on the
                // node.
                activityNode.LagDuration.Milestone = GetActivityNodeMilestone(activityNode.Process.Identity, activityNode.Identity);

                if (activityNode.HasDueDateTriggers)
                {
                    // The common repository writes the due date triggers directly onto the
                    // activity node, and it does so only when the node reports that it has them.
                    commonRepository.GetActivityDueDateTriggers(activityNode.Process, activityNode);
                }

                activityNode.Notification = GetActivityNotification(activityNode.Process.Identity, activityNode.Identity);

                activityNode.BusinessEvents = GetActivityConfiguredEvents(activityNode.Process.Identity, activityNode.Identity);

                activityNode.DigitalAssistantRuleData = GetDigitalAssistantRuleMappings(activityNode.Process.Identity, activityNode.Identity);

                // Skin overrides apply only when a skin with a non-empty id is given and skin data
                // exists for this activity. SkinIdentity is set only in that case, before the
                // overridden properties are copied onto the node.
                if (skinIdentity != null && !String.IsNullOrEmpty(skinIdentity.Id))
                {
                    SkinNodeEntity skinNodeEntity = GetSkinActivityNodeData(skinIdentity, activityNode.Identity);
                    if (skinNodeEntity != null)
                    {
                        activityNode.SkinIdentity = skinIdentity;
                        skinNodeEntity.SetOverriddenNodeProperties(activityNode);
                    }
                }
            }
            catch (DbException databaseException)
            {
                // Only DbException is translated, so validation and other errors pass through as
                // they are.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorAccessingDatabase, databaseException);
            }
        }

        /// <summary>
        /// Gets a decision node's properties.
        /// </summary>
        /// <param name="decisionNode">The decision node object, with identity properties set.</param>
        public void GetDecisionNode(DecisionNode decisionNode)
        {
            // The node's process is dereferenced to reach its identity, so that process must also
            // be set before this method is called.
            ArgumentValidator.ValidateForNotNull("decisionNode", decisionNode);
            ArgumentValidator.ValidateForNotNull("processIdentity", decisionNode.Process.Identity);
            ArgumentValidator.ValidateForNotNull("decisionNodeIdentity", decisionNode.Identity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string strSQL = "SELECT DECISION_NAME, STORE_VARIABLE_HISTORY," +
                                "HELP_TEXT, TRUE_ID, DECISION_TEXT,CASE_SENSITIVE" +
                                "\r\n\t\t\t\t\t\t\tFROM DECISION WHERE PROCESS_ID = @PROCESSID AND VERSION = @VERSION AND NODE_ID = @NODEID";

                DatabaseCommand sqlCmdGetNode = databaseAccessor.GetSqlStringCommand(strSQL);
                databaseAccessor.AddInParameter(sqlCmdGetNode, "@PROCESSID", DbType.Binary, BinaryConverter.ConvertStringToByte(decisionNode.Process.Identity.Id));
                databaseAccessor.AddInParameter(sqlCmdGetNode, "@VERSION", DbType.Decimal, decisionNode.Process.Identity.Version);
                databaseAccessor.AddInParameter(sqlCmdGetNode, "@NODEID", DbType.Int16, decisionNode.Identity.Id);

                using (DatabaseReader readerGetNode = databaseAccessor.ExecuteReader(sqlCmdGetNode))
                {
                    // A while loop is used, so if several rows match, each one overwrites the
                    // previous values and the last row wins. With no rows, the node is left
                    // unchanged.
                    while (readerGetNode.Read())
                    {
                        // values for NodeIdenity, Process Version & ID are set by the calling method.
                        decisionNode.Identity.Name = Convert.ToString(readerGetNode.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();

                        // Only a stored value of exactly 1 enables tracking of variable changes,
                        // and every other value turns it off.
                        if (Convert.ToInt32(readerGetNode.GetColumnValue(1), CultureInfo.InvariantCulture) == 1)
                        {
                            decisionNode.TrackVariableChanges = true;
                        }
                        else
                        {
                            decisionNode.TrackVariableChanges = false;
                        }

                        decisionNode.Description = Convert.ToString(readerGetNode.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();

                        Int16 truePathId = Convert.ToInt16(readerGetNode.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // A true-path id of 0 or below means there is no true path, so TruePath is
                        // cleared to null rather than given an id. Callers must therefore allow a
                        // null TruePath.
                        if (truePathId > 0)
                        {
                            decisionNode.TruePath.Id = truePathId;
                        }
                        else
                        {
                            decisionNode.TruePath = null; // faster than creating a new object
                        }

                        decisionNode.DecisionText = Convert.ToString(readerGetNode.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();

                        // CASE_SENSITIVE goes through Convert.ToBoolean, so a numeric 0 gives
                        // false and any nonzero number gives true.
                        decisionNode.CaseSensitive = Convert.ToBoolean(readerGetNode.GetColumnValue(5), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException databaseException)
            {
                // Other exceptions, including conversion failures on unexpected column values,
                // propagate unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorAccessingDatabase, databaseException);
            }
        }


        /// <summary>
        /// Returns the list of Decision Nodes for the specific process
        /// </summary>
        /// <param name="processIdentity">Process object identity containing the process ID and the version</param>
        /// <returns>List of Decision Nodes</returns>
        public DecisionNodeCollection GetDecisionNodesForProcess(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            DecisionNodeCollection decisionNodeList = new DecisionNodeCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string strSQL = "SELECT DECISION.NODE_ID, DECISION_TEXT, CASE_SENSITIVE FROM DECISION " +
                               "WHERE DECISION.PROCESS_ID = @PROCESS_ID AND DECISION.VERSION = @VERSION " +
                               "ORDER BY DECISION.NODE_ID";

                DatabaseCommand sqlCmdGetNode = databaseAccessor.GetSqlStringCommand(strSQL);
                databaseAccessor.AddInParameter(sqlCmdGetNode, "@PROCESS_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(sqlCmdGetNode, "@VERSION", DbType.Double, processIdentity.Version);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(sqlCmdGetNode))
                {
                    while (reader.Read())
                    {
                        // Each node gets its own new ProcessSummary. The process id and version
                        // are copied into it, so the nodes do not share an identity object with
                        // the argument.
                        DecisionNode decisionNode = new DecisionNode(new ProcessSummary());
                        decisionNode.Process.Identity.Id  = processIdentity.Id;
                        decisionNode.Process.Identity.Version = processIdentity.Version;
                        decisionNode.Identity.Id = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        decisionNode.DecisionText = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // Only a stored value of 1 counts as case sensitive here, and any other
                        // value gives false.
                        decisionNode.CaseSensitive = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture) == 1;
                        decisionNodeList.Add(decisionNode);
                    }
                }
            }
            catch (DbException databaseException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorAccessingDatabase, databaseException);
            }

            // An empty collection, not null, is returned when the process has no decision rows.
            return decisionNodeList;
        }

    }
}
