/*
 * Adds, to each endpoint of each ChannelDispatcher of the service it decorates, a message
 * inspector that sets the HTTP status of outgoing fault replies to 200. WCF calls
 * ApplyDispatchBehavior when the service host opens. The inspector leaves requests alone and
 * changes only replies that are faults, just before they are sent.
 */
namespace DalsaTix.Common.ErrorHandling
{
    using System;
    using System.Collections.ObjectModel;
    using System.Net;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.ServiceModel.Dispatcher;

    /// <summary>
    /// Sends faults with HTTP status 200, so that a Silverlight client (whose browser stack hides
    /// the body of any other status) can read the fault details.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SilverlightFaultBehaviorAttribute : Attribute, IServiceBehavior
    {
        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            // Other kinds of channel dispatcher expose no endpoints, so they are skipped.
            foreach (ChannelDispatcherBase channelDispatcher in serviceHostBase.ChannelDispatchers)
            {
                if (channelDispatcher is ChannelDispatcher dispatcher)
                {
                    foreach (EndpointDispatcher endpoint in dispatcher.Endpoints)
                    {
                        endpoint.DispatchRuntime.MessageInspectors.Add(new SilverlightFaultMessageInspector());
                    }
                }
            }
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        private sealed class SilverlightFaultMessageInspector : IDispatchMessageInspector
        {
            /// <summary>
            /// There is nothing to hand on to BeforeSendReply, so the correlation state is null.
            /// </summary>
            public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
            {
                return null;
            }

            public void BeforeSendReply(ref Message reply, object correlationState)
            {
                if (reply != null && reply.IsFault)
                {
                    // Assigning this property replaces any HTTP response property already on the
                    // reply, so a status set earlier in it is lost.
                    reply.Properties[HttpResponseMessageProperty.Name] = new HttpResponseMessageProperty { StatusCode = HttpStatusCode.OK };
                }
            }
        }
    }
}
