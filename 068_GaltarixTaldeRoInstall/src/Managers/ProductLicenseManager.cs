/*
 * Reads, saves and activates the product license for an install, choosing between two paths by
 * InstallData.IsMultiTenancy. On the single-tenant path each method gets a system session id from
 * DBInstaller and calls the core server service through a channel factory. On the multi-tenancy
 * path it uses ProductLicenseHelper directly, after pointing the static TenantWorkerSettings at a
 * deployment environment; the read and save methods clear those settings to null in a finally
 * block. Values fetched from the license server are copied into InstallData.LicenseServer, and
 * GetActivationCode later reads them from there, so the license details must be fetched before an
 * activation code is requested. The InstallHelper part runs automatic activation as a silent
 * install step when the needed license data is present.
 */
using DalsaTix.Common;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Security;
using Galtarix.TaldeRo.Install.Common;
using Galtarix.TaldeRo.Install.Common.DataModel;
using System;
using static Galtarix.TaldeRo.Install.Common.AgilityConstants;

namespace Galtarix.TaldeRo.Install.Managers
{
    /// <summary>
    /// Agility product license management
    /// </summary>
    public class ProductLicenseManager
    {
        /// <summary>
        /// This constructor leaves InstallData null. Every public method below dereferences
        /// InstallData, so it must be assigned before any of them is called.
        /// </summary>
        public ProductLicenseManager()
        {

        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="installData">Configuration entity</param>
        public ProductLicenseManager(ConfigurationEntity installData) : this()
        {
            this.InstallData = installData;
        }

        /// <summary>
        /// Install Configuration Entity
        /// </summary>
        public ConfigurationEntity InstallData { get; set; }

        /// <summary>
        /// Save License Server details to DB
        /// </summary>
        /// <param name="serverEntity">Server entity</param>
        public void SaveLicenseServer(ProductLicenseServerEntity serverEntity)
        {
            // One helper instance serves both branches. Here it reads the license servers that are
            // already stored, so the slot not being changed can be carried over.
            DalsaTix.Core.Licensing.ProductLicenseHelper helper = new DalsaTix.Core.Licensing.ProductLicenseHelper();
            // These are filled through the out parameters of SetLicenseServersToSave in whichever
            // branch runs.
            LicenseServer primaryServerToSave, backupServerToSave;
            LicenseServers licenseServersToSave = new LicenseServers();

            Logger.LogMessage("Saving License Server", LogCategory.Information);

            if (!this.InstallData.IsMultiTenancy)
            {
                // The session id is fetched before the channel is opened because the update call
                // below requires it.
                var sessionResponse = DBInstaller.GetSystemSessionId(this.InstallData);
                LicenseServers existingLicenseServers = new LicenseServers();
                existingLicenseServers = helper.GetLicenseServers();
                // Either existing server may be null. SetLicenseServersToSave then falls back to
                // an empty LicenseServer for that slot.
                LicenseServer existingPrimaryServer = existingLicenseServers.PrimaryLicenseServer;
                LicenseServer existingBackupServer = existingLicenseServers.BackupLicenseServer;

                // The using block disposes the factory as soon as the update has been sent.
                using (var channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverChannel = channelFactory.CreateChannel();
                    // For example, if serverEntity.ServerId is 1, the primary slot gets the
                    // entity's name and port and the backup is copied from existingBackupServer;
                    // any other ServerId swaps the roles.
                    SetLicenseServersToSave(serverEntity, existingPrimaryServer, existingBackupServer, out primaryServerToSave, out backupServerToSave);
                    licenseServersToSave.PrimaryLicenseServer = primaryServerToSave;
                    licenseServersToSave.BackupLicenseServer = backupServerToSave;
                    // A single call writes both slots, so the untouched slot is sent back with its
                    // existing value.
                    serverChannel.UpdateProductLicenseServers(sessionResponse, licenseServersToSave);
                }

                Logger.LogMessage("Ended Saving License Server", LogCategory.Information);
            }
            else
            {
                // Any exception on this path is logged and not rethrown, so the caller returns
                // normally even when nothing was saved.
                try
                {
                    var multiTenancyDeploymentLicenseServers = new DeploymentLicenseServers();
                    // The deployment type is AdditionalDeploymentName for an Additional install
                    // and "live" for every other mode; the same choice is made again when the
                    // collection is built below.
                    if (InstallData.MultiTenancyInstallMode == MultiTenancyInstallMode.Additional)
                    {
                        multiTenancyDeploymentLicenseServers.DeploymentType = InstallData.AdditionalDeploymentName;
                    }
                    else
                    {
                        multiTenancyDeploymentLicenseServers.DeploymentType = "live";
                    }
                    //Save every LS in DeploymentDB as well
                    TenantWorkerSettings.TenantCode = string.Empty;
                    // The tenant code and environment are assigned before GetLicenseServers, so
                    // that call runs with this deployment's settings in place.
                    TenantWorkerSettings.EnvironmentName = multiTenancyDeploymentLicenseServers.DeploymentType;
                    multiTenancyDeploymentLicenseServers.LicenseServers = helper.GetLicenseServers();

                    LicenseServer existingPrimaryServer = multiTenancyDeploymentLicenseServers.LicenseServers.PrimaryLicenseServer;
                    LicenseServer existingBackupServer = multiTenancyDeploymentLicenseServers.LicenseServers.BackupLicenseServer;

                    // The slots are merged the same way as on the single-tenant path, but the
                    // existing servers come from the deployment-scoped read above.
                    SetLicenseServersToSave(serverEntity, existingPrimaryServer, existingBackupServer, out primaryServerToSave, out backupServerToSave);
                    licenseServersToSave.PrimaryLicenseServer = primaryServerToSave;
                    licenseServersToSave.BackupLicenseServer = backupServerToSave;

                    // Exactly one entry is ever added, whichever branch runs, so the loop below
                    // executes once.
                    DeploymentLicenseServersCollection deploymentLicenseServerCollection = new DeploymentLicenseServersCollection();
                    if (InstallData.MultiTenancyInstallMode == MultiTenancyInstallMode.Additional)
                    {
                        deploymentLicenseServerCollection.Add(new DeploymentLicenseServers() { LicenseServers = licenseServersToSave, DeploymentType = InstallData.AdditionalDeploymentName });
                    }
                    else
                    {
                        deploymentLicenseServerCollection.Add(new DeploymentLicenseServers() { LicenseServers = licenseServersToSave, DeploymentType = "live" });
                    }

                    // A second helper instance does the saving. The read above used the helper
                    // created at the start of the method.
                    var deploymentLocenseHelper = new ProductLicenseHelper();
                    //Update LS in Deployment databases
                    foreach (var lsToSave in deploymentLicenseServerCollection)
                    {
                        // The settings are assigned again for each entry before saving, since an
                        // entry's deployment type decides which environment it is written to.
                        TenantWorkerSettings.EnvironmentName = lsToSave.DeploymentType;
                        TenantWorkerSettings.TenantCode = string.Empty;
                        deploymentLocenseHelper.SaveLicenseServers(lsToSave.LicenseServers);
                        Logger.LogMessage($"Saved License Server for environment :: {lsToSave.DeploymentType}", LogCategory.Information);
                    }
                    Logger.LogMessage("Ended Saving License Server", LogCategory.Information);
                }
                catch (Exception ex)
                {
                    // The full exception text goes to the error log. Nothing signals the failure
                    // to the caller.
                    Logger.LogMessage("Error Saving License Server :: " + ex.ToString(), LogCategory.Error);
                }
                finally
                {
                    //Restore property values in TenantWorkerSettings so that the next call starts fresh
                    TenantWorkerSettings.TenantCode = null;
                    // This finally block runs after both success and failure. It resets both
                    // settings to null rather than to the empty string used while working.
                    TenantWorkerSettings.EnvironmentName = null;
                }
            }
        }

        /// <summary>
        /// Getting the product license
        /// </summary>
        /// <returns>ProductLicenseSettings</returns>
        public ProductLicenseSettings GetProductLicense()
        {
            // On the single-tenant path an exception escapes to the caller, because only the
            // multi-tenancy branch has a try/catch.
            Logger.LogMessage("Getting Product License", LogCategory.Information);
            if (!this.InstallData.IsMultiTenancy)
            {
                var sessionResponse = DBInstaller.GetSystemSessionId(this.InstallData);
                using (var serverChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverChannel = serverChannelFactory.CreateChannel();

                    // The service result is returned unchanged, and its four fields are also
                    // stored on InstallData.
                    var result = serverChannel.GetProductLicense(sessionResponse);

                    // Storing these lets GetActivationCode use the serial number, product code and
                    // machine id later without another lookup.
                    this.InstallData.LicenseServer.SerialNumber = result.SerialNumber;
                    this.InstallData.LicenseServer.ProductCode = result.ProductCode;
                    this.InstallData.LicenseServer.MachineId = result.MachineId;
                    this.InstallData.LicenseServer.ServerVersion = result.ServerVersion;

                    Logger.LogMessage("Ended Getting Product License", LogCategory.Information);

                    return result;
                }
            }
            else
            {
                // This object is returned even when the lookup below throws. In that case its
                // fields keep their defaults.
                var licenseSettings = new ProductLicenseSettings();
                try
                {
                    // Environment choice: AdditionalDeploymentName for an Additional install,
                    // otherwise "live".
                    if (InstallData.MultiTenancyInstallMode == MultiTenancyInstallMode.Additional)
                    {
                        TenantWorkerSettings.EnvironmentName = InstallData.AdditionalDeploymentName;
                    }
                    else
                    {
                        TenantWorkerSettings.EnvironmentName = "live";
                    }
                    TenantWorkerSettings.TenantCode = string.Empty;
                    var productLicenseHelper = new ProductLicenseHelper();
                    // Only PrimaryLicenseServer of the result is read here. Backup details, if
                    // any, are ignored.
                    var result = productLicenseHelper.GetMultiTenancyProductLicense(string.Empty);

                    // If PrimaryLicenseServer is null, the resulting exception is caught below and
                    // InstallData keeps its earlier values.
                    this.InstallData.LicenseServer.SerialNumber = result.PrimaryLicenseServer.SerialNumber;
                    this.InstallData.LicenseServer.ProductCode = result.PrimaryLicenseServer.ProductCode;
                    this.InstallData.LicenseServer.MachineId = result.PrimaryLicenseServer.MachineId;
                    this.InstallData.LicenseServer.ServerVersion = result.PrimaryLicenseServer.ServerVersion;

                    // The same four values are copied into the returned settings, so the caller
                    // and InstallData agree.
                    licenseSettings.SerialNumber = result.PrimaryLicenseServer.SerialNumber;
                    licenseSettings.ProductCode = result.PrimaryLicenseServer.ProductCode;
                    licenseSettings.MachineId = result.PrimaryLicenseServer.MachineId;
                    licenseSettings.ServerVersion = result.PrimaryLicenseServer.ServerVersion;

                    Logger.LogMessage("Ended Getting Product License", LogCategory.Information);
                }
                catch (Exception e)
                {
                    Logger.LogMessage("Error Getting Product License :: " + e.ToString(), LogCategory.Error);
                }
                finally
                {
                    //Restore property values in TenantWorkerSettings so that the next call starts fresh
                    TenantWorkerSettings.TenantCode = null;
                    TenantWorkerSettings.EnvironmentName = null;
                }

                // The return comes after the finally block, so TenantWorkerSettings is already
                // cleared when the caller gets this value.
                return licenseSettings;
            }
        }

        /// <summary>
        /// Getting the machine id
        /// </summary>
        /// <returns>Machine id</returns>
        public string GetMachineId()
        {
            Logger.LogMessage("Getting Machine ID", LogCategory.Information);
            if (!this.InstallData.IsMultiTenancy)
            {
                var sessionResponse = DBInstaller.GetSystemSessionId(this.InstallData);
                using (var serverChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverChannel = serverChannelFactory.CreateChannel();
                    // The fetched machine id is stored on InstallData, and that stored value is
                    // what gets returned.
                    this.InstallData.LicenseServer.MachineId = serverChannel.GetMachineId(sessionResponse);

                    Logger.LogMessage("Ended Getting Machine ID", LogCategory.Information);

                    return this.InstallData.LicenseServer.MachineId;
                }
            }
            else
            {
                // As in the other multi-tenancy paths, the helper is called only after the
                // environment and tenant code are set.
                var productLicenseHelper = new ProductLicenseHelper();
                try
                {
                    if (InstallData.MultiTenancyInstallMode == MultiTenancyInstallMode.Additional)
                    {
                        TenantWorkerSettings.EnvironmentName = InstallData.AdditionalDeploymentName;
                    }
                    else
                    {
                        TenantWorkerSettings.EnvironmentName = "live";
                    }
                    TenantWorkerSettings.TenantCode = string.Empty;
                    // This is logged after the environment is assigned, so the log shows the
                    // environment the lookup actually ran against.
                    Logger.LogMessage($"Getting Machine ID for environment :: {TenantWorkerSettings.EnvironmentName}", LogCategory.Information);
                    // If this call throws, MachineId keeps whatever value it had before the method
                    // was called.
                    this.InstallData.LicenseServer.MachineId = productLicenseHelper.GetMachineId();

                    Logger.LogMessage("Ended Getting Machine ID", LogCategory.Information);
                }
                catch (Exception e)
                {
                    Logger.LogMessage("Error Getting Machine ID :: " + e.ToString(), LogCategory.Error);
                }
                finally
                {
                    //Restore property values in TenantWorkerSettings so that the next call starts fresh
                    TenantWorkerSettings.TenantCode = null;
                    TenantWorkerSettings.EnvironmentName = null;
                }
                // After a failure this returns the previous MachineId, which may be null or stale,
                // rather than signalling an error.
                return this.InstallData.LicenseServer.MachineId;
            }
        }


        /// <summary>
        /// Getting the license server version
        /// </summary>
        /// <returns>License server version</returns>
        public string GetLicenseServerVersion()
        {
            Logger.LogMessage("Getting License Server Version", LogCategory.Information);
            if (!this.InstallData.IsMultiTenancy)
            {
                var sessionResponse = DBInstaller.GetSystemSessionId(this.InstallData);
                using (var serverChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverChannel = serverChannelFactory.CreateChannel();
                    // The version is cached on InstallData before being returned, in the same way
                    // as GetMachineId.
                    this.InstallData.LicenseServer.ServerVersion = serverChannel.GetLicenseServerVersion(sessionResponse);

                    Logger.LogMessage("Ended Getting License Server Version", LogCategory.Information);

                    return this.InstallData.LicenseServer.ServerVersion;
                }
            }
            else
            {
                var productLicenseHelper = new ProductLicenseHelper();
                try
                {
                    if (InstallData.MultiTenancyInstallMode == MultiTenancyInstallMode.Additional)
                    {
                        TenantWorkerSettings.EnvironmentName = InstallData.AdditionalDeploymentName;
                    }
                    else
                    {
                        TenantWorkerSettings.EnvironmentName = "live";
                    }
                    TenantWorkerSettings.TenantCode = string.Empty;
                    // If this throws, ServerVersion keeps its earlier value and the catch block
                    // below only logs the error.
                    this.InstallData.LicenseServer.ServerVersion = productLicenseHelper.GetLicenseServerVersion();

                    Logger.LogMessage("Ended Getting License Server Version", LogCategory.Information);
                }
                catch (Exception e)
                {
                    Logger.LogMessage("Error Getting License Server Version :: " + e.ToString(), LogCategory.Error);
                }
                finally
                {
                    //Restore property values in TenantWorkerSettings so that the next call starts fresh
                    TenantWorkerSettings.TenantCode = null;
                    TenantWorkerSettings.EnvironmentName = null;
                }
                // The caller cannot tell a freshly read version from a leftover one after a logged
                // failure.
                return this.InstallData.LicenseServer.ServerVersion;
            }
        }

        /// <summary>
        /// Activating the product license
        /// </summary>
        /// <param name="activationCode">Activation code</param>
        public void ActivateLicense(string activationCode)
        {
            Logger.LogMessage("Activating License", LogCategory.Information);
            if (!this.InstallData.IsMultiTenancy)
            {
                // Activation on this path also needs a session id, so a failure to get one stops
                // the method before any channel is created.
                var sessionResponse = DBInstaller.GetSystemSessionId(this.InstallData);
                using (var serverChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // Must be channelFactory, other we are getting exception Communication object 
                    //      System.ServiceModel.Channels.ServiceChannel is not in a usable state – 'Closed'
                    IServerService serverServiceChannel = serverChannelFactory.CreateChannel();
                    // The target server name comes from InstallData.LicenseServer, so that field
                    // must be set before this call.
                    serverServiceChannel.ActivateProductLicense(sessionResponse, activationCode, this.InstallData.LicenseServer.LicenseServerName);
                }
            }
            else
            {
                // This method does not touch TenantWorkerSettings. The environment is passed to
                // the helper as an argument instead.
                var environmentName = string.Empty;

                if (InstallData.MultiTenancyInstallMode == MultiTenancyInstallMode.Additional)
                {
                    environmentName = InstallData.AdditionalDeploymentName;
                }
                else
                {
                    // The default environment here is "Production", while the read and save
                    // methods use "live".
                    environmentName = "Production";
                }
                var productLicenseHelper = new ProductLicenseHelper();

                // Neither branch catches exceptions, so an activation failure propagates to the
                // caller.
                productLicenseHelper.OnPremisesActivateProductLicense(activationCode, environmentName, string.Empty);

            }
            // This is logged only when activation did not throw.
            Logger.LogMessage("Ended Activating License", LogCategory.Information);
        }

        /// <summary>
        /// Activate License Automatically in case of ML
        /// </summary>
        /// <param name="productCode">Product code</param>
        /// <param name="serialNumber">Serial number</param>
        /// <param name="machineId">Machine id</param>
        /// <param name="serverVersion">License server version</param>
        public void ActivateLicenseAutomatically(string productCode, string serialNumber, string machineId, string serverVersion)
        {
            Logger.LogMessage("Activating License Automatically", LogCategory.Information);
            // There is no IsMultiTenancy check here: activation always goes through
            // ProductLicenseHelper.
            var environmentName = string.Empty;

            // A MonolithicToMultiTenancy or Additional install activates against
            // AdditionalDeploymentName; every other mode uses "Production".
            if (InstallData.MultiTenancyInstallMode == MultiTenancyInstallMode.MonolithicToMultiTenancy || InstallData.MultiTenancyInstallMode == MultiTenancyInstallMode.Additional)
            {
                environmentName = InstallData.AdditionalDeploymentName;
            }
            else
            {
                environmentName = "Production";
            }
            
            // The four arguments are passed through unchanged. Nothing here checks them for null
            // or empty values.
            var licenseDetail = new LicenseDetails();
            licenseDetail.SerialNumber = serialNumber;
            licenseDetail.ProductCode = productCode;
            licenseDetail.MachineId = machineId;
            licenseDetail.ServerVersion = serverVersion;

            var productLicenseHelper = new ProductLicenseHelper();

            // The trailing empty string is passed in the same position as in ActivateLicense, and
            // an exception here reaches the caller.
            productLicenseHelper.OnPremisesActivateProductLicenseAutomatically(licenseDetail, environmentName, string.Empty);
            Logger.LogMessage("Ended Activating License Automatically", LogCategory.Information);
        }

        /// <summary>
        /// Gets Activation Code
        /// </summary>
        /// <returns>Activation Code</returns>
        public string GetActivationCode()
        {
            // This method logs nothing. Both branches read serial number, product code and machine
            // id from InstallData.LicenseServer, so those must already be filled, for example by
            // GetProductLicense or GetMachineId.
            if (!this.InstallData.IsMultiTenancy)
            {
                var sessionResponse = DBInstaller.GetSystemSessionId(this.InstallData);

                using (var serverChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // Must be channelFactory, other we are getting exception Communication object 
                    //      System.ServiceModel.Channels.ServiceChannel is not in a usable state – 'Closed'
                    var serverChannel = serverChannelFactory.CreateChannel();
                    // The service builds the code from the session id plus the three stored
                    // license values.
                    var activationCode = serverChannel.GetProductLicenseActivationCode(
                        sessionResponse,
                        this.InstallData.LicenseServer.SerialNumber
                        , this.InstallData.LicenseServer.ProductCode
                        , this.InstallData.LicenseServer.MachineId);

                    return activationCode;
                }
            }
            else
            {
                var productLicenseHelper = new ProductLicenseHelper();
                // The multi-tenancy branch does not set TenantWorkerSettings before calling the
                // helper, unlike the read methods above.
                var activationCode = productLicenseHelper.GetProductLicenseActivationCode(
                    this.InstallData.LicenseServer.SerialNumber
                        , this.InstallData.LicenseServer.ProductCode
                        , this.InstallData.LicenseServer.MachineId);
                return activationCode;

            }
        }

        /// <summary>
        /// Builds the primary and backup pair to save: the slot chosen by serverEntity.ServerId
        /// gets the new name and port, and the other slot keeps its existing server.
        /// </summary>
        private void SetLicenseServersToSave(ProductLicenseServerEntity serverEntity, LicenseServer existingPrimaryServer, LicenseServer existingBackupServer, out LicenseServer primaryServer, out LicenseServer backupServer)
        {
            // Both outputs start as empty servers, so neither out value is ever null. With a null
            // serverEntity the method returns two empty servers.
            primaryServer = new LicenseServer();
            backupServer = new LicenseServer();
            if (serverEntity != null)
            {
                Logger.LogMessage("Setting License Servers to save", LogCategory.Information);
                // ServerId 1 selects the primary slot. Any other value, including 0 or 2, selects
                // the backup slot.
                if (serverEntity.ServerId == 1)
                {
                    primaryServer = new LicenseServer()
                    {
                        Name = serverEntity.LicenseServerName,
                        PortNumber = serverEntity.PortNumber
                    };

                    // If there is no existing backup, the backup stays the empty server created at
                    // the start.
                    if (existingBackupServer != null)
                    {
                        backupServer = existingBackupServer;
                    }
                }
                else
                {
                    // Only the name and port are taken from the entity. Any other properties of
                    // the new server keep their defaults.
                    backupServer = new LicenseServer()
                    {
                        Name = serverEntity.LicenseServerName,
                        PortNumber = serverEntity.PortNumber
                    };

                    // If there is no existing primary, the primary stays empty while the backup is
                    // set.
                    if (existingPrimaryServer != null)
                    {
                        primaryServer = existingPrimaryServer;
                    }
                }
                Logger.LogMessage("Ended License Servers to save", LogCategory.Information);
            }
        }
    }
}

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The licence step of an install, which goes through the product licence manager.
    /// </summary>
    public partial class InstallHelper
    {
        /// <summary>
        /// In a silent install, activates the licence of the serial number and product code given
        /// in the silent install file on the licence server of the install.
        /// </summary>
        public void ActivateLicenseInSilientMode(LoggingEntity installLog)
        {
            // This reference to the install's license server entity is used both for the guard
            // below and inside the step.
            ProductLicenseServerEntity licenseServer = this.installData.LicenseServer;
            // The step is skipped for a Normal install, when activation or the license is flagged
            // to be skipped, when there is no license server entity, or when the serial number or
            // product code is empty. Machine id and server version are not checked and may be
            // empty.
            if (this.installData.InstallMode == AgilityConstants.InstallMode.Normal || this.installData.SkipLicenseActivation || licenseServer == null || licenseServer.SkipLicense
                || string.IsNullOrEmpty(licenseServer.SerialNumber) || string.IsNullOrEmpty(licenseServer.ProductCode))
            {
                return;
            }

            // The two keys name the success and failure outcomes of this step. The lambda returns
            // true once ActivateLicenseAutomatically has finished without throwing.
            this.RunStep(installLog, "LICENSE_ACTIVATION_SUCCESS", "LICENSE_ACTIVATION_FAIL", () =>
            {
                // A new manager is built over the same installData, so the environment choice in
                // ActivateLicenseAutomatically follows this install's MultiTenancyInstallMode.
                new Managers.ProductLicenseManager(this.installData).ActivateLicenseAutomatically(licenseServer.ProductCode, licenseServer.SerialNumber, licenseServer.MachineId, licenseServer.ServerVersion);
                return true;
            });
        }
    }
}
