/*
 * Persists the parts of a simulation's settings to the simulator database, one table per part.
 * SaveSimulation runs ten save steps in a fixed sequence, with SaveSimulationTable last. Each
 * shown step first checks that the simulation is not null and opens its own DatabaseAccessor on
 * SimulatorDBConnectionString. It then deletes the table's rows whose SIM_ID matches the
 * simulation and inserts one row per item of the matching collection. Every row is keyed by the
 * simulation id, converted from its string form to bytes. Database failures come back as system
 * exceptions carrying ErrorCode.SystemDatabaseFail.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Simulation;
using System;
using System.Data;
using System.Data.Common;

namespace DalsaTix.Repository.SqlCommon {

    public partial class SimulationCommonRepository : BaseRepository, ISimulationRepository {
        #region ISimulationRepository Members

        /// <summary>
        /// Calls the per-table saves one after another. None of the shown steps reads what another
        /// step wrote; each works only from the simulation object, so their relative order does not
        /// change the data they produce. Each step deletes before it inserts, so saving the same
        /// simulation twice replaces its rows instead of doubling them. A null simulation is
        /// rejected by the first step before any database work. An exception from any step ends the
        /// sequence, and the tables handled by later steps keep whatever rows they held before.
        /// </summary>
        public void SaveSimulation(ResourceIdentity resource, Core.Model.Simulation.Simulation simulation) {
            SaveDynamicResourceData(simulation);
            SaveProcessMapData(simulation);
            SaveDelegationData(simulation);
            SaveResourceData(simulation);
            SaveDynamicServiceData(simulation);
            SaveActivationProbabilityData(simulation);
            SaveResourceScheduleData(simulation);
            SaveInitWorkloadData(simulation);
            SaveMapWorkloadData(simulation);
            SaveSimulationTable(simulation);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Adds the dynamic resource.
        /// </summary>
        /// <param name="simulation">The simulation.</param>
        private void SaveDynamicResourceData(Core.Model.Simulation.Simulation simulation) {
            // The validation sits outside the try block, so a null simulation fails with the
            // validator's own exception rather than the wrapped database error.
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            try {
                // Each save method builds a fresh accessor from the connection string; no accessor
                // or command is shared between the methods in this file.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(SimulatorDBConnectionString);
                string sqlCommandString;
                DatabaseCommand sqlCommand;
                // The delete runs even when DynamicResources is null or empty. Saving a simulation
                // with no dynamic resources therefore clears any rows stored for it earlier.
                sqlCommandString = "DELETE FROM SIM_DYN_RESOURCE WHERE SIM_ID = @SimulationId";

                sqlCommand = dbAccessor.GetSqlStringCommand(sqlCommandString);
                // SimSummary and its Identity must be non-null, or this line throws before any SQL
                // runs. The same converted id is the key for the delete and for every insert
                // below.
                dbAccessor.AddInParameter(sqlCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));
                dbAccessor.ExecuteNonQuery(sqlCommand);

                sqlCommandString = @"INSERT INTO SIM_DYN_RESOURCE (SIM_ID, PROCESS_ID , VERSION , NODE_ID, RESOURCE_ID) 
                            VALUES (@SimulationId, @ProcessId, @Version, @NodeId, @ResourceId) ";
                // Rows are inserted exactly as the collection holds them, in enumeration order.
                // This method does no de-duplication of items.
                if (simulation.DynamicResources != null) {
                    foreach (SimDynResource resource in simulation.DynamicResources) {
                        // A new command is built for every row so that each insert starts with an
                        // empty parameter set and no value from the previous row carries over.
                        sqlCommand = dbAccessor.GetSqlStringCommand(sqlCommandString);
                        dbAccessor.AddInParameter(sqlCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));
                        dbAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Node.ProcessId));
                        // A node version of 0 is stored as -1, and any other version passes
                        // through unchanged: version 0 writes -1, version 4 writes 4. Service
                        // standards, activation probabilities and initial workloads use the same
                        // mapping.
                        dbAccessor.AddInParameter(sqlCommand, "@Version", DbType.Decimal, resource.Node.Version == 0 ? -1 : resource.Node.Version);
                        // NodeId is bound as Decimal for this table, while the other node-keyed
                        // tables in this file bind it as Int16.
                        dbAccessor.AddInParameter(sqlCommand, "@NodeId", DbType.Decimal, resource.Node.NodeId);
                        dbAccessor.AddInParameter(sqlCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Resource.Id));
                        dbAccessor.ExecuteNonQuery(sqlCommand);
                    }
                }
            }
            catch (DbException e) {
                // Only DbException is translated here. Other exceptions propagate unchanged, such
                // as the NullReferenceException from an item whose Node or Resource is null.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemDatabaseFail, e);
            }
        }

        /// <summary>
        /// Adds the process map.
        /// </summary>
        /// <param name="simulation">The simulation.</param>
        private void SaveProcessMapData(Core.Model.Simulation.Simulation simulation) {
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            try {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(SimulatorDBConnectionString);
                string sqlCommandString;
                DatabaseCommand sqlCommand;
                // Clears this simulation's process rows first, so processes removed from the model
                // disappear from the table. A null Processes list leaves the table empty for this
                // simulation.
                sqlCommandString = "DELETE FROM SIM_PROCESS WHERE SIM_ID = @SimulationId";

                sqlCommand = dbAccessor.GetSqlStringCommand(sqlCommandString);
                dbAccessor.AddInParameter(sqlCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));
                dbAccessor.ExecuteNonQuery(sqlCommand);

                sqlCommandString = @"INSERT INTO SIM_PROCESS 
										(SIM_ID, PROCESS_ID , VERSION , USE_HIST_WRKLDS, JOB_CREATION_TIME_IN_MINS, 
										EXP_NO_JOBS_TO_CREATE, HIST_WRKLDS_START_TIME, HIST_WRKLDS_PERCENT) 
										VALUES 
                                        (@SimulationId, @ProcessId, @Version, @UseHistoricalWorkloads, 
                                         @JobCreationTimeInMins, @NoOfJobsToCreate, @HistoricalWorkloadsStartTime,
                                         @HistoricalWorkloadsPercent) ";
                // Writes one SIM_PROCESS row per process map. The workloads nested in each map are
                // stored separately by SaveMapWorkloadData.
                if (simulation.Processes != null) {
                    foreach (SimProcessMap map in simulation.Processes) {
                        sqlCommand = dbAccessor.GetSqlStringCommand(sqlCommandString);
                        dbAccessor.AddInParameter(sqlCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));
                        dbAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(map.Identity.Id));
                        // This Version is bound as Double and gets no 0-to-minus-one mapping,
                        // unlike node versions, so a process version of 0 is stored as 0.
                        dbAccessor.AddInParameter(sqlCommand, "@Version", DbType.Double, map.Identity.Version);
                        // The boolean is stored as 1 for true and 0 for false in a 16-bit integer
                        // parameter.
                        dbAccessor.AddInParameter(sqlCommand, "@UseHistoricalWorkloads", DbType.Int16, map.UseHistoricalWorkloads ? 1 : 0);
                        dbAccessor.AddInParameter(sqlCommand, "@JobCreationTimeInMins", DbType.Int32, map.JobCreationTimeInMins);
                        dbAccessor.AddInParameter(sqlCommand, "@NoOfJobsToCreate", DbType.Int32, map.NumberOfJobsToCreate);
                        // An unset start time equals default(DateTime), which is
                        // DateTime.MinValue. It is replaced by the current local time at the
                        // moment of saving. As a result, two saves of the same unchanged map store
                        // different values. A start time that was set is stored as given.
                        if (map.HistoricalWorkloadsStartTime != default(DateTime)) {
                            dbAccessor.AddInParameter(sqlCommand, "@HistoricalWorkloadsStartTime", DbType.DateTime, map.HistoricalWorkloadsStartTime);
                        }
                        else {
                            dbAccessor.AddInParameter(sqlCommand, "@HistoricalWorkloadsStartTime", DbType.DateTime, DateTime.Now);
                        }
                        // The percentage is bound as Int16, and this method checks no range on it.
                        dbAccessor.AddInParameter(sqlCommand, "@HistoricalWorkloadsPercent", DbType.Int16, map.HistoricalWorkloadsPercent);
                        dbAccessor.ExecuteNonQuery(sqlCommand);
                    }
                }
            }
            catch (DbException e) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemDatabaseFail, e);
            }
        }

        /// <summary>
        /// Adds the resource delegation.
        /// </summary>
        /// <param name="simulation">The simulation.</param>
        private void SaveDelegationData(Core.Model.Simulation.Simulation simulation) {
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            try {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(SimulatorDBConnectionString);
                string sqlCommandString;
                DatabaseCommand sqlCommand;
                // Removes every stored delegation of this simulation before the current list is
                // written.
                sqlCommandString = "DELETE FROM SIM_RESOURCE_DELEGATION WHERE SIM_ID = @SimulationId";

                sqlCommand = dbAccessor.GetSqlStringCommand(sqlCommandString);
                dbAccessor.AddInParameter(sqlCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));
                dbAccessor.ExecuteNonQuery(sqlCommand);

                sqlCommandString = @"INSERT INTO SIM_RESOURCE_DELEGATION 
										(SIM_ID, FROM_RESOURCE_ID , TO_RESOURCE_ID ,
										ABSOLUTE_TIME, START_TIME, TIME_TO_START_IN_MINS, TIME_TO_END_IN_MINS) 
										VALUES 
                                        (@SimulationId, @FromResourceId, @ToResourceId, @AbsoluteTime,
                                         @StartTime, @TimeToStartInMins, @TimeToEndInMins) ";
                // Each delegation becomes one row. A null list writes nothing after the delete.
                if (simulation.ResourceDelegations != null) {
                    foreach (SimDelegation delegation in simulation.ResourceDelegations) {
                        sqlCommand = dbAccessor.GetSqlStringCommand(sqlCommandString);
                        dbAccessor.AddInParameter(sqlCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));
                        // Both resource ids go through the same string-to-bytes conversion as the
                        // simulation id, so a null or badly formed id fails inside the conversion.
                        dbAccessor.AddInParameter(sqlCommand, "@FromResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(delegation.FromResourceId));
                        dbAccessor.AddInParameter(sqlCommand, "@ToResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(delegation.ToResourceId));
                        // UseAbsoluteTime becomes 1 or 0 in a 16-bit integer parameter.
                        dbAccessor.AddInParameter(sqlCommand, "@AbsoluteTime", DbType.Int16, delegation.UseAbsoluteTime ? 1 : 0);
                        // StartTime is written whatever UseAbsoluteTime holds. Resource schedules
                        // differ: they replace the start time with a fixed constant when the time
                        // is relative.
                        dbAccessor.AddInParameter(sqlCommand, "@StartTime", DbType.DateTime, delegation.StartTime);
                        dbAccessor.AddInParameter(sqlCommand, "@TimeToStartInMins", DbType.Int32, delegation.TimeToStartInMins);
                        // TimeToEndInMins is bound as Int32, the same as TimeToStartInMins.
                        dbAccessor.AddInParameter(sqlCommand, "@TimeToEndInMins", DbType.Int32, delegation.TimeToEndInMins);
                        dbAccessor.ExecuteNonQuery(sqlCommand);
                    }
                }
            }
            catch (DbException e) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemDatabaseFail, e);
            }
        }

        /// <summary>
        /// Adds the resource.
        /// </summary>
        /// <param name="simulation">The simulation.</param>
        private void SaveResourceData(Core.Model.Simulation.Simulation simulation) {
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            try {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(SimulatorDBConnectionString);
                string sqlCommandString;
                DatabaseCommand sqlCommand;
                // Clears this simulation's resource rows before the current resources are
                // inserted.
                sqlCommandString = "DELETE FROM SIM_RESOURCE WHERE SIM_ID = @SimulationId";

                sqlCommand = dbAccessor.GetSqlStringCommand(sqlCommandString);
                dbAccessor.AddInParameter(sqlCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));
                dbAccessor.ExecuteNonQuery(sqlCommand);

                sqlCommandString = @"INSERT INTO SIM_RESOURCE 
										(SIM_ID, RESOURCE_ID, PRODUCTIVITY, SIM_RES_TYPE) 
										VALUES (@SimulationId, @ResourceId, @Productivity, @ResourceType) ";
                // Only the resource's own values go to this table. Its schedules are written by
                // SaveResourceScheduleData, which walks the same Resources collection.
                if (simulation.Resources != null) {
                    foreach (SimResource resource in simulation.Resources) {
                        sqlCommand = dbAccessor.GetSqlStringCommand(sqlCommandString);
                        dbAccessor.AddInParameter(sqlCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));
                        dbAccessor.AddInParameter(sqlCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Identity.Id));
                        // Productivity and SimResourceType are both bound as Int16 parameters,
                        // with no conversion in this method.
                        dbAccessor.AddInParameter(sqlCommand, "@Productivity", DbType.Int16, resource.Productivity);
                        dbAccessor.AddInParameter(sqlCommand, "@ResourceType", DbType.Int16, resource.SimResourceType);
                        dbAccessor.ExecuteNonQuery(sqlCommand);
                    }
                }
            }
            catch (DbException e) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemDatabaseFail, e);
            }
        }

        /// <summary>
        /// Adds the dynamic service.
        /// </summary>
        /// <param name="simulation">The simulation.</param>
        private void SaveDynamicServiceData(Core.Model.Simulation.Simulation simulation) {
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            try {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(SimulatorDBConnectionString);
                string sqlCommandString;
                DatabaseCommand sqlCommand;
                // Deletes the simulation's service-standard rows even when no standards are
                // supplied.
                sqlCommandString = "DELETE FROM SIM_SERVICE_STANDARD WHERE SIM_ID = @SimulationId";

                sqlCommand = dbAccessor.GetSqlStringCommand(sqlCommandString);
                dbAccessor.AddInParameter(sqlCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));
                dbAccessor.ExecuteNonQuery(sqlCommand);

                sqlCommandString = @"INSERT INTO SIM_SERVICE_STANDARD 
										(SIM_ID, PROCESS_ID, VERSION, NODE_ID, DURATION_IN_MINS) 
										VALUES (@SimulationId, @ProcessId, @Version, @NodeId, @DurationInMins) ";
                // Each standard adds one row keyed by process, version and node. A null list
                // leaves the table empty for this simulation.
                if (simulation.DynamicServiceStandards != null) {
                    foreach (SimDynServStandard standard in simulation.DynamicServiceStandards) {
                        sqlCommand = dbAccessor.GetSqlStringCommand(sqlCommandString);
                        dbAccessor.AddInParameter(sqlCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));
                        dbAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(standard.Node.ProcessId));
                        // Uses the same node-version mapping as dynamic resources: version 0 is
                        // written as -1, and version 2 stays 2.
                        dbAccessor.AddInParameter(sqlCommand, "@Version", DbType.Decimal, standard.Node.Version == 0 ? -1 : standard.Node.Version);
                        // NodeId is bound as Int16 here.
                        dbAccessor.AddInParameter(sqlCommand, "@NodeId", DbType.Int16, standard.Node.NodeId);
                        // The duration in minutes is passed as a 32-bit integer.
                        dbAccessor.AddInParameter(sqlCommand, "@DurationInMins", DbType.Int32, standard.DurationInMins);
                        dbAccessor.ExecuteNonQuery(sqlCommand);
                    }
                }
            }
            catch (DbException e) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemDatabaseFail, e);
            }
        }

        /// <summary>
        /// Adds the activation probability.
        /// </summary>
        /// <param name="simulation">The simulation.</param>
        private void SaveActivationProbabilityData(Core.Model.Simulation.Simulation simulation) {
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            try {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(SimulatorDBConnectionString);
                string sqlCommandString;
                DatabaseCommand sqlCommand;
                // Clears the stored activation probabilities of this simulation before inserting
                // the current ones.
                sqlCommandString = "DELETE FROM SIM_ACTIVATION_PROB WHERE SIM_ID = @SimulationId";

                sqlCommand = dbAccessor.GetSqlStringCommand(sqlCommandString);
                dbAccessor.AddInParameter(sqlCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));
                dbAccessor.ExecuteNonQuery(sqlCommand);

                sqlCommandString = @"INSERT INTO SIM_ACTIVATION_PROB 
                            (SIM_ID, PROCESS_ID, VERSION, NODE_ID, ACTIVATION_PROB) 
							VALUES (@SimulationId, @ProcessId, @Version, @NodeId, @ActivationProbability) ";
                // One row per activation-probability item. A null list writes nothing after the
                // delete.
                if (simulation.ActivationProbabilities != null) {
                    foreach (SimActProb simActProb in simulation.ActivationProbabilities) {
                        sqlCommand = dbAccessor.GetSqlStringCommand(sqlCommandString);
                        dbAccessor.AddInParameter(sqlCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));
                        dbAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(simActProb.Node.ProcessId));
                        // Version 0 becomes -1 and other versions pass through, as for the other
                        // node-keyed tables.
                        dbAccessor.AddInParameter(sqlCommand, "@Version", DbType.Decimal, simActProb.Node.Version == 0 ? -1 : simActProb.Node.Version);
                        dbAccessor.AddInParameter(sqlCommand, "@NodeId", DbType.Int16, simActProb.Node.NodeId);
                        // ActivationProbability is bound with DbType.Int32.
                        dbAccessor.AddInParameter(sqlCommand, "@ActivationProbability", DbType.Int32, simActProb.ActivationProbability);
                        dbAccessor.ExecuteNonQuery(sqlCommand);
                    }
                }
            }
            catch (DbException e) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemDatabaseFail, e);
            }
        }

        /// <summary>
        /// Adds the resource schedule.
        /// </summary>
        /// <param name="simulation">The simulation.</param>
        private void SaveResourceScheduleData(Core.Model.Simulation.Simulation simulation) {
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            try {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(SimulatorDBConnectionString);
                string sqlCommandString;
                DatabaseCommand sqlCommand;
                // The delete removes every schedule row of the simulation. It runs even when
                // Resources is null, so the table ends up empty for this simulation in that case.
                sqlCommandString = "DELETE FROM SIM_RESOURCE_SCHEDULE WHERE SIM_ID = @SimulationId";

                sqlCommand = dbAccessor.GetSqlStringCommand(sqlCommandString);
                dbAccessor.AddInParameter(sqlCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));
                dbAccessor.ExecuteNonQuery(sqlCommand);

                sqlCommandString = @"INSERT INTO SIM_RESOURCE_SCHEDULE 
								(SIM_ID, RESOURCE_ID , ABSOLUTE_TIME, START_TIME, 
                                TIME_TO_START_IN_MINS, TIME_TO_END_IN_MINS) 
								VALUES 
                                (@SimulationId, @ResourceId, @AbsoluteTime, @StartTime, 
                                @TimeToStartInMins, @TimeToEndInMins) ";
                // Schedules come from each resource's nested collection. A resource whose
                // collection is null adds no rows, and a null Resources list adds none at all.
                if (simulation.Resources != null) {
                    foreach (SimResource resource in simulation.Resources) {
                        if (resource.SimResourceScheduleCollection != null) {
                            foreach (SimResourceSchedule schedule in resource.SimResourceScheduleCollection) {
                                sqlCommand = dbAccessor.GetSqlStringCommand(sqlCommandString);
                                dbAccessor.AddInParameter(sqlCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));
                                // RESOURCE_ID comes from the schedule's own identity, not from the
                                // enclosing resource's identity.
                                dbAccessor.AddInParameter(sqlCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(schedule.Identity.Id));
                                // The flag is stored as 1 for absolute schedules and 0 for
                                // relative ones.
                                dbAccessor.AddInParameter(sqlCommand, "@AbsoluteTime", DbType.Int16, schedule.UseAbsoluteTime ? 1 : 0);
                                // For a relative schedule (UseAbsoluteTime false), its own
                                // StartTime is ignored and a fixed constant timestamp is stored
                                // instead. For example, a relative schedule with TimeToStartInMins
                                // 30 stores the constant in START_TIME and 30 in
                                // TIME_TO_START_IN_MINS. Only absolute schedules keep their own
                                // start time.
                                dbAccessor.AddInParameter(sqlCommand, "@StartTime", DbType.DateTime, schedule.UseAbsoluteTime ? schedule.StartTime : new DateTime(1899, 12, 30, 12, 0, 0));
                                // Both minute offsets are written unchanged for absolute and
                                // relative schedules alike.
                                dbAccessor.AddInParameter(sqlCommand, "@TimeToStartInMins", DbType.Int32, schedule.TimeToStartInMins);
                                dbAccessor.AddInParameter(sqlCommand, "@TimeToEndInMins", DbType.Int32, schedule.TimeToEndInMins);
                                dbAccessor.ExecuteNonQuery(sqlCommand);
                            }
                        }
                    }
                }
            }
            catch (DbException e) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemDatabaseFail, e);
            }
        }

        /// <summary>
        /// Adds the init workload.
        /// </summary>
        /// <param name="simulation">The simulation.</param>
        private void SaveInitWorkloadData(Core.Model.Simulation.Simulation simulation) {
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            try {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(SimulatorDBConnectionString);
                string sqlCommandString;
                DatabaseCommand sqlCommand;
                // Removes the simulation's initial node workloads before the current list is
                // written.
                sqlCommandString = "DELETE FROM SIM_INIT_NODE_WORKLOAD WHERE SIM_ID = @SimulationId";

                sqlCommand = dbAccessor.GetSqlStringCommand(sqlCommandString);
                dbAccessor.AddInParameter(sqlCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));
                dbAccessor.ExecuteNonQuery(sqlCommand);

                sqlCommandString = @"INSERT INTO SIM_INIT_NODE_WORKLOAD 
								(SIM_ID, PROCESS_ID, VERSION, NODE_ID, NO_PENDING, HISTORICAL) 
								VALUES  
                                (@SimulationId, @ProcessId, @Version, @NodeId, @NoPending, @Historical)";
                // Each workload becomes one row. Null Node values on an item surface as
                // non-database exceptions that are not wrapped.
                if (simulation.InitWorkloads != null) {
                    foreach (SimInitNodeWorkload workload in simulation.InitWorkloads) {
                        sqlCommand = dbAccessor.GetSqlStringCommand(sqlCommandString);
                        dbAccessor.AddInParameter(sqlCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));
                        dbAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(workload.Node.ProcessId));
                        // Version 0 becomes -1, matching the other node-keyed tables.
                        dbAccessor.AddInParameter(sqlCommand, "@Version", DbType.Decimal, workload.Node.Version == 0 ? -1 : workload.Node.Version);
                        dbAccessor.AddInParameter(sqlCommand, "@NodeId", DbType.Int16, workload.Node.NodeId);
                        // NoPending is bound as Int32, and no range check is made here.
                        dbAccessor.AddInParameter(sqlCommand, "@NoPending", DbType.Int32, workload.NoPending);
                        // Historical is stored as 1 or 0.
                        dbAccessor.AddInParameter(sqlCommand, "@Historical", DbType.Int16, workload.Historical ? 1 : 0);
                        dbAccessor.ExecuteNonQuery(sqlCommand);
                    }
                }
            }
            catch (DbException e) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemDatabaseFail, e);
            }
        }

        /// <summary>
        /// Adds the map workload.
        /// </summary>
        /// <param name="simulation">The simulation.</param>
        private void SaveMapWorkloadData(Core.Model.Simulation.Simulation simulation) {
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            try {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(SimulatorDBConnectionString);
                string sqlCommandString;
                DatabaseCommand sqlCommand;
                // Clears every process-workload row of the simulation, including those of process
                // maps no longer in the list.
                sqlCommandString = "DELETE FROM SIM_PROCESS_WORKLOAD WHERE SIM_ID = @SimulationId";

                sqlCommand = dbAccessor.GetSqlStringCommand(sqlCommandString);
                dbAccessor.AddInParameter(sqlCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));
                dbAccessor.ExecuteNonQuery(sqlCommand);

                sqlCommandString = @"INSERT INTO SIM_PROCESS_WORKLOAD 
								(SIM_ID, PROCESS_ID, VERSION, HISTORICAL, ABSOLUTE_TIME, START_TIME, TIME_TO_START_IN_MINS, 
								NO_OF_JOBS_TO_CREATE, NO_OF_OCCURRENCES, TIME_TO_END_IN_MINS, TIME_SPAN_IN_MINS) 
								VALUES  
                                (@SimulationId, @ProcessId, @Version, @UseHistorical, @AbsoluteTime, @StartTime, @TimeToStartInMins,
                                @NoOfJobsToCreate, @NoOfOccurrences, @TimeToEndInMins, @TimeSpanInMins)";
                // Walks each process map's ProcessWorkloads, using the same Processes list that
                // SaveProcessMapData writes to SIM_PROCESS. Maps with a null workload collection
                // add nothing.
                if (simulation.Processes != null) {
                    foreach (SimProcessMap map in simulation.Processes) {
                        if (map.ProcessWorkloads != null) {
                            foreach (SimProcessMapWorkload processMap in map.ProcessWorkloads) {
                                sqlCommand = dbAccessor.GetSqlStringCommand(sqlCommandString);
                                dbAccessor.AddInParameter(sqlCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));
                                // ProcessId and Version come from the workload's own
                                // ProcessIdentity rather than from the enclosing map's Identity.
                                dbAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processMap.ProcessIdentity.Id));
                                // Version is bound as Decimal with no 0-to-minus-one mapping, so
                                // version 0 stays 0 in this table.
                                dbAccessor.AddInParameter(sqlCommand, "@Version", DbType.Decimal, processMap.ProcessIdentity.Version);
                                dbAccessor.AddInParameter(sqlCommand, "@UseHistorical", DbType.Int16, processMap.Historical ? 1 : 0);
                                // The absolute-time flag is bound as Int32 here, while the other
                                // tables use Int16. It is still 1 or 0.
                                dbAccessor.AddInParameter(sqlCommand, "@AbsoluteTime", DbType.Int32, processMap.UseAbsoluteTime ? 1 : 0);
                                // An unset start time (default(DateTime)) is replaced by the
                                // current local time, the same rule as in SaveProcessMapData with
                                // the test written the other way round. A start time that was set
                                // passes through unchanged.
                                if (processMap.StartTime == default(DateTime)) {
                                    dbAccessor.AddInParameter(sqlCommand, "@StartTime", DbType.DateTime, DateTime.Now);
                                }
                                else {
                                    dbAccessor.AddInParameter(sqlCommand, "@StartTime", DbType.DateTime, processMap.StartTime);
                                }

                                dbAccessor.AddInParameter(sqlCommand, "@TimeToStartInMins", DbType.Int32, processMap.TimeToStartInMins);
                                dbAccessor.AddInParameter(sqlCommand, "@NoOfJobsToCreate", DbType.Int32, processMap.NoOfJobsToCreate);
                                dbAccessor.AddInParameter(sqlCommand, "@NoOfOccurrences", DbType.Int32, processMap.NoOfOccurrences);
                                dbAccessor.AddInParameter(sqlCommand, "@TimeToEndInMins", DbType.Int32, processMap.TimeToEndInMins);
                                // SpanInMins fills the TIME_SPAN_IN_MINS column.
                                dbAccessor.AddInParameter(sqlCommand, "@TimeSpanInMins", DbType.Int32, processMap.SpanInMins);
                                dbAccessor.ExecuteNonQuery(sqlCommand);
                            }
                        }
                    }
                }
            }
            catch (DbException e) {
                // The original DbException is passed to CreateSystemException along with the
                // database-failure error code.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemDatabaseFail, e);
            }
        }

        #endregion
    }
}
