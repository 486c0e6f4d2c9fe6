/*
 * Drives the Tenant Management web application's install, upgrade and removal steps: it copies web
 * files and database scripts, creates or removes the application and its pool, deletes the
 * folders, and edits the application's Web.config. Each public method first moves the progress
 * display through the shared InstallHelper, then does one step through FileManager, WebManager or
 * InstallCommon. It records a localized success or failure message in the supplied LoggingEntity
 * and sets ErrorsOccurred on failure rather than letting the error escape. All steps read the
 * ConfigurationEntity given to the constructor, and the caller chooses which steps run and in what
 * order.
 */
using DalsaTix.Common;
using Galtarix.TaldeRo.Install.Common;
using Galtarix.TaldeRo.Install.HelperClasses;
using System;
using System.Globalization;
using System.Windows.Forms;
using static Galtarix.TaldeRo.Install.Common.AgilityConstants;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// Holds no state beyond the constructor arguments, so one instance can serve several steps of
    /// a run.
    /// </summary>
    public class TenantManagementInstallHelper
    {
        /// <summary>
        /// Shared install settings; InstallDirectory and EmailConfig are read from it, and each
        /// FileManager and WebManager the methods create is built from it.
        /// </summary>
        private ConfigurationEntity installData;
        /// <summary>
        /// Used only to update the progress display; built once in the constructor.
        /// </summary>
        private InstallHelper installHelper;
        private IInstaller installer;

        public TenantManagementInstallHelper(ConfigurationEntity installData, IInstaller installer)
        {
            this.installData = installData;
            this.installer = installer;
            // Built from the same configuration and installer as the FileManager instances, so
            // progress and file work report through one installer.
            this.installHelper = new InstallHelper(installData, installer);
        }

        /// <summary>
        /// Copy the Tenant Management application files.
        /// </summary>
        public void CopyTenantManagementWebFiles(LoggingEntity installLog, short progressValue)
        {
            // This copy step and the script copy are the only methods that check for a null log;
            // with null they do nothing at all, not even the progress update.
            if (installLog != null)
            {
                this.installHelper.UpdateProgressBar("PROGRESS_SERVER_FILES_COPY_TXT", progressValue, true);
                FileManager objFile = new FileManager(this.installData, this.installer);
                // The result is read as an error flag: false is logged as success and true as a
                // fatal copy error. DeleteTenantManagementFolders below uses the opposite
                // convention.
                if (!objFile.CopyTenantManagementWebFiles(Application.StartupPath))
                {
                    installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "COPY_SERVERFILES_SUCCESS"));
                }
                else
                {
                    installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "FATAL_FILECOPY_ERROR"));
                    installLog.ErrorsOccurred = true;
                }
            }
        }

        /// <summary>
        /// Copy the Tenant Management database scripts.
        /// </summary>
        public void CopyTenantManagementDatabaseScripts(LoggingEntity installLog, short progressValue)
        {
            if (installLog != null)
            {
                // Shows the same progress text as the web file copy, so the two copy steps look
                // alike to the user.
                this.installHelper.UpdateProgressBar("PROGRESS_SERVER_FILES_COPY_TXT", progressValue, true);
                FileManager objFile = new FileManager(this.installData, this.installer);
                // Failure here is detected by any exception instead of a return value, and it is
                // logged with the same fatal copy message as the web file copy.
                try
                {
                    objFile.CopyTenantManagementDatabaseScripts(Application.StartupPath);
                    installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "COPY_DBFILES_SUCCESS"));
                }
                catch (Exception)
                {
                    installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "FATAL_FILECOPY_ERROR"));
                    installLog.ErrorsOccurred = true;
                }
            }
        }

        /// <summary>
        /// create the Tenant Management application pool and the applications
        /// </summary>
        public void CreateTenantManagementWebApplication(LoggingEntity installLog, short progressValue, string appPoolName)
        {
            this.installHelper.UpdateProgressBar("PROGRESS_APPPOOL_TEXT", progressValue, true);
            // Plain string concatenation with no separator added, so the folder constant and
            // InstallDirectory must already fit together as a path.
            string tempDir = this.installData.InstallDirectory.ToString() + Constants.TenantManagementWebFolder;
            WebManager webManager = new WebManager(this.installData);
            // The bare catch turns any failure into the INSTALL_TENANT_APP_FAIL message and the
            // error flag; the exception itself is not logged.
            try
            {
                webManager.InstallServerApplication(tempDir, Constants.TenantManagementWebShareAliasName, appPoolName);
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "INSTALL_TENANT_APP_SUCCESS"));
            }
            catch
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "INSTALL_TENANT_APP_FAIL"));
                installLog.ErrorsOccurred = true;
            }
        }

        /// <summary>
        /// deletes the virtual directories and appool created for Tenant Management application.
        /// </summary>
        public void RemoveTenantManagementWebApplication(LoggingEntity installLog, short progressValue, InstallAction mode, bool updateProgress)
        {
            // The caller decides through updateProgress whether the display moves, so this step
            // can run quietly.
            this.installHelper.UpdateProgressBar("PROGRESS_UNINSTALL_WEBAPP_TEXT", progressValue, updateProgress);
            WebManager webManager = new WebManager(this.installData);
            try
            {
                // Only Upgrade keeps the pool; every other InstallAction value deletes it along
                // with the application. The pool name is the fixed constant, not the appPoolName
                // that was passed to CreateTenantManagementWebApplication.
                if (mode == InstallAction.Upgrade)
                {
                    // Don't delete application pool since we need it for upgrade functionality.
                    webManager.UninstallServerApplication(Constants.TenantManagementWebShareAliasName, Galtarix.TaldeRo.Install.Common.AgilityConstants.TenantManagementApplicationPoolName, deleteApplicationPool: false);
                }
                else
                {
                    webManager.UninstallServerApplication(Constants.TenantManagementWebShareAliasName, Galtarix.TaldeRo.Install.Common.AgilityConstants.TenantManagementApplicationPoolName, deleteApplicationPool: true);
                }
                // Reached only when the uninstall call did not throw.
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "UNINSTALL_APP_SUCCESS"));
            }
            catch
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "UNINSTALL_APP_FAIL"));
                installLog.ErrorsOccurred = true;
            }
        }

        /// <summary>
        /// Delete the folders created for Tenant Management application.
        /// </summary>
        public void DeleteTenantManagementFiles(LoggingEntity installLog, bool updateProgress)
        {
            // The progress value is fixed at 80 here instead of being passed in like the other
            // steps.
            this.installHelper.UpdateProgressBar("PROGRESS_UNINSTALL_WEBAPP_TEXT", 80, updateProgress);
            FileManager objFile = new FileManager(this.installData, this.installer);
            // Here true means the folders were removed and false means failure.
            if (!objFile.DeleteTenantManagementFolders())
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "ERROR_REMOVE_INSTALLFOLDER"));
                installLog.ErrorsOccurred = true;
            }
            else
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "REMOVE_INSTALLFOLDER_SUCCESS"));
            }
        }

        /// <summary>
        /// Updates Web.config file for Tenant Management Application based on the user input
        /// </summary>
        public void UpdateTenantManagementWebConfig(LoggingEntity installLog, short progressValue)
        {
            this.installHelper.UpdateProgressBar("PROGRESS_UPDATEWEBCNFG_TEXT", progressValue, true);
            // Unlike the SSL and anonymous steps, this passes the folder-relative Web.config path
            // together with installData instead of a path prefixed with InstallDirectory.
            if (!InstallCommon.UpdateServicesAppConfig(this.installData, Constants.TenantManagementWebFolder + Constants.WebConfigFile, true))
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "UPDATE_WEBCFG_FAIL"));
                installLog.ErrorsOccurred = true;
            }
            else
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "UPDATE_WEBCFG_SUCCESS"));
            }
        }

        /// <summary>
        /// Rewrites the application's Web.config through InstallCommon for HTTPS use, with
        /// installData supplying the settings, and logs the outcome.
        /// </summary>
        public void UpdateSSLSettings(LoggingEntity installLog, short progressValue)
        {
            this.installHelper.UpdateProgressBar("PROGRESS_UPDATE_SSL_SETTINGS", progressValue, true);

            // The full path is the install directory, then the Tenant Management folder, then the
            // Web.config name, joined with no separator added.
            var webConfigPath = this.installData.InstallDirectory + Constants.TenantManagementWebFolder + Constants.WebConfigFile;

            if (!InstallCommon.UpdateWebConfigUsingHttps(this.installData, webConfigPath))
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "UPDATE_SSL_FAIL"));
                installLog.ErrorsOccurred = true;
            }
            else
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "UPDATE_SSL_SUCCESS"));
            }
        }

        /// <summary>
        /// Switches the application's Web.config to anonymous access. Only the path is passed, with
        /// no installData, and the step reuses the Web.config progress text.
        /// </summary>
        public void UpdateConfigtoAnonymous(LoggingEntity installLog, short progressValue)
        {
            var configPath = this.installData.InstallDirectory +  Constants.TenantManagementWebFolder+ Constants.WebConfigFile;

            this.installHelper.UpdateProgressBar("PROGRESS_UPDATEWEBCNFG_TEXT", progressValue, true);
            if (!InstallCommon.UpdateWebConfigForAnonymous(configPath))
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "UPDATE_ANONYMOUS_FAIL"));
                installLog.ErrorsOccurred = true;
            }
            else
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "UPDATE_ANONYMOUS_SUCCESS"));
            }
        }
        /// <summary>
        /// Normalizes the email settings in installData, then writes twelve appSettings entries
        /// into the Tenant Management Web.config and reports one combined result.
        /// </summary>
        public void UpdateEmailConfigurationInfomation(LoggingEntity installLog, short progressValue)
        {
            this.installHelper.UpdateProgressBar("PROGRESS_UPDATEAPPSETTINGS_TEXT", progressValue, true);

            // Becomes true only when all twelve writes succeed.
            bool blnConfigFileSuccess = false;
            bool blnHostNameSuccess;
            bool blnUserNameSuccess;
            bool blnPasswordSuccess;
            bool blnEnableSSLSuccess;
            bool blnInternationalCharSuccess;
            bool blnfromAddressSuccess;
            bool blnBccListSuccess;
            bool blnAuthModeSuccess;
            bool blnOAuthClientIdSuccess;
            bool blnOAuthClientSecretSuccess;
            bool blnOAuthTokenUrlSuccess;
            bool blnOAuthScopeSuccess;
            var config = this.installData.EmailConfig;

            // Null flags become false because Convert.ToString turns a null into an empty string;
            // this way the setting is always written as "false".
            config.EnableSSL = config.EnableSSL ?? false;
            config.InternationalCharacterSupport = config.InternationalCharacterSupport ?? false;

            // A missing or empty mode defaults to Basic, so the comparisons below always have a
            // value.
            if (string.IsNullOrEmpty(config.AuthenticationMode))
            {
                config.AuthenticationMode = EmailAuthenticationMode.Basic.ToString();
            }

            var normalizedAuthMode = (config.AuthenticationMode ?? string.Empty).Trim().ToUpperInvariant();
            var oauthMode = EmailAuthenticationMode.OAuth.ToString().ToUpperInvariant();
            var basicMode = EmailAuthenticationMode.Basic.ToString().ToUpperInvariant();

            // In OAuth mode the password is blanked, so the SendMailPassword setting is written
            // empty.
            if (normalizedAuthMode == oauthMode)
            {
                config.Password = string.Empty;
            }

            // In Basic mode the four OAuth values are blanked. A mode that matches neither keeps
            // every value as given.
            if (normalizedAuthMode == basicMode)
            {
                config.OAuthAccessTokenUrl = string.Empty;
                config.OAuthClientId = string.Empty;
                config.OAuthClientSecret = string.Empty;
                config.OAuthScope = string.Empty;
            }

            // Host and port share one setting joined by a colon; for example, host "mail" and port
            // 25 give "mail:25", and an empty port gives "mail:".
            blnHostNameSuccess = InstallCommon.UpdateAppSettings(this.installData.InstallDirectory + Constants.TenantManagementWebFolder + Constants.WebConfigFile, Constants.SendMailServer, config.HostName + ":" + config.PortNumber);
            blnUserNameSuccess = InstallCommon.UpdateAppSettings(this.installData.InstallDirectory + Constants.TenantManagementWebFolder + Constants.WebConfigFile, Constants.SendMailUserName, config.UserName);
            blnPasswordSuccess = InstallCommon.UpdateAppSettings(this.installData.InstallDirectory + Constants.TenantManagementWebFolder + Constants.WebConfigFile, Constants.SendMailPassword, config.Password);
            // With the invariant culture the flag becomes "True" or "False", and it is lowercased
            // to "true" or "false".
            blnEnableSSLSuccess = InstallCommon.UpdateAppSettings(this.installData.InstallDirectory + Constants.TenantManagementWebFolder + Constants.WebConfigFile, Constants.SendMailEnableSsl, Convert.ToString(config.EnableSSL, CultureInfo.InvariantCulture).ToLower());
            blnInternationalCharSuccess = InstallCommon.UpdateAppSettings(this.installData.InstallDirectory + Constants.TenantManagementWebFolder + Constants.WebConfigFile, Constants.SendMailInternationalCharactersSupport, Convert.ToString(config.InternationalCharacterSupport, CultureInfo.InvariantCulture).ToLower());
            blnfromAddressSuccess = InstallCommon.UpdateAppSettings(this.installData.InstallDirectory + Constants.TenantManagementWebFolder + Constants.WebConfigFile, Constants.SendMailFromAddress, config.FromAddress);
            blnBccListSuccess = InstallCommon.UpdateAppSettings(this.installData.InstallDirectory + Constants.TenantManagementWebFolder + Constants.WebConfigFile, Constants.SendMailBccList, config.BccAddress);
            // These five keys are string literals, while the earlier keys come from Constants;
            // renaming one means changing it here.
            blnAuthModeSuccess = InstallCommon.UpdateAppSettings(this.installData.InstallDirectory + Constants.TenantManagementWebFolder + Constants.WebConfigFile, "SendMailAuthenticationMode", config.AuthenticationMode);
            blnOAuthClientIdSuccess = InstallCommon.UpdateAppSettings(this.installData.InstallDirectory + Constants.TenantManagementWebFolder + Constants.WebConfigFile, "SendMailOAuthClientId", config.OAuthClientId);
            blnOAuthClientSecretSuccess = InstallCommon.UpdateAppSettings(this.installData.InstallDirectory + Constants.TenantManagementWebFolder + Constants.WebConfigFile, "SendMailOAuthClientSecret", config.OAuthClientSecret);
            blnOAuthTokenUrlSuccess = InstallCommon.UpdateAppSettings(this.installData.InstallDirectory + Constants.TenantManagementWebFolder + Constants.WebConfigFile, "SendMailOAuthAccessTokenUrl", config.OAuthAccessTokenUrl);
            blnOAuthScopeSuccess = InstallCommon.UpdateAppSettings(this.installData.InstallDirectory + Constants.TenantManagementWebFolder + Constants.WebConfigFile, "SendMailOAuthScope", config.OAuthScope);
            // Every write has already been tried before this check, so one failing key does not
            // stop the others. The log gets one message that does not name the failing key.
            if (blnHostNameSuccess & blnUserNameSuccess & blnPasswordSuccess & blnEnableSSLSuccess & blnInternationalCharSuccess & blnfromAddressSuccess & blnBccListSuccess & blnAuthModeSuccess & blnOAuthClientIdSuccess & blnOAuthClientSecretSuccess & blnOAuthTokenUrlSuccess & blnOAuthScopeSuccess)
            {
                blnConfigFileSuccess = true;
            }

            if (blnConfigFileSuccess)
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "UPDATE_EMAIL_APPSETTINGS_SUCCESS"));
            }
            else
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "UPDATE_EMAIL_APPSETTINGS_FAIL"));
                installLog.ErrorsOccurred = true;
            }
        }


    }
}
