/*
 * Sets up and starts the multi-tenancy server installer, then picks which wizard to show. Main
 * turns on keyboard cues and visual styles, sets the error log file, and loads product info from
 * the startup folder. It then asks InstallManager for a VersionInformation and chooses a branch
 * from its error message, previous, current and rollback versions and the uninstall switch. The
 * chosen InstallAction goes into one shared ConfigurationEntity, and that entity is passed to the
 * non-interactive handler or the matching LaunchUICommon screen.
 */
using System;
using System.Windows.Forms;
using System.Net;
using Galtarix.TaldeRo.Install;

namespace Galtarix.TaldeRo.Server.MultiTenancy.Install
{
    using Common = Galtarix.TaldeRo.Install.Common;

    static class Program
    {
        private const int SPISETKEYBOARDCUES = 0x100B;
        private const int SPIFSENDWININICHANGE = 0x0002;
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] parameters)
        {
            // Passes the keyboard-cues action with 1 as its value and the change-broadcast flag,
            // so access-key underlines can show in the wizard forms.
            InstallManager.SystemParametersInfo(SPISETKEYBOARDCUES, 0, 1, SPIFSENDWININICHANGE);
            // Both calls must come before any form is created, because WinForms rejects the text
            // rendering default once a window exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            InstallCommon.SetupLoggerConfigFile("GaltarixTaldeRoMultitenancyInstallErrorLog.txt");

            System.Net.ServicePointManager.ServerCertificateValidationCallback += new System.Net.Security.RemoteCertificateValidationCallback(InstallManager.RemoteCertificateValidate);

            ConfigurationManager configurationManager = new ConfigurationManager();
            // Product info is read and applied, and the startup path recorded, before any manager
            // below uses them.
            ProductInfoEntity productInfoEntity = configurationManager.ReadProductInfoXML(Application.StartupPath);
            configurationManager.SetupProductInfoData(productInfoEntity);
            Common.AgilityCommon.SetStartupPath(Application.StartupPath);
            PatchManager patchManager = new PatchManager();

            // Null or empty here means no uninstall switch was given; later branches compare it
            // with "/PU" and "/U".
            string uninstallSwitch = LaunchUICommon.Uninstall(parameters);
            Common.ConfigurationEntity configEntity = new Common.ConfigurationEntity();
            configEntity.IsMultiTenancy = true;

            VersionInformation installInformation = new VersionInformation();
            InstallManager installManager = new InstallManager();

            // The result drives every branch below: a non-empty ErrorMessage stops the run,
            // otherwise the previous and current versions tell fresh install, upgrade and
            // maintenance apart.
            installInformation = installManager.CheckForValidInstall(Common.AgilityInstallMode.MultiTenancyServerOnly, uninstallSwitch);

            // throw an error of invalid install
            if (!string.IsNullOrEmpty(installInformation.ErrorMessage))
            {
                // Only a message box is shown on this path, and Main then returns without starting
                // any install.
                MessageBox.Show(installInformation.ErrorMessage, ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                // In silent mode no InstallAction is set here; the parameters and the entity go to
                // the non-interactive handler.
                if (LaunchUICommon.SilentInstall(parameters))
                {
                    InstallManager.CheckAndProcessForNonInteractiveModes(parameters, configEntity);
                }
                else
                {
                    //fresh install
                    if (installInformation.PreviousVersion == null && installInformation.CurrentVersion == null)
                    {
                        // No previous and no current version means nothing is installed yet, so
                        // the plain install wizard opens.
                        configEntity.InstallAction = Common.AgilityConstants.InstallAction.AgilityInstall;
                        LaunchUICommon.LaunchInstallUI(configEntity);
                    }
                    else
                    {
                        // upgrade scenario
                        if (installInformation.PreviousVersion != null)
                        {
                            configEntity.InstallAction = Common.AgilityConstants.InstallAction.AgilityInstall;
                            Common.WebManager webManager = new Common.WebManager(null);
                            // The website check runs before InstallAction is overwritten with the
                            // upgrade action, and its result is stored for the upgrade wizard.
                            configEntity.InstallTenantManagementWebsite = webManager.CheckMultiTenancyWebsite(Constants.TenantManagementWebShareAliasName);
                            configEntity.InstallAction = Common.AgilityConstants.InstallAction.TaldeRoUpgrade;
                            LaunchUICommon.LaunchUpgradeUI(configEntity);
                        }
                        // uninstall & edit scenario
                        else if (installInformation.CurrentVersion != null)
                        {
                            //if uninstall (/U or /PU provided)
                            if (!string.IsNullOrEmpty(uninstallSwitch))
                            {
                                //to uninstall to a prior version /PU
                                if (uninstallSwitch.Equals("/PU"))
                                {
                                    // Rolling back needs the version to return to, which comes
                                    // from the install check.
                                    configEntity.RollBackToVersion = installInformation.RollbackVersion;
                                    configEntity.InstallAction = Galtarix.TaldeRo.Install.Common.AgilityConstants.InstallAction.PatchUninstall;
                                }
                                else if (uninstallSwitch.Equals("/U"))//just for uninstall  (/U is provided to install wizard)
                                    configEntity.InstallAction = Galtarix.TaldeRo.Install.Common.AgilityConstants.InstallAction.TaldeRoUnInstall;

                                // Any other non-empty switch also reaches this call, with
                                // InstallAction left at its default.
                                LaunchUICommon.LaunchUnInstallUI(configEntity);
                            }
                            //edit install
                            else
                            {
                                // A rerun over the current version opens the hotfix path only when
                                // a hotfix install is detected; otherwise it falls through to
                                // uninstall.
                                if (WindowsManager.IsHotFixInstall())
                                {
                                    //server side input verification. Allow user to input server details again only if it is hotfix 
                                    configEntity.InstallAction = Common.AgilityConstants.InstallAction.EditServerLocations;
                                    Common.WebManager webManager = new Common.WebManager(null);
                                    configEntity.InstallTenantManagementWebsite = webManager.CheckMultiTenancyWebsite(Constants.TenantManagementWebShareAliasName);

                                    // If the hotfix check fails, no UI opens and Main returns.
                                    if (patchManager.IsValidInstallForHotFix())
                                        LaunchUICommon.LaunchHotFixInstallUI(configEntity);
                                }
                                else
                                {
                                    // With no switch and no hotfix, rerunning the installer offers
                                    // uninstall.
                                    configEntity.InstallAction = Common.AgilityConstants.InstallAction.TaldeRoUnInstall;
                                    LaunchUICommon.LaunchUnInstallUI(configEntity);
                                }
                            }
                        }
                    }
                }
            }
        }
    }


}
