/*
 * Changes stored job data through SQL Server commands: job priority, expected cost in the archive,
 * job activation, notes, map version association, milestone target times and status transitions.
 * Each public method validates its arguments first. It then either builds parameterized statements
 * on a new DatabaseAccessor for the main or archive connection string, or hands the work to other
 * members of the partial class and to the activity and process repositories. String identifiers
 * are turned into binary parameters with BinaryConverter. DbException is rewrapped as a DB_Generic
 * system exception, while user exceptions for missing rows or invalid states reach the caller
 * unchanged, except in UpdateFinishedJobsExpectedCost, which wraps any exception thrown inside its
 * try.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;

namespace DalsaTix.Repository.SqlCommon
{
	public partial class JobCommonRepository : BaseRepository, IJobRepository
	{
		#region ProcessRepository methods

		/// <summary>
		/// Updates priority of a job.
		/// </summary>
		/// <param name="jobIdentity">The job identity.</param>
		/// <param name="sessionId">The session identifier.</param>
		/// <param name="jobPriority">The priority of the job.</param>
		public void UpdateJobPriority(JobIdentity jobIdentity, short jobPriority, string sessionId)
		{
			// These checks run before anything touches the database, so an invalid argument fails
			// with no read or write.
			ArgumentValidator.ValidateForNotNull("job", jobIdentity);
			ArgumentValidator.ValidateJobPriority("jobPriority", jobPriority);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
			// The filter selects the job by id in the live database and is passed to ReadJob to
			// load its current status; tempStatus starts as Ready but is overwritten before it is
			// used.
			JobFilter tempJobFilter = new JobFilter();
			tempJobFilter.Id = jobIdentity.Id;
			tempJobFilter.DatabaseConnectionType = DatabaseConnectionType.Live;
			JobStatus tempStatus = JobStatus.Ready;
			try
			{
				// A priority outside 1 to 100 skips the whole block, and the method returns
				// normally with nothing read or written; for example, 150 does nothing and 50
				// proceeds.
				if (jobPriority >= 1 && jobPriority <= 100)
				{
					Job job = this.ReadJob(tempJobFilter, false);
					// A null result means no live job has this id, and it is reported as
					// JobDoesNotExist.
					if (null == job)
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.JobDoesNotExist, null);
					}
					tempStatus = job.Status;
					// Priority may change only while the job is in none of these five states; for
					// example, a Ready job passes, and a Completed job raises
					// JobIsNotInValidStatus with its status passed as an argument.
					if (tempStatus == JobStatus.InProgress || tempStatus == JobStatus.Enabled || tempStatus == JobStatus.InProgressScheduled || tempStatus == JobStatus.Completed || tempStatus == JobStatus.CompletedScheduled)
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.JobIsNotInValidStatus, null, tempStatus);
					}
					string preparedStatement4 = string.Empty;
					DatabaseAccessor dbAccessor3 = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
					// Besides the priority, the statement stamps LAST_MODIFIED_DATE with local
					// time from DateTime.Now. JOB_ID is matched as binary, so the string id is
					// converted by BinaryConverter.
					preparedStatement4 = "UPDATE JOB SET PRIORITY = @prioroty, LAST_MODIFIED_DATE = @lastModifiedDate WHERE JOB_ID = @JOBID";
					DatabaseCommand dbCommand6 = dbAccessor3.GetSqlStringCommand(preparedStatement4);
					dbAccessor3.AddInParameter(dbCommand6, "@prioroty", DbType.Int16, jobPriority);
					dbAccessor3.AddInParameter(dbCommand6, "@lastModifiedDate", DbType.DateTime, DateTime.Now);
					dbAccessor3.AddInParameter(dbCommand6, "@JOBID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
					// Zero affected rows means the row was gone by the time of the update, even
					// though the read above found it; this is reported with the same
					// JobDoesNotExist code as a failed read.
					if (0 == dbAccessor3.ExecuteNonQuery(dbCommand6))
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.JobDoesNotExist, null);
					}
				}
			}
			catch (DbException dbException)
			{
				// Only DbException is rewrapped here; the user exceptions thrown above propagate
				// to the caller as they are.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DB_Generic, dbException);
			}
		}

		/// <summary>
		/// Update the Expected Cost of the FINISHED_JOB_HISTORY
		/// </summary>
		/// <param name="activityVariable">The details of the Variable.</param>
		public void UpdateFinishedJobsExpectedCost(ActivityVariable activityVariable)
		{
			ArgumentValidator.ValidateForNotNull("activityVariable", activityVariable);
			try
			{
				// The write goes to the archive database rather than the main one. Every
				// finished-job row with the same process id, version and node id gets the new
				// cost, and matching zero rows is not treated as an error.
				string preparedStatement = "UPDATE FINISHED_JOB_HISTORY SET EXPECTED_COST = @ExpectedCost WHERE PROCESS_ID = @ProcessId AND VERSION =@Version AND NODE_ID = @NodeId";
				DatabaseAccessor dbAccessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(preparedStatement);
				dbAccessor.AddInParameter(dbCommand, "@ExpectedCost", DbType.Decimal, activityVariable.ExpectedCost);
				dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(activityVariable.ProcessId));
				dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, activityVariable.Version);
				// NodeId is converted to Int16 with invariant culture, so a value that is not
				// numeric or is outside the short range throws here and is wrapped by the catch
				// below.
				dbAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, Convert.ToInt16(activityVariable.NodeId, CultureInfo.InvariantCulture));
				dbAccessor.ExecuteNonQuery(dbCommand);
			}
			catch (Exception ex)
			{
				// This catch takes any exception, so conversion failures and database failures
				// both become DB_Generic system exceptions; the null check above sits outside the
				// try and is not wrapped.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DB_Generic, ex);
			}
		}

		/// <summary>
		/// Activates the job and returns its live activities.
		/// </summary>
		/// <param name="jobIdentity">The job identity.</param>
		/// <returns></returns>
		public LiveActivityCollection ActivateJob(JobIdentity jobIdentity)
		{
			//Validation
			ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
			ArgumentValidator.ValidateForNotNull("Id", jobIdentity.Id);
			JobActivityIdentity jobActivityIdentity = new JobActivityIdentity();
			jobActivityIdentity.JobId = jobIdentity.Id;
			//Return value

			LiveActivityCollection liveActivities = null;
			try
			{
				// Only the job's suspended activities are fetched. An empty collection raises
				// JobHasNoActivities, while a null collection passes this check and activation
				// continues.
				LiveActivitySummaryCollection activityIdentityCollection = activityCommonRepository.GetActivityIdsInJob(jobActivityIdentity, LiveActivityStatus.Suspended);
				if (activityIdentityCollection != null && activityIdentityCollection.Count == 0)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.JobHasNoActivities, null);
				}
				// Activities are updated first and the job is set to Ready only afterwards; the
				// collection returned to the caller is the one produced by UpdateActivitiesOfJob.
				liveActivities = activityCommonRepository.UpdateActivitiesOfJob(jobIdentity);
				this.UpdateJobStatus(jobIdentity, JobStatus.Ready, 0, string.Empty, false);
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DB_Generic, dbException);
			}
			return liveActivities;
		}

		/// <summary>
		/// Updates the note.
		/// </summary>
		/// <param name="jobNote">The job note.</param>
		public void UpdateNote(JobNote jobNote)
		{
			ArgumentValidator.ValidateForNotNull("jobNote", jobNote);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobNote.JobId);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("JobNoteText", jobNote.JobNoteText);
			try
			{
				// InternalUpdateNote performs the actual write; this wrapper only checks the note,
				// its job id and its text, and translates database errors.
				InternalUpdateNote(jobNote);
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DB_Generic, dbException);
			}
		}

		/// <summary>
		/// Updates the note creator information.
		/// </summary>
		/// <param name="jobNote">The job note.</param>
		/// <param name="resourceId">The resource identifier.</param>
		public void UpdateNoteCreator(JobNote jobNote, string resourceId)
		{
			ArgumentValidator.ValidateForNotNull("jobNote", jobNote);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobNote.JobId);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("JobNoteText", jobNote.JobNoteText);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
			try
			{
				string preparedStatement = string.Empty;
				// A note is found by its job id and its exact creation date, so CreationDate,
				// parsed with invariant culture, must equal the stored value; with no match, zero
				// rows change and ObjectDoesNotExist is raised.
				preparedStatement = @"UPDATE JOB_NOTE SET RESOURCE_ID = @ResourceId WHERE JOB_ID = @JobId AND
			          creation_date = @Date";

				DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(preparedStatement.ToString());
				dbAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
				dbAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobNote.JobId));
				dbAccessor.AddInParameter(dbCommand, "@Date", DbType.DateTime, Convert.ToDateTime(jobNote.CreationDate, CultureInfo.InvariantCulture));
				if (dbAccessor.ExecuteNonQuery(dbCommand) == 0)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.ObjectDoesNotExist, null);
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DB_Generic, exception);
			}
		}

		/// <summary>
		///Associates the job with new map version.
		/// </summary>
		/// <param name="jobIdentity">The job identity.</param>
		/// <param name="processIdentity">The process identity.</param>
		public void AssociateJobWithNewMapVersion(JobIdentity jobIdentity, ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull("jobidentity", jobIdentity);
			//bool flag which indicates whether to request to changeJobMap or switchJobMapVersion
			bool isSwitchRequest = false;
			// A non-null processIdentity asks to switch the job to that given process and version.
			// Null keeps the job's current process and version, and only refreshes the cached data
			// and the activity process names.
			if (null != processIdentity)
			{
				isSwitchRequest = true;
			}
			else
			{
				processIdentity = new ProcessIdentity();
			}
			ProcessIdentity currentProcessIdentity = new ProcessIdentity();
			try
			{
				string preparedStatement = string.Empty;
				DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				// Reads the job's current process id and version; if no row is found,
				// currentProcessIdentity keeps the values of a newly created ProcessIdentity.
				preparedStatement = @"SELECT VERSION ,PROCESS_ID FROM JOB where JOB_ID = @jobId";

				DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(preparedStatement);
				dbAccessor.AddInParameter(dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
				using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
				{
					if (reader.Read())
					{
						currentProcessIdentity.Version = Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						currentProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
					}
				}
				//Delete the map data in the cached map data for the identities
				preparedStatement = "Delete from CACHED_MAP_DATA where PROCESS_ID = @processId and VERSION = @version";
				// In both modes, cached map data is deleted for the job's current process version
				// before the job is changed.
				dbCommand = dbAccessor.GetSqlStringCommand(preparedStatement);
				dbAccessor.AddInParameter(dbCommand, "@processId", DbType.Binary, BinaryConverter.ConvertStringToByte(currentProcessIdentity.Id));
				dbAccessor.AddInParameter(dbCommand, "@version", DbType.Decimal, Convert.ToDecimal(currentProcessIdentity.Version, CultureInfo.InvariantCulture));
				dbAccessor.ExecuteNonQuery(dbCommand);
				if (!isSwitchRequest)
				{
					// Without a switch request, processIdentity becomes the same object as
					// currentProcessIdentity, so the name read next is set on it, and the JOB
					// update below writes back the same id and version.
					processIdentity = currentProcessIdentity;
					preparedStatement = @"SELECT PROCESS_NAME FROM BUSINESS_PROCESS where PROCESS_ID = @jobId AND VERSION = @version";
					dbCommand = dbAccessor.GetSqlStringCommand(preparedStatement);
					dbAccessor.AddInParameter(dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
					dbAccessor.AddInParameter(dbCommand, "@version", DbType.Decimal, Convert.ToDecimal(processIdentity.Version, CultureInfo.InvariantCulture));
					using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
					{
						if (reader.Read())
						{
							// If no BUSINESS_PROCESS row matches, Name keeps its default value,
							// and that value is what goes into LIVE_ACTIVITY below.
							processIdentity.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						}
					}
				}
				// In switch mode, the caller's id, version and name are written as given; they are
				// not looked up in BUSINESS_PROCESS first.
				preparedStatement = @"UPDATE JOB SET  PROCESS_ID = @processId,VERSION = @version WHERE JOB_ID = @JobId  ";
				dbCommand = dbAccessor.GetSqlStringCommand(preparedStatement);
				dbAccessor.AddInParameter(dbCommand, "@processId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				dbAccessor.AddInParameter(dbCommand, "@version", DbType.Decimal, Convert.ToDecimal(processIdentity.Version, CultureInfo.InvariantCulture));
				dbAccessor.AddInParameter(dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
				dbAccessor.ExecuteNonQuery(dbCommand);
				// Only live activities whose EMBEDDED_PROCESS_COUNT equals zero get the new
				// process id, version and name; rows with any other count keep their values.
				preparedStatement = @"UPDATE LIVE_ACTIVITY SET  PROCESS_ID = @processId, VERSION = @version, PROCESS_NAME = @processName WHERE JOB_ID = @jobId AND EMBEDDED_PROCESS_COUNT = @embeddedProcessCount";
				dbCommand = dbAccessor.GetSqlStringCommand(preparedStatement);
				dbAccessor.AddInParameter(dbCommand, "@processId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				dbAccessor.AddInParameter(dbCommand, "@version", DbType.Decimal, Convert.ToDecimal(processIdentity.Version, CultureInfo.InvariantCulture));
				dbAccessor.AddInParameter(dbCommand, "@processName", DbType.String, Convert.ToString(processIdentity.Name, CultureInfo.InvariantCulture));
				dbAccessor.AddInParameter(dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
				dbAccessor.AddInParameter(dbCommand, "@embeddedProcessCount", DbType.Int16, Convert.ToInt16(0, CultureInfo.InvariantCulture));
				dbAccessor.ExecuteNonQuery(dbCommand);
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DB_Generic, exception);
			}
		}

		/// <summary>
		/// Updates job milestones which are having any dynamic variables.Actually this method will not check any interdependencies
		/// it will only modify/update milestones with proper dynamic variable Id.
		/// </summary>
		/// <param name="jobId">The job unique identifier.</param>
		/// <param name="variableId">The variable id.</param>
		/// <param name="targetFinishTime">The target finish time.</param>
		/// <exception cref="Common.ErrorHandling.SystemException">
		/// </exception>
		public void UpdateJobMilestonesUsingDynamicVar(string jobId, string variableId, DateTime targetFinishTime)
		{
			// Create the Job identifier
			JobIdentity jobIdentity = new JobIdentity();

			ProcessIdentity processIdentity = new ProcessIdentity();
			try
			{
				// These checks run inside the try, but their exceptions are not DbException, so
				// they reach the caller without being wrapped.
				ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("variableId", variableId);
				jobIdentity.Id = jobId;
				//get the process identity from DB.
				processIdentity = this.ReadProcessIdAndVersion(jobIdentity, DatabaseConnectionType.Live);
				// The process id and version come from the job's live record, and the milestones
				// are those that processCommonRepository returns for that map version.
				MilestoneCollection milestones = processCommonRepository.GetMapMilestones(processIdentity);
				//// Loop each milestone definition, if there is matching milestone variable then update the milestone.
				if (milestones != null)
				{
					foreach (Milestone milestone in milestones)
					{
						string milestoneName = milestone.Identity.Name;
						// The milestone's dynamic variable id is compared with variableId
						// ordinally, ignoring case, so "VarA" matches "vara". Each matching
						// milestone gets the same targetFinishTime through a separate call by
						// milestone name.
						if (string.Compare(milestone.TargetDuration.DynamicVariable.Id, variableId, StringComparison.OrdinalIgnoreCase) == 0)
						{
							this.UpdateMilestoneTargetTime(jobId, milestoneName, targetFinishTime);
						}
					}
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DB_Generic, dbException);
			}
		}

		/// <summary>
		/// Changes the job status from.
		/// </summary>
		/// <param name="jobId">The job unique id.</param>
		/// <param name="fromStatus">From status.</param>
		/// <param name="toStatus">To status.</param>
		public void ChangeStatusFromTo(string jobId, JobStatus fromStatus, JobStatus toStatus)
		{
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
				// This code is for validating the enumerations
				Enum.IsDefined(typeof(JobStatus), fromStatus);
				// Only the result for toStatus decides whether the call goes on; an undefined
				// toStatus raises a user exception with the JobHasNoActivities code.
				bool isEnumerationsConditionIsTrue = Enum.IsDefined(typeof(JobStatus), toStatus);
				JobStatus fromStatusBeforeChange = fromStatus;
				JobStatus toStatusBeforeChange = toStatus;
				if (!isEnumerationsConditionIsTrue)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.JobHasNoActivities, null);
				}
				// UpdateStatusFromTo performs the transition with true as its last argument; a
				// DbException from it is rewrapped as DB_Generic.
				this.UpdateStatusFromTo(jobId, fromStatusBeforeChange, toStatusBeforeChange, true);
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DB_Generic, dbException);
			}
		}


		#endregion
	}
}
