/*
 * Adds a process to the quick-app allowed list in the stored server settings, but only when the
 * global license tier equals one fixed value. The public method reads the settings and adds the
 * entry built by the private helper when no entry with the same id exists. It then writes the
 * whole server entity back.
 */
using System.Linq;
using System.Transactions;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Server
{
    public static partial class SystemSettingProcessor
    { 
         public static void UpdateQuickCaptureSystemSettings(string processId, ProcessType processType, ResourceIdentity resourceIdentity)
         {
             bool isCloudLicenseTier = false;
             // Suppress runs the tier read outside any ambient transaction.
             using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
             {
                 isCloudLicenseTier = GlobalSettings.LicenseTier == "7B2DFC15DBF84F318B926F46F0EB1E42";
             }
             // For any other tier nothing is read or written.
             if (isCloudLicenseTier == true)
             { 
                var serverWriter = new ServerWriter();
                var serverReader = new ServerReader();
                var allowedProcess = BuildAllowedProcess(processId, processType);
                 var serverSettings = serverReader.GetServerSettings();
                 var quickAppSettings = serverSettings.ServerEntity.QuickAppsSettings;
                if (resourceIdentity != null)
                {                    
                    // A null resource leaves the previous LastModifiedBy in place.
                    serverSettings.LastModifiedBy = resourceIdentity.Id;
                }
                // Duplicates are found by Id only, so an existing entry with another process type
                // is kept unchanged and nothing is added.
                if (quickAppSettings.AllowedProcesses.Count > 0)
                {
                    var existingProcess =
                        quickAppSettings.AllowedProcesses.FirstOrDefault(
                            item => item.Id == allowedProcess.Id);
                    if (existingProcess == null)
                    {
                        quickAppSettings.AllowedProcesses.Add(allowedProcess);
                    }
                }
                else {
                    quickAppSettings.AllowedProcesses.Add(allowedProcess);
                }
                // The settings are written back even when nothing was added, so a non-null
                // resource is still recorded as LastModifiedBy.
                serverWriter.UpdateServerSettingsServerEntity(serverSettings);
               
            }
         }

        /// <summary>
        /// Builds the allowed process.
        /// </summary>
        /// <param name="processId">The process id.</param>
        /// <param name="processType">The process type.</param>
        private static AllowedProcess BuildAllowedProcess(string processId, ProcessType processType)
        {
            // The process type is stored as its short value.
            return new AllowedProcess
            {
                Id = processId,
                ProcessType = (short)processType
            };
        }
    }
}
