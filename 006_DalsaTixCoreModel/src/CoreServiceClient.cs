using Agility.Common.Validation;
using System.ServiceModel;

namespace DalsaTix.Core.Model
{
	/// <summary>
	/// Client which can handle multiple channels to the endpoint
	/// </summary>
	/// <typeparam name="TChannel"> Channel type </typeparam>
	internal class CoreServiceClient<TChannel> : ClientBase<TChannel> where TChannel : class
	{
		/// <summary>
		/// Constructor for the service client
		/// </summary>
		/// <param name="endpointConfigurationName"> Name of the endpoint </param>
		/// <param name="remoteAddress"> Address of the endpoint </param>
		public CoreServiceClient(string endpointConfigurationName, EndpointAddress remoteAddress) : 
			base(endpointConfigurationName, remoteAddress)
		{
		}

		/// <summary>
		/// Exposes the internal channel
		/// </summary>
		public TChannel InternalChannel
		{
			// Exposes the base ClientBase channel so callers can invoke the contract directly.
			get 
			{
				return this.Channel;
			}
		}
	}
}
