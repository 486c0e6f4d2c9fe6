/*
 * Reads parts of a process map from the main database: decision nodes with their destination ids,
 * a node's usable resources, an activity node's input and output variables, and the nodes that
 * lead into a given node. Each method validates the process identity, opens a DatabaseAccessor on
 * MainDBConnectionString, and runs parameterized SQL. Process and owner ids are sent as binary
 * converted from their string form. Rows are mapped onto model objects, and a DbException is
 * rethrown as a system exception with ErrorCode.DatabaseError. The variable methods first resolve
 * the map's associated case, using the process's own identity when there is none. They then fill
 * caller-supplied collections through RemoveDuplicateAccordingToOwnerId and the
 * Populate...IfNeeded helpers. Last, they copy display properties from the case's business process
 * settings XML onto the output variables.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Repository.SqlCommon
{
	public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
	{
		#region Process Map retrievel methods

		/// <summary>
		/// Returns the DECISION nodes of one process version, ordered by node id, each carrying the
		/// ids of its destinations. It runs one query for the node list and then one more query per
		/// node, so a map with 10 decision nodes issues 11 queries.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
		public NodeCollection RetrieveMapNodesForActProbMap(ProcessIdentity processIdentity)
		{
			// These checks run before any connection is opened, so bad arguments fail without
			// touching the database.
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
			ArgumentValidator.ValidateNumberForNegative("Version", processIdentity.Version);
			var nodeCollection = new NodeCollection();

			try
			{
				//DB access
				var databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

				//Get Nodes
				var query = @"SELECT NODE_ID FROM DECISION WHERE PROCESS_ID = @ProcessId AND VERSION = @Version ORDER BY NODE_ID ASC";

				var dbCommand = databaseAccessor.GetSqlStringCommand(query);
				// The string id is converted to bytes because PROCESS_ID is bound as a binary
				// parameter; every query in this file keys on it this way.
				databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);

				// The reader is disposed before the destination loop starts, so only one reader is
				// open at a time on this accessor.
				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
				{
					while (dataReader.Read())
					{
						var node = new Node();

						// Only Identity.Id is filled; the other node fields keep their defaults,
						// which is all this map view uses.
						node.Identity.Id = Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);

						nodeCollection.Add(node);
					}
				}

				//Get destinations 
				foreach (var node in nodeCollection)
				{
					// The same query text is rebuilt for each node, and a new command gets all
					// three parameters again, with NodeId set to the current node.
					query =
						@"SELECT DESTINATION.DESTINATION_ID FROM DESTINATION WHERE DESTINATION.PROCESS_ID = @ProcessId AND DESTINATION.VERSION = @Version AND DESTINATION.NODE_ID = @NodeId ";

					dbCommand = databaseAccessor.GetSqlStringCommand(query);
					databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
					databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
					databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, node.Identity.Id);

					// A new collection is assigned before reading, so a node with no DESTINATION
					// rows ends with an empty Destinations list rather than null or stale data.
					node.Destinations = new NodeSummaryCollection();

					using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
					{
						while (dataReader.Read())
						{
							var destination = new NodeSummary();

							destination.Identity.Id = Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);

							node.Destinations.Add(destination);
						}
					}
				}
			}
			catch (DbException e)
			{
				// Only DbException is wrapped; conversion or other errors propagate unchanged.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
			}

			return nodeCollection;
		}
		#endregion Process Map retrievel methods

		/// <summary>
		/// Passes the code "U" to the shared GetResources helper for this process and node, and
		/// wraps database errors the same way as the other methods.
		/// </summary>
		public ResourceIdentityCollection GetUsableResources(ProcessIdentity processIdentity, short nodeId)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

			var usableResources = new ResourceIdentityCollection();

			try
			{
				usableResources = GetResources(processIdentity, nodeId, "U");
			}
			catch (DbException e)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
			}

			return usableResources;
		}

		/// <summary>
		/// Fills the two caller-supplied collections in place with the input and output variables
		/// of an activity node. Both must be non-null, because results are written into them rather
		/// than returned. The two halves run the same query with a different INPUT_OUTPUT filter;
		/// display properties from the case settings are applied to outputs only.
		/// </summary>
		public void GetInputAndOutputVariablesForActivity(ProcessIdentity processIdentity, short nodeId, Core.Model.Variables.VariableCollection inputVarDetails, Core.Model.Variables.VariableCollection outputVarDetails)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
			ArgumentValidator.ValidateForNotNull("inputVarDetails", inputVarDetails);
			ArgumentValidator.ValidateForNotNull("outputVarDetails", outputVarDetails);

			try
			{
				Core.Model.Variables.VariableCollection variables = new Core.Model.Variables.VariableCollection();
				// The map's associated case supplies the third ownership branch of the join below.
				// If there is none, the process's own id and version are used as the case
				// identity, so that branch then matches the same owner as the first branch.
				CaseIdentity associatedCase = GetAssociatedCaseIdAndVersionOfMap(processIdentity);

				if (associatedCase == null || string.IsNullOrEmpty(associatedCase.CaseId))
				{
					associatedCase = new CaseIdentity();
					associatedCase.CaseId = processIdentity.Id;
					associatedCase.Version = processIdentity.Version;
				}

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
				// The LEFT OUTER JOIN keeps every ACTIVITY_VARIABLE row even when no VARIABLE
				// definition matches. A definition matches when it is owned by this process
				// version, by the server at any version, or by the associated case version. A
				// VAR_ID defined by more than one of these owners yields one row per owner, and
				// DISTINCT removes only fully identical rows. VARIABLE_ORDER is selected because
				// an ORDER BY on a SELECT DISTINCT must use selected columns.
				string query = @"SELECT DISTINCT
								 AV.VAR_ID, 
								 V.VAR_TYPE, 
								 V.DISPLAY_NAME,
                                 V.OWNER_ID, AV.VARIABLE_ORDER
								 FROM 
								 ACTIVITY_VARIABLE AV  LEFT OUTER JOIN VARIABLE V  ON 
								 (AV.PROCESS_ID = V.OWNER_ID 
								 AND AV.VERSION = V.VERSION 
								 AND AV.VAR_ID = V.VAR_ID) 
								 OR (V.OWNER_ID = @ServerId AND AV.VAR_ID = V.VAR_ID) 
								 OR (V.OWNER_ID = @AssociatedCaseId AND V.VERSION = @AssociatedCaseVersion  AND AV.VAR_ID = V.VAR_ID) 
								 WHERE 
								 AV.PROCESS_ID = @ProcessId
								 AND AV.VERSION = @Version 
								 AND AV.NODE_ID = @NodeId 
								 AND AV.INPUT_OUTPUT = @InputVars 
								 ORDER BY AV.VARIABLE_ORDER";
				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);
				
				// GlobalSettings.ServerId identifies server-wide variables; that branch does not
				// constrain VERSION.
				databaseAccessor.AddInParameter(dbCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));
				databaseAccessor.AddInParameter(dbCommand, "@AssociatedCaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(associatedCase.CaseId));
				databaseAccessor.AddInParameter(dbCommand, "@AssociatedCaseVersion", DbType.Decimal, associatedCase.Version);
				
				databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
				databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);
				// The direction value is the only parameter that differs from the output query
				// further down.
				databaseAccessor.AddInParameter(dbCommand, "@InputVars", DbType.Int16, VariableInputOutput.Input);

				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
				{
					while (dataReader.Read())
					{
							Core.Model.Variables.Variable variable = new Core.Model.Variables.Variable();
						// VAR_ID comes from ACTIVITY_VARIABLE and is always present; it is trimmed
						// of surrounding whitespace before use as the identity.
						variable.Identity.Id = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
						// Columns 1 to 3 come from VARIABLE and are NULL when no definition
						// joined, in which case those properties keep their defaults.
						if (!dataReader.IsDBNull(1))
						{
							// The base type and the current type both start from the stored
							// VAR_TYPE.
							variable.BaseVariableType = variable.VariableType = (VariableType)Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						}
						if (!dataReader.IsDBNull(2))
						{
							variable.Identity.DisplayName = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
						}
						if (!dataReader.IsDBNull(3))
						{
							// OWNER_ID is binary and is converted back to string form, the same
							// form as the process and case ids passed to the deduplication below.
							variable.Identity.OwnerId = BinaryConverter.ConvertByteToString((byte[]) dataReader.GetColumnValue(3));
						}
						variables.Add(variable);
					}
				}

				// The local list is only staging: the selected variables reach the caller through
				// inputVarDetails, which this call receives together with the process and case ids
				// that distinguish the owners.
				variables.RemoveDuplicateAccordingToOwnerId(processIdentity.Id, associatedCase.CaseId, inputVarDetails);

				// Entity and capture fields are filled in on inputVarDetails only after
				// deduplication, so they operate on the final list.
				PopulateEntityFieldsInVariableArrayIfNeeded(processIdentity.Id, processIdentity.Version, associatedCase.CaseId, associatedCase.Version, inputVarDetails);
				PopulateCaptureFieldsInVariableArrayIfNeeded(processIdentity.Id, processIdentity.Version, associatedCase.CaseId, associatedCase.Version, inputVarDetails);
				
				// Populate output vars
				query = @"SELECT DISTINCT 
								 AV.VAR_ID, 
								 V.VAR_TYPE, 
								 V.DISPLAY_NAME,
                                 V.OWNER_ID, AV.VARIABLE_ORDER
								 FROM 
								 ACTIVITY_VARIABLE AV LEFT OUTER JOIN VARIABLE V ON 
								 (AV.PROCESS_ID = V.OWNER_ID 
								 AND AV.VERSION = V.VERSION 
								 AND AV.VAR_ID = V.VAR_ID) 
								 OR (V.OWNER_ID = @ServerId AND AV.VAR_ID = V.VAR_ID) 
								 OR (V.OWNER_ID = @AssociatedCaseId AND V.VERSION = @AssociatedCaseVersion  AND AV.VAR_ID = V.VAR_ID) 
								 WHERE 
								 AV.PROCESS_ID = @ProcessId
								 AND AV.VERSION = @Version 
								 AND AV.NODE_ID = @NodeId 
								 AND AV.INPUT_OUTPUT = @OutputVars 
								 ORDER BY AV.VARIABLE_ORDER";

				// A fresh command is built, so every parameter is added again; reusing the earlier
				// command would carry the Input direction parameter.
				dbCommand = databaseAccessor.GetSqlStringCommand(query);
                
				databaseAccessor.AddInParameter(dbCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));
				databaseAccessor.AddInParameter(dbCommand, "@AssociatedCaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(associatedCase.CaseId));
				databaseAccessor.AddInParameter(dbCommand, "@AssociatedCaseVersion", DbType.Decimal, associatedCase.Version);
				
				databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
				databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);
				databaseAccessor.AddInParameter(dbCommand, "@OutputVars", DbType.Int16, VariableInputOutput.Output);
				
				// Starting a new staging list keeps input rows out of the output deduplication.
				variables = new Core.Model.Variables.VariableCollection();

				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
				{
					while (dataReader.Read())
					{
							Core.Model.Variables.Variable variable = new Core.Model.Variables.Variable();
						variable.Identity.Id = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
						if (!dataReader.IsDBNull(1))
						{
							variable.BaseVariableType = variable.VariableType = (VariableType)Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						}
						if (!dataReader.IsDBNull(2))
						{
							variable.Identity.DisplayName = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
						}
						if (!dataReader.IsDBNull(3))
						{
							variable.Identity.OwnerId = BinaryConverter.ConvertByteToString((byte[]) dataReader.GetColumnValue(3));
						}
						variables.Add(variable);
					}
				}

				// Same step as for inputs, now writing into outputVarDetails.
				variables.RemoveDuplicateAccordingToOwnerId(processIdentity.Id, associatedCase.CaseId, outputVarDetails);

				PopulateEntityFieldsInVariableArrayIfNeeded(processIdentity.Id,  processIdentity.Version, associatedCase.CaseId, associatedCase.Version,  outputVarDetails);
				PopulateCaptureFieldsInVariableArrayIfNeeded(processIdentity.Id, processIdentity.Version, associatedCase.CaseId, associatedCase.Version,  outputVarDetails);

				// After the fallback above, associatedCase is always non-null with a non-empty
				// case id, so whether settings are applied depends on the XML string being
				// present.
				if ((associatedCase != null) && !string.IsNullOrEmpty(associatedCase.CaseId) && !string.IsNullOrEmpty(associatedCase.BusinessProcessSettingsXmlString))
				{
					BusinessProcessSettings businessProcessSettings = new BusinessProcessSettings();
					// Deserializes the stored XML string into BusinessProcessSettings.
					businessProcessSettings = (BusinessProcessSettings)XmlConverter.ConvertFromXml(associatedCase.BusinessProcessSettingsXmlString, typeof(BusinessProcessSettings));

					foreach(Core.Model.Variables.Variable variable in outputVarDetails)
					{
						// Matches on variable id only, ignoring owner and version, and takes the
						// first match that Find returns.
						VariableDisplayProperties variableDisplayProps = businessProcessSettings.VariableDisplayPropertiesCollection.Find(delegate(VariableDisplayProperties x) { return x.VariableIdentity.Id == variable.Identity.Id; });
						if(variableDisplayProps != null)
						{
							// Variables with no matching entry keep whatever display properties
							// they already had.
							variable.VariableDisplayProperties = variableDisplayProps;
						}
					}
				}	
			
			}
			catch (DbException e)
			{
				// Exceptions raised while reading the settings XML are not DbException and are not
				// wrapped here.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
			}
		}

		/// <summary>
		/// Does the output half of GetInputAndOutputVariablesForActivity, but also reads each
		/// definition's VERSION into Identity.Version. Results are written into the caller-supplied
		/// outputVarDetails, which must be non-null.
		/// </summary>
		public void GetOutputVariablesForActivity(ProcessIdentity processIdentity, short nodeId, Core.Model.Variables.VariableCollection outputVarDetails)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
			ArgumentValidator.ValidateForNotNull("outputVarDetails", outputVarDetails);

			try
			{
				Core.Model.Variables.VariableCollection variables = new Core.Model.Variables.VariableCollection();
				
				CaseIdentity associatedCase = GetAssociatedCaseIdAndVersionOfMap(processIdentity);

				if(associatedCase == null || string.IsNullOrEmpty(associatedCase.CaseId))
				{
					associatedCase = new CaseIdentity();
					associatedCase.CaseId = processIdentity.Id;
					associatedCase.Version = processIdentity.Version;
				}

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
				// This query adds V.VERSION as column 5; otherwise it matches the output query
				// above.
				string query = @"SELECT DISTINCT 
								 AV.VAR_ID, 
								 V.VAR_TYPE, 
								 V.DISPLAY_NAME,
                                 V.OWNER_ID, AV.VARIABLE_ORDER, V.VERSION
								 FROM 
								 ACTIVITY_VARIABLE AV LEFT OUTER JOIN VARIABLE V ON 
								 (AV.PROCESS_ID = V.OWNER_ID 
								 AND AV.VERSION = V.VERSION 
								 AND AV.VAR_ID = V.VAR_ID) 
								 OR (V.OWNER_ID = @ServerId AND AV.VAR_ID = V.VAR_ID) 
								 OR (V.OWNER_ID = @AssociatedCaseId AND V.VERSION = @AssociatedCaseVersion  AND AV.VAR_ID = V.VAR_ID) 
								 WHERE 
								 AV.PROCESS_ID = @ProcessId
								 AND AV.VERSION = @Version 
								 AND AV.NODE_ID = @NodeId 
								 AND AV.INPUT_OUTPUT = @OutputVars 
								 ORDER BY AV.VARIABLE_ORDER";

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);
				
				databaseAccessor.AddInParameter(dbCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));
				databaseAccessor.AddInParameter(dbCommand, "@AssociatedCaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(associatedCase.CaseId));
				databaseAccessor.AddInParameter(dbCommand, "@AssociatedCaseVersion", DbType.Decimal, associatedCase.Version);

				databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
				databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);
				databaseAccessor.AddInParameter(dbCommand, "@OutputVars", DbType.Int16, VariableInputOutput.Output);

				variables = new Core.Model.Variables.VariableCollection();

				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
				{
					while (dataReader.Read())
					{
							Core.Model.Variables.Variable variable = new Core.Model.Variables.Variable();
						variable.Identity.Id = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
						if (!dataReader.IsDBNull(1))
						{
							variable.BaseVariableType = variable.VariableType = (VariableType)Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						}
						if (!dataReader.IsDBNull(2))
						{
							variable.Identity.DisplayName = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
						}
						if (!dataReader.IsDBNull(3))
						{
							variable.Identity.OwnerId = BinaryConverter.ConvertByteToString((byte[]) dataReader.GetColumnValue(3));
						}
						// A NULL version, from a row with no joined definition, leaves
						// Identity.Version at its default.
						if (!dataReader.IsDBNull(5))
						{
							// For a server-owned variable the join does not filter on version, so
							// this reports the version of whichever server definition matched.
							// Each matching version is its own row, such as 1.0 and 2.0, until
							// deduplication.
							variable.Identity.Version = Convert.ToDouble(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
						}
						variables.Add(variable);
					}
				}

				// Deduplication runs after the versions are read, so the version value is
				// available to it on each row.
				variables.RemoveDuplicateAccordingToOwnerId(processIdentity.Id, associatedCase.CaseId, outputVarDetails);

				PopulateEntityFieldsInVariableArrayIfNeeded(processIdentity.Id, processIdentity.Version, associatedCase.CaseId, associatedCase.Version, outputVarDetails);
				PopulateCaptureFieldsInVariableArrayIfNeeded(processIdentity.Id, processIdentity.Version, associatedCase.CaseId, associatedCase.Version, outputVarDetails);


				// Same settings step as in the combined method; with the fallback in place, only
				// the XML string decides whether it runs.
				if ((associatedCase != null) && !string.IsNullOrEmpty(associatedCase.CaseId) && !string.IsNullOrEmpty(associatedCase.BusinessProcessSettingsXmlString))
				{
					BusinessProcessSettings businessProcessSettings = new BusinessProcessSettings();
					businessProcessSettings = (BusinessProcessSettings)XmlConverter.ConvertFromXml(associatedCase.BusinessProcessSettingsXmlString, typeof(BusinessProcessSettings));

					foreach(Core.Model.Variables.Variable variable in outputVarDetails)
					{
						VariableDisplayProperties variableDisplayProps = businessProcessSettings.VariableDisplayPropertiesCollection.Find(delegate(VariableDisplayProperties x) { return x.VariableIdentity.Id == variable.Identity.Id; });
						if(variableDisplayProps != null)
						{
							variable.VariableDisplayProperties = variableDisplayProps;
						}
					}
				}			
			}
			catch (DbException e)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
			}
		}
		
		/// <summary>
		/// Returns the nodes that have an edge leading into nodeId, with each one's node type and
		/// combined activity type, ordered by NODE_ORDER. For example, if nodes 3 and 7 both list
		/// node 5 as a destination, a call with nodeId 5 returns 3 and 7.
		/// </summary>
		public NodeSummaryCollection GetOrigins(ProcessIdentity processIdentity, short nodeId)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);


			NodeSummaryCollection origins = new NodeSummaryCollection();

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
				// The BP_NODE join on node id, process and version supplies the type columns; a
				// DESTINATION row with no matching BP_NODE row is left out.
				string query = @"SELECT DESTINATION.NODE_ID, BP_NODE.NODE_TYPE, BP_NODE.COMBINED_ACTIVITY_TYPE 
						   from DESTINATION,BP_NODE where 
						   DESTINATION.NODE_ID = BP_NODE.NODE_ID AND 
						   DESTINATION.PROCESS_ID = BP_NODE.PROCESS_ID AND 
						   DESTINATION.VERSION = BP_NODE.VERSION AND 
						   DESTINATION.DESTINATION_ID = @NodeId AND 
						   DESTINATION.PROCESS_ID = @ProcessId AND 
						   DESTINATION.VERSION = @Version ORDER BY DESTINATION.NODE_ORDER";
				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);
				databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Double, processIdentity.Version);
				databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);

				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
				{
					while (dataReader.Read())
					{
						NodeSummary originNode = new NodeSummary();
						// Columns 1 and 2 are read without IsDBNull checks, unlike the variable
						// readers above.
						originNode.Identity.Id = Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
						originNode.Identity.NodeType = (NodeType)Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						// Only the id, node type and combined activity type are set on each
						// origin; other NodeSummary fields keep their defaults.
						originNode.CombinedActivityType = Convert.ToInt32(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						origins.Add(originNode);
					}
				}
			}
			catch (DbException e)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
			}

			// An empty collection is returned when no node leads to nodeId.
			return origins;
		}
	}
}
