using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Integration.MCP;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.SecureStorage;
using DalsaTix.Core.Model.Variables;
using Newtonsoft.Json.Linq;

namespace DalsaTix.Core.Integration.MCP
{
    /// <summary>
    /// Handles the execution of requests and tool calls on MCP servers.
    /// </summary>
    public class MCPClientExecutor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MCPClientExecutor"/> class.
        /// </summary>
        public MCPClientExecutor()
        {
            // Both maps are keyed by server Id; tool lookup expects a tool list to have been
            // fetched for every connected server.
            connections = new Dictionary<string, MCPServerCommunicator>();
            mcpServerTools = new Dictionary<string, AIFunctionCollection>();
        }

        /// <summary>
        /// Establishes a connection to an MCP server.
        /// </summary>
        /// <param name="mcpServer">The MCP server to connect to.</param> 
        public void ConnectToServer(MCPServer mcpServer)
        {
            ArgumentValidator.ValidateForNotNull(nameof(mcpServer), mcpServer);

            // A new communicator is made on every call, so a reconnect starts without the previous
            // session Id.
            MCPServerCommunicator mcpCommunicator = new MCPServerCommunicator(mcpServer);
            // The communicator is stored only after the initialize request succeeds, so a failed
            // handshake leaves any earlier connection for this Id in place.
            mcpCommunicator.SendRequest(GetInitializeMCPRequestMessage());
            // The indexer replaces an existing entry for the same Id instead of throwing on a
            // duplicate key.
            connections[mcpServer.Identity.Id] = mcpCommunicator;
        }

        /// <summary>
        /// Establishes a connection to an MCP server.
        /// </summary>
        /// <param name="mcpServer">The MCP server to connect to.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        public void ConnectToServer(MCPServer mcpServer, CancellationToken cancellationToken)
        {
            ArgumentValidator.ValidateForNotNull(nameof(mcpServer), mcpServer);

            // A new communicator is made on every call, so a reconnect starts without the previous
            // session Id.
            MCPServerCommunicator mcpCommunicator = new MCPServerCommunicator(mcpServer);
            // The token is passed through to the HTTP send, so cancelling aborts the handshake and
            // nothing is stored.
            mcpCommunicator.SendRequest(GetInitializeMCPRequestMessage(), cancellationToken);
            connections[mcpServer.Identity.Id] = mcpCommunicator;
        }       
       
        /// <summary>
        /// Gets the requestmessage to initialize the MCP session
        /// </summary>
        /// <returns>Requestmessage to initialize the MCP session.</returns>

        private MCPRequestMessage GetInitializeMCPRequestMessage()
        {
            // Builds the JSON-RPC initialize call; the session Id header returned for it is kept
            // by the communicator for later requests.
            MCPRequestMessage mcpRequestMessage = new MCPRequestMessage();

            mcpRequestMessage.JsonRpc = "2.0";
            // Request Ids are fixed per method (1 initialize, 2 tools/list, 3 tools/call) rather
            // than counted per call.
            mcpRequestMessage.Id = 1;
            mcpRequestMessage.Method = "initialize";
            mcpRequestMessage.Parameters = new Dictionary<string, object>();
            mcpRequestMessage.Parameters.Add("protocolVersion", "2025-03-26");
            // An empty capabilities object is sent, so no optional client capability is announced.
            var capabilities = new JObject();
            mcpRequestMessage.Parameters.Add("capabilities", capabilities);
            var clientInfoObj = new JObject();
            clientInfoObj.Add("name", "TaldeRoMCPClient");
            clientInfoObj.Add("version", "1.0");
            mcpRequestMessage.Parameters.Add("clientInfo", clientInfoObj);
            return mcpRequestMessage;
        }

        /// <summary>
        /// Retrieves the list of tools available on a specific MCP server.
        /// </summary>
        /// <param name="mcpServerId">Identifier of the MCP server to retrieve tools from.</param>
        public AIFunctionCollection GetToolsList(string mcpServerId)
        {
            // This instance is replaced by the parsed result below.
            AIFunctionCollection aIFunctionCollection = new AIFunctionCollection();

            // Throws KeyNotFoundException if ConnectToServer was not called for this Id first.
            MCPServerCommunicator mcpCommunicator = connections[mcpServerId];

            MCPRequestMessage mcpRequestMessage = new MCPRequestMessage();
            mcpRequestMessage.JsonRpc = "2.0";
            mcpRequestMessage.Id = 2;
            mcpRequestMessage.Method = "tools/list";
            mcpRequestMessage.Parameters = new Dictionary<string, object>();
            MCPResponseMessage mcpOutput = mcpCommunicator.SendRequest(mcpRequestMessage);

            // Tools missing a name, description or input schema are dropped by the conversion, so
            // the list can be shorter than the server's.
            aIFunctionCollection = MCPHelper.ConvertToolsJsonToAIFunctionCollection(mcpOutput.ResponseText);

            // The cached list is what FindServerWithTool searches; calling this again replaces it.
            mcpServerTools[mcpServerId] = aIFunctionCollection;

            return aIFunctionCollection;
        }

