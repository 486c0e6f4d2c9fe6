using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Xml;
using DalsaTix.Core.AIProxy;
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.AIProxyServices;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.RagAI;
using DalsaTix.Core.Model.Integration.RagAI.JsonClasses;
using DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Scripting;
using DalsaTix.Core.Model.Scripting;
using DalsaTix.Integration.Common;
using DalsaTix.Integration.Model;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace DalsaTix.Core.Integration.RagAI
{
    /// <summary>
    /// Class used to implememnt interface for RAG with Azure AI Search when AI Proxy Service is used
    /// </summary>
    public class AIProxyServiceRagStorageAccessor : RagStorageAccessor
    {
        #region public methods
        /// <summary>
        /// Default constructor
        /// </summary>
        public AIProxyServiceRagStorageAccessor()
        {

        }

        /// <summary>
        /// Validate the indexes used to store documents for RAG (AIProxyService) by retrieving the Index from AzureAISearch to make sure it exists and
        /// if not found adds it to the collection for adding later
        /// </summary>
        /// <param name="aiRagIntegrationSettings">Refers to Artificial Intelligence RAG Integration Settings</param>
        /// <returns>List of indexes that need to be added to Azure Search</returns>
        [SuppressMessage("Security", "CA5370: Use non-BinaryFormatter serialization method", Justification = "<Pending>")]
        public override List<AzureAISearchIndex> ValidateIndexes(AIRagIntegrationSettings aiRagIntegrationSettings)
        {
            ArgumentValidator.ValidateForNotNull(nameof(aiRagIntegrationSettings), aiRagIntegrationSettings);
            List<AzureAISearchIndex> indexesToAdd = new();

            AzureRagDocumentStorageSearchSettings azureRagDocumentStorageSearchSettings = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings;
            // License validation runs only on the first index request. The later requests in the
            // same pass skip it.
            Boolean performLLMLicenseValidation = true;
            foreach (AzureAISearchIndex index in azureRagDocumentStorageSearchSettings.Indexes)
            {
                string url = $"{GetAIProxyUrl()}/api/v1/knowledge-base/indexes/get";
                RagOutput ragOutput = ExecuteIndexGetPostOrDeleteAPI(aiRagIntegrationSettings, url, index, getRequest: true, deleteRequest: false, performLLMLicenseValidation: performLLMLicenseValidation);
                performLLMLicenseValidation = false;
                // A missing index is queued for creation.
                if (ragOutput.StatusCode == HttpStatusCode.NotFound)
                {
                    indexesToAdd.Add(index);
                }
                else if (ragOutput.StatusCode == HttpStatusCode.OK && VerifyFieldsInIndex(ragOutput.ResponseText, index, aiRagIntegrationSettings))
                {
                    indexesToAdd.Add(index);
                }
            }
            // Indexes that answered with any other status, or that matched the configuration, are
            // left out. An empty configured list gives an empty result.
            return indexesToAdd;
        }

        /// <summary>
        /// Create Az Search Index (AIProxyService) API and Add the index in the AzAIsearch
        /// using fields specified in configuration settings if index is missing
        /// </summary>
        /// <param name="aiRagIntegrationSettings">see class definition</param>
        /// <param name="indexesToCreate">List of indexes to be created in Az AI Search</param>
        public override void CreateIndexes(AIRagIntegrationSettings aiRagIntegrationSettings, List<AzureAISearchIndex> indexesToCreate)
        {
            ArgumentValidator.ValidateForNotNull(nameof(aiRagIntegrationSettings), aiRagIntegrationSettings);
            ArgumentValidator.ValidateForNotNull(nameof(indexesToCreate), indexesToCreate);
            AzureRagDocumentStorageSearchSettings azureRagDocumentStorageSearchSettings = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings;
            string url = $"{GetAIProxyUrl()}/api/v1/knowledge-base/indexes/add";
            Boolean getDeploymentModelInfo = false;
            int deploymentDimensions = 0;

            foreach (AzureAISearchIndex index in indexesToCreate)
            {
                AzureAISearchIndex indexToCreate = new();
                indexToCreate.Name = index.Name;
                indexToCreate.IndexFields = index.IndexFields;
                // The embedding dimensions are looked up only for the first index, and that value
                // is applied to every index in the list. This assumes all indexes use the same
                // embedding model.
                if (!getDeploymentModelInfo)
                {
                    AIProxyServiceRagDocumentChunker ragDocumentChunker = new AIProxyServiceRagDocumentChunker();
                    deploymentDimensions = ragDocumentChunker.GetDefaultDimensionsForModel(aiRagIntegrationSettings, index);
                    getDeploymentModelInfo = true;
                }
                // A fresh index object is sent so that only the name, fields and dimensions reach
                // the request.
                indexToCreate.Dimensions = deploymentDimensions;
                // The result is not inspected, so a failed creation does not stop the remaining
                // indexes.
                ExecuteIndexGetPostOrDeleteAPI(aiRagIntegrationSettings, url, indexToCreate, getRequest: false, deleteRequest: false, performLLMLicenseValidation: false);
            }
        }

        /// <summary>
        /// Update Az Search Index (AIProxyService) API and Add the index in the AzAIsearch
        /// using fields specified in configuration settings if index is missing
        /// </summary>
        /// <param name="aiRagIntegrationSettings">see class definition</param>
        /// <param name="indexesToUpdate">List of indexes to be updated in Az AI Search</param>
        public override void UpdateIndexes(AIRagIntegrationSettings aiRagIntegrationSettings, List<AzureAISearchIndex> indexesToUpdate)
        {
            ArgumentValidator.ValidateForNotNull(nameof(aiRagIntegrationSettings), aiRagIntegrationSettings);
            ArgumentValidator.ValidateForNotNull(nameof(indexesToUpdate), indexesToUpdate);
            AzureRagDocumentStorageSearchSettings azureRagDocumentStorageSearchSettings = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings;
            Boolean getDeploymentModelInfo = false;
            int deploymentDimensions = 0;

            foreach (AzureAISearchIndex index in indexesToUpdate)
            {
                AzureAISearchIndex indexToUpdate = new();
                indexToUpdate.Name = index.Name;
                indexToUpdate.IndexFields = index.IndexFields;
                if (!getDeploymentModelInfo)
                {
                    AIProxyServiceRagDocumentChunker ragDocumentChunker = new AIProxyServiceRagDocumentChunker();
                    // As in CreateIndexes, the dimensions come from the first index only and are
                    // reused for the rest.
                    deploymentDimensions = ragDocumentChunker.GetDefaultDimensionsForModel(aiRagIntegrationSettings, index);
                    getDeploymentModelInfo = true;
                }
                indexToUpdate.Dimensions = deploymentDimensions;
                string url = $"{GetAIProxyUrl()}/api/v1/knowledge-base/indexes/update";
                ExecuteUpdateIndex(aiRagIntegrationSettings, url, indexToUpdate);
            }
        }

        /// <summary>
        /// Delete an Az (AIProxyService) Search Index in the AzAIsearch Account
        /// </summary>
        /// <param name="aiRagIntegrationSettings">see class definition</param>
        /// <param name="isUpdateConfiguration">true if the method is being called from update configuration, false otherwise</param>
        public override void DeleteIndexes(AIRagIntegrationSettings aiRagIntegrationSettings, bool isUpdateConfiguration)
        {
            ArgumentValidator.ValidateForNotNull(nameof(aiRagIntegrationSettings), aiRagIntegrationSettings);
            AzureRagDocumentStorageSearchSettings azureRagDocumentStorageSearchSettings = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings;
            string url = $"{GetAIProxyUrl()}/api/v1/knowledge-base/indexes/delete";
            // During a configuration update only the indexes chosen by GetIndexesToDelete are
            // removed. Otherwise every configured index is deleted.
            if (isUpdateConfiguration)
            {
                List<AzureAISearchIndex> indexesToDelete = GetIndexesToDelete(aiRagIntegrationSettings, azureRagDocumentStorageSearchSettings);
                foreach (AzureAISearchIndex index in indexesToDelete)
                {
                    ExecuteIndexGetPostOrDeleteAPI(aiRagIntegrationSettings, url, index, getRequest: false, deleteRequest: true, performLLMLicenseValidation: false);
                }
            }
            else
            {
                foreach (AzureAISearchIndex index in azureRagDocumentStorageSearchSettings.Indexes)
                {
                    ExecuteIndexGetPostOrDeleteAPI(aiRagIntegrationSettings, url, index, getRequest: false, deleteRequest: true, performLLMLicenseValidation: false);
                }
            }
        }

        /// <summary>
        /// Call FE method to Analyse Document by Extracting its Text, Creating and storing its Embedding
        /// </summary>
        /// <param name="aiRagIntegrationSettings">Refers to Artificial Intelligence RAG Integration Settings</param>
        /// <param name="settings">Refers to Add or Update Documents Rag Activity Settings</param>
        /// <param name="documentSourceFile">Refers to RagSourceDocumentData</param>
        /// <returns>RagOutput</returns>
        [SuppressMessage("Usage", "CA2201:Do not raise reserved exception types", Justification = "<Pending>")]
        public override RagOutput AnalyseDocument(AIRagIntegrationSettings aiRagIntegrationSettings, AddUpdateDocsRagActivitySettings settings, RagSourceDocumentData documentSourceFile)
        {
            ArgumentValidator.ValidateForNotNull(nameof(aiRagIntegrationSettings), aiRagIntegrationSettings);
            ArgumentValidator.ValidateForNotNull(nameof(documentSourceFile), documentSourceFile);
            ArgumentValidator.ValidateForNotNull(nameof(settings), settings);
            RagOutput ragOutput = new();

            Logger.LogMessage($"InternalAnalyseDocument start");

            ragOutput = InternalAnalyseDocument(aiRagIntegrationSettings, settings, documentSourceFile, generateNewKey: false);
            // Key expiry gets exactly one retry with a newly generated key. The retried output is
            // returned without its error message being checked.
            if (ragOutput.ErrorCode == ErrorCode.ClientPasswordTokenExpired)
            {
                ragOutput = InternalAnalyseDocument(aiRagIntegrationSettings, settings, documentSourceFile, generateNewKey: true);
            }
            else if (!string.IsNullOrEmpty(ragOutput.ErrorMessage))
            {
                // Any other failure reported as a message becomes a user exception that names the
                // document.
                throw ExceptionHandler.CreateUserException(ErrorCode.AIRAGFailedToAnalyzeDocument, null, new object[] { documentSourceFile.DocumentId, ragOutput.ErrorMessage });
            }

            Logger.LogMessage($"InternalAnalyseDocument end");
            return ragOutput;
        }

        /// <summary>
        /// Gets an Index with specified index name from Az
        /// </summary>
        /// <param name="aiRagIntegrationSettings">Refers to Artificial Intelligence RAG Integration Settings</param>
        /// <param name="indexName">Refers to the Index Name to get from Az AI Search under Az AI Search account</param>
        /// <returns>RagOutput</returns>
        public override RagOutput GetIndex(AIRagIntegrationSettings aiRagIntegrationSettings, string indexName)
        {
            ArgumentValidator.ValidateForNotNull(nameof(aiRagIntegrationSettings), aiRagIntegrationSettings);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(indexName), indexName);
            string url = $"{GetAIProxyUrl()}/api/v1/knowledge-base/indexes/get";
            AzureAISearchIndex index = new AzureAISearchIndex() { Name = indexName };
            return ExecuteIndexGetPostOrDeleteAPI(aiRagIntegrationSettings, url, index, getRequest: true, deleteRequest: false, performLLMLicenseValidation: true);
        }

        /// <summary>
        /// Validate Document in the AzAIsearch Document storage index based on IsActive flag and GetIfDocExists flag
        /// If IsActive flag is true it will throw exception or skip the document processing
        /// If IsActive flag is false it will Delete the document record in the AzAIsearch Document storage index
        /// if GetIfDocExists flag is true, the document will be already present in the index and RAG ingestion will be skipped
        /// </summary>
        /// <param name="documentSourceFile">see class definition</param>
        /// <param name="aiRagIntegrationSettings">see class definition</param>
        /// <param name="settings">see class definition</param>
        /// <param name="captureDocumentId">Capture Document Id</param>
        /// <returns>false if the document will be already present in the index and RAG ingestion will be skipped, true otherwise</returns>
        public override bool ValidateDocument(RagSourceDocumentData documentSourceFile, AIRagIntegrationSettings aiRagIntegrationSettings, AddUpdateDocsRagActivitySettings settings, string captureDocumentId)
        {
            // This defaults to true, so a document with no existing chunks, or a null search
            // result, proceeds to ingestion.
            bool responseValue = true;
            ArgumentValidator.ValidateForNotNull(nameof(aiRagIntegrationSettings), aiRagIntegrationSettings);
            ArgumentValidator.ValidateForNotNull(nameof(documentSourceFile), documentSourceFile);
            ArgumentValidator.ValidateForNotNull(nameof(settings), settings);
            RagFilterCollection ragFilterCollection = new RagFilterCollection();
            // Chunks are matched on the capture document id field. This finds every chunk stored
            // earlier for the same document in the target index.
            ragFilterCollection.Add(new RagFilter { IndexFieldId = "TA_SYSTEM_CAPTURE_DOC_ID", IndexFieldValue = captureDocumentId, IndexFieldOperator = IndexFieldOperatorType.Equals });
            RagSearchSettings ragSearchSettings = new RagSearchSettings { AIRagConfigurationId = settings.AIRagConfigurationId, AzureAISearchIndex = settings.AzureAISearchIndex, RagFilters = ragFilterCollection };
            AIRagDocumentChunkOutput aiRagDocumentChunkOutput = FindDocumentChunks(aiRagIntegrationSettings, ragSearchSettings, false, settings.PerformLLMLicenseValidation);

            if (aiRagDocumentChunkOutput != null && aiRagDocumentChunkOutput.Value.Count > 0)
            {
                if (settings.Overwrite)
                {
                    RagOutput ragOutput = new RagOutput();
                    // With Overwrite set, the existing chunks for this capture document are
                    // removed first so that ingestion can add fresh ones. The method then still
                    // returns true.
                    ragOutput = DeleteDocumentChunks(aiRagIntegrationSettings, aiRagDocumentChunkOutput.Value, settings.AzureAISearchIndex, generateNewKey: false);
                    if (ragOutput.ErrorCode == ErrorCode.ClientPasswordTokenExpired)
                    {
                        // The result of the retry is discarded, so a failed deletion after the key
                        // is renewed does not stop ingestion here.
                        _ = DeleteDocumentChunks(aiRagIntegrationSettings, aiRagDocumentChunkOutput.Value, settings.AzureAISearchIndex, generateNewKey: true);
                    }
                }
                else if (settings.SuspendOnError)
                {
                    // When SuspendOnError is set, an existing document is an error and ingestion
                    // stops.
                    throw ExceptionHandler.CreateUserException(ErrorCode.UnableToInsertDocumentDueToAIRAGAzureSearchDocumentExists, null, new object[] { captureDocumentId });
                }
                else
                {
                    // When neither flag is set, the document is silently skipped, and the caller
                    // learns this from the false return.
                    responseValue = false;
                }
            }
            return responseValue;
        }

        /// <summary>
        /// Deletes one or more capture document chunks from the configured Azure AI Search service parsed from a string identifier.
        /// </summary>
        /// <param name="deleteDocSettings">
        /// The settings for the delete document RAG activity, containing configuration details like target index name, filters, or RAG configuration ID.
        /// </param>
        /// <param name="aiRagIntegrationSettings">
        /// The integration settings for the Azure AI RAG service, including the service endpoint client.
        /// </param>
        public override void ExecuteDeleteDocumentChunks(AIRagIntegrationSettings aiRagIntegrationSettings, DeleteDocsRagActivitySettings deleteDocSettings)
        {
            ArgumentValidator.ValidateForNotNull(nameof(AIRagIntegrationSettings), aiRagIntegrationSettings);
            ArgumentValidator.ValidateForNotNull(nameof(DeleteDocsRagActivitySettings), deleteDocSettings);
            AzureRagDocumentStorageSearchSettings azureRagDocumentStorageSearchSettings = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings;
            AzureAISearchIndex azureAISearchIndex = azureRagDocumentStorageSearchSettings.Indexes.Find(i => i.Name == deleteDocSettings.AzureAISearchIndex);
            RagSearchSettings ragSearchSettings = GetRagSearchSettingsFromActivitySettings(deleteDocSettings, azureAISearchIndex);
            AIRagDocumentChunkOutput aiRagDocumentChunkOutput = FindDocumentChunks(aiRagIntegrationSettings, ragSearchSettings, false, true);

            if (aiRagDocumentChunkOutput != null && aiRagDocumentChunkOutput.Value.Count > 0)
            {
                Logger.LogMessage($"InternalDeleteDocumentChunks start");
                RagOutput ragOutput = new RagOutput();

                ragOutput = DeleteDocumentChunks(aiRagIntegrationSettings, aiRagDocumentChunkOutput.Value, deleteDocSettings.AzureAISearchIndex, generateNewKey: false);
                if (ragOutput.ErrorCode == ErrorCode.ClientPasswordTokenExpired)
                {
                    _ = DeleteDocumentChunks(aiRagIntegrationSettings, aiRagDocumentChunkOutput.Value, deleteDocSettings.AzureAISearchIndex, generateNewKey: true);
                }
                Logger.LogMessage($"InternalDeleteDocumentChunks end");
            }
        }
        /// <summary>
        /// Deletes the chunks for a list of document chunks
        /// </summary>
        /// <param name="aiRagIntegrationSettings">Rag Integration Settings for configurations</param>
        /// <param name="documentChunksToDelete">List of document chunks to delete</param>
        /// <param name="indexName">containing name of the index</param>
        /// <param name="generateNewKey">true to generate new key, false otherwise</param>
        /// <returns>RagOutput</returns>
        [SuppressMessage("Security", "CA5404:Do not disable token validation checks", Justification = "<Pending>")]
        private RagOutput DeleteDocumentChunks(AIRagIntegrationSettings aiRagIntegrationSettings, List<DocumentChunk> documentChunksToDelete, string indexName, bool generateNewKey)
        {
            //split call to deleted chunks by 32000 chunks per call to the AIProxy
            int chunksPerCall = 32000;
            int chunkCount = documentChunksToDelete.Count;
            RagOutput ragOutput = new RagOutput();

            for (int start = 0; start < chunkCount; start += chunksPerCall)
            {
                AzureRagValue azureRagValue = new AzureRagValue();
                // GetRange takes the remainder on the last pass. Math.Min stops it from running
                // past the end of the list.
                foreach (DocumentChunk documentChunk in documentChunksToDelete.GetRange(start, Math.Min(chunksPerCall, chunkCount - start)))
                {
                    AzureRagDeleteQuery azureRagDeleteQuery = new AzureRagDeleteQuery();
                    azureRagDeleteQuery.SearchAction = "delete";
                    azureRagDeleteQuery.UniqueId = documentChunk.UniqueId;
                    azureRagValue.Value.Add(azureRagDeleteQuery);
                }

                // License validation is never requested for chunk deletion.
                AIProxyServiceInfo aiProxyServiceInfo = GetAIProxyServiceInfo(generateNewKey, performLLMLicenseValidation: false);
                Logger.LogMessage("Before GetJsonBodyForDeleteIndexChunk");
                // Unlike the other request bodies, where only the Data settings field is
                // encrypted, the entire delete payload, ids included, is encrypted here.
                string jsonBody = GetJsonBodyForDeleteIndexChunk(azureRagValue.Value, aiProxyServiceInfo);
                Logger.LogMessage("After GetJsonBodyForDeleteIndexChunk");

                NameValueCollection headers = new NameValueCollection
                {
                    { "Authorization", aiProxyServiceInfo.APIKey },
                    { "ContentType", "application/json" }
                };
                string url = string.Format(CultureInfo.InvariantCulture, "{0}/api/v1/knowledge-base/indexes/{1}/chunks/delete", GetAIProxyUrl(), indexName);
                RequestInput requestInput = new RequestInput
                {
                    ApiKey = aiProxyServiceInfo.APIKey,
                    IndexName = indexName,
                    Headers = headers,
                    JsonBody = jsonBody,
                    UseTimeoutAndRetryFromRAGSettings = false,
                    RagOperationType = AIRagOperationType.DeleteChunkFromIndex,
                    Timeout = ApplicationSettings.AzureAISearchIndexTimeout,
                    WaitForSuccess = false,
                    ThrowNotFoundError = true,
                    HttpMethod = HttpMethod.Post,
                    RetryCount = aiRagIntegrationSettings.RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings.RetryCount
                };

                RequestResponse requestResponse = new RequestResponse();
                ragOutput = requestResponse.GetResponse(aiRagIntegrationSettings, new Uri(url), requestInput);
                // On key expiry the remaining batches are not sent. The callers then rerun the
                // whole list with a new key, so batches that already succeeded are sent a second
                // time.
                if (ragOutput.ErrorCode == ErrorCode.ClientPasswordTokenExpired)
                {
                    break;
                }
            }
            // Only the output of the last batch sent is returned, so an earlier batch's result is
            // visible only when it ended the loop.
            return ragOutput;
        }

        /// <summary>
        /// Manage Task to Update Document Index and Reset Exception flag to false if Document Index is processed successfully
        /// </summary>
        /// <param name="aiRagIntegrationSettings">see class definition</param>
        /// <param name="ragOutput">Refers to RagOutput</param>
        /// <param name="task">Refers to task whose result will be used to create azure search document, embedding will be created using the first field</param>
        /// <param name="settings">Refers to Add or Update Documents Rag Activity Settings</param>
        /// <param name="NonDocumentDataReferenceId">Refers to Non Document Data ReferenceId</param>
        /// <param name="aiProxyServiceInfo">Refers to AI Proxy Service Info</param>
        [SuppressMessage("Usage", "CA2201:Do not raise reserved exception types", Justification = "<Pending>")]
        public override void UpdateDocumentIndex(AIRagIntegrationSettings aiRagIntegrationSettings, RagOutput ragOutput, Task<(RagDocumentChunk, string)> task, AddUpdateDocsRagActivitySettings settings, string NonDocumentDataReferenceId, AIProxyServiceInfo aiProxyServiceInfo)
        {
            ArgumentValidator.ValidateForNotNull(nameof(AIRagIntegrationSettings), aiRagIntegrationSettings);
            ArgumentValidator.ValidateForNotNull(nameof(ragOutput), ragOutput);
            ArgumentValidator.ValidateForNotNull(nameof(task), task);
            ArgumentValidator.ValidateForNotNull(nameof(settings), settings);
            ArgumentValidator.ValidateForNotNull(nameof(aiProxyServiceInfo), aiProxyServiceInfo);
            RagOutput updateDocIndexOutput = new RagOutput();

            Logger.LogMessage($"UpdateDocumentIndex start");

            updateDocIndexOutput = InternalUpdateDocumentIndex(aiRagIntegrationSettings, ragOutput, task, settings, NonDocumentDataReferenceId, aiProxyServiceInfo);
            // On key expiry the new key and token counts are written into the caller's
            // AIProxyServiceInfo object. Later calls that share that instance therefore also use
            // the renewed key.
            if (updateDocIndexOutput.ErrorCode == ErrorCode.ClientPasswordTokenExpired)
            {
                Logger.LogMessage("Before GetAIProxyServiceInfo");
                AIProxyServiceInfo latestAiProxyServiceInfo = GetAIProxyServiceInfo(generateNewKey: true, performLLMLicenseValidation: false);
                aiProxyServiceInfo.APIKey = latestAiProxyServiceInfo.APIKey;
                aiProxyServiceInfo.RemainingTokensForDevelopment = latestAiProxyServiceInfo.RemainingTokensForDevelopment;
                aiProxyServiceInfo.RemainingTokensForExtraction = latestAiProxyServiceInfo.RemainingTokensForExtraction;
                Logger.LogMessage("After GetAIProxyServiceInfo");
                // The retried output is not checked for an error message.
                updateDocIndexOutput = InternalUpdateDocumentIndex(aiRagIntegrationSettings, ragOutput, task, settings, NonDocumentDataReferenceId, aiProxyServiceInfo);
            }
            else if (!string.IsNullOrEmpty(updateDocIndexOutput.ErrorMessage))
            {
                // The capture document id comes from the analysis output. The error message comes
                // from the failed upsert.
                throw ExceptionHandler.CreateUserException(ErrorCode.AIRAGFailedToUpdateDocumentIndex, null, new object[] { ragOutput.CaptureDocumentId, updateDocIndexOutput.ErrorMessage });
            }

            Logger.LogMessage($"UpdateDocumentIndex end");
        }

        #endregion public methods

        #region private methods
        /// <summary>
        /// Execute the Az AI Search index API with provided API Key with given AI Proxy Service index API end point.
        /// & Index content to be passed to create the index
        /// </summary>
        /// <param name="aiRagIntegrationSettings">see class definition</param>
        /// <param name="url">Refers to URL</param>
        /// <param name="index">Refers to Azure AI Search Index</param>
        /// <param name="getRequest">Refers either the request is Get or not</param>
        /// <param name="deleteRequest">Refers either the request is Delete or not</param>
        /// <returns>RagOutput</returns>
        [SuppressMessage("Security", "CA5364:Do not use deprecated security protocols", Justification = "<Pending>")]
        [SuppressMessage("Security", "CA5398:Avoid hardcoded SslProtocols values", Justification = "<Pending>")]
        [SuppressMessage("Security", "CA5400:Ensure HttpClient certificate revocation list check is not disabled", Justification = "<Pending>")]
        [SuppressMessage("Security", "CA5401:Do not disable CertificateValidation", Justification = "<Pending>")]
        [SuppressMessage("Security", "CA5403:Do not use weak certificate validation (RemoteCertificationValidationCallback)", Justification = "<Pending>")]
        private RagOutput ExecuteIndexGetPostOrDeleteAPI(AIRagIntegrationSettings aiRagIntegrationSettings, string url, AzureAISearchIndex index, bool getRequest, bool deleteRequest, bool performLLMLicenseValidation)
        {
            RagOutput responseValue = null;

            AzureRagDocumentStorageSearchSettings azureRagDocumentStorageSearchSettings = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings;
            // Only an add request sends the full index definition. Get and delete requests send
            // just the index name.
            Boolean returnIfSuccess = deleteRequest || getRequest ? false : true;
            string content = GetContentForIndexProcessing(index, returnIfSuccess);

            responseValue = InternalExecuteIndexGetAddOrDeleteAPI(aiRagIntegrationSettings, url, index, content, generateNewKey: false, performLLMLicenseValidation);
            if (responseValue.ErrorCode == ErrorCode.ClientPasswordTokenExpired)
            {
                // This is a single retry after key expiry. A second expiry is returned to the
                // caller as it stands.
                responseValue = InternalExecuteIndexGetAddOrDeleteAPI(aiRagIntegrationSettings, url, index, content, generateNewKey: true, performLLMLicenseValidation);
            }

            return responseValue;
        }

        /// <summary>
        /// This method makes a REST POST HTTP request against the AI Proxy Service to get/add/delete an index
        /// </summary>
        /// <param name="aiRagIntegrationSettings">RAG Integration Settings</param>
        /// <param name="url">URL of the request</param>
        /// <param name="index">Index to get/add or delete</param>
        /// <param name="content">Content to pass to create the index or empty string</param>
        /// <param name="generateNewKey">If true, the API Key will be generated new before the api call. Otherwise (default), the current key will be used.</param>
        /// <param name="performLLMLicenseValidation">If true, the license validation will be performed</param>
        /// <returns>RagOutput containing requested output info</returns>
        private RagOutput InternalExecuteIndexGetAddOrDeleteAPI(AIRagIntegrationSettings aiRagIntegrationSettings, string url, AzureAISearchIndex index, string content, bool generateNewKey, bool performLLMLicenseValidation)
        {
            AzureRagDocumentStorageSearchSettings azureRagDocumentStorageSearchSettings = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings;
            AIProxyServiceInfo aiProxyServiceInfo = GetAIProxyServiceInfo(generateNewKey, performLLMLicenseValidation);
            NameValueCollection headers = new NameValueCollection();
            headers.Add("Authorization", aiProxyServiceInfo.APIKey);
            string jsonBody = GetEncryptedInput(content, aiProxyServiceInfo.APIKey);
            // ThrowNotFoundError is false, so a missing index comes back as a NotFound status.
            // ValidateIndexes relies on that status rather than on an exception.
            RequestInput requestInput = new RequestInput { ApiKey = aiProxyServiceInfo.APIKey, IndexName = index.Name, Headers = headers, JsonBody = jsonBody, UseTimeoutAndRetryFromRAGSettings = false, Timeout = ApplicationSettings.AzureAISearchIndexTimeout, WaitForSuccess = false, ThrowNotFoundError = false, HttpMethod = HttpMethod.Post, RagOperationType = AIRagOperationType.RagGetAddOrDeleteIndex, RetryCount = aiRagIntegrationSettings.RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings.RetryCount };

            RequestResponse requestResponse = new RequestResponse();
            RagOutput responseValue = requestResponse.GetResponse(aiRagIntegrationSettings, new Uri(url), requestInput);

            return responseValue;
        }

        /// <summary>
        /// This method makes a REST POST HTTP request against the AI Proxy Service to update an index
        /// </summary>
        /// <param name="aiRagIntegrationSettings">RAG Integration Settings</param>
        /// <param name="url">URL of the request</param>
        /// <param name="index">Index to update</param>
        /// <param name="content">Content to pass to update the index</param>
        /// <param name="generateNewKey">If true, the API Key will be generated new before the api call. Otherwise (default), the current key will be used.</param>
        /// <returns>RagOutput containing requested output info</returns>
        private RagOutput InternalExecuteUpdateIndex(AIRagIntegrationSettings aiRagIntegrationSettings, string url, AzureAISearchIndex index, string content, bool generateNewKey)
        {
            AzureRagDocumentStorageSearchSettings azureRagDocumentStorageSearchSettings = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings;
            AIProxyServiceInfo aiProxyServiceInfo = GetAIProxyServiceInfo(generateNewKey, performLLMLicenseValidation: false);
            NameValueCollection headers = new NameValueCollection();
            headers.Add("Authorization", aiProxyServiceInfo.APIKey);
            string jsonBody = GetEncryptedInput(content, aiProxyServiceInfo.APIKey);
            // Updates use PUT, whereas get, add and delete all go out as POST.
            RequestInput requestInput = new RequestInput { ApiKey = aiProxyServiceInfo.APIKey, IndexName = index.Name, Headers = headers, JsonBody = jsonBody, UseTimeoutAndRetryFromRAGSettings = false, Timeout = ApplicationSettings.AzureAISearchIndexTimeout, WaitForSuccess = false, ThrowNotFoundError = false, HttpMethod = HttpMethod.Put, RagOperationType = AIRagOperationType.RagGetAddOrDeleteIndex, RetryCount = aiRagIntegrationSettings.RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings.RetryCount };

            RequestResponse requestResponse = new RequestResponse();
            RagOutput responseValue = requestResponse.GetResponse(aiRagIntegrationSettings, new Uri(url), requestInput);

            return responseValue;
        }

        /// <summary>
        /// Update an Az Search Index, retrying with a new API key if the current one has expired.
        /// </summary>
        /// <param name="aiRagIntegrationSettings">see class definition</param>
        /// <param name="url">Refers to URL</param>
        /// <param name="index">Refers to Azure AI Search Index</param>
        /// <returns>RagOutput</returns>
        [SuppressMessage("Security", "CA5364:Do not use deprecated security protocols", Justification = "<Pending>")]
        [SuppressMessage("Security", "CA5398:Avoid hardcoded SslProtocols values", Justification = "<Pending>")]
        [SuppressMessage("Security", "CA5400:Ensure HttpClient certificate revocation list check is not disabled", Justification = "<Pending>")]
        [SuppressMessage("Security", "CA5401:Do not disable CertificateValidation", Justification = "<Pending>")]
        [SuppressMessage("Security", "CA5403:Do not use weak certificate validation (RemoteCertificationValidationCallback)", Justification = "<Pending>")]
        private RagOutput ExecuteUpdateIndex(AIRagIntegrationSettings aiRagIntegrationSettings, string url, AzureAISearchIndex index)
        {
            RagOutput responseValue = null;

            AzureRagDocumentStorageSearchSettings azureRagDocumentStorageSearchSettings = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings;
            // An update always sends the full index definition, the same body an add would send.
            Boolean returnIfSuccess = true;
            string content = GetContentForIndexProcessing(index, returnIfSuccess);
            responseValue = InternalExecuteUpdateIndex(aiRagIntegrationSettings, url, index, content, generateNewKey: false);
            if (responseValue.ErrorCode == ErrorCode.ClientPasswordTokenExpired)
            {
                responseValue = InternalExecuteUpdateIndex(aiRagIntegrationSettings, url, index, content, generateNewKey: true);
            }

            return responseValue;
        }

        /// <summary>
        /// Retrieving content to be sent for Index processing by reading index fields from app config
        /// </summary>
        /// <param name="index">Index read from azure rag configuration</param>
        /// <param name="isCreateOrUpdate">true flag is used for add or update operation, false is for other purposes</param>
        /// <returns>Index fields in string</returns>
        private string GetContentForIndexProcessing(AzureAISearchIndex index, bool isCreateOrUpdate)
        {
            ArgumentValidator.ValidateForNotNull(nameof(index), index);
            string responseValue = string.Empty;
            // TypeNameHandling.None keeps .NET type names out of the payload sent to the service.
            JsonSerializerSettings settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None };
            if (isCreateOrUpdate)
            {
                responseValue = Newtonsoft.Json.JsonConvert.SerializeObject(new IndexInput(GetRagSearchIndex(index)), settings);
            }
            else
            {
                responseValue = Newtonsoft.Json.JsonConvert.SerializeObject(new IndexNameInput() { IndexName = index.Name }, settings);
            }
            return responseValue;
        }

        /// <summary>
        /// Verify fields specified in configuration settings exists in the index
        /// if not delete the index.
        /// </summary>
        /// <param name="jsonString">Http return response json format</param>
        /// <param name="index">see Azure AI Search Index</param>
        /// <param name="aiRagIntegrationSettings">see class definition</param>
        /// <returns>true if the index needs to be added</returns>
        [SuppressMessage("Security", "CA5370:Use non-BinaryFormatter serialization method", Justification = "<Pending>")]
        private bool VerifyFieldsInIndex(string jsonString, AzureAISearchIndex index, AIRagIntegrationSettings aiRagIntegrationSettings)
        {
            bool responseValue = false;
            // A response body that cannot be turned into an index is treated as an invalid index
            // and raised as a user exception.
            var ragSearchIndex = DalsaTix.Common.Xml.JsonConverter.ConvertFromJson<RagSearchIndex>(jsonString, false, false, false);

            if (ragSearchIndex != null)
            {
                responseValue = ValidateIndexFields(ragSearchIndex, index, aiRagIntegrationSettings);
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidSearchIndex, null, new object[] { index.Name });
            }

            return responseValue;
        }

        /// <summary>
        /// Validate if the given Azure AI Search index have the required fields or not
        /// If index doesn't contain any field which configured delete index itself and add index based on new fields
        /// </summary>
        /// <param name="azureIndex">see RagSearchIndex</param>
        /// <param name="currentIndex">see AzureAISearchIndex</param>
        /// <param name="aiRagIntegrationSettings">see class definition</param>
        /// <returns>true if the given index contains all the fields, false otherwise</returns>
        [SuppressMessage("Security", "CA5404:Do not disable token validation checks", Justification = "<Pending>")]
        private bool ValidateIndexFields(RagSearchIndex azureIndex, AzureAISearchIndex currentIndex, AIRagIntegrationSettings aiRagIntegrationSettings)
        {
            // This stays false when every service field matches a configured one, which means the
            // index is kept as is.
            bool responseValue = false;
            RagSearchIndex ragSearchIndex = GetRagSearchIndex(currentIndex);
            RagSearchSettings ragSearchSettings = new()
            {
                AzureAISearchIndex = currentIndex.Name,
                RagFilters = new RagFilterCollection()
            };
            // This is an existence probe with no filters, so one page of a single record is enough
            // to tell whether the index holds any chunks. It is made before the loop so that a
            // mismatch can decide between failing and deleting the index.
            AIRagDocumentChunkOutput documentChunkOutput = FindDocumentChunks(aiRagIntegrationSettings, ragSearchSettings, checkIfRecordsExist: true, performLLMLicenseValidation: true);

            // Only the fields reported by the service are checked against the configuration. The
            // first mismatch decides the outcome, and the loop stops there.
            foreach (Field indexField in azureIndex.Fields)
            {
                // The configured field name is upper-cased but the service's field name is
                // compared as returned, so a field only matches when the service reports its name
                // in upper case. Type, Filterable and Searchable must also all be equal.
                if (!ragSearchIndex.Fields.Any(i => i.Name.ToUpperInvariant() == indexField.Name && i.Type == indexField.Type && i.Filterable == indexField.Filterable && i.Searchable == indexField.Searchable))
                {
                    // An index that holds documents is never dropped automatically. Doing so would
                    // lose ingested chunks, so the mismatch is raised to the user instead.
                    if (documentChunkOutput.Value != null && documentChunkOutput.Value.Count > 0)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.AzureRAGSearchResponseWithDocumentsAndIndexFieldMismatch, null, new object[] { currentIndex.Name });
                    }
                    else
                    {
                        AzureRagDocumentStorageSearchSettings azureRagDocumentStorageSearchSettings = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings;
                        string url = $"{GetAIProxyUrl()}/api/v1/knowledge-base/indexes/delete";
                        // An empty index with a stale schema is deleted here. Returning true makes
                        // ValidateIndexes queue it, so CreateIndexes rebuilds it from the current
                        // configuration.
                        ExecuteIndexGetPostOrDeleteAPI(aiRagIntegrationSettings, url, currentIndex, getRequest: false, deleteRequest: true, performLLMLicenseValidation: false);
                        responseValue = true;
                        break;
                    }
                }
            }
            return responseValue;
        }

        /// <summary>
        /// Find document chunks which matching with given search criteria
        /// </summary>
        /// <param name="aiRagIntegrationSettings">refers to aiRagIntegrationSettings</param>
        /// <param name="ragSearchSettings">see RagSearchSettings</param>
        /// <param name="checkIfRecordsExist">true to check for records, false otherwise</param>
        /// <param name="performLLMLicenseValidation">if true, the license validation will be performed</param>
        /// <returns></returns>
        [SuppressMessage("Security", "CA5370:Use non-BinaryFormatter serialization method", Justification = "<Pending>")]
        [SuppressMessage("Security", "CA5404:Do not disable token validation checks", Justification = "<Pending>")]
        private AIRagDocumentChunkOutput FindDocumentChunks(AIRagIntegrationSettings aiRagIntegrationSettings, RagSearchSettings ragSearchSettings, bool checkIfRecordsExist, bool performLLMLicenseValidation)
        {
            ArgumentValidator.ValidateForNotNull(nameof(aiRagIntegrationSettings), aiRagIntegrationSettings);
            ArgumentValidator.ValidateForNotNull(nameof(ragSearchSettings), ragSearchSettings);
            AIRagDocumentChunkOutput aiRagDocumentChunkOutput = new();

            Logger.LogMessage($"FindDocumentChunks start");

            // License validation is requested only on the first attempt. The retry with a new key
            // turns it off, since it would already have run.
            aiRagDocumentChunkOutput = InternalFindDocumentChunks(aiRagIntegrationSettings, ragSearchSettings, checkIfRecordsExist, generateNewKey: false, performLLMLicenseValidation: performLLMLicenseValidation);
            if (aiRagDocumentChunkOutput.ErrorCode == ErrorCode.ClientPasswordTokenExpired)
            {
                //if the license key expired, then the app service password is no longer valid so you want to request a new password
                aiRagDocumentChunkOutput = InternalFindDocumentChunks(aiRagIntegrationSettings, ragSearchSettings, checkIfRecordsExist, generateNewKey: true, performLLMLicenseValidation: false);
            }

            Logger.LogMessage($"FindDocumentChunks end");
            return aiRagDocumentChunkOutput;
        }

        /// <summary>
        /// Call AI POST method to Search Index with given Index name & Filter settings details.
        /// When requested to check if there are document chunks present and there are document chunks with given criteria,
        /// stop proceessing further and return the out put value with chunk of 1 record.
        /// </summary>
        /// <param name="aiRagIntegrationSettings">Rag integrationsettings for configuration</param>
        /// <param name="ragSearchSettings"> Ragsearchsettings including search index and filters</param>
        [SuppressMessage("Security", "CA5370:Use non-BinaryFormatter serialization method", Justification = "<Pending>")]
        [SuppressMessage("Usage", "CA2201:Do not raise reserved exception types", Justification = "<Pending>")]
        [SuppressMessage("Security", "CA5404:Do not disable token validation checks", Justification = "<Pending>")]
        private AIRagDocumentChunkOutput InternalFindDocumentChunks(AIRagIntegrationSettings aiRagIntegrationSettings, RagSearchSettings ragSearchSettings, bool checkIfRecordsExist, bool generateNewKey, bool performLLMLicenseValidation)
        {
            ArgumentValidator.ValidateForNotNull(nameof(aiRagIntegrationSettings), aiRagIntegrationSettings);
            ArgumentValidator.ValidateForNotNull(nameof(ragSearchSettings), ragSearchSettings);
            AIRagDocumentChunkOutput aiRagDocumentChunkOutput = new()
            {
                Value = []
            };

            //split the call by 1000 chunks per call
            int chunksPerCall = checkIfRecordsExist ? 1 : 1000;
            int skipCounter = 0;

            // The key is fetched once and reused for every page. If it expires partway through,
            // the pages already gathered are returned together with the error code, and
            // FindDocumentChunks repeats the whole search from skip 0.
            AIProxyServiceInfo aiProxyServiceInfo = GetAIProxyServiceInfo(generateNewKey, performLLMLicenseValidation);
            while (true)
            {
                AzureRagSearchQuery searchQuery = GetSearchQuery(aiRagIntegrationSettings, chunksPerCall, skipCounter, ragSearchSettings);

                string jsonBody = GetJsonBodyForSearchIndex(searchQuery, aiProxyServiceInfo);

                string url = string.Format(CultureInfo.InvariantCulture, "{0}/api/v1/knowledge-base/indexes/{1}/search", GetAIProxyUrl(), ragSearchSettings.AzureAISearchIndex);
                NameValueCollection headers = new NameValueCollection
                {
                    { "Authorization", aiProxyServiceInfo.APIKey },
                    { "ContentType", "application/json" }
                };
                RequestInput requestInput = new RequestInput
                {
                    ApiKey = aiProxyServiceInfo.APIKey,
                    IndexName = ragSearchSettings.AzureAISearchIndex,
                    Headers = headers,
                    JsonBody = jsonBody,
                    UseTimeoutAndRetryFromRAGSettings = false,
                    RagOperationType = AIRagOperationType.SearchForDocumentChunksInIndex,
                    Timeout = ApplicationSettings.AzureAISearchIndexTimeout,
                    WaitForSuccess = false,
                    ThrowNotFoundError = true,
                    HttpMethod = HttpMethod.Post,
                    RetryCount = aiRagIntegrationSettings.RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings.RetryCount
                };

                RequestResponse requestResponse = new RequestResponse();
                RagOutput ragResponse = requestResponse.GetResponse(aiRagIntegrationSettings, new Uri(url), requestInput);

                // Any error code, and expiry in particular, is handed back rather than thrown so
                // the caller can retry with a new key. Chunks from earlier pages are still in
                // Value at that point.
                if (ragResponse.ErrorCode.HasValue)
                {
                    aiRagDocumentChunkOutput.ErrorCode = ragResponse.ErrorCode;
                    return aiRagDocumentChunkOutput;
                }

                // A message without an error code means the response could not be used, which is
                // treated as a system error rather than a retryable condition.
                if (!string.IsNullOrWhiteSpace(ragResponse.ErrorMessage))
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.AIRAGInvalidSearchResponseValue, null, new object[] { ragResponse.ErrorMessage });
                }

                foreach (DocumentChunk chunk in ragResponse.Values)
                {
                    aiRagDocumentChunkOutput.Value.Add(chunk);
                }

                //stop the execution if all of the required records are returned or we only want to check if the records actually exist
                if (ragResponse.Values.Count < chunksPerCall || checkIfRecordsExist)
                    break;

                skipCounter += chunksPerCall;
            }
            return aiRagDocumentChunkOutput;
        }

        /// <summary>
        /// Internal Analyse Document by Extracting its Text, Creating and storing its Embedding
        /// </summary>
        /// <param name="aiRagIntegrationSettings">Refers to Artificial Intelligence RAG Integration Settings</param>
        /// <param name="settings">Refers to Add or Update Documents Rag Activity Settings</param>
        /// <param name="documentSourceFile">Refers to RagSourceDocumentData</param>
        /// <param name="generateNewKey">If Apps Service password Expired then we need to generate new app service key and try again.</param>
        /// <returns>RagOutput</returns>
        private RagOutput InternalAnalyseDocument(AIRagIntegrationSettings aiRagIntegrationSettings, AddUpdateDocsRagActivitySettings settings, RagSourceDocumentData documentSourceFile, bool generateNewKey)
        {
            AIProxyServiceInfo aiProxyServiceInfo = GetAIProxyServiceInfo(generateNewKey, performLLMLicenseValidation: false);

            string base64String = GetBase64String(aiRagIntegrationSettings, settings.AzureAISearchIndex, documentSourceFile);
            string url = string.Format(CultureInfo.InvariantCulture, "{0}/api/v1/documents/analyze", GetAIProxyUrl());

            string jsonBody = GetJsonBodyForAnalyseDocument(base64String, aiProxyServiceInfo);

            NameValueCollection headers = new NameValueCollection
            {
                { "Authorization", aiProxyServiceInfo.APIKey },
                { "ContentType", "application/json" }
            };
            // This is the only request in this class that takes its timeout and retry values from
            // the RAG settings.
            RequestInput requestInput = new RequestInput { ApiKey = aiProxyServiceInfo.APIKey, IndexName = settings.AzureAISearchIndex, Headers = headers, JsonBody = jsonBody, UseTimeoutAndRetryFromRAGSettings = true, RagOperationType = AIRagOperationType.Analyze, Timeout = ApplicationSettings.AzureAISearchIndexTimeout, WaitForSuccess = false, ThrowNotFoundError = true, HttpMethod = HttpMethod.Post, RetryCount = aiRagIntegrationSettings.RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings.RetryCount };

            RequestResponse requestResponse = new RequestResponse();
            RagOutput responseValue = requestResponse.GetResponse(aiRagIntegrationSettings, new Uri(url), requestInput);
            // The capture document id and name are copied onto the output so that a later
            // UpdateDocumentIndex call can report which document failed from this object alone.
            responseValue.CaptureDocumentId = documentSourceFile.DocumentId;
            responseValue.CaptureDocumentName = documentSourceFile.DocumentName;

            return responseValue;
        }

        /// <summary>
        /// Internal Call FE method to Update Document Index
        /// </summary>
        /// <param name="aiRagIntegrationSettings">see class definition</param>
        /// <param name="ragOutput">Refers to RagOutput</param>
        /// <param name="task">Refers to task whose result will be used to create azure search document, embedding will be created using the fourth field</param>
        /// <param name="settings">Refers to Add or Update Documents Rag Activity Settings</param>
        /// <param name="NonDocumentDataReferenceId">Refers to Non Document Data ReferenceId</param>
        /// <param name="aiProxyServiceInfo">Refers to AI Proxy Service Info</param>
        /// <returns>RagOutput</returns>
        private RagOutput InternalUpdateDocumentIndex(AIRagIntegrationSettings aiRagIntegrationSettings, RagOutput ragOutput, Task<(RagDocumentChunk ragDocumentChunk, string errorMessage)> task, AddUpdateDocsRagActivitySettings settings, string NonDocumentDataReferenceId, AIProxyServiceInfo aiProxyServiceInfo)
        {
            //to acopmplish the creation of an embedding vector, call into the AIProxyService that will take care of it and then add it back
            string url = string.Format(CultureInfo.InvariantCulture, "{0}/api/v1/knowledge-base/indexes/{1}/chunks", GetAIProxyUrl(), settings.AzureAISearchIndex);
            NameValueCollection headers = new NameValueCollection
            {
                { "Authorization", aiProxyServiceInfo.APIKey },
                { "ContentType", "application/json" }
            };

            // The ExpandoObject set here is replaced by the result of
            // GetInputForUpdateDocumentIndex. Each of its members becomes one named field in the
            // chunk body.
            dynamic ragDocumentObject = new ExpandoObject();
            Logger.LogMessage("Before GetInputForUpdateDocumentIndex");
            ragDocumentObject = GetInputForUpdateDocumentIndex(ragOutput, task, settings, NonDocumentDataReferenceId);
            Logger.LogMessage("Before GetInputForUpdateDocumentIndex");
            Logger.LogMessage("Before GetJsonBodyForUpdateIndexChunk");
            string jsonBody = GetJsonBodyForUpdateIndexChunk(ragDocumentObject, aiProxyServiceInfo);
            Logger.LogMessage("After GetJsonBodyForUpdateIndexChunk");

            RequestInput requestInput = new RequestInput { ApiKey = aiProxyServiceInfo.APIKey, IndexName = settings.AzureAISearchIndex, Headers = headers, JsonBody = jsonBody, UseTimeoutAndRetryFromRAGSettings = false, RagOperationType = AIRagOperationType.UpsertChunkInIndex, Timeout = ApplicationSettings.AzureAISearchIndexTimeout, WaitForSuccess = false, ThrowNotFoundError = true, HttpMethod = HttpMethod.Post, RetryCount = aiRagIntegrationSettings.RagConfigurationSettings.RagAIProviderSearchSettings.AzureRagAIProviderSearchSettings.RetryCount };
            RequestResponse requestResponse = new RequestResponse();
            RagOutput responseValue = requestResponse.GetResponse(aiRagIntegrationSettings, new Uri(url), requestInput);
            return responseValue;
        }

        /// <summary>
        /// Return a string in json format containing input values for search Index operation
        /// </summary>
        /// <param name="searchQuery">The search query portion of the json body</param>
        /// <param name="aiProxyServiceInfo">AI Proxy Service Info</param>
        /// <returns>json body string</returns>
        private string GetJsonBodyForSearchIndex(AzureRagSearchQuery searchQuery, AIProxyServiceInfo aiProxyServiceInfo)
        {
            Logger.LogMessage("start GetJsonBodyForSearchIndex");
            IndexSearchInput indexSearchInput = new IndexSearchInput();
            indexSearchInput.Search = searchQuery.Search;

            IndexSearchInputSettings inputSettings = new IndexSearchInputSettings();
            inputSettings.ProductLine = "TaldeRo";
            inputSettings.ProductFeature = "Knowledge Base";
            inputSettings.UtcTimestamp = DateTime.UtcNow;
            inputSettings.QueryType = searchQuery.QueryType;
            inputSettings.SemanticConfiguration = searchQuery.SemanticConfiguration;
            inputSettings.Select = searchQuery.Select;
            inputSettings.Top = searchQuery.Top;
            inputSettings.Count = searchQuery.Count;
            inputSettings.Filter = searchQuery.Filter;
            inputSettings.Skip = searchQuery.Skip;
            ProductLicenseHelper productLicenceHelper = new ProductLicenseHelper();
            ProductLicenseSettings licenseSettings = productLicenceHelper.GetProductLicense(null);
            // The license serial number followed by the product code is the same tenant string
            // that GetEncryptedInput builds, so the proxy decrypts every request body the same
            // way.
            string dataToEncrypt = licenseSettings.SerialNumber + licenseSettings.ProductCode;
            Logger.LogMessage("Before EncryptDataForSearchIndex");
            string inputJsonBody = inputSettings.GetAsJson();
            AIProxyEncryptor aiProxyEncryptor = new AIProxyEncryptor();
            // Only the search settings are encrypted. The search text itself travels in clear in
            // Search.
            indexSearchInput.Data = aiProxyEncryptor.EncryptDataForProxyService(inputJsonBody, aiProxyServiceInfo.APIKey, dataToEncrypt);
            Logger.LogMessage("After EncryptDataForSearchIndex");
            Logger.LogMessage("End GetJsonBodyForSearchIndex");

            return indexSearchInput.GetAsJson();
        }

        /// <summary>
        /// Return a string in json format containing input values for analyze Document operation
        /// </summary>
        /// <param name="base64string">The input string to be analyzed by the Azure AI service</param>
        /// <param name="aiProxyServiceInfo">AI Proxy Service Info</param>
        /// <returns>json body string</returns>
        private string GetJsonBodyForAnalyseDocument(string base64string, AIProxyServiceInfo aiProxyServiceInfo)
        {
            Logger.LogMessage("start GetJsonBodyForAnalyseDocument ");
            AnalyzeDocumentInput analyzeDocumentInput = new AnalyzeDocumentInput();
            analyzeDocumentInput.Base64Source = base64string;

            AnalyzeDocumentInputSettings inputSettings = new AnalyzeDocumentInputSettings();
            inputSettings.ProductLine = "TaldeRo";
            inputSettings.ProductFeature = "Knowledge Base";
            inputSettings.AdditionalData = string.Empty;
            // RemainingAllocation is always sent as 0 and AdditionalData is always empty.
            inputSettings.RemainingAllocation = 0;
            inputSettings.UtcTimestamp = DateTime.UtcNow;

            Logger.LogMessage("Before EncryptDataForAnalyseDocument");
            string inputJsonBody = inputSettings.GetAsJson();
            analyzeDocumentInput.Data = GetEncryptedInput(inputJsonBody, aiProxyServiceInfo.APIKey);
            Logger.LogMessage("After EncryptDataForAnalyseDocument");
            Logger.LogMessage("End GetJsonBodyForAnalyseDocument");

            return analyzeDocumentInput.GetAsJson();
        }

        /// <summary>
        /// Return a string in json format containing input values for update index chunk operation
        /// </summary>
        /// <param name="ragDocumentObject">RagDocumentObject</param>
        /// <param name="aiProxyServiceInfo">AI Proxy Service Info</param>
        /// <returns>json body string</returns>
        private string GetJsonBodyForUpdateIndexChunk(ExpandoObject ragDocumentObject, AIProxyServiceInfo aiProxyServiceInfo)
        {
            Logger.LogMessage("start GetJsonBodyForUpdateIndexChunk ");
            AddIndexChunkInput addIndexChunkInput = new AddIndexChunkInput();
            foreach (KeyValuePair<string, object> documentObject in ragDocumentObject)
            {
                IndexChunkField indexChunkField = new IndexChunkField();
                indexChunkField.InputName = documentObject.Key;
                indexChunkField.InputValue = documentObject.Value;
                addIndexChunkInput.Fields.Add(indexChunkField);
            }
            AddIndexChunkInputSettings inputSettings = new AddIndexChunkInputSettings();
            inputSettings.ProductLine = "TaldeRo";
            inputSettings.ProductFeature = "Knowledge Base";
            inputSettings.UtcTimestamp = DateTime.UtcNow;

            Logger.LogMessage("Before EncryptDataForUpdateIndexChunk");
            string inputJsonBody = inputSettings.GetAsJson();
            addIndexChunkInput.Data = GetEncryptedInput(inputJsonBody, aiProxyServiceInfo.APIKey);
            Logger.LogMessage("After EncryptDataForUpdateIndexChunk");
            Logger.LogMessage("End GetJsonBodyForUpdateIndexChunk ");

            return addIndexChunkInput.GetAsJson();
        }

        /// <summary>
        /// Return a string in json format containing input values for Delete index chunk operation
        /// </summary>
        /// <param name="azureRagDeleteQueries">azureRagDeleteQueries</param>
        /// <param name="aiProxyServiceInfo">AI Proxy Service Info</param>
        /// <returns>json body string</returns>
        private string GetJsonBodyForDeleteIndexChunk(List<AzureRagDeleteQuery> azureRagDeleteQueries, AIProxyServiceInfo aiProxyServiceInfo)
        {
            Logger.LogMessage("start GetJsonBodyForDeleteIndexChunk ");
            DeleteIndexChunksInput deleteIndexChunksInput = new DeleteIndexChunksInput();

            foreach (AzureRagDeleteQuery azureRagDeleteQuery in azureRagDeleteQueries)
            {
                deleteIndexChunksInput.UniqueIds.Add(azureRagDeleteQuery.UniqueId);
            }

            deleteIndexChunksInput.ProductLine = "TaldeRo";
            deleteIndexChunksInput.ProductFeature = "Knowledge Base";
            deleteIndexChunksInput.UtcTimestamp = DateTime.UtcNow;

            Logger.LogMessage("End GetJsonBodyForDeleteIndexChunk ");

            string inputJsonBody = deleteIndexChunksInput.GetAsJson();
            return GetEncryptedInput(inputJsonBody, aiProxyServiceInfo.APIKey);
        }

        /// <summary>
        /// Construct AI Proxy Service URL
        /// </summary>
        /// <returns>AI Proxy Service URL</returns>
        private Uri GetAIProxyUrl()
        {
            AIProxyService aiProxyServiceinformation = GlobalSettings.GetAIProxyService();
            Uri url = new Uri(aiProxyServiceinformation.URL);
            return url;
        }

        /// <summary>
        /// Encrypt data using AI encryption algorithm
        /// </summary>
        /// <param name="dataToEncrypt">Data to Encrypt</param>
        /// <param name="apikey">API Key</param>
        /// <returns>Encrypted Data</returns>
        private string GetEncryptedInput(string dataToEncrypt, string apikey)
        {
            ProductLicenseHelper productLicenceHelper = new ProductLicenseHelper();
            ProductLicenseSettings licenseSettings = productLicenceHelper.GetProductLicense(null);
            // The tenant string is the serial number followed by the product code, with no
            // separator.
            string tenantInformation = licenseSettings.SerialNumber + licenseSettings.ProductCode;
            AIProxyEncryptor aiProxyEncryptor = new AIProxyEncryptor();

            return aiProxyEncryptor.EncryptDataForProxyService(dataToEncrypt, apikey, tenantInformation);
        }

        /// <summary>
        /// Get AI Proxy Service Info
        /// </summary>
        /// <param name="generateNewKey">If true, the API Key will be generated new before it is retrieved. Otherwise (default), the current key is returned.</param>
        /// <param name="performLLMLicenseValidation">If true, the license validation will be performed - for use with prompt completion</param>
        /// <returns>AI Proxy Service Info</returns>
        private AIProxyServiceInfo GetAIProxyServiceInfo(bool generateNewKey, bool performLLMLicenseValidation)
        {
            AIProxyServiceInfo aiProxyServiceInfo = null;
            // Each key lookup opens its own WCF channel factory, which is disposed once the info
            // has been returned.
            using (CoreServiceChannelFactory<IServerService> channelFactoryCore = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                IServerService coreServerService = channelFactoryCore.CreateChannel();
                // With generateNewKey set, the core service is asked to renew the key before
                // returning it. Every retry path in this class depends on that.
                aiProxyServiceInfo = coreServerService.GetAIProxyServiceInfo(GlobalSettings.SystemSessionId, generateNewKey, performLLMLicenseValidation, false);
            }
            return aiProxyServiceInfo;
        }

        #endregion private methods

    }
}
