using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Microsoft.Win32;

namespace DalsaTix.Integration.Common.Utilities
{
    /// <summary>
    /// This class is responsible for getting the required values from registry and is given as utilty method to use various methods 
    /// </summary>
    public static class RegistryAccessor
    {
        /// <summary>
        /// Reads a string value under a key of the given registry root; null when the key or the
        /// value is missing.
        /// </summary>
        public static string ReadFromRegistry(RegistryKey root, string location, string name)
        {
            using (RegistryKey key = root.OpenSubKey(location))
            {
                return key == null ? null : key.GetValue(name) as string;
            }
        }

        /// <summary>
        /// To get the trim configuration file path using the INSTALLDIR value of the TRIM, HP TRIM or Content Manager setup subkey from LocalMachine registry.
        /// </summary>
        public static string TrimConfigFilePath
        {
            get
            {
                string trimInstalledLocation = GetTrimInstalledLocation();
                // Only the path is built; the file is not checked for existence. When no install
                // key is found, the location comes back empty and the result is the relative path
                // "\Trim.exe.config".
                if (trimInstalledLocation.EndsWith("\\", StringComparison.OrdinalIgnoreCase))
                {
                    trimInstalledLocation += "Trim.exe.config";
                }
                else
                {
                    trimInstalledLocation += "\\";
                    trimInstalledLocation += "Trim.exe.config";
                }

                return trimInstalledLocation;
            }
        }

        /// <summary>
        /// It is used to get the SPP Configuration file path using the ActiveWorkflow subkey fromLocalMachine registry.
        /// SOFTWARE\ActiveWorkflow\Location subKeyName is Name. if it does not exist then the default path under Program Files is used.
        /// </summary>
        /// <returns>It returns the SPP Configuration Path</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public static string GetConfigFilePath()
        {
            string appConfigPath = string.Empty;
            // The Name value is concatenated directly, so it must end with a separator; a missing
            // value gives a relative "Config\..." path.
            RegistryKey lm = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ActiveWorkflow\Location");
            if (lm != null)
            {
                appConfigPath = lm.GetValue("Name") as string;
                appConfigPath += @"Config" + Path.DirectorySeparatorChar.ToString();
                appConfigPath += "SPPCRMConfiguration.config";
                lm.Close();
            }
            else
            {
                // Fallback is Program Files\TaldeRo\Config, using the process's own Program
                // Files view.
                appConfigPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                appConfigPath += Path.DirectorySeparatorChar.ToString() + @"TaldeRo" + Path.DirectorySeparatorChar.ToString();
                appConfigPath += @"Config" + Path.DirectorySeparatorChar.ToString();
                appConfigPath += "SPPCRMConfiguration.config";
            }

            return appConfigPath;
        }

        /// <summary>
        /// Use to get the CRM website path.
        /// </summary>
        /// <returns>string value of CRM website path</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Intended")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CRM", Justification = "Intended")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "WebSite", Justification = "Intended")]
        public static string GetCRMWebSitePath()
        {
            string crmWebPath = string.Empty;
            // This key is never closed; if it or the value is missing, the result is
            // "\web.config".
            RegistryKey lm = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\MSCRM");
            if (lm != null)
            {
                // A WebSitePath value that is not a string gives null here, and the EndsWith call
                // below throws.
                crmWebPath = lm.GetValue("WebSitePath", string.Empty) as string;
            }

            if (crmWebPath.EndsWith("\\", StringComparison.OrdinalIgnoreCase))
            {
                crmWebPath += "web.config";
            }
            else
            {
                crmWebPath += "\\";
                crmWebPath += "web.config";
            }

            return crmWebPath;
        }

        /// <summary>
        /// Registry keys are probed in a fixed order of TRIM5, then HP TRIM, then Content Manager,
        /// and the first key found wins even if its INSTALLDIR is missing.
        /// </summary>
        private static string GetTrimInstalledLocation()
        {
            string trimInstalledLocation = string.Empty;

            RegistryKey regkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\TOWER Software\TRIM5\MSI Setup");

            if (regkey != null)
            {
                // A missing INSTALLDIR value yields an empty location.
                trimInstalledLocation = regkey.GetValue("INSTALLDIR") as string ?? string.Empty;
                regkey.Close();
            }
            else
            {
                regkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Hewlett-Packard\HP TRIM\MSISettings");

                if (regkey != null)
                {
                    trimInstalledLocation = regkey.GetValue("INSTALLDIR") as string ?? string.Empty;
                    regkey.Close();
                }
                else
                {
                    regkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Micro Focus\Content Manager\MSISettings");

                    if (regkey != null)
                    {
                        trimInstalledLocation = regkey.GetValue("INSTALLDIR") as string ?? string.Empty;
                        regkey.Close();
                    }
                }
            }

            return trimInstalledLocation;
        }
    }
}
