namespace Galtarix.TaldeRo.Install
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using DalsaTix.Common;
    using DalsaTix.Common.Logging;
    using Galtarix.TaldeRo.Install.Common;

    /// <summary>
    /// Common class to be used by both graphical and command line install
    /// </summary>
    public static class LaunchUICommon
    {
        /// <summary>
        /// Checks the silent uninstall/ partial uninstall mode passed
        /// </summary>
        /// <param name="parameters">install parameters</param>
        /// <returns>uninstall type</returns>
        public static string Uninstall(string[] parameters)
        {
            // Switch matching is case-insensitive. The first /U or /PU found wins and is returned
            // in upper case; with none, the result is empty.
            if (parameters != null && parameters.Length > 0)
            {
                foreach (string parameter in parameters)
                {
                    if (parameter.ToUpperInvariant() == "/U" || parameter.ToUpperInvariant() == "/PU")
                    {
                        return parameter.ToUpperInvariant();
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Checks whether the install mode is Silent or not.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>True if silent mode else false.</returns>
        public static bool SilentInstall(string[] parameters)
        {
            if (parameters != null && parameters.Length > 0)
            {
                foreach (string parameter in parameters)
                {
                    if (parameter.ToUpperInvariant() == AgilityConstants.SilentInstallParameter)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Launch Install UI
        /// </summary>
        /// <param name="installData">Install Data Entity</param>
        public static void LaunchInstallUI(ConfigurationEntity installData = null
            )
        {
            try
            {
                // The splash is shown and closed straight away. DoEvents lets it paint once before
                // the long setup steps run.
                SplashScreen frmSplash = new SplashScreen { ShowInTaskbar = false };
                frmSplash.Show();
                Application.DoEvents();
                frmSplash.Close();

                ConfigurationManager configManager = new ConfigurationManager();
                LoggingEntity messages = new LoggingEntity();
                // The VC runtime is installed before the main dialog opens, for both install and
                // upgrade.
                InstallCommon.InstallVCRuntime();

                if (installData == null)
                {
                    installData = new ConfigurationEntity();
                }

                var mainDialog = new MainDialog(configManager.CreateInstallDataDefaultValues(installData), messages);
                mainDialog.ShowDialog();
            }
            catch (SEHException)
            {
                // ignore
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Fatal error Occurred when installing, application will exit: " + ex.ToString(), LogCategory.Error);
                ShowErrorPrompt();
            }
            finally
            {
                // Runs on every path, so the application always exits after the install dialog
                // closes.
                Application.Exit();
            }
        }

        /// <summary>
        /// Launch uninstall UI
        /// </summary>
        public static void LaunchUnInstallUI(ConfigurationEntity installData = null)
        {
            try
            {
                ConfigurationManager configManager = new ConfigurationManager();
                LoggingEntity messages = new LoggingEntity();
                MainDialog mainDialog = new MainDialog(configManager.CreateUninstallAndRepairDefaultValues(installData), messages);
                mainDialog.ShowDialog();
                // Dispose is skipped when ShowDialog throws. Exit is only called on failure here,
                // unlike the install launcher.
                mainDialog.Dispose();
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Fatal error Occurred when uninstalling, application will exit: " + ex.ToString(), LogCategory.Error);
                MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName, "FATAL_ERROR_UNINSTALL"), ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
            }
        }

        /// <summary>
        /// Checks whether it is a hotfix install on silent mode.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>True if hotfix, else false;</returns>
        public static bool SilentHotfix(string[] parameters)
        {
            if (parameters != null && parameters.Length > 0)
            {
                foreach (string parameter in parameters)
                {
                    // Uses the culture-sensitive ToUpper, while SilentHotFix below uses
                    // ToUpperInvariant for the same switch.
                    if (parameter.ToUpper() == "/HOTFIX")
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks whether it is an upgrade on silent mode.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>True if upgrade, else false;</returns>
        public static bool SilentUpgrade(string[] parameters)
        {
            if (parameters != null && parameters.Length > 0)
            {
                foreach (string parameter in parameters)
                {
                    // Substring match, so any argument containing "upgrade" in any case counts,
                    // not only an exact switch.
                    if (parameter.ToUpperInvariant().Contains("UPGRADE"))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks the silent hot fix.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>True if it is a silent Hot Fix else false.</returns>
        public static bool SilentHotFix(string[] parameters)
        {
            if (parameters != null && parameters.Length > 0)
            {
                foreach (string parameter in parameters)
                {
                    if (parameter.ToUpperInvariant() == "/HOTFIX")
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks whether TaldeRo has already been installed on the system
        /// </summary>
        /// <returns>True if installed else false</returns>
        public static bool TaldeRoAlreadyInstalled()
        {
            try
            {
                var uninstallKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Constants.RegistryUninstallKey);

                // A missing uninstall key makes OpenSubKey return null. The resulting exception is
                // caught and reported as not installed.
                var subKeys = uninstallKey.GetSubKeyNames();
                foreach (string subKey in subKeys)
                {
                    // Case-sensitive comparison against the product id.
                    if (subKey == Constants.ProductId)
                    {
                        return true;
                    }
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        public static void LaunchUpgradeUI(ConfigurationEntity installData)
        {
            try
            {
                SplashScreen frmSplash = new SplashScreen { ShowInTaskbar = false };
                frmSplash.Show();
                Application.DoEvents();
                frmSplash.Close();

                ConfigurationManager configManager = new ConfigurationManager();
                LoggingEntity messages = new LoggingEntity();
                InstallCommon.InstallVCRuntime();
                MainDialog mainDialog = new MainDialog(configManager.CreateUpgradeDefaultValues(installData), messages);
                mainDialog.ShowDialog();
                mainDialog.Dispose();
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Fatal error Occurred when installing, application will exit " + ex.ToString(), LogCategory.Error);
                ShowErrorPrompt();
                Application.Exit();
            }
        }

        public static void LaunchHotFixInstallUI(ConfigurationEntity installData)
        {
            try
            {
                ConfigurationManager configManager = new ConfigurationManager();
                LoggingEntity messages = new LoggingEntity();
                MainDialog mainDialog = new MainDialog(configManager.CreateHotFixInstallDefaultValues(installData), messages);

                mainDialog.ShowDialog();
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Fatal error Occurred when installing, application will exit " + ex.ToString(), LogCategory.Error);
                ShowErrorPrompt();
                Application.Exit();
            }
        }

        public static bool HotFixInstall()
        {
            // Any nonzero hotfix or service pack number marks this as a hotfix install.
            if (ProductInfo.HotFixVersion > 0 || ProductInfo.ServicePackVersion > 0)
            {
                return true;
            }

            return false;
        }

        public static bool CanUpgrade()
        {
            const string RegistryUpgradeKey = "SOFTWARE\\KTAInstall";
            const string RegistryUpgradeValue = "UpgradeInstall";
            bool canUpgrade = false;

            try
            {
                var upgradeKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(RegistryUpgradeKey);
                if (upgradeKey != null)
                {
                    var value = upgradeKey.GetValue(RegistryUpgradeValue);
                    // Only a registry value whose text is exactly "1" allows the upgrade. A
                    // missing key or value, or any error, gives false.
                    if (value != null && value.ToString() == "1")
                    {
                        canUpgrade = true;
                    }
                }
            }
            catch
            {
                canUpgrade = false;
            }

            return canUpgrade;
        }

        public static bool TaldeRo55Installed(VersionEntity[] previousVersion)
        {
            if (previousVersion != null)
            {
                foreach (VersionEntity version in previousVersion)
                {
                    // The null check comes after VersionText is read, so a null entry throws
                    // before it is reached.
                    if (version.VersionText.Equals("5.5.0.0", StringComparison.OrdinalIgnoreCase))
                    {
                        if (version != null)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public static bool TaldeRo60Installed(VersionEntity[] previousVersion)
        {
            if (previousVersion != null)
            {
                foreach (VersionEntity version in previousVersion)
                {
                    if (version.VersionText.Equals("6.0.0.0", StringComparison.OrdinalIgnoreCase))
                    {
                        if (version != null)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public static bool TaldeRo701Installed(VersionEntity[] previousVersion)
        {
            if (previousVersion != null)
            {
                foreach (VersionEntity version in previousVersion)
                {
                    if (version.VersionText.Equals("7.0.1.0", StringComparison.OrdinalIgnoreCase))
                    {
                        if (version != null)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        private static void ShowErrorPrompt()
        {
            MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName, "FATAL_ERROR"), ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
