/*
 * Turns a RAG query and its settings into an Azure-style chat request and post-processes what
 * comes back. GetRagSearchInput builds one "azure_search" data source: it sets up search and
 * embedding authentication, maps the index fields and sets the ranking options. It then calls
 * AddPromptMessages to fill the message list from guidance prompts, conversation history and the
 * query. ValidateRagInputs checks the index and filters beforehand. PopulateChunk and
 * ReplaceDocReferenceWithDocumentName handle citations in the response. The search methods are
 * virtual and return null here, while the shared helpers read GlobalSettings for prompts and
 * decryption keys.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Integration.AI;
using DalsaTix.Core.Integration.GenerativeAI;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Integration.RagAI;
using DalsaTix.Core.Model.Integration.RagAI.JsonClasses;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Common;
using DalsaTix.Common.Security;
using System.IO;
using DalsaTix.Core.Model;
using System.Text.RegularExpressions;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using System.Globalization;

namespace DalsaTix.Core.Integration.RagAI
{
    /// <summary>
    /// Class which works with AI Providers for Rag Search.
    /// </summary>
    public class RagSearchExecutor
    {
        /// <summary>
        /// Executes Rag Search request for a Capture Document.
        /// </summary>
        /// <param name="integrationSettings">Rag Search integration settings</param>
        /// <param name="searchSettings">Rag Search search settings</param>
        /// <param name="queryText">Rag Search query text</param>
        /// <returns>Rag Search result</returns>
        public virtual RagSearchResult ExecuteSearch(AIRagIntegrationSettings integrationSettings, RagSearchSettings searchSettings, string queryText)
        {
            // The base implementation returns null for every input.
            return null;
        }

        /// <summary>
        /// Streaming counterpart of ExecuteSearch; it takes an output stream and a cancellation
        /// token, and the base version ignores both.
        /// </summary>
        public virtual async Task<RagSearchResult> ExecuteSearchAsync(AIRagIntegrationSettings integrationSettings
            , RagSearchSettings searchSettings
            , string queryText
            , Stream outputStream
            , CancellationToken cancellationToken)
        {
            // Awaiting an already completed task lets the method compile as async while finishing
            // synchronously with a null result.
            await Task.CompletedTask;
            return null;
        }

        /// <summary>
        /// Looks up an earlier search result by its id; the base version returns null whatever the
        /// id or flag.
        /// </summary>
        public virtual RagSearchResult GetKBSearchResult(string resultId, AIRagIntegrationSettings aiRagIntegrationSettings, bool returnDocumentReferencesJson)
        {
            return null;
        }

        /// <summary>
        /// Adds prompt messages to the RAG search.
        /// </summary>
        /// <param name="searchSettings">Search settings.</param>
        /// <param name="ragSearch">The RAG search.</param>
        /// <param name="userPrompt">The user prompt.</param>
        [SuppressMessage("Microsoft.Usage", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Suppression for demonstration purposes")]
        public static void AddPromptMessages(RagSearchSettings searchSettings, AzureRagSearch ragSearch, string userPrompt)
        {
            // Case-related guidance is applied only when case input data is present, and the case
            // JSON is built once and shared by every matching prompt.
            if (searchSettings.CaseInputData != null)
            {
                var caseJsonData = CaseDataAccessor.GetCaseDetailsAsJson(searchSettings.CaseInputData);
                GlobalSettings.ServerSettings.ServerEntity.AIRagSettings.GuidancePrompts.ForEach(guidancePrompt =>
                {
                    if (guidancePrompt.Grouping == AIGrouping.CaseRelated)
                    {
                        foreach (var guidancePromptMessage in guidancePrompt.GuidancePrompts)
                        {
                            // System messages go straight into the request, while user-role
                            // guidance is folded into the prompt text that is sent last.
                            if (guidancePromptMessage.Role == "system")
                            {
                                var ragMessagePrompt = new RagMessagePrompt
                                {
                                    Role = guidancePromptMessage.Role,
                                    Content = guidancePromptMessage.Content
                                };
                                // The marker only decides whether to format; string.Format
                                // substitutes the case JSON at the {0} item, so any braces in such
                                // a prompt must be valid format items.
                                if (guidancePromptMessage.Content.Contains("** Case Data **"))
                                {
                                    ragMessagePrompt.Content =
                                        string.Format(CultureInfo.InvariantCulture, guidancePromptMessage.Content, caseJsonData);
                                }
                                ragSearch.Messages.Add(ragMessagePrompt);
                            }
                            else if (guidancePromptMessage.Role == "user")
                            {
                                // Prepends the guidance text and appends a period, so "Q: " with
                                // "What is X" becomes "Q: What is X."; the lambda captures the
                                // parameter, so the change carries through to the final user
                                // message.
                                userPrompt = guidancePromptMessage.Content + userPrompt + ".";
                            }
                        }
                    }
                });
            }

            // Earlier turns are added after the case system prompts and before the new user
            // message, keeping their original roles and order.
            if (searchSettings.ConversationHistory != null && searchSettings.ConversationHistory.Count > 0)
            {
                searchSettings.ConversationHistory.ForEach(guidancePromptMessage =>
                {
                    var ragMessagePrompt = new RagMessagePrompt()
                    {
                        Role = guidancePromptMessage.Role,
                        Content = guidancePromptMessage.Content
                    };
                    ragSearch.Messages.Add(ragMessagePrompt);
                });
            }
            // Document-reference guidance is sent only for HTML output, for every prompt group
            // with that grouping.
            if (searchSettings.ResponseFormatting == AIResponseFormatting.HTML)
            {
                GlobalSettings.ServerSettings.ServerEntity.AIRagSettings.GuidancePrompts.FindAll
                    (guidancePrompt => guidancePrompt.Grouping == AIGrouping.DocumentReference)
                    .ForEach(guidancePrompt =>
                    {
                        foreach (var guidancePromptMessage in guidancePrompt.GuidancePrompts)
                        {
                            var ragMessagePrompt = new RagMessagePrompt();
                            ragMessagePrompt.Role = guidancePromptMessage.Role;
                            ragMessagePrompt.Content = guidancePromptMessage.Content;
                            ragSearch.Messages.Add(ragMessagePrompt);
                        }
                    });
            }

            if (searchSettings.ResponseFormatting == AIResponseFormatting.HTML)
            {
                // Continuing the example, "Q: What is X." becomes "Q: What is X.. Please return
                // the response with document reference in HTML format".
                userPrompt += ". Please return the response with document reference in HTML format";
            }
            // The user message is always added last here, even when the prompt is empty;
            // GetRagSearchInput may still append tool messages after it.
            var userRagMessagePrompt = new RagMessagePrompt();
            userRagMessagePrompt.Role = "user";
            userRagMessagePrompt.Content = userPrompt;
            ragSearch.Messages.Add(userRagMessagePrompt);
        }

        /// <summary>
        /// Replaces document references with document names in a response text.
        /// </summary>
        /// <param name="responseText">The response text.</param>
        /// <param name="documentChunks">The document chunks.</param>
        /// <returns>System.String.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Suppression for demonstration purposes")]
        public string ReplaceDocReferenceWithDocumentName(string responseText, AIRagDocumentChunkCollection documentChunks)
        {
            // count tracks the chunk's position in the collection, matching the model's "[docN]"
            // markers. referenceId numbers only the markers actually renumbered, so the output
            // references are consecutive.
            var count = 1;
            var referenceId = 1;

            foreach (AIRagDocumentChunk ragDocument in documentChunks)
            {
                if (ragDocument.Coordinates != null)
                {
                    // A chunk with coordinates has its "[docN]" marker rewritten to the next
                    // reference number. With chunks 1 and 3 cited, "[doc1]" and "[doc3]" become
                    // "[1]" and "[2]".
                    var docReferenceToSearch = string.Format("[doc{0}]",count);
                    if (responseText.Contains(docReferenceToSearch))
                    {
                        responseText = responseText.Replace
                        (string.Format("[doc{0}]",count),$"[{referenceId}]");
                        referenceId++;
                    }
                }
                else
                {
                    // For chunks without coordinates, if the text already holds "[referenceId]",
                    // the chunk's "[docN]" marker is deleted rather than renumbered.
                    var docReferenceToSearch = string.Format("[{0}]",referenceId);
                    if (responseText.Contains(docReferenceToSearch))
                    {
                        responseText = responseText.Replace
                        (string.Format("[doc{0}]",count),string.Empty);
                    }
                    else
                    {
                        // Otherwise the chunk's marker is renumbered the same way as a chunk with
                        // coordinates.
                        var docReferenceToSearchSecondOption = string.Format("[doc{0}]",count);
                        if (responseText.Contains(docReferenceToSearchSecondOption))
                        {
                            responseText = responseText.Replace
                            (string.Format("[doc{0}]",count),$"[{referenceId}]");
                            referenceId++;
                        }
                    }
                }
                // Advances for every chunk, whether or not its marker was found, so positions stay
                // aligned with the model's numbering.
                count++;
            }
            return responseText;
        }

        /// <summary>
        /// Validates the rag inputs.
        /// </summary>
        /// <param name="integrationSettings">The integration settings.</param>
        /// <param name="searchSettings">The search settings.</param>
        /// <param name="ragSearchResult">The rag search result.</param>
        /// <param name="isFromChatControl">if set to <c>true</c> [is from chat control].</param>
        /// <returns>RagSearchResult.</returns>
        /// <exception cref="ExceptionHandler.CreateUserException(ErrorCode.RAGSearchIndexNotFound, null, searchSettings.AzureAISearchIndex)"></exception>
        [SuppressMessage("Microsoft.Usage", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Suppression for demonstration purposes")]
        public RagSearchResult ValidateRagInputs(
            AIRagIntegrationSettings integrationSettings,
            RagSearchSettings searchSettings, 
            RagSearchResult ragSearchResult, 
            bool isFromChatControl = false)
        {
            // An unknown index is reported in two ways: as an error message on the result for the
            // chat control, or as a thrown user exception for other callers.
            if (!AzureRagCommon.ValidateAIRagIndex
                    (integrationSettings, searchSettings.AzureAISearchIndex, false))
            {
                if (isFromChatControl)
                {   
                    ragSearchResult.ErrorMessage = ErrorStrings.GetErrorString(
                        ErrorCode.RAGSearchIndexNotFound, searchSettings.AzureAISearchIndex);
                    return ragSearchResult;
                }
                throw ExceptionHandler.CreateUserException(ErrorCode.RAGSearchIndexNotFound, null, searchSettings.AzureAISearchIndex);
            }
            // Filter checks run only when filters exist. Field names are checked first, and a
            // non-blank message returns before the field values are checked.
            if (searchSettings.RagFilters != null && searchSettings.RagFilters.Count > 0)
            {
                ragSearchResult.ErrorMessage = AzureRagCommon.ValidateAIRagIndexFields(
                    integrationSettings, searchSettings.AzureAISearchIndex, searchSettings.RagFilters, isFromChatControl);
                if(!string.IsNullOrWhiteSpace(ragSearchResult.ErrorMessage))
                {
                    return ragSearchResult;    
                }
                // This result replaces the earlier, blank field-check message, so only the
                // value-check outcome is returned.
                ragSearchResult.ErrorMessage = AzureRagCommon.ValidateAIRagIndexFieldValues( integrationSettings,
                    searchSettings.AzureAISearchIndex, searchSettings.RagFilters, false, isFromChatControl);
            }  
            return ragSearchResult;
        }

        /// <summary>
        /// Populates the chunk.
        /// </summary>
        /// <param name="citation">The citation.</param>
        /// <param name="ragSearchResult">The rag search result.</param>
        /// <param name="returnDocumentReferencesJson">if set to <c>true</c> [return document references json].</param>
        [SuppressMessage("Microsoft.Usage", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Suppression for demonstration purposes")]
        public void PopulateChunk(Citation citation, RagSearchResult ragSearchResult, bool returnDocumentReferencesJson)
        {
            var ragDocument = new AIRagDocumentChunk();
            ragDocument.DocumentName = citation.Title;
            ragDocument.DocumentId = citation.FilePath;
            ragDocument.ReferenceId = citation.Url;
            // Citation content is the index's content fields joined by '\n'. GetRagSearchInput
            // puts chunk text first and coordinates second, so element 1 is read as the
            // coordinates JSON.
            if (citation.Content.Split('\n').Length > 1)
            {
                var coordinatesValue = citation.Content.Split('\n')[1];
                if (!string.IsNullOrWhiteSpace(coordinatesValue))
                {
                    // Coordinates are parsed with Json.NET; the optional document-reference data
                    // is derived from them only when the caller asks for it.
                    ragDocument.Coordinates = JsonConvert.DeserializeObject<DocumentChunkCoordinates>(coordinatesValue);
                    if (returnDocumentReferencesJson)
                    {
                        ragDocument.PopulateDocumentReferenceFromCoordinates();
                    }
                }
            }
            // Every citation adds exactly one chunk, with or without coordinates, so chunk order
            // follows citation order as ReplaceDocReferenceWithDocumentName expects.
            ragSearchResult.DocumentChunks.Add(ragDocument);
        }

        /// <summary>
        /// Gets the rag search input.
        /// </summary>
        /// <param name="integrationSettings">The integration settings.</param>
        /// <param name="searchSettings">The search settings.</param>
        /// <param name="queryText">The query text.</param>
        /// <param name="streamOutput">if set to <c>true</c> [stream output].</param>
        /// <param name="azureRagAIProviderSearchSettings">The azure rag ai provider search settings.</param>
        /// <param name="isFromChatControl">if set to <c>true</c> [is from chat control].</param>
        /// <returns>AzureRagSearch.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Suppression for demonstration purposes")]
        public AzureRagSearch GetRagSearchInput(AIRagIntegrationSettings integrationSettings, RagSearchSettings searchSettings, string queryText, bool streamOutput, AzureRagAIProviderSearchSettings azureRagAIProviderSearchSettings, bool isFromChatControl)
        {
            ArgumentValidator.ValidateForNotNull("integrationSettings", integrationSettings);
            ArgumentValidator.ValidateForNotNull("searchSettings", searchSettings);
  
            // The same storage settings object supplies the search endpoint, credentials,
            // embedding endpoint and index list used below.
            var azureRagDocumentStorageSearchSettings =
                integrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings;
            var searchParameters = new AzureSearchParameters()
            {
                Endpoint = azureRagDocumentStorageSearchSettings.AISearchUrl,
                IndexName = searchSettings.AzureAISearchIndex
            };
            GetSearchAuthentication(integrationSettings, azureRagAIProviderSearchSettings, azureRagDocumentStorageSearchSettings, searchParameters);
            GetEmbeddingAuthentication(integrationSettings, azureRagDocumentStorageSearchSettings, searchParameters);

            // The per-search query type wins only when the provider allows overrides and the
            // search requests one; otherwise the provider default is used.
            if (azureRagAIProviderSearchSettings.EnableQueryTypeOverride && searchSettings.OverrideQueryType)
            {
                searchParameters.QueryType =
                IntegrationEnums.GetEnumDescription(searchSettings.QueryType);
            }
            else
            {
                searchParameters.QueryType =
                    IntegrationEnums.GetEnumDescription(azureRagAIProviderSearchSettings.QueryType);
            }
            // ValidateRagInputs rejects a name that fails ValidateAIRagIndex with
            // RAGSearchIndexNotFound, so it is meant to run before this lookup.
            var aiSearchIndex = integrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.Indexes
                    .Find(i => i.Name == searchSettings.AzureAISearchIndex);
            var fields = searchParameters.FieldsMapping;
            // This separator must match the split in PopulateChunk, which uses '\n' to pull the
            // coordinates line out of a citation's content.
            char contentFieldsSeparator = '\n';
            fields.ContentFieldsSeparator = contentFieldsSeparator.ToString();
            searchParameters.FieldsMapping.ContentFields.Add("TA_SYSTEM_CHUNK_TEXT");
            searchParameters.FieldsMapping.ContentFields.Add("TA_SYSTEM_CHUNK_COORDINATES");
            if (searchSettings.ContentFields.Count > 0)
            {
                foreach (var field in searchSettings.ContentFields)
                {
                    var existingField = aiSearchIndex.IndexFields.Find(f => f.Id == field.Id);
                    // Caller-chosen content fields are added, in upper case, only when the index
                    // defines them as retrievable; unknown ids are skipped without error.
                    if (existingField != null && existingField.Retrievable)
                    {
                    searchParameters.FieldsMapping.ContentFields.Add(field.Id.ToUpperInvariant());
                    }
                }
            }
            searchParameters.FieldsMapping.TitleField = "TA_SYSTEM_REFERENCE";
            searchParameters.FieldsMapping.URLField = "TA_SYSTEM_REFERENCE_ID";
            searchParameters.FieldsMapping.FilePathField = "TA_SYSTEM_CAPTURE_DOC_ID";
            searchParameters.FieldsMapping.VectorFields.Add("TA_SYSTEM_CHUNK_VECTORS");
            if (searchSettings.VectorizedFields.Count > 0)
            {
                foreach (var field in searchSettings.VectorizedFields)
                {
                    var existingField = aiSearchIndex.IndexFields.Find(f => f.Id == field.Id);
                    // A vectorized field contributes its upper-case id as a content field, once,
                    // plus a vector field with the "_VECTORS" suffix, so "total" adds "TOTAL" and
                    // "TOTAL_VECTORS".
                    if (existingField != null && existingField.Retrievable
                        && existingField.Vectorized)
                        {
                            if (!searchParameters.FieldsMapping.ContentFields.Contains(field.Id.ToUpperInvariant()))
                            {
                                searchParameters.FieldsMapping.ContentFields.Add(field.Id.ToUpperInvariant());
                            }
                            searchParameters.FieldsMapping.VectorFields.Add(field.Id.ToUpperInvariant() + "_VECTORS");
                        }
                    }
            }
            searchParameters.EmbeddingDependency.Type = "endpoint";
            searchParameters.EmbeddingDependency.EndPoint = azureRagDocumentStorageSearchSettings.EmbeddingUrl;
            // Semantic configuration names follow the index name, so index "claims" uses
            // "claims_semanticConf".
            var semanticConfiguration = string.Format(CultureInfo.InvariantCulture, "{0}_semanticConf", searchSettings.AzureAISearchIndex);
            searchParameters.SemanticConfiguration = semanticConfiguration;
            searchParameters.Strictness = (int)azureRagAIProviderSearchSettings.Strictness;
            // The document limit comes from the search settings only when they ask to override it,
            // otherwise from the provider settings, and is cast to int either way.
            if (searchSettings.OverrideMaxNumberOfDocuments)
            {
                searchParameters.TopNDocuments = (int)searchSettings.MaxNumberOfDocuments;
            }
            else
            {
                searchParameters.TopNDocuments = (int)azureRagAIProviderSearchSettings.MaxNumberOfDocuments;
            }
            searchParameters.InScope = false;
            // The filter expression is built from the index definition and the search settings and
            // is attached to the data source unchanged.
            var filterExpression = AzureRagCommon.GetFilterExpression(aiSearchIndex, searchSettings, isFromChatControl);
            searchParameters.Filter = filterExpression;
            var ragSearch = new AzureRagSearch();
            var ragDataSource = new AzureRagDataSource();
            ragDataSource.Type = "azure_search";
            ragDataSource.Parameters = searchParameters;
            ragSearch.DataSources.Add(ragDataSource);
            ragSearch.Stream = streamOutput;
            AddPromptMessages(searchSettings, ragSearch, queryText);
            if (searchSettings.UseSeed)
            {
                // The seed must lie in 0 to 32767 inclusive; -1 or 32768 raises
                // RAGSearchSeedInvalid before the seed is set.
                if (searchSettings.Seed < 0 || searchSettings.Seed > 32767)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.RAGSearchSeedInvalid, null);
                }
            }
            if (searchSettings.UseSeed)
            {
                ragSearch.Seed = searchSettings.Seed;
            }
            // Tool messages from MCP servers are appended after the user message, in their stored
            // order, and a null collection adds nothing.
            if (searchSettings.UseMCPServers)
            {
                var toolMessages = new BaseCollection<RagMessagePrompt>();
                toolMessages = searchSettings.ToolMessages;
                if (toolMessages != null)
                {
                    foreach (var toolMessage in toolMessages)
                    {
                        ragSearch.Messages.Add(toolMessage);
                    }
                }
            }
            return ragSearch;
        }

        /// <summary>
        /// Gets the search authentication.
        /// </summary>
        /// <param name="integrationSettings">The integration settings.</param>
        /// <param name="azureRagAIProviderSearchSettings">The azure rag ai provider search settings.</param>
        /// <param name="azureRagDocumentStorageSearchSettings">The azure rag document storage search settings.</param>
        /// <param name="searchParameters">The search parameters.</param>
        private void GetSearchAuthentication(AIRagIntegrationSettings integrationSettings, AzureRagAIProviderSearchSettings azureRagAIProviderSearchSettings
            , AzureRagDocumentStorageSearchSettings azureRagDocumentStorageSearchSettings, AzureSearchParameters searchParameters)
        {
            // The authentication type is read through integrationSettings, while the key comes
            // from the storage settings parameter, which is the same object when called from
            // GetRagSearchInput.
            if (integrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.AISearchAuthenticationType
                == AISearchAuthenticationType.APIKey)
            {
                searchParameters.Authentication.Type = "api_key";
                // The stored search API key is decrypted with the identity id and the global
                // security key before being placed in the request.
                searchParameters.Authentication.Key = PasswordEncryption.Decrypt(
                    azureRagDocumentStorageSearchSettings.AISearchApiKey, integrationSettings.Identity.Id, GlobalSettings.SecurityKey);
            }
            else
            {
                // Any type other than APIKey falls through to OAuth, and the token from the
                // configured OAuth server is sent as an access token.
                var oAuthServerIdentity = new OAuthServerIdentity();
                var oAuthServerAccessToken = AICommunicatorUtility.GetOAuthServerAccessToken(
                    integrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.AISearchOAuthServer);
                searchParameters.Authentication.Type = "access_token";
                searchParameters.Authentication.AccessToken = oAuthServerAccessToken;
            }
        }

        /// <summary>
        /// Gets the embedding authentication.
        /// </summary>
        /// <param name="integrationSettings">The integration settings.</param>
        /// <param name="azureRagDocumentStorageSearchSettings">The azure rag document storage search settings.</param>
        /// <param name="searchParameters">The search parameters.</param>
        private void GetEmbeddingAuthentication(AIRagIntegrationSettings integrationSettings, AzureRagDocumentStorageSearchSettings azureRagDocumentStorageSearchSettings, AzureSearchParameters searchParameters)
        {
            // The API-key branch sets only the decrypted key, while the OAuth branch sets both the
            // "access_token" type and the token from the embedding OAuth server.
            if (integrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.EmbeddingAuthenticationType
                == AIProviderAuthenticationType.APIKey)
            {
                searchParameters.EmbeddingDependency.Authentication = new RagAuthentication()
                {
                    Key = PasswordEncryption.Decrypt(azureRagDocumentStorageSearchSettings.EmbeddingApiKey, integrationSettings.Identity.Id, GlobalSettings.SecurityKey),
                };
            }
            else
            {
                var oAuthServerAccessToken = AICommunicatorUtility.GetOAuthServerAccessToken(
                    integrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.EmbeddingOAuthServer);
                searchParameters.EmbeddingDependency.Authentication = new RagAuthentication()
                {
                    Type = "access_token",
                    AccessToken = oAuthServerAccessToken,
                };
            }
        }
    }
}
