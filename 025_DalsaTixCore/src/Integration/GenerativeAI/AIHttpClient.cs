/*
 * Sends HTTP requests through one shared HttpClient whose own timeout is switched off, so each
 * call's deadline comes only from a cancellation token. SendAsync awaits the send with the
 * caller's token and completion option, while SendAsyncWithGetAwaiter blocks the calling thread
 * and cancels after a given number of seconds. Both build the request through
 * UpdateRequestWithHeadersAndContent, log before sending and after the response, and log then
 * rethrow any failure. The request message is disposed when each method returns, but the response
 * is handed back to the caller, who owns and must dispose it.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Logging;
using System;
using System.Collections.Specialized;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace DalsaTix.Core.Integration.GenerativeAI
{
    public static class AIHttpClient
    {
        /// <summary>
        /// Created once when the type initializes and reused by every call, so all requests share
        /// one connection pool and one set of client defaults.
        /// </summary>
        private static readonly HttpClient httpClient = CreateHttpClient();

        private static HttpClient CreateHttpClient()
        {
            // With an infinite Timeout the client never aborts a request itself, so a call made
            // with CancellationToken.None can wait indefinitely.
            return new HttpClient
            {
                // Max timeout for the HttpClient in case Timeout is not set for the specific request
                Timeout = Timeout.InfiniteTimeSpan
            };
        }

        /// <summary>
        /// Passing HttpCompletionOption.ResponseHeadersRead returns as soon as headers arrive,
        /// leaving the body to be read (for example streamed) by the caller. ResponseContentRead
        /// buffers the whole body first.
        /// </summary>
        public static async Task<HttpResponseMessage> SendAsync(HttpMethod method, Uri requestUri, HttpCompletionOption completionOption,
                                                                CancellationToken cancellationToken, NameValueCollection headers = null, HttpContent content = null)
        {
            ArgumentValidator.ValidateForNotNull("requestUri", requestUri);
            // Disposing the request also disposes any content attached to it, so a content object
            // passed in cannot be reused after this call.
            using (HttpRequestMessage request = new HttpRequestMessage(method, requestUri))
            {
                UpdateRequestWithHeadersAndContent(headers, content, request);
                try
                {
                    DalsaTix.Common.Logging.Logger.LogMessage($"Sending {method} request to {requestUri.AbsoluteUri} from TA ", LogCategory.General);
                    HttpResponseMessage response = await httpClient.SendAsync(request, completionOption, cancellationToken);
                    DalsaTix.Common.Logging.Logger.LogMessage($"Received response: {response.StatusCode} to TA", LogCategory.General);
                    return response;
                }
                catch (TaskCanceledException ex)
                {
                    DalsaTix.Common.Logging.Logger.LogMessage("Request to " + requestUri.AbsoluteUri + " was canceled: " + ex.Message, LogCategory.Error);
                    throw;
                }
                catch (System.Exception ex)
                {
                    DalsaTix.Common.Logging.Logger.LogMessage("Request to " + requestUri.AbsoluteUri + " failed: " + ex.Message, LogCategory.Error);
                    throw;
                }
            }
        }

        /// <summary>
        /// Timeout is in seconds; for example 30 makes the token cancel 30 seconds after the source
        /// is created, which is before the send starts. GetResult rethrows the original exception
        /// rather than an AggregateException.
        /// </summary>
        public static HttpResponseMessage SendAsyncWithGetAwaiter(HttpMethod method, Uri requestUri, short timeout, NameValueCollection headers = null, System.Net.Http.HttpContent content = null)
        {
            ArgumentValidator.ValidateForNotNull("requestUri", requestUri);
            using (HttpRequestMessage request = new HttpRequestMessage(method, requestUri))
            {
                UpdateRequestWithHeadersAndContent(headers, content, request);
                using (var cts = new CancellationTokenSource(TimeSpan.FromSeconds(timeout)))
                {
                    try
                    {
                        DalsaTix.Common.Logging.Logger.LogMessage($"Sending {method} request to {requestUri.AbsoluteUri} from TA", LogCategory.General);
                        // This overload uses the default ResponseContentRead, so the whole body
                        // must be buffered within the timeout.
                        HttpResponseMessage response = httpClient.SendAsync(request, cts.Token).GetAwaiter().GetResult();
                        DalsaTix.Common.Logging.Logger.LogMessage($"Received response: {response.StatusCode} to TA", LogCategory.General);
                        return response;
                    }
                    catch (TaskCanceledException ex)
                    {
                        DalsaTix.Common.Logging.Logger.LogMessage($"Request to {requestUri.AbsoluteUri} timed out after {timeout} seconds: {ex.Message}", LogCategory.Error);
                        throw;
                    }
                    catch (System.Exception ex)
                    {
                        DalsaTix.Common.Logging.Logger.LogMessage("Request to " + requestUri.AbsoluteUri + " failed: " + ex.Message, LogCategory.Error);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Enumerating a NameValueCollection yields its keys, and the indexer returns all values
        /// for a key joined by commas. Null or empty keys are skipped, and headers are added
        /// without format validation. Content is replaced only when one is supplied.
        /// </summary>
        private static void UpdateRequestWithHeadersAndContent(NameValueCollection headers, HttpContent content, HttpRequestMessage request)
        {
            if (headers != null)
            {
                foreach (string header in headers)
                {
                    if (!string.IsNullOrEmpty(header))
                    {
                        request.Headers.TryAddWithoutValidation(header, headers[header]);
                    }
                }
            }
            if (content != null)
            {
                request.Content = content;
            }
        }
    }
}
