/*
 * Removes, cancels and prepares rows for live job activities in the main SQL database, as one part
 * of the partial ActivityCommonRepository class. Every public method builds a new DatabaseAccessor
 * on MainDBConnectionString and runs one or more parameterised statements in a fixed order. The
 * statements are keyed by the job id (converted from string to binary), the embedded process
 * count, the node id and sometimes the sub-node id. The tables touched are LIVE_ACTIVITY,
 * LIVE_ACTIVITY_RESOURCE, LIVE_NODE_RESOURCE_SEQ, LIVE_ACTIVITY_ESCALATIONS and JOB_HISTORY. Each
 * public method and the variable helper catch DbException and rethrow it as a system exception
 * with ErrorCode.UnknownError, while other exceptions pass through unchanged. Two private helpers
 * store a node's variables and map a live activity to a numeric automatic code.
 */
namespace DalsaTix.Repository.SqlCommon
{
	#region reference

	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Common;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using Agility.Common.Validation;
	using DalsaTix.Common.Database;
	using DalsaTix.Common.ErrorHandling;
	using DalsaTix.Common.Utilities;
	using DalsaTix.Core.Model;
	using DalsaTix.Core.Model.Activities;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Interfaces.Repository;
	using DalsaTix.Core.Model.Nodes;
	using DalsaTix.Core.Model.Resources;
	#endregion
	/// <summary>
	/// ActivityRepository Class specific for the Common SQL related databases.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1027:TabsMustNotBeUsed", Justification = "it is a proper name for us.")]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:Class Coupling", Justification = "Class need to have more methods")]
	public partial class ActivityCommonRepository : BaseRepository, IActivityRepository
	{
		#region IActivityRepository Members

		#region Non Standard Activity Methods

		/// <summary>
		/// Add Variables associated to the Activity
		/// </summary>
		/// <param name="activityNode"><see cref="ActivityNode"/> with the variables inside</param>
		private void AddNonStandardActivityVariables(ActivityNode activityNode)
		{
			// Both checks run before the try, so a null node or a null process identity is
			// reported by the validator and never wrapped as a database error.
			// activityNode.Process must itself be set, because its Identity is read to build the
			// second check.
			ArgumentValidator.ValidateForNotNull("activityNode", activityNode);
			ArgumentValidator.ValidateForNotNull("ProcessIdentity", activityNode.Process.Identity);
			try
			{
				// Starting id handed to the first AddActivityVariables call. It is then replaced
				// by that call's return value, which becomes the starting id of the second call
				// for script nodes.
				short variableId = 1;
				// Variable type for the first batch. A script activity stores its InputVariables
				// as Input, while any other node type stores the same InputVariables collection
				// with type Output and writes nothing from OutputVariables. Example: a
				// ScriptActivity with two inputs and one output makes two calls, Input then
				// Output; any other node makes one call.
				VariableInputOutput variableType = VariableInputOutput.Output;
				if (activityNode.NodeType == NodeType.ScriptActivity)
				{
					variableType = VariableInputOutput.Input;
				}

				variableId = this.AddActivityVariables(
					activityNode.Process.Identity,
					activityNode.Identity.Id, 
					variableType,
					activityNode.InputVariables, 
					variableId);

				// Only script activities get the second batch. The return value of this call is
				// discarded because no further batch follows.
				if (activityNode.NodeType == NodeType.ScriptActivity)
				{
					this.AddActivityVariables(
						activityNode.Process.Identity,
						activityNode.Identity.Id,
						VariableInputOutput.Output,
						activityNode.OutputVariables, 
						variableId);
				}
			}
			catch (DbException dbException)
			{
				// Only DbException is converted here; any other exception from
				// AddActivityVariables reaches the caller as it was thrown.
				throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownError, dbException);
			}
		}

