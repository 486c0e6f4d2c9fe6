/*
 * Runs one upgrade from start to finish on the settings already loaded into the static
 * ConfigurationData and UpgradeConfiguration. It validates them, downloads the setup, extracts it,
 * launches the product's installer with arguments chosen by mode and hotfix flag, then removes the
 * downloaded file. Progress text goes to an optional AutoUpgrader panel; with no panel set,
 * progress calls do nothing. SilentUpgradeProcess wraps a run for non-interactive use: it writes a
 * log on success and exits the process with code 2 on any failure.
 */
using Galtarix.TaldeRo.AutoUpgrader.DataModel;
using Galtarix.TaldeRo.AutoUpgrader.Managers;
using System;
using System.Globalization;
using System.IO;

namespace Galtarix.TaldeRo.AutoUpgrader.Upgrade
{
    public class UpgradeProcess : IUpgradeProcess
    {
        #region Constructor
        public UpgradeProcess()
        {
        }
        #endregion

        #region Private Properities
        /// <summary>
        /// Backs both SetInvokingPanel and the public InvokingPanel property; it stays null unless
        /// one of them is called.
        /// </summary>
        private AutoUpgrader invokingPanel { get; set; }
        #endregion

        #region Public Methods

        public void SetInvokingPanel(AutoUpgrader invokePanel)
        {
            invokingPanel = invokePanel;
        }

        /// <summary>
        /// Display progress
        /// </summary>
        /// <param name="progressText">Progress text</param>
        public void SetProgress(string progressText)
        {
            // With no panel, as in the silent run below, progress text is dropped.
            if (invokingPanel != null)
            {
                invokingPanel.SetProgressText(progressText);
            }
        }

        public AutoUpgrader InvokingPanel { get => invokingPanel; set => invokingPanel = value; }


        /// <summary>
        /// Method for running autoupgrader
        /// </summary>
        /// <param name="installLog">The install log to fill</param>
        public void RunAutoUpgrade(LoggingEntity installLog)
        {
            // Validating data obtained from CoreWorkerService webservice
            ValidationManager.ValidateData(this);

            // Download setup from the TAS Configuration screen URL provided by the user.
            FileTransferManager.TranferSetUpFile(installLog, this);

            // Extract setup
            switch (ConfigurationData.ProductType)
            {
                case Constants.ProductType.IntegrationServer:
                    {
                        ExtractionManager.ExtractInstallationMedia(installLog, this);

                        // Interactive runs pass only the upgrade keyword. Silent runs add /SILENT,
                        // and a silent hotfix replaces the keyword with /HOTFIX.
                        string argument = "IntegrationServerUpgrade";
                        if (ConfigurationData.UtilityMode == Constants.UtilityMode.Silent)
                        {
                            if (!ConfigurationData.IsHotfix)
                            {
                                // With overwrite set to false, File.Copy throws if
                                // SilentInstallConfig.xml is already in the extracted folder, and
                                // that exception ends the run.
                                File.Copy(ConfigurationData.SilentConfigPath, ConfigurationData.TargetDirectory + "\\IntegrationServerInstall\\SilentInstallConfig.xml", false);
                                argument = "/SILENT IntegrationServerUpgrade";
                            }
                            else
                            {
                                argument = "/SILENT /HOTFIX";
                            }
                        }

                        ConfigurationManager.RunSetupFile(UpgradeConfiguration.SetupFileName, argument, ConfigurationData.TargetDirectory + "\\IntegrationServerInstall\\", false);
                        break;
                    }
                case Constants.ProductType.TransformationDesigner:
                    {
                        ExtractionManager.ExtractTransformationInstallationMedia(installLog, this);
                        // A full upgrade runs the installer with a fixed name from the extracted
                        // designer folder.
                        if (!ConfigurationData.IsHotfix)
                            ConfigurationManager.RunSetupFile("TransformationDesigner Installer.exe", string.Empty, ConfigurationData.TargetDirectory + "\\Tungsten TaldeRo Transformation Designer\\", false);
                        else
                        {
                            var version = UpgradeConfiguration.AvailableVersion.Split('.');
                            ConfigurationManager.RunSetupFile(string.Format(CultureInfo.CurrentCulture, Constants.TransformationDesignerPatchExe, version[0] + string.Empty + version[1]), string.Empty, ConfigurationData.TargetDirectory + string.Format(CultureInfo.CurrentCulture, "\\Tungsten TaldeRo Transformation Designer Patch {0}\\", UpgradeConfiguration.AvailableVersion), false);
                        }
                        break;
                    }
            }

            //Checking if the file to be cleaned exists or not
            if (File.Exists(ConfigurationData.TargetFilePath))
            {
                // Only an IOException is ignored, so a file still held by a running setup stays on
                // disk; other delete errors propagate to the caller.
                try
                {
                    File.Delete(ConfigurationData.TargetFilePath);
                }
                catch (System.IO.IOException)
                {
                    // The iostream exception is expected if process is still running
                }
            }
        }

        /// <summary>
        /// Run silent upgrade process in a separate thread.
        /// </summary>
        public void SilentUpgradeProcess()
        {
            LoggingEntity installLog = new LoggingEntity();
            string logFileName = "TungstenAutoUpgradeSilentLog.txt";
            // A fresh instance with no panel runs the upgrade rather than this one, so its
            // progress text is not shown.
            UpgradeProcess autoUpgrader = new UpgradeProcess();
            try
            {
                // Execute autoupgrade for silent mode.
                autoUpgrader.RunAutoUpgrade(installLog);
                LogManager.LoggingSilentModeErrors(installLog, ResourceHelper.GetText(Constants.ResourceFileName, "SILENT_INSTALL_LOG"), logFileName);
            }
            catch (Exception ex)
            {
                LogManager.AddEventLog(ResourceHelper.GetText(Constants.ResourceFileName, "ERROR_CONFIG_SILENT_INSTALL"), string.Empty, logFileName);
                DalsaTix.Common.Logging.Logger.LogMessage("Error configuring silent install, setup will now exit. :: " + ex.ToString(), DalsaTix.Common.Logging.LogCategory.Error);
                // Any failure during the run ends the whole process with exit code 2, after the
                // event log entry and the error log line are written.
                Environment.Exit(2);
            }
        }

        #endregion
    }
}
