using System;
using System.IO;
using DalsaTix.Common.Logging;
using Galtarix.TaldeRo.Install.Common;
using Microsoft.Win32;

namespace Agility.Install.PrerequisiteManager
{
    /// <summary>
    /// Checks that the software an install needs is present on this machine.
    /// </summary>
    public static class PrerequisiteManager
    {
        /// <summary>
        /// Release number of .NET Framework 4.8 under the NDP v4 Full key.
        /// </summary>
        private const int DotNetFramework48Release = 528040;

        /// <summary>
        /// Whether every compulsory prerequisite of the install is present: .NET Framework 4.8,
        /// IIS 7 or later where services are installed, the SQL Server command line utility where
        /// databases are created or upgraded, and a service account with a user name unless a
        /// built-in account runs the services.
        /// </summary>
        /// <param name="configuration">What the install is run for.</param>
        /// <param name="coreServices">Whether the core services are installed on this machine.</param>
        /// <returns>True when nothing compulsory is missing.</returns>
        public static bool IsAllCompulsorySoftwarePresent(ConfigPrerequisiteEntity configuration, bool coreServices)
        {
            bool present = true;
            if (!IsDotNetFrameworkPresent())
            {
                Logger.LogMessage("Prerequisite missing: .NET Framework 4.8", LogCategory.Error);
                present = false;
            }

            if ((coreServices || configuration.InstalledServices) && !IsIisPresent())
            {
                Logger.LogMessage("Prerequisite missing: IIS", LogCategory.Error);
                present = false;
            }

            if (configuration.InstallDatabaseType != AgilityConstants.InstallDatabaseType.None
                && configuration.InstallDatabaseType != AgilityConstants.InstallDatabaseType.SkipDatabaseCreation
                && !IsSqlCommandUtilityPresent())
            {
                Logger.LogMessage("Prerequisite missing: SQL Server command line utilities", LogCategory.Error);
                present = false;
            }

            IdentityEntity identity = configuration.IdentityInformation;
            if (identity != null && !identity.RunAsSystemAccount && !identity.RunAsNetworkServiceAccount && string.IsNullOrEmpty(identity.UserName))
            {
                Logger.LogMessage("Prerequisite missing: service account", LogCategory.Error);
                present = false;
            }

            return present;
        }

        private static bool IsDotNetFrameworkPresent()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full"))
            {
                object release = key == null ? null : key.GetValue("Release");
                return release is int && (int)release >= DotNetFramework48Release;
            }
        }

        private static bool IsIisPresent()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\InetStp"))
            {
                object majorVersion = key == null ? null : key.GetValue("MajorVersion");
                return majorVersion is int && (int)majorVersion >= 7;
            }
        }

        private static bool IsSqlCommandUtilityPresent()
        {
            string path = Environment.GetEnvironmentVariable("PATH") ?? string.Empty;
            foreach (string folder in path.Split(Path.PathSeparator))
            {
                try
                {
                    if (folder.Length > 0 && File.Exists(Path.Combine(folder.Trim('"'), "sqlcmd.exe")))
                    {
                        return true;
                    }
                }
                catch (ArgumentException)
                {
                }
            }

            return false;
        }
    }

    /// <summary>
    /// What the prerequisite check is run for: the install type, the database choice and the
    /// service identity.
    /// </summary>
    public class ConfigPrerequisiteEntity
    {
        public AgilityConstants.InstallType InstallType { get; set; }

        public AgilityConstants.InstallDatabaseType InstallDatabaseType { get; set; }

        public IdentityEntity IdentityInformation { get; set; }

        /// <summary>
        /// Whether the product's services are installed on this machine.
        /// </summary>
        public bool InstalledServices { get; set; }
    }
}
