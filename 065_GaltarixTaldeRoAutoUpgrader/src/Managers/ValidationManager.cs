/*
 * Checks the upgrade inputs held in UpgradeConfiguration and ConfigurationData and reports each
 * failure through RaiseError. In interactive mode RaiseError shows a message box and ends the
 * process with exit code 0 once OK is clicked. In silent mode it writes to the silent error log
 * and returns, so the caller keeps running. ValidateData brackets its four checks with progress
 * updates at 10 and 20.
 */
using Galtarix.TaldeRo.AutoUpgrader.DataModel;
using Galtarix.TaldeRo.AutoUpgrader.Upgrade;
using System.Windows.Forms;

namespace Galtarix.TaldeRo.AutoUpgrader.Managers
{
    /// <summary>
    /// Validation manager
    /// Manages event and data validation
    /// </summary>
    public static class ValidationManager
    {
        /// <summary>
        /// Validates data fields, produces error message with appropriate messages
        /// </summary>
        public static void ValidateData(IUpgradeProcess upgradeProcess)
        {
            // Progress is reported at 10 before any check runs.
            ProgressBarManager.UpdateProgressBar(
                ConfigurationData.UtilityMode,
                Constants.PERFORMING_VALIDATIONS,
                10,
                upgradeProcess.InvokingPanel,
                true);

            // Order matters in interactive mode, because the first failing check ends the process.
            // For example, if no upgrade is required and the setup path is empty, only the
            // COMPATIBLE_VERSIONS message appears. In silent mode every failing check logs its own
            // entry.
            CheckIsUpgradeRequired();
            CheckSetUpPathEmpty();
            CheckUserNameEmpty();
            CheckPasswordEmpty();

            // In interactive mode this is reached only if every check passed; in silent mode it is
            // reached even after errors were logged.
            ProgressBarManager.UpdateProgressBar(
                ConfigurationData.UtilityMode,
                Constants.VALIDATION_PERFORMED,
                20,
                upgradeProcess.InvokingPanel,
                true);
        }

        /// <summary>
        /// Raise error if the utility used in interactive mode.
        /// </summary>
        /// <param name="message">Error message</param>
        public static void RaiseError(string message)
        {
            // Only Interactive shows a dialog; any other mode falls through to the log file.
            if (ConfigurationData.UtilityMode == DataModel.Constants.UtilityMode.Interactive)
            {
                if (DialogResult.OK == MessageBox.Show(
                    message,
                    ResourceHelper.GetText(DataModel.Constants.ResourceFileName, DataModel.Constants.TaldeRoCaption),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation))
                {
                    // Environment.Exit ends the process here, so the caller never regains control
                    // after an interactive error.
                    System.Environment.Exit(0);
                }
            }
            else
            {
                // The message is formatted by LogManager.RaiseError with an empty second argument.
                // It is then written under the localized silent-log heading to
                // TungstenAutoUpgradeSilentLog.txt.
                LogManager.LoggingSilentModeErrors(LogManager.RaiseError(message, string.Empty),
                    ResourceHelper.GetText(Constants.ResourceFileName, Constants.SILENT_AUTO_UPGRADE_LOG),
                    DataModel.Constants.AutoUpgradeSilentErrorLog);
            }

        }

        public static void SilentConfigPathEmpty()
        {
            // A silent config path is required only for Integration Server and not for a hotfix,
            // so Transformation Designer or hotfix runs pass with an empty path.
            if (ConfigurationData.ProductType == DataModel.Constants.ProductType.IntegrationServer &&
                string.IsNullOrEmpty(ConfigurationData.SilentConfigPath) && !ConfigurationData.IsHotfix)
            {
                RaiseError(ResourceHelper.GetText(Constants.ResourceFileName, Constants.SILENTCONFIG_PATH_EMPTY));
            }
        }

        public static void RaiseErrorIfTDSilentUpgrade()
        {
            // Raises the error unconditionally; the caller decides when a Transformation Designer
            // silent upgrade applies.
            RaiseError(ResourceHelper.GetText(Constants.ResourceFileName, Constants.TD_SILENT_ERROR));

        }
        public static void RaiseErrorForParameters()
        {
            // Also unconditional; the caller decides when the parameters are invalid.
            RaiseError(ResourceHelper.GetText(Constants.ResourceFileName, Constants.PARAMETERS_ERROR));
        }
        /// <summary>
        /// Checks if upgrade is required
        /// </summary>
        private static void CheckIsUpgradeRequired()
        {
            if (!UpgradeConfiguration.IsUpgradeRequired)
            {
                RaiseError(ResourceHelper.GetText(Constants.ResourceFileName, Constants.COMPATIBLE_VERSIONS));
            }
        }

        /// <summary>
        /// Check if setup path is empty or not.
        /// </summary>
        private static void CheckSetUpPathEmpty()
        {
            // IsNullOrEmpty does not reject whitespace, so a path of spaces passes this check.
            if (string.IsNullOrEmpty(UpgradeConfiguration.SetupPath))
            {
                RaiseError(ResourceHelper.GetText(Constants.ResourceFileName, Constants.SETUP_PATH_EMPTY));
            }
        }

        /// <summary>
        /// Check if username is empty or not.
        /// </summary>
        private static void CheckUserNameEmpty()
        {
            if (string.IsNullOrEmpty(UpgradeConfiguration.UserName))
            {
                RaiseError(ResourceHelper.GetText(Constants.ResourceFileName, Constants.USERNAME_EMPTY));
            }
        }

        /// <summary>
        /// Check if password is empty or not.
        /// </summary>
        private static void CheckPasswordEmpty()
        {

            if (string.IsNullOrEmpty(UpgradeConfiguration.Password))
            {
                // The resource key is a literal here rather than a member of Constants.
                RaiseError(ResourceHelper.GetText(Constants.ResourceFileName, "PASSWORD_EMPTY"));
            }
        }
    }
}
