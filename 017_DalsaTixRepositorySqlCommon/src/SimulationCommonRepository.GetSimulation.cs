/*
 * Reads simulation data from a SQL Server simulator database through a DatabaseAccessor built on
 * SimulatorDBConnectionString. The query methods convert string identifiers to binary parameters
 * with BinaryConverter, read rows with a DatabaseReader inside a using block, and turn binary id
 * columns back into strings. Database failures in the query methods and in GetSimulation are
 * rethrown as system exceptions carrying ErrorCode.RepositoryError. GetSimulation builds a
 * Simulation by passing one instance through a fixed sequence of loader calls, each filling part
 * of it. DoesSimResultsExists reports its result only by throwing, and GetActivationProbs hands
 * its results back through ref parameters.
 */
using System;
using System.Data;


using Agility.Common.Validation;

using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Database;

using DalsaTix.Common.Utilities;

using DalsaTix.Core.Model.Interfaces.Repository;

using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;


using DalsaTix.Core.Model.Simulation.Results;
using DalsaTix.Core.Model.Simulation;

using DalsaTix.Core.Model.Enumerations;


namespace DalsaTix.Repository.SqlCommon
{
    public partial class SimulationCommonRepository : BaseRepository, ISimulationRepository
    {
        #region ISimulationRepository Members

        /// <summary>
        /// Returns one entry for each distinct process, version and owner process among this
        /// simulation's jobs with a non-zero EXCEPTION_MAP, together with the number of such jobs
        /// in that group. When no job matches, the result is an empty collection, not an error. The
        /// caller must have set simulation.SimSummary.Identity, because its Id becomes the binary
        /// SIM_ID parameter.
        /// </summary>
        public SimulationAssociatedProcessResultCollection GetAssociatedExceptionsResults(Simulation simulation)
        {
            // Validation runs before the try block, so a null argument comes from
            // ArgumentValidator and is never reported as a repository error.
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            SimulationAssociatedProcessResultCollection associatedProcessResults = new SimulationAssociatedProcessResultCollection();

            try
            {
                DatabaseAccessor simulationDatabaseAccessor = new DatabaseAccessor(this.SimulatorDBConnectionString, DatabaseType.SqlServer);
                string queryString = @"SELECT PROCESS_ID, VERSION, OWNER_PROCESS_ID, COUNT(JOB_ID)
					            FROM JOB WHERE EXCEPTION_MAP <> 0 AND SIM_ID = @SimId
					            GROUP BY PROCESS_ID, VERSION, OWNER_PROCESS_ID";

                DatabaseCommand jobCommand = simulationDatabaseAccessor.GetSqlStringCommand(queryString);
                // SIM_ID is bound as DbType.Binary, so the string Id is converted to bytes here.
                // Binary id columns read back below go through the reverse conversion.
                simulationDatabaseAccessor.AddInParameter(jobCommand, "@SimId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));

                using (DatabaseReader jobReader = simulationDatabaseAccessor.ExecuteReader(jobCommand))
                {
                    while (jobReader.Read())
                    {
                        SimulationAssociatedProcessResult associatedProcessResult = new SimulationAssociatedProcessResult();
                        // Ordinals follow the SELECT list: 0 is PROCESS_ID, 1 is VERSION, 2 is
                        // OWNER_PROCESS_ID and 3 is the COUNT. Reordering the query means changing
                        // these indexes. Only properties of AssociatedProcess and ParentProcess
                        // are assigned, so these lines depend on the new result object already
                        // holding both.
                        associatedProcessResult.AssociatedProcess.Id = BinaryConverter.ConvertByteToString((byte[])jobReader.GetColumnValue(0));
                        // InvariantCulture keeps the numeric conversion independent of the current
                        // thread culture.
                        associatedProcessResult.AssociatedProcess.Version = Convert.ToDouble(jobReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                        associatedProcessResult.ParentProcess.Id = BinaryConverter.ConvertByteToString((byte[])jobReader.GetColumnValue(2));
                        associatedProcessResult.NumberOfJobs = Convert.ToInt32(jobReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                        associatedProcessResults.Add(associatedProcessResult);
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                // Only DbException is translated. Any other exception, such as an invalid cast
                // from an unexpected column type, leaves the method unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryError, dbException);
            }

            return associatedProcessResults;
        }

        /// <summary>
        /// Creates an empty Simulation that holds only the given identity, then runs the loaders in
        /// order on that same instance. Each loader fills part of it, and a later loader sees
        /// whatever earlier ones stored.
        /// </summary>
        public Simulation GetSimulation(SimulationIdentity simulationIdentity)
        {
            ArgumentValidator.ValidateForNotNull("simulationIdentity", simulationIdentity);

            Simulation simulation = new Simulation();
            simulation.SimSummary.Identity = simulationIdentity;

            // A UserException raised by any loader is rethrown as is, keeping its stack trace. A
            // DbException becomes a RepositoryError system exception, and any other exception type
            // passes through untouched.
            try
            {
                GetSimulationData(simulation);
                GetDynamicResourceData(simulation);
                GetProcessMapData(simulation);
                GetDelegationData(simulation);
                GetResourceData(simulation);
                GetDynamicServiceData(simulation);
                GetActivationProbabilityData(simulation);
                GetInitWorkloadData(simulation);
            }
            catch (UserException) { throw; }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryError, dbException);
            }

            // The simulation is returned only after every loader has finished. A failure in any of
            // them throws, so the caller never receives a partly loaded object.
            return simulation;

        }

        /// <summary>
        /// Returns the identity of the resource stored in LOCKED_BY. It returns null when no
        /// SIMULATION row matches the id or when the column is NULL.
        /// </summary>
        public ResourceIdentity IsLockedBy(SimulationIdentity simulationIdentity)
        {
            ArgumentValidator.ValidateForNotNull("simulationIdentity", simulationIdentity);

            ResourceIdentity resourceIdentity = null;

            try
            {
                DatabaseAccessor simulationDatabaseAccessor = new DatabaseAccessor(this.SimulatorDBConnectionString, DatabaseType.SqlServer);
                string queryString = @"SELECT LOCKED_BY FROM SIMULATION WHERE SIM_ID = @SimulationId";

                DatabaseCommand simulationCommand = simulationDatabaseAccessor.GetSqlStringCommand(queryString);
                simulationDatabaseAccessor.AddInParameter(simulationCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationIdentity.Id));

                using (DatabaseReader simulationReader = simulationDatabaseAccessor.ExecuteReader(simulationCommand))
                {
                    // An identity is created only for a non-null LOCKED_BY, so an unmatched SIM_ID
                    // and a NULL column both give null. If several rows came back, the last
                    // non-null value would be kept, because a later NULL row does not reset it.
                    while (simulationReader.Read())
                    {
                        if (!simulationReader.IsDBNull(0))
                        {
                            resourceIdentity = new ResourceIdentity();
                            resourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])simulationReader.GetColumnValue(0));
                        }
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryError, dbException);
            }

            return resourceIdentity;
        }

