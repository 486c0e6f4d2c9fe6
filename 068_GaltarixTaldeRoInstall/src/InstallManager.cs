using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Microsoft.Win32;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// Start-up checks of the setup launchers: which release is installed, and the process-wide
    /// settings made before the first window opens.
    /// </summary>
    public class InstallManager
    {
        [DllImport("user32.dll", EntryPoint = "SystemParametersInfo", SetLastError = true)]
        private static extern bool NativeSystemParametersInfo(int uiAction, int uiParam, int pvParam, int fWinIni);

        /// <summary>
        /// Sets a Windows system parameter. Where user32 is absent (not Windows) there is no such
        /// setting to change, and false is returned.
        /// </summary>
        public static bool SystemParametersInfo(int uiAction, int uiParam, int pvParam, int fWinIni)
        {
            try
            {
                return NativeSystemParametersInfo(uiAction, uiParam, pvParam, fWinIni);
            }
            catch (DllNotFoundException)
            {
                return false;
            }
            catch (EntryPointNotFoundException)
            {
                return false;
            }
        }

        public static bool RemoteCertificateValidate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate cert, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors error)
        {
            return InstallCommon.RemoteCertificateValidate(sender, cert, chain, error);
        }

        /// <summary>
        /// Finds the installed releases of the product: this release (CurrentVersion) or else an
        /// earlier one of the same install mode (PreviousVersion). ErrorMessage is set when the
        /// setup cannot go on: it is not run as administrator, or an uninstall switch is given
        /// while this release is not installed.
        /// </summary>
        public VersionInformation CheckForValidInstall(AgilityInstallMode installMode, string uninstallSwitch)
        {
            VersionInformation versionInformation = new VersionInformation();
            if (!new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator))
            {
                versionInformation.ErrorMessage = ResourceHelper.GetText(Constants.ResourceFileName, "ADMIN_RIGHTS_REQUIRED");
                return versionInformation;
            }

            PatchManager patchManager = new PatchManager();
            versionInformation.CurrentVersion = patchManager.GetCurrentInstalledVersionEntity().FirstOrDefault(version => version.ProductID == ProductInfo.ProductID);
            if (versionInformation.CurrentVersion == null)
            {
                versionInformation.PreviousVersion = patchManager.GetPreviousInstalledProductVersionInfo()
                    .FirstOrDefault(version => version.InstallMode == AgilityInstallMode.None || version.InstallMode == installMode);
                if (!string.IsNullOrEmpty(uninstallSwitch))
                {
                    versionInformation.ErrorMessage = ResourceHelper.GetText(Constants.ResourceFileName, "PRODUCT_NOT_INSTALLED");
                }
            }
            else if (uninstallSwitch == "/PU")
            {
                versionInformation.RollbackVersion = WindowsManager.GetRollbackToVersion();
            }

            return versionInformation;
        }

        /// <summary>
        /// Whether Windows waits for a restart (servicing or Windows Update left a reboot pending);
        /// the install does not start then.
        /// </summary>
        public static bool PendingReeboot()
        {
            using (RegistryKey servicing = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Component Based Servicing\RebootPending"))
            using (RegistryKey windowsUpdate = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate\Auto Update\RebootRequired"))
            {
                return servicing != null || windowsUpdate != null;
            }
        }

        /// <summary>
        /// Whether the installed multi-tenant version is a legacy one, from before 7.5, with a
        /// fixed dev deployment instead of additional environments.
        /// </summary>
        public static bool ISLegacyOPMT(string installedProductVersion)
        {
            return !string.IsNullOrEmpty(installedProductVersion)
                && InstallCommon.GetInstalledProductVersionInfo(installedProductVersion).Compare(new DalsaTix.Core.Model.ProductVersionInfo(7, 5)) == DalsaTix.Core.Model.Enumerations.ProductVersionComparisonResult.Lesser;
        }

        /// <summary>
        /// Runs the silent mode of the edition the install data names (multi-tenancy, tenant
        /// management, else the standard installer) that the switches ask for: /U uninstall, /PU
        /// hotfix uninstall, /HotFix, upgrade, else install.
        /// </summary>
        public static void CheckAndProcessForNonInteractiveModes(string[] parameters, ConfigurationEntity installData)
        {
            Installer.Arguments = parameters;
            if (installData.IsMultiTenancy)
            {
                MultiTenancyInstaller installer = new MultiTenancyInstaller(installData);
                RunSilentMode(parameters, installer.SilentUnInstall, installer.SilentHotfixUninstall, installer.SilentHotFixInstall, installer.SilentUpgrade, installer.SilentInstall);
            }
            else if (installData.IsTenantManagementInstall)
            {
                TenantManagementInstaller installer = new TenantManagementInstaller(installData);
                RunSilentMode(parameters, installer.SilentUnInstall, installer.SilentHotfixUninstall, installer.SilentHotFixInstall, installer.SilentUpgrade, installer.SilentInstall);
            }
            else
            {
                Installer installer = new Installer(installData);
                RunSilentMode(parameters, installer.SilentUnInstall, installer.SilentHotfixUninstall, installer.SilentHotFixInstall, installer.SilentUpgrade, installer.SilentInstall);
            }
        }

        private static void RunSilentMode(string[] parameters, Action unInstall, Action hotfixUninstall, Action hotFixInstall, Action<string[]> upgrade, Action<string[]> install)
        {
            string uninstallSwitch = LaunchUICommon.Uninstall(parameters);
            if (uninstallSwitch == "/U")
            {
                unInstall();
            }
            else if (uninstallSwitch == "/PU")
            {
                hotfixUninstall();
            }
            else if (LaunchUICommon.SilentHotFix(parameters))
            {
                hotFixInstall();
            }
            else if (LaunchUICommon.SilentUpgrade(parameters))
            {
                upgrade(parameters);
            }
            else
            {
                install(parameters);
            }
        }
    }
}
