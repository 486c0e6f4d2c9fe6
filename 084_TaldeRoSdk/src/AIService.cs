using DalsaTix.Common.Utilities;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Integration.GenerativeAI;
using Agility.Sdk.Model.Integration.MCP;
using Agility.Sdk.Model.Integration.RagAI;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Lookups;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.QuickApps;
using Agility.Sdk.Model.Server;
using System;
using System.Security;
using System.Security.Permissions;
using System.ServiceModel.Channels;

namespace TaldeRo.Sdk
{
    /// <summary>
    /// Client wrapper over the remote AI service. Every public method follows one pattern: assert
    /// full trust, build a channel factory from the stored binding, make one call on a fresh
    /// channel, dispose the factory, then revert the assert. Keep new members to this shape so that
    /// no call runs outside the assert/revert pair.
    /// </summary>
    public class AIService
    {
        /// <summary>
        /// Set only by the second constructor and never changed afterwards, so each instance talks
        /// over one binding for its whole life. With the parameterless constructor it stays null,
        /// and that null is passed to the factory helper as is.
        /// </summary>
        private Binding binding;

        /// <summary>
        /// Parameterless form. The binding field is left null, so how a channel is configured is
        /// left to the factory helper.
        /// </summary>
        public AIService()
        {
            // Called before any channel can be created, so the protocol setting is already in
            // place for the first remote call made through this instance.
            WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// The caller owns the binding. It is stored by reference and reused for every factory this
        /// instance creates, so changing it later affects later calls.
        /// </summary>
        public AIService(Binding binding)
        {
            // Runs for the same reason as in the parameterless constructor; both paths must set
            // the protocol before the first call.
            WcfUtilities.SetSecurityProtocol();
            this.binding = binding;
        }

        /// <summary>
        /// SecuritySafeCritical lets partially trusted callers reach this method, which then
        /// elevates through the assert below. That is why every method carries the attribute
        /// together with the try/finally pair.
        /// </summary>
        [SecuritySafeCritical]
        public AIProviderIdentity AddAIProvider(string sessionId, AIProvider provider)
        {
            // The try opens before Assert so the finally, and with it RevertAssert, runs even if
            // the assert or anything after it throws. If the assert moved outside the try, an
            // exception could leave the elevated state in this frame.
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                // The assert covers only this method's stack frame and the calls made from it.
                // Demands made while creating or using the channel stop here instead of walking up
                // to the less trusted caller.
                permissions.Assert();

                // A new factory is built for every call and disposed at the end of the using
                // block, so no channel or factory is shared between calls or threads. Each call
                // therefore pays the full cost of building the factory.
                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    // The return value is read before the using block disposes the factory, and
                    // disposal happens before the finally reverts the assert. Disposal therefore
                    // still runs with full trust.
                    return factory.CreateChannel().AddAIProvider(sessionId, provider);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Same pattern as AddAIProvider, but nothing is returned; any failure reaches the caller
        /// only as an exception.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateAIProvider(string sessionId, AIProvider provider)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    factory.CreateChannel().UpdateAIProvider(sessionId, provider);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Deletion takes only the identity, not the full provider object.
        /// </summary>
        [SecuritySafeCritical]
        public void DeleteAIProvider(string sessionId, AIProviderIdentity providerIdentity)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    factory.CreateChannel().DeleteAIProvider(sessionId, providerIdentity);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Returns what the service sends back for the given identity. This wrapper does not check
        /// or change the result.
        /// </summary>
        [SecuritySafeCritical]
        public AIProvider GetAIProvider(string sessionId, AIProviderIdentity providerIdentity)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetAIProvider(sessionId, providerIdentity);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// These three lookups take no identity and leave the choice of provider to the service.
        /// The wrapper only forwards the session.
        /// </summary>
        [SecuritySafeCritical]
        public AIProvider GetAIProviderForCoPilot(string sessionId)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetAIProviderForCoPilot(sessionId);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public AIProvider GetAIProviderForExtraction(string sessionId)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetAIProviderForExtraction(sessionId);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public AIProvider GetAIProviderForClassification(string sessionId)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetAIProviderForClassification(sessionId);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// The filter is passed through untouched. Whether a null filter is accepted is up to the
        /// service.
        /// </summary>
        [SecuritySafeCritical]
        public AIProviderSummaryCollection GetAIProviders(string sessionId, AIProviderFilter filter)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetAIProviders(sessionId, filter);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Starts work on the service and returns at once with a task identity. Pass that identity
        /// to the GetGenerated methods below to fetch the result. Nothing here waits or polls.
        /// </summary>
        [SecuritySafeCritical]
        public WorkerTaskIdentity GenerateItemAsync(string sessionId, StringCollection inputPrompts, short aiGroupingType)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GenerateItemAsync(sessionId, inputPrompts, aiGroupingType);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Like GenerateItemAsync, but also sends the existing item as a JSON string. The string is
        /// forwarded without being parsed or validated here.
        /// </summary>
        [SecuritySafeCritical]
        public WorkerTaskIdentity RegenerateItemAsync(string sessionId, string existingItemJson, StringCollection inputPrompts, short aiGroupingType)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().RegenerateItemAsync(sessionId, existingItemJson, inputPrompts, aiGroupingType);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Returns a summary of the saved workflow rather than the full process.
        /// </summary>
        [SecuritySafeCritical]
        public QuickAppSummary SaveAsQuickWorkflow(string sessionId, Process process)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().SaveAsQuickWorkflow(sessionId, process);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public SavedForm SaveForm(string sessionId, Form form)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().SaveForm(sessionId, form);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// The save options go to the service unchanged. Any defaults for them are applied
        /// remotely, not here.
        /// </summary>
        [SecuritySafeCritical]
        public SavedProcess SaveProcess(string sessionId, Process process, AIProcessSaveOptions aiProcessSaveOptions)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().SaveProcess(sessionId, process, aiProcessSaveOptions);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Expects an identity returned by one of the async generate calls. Each call opens its own
        /// channel, so callers that poll simply call this again.
        /// </summary>
        [SecuritySafeCritical]
        public GeneratedProcess GetGeneratedProcess(string sessionId, WorkerTaskIdentity workerTaskIdentity)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetGeneratedProcess(sessionId, workerTaskIdentity);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public GeneratedForm GetGeneratedForm(string sessionId, WorkerTaskIdentity workerTaskIdentity)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetGeneratedForm(sessionId, workerTaskIdentity);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Runs the prompt in a single call. The result comes back directly, with no task identity
        /// to follow up on.
        /// </summary>
        [SecuritySafeCritical]
        public GenerativeAIOutput ExecuteGenerativeAIPrompt(string sessionId, GenerativeAIPromptInputs inputs)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().ExecuteGenerativeAIPrompt(sessionId, inputs);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Chat form of the prompt call; it returns the same output type as
        /// ExecuteGenerativeAIPrompt.
        /// </summary>
        [SecuritySafeCritical]
        public GenerativeAIOutput ExecuteGenerativeAIChatPrompt(string sessionId, GenerativeAIChatPromptInputs inputs)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().ExecuteGenerativeAIChatPrompt(sessionId, inputs);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public GeneratedDataModel GetGeneratedDataModel(string sessionId, WorkerTaskIdentity workerTaskIdentity)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetGeneratedDataModel(sessionId, workerTaskIdentity);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public GeneratedLookup GetGeneratedLookup(string sessionId, WorkerTaskIdentity workerTaskIdentity)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetGeneratedLookup(sessionId, workerTaskIdentity);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// The release flag is forwarded unchanged; its meaning is defined by the service.
        /// </summary>
        [SecuritySafeCritical]
        public DataModelIdentity SaveDataModel(string sessionId, DataModel dataModel, bool release)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().SaveDataModel(sessionId, dataModel, release);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Fetched with a task identity, the same way as the other generated results.
        /// </summary>
        [SecuritySafeCritical]
        public TranslatedStrings GetTranslatedStrings(string sessionId, WorkerTaskIdentity workerTaskIdentity)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetTranslatedStrings(sessionId, workerTaskIdentity);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Returns a task identity instead of a result, so the compatibility outcome has to be
        /// fetched later using that identity.
        /// </summary>
        [SecuritySafeCritical]
        public WorkerTaskIdentity CheckProviderCompatibility(string sessionId, AIProvider provider)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().CheckProviderCompatibility(sessionId, provider);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public void SaveLookup(string sessionId, Lookup lookup)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    factory.CreateChannel().SaveLookup(sessionId, lookup);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Save and Update take the same settings type. Which of the two to use is decided by the
        /// caller, not by this wrapper.
        /// </summary>
        [SecuritySafeCritical]
        public void SaveAIRagIntegration(string sessionId, AIRagIntegrationSettings aiRagIntegrationSettings)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    factory.CreateChannel().SaveAIRagIntegration(sessionId, aiRagIntegrationSettings);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public AIRagIntegrationSettings GetAIRagIntegration(string sessionId, IntegrationSiteIdentity integrationSiteIdentity)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetAIRagIntegration(sessionId, integrationSiteIdentity);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public void UpdateAIRagIntegration(string sessionId, AIRagIntegrationSettings aiRagIntegrationSettings)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    factory.CreateChannel().UpdateAIRagIntegration(sessionId, aiRagIntegrationSettings);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Takes the full integration site rather than its identity. The deleteIndexes flag is
        /// forwarded unchanged.
        /// </summary>
        [SecuritySafeCritical]
        public void DeleteAIRagIntegration(string sessionId, IntegrationSite integrationSite, Boolean deleteIndexes)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    factory.CreateChannel().DeleteAIRagIntegration(sessionId, integrationSite, deleteIndexes);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Older search form that takes settings plus the query text. ExecuteRagSearch2 takes one
        /// input object and returns a different output type. Both stay public, and each opens its
        /// own channel.
        /// </summary>
        [SecuritySafeCritical]
        public RagSearchResult ExecuteRagSearch(string sessionId, RagSearchSettings settings, string queryText)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().ExecuteRagSearch(sessionId, settings, queryText);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public void ExecuteDeleteDocsRagActivity(string sessionId, DeleteDocsRagActivitySettings settings)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    factory.CreateChannel().ExecuteDeleteDocsRagActivity(sessionId, settings);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public GeneratedDecisionTable GetGeneratedDecisionTable(string sessionId, WorkerTaskIdentity workerTaskIdentity)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetGeneratedDecisionTable(sessionId, workerTaskIdentity);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Returns a plain string from the service. This wrapper gives it no meaning of its own.
        /// </summary>
        [SecuritySafeCritical]
        public string ExecuteAddUpdateDocsRagActivity(string sessionId, AddUpdateDocsRagActivitySettings settings)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().ExecuteAddUpdateDocsRagActivity(sessionId, settings);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// See ExecuteRagSearch. The two search methods are separate remote operations, and neither
        /// calls the other.
        /// </summary>
        [SecuritySafeCritical]
        public RagSearchOutput ExecuteRagSearch2(string sessionId, RagSearchInput input)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().ExecuteRagSearch2(sessionId, input);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public GenerativeAIOutput ExecuteWordCloudControlPrompt(string sessionId, WordCloudPromptInputs inputs)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().ExecuteWordCloudControlPrompt(sessionId, inputs);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Add and Update take the whole server object, while Delete takes only the integration
        /// site identity.
        /// </summary>
        [SecuritySafeCritical]
        public void AddMCPServer(string sessionId, MCPServer mcpServer)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    factory.CreateChannel().AddMCPServer(sessionId, mcpServer);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public void UpdateMCPServer(string sessionId, MCPServer mcpServer)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    factory.CreateChannel().UpdateMCPServer(sessionId, mcpServer);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public void DeleteMCPServer(string sessionId, IntegrationSiteIdentity integrationSiteIdentity)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    factory.CreateChannel().DeleteMCPServer(sessionId, integrationSiteIdentity);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Fetches a result through an inputs object instead of a task identity. The fields needed
        /// to find the result are defined by that type.
        /// </summary>
        [SecuritySafeCritical]
        public GenerativeAIOutput GetGenerativeAIResult(string sessionId, GenerativeAIResultInputs generativeAIResultInputs)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetGenerativeAIResult(sessionId, generativeAIResultInputs);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the same result type as ExecuteRagSearch, so callers can treat results from
        /// either path the same way.
        /// </summary>
        [SecuritySafeCritical]
        public RagSearchResult GetKBSearchResult(string sessionId, KBSearchResultInputs kbSearchResultInputs)
        {
            try
            {
                // Assert full trust mode for this scope.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Assert();

                using (var factory = SdkServicesCommunicator.CreateSdkAIServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetKBSearchResult(sessionId, kbSearchResultInputs);
                }
            }
            finally
            {
                // Revert the full trust mode back to what it was before this scope.
                PermissionSet.RevertAssert();
            }
        }
    }
}
