/*
 * Holds on-premise application settings in private fields behind plain properties. KeyNames lists
 * four config keys, for the session ID, the two CCM URLs and the sync processing port. The four
 * HTTP/HTTPS authentication and logon flags have no key there.
 */
namespace Agility.Configuration.OnPremise
{
    public class AppSettings
    {
        /// <summary>
        /// The constant identifiers differ in casing from the property names, as with CCMProxyUrl
        /// against CCMProxyURL, CCMServerUrl against CCMServerURL and
        /// TsExternalServicePortForSyncProcessing against TSExternalServicePortForSyncProcessing.
        /// </summary>
        private string[] keyNames = new string[] {Constants.RecoveryModeSessionId,
                                                Constants.CCMProxyUrl,
                                                Constants.TsExternalServicePortForSyncProcessing,
                                                Constants.CCMServerUrl        };

        public AppSettings()
        {
        }

        /// <summary>
        /// Unlike the multitenancy settings classes, this KeyNames has no Browsable(false), so a
        /// PropertyGrid showing this object lists it.
        /// </summary>
        public string[] KeyNames
        {
            get { return keyNames; }
        }

        #region Properties

        private string recoveryModeSessionId;
        public string RecoveryModeSessionId
        {
            get { return recoveryModeSessionId; }
            set { recoveryModeSessionId = value; }
        }

        private string ccmProxyURL;
        public string CCMProxyURL
        {
            get { return ccmProxyURL; }
            set { ccmProxyURL = value; }
        }

        /// <summary>
        /// The port is kept as a string here, with no check that it is numeric, while the
        /// multitenancy AppSettings keeps it as an int.
        /// </summary>
        private string tsExternalServicePortSyncProcessing;
        public string TSExternalServicePortForSyncProcessing
        {
            get { return tsExternalServicePortSyncProcessing; }
            set { tsExternalServicePortSyncProcessing = value; }
        }

        private string ccmServerURL;
        public string CCMServerURL
        {
            get { return ccmServerURL; }
            set { ccmServerURL = value; }
        }

        /// <summary>
        /// These four flags default to false, and nothing in this class ties any of them to a key.
        /// </summary>
        private bool httpWindowsAuthentication;
        public bool HTTPWindowsAuthentication
        {
            get { return httpWindowsAuthentication; }
            set { httpWindowsAuthentication = value; }
        }

        private bool httpsWindowsAuthentication;
        public bool HTTPSWindowsAuthentication
        {
            get { return httpsWindowsAuthentication; }
            set { httpsWindowsAuthentication = value; }
        }

        private bool httpManualLogon;
        public bool HTTPManualLogon
        {
            get { return httpManualLogon; }
            set { httpManualLogon = value; }
        }

        private bool httpsManualLogon;
        public bool HTTPSManualLogon
        {
            get { return httpsManualLogon; }
            set { httpsManualLogon = value; }
        }
        #endregion
    }
}
