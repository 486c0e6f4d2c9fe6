/*
 * Manages search indexes and document chunks in an Azure AI Search service used as RAG storage,
 * and sends source documents to Azure Document Intelligence for layout analysis. Each remote call
 * follows the same pattern: read the nested storage or chunking settings, decrypt the stored API
 * key, build either an API-key header or an OAuth bearer header, add a content-type entry, then
 * pass a RequestInput to RequestResponse.GetResponse. ValidateIndexes decides which configured
 * indexes must be created, may delete mismatched empty ones, and records ModelDefaultDimensions.
 * CreateIndexes and UpdateIndexes read that value for indexes configured with zero dimensions, so
 * ValidateIndexes must run before them. Document searches are paged and deletions are sent in
 * batches.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Http;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Security;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Integration.GenerativeAI;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.RagAI;
using DalsaTix.Core.Model.Integration.RagAI.JsonClasses;
using SystemErrorCodes = DalsaTix.Common.ErrorHandling.ErrorCode;
using DalsaTix.Core.Model.OAuthServer;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace DalsaTix.Core.Integration.RagAI
{
    /// <summary>
    /// Provides functionality for using a Azure AI Search Index as RAG document storage.
    /// </summary>
    public class AzureRagStorageAccessor : RagStorageAccessor
    {
        #region AzureRagStorageAccessor Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AzureRagStorageAccessor"/> class.
        /// </summary>
        public AzureRagStorageAccessor() : base() { }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Validates the list of indexes.
        /// </summary>
        /// <param name="aiRagIntegrationSettings">The AI RAG settings.</param>
        /// <returns>List of AzureAISearchIndex</returns>
        public override List<AzureAISearchIndex> ValidateIndexes(AIRagIntegrationSettings aiRagIntegrationSettings)
        {
            //Validate Arguments.
            ArgumentValidator.ValidateForNotNull(nameof(aiRagIntegrationSettings), aiRagIntegrationSettings);

            // Collects the configured indexes that are missing remotely or were just deleted
            // because their fields differ; the caller is expected to pass this list to
            // CreateIndexes.
            List<AzureAISearchIndex> indexesToCreate = new List<AzureAISearchIndex>();
            // All index, URL and credential values come from this nested storage settings object,
            // and the loop below also writes ModelDefaultDimensions back into it.
            AzureRagDocumentStorageSearchSettings azureRagDocumentStorageSearchSettings = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings;
            // The chunker is used here only to work out the embedding dimension count that the
            // configured model produces for each index.
            AzureRagDocumentChunker documentChunker = new AzureRagDocumentChunker();
            foreach (AzureAISearchIndex index in azureRagDocumentStorageSearchSettings.Indexes)
            {
                // A fresh index object holding just the name and dimensions is passed, so the
                // chunker cannot change the configured index while computing the default.
                int defaultDimensionForModel = documentChunker.GetDimensionsForModel(aiRagIntegrationSettings, new AzureAISearchIndex() { Name = index.Name, Dimensions = index.Dimensions });
                // Targets one named index, so the GET below returns that index's definition rather
                // than the list of all indexes.
                string url = string.Format("{0}/indexes/{1}", azureRagDocumentStorageSearchSettings.AISearchUrl, index.Name);
                // Each index endpoint in this class is called with the same fixed search API
                // version, added to the query string by AddApiVersionToUrl.
                url = aiRagIntegrationSettings.AddApiVersionToUrl(new Uri(url), "2024-07-01");
                // Sends a GET (getRequest true, deleteRequest false) with not-found errors turned
                // off, so a missing index comes back as a NotFound status instead of an exception.
                RagOutput ragOutput = ExecuteIndexGetPostOrDeleteAPI(aiRagIntegrationSettings, url, index, true, false);
                // Zero dimensions means the index should use the model default; the GET above has
                // already been sent before this check can reject the index.
                if (index.Dimensions == 0)
                {
                    // Shared state read later by CreateIndexes and UpdateIndexes; when several
                    // indexes have zero dimensions, the value from the last one in the loop is
                    // what remains.
                    azureRagDocumentStorageSearchSettings.ModelDefaultDimensions = defaultDimensionForModel;
                }
                else if (index.Dimensions < 2)
                {
                    // A configured dimension of 1 or any negative value is rejected, so explicit
                    // dimensions must be at least 2.
                    throw ExceptionHandler.CreateUserException(SystemErrorCodes.InvalidAIRagIndexDimensions, null, index.Name);
                }

                // Indexes not found in Azure search, or found with different fields, are to be created.
                if (ragOutput.StatusCode == HttpStatusCode.NotFound)
                {
                    // A NotFound status means the index does not exist in the search service yet.
                    indexesToCreate.Add(index);
                }
                else if (ragOutput.StatusCode == HttpStatusCode.OK && VerifyFieldsInIndex(ragOutput.ResponseText, index, aiRagIntegrationSettings, defaultDimensionForModel))
                {
                    // VerifyFieldsInIndex returns true only after it has deleted the remote index
                    // because its fields differ, so the index has to be created again; any other
                    // status is left out of the list.
                    indexesToCreate.Add(index);
                }
            }
            // An empty list means every configured index already exists with matching fields.
            return indexesToCreate;
        }

        /// <summary>
        /// Creates the indexes.
        /// </summary>
        /// <param name="aiRagIntegrationSettings">The AI Rag Integration Setting.</param>
        /// <param name="indexesToCreate">The indexes to be created.</param>
        public override void CreateIndexes(AIRagIntegrationSettings aiRagIntegrationSettings, List<AzureAISearchIndex> indexesToCreate)
        {
            //Validate Arguments.
            ArgumentValidator.ValidateForNotNull(nameof(aiRagIntegrationSettings), aiRagIntegrationSettings);
            // Both arguments are checked for null, but an empty list is accepted and simply sends
            // no requests.
            ArgumentValidator.ValidateForNotNull(nameof(indexesToCreate), indexesToCreate);

            // Creation posts to the index collection endpoint and the service reads the index name
            // from the JSON body, so one URL serves every index in the loop.
            AzureRagDocumentStorageSearchSettings azureRagDocumentStorageSearchSettings = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings;
            string url = string.Format("{0}/indexes", azureRagDocumentStorageSearchSettings.AISearchUrl);
            url = aiRagIntegrationSettings.AddApiVersionToUrl(new Uri(url), "2024-07-01");
            // Each index is sent in its own request, and the responses are not inspected here.
            foreach (AzureAISearchIndex index in indexesToCreate)
            {
                // A copy is built so that resolving zero dimensions to the model default does not
                // change the configured index object.
                AzureAISearchIndex newIndex = new AzureAISearchIndex();
                newIndex.Name = index.Name;
                newIndex.IndexFields = index.IndexFields;
                // Zero dimensions takes the model default stored by ValidateIndexes; if that
                // method has not run, whatever ModelDefaultDimensions already holds is used.
                if (index.Dimensions == 0)
                {
                    AzureRagDocumentChunker documentChunker = new AzureRagDocumentChunker();
                    newIndex.Dimensions = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.ModelDefaultDimensions;
                }
                else
                {
                    newIndex.Dimensions = index.Dimensions;
                }
                // getRequest and deleteRequest are both false, so the helper sends a POST carrying
                // the index definition as its body.
                ExecuteIndexGetPostOrDeleteAPI(aiRagIntegrationSettings, url, newIndex, false, false);
            }
        }

        /// <summary>
        /// Updates the indexes.
        /// </summary>
        /// <param name="aiRagIntegrationSettings">The AI Rag Integration Setting.</param>
        /// <param name="indexesToUpdate">The indexes to update.</param>
        public override void UpdateIndexes(AIRagIntegrationSettings aiRagIntegrationSettings, List<AzureAISearchIndex> indexesToUpdate)
        {
            //Validate Arguments.
            ArgumentValidator.ValidateForNotNull(nameof(aiRagIntegrationSettings), aiRagIntegrationSettings);
            // Both arguments are checked for null; an empty list sends no requests.
            ArgumentValidator.ValidateForNotNull(nameof(indexesToUpdate), indexesToUpdate);

            AzureRagDocumentStorageSearchSettings azureRagDocumentStorageSearchSettings = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings;
            // Same dimension resolution as CreateIndexes, but each index is sent with PUT to its
            // own URL, which replaces the definition of the named index.
            foreach (AzureAISearchIndex index in indexesToUpdate)
            {
                AzureAISearchIndex newIndex = new AzureAISearchIndex();
                newIndex.Name = index.Name;
                newIndex.IndexFields = index.IndexFields;
                // Zero dimensions again depends on ModelDefaultDimensions having been set by an
                // earlier ValidateIndexes call.
                if (index.Dimensions == 0)
                {
                    AzureRagDocumentChunker documentChunker = new AzureRagDocumentChunker();
                    newIndex.Dimensions = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.ModelDefaultDimensions;
                }
                else
                {
                    newIndex.Dimensions = index.Dimensions;
                }
                // Unlike creation, the update URL names the index, so it has to be built inside
                // the loop.
                string url = string.Format("{0}/indexes/{1}", azureRagDocumentStorageSearchSettings.AISearchUrl, index.Name);
                url = aiRagIntegrationSettings.AddApiVersionToUrl(new Uri(url), "2024-07-01");

                // The returned RagOutput is not checked, so a failed update is not reported back
                // to the caller.
                ExecuteUpdateIndex(aiRagIntegrationSettings, url, newIndex);
            }
        }

        /// <summary>
        /// Deletes indexes.
        /// </summary>
        /// <param name="aiRagIntegrationSettings">The Integration Rag Setting.</param>
        /// <param name="isUpdateConfiguration">True to delete only indexes in database.</param>
        public override void DeleteIndexes(AIRagIntegrationSettings aiRagIntegrationSettings, bool isUpdateConfiguration)
        {
            //Validate Arguments.
            ArgumentValidator.ValidateForNotNull(nameof(aiRagIntegrationSettings), aiRagIntegrationSettings);

            // Both branches send a DELETE per index through the same helper, and not-found errors
            // are turned off there.
            AzureRagDocumentStorageSearchSettings azureRagDocumentStorageSearchSettings = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings;
            // In case if something was updated in the database, only the indexes found in the db should be deleted.
            if (isUpdateConfiguration == true)
            {
                // When the configuration was updated, only the indexes chosen by
                // GetIndexesToDelete are removed, not every index in the configuration.
                foreach (AzureAISearchIndex index in GetIndexesToDelete(aiRagIntegrationSettings, azureRagDocumentStorageSearchSettings))
                {
                    string url = string.Format("{0}/indexes/{1}", azureRagDocumentStorageSearchSettings.AISearchUrl, index.Name);
                    url = aiRagIntegrationSettings.AddApiVersionToUrl(new Uri(url), "2024-07-01");
                    ExecuteIndexGetPostOrDeleteAPI(aiRagIntegrationSettings, url, index, false, true);
                }
            }
            // in case when AI SEARCH Index needs to be deleted or new AI Search Service has been provisioned, all indexes are to be deleted in the Configuration
            else
            {
                // Otherwise every index listed in the configuration is deleted from the search
                // service.
                foreach (AzureAISearchIndex index in azureRagDocumentStorageSearchSettings.Indexes)
                {
                    string url = string.Format("{0}/indexes/{1}", azureRagDocumentStorageSearchSettings.AISearchUrl, index.Name);
                    url = aiRagIntegrationSettings.AddApiVersionToUrl(new Uri(url), "2024-07-01");
                    // deleteRequest true makes the helper switch the method to DELETE even though
                    // it still serializes the index as a body.
                    ExecuteIndexGetPostOrDeleteAPI(aiRagIntegrationSettings, url, index, false, true);
                }
            }
        }

        /// <summary>
        /// Gets the index.
        /// </summary>
        /// <param name="aiRagIntegrationSettings">The Integration Rag Setting.</param>
        /// <param name="indexName">Name of the index.</param>
        /// <returns>The parsed output from Agility Rag.</returns>
        public override RagOutput GetIndex(AIRagIntegrationSettings aiRagIntegrationSettings, string indexName)
        {
            //Validate Arguments
            ArgumentValidator.ValidateForNotNull(nameof(aiRagIntegrationSettings), aiRagIntegrationSettings);

            // Fetches one index definition by name with a GET; unlike the private index helper,
            // this call raises not-found errors and uses the configured retry count.
            AzureRagDocumentStorageSearchSettings azureRagDocumentStorageSearchSettings = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings;
            // The collection may be replaced in the OAuth branch below, which is why the
            // content-type entry is added only after authentication is resolved.
            NameValueCollection headers = new NameValueCollection();
            // Get the Api Key for the request
            string apiKey = PasswordEncryption.Decrypt(azureRagDocumentStorageSearchSettings.AISearchApiKey, aiRagIntegrationSettings.Identity.Id, GlobalSettings.SecurityKey);

            // With API-key authentication the decrypted key goes into a header, either under a
            // configured custom name or under the default search key header.
            if (azureRagDocumentStorageSearchSettings.AISearchAuthenticationType == AISearchAuthenticationType.APIKey)
            {
                if (azureRagDocumentStorageSearchSettings.UseCustomAISearchApiKeyHeaderName)
                {
                    headers.Add(azureRagDocumentStorageSearchSettings.AISearchApiKeyHeaderName, apiKey);
                }
                else
                {
                    headers.Add("api-key", apiKey);
                }
            }
            else
            {
                // In the OAuth branch the access token is sent as a bearer header, and the ApiKey
                // passed in the request becomes the OAuth server Id instead of the decrypted key.
                OAuthServerIdentity aiProviderOAuthServer = new();
                // Get Access Token
                string accessToken = AICommunicatorUtility.GetOAuthServerAccessToken(azureRagDocumentStorageSearchSettings.AISearchOAuthServer);
                apiKey = azureRagDocumentStorageSearchSettings.AISearchOAuthServer.Id;
                // A new collection is assigned here, so any header added before this point would
                // be discarded.
                headers = new NameValueCollection
                {
                    { "Authorization", string.Format(CultureInfo.InvariantCulture, "Bearer {0}", accessToken) }
                };
            }
            // Added after both branches so it is present whichever authentication type is used.
            headers.Add("ContentType", "application/json");

            string url = string.Format(CultureInfo.InvariantCulture, "{0}/indexes/{1}", azureRagDocumentStorageSearchSettings.AISearchUrl, indexName);
            url = aiRagIntegrationSettings.AddApiVersionToUrl(new Uri(url), "2024-07-01");
            // A GET carries no body, so an empty JSON string is passed.
            string jsonBody = string.Empty;

            // construct the request and make the call to the Azure service REST endpoint
            RequestInput reqInput = new RequestInput()
            {
                ApiKey = apiKey,
                IndexName = indexName,
                Headers = headers,
                JsonBody = jsonBody,
                UseTimeoutAndRetryFromRAGSettings = false,
                RagOperationType = AIRagOperationType.SearchDocument,
                Timeout = ApplicationSettings.AzureAISearchIndexTimeout,
                WaitForSuccess = false,
                ThrowNotFoundError = true,
                HttpMethod = System.Net.Http.HttpMethod.Get,
                RetryCount = aiRagIntegrationSettings.RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings.RetryCount
            };

            // Returns the raw response, including status code and response text, without checking
            // for an error message.
            return new RequestResponse().GetResponse(aiRagIntegrationSettings, new Uri(url), reqInput);
        }

        /// <summary>
        /// Uses Azure Document Intelligence to analyse document.
        /// </summary>
        /// <param name="aiRagIntegrationSettings">The AI RAG Integration Settings.</param>
        /// <param name="settings">The RAG activity settings.</param>
        /// <param name="documentSourceFile">The document source file.</param>
        /// <returns>RAG Output.</returns>
        public override RagOutput AnalyseDocument(AIRagIntegrationSettings aiRagIntegrationSettings, AddUpdateDocsRagActivitySettings settings, RagSourceDocumentData documentSourceFile)
        {
            //Validate Arguments.
            ArgumentValidator.ValidateForNotNull(nameof(aiRagIntegrationSettings), aiRagIntegrationSettings);
            // All three arguments are null-checked, the document source file and activity settings
            // included.
            ArgumentValidator.ValidateForNotNull(nameof(documentSourceFile), documentSourceFile);
            ArgumentValidator.ValidateForNotNull(nameof(settings), settings);
            // Get the Api Key for the request
            string apiKey = PasswordEncryption.Decrypt(aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentChunkingSettings.AzureRagDocumentChunkingSettings.AzureDocIntelligenceApiKey, aiRagIntegrationSettings.Identity.Id, GlobalSettings.SecurityKey);
            // Create RAG Document Source File Json body.
            string base64String = GetBase64String(aiRagIntegrationSettings, settings.AzureAISearchIndex, documentSourceFile);
            // The base64 text is inserted straight into the JSON string; the base64 alphabet
            // contains no quotes or backslashes, so no escaping is needed.
            string ragDocSourceFileJson = "{\r\n  \"base64Source\": \"" + base64String +
                    "\"}";
            // Requests analysis with the prebuilt layout model of Document Intelligence; the
            // endpoint comes from the chunking settings, not from the search storage settings.
            string url = string.Format(CultureInfo.InvariantCulture, "{0}/documentintelligence/documentModels/{1}:analyze", aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentChunkingSettings.AzureRagDocumentChunkingSettings.AzureDocIntelligenceUrl, "prebuilt-layout");
            // Document Intelligence uses its own API version, different from the one used for the
            // search index endpoints.
            url = aiRagIntegrationSettings.AddApiVersionToUrl(new Uri(url), "2024-11-30");
            NameValueCollection headers = new();
            // Same header rules as the search calls, but with the Document Intelligence key, key
            // header and OAuth server from the chunking settings.
            if (aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentChunkingSettings.AzureRagDocumentChunkingSettings.AzureDocIntelligenceAuthenticationType == DocIntelAuthenticationType.APIKey)
            {
                if (aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentChunkingSettings.AzureRagDocumentChunkingSettings.UseCustomAzureDocIntelligenceApiKeyHeaderName)
                {
                    headers.Add(aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentChunkingSettings.AzureRagDocumentChunkingSettings.AzureDocIntelligenceApiKeyHeaderName, apiKey);
                }
                else
                {
                    // Default key header name used by Document Intelligence when no custom header
                    // name is configured.
                    headers.Add("Ocp-Apim-Subscription-Key", apiKey);
                }
            }
            else
            {
                OAuthServerIdentity aiProviderOAuthServer = new();
                // Get Access Token
                string accessToken = AICommunicatorUtility.GetOAuthServerAccessToken(aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentChunkingSettings.AzureRagDocumentChunkingSettings.AzureDocIntelligenceOAuthServer);
                apiKey = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentChunkingSettings.AzureRagDocumentChunkingSettings.AzureDocIntelligenceOAuthServer.Id;
                // Replaces the collection with only the bearer header; the content-type entry is
                // added afterwards.
                headers = new NameValueCollection
                {
                    { "Authorization", string.Format(CultureInfo.InvariantCulture, "Bearer {0}", accessToken) }
                };
            }
            // Content-type entry added last so both authentication branches include it.
            headers.Add("ContentType", "application/json");

            // construct the request and make the call to the Azure service REST endpoint
            RequestInput reqInput = new RequestInput()
            {
                ApiKey = apiKey,
                IndexName = settings.AzureAISearchIndex,
                Headers = headers,
                JsonBody = ragDocSourceFileJson,
                UseTimeoutAndRetryFromRAGSettings = true,
                RagOperationType = AIRagOperationType.Analyze,
                Timeout = ApplicationSettings.AzureAISearchIndexTimeout,
                WaitForSuccess = false,
                ThrowNotFoundError = true,
                HttpMethod = System.Net.Http.HttpMethod.Post,
                RetryCount = aiRagIntegrationSettings.RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings.RetryCount
            };
            // Only this call sets UseTimeoutAndRetryFromRAGSettings to true; every search call in
            // this class passes false.
            RagOutput ragOutput = new RequestResponse().GetResponse(aiRagIntegrationSettings, new Uri(url), reqInput);

            // Any non-empty error message becomes a user exception naming the document, so a
            // caller never receives a failed analysis result.
            if (!string.IsNullOrEmpty(ragOutput.ErrorMessage))
            {
                throw ExceptionHandler.CreateUserException(SystemErrorCodes.FailedAzureAnalyzingDocumentWithError, null, documentSourceFile.DocumentId, ragOutput.ErrorMessage);
            }

            // Stamps the source document id and name onto the result; UpdateDocumentIndex later
            // uses CaptureDocumentId when it reports an upload failure.
            ragOutput.CaptureDocumentId = documentSourceFile.DocumentId;
            ragOutput.CaptureDocumentName = documentSourceFile.DocumentName;
            return ragOutput;
        }

        /// <summary>
        /// Validates if document exists in database. If overwrite checkbox is selected, then all existing file data for that document is deleted.
        /// </summary>
        /// <returns>Indicator to process the document further</returns>
        public override bool ValidateDocument(RagSourceDocumentData documentSourceFile, AIRagIntegrationSettings aiRagIntegrationSettings, AddUpdateDocsRagActivitySettings settings, string captureDocumentId)
        {
            //Validate Arguments.
            bool processDocument = true;
            // Returns true when the document should be chunked and uploaded, and false when it
            // must be skipped.
            ArgumentValidator.ValidateForNotNull(nameof(aiRagIntegrationSettings), aiRagIntegrationSettings);
            ArgumentValidator.ValidateForNotNull(nameof(documentSourceFile), documentSourceFile);
            ArgumentValidator.ValidateForNotNull(nameof(settings), settings);

            List<RagFilter> dataFields = new();
            // Finds existing chunks by exact match on the system capture document id field, so
            // every chunk of that document already in the index is found.
            dataFields.Add(new RagFilter() { IndexFieldId = "TA_SYSTEM_CAPTURE_DOC_ID", IndexFieldValue = captureDocumentId, IndexFieldOperator = IndexFieldOperatorType.Equals });

            RagFilterCollection ragFilters = new(dataFields);

            RagSearchSettings ragSearchSettings = new RagSearchSettings()
            {
                AIRagConfigurationId = settings.AIRagConfigurationId,
                AzureAISearchIndex = settings.AzureAISearchIndex,
                RagFilters = ragFilters
            };
            // checkIfRecordsExist is false, so all matching chunks are fetched across pages, which
            // the overwrite path below needs in order to delete all of them.
            AIRagDocumentChunkOutput azureDocuments = FindDocumentChunks(aiRagIntegrationSettings, ragSearchSettings, false);
            // No matching chunks leaves processDocument true, so a new document is always
            // processed.
            if (azureDocuments != null && azureDocuments.Value.Count > 0)
            {
                // With overwrite on, every existing chunk is deleted and processing continues with
                // true.
                if (settings.Overwrite == true)
                {
                    DeleteDocumentChunks(aiRagIntegrationSettings, azureDocuments.Value, settings.AzureAISearchIndex);
                }
                else
                {
                    // Without overwrite, an existing document either stops the run with a user
                    // exception or is skipped quietly, depending on SuspendOnError.
                    if (settings.SuspendOnError)
                    {
                        throw ExceptionHandler.CreateUserException(SystemErrorCodes.DocumentAlreadyExist, null, captureDocumentId);
                    }
                    else
                    {
                        // Tells the caller to skip this document without raising an error.
                        processDocument = false;
                    }
                }
            }
            return processDocument;
        }

        /// <summary>
        /// Deletes Document chunk found in index.
        /// </summary>
        /// <param name="aiRagIntegrationSettings">The AI Rag Integration settings.</param>
        /// <param name="deleteDocSettings">Delete document settings.</param>
        public override void ExecuteDeleteDocumentChunks(AIRagIntegrationSettings aiRagIntegrationSettings, DeleteDocsRagActivitySettings deleteDocSettings)
        {
            //Validate Arguments.
            ArgumentValidator.ValidateForNotNull("AIRagIntegrationSettings", aiRagIntegrationSettings);
            // The index definition is looked up by name from the configuration; if no configured
            // index matches, null is passed on to GetRagSearchSettingsFromActivitySettings.
            ArgumentValidator.ValidateForNotNull("DeleteDocsRagActivitySettings", deleteDocSettings);

            // Get Azure index definition for document field values.
            AzureAISearchIndex azureIndexToSearch = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.Indexes.Find(i => i.Name == deleteDocSettings.AzureAISearchIndex);

            // Create RAG filter collection for Delete settings.
            RagSearchSettings ragSearchSettings = GetRagSearchSettingsFromActivitySettings(deleteDocSettings, azureIndexToSearch);
            // Fetches every matching chunk across all pages before any delete request is sent.
            AIRagDocumentChunkOutput azureDocuments = FindDocumentChunks(aiRagIntegrationSettings, ragSearchSettings, false);
            // When nothing matches, no delete request is sent.
            if (azureDocuments != null && azureDocuments.Value.Count > 0)
            {
                // Deletes chunks by their unique ids, in batches, from the index named in the
                // activity settings.
                DeleteDocumentChunks(aiRagIntegrationSettings, azureDocuments.Value, deleteDocSettings.AzureAISearchIndex);
            }
        }

        /// <summary>
        /// Updates the document index.
        /// </summary>
        /// <param name="aiRagIntegrationSettings">The AI RAG Integration Settings.</param>
        /// <param name="settings">The RAG activity settings.</param>
        public override void UpdateDocumentIndex(AIRagIntegrationSettings aiRagIntegrationSettings, RagOutput ragOutput, Task<(RagDocumentChunk, string)> task, AddUpdateDocsRagActivitySettings settings, string NonDocumentDataReferenceId, Model.AIProxyServices.AIProxyServiceInfo aiProxyServiceInfo)
        {
            //Validate Arguments.
            ArgumentValidator.ValidateForNotNull(nameof(aiRagIntegrationSettings), aiRagIntegrationSettings);
            // ragOutput must carry the analysis result and CaptureDocumentId set by
            // AnalyseDocument; task yields the chunk and a string used to build the upload
            // document.
            ArgumentValidator.ValidateForNotNull(nameof(ragOutput), ragOutput);
            ArgumentValidator.ValidateForNotNull(nameof(task), task);
            ArgumentValidator.ValidateForNotNull(nameof(settings), settings);

            // Uploads go to the documents index endpoint of the target index, the same endpoint
            // DeleteDocumentChunks posts delete actions to.
            string azureSearchUrl = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.AISearchUrl;
            // Create the AI search update URL, API version 2024-07-01
            string url = string.Format(CultureInfo.InvariantCulture, "{0}/indexes/{1}/docs/index", azureSearchUrl, settings.AzureAISearchIndex);
            url = aiRagIntegrationSettings.AddApiVersionToUrl(new Uri(url), "2024-07-01");
            NameValueCollection headers = new();

            // The key is decrypted even in the OAuth case, where the branch below replaces it with
            // the OAuth server Id.
            string apiKey = PasswordEncryption.Decrypt(aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.AISearchApiKey, aiRagIntegrationSettings.Identity.Id, GlobalSettings.SecurityKey);
            // Same header construction as the other search calls: custom or default key header, or
            // a bearer token that replaces the whole collection.
            if (aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.AISearchAuthenticationType == AISearchAuthenticationType.APIKey)
            {
                if (aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.UseCustomAISearchApiKeyHeaderName)
                {
                    headers.Add(aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.AISearchApiKeyHeaderName, apiKey);
                }
                else
                {
                    headers.Add("api-key", apiKey);
                }
            }
            else
            {
                OAuthServerIdentity aiProviderOAuthServer = new();
                // Get Access Token
                string accessToken = AICommunicatorUtility.GetOAuthServerAccessToken(aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.AISearchOAuthServer);
                apiKey = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.AISearchOAuthServer.Id;
                headers = new NameValueCollection
                {
                    { "Authorization", string.Format(CultureInfo.InvariantCulture, "Bearer {0}", accessToken) }
                };
            }
            // Added after authentication so it is not lost when the OAuth branch creates a new
            // collection.
            headers.Add("ContentType", "application/json");

            // The document fields are dynamic, so the upload input is an ExpandoObject built by
            // GetInputForUpdateDocumentIndex from the analysis output, the chunk task, the
            // settings and the reference id.
            dynamic azureDocUploadInput = new ExpandoObject();
            //Get the input values to upload.
            azureDocUploadInput = GetInputForUpdateDocumentIndex(ragOutput, task, settings, NonDocumentDataReferenceId);

            // The upload body wraps documents in a list, and each call here sends exactly one
            // document.
            RagDocumentUpload inputDocValues = new RagDocumentUpload
            {
                DocumentValue = new List<ExpandoObject>()
            };
            inputDocValues.DocumentValue.Add(azureDocUploadInput);

            // Default serializer settings are used here, so the property names of the expando
            // object become the field names in the upload.
            string jsonBody = JsonConvert.SerializeObject(inputDocValues);

            // construct the request and make the call to the Azure service REST endpoint
            RequestInput reqInput = new RequestInput()
            {
                ApiKey = apiKey,
                IndexName = settings.AzureAISearchIndex,
                Headers = headers,
                JsonBody = jsonBody,
                UseTimeoutAndRetryFromRAGSettings = false,
                RagOperationType = AIRagOperationType.UpdateDocument,
                Timeout = ApplicationSettings.AzureAISearchIndexTimeout,
                WaitForSuccess = false,
                ThrowNotFoundError = true,
                HttpMethod = System.Net.Http.HttpMethod.Post,
                RetryCount = aiRagIntegrationSettings.RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings.RetryCount
            };
            // The upload response text is not read; only the error message decides success.
            RagOutput uploadOutput = new RequestResponse().GetResponse(aiRagIntegrationSettings, new Uri(url), reqInput);
            // A non-empty error message raises a user exception carrying the capture document id
            // and the service error.
            if (!string.IsNullOrEmpty(uploadOutput.ErrorMessage))
            {
                throw ExceptionHandler.CreateUserException(SystemErrorCodes.FailedEmbeddingDocumentWithError, null, ragOutput.CaptureDocumentId, uploadOutput.ErrorMessage);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Sends one index-level request. The method is POST by default, DELETE when deleteRequest
        /// is true, and GET when only getRequest is true; if both flags are true, deleteRequest
        /// wins.
        /// </summary>
        private RagOutput ExecuteIndexGetPostOrDeleteAPI(AIRagIntegrationSettings aiRagIntegrationSettings, string url, AzureAISearchIndex index, bool getRequest, bool deleteRequest)
        {
            AzureRagDocumentStorageSearchSettings azureRagDocumentStorageSearchSettings = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings;

            // The index definition is serialized for every method, so GET and DELETE requests also
            // carry the JSON body.
            RagSearchIndex ragSearchIndex = GetRagSearchIndex(index);
            var settings = new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.None };
            // TypeNameHandling None keeps type metadata out of the JSON sent to the service.
            string jsonBody = JsonConvert.SerializeObject(ragSearchIndex, settings);

            NameValueCollection headers = new();
            // Decrypts the stored search key using the identity id and the global security key;
            // the result is used only in the API-key branch or is overwritten in the OAuth branch.
            string apiKey = PasswordEncryption.Decrypt(azureRagDocumentStorageSearchSettings.AISearchApiKey, aiRagIntegrationSettings.Identity.Id, GlobalSettings.SecurityKey);
            // Custom header name when configured, otherwise the default search key header; the
            // OAuth branch sends a bearer token instead.
            if (azureRagDocumentStorageSearchSettings.AISearchAuthenticationType == AISearchAuthenticationType.APIKey)
            {
                if (azureRagDocumentStorageSearchSettings.UseCustomAISearchApiKeyHeaderName)
                {
                    headers.Add(azureRagDocumentStorageSearchSettings.AISearchApiKeyHeaderName, apiKey);
                }
                else
                {
                    headers.Add("api-key", apiKey);
                }
            }
            else
            {
                OAuthServerIdentity aiProviderOAuthServer = new();
                // Get Access Token
                string accessToken = AICommunicatorUtility.GetOAuthServerAccessToken(azureRagDocumentStorageSearchSettings.AISearchOAuthServer);
                apiKey = azureRagDocumentStorageSearchSettings.AISearchOAuthServer.Id;
                // Replaces the collection, so only the bearer header and the content-type entry
                // added next remain.
                headers = new NameValueCollection
                {
                    { "Authorization", string.Format(CultureInfo.InvariantCulture, "Bearer {0}", accessToken) }
                };
            }
            // Added after the branch so both authentication paths send it.
            headers.Add("ContentType", "application/json");

            // construct the request and make the call to the Azure service REST endpoint
            RequestInput reqInput = new RequestInput()
            {
                ApiKey = apiKey,
                IndexName = index.Name,
                Headers = headers,
                JsonBody = jsonBody,
                UseTimeoutAndRetryFromRAGSettings = false,
                RagOperationType = AIRagOperationType.SearchIndex,
                Timeout = 0,
                WaitForSuccess = false,
                ThrowNotFoundError = false,
                HttpMethod = System.Net.Http.HttpMethod.Post,
                RetryCount = 0
            };
            // Not-found errors are off in this input, which lets ValidateIndexes read a NotFound
            // status, and timeout and retry count are both passed as zero.
            if (deleteRequest)
            {
                // Delete is checked first, so it takes precedence over getRequest.
                reqInput.HttpMethod = System.Net.Http.HttpMethod.Delete;
            }
            else if (getRequest)
            {
                reqInput.HttpMethod = System.Net.Http.HttpMethod.Get;
            }
            // Returns the response as is; the callers decide whether the status or text matters.
            return new RequestResponse().GetResponse(aiRagIntegrationSettings, new Uri(url), reqInput);
        }

        /// <summary>
        /// Sends the full index definition with PUT to the index URL; not-found errors are off and
        /// timeout and retry count are zero, as in the index helper above.
        /// </summary>
        private RagOutput ExecuteUpdateIndex(AIRagIntegrationSettings aiRagIntegrationSettings, string url, AzureAISearchIndex index)
        {
            AzureRagDocumentStorageSearchSettings azureRagDocumentStorageSearchSettings = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings;
            //// Existing index with new fields is appended to existing index. so only additional fields will be added.
            RagSearchIndex ragSearchIndex = GetRagSearchIndex(index);
            var settings = new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.None };
            // Type names are left out so the body contains only the index definition itself.
            string jsonBody = JsonConvert.SerializeObject(ragSearchIndex, settings);

            NameValueCollection headers = new();
            string apiKey = PasswordEncryption.Decrypt(azureRagDocumentStorageSearchSettings.AISearchApiKey, aiRagIntegrationSettings.Identity.Id, GlobalSettings.SecurityKey);
            if (azureRagDocumentStorageSearchSettings.AISearchAuthenticationType == AISearchAuthenticationType.APIKey)
            {
                if (azureRagDocumentStorageSearchSettings.UseCustomAISearchApiKeyHeaderName)
                {
                    headers.Add(azureRagDocumentStorageSearchSettings.AISearchApiKeyHeaderName, apiKey);
                }
                else
                {
                    headers.Add("api-key", apiKey);
                }
            }
            else
            {
                OAuthServerIdentity aiProviderOAuthServer = new();
                // Get Access Token
                string accessToken = AICommunicatorUtility.GetOAuthServerAccessToken(azureRagDocumentStorageSearchSettings.AISearchOAuthServer);
                apiKey = azureRagDocumentStorageSearchSettings.AISearchOAuthServer.Id;
                headers = new NameValueCollection
                {
                    { "Authorization", string.Format(CultureInfo.InvariantCulture, "Bearer {0}", accessToken) }
                };
            }
            // Content-type entry added after authentication so the OAuth branch keeps it.
            headers.Add("ContentType", "application/json");

            // construct the request and make the call to the Azure service REST endpoint
            RequestInput reqInput = new RequestInput()
            {
                ApiKey = apiKey,
                IndexName = index.Name,
                Headers = headers,
                JsonBody = jsonBody,
                UseTimeoutAndRetryFromRAGSettings = false,
                RagOperationType = AIRagOperationType.SearchIndex,
                Timeout = 0,
                WaitForSuccess = false,
                ThrowNotFoundError = false,
                HttpMethod = System.Net.Http.HttpMethod.Put,
                RetryCount = 0
            };
            // UpdateIndexes ignores this result, so failures are not surfaced from here.
            return new RequestResponse().GetResponse(aiRagIntegrationSettings, new Uri(url), reqInput);
        }

        /// <summary>
        /// Checks a remote index definition against the configuration. It throws when the vector
        /// field dimensions differ or the definition cannot be read, and otherwise returns whether
        /// the remote index was deleted and must be recreated.
        /// </summary>
        private bool VerifyFieldsInIndex(string jsonString, AzureAISearchIndex index, AIRagIntegrationSettings aiRagIntegrationSettings, int defaultDimensionForModel)
        {
            // Stays false unless ValidateIndexFields deletes the remote index.
            bool usedForCreate = false;
            // Deserialize the JSON string into our object structure.
            RagSearchIndex azureIndex = DalsaTix.Common.Xml.JsonConverter.ConvertFromJson<RagSearchIndex>(jsonString);
            // A null result from parsing the response means the index definition could not be
            // read, which is a user error further down.
            if (azureIndex != null)
            {
                // Only the chunk vector field with the single-precision collection type is checked
                // for dimensions; if no such field exists, the dimension check is skipped.
                Field? chunkVectorsField = azureIndex.Fields.FirstOrDefault(field => field.Name == "TA_SYSTEM_CHUNK_VECTORS" && field.Type == "Collection(Edm.Single)");
                // The remote dimensions are a string, so the model default is converted with the
                // invariant culture; for example a default of 1536 is compared with the text
                // "1536".
                if (chunkVectorsField != null && chunkVectorsField.Dimensions != Convert.ToString(defaultDimensionForModel, System.Globalization.CultureInfo.InvariantCulture))
                {
                    // The comparison uses the model default dimension even when the configured
                    // index sets its own dimensions, and a mismatch stops validation for all
                    // indexes.
                    throw ExceptionHandler.CreateUserException(SystemErrorCodes.AzureIndexDimensionsAreDifferentThanConfiguration, null, index.Name, chunkVectorsField.Dimensions);
                }
                // Validate if indexes are different and the old one is deleted. A new index is created in Azure search. 
                usedForCreate = ValidateIndexFields(azureIndex, index, aiRagIntegrationSettings);
            }
            else
            {
                // Raised when the GET returned OK but the body did not parse into an index
                // definition.
                throw ExceptionHandler.CreateUserException(SystemErrorCodes.UnableToRetrieveAIRagIndex, null, index.Name);
            }
            // Validation for all new indexes.
            return usedForCreate;
        }

        /// <summary>
        /// Compares each remote field with the fields built from the configured index. At the first
        /// mismatch it deletes the remote index if the index holds no documents, or throws if it
        /// does.
        /// </summary>
        private bool ValidateIndexFields(RagSearchIndex azureIndex, AzureAISearchIndex currentIndex, AIRagIntegrationSettings aiRagIntegrationSettings)
        {
            bool usedForCreate = false;
            // Builds the definition the configuration would create, so remote fields can be
            // compared against it.
            RagSearchIndex ragSearchIndex = GetRagSearchIndex(currentIndex);
            RagSearchSettings ragSearchSettings = new RagSearchSettings();
            ragSearchSettings.AzureAISearchIndex = currentIndex.Name;
            // An empty filter collection means the search below matches any document in the index.
            ragSearchSettings.RagFilters = new RagFilterCollection();
            //Check if there are any records present inside the index.
            AIRagDocumentChunkOutput azureDocuments = FindDocumentChunks(aiRagIntegrationSettings, ragSearchSettings, true);
            // Only remote fields are checked against the configuration, so a configured field that
            // the remote index lacks does not count as a mismatch here.
            foreach (var indexField in azureIndex.Fields)
            {
                // A field matches when the configured name in upper case equals the remote name
                // and type, filterable and searchable are all the same; for example a configured
                // name "invoiceNo" matches only a remote name "INVOICENO".
                if (!ragSearchIndex.Fields.Any(i => i.Name.ToUpperInvariant() == indexField.Name && i.Type == indexField.Type && i.Filterable == indexField.Filterable && i.Searchable == indexField.Searchable))
                {
                    // A non-empty index cannot be dropped, because recreating it would lose the
                    // stored chunks, so the user must resolve the mismatch first.
                    if (azureDocuments.Value != null && azureDocuments.Value.Count > 0)
                    {
                        throw ExceptionHandler.CreateUserException(SystemErrorCodes.UnableToUpdateNonEmptyAIRagIndexField, null, currentIndex.Name);
                    }
                    else
                    {
                        AzureRagDocumentStorageSearchSettings azureRagDocumentStorageSearchSettings = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings;
                        string url = string.Format(CultureInfo.InvariantCulture, "{0}/indexes/{1}", azureRagDocumentStorageSearchSettings.AISearchUrl, currentIndex.Name);
                        url = aiRagIntegrationSettings.AddApiVersionToUrl(new Uri(url), "2024-07-01");
                        // Deletes the empty remote index so that ValidateIndexes can add it to the
                        // list for recreation.
                        ExecuteIndexGetPostOrDeleteAPI(aiRagIntegrationSettings, url, currentIndex, false, true);
                        usedForCreate = true;
                        // After one deletion no further fields need checking, since the whole
                        // index will be recreated.
                        break;
                    }
                }
            }
            // True only when the remote index was deleted.
            return usedForCreate;
        }

        /// <summary>
        /// Retrieves all the document chunks based on filters provided in ragSearchSettings.
        /// </summary>
        /// <param name="aiRagIntegrationSettings">The AI RAG Integration settings.</param>
        /// <param name="ragSearchSettings">The RAG search settings used for filters.</param>
        /// <param name="checkIfRecordsExist">In case of validation if there are any records present then only 1 record is returned.</param>
        /// <returns>AIRagDocumentChunkOutput.</returns>
        private AIRagDocumentChunkOutput FindDocumentChunks(AIRagIntegrationSettings aiRagIntegrationSettings, RagSearchSettings ragSearchSettings, bool checkIfRecordsExist)
        {
            AzureRagDocumentStorageSearchSettings azureRagDocumentStorageSearchSettings = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings;
            List<DocumentChunk> documentChunks = new List<DocumentChunk>();
            // The result always has a non-null Value list, even when nothing matches, so callers
            // can read Count without a null check.
            AIRagDocumentChunkOutput documentChunksResult = new AIRagDocumentChunkOutput();
            documentChunksResult.Value = new List<DocumentChunk>();
            // One record per page for the existence check; otherwise pages of 1000 are read until
            // a short page arrives.
            int pageLimit = checkIfRecordsExist ? 1 : 1000;
            // Number of records to skip, advanced by one page each time a full page is returned.
            int skipAfterRecords = 0;
            while (true)
            {
                // GetSearchQuery builds the filter, page size and skip count for this page from
                // the search settings.
                var azureSearchQuery = GetSearchQuery(aiRagIntegrationSettings, pageLimit, skipAfterRecords, ragSearchSettings);
                var googSettings = new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.None };
                // Type names are left out so the query body contains only the search request
                // fields.
                string azureSearchQueryJson = JsonConvert.SerializeObject(azureSearchQuery, googSettings);
                NameValueCollection headers = new();
                // Credentials and headers are rebuilt for every page, so in the OAuth case a token
                // is requested once per page.
                string apiKey = PasswordEncryption.Decrypt(azureRagDocumentStorageSearchSettings.AISearchApiKey, aiRagIntegrationSettings.Identity.Id, GlobalSettings.SecurityKey);
                if (azureRagDocumentStorageSearchSettings.AISearchAuthenticationType == AISearchAuthenticationType.APIKey)
                {
                    if(azureRagDocumentStorageSearchSettings.UseCustomAISearchApiKeyHeaderName)
                    {
                        headers.Add(azureRagDocumentStorageSearchSettings.AISearchApiKeyHeaderName, apiKey);
                    }
                    else
                    {
                        headers.Add("api-key", apiKey);
                    }
                }
                else
                {
                    OAuthServerIdentity aiProviderOAuthServer = new();
                    // Get Access Token
                    string accessToken = AICommunicatorUtility.GetOAuthServerAccessToken(azureRagDocumentStorageSearchSettings.AISearchOAuthServer);
                    apiKey = azureRagDocumentStorageSearchSettings.AISearchOAuthServer.Id;
                    headers = new NameValueCollection
                    {
                        { "Authorization", string.Format(CultureInfo.InvariantCulture, "Bearer {0}", accessToken) }
                    };
                }
                headers.Add("ContentType", "application/json");

                // Searches run against the documents search endpoint of the index named in the
                // search settings.
                string url = string.Format(CultureInfo.InvariantCulture, "{0}/indexes/{1}/docs/search", azureRagDocumentStorageSearchSettings.AISearchUrl, ragSearchSettings.AzureAISearchIndex);
                url = aiRagIntegrationSettings.AddApiVersionToUrl(new Uri(url), "2024-07-01");

                // Not-found errors are raised here, so searching an index that does not exist ends
                // in an exception rather than in an empty result.
                RequestInput reqInput = new RequestInput()
                {
                    ApiKey = apiKey,
                    IndexName = ragSearchSettings.AzureAISearchIndex,
                    Headers = headers,
                    JsonBody = azureSearchQueryJson,
                    UseTimeoutAndRetryFromRAGSettings = false,
                    RagOperationType = AIRagOperationType.SearchDocument,
                    Timeout = ApplicationSettings.AzureAISearchIndexTimeout,
                    WaitForSuccess = false,
                    ThrowNotFoundError = true,
                    HttpMethod = System.Net.Http.HttpMethod.Post,
                    RetryCount = aiRagIntegrationSettings.RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings.RetryCount
                };
                // Each page is a separate POST whose response is parsed only when no error message
                // is present.
                RagOutput ragOutput = new RequestResponse().GetResponse(aiRagIntegrationSettings, new Uri(url), reqInput);
                // Any non-blank error message stops paging and raises a system exception.
                if (string.IsNullOrWhiteSpace(ragOutput.ErrorMessage))
                {
                    AIRagDocumentChunkOutput azureSearchQueryResultTemp = JsonConvert.DeserializeObject<AIRagDocumentChunkOutput>(ragOutput.ResponseText);
                    // Pages are appended in request order, so the result holds every match fetched
                    // so far.
                    documentChunksResult.Value.AddRange(azureSearchQueryResultTemp.Value);
                    // A full page may have more results behind it; for example 2500 matches give
                    // pages of 1000, 1000 and 500, and the short third page ends the loop with
                    // 2500 chunks.
                    if (azureSearchQueryResultTemp.Value.Count >= pageLimit && !checkIfRecordsExist)
                    {
                        // If the total is an exact multiple of the page size, one more request
                        // returns an empty page and that ends the loop.
                        skipAfterRecords += pageLimit;
                    }
                    else
                    {
                        // Reached on a short page or always after the first page in the existence
                        // check.
                        break;
                    }
                }
                else
                {
                    // Raised as a system exception rather than a user exception, unlike the other
                    // failures in this class.
                    throw ExceptionHandler.CreateSystemException(SystemErrorCodes.FailedAzureSearch, null, ragOutput.ErrorMessage);
                }
            }
            // Returns every chunk found across all pages, or an empty list when nothing matched.
            return documentChunksResult;
        }

        /// <summary>
        /// Deletes document chunks.
        /// </summary>
        /// <param name="aiRagIntegrationSettings">The AI RAG Integration Setting.</param>
        /// <param name="documentChunksToDelete">The list of document chunks to delete.</param>
        /// <param name="indexName">The index from where chunks needs to be deleted.</param>
        private void DeleteDocumentChunks(AIRagIntegrationSettings aiRagIntegrationSettings, List<DocumentChunk> documentChunksToDelete, string indexName)
        {
            // Caps the number of delete actions sent in a single request.
            int maxBatchSize = 32000;
            // An empty list skips the loop, so no request is sent.
            int length = documentChunksToDelete.Count;
            // The REST API accepts only 32k requests at a time.
            AzureRagDocumentStorageSearchSettings azureRagDocumentStorageSearchSettings = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings;
            // Walks the list in fixed-size steps; for example 70000 chunks give batches of 32000,
            // 32000 and 6000.
            for (int i = 0; i < length; i += maxBatchSize)
            {
                AzureRagValue uniqueIdSearchValues = new AzureRagValue();
                // Math.Min keeps the last batch within the list, so GetRange never reads past its
                // end.
                foreach (var docChunk in documentChunksToDelete.GetRange(i, Math.Min(maxBatchSize, length - i)))
                {
                    AzureRagDeleteQuery azureRagDeleteQuery = new AzureRagDeleteQuery();
                    // Each entry asks the service to delete the document identified by the chunk's
                    // unique id.
                    azureRagDeleteQuery.SearchAction = "delete";
                    azureRagDeleteQuery.UniqueId = docChunk.UniqueId;
                    uniqueIdSearchValues.Value.Add(azureRagDeleteQuery);
                }
                var googSettings = new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.None };
                // The batch is serialized as a list of delete actions without type metadata.
                string jsonBody = JsonConvert.SerializeObject(uniqueIdSearchValues, googSettings);

                NameValueCollection headers = new();
                // Credentials and headers are rebuilt for each batch, as in the paged search.
                string apiKey = PasswordEncryption.Decrypt(azureRagDocumentStorageSearchSettings.AISearchApiKey, aiRagIntegrationSettings.Identity.Id, GlobalSettings.SecurityKey);
                string agilityApiKey = string.Empty;
                if (azureRagDocumentStorageSearchSettings.AISearchAuthenticationType == AISearchAuthenticationType.APIKey)
                {
                    if (azureRagDocumentStorageSearchSettings.UseCustomAISearchApiKeyHeaderName)
                    {
                        headers.Add(azureRagDocumentStorageSearchSettings.AISearchApiKeyHeaderName, apiKey);
                    }
                    else
                    {
                        headers.Add("api-key", apiKey);
                    }
                }
                else
                {
                    OAuthServerIdentity aiProviderOAuthServer = new();
                    // Get Access Token
                    string accessToken = AICommunicatorUtility.GetOAuthServerAccessToken(azureRagDocumentStorageSearchSettings.AISearchOAuthServer);
                    apiKey = azureRagDocumentStorageSearchSettings.AISearchOAuthServer.Id;
                    agilityApiKey = azureRagDocumentStorageSearchSettings.AISearchOAuthServer.Id;
                    headers = new NameValueCollection
                    {
                        { "Authorization", string.Format(CultureInfo.InvariantCulture, "Bearer {0}", accessToken) }
                    };
                }
                headers.Add("ContentType", "application/json");

                // Delete actions are posted to the same documents index endpoint used for uploads;
                // the action on each entry decides the operation.
                string url = string.Format(CultureInfo.InvariantCulture, "{0}/indexes/{1}/docs/index", azureRagDocumentStorageSearchSettings.AISearchUrl, indexName);
                url = aiRagIntegrationSettings.AddApiVersionToUrl(new Uri(url), "2024-07-01");

                // construct the request and make the call to the Azure service REST endpoint
                RequestResponse requestResponse = new RequestResponse();
                // Not-found errors are raised and the configured retry count applies to each
                // batch.
                RequestInput reqInput = new RequestInput()
                {
                    ApiKey = apiKey,
                    IndexName = indexName,
                    Headers = headers,
                    JsonBody = jsonBody,
                    UseTimeoutAndRetryFromRAGSettings = false,
                    RagOperationType = AIRagOperationType.DeleteDocument,
                    Timeout = ApplicationSettings.AzureAISearchIndexTimeout,
                    WaitForSuccess = false,
                    ThrowNotFoundError = true,
                    HttpMethod = System.Net.Http.HttpMethod.Post,
                    RetryCount = aiRagIntegrationSettings.RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings.RetryCount
                };
                // The response is not inspected, so later batches are still sent after an earlier
                // batch fails without an exception.
                requestResponse.GetResponse(aiRagIntegrationSettings, new Uri(url), reqInput);
            }
        }
        #endregion
    }
}
