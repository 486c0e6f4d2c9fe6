/*
 * Client-side WCF endpoint behavior that puts a WS-Security username token on every outgoing
 * request. When the client runtime is built, ApplyClientBehavior copies the stored credentials
 * into a new message inspector and registers it, and the inspector then adds the header to each
 * message.
 */
using System;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Integration.Cmis
{
    public class UserNameTokenBehavior : IEndpointBehavior
    {
        public UserNameTokenBehavior(string userName, string password, PasswordType passwordType)
        {
            this.UserName = userName;
            this.Password = password;
            this.PasswordType = passwordType;
        }

        public string UserName { get; set; }
        public string Password { get; set; }
        public PasswordType PasswordType { get; set; }

        public void AddBindingParameters(ServiceEndpoint endpoint, System.ServiceModel.Channels.BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            ArgumentValidator.ValidateForNotNull("clientRuntime", clientRuntime);
            // Properties changed after this point do not reach the inspector that is already
            // registered.
            var inspector = new UserNameTokenMessageInspector(this.UserName, this.Password, this.PasswordType);
            clientRuntime.MessageInspectors.Add(inspector);
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            // Only the client side is supported, so a service endpoint that uses this behavior
            // throws here.
            throw new NotSupportedException();
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
