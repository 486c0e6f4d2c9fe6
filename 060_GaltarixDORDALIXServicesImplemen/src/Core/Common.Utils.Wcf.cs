/*
 * Wraps a ChannelFactory built from a named endpoint configuration. The constructors can swap the
 * configured address's scheme, host and port while its path and query stay. Every channel from
 * OpenChannel comes from the one factory. Dispose closes that factory and falls back to Abort when
 * Close fails with a communication or timeout error.
 */
using System;
using System.ServiceModel;

namespace Galtarix.Common.Utils.Wcf
{
    /// <summary>
    /// A client of a WCF service: the endpoint configuration named in the application's
    /// configuration, optionally pointed at another address.
    /// </summary>
    public class WcfClient<T> : IDisposable
    {
        private readonly ChannelFactory<T> _factory;

        public WcfClient(string endpointConfigurationName)
        {
            _factory = new ChannelFactory<T>(endpointConfigurationName);
        }

        /// <summary>
        /// The configured endpoint at the service path of the given server.
        /// </summary>
        public WcfClient(string endpointConfigurationName, Uri server)
            : this(endpointConfigurationName)
        {
            if (server != null)
            {
                _factory.Endpoint.Address = new EndpointAddress(Rebase(_factory.Endpoint.Address.Uri, server.Scheme, server.Host, server.Port));
            }
        }

        public WcfClient(string endpointConfigurationName, string scheme, string host, int port)
            : this(endpointConfigurationName)
        {
            _factory.Endpoint.Address = new EndpointAddress(Rebase(_factory.Endpoint.Address.Uri, scheme, host, port));
        }

        private static Uri Rebase(Uri configured, string scheme, string host, int port)
        {
            var builder = new UriBuilder(configured) { Scheme = scheme, Host = host, Port = port };
            return builder.Uri;
        }

        public T OpenChannel()
        {
            return _factory.CreateChannel();
        }

        public void Dispose()
        {
            try
            {
                _factory.Close();
            }
            catch (CommunicationException)
            {
                // A faulted factory throws on Close, and Abort releases it without throwing; other
                // exception types still propagate.
                _factory.Abort();
            }
            catch (TimeoutException)
            {
                _factory.Abort();
            }
        }
    }
}
