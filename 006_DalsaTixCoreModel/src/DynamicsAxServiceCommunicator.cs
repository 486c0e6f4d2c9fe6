/*
 * Builds a WCF channel factory for the communicator service from the endpoint configuration named
 * DynamicsAxCommunicatorServiceEndpoint and a caller-supplied address.
 */
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Integration;
using System;
using System.Net;
using System.ServiceModel;

namespace DalsaTix.Core.Model
{
	public static class DynamicsAxServiceCommunicator
	{
		public static DynamicsAxServiceChannelFactory<IDynamicsAxCommunicatorService> CreateDynamicsAxServiceChannelFactory(string dynamicsAxServiceLocation)
		{
			EndpointAddress endpointAddress = SetupEndpointAddress(dynamicsAxServiceLocation);

			return new DynamicsAxServiceChannelFactory<IDynamicsAxCommunicatorService>("DynamicsAxCommunicatorServiceEndpoint",
																				       endpointAddress);
		}

		private static EndpointAddress SetupEndpointAddress(string dynamicsAxServiceLocation)
		{
			EndpointAddress endpointAddress = null;

			// A null or empty location leaves the address null and skips the credential setup, but
			// the null address is still passed to the factory.
			if(!String.IsNullOrEmpty(dynamicsAxServiceLocation))
			{
				InitializeCredentials();

				endpointAddress = new EndpointAddress(dynamicsAxServiceLocation);
			}

			return endpointAddress;
		}

		private static void InitializeCredentials()
		{
			// Sets credentials on the process-wide default proxy, which affects every later
			// request that uses it.
			WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
		}
	}
}
