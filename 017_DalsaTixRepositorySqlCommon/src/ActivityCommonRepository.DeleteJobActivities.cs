/*
 * Removes live workflow state for jobs from the main database by running parameterized SQL DELETE
 * and UPDATE statements through DatabaseAccessor. Each public method validates its input, builds
 * one command per table, binds job ids as binary through BinaryConverter and small integers as
 * Int16, and runs each command with ExecuteNonQuery. The job-wide deletes clear LIVE_ACTIVITY,
 * LIVE_ACTIVITY_RESOURCE, LIVE_NODE_RESOURCE_SEQ and LIVE_ACTIVITY_ESCALATIONS in that order, some
 * after setting PERF_RES_INCLUDE to zero in JOB_HISTORY. The multi-job delete builds an IN list of
 * numbered placeholders that a private helper fills in the same order. The single-resource delete
 * falls back to group and job role lookups in other repositories when the direct id removes no
 * rows.
 */
namespace DalsaTix.Repository.SqlCommon
{
	#region Using statements

	using System;
	using System.Collections.Generic;
	using System.Data.Common;
	using System.Globalization;

	using Agility.Common.Validation;

	using DalsaTix.Common.Database;
	using DalsaTix.Common.Utilities;
	using DalsaTix.Common.ErrorHandling;

	using DalsaTix.Core.Model.Activities;
	using DalsaTix.Core.Model.Resources;
	using DalsaTix.Core.Model.Jobs;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Interfaces.Repository;
	using DalsaTix.Core.Model.Factories;

	#endregion

	/// <summary>
	/// This class is for Activity Repository which handles all database operations for activity
	/// </summary>
	public partial class ActivityCommonRepository : BaseRepository, IActivityRepository
	{

		/// <summary>
		/// This method is to delete all activity from the Job
		/// </summary>
		/// <param name="jobId">Parameter for jobid.</param>
		/// <param name="updateJobHistory">Parameter for update history.</param>
		public void DeleteAllActivitiesFromJob(string jobId, bool updateJobHistory)
		{
			// A null or empty job id is rejected before any accessor is built, so no table is
			// touched.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
			try
			{
				DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString);

				string commandText;

				DatabaseCommand dbCommand;

				// Only when updateJobHistory is true are the job's history rows set to
				// PERF_RES_INCLUDE = 0, and the != 0 condition limits the update to rows not
				// already zero. The deletes below run either way.
				if (updateJobHistory)
				{
					commandText = "UPDATE JOB_HISTORY SET PERF_RES_INCLUDE = 0 WHERE JOB_ID = @JobId " +
									"AND PERF_RES_INCLUDE != 0";

					dbCommand = dbAccessor.GetSqlStringCommand(commandText);

					// Job ids are stored as binary, so the string id is converted with
					// BinaryConverter before binding; every job id parameter in this file is bound
					// the same way.
					dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));

					dbAccessor.ExecuteNonQuery(dbCommand);
				}

				// A new accessor on the same connection string carries the delete sequence; every
				// statement gets a freshly built DatabaseCommand, so @JobId is added again for
				// each one.
				dbAccessor = new DatabaseAccessor(this.MainDBConnectionString);

				// LIVE_ACTIVITY rows for the job are removed whatever their status, unlike the
				// non-active and embedded process variants further down.
				commandText = "DELETE FROM LIVE_ACTIVITY WHERE JOB_ID = @JobId";

				dbCommand = dbAccessor.GetSqlStringCommand(commandText);

				dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));

				dbAccessor.ExecuteNonQuery(dbCommand);

				// The resource, sequence and escalation tables are then cleared for the whole job,
				// each by its own ExecuteNonQuery, so rows vanish in the order the statements
				// appear.
				commandText = "DELETE FROM LIVE_ACTIVITY_RESOURCE WHERE JOB_ID = @JobId";

				dbCommand = dbAccessor.GetSqlStringCommand(commandText);

				dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));

				dbAccessor.ExecuteNonQuery(dbCommand);

				commandText = "DELETE FROM LIVE_NODE_RESOURCE_SEQ WHERE JOB_ID = @JobId";

				dbCommand = dbAccessor.GetSqlStringCommand(commandText);

				dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));

				dbAccessor.ExecuteNonQuery(dbCommand);

				commandText = "DELETE FROM LIVE_ACTIVITY_ESCALATIONS WHERE JOB_ID = @JobId";

				dbCommand = dbAccessor.GetSqlStringCommand(commandText);

				dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));

				dbAccessor.ExecuteNonQuery(dbCommand);
			}
			catch (DbException dbExp)
			{
				// Only a DbException is caught here; it is rethrown as a system exception with the
				// DatabaseConnectionFailure code and the original exception passed along, while
				// any other exception leaves the method as thrown.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseConnectionFailure, dbExp);
			}
		}

		/// <summary>
		/// This method is to delete all non active activity from the Job
		/// </summary>
		/// <param name="jobId">Parameter for jobid.</param>
		public void DeleteAllNonActiveActivitiesFromJob(string jobId)
		{
			// Same guard as the full delete: a null or empty job id stops the call before any SQL
			// runs.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
			try
			{
				DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString);

				// Only activities in one of the five listed statuses are deleted; a row in any
				// other status, such as Active, stays in LIVE_ACTIVITY. Each status is bound as an
				// Int16 parameter taken from LiveActivityStatus.
				string commandText = "DELETE FROM LIVE_ACTIVITY WHERE JOB_ID = @JobId AND ACTIVITY_STATUS IN (@PendingStatus, @OfferedStatus, @SuspendedStatus, @ActivityLocked, @AwaitingEventStatus)";

				DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandText);

				dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));

				// pending status
				dbAccessor.AddInParameter(dbCommand, "@PendingStatus", System.Data.DbType.Int16, Convert.ToInt16(LiveActivityStatus.Pending, CultureInfo.InvariantCulture));
				dbAccessor.AddInParameter(dbCommand, "@OfferedStatus", System.Data.DbType.Int16, Convert.ToInt16(LiveActivityStatus.Offered, CultureInfo.InvariantCulture));
				dbAccessor.AddInParameter(dbCommand, "@SuspendedStatus", System.Data.DbType.Int16, Convert.ToInt16(LiveActivityStatus.Suspended, CultureInfo.InvariantCulture));
				dbAccessor.AddInParameter(dbCommand, "@ActivityLocked", System.Data.DbType.Int16, Convert.ToInt16(LiveActivityStatus.Locked, CultureInfo.InvariantCulture));
				dbAccessor.AddInParameter(dbCommand, "@AwaitingEventStatus", System.Data.DbType.Int16, Convert.ToInt16(LiveActivityStatus.AwaitingEvent, CultureInfo.InvariantCulture));

				dbAccessor.ExecuteNonQuery(dbCommand);

				// The resource, sequence and escalation deletes that follow filter on JOB_ID
				// alone, so they remove the job's rows in those tables even for activities kept by
				// the status filter above.
				commandText = "DELETE FROM LIVE_ACTIVITY_RESOURCE WHERE JOB_ID = @JobId";

				dbCommand = dbAccessor.GetSqlStringCommand(commandText);

				dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));

				dbAccessor.ExecuteNonQuery(dbCommand);

				commandText = "DELETE FROM LIVE_NODE_RESOURCE_SEQ WHERE JOB_ID = @JobId";

				dbCommand = dbAccessor.GetSqlStringCommand(commandText);

				dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));

				dbAccessor.ExecuteNonQuery(dbCommand);

				commandText = "DELETE FROM LIVE_ACTIVITY_ESCALATIONS WHERE JOB_ID = @JobId";

				dbCommand = dbAccessor.GetSqlStringCommand(commandText);

				dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));

				dbAccessor.ExecuteNonQuery(dbCommand);
			}
			catch (DbException dbExp)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseConnectionFailure, dbExp);
			}
		}

		/// <summary>
		/// This method is to delete delete all activity resources using staus
		/// </summary>
		/// <param name="jobId">Parameter for jobid.</param>
		/// <param name="embeddedProcessCount">Parameter for epc count.</param>
		/// <param name="nodeId">Parameter for nodeid.</param>
		/// <param name="status">Parameter for LiveActivityStatus.</param>
		public void DeleteLiveActivityResourcesUsingStatus(string jobId, short embeddedProcessCount, short nodeId, LiveActivityStatus status)
		{
			try
			{
				// Zero is accepted for both numbers; only a null or empty id, or a negative
				// embedded process count or node id, raises IncorrectRepoDataCall, and this
				// happens before a connection is built.
				if (String.IsNullOrEmpty(jobId) || (embeddedProcessCount < 0) || (nodeId < 0))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.IncorrectRepoDataCall, null);
				}

				DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString);

				// A row is deleted only when all four columns match, so one call clears the
				// resources of a single node at a single embedded process count in exactly one
				// status.
				string commandText = "DELETE FROM LIVE_ACTIVITY_RESOURCE WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC AND"
										+ " NODE_ID = @NodeId AND STATUS = @Status";

				DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandText);

				dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));

				dbAccessor.AddInParameter(dbCommand, "@EPC", System.Data.DbType.Int16, Convert.ToInt16(embeddedProcessCount, CultureInfo.InvariantCulture));

				dbAccessor.AddInParameter(dbCommand, "@NodeId", System.Data.DbType.Int16, Convert.ToInt16(nodeId, CultureInfo.InvariantCulture));

				// The status enum is passed through Convert.ToInt16 so its numeric value matches
				// the STATUS column.
				dbAccessor.AddInParameter(dbCommand, "@Status", System.Data.DbType.Int16, Convert.ToInt16(status, CultureInfo.InvariantCulture));

				dbAccessor.ExecuteNonQuery(dbCommand);

			}
			catch (DbException dbExp)
			{
				// Database failures are wrapped as DatabaseConnectionFailure system exceptions.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseConnectionFailure, dbExp);
			}
		}

		/// <summary>
		/// This method is to delete activity from the Job using Embedded Process List
		/// </summary>
		/// <param name="jobId">Parameter for jobid.</param>
		/// <param name="embeddedProcessCountList">Parameter for epc count.</param>
		public void DeleteActivitiesFromJobUsingEPList(string jobId, List<short> embeddedProcessCountList)
		{
			// A null or empty job id is refused before the list is checked.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
			// A null list is refused here, while an empty list is accepted and handled by the
			// count check below.
			ArgumentValidator.ValidateForNotNull("embeddedProcessCountList", embeddedProcessCountList);
			try
			{
				// With no counts in the list the method returns without building an accessor or
				// running any statement.
				if (embeddedProcessCountList.Count > 0)
				{
					DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString);

					string commandText = string.Empty;

					// Each embedded process count gets its own history update and four deletes in
					// sequence; with counts 1 and 3 the five statements run for 1, then again for
					// 3. A duplicate count repeats its statements, and the repeated deletes find
					// nothing left to remove.
					foreach (short epc in embeddedProcessCountList)
					{
						// Unlike the job-wide history update, this one has no PERF_RES_INCLUDE !=
						// 0 condition and always runs for each count in the list.
						commandText = "UPDATE JOB_HISTORY SET PERF_RES_INCLUDE = 0 WHERE JOB_ID = @JobId AND " +
										"EMBEDDED_PROCESS_COUNT = @EPC";
						DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandText);

						dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
						dbAccessor.AddInParameter(dbCommand, "@EPC", System.Data.DbType.Int16, Convert.ToInt16(epc, CultureInfo.InvariantCulture));

						dbAccessor.ExecuteNonQuery(dbCommand);

						// A fresh accessor is created after the history update in every iteration,
						// and the remaining statements of that iteration run on it.
						dbAccessor = new DatabaseAccessor(this.MainDBConnectionString);

						// This status set includes Active and ActiveActivityPendingCompletion but
						// not AwaitingEvent, so it differs from the non-active delete; rows
						// outside the set stay even when their embedded process count matches.
						commandText = "DELETE FROM LIVE_ACTIVITY WHERE JOB_ID = @JobId AND " +
										"ACTIVITY_STATUS IN (@PendingStatus, @OfferedStatus, @SuspendedStatus, @ActivityLocked, @ActiveStatus, @ActivePendingCompletion) AND " +
										"EMBEDDED_PROCESS_COUNT = @EPC";

						dbCommand = dbAccessor.GetSqlStringCommand(commandText);

						dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
						dbAccessor.AddInParameter(dbCommand, "@EPC", System.Data.DbType.Int16, Convert.ToInt16(epc, CultureInfo.InvariantCulture));

						// pending status
						dbAccessor.AddInParameter(dbCommand, "@PendingStatus", System.Data.DbType.Int16, Convert.ToInt16(LiveActivityStatus.Pending, CultureInfo.InvariantCulture));
						dbAccessor.AddInParameter(dbCommand, "@OfferedStatus", System.Data.DbType.Int16, Convert.ToInt16(LiveActivityStatus.Offered, CultureInfo.InvariantCulture));
						dbAccessor.AddInParameter(dbCommand, "@SuspendedStatus", System.Data.DbType.Int16, Convert.ToInt16(LiveActivityStatus.Suspended, CultureInfo.InvariantCulture));
						dbAccessor.AddInParameter(dbCommand, "@ActivityLocked", System.Data.DbType.Int16, Convert.ToInt16(LiveActivityStatus.Locked, CultureInfo.InvariantCulture));
						dbAccessor.AddInParameter(dbCommand, "@ActiveStatus", System.Data.DbType.Int16, Convert.ToInt16(LiveActivityStatus.Active, CultureInfo.InvariantCulture));
						dbAccessor.AddInParameter(dbCommand, "@ActivePendingCompletion", System.Data.DbType.Int16, Convert.ToInt16(LiveActivityStatus.ActiveActivityPendingCompletion, CultureInfo.InvariantCulture));

						dbAccessor.ExecuteNonQuery(dbCommand);

						// LIVE_ACTIVITY_ESCALATIONS rows for these sub-process counts are deleted
						// at the end of this loop.
						commandText = "DELETE FROM LIVE_ACTIVITY_RESOURCE WHERE JOB_ID = @JobId AND " +
										"EMBEDDED_PROCESS_COUNT = @EPC";

						dbCommand = dbAccessor.GetSqlStringCommand(commandText);

						dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
						dbAccessor.AddInParameter(dbCommand, "@EPC", System.Data.DbType.Int16, Convert.ToInt16(epc, CultureInfo.InvariantCulture));

						dbAccessor.ExecuteNonQuery(dbCommand);

						// Sequence rows are limited to the current embedded process count, the
						// same as the resource delete just above.
						commandText = "DELETE FROM LIVE_NODE_RESOURCE_SEQ WHERE JOB_ID = @JobId AND " +
										"EMBEDDED_PROCESS_COUNT = @EPC";

						dbCommand = dbAccessor.GetSqlStringCommand(commandText);

						dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
						dbAccessor.AddInParameter(dbCommand, "@EPC", System.Data.DbType.Int16, Convert.ToInt16(epc, CultureInfo.InvariantCulture));

						dbAccessor.ExecuteNonQuery(dbCommand);

						commandText = "DELETE FROM LIVE_ACTIVITY_ESCALATIONS WHERE JOB_ID = @JobId AND " +
										"EMBEDDED_PROCESS_COUNT = @EPC";

						dbCommand = dbAccessor.GetSqlStringCommand(commandText);

						dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
						dbAccessor.AddInParameter(dbCommand, "@EPC", System.Data.DbType.Int16, Convert.ToInt16(epc, CultureInfo.InvariantCulture));

						dbAccessor.ExecuteNonQuery(dbCommand);
					}
				}
			}
			catch (DbException dbExp)
			{
				// Any DbException from any iteration ends the loop, and the counts not yet
				// processed are not touched.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseConnectionFailure, dbExp);
			}
		}

		/// <summary>
		/// This method is to delete all activity from the associated jobs
		/// </summary>
		/// <param name="caseId">Parameter for caseid.</param>
		/// <param name="associatedJobIds">Parameter for jobid collection.</param>
		public void DeleteAllActivitiesFromAssociatedJobs(string caseId, JobIdentityCollection associatedJobIds)
		{
			// The case id must be non-empty even though only the job ids appear in the statements
			// below.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("caseId", caseId);
			// A null collection is refused; an empty one passes and is skipped by the count check
			// below.
			ArgumentValidator.ValidateForNotNull("associatedJobIds", associatedJobIds);
			try
			{
				// With no associated jobs no accessor is built and nothing runs.
				if (associatedJobIds.Count > 0)
				{
					DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString);

					// The loop builds only placeholder names from each job's position; for three
					// jobs jobCollection becomes @JobId0,@JobId1,@JobId2, with the comma left off
					// after the last entry because counter then equals Count - 1.
					int counter = 0;

					string jobCollection = string.Empty;

					foreach (JobIdentity associatedJob in associatedJobIds)
					{
						string processedId = "@JobId" + counter.ToString(CultureInfo.InvariantCulture);

						jobCollection += processedId;

						if (counter < associatedJobIds.Count - 1)
						{
							jobCollection += ",";
						}

						counter++;
					}

					// Every associated job's history rows are set to zero, without the != 0
					// condition used for a single job.
					string commandText = "UPDATE JOB_HISTORY SET PERF_RES_INCLUDE = 0 WHERE JOB_ID IN (" + jobCollection + ")";

					DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandText);
					// Each new command needs its own parameters, so the helper runs again after
					// every GetSqlStringCommand; it walks the collection in the same order as the
					// loop above, which is what makes @JobIdN bind the Nth job.
					AddAssociatedJobIdParameters(dbAccessor, dbCommand, associatedJobIds);
					dbAccessor.ExecuteNonQuery(dbCommand);

					// Here the statuses are written into the SQL text as numeric literals from the
					// short casts instead of being bound as parameters; the set matches the
					// embedded process delete, including Active and excluding AwaitingEvent.
					commandText = @"DELETE FROM LIVE_ACTIVITY WHERE JOB_ID IN 
							(" + jobCollection + ") AND ACTIVITY_STATUS IN " + String.Format(CultureInfo.InvariantCulture, "({0},{1},{2},{3},{4},{5})", (short)LiveActivityStatus.Pending, (short)LiveActivityStatus.Offered, (short)LiveActivityStatus.Suspended, (short)LiveActivityStatus.Active, (short)LiveActivityStatus.Locked, (short)LiveActivityStatus.ActiveActivityPendingCompletion);

					dbCommand = dbAccessor.GetSqlStringCommand(commandText);
					AddAssociatedJobIdParameters(dbAccessor, dbCommand, associatedJobIds);

					dbAccessor.ExecuteNonQuery(dbCommand);

					// The resource, sequence and escalation tables are then cleared for every job
					// in the list, with no status filter.
					commandText = "DELETE FROM LIVE_ACTIVITY_RESOURCE WHERE JOB_ID IN (" + jobCollection + ")";

					dbCommand = dbAccessor.GetSqlStringCommand(commandText);
					AddAssociatedJobIdParameters(dbAccessor, dbCommand, associatedJobIds);

					dbAccessor.ExecuteNonQuery(dbCommand);

					commandText = "DELETE FROM LIVE_NODE_RESOURCE_SEQ WHERE JOB_ID IN (" + jobCollection + ")";

					dbCommand = dbAccessor.GetSqlStringCommand(commandText);
					AddAssociatedJobIdParameters(dbAccessor, dbCommand, associatedJobIds);

					dbAccessor.ExecuteNonQuery(dbCommand);

					commandText = "DELETE FROM LIVE_ACTIVITY_ESCALATIONS WHERE JOB_ID IN (" + jobCollection + ")";

					dbCommand = dbAccessor.GetSqlStringCommand(commandText);
					AddAssociatedJobIdParameters(dbAccessor, dbCommand, associatedJobIds);

					dbAccessor.ExecuteNonQuery(dbCommand);
				}
			}
			catch (DbException dbExp)
			{
				// Database errors from any of the five statements are reported as
				// DatabaseConnectionFailure.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseConnectionFailure, dbExp);
			}
		}

		/// <summary>
		/// Adds one binary job id parameter per associated job, named @JobId0, @JobId1 and so on.
		/// </summary>
		/// <param name="dbAccessor">Parameter for database accessor.</param>
		/// <param name="dbCommand">Parameter for database command.</param>
		/// <param name="associatedJobIds">Parameter for jobid collection.</param>
		private static void AddAssociatedJobIdParameters(DatabaseAccessor dbAccessor, DatabaseCommand dbCommand, JobIdentityCollection associatedJobIds)
		{
			// Numbering starts at zero for each command and rises by one per job, producing the
			// same names that DeleteAllActivitiesFromAssociatedJobs wrote into the IN list.
			int counter = 0;

			foreach (JobIdentity associatedJob in associatedJobIds)
			{
				// Each job's Id is converted to binary exactly like a single job id.
				dbAccessor.AddInParameter(dbCommand, "@JobId" + counter.ToString(CultureInfo.InvariantCulture), System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(associatedJob.Id));

				counter++;
			}
		}

		/// <summary>
		/// When a Resource Order changes we need to delete the old sequence 
		/// so points to old resource are automatically deleted.
		/// </summary>
		/// <param name="jobActivityIdentity">Parameter for activity identity.</param>
		/// <param name="resourceOrder">Parameter for resource order.</param>
		public void DeleteOldLASequenceUsingOrderNo(JobActivityIdentity jobActivityIdentity, short resourceOrder)
		{
			try
			{
				// Validation sits inside the try, but only a DbException is caught, so a null
				// identity still surfaces as the validator raises it.
				ArgumentValidator.ValidateForNotNull("JobActivityIdentity", jobActivityIdentity);

				DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString);

				// Only sequence rows for one node at one resource order position are removed; the
				// node's rows at other orders stay.
				string cmdTxt = @"DELETE FROM LIVE_NODE_RESOURCE_SEQ WHERE JOB_ID = @JobId AND 
                               EMBEDDED_PROCESS_COUNT = @EPC AND NODE_ID = @NodeId 
                               AND RES_ORDER = @ResOrder";

				DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(cmdTxt);

				// Job id, embedded process count and node id all come from the one activity
				// identity.
				dbAccessor.AddInParameter(cmd, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
				dbAccessor.AddInParameter(cmd, "@EPC", System.Data.DbType.Int16, Convert.ToInt16(jobActivityIdentity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
				dbAccessor.AddInParameter(cmd, "@NodeId", System.Data.DbType.Int16, Convert.ToInt16(jobActivityIdentity.NodeId, CultureInfo.InvariantCulture));

				dbAccessor.AddInParameter(cmd, "@ResOrder", System.Data.DbType.Int16, Convert.ToInt16(resourceOrder, CultureInfo.InvariantCulture));
				dbAccessor.ExecuteNonQuery(cmd);
			}
			catch (DbException dbExp)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseConnectionFailure, dbExp);
			}
		}

		/// <summary>
		/// Deletes live activity resources for a job and resource.
		/// </summary>
		/// <param name="job">Parameter for Job.</param>
		/// <param name="resources">Parameter for resourceidentity collection.</param>
		public void DeleteLiveActivityResources(JobActivityIdentity job, ResourceIdentityCollection resources)
		{
			// The identity, its job id and the resource collection are all checked before any
			// database work.
			ArgumentValidator.ValidateForNotNull("JobIdentity", job);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("job id", job.JobId);
			ArgumentValidator.ValidateForNotNull("ResourceIdentityCollection", resources);

			// An empty resource list is refused with ResourceListRequired rather than treated as
			// nothing to do.
			if (resources.Count < 1)
			{
				throw ExceptionHandler.CreateUserException(ErrorCode.ResourceListRequired, null);
			}

			try
			{
				DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString);

				// One DELETE runs per resource on the same accessor; a resource with no matching
				// row simply deletes nothing, and the loop goes on to the next.
				foreach (ResourceIdentity resource in resources)
				{
					string sqlText = @"DELETE FROM LIVE_ACTIVITY_RESOURCE WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @Epc 
									AND NODE_ID = @NodeId AND ASSIGNED_RESOURCE_ID = @ResourceId";

					DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(sqlText);

					dbAccessor.AddInParameter(cmd, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(job.JobId));
					dbAccessor.AddInParameter(cmd, "@Epc", System.Data.DbType.Int16, Convert.ToInt16(job.EmbeddedProcessCount, CultureInfo.InvariantCulture));
					dbAccessor.AddInParameter(cmd, "@NodeId", System.Data.DbType.Int16, Convert.ToInt16(job.NodeId, CultureInfo.InvariantCulture));
					dbAccessor.AddInParameter(cmd, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));

					dbAccessor.ExecuteNonQuery(cmd);
				}
			}
			catch (Exception exp)
			{
				// This catch takes any exception raised inside the try, not only a DbException,
				// and reports every one of them as DatabaseConnectionFailure.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseConnectionFailure, exp);
			}

		}

		/// <summary>
		/// Deletes live activity resources for job, resource.
		/// </summary>
		/// <param name="jobActivityIdentity">Parameter to activity identity.</param>
		/// <param name="resourceIdentity">Parameter to resource identity.</param>
		public void DeleteLiveActivityResourceUsingResourceId(JobActivityIdentity jobActivityIdentity, ResourceIdentity resourceIdentity)
		{
			// Both identities, their ids and the non-negative node id and embedded process count
			// are checked before any connection is built.
			ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobActivityIdentity.JobId);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceIdentity.Id);
			ArgumentValidator.ValidateNumberForNegative("nodeId", jobActivityIdentity.NodeId);
			ArgumentValidator.ValidateNumberForNegative("embeddedProcessCount", jobActivityIdentity.EmbeddedProcessCount);

			string commandText = string.Empty;

			try
			{
				DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString);

				// resId starts as the caller's resource id and may be replaced further down by the
				// id of a matching group or job role.
				string resId = resourceIdentity.Id;

				commandText = @"DELETE FROM LIVE_ACTIVITY_RESOURCE WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EmbeddedProcessCount AND NODE_ID = @NodeId AND ASSIGNED_RESOURCE_ID = @ResourceId";

				DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandText);

				dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
				dbAccessor.AddInParameter(dbCommand, "@EmbeddedProcessCount", System.Data.DbType.Int16, jobActivityIdentity.EmbeddedProcessCount);
				dbAccessor.AddInParameter(dbCommand, "@NodeId", System.Data.DbType.Int16, jobActivityIdentity.NodeId);
				dbAccessor.AddInParameter(dbCommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resId));

				// returnCode holds the number of rows removed. One or more rows triggers the
				// delegate cleanup for the same id, while zero rows sends the method into the
				// lookup path.
				int returnCode = dbAccessor.ExecuteNonQuery(dbCommand);

				if (returnCode != 0)
				{
					this.DeleteDelegateActivityResource(jobActivityIdentity, resId);
				}

				if (returnCode == 0)
				{
					// included this call to delete resources which have not been deleted due to different ids
					ResourceIdentityCollection resourcesPresentInJobRole = new ResourceIdentityCollection();

					// fetch the resources again from the role
					this.GetLiveUsableResources(jobActivityIdentity, resourcesPresentInJobRole, false, true);

					// Both repositories come from RepositoryFactory and are created even when only
					// one lookup, or none, is used.
					IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
					IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();

					bool matchFound = false;

					ResourceSummaryCollection resourceSummaryList = new ResourceSummaryCollection();
					// The job role lookup is given the activity's job id and sub-job id.
					JobIdentity jobId = new JobIdentity() { Id = jobActivityIdentity.JobId, SubJobId = jobActivityIdentity.SubJobId };

					// The job role lookup is used once if any resource in the collection is a job
					// role, otherwise the group lookup is used once. If the collection is empty,
					// the list stays empty and nothing matches.
					bool jobRolePresent = false;
					foreach (ResourceIdentity runtimeResource in resourcesPresentInJobRole)
					{
						if (runtimeResource.ResourceType == ResourceType.JobRole)
						{
							jobRolePresent = true;
							break;
						}
					}

					if (jobRolePresent)
					{
						// handles the jobrole-group scenario
						resourceSummaryList = jobRepository.GetAssociatedGroupsAndJobRoles(resourceIdentity, jobId);
					}
					else if (resourcesPresentInJobRole.Count > 0)
					{
						resourceSummaryList = resourceRepository.GetRuntimeAssociatedGroups(resourceIdentity);
					}

					// Every summary is compared by ordinal id with every fetched resource, and
					// later matches overwrite resId; with the first and second summaries both
					// present in the role, the second summary's id is the one deleted.
					foreach (ResourceSummary resSummary in resourceSummaryList)
					{
						foreach (ResourceIdentity iResIdentity in resourcesPresentInJobRole)
						{
							if (String.Compare(resSummary.Identity.Id, iResIdentity.Id, StringComparison.Ordinal) == 0)
							{
								resId = resSummary.Identity.Id;
								matchFound = true;
							}
						}
					}

					// Without a match nothing more is deleted and the method returns without an
					// error.
					if (matchFound)
					{
						commandText = @"DELETE FROM LIVE_ACTIVITY_RESOURCE WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EmbeddedProcessCount AND NODE_ID = @NodeId AND ASSIGNED_RESOURCE_ID = @ResourceId";

						dbCommand = dbAccessor.GetSqlStringCommand(commandText);

						dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
						dbAccessor.AddInParameter(dbCommand, "@EmbeddedProcessCount", System.Data.DbType.Int16, jobActivityIdentity.EmbeddedProcessCount);
						dbAccessor.AddInParameter(dbCommand, "@NodeId", System.Data.DbType.Int16, jobActivityIdentity.NodeId);
						dbAccessor.AddInParameter(dbCommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resId));
						// The same four-column delete is repeated with the matched id, and the
						// delegate cleanup again runs only if that removes rows.
						returnCode = dbAccessor.ExecuteNonQuery(dbCommand);
						if (returnCode != 0)
						{
							this.DeleteDelegateActivityResource(jobActivityIdentity, resId);
						}
					}
				}
			}
			catch (DbException dbExp)
			{
				// Database failures from the direct delete, the lookups or the retry are all
				// reported as DatabaseConnectionFailure.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseConnectionFailure, dbExp);
			}
		}
	}
}
