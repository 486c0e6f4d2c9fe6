/*
 * Saves AI-generated processes, decision tables, data models and forms, and also runs generative
 * AI prompts and fetches their results. Each save validates the session and converts the core
 * model to its SDK counterpart, except data models, which go to a core service unconverted. It
 * then calls the remote service through a channel factory that is disposed after the call,
 * converts the response back, and writes a "generated item using AI" audit entry only once the
 * save has returned. The GetGenerated methods hand a worker task identity to a new AIWriter after
 * the session check. The prompt methods run against a named AI provider and retry once with a
 * secondary provider when the failure message equals the fallback-model error string.
 */
using System;
using System.ServiceModel.Activation;
using DalsaTix.Common;
using DalsaTix.Common.Audit;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Audit;
using DalsaTix.Core.BusinessRules;
using DalsaTix.Core.Capture;
using DalsaTix.Core.CaptureSolutions;
using DalsaTix.Core.Integration.Factories;
using DalsaTix.Core.Integration.GenerativeAI;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Services;
using DalsaTix.Core.Users;
using SdkModel = Agility.Sdk.Model.Processes;
using DalsaTix.Common.Security;
using DalsaTix.Core.Model.Variables;
using Agility.Sdk.Model;
using Agility.Common.Validation;
using Agility.Sdk.Model.Factories;
using Newtonsoft.Json;
using Agility.Common;

