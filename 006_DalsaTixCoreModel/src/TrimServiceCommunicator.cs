using System.Net;
using System.ServiceModel;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Integration;

namespace DalsaTix.Core.Model
{
    /// <summary>
    /// Static class for TRIM Communicator setup and communication methods.
    /// </summary>
    public static class TrimServiceCommunicator
    {
        /// <summary>
        /// Creates the TRIM service channel factory.
        /// </summary>
        /// <param name="trimServiceLocation">The TRIM service location.</param>
        /// <returns>TRIM service channel factory.</returns>
        public static TrimServiceChannelFactory<ITrimCommunicatorService> CreateTrimServiceChannelFactory(string trimServiceLocation)
        {
            // Null when the location is null or empty; the factory is then built from the endpoint
            // configuration only.
            var trimEndpoint = SetupEndpointAddress(trimServiceLocation);
            // The name must match an endpoint configuration section, which supplies binding and
            // contract settings.
            return new TrimServiceChannelFactory<ITrimCommunicatorService>("TrimCommunicatorServiceEndpoint", trimEndpoint);
        }

        /// <summary>
        /// Initializes the endpoint address.
        /// </summary>
        /// <param name="trimServiceLocation">The TRIM service location.</param>
        /// <returns>An EndpointAddress object.</returns>
        private static EndpointAddress SetupEndpointAddress(string trimServiceLocation)
        {
            EndpointAddress trimServiceLocationResult = null;
            if (!string.IsNullOrEmpty(trimServiceLocation))
            {
                // Runs before the address is built and only when a location is given, so an empty
                // location leaves proxy credentials unchanged.
                InitializeCredentials();
                // Throws UriFormatException if the location is not a valid absolute URI.
                trimServiceLocationResult = new EndpointAddress(trimServiceLocation);
            }

            return trimServiceLocationResult;
        }

        /// <summary>
        /// Initializes the default network credentials.
        /// </summary>
        private static void InitializeCredentials()
        {
            // Sets process-wide proxy credentials to the current Windows identity, affecting every
            // later WebRequest that uses the default proxy.
            WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
        }
    }
}