		/// <summary>
		/// Gets the value of Automatic.
		/// </summary>
		/// <param name="automatic">bool automatic</param>
		/// <param name="activity"><see cref="LiveActivity"/> live activity</param>
		/// <returns>0/1/2/3 output value.</returns>
		private short GetAutomaticValue(bool automatic, LiveActivity activity)
		{
			// Precedence decides the code. The result is 3 for an EndProcess activity marked for
			// export, else 2 for any of the ten system-invoked or scheduled types listed below
			// whatever the automatic flag, else 1 when automatic is true, else 0. Example: an
			// EndProcess activity with ExportActivity false and automatic true fails the first two
			// tests and returns 1.
			short automaticValue = 0;
			if (activity.ActivityType.GetActivityTypeFromLiveActivityType() == ActivityType.EndProcess && activity.ExportActivity)
			{
				automaticValue = 3;
			}
			else if (activity.ActivityType.GetActivityTypeFromLiveActivityType() == ActivityType.SystemInvoked
					 || activity.ActivityType.GetActivityTypeFromLiveActivityType() == ActivityType.Scheduled
					 || activity.ActivityType.GetActivityTypeFromLiveActivityType() == ActivityType.OpenPropertiesManual
					 || activity.ActivityType.GetActivityTypeFromLiveActivityType() == ActivityType.OpenPropertiesAutomatic
					 || activity.ActivityType.GetActivityTypeFromLiveActivityType() == ActivityType.SystemInvokedOpenProperty
					 || activity.ActivityType.GetActivityTypeFromLiveActivityType() == ActivityType.ScheduledOpenProperty
					 || activity.ActivityType.GetActivityTypeFromLiveActivityType() == ActivityType.SystemInvokedClose
					 || activity.ActivityType.GetActivityTypeFromLiveActivityType() == ActivityType.ScheduledClose
					 || activity.ActivityType.GetActivityTypeFromLiveActivityType() == ActivityType.SystemInvokedDelete
					 || activity.ActivityType.GetActivityTypeFromLiveActivityType() == ActivityType.ScheduledDelete)
			{
				// The automatic argument is not consulted on this branch, so a Scheduled activity
				// passed with automatic false still yields 2.
				automaticValue = 2;
			}
			else if (automatic)
			{
				automaticValue = 1;
			}

			return automaticValue;
		}
		#endregion

		#region Cancel Activity methods

