using System.ServiceModel;
using DalsaTix.Integration.Common.ErrorHandling;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Simulation;
using Agility.Sdk.Model.Simulation.Results;

namespace Agility.Sdk.Model.Interfaces.Services
{
  /// <summary>
  /// Exposes the operations that manages the simulations. e.g. Loading simulation, getting
  /// it status, Saving relavent information etc.
  /// </summary>
    [ServiceContract(Name = "ISimulationService", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface ISimulationService
    {
      /// <summary>
      /// Gets the Simulation for a given simulation identity
      /// </summary>
      /// <param name="sessionId">Session Id</param>
      /// <param name="simulationIdentity">simulationIdentity. Not null</param>
      /// <returns>Simulation defintion associated with identity. Not Null</returns>
      [OperationContract]
      [FaultContract(typeof(CustomExceptionDetail))]
      [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021", Justification = "Mathed should return two return types")]
      Simulation.Simulation GetSimulation(string sessionId, SimulationIdentity simulationIdentity);

      /// <summary>
      /// Checks if the simulatiopn for a simulation identity locked or not.
      /// </summary>
      /// <param name="sessionId">Session Id</param>
      /// <param name="simulationIdentity">identity of the simulation. Not Null</param>
      /// <returns>locked by resource identity if simultion is already locked, otherwise null</returns>
      [OperationContract]
      [FaultContract(typeof(CustomExceptionDetail))]
      ResourceIdentity IsLocked(string sessionId, SimulationIdentity simulationIdentity);

      /// <summary>
      /// Locks a simulation for exclusive use.
      /// </summary>
      /// <param name="sessionId">Session Id</param>
      /// <param name="simulationIdentity">Identity of the simulation. Not null</param>
      [OperationContract]
      [FaultContract(typeof(CustomExceptionDetail))]
      void LockSimulation(string sessionId, SimulationIdentity simulationIdentity);

      /// <summary>
      /// Unlocks a simulation to share the use.
      /// </summary>
      /// <param name="sessionId">Session Id</param>
      /// <param name="simulationIdentity">Identity of the simulator. Not null</param>
      [OperationContract]
      [FaultContract(typeof(CustomExceptionDetail))]
      void UnlockSimulation(string sessionId, SimulationIdentity simulationIdentity);

      /// <summary>
      /// Gets the Simulation Results for given simulation.
      /// </summary>
      /// <param name="sessionId">Session Id</param>
      /// <param name="simulationIdentity">Identity of the simulation. Not null.</param>
      /// <returns>Simulation process results. Not null </returns>
      [OperationContract]
      [FaultContract(typeof(CustomExceptionDetail))]
      SimulationResults GetSimulationResults(string sessionId, SimulationIdentity simulationIdentity);

      /// <summary>
      /// Checks if the results for a simulation identity exists or not.
      /// </summary>
      /// <param name="sessionId">Session Id</param>
      /// <param name="simulationIdentity">identity of the simulation. not null</param>
      [OperationContract]
      [FaultContract(typeof(CustomExceptionDetail))]
      void CheckSimulationResultsExist(string sessionId, SimulationIdentity simulationIdentity);

      /// <summary>
      /// Deletes simulation (and any related results) for the given simulation id
      /// </summary>
      /// <param name="sessionId">Session Id</param>
      /// <param name="simulationIdentity">Simulation id</param>
      [OperationContract]
      [FaultContract(typeof(CustomExceptionDetail))]
      void DeleteSimulation(string sessionId, SimulationIdentity simulationIdentity);

      /// <summary>
      /// Saves the necessary information for a simulations. 
      /// </summary>
      /// <param name="sessionId">Session Id</param>
      /// <param name="simulation">A valid simulation definition. Not Null</param>
      [OperationContract]
      [FaultContract(typeof(CustomExceptionDetail))]
      void SaveSimulation(string sessionId, Simulation.Simulation simulation);

      /// <summary>
      /// Gets the list of recently saved simulations. 
      /// </summary>
      /// <param name="sessionId">Session Id</param>
      /// <param name="userId">Current user's Id</param>
      /// <returns>Information if at least one simulation exists otherwsie empty</returns>
      [OperationContract]
      [FaultContract(typeof(CustomExceptionDetail))]
      SimulationSummaryCollection GetRecentSimulations(string sessionId, string userId);

        /// <summary>
        /// A method to the process workload information at hourly intervals.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="simulationTimeframe">Simulation Timeframe. Not null</param>
        /// <param name="process">Simulated process. Not Null</param>
        /// <param name="workloadStartTime">Time to start search process workload information for. Ignores date of the given time. Must be before workloadEndTime</param>
        /// <param name="workloadEndTime">Time to start search process workload information for. Ignores date of the given time. Must be after workloadStartTime.</param>
        /// <param name="workloadPercent">Impacts the amount of process activity data retrieved from the CE DB. Used to speed up calculations by sampling data</param>
        /// <returns>SimulationProcessWorkload list. Not Null</returns>
      [OperationContract]
      [FaultContract(typeof(CustomExceptionDetail))]
      SimulationProcessWorkloadCollection GetHistoricalWorkloads(string sessionId, SimulationTimeframe simulationTimeframe, ProcessIdentity process,
                                                                 System.DateTime workloadStartTime, System.DateTime workloadEndTime, short workloadPercent);

       /// <summary>
       /// Gets the Information about Simulations.
       /// </summary>
       /// <param name="sessionId">Session Id</param>
       /// <param name="simulationFilter">Simulation filter</param>
       /// <returns>list of all relavent simulations. Not Null</returns>
      [OperationContract]
      [FaultContract(typeof(CustomExceptionDetail))]
      SimulationIdentityCollection GetSimulations(string sessionId, SimulationFilter simulationFilter);

      /// <summary>
      /// A method to run a simulation
      /// </summary>
      /// <param name="sessionId">Session Id</param>
      /// <param name="simulationIdentity">Identity of a simulation</param>
      /// <param name="deleteLiveDataAfterRun">True if Live Data should be deleted for the simulation identity and its results otherwise false and Live Data must be cleared by the caller.</param>
      [OperationContract]
      [FaultContract(typeof(CustomExceptionDetail))]
      void RunSimulation(string sessionId, SimulationIdentity simulationIdentity, bool deleteLiveDataAfterRun);

      /// <summary>
      /// Gets a list of dynamic data associated (via workbasket association with User Defined Attribute) to all processes involved in the current simulation.
      /// </summary>
      /// <param name="sessionId">Session Id</param>
      /// <param name="processIdentity">the process to find associated Dynamic Data to. This method is called for every process being simulated</param>
      /// <returns>Not Null</returns>
      [OperationContract]
      [FaultContract(typeof(CustomExceptionDetail))]
      SimulationDynamicDataCollection GetSimulationDynamicDataForAssociatedProcesses(string sessionId, ProcessIdentity processIdentity);
    }
}
