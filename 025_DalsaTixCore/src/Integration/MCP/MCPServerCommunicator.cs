using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration.MCP;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.SecureStorage;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Integration.MCP
{
    /// <summary>
    /// Handles commmunication with an MCP server.
    /// </summary>
    public class MCPServerCommunicator
    {
        /// <summary>
        /// The MCP server to communicate with.
        /// </summary>
        private readonly MCPServer mcpServer;

        /// <summary>
        /// Id of the current MCP session.
        /// </summary>
        private string mcpSessionId;

        /// <summary>
        /// Initializes a new instance of the <see cref="MCPServerCommunicator"/> class.
        /// </summary>
        /// <param name="currentMCPServer">The current <see cref="MCPServer"/>.</param>
        public MCPServerCommunicator(MCPServer currentMCPServer)
        {
            ArgumentValidator.ValidateForNotNull(nameof(currentMCPServer), currentMCPServer);
            this.mcpServer = currentMCPServer;
        }

        #region Properties

        /// <summary>
        /// Gets the Id of the current MCP session.
        /// </summary>
        public string MCPSessionId => mcpSessionId;

        /// <summary>
        /// Gets the Id of the current server.
        /// </summary>
        public string MCPServerId => mcpServer.Identity.Id;

        #endregion

        #region Public Methods

        /// <summary>
        /// Sends a requests to an MCP Server
        /// </summary>
        /// <param name="message"><see cref="MCPRequestMessage"/> that contains the request for the current MCP server.</param>
        /// <param name="isToolCall">Indication if request is a tool call.</param>
        /// <returns>Response as <see cref="MCPResponseMessage"/>.</returns>
        public MCPResponseMessage SendRequest(MCPRequestMessage message, bool isToolCall = false)
        {
            ArgumentValidator.ValidateForNotNull(nameof(message), message);
            MCPResponseMessage mcpOutput = new MCPResponseMessage();
            HttpResponseMessage mcpServerResponse = null;
            string? responseString = null;

            try
            {
                NameValueCollection headers = new NameValueCollection();
                SetAcceptHeaders(headers);
                SetAuthenticationHeader(headers, out var headerName, out var headerValue);
                using (var stringContent = new StringContent(message.GetAsJson(), Encoding.UTF8, "application/json"))
                {
                    // The session Id goes on the content headers because the request headers are
                    // built inside MCPHttpClient.
                    if (!string.IsNullOrEmpty(mcpSessionId))
                    {
                        stringContent.Headers.Add("Mcp-Session-Id", mcpSessionId);
                    }

                    mcpServerResponse = MCPHttpClient.SendAsync(HttpMethod.Post, new Uri(mcpServer.Identity.Location), headers, stringContent).GetAwaiter().GetResult();
                    responseString = mcpServerResponse.Content.ReadAsStringAsync().GetAwaiter().GetResult();

                    // On a failed status a protocol error throws first; otherwise a tool error
                    // throws except for tool calls; if neither matches, processing goes on as if
                    // successful.
                    if (!mcpServerResponse.IsSuccessStatusCode)
                    {
                        ThrowProtocolError(responseString, mcpOutput);
                        HandleToolExecutionError(responseString, mcpOutput, isToolCall);
                    }

                    // A session Id from any response replaces the stored one, including from the
                    // initialize reply.
                    if (mcpServerResponse.Headers.Contains("Mcp-Session-Id"))
                    {
                        mcpSessionId = mcpServerResponse.Headers.GetValues("Mcp-Session-Id").FirstOrDefault();
                    }

                    if (isToolCall)
                    {
                        // Parses "result" for tool calls; a response body with no complete JSON
                        // line throws here.
                        MCPHelper.GetToolExecutionResult(responseString, mcpOutput);
                    }

                    mcpOutput.ResponseText = responseString;
                }
            }
            catch (System.Exception ex)
            {
                Logger.LogMessage($"Error in SendRequest: {ex.Message}");
                throw;
            }
            finally
            {
                mcpServerResponse?.Dispose();
            }

            return mcpOutput;
        }

        /// <summary>
        /// Sends a requests to an MCP Server
        /// </summary>
        /// <param name="message"><see cref="MCPRequestMessage"/> that contains the request for the current MCP server.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <param name="isToolCall">>Indication if request is a tool call.</param>
        /// <returns>Response as <see cref="MCPResponseMessage"/>.</returns>
        public MCPResponseMessage SendRequest(MCPRequestMessage message, CancellationToken cancellationToken, bool isToolCall = false)
        {
            ArgumentValidator.ValidateForNotNull(nameof(message), message);
            MCPResponseMessage mcpOutput = new MCPResponseMessage();
            HttpResponseMessage mcpServerResponse = null;
            string? responseString = null;

            try
            {
                NameValueCollection headers = new NameValueCollection();
                SetAcceptHeaders(headers);
                SetAuthenticationHeader(headers, out var headerName, out var headerValue);
                using (var stringContent = new StringContent(message.GetAsJson(), Encoding.UTF8, "application/json"))
                {
                    // This source is never cancelled itself, so the linked token follows only the
                    // caller's token.
                    using (var sourceCancellationTokenSource = new CancellationTokenSource())
                    {
                        using (var combinedCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(sourceCancellationTokenSource.Token, cancellationToken))
                        {
                            // The session Id goes on the content headers because the request
                            // headers are built inside MCPHttpClient.
                            if (!string.IsNullOrEmpty(mcpSessionId))
                            {
                                stringContent.Headers.Add("Mcp-Session-Id", mcpSessionId);
                            }

                            mcpServerResponse = MCPHttpClient.SendAsync(HttpMethod.Post, new Uri(mcpServer.Identity.Location), combinedCancellationTokenSource.Token, headers, stringContent).GetAwaiter().GetResult();
                            responseString = mcpServerResponse.Content.ReadAsStringAsync().GetAwaiter().GetResult();

                            // On a failed status a protocol error throws first; otherwise a tool
                            // error throws except for tool calls; if neither matches, processing
                            // goes on as if successful.
                            if (!mcpServerResponse.IsSuccessStatusCode)
                            {
                                ThrowProtocolError(responseString, mcpOutput);
                                HandleToolExecutionError(responseString, mcpOutput, isToolCall);
                            }

                            // A session Id from any response replaces the stored one, including
                            // from the initialize reply.
                            if (mcpServerResponse.Headers.Contains("Mcp-Session-Id"))
                            {
                                mcpSessionId = mcpServerResponse.Headers.GetValues("Mcp-Session-Id").FirstOrDefault();
                            }

                            if (isToolCall)
                            {
                                MCPHelper.GetToolExecutionResult(responseString, mcpOutput);
                            }

                            mcpOutput.ResponseText = responseString;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Logger.LogMessage($"Error in SendRequestAsync: {ex.Message}");
                throw;
            }
            finally
            {
                mcpServerResponse?.Dispose();
            }

            return mcpOutput;
        }

        #endregion

        #region Private Methods

        /// <summary>
        ///  Gets the authentication type header for the MCP server.
        /// </summary>
        /// <param name="headers">Headers to add the header to.</param>
        /// <param name="headerName">Name for the authentication header.</param>
        /// <param name="headerValue">Value for the authentication header</param>
        private void SetAuthenticationHeader(NameValueCollection headers, out string headerName, out string headerValue)
        {
            headerName = "Authorization";
            headerValue = string.Empty;

            switch (mcpServer.AuthenticationType)
            {
                case MCPAuthenticationType.OAuth:
                    // A token is requested on every call; nothing is cached here.
                    string oAuthAccesToken = GetOAuthAccessToken(mcpServer.OAuthServer);
                    headerValue = string.Format(CultureInfo.InvariantCulture, "Bearer {0}", oAuthAccesToken);
                    headers.Add(headerName, headerValue);

                    break;

                case MCPAuthenticationType.APIKey:
                    // An empty custom header name falls back to Authorization, which then gets the
                    // Bearer prefix; a custom name gets the raw key.
                    headerName = string.IsNullOrEmpty(mcpServer.APIKeyHeaderName) ? "Authorization" : mcpServer.APIKeyHeaderName;
                    headerValue = mcpServer.APIKey;

                    if (headerName == "Authorization")
                    {
                        headerValue = string.Format(CultureInfo.InvariantCulture, "Bearer {0}", headerValue);
                    }

                    headers.Add(headerName, headerValue);

                    break;

                case MCPAuthenticationType.SecureCredentials:
                    // Expects two secret names: the first secret holds the header name and the
                    // second the header value.
                    DalsaTix.Core.Model.StringCollection twoValuesFromExternalStorage = new RetrieveSecureStorageHelper().GetTwoValuesFromExternalStorage(mcpServer.CredentialsSecretNameVars[0].DisplayName, mcpServer.CredentialsSecretNameVars[1].DisplayName);
                    // An empty stored header name falls back to Authorization with the Bearer
                    // prefix.
                    headerName = string.IsNullOrEmpty(twoValuesFromExternalStorage[0]) ? "Authorization" : twoValuesFromExternalStorage[0];
                    headerValue = twoValuesFromExternalStorage[1];

                    if (headerName == "Authorization")
                    {
                        headerValue = string.Format(CultureInfo.InvariantCulture, "Bearer {0}", headerValue);
                    }

                    headers.Add(headerName, headerValue);

                    break;

                default:
                    // Other authentication types send no credential header.
                    break;
            }
        }

        /// <summary>
        /// Sets the accept headers required for MCP communication.
        /// </summary>
        private void SetAcceptHeaders(NameValueCollection headers)
        {
            // Both the application/json and the text/event-stream should be added.
            headers.Add(HttpRequestHeader.Accept.ToString(), "application/json");
            // Both media types are accepted, so the server may answer with plain JSON or an event
            // stream; the helper parses either.
            headers.Add(HttpRequestHeader.Accept.ToString(), "text/event-stream");
        }

        /// <summary>
        /// Gets OAuth access token
        /// </summary>
        /// <param name="oAuthServerIdentity">OAuthServer Identity.</param>
        /// <returns>OAuth Access Token.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception not needed")]
        private string GetOAuthAccessToken(OAuthServerIdentity oAuthServerIdentity)
        {
            using (CoreServiceChannelFactory<IOAuthServerService> channelFactory = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
            {
                IOAuthServerService oauthService = channelFactory.CreateChannel();
                // Runs under the system session; the third argument is passed as 0.
                AccessTokenInfo token = oauthService.GetAccessToken(GlobalSettings.SystemSessionId, oAuthServerIdentity, 0);

                return token.AccessToken;
            }
        }

        /// <summary>
        /// Retrieves the error message from a protocol error present in the response and throws an exception.
        /// </summary>
        /// <param name="responseText">Text of MCPResponseMessage.</param>
        /// <param name="mcpOutput">MCPResponseMessage used as output for the protocol error.</param>
        private void ThrowProtocolError(string responseText, MCPResponseMessage mcpOutput)
        {
            if (MCPHelper.GetProtocolErrorDetails(responseText, mcpOutput))
            {
                // Only the message is used; the parsed error code is not carried into the
                // exception.
                throw ExceptionHandler.CreateUserException(mcpOutput.ErrorMessage);
            }
        }

        /// <summary>
        /// Retrieves the error message from a tool execution error present in the response and throws an exception.
        /// </summary>
        /// <param name="responseText">Text of MCPResponseMessage.</param>
        /// <param name="mcpOutput">MCPResponseMessage used as output for the tool execution error.</param>
        /// <param name="isToolCall">Indication if request is a tool call.</param>
        private void HandleToolExecutionError(string responseText, MCPResponseMessage mcpOutput, bool isToolCall)
        {
            // A tool call never throws here, so its tool error reaches the caller as normal result
            // text.
            if (MCPHelper.GetToolExecutionErrorDetails(responseText, mcpOutput) && !isToolCall)
            {
                throw ExceptionHandler.CreateUserException(mcpOutput.ToolErrorMessage);
            }
        }
        #endregion
    }
}
