/*
 * Holds the integration server's web settings: the core and core integration service locations and
 * the online help URL, each a string. KeyNames lists the three matching config keys, and
 * Browsable(false) keeps it out of a PropertyGrid.
 */
namespace Agility.Configuration.IntegrationServer
{
    public class WebSettings
    {
        private string[] keyNames = new string[] { Constants.CoreServicesLocation,
                                                   Constants.CoreIntegrationServicesLocation,
                                                   Constants.OnlineHelpURL };

        public WebSettings()
        {
        }

        public string CoreIntegrationServicesLocation { get; set; }
        public string CoreServicesLocation { get; set; }
        [System.ComponentModel.Browsable(false)]
        public string[] KeyNames
        {
            get { return keyNames; }
        }
        public string OnlineHelpURL { get; set; }
    }
}
