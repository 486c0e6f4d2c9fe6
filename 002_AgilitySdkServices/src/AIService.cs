/*
 * Exposes the SDK's AI operations as a WCF service by passing each call on to a core AI service.
 * Most methods follow the same steps: they validate the arguments, open a new core channel
 * factory, turn SDK model arguments into core model objects with ConvertToCoreModel, call the
 * matching operation on the channel, and copy the core reply into a new SDK object with
 * ConvertFromCoreModel. The methods keep no shared state. The only context they carry is the
 * session identifier, which each method passes on unchanged. Several operations return a
 * WorkerTaskIdentity, and other methods take one to read a task's results or to cancel it. Each
 * method catches exceptions inside its try block, hands them to
 * ExceptionHandler.ProcessExceptionAsFault, and throws the exception that call returns.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Integration.GenerativeAI;
using Agility.Sdk.Model.QuickApps;
using Agility.Sdk.Model.Server;
using DalsaTix.Common.ErrorHandling;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Lookups;
using Agility.Sdk.Model.BusinessRules;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.Integration.RagAI;
using Agility.Sdk.Model.Integration.MCP;
using Agility.Sdk.Model.Integration;
using Newtonsoft.Json;
using StringCollection = Agility.Sdk.Model.Server.StringCollection;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// Represents a service that implements the IAIService contract.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SuppressMessage("Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Reason for suppression")]
    public class AIService : DefaultSdkServiceBehavior, Sdk.Model.Interfaces.Services.IAIService
    {
        #region IAIService Members

        /// <summary>
        /// Adds the AI provider.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="provider">The AI provider.</param>
        /// <returns>An AIProviderIdentity.</returns>
        public AIProviderIdentity AddAIProvider(string sessionId, AIProvider provider)
        {
            // result starts as null and is replaced only when the core returns an identity, so a
            // null reply from the core reaches the caller as null rather than as an empty identity
            // object.
            AIProviderIdentity result = null;
            // The try block covers the argument check as well as the remote call, so a validation
            // failure goes through the same exception handler as a failure inside the core
            // service.
            try
            {
                // This check runs before any channel factory is created, so a null provider never
                // opens a connection to the core service.
                ArgumentValidator.ValidateForNotNull("provider", provider);
                // A new factory is built on every call and disposed when the using block ends,
                // even if the core call throws. No factory or channel is kept between calls or
                // shared between methods.
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    // The channel's contract works on DalsaTix.Core.Model types. That is why each
                    // argument is converted before the call and each reply is converted back after
                    // it.
                    IAIService channel = channelFactory.CreateChannel();
                    // The conversion runs inside the using block, so if converting the provider
                    // throws, the factory is still disposed before the catch block handles the
                    // exception.
                    DalsaTix.Core.Model.Integration.GenerativeAI.AIProvider aiProvider = provider.ConvertToCoreModel();
                    DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderIdentity aiProviderIdentity = channel.AddAIProvider(sessionId, aiProvider);
                    if (aiProviderIdentity != null)
                    {
                        // ConvertFromCoreModel is an instance method that fills an existing SDK
                        // object, so the target must be constructed before the core values can be
                        // copied into it.
                        result = new AIProviderIdentity();
                        result.ConvertFromCoreModel(aiProviderIdentity);
                    }
                    // Returning from inside the using block still disposes the factory before the
                    // value reaches the caller.
                    return result;
                }
            }
            catch (Exception ex)
            {
                // ProcessExceptionAsFault returns the exception to raise, and this throw ends the
                // method, so a failed call never returns a value.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

     
        /// <summary>
        /// Updates the AI provider.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="provider">The AI provider.</param>
        public void UpdateAIProvider(string sessionId, AIProvider provider)
        {
            try
            {
                // The same null check as AddAIProvider, done before the channel is opened, so a
                // missing provider never reaches the core.
                ArgumentValidator.ValidateForNotNull("provider", provider);
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    IAIService channel = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Integration.GenerativeAI.AIProvider aiProvider = provider.ConvertToCoreModel();
                    // The whole converted provider is sent, and nothing comes back. The caller
                    // learns that the update succeeded only because no exception was thrown.
                    channel.UpdateAIProvider(sessionId, aiProvider);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes the AI provider.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="providerIdentity">The AI provider identity.</param>
        public void DeleteAIProvider(string sessionId, AIProviderIdentity providerIdentity)
        {
            try
            {
                // Only the identity is needed for a delete, so the caller does not have to load
                // the full provider first.
                ArgumentValidator.ValidateForNotNull("providerIdentity", providerIdentity);
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    IAIService channel = channelFactory.CreateChannel();
                    // The SDK identity is converted to the core GenerativeAI identity type, the
                    // same conversion GetAIProvider performs before its lookup.
                    DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderIdentity aiProviderIdentity = providerIdentity.ConvertToCoreModel();
                    channel.DeleteAIProvider(sessionId, aiProviderIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Cancels generate request.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="workerTaskIdentity">The worker task identifier.</param>
        public void CancelGenerateItem(string sessionId, WorkerTaskIdentity workerTaskIdentity)
        {
            try
            {
                // A WorkerTaskIdentity of the kind returned by GenerateItemAsync,
                // RegenerateItemAsync or CheckProviderCompatibility is expected. Only null is
                // rejected here: unlike the GetGenerated methods, the Id is not checked for
                // emptiness.
                ArgumentValidator.ValidateForNotNull("workerTaskIdentity", workerTaskIdentity);
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    IAIService channel = channelFactory.CreateChannel();

                    // Convert the new model object to the core model
                    DalsaTix.Core.Model.Server.WorkerTaskIdentity coreWorkerTaskIdentity = workerTaskIdentity.ConvertToCoreModel();

                    // The core operation returns nothing, so this method does not report whether
                    // the task was still running when the cancel arrived.
                    channel.CancelGenerateItem(sessionId, coreWorkerTaskIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        /// <summary>
        /// Gets the AI provider.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="providerIdentity">The AI provider identity.</param>
        /// <returns>An AIProvider.</returns>
        public AIProvider GetAIProvider(string sessionId, AIProviderIdentity providerIdentity)
        {
            // As in AddAIProvider, result stays null unless the core returns a provider, so
            // callers must expect a null return without any exception being thrown.
            AIProvider result = null;
            try
            {
                // Checked before conversion, because ConvertToCoreModel is called on
                // providerIdentity and would otherwise be invoked on a null reference.
                ArgumentValidator.ValidateForNotNull("providerIdentity", providerIdentity);
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    IAIService channel = channelFactory.CreateChannel();
                    // providerId holds the converted core identity object, not a raw id value.
                    DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderIdentity providerId = providerIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Integration.GenerativeAI.AIProvider aiProvider = channel.GetAIProvider(sessionId, providerId);
                    // This null check is what lets a missing provider come back as null. Without
                    // it, ConvertFromCoreModel would receive a null core object.
                    if (aiProvider != null)
                    {
                        result = new AIProvider();
                        result.ConvertFromCoreModel(aiProvider);
                    }
                    return result;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the AI provider for CoPilot.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>An AIProvider.</returns>
        public AIProvider GetAIProviderForCoPilot(string sessionId)
        {
            // The method takes no argument besides the session, so the core alone decides which
            // provider is returned for CoPilot. When the core supplies none, the result stays
            // null.
            AIProvider result = null;
            try
            {
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    IAIService channel = channelFactory.CreateChannel();
                    // The session identifier is the only input the core receives for this lookup.
                    DalsaTix.Core.Model.Integration.GenerativeAI.AIProvider aiProvider = channel.GetAIProviderForCoPilot(sessionId);
                    if (aiProvider != null)
                    {
                        result = new AIProvider();
                        result.ConvertFromCoreModel(aiProvider);
                    }
                    return result;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the AI provider for extraction.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>An AIProvider.</returns>
        public AIProvider GetAIProviderForExtraction(string sessionId)
        {
            // The same flow as GetAIProviderForCoPilot, but the core is asked for the extraction
            // provider. A null reply is returned as null.
            AIProvider result = null;
            try
            {
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    IAIService channel = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Integration.GenerativeAI.AIProvider aiProvider = channel.GetAIProviderForExtraction(sessionId);
                    if (aiProvider != null)
                    {
                        result = new AIProvider();
                        result.ConvertFromCoreModel(aiProvider);
                    }
                    return result;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        /// <summary>
        /// Gets the AI provider for classification.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>An AIProvider.</returns>
        public AIProvider GetAIProviderForClassification(string sessionId)
        {
            // The same flow as the CoPilot and extraction lookups, but the core is asked for the
            // classification provider. When the core has none, the result stays null.
            AIProvider result = null;
            try
            {
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    IAIService channel = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Integration.GenerativeAI.AIProvider aiProvider = channel.GetAIProviderForClassification(sessionId);
                    if (aiProvider != null)
                    {
                        result = new AIProvider();
                        result.ConvertFromCoreModel(aiProvider);
                    }
                    return result;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the AI providers.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>An AIProviderSummaryCollection.</returns>
        public AIProviderSummaryCollection GetAIProviders(string sessionId, AIProviderFilter filter)
        {
            // result is created before the call, so callers always receive a collection. If the
            // core returns null, the collection stays empty instead of becoming null.
            AIProviderSummaryCollection result = new AIProviderSummaryCollection();
            try
            {
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    IAIService channel = channelFactory.CreateChannel();
                    // A null filter is allowed and is sent to the core as a null core filter. No
                    // default filter is built in this layer.
                    DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderFilter coreFilter = null;
                    if (filter != null)
                    {
                        coreFilter = filter.ConvertToCoreModel();
                    }
                    DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSummaryCollection  aiProviders = channel.GetAIProviders(sessionId, coreFilter);
                    // Skipping the conversion on a null reply is what keeps the empty collection
                    // built above as the result.
                    if (aiProviders != null)
                    {
                        // ConvertFromCoreModel fills the collection created at the top of the
                        // method, so with a non-null reply the returned object holds the converted
                        // summaries.
                        result.ConvertFromCoreModel(aiProviders);
                    }
                    return result;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        /// <summary>
        /// Generates the item.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="inputPrompts">The input prompt.</param>
        public WorkerTaskIdentity GenerateItemAsync(string sessionId, StringCollection inputPrompts, short aiGroupingType)
        {
            // Starts a generation in the core and returns the WorkerTaskIdentity the core issues
            // for it. The generated item is read later through one of the GetGenerated methods,
            // using that identity.
            try
            {
                // Validated before the channel is opened, so a rejected prompt list never reaches
                // the core.
                ArgumentValidator.ValidateListForNotNullOrEmpty("inputPrompts", inputPrompts);
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    IAIService channel = channelFactory.CreateChannel();
                    // The SDK StringCollection (the alias at the top of the file) is copied item
                    // by item into a new core StringCollection, keeping the prompt order.
                    // RegenerateItemAsync does the same step with ConvertToCoreModel instead.
                    var prompts = new DalsaTix.Core.Model.StringCollection();
                    inputPrompts.ForEach(p => prompts.Add(p));
                    // A C# enum cast does not check that the value is a defined member, so the
                    // short reaches the core as given. For example, 3 becomes (AIGrouping)3
                    // whether or not such a member exists.
                    DalsaTix.Core.Model.Enumerations.AIGrouping promptGroupingType = (DalsaTix.Core.Model.Enumerations.AIGrouping)aiGroupingType;
                    // string.Empty fills the existing-item position, where RegenerateItemAsync
                    // passes the caller's JSON. Both methods use this same core operation.
                    DalsaTix.Core.Model.Server.WorkerTaskIdentity coreWorkerTaskIdentity = channel.GenerateItemAsync(sessionId, string.Empty, prompts, promptGroupingType);
                    WorkerTaskIdentity workerTaskIdentity = new WorkerTaskIdentity();
                    // The reply is converted without a null check, unlike in the provider getters.
                    // When no exception occurs, a new identity object is always returned.
                    workerTaskIdentity.ConvertFromCoreModel(coreWorkerTaskIdentity);
                    return workerTaskIdentity;
                }
            }
            catch (Exception ex)
            {
                // Validation failures are raised inside the try block, so they also reach the
                // caller through ProcessExceptionAsFault.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Regenerates the item.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="existingItemJson">Json of the existing item that needs to be changed.</param>
        /// <param name="inputPrompts">The input prompt.</param>
        public WorkerTaskIdentity RegenerateItemAsync(string sessionId, string existingItemJson, StringCollection inputPrompts, short aiGroupingType)
        {
            try
            {
                // Both the prompts and the existing item are validated before the channel is
                // opened. The JSON is not parsed in this layer and is sent to the core as text.
                ArgumentValidator.ValidateListForNotNullOrEmpty("inputPrompts", inputPrompts);
                ArgumentValidator.ValidateListForNotNullOrEmpty("existingItemJson", existingItemJson);
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    IAIService channel = channelFactory.CreateChannel();
                    // ConvertToCoreModel builds the core prompt collection here, where
                    // GenerateItemAsync copies the items by hand into a new core collection.
                    var prompts = inputPrompts.ConvertToCoreModel();
                    DalsaTix.Core.Model.Enumerations.AIGrouping promptGroupingType = (DalsaTix.Core.Model.Enumerations.AIGrouping)aiGroupingType;
                    // This calls the same core GenerateItemAsync used by GenerateItemAsync above.
                    // What differs is the existing item's JSON in place of an empty string.
                    DalsaTix.Core.Model.Server.WorkerTaskIdentity coreWorkerTaskIdentity = channel.GenerateItemAsync(sessionId, existingItemJson, prompts, promptGroupingType);
                    WorkerTaskIdentity workerTaskIdentity = new WorkerTaskIdentity();
                    // As in GenerateItemAsync, the core identity is converted without a null check
                    // and returned as a new SDK object.
                    workerTaskIdentity.ConvertFromCoreModel(coreWorkerTaskIdentity);
                    return workerTaskIdentity;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the generated process.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="workerTaskIdentity">The worker task identity.</param>
        public GeneratedProcess GetGeneratedProcess(string sessionId, WorkerTaskIdentity workerTaskIdentity)
        {
            // Returns the generated process the core holds for the given worker task, converted
            // into an SDK GeneratedProcess.
            try
            {
                ArgumentValidator.ValidateForNotNull("workerTaskIdentity", workerTaskIdentity);
                // The Id is validated as well as the identity object. The same pair of checks
                // guards GetGeneratedDecisionTable, GetGeneratedForm, GetGeneratedDataModel and
                // GetGeneratedLookup, but not CancelGenerateItem or GetTranslatedStrings.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", workerTaskIdentity.Id);
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    IAIService channel = channelFactory.CreateChannel();
                    var coreWorkerTaskIdentity = workerTaskIdentity.ConvertToCoreModel();
                    // The core reply goes to ConvertFromCoreModel without a null check, and a new
                    // GeneratedProcess is returned whenever no exception occurs.
                    var coreGeneratedProcess = channel.GetGeneratedProcess(sessionId, coreWorkerTaskIdentity);
                    var generatedProcess = new GeneratedProcess();
                    generatedProcess.ConvertFromCoreModel(coreGeneratedProcess);
                    return generatedProcess;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the generated decision table.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="workerTaskIdentity">The worker task identity.</param>
        public GeneratedDecisionTable GetGeneratedDecisionTable(string sessionId, WorkerTaskIdentity workerTaskIdentity)
        {
            // The same task-result read as GetGeneratedProcess, yielding the decision table the
            // core generated for the task.
            try
            {
                ArgumentValidator.ValidateForNotNull("workerTaskIdentity", workerTaskIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", workerTaskIdentity.Id);
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    IAIService channel = channelFactory.CreateChannel();
                    var coreWorkerTaskIdentity = workerTaskIdentity.ConvertToCoreModel();
                    // var hides the core type here. It is whatever the channel's
                    // GetGeneratedDecisionTable returns, and it is passed straight to
                    // GeneratedDecisionTable.ConvertFromCoreModel.
                    var coreGeneratedDT = channel.GetGeneratedDecisionTable(sessionId, coreWorkerTaskIdentity);
                    var generatedDT = new GeneratedDecisionTable();
                    generatedDT.ConvertFromCoreModel(coreGeneratedDT);
                    return generatedDT;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the generated form.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="workerTaskIdentity">The worker task identity.</param>
        public GeneratedForm GetGeneratedForm(string sessionId, WorkerTaskIdentity workerTaskIdentity)
        {
            // The same task-result read as GetGeneratedProcess, for a generated form. The worker
            // task identity and its Id are both required.
            try
            {
                ArgumentValidator.ValidateForNotNull("workerTaskIdentity", workerTaskIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", workerTaskIdentity.Id);
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    IAIService channel = channelFactory.CreateChannel();
                    var coreWorkerTaskIdentity = workerTaskIdentity.ConvertToCoreModel();
                    // No null check follows, so the conversion below always runs on whatever the
                    // core returns for the task.
                    var coreGeneratedForm = channel.GetGeneratedForm(sessionId, coreWorkerTaskIdentity);
                    var generatedForm = new GeneratedForm();
                    generatedForm.ConvertFromCoreModel(coreGeneratedForm);
                    return generatedForm;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Saves the process as quick workflow.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="process">The process.</param>
        public QuickAppSummary SaveAsQuickWorkflow(string sessionId, Process process)
        {
            // Unlike SaveProcess, this method takes no save options. The core receives only the
            // converted process and replies with a quick app summary.
            try
            {
                ArgumentValidator.ValidateForNotNull("process", process);
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    IAIService channel = channelFactory.CreateChannel();
                    // The whole SDK process is converted in one step before the call. A conversion
                    // error aborts the method before anything reaches the core.
                    DalsaTix.Core.Model.Processes.Process coreProcess = process.ConvertToCoreModel();
                    DalsaTix.Core.Model.QuickApps.QuickAppSummary  coreQuickAppSummary = channel.SaveAsQuickWorkflow(sessionId, coreProcess);
                    var quickAppSummary = new QuickAppSummary();
                    // The summary is converted without a null check and returned as a new SDK
                    // QuickAppSummary.
                    quickAppSummary.ConvertFromCoreModel(coreQuickAppSummary);
                    return quickAppSummary;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the generated data model.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="workerTaskIdentity">The worker task identity.</param>
        public GeneratedDataModel GetGeneratedDataModel(string sessionId, WorkerTaskIdentity workerTaskIdentity)
        {
            // The same task-result read as the other GetGenerated methods, returning the data
            // model the core generated for the task.
            try
            {
                ArgumentValidator.ValidateForNotNull("workerTaskIdentity", workerTaskIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", workerTaskIdentity.Id);
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    IAIService channel = channelFactory.CreateChannel();
                    var coreWorkerTaskIdentity = workerTaskIdentity.ConvertToCoreModel();
                    var coreGeneratedDataModel = channel.GetGeneratedDataModel(sessionId, coreWorkerTaskIdentity);
                    var generatedDataModel = new GeneratedDataModel();
                    generatedDataModel.ConvertFromCoreModel(coreGeneratedDataModel);
                    return generatedDataModel;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        /// <summary>
        /// Gets the generated lookup.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="workerTaskIdentity">The worker task identity.</param>
        public GeneratedLookup GetGeneratedLookup(string sessionId, WorkerTaskIdentity workerTaskIdentity)
        {
            // The same task-result read as the other GetGenerated methods, returning the generated
            // lookup for the task.
            try
            {
                ArgumentValidator.ValidateForNotNull("workerTaskIdentity", workerTaskIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", workerTaskIdentity.Id);
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    IAIService channel = channelFactory.CreateChannel();
                    var coreWorkerTaskIdentity = workerTaskIdentity.ConvertToCoreModel();
                    // The core lookup is converted as returned, and a new GeneratedLookup is
                    // always handed back on success.
                    var coreGeneratedLookup = channel.GetGeneratedLookup(sessionId, coreWorkerTaskIdentity);
                    var generatedLookup = new GeneratedLookup();
                    generatedLookup.ConvertFromCoreModel(coreGeneratedLookup);
                    return generatedLookup;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Save Data Model.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="dataModel">The data model.</param>
        /// <param name="release">If it is true, the Data model is released. Otherwise it is saved as intermediate version.</param>
        /// <returns>A DataModelIdentity.</returns>
        public DataModelIdentity SaveDataModel(string sessionId, DataModel dataModel, bool release)
        {
            // result is created before the try and returned after it, so the value leaves the
            // method only once the factory has been disposed. Any exception skips the return.
            DataModelIdentity result = new DataModelIdentity();
            try
            {
                ArgumentValidator.ValidateForNotNull("dataModel", dataModel);
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    IAIService channel = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Server.DataModel coreDataModel = new DalsaTix.Core.Model.Server.DataModel();
                    coreDataModel = dataModel.ConvertToCoreModel();
                    // release is sent to the core unchanged. This layer does nothing with it
                    // beyond passing it on.
                    DalsaTix.Core.Model.Server.DataModelIdentity dataModelIdentity = channel.SaveDataModel(sessionId, coreDataModel, release);
                    // The returned core identity is copied into the result built at the top of the
                    // method, without a null check.
                    result.ConvertFromCoreModel(dataModelIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return result;
        }

        /// <summary>
        /// Save Process.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="process">The process model.</param>
        /// <param name="aiProcessSaveOptions">The AIProcessSaveOptions.</param>
        public SavedProcess SaveProcess(string sessionId, Process process, AIProcessSaveOptions aiProcessSaveOptions)
        {
            try
            {
                // Both the process and its save options are required. Each check runs before
                // conversion, because ConvertToCoreModel is called on both objects.
                ArgumentValidator.ValidateForNotNull("process", process);
                ArgumentValidator.ValidateForNotNull("aiProcessSaveOptions", aiProcessSaveOptions);
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    IAIService channel = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Processes.Process coreProcess = process.ConvertToCoreModel();
                    // The save options have their own conversion, and the core receives them
                    // together with the process in a single call.
                    DalsaTix.Core.Model.Integration.GenerativeAI.AIProcessSaveOptions coreAiProcessSaveOptions = aiProcessSaveOptions.ConvertToCoreModel();
                    DalsaTix.Core.Model.Processes.SavedProcess coreSavedProcess = channel.SaveProcess(sessionId, coreProcess, coreAiProcessSaveOptions);
                    var savedProcess = new SavedProcess();
                    // The saved-process reply is converted into a new SDK SavedProcess and
                    // returned, with no null check on the core object.
                    savedProcess.ConvertFromCoreModel(coreSavedProcess);
                    return savedProcess;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Save Decision Table Rule
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="ruleIdentity">The businessRuleIdentity model.</param>
        /// <param name="decisionTable">The decisionTable model.</param>
        /// <param name="saveProcessOptions">The SaveProcessOptions.</param>
        public BusinessRuleIdentity SaveDecisionTableRule(string sessionId, BusinessRuleIdentity ruleIdentity, DecisionTable decisionTable, SaveProcessOptions saveProcessOptions)
        {
            // These two checks sit before the try block, so a failure here propagates as the
            // validator's own exception. The ruleIdentity check below, by contrast, passes through
            // ProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("decisionTable", decisionTable);
            ArgumentValidator.ValidateForNotNull("saveProcessOptions", saveProcessOptions);

            // result is created before the try block, but it is returned from inside the using
            // block once it has been filled.
            BusinessRuleIdentity result = new BusinessRuleIdentity();
            try
            {
                // This check is inside the try block, so its failure is handled by the catch
                // block, unlike the two checks above.
                ArgumentValidator.ValidateForNotNull("businessRuleIdentity", ruleIdentity);
                
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    IAIService channel = channelFactory.CreateChannel();
                    // All three arguments are converted before the single core call. A conversion
                    // error on any of them stops the method before anything is sent.
                    var coreRuleIdentity = ruleIdentity.ConvertToCoreModel();

                    var coreDecisionTable = decisionTable.ConvertToCoreModel();

                    var coreSaveProcessOptions = saveProcessOptions.ConvertToCoreModel();

                    var coreSavedRuleIdentity = channel.SaveDecisionTableRule(sessionId, coreRuleIdentity, coreDecisionTable, coreSaveProcessOptions);
                    // The saved rule identity from the core is copied into the result object
                    // without a null check.
                    result.ConvertFromCoreModel(coreSavedRuleIdentity);
                    return result;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Save Form
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="form">The form model.</param>
        public SavedForm SaveForm(string sessionId, Form form)
        {
            try
            {
                // The form is validated before the channel is opened, because the conversion below
                // is called on it.
                ArgumentValidator.ValidateForNotNull("form", form);
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    IAIService channel = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Forms.Form newForm = form.ConvertToCoreModel();
                    // The core answers with a SavedForm, which is turned into the SDK SavedForm
                    // returned to the caller.
                    DalsaTix.Core.Model.Forms.SavedForm coreForm = channel.SaveForm(sessionId, newForm);
                    var savedForm = new SavedForm();
                    savedForm.ConvertFromCoreModel(coreForm);
                    return savedForm;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Executes generative AI prompt.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="inputs">The generative AI prompt inputs.</param>
        public GenerativeAIOutput ExecuteGenerativeAIPrompt(string sessionId, GenerativeAIPromptInputs inputs)
        {
            try
            {
                // The call waits for the core reply and returns the output directly. Unlike
                // GenerateItemAsync, no worker task identity is involved.
                ArgumentValidator.ValidateForNotNull("inputs", inputs);
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    IAIService channel = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Integration.GenerativeAI.GenerativeAIPromptInputs coreInput = inputs.ConvertToCoreModel();
                    // The core output is passed to a new GenerativeAIOutput without a null check.
                    DalsaTix.Core.Model.Integration.GenerativeAI.GenerativeAIOutput coreGenerativeAIOutput = channel.ExecuteGenerativeAIPrompt(sessionId, coreInput);
                    var result = new GenerativeAIOutput();
                    result.ConvertFromCoreModel(coreGenerativeAIOutput);
                    return result;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Execute chat generative AI prompt.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="inputs">The inputs to a prompt.</param>
        public GenerativeAIOutput ExecuteGenerativeAIChatPrompt(string sessionId, GenerativeAIChatPromptInputs inputs)
        {
            try
            {
                // The same flow as ExecuteGenerativeAIPrompt, but with chat prompt inputs. Both
                // return GenerativeAIOutput, so callers read the results the same way.
                ArgumentValidator.ValidateForNotNull("inputs", inputs);
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    IAIService channel = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Integration.GenerativeAI.GenerativeAIChatPromptInputs coreInputs = inputs.ConvertToCoreModel();
                    // The chat inputs go to the core in one call, and the single output object it
                    // returns is what the caller receives.
                    DalsaTix.Core.Model.Integration.GenerativeAI.GenerativeAIOutput coreGenerativeAIOutput = channel.ExecuteGenerativeAIChatPrompt(sessionId, coreInputs);
                    var result = new GenerativeAIOutput();
                    result.ConvertFromCoreModel(coreGenerativeAIOutput);
                    return result;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the translated strings.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="workerTaskIdentity">The worker task identity.</param>
        public TranslatedStrings GetTranslatedStrings(string sessionId, WorkerTaskIdentity workerTaskIdentity)
        {
            // result is built before the try block and returned only after the factory has been
            // disposed, so an exception never returns a partly filled object.
            TranslatedStrings result = new TranslatedStrings();
            try
            {
                // Only null is rejected. The identity's Id is not checked here, unlike in the
                // GetGenerated methods.
                ArgumentValidator.ValidateForNotNull("workerTaskIdentity", workerTaskIdentity);
                DalsaTix.Core.Model.Server.WorkerTaskIdentity coreWorkerTaskIdentity = null;
                if (workerTaskIdentity != null)
                {
                    coreWorkerTaskIdentity = workerTaskIdentity.ConvertToCoreModel();
                }
                // The identity is converted before the factory is created, so a conversion error
                // stops the call without opening a channel.
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    IAIService channel = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Server.TranslatedStrings translatedStringsResult = channel.GetTranslatedStrings(sessionId, coreWorkerTaskIdentity);
                    // The translated strings from the core are copied into the pre-built result
                    // without a null check.
                    result.ConvertFromCoreModel(translatedStringsResult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return result;
        }

        /// <summary>
        /// Checks the provider compatibility.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="provider">The provider.</param>
        public WorkerTaskIdentity CheckProviderCompatibility(string sessionId, AIProvider provider)
        {
            // The method returns the WorkerTaskIdentity issued by the core, not a compatibility
            // verdict.
            WorkerTaskIdentity result = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("provider", provider);
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    // The provider is converted before the channel is created, the reverse of the
                    // order in AddAIProvider. The two steps do not depend on each other.
                    var aiProvider = provider.ConvertToCoreModel();
                    IAIService channel = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Server.WorkerTaskIdentity workerTask = channel.CheckProviderCompatibility(sessionId, aiProvider);
                    result =  new WorkerTaskIdentity();
                    // The core task identity is converted into the SDK identity created on the
                    // line above, with no null check.
                    result.ConvertFromCoreModel(workerTask);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return result;
        }
        /// <summary>
        /// Save Lookup
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="lookup">The lookup model.</param>
        public void SaveLookup(string sessionId, Lookup lookup)
        {
            try
            {
                // The lookup is required, and nothing is returned, so a successful save is
                // signalled only by the absence of an exception.
                ArgumentValidator.ValidateForNotNull("lookup", lookup);
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    IAIService channel = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Lookups.Lookup coreLookup = new DalsaTix.Core.Model.Lookups.Lookup();
                    // The conversion result replaces the core lookup assigned on the line above,
                    // so the object sent to the core is the one built from the SDK lookup.
                    coreLookup = lookup.ConvertToCoreModel();
                    channel.SaveLookup(sessionId, coreLookup);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Save AIRagIntegration
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="aiRagIntegrationSettings">The aiRagIntegrationSettings.</param>
        public void SaveAIRagIntegration(string sessionId, AIRagIntegrationSettings aiRagIntegrationSettings)
        {
            try
            {
                // The settings are required, and the method returns nothing to identify the saved
                // integration.
                ArgumentValidator.ValidateForNotNull("aiRagIntegrationSettings", aiRagIntegrationSettings);
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    IAIService channel = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Integration.RagAI.AIRagIntegrationSettings  coreObject = new DalsaTix.Core.Model.Integration.RagAI.AIRagIntegrationSettings();
                    // The object sent to the core is the one produced by ConvertToCoreModel from
                    // the caller's settings.
                    coreObject = aiRagIntegrationSettings.ConvertToCoreModel();
                    channel.SaveAIRagIntegration(sessionId, coreObject);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        /// <summary>
        /// Get AI Rag Integration.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="integrationSiteIdentity">The Integration Site Identity.</param>
        public AIRagIntegrationSettings GetAIRagIntegration(string sessionId, IntegrationSiteIdentity integrationSiteIdentity)
        {
            { 
            // This check runs before the try block, so a null site identity propagates as the
            // validator's own exception rather than through ProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);
            // result is built up front and returned after the using block, once the core settings
            // have been copied into it.
            AIRagIntegrationSettings result = new AIRagIntegrationSettings();

            try
            {
                using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
                {
                    IAIService channel = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Integration.IntegrationSiteIdentity coreSiteIdentity = new DalsaTix.Core.Model.Integration.IntegrationSiteIdentity();
                    // The core site identity sent to the channel is the one produced by the
                    // conversion, replacing the empty instance created above.
                    coreSiteIdentity = integrationSiteIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Integration.RagAI.AIRagIntegrationSettings  integrationSettings = channel.GetAIRagIntegration(sessionId, coreSiteIdentity);
                    // The settings returned by the core are copied in without a null check.
                    result.ConvertFromCoreModel(integrationSettings);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return result;
        }
    }

        /// <summary>
        /// Updates AI Rag Integration.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="aiRagIntegrationSettings">The AI Rag Integration Settings.</param>
    public void UpdateAIRagIntegration(string sessionId, AIRagIntegrationSettings aiRagIntegrationSettings)
    {
        try
        {
            // The same required-settings check as SaveAIRagIntegration. The two methods differ
            // only in the core operation they call.
            ArgumentValidator.ValidateForNotNull("aiRagIntegrationSettings", aiRagIntegrationSettings);
            using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
            {
                IAIService channel = channelFactory.CreateChannel();
                DalsaTix.Core.Model.Integration.RagAI.AIRagIntegrationSettings coreObject = new DalsaTix.Core.Model.Integration.RagAI.AIRagIntegrationSettings();
                coreObject = aiRagIntegrationSettings.ConvertToCoreModel();
                // Nothing comes back from the core, so the caller sees only success or an
                // exception.
                channel.UpdateAIRagIntegration(sessionId, coreObject);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }
    }

    /// <summary>
    /// Deletes AI Rag Integration.
    /// </summary>
    /// <param name="sessionId">The session identifier.</param>
    /// <param name="integrationSite">The Integration Site.</param>
    /// <param name="deleteIndexes">Whether the indexes are deleted as well.</param>
    public void DeleteAIRagIntegration(string sessionId, IntegrationSite integrationSite, bool deleteIndexes)
    {
        try
        {
            // The method takes the full IntegrationSite, not an identity. It is validated before
            // conversion, because ConvertToCoreModel is called on it.
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
            { 
                IAIService channel = channelFactory.CreateChannel();
                DalsaTix.Core.Model.Integration.IntegrationSite coreIntegrationSite = new DalsaTix.Core.Model.Integration.IntegrationSite();
                coreIntegrationSite = integrationSite.ConvertToCoreModel();
                // deleteIndexes is passed to the core untouched. This layer does nothing with it.
                channel.DeleteAIRagIntegration(sessionId, coreIntegrationSite, deleteIndexes);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }
    }

    /// <summary>
    /// Executes AI Rag Integration Search.
    /// </summary>
    /// <param name="sessionId">The session identifier.</param>
    /// <param name="settings">The Rag Search Settings.</param>
    public RagSearchResult ExecuteRagSearch(string sessionId, RagSearchSettings settings, string queryText)
        {
        // result is built before the try block and returned after the factory has been disposed.
        RagSearchResult result = new RagSearchResult();

        try
        {
            // Only the settings are validated. queryText goes to the core as given, null or empty
            // included.
            ArgumentValidator.ValidateForNotNull("RagSearchSettings", settings);
            using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
            {
                IAIService channel = channelFactory.CreateChannel();
                DalsaTix.Core.Model.Integration.RagAI.RagSearchSettings coreSettings = new DalsaTix.Core.Model.Integration.RagAI.RagSearchSettings(); 
                coreSettings = settings.ConvertToCoreModel();
                // The settings and the query text go to the core together, and a single search
                // result comes back.
                DalsaTix.Core.Model.Integration.RagAI.RagSearchResult coreResult = channel.ExecuteRagSearch(sessionId, coreSettings, queryText);
                // The core result is copied into the pre-built result without a null check.
                result.ConvertFromCoreModel(coreResult);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }
        return result;
    }

    /// <summary>
    /// Executes AI Rag Integration Search.
    /// </summary>
    /// <param name="sessionId">The session identifier.</param>
    /// <param name="input">The Rag Search Input.</param>
    public RagSearchOutput ExecuteRagSearch2(string sessionId, RagSearchInput input)
    {
        // result is built up front. Its SearchResult or RagSearchResultJson is filled below,
        // depending on the caller's choice.
        RagSearchOutput result = new RagSearchOutput();

        try
        {
            ArgumentValidator.ValidateForNotNull("input", input);
            // input.Settings is read only after input itself has been checked. Swapping the two
            // lines would dereference a null input.
            ArgumentValidator.ValidateForNotNull("RagSearchSettings", input.Settings);
            using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
            {
                IAIService channel = channelFactory.CreateChannel();
                DalsaTix.Core.Model.Integration.RagAI.RagSearchInput coreInput = new DalsaTix.Core.Model.Integration.RagAI.RagSearchInput();
                coreInput = input.ConvertToCoreModel();
                // The whole input, settings included, is sent to the core in one call.
                DalsaTix.Core.Model.Integration.RagAI.RagSearchOutput coreResult = channel.ExecuteRagSearch2(sessionId, coreInput);

                RagSearchResult searchResult = new RagSearchResult();
                // Only SearchResult is copied from the core output. coreResult is used without a
                // check, so a null core reply raises an exception that the catch block below
                // processes.
                searchResult.ConvertFromCoreModel(coreResult.SearchResult);

                // ReturnSearchResultJson chooses between two shapes: the JSON string with
                // SearchResult set to null, or the object with RagSearchResultJson not assigned by
                // this method.
                if (input.ReturnSearchResultJson)
                {
                    // Newtonsoft.Json serializes the converted SDK result with its default
                    // settings, so the JSON follows the SDK type's public members and any Json
                    // attributes on them.
                    result.RagSearchResultJson = JsonConvert.SerializeObject(searchResult);
                    // Clearing SearchResult means only the JSON form goes back, so the same data
                    // is not sent twice.
                    result.SearchResult = null;
                }
                else
                {
                    // In object mode the converted result is attached directly, and no JSON is
                    // produced.
                    result.SearchResult = searchResult;
                }
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }
        return result;
    }

    /// <summary>
    /// Executes an activity, that deletes indexed chunks.
    /// </summary>
    /// <param name="sessionId">The session identifier.</param>
    /// <param name="settings">The settings.</param>
    public void ExecuteDeleteDocsRagActivity(string sessionId, DeleteDocsRagActivitySettings settings)
    {
        try
        {
            // The settings are required and are validated inside the try block, so a failure goes
            // through ProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("DeleteDocsRagActivitySettings", settings);
            using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
            {
                IAIService channel = channelFactory.CreateChannel();
                var coreSettings = new DalsaTix.Core.Model.Integration.RagAI.DeleteDocsRagActivitySettings();
                coreSettings = settings.ConvertToCoreModel();
                // The method returns nothing, so the caller learns only whether the core call
                // raised an exception.
                channel.ExecuteDeleteDocsRagActivity(sessionId, coreSettings);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }
    }

    /// <summary>
    /// Executes an activity that indexes an object for search.
    /// </summary>
    /// <param name="sessionId">The session identifier.</param>
    /// <param name="settings">The settings.</param>
    /// <returns>The name of the workflow file.</returns>
    public string ExecuteAddUpdateDocsRagActivity(string sessionId, AddUpdateDocsRagActivitySettings settings)
    {
        // This check runs before the try block, so a null settings object propagates as the
        // validator's own exception.
        ArgumentValidator.ValidateForNotNull("settings", settings);
        string result = string.Empty;
        try
        {
            using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
            {
                IAIService channel = channelFactory.CreateChannel();
                var coreSettings = new DalsaTix.Core.Model.Integration.RagAI.AddUpdateDocsRagActivitySettings();
                coreSettings = settings.ConvertToCoreModel();
                // The string the core returns is passed back to the caller as it is.
                result = channel.ExecuteAddUpdateDocsRagActivity(sessionId, coreSettings);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }
        return result;
    }

    /// <summary>
    /// Returns the input and output variables the core reports for the provider given by
    /// aiProviderIdentity. The identity is validated before the try block, so a null argument is
    /// not routed through ProcessExceptionAsFault.
    /// </summary>
    public AIAgentInputOutputVariables GetAIAgentInputOutputVariables(string sessionId, AIProviderIdentity aiProviderIdentity)
    {
        ArgumentValidator.ValidateForNotNull("AIProviderIdentity", aiProviderIdentity);
        AIAgentInputOutputVariables aiAgentInputOutputVariables = new AIAgentInputOutputVariables();
        try
        {
            using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
            {
                IAIService channel = channelFactory.CreateChannel();
                var coreProviderIdentity = aiProviderIdentity.ConvertToCoreModel();
                DalsaTix.Core.Model.Integration.GenerativeAI.AIAgentInputOutputVariables aiAgentInputOutputVariablesCore = channel.GetAIAgentInputOutputVariables(sessionId, coreProviderIdentity);
                aiAgentInputOutputVariables.ConvertFromCoreModel(aiAgentInputOutputVariablesCore);
                // The pre-built SDK object, filled from the core reply without a null check, is
                // returned from inside the using block.
                return aiAgentInputOutputVariables;
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }
    }

    /// <summary>
    /// Executes the Wordcloud Prompt.
    /// </summary>
    /// <param name="sessionId">The session identifier.</param>
    /// <param name="inputs">The word cloud prompt inputs.</param>
    /// <returns>A GenerativeAIOutput.</returns>
    public GenerativeAIOutput ExecuteWordCloudControlPrompt(string sessionId, WordCloudPromptInputs inputs)
    {
        try
        {
            // The same flow as ExecuteGenerativeAIPrompt, but with word cloud prompt inputs,
            // returning the same GenerativeAIOutput type.
            ArgumentValidator.ValidateForNotNull("inputs", inputs);
            using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
            {
                IAIService channel = channelFactory.CreateChannel();
                var coreInput = inputs.ConvertToCoreModel();
                // The core output is converted as returned. No null check is made before the copy
                // into the SDK output.
                var coreGenerativeAIOutput = channel.ExecuteWordCloudControlPrompt(sessionId, coreInput);
                var result = new GenerativeAIOutput();
                result.ConvertFromCoreModel(coreGenerativeAIOutput);
                return result;
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }
    }

    /// <summary>
    /// Adds the MCP server.
    /// </summary>
    /// <param name="sessionId">The session identifier.</param>
    /// <param name="mcpServer">The MCP server.</param>
    public void AddMCPServer(string sessionId, MCPServer mcpServer)
    {
        try
        {
            // The server is validated before conversion. Nothing is returned, so this method gives
            // the caller no identity for the added server.
            ArgumentValidator.ValidateForNotNull("mcpServer", mcpServer);
            using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
            {
                IAIService channel = channelFactory.CreateChannel();
                var coreObject = new DalsaTix.Core.Model.Integration.MCP.MCPServer();
                coreObject = mcpServer.ConvertToCoreModel();
                // The converted MCP server is sent to the core in one call, and the method ends
                // when that call returns.
                channel.AddMCPServer(sessionId, coreObject);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }
    }

    /// <summary>
    /// Updates the MCP server.
    /// </summary>
    /// <param name="sessionId">The session identifier.</param>
    /// <param name="mcpServer">The MCP server.</param>
    public void UpdateMCPServer(string sessionId, MCPServer mcpServer)
    {
        try
        {
            ArgumentValidator.ValidateForNotNull("aiRagIntegrationSettings", mcpServer);
            using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
            {
                // The same flow as AddMCPServer, calling the core update operation with the
                // converted server.
                var channel = channelFactory.CreateChannel();
                var coreObject = new DalsaTix.Core.Model.Integration.MCP.MCPServer();
                coreObject = mcpServer.ConvertToCoreModel();
                channel.UpdateMCPServer(sessionId, coreObject);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }
    }

    /// <summary>
    /// Deletes the MCP server.
    /// </summary>
    /// <param name="sessionId">The session identifier.</param>
    /// <param name="integrationSiteIdentity">The Integration Site Identity.</param>
    public void DeleteMCPServer(string sessionId, IntegrationSiteIdentity integrationSiteIdentity)
    {
        try
        {
            // The deletion is keyed by an IntegrationSiteIdentity, the same identity type that
            // GetAIRagIntegration takes.
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSiteIdentity);
            using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
            {
                IAIService channel = channelFactory.CreateChannel();
                var coreIntegrationSite = new DalsaTix.Core.Model.Integration.IntegrationSiteIdentity();
                coreIntegrationSite = integrationSiteIdentity.ConvertToCoreModel();
                // The core operation returns nothing, so a successful delete shows only as the
                // absence of an exception.
                channel.DeleteMCPServer(sessionId, coreIntegrationSite);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }
    }

    /// <summary>
    /// Gets the generative AI result.
    /// </summary>
    /// <param name="sessionId">The session identifier.</param>
    /// <param name="generativeAIResultInputs">The generative AI Result input prompts.</param>
    public GenerativeAIOutput GetGenerativeAIResult(string sessionId, GenerativeAIResultInputs generativeAIResultInputs)
    {
        try
        {
            // The inputs are validated inside the try block before the channel is opened, so a
            // failure goes through ProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("generativeAIResultInputs", generativeAIResultInputs);
            using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
            {
                IAIService channel = channelFactory.CreateChannel();
                var coreInput = new DalsaTix.Core.Model.Integration.GenerativeAI.GenerativeAIResultInputs();
                coreInput = generativeAIResultInputs.ConvertToCoreModel();
                // The result inputs go to the core in a single call, which returns the same core
                // output type that the prompt methods use.
                DalsaTix.Core.Model.Integration.GenerativeAI.GenerativeAIOutput coreGenerativeAIOutput = channel.GetGenerativeAIResult(sessionId, coreInput);
                var result = new GenerativeAIOutput();
                result.ConvertFromCoreModel(coreGenerativeAIOutput);
                return result;
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }
    }

    /// <summary>
    /// Returns a RagSearchResult, the type ExecuteRagSearch also returns, built from the core
    /// result for the given search inputs. The inputs are validated inside the try block.
    /// </summary>
    public RagSearchResult GetKBSearchResult(string sessionId, KBSearchResultInputs kbSearchResultInputs)
    {
        try
        {
            ArgumentValidator.ValidateForNotNull("kbSearchResultInputs", kbSearchResultInputs);
            using (CoreServiceChannelFactory<IAIService> channelFactory = CoreServicesCommunicator.CreateCoreAIServiceChannelFactory())
            {
                IAIService channel = channelFactory.CreateChannel();
                var coreInput = new DalsaTix.Core.Model.Integration.RagAI.KBSearchResultInputs();
                coreInput = kbSearchResultInputs.ConvertToCoreModel();
                DalsaTix.Core.Model.Integration.RagAI.RagSearchResult  coreKBResultInputs = channel.GetKBSearchResult(sessionId, coreInput);
                var result = new RagSearchResult();
                // The core search result is copied into a new SDK RagSearchResult without a null
                // check and returned from inside the using block.
                result.ConvertFromCoreModel(coreKBResultInputs);
                return result;
            }
        }
        catch (Exception ex)
        {
            // As in every other method, any exception from validation, conversion or the core call
            // is handed to ProcessExceptionAsFault, and the exception it returns is thrown.
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }
    }
    #endregion
}
}
