 /*
  * Installs, configures, starts, stops and removes Windows services for an installer, using
  * settings from one ConfigurationEntity held for the object's lifetime. InstallService registers
  * a service with installutil, sets its logon account through WMI, may add a service dependency,
  * registers performance counters and can start the service. UninstallService stops the service,
  * then unregisters it and removes its counters. External commands run through
  * InstallCommon.RunProcess with a folder built from InstallDirectory. Most public methods log
  * exceptions and return false or swallow them, while DeleteService and ChangeServiceAccount log
  * and rethrow so their callers see the failure.
  */
 using System;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using DalsaTix.Common;
using DalsaTix.Common.Logging;
using DalsaTix.Core;
using Galtarix.TaldeRo.Install.Common;
using Galtarix.TaldeRo.Common.Diagnostics;
using System.Management;
using DalsaTix.Core.Model;
using Microsoft.Web.Administration;
using System.ServiceModel;
using DalsaTix.Integration.Model;

namespace Galtarix.TaldeRo.Install
{
    public class ServiceManager
    {
        /// <summary>
        /// Every method reads its install directory, multitenancy and service options from this
        /// entity; it is set only in the constructor.
        /// </summary>
        private Galtarix.TaldeRo.Install.Common.ConfigurationEntity installData;
        public ServiceManager(Galtarix.TaldeRo.Install.Common.ConfigurationEntity installData)
        {
            this.installData = installData;
        }        

