/*
 * Starts the auto-upgrade utility: it sets up an error log, handles command-line parameters, then
 * asks a remote server service whether an upgrade is pending and copies the answer into the static
 * UpgradeConfiguration. For Integration Server, the session id and service address come from the
 * worker service's config file next to this executable. Every other product type uses the session
 * id and tenant URL held in ConfigurationData. Both loaders end in GetFileNameForProduct, which
 * turns the available version into a download file name and a hotfix flag. Only then does Main
 * choose silent processing or the install UI, so both paths see the loaded settings.
 */
using DalsaTix.Common.Logging;
using Agility.Sdk.Model;
using Galtarix.TaldeRo.AutoUpgrader.DataModel;
using Galtarix.TaldeRo.AutoUpgrader.Managers;
using System;
using System.Configuration;
using System.Net;
using System.ServiceModel;
using System.Windows.Forms;
using DalsaTix.Core.Model;

namespace Galtarix.TaldeRo.AutoUpgrader
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main(string[] parameters)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Set up before the settings load, whose catch blocks write through Logger.
            Managers.LogManager.SetupLoggerFile("TungstenAutoUpgradeErrorLog.txt");

            // Runs before GetUpgradeConfigurationSettings and the mode check, both of which read
            // ConfigurationData values such as ProductType and UtilityMode.
            UILauncher.CheckAndProcessParameters(parameters);
            // The loaders rethrow any exception after reporting it, so a failed load ends Main
            // here and neither mode is reached.
            GetUpgradeConfigurationSettings();
            // Condition to check silent mode, if false launch gui
            if (ConfigurationData.UtilityMode == Constants.UtilityMode.Silent)
            {
                // The silent config path is checked before non-interactive processing starts; a
                // full silent Integration Server upgrade later copies that file into the extracted
                // install folder.
                ValidationManager.SilentConfigPathEmpty();
                UILauncher.ProcessForNonInteractiveMode();
            }
            else
            {
                UILauncher.LaunchInstallUI();
            }
        }

        /// <summary>
        /// Method for getting upgarde settings depending upon producttype
        /// </summary>
        private static void GetUpgradeConfigurationSettings()
        {
            // The setting is lower-cased before Convert.ToBoolean, which accepts true or false
            // text and throws on anything else; this line sits outside the loaders' try blocks.
            bool ignoreCertificateErrors = Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["IgnoreCertificateErrors"].ToLower());
            switch (ConfigurationData.ProductType)
            {
                case Constants.ProductType.IntegrationServer:
                    {
                        GetPendingUpgradeConfiguration(ignoreCertificateErrors);
                        break;
                    }
                // Any product type other than IntegrationServer takes the TD loader, not just
                // TransformationDesigner.
                default:
                    {
                        GetPendingUpgradeConfigurationForTD(ignoreCertificateErrors);
                        break;
                    }
            }
        }

        /// <summary>
        /// Loads the upgrade configuration data.
        /// </summary>
        private static void GetPendingUpgradeConfiguration(bool ignoreCertificateErrors)
        {
            try
            {
                string currentExecutablePath = Application.StartupPath;
                // Both values are read from the worker service's config file, which is expected in
                // the same folder as this executable.
                string systemSessionId = Managers.ConfigurationManager.GetAppSettingValue("SystemSessionId", currentExecutablePath + "\\DalsaTix.Core.WorkerService.exe.config");
                string coreServicesLocation = Managers.ConfigurationManager.GetAppSettingValue("CoreServicesLocation", currentExecutablePath + "\\DalsaTix.Core.WorkerService.exe.config");
                bool isSecuredConnection = false;
                // A location starting with https in any letter case selects a secured channel;
                // anything else, including http, is unsecured.
                if (coreServicesLocation.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    isSecuredConnection = true;
                }
                if (ignoreCertificateErrors)
                {
                    // The callback is added to the process-wide ServicePointManager, so it applies
                    // to later certificate checks made through it in this process, not only to
                    // this call.
                    ServicePointManager.ServerCertificateValidationCallback += new System.Net.Security.RemoteCertificateValidationCallback(Managers.ConfigurationManager.RemoteCertificateValidate);
                }
                // The using block disposes the factory once the single service call returns.
                using (ChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factoryObject = Managers.ConfigurationManager.CreateCoreWorkerServiceChannelFactory(coreServicesLocation, isSecuredConnection))
                {
                    // The version sent is this assembly's version, and the last argument here is
                    // 0, where the TD loader passes 1.
                    DalsaTix.Core.Model.Tenants.PendingUpgradeConfiguration pendingUpgradeConfiguration = factoryObject.CreateChannel().GetPendingUpgradeConfiguration(systemSessionId, DalsaTix.Core.Model.Server.InMemoryWorkerTasks.GetAssemblyVersion(), 0);

                    // A null answer leaves UpgradeConfiguration as it was; GetFileNameForProduct
                    // still runs but acts only when IsUpgradeRequired is true.
                    if (pendingUpgradeConfiguration != null)
                    {
                        DataModel.UpgradeConfiguration.SetupPath = pendingUpgradeConfiguration.AutoUpgradeConfiguration.SetupPath;
                        DataModel.UpgradeConfiguration.SetupFileName = pendingUpgradeConfiguration.SetupFileName;
                        DataModel.UpgradeConfiguration.IsUpgradeRequired = pendingUpgradeConfiguration.IsUpgradeRequired;
                        DataModel.UpgradeConfiguration.UserName = pendingUpgradeConfiguration.AutoUpgradeConfiguration.UserName;
                        DataModel.UpgradeConfiguration.Password = pendingUpgradeConfiguration.AutoUpgradeConfiguration.Password;
                        DataModel.UpgradeConfiguration.IsSecuredConnection = pendingUpgradeConfiguration.AutoUpgradeConfiguration.IsSecuredConnection;
                        DataModel.UpgradeConfiguration.AvailableVersion = pendingUpgradeConfiguration.AvailableVersion;
                        DataModel.UpgradeConfiguration.ProductVersion = pendingUpgradeConfiguration.ProductVersion;
                    }
                }

                GetFileNameForProduct();
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error getting Pending upgrade details : " + ex.ToString(), LogCategory.Error);
                // The error is shown through ValidationManager with the exception message, then
                // rethrown so Main stops before choosing a mode.
                ValidationManager.RaiseError(string.Format(System.Globalization.CultureInfo.InvariantCulture, ResourceHelper.GetText(Constants.ResourceFileName, "ERROR_GETTING_UPGRADE_CONFIGURATION"), ex.Message));
                throw;
            }
        }

        /// <summary>
        ///  Method to get file name for product
        /// </summary>
        private static void GetFileNameForProduct()
        {
            if (DataModel.UpgradeConfiguration.IsUpgradeRequired)
            {
                try
                {
                    var version = DataModel.UpgradeConfiguration.AvailableVersion.Split('.');
                    string availableTenantVersion = string.Empty;
                    if (Convert.ToInt32(version[3], System.Globalization.CultureInfo.InstalledUICulture) == 0)
                    {
                        availableTenantVersion = DataModel.UpgradeConfiguration.AvailableVersion.Substring(0, DataModel.UpgradeConfiguration.AvailableVersion.Length - 2);
                    }
                    else
                    {
                        availableTenantVersion = DataModel.UpgradeConfiguration.AvailableVersion;
                    }
                    if (Convert.ToInt32(version[3], System.Globalization.CultureInfo.InstalledUICulture) > 0 || Convert.ToInt32(version[2], System.Globalization.CultureInfo.InstalledUICulture) > 0)
                    {
                        DataModel.ConfigurationData.IsHotfix = true;
                    }
                    // Product types other than these two cases leave ZipFileName and SetupPath
                    // unchanged.
                    switch (ConfigurationData.ProductType)
                    {
                        case Constants.ProductType.IntegrationServer:
                            {
                                ConfigurationData.ZipFileName = "TungstenTaldeRo-" + availableTenantVersion + "_IS.zip";
                                // TrimEnd leaves exactly one slash between the server path and the
                                // file name, whether or not SetupPath already ended in one.
                                DataModel.UpgradeConfiguration.SetupPath = DataModel.UpgradeConfiguration.SetupPath.TrimEnd('/') + "/" + ConfigurationData.ZipFileName;
                                break;
                            }
                        case Constants.ProductType.TransformationDesigner:
                            {
                                ConfigurationData.ZipFileName = "TungstenTransformationDesigner-" + availableTenantVersion + ".iso";
                                DataModel.UpgradeConfiguration.SetupPath = DataModel.UpgradeConfiguration.SetupPath.TrimEnd('/') + "/" + ConfigurationData.ZipFileName;
                                break;
                            }
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogMessage("Error getting product filename : " + ex.ToString(), LogCategory.Error);
                    // Rethrown to the calling loader, whose catch logs again and raises the
                    // user-facing error.
                    throw;
                }
            }
        }

        /// <summary>
        /// Loads the upgrade configuration data for TD.
        /// </summary>
        private static void GetPendingUpgradeConfigurationForTD(bool ignoreCertificateErrors)
        {
            try
            {
                // Unlike the Integration Server loader, the session id and address come from
                // ConfigurationData rather than from a config file.
                string SessionIdTD = ConfigurationData.SessionIdOfTD;
                string coreServicesLocation = ConfigurationData.TenantUrlOfTD;
                bool isSecuredConnection = false;
                if (coreServicesLocation.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    isSecuredConnection = true;
                }
                if (ignoreCertificateErrors)
                {
                    ServicePointManager.ServerCertificateValidationCallback += new System.Net.Security.RemoteCertificateValidationCallback(Managers.ConfigurationManager.RemoteCertificateValidate);
                }
                using (ChannelFactory<Agility.Sdk.Model.Interfaces.Services.IServerService> factoryObject = Managers.ConfigurationManager.CreateSdkWorkerServiceChannelFactory(coreServicesLocation, isSecuredConnection))
                {
                    // Makes the same request as the Integration Server loader, but through the SDK
                    // service contract, with the assembly version taken from FileAccessor and 1 as
                    // the last argument.
                    Agility.Sdk.Model.Tenants.PendingUpgradeConfiguration pendingUpgradeConfiguration = factoryObject.CreateChannel().GetPendingUpgradeConfiguration(SessionIdTD, DalsaTix.Common.Utilities.FileAccessor.GetAssemblyVersion(), 1);

                    // The field-by-field copy matches the other loader, so both product paths feed
                    // GetFileNameForProduct in the same way.
                    if (pendingUpgradeConfiguration != null)
                    {
                        DataModel.UpgradeConfiguration.SetupPath = pendingUpgradeConfiguration.AutoUpgradeConfiguration.SetupPath;
                        DataModel.UpgradeConfiguration.SetupFileName = pendingUpgradeConfiguration.SetupFileName;
                        DataModel.UpgradeConfiguration.IsUpgradeRequired = pendingUpgradeConfiguration.IsUpgradeRequired;
                        DataModel.UpgradeConfiguration.UserName = pendingUpgradeConfiguration.AutoUpgradeConfiguration.UserName;
                        DataModel.UpgradeConfiguration.Password = pendingUpgradeConfiguration.AutoUpgradeConfiguration.Password;
                        DataModel.UpgradeConfiguration.IsSecuredConnection = pendingUpgradeConfiguration.AutoUpgradeConfiguration.IsSecuredConnection;
                        DataModel.UpgradeConfiguration.AvailableVersion = pendingUpgradeConfiguration.AvailableVersion;
                        DataModel.UpgradeConfiguration.ProductVersion = pendingUpgradeConfiguration.ProductVersion;
                    }
                }

                GetFileNameForProduct();
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error getting Pending upgrade details : " + ex.ToString(), LogCategory.Error);
                ValidationManager.RaiseError(string.Format(System.Globalization.CultureInfo.InvariantCulture, ResourceHelper.GetText(Constants.ResourceFileName, "ERROR_GETTING_UPGRADE_CONFIGURATION"), ex.Message));
                throw;
            }
        }
    }
}
