/*
 * Holds settings for SAML requests: a callback location and an issuer, which start empty, plus a
 * signed-request flag and a destination URL.
 */
namespace DalsaTix.Core.Model.Authentication.Saml
{
    /// <summary>
    /// Application settings.
    /// </summary>
    public class AppSettings
    {
        private string callbackLocation = string.Empty;
        private string issuer = string.Empty;

        public string CallbackLocation
        {
            get { return this.callbackLocation; }
            set { this.callbackLocation = value; }
        }

        public string Issuer
        {
            get { return this.issuer; }
            set { this.issuer = value; }
        }

        /// <summary>
        /// As auto-properties, these start as false and null, unlike the fields above, which start
        /// as "".
        /// </summary>
        public bool IsSignedRequest
        {
            get;
            set;
        }

        public string DestinationUrl
        {
            get;
            set;
        }
    }
}