        /// <summary>  
        /// Retrieves the list of tools available on a specific MCP server.  
        /// </summary>  
        /// <param name="mcpServerId">Identifier of the MCP server to retrieve tools from.</param>  
        /// <param name="cancellationToken">Token to cancel the operation.</param>  
        /// <returns>Collection of AI functions available on the server.</returns>  
        public AIFunctionCollection GetToolsList(string mcpServerId, CancellationToken cancellationToken)
        {
            AIFunctionCollection aIFunctionCollection = new AIFunctionCollection();

            // Throws KeyNotFoundException if ConnectToServer was not called for this Id first.
            MCPServerCommunicator mcpCommunicator = connections[mcpServerId];

            MCPRequestMessage mcpRequestMessage = new MCPRequestMessage();
            mcpRequestMessage.JsonRpc = "2.0";
            mcpRequestMessage.Id = 2;
            mcpRequestMessage.Method = "tools/list";
            mcpRequestMessage.Parameters = new Dictionary<string, object>();
            MCPResponseMessage mcpOutput = mcpCommunicator.SendRequest(mcpRequestMessage, cancellationToken);

            // Tools missing a name, description or input schema are dropped by the conversion, so
            // the list can be shorter than the server's.
            aIFunctionCollection = MCPHelper.ConvertToolsJsonToAIFunctionCollection(mcpOutput.ResponseText);

            // The cached list is what FindServerWithTool searches; calling this again replaces it.
            mcpServerTools[mcpServerId] = aIFunctionCollection;

            return aIFunctionCollection;
        }

        /// <summary>
        /// Executes a tool call on an MCP server and returns the JSON output with the result.
        /// </summary>
        /// <param name="toolName">Name of the tool to call.</param>
        /// <param name="parameters">Parameters to be passed to the tool.</param>
        /// <returns>JSON output with the result of the tool call.</returns>
        public string ExecuteToolCall(string toolName, JObject parameters)
        {
            // Lookup is by name only; the first connected server with a matching tool wins when
            // two servers share a name.
            MCPServerCommunicator mcpServerCommunicator = FindServerWithTool(toolName, parameters);
            if (mcpServerCommunicator == null)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.MCPToolNotFound, null, toolName);
            }

            // The arguments object is sent unchanged; it is not checked against the tool's input
            // schema here.
            MCPRequestMessage toolCallRequest = new MCPRequestMessage()
            {
                JsonRpc = "2.0",
                Id = 3,
                Method = "tools/call",
                Parameters = new Dictionary<string, object>()
                {
                    { "name", toolName },
                    { "arguments", parameters }
                }
            };

            // With isToolCall set, a tool error in a failed response does not throw, and the text
            // of "result" is returned instead.
            MCPResponseMessage completeOutput = mcpServerCommunicator.SendRequest(toolCallRequest, isToolCall: true);

            return completeOutput.ToolExecutionResult;

        }

        /// <summary>  
        /// Executes a tool call on an MCP server and returns the JSON output with the result.  
        /// </summary>  
        /// <param name="toolName">Name of the tool to call.</param>  
        /// <param name="parameters">Parameters to be passed to the tool.</param>  
        /// <param name="cancellationToken">Token to cancel the operation.</param>  
        /// <returns>JSON output with the result of the tool call.</returns>  
        public string ExecuteToolCall(string toolName, JObject parameters, CancellationToken cancellationToken)
        {
            // Lookup is by name only; the first connected server with a matching tool wins when
            // two servers share a name.
            MCPServerCommunicator mcpServerCommunicator = FindServerWithTool(toolName, parameters);
            if (mcpServerCommunicator == null)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.MCPToolNotFound, null, toolName);
            }

            MCPRequestMessage toolCallRequest = new MCPRequestMessage()
            {
                JsonRpc = "2.0",
                Id = 3,
                Method = "tools/call",
                Parameters = new Dictionary<string, object>()
                {
                    { "name", toolName },
                    { "arguments", parameters }
                }
            };            
            
            // With isToolCall set, a tool error in a failed response does not throw, and the text
            // of "result" is returned instead.
            MCPResponseMessage completeOutput = mcpServerCommunicator.SendRequest(toolCallRequest, cancellationToken, true);

            return completeOutput.ToolExecutionResult;

        }

        /// <summary>
        /// Searches for and returns the MCP server that has a tool that matches the specified name and parameters. 
        /// </summary>
        private MCPServerCommunicator? FindServerWithTool(string toolName, JObject parameters)
        {
            foreach (KeyValuePair<string, MCPServerCommunicator> connection in connections)
            {
                // A connected server whose tool list was never fetched is skipped.
                if (!mcpServerTools.TryGetValue(connection.Value.MCPServerId, out AIFunctionCollection aIFunctionDefinitions))
                {
                    continue;
                }
                foreach (AIFunction aIFunctionDefinition in aIFunctionDefinitions)
                {
                    // The name match ignores case, so "Search" and "search" count as the same
                    // tool.
                    if (aIFunctionDefinition.Name.Equals(toolName, StringComparison.OrdinalIgnoreCase))
                    {
                        return connection.Value;
                    }
                }

            }

            // Null makes the callers throw MCPToolNotFound.
            return null;
        }

        #region Private Fields

        private readonly Dictionary<string, MCPServerCommunicator> connections;
        private readonly Dictionary<string, AIFunctionCollection> mcpServerTools;

        #endregion
    }
}