        /// <summary>
        /// Returns true only if registration, account change, dependency, counters and start all
        /// finish without an exception; any exception is logged and gives false. The steps run in
        /// this order because the WMI account change looks the service up by name, so the service
        /// must already be registered. StartService swallows its own errors, so a failed start
        /// still returns true.
        /// </summary>
        public bool InstallService(string service, string serviceName)
        {            
            try
            {
                // Install CoreWorkerService

                Logger.LogMessage(string.Concat("Started  InstallService :: ", serviceName));

                // The comparison ignores case and tests the service argument. Export and streaming
                // are registered with installutil from the Framework directory for the current
                // runtime version, and every other service uses installutil from the runtime
                // directory itself.
                if (string.Compare(service, Constants.ExportWorkerService, true) == 0 || string.Compare(service, Constants.StreamingService, true) == 0)
                {
                    // GetRuntimeDirectory returns a folder such as
                    // C:\Windows\Microsoft.NET\Framework64\v4.0.30319\; going up two levels gives
                    // C:\Windows\Microsoft.NET, and appending \Framework\ plus GetSystemVersion
                    // (v4.0.30319) gives C:\Windows\Microsoft.NET\Framework\v4.0.30319.
                    var frameworkDir = Path.GetFullPath(Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(), @"..\..")) + "\\Framework\\" + RuntimeEnvironment.GetSystemVersion();
                    // These inner checks test serviceName, not service. If service matches but
                    // serviceName matches neither name, installutil does not run and the remaining
                    // steps still execute.
                    if (string.Compare(serviceName, Constants.ExportWorkerServiceName, true) == 0)
                    {
                        InstallCommon.RunProcess(frameworkDir + "\\installutil", service, this.installData.InstallDirectory + Constants.CoreWorkerServicesFolder, true);
                    }

                    if (string.Compare(serviceName, Constants.StreamingServiceName, true) == 0)
                    {
                        InstallCommon.RunProcess(frameworkDir + "\\installutil", service, this.installData.InstallDirectory + Constants.CoreWorkerServicesFolder, true);
                        // Streaming runs installutil a second time with the same argument, this
                        // time passing the streaming folder.
                        InstallCommon.RunProcess(frameworkDir + "\\installutil", service, this.installData.InstallDirectory + Constants.StreamingServiceFolder, true);
                    }
                }
                else
                {
                    // The runtime directory already ends with a separator, so plain concatenation
                    // gives ...\installutil.
                    InstallCommon.RunProcess(RuntimeEnvironment.GetRuntimeDirectory() + "installutil", service,
                        this.installData.InstallDirectory + Constants.CoreWorkerServicesFolder, true);
                }


                // Change the account details
                this.ChangeServiceAccount(this.installData.IdentityInformation, serviceName);
                // The dependency is added only for the core worker, under multitenancy, when the
                // license service option is set.
                this.AddCoreWorkerServiceDependency(serviceName);

                // Install Performance Counters

                
                if (this.installData.IsMultiTenancy)
                {
                    Logger.LogMessage("Started Installing Performance Counters for multitenancy");
                    PerformanceCounters.InstallPerformanceCounters(PerformanceCounters.PerformanceCounterInstallTypes.Both, this.installData.IsMultiTenancy, this.installData.IsIntegrationServer);
                    Logger.LogMessage("Ended Installing Performance Counters for multitenancy");
                }
                else if (serviceName == Constants.CoreWorkerServiceName)
                {
                    Logger.LogMessage(String.Concat("Started Installing Performance Counters for ::", Constants.CoreWorkerServiceName));
                    PerformanceCounters.InstallPerformanceCounters(PerformanceCounters.PerformanceCounterInstallTypes.Core, this.installData.IsMultiTenancy, this.installData.IsIntegrationServer);
                    Logger.LogMessage(String.Concat("Ended Installing Performance Countersfor ::", Constants.CoreWorkerServiceName));
                }
                else if (serviceName == Constants.ExportWorkerServiceName)
                {
                    Logger.LogMessage(String.Concat("Started Installing Performance Counters for ::", Constants.ExportWorkerServiceName));
                    PerformanceCounters.InstallPerformanceCounters(PerformanceCounters.PerformanceCounterInstallTypes.Export, this.installData.IsMultiTenancy, this.installData.IsIntegrationServer);
                    Logger.LogMessage(String.Concat("Ended Installing Performance Counters for ::", Constants.ExportWorkerServiceName));
                }


                // Start CoreWorkerService
                if (this.installData.StartServices)
                {
                    if (!installData.IsMultiTenancy)
                        this.StartService(serviceName);
                    if (installData.IsMultiTenancy)
                    {
                        if (installData.InstallMode == AgilityConstants.InstallMode.Create ||
                            !installData.UpdateDatabases)
                        {
                            this.StartService(serviceName);
                        }
                    }
                }

                Logger.LogMessage("Ended InstallService :: " + serviceName);

                return true;
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error installing Service: " + serviceName + " " + ex.ToString(), LogCategory.Error);
                return false;
            }
        }
        /// <summary>
        /// Runs Constants.CommandExe with arguments formatted from the dependency template, with
        /// the service name as {0} and the license service process name as {1}. There is no catch
        /// here, so a RunProcess failure reaches InstallService's catch.
        /// </summary>
        public void AddCoreWorkerServiceDependency(string serviceName)
        {
            if (serviceName == Constants.CoreWorkerServiceName && this.installData.IsMultiTenancy && this.installData.ServicesInstallOptions.LicenseService)
            {
                InstallCommon.RunProcess(Constants.CommandExe, string.Format(CultureInfo.InvariantCulture,
                Constants.CoreWorkerServiceDependency, serviceName, Constants.LicenseServiceProcessName), this.installData.InstallDirectory + Constants.CoreWorkerServicesFolder, true);
            }
        }

        /// <summary>
        /// Builds sc config "name" DisplayName= "new"; sc requires the space after "DisplayName=".
        /// Only the display name changes and the service key name stays the same. Quotes are
        /// stripped first, so an embedded quote cannot close the quoted argument early; for
        /// example, My"Svc becomes MySvc.
        /// </summary>
        public bool UpdateServiceName(string serviceName, string newServiceName)
        {
            try
            {
                Logger.LogMessage("Updating service name: " + newServiceName);
                string strParams = "config \"" + RemoveQuotes(serviceName) + "\"" + " DisplayName= \"" + RemoveQuotes(newServiceName) + "\"";
                InstallCommon.RunProcess("sc", strParams, this.installData.InstallDirectory, true);
                Logger.LogMessage("Ended updating service name: " + newServiceName);
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error updating service name: " + serviceName + " " + ex.ToString(), LogCategory.Error);
                return false;
            }

        }
        /// <summary>
        /// Stops the service before unregistering it. StopService handles its own exceptions, so
        /// the result mostly reflects DeleteService, which rethrows and turns any uninstall error
        /// into false.
        /// </summary>
        public bool UninstallService(string serviceName)
        {
            try
            {
                this.StopService(serviceName);
            }
            catch
            {
                return false;
            }
            try
            {
                this.DeleteService(serviceName);
            }
            catch 
            {   
                return false;
            }
            return true;
        }

