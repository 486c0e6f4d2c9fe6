/*
 * Works out which product parts are installed on this machine by reading HKLM uninstall registry
 * entries and by asking CommonConfiguration whether named Windows services exist.
 * GetApplicationInstallType and GetPresentKTAInstalledType both start from
 * CommonConfiguration.GetPreviousVersionProductInfo, whose ProductID picks the uninstall subkey to
 * inspect. GetPresentKTAInstalledType falls back to a service check when no product entry is
 * returned. IsTenantManagementSiteInstalled scans the uninstall subkeys for the TMS GUIDs in
 * ProductInfo, and the service checks each forward one service name constant.
 */
using Agility.Configuration.DataModel;

using Microsoft.Win32;

using System;
using System.Globalization;


namespace Agility.Configuration.HelperClass
{
    public static class InstallTypeHelper
    {
        /// <summary>
        /// Returns the install type for the installed application (WebServer or ApplicationServer or Both)
        /// </summary>
        /// <returns>InstallType</returns>
        public static InstallType GetApplicationInstallType()
        {
            try
            {
                string installType;
                // The subkey path is the uninstall root followed by the product GUID; if the
                // subkey or its InstallType value is absent, this throws rather than returning a
                // default.
                using (RegistryKey installTypeKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Constants.RegistryUninstallKey + CommonConfiguration.GetPreviousVersionProductInfo().ProductID))
                {
                    installType = installTypeKey.GetValue("InstallType").ToString();
                }

                // Both spellings of each role are mapped to the InstallType enum name, for example
                // "ClientServer" becomes "Both", "Client" becomes "WebServer" and "Server" becomes
                // "ApplicationServer".
                if (installType == "ClientServer" || installType == "Both")
                {
                    installType = "Both";
                }
                else if (installType == "Client" || installType == "WebServer")
                {
                    installType = "WebServer";
                }
                else if (installType == "Server" || installType == "ApplicationServer")
                {
                    installType = "ApplicationServer";
                }

                // Unmapped strings reach Enum.Parse unchanged, which matches case-sensitively and
                // throws ArgumentException for any name that InstallType does not define.
                return (InstallType)Enum.Parse(typeof(InstallType), installType);
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Returns true when any uninstall subkey name equals one of
        /// ProductInfo.previousTMSProductGuid, using an ordinal, case-sensitive comparison; a
        /// missing uninstall root gives false.
        /// </summary>
        public static bool IsTenantManagementSiteInstalled()
        {
            bool isTMSInstalled = false; ;
            RegistryKey installationRegistryKey = null;

            try
            {
                installationRegistryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Constants.RegistryUninstallKey);

                if (installationRegistryKey != null)
                {
                    foreach (string subKeyName in installationRegistryKey.GetSubKeyNames())
                    {
                        foreach (string tmsProductGuid in ProductInfo.previousTMSProductGuid)
                        {
                            if (subKeyName == tmsProductGuid)
                            {
                                isTMSInstalled = true;
                                break;
                            }
                        }
                    }
                }

                return isTMSInstalled;

            }
            catch (Exception exception)
            {
                // Registry failures are logged, then rethrown to the caller; the finally block
                // still releases the key.
                ExceptionLogger.WriteToLogFile(exception.Message, exception);
                throw;
            }
            finally
            {
                if (installationRegistryKey != null)
                {
                    installationRegistryKey.Dispose();
                }
            }

        }

        /// <summary>
        /// Returns true if Transformation server is installed
        /// </summary>
        /// <returns>bool</returns>
        public static bool IsTransformationServerInstalled()
        {
            // The result of GetInstalledServiceInfo is returned as is; the other service checks
            // below follow the same pattern with their own service names.
            bool installStatus = CommonConfiguration.GetInstalledServiceInfo(Constants.TransformationServerServiceName);

            if (installStatus)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true if Reporting Service server is installed
        /// </summary>
        /// <returns>bool</returns>
        public static bool IsReportingInstalled()
        {
            bool installStatus = CommonConfiguration.GetInstalledServiceInfo(Constants.ReportingServiceName);

            if (installStatus)
            {
                return true;
            }
            return false;
        }

        public static bool IsCoreWorkerServiceInstalled()
        {
            bool installStatus = CommonConfiguration.GetInstalledServiceInfo(Constants.CoreWorkerServiceName);

            if (installStatus)
            {
                return true;
            }
            return false;
        }

        public static bool IsExportWorkerServiceInstalled()
        {
            bool installStatus = CommonConfiguration.GetInstalledServiceInfo(Constants.ExportWorkerServiceName);

            if (installStatus)
            {
                return true;
            }
            return false;
        }

        public static bool IsStreamingServiceInstalled()
        {
            bool installStatus = CommonConfiguration.GetInstalledServiceInfo(Constants.StreamingServiceName);

            if (installStatus)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any exception from the product lookup or from the registry read in GetInstallType is
        /// turned into InstalledKTAType.None.
        /// </summary>
        public static InstalledKTAType GetPresentKTAInstalledType()
        {

            try
            {
                InstallTypeEntity installTypeEntity = CommonConfiguration.GetPreviousVersionProductInfo();
                return GetInstallType(installTypeEntity);
            }
            catch
            {
                return InstalledKTAType.None;
            }
        }

        /// <summary>
        /// A null entity means no known product entry was found, so the result depends only on
        /// whether the Transformation Server service exists.
        /// </summary>
        private static InstalledKTAType GetInstallType(InstallTypeEntity installTypeEntity)
        {
            if (installTypeEntity == null)
            {
                if (IsTransformationServerInstalled())
                {
                    return InstalledKTAType.TransformationServer;
                }
                else
                {
                    return InstalledKTAType.None;
                }
            }

            // Only OnPremise entries are refined: the uninstall subkey may carry a value named
            // "IntegrationServer", from the enum name.
            if (installTypeEntity.KTAType == InstalledKTAType.OnPremise)
            {
                using (RegistryKey subKey = Registry.LocalMachine.OpenSubKey(Constants.RegistryUninstallKey + installTypeEntity.ProductID))
                {
                    // Convert.ToBoolean treats a missing value (null) as false and "True" as true;
                    // unparsable text throws FormatException, which GetPresentKTAInstalledType
                    // turns into None.
                    if (subKey != null && Convert.ToBoolean(subKey.GetValue(InstalledKTAType.IntegrationServer.ToString()), CultureInfo.InvariantCulture))
                    {
                        return InstalledKTAType.IntegrationServer;
                    }
                }
            }
            return installTypeEntity.KTAType;

        }

    }
}