namespace DalsaTix.Core.Services
{
    using Sdk = Agility.Sdk;
    using Exception = System.Exception;
    public partial class AIService : DalsaTix.Common.CustomAttributes.DefaultServiceBehavior, IAIService
    {
        /// <summary>
        /// Runs in this order: validate, adjust node ids, convert, save through the SDK process
        /// service, convert the result back, then audit; any exception from these steps goes to
        /// LogAndThrowError with an "Error SaveProcess: " prefix.
        /// </summary>
        public SavedProcess SaveProcess(string sessionId, Process process, AIProcessSaveOptions aiProcessSaveOptions)
        {
            SavedProcess savedProcess = null;
            try
            {
                // The argument checks sit inside the try, so a null process or null options goes
                // through the same LogAndThrowError path as a failed save.
                ArgumentValidator.ValidateForNotNull("process", process);
                ArgumentValidator.ValidateForNotNull("aiProcessSaveOptions", aiProcessSaveOptions);

                // The session must hold CanUploadAndOverwriteData with Modify permission;
                // sessionId is passed by ref, and the value left after validation is the one sent
                // to SaveProcess2.
                ResourceIdentity sessionUser = Core.Users.SessionValidator.Validate(ref sessionId, new AclTypeCollection { AclType.CanUploadAndOverwriteData }, PermissionType.Modify);

                SdkModel.SavedProcess sdkProcessResponse;

                // The node-id adjustment runs on the core process before ConvertFromCoreModel, so
                // whatever UpdateEndNodeIdWithMaxNodeId changes is carried into the SDK copy;
                // moving it after the conversion would leave the sent process unchanged.
                int maxNodeId = GetMaxNodeIdFromProcessNodes(process);
                UpdateEndNodeIdWithMaxNodeId(process, maxNodeId);

                // The SDK response is kept in a variable declared outside the using block, so it
                // is converted to the core model only after the channel factory has been disposed.
                using (SdkServiceChannelFactory<Sdk.Model.Interfaces.Services.IProcessService> cl = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory())
                {
                    Sdk.Model.Interfaces.Services.IProcessService channel = cl.CreateChannel();
                    SdkModel.Process sdkProcess = new SdkModel.Process();
                    sdkProcess.ConvertFromCoreModel(process);
                    // Only Release and IgnoreSaveWarnings are copied from the AI options; every
                    // other SDK save option keeps its default.
                    SdkModel.SaveProcessOptions sdkSaveProcessOptions = new SdkModel.SaveProcessOptions();
                    sdkSaveProcessOptions.Release = aiProcessSaveOptions.Release;
                    sdkSaveProcessOptions.IgnoreSaveWarnings = aiProcessSaveOptions.IgnoreSaveWarnings;
                    sdkProcessResponse = channel.SaveProcess2(sessionId, sdkProcess, sdkSaveProcessOptions);
                }

                savedProcess = sdkProcessResponse.ConvertToCoreModel();
                
                // The audit category comes from the process type: System and Form both map to the
                // capture-process text, Case to the case text, and the two reused types to their
                // own texts; any other type audits with an empty string.
                string auditState = string.Empty;
                if (process.ProcessSummary.ProcessType == ProcessType.Human)
                    auditState = Strings.GetString(StringName.AuditProcessCategoryHumanProcess);
                else if (process.ProcessSummary.ProcessType == ProcessType.System || process.ProcessSummary.ProcessType == ProcessType.Form)
                    auditState = Strings.GetString(StringName.AuditProcessCategoryCaptureProcess);
                else if (process.ProcessSummary.ProcessType == ProcessType.Case)
                    auditState = Strings.GetString(StringName.AuditProcessCategoryCaseProcess);
                else if (process.ProcessSummary.ProcessType == ProcessType.ReusedEntity)
                    auditState = Strings.GetString(StringName.AuditProcessCategoryReusedProcess);
                else if (process.ProcessSummary.ProcessType == ProcessType.ReusedHumanService)
                    auditState = Strings.GetString(StringName.AuditProcessCategoryReusedHumanProcess);

                // Reached only after the save and conversion succeed, so a failed save writes no
                // generated-item audit entry.
                AuditExecutor.AddGenerateItemUsingAIAuditLog(sessionUser, auditState);
            }
            catch (Exception ex)
            {
                LogAndThrowError("Error SaveProcess: ", ex);
            }

            return savedProcess;
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok for now")]
        public BusinessRuleIdentity SaveDecisionTableRule(string sessionId, BusinessRuleIdentity businessRuleIdentity, DecisionTable decisionTable, SaveProcessOptions saveProcessOptions)
        {
            // These checks are outside the try, so a null argument raises straight to the caller
            // without the failure audit or fault conversion.
            ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);
            ArgumentValidator.ValidateForNotNull("decisionTable", decisionTable);
            ArgumentValidator.ValidateForNotNull("saveProcessOptions", saveProcessOptions);

            // Created before the try so the catch block can pass it to the failure audit; if
            // session validation itself throws, its Id has not been set yet.
            ResourceIdentity resourceIdentity = new ResourceIdentity();
            try
            {
                // This check asks for Read permission on BusinessRules, not Modify, and uses
                // ValidateSession, which returns a Session whose ResourceId identifies the user.
                Session userSession = Core.Users.SessionValidator.ValidateSession(ref sessionId, false, AclType.BusinessRules, PermissionType.Read);
                resourceIdentity.Id = userSession.ResourceId;

                using (SdkServiceChannelFactory<Sdk.Model.Interfaces.Services.IBusinessRuleService> cl = SdkServicesCommunicator.CreateSdkBusinessRuleServiceChannelFactory())
                {
                    Sdk.Model.Interfaces.Services.IBusinessRuleService channel = cl.CreateChannel();

                    Sdk.Model.BusinessRules.BusinessRuleIdentity sdkBusinessRuleIdentity = new Sdk.Model.BusinessRules.BusinessRuleIdentity();
                    sdkBusinessRuleIdentity.ConvertFromCoreModel(businessRuleIdentity);

                    Sdk.Model.BusinessRules.DecisionTable sdkDecisionTable = new Sdk.Model.BusinessRules.DecisionTable();
                    sdkDecisionTable.ConvertFromCoreModel(decisionTable);
                    SdkModel.SaveProcessOptions sdkSaveProcessOptions = new SdkModel.SaveProcessOptions();
                    sdkSaveProcessOptions.Release = saveProcessOptions.Release;
                    sdkSaveProcessOptions.IgnoreSaveWarnings = saveProcessOptions.IgnoreSaveWarnings;
                    // The input parameter is overwritten with the saved identity, so the method
                    // returns the identity the service gives back rather than the one passed in.
                    businessRuleIdentity = channel.SaveDecisionTableRule(sessionId, sdkBusinessRuleIdentity, sdkDecisionTable, sdkSaveProcessOptions).ConvertToCoreModel();
                }
                // The decision-table save is audited under the capture-process category text.
                AuditExecutor.AddGenerateItemUsingAIAuditLog(resourceIdentity, Strings.GetString(StringName.AuditProcessCategoryCaptureProcess));
            }
            catch (Exception ex)
            {
                // On failure a BusinessRuleSaveFail audit entry is written before the fault is thrown.
                // The identity passed is the input identity, since the reassignment from the save
                // result never happened.
                AuditExecutor.AddBusinessRuleAuditLog(AuditEntryType.BusinessRuleSaveFail, businessRuleIdentity, resourceIdentity);
                // The exception is converted by ExceptionHandler and the resulting fault is
                // thrown.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return businessRuleIdentity;
        }
        /// <summary>
        /// Sends the core data model unconverted to the core data model service and returns the
        /// identity that service gives back.
        /// </summary>
        public DataModelIdentity SaveDataModel(string sessionId, global::DalsaTix.Core.Model.Server.DataModel dataModel, bool release)
        {
            // Starts as an empty identity instead of null and is replaced only by a successful
            // save.
            var dataModelIdentity = new DataModelIdentity();
            // A null data model is rejected before the try, outside the LogAndThrowError path.
            ArgumentValidator.ValidateForNotNull("dataModel", dataModel);

            try
            {
                // Uses the overload that takes a single AclType with a false flag, still asking
                // for CanUploadAndOverwriteData with Modify.
                ResourceIdentity sessionUser = Core.Users.SessionValidator.Validate(ref sessionId, false, AclType.CanUploadAndOverwriteData, PermissionType.Modify);

                using (var cl = CoreServicesCommunicator.CreateCoreDataModelServiceChannelFactory())
                {
                    var channel = cl.CreateChannel();
                    // The release flag is passed through as given; the data model is not converted
                    // to an SDK model.
                    dataModelIdentity = channel.SaveDataModel(sessionId, dataModel, release);
                }

                // Audited under the data-model category, and only after the save returns.
                AuditExecutor.AddGenerateItemUsingAIAuditLog(sessionUser, Strings.GetString(StringName.AuditProcessCategoryDataModel));
            }
            catch (Exception ex)
            {
                LogAndThrowError("Error SaveDataModel: ", ex);
            }
            return dataModelIdentity;
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught")]
        public SavedForm SaveForm(string sessionId, Form form)
        {
            SavedForm savedForm = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("form", form);

                ResourceIdentity sessionUser = Core.Users.SessionValidator.Validate(ref sessionId, new AclTypeCollection { AclType.CanUploadAndOverwriteData }, PermissionType.Modify);

                Sdk.Model.Forms.SavedForm sdkFormResponse;
                using (SdkServiceChannelFactory<Sdk.Model.Interfaces.Services.IFormService> cl = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory())
                {
                    Sdk.Model.Interfaces.Services.IFormService channel = cl.CreateChannel();
                    Sdk.Model.Forms.Form sdkForm = new Sdk.Model.Forms.Form();
                    sdkForm.ConvertFromCoreModel(form);
                    // A new SaveFormOptions is sent with no properties set, so the SDK defaults
                    // decide how the form is saved.
                    Sdk.Model.CaptureSolutions.SaveFormOptions sdkSaveFormOptions = new Sdk.Model.CaptureSolutions.SaveFormOptions();
                    sdkFormResponse = channel.SaveForm2(sessionId, sdkForm, sdkSaveFormOptions);
                }

                savedForm = sdkFormResponse.ConvertToCoreModel();
                // The form is audited with the capture-process text, not one of the
                // process-category texts.
                AuditExecutor.AddGenerateItemUsingAIAuditLog(sessionUser, Strings.GetString(StringName.AuditCaptureProcess));
            }
            catch (Exception ex)
            {
                LogAndThrowError("Error GenerateProcessAsync: ", ex);
            }

            return savedForm;
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "For logging")]
        public GeneratedProcess GetGeneratedProcess(string sessionId, WorkerTaskIdentity workerTaskIdentity)
        {
            // The worker task identity is checked before the try, so a null value does not pass
            // through LogAndThrowError.
            ArgumentValidator.ValidateForNotNull("workerTaskIdentity", workerTaskIdentity);

            GeneratedProcess generatedProcess = null;
            try
            {
                Logger.LogMessage("Begin GetGeneratedProcess", LogCategory.Information);

                ResourceIdentity sessionUser = Core.Users.SessionValidator.Validate(ref sessionId, new AclTypeCollection { AclType.CanUploadAndOverwriteData, AclType.CanManageAI }, PermissionType.Modify);
                // A new AIWriter is made per call; the session user is passed along so the writer
                // can act for that user.
                AIWriter aiWriter = new AIWriter();
                generatedProcess = aiWriter.GetGeneratedProcess(workerTaskIdentity, sessionUser);

                Logger.LogMessage("Finished GetGeneratedProcess", LogCategory.Information);
            }
            catch (Exception ex)
            {
                LogAndThrowError("Error GetGeneratedProcess: ", ex);
            }
            return generatedProcess;
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught")]
        public GeneratedDecisionTable GetGeneratedDecisionTable(string sessionId, WorkerTaskIdentity workerTaskIdentity)
        {
            ArgumentValidator.ValidateForNotNull("workerTaskIdentity", workerTaskIdentity);

            GeneratedDecisionTable generatedDecisionTable = null;
            try
            {
                Logger.LogMessage("Begin GetGeneratedDecisionTable", LogCategory.Information);

                ResourceIdentity sessionUser = Core.Users.SessionValidator.Validate(ref sessionId, new AclTypeCollection { AclType.CanUploadAndOverwriteData }, PermissionType.Modify);
                AIWriter aiWriter = new AIWriter();
                generatedDecisionTable = aiWriter.GetGeneratedDecisionTable(workerTaskIdentity, sessionUser);

                Logger.LogMessage("Finished GetGeneratedDecisionTable", LogCategory.Information);
            }
            catch (Exception ex)
            {
                LogAndThrowError("Error GetGeneratedDecisionTable: ", ex);
            }
            return generatedDecisionTable;
        }

        /// <summary>
        /// The data-model fetch passes only the worker task identity to AIWriter; the validated
        /// session user is not handed on.
        /// </summary>
        public GeneratedDataModel GetGeneratedDataModel(string sessionId, WorkerTaskIdentity workerTaskIdentity)
        {
            ArgumentValidator.ValidateForNotNull("workerTaskIdentity", workerTaskIdentity);

            GeneratedDataModel generatedDataModel = null;
            try
            {
                Logger.LogMessage("Begin GetGeneratedDataModel", LogCategory.Information);

                ResourceIdentity sessionUser = Core.Users.SessionValidator.Validate(ref sessionId, new AclTypeCollection { AclType.CanUploadAndOverwriteData }, PermissionType.Modify);
                AIWriter aiWriter = new AIWriter();
                generatedDataModel = aiWriter.GetGeneratedDataModel(workerTaskIdentity);

                Logger.LogMessage("Finished GetGeneratedDataModel", LogCategory.Information);
            }
            catch (Exception ex)
            {
                LogAndThrowError("Error GetGeneratedDataModel: ", ex);
            }
            return generatedDataModel;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "GetGeneratedLookup", Justification = "This is agreed with arch team")]
        public GeneratedLookup GetGeneratedLookup(string sessionId, WorkerTaskIdentity workerTaskIdentity)
        {
            ArgumentValidator.ValidateForNotNull("workerTaskIdentity", workerTaskIdentity);

            GeneratedLookup generatedLookup = null;
            try
            {
                Logger.LogMessage("Begin GetGeneratedLookup", LogCategory.Information);

                ResourceIdentity sessionUser = Core.Users.SessionValidator.Validate(ref sessionId, new AclTypeCollection { AclType.CanUploadAndOverwriteData }, PermissionType.Modify);
                AIWriter aiWriter = new AIWriter();
                generatedLookup = aiWriter.GetGeneratedLookup(workerTaskIdentity);

                Logger.LogMessage("Finished GetGeneratedLookup", LogCategory.Information);
            }
            catch (Exception ex)
            {
                LogAndThrowError("Error GetGeneratedLookup: ", ex);
            }
            return generatedLookup;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught")]
        public GeneratedForm GetGeneratedForm(string sessionId, WorkerTaskIdentity workerTaskIdentity)
        {
            ArgumentValidator.ValidateForNotNull("workerTaskIdentity", workerTaskIdentity);

            GeneratedForm generatedForm = null;
            try
            {
                Logger.LogMessage("Begin GetGeneratedForm", LogCategory.Information);
                ResourceIdentity sessionUser = Core.Users.SessionValidator.Validate(ref sessionId, new AclTypeCollection { AclType.CanUploadAndOverwriteData }, PermissionType.Modify);
                AIWriter aiWriter = new AIWriter();
                generatedForm = aiWriter.GetGeneratedForm(workerTaskIdentity, sessionUser);

                Logger.LogMessage("Finished GetGeneratedForm", LogCategory.Information);
            }
            catch (Exception ex)
            {
                LogAndThrowError("Error GetGeneratedForm: ", ex);
            }
            return generatedForm;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "For logging")]
        public GenerativeAIOutput ExecuteGenerativeAIPrompt(string sessionId, GenerativeAIPromptInputs inputs)
        {
            ArgumentValidator.ValidateForNotNull("inputs", inputs);
            // A provider name is required here, because the provider is looked up only by name.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("AIProviderName", inputs.AIProviderName);
            GenerativeAIOutput result = null;
            // Declared before the try so the fallback call in the catch block can reuse the
            // validated user's id.
            ResourceIdentity sessionUser = new ResourceIdentity();

            try
            {
                Logger.LogMessage("Begin ExecuteGenerativeAIPrompt", LogCategory.Information);
                Session result1 = ValidateSession(sessionId);
                sessionUser.Id = result1.ResourceId;

                // Variables are applied to the rule inputs only when there is at least one
                // variable and both InputValue and RuleInputs exist; otherwise the rule inputs are
                // sent as they are.
                if (inputs.InputVariables != null && inputs.InputVariables.Count > 0 && inputs.InputValue != null && inputs.InputValue.RuleInputs != null)
                {
                    inputs.InputValue.RuleInputs.UpdateFromVariables(inputs.InputVariables);
                }

                AIProviderIdentity aiProvider = new AIProviderIdentity { Name = inputs.AIProviderName };

                // Form actions always set SuspendJobOnError, which changes how the catch block
                // treats a JSON markup error.
                if (inputs.IsFormAction)
                {
                    inputs.SuspendJobOnError = true;
                }

                result = ExecuteAIProviderPrompt(aiProvider, inputs, sessionUser);
                Logger.LogMessage("Finished ExecuteGenerativeAIprompt", LogCategory.Information);
            }
            catch (UserException ex)
            {
                // Example: a JsonMarkupValueException with SuspendJobOnError false returns an
                // output with an empty Response, StatusCode set to the error code, the exception
                // message and ExecutionFailed true; with SuspendJobOnError true, as for form
                // actions, the error goes to LogAndThrowError.
                if (ex.ErrorCode == ErrorCode.JsonMarkupValueException && !inputs.SuspendJobOnError)
                {
                    result = new GenerativeAIOutput
                    {
                        Response = string.Empty,
                        StatusCode = (short)ex.ErrorCode,
                        ErrorMessage = ex.Message,
                        ExecutionFailed = true
                    };
                }
                else
                {
                    LogAndThrowError("Error ExecuteGenerativeAIPrompt: ", ex);
                    return result;
                }
            }
            catch (Exception ex)
            {
                // Fallback is chosen by comparing the exception message exactly with the localized
                // FallbackModelFailure text; a message with any other wording goes to
                // LogAndThrowError.
                if (ex.Message == ErrorStrings.GetErrorString(ErrorCode.FallbackModelFailure))
                {   
                    // Set to an empty output before the retry, so this value stands if no
                    // exception escapes but the retry result is not assigned.
                    result = new GenerativeAIOutput();
                    var fallBackAIProviderName = GetSecondaryAIProvider();
                    if (!string.IsNullOrEmpty(fallBackAIProviderName))
                    {
                        AIProviderIdentity fallBackAIProvider = new AIProviderIdentity { Name = fallBackAIProviderName };
                        // The retry runs inside the catch block, so an exception from the
                        // secondary provider is not caught by this method's handlers and
                        // propagates to the caller.
                        result = ExecuteAIProviderPrompt(fallBackAIProvider, inputs, sessionUser);
                        
                    }
                    else
                    {
                        LogAndThrowError("Error ExecuteGenerativeAIPrompt: ", ex);
                    }
                }
                else
                {
                    LogAndThrowError("Error ExecuteGenerativeAIPrompt: ", ex);
                }
                
            }
            return result;
        }

