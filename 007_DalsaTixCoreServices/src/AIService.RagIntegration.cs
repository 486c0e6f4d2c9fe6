/*
 * Exposes the generative AI service operations. It tests a provider by queueing a one-prompt
 * generation job, saves lookups through the server service, and creates, reads, updates and
 * deletes RAG integration settings together with their search indexes. It also adds documents or
 * inline data to a knowledge base, deletes document chunks, runs RAG searches and reads an agent's
 * process variables. Each operation validates its arguments and the session, loads configuration
 * through AIReader, and picks a storage accessor or search executor from a factory keyed on the
 * configured storage or search type. Most operations also write audit entries. ExecuteRagSearch2
 * builds the query text and then calls ExecuteRagSearch, so both paths share one set of checks.
 * Failures are routed through LogAndThrowError or
 * ExceptionHandler.LogUserExceptionAndProcessAsFault, depending on the method.
 */
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Integration.GenerativeAI;
using DalsaTix.Core.Integration.RagAI;
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Integration.RagAI;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Reports;
using DalsaTix.Core.Services;
using DalsaTix.Core.Users;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// AI Service, contains the list of service methods to operate on 
    /// generative AI providers, generate items, manage providers and lookups.
    /// </summary>
    public partial class AIService : DefaultServiceBehavior, IAIService
    {
        #region GenAI 

        /// <summary>
        /// Generate test data for an AI provider
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="provider">The AI provider to test</param>
        /// <returns>Worker task identity</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Must catch all errors")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "For logging")]
        public WorkerTaskIdentity CheckProviderCompatibility(string sessionId, AIProvider provider)
        {
            // The null check sits outside the try block, so a null provider raises the validator's
            // exception directly instead of going through LogAndThrowError.
            ArgumentValidator.ValidateForNotNull("provider", provider);

            // This stays null until the worker task is created and is returned after the try
            // block.
            WorkerTaskIdentity workerTaskIdentity = null;

            try
            {
                Logger.LogMessage("Begin CheckProviderCompatibility", LogCategory.Debug);

                // The session is checked with Execute permission against a collection holding both
                // ManageAIIntegration and DevelopProcess.
                AclTypeCollection aclCollection = new AclTypeCollection { AclType.ManageAIIntegration, AclType.DevelopProcess };
                SessionValidator.Validate(ref sessionId, aclCollection, PermissionType.Execute);

                // Only a provider that is already saved (non-empty Id), is not a custom type and
                // is not an Agent takes this branch. A new provider with an empty Id skips it and
                // is tested with the settings exactly as supplied.
                if (!string.IsNullOrEmpty(provider.Summary.Identity.Id) &&
                    !Enums.IsCustomProvider(provider.Summary.AIProviderType) && provider.Summary.AIProviderType != AIProviderType.Agent)
                {
                    // The persisted copy of the provider is loaded by the same identity so its
                    // stored keys can be handed to the incoming settings.
                    var existingProvider = new AIReader().GetAIProvider(provider.Summary.Identity);

                    provider.Settings.GetAIProviderApiKeys(existingProvider);

                    // Both keys start as null and are filled through the ref parameters of
                    // EncryptAIProviderApiKeys, which works on the settings under the provider's
                    // Id.
                    string publicKey = null;
                    string privateKey = null;
                    AIProviderKeys.EncryptAIProviderApiKeys(provider.Summary.Identity.Id, provider.Settings, ref publicKey, ref privateKey, false);
                    // The encrypted pair is written back into the incoming settings, so the test
                    // job carries these values rather than the ones that arrived with the call.
                    provider.Settings.UpdateAIProviderApiKeys(publicKey, privateKey);
                }

                // Input prompts and output group
                var item = new ItemToGenerate
                {
                    InputPrompts = new StringCollection
                    {
                        // Generate loan application case
                        "Create loan application"
                    },
                    Status = GeneratedItemStatus.ReadyToProcess,
                    AIGroupingType = AIGrouping.None,
                    ProviderDetails = provider
                };

                // The item built above holds a single fixed prompt, is marked ReadyToProcess, uses
                // no grouping and carries the provider under test. The generation therefore
                // exercises that provider's settings.
                Logger.LogMessage("CheckProviderCompatibility :: creating worker task", LogCategory.Debug);

                // Only the id returned by GenerateItemAsync is wrapped and returned. The
                // generation result is not waited for here.
                workerTaskIdentity = new WorkerTaskIdentity
                {
                    Id = new AIWriter().GenerateItemAsync(item)
                };

                // This overload takes a format string and an argument and passes no explicit log
                // category.
                Logger.LogMessage("CheckProviderCompatibility :: created worker task :: {0}", workerTaskIdentity.Id);

                Logger.LogMessage("Finished CheckProviderCompatibility", LogCategory.Debug);
            }
            catch (Exception ex)
            {
                // Every exception is handed to LogAndThrowError with this method's prefix,
                // including session and ACL failures.
                LogAndThrowError("Error CheckProviderCompatibility: ", ex);
            }

            return workerTaskIdentity;
        }

        /// <summary>
        /// Save a lookup configuration identifier
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="lookup">Lookup</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Must catch all errors")]
        public void SaveLookup(string sessionId, Lookup lookup)
        {
            // As in CheckProviderCompatibility, a null lookup is rejected before the try block.
            ArgumentValidator.ValidateForNotNull("lookup", lookup);

            try
            {
                // The validator returns the caller's resource identity, which is kept for the
                // audit entry. Because sessionId is passed by ref, the value forwarded to
                // AddLookup is the one left by the validator.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.ManageAIIntegration, PermissionType.Execute);

                // The channel factory is disposed by the using block right after the single
                // AddLookup call, whether or not that call throws.
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService serverService = factory.CreateChannel();
                    serverService.AddLookup(sessionId, lookup);
                }

                // The audit entry is written only after AddLookup returns without an exception.
                AuditExecutor.AddGenerateItemUsingAIAuditLog(resourceIdentity, Strings.GetString(StringName.AuditLookupConfigAdd));
            }
            catch (Exception ex)
            {
                LogAndThrowError("Error SaveLookup: ", ex);
            }
        }

        #endregion

        #region GenAI Rag Action
        /// <summary>
        /// Execute Add/Update Knowledge Base activity
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="settings">Execute settings</param>
        public string ExecuteAddUpdateDocsRagActivity(string sessionId, AddUpdateDocsRagActivitySettings settings)
        {
            // A null settings object is rejected before the try block, so this failure does not
            // pass through LogAndThrowError.
            ArgumentValidator.ValidateForNotNull("settings", settings);
            // The run id stays empty for document or folder uploads. Only the inline-data path
            // assigns it.
            string runId = string.Empty;
            try
            {
                // When true, documents or folder contents are uploaded. It becomes false once
                // inline data is supplied.
                bool validateData = true;
                // With no DocumentId and no FolderId, inline data is required, and so is its
                // reference. For example, empty ids and empty data give
                // AIAddKbActivityNoDocOrData, while empty ids with data but no reference give
                // AIAddKbActivityNoReference.
                if (string.IsNullOrWhiteSpace(settings.DocumentId) && string.IsNullOrWhiteSpace(settings.FolderId))
                {
                    if (string.IsNullOrWhiteSpace(settings.NonDocumentData))
                        throw ExceptionHandler.CreateUserException(ErrorCode.AIAddKbActivityNoDocOrData);
                    else if (string.IsNullOrWhiteSpace(settings.NonDocumentDataReference))
                        throw ExceptionHandler.CreateUserException(ErrorCode.AIAddKbActivityNoReference);
                }
                // Inline data wins even when a DocumentId or FolderId is also set, because
                // validateData becomes false and the document path is never taken. The reference
                // check is repeated here to cover data sent together with an id.
                if (!string.IsNullOrWhiteSpace(settings.NonDocumentData))
                {
                    if (string.IsNullOrWhiteSpace(settings.NonDocumentDataReference))
                        throw ExceptionHandler.CreateUserException(ErrorCode.AIAddKbActivityNoReference);
                    validateData = false;
                }

                // The begin message is logged only after the argument rules pass, so rule failures
                // are not preceded by it in the log.
                Logger.LogMessage("Begin ExecuteAddUpdateDocsRagActivity", LogCategory.Debug);
                // The returned identity is used later for the volume audit and the prompt audit.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                AIReader aiReader = new AIReader();
                // The RAG configuration is looked up by name, using AIRagConfigurationId.
                AIRagIntegrationSettings ragSettings = aiReader.GetAIRagIntegration(new IntegrationSiteIdentity { Name = settings.AIRagConfigurationId });
                // The target index is validated against the loaded configuration before any
                // license check or upload.
                AzureRagCommon.ValidateAIRagIndex(ragSettings, settings.AzureAISearchIndex, true);

                // For in-CIS index storage, the page-count license is checked before any work. The
                // matching volume request is made only after the upload succeeds.
                if (ragSettings.RagConfigurationSettings.AIRagStorageType == AIRagStorageType.AzureAISearchIndexInCIS)
                {
                    new ProductLicenseHelper().CheckForTaldeRoIndexingPageCount();
                }

                // This flag becomes true as soon as any filter's enrichment names a process or a
                // custom service with a non-empty Id. The loop stops at the first such filter.
                bool usesProcessOrService = false;
                if (settings.RagFilters != null && settings.RagFilters.Count > 0)
                {
                    // The filter fields are validated against the index before the enrichment
                    // scan. This happens only when at least one filter is given.
                    AzureRagCommon.ValidateAIRagIndexFields(ragSettings, settings.AzureAISearchIndex, settings.RagFilters, false);
                    foreach (RagFilter ragFilter in settings.RagFilters)
                    {
                        IndexFieldEnrichmentSettings indexFieldEnrichmentSettings = ragFilter.EnrichmentSettings;
                        if (indexFieldEnrichmentSettings != null)
                        {
                            if ((indexFieldEnrichmentSettings.Process != null && !string.IsNullOrEmpty(indexFieldEnrichmentSettings.Process.Id)) ||
                                (indexFieldEnrichmentSettings.CustomService != null && !string.IsNullOrEmpty(indexFieldEnrichmentSettings.CustomService.Id)))
                            {
                                usesProcessOrService = true;
                                break;
                            }
                        }
                    }

                    // Value validation is skipped for all filters as soon as one filter uses a
                    // process or service enrichment. Purely static filters always have their
                    // values checked.
                    if(!usesProcessOrService)
                    {
                        AzureRagCommon.ValidateAIRagIndexFieldValues(ragSettings, settings.AzureAISearchIndex, settings.RagFilters, true, false);
                    }
                }

                // The page count starts at zero and is filled through the ref parameter on the
                // document path.
                int numDocsUploaded = 0;
                int newPageCount = 0;

                if (validateData)
                {
                    // The enrichment flag is passed down so the upload helper knows filter values
                    // may come from a process or service.
                    numDocsUploaded = AddUpdateDocumentOrFolderDocuments(sessionId, settings, ragSettings, ref newPageCount, usesProcessOrService);
                }
                else
                {
                    // A new GUID is created for each inline-data call and becomes the value
                    // returned to the caller.
                    runId = Guid.NewGuid().ToString();
                    numDocsUploaded = AddNonDocumentData(sessionId, settings, ragSettings, runId, usesProcessOrService);
                    // Inline data counts as exactly one page, whatever its size.
                    newPageCount = 1;
                }

                Logger.LogMessage("Finished ExecuteAddUpdateDocsRagActivity", LogCategory.Debug);

                // The volume license request and the knowledge-base volume audit happen only for
                // in-CIS storage. For example, 12 uploaded pages request 12 units, with 0 as the
                // third argument.
                if (ragSettings.RagConfigurationSettings.AIRagStorageType == AIRagStorageType.AzureAISearchIndexInCIS)
                {
                    new ProductLicenseHelper().RequestVolumeLicense(GeneralConstants.TaldeRoIndexingPageCountLicenseID, newPageCount, 0);
                    AuditExecutor.AddKnowledgeBaseVolumeAuditLog(resourceIdentity, settings.CategoryId, newPageCount);
                }

                // The localized volume template is formatted with the invariant culture and the
                // page count. It is then joined to the knowledge-base label with a trailing comma
                // to form the audit text.
                string volume = string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.AuditLogKbVolume), newPageCount);
                string knowledgeBaseString = Strings.GetString(StringName.AuditLogKnowledgeBase) + " " + volume + ",";

                // The number of uploaded items is passed as the numeric value of the prompt audit,
                // alongside the configuration's display name.
                AuditExecutor.AddAIExecutePromptAuditLog(resourceIdentity, knowledgeBaseString, ragSettings.RagConfigurationSettings.DisplayName, numDocsUploaded);

                Logger.LogMessage("Finished AI Execute RAG Prompt -Add to knowledge base AuditLog", LogCategory.Debug);
            }
            catch (Exception ex)
            {
                LogAndThrowError("Error ExecuteAddUpdateDocsRagActivity: ", ex);
            }

            // An empty string means the document path ran. A GUID means inline data was added.
            return runId;
        }
        #endregion

        #region GenAI Rag Providers

        /// <summary>
        /// Save AI Rag Integration settings
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="aiRagIntegrationSettings">AI Rag Integration settings</param>
        public void SaveAIRagIntegration(string sessionId, AIRagIntegrationSettings aiRagIntegrationSettings)
        {
            // Unlike the methods above, the null check sits inside the try block, so a null
            // argument is reported through LogAndThrowError.
            try
            {
                ArgumentValidator.ValidateForNotNull("aiRagIntegrationSettings", aiRagIntegrationSettings);

                Logger.LogMessage("Begin SaveAIRagIntegration", LogCategory.Debug);

                AclTypeCollection aclCollection = new AclTypeCollection { AclType.ManageAIIntegration };
                // The identity returned by the session check is stamped on the settings as the
                // last modifier before they are saved.
                ResourceIdentity performedBy = SessionValidator.Validate(ref sessionId, aclCollection, PermissionType.Execute);

                // Update settings
                aiRagIntegrationSettings.LastModifiedResource = performedBy;
                // The API version is always removed from the URL on save. The keys are encrypted
                // with a false flag here, while the update path passes true.
                aiRagIntegrationSettings.RemoveApiVersionFromUrl();
                aiRagIntegrationSettings.EncryptAPIKeys(false);

                // This empty list is replaced by the result of ValidateIndexes just below.
                List<AzureAISearchIndex> azureRagDocumentStorageSearchIndexesToCreate = new List<AzureAISearchIndex>();
                // The accessor type follows the configured storage type, so index validation and
                // creation depend on that choice.
                RagStorageAccessor ragStorageAccessor = RagStorageAccessorFactory.CreateRagStorageAccessor(aiRagIntegrationSettings.RagConfigurationSettings.AIRagStorageType);

                // Validate indexes
                azureRagDocumentStorageSearchIndexesToCreate = ragStorageAccessor.ValidateIndexes(aiRagIntegrationSettings);
                // The search settings are captured now so they can be passed to UpdateIndexes
                // together with the indexes to create.
                AzureRagDocumentStorageSearchSettings azureRagDocumentStorageSearchSettings = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings;

                // Create indexes
                if (azureRagDocumentStorageSearchIndexesToCreate.Count > 0)
                {
                    // Indexes are created only when validation reports at least one that needs
                    // creating.
                    ragStorageAccessor.CreateIndexes(aiRagIntegrationSettings, azureRagDocumentStorageSearchIndexesToCreate);
                }

                // Save indexes and search settings
                UpdateIndexes(aiRagIntegrationSettings, azureRagDocumentStorageSearchIndexesToCreate, ragStorageAccessor, azureRagDocumentStorageSearchSettings);

                // The settings are persisted last. If index validation or creation throws, nothing
                // is saved.
                new AIWriter().SaveAIRagIntegration(aiRagIntegrationSettings);

                Logger.LogMessage("Finished SaveAIRagIntegration", LogCategory.Debug);
            }
            catch (Exception ex)
            {
                LogAndThrowError("Error SaveAIRagIntegration: ", ex);
            }
        }

        /// <summary>
        /// Get AI Rag Integration settings
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="integrationSiteIdentity">AI Rag Integration identity</param>
        /// <returns>AI Rag Integration settings</returns>
        public AIRagIntegrationSettings GetAIRagIntegration(string sessionId, IntegrationSiteIdentity integrationSiteIdentity)
        {
            // An empty settings object is the starting value and is replaced by the loaded
            // settings on success.
            AIRagIntegrationSettings aiRagIntegrationSettings = new AIRagIntegrationSettings();

            try
            {
                Logger.LogMessage("Begin GetAIRagIntegration", LogCategory.Debug);

                AclTypeCollection aclCollection = new AclTypeCollection { AclType.ManageAIIntegration };
                // Reading the settings requires ManageAIIntegration with Execute permission, the
                // same as saving them.
                SessionValidator.Validate(ref sessionId, aclCollection, PermissionType.Execute);

                aiRagIntegrationSettings = new AIReader().GetAIRagIntegration(integrationSiteIdentity);
                // MaskAPIKeys is applied to the loaded settings before they leave the service.
                aiRagIntegrationSettings.MaskAPIKeys();

                Logger.LogMessage("Finished GetAIRagIntegration", LogCategory.Debug);
            }
            catch (Exception ex)
            {
                LogAndThrowError("Error GetAIRagIntegration: ", ex);
            }

            return aiRagIntegrationSettings;
        }

        /// <summary>
        /// Update AI Rag Integration settings
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="aiRagIntegrationSettings">AI Rag Integration settings</param>
        public void UpdateAIRagIntegration(string sessionId, AIRagIntegrationSettings aiRagIntegrationSettings)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("aiRagIntegrationSettings", aiRagIntegrationSettings);

                Logger.LogMessage("Begin UpdateAIRagIntegration", LogCategory.Debug);

                AclTypeCollection aclCollection = new AclTypeCollection { AclType.ManageAIIntegration };
                // The caller's identity is stamped as the last modifier, as in
                // SaveAIRagIntegration.
                ResourceIdentity performedBy = SessionValidator.Validate(ref sessionId, aclCollection, PermissionType.Execute);

                // Update settings
                aiRagIntegrationSettings.LastModifiedResource = performedBy;
                // Unlike save, the URL keeps its API version when the search type is
                // AzureOpenAIChatExtensionSearch.
                if (aiRagIntegrationSettings.RagConfigurationSettings.AIRagSearchType != AIRagSearchType.AzureOpenAIChatExtensionSearch)
                {
                    aiRagIntegrationSettings.RemoveApiVersionFromUrl();
                }
                // The keys are encrypted with a true flag, which differs from the false flag used
                // on save.
                aiRagIntegrationSettings.EncryptAPIKeys(true);

                List<AzureAISearchIndex> azureRagDocumentStorageSearchIndexesToCreate = new List<AzureAISearchIndex>();
                RagStorageAccessor ragStorageAccessor = RagStorageAccessorFactory.CreateRagStorageAccessor(aiRagIntegrationSettings.RagConfigurationSettings.AIRagStorageType);

                // Validate indexes
                azureRagDocumentStorageSearchIndexesToCreate = ragStorageAccessor.ValidateIndexes(aiRagIntegrationSettings);

                // Delete indexes
                if (aiRagIntegrationSettings.DeleteIndexes)
                {
                    // Existing indexes are deleted after validation has already built the list of
                    // indexes to create, and before that creation runs.
                    ragStorageAccessor.DeleteIndexes(aiRagIntegrationSettings, true);
                }

                // Create indexes
                if (azureRagDocumentStorageSearchIndexesToCreate.Count > 0)
                {
                    ragStorageAccessor.CreateIndexes(aiRagIntegrationSettings, azureRagDocumentStorageSearchIndexesToCreate);
                }

                // Save indexes and search settings
                UpdateIndexes(aiRagIntegrationSettings, azureRagDocumentStorageSearchIndexesToCreate, ragStorageAccessor, aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings);
                
                // The update is persisted only after all index deletion and creation work has
                // succeeded.
                new AIWriter().UpdateAIRagIntegration(aiRagIntegrationSettings);

                Logger.LogMessage("Finished UpdateAIRagIntegration", LogCategory.Debug);
            }
            catch (Exception ex)
            {
                LogAndThrowError("Error UpdateAIRagIntegration: ", ex);
            }
        }

        /// <summary>
        /// Delete AI Rag Integration
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="integrationSite">AI Rag Integration</param>
        /// <param name="deleteIndexes">Indicated if indexes should be deleted</param>
        public void DeleteAIRagIntegration(string sessionId, IntegrationSite integrationSite, bool deleteIndexes)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);

                Logger.LogMessage("Begin UpdateAIRagIntegration", LogCategory.Debug);

                AclTypeCollection aclCollection = new AclTypeCollection { AclType.ManageAIIntegration };
                SessionValidator.Validate(ref sessionId, aclCollection, PermissionType.Execute);

                // Get settings
                RagConfigurationSettings aiRagConfigSettings = (RagConfigurationSettings)XmlConverter.ConvertFromXml(integrationSite.IntegrationSiteSettings.Find(item => item.Name.Equals("RagConfigurationSettings", StringComparison.OrdinalIgnoreCase)).Value, typeof(RagConfigurationSettings));

                // The RagConfigurationSettings entry is found by a case-insensitive name match and
                // deserialized from XML. If no such entry exists, Find yields null and reading
                // Value throws, which the catch handles.
                AIRagIntegrationSettings aiRagIntegrationSettings = new AIRagIntegrationSettings();
                // Only the identity, the ID (taken from the site name) and the configuration are
                // filled. These are what the index deletion receives.
                aiRagIntegrationSettings.Identity = integrationSite.Identity;
                aiRagIntegrationSettings.ID = integrationSite.Name;
                aiRagIntegrationSettings.RagConfigurationSettings = aiRagConfigSettings;

                // Delete any indexes
                if (deleteIndexes)
                {
                    // Index deletion here passes false, whereas the update path passes true.
                    RagStorageAccessorFactory.CreateRagStorageAccessor(aiRagIntegrationSettings.RagConfigurationSettings.AIRagStorageType).DeleteIndexes(aiRagIntegrationSettings, false);
                }

                // Delete from DB
                new AIWriter().DeleteAIRagIntegration(integrationSite.Identity);

                Logger.LogMessage("Finished UpdateAIRagIntegration", LogCategory.Debug);
            }
            catch (Exception ex)
            {
                LogAndThrowError("Error UpdateAIRagIntegration: ", ex);
            }
        }

        #endregion

        #region GenAI RAG Search
        /// <summary>
        /// Execute RAG search
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="settings">Search settings</param>
        /// <param name="queryText">Search text</param>
        /// <returns>RAG search results</returns>
        public RagSearchResult ExecuteRagSearch(string sessionId, RagSearchSettings settings, string queryText)
        {
            // This stays null until the search executor returns.
            RagSearchResult ragSearchResult = null;
            try
            {
                // Validation runs inside the try block, so argument failures are turned into
                // faults by the catch below.
                ArgumentValidator.ValidateForNotNull("RagSearchSettings", settings);
                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("AIRagConfigurationId", settings.AIRagConfigurationId);
                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("AzureAISearchIndex", settings.AzureAISearchIndex);

                Logger.LogMessage("Begin ExecuteRagSearch", LogCategory.Debug);
                // The session check allows AclType.All with Read. The artifact check on the
                // configuration below adds the Execute requirement.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                AIReader aiReader = new AIReader();
                AIRagIntegrationSettings ragSettings = aiReader.GetAIRagIntegration(new IntegrationSiteIdentity { Name = settings.AIRagConfigurationId });
                // Execute access is checked on the loaded configuration's Id under AccessType.AI.
                SessionValidator.ValidateArtifactAccess(resourceIdentity, AccessType.AI, PermissionType.Execute, ragSettings.Identity.Id, 0);

                // The executor is chosen by the configured search type and receives the stored
                // settings, the caller's search settings and the raw query text.
                ragSearchResult = RagSearchExecutorFactory.CreateRagSearchExecutor(ragSettings.RagConfigurationSettings.AIRagSearchType).ExecuteSearch(ragSettings, settings, queryText);

                // The LLM volume reported by the search is recorded in the prompt audit.
                AuditExecutor.AddAIExecutePromptAuditLog(resourceIdentity, Strings.GetString(StringName.AuditLogKBSearch), ragSettings.RagConfigurationSettings.DisplayName, ragSearchResult.UsedLLMVolume);

                Logger.LogMessage("Finished ExecuteRagSearch", LogCategory.Debug);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Exception ExecuteRagSearch", LogCategory.Debug);
                // Unlike the provider methods, this method throws the result of
                // LogUserExceptionAndProcessAsFault instead of calling LogAndThrowError.
                throw ExceptionHandler.LogUserExceptionAndProcessAsFault(ex);
            }

            return ragSearchResult;
        }
        #endregion


        #region GenAI RAG Search2
        /// <summary>
        /// Execute RAG search
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="input">Search input</param>
        /// <returns>RAG search results</returns>
        public RagSearchOutput ExecuteRagSearch2(string sessionId, RagSearchInput input)
        {
            // The output is created up front, and only its SearchResult is filled.
            RagSearchOutput output = new RagSearchOutput();
            try
            {
                ArgumentValidator.ValidateForNotNull("input", input);
                // A null Query is rejected here, so every later use of input.Query can rely on it
                // being set.
                ArgumentValidator.ValidateForNotNull("Query", input.Query);

                ArgumentValidator.ValidateForNotNull("Settings", input.Settings);

                // Update the query with the input variables
                if (input.InputVariables != null && input.InputVariables.Count > 0 && input.Query != null && input.Query.RuleInputs != null)
                {
                    // Input variables are applied to the rule inputs only when both are present
                    // and the variable list is non-empty.
                    input.Query.RuleInputs.UpdateFromVariables(input.InputVariables);
                }
                // QueryText is always overwritten from the rule, with ids replaced by their
                // values. Any QueryText set by the caller is discarded.
                input.QueryText = DotNetRuleFormatter.ReplaceIdWithValueInDotNetRuleText(input.Query, true);
                // When a response profile is used, a period is added if missing and the profile is
                // appended after a space. For example, "List open claims" becomes "List open
                // claims. " followed by the profile.
                if (input.UseResponseProfile && input.ResponseProfile != null)
                {
                    if (!input.QueryText.EndsWith("."))
                    {
                        input.QueryText += ".";
                    }
                    input.QueryText = input.QueryText + " " + input.ResponseProfile;
                }

                // The caller's JSON flag is copied into the search settings before they are handed
                // to ExecuteRagSearch.
                input.Settings.ReturnDocumentReferencesJson = input.ReturnSearchResultJson;

                // The search goes through ExecuteRagSearch, so the same validation, access checks
                // and audit apply. A null Settings is rejected above.
                output.SearchResult = ExecuteRagSearch(sessionId, input.Settings, input.QueryText);

            }
            catch (Exception ex)
            {
                // Exceptions that come out of the nested ExecuteRagSearch call are passed to
                // LogUserExceptionAndProcessAsFault again here.
                Logger.LogMessage("Exception ExecuteRagSearch", LogCategory.Debug);
                throw ExceptionHandler.LogUserExceptionAndProcessAsFault(ex);
            }
            return output;
        }
        #endregion

        #region GenAI RAG Delete Document

        /// <summary>
        /// Execute delete docs RAG activity
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="settings">Delete document(s) settings</param>
        public void ExecuteDeleteDocsRagActivity(string sessionId, DeleteDocsRagActivitySettings settings)
        {
            try
            {
                // The settings, the configuration id and the index name are all required before
                // the session is checked.
                ArgumentValidator.ValidateForNotNull("DeleteDocsRagActivitySettings", settings);
                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("AIRagConfigurationId", settings.AIRagConfigurationId);
                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("AzureAISearchIndex", settings.AzureAISearchIndex);

                Logger.LogMessage("Begin ExecuteDeleteDocsRagActivity", LogCategory.Debug);
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                AIReader aiReader = new AIReader();
                AIRagIntegrationSettings ragSettings = aiReader.GetAIRagIntegration(new IntegrationSiteIdentity { Name = settings.AIRagConfigurationId });
                // The index is validated against the configuration before any filter work.
                AzureRagCommon.ValidateAIRagIndex(ragSettings, settings.AzureAISearchIndex, true);

                // Validate the RAG filter
                if (settings.IndexFieldId != "NONE")
                {
                    // The literal "NONE" skips the filter validation entirely. Any other id is
                    // wrapped into a one-element filter collection so the shared field and value
                    // validators can check it.
                    RagFilterCollection ragFilters = new RagFilterCollection();
                    ragFilters.Add(new RagFilter { IndexFieldId = settings.IndexFieldId, IndexFieldValue = settings.IndexFieldValue });
                    AzureRagCommon.ValidateAIRagIndexFields(ragSettings, settings.AzureAISearchIndex, ragFilters, false);
                    AzureRagCommon.ValidateAIRagIndexFieldValues(ragSettings, settings.AzureAISearchIndex, ragFilters, false, false);
                    // Whatever value the filter holds after validation is copied back into the
                    // settings, so the delete uses that value.
                    settings.IndexFieldValue = ragFilters[0].IndexFieldValue;
                }

                // Delete docs and index
                RagStorageAccessorFactory.CreateRagStorageAccessor(ragSettings.RagConfigurationSettings.AIRagStorageType).ExecuteDeleteDocumentChunks(ragSettings, settings);
                // The completion message is logged only after the accessor chosen by storage type
                // has deleted the chunks.
                Logger.LogMessage("Finished ExecuteDeleteDocsRagActivity", LogCategory.Debug);
                // The value -1 is passed in the numeric audit slot, because no volume is counted
                // for a delete.
                AuditExecutor.AddAIExecutePromptAuditLog(resourceIdentity, Strings.GetString(StringName.AuditLogKBDocreferenceDelete), ragSettings.RagConfigurationSettings.DisplayName, -1);

                Logger.LogMessage("Finished AI Execute RAG Prompt -Delete from knowledge base AuditLog", LogCategory.Debug);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Exception ExecuteDeleteDocsRagActivity", LogCategory.Debug);
                throw ExceptionHandler.LogUserExceptionAndProcessAsFault(ex);
            }
        }
        #endregion

        #region GenAI Agent
        /// <summary>
        /// Get the Agent Input and Output variables assigned in a repository entry.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="aiProviderIdentity">The AI agent provider identity.</param>
        /// <returns>AIAgentInputOutputVariables</returns>
        public AIAgentInputOutputVariables GetAIAgentInputOutputVariables(string sessionId, AIProviderIdentity aiProviderIdentity)
        {
            // Defaults are set before the try block, so the locals exist even before the provider
            // is read.
            ProcessIdentity processIdentity = new ProcessIdentity();
            AIAgentInputOutputVariables aiAgentInputOutputVariables = new AIAgentInputOutputVariables();
            aiAgentInputOutputVariables.InitializationVariables = new VariableCollection();
            aiAgentInputOutputVariables.OutputVariables = new VariableCollection();

            try
            {
                AclTypeCollection aclCollection = new AclTypeCollection { AclType.ManageAIIntegration, AclType.DevelopProcess };
                // The same ACL pair as CheckProviderCompatibility is required with Execute
                // permission.
                SessionValidator.Validate(ref sessionId, aclCollection, PermissionType.Execute);

                AIProvider aiProvider = new AIReader().GetAIProvider(aiProviderIdentity);
                // The provider settings are read with an as-cast. A provider whose settings are
                // not agent settings gives null here, and the next line throws into the catch.
                processIdentity = (aiProvider.Settings as AIAgentProviderSettings).Process;
                // The version on the process identity taken from the provider settings is set to 0
                // before the process is read.
                processIdentity.Version = 0;

                Model.Processes.Process process = new ProcessReader().GetProcess(processIdentity, false);

                // Both results are built from the same full process variable set, combined once
                // with the initialization list and once with the output list from the process
                // data.
                aiAgentInputOutputVariables.InitializationVariables = GetVariableCollection(process.Variables, process.Data.InitializationVariables);
                aiAgentInputOutputVariables.OutputVariables = GetVariableCollection(process.Variables, process.Data.OutputVariables);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Exception GetAIAgentInputOutputVariables", LogCategory.Debug);
                throw ExceptionHandler.LogUserExceptionAndProcessAsFault(ex);
            }

            return aiAgentInputOutputVariables;
        }
        #endregion

    }
}
