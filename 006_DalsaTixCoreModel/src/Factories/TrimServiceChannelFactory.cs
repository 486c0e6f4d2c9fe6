using System.ServiceModel;

namespace DalsaTix.Core.Model.Factories
{
    /// <summary>
    /// Creates channels to the Trim communicator service, as the other integration channel
    /// factories do: from the endpoint configuration and address, or through the dependency
    /// injector when no address is given.
    /// </summary>
    public class TrimServiceChannelFactory<TChannel> : DynamicsAxServiceChannelFactory<TChannel>
        where TChannel : class
    {
        public TrimServiceChannelFactory(string endpointConfigurationName, EndpointAddress remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }
    }
}
