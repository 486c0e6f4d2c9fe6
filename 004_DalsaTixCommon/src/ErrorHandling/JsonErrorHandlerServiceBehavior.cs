/*
 * Adds a JsonErrorHandler to the channel dispatcher of each service endpoint this behavior is
 * applied to. The other three interface members do nothing, so client endpoints and binding
 * parameters are left as they are.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace DalsaTix.Common.ErrorHandling
{
    //https://msdn.microsoft.com/en-us/library/ff384838.aspx#Y98
    //https://msdn.microsoft.com/en-us/library/ff384834.aspx
    public sealed class JsonErrorHandlerServiceBehavior : IEndpointBehavior
    {
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            // With any of these null, the endpoint gets no handler and no error is raised.
            if (endpoint == null || endpointDispatcher == null || endpointDispatcher.ChannelDispatcher == null)
                return;
            endpointDispatcher.ChannelDispatcher.ErrorHandlers.Add(new JsonErrorHandler());
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
