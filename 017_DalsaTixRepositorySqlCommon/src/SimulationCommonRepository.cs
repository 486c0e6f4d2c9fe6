/*
 * Saves simulation results into the simulator database, with one method per result table. Each
 * method checks its arguments, deletes every row in its table whose SIM_ID matches the given
 * simulation id, then inserts the new rows: one row per collection item, or a single row for the
 * summary. Every command is a parameterized SQL string run through a DatabaseAccessor built from
 * SimulatorDBConnectionString. Every SIM_ID and every process or resource id is bound as Binary
 * after passing through BinaryConverter.ConvertStringToByte. Because each save clears before it
 * writes, calling a method again for the same simulation replaces that table's results instead of
 * adding to them. The methods share nothing but the connection string, so they can be called in
 * any order. This define keeps the SuppressMessage attribute below in the compiled assembly, since
 * that attribute is only emitted when CODE_ANALYSIS is defined.
 */
#define CODE_ANALYSIS

using System;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Simulation.Results;

namespace DalsaTix.Repository.SqlCommon
{
	public partial class SimulationCommonRepository : BaseRepository, ISimulationRepository
	{
		#region New Methods
		[SuppressMessage("Microsoft.Design", "CA1062:validate value before using it", Justification = "string can be null or empty")]
		public string FormatString(string value)
		{
			string formatedString = string.Empty;

			formatedString = value.Replace("'", "''");

			return formatedString;
		}
		#endregion

		#region Simulation Results

		/// <summary>
		/// Writes the summary row for a simulation as a delete by SIM_ID followed by one insert, so
		/// a repeated call for the same id overwrites the earlier summary rather than adding a
		/// second row.
		/// </summary>
		public void SaveSimResultsSummary(string simulationId, SimulationResultSummary simulationResultSummary)
		{
			// Both checks run before any database work, so bad input never reaches the delete. The
			// summary is checked first, so when both arguments are bad the error names
			// simulationResultSummary.
			ArgumentValidator.ValidateForNotNull("simulationResultSummary", simulationResultSummary);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);
			
