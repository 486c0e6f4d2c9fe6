/*
 * Reads and writes activity node settings for stored process versions. Each method opens its own
 * DatabaseAccessor on MainDBConnectionString and binds the process id (converted from its string
 * form to bytes), the version and the node id as parameters. GetTemplateActivityNodeData builds a
 * SkinNodeEntity from the ACTIVITY row, then adds resource, activity-info, milestone and trigger
 * lookups; GetActivityNodeExtraData supplies the milestone. UpdateActivityNodeResourceInfo checks
 * a resource set through ValidateActivityResourceInfo and DoesNodeExist before its write calls
 * run. The JWT method re-keys certificate passwords held in .NET activity parameter XML and saves
 * each one through UpdateDotNetActivityParamXML.
 */
namespace DalsaTix.Repository.SqlCommon
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Integration.Restful;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.ProcessAssembly;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Security;
    using DalsaTix.Core.Model.Skins;
    using DalsaTix.Core.Model.Targets;
    using DalsaTix.Core.Model.Variables;
    using DotNetActivity = DalsaTix.Core.Model.Activities.DotNetActivity;
    using Milestones=DalsaTix.Core.Model.Milestones;
    #endregion

    /// <summary>
    /// Represents a <see cref="NodeCommonRepository"/> class.
    /// </summary>
    public partial class NodeCommonRepository : BaseRepository, INodeRepository
    {
        /// <summary>
        /// gets the activity overwrite flag
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="nodeIdentity">Node Identity</param>
        /// <returns>true if overwrite is set</returns>
        private bool IsActivityOverwriteStaticResources(ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            // Looks up OVERWRITE_STATIC_RESOURCES for one activity of one process version. The
            // result is false when no ACTIVITY_INFO row matches. Any nonzero stored value gives
            // true, so a stored 1 or 2 both give true and 0 gives false.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);

            // Stays false unless a row is found, so a missing row reads the same as a stored zero.
            bool flag = false;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.System);

                const string sql = @" SELECT OVERWRITE_STATIC_RESOURCES
							    FROM ACTIVITY_INFO
    							WHERE PROCESS_ID = @ProcessID AND VERSION = @Version AND NODE_ID = @NodeId";

                DatabaseCommand activityResourceInfoDbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(activityResourceInfoDbCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(activityResourceInfoDbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                databaseAccessor.AddInParameter(activityResourceInfoDbCommand, "@NodeId", DbType.Int16, nodeIdentity.Id);

                using (DatabaseReader dr = databaseAccessor.ExecuteReader(activityResourceInfoDbCommand))
                {
                    if (dr.Read())
                    {
                        if (Convert.ToInt16(dr.GetColumnValue(0), CultureInfo.InvariantCulture) != 0)
                            flag = true;
                        else
                            flag = false;
                    }
                }
            }
            catch (DbException ex)
            {
                // Only DbException is turned into the repository access system exception; a column
                // value that cannot be converted to Int16 propagates as the conversion exception
                // itself.
                throw ExceptionHandler.CreateSystemException(ErrorCode.xStrRepositoryAccessException, ex);
            }
            return flag;
        }

        /// <summary>
        /// gets a template activity node data
        /// </summary>
        /// <param name="processData">Process Data</param>
        /// <param name="nodeIdentity">Node Identity</param>
        /// <returns>Skin Activity Node</returns>
        private SkinNodeEntity GetTemplateActivityNodeData(ProcessData processData, NodeIdentity nodeIdentity)
        {
            // Builds the template view of one activity node. Scalar settings come from the
            // ACTIVITY row. Resources, SameAs details, workflow rules, milestone and due date
            // triggers come from further lookups that key on the same process identity and node
            // id. The entity is returned even when no ACTIVITY row exists; it then holds only the
            // node id, the node type and whatever the later lookups add.
            ArgumentValidator.ValidateForNotNull("processData", processData);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);

            // One instance serves the SameAs, activity-info and due date trigger lookups below.
            ActivityCommonRepository activityCommonRepository = new ActivityCommonRepository();
            SkinNodeEntity activityNodeEntity = null;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.System);

                const string sql = @"SELECT ACTIVITY_NAME, ACTIVITY_TYPE,
									USE_PREVIOUS_USER, SKILL_LEVEL, 
									SECURITY_LEVEL, TARGET_TIME_IN_SECONDS,  
									PRIORITY,  
									DELAY_TIME_IN_SECONDS, FIXED_COST, EXPECTED_COST,	
									DESCRIPTION, NEGATIVELAG, USE_DUE_DATE_VARID, RUNTIME_SETTINGS,TARGET_TIME_VARID,
									SLA_STATUS2_THRES_IN_SECS, SLA_STATUS3_THRES_IN_SECS,ASSOCIATED_FILE
							FROM ACTIVITY  
							WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";

                DatabaseCommand nodeRepositoryDbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(nodeRepositoryDbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.Identity.Id));
                databaseAccessor.AddInParameter(nodeRepositoryDbCommand, "@Version", DbType.Decimal, processData.Identity.Version);
                databaseAccessor.AddInParameter(nodeRepositoryDbCommand, "@NodeId", DbType.Int16, nodeIdentity.Id);

                using (DatabaseReader dr = databaseAccessor.ExecuteReader(nodeRepositoryDbCommand))
                {
                    // Created before Read, so a node with no ACTIVITY row still yields an entity.
                    // NodeType is the numeric enum value as text; a node type whose value is 3
                    // becomes "3".
                    activityNodeEntity = new SkinNodeEntity();
                    activityNodeEntity.NodeID = nodeIdentity.Id;
                    activityNodeEntity.NodeType = Convert.ToString((int)nodeIdentity.NodeType, CultureInfo.InvariantCulture);
                    activityNodeEntity.Resources = new ActivityResources();

                    if (dr.Read())
                    {
                        // Text columns are trimmed. ACTIVITY_NAME is read without a null check,
                        // while DESCRIPTION, NEGATIVELAG and ASSOCIATED_FILE are read only when
                        // not null and otherwise keep their defaults.
                        activityNodeEntity.Name = Convert.ToString(dr.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        activityNodeEntity.Resources = new ActivityResources();
                        // USE_PREVIOUS_USER equal to 1 creates an empty SameAsResource as a
                        // marker; its type and specific activity are filled later from
                        // GetPreviousActivityResourceInfo. Any other value leaves SameAsResource
                        // null, so that later copy is skipped.
                        if (Convert.ToInt16(dr.GetColumnValue(2), CultureInfo.InvariantCulture) == 1)
                        {
                            activityNodeEntity.Resources.SameAsResource = new SameAsResource();
                        }
                        activityNodeEntity.SkillLevel = Convert.ToInt16(dr.GetColumnValue(3), CultureInfo.InvariantCulture);
                        activityNodeEntity.SecurityLevel = Convert.ToInt16(dr.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // Time columns are stored as whole seconds and become Duration values; for
                        // example, a TARGET_TIME_IN_SECONDS of 3600 goes to
                        // Duration.ConvertFromSeconds as 3600.
                        activityNodeEntity.TargetDuration = Duration.ConvertFromSeconds(Convert.ToInt32(dr.GetColumnValue(5), CultureInfo.InvariantCulture));
                        activityNodeEntity.Priority = Convert.ToInt16(dr.GetColumnValue(6), CultureInfo.InvariantCulture);
                        // The delay column becomes the target due date. UseNegative is always set
                        // here, while the actual sign of the lag comes from NEGATIVELAG below and
                        // keeps its default when that column is null.
                        activityNodeEntity.TargetDueDate = Duration.ConvertFromSeconds(Convert.ToInt32(dr.GetColumnValue(7), CultureInfo.InvariantCulture));
                        activityNodeEntity.TargetDueDate.UseNegative = true;
                        // Costs go through an invariant-culture string and an invariant-culture
                        // parse, so a stored 12.5 becomes "12.5" and then 12.5 whatever the thread
                        // culture is.
                        activityNodeEntity.FixedCost = double.Parse(Convert.ToString(dr.GetColumnValue(8), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                        activityNodeEntity.ExpectedCost = double.Parse(Convert.ToString(dr.GetColumnValue(9), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                        if (!dr.IsDBNull(10))
                        {
                            activityNodeEntity.Description = Convert.ToString(dr.GetColumnValue(10), CultureInfo.InvariantCulture).Trim();
                        }
                        if (!dr.IsDBNull(11))
                        {
                            activityNodeEntity.TargetDueDate.Negative = Convert.ToBoolean(dr.GetColumnValue(11), CultureInfo.InvariantCulture);
                        }

                        // A USE_DUE_DATE_VARID of 1 attaches an empty VariableIdentity, which
                        // marks the due date as variable driven without naming the variable here.
                        if (Convert.ToInt16(dr.GetColumnValue(12), CultureInfo.InvariantCulture) == 1)
                        {
                            activityNodeEntity.TargetDueDate.DynamicVariable = new VariableIdentity();
                        }

                        // RUNTIME_SETTINGS is a bit set, and each flag is tested by masking. A
                        // value holding both the Allocate and MobileFriendly bits sets both
                        // booleans; a value of 0 sets neither.
                        ActivityRuntimeSetting activityRuntimeSetting = (ActivityRuntimeSetting)Convert.ToInt16(dr.GetColumnValue(13), CultureInfo.InvariantCulture);
                        activityNodeEntity.Allocate = (activityRuntimeSetting & ActivityRuntimeSetting.Allocate) == ActivityRuntimeSetting.Allocate;
                        activityNodeEntity.MobileFriendly = (activityRuntimeSetting & ActivityRuntimeSetting.MobileFriendly) == ActivityRuntimeSetting.MobileFriendly;

                        activityNodeEntity.Rag = new RagStatus();
                        // Columns 15 and 16 hold the two SLA status thresholds in seconds. The Rag
                        // object exists only when an ACTIVITY row was found.
                        activityNodeEntity.Rag.SlaStatus2Threshold = Duration.ConvertFromSeconds(Convert.ToInt32(dr.GetColumnValue(15), CultureInfo.InvariantCulture));
                        activityNodeEntity.Rag.SlaStatus3Threshold = Duration.ConvertFromSeconds(Convert.ToInt32(dr.GetColumnValue(16), CultureInfo.InvariantCulture));
                        if (!dr.IsDBNull(17))
                        {
                            activityNodeEntity.AssociatedFile = Convert.ToString(dr.GetColumnValue(17), CultureInfo.InvariantCulture).Trim();
                        }
                    }
                }

                // A separate ActivityNode collects the results of the resource and info lookups,
                // which take an ActivityNode rather than the entity. Selected parts are then
                // copied onto the entity.
                ActivityNode activityNode = new ActivityNode();
                activityNode.Identity.Id = nodeIdentity.Id;

                // Static resources form the base list, and dynamic resources are appended to that
                // same list below.
                activityNode.Resources = GetActivityStaticResources(processData.Identity, nodeIdentity);

                // get template activity dynamic resources
                Node node = new Node();
                // The node carries the process summary with the versioned identity from
                // processData set on it before GetNode is called.
                node.Identity.Id = nodeIdentity.Id;
                node.Process = processData.ProcessSummary;
                node.Process.Identity = processData.Identity;
                GetNode(node);

                // After this the list holds static entries first, then dynamic ones. The entity
                // takes the combined list in place of the empty one created earlier.
                activityNode.Resources.UsableResources.AddRange(GetActivityDynamicResources(processData.ProcessSummary, nodeIdentity));

                activityNodeEntity.Resources.UsableResources = activityNode.Resources.UsableResources;

                // The stored SameAs details are copied only when both sides exist: the stored
                // record and the marker created from USE_PREVIOUS_USER. If either is missing, the
                // entity's SameAsResource stays as it was.
                activityNode.Resources.SameAsResource = activityCommonRepository.GetPreviousActivityResourceInfo(processData.Identity, nodeIdentity);

                if (activityNode.Resources.SameAsResource != null && activityNodeEntity.Resources.SameAsResource != null)
                {
                    activityNodeEntity.Resources.SameAsResource.SameAsType = activityNode.Resources.SameAsResource.SameAsType;
                    activityNodeEntity.Resources.SameAsResource.SpecificActivityResourceType = activityNode.Resources.SameAsResource.SpecificActivityResourceType;
                    if (activityNode.Resources.SameAsResource.SpecificActivity != null)
                    {
                        // Only the id of the specific activity is carried over, in a fresh
                        // NodeIdentity.
                        activityNodeEntity.Resources.SameAsResource.SpecificActivity = new NodeIdentity();
                        activityNodeEntity.Resources.SameAsResource.SpecificActivity.Id = activityNode.Resources.SameAsResource.SpecificActivity.Id;
                    }
                }

                // GetActivityInfo fills the workflow rules and the dynamic-overwrites-static
                // setting on the working node, and both are then copied to the entity.
                activityCommonRepository.GetActivityInfo(processData.ProcessSummary, activityNode);
                activityNodeEntity.Resources.AdvanceWorkflowRules = activityNode.Resources.AdvanceWorkflowRules;
                activityNodeEntity.Resources.DynamicResourcesOverwriteStatic = activityNode.Resources.DynamicResourcesOverwriteStatic;
                // Must run before the milestone copy below, which reads
                // activityNode.LagDuration.Milestone.
                GetActivityNodeExtraData(processData, activityNode);
                // The milestone from GetActivityNodeExtraData replaces this new instance, and is
                // null when BP_NODE has no milestone.
                // With no ACTIVITY row the due date stays unset, so there is nothing to copy onto.
                if (activityNodeEntity.TargetDueDate != null)
                {
                    activityNodeEntity.TargetDueDate.Milestone = new Milestones.MilestoneSummary();
                    activityNodeEntity.TargetDueDate.Milestone = activityNode.LagDuration.Milestone;
                }
                // Due date triggers are read last and handed to the entity as ActivityTriggers.
                activityCommonRepository.GetActivityDueDateTriggers(processData.ProcessSummary, activityNode);
                activityNodeEntity.ActivityTriggers = activityNode.DueDateTriggers;                
            }
            catch (DbException ex)
            {
                // A DbException raised anywhere in the try block becomes the repository access
                // system exception. This includes one from GetActivityNodeExtraData, which has no
                // handler of its own.
                throw ExceptionHandler.CreateSystemException(ErrorCode.xStrRepositoryAccessException, ex);
            }

            return activityNodeEntity;
        }

        /// <summary>
        /// get the due date detail for an activity
        /// </summary>
        /// <param name="processData">Process Data</param>
        /// <param name="activityNode">Activity Node to which we want to get the Due Date from</param>

        private void GetActivityNodeExtraData(ProcessData processData, ActivityNode activityNode)
        {
            // Fills the milestone on activityNode.LagDuration from BP_NODE, leaving it untouched
            // when no row matches or MILESTONE_DUE_DATE is null. There is no DbException handler
            // here, so callers see raw database errors unless they wrap them, as
            // GetTemplateActivityNodeData does.
            ArgumentValidator.ValidateForNotNull("processData", processData);
            ArgumentValidator.ValidateForNotNull("activityNode", activityNode);

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.System);

            const string sql = @"SELECT MILESTONE_DUE_DATE, MILESTONE_DUE_DATE_SCOPE 
							FROM BP_NODE
							WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";


            DatabaseCommand dueDateDatabaseCommand = databaseAccessor.GetSqlStringCommand(sql);
            databaseAccessor.AddInParameter(dueDateDatabaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.Identity.Id));
            databaseAccessor.AddInParameter(dueDateDatabaseCommand, "@Version", DbType.Decimal, processData.Identity.Version);
            databaseAccessor.AddInParameter(dueDateDatabaseCommand, "@NodeId", DbType.Int16, activityNode.Identity.Id);            

            using (DatabaseReader dr = databaseAccessor.ExecuteReader(dueDateDatabaseCommand))
            {
                if (dr.Read())
                {
                    if (!dr.IsDBNull(0))
                    {
                            // A new MilestoneSummary replaces any milestone already on the node.
                            activityNode.LagDuration.Milestone = new Milestones.MilestoneSummary();
                            activityNode.LagDuration.Milestone.Identity.Name = Convert.ToString(dr.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                            activityNode.LagDuration.Milestone.Scope = Convert.ToInt16(dr.GetColumnValue(1), CultureInfo.InvariantCulture);
                            // Scope picks the display suffix. For a milestone named Review, scope
                            // 0 gives Review followed by the localized process string, and scope 1
                            // gives Review followed by the in-skin-base string. Any other scope
                            // leaves DisplayName unset.
                            if (activityNode.LagDuration.Milestone.Scope == 0)
                            {
                                activityNode.LagDuration.Milestone.DisplayName = activityNode.LagDuration.Milestone.Identity.Name + Strings.GetString(StringName.xStrProcess);
                            }
                            else if (activityNode.LagDuration.Milestone.Scope == 1)
                            {
                                activityNode.LagDuration.Milestone.DisplayName = activityNode.LagDuration.Milestone.Identity.Name + Strings.GetString(StringName.xStrInSkinBase);
                            }                      
                    }      
                }
            }
        }

        /// <summary>
        /// Gets condition nodes for process executor.
        /// </summary>
        /// <param name="sql">The sql.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="conditionType">Type of the condition.</param>
        /// <returns> Colletion of Condition Nodes </returns>
        private ConditionNodeCollection GetConditionNodesForProcessExecutor(string sql, ProcessIdentity processIdentity, ConditionType conditionType)
        {
            // Runs caller-supplied SQL, which must declare @PROCESS_ID and @VERSION and return
            // node id and node name as its first two columns, plus a third priority column for
            // transition conditions. Rows whose name is null or empty are dropped. For condition
            // types other than the three handled below, rows are read but nothing is added, so the
            // collection comes back empty. DbException is not wrapped here.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ConditionNodeCollection conditionNodeCollection = new ConditionNodeCollection();
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.System);

            DatabaseCommand getNodesCommand = databaseAccessor.GetSqlStringCommand(sql);

            databaseAccessor.AddInParameter(getNodesCommand, "@PROCESS_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
            databaseAccessor.AddInParameter(getNodesCommand, "@VERSION", DbType.Double, processIdentity.Version);

            using (DatabaseReader dr = databaseAccessor.ExecuteReader(getNodesCommand))
            {
                // Every row is read whatever the condition type is; the type only decides whether
                // and how a row becomes a ConditionNode.
                while (dr.Read())
                {
                    if (conditionType == ConditionType.Sampling || conditionType == ConditionType.Validation)
                    {
                        // Sampling and Validation rows are created with priority 0, because their
                        // queries supply no priority column.
                        Int16 nodeId = Convert.ToInt16(dr.GetColumnValue(0), CultureInfo.InvariantCulture);
                        string nodeName = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture);

                        if (!string.IsNullOrEmpty(nodeName))
                        {
                            conditionNodeCollection.Add(new ConditionNode(conditionType, nodeName, nodeId, processIdentity, 0));
                        }

                    }
                    if (conditionType == ConditionType.TransitionCondition)
                    {
                        Int16 nodeId = Convert.ToInt16(dr.GetColumnValue(0), CultureInfo.InvariantCulture);
                        string nodeName = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // Priority is read from the third column only for transition conditions
                        // and is passed through to the ConditionNode.
                        Int16 priority = Convert.ToInt16(dr.GetColumnValue(2), CultureInfo.InvariantCulture);

                        if (!string.IsNullOrEmpty(nodeName))
                        {
                            conditionNodeCollection.Add(new ConditionNode(conditionType, nodeName, nodeId, processIdentity, priority));
                        }

                    }
                }
            }

            return conditionNodeCollection;
        }

        /// <summary>
        /// Does the node exist.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="activityNode">The activity node.</param>
        private bool DoesNodeExist(ProcessIdentity processIdentity, ActivityNode activityNode)
        {
            // Checks BP_NODE for the activity's node id under the process id and version. It never
            // returns false: a missing row throws a user exception with the node-not-found code.
            // Callers can therefore treat it as an assertion and ignore the result.
            bool isNodeExist = false;
            try
            {
                const string sql = "SELECT NODE_TYPE FROM BP_NODE WHERE PROCESS_ID =  @ProcessId AND NODE_ID = @NodeId AND VERSION = @Version";
 
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.System);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16, activityNode.Identity.Id);
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);
 
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (!reader.Read())
                        throw ExceptionHandler.CreateUserException(ErrorCode.xStrNodeNotFoundError, null);

                    isNodeExist = true;
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.xStrRepositoryAccessException, ex);
            }

            return isNodeExist;
        }

        /// <summary>
        /// Sets process node properties from the skin node table
        /// </summary>
        /// <param name="skin">Skin Versioned Identity</param>
        /// <param name="node">Embedded Process Node</param>
        /// <returns>True if the properties are overridden, false otherwise</returns>
        private bool SetEmbeddedInfoFromSkin(SkinIdentity skin, EmbeddedProcessNode node)
        {
            // Applies per-node overrides stored for a skin to an embedded process node. The node's
            // NODE_PROPERTY_DATA XML is taken from the skin's highest version and deserialized
            // into a SkinNodeEntity, which then sets the overridden properties on the node.
            // Returns false when that version has no row for the node or the XML yields null;
            // otherwise it returns what SetOverriddenEmbeddedNodeProperties reports.
            ArgumentValidator.ValidateForNotNull("skin", skin);
            ArgumentValidator.ValidateForNotNull("epNode", node);

            string sql = string.Empty;
            bool containsOverridenProperties = false;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.System);
                // Get maximum skin version exists in system
                sql = @"SELECT NODE_PROPERTY_DATA FROM NODE_SKIN WHERE SKIN_ID = @SkinId AND VERSION = 
                (SELECT MAX(VERSION) FROM NODE_SKIN WHERE SKIN_ID = @SkinId2) AND NODE_ID = @NodeId";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skin.Id));
                // The subquery refers to @SkinId2, so the same skin id is bound a second time
                // under that name.
                databaseAccessor.AddInParameter(databaseCommand, "@SkinId2", DbType.Binary, BinaryConverter.ConvertStringToByte(skin.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16, node.Identity.Id);

                using (DatabaseReader dr = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (dr.Read())
                    {
                        SkinNodeEntity skinNode = (SkinNodeEntity)XmlConverter.ConvertFromXml(
                            Convert.ToString(dr.GetColumnValue(0), CultureInfo.InvariantCulture), typeof(SkinNodeEntity));

                        if (skinNode != null)
                        {
                            // Node id and type are stamped from the target node before the
                            // overrides are applied. The node type is stored as numeric enum text.
                            skinNode.NodeID = node.Identity.Id;
                            skinNode.NodeType = Convert.ToString((int)node.Identity.NodeType, CultureInfo.InvariantCulture);
                            containsOverridenProperties = skinNode.SetOverriddenEmbeddedNodeProperties(node);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.xStrRepositoryAccessException, ex);
            }

            return containsOverridenProperties;
        }

        /// <summary>
        /// InitializeVariableAssociation
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="activityType">Activity Type</param>
        /// <param name="nodeName">Node Name</param>
        /// <returns>VariableAssociation</returns>
        private VariableAssociation InitializeVariableAssociation(ProcessIdentity processIdentity, ActivityType activityType, string nodeName)
        {
            // Builds an Activity-kind VariableAssociation for a node. The id and name come from
            // the process identity, and the display name is empty. The node identity gets only a
            // type, mapped from the activity type, and the given name; its id is not set here.
            VariableAssociation variableAssociation = new VariableAssociation();

            variableAssociation.AssociationType = AssociationType.Activity;
            variableAssociation.Identity = new VariableIdentity();
            variableAssociation.Identity.DisplayName = string.Empty;

            variableAssociation.Id = processIdentity.Id;
            variableAssociation.Name = processIdentity.Name;

            variableAssociation.NodeIdentity = new NodeIdentity();
            variableAssociation.NodeIdentity.NodeType = Enums.GetNodeTypeFromActivityType(activityType);
            variableAssociation.NodeIdentity.Name = nodeName;

            return variableAssociation;
        }

        /// <summary>
        /// Updates the activity node resource Information of the given process
        /// </summary>
        /// <param name="activityNode">Activity Node</param>
        /// <param name="processIdentity">Process Versioned Identity</param>
        /// <param name="serverId">Server ID</param>
        public void UpdateActivityNodeResourceInfo(ActivityNode activityNode, ProcessIdentity processIdentity, string serverId)
        {
            // Rewrites an activity's stored resource configuration. Validation runs first, so a
            // rejected combination throws a user exception before any write call.
            // UpdateActivityResourceInfo, DeleteActivityNodeResourceInfo, the static, dynamic and
            // info inserts, and the SameAs insert then run in that order. Only DbException becomes
            // the repository access error; user exceptions from validation pass through unchanged.
            ArgumentValidator.ValidateForNotNull("activityNode", activityNode);
            ArgumentValidator.ValidateForNotNull("processData", processIdentity);

            try
            {
                ValidateActivityResourceInfo(processIdentity, activityNode);

                UpdateActivityResourceInfo(activityNode, processIdentity);

                DeleteActivityNodeResourceInfo(activityNode, processIdentity);

                InsertActivityStaticResources(activityNode, processIdentity, serverId);

                InsertActivityDynamicResources(activityNode, processIdentity);

                InsertActivityInfo(activityNode, processIdentity);

                // The SameAs record is written only when a SameAsResource is present; validation
                // has already required that such an activity has no usable resources.
                if (activityNode.Resources.SameAsResource != null)
                {
                    InsertSameAsResourceInfo(processIdentity, activityNode);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.xStrRepositoryAccessException, ex);
            }
        }

        /// <summary>
        /// UpdateJWTCertificatePasswordForRestfulNode
        /// </summary>
        /// <param name="oldSecurityKey">old security key to support decryption</param>
        /// <param name="newSecurityKey">new security key to support encryption</param>
        public void UpdateJWTCertificatePasswordForRestfulNode(string oldSecurityKey, string newSecurityKey)
        {
            // Re-keys the certificate password in each activity that GetDotNetActivities returns
            // for these assembly, class and method names. For each one, the parameter XML is
            // deserialized, the decrypt and encrypt helpers act in turn on the same parameters
            // object, and the result is serialized back. Each activity is written through
            // UpdateDotNetActivityParamXML as it is processed, not in one batch at the end.
            List<DotNetActivity> restfulActivityList = GetDotNetActivities("TaldeRo.Sdk.dll", "TaldeRo.Sdk.ServerService", "ExecuteRestfulWebService2");
            foreach (DotNetActivity dotNetActivity in restfulActivityList)
            {
                parameters restfulActivityParams = null;
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(parameters));
                using (StringReader currentReader = new StringReader(dotNetActivity.ParamsMappingXML))
                {
                    using (XmlTextReader currentXmlReader = new XmlTextReader(currentReader))
                    {
                        restfulActivityParams = (parameters)xmlSerializer.Deserialize(currentXmlReader);
                    }
                }
                RestfulServiceHelper.DecryptRestfulActivityCertificatePassword(restfulActivityParams, oldSecurityKey);
                RestfulServiceHelper.EncryptRestfulActivityCertificatePassword(restfulActivityParams, newSecurityKey);
                dotNetActivity.ParamsMappingXML = dotNetActivity.ConvertParametersToXml(restfulActivityParams);
                UpdateDotNetActivityParamXML(dotNetActivity);
            }
        }

        /// <summary>
        /// Updates the .Net Activity node Param XML of the given process
        /// </summary>
        /// <param name="dotNetActivity">dotNet Activity</param>        
        public void UpdateDotNetActivityParamXML(DotNetActivity dotNetActivity)
        {
            // Overwrites PARAMS_MAPPING_XML on the row that matches the activity's process id,
            // version and node id. The affected row count is not checked, so a key that matches no
            // row completes without error.
            ArgumentValidator.ValidateForNotNull("dotNetActivity", dotNetActivity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.System);


                const string sql = @"UPDATE DOTNET_ACTIVITY_DETAIL SET PARAMS_MAPPING_XML = @ParamsMappingXml 
                                    WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";

                DatabaseCommand paramDbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(paramDbCommand, "@ParamsMappingXml", DbType.String, dotNetActivity.ParamsMappingXML);
                databaseAccessor.AddInParameter(paramDbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(dotNetActivity.Process.Identity.Id));
                databaseAccessor.AddInParameter(paramDbCommand, "@Version", DbType.Double, dotNetActivity.Process.Identity.Version);
                databaseAccessor.AddInParameter(paramDbCommand, "@NodeId", DbType.Int16, dotNetActivity.Identity.Id);

                databaseAccessor.ExecuteNonQuery(paramDbCommand);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.xStrRepositoryAccessException, ex);
            }
        }

        /// <summary>
        /// Validate Activity Resource Information
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="activityNode">Activity Node</param>
        private void ValidateActivityResourceInfo(ProcessIdentity processIdentity, ActivityNode activityNode)
        {
            // Enforces the resource rules before an update. An activity with a SameAs resource may
            // have no usable resources at all: SameAs plus two static resources throws the
            // invalid-resources user exception, while SameAs with an empty or null list passes. A
            // SpecificTask SameAs then calls DoesNodeExist with this activity node, which throws
            // when its BP_NODE row is missing. ValidateExistingActivityForResourcesUpdate runs in
            // every case that has not thrown.
            bool isSameAsResource = false;
            bool containsDynamicReoureces = false;

            if (activityNode.Resources.SameAsResource != null)//This activity has SameAs Resource
            {
                isSameAsResource = true;
            }

            if (activityNode.Resources.UsableResources != null)
            {
                foreach (ActivityResource activityResource in activityNode.Resources.UsableResources)
                {
                    // The loop stops at the first dynamic entry, since one is enough to set the
                    // flag.
                    if (activityResource.Dynamic)
                    {
                        containsDynamicReoureces = true;
                        break;
                    }
                }
            }

            //This activity has SameAsResource as well as some UsableResources

            if ((isSameAsResource && activityNode.Resources.UsableResources != null && activityNode.Resources.UsableResources.Count > 0) ||
                (isSameAsResource & (containsDynamicReoureces)))
                throw ExceptionHandler.CreateUserException(ErrorCode.xStrInvalidResourcesError, null);

            if (((activityNode.Resources.UsableResources == null) || (activityNode.Resources.UsableResources.Count == 0)) & containsDynamicReoureces & !isSameAsResource)
                throw ExceptionHandler.CreateUserException(ErrorCode.xStrInvalidResourcesError, null);


            if (isSameAsResource)
            {
                if (activityNode.Resources.SameAsResource.SameAsType == SameAsResourceType.SpecificTask)
                {
                    DoesNodeExist(processIdentity, activityNode);
                }
            }
            ValidateExistingActivityForResourcesUpdate(processIdentity, activityNode);
        }
    }
}
