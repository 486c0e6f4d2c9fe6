namespace DalsaTix.Core.OpenAPI
{
    using System;
    using System.Net;
    using System.Security.Cryptography.X509Certificates;

    /// <summary>
    /// Custom Web Client.
    /// </summary>
    public class CustomWebClient : WebClient
    {
        /// <summary>
        /// Member variable for caching X509 Certificate.
        /// </summary>
        private X509Certificate2 certificate;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomWebClient"/> class.
        /// </summary>
        /// <param name="certificate">X509Certificate certificate</param>
        public CustomWebClient(X509Certificate2 certificate)
            : base()
        {
            this.certificate = certificate;
        }

        /// <summary>
        /// Overrides GetWebRequest method in WebClient.
        /// </summary>
        /// <param name="address">Uri of service/API endpoint.</param>
        /// <returns>WebRequest</returns>
        protected override WebRequest GetWebRequest(Uri address)
        {
            // The address must be http or https, or this cast fails. The request is built
            // by the base method, and Credentials is also set here.
            var request = (HttpWebRequest)base.GetWebRequest(address);
            request.ClientCertificates.Add(this.certificate);
            request.Credentials = this.Credentials;
            return request;
        }
    }
}
