using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// Reads the product's Windows uninstall entry (HKLM ...\Uninstall\ProductID) and running
    /// processes.
    /// </summary>
    public class WindowsManager
    {
        private readonly Galtarix.TaldeRo.Install.Common.ConfigurationEntity installData;

        public WindowsManager(Galtarix.TaldeRo.Install.Common.ConfigurationEntity installData)
        {
            this.installData = installData;
        }

        /// <summary>
        /// Version of the product installed on this machine, from its uninstall entry.
        /// </summary>
        public string GetDisplayVersion()
        {
            return GetDisplayVersionFromRegistry();
        }

        /// <summary>
        /// A value of this release's uninstall entry; on an upgrade (this release not installed
        /// yet) of the earlier release's entry.
        /// </summary>
        private static string GetProductValue(string valueName)
        {
            using (RegistryKey prodKey = Registry.LocalMachine.OpenSubKey(Constants.RegistryUninstallKey + ProductInfo.ProductID) ?? OpenPreviousProductKey())
            {
                object value = prodKey == null ? null : prodKey.GetValue(valueName);
                return value == null ? string.Empty : value.ToString();
            }
        }

        private static RegistryKey OpenPreviousProductKey()
        {
            VersionEntity previous = new PatchManager().GetPreviousInstalledProductVersionInfo().FirstOrDefault();
            return previous == null ? null : Registry.LocalMachine.OpenSubKey(Constants.RegistryUninstallKey + previous.ProductID);
        }

        public static DirectoryInfo GetInstallLocation()
        {
            return new DirectoryInfo(GetProductValue("InstallLocation"));
        }

        public static string GetDisplayTextFromRegistry()
        {
            return GetProductValue("DisplayName");
        }

        public static string GetDisplayVersionFromRegistry()
        {
            return GetProductValue("DisplayVersion");
        }

        /// <summary>
        /// Version of the setup being run, in the four parts the uninstall entry keeps.
        /// </summary>
        public static string GetproductinfoVersion()
        {
            return string.Join(".", ProductInfo.MajorVersion, ProductInfo.MinorVersion, ProductInfo.ServicePackVersion, ProductInfo.HotFixVersion);
        }

        /// <summary>
        /// Installed version that removing the patch returns to: the registered version parts.
        /// </summary>
        public static string GetRollbackToVersion()
        {
            return string.Join(".", GetProductValue("MajorVersion"), GetProductValue("MinorVersion"), GetProductValue("SPVersion"), GetProductValue("HFVersion"));
        }

        /// <summary>
        /// Folder of the registered uninstall command (the setup that installed the product).
        /// </summary>
        public static string GetUnistallStringPath()
        {
            string uninstallString = GetProductValue("UninstallString").Trim('"');
            int exeEnd = uninstallString.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
            if (exeEnd >= 0)
            {
                uninstallString = uninstallString.Substring(0, exeEnd + 4);
            }

            return Path.GetDirectoryName(uninstallString);
        }

        public static string GetBackupFolder()
        {
            return GetInstallLocation().FullName + Constants.PatchBackupFolder + GetDisplayVersionFromRegistry() + "\\";
        }

        public static bool CheckForRunningProcess(string processName)
        {
            return Process.GetProcessesByName(processName).Length > 0;
        }

        /// <summary>
        /// Whether this setup is a hotfix or service pack of the release (see LaunchUICommon.HotFixInstall).
        /// </summary>
        public static bool IsHotFixInstall()
        {
            return LaunchUICommon.HotFixInstall();
        }
    }
}
