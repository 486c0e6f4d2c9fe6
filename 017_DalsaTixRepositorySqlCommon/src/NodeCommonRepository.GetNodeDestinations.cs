using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Activities;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities;

namespace DalsaTix.Repository.SqlCommon
{
	#region class NodeCommonRepository
	/// <summary>
	/// NodeCommonRepository provides method implementations that involves SQL command(s), so that it can be
    /// use in multiple environment such as on premise or online(cloud). This class is also responsible for
	/// executing SQL commands for reading the node information(s) from the currently configured repository. 
	/// </summary>
    public partial class NodeCommonRepository : BaseRepository, INodeRepository
	{
		#region INodeRepository Members

        /// <summary>
		/// Retrieves all nodes associated with the specified process and version.
		/// </summary>
        /// <param name="processIdentity">ProcessIdentity object contains the node id which need to be retrieved</param>
		/// <returns>NodeIdentityCollection</returns>
		public NodeIdentityCollection GetAssociatedNodes(ProcessIdentity processIdentity)
        {
            // The collection is created before the query runs, so a process version with no nodes
            // returns an empty collection, not null.
            NodeIdentityCollection nodeIdentityCollection = new NodeIdentityCollection();
			try
			{				
                // This check runs inside the try, but its argument exception is not a DbException,
                // so it is not wrapped.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                string queryString = @"SELECT NODE_ID FROM BP_NODE WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";
				// A new accessor is built from MainDBConnectionString on every call, so no
				// connection state is shared between calls.
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer); 
				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(queryString);
                //Modified this call made to add parameter with type as binary as type
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                // The version is matched by exact equality, so the value must equal the stored
                // VERSION as the database compares it.
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Double, processIdentity.Version);  
				
