namespace DalsaTix.Common.Security
{
    using System;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Configuration;
    using System.ServiceModel.Description;
    using System.ServiceModel.Dispatcher;
    using System.Diagnostics.CodeAnalysis;
    using DalsaTix.Common.Utilities;

    /// <summary>
    /// Behavior extension class for Streaming Response. Defines the message inspector and has empty implementation of other methods of IEndpointBehavior.
    /// </summary>
    public class StreamingWebResponseBehavior : IEndpointBehavior
    {
        /// <summary>
        /// This method is not applicable to services
        /// </summary>
        /// <param name="endpoint">Service End point</param>
        /// <param name="clientRuntime">Service runtime</param>
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
        }

        /// <summary>
        /// This method sets the IDispatchMessageInspector to the DispatchRuntime of the service end point
        /// </summary>
        /// <param name="endpoint">Service End point</param>
        /// <param name="endpointDispatcher">Endpoint dispatcher</param>
        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            if (endpointDispatcher != null)
            {
                endpointDispatcher.DispatchRuntime.MessageInspectors.Add(new StreamingWebResponseMessageInspector());
            }
        }

        /// <summary>
        /// This method is not required. Has empty implementation.
        /// </summary>
        /// <param name="endpoint">Service End point</param>
        /// <param name="bindingParameters">Binding parameters</param>
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        /// <summary>
        /// This method is required. Has empty implementation.
        /// </summary>
        /// <param name="endpoint">Service End point</param>
        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }

    /// <summary>
    /// Behavior extension element class. Used to map body and behavior extensions.
    /// </summary>
    public class StreamingWebResponseBehaviorExtensionElement : BehaviorExtensionElement
    {
        /// <summary>
        /// Gets the type of the Behavior
        /// </summary>
        public override Type BehaviorType
        {
            get { return typeof(StreamingWebResponseBehavior); }
        }

        /// <summary>
        /// Creates a new StreamingWebResponseBehavior
        /// </summary>
        /// <returns>Behavior object instance</returns>
        protected override object CreateBehavior()
        {
            return new StreamingWebResponseBehavior();
        }
    }

    public class WebRequestBehaviorExtensionElement : BehaviorExtensionElement
    {
        /// <summary>
        /// Gets the type of the Behavior
        /// </summary>
        public override Type BehaviorType
        {
            get { return typeof(WebRequestBehavior); }
        }

        /// <summary>
        /// Creates a new WebRequestBehavior
        /// </summary>
        /// <returns>Behavior object instance</returns>
        protected override object CreateBehavior()
        {
            return new WebRequestBehavior();
        }
    }

    public class WebRequestBehavior : IEndpointBehavior
    {
        /// <summary>
        /// This method sets the IClientMessageInspector to the ClientRuntime of the service end point
        /// </summary>
        /// <param name="endpoint">Service End point</param>
        /// <param name="clientRuntime">Service runtime</param>
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            if (clientRuntime != null)
            {
                clientRuntime.MessageInspectors.Add(new WebRequestMessageInspector());
            }
        }

        /// <summary>
        /// This method sets the IDispatchMessageInspector to the DispatchRuntime of the service end point
        /// </summary>
        /// <param name="endpoint">Service End point</param>
        /// <param name="endpointDispatcher">Endpoint dispatcher</param>
        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            if (endpointDispatcher != null)
            {
                endpointDispatcher.DispatchRuntime.MessageInspectors.Add(new WebRequestMessageInspector());
            }
        }

        /// <summary>
        /// This method is not required. Has empty implementation.
        /// </summary>
        /// <param name="endpoint">Service End point</param>
        /// <param name="bindingParameters">Binding parameters</param>
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        /// <summary>
        /// This method is required. Has empty implementation.
        /// </summary>
        /// <param name="endpoint">Service End point</param>
        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }

    /// <summary>
    /// Message inspector class for Streaming Response. Blanks the Server header of the reply and adds the strict transport security header.
    /// </summary>
    public class StreamingWebResponseMessageInspector : IDispatchMessageInspector
    {
        /// <summary>
        /// This method is not required. Has empty implementation.
        /// </summary>
        /// <param name="request">Message Request</param>
        /// <param name="channel">Client channel</param>
        /// <param name="instanceContext">Context of the service instance</param>
        /// <returns>NULL</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "culture", Justification = "It is required for debugging purpose")]
        public object AfterReceiveRequest(ref System.ServiceModel.Channels.Message request, System.ServiceModel.IClientChannel channel, System.ServiceModel.InstanceContext instanceContext)
        {
            return null;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "ok")]
        public void BeforeSendReply(ref System.ServiceModel.Channels.Message reply, object correlationState)
        {
            if (reply.Properties.ContainsKey(HttpResponseMessageProperty.Name))
            {
                HttpResponseMessageProperty respProperty = reply.Properties[HttpResponseMessageProperty.Name] as HttpResponseMessageProperty;

                //Replacing the Microsoft Server header with empty string
                var serverHeader = respProperty.Headers["Server"];
                if (serverHeader != null)
                {
                    respProperty.Headers["Server"] = string.Empty;
                }
                else
                {
                    respProperty.Headers.Add("Server", string.Empty);
                }
            }
            WcfUtilities.AddStrictTransportSecurityResponseHeader(reply);
        }
    }
}
