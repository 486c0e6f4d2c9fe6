/*
 * Adds a ReplayProtectionMessageInspector to each endpoint's dispatch runtime on the service side;
 * the client, binding-parameter and validation hooks do nothing.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace DalsaTix.Core
{
    public class ReplayProtectionBehavior : IEndpointBehavior
    {
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
           
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            // A null dispatcher is skipped, leaving that endpoint without the inspector.
            if (endpointDispatcher != null)
            {
                endpointDispatcher.DispatchRuntime.MessageInspectors.Add(new ReplayProtectionMessageInspector());
            }
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
           
        }

        public void Validate(ServiceEndpoint endpoint)
        {
           
        }
    }
}
