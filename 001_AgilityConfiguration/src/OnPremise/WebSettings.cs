/*
 * Holds on-premise web settings: the core services location, CORS allowed origins, form
 * minification, sticky sessions, the online help URL and four HTTP/HTTPS authentication and logon
 * flags. KeyNames lists four keys, and EnableStickySessions and the four flags have none there.
 * With no constructor, strings start as null and bools as false.
 */
namespace Agility.Configuration.OnPremise
{
    public class WebSettings
    {
        private string[] keyNames = new string[] {Constants.CoreServicesLocation,
                                                Constants.MinifyDeployedForms,
                                                Constants.CorsAllowedOrigins,
                                                Constants.OnlineHelpURL};

        /// <summary>
        /// As in the other on-premise classes, KeyNames has no Browsable(false) here.
        /// </summary>
        public string[] KeyNames
        {
            get { return keyNames; }
        }

        #region Properties
        private string coreServicesLocation;
        public string CoreServicesLocation
        {
            get { return coreServicesLocation; }
            set { coreServicesLocation = value; }
        }

        public bool EnableStickySessions
        {
            get ;
            set ;
        }

        /// <summary>
        /// A single string, and nothing in this class splits or checks it.
        /// </summary>
        public string CorsAllowedOrigins
        {
            get;
            set;
        }

        private bool minifyDeployedForms;
        public bool MinifyDeployedForms
        {
            get { return minifyDeployedForms; }
            set { minifyDeployedForms = value; }
        }

        /// <summary>
        /// The on-premise AppSettings and CoreWorkerSettings have the same four flags. Each class
        /// keeps its own copies, and nothing here links them.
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

        public string OnlineHelpURL
        {
            get;
            set;
        }
        #endregion
    }
}
