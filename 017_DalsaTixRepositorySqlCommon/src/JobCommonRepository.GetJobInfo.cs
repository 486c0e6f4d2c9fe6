/*
 * Reads job history, milestone, summary and status records from a SQL Server main database and,
 * for finished jobs, from an archive database, and maps the rows into model objects. Each method
 * builds its own DatabaseAccessor from the MainDBConnectionString or ArchiveDBConnectionString
 * property, sends parameterized SQL, and converts binary job and process ids to strings and back
 * through BinaryConverter. Several methods query the main database first and go to the archive
 * only when the main query finds nothing, so a job's live record takes precedence over its
 * archived one. Reader columns are read by ordinal position, so every mapping depends on the order
 * of its SELECT list. Most methods wrap a DbException as a system exception with
 * ErrorCode.CommDBCouldNotExecuteSQL. No state is kept between calls apart from the two connection
 * string properties.
 */
#pragma warning disable CS0108, CS1591
#define CODE_ANALYSIS

namespace DalsaTix.Repository.SqlCommon
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Common;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.ServiceModel;
	using System.Xml.Serialization;
	using Agility.Common.Validation;
	using DalsaTix.Common;
	using DalsaTix.Common.Database;
	using DalsaTix.Common.ErrorHandling;
	using DalsaTix.Common.Utilities;
	using DalsaTix.Core.Model;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Events;
	using DalsaTix.Core.Model.Interfaces.Repository;
	using DalsaTix.Core.Model.Jobs;
	using DalsaTix.Core.Model.Nodes;
	using DalsaTix.Core.Model.Processes;
	using DalsaTix.Core.Model.Resources;
	using DalsaTix.Core.Model.Security;
	using DalsaTix.Core.Model.Variables;
	using DalsaTix.Integration.Common;
	using DalsaTix.Integration.Model;

	public partial class JobCommonRepository : BaseRepository, IJobRepository
	{
		/// <summary>
		/// Gets the job variable history.
		/// </summary>
		/// <param name="jobNodeIdentity">The job node identity.</param>
		/// <param name="resourceIdentity">The resource identity.</param>
		/// <param name="jobVariableHistoryFilter">The job variable history filter.</param>
		/// <returns></returns>
		public JobVariableHistoryCollection GetJobVariableHistory(JobNodeIdentity jobNodeIdentity, ResourceIdentity resourceIdentity, JobVariableHistoryFilter jobVariableHistoryFilter)
		{
			// Starts as an empty collection, so callers get an empty collection rather than null
			// when the job's process details cannot be found.
			JobVariableHistoryCollection jobVariableHistoryCollection = new JobVariableHistoryCollection();
			ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobNodeIdentity);
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
			ArgumentValidator.ValidateNumberForNegative("NodeId", jobNodeIdentity.NodeId);
			ArgumentValidator.ValidateNumberForNegative("EmbeddedProcessCount", jobNodeIdentity.EmbeddedProcessCount);
			// A null filter is accepted and passed on as is. PerformedDate is checked only when
			// the filter asks for it through UsePerformDate.
			if (jobVariableHistoryFilter != null)
			{
				if (jobVariableHistoryFilter.UsePerformDate == true)
				{
					ArgumentValidator.ValidateForNotNull("performedDate", jobVariableHistoryFilter.PerformedDate);
				}
			}
			// The same job id goes into both a JobIdentity, used to look up the job's process,
			// status and version, and a JobFilter, used for the view-access call.
			JobIdentity jobIdentity = new JobIdentity();
			JobFilter jobFilter = new JobFilter();
			jobFilter.Id = jobNodeIdentity.JobId;
			jobIdentity.Id = jobNodeIdentity.JobId;
			JobFilter processIdForJob = this.GetProcessIdStatusAndVersionForJob(jobIdentity);
			// When no process details come back for the job, no query runs and the empty
			// collection from above is returned.
			if (processIdForJob != null)
			{
				// Called before either database is queried. Its return value is not used here.
				this.GetJobViewAccess(jobFilter, resourceIdentity, false);
				try
				{
					DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
					// The final false goes with the main database accessor; the archive query
					// below passes true with the archive accessor.
					DatabaseCommand sqlForJobVariableHistory = this.ConstructSqlForJobVariableHistory(jobVariableHistoryFilter, databaseAccessor, jobNodeIdentity, false);
					jobVariableHistoryCollection = this.GetJobVariableHistoryInternal(jobNodeIdentity, jobVariableHistoryFilter, processIdForJob, sqlForJobVariableHistory, databaseAccessor);
					// The archive is queried only when the main database returns nothing and the
					// job is Completed or Cancelled. A job in any other status with no live
					// history returns the empty or null result from the main query.
					if (jobVariableHistoryCollection == null || jobVariableHistoryCollection.Count == 0)
					{
						if (processIdForJob.JobStatus == JobStatus.Completed || processIdForJob.JobStatus == JobStatus.Cancelled)
						{
							databaseAccessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);
							sqlForJobVariableHistory = this.ConstructSqlForJobVariableHistory(jobVariableHistoryFilter, databaseAccessor, jobNodeIdentity, true);
							jobVariableHistoryCollection = this.GetJobVariableHistoryInternal(jobNodeIdentity, jobVariableHistoryFilter, processIdForJob, sqlForJobVariableHistory, databaseAccessor);
						}
					}
				}
				catch (System.Data.Common.DbException dbEx)
				{
					// Only database errors are wrapped. Argument validation errors raised above
					// propagate unchanged.
					throw ExceptionHandler.CreateSystemException(ErrorCode.CommDBCouldNotExecuteSQL, dbEx);
				}
			}
			return jobVariableHistoryCollection;
		}

		#region IJobRepository methods

		/// <summary>
		/// Gets the no of times decision path executed.
		/// </summary>
		/// <param name="originJobNodeIdentity">The originJobNodeIdentity</param>
		/// <param name="destinationJobNodeIdentity">The destinationJobNodeIdentity</param>
		/// <returns></returns>
		public int GetNoOfTimesDecisionPathExecuted(JobNodeIdentity originJobNodeIdentity, JobNodeIdentity destinationJobNodeIdentity)
		{
			// Only the destination's NodeId is used below. Its JobId and EmbeddedProcessCount are
			// not compared with the origin's.
			ArgumentValidator.ValidateForNotNull("jobNodeIdentity", originJobNodeIdentity);
			ArgumentValidator.ValidateForNotNull("jobNodeIdentity", destinationJobNodeIdentity);
			int numberOfTimesDecisionPathExecuted = 0;
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				// COUNT returns exactly one row even when nothing matches. Only history rows whose
				// PERFORMED value is one of the three statuses bound below are counted. Example:
				// three such rows for node 5 in embedded process 0 with NODE_ID_AFTER_DECISION = 7
				// give 3 for origin node 5 and destination node 7.
				string sqlString = @"SELECT COUNT(JOB_ID) FROM JOB_HISTORY WHERE JOB_ID = @JobId 
						        AND EMBEDDED_PROCESS_COUNT = @EmbeddedProcessCount 
						        AND NODE_ID = @NodeId 
						        AND NODE_ID_AFTER_DECISION = @NodeIdAfterDecision 
						        AND (PERFORMED = @JobHistoryPerformed OR PERFORMED = @JobHistoryComplete 
                                     OR PERFORMED = @JobHistoryReadyForEvaluation)";
				DatabaseCommand dbcmd = databaseAccessor.GetSqlStringCommand(sqlString);
				// The string job id is converted to bytes because JOB_ID is matched as a binary
				// column.
				databaseAccessor.AddInParameter(dbcmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(originJobNodeIdentity.JobId));
				databaseAccessor.AddInParameter(dbcmd, "@EmbeddedProcessCount", DbType.Int16, originJobNodeIdentity.EmbeddedProcessCount);
				databaseAccessor.AddInParameter(dbcmd, "@NodeId", DbType.Int16, originJobNodeIdentity.NodeId);
				databaseAccessor.AddInParameter(dbcmd, "@NodeIdAfterDecision", DbType.Int16, destinationJobNodeIdentity.NodeId);
				// Each status is bound as its own Int16 parameter to match the three OR conditions
				// in the query.
				databaseAccessor.AddInParameter(dbcmd, "@JobHistoryPerformed", DbType.Int16, JobHistoryStatus.Performed);
				databaseAccessor.AddInParameter(dbcmd, "@JobHistoryComplete", DbType.Int16, JobHistoryStatus.JobComplete);
				databaseAccessor.AddInParameter(dbcmd, "@JobHistoryReadyForEvaluation", DbType.Int16, JobHistoryStatus.ActivityReadyForEvaluation);
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbcmd))
				{
					if (reader.Read())
					{
						// If no row is read, the result stays 0, which is also what the count
						// gives when nothing matches.
						numberOfTimesDecisionPathExecuted = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
				return numberOfTimesDecisionPathExecuted;
			}
			catch (DbException dbEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.CommDBCouldNotExecuteSQL, dbEx);
			}
		}

		/// <summary>
		/// Determines whether [is item in job history] [the specified job node identity].
		/// </summary>
		/// <param name="jobNodeIdentity">The job node identity.</param>
		/// <returns>
		///   <c>true</c> if [is item in job history] [the specified job node identity]; otherwise, <c>false</c>.
		/// </returns>
		public bool IsItemInJobHistory(JobNodeIdentity jobNodeIdentity)
		{
			// The matching conditions are the same as in the decision-path count above, except
			// that the node the decision led to is not checked.
			ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobNodeIdentity);
			bool jobHistoryExists = false;
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				// The existence check needs only one matching row, so the selected column is never
				// read.
				string sqlString = @"SELECT JOB_ID FROM JOB_HISTORY WHERE JOB_ID = @JobId 
						AND EMBEDDED_PROCESS_COUNT = @EmbeddedProcessCount
						AND NODE_ID = @NodeId
						AND (PERFORMED = @JobHistoryPerformed OR PERFORMED = @JobHistoryComplete OR PERFORMED = @JobHistoryReadyForEvaluation)";
				DatabaseCommand dbcmd = databaseAccessor.GetSqlStringCommand(sqlString);
				databaseAccessor.AddInParameter(dbcmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobNodeIdentity.JobId));
				databaseAccessor.AddInParameter(dbcmd, "@EmbeddedProcessCount", DbType.Int16, jobNodeIdentity.EmbeddedProcessCount);
				databaseAccessor.AddInParameter(dbcmd, "@NodeId", DbType.Int16, jobNodeIdentity.NodeId);
				databaseAccessor.AddInParameter(dbcmd, "@JobHistoryPerformed", DbType.Int16, JobHistoryStatus.Performed);
				databaseAccessor.AddInParameter(dbcmd, "@JobHistoryComplete", DbType.Int16, JobHistoryStatus.JobComplete);
				databaseAccessor.AddInParameter(dbcmd, "@JobHistoryReadyForEvaluation", DbType.Int16, JobHistoryStatus.ActivityReadyForEvaluation);
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbcmd))
				{
					// One successful Read is enough to return true. Any further matching rows are
					// ignored.
					if (reader.Read())
					{
						jobHistoryExists = true;
					}
				}
				return jobHistoryExists;
			}
			catch (DbException dbEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.CommDBCouldNotExecuteSQL, dbEx);
			}
		}

		/// <summary>
		/// Gets the list all of the milestones in a single job and its embedded jobs based on the Job ID.
		/// </summary>
		/// <param name="jobId">The job ID.</param>
		/// <param name="callerResID">The res Id of the caller proceess.</param>
		/// <returns></returns>
		public JobMilestoneCollection ExtractMilestones(string jobId, string callerResID)
		{
			// A null result from the first extraction is returned as null. Only a non-null, empty
			// result triggers the second extraction.
			JobMilestoneCollection milestoneCollection = new JobMilestoneCollection();
			try
			{
				// Validation runs inside the try, but its exceptions are not DbException, so they
				// pass through the catch unchanged.
				ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("callerResID", callerResID);
				// The first call passes true for both flags. If it finds no milestones, the second
				// call repeats the extraction with both flags false.
				milestoneCollection = this.InternalExtractMilestones(jobId, true, callerResID, true);
				if (milestoneCollection != null && milestoneCollection.Count <= 0)
				{
					milestoneCollection = this.InternalExtractMilestones(jobId, false, callerResID, false);
				}
			}
			catch (System.Data.Common.DbException dbEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.CommDBCouldNotExecuteSQL, dbEx);
			}
			return milestoneCollection;
		}

		/// <summary>
		/// Gets the updated milestones based on the lastUpdatedDateTime.
		/// </summary>
		/// <param name="lastUpdatedDateTime">defines the lastUpdatedDateTime from where the milestone will be fetched.</param>
		/// <param name="databaseConnectionType">defines whether active DB or Archived Db will be hit to fetch the records.</param>
		/// <returns>JobMilestoneCollection</returns>
		public JobMilestoneCollection GetUpdatedMilestones(DateTime lastUpdatedDateTime, DatabaseConnectionType databaseConnectionType)
		{
			// When databaseConnectionType is none of Live, Archive or LiveAndArchive, neither
			// block runs and an empty collection is returned.
			string databaseCommand = string.Empty;
			JobMilestoneCollection updatedMilestoneCollection = new JobMilestoneCollection();
			try
			{
				// With LiveAndArchive, live rows are added first and archive rows are appended
				// after them. Each block is ordered by LAST_UPDATED_DATE_TIME, but the combined
				// list is not sorted again.
				if (databaseConnectionType == DatabaseConnectionType.Live || databaseConnectionType == DatabaseConnectionType.LiveAndArchive)
				{
					DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
					// NOLOCK reads without waiting on locks held by concurrent writers. The
					// comparison is strictly greater than, so a milestone stamped exactly at
					// lastUpdatedDateTime is excluded. Passing the latest timestamp from one
					// result into the next call therefore does not return that row again.
					databaseCommand = @"SELECT JOB_MILESTONES.JOB_ID,
							JOB_MILESTONES.MILESTONE,
							JOB_MILESTONES.LAST_UPDATED_DATE_TIME,
							JOB.TYPE,
							JOB.ROOT_JOB_ID,
							ASSOCIATED_CASE_ID,
							JOB_MILESTONES.TARGET_FINISH_TIME,
							JOB_MILESTONES.ACTUAL_DATE_TIME, JOB.PROCESS_ID, JOB.VERSION FROM
							JOB_MILESTONES WITH (NOLOCK) , JOB WITH (NOLOCK) 
							WHERE JOB_MILESTONES.JOB_ID = JOB.JOB_ID AND
				JOB_MILESTONES.LAST_UPDATED_DATE_TIME > @lastUpdatedDateTime ORDER BY JOB_MILESTONES.LAST_UPDATED_DATE_TIME";
					DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(databaseCommand);
					databaseAccessor.AddInParameter(dbCommand, "@lastUpdatedDateTime", DbType.DateTime, lastUpdatedDateTime);
					using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
					{
						while (reader.Read())
						{
							JobMilestone jobMilestone = new JobMilestone();
							// Ordinals follow the SELECT list: 0 job id, 1 milestone name, 2 last
							// update, 6 target finish, 7 actual date, 8 process id, 9 version.
							// Columns 3 to 5 are selected but not mapped here.
							jobMilestone.JobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
							jobMilestone.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
							jobMilestone.LastUpdatedDateTime = Convert.ToDateTime(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
							jobMilestone.TargetFinishTime = Convert.ToDateTime(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
							// ActualDate is set only when the column has a value. Otherwise it
							// keeps the JobMilestone default.
							if (reader.GetColumnValue(7) != DBNull.Value)
							{
								jobMilestone.ActualDate = Convert.ToDateTime(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
							}
							jobMilestone.ProcessIdentity = new Core.Model.Processes.ProcessIdentity();
							jobMilestone.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(8));
							jobMilestone.ProcessIdentity.Version = Convert.ToDouble(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
							updatedMilestoneCollection.Add(jobMilestone);
						}
					}
				}

				if (databaseConnectionType == DatabaseConnectionType.Archive || databaseConnectionType == DatabaseConnectionType.LiveAndArchive)
				{
					// The archive query uses the FINISHED_ tables and the same column order, so
					// its mapping matches the live block column for column.
					DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);
					databaseCommand = @"SELECT FINISHED_JOB_MILESTONES.JOB_ID,
							FINISHED_JOB_MILESTONES.MILESTONE,
							FINISHED_JOB_MILESTONES.LAST_UPDATED_DATE_TIME,
							FINISHED_JOB.TYPE,
							FINISHED_JOB.ROOT_JOB_ID,
							ASSOCIATED_CASE_ID,
							FINISHED_JOB_MILESTONES.TARGET_FINISH_TIME,
							FINISHED_JOB_MILESTONES.ACTUAL_DATE_TIME,
                            FINISHED_JOB.PROCESS_ID, FINISHED_JOB.VERSION
							FROM FINISHED_JOB_MILESTONES WITH (NOLOCK) , FINISHED_JOB WITH (NOLOCK) 
							WHERE FINISHED_JOB_MILESTONES.JOB_ID = FINISHED_JOB.JOB_ID AND
				FINISHED_JOB_MILESTONES.LAST_UPDATED_DATE_TIME > @lastUpdatedDateTime ORDER BY FINISHED_JOB_MILESTONES.LAST_UPDATED_DATE_TIME";
					// A new command is built against the archive accessor. The live command above
					// was created on a different connection string.
					DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(databaseCommand);
					databaseAccessor.AddInParameter(dbCommand, "@lastUpdatedDateTime", DbType.DateTime, lastUpdatedDateTime);
					using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
					{
						while (reader.Read())
						{
							JobMilestone jobMilestone = new JobMilestone();
							jobMilestone.JobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
							jobMilestone.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
							jobMilestone.LastUpdatedDateTime = Convert.ToDateTime(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
							jobMilestone.TargetFinishTime = Convert.ToDateTime(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
							if (reader.GetColumnValue(7) != DBNull.Value)
							{
								jobMilestone.ActualDate = Convert.ToDateTime(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
							}
							jobMilestone.ProcessIdentity = new Core.Model.Processes.ProcessIdentity();
							jobMilestone.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(8));
							jobMilestone.ProcessIdentity.Version = Convert.ToDouble(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
							updatedMilestoneCollection.Add(jobMilestone);
						}
					}
				}
			}
			catch (DbException dbEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.CommDBCouldNotExecuteSQL, dbEx);
			}
			return updatedMilestoneCollection;
		}

		/// <summary>
		/// Gets the job information.
		/// </summary>
		/// <param name="jobId">The job id.</param>
		/// <returns></returns>
		public JobSummary GetJobInformation(string jobId)
		{
			// Remains null when the job id is found in neither database, and null is returned in
			// that case.
			JobSummary jobSummary = null;
			DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
			// The live query selects nine columns. The archive query below selects seven, in a
			// different order, so the two mapping blocks use different ordinals.
			string sqlString = @"SELECT JOB.PROCESS_ID , JOB.VERSION, JOB.PROCESS_NAME, JOB.JOB_STATUS, JOB.SKIN_ID, JOB.EMBEDDED_PROCESS_COUNT, JOB.TEST_DEBUG_MODE, JOB.EXPECTED_FINISH_TIME, ROOT_JOB_ID
                            FROM JOB WITH (NOLOCK) WHERE JOB_ID = @JobId";
			DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlString.ToString());
			databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
			using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
			{
				// Each row read replaces jobSummary, so if several rows matched, the last one
				// would be returned.
				while (reader.Read())
				{
					jobSummary = new JobSummary();
					jobSummary.ParentProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
					jobSummary.ParentProcessVersion = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
					jobSummary.ProcessName = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
					// The stored Int16 status code is cast straight to the JobStatus enum.
					jobSummary.JobStatus = (JobStatus)Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
					if (!reader.IsDBNull(4))
					{
						jobSummary.SkinId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
					}
					jobSummary.EmbeddedProcessCount = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
					if (!reader.IsDBNull(6))
					{
						jobSummary.TestDebugMode = (TestDebugMode)Convert.ToInt16(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
					}
					jobSummary.DueDate = Convert.ToDateTime(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
					jobSummary.RootJobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(8));
					// IsLive records which database supplied the summary, true for the main JOB
					// table and false for FINISHED_JOB.
					jobSummary.IsLive = true;
				}
			}
			// The archive is tried only when the main database returned no row.
			if (jobSummary == null)
			{
				databaseAccessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);
				// FINISHED_JOB supplies ASSOCIATED_CASE_ID but no embedded process count,
				// test/debug mode or expected finish time, so those properties stay at their
				// defaults for archived jobs.
				sqlString = "SELECT PROCESS_ID , VERSION, PROCESS_NAME, JOB_STATUS, SKIN_ID, ASSOCIATED_CASE_ID,ROOT_JOB_ID FROM FINISHED_JOB WITH (NOLOCK) WHERE JOB_ID = @JobId";
				dbCommand = databaseAccessor.GetSqlStringCommand(sqlString.ToString());
				databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
				{
					while (reader.Read())
					{
						jobSummary = new JobSummary();
						jobSummary.ParentProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						jobSummary.ParentProcessVersion = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						jobSummary.ProcessName = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						jobSummary.JobStatus = (JobStatus)Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
						if (!reader.IsDBNull(4))
						{
							jobSummary.SkinId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
						}
						if (!reader.IsDBNull(5))
						{
							jobSummary.AssociatedCaseId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));
						}
						// Column 6 here is ROOT_JOB_ID. In the live query above, ROOT_JOB_ID is
						// column 8.
						jobSummary.RootJobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(6));
						jobSummary.IsLive = false;
					}
				}
			}
			return jobSummary;
		}

		/// <summary>
		/// To get the job info
		/// </summary>
		/// <param name="jobId">The ID of the job</param>
		/// <param name="useLiveAndArchiveDB">Boolean flag to get read the records from live and archive DB or not</param>
		/// <returns>JobSummary</returns>
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
		public JobSummary GetJobInfo(string jobId, bool isMapDelete = false, bool useLiveAndArchiveDB = true)
		{
			// Holds the JobSummary being built for the job, despite its name. It stays null until
			// a row is found.
			JobSummary jobStatus = null;
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				// No NOLOCK hint is used here, unlike the milestone and job information queries.
				string sqlString = @"SELECT JOB_STATUS, TYPE, ASSOCIATED_CASE_ID, SKIN_ID, TEST_DEBUG_MODE FROM JOB WHERE JOB_ID = @JobId";
				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlString.ToString());
				databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
				{
					// Only the first matching row is mapped.
					if (reader.Read())
					{
						jobStatus = new JobSummary();
						if (!reader.IsDBNull(2))
						{
							jobStatus.AssociatedCaseId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
						}
						// TYPE and JOB_STATUS are stored as Int16 codes and cast directly to their
						// enums.
						jobStatus.JobType = (JobType)Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						jobStatus.JobStatus = (JobStatus)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						if (!reader.IsDBNull(3))
						{
							jobStatus.SkinId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
						}
						jobStatus.IsLive = true;
						if (!reader.IsDBNull(4))
						{
							jobStatus.TestDebugMode = (TestDebugMode)Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
						}
					}
				}
				// With useLiveAndArchiveDB false, the archive is never consulted, and a job that
				// is missing from the main database is handled by the check further down.
				if (jobStatus == null && useLiveAndArchiveDB)
				{
					databaseAccessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);
					// The archive query has no TEST_DEBUG_MODE column, so TestDebugMode stays at
					// its default for archived jobs.
					sqlString = "SELECT JOB_STATUS, TYPE, ASSOCIATED_CASE_ID, SKIN_ID FROM FINISHED_JOB WHERE JOB_ID = @JobId";
					dbCommand = databaseAccessor.GetSqlStringCommand(sqlString.ToString());
					databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
					using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
					{
						if (reader.Read())
						{
							jobStatus = new JobSummary();
							if (!reader.IsDBNull(2))
							{
								jobStatus.AssociatedCaseId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
							}
							jobStatus.JobType = (JobType)Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
							jobStatus.JobStatus = (JobStatus)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
							if (!reader.IsDBNull(3))
							{
								jobStatus.SkinId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
							}
							jobStatus.IsLive = false;
						}
						else if(!isMapDelete)
						{
							throw ExceptionHandler.CreateUserException(ErrorCode.JobObjNotExists, null);
						}
					}
				}
				// Covers the case where the archive lookup was skipped. After a failed archive
				// lookup, the exception above has already been thrown unless isMapDelete is true.
				if (jobStatus == null && !isMapDelete)
				{
					// This user exception is not a DbException, so it leaves the method unchanged
					// instead of being wrapped by the catch below.
					throw ExceptionHandler.CreateUserException(ErrorCode.JobObjNotExists, null);
				}
			}
			catch (DbException dbEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.CommDBCouldNotExecuteSQL, dbEx);
			}
			return jobStatus;
		}

		/// <summary>
		/// Gets the list of Job Ids based on the job.
		/// </summary>
		/// <param name="jobStatus">The status of the job.</param>
		/// <returns>List of JobIdentity</returns>
		public JobIdentityCollection GetJobIDListWithStatus(JobStatus jobStatus)
		{
			JobIdentityCollection jobIdCollection = new JobIdentityCollection();
			try
			{
				ArgumentValidator.ValidateForNotNull("jobStatus", jobStatus);
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				string sqlString = "SELECT JOB_ID FROM JOB WHERE JOB_STATUS = @jobStatus";
				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlString);
				// The enum is passed as its Int16 value to match the JOB_STATUS column type.
				databaseAccessor.AddInParameter(dbCommand, "@jobStatus", DbType.Int16, (short)jobStatus);
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
				{
					// Only the main JOB table is searched, so jobs that exist only in the archive
					// are never listed. When nothing matches, the result is an empty collection.
					while (reader.Read())
					{
						JobIdentity jobIdentity = new JobIdentity();
						// The binary JOB_ID is converted back to the string form that the other
						// methods accept as a job id.
						jobIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						jobIdCollection.Add(jobIdentity);
					}
				}
			}
			catch (DbException dbEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.CommDBCouldNotExecuteSQL, dbEx);
			}
			return jobIdCollection;
		}
		#endregion
	}
}
