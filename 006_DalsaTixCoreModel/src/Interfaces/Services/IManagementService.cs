using System.ServiceModel;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Management;
using DalsaTix.Integration.Common.ErrorHandling;

namespace DalsaTix.Core.Model.Interfaces.Services {
    /// <summary>
    /// Management Service Interface
    /// </summary>
    [ServiceContract]
    public interface IManagementService {
        #region Workers management
        /// <summary>
        /// Update worker task history retention.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="workerTaskType">The worker task type.</param>
        /// <param name="retentionPeriodInSeconds">The retention period in seconds.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateWorkerTaskHistoryRetention(string sessionId, WorkerTaskType workerTaskType, long retentionPeriodInSeconds);

        /// <summary>
        /// Get worker task statistics.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="filter">The worker task stats filter.</param>
        /// <returns>The worker task statistics.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkerTaskStats GetWorkerTaskStats(string sessionId, WorkerTaskStatsFilter filter);

        /// <summary>
        /// Get worker tasks.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="filter">The workers task filter.</param>
        /// <returns>The worker task details.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkerTaskDetailsCollection GetWorkerTasks(string sessionId, WorkerTasksFilter filter);

        /// <summary>
        /// Get the worker task history retention period.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="workerTaskType">The worker task type.</param>
        /// <returns>The retention period in seconds.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        long GetWorkerTaskHistoryRetention(string sessionId, WorkerTaskType workerTaskType);
        #endregion

        #region Service profiles management
        /// <summary>
        /// Add a new service profile.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="profile">The service profile.</param>
        /// <returns>The service profile identity created.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ServiceProfileIdentity AddCoreWorkerServiceProfile(string sessionId, CoreWorkerServiceProfile profile);

        /// <summary>
        /// Update service profile.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="profile">the service profile.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateCoreWorkerServiceProfile(string sessionId, CoreWorkerServiceProfile profile);

        /// <summary>
        /// Get service profiles.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="filter">Filtering</param>
        /// <returns>The service profile collection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ServiceProfileSummaryCollection GetServiceProfiles(string sessionId, ServiceProfileFilter filter);

        /// <summary>
        /// Get a specific service profile.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="identity">The service profile identity.</param>
        /// <returns>The Core Worker Service Profile.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CoreWorkerServiceProfile GetCoreWorkerServiceProfile(string sessionId, ServiceProfileIdentity identity);

        /// <summary>
        /// Get a specific export service profile.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="identity">The service profile identity.</param>
        /// <returns>The service profile.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportServiceProfile GetExportServiceProfile(string sessionId, ServiceProfileIdentity identity);

        /// <summary>
        /// Get the service profile refresh interval.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>A service profile refresh interval.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetServiceProfileRefreshInterval(string sessionId);

        /// <summary>
        /// Update service profile refresh interval.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="serviceProfileRefreshInSeconds">The service profile refresh interval (in seconds).</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateServiceProfileRefreshInterval(string sessionId, int serviceProfileRefreshInSeconds);

        /// <summary>
        /// Delete service profile.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="identity">The service profile identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteServiceProfile(string sessionId, ServiceProfileIdentity identity);

        /// <summary>
        /// Add a new transaction server service profile and return the object identity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="profile">The service profile.</param>
        /// <returns>The service profile identity created.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ServiceProfileIdentity AddTransServerServiceProfile(string sessionId, TransServerServiceProfile profile);

        /// <summary>
        /// Add a new export service profile.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="profile">The service profile.</param>
        /// <returns>The service profile identity created.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ServiceProfileIdentity AddExportServiceProfile(string sessionId, ExportServiceProfile profile);

        /// <summary>
        /// Get a specific transaction server service profile.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="identity">The service profile identity.</param>
        /// <returns>The transaction server service profile.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TransServerServiceProfile GetTransServerServiceProfile(string sessionId, ServiceProfileIdentity identity);

        /// <summary>
        /// Update service profile.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="profile">the service profile.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTransServerServiceProfile(string sessionId, TransServerServiceProfile profile);

        /// <summary>
        /// Update export service profile.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="profile">the service profile.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateExportServiceProfile(string sessionId, ExportServiceProfile profile);

        /// <summary>
        /// Save machine service profiles.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="profiles">The profiles.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveMachineServiceProfiles(string sessionId, MachineServiceProfileCollection profiles);

        /// <summary> 
        /// Get machine service profiles. 
        /// </summary> 
        /// <param name="sessionId">The session id.</param> 
        /// <param name="filter">Machine service profile filter to filter the results.</param> 
        /// <returns>Machine service profiles.</returns> 
        [OperationContract] 
        [FaultContract(typeof(CustomExceptionDetail))] 
        MachineServiceProfileCollection GetMachineServiceProfiles(string sessionId, MachineServiceProfileFilter filter);

        /// <summary>
        /// Get machine Core Worker service profile.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="machineName">Name of the machine.</param>
        /// <returns>Machine Core Worker service profile, else null if does not exist.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        MachineCoreWorkerServiceProfile GetMachineCoreWorkerServiceProfile(string sessionId, string machineName);

        /// <summary>
        /// Get machine Transaction Server service profile.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="machineName">Name of the machine.</param>
        /// <returns>Machine Transaction Server service profile, else null if does not exist.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        MachineTransServerServiceProfile GetMachineTransServerServiceProfile(string sessionId, string machineName);

        /// <summary>
        /// Get machine Export service profile.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="machineName">Name of the machine.</param>
        /// <returns>Machine Export service profile, else null if does not exist.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        MachineExportServiceProfile GetMachineExportServiceProfile(string sessionId, string machineName);
        #endregion
    }
}
