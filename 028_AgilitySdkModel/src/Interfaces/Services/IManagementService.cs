namespace Agility.Sdk.Model.Interfaces.Services
{
    using Agility.Sdk.Model.Management;
    using DalsaTix.Integration.Common.ErrorHandling;
    using System.ServiceModel;

    /// <summary>
    /// The management service
    /// </summary>
    [ServiceContract(Name = "IManagementService", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public interface IManagementService
    {
        /// <summary>
        /// Updates the worker task history retention
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="workerTaskType">the worker task type</param>
        /// <param name="retentionPeriodInSeconds">the retention period in seconds</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateWorkerTaskHistoryRetention(string sessionId, short workerTaskType, long retentionPeriodInSeconds);

        /// <summary>
        /// Gets the Worker Task Stats
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="filter">the filter</param>
        /// <returns>the stats</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkerTaskStats GetWorkerTaskStats(string sessionId, WorkerTaskStatsFilter filter);

        /// <summary>
        /// Gets the worker tasks
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="filter">the filter</param>
        /// <returns>the worker tasks</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkerTaskDetailsCollection GetWorkerTasks(string sessionId, WorkerTasksFilter filter);

        /// <summary>
        /// Add a core worker service profile
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="profile">the profile</param>
        /// <returns>the profile identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ServiceProfileIdentity AddCoreWorkerServiceProfile(string sessionId, CoreWorkerServiceProfile profile);

        /// <summary>
        /// Update a core worker service profile
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="profile">the profile</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateCoreWorkerServiceProfile(string sessionId, CoreWorkerServiceProfile profile);

        /// <summary>
        /// Gets the service profiles
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="filter">the filter</param>
        /// <returns>the profiles</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ServiceProfileSummaryCollection GetServiceProfiles(string sessionId, ServiceProfileFilter filter);

        /// <summary>
        /// Gets the core worker service profile
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="identity">the profile identity</param>
        /// <returns>the profile</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CoreWorkerServiceProfile GetCoreWorkerServiceProfile(string sessionId, ServiceProfileIdentity identity);

        /// <summary>
        /// Gets the export service profile
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="identity">the profile identity</param>
        /// <returns>the profile</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportServiceProfile GetExportServiceProfile(string sessionId, ServiceProfileIdentity identity);

        /// <summary>
        /// Gets the service refresh interval
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <returns>the service profile refresh interval</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetServiceProfileRefreshInterval(string sessionId);

        /// <summary>
        /// Updates the service profile refresh interval
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="serviceProfileRefreshInSeconds">the new refresh interval</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateServiceProfileRefreshInterval(string sessionId, int serviceProfileRefreshInSeconds);

        /// <summary>
        /// Deletes a service profile
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="identity">the profile to delete</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteServiceProfile(string sessionId, ServiceProfileIdentity identity);

        /// <summary>
        /// Add a transformation server service profile
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="profile">the profile</param>
        /// <returns>the profile identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ServiceProfileIdentity AddTransServerServiceProfile(string sessionId, TransServerServiceProfile profile);

        /// <summary>
        /// Add a export service profile
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="profile">the profile</param>
        /// <returns>the profile identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ServiceProfileIdentity AddExportServiceProfile(string sessionId, ExportServiceProfile profile);

        /// <summary>
        /// Gets the Transformation Server service profile
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="identity">the profile identity</param>
        /// <returns>the profile</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TransServerServiceProfile GetTransServerServiceProfile(string sessionId, ServiceProfileIdentity identity);

        /// <summary>
        /// Update a transformation server service profile
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="profile">the profile</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTransServerServiceProfile(string sessionId, TransServerServiceProfile profile);

        /// <summary>
        /// Update a export service profile
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="profile">the profile</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateExportServiceProfile(string sessionId, ExportServiceProfile profile);

        /// <summary>
        /// Gets the worker task history retention
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="workerTaskType">the worker task type</param>
        /// <returns>the worker task history retention</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        long GetWorkerTaskHistoryRetention(string sessionId, short workerTaskType);

        /// <summary>
        /// Saves the machine service profiles
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="profiles">the profiles to save</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveMachineServiceProfiles(string sessionId, MachineServiceProfileCollection profiles);

        /// <summary>
        /// Gets the machine service profiles
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="filter">the filter</param>
        /// <returns>the profiles</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        MachineServiceProfileCollection GetMachineServiceProfiles(string sessionId, MachineServiceProfileFilter filter);

        /// <summary>
        /// Gets the machine core worker service profile
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="machineName">the machine name</param>
        /// <returns>the profile</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        MachineCoreWorkerServiceProfile GetMachineCoreWorkerServiceProfile(string sessionId, string machineName);

        /// <summary>
        /// Gets the machine transformation server service profile
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="machineName">the machine name</param>
        /// <returns>the profile</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        MachineTransServerServiceProfile GetMachineTransServerServiceProfile(string sessionId, string machineName);

        /// <summary>
        /// Gets the machine export service profile.
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="machineName">the machine name</param>
        /// <returns>the profile</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        MachineExportServiceProfile GetMachineExportServiceProfile(string sessionId, string machineName);
    }
}
