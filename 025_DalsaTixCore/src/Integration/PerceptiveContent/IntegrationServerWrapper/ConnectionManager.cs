/*
 * Logs on to and off the repository server through the shared caller. Both log-on methods register
 * a Basic authorization header on the caller and then send a GET to the version 2 connection
 * resource, and Disconnect sends a DELETE to the version 1 resource.
 */
using DalsaTix.Core.Integration.PerceptiveContent.Utilities;
using DalsaTix.Core.Model.Constants;

namespace DalsaTix.Core.Integration.PerceptiveContent.IntegrationServerWrapper
{
    public class ConnectionManager
    {
        private IntegrationServerCaller caller;

        public ConnectionManager(IntegrationServerCaller caller)
        {
            this.caller = caller;
        }

        public void Connect(string userName, string password)
        {
            // The Basic value is encoded with the caller's Encoding rather than with a fixed one.
            this.caller.AddCustomHeader("Authorization", new UserCredentials(userName, password).ToBasicAuthorization(this.caller.Encoding));
            var integrationServerResponse = this.caller.MakeRequest(MethodType.Get, "v2/connection", customUrlParams: null, data: null);
        }

        public void SilentLogOn(string userName, string password, string sessionHash)
        {
            this.caller.AddCustomHeader("Authorization", new UserCredentials(userName, password).ToBasicAuthorization(this.caller.Encoding));
            // The session hash header is added only for a non-empty hash; otherwise the request
            // carries the credentials alone.
            if (!string.IsNullOrEmpty(sessionHash))
            {
                this.caller.AddCustomHeader(PerceptiveContentConstants.SessionHash, sessionHash);
            }

            var response = this.caller.MakeRequest(MethodType.Get, "v2/connection", customUrlParams: null, data: null);

            return;
        }

        public void Disconnect()
        {
            this.caller.MakeRequest(MethodType.Delete, "v1/connection", customUrlParams: null, data: null);
        }
    }
}
