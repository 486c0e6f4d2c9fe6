/*
 * Endpoint behavior that plugs a CultureMessageInspector into both the client runtime and the
 * service dispatch runtime, so outgoing calls carry a culture header and incoming calls set the
 * thread culture. CultureBehaviorExtensionElement creates it from configuration.
 */
namespace DalsaTix.Common.Culture
{
    using System.ServiceModel.Configuration;
    using System.ServiceModel.Description;
    using System.ServiceModel.Dispatcher;

    public class CultureBehavior : IEndpointBehavior
    {
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            // Null guard: without a client runtime, no inspector is registered.
            if (clientRuntime != null)
            {
                clientRuntime.MessageInspectors.Add(new CultureMessageInspector());
            }
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            if (endpointDispatcher != null)
            {
                endpointDispatcher.DispatchRuntime.MessageInspectors.Add(new CultureMessageInspector());
            }
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, System.ServiceModel.Channels.BindingParameterCollection bindingParameters)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
