/*
 * Reads process-template metadata from the main database: help text, names, status, node names and
 * types, script-engine usage, resource permissions and completion settings. Each method that
 * queries directly checks its arguments, builds its own DatabaseAccessor on
 * MainDBConnectionString, runs one or two parameterized queries and uses at most the first row of
 * each result. Process ids arrive as strings and are bound as binary parameters, and most lookups
 * are keyed by both process id and version. Database errors are wrapped as system exceptions with
 * ErrorCode.DatabaseException, while user exceptions reach the caller unchanged. Two methods turn
 * a version of 0 into a concrete version and write it back into the caller's ProcessIdentity
 * before querying.
 */
namespace DalsaTix.Repository.SqlCommon
{
	#region Used Namespaces

	using System;
	using System.Data.Common;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;

	using Agility.Common.Validation;
	using DalsaTix.Common;
	using DalsaTix.Common.Database;
	using DalsaTix.Common.ErrorHandling;
	using DalsaTix.Common.Utilities;
	using DalsaTix.Core.Model;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Interfaces.Repository;
	using DalsaTix.Core.Model.Nodes;
	using DalsaTix.Core.Model.Processes;
	using DalsaTix.Core.Model.Scripting;

	#endregion 

    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
	{
		#region Process Related Methods

		/// <summary>
		/// Retrieves help text information from DB for a given process identity.
		/// </summary>
		/// <param name="processIdentity">Process Identity</param>
		/// <returns></returns>
		public string GetProcessHelpText(ProcessIdentity processIdentity)
		{
			// Both the identity and its Id must be present, because the Id is converted to bytes
			// for the binary PROCESS_ID parameter.
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

			// Stays empty when no row matches, so a missing process or version yields an empty
			// string rather than null.
			string helpText = String.Empty;

			try
			{
				// A new accessor is built on every call from the main connection string, and
				// nothing is kept between calls.
				DatabaseAccessor databaseAccessObj = 
                    new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Database);

				// Help text is stored per version, so both id and version must match.
				string sqlCommandText = @"SELECT HELP_TEXT FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";

				DatabaseCommand databaseCommand = databaseAccessObj.GetSqlStringCommand(sqlCommandText);
				databaseAccessObj.AddInParameter(databaseCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessObj.AddInParameter(databaseCommand, "@Version", System.Data.DbType.Decimal, processIdentity.Version);

				using(DatabaseReader reader = databaseAccessObj.ExecuteReader(databaseCommand))
				{
					if (reader.Read())
					{
						// Convert.ToString turns a null or DBNull column value into an empty
						// string, so the Trim below cannot fail on a null.
						helpText = Convert.ToString(reader.GetColumnValue(0),
							CultureInfo.InvariantCulture);
					}
				}
			}
			catch(DbException ex)
			{
                // Only DbException is caught here; any database failure reaches the caller as a
                // system exception with the single DatabaseException code.
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DatabaseException,
                    ex);
			}
			// Leading and trailing whitespace is stripped from the stored text before it is
			// returned.
			return helpText.Trim();
		}

		/// <summary>
		/// Get process name depends upon process template id from Business_Process table. 
		/// </summary>
		/// <param name="processId">Process Id</param>
		/// <returns>Template name</returns>
		public string GetProcessNameUsingId(string processId)
		{
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);
			string processName = string.Empty;

			try
			{
				DatabaseAccessor databaseAccessObj =
                    new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Database);

				// This query takes no version, so it can match every version of the process, and
				// the name comes from whichever row the database returns first.
				string sqlCommandText = @"SELECT PROCESS_NAME FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId";

