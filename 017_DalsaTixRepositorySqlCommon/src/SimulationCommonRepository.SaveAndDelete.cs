/*
 * Saves simulation records to the simulator database, deletes them along with their configuration
 * and result rows, and computes job statistics for one process from stored job data. Saving
 * replaces the SIMULATION row: an optional check rejects a name already used in the category, any
 * row with the same id is deleted, and a fresh row is inserted. Deleting first removes the
 * SIMULATION row only when it is unlocked or locked by the requesting resource. It then clears the
 * SIM_* tables in one batch and finally calls DeleteSimulationFullResults to clear run tables such
 * as JOB and JOB_HISTORY. Each method builds its own DatabaseAccessor on
 * SimulatorDBConnectionString, passes ids as binary through BinaryConverter, and rethrows
 * DbException as a system exception while other exceptions pass through.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Simulation;
using Tracking = DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class SimulationCommonRepository : BaseRepository, ISimulationRepository
    {
        #region Public Methods

        #region Save
        /// <summary>
        /// SaveSimulation
        /// Creates a new simulation in the database.
        /// </summary>
        /// <param name="simulation"></param>
        /// <exception cref="UserException"> When simulation name is duplicate. </exception>
        /// <exception cref="SystemException"> When save simulation has failed. </exception>
        private void SaveSimulationTable(Simulation simulation)
        {
            // Only the simulation itself is validated; SimSummary, its Identity and Category,
            // Timeframe and LastModifiedBy are used below without checks, so a null in any of them
            // surfaces as a NullReferenceException, which the DbException catch does not wrap.
            ArgumentValidator.ValidateForNotNull("simulation", simulation);

            // The catch below handles only DbException, so the UserException raised for a
            // duplicate name reaches the caller unchanged.
            try
            {
                // When IgnoreDuplicateNameCheck is true the lookup is skipped and this method
                // enforces no name rule at all.
                if (!simulation.IgnoreDuplicateNameCheck)
                {
                    // The check runs before the delete below, so a rejected save leaves the
                    // existing row untouched. A match on this simulation's own id is not treated
                    // as a duplicate, so saving again under the current name passes.
                    bool doesExist = CheckIfSimulationNameExists(simulation.SimSummary.Identity, simulation.SimSummary.Category);

                    if (doesExist)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.SimulationSimNameUnique, null);
                    }
                }

                // Both the delete and the insert are built from this one accessor.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SimulatorDB);

                // Removing any row with the same SIM_ID before inserting makes the save act as a
                // replace. For a new simulation the delete affects nothing and its count is not
                // checked. For an existing one every column is rewritten from the object,
                // including LOCKED_BY and the last-modified fields.
                string sqlStatement = @"DELETE FROM SIMULATION WHERE SIM_ID = @SimulationId";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                // The string id is turned into bytes for the binary SIM_ID column; every id in
                // this class is converted the same way, so stored rows match only ids encoded by
                // the same BinaryConverter.
                databaseAccessor.AddInParameter(databaseCommand, "@SimulationId", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));
                databaseAccessor.ExecuteNonQuery(databaseCommand);

                // Each column in the column list pairs with the parameter in the same position of
                // the VALUES list, and every placeholder needs a matching AddInParameter call on
                // the new command.
                sqlStatement = @"INSERT INTO SIMULATION 
								(SIM_ID, SIM_NAME , CATEGORY_ID , USE_BUS_CAL, USE_START_TIME, USE_END_TIME, 
								USE_HIST_WRKLDS, ALLOC_ACTIVITY_ALG, PROD_USE, USE_ACTUAL_ACT_PROBS, DESCRIPTION, 
								START_TIME, END_TIME, DURATION_IN_MINS, HIST_WRKLDS_START_TIME, HIST_WRKLDS_PERCENT, 
                                PROD_VALUE, LOCKED_BY, LAST_MODIFIED_DATE, LAST_MODIFIED_BY_USER) 
								VALUES 
                                (@SimulationId, @SimulationName, @CategoryId, @UseBusinessCalendar, @UseStartTime , @UseEndTime , 
                                @UseHistoricalWorkloads, @AllocateActivityAlgorithm , @ProductUse , @UseActualActivationProbability,
                                @Description, @StartTime, @EndTime, @DurationInMins, @HistoricalWorkloadsStartTime,
                                @HistoricalWorkloadsPercent, @ProductValue, @LockedBy, @LastModifiedDate, @LastModifiedByUser)";

                // The command variable is reassigned for the insert, so the id parameter is added
                // again on this new command.
                databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                databaseAccessor.AddInParameter(databaseCommand, "@SimulationId", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@SimulationName", DbType.String,
                                                simulation.SimSummary.Identity.Name);
                // The category id, together with the name, is what CheckIfSimulationNameExists
                // searches on.
                databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(simulation.SimSummary.Category.Id));
                // Boolean flags are stored as 1 or 0. The declared DbType differs by flag: Int16
                // for the calendar, start and end flags, Int32 for the workload and activation
                // flags. Keep the existing declaration when editing one.
                databaseAccessor.AddInParameter(databaseCommand, "@UseBusinessCalendar", DbType.Int16,
                                                simulation.UseBusinessCalendar ? 1 : 0);
                databaseAccessor.AddInParameter(databaseCommand, "@UseStartTime", DbType.Int16,
                                                simulation.Timeframe.UseStartTime ? 1 : 0);
                databaseAccessor.AddInParameter(databaseCommand, "@UseEndTime", DbType.Int16,
                                                simulation.Timeframe.UseEndTime ? 1 : 0);
                databaseAccessor.AddInParameter(databaseCommand, "@UseHistoricalWorkloads", DbType.Int32,
                                                simulation.UseHistoricalWorkloads ? 1 : 0);
                // AllocateActivityAlgorithm and UseProductivity are passed as they are, not mapped
                // to 1 or 0, so whatever value they hold is written.
                databaseAccessor.AddInParameter(databaseCommand, "@AllocateActivityAlgorithm", DbType.Int32,
                                                simulation.AllocateActivityAlgorithm);
                databaseAccessor.AddInParameter(databaseCommand, "@ProductUse", DbType.Int32, simulation.UseProductivity);
                databaseAccessor.AddInParameter(databaseCommand, "@UseActualActivationProbability", DbType.Int32,
                                                simulation.UseActivationProbability ? 1 : 0);
                databaseAccessor.AddInParameter(databaseCommand, "@Description", DbType.String,
                                                simulation.SimSummary.Description);

                // The start time is written only when UseStartTime is set; otherwise null is
                // passed, so a StartTime left on the Timeframe is not kept while its flag is off.
                // The end time below follows the same rule with UseEndTime.
                if (simulation.Timeframe.UseStartTime)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@StartTime", DbType.DateTime,
                                                    simulation.Timeframe.StartTime);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@StartTime", DbType.DateTime, null);
                }

                if (simulation.Timeframe.UseEndTime)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@EndTime", DbType.DateTime,
                                                    simulation.Timeframe.EndTime);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@EndTime", DbType.DateTime, null);
                }

                // The duration is written in every case, whatever the start and end flags hold.
                databaseAccessor.AddInParameter(databaseCommand, "@DurationInMins", DbType.Int32,
                                                simulation.Timeframe.DurationInMins);

                // default(DateTime) marks an unset historical start time and is sent as null. Any
                // other value is stored, even when UseHistoricalWorkloads is false.
                if (simulation.HistoricalWorkloadsStartTime != default(DateTime))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@HistoricalWorkloadsStartTime", DbType.DateTime,
                                                    simulation.HistoricalWorkloadsStartTime);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@HistoricalWorkloadsStartTime", DbType.DateTime,
                                                    null);
                }

                // The percent and the productivity value are written as held, with no range check
                // here; @ProductValue is declared Int16, narrower than the Int32 used for the
                // percent.
                databaseAccessor.AddInParameter(databaseCommand, "@HistoricalWorkloadsPercent", DbType.Int32,
                                                simulation.HistoricalWorkloadsPercent);
                databaseAccessor.AddInParameter(databaseCommand, "@ProductValue", DbType.Int16,
                                                simulation.ProductivityValue);
                // A missing LockedBy object and an empty id both store DBNull.Value, meaning
                // unlocked. DeleteSimulation treats a NULL LOCKED_BY as deletable by any resource.
                if (simulation.LockedBy == null || String.IsNullOrEmpty(simulation.LockedBy.Id))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@LockedBy", DbType.Binary, DBNull.Value);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@LockedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.LockedBy.Id));
                }

                // The last-modified date is stamped at save time from the local clock of the
                // machine running this code, not taken from the simulation.
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                // LastModifiedBy must be present with an id; a null here raises before the insert
                // runs.
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedByUser", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.LastModifiedBy.Id));

                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException ex)
            {
                // Database errors from any step, including the duplicate lookup, become a
                // SimulationDatabaseException carrying the original DbException.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SimulationDatabaseException, ex);
            }
        }
        #endregion

        #region Check

        /// <summary>
        /// CheckIfSimulationNameExists
        /// </summary>
        /// <param name="simulationIdentiy">SimulationIdentity</param>
        /// <param name="categoryIdentity">CategoryIdentity</param>
        /// <returns></returns>
        private bool CheckIfSimulationNameExists(SimulationIdentity simulationIdentiy, CategoryIdentity categoryIdentity)
        {
            // Stays false when no row matches, or when the row read belongs to the simulation
            // being checked.
            bool doesExist = false;

            try
            {
                // The lookup uses its own accessor, separate from the one SaveSimulationTable
                // builds for the delete and insert.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SimulatorDB);

                // Uniqueness is scoped to the category: the same name in two categories is no
                // conflict. How names compare (case, trailing spaces) follows the database's rules
                // for SIM_NAME.
                string sqlStatement = @"SELECT SIM_ID 
								FROM SIMULATION   
								WHERE SIM_NAME = @SimName AND CATEGORY_ID = @CategoryId";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);

                databaseAccessor.AddInParameter(databaseCommand, "@SimName", DbType.String, simulationIdentiy.Name);
                databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(categoryIdentity.Id));

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Only the first returned row is inspected. Example: saving simulation A named
                    // X in category C finds A's own row, the ids are equal and the result is
                    // false; saving a new B named X finds A's row, the ids differ and the result
                    // is true.
                    if (databaseReader.Read())
                    {
                        // The stored id is turned back into text and compared with string.Equals,
                        // an ordinal, case-sensitive match. ConvertByteToString must yield exactly
                        // the text held in the identity's Id for a resave to be recognised.
                        string simId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        if (!simId.Equals(simulationIdentiy.Id))
                        {
                            doesExist = true;
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SimulationDatabaseException, ex);
            }

            return doesExist;
        }
        #endregion
        #region Delete

        /// <summary>
        /// DeleteSimulationFullResults
        /// </summary>
        /// <param name="simulationId">string</param>
        public void DeleteSimulationFullResults(string simulationId)
        {
            // Runs one DELETE per results table, each on a fresh accessor and command with the
            // same binary SIM_ID; a table with no rows for the id is left unchanged. No SIM_*
            // table is touched here. DeleteSimulation calls this last, and it can be called alone
            // to clear run results while the simulation row and its configuration stay.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SimulatorDB);
                // The statements run in the order written. If one raises a DbException, the later
                // tables are not reached and the error is rethrown as a system exception.
                string sqlStatement = @"DELETE FROM LIVE_ACTIVITY WHERE SIM_ID = @SimId";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                databaseAccessor.AddInParameter(databaseCommand, "@SimId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                databaseAccessor.ExecuteNonQuery(databaseCommand);

                DatabaseAccessor databaseAccessor2 = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SimulatorDB);
                string sqlStatement2 = @"DELETE FROM JOB WHERE SIM_ID = @SimId";

                DatabaseCommand databaseCommand2 = databaseAccessor2.GetSqlStringCommand(sqlStatement2);
                databaseAccessor2.AddInParameter(databaseCommand2, "@SimId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                databaseAccessor2.ExecuteNonQuery(databaseCommand2);

                DatabaseAccessor databaseAccessor6a = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SimulatorDB);
                string sqlStatement6a = @"DELETE FROM EMBEDDED_PROCESS WHERE SIM_ID = @SimId";

                DatabaseCommand databaseCommand6a = databaseAccessor6a.GetSqlStringCommand(sqlStatement6a);
                databaseAccessor6a.AddInParameter(databaseCommand6a, "@SimId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                databaseAccessor6a.ExecuteNonQuery(databaseCommand6a);

                DatabaseAccessor databaseAccessor7 = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SimulatorDB);
                string sqlStatement7 = @"DELETE FROM JOB_HISTORY WHERE SIM_ID = @SimId";

                DatabaseCommand databaseCommand7 = databaseAccessor7.GetSqlStringCommand(sqlStatement7);
                databaseAccessor7.AddInParameter(databaseCommand7, "@SimId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                databaseAccessor7.ExecuteNonQuery(databaseCommand7);

                DatabaseAccessor databaseAccessor11 = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SimulatorDB);
                string sqlStatement11 = @"DELETE FROM LIVE_ACTIVITY_RESOURCE WHERE SIM_ID = @SimId";

                DatabaseCommand databaseCommand11 = databaseAccessor11.GetSqlStringCommand(sqlStatement11);
                databaseAccessor11.AddInParameter(databaseCommand11, "@SimId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                databaseAccessor11.ExecuteNonQuery(databaseCommand11);

                DatabaseAccessor databaseAccessor12 = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SimulatorDB);
                string sqlStatement12 = @"DELETE FROM LIVE_NODE_RESOURCE_SEQ WHERE SIM_ID = @SimId";

                DatabaseCommand databaseCommand12 = databaseAccessor12.GetSqlStringCommand(sqlStatement12);
                databaseAccessor12.AddInParameter(databaseCommand12, "@SimId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                databaseAccessor12.ExecuteNonQuery(databaseCommand12);

                DatabaseAccessor databaseAccessor13 = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SimulatorDB);
                string sqlStatement13 = @"DELETE FROM JOB_MILESTONES WHERE SIM_ID = @SimId";

                DatabaseCommand databaseCommand13 = databaseAccessor13.GetSqlStringCommand(sqlStatement13);
                databaseAccessor13.AddInParameter(databaseCommand13, "@SimId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                databaseAccessor13.ExecuteNonQuery(databaseCommand13);

                DatabaseAccessor databaseAccessor14 = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SimulatorDB);
                string sqlStatement14 = @"DELETE FROM JOB_MILESTONE_ESCALATIONS WHERE SIM_ID = @SimId";

                DatabaseCommand databaseCommand14 = databaseAccessor14.GetSqlStringCommand(sqlStatement14);
                databaseAccessor14.AddInParameter(databaseCommand14, "@SimId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                databaseAccessor14.ExecuteNonQuery(databaseCommand14);

                DatabaseAccessor databaseAccessor15 = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SimulatorDB);
                string sqlStatement15 = @"DELETE FROM LIVE_ACTIVITY_ESCALATIONS WHERE SIM_ID = @SimId";

                DatabaseCommand databaseCommand15 = databaseAccessor15.GetSqlStringCommand(sqlStatement15);
                databaseAccessor15.AddInParameter(databaseCommand15, "@SimId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                databaseAccessor15.ExecuteNonQuery(databaseCommand15);

                DatabaseAccessor databaseAccessor16 = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SimulatorDB);
                string sqlStatement16 = @"DELETE FROM JOB_BUDGET_ESCALATIONS WHERE SIM_ID = @SimId";

                DatabaseCommand databaseCommand16 = databaseAccessor16.GetSqlStringCommand(sqlStatement16);
                databaseAccessor16.AddInParameter(databaseCommand16, "@SimId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                databaseAccessor16.ExecuteNonQuery(databaseCommand16);

                DatabaseAccessor databaseAccessor17 = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SimulatorDB);
                string sqlStatement17 = @"DELETE FROM JOB_DURATION_ESCALATIONS WHERE SIM_ID = @SimId";

                DatabaseCommand databaseCommand17 = databaseAccessor17.GetSqlStringCommand(sqlStatement17);
                databaseAccessor17.AddInParameter(databaseCommand17, "@SimId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                databaseAccessor17.ExecuteNonQuery(databaseCommand17);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SimulationDatabaseException, ex);
            }
        }

        /// <summary>
        /// DeleteSimulation
        /// </summary>
        /// <param name="resource">ResourceIdentity</param>
        /// <param name="simulationIdentity">SimulationIdentity</param>
        /// <exception cref="UserException"> Raised when Simulation id to delete does not exist or simulation is locked. </exception>
        /// <exception cref="SystemException"> Raised when delete simulation has failed. </exception>
        public void DeleteSimulation(ResourceIdentity resource, SimulationIdentity simulationIdentity)
        {
            // The identity is validated before the resource, so when both are null the error names
            // simulationIdentity.
            ArgumentValidator.ValidateForNotNull("simulationIdentity", simulationIdentity);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SimulatorDB);

                // The lock rule lives in the WHERE clause: the row is removed only if no one holds
                // the lock or the caller's resource does. Deleting the SIMULATION row first makes
                // this the gate for all later deletes.
                string sqlStatement1 = @"DELETE FROM SIMULATION WHERE SIM_ID =@SimulationId
                                 AND (LOCKED_BY IS NULL OR LOCKED_BY = @ResourceId)";

                DatabaseCommand databaseCommand1 = databaseAccessor.GetSqlStringCommand(sqlStatement1);
                databaseAccessor.AddInParameter(databaseCommand1, "@SimulationId", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(simulationIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand1, "@ResourceId", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(resource.Id));
                // A count of zero covers two cases that are not told apart: no simulation with
                // that id, or one locked by another resource. Either way SimulationCannotBeDeleted
                // is raised before any other table changes, and as a UserException it escapes the
                // DbException catch.
                int rowCount = databaseAccessor.ExecuteNonQuery(databaseCommand1);
                if (rowCount == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SimulationCannotBeDeleted, null);
                }

                // All configuration and summary deletes are sent as one command text of several
                // statements sharing the single @SimulationId parameter, and they run in the order
                // listed.
                string sqlStatement = @"DELETE FROM SIM_ACTIVATION_PROB WHERE SIM_ID = @SimulationId
                                DELETE FROM SIM_ACTIVATION_PROB WHERE SIM_ID = @SimulationId
                                DELETE FROM SIM_INIT_NODE_WORKLOAD WHERE SIM_ID =@SimulationId                                
                                DELETE FROM SIM_PROCESS WHERE SIM_ID =@SimulationId
                                DELETE FROM SIM_PROCESS_WORKLOAD WHERE SIM_ID =@SimulationId
                                DELETE FROM SIM_RESOURCE WHERE SIM_ID =@SimulationId
                                DELETE FROM SIM_RESOURCE_DELEGATION WHERE SIM_ID =@SimulationId
                                DELETE FROM SIM_RESOURCE_SCHEDULE WHERE SIM_ID =@SimulationId
                                DELETE FROM SIM_SERVICE_STANDARD WHERE SIM_ID =@SimulationId
                                DELETE FROM SIM_RESULTS_SUMMARY WHERE SIM_ID =@SimulationId
                                DELETE FROM SIM_RESULTS_PROCESS_MAP WHERE SIM_ID =@SimulationId
                                DELETE FROM SIM_RESULTS_ASSOCIATED_MAP WHERE SIM_ID =@SimulationId
                                DELETE FROM SIM_RESULTS_RESOURCE_JOB WHERE SIM_ID =@SimulationId
                                DELETE FROM SIM_RESULTS_RESOURCE WHERE SIM_ID =@SimulationId
                                DELETE FROM SIM_RESULTS_RESOURCE_ACTIVITY WHERE SIM_ID =@SimulationId
                                DELETE FROM SIM_RESULTS_ACTIVITY WHERE SIM_ID =@SimulationId";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlStatement);
                databaseAccessor.AddInParameter(databaseCommand, "@SimulationId", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(simulationIdentity.Id));

                databaseAccessor.ExecuteNonQuery(databaseCommand);

                // now delete Simulation full results
                DeleteSimulationFullResults(simulationIdentity.Id);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SimulationDatabaseException, ex);
            }
        }

        #region Simulation Results

        /// <summary>
        /// CalculateResultsForProcessMap
        /// </summary>
        /// <param name="simulationId">string</param>
        /// <param name="processId">string </param>
        /// <param name="simulationStartTime">DateTime</param>
        /// <param name="numberOfJobsCreated">long</param>
        /// <param name="numberOfJobsCompleted">long</param>
        /// <param name="numberOfExceptionsCreated">long</param>
        /// <param name="totalCost">double</param>
        /// <param name="totalDuration">double</param>
        /// <param name="actualNoOfJobsCompleted">long</param>
        public void CalculateResultsForProcessMap(string simulationId, string processId, DateTime simulationStartTime, ref long numberOfJobsCreated,
                                                  ref long numberOfJobsCompleted, ref long numberOfExceptionsCreated, ref double totalCost,
                                                  ref double totalDuration, ref long actualNoOfJobsCompleted)
        {
            // Results go back through the ref parameters, each assigned as soon as its query has
            // run. If a later query fails, the earlier outputs already hold new values and the
            // rest keep what the caller passed in.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SimulatorDB);
                // Counts every job of the process that started at or after simulationStartTime,
                // inclusive, excluding jobs of type Special, whatever their status.
                string sqlStatement1 = @"SELECT COUNT(JOB_ID) FROM JOB WHERE START_TIME >= @StartTime
					                  AND SIM_ID = @SimId AND 
					                  PROCESS_ID = @ProcessId AND TYPE <> @JobType";

                DatabaseCommand databaseCommand1 = databaseAccessor.GetSqlStringCommand(sqlStatement1);
                databaseAccessor.AddInParameter(databaseCommand1, "@SimId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                databaseAccessor.AddInParameter(databaseCommand1, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                databaseAccessor.AddInParameter(databaseCommand1, "@JobType", DbType.Int16, (short)Tracking.JobType.Special);
                databaseAccessor.AddInParameter(databaseCommand1, "@StartTime", DbType.DateTime, simulationStartTime);

                using (DatabaseReader reader1 = databaseAccessor.ExecuteReader(databaseCommand1))
                {
                    // A COUNT without GROUP BY returns one row even when nothing matches, giving
                    // 0, so the SimulationNoRecordsInSimJob branch is reached only if the reader
                    // yields no row at all. Each query below follows the same pattern.
                    if (reader1.Read())
                    {
                        // The count is read through Convert.ToInt32 and widened to long; a value
                        // beyond the Int32 range throws OverflowException, which the DbException
                        // catch does not wrap.
                        numberOfJobsCreated = Convert.ToInt32(reader1.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.SimulationNoRecordsInSimJob, null);
                    }
                }

                DatabaseAccessor databaseAccessor2 = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SimulatorDB);
                // Completed means the status is Completed and the job started in the simulation
                // window, so completed jobs that began before the start time are left out.
                string sqlStatement2 = @"SELECT COUNT(JOB_ID) FROM JOB WHERE START_TIME >= @StartTime 
					                      AND SIM_ID = @SimId
					                      AND JOB_STATUS = @JobStatus AND PROCESS_ID = @ProcessId";

                DatabaseCommand databaseCommand2 = databaseAccessor2.GetSqlStringCommand(sqlStatement2);
                databaseAccessor2.AddInParameter(databaseCommand2, "@SimId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                databaseAccessor2.AddInParameter(databaseCommand2, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                databaseAccessor2.AddInParameter(databaseCommand2, "@JobStatus", DbType.Int16, (short)Tracking.JobStatus.Completed);
                databaseAccessor2.AddInParameter(databaseCommand2, "@StartTime", DbType.DateTime, simulationStartTime);

                using (DatabaseReader reader2 = databaseAccessor2.ExecuteReader(databaseCommand2))
                {
                    if (reader2.Read())
                    {
                        numberOfJobsCompleted = Convert.ToInt32(reader2.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.SimulationNoRecordsInSimJob, null);
                    }
                }

                DatabaseAccessor databaseAccessor5 = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SimulatorDB);
                // This count has no start-time filter, so it includes every completed job of the
                // process. It is always at least numberOfJobsCompleted; for example, 7 completed jobs
                // with 2 started early give 7 here and 5 above.
                string sqlStatement5 = @"SELECT COUNT(JOB_ID) FROM JOB WHERE SIM_ID = @SimId
					                      AND JOB_STATUS = @JobStatus AND PROCESS_ID = @ProcessId";

                DatabaseCommand databaseCommand5 = databaseAccessor5.GetSqlStringCommand(sqlStatement5);
                databaseAccessor5.AddInParameter(databaseCommand5, "@SimId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                databaseAccessor5.AddInParameter(databaseCommand5, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                databaseAccessor5.AddInParameter(databaseCommand5, "@JobStatus", DbType.Int16, (short)Tracking.JobStatus.Completed);

                using (DatabaseReader reader2 = databaseAccessor5.ExecuteReader(databaseCommand5))
                {
                    if (reader2.Read())
                    {
                        actualNoOfJobsCompleted = Convert.ToInt32(reader2.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.SimulationNoRecordsInSimJob, null);
                    }
                }

                DatabaseAccessor databaseAccessor3 = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SimulatorDB);
                // Exceptions match on OWNER_PROCESS_ID rather than PROCESS_ID, take any nonzero
                // EXCEPTION_MAP, and have no status or job-type filter, so this count is not a
                // subset of jobs created. Example: a Special job owned by this process with a
                // nonzero map is counted here but not in the created count.
                string sqlStatement3 = @"SELECT COUNT(JOB_ID) FROM JOB WHERE START_TIME >= @StartTime 
                                                    AND EXCEPTION_MAP <> 0 
                                                    AND SIM_ID = @SimId AND OWNER_PROCESS_ID = @ProcessId";

                DatabaseCommand databaseCommand3 = databaseAccessor3.GetSqlStringCommand(sqlStatement3);
                databaseAccessor3.AddInParameter(databaseCommand3, "@SimId", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(simulationId));
                databaseAccessor3.AddInParameter(databaseCommand3, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                databaseAccessor3.AddInParameter(databaseCommand3, "@StartTime", DbType.DateTime, simulationStartTime);

                using (DatabaseReader reader3 = databaseAccessor3.ExecuteReader(databaseCommand3))
                {
                    if (reader3.Read())
                    {
                        numberOfExceptionsCreated =
                            Convert.ToInt32(reader3.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.SimulationNoRecordsInSimJob, null);
                    }
                }

                DatabaseAccessor databaseAccessor4 = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SimulatorDB);
                // Cost and working time are summed over every history row of each matching completed
                // job. A job with three history rows adds all three rows. The time total is in
                // seconds.
                string sqlStatement4 = @"SELECT SUM(JOB_HISTORY.COST), SUM(JOB_HISTORY.WORKING_TIME_SPENT_IN_SECONDS) 
						                    FROM JOB_HISTORY, JOB 
						                    WHERE JOB_HISTORY.JOB_ID = JOB.JOB_ID AND JOB.START_TIME >= @StartTime 
						                    AND JOB.JOB_STATUS = @JobStatus AND 
						                    JOB.SIM_ID = @SimId AND JOB.PROCESS_ID = @ProcessId";

                DatabaseCommand databaseCommand4 = databaseAccessor4.GetSqlStringCommand(sqlStatement4);
                databaseAccessor4.AddInParameter(databaseCommand4, "@SimId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                databaseAccessor4.AddInParameter(databaseCommand4, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                databaseAccessor4.AddInParameter(databaseCommand4, "@StartTime", DbType.DateTime, simulationStartTime);
                databaseAccessor4.AddInParameter(databaseCommand4, "@JobStatus", DbType.Int16, (short)Tracking.JobStatus.Completed);

                using (DatabaseReader reader4 = databaseAccessor4.ExecuteReader(databaseCommand4))
                {
                    if (reader4.Read())
                    {
                        // SUM over no matching rows returns NULL, which IsDBNull maps to 0, so a
                        // process with no completed jobs in the window yields cost 0 and duration
                        // 0 rather than an error.
                        totalCost = reader4.IsDBNull(0) ? 0 : Convert.ToDouble(reader4.GetColumnValue(0), CultureInfo.InvariantCulture);
                        totalDuration = reader4.IsDBNull(1) ? 0 : Convert.ToDouble(reader4.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.SimulationNoRecordsInSimJob, null);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SimulationDatabaseException, ex);
            }
        }

        /// <summary>
        /// RoundDoubleToLong
        /// </summary>
        /// <param name="value">double</param>
        /// <returns>long</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:Correct spelling in method name",
            Justification = "For Now no change in method name")]
        public long RoundDoubleToLong(double value)
        {
            // Adds 0.5 and lets the cast drop the fraction, so halves round up for positive
            // values: 2.5 becomes 3.0 and casts to 3, while 2.49 becomes 2.99 and casts to 2.
            return (long)(value + 0.5);
        }

        #endregion
        #endregion
        #endregion
    }
}
