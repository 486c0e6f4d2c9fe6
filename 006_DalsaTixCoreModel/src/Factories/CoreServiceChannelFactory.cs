using System;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Factories
{
    /// <summary>
    /// Makes channels to one of the core services: from the named endpoint of the configuration
    /// file, at the address given when there is one (else at the endpoint's own address).
    /// </summary>
    public class CoreServiceChannelFactory<TChannel> : IDisposable
        where TChannel : class
    {
        private ChannelFactory<TChannel> channelFactory;

        public CoreServiceChannelFactory(string endpointConfigurationName, EndpointAddress remoteAddress)
        {
            this.channelFactory = remoteAddress != null
                ? new ChannelFactory<TChannel>(endpointConfigurationName, remoteAddress)
                : new ChannelFactory<TChannel>(endpointConfigurationName);
        }

        public TChannel CreateChannel()
        {
            return this.channelFactory.CreateChannel();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && this.channelFactory != null)
            {
                if (this.channelFactory.State == CommunicationState.Faulted)
                {
                    this.channelFactory.Abort();
                }
                else
                {
                    this.channelFactory.Close();
                }

                this.channelFactory = null;
            }
        }
    }
}
