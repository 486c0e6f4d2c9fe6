using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;

namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// A repository class for activities.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1027:TabsMustNotBeUsed", Justification = "it is a proper name for us.")]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:Class Coupling", Justification = "Class need to have more methods")]
	public partial class ActivityCommonRepository : BaseRepository, IActivityRepository
	{		
		/// <summary>
		/// Gets the min or sequence order.
		/// </summary>
		/// <param name="jobId">Job Id</param>
		/// <param name="embeddedProcessCount">number of scheduled process in the job at the given node</param>
		/// <param name="nodeId">Node Id </param>
		/// <returns>integer value </returns>
		public int GetLatestLiveNodeSequenceOrder(string jobId, short embeddedProcessCount, short nodeId)
		{
			// validations
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Job Id", jobId);

			// Sequence number
			int sequenceNumber = 0;

			// Validation sits inside the try, but the exception it throws is not a DbException, so
			// it passes through the catch below unwrapped. Only database failures become
			// RepositoryException.
			try
			{
				// Negative counts or node ids are rejected before any connection is opened.
				if (embeddedProcessCount < 0 || nodeId < 0)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.Exception, null);
				}
				
				DatabaseAccessor db =
					new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				// The result is the smallest RES_ORDER for the node, despite the method name. MIN
				// over no matching rows still yields one row holding NULL.
				string sqlQuery =
					"SELECT MIN(RES_ORDER) FROM LIVE_NODE_RESOURCE_SEQ WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC AND NODE_ID = @NodeId";

				DatabaseCommand dbCmd = db.GetSqlStringCommand(sqlQuery);

				// JOB_ID is compared as binary, so the string id is converted to bytes first.
				// Every query in this class does the same.
				db.AddInParameter(dbCmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
				db.AddInParameter(dbCmd, "@EPC", DbType.Int16, Convert.ToInt16(embeddedProcessCount, CultureInfo.InvariantCulture));
				db.AddInParameter(dbCmd, "@NodeId", DbType.Int16, Convert.ToInt16(nodeId, CultureInfo.InvariantCulture));

				using (DatabaseReader reader = db.ExecuteReader(dbCmd))
				{
					// A NULL from MIN means no sequence rows exist for the node, and the method
					// then returns 0. A caller cannot tell that case apart from a stored order of
					// 0.
					if (reader.Read() && !reader.IsDBNull(0))
					{
						sequenceNumber = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryException, ex);
			}

			return sequenceNumber;
		}

		/// <summary>
		/// Gets the live activity extra data (Saved XML and Status) for the given job, execution index and node
		/// id. No other data is populated other than found status, saved XML and activity status. 
		/// </summary>
		/// <param name="jobId">Job Id</param>
		/// <param name="embeddedProcessCount">number of scheduled process in the job at the given node</param>
		/// <param name="nodeId">Node Id </param>
		/// <returns>An instance of LiveActivityExtraData</returns>
		public LiveActivityExtraData GetLiveActivityExtraData(string jobId, short embeddedProcessCount, short nodeId)
		{
			// Instance of LiveActivityExtraData
			LiveActivityExtraData liveActivityExtraData = new LiveActivityExtraData();

			// FoundActivity stays false and the other fields keep their defaults when no row
			// matches. Callers should check FoundActivity before reading status or XML.
			try
			{
				// validating parameter values
				if (string.IsNullOrEmpty(jobId) || embeddedProcessCount < 0 || nodeId < 0)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.Exception, null);
				}

				// Instance of database accessor 
				DatabaseAccessor db =
					new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				string sqlQuery =
					"SELECT ACTIVITY_STATUS, SAVED_ACTIVITY FROM LIVE_ACTIVITY WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC AND NODE_ID = @NodeId";

				DatabaseCommand dbCmd = db.GetSqlStringCommand(sqlQuery);

				db.AddInParameter(dbCmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
				db.AddInParameter(dbCmd, "@EPC", DbType.Int16, Convert.ToInt16(embeddedProcessCount, CultureInfo.InvariantCulture));
				db.AddInParameter(dbCmd, "@NodeId", DbType.Int16, Convert.ToInt16(nodeId, CultureInfo.InvariantCulture));

				using (DatabaseReader reader = db.ExecuteReader(dbCmd))
				{
					// Only the first row is read. Any further rows for the same job, embedded
					// process count and node are ignored.
					if (reader.Read())
					{
						liveActivityExtraData.FoundActivity = true;
						// The stored integer is cast straight to LiveActivityStatus without a
						// range check, so an unknown value becomes an undefined enum member.
						liveActivityExtraData.ActivityStatus = (LiveActivityStatus)Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						liveActivityExtraData.SavedActivityXml = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
					}
				}

				return liveActivityExtraData;
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryException, ex);
			}
		}

		/// <summary>
		/// Gets the Server Task Activity Pool Id.
		/// </summary>
		/// <param name="jobId">Job Id</param>
		/// <param name="embeddedProcessCount">number of scheduled process in the job at the given node</param>
		/// <param name="nodeId">Node Id </param>
		/// <returns>integer value </returns>
		public short GetSTActivityPoolId(string jobId, short embeddedProcessCount, short nodeId)
		{
			// The result stays 0 when neither lookup path finds a row.
			short poolId = 0;

			try
			{
				DatabaseAccessor db =
					new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				// First path: the pool comes from the exact process version the live server task
				// activity was started from. It is matched on both PROCESS_ID and VERSION.
				string sqlQuery = "SELECT BUSINESS_PROCESS.POOLID FROM BUSINESS_PROCESS, LIVE_ACTIVITY WHERE " +
					"BUSINESS_PROCESS.PROCESS_ID = LIVE_ACTIVITY.PROCESS_ID AND BUSINESS_PROCESS.VERSION = LIVE_ACTIVITY.VERSION AND " +
					"LIVE_ACTIVITY.JOB_ID = @JobId AND LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT = @EPC AND LIVE_ACTIVITY.NODE_ID = @NodeId AND LIVE_ACTIVITY.TYPE = @ActivityType";

				DatabaseCommand dbCmd = db.GetSqlStringCommand(sqlQuery);

				db.AddInParameter(dbCmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
				db.AddInParameter(dbCmd, "@EPC", DbType.Int16, Convert.ToInt16(embeddedProcessCount, CultureInfo.InvariantCulture));
				db.AddInParameter(dbCmd, "@NodeId", DbType.Int16, Convert.ToInt16(nodeId, CultureInfo.InvariantCulture));
				// TYPE is restricted to server tasks, so other activity types at this node never
				// supply a pool here.
				db.AddInParameter(dbCmd, "@ActivityType", DbType.Int16, Convert.ToInt16(LiveActivityType.ServerTask, CultureInfo.InvariantCulture));

				bool isPoolIdReceived = false;

				using (DatabaseReader reader = db.ExecuteReader(dbCmd))
				{
					if (reader.Read())
					{
						// Convert.ToInt16 throws OverflowException for a POOLID outside the short
						// range. That exception is not a DbException and is not wrapped.
						poolId = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						isPoolIdReceived = true;
					}
				}

				// Second path, reached only when the first query returned no row. It finds the
				// embedded process activity at this node and reads the process id stored in its
				// BP_NODE.EMBEDDED_ITEM.
				if (!isPoolIdReceived)
				{
					sqlQuery = "SELECT BP_NODE.EMBEDDED_ITEM FROM BP_NODE, LIVE_ACTIVITY WHERE " +
						"LIVE_ACTIVITY.PROCESS_ID = BP_NODE.PROCESS_ID AND LIVE_ACTIVITY.VERSION = BP_NODE.VERSION AND LIVE_ACTIVITY.NODE_ID = BP_NODE.NODE_ID AND " +
						"LIVE_ACTIVITY.JOB_ID = @JobId AND LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT = @EPC AND LIVE_ACTIVITY.NODE_ID = @NodeId AND LIVE_ACTIVITY.TYPE = @ActivityType";

					dbCmd = db.GetSqlStringCommand(sqlQuery);

					db.AddInParameter(dbCmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
					db.AddInParameter(dbCmd, "@EPC", DbType.Int16, Convert.ToInt16(embeddedProcessCount, CultureInfo.InvariantCulture));
					db.AddInParameter(dbCmd, "@NodeId", DbType.Int16, Convert.ToInt16(nodeId, CultureInfo.InvariantCulture));
					db.AddInParameter(dbCmd, "@ActivityType", DbType.Int32, Convert.ToInt32(LiveActivityType.EmbeddedProcess, CultureInfo.InvariantCulture));

					string processId = string.Empty;

					using (DatabaseReader reader = db.ExecuteReader(dbCmd))
					{
						if (reader.Read())
						{
							// Surrounding whitespace is trimmed before the value is converted to
							// bytes for the next query.
							processId = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
						}
					}

					// For the embedded process, the pool is taken from its highest published
					// version, not the version the job started with. A later publication can
					// therefore change the result.
					sqlQuery = "SELECT BUSINESS_PROCESS.POOLID FROM BUSINESS_PROCESS WHERE BUSINESS_PROCESS.PROCESS_ID = @ProcessId AND BUSINESS_PROCESS.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE BUSINESS_PROCESS.PROCESS_ID = @ProcessId AND BUSINESS_PROCESS.STATUS = @Status)";

					dbCmd = db.GetSqlStringCommand(sqlQuery);

					db.AddInParameter(dbCmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
					db.AddInParameter(dbCmd, "@Status", DbType.Int16, Convert.ToInt16(ProcessStatusType.Published, CultureInfo.InvariantCulture));

					using (DatabaseReader reader = db.ExecuteReader(dbCmd))
					{
						if (reader.Read())
						{
							poolId = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						}
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryException, ex);
			}

			return poolId;
		}

		/// <summary>
		/// Gets the number of activities in a specific job with a specific state.
		/// </summary>
		/// <param name="jobIdentity">Job Id</param>
		/// <param name="status">The status of the id</param>
		/// <returns>integer value, the number of activities in the job with the specific status</returns>
		public int GetNumberOfActivitiesInJobWithStatus(JobIdentity jobIdentity, short status)
		{
			// validations
			ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

			// activity count
			int count = 0;

			try
			{
				if (string.IsNullOrEmpty(jobIdentity.Id))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.Exception, null);
				}

				// Instance of database accessor 
				DatabaseAccessor db =
					new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				// LiveActivityStatus.None means no status filter, so every activity of the job is
				// counted.
				string activityStatusConstraint = string.Empty;

				if (status != (short)LiveActivityStatus.None)
				{
					// The status list from ConstructActivityStatuses is concatenated into the SQL
					// text, not passed as a parameter. It must yield a comma-separated list valid
					// inside IN (...).
					activityStatusConstraint = " AND ACTIVITY_STATUS IN (" + this.ConstructActivityStatuses(status) + ")";
				}

				// This count spans every embedded process of the job, since EMBEDDED_PROCESS_COUNT
				// is not filtered.
				string sqlQuery =
					"SELECT COUNT(JOB_ID) FROM LIVE_ACTIVITY WHERE JOB_ID = @JobId " + activityStatusConstraint;

				DatabaseCommand dbCmd = db.GetSqlStringCommand(sqlQuery);

				db.AddInParameter(dbCmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

				using (DatabaseReader reader = db.ExecuteReader(dbCmd))
				{
					if (reader.Read())
					{
						count = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryException, ex);
			}

			return count;
		}

		/// <summary>
		/// Gets the number of activities in a specific job with a specific state.
		/// </summary>
		/// <param name="usingJobId">A value indicating whether to use the job id.</param>
		/// <param name="jobIdentity">Job Id</param>
		/// <param name="usingStatus">A value indicating whether to use the status.</param>
		/// <param name="status">The status of the id</param>
		/// <returns>integer value, the number of activities in the job with the specific status</returns>
		public int GetNumberOfActivitiesUsingCriteria(bool usingJobId, JobIdentity jobIdentity, bool usingStatus, LiveActivityStatus status)
		{
			// activity count
			int count = 0;

			try
			{
				// The job id is checked whenever the job filter is requested.
				if (usingJobId)
				{
					if (jobIdentity == null || string.IsNullOrEmpty(jobIdentity.Id))
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.Exception, null);
					}
				}

				// Instance of database accessor 
				DatabaseAccessor db =
					new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				// NOLOCK reads without taking shared locks, so the count can include uncommitted
				// rows and is only approximate under concurrent writes.
				string sqlQuery = "SELECT COUNT(JOB_ID) FROM LIVE_ACTIVITY WITH (NOLOCK) ";
				// WHERE is added only when at least one filter is requested. With neither flag
				// set, the query counts the whole table.
				if (usingStatus || usingJobId)
				{
					sqlQuery += "WHERE ";
				}

				if (usingStatus)
				{
					sqlQuery += "ACTIVITY_STATUS IN (" + this.ConstructActivityStatuses((short)status) + ") ";
				}

				// The status clause always comes first, and AND joins it to the job clause only
				// when both filters are used.
				if (usingStatus)
				{
					if (usingJobId)
					{
						sqlQuery += "AND ";
					}
				}

				if (usingJobId && jobIdentity != null)
				{
					sqlQuery += "JOB_ID = @JobId";
				}

				DatabaseCommand dbCmd = db.GetSqlStringCommand(sqlQuery);

				// The @JobId parameter is added under the same condition that put @JobId into the
				// SQL text, so the two stay paired.
				if (usingJobId && jobIdentity != null)
				{
					db.AddInParameter(dbCmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
				}

				using (DatabaseReader reader = db.ExecuteReader(dbCmd))
				{
					if (reader.Read())
					{
						count = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryException, ex);
			}

			return count;
		}
		
		/// <summary>
		/// Gets a limited set of information about all activities in a job.
		/// </summary>
		/// <param name="jobIdentity">the job Identity for which the activities are to be found</param>
		/// <returns>the activities info in a job</returns>
		public LiveActivitySummaryCollection GetActivitiesForProcessMinInfo(JobIdentity jobIdentity)
		{
			// validations
			ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

			// activities live summary
			LiveActivitySummaryCollection activities = new LiveActivitySummaryCollection();

			try
			{
				// Unlike the count methods, an empty id here raises a system exception rather than
				// a user exception.
				if (string.IsNullOrEmpty(jobIdentity.Id))
				{
					throw ExceptionHandler.CreateSystemException(ErrorCode.Exception, null);
				}

				// Instance of database accessor 
				DatabaseAccessor db =
					new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				// Rows are limited to one embedded process of the job, given by
				// jobIdentity.EmbeddedProcessCount. An empty collection is returned when none
				// match.
				string sqlQuery = "SELECT NODE_ID, SUB_NODE_ID, ACTIVITY_STATUS, TYPE FROM LIVE_ACTIVITY " +
								   " WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC";

				DatabaseCommand dbCmd = db.GetSqlStringCommand(sqlQuery);

				db.AddInParameter(dbCmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
				db.AddInParameter(dbCmd, "@EPC", DbType.Int16, jobIdentity.EmbeddedProcessCount);

				using (DatabaseReader reader = db.ExecuteReader(dbCmd))
				{
					while (reader.Read())
					{
						LiveActivitySummary liveActivity = new LiveActivitySummary();

						liveActivity.NodeId = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						liveActivity.SubNodeId = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						liveActivity.ActivityStatus = (LiveActivityStatus)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						liveActivity.ActivityType = (LiveActivityType)Convert.ToInt32(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
						// EMBEDDED_PROCESS_COUNT is not selected, so it is copied from the
						// identity. It is the same for every row by the WHERE clause.
						liveActivity.EmbeddedProcessCount = jobIdentity.EmbeddedProcessCount;

						activities.Add(liveActivity);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryException, ex);
			}

			return activities;
		}

		/// <summary>
		/// Gets the number of activities in a specific job and in a specific state except for a particular node Id if specifed in the parameter jobActivityIdentity.
		/// </summary>
		/// <param name="jobActivityIdentity">The job Id and Node Id</param>
		/// <param name="status">State of the activity</param>
		/// <returns>integer value, the number of activities in the job with the specific status</returns>
		public int GetNumberOfActivitiesInJobWithStatusExceptNodeId(JobActivityIdentity jobActivityIdentity, LiveActivityStatus status)
		{
			// validations
			ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobActivityIdentity);
			// The job id is validated before the try, so this failure is never wrapped as a
			// repository exception.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);

			// activity count
			int count = 0;

			try
			{
				// Instance of database accessor 
				DatabaseAccessor db =
					new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				string sqlQuery = string.Empty;
	 
				string activityStatusConstraint = string.Empty;

				if (status != LiveActivityStatus.None)
				{
					activityStatusConstraint = this.ConstructActivityStatuses((short)status);
					activityStatusConstraint = "AND ACTIVITY_STATUS IN (" + activityStatusConstraint + ")";
				}

				// Only the one activity matching both node and embedded process count is excluded.
				// For example, with @NodeId 5 and @EPC 0, node 5 in embedded process 1 is still
				// counted. All embedded processes of the job are otherwise included.
				sqlQuery = "SELECT COUNT(JOB_ID) FROM LIVE_ACTIVITY WHERE JOB_ID = @JobId " +
							"AND (NOT(NODE_ID = @NodeId AND EMBEDDED_PROCESS_COUNT = @EPC)) " + activityStatusConstraint;

				DatabaseCommand dbCmd = db.GetSqlStringCommand(sqlQuery);
                db.AddInParameter(dbCmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
                db.AddInParameter(dbCmd, "@EPC", DbType.Int16, Convert.ToInt16(jobActivityIdentity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
                db.AddInParameter(dbCmd, "@NodeId", DbType.Int16, Convert.ToInt16(jobActivityIdentity.NodeId, CultureInfo.InvariantCulture));

				using (DatabaseReader reader = db.ExecuteReader(dbCmd))
				{
					if (reader.Read())
					{
						count = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryException, ex);
			}

			return count;
		}

		/// <summary>
		/// Gets the number of activities in a specific job and in a specific state.
		/// </summary>
		/// <param name="jobActivityIdentity">The job Id and Node Id</param>
		/// <param name="status">State of the activity</param>
		/// <returns>integer value, the number of activities in the job with the specific status</returns>
		public int GetNumberOfActivitiesInProcessWithStatus(JobActivityIdentity jobActivityIdentity, LiveActivityStatus status)
		{
			// validations
			ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobActivityIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);

			// activity count
			int count = 0;

			try
			{
				// A negative embedded process count is rejected because the count below is scoped
				// to that single embedded process.
				if (jobActivityIdentity.EmbeddedProcessCount < 0)
				{
					throw ExceptionHandler.CreateSystemException(ErrorCode.Exception, null);
				}

				// Instance of database accessor 
				DatabaseAccessor db =
					new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				string sqlQuery = string.Empty;
				string activityStatusConstraint = string.Empty;

				if (status != LiveActivityStatus.None)
				{
					activityStatusConstraint = this.ConstructActivityStatuses((short)status);
					activityStatusConstraint = "AND ACTIVITY_STATUS IN (" + activityStatusConstraint + ")";
				}

				// Unlike the job-wide count, this one is restricted to one embedded process of the
				// job.
				sqlQuery = "SELECT COUNT(JOB_ID) FROM LIVE_ACTIVITY WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC " + activityStatusConstraint;

				DatabaseCommand dbCmd = db.GetSqlStringCommand(sqlQuery);

				db.AddInParameter(dbCmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
				db.AddInParameter(dbCmd, "@EPC", DbType.Int16, Convert.ToInt16(jobActivityIdentity.EmbeddedProcessCount, CultureInfo.InvariantCulture));

				using (DatabaseReader reader = db.ExecuteReader(dbCmd))
				{
					if (reader.Read())
					{
						count = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryException, ex);
			}

			return count;
		}

		/// <summary>
		/// Gets the number of activities in a specific job and in a specific state except for a particular node Id if spcifed in the parameter jobActivityIdentity.
		/// </summary>
		/// <param name="jobActivityIdentity">The job Id and Node Id</param>
		/// <param name="status">State of the activity</param>
		/// <returns>integer value, the number of activities in the job with the specific status</returns>
		public int GetNumberOfActivitiesInProcessWithStatusExceptNodeId(JobActivityIdentity jobActivityIdentity, LiveActivityStatus status)
		{
			// validations
			ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobActivityIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);

			// activity count
			int count = 0;

			try
			{
				if (jobActivityIdentity.EmbeddedProcessCount < 0)
				{
					throw ExceptionHandler.CreateSystemException(ErrorCode.Exception, null);
				}

				// Instance of database accessor 
				DatabaseAccessor db =
					new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				string sqlQuery = string.Empty;
				// No None check is made here, so the status list is always applied to the query.
				string activityStatusConstraint = this.ConstructActivityStatuses((short)status);

				// NODE_ID != @NodeId excludes that node only within the given embedded process,
				// since EMBEDDED_PROCESS_COUNT is already fixed.
				sqlQuery = "SELECT COUNT(JOB_ID) FROM LIVE_ACTIVITY WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC AND ACTIVITY_STATUS IN (" + activityStatusConstraint + ") AND NODE_ID != @NodeId";

				DatabaseCommand dbCmd = db.GetSqlStringCommand(sqlQuery);

				db.AddInParameter(dbCmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
				db.AddInParameter(dbCmd, "@EPC", DbType.Int16, Convert.ToInt16(jobActivityIdentity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
				db.AddInParameter(dbCmd, "@NodeId", DbType.Int16, Convert.ToInt16(jobActivityIdentity.NodeId, CultureInfo.InvariantCulture));

				using (DatabaseReader reader = db.ExecuteReader(dbCmd))
				{
					if (reader.Read())
					{
						count = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryException, ex);
			}

			return count;
		}

		/// <summary>
		/// Gets the activity identifiers in a specific job and in a specific state.
		/// The activity (adhoc task) instantiated by alert task or manual adhoc will be filtered out. 
		/// </summary>
		/// <param name="jobActivityIdentity">The job identity.</param>
		/// <param name="status">State of the activity</param>
		/// <returns>Live activity identifiers with the specific status.</returns>
		public LiveActivitySummaryCollection GetActivityIdsInJob(JobActivityIdentity jobActivityIdentity, LiveActivityStatus status)
		{
			// validations
			ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobActivityIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);

			// activities info
			LiveActivitySummaryCollection activities = new LiveActivitySummaryCollection();

			try
			{
				// Instance of database accessor 
				DatabaseAccessor db =
					new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				// Status is matched exactly with =, not expanded through
				// ConstructActivityStatuses. All embedded processes of the job are searched.
				string sqlQuery = "SELECT LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT, LIVE_ACTIVITY.NODE_ID, LIVE_ACTIVITY.TYPE " +
                                  "FROM LIVE_ACTIVITY WHERE ACTIVITY_STATUS = @ActivityStatus AND JOB_ID = @JobId " +
                                     "AND TYPE <> @ManualAdhoc AND TYPE<> @AlertTask";

                DatabaseCommand dbCmd = db.GetSqlStringCommand(sqlQuery);
				db.AddInParameter(dbCmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
				db.AddInParameter(dbCmd, "@ActivityStatus", DbType.Int16, Convert.ToInt16(status, CultureInfo.InvariantCulture));
                // Adhoc tasks and alert tasks are excluded by type, so they never appear in the
                // result.
                db.AddInParameter(dbCmd, "@ManualAdhoc", DbType.Int32, Convert.ToInt32(LiveActivityType.AdhocTask, CultureInfo.InvariantCulture));
                db.AddInParameter(dbCmd, "@AlertTask", DbType.Int32, Convert.ToInt32(LiveActivityType.AlertTask, CultureInfo.InvariantCulture)); 

                using (DatabaseReader reader = db.ExecuteReader(dbCmd))
				{
					while (reader.Read())
					{
						LiveActivitySummary liveActivity = new LiveActivitySummary();
						// JOB_ID is not selected, so each summary takes the job id from the
						// argument.
						liveActivity.JobId = jobActivityIdentity.JobId;
						liveActivity.EmbeddedProcessCount = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						liveActivity.NodeId = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						liveActivity.ActivityType = (LiveActivityType)Convert.ToInt32(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						activities.Add(liveActivity);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryException, ex);
			}

			return activities;
		}
    }
}
