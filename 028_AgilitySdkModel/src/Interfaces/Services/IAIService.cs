namespace Agility.Sdk.Model.Interfaces.Services
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;
    using Agility.Sdk.Model.BusinessRules;
    using Agility.Sdk.Model.Forms;
    using Agility.Sdk.Model.Integration;
    using Agility.Sdk.Model.Integration.GenerativeAI;
    using Agility.Sdk.Model.Integration.MCP;
    using Agility.Sdk.Model.Integration.RagAI;
    using Agility.Sdk.Model.Lookups;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.QuickApps;
    using Agility.Sdk.Model.Server;
    using DalsaTix.Integration.Common.ErrorHandling;

    /// <summary>
    /// This is the WCF contract that clients bind to. The Name and Namespace values are fixed here
    /// so the contract name and XML namespace stay the same on the wire even if the interface or
    /// its assembly is moved or renamed. Changing either value breaks every generated proxy and
    /// configured endpoint that was built against the current values.
    /// </summary>
    [ServiceContract(Name = "IAIService", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IAIService
    {
        /// <summary>
        /// Adds a new AI Provider.
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="provider">An AI Provider class</param>
        /// <returns>An AI Provider class with an Id.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AIProviderIdentity AddAIProvider(string sessionId, AIProvider provider);

        /// <summary>
        /// Updates an existing AI Provider.
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="provider">An AI Provider class</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateAIProvider(string sessionId, AIProvider provider);

        /// <summary>
        /// Deletes an existing AI Provider.
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="providerIdentity">The identifier of the AI Provider.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteAIProvider(string sessionId, AIProviderIdentity providerIdentity);

        /// <summary>
        /// Cancels a running generation task.
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="workerTaskIdentity">The identifier of the background task to be cancelled.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CancelGenerateItem(string sessionId, WorkerTaskIdentity workerTaskIdentity);

        /// <summary>
        /// Gets an existing AI Provider.
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="providerIdentity">The identifier of the AI Provider.</param>
        /// <returns>An AI Provider class.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AIProvider GetAIProvider(string sessionId, AIProviderIdentity providerIdentity);

        /// <summary>
        /// Gets the collection of AI Providers.
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="filter">The filter to be applied.</param>
        /// <returns>A collection of AI Provider(s).</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AIProviderSummaryCollection GetAIProviders(string sessionId, AIProviderFilter filter);

        /// <summary>
        /// Gets the AI Provider in use for Copilot.
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <returns>An AI Provider.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is required")]
        AIProvider GetAIProviderForCoPilot(string sessionId);

        /// <summary>
        /// Initiates an asynchronous AI Generate flow.
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="inputPrompts">The user prompts.</param>
        /// <param name="aiGroupingType">The grouping to be used for the Generate.</param>
        /// <returns>A worker task identity which can be polled to retrieve the status of the background task.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkerTaskIdentity GenerateItemAsync(string sessionId, StringCollection inputPrompts, short aiGroupingType);

        /// <summary>
        /// Initiates an asynchronous AI Regenerate flow.
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="existingItemJson">The existing AI Item as JSON.</param>
        /// <param name="inputPrompts">The user prompts.</param>
        /// <param name="aiGroupingType">The grouping of the AI Item.</param>
        /// <returns>A worker task identity which can be polled to retrieve the status of the background task.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkerTaskIdentity RegenerateItemAsync(string sessionId, string existingItemJson, StringCollection inputPrompts, short aiGroupingType);

        /// <summary>
        /// Gets the AI generated process which was initiated previously and has completed now.
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="workerTaskIdentity">The worker task identity for the completed background flow.</param>
        /// <returns>The AI generated process.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        GeneratedProcess GetGeneratedProcess(string sessionId, WorkerTaskIdentity workerTaskIdentity);

        /// <summary>
        /// Gets the AI generated form which was initiated previously and has completed now.
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="workerTaskIdentity">The worker task identity for the completed background flow.</param>
        /// <returns>The AI generated form.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        GeneratedForm GetGeneratedForm(string sessionId, WorkerTaskIdentity workerTaskIdentity);

        /// <summary>
        /// Saves the specified <see cref="Process">Quick Workflow process</see>. 
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the AuthenticationAPIs.</param>
        /// <param name="process">A <see cref="Process">Quick Workflow process.</see></param>
        /// <returns>A reference to the saved <see cref="QuickAppSummary">Quick Workflow process</see>, containing the identity
        /// of the saved process, display text, and location.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        QuickAppSummary SaveAsQuickWorkflow(string sessionId, Process process);

        /// <summary>
        /// Saves the specified <see cref="Form">form</see>. 
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="form">A <see cref="Form"/> to be saved.</param>
        /// <returns>A reference to the saved <see cref="SavedForm">form</see>, containing the identity of the saved form, display text, and location.</returns>

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SavedForm SaveForm(string sessionId, Form form);

        /// <summary>
        /// Executes a Generative AI Prompt
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="inputs">The input information.</param>
        /// <returns>The generated output.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        GenerativeAIOutput ExecuteGenerativeAIPrompt(string sessionId, GenerativeAIPromptInputs inputs);

        /// <summary>
        /// Executes ChatGenerative AI Prompt
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="inputs">The input information.</param>
        /// <returns>The generated output.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        GenerativeAIOutput ExecuteGenerativeAIChatPrompt(string sessionId, GenerativeAIChatPromptInputs inputs);

        /// <summary>
        /// Saves the AI-generated process.
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="process">The AI generated process that has to be saved.</param>
        /// <param name="aiProcessSaveOptions">The options to be used if this is an Override scenario.</param>
        /// <returns>The created process.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SavedProcess SaveProcess(string sessionId, Process process, AIProcessSaveOptions aiProcessSaveOptions);

        /// <summary>
        /// Gets the generated data model from a background flow.
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="workerTaskIdentity">The worker task identity which will be used to fetch the generated information.</param>
        /// <returns>The generated data models.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        GeneratedDataModel GetGeneratedDataModel(string sessionId, WorkerTaskIdentity workerTaskIdentity);

        /// <summary>
        /// Gets the generated lookup from a background flow.
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="workerTaskIdentity">The worker task identity which will be used to fetch the generated information.</param>
        /// <returns>The generated lookup.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        GeneratedLookup GetGeneratedLookup(string sessionId, WorkerTaskIdentity workerTaskIdentity);

        /// <summary>
        /// Saves the AI-generated data model.
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="dataModel">The AI generated data model that needs to be saved</param>
        /// <param name="release">Whether the data model needs to be released after saving.</param>
        /// <returns>The identifier of the data model that has been saved.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DataModelIdentity SaveDataModel(string sessionId, DataModel dataModel, bool release);

        /// <summary>
        /// Gets the translated strings from a background flow.
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="workerTaskIdentity">The worker task identity which will be used to fetch the generated information.</param>
        /// <returns>The translated strings.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TranslatedStrings GetTranslatedStrings(string sessionId, WorkerTaskIdentity workerTaskIdentity);

        /// <summary>
        /// Checks whether a specific AI provider is compatible or not
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="provider">The AI Provider</param>
        /// <returns>The worker task identity which can be used to fetch the final result</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkerTaskIdentity CheckProviderCompatibility(string sessionId, AIProvider provider);

        /// <summary>
        /// Saves the specified <see cref="Lookup">Lookup</see>. 
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="lookup">A <see cref="Lookup"/> to be saved.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveLookup(string sessionId, Lookup lookup);

        /// <summary>
        /// Gets the AI Provider which has been stored for extraction.
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <returns>The AI Provider</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AIProvider GetAIProviderForExtraction(string sessionId);

        /// <summary>
        /// To save the data of AI Rag Integration
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="aiRagIntegrationSettings">The data to be saved</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveAIRagIntegration(string sessionId, AIRagIntegrationSettings aiRagIntegrationSettings);

        /// <summary>
        /// To get the data of AI Rag Integration
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="integrationSiteIdentity">The Identity of the Integration Set up Data</param>
        /// <returns>An <see cref="AIRagIntegrationSettings">AIRagIntegrationSettings</see> that contains the data.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AIRagIntegrationSettings GetAIRagIntegration(string sessionId, IntegrationSiteIdentity integrationSiteIdentity);

        /// <summary>
        /// To Update the data of AI Rag Integration
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="aiRagIntegrationSettings">The data to be saved</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateAIRagIntegration(string sessionId, AIRagIntegrationSettings aiRagIntegrationSettings);

        /// <summary>
        /// This function will Run Rag Search
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="settings">The configured rag search settings</param>
        /// <param name="queryText">Question from user</param>
        /// <returns>The rag search result</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RagSearchResult ExecuteRagSearch(string sessionId, RagSearchSettings settings, string queryText);

        /// <summary>
        /// Saves the specified <see cref="DecisionTable">Decision Table</see>. 
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="ruleIdentity">The Identity of the same if the Decision table has to be updated. Else null</param>
        /// <param name="decisionTable">A <see cref="DecisionTable"/> to be saved.</param>
        /// <param name="saveProcessOptions">A <see cref="SaveProcessOptions"/> to be saved.</param>
        /// <returns><see cref="BusinessRuleIdentity"/> The identity of the business rule saved.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BusinessRuleIdentity SaveDecisionTableRule(string sessionId, BusinessRuleIdentity ruleIdentity, DecisionTable decisionTable, SaveProcessOptions saveProcessOptions);

        /// <summary>
        /// Gets the AI Decision Table from task identity once the compute is complete.
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="workerTaskIdentity">The worker task identity for the completed background flow.</param>
        /// <returns>The AI generated Decision Table.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        GeneratedDecisionTable GetGeneratedDecisionTable(string sessionId, WorkerTaskIdentity workerTaskIdentity);

        /// <summary>
        /// Deletes the AI rag Integration.
        /// </summary>
        /// <param name="sessionId">The logged in session id.</param>
        /// <param name="integrationSite">The integration site.</param>
        /// <param name="deleteIndexes">The delete search indexes.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteAIRagIntegration(string sessionId, IntegrationSite integrationSite, bool deleteIndexes);

        /// <summary>
        /// Execute command to delete documents from a rag container.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="settings">The delete docs rag activities settings.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ExecuteDeleteDocsRagActivity(string sessionId, DeleteDocsRagActivitySettings settings);

        /// <summary>
        /// Execute command to add or update documents from a rag container.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="settings">The add update docs Rag Activity Settings.</param>
        /// <returns>The service task identity guid as string.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string ExecuteAddUpdateDocsRagActivity(string sessionId, AddUpdateDocsRagActivitySettings settings);

        /// <summary>
        /// Get the AI Agent input output variables
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="aiProviderIdentity">The ai provider identity.</param>
        /// <returns>The AI Agent input output variables.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AIAgentInputOutputVariables GetAIAgentInputOutputVariables(string sessionId, AIProviderIdentity aiProviderIdentity);

        /// <summary>
        /// Rag search 2
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="input">The rag search input.</param>
        /// <returns>The rag search output.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RagSearchOutput ExecuteRagSearch2(string sessionId, RagSearchInput input);

        /// <summary>
        /// Call word cloud control generate.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="inputs">The word cloud prompt inputs</param>
        /// <returns>The generative AI output.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        GenerativeAIOutput ExecuteWordCloudControlPrompt(string sessionId, WordCloudPromptInputs inputs);

        /// <summary>
        /// Adds an MCP server.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="mcpServer">The mcp server</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddMCPServer(string sessionId, MCPServer mcpServer);

        /// <summary>
        /// Updates an MCP Server.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="mcpServer">The mcp server</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateMCPServer(string sessionId, MCPServer mcpServer);

        /// <summary>
        /// Delete MCP server
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="integrationSiteIdentity">The integration site identity</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteMCPServer(string sessionId, IntegrationSiteIdentity integrationSiteIdentity);

        /// <summary>
        /// Gets the AI Provider which has been stored for classification.
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <returns>The AI Provider</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AIProvider GetAIProviderForClassification(string sessionId);

        /// <summary>
        /// Fetch the Generative AI output
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="generativeAIResultInputs">The genAI result inputs object containing the task ID and page number and page size parameters to fetch the results.</param>
        /// <returns>The GenAI Output object containing both the expected output and keys for pagination.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        GenerativeAIOutput GetGenerativeAIResult(string sessionId, GenerativeAIResultInputs generativeAIResultInputs);

        /// <summary>
        /// Fetch the Rag Search output for the Knowledge Base Search.
        /// </summary>
        /// <param name="sessionId">A unique identifier that is used to track a user's session with the Authentication APIs.</param>
        /// <param name="kbSearchResultInputs">The KB Search result inputs object containing the task ID and page number and page size parameters to fetch the results.</param>
        /// <returns>The Rag Search result object containing both the execute output and keys for pagination.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RagSearchResult GetKBSearchResult(string sessionId, KBSearchResultInputs kbSearchResultInputs);
    }
}
