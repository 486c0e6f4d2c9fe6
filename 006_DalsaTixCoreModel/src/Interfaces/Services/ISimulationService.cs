namespace DalsaTix.Core.Model.Interfaces.Services
{
    using System;
    using System.ServiceModel;

    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Simulation;
    using DalsaTix.Core.Model.Simulation.Results;
    using DalsaTix.Integration.Common.ErrorHandling;

    [ServiceContract]
    public interface ISimulationService
    {
        /// <summary>
        /// Creates a new job with no data, just filled with simulation info.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="businessProcessId">The business process ID field of this process.</param>
        /// <param name="version">The version of the process that is to be instantiated.</param>
        /// <param name="nodeId">NodeId of the activity to be created.</param>
        /// <param name="simulationId">The simulation id.</param>
        /// <param name="delegationsFromSimulation">The dynamic delegations.</param>
        /// <param name="simulationTime">The current simulation time.</param>
        /// <param name="jobId">The job id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Performance",
            "CA1804:RemoveUnusedLocals",
            Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            Justification = "Params is valid for us.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate Arguments Of Public Methods",
            Justification = "Need method to allow build to succeed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1045:Does Not Require ReferenceParameter",
            Justification = "Mathed should return two return types")]
        void SimCreateInitialNodeWorkload(
            string sessionId,
            string businessProcessId,
            double version,
            short nodeId,
            string simulationId,
            SimDelegationCollection delegationsFromSimulation,
            DateTime simulationTime,
            ref string jobId);

        /// <summary>
        /// Gets the pending activity for the resource selected for simulation.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobId">The job id.</param>
        /// <param name="embeddedProcessCount">The embedded process count (has to be 0 to run simulations).</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="simulationId">The simulation id.</param>
        /// <param name="simulationTime">The simulation time.</param>
        /// <returns>A job activity.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Performance",
            "CA1804:RemoveUnusedLocals",
            Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            Justification = "Params is valid for us.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate Arguments Of Public Methods",
            Justification = "Need method to allow build to succeed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1045:Does Not Require ReferenceParameter",
            Justification = "Mathed should return two return types")]
        JobActivity SimTakePendingActivity(
            string sessionId, string jobId,
            short embeddedProcessCount,
            short nodeId,
            string resourceId,
            string simulationId,
            DateTime simulationTime);

        /// <summary>
        /// Gets the workqueue for the resource to simulate.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="numberOfActivitiesRequested">The number of activities to pull.</param>
        /// <param name="simulationTime">The simulation time.</param>
        /// <param name="simulationId">The simulation id.</param>
        /// <param name="usePrioritySetting">Indicates if priority should be used when retrieving activities.</param>
        /// <param name="activities">The activities the resource is assigned to.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            Justification = "Params is valid for us.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1045:Does Not Require ReferenceParameter",
            Justification = "Mathed should return two return types")]
        void SimGetRuntimeWorkqueue(
            string sessionId,
            string resourceId,
            long numberOfActivitiesRequested,
            string simulationId,
            DateTime simulationTime,
            short usePrioritySetting,
            ref JobActivitySummaryCollection activities);

        /// <summary>
        /// Completes a simulated activity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobId">The job id.</param>
        /// <param name="embeddedProcessCount">The embedded process count (has to be 0 to run simulations).</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="simulationId">The simulation id.</param>
        /// <param name="useBusCalendar">Indicates if the business calendar should be used.</param>
        /// <param name="simulationDelegations">The dynamic delegations.</param>
        /// <param name="simulationTime">The simulation time.</param>
        /// <param name="noOfJobsToBeCreated">The number of jobs to be created.</param>
        [OperationContract]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "No",
            Justification = "ok")]
        void SimActivityComplete(
            string sessionId,
            string jobId,
            short embeddedProcessCount,
            short nodeId,
            string resourceId,
            string simulationId,
            bool useBusCalendar,
            SimDelegationCollection simulationDelegations,
            DateTime simulationTime,
            long noOfJobsToBeCreated);

        /// <summary>
        /// Creates a new job for a simulation.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="businessProcessId">The business process ID field of this process.</param>
        /// <param name="version">The version of the process that is to be instantiated.</param>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="simulationId">The simulation id.</param>
        /// <param name="simulationUseBusCal">Indicates if the business calendar should be used.</param>
        /// <param name="simulationDelegations">The dynamic delegations.</param>
        /// <param name="simulationTime">The simulation time.</param>
        /// <param name="expectedDuration">The expected duration.</param>
        /// <param name="ownerProcessId">The owner process id.</param>
        /// <returns>The identity of the new job.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobIdentity SimCreateNewJob(
            string sessionId,
            string businessProcessId,
            double version,
            string resourceId,
            string simulationId,
            bool simulationUseBusCal,
            SimDelegationCollection simulationDelegations,
            DateTime simulationTime,
            long expectedDuration,
            string ownerProcessId);

        /// <summary>
        /// Unlocks a simulation after it has been run.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="simulationIdentity">The identity of the simulation to unlock.</param>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        void UnlockSimulation(string sessionId, SimulationIdentity simulationIdentity);

        /// <summary>
        /// Checks if a simulation is locked.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="simulationIdentity">The simulation identity.</param>
        /// <returns>Returns the resource that has the lock, if any..</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        ResourceIdentity IsLocked(string sessionId, SimulationIdentity simulationIdentity);

        /// <summary>
        /// Checks if the simulation results are older than the specified refresh minute value, indicating the simulation will have to be rerun.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="simulationIdentity">The simulation identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CheckSimulationResultsExist(string sessionId, SimulationIdentity simulationIdentity);

        /// <summary>
        /// Deletes a simulation.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="simulationIdentity">The simulation identity.</param>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        void DeleteSimulation(string sessionId, SimulationIdentity simulationIdentity);

        /// <summary>
        /// Saves a simulation.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="simulation">The simulation to save.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveSimulation(string sessionId, Core.Model.Simulation.Simulation simulation);

        /// <summary>
        /// Gets a collection of recent simulations for the current user.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="userId">The current user's id.</param>
        /// <returns>A collection of simulation summaries.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        SimSummaryCollection GetRecentSimulations(string sessionId, string userId);

        /// <summary>
        /// Gets the simulation results.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="simulationIdentity">The identity of the simulation.</param>
        /// <returns>The simulation results.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SimulationResults GetSimulationResults(string sessionId, SimulationIdentity simulationIdentity);

        /// <summary>
        /// Gets the historical workload data.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="simulationTimeframe">simulationTimeframe</param>
        /// <param name="process">The process identity.</param>
        /// <param name="workloadStartTime">The time when the workload window opens.</param>
        /// <param name="workloadEndTime">The time when the workload window closes.</param>
        /// <param name="workloadPercent">The percentage of historic workload used.</param>
        /// <returns>A list of historical data maps.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SimProcessMapWorkloadCollection GetHistoricalWorkloads(
            string sessionId,
            SimTimeframe simulationTimeframe,
            ProcessIdentity process,
            DateTime workloadStartTime,
            DateTime workloadEndTime,
            short workloadPercent);
        
        /// <summary>
        /// Places a lock on the simulation to prevent someone from altering it.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="simulationIdentity">The identity of the simulation to lock.</param>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        void LockSimulation(string sessionId, SimulationIdentity simulationIdentity);

        /// <summary>
        /// Gets the simulation.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="simulationIdentity">The identity of the simulation.</param>
        /// <returns>The simulation.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1021",
            Justification = "Mathed should return two return types")]
        Core.Model.Simulation.Simulation GetSimulation(string sessionId, SimulationIdentity simulationIdentity);

        /// <summary>
        /// Gets the simulation dynamic data for the associated processes
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">The process identity of the process to get the details from.</param>
        /// <returns>The simulation dynamic data for the associated processes.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SimulationDynamicDataCollection GetSimulationDynamicDataForAssociatedProcesses(
            string sessionId,
            ProcessIdentity processIdentity);

        /// <summary>
        /// Returns the identities of the simulations that match the filter. A failure reaches the
        /// client as a CustomExceptionDetail fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SimulationIdentityCollection GetSimulations(string sessionId, SimulationFilter simulationFilter);

        /// <summary>
        /// The method logged the simulation at first, then run the simulation.
        /// If the delete data flag was set to 'true', then after running the simulation,
        /// all live data was deleted (due to performance's sake).
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="simulationIdentity">The simulation identity.</param>
        /// <param name="deleteLiveDataAfterRun">Delete live data or not.</param>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        void RunSimulation(string sessionId, SimulationIdentity simulationIdentity, bool deleteLiveDataAfterRun);
    }
}
