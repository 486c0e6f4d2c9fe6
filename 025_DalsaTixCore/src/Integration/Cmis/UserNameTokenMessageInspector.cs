/*
 * Client message inspector that adds a fresh username token header to each outgoing request and
 * removes every header from each reply. The stored credentials are copied into a new header on
 * every send, so changing the properties affects later requests.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Integration.Cmis
{
    public class UserNameTokenMessageInspector : IClientMessageInspector
    {
        public UserNameTokenMessageInspector(string userName, string password, PasswordType passwordType)
        {
            this.UserName = userName;
            this.Password = password;
            this.PasswordType = passwordType;
        }

        public string UserName { get; set; }
        public string Password { get; set; }
        public PasswordType PasswordType { get; set; }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
            ArgumentValidator.ValidateForNotNull("reply", reply);
            // All reply headers are removed, including any security header the service returns.
            reply.Headers.Clear();
        }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            ArgumentValidator.ValidateForNotNull("request", request);
            request.Headers.Add(new UserNameTokenHeader(this.UserName, this.Password, this.PasswordType));
            // No correlation state is needed, so AfterReceiveReply receives null.
            return null;
        }
    }
}
