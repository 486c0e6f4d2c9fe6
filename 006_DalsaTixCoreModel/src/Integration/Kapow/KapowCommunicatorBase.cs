/*
 * Builds network credentials and robot assembly file paths from a site's integration settings.
 * Credential methods wrap the site in an IntegrationSiteSummary, look up settings by name
 * (case-insensitive), and prefer an encrypted password. Decryption uses a salt derived from the
 * site id plus GlobalSettings.SecurityKey. For robots, GetRobotAssemblyFullPath builds a file name
 * from the project, the robot name and the last-modified time, then calls
 * GenerateAssemblyIfRequired. That method calls GenerateAssembly only when no file with that name
 * exists in the output folder.
 */
using System;
using System.IO;
using System.Net;
using DalsaTix.Core.Model.Enumerations;
using Agility.Common.Validation;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Common.Security;

namespace DalsaTix.Core.Model.Integration.Kapow
{
    /// <summary>
    /// Holds no state, so every method depends only on its arguments and static settings.
    /// </summary>
    public class KapowCommunicatorBase
    {
        /// <summary>
        /// Rejects a null or empty type, then returns an empty string for every other input.
        /// </summary>
        public string ConvertFromKapowSimpleType(string type)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("type", type);

            return string.Empty;
        }

        /// <summary>
        /// The user name and password come from different settings: the user name by position, the
        /// password by name.
        /// </summary>
        public NetworkCredential GetManagementConsoleCredentials(IntegrationSite site)
        {
            ArgumentValidator.ValidateForNotNull("site", site);

            // Takes the user name from the first setting, so the settings list must be non-empty
            // and ordered with the user name first.
            string userName = site.IntegrationSiteSettings[0].Value;
            string password = null;

            IntegrationSiteSetting encryptedPasswordSiteSetting = null;

            // The lookup helpers take an IntegrationSiteSummary, so the site's identity, URL and
            // settings are placed into one here.
            IntegrationSiteSummary integrationSiteSummary = new IntegrationSiteSummary();

            integrationSiteSummary.Identity = site.Identity;
            integrationSiteSummary.WebServiceUrl = site.WebServiceUrl;
            integrationSiteSummary.IntegrationSiteSettings = site.IntegrationSiteSettings;

            // The "EncryptedPassword" setting wins over a plain "Password" setting. If neither
            // exists, the password ends up as an empty string.
            if ((encryptedPasswordSiteSetting = this.IsEncryptedPasswordAvailable(integrationSiteSummary)) != null)
            {
                password = this.DecryptedPassword(encryptedPasswordSiteSetting, site.Identity.Id);
            }
            else
            {
                password = this.GetPasswordFromSetting(integrationSiteSummary);
            }

            NetworkCredential credentials = new NetworkCredential();
            credentials.UserName = userName;
            credentials.Password = password;

            return credentials;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "Is the correct spelling")]
        public NetworkCredential GetRoboServerCredentials(IntegrationSite site)
        {
            ArgumentValidator.ValidateForNotNull("site", site);

            string userName = null;
            string password = null;

            IntegrationSiteSetting encryptedPasswordSiteSetting = null;

            // The loop does not break, so when the name appears more than once the last match
            // supplies the user name.
            foreach (IntegrationSiteSetting setting in site.IntegrationSiteSettings)
            {
                if (setting.Name.Equals("Robo Server Credentials", StringComparison.OrdinalIgnoreCase))
                {
                    userName = setting.Value;
                }
            }

            IntegrationSiteSummary integrationSiteSummary = new IntegrationSiteSummary();

            integrationSiteSummary.Identity = site.Identity;
            integrationSiteSummary.WebServiceUrl = site.WebServiceUrl;
            integrationSiteSummary.IntegrationSiteSettings = site.IntegrationSiteSettings;

            if ((encryptedPasswordSiteSetting = IsEncryptedRoboServerPasswordAvailable(integrationSiteSummary)) != null)
            {
                password = DecryptedRoboServerPassword(encryptedPasswordSiteSetting, site.Identity.Id);
            }

            NetworkCredential credentials = new NetworkCredential();
            credentials.UserName = userName;
            credentials.Password = password;

            return credentials;
        }

        /// <summary>
        /// Decrypts only when the setting is named "EncryptedPassword"; any other setting yields an
        /// empty string rather than an error.
        /// </summary>
        public string DecryptedPassword(IntegrationSiteSetting siteSetting, string siteId)
        {
            ArgumentValidator.ValidateForNotNull("siteSetting", siteSetting);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("siteId", siteId);

            if (siteSetting.Name.Equals("EncryptedPassword", StringComparison.OrdinalIgnoreCase))
            {
                // The salt is derived from the site id, so the caller must pass the id of the site
                // the value was encrypted for.
                string phrase = PasswordEncryption.GetAesSaltValue(siteId);
                return PasswordEncryption.Decrypt(siteSetting.Value, phrase, GlobalSettings.SecurityKey);
            }

            return string.Empty;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "Is the correct spelling")]
        public string DecryptedRoboServerPassword(IntegrationSiteSetting siteSetting, string siteId)
        {
            ArgumentValidator.ValidateForNotNull("siteSetting", siteSetting);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("siteId", siteId);

            if (siteSetting.Name.Equals("EncryptedRoboServerPassword", StringComparison.OrdinalIgnoreCase))
            {
                string phrase = PasswordEncryption.GetAesSaltValue(siteId);
                return PasswordEncryption.Decrypt(siteSetting.Value, phrase, GlobalSettings.SecurityKey);
            }

            return string.Empty;
        }

        /// <summary>
        /// Despite the name, it returns the first setting named "EncryptedPassword", or null when
        /// there is none.
        /// </summary>
        public IntegrationSiteSetting IsEncryptedPasswordAvailable(IntegrationSiteSummary integrationSite)
        {
            ArgumentValidator.ValidateForNotNull("site", integrationSite);

            foreach (IntegrationSiteSetting setting in integrationSite.IntegrationSiteSettings)
            {
                if (setting.Name.Equals("EncryptedPassword", StringComparison.OrdinalIgnoreCase))
                {
                    return setting;
                }
            }

            return null;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "Is the correct spelling")]
        public IntegrationSiteSetting IsEncryptedRoboServerPasswordAvailable(IntegrationSiteSummary integrationSite)
        {
            ArgumentValidator.ValidateForNotNull("site", integrationSite);

            foreach (IntegrationSiteSetting setting in integrationSite.IntegrationSiteSettings)
            {
                if (setting.Name.Equals("EncryptedRoboServerPassword", StringComparison.OrdinalIgnoreCase))
                {
                    return setting;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the value of the first "Password" setting, or an empty string when no such
        /// setting exists.
        /// </summary>
        public string GetPasswordFromSetting(IntegrationSiteSummary integrationSite)
        {
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);

            foreach (IntegrationSiteSetting setting in integrationSite.IntegrationSiteSettings)
            {
                if (setting.Name.Equals("Password", StringComparison.OrdinalIgnoreCase))
                {
                    return setting.Value;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// The file name encodes the robot's last-modified time, so an edited robot gets a new file
        /// name and a freshly generated assembly.
        /// </summary>
        public string GetRobotAssemblyFullPath(IntegrationSite site, KapowRobotIdentity robotIdentity, KapowRobotSignature robotSignature, KapowCommunicationType type)
        {
            ArgumentValidator.ValidateForNotNull("site", site);
            ArgumentValidator.ValidateForNotNull("robotIdentity", robotIdentity);
            ArgumentValidator.ValidateForNotNull("robotSignature", robotSignature);

            // Slashes in the robot name are replaced with a marker so they cannot act as path
            // separators. For example, project "P" and robot "a/b" give "P_a¶%2F¶b_".
            string fileName = robotIdentity.Project.Name + "_" + robotIdentity.Name.Replace("/", "¶%2F¶") + "_";
            // The sortable "s" format gives yyyy-MM-ddTHH:mm:ss. Removing '-' and ':' leaves
            // yyyyMMddTHHmmss, so the final name reads like "P_a¶%2F¶b_yyyyMMddTHHmmss.dll".
            string lastModifierFieldFormatted = robotSignature.LastModifiedDate.ToString("s", System.Globalization.CultureInfo.InvariantCulture);
            lastModifierFieldFormatted = lastModifierFieldFormatted.Replace("-", string.Empty);
            lastModifierFieldFormatted = lastModifierFieldFormatted.Replace(":", string.Empty);
            lastModifierFieldFormatted = lastModifierFieldFormatted.Replace(".", string.Empty);
            fileName = fileName + lastModifierFieldFormatted;
            fileName += ".dll";

            string filePath = this.GenerateAssemblyIfRequired(fileName, robotIdentity, robotSignature, type);

            return filePath;
        }

        public string GenerateAssemblyIfRequired(string assemblyName, KapowRobotIdentity robotIdentity, KapowRobotSignature robotSignature, KapowCommunicationType type)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("assemblyName", assemblyName);
            ArgumentValidator.ValidateForNotNull("robotSignature", robotSignature);

            // All robot assemblies share one folder under the output folder, so a file name that
            // is already present is treated as already generated.
            string robotAssemblyFullFilePath = FileAccessor.GetOutputFolder + "\\Generated Assemblies\\Robot Assemblies\\" + assemblyName;

            if (!File.Exists(robotAssemblyFullFilePath))
            {
                GenerateAssembly(assemblyName, robotIdentity, robotSignature, robotAssemblyFullFilePath, type);
            }

            return robotAssemblyFullFilePath;
        }

        /// <summary>
        /// Passes only the identity, signature, communication type and assembly name to
        /// KapowAssemblyGenerator. The robotIdentity argument is not checked for null here.
        /// </summary>
        public void GenerateAssembly(string assemblyName, KapowRobotIdentity robotIdentity, KapowRobotSignature robotSignature, string robotAssemblyFullFilePath, KapowCommunicationType type)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("assemblyName", assemblyName);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("robotAssemblyFullFilePath", robotAssemblyFullFilePath);
            ArgumentValidator.ValidateForNotNull("robotSignature", robotSignature);

            KapowAssemblyGenerator assemblyGenerator = new KapowAssemblyGenerator();
            assemblyGenerator.GenerateRobotAssembly(robotIdentity, robotSignature, type, assemblyName);
        }
    }
}
