using System.Configuration;

namespace DalsaTix.Common.Configuration
{
    /// <summary>
    /// This class provides implementation for onpremise config settings
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Premis", Justification = "Spelling is OK")]
    public class OnPremisConfigSettings : IConfigSettings
    {

        /// <summary>
        /// This method returns true if it's azure environment.
        /// </summary>
        /// <returns>Returns true or false</returns>
        public bool IsAzure()
        {
            return false;
        }

        /// <summary>
        /// This method returns the app setting for the specified config setting
        /// </summary>
        /// <param name="setting">Config setting</param>
        /// <returns>Returns the value</returns>
        public string GetAppSetting(ConfigSetting setting)
        {
            // Returns null when the key is absent; ConfigSettings.GetAppSetting turns that into
            // the AppSettingMissing error.
            var configSetting = ConfigSettings.FastToString(setting);
            var appSetting = ConfigurationManager.AppSettings[configSetting];
            return appSetting;
        }
    }
}