		/// <summary>
		/// Method to be called to cancel activity
		/// </summary>
		/// <param name="resource">resource</param>
		/// <param name="jobActivityIdentity">actity details</param>
		/// <param name="jobStatus">job status</param>
		/// <param name="activityStatus">live activity status</param>
		public void CancelActivity(
			ResourceIdentity resource,
			JobActivityIdentity jobActivityIdentity,
			JobStatus jobStatus,
			LiveActivityStatus activityStatus)
		{
			// Only a DbException is rewrapped below; other exceptions raised in this block,
			// including those from the argument checks, propagate as thrown.
			try
			{
				ArgumentValidator.ValidateForNotNull("resource", resource);
				ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Normal);
				DatabaseCommand databaseCommand = null;

				// The activity returns to Pending unless the whole job is suspended, in which case
				// it is parked as Suspended. The caller's activityStatus does not affect the new
				// status. It only controls the resource clean-up below.
				LiveActivityStatus status = LiveActivityStatus.Pending;
				if (jobStatus == JobStatus.Suspended)
				{
					status = LiveActivityStatus.Suspended;
				}

				// The machine id from GlobalSettings is written into MACHINE_ID, replacing the
				// value stored on the row.
				short machineId = GlobalSettings.MachineId;
				// The update keeps the old status in PREVIOUS_STATUS before overwriting
				// ACTIVITY_STATUS, because SQL evaluates the right-hand sides against the
				// pre-update row. It frees the activity by clearing the performing resource, taken
				// time and saved activity, and it copies the document and page counts from the
				// identity. All four keys are matched, so only one sub-node row is targeted.
				string query = @"UPDATE LIVE_ACTIVITY SET 
                                            PREVIOUS_STATUS = ACTIVITY_STATUS,
                                            ACTIVITY_STATUS = @ACTIVISTATUS,
                                            PERFORMING_RESOURCE_ID = NULL,
                                            TAKEN_TIME = NULL, 
                                            SAVED_ACTIVITY = NULL, 
                                            MACHINE_ID = @MACHINEID,
                                            DOCUMENT_COUNT = @DOCUMENTCOUNT, 
                                            PAGE_COUNT = @PAGECOUNT
                                            WHERE JOB_ID = @JOBID AND EMBEDDED_PROCESS_COUNT = @EMBEDDEDPROCESSCOUNT AND NODE_ID = @NODEID AND SUB_NODE_ID = @SUBNODEID";

				databaseCommand = databaseAccessor.GetSqlStringCommand(query);

				databaseAccessor.AddInParameter(
					databaseCommand, "@ACTIVISTATUS", System.Data.DbType.Int16, Convert.ToInt16(status, CultureInfo.InvariantCulture));
				databaseAccessor.AddInParameter(
					databaseCommand, "@MACHINEID", System.Data.DbType.Int16, Convert.ToInt16(machineId, CultureInfo.InvariantCulture));
				// JobId travels as a binary parameter produced by BinaryConverter from its string
				// form; every statement in this file passes it the same way.
				databaseAccessor.AddInParameter(
					databaseCommand, "@JOBID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
				databaseAccessor.AddInParameter(
					databaseCommand,
					"@EMBEDDEDPROCESSCOUNT",
					System.Data.DbType.Int16,
					Convert.ToInt16(jobActivityIdentity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
				databaseAccessor.AddInParameter(
					databaseCommand, "@NODEID", System.Data.DbType.Int16, Convert.ToInt16(jobActivityIdentity.NodeId, CultureInfo.InvariantCulture));
				databaseAccessor.AddInParameter(
					databaseCommand,
					"@SUBNODEID",
					System.Data.DbType.Int16,
					Convert.ToInt16(jobActivityIdentity.SubNodeId, CultureInfo.InvariantCulture));
				// The counts are passed as Int32 straight from the identity, without the Int16
				// conversion used for the key columns.
				databaseAccessor.AddInParameter(
								   databaseCommand,
								   "@DOCUMENTCOUNT",
								   System.Data.DbType.Int32,
								   jobActivityIdentity.DocumentCount);
				databaseAccessor.AddInParameter(
								   databaseCommand,
								   "@PAGECOUNT",
								   System.Data.DbType.Int32,
								   jobActivityIdentity.PageCount);
				// Number of LIVE_ACTIVITY rows matched by the four keys.
				int recordAffected = databaseAccessor.ExecuteNonQuery(databaseCommand);

				// Zero rows means no live activity exists for those keys. The method stops with
				// CancelActivityFailed, and the resource tables are left as they were.
				if (recordAffected == 0)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.CancelActivityFailed, null);
				}

				// Resource clean-up runs only when the caller reports the activity as pending
				// completion; for any other activityStatus the method ends after the status
				// update.
				if (activityStatus == LiveActivityStatus.ActiveActivityPendingCompletion)
				{
					ResourceStatus assigned = ResourceStatus.Assigned;
					// Removes only the row of the given resource, for this exact sub-node, whose
					// status is Assigned. Rows of other resources, or with other statuses, stay.
					query = @"DELETE FROM LIVE_ACTIVITY_RESOURCE 
                                            WHERE JOB_ID = @JOBID AND 
                                            ASSIGNED_RESOURCE_ID = @RESOURCEID AND EMBEDDED_PROCESS_COUNT = @EMBEDDEDPROCESSCOUNT
                                            AND NODE_ID = @NODEID AND SUB_NODE_ID = @SUBNODEID AND STATUS = @STATUS";
					databaseCommand = databaseAccessor.GetSqlStringCommand(query);
					databaseAccessor.AddInParameter(
						databaseCommand, "@STATUS", System.Data.DbType.Int16, Convert.ToInt16(assigned, CultureInfo.InvariantCulture));
					databaseAccessor.AddInParameter(
						databaseCommand, "@JOBID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
					databaseAccessor.AddInParameter(
						databaseCommand, "@RESOURCEID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
					databaseAccessor.AddInParameter(
						databaseCommand,
						"@EMBEDDEDPROCESSCOUNT",
						System.Data.DbType.Int16,
						Convert.ToInt16(jobActivityIdentity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
					databaseAccessor.AddInParameter(
						databaseCommand, "@NODEID", System.Data.DbType.Int16, Convert.ToInt16(jobActivityIdentity.NodeId, CultureInfo.InvariantCulture));
					databaseAccessor.AddInParameter(
						databaseCommand,
						"@SUBNODEID",
						System.Data.DbType.Int16,
						Convert.ToInt16(jobActivityIdentity.SubNodeId, CultureInfo.InvariantCulture));
					recordAffected = databaseAccessor.ExecuteNonQuery(databaseCommand);

					// The queued rows are changed only when an assigned row was actually deleted.
					// Example: with resource A assigned and B and C queued for the activity, A's
					// row is removed, and then the update below sets the status of B's and C's
					// rows to 0.
					if (recordAffected > 0)
					{
						// This update has no resource filter, so every Queued row of this sub-node
						// gets the literal status 0, whatever its resource.
						query = @"UPDATE LIVE_ACTIVITY_RESOURCE SET STATUS = 0 WHERE  
                        STATUS = @STATUS AND JOB_ID = @JOBID AND EMBEDDED_PROCESS_COUNT = @EMBEDDEDPROCESSCOUNT AND 
                        NODE_ID = @NODEID AND SUB_NODE_ID = @SUBNODEID";
						databaseCommand = databaseAccessor.GetSqlStringCommand(query);
						databaseAccessor.AddInParameter(
							databaseCommand, "@STATUS", System.Data.DbType.Int16, Convert.ToInt16(ResourceStatus.Queued, CultureInfo.InvariantCulture));
						databaseAccessor.AddInParameter(
							databaseCommand, "@JOBID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
						databaseAccessor.AddInParameter(
							databaseCommand,
							"@EMBEDDEDPROCESSCOUNT", System.Data.DbType.Int16, jobActivityIdentity.EmbeddedProcessCount);
						databaseAccessor.AddInParameter(
							databaseCommand, "@NODEID", System.Data.DbType.Int16, Convert.ToInt16(jobActivityIdentity.NodeId, CultureInfo.InvariantCulture));
						databaseAccessor.AddInParameter(
							databaseCommand,
							"@SUBNODEID",
							System.Data.DbType.Int16,
							Convert.ToInt16(jobActivityIdentity.SubNodeId, CultureInfo.InvariantCulture));
						databaseAccessor.ExecuteNonQuery(databaseCommand);
					}
				}
			}
			catch (DbException dbException)
			{
				// Database failures from any of the up to three statements end up as UnknownError
				// system exceptions; this method itself does not undo statements that already ran.
				throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownError, dbException);
			}
		}

		/// <summary>
		/// Removes the entry of the job activity from all the tables used by the activity
		/// </summary>
		/// <param name="jobActivityIdentity">job activity identity</param>
		public void DeleteJobActivity(JobActivityIdentity jobActivityIdentity)
		{
			try
			{
				// Only the null check is made here. Unlike the string-keyed delete methods, this
				// method does not range-check the key values before use.
				ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Normal);
				string query = string.Empty;
				DatabaseCommand databaseCommand = null;

				// remove entry in activity perf resource
				if (jobActivityIdentity.Automatic == false)
				{
					// Every statement in this method keys on job id, embedded process count and
					// node id only. Every sub-node row of the node is therefore affected, and the
					// identity's SubNodeId is never read.
					query = @"UPDATE JOB_HISTORY SET PERF_RES_INCLUDE = 0 WHERE JOB_ID = @JobId AND
                            EMBEDDED_PROCESS_COUNT = @Epc AND NODE_ID = @NodeId";
					databaseCommand = databaseAccessor.GetSqlStringCommand(query);
					databaseAccessor.AddInParameter(
						databaseCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
					databaseAccessor.AddInParameter(
						databaseCommand, "@Epc", System.Data.DbType.Int16, jobActivityIdentity.EmbeddedProcessCount);
					databaseAccessor.AddInParameter(
						databaseCommand, "@NodeId", System.Data.DbType.Int16, jobActivityIdentity.NodeId);
					databaseAccessor.ExecuteNonQuery(databaseCommand);
				}

				// remove entry in LIVE ACTIVITY
				query = @"DELETE FROM LIVE_ACTIVITY WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @Epc
                        AND NODE_ID = @NodeId";
				databaseCommand = databaseAccessor.GetSqlStringCommand(query);
				databaseAccessor.AddInParameter(
					databaseCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
				databaseAccessor.AddInParameter(
					databaseCommand, "@Epc", System.Data.DbType.Int16, jobActivityIdentity.EmbeddedProcessCount);
				databaseAccessor.AddInParameter(
					databaseCommand, "@NodeId", System.Data.DbType.Int16, jobActivityIdentity.NodeId);
				// The LIVE_ACTIVITY delete runs for manual and automatic activities alike, and it
				// runs before the resource tables are cleared.
				databaseAccessor.ExecuteNonQuery(databaseCommand);

				// remove entry in LIVE_ACTIVITY_RESOURCE and Queue
				if (jobActivityIdentity.Automatic == false)
				{
					// Only manual activities have their resource assignment and sequence rows
					// removed; an automatic activity skips both deletes.
					query = @"DELETE FROM LIVE_ACTIVITY_RESOURCE WHERE JOB_ID = @JobId AND
                           EMBEDDED_PROCESS_COUNT = @Epc AND NODE_ID = @NodeId";
					databaseCommand = databaseAccessor.GetSqlStringCommand(query);
					databaseAccessor.AddInParameter(
						databaseCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
					databaseAccessor.AddInParameter(
						databaseCommand, "@Epc", System.Data.DbType.Int16, jobActivityIdentity.EmbeddedProcessCount);
					databaseAccessor.AddInParameter(
						databaseCommand, "@NodeId", System.Data.DbType.Int16, jobActivityIdentity.NodeId);
					databaseAccessor.ExecuteNonQuery(databaseCommand);

					// Sequence rows for the node are removed after the resource rows, in the same
					// order that DeleteNonActiveActivity uses.
					query = @"DELETE FROM LIVE_NODE_RESOURCE_SEQ WHERE JOB_ID = @JobId AND
                            EMBEDDED_PROCESS_COUNT = @Epc AND NODE_ID = @NodeId";
					databaseCommand = databaseAccessor.GetSqlStringCommand(query);
					databaseAccessor.AddInParameter(
						databaseCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
					databaseAccessor.AddInParameter(
						databaseCommand, "@Epc", System.Data.DbType.Int16, jobActivityIdentity.EmbeddedProcessCount);
					databaseAccessor.AddInParameter(
						databaseCommand, "@NodeId", System.Data.DbType.Int16, jobActivityIdentity.NodeId);
					databaseAccessor.ExecuteNonQuery(databaseCommand);
				}

				// DELETE ESCALATIONS
				query = @"DELETE FROM LIVE_ACTIVITY_ESCALATIONS WHERE JOB_ID = @JobId AND 
                         EMBEDDED_PROCESS_COUNT = @Epc AND NODE_ID = @NodeId";
				// Escalations are removed for every activity, automatic or not, as the last step.
				databaseCommand = databaseAccessor.GetSqlStringCommand(query);
				databaseAccessor.AddInParameter(
					databaseCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
				databaseAccessor.AddInParameter(
					databaseCommand, "@Epc", System.Data.DbType.Int16, jobActivityIdentity.EmbeddedProcessCount);
				databaseAccessor.AddInParameter(
					databaseCommand, "@NodeId", System.Data.DbType.Int16, jobActivityIdentity.NodeId);
				databaseAccessor.ExecuteNonQuery(databaseCommand);
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownError, dbException);
			}
		}

		/// <summary>
		/// Removes the entry of the job activity from all the tables used by the activity
		/// </summary>
		/// <param name="jobId">job activity identity</param>
		/// <param name="embeddedProcessCount">epc</param>
		/// <param name="nodeId">node id</param>
		public void DeleteNonActiveActivity(string jobId, short embeddedProcessCount, short nodeId)
		{
			try
			{
				// needs all the keys
				if (string.IsNullOrEmpty(jobId) || embeddedProcessCount < 0 || nodeId < 0)
				{
					// Zero is accepted for both numeric keys. Only a null or empty job id, or a
					// negative count or node id, is rejected, with an InvalidArgument user
					// exception raised before any database work.
					throw ExceptionHandler.CreateUserException(ErrorCode.InvalidArgument, null);
				}

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Normal);
				// Rows whose status is Active or ActiveActivityPendingCompletion survive this
				// delete, so an activity in either state keeps its live row here.
				string query = @"DELETE FROM LIVE_ACTIVITY WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC AND NODE_ID = @NodeId AND ACTIVITY_STATUS NOT IN (@ActiveStatus, @PendingCompletionStatus)";
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
				databaseAccessor.AddInParameter(databaseCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
				databaseAccessor.AddInParameter(databaseCommand, "@EPC", System.Data.DbType.Int16, Convert.ToInt16(embeddedProcessCount, CultureInfo.InvariantCulture));
				databaseAccessor.AddInParameter(databaseCommand, "@NodeId", System.Data.DbType.Int16, Convert.ToInt16(nodeId, CultureInfo.InvariantCulture));
				databaseAccessor.AddInParameter(databaseCommand, "@ActiveStatus", System.Data.DbType.Int16, Convert.ToInt16(LiveActivityStatus.Active, CultureInfo.InvariantCulture));
				databaseAccessor.AddInParameter(databaseCommand, "@PendingCompletionStatus", System.Data.DbType.Int16, Convert.ToInt16(LiveActivityStatus.ActiveActivityPendingCompletion, CultureInfo.InvariantCulture));
				// The dependent tables are cleared only when at least one live row was deleted.
				// Example: if the node's only row is Active, the delete affects 0 rows, and the
				// resource, sequence and escalation rows all stay in place.
				if (databaseAccessor.ExecuteNonQuery(databaseCommand) > 0)
				{
					// The follow-up deletes have no status filter and cover every sub-node of the
					// node. When some live rows were deleted, they also remove the resource rows
					// of sub-nodes whose live rows stayed because they were active.
					query = @"DELETE FROM LIVE_ACTIVITY_RESOURCE WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC AND NODE_ID = @NodeId";
					databaseCommand = databaseAccessor.GetSqlStringCommand(query);
					databaseAccessor.AddInParameter(databaseCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
					databaseAccessor.AddInParameter(databaseCommand, "@EPC", System.Data.DbType.Int16, Convert.ToInt16(embeddedProcessCount, CultureInfo.InvariantCulture));
					databaseAccessor.AddInParameter(databaseCommand, "@NodeId", System.Data.DbType.Int16, Convert.ToInt16(nodeId, CultureInfo.InvariantCulture));
					databaseAccessor.ExecuteNonQuery(databaseCommand);

					query = @"DELETE FROM LIVE_NODE_RESOURCE_SEQ WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC AND NODE_ID = @NodeId";
					databaseCommand = databaseAccessor.GetSqlStringCommand(query);
					databaseAccessor.AddInParameter(databaseCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
					databaseAccessor.AddInParameter(databaseCommand, "@EPC", System.Data.DbType.Int16, Convert.ToInt16(embeddedProcessCount, CultureInfo.InvariantCulture));
					databaseAccessor.AddInParameter(databaseCommand, "@NodeId", System.Data.DbType.Int16, Convert.ToInt16(nodeId, CultureInfo.InvariantCulture));
					databaseAccessor.ExecuteNonQuery(databaseCommand);

					// Escalations go last and are matched by the same three keys.
					query = @"DELETE FROM LIVE_ACTIVITY_ESCALATIONS WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC AND NODE_ID = @NodeId";
					databaseCommand = databaseAccessor.GetSqlStringCommand(query);
					databaseAccessor.AddInParameter(databaseCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
					databaseAccessor.AddInParameter(databaseCommand, "@EPC", System.Data.DbType.Int16, Convert.ToInt16(embeddedProcessCount, CultureInfo.InvariantCulture));
					databaseAccessor.AddInParameter(databaseCommand, "@NodeId", System.Data.DbType.Int16, Convert.ToInt16(nodeId, CultureInfo.InvariantCulture));
					databaseAccessor.ExecuteNonQuery(databaseCommand);					
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownError, dbException);
			}
		}

		/// <summary>
		/// Removes all the LA_Seq entires
		/// </summary>
		/// <param name="jobId">job activity identity</param>
		/// <param name="embeddedProcessCount">epc</param>
		/// <param name="nodeId">node id</param>
		public void DeleteAllLASequenceEntries(string jobId, short embeddedProcessCount, short nodeId)
		{
			try
			{
				// needs all the keys
				if (string.IsNullOrEmpty(jobId) || embeddedProcessCount < 0 || nodeId < 0)
				{
					// Same key check as DeleteNonActiveActivity: zero passes, while negative
					// values and a null or empty job id fail.
					throw ExceptionHandler.CreateUserException(ErrorCode.InvalidArgument, null);
				}

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Normal);
				// Unlike DeleteNonActiveActivity, this removes the node's sequence rows without
				// looking at LIVE_ACTIVITY, so it runs whatever state the activity is in.
				string query = @"DELETE FROM LIVE_NODE_RESOURCE_SEQ WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC AND NODE_ID = @NodeId";
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
				databaseAccessor.AddInParameter(databaseCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
				databaseAccessor.AddInParameter(databaseCommand, "@EPC", System.Data.DbType.Int16, Convert.ToInt16(embeddedProcessCount, CultureInfo.InvariantCulture));
				databaseAccessor.AddInParameter(databaseCommand, "@NodeId", System.Data.DbType.Int16, Convert.ToInt16(nodeId, CultureInfo.InvariantCulture));
				databaseAccessor.ExecuteNonQuery(databaseCommand);
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownError, dbException);
			}
		}

		/// <summary>
		/// Removes all activities that belong to the process
		/// </summary>
		/// <param name="jobId">job activity identity</param>
		/// <param name="embeddedProcessCount">epc</param>
		public void DeleteActivitiesFromProcess(string jobId, short embeddedProcessCount)
		{
			try
			{
				// needs all the keys
				if (string.IsNullOrEmpty(jobId) || embeddedProcessCount < 0)
				{
					// No node id is taken, so the check covers just the job id and the embedded
					// process count.
					throw ExceptionHandler.CreateUserException(ErrorCode.InvalidArgument, null);
				}

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Normal);
				// Keyed by job id and embedded process count alone, this removes the live rows of
				// every node and sub-node in that process. The resource and sequence deletes below
				// use the same scope.
				string query = @"DELETE FROM LIVE_ACTIVITY WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC";
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
				databaseAccessor.AddInParameter(databaseCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
				databaseAccessor.AddInParameter(databaseCommand, "@EPC", System.Data.DbType.Int16, Convert.ToInt16(embeddedProcessCount, CultureInfo.InvariantCulture));
				databaseAccessor.ExecuteNonQuery(databaseCommand);

				query = @"DELETE FROM LIVE_ACTIVITY_RESOURCE WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC";
				databaseCommand = databaseAccessor.GetSqlStringCommand(query);
				databaseAccessor.AddInParameter(databaseCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
				databaseAccessor.AddInParameter(databaseCommand, "@EPC", System.Data.DbType.Int16, Convert.ToInt16(embeddedProcessCount, CultureInfo.InvariantCulture));
				databaseAccessor.ExecuteNonQuery(databaseCommand);

				// Escalation rows are not deleted by this method; only the three tables named in
				// its statements are cleared.
				query = @"DELETE FROM LIVE_NODE_RESOURCE_SEQ WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC";
				databaseCommand = databaseAccessor.GetSqlStringCommand(query);
				databaseAccessor.AddInParameter(databaseCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
				databaseAccessor.AddInParameter(databaseCommand, "@EPC", System.Data.DbType.Int16, Convert.ToInt16(embeddedProcessCount, CultureInfo.InvariantCulture));
				databaseAccessor.ExecuteNonQuery(databaseCommand);
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownError, dbException);
			}
		}

		/// <summary>
		/// removes all sub activities that belong to the node id
		/// </summary>
		/// <param name="jobActivity">jobActivity</param>
		public void DeleteActivityUsingSubNodeId(JobActivityIdentity jobActivity)
		{
			// The null check runs outside the try, before the key checks that read jobActivity's
			// members.
			ArgumentValidator.ValidateForNotNull("jobActivity", jobActivity);

			try
			{
				// needs all the keys
				if (string.IsNullOrEmpty(jobActivity.JobId) || jobActivity.EmbeddedProcessCount < 0 || jobActivity.NodeId < 0)
				{
					// SubNodeId is not range-checked; the other keys follow the same rule as in
					// the string-keyed methods.
					throw ExceptionHandler.CreateUserException(ErrorCode.InvalidArgument, null);
				}

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Normal);
				// The live and resource deletes match all four keys, so other sub-nodes of the
				// same node keep their rows. Example: for SubNodeId 2, only sub-node 2's live and
				// resource rows go, and escalations are untouched.
				string query = @"DELETE FROM LIVE_ACTIVITY WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC AND NODE_ID = @NodeId AND SUB_NODE_ID = @SubNodeId";
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
				databaseAccessor.AddInParameter(databaseCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivity.JobId));
				databaseAccessor.AddInParameter(databaseCommand, "@EPC", System.Data.DbType.Int16, Convert.ToInt16(jobActivity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
				databaseAccessor.AddInParameter(databaseCommand, "@NodeId", System.Data.DbType.Int16, Convert.ToInt16(jobActivity.NodeId, CultureInfo.InvariantCulture));
				databaseAccessor.AddInParameter(databaseCommand, "@SubNodeId", System.Data.DbType.Int16, Convert.ToInt16(jobActivity.SubNodeId, CultureInfo.InvariantCulture));
				databaseAccessor.ExecuteNonQuery(databaseCommand);

				query = @"DELETE FROM LIVE_ACTIVITY_RESOURCE WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC AND NODE_ID = @NodeId AND SUB_NODE_ID = @SubNodeId";
				databaseCommand = databaseAccessor.GetSqlStringCommand(query);
				databaseAccessor.AddInParameter(databaseCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivity.JobId));
				databaseAccessor.AddInParameter(databaseCommand, "@EPC", System.Data.DbType.Int16, Convert.ToInt16(jobActivity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
				databaseAccessor.AddInParameter(databaseCommand, "@NodeId", System.Data.DbType.Int16, Convert.ToInt16(jobActivity.NodeId, CultureInfo.InvariantCulture));
				databaseAccessor.AddInParameter(databaseCommand, "@SubNodeId", System.Data.DbType.Int16, Convert.ToInt16(jobActivity.SubNodeId, CultureInfo.InvariantCulture));
				databaseAccessor.ExecuteNonQuery(databaseCommand);

				// delete escalations where sub node id is 0
				if (jobActivity.SubNodeId == 0)
				{
					// Escalation rows are matched by node only. When the sub-node passed is 0,
					// every escalation of the whole node is removed; for any other sub-node the
					// escalations are left alone.
					query = @"DELETE FROM LIVE_ACTIVITY_ESCALATIONS WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC AND NODE_ID = @NodeId ";
					databaseCommand = databaseAccessor.GetSqlStringCommand(query);
					databaseAccessor.AddInParameter(databaseCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivity.JobId));
					databaseAccessor.AddInParameter(databaseCommand, "@EPC", System.Data.DbType.Int16, Convert.ToInt16(jobActivity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
					databaseAccessor.AddInParameter(databaseCommand, "@NodeId", System.Data.DbType.Int16, Convert.ToInt16(jobActivity.NodeId, CultureInfo.InvariantCulture));
					databaseAccessor.ExecuteNonQuery(databaseCommand);
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownError, dbException);
			}
		}
		#endregion
		#endregion

	}
}
