namespace Galtarix.TaldeRo.Install.Common
{
    /// <summary>
    /// The e-mail settings of an install; ConfigurationEntity keeps one in its EmailConfig.
    /// </summary>
    public class EmailConfigEntity
    {
        public string HostName { get; set; }

        public string PortNumber { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Null when the install does not say; written as false.
        /// </summary>
        public bool? EnableSSL { get; set; }

        public bool? InternationalCharacterSupport { get; set; }

        public string FromAddress { get; set; }

        public string BccAddress { get; set; }

        /// <summary>
        /// Basic or OAuth (an EmailAuthenticationMode name); empty means Basic.
        /// </summary>
        public string AuthenticationMode { get; set; }

        public string OAuthAccessTokenUrl { get; set; }

        public string OAuthClientId { get; set; }

        public string OAuthClientSecret { get; set; }

        public string OAuthScope { get; set; }
    }
}
