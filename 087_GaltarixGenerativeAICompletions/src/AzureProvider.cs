/*
 * Sends the shared OpenAI-style request with Azure-style credentials: an API key goes in an
 * api-key header, an access token as a Bearer token.
 */
using Galtarix.GenerativeAI.Interfaces.Dtos;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Galtarix.GenerativeAI.Completions
{
    public class AzureProvider : OpenAiProvider
    {
        public AzureProvider(HttpMessageHandler messageHandler) : base(messageHandler)
        {
        }

        /// <summary>
        /// Any other authentication type adds no credentials to the request.
        /// </summary>
        protected override void AddAuthorization(HttpRequestMessage requestMessage, Configuration configuration)
        {
            if (configuration.AuthenticationType == AuthenticationType.ApiKey)
            {
                requestMessage.Headers.Add("api-key", configuration.ApiKey);
            }
            else if (configuration.AuthenticationType == AuthenticationType.AccessToken)
            {
                requestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", configuration.AccessToken);
            }
        }
    }
}
