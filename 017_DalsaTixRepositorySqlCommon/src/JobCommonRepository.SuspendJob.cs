/*
 * Writes job data to the main SQL Server database: live activity resource rows, job notes, job
 * suspension and job role members. Each method checks its arguments, builds parameterized SQL or
 * calls helpers shared with the rest of the partial class, and turns DbException into the
 * application's own exceptions. Suspending a job is done in steps: it reads the job, updates its
 * status, marks its live activities and then writes a history record. The duplicate-key errors
 * that AddNote and AddRoleMember can hit are handled in different ways: AddNote retries with a new
 * timestamp, while AddRoleMember reports that the record already exists.
 */
#define CODE_ANALYSIS

using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Server;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class JobCommonRepository : BaseRepository ,IJobRepository
	{
		/// <summary>
		/// Inserts one LIVE_ACTIVITY_RESOURCE row for each resource in the collection, all with the
		/// same job, node and embedded process count. The server id comes from
		/// GlobalSettings.ServerId rather than from a parameter, and SUB_NODE_ID and STATUS are
		/// always written as 0. An empty collection inserts nothing.
		/// </summary>
		public void AddLiveActivityResourcesWithServerIds(string jobId, short nodeId, short embeddedProcessCount, ResourceIdentityCollection resourceIdentityCollection)
		{
			ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
			ArgumentValidator.ValidateForNotNull("nodeId", nodeId);
			ArgumentValidator.ValidateForNotNull("embeddedProcessCount", embeddedProcessCount);
			try
			{
				// A null collection is reported as a critical system error, not as an argument
				// validation failure.
				if (resourceIdentityCollection == null)
				{
					throw ExceptionHandler.CreateSystemException(ErrorCode.OOCRITICALERROR, null);
				}
				if (resourceIdentityCollection != null)
				{
					foreach (ResourceIdentity resourceIdentity in resourceIdentityCollection)
					{
                        var dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
						const string addLiveActivityResourceQuery = @"INSERT INTO LIVE_ACTIVITY_RESOURCE (JOB_ID, EMBEDDED_PROCESS_COUNT, NODE_ID, RESOURCE_ID, SERVER_ID,
																	  SUB_NODE_ID,
																	  STATUS) VALUES
																	  (@JobId,@embeddedProcessCount,@nodeId,@resourceId,@severId, 0, 0)";
						DatabaseCommand addLiveActivityResourceCommand = dbAccessor.GetSqlStringCommand(addLiveActivityResourceQuery);
						// String ids are turned into bytes by BinaryConverter because the id
						// columns are bound as DbType.Binary.
						dbAccessor.AddInParameter(addLiveActivityResourceCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
						dbAccessor.AddInParameter(addLiveActivityResourceCommand, "@embeddedProcessCount", DbType.Int16, Convert.ToInt16(embeddedProcessCount, CultureInfo.InvariantCulture));
						dbAccessor.AddInParameter(addLiveActivityResourceCommand, "@nodeId", DbType.Int16, Convert.ToInt16(nodeId, CultureInfo.InvariantCulture));
						dbAccessor.AddInParameter(addLiveActivityResourceCommand, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
						dbAccessor.AddInParameter(addLiveActivityResourceCommand, "@severId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));
						dbAccessor.ExecuteNonQuery(addLiveActivityResourceCommand);
					}
				}
			}
			catch (DbException e)
			{
				// Any database failure in any insert is rethrown as a system exception that wraps
				// the original DbException.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBENDECEXCEPTION, e);
			}
		}

		/// <summary>
		/// Adds a Note to the Job
		/// </summary>
        /// <param name="liveJob">To decide the table - job_Note or Live_Job_Note</param>
        public void AddNote(JobNote jobNote, bool liveJob)
		{
			ArgumentValidator.ValidateForNotNull("jobNote", jobNote);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("NoteTypeId", jobNote.NoteTypeId);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", jobNote.ResourceId);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobNote.JobId);


			// NoteTypeId was already checked above, so this branch only runs if that validator
			// lets an empty value through.
			if (string.IsNullOrEmpty(jobNote.NoteTypeId))
			{
				throw ExceptionHandler.CreateUserException(ErrorCode.NULLNOTETYPEID, null);
			}

			NoteType noteType = new NoteType();
			noteType.Id = jobNote.NoteTypeId;

			// The timestamp is taken once, before the loop, and changes only when a retry moves it
			// forward.
			DateTime date = DateTime.Now;
			bool insertRetry = true;
			// Makes at most ApplicationSettings.DatabaseRetryCount attempts, and stops as soon as
			// one insert succeeds.
			for (int i = 0; insertRetry && i < ApplicationSettings.DatabaseRetryCount; i++)
			{
				// The note is stamped again on each attempt, so a retry sends the shifted time.
				// For example, 10:00:00.123 becomes 10:00:00.124 after one primary key clash.
				jobNote.CreationDate = date;
				// DateTime.Millisecond is always between 0 and 999, so it fits in an Int16.
				jobNote.CreationDateInMilliseconds = Convert.ToInt16(date.Millisecond);

				try
				{
                    InternalAddNote(jobNote, liveJob, noteType);
					insertRetry = false;
				}
				catch (DbException dbExp)
				{
                    // A primary key violation means another note already has this timestamp. Any
                    // other database error ends the loop at once with a system exception.
                    if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbExp,DatabaseType.SqlServer))
					{
						//Retry the transaction after adding a millisecond to stamp the record with the next unique datetime.
						date = date.AddMilliseconds(1);
					}
					else
					{
						throw ExceptionHandler.CreateSystemException(ErrorCode.DBENDECEXCEPTION, dbExp);
					}
				}
			}
		}

		/// <summary>
		/// Returns activities that are suspended
		/// </summary>
		public LiveActivityCollection SuspendJob(JobFilter jobFilter, ResourceIdentity resourceIdentity)
		{
			// ReadJob runs outside the try, so any DbException it throws is not translated by this
			// method's handler.
			ArgumentValidator.ValidateForNotNull("jobFilter", jobFilter);
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

			LiveActivityCollection suspendedActivities = null;

			Job job = ReadJob(jobFilter, false);
			JobStatus jobStatus = job.Status;

			JobHistory history = new JobHistory();

			JobIdentity jobIdentity = new JobIdentity();
			jobIdentity.Id = jobFilter.Id;

			// Suspending a job records no cost, so 0 is passed to the status update.
			double cost = 0;

			try
			{
				// Only a job whose status is not in this list is suspended. A job that is already
				// Suspended falls through all three branches and the method returns null without
				// changing anything. A Completed job throws a user exception. Every other status
				// in the list throws a system exception.
				if (!(jobStatus.Equals(JobStatus.Paused) ||
					jobStatus.Equals(JobStatus.Suspended) ||
					jobStatus.Equals(JobStatus.Interrupted) ||
					jobStatus.Equals(JobStatus.Retained) ||
					jobStatus.Equals(JobStatus.Destroyed) ||
					jobStatus.Equals(JobStatus.Destroying) ||
					jobStatus.Equals(JobStatus.Sleeping) ||
					jobStatus.Equals(JobStatus.Completed) ||
					jobStatus.Equals(JobStatus.Exception) ||
					jobStatus.Equals(JobStatus.Failed) ||
					jobStatus.Equals(JobStatus.Scheduled) ||
					jobStatus.Equals(JobStatus.Terminating)))
				{
					//Update JOB_INSTANCE
					if (UpdateJobStatus(jobIdentity, JobStatus.Suspended, cost, jobFilter.SuspendReason, false) <= 0)
					{
						// If no rows were updated, the job instance was not changed, so the method
						// stops before it touches activities or history.
						throw ExceptionHandler.CreateSystemException(ErrorCode.GENERATENIDCALLBACKERROR, null);
					}

					// mark all as suspended
					suspendedActivities = activityCommonRepository.ChangeStatusOfActivitiesInJob(jobIdentity, LiveActivityStatus.Suspended);

					// A job with no live activities to mark is reported to the user as an error,
					// and no history record is written.
					if (suspendedActivities == null || (suspendedActivities != null && suspendedActivities.Count == 0))
					{
						// no active tasks?
						throw ExceptionHandler.CreateUserException(ErrorCode.NOLIVEACTIVITIES, null);
					}

					//Update JOB_HISTORY
					history.JobId = job.Id;
					// The history entry records only the suspension event, so every time, cost and
					// node field is zero or empty. The resource that asked for the suspension is
					// recorded in it.
					history.Cost = 0;
					history.TimeSpentInSeconds = 0;
					history.WorkingTimeSpentInSeconds = 0;
					history.TimePendingInSeconds = 0;
					history.WorkingTimePendingInSeconds = 0;
					history.NodeIdAfterDecision = 0;
					history.StartedSubJobId = string.Empty;
					history.Status = JobHistoryStatus.Suspended;
					history.TargetTimeInSeconds = 0;
					history.Resource = new ResourceIdentity();
					history.Resource.Id = resourceIdentity.Id;
					history.Process = job.ProcessIdentity;
					history.NodeType = (short)0;
					history.ChangeSetTime(null);
					// This fixed node name is stored as the label of the suspension entry in the
					// history.
					history.NodeName = "Job Suspended";

					HistoryAddItemToDB(history);
				}
				else if (jobStatus == JobStatus.Completed)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.JOBALREADYSUSPENDED, null);
				}
				else if (jobStatus != JobStatus.Suspended)
				{
					throw ExceptionHandler.CreateSystemException(ErrorCode.GENERATENIDCALLBACKERROR, null);
				}
			}
			catch (DbException dbExp)
			{
                // A unique constraint violation from any of the updates above is reported to the
                // user as an existing record. Any other database error becomes a system exception.
                if (DatabaseAccessor.IsUniqueConstraintError(dbExp,DatabaseType.SqlServer))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.RECORDEXISTS, dbExp);
				}
				else
				{
					throw ExceptionHandler.CreateSystemException(ErrorCode.DBENDECEXCEPTION, dbExp);
				}
			}

			// Holds the activities that were marked Suspended, or null if the job was already
			// Suspended.
			return suspendedActivities;
		}

		/// <summary>
		/// Add the job role 
		/// </summary>
		/// <param name="role">role identity</param>
		/// <param name="jobId">job id</param>
		/// <param name="associatedResourceId">resource id</param>
		public void AddRoleMember(RoleIdentity role, string jobId, string associatedResourceId)
		{
			// The role must be valid for the job and the resource must be a valid worker before
			// anything is inserted. Either failure is a user error.
			ArgumentValidator.ValidateForNotNull("Role identity", role);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("job id", jobId);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("resource id", associatedResourceId);

			try
			{
				if (!IsValidRole(jobId, role))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.INVALIDJOBROLERELATION, null);
				}

				if (!IsValidWorkerResource(associatedResourceId))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.INVALIDWORKERRESOURCE, null);
				}

                // Adds the resource as a member of the role's group, with the INTERNAL flag set.
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				const string insertQry = @"INSERT INTO GROUP_MEMBERS (GROUP_RESOURCE_ID,MEMBER_RESOURCE_ID,INTERNAL)
												 VALUES(@RoleId,@ResourceId,@Internal)";
				DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(insertQry);
				dbAccessor.AddInParameter(cmd, "@RoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(role.Id));
				dbAccessor.AddInParameter(cmd, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(associatedResourceId));
				dbAccessor.AddInParameter(cmd, "@Internal", DbType.Int16, true);
				dbAccessor.ExecuteNonQuery(cmd);
			}
			catch (DbException dbExp)
			{
                // A unique or primary key violation means the resource is already a member, so it
                // is reported as RECORDEXISTS. Database errors from the validity checks above are
                // also caught here, because those checks run inside the same try.
                if (DatabaseAccessor.IsUniqueConstraintError(dbExp,DatabaseType.SqlServer) || DatabaseAccessor.IsPrimaryKeyConstraintError(dbExp,DatabaseType.SqlServer))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.RECORDEXISTS, dbExp);
				}
				else
				{
					throw ExceptionHandler.CreateSystemException(ErrorCode.DBENDECEXCEPTION, dbExp);
				}
			}
		}
	}
}
