/*
 * Finds every place in one process version that refers to a given variable, and appends a
 * VariableAssociation for each hit to a collection the caller passes in. Each of the six lookups
 * queries one kind of reference: map-level activity variables, complex-variable membership, XML
 * expressions, dynamic due-date nodes, dynamic-resource nodes and node input/output variables.
 * Each lookup tags its hits with a Usage, and most also set an AssociationType. All of them follow
 * one pattern: validate the arguments, open a new DatabaseAccessor on MainDBConnectionString, bind
 * the process id as bytes, the version as decimal and the variable id as string, then read rows
 * and append. None clears the collection, so several lookups can fill the same one, and a
 * DbException is rethrown as a system exception with ErrorCode.DatabaseError.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// Summary description for ProcessRepository.
	/// </summary>
	public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
	{
		/// <summary>
		/// Purpose: 	 This function fills the user collection object with the list 
		///				 of association of variable ( In-line activity), within the process.
		/// </summary>
		/// <param name="objProcessIdentity"> process identity - identifies the repository object</param>
		/// <param name="strVarId">Variable ID</param>
		/// <param name="mapAssociations">Map association collection</param>
		private void GetMapInitialisationAssociation(ProcessIdentity processIdentity,string varId,VariableAssociationCollection mapAssociations)
		{
			// Validation runs before the try block, so anything it raises reaches the caller
			// unchanged rather than being wrapped as a database error.
			ArgumentValidator.ValidateForNotNull("processIdentity",processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
			ArgumentValidator.ValidateForNotNull("mapAssociations",mapAssociations);

			try
			{
				var objDatabaseAccessor = new DatabaseAccessor(MainDBConnectionString);
				// NODE_ID = 0 limits the search to variable rows stored against the process map
				// itself, not against any individual node.
				string strQuery = "SELECT INPUT_OUTPUT FROM ACTIVITY_VARIABLE WHERE PROCESS_ID = @ProcessId " +
					" AND VERSION = @Version AND  NODE_ID = 0 and VAR_ID = @VarId";
				var objDatabaseCommand = objDatabaseAccessor.GetSqlStringCommand(strQuery);
				// Add parameter to store procedure
				objDatabaseAccessor.AddInParameter(objDatabaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				// The same three parameters, bound the same way, appear in every lookup here; the
				// process id string is converted to bytes because PROCESS_ID is bound as a binary
				// column.
				objDatabaseAccessor.AddInParameter( objDatabaseCommand, "@Version",  DbType.Decimal, processIdentity.Version);
				objDatabaseAccessor.AddInParameter( objDatabaseCommand, "@VarId",  DbType.String, varId );
				// Execute query
				using( var dataReader = objDatabaseAccessor.ExecuteReader(objDatabaseCommand) )
				{
					// One entry is added per qualifying row, so duplicate rows give duplicate
					// entries; for example, rows with INPUT_OUTPUT values 1 and 0 produce exactly
					// one association.
					while (dataReader.Read())
					{
						//Map Association may contains only 1 Use of Variable
						if ( Convert.ToInt16(   dataReader.GetColumnValue(0), CultureInfo.InvariantCulture ) > 0)
						{
							// Identity and ParentVariable are created explicitly before their
							// members are set on the new association.
							VariableAssociation objAssociation = new VariableAssociation();
							objAssociation.Identity = new VariableIdentity();
							objAssociation.Identity.Id = varId;
							objAssociation.AssociationType = AssociationType.ForwardAssociation;
							objAssociation.Usage = Usage.LineActivity;
							objAssociation.ParentVariable = new VariableIdentity();

							// There is no performance gain in fetching Variable Details at this point.
							// Will fetch Variable Name and other variable details when requested.
							objAssociation.ParentVariable.Name = "N/A";
							// Fill Process Name
							objAssociation.Name = processIdentity.Name;
							// The collection is only appended to; entries from earlier calls on
							// the same collection are kept.
							mapAssociations.Add(objAssociation);
						}
					}
				}
			}
			catch (DbException exception)
			{
				// Only DbException is translated; a failed Convert of a column value is not a
				// DbException and propagates as it is.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
			}
		}

		/// <summary>
		/// Purpose:	 This function fills the user collection object with the list 
		///				 of association of Complex variable within the process.
		/// </summary>
		/// <param name="objProcessIdentity">Process identity - identifies the repository object</param>
		/// <param name="strVarId">Variable ID</param>
		/// <param name="mapAssociations">Map association collection</param>
		private void GetComplexVarAssociation(ProcessIdentity processIdentity,string varId,VariableAssociationCollection mapAssociations)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity",processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
			ArgumentValidator.ValidateForNotNull("mapAssociations",mapAssociations);

			try
			{
				var objDatabaseAccessor = new DatabaseAccessor(MainDBConnectionString);
				// The query returns the complex variables that hold varId as a member: VAR_ID is
				// the containing variable and MEM_VAR_ID is the member. The member must belong to
				// the same process and version, because @ProcessId and @Version are each used for
				// both the owner and the member columns.
				string strQuery = "SELECT VAR_ID FROM VARIABLE_MEMBERS WHERE OWNER_ID= @ProcessId " +
					"AND VERSION= @Version and MEM_VAR_OWNER_ID = @ProcessId and " +
					" MEM_VAR_VERSION = @Version and MEM_VAR_ID = @VarId";
				var objDatabaseCommand = objDatabaseAccessor.GetSqlStringCommand(strQuery);
				// Add parameter to store procedure
				objDatabaseAccessor.AddInParameter(objDatabaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				objDatabaseAccessor.AddInParameter( objDatabaseCommand, "@Version",  DbType.Decimal, processIdentity.Version);
				objDatabaseAccessor.AddInParameter( objDatabaseCommand, "@VarId",  DbType.String, varId );
				// Ids are buffered here while the reader is open, and associations are built only
				// after the reader has been disposed.
				var objVariableIdentityCollection = new VariableIdentityCollection();
				// Execute query
				using( var dataReader = objDatabaseAccessor.ExecuteReader(objDatabaseCommand) )
				{
					while (dataReader.Read())
					{
						var objVariableIdentity = new VariableIdentity();
						// The value is trimmed, so a padded id such as "CV1  " is stored as "CV1".
						objVariableIdentity.Id = Convert.ToString(dataReader.GetColumnValue(0),CultureInfo.InvariantCulture).Trim();
						objVariableIdentityCollection.Add(objVariableIdentity);
					}
				}
				// Append Collection
				foreach ( VariableIdentity objVariableIdentity in objVariableIdentityCollection )
				{
					// A row whose containing id is empty after trimming adds no association.
					if(!string.IsNullOrEmpty(objVariableIdentity.Id))
					{	
						VariableAssociation objAssociation = new VariableAssociation();
						objAssociation.AssociationType = AssociationType.ForwardAssociation;
						objAssociation.Usage =  Usage.ComplexVariableMember;
						// Here varId goes into Id, not Identity.Id, and ParentVariable is the
						// identity of the containing variable read above.
						objAssociation.Id = varId;
						objAssociation.ParentVariable = objVariableIdentity;
						objAssociation.Name =  processIdentity.Name;
						mapAssociations.Add(objAssociation);
					}
				}
			}
			catch (DbException exception)
			{
				// Wrapping matches the other lookups, so callers see one error code for any
				// database failure.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
			}
			
		}

		/// <summary>
		/// Purpose:	 This function fills the user collection object with the list 
		///				 of association of "XML variable", within the process.
		/// </summary>
		/// <param name="objProcessIdentity">Process identity - identifies the repository object</param>
		/// <param name="strVarId">Variable ID</param>
		/// <param name="mapAssociations">Map association collection</param>
		private void GetXMLExpressionVarAssociation(ProcessIdentity processIdentity,string varId,VariableAssociationCollection mapAssociations)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity",processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
			ArgumentValidator.ValidateForNotNull("mapAssociations",mapAssociations);

			try
			{
				var objDatabaseAccessor = new DatabaseAccessor(MainDBConnectionString);
				// One row can match on VAR_ID, on SCHEMA_VAR_ID, or on both, so each row is
				// checked against both columns below.
				string strQuery = "SELECT EXPRESSION_ID, VAR_ID, SCHEMA_VAR_ID FROM " +
					"XML_EXPRESSION WHERE  OWNER_ID = @ProcessId AND VERSION = @Version AND " +
					"((VAR_ID = @VarId) OR (SCHEMA_VAR_ID = @VarId))";
				var objDatabaseCommand = objDatabaseAccessor.GetSqlStringCommand(strQuery);
				// Add parameter to store procedure
				objDatabaseAccessor.AddInParameter(objDatabaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				objDatabaseAccessor.AddInParameter( objDatabaseCommand, "@Version",  DbType.Decimal, processIdentity.Version);
				objDatabaseAccessor.AddInParameter( objDatabaseCommand, "@VarId",  DbType.String, varId );
				// Execute query
				using( var dataReader = objDatabaseAccessor.ExecuteReader(objDatabaseCommand) )
				{
					while (dataReader.Read())
					{
						// All three columns are trimmed before they are compared, but varId is
						// not, so varId "X1" matches a stored "X1 " while a varId of "X1 " matches
						// nothing.
						string schemaExpressionId = Convert.ToString(dataReader.GetColumnValue(0),CultureInfo.InvariantCulture).Trim();
						string variableId = Convert.ToString(dataReader.GetColumnValue(1),CultureInfo.InvariantCulture).Trim();
						string schemaVarableId = Convert.ToString(dataReader.GetColumnValue(2),CultureInfo.InvariantCulture).Trim();

						/*==============================================================
                        In-line or Wait event Activity associated Variable can be used
                        for the validation in a expression using agility functions.
                        ==============================================================*/
						if(!string.IsNullOrEmpty(schemaExpressionId) && !string.IsNullOrEmpty(variableId) && varId == variableId)
						{
							// This branch handles a match on the expression's VAR_ID; the
							// expression id becomes the ParentVariable id, so the association
							// points to the expression, not to another variable.
							VariableAssociation objAssociation = new VariableAssociation();
							objAssociation.Usage = Usage.XMLExpressionVariableInLineActivity;
							// Identity and ParentVariable are not created here, unlike in the map
							// lookup; their members are set on whatever the VariableAssociation
							// instance already holds.
							objAssociation.Identity.Id = varId;
							objAssociation.ParentVariable.Id = schemaExpressionId;

							objAssociation.Name = processIdentity.Name;
							mapAssociations.Add(objAssociation);
						}

						/*==================================================
							Schema Variable of XML expression is used for validation in a expression
                            using agility functions.
						  ==================================================*/
						if(!string.IsNullOrEmpty(schemaExpressionId) && !string.IsNullOrEmpty(schemaVarableId) && varId == schemaVarableId)
						{
							// This check is independent of the one above, so a row whose VAR_ID
							// and SCHEMA_VAR_ID both equal varId adds two associations with
							// different Usage values.
							VariableAssociation objAssociation = new VariableAssociation();
							objAssociation.AssociationType = AssociationType.ForwardAssociation;
							objAssociation.Usage =  Usage.XMLExpressionSchemaVariable;
							objAssociation.Identity.Id = varId;
							objAssociation.ParentVariable.Id = schemaExpressionId;

							objAssociation.Name = processIdentity.Name;
							mapAssociations.Add(objAssociation);
						}
					}
				}
			}
			catch (DbException exception)
			{
				// The C# checks use ==, an exact ordinal match, so a row returned by SQL is
				// dropped if its trimmed ids differ from varId only in case.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
			}			
		}

		/// <summary>
		/// Purpose:	 To get Node Association information based on Dynamic DueDate.
		/// Date:		 02/06/2008
		/// </summary>
		/// <param name="objProcessIdentity">process information (process Id and version).</param>
		/// <param name="strVarId">Variable Id</param>
		/// <param name="nodeAssociations">Variable associataion collection. Node association information</param>
		private void GetNodeDynamicDueDateAssociation(ProcessIdentity processIdentity,string varId, VariableAssociationCollection nodeAssociations)
		{
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
            ArgumentValidator.ValidateForNotNull("mapAssociations", nodeAssociations);

            try
            {
                var objDatabaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                // {oj ...} is the ODBC outer-join escape. The left join keeps BP_NODE rows that
                // have no matching ACTIVITY row, and such rows give NULL activity columns.
                string strQuery = "SELECT DYN_DUEDATE_ACTIVITY_VARIABLE.VAR_ID, BP_NODE.COMBINED_ACTIVITY_TYPE," +
                    " BP_NODE.EMBEDDED_ITEM, ACTIVITY.ACTIVITY_TYPE, " +
                    "ACTIVITY.ACTIVITY_NAME, ACTIVITY.NODE_ID FROM DYN_DUEDATE_ACTIVITY_VARIABLE, " +
                    "{oj BP_NODE LEFT OUTER JOIN ACTIVITY ON (BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND " +
                    "BP_NODE.VERSION = ACTIVITY.VERSION AND  BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} WHERE " +
                    "DYN_DUEDATE_ACTIVITY_VARIABLE.PROCESS_ID= BP_NODE.PROCESS_ID AND " +
                    "DYN_DUEDATE_ACTIVITY_VARIABLE.VERSION= BP_NODE.VERSION AND " +
                    "DYN_DUEDATE_ACTIVITY_VARIABLE.NODE_ID= BP_NODE.NODE_ID AND " +
                    "DYN_DUEDATE_ACTIVITY_VARIABLE.PROCESS_ID= @ProcessId AND " +
                    "DYN_DUEDATE_ACTIVITY_VARIABLE.VERSION=@Version AND " +
                    "DYN_DUEDATE_ACTIVITY_VARIABLE.VAR_ID = @VarId";
                    

                var objDatabaseCommand = objDatabaseAccessor.GetSqlStringCommand(strQuery);
                // Add parameter to store procedure
                objDatabaseAccessor.AddInParameter(objDatabaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                objDatabaseAccessor.AddInParameter(objDatabaseCommand, "@Version", DbType.Decimal, processIdentity.Version);
                objDatabaseAccessor.AddInParameter(objDatabaseCommand, "@VarId", DbType.String, varId);
                // Execute query
                using (var dataReader = objDatabaseAccessor.ExecuteReader(objDatabaseCommand))
                {
                    while (dataReader.Read())
                    {
                        string tmpVarId = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        // Each column is read positionally in SELECT order, so reordering the
                        // column list means changing every index from 0 to 5.
                        int combinedType = Convert.ToInt32(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        string embeddedItem = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        short activityType = Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        string name = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        // The node id comes from ACTIVITY.NODE_ID, not BP_NODE.NODE_ID, and is
                        // narrowed to Int16; a value above 32767 raises OverflowException, which
                        // is not wrapped as a database error.
                        short activityId = Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);

                        // This repeats the SQL filter with a case-insensitive ordinal comparison,
                        // so "var1" and "VAR1" count as equal here.
                        if (!string.IsNullOrEmpty(tmpVarId) && string.Compare(varId, tmpVarId, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            VariableAssociation objAssociation = new VariableAssociation();
                            // The association is DynamicDueDateBased rather than
                            // ForwardAssociation, which sets these node hits apart from plain
                            // input/output references.
                            objAssociation.AssociationType = AssociationType.DynamicDueDateBased;
                            objAssociation.Usage = Usage.NodeDynamicDueDate;
                            AddActivityTypeAndName(objAssociation, combinedType, activityType, embeddedItem, name);
                            // Id is set after the helper call, so whatever NodeIdentity holds
                            // after AddActivityTypeAndName receives the node id read from the row.
                            objAssociation.NodeIdentity.Id = activityId;
                            objAssociation.Name = processIdentity.Name;

                            nodeAssociations.Add(objAssociation);

                        }
                    }
                }
            }
            catch (DbException exception)
            {
                // Conversion errors in the column reads above escape this catch because they are
                // not DbException.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
		}

		/// <summary>
		/// Builds node associations for variables that choose a node's resource dynamically; apart
		/// from the table, the EXCLUDED filter and Usage, it works like the due-date lookup above.
		/// </summary>
		private void GetNodeDynamicResourceAssociation(ProcessIdentity processIdentity,string varId, VariableAssociationCollection nodeAssociations)
		{
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
            ArgumentValidator.ValidateForNotNull("mapAssociations", nodeAssociations);

            try
            {
                var objDatabaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                // The leading tab characters in several fragments are what separate "AND" from the
                // next column name when the pieces are joined; EXCLUDED = 0 drops variable rows
                // marked as excluded.
                string strQuery = "SELECT DYN_RES_ACTIVITY_VARIABLE.VAR_ID, BP_NODE.COMBINED_ACTIVITY_TYPE," +
                    " BP_NODE.EMBEDDED_ITEM, ACTIVITY.ACTIVITY_TYPE, " +
                    "ACTIVITY.ACTIVITY_NAME, ACTIVITY.NODE_ID FROM DYN_RES_ACTIVITY_VARIABLE, " +
                    "{oj BP_NODE LEFT OUTER JOIN ACTIVITY ON  " +
                    "(BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND " +
                    "BP_NODE.VERSION = ACTIVITY.VERSION AND " +
                    "BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} WHERE " +
                    "DYN_RES_ACTIVITY_VARIABLE.PROCESS_ID= BP_NODE.PROCESS_ID AND" +
                    "\tDYN_RES_ACTIVITY_VARIABLE.VERSION= BP_NODE.VERSION AND " +
                    "\tDYN_RES_ACTIVITY_VARIABLE.NODE_ID= BP_NODE.NODE_ID AND" +
                    "\tDYN_RES_ACTIVITY_VARIABLE.PROCESS_ID = @ProcessId AND DYN_RES_ACTIVITY_VARIABLE.VERSION = @Version " +
                    "AND DYN_RES_ACTIVITY_VARIABLE.VAR_ID = @VarId AND DYN_RES_ACTIVITY_VARIABLE.EXCLUDED = 0";

                var objDatabaseCommand = objDatabaseAccessor.GetSqlStringCommand(strQuery);
                // Add parameter to store procedure
                objDatabaseAccessor.AddInParameter(objDatabaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                objDatabaseAccessor.AddInParameter(objDatabaseCommand, "@Version", DbType.Decimal, processIdentity.Version);
                objDatabaseAccessor.AddInParameter(objDatabaseCommand, "@VarId", DbType.String, varId);
                // Execute query
                using (var dataReader = objDatabaseAccessor.ExecuteReader(objDatabaseCommand))
                {
                    while (dataReader.Read())
                    {
                        string tmpVarId = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        int combinedType = Convert.ToInt32(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        string embeddedItem = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        short activityType = Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        string name = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        short activityId = Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);

                        if (!string.IsNullOrEmpty(tmpVarId) && string.Compare(varId, tmpVarId, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            VariableAssociation objAssociation = new VariableAssociation();
                            // This reuses the due-date association type, so only
                            // Usage.NodeDynamicResource tells a resource hit from a due-date hit.
                            objAssociation.AssociationType = AssociationType.DynamicDueDateBased;
                            objAssociation.Usage = Usage.NodeDynamicResource;
                            AddActivityTypeAndName(objAssociation, combinedType, activityType, embeddedItem, name);
                            // As in the due-date lookup, the node id comes from the ACTIVITY side
                            // of the left join.
                            objAssociation.NodeIdentity.Id = activityId;
                            objAssociation.Name = processIdentity.Name;

                            nodeAssociations.Add(objAssociation);

                        }
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
		}

		/// <summary>
		/// Purpose:	 To get Node Association information, which will enable the updation 
		///				 of all nodes in Process, referring the variable ID in process variable
		/// Date:		 07/08/2007
		/// </summary>
		/// <param name="objProcessIdentity">process information (process Id and version).</param>
		/// <param name="strVarId">Variable Id</param>
		/// <param name="nodeAssociations">Variable associataion collection. Node association information</param>
		private void GetNodeInputOutputAssociation(ProcessIdentity processIdentity,string varId, VariableAssociationCollection nodeAssociations)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity",processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
			ArgumentValidator.ValidateForNotNull("mapAssociations",nodeAssociations);

			try
			{
				var objDatabaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                // BP_NODE is left-joined to both ACTIVITY and DECISION, so a row describes either
                // an activity node, with a NULL decision name, or a decision node, with NULL
                // activity columns.
                string strQuery = "SELECT ACTIVITY_VARIABLE.VAR_ID, ACTIVITY_VARIABLE.INPUT_OUTPUT, BP_NODE.COMBINED_ACTIVITY_TYPE," +
					" BP_NODE.EMBEDDED_ITEM, ACTIVITY.ACTIVITY_TYPE, " +
                    "ACTIVITY.ACTIVITY_NAME, DECISION.DECISION_NAME, BP_NODE.NODE_ID FROM " +
					" ACTIVITY_VARIABLE, {oj BP_NODE LEFT OUTER JOIN ACTIVITY ON " +
					" (BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND BP_NODE.VERSION = ACTIVITY.VERSION " +
					"AND BP_NODE.NODE_ID = ACTIVITY.NODE_ID) LEFT OUTER JOIN DECISION ON " +
					" (BP_NODE.PROCESS_ID = DECISION.PROCESS_ID AND BP_NODE.VERSION = DECISION.VERSION " +
					"AND BP_NODE.NODE_ID = DECISION.NODE_ID)} WHERE ACTIVITY_VARIABLE.PROCESS_ID= BP_NODE.PROCESS_ID AND " +
					"ACTIVITY_VARIABLE.VERSION= BP_NODE.VERSION AND ACTIVITY_VARIABLE.NODE_ID= BP_NODE.NODE_ID AND" +
					"\tACTIVITY_VARIABLE.PROCESS_ID= @ProcessId AND ACTIVITY_VARIABLE.VERSION = @Version " +
					"AND ACTIVITY_VARIABLE.VAR_ID = @VarId";
				var objDatabaseCommand = objDatabaseAccessor.GetSqlStringCommand(strQuery);
				// Add parameter to store procedure
				objDatabaseAccessor.AddInParameter(objDatabaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				objDatabaseAccessor.AddInParameter( objDatabaseCommand, "@Version",  DbType.Decimal, processIdentity.Version);
				objDatabaseAccessor.AddInParameter( objDatabaseCommand, "@VarId",  DbType.String, varId );
				// Execute query
				using( var dataReader = objDatabaseAccessor.ExecuteReader(objDatabaseCommand) )
				{
					while (dataReader.Read())
					{
						string tmpVarId = Convert.ToString(dataReader.GetColumnValue(0),CultureInfo.InvariantCulture).Trim();
						// Any nonzero value, including a negative one, is treated as output by the
						// branch below; only 0 means input.
						short inputOuput = Convert.ToInt16(dataReader.GetColumnValue(1),CultureInfo.InvariantCulture);
						int combinedType = Convert.ToInt32(dataReader.GetColumnValue(2),CultureInfo.InvariantCulture);
						string embeddedItem = Convert.ToString(dataReader.GetColumnValue(3),CultureInfo.InvariantCulture).Trim();
						// A decision node has no ACTIVITY row, so its activity type is NULL; it reads as -1.
						short activityType = dataReader.IsDBNull(4) ? (short)-1 : Convert.ToInt16(dataReader.GetColumnValue(4),CultureInfo.InvariantCulture);
						// For a decision node the activity name is NULL, and for an activity node
						// the decision name is NULL; both are trimmed strings here, and the one
						// that applies is chosen by the AddActivityTypeAndName result below.
						string name = Convert.ToString(dataReader.GetColumnValue(5),CultureInfo.InvariantCulture).Trim();
						string decisionName = Convert.ToString(dataReader.GetColumnValue(6),CultureInfo.InvariantCulture).Trim();
						// Unlike the dynamic lookups, the node id comes from BP_NODE.NODE_ID, so
						// it is present for decision nodes as well; it is narrowed to Int16 and
						// overflows above 32767.
						short activityId = Convert.ToInt16(dataReader.GetColumnValue(7),CultureInfo.InvariantCulture);

						// This is a case-insensitive recheck of the SQL VAR_ID filter, and rows
						// whose trimmed id is empty are ignored.
						if(!string.IsNullOrEmpty(tmpVarId) && string.Compare(varId,tmpVarId,StringComparison.OrdinalIgnoreCase) == 0)
						{
							VariableAssociation objAssociation = new VariableAssociation();
							objAssociation.AssociationType = AssociationType.ForwardAssociation;

							// If input/output - false => variable usage is as Custom Code Activity Input
							if(inputOuput == 0)				
								objAssociation.Usage = Usage.CustomCodeActivityInput;

							// If input/output - true => variable usage is as Custom Code Activity Output			
							else							
								objAssociation.Usage = Usage.CustomCodeActivityOutput;

							// A false result sends the row down the decision-node path: the
							// custom-code Usage chosen above is overwritten and NodeIdentity is
							// rebuilt from the decision name.
							if (!AddActivityTypeAndName(objAssociation, combinedType, activityType, embeddedItem, name))
							{
								objAssociation.Usage = Usage.OrgActivityAssignmentVariable;
								// The node type is derived in two steps: activityType is cast to
								// LiveActivityType, converted to an activity type and then to a
								// node type. A NULL activity type arrives here as -1.
								objAssociation.NodeIdentity = new NodeIdentity
								{
									Name = decisionName,
									NodeType = Enums.GetNodeTypeFromActivityType(Enums.GetActivityTypeFromLiveActivityType((LiveActivityType)activityType))
								};
							}
							// This must stay after the fallback branch, because that branch
							// replaces NodeIdentity with a new object and an Id set earlier would
							// be lost.
							objAssociation.NodeIdentity.Id = activityId;
							objAssociation.Name = processIdentity.Name;

							nodeAssociations.Add(objAssociation);

						}
					}
				}
			} 
			catch (DbException exception)
			{
				// This is the same translation as in the other lookups, so all six report database
				// failures with one error code.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
			}
		}
	}
}
