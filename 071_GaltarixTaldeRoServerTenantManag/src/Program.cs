/*
 * Starts the tenant management installer: it prepares the Windows Forms environment, error log,
 * certificate callback and product data, then asks InstallManager which versions are installed and
 * picks an install action from that result and the command-line switches. A validity error stops
 * it with a message box, and a silent-install switch hands the arguments to non-interactive
 * processing before any wizard opens. Otherwise at most one of the install, upgrade, uninstall or
 * hotfix launchers is called with a ConfigurationEntity flagged as a tenant management install. A
 * fresh install also needs an HTTPS binding, checked by IsHttpsBindingConfigured.
 */
using Galtarix.TaldeRo.Install;
using Galtarix.TaldeRo.Install.Common;
using System;
using System.Windows.Forms;
using System.Globalization;
using System.Net;

namespace Galtarix.TaldeRo.Server.TenantManagement.Install
{
    /// <summary>
    /// Main Entry class for Tenant Management Install
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// These values match the Win32 SystemParametersInfo keyboard-cues action and the
        /// send-WinIni-change flag; Main passes them to InstallManager.SystemParametersInfo.
        /// </summary>
        const Int32 SPISETKEYBOARDCUES = 0x100B;
        const Int32 SPIFSENDWININICHANGE = 0x02;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] parameters)
        {
            // Runs before any form is created or shown.
            InstallManager.SystemParametersInfo(SPISETKEYBOARDCUES, 0, 1, SPIFSENDWININICHANGE);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            //Setting up the error log for application startup related exceptions                        
            InstallCommon.SetupLoggerConfigFile("GaltarixTaldeRoTeanantMgmtInstallErrorLog.txt");
            //Set the certificate validation call back
            System.Net.ServicePointManager.ServerCertificateValidationCallback += new System.Net.Security.RemoteCertificateValidationCallback(InstallManager.RemoteCertificateValidate);
            // Set the start up path for the application
            AgilityCommon.SetStartupPath(Application.StartupPath);
            //Get the Product data from xml and kept it in a class as a static objects to render the data into UI
            Galtarix.TaldeRo.Install.ConfigurationManager productInfoManager = new Galtarix.TaldeRo.Install.ConfigurationManager();
            // The same startup path registered through AgilityCommon is passed here explicitly, so
            // the product XML is read from the installer's own folder.
            ProductInfoEntity productInfoEntity = productInfoManager.ReadProductInfoXML(Application.StartupPath);
            productInfoManager.SetupProductInfoData(productInfoEntity);

            //check the uninstall
            string unInstall = Galtarix.TaldeRo.Install.LaunchUICommon.Uninstall(parameters);

            Galtarix.TaldeRo.Install.Common.ConfigurationEntity installData = new Galtarix.TaldeRo.Install.Common.ConfigurationEntity();
            // Tenant management   
            installData.IsTenantManagementInstall = true;
            VersionInformation previousVersionNumber = new VersionInformation();
            InstallManager installManager = new InstallManager();
            // The result drives every branch below: a non-empty ErrorMessage aborts, and which of
            // PreviousVersion and CurrentVersion is null chooses the action. The uninstall switch
            // taken from the parameters is passed in as well.
            previousVersionNumber = installManager.CheckForValidInstall(Galtarix.TaldeRo.Install.Common.AgilityInstallMode.Install, unInstall);
            if (!string.IsNullOrEmpty(previousVersionNumber.ErrorMessage))
            {
                MessageBox.Show(previousVersionNumber.ErrorMessage, ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Checked after the validity check, so silent runs still stop on an error, but before
            // the version branches, so they never reach an interactive launcher.
            if (Galtarix.TaldeRo.Install.LaunchUICommon.SilentInstall(parameters))
            {
                InstallManager.CheckAndProcessForNonInteractiveModes(parameters, installData);
                return;
            }

            // Neither version is set, so this is a fresh install. Only this path requires HTTPS;
            // without a binding no UI opens and Main ends after the message.
            if (previousVersionNumber.PreviousVersion == null && previousVersionNumber.CurrentVersion == null)
            {
                // check https is configured on IIS
                // if https is configured keep the existing flow installer..otherwise would the installer permissions
                if (IsHttpsBindingConfigured(installData))
                {
                    installData.InstallAction = AgilityConstants.InstallAction.TenantSecureInstall;
                    Galtarix.TaldeRo.Install.LaunchUICommon.LaunchInstallUI(installData);
                }
                else
                {
                    MessageBox.Show(string.Format(CultureInfo.InvariantCulture, ResourceHelper.GetText(Constants.ResourceFileName, "HTTPS_BINDING_REQUIRED")), ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (previousVersionNumber.PreviousVersion != null)
            {
                // Tested before the uninstall switch, so when a previous version is present, any
                // /U or /PU argument is not acted on and the upgrade wizard opens.
                installData.InstallAction = AgilityConstants.InstallAction.Upgrade;
                installData.InstallTenantManagementWebsite=true;
                Galtarix.TaldeRo.Install.LaunchUICommon.LaunchUpgradeUI(installData);
            }
            else if (previousVersionNumber.CurrentVersion != null && !String.IsNullOrEmpty(unInstall))
            {
                // /PU rolls back to the RollbackVersion reported by CheckForValidInstall, while /U
                // removes the current version; both then open the same uninstall UI.
                if (unInstall == "/PU")
                {
                    installData.RollBackToVersion = previousVersionNumber.RollbackVersion;
                    installData.InstallAction = AgilityConstants.InstallAction.PartialUninstall;
                }
                else if (unInstall == "/U")
                {
                    installData.InstallAction = AgilityConstants.InstallAction.Uninstall;
                }
                Galtarix.TaldeRo.Install.LaunchUICommon.LaunchUnInstallUI(installData);
            }
            else if (previousVersionNumber.CurrentVersion != null && WindowsManager.IsHotFixInstall())
            {
                // Reached only when the current version is installed and no uninstall switch was
                // given.
                installData.InstallAction = AgilityConstants.InstallAction.HotFixInstall;
                installData.InstallTenantManagementWebsite = true;
                Galtarix.TaldeRo.Install.LaunchUICommon.LaunchHotFixInstallUI(installData);
            }
            else if (previousVersionNumber.CurrentVersion != null) // Trying to install same version
            {
                // Running the installer again over an already installed version, with no switch
                // and no hotfix, offers uninstall instead.
                installData.InstallAction = AgilityConstants.InstallAction.Uninstall;
                Galtarix.TaldeRo.Install.LaunchUICommon.LaunchUnInstallUI(installData);
            }
        }


        /// <summary>
        /// Checks if tenant website https binding is already
        /// configured.
        /// </summary>
        /// <returns>Is https binding configured.</returns>
        private static bool IsHttpsBindingConfigured(
                                        Galtarix.TaldeRo.Install.Common.ConfigurationEntity installData)
        {
            // Any exception from constructing WebManager or querying the binding is treated as no
            // binding, so the fresh-install path shows the HTTPS-required message instead of
            // failing.
            try
            {
                WebManager webManager = new WebManager(installData);
                return webManager.HttpsConfigured();
            }
            catch
            {
                return false;
            }
        }
    }
}
