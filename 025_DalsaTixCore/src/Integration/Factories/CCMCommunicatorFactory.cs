/*
 * Decides which CCM communicator to hand out for a site. After the URL whitelist check, it calls
 * the site's capabilities service and returns a CCMCommunicator50 when the service reports both
 * the partner and the component as available, and a CCMCommunicator45 otherwise. That call reads
 * partner, customer and application credentials from the site settings and builds its endpoint
 * from the URL plus the PortNumber setting. It picks an HTTP or HTTPS binding from the URL's
 * scheme. Failures of the call are translated into specific system exceptions where recognised and
 * otherwise rethrown, so no communicator is returned when the check itself fails.
 */
namespace DalsaTix.Core.Integration.Factories
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Net;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Text;

    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using Core.Integration.CCM;
    using DalsaTix.Core.Integration.CCM.ServiceReferences;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Interfaces.Integration;
    using DalsaTix.Core.Server;

    /// <summary>
    /// Class that instantiates a new instance of a communicator according to
    /// the integration site summary type.
    /// </summary>
    public static class CCMCommunicatorFactory
    {
        /// <summary>
        /// Used to create a communicator suitable for a given instance of
        /// IntegrationSiteSummary.
        /// </summary>
        /// <param name="siteSummary">The site information provided for the CCM Communicator creation.</param>
        /// <returns>An instance of ISCcmCommunicator.</returns>
        public static ICCMCommunicator CreateCommunicator(IntegrationSiteSummary siteSummary)
        {
            // The URL is checked against the whitelist before anything is sent to it, for both
            // versions.
            if (siteSummary != null && !string.IsNullOrEmpty(siteSummary.WebServiceUrl))
            {
                // Skipped when the site is null or its URL is empty; the version check below still
                // runs in those cases.
                WhitelistValidator.ValidateForServiceUrlWhitelist(siteSummary.WebServiceUrl);
            }

            // A successful call costs one request to the capabilities service. A false value in
            // either flag falls back to CCMCommunicator45 instead of failing.
            if (IsServerRunningCCM50(siteSummary))
            {
                return new CCMCommunicator50(siteSummary);
            }

            return new CCMCommunicator45(siteSummary);
        }

        /// <summary>
        /// Returns true only if the service sets both out flags to true. Any exception goes through
        /// ProcessException, which throws a translated exception for known types; for any other
        /// type the bare throw rethrows the original with its stack trace intact.
        /// </summary>
        private static bool IsServerRunningCCM50(IntegrationSiteSummary siteSummary)
        {
            bool isComponentOk;
            bool isPartnerOk;
            // These empty defaults mean a missing partner or customer setting is sent as an empty
            // value instead of causing a failure.
            var ccmVersion = string.Empty;
            var partnerId = string.Empty;
            var customerId = string.Empty;
            var appKey = string.Empty;
            var appName = string.Empty;

            try
            {
                // Names are compared with ==, so they must match exactly, case included, and the
                // first matching setting wins.
                var partnerSetting = siteSummary.IntegrationSiteSettings.FirstOrDefault(setting => setting.Name == "PartnerId");
                if (partnerSetting != null)
                {
                    partnerId = partnerSetting.Value;
                }

                var customerIdSetting = siteSummary.IntegrationSiteSettings.FirstOrDefault(setting => setting.Name == "CustomerId");
                if (customerIdSetting != null)
                {
                    customerId = customerIdSetting.Value;
                }

                var appKeySetting = siteSummary.IntegrationSiteSettings.FirstOrDefault(setting => setting.Name == "ApplicationKey");
                if (appKeySetting != null)
                {
                    appKey = appKeySetting.Value;
                }

                var appNameSetting = siteSummary.IntegrationSiteSettings.FirstOrDefault(setting => setting.Name == "ApplicationName");
                if (appNameSetting != null)
                {
                    appName = appNameSetting.Value;
                }

                // Throws before any request if the URL is empty or PortNumber is missing or not a
                // number. FormatException and InvalidOperationException are not among the types
                // ProcessException translates, so they are rethrown as they are.
                var endpointAddress = CreateCapabilitiesEndpoint(siteSummary.WebServiceUrl, siteSummary.IntegrationSiteSettings);

                // The using block disposes the client once the call returns or throws.
                using (var client = new TPInTheCloudVerificationClient(CreateBinding(siteSummary.WebServiceUrl), endpointAddress))
                {
                    // The scope makes OperationContext.Current belong to this client's channel, so
                    // the header added below goes out with the call made inside the same scope.
                    using (new OperationContextScope((IContextChannel)client.InnerChannel))
                    {
                        // The Authorization header is sent only when both ApplicationKey and
                        // ApplicationName are set; if either is missing, the request goes out
                        // without credentials.
                        if (!string.IsNullOrEmpty(appKey) && !string.IsNullOrEmpty(appName))
                        {
                            var rmp = new HttpRequestMessageProperty();
                            // This is Basic authentication: for a name N and key K the header is
                            // "Basic " followed by the Base64 of the ASCII bytes of "N:K". ASCII
                            // encoding turns any non-ASCII character into '?'.
                            rmp.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(appName + ":" + appKey));
                            OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = rmp;
                        }

                        // The contract name, version and trace id are fixed strings. The service
                        // returns the two flags and a version string through the out parameters.
                        client.CCMCapabilitiesVerifyContractTypeAvailableV1(partnerId, customerId, "KTACCMDistribution", "V2", "DefaultKTATraceId", out isPartnerOk, out isComponentOk, out ccmVersion);
                    }
                }
            }
            catch (Exception exception)
            {
                ProcessException(exception);
                throw;
            }

            // The non-short-circuit & is harmless here, because this line is reached only after
            // the out call has assigned both flags.
            return isPartnerOk & isComponentOk;
        }

        /// <summary>
        /// For example, URL U with PortNumber 8080 gives U:8080/ccm/Capabilities/, so the URL must
        /// carry a scheme and host but no port, path or trailing slash. First throws if PortNumber
        /// is absent, and int.Parse throws if its value is not an integer. The invariant culture
        /// keeps both parsing and formatting the same on every machine.
        /// </summary>
        private static EndpointAddress CreateCapabilitiesEndpoint(string webServiceUrl, IntegrationSiteSettingCollection siteSettings)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("webServiceUrl", webServiceUrl);
            var portNumber = int.Parse(siteSettings.First(x => x.Name == "PortNumber").Value, CultureInfo.InvariantCulture);
            var serviceUrl = string.Format(CultureInfo.InvariantCulture, "{0}:{1}/ccm/Capabilities/", webServiceUrl, portNumber);
            return new EndpointAddress(serviceUrl);
        }

        private static HttpBindingBase CreateBinding(string webServiceUrl)
        {
            return webServiceUrl.StartsWith("https://", StringComparison.OrdinalIgnoreCase) ? CreateBasicHttpsBinding() : CreateBasicHttpBinding();
        }

        /// <summary>
        /// Both bindings share the name and the int.MaxValue message size limit and differ only in
        /// transport security. Neither sends a transport client credential, so the Basic header
        /// above is the only credential they carry.
        /// </summary>
        private static BasicHttpBinding CreateBasicHttpBinding()
        {
            return new BasicHttpBinding
            {
                Name = "ITPInTheCloud",
                MaxReceivedMessageSize = int.MaxValue,
                Security = { Mode = BasicHttpSecurityMode.None, Transport = { ClientCredentialType = HttpClientCredentialType.None } }
            };
        }

        private static BasicHttpsBinding CreateBasicHttpsBinding()
        {
            return new BasicHttpsBinding
            {
                Name = "ITPInTheCloud",
                MaxReceivedMessageSize = int.MaxValue,
                Security = { Mode = BasicHttpsSecurityMode.Transport, Transport = { ClientCredentialType = HttpClientCredentialType.None } }
            };
        }

        /// <summary>
        /// Matches exact types with GetType() ==, so subclasses of these exceptions are not
        /// translated. A fault whose error code is "101" becomes CcmNotLicensed, any other fault
        /// becomes CcmFaultDuringLicensing carrying the fault's message, and
        /// EndpointNotFoundException becomes CcmEndpontNotFound. Any other exception makes this
        /// method return, so the caller rethrows the original.
        /// </summary>
        private static void ProcessException(Exception ex)
        {
            if (ex.GetType() == typeof(FaultException<DorvivioFaultV1>))
            {
                var faultException = ex as FaultException<DorvivioFaultV1>;
                if (faultException.Detail.errorcode == "101")
                {
                    throw ExceptionHandler.CreateSystemException(
                        ErrorCode.CcmNotLicensed,
                        ex);
                }

                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.CcmFaultDuringLicensing,
                    ex,
                    faultException.Detail.message);
            }

            if (ex.GetType() == typeof(EndpointNotFoundException))
            {
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.CcmEndpontNotFound,
                    ex);
            }
        }
    }
}