        /// <summary>
        /// Chat variant of prompt execution: a user error is handled by ProcessExceptions, and a
        /// fallback-model failure is retried on the secondary provider and returned at once.
        /// </summary>
        public GenerativeAIOutput ExecuteGenerativeAIChatPrompt(string sessionId, GenerativeAIChatPromptInputs inputs)
        {
            ArgumentValidator.ValidateForNotNull("inputs", inputs);
            // Only PromptText is required here; AIProviderName is not checked before it is used to
            // build the provider identity.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("PromptText", inputs.PromptText);

            GenerativeAIOutput result = null;
            var sessionUser = new ResourceIdentity();

            try
            {
                Logger.LogMessage("Begin ExecuteGenerativeAIChatPrompt", LogCategory.Information);
                // Validate3 returns a result whose ResourceIdentity replaces the empty
                // placeholder; the updated sessionId is also passed on to the provider call.
                sessionUser = (Users.SessionValidator.Validate3(ref sessionId, (AclType)(-1))).ResourceIdentity;
                AIReader aiReader = new AIReader();
                AIProviderIdentity aiProvider = new AIProviderIdentity { Name = inputs.AIProviderName };
                result = ExecuteAIChatProviderPrompt(aiProvider, inputs, sessionUser, sessionId);
                Logger.LogMessage("Finished ExecuteCoPilotGenerativeAIPrompt", LogCategory.Information);
            }
            catch (UserException ex)
            {
                // ProcessExceptions receives result through an out parameter and also returns the
                // output, and that returned output is what the method hands back.
                result = ProcessExceptions(inputs, out result, sessionUser, ex, sessionId);
                return result;
            }
            catch (Exception ex)
            {
                if (ex.Message == ErrorStrings.GetErrorString(ErrorCode.FallbackModelFailure))
                {
                    result = new GenerativeAIOutput();
                    var fallBackAIProviderName = GetSecondaryAIProvider();
                    if (!string.IsNullOrEmpty(fallBackAIProviderName))
                    {
                        AIProviderIdentity fallBackAIProvider = new AIProviderIdentity { Name = fallBackAIProviderName };
                        // The chat fallback returns right after the secondary provider answers; as
                        // with the non-chat version, an exception here escapes the catch block.
                        result = ExecuteAIChatProviderPrompt(fallBackAIProvider, inputs, sessionUser, sessionId);
                        return result;
                    }
                    else
                    {
                        LogAndThrowError("Error ExecuteGenerativeAIPrompt: ", ex);
                    }
                }
                else
                {
                    LogAndThrowError("Error ExecuteCoPilotGenerativeAIPrompt: ", ex);
                }
            }
            return result;
        }

