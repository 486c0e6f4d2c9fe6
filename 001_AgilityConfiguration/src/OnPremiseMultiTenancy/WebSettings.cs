/*
 * Holds multitenancy web settings as auto-properties. KeyNames lists four keys in property order,
 * skipping EnableStickySessions, the one property without a key.
 */
namespace Agility.Configuration.OnPremiseMultiTenancy
{
    public class WebSettings
    {
        private string[] keyNames = new string[] {Constants.CoreServicesLocation,
                                                Constants.MinifyDeployedForms,
                                                Constants.CorsAllowedOrigins,
                                                Constants.OnlineHelpURL };

        public WebSettings()
        {
        }

        public string CoreServicesLocation { get; set; }
        /// <summary>
        /// Defaults to false until set.
        /// </summary>
        public bool EnableStickySessions { get; set; }
        public bool MinifyDeployedForms { get; set; }
        public string CorsAllowedOrigins { get; set; }
        public string OnlineHelpURL { get; set; }

        [System.ComponentModel.Browsable(false)]
        public string[] KeyNames
        {
            get { return keyNames; }
        }
    }
}
