/*
 * Authorizes the shared OpenAI-style request with a Bearer token, whichever credential the
 * configuration selects.
 */
using Galtarix.GenerativeAI.Interfaces.Dtos;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Galtarix.GenerativeAI.Completions
{
    public class ChatGptProvider : OpenAiProvider
    {
        public ChatGptProvider(HttpMessageHandler messageHandler) : base(messageHandler)
        {
        }

        /// <summary>
        /// The two cases differ only in which configuration value becomes the Bearer token. Any
        /// other authentication type adds no Authorization header.
        /// </summary>
        protected override void AddAuthorization(HttpRequestMessage requestMessage, Configuration configuration)
        {

            if (configuration.AuthenticationType == AuthenticationType.ApiKey)
            {
                requestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", configuration.ApiKey);
            }
            else if (configuration.AuthenticationType == AuthenticationType.AccessToken)
            {
                requestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", configuration.AccessToken);
            }
        }
    }
}
