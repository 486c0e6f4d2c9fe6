/*
 * Reads activity-node data for one process version from the main database: activity lists,
 * per-skin node settings, static and dynamic resources, the due-date variable, branching rules and
 * origin states. Each method opens its own DatabaseAccessor, binds parameters into a SQL string
 * command, maps each reader row onto a model object, and turns a DbException into a system
 * exception with ErrorCode.UnKnownError, while other exceptions pass through unchanged.
 * GetSkinActivityNodeData is the composite path: it reads the skin's node XML, then calls
 * GetActivityStaticResources, GetActivityDynamicResources and an ActivityCommonRepository to
 * assemble the node's resources. Input/output variables are handed off to the activity repository
 * created by RepositoryFactory. Calls share no state beyond the main connection string, but
 * GetSkinActivityNodeData writes the resolved version back into the skin it receives.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Repository.SqlCommon
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope="class", Justification="No need to avoid excessive class coupling")]
    public partial class NodeCommonRepository : BaseRepository, INodeRepository
    {
        /// <summary>
        /// Gets the list of activities belonging to a specific Process.
        /// </summary>
        public NodeIdentityCollection GetActivityNodes(string processId, double version)
        {
            // The collection starts empty and is returned as it is when the process version has no
            // activities, so a successful call never returns null.
            NodeIdentityCollection activityNodes = new NodeIdentityCollection();

            try
            {
                // A fresh accessor is built on every call; nothing is cached on the repository
                // between methods.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);
                string sql = @"SELECT NODE_ID, ACTIVITY_NAME 
                                FROM ACTIVITY 
						    	WHERE PROCESS_ID = @ProcessID AND VERSION = @Version";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sql);

                // Process ids are strings in the model but binary in the table, so the id is
                // converted to bytes before it is bound as a Binary parameter.
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                databaseAccessor.AddInParameter(dbCommand, "@Version", System.Data.DbType.Decimal, version);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // One NodeIdentity is added per ACTIVITY row. The query has no ORDER BY, so
                    // the list follows whatever order the database returns.
                    while (dbReader.Read())
                    {
                        NodeIdentity node = new NodeIdentity();
                        // NODE_ID is narrowed to a 16-bit short; Convert.ToInt16 throws
                        // OverflowException for values outside -32768..32767, and that exception
                        // is not caught below.
                        node.Id = Convert.ToInt16(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // Trimming removes trailing padding, as found in fixed-width character
                        // columns, so names compare cleanly.
                        node.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        activityNodes.Add(node);
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                // Only database failures are wrapped; conversion and cast errors from the mapping
                // above escape as they are.
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnKnownError, dbException);
            }

            return activityNodes;
        }
        
        /// <summary>
        /// Loads a node's skin property XML for a given skin version, or for the latest one when
        /// skin.Version is 0, then attaches static and dynamic resources, "same as" resource info
        /// and workflow settings. It returns null when no NODE_SKIN row matches, and in that case
        /// runs no further queries. As a side effect skin.Version is set to the version actually
        /// read, so a caller passing 0 gets the resolved version back in its own object.
        /// </summary>
        public SkinNodeEntity GetSkinActivityNodeData(SkinIdentity skin, NodeIdentity nodeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("skin", skin);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);

            string sql = string.Empty;
            SkinNodeEntity nodeEntity = null;

            ActivityCommonRepository activityCommonRepository = new ActivityCommonRepository();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);
                // Version 0 selects the second query, which takes MAX(VERSION) over all rows of
                // the skin. Example: stored versions 1, 2 and 3 with skin.Version 0 read the node
                // at version 3. If version 3 has no row for this node the reader is empty and the
                // method returns null, even when older versions have one.
                if (skin.Version != 0)
                {
                    sql = @"SELECT NODE_PROPERTY_DATA, VERSION FROM NODE_SKIN WHERE SKIN_ID = @SkinId AND VERSION = @Version
                                      AND NODE_ID = @NodeId";
                }
                else
                {
                    sql = @"SELECT NODE_PROPERTY_DATA, VERSION FROM NODE_SKIN WHERE SKIN_ID = @SkinId AND VERSION = 
                      (SELECT MAX(VERSION) FROM NODE_SKIN WHERE SKIN_ID = @SkinId2) AND NODE_ID = @NodeId";
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@SkinId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(skin.Id));
                // Both skin-id parameters are bound in either branch. @SkinId2 serves only the MAX
                // subquery, and @Version is bound only when the first query, the one that uses it,
                // was chosen.
                databaseAccessor.AddInParameter(databaseCommand, "@SkinId2", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(skin.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@NodeId", System.Data.DbType.Int16, nodeIdentity.Id);
                if (skin.Version != 0)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Version", System.Data.DbType.Decimal, skin.Version);
                }
                
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Only the first matching row is used.
                    if (dbReader.Read())
                    {
                        // Column 0 holds XML that is deserialized into a SkinNodeEntity. Node id
                        // and node type are then set from the passed identity, overriding anything
                        // the XML carried.
                        nodeEntity = (SkinNodeEntity)XmlConverter.ConvertFromXml(Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture), typeof(SkinNodeEntity));
                        nodeEntity.NodeID = nodeIdentity.Id;
                        // The node type is stored as the enum's integer value in text form; an
                        // enum member whose value is 2 becomes "2".
                        nodeEntity.NodeType = Convert.ToString((int)nodeIdentity.NodeType, CultureInfo.InvariantCulture);
                        // The version read from the row replaces the caller's value before the
                        // resource lookups below, which depend on it. A 0 passed in therefore
                        // resolves to the concrete latest version used for every later query.
                        skin.Version = Convert.ToDouble(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                }

                // Resource assembly runs only when a skin row was found; otherwise nodeEntity
                // stays null.
                if (nodeEntity != null)
                {
                    // This ActivityNode only carries data: ActivityCommonRepository fills its
                    // Resources, and selected values are copied from it into nodeEntity.
                    ActivityNode activityNode = new ActivityNode();
                    activityNode.Identity.Id = nodeIdentity.Id;

                    ProcessSummary processSummary = new ProcessSummary();
                    // The skin's id and resolved version serve as the process identity for the
                    // resource tables, so resources are read for that same id and version.
                    processSummary.Identity.Id = skin.Id;
                    processSummary.Identity.Version = skin.Version;

                    nodeEntity.Resources = new ActivityResources();

                    //The Activity static resources
                    nodeEntity.Resources = this.GetActivityStaticResources(processSummary.Identity, nodeIdentity);
                    
                    //The Activity dynamic resources if any
                    if (this.GetActivityDynamicResources(processSummary, nodeIdentity) != null)
                    {
                        // Dynamic entries are appended after the static usable ones, so the final
                        // UsableResources list holds static resources first, then dynamic ones in
                        // their query order.
                        nodeEntity.Resources.UsableResources.AddRange(this.GetActivityDynamicResources(processSummary, nodeIdentity));
                    }
                    
                    //Fetch "same As" Activity resource info 
                    activityNode.Resources.SameAsResource = activityCommonRepository.GetPreviousActivityResourceInfo(processSummary.Identity, nodeIdentity);

                    // A new SameAsResource is built only when previous-activity info was found.
                    // Its fields are copied one by one, and SpecificActivity gets a fresh
                    // NodeIdentity carrying only the Id, so no other part of the source identity
                    // reaches the entity.
                    if (activityNode.Resources.SameAsResource != null)
                    {
                        nodeEntity.Resources.SameAsResource = new SameAsResource();
                        nodeEntity.Resources.SameAsResource.SameAsType = activityNode.Resources.SameAsResource.SameAsType;
                        nodeEntity.Resources.SameAsResource.SpecificActivityResourceType = activityNode.Resources.SameAsResource.SpecificActivityResourceType;
                        if (activityNode.Resources.SameAsResource.SpecificActivity != null)
                        {
                            nodeEntity.Resources.SameAsResource.SpecificActivity = new NodeIdentity();
                            nodeEntity.Resources.SameAsResource.SpecificActivity.Id = activityNode.Resources.SameAsResource.SpecificActivity.Id;
                        }
                    }

                    //Fetch "Activity Info"
                    activityCommonRepository.GetActivityInfo(processSummary, activityNode);

                    // GetActivityInfo, called just above, filled activityNode.Resources; only the
                    // advance workflow rules and the dynamic-overwrites-static setting are taken
                    // from it.
                    nodeEntity.Resources.AdvanceWorkflowRules = activityNode.Resources.AdvanceWorkflowRules;

                    nodeEntity.Resources.DynamicResourcesOverwriteStatic = activityNode.Resources.DynamicResourcesOverwriteStatic;
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnKnownError, dbException);
            }

            // Null here means no NODE_SKIN row matched the skin, version and node.
            return nodeEntity;
        }

        /// <summary>
        /// Lists the resources assigned to a node through variables. Each DYN_RES_ACTIVITY_VARIABLE
        /// row becomes a dynamic ActivityResource whose variable id, display name, sequential order
        /// and exclusion flag come from the row and from variable lookups. The result is an empty
        /// collection, not null, when the node has no dynamic resources.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope="class", Justification="No need to avoid excessive class coupling")]
        public ActivityResourceCollection GetActivityDynamicResources(ProcessSummary processSummary, NodeIdentity nodeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processSummary", processSummary);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);

            // Empty on return when no rows match, which callers can add directly to another list.
            ActivityResourceCollection activityResources = new ActivityResourceCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);
                string sql = @"SELECT VAR_ID, SEQ_ASSIGN_ORDER, EXCLUDED FROM DYN_RES_ACTIVITY_VARIABLE 
							WHERE PROCESS_ID = @PROCESSID AND VERSION = @VERSION AND NODE_ID = @NODEID";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@PROCESSID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processSummary.Identity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@VERSION", System.Data.DbType.Double, processSummary.Identity.Version);
                databaseAccessor.AddInParameter(dbCommand, "@NODEID", System.Data.DbType.Int16, nodeIdentity.Id);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        ActivityResource activityResource = new ActivityResource();
                        // Every entry from this table is flagged dynamic and carries a variable
                        // rather than a static resource identity.
                        activityResource.Dynamic = true;
                        activityResource.DynamicResourceVariable = new VariableIdentity();
                        // A variable repository is obtained from the factory for each row and used
                        // only for display-name lookups.
                        IVariableRepository variableRepository = RepositoryFactory.CreateVariableRepository();

                        activityResource.DynamicResourceVariable.Id = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();

                        //If this is an Activity Instance level variable
                        if (processSummary.ProcessType == ProcessType.Activity)
                        {
                            // For Activity-type processes the variable is looked up as owned by
                            // the associated case at version 0, so AssociatedCase must be set for
                            // such processes, or reading CaseId throws NullReferenceException.
                            activityResource.DynamicResourceVariable.OwnerId = processSummary.AssociatedCase.CaseId;
                            activityResource.DynamicResourceVariable.Version = 0;
                            activityResource.DynamicResourceVariable.DisplayName = variableRepository.GetVariableDisplayName(activityResource.DynamicResourceVariable);
                        }

                        // For other process types, or when the case holds no such variable, the
                        // display name comes from the server-owned variable.
                        if (string.IsNullOrEmpty(activityResource.DynamicResourceVariable.DisplayName))
                        {
                        // The fallback looks the name up through a separate identity owned by
                        // GlobalSettings.ServerId, so the resource's own variable keeps the owner
                        // and version set above; only its DisplayName changes.
                        VariableIdentity variableIdentity = new VariableIdentity();
                        variableIdentity.Id = activityResource.DynamicResourceVariable.Id;
                        variableIdentity.OwnerId = GlobalSettings.ServerId;
                        activityResource.DynamicResourceVariable.DisplayName = variableRepository.GetVariableDisplayName(variableIdentity);
                        }

                        // SEQ_ASSIGN_ORDER is narrowed to short, with the same overflow behaviour
                        // as the other Int16 conversions.
                        activityResource.SequentialOrder = Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        // EXCLUDED is a numeric flag: 0 means included, and any other value, such
                        // as 1 or -1, means excluded.
                        if (Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture) == 0)
                        {
                            activityResource.Excluded = false;

                        }
                        else
                        {
                            activityResource.Excluded = true;
                        }

                        activityResources.Add(activityResource);
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnKnownError, dbException);
            }

            return activityResources;
        }
        
        /// <summary>
        /// Reads the fixed resource assignments of a node and splits them by the USABLE_REQUIRED
        /// column. A "U" row becomes an ActivityResource in UsableResources with order and
        /// exclusion; an "R" row becomes a bare ResourceIdentity in RequiredResources; rows with
        /// any other flag are skipped. Both lists are always set, and are empty when the node has
        /// no assignments.
        /// </summary>
        public ActivityResources GetActivityStaticResources(ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);

            ActivityResources activityResources = new ActivityResources();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);
                // The LEFT OUTER JOIN keeps assignments whose resource has no AW_RESOURCE row; for
                // those, columns 5 and 6 come back null and are handled below.
                string sql = @"SELECT ACTIVITY_RESOURCE.USABLE_REQUIRED, ACTIVITY_RESOURCE.RESOURCE_ID, 
							ACTIVITY_RESOURCE.SEQ_ASSIGN_ORDER, ACTIVITY_RESOURCE.EXCLUDED, ACTIVITY_RESOURCE.SERVER_ID, 
                            AW_RESOURCE.RESOURCE_NAME, AW_RESOURCE.RESOURCE_TYPE 
							FROM ACTIVITY_RESOURCE LEFT OUTER JOIN AW_RESOURCE ON ACTIVITY_RESOURCE.RESOURCE_ID = 
							AW_RESOURCE.RESOURCE_ID 
							WHERE PROCESS_ID = @PROCESSID AND VERSION = @VERSION AND NODE_ID = @NODEID";
               

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(dbCommand, "@PROCESSID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@VERSION", System.Data.DbType.Double, processIdentity.Version);
                databaseAccessor.AddInParameter(dbCommand, "@NODEID", System.Data.DbType.Int16, nodeIdentity.Id);

                ActivityResourceCollection usableResources = new ActivityResourceCollection();
                ResourceIdentityCollection requiredResources = new ResourceIdentityCollection();

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                    	// The flag is trimmed and upper-cased with invariant culture, so "u" and "
                    	// U " both count as usable.
                    	if (Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim().ToUpper(CultureInfo.InvariantCulture) == "U")
                    	{
	                        ActivityResource activityResource = new ActivityResource();
	                        activityResource.Dynamic = false;
                        
                        	ResourceIdentity resourceIdentity = new ResourceIdentity();
                        	activityResource.StaticResource = resourceIdentity;
                        	// Column 1 is the binary resource id, cast to byte[] and turned back
                        	// into the model's string form, the reverse of the conversion used
                        	// when binding ids.
                        	activityResource.StaticResource.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(1));
							
							if (!dbReader.IsDBNull(5))
							{
						        activityResource.StaticResource.Name = Convert.ToString(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
							}
							else{
								// A resource missing from AW_RESOURCE gets a localized placeholder
								// name instead of a null name.
								activityResource.StaticResource.Name = Strings.GetString(StringName.Resource_ResourceNotAvailable);
							}
							
							if (!dbReader.IsDBNull(6))
							{
						        // ResourceType stays at its default when the column is null;
						        // otherwise the short is cast straight to the enum without a range
						        // check.
						        activityResource.StaticResource.ResourceType = (ResourceType)Convert.ToInt16(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture);
							}
							
                        	activityResource.SequentialOrder = Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						   	
						   	// As with dynamic resources, 0 means included and any non-zero value
						   	// means excluded.
						   	if (Convert.ToInt16(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture) == 0)
						   	{
						   		activityResource.Excluded = false;
						   		
						   	}else{
                           	activityResource.Excluded = true;
						   	}
						   	if (usableResources != null) usableResources.Add(activityResource);
						}
						else if (Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim().ToUpper(CultureInfo.InvariantCulture) == "R")
						{
                        	// Required resources carry only id, name and type; order and exclusion
                        	// are not read for them.
                        	ResourceIdentity resourceIdentity = new ResourceIdentity();
						    resourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(1));
						   	
							if (!dbReader.IsDBNull(5))
							{
						        resourceIdentity.Name = Convert.ToString(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
							}
							else{
								resourceIdentity.Name = Strings.GetString(StringName.Resource_ResourceNotAvailable);
							}
							
							if (!dbReader.IsDBNull(6))
							{
						        resourceIdentity.ResourceType = (ResourceType)Convert.ToInt16(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture);
							}
							
                        	if (requiredResources != null) requiredResources.Add(resourceIdentity);
						}
					}
                    
                    // Both lists are assigned after the loop, so a node with no matching rows gets
                    // two empty lists rather than nulls.
                    activityResources.UsableResources = usableResources;
                    activityResources.RequiredResources = requiredResources;
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnKnownError, dbException);
            }

            return activityResources;
        }
        
        /// <summary>
        /// Returns the variable that holds a node's dynamic due date, or null when none is
        /// configured. Only the first row is used, and the returned identity has only its Id set,
        /// with no owner, version or display name.
        /// </summary>
        public VariableIdentity GetActivityDynamicDueDateVariable(ProcessIdentity processIdentity, NodeIdentity activityNodeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("activityNodeIdentity", activityNodeIdentity);

            VariableIdentity variableIdentity = null;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);
                string sql = @"SELECT VAR_ID FROM DYN_DUEDATE_ACTIVITY_VARIABLE 
							WHERE PROCESS_ID = @PROCESSID AND VERSION = @VERSION AND NODE_ID = @NODEID";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@PROCESSID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@VERSION", System.Data.DbType.Decimal, processIdentity.Version);
                databaseAccessor.AddInParameter(dbCommand, "@NODEID", System.Data.DbType.Int16, activityNodeIdentity.Id);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dbReader.Read())
                    {
                        variableIdentity = new VariableIdentity();
                        variableIdentity.Id = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnKnownError, dbException);
            }

            // Null tells callers the activity has no dynamic due-date variable for this process
            // version.
            return variableIdentity;
        }
        
        /// <summary>
        /// Returns the outgoing branching rules of a node, one per NODE_BRANCHING_RULES row, each
        /// with its destination node id and trimmed condition text; the collection is empty when
        /// the node has none.
        /// </summary>
        public BranchingRuleCollection GetNodeBranchingRules(ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);

            BranchingRuleCollection branchingRules = new BranchingRuleCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);
                string sql = @" SELECT DEST_NODE_ID, CONDITION_TEXT 
								FROM NODE_BRANCHING_RULES
								WHERE PROCESS_ID = @ProcessID AND VERSION = @Version AND NODE_ID = @NodeId";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(dbCommand, "@ProcessID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", System.Data.DbType.Decimal, processIdentity.Version);
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", System.Data.DbType.Int16, nodeIdentity.Id);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        BranchingRule branchingRule = new BranchingRule();
                        branchingRule.DestinationNode = new NodeIdentity();
                        // The destination is a new NodeIdentity carrying only the id; its name and
                        // type are not loaded here.
                        branchingRule.DestinationNode.Id = Convert.ToInt16(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        branchingRule.ConditionText = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        branchingRules.Add(branchingRule);
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnKnownError, dbException);
            }

            return branchingRules;
        }
        
        /// <summary>
        /// Returns every origin state recorded for a node in BP_NODE_ORIGIN_STATE, mapping the
        /// origin node id, state name and scope. The collection is empty when none are stored.
        /// </summary>
        public StateSummaryCollection GetNodeOriginStates(ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);

            StateSummaryCollection originStates = new StateSummaryCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);
                string sql = @" SELECT ORIGIN_ID, STATE, SCOPE 
								FROM BP_NODE_ORIGIN_STATE
								WHERE PROCESS_ID = @ProcessID AND VERSION = @Version AND NODE_ID = @NodeId";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(dbCommand, "@ProcessID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", System.Data.DbType.Decimal, processIdentity.Version);
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", System.Data.DbType.Int16, nodeIdentity.Id);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        StateSummary originState = new StateSummary();
                        // Column 1 (STATE) supplies the state name, column 0 the origin node id
                        // and column 2 the scope.
                        originState.Identity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        originState.Origin = Convert.ToInt16(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        originState.Scope = Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // States read from this table are never marked as default.
                        originState.IsDefault = false;
                        originStates.Add(originState);
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnKnownError, dbException);
            }

            return originStates;
        }
       
        /// <summary>
        /// Returns the origin state for one pair of current node and origin node, or null when no
        /// row matches. The row mapping is the same as in GetNodeOriginStates.
        /// </summary>
        public StateSummary GetNodeOriginState(ProcessIdentity processIdentity, short currentNodeId, short originNodeId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateNumberForNegative("nodeIdentity", currentNodeId);
            ArgumentValidator.ValidateNumberForNegative("originNodeId", originNodeId);

            StateSummary nodeOriginState = null;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);
                string sql = @" SELECT ORIGIN_ID, STATE, SCOPE 
								FROM BP_NODE_ORIGIN_STATE
								WHERE PROCESS_ID = @ProcessID AND VERSION = @Version AND NODE_ID = @NodeId AND ORIGIN_ID=@OriginNodeId";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(dbCommand, "@ProcessID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", System.Data.DbType.Decimal, processIdentity.Version);
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", System.Data.DbType.Int16, currentNodeId);
                databaseAccessor.AddInParameter(dbCommand, "@OriginNodeId", System.Data.DbType.Int16, originNodeId);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // If several rows match the pair, only the first is returned.
                    if (dbReader.Read())
                    {
                        nodeOriginState = new StateSummary();
                        nodeOriginState.Identity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        nodeOriginState.Origin = Convert.ToInt16(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        nodeOriginState.Scope = Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        nodeOriginState.IsDefault = false;
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnKnownError, dbException);
            }

            return nodeOriginState;
        }

        /// <summary>
        /// Hands the lookup to the activity repository: builds a ProcessActivityIdentity from the
        /// node's process id, name and version plus the node's own id, then returns whatever
        /// GetActivityInputOutputVariables produces for the requested direction, passing null as
        /// the third argument.
        /// </summary>
        public InputOutputVariables GetNodeInputOutputVariables(Node node, VariableInputOutput variableInputOutput)
        {
            ArgumentValidator.ValidateForNotNull("node", node);
            // node.Process must be set, because its identity supplies the process id, name and
            // version below.
            ArgumentValidator.ValidateForNotNull("process", node.Process);

            InputOutputVariables inputOutputVariables = new InputOutputVariables();

            try
            {
                //Re-Using the Common Repository for fetching activity input output variables 
                IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
                ProcessActivityIdentity processActivityIdentity = new ProcessActivityIdentity();
                processActivityIdentity.ProcessId = node.Process.Identity.Id;
                processActivityIdentity.ProcessName = node.Process.Identity.Name;
                processActivityIdentity.Version = node.Process.Identity.Version;
                processActivityIdentity.NodeId = node.Identity.Id;

                inputOutputVariables = activityRepository.GetActivityInputOutputVariables(processActivityIdentity, variableInputOutput, null);


            }
            catch (System.Data.Common.DbException dbException)
            {
                // Only database exceptions raised inside the activity repository are translated;
                // any other exception from it passes through.
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnKnownError, dbException);
            }

            return inputOutputVariables;
        }


    }
}