				// The using block disposes the reader even when a row conversion throws part-way
				// through, so a failed read does not leave the reader open.
				using(DatabaseReader dr = databaseAccessor.ExecuteReader(dbCommand))
				{
					while (dr.Read() == true)
					{
						NodeIdentity nodeIdentity = new NodeIdentity(); 
                        // Convert.ToInt16 throws OverflowException for ids outside -32768..32767.
                        // That is not a DbException, so it reaches the caller unwrapped.
                        nodeIdentity.Id = Convert.ToInt16(dr.GetColumnValue(0), CultureInfo.InvariantCulture); 
 						nodeIdentityCollection.Add(nodeIdentity); 
					}  
				}
			}
            catch (DbException dbException)
            {
				// Only DbException is wrapped as DATA_SOURCE_ERROR. Validation and conversion
				// errors propagate as they were raised.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_SOURCE_ERROR,dbException);  
            }
            return nodeIdentityCollection;
		}

        /// <summary>
        /// Retrieves the destinations of the specified node with their names.
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity object contains the node id which need to be retrieved</param>
        /// <param name="nodeId">Node identities for which to find the destinations</param>
        /// <returns>NodeSummaryCollection</returns>
        public NodeSummaryCollection GetDestinationsWithNames(ProcessIdentity processIdentity, short nodeId)
        {
            // The id must be non-empty here because it is converted to the binary parameter. An
            // empty id is rejected before any connection is opened.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id); 
            
            NodeSummaryCollection nodeIdentityCollection = new NodeSummaryCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer); 
                // The inner join drops destination links whose target has no BP_NODE row in the
                // same process and version. The left outer join keeps destinations that have no
                // ACTIVITY row, and for those ACTIVITY_NAME is NULL.
                string queryString = @"SELECT DESTINATION.DESTINATION_ID, BP_NODE.NODE_TYPE, BP_NODE.COMBINED_ACTIVITY_TYPE, 
						   ACTIVITY.ACTIVITY_NAME FROM DESTINATION INNER JOIN BP_NODE ON
                            DESTINATION.DESTINATION_ID = BP_NODE.NODE_ID AND 
                            DESTINATION.PROCESS_ID = BP_NODE.PROCESS_ID AND 
                            DESTINATION.VERSION = BP_NODE.VERSION 
                            LEFT OUTER JOIN ACTIVITY ON 
                            DESTINATION.PROCESS_ID = ACTIVITY.PROCESS_ID AND 
                            DESTINATION.VERSION = ACTIVITY.VERSION AND 
                            ACTIVITY.NODE_ID = DESTINATION.DESTINATION_ID WHERE 
						    DESTINATION.NODE_ID = @NodeId AND 
						    DESTINATION.PROCESS_ID = @ProcessId AND 
						    DESTINATION.VERSION = @Version ORDER BY ACTIVITY.ACTIVITY_NAME, DESTINATION.NODE_ORDER";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(queryString);
                //Modified this call made to add parameter with type as binary as type
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);

                using (DatabaseReader dr = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dr.Read() == true)
                    {
                        NodeSummary nodeSummary = new NodeSummary();
                        nodeSummary.Identity.Id = Convert.ToInt16(dr.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // The cast does no range check, so a NODE_TYPE value with no matching
                        // NodeType member is kept as its bare number.
                        nodeSummary.Identity.NodeType = (NodeType)(Convert.ToInt16(dr.GetColumnValue(1), CultureInfo.InvariantCulture));
                        // COMBINED_ACTIVITY_TYPE is read as a 32-bit value while the other columns
                        // are 16-bit. A stored value above 32767 is therefore still accepted here.
                        nodeSummary.CombinedActivityType = Convert.ToInt32(dr.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // Convert.ToString turns a DBNull name from the outer join into an empty
                        // string, so unnamed destinations carry "" rather than null.
                        nodeSummary.Identity.Name = Convert.ToString(dr.GetColumnValue(3), CultureInfo.InvariantCulture);
                        nodeIdentityCollection.Add(nodeSummary);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_SOURCE_ERROR, dbException);
            }
            return nodeIdentityCollection;
        }

        /// <summary>
		/// Retrieves the destinations of the specified node
		/// </summary>
        /// <param name="processIdentity">ProcessIdentity object contains the node id which need to be retrieved.</param>
        /// <param name="nodeId">NodeId Node identities for which to fine the destinations</param>
		/// <returns>NodeSummaryCollection</returns>
		public NodeSummaryCollection GetDestinations(ProcessIdentity processIdentity, short nodeId)
        {
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity); 
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id); 
            
			NodeSummaryCollection nodeIdentityCollection = new NodeSummaryCollection();
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer); 
				// Unlike GetDestinationsWithNames, this reads no names, and the order is purely
				// DESTINATION.NODE_ORDER. The implicit join still skips links whose target has no
				// BP_NODE row.
				string queryString = @"SELECT DESTINATION.DESTINATION_ID, BP_NODE.NODE_TYPE, BP_NODE.COMBINED_ACTIVITY_TYPE 
						   from DESTINATION,BP_NODE where 
						   DESTINATION.DESTINATION_ID = BP_NODE.NODE_ID AND 
						   DESTINATION.PROCESS_ID = BP_NODE.PROCESS_ID AND 
						   DESTINATION.VERSION = BP_NODE.VERSION AND 
						   DESTINATION.NODE_ID = @NodeId AND 
						   DESTINATION.PROCESS_ID = @ProcessId AND 
						   DESTINATION.VERSION = @Version ORDER BY DESTINATION.NODE_ORDER";
				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(queryString);
                //Modified this call made to add parameter with type as binary as type
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);
    
				using(DatabaseReader dr = databaseAccessor.ExecuteReader(dbCommand))
				{
					while (dr.Read() == true)
					{    
						NodeSummary nodeSummary = new NodeSummary(); 
                        nodeSummary.Identity.Id = Convert.ToInt16(dr.GetColumnValue(0), CultureInfo.InvariantCulture); 
                        nodeSummary.Identity.NodeType = (NodeType) (Convert.ToInt16(dr.GetColumnValue(1), CultureInfo.InvariantCulture)); 
                        nodeSummary.CombinedActivityType = Convert.ToInt32(dr.GetColumnValue(2), CultureInfo.InvariantCulture); 
						nodeIdentityCollection.Add(nodeSummary); 
					}  
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_SOURCE_ERROR,dbException);  
			}
			return nodeIdentityCollection;
		}

        /// <summary>
        /// Determines whether a node is a start node.
        /// </summary>
        /// <param name="node">Node whose start status needs to be determined</param>
        /// <returns>Whether a node is start node</returns>
        public bool IsStartNode(Node node)
        {
            ArgumentValidator.ValidateForNotNull("node", node);
            // The default is false, so an unknown node reads as "not a start node" rather than
            // raising an error.
            bool isStartNode = false;

            try
            {
                // START_NODE_STATUS is the same flag that GetNextNodes filters on with the value 1
                // when asked for entry nodes.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer); 
                string queryString = string.Empty;

                //Query to check if a node is a start node
                queryString = @"SELECT START_NODE_STATUS FROM BP_NODE
						WHERE NODE_ID = @NODE_ID AND PROCESS_ID = @ProcessID AND VERSION = @Version";

               DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(queryString);
                //Modified this call made to add parameter with type as binary as type
                databaseAccessor.AddInParameter(dbCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(node.Process.Identity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, node.Process.Identity.Version);
                // The node is identified by its own id together with the id and version of its
                // owning process. node.Process and its Identity must be set, because only node
                // itself is checked for null.
                databaseAccessor.AddInParameter(dbCommand, "@NODE_ID", DbType.Int16, node.Identity.Id);

                using(DatabaseReader dr = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dr.Read() == true)
                    {
                        // A NULL START_NODE_STATUS leaves the result false, as does a missing row.
                        // Any non-zero value means start node, for example 1 or 2 both give true.
                        // If several rows match, the last non-null one decides.
                        if (dr.IsDBNull(0) == false)
                        {
                            if (Convert.ToInt16(dr.GetColumnValue(0), CultureInfo.InvariantCulture) == 0)
                            {
                                isStartNode = false;
                            }
                            else
                            {
                                isStartNode = true;
                            }
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_SOURCE_ERROR, dbException);
            }
            return isStartNode;
        }

        /// <summary>
        /// Gets Node Summary.
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity of the process to which node belongs</param>
        /// <param name="nodeId">NodeId of the node which need to be retrieved</param>
        /// <returns>Node Summary of the specified node</returns>
        public NodeSummary GetNodeSummary(ProcessIdentity processIdentity, Int16 nodeId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            NodeSummary nodeSummary = new NodeSummary();
            
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer); 
                string queryString = string.Empty;

                queryString = @" SELECT NODE_TYPE, NODE_ID  
							    FROM BP_NODE
							    WHERE PROCESS_ID = @ProcessID AND VERSION = @Version 
                                AND NODE_ID = @NODE_ID";

               DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(queryString);
                //Modified this call made to add parameter with type as binary as type
                databaseAccessor.AddInParameter(dbCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                databaseAccessor.AddInParameter(dbCommand, "@NODE_ID", DbType.Int16, nodeId);

                using(DatabaseReader dr = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // If no BP_NODE row matches, the loop never runs and the caller gets a new
                    // NodeSummary with default values instead of null. If several rows match, the
                    // last one read wins.
                    while (dr.Read() == true)
                    {
                        nodeSummary.Identity.NodeType = (NodeType)Convert.ToInt16(dr.GetColumnValue(0), CultureInfo.InvariantCulture);
                        nodeSummary.Identity.Id = Convert.ToInt16(dr.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // This is the same refinement as in GetNextNodes. Activity and Subflow
                        // nodes take their final type from the activity's ACTIVITY_TYPE, and keep
                        // the BP_NODE type when no ACTIVITY row exists.
                        if (nodeSummary.Identity.NodeType == NodeType.Activity
                            || nodeSummary.Identity.NodeType == NodeType.Subflow)
                        {
                            queryString = @"SELECT ACTIVITY_TYPE
                                    FROM ACTIVITY
							        WHERE PROCESS_ID = @ProcessID AND VERSION = @Version AND NODE_ID = @NodeID";

                            DatabaseCommand dbCommandInner = databaseAccessor.GetSqlStringCommand(queryString);
                            //Modified this call made to add parameter with type as binary as type
                            databaseAccessor.AddInParameter(dbCommandInner, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                            databaseAccessor.AddInParameter(dbCommandInner, "@Version", DbType.Double, processIdentity.Version);
                            databaseAccessor.AddInParameter(dbCommandInner, "@NodeID", DbType.Int16, nodeSummary.Identity.Id);

                            // The inner reader is opened and disposed for each qualifying outer
                            // row, while the outer reader is still open.
                            using(DatabaseReader drInner = databaseAccessor.ExecuteReader(dbCommandInner))
                            {
                                if (drInner.Read() == true)
                                {
                                    nodeSummary.Identity.NodeType = 
                                        Enums.GetNodeTypeFromActivityType((ActivityType)Convert.ToInt16(drInner.GetColumnValue(0), CultureInfo.InvariantCulture));                                
                                }
                            }
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_SOURCE_ERROR, dbException);
            }
            return nodeSummary;
        }

        /// <summary>
        /// Gets next nodes as
        /// node - number of entryNodes
        /// destination - list of destinations from the specified node
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity of the process to which node belongs</param>
        /// <param name="nodeId">NodeId of the node which need to be retrieved.
        /// If nodeId = -1, then return entryNodes</param>
        /// <returns>Returns start nodes if nodeId = -1 else returns list of destinations from the
        /// specified node id</returns>
        public NodeSummaryCollection GetNextNodes(ProcessIdentity processIdentity, Int16 nodeId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            NodeSummaryCollection nodeCollection = new NodeSummaryCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer); 
                string queryString = string.Empty;

                // A nodeId of -1 asks for the flow's entry points, meaning the BP_NODE rows
                // flagged with START_NODE_STATUS = 1, instead of the destinations of one node. Any
                // other value, including other negatives, is treated as a real node id and looked
                // up in DESTINATION.
                if (nodeId == -1)
                {
                    queryString = @" SELECT NODE_TYPE, NODE_ID  
							    FROM BP_NODE
							    WHERE PROCESS_ID = @ProcessID AND VERSION = @Version AND 
                                START_NODE_STATUS = 1";
                }
                else
                {
                    // In this branch NODE_TYPE comes from the DESTINATION row itself, not from
                    // BP_NODE, so the type is whatever was stored with the link.
                    queryString = @" SELECT NODE_TYPE, DESTINATION_ID  
							    FROM DESTINATION
							    WHERE PROCESS_ID = @ProcessID AND VERSION = @Version 
                                AND NODE_ID = @NODE_ID";
                }

               DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(queryString);
                //Modified this call made to add parameter with type as binary as type
                databaseAccessor.AddInParameter(dbCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                
                // if it is start node, then it is not necessary to get the nodeid.
                if (nodeId != -1)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@NODE_ID", DbType.Int16, nodeId);
                }

                using(DatabaseReader dr = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dr.Read() == true)
                    {
                        NodeSummary nodeSummary = new NodeSummary();
                        nodeSummary.Identity.NodeType = (NodeType)Convert.ToInt16(dr.GetColumnValue(0), CultureInfo.InvariantCulture);
                        nodeSummary.Identity.Id = Convert.ToInt16(dr.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // Activity and Subflow rows get a refined type from ACTIVITY_TYPE through
                        // Enums.GetNodeTypeFromActivityType. If no ACTIVITY row matches, the type
                        // read from the outer query is kept. This costs one extra query per such
                        // row.
                        if (nodeSummary.Identity.NodeType == NodeType.Activity
                            || nodeSummary.Identity.NodeType == NodeType.Subflow)
                        {
                            queryString = @"SELECT ACTIVITY_TYPE
                                    FROM ACTIVITY
							        WHERE PROCESS_ID = @ProcessID AND VERSION = @Version AND NODE_ID = @NodeID";

                            DatabaseCommand dbCommandInner = databaseAccessor.GetSqlStringCommand(queryString);
                            //Modified this call made to add parameter with type as binary as type
                            databaseAccessor.AddInParameter(dbCommandInner, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                            databaseAccessor.AddInParameter(dbCommandInner, "@Version", DbType.Double, processIdentity.Version);
                            databaseAccessor.AddInParameter(dbCommandInner, "@NodeID", DbType.Int16, nodeSummary.Identity.Id);

                            using(DatabaseReader drInner = databaseAccessor.ExecuteReader(dbCommandInner))
                            {
                                // Only the first ACTIVITY row is used. Any further rows for the
                                // same node are ignored.
                                if (drInner.Read() == true)
                                {
                                    nodeSummary.Identity.NodeType = 
                                        Enums.GetNodeTypeFromActivityType((ActivityType)Convert.ToInt16(drInner.GetColumnValue(0), CultureInfo.InvariantCulture));
                                }
                            }
                        }
                        // Every row is added, whether or not its type was refined. With no rows,
                        // the method returns an empty collection, never null.
                        nodeCollection.Add(nodeSummary);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_SOURCE_ERROR, dbException);
            }
            return nodeCollection;
        }

        /// <summary>
        /// Gets all destinations of the specific node.
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity of the process to which the node belongs</param>
        /// <param name="nodeIdentity">Node Identity which need to be retrieved</param>
        /// <returns>list of destination nodes for the specified node id</returns>
        public NodeSummaryCollection GetNodeDestinations(ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);

            NodeSummaryCollection nodeCollection = new NodeSummaryCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string queryString = string.Empty;

                // This query has no ORDER BY, so callers must not rely on the row order. NODE_TYPE
                // here is the value stored on the DESTINATION row.
                queryString = @" SELECT DESTINATION_ID, NODE_TYPE
								FROM DESTINATION
								WHERE PROCESS_ID = @ProcessID AND VERSION = @Version AND NODE_ID = @Nodeid";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(queryString);

                //Modified this call made to add parameter with type as binary as type
                databaseAccessor.AddInParameter(dbCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeIdentity.Id);

                using(DatabaseReader dr = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dr.Read() == true)
                    {
                        NodeSummary nodeSummary = new NodeSummary();
                        nodeSummary.Identity.Id = Convert.ToInt16(dr.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // Only the id and node type are filled. The name and combined activity
                        // type keep their defaults, unlike GetDestinationsWithNames.
                        nodeSummary.Identity.NodeType = (NodeType)Convert.ToInt16(dr.GetColumnValue(1), CultureInfo.InvariantCulture);
                        nodeCollection.Add(nodeSummary);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_SOURCE_ERROR, dbException);
            }
            return nodeCollection;
        }

        /// <summary>
        /// Gets all node depends on the specific node.
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity of the process to which the node belongs</param>
        /// <param name="nodeIdentity">Node Identity which need to be retrieved</param>
        /// <returns>list of nodes depends on the specified node id</returns>
        public NodeSummaryCollection GetNodeDependants(ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);

            NodeSummaryCollection nodeCollection = new NodeSummaryCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string queryString = string.Empty;

                // Each DEPENDANT row for the node becomes one summary. Only the id and the
                // optional flag are filled; the node type keeps its default.
                queryString = @" SELECT DEPENDANT_ID, OPTIONAL 
								FROM DEPENDANT
								WHERE PROCESS_ID = @ProcessID AND VERSION = @Version AND NODE_ID = @Nodeid";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(queryString);

                //Modified this call made to add parameter with type as binary as type
                databaseAccessor.AddInParameter(dbCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeIdentity.Id);

                using(DatabaseReader dr = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dr.Read() == true)
                    {
                        NodeSummary nodeSummary = new NodeSummary();
                        nodeSummary.Identity.Id = Convert.ToInt16(dr.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // OPTIONAL is read as a number. 0 means mandatory and any other value
                        // means optional, so 1 and -1 both give true.
                        if (Convert.ToInt16(dr.GetColumnValue(1), CultureInfo.InvariantCulture) == 0)
                        {
                            nodeSummary.IsDependentNodeOptional = false;
                        }
                        else
                        {
                            nodeSummary.IsDependentNodeOptional = true;
                        }
                        nodeCollection.Add(nodeSummary);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_SOURCE_ERROR, dbException);
            }
            return nodeCollection;
        }

        /// <summary>
        /// Gets all node origins of the specific node.
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity of the process to which the node belongs</param>
        /// <param name="nodeIdentity">Node Identity which need to be retrieved</param>
        /// <returns>list of nodes as origins for the specified node id</returns>
        public NodeSummaryCollection GetNodeOrigins(ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);

            NodeSummaryCollection nodeCollection = new NodeSummaryCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string queryString = string.Empty;

                // The lookup is reversed compared with the destination queries. It matches rows
                // whose DESTINATION_ID is the given node and returns their NODE_ID, giving the
                // nodes that lead into it.
                queryString = @" SELECT NODE_ID, NODE_TYPE
								FROM DESTINATION
								WHERE PROCESS_ID = @ProcessID AND VERSION = @Version AND DESTINATION_ID = @Nodeid";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(queryString);

                //Modified this call made to add parameter with type as binary as type
                databaseAccessor.AddInParameter(dbCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeIdentity.Id);

                using(DatabaseReader dr = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dr.Read() == true)
                    {
                        NodeSummary nodeSummary = new NodeSummary();
                        nodeSummary.Identity.Id = Convert.ToInt16(dr.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // The node type is the one stored on the DESTINATION link row, not the
                        // origin node's BP_NODE type.
                        nodeSummary.Identity.NodeType = (NodeType)Convert.ToInt16(dr.GetColumnValue(1), CultureInfo.InvariantCulture);
                        nodeCollection.Add(nodeSummary);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_SOURCE_ERROR, dbException);
            }
            return nodeCollection;
        }

        /// <summary>
        /// Gets all node origins of the specific node with their names.
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity of the process to which the node belongs</param>
        /// <param name="nodeIdentity">Node Identity which need to be retrieved</param>
        /// <returns>list of nodes as origins for the specified node id</returns>
        public NodeSummaryCollection GetNodeOriginsWithNames(ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);

            NodeSummaryCollection nodeCollection = new NodeSummaryCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string queryString = string.Empty;

                // The correlated subquery fetches the origin's activity name for the same process
                // and version. It yields NULL when the origin has no ACTIVITY row, and that NULL
                // becomes an empty string below.
                queryString = @" SELECT NODE_ID, (SELECT ACTIVITY_NAME FROM ACTIVITY ACT WHERE ACT.NODE_ID = DN.NODE_ID AND ACT.PROCESS_ID = @ProcessID AND ACT.VERSION = @Version) As NODE_NAME ,NODE_TYPE
								FROM DESTINATION DN
								WHERE PROCESS_ID = @ProcessID AND VERSION = @Version AND DESTINATION_ID = @Nodeid";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(queryString);

                //Modified this call made to add parameter with type as binary as type
                databaseAccessor.AddInParameter(dbCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeIdentity.Id);

                using(DatabaseReader dr = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dr.Read() == true)
                    {
                        NodeSummary nodeSummary = new NodeSummary();
                        nodeSummary.Identity.Id = Convert.ToInt16(dr.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // Trim strips surrounding whitespace, so names compare equal regardless of
                        // padding around the stored value. A DBNull name becomes "" before the
                        // trim, so Trim is never called on null here.
                        nodeSummary.Identity.Name = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        nodeSummary.Identity.NodeType = (NodeType)Convert.ToInt16(dr.GetColumnValue(2), CultureInfo.InvariantCulture);
                        nodeCollection.Add(nodeSummary);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATA_SOURCE_ERROR, dbException);
            }
            return nodeCollection;
        }

		#endregion INodeRepository Members
	}
		#endregion class NodeCommonRepository
}
