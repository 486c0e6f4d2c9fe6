/*
 * Reads stored simulation results from the SIM_RESULTS_* tables into caller-supplied collections,
 * sets and clears the LOCKED_BY column of a SIMULATION row, and lists a user's most recently
 * modified simulations. Every method builds its own DatabaseAccessor on
 * SimulatorDBConnectionString, so no connection or reader is shared between calls and they can run
 * in any order. Ids arrive as strings and are turned into binary parameters with BinaryConverter,
 * and binary id columns are turned back into strings the same way. Rows are read by column
 * ordinal, so each reader depends on the exact order of its SELECT list. Only DbException is
 * caught, and it is rethrown as a system exception with ErrorCode.DbException.
 */
using System;

using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Database;
using DalsaTix.Common.Constants;
using DalsaTix.Core.Model.Interfaces.Repository;
using Agility.Common.Validation;
using DalsaTix.Common.Utilities;
using System.Data;
using System.Data.Common;
using System.Globalization;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Export.ReleaseSetupAdapter;
using DalsaTix.Core.Model.Simulation.Results;
using DalsaTix.Core.Model.Processes;
using System.Data.SqlClient;
using DalsaTix.Core.Model.Simulation;
using DalsaTix.Core.Model.Authentication;
using System.Security.Cryptography;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class SimulationCommonRepository : BaseRepository, ISimulationRepository
    {
        #region GetProcessMapResults
         
        /// <summary>
        /// Appends one SimulationProcessResult per SIM_RESULTS_PROCESS_MAP row of the simulation to
        /// the given collection and returns nothing. Items already in the collection are kept, so
        /// the caller decides whether it starts empty. An empty result is an error here, unlike the
        /// associated-map, activity, resource-activity and resource-job readers.
        /// </summary>
        private void GetProcessMapResults(SimulationIdentity simulationIdentity, SimulationProcessResultCollection simulationProcessResultCollection)
        {
            try
            {
                // A fresh accessor per call keeps this method independent of the other readers;
                // nothing is cached between calls.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SqlServer);

                // The ORDER BY makes the collection come out sorted by process name and then by
                // version. The ordinals read below follow this column list, so inserting a column
                // in front of PROCESS_ID would move it off index 11.
                string strSQLSelect = @"SELECT PROCESS_NAME, VERSION, 
				              JOBS_EXPECTED_TO_CREATE, TOTAL_JOBS_CREATED, 
				              JOBS_EXPECTED_TO_COMPLETE, TOTAL_JOBS_COMPLETED, 
				              JOB_EXPECTED_COST, AVG_COST_OF_COMPLETED_JOBS, 
				              JOB_EXPECTED_DURATION_IN_MINS, AVG_JOB_DURATION_IN_MINS, 
				              TOTAL_EXCEPTIONS_CREATED, PROCESS_ID  
		                      FROM SIM_RESULTS_PROCESS_MAP WHERE 
				              SIM_ID = @SimulationId ORDER BY PROCESS_NAME, VERSION";

                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(strSQLSelect);
                // SIM_ID is compared as binary, so the string id is converted with the same
                // BinaryConverter call every method uses; the id must be in a form that converter
                // accepts.
                databaseAccessor.AddInParameter(sqlCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationIdentity.Id));

                // Tells an empty result apart from one with rows, since the collection itself may
                // already hold items from the caller.
                bool simResultFound = false;

                using (DatabaseReader datareader = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    while (datareader.Read())
                    {
                        simResultFound = true;

                        SimulationProcessResult simulationProcessResult = new SimulationProcessResult();

                        simulationProcessResult.Identity.Name = Convert.ToString(datareader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        simulationProcessResult.Identity.Version = Convert.ToDouble(datareader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // If a count column comes back as a floating or decimal value,
                        // Convert.ToInt32 rounds to the nearest integer with ties to even, so 12.5
                        // becomes 12 and 13.5 becomes 14; a value beyond the Int32 range throws
                        // OverflowException, which the DbException handler does not catch.
                        simulationProcessResult.JobsExpectedToCreate = Convert.ToInt32(datareader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        simulationProcessResult.TotalJobsCreated = Convert.ToInt32(datareader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        simulationProcessResult.JobsExpectedToComplete = Convert.ToInt32(datareader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        simulationProcessResult.TotalJobsCompleted = Convert.ToInt32(datareader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        simulationProcessResult.JobExpectedCost = Convert.ToDouble(datareader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        simulationProcessResult.AverageCostOfCompletedJobs = Convert.ToDouble(datareader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        simulationProcessResult.JobExpectedDurationInMins = Convert.ToInt32(datareader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        simulationProcessResult.AverageJobDurationInMins = Convert.ToInt32(datareader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        simulationProcessResult.TotalExceptionsCreated = Convert.ToInt32(datareader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        // PROCESS_ID is the last selected column but fills Identity.Id; the cast
                        // expects the column value to be a byte array.
                        simulationProcessResult.Identity.Id = BinaryConverter.ConvertByteToString((byte[])datareader.GetColumnValue(11));

                        simulationProcessResultCollection.Add(simulationProcessResult);
                    }

                    // Checked after the loop but still inside the using block, so the reader is
                    // disposed while the exception propagates and the collection is left exactly
                    // as the caller passed it.
                    if (!simResultFound)
                    {
                        // The user exception is thrown from within the try; only a DbException
                        // goes to the handler below.
                        throw ExceptionHandler.CreateUserException(ErrorCode.SimulationResultNotAvailable, null);
                    }
                }
            }
            catch (DbException ex)
            {
                // Conversion and cast failures are not DbException, so they propagate unchanged
                // instead of being wrapped here.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbException, ex);
            }

        }//End of GetProcessMapResults

        #endregion GetProcessMapResults 

        #region GetAssociatedMapResults
         
        /// <summary>
        /// Appends one SimulationAssociatedProcessResult per parent/associated process pair with
        /// its job count. With no rows it returns normally and leaves the collection unchanged, so
        /// callers cannot tell "no associations" from "no results" through this method.
        /// </summary>
        private void GetAssocMapResults(SimulationIdentity simulationIdentity, SimulationAssociatedProcessResultCollection simulationAssociatedProcessResults)
        {
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SqlServer);

                // Sorting by parent name and version first and then by associated name and version
                // groups all associations of one parent together in the collection.
                string strSQLSelect = @"SELECT PARENT_MAP_NAME, PARENT_PROCESS_VERSION, 
				  ASSOCIATED_MAP_NAME, ASSOCIATED_PROCESS_VERSION, 
				  ASSOCIATED_MAP_TYPE, NUMBER_OF_JOBS  
		          FROM SIM_RESULTS_ASSOCIATED_MAP WHERE 
				  SIM_ID = @SimulationId ORDER BY PARENT_MAP_NAME, PARENT_PROCESS_VERSION, ASSOCIATED_MAP_NAME, ASSOCIATED_PROCESS_VERSION";

                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(strSQLSelect);
                databaseAccessor.AddInParameter(sqlCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationIdentity.Id));

                using (DatabaseReader datareader = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    while (datareader.Read())
                    {
                        SimulationAssociatedProcessResult simulationAssociatedProcessResult = new SimulationAssociatedProcessResult();
                        simulationAssociatedProcessResult.ParentProcess.Name = Convert.ToString(datareader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        simulationAssociatedProcessResult.ParentProcess.Version = Convert.ToDouble(datareader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        simulationAssociatedProcessResult.AssociatedProcess.Name = Convert.ToString(datareader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        simulationAssociatedProcessResult.AssociatedProcess.Version = Convert.ToDouble(datareader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // The map type is narrowed to Int16; a stored value outside -32768 to
                        // 32767 throws OverflowException rather than being truncated.
                        simulationAssociatedProcessResult.AssociatedProcessType = Convert.ToInt16(datareader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        simulationAssociatedProcessResult.NumberOfJobs = Convert.ToInt32(datareader.GetColumnValue(5), CultureInfo.InvariantCulture);

                        simulationAssociatedProcessResults.Add(simulationAssociatedProcessResult);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbException, ex);
            }

        }//End of GetAssocMapResults

        #endregion GetAssociatedMapResults

        #region GetActivityResults
         
        /// <summary>
        /// Appends one SimulationActivityResult per activity row, sorted by map name and then by
        /// activity name. No empty check is made, so a simulation without activity rows leaves the
        /// collection unchanged.
        /// </summary>
        private void GetActivityResults(SimulationIdentity simulationIdentity, SimulationActivityResultCollection simulationActivityResults)
        {
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SqlServer);

                string strSQLSelect = @"SELECT NODE_ID, MAP_NAME, 
				              ACTIVITY_NAME, NUM_OF_TIMES_PERFORMED, 
				              AVG_LAG_TIME_IN_MINS, AVG_COST, AVG_DURATION_IN_MINS  
		                      FROM SIM_RESULTS_ACTIVITY WHERE 
				              SIM_ID = @SimulationId ORDER BY MAP_NAME, ACTIVITY_NAME";

                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(strSQLSelect);
                databaseAccessor.AddInParameter(sqlCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationIdentity.Id));

                using (DatabaseReader datareader = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    while (datareader.Read())
                    {
                        SimulationActivityResult simulationActivityResult = new SimulationActivityResult();
                        // NODE_ID is narrowed to Int16; an out-of-range node id throws
                        // OverflowException while reading.
                        simulationActivityResult.Identity.NodeId = Convert.ToInt16(datareader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        simulationActivityResult.Identity.ProcessName = Convert.ToString(datareader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        simulationActivityResult.Identity.ActivityName = Convert.ToString(datareader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        simulationActivityResult.NumberOfTimesPerformed = Convert.ToInt32(datareader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // Like the other minute values, an average lag read as a fractional number
                        // is rounded to the nearest whole minute, ties to even, so 2.5 becomes 2.
                        simulationActivityResult.AverageLagTimeInMins = Convert.ToInt32(datareader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        simulationActivityResult.AverageCost = Convert.ToDouble(datareader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        simulationActivityResult.AverageDurationInMins = Convert.ToInt32(datareader.GetColumnValue(6), CultureInfo.InvariantCulture);

                        simulationActivityResults.Add(simulationActivityResult);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbException, ex);
            }

        }//End of GetActivityResults 

        #endregion GetActivityResults 

        #region GetResourceResults
         
        /// <summary>
        /// Appends one SimulationResourceResult per resource row, sorted by resource name, with job
        /// and activity totals, minutes spent in each state and two utilisation percentages. An
        /// empty result throws a user exception with its own error code,
        /// ResourceSimulationResultNotAvailable, rather than the process-map code.
        /// </summary>
        private void GetResourceResults(SimulationIdentity simulationIdentity, SimulationResourceResultCollection simulationResourceResults)
        {
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SqlServer);

                string strSQLSelect = @"SELECT RESOURCE_NAME, RESOURCE_ID, NT_USER_ID, 
				                        TOT_NUM_OF_JOBS_CREATED, TOT_ACTIVITIES_PERFORMED, 
				                        BUSY_STATE_DURATION_IN_MINS, INACTIVE_STATE_DURATION_MINS, 
				                        UNAVAIL_STATE_DURATION_MINS, CREATION_STATE_DURATION_MINS, 
				                        PERC_UTILISATION_VS_AVAIL, PERC_UTILISATION_VS_TIME  
		                        FROM SIM_RESULTS_RESOURCE WHERE 
				                SIM_ID = @SimulationId ORDER BY RESOURCE_NAME";

                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(strSQLSelect);
                // Bound exactly as in the other readers, so one simulation id string selects the
                // matching rows in every results table.
                databaseAccessor.AddInParameter(sqlCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationIdentity.Id));

                bool simResultFound = false;

                using (DatabaseReader datareader = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    while (datareader.Read())
                    {
                        simResultFound = true;

                        SimulationResourceResult simulationResourceResult = new SimulationResourceResult();
                        simulationResourceResult.Identity.Name = Convert.ToString(datareader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // RESOURCE_ID is the second column and is converted from binary;
                        // NT_USER_ID at index 2 is read as plain text, not through
                        // BinaryConverter.
                        simulationResourceResult.Identity.Id = BinaryConverter.ConvertByteToString((byte[])datareader.GetColumnValue(1));
                        simulationResourceResult.UserId = Convert.ToString(datareader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        simulationResourceResult.TotalNumberOfJobsCreated = Convert.ToInt32(datareader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        simulationResourceResult.TotalActivitiesPerformed = Convert.ToInt32(datareader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        simulationResourceResult.BusyStateDurationInMins = Convert.ToInt32(datareader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        simulationResourceResult.InactiveStateDurationMins = Convert.ToInt32(datareader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        simulationResourceResult.UnAvailStateDurationMins = Convert.ToInt32(datareader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        simulationResourceResult.CreationStateDurationMins = Convert.ToInt32(datareader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        // The percentages are narrowed to Int16; a value read as 87.5 rounds to 88
                        // and 86.5 rounds to 86 because ties go to the even number.
                        simulationResourceResult.PercentageUtilizationVSAvail = Convert.ToInt16(datareader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        simulationResourceResult.PercentageUtilizationVSTime = Convert.ToInt16(datareader.GetColumnValue(10), CultureInfo.InvariantCulture);

                        simulationResourceResults.Add(simulationResourceResult);
                    }

                    // Same rule as the process-map reader: the check runs inside the using block,
                    // and the collection is untouched when nothing was found.
                    if (!simResultFound)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ResourceSimulationResultNotAvailable, null);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbException, ex);
            }

        }//End of GetResourceResults 

        #endregion GetResourceResults 

        #region GetResourceActivityResults
         
        /// <summary>
        /// Appends one SimulationResourceActivityResult per resource and activity pair, holding how
        /// often that resource performed the activity. Rows come grouped by resource name, then
        /// map, then activity, and no empty check is made.
        /// </summary>
        private void GetResourceActivityResults(SimulationIdentity simulationIdentity, SimulationResourceActivityResultCollection simulationResourceActivityResults)
        {
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SqlServer);

                string strSQLSelect = @"SELECT RESOURCE_NAME, RESOURCE_ID, NT_USER_ID, 
				                  MAP_NAME, ACTIVITY_NAME, 
				                  NODE_ID, NUM_OF_TIMES_PERFORMED  
		                          FROM SIM_RESULTS_RESOURCE_ACTIVITY WHERE 
				                  SIM_ID = @SimulationId ORDER BY RESOURCE_NAME, MAP_NAME, ACTIVITY_NAME";

                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(strSQLSelect);
                databaseAccessor.AddInParameter(sqlCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationIdentity.Id));

                using (DatabaseReader datareader = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    while (datareader.Read())
                    {
                        SimulationResourceActivityResult simulationResourceActivityResult = new SimulationResourceActivityResult();
                        simulationResourceActivityResult.ResourceIdentity.Name = Convert.ToString(datareader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // The resource id is converted from binary as in GetResourceResults, so
                        // results from both readers can be matched on the same id string.
                        simulationResourceActivityResult.ResourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])datareader.GetColumnValue(1));
                        simulationResourceActivityResult.UserId = Convert.ToString(datareader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        simulationResourceActivityResult.ActivityIdentity.ProcessName = Convert.ToString(datareader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        simulationResourceActivityResult.ActivityIdentity.ActivityName = Convert.ToString(datareader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // The node id comes after the names here (index 5) but comes first in
                        // GetActivityResults; each reader's ordinals follow its own SELECT list.
                        simulationResourceActivityResult.ActivityIdentity.NodeId = Convert.ToInt16(datareader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        simulationResourceActivityResult.NumberOfTimesPerformed = Convert.ToInt32(datareader.GetColumnValue(6), CultureInfo.InvariantCulture);

                        simulationResourceActivityResults.Add(simulationResourceActivityResult);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbException, ex);
            }

        }//End of GetResourceActivityResults 

        #endregion GetResourceActivityResults 

        #region GetResourceJobResults
         
        /// <summary>
        /// Appends one SimulationResourceJobResult per resource and map pair with the number of
        /// jobs that resource created. The query selects no resource id, so only names and the user
        /// id identify the resource in these results; an empty result returns normally.
        /// </summary>
        private void GetResourceJobResults(SimulationIdentity simulationIdentity, SimulationResourceJobResultCollection simulationResourceJobResults)
        {
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SqlServer);

                string strSQLSelect = @"SELECT RESOURCE_NAME, NT_USER_ID, 
				                  MAP_NAME, NUM_OF_JOBS_CREATED 
		                          FROM SIM_RESULTS_RESOURCE_JOB WHERE 
				                  SIM_ID = @SimulationId ORDER BY RESOURCE_NAME, MAP_NAME";

                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(strSQLSelect);
                databaseAccessor.AddInParameter(sqlCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationIdentity.Id));

                using (DatabaseReader datareader = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    while (datareader.Read())
                    {
                        SimulationResourceJobResult simulationResourceJobResult = new SimulationResourceJobResult();
                        simulationResourceJobResult.ResourceIdentity.Name = Convert.ToString(datareader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        simulationResourceJobResult.UserId = Convert.ToString(datareader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // MAP_NAME is stored as the process name; no process version or id is
                        // read, so the process is identified by name alone.
                        simulationResourceJobResult.ProcessIdentity.Name = Convert.ToString(datareader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        simulationResourceJobResult.NumberOfJobsCreated = Convert.ToInt32(datareader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        simulationResourceJobResults.Add(simulationResourceJobResult);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbException, ex);
            }

        }//End of GetResourceJobResults 

        #endregion GetResourceJobResults 

        #region LockSimulation
         
        /// <summary>
        /// Puts the lock on a simulation for a resource in one conditional UPDATE, so the test for
        /// a free lock and the write happen in the same statement. Both arguments are checked for
        /// null before any database work, simulationIdentity first.
        /// </summary>
        public void LockSimulation(ResourceIdentity resource, SimulationIdentity simulationIdentity)
        {
            ArgumentValidator.ValidateForNotNull("simulationIdentity", simulationIdentity);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SqlServer);
                // The row matches only when it is unlocked or already locked by this resource.
                // Example: locked by resource A, a call for B matches 0 rows and throws
                // SimulationIsAlreadyLocked, while a repeat call for A matches 1 row and succeeds,
                // so re-locking by the holder is harmless.
                string strSQLUpdate = @"UPDATE SIMULATION SET LOCKED_BY = @ResourceId 
                                        WHERE SIM_ID = @SimulationId
                                        AND (LOCKED_BY IS NULL OR LOCKED_BY = @ResourceId)";

                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(strSQLUpdate);
                databaseAccessor.AddInParameter(sqlCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationIdentity.Id));
                // The resource id is bound once and used twice in the statement, both as the new
                // value and in the ownership test.
                databaseAccessor.AddInParameter(sqlCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));

                int rowCount = databaseAccessor.ExecuteNonQuery(sqlCommand);

                // Zero rows also results when no SIMULATION row has this SIM_ID, and that case is
                // reported with the same already-locked error.
                if (rowCount == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SimulationIsAlreadyLocked, null);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbException, ex);
            }

        }//End of LockSimulation

        #endregion

        #region UnlockSimulation
         
        /// <summary>
        /// Clears LOCKED_BY on the simulation whatever resource currently holds it; no resource is
        /// passed in or compared.
        /// </summary>
        public void UnlockSimulation(SimulationIdentity simulationIdentity)
        {
            ArgumentValidator.ValidateForNotNull("simulationIdentity", simulationIdentity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SqlServer);
                string strSQLUpdate = @"UPDATE SIMULATION SET LOCKED_BY = NULL WHERE SIM_ID = @SimulationId";

                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(strSQLUpdate);
                databaseAccessor.AddInParameter(sqlCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationIdentity.Id));

                // SQL Server counts every row the WHERE clause matches, even when LOCKED_BY is
                // already NULL, so an unlocked simulation still gives 1 and no exception.
                int rowCount = databaseAccessor.ExecuteNonQuery(sqlCommand);

                // The count is zero when no SIMULATION row has this SIM_ID, and that is reported
                // as SimulationIsNotLocked.
                if (rowCount == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SimulationIsNotLocked, null);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbException, ex);
            }

        }//End of UnlockSimulation

        #endregion

        #region GetRecentSimulations
         
        /// <summary>
        /// Returns at most 15 simulations last modified by the given user, newest first. The
        /// resource argument is only checked for null and plays no part in the query. With no
        /// matching rows the result is an empty collection, never null.
        /// </summary>
        public SimSummaryCollection GetRecentSimulations(ResourceIdentity resource, String userId)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("userId", userId);

            SimSummaryCollection simSummaryCollection = null;
            SimSummary simSummary = null;

            try
            {
                // The collection is created inside the try, so if a DbException occurs the method
                // throws and no partial collection is returned.
                simSummaryCollection = new SimSummaryCollection();
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(SimulatorDBConnectionString, DatabaseType.SqlServer);

                // TOP 15 is applied after the ORDER BY, so it keeps the 15 latest rows. DISTINCT
                // covers all four selected columns, so it only removes rows that are identical in
                // each of them.
                string strSQLSelect = @"SELECT DISTINCT TOP 15 SIM_ID, SIM_NAME, 
                                LAST_MODIFIED_DATE, LAST_MODIFIED_BY_USER
                                FROM SIMULATION
                                WHERE LAST_MODIFIED_BY_USER = @UserID 
                                ORDER BY LAST_MODIFIED_DATE DESC";

                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(strSQLSelect);
                // The user id is bound as binary through BinaryConverter, like the simulation ids,
                // so it must be an id string that converter accepts, not a display name; an empty
                // string is rejected by the validation above.
                databaseAccessor.AddInParameter(sqlCommand, "@UserID", DbType.Binary, BinaryConverter.ConvertStringToByte(userId));

                using (DatabaseReader datareader = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    while (datareader.Read())
                    {
                        simSummary = new SimSummary();

                        // Each column is checked for NULL separately; a NULL leaves that field at
                        // the default a new SimSummary gives it instead of failing the conversion.
                        if (!datareader.IsDBNull(0))
                        {
                            simSummary.Identity.Id = BinaryConverter.ConvertByteToString((byte[])datareader.GetColumnValue(0));
                        }

                        if (!datareader.IsDBNull(1))
                        {
                            // The name is trimmed because stored names may carry trailing spaces,
                            // as a fixed-width character column would.
                            simSummary.Identity.Name = Convert.ToString(datareader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        }
                        if (!datareader.IsDBNull(2))
                        {
                            simSummary.LastModifiedDate = Convert.ToDateTime(datareader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }
                        if (!datareader.IsDBNull(3))
                        {
                            // LAST_MODIFIED_BY_USER is converted back from binary, so it comes out
                            // in the same string form as the userId that was passed in.
                            simSummary.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((byte[])datareader.GetColumnValue(3));
                        }

                        simSummaryCollection.Add(simSummary);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbException, ex);
            }
            return simSummaryCollection;
        }//End of GetRecentSimulations

        #endregion
    }
}
