/*
 * Drives startup of the upgrader from the command line. CheckAndProcessParameters sets the product
 * type from the first argument, then uses the remaining arguments to set the utility mode, the
 * Transformation Designer tenant data or the silent config path, all in the shared
 * ConfigurationData. Callers then either show the interactive window with LaunchInstallUI or run
 * the silent upgrade through ProcessForNonInteractiveMode. SilentInstall both reports and records
 * silent mode, so calling it changes ConfigurationData.UtilityMode.
 */
namespace Galtarix.TaldeRo.AutoUpgrader.Managers
{
    using System;
    using System.Linq;
    using System.Windows.Forms;

    using DalsaTix.Common.Logging;
    using Galtarix.TaldeRo.Install;

    using DataModel;
    using Upgrade;
    using Constants = DataModel.Constants;

    /// <summary>
    /// UILauncher manager to launch UI
    /// </summary>
    public static class UILauncher
    {
        /// <summary>
        /// This method is used to start the installer..
        /// </summary>
        public static void LaunchInstallUI()
        {
            try
            {
                // The splash screen is shown, painted by DoEvents, then closed at once, before the
                // main window opens.
                SplashScreen spalshScreen = new SplashScreen();
                spalshScreen.ShowInTaskbar = false;
                spalshScreen.Show();
                Application.DoEvents();
                spalshScreen.Close();
                // Interactive mode must be set before the form runs, since ProgressBarManager
                // updates the panel only in that mode.
                ConfigurationData.UtilityMode = Constants.UtilityMode.Interactive;
                AutoUpgrader mainForm = new AutoUpgrader();
                mainForm.ShowDialog();
            }
            catch (System.Runtime.InteropServices.SEHException)
            {
                // An SEHException ends the launch without logging; Application.Exit in finally
                // still runs.
                return;
            }
            catch (Exception ex)
            {
                Logger.LogMessage(Strings.FATAL_ERROR + " " + ex.ToString(), LogCategory.Error);
            }
            finally
            {
                Application.Exit();
            }
        }

        /// <summary>
        /// This method returns true if installation is silent..
        /// </summary>
        /// <param name="parameters">Parametes from command line</param>
        /// <returns>Bool value returns</returns>
        public static bool SilentInstall(string[] parameters)
        {
            if (parameters.Length > 0)
            {
                foreach (string p in parameters)
                {
                    // Arguments are compared without case, so /silent also matches; the first
                    // match sets Silent mode and returns.
                    if (p.ToUpperInvariant() == "/SILENT")
                    {
                        ConfigurationData.UtilityMode = Constants.UtilityMode.Silent;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Process upgrade for non-interactive mode
        /// </summary>
        public static void ProcessForNonInteractiveMode()
        {
            IUpgradeProcess upgradeProcess = new UpgradeProcess();
            upgradeProcess.SilentUpgradeProcess();
        }

        /// <summary>
        /// Check and process parameters passed from windows' command prompt
        /// </summary>
        /// <param name="parameters">parameters passed from windows' command prompt</param>
        public static void CheckAndProcessParameters(string[] parameters)
        {
            if (parameters.Length > 0)
            {
                // Product detection is a case-sensitive substring test on the first argument only.
                // A first argument naming neither product leaves ProductType as it was, while no
                // arguments at all select IntegrationServer.
                if (parameters[0].Contains("TransformationDesigner"))
                {
                    ConfigurationData.ProductType = Constants.ProductType.TransformationDesigner;
                }
                else
                {
                    if (parameters[0].Contains("IntegrationServer"))
                        {
                        ConfigurationData.ProductType = Constants.ProductType.IntegrationServer;
                    }
                }
            }
            else
            {
                ConfigurationData.ProductType = Constants.ProductType.IntegrationServer;
            }

            AssignParametersToConfigurationData(parameters);
        }

        /// <summary>
        /// Assign parameters to configuration data
        /// </summary>
        /// <param name="parameters">parameters</param>
        private static void AssignParametersToConfigurationData(string[] parameters)
        {
            switch (ConfigurationData.ProductType)
            {
                case Constants.ProductType.IntegrationServer:
                    // For Integration Server, two arguments mean the product and /SILENT, and
                    // three arguments add a silent config path as the third. With any other count,
                    // a /SILENT anywhere in the list leads to RaiseErrorForParameters.
                    if (parameters.Length == 2)
                    {
                        if (!string.IsNullOrEmpty(parameters[1]) && parameters[1].ToUpperInvariant() == "/SILENT")
                        {
                            ConfigurationData.UtilityMode = Constants.UtilityMode.Silent;
                        }
                    }
                    else if (parameters.Length == 3)
                    {
                        if (!string.IsNullOrEmpty(parameters[1]) && parameters[1].ToUpperInvariant() == "/SILENT")
                        {
                            ConfigurationData.UtilityMode = Constants.UtilityMode.Silent;
                        }

                        if (!string.IsNullOrEmpty(parameters[2]))
                        {
                            ConfigurationData.SilentConfigPath = parameters[2];
                        }
                    }
                    else if (SilentInstall(parameters))
                    {
                        ValidationManager.RaiseErrorForParameters();
                    }

                    break;
                case Constants.ProductType.TransformationDesigner:
                    // Silent mode is not accepted for the Transformation Designer; SilentInstall
                    // has already set the mode to Silent before the error call.
                    if (SilentInstall(parameters))
                    {
                        ValidationManager.RaiseErrorIfTDSilentUpgrade();
                    }

                    // Exactly three arguments are expected: the product name, the tenant URL and
                    // the session id, which are stored in ConfigurationData; any other count leads
                    // to RaiseErrorForParameters.
                    if (parameters.Length == 3)
                    {
                        if (!string.IsNullOrEmpty(parameters[1]))
                        {
                            ConfigurationData.TenantUrlOfTD = parameters[1];
                        }

                        if (!string.IsNullOrEmpty(parameters[2]))
                        {
                            ConfigurationData.SessionIdOfTD = parameters[2];
                        }
                    }
                    else
                    {
                        ValidationManager.RaiseErrorForParameters();
                    }

                    break;
            }
        }
    }
}
