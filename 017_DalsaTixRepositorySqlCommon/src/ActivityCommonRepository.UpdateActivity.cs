/*
 * Saves changes to activity rows with parameterized SQL against the primary database. ACTIVITY
 * rows, keyed by process id, version and node id, hold design settings: sleep period, design info,
 * job owner and script. LIVE_ACTIVITY rows, keyed by job id, embedded process count and node id,
 * hold run-time state: status, performer, priority and due dates. Each method opens a new
 * DatabaseAccessor, binds parameters, runs its UPDATE and rethrows any DbException as a system
 * exception with RepositoryQueryFailureWithKnownSchema. Some methods call other members of this
 * partial class: ReadActivity before an update, AddStandardActivityVariables after one, and
 * GetActivityEscalations with UpdateLiveActivityTriggers after a due-date change.
 */
#region Using Directives

using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Globalization;
using System.Xml;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Attachments;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
using System.Security.Cryptography;
using DalsaTix.Core.Model.Client;
using DalsaTix.Integration.Model;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
	public partial class ActivityCommonRepository : BaseRepository, IActivityRepository
	{
		#region Public Methods and Constructor

		/// <summary>
		/// Updates the resource details for the specified process identity in the database .
		/// </summary>
		public bool UpdateLiveActivity(ProcessIdentity processIdentity, ResourceSummary resource, JobActivityIdentity jobActivityIdentity, bool isLoggedOnUser)
		{
			ArgumentValidator.ValidateForNotNull("resource", resource);
			ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

			// Set in both branches from Convert.ToBoolean on the affected-row count, so any
			// nonzero count gives true and 0 gives false. For example, a row already moved to
			// Active no longer matches the status filter, so it returns false.
			bool isUpdated;
			string query = string.Empty;
			try
			{
				// Get Machine ID
				short machineId = GlobalSettings.MachineId;

				DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.Primary);
				// The two branches differ in only two places. The branch for a user who is not
				// logged on targets SUB_NODE_ID 0 and adds no resource filter. The logged-on
				// branch adds a generated skill and security predicate and matches the caller's
				// SubNodeId.
				if (!isLoggedOnUser)
				{
					// PREVIOUS_STATUS takes the old ACTIVITY_STATUS in the same statement, so the
					// earlier value is kept. Only rows still Pending, Offered, Saved or Locked can
					// be taken.
					query = @"UPDATE LIVE_ACTIVITY SET 
                                   LIVE_ACTIVITY.PREVIOUS_STATUS = LIVE_ACTIVITY.ACTIVITY_STATUS, 
                                   LIVE_ACTIVITY.TAKEN_TIME = @TAKENTIME ,
                                   LIVE_ACTIVITY.PERFORMING_RESOURCE_ID = @PERFORMINGRESOURCEID ,
                                   LIVE_ACTIVITY.ACTIVITY_STATUS = @ACTIVESTATUS, 
                                   LIVE_ACTIVITY.MACHINE_ID = @MACHINEID 
                                   WHERE 
                                   LIVE_ACTIVITY.JOB_ID = @JOBID AND 
                                   LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT = @EMBEDDEDPROCESSCOUNT AND 
                                   LIVE_ACTIVITY.NODE_ID = @NODEID AND 
                                   LIVE_ACTIVITY.ACTIVITY_STATUS IN (@PENDING,@OFFERED,@SAVED,@LOCKED) AND 
                                   SUB_NODE_ID = 0";


					DatabaseCommand dbQuery = dbAccessor.GetSqlStringCommand(query);
					// TAKEN_TIME stores local DateTime.Now. RaisePriorityAndDueDate below converts
					// its date to universal time instead.
					dbAccessor.AddInParameter(dbQuery, "@TAKENTIME", DbType.DateTime, DateTime.Now);
					// Identity strings go through BinaryConverter because the id columns are bound
					// as DbType.Binary.
					dbAccessor.AddInParameter(dbQuery, "@PERFORMINGRESOURCEID", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Identity.Id));
					// Enum statuses are converted to Int16 to match the small-integer status
					// columns.
					dbAccessor.AddInParameter(dbQuery, "@ACTIVESTATUS", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Active, CultureInfo.InvariantCulture));
					dbAccessor.AddInParameter(dbQuery, "@MACHINEID", DbType.Int16, machineId);
					dbAccessor.AddInParameter(dbQuery, "@JOBID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
					dbAccessor.AddInParameter(dbQuery, "@EMBEDDEDPROCESSCOUNT", DbType.Int16, jobActivityIdentity.EmbeddedProcessCount);
					dbAccessor.AddInParameter(dbQuery, "@NODEID", DbType.Int16, jobActivityIdentity.NodeId);
					dbAccessor.AddInParameter(dbQuery, "@PENDING", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Pending, CultureInfo.InvariantCulture));
					dbAccessor.AddInParameter(dbQuery, "@OFFERED", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Offered, CultureInfo.InvariantCulture));
					dbAccessor.AddInParameter(dbQuery, "@SAVED", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Saved, CultureInfo.InvariantCulture));
					dbAccessor.AddInParameter(dbQuery, "@LOCKED", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Locked, CultureInfo.InvariantCulture));
					isUpdated = Convert.ToBoolean(dbAccessor.ExecuteNonQuery(dbQuery));
				}
				else
				{
					// The query holds no other braces, so string.Format fills only {0}. Any
					// literal brace added here would have to be doubled.
					query = @"UPDATE LIVE_ACTIVITY SET 
                            LIVE_ACTIVITY.PREVIOUS_STATUS = LIVE_ACTIVITY.ACTIVITY_STATUS, 
                            LIVE_ACTIVITY.TAKEN_TIME = @TAKENTIME ,
                            LIVE_ACTIVITY.PERFORMING_RESOURCE_ID = @PERFORMINGRESOURCEID ,
                            LIVE_ACTIVITY.ACTIVITY_STATUS = @ACTIVESTATUS, 
                            LIVE_ACTIVITY.MACHINE_ID = @MACHINEID 
                            WHERE 
                            LIVE_ACTIVITY.JOB_ID = @JOBID AND 
                            LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT = @EMBEDDEDPROCESSCOUNT AND 
                            LIVE_ACTIVITY.NODE_ID = @NODEID AND 
                            LIVE_ACTIVITY.ACTIVITY_STATUS IN (@PENDING,@OFFERED,@SAVED,@LOCKED) AND 
                            {0} AND 
                            SUB_NODE_ID = @SUBNODEID";

					ResourceSqlGenerator resourceSqlGen = new ResourceSqlGenerator();
					// The generator builds the predicate text from the process identity and the
					// resource. It is spliced into the query text, not bound as a parameter.
					string resourceAndSecuritySql = resourceSqlGen.GenerateResourceSkillAndSecuritySql(processIdentity, resource);
					query = string.Format(CultureInfo.InvariantCulture, query, resourceAndSecuritySql);

					DatabaseCommand dbQuery = dbAccessor.GetSqlStringCommand(query);
					dbAccessor.AddInParameter(dbQuery, "@TAKENTIME", DbType.DateTime, DateTime.Now);
					dbAccessor.AddInParameter(dbQuery, "@PERFORMINGRESOURCEID", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Identity.Id));
					dbAccessor.AddInParameter(dbQuery, "@ACTIVESTATUS", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Active, CultureInfo.InvariantCulture));
					dbAccessor.AddInParameter(dbQuery, "@MACHINEID", DbType.Int16, machineId);
					dbAccessor.AddInParameter(dbQuery, "@JOBID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
					dbAccessor.AddInParameter(dbQuery, "@EMBEDDEDPROCESSCOUNT", DbType.Int16, jobActivityIdentity.EmbeddedProcessCount);
					dbAccessor.AddInParameter(dbQuery, "@NODEID", DbType.Int16, jobActivityIdentity.NodeId);
					dbAccessor.AddInParameter(dbQuery, "@PENDING", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Pending, CultureInfo.InvariantCulture));
					dbAccessor.AddInParameter(dbQuery, "@OFFERED", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Offered, CultureInfo.InvariantCulture));
					dbAccessor.AddInParameter(dbQuery, "@SAVED", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Saved, CultureInfo.InvariantCulture));
					dbAccessor.AddInParameter(dbQuery, "@LOCKED", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Locked, CultureInfo.InvariantCulture));
					// @SUBNODEID is bound only here because only this query refers to it.
					dbAccessor.AddInParameter(dbQuery, "@SUBNODEID", DbType.Int16, jobActivityIdentity.SubNodeId);
					isUpdated = Convert.ToBoolean(dbAccessor.ExecuteNonQuery(dbQuery));
				}
			}
			catch (DbException ex)
			{
				// Only DbException is wrapped. Validation and conversion exceptions reach the
				// caller unchanged.
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryQueryFailureWithKnownSchema, ex);
			}
			return isUpdated;
		}

		/// <summary>
		/// Stores the sleep duration as whole seconds on the design row and returns the activity's
		/// own identity. The affected-row count is not checked, so a missing row raises no error.
		/// </summary>
		public NodeIdentity UpdateSleepActivity(SleepActivity sleepActivity)
		{
			ArgumentValidator.ValidateForNotNull("sleepActivity", sleepActivity);
			ArgumentValidator.ValidateForNotNull("ProcessIdentity", sleepActivity.Process.Identity);

			try
			{
				DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.Primary);

				const string Query = @" UPDATE ACTIVITY 
                                SET SLEEP_PERIOD_IN_SECONDS = @SleepPeriod
						        WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";

				DatabaseCommand dbQuery = dbAccessor.GetSqlStringCommand(Query);
				// Duration.ConvertIntoSeconds turns the duration into the Int32 second count the
				// column holds.
				dbAccessor.AddInParameter(dbQuery, "@SleepPeriod", DbType.Int32, Duration.ConvertIntoSeconds(sleepActivity.SleepDuration));
				dbAccessor.AddInParameter(dbQuery, "@NodeId", DbType.Int16, sleepActivity.Identity.Id);
				// The process version is bound as Decimal, the same way in every ACTIVITY update
				// in this file.
				dbAccessor.AddInParameter(dbQuery, "@Version", DbType.Decimal, sleepActivity.Process.Identity.Version);
				dbAccessor.AddInParameter(dbQuery, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(sleepActivity.Process.Identity.Id));

				dbAccessor.ExecuteNonQuery(dbQuery);
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryQueryFailureWithKnownSchema, ex);
			}
			return sleepActivity.Identity;
		}

		[SuppressMessage("Microsoft.Design", "CA1030:Conseder making an event", Justification = "This should be a mathed")]
		public void RaisePriorityAndDueDate(JobActivityIdentity jobActivityIdentity, short priorityToRaiseBy, long secondsToRaiseDueDateBy)
		{
			ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobActivityIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobActivityIdentity.JobId);
			ArgumentValidator.ValidateNumberForNegative("EmbeddedProcessCount", jobActivityIdentity.EmbeddedProcessCount);
			ArgumentValidator.ValidateNumberForNegative("NodeID", jobActivityIdentity.NodeId);
			try
			{
				// Priority must be within 0 to 10 and the seconds must not be negative. The user
				// exception raised here is not a DbException, so it leaves the method unwrapped.
				if (priorityToRaiseBy < 0 || priorityToRaiseBy > 10 || secondsToRaiseDueDateBy < 0)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.InvalidPriorityOrDueDate, null);
				}

				// Reads the current row so the new priority and due date are worked out from the
				// stored values.
				LiveActivity liveActivity = ReadActivity(jobActivityIdentity);

				short newPriority = 0;
				// Raising priority lowers the number, clamped to at least 1. For example, priority
				// 8 raised by 2 gives 6, and priority 3 raised by 5 gives -2, which becomes 1.
				newPriority = Convert.ToInt16(liveActivity.Priority - priorityToRaiseBy, CultureInfo.InvariantCulture);
				if (newPriority < 1)
				{
					newPriority = 1;
				}

				// Get DueDate in .Net
				TimeSpan timeSpan = TimeSpan.FromSeconds(secondsToRaiseDueDateBy);
				// Pushes the due date later by the given seconds; for example, 10:00 plus 5400
				// seconds gives 11:30. The result is converted with
				// VariableConverter.ConvertToUniversalTime and bound as text.
				string dueDateInUniversalFormat = VariableConverter.ConvertToUniversalTime(liveActivity.DueDate + timeSpan, VariableDateFormat.DateTime).ToString();

				DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.Primary);
				// The filter has no SUB_NODE_ID term, so it updates every row for that job,
				// embedded process count and node.
				string query = "UPDATE LIVE_ACTIVITY SET DUE_DATE = @NewDueDate , PRIORITY = @Priority WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC AND NODE_ID = @NodeId ";

				DatabaseCommand dbQuery = dbAccessor.GetSqlStringCommand(query);
				dbAccessor.AddInParameter(dbQuery, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
				dbAccessor.AddInParameter(dbQuery, "@EPC", DbType.Int16, Convert.ToInt16(jobActivityIdentity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
				dbAccessor.AddInParameter(dbQuery, "@NodeId", DbType.Int16, Convert.ToInt16(jobActivityIdentity.NodeId, CultureInfo.InvariantCulture));
				dbAccessor.AddInParameter(dbQuery, "@Priority", DbType.Int16, newPriority);
				dbAccessor.AddInParameter(dbQuery, "@NewDueDate", DbType.String, dueDateInUniversalFormat);

				// Zero matched rows becomes ExceptionNoActivityFound, a user exception that the
				// DbException catch does not rewrap.
				int numChanged = dbAccessor.ExecuteNonQuery(dbQuery);
				if (numChanged == 0)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.ExceptionNoActivityFound, null);
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryQueryFailureWithKnownSchema, ex);
			}
		}


		/// <summary>
		/// Writes the design info first and then calls AddStandardActivityVariables. A DbException
		/// from either step is wrapped the same way.
		/// </summary>
		public NodeIdentity UpdateDesignActivity(DesignActivity designActivity)
		{
			ArgumentValidator.ValidateForNotNull("designActivity", designActivity);
			ArgumentValidator.ValidateForNotNull("ProcessIdentity", designActivity.Process.Identity);

			try
			{
				DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.Primary);
				const string query = @" UPDATE ACTIVITY 
                                SET DESIGN_INFO = @DesignInfo
						        WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";

				DatabaseCommand dbQuery = dbAccessor.GetSqlStringCommand(query);
				// XmlConverter.ConvertToXml turns DesignInfo into the value for the Xml-typed
				// parameter.
				dbAccessor.AddInParameter(dbQuery, "@DesignInfo", DbType.Xml, XmlConverter.ConvertToXml(designActivity.DesignInfo));
				dbAccessor.AddInParameter(dbQuery, "@NodeId", DbType.Int16, designActivity.Identity.Id);
				dbAccessor.AddInParameter(dbQuery, "@Version", DbType.Decimal, designActivity.Process.Identity.Version);
				dbAccessor.AddInParameter(dbQuery, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(designActivity.Process.Identity.Id));
				dbAccessor.ExecuteNonQuery(dbQuery);

				AddStandardActivityVariables(designActivity);
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryQueryFailureWithKnownSchema, ex);
			}
			return designActivity.Identity;
		}

		/// <summary>
		/// Each owner column is filled on its own, from the static resource id or the dynamic
		/// resource variable id, so both, one or neither may be stored. OwnerResource itself must
		/// not be null.
		/// </summary>
		public NodeIdentity UpdateJobOwnerActivity(JobOwnerActivity jobOwnerActivity)
		{
			ArgumentValidator.ValidateForNotNull("jobOwnerActivity", jobOwnerActivity);
			ArgumentValidator.ValidateForNotNull("ProcessIdentity", jobOwnerActivity.Process.Identity);

			try
			{
				DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.Primary);
				const string query = @" UPDATE ACTIVITY 
								SET JOB_OWNER_ID = @JobOwnerId, 
								JOB_OWNER_VARID = @JobOwnerVarId
								WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";

				DatabaseCommand dbQuery = dbAccessor.GetSqlStringCommand(query);
				dbAccessor.AddInParameter(dbQuery, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobOwnerActivity.Process.Identity.Id));
				dbAccessor.AddInParameter(dbQuery, "@Version", DbType.Decimal, jobOwnerActivity.Process.Identity.Version);
				dbAccessor.AddInParameter(dbQuery, "@NodeId", DbType.Int16, jobOwnerActivity.Identity.Id);
				// A missing static resource is stored as DBNull, which clears any earlier owner id
				// rather than keeping it.
				if (jobOwnerActivity.OwnerResource.StaticResource != null)
				{
					dbAccessor.AddInParameter(dbQuery, "@JobOwnerId", DbType.String, jobOwnerActivity.OwnerResource.StaticResource.Id);
				}
				else
				{
					dbAccessor.AddInParameter(dbQuery, "@JobOwnerId", DbType.String, DBNull.Value);
				}

				if (jobOwnerActivity.OwnerResource.DynamicResourceVariable != null)
				{
					dbAccessor.AddInParameter(dbQuery, "@JobOwnerVarId", DbType.String, jobOwnerActivity.OwnerResource.DynamicResourceVariable.Id);
				}
				else
				{
					dbAccessor.AddInParameter(dbQuery, "@JobOwnerVarId", DbType.String, DBNull.Value);
				}
				dbAccessor.ExecuteNonQuery(dbQuery);
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryQueryFailureWithKnownSchema, ex);
			}
			return jobOwnerActivity.Identity;
		}

		/// <summary>
		/// Saves the script text, engine name and preload flag to the design row, then adds the
		/// standard activity variables.
		/// </summary>
		public NodeIdentity UpdateScriptActivity(ScriptActivity scriptActivity)
		{
			ArgumentValidator.ValidateForNotNull("scriptActivity", scriptActivity);
			ArgumentValidator.ValidateForNotNull("ProcessIdentity", scriptActivity.Process.Identity);

			try
			{
				DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.Primary);
				const string query = @" UPDATE ACTIVITY 
                                SET SCRIPT = @Script,  
                                SCRIPT_ENGINE_NAME = @ScriptEngineName, 
                                USE_PRELOAD_SCRIPT = @UsePreloadScript
						        WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";

				DatabaseCommand dbQuery = dbAccessor.GetSqlStringCommand(query);
				dbAccessor.AddInParameter(dbQuery, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(scriptActivity.Process.Identity.Id));
				dbAccessor.AddInParameter(dbQuery, "@Version", DbType.Decimal, scriptActivity.Process.Identity.Version);
				dbAccessor.AddInParameter(dbQuery, "@NodeId", DbType.Int16, scriptActivity.Identity.Id);
				dbAccessor.AddInParameter(dbQuery, "@Script", DbType.String, scriptActivity.Script);
				// The stored engine name is always the Dotnetexpress enum name. It is not read
				// from the activity.
				dbAccessor.AddInParameter(dbQuery, "@ScriptEngineName", DbType.String, ScriptActivityLanguageType.Dotnetexpress.ToString());
				// The boolean is stored as Int16 1 or 0.
				if (scriptActivity.PreloadRunDataExchangeFunction)
				{
					dbAccessor.AddInParameter(dbQuery, "@UsePreloadScript", DbType.Int16, 1);
				}
				else
				{
					dbAccessor.AddInParameter(dbQuery, "@UsePreloadScript", DbType.Int16, 0);
				}

				dbAccessor.ExecuteNonQuery(dbQuery);

				AddStandardActivityVariables(scriptActivity);
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryQueryFailureWithKnownSchema, ex);
			}
			return scriptActivity.Identity;
		}

		/// <summary>
		/// Moves every LIVE_ACTIVITY row in currentStatus, across all jobs, to newStatus and keeps
		/// the old value in PREVIOUS_STATUS. No rows matching is not an error. If both statuses are
		/// equal, only PREVIOUS_STATUS is rewritten.
		/// </summary>
		public void UpdateAllStatus(LiveActivityStatus currentStatus, LiveActivityStatus newStatus)
		{
			try
			{
				DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.Primary);
				const string query = "UPDATE LIVE_ACTIVITY SET PREVIOUS_STATUS = ACTIVITY_STATUS, ACTIVITY_STATUS = @NewStatus WHERE  ACTIVITY_STATUS = @CurrentStatus";
				DatabaseCommand dbQuery = dbAccessor.GetSqlStringCommand(query);
				dbAccessor.AddInParameter(dbQuery, "@CurrentStatus", DbType.Int16, Convert.ToInt16(currentStatus, CultureInfo.InvariantCulture));
				dbAccessor.AddInParameter(dbQuery, "@NewStatus", DbType.Int16, Convert.ToInt16(newStatus, CultureInfo.InvariantCulture));

				dbAccessor.ExecuteNonQuery(dbQuery);
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryQueryFailureWithKnownSchema, ex);
			}
		}

		public void UpdateLiveActivityDueDate(LiveActivity liveActivity, bool resetException)
		{
			ArgumentValidator.ValidateForNotNull("liveActivity", liveActivity);
			ArgumentValidator.ValidateForNotNull("jobActivityIdentity", liveActivity.Identity);
			ArgumentValidator.ValidateForNotNull("job id", liveActivity.Identity.JobId);

			try
			{
				// Fetches the job's process id and version over the System connection before the
				// update, because the escalation lookup at the end needs them.
				ProcessIdentity processIdentity = RepositoryFactory.CreateJobRepository().ReadProcessIdAndVersion(new JobIdentity { Id = liveActivity.Identity.JobId, EmbeddedProcessCount = liveActivity.Identity.EmbeddedProcessCount }, DatabaseConnectionType.System);

				string monitoringDueDateSql = string.Empty;
				string slaStatus2DateSql = string.Empty;
				// The SQL is built from optional fragments. For example, a decision activity with
				// resetException true gives "SET DUE_DATE = @DueDate , MONITORING_DUE_DATE =
				// @MonitoringDueDate WHERE ...".
				if (resetException)
				{
					monitoringDueDateSql = " , MONITORING_DUE_DATE = @MonitoringDueDate";
				}

				//Reset SLA triggers
				if (liveActivity.ActivityType != LiveActivityType.DecisionActivity && liveActivity.ActivityType != LiveActivityType.LoopActivity)
				{
					// Decision and loop activities leave the four SLA status dates alone. Every
					// other type has them overwritten from the LiveActivity.
					slaStatus2DateSql = ", LIVE_ACTIVITY.SLA_STATUS2_DATE = @SlaStatus2Date, LIVE_ACTIVITY.SLA_STATUS3_DATE= @SlaStatus3Date, LIVE_ACTIVITY.SLA_STATUS4_DATE= @SlaStatus4Date, LIVE_ACTIVITY.SLA_STATUS5_DATE= @SlaStatus5Date";
				}

				DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.Primary);
				string query = "UPDATE LIVE_ACTIVITY SET DUE_DATE = @DueDate" + slaStatus2DateSql + monitoringDueDateSql + " WHERE LIVE_ACTIVITY.JOB_ID = @jobId AND LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT = @EPC AND LIVE_ACTIVITY.NODE_ID = @NodeId ";
				DatabaseCommand dbQuery = dbAccessor.GetSqlStringCommand(query);

				dbAccessor.AddInParameter(dbQuery, "@DueDate", DbType.DateTime, Convert.ToDateTime(liveActivity.DueDate, CultureInfo.InvariantCulture));

				// Repeats the fragment condition so the SLA parameters are bound only when their
				// placeholders are in the query. Changing one condition without the other breaks
				// the command.
				if (liveActivity.ActivityType != LiveActivityType.DecisionActivity && liveActivity.ActivityType != LiveActivityType.LoopActivity)
				{
					dbAccessor.AddInParameter(dbQuery, "@SlaStatus2Date", DbType.DateTime, liveActivity.SlaStatus2Date);
					dbAccessor.AddInParameter(dbQuery, "@SlaStatus3Date", DbType.DateTime, liveActivity.SlaStatus3Date);
					dbAccessor.AddInParameter(dbQuery, "@SlaStatus4Date", DbType.DateTime, liveActivity.SlaStatus4Date);
					dbAccessor.AddInParameter(dbQuery, "@SlaStatus5Date", DbType.DateTime, liveActivity.SlaStatus5Date);
				}


				dbAccessor.AddInParameter(dbQuery, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(liveActivity.Identity.JobId));
				dbAccessor.AddInParameter(dbQuery, "@EPC", DbType.Int16, Convert.ToInt16(liveActivity.Identity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
				dbAccessor.AddInParameter(dbQuery, "@NodeId", DbType.Int16, Convert.ToInt16(liveActivity.Identity.NodeId, CultureInfo.InvariantCulture));

				// @MonitoringDueDate is bound under the same resetException test that added its
				// fragment, and takes the same value as DUE_DATE.
				if (resetException)
				{
					dbAccessor.AddInParameter(dbQuery, "@MonitoringDueDate", DbType.DateTime, Convert.ToDateTime(liveActivity.DueDate, CultureInfo.InvariantCulture));
				}
				// If no row matched, UpdatingDueDateInLiveActivityFailed is thrown and the
				// escalation refresh below is skipped.
				if (dbAccessor.ExecuteNonQuery(dbQuery) <= 0)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.UpdatingDueDateInLiveActivityFailed, null);
				}

				// Joins the live node id with the process id and version read earlier to address
				// the design activity's escalations.
				ProcessActivityIdentity activityIdentity = new ProcessActivityIdentity();
				activityIdentity.NodeId = liveActivity.Identity.NodeId;
				activityIdentity.ProcessId = processIdentity.Id;
				activityIdentity.Version = processIdentity.Version;

				// Live triggers are rebuilt against the new due date only when the design defines
				// at least one escalation.
				TriggerCollection escalations = GetActivityEscalations(activityIdentity);
				if (escalations.Count > 0)
				{
					UpdateLiveActivityTriggers(liveActivity.Identity, escalations, liveActivity.DueDate);
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryQueryFailureWithKnownSchema, ex);
			}
		}

		#endregion
	}
}
