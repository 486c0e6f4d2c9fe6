/*
 * Reads activity data for the repository from the primary database and maps each result row into
 * model objects, one method per lookup. Every method follows the same pattern: open a
 * DatabaseAccessor on MainDBConnectionString, build a SQL string, bind typed parameters, read rows
 * through a disposed DatabaseReader, and rewrap any DbException as a DatabaseErrorOccurred system
 * exception. Identifiers travel as strings in the model and as binary in the database, so
 * BinaryConverter converts them in both directions on every query. The two identity lookups fill
 * in NodeId on the caller's own object and return that same instance. GetProcessActivityIdentity
 * can also overwrite the caller's Version through the process repository before it queries.
 */
#region using
using System;
using System.Data;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using System.Data.Common;
#endregion

namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// Represents a class for Activity repository
	/// </summary>
	public partial class ActivityCommonRepository : BaseRepository, IActivityRepository
	{
		/// <summary>
		/// Gets the performing resource for live activity.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="resource">The resource.</param>
		/// <param name="jobActivityIdentity">The job activity identity</param>
		/// <returns>
		/// PerformingResource for the Live activity
		/// </returns>
		public PerformingResource GetActivityPerformingResource(ProcessIdentity processIdentity, ResourceSummary resource, JobActivityIdentity jobActivityIdentity)
		{
			ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobActivityIdentity);
			// Stays null when no live activity row matches, so callers get null rather than an
			// exception for "no performer".
			PerformingResource taker = null;
			try
			{
				// A new accessor is built per call, so no connection state is kept in this class
				// between methods.
				DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Primary);
				// The {0} placeholder is filled in below with a skill and security condition. The
				// join ties each live activity to the resource that performs it. Only Active,
				// Saved and ActiveActivityPendingCompletion rows count here; Locked is not
				// included, unlike GetLiveActivitySummary.
				string query = @"SELECT TAKEN_TIME, NT_NAME, NT_RESOURCE.RESOURCE_ID FROM LIVE_ACTIVITY, NT_RESOURCE WHERE 
                      LIVE_ACTIVITY.JOB_ID = @JOBID AND 
                      LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT = @EMBEDDEDPROCESSCOUNT AND 
                      LIVE_ACTIVITY.NODE_ID = @NODEID AND 
                      (LIVE_ACTIVITY.ACTIVITY_STATUS = @ACTIVE OR 
                      LIVE_ACTIVITY.ACTIVITY_STATUS = @SAVED OR 
                      LIVE_ACTIVITY.ACTIVITY_STATUS = @ACTIVEPENDINGCOMPLETION) AND 
                      {0} AND NT_RESOURCE.RESOURCE_ID = LIVE_ACTIVITY.PERFORMING_RESOURCE_ID AND 
                      SUB_NODE_ID = @SUBNODEID";
				Repository.SqlCommon.SqlGenerators.ResourceSqlGenerator resourceGenerator = new Repository.SqlCommon.SqlGenerators.ResourceSqlGenerator();
				// The fragment depends on both processIdentity and resource and is spliced into
				// the WHERE clause as text, not bound as a parameter.
				string skillSecurityFilter = resourceGenerator.GenerateResourceSkillAndSecuritySql(processIdentity, resource);
				// The query contains no braces other than {0}, so string.Format leaves the rest of
				// the SQL unchanged.
				query = string.Format(CultureInfo.InvariantCulture, query, skillSecurityFilter);
				DatabaseCommand command = database.GetSqlStringCommand(query);
				// The job id is held as a string in the model and converted to bytes to match the
				// binary JOB_ID column.
				database.AddInParameter(command, "@JOBID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
				database.AddInParameter(command, "@EMBEDDEDPROCESSCOUNT", DbType.Int16, jobActivityIdentity.EmbeddedProcessCount);
				database.AddInParameter(command, "@NODEID", DbType.Int16, jobActivityIdentity.NodeId);
				// Status values are bound as Int16 numbers taken from the LiveActivityStatus enum,
				// so the stored ACTIVITY_STATUS codes must match those enum values.
				database.AddInParameter(command, "@ACTIVE", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Active, CultureInfo.InvariantCulture));
				database.AddInParameter(command, "@ACTIVEPENDINGCOMPLETION", DbType.Int16, Convert.ToInt16(LiveActivityStatus.ActiveActivityPendingCompletion, CultureInfo.InvariantCulture));
				database.AddInParameter(command, "@SAVED", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Saved, CultureInfo.InvariantCulture));
				database.AddInParameter(command, "@SUBNODEID", DbType.Int16, jobActivityIdentity.SubNodeId);
				using (DatabaseReader reader = database.ExecuteReader(command))
				{
					// Only the first matching row is used; any further rows are ignored.
					if (reader.Read())
					{
						taker = new PerformingResource();
						taker.TakenTime = Convert.ToDateTime(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						taker.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						// The resource id column is cast straight to byte[], so it must come back
						// as binary for the cast to succeed.
						taker.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
					}
				}
			}
			catch (DbException exception)
			{
				// Only database errors are rewrapped; conversion or cast failures in the mapping
				// above propagate unchanged.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseErrorOccurred, exception);
			}
			// Returns null when the reader produced no row.
			return taker;
		}
		/// <summary>
		/// Gets the Live Activities.
		/// </summary>
		/// <param name="jobIdentity">The job identity.</param>
		/// <returns>
		/// LiveActivitySummaryCollection for the particular JobId
		/// </returns>
		public LiveActivitySummaryCollection GetLiveActivities(JobIdentity jobIdentity)
		{            
            // Created before the try, so a job with no LIVE_ACTIVITY rows yields an empty
            // collection, not null.
            LiveActivitySummaryCollection liveActivities = new LiveActivitySummaryCollection();
			try
			{
				//Validating the parameter
				ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
				// Reassigned for each row, so each added entry is a separate object.
				LiveActivitySummary liveActivity = null;
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Primary);
				// No status filter is applied: every live activity of the job is returned,
				// whatever its state.
				string query = @"SELECT JOB_ID, EMBEDDED_PROCESS_COUNT, NODE_ID, SUB_NODE_ID, ACTIVITY_STATUS, TYPE, PROCESS_ID, VERSION FROM LIVE_ACTIVITY
                                WHERE JOB_ID = @JobID";
				DatabaseCommand command = database.GetSqlStringCommand(query);
                database.AddInParameter(command, "@JobID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                using (DatabaseReader reader = database.ExecuteReader(command))
				{
					// Each row becomes one LiveActivitySummary, added in the order the reader
					// returns them.
					while (reader.Read())
					{
						liveActivity = new LiveActivitySummary();
						liveActivity.JobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						liveActivity.EmbeddedProcessCount = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						liveActivity.NodeId = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						liveActivity.SubNodeId = Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
						// Status and type are stored as numbers and cast straight to the enums, so
						// an unknown code becomes an enum value with no named member instead of an
						// error.
						liveActivity.ActivityStatus = (LiveActivityStatus)Convert.ToInt32(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
						liveActivity.ActivityType = (LiveActivityType)Convert.ToInt32(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // The process identity is built fresh here, so ProcessId and Version below
                        // are always assigned onto a new object.
                        liveActivity.ActivityProcessIdentity = new ProcessActivityIdentity();
						liveActivity.ActivityProcessIdentity.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(6));
						liveActivity.ActivityProcessIdentity.Version = Convert.ToDouble(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
						liveActivities.Add(liveActivity);
					}
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseErrorOccurred, exception);
			}
			// The collection is returned from outside the try, after the reader has been disposed.
			return liveActivities;
		}
		/// <summary>
		/// Gets the process activity summary.
		/// </summary>
		/// <param name="processActivityIdentity">The process activity identity.</param>
		/// <returns></returns>
		public ProcessActivitySummary GetProcessActivitySummary(ProcessActivityIdentity processActivityIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processActivityIdentity", processActivityIdentity);
			try
			{
				// Remains null when no ACTIVITY row matches the process, version and node.
				ProcessActivitySummary processActivitySummary = null;
				DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Primary);
				// Looks up the design-time activity definition, not the live instance, keyed by
				// process id, version and node id.
				string query = @"SELECT STORE_VARIABLE_HISTORY,  ACTIVITY_TYPE FROM ACTIVITY WHERE 
						    PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";
				DatabaseCommand command = database.GetSqlStringCommand(query);
				database.AddInParameter(command, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processActivityIdentity.ProcessId.ToString()));
				database.AddInParameter(command, "@Version", DbType.Decimal, processActivityIdentity.Version);
				database.AddInParameter(command, "@NodeId", DbType.Int32, processActivityIdentity.NodeId);
				using (DatabaseReader reader = database.ExecuteReader(command))
				{
					// A while loop is used, so if several rows matched, the last row read would
					// determine the returned summary.
					while (reader.Read())
					{
						processActivitySummary = new ProcessActivitySummary();
						// The caller's identity object is stored by reference, not copied into the
						// summary.
						processActivitySummary.ProcessActivityIdentity = processActivityIdentity;
						processActivitySummary.StoreVariableHistory = Convert.ToBoolean(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						processActivitySummary.ActivityType = (ActivityType)Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
					}
				}
				// Null is returned when no row was read.
				return processActivitySummary;
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseErrorOccurred, exception);
			}
		}
		/// <summary>
		/// Gets the process activity identity.
		/// </summary>
		/// <param name="processActivityIdentity">The process activity identity.</param>
		/// <returns>ProcessActivityIdentity</returns>
		public ProcessActivityIdentity GetProcessActivityIdentity(ProcessActivityIdentity processActivityIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processActivityIdentity", processActivityIdentity);
			try
			{

				// A Version of zero or less means the latest published version is wanted. For
				// example, ProcessId set and Version 0: if the latest published map version is 3,
				// the query below runs with 3. An empty ProcessId skips this lookup and queries
				// with the Version as given.
				if (!string.IsNullOrEmpty(processActivityIdentity.ProcessId) && processActivityIdentity.Version <= 0)
				{
					//Get the latest version from the given process identity.
					ProcessIdentity identity = new ProcessIdentity();
					identity.Id = processActivityIdentity.ProcessId;
					// Goes through the process repository from RepositoryFactory rather than this
					// class, asking only for Published maps.
					ProcessVersion processVersion = RepositoryFactory.CreateProcessRepository().GetLatestMapVersion(identity, ProcessStatusType.Published, false);
					// Writes the resolved version back onto the caller's object, so the caller
					// sees it after the method returns.
					processActivityIdentity.Version = processVersion.LatestVersion;
				}
				DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Primary);
				// Resolves the node id from the activity's name within one process version; the
				// name must match ACTIVITY_NAME as stored.
				string query = @"SELECT NODE_ID FROM ACTIVITY WHERE 
						    PROCESS_ID = @ProcessId AND VERSION = @Version AND ACTIVITY_NAME = @ActivityName";
				DatabaseCommand command = database.GetSqlStringCommand(query);
				database.AddInParameter(command, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processActivityIdentity.ProcessId.ToString()));
				database.AddInParameter(command, "@Version", DbType.Decimal, processActivityIdentity.Version);
				database.AddInParameter(command, "@ActivityName", DbType.String, processActivityIdentity.ActivityName);
				using (DatabaseReader reader = database.ExecuteReader(command))
				{
					// Only the first row is used if more than one activity has the same name.
					if (reader.Read())
					{
						processActivityIdentity.NodeId = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
					else
					{
						// A missing activity is reported as a user error, while database failures
						// become system errors in the catch below.
						throw ExceptionHandler.CreateUserException(ErrorCode.ActivityNotFound);
					}
				}
				// Returns the same instance that was passed in, now with NodeId filled in and, if
				// it was resolved, Version too.
				return processActivityIdentity;
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseErrorOccurred, exception);
			}
		}
		/// <summary>
		/// Gets the job activity identity.
		/// </summary>
		/// <param name="jobActivityIdentity">The job activity identity.</param>
		/// <returns>JobActivityIdentity</returns>
		public JobActivityIdentity GetJobActivityIdentity(JobActivityIdentity jobActivityIdentity)
		{
			ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
			try
			{
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Primary);
				// Searches live activities of one job by node name. The @ProcessId parameter
				// carries the job id, not a process id.
				string query = @"SELECT NODE_ID FROM LIVE_ACTIVITY WHERE 
						    JOB_ID = @ProcessId AND NODE_NAME = @ActivityName";
				DatabaseCommand command = database.GetSqlStringCommand(query);
				// JobId is converted to binary to match the JOB_ID column, the same way as in the
				// other live activity queries.
				database.AddInParameter(command, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId.ToString()));
				database.AddInParameter(command, "@ActivityName", DbType.String, jobActivityIdentity.NodeName);
				using (DatabaseReader reader = database.ExecuteReader(command))
				{
					if (reader.Read())
					{
						// Only NodeId is set on the caller's object; the other fields keep the
						// values the caller supplied.
						jobActivityIdentity.NodeId = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
					else
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.ActivityNotFound);
					}
				}
				// Returns the caller's instance, so changes are visible through the original
				// reference as well.
				return jobActivityIdentity;
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseErrorOccurred, exception);
			}
		}
		/// <summary>
		/// Gets the live activities summary.
		/// </summary>
		/// <param name="jobActivityIdentity">The job activity identity.</param>
		/// <returns>
		/// LiveActivitySummary for a particular JobId
		/// </returns>
		public LiveActivitySummary GetLiveActivitySummary(JobActivityIdentity jobActivityIdentity)
		{
			ArgumentValidator.ValidateForNotNull("JobActivityIdentity", jobActivityIdentity);
			try
			{
				// Filled in only when a row is found; the else branch below throws, so the lines
				// after the if/else never see null.
				LiveActivitySummary liveActivity = null;
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Primary);
				// Unlike GetActivityPerformingResource, Locked activities are also matched here,
				// and no sub node filter is applied. Columns are read by position, so the order of
				// this SELECT list must stay in step with the indexes used in the mapping below.
				string query = @"SELECT TAKEN_TIME ,NODE_NAME, TYPE,ACTIVITY_STATUS, DUE_DATE, USE_ADV_WORKFLOW_RULES,SUB_NODE_ID, 
						    PENDING_TIME,MONITORING_DUE_DATE, EXPECTED_COST, EXPECTED_DURATION_IN_SECONDS, FIXED_COST, SAVED_ACTIVITY,
                            PROCESS_ID, VERSION, PROCESS_NAME    
						    FROM LIVE_ACTIVITY WHERE JOB_ID = @JOBID AND EMBEDDED_PROCESS_COUNT = @EMBEDDEDPROCESSCOUNT AND 
						    NODE_ID = @NODEID AND (ACTIVITY_STATUS = @ActiveActivity  OR ACTIVITY_STATUS = @SavedActivity OR ACTIVITY_STATUS = @ActiveActivityPendingCompletion OR ACTIVITY_STATUS = @LockedActivity)";
				DatabaseCommand command = database.GetSqlStringCommand(query);
				database.AddInParameter(command, "@JOBID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
				// EmbeddedProcessCount and NodeId are converted explicitly to Int16 to match the
				// DbType declared for these parameters.
				database.AddInParameter(command, "@EMBEDDEDPROCESSCOUNT", DbType.Int16, Convert.ToInt16(jobActivityIdentity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
				database.AddInParameter(command, "@NODEID", DbType.Int16, Convert.ToInt16(jobActivityIdentity.NodeId, CultureInfo.InvariantCulture));
				database.AddInParameter(command, "@ActiveActivity", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Active, CultureInfo.InvariantCulture));
				database.AddInParameter(command, "@SavedActivity", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Saved, CultureInfo.InvariantCulture));
				database.AddInParameter(command, "@ActiveActivityPendingCompletion", DbType.Int16, Convert.ToInt16(LiveActivityStatus.ActiveActivityPendingCompletion, CultureInfo.InvariantCulture));
				database.AddInParameter(command, "@LockedActivity", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Locked, CultureInfo.InvariantCulture));
				using (DatabaseReader reader = database.ExecuteReader(command))
				{
					// Only the first matching row is mapped.
					if (reader.Read())
					{
						liveActivity = new LiveActivitySummary();
						liveActivity.TakenTime = Convert.ToDateTime(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						liveActivity.NodeName = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
						liveActivity.ActivityType = (LiveActivityType)Convert.ToInt32(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						liveActivity.ActivityStatus = (LiveActivityStatus)Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
						liveActivity.ActivityDueDate = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
						liveActivity.UseAdvancedWorkflowRules = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
						liveActivity.SubNodeId = Convert.ToInt16(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
						liveActivity.PendingTime = Convert.ToDateTime(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
						liveActivity.MonitoringDueDate = Convert.ToDateTime(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
						liveActivity.ExpectedCost = Convert.ToDouble(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        liveActivity.ExpectedDurationInSeconds = Convert.ToDouble(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
						liveActivity.FixedCost = Convert.ToDouble(reader.GetColumnValue(11), CultureInfo.InvariantCulture);
						// SAVED_ACTIVITY is the only column in this block checked for DBNull; the
						// other columns are converted directly, so they are expected to hold
						// values.
						if (!reader.IsDBNull(12))
						{
							liveActivity.SavedActivity = Convert.ToString(reader.GetColumnValue(12), CultureInfo.InvariantCulture);
						}
					}
					else
					{
						// No live activity in one of the four accepted states means the job is
						// reported as being in an invalid state.
						throw ExceptionHandler.CreateUserException(ErrorCode.JobInvalidState);
					}
					// These reads still use the current row, which is the same row mapped above,
					// because the reader has not been advanced. They fill the
					// ActivityProcessIdentity that LiveActivitySummary already holds; no new
					// identity object is created here.
					liveActivity.ActivityProcessIdentity.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(13));
					liveActivity.ActivityProcessIdentity.Version = Convert.ToDouble(reader.GetColumnValue(14), CultureInfo.InvariantCulture);
					liveActivity.ActivityProcessIdentity.ProcessName = Convert.ToString(reader.GetColumnValue(15), CultureInfo.InvariantCulture);
				}
				// Never null at this point: either a row was mapped or an exception was thrown.
				return liveActivity;
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseErrorOccurred, exception);
			}
		}
		/// <summary>
		/// Gets the activity input output variables.
		/// </summary>
		/// <param name="processActivityIdentity">The process activity identity.</param>
		/// <param name="variableInputOutput">The variable input output.</param>
		/// <param name="outputVariables">Output variables</param>
		/// <returns> InputOutputVariables.</returns>
		public InputOutputVariables GetActivityInputOutputVariables(ProcessActivityIdentity processActivityIdentity, VariableInputOutput variableInputOutput,
            VariableCollection outputVariables = null)
		{
			//Validating the parameter
			ArgumentValidator.ValidateForNotNull("processActivityIdentity", processActivityIdentity);
			// The optional outputVariables is not validated; null is allowed and means "no output
			// filter".
			ArgumentValidator.ValidateForNotNull("variableInputOutput", variableInputOutput);
			//local variable declaration
			try
			{
				// Both lists start empty, so an activity with no variables returns an object with
				// two empty lists.
				InputOutputVariables inputOutputVariables = new InputOutputVariables();
				Variable variable = null;
				//Get the database accessor
				DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Primary);
                string query = @"SELECT VAR_ID, INPUT_OUTPUT,BASE_VARIABLE_TYPE  FROM  ACTIVITY_VARIABLE WHERE PROCESS_ID = @ProcessId AND 
                                VERSION = @Version AND NODE_ID = @NodeId";
				// The filter excludes the opposite direction. For an Input request the bound value
				// is Output, so rows marked Output are dropped. Any other request value adds no
				// filter and returns every variable of the node.
				if (variableInputOutput == VariableInputOutput.Input || variableInputOutput == VariableInputOutput.Output)
				{
					query = query + " AND INPUT_OUTPUT <> @VariableInputOutput";
				}
                // Appended after the optional filter so ORDER BY stays at the end of the
                // statement; both lists keep this VARIABLE_ORDER sequence.
                query = query + " ORDER BY VARIABLE_ORDER";
				//making a database command to get all the variables from database
				DatabaseCommand command = database.GetSqlStringCommand(query);
				//add parameter to the command
				database.AddInParameter(command, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processActivityIdentity.ProcessId.ToString()));
				database.AddInParameter(command, "@Version", DbType.Decimal, processActivityIdentity.Version);
				database.AddInParameter(command, "@NodeId", DbType.Int32, processActivityIdentity.NodeId);
				// These branches must match the condition above: the parameter is bound only when
				// the placeholder was added to the query.
				if (variableInputOutput == VariableInputOutput.Input)
				{
					database.AddInParameter(command, "@VariableInputOutput", DbType.Int32, Convert.ToInt32(VariableInputOutput.Output, CultureInfo.InvariantCulture));
				}
				else if (variableInputOutput == VariableInputOutput.Output)
				{
					database.AddInParameter(command, "@VariableInputOutput", DbType.Int32, Convert.ToInt32(VariableInputOutput.Input, CultureInfo.InvariantCulture));
				}
				//execute the command to get all the appropriate variables
				using (DatabaseReader reader = database.ExecuteReader(command))
				{
					// Each row becomes one new Variable, placed in exactly one of the two lists
					// or, for an output that fails the filter, in neither.
					while (reader.Read())
					{
						variable = new Variable();
						variable.Identity = new VariableIdentity();
						// The id is trimmed, which matters for the case-insensitive comparison
						// with outputVariables below.
						variable.Identity.Id = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
						// Owner and version come from the request, not the row, so every variable
						// is tagged with the identity the caller passed.
						variable.Identity.OwnerId = processActivityIdentity.ProcessId;
						variable.Identity.Version = processActivityIdentity.Version;
                        // A null BASE_VARIABLE_TYPE leaves BaseVariableType at its default instead
                        // of failing the conversion.
                        if (!reader.IsDBNull(2))
                        {
                            variable.BaseVariableType = (VariableType)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }                 
						//add a variable to the list based on the variable type
						if (Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture) == Convert.ToInt32(VariableInputOutput.Input, CultureInfo.InvariantCulture))
						{
							// Only rows whose INPUT_OUTPUT equals the Input code go here. Every
							// other value, including any code other than Input or Output, falls
							// into the output branch.
							inputOutputVariables.InputVariables.Add(variable);
						}
						else
						{
							// A non-empty outputVariables acts as an allow-list; null or empty
							// keeps every output row.
							if (outputVariables != null && outputVariables.Count > 0)
							{ 
								//check for version mismatch
								if (outputVariables.Find(delegate(Variable outputVar)
								{ return outputVar.Identity.Id.ToUpper(CultureInfo.InvariantCulture) == variable.Identity.Id.ToUpper(CultureInfo.InvariantCulture); }) != null)
								{
									// Matching ignores case through invariant upper-casing. For
									// example, a row id "amount" matches an entry "AMOUNT", so
									// that row is kept.
									inputOutputVariables.OutputVariables.Add(variable);
								}
							}
							else
							{
								// With no allow-list, every non-input row is returned as an output
								// variable.
								inputOutputVariables.OutputVariables.Add(variable);
							}
						}
					}
				}
				// Returned inside the try, after the using block has disposed the reader.
				return inputOutputVariables;
			}
			catch (DbException exception)
			{
				// Wraps only DbException. The user-facing validation errors above are thrown
				// before the try and are not affected.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseErrorOccurred, exception);
			}
		}
	}
}
