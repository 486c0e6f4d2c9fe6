/*
 * Writes the detail rows that describe one process node into the main database, one table per kind
 * of detail: dependants, destinations, branching rules, non-default origin states, notification,
 * advanced workflow rules, previous-resource info, dynamic due date, dynamic resources and digital
 * assistant rule mappings. Every method follows the same path: it builds a parameterized INSERT,
 * creates a fresh DatabaseAccessor on MainDBConnectionString, adds the parameters and runs
 * ExecuteNonQuery once per row. Every row is keyed by the owning process id (a string converted to
 * bytes by BinaryConverter), the process version and the node id, so node.Process and
 * node.Identity must already be populated. Only DbException is caught, and it is rethrown as a
 * system exception with the generic unknown-database error code. Nothing here deletes or updates
 * existing rows, so each call only adds rows.
 */
#region Using Directives

using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Integration.Model;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
    public partial class NodeCommonRepository : BaseRepository, INodeRepository
    {
		#region private

		/// <summary>
		/// Adds the activity node's digital assistant mappings
		/// </summary>
		/// <param name="activityNode">the node</param>
		private void AddOrUpdateDigitalAssistantMappings(ActivityNode activityNode)
		{
			// Both the rule data and its rule id must be present for anything to be written; if
			// either is null the method returns silently and inserts no DA_RULE row. There is no
			// ArgumentValidator call here, so a null activityNode reaches the property access
			// directly.
			if (activityNode.DigitalAssistantRuleData != null && activityNode.DigitalAssistantRuleData.DigitalAssistantRuleId != null)
			{
				// Set the nodeId and ProcessId
				activityNode.DigitalAssistantRuleData.NodeId = activityNode.Identity.Id;
				// These two assignments change the caller's rule data object, so after the call
				// its NodeId and ProcessId match the node. ProcessId is then read back below as
				// the value for @ProcessId.
				activityNode.DigitalAssistantRuleData.ProcessId = activityNode.Process.Identity.Id;
				// The mapping is filled in before the try block because XmlConverter serializes it
				// further down. The process identity and the converted input/output variable
				// collections become part of the stored XML. Moving this after the serialization
				// would store a mapping without them.
				if (activityNode.DigitalAssistantRuleData.VariableMapping != null)
				{
					activityNode.DigitalAssistantRuleData.VariableMapping.ProcessIdentity = activityNode.Process.Identity;
					// Output and input variables are both converted with
					// ConvertToVariableValueCollection and assigned fresh on every call. Any
					// earlier values on the mapping are replaced, not merged.
					activityNode.DigitalAssistantRuleData.VariableMapping.ActivityOutputVariables = activityNode.OutputVariables.ConvertToVariableValueCollection();
					activityNode.DigitalAssistantRuleData.VariableMapping.ActivityInputVariables = activityNode.InputVariables.ConvertToVariableValueCollection();
				}

				// Only the database work is inside the try. A failure in the mapping preparation
				// above propagates as whatever exception it raises, not as the wrapped database
				// error.
				try
				{
					// One row per call, holding the process id, version, node id, rule id and the
					// XML mapping text. Because this is a plain INSERT, calling it twice for the
					// same node adds a second row.
					string query = @" INSERT INTO DA_RULE
                                        (PROCESS_ID, VERSION, NODE_ID, BUSINESS_RULE_ID, VARIABLES_MAPPING)
				    		    			VALUES 
                                        (@ProcessId, @VERSION, @NodeId, @BusinessRuleId, @VariablesMapping)";


					// Each call creates its own accessor and command from MainDBConnectionString;
					// no accessor or command is shared between the methods in this class.
					DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlOven);
					DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);

					// PROCESS ID
					databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary,
						BinaryConverter.ConvertStringToByte(activityNode.DigitalAssistantRuleData.ProcessId));
					// VERSION
					databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double,
						activityNode.Process.Identity.Version);

					// NODE ID
					databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16,
						activityNode.DigitalAssistantRuleData.NodeId);

					// Business Rule ID
					databaseAccessor.AddInParameter(databaseCommand, "@BusinessRuleId", DbType.Binary,
						BinaryConverter.ConvertStringToByte(activityNode.DigitalAssistantRuleData.DigitalAssistantRuleId));

					// Variables Mapping
					if (activityNode.DigitalAssistantRuleData.VariableMapping != null)
					{
						// The mapping object is stored as its XML string form in
						// VARIABLES_MAPPING, so reading it back requires the same XML shape that
						// XmlConverter produces here.
						databaseAccessor.AddInParameter(databaseCommand, "@VariablesMapping", DbType.String, XmlConverter.ConvertToXml(activityNode.DigitalAssistantRuleData.VariableMapping));
					}
					else
					{
						// Without a mapping the column gets a database NULL rather than an empty
						// string. A reader can therefore tell "no mapping" apart from an empty XML
						// value.
						databaseAccessor.AddInParameter(databaseCommand, "@VariablesMapping", DbType.String, System.DBNull.Value);
					}

					// Execute the command
					databaseAccessor.ExecuteNonQuery(databaseCommand);
				}
				catch (DbException exc)
				{
					// The caught DbException is handed to CreateSystemException together with
					// E_GENERIC_UNKNOWNDATABASEERROR, and the result is thrown. Callers see the
					// system exception, never the raw provider exception.
					throw ExceptionHandler.CreateSystemException(ErrorCode.E_GENERIC_UNKNOWNDATABASEERROR, exc);
				}
			}
		} // End of AddOrUpdateDigitalAssistantMappings

		/// <summary>
        /// Adds the dependents of the node
        /// </summary>
        /// <param name="node">The node</param>
        private void AddNodeDependants(Node node)
        {
            // Only the node itself is validated. Dependants, Process and Identity are dereferenced
            // below without checks, so they must be non-null when this is called.
            ArgumentValidator.ValidateForNotNull("node", node);
            // Rows are executed one at a time inside the loop and nothing here undoes earlier
            // ones. If the third of five dependants fails, the first two inserts have already been
            // executed before the wrapped exception is thrown.
            try
            {
                // One DEPENDANT row per entry. An empty Dependants collection executes no command
                // at all.
                foreach (NodeSummary dependant in node.Dependants)
                {
                    // The SQL text is the same on every iteration; only the parameter values
                    // differ, notably @DependantId and @Optional.
                    string query = @" INSERT INTO DEPENDANT 
                                        (PROCESS_ID, VERSION, NODE_ID, DEPENDANT_ID, OPTIONAL) 				
		    		    			        VALUES 
                                        (@ProcessId, @Version, @NodeId, @DependantId, @Optional)";

                    // A new accessor and command are built per dependant, so a node with four
                    // dependants opens four separate commands.
                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlOven);
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);

                    // PROCESS ID
                    databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary,
                        BinaryConverter.ConvertStringToByte(node.Process.Identity.Id));
                    // VERSION
                    databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double,
                        node.Process.Identity.Version);
                    // NODE ID
                    databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16,
                        node.Identity.Id);
                    // DEPENDANT ID
                    databaseAccessor.AddInParameter(databaseCommand, "@DependantId", DbType.Int16,
                        dependant.Identity.Id);
                    // OPTIONAL DEPENDENCY
                    if (dependant.IsDependentNodeOptional)
                        databaseAccessor.AddInParameter(databaseCommand, "@Optional", DbType.Int16,
                            1);
                    else
                        databaseAccessor.AddInParameter(databaseCommand, "@Optional", DbType.Int16,
                            0);

                    // Execute the command
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                } // End of iteration of the collection
            } // End of try
            catch (DbException exc)
            {
                // Same translation as elsewhere: any DbException from any iteration ends the loop
                // and surfaces as the generic database system exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.E_GENERIC_UNKNOWNDATABASEERROR, exc);
            }
        } // End of method 'AddNodeDependants'



		/// <summary>
		/// Adds the node's branching rules
		/// </summary>
		/// <param name="node">the node</param>
		private void AddNodeBranchingRules(Node node)
		{
			// Validation covers the node only. BranchingRules and its Rules list are allowed to be
			// null and are checked next instead of raising an error.
			ArgumentValidator.ValidateForNotNull("node", node);

			// A node with no branching rules object, or one whose Rules is null, gets no
			// NODE_BRANCHING_RULES rows and the method simply returns.
			if ((node.BranchingRules != null) && (node.BranchingRules.Rules != null))
			{
				// The try wraps the whole loop, so the first failing rule stops the rest; rules
				// before it have already been executed.
				try
				{
					// Each rule becomes one row pairing this node with its DestinationNode id and
					// the condition text. Three rules produce three inserts.
					foreach (BranchingRule branchingRule in node.BranchingRules.Rules)
					{

			    		// CONDITION_TEXT receives ConditionText unchanged; no evaluation or
			    		// validation of the condition happens here.
			    		string query = @" INSERT INTO NODE_BRANCHING_RULES  
									        (PROCESS_ID, VERSION, NODE_ID, DEST_NODE_ID, CONDITION_TEXT)
									        VALUES
                                            (@ProcessId, @Version, @NodeID, @DestNodeID, @ConditionText)";

						// Accessor and command are recreated per rule, matching the
						// one-command-per-row pattern of the other methods.
						DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlOven);
						DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);

						// PROCESS ID
						databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary,
							BinaryConverter.ConvertStringToByte(node.Process.Identity.Id));
						// VERSION
						databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double,
							node.Process.Identity.Version);
						// NODE ID
						databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16,
							node.Identity.Id);
						// DEST NODE ID
						databaseAccessor.AddInParameter(databaseCommand, "@DestNodeID", DbType.Int16,
							branchingRule.DestinationNode.Id);
						// CONDITION TEXT
						databaseAccessor.AddInParameter(databaseCommand, "@ConditionText", DbType.String,
							branchingRule.ConditionText);

						// Execute the command
						databaseAccessor.ExecuteNonQuery(databaseCommand);

					} // End of iteration
				} // End of try-catch
				catch (DbException exc)
				{
					// A database failure on any rule is rethrown as the generic unknown-database
					// system exception.
					throw ExceptionHandler.CreateSystemException(ErrorCode.E_GENERIC_UNKNOWNDATABASEERROR, exc);
				}
			} // End of null if
		} // End of AddNodeBranchingRules method




		/// <summary>
		/// Represents the node state info
		/// </summary>
		/// <param name="node">activity node whose state we are representing</param>
		private void AddNodeOriginStates (Node node)
		{
			// States must be non-null as well, since the loop below enumerates it without a check.
			ArgumentValidator.ValidateForNotNull("node", node);

			// As in the other loops, rows already inserted for earlier states stay executed if a
			// later insert fails.
			try
			{
				// Every state summary is visited, but only some produce a row, as the next check
				// decides.
				foreach (StateSummary originState in node.States)
				{
					// Default states are skipped, so BP_NODE_ORIGIN_STATE only ever holds the
					// non-default ones. A node whose states are all default writes nothing.
					if (!originState.IsDefault)
					{
				    	// The row stores the origin node id, the state's name as text and its
				    	// scope. The state is identified by Identity.Name, not by an id.
				    	string query = @" INSERT INTO BP_NODE_ORIGIN_STATE  
								        	(PROCESS_ID, VERSION, NODE_ID, ORIGIN_ID, STATE, SCOPE)
									    VALUES
                                            (@ProcessId, @Version, @NodeID, @OriginNodeID, @State, @Scope)";

						// One accessor and command per non-default state.
						DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlOven);
						DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);

						// PROCESS ID
						databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary,
							BinaryConverter.ConvertStringToByte(node.Process.Identity.Id));
						// VERSION
						databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double,
							node.Process.Identity.Version);
						// NODE ID
						databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16,
							node.Identity.Id);
						// ORIGIN NODE ID
						databaseAccessor.AddInParameter(databaseCommand, "@OriginNodeID", DbType.Int16,
							originState.Origin);
						// STATE
						databaseAccessor.AddInParameter(databaseCommand, "@State", DbType.String,
							originState.Identity.Name);
						// SCOPE
						databaseAccessor.AddInParameter(databaseCommand, "@Scope", DbType.Int16,
							originState.Scope);

						// Execute the command
						databaseAccessor.ExecuteNonQuery(databaseCommand);
					} // End of default if
				} // End of iteration
			} // End of try-catch
			catch (DbException exc)
			{
				// Any DbException during these inserts is translated into the generic
				// unknown-database system exception.
				throw ExceptionHandler.CreateSystemException(ErrorCode.E_GENERIC_UNKNOWNDATABASEERROR, exc);
			}
		} // End of method AddNodeOriginStates




        /// <summary>
        /// Adds the destinations of a node
        /// </summary>
        /// <param name="node">The node</param>
        private void AddNodeDestinations(Node node)
        {
            // Destinations is enumerated without a null check, so the caller must supply a
            // collection, possibly empty.
            ArgumentValidator.ValidateForNotNull("node", node);

            // A failure part way through leaves earlier destination rows executed; only
            // DbException is translated.
            try
            {
                // One DESTINATION row per destination. NODE_ORDER is always written as 0, so the
                // stored rows carry no ordering of their own.
                foreach (NodeSummary destination in node.Destinations)
                {
                    // NODE_TYPE is not the destination's node type as is; it is chosen below
                    // depending on whether the destination is a library item.
                    string query = @" INSERT INTO DESTINATION 
                                        (PROCESS_ID, VERSION, NODE_ID, DESTINATION_ID, NODE_TYPE, NODE_ORDER) 				
		    		    			        VALUES 
                                        (@ProcessId, @Version, @NodeId, @DestinationId, @NodeType, @NodeOrder)";

                    // Fresh accessor and command per destination row.
                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlOven);
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);

                    // PROCESS ID
                    databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary,
                        BinaryConverter.ConvertStringToByte(node.Process.Identity.Id));
                    // VERSION
                    databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double,
                        node.Process.Identity.Version);
                    // NODE ID
                    databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16,
                        node.Identity.Id);
                    // DESTINATION ID
                    databaseAccessor.AddInParameter(databaseCommand, "@DestinationId", DbType.Int16,
                        destination.Identity.Id);
                    // NODE TYPE
                    if (destination.IsLibraryItem)
                        databaseAccessor.AddInParameter(databaseCommand, "@NodeType", DbType.Int16, (short)NodeType.SUBPROC);
                    else
                        databaseAccessor.AddInParameter(databaseCommand, "@NodeType", DbType.Int16,
                            (short)Enums.GetTaldeRoNodeTypeFromNodeType(destination.Identity.NodeType));
                    // NODE ORDER
                    databaseAccessor.AddInParameter(databaseCommand, "@NodeOrder", DbType.Int16,
                        0);

                    // Execute the command
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                } // End of iteration of the collection
            } // End of try
            catch (DbException exc)
            {
                // Database errors from any destination insert surface as the generic database
                // system exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.E_GENERIC_UNKNOWNDATABASEERROR, exc);
            }
        } // End of method 'AddNodeDestinations'


        /// <summary>
        /// Adds the activity node's activity notification information
        /// </summary>
        /// <param name="activityNode">The activity node</param>
        private void AddActivityNotification(ActivityNode activityNode)
        {
            // Unlike the collection-based methods, this always inserts exactly one ACTIVITY_EMAIL
            // row per call, whether or not the node has a notification.
            ArgumentValidator.ValidateForNotNull("activityNode", activityNode);

            // The row is keyed by process id, version and node id, which are added before the
            // notification branch so both branches share them.
            try
            {
                // The column list names the key columns last, but parameters are bound by name, so
                // the order in which AddInParameter is called does not need to match.
                string query = @" INSERT INTO ACTIVITY_EMAIL
						            (SEND_EMAIL, EMAIL_TO, EMAIL_SUBJECT_TEXT, EMAIL_SUBJECT_VAR_ID, 
                                    EMAIL_CONTENTS_TEXT, EMAIL_CONTENTS_VAR_ID, EMAIL_URL_TEXT, 
                                    EMAIL_URL_VAR_ID, USE_ASSOC_FILE, PROCESS_ID, VERSION, NODE_ID)
						    VALUES
						    	(@Send, @To, @SubjectText, @SubjectVar, 
                                    @ContentText, @ContentVar, @UrlText, 
                                    @UrlVarId, @UseFile, @ProcessId, @Version, @NodeId)";

                // One accessor and command for the single row.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlOven);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);

                // PROCESS ID
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary,
                    BinaryConverter.ConvertStringToByte(activityNode.Process.Identity.Id));
                // VERSION
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double,
                    activityNode.Process.Identity.Version);
                // NODE ID
                databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16,
                    activityNode.Identity.Id);

                // ACTIVITY NOTIFICATION
                if (activityNode.Notification != null)
                {
                    // SEND
                    if (activityNode.Notification.SendEmail)
                        databaseAccessor.AddInParameter(databaseCommand, "@Send", DbType.Int16, 1);
                    else
                        databaseAccessor.AddInParameter(databaseCommand, "@Send", DbType.Int16, 0);
                    // TO
                    databaseAccessor.AddInParameter(databaseCommand, "@To", DbType.Int16,
                        (short)activityNode.Notification.SendTo);
                    // SUBJECT TEXT
                    databaseAccessor.AddInParameter(databaseCommand, "@SubjectText", DbType.String,
                        activityNode.Notification.SubjectText);
                    // SUBJECT VAR
                    if (activityNode.Notification.SubjectVariable != null)
                        databaseAccessor.AddInParameter(databaseCommand, "@SubjectVar", DbType.String,
                            activityNode.Notification.SubjectVariable.Id);
                    else
                        databaseAccessor.AddInParameter(databaseCommand, "@SubjectVar", DbType.String,
                            string.Empty);
                    // CONTENTS TEXT
                    databaseAccessor.AddInParameter(databaseCommand, "@ContentText", DbType.String, 
                        activityNode.Notification.ContentText);
                    // CONTENTS VAR
                    if (activityNode.Notification.ContentVariable != null)
                        databaseAccessor.AddInParameter(databaseCommand, "@ContentVar", DbType.String,
                            activityNode.Notification.ContentVariable.Id);
                    else
                        databaseAccessor.AddInParameter(databaseCommand, "@ContentVar", DbType.String, 
                            string.Empty);
                    // URL TEXT
                    databaseAccessor.AddInParameter(databaseCommand, "@UrlText", DbType.String, 
                        activityNode.Notification.UrlText);
                    // URL VAR ID
                    if (activityNode.Notification.UrlVariable != null)
                        databaseAccessor.AddInParameter(databaseCommand, "@UrlVarId", DbType.String,
                        activityNode.Notification.UrlVariable.Id);
                    else 
                        databaseAccessor.AddInParameter(databaseCommand, "@UrlVarId", DbType.String,
                            string.Empty);

                    // FILE
                    if (activityNode.Notification.AppendAssociatedFile)
                        databaseAccessor.AddInParameter(databaseCommand, "@UseFile", DbType.Int16, 1);
                    else
                        databaseAccessor.AddInParameter(databaseCommand, "@UseFile", DbType.Int16, 0);
                }
                else
                {
                    // SEND
                    databaseAccessor.AddInParameter(databaseCommand, "@Send", DbType.Int16, 0);
                    // TO
                    databaseAccessor.AddInParameter(databaseCommand, "@To", DbType.Int16, 0);
                    // SUBJECT TEXT
                    databaseAccessor.AddInParameter(databaseCommand, "@SubjectText", DbType.String, string.Empty);
                    // SUBJECT VAR
                    databaseAccessor.AddInParameter(databaseCommand, "@SubjectVar", DbType.String, string.Empty);
                    // CONTENTS TEXT
                    databaseAccessor.AddInParameter(databaseCommand, "@ContentText", DbType.String, string.Empty);
                    // CONTENTS VAR
                    databaseAccessor.AddInParameter(databaseCommand, "@ContentVar", DbType.String, string.Empty);
                    // URL TEXT
                    databaseAccessor.AddInParameter(databaseCommand, "@UrlText", DbType.String, string.Empty);
                    // URL VAR ID
                    databaseAccessor.AddInParameter(databaseCommand, "@UrlVarId", DbType.String, string.Empty);

                    // FILE
                    databaseAccessor.AddInParameter(databaseCommand, "@UseFile", DbType.Int16, 0);
                }
                
                // Execute the command
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            } // End of try
            catch (DbException exc)
            {
                // A failed insert is rethrown as the generic database system exception; no partial
                // row handling is needed because only one command runs.
                throw ExceptionHandler.CreateSystemException(ErrorCode.E_GENERIC_UNKNOWNDATABASEERROR, exc);
            }
        } // End of method AddActivityNotification

   
        /// <summary>
        /// Adds activity advanced workflow rules
        /// </summary>
        /// <param name="activityNode">The activity node</param>
        private void AddActivityAdvanceWorkflowRules(ActivityNode activityNode)
        {
            // Validation checks only the node. activityNode.Resources is dereferenced in almost
            // every branch below before any null test, so it must be non-null. The Resources !=
            // null test on the overwrite flag never protects the earlier accesses.
            ArgumentValidator.ValidateForNotNull("activityNode", activityNode);

            // Exactly one ACTIVITY_INFO row is inserted per call. Every column gets a value even
            // when AdvanceWorkflowRules is null.
            try
            {
                // Defaults when AdvanceWorkflowRules is null: 0 for each flag, -1 for the
                // required-resource count, an empty string for the count variable id and a
                // database NULL for the exit condition.
                string query = @" INSERT INTO ACTIVITY_INFO 
                                    (PROCESS_ID, VERSION, NODE_ID, USE_ADV_WORKFLOW_RULES, SEQ_ACTIVITY_ASSIGN, 
                                    CONCUR_ACTIVITY_ACCESS, NO_OF_USABLE_RES_REQ, OVERWRITE_STATIC_RESOURCES, 
                                    EXPAND_GROUPS, NO_OF_USABLE_RES_REQ_VARID, EXIT_CONDITION) 						
		    		            VALUES 
                                    (@ProcessId, @Version, @NodeId, @UseAdvanceWorkflowRules, @SeqActivityAssign, 
                                    @ConcurActivityAccess, @NoOfUsableResReqd, @OverwriteStaticResources, 
                                    @ExpandGroups, @NoOfUsableResReqdVarId, @ExitCondition)";

                // One accessor and command for the single row.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlOven);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);

                // PROCESS ID
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary,
                    BinaryConverter.ConvertStringToByte(activityNode.Process.Identity.Id));
                // VERSION
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double,
                    activityNode.Process.Identity.Version);
                // NODE ID
                databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16,
                    activityNode.Identity.Id);

                // USE ADVANCE WORKFLOW
                if ((activityNode.Resources.AdvanceWorkflowRules != null) &&
                    (activityNode.Resources.AdvanceWorkflowRules.UseAdvanceWorkflowRules))
                {
                    // When rules exist and are enabled, the stored value comes from
                    // GetUseAdvancedWorkflowRules given the node's resources, so it can differ
                    // from a plain 1. Otherwise the else branch stores 0.
                    short useAdvWorkflow =
                        activityNode.Resources.AdvanceWorkflowRules.GetUseAdvancedWorkflowRules(activityNode.Resources);
                    // This is the only flag column whose enabled value is computed rather than
                    // hard-coded to 1.
                    databaseAccessor.AddInParameter(databaseCommand, "@UseAdvanceWorkflowRules", DbType.Int16,
                        useAdvWorkflow);
                }
                else databaseAccessor.AddInParameter(databaseCommand, "@UseAdvanceWorkflowRules", DbType.Int16, 0);

                // SEQ ACTVITY ASSIGN
                if ((activityNode.Resources.AdvanceWorkflowRules != null) &&
                    (activityNode.Resources.AdvanceWorkflowRules.SequentialActivityAssignment))
                    databaseAccessor.AddInParameter(databaseCommand, "@SeqActivityAssign", DbType.Int16, 1);
                else databaseAccessor.AddInParameter(databaseCommand, "@SeqActivityAssign", DbType.Int16, 0);

                // CONCUR ACTIVITY ACCE
                if ((activityNode.Resources.AdvanceWorkflowRules != null) &&
                    (activityNode.Resources.AdvanceWorkflowRules.ConcurrentActivityAccess))
                    databaseAccessor.AddInParameter(databaseCommand, "@ConcurActivityAccess", DbType.Int16, 1);
                else databaseAccessor.AddInParameter(databaseCommand, "@ConcurActivityAccess", DbType.Int16, 0);

                // NO OF USABLE RES REQD
                if (activityNode.Resources.AdvanceWorkflowRules != null)
                    databaseAccessor.AddInParameter(databaseCommand, "@NoOfUsableResReqd", DbType.Int16,
                        activityNode.Resources.AdvanceWorkflowRules.NoOfResourcesRequired);
                else databaseAccessor.AddInParameter(databaseCommand, "@NoOfUsableResReqd", DbType.Int16, -1);

                // OVERWRITE STATIC RESOURCES
                if ((activityNode.Resources != null) && (activityNode.Resources.DynamicResourcesOverwriteStatic))
                    databaseAccessor.AddInParameter(databaseCommand, "@OverwriteStaticResources", DbType.Int16, 1);
                else databaseAccessor.AddInParameter(databaseCommand, "@OverwriteStaticResources", DbType.Int16, 0);

                // EXPAND GROUPS
                if ((activityNode.Resources.AdvanceWorkflowRules != null) &&
                    (activityNode.Resources.AdvanceWorkflowRules.ExpandGroupResources))
                    databaseAccessor.AddInParameter(databaseCommand, "@ExpandGroups", DbType.Int16, 1);
                else databaseAccessor.AddInParameter(databaseCommand, "@ExpandGroups", DbType.Int16, 0);

                // NO OF USABLE RES REQ VARID
                if ((activityNode.Resources.AdvanceWorkflowRules != null) &&
                    (activityNode.Resources.AdvanceWorkflowRules.NoOfResourcesRequiredVariable != null))
                    databaseAccessor.AddInParameter(databaseCommand, "@NoOfUsableResReqdVarId", DbType.String,
                        activityNode.Resources.AdvanceWorkflowRules.NoOfResourcesRequiredVariable.Id);
                else databaseAccessor.AddInParameter(databaseCommand, "@NoOfUsableResReqdVarId", DbType.String,
                    string.Empty);

                //(ExitCondition)
                if ((activityNode.Resources.AdvanceWorkflowRules != null) &&
                    (activityNode.Resources.AdvanceWorkflowRules.ExitCondition != null))
                    databaseAccessor.AddInParameter(databaseCommand, "@ExitCondition", DbType.String,
                        activityNode.Resources.AdvanceWorkflowRules.ExitCondition);
                else databaseAccessor.AddInParameter(databaseCommand, "@ExitCondition", DbType.String, System.DBNull.Value);

                // Execute the command
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            } // End of try
            catch (DbException exc)
            {
                // Any DbException from the ACTIVITY_INFO insert becomes the generic
                // unknown-database system exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.E_GENERIC_UNKNOWNDATABASEERROR, exc);
            }
        } // End of method 'AddActivityAdvanceWorkflowRules'



        /// <summary>
        /// Adds activity sameas resource info
        /// </summary>
        /// <param name="activityNode">The activity node</param>
        private void AddActivitySameAsResourceInfo(ActivityNode activityNode)
        {
            // Resources and Resources.SameAsResource are dereferenced without checks, so both must
            // be set before this is called.
            ArgumentValidator.ValidateForNotNull("activityNode", activityNode);

            // One ACTIVITY_PREVIOUS_RESOURCE row per call, holding the same-as type, an optional
            // specific activity id and the resource type to use, both enums stored as Int16.
            try
            {
                // The SQL names @ProcessID while the parameter is added as "@ProcessId"; the
                // binding relies on how the provider matches parameter names.
                string query = @" INSERT INTO ACTIVITY_PREVIOUS_RESOURCE 
						            (PROCESS_ID, VERSION, NODE_ID, PREVIOUS_RESOURCE_TYPE, PREVIOUS_TASK_ID, USE_RESOURCE_TYPE)
							    VALUES
                                    (@ProcessID, @Version, @NodeId, @PreviousResourceType, @PreviousTaskID, @UseResourceType)";

                // One accessor and command for the single row.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlOven);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);

                // PROCESS ID
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary,
                    BinaryConverter.ConvertStringToByte(activityNode.Process.Identity.Id));
                // VERSION
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double,
                   activityNode.Process.Identity.Version);
                // NODE ID
                databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16,
                    activityNode.Identity.Id);

                // PREVIOUS RESOURCE TYPE
                databaseAccessor.AddInParameter(databaseCommand, "@PreviousResourceType", DbType.Int16,
                    (short)activityNode.Resources.SameAsResource.SameAsType);

                // PREVIOUS TASK ID
                if (activityNode.Resources.SameAsResource.SpecificActivity != null)
                    databaseAccessor.AddInParameter(databaseCommand, "@PreviousTaskID", DbType.Int16,
                        activityNode.Resources.SameAsResource.SpecificActivity.Id);
                else databaseAccessor.AddInParameter(databaseCommand, "@PreviousTaskID", DbType.Int16, 0);

                // USE RESOURCE TYPE
                databaseAccessor.AddInParameter(databaseCommand, "@UseResourceType", DbType.Int16,
                    (short)activityNode.Resources.SameAsResource.SpecificActivityResourceType);

                // Execute the command
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            } // End of try
            catch (DbException exc)
            {
                // Failures are rethrown as the generic database system exception. When no specific
                // activity is set, PREVIOUS_TASK_ID is written as 0, so 0 means "none" in that
                // column.
                throw ExceptionHandler.CreateSystemException(ErrorCode.E_GENERIC_UNKNOWNDATABASEERROR, exc);
            }
        } // End of method 'AddActivitySameAsResourceInfo'



        /// <summary>
        /// Adds the activity's dynamic duedate        
        /// </summary>
        /// <param name="activityNode">The activity node</param>
        private void AddActivityDynamicDueDate(ActivityNode activityNode)
        {
            // LagDuration and its DynamicVariable are dereferenced without checks, so this should
            // only be called for an activity whose due date is driven by a variable.
            ArgumentValidator.ValidateForNotNull("activityNode", activityNode);

            // One DYN_DUEDATE_ACTIVITY_VARIABLE row per call, linking the node to the variable id,
            // stored as a string.
            try
            {
                // Only the variable id is stored here; no duration value is written.
                string query = @" INSERT INTO DYN_DUEDATE_ACTIVITY_VARIABLE 
						            (PROCESS_ID, VERSION, NODE_ID, VAR_ID) 
							    VALUES 
                                    (@ProcessId, @Version, @NodeId, @VarId)";

                // One accessor and command for the single row.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlOven);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);

                // PROCESS ID
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary,
                    BinaryConverter.ConvertStringToByte(activityNode.Process.Identity.Id));
                // VERSION
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double,
                    activityNode.Process.Identity.Version);
                // NODE ID
                databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16,
                    activityNode.Identity.Id);
                // VAR ID
                databaseAccessor.AddInParameter(databaseCommand, "@VarId", DbType.String,
                    activityNode.LagDuration.DynamicVariable.Id);

                // Execute the command
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            } // End of try
            catch (DbException exc)
            {
                // Database failures are rethrown as the generic unknown-database system exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.E_GENERIC_UNKNOWNDATABASEERROR, exc);
            }
        } // End of method 'AddActivityDynamicDueDate'



        /// <summary>
        /// Adds activity's dynamic resources
        /// </summary>
        /// <param name="activityNode">The activity node</param>
        private void AddActivityDynamicResources(ActivityNode activityNode)
        {
            // Resources must be non-null: it is read inside the try, and a resulting
            // NullReferenceException is not a DbException, so it would propagate unwrapped.
            ArgumentValidator.ValidateForNotNull("activityNode", activityNode);

            // As with the other loops, dynamic resources inserted before a failing one remain
            // executed.
            try
            {
                // A null UsableResources list is accepted and writes nothing.
                if (activityNode.Resources.UsableResources != null)
                {
                    // All usable resources are visited, but only some produce rows.
                    foreach (ActivityResource activityResource in activityNode.Resources.UsableResources)
                    {
                        // Static resources are skipped; only dynamic ones, which reference a
                        // variable, get a DYN_RES_ACTIVITY_VARIABLE row. A list of three resources
                        // with one dynamic entry yields one insert.
                        if (activityResource.Dynamic)
                        {
                            // Each row stores the resource variable id, its sequential assignment
                            // order and the Excluded value, both passed as Int16 parameters.
                            string query = @" INSERT INTO DYN_RES_ACTIVITY_VARIABLE 
                                                (PROCESS_ID, VERSION, NODE_ID, VAR_ID, SEQ_ASSIGN_ORDER, EXCLUDED)
		    		    			                VALUES 
                                                (@ProcessId, @Version, @NodeId, @VarId, @SeqAssignOrder, @Excluded)";

                            // Fresh accessor and command for each dynamic resource.
                            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlOven);
                            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);

                            // PROCESS ID
                            databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary,
                                BinaryConverter.ConvertStringToByte(activityNode.Process.Identity.Id));
                            // VERSION
                            databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double,
                                activityNode.Process.Identity.Version);
                            // NODE ID
                            databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16,
                                activityNode.Identity.Id);
                            // VAR ID
                            databaseAccessor.AddInParameter(databaseCommand, "@VarId", DbType.String,
                                activityResource.DynamicResourceVariable.Id);
                            // SEQ ASSIGN ORDER
                            databaseAccessor.AddInParameter(databaseCommand, "@SeqAssignOrder", DbType.Int16,
                                activityResource.SequentialOrder);
                            // EXCLUDED
                            databaseAccessor.AddInParameter(databaseCommand, "@Excluded", DbType.Int16,
                                activityResource.Excluded);

                            // Execute the command
                            databaseAccessor.ExecuteNonQuery(databaseCommand);
                        } // End of dynamic if
                    } // End of iteration of the collection
                } // End of null if
            } // End of try
            catch (DbException exc)
            {
                // Any DbException from these inserts is rethrown as the generic unknown-database
                // system exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.E_GENERIC_UNKNOWNDATABASEERROR, exc);
            }
        } // End of method 'AddActivityDynamicResources'

        #endregion
    }
}
