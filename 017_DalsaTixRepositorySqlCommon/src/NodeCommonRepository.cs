/*
 * Reads, and in one case deletes, the stored rows that describe the nodes of a business process.
 * Rows are keyed by a process id string converted to binary, a process version and a short node
 * id. Each method opens a DatabaseAccessor on MainDBConnectionString, builds parameterized SQL
 * text and maps reader columns by position into model objects. The two methods that fill a Node
 * read its main BP_NODE row first, then pass the same process and node identities to the class's
 * other lookups for origins, and in the runtime case for destinations, dependants, branching rules
 * and digital assistant rule mappings. The public methods wrap any DbException into a system
 * exception with the ErrorSystemNotAvailable code.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.States;
using DalsaTix.Integration.Common.Xml;
using ErrorHandling = DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Repository for the Node data service
    /// </summary>
    /// <exclude/>
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class NodeCommonRepository : BaseRepository, DalsaTix.Core.Model.Interfaces.Repository.INodeRepository
    {
        /// <summary>
        /// Deletes one activity node's rows for one process version from four tables, in this
        /// order: previous resources, resources, dynamic resource activity variables and activity
        /// info. Each delete is a separate ExecuteNonQuery call, so if one throws, the later
        /// deletes never run, and the DbException reaches the caller unwrapped because this method
        /// has no catch.
        /// </summary>
        private void DeleteActivityNodeResourceInfo(ActivityNode activityNode, ProcessIdentity processIdentity)
        {
            Common.Database.DatabaseAccessor dbAccessor = new Common.Database.DatabaseAccessor(this.MainDBConnectionString);
            // All four statements filter on the same three keys, so every command gets the same
            // process id bytes, node id and version.
            string sqlString = "DELETE from ACTIVITY_PREVIOUS_RESOURCE WHERE PROCESS_ID = @ProcessId and VERSION = @Version and NODE_ID = @NodeId";

            Common.Database.DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlString);
            dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
            dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, activityNode.Identity.Id);
            dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
            dbAccessor.ExecuteNonQuery(dbCommand);

            // The second literal starts with a tab character, which separates "@ProcessId" from
            // "AND" once the two strings are joined; without that whitespace the parameter name
            // and keyword would run together.
            sqlString = "DELETE FROM ACTIVITY_RESOURCE WHERE PROCESS_ID = @ProcessId" +
                        "	AND VERSION = @Version AND NODE_ID = @NodeId";

            // A fresh command is built for each statement so that parameters added to the earlier
            // command are not carried over.
            dbCommand = dbAccessor.GetSqlStringCommand(sqlString);
            dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
            dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, activityNode.Identity.Id);
            dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
            dbAccessor.ExecuteNonQuery(dbCommand);

            sqlString = "Delete from DYN_RES_ACTIVITY_VARIABLE where PROCESS_ID = @ProcessId and VERSION = @Version and NODE_ID = @NodeId";

            dbCommand = dbAccessor.GetSqlStringCommand(sqlString);
            dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
            dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, activityNode.Identity.Id);
            dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
            dbAccessor.ExecuteNonQuery(dbCommand);

            sqlString = "Delete from ACTIVITY_INFO where PROCESS_ID = @ProcessId and VERSION = @Version and NODE_ID = @NodeId";

            dbCommand = dbAccessor.GetSqlStringCommand(sqlString);
            dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
            dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, activityNode.Identity.Id);
            dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
            dbAccessor.ExecuteNonQuery(dbCommand);
        }

        #region INodeRepository Members

        /// <summary>
        /// Gets all the nodes data - called by Get node details
        /// </summary>
        /// <param name="processIdentity"> Process Identity </param>
        /// <returns> Node Summary collection </returns>
        public NodeSummaryCollection GetNodes(ProcessIdentity processIdentity)
        {
            // A null identity is rejected here, before any connection or query is made.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            NodeSummaryCollection nodes = new NodeSummaryCollection();

            try
            {
                Common.Database.DatabaseAccessor dbAccessor = new Common.Database.DatabaseAccessor(this.MainDBConnectionString);
                // Rows are first buffered into this collection so that the BP_NODE reader is
                // disposed before any per-node follow-up query runs.
                NodeDataCollection nodeDataCollection = new NodeDataCollection();
                // The literal before WHERE begins with a tab, which keeps "BP_NODE" and "WHERE"
                // apart after concatenation.
                string sqlString = " SELECT NODE_TYPE, NODE_ID, EMBEDDED_ITEM, DESIGN_TIME_SETTINGS " +
                                        "FROM BP_NODE" +
                                        "	WHERE PROCESS_ID = @ProcessID AND VERSION = @Version";

                Common.Database.DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlString);
                dbAccessor.AddInParameter(dbCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                using (Common.Database.DatabaseReader dr = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        NodeSummary node = new NodeSummary();
                        // NODE_TYPE is read as a small integer and cast to NodeType;
                        // GetNodeTypeFromActivityType may refine this value later for activity and
                        // library nodes.
                        node.Identity.NodeType = (NodeType)Convert.ToInt16(dr.GetColumnValue(0), CultureInfo.InvariantCulture);
                        node.Identity.Id = Convert.ToInt16(dr.GetColumnValue(1), CultureInfo.InvariantCulture);
                        string embeddedItem = Convert.ToString(dr.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        string designTimeSettings = string.Empty;
                        // DESIGN_TIME_SETTINGS can be NULL. It then stays an empty string, which
                        // makes the custom-node XML check below skip this node.
                        if (dr.IsDBNull(3) == false)
                        {
                            designTimeSettings = Convert.ToString(dr.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        }

                        NodeData nodeData = new NodeData();
                        nodeData.NodeSummary = node;
                        nodeData.EmbeddedItem = embeddedItem;
                        nodeData.DesignTimeSettings = designTimeSettings;
                        nodeDataCollection.Add(nodeData);
                    }
                }
                // The second pass runs one query per activity or library node. Every other node
                // type is added with the type it had in BP_NODE.
                foreach (NodeData nodeData in nodeDataCollection)
                {
                    NodeSummary node = nodeData.NodeSummary;
                    string embeddedItem = nodeData.EmbeddedItem;
                    string designTimeSettings = nodeData.DesignTimeSettings;
                    // Each node gets its own accessor.
                    dbAccessor = new Common.Database.DatabaseAccessor(this.MainDBConnectionString);
                    if (node.Identity.NodeType == NodeType.Activity || node.Identity.NodeType == NodeType.Library)
                    {
                        sqlString = @"SELECT ACTIVITY_TYPE
                                    FROM ACTIVITY
			                        WHERE PROCESS_ID = @ProcessID AND VERSION = @Version AND NODE_ID = @NodeID";

                        // For a library node, EMBEDDED_ITEM holds the library item name. It is
                        // stored on the summary and also used as an extra ACTIVITY_NAME filter.
                        if (node.Identity.NodeType == NodeType.Library)
                        {
                            node.IsLibraryItem = true;
                            node.LibraryItemName = embeddedItem;
                            sqlString += " AND ACTIVITY_NAME = @ActivityName";
                        }
                        dbCommand = dbAccessor.GetSqlStringCommand(sqlString);

                        // Library activities are looked up under a fixed process id, version 1.0
                        // and node id 0, and matched by name. Other activity nodes are looked up
                        // under the caller's process, version and their own node id. For example,
                        // a library node whose embedded item is "Approve" matches the ACTIVITY row
                        // with that name under the fixed process id.
                        if (node.Identity.NodeType != NodeType.Library)
                        {
                            dbAccessor.AddInParameter(dbCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                        }
                        else
                        {
                            dbAccessor.AddInParameter(dbCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte("C538E8620E9211D3817300104B71BA14"));
                        }
                        if (node.Identity.NodeType != NodeType.Library)
                        {
                            dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Double, processIdentity.Version);
                        }
                        else
                        {
                            dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Double, 1.0);
                        }
                        if (node.Identity.NodeType != NodeType.Library)
                        {
                            dbAccessor.AddInParameter(dbCommand, "@NodeID", DbType.Int16, node.Identity.Id);
                        }
                        else
                        {
                            dbAccessor.AddInParameter(dbCommand, "@NodeID", DbType.Int16, 0);
                        }
                        if (node.Identity.NodeType == NodeType.Library)
                        {
                            dbAccessor.AddInParameter(dbCommand, "@ActivityName", DbType.String, embeddedItem);
                        }
                        using (Common.Database.DatabaseReader dr = dbAccessor.ExecuteReader(dbCommand))
                        {
                            // Only the first matching row is used. If no row matches, the node
                            // keeps the Activity or Library type read from BP_NODE.
                            if (dr.Read())
                            {
                                // The stored ACTIVITY_TYPE is translated into the more specific
                                // node type that callers see.
                                node.Identity.NodeType = Enums.GetNodeTypeFromActivityType((ActivityType)Convert.ToInt16(dr.GetColumnValue(0), CultureInfo.InvariantCulture));
                            }
                        }
                        // This check applies only when the refined type is WIPCustomExtended and
                        // design-time settings exist. The settings are parsed as XML, and if the
                        // designtimesettings element has a customnode child, the node is reported
                        // as CustomUserExtension3 instead.
                        if (node.Identity.NodeType == NodeType.WIPCustomExtended &&
                            !string.IsNullOrEmpty(designTimeSettings)
                            && XmlHelper.GetXmlDocument(designTimeSettings, null).SelectSingleNode(@"designtimesettings").SelectSingleNode(@"customnode") != null)
                        {
                            node.Identity.NodeType = NodeType.CustomUserExtension3;
                        }
                    }
                    // Each BP_NODE row produces one summary, in the order the first reader
                    // returned them.
                    nodes.Add(node);
                }
            }
            catch (DbException dbEx)
            {
                throw ErrorHandling.ExceptionHandler.CreateSystemException(ErrorHandling.ErrorCode.ErrorSystemNotAvailable, dbEx);
            }
            return nodes;
        }

        /// <summary>
        /// Gets all the nodes data - called by Get node details
        /// </summary>
        /// <param name="processIdentity"> Process Identity </param>
        /// <param name="isSkinTemplate">To get current active version or identify whether it is a template or not</param>
        /// <returns> Node Summary collection </returns>
        public NodeSummaryCollection GetProcessNodes(ProcessIdentity processIdentity, bool isSkinTemplate)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            NodeSummaryCollection nodes = new NodeSummaryCollection();

            try
            {
                Common.Database.DatabaseAccessor dbAccessor = new Common.Database.DatabaseAccessor(this.MainDBConnectionString);

                // The version is not taken from processIdentity. A subquery picks the highest
                // VERSION in BUSINESS_PROCESS for the process, and when isSkinTemplate is true it
                // considers only rows whose STATUS equals the Published value, inlined as an
                // integer literal. For example, with versions 1, 2 and 3 where only 2 is
                // published, true selects 2 and false selects 3.
                string sqlString = " SELECT NODE_TYPE, NODE_ID, EMBEDDED_ITEM " +
                                        "FROM BP_NODE" +
                                        "	WHERE PROCESS_ID = @ProcessID AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessID " +
                                                                                                                                    (isSkinTemplate ? " AND STATUS = " + (int)SkinTemplateStatus.Published : string.Empty) +
                                                                                                                    " )";

                Common.Database.DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlString);
                // The one binary parameter serves both occurrences of @ProcessID in the statement.
                dbAccessor.AddInParameter(dbCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                using (Common.Database.DatabaseReader dr = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        NodeIdentity nodeIdentity = new NodeIdentity();
                        NodeSummary node = new NodeSummary();

                        nodeIdentity.NodeType = (NodeType)Convert.ToInt16(dr.GetColumnValue(0), CultureInfo.InvariantCulture);
                        nodeIdentity.Id = Convert.ToInt16(dr.GetColumnValue(1), CultureInfo.InvariantCulture);
                        string embeddedItem = Convert.ToString(dr.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        // The follow-up command is created only in the linked-process or
                        // non-normal-activity branch. isExecute records whether one exists, and
                        // isActivity records whether the AUTOMATIC column is present.
                        Common.Database.DatabaseCommand dbCommand_1 = null;

                        bool isExecute = false;
                        bool isActivity = false;
                        // For a linked process node, EMBEDDED_ITEM holds the linked process id.
                        // That process's name is read from its own latest version, or its latest
                        // published version for skin templates.
                        if (nodeIdentity.NodeType == NodeType.LinkedProcess)
                        {
                            sqlString = "SELECT PROCESS_NAME FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId " +
                                                                                                                                                               (isSkinTemplate ? " AND STATUS = " + (int)SkinTemplateStatus.Published + ")" : ")");
                            dbCommand_1 = dbAccessor.GetSqlStringCommand(sqlString);
                            dbAccessor.AddInParameter(dbCommand_1, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(embeddedItem));
                            // The embedded process gets its id now. Its name is filled in only if
                            // the lookup returns a row.
                            node.EmbeddedProcess = new ProcessIdentity();
                            node.EmbeddedProcess.Id = embeddedItem;
                            isExecute = true;
                        }
                        else if (Enums.GetActivityTypeFromNodeType((short)nodeIdentity.NodeType) != ActivityType.Normal)
                        {
                            sqlString = "SELECT ACTIVITY_NAME, AUTOMATIC FROM ACTIVITY WHERE PROCESS_ID = @ProcessID AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId " +
                                        (isSkinTemplate ? " AND STATUS = " + (int)SkinTemplateStatus.Published : string.Empty);
                            sqlString += ") AND NODE_ID = @NodeID";
                            dbCommand_1 = dbAccessor.GetSqlStringCommand(sqlString);
                            dbAccessor.AddInParameter(dbCommand_1, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                            dbAccessor.AddInParameter(dbCommand_1, "@Version", DbType.Double, processIdentity.Version);
                            dbAccessor.AddInParameter(dbCommand_1, "@NodeID", DbType.Int16, nodeIdentity.Id);
                            isExecute = true;
                            isActivity = true;
                        }

                        // node.Identity is set from BP_NODE before the second query runs, so the
                        // node keeps that identity even when the second query returns no row.
                        if (isExecute)
                        {
                            node.Identity = nodeIdentity;
                            using (Common.Database.DatabaseReader dr_1 = dbAccessor.ExecuteReader(dbCommand_1))
                            {
                                if (dr_1.Read())
                                {
                                    // Both follow-up queries return the name in column 0, and it
                                    // becomes the node identity's Name.
                                    nodeIdentity.Name = Convert.ToString(dr_1.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                                    // This compares against the type just read from BP_NODE.
                                    if (node.EmbeddedProcess != null && nodeIdentity.NodeType == NodeType.LinkedProcess)
                                    {
                                        node.EmbeddedProcess.Name = nodeIdentity.Name;
                                    }
                                    if (isActivity)
                                    {
                                        // AUTOMATIC is read only on the activity path, because the
                                        // linked-process query returns a single column.
                                        node.IsAutomaticActivity = Convert.ToBoolean(dr_1.GetColumnValue(1), CultureInfo.InvariantCulture);
                                    }
                                    node.Identity = nodeIdentity;
                                }
                            }
                        }
                        else
                        {
                            // Nodes with no follow-up query keep the BP_NODE type and id, with no
                            // name.
                            node.Identity = nodeIdentity;
                        }
                        nodes.Add(node);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ErrorHandling.ExceptionHandler.CreateSystemException(ErrorHandling.ErrorCode.ErrorSystemNotAvailable, dbEx);
            }
            return nodes;
        }

        /// <summary>
        /// Get node origins and start node status - used for running a process - called by Execute
        /// </summary>
        /// <param name="node"> Node </param>
        public void GetNodeOriginsAndStartNodeStatus(Node node)
        {
            // Only node, its process identity and its node identity are validated. node.Process
            // itself is dereferenced to reach its identity.
            ArgumentValidator.ValidateForNotNull("node", node);
            ArgumentValidator.ValidateForNotNull("processIdentity", node.Process.Identity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", node.Identity);

            try
            {
                Common.Database.DatabaseAccessor dbAccessor = new Common.Database.DatabaseAccessor(this.MainDBConnectionString);

                string sqlString = " SELECT START_NODE_STATUS FROM BP_NODE " +
                                    "WHERE BP_NODE.PROCESS_ID = @ProcessID AND BP_NODE.VERSION = @Version AND NODE_ID = @NodeId";

                Common.Database.DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlString);
                dbAccessor.AddInParameter(dbCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(node.Process.Identity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, node.Process.Identity.Version);
                dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, node.Identity.Id);

                using (Common.Database.DatabaseReader dr = dbAccessor.ExecuteReader(dbCommand))
                {
                    // If no row matches or START_NODE_STATUS is NULL, IsAfterStartNode keeps
                    // whatever value the node already had. A stored 0 gives false, and any other
                    // value gives true.
                    if (dr.Read())
                    {
                        if (dr.IsDBNull(0) == false)
                        {
                            if (Convert.ToInt16(dr.GetColumnValue(0), CultureInfo.InvariantCulture) == 0)
                            {
                                node.IsAfterStartNode = false;
                            }
                            else
                            {
                                node.IsAfterStartNode = true;
                            }
                        }
                    }
                }
                // Origins are loaded after the reader is disposed, and they are loaded even when
                // no BP_NODE row was found.
                node.Origins = this.GetNodeOrigins(node.Process.Identity, node.Identity);
            }
            catch (DbException dbEx)
            {
                throw ErrorHandling.ExceptionHandler.CreateSystemException(ErrorHandling.ErrorCode.ErrorSystemNotAvailable, dbEx);
            }
        }

        /// <summary>
        /// get runtime data for the this node identified by processId and nodeId
        /// runtime data consists of status of node, start /end status , branch type , state , origins , destinations, dependants
        /// </summary>
        /// <param name="node"> Node instance</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "It is needed in the same method")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "it is needed")]
        public void GetRuntimeDataForNode(Node node)
        {
            ArgumentValidator.ValidateForNotNull("node", node);
            ArgumentValidator.ValidateForNotNull("processIdentity", node.Process.Identity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", node.Identity);

            try
            {
                Common.Database.DatabaseAccessor dbAccessor = new Common.Database.DatabaseAccessor(this.MainDBConnectionString);

                // One row is read for the node, joined to BUSINESS_PROCESS on both process id and
                // version to obtain PROCESS_TYPE and ARCHIVE_TO_PI. The code below reads columns 0
                // to 20 by position, so any change to this select list must renumber every
                // GetColumnValue and IsDBNull index.
                string sqlString = " SELECT START_NODE_STATUS, STATE, STATE_SCOPE," +
                                    @"MILESTONE_PENDING, MILESTONE_PENDING_SCOPE, 
                                    EVENT_PENDING, EVENT_PENDING_SCOPE,
                                    BRANCHING_DEF_NODE_ID, RUNTIME_SETTINGS,
                                    ACTIVATION, BP_NODE.DESIGN_TIME_SETTINGS, 
                                    MILESTONE_DUE_DATE, MILESTONE_DUE_DATE_SCOPE,
                                    EVENT_COMPLETED, EVENT_COMPLETED_SCOPE,MILESTONE_COMPLETED, MILESTONE_COMPLETED_SCOPE, EMBEDDED_ITEM,
                                    NODE_TYPE, PROCESS_TYPE, BUSINESS_PROCESS.ARCHIVE_TO_PI " +
                                    "FROM BP_NODE INNER JOIN BUSINESS_PROCESS ON BP_NODE.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID" +
                                    @" AND  BP_NODE.VERSION = BUSINESS_PROCESS.VERSION
	                                  WHERE BP_NODE.PROCESS_ID = @ProcessID AND BP_NODE.VERSION = @Version AND NODE_ID = @NodeId";

                Common.Database.DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlString);
                dbAccessor.AddInParameter(dbCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(node.Process.Identity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, node.Process.Identity.Version);
                dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, node.Identity.Id);

                using (Common.Database.DatabaseReader dr = dbAccessor.ExecuteReader(dbCommand))
                {
                    // If no row exists, none of the fields below are touched, but the related
                    // collections after the reader block are still loaded.
                    if (dr.Read())
                    {
                        if (dr.IsDBNull(0) == false)
                        {
                            if (Convert.ToInt16(dr.GetColumnValue(0), CultureInfo.InvariantCulture) == 0)
                            {
                                node.IsAfterStartNode = false;
                            }
                            else
                            {
                                node.IsAfterStartNode = true;
                            }
                        }
                        // STATE becomes a default state. A blank or whitespace-only name is
                        // ignored after trimming, and STATE_SCOPE is applied only when it is not
                        // NULL.
                        if (dr.IsDBNull(1) != true)
                        {
                            StateSummary state = new StateSummary();
                            state.Identity.Name = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                            if (string.IsNullOrEmpty(state.Identity.Name) == false)
                            {
                                if (dr.IsDBNull(2) == false)
                                {
                                    state.Scope = Convert.ToInt16(dr.GetColumnValue(2), CultureInfo.InvariantCulture);
                                }
                                state.IsDefault = true;
                                // The state is added only if node.States has no entry with the
                                // same name, so repeated calls do not create duplicates.
                                // SingleOrDefault throws if the collection already holds two
                                // entries with that name.
                                if (node.States.SingleOrDefault(item => item.Identity.Name == state.Identity.Name) == null)
                                {
                                    node.States.Add(state);
                                }
                            }
                        }
                        if (dr.IsDBNull(3) == false)
                        {
                            node.MilestoneAvailable = new MilestoneSummary();
                            node.MilestoneAvailable.Identity.Name = Convert.ToString(dr.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                            node.MilestoneAvailable.Scope = Convert.ToInt16(dr.GetColumnValue(4), CultureInfo.InvariantCulture);

                            // The display name is the trimmed name plus a localized local or
                            // global scope suffix. Any other scope value leaves DisplayName unset.
                            if (node.MilestoneAvailable.Scope == (short)MilestoneScope.Local)
                            {
                                node.MilestoneAvailable.DisplayName = node.MilestoneAvailable.Identity.Name.Trim() + Strings.GetString(StringName.LocalProcessScope);
                            }
                            else if (node.MilestoneAvailable.Scope == (short)MilestoneScope.Global)
                            {
                                node.MilestoneAvailable.DisplayName = node.MilestoneAvailable.Identity.Name.Trim() + Strings.GetString(StringName.GlobalProcessScope);
                            }
                        }

                        // The pending fire event (columns 5 and 6) follows the same pattern as the
                        // pending milestone, using EventScope for the suffix choice.
                        if (dr.IsDBNull(5) == false)
                        {
                            node.AvailableFireEvent = new EventIdentity();
                            node.AvailableFireEvent.Name = Convert.ToString(dr.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                            node.AvailableFireEvent.Scope = Convert.ToInt16(dr.GetColumnValue(6), CultureInfo.InvariantCulture);

                            if (node.AvailableFireEvent.Scope == (short)EventScope.Local)
                            {
                                node.AvailableFireEvent.DisplayName = node.AvailableFireEvent.Name.Trim() + Strings.GetString(StringName.LocalProcessScope);
                            }
                            else if (node.AvailableFireEvent.Scope == (short)EventScope.Global)
                            {
                                node.AvailableFireEvent.DisplayName = node.AvailableFireEvent.Name.Trim() + Strings.GetString(StringName.GlobalProcessScope);
                            }
                        }
                        // BranchingRules is created only when a default branching node id is
                        // stored. Its presence later decides whether the branching rules are
                        // loaded at all.
                        if (dr.IsDBNull(7) == false)
                        {
                            node.BranchingRules = new BranchingRules();
                            node.BranchingRules.DefaultNode = new NodeIdentity();
                            node.BranchingRules.DefaultNode.Id = Convert.ToInt16(dr.GetColumnValue(7), CultureInfo.InvariantCulture);
                        }
                        // RUNTIME_SETTINGS is kept both as its raw number and as flags. For
                        // example, a value with only the evaulateScoreWhenAvailable bit set makes
                        // ShouldEvaluateScoreWhenAvailable true and
                        // ShouldEvaluateScoreWhenCompleted false.
                        node.RuntimeSettings = Convert.ToInt16(dr.GetColumnValue(8), CultureInfo.InvariantCulture);
                        NodeRuntimeSettings runtimeSettings = (NodeRuntimeSettings)Convert.ToInt16(dr.GetColumnValue(8), CultureInfo.InvariantCulture);

                        node.ShouldEvaluateScoreWhenAvailable = (runtimeSettings & NodeRuntimeSettings.evaulateScoreWhenAvailable) == NodeRuntimeSettings.evaulateScoreWhenAvailable;
                        node.ShouldEvaluateScoreWhenCompleted = (runtimeSettings & NodeRuntimeSettings.evaulateScoreWhenCompleted) == NodeRuntimeSettings.evaulateScoreWhenCompleted;
                        node.ActivationProbability = Convert.ToInt16(dr.GetColumnValue(9), CultureInfo.InvariantCulture);
                        // The design-time settings XML is stored untrimmed, unlike the name
                        // columns.
                        if (dr.IsDBNull(10) == false)
                        {
                            node.DesignTimeSettingsXml = Convert.ToString(dr.GetColumnValue(10), CultureInfo.InvariantCulture);
                        }
                        // The due-date milestone, the completed event and the completed milestone
                        // each use a name column followed by its scope column, and each is created
                        // only when its name is not NULL. No display name is built for them.
                        if (dr.IsDBNull(11) == false)
                        {
                            node.DueDateMilestone = new MilestoneSummary();
                            node.DueDateMilestone.Identity.Name = Convert.ToString(dr.GetColumnValue(11), CultureInfo.InvariantCulture).Trim();
                            node.DueDateMilestone.Scope = Convert.ToInt16(dr.GetColumnValue(12), CultureInfo.InvariantCulture);
                        }
                        if (dr.IsDBNull(13) == false)
                        {
                            node.CompletedFireEvent = new EventIdentity();
                            node.CompletedFireEvent.Name = Convert.ToString(dr.GetColumnValue(13), CultureInfo.InvariantCulture).Trim();
                            node.CompletedFireEvent.Scope = Convert.ToInt16(dr.GetColumnValue(14), CultureInfo.InvariantCulture);
                        }

                        if (dr.IsDBNull(15) == false)
                        {
                            node.MilestoneCompleted = new MilestoneSummary();
                            node.MilestoneCompleted.Identity.Name = Convert.ToString(dr.GetColumnValue(15), CultureInfo.InvariantCulture).Trim();
                            node.MilestoneCompleted.Scope = Convert.ToInt16(dr.GetColumnValue(16), CultureInfo.InvariantCulture);
                        }

                        if (dr.IsDBNull(17) == false)
                        {
                            node.EmbeddedName = Convert.ToString(dr.GetColumnValue(17), CultureInfo.InvariantCulture).Trim();
                        }
                        // Enum.IsDefined is given the value's name. For a NodeType value with no
                        // named member, ToString yields digits rather than a member name, so the
                        // check returns false.
                        bool nodeTypeExists = Enum.IsDefined(typeof(NodeType), node.Identity.NodeType.ToString());
                        // The caller's node type is replaced by BP_NODE's NODE_TYPE only when it
                        // is Milestone, Undefined or not a named member. Any other type set by the
                        // caller is kept.
                        if (node.Identity.NodeType == NodeType.Milestone || node.Identity.NodeType == NodeType.Undefined || !nodeTypeExists)
                        {
                            node.Identity.NodeType = (NodeType)Convert.ToInt16(dr.GetColumnValue(18), CultureInfo.InvariantCulture);
                        }
                        // The process type is set on the shared Process object, not on the node,
                        // and only when PROCESS_TYPE is not NULL.
                        if (dr.IsDBNull(19) == false)
                        {
                            node.Process.ProcessType = (ProcessType)Convert.ToInt16(dr.GetColumnValue(19), CultureInfo.InvariantCulture);
                        }
                        // ARCHIVE_TO_PI maps to IncludeInAnalytics: 0 gives false, and any other
                        // value gives true.
                        if (Convert.ToInt16(dr.GetColumnValue(20), CultureInfo.InvariantCulture) == 0)
                        {
                            node.IncludeInAnalytics = false;
                        }
                        else
                        {
                            node.IncludeInAnalytics = true;
                        }
                    }
                }
                // Branching rules are fetched only when a default branching node was read above.
                if (node.BranchingRules != null)
                {
                    node.BranchingRules.Rules = this.GetNodeBranchingRules(node.Process.Identity, node.Identity);
                }
                // Destinations, dependants and origins are always loaded here, after the main
                // reader is disposed, whether or not the BP_NODE row existed.
                node.Destinations = this.GetNodeDestinations(node.Process.Identity, node.Identity);
                node.Dependants = this.GetNodeDependants(node.Process.Identity, node.Identity);
                node.Origins = this.GetNodeOrigins(node.Process.Identity, node.Identity);

                // Only nodes whose runtime type is ActivityNode receive digital assistant rule
                // mappings. Other node types are left unchanged.
                ActivityNode activityNode = node as ActivityNode;

                if (activityNode != null)
                {
                    //Get list of DigitalAssistantRules for the specific ActivityNode.
                    activityNode.DigitalAssistantRuleData = this.GetDigitalAssistantRuleMappings(node.Process.Identity, node.Identity);
                }

            }
            catch (DbException dbEx)
            {
                // A DbException from the main query or from any of the follow-up lookups called
                // within this try becomes the same system-not-available exception.
                throw ErrorHandling.ExceptionHandler.CreateSystemException(ErrorHandling.ErrorCode.ErrorSystemNotAvailable, dbEx);
            }
        }
        #endregion
    }
}
