/*
 * Private loaders that read one simulation's stored setup and results from the simulator database
 * into an existing Simulation or SimulationResultSummary. Each method builds its own
 * DatabaseAccessor on SimulatorDBConnectionString and runs one parameterized SELECT keyed by the
 * simulation id, which is converted to binary first. Each row is mapped by column position into a
 * new model object, and most loaders append that object to a collection on the passed-in model.
 * Two loaders run a second query for each row: process maps pull their workloads, and resources
 * pull their schedules once their own reader is closed. The initial-workload loader also links
 * rows to processes already in Simulation.Processes, so it only links anything after the
 * process-map loader has run. A DbException is rethrown as a system exception built by
 * ExceptionHandler with ErrorCode.SystemError.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;

using Agility.Common.Validation;

using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Simulation;
using DalsaTix.Core.Model.Simulation.Results;





namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Implements the ISimulationRepository interface.
    /// </summary>
    public partial class SimulationCommonRepository : BaseRepository, ISimulationRepository
    {
        #region Private Methods

        #region GetDynamicResourceData()
        /// <summary>
        /// Gets the Dynamic Resource data into the 'Simulation' model.
        /// </summary>
        /// <param name="simulation">The Simulation model.</param>
        private void GetDynamicResourceData(Simulation simulation)
        {
            // The SELECT order fixes the column positions read below: 0 PROCESS_ID, 1 VERSION, 2
            // NODE_ID, 3 RESOURCE_ID. Adding or reordering a column means shifting every index in
            // the loop.
            const string sql = "SELECT PROCESS_ID, VERSION, NODE_ID, RESOURCE_ID FROM SIM_DYN_RESOURCE WHERE SIM_ID = @SimulationId";

            try
            {
                // Each call gets a fresh accessor on the simulator connection string, and no
                // accessor is shared between these loaders, so each method can be called on its
                // own.
                var db = new DatabaseAccessor(this.SimulatorDBConnectionString, DatabaseType.Designer);
                DatabaseCommand dbCommand = db.GetSqlStringCommand(sql);
                // The model holds the simulation id as a string while SIM_ID is bound as binary,
                // so the id goes through BinaryConverter before binding. Every loader here binds
                // @SimulationId the same way.
                db.AddInParameter(dbCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));

                // The using block disposes the reader even when a conversion below throws partway
                // through, and rows added before the failure stay in the collection.
                using (DatabaseReader dr = db.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        var simDynResources = new SimDynResource();
                        // PROCESS_ID is cast to a byte array with no IsDBNull check, so every row
                        // is expected to carry one. The other three columns may be NULL.
                        simDynResources.Node.ProcessId = BinaryConverter.ConvertByteToString((Byte[])dr.GetColumnValue(0));

                        if (!dr.IsDBNull(1))
                            simDynResources.Node.Version = Convert.ToDouble(dr.GetColumnValue(1), CultureInfo.InvariantCulture);

                        if (!dr.IsDBNull(2))
                            simDynResources.Node.NodeId = Convert.ToInt16(dr.GetColumnValue(2), CultureInfo.InvariantCulture);

                        if (!dr.IsDBNull(3))
                            simDynResources.Resource.Id = BinaryConverter.ConvertByteToString((Byte[])dr.GetColumnValue(3));

                        // Rows are appended, not merged, so calling this twice for the same
                        // simulation doubles the entries.
                        simulation.DynamicResources.Add(simDynResources);
                    }
                }
            }

            catch (DbException dbException)
            {
                // Only DbException is translated here; cast, format and overflow errors from the
                // row mapping reach the caller unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }
        }

        #endregion

        #region GetProcessMapData()
        /// <summary>
        /// Gets the workload data for the process map.
        /// </summary>
        /// <param name="simulation">The Simulation model.</param>
        private void GetProcessMapData(Simulation simulation)
        {
            // Columns by position: 0 PROCESS_ID, 1 VERSION, 2 USE_HIST_WRKLDS, 3
            // JOB_CREATION_TIME_IN_MINS, 4 EXP_NO_JOBS_TO_CREATE, 5 HIST_WRKLDS_START_TIME, 6
            // HIST_WRKLDS_PERCENT. The embedded line breaks and tabs are only whitespace to SQL.
            const string sql = "SELECT PROCESS_ID , VERSION , USE_HIST_WRKLDS, JOB_CREATION_TIME_IN_MINS, \r\n\t\t\t\t\t\t\t\t\t\tEXP_NO_JOBS_TO_CREATE, HIST_WRKLDS_START_TIME, HIST_WRKLDS_PERCENT \r\n                                        FROM SIM_PROCESS WHERE SIM_ID = @SimulationId";

            try
            {
                DatabaseAccessor db = new DatabaseAccessor(this.SimulatorDBConnectionString, DatabaseType.Designer);
                DatabaseCommand dbCommand = db.GetSqlStringCommand(sql);
                db.AddInParameter(dbCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));

                using (DatabaseReader dr = db.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        SimProcessMap simPWorkload = new SimProcessMap();
                        // This id is used in two later places: GetMapWorkloadData binds it as
                        // @ProcessId, and GetInitWorkloadData matches on it. It is read without a
                        // null guard, so it must be non-NULL.
                        simPWorkload.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])dr.GetColumnValue(0));

                        if (!dr.IsDBNull(1))
                            simPWorkload.Identity.Version = Convert.ToDouble(dr.GetColumnValue(1), CultureInfo.InvariantCulture);

                        if (!dr.IsDBNull(2))
                            simPWorkload.UseHistoricalWorkloads = Convert.ToBoolean(dr.GetColumnValue(2), CultureInfo.InvariantCulture);

                        if (!dr.IsDBNull(3))
                            simPWorkload.JobCreationTimeInMins = Convert.ToInt32(dr.GetColumnValue(3), CultureInfo.InvariantCulture);

                        if (!dr.IsDBNull(4))
                            simPWorkload.NumberOfJobsToCreate = Convert.ToInt16(dr.GetColumnValue(4), CultureInfo.InvariantCulture);

                        if (!dr.IsDBNull(5))
                            simPWorkload.HistoricalWorkloadsStartTime = Convert.ToDateTime(dr.GetColumnValue(5), CultureInfo.InvariantCulture);

                        if (!dr.IsDBNull(6))
                            simPWorkload.HistoricalWorkloadsPercent = Convert.ToInt16(dr.GetColumnValue(6), CultureInfo.InvariantCulture);

                        // Get data from Map Workload
                        this.GetMapWorkloadData(simPWorkload, simulation.SimSummary.Identity);

                        // Workloads are attached before the process joins simulation.Processes, so
                        // each process added here already carries them. The nested call runs its
                        // own query while this reader is still open, one extra query per process
                        // row.
                        simulation.Processes.Add(simPWorkload);
                    }
                }
            }

            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }
        }

        #endregion

        #region GetMapWorkloadData()
        /// <summary>
        /// Gets the simulation map workload data into the 'Process' model.
        /// </summary>
        /// <param name="process">The 'Process' model.</param>
        /// <param name="simulationIdentity">The 'Simulation Identity' of which the process is a part of.</param>
        private void GetMapWorkloadData(SimProcessMap process, SimulationIdentity simulationIdentity)
        {
            // The query filters on both simulation and process, so each call returns only one
            // process's workload rows. Columns: 0 PROCESS_ID, 1 VERSION, 2 HISTORICAL, 3
            // ABSOLUTE_TIME, 4 START_TIME, 5 TIME_TO_START_IN_MINS, 6 NO_OF_JOBS_TO_CREATE, 7
            // NO_OF_OCCURRENCES, 8 TIME_TO_END_IN_MINS, 9 TIME_SPAN_IN_MINS.
            const string sql = "SELECT PROCESS_ID, VERSION, HISTORICAL, ABSOLUTE_TIME, START_TIME, \r\n                                        TIME_TO_START_IN_MINS, NO_OF_JOBS_TO_CREATE, NO_OF_OCCURRENCES, \r\n                                        TIME_TO_END_IN_MINS, TIME_SPAN_IN_MINS \r\n                                        FROM SIM_PROCESS_WORKLOAD WHERE SIM_ID = @SimulationId AND PROCESS_ID = @ProcessId";

            try
            {
                DatabaseAccessor db = new DatabaseAccessor(this.SimulatorDBConnectionString, DatabaseType.Designer);
                DatabaseCommand dbCommand = db.GetSqlStringCommand(sql);
                db.AddInParameter(dbCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationIdentity.Id));
                // The process id bound here is the string read back from SIM_PROCESS and converted
                // to bytes again. Rows only match if that round trip through BinaryConverter
                // reproduces the stored bytes exactly.
                db.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(process.Identity.Id));

                using (DatabaseReader dr = db.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        SimProcessMapWorkload pmWorkload = new SimProcessMapWorkload();

                        pmWorkload.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])dr.GetColumnValue(0));

                        if (!dr.IsDBNull(1))
                            pmWorkload.ProcessIdentity.Version = Convert.ToDouble(dr.GetColumnValue(1), CultureInfo.InvariantCulture);

                        if (!dr.IsDBNull(2))
                            pmWorkload.Historical = Convert.ToBoolean(dr.GetColumnValue(2), CultureInfo.InvariantCulture);

                        // The absolute-time flag is loaded alongside both StartTime and
                        // TimeToStartInMins. Each of those is filled whenever its column is
                        // non-NULL, whatever the flag holds.
                        if (!dr.IsDBNull(3))
                            pmWorkload.UseAbsoluteTime = Convert.ToBoolean(dr.GetColumnValue(3), CultureInfo.InvariantCulture);

                        // Convert.ToDateTime uses InvariantCulture only when the value arrives as
                        // a string; a value that is already a DateTime passes through unchanged.
                        if (!dr.IsDBNull(4))
                            pmWorkload.StartTime = Convert.ToDateTime(dr.GetColumnValue(4), CultureInfo.InvariantCulture);

                        if (!dr.IsDBNull(5))
                            pmWorkload.TimeToStartInMins = Convert.ToInt32(dr.GetColumnValue(5), CultureInfo.InvariantCulture);

                        if (!dr.IsDBNull(6))
                            pmWorkload.NoOfJobsToCreate = Convert.ToInt32(dr.GetColumnValue(6), CultureInfo.InvariantCulture);

                        if (!dr.IsDBNull(7))
                            pmWorkload.NoOfOccurrences = Convert.ToInt32(dr.GetColumnValue(7), CultureInfo.InvariantCulture);

                        if (!dr.IsDBNull(8))
                            pmWorkload.TimeToEndInMins = Convert.ToInt32(dr.GetColumnValue(8), CultureInfo.InvariantCulture);

                        if (!dr.IsDBNull(9))
                            pmWorkload.SpanInMins = Convert.ToInt32(dr.GetColumnValue(9), CultureInfo.InvariantCulture);

                        // Workloads go into the work profile on the process itself.
                        // GetInitWorkloadData later adds initial workloads to that same profile.
                        process.SimProcessMapWorkProfile.SimProcessMapWorkloadCollection.Add(pmWorkload);
                    }
                }
            }

            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }
        }

        #endregion

        #region GetDelegationData()
        /// <summary>
        /// Gets the delegation data into the 'Simulation' model.
        /// </summary>
        /// <param name="simulation">The 'Simulation' model.</param>
        private void GetDelegationData(Simulation simulation)
        {
            // Columns: 0 FROM_RESOURCE_ID, 1 TO_RESOURCE_ID, 2 ABSOLUTE_TIME, 3 START_TIME, 4
            // TIME_TO_START_IN_MINS, 5 TIME_TO_END_IN_MINS. Both resource ids are kept as strings
            // and are not checked against simulation.Resources.
            const string sql = "SELECT FROM_RESOURCE_ID , TO_RESOURCE_ID ,\r\n\t\t\t\t\t\t\t\t\t\tABSOLUTE_TIME, START_TIME, TIME_TO_START_IN_MINS, TIME_TO_END_IN_MINS\r\n                                        FROM SIM_RESOURCE_DELEGATION WHERE SIM_ID = @SimulationId";

            try
            {
                DatabaseAccessor db = new DatabaseAccessor(this.SimulatorDBConnectionString, DatabaseType.Designer);
                DatabaseCommand dbCommand = db.GetSqlStringCommand(sql);
                db.AddInParameter(dbCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));

                using (DatabaseReader dr = db.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        SimDelegation sd = new SimDelegation();

                        // Both resource ids are null-guarded, so a delegation can end up with
                        // either side left unset.
                        if (!dr.IsDBNull(0))
                            sd.FromResourceId = BinaryConverter.ConvertByteToString((Byte[])dr.GetColumnValue(0));

                        if (!dr.IsDBNull(1))
                            sd.ToResourceId = BinaryConverter.ConvertByteToString((Byte[])dr.GetColumnValue(1));

                        if (!dr.IsDBNull(2))
                            sd.UseAbsoluteTime = Convert.ToBoolean(dr.GetColumnValue(2), CultureInfo.InvariantCulture);

                        if (!dr.IsDBNull(3))
                            sd.StartTime = Convert.ToDateTime(dr.GetColumnValue(3), CultureInfo.InvariantCulture);

                        if (!dr.IsDBNull(4))
                            sd.TimeToStartInMins = Convert.ToInt32(dr.GetColumnValue(4), CultureInfo.InvariantCulture);

                        if (!dr.IsDBNull(5))
                            sd.TimeToEndInMins = Convert.ToInt32(dr.GetColumnValue(5), CultureInfo.InvariantCulture);

                        // Delegations are appended in reader order. The SELECT has no ORDER BY, so
                        // that order is whatever the database returns.
                        simulation.ResourceDelegations.Add(sd);
                    }
                }
            }

            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }
        }
        #endregion

        #region GetActivationProbabilityData()
        /// <summary>
        /// Gets the Activation probability data into the 'Simulation' model.
        /// </summary>
        /// <param name="simulation">The Simulation model.</param>
        private void GetActivationProbabilityData(Simulation simulation)
        {
            // This check runs before the try block, so a null simulation fails with the
            // validator's exception before any connection is made. That exception is not turned
            // into a system exception.
            ArgumentValidator.ValidateForNotNull("simulation", simulation);

            // Columns: 0 PROCESS_ID, 1 VERSION, 2 NODE_ID, 3 ACTIVATION_PROB. Here PROCESS_ID is
            // null-guarded like the rest.
            const string sql = "SELECT PROCESS_ID, VERSION, NODE_ID, ACTIVATION_PROB\r\n                                    FROM SIM_ACTIVATION_PROB WHERE SIM_ID = @SimulationId";

            try
            {
                DatabaseAccessor db = new DatabaseAccessor(this.SimulatorDBConnectionString, DatabaseType.Designer);
                DatabaseCommand dbCommand = db.GetSqlStringCommand(sql);
                db.AddInParameter(dbCommand, "@SimulationId", DbType.Binary, (BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id)));

                using (DatabaseReader dr = db.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        var activationProbability = new SimActProb();

                        if (!dr.IsDBNull(0))
                            activationProbability.Node.ProcessId = BinaryConverter.ConvertByteToString((Byte[])dr.GetColumnValue(0));

                        if (!dr.IsDBNull(1))
                            activationProbability.Node.Version = Convert.ToDouble(dr.GetColumnValue(1), CultureInfo.InvariantCulture);

                        if (!dr.IsDBNull(2))
                            activationProbability.Node.NodeId = Convert.ToInt16(dr.GetColumnValue(2), CultureInfo.InvariantCulture);

                        // The probability is stored as Int16. If the column holds a fractional
                        // value, Convert rounds to nearest with halves going to the even
                        // neighbour: 37.5 gives 38 and 36.5 gives 36.
                        if (!dr.IsDBNull(3))
                            activationProbability.ActivationProbability = Convert.ToInt16(dr.GetColumnValue(3), CultureInfo.InvariantCulture);

                        simulation.ActivationProbabilities.Add(activationProbability);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }
        }
        #endregion

        #region GetResourceData()
        /// <summary>
        /// Gets the resource data into the 'Simulation' model.
        /// </summary>
        /// <param name="simulation">The 'Simulation' model</param>
        private void GetResourceData(Simulation simulation)
        {
            // Columns: 0 RESOURCE_ID, 1 PRODUCTIVITY, 2 SIM_RES_TYPE. SIM_RES_TYPE is the same
            // column GetResourceScheduleData filters on.
            const string sql = "SELECT \r\n\t\t\t\t\t\t\t\t\t\tRESOURCE_ID, PRODUCTIVITY, SIM_RES_TYPE\r\n                                        FROM SIM_RESOURCE WHERE SIM_ID = @SimulationId";

            try
            {
                DatabaseAccessor db = new DatabaseAccessor(this.SimulatorDBConnectionString, DatabaseType.Designer);
                DatabaseCommand dbCommand = db.GetSqlStringCommand(sql);
                db.AddInParameter(dbCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));

                using (DatabaseReader dr = db.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        SimResource sr = new SimResource();

                        if (!dr.IsDBNull(0))
                            sr.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])dr.GetColumnValue(0));

                        if (!dr.IsDBNull(1))
                            sr.Productivity = Convert.ToInt16(dr.GetColumnValue(1), CultureInfo.InvariantCulture);

                        // The Int16 is cast straight to ResourceType without checking that it is a
                        // defined member, so an unknown code is kept as a bare numeric enum value.
                        if (!dr.IsDBNull(2))
                            sr.Identity.ResourceType = (ResourceType)Convert.ToInt16(dr.GetColumnValue(2), CultureInfo.InvariantCulture);

                        simulation.Resources.Add(sr);
                    }
                }

                // Schedules are fetched only after the resource reader has been disposed, with one
                // query per resource. The loop walks the whole simulation.Resources collection,
                // including entries it held before this call.
                foreach (SimResource sr in simulation.Resources)
                    this.GetResourceScheduleData(sr, simulation.SimSummary.Identity.Id);
            }

            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }
        }

        #endregion

        #region GetResourceScheduleData()
        /// <summary>
        /// Gets the simulation schedule data into the 'Resource' model.
        /// </summary>
        /// <param name="resource">The 'Resource' model</param>
        /// <param name="simulationId">The 'Simulation Identity' of which the resource is a part of.</param>
        private void GetResourceScheduleData(SimResource resource, String simulationId)
        {
            // The JOIN to SIM_RESOURCE only serves the SIM_RES_TYPE = 0 filter, so for a resource
            // of any other type the query returns no rows and its schedules are left as they were.
            // Columns: 0 RESOURCE_ID, 1 ABSOLUTE_TIME, 2 START_TIME, 3 TIME_TO_START_IN_MINS, 4
            // TIME_TO_END_IN_MINS.
            const string sql = "SELECT  SIM_RESOURCE_SCHEDULE.RESOURCE_ID , ABSOLUTE_TIME, START_TIME, \r\n                                    TIME_TO_START_IN_MINS, TIME_TO_END_IN_MINS\r\n                                    FROM SIM_RESOURCE_SCHEDULE \r\n                                    JOIN SIM_RESOURCE ON SIM_RESOURCE_SCHEDULE.SIM_ID = SIM_RESOURCE.SIM_ID\r\n                                    AND SIM_RESOURCE_SCHEDULE.RESOURCE_ID = SIM_RESOURCE.RESOURCE_ID\r\n                                    WHERE SIM_RESOURCE_SCHEDULE.SIM_ID = @SimulationId AND SIM_RESOURCE_SCHEDULE.RESOURCE_ID = @ResId\r\n                                    AND SIM_RESOURCE.SIM_RES_TYPE = 0";

            try
            {
                DatabaseAccessor db = new DatabaseAccessor(this.SimulatorDBConnectionString, DatabaseType.Designer);
                DatabaseCommand dbCommand = db.GetSqlStringCommand(sql);
                // The simulation id arrives as the string passed by GetResourceData and is
                // converted to bytes here rather than by the caller.
                db.AddInParameter(dbCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
                db.AddInParameter(dbCommand, "@ResId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Identity.Id));

                using (DatabaseReader dr = db.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        SimResourceSchedule srs = new SimResourceSchedule();

                        // Because the WHERE clause pins RESOURCE_ID to @ResId, column 0 always
                        // equals the resource id that was bound.
                        if (!dr.IsDBNull(0))
                            srs.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])dr.GetColumnValue(0));

                        if (!dr.IsDBNull(1))
                            srs.UseAbsoluteTime = Convert.ToBoolean(dr.GetColumnValue(1), CultureInfo.InvariantCulture);

                        if (!dr.IsDBNull(2))
                            srs.StartTime = Convert.ToDateTime(dr.GetColumnValue(2), CultureInfo.InvariantCulture);

                        if (!dr.IsDBNull(3))
                            srs.TimeToStartInMins = Convert.ToInt32(dr.GetColumnValue(3), CultureInfo.InvariantCulture);

                        if (!dr.IsDBNull(4))
                            srs.TimeToEndInMins = Convert.ToInt32(dr.GetColumnValue(4), CultureInfo.InvariantCulture);

                        resource.SimResourceScheduleCollection.Add(srs);
                    }
                }
            }

            catch (DbException dbException)
            {
                // This throw happens inside GetResourceData's loop, so schedules already attached
                // to earlier resources remain when a later resource fails.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }

        }

        #endregion

        #region GetDynamicServiceData()
        /// <summary>
        /// Gets the Dynamic SRC data into the 'Simulation' model.
        /// </summary>
        /// <param name="simulation">The 'Simulation' model.</param>
        private void GetDynamicServiceData(Simulation simulation)
        {
            // Columns: 0 PROCESS_ID, 1 VERSION, 2 NODE_ID, 3 DURATION_IN_MINS. Each row is keyed
            // by process, version and node, in the same way as the dynamic resource and activation
            // probability rows.
            const string sql = "SELECT PROCESS_ID, VERSION, NODE_ID, DURATION_IN_MINS \r\n                                    FROM SIM_SERVICE_STANDARD WHERE SIM_ID = @SimulationId";

            try
            {
                DatabaseAccessor db = new DatabaseAccessor(this.SimulatorDBConnectionString, DatabaseType.Designer);
                DatabaseCommand dbCommand = db.GetSqlStringCommand(sql);
                db.AddInParameter(dbCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));

                using (DatabaseReader dr = db.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        SimDynServStandard sdss = new SimDynServStandard();

                        if (!dr.IsDBNull(0))
                            sdss.Node.ProcessId = BinaryConverter.ConvertByteToString((Byte[])dr.GetColumnValue(0));

                        if (!dr.IsDBNull(1))
                            sdss.Node.Version = Convert.ToDouble(dr.GetColumnValue(1), CultureInfo.InvariantCulture);

                        if (!dr.IsDBNull(2))
                            sdss.Node.NodeId = Convert.ToInt16(dr.GetColumnValue(2), CultureInfo.InvariantCulture);

                        // The duration is read as Int32, so values up to about 2.1 billion minutes
                        // fit without overflow.
                        if (!dr.IsDBNull(3))
                            sdss.DurationInMins = Convert.ToInt32(dr.GetColumnValue(3), CultureInfo.InvariantCulture);

                        simulation.DynamicServiceStandards.Add(sdss);
                    }
                }
            }

            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }
        }

        #endregion

        #region GetInitWorkloadData()
        /// <summary>
        /// Gets the Initial workload data into the 'Simulation' model.
        /// </summary>
        /// <param name="simulation">The 'Simulation' model.</param>
        private void GetInitWorkloadData(Simulation simulation)
        {
            // Columns: 0 PROCESS_ID, 1 VERSION, 2 NODE_ID, 3 NO_PENDING, 4 HISTORICAL. NO_PENDING
            // is narrowed to Int16, so a count above 32767 throws OverflowException.
            const string sql = "SELECT PROCESS_ID, VERSION, NODE_ID, NO_PENDING, HISTORICAL\r\n                                    FROM SIM_INIT_NODE_WORKLOAD WHERE SIM_ID = @SimulationId";

            try
            {
                DatabaseAccessor db = new DatabaseAccessor(this.SimulatorDBConnectionString, DatabaseType.Designer);
                DatabaseCommand dbCommand = db.GetSqlStringCommand(sql);
                db.AddInParameter(dbCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));

                using (DatabaseReader dr = db.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        SimInitNodeWorkload snw = new SimInitNodeWorkload();

                        if (!dr.IsDBNull(0))
                            snw.Node.ProcessId = BinaryConverter.ConvertByteToString((Byte[])dr.GetColumnValue(0));

                        if (!dr.IsDBNull(1))
                            snw.Node.Version = Convert.ToDouble(dr.GetColumnValue(1), CultureInfo.InvariantCulture);

                        if (!dr.IsDBNull(2))
                            snw.Node.NodeId = Convert.ToInt16(dr.GetColumnValue(2), CultureInfo.InvariantCulture);

                        if (!dr.IsDBNull(3))
                            snw.NoPending = Convert.ToInt16(dr.GetColumnValue(3), CultureInfo.InvariantCulture);

                        if (!dr.IsDBNull(4))
                            snw.Historical = Convert.ToBoolean(dr.GetColumnValue(4), CultureInfo.InvariantCulture);

                        // Each row always lands in simulation.InitWorkloads. The lookup below also
                        // adds the same object to the first process with the same id and an
                        // exactly equal double version. When nothing matches, the null-conditional
                        // skips the link, for example when GetProcessMapData has not run yet or
                        // the versions differ.
                        simulation.InitWorkloads.Add(snw);

                        // The run reads a map's initial workloads from its work profile, as GetMapWorkloadData fills its workloads.
                        simulation.Processes.Find(p => p.Identity.Id == snw.Node.ProcessId && p.Identity.Version == snw.Node.Version)?.SimProcessMapWorkProfile.SimInitNodeWorkloadCollection.Add(snw);
                    }
                }
            }

            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }
        }

        #endregion

        #region GetSummaryResults()
        /// <summary>
        /// Gets the simulation summary results into the 'ResultSummary' model.
        /// </summary>
        /// <param name="simulationIdentity">The 'Simulation Identity' for which the results are being fetched.</param>
        /// <param name="summary">The 'Simulation Result Summary' model.</param>
        private void GetSummaryResults(SimulationIdentity simulationIdentity, SimulationResultSummary summary)
        {
            // Columns 0 to 14 map in order to the summary properties below. No column is
            // null-guarded, so each is expected to hold a value for its conversion to succeed.
            const string sql = "SELECT CATEGORY_NAME, SIM_NAME, START_TIME, END_TIME, \r\n\t\t\t\t                NUM_OF_JOBS_CREATED, NUM_OF_JOBS_COMPLETED, \r\n\t\t\t\t                NUM_OF_EXCEPTIONS, \r\n\t\t\t\t                OVERALL_EXPECTED_COST, OVERALL_COST, \r\n\t\t\t\t                AVG_EXPECTED_COST_PER_PROCESS, AVG_COST_PER_PROCESS, \r\n\t\t\t\t                AVG_EXP_PROCESS_DURATION_MINS, AVG_PROCESS_DURATION_MINS, \r\n\t\t\t\t                AVG_PERC_RES_UTIL_VS_AVAIL, AVG_PERC_RES_UTIL_VS_TIME  \r\n\t\t                        FROM SIM_RESULTS_SUMMARY WHERE \r\n\t\t\t\t                SIM_ID = @SimulationId";

            try
            {
                DatabaseAccessor db = new DatabaseAccessor(this.SimulatorDBConnectionString, DatabaseType.Designer);
                DatabaseCommand dbCommand = db.GetSqlStringCommand(sql);
                db.AddInParameter(dbCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationIdentity.Id));

                using (DatabaseReader dr = db.ExecuteReader(dbCommand))
                {
                    // The loop writes into the same summary for every row, so with several rows
                    // the last one wins, and with no rows the summary is left untouched.
                    while (dr.Read())
                    {
                        summary.CategoryName = Convert.ToString(dr.GetColumnValue(0), CultureInfo.InvariantCulture);
                        summary.SimulationName = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture);
                        summary.StartTime = Convert.ToDateTime(dr.GetColumnValue(2), CultureInfo.InvariantCulture);
                        summary.EndTime = Convert.ToDateTime(dr.GetColumnValue(3), CultureInfo.InvariantCulture);
                        summary.NumberOfJobsCreated = Convert.ToInt32(dr.GetColumnValue(4), CultureInfo.InvariantCulture);
                        summary.NumberOfJobsCompleted = Convert.ToInt32(dr.GetColumnValue(5), CultureInfo.InvariantCulture);
                        summary.NumberOfExceptions = Convert.ToInt32(dr.GetColumnValue(6), CultureInfo.InvariantCulture);
                        summary.OverallExpectedCost = Convert.ToDouble(dr.GetColumnValue(7), CultureInfo.InvariantCulture);
                        summary.OverallCost = Convert.ToDouble(dr.GetColumnValue(8), CultureInfo.InvariantCulture);
                        summary.AverageExpectedCostPerProcess = Convert.ToDouble(dr.GetColumnValue(9), CultureInfo.InvariantCulture);
                        summary.AverageCostPerProcess = Convert.ToDouble(dr.GetColumnValue(10), CultureInfo.InvariantCulture);
                        // The duration averages are narrowed to Int32 and the utilization
                        // percentages to Int16. A fractional stored value is rounded to nearest
                        // with halves going to even, so 12.5 gives 12 and 13.5 gives 14.
                        summary.AverageExpProcessDurationMins = Convert.ToInt32(dr.GetColumnValue(11), CultureInfo.InvariantCulture);
                        summary.AverageProcessDurationMins = Convert.ToInt32(dr.GetColumnValue(12), CultureInfo.InvariantCulture);
                        summary.AveragePercentageResourceUtilizationVSAvail = Convert.ToInt16(dr.GetColumnValue(13), CultureInfo.InvariantCulture);
                        summary.AveragePercentageResourceUtilizationVSTime = Convert.ToInt16(dr.GetColumnValue(14), CultureInfo.InvariantCulture);
                    }
                }
            }

            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemError, dbException);
            }
        }

        #endregion


        #endregion
    }



}
