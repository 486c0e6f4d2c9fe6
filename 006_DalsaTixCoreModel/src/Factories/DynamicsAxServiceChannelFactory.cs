/*
 * Hands out WCF channels of type TChannel. If an address was given, they come from a
 * ChannelFactory built from either an endpoint configuration name or a BasicHttpBinding plus that
 * address. If the address is null, TChannel is resolved through DependencyInjector instead. The
 * choice is fixed at construction by whether channelFactory was set, and Dispose closes that
 * factory only in the first case.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using DalsaTix.Common.Utilities;

namespace DalsaTix.Core.Model.Factories
{
    public class DynamicsAxServiceChannelFactory<TChannel> : IDisposable
        where TChannel : class
    {
        private ChannelFactory<TChannel> channelFactory;

        public DynamicsAxServiceChannelFactory(string endpointConfigurationName, EndpointAddress remoteAddress)
        {
            // A null address leaves channelFactory null, which sends every CreateChannel call to
            // the injector.
            if (remoteAddress != null)
            {
                this.channelFactory = new ChannelFactory<TChannel>(endpointConfigurationName, remoteAddress);
            }
        }

        public DynamicsAxServiceChannelFactory(BasicHttpBinding basicHttpBinding, EndpointAddress remoteAddress)
        {
            if (remoteAddress != null)
            {
                this.channelFactory = new ChannelFactory<TChannel>(basicHttpBinding, remoteAddress);
            }
        }

        public TChannel CreateChannel()
        {
            TChannel service = null;
            if (this.channelFactory != null)
            {
                service = this.channelFactory.CreateChannel();
            }
            else
            {
                service = (TChannel)DependencyInjector.ResolveType(typeof(TChannel));
            }

            // A null from either path is reported as InvalidCastException instead of being
            // returned.
            if (service == null)
            {
                throw new System.InvalidCastException();
            }

            return service;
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
                this.channelFactory.Close();
            }
        }
    }
}