        /// <summary>
        /// Reads a result for an earlier prompt from a provider fetched by a fixed identifier,
        /// using the CopilotStudio communicator.
        /// </summary>
        public GenerativeAIOutput GetGenerativeAIResult(string sessionId, GenerativeAIResultInputs generativeAIResultInputs)
        {
            GenerativeAIOutput result = null;
            try
            {
                // Validation is inside the try, so whatever exception it raises goes through the
                // same handlers as the read itself.
                ArgumentValidator.ValidateForNotNull("generativeAIResultInputs", generativeAIResultInputs);
                Logger.LogMessage("Begin GetGenerativeAIResult", LogCategory.Information);
                var sessionUser = (Users.SessionValidator.Validate3(ref sessionId, (AclType)(-1)));

                AIReader aiReader = new AIReader();
                // The provider is always looked up by this fixed Id, whatever the inputs contain.
                AIProviderIdentity aiProviderIdentity = new AIProviderIdentity { Id = "64764AFA26104A1BAB01CED3D4F4C4B7" };
                Model.Integration.GenerativeAI.AIProvider aiProvider = aiReader.GetAIProvider(aiProviderIdentity);
                result = AICommunicatorFactory.CreateAICommunicator(AIProviderType.CopilotStudio).GetGenerativeAIResult(generativeAIResultInputs, aiProvider, false);

                // An empty ResultId counts as a failure unless the error code is
                // CopilotAnswerNotFoundException; in that case the result is returned unchanged.
                if (string.IsNullOrEmpty(result.ResultId) && result.ErrorCode != ErrorCode.CopilotAnswerNotFoundException)
                {
                    // Chat inputs are built just to carry the provider name and the audit flag
                    // into the shared error-handling helper, along with the original prompt text.
                    var secondaryAIProvider = new GenerativeAIChatPromptInputs
                    {
                        AIProviderName = aiProvider.Summary.Identity.Name,
                        AuditConversation = generativeAIResultInputs.AuditConversation,
                    };

                    result = CheckIfExecutionFailedAndProcessError(secondaryAIProvider, sessionUser.ResourceIdentity,
                        aiProvider, result, generativeAIResultInputs.PromptText, false, true);
                }
                Logger.LogMessage("Finished GetGenerativeAIResult", LogCategory.Information);
            }
            catch (UserException ex)
            {
                // A user error is returned as an output with ExecutionFailed true and the
                // exception message, not thrown; other exceptions go to LogAndThrowError.
                result = new GenerativeAIOutput();
                result.ExecutionFailed = true;
                result.ErrorMessage = ex.Message;
                return result;
            }
            catch (Exception ex)
            {
                LogAndThrowError("Error GetGenerativeAIResult: ", ex);
            }
            return result;
        }
    }
}
