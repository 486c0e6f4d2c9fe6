using DalsaTix.Common.Configuration;
using System;
using Microsoft.WindowsAzure.ServiceRuntime;

namespace DalsaTix.Azure.Common.Configuration
{
    /// <summary>
    /// Configuration setting reaper for Azure
    /// </summary>
    public class AzureConfigSettings : IConfigSettings
    {
        public bool IsAzure()
        {
            // True only when the code runs under the Azure role runtime.
            bool result = RoleEnvironment.IsAvailable;
            return result;
        }

        public string GetAppSetting(ConfigSetting setting)
        {
            string result = null;
            try
            {
                // The enum member's name is used as the setting name.
                result = RoleEnvironment.GetConfigurationSettingValue(setting.ToString());
            }
            catch (Exception)
            {
                //just catch it so we don't break everything.
                //this can be the case if we are not running in Azure
            }

            // Null when the setting is missing or no role environment exists.
            return result;
        }
    }
}
