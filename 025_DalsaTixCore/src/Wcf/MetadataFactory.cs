namespace DalsaTix.Core.Wcf
{
    using System;
    using System.Net;
    using System.Security.Cryptography.X509Certificates;
    using System.ServiceModel.Description;

    /// <summary>
    /// Where and how to read the metadata (WSDL) of a web service.
    /// </summary>
    public class MetadataResolverOptions
    {
        /// <summary>Gets or sets the address of the service or of its WSDL.</summary>
        public string MetadataLocation { get; set; }

        /// <summary>Gets or sets the credentials sent with the metadata request.</summary>
        public ICredentials Credentials { get; set; }

        /// <summary>Gets or sets the client certificate sent with the metadata request, if any.</summary>
        public X509Certificate2 ClientCertificate { get; set; }
    }

    /// <summary>
    /// Reads the metadata of a web service: its WSDL and the schemas it imports, over HTTP GET.
    /// </summary>
    public static class MetadataFactory
    {
        /// <summary>
        /// Gets the metadata set of the service at options.MetadataLocation; "?wsdl" is added when the address has no query.
        /// </summary>
        public static MetadataSet GetMetadataSet(MetadataResolverOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            UriBuilder location = new UriBuilder(options.MetadataLocation);
            if (string.IsNullOrEmpty(location.Query))
            {
                location.Query = "wsdl";
            }

            CertificateMetadataExchangeClient client = new CertificateMetadataExchangeClient(location.Uri, options.ClientCertificate);
            client.ResolveMetadataReferences = true;
            client.MaximumResolvedReferences = int.MaxValue;
            client.HttpCredentials = options.Credentials;
            return client.GetMetadata();
        }

        /// <summary>
        /// Reads the metadata over HTTP GET, sending the client certificate with each request.
        /// </summary>
        private class CertificateMetadataExchangeClient : MetadataExchangeClient
        {
            private readonly X509Certificate2 clientCertificate;

            public CertificateMetadataExchangeClient(Uri address, X509Certificate2 clientCertificate)
                : base(address, MetadataExchangeClientMode.HttpGet)
            {
                this.clientCertificate = clientCertificate;
            }

            protected override HttpWebRequest GetWebRequest(Uri location, string dialect, string identifier)
            {
                HttpWebRequest request = base.GetWebRequest(location, dialect, identifier);
                if (this.clientCertificate != null)
                {
                    request.ClientCertificates.Add(this.clientCertificate);
                }

                return request;
            }
        }
    }
}
