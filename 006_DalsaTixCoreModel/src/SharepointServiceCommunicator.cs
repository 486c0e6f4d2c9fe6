using System.ServiceModel;
using System.Net;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Integration;

namespace DalsaTix.Core.Model
{
    public static class SharepointServiceCommunicator
    {
        /// <summary>
        /// Creates the sharepoint service channel factory.
        /// </summary>
        /// <param name="sharepointServiceLocation">The sharepoint service location.</param>
        /// <returns>A new instance of the SharepointCommunicatorServiceChannelFactory.</returns>
        public static SharepointServiceChannelFactory<ISharepointCommunicatorService>
                                CreateSharepointServiceChannelFactory(string sharepointServiceLocation)
        {
            EndpointAddress address = SetupEndpointAddress(sharepointServiceLocation);

            // The endpoint configuration name and the address go together to the factory, and the
            // address is null when no location was given.
            SharepointServiceChannelFactory<ISharepointCommunicatorService> factory = new SharepointServiceChannelFactory<ISharepointCommunicatorService>("SharepointCommunicatorServiceEndpoint", address);

            return factory;
        }
        /// <summary>
        /// Setups the endpoint address.
        /// </summary>
        /// <param name="sharepointServiceLocation">The sharepoint service location.</param>
        /// <returns>The setup EndpointAddress.</returns>
        private static EndpointAddress SetupEndpointAddress(string sharepointServiceLocation)
        {
            EndpointAddress address = null;

            // A null or empty location gives a null address and leaves the proxy credentials
            // untouched.
            if (string.IsNullOrEmpty(sharepointServiceLocation) == false)
            {
                // Credentials are set before the address is built. The change is process-wide, so
                // every later WebRequest through the default proxy uses the current security
                // context.
                InitializeCredentials();
                address = new EndpointAddress(sharepointServiceLocation);
            }

            return address;
        }

        /// <summary>
        /// Initializes credential information based on current environment.
        /// </summary>
        private static void InitializeCredentials()
        {
            WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
        }
    }
}
