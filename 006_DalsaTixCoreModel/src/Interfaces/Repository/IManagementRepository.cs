using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Management;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Encapsulated Repository Interface to encapsulate persistence mechanism
    /// </summary>
    public interface IManagementRepository
    {
        /// <summary>
        /// Returns aggregate worker task figures for the range and scope set in the filter.
        /// </summary>
        WorkerTaskStats GetWorkerTaskStats(WorkerTaskStatsFilter filter);

        /// <summary>
        /// Returns individual worker task records that match the filter, unlike GetWorkerTaskStats,
        /// which returns totals.
        /// </summary>
        WorkerTaskDetailsCollection GetWorkerTasks(WorkerTasksFilter filter);

        /// <summary>
        /// Deletes the worker task history.
        /// </summary>
        /// <param name="workerTaskHistorySettings"></param>
        void DeleteWorkerTaskHistory(WorkerTaskHistorySettingsCollection workerTaskHistorySettings);

        // ServiceProfile

        /// <summary>
        /// Addition core worker service profile
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="lastModifiedResource"> </param>
        /// <returns></returns>
        ServiceProfileIdentity AddCoreWorkerServiceProfile(CoreWorkerServiceProfile profile, ResourceIdentity lastModifiedResource);

        /// <summary>
        /// Updates the service profile.
        /// </summary>
        /// <param name="serviceType"></param>
        /// <param name="identity"></param>
        /// <param name="profile"></param>
        /// <param name="lastModifiedResource"></param>
        void UpdateServiceProfile(ServiceType serviceType, ServiceProfileIdentity identity, dynamic profile, ResourceIdentity lastModifiedResource);

        /// <summary>
        /// Returns a summary collection of service profiles
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        ServiceProfileSummaryCollection GetServiceProfiles(ServiceProfileFilter filter);

        /// <summary>
        /// Returns a core worker service profile
        /// </summary>
        /// <param name="identity"></param>
        /// <returns></returns>
        CoreWorkerServiceProfile GetCoreWorkerServiceProfile(ServiceProfileIdentity identity);

        /// <summary>
        /// Returns a get export service profile
        /// </summary>
        /// <param name="identity"></param>
        /// <returns></returns>
        ExportServiceProfile GetExportServiceProfile(ServiceProfileIdentity identity);

        /// <summary>
        /// Deletes the service profile.
        /// </summary>
        /// <param name="identity"></param>
        void DeleteServiceProfile(ServiceProfileIdentity identity);

        /// <summary>
        /// Add trans server service profile
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="lastModifiedResource"> </param>
        /// <returns></returns>
        ServiceProfileIdentity AddTransServerServiceProfile(TransServerServiceProfile profile, ResourceIdentity lastModifiedResource);

        /// <summary>
        /// Add export service profile
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="lastModifiedResource"> </param>
        /// <returns></returns>
        ServiceProfileIdentity AddExportServiceProfile(ExportServiceProfile profile, ResourceIdentity lastModifiedResource);

        /// <summary>
        /// Returns a get trans server service profile
        /// </summary>
        /// <param name="identity"></param>
        /// <returns></returns>
        TransServerServiceProfile GetTransServerServiceProfile(ServiceProfileIdentity identity);

        /// <summary>
        /// Saves the machine service profiles.
        /// </summary>
        /// <param name="profiles"> </param>
        /// <param name="lastModifiedResource"> </param>
        void SaveMachineServiceProfiles(MachineServiceProfileCollection profiles, ResourceIdentity lastModifiedResource);

        /// <summary>
        /// Gets the machine service profiles.
        /// </summary>
        /// <param name="filter"> </param>
        /// <returns></returns>
        MachineServiceProfileCollection GetMachineServiceProfiles(MachineServiceProfileFilter filter);

        /// <summary>
        /// Returns a machine core worker service profile
        /// </summary>
        /// <param name="machineName"></param>
        /// <returns></returns>
        MachineCoreWorkerServiceProfile GetMachineCoreWorkerServiceProfile(string machineName);

        /// <summary>
        /// Returns a machine get trans server service profile
        /// </summary>
        /// <param name="machineName"></param>
        /// <returns></returns>
        MachineTransServerServiceProfile GetMachineTransServerServiceProfile(string machineName);

        /// <summary>
        /// Returns a machine export service profile
        /// </summary>
        /// <param name="machineName"></param>
        /// <returns></returns>
        MachineExportServiceProfile GetMachineExportServiceProfile(string machineName);
    }
}
