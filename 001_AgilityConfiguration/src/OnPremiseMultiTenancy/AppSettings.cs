/*
 * Holds multitenancy application settings as auto-properties. KeyNames lists their four config
 * keys in property order.
 */
namespace Agility.Configuration.OnPremiseMultiTenancy
{
    public class AppSettings
    {
        private string[] keyNames = new string[] {Constants.RecoveryModeSessionId,
                                                Constants.CCMProxyUrl,
                                                Constants.TsExternalServicePortForSyncProcessing,
                                                Constants.CCMServerUrl  };

        public AppSettings()
        {
        }

        public string RecoveryModeSessionId { get; set; }
        public string CCMProxyURL { get; set; }
        /// <summary>
        /// The sync processing port is an int here and defaults to 0, while the on-premise
        /// AppSettings keeps it as a string.
        /// </summary>
        public int TSExternalServicePortForSyncProcessing { get; set; }
        public string CCMServerURL { get; set; }

        [System.ComponentModel.Browsable(false)]
        public string[] KeyNames
        {
            get { return keyNames; }
        }
    }
}