        /// <summary>
        /// Returns nothing on success. When SIM_RESULTS_SUMMARY has no row for the id, it throws a
        /// UserException with SimulationResultsDoesNotExists, so callers use it as a guard before
        /// working with the results.
        /// </summary>
        public void DoesSimResultsExists(SimulationIdentity simulationIdentity)
        {
            ArgumentValidator.ValidateForNotNull("simulationIdentity", simulationIdentity);

           
                try
                {
                    bool checkSimExists = false;
                    DatabaseAccessor simulationDatabaseAccessor = new DatabaseAccessor(this.SimulatorDBConnectionString, DatabaseType.SqlServer);
                    string queryString = @"SELECT SIM_NAME 
								FROM SIM_RESULTS_SUMMARY   
								WHERE SIM_ID = @SimulationId";

                    DatabaseCommand simulationCommand = simulationDatabaseAccessor.GetSqlStringCommand(queryString);
                    simulationDatabaseAccessor.AddInParameter(simulationCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationIdentity.Id));

                    using (DatabaseReader simulationReader = simulationDatabaseAccessor.ExecuteReader(simulationCommand))
                    {
                        // Only the presence of a row matters here; the SIM_NAME value itself is
                        // never read.
                        if (simulationReader.Read())
                        {
                            checkSimExists = true;
                        }
                    }

                    if (!checkSimExists)
                    {
                        // This is thrown after the reader's using block has disposed it. The catch
                        // below handles only DbException.
                        throw ExceptionHandler.CreateUserException(ErrorCode.SimulationResultsDoesNotExists, null);
                    }

                }
                catch (System.Data.Common.DbException dbException)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryError, dbException);
                }
            
        }

        /// <summary>
        /// Fills four ref outputs for the two nodes nodeID1 and nodeID2. activationProb1 and
        /// activationProb2 come from SIM_ACTIVATION_PROB only when USE_ACTUAL_ACT_PROBS is 0;
        /// otherwise they keep the caller's values. pendingCount1 and pendingCount2 are always
        /// queried from JOB_HISTORY. No argument is validated before the ids reach BinaryConverter.
        /// </summary>
        public void GetActivationProbs(string simulationID, string processID, double version, short nodeID, short nodeID1, short nodeID2, ref short activationProb1, ref short activationProb2, ref long pendingCount1, ref long pendingCount2)
        {
            try
            {
                DatabaseAccessor simulationDatabaseAccessor = new DatabaseAccessor(base.SimulatorDBConnectionString, DatabaseType.SqlServer);
                string queryString = @"SELECT USE_ACTUAL_ACT_PROBS FROM SIMULATION WHERE
						        SIM_ID = @SimId";
                DatabaseCommand simulationCommand = simulationDatabaseAccessor.GetSqlStringCommand(queryString);
                simulationDatabaseAccessor.AddInParameter(simulationCommand, "@SimId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationID));

                // The default is 0, so a missing SIMULATION row also leads to loading the
                // simulated probabilities.
                short useActualActProbs = 0;
                using (DatabaseReader simulationReader = simulationDatabaseAccessor.ExecuteReader(simulationCommand))
                {
                    if (simulationReader.Read())
                    {
                        useActualActProbs = Convert.ToInt16(simulationReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                    }
                }

                // Any non-zero flag skips both probability lookups. Unlike the JOB_HISTORY counts
                // further down, these lookups filter by simulation, process and node only, not by
                // version.
                if (useActualActProbs == 0)//use simulated probability
                {
                    DatabaseAccessor simActivationProbDatabaseAccessor = new DatabaseAccessor(base.SimulatorDBConnectionString, DatabaseType.SqlServer);
                    string simActivationProbQueryString = @"SELECT ACTIVATION_PROB FROM SIM_ACTIVATION_PROB WHERE 
					                    SIM_ID = @SimId AND PROCESS_ID = @ProcessId AND 
					                    NODE_ID = @NodeId";

                    DatabaseCommand simActivationProbCommand = simActivationProbDatabaseAccessor.GetSqlStringCommand(simActivationProbQueryString);
                    simActivationProbDatabaseAccessor.AddInParameter(simActivationProbCommand, "@SimId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationID));
                    simActivationProbDatabaseAccessor.AddInParameter(simActivationProbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processID));
                    // The first lookup is keyed by nodeID1. If no row matches, activationProb1
                    // keeps the value the caller passed in.
                    simActivationProbDatabaseAccessor.AddInParameter(simActivationProbCommand, "@NodeId", DbType.Int16, nodeID1);

                    using (DatabaseReader simActivationProbReader = simActivationProbDatabaseAccessor.ExecuteReader(simActivationProbCommand))
                    {
                        if (simActivationProbReader.Read())
                        {
                            activationProb1 = Convert.ToInt16(simActivationProbReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }

                    // Repeats the same query for nodeID2 on its own accessor and command, with the
                    // result going to activationProb2.
                    DatabaseAccessor simActivationProbDatabaseAccessor2 = new DatabaseAccessor(base.SimulatorDBConnectionString, DatabaseType.SqlServer);
                    string simActivationProbQueryString2 = @"SELECT ACTIVATION_PROB FROM SIM_ACTIVATION_PROB WHERE 
					                    SIM_ID = @SimId AND PROCESS_ID = @ProcessId AND 
					                    NODE_ID = @NodeId";

                    DatabaseCommand simActivationProbCommand2 = simActivationProbDatabaseAccessor2.GetSqlStringCommand(simActivationProbQueryString2);
                    simActivationProbDatabaseAccessor2.AddInParameter(simActivationProbCommand2, "@SimId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationID));
                    simActivationProbDatabaseAccessor2.AddInParameter(simActivationProbCommand2, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processID));
                    simActivationProbDatabaseAccessor2.AddInParameter(simActivationProbCommand2, "@NodeId", DbType.Int16, nodeID2);

                    using (DatabaseReader simActivationProbReader2 = simActivationProbDatabaseAccessor2.ExecuteReader(simActivationProbCommand2))
                    {
                        if (simActivationProbReader2.Read())
                        {
                            activationProb2 = Convert.ToInt16(simActivationProbReader2.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                }

                //get pending count for node1 and node2 at run time
                short statusPerformed1 = (short)JobHistoryStatus.Performed, statusJobComplete1 = (short)JobHistoryStatus.JobComplete, statusReadyForEval1 = (short)JobHistoryStatus.ActivityReadyForEvaluation;
                // Counts the JOB_HISTORY rows for this simulation, process and version that have
                // NODE_ID equal to nodeID and NODE_ID_AFTER_DECISION equal to nodeID1, and whose
                // PERFORMED status is one of the three statuses. Example: if nodeID is 3 and
                // nodeID1 is 5, and there are two Performed rows and one JobComplete row for 3
                // then 5, pendingCount1 becomes 3.
                DatabaseAccessor jobHistDatabaseAccessor = new DatabaseAccessor(base.SimulatorDBConnectionString, DatabaseType.SqlServer);
                string queryStringJobHist = @"SELECT COUNT(JOB_ID) FROM JOB_HISTORY WHERE 
							            SIM_ID = @SimId  AND PROCESS_ID = @ProcessId AND 
							            VERSION = @Version AND 
							            NODE_ID = @NodeId AND 
							            NODE_ID_AFTER_DECISION = @NodeIdAfter AND 
							            (PERFORMED = @Performed OR PERFORMED = @JobComplete OR PERFORMED = @ReadyForEval)";

                DatabaseCommand jobHistCommand = jobHistDatabaseAccessor.GetSqlStringCommand(queryStringJobHist);
                jobHistDatabaseAccessor.AddInParameter(jobHistCommand, "@SimId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationID));
                jobHistDatabaseAccessor.AddInParameter(jobHistCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processID));
                // VERSION is compared for equality with a double parameter, so the value passed in
                // must match the stored version exactly.
                jobHistDatabaseAccessor.AddInParameter(jobHistCommand, "@Version", DbType.Double, version);
                jobHistDatabaseAccessor.AddInParameter(jobHistCommand, "@NodeId", DbType.Int16, nodeID);
                jobHistDatabaseAccessor.AddInParameter(jobHistCommand, "@NodeIdAfter", DbType.Int16, nodeID1);
                jobHistDatabaseAccessor.AddInParameter(jobHistCommand, "@Performed", DbType.Int16, statusPerformed1);
                jobHistDatabaseAccessor.AddInParameter(jobHistCommand, "@JobComplete", DbType.Int16, statusJobComplete1);
                jobHistDatabaseAccessor.AddInParameter(jobHistCommand, "@ReadyForEval", DbType.Int16, statusReadyForEval1);

                using (DatabaseReader jobHistReader = jobHistDatabaseAccessor.ExecuteReader(jobHistCommand))
                {
                    // An aggregate COUNT with no GROUP BY returns one row even when nothing
                    // matches. In that case pendingCount1 is set to 0 instead of keeping its
                    // previous value.
                    if (jobHistReader.Read())
                    {
                        pendingCount1 = Convert.ToInt64(jobHistReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // ActivationProbabilityError is raised as a UserException, which the
                        // DbException handler below does not convert.
                        throw ExceptionHandler.CreateUserException(ErrorCode.ActivationProbabilityError, null);
                    }
                }
                
                // Runs the same count with nodeID2 as NODE_ID_AFTER_DECISION and stores it in
                // pendingCount2. All other filters are shared with the first count, so the two
                // counts cover the same simulation, process, version and node.
                short statusPerformed2 = (short)JobHistoryStatus.Performed, statusJobComplete2 = (short)JobHistoryStatus.JobComplete, statusReadyForEval2 = (short)JobHistoryStatus.ActivityReadyForEvaluation;
                DatabaseAccessor jobHistDatabaseAccessor2 = new DatabaseAccessor(base.SimulatorDBConnectionString, DatabaseType.SqlServer);
                string queryStringJobHist2 = @"SELECT COUNT(JOB_ID) FROM JOB_HISTORY WHERE 
							            SIM_ID = @SimId  AND PROCESS_ID = @ProcessId AND 
							            VERSION = @Version AND 
							            NODE_ID = @NodeId AND 
							            NODE_ID_AFTER_DECISION = @NodeIdAfter AND 
							            (PERFORMED = @Performed OR PERFORMED = @JobComplete OR PERFORMED = @ReadyForEval)";

                DatabaseCommand jobHistCommand2 = jobHistDatabaseAccessor2.GetSqlStringCommand(queryStringJobHist2);
                jobHistDatabaseAccessor2.AddInParameter(jobHistCommand2, "@SimId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationID));
                jobHistDatabaseAccessor2.AddInParameter(jobHistCommand2, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processID));
                jobHistDatabaseAccessor2.AddInParameter(jobHistCommand2, "@Version", DbType.Double, version);
                jobHistDatabaseAccessor2.AddInParameter(jobHistCommand2, "@NodeId", DbType.Int16, nodeID);
                jobHistDatabaseAccessor2.AddInParameter(jobHistCommand2, "@NodeIdAfter", DbType.Int16, nodeID2);
                jobHistDatabaseAccessor2.AddInParameter(jobHistCommand2, "@Performed", DbType.Int16, statusPerformed2);
                jobHistDatabaseAccessor2.AddInParameter(jobHistCommand2, "@JobComplete", DbType.Int16, statusJobComplete2);
                jobHistDatabaseAccessor2.AddInParameter(jobHistCommand2, "@ReadyForEval", DbType.Int16, statusReadyForEval2);

                using (DatabaseReader jobHistReader2 = jobHistDatabaseAccessor2.ExecuteReader(jobHistCommand2))
                {
                    if (jobHistReader2.Read())
                    {
                        pendingCount2 = Convert.ToInt64(jobHistReader2.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ActivationProbabilityError, null);
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                // A DbException from any of the up to five queries becomes a RepositoryError.
                // Outputs assigned before the failure still hold their new values, because ref
                // assignments write straight to the caller's variables.
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryError, dbException);

            }

        }

        #endregion
    }
}
