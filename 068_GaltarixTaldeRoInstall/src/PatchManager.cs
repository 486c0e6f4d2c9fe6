using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using DalsaTix.Common.Logging;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    public class PatchManager
    {
        /// <summary>
        /// This method gets the VersionEntity list for previous version entities installed on the machine.
        /// </summary>
        /// <returns>Returns the VersionEntity list for previous version</returns>
        public List<VersionEntity> GetPreviousInstalledProductVersionInfo()
        {
            List<VersionEntity> productList = new List<VersionEntity>();
            try
            {
                // Get the previous version setup product ID from the registry. 
                using (RegistryKey setupDetails = Registry.LocalMachine.OpenSubKey(Constants.RegistryUninstallKey))
                // OpenSubKey returns null when the uninstall key is missing. The
                // NullReferenceException is caught below and an empty list is returned.
                foreach (string setupKey in setupDetails.GetSubKeyNames())
                {
                    // The break stops after the first matching entry for each registry key. So a
                    // product ID listed twice in PreviousProductInfo is added once here, unlike
                    // GetPreviousProductVersionEntities.
                    foreach (VersionEntity productInfo in ProductInfo.PreviousProductInfo)
                    {
                        if (setupKey == productInfo.ProductID)
                        {
                            productList.Add(productInfo);
                            break;
                        }
                    }
                }
                return productList;
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error getting previous version key : " + ex.ToString(), LogCategory.Error);
                return productList;
            }

        }
        /// <summary>
        /// This method gets the VersionEntity list for previous version entities installed on the machine.
        /// </summary>
        /// <returns>Returns the VersionEntity list for previous version</returns>
        public List<VersionEntity> GetPreviousProductVersionEntities()
        {
            List<VersionEntity> prevProductVersionEntities = new List<VersionEntity>();
            try
            {
                // Get the previous version setup product ID from the registry. 
                using (RegistryKey setupDetails = Registry.LocalMachine.OpenSubKey(Constants.RegistryUninstallKey))
                foreach (string setupKey in setupDetails.GetSubKeyNames())
                {
                    // With no break, every PreviousProductInfo entry sharing this ProductID is
                    // added. Duplicates in that list produce duplicate results.
                    foreach (VersionEntity productInfo in ProductInfo.PreviousProductInfo)
                    {
                        if (setupKey == productInfo.ProductID)
                        {
                            prevProductVersionEntities.Add(productInfo);
                        }
                    }
                }
                return prevProductVersionEntities;
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error getting previous version key : " + ex.ToString(), LogCategory.Error);
                return prevProductVersionEntities;
            }
        }

        public string GetTaldeRoSiteRoot()
        {
            string siteRoot = Constants.DefaultSiteRoot; //Set default root.
            // The first previous product whose uninstall key opens supplies the root. RootWebsite
            // falls back to AgilityConstants.DefaultSiteRoot, while the no-product case keeps
            // Constants.DefaultSiteRoot.
            foreach (VersionEntity productInfo in GetPreviousProductVersionEntities())
            {
                RegistryKey setupDetails = Registry.LocalMachine.OpenSubKey(Constants.RegistryUninstallKey + productInfo.ProductID);
                if (setupDetails != null)
                {
                    siteRoot = setupDetails.GetValue("RootWebsite", AgilityConstants.DefaultSiteRoot).ToString();
                    // Clean up
                    setupDetails.Close();
                    break;
                }
            }

            return siteRoot;
        }

        /// <summary>
        /// This method gets the VersionEntity list for current version entities installed on the machine.
        /// </summary>
        /// <returns>Returns the VersionEntity list for current version</returns>
        public List<VersionEntity> GetCurrentInstalledVersionEntity()
        {
            List<VersionEntity> currentProductVersions = new List<VersionEntity>();
            try
            {
                // Get the Current version setup product ID from the registry. 
                using (RegistryKey setupDetails = Registry.LocalMachine.OpenSubKey(Constants.RegistryUninstallKey))
                foreach (string setupKey in setupDetails.GetSubKeyNames())
                {
                    // CurrentKTAProductsInfo is matched against uninstall subkey names. The break
                    // keeps each registry key from adding more than one entry.
                    foreach (VersionEntity productInfo in ProductInfo.CurrentKTAProductsInfo)
                    {
                        if (setupKey == productInfo.ProductID)
                        {
                            currentProductVersions.Add(productInfo);
                            break;
                        }
                    }
                }
                return currentProductVersions;
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error getting previous version key : " + ex.ToString(), LogCategory.Error);
                return currentProductVersions;
            }
        }

        public bool CheckIfMultiTenancyInstalled()
        {
            try
            {
                // Get the installed setup product IDs from the registry. 
                RegistryKey setupDetails = Registry.LocalMachine.OpenSubKey(Constants.RegistryUninstallKey);
                var installedProducts = setupDetails.GetSubKeyNames();
                setupDetails.Close();
                // SingleOrDefault throws if more than one current product has MultiTenancy mode.
                // If none has it, multiTenantProduct is null and the loop throws, which the catch
                // turns into false.
                var multiTenantProduct = ProductInfo.CurrentKTAProductsInfo.ToList().SingleOrDefault(item => item.InstallMode == AgilityInstallMode.MultiTenancy);

                foreach (string setupKey in installedProducts)
                {
                    //If current productID is not the multitenancy, but there exists a multitenancy with different productId...then
                    if (setupKey == multiTenantProduct.ProductID && setupKey != ProductInfo.ProductID)
                        return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error getting previous version key : " + ex.ToString(), LogCategory.Error);

                return false;
            }
        }

        /// <summary>
        /// This method checks if Add-ons are installed.
        /// </summary>
        /// <param name="addons">string containing the Add-ons installed.</param>
        /// <returns>true if Add-ons installed otherwise false.</returns>
        public bool IsAddonsInstalled(string addons)
        {
            // The string parameter is passed by value, so the names appended here never reach the
            // caller. Only the boolean result is observable.
            if (IsSharepointComponentsInstalled())
            {
                addons = addons + " SharePoint ";
            }

            if (IsCrmInstalled())
            {
                addons = addons + " CRM ";
            }

            if (IsTrimInstalled())
            {
                addons = addons + " TRIM ";
            }


            // Each check opens the registry again, so the result can differ from the appends above
            // if keys change in between.
            if (IsSharepointComponentsInstalled() || IsCrmInstalled() || IsTrimInstalled())
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// This method checks if Sharepoint compontents is installed.
        /// </summary>
        /// <returns>true if components are installed otherwise false.</returns>
        public bool IsSharepointComponentsInstalled()
        {
            // Add-ons are detected only by the presence of their product-code subkey under
            // RegistryUninstallDeleteKeyValue. No values inside the subkey are read.
            RegistryKey setupDetails = Registry.LocalMachine.OpenSubKey(Constants.RegistryUninstallDeleteKeyValue + @"\" + Constants.SharePointProductCodeGuid);
            if (setupDetails != null)
            {
                setupDetails.Close();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// This method checks if CRM is installed.
        /// </summary>
        /// <returns>true if CRM is installed otherwise false.</returns>
        public bool IsCrmInstalled()
        {
            RegistryKey setupDetails = Registry.LocalMachine.OpenSubKey(Constants.RegistryUninstallDeleteKeyValue + @"\" + Constants.CrmProductGuid);
            if (setupDetails != null)
            {
                setupDetails.Close();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// This method checks if TRIM is installed.
        /// </summary>
        /// <returns>true if Trim is installed otherwise false.</returns>
        public bool IsTrimInstalled()
        {
            RegistryKey setupDetails = Registry.LocalMachine.OpenSubKey(Constants.RegistryUninstallDeleteKeyValue + @"\" + Constants.TrimProductGuid);
            if (setupDetails != null)
            {
                setupDetails.Close();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// This method checks if the hotfix installer matches the installed product.
        /// </summary>
        /// <returns>true if installation is valid otherwise false.</returns>
        public bool IsValidInstallForHotFix()
        {
            RegistryKey setupDetails = null;
            try
            {
                // The key is only opened to test that it exists. The finally block closes it on
                // every path, including the early returns.
                setupDetails = Registry.LocalMachine.OpenSubKey(Constants.RegistryUninstallKey + ProductInfo.ProductID);
                if (setupDetails == null)
                    return false;
                return true;

            }
            catch
            {
                return false;
            }
            finally
            {
                if (setupDetails != null)
                    setupDetails.Close();
            }
        }

        /// <summary>
        /// Gets install location
        /// </summary>
        /// <returns>it returns install location</returns>
        public DirectoryInfo GetPreviousVersionInstallLocation(string productID = "")
        {
            try
            {
                // An empty productID falls back to the first previous product found. Indexing [0]
                // throws on an empty list, and the exception is logged and rethrown.
                if (string.IsNullOrEmpty(productID))
                    productID = GetPreviousInstalledProductVersionInfo()[0].ProductID;
                RegistryKey uninstallRegistryKey = Registry.LocalMachine.OpenSubKey(Constants.RegistryUninstallKey + @"\" + productID);
                // GetValue returns null for a missing InstallLocation value, so ToString throws.
                // The same happens when the product key itself is absent.
                string location = uninstallRegistryKey.GetValue("InstallLocation").ToString();
                uninstallRegistryKey.Close();
                return new DirectoryInfo(location);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("error getting previous install location : " + ex.ToString(), LogCategory.Error);
                throw ex;
            }
        }

        /// <summary>
        /// Get wether previous version have core wcf services exist
        /// </summary>
        /// <returns>true/false</returns>
        public bool GetPreviousVersionCoreWCFServicesExists()
        {
            try
            {
                // The default is true when no previous product records CoreWCFServiceExists. The
                // first product that has the value decides the result.
                bool wcfExists = true;
                foreach (VersionEntity productInfo in GetPreviousProductVersionEntities())
                {
                    RegistryKey uninstallRegistryKey = Registry.LocalMachine.OpenSubKey(Constants.RegistryUninstallKey + productInfo.ProductID);
                    if (uninstallRegistryKey.GetValue("CoreWCFServiceExists") != null)
                    {
                        // Convert.ToBoolean accepts the strings "True" and "False"
                        // case-insensitively. Any other string throws FormatException, which is
                        // logged and rethrown.
                        wcfExists = Convert.ToBoolean(uninstallRegistryKey.GetValue("CoreWCFServiceExists"), CultureInfo.InvariantCulture);
                        uninstallRegistryKey.Close();
                        break;
                    }
                    uninstallRegistryKey.Close();
                }
                return wcfExists;
            }
            catch (Exception ex)
            {
                Logger.LogMessage("error getting previous version wcfServicesExists : " + ex.ToString(), LogCategory.Error);
                throw ex;
            }
        }

        /// <summary>
        /// Get wether current version have core wcf services exist
        /// </summary>
        /// <returns>true/false</returns>
        public bool GetCurrentVersionCoreWCFServicesExists()
        {
            try
            {
                // This uses the first current product found and throws if none is installed. A
                // missing CoreWCFServiceExists value becomes null, which Convert.ToBoolean turns
                // into false.
                RegistryKey uninstallRegistryKey = Registry.LocalMachine.OpenSubKey(Constants.RegistryUninstallKey + GetCurrentInstalledVersionEntity()[0].ProductID);
                bool wcfExists = Convert.ToBoolean(uninstallRegistryKey.GetValue("CoreWCFServiceExists"), CultureInfo.InvariantCulture);
                uninstallRegistryKey.Close();
                return wcfExists;
            }
            catch (Exception ex)
            {
                Logger.LogMessage("error getting previous version wcfServicesExists : " + ex.ToString(), LogCategory.Error);
                throw ex;
            }
        }

        /// <summary>
        /// Gets the previous version install type
        /// </summary>
        /// <returns>returns install type</returns>
        public AgilityConstants.InstallType GetPreviousVersionInstallType(string productID = "")
        {
            try
            {
                // Same fallback as GetPreviousVersionInstallLocation. An empty productID uses the
                // first previous product and throws when there is none.
                if (string.IsNullOrEmpty(productID))
                    productID = GetPreviousInstalledProductVersionInfo()[0].ProductID;

                // Old registry values "ClientServer", "Client" and "Server" map to "Both",
                // "WebServer" and "ApplicationServer" before Enum.Parse. Any other value must
                // match an InstallType member name exactly, or Enum.Parse throws and the error is
                // logged and rethrown.
                string installType;
                using (RegistryKey installTypeKey = Registry.LocalMachine.OpenSubKey(Constants.RegistryUninstallKey + productID))
                    installType = installTypeKey.GetValue("InstallType").ToString();
                if (installType == "ClientServer" || installType == "Both")
                    installType = "Both";
                else if (installType == "Client" || installType == "WebServer")
                    installType = "WebServer";
                else if (installType == "Server" || installType == "ApplicationServer")
                    installType = "ApplicationServer";
                return (AgilityConstants.InstallType)Enum.Parse(typeof(AgilityConstants.InstallType), installType);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("error getting previous install Type : " + ex.ToString(), LogCategory.Error);
                throw ex;
            }
        }

    }
}