        /// <summary>
        /// Start is issued only from Stopped; Running, StartPending, Paused and other states are
        /// left alone, and the method does not wait for Running. Accessing Status throws
        /// InvalidOperationException when the service is not present on the machine, and that case
        /// is ignored without logging. Other errors are logged and never rethrown, so callers
        /// cannot detect a failed start.
        /// </summary>
        public void StartService(string serviceName)
        {
            try
            {
                Logger.LogMessage("Starting Service: " + serviceName);
                using (ServiceController serviceController = new ServiceController())
                {
                serviceController.MachineName = System.Environment.MachineName;
                serviceController.ServiceName = serviceName;

                if (serviceController.Status == ServiceControllerStatus.Stopped)
                {
                    serviceController.Start();
                }
                }
                Logger.LogMessage("Ended Service: " + serviceName);
            }
            catch (InvalidOperationException)
            {
                //If we dont find the service, we let the upgrade flow run
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error starting Service: " + serviceName + " " + ex.ToString(), LogCategory.Error);
            }

        }

        /// <summary>
        /// Stop is issued only when the service is Running. WaitForStatus has no timeout, so it
        /// blocks until the service reaches Stopped by any means, including when it was already
        /// paused or pending. As in StartService, a missing service raises
        /// InvalidOperationException, which is ignored.
        /// </summary>
        public void StopService(string serviceName)
        {
            try
            {
                Logger.LogMessage("Stopping Service: " + serviceName);
                using (ServiceController serviceController = new ServiceController())
                {
                    serviceController.MachineName = System.Environment.MachineName;
                    serviceController.ServiceName = serviceName;


                    if (serviceController.Status == System.ServiceProcess.ServiceControllerStatus.Running)
                    {
                        serviceController.Stop();
                    }
                    serviceController.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Stopped);
                    serviceController.Close();
                    Logger.LogMessage("Ended Service: " + serviceName);
                }
            }
            catch (InvalidOperationException)
            {
                //If we dont find the Core Worker Service, we let the upgrade flow run
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error stopping Service: " + serviceName + " " + ex.ToString(), LogCategory.Error);
            }

        }

        /// <summary>
        /// Chooses the binary to unregister from serviceName alone and passes /u to installutil.
        /// Streaming is unregistered only with the streaming folder, and every name other than
        /// export or streaming unregisters Constants.CoreWorkerService. Errors are logged and
        /// rethrown so UninstallService returns false.
        /// </summary>
        private void DeleteService(string serviceName)
        {
            try
            {
                Logger.LogMessage("Deleting Service: " + serviceName);

                if (string.Compare(serviceName, Constants.ExportWorkerServiceName, true) == 0 || string.Compare(serviceName, Constants.StreamingServiceName, true) == 0)
                {
                    var frameworkDir = Path.GetFullPath(Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(), @"..\..")) + "\\Framework\\" + RuntimeEnvironment.GetSystemVersion();
                    if (string.Compare(serviceName, Constants.ExportWorkerServiceName, true) == 0)
                    {
                        InstallCommon.RunProcess(frameworkDir + "\\installutil", "/u " + Constants.ExportWorkerService, this.installData.InstallDirectory + Constants.CoreWorkerServicesFolder, true);
                    }

                    if (string.Compare(serviceName, Constants.StreamingServiceName, true) == 0)
                    {
                        InstallCommon.RunProcess(frameworkDir + "\\installutil", "/u " + Constants.StreamingService, this.installData.InstallDirectory + Constants.StreamingServiceFolder, true);
                    }
                }
                else
                {
                    InstallCommon.RunProcess(RuntimeEnvironment.GetRuntimeDirectory() + "installutil", "/u " + Constants.CoreWorkerService,
                    this.installData.InstallDirectory + Constants.CoreWorkerServicesFolder, true);
                }

                // Counters are removed only after installutil returned without an exception.
                this.UnInstallPerformanceCounter(serviceName);

                Logger.LogMessage("Ended Deleting Service: " + serviceName);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error Uninstalling Service: " + serviceName + " " + ex.ToString(), LogCategory.Error);
                throw ex;
            }
        }

        /// <summary>
        /// Mirrors the install-time choice: under multitenancy it removes Both and returns early,
        /// otherwise it matches the name exactly and removes Core or Export, and any other name
        /// removes nothing.
        /// </summary>
        public void UnInstallPerformanceCounter(string serviceName)
        {
            if (installData.IsMultiTenancy)
            {
                Logger.LogMessage(string.Concat("Started Uninstalling Performance Counters for Mulitenancy"));
                PerformanceCounters.UninstallPerformanceCounters(PerformanceCounters.PerformanceCounterInstallTypes.Both);
                Logger.LogMessage(string.Concat("Ended Uninstalling Performance Counters for Mulitenancy"));
                return;

            }
            if (serviceName == Constants.CoreWorkerServiceName)
            {
                Logger.LogMessage(String.Concat("Ended Uninstalling Performance Counters for ::", Constants.CoreWorkerServiceName));
                PerformanceCounters.UninstallPerformanceCounters(PerformanceCounters.PerformanceCounterInstallTypes.Core);
                Logger.LogMessage(String.Concat("Ended Uninstalling Performance Counters for ::", Constants.CoreWorkerServiceName));
            }
            else if (serviceName == Constants.ExportWorkerServiceName)
            {
                Logger.LogMessage(string.Concat("Started Uninstalling Performance Counters for :: ", Constants.ExportWorkerServiceName));
                PerformanceCounters.UninstallPerformanceCounters(PerformanceCounters.PerformanceCounterInstallTypes.Export);
                Logger.LogMessage(String.Concat("Ended Uninstalling Performance Countersfor :: ", Constants.ExportWorkerServiceName));
            }
        }

        /// <summary>
        /// Uses the same selection as UnInstallPerformanceCounter but calls the Before81 removal,
        /// with no logging or exception handling here.
        /// </summary>
        public void UninstallPerformanceCountersBefore81(string serviceName)
        {
            if (installData.IsMultiTenancy)
            {
                PerformanceCounters.UninstallPerformanceCountersBefore81(PerformanceCounters.PerformanceCounterInstallTypes.Both);
                return;

            }
            if (serviceName == Constants.CoreWorkerServiceName)
            {
                PerformanceCounters.UninstallPerformanceCountersBefore81(PerformanceCounters.PerformanceCounterInstallTypes.Core);
            }
            else if (serviceName == Constants.ExportWorkerServiceName)
            {
                PerformanceCounters.UninstallPerformanceCountersBefore81(PerformanceCounters.PerformanceCounterInstallTypes.Export);
            }
        }

        /// <summary>
        /// Calls the WMI Win32_Service Change method, whose arguments are positional: index 6 is
        /// the logon account (StartName) and index 7 its password. Null entries leave the other
        /// settings unchanged. A return value of 0 means success; any other code is raised as
        /// InvalidOperationException, then logged and rethrown to the caller.
        /// </summary>
        public void ChangeServiceAccount(Galtarix.TaldeRo.Install.Common.IdentityEntity serviceInfo, string serviceName)
        {
            try
            {
                Logger.LogMessage("Changing service account details: " + serviceName);
                using (ManagementObject managementObject = new ManagementObject(
                    new ManagementPath(string.Format("Win32_Service.Name='{0}'", EscapeWmiValue(serviceName)))))
                {
                    // The array length must match Change's parameter count, 11, for the positional
                    // call to bind.
                    object[] inputObj = new object[11];
                    //make changes in index as per change service method
                    inputObj[6] = serviceInfo.UserName;
                    inputObj[7] = serviceInfo.Password;
                    object returnValue = managementObject.InvokeMethod("Change", inputObj);
                    if (Convert.ToUInt32(returnValue, CultureInfo.InvariantCulture) != 0)
                    {
                        throw new InvalidOperationException("Change returned " + returnValue + " for service: " + serviceName);
                    }
                }
                Logger.LogMessage("Ended changing service account details: " + serviceName);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error changing service account details: " + serviceName + " " + ex.ToString(), LogCategory.Error);
                throw ex;
            }

        }

        private static string RemoveQuotes(string value)
        {
            // A null value stays null, and concatenating it gives an empty quoted argument.
            return value == null ? value : value.Replace("\"", string.Empty);
        }

        private static string EscapeWmiValue(string value)
        {
            // Backslashes are doubled before quotes are escaped, so the backslash added for each
            // quote is not doubled again; for example, a\b'c becomes a\\b\'c.
            return value == null ? value : value.Replace("\\", "\\\\").Replace("'", "\\'");
        }
    }
}
