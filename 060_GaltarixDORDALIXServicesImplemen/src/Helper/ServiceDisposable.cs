namespace Galtarix.DORDALIX.Services.Implementation.Helper
{
	using System;
	using System.ServiceModel;

	using Galtarix.DORDALIX.Utils;

	/// <summary>
	/// Manages disposal of a ChannelFactory object
	/// </summary>
	/// <typeparam name="I"></typeparam>
	public class ServiceDisposable<I> : IDisposable where I : class
	{
		private static readonly bool http = false;
		private ChannelFactory<I> _channelFactory;
		private I _channel;

		private ServiceDisposable(ChannelFactory<I> channelFactory, I channel)
		{
			this._channelFactory = channelFactory;
			this._channel = channel;
		}

		internal static ServiceDisposable<I> Construct<C>(string clientEndpointName) where C : class, I, new()
		{
		    // Inside the hosting process the service class is created directly, with no channel
		    // factory, so Dispose has nothing to close.
		    if ((!http) && (ServiceFactory.IsHostingProcess))
            {
		        C server = new C();
		        return new ServiceDisposable<I>(null, server);
		    }

			// This branch needs http to be true; it appends "HTTP" to select the HTTP variant of
			// the endpoint.
			if (http)
			{
				clientEndpointName += "HTTP";
			}

			var cf = new ChannelFactory<I>(clientEndpointName);

			return new ServiceDisposable<I>(cf, (I) null);
		}

		/// <summary>
		/// Returns instance of a WCF service.
		/// </summary>
		public I Service
		{
			get
			{
				// The channel is created lazily on first access and then reused for the lifetime
				// of this wrapper.
				if (null == this._channel)
				{
					this._channel = this._channelFactory.CreateChannel();
				}
				return this._channel;
			}
		}

		/// <summary>
		/// Closes the channel factory, if it is not NULL; aborts it when closing fails.
		/// </summary>
		public void Dispose()
		{
			if (null != this._channelFactory)
			{
				try
				{
					// Close can throw when the factory is faulted; Abort then releases it without
					// throwing.
					this._channelFactory.Close();
				}
				catch
				{
					this._channelFactory.Abort();
				}
			}
		}
	}
}
