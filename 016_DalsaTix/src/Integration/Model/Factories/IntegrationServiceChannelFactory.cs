/*
 * Wraps a WCF ChannelFactory for the given contract type, built either from a named endpoint
 * configuration or from a BasicHttpBinding. Both constructors create the factory only when the
 * remote address is non-null; with a null address the field stays null and later disposal does
 * nothing.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace DalsaTix.Integration.Model.Factories
{
    public class IntegrationServiceChannelFactory<TChannel> : IDisposable where TChannel : class
    {
        private ChannelFactory<TChannel> channelFactory;

        public IntegrationServiceChannelFactory(string endpointConfigurationName, EndpointAddress remoteAddress)
        {
            if (remoteAddress != null)
            {
                channelFactory = new ChannelFactory<TChannel>(endpointConfigurationName, remoteAddress);
            }
        }

        public IntegrationServiceChannelFactory(BasicHttpBinding basicHttpBinding, EndpointAddress remoteAddress)
        {
            if (remoteAddress != null)
            {
                channelFactory = new ChannelFactory<TChannel>(basicHttpBinding, remoteAddress);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The factory is closed only on an explicit Dispose call, and a factory that was never
            // created is skipped.
            if (disposing && channelFactory != null)
            {
                channelFactory.Close();
            }
        }
    }
}
