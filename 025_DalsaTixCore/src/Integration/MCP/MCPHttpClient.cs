using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Specialized;
using DalsaTix.Common.Logging;

namespace DalsaTix.Core.Integration.MCP
{
    /// <summary>  
    /// Provides static methods to send HTTP requests using a shared HttpClient instance.  
    /// Encapsulates standard and cancellable request sending operations.  
    /// </summary>  
    public static class MCPHttpClient
    {
        /// <summary>
        /// One shared client for all servers keeps connections pooled instead of opening new
        /// sockets per request.
        /// </summary>
        private static readonly HttpClient httpClient = CreateHttpClient();

        /// <summary>
        /// Creates a new instance of <see cref="HttpClient"/> with default configuration.
        /// </summary>
        /// <returns>A new instance of <see cref="HttpClient"/>.</returns>
        private static HttpClient CreateHttpClient()
        {
            return new HttpClient
            {
                Timeout = Timeout.InfiniteTimeSpan
            };
        }

        /// <summary>  
        /// Sends an HTTP request with the specified method, URL, headers, and content asynchronously.  
        /// </summary>  
        /// <param name="method">The HTTP method to use (GET, POST, etc.).</param>  
        /// <param name="url">The target URL for the request.</param>  
        /// <param name="headers">Headers to include with the request.</param>  
        /// <param name="content">The content to send in the request body (optional).</param>  
        /// <returns>A task that resolves to the HTTP response message.</returns>  
        public static async Task<HttpResponseMessage> SendAsync(HttpMethod method, Uri url,  NameValueCollection headers,  HttpContent content)
        {
            using HttpRequestMessage request = new HttpRequestMessage(method, url);
            UpdateRequest(request, headers, content);

            try
            {
                Logger.LogMessage($"Sending {method} request to {url}");
                // The default completion option buffers the whole body before this returns.
                HttpResponseMessage response = await httpClient.SendAsync(request).ConfigureAwait(false);

                Logger.LogMessage($"Received response: {response.StatusCode}");
                return response;
            }
            catch (System.Exception ex)
            {
                Logger.LogMessage($"Request to {url} failed: {ex.Message}");
                // Rethrown unchanged after logging so callers see the original exception.
                throw;
            }
        }

        /// <summary>  
        /// Sends an HTTP request with cancellation support.  
        /// </summary>  
        /// <param name="method">The HTTP method to use (GET, POST, etc.).</param>  
        /// <param name="url">The target URL for the request.</param>  
        /// <param name="cancellationToken">Cancellation token to abort the request.</param>  
        /// <param name="headers">Headers to include with the request.</param>  
        /// <param name="content">The content to send in the request body (optional).</param>  
        /// <returns>A task that resolves to the HTTP response message.</returns>  
        public static async Task<HttpResponseMessage> SendAsync(HttpMethod method,  Uri url,  CancellationToken cancellationToken,  NameValueCollection headers,  HttpContent content)
        {
            using HttpRequestMessage request = new HttpRequestMessage(method, url);
            UpdateRequest(request, headers, content);

            try
            {
                Logger.LogMessage($"Sending {method} request to {url} with custom completion option");

                // ResponseHeadersRead returns once headers arrive, so the body is read later by
                // the caller and is not bound to this token.
                HttpResponseMessage response = await httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);

                Logger.LogMessage($"Received response: {response.StatusCode}");

                return response;
            }
            catch (TaskCanceledException ex)
            {
                // Cancellation is logged apart from other failures but also rethrown.
                Logger.LogMessage($"Request to {url} was canceled: {ex.Message}");
                throw;
            }
            catch (System.Exception ex)
            {
                Logger.LogMessage($"Request to {url} failed: {ex.Message}");
                throw;
            }
        }

        /// <summary>  
        /// Updates an HTTP request message instance with headers and content.  
        /// </summary>  
        /// <param name="request">HTTP request message to update.</param>  
        /// <param name="headers">Headers to include with the request.</param>  
        /// <param name="content">The content to send in the request body (optional).</param>  
        private static void UpdateRequest(HttpRequestMessage request, NameValueCollection headers, HttpContent content)
        {
            if (headers != null)
            {
                foreach (string headerName in headers)
                {
                    // Added without validation so values such as custom API key headers are not
                    // rejected by header format rules; a key with several values is sent as their
                    // comma-joined string.
                    request.Headers.TryAddWithoutValidation(headerName, headers[headerName]);
                }
            }

            // The content is owned by the caller, which disposes it after the send.
            request.Content = content;
        }
    }
}
