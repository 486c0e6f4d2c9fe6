using System.ServiceModel;

namespace DalsaTix.Core.Model.Factories
{
    /// <summary>
    /// Creates channels to the Sharepoint communicator service, as the other integration channel
    /// factories do: from the endpoint configuration and address, or through the dependency
    /// injector when no address is given.
    /// </summary>
    public class SharepointServiceChannelFactory<TChannel> : DynamicsAxServiceChannelFactory<TChannel>
        where TChannel : class
    {
        public SharepointServiceChannelFactory(string endpointConfigurationName, EndpointAddress remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }
    }
}
