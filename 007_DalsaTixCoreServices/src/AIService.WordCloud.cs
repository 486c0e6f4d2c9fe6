/*
 * Generates word clouds through a generative AI provider, manages MCP server records, and provides
 * helpers for RAG chunk cleanup, vectorized filter expansion and provider license and key
 * preparation. The public word cloud method validates the session and runs the private overload
 * against the named provider. On a usage-threshold error it retries once with a secondary
 * provider. The private overload turns the source into a prompt (and, for document ids, an image),
 * calls the provider's communicator and writes an audit entry. Each MCP method requires an
 * Administrator session with write permission before it hands off to AIWriter.
 */
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Integration.Factories;
using DalsaTix.Core.Integration.GenerativeAI;
using DalsaTix.Core.Integration.RagAI;
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.AI;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Integration.MCP;
using DalsaTix.Core.Model.Integration.RagAI;
using DalsaTix.Core.Model.Interfaces.Integration;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Users;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ServiceModel.Activation;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    public partial class AIService : DefaultServiceBehavior, IAIService
    {
        /// <summary>
        /// Removes chunks from RAG storage by reusing the index and configuration id of the
        /// add/update settings together with a single field id and value pair that selects the
        /// chunks to delete. The request goes to the storage accessor that matches the
        /// integration's storage type. Only these four properties are copied, so every other delete
        /// setting keeps its default.
        /// </summary>
        private void DeleteChunksOnError(AddUpdateDocsRagActivitySettings settings, AIRagIntegrationSettings aiRagIntegrationSettings, string indexFieldId, string indexFieldValue)
        {
            var deleteSetting = new DeleteDocsRagActivitySettings();
            deleteSetting.AzureAISearchIndex = settings.AzureAISearchIndex;
            deleteSetting.AIRagConfigurationId = settings.AIRagConfigurationId;
            deleteSetting.IndexFieldId = indexFieldId;
            deleteSetting.IndexFieldValue = indexFieldValue;
            var ragCommunicator = RagStorageAccessorFactory.CreateRagStorageAccessor(aiRagIntegrationSettings.RagConfigurationSettings.AIRagStorageType);
            ragCommunicator.ExecuteDeleteDocumentChunks(aiRagIntegrationSettings, deleteSetting);
        }

        /// <summary>
        /// For each filter whose field is marked Vectorized in the matching index, adds a companion
        /// filter on the same field id with "_VECTORS" appended, carrying the same value and
        /// enrichment settings. For example, a filter on a vectorized "Title" field gains a
        /// "Title_VECTORS" filter.
        /// </summary>
        private void PopulateVectorizedFields(AddUpdateDocsRagActivitySettings settings, AIRagIntegrationSettings aiRagIntegrationSettings)
        {
            // FirstOrDefault yields null when no index matches the configured name, in which case
            // no companion filters are added. The name comparison is exact and case-sensitive,
            // unlike the field-id comparison.
            var index = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.Indexes.FirstOrDefault(x => x.Name == settings.AzureAISearchIndex);
            // The companions are collected separately because appending inside the foreach would
            // change the collection that is being enumerated.
            RagFilterCollection filtersToBeAppended = new RagFilterCollection();
            foreach (RagFilter ragFilter in settings.RagFilters)
            {
                // Both ids are upper-cased with the invariant culture, so "title" matches "Title".
                // A filter whose IndexFieldId is null throws here when an index was found.
                var indexField = index?.IndexFields.FirstOrDefault(x => x.Id.ToUpperInvariant() == ragFilter.IndexFieldId.ToUpperInvariant());
                if (indexField is not null && indexField.Vectorized)
                {
                    filtersToBeAppended.Add(new RagFilter
                    {
                        IndexFieldId = $"{ragFilter.IndexFieldId}_VECTORS",
                        IndexFieldValue = ragFilter.IndexFieldValue,
                        EnrichmentSettings = ragFilter.EnrichmentSettings
                    });
                }
            }
            // The companions land after all the original filters. Nothing checks for existing
            // entries, so calling this twice on the same settings adds the companions again.
            settings.RagFilters.AddRange(filtersToBeAppended);
        }

        /// <summary>
        /// Populates the WordCloud AI service.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="inputs">The WordCloud prompt input.</param>
        /// <returns>The output.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "For logging")]
        public GenerativeAIOutput ExecuteWordCloudControlPrompt(string sessionId, WordCloudPromptInputs inputs)
        {
            // These checks run before the try, so a null inputs or an empty provider name throws
            // straight to the caller rather than through LogAndThrowError.
            ArgumentValidator.ValidateForNotNull("inputs", inputs);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("AIProviderName", inputs.AIProviderName);
            GenerativeAIOutput generativeAIOutput = null;
            // Declared outside the try so the catch block's retry can reuse the resource id that
            // the session validation filled in.
            ResourceIdentity resourceIdentity = new ResourceIdentity();

            try
            {
                Logger.LogMessage("Begin ExecuteWordCloudControlPrompt");

                var sessionUser = this.ValidateSession(sessionId);
                resourceIdentity.Id = sessionUser.ResourceId;

                AIProviderIdentity AIProviderIdentity = new AIProviderIdentity
                {
                    Name = inputs.AIProviderName,
                };

                generativeAIOutput = this.ExecuteWordCloudControlPrompt(AIProviderIdentity, inputs, resourceIdentity);

                Logger.LogMessage("Finished ExecuteWordCloudControlPrompt");
            }
            catch (Exception ex)
            {
                // Fallback is chosen by comparing the exception message text with the
                // usage-threshold error string. Any other message goes to LogAndThrowError.
                if (ex.Message == ErrorStrings.GetErrorString(ErrorCode.AIProviderUsageThreshold))
                {
                    generativeAIOutput = new();
                    string secondaryAIProvider = this.GetSecondaryAIProvider();

                    // With no secondary provider configured, the original threshold error is
                    // logged and rethrown.
                    if (!string.IsNullOrEmpty(secondaryAIProvider))
                    {
                        AIProviderIdentity AIProviderIdentity = new AIProviderIdentity
                        {
                            Name = secondaryAIProvider,
                        };

                        // The retry reuses the same inputs and resource identity. It sits outside
                        // any try, so its failures propagate without passing through
                        // LogAndThrowError.
                        generativeAIOutput = this.ExecuteWordCloudControlPrompt(AIProviderIdentity, inputs, resourceIdentity);
                        return generativeAIOutput;
                    }
                    else
                    {
                        this.LogAndThrowError("Error ExecuteWordCloudControlPrompt: ", ex);
                    }
                }
                else
                {
                    this.LogAndThrowError("Error ExecuteWordCloudControlPrompt: ", ex);
                }
            }

            return generativeAIOutput;
        }

        /// <summary>
        /// Loads the provider by identity, builds the prompt inputs, executes the prompt and audits
        /// the call. Both the primary and the fallback path of the public method share it.
        /// </summary>
        private GenerativeAIOutput ExecuteWordCloudControlPrompt(AIProviderIdentity providerIdentity, WordCloudPromptInputs inputs, ResourceIdentity resourceIdentity)
        {
            GenerativeAIOutput generativeAIOutput = null;
            var AIReader = new AIReader();
            AIProvider aIProvider = AIReader.GetAIProvider(providerIdentity);
            string documentImage = null;
            string fullNarrationResponse = null;
            DocumentFileType inputDocumentType = DocumentFileType.Unknown;
            string inputPrompt = string.Empty;

            // For a document id, GetDocumentOrNarration resolves the document into an image and
            // prompt text. It is called with the flag false, a null narration and an Unknown file
            // type. For any other format the source string itself becomes the prompt and no image
            // is sent.
            if (inputs.SourceFormat == WordCloudSourceFormat.DocumentId)
            {
                // Inside this branch the condition is already true, so this always yields
                // DocumentId.
                AISourceFormatType documentSourceFormat = inputs.SourceFormat == WordCloudSourceFormat.DocumentId ? AISourceFormatType.DocumentId : AISourceFormatType.Unknown;
                Logger.LogMessage("Before GetDocumentOrNarration");
                (documentImage, inputPrompt, generativeAIOutput) = this.GetDocumentOrNarration(
                    inputs.DocumentSource,
                    documentSourceFormat,
                    false,
                    fullNarrationResponse,
                    inputDocumentType
                    );
                Logger.LogMessage("After GetDocumentOrNarration");
            }
            else
            {
                inputPrompt = inputs.DocumentSource;
            }

            // The communicator is chosen by the provider type, and the token limit it reports for
            // the provider settings is forwarded in the request body.
            var providerCommunicator = AICommunicatorFactory.CreateAICommunicator(aIProvider.Summary.AIProviderType);
            OpenAIMappedItem mappedItem = new();
            int tokenLimit = providerCommunicator.GetTokenLimit(aIProvider.Settings);
            // UseWordCloud is always set. Font, colour and size limits pass through from the
            // caller unchanged.
            WordCloudInputs wordCloudInputs = new()
            {
                UseWordCloud = true,
                WordCloudSourceFormat = inputs.SourceFormat,
                FontBaseColour = inputs.FontBaseColour,
                Font = inputs.Font,
                MaxFontSize = inputs.MaxFontSize,
                MinFontSize = inputs.MinFontSize
            };
            // The temperature is fixed at 0.5 and no conversation history or dashboard prompts are
            // sent, so each call stands alone. DocumentId is set to DocumentSource even when the
            // source is raw text.
            ExecutePromptInputs executePromptInputs = new()
            {
                AIProvider = aIProvider,
                GetBodyInputs = new()
                {
                    InputPrompt = inputPrompt,
                    ConversationHistory = null,
                    DashboardPrompts = null,
                    Temperature = 0.5,
                    ImageBase64String = documentImage,
                    TokenLimit = tokenLimit,
                    WordCloudInputs = wordCloudInputs,
                    DocumentId = inputs.DocumentSource,
                    MappedItem = mappedItem
                }
            };
            // Replaces any output returned by GetDocumentOrNarration, so only the provider's
            // result is returned.
            generativeAIOutput = providerCommunicator.ExecutePrompt(executePromptInputs);
            // The audit entry records the name of the provider actually used, so a call served by
            // the secondary provider is audited under that provider's name. UsedTokens is read
            // without a null check on the communicator's result.
            AuditExecutor.AddWordCloudExecutePromptAuditLog(resourceIdentity, Strings.GetString(StringName.AddWordCloudExecutePromptLog), providerIdentity.Name, generativeAIOutput.UsedTokens);

            return generativeAIOutput;
        }


        /// <summary>
        /// Adds an MCP server.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="mcpServer">The mcp server to add.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught")]
        public void AddMCPServer(string sessionId, MCPServer mcpServer)
        {
            try
            {
                // Unlike the word cloud entry point, this check is inside the try, so a null
                // server is also reported through LogAndThrowError.
                ArgumentValidator.ValidateForNotNull("mcpServer", mcpServer);
                Logger.LogMessage("Begin AddMCPServer");

                // Only Administrator sessions with write permission pass. The session id is passed
                // by ref and may be replaced by the validator.
                var superAccess = new AclTypeCollection() { AclType.Administrator };
                SessionValidator.Validate(ref sessionId, superAccess, PermissionType.Write, false, false, true);

                new AIWriter().AddMCPServer(mcpServer);
                Logger.LogMessage("Finished AddMCPServer");
            }
            catch (Exception ex)
            {
                this.LogAndThrowError("Error AddMCPServer: ", ex);
            }
        }

        /// <summary>
        /// Updates an MCP server.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="mcpServer">The mcp server to update.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught")]
        public void UpdateMCPServer(string sessionId, MCPServer mcpServer)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("mcpServer", mcpServer);
                Logger.LogMessage("Begin UpdateMCPServer");

                var superAccess = new AclTypeCollection() { AclType.Administrator };
                // The identity returned by validation is stamped as LastModifiedResource before
                // the update is written. AddMCPServer sets no such value.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, superAccess, PermissionType.Write, false, false, true);
                mcpServer.LastModifiedResource = resourceIdentity;

                new AIWriter().UpdateMCPServer(mcpServer);
                Logger.LogMessage("Finished UpdateMCPServer");
            }
            catch (Exception ex)
            {
                this.LogAndThrowError("Error UpdateMCPServer: ", ex);
            }
        }

        /// <summary>
        /// Deletes an MCP server.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="integrationSiteIdentity">The identity of the mcp server to delete.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught")]
        public void DeleteMCPServer(string sessionId, IntegrationSiteIdentity integrationSiteIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);
                Logger.LogMessage("Begin DeleteMCPServer");

                var superAccess = new AclTypeCollection() { AclType.Administrator };
                // Same Administrator write check as add and update. The returned identity is not
                // used.
                SessionValidator.Validate(ref sessionId, superAccess, PermissionType.Write, false, false, true);

                new AIWriter().DeleteMCPServer(integrationSiteIdentity);
                Logger.LogMessage("Finished DeleteMCPServer");
            }
            catch (Exception ex)
            {
                this.LogAndThrowError("Error DeleteMCPServer: ", ex);
            }
        }

        /// <summary>
        /// Runs two independent steps. AIEngine providers must pass the LLM license check.
        /// Providers that are neither custom nor AIEngine have their API key and access token
        /// decrypted and written back into their settings, and then receive an OAuth access token
        /// when an OAuth server is configured. A null provider is left untouched.
        /// </summary>
        private void CheckLLMLicenseAndUpdateStandardAccessTokens(AIProvider aiProvider)
        {
            // check license
            if (aiProvider is not null && aiProvider.Summary.AIProviderType == AIProviderType.AIEngine)
            {
                ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
                productLicenseHelper.CheckForLLMLicense();
            }

            // update AIProviderSettings StandardAccessTokens
            if (aiProvider is not null && !(Enums.IsCustomProvider(aiProvider.Summary.AIProviderType) || aiProvider.Summary.AIProviderType == AIProviderType.AIEngine))
            {
                string newApiKey = null;
                string newAccessToken = null;

                // The provider's id and settings are passed in, and the decrypted key and token
                // come back through the ref parameters. The next line stores them in the settings.
                AIProviderKeys.DecryptAIProviderApiKeys(aiProvider.Summary.Identity.Id, aiProvider.Settings, ref newApiKey, ref newAccessToken);
                aiProvider.Settings.UpdateAIProviderApiKeys(newApiKey, newAccessToken);

                // When no OAuth server is returned, StandardModelAccessToken keeps whatever value
                // it already had.
                if (aiProvider.GetOAuthServer(false) is not null)
                {
                    aiProvider.StandardModelAccessToken = AICommunicatorUtility.GetOAuthServerAccessToken(aiProvider.GetOAuthServer(false));
                }
            }
        }
    }
}
