/*
 * Holds the settings for one RagAI request, from its JSON body and headers to its HTTP method,
 * timeout, retry count and flags, as plain settable properties.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Collections.Specialized;
using System.Net.Http;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    public class RequestInput
    {
        public RequestInput()
        {
            // Headers starts as an empty collection, so callers can add to it at once without a
            // null check.
            Initialize();
        }

        public string ApiKey { get; set; }
        
        public string IndexName { get; set; }
        
        public string JsonBody { get; set; }
        
        public NameValueCollection Headers { get; set; }

        public bool UseTimeoutAndRetryFromRAGSettings { get; set; }

        public short Timeout { get; set; }

        public short RetryCount { get; set; }

        public AIRagOperationType RagOperationType { get; set; }

        public HttpMethod HttpMethod { get; set; }

        public bool ThrowNotFoundError { get; set; }

        public bool WaitForSuccess { get; set; }
        
        void Initialize()
        {
            Headers = new NameValueCollection();
        }
    }
}
