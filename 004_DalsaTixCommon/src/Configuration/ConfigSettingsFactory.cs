using DalsaTix.Common.Utilities;
using System;

namespace DalsaTix.Common.Configuration
{
    /// <summary>
    /// This Factory class to create an instane of IConfigSettings
    /// </summary>
    public static class ConfigSettingsFactory
    {
        private const string AzureConfigSettingsTypeName = "DalsaTix.Azure.Common.Configuration.AzureConfigSettings, Enterprise";


        /// <summary>
        /// This creates an instance of IConfigSettings implementation
        /// </summary>
        /// <returns>Return instance of igconfig settings</returns>
        public static IConfigSettings CreateConfigSettings()
        {
            IConfigSettings configSetting = null;

            // Let's make sure it's singleton while resolving ConfigSettings.
            bool resovleAsSingleton = true;

            // Checked on every call; IsAzure itself is cached after the first read.
            if (ConfigSettings.IsAzure())
            {
                // The cloud provider is loaded by assembly-qualified name, so its assembly only
                // needs to be present on cloud hosts; it is resolved as a singleton.
                configSetting = (IConfigSettings)DependencyInjector.ResolveType(typeof(IConfigSettings), resovleAsSingleton, Type.GetType(AzureConfigSettingsTypeName));
            }
            else
            {
                // The on-premise provider holds no state, so a new instance per call is cheap.
                configSetting = new OnPremisConfigSettings();
            }
            return configSetting;
        }
    }
}
