using System;
using System.Collections.Generic;
using System.Globalization;

using DalsaTix.Core.Monitor;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Exception;
using DalsaTix.Core.Simulation;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Categories;

using DalsaTix.Common;
using DalsaTix.Common.Logging;
using DalsaTix.Common.ErrorHandling;

using Agility.Common.Validation;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Simulation;
using DalsaTix.Core.Model.Simulation.Results;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Monitor;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Activities;

namespace DalsaTix.Core.Simulation
{
    using Simulation = DalsaTix.Core.Model.Simulation.Simulation;

	/// <summary>
	/// This class provides the means to process simulations.
	/// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", 
        "CA1506: Avoid excessive class coupling", Scope = "class", Justification="No need to avoid excessive class coupling")]
	public class SimulationHelper
	{
        /// <summary>
        /// Keeps the track of jobs created for each process
        /// </summary>
        private Dictionary<string, int> jobsCreatedPerProcess = new Dictionary<string, int>();

		/// <summary>
		/// Executes a simulation.
		/// </summary>
		/// <param name="simulation">The simulation.</param>
		/// <param name="deleteLiveDataAfterRun">If set to <see langword="true" /> deletes the live data created by the simulation after the run is over.</param>
        public void ExecuteSimulation(Simulation simulation, bool deleteLiveDataAfterRun)
        {
            // Every later step reads simulation.SimSummary.Identity.Id, so a run without an
            // identity is rejected as a user error before any service channel is opened.
            ArgumentValidator.ValidateForNotNull("simulation", simulation);

            if (string.IsNullOrEmpty(simulation.SimSummary.Identity.Id))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.SimNoSimulation, null);
            }

            // Setup some objects to use
            Monitor.Monitor monitor = new Monitor.Monitor();
            // The writer is created up front because it is used twice: to clear earlier results
            // before the run and to save the new results after it.
            SimulationWriter simWriter = new SimulationWriter();
            // These three are declared outside the try block, but they are only read inside it,
            // where they are filled from the server monitor settings.
            long monitorDurationInSeconds = 0;
            long idleTimeframeInSeconds = 0;
            long raisePriorityTimeframeInHours = 0;

            // Left null until creation succeeds, so the finally block disposes the factory only if
            // it was actually made.
            CoreServiceChannelFactory<ISimulationService> simulationServiceFactory = null;

            try
            {
                simulationServiceFactory = CoreServicesCommunicator.CreateCoreSimulationServiceChannelFactory();
                ISimulationService simulationService = simulationServiceFactory.CreateChannel();

                //get simulation id
                string simulationId = simulation.SimSummary.Identity.Id;
                
                // First delete the live data for this simluation incase the user has run it before without deleting the results as this 
                // would add to the resultant results and not generate the correct rulings based on the data in the simulation
                // Data will not be deleted from the processes table for the "processes not assigned to any folder"
                simWriter.DeleteSimulationFullResults(simulationId);

                // we are going to explicitly use the business calendar specified, and not fall back to the
                // setting for the process class.
                bool useBusinessCalendar = simulation.UseBusinessCalendar;

                // The calendar is read even when useBusinessCalendar is false, because every
                // helper below takes a non-null calendar and validates it.
                BusinessCalendar businessCalendar = new BusinessCalendar();
                businessCalendar.ReadFromSharedProperties(useBusinessCalendar);

                // Get simulation monitor settings
                monitorDurationInSeconds = Convert.ToInt64((new TimeSpan(0, 0, 60)).TotalSeconds);
                
                // Reset before the idle period type is checked. An unrecognised type throws below,
                // so the loop never runs with an undefined idle window.
                idleTimeframeInSeconds = 0;

                // Only Hours and Minutes are accepted as idle period units. Any other stored value
                // aborts the simulation with MonitorMessageSettingsError.
                if (GlobalSettings.ServerSettings.MonitorSetting.ResourceIdlePeriod == (short)RocketResourceIdlePeriodType.Hours || 
                    GlobalSettings.ServerSettings.MonitorSetting.ResourceIdlePeriod == (short)RocketResourceIdlePeriodType.Minutes)
                {
                    if (GlobalSettings.ServerSettings.MonitorSetting.ResourceIdlePeriod == (short)RocketResourceIdlePeriodType.Hours)
                    {
                        // Example: ResourceIdleTime 2 in Hours gives a TimeSpan of 2:00:00, which
                        // is 7200 seconds.
                        TimeSpan timeSpan = new TimeSpan((int)GlobalSettings.ServerSettings.MonitorSetting.ResourceIdleTime, 0, 0);
                        idleTimeframeInSeconds = Convert.ToInt64(timeSpan.TotalSeconds);
                    }
                    else
                    {
                        // Example: ResourceIdleTime 45 in Minutes gives 2700 seconds.
                        TimeSpan timeSpan = new TimeSpan(0, (int)GlobalSettings.ServerSettings.MonitorSetting.ResourceIdleTime, 0);
                        idleTimeframeInSeconds = Convert.ToInt64(timeSpan.TotalSeconds);
                    }
                }
                else
                {
                    // Thrown before any time range is calculated, so a bad monitor setting leaves
                    // nothing half set up except the results already deleted above.
                    throw ExceptionHandler.CreateUserException(ErrorCode.MonitorMessageSettingsError, null);
                }

                // Passed unchanged to every monitor run inside the loop.
                raisePriorityTimeframeInHours = GlobalSettings.ServerSettings.MonitorSetting.RaisePriorityTimeInHours;

                // Built from the fixed 60 seconds above. Convert.ToInt32 cannot overflow for this
                // value.
                TimeSpan monitorDuration = new TimeSpan(0, 0, Convert.ToInt32(monitorDurationInSeconds)); // 60 seconds
                // Whole minutes only. 60 seconds gives a one-minute step, and a value under 60
                // seconds would give a zero step, so monitorRuntime would never move forward.
                TimeSpan monitorDurationRoundedToMins = new TimeSpan(0, 0, Convert.ToInt32(monitorDuration.TotalMinutes), 0); // seconds = 0

                // These initial values are placeholders. They are overwritten from simStartTime
                // further down whenever monitorDurationInSeconds is positive.
                DateTime monitorRuntime = DateTime.Now;
                DateTime lastTimeMonitorWasRun = DateTime.Now;

                DateTime simStartTime = DateTime.Now;
                DateTime now = DateTime.Now;
                // Seconds and sub-seconds are cut off so the timeframe is worked out from a whole
                // minute. Example: 10:42:37.5 becomes 10:42:00.
                simStartTime = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
                DateTime simulationStartTime = DateTime.Now;
                DateTime simEndTime = DateTime.Now;

                // get the actual start and end times from the timeframe
                simulation.Timeframe.CalculateActualDateRange(simStartTime, useBusinessCalendar, businessCalendar);
                // From here on the timeframe's actual range is the source of truth. simStartTime
                // becomes the moving clock, and simulationStartTime keeps the fixed origin for the
                // monitor and the results.
                simStartTime = simulation.Timeframe.ActualStartTime;
                simulationStartTime = simStartTime;
                simEndTime = simulation.Timeframe.ActualEndTime;

                // Set up the date ranges on the work profiles, resource schedules and resource delegations
                // and setup the process versions
                SetupActualDateRangesAndProcessVersions(simulation, simStartTime, useBusinessCalendar, businessCalendar);

                // The first monitor check is aligned with the simulated start, not the wall clock,
                // so the first loop pass runs the monitor at once.
                if (monitorDurationInSeconds > 0)
                {
                    monitorRuntime = simStartTime;
                    lastTimeMonitorWasRun = monitorRuntime;
                }

                // Setup resources based on teams and productivity
                SetupResources(simulation, simStartTime);

                // Retrieve resource delegations.
                SimDelegationCollection activeSimulationDelegations = simulation.ResourceDelegations.GetActiveDelegations(simStartTime);
  
                // Process initial node workloads.
                // (Initial node workloads are jobs that are 'in progress' when the simulation starts. 
                // These jobs will not be created, but will be setup so that a resource will pick them up if it has work to do.)
                ProcessInitNodeWorkloads(simulation, simStartTime, simulationService, activeSimulationDelegations);

                // Determine number of jobs expected to be created at sim start, and number expected to be created by end time.
                DetermineNoOfJobsExpectedToCreate(simulation, simStartTime, simEndTime, useBusinessCalendar, businessCalendar);

                // Counts loop passes only. Nothing below reads it.
                long numberOfTimesSimulationRun = 0;

                // Loop on timeframe
                bool CancelSimulation = false; // to be checked for cancel.
                // Both ends are inclusive, so a timeframe whose start equals its end still runs
                // one pass.
                while ((simStartTime <= simEndTime) && !CancelSimulation)
                {
                    // Resource list loop
                    // Not the same as the activity management loop.
                    ManageResources(simulation, simulationService, simStartTime, 
                        useBusinessCalendar, businessCalendar, activeSimulationDelegations, false);

                    // Process workloads that have startTime/AbsoluteTime of 0, but will create X number of jobs each timeframe
                    // Create X number of jobs
                    ProcessZeroCreationTimeWorkloads(simulation, simulationService, simStartTime,
                                                        useBusinessCalendar, businessCalendar, activeSimulationDelegations);

                    // Runs after this tick's resources have been freed and zero-time jobs created,
                    // so the idle check sees the statuses for the current tick.
                    MonitorForExceptions(simulation, simStartTime, ref monitorRuntime, ref lastTimeMonitorWasRun,
                                            simulationStartTime, monitorDurationInSeconds, ref idleTimeframeInSeconds,
                                            raisePriorityTimeframeInHours, activeSimulationDelegations,
                                            useBusinessCalendar, businessCalendar, monitor, monitorDurationRoundedToMins);

                    // Allocation comes last in the tick. This lets resources freed by
                    // ManageResources above pick up work in the same tick.
                    AllocateWork(simulation, simulationService, simStartTime,
                                            useBusinessCalendar, businessCalendar, activeSimulationDelegations);

                    // Delegations are read again after the clock moves, so the next tick starts
                    // with the set that is active at its own time.
                    IncreaseSimulationTime(simulation, ref simStartTime, useBusinessCalendar, businessCalendar);

                    // Re-Retrieve resource delegations.
                    activeSimulationDelegations = simulation.ResourceDelegations.GetActiveDelegations(simStartTime);

                    numberOfTimesSimulationRun += 1;
                }
                
                // The final pass with finalTime set closes off status durations at the end time.
                // Results are only saved once that has happened.
                if (!CancelSimulation)
                {
                    // Last check to finalise any resources that might still be working or waiting to start a schedule
                    ManageResources(simulation, simulationService, simStartTime, 
                        useBusinessCalendar, businessCalendar, activeSimulationDelegations, true);

                    // Save simulation results to the database...
                    SaveSimulationResults(simulation, simulationStartTime, simWriter, deleteLiveDataAfterRun);
                }
            }
            finally
            {
                // The factory is disposed even if a step above throws, including the user
                // exceptions for missing settings or resources.
                if (simulationServiceFactory != null)
                {
                    simulationServiceFactory.Dispose();
                }
            }
        }

        /// <summary>
        /// Processes the initial node workloads.
        /// </summary>
        /// <param name="simulation"><see cref="Simulation"/> object.</param>
        /// <param name="currentTime">The current time.</param>
        /// <param name="simulationService"><see cref="ISimulationService"/> object.</param>
        /// <param name="activeSimulationDelegations"><see cref="SimDelegationCollection"/> object.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
            "CA1045:Does Not Require ReferenceParameter", Justification="Mathed should return two return types")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", 
            "CA1704:Correct spelling in method name", Justification="For Now no change in method name")]
        public void ProcessInitNodeWorkloads(Simulation simulation, DateTime currentTime,
            ISimulationService simulationService, SimDelegationCollection activeSimulationDelegations)
        {
            // Creates one in-progress job per pending item for each initial node workload, across
            // every process map. A NoPending of zero or less creates nothing.
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            ArgumentValidator.ValidateForNotNull("simulationService", simulationService);
            ArgumentValidator.ValidateForNotNull("activeSimulationDelegations", activeSimulationDelegations);

            string simulationId = simulation.SimSummary.Identity.Id;

            foreach (SimProcessMap simProcessMap in simulation.Processes)
            {
                foreach (SimInitNodeWorkload simInitNodeWorkload in simProcessMap.SimProcessMapWorkProfile.SimInitNodeWorkloadCollection)
                {
                    long count = 0;
                    for (count = 0; count < simInitNodeWorkload.NoPending; count++)
                    {
                        string nodeName = string.Empty;

                        // nodeName is passed by reference only to satisfy the service signature.
                        // The value that comes back is discarded on each pass.
                        simulationService.SimCreateInitialNodeWorkload(GlobalSettings.SystemSessionId, 
                            simProcessMap.Identity.Id, simProcessMap.Identity.Version, simInitNodeWorkload.Node.NodeId, 
                            simulationId, activeSimulationDelegations, currentTime, 
                            ref nodeName);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the monitoring for exceptions.
        /// </summary>
        /// <param name="simulation"><see cref="Simulation"/> object.</param>
        /// <param name="currentTime">The current time.</param>
        /// <param name="monitorRuntime">The monitor runtime</param>
        /// <param name="lastTimeMonitorWasRun">The last time monitor was run</param>
        /// <param name="simulationStartTime">The simulation start time</param>
        /// <param name="monitorDurationInSeconds">The monitor duration in seconds</param>
        /// <param name="idleTimeframeInSeconds">The idle time frame in seconds</param>
        /// <param name="raisePriorityTimeframeInHours">The raise priority time frame in hours</param>
        /// <param name="activeSimulationDelegations">The active simulation delegations</param>
        /// <param name="useBusinessCalendar">if set to <c>true</c> then use the business calendar</param>
        /// <param name="businessCalendar">A <see cref="BusinessCalendar"/> object</param>
        /// <param name="monitor">A <see cref="Monitor"/> object</param>
        /// <param name="monitorDurationRoundedToMins">The rounded monitor duration to minutes</param>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="simulation"/> is null</exception>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="activeSimulationDelegations"/> is null</exception>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="businessCalendar"/> is null</exception>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="monitor"/> is null</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
            "CA1045:Does Not Require ReferenceParameter", Justification="Mathed should return two return types")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", 
            "CA1704:Correct spelling in method name", Justification="For Now no change in method name")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", 
            "CA1801:ReviewUnusedParameters", Justification="we need to port old code as it is, Hence no changes are required.")]
        public void MonitorForExceptions(
            Simulation simulation, DateTime currentTime,
            ref DateTime monitorRuntime,
            ref DateTime lastTimeMonitorWasRun,
            DateTime simulationStartTime,
            long monitorDurationInSeconds,
            ref long idleTimeframeInSeconds,
            long raisePriorityTimeframeInHours,
            SimDelegationCollection activeSimulationDelegations,
            bool useBusinessCalendar,
            BusinessCalendar businessCalendar,
            Monitor.Monitor monitor,
            TimeSpan monitorDurationRoundedToMins
            )
        {
            // Runs the monitor at most once per call, and only when the simulated clock has
            // reached the next scheduled monitor time.
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            ArgumentValidator.ValidateForNotNull("activeSimulationDelegations", activeSimulationDelegations);
            ArgumentValidator.ValidateForNotNull("businessCalendar", businessCalendar);
            ArgumentValidator.ValidateForNotNull("monitor", monitor);

            string simulationId = simulation.SimSummary.Identity.Id;
            // Need to compare to the second
            DateTime currentTimeToTheSecond = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, currentTime.Hour, currentTime.Minute, currentTime.Second);
            // Both times are cut to whole seconds so sub-second parts left by the calendar
            // arithmetic cannot hold back a due monitor run.
            DateTime monitorRuntimeToTheSecond = new DateTime(monitorRuntime.Year, monitorRuntime.Month, monitorRuntime.Day, monitorRuntime.Hour, monitorRuntime.Minute, monitorRuntime.Second);

            if (currentTimeToTheSecond >= monitorRuntimeToTheSecond)
            {
                // Starts from the server defaults, then replaces the fields that have to reflect
                // the simulation instead of live operation.
                MonitorRuntimeSettings monitorRuntimeSettings = GetMonitorRuntimeSettings();

                monitorRuntimeSettings.SimulationId = simulationId;
                monitorRuntimeSettings.UseBusinessCalendarForSimulation = useBusinessCalendar;
                monitorRuntimeSettings.SimulationStartTime = simulationStartTime;
                monitorRuntimeSettings.MonitorTimeInSecs = Convert.ToInt32(monitorDurationInSeconds);
                // This is the same assignment as the line above, so MonitorTimeInSecs ends up with
                // the value set there.
                monitorRuntimeSettings.MonitorTimeInSecs = Convert.ToInt32(monitorDurationInSeconds);
                monitorRuntimeSettings.PreviousMonitorTime = lastTimeMonitorWasRun;
                monitorRuntimeSettings.CurrentMonitorTime = monitorRuntime;
                monitorRuntimeSettings.RaisePriorityTimeInHours = Convert.ToInt32(raisePriorityTimeframeInHours);
                monitorRuntimeSettings.BusinessCalendar = businessCalendar;

                // The monitor runs before the idle exceptions are raised, and both use the same
                // currentTime.
                monitor.Run(monitorRuntimeSettings);

                // Integer division. Example: 2700 seconds gives 45 minutes, and 90 seconds would
                // give 1.
                long idleInMinutes = idleTimeframeInSeconds / 60;

                RaiseResourceIdleExceptionsIfNecessary(simulation.Resources, simulationId, currentTime, idleInMinutes, useBusinessCalendar, businessCalendar);

                // The two monitor times are passed back by reference. The previous time becomes
                // the one just used, and the next one moves forward by the rounded step.
                lastTimeMonitorWasRun = monitorRuntime;

                monitorRuntime += monitorDurationRoundedToMins;
            }
        }

        /// <summary>
        /// Raises an exception job for each resource that has been idle for longer than the idle timeframe.
        /// </summary>
        /// <param name="simResourceCollection">A <see cref="SimResourceCollection"/> object</param>
        /// <param name="simulationId">A simulation id</param>
        /// <param name="currentTime">A current time</param>
        /// <param name="idleTimeframeInMinutes">The idle timeframe in minutes</param>
        /// <param name="useBusinessCalendar">if true then use the business calendar</param>
        /// <param name="businessCalendar">A <see cref="BusinessCalendar"/> object</param>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="simResourceCollection"/> is null</exception>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="businessCalendar"/> is null</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:Conseder making an event",
             Justification = "This should be a mathed")]
        public void RaiseResourceIdleExceptionsIfNecessary(SimResourceCollection simResourceCollection, 
            string simulationId, DateTime currentTime, long idleTimeframeInMinutes,
            bool useBusinessCalendar, BusinessCalendar businessCalendar)
        {
            // Raises one exception job for every active resource whose time in that status is
            // longer than the idle window. Nothing happens when the window is zero or negative, or
            // when the server has no exception map for the fixed exception number.
            ArgumentValidator.ValidateForNotNull("simResourceCollection", simResourceCollection);
            ArgumentValidator.ValidateForNotNull("businessCalendar", businessCalendar);
            
            string exId = string.Empty;
            string exName = string.Empty;
            double exVersion = 0;
            const string ExceptionNumber = "EXP0001";


            // A non-positive window skips the map lookup, so exId stays empty and the method
            // returns before looking at any resource.
            if (idleTimeframeInMinutes > 0)
            {
                CustomExceptionProcessor customExceptionReader = new CustomExceptionProcessor();
                CustomExceptionSummary customExceptionSummary = customExceptionReader.GetServerLevelExceptionMapDetails(ExceptionNumber);
                

                if (customExceptionSummary != null)
                {
                    exId = customExceptionSummary.MapId;
                    exVersion = customExceptionSummary.MapVersion;
                    exName = customExceptionSummary.MapName;
                }
            }
            // With no map id there is no process to start, so the whole check is skipped instead
            // of failing for each resource.
            if (string.IsNullOrEmpty(exId))
            {
                return;
            }

            foreach (SimResource simResource in simResourceCollection)
            {
                // Only resources in the Active status are measured. Busy, creating or unavailable
                // resources never produce this exception.
                if (simResource.Status == (short)SimResourceStatusType.Resource_Active)
                {
                    DateTime startTime = simResource.StatusStartedTime;
                    TimeSpan timeElapsed = new TimeSpan();

                    if (useBusinessCalendar)
                    {
                        long days = 0; 
                        long hours = 0; 
                        long minutes = 0; 
                        long seconds = 0;

                        businessCalendar.GetWorkingTimeBetweenDates(startTime, currentTime, ref days, 
                            ref hours, ref minutes, ref seconds);

                        // The working days, hours, minutes and seconds are put back together into
                        // a TimeSpan, so the comparison below uses working time only.
                        timeElapsed = new TimeSpan(Convert.ToInt32(days), Convert.ToInt32(hours), Convert.ToInt32(minutes), Convert.ToInt32(seconds));
                    }
                    else
                    {
                        // Without a calendar, elapsed time is plain clock time, nights and
                        // weekends included.
                        timeElapsed = currentTime - startTime;
                    }

                    // If the resource has been active over the timeframe specified then raise an exception.
                    if (timeElapsed.TotalMinutes > idleTimeframeInMinutes)
                    {
                        // A new job service factory is opened and closed for each idle resource,
                        // so no channel is kept between resources.
                        CoreServiceChannelFactory<IJobService> jobServiceFactory = null;
                        try
                        {
                            jobServiceFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory();
                            IJobService jobService = jobServiceFactory.CreateChannel();

                            ProcessIdentity proInstance = new ProcessIdentity();
                            proInstance.Id = exId;
                            proInstance.Name = exName;
                            proInstance.Version = exVersion;
                            // The second identity has an empty id, so the exception job is created
                            // without a parent process instance.
                            ProcessIdentity processInstance = new ProcessIdentity();
                            processInstance.Id = string.Empty;
                            bool doSynchronousRun = true;
                            VariableCollection processVariables = new VariableCollection();

                            jobService.CreateNewJobForException(GlobalSettings.SystemSessionId, proInstance, processInstance,
                                doSynchronousRun, ExceptionNumber, processVariables, simulationId, JobRaisedBy.ServerException);
                        }
                        finally
                        {
                            // Disposed in finally so that a failed job creation does not leave the
                            // factory open before the exception moves on.
                            if (jobServiceFactory != null)
                            {
                                jobServiceFactory.Dispose();
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Saves the simulation results to the database.
        /// </summary>
        /// <param name="simulation">A <see cref="Simulation"/> object</param>
        /// <param name="simStartTime">The sim start time</param>
        /// <param name="simWriter">A <see cref="SimulationWriter"/> object</param>
        /// <param name="deleteLiveDataAfterRun">If set to <see langword="true" /> deletes the live data created by the simulation.</param>
        public void SaveSimulationResults(Simulation simulation, DateTime simStartTime, SimulationWriter simWriter, bool deleteLiveDataAfterRun)
        {
            // Works out every result set from what is in memory and in the simulation tables, then
            // hands all of them to the writer in one call.
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            ArgumentValidator.ValidateForNotNull("simWriter", simWriter);

            string simulationId = simulation.SimSummary.Identity.Id;
            SimulationReader simulationReader = new SimulationReader();
            ProcessReader processReader = new ProcessReader();
            CategoryReader categoryReader = new CategoryReader();

            // The process map results have to come before the summary. Building them sets
            // ExpectedCost and ExpectedDuration on each process map, and the summary then reads
            // those through CalculateProcessResults.
            SimulationProcessResultCollection simResultsProcessMap = GetSimResultsProcessMap(simulation, simulationReader, processReader, simulationId, simStartTime);
            SimulationAssociatedProcessResultCollection simResultsAssociatedMap = GetSimResultsAssociatedMap(simulation, simulationReader, processReader);
            SimulationResultSummary simResultsSummary = GetSimResultsSummary(simulation, simulationReader, categoryReader, simulationId, simStartTime);

            SimulationActivityResultCollection simResultsActivity = new SimulationActivityResultCollection();
            SimulationResourceActivityResultCollection simResultsResourceActivity = new SimulationResourceActivityResultCollection();
            SimulationResourceJobResultCollection simResultsResourceJob = new SimulationResourceJobResultCollection();
            SimulationResourceResultCollection simResultsResource = new SimulationResourceResultCollection();

            // The four collections start empty and are filled in place by the call below.
            GetSimResultsResource(simulation, simulationReader, processReader, simulationId, 
                ref simResultsActivity, ref simResultsResourceActivity, ref simResultsResourceJob, ref simResultsResource);

            simWriter.SaveSimulationResults(simulationId, simResultsSummary, simResultsProcessMap, simResultsAssociatedMap, 
                simResultsResourceJob, simResultsResource, simResultsResourceActivity, simResultsActivity, deleteLiveDataAfterRun);
        }

        /// <summary>
        /// Gets the resource results of the simulation.
        /// </summary>
        /// <param name="simulation">A <see cref="Simulation"/> object</param>
        /// <param name="simulationReader">A <see cref="SimulationReader"/> object</param>
        /// <param name="processReader">A <see cref="ProcessReader"/> object</param>
        /// <param name="simulationId">A simulation id</param>
        /// <param name="simResultsActivity">The activity results</param>
        /// <param name="simResultsResourceActivity">The resource activity results</param>
        /// <param name="simResultsResourceJob">The resource job results</param>
        /// <param name="simResultsResource">The resource results</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", 
            "CA1804:RemoveUnusedLocals", Justification="we need to port old code as it is, Hence no chnages are required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
            "CA1045:Does Not Require ReferenceParameter", Justification="Mathed should return two return types")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
            "CA1062:Validate Arguments Of Public Methods", Justification="Need method to allow build to succeed")]
        public void GetSimResultsResource(Simulation simulation, SimulationReader simulationReader, ProcessReader processReader, string simulationId, 
            ref SimulationActivityResultCollection simResultsActivity, ref SimulationResourceActivityResultCollection simResultsResourceActivity, 
            ref SimulationResourceJobResultCollection simResultsResourceJob, ref SimulationResourceResultCollection simResultsResource)
        {
            ArgumentValidator.ValidateForNotNull("simResultsActivity", simResultsActivity);
            ArgumentValidator.ValidateForNotNull("simResultsResourceActivity", simResultsResourceActivity);
            ArgumentValidator.ValidateForNotNull("simResultsResourceJob", simResultsResourceJob);
            ArgumentValidator.ValidateForNotNull("simResultsResource", simResultsResource);
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            ArgumentValidator.ValidateForNotNull("simulationReader", simulationReader);
            ArgumentValidator.ValidateForNotNull("processReader", processReader);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);

            // Adds one result per simulated resource. Counts come from the stored run data, and
            // state durations come from the in-memory resource.
            foreach (SimResource simResource in simulation.Resources)
            {
                SimulationResourceResult resourceResult = new SimulationResourceResult();
                long jobsCreated = 0;
                long activitiesPerformed = 0;

                simulationReader.CalculateResultsForResource(simulationId, simResource.Identity.Id, ref jobsCreated, ref activitiesPerformed);

                string resourceId = simResource.Identity.Id;
                string resourceName = simResource.Identity.Name;
                string userId = simResource.UserId;
                long timeSpentBusy = simResource.TimeSpentBusy;
                long timeSpentInactive = simResource.TimeSpentInactive;
                long timeSpentScheduled = simResource.TimeSpentScheduled;
                long timeSpentCreation = simResource.TimeSpentCreation;

                double utilizationVsAvail = 0;
                double utilizationVsTime = 0;

                // Available time leaves out the scheduled unavailable time. Example: busy 30,
                // creation 10 and inactive 40 give 80, so utilisation against availability is
                // 40/80 = 0.5.
                long availableTime = timeSpentBusy + timeSpentCreation + timeSpentInactive;
                // With zero available time the utilisation stays 0 instead of dividing by zero.
                if (availableTime > 0)
                {
                    utilizationVsAvail = ((double)timeSpentBusy + (double)timeSpentCreation) / availableTime;
                }

                // Total time adds the scheduled time back in. Using the same example with
                // scheduled 20, total time is 100 and utilisation against time is 40/100 = 0.4.
                long totalTime = timeSpentBusy + timeSpentCreation + timeSpentInactive + timeSpentScheduled;
                if (totalTime > 0)
                {
                    utilizationVsTime = ((double)timeSpentBusy + (double)timeSpentCreation) / totalTime;
                }

                // Rounded half up to a whole percent. Example: 0.4996 × 100 = 49.96, which becomes
                // 50.
                short percentageVsAvail = Convert.ToInt16(RoundDoubleToLong(utilizationVsAvail * 100));
                short percentageVsTime = Convert.ToInt16(RoundDoubleToLong(utilizationVsTime * 100));

                resourceResult.Identity.Id = resourceId;
                resourceResult.Identity.Name = resourceName;
                resourceResult.Identity.UserId = userId;
                // Convert.ToInt32 throws OverflowException if a stored count or duration is beyond
                // the int range.
                resourceResult.TotalNumberOfJobsCreated = Convert.ToInt32(jobsCreated);
                resourceResult.TotalActivitiesPerformed = Convert.ToInt32(activitiesPerformed);
                resourceResult.BusyStateDurationInMins = Convert.ToInt32(timeSpentBusy);
                resourceResult.InactiveStateDurationMins = Convert.ToInt32(timeSpentInactive);
                resourceResult.UnAvailStateDurationMins = Convert.ToInt32(timeSpentScheduled);
                resourceResult.CreationStateDurationMins = Convert.ToInt32(timeSpentCreation);
                resourceResult.PercentageUtilizationVSAvail = percentageVsAvail;
                resourceResult.PercentageUtilizationVSTime = percentageVsTime;

                simResultsResource.Add(resourceResult);
            }

            // The activity, resource-activity and resource-job results are filled after the
            // per-resource results, into the collections the caller passed in.
            PopulateOtherSimResourceResults(simulation, simulationReader, processReader, simulationId, 
                ref simResultsActivity, ref simResultsResourceActivity, ref simResultsResourceJob);
        }

        /// <summary>
        /// Populates the activity, resource activity and resource job results of the simulation.
        /// </summary>
        /// <param name="simulation">A <see cref="Simulation"/> object</param>
        /// <param name="simulationReader">A <see cref="SimulationReader"/> object</param>
        /// <param name="processReader">A <see cref="ProcessReader"/> object</param>
        /// <param name="simulationId">A simulation id</param>
        /// <param name="simResultsActivity">The activity results</param>
        /// <param name="simResultsResourceActivity">The resource activity results</param>
        /// <param name="simResultsResourceJob">The resource job results</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
            "CA1045:Does Not Require ReferenceParameter", Justification="Mathed should return two return types")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", 
            "CA1804:RemoveUnusedLocals", Justification="we need to port old code as it is, Hence no chnages are required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
            "CA1062:Validate Arguments Of Public Methods", Justification="Need method to allow build to succeed")]
        public void PopulateOtherSimResourceResults(Simulation simulation, SimulationReader simulationReader, ProcessReader processReader, string simulationId, 
            ref SimulationActivityResultCollection simResultsActivity, ref SimulationResourceActivityResultCollection simResultsResourceActivity, 
            ref SimulationResourceJobResultCollection simResultsResourceJob)
        {
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            ArgumentValidator.ValidateForNotNull("simResultsActivity", simResultsActivity);
            ArgumentValidator.ValidateForNotNull("simResultsResourceActivity", simResultsResourceActivity);
            ArgumentValidator.ValidateForNotNull("simResultsResourceJob", simResultsResourceJob);
            ArgumentValidator.ValidateForNotNull("simulationReader", simulationReader);
            ArgumentValidator.ValidateForNotNull("processReader", processReader);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);

            SimulationActivityResultCollection activityResults = new SimulationActivityResultCollection();
            SimulationResourceActivityResultCollection resourceActivityResults = new SimulationResourceActivityResultCollection();
            SimulationResourceJobResultCollection resourceJobResults = new SimulationResourceJobResultCollection();

            // The reader fills working collections. Each row is then copied into a new result
            // object, with the process name looked up again.
            simulationReader.CalculateActivityResourceResults(simulationId, ref activityResults, ref resourceActivityResults, ref resourceJobResults);

            foreach (SimulationActivityResult activityResult in activityResults)
            {
                SimulationActivityResult newActivityResult = new SimulationActivityResult();

                string processId = activityResult.Identity.ProcessId;
                string activityName = activityResult.Identity.ActivityName;
                double version = activityResult.Identity.Version;
                double averageCost = activityResult.AverageCost;
                short nodeId = activityResult.Identity.NodeId;
                long numberOfTimesPerformed = activityResult.NumberOfTimesPerformed;
                long averageLagTime = activityResult.AverageLagTimeInMins;
                long averageDuration = activityResult.AverageDurationInMins;

                string processName = GetMapName(simulation, processId, version, processReader);

                // Integer division truncates. Example: an average of 150 becomes 2 and 59 becomes
                // 0.
                averageDuration /= 60;
                averageLagTime /= 60;

                newActivityResult.Identity.ActivityName = activityName;
                newActivityResult.AverageCost = averageCost;
                newActivityResult.AverageDurationInMins = Convert.ToInt32(averageDuration);
                newActivityResult.AverageLagTimeInMins = Convert.ToInt32(averageLagTime);
                newActivityResult.Identity.NodeId = nodeId;
                newActivityResult.Identity.ProcessId = processId;
                newActivityResult.Identity.ProcessName = processName;
                newActivityResult.Identity.SkinId = activityResult.Identity.SkinId;
                newActivityResult.Identity.Version = version;
                newActivityResult.NumberOfTimesPerformed = Convert.ToInt32(numberOfTimesPerformed);

                simResultsActivity.Add(newActivityResult);
            }

            // Rows for resources that are no longer in the simulation's resource list, such as
            // groups replaced by their members, are dropped.
            foreach (SimulationResourceActivityResult resourceActivityResult in resourceActivityResults)
            {
                string resourceId = resourceActivityResult.ResourceIdentity.Id;
                string processId = resourceActivityResult.ActivityIdentity.ProcessId;
                string activityName = resourceActivityResult.ActivityIdentity.ActivityName;
                double version = resourceActivityResult.ActivityIdentity.Version;
                short nodeId = resourceActivityResult.ActivityIdentity.NodeId;
                long numberOfTimesPerformed = resourceActivityResult.NumberOfTimesPerformed;

                string processName = GetMapName(simulation, processId, version, processReader);

                SimResource simResource = simulation.Resources.FindSimResource(resourceId);
                if (simResource != null)
                {
                    SimulationResourceActivityResult newResourceActivityResult = new SimulationResourceActivityResult();

                    newResourceActivityResult.ResourceIdentity.Id = resourceId;
                    newResourceActivityResult.ResourceIdentity.Name = simResource.Identity.Name;
                    newResourceActivityResult.ResourceIdentity.UserId = simResource.UserId;
                    newResourceActivityResult.ActivityIdentity.ProcessId = processId;
                    newResourceActivityResult.ActivityIdentity.ActivityName = activityName;
                    newResourceActivityResult.ActivityIdentity.ProcessName = processName;
                    newResourceActivityResult.ActivityIdentity.Version = version;
                    newResourceActivityResult.ActivityIdentity.SkinId = resourceActivityResult.ActivityIdentity.SkinId;
                    newResourceActivityResult.ActivityIdentity.NodeId = nodeId;
                    newResourceActivityResult.NumberOfTimesPerformed = Convert.ToInt32(numberOfTimesPerformed);

                    simResultsResourceActivity.Add(newResourceActivityResult);
                }
            }

            foreach (SimulationResourceJobResult resourceJobResult in resourceJobResults)
            {
                string resourceId = resourceJobResult.ResourceIdentity.Id;
                string resourceName = resourceJobResult.ResourceIdentity.Name;
                string userId = resourceJobResult.ResourceIdentity.UserId;
                string processId = resourceJobResult.ProcessIdentity.Id;
                double version = resourceJobResult.ProcessIdentity.Version;
                long numberOfJobsCreated = resourceJobResult.NumberOfJobsCreated;

                string processName = GetMapName(simulation, processId, version, processReader);

                // As above, only rows for resources still in the simulation list are kept. Name
                // and user id are taken from the reader's row here, not from the resource.
                if (simulation.Resources.FindSimResource(resourceId) != null)
                {
                    SimulationResourceJobResult newResourceJobResult = new SimulationResourceJobResult();

                    newResourceJobResult.ResourceIdentity.Id = resourceId;
                    newResourceJobResult.ResourceIdentity.Name = resourceName;
                    newResourceJobResult.ResourceIdentity.UserId = userId;
                    newResourceJobResult.ProcessIdentity.Id = processId;
                    newResourceJobResult.ProcessIdentity.Name = processName;
                    newResourceJobResult.ProcessIdentity.Version = version;
                    newResourceJobResult.NumberOfJobsCreated = Convert.ToInt32(numberOfJobsCreated);

                    simResultsResourceJob.Add(newResourceJobResult);
                }
            }
        }

        /// <summary>
        /// Gets the summary of the simulation results.
        /// </summary>
        /// <param name="simulation">A <see cref="Simulation"/> object</param>
        /// <param name="simulationReader">A <see cref="SimulationReader"/> object</param>
        /// <param name="categoryReader">A <see cref="CategoryReader"/> object</param>
        /// <param name="simulationId">A simulation id</param>
        /// <param name="simStartTime">The sim start time</param>
        /// <returns>A <see cref="SimulationResultSummary"/> object</returns>
        public SimulationResultSummary GetSimResultsSummary(Simulation simulation, SimulationReader simulationReader, CategoryReader categoryReader, 
            string simulationId, DateTime simStartTime)
        {
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            ArgumentValidator.ValidateForNotNull("simulationReader", simulationReader);
            ArgumentValidator.ValidateForNotNull("categoryReader", categoryReader);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);

            SimulationResultSummary resultSummary = new SimulationResultSummary();

            long numberOfJobsCreated = 0;
            long additionalJobCount = 0;
            long numberOfExceptions = 0;
            long numberOfCostedJobs = 0;
            long numberOfTimedJobs = 0;
            long numberOfJobsCompleted = 0;
            double overallCost = 0;
            double totalCost = 0;
            double totalDurationInSeconds = 0;

            simulationReader.CalculateResultsSummary(simulationId, simStartTime, ref numberOfJobsCreated, ref additionalJobCount, 
                ref numberOfExceptions, ref overallCost, ref totalCost, ref totalDurationInSeconds, 
                ref numberOfCostedJobs, ref numberOfTimedJobs, ref numberOfJobsCompleted);

            string simulationName = simulation.SimSummary.Identity.Name;
            // The category lookup result is used directly, so a category that cannot be resolved
            // fails here.
            Category category = categoryReader.GetCategoryDetails(simulation.SimSummary.Category);
            string categoryName = category.Identity.Name;
            DateTime startTime = simulation.Timeframe.ActualStartTime;
            DateTime endTime = simulation.Timeframe.ActualEndTime;

            double overallExpectedCost = 0;
            double averageExpectedCost = 0;
            long averageExpectedDuration = 0;

            simulation.Processes.CalculateProcessResults(ref overallExpectedCost, ref averageExpectedCost, ref averageExpectedDuration);

            double averageCost = 0;
            long averageDuration = 0;
            // Whole minutes come first, then the average is taken. Example: 7260 seconds gives 121
            // minutes, and across 4 timed jobs that averages 30.25, which rounds to 30.
            long totalDurationInMins = (long)(totalDurationInSeconds / 60);

            // Each average has its own divisor: costed jobs for cost and timed jobs for duration.
            // A zero count leaves that average at 0.
            if (numberOfCostedJobs > 0)
            {
                averageCost = totalCost / numberOfCostedJobs;
            }

            if (numberOfTimedJobs > 0)
            {
                double averageDurationValue = (double)totalDurationInMins / numberOfTimedJobs;
                averageDuration = RoundDoubleToLong(averageDurationValue);
            }

            long utilizationVsAvail = 0;
            long utilizationVsTime = 0;

            // The summary utilisation is worked out by the resource collection from its own state,
            // not from the per-resource percentages above.
            simulation.Resources.CalculateResourceResults(ref utilizationVsAvail, ref utilizationVsTime);

            resultSummary.SimulationName = simulationName;
            resultSummary.CategoryName = categoryName;
            resultSummary.StartTime = startTime;
            resultSummary.EndTime = endTime;
            resultSummary.NumberOfJobsCreated = Convert.ToInt32(numberOfJobsCreated);
            resultSummary.NumberOfJobsCompleted = Convert.ToInt32(numberOfJobsCompleted);
            resultSummary.NumberOfExceptions = Convert.ToInt32(numberOfExceptions);
            resultSummary.OverallExpectedCost = overallExpectedCost;
            resultSummary.OverallCost = overallCost;
            resultSummary.AverageExpectedCostPerProcess = averageExpectedCost;
            resultSummary.AverageCostPerProcess = averageCost;
            resultSummary.AverageExpProcessDurationMins = Convert.ToInt32(averageExpectedDuration);
            resultSummary.AverageProcessDurationMins = Convert.ToInt32(averageDuration);
            // Convert.ToInt16 throws if the percentage is outside the short range.
            resultSummary.AveragePercentageResourceUtilizationVSAvail = Convert.ToInt16(utilizationVsAvail);
            resultSummary.AveragePercentageResourceUtilizationVSTime = Convert.ToInt16(utilizationVsTime);

            return resultSummary;
        }

        /// <summary>
        /// Gets the results of the processes associated with the simulated processes.
        /// </summary>
        /// <param name="simulation">A <see cref="Simulation"/> object</param>
        /// <param name="simulationReader">A <see cref="SimulationReader"/> object</param>
        /// <param name="processReader">A <see cref="ProcessReader"/> object</param>
        /// <returns>A <see cref="SimulationAssociatedProcessResultCollection"/> object</returns>
        public SimulationAssociatedProcessResultCollection GetSimResultsAssociatedMap(Simulation simulation, SimulationReader simulationReader, ProcessReader processReader)
        {
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            ArgumentValidator.ValidateForNotNull("simulationReader", simulationReader);
            ArgumentValidator.ValidateForNotNull("processReader", processReader);

            SimulationAssociatedProcessResultCollection associatedResults = new SimulationAssociatedProcessResultCollection();

            // Exception results are added first and create-new-job results after them. The type
            // code tells them apart: 1 for exception, 0 for create new job.
            SimulationAssociatedProcessResultCollection exceptionResults = simulationReader.GetAssociatedExceptionsResults(simulation);
            foreach (SimulationAssociatedProcessResult exceptionResult in exceptionResults)
            {
                SimulationAssociatedProcessResult associatedResult = new SimulationAssociatedProcessResult();
                associatedResult.ParentProcess.Id = exceptionResult.ParentProcess.Id;

                string parentProcessId = exceptionResult.ParentProcess.Id;
                double parentVersion = 0;
                // Without a version on the row, the parent's version is taken from the simulated
                // map if there is one, otherwise from the latest current version.
                string mapName = GetMapNameAndVersion(simulation, parentProcessId, processReader, ref parentVersion);

                associatedResult.ParentProcess.Name = mapName;
                associatedResult.ParentProcess.Version = parentVersion;
                associatedResult.AssociatedProcess.Id = exceptionResult.AssociatedProcess.Id;
                associatedResult.AssociatedProcess.Version = exceptionResult.AssociatedProcess.Version;

                mapName = GetMapName(simulation, exceptionResult.AssociatedProcess.Id, exceptionResult.AssociatedProcess.Version, processReader);

                associatedResult.AssociatedProcess.Name = mapName;
                associatedResult.AssociatedProcessType = 1; // exception
                associatedResult.NumberOfJobs = exceptionResult.NumberOfJobs;

                associatedResults.Add(associatedResult);
            }

            SimulationAssociatedProcessResultCollection createNewJobResults = simulationReader.GetAssociatedCreateNewJobResults(simulation);
            foreach (SimulationAssociatedProcessResult createNewJobResult in createNewJobResults)
            {
                SimulationAssociatedProcessResult associatedResult = new SimulationAssociatedProcessResult();
                associatedResult.ParentProcess.Id = createNewJobResult.ParentProcess.Id;

                string parentProcessId = createNewJobResult.ParentProcess.Id;
                double parentVersion = 0;
                string mapName = GetMapNameAndVersion(simulation, parentProcessId, processReader, ref parentVersion);

                associatedResult.ParentProcess.Name = mapName;
                associatedResult.ParentProcess.Version = parentVersion;
                associatedResult.AssociatedProcess.Id = createNewJobResult.AssociatedProcess.Id;
                associatedResult.AssociatedProcess.Version = createNewJobResult.AssociatedProcess.Version;

                mapName = GetMapName(simulation, createNewJobResult.AssociatedProcess.Id, createNewJobResult.AssociatedProcess.Version, processReader);

                associatedResult.AssociatedProcess.Name = mapName;
                associatedResult.AssociatedProcessType = 0; // create new job
                associatedResult.NumberOfJobs = createNewJobResult.NumberOfJobs;

                associatedResults.Add(associatedResult);
            }

            return associatedResults;
        }

        /// <summary>
        /// Gets the name of a process map.
        /// </summary>
        /// <param name="simulation">A <see cref="Simulation"/> object</param>
        /// <param name="processId">A process id</param>
        /// <param name="version">The process version</param>
        /// <param name="processReader">A <see cref="ProcessReader"/> object</param>
        /// <returns>The name of the process map</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", 
            "CA1804:RemoveUnusedLocals", Justification="we need to port old code as it is, Hence no chnages are required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
            "CA1045:Does Not Require ReferenceParameter", Justification="Mathed should return two return types")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
            "CA1062:Validate Arguments Of Public Methods", Justification="Need method to allow build to succeed")]
        public string GetMapName(Simulation simulation, string processId, double version, ProcessReader processReader)
        {
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            ArgumentValidator.ValidateForNotNull("processReader", processReader);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);

            string mapName = string.Empty;
            // The map is matched on id and version. Only when the simulation holds no such map is
            // the name read from the process store.
            SimProcessMap simProcessMap = simulation.Processes.FindProcessMap(processId, version);

            if (simProcessMap != null)
            {
                mapName = simProcessMap.Identity.Name;
            }
            else
            {
                ProcessIdentity processIdentity = new ProcessIdentity();
                processIdentity.Id = processId;
                processIdentity.Version = version;
                mapName = processReader.GetProcessNameForIdAndVersion(processIdentity);
            }

            return mapName;
        }

        /// <summary>
        /// Gets the name and the version of a process map.
        /// </summary>
        /// <param name="simulation">A <see cref="Simulation"/> object</param>
        /// <param name="processId">A process id</param>
        /// <param name="processReader">A <see cref="ProcessReader"/> object</param>
        /// <param name="version">Receives the process version</param>
        /// <returns>The name of the process map</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", 
            "CA1804:RemoveUnusedLocals", Justification="we need to port old code as it is, Hence no chnages are required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
            "CA1045:Does Not Require ReferenceParameter", Justification="Mathed should return two return types")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
            "CA1062:Validate Arguments Of Public Methods", Justification="Need method to allow build to succeed")]
        public string GetMapNameAndVersion(Simulation simulation, string processId, ProcessReader processReader, ref double version)
        {
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            ArgumentValidator.ValidateForNotNull("processReader", processReader);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);

            string mapName = string.Empty;
            // The map is matched on id alone, so the version of the first matching simulated map
            // is returned.
            SimProcessMap simProcessMap = simulation.Processes.FindProcessMap(processId);

            if (simProcessMap != null)
            {
                mapName = simProcessMap.Identity.Name;
                version = simProcessMap.Identity.Version;
            }
            else
            {
                ProcessIdentity processIdentity = new ProcessIdentity();
                processIdentity.Id = processId;
                // The latest current version is written into processIdentity, and the name is then
                // read for that version.
                processReader.GetLatestMapVersion(processIdentity, ProcessStatusType.Status_Current);
                mapName = processReader.GetProcessNameForIdAndVersion(processIdentity);
                version = processIdentity.Version;
            }

            return mapName;
        }

        /// <summary>
        /// Gets the process map results of the simulation.
        /// </summary>
        /// <param name="simulation">A <see cref="Simulation"/> object</param>
        /// <param name="simulationReader">A <see cref="SimulationReader"/> object</param>
        /// <param name="processReader">A <see cref="ProcessReader"/> object</param>
        /// <param name="simulationId">A simulation id</param>
        /// <param name="simStartTime">The sim start time</param>
        /// <returns>A <see cref="SimulationProcessResultCollection"/> object</returns>
        public SimulationProcessResultCollection GetSimResultsProcessMap(Simulation simulation, SimulationReader simulationReader, ProcessReader processReader, 
            string simulationId, DateTime simStartTime)
        {
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            ArgumentValidator.ValidateForNotNull("simulationReader", simulationReader);
            ArgumentValidator.ValidateForNotNull("processReader", processReader);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);

            SimulationProcessResultCollection processResults = new SimulationProcessResultCollection();

            foreach (SimProcessMap simProcessMap in simulation.Processes)
            {
                string processId = simProcessMap.Identity.Id;
                long jobsCreated = 0;
                long numberOfMeasuredJobs = 0;
                long exceptionsCreated = 0;
                double totalCost = 0;
                double totalDurationInSeconds = 0;
                long jobsCompleted = 0;

                simulationReader.CalculateResultsForProcessMap(simulationId, processId, simStartTime, ref jobsCreated, ref numberOfMeasuredJobs, 
                    ref exceptionsCreated, ref totalCost, ref totalDurationInSeconds, ref jobsCompleted);

                double version = simProcessMap.Identity.Version;
                ProcessSummary processSummary = new ProcessSummary();
                ProcessData processData = new ProcessData();
                MilestoneSummary milestoneSummary = new MilestoneSummary();
                ProcessIdentity processIdentity = new ProcessIdentity();
                processIdentity.Id = processId;
                processIdentity.Version = version;

                // A version of zero or less is resolved to the highest current version. That
                // version is used both for the details lookup and in the stored result.
                if (version <= 0)
                {
                    processIdentity.Version = processReader.GetProcessMaxVersion(processIdentity, ProcessStatusType.Status_Current);
                    version = processIdentity.Version;
                }

                processReader.GetProcessDetails(processIdentity, processSummary, processData, milestoneSummary);

                // These writes to the simulated map are side effects that the summary relies on
                // later through CalculateProcessResults.
                simProcessMap.ExpectedCost = processSummary.ExpectedCost;

                // The expected duration is converted to seconds and then divided down to whole
                // minutes, truncating. Example: 5430 seconds gives 90 minutes.
                long expectedDuration = Duration.ConvertIntoSeconds(processSummary.ExpectedDuration) / 60;

                SimDynServStandard dynServStandard = simulation.DynamicServiceStandards.FindSimDynServStandard(simProcessMap.Identity.Id, 
                    (short)DynamicServiceStandardType.DynServDuration);
                // A duration service standard for the process replaces the duration that comes
                // from the process definition.
                if (dynServStandard != null)
                {
                    expectedDuration = dynServStandard.DurationInMins;
                }

                simProcessMap.ExpectedDuration = expectedDuration;
                simProcessMap.Identity.Name = processSummary.Identity.Name;

                double averageCost = 0;
                long averageDuration = 0;
                long totalDurationInMins = (long)(totalDurationInSeconds / 60);

                // Cost and duration share the measured-job count as divisor. With no measured jobs
                // both averages stay 0.
                if (numberOfMeasuredJobs > 0)
                {
                    averageCost = totalCost / numberOfMeasuredJobs;
                    double averageDurationValue = (double)totalDurationInMins / numberOfMeasuredJobs;
                    averageDuration = RoundDoubleToLong(averageDurationValue);
                }

                long jobsExpectedToCreate = simProcessMap.SimProcessMapWorkProfile.SimProcessMapWorkloadCollection.GetNoOfJobsExpectedToCreate();
                long jobsExpectedToComplete = simProcessMap.ExpectedNoOfJobsToComplete;

                SimulationProcessResult processResult = new SimulationProcessResult();
                processResult.SimulationIdentity.Id = simulationId;
                processResult.Identity.Id = processId;
                processResult.Identity.Version = version;
                processResult.Identity.Name = processSummary.Identity.Name;
                processResult.JobsExpectedToCreate = Convert.ToInt32(jobsExpectedToCreate);
                processResult.TotalJobsCreated = Convert.ToInt32(jobsCreated);
                processResult.TotalExceptionsCreated = Convert.ToInt32(exceptionsCreated);
                processResult.JobsExpectedToComplete = Convert.ToInt32(jobsExpectedToComplete);
                processResult.TotalJobsCompleted = Convert.ToInt32(jobsCompleted);
                processResult.JobExpectedCost = simProcessMap.ExpectedCost;
                processResult.AverageCostOfCompletedJobs = averageCost;
                processResult.JobExpectedDurationInMins = Convert.ToInt32(expectedDuration);
                processResult.AverageJobDurationInMins = Convert.ToInt32(averageDuration);

                processResults.Add(processResult);
            }

            return processResults;
        }

        /// <summary>
        /// Allocates work to the resources.
        /// </summary>
        /// <param name="simulation">A <see cref="Simulation"/> object.</param>
        /// <param name="simulationService">A <see cref="ISimulationService"/> object</param>
        /// <param name="currentTime">A current time</param>
        /// <param name="useBusinessCalendar">if set to <see langword="true"/> simulation uses business calendar.</param>
        /// <param name="businessCalendar">A <see cref="BusinessCalendar"/> object</param>
        /// <param name="activeSimulationDelegations">The active simulation delegations</param>
        public void AllocateWork(Simulation simulation, ISimulationService simulationService, DateTime currentTime, 
            bool useBusinessCalendar, BusinessCalendar businessCalendar, SimDelegationCollection activeSimulationDelegations)
        {
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            ArgumentValidator.ValidateForNotNull("simulationService", simulationService);
            ArgumentValidator.ValidateForNotNull("businessCalendar", businessCalendar);
            ArgumentValidator.ValidateForNotNull("activeSimulationDelegations", activeSimulationDelegations);

            string simulationId = simulation.SimSummary.Identity.Id;

            // Job creation is assigned before activities, so an active resource that takes a
            // creation becomes CreatingJob and is not offered activities in the same tick.
            ProcessNonzeroCreationTimeWorkloads(simulation, currentTime, useBusinessCalendar, businessCalendar);
            ProcessActivityWorkAllocations(simulation, simulationId, simulationService, currentTime, useBusinessCalendar, businessCalendar, activeSimulationDelegations);
        }

        /// <summary>
        /// Allocates pending activities to the active resources.
        /// </summary>
        /// <param name="simulation">A <see cref="Simulation"/> object.</param>
        /// <param name="simulationId">A simulation id</param>
        /// <param name="simulationService">A <see cref="ISimulationService"/> object</param>
        /// <param name="currentTime">A current time</param>
        /// <param name="useBusinessCalendar">if set to <see langword="true"/> simulation uses business calendar.</param>
        /// <param name="businessCalendar">A <see cref="BusinessCalendar"/> object</param>
        /// <param name="activeSimulationDelegations">The active simulation delegations</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
            "CA1062:Validate Arguments Of Public Methods", Justification="Need method to allow build to succeed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", 
            "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification="ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
            "CA1045:Does Not Require ReferenceParameter", Justification="Mathed should return two return types")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", 
            "CA1804:RemoveUnusedLocals", Justification="we need to port old code as it is, Hence no chnages are required.")]
        public void ProcessActivityWorkAllocations(Simulation simulation, string simulationId, ISimulationService simulationService, 
            DateTime currentTime, bool useBusinessCalendar, BusinessCalendar businessCalendar, SimDelegationCollection activeSimulationDelegations)
        {
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            ArgumentValidator.ValidateForNotNull("simulationService", simulationService);
            ArgumentValidator.ValidateForNotNull("businessCalendar", businessCalendar);
            ArgumentValidator.ValidateForNotNull("activeSimulationDelegations", activeSimulationDelegations);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);

            ProcessReader processReader = new ProcessReader();
            // The list of active resources is taken once. Resources that become active later in
            // this call are not seen until the next tick.
            SimResourceCollection activeResources = simulation.Resources.GetResourcesUsingStatus((short)SimResourceStatusType.Resource_Active);

            int index = 0;
            while (index < activeResources.Count)
            {
                SimResource simResource = activeResources[index];

                // Work queue type 3 is asked for when the resource has schedules, and 1 when it
                // has none.
                long workqueueType = 1;
                if (simResource.SimResourceScheduleCollection.Count > 0)
                {
                    workqueueType = 3;
                }

                short allocationActivityAlg = simulation.SimWorkAllocation.AllocationActivityAlg;
                short workqueueOrder = 0;
                // An activity allocation algorithm of 1 selects queue order 1. Any other value
                // uses order 0.
                if (allocationActivityAlg == 1)
                {
                    workqueueOrder = 1;
                }

                JobActivitySummaryCollection workqueue = new JobActivitySummaryCollection();
                simulationService.SimGetRuntimeWorkqueue(GlobalSettings.SystemSessionId, simResource.Identity.Id, workqueueType, 
                    simulationId, currentTime, workqueueOrder, ref workqueue);

                bool activityTaken = false;

                // An empty queue moves the index forward without taking an
                // activity.
                if (workqueue == null || workqueue.Count == 0)
                {
                    index++;
                }

                // Only one activity per pass is considered, since activityTaken is set before
                // checks that may clear it again.
                for (int count = 0; workqueue != null && count < workqueue.Count && !activityTaken; count++)
                {
                    activityTaken = true;

                    JobActivitySummary jobActivitySummary = workqueue[count];
                    string processId = jobActivitySummary.ProcessId;
                    double version = jobActivitySummary.Version;
                    short nodeId = jobActivitySummary.NodeId;
                    long duration = 0;
                    long otherDuration = 0;
                    string jobId = jobActivitySummary.JobId;
                    short embeddedProcessCount = jobActivitySummary.EmbeddedProcessCount;

                    processReader.GetActivityDurations(processId, version, nodeId, ref duration, ref otherDuration);

                    // Integer division. Example: 59 seconds gives 0 minutes, which takes the
                    // immediate-completion branch below.
                    long durationInMins = duration / 60;

                    DateTime completedTime = simResource.DetermineStatusCompletedTime(durationInMins, currentTime, useBusinessCalendar, businessCalendar);
                    // This value is only a placeholder. It is used only when
                    // GetNextScheduleStartTime returns true and fills it in.
                    DateTime nextScheduleStartTime = DateTime.Now;
                    bool hasNextSchedule = simResource.SimResourceScheduleCollection.GetNextScheduleStartTime(currentTime, ref nextScheduleStartTime);

                    if (hasNextSchedule)
                    {
                        // Need to compare to the second
                        DateTime nextScheduleStartTimeToTheSecond = new DateTime(nextScheduleStartTime.Year, nextScheduleStartTime.Month, nextScheduleStartTime.Day, 
                            nextScheduleStartTime.Hour, nextScheduleStartTime.Minute, nextScheduleStartTime.Second);
                        DateTime completedTimeToTheSecond = new DateTime(completedTime.Year, completedTime.Month, completedTime.Day, 
                            completedTime.Hour, completedTime.Minute, completedTime.Second);

                        // The activity is refused if it would still be running when the resource's
                        // next schedule begins, compared to the second.
                        if (nextScheduleStartTimeToTheSecond < completedTimeToTheSecond)
                        {
                            activityTaken = false;
                        }
                    }

                    if (activityTaken)
                    {
                        JobActivity jobActivity = simulationService.SimTakePendingActivity(GlobalSettings.SystemSessionId, jobId, embeddedProcessCount, 
                            nodeId, simResource.Identity.Id, simulationId, currentTime);

                        string message = string.Empty;

                        message = "Resource ";
                        message += simResource.Identity.Id;
                        message += " taken activity for process ";
                        message += jobActivity.Process.Id;
                        message += ", node id ";
                        message += nodeId.ToString(CultureInfo.InvariantCulture);
                        message += ", epc ";
                        message += embeddedProcessCount.ToString(CultureInfo.InvariantCulture);

                        Logger.LogMessage(message, LogCategory.General);

                        long numberOfJobsCreated = 0;
                        // Only zero creation-time workloads add to these counts, so a process
                        // without such jobs passes 0.
                        if (jobsCreatedPerProcess.ContainsKey(processId))
                        {
                            numberOfJobsCreated = jobsCreatedPerProcess[processId];
                        }

                        // A zero-minute activity is completed at once and the index stays where it
                        // is, so the same resource is asked for more work in this tick.
                        if (durationInMins == 0)
                        {
                            simulationService.SimActivityComplete(GlobalSettings.SystemSessionId, jobId, embeddedProcessCount, nodeId,
                                simResource.Identity.Id, simulationId, useBusinessCalendar, activeSimulationDelegations, currentTime, numberOfJobsCreated);
                        }
                        else
                        {
                            // An activity that takes time makes the resource Busy until
                            // completedTime. The job, node, embedded count and process are stored
                            // so ProcessResourcesCompletingActivities can complete it later.
                            simResource.UpdateStatus((short)SimResourceStatusType.Resource_Busy, currentTime, completedTime, useBusinessCalendar, businessCalendar);
                            simResource.JobId = jobId;
                            simResource.ActivityNodeId = nodeId;
                            simResource.EPC = embeddedProcessCount;
                            simResource.ProcessId = processId;
                            index++;
                        }
                    }
                }

                // When every queued activity would overrun the next schedule start, the resource
                // takes nothing this tick and the index moves on.
                if (!activityTaken && workqueue != null && workqueue.Count > 0)
                {
                    index++;
                }
            }
        }

        /// <summary>
        /// Processes the workloads with a non zero creation time by assigning the job creations to active resources.
        /// </summary>
        /// <param name="simulation">A <see cref="Simulation"/> object.</param>
        /// <param name="currentTime">A current time</param>
        /// <param name="useBusinessCalendar">if set to <see langword="true"/> simulation uses business calendar.</param>
        /// <param name="businessCalendar">A <see cref="BusinessCalendar"/> object</param>
        public void ProcessNonzeroCreationTimeWorkloads(Simulation simulation, DateTime currentTime, bool useBusinessCalendar, BusinessCalendar businessCalendar)
        {
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            ArgumentValidator.ValidateForNotNull("businessCalendar", businessCalendar);

            SimProcessMapWorkloadCollection workloads = new SimProcessMapWorkloadCollection();
            bool zeroCreationTimeOnly = false;

            // Only workloads due at currentTime with a non-zero creation time are returned here.
            simulation.Processes.GetProcessMapWorkloadsDue(currentTime, zeroCreationTimeOnly, ref workloads);

            foreach (SimProcessMapWorkload workload in workloads)
            {
                long jobCreationTime = workload.JobCreationTimeInMins;
                long noOfJobsToCreate = workload.NoOfJobsToCreate;

                SimProcessMap simProcessMap = simulation.Processes.FindProcessMap(workload.ProcessIdentity.Id, workload.ProcessIdentity.Version);
                // The simulated map is looked up by id and version, and the result is used
                // directly. Only resources on its creation list, directly or through a group, can
                // create its jobs.
                ResourceIdentityCollection creationResources = simProcessMap.GetCreationACLForProcessMap();
                SimResourceCollection matchingResources = GetMatchingResourcesUsingStatus(creationResources, 
                    (short)SimResourceStatusType.Resource_Active, ref simulation);

                bool allJobsCreated = false;
                // One job is given to each eligible resource, and assignment stops once the
                // workload's target count has been reached.
                for (int index = 0; index < matchingResources.Count && !allJobsCreated; index++)
                {
                    SimResource simResource = matchingResources[index];

                    DateTime completedTime = simResource.DetermineStatusCompletedTime(jobCreationTime, currentTime, useBusinessCalendar, businessCalendar);
                    DateTime nextScheduleStartTime = DateTime.Now;
                    bool hasNextSchedule = simResource.SimResourceScheduleCollection.GetNextScheduleStartTime(currentTime, ref nextScheduleStartTime);
                    bool canCreateJob = true;

                    if (hasNextSchedule)
                    {
                        // Need to compare to the second
                        DateTime nextScheduleStartTimeToTheSecond = new DateTime(nextScheduleStartTime.Year, nextScheduleStartTime.Month, nextScheduleStartTime.Day, 
                            nextScheduleStartTime.Hour, nextScheduleStartTime.Minute, nextScheduleStartTime.Second);
                        DateTime completedTimeToTheSecond = new DateTime(completedTime.Year, completedTime.Month, completedTime.Day, 
                            completedTime.Hour, completedTime.Minute, completedTime.Second);

                        // A resource whose creation would run past its next schedule start is
                        // skipped for this workload.
                        if (nextScheduleStartTimeToTheSecond < completedTimeToTheSecond)
                        {
                            canCreateJob = false;
                        }
                    }

                    if (canCreateJob)
                    {
                        // The count goes up when the creation is assigned, not when the job
                        // exists. The job itself is created when the resource's CreatingJob status
                        // completes.
                        workload.NoOfJobsCreatedSoFar = workload.NoOfJobsCreatedSoFar + 1;
                        allJobsCreated = workload.NoOfJobsCreatedSoFar == noOfJobsToCreate;

                        if (allJobsCreated)
                        {
                            // Moves the workload on to its next occurrence only after this
                            // occurrence has a creator for every job.
                            workload.IncrementOccurrences(currentTime, useBusinessCalendar, businessCalendar);
                        }

                        // resource now creating a job
                        simResource.UpdateStatus((short)SimResourceStatusType.Resource_CreatingJob, currentTime, completedTime, useBusinessCalendar, businessCalendar);
                        // These values are read back by ProcessResourcesCompletingJobCreations
                        // when the creation period ends.
                        simResource.ProcessId = workload.ProcessIdentity.Id;
                        simResource.ProcessVersion = workload.ProcessIdentity.Version;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the simulation resources with the given status that match the given resources, directly or through a group.
        /// </summary>
        /// <param name="resourcesToMatch">A <see cref="ResourceIdentityCollection"/> object</param>
        /// <param name="status">The resource status</param>
        /// <param name="simulation">A <see cref="Simulation"/> object</param>
        /// <returns>A <see cref="SimResourceCollection"/> object</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
            "CA1062:Validate Arguments Of Public Methods", Justification="Need method to allow build to succeed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", 
            "CA1804:RemoveUnusedLocals", Justification="we need to port old code as it is, Hence no chnages are required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
            "CA1045:Does Not Require ReferenceParameter", Justification="Mathed should return two return types")]
        public SimResourceCollection GetMatchingResourcesUsingStatus(ResourceIdentityCollection resourcesToMatch, short status, ref Simulation simulation)
        {
            // A resource is matched when it has the required status and either has the same id or
            // belongs to the group given by the entry. The result never holds the same id twice.
            SimResourceCollection matchingResources = new SimResourceCollection();
            ResourceReader resourceReader = new ResourceReader();

            foreach (ResourceIdentity resourceToMatch in resourcesToMatch)
            {
                foreach (SimResource simResource in simulation.Resources)
                {
                    // The group membership query runs for every pair, whatever the resource's
                    // status.
                    bool isInGroup = resourceReader.IsResourceInGroup(simResource.Identity, resourceToMatch);

                    if (simResource.Status == status)
                    {
                        if (simResource.Identity.Id == resourceToMatch.Id || isInGroup)
                        {
                            if (matchingResources.FindSimResource(simResource.Identity.Id) == null)
                            {
                                matchingResources.Add(simResource);
                            }
                        }
                    }
                }
            }

            return matchingResources;
        }

        /// <summary>
        /// Processes the workloads with a zero creation time by creating their jobs straight away.
        /// </summary>
        /// <param name="simulation">A <see cref="Simulation"/> object.</param>
        /// <param name="simulationService">A <see cref="ISimulationService"/> object</param>
        /// <param name="currentTime">A current time</param>
        /// <param name="useBusinessCalendar">if set to <see langword="true"/> simulation uses business calendar.</param>
        /// <param name="businessCalendar">A <see cref="BusinessCalendar"/> object</param>
        /// <param name="activeSimulationDelegations">The active simulation delegations</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
            "CA1062:Validate Arguments Of Public Methods", Justification="Need method to allow build to succeed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", 
            "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification="ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
            "CA1045:Does Not Require ReferenceParameter", Justification="Mathed should return two return types")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", 
            "CA1804:RemoveUnusedLocals", Justification="we need to port old code as it is, Hence no chnages are required.")]
        public void ProcessZeroCreationTimeWorkloads(Simulation simulation, ISimulationService simulationService, DateTime currentTime, 
            bool useBusinessCalendar, BusinessCalendar businessCalendar, SimDelegationCollection activeSimulationDelegations)
        {
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            ArgumentValidator.ValidateForNotNull("simulationService", simulationService);
            ArgumentValidator.ValidateForNotNull("businessCalendar", businessCalendar);
            ArgumentValidator.ValidateForNotNull("activeSimulationDelegations", activeSimulationDelegations);

            // A fixed resource id is recorded as the creator of every zero creation-time job,
            // because no simulated resource spends time on these creations.
            const string CreatingResourceId = "7DF43CCDF24611D2804B00104B71BD10";

            bool useBusinessCalendarForJobs = useBusinessCalendar;
            string simulationId = simulation.SimSummary.Identity.Id;
            bool zeroCreationTimeOnly = true;

            SimProcessMapWorkloadCollection workloads = new SimProcessMapWorkloadCollection();
            simulation.Processes.GetProcessMapWorkloadsDue(currentTime, zeroCreationTimeOnly, ref workloads);

            foreach (SimProcessMapWorkload workload in workloads)
            {
                long duration = simulation.DynamicServiceStandards.GetDynServStandardDuration(workload.ProcessIdentity.Id, 
                    (short)DynamicServiceStandardType.DynServDuration);
                long noOfJobsToCreate = workload.NoOfJobsToCreate;

                // All jobs for the occurrence are created in this same tick. A count of zero or
                // less creates none, but the occurrence still moves forward below.
                for (long count = 0; count < noOfJobsToCreate; count++)
                {
                    // A null job name is passed to every creation.
                    string jobName = null;

                    simulationService.SimCreateNewJob(GlobalSettings.SystemSessionId, workload.ProcessIdentity.Id, workload.ProcessIdentity.Version, 
                        CreatingResourceId, simulationId, useBusinessCalendarForJobs, activeSimulationDelegations, currentTime, duration, jobName);

                    string message = string.Empty;

                    message = "Resource ";
                    message += CreatingResourceId;
                    message += " created job for process ";
                    message += workload.ProcessIdentity.Id;
                    message += " - zero creation time";

                    Logger.LogMessage(message, LogCategory.General);

                    workload.NoOfJobsCreatedSoFar = workload.NoOfJobsCreatedSoFar + 1;
                    // Per-process counts are kept on this instance and are not reset, so a helper
                    // reused for another run starts from the totals left by earlier runs.
                    IncrementJobCountForProcess(workload.ProcessIdentity.Id);
                }

                // Moves the workload to its next occurrence so it is not returned as due again at
                // this time.
                workload.IncrementOccurrences(currentTime, useBusinessCalendar, businessCalendar);
            }
        }

        /// <summary>
        /// Manages the resources completing job creations, activities and unavailability schedules.
        /// </summary>
        /// <param name="simulation">A <see cref="Simulation"/> object.</param>
        /// <param name="simulationService">A <see cref="ISimulationService"/> object</param>
        /// <param name="currentTime">A current time</param>
        /// <param name="useBusinessCalendar">if set to <see langword="true"/> simulation uses business calendar.</param>
        /// <param name="businessCalendar">A <see cref="BusinessCalendar"/> object</param>
        /// <param name="activeSimulationDelegations">The active simulation delegations</param>
        /// <param name="finalTime">if set to <see langword="true"/> this is the final run at the end of the simulation.</param>
        public void ManageResources(Simulation simulation, ISimulationService simulationService, DateTime currentTime, 
            bool useBusinessCalendar, BusinessCalendar businessCalendar, SimDelegationCollection activeSimulationDelegations, bool finalTime)
        {
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            ArgumentValidator.ValidateForNotNull("simulationService", simulationService);
            ArgumentValidator.ValidateForNotNull("businessCalendar", businessCalendar);
            ArgumentValidator.ValidateForNotNull("activeSimulationDelegations", activeSimulationDelegations);

            string simulationId = simulation.SimSummary.Identity.Id;
            bool useBusinessCalendar2 = useBusinessCalendar;

            // Order matters: creations, then activities, then schedule ends are released before
            // schedules about to start are applied, so a resource freed in this tick can still
            // move into a schedule that starts now.
            ProcessResourcesCompletingJobCreations(simulation, simulationId, simulationService, currentTime, useBusinessCalendar, businessCalendar, 
                ref useBusinessCalendar2, activeSimulationDelegations);
            ProcessResourcesCompletingActivities(simulation, simulationId, simulationService, currentTime, useBusinessCalendar, businessCalendar, 
                ref useBusinessCalendar2, activeSimulationDelegations);
            ProcessResourcesCompletingUnavailabilitySchedules(simulation, currentTime, useBusinessCalendar, businessCalendar);

            simulation.Resources.UpdateResourcesWithSchedulesAboutToStart(currentTime, useBusinessCalendar, businessCalendar, finalTime);

            if (finalTime)
            {
                // Only on the last call is the time spent in each resource's current status closed
                // off at currentTime.
                simulation.Resources.CalculateFinalStatusTime(currentTime, useBusinessCalendar, businessCalendar);
            }
        }

        /// <summary>
        /// Processes the resources completing unavailability schedules. Unavailable -> Active.
        /// </summary>
        /// <param name="simulation">A <see cref="Simulation"/> object.</param>
        /// <param name="currentTime">A current time.</param>
        /// <param name="useBusinessCalendar">if set to <see langword="true"/> simulation uses business calendar.</param>
        /// <param name="businessCalendar">A <see cref="BusinessCalendar"/> object</param>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="simulation"/> is null</exception>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="businessCalendar"/> is null</exception>
        public void ProcessResourcesCompletingUnavailabilitySchedules(Simulation simulation, 
            DateTime currentTime, bool useBusinessCalendar, BusinessCalendar businessCalendar)
        {
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            ArgumentValidator.ValidateForNotNull("businessCalendar", businessCalendar);

            // Resources whose scheduled unavailability ended by currentTime become Active, with
            // the new status starting and ending at currentTime.
            SimResourceCollection simResources = simulation.Resources.GetResourcesThatCompletedForStatus(currentTime, (short)SimResourceStatusType.Resource_UnavailableScheduled);

            foreach (SimResource simResource in simResources)
            {
                //resource completing unavailability, status now available
                simResource.UpdateStatus((short)SimResourceStatusType.Resource_Active, currentTime, currentTime, useBusinessCalendar, businessCalendar);
            }
        }

        /// <summary>
        /// Processes the resources completing activities (jobId can be null).
        /// </summary>
        /// <param name="simulation">A <see cref="Simulation"/> object.</param>
        /// <param name="simulationId">A simulation id</param>
        /// <param name="simulationService">A <see cref="ISimulationService"/> object</param>
        /// <param name="currentTime">A current time</param>
        /// <param name="useBusinessCalendar">if set to <see langword="true"/> simulation uses business calendar.</param>
        /// <param name="businessCalendar">A <see cref="BusinessCalendar"/> object</param>
        /// <param name="useBusinessCalendar2">if set to <see langword="true"/> simulation uses business calendar.</param>
        /// <param name="activeSimulationDelegations">The active simulation delegations</param>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="simulation"/> is null</exception>
        /// <exception cref="ArgumentException">An exception is thrown if <paramref name="simulationId"/> is null or empty</exception>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="simulationService"/> is null</exception>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="activeSimulationDelegations"/> is null</exception>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="businessCalendar"/> is null</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", 
            "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification="ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
            "CA1045:Does Not Require ReferenceParameter", Justification="Mathed should return two return types")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
            "CA1062:Validate Arguments Of Public Methods", Justification="Need method to allow build to succeed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", 
            "CA1804:RemoveUnusedLocals", Justification="we need to port old code as it is, Hence no chnages are required.")]
        public void ProcessResourcesCompletingActivities(
            Simulation simulation, string simulationId, ISimulationService simulationService, 
            DateTime currentTime, bool useBusinessCalendar, BusinessCalendar businessCalendar, 
            ref bool useBusinessCalendar2, SimDelegationCollection activeSimulationDelegations)
        {
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            ArgumentValidator.ValidateForNotNull("simulationService", simulationService);
            ArgumentValidator.ValidateForNotNull("businessCalendar", businessCalendar);
            ArgumentValidator.ValidateForNotNull("activeSimulationDelegations", activeSimulationDelegations);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);
            
            SimResourceCollection simResources = simulation.Resources.GetResourcesThatCompletedForStatus(currentTime, (short)SimResourceStatusType.Resource_Busy);

            foreach (SimResource simResource in simResources)
            {
                // The result of this call is not kept.
                simulation.DynamicServiceStandards.GetDynServStandardDuration(simResource.ProcessId,  
                    (short)DynamicServiceStandardType.DynServDuration);

                long numberOfJobsCreated = 0;

                // The count stays 0 when the busy resource has no process id or the process has no
                // zero creation-time jobs counted.
                if (jobsCreatedPerProcess != null && !string.IsNullOrEmpty(simResource.ProcessId))
                {
                    if (jobsCreatedPerProcess.ContainsKey(simResource.ProcessId))
                    {
                        numberOfJobsCreated = jobsCreatedPerProcess[simResource.ProcessId];
                    }
                }

                // Completes the activity stored on the resource when it became Busy. The resource
                // is set Active only after the service call returns.
                simulationService.SimActivityComplete(GlobalSettings.SystemSessionId, simResource.JobId, simResource.EPC, simResource.ActivityNodeId,
                        simResource.Identity.Id, simulationId, useBusinessCalendar2, activeSimulationDelegations, currentTime, numberOfJobsCreated); // will need to read variables

                string message = string.Empty;

                message = "Resource ";
                message += simResource.Identity.Id;
                message += " completed activity for job id ";
                message += simResource.JobId;
                message += ", node id ";
                message += simResource.ActivityNodeId.ToString(CultureInfo.InvariantCulture);
                message += ", epc ";
                message += simResource.EPC.ToString(CultureInfo.InvariantCulture);

                Logger.LogMessage(message, LogCategory.General);
                // activity finished, status now active 
                simResource.UpdateStatus((short)SimResourceStatusType.Resource_Active, currentTime, currentTime, useBusinessCalendar, businessCalendar);
            }
        }

        /// <summary>
        /// Processes the resources completing job creations. Creating Job -> Available.
        /// </summary>
        /// <param name="simulation">A <see cref="Simulation"/> object.</param>
        /// <param name="simulationId">A simulation id</param>
        /// <param name="simulationService">A <see cref="ISimulationService"/> object.</param>
        /// <param name="currentTime">A current time</param>
        /// <param name="useBusinessCalendar">if set to <see langword="true"/> simulation uses business calendar.</param>
        /// <param name="businessCalendar">A <see cref="BusinessCalendar"/> object</param>
        /// <param name="useBusinessCalendar2">if set to <see langword="true"/> simulation uses business calendar.</param>
        /// <param name="activeSimulationDelegations">The active simulation delegations</param>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="simulation"/> is null</exception>
        /// <exception cref="ArgumentException">An exception is thrown if <paramref name="simulationId"/> is null or empty</exception>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="simulationService"/> is null</exception>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="activeSimulationDelegations"/> is null</exception>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="businessCalendar"/> is null</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", 
            "CA1303:Do not pass literals as localized parameters", MessageId="DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification="ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
            "CA1062:Validate Arguments Of Public Methods", Justification="Need method to allow build to succeed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
            "CA1045:Does Not Require ReferenceParameter", Justification="Mathed should return two return types")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", 
            "CA1804:RemoveUnusedLocals", Justification="we need to port old code as it is, Hence no chnages are required.")]
        public void ProcessResourcesCompletingJobCreations(Simulation simulation, string simulationId, ISimulationService simulationService, 
            DateTime currentTime, bool useBusinessCalendar, BusinessCalendar businessCalendar, 
            ref bool useBusinessCalendar2, SimDelegationCollection activeSimulationDelegations)
        {
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            ArgumentValidator.ValidateForNotNull("simulationService", simulationService);
            ArgumentValidator.ValidateForNotNull("businessCalendar", businessCalendar);
            ArgumentValidator.ValidateForNotNull("activeSimulationDelegations", activeSimulationDelegations);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);
            
            SimResourceCollection simResources = simulation.Resources.GetResourcesThatCompletedForStatus(currentTime, (short)SimResourceStatusType.Resource_CreatingJob);

            foreach (SimResource simResource in simResources)
            {
                // Each finished creation creates the job for the process and version saved when
                // the resource took the creation.
                long duration = simulation.DynamicServiceStandards.GetDynServStandardDuration(simResource.ProcessId, (short)DynamicServiceStandardType.DynServDuration);
                string jobName = null;

                simulationService.SimCreateNewJob(GlobalSettings.SystemSessionId, simResource.ProcessId, simResource.ProcessVersion, 
                    simResource.Identity.Id, simulationId, useBusinessCalendar2, activeSimulationDelegations, currentTime, duration, jobName);

                string message = string.Empty;

                message = "Resource ";
                message += simResource.Identity.Id;
                message += " created job for process ";
                message += simResource.ProcessId;

                Logger.LogMessage(message, LogCategory.General);
                
                // job created, status now active
                simResource.UpdateStatus((short)SimResourceStatusType.Resource_Active, currentTime, currentTime, useBusinessCalendar, businessCalendar);
            }
        }
        
        /// <summary>
        /// Gets the number of minutes between the start and the end of the simulation.
        /// </summary>
        /// <param name="simStartTime">The sim start time</param>
        /// <param name="simEndTime">The sim end time</param>
        /// <param name="useBusinessCalendar">if true then use the business calendar</param>
        /// <param name="businessCalendar">A <see cref="BusinessCalendar"/> object</param>
        /// <returns>A long value representing the number of minutes in the simulation</returns>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="businessCalendar"/> is null</exception>
        public long GetNoOfMinutesInSimulation(DateTime simStartTime, DateTime simEndTime, bool useBusinessCalendar, BusinessCalendar businessCalendar)
        {
            ArgumentValidator.ValidateForNotNull("businessCalendar", businessCalendar);
            
            long totalMinutes = 0;
            TimeSpan timeBetweenStates = new TimeSpan();

            if (useBusinessCalendar)
            {
                long businessMinutes = 0;
                // With a calendar only working minutes are counted. Without one the whole span is
                // counted, truncated to minutes.
                businessCalendar.GetWorkingMinutesBetweenDates(simStartTime, simEndTime, ref businessMinutes);
                totalMinutes = businessMinutes;
            }
            else
            {
                timeBetweenStates = (simEndTime - simStartTime);
                totalMinutes = (long)timeBetweenStates.TotalMinutes;
            }

            return totalMinutes;
        }

        /// <summary>
        /// Increases the simulation time according to what setting have been specified on the timeframe.
        /// </summary>
        /// <param name="simulation">A <see cref="Simulation"/> object.</param>
        /// <param name="currentTime">The current time.</param>
        /// <param name="useBusinessCalendar">if true then use the business calendar</param>
        /// <param name="businessCalendar">A <see cref="BusinessCalendar"/> object</param>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="simulation"/> is null</exception>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="businessCalendar"/> is null</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
            "CA1045:Does Not Require ReferenceParameter", Justification="Mathed should return more than one return types")]
        public void IncreaseSimulationTime(Simulation simulation, ref DateTime currentTime, bool useBusinessCalendar, BusinessCalendar businessCalendar)
        {
            ArgumentValidator.ValidateForNotNull("businessCalendar", businessCalendar);
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            
            // The size of each step comes from the timeframe and, when one is used, the calendar.
            // The loops in this class end only once this goes past the end time.
            currentTime = simulation.Timeframe.DetermineNextSimulationTime(currentTime, useBusinessCalendar, businessCalendar);
        }

        /// <summary>
        /// Determines the number of jobs expected to be created during the simulation for each process-map.
        /// </summary>
        /// <param name="simulation">A <see cref="Simulation"/> object.</param>
        /// <param name="simStartTime">The sim start time</param>
        /// <param name="simEndTime">The sim end time</param>
        /// <param name="useBusinessCalendar">if true then use the business calendar</param>
        /// <param name="businessCalendar">A <see cref="BusinessCalendar"/> object</param>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="simulation"/> is null</exception>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="businessCalendar"/> is null</exception>
        public void DetermineNoOfJobsExpectedToCreate(Simulation simulation, DateTime simStartTime, DateTime simEndTime, 
            bool useBusinessCalendar, BusinessCalendar businessCalendar)
        {
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            ArgumentValidator.ValidateForNotNull("businessCalendar", businessCalendar);
            
            // Loop by timeframe
            DateTime currentSimTime = simStartTime;

            // This is a dry run of the same clock as the real loop. It records each due workload's
            // expected count and marks that count as already created so later occurrences become
            // due.
            while (currentSimTime <= simEndTime)
            {
                SimProcessMapWorkloadCollection workloads = new SimProcessMapWorkloadCollection();
                bool initialNodeOnly = false;

                // Get workloads that are due to start
                simulation.Processes.GetProcessMapWorkloadsDue(currentSimTime, initialNodeOnly, ref workloads);

                foreach (SimProcessMapWorkload workload in workloads)
                {
                    long noOfJobsToCreate = workload.NoOfJobsToCreate;

                    workload.NoOfJobsExpectedToCreate = Convert.ToInt32(noOfJobsToCreate);
                    // Setting created-so-far equal to the target makes each occurrence count as
                    // complete during the dry run.
                    workload.NoOfJobsCreatedSoFar = Convert.ToInt32(noOfJobsToCreate);
                    // increment occurrences
                    workload.IncrementOccurrences(currentSimTime, useBusinessCalendar, businessCalendar);
                }

                IncreaseSimulationTime(simulation, ref currentSimTime, useBusinessCalendar, businessCalendar);
            }

            // Clears the state left by the dry run so the real loop starts with fresh workloads.
            simulation.Processes.ResetWorkloads();
        }


        /// <summary>
        /// Processes the resource.
        /// </summary>
        /// <param name="resourceId">A resource id</param>
        /// <param name="productivity">A productivity</param>
        /// <param name="simResourceScheduleCollection">A <see cref="SimResourceScheduleCollection"/> object</param>
        /// <param name="simResourceCollection">A <see cref="SimResourceCollection"/> object</param>
        /// <param name="resourcesToBeRemoved">The resource to be removed</param>
        /// <param name="newResourcesCollection">The new Resources Collection</param>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="simResourceScheduleCollection"/> is null</exception>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="simResourceCollection"/> is null</exception>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="newResourcesCollection"/> is null</exception>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="resourcesToBeRemoved"/> is null</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
            "CA1045:Does Not Require ReferenceParameter", Justification="Mathed should return two return types")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", 
            "CA1704:Correct spelling in method name", Justification="For Now no change in method name")]
        public void ProcessResource(string resourceId, short productivity, SimResourceScheduleCollection simResourceScheduleCollection, SimResourceCollection simResourceCollection, ref SimResourceCollection resourcesToBeRemoved, ref SimResourceCollection newResourcesCollection)
        {
            ArgumentValidator.ValidateForNotNull("simResourceScheduleCollection", simResourceScheduleCollection);
            ArgumentValidator.ValidateForNotNull("simResourceCollection", simResourceCollection);
            ArgumentValidator.ValidateForNotNull("newResourcesCollection", newResourcesCollection);
            ArgumentValidator.ValidateForNotNull("resourcesToBeRemoved", resourcesToBeRemoved);
            
            ResourceReader resourceReader = new ResourceReader();
            ResourceIdentity resourceIdentity = new ResourceIdentity();
            resourceIdentity.Id = resourceId;
            ServerIdentity serverIdentity = new ServerIdentity();
            serverIdentity.Id = "C2C2FCD06C7311d3806A00104B71BD07";
            // Gets the members of the resource for a fixed server id. A non-group resource gives
            // no members and is left as it is.
            ServerResourceCollection membersInGroup = resourceReader.GetMembersInGroupForServer(resourceIdentity, serverIdentity);
            
            foreach(ServerResource groupMember in membersInGroup) 
            {
                string memberResourceId = groupMember.Identity.Id; // member and person
                SimResource simResource = new SimResource();
                simResource.Identity.Id = memberResourceId;
                simResource.Productivity = productivity;
                // Each member gets the group's productivity and the same schedule collection
                // object, not a copy of it.
                simResource.SimResourceScheduleCollection = simResourceScheduleCollection;

                // if group and all of it's members have not been added and the resource has no schedules then add it to the collection
                if (simResourceCollection.Find(item => item.Identity.Id == memberResourceId) == null)
                {
                    newResourcesCollection.Add(simResource);
                }
            }

            //add the original one (if group) to the list to be removed
            if (membersInGroup.Count > 0)
            {
                SimResource originalResource = simResourceCollection.FindSimResource(resourceId);
                if (originalResource != null)
                {
                    resourcesToBeRemoved.Add(originalResource);
                }
            }
        }

        /// <summary>
        /// Setup the resources for the simulation
        /// </summary>
        /// <param name="simulation">A <see cref="Simulation"/> object</param>
        /// <param name="currentTime">A current time</param>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="simulation"/> is null</exception>
        public void SetupResources(Simulation simulation, DateTime currentTime)
        {
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            
            short productivityCutoff = simulation.SimWorkAllocation.ResourceProductivityValue;
            SimProductivityUse productivityUse = simulation.SimWorkAllocation.ResourceProductivityUse;

            // Process the simResources to check that the resource isn't a group and hence needs replacing with its members.
            SimResourceCollection newResourcesCollection = new SimResourceCollection();
            SimResourceCollection resourcesToBeRemoved = new SimResourceCollection();

            #region Make sure no groups are in the resource list and set the product
            foreach (SimResource simResource in simulation.Resources)
            {
                // Groups are only collected here. The list cannot change while it is being
                // enumerated, so removals and additions happen in the loops that follow.
                ProcessResource(simResource.Identity.Id, simResource.Productivity, simResource.SimResourceScheduleCollection, simulation.Resources, ref resourcesToBeRemoved, ref newResourcesCollection);
            }

            foreach (SimResource simResource in resourcesToBeRemoved)
            {
                simulation.Resources.Remove(simResource);
            }

            #region Process New Resource Collection
            //process new resource collection
            //add the new resources to the simulation
            //however don't add and duplicates
            foreach (SimResource simResource in newResourcesCollection)
            {
                // Duplicates within newResourcesCollection, such as a person who is in two groups,
                // are added only once, with the first group's settings.
                if (simulation.Resources.Find(item => item.Identity.Id == simResource.Identity.Id) == null)
                {
                    simulation.Resources.Add(simResource);
                }
            }

            ResourceReader resourcesReader = new ResourceReader();
            // The collection is reused to hold the group resources that are still left to remove
            // after the details lookup.
            newResourcesCollection = new SimResourceCollection();

            //All group resources should be weeded out, assume all in the list
            //now just set the name and productivity
            foreach (SimResource simResource in simulation.Resources)
            {
                DalsaTix.Core.Model.Resources.Resource resource = resourcesReader.GetGenericResourceDetails(simResource.Identity);

                if (resource.ResourceType == (short)ResourceType.ResTpGroup)
                {
                    newResourcesCollection.Add(simResource);
                }
                else
                {
                    simResource.Identity.Name = resource.Identity.Name;
                    simResource.UserId = resource.NTName;

                    // With both PRF settings, productivity starts from the stored base value as a
                    // rounded percent. Example: 0.857 gives 85.7, which rounds to 86.
                    if (productivityUse == SimProductivityUse.UseBaseResourceValueWithPRF || productivityUse == SimProductivityUse.UseBaseResourceValueWithPRFandSimVal)
                    {
                        double productivity = resourcesReader.GetResourceProductivity(simResource.Identity);
                        double prodPercentage = productivity * 100;
                        // checked makes a value too large for short throw OverflowException
                        // instead of wrapping.
                        short prodValue = checked((short)(prodPercentage + 0.5));

                        if (productivityUse == SimProductivityUse.UseBaseResourceValueWithPRFandSimVal)
                        {
                            // The simulation value is then applied as a percent of the base.
                            // Example: 86 × 80/100 = 68.8, which rounds to 69.
                            prodPercentage = prodValue * ((double)productivityCutoff / 100);
                            prodValue = checked((short)(prodPercentage + 0.5));
                        }

                        simResource.Productivity = prodValue;
                    }
                    else if (productivityUse == SimProductivityUse.UseSimulationValueSpecified)
                    {
                        // Any other productivity setting leaves the productivity the resource
                        // already had.
                        simResource.Productivity = 100; // productivity is determined in the creation window
                    }

                    // The idle measurement for each person starts at the simulation start time.
                    simResource.StatusStartedTime = currentTime;
                }
            }

            // Remove the remaining group resources
            foreach (SimResource simResource in newResourcesCollection)
            {
                simulation.Resources.Remove(simResource);
            }

            // Sorted by name, so allocation goes through resources in name order.
            simulation.Resources.SortByResourceName();

            // Checked after groups are expanded and removed. A simulation made only of empty
            // groups fails here.
            if (simulation.Resources.Count == 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.SimNoResources, null);
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// Setups the actual date ranges and process versions.
        /// </summary>
        /// <param name="simulation">A <see cref="Simulation"/> object</param>
        /// <param name="currentTime">A current time</param>
        /// <param name="useBusinessCalendar">if true then use the business calendar</param>
        /// <param name="businessCalendar">A <see cref="BusinessCalendar"/> object</param>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="simulation"/> is null</exception>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="businessCalendar"/> is null</exception>
        public void SetupActualDateRangesAndProcessVersions(Simulation simulation, DateTime currentTime, bool useBusinessCalendar, BusinessCalendar businessCalendar)
        {
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            ArgumentValidator.ValidateForNotNull("businessCalendar", businessCalendar);
            
            SimProcessMapWorkloadCollection workloads = null; 
            ProcessReader processReader = new ProcessReader();

            foreach (SimProcessMap simProcessMap in simulation.Processes)
            {
                // A version of -1 stands for the latest current version, which is fixed once here
                // for the whole run.
                if (simProcessMap.Identity.Version == -1)
                {
                    double processVersion = processReader.GetLatestProcessVersion(simProcessMap.Identity, ProcessStatusType.Status_Current).LatestVersion;

                    simProcessMap.Identity.Version = processVersion;
                }

                workloads = simProcessMap.SimProcessMapWorkProfile.SimProcessMapWorkloadCollection;

                foreach (SimProcessMapWorkload workload in workloads)
                {
                    workload.CalculateActualDateRange(currentTime, useBusinessCalendar, businessCalendar);
                }

                // Workloads, and further down schedules, are sorted by actual start time after
                // their ranges are calculated, so lookups by time see them in order.
                workloads.SortByActualStartTime();
            }

            foreach (SimResource simResource in simulation.Resources)
            {
                foreach (SimResourceSchedule simResourceSchedule in simResource.SimResourceScheduleCollection)
                {
                    simResourceSchedule.CalculateActualDateRange(currentTime, useBusinessCalendar, businessCalendar);
                }

                simResource.SimResourceScheduleCollection.SortByActualStartTime();
            }

            foreach (SimDelegation simDelegation in simulation.ResourceDelegations)
            {
                simDelegation.CalculateActualDateRange(currentTime, useBusinessCalendar, businessCalendar);
            }
        }

        /// <summary>
        /// Only supported for a timeframe that is <c>StartTime</c> enabled - historical workloads are actually
        /// excluded if <c>UseStartTime</c> is false.
        /// </summary>
        /// <param name="processId">A process id</param>
        /// <param name="version">The version</param>
        /// <param name="historicalStartTime">A historical start time</param>
        /// <param name="percent">A percentage</param>
        /// <param name="workloadEndTime">A workload end time</param>
        /// <param name="jobCreatesPerHour">The job creates per hour</param>
        /// <param name="simTimeframe">A <see cref="SimTimeframe"/> object</param>
        /// <returns>A <see cref="SimProcessMapWorkloadCollection"/> object</returns>
        /// <exception cref="ArgumentException">An exception is thrown if <paramref name="processId"/> is null or empty</exception>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="simTimeframe"/> is null</exception>
        public SimProcessMapWorkloadCollection CreateWorkloadsFromWorkloadData(string processId, double version, DateTime historicalStartTime, 
            short percent, DateTime workloadEndTime, long jobCreatesPerHour, SimTimeframe simTimeframe)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);
            ArgumentValidator.ValidateForNotNull("simTimeframe", simTimeframe);
            
            SimProcessMapWorkloadCollection workloads = new SimProcessMapWorkloadCollection();
            SimProcessMapWorkload workload = new SimProcessMapWorkload();
            workload.ProcessIdentity.Id = processId;
            workload.ProcessIdentity.Version = version;

            long numberOfJobsToCreate = 0;

            // round to nearest whole number
            double roundedJobCreatesPerHour = Convert.ToDouble(jobCreatesPerHour);

            // Example: 37 creations per hour at 50% gives 18.5, which rounds half up to 19. A
            // result of 0 adds no workload.
            double numJobsToCreate = roundedJobCreatesPerHour * (percent/100.0);
            numberOfJobsToCreate = RoundDoubleToLong(numJobsToCreate);

            if (numberOfJobsToCreate > 0)
            {
                workload.NoOfJobsToCreate = Convert.ToInt32(numberOfJobsToCreate);
                workload.Historical = true; // identify as historical
                workload.NoOfOccurrences = 1;

                if (simTimeframe.UseStartTime)
                {
                    workload.UseAbsoluteTime = true;
                    // With an absolute timeframe the workload starts at workloadEndTime. Otherwise
                    // it starts after an offset in minutes measured from historicalStartTime.
                    workload.StartTime = workloadEndTime;
                }
                else
                {
                    workload.UseAbsoluteTime = false;
                    TimeSpan difference = workloadEndTime - historicalStartTime;
                    // checked throws if the offset does not fit in an int, and a workloadEndTime
                    // before historicalStartTime gives a negative offset.
                    workload.TimeToStartInMins = checked((int)difference.TotalMinutes);
                }

                workloads.Add(workload);
            }

            return workloads;
        }

        /// <summary>
        /// Adds a historical workload from workload data.
        /// </summary>
        /// <param name="processId">A process id</param>
        /// <param name="version">The process id version</param>
        /// <param name="historicalStartTime">A historical start time</param>
        /// <param name="percent">A percentage</param>
        /// <param name="workloadEndTime">A workload end time</param>
        /// <param name="jobCreatesPerHour">The job creates per hour</param>
        /// <param name="simTimeframe">A <see cref="SimTimeframe"/> object</param>
        /// <param name="workloads">A <see cref="SimProcessMapWorkloadCollection"/> object</param>
        /// <exception cref="ArgumentException">An exception is thrown if <paramref name="processId"/> is null or empty</exception>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="simTimeframe"/> is null</exception>
        /// <exception cref="BadParameterException">An exception is thrown if <paramref name="workloads"/> is null</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
            "CA1045:Does Not Require ReferenceParameter", Justification="Mathed should return two return types")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", 
            "CA1704:Correct spelling in method name", Justification="For Now no change in method name")]
        public void AddHistoricalWorkload(string processId, double version, DateTime historicalStartTime, 
            short percent, DateTime workloadEndTime, long jobCreatesPerHour, SimTimeframe simTimeframe, ref SimProcessMapWorkloadCollection workloads)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);
            ArgumentValidator.ValidateForNotNull("simTimeframe", simTimeframe);
            ArgumentValidator.ValidateForNotNull("workloads", workloads);
            
            SimProcessMapWorkload workload = new SimProcessMapWorkload();
            workload.ProcessIdentity.Id = processId;
            workload.ProcessIdentity.Version = version;

            long numberOfJobsToCreate = 0;

            // round to nearest whole number
            double roundedJobCreatesPerHour = Convert.ToDouble(jobCreatesPerHour);

            // This is the same rounding as CreateWorkloadsFromWorkloadData, but the workload is
            // added to the caller's collection instead of a new one.
            double numJobsToCreate = roundedJobCreatesPerHour * (percent/100.0);
            numberOfJobsToCreate = RoundDoubleToLong(numJobsToCreate);

            if (numberOfJobsToCreate > 0)
            {
                workload.NoOfJobsToCreate = Convert.ToInt32(numberOfJobsToCreate);
                workload.Historical = true; // identify as historical
                workload.NoOfOccurrences = 1;

                if (simTimeframe.UseStartTime)
                {
                    workload.UseAbsoluteTime = true;
                    workload.StartTime = workloadEndTime;
                }
                else
                {
                    workload.UseAbsoluteTime = false;
                    TimeSpan difference = workloadEndTime - historicalStartTime;
                    workload.TimeToStartInMins = checked((int)difference.TotalMinutes);
                }

                workloads.Add(workload);
            }
        }

        /// <summary>
        /// Handles rounding of converting from a Double to a Long.
        /// </summary>
        /// <param name="value">A value that need to be rounded</param>
        /// <returns>A rounded value</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", 
            "CA1720:Correct spelling in method name", Justification="For Now no change in method name")]
        public long RoundDoubleToLong(double value)
        {
            // Adds 0.5 and truncates, which rounds half up for positive values (2.5 becomes 3).
            // Negative values move toward zero (-2.4 becomes -1). checked throws OverflowException
            // outside the long range.
            return checked((long)(value + 0.5));
        }

        /// <summary>
        /// Gets the default monitor runtime settings.
        /// </summary>
        /// <returns>A <see cref="MonitorRuntimeSettings"/> object</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
            "CA1024:UsePropertiesWhereAppropriate", Justification="This should be a method not a property")]
        public MonitorRuntimeSettings GetMonitorRuntimeSettings()
        {
            MonitorRuntimeSettings monitorRuntimeSettings = new MonitorRuntimeSettings();
            MonitorSettings monitorSettings = GlobalSettings.ServerSettings.MonitorSetting;

            // have default settings to ensure lack of memory pseudo cache,
            // doesn't cause any WINDEV behaviour outside of defined operational envelope
            monitorRuntimeSettings.MonitorTimeInSecs = 60; // replace monitor setting, no longer configurable
            monitorRuntimeSettings.WaitTime = new TimeSpan(0, 0, monitorRuntimeSettings.MonitorTimeInSecs);
            monitorRuntimeSettings.CurrentMonitorTime = DateTime.Now;

            monitorRuntimeSettings.RaisePriorityTimeInHours = monitorSettings.RaisePriorityTimeInHours;

            // Unlike ExecuteSimulation, an unrecognised idle period type does not throw here, and
            // ResourceIdleTimeInSecs is left at its default.
            if (monitorSettings.ResourceIdlePeriod == (short)RocketResourceIdlePeriodType.Hours || monitorSettings.ResourceIdlePeriod == (short)RocketResourceIdlePeriodType.Minutes)
            {
                if (monitorSettings.ResourceIdlePeriod == (short)RocketResourceIdlePeriodType.Hours)
                {
                    TimeSpan timeSpan = new TimeSpan((int)monitorSettings.ResourceIdleTime, 0, 0);
                    monitorRuntimeSettings.ResourceIdleTimeInSecs = Convert.ToInt32(timeSpan.TotalSeconds);
                }
                else
                {
                    TimeSpan timeSpan = new TimeSpan(0, (int)monitorSettings.ResourceIdleTime, 0);
                    monitorRuntimeSettings.ResourceIdleTimeInSecs = Convert.ToInt32(timeSpan.TotalSeconds);
                }
            }

            // These are defaults for live operation. MonitorForExceptions overwrites the
            // simulation id, start time, calendar flag and calendar for a simulated run.
            monitorRuntimeSettings.SimulationId = null;
            monitorRuntimeSettings.SimulationStartTime = DateTime.Now;
            monitorRuntimeSettings.UseBusinessCalendarForSimulation = false;
            monitorRuntimeSettings.UseBusinessCalendar = GlobalSettings.ServerSettings.UseBusinessCalendar;
            monitorRuntimeSettings.BusinessCalendar = null;

            return monitorRuntimeSettings;
        }

        /// <summary>
        /// Keep track of total jobs created for each process
        /// </summary>
        /// <param name="processId">Process Id</param>
        private void IncrementJobCountForProcess(string processId)
        {
            // Counts start at 1 the first time a process is seen.
            if (jobsCreatedPerProcess.ContainsKey(processId))
            {
                jobsCreatedPerProcess[processId] = jobsCreatedPerProcess[processId] + 1;
            }
            else
            {
                jobsCreatedPerProcess.Add(processId, 1);
            }
        }
	}
}
