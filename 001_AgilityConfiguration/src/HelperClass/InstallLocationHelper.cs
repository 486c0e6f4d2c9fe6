using Agility.Configuration.DataModel;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Agility.Configuration.HelperClass
{
    /// <summary>
    /// Gets the install Locations for KTA, Reporting and TS 64bit
    /// </summary>
    public static class InstallLocationHelper
    {
        /// <summary>
        /// Gets the install locations.
        /// </summary>
        /// <returns>An install configuration</returns>
        public static InstallConfiguration GetInstallationLocations()
        {
            InstallConfiguration installConfig = new InstallConfiguration();
            Dictionary<string, string> keys = GetInstallationLocationOfWebApp();
            // The indexer throws KeyNotFoundException when the uninstall key is missing, because
            // the dictionary is then returned empty.
            installConfig.InstallLocationKTA = keys[Constants.InstallLocation];
            // A missing or empty registry value counts as false; any other value must parse as
            // "True" or "False" or Convert.ToBoolean throws FormatException.
            installConfig.CoreWCFServiceExists = Convert.ToBoolean(string.IsNullOrEmpty(keys[Constants.CoreWCFServiceExists]) ? "False":keys["CoreWCFServiceExists"], CultureInfo.InvariantCulture);
            installConfig.InstallLocationReporting = GetInstallationLocationOfReporting();
            installConfig.InstallLocationTS = GetInstallationLocationOfTS();
            return installConfig;
        }

        /// <summary>
        /// Gets the installation location of Web app
        /// </summary>
        /// <returns>Dictionary having values as key and value pair, example: {{installLocation, value}, { }}</returns>
        public static Dictionary<string, string> GetInstallationLocationOfWebApp()
        {
            Dictionary<string, string> keys = new Dictionary<string, string>();
            try
            {
                // Only the first installed product found is used; if none is found
                // no key is opened and the dictionary is returned empty.
                InstallTypeEntity[] products = GetPreviousVersionProductInfo();
                RegistryKey appKey = products == null ? null : Registry.LocalMachine.OpenSubKey(Constants.RegistryUninstallKey + products[0].ProductID);
                if (appKey != null)
                {
                    // Convert.ToString turns a missing registry value into an empty string rather
                    // than null.
                    keys.Add(Constants.InstallLocation, Convert.ToString(appKey.GetValue(Constants.InstallLocation), CultureInfo.InvariantCulture));
                    keys.Add(Constants.CoreWCFServiceExists, Convert.ToString(appKey.GetValue(Constants.CoreWCFServiceExists), CultureInfo.InvariantCulture));
                    appKey.Close();
                }

                return keys;
            }
            catch (Exception ex)
            {
                // Rethrowing with "throw ex" resets the stack trace to this method.
                throw ex;
            }
        }

        /// <summary>
        /// Gets the installation location of TS for 64 bit
        /// </summary>
        /// <returns>String</returns>
        public static string GetInstallationLocationOfTS()
        {
            string installLocationTS = string.Empty;
            try
            {
                RegistryKey tsKey = Registry.LocalMachine.OpenSubKey(Constants.TSRegistryKey);
                if (tsKey != null)
                {
                    // A missing InstallLocation value yields an empty string.
                    installLocationTS = Convert.ToString(tsKey.GetValue("InstallLocation"), CultureInfo.InvariantCulture);
                    tsKey.Close();
                }

                return installLocationTS;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Gets the installed version.
        /// </summary>
        /// <returns>Installed version.</returns>
        public static string GetInstalledVersion()
        {
            string installedVersion = string.Empty;
            try
            {
                RegistryKey appKey = Registry.LocalMachine.OpenSubKey(Constants.RegistryUninstallKey + GetPreviousVersionProductInfo()[0].ProductID);
                if (appKey != null)
                {
                    // A missing DisplayVersion value throws NullReferenceException here.
                    installedVersion = appKey.GetValue("DisplayVersion").ToString();
                    appKey.Close();
                }
                return installedVersion;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Gets the installation location of Reporting for 64 bit Machines.
        /// </summary>
        /// <returns>String</returns>
        public static string GetInstallationLocationOfReporting()
        {
            string installLocationReporting = string.Empty;
            try
            {
                RegistryKey tsKey = Registry.LocalMachine.OpenSubKey(Constants.ReportingRegistryKey);
                if (tsKey != null)
                {
                    // Unlike the Transformation Server lookup, the key must hold an
                    // InstallLocation value.
                    installLocationReporting = tsKey.GetValue("InstallLocation").ToString();
                    tsKey.Close();
                }

                return installLocationReporting;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Provides a list of product version and guid combinations to be used when checking registry install location information.
        /// </summary>
        public static InstallTypeEntity[] GetPreviousVersionProductInfo()
        {
            try
            {
                List<InstallTypeEntity> returnInfo = new List<InstallTypeEntity>();

                // check each existing KTA product info to see if it is installed
                foreach (InstallTypeEntity product in ProductInfo.PreviousProductInfo)
                {
                    RegistryKey key = Registry.LocalMachine.OpenSubKey(Constants.RegistryUninstallKey + product.ProductID);
                    // A product counts as installed only if its uninstall key exists and has an
                    // InstallLocation value.
                    if (key != null && key.GetValue("InstallLocation") != null)
                    {
                        returnInfo.Add(new InstallTypeEntity(product.ProductID, product.KTAType));
                    }
                    if (key != null)
                    {
                        key.Close(); // free handle
                    }
                }

                // Returns null rather than an empty array when nothing is found, and any registry
                // error also ends up returning null.
                if (returnInfo.Count() > 0)
                {
                    return returnInfo.ToArray();
                }
            }
            catch (Exception)
            {
                // return null on failure
            }

            return null;
        }
    }
}