				DatabaseCommand databaseCommand = databaseAccessObj.GetSqlStringCommand(sqlCommandText);
				databaseAccessObj.AddInParameter(databaseCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processId));

				using(DatabaseReader reader = databaseAccessObj.ExecuteReader(databaseCommand))
				{
					if (reader.Read())
					{
						processName = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DatabaseException,
                    ex);
			}

			return processName.Trim();
		}

		/// <summary>
		/// Retrieves information regarding process status from database for a given process identity.
		/// </summary>
		/// <param name="processIdentity">Process Identity</param>
		/// <returns>ProcessStatusType</returns>
		public ProcessStatusType GetProcessStatus(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

			// A version of 0 is rejected here as a user error, whereas the restart and
			// job-completion methods below treat 0 as a request for the latest version.
			if (processIdentity.Version == 0.0f)
			{
				throw ExceptionHandler.CreateUserException(
                    ErrorCode.USR_E_MISSINGORINVALIDPROCESSID, null);
			}

			// Callers receive -1 cast to the enum when no row matches, because the method does not
			// throw for a missing process or version.
			ProcessStatusType status = (ProcessStatusType)(-1);

			try
			{
				DatabaseAccessor databaseAccessObj =
                    new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Database);

				string sqlCommandText = @"SELECT STATUS FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";

				DatabaseCommand databaseCommand = databaseAccessObj.GetSqlStringCommand(sqlCommandText);
				databaseAccessObj.AddInParameter(databaseCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessObj.AddInParameter(databaseCommand, "@Version", System.Data.DbType.Decimal, processIdentity.Version);

				using(DatabaseReader reader = databaseAccessObj.ExecuteReader(databaseCommand))
				{
					if (reader.Read())
					{
						// STATUS is read as a 16-bit integer and cast straight to the enum with no
						// range check.
						status = (ProcessStatusType)(Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture));
					}
				}
			}
			catch(DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DatabaseException,
                    ex);
			}

			return status;
		}

		#endregion End Process Related Methods

		#region Node Methods

		/// <summary>
		/// This method determines and returns the name of the node given a case id and node.
		/// </summary>
		/// <param name="processIdentity"></param>
		/// <param name="nodeType"></param>
		/// <param name="nodeId"></param>
		/// <returns></returns>
		public string GetNodeName(ProcessIdentity processIdentity, NodeType nodeType, Int32 nodeId)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

			string nodeName = string.Empty;
			// Passed by ref to GetNodeType only when the type must be looked up; any warnings it
			// collects stay local and are not handed back.
			StringCollection loadProcessWarnings = null;

			try
			{
				DatabaseAccessor databaseAccessObj =
                    new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Database);

				// Unknown means the caller does not know the node's kind, so it is resolved from
				// stored node data before choosing the table that holds the name.
				if (nodeType == NodeType.Unknown)
				{
					nodeType = GetNodeType(processIdentity, nodeId, ref loadProcessWarnings, false, null);
				}

				string sqlCommandText = string.Empty;

				bool runQuery = true;

				// Each kind keeps its name in a different place: decisions in DECISION, embedded
				// and routing-merge nodes in the EMBEDDED_ITEM column of BP_NODE, and tasks in
				// ACTIVITY.
				switch (nodeType)
				{
					case NodeType.Decision:
						sqlCommandText = @"SELECT DECISION_NAME FROM DECISION WHERE PROCESS_ID = @ProcessId
								  AND VERSION = @Version AND NODE_ID = @NodeId";
						break;

					case NodeType.Embedded:
					case NodeType.RoutingMerge:
						sqlCommandText = @"SELECT EMBEDDED_ITEM FROM BP_NODE WHERE PROCESS_ID = @ProcessId
									AND VERSION = @Version AND NODE_ID = @NodeId";
						break;

					default:
						// A throwaway Node is built only so that Node.IsTask can classify the type
						// and id; its Id is narrowed to Int16.
						var node = new Node { Identity = { Id = (Int16)nodeId, NodeType = nodeType} };
						if (Node.IsTask(node))
						{
							sqlCommandText = @"SELECT ACTIVITY_NAME FROM ACTIVITY WHERE PROCESS_ID = @ProcessId
								 AND VERSION = @Version AND NODE_ID = @NodeId";
						}
						else
						{
							// Kinds that are not tasks have no name table here, so the database is
							// skipped and the method returns an empty string.
							runQuery = false;
						}
						break;
				}

				if (runQuery)
				{
					DatabaseCommand databaseCommand = databaseAccessObj.GetSqlStringCommand(sqlCommandText);
					databaseAccessObj.AddInParameter(databaseCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
					databaseAccessObj.AddInParameter(databaseCommand, "@Version", System.Data.DbType.Decimal, processIdentity.Version);
					// The three query texts share the same parameter names, so this one binding
					// block serves whichever text was chosen.
					databaseAccessObj.AddInParameter(databaseCommand, "@NodeId", System.Data.DbType.Int32, nodeId);

					using(DatabaseReader reader = databaseAccessObj.ExecuteReader(databaseCommand))
					{
						if (reader.Read())
						{
							nodeName = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						}
					}
				}
			}
			catch(DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(
                    ErrorCode.DatabaseException,
                    ex);
			}
			catch (UserException)
			{
				// User errors raised inside the try are rethrown unchanged rather than wrapped as
				// database errors.
				throw;
			}

			return nodeName.Trim();
		}

		/// <summary>
		/// This method determines and returns the name of the node given a case id and node.
		/// </summary>
		/// <param name="processIdentity"></param>
		/// <param name="nodeId"></param>
		/// <returns></returns>
		public string GetNodeName2(ProcessIdentity processIdentity, int nodeId)
		{
			// Delegates the whole lookup to InternalGetNodeName, passing false and null for its
			// last two arguments.
			return InternalGetNodeName(processIdentity, nodeId, false, null);
		}

		/// <summary>
		/// This method determines and returns the name of the node given a case id and node.
		/// </summary>
		/// <param name="processIdentity"></param>
		/// <param name="nodeIdentity"></param>
		/// <param name="loadProcessWarnings"></param>
		/// <param name="suppressErrors"></param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification="ok")]
		public string GetNodeNameForRestartAtNode(ProcessIdentity processIdentity, NodeIdentity nodeIdentity,
			ref StringCollection loadProcessWarnings, bool suppressErrors, string stateNameForRestartNode = null)
        {
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            string nodeName = string.Empty;

            try
            {
                // Version could be being passed in as 0!
                try
                {
                    // we want the latest available published version
                    if (processIdentity.Version == 0.0f)
                    {
                        // A version of 0 is replaced by the latest Active version and written back
                        // into the caller's ProcessIdentity, so the caller's object holds a
                        // concrete version afterward.
                        ProcessVersion status = GetLatestMapVersion(processIdentity,
                            ProcessStatusType.Active, false);
                        processIdentity.Version = status.LatestVersion;
                    }
                }
                catch (UserException ex)
                {
                    // we are allowed to restart cases that have been marked Deleted!
                    if (ex.ErrorCode == ErrorCode.ProcessDeleteLockFailed ||
                        ex.ErrorCode == ErrorCode.ProcessNotExits)
                    {
                        // For these two error codes the latest Deleted version is used instead, so
                        // a restart can still find the node; every other user error is rethrown.
                        ProcessVersion status = GetLatestMapVersion(
                            processIdentity,
                            ProcessStatusType.Deleted, false);
                        processIdentity.Version = status.LatestVersion;
                    }
                    else
                    {
                        throw;
                    }
                }

				DatabaseAccessor databaseAccessObj =
                    new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Database);

				// The resolved type is stored on the caller's nodeIdentity and decides which query
				// runs; suppressErrors and the optional state name are passed through to
				// GetNodeType.
				nodeIdentity.NodeType = GetNodeType(processIdentity, nodeIdentity.Id, ref loadProcessWarnings,
					suppressErrors, stateNameForRestartNode);

                string procId = string.Empty;

                // Every node type except Embedded uses this activity-name query; when no ACTIVITY
                // row matches, the name stays empty.
                string sqlCommandText = @"SELECT ACTIVITY_NAME FROM ACTIVITY WHERE PROCESS_ID = @ProcessId
                                         AND VERSION = @Version AND NODE_ID = @NodeId";

				if (nodeIdentity.NodeType == NodeType.Embedded)
				{
                    // For an embedded node, the name returned is that of the embedded process, so
                    // the lookup switches to the process id stored for this node.
                    procId = GetEmbeddedNodeProcessId(processIdentity, nodeIdentity.Id);

					// The embedded process is read at its highest version in BUSINESS_PROCESS,
					// whatever the outer process's version is.
					sqlCommandText = @"SELECT PROCESS_NAME FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId)";
				}

				DatabaseCommand databaseCommand = databaseAccessObj.GetSqlStringCommand(sqlCommandText);
				if (nodeIdentity.NodeType != NodeType.Embedded)
				{
					databaseAccessObj.AddInParameter(databaseCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
					databaseAccessObj.AddInParameter(databaseCommand, "@Version", System.Data.DbType.Decimal, processIdentity.Version);
					databaseAccessObj.AddInParameter(databaseCommand, "@NodeId", System.Data.DbType.Int32, nodeIdentity.Id);
				}
				else
				{
					// The embedded query uses @ProcessId in both the outer query and the subquery,
					// so this one binding serves both comparisons.
					databaseAccessObj.AddInParameter(databaseCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(procId));
				}

				using(DatabaseReader reader = databaseAccessObj.ExecuteReader(databaseCommand))
				{
					if (reader.Read())
					{
						nodeName = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch(DbException ex)
			{
				throw ExceptionHandler.CreateSystemException
					(ErrorCode.DatabaseException, ex);
			}
			catch (UserException)
			{
				throw;
			}
			
			// An empty string comes back when no row matched.
			return nodeName.Trim();
		}

		/// <summary>
		/// This method is used to get the node type and combinedActivity type form the node xml
		/// </summary>
		/// <param name="processIdentity"></param>
		/// <param name="nodeId"></param>
		/// <param name="raiseException"></param>
		/// <param name="combinedActivityType"></param>
		/// <returns></returns>
		[SuppressMessage("Microsoft.Design", "CA1021: Avoid out parameters", Scope = "class", 
            Justification = "need out parameters")]
		public NodeType GetNodeTypeAndCombinedActivityType(
			ProcessIdentity processIdentity,
			int nodeId,
			bool raiseException,
			out LiveActivityType combinedActivityType)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

			// When no row is found and raiseException is false, the caller gets Unknown for the
			// node type and Manual for the combined activity type.
			var nodeType = NodeType.Unknown;

			combinedActivityType = LiveActivityType.Manual;

			try
			{
				DatabaseAccessor databaseAccessObj =
                    new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Database);

				string sqlCommandText = @"SELECT NODE_TYPE, COMBINED_ACTIVITY_TYPE FROM BP_NODE WHERE PROCESS_ID = @ProcessId AND VERSION = @Version
								 AND NODE_ID = @NodeId";

				DatabaseCommand databaseCommand = databaseAccessObj.GetSqlStringCommand(sqlCommandText);
				databaseAccessObj.AddInParameter(databaseCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessObj.AddInParameter(databaseCommand, "@Version", System.Data.DbType.String, processIdentity.Version);
				databaseAccessObj.AddInParameter(databaseCommand, "@NodeId", System.Data.DbType.Int32, nodeId);

				using(DatabaseReader reader = databaseAccessObj.ExecuteReader(databaseCommand))
				{
					if (reader.Read())
					{
						// NODE_TYPE is read as Int16 and COMBINED_ACTIVITY_TYPE as Int32, and each
						// is cast to its enum without a range check.
						nodeType = (NodeType)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						combinedActivityType = (LiveActivityType)(Convert.ToInt32(reader.GetColumnValue(1), CultureInfo.InvariantCulture));
					}
					else
					{
						// A missing node raises NodeIdNotFound only when asked to; that user
						// exception is not caught by the DbException handler and reaches the
						// caller as it is.
						if (raiseException)
						{
							throw ExceptionHandler.CreateUserException
								(ErrorCode.NodeIdNotFound, null);
						}
					}
				}
			}
			catch(DbException ex)
			{
				throw ExceptionHandler.CreateSystemException
					(ErrorCode.DatabaseException, ex);
			}

			return nodeType;
		}

		#endregion End Node Methods

		#region Scripting Methods

		/// <summary>
		/// Validates whether the provided scripting language identity is being used or not.
		/// </summary>
		/// <param name="scriptLanguageIdentity">Script Language Identity</param>
		/// <returns>Is Used flag</returns>
		public bool IsScriptLanguageInUse(ScriptingLanguageIdentity scriptLanguageIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", scriptLanguageIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Script Engine name",
				scriptLanguageIdentity.ProgId);

			bool isUsed = false;

			try
			{
				DatabaseAccessor databaseAccessObj =
                    new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Database);

				// A row matches when an activity uses the given engine and either belongs to a
				// process version whose status equals @Status, or belongs to the fixed library
				// process id at the library version bound below.
				string sqlCommandText = @"SELECT ACTIVITY.PROCESS_ID FROM ACTIVITY, BUSINESS_PROCESS WHERE
								((BUSINESS_PROCESS.PROCESS_ID = ACTIVITY.PROCESS_ID AND
								BUSINESS_PROCESS.VERSION  = ACTIVITY.VERSION AND
								BUSINESS_PROCESS.STATUS = @Status) OR (ACTIVITY.PROCESS_ID =  @LibraryProcessId AND 
                                ACTIVITY.VERSION = @LibraryVersion)) AND ACTIVITY.SCRIPT_ENGINE_NAME = @EngineName";

				DatabaseCommand databaseCommand = databaseAccessObj.GetSqlStringCommand(sqlCommandText);
				databaseAccessObj.AddInParameter(databaseCommand, "@EngineName",
					System.Data.DbType.String, scriptLanguageIdentity.ProgId);
				databaseAccessObj.AddInParameter(databaseCommand, "@Status", System.Data.DbType.Int16,
					ProcessStatusType.Active);

				// This fixed process id at version 1 is counted in the usage check whatever its
				// status is.
				databaseAccessObj.AddInParameter(databaseCommand, "@LibraryProcessId",
					System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte("C538E8620E9211D3817300104B71BA14"));
				databaseAccessObj.AddInParameter(databaseCommand, "@LibraryVersion",
					System.Data.DbType.Decimal, 1d);

				using(DatabaseReader reader = databaseAccessObj.ExecuteReader(databaseCommand))
				{
					// One row is enough to answer true; an empty result leaves false.
					if (reader.Read())
					{
						isUsed = true;
					}
				}
			}
			catch(DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
			}

			return isUsed;
		}

		/// <summary>
		/// This method is used to get the node id of an activity or embedded item in the context of a process
		/// </summary>
		/// <param name="processIdentity"></param>
		/// <param name="nodeName"></param>
		/// <returns></returns>
		public int GetNodeIdUsingActivityName(ProcessIdentity processIdentity, string nodeName)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Node name", nodeName);

			// Both lookups below either set this value or throw, so -1 never reaches the caller.
			Int32 nodeId = -1;

			try
			{
				DatabaseAccessor databaseAccessObj =
                    new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Database);

				// Activity names are searched first, so an activity wins over an embedded item
				// with the same name in the same version.
				string sqlCommandText = @"SELECT NODE_ID FROM ACTIVITY WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND 
                                ACTIVITY_NAME = @NodeName";

				DatabaseCommand databaseCommand = databaseAccessObj.GetSqlStringCommand(sqlCommandText);
				databaseAccessObj.AddInParameter(databaseCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessObj.AddInParameter(databaseCommand, "@Version", System.Data.DbType.String, processIdentity.Version);
				databaseAccessObj.AddInParameter(databaseCommand, "@NodeName", System.Data.DbType.String, nodeName);

				using(DatabaseReader reader = databaseAccessObj.ExecuteReader(databaseCommand))
				{
					if (reader.Read())
					{
						nodeId = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
					else
					{
						// When no activity has the name, the same process version is searched for
						// an embedded item with it; the command is replaced and its parameters are
						// bound again.
						sqlCommandText = @"SELECT NODE_ID FROM BP_NODE WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND EMBEDDED_ITEM = @NodeName";

						databaseCommand = databaseAccessObj.GetSqlStringCommand(sqlCommandText);
						databaseAccessObj.AddInParameter(databaseCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
						databaseAccessObj.AddInParameter(databaseCommand, "@Version", System.Data.DbType.String, processIdentity.Version);
						databaseAccessObj.AddInParameter(databaseCommand, "@NodeName", System.Data.DbType.String, nodeName);

						using (DatabaseReader embeddedReader = databaseAccessObj.ExecuteReader(databaseCommand))
						{
							if (embeddedReader.Read())
							{
								nodeId = Convert.ToInt16(embeddedReader.GetColumnValue(0), CultureInfo.InvariantCulture);
							}
							else
							{
								// Neither an activity nor an embedded item has that name, which is
								// a user error; it propagates unwrapped because only DbException
								// is caught.
								throw ExceptionHandler.CreateUserException(
                                    ErrorCode.ProcessNodeNameDoesNotExist, null);
							}
						}
					}
				}
			}
			catch(DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
			}

			return nodeId;
		}

		#endregion End Scripting Methods

		#region Access Permission 

		/// <summary>
		/// Returns the permission type a resource has on the latest version of a process template.
		/// </summary>
		/// <param name="processIdentity">Process Identity</param>
		/// <param name="resourceId">Resource Id</param>
		/// <param name="accessType">Allowed access type.</param>
		/// <returns>Permission type</returns>
		public PermissionType GetAccessPermission(ProcessIdentity processIdentity, string resourceId,
			AccessType accessType)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", resourceId);

			// For one fixed resource id the starting value is All, but the queries still run and a
			// matching row replaces it; with no match that id gets All and any other id gets None.
			PermissionType permissionType = (PermissionType)(PermissionType.None);

			if (resourceId == "7DF43CCDF24611D2804B00104B71BD10")
			{
				permissionType = PermissionType.All;
			}

			bool isResourceFound = false;

			try
			{
				DatabaseAccessor databaseAccessObj =
                    new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Database);

				string sqlCommandText = string.Empty;
				// A token granted directly to the resource on the process's highest version, as
				// MAX(VERSION) in BUSINESS_PROCESS gives it, is checked first; OWNER_ID holds the
				// process id.
				sqlCommandText = @"SELECT PERMISSION_TYPE FROM ACCESS_TOKEN WHERE OWNER_ID = @ProcessId
							   AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId) 
                               AND RESOURCE_ID = @ResourceId AND ACCESS_TYPE = @AccessType ";

				DatabaseCommand databaseCommand = databaseAccessObj.GetSqlStringCommand(sqlCommandText);
				databaseAccessObj.AddInParameter(databaseCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessObj.AddInParameter(databaseCommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
				databaseAccessObj.AddInParameter(databaseCommand, "@AccessType", System.Data.DbType.Int16, accessType);
				using(DatabaseReader reader = databaseAccessObj.ExecuteReader(databaseCommand))
				{
					if (reader.Read())
					{
						isResourceFound = true;
						permissionType = (PermissionType)Convert.ToInt16(reader.GetColumnValue(0),
							CultureInfo.InvariantCulture);
					}
				}

				//Check the permission for the given resource
				if (!isResourceFound)
				{
					// With no direct token, the resource's groups are consulted: the result is the
					// highest PERMISSION_TYPE among tokens granted to any group that lists it as a
					// member, so groups holding 2 and 4 give 4.
					sqlCommandText = @"SELECT  MAX(PERMISSION_TYPE) FROM ACCESS_TOKEN WHERE ACCESS_TYPE = @AccessType
				                AND OWNER_ID = @ProcessId AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId)
                                AND RESOURCE_ID IN(SELECT GROUP_RESOURCE_ID 
                                FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId)";

					databaseCommand = databaseAccessObj.GetSqlStringCommand(sqlCommandText);
					databaseAccessObj.AddInParameter(databaseCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
					databaseAccessObj.AddInParameter(databaseCommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
					databaseAccessObj.AddInParameter(databaseCommand, "@AccessType", System.Data.DbType.Int16, accessType);

					using(DatabaseReader reader = databaseAccessObj.ExecuteReader(databaseCommand))
					{
						// The aggregate returns one row that is NULL when no group token matches,
						// so the IsDBNull check keeps the earlier value in that case.
						if (reader.Read() && !reader.IsDBNull(0))
						{
							permissionType = (PermissionType)Convert.ToInt16(reader.GetColumnValue(0),
								CultureInfo.InvariantCulture);
						}
					}
				}
			}
			catch(DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
			}

			return permissionType;
		}

		#endregion

        #region method GetCaseCompletionInformation

        /// <summary>
        /// This method is used to get the case completion information from the repository.
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="createCloseEvent">Bool reference to determine if close event needs to be created</param>
        /// <returns>CaseCompletion object</returns>
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "method should return two differnt types")]
        public CaseCompletion GetCaseCompletionInformation(ProcessIdentity processIdentity, out bool createCloseEvent)
        {

            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("process Id", processIdentity.Id);

            // Returned even when no row matches, with its properties left at their defaults.
            var caseCompletionobj = new CaseCompletion();
            try
            {
                // The out flag is set at the start of the try so that it is assigned on every path
                // that returns normally.
                createCloseEvent = false;

                DatabaseAccessor databaseAccessObj =
                    new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Database);

                // Both settings come from the BUSINESS_PROCESS row for exactly the version passed
                // in; a version of 0 is not resolved here.
                string sqlCommandText = @"SELECT ACTION_WHEN_CASE_COMPLETES, COMPLETION_EVENT_MAP_ID FROM 
                            BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";

                DatabaseCommand databaseCommand = databaseAccessObj.GetSqlStringCommand(sqlCommandText);
                databaseAccessObj.AddInParameter(databaseCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessObj.AddInParameter(databaseCommand, "@Version", System.Data.DbType.Decimal, processIdentity.Version);

                using(DatabaseReader reader = databaseAccessObj.ExecuteReader(databaseCommand))
                {
                    if (reader.Read())
                    {

                        // Each column can be null and is copied only when it holds a value, so
                        // CompleteAction otherwise keeps its default.
                        if (!reader.IsDBNull(0))
                        {
                            caseCompletionobj.CompleteAction =
                                (CaseCompleteActionType)(Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture));
                        }
                        if (!reader.IsDBNull(1))
                        {
                            // A stored completion event map id tells the caller to create a close
                            // event; only the map's Id is filled and its Version keeps the
                            // default.
                            createCloseEvent = true;
                            caseCompletionobj.CompletionEventMap = 
                                new ProcessIdentity();
                            caseCompletionobj.CompletionEventMap.Id= BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                        }
                        else
                        {
                            createCloseEvent = false;
                        }
                    }
                }
            }
            catch(DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
            }

            return caseCompletionobj;

        }

        #endregion method 

        #region method GetJobCompletionInformation

        /// <summary>
        /// This method is used to get the process indentity of the job completion event.
        /// </summary>
        /// <param name="processIdentity">ProcessIdentiy</param>
        /// <returns>Process Identity</returns>
        public ProcessIdentity GetJobCompletionInformation(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("process Id", processIdentity.Id);

             // Starts as an empty identity, and its Id is set only when a completion event map is
             // stored, so an unset Id means there is none.
             var complObj = new ProcessIdentity();
            try
            {

                // A version of 0 means the latest Active version, which is written back into the
                // caller's identity; unlike the restart lookup, Deleted versions are not tried.
                if (processIdentity.Version == 0.0f)
                {
                    ProcessVersion status = GetLatestMapVersion(
                        processIdentity, ProcessStatusType.Active, false);
                    processIdentity.Version = status.LatestVersion;
                }

                DatabaseAccessor databaseAccessObj =
                    new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Database);

                string sqlCommandText = @"SELECT COMPLETION_EVENT_MAP_ID 
                                         FROM 
                                        BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";

                DatabaseCommand databaseCommand = databaseAccessObj.GetSqlStringCommand(sqlCommandText);
                databaseAccessObj.AddInParameter(databaseCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessObj.AddInParameter(databaseCommand, "@Version", System.Data.DbType.Decimal, processIdentity.Version);

                using(DatabaseReader reader = databaseAccessObj.ExecuteReader(databaseCommand))
                {
                    if (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                        {
                            // The binary map id is converted back to its string form, the reverse
                            // of the conversion used for parameters.
                            complObj.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        }
                    }
                }
            }
            catch(DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
            }

            return complObj;
        }

        #endregion method GetJobCompletionInformation
    }
}
