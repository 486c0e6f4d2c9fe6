using System;
using System.Collections.Specialized;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Agility.Common.Validation;
using DalsaTix.Common.Logging;

namespace DalsaTix.Core.Integration.RagAI
{
	public static class RagHttpClient
	{
		/// <summary>
		/// A single shared client is reused across all requests so sockets are pooled instead of
		/// opened per call.
		/// </summary>
		private static readonly HttpClient httpClient = CreateHttpClient();

		/// <summary>
		/// Creates a new HttpClient instance with the specified settings.
		/// </summary>
		/// <returns>A configured HttpClient instance.</returns>
		private static HttpClient CreateHttpClient()
		{
			// With an infinite client timeout, the only time limit is the caller's token; a
			// request sent with CancellationToken.None can wait indefinitely.
			return new HttpClient
			{
				Timeout = Timeout.InfiniteTimeSpan // This will be controlled by cancellation tokens
			};
		}

		/// <summary>
		/// Sends an asynchronous HTTP request to the specified URI using the specified method and content, with the specified headers.
		/// </summary>
		/// <param name="method">The HTTP method to use for the request, must be one of the HttpMethod enum.</param>
		/// <param name="requestUri">The Uri the request is sent to.</param>
		/// <param name="completionOption">When the operation should complete (as soon as a response is available or after reading the whole response content)</param>
		/// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
		/// <param name="headers">A collection of name/value pairs representing the headers to include in the request.</param>
		/// <param name="content">The HTTP request content sent to the server.</param>
		/// <returns>A task representing the asynchronous operation, containing the HTTP response message received from the server.</returns>
		public static async Task<HttpResponseMessage> SendAsync(HttpMethod method, Uri requestUri, HttpCompletionOption completionOption,
			CancellationToken cancellationToken, NameValueCollection headers, HttpContent content)
		{
			// Validate the input parameters
			ArgumentValidator.ValidateForNotNull(nameof(requestUri), requestUri);

			// Create the request message
			using var request = new HttpRequestMessage(method, requestUri);
			UpdateRequestWithHeadersAndContent(headers, content, request);

			try
			{
				// This is fast, so we can log it after execution to improve performance
				Logger.LogMessage($"Sending {method} request to {requestUri.AbsoluteUri} from TA ", LogCategory.Debug);

				// Send the request asynchronously
				HttpResponseMessage response = await httpClient.SendAsync(request, completionOption, cancellationToken);
				Logger.LogMessage($"Received response: {response.StatusCode} to TA", LogCategory.Debug);
				return response;
			}
			catch (TaskCanceledException ex)
			{
				// This happens if the request is canceled via CancellationToken
				Logger.LogMessage($"Request to {requestUri.AbsoluteUri} was canceled: {ex.Message}", LogCategory.Error);
				// Cancellation is logged and rethrown unchanged, so callers still see
				// TaskCanceledException.
				throw;
			}
			catch (System.Exception ex)
			{
				// General exception handling
				Logger.LogMessage($"Request to {requestUri.AbsoluteUri} failed: {ex.Message}", LogCategory.Error);
				throw;
			}
		}

		/// <summary>
		/// Sends an asynchronous HTTP request to the specified URI using the specified method, content, and headers,
		/// using a synchronous retrieval mechanism.
		/// </summary>
		/// <param name="method">The HTTP method to use for sending the request.</param>
		/// <param name="requestUri">The URI to send the request to.</param>
		/// <param name="timeout">The timeout of the request</param>
		/// <param name="headers">A collection of name/value pairs representing the headers to include in the request.</param>
		/// <param name="content">The HTTP request content sent to the server.</param>
		/// <returns>The HTTP response message.</returns>
		public static HttpResponseMessage SendAsyncWithGetAwaiter(HttpMethod method, Uri requestUri, short timeout,
			NameValueCollection headers, HttpContent content = null)
		{
			// Validate the input parameters
			ArgumentValidator.ValidateForNotNull(nameof(requestUri), requestUri);

			// Create the request message
			using var request = new HttpRequestMessage(method, requestUri);
			UpdateRequestWithHeadersAndContent(headers, content, request);
			// The token fires after the given number of seconds; a timeout of zero or less cancels
			// at once or throws when the token source is created.
			using var cts = new CancellationTokenSource(
				TimeSpan.FromSeconds(timeout)); // Set the timeout to the specified value from the config
			try
			{
				// This is fast, so we can log it after execution to improve performance
				Logger.LogMessage($"Sending {method} request to {requestUri.AbsoluteUri} from TA", LogCategory.Debug);

				// Send the request asynchronously
				HttpResponseMessage response = httpClient.SendAsync(request, cts.Token).GetAwaiter().GetResult();
				Logger.LogMessage($"Received response: {response.StatusCode} to TA", LogCategory.Debug);
				return response;
			}
			catch (TaskCanceledException ex)
			{
				// This happens if the request is canceled via CancellationToken
				Logger.LogMessage($"Request to {requestUri.AbsoluteUri} timed out after {timeout} seconds: {ex.Message}",
					LogCategory.Error);
				throw;
			}
			catch (System.Exception ex)
			{
				// General exception handling
				Logger.LogMessage($"Request to {requestUri.AbsoluteUri} failed: {ex.Message}", LogCategory.Error);
				throw;
			}
		}

		/// <summary>
		/// Updates the HTTP request message with the specified headers and content.
		/// </summary>
		/// <param name="headers">The headers to include in the request.</param>
		/// <param name="content">The content to include in the request.</param>
		/// <param name="request">The HTTP request message to update.</param>
		private static void UpdateRequestWithHeadersAndContent(
			NameValueCollection headers,
			HttpContent content,
			HttpRequestMessage request)
		{
			// Add headers if available
			if (headers != null)
			{
				foreach (var key in headers)
				{
					// Headers with a null or empty name are skipped; for a repeated name the
					// collection already joins values with commas.
					if (!string.IsNullOrEmpty((string)key))
					{
						// TryAddWithoutValidation lets headers through that would fail strict
						// validation; content headers such as Content-Type are rejected here and
						// must be set on the HttpContent instead.
						request.Headers.TryAddWithoutValidation((string)key, headers[(string)key]);
					}
				}
			}

			// Add content if available
			if (content != null)
			{
				request.Content = content;
			}
		}
	}
}