			// Only DbException is caught below. An exception from BinaryConverter or from reading
			// the summary's properties passes through unwrapped.
			try
			{
				// The delete and the insert each get their own accessor and command and run one
				// after the other. If the insert fails, this method does nothing to bring back the
				// deleted row.
				DatabaseAccessor deleteDao = new DatabaseAccessor(this.SimulatorDBConnectionString);
				string deleteSql = "DELETE FROM SIM_RESULTS_SUMMARY WHERE SIM_ID = @SimulationId";
				DatabaseCommand cmdDelete = deleteDao.GetSqlStringCommand(deleteSql);
				// The text id is turned into bytes and bound as Binary to match SIM_ID. The insert
				// binds @SimId the same way, so the row it writes is the one a later delete for
				// this id will find.
				deleteDao.AddInParameter(cmdDelete, "@SimulationId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
				deleteDao.ExecuteNonQuery(cmdDelete);

				DatabaseAccessor insertDao = new DatabaseAccessor(this.SimulatorDBConnectionString);
				// Each VALUES placeholder pairs with one AddInParameter name below. A new column
				// needs an entry in the column list, in the VALUES list and in a binding, with the
				// names kept in step.
				string insertSql = @"INSERT INTO SIM_RESULTS_SUMMARY (SIM_ID, SIM_NAME, 
							CATEGORY_NAME, START_TIME, END_TIME, NUM_OF_JOBS_CREATED, 
							NUM_OF_JOBS_COMPLETED, NUM_OF_EXCEPTIONS, 
							OVERALL_EXPECTED_COST, OVERALL_COST, 
							AVG_EXPECTED_COST_PER_PROCESS, AVG_COST_PER_PROCESS, 
							AVG_EXP_PROCESS_DURATION_MINS, AVG_PROCESS_DURATION_MINS, 
							AVG_PERC_RES_UTIL_VS_AVAIL, AVG_PERC_RES_UTIL_VS_TIME) 
							VALUES (@SimId, @SimName, @CatName, @StartTime, @EndTime, 
                                    @NumberCreated, @NumberCompleted, @NumberExceptions, 
                                    @ExpectedCost, @OverallCost, @ExpectedCostPerProcess, @AverageCostPerProcess,
                                    @AverageExpectedProcessDuration, @AverageProcessDuration,
                                    @AveragePercentAvailable, @AveragePercentTime)";
				DatabaseCommand cmdInsert = insertDao.GetSqlStringCommand(insertSql);
				insertDao.AddInParameter(cmdInsert, "@SimId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
				insertDao.AddInParameter(cmdInsert, "@SimName", System.Data.DbType.String, simulationResultSummary.SimulationName);
				insertDao.AddInParameter(cmdInsert, "@CatName", System.Data.DbType.String, simulationResultSummary.CategoryName);
				// Start and end times go as DateTime; the counts that follow are bound as Int32.
				insertDao.AddInParameter(cmdInsert, "@StartTime", System.Data.DbType.DateTime, simulationResultSummary.StartTime);
				insertDao.AddInParameter(cmdInsert, "@EndTime", System.Data.DbType.DateTime, simulationResultSummary.EndTime);
				insertDao.AddInParameter(cmdInsert, "@NumberCreated", System.Data.DbType.Int32, simulationResultSummary.NumberOfJobsCreated);
				insertDao.AddInParameter(cmdInsert, "@NumberCompleted", System.Data.DbType.Int32, simulationResultSummary.NumberOfJobsCompleted);
				insertDao.AddInParameter(cmdInsert, "@NumberExceptions", System.Data.DbType.Int32, simulationResultSummary.NumberOfExceptions);
				// The four cost figures are bound as Double. The two average durations in minutes
				// are bound as Int32, and the two utilization percentages at the end as Int16.
				insertDao.AddInParameter(cmdInsert, "@ExpectedCost", System.Data.DbType.Double, simulationResultSummary.OverallExpectedCost);
				insertDao.AddInParameter(cmdInsert, "@OverallCost", System.Data.DbType.Double, simulationResultSummary.OverallCost);
				insertDao.AddInParameter(cmdInsert, "@ExpectedCostPerProcess", System.Data.DbType.Double, simulationResultSummary.AverageExpectedCostPerProcess);
				insertDao.AddInParameter(cmdInsert, "@AverageCostPerProcess", System.Data.DbType.Double, simulationResultSummary.AverageCostPerProcess);
				insertDao.AddInParameter(cmdInsert, "@AverageExpectedProcessDuration", System.Data.DbType.Int32, simulationResultSummary.AverageExpProcessDurationMins);
				insertDao.AddInParameter(cmdInsert, "@AverageProcessDuration", System.Data.DbType.Int32, simulationResultSummary.AverageProcessDurationMins);
				insertDao.AddInParameter(cmdInsert, "@AveragePercentAvailable", System.Data.DbType.Int16, simulationResultSummary.AveragePercentageResourceUtilizationVSAvail);
				insertDao.AddInParameter(cmdInsert, "@AveragePercentTime", System.Data.DbType.Int16, simulationResultSummary.AveragePercentageResourceUtilizationVSTime);
				insertDao.ExecuteNonQuery(cmdInsert);
			}
			catch (DbException dbException)
			{
				// The DbException is handed to ExceptionHandler with ErrorCode.DatabaseError, and
				// the exception it creates is what callers receive; every save method in this file
				// ends the same way.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}
		}

		/// <summary>
		/// Replaces all process-map rows of a simulation with one row per item of
		/// simResultsProcessMap. An empty collection passes validation and just clears the
		/// simulation's rows.
		/// </summary>
		public void SaveSimResultsProcessMap(string simulationId, SimulationProcessResultCollection simResultsProcessMap)
		{
			ArgumentValidator.ValidateForNotNull("simResultsProcessMap", simResultsProcessMap);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);
			
			try
			{
				DatabaseAccessor deleteDao = new DatabaseAccessor(this.SimulatorDBConnectionString);
				string deleteSql = "DELETE FROM SIM_RESULTS_PROCESS_MAP WHERE SIM_ID = @SimulationId";
				DatabaseCommand cmdDelete = deleteDao.GetSqlStringCommand(deleteSql);
				deleteDao.AddInParameter(cmdDelete, "@SimulationId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
				deleteDao.ExecuteNonQuery(cmdDelete);

				// Items are inserted in enumeration order, each with its own accessor and command.
				// Duplicate items are written as separate rows. A failure part way through leaves
				// the delete and the rows inserted so far in place, and the error is then wrapped.
				foreach (SimulationProcessResult process in simResultsProcessMap)
				{
					DatabaseAccessor insertDao = new DatabaseAccessor(this.SimulatorDBConnectionString);
					string insertSql = @"INSERT INTO SIM_RESULTS_PROCESS_MAP (SIM_ID, PROCESS_ID, 
						                                    VERSION, PROCESS_NAME, JOBS_EXPECTED_TO_CREATE, 
						                                    TOTAL_JOBS_CREATED, TOTAL_EXCEPTIONS_CREATED, 
						                                    JOBS_EXPECTED_TO_COMPLETE, TOTAL_JOBS_COMPLETED, 
						                                    JOB_EXPECTED_COST, AVG_COST_OF_COMPLETED_JOBS, 
						                                    JOB_EXPECTED_DURATION_IN_MINS, AVG_JOB_DURATION_IN_MINS) 
						                                    VALUES (@SimId, @ProcessId, @Version, @ProcessName,
                                                        @ExpectedToCreate, @TotalCreated, @ExceptionsCreated,
                                                        @ExpectedToComplete, @TotalCompleted,
                                                        @ExpectedCost, @AverageCompletedCost,
                                                        @ExpectedDuration, @AverageDuration)";
					DatabaseCommand cmdInsert = insertDao.GetSqlStringCommand(insertSql);
					// @SimId is the same for every row of the loop; the process's own id, version
					// and name come from its Identity.
					insertDao.AddInParameter(cmdInsert, "@SimId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
					insertDao.AddInParameter(cmdInsert, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(process.Identity.Id));
					// Version is bound as Double, while the job counts and the two durations in
					// minutes below are Int32 and the two costs are Double.
					insertDao.AddInParameter(cmdInsert, "@Version", System.Data.DbType.Double, process.Identity.Version);
					insertDao.AddInParameter(cmdInsert, "@ProcessName", System.Data.DbType.String, process.Identity.Name);
					insertDao.AddInParameter(cmdInsert, "@ExpectedToCreate", System.Data.DbType.Int32, process.JobsExpectedToCreate);
					insertDao.AddInParameter(cmdInsert, "@TotalCreated", System.Data.DbType.Int32, process.TotalJobsCreated);
					insertDao.AddInParameter(cmdInsert, "@ExceptionsCreated", System.Data.DbType.Int32, process.TotalExceptionsCreated);
					insertDao.AddInParameter(cmdInsert, "@ExpectedToComplete", System.Data.DbType.Int32, process.JobsExpectedToComplete);
					insertDao.AddInParameter(cmdInsert, "@TotalCompleted", System.Data.DbType.Int32, process.TotalJobsCompleted);
					insertDao.AddInParameter(cmdInsert, "@ExpectedCost", System.Data.DbType.Double, process.JobExpectedCost);
					insertDao.AddInParameter(cmdInsert, "@AverageCompletedCost", System.Data.DbType.Double, process.AverageCostOfCompletedJobs);
					insertDao.AddInParameter(cmdInsert, "@ExpectedDuration", System.Data.DbType.Int32, process.JobExpectedDurationInMins);
					insertDao.AddInParameter(cmdInsert, "@AverageDuration", System.Data.DbType.Int32, process.AverageJobDurationInMins);
					insertDao.ExecuteNonQuery(cmdInsert);
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}
		}

		/// <summary>
		/// Replaces a simulation's rows that link an associated process to its parent process, one
		/// row per item of simResultsAssociatedMap.
		/// </summary>
		public void SaveSimResultsAssociatedMap(string simulationId, SimulationAssociatedProcessResultCollection simResultsAssociatedMap)
		{
			ArgumentValidator.ValidateForNotNull("simResultsAssociatedMap", simResultsAssociatedMap);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);
			
			try
			{
				DatabaseAccessor deleteDao = new DatabaseAccessor(this.SimulatorDBConnectionString);
				string deleteSql = "DELETE FROM SIM_RESULTS_ASSOCIATED_MAP WHERE SIM_ID = @SimulationId";
				DatabaseCommand cmdDelete = deleteDao.GetSqlStringCommand(deleteSql);
				deleteDao.AddInParameter(cmdDelete, "@SimulationId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
				deleteDao.ExecuteNonQuery(cmdDelete);

				foreach (SimulationAssociatedProcessResult associatedMap in simResultsAssociatedMap)
				{
					DatabaseAccessor insertDao = new DatabaseAccessor(this.SimulatorDBConnectionString);
					string insertSql = @"INSERT INTO SIM_RESULTS_ASSOCIATED_MAP (SIM_ID, ASSOCIATED_PROCESS_ID, 
						                                        PARENT_PROCESS_ID, ASSOCIATED_PROCESS_VERSION, 
						                                        PARENT_PROCESS_VERSION, ASSOCIATED_MAP_NAME, 
						                                        PARENT_MAP_NAME, ASSOCIATED_MAP_TYPE, NUMBER_OF_JOBS) 
						                                        VALUES (@SimId, @ProcessId, @ParentProcessId, 
                                                                    @Version, @ParentVersion, 
                                                                    @ProcessName, @ParentProcessName,
                                                                    @MapType, @NumberOfJobs)";
					DatabaseCommand cmdInsert = insertDao.GetSqlStringCommand(insertSql);
					insertDao.AddInParameter(cmdInsert, "@SimId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
					// Each row holds two process identities. AssociatedProcess fills the
					// ASSOCIATED_PROCESS_ID, ASSOCIATED_PROCESS_VERSION and ASSOCIATED_MAP_NAME
					// columns, and ParentProcess fills the PARENT_ ones, so swapping the two would
					// invert the link.
					insertDao.AddInParameter(cmdInsert, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(associatedMap.AssociatedProcess.Id));
					insertDao.AddInParameter(cmdInsert, "@ParentProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(associatedMap.ParentProcess.Id));
					insertDao.AddInParameter(cmdInsert, "@Version", System.Data.DbType.Double, associatedMap.AssociatedProcess.Version);
					insertDao.AddInParameter(cmdInsert, "@ParentVersion", System.Data.DbType.Double, associatedMap.ParentProcess.Version);
					insertDao.AddInParameter(cmdInsert, "@ProcessName", System.Data.DbType.String, associatedMap.AssociatedProcess.Name);
					insertDao.AddInParameter(cmdInsert, "@ParentProcessName", System.Data.DbType.String, associatedMap.ParentProcess.Name);
					// AssociatedProcessType goes into ASSOCIATED_MAP_TYPE bound as Int16, and
					// NumberOfJobs as Int32.
					insertDao.AddInParameter(cmdInsert, "@MapType", System.Data.DbType.Int16, associatedMap.AssociatedProcessType);
					insertDao.AddInParameter(cmdInsert, "@NumberOfJobs", System.Data.DbType.Int32, associatedMap.NumberOfJobs);
					insertDao.ExecuteNonQuery(cmdInsert);
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}
		}

		/// <summary>
		/// Replaces a simulation's job counts per resource and process, one row per item of
		/// simResultsResourceJob.
		/// </summary>
		public void SaveSimResultsResourceJob(string simulationId, SimulationResourceJobResultCollection simResultsResourceJob)
		{
			ArgumentValidator.ValidateForNotNull("simResultsResourceJob", simResultsResourceJob);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);
			
			try
			{
				DatabaseAccessor deleteDao = new DatabaseAccessor(this.SimulatorDBConnectionString);
				string deleteSql = "DELETE FROM SIM_RESULTS_RESOURCE_JOB WHERE SIM_ID = @SimulationId";
				DatabaseCommand cmdDelete = deleteDao.GetSqlStringCommand(deleteSql);
				deleteDao.AddInParameter(cmdDelete, "@SimulationId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
				deleteDao.ExecuteNonQuery(cmdDelete);

				foreach (SimulationResourceJobResult resourceJob in simResultsResourceJob)
				{
					DatabaseAccessor insertDao = new DatabaseAccessor(this.SimulatorDBConnectionString);
					string insertSql = @"INSERT INTO SIM_RESULTS_RESOURCE_JOB (SIM_ID, RESOURCE_ID, 
						                                    PROCESS_ID, RESOURCE_NAME, NT_USER_ID, MAP_NAME, 
						                                    NUM_OF_JOBS_CREATED) 
						                                    VALUES (@SimId, @ResourceId, @ProcessId, @ResourceName, 
                                                                    @NTUserId, @MapName, @NumberOfJobsCreated)";
					DatabaseCommand cmdInsert = insertDao.GetSqlStringCommand(insertSql);
					// @ProcessId is added before @ResourceId, the reverse of the column list. Each
					// binding names its own placeholder, so the names, not the order of these
					// calls, must stay in step with the SQL.
					insertDao.AddInParameter(cmdInsert, "@SimId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
					insertDao.AddInParameter(cmdInsert, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceJob.ProcessIdentity.Id));
					insertDao.AddInParameter(cmdInsert, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceJob.ResourceIdentity.Id));
					// Resource name and user id are both bound as String from ResourceIdentity.
					insertDao.AddInParameter(cmdInsert, "@ResourceName", System.Data.DbType.String, resourceJob.ResourceIdentity.Name);
					insertDao.AddInParameter(cmdInsert, "@NTUserId", System.Data.DbType.String, resourceJob.ResourceIdentity.UserId);
					// MAP_NAME takes the process identity's Name, so the map name stored here is
					// the process's name.
					insertDao.AddInParameter(cmdInsert, "@MapName", System.Data.DbType.String, resourceJob.ProcessIdentity.Name);
					insertDao.AddInParameter(cmdInsert, "@NumberOfJobsCreated", System.Data.DbType.Int32, resourceJob.NumberOfJobsCreated);
					insertDao.ExecuteNonQuery(cmdInsert);
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}
		}

		/// <summary>
		/// Replaces a simulation's per-resource totals, one row per item of simResultsResource.
		/// Unlike SIM_RESULTS_RESOURCE_JOB, these rows carry no process id.
		/// </summary>
		public void SaveSimResultsResource(string simulationId, SimulationResourceResultCollection simResultsResource)
		{
			ArgumentValidator.ValidateForNotNull("simResultsResource", simResultsResource);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);

			try
			{
				DatabaseAccessor deleteDao = new DatabaseAccessor(this.SimulatorDBConnectionString);
				string deleteSql = "DELETE FROM SIM_RESULTS_RESOURCE WHERE SIM_ID = @SimulationId";
				DatabaseCommand cmdDelete = deleteDao.GetSqlStringCommand(deleteSql);
				deleteDao.AddInParameter(cmdDelete, "@SimulationId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
				deleteDao.ExecuteNonQuery(cmdDelete);

				foreach (SimulationResourceResult resource in simResultsResource)
				{
					DatabaseAccessor insertDao = new DatabaseAccessor(this.SimulatorDBConnectionString);
					string insertSql = @"INSERT INTO SIM_RESULTS_RESOURCE (SIM_ID, RESOURCE_ID, 
						                                    RESOURCE_NAME, NT_USER_ID, TOT_NUM_OF_JOBS_CREATED, 
						                                    TOT_ACTIVITIES_PERFORMED, BUSY_STATE_DURATION_IN_MINS, 
						                                    INACTIVE_STATE_DURATION_MINS, UNAVAIL_STATE_DURATION_MINS, 
						                                    CREATION_STATE_DURATION_MINS, PERC_UTILISATION_VS_AVAIL, 
						                                    PERC_UTILISATION_VS_TIME)
						                                    VALUES (@SimId, @ResourceId, @ResourceName, 
                                                                    @NTUserId, @NumberOfJobsCreated,
                                                                    @TotalActivitiesPerformed, @BusyStateDuration,
                                                                    @InactiveStateDuration, @UnavailableStateDuration,
                                                                    @CreationStateDuration, @PercentAvailable,
                                                                    @PercentTime)";
					DatabaseCommand cmdInsert = insertDao.GetSqlStringCommand(insertSql);
					insertDao.AddInParameter(cmdInsert, "@SimId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
					insertDao.AddInParameter(cmdInsert, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Identity.Id));
					insertDao.AddInParameter(cmdInsert, "@ResourceName", System.Data.DbType.String, resource.Identity.Name);
					// The resource's user id is stored as text in NT_USER_ID, bound like the
					// other names.
					insertDao.AddInParameter(cmdInsert, "@NTUserId", System.Data.DbType.String, resource.Identity.UserId);
					// TOT_NUM_OF_JOBS_CREATED takes TotalNumberOfJobsCreated, bound as Int32 under
					// the shorter name @NumberOfJobsCreated.
					insertDao.AddInParameter(cmdInsert, "@NumberOfJobsCreated", System.Data.DbType.Int32, resource.TotalNumberOfJobsCreated);
					insertDao.AddInParameter(cmdInsert, "@TotalActivitiesPerformed", System.Data.DbType.Int32, resource.TotalActivitiesPerformed);
					// The busy, inactive, unavailable and creation state durations are minutes,
					// each bound as Int32 into its own column in that order.
					insertDao.AddInParameter(cmdInsert, "@BusyStateDuration", System.Data.DbType.Int32, resource.BusyStateDurationInMins);
					insertDao.AddInParameter(cmdInsert, "@InactiveStateDuration", System.Data.DbType.Int32, resource.InactiveStateDurationMins);
					insertDao.AddInParameter(cmdInsert, "@UnavailableStateDuration", System.Data.DbType.Int32, resource.UnAvailStateDurationMins);
					insertDao.AddInParameter(cmdInsert, "@CreationStateDuration", System.Data.DbType.Int32, resource.CreationStateDurationMins);
					// The two utilization percentages are bound as Int16, as in the summary table.
					insertDao.AddInParameter(cmdInsert, "@PercentAvailable", System.Data.DbType.Int16, resource.PercentageUtilizationVSAvail);
					insertDao.AddInParameter(cmdInsert, "@PercentTime", System.Data.DbType.Int16, resource.PercentageUtilizationVSTime);
					insertDao.ExecuteNonQuery(cmdInsert);
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}
		}

		/// <summary>
		/// Replaces a simulation's counts of how often each resource performed each activity, one
		/// row per item of simResultsResourceActivity.
		/// </summary>
		public void SaveSimResultsResourceActivity(string simulationId, SimulationResourceActivityResultCollection simResultsResourceActivity)
		{
			ArgumentValidator.ValidateForNotNull("simResultsResourceActivity", simResultsResourceActivity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);

			try
			{
				DatabaseAccessor deleteDao = new DatabaseAccessor(this.SimulatorDBConnectionString);
				string deleteSql = "DELETE FROM SIM_RESULTS_RESOURCE_ACTIVITY WHERE SIM_ID = @SimulationId";
				DatabaseCommand cmdDelete = deleteDao.GetSqlStringCommand(deleteSql);
				deleteDao.AddInParameter(cmdDelete, "@SimulationId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
				deleteDao.ExecuteNonQuery(cmdDelete);

				foreach (SimulationResourceActivityResult resourceActivity in simResultsResourceActivity)
				{
					DatabaseAccessor insertDao = new DatabaseAccessor(this.SimulatorDBConnectionString);
					string insertSql = @"INSERT INTO SIM_RESULTS_RESOURCE_ACTIVITY (SIM_ID, RESOURCE_ID,
						                                    PROCESS_ID, NODE_ID, RESOURCE_NAME, NT_USER_ID, 
						                                    MAP_NAME, ACTIVITY_NAME, NUM_OF_TIMES_PERFORMED) 
						                                    VALUES (@SimId, @ResourceId, @ProcessId, 
                                                                    @NodeId, @ResourceName,
                                                                    @NTUserId, @MapName,
                                                                    @ActivityName, @NumberPerformed)";
					DatabaseCommand cmdInsert = insertDao.GetSqlStringCommand(insertSql);
					insertDao.AddInParameter(cmdInsert, "@SimId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
					insertDao.AddInParameter(cmdInsert, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceActivity.ResourceIdentity.Id));
					// The activity is found through ActivityIdentity. Its process id goes through
					// BinaryConverter like the other ids, while its node id is bound as a plain
					// Int16.
					insertDao.AddInParameter(cmdInsert, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceActivity.ActivityIdentity.ProcessId));
					insertDao.AddInParameter(cmdInsert, "@NodeId", System.Data.DbType.Int16, resourceActivity.ActivityIdentity.NodeId);
					// Resource name and user id come from ResourceIdentity, while the map and
					// activity names below come from ActivityIdentity.
					insertDao.AddInParameter(cmdInsert, "@ResourceName", System.Data.DbType.String, resourceActivity.ResourceIdentity.Name);
					insertDao.AddInParameter(cmdInsert, "@NTUserId", System.Data.DbType.String, resourceActivity.ResourceIdentity.UserId);
					// MAP_NAME takes ActivityIdentity.ProcessName, the same source the activity
					// table below uses for its MAP_NAME.
					insertDao.AddInParameter(cmdInsert, "@MapName", System.Data.DbType.String, resourceActivity.ActivityIdentity.ProcessName);
					insertDao.AddInParameter(cmdInsert, "@ActivityName", System.Data.DbType.String, resourceActivity.ActivityIdentity.ActivityName);
					insertDao.AddInParameter(cmdInsert, "@NumberPerformed", System.Data.DbType.Int32, resourceActivity.NumberOfTimesPerformed);
					insertDao.ExecuteNonQuery(cmdInsert);
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}
		}
		
		/// <summary>
		/// Replaces a simulation's per-activity averages, one row per item of simResultsActivity,
		/// with each activity given by its process id and node id.
		/// </summary>
		public void SaveSimResultsActivity(string simulationId, SimulationActivityResultCollection simResultsActivity)
		{
			ArgumentValidator.ValidateForNotNull("simResultsActivity", simResultsActivity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);
			
			try
			{
				DatabaseAccessor deleteDao = new DatabaseAccessor(this.SimulatorDBConnectionString);
				string deleteSql = "DELETE FROM SIM_RESULTS_ACTIVITY WHERE SIM_ID = @SimulationId";
				DatabaseCommand cmdDelete = deleteDao.GetSqlStringCommand(deleteSql);
				deleteDao.AddInParameter(cmdDelete, "@SimulationId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
				deleteDao.ExecuteNonQuery(cmdDelete);

				foreach (SimulationActivityResult activity in simResultsActivity)
				{
					DatabaseAccessor insertDao = new DatabaseAccessor(this.SimulatorDBConnectionString);
					string insertSql = @"INSERT INTO SIM_RESULTS_ACTIVITY (SIM_ID, PROCESS_ID, 
						                                    NODE_ID, ACTIVITY_NAME, NUM_OF_TIMES_PERFORMED, 
						                                    AVG_COST, AVG_LAG_TIME_IN_MINS, AVG_DURATION_IN_MINS, 
						                                    MAP_NAME) 
						                                    VALUES (@SimId, @ProcessId, 
                                                                    @NodeId, @ActivityName,
                                                                    @NumberPerformed, @AverageCost, 
                                                                    @AverageLagTime, @AverageDuration, @MapName)";
					DatabaseCommand cmdInsert = insertDao.GetSqlStringCommand(insertSql);
					insertDao.AddInParameter(cmdInsert, "@SimId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
					// Process id and node id are bound as in the resource-activity table: Binary
					// after conversion, and Int16.
					insertDao.AddInParameter(cmdInsert, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(activity.Identity.ProcessId));
					insertDao.AddInParameter(cmdInsert, "@NodeId", System.Data.DbType.Int16, activity.Identity.NodeId);
					insertDao.AddInParameter(cmdInsert, "@ActivityName", System.Data.DbType.String, activity.Identity.ActivityName);
					insertDao.AddInParameter(cmdInsert, "@NumberPerformed", System.Data.DbType.Int32, activity.NumberOfTimesPerformed);
					// The average cost is bound as Double; the average lag time and average
					// duration are minutes bound as Int32.
					insertDao.AddInParameter(cmdInsert, "@AverageCost", System.Data.DbType.Double, activity.AverageCost);
					insertDao.AddInParameter(cmdInsert, "@AverageLagTime", System.Data.DbType.Int32, activity.AverageLagTimeInMins);
					insertDao.AddInParameter(cmdInsert, "@AverageDuration", System.Data.DbType.Int32, activity.AverageDurationInMins);
					// MAP_NAME comes last in both the column list and the VALUES list, and takes
					// Identity.ProcessName.
					insertDao.AddInParameter(cmdInsert, "@MapName", System.Data.DbType.String, activity.Identity.ProcessName);
					insertDao.ExecuteNonQuery(cmdInsert);
				}
			}
			catch (DbException dbException)
			{
				// Any database failure in the delete or in any insert of the loop is wrapped with
				// ErrorCode.DatabaseError before it leaves the method.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}
		}
		#endregion
	}
}
