/*
 * Writes an activity node's resource settings into SQL Server tables during process storage. Each
 * method opens its own DatabaseAccessor on MainDBConnectionString, builds a parameterized INSERT
 * keyed by process id, version and node id, and turns any DbException into a system exception
 * carrying the database error code. Static usable and required resources become ACTIVITY_RESOURCE
 * rows tagged "U" or "R". Dynamic usable resources become DYN_RES_ACTIVITY_VARIABLE rows keyed by
 * variable id, while the same-as settings and the workflow flags each become a single row. Every
 * row is written by its own ExecuteNonQuery call, so rows inserted before a failing one stay as
 * they are unless the caller supplies a transaction.
 */
#define CODE_ANALYSIS
using System;
using System.Globalization;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// For SQL server implementation
	/// </summary>
	public partial class NodeCommonRepository : BaseRepository, INodeRepository
	{
		/// <summary>
		/// Created through RepositoryFactory once for each repository instance, when the object is
		/// constructed.
		/// </summary>
		private IVariableRepository variableRepository = RepositoryFactory.CreateVariableRepository();

		#region Activity

		/// <summary>
		/// Inserts Activity Static Resources
		/// </summary>
		/// <param name="activityNode">The activity node</param>
		/// <param name="processIdentity">The process identity</param>
		/// <param name="serverId">server id</param>
		/// <exception cref="AgilitySystemException">Thrown when a database error occurs.</exception>
		private void InsertActivityStaticResources(ActivityNode activityNode, ProcessIdentity processIdentity, string serverId)
		{
			try
			{
				// One accessor serves every row this method writes, both static usable and
				// required.
				var dam = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				// Declared outside the loops and reassigned for each row, so no command is shared
				// between two inserts.
				DatabaseCommand dbCommand = null;
				string sqlCommand = string.Empty;

				// A null usable list is skipped, but RequiredResources below must be non-null. A
				// null there throws NullReferenceException, which is not a DbException and so
				// escapes the catch unwrapped.
				if (activityNode.Resources.UsableResources != null)
				{
					foreach (ActivityResource resource in activityNode.Resources.UsableResources)
					{
						// Dynamic entries in the same list are written by
						// InsertActivityDynamicResources. Each method takes the opposite subset,
						// so calling both stores each usable resource exactly once.
						if (resource.Dynamic == false)
						{
							sqlCommand = @"INSERT INTO ACTIVITY_RESOURCE (PROCESS_ID, VERSION, NODE_ID, RESOURCE_ID, USABLE_REQUIRED, SERVER_ID, SEQ_ASSIGN_ORDER, EXCLUDED)
			    				VALUES (@ProcessId, @Version, @NodeId, @ResourceId, @UsableRequired, @ServerId, @SeqAssignOrder, @Excluded)";

							// A fresh command is built per row because parameters are bound to the
							// command they are added to.
							dbCommand = dam.GetSqlStringCommand(sqlCommand);
							// String ids are converted to bytes for the binary key columns, while
							// the node id goes in as Int16 and the version as Decimal.
							dam.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
							dam.AddInParameter(dbCommand, "@NodeId", DbType.Int16, activityNode.Identity.Id);
							dam.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
							dam.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.StaticResource.Id));
							// "U" marks this row as a usable resource. Required rows reuse the
							// same table with "R".
							dam.AddInParameter(dbCommand, "@UsableRequired", DbType.String, "U");
							dam.AddInParameter(dbCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(serverId));
							// Usable rows keep the resource's own sequential order and exclusion
							// values.
							dam.AddInParameter(dbCommand, "@SeqAssignOrder", DbType.Int16, resource.SequentialOrder);
							dam.AddInParameter(dbCommand, "@Excluded", DbType.Int16, resource.Excluded);

							dam.ExecuteNonQuery(dbCommand);
						}
					}
				}

				// Every required resource becomes one row, with no filtering on a dynamic flag.
				foreach (ResourceIdentity resource in activityNode.Resources.RequiredResources)
				{
					sqlCommand = @"INSERT INTO ACTIVITY_RESOURCE (PROCESS_ID, VERSION, NODE_ID, RESOURCE_ID, USABLE_REQUIRED, SERVER_ID, SEQ_ASSIGN_ORDER, EXCLUDED)
		    		VALUES (@ProcessId, @Version, @NodeId, @ResourceId, @UsableRequired, @ServerId, @SeqAssignOrder, @Excluded)";

					dbCommand = dam.GetSqlStringCommand(sqlCommand);
					dam.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
					dam.AddInParameter(dbCommand, "@NodeId", DbType.Int16, activityNode.Identity.Id);
					dam.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
					dam.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
					// Required rows always carry 0 for sequential order and exclusion, as fixed
					// below.
					dam.AddInParameter(dbCommand, "@UsableRequired", DbType.String, "R");
					dam.AddInParameter(dbCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(serverId));
					dam.AddInParameter(dbCommand, "@SeqAssignOrder", DbType.Int16, 0);
					dam.AddInParameter(dbCommand, "@Excluded", DbType.Int16, 0);

					dam.ExecuteNonQuery(dbCommand);
				}
			}
			catch (DbException ex)
			{
				// Only database errors are rewrapped; any other exception passes through
				// unchanged.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DbExceptionErrorCode, ex);
			}
		}

		/// <summary>
		/// Inserts Activity Resources.
		/// </summary>
		/// <param name="activityNode">The activity node.</param>
		/// <param name="processIdentity">The process identity</param>
		/// <exception cref="AgilitySystemException">Thrown when a database error occurs.</exception>
		private void InsertActivityDynamicResources(ActivityNode activityNode, ProcessIdentity processIdentity)
		{
			try
			{
				if (activityNode.Resources.UsableResources != null)
				{
					foreach (ActivityResource resource in activityNode.Resources.UsableResources)
					{
						if (resource.Dynamic)
						{
							// Unlike the static method, a new accessor is created for each dynamic
							// resource written.
							var dam = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

							string sqlCommand = @"INSERT INTO DYN_RES_ACTIVITY_VARIABLE (PROCESS_ID, VERSION, NODE_ID, VAR_ID, SEQ_ASSIGN_ORDER, EXCLUDED)
			    				VALUES (@ProcessId, @Version, @NodeId, @VarId, @SeqAssignOrder, @Excluded)";

							DatabaseCommand dbCommand = dam.GetSqlStringCommand(sqlCommand);
							dam.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
							dam.AddInParameter(dbCommand, "@NodeId", DbType.Int16, activityNode.Identity.Id);
							dam.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
							// The variable id is stored as plain text, not converted to binary as
							// resource and process ids are.
							dam.AddInParameter(dbCommand, "@VarId", DbType.String, resource.DynamicResourceVariable.Id);
							// Order and exclusion come from the resource, as for static usable
							// rows.
							dam.AddInParameter(dbCommand, "@SeqAssignOrder", DbType.Int16, resource.SequentialOrder);
							dam.AddInParameter(dbCommand, "@Excluded", DbType.Int16, resource.Excluded);
							dam.ExecuteNonQuery(dbCommand);
						}
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DbExceptionErrorCode, ex);
			}
		}

		/// <summary>
		/// Insert the same as resource info 
		/// </summary>
		/// <param name="processIdentity">The process identity</param>
		/// <param name="activityNode">The activity node</param>
		/// <exception cref="AgilitySystemException">Thrown when a database error occurs.</exception>
		private void InsertSameAsResourceInfo(ProcessIdentity processIdentity, ActivityNode activityNode)
		{
			try
			{
				// Always writes exactly one row. SameAsResource and its SpecificActivity must be
				// non-null, or a NullReferenceException escapes the DbException handler.
				var dam = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				const string SqlCommand = @"INSERT INTO ACTIVITY_PREVIOUS_RESOURCE (PROCESS_ID, VERSION, NODE_ID, PREVIOUS_RESOURCE_TYPE, PREVIOUS_TASK_ID, USE_RESOURCE_TYPE)
							VALUES(@ProcessId,@Version,@NodeId, @PreviousResourceType, @PreviousTaskId, @UseResourceType)";

				DatabaseCommand dbCommand = dam.GetSqlStringCommand(SqlCommand);
				dam.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				dam.AddInParameter(dbCommand, "@NodeId", DbType.Int16, activityNode.Identity.Id);
				dam.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
				// SameAsType must convert to a 16-bit integer. Otherwise Convert.ToInt16 throws
				// InvalidCastException or OverflowException, which is not caught here.
				dam.AddInParameter(dbCommand, "@PreviousResourceType", DbType.Int16, Convert.ToInt16(activityNode.Resources.SameAsResource.SameAsType, CultureInfo.InvariantCulture));
				dam.AddInParameter(dbCommand, "@PreviousTaskId", DbType.Int16, activityNode.Resources.SameAsResource.SpecificActivity.Id);
				// The resource-type setting of the referenced activity is stored the same way, as
				// a 16-bit number.
				dam.AddInParameter(dbCommand, "@UseResourceType", DbType.Int16, Convert.ToInt16(activityNode.Resources.SameAsResource.SpecificActivityResourceType, CultureInfo.InvariantCulture));
				dam.ExecuteNonQuery(dbCommand);
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DbExceptionErrorCode, ex);
			}
		}

		/// <summary>
		/// Inserts Activity Info
		/// </summary>
		/// <param name="activityNode">The activity node.</param>
		/// <param name="processIdentity">The process identity</param>
		/// <exception cref="AgilitySystemException">Thrown when a database error occurs.</exception>
		private void InsertActivityInfo(ActivityNode activityNode, ProcessIdentity processIdentity)
		{
			try
			{
				var dam = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				// One row per activity. Each if/else below adds exactly one parameter, so all
				// eleven placeholders are always bound whatever the rules object holds.
				string sqlCommand = @"INSERT INTO ACTIVITY_INFO (PROCESS_ID, VERSION, NODE_ID, USE_ADV_WORKFLOW_RULES, SEQ_ACTIVITY_ASSIGN, CONCUR_ACTIVITY_ACCESS, NO_OF_USABLE_RES_REQ, OVERWRITE_STATIC_RESOURCES, EXPAND_GROUPS, NO_OF_USABLE_RES_REQ_VARID, EXIT_CONDITION) 								
		    		VALUES (@ProcessId, @Version, @NodeId, @UseAdvWorkflowRules, @SeqActivityAssign, @ConcurActivityAccess, @NoOfUsableResReqd, @OverwriteStaticResources, @ExpandGroups, @NoOfUsableResReqdVarId, @ExitCondition)";

				DatabaseCommand dbCommand = dam.GetSqlStringCommand(sqlCommand);
				dam.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				dam.AddInParameter(dbCommand, "@NodeId", DbType.Int16, activityNode.Identity.Id);
				dam.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);

				// The stored value is computed by GetUseAdvancedWorkflowRules from the whole
				// Resources object only when rules exist and are switched on. Otherwise 0 is
				// written.
				if (activityNode.Resources.AdvanceWorkflowRules != null
					&& activityNode.Resources.AdvanceWorkflowRules.UseAdvanceWorkflowRules)
				{
					short useAdvancedWorkflowRules = activityNode.Resources.AdvanceWorkflowRules.GetUseAdvancedWorkflowRules(activityNode.Resources);
					dam.AddInParameter(dbCommand, "@UseAdvWorkflowRules", DbType.Int16, useAdvancedWorkflowRules);
				}
				else
				{
					dam.AddInParameter(dbCommand, "@UseAdvWorkflowRules", DbType.Int16, 0);
				}

				// Boolean rule flags are stored as Int16 1 or 0, and a missing rules object counts
				// as false.
				if (activityNode.Resources.AdvanceWorkflowRules != null
					&& activityNode.Resources.AdvanceWorkflowRules.SequentialActivityAssignment)
				{
					dam.AddInParameter(dbCommand, "@SeqActivityAssign", DbType.Int16, 1);
				}
				else
				{
					dam.AddInParameter(dbCommand, "@SeqActivityAssign", DbType.Int16, 0);
				}

				if (activityNode.Resources.AdvanceWorkflowRules != null
					&& activityNode.Resources.AdvanceWorkflowRules.ConcurrentActivityAccess)
				{
					dam.AddInParameter(dbCommand, "@ConcurActivityAccess", DbType.Int16, 1);
				}
				else
				{
					dam.AddInParameter(dbCommand, "@ConcurActivityAccess", DbType.Int16, 0);
				}

				// With no rules object the count is written as -1. Otherwise NoOfResourcesRequired
				// is written as is, so a rules object with a count of 0 stores 0, not -1.
				if (activityNode.Resources.AdvanceWorkflowRules != null)
				{
					dam.AddInParameter(dbCommand, "@NoOfUsableResReqd", DbType.Int16, activityNode.Resources.AdvanceWorkflowRules.NoOfResourcesRequired);
				}
				else
				{
					dam.AddInParameter(dbCommand, "@NoOfUsableResReqd", DbType.Int16, -1);
				}

				// This flag belongs to Resources itself rather than to AdvanceWorkflowRules, so it
				// is written from Resources even when the rules object is null.
				if (activityNode.Resources != null && activityNode.Resources.DynamicResourcesOverwriteStatic)
				{
					dam.AddInParameter(dbCommand, "@OverwriteStaticResources", DbType.Int16, 1);
				}
				else
				{
					dam.AddInParameter(dbCommand, "@OverwriteStaticResources", DbType.Int16, 0);
				}


				// Group expansion follows the same 1/0 pattern as the other rule flags.
				if (activityNode.Resources.AdvanceWorkflowRules != null
					&& activityNode.Resources.AdvanceWorkflowRules.ExpandGroupResources)
				{
					dam.AddInParameter(dbCommand, "@ExpandGroups", DbType.Int16, 1);
				}
				else
				{
					dam.AddInParameter(dbCommand, "@ExpandGroups", DbType.Int16, 0);
				}

				// A null variable and an empty id both store an empty string, never a database
				// null.
				if (activityNode.Resources.AdvanceWorkflowRules != null
					&& activityNode.Resources.AdvanceWorkflowRules.NoOfResourcesRequiredVariable != null
					&& !string.IsNullOrEmpty(activityNode.Resources.AdvanceWorkflowRules.NoOfResourcesRequiredVariable.Id))
				{
					dam.AddInParameter(dbCommand, "@NoOfUsableResReqdVarId", DbType.String, activityNode.Resources.AdvanceWorkflowRules.NoOfResourcesRequiredVariable.Id);
				}
				else
				{
					dam.AddInParameter(dbCommand, "@NoOfUsableResReqdVarId", DbType.String, string.Empty);
				}

				// A missing exit condition is stored as DBNull.Value, unlike the variable id
				// above, which falls back to an empty string.
				if (activityNode.Resources.AdvanceWorkflowRules != null
					&& activityNode.Resources.AdvanceWorkflowRules.ExitCondition != null)
				{
					dam.AddInParameter(dbCommand, "@ExitCondition", DbType.String, activityNode.Resources.AdvanceWorkflowRules.ExitCondition);
				}
				else
				{
					dam.AddInParameter(dbCommand, "@ExitCondition", DbType.String, DBNull.Value);
				}

				// The single insert runs only after every parameter has been added.
				dam.ExecuteNonQuery(dbCommand);
			}
			catch (DbException ex)
			{
				// Database failures on this insert are reported with the same error code as the
				// other inserts.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DbExceptionErrorCode, ex);
			}
		}
		#endregion
	}
}
