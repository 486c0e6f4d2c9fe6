using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Integration.RagAI;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Integration.Common.ErrorHandling;
using System;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.MCP;
using System.IO;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Generative interface
    /// </summary>
    [ServiceContract]
    public interface IAIService
    {
        /// <summary>
        /// Add an Generative AI Provider
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="provider">Generative AI Provider details</param>
        /// <returns>Generative AI Provider Identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AIProviderIdentity AddAIProvider(string sessionId, AIProvider provider);
        /// <summary>
        /// Update an Generative AI Provider
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="provider">Generative AI Provider details</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateAIProvider(string sessionId, AIProvider provider);
        /// <summary>
        /// Delete an Generative AI Provider
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="providerIdentity">Generative AI Provider details</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteAIProvider(string sessionId, AIProviderIdentity providerIdentity);
        /// <summary>
        /// Cancels Generative AI queued task
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="workerTaskIdentity">Worker Task Identity</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CancelGenerateItem(string sessionId, WorkerTaskIdentity workerTaskIdentity);
        /// <summary>
        /// Get the Generative AI Provider by id
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="providerIdentity">Generative AI Provider Identity</param>
        /// <returns>Generative AI Provider</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AIProvider GetAIProvider(string sessionId, AIProviderIdentity providerIdentity);
        /// <summary>
        /// Get All Generative AI Providers
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="filter">Generative AI Provider Filter</param>
        /// <returns>Generative AI Provider summery collection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AIProviderSummaryCollection GetAIProviders(string sessionId, AIProviderFilter filter);
        /// <summary>
        /// Get Generative AI provider
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <returns>AI Provider</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is required")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AIProvider GetAIProviderForCoPilot(string sessionId);
        /// <summary>
        /// Generate Process definition from Natural language
        /// </summary>
        /// <param name="sessionId">Session token</param>
        /// <param name="inputPrompts">Input prompts</param>
        /// <param name="existingItemJson">Existing Item Json</param>
        /// <param name="aiGroupingType">Group Type</param>
        /// <returns>WorkerTaskIdentity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkerTaskIdentity GenerateItemAsync(string sessionId, string existingItemJson, StringCollection inputPrompts, AIGrouping aiGroupingType);
        /// <summary>
        /// Get Generated Process
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="workerTaskIdentity">Worker Task Identity</param>
        /// <returns>Process</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        GeneratedProcess GetGeneratedProcess(string sessionId, WorkerTaskIdentity workerTaskIdentity);
        /// <summary>
        /// Get Generated Data Model
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="workerTaskIdentity">Worker Task Identity</param>
        /// <returns>Data Model</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        GeneratedDataModel GetGeneratedDataModel(string sessionId, WorkerTaskIdentity workerTaskIdentity);
        /// <summary>
        /// Get Generated Lookup
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="workerTaskIdentity">Worker Task Identity</param>
        /// <returns>Lookup</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        GeneratedLookup GetGeneratedLookup(string sessionId, WorkerTaskIdentity workerTaskIdentity);
        /// <summary>
        /// Get Generated Form
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="workerTaskIdentity">Worker Task Identity</param>
        /// <returns>Form</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        GeneratedForm GetGeneratedForm(string sessionId, WorkerTaskIdentity workerTaskIdentity);
        /// <summary>
        /// Save As Quick Workflow
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="process">Process</param>
        /// <returns>Quick App Summary</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        QuickAppSummary SaveAsQuickWorkflow(string sessionId, DalsaTix.Core.Model.Processes.Process process);
        /// <summary>
        /// Save a data model
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="dataModel">Data Model</param>
        /// <param name="release">Release</param>
        /// <returns>DataModel identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DataModelIdentity SaveDataModel(string sessionId, DalsaTix.Core.Model.Server.DataModel dataModel, bool release);
        /// <summary>
        /// Save a form
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="form">Form</param>
        /// <returns>Saved form</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SavedForm SaveForm(string sessionId, Form form);
        /// <summary>
        /// Execute Generative AI Prompt
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="inputs">Generative AI Prompt Inputs</param>
        /// <returns>Generative AI Output</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        GenerativeAIOutput ExecuteGenerativeAIPrompt(string sessionId, GenerativeAIPromptInputs inputs);
        /// <summary>
        /// Execute Generative AI ChatPrompt
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="inputs">Generative AI ChatPrompt Inputs</param>
        /// <returns>Generative AI Output</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        GenerativeAIOutput ExecuteGenerativeAIChatPrompt(string sessionId, GenerativeAIChatPromptInputs inputs);
        /// <summary>
        /// Execute Generative AI ChatPromptAsync
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="inputs">Generative AI ChatPrompt Inputs</param>
        /// <param name="outputStream">Stream of token</param>
        /// <param name="cancellationToken">Token to cancel Streaming</param>
        /// <returns>Generative AI Output</returns>
        Task<GenerativeAIOutput> ExecuteGenerativeAIChatPromptAsync(string sessionId, GenerativeAIChatPromptInputs inputs, Stream outputStream , CancellationToken cancellationToken);
        /// <summary>
        /// Execute Rag Search AI ChatPromptAsync
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="settings">RAG Search Inputs</param>
        /// <param name="outputStream">Stream of token</param>
        /// <param name="cancellationToken">Token to cancel Streaming</param>
        /// <returns>RAG Search Result</returns>
        Task<RagSearchResult> ExecuteRagSearchAsync(string sessionId, RagSearchInput settings, Stream outputStream, CancellationToken cancellationToken);
        /// <summary>
        /// Execute Generative AI ChatPrompt MCP ClientAsync
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="inputs">Generative AI ChatPrompt Inputs</param>
        /// <param name="outputStream">Stream of token</param>
        /// <param name="cancellationToken">Token to cancel Streaming</param>
        /// <returns>Generative AI Output</returns>
        Task<GenerativeAIOutput> ExecuteMCPClientAsync(string sessionId, GenerativeAIChatPromptInputs inputs, Stream outputStream, CancellationToken cancellationToken);
        /// <summary>
        /// Execute Rag Search AI MCP ClientAsync
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="inputs">RAG AI MCP Inputs</param>
        /// <param name="outputStream">Stream of token</param>
        /// <param name="cancellationToken">Token to cancel Streaming</param>
        /// <returns>RAG Search Result</returns>
        Task<RagSearchResult> ExecuteRagMCPClientAsync(string sessionId, RagSearchInput inputs, Stream outputStream, CancellationToken cancellationToken);
        /// <summary>
        /// Save a process
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="process">Process</param>
        /// <param name="aiProcessSaveOptions">AI Save Process Options</param>
        /// <returns>Saved process</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SavedProcess SaveProcess(string sessionId, Process process, AIProcessSaveOptions aiProcessSaveOptions);
        /// <summary>
        /// Get the Translated strings
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="workerTaskIdentity">Worker Task Identity</param>
        /// <returns>Translated String details</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TranslatedStrings GetTranslatedStrings(string sessionId, WorkerTaskIdentity workerTaskIdentity);

        /// <summary>
        /// This service method is used to check if the model chosen supports the features
        /// needed by the platform.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="provider"></param>
        ///<returns>Worker Task Identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkerTaskIdentity CheckProviderCompatibility(string sessionId, AIProvider provider);
        /// <summary>
        /// Save a lookup
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="lookup">Lookup</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveLookup(string sessionId, Lookup lookup);
        /// <summary>
        /// Get the details of AI provider from app settings.
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <returns>AI Provider</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AIProvider GetAIProviderForExtraction(string sessionId);

        /// <summary>
        /// Get the details of AI provider from app settings.
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <returns>AI Provider</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AIProvider GetAIProviderForClassification(string sessionId);
        
        /// <summary>
        /// Save a Ai RAG Integration
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="aiRagIntegrationSettings">RAG Integration Settings</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveAIRagIntegration(string sessionId, AIRagIntegrationSettings aiRagIntegrationSettings);
        /// <summary>
        /// Get Ai RAG Integration
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="integrationSiteIdentity">integrationSiteIdentity</param>
        /// <returns>AI RAG Integration Settings</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AIRagIntegrationSettings GetAIRagIntegration(string sessionId, IntegrationSiteIdentity integrationSiteIdentity);
        /// <summary>
        ///  Update a Ai RAG Integration
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="aiRagIntegrationSettings">RAG Integration Settings</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateAIRagIntegration(string sessionId, AIRagIntegrationSettings aiRagIntegrationSettings);
        /// <summary>
        /// Exceute RAG Search
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="settings">RAG Search Settings</param>
        /// <param name="queryText">Query used to search for matching files from the Vector Database</param>
        ///<returns>Search output from the vector database</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RagSearchResult ExecuteRagSearch(string sessionId, RagSearchSettings settings, string queryText);
        /// <summary>
        /// Save Decision Table Rule
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="businessRuleIdentity">Business Rule Identity</param>
        /// <param name="decisionTable">Decision Table</param>
        /// <param name="saveProcessOptions">Save Process Options</param>
        /// <returns>Saved Decision Table Rule Identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BusinessRuleIdentity SaveDecisionTableRule(string sessionId, BusinessRuleIdentity businessRuleIdentity, DecisionTable decisionTable, SaveProcessOptions saveProcessOptions);
        /// <summary>
        /// Get Generated Decision Table
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="workerTaskIdentity">Worker Task Identity</param>
        /// <returns>Generated Decision Table</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        GeneratedDecisionTable GetGeneratedDecisionTable(string sessionId, WorkerTaskIdentity workerTaskIdentity);
        /// <summary>
        /// Delete Ai RAG Integration
        /// </summary>
        /// <param name="sessionId"> Active Session Token</param>
        /// <param name="integrationSite">RAG Integration Identity</param>
        /// <param name="deleteIndexes">Delete Indexes</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteAIRagIntegration(string sessionId, IntegrationSite integrationSite, bool deleteIndexes);
        /// <summary>
        /// Execute Delete Docs Rag Activity
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="settings">Activity Settings</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ExecuteDeleteDocsRagActivity(string sessionId, DeleteDocsRagActivitySettings settings);
        /// <summary>
        /// Execute Rag Index Add/Update Activity
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="settings">Activity Settings</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string ExecuteAddUpdateDocsRagActivity(string sessionId, AddUpdateDocsRagActivitySettings settings);
        /// <summary>
        /// Get the AI Agent Great Prompt Variables
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="aiProviderIdentity">Provider Identity</param>
        /// <returns>AI Agent Inputs and Output variable </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AIAgentInputOutputVariables GetAIAgentInputOutputVariables(string sessionId, AIProviderIdentity aiProviderIdentity);
        /// <summary>
        /// Execute Rag Search
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="input">RAG Search Input</param>
        /// <returns>RAG search outputs</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RagSearchOutput ExecuteRagSearch2(string sessionId, RagSearchInput input);

        /// <summary>
        /// Execute word cloud generation
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="inputs">Generative AI Prompt Inputs</param>
        /// <returns>Generative AI Output</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        GenerativeAIOutput ExecuteWordCloudControlPrompt(string sessionId, WordCloudPromptInputs inputs);
        /// <summary>
        /// Add MCP Server
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="mcpServer">MCP Server</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddMCPServer(string sessionId, MCPServer mcpServer);
        /// <summary>
        /// Update MCP Server
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="mcpServer">MCP Server</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateMCPServer(string sessionId, MCPServer mcpServer);
        /// <summary>
        /// Delete MCP Server
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="integrationSiteIdentity">MCP Server Site Identity</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteMCPServer(string sessionId, IntegrationSiteIdentity integrationSiteIdentity);

        /// <summary>
        /// Gets a resulted result based on the inputs. The service accepts a dataModel, connectorArgument or Command Id. The service calls the MCP Server or Web API connectors or 
        /// pre built solutions, and then sends the results to LLM.
        /// </summary>
        /// <param name="sessionId">The active session</param>
        /// <param name="generativeAIResultInputs">
        /// The data model, connector argument(with command ID), or command ID
        /// </param>
        /// <returns>GenerativeAIOutput which has the result, prompt and endpoint URL</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        GenerativeAIOutput GetGenerativeAIResult(string sessionId, GenerativeAIResultInputs generativeAIResultInputs);

        /// <summary>
        /// Gets a resulted result based on the inputs. The service accepts a dataModel, connectorArgument or Command Id. The service calls the MCP Server or Web API connectors or 
        /// pre built solutions, and then Invoke KB Search action
        /// </summary>
        /// <param name="sessionId">Active Session Token</param>
        /// <param name="kbSearchResultInputs">KB Search Inputs</param>
        /// <returns>RagSearchResult which has the result</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RagSearchResult GetKBSearchResult(string sessionId, KBSearchResultInputs kbSearchResultInputs);
    }
}
