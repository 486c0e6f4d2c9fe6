/*
 * Exposes business-rule operations to SDK callers and forwards each one to a core server over a
 * channel, converting models in both directions. Each public method takes the same path: check the
 * required arguments, open a fresh channel factory in a using block, convert SDK objects with
 * ConvertToCoreModel, call the matching core operation, and copy any core result into a new SDK
 * object with ConvertFromCoreModel. Decision-table and digital-assistant calls go to the core
 * process service, and every other call goes to the core server service. The class declares no
 * fields, so calls need no particular order. Any exception, including one raised by an argument
 * check, is caught, and the result of ExceptionHandler.ProcessExceptionAsFault is thrown in its
 * place.
 */
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model;
using Agility.Sdk.Model.BusinessRules;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Variables;
using DalsaTix.Core.Model.Factories;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Description;
using System.ServiceModel.Web;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// Implements the business rule service, which provides all Agility APIs 
    /// that are related to the management of rule maker's business rules
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class BusinessRuleService : DefaultSdkServiceBehavior, IBusinessRuleService
    {
        /// <summary>
        /// This interface defines AddBusinessRule which create business rules
        /// </summary>
        /// <param name="sessionId">Authentication token</param>
        /// <param name="businessRule">BusinessRule To Create</param>
        public void AddBusinessRule(string sessionId, BusinessRule businessRule)
        {
            // Declared outside the try but assigned and used only inside the using block, after
            // the channel exists, so a conversion failure still disposes the factory before the
            // catch runs.
            DalsaTix.Core.Model.BusinessRules.BusinessRule coreBusinessRule = null;

            try
            {
                // The check runs inside the try, so whatever it raises for a null businessRule
                // reaches the caller through the same fault handling as a core failure.
                ArgumentValidator.ValidateForNotNull("businessRule", businessRule);

                // A new server-service channel factory is built for this single call and disposed
                // when the block ends, whether the call returns or throws.
                using (var contxt = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = contxt.CreateChannel();
                    // The SDK rule is turned into its core counterpart with a direct cast, so a
                    // conversion result of any other type throws here and becomes a fault.
                    coreBusinessRule = (DalsaTix.Core.Model.BusinessRules.BusinessRule)businessRule.ConvertToCoreModel();
                    // The two trailing false flags are fixed values; this method gives the caller
                    // no way to set them.
                    serverService.AddBusinessRule(sessionId, coreBusinessRule, false, false);
                }
            }
            catch (Exception exception)
            {
                // The processed fault replaces the original exception for the caller; every catch
                // in this class passes true as the second argument.
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// This operation is used to save the decision table business rule
        /// </summary>
        /// <param name="sessionId">Session Id of the user</param>
        /// <param name="ruleIdentity">BusinessRuleIdentity of the Business Rule</param>
        /// <param name="data">Business rule decision table data</param>
        /// <param name="saveProcessOptions">SaveProcessOption which has option to save rule version and save refrenced processes as well</param>
        /// <returns>Business Rule Identity</returns>
        public BusinessRuleIdentity SaveDecisionTableRule(string sessionId, BusinessRuleIdentity ruleIdentity, DecisionTable data, SaveProcessOptions saveProcessOptions)
        {
            // The three core objects are filled inside the using block in a set order: identity
            // first, then table data, then save options, each converted from its SDK counterpart.
            DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity coreRuleIdentity = null;
            DalsaTix.Core.Model.BusinessRules.DecisionTable coreData = null;
            DalsaTix.Core.Model.Processes.SaveProcessOptions coreSaveProcessOption = null;
            // Created before the try and filled from the identity the core returns, so the caller
            // gets a new SDK object, not the identity it passed in.
            BusinessRuleIdentity businessRuleIdentity = new BusinessRuleIdentity();

            try
            {
                // All three arguments must be non-null, and they are checked before any channel is
                // opened, so a null input never reaches the core.
                ArgumentValidator.ValidateForNotNull("data", data);
                ArgumentValidator.ValidateForNotNull("saveProcessOptions", saveProcessOptions);
                ArgumentValidator.ValidateForNotNull("businessRuleIdentity", ruleIdentity);
                // Decision-table saves use the core process service rather than the server service
                // that most other methods here use.
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessService service = factory.CreateChannel();
                    coreRuleIdentity = (DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity)ruleIdentity.ConvertToCoreModel();
                    coreData = (DalsaTix.Core.Model.BusinessRules.DecisionTable)data.ConvertToCoreModel();
                    coreSaveProcessOption = (DalsaTix.Core.Model.Processes.SaveProcessOptions)saveProcessOptions.ConvertToCoreModel();
                    // The identity the core returns, not the one sent, is what the caller
                    // receives.
                    DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity saveDecisionTableResult = service.SaveDecisionTableRule(sessionId, coreRuleIdentity, coreData, coreSaveProcessOption);
                    businessRuleIdentity.ConvertFromCoreModel(saveDecisionTableResult);
                    // Returning from inside the using block still disposes the factory, once the
                    // return value is ready.
                    return businessRuleIdentity;
                }
            }
            catch (Exception exception)
            {
                // Validation, conversion and core failures all leave through this single rethrow.
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// This interface defines method to retrieve decision table rule
        /// </summary>
        /// <param name="sessionId">Session Id of the user</param>
        /// <param name="ruleIdentity">BusinessRuleIdentity of the business rule to be retrieved</param>
        /// <returns></returns>
        public DecisionTable GetDecisionTableRule(string sessionId, BusinessRuleIdentity ruleIdentity)
        {
            // An empty table is created up front and filled from the core result; any failure
            // throws, so the caller never receives it from an error path.
            DecisionTable dTable = new DecisionTable();
            DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity coreRuleIdentity = null;
            try
            {
                // Only the identity is checked; sessionId is passed to the core unchecked, as in
                // every method here that takes one.
                ArgumentValidator.ValidateForNotNull("ruleIdentity", ruleIdentity);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessService service = factory.CreateChannel();
                    coreRuleIdentity = (DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity)ruleIdentity.ConvertToCoreModel();
                    // The core lookup goes through the process service, the same one
                    // SaveDecisionTableRule writes through.
                    DalsaTix.Core.Model.BusinessRules.DecisionTable result = service.GetDecisionTableRule(sessionId, coreRuleIdentity);
                    // The core table is copied into the SDK table created above, and that object
                    // is returned after the factory is disposed.
                    dTable.ConvertFromCoreModel(result);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return dTable;
        }

        /// <summary>
        /// This operation is used to save the Digital Assistant (CSDM business rule)
        /// </summary>
        /// <param name="sessionId">Session ID of the user</param>
        /// <param name="digitalAssistantRule">Digital Assistant rule, which stores CSDM rule as a decision table in a different model format</param>
        /// <param name="saveProcessOptions">Save process options</param>
        /// <returns>Business Rule Identity</returns>
        public BusinessRuleIdentity SaveDigitalAssistantRule(string sessionId, DigitalAssistantRule digitalAssistantRule, SaveProcessOptions saveProcessOptions)
        {
            DalsaTix.Core.Model.BusinessRules.DigitalAssistantRule digitalAssistantRuleCore = null;
            DalsaTix.Core.Model.Processes.SaveProcessOptions coreSaveProcessOption = null;
            // Filled from the core's returned identity, as in SaveDecisionTableRule.
            BusinessRuleIdentity businessRuleIdentity = new BusinessRuleIdentity();

            try
            {
                // Both the rule and the options must be non-null; unlike SaveDecisionTableRule, no
                // separate identity argument is taken or checked.
                ArgumentValidator.ValidateForNotNull("digitalAssistantRule", digitalAssistantRule);
                ArgumentValidator.ValidateForNotNull("saveProcessOptions", saveProcessOptions);
                using (var factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var service = factory.CreateChannel();
                    // The rule and options are converted only after the channel is created, in
                    // that order, both with direct casts.
                    digitalAssistantRuleCore = (DalsaTix.Core.Model.BusinessRules.DigitalAssistantRule)digitalAssistantRule.ConvertToCoreModel();
                    coreSaveProcessOption = (DalsaTix.Core.Model.Processes.SaveProcessOptions)saveProcessOptions.ConvertToCoreModel();
                    // The core saves the digital-assistant rule and hands back a core identity,
                    // which is copied into the SDK identity created before the try.
                    var saveDigitalAssistantRuleResult = service.SaveDigitalAssistantRule(sessionId, digitalAssistantRuleCore, coreSaveProcessOption);
                    businessRuleIdentity.ConvertFromCoreModel(saveDigitalAssistantRuleResult);
                    return businessRuleIdentity;
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// This interface defines method to retrieve Digital Assistant
        /// </summary>
        /// <param name="sessionId">Session ID of the user</param>
        /// <param name="ruleIdentity">BusinessRuleIdentity of the business rule to be retrieved</param>
        /// <returns></returns>
        public DigitalAssistantRule GetDigitalAssistantRule(string sessionId, BusinessRuleIdentity ruleIdentity)
        {
            // Returned to the caller only after a successful core read and conversion; on any
            // failure the method throws instead.
            DigitalAssistantRule digitalAssistantRule = new DigitalAssistantRule();
            DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity coreRuleIdentity = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("ruleIdentity", ruleIdentity);
                using (var factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var service = factory.CreateChannel();
                    coreRuleIdentity = (DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity)ruleIdentity.ConvertToCoreModel();
                    // No dedicated core read for digital-assistant rules is used: the rule's
                    // decision table is fetched through GetDecisionTableRule, placed in a new core
                    // DigitalAssistantRule whose DecisionTable is the only property set, and that
                    // wrapper is then converted, so reads share the core call used by
                    // GetDecisionTableRule.
                    var result = new DalsaTix.Core.Model.BusinessRules.DigitalAssistantRule();
                    result.DecisionTable = service.GetDecisionTableRule(sessionId, coreRuleIdentity);
                    digitalAssistantRule.ConvertFromCoreModel(result);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return digitalAssistantRule;
        }

        /// <summary>
        /// This operation is used to update the properties of a BusinessRule.
        /// </summary>
        /// <param name="sessionId">input: Session Id of the user</param>
        /// <param name="revert">input: If revert is true, reverted version of the code gets saved.
        /// If revert is false, new version of the code gets saved.</param>
        /// <param name="businessRule">input: BusinessRule details to be updated</param>
        public void UpdateBusinessRule(string sessionId, bool revert, BusinessRule businessRule)
        {
            // UpdateBusinessRule goes to the server service, not the process service used for
            // decision-table saves.
            DalsaTix.Core.Model.BusinessRules.BusinessRule coreBusinessRule = null;
            try
            {
                // Only the rule is checked; revert is a plain bool and needs no check.
                ArgumentValidator.ValidateForNotNull("businessRule", businessRule);
                using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();
                    coreBusinessRule = (DalsaTix.Core.Model.BusinessRules.BusinessRule)businessRule.ConvertToCoreModel();
                    // revert is forwarded unchanged; this method applies no logic of its own for
                    // either value.
                    serverService.UpdateBusinessRule(sessionId, revert, coreBusinessRule);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// This operation is used to delete a BusinessRule
        /// </summary>
        /// <param name="sessionId">input: Session Id of the user</param>
        /// <param name="businessRuleIdentity">input: contains the id or name to identify the BusinessRule</param>
        public void DeleteBusinessRule(string sessionId, BusinessRuleIdentity businessRuleIdentity)
        {
            // Holds the converted identity sent to the core for the delete.
            DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity coreBusinessRuleId = null;
            try
            {
                // The identity must be non-null; whether it carries an Id, a Name or both is not
                // checked here.
                ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var service = factory.CreateChannel();
                    coreBusinessRuleId = (DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity)businessRuleIdentity.ConvertToCoreModel();
                    // Delete returns nothing, so the caller learns of a failure only through the
                    // thrown fault.
                    service.DeleteBusinessRule(sessionId, coreBusinessRuleId);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// This function will check if business rule exists
        /// </summary>
        /// <param name="sessionId">Session Id of the user</param>
        /// <param name="businessRuleIdentity">BusinessRuleIdentity of the business rule to be retrieved</param>
        /// <returns></returns>
        public bool DoesBusinessRuleExist(string sessionId, BusinessRuleIdentity businessRuleIdentity)
        {
            // Starts false, but it is returned only after the core call succeeds, since every
            // failure throws; a caller never gets this default from an error.
            bool isExist = false;
            DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity coreRuleIdentity = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IServerService service = factory.CreateChannel();
                    coreRuleIdentity = (DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity)businessRuleIdentity.ConvertToCoreModel();
                    // The answer comes entirely from the core; no local lookup or caching is done.
                    isExist = service.DoesBusinessRuleExist(sessionId, coreRuleIdentity);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return isExist;
        }

        /// <summary>
        /// This operation is used to get all rules, processes, global variables that are associated with specified business rule.
        /// </summary>
        /// <param name="sessionId">input: Session Id of the user</param>
        /// <param name="businessRuleIdentity">input: contains the id and name of the business rule</param>
        /// <returns>business rule associations</returns>
        public BusinessRuleAssociations GetBusinessRuleAssociations(string sessionId, BusinessRuleIdentity businessRuleIdentity)
        {
            // Created before the try and filled by conversion, so a successful call returns this
            // object rather than the core instance.
            BusinessRuleAssociations ruleAssociations = new BusinessRuleAssociations();
            DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity coreBusinessRuleId = null;
            DalsaTix.Core.Model.BusinessRules.BusinessRuleAssociations coreRuleAssociations = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var service = factory.CreateChannel();
                    coreBusinessRuleId = (DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity)businessRuleIdentity.ConvertToCoreModel();
                    // The core collects the rules, processes and global variables tied to the
                    // rule; this method only converts what comes back.
                    coreRuleAssociations = service.GetBusinessRuleAssociations(sessionId, coreBusinessRuleId);
                    ruleAssociations.ConvertFromCoreModel(coreRuleAssociations);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return ruleAssociations;
        }

        /// <summary>
        /// This operation is used to get ProcessIdentity of the process that contains a specified
        /// BusinessRule
        /// </summary>
        /// <param name="sessionId">input: Session Id of the user</param>
        /// <param name="businessRuleIdentity">input: contains the id or name of the BusinessRule</param>
        /// <returns>ProcessIdentity of the process containing the ProcessStep</returns>
        public ProcessIdentity GetProcessIdentityForBusinessRule(string sessionId, BusinessRuleIdentity businessRuleIdentity)
        {
            // Filled from the core process identity returned for the rule and returned after the
            // factory is disposed.
            ProcessIdentity processIdentity = new ProcessIdentity();
            DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity coreBusinessRuleIdentity = null;
            DalsaTix.Core.Model.Processes.ProcessIdentity coreStepProcessIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();
                    coreBusinessRuleIdentity = (DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity)businessRuleIdentity.ConvertToCoreModel();
                    // The core result is converted without a local null check; what conversion
                    // does with null is decided by ConvertFromCoreModel.
                    coreStepProcessIdentity = serverService.GetProcessIdentityForBusinessRule(sessionId, coreBusinessRuleIdentity);
                    processIdentity.ConvertFromCoreModel(coreStepProcessIdentity);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return processIdentity;
        }

        /// <summary>
        /// This operation is used to get saved business data.
        /// </summary>
        /// <param name="sessionId">input: Session id</param>
        /// <param name="ruleIdentity">input: BusinessRuleIdentity of the business rule</param>
        /// <returns>BusinessDataVariableCollection</returns>
        public BusinessDataVariableCollection GetBusinessData(string sessionId, BusinessRuleIdentity ruleIdentity)
        {
            // Returned to the caller after being filled from the core variable collection.
            BusinessDataVariableCollection businessDataVariableCollection = new BusinessDataVariableCollection();
            // This new instance is replaced by the converted identity before it is used, so its
            // initial state never reaches the core.
            DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity coreBusinessRuleId = new DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity();
            DalsaTix.Core.Model.Variables.BusinessDataVariableCollection coreBusinessVariableCollection = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("ruleIdentity", ruleIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var service = factory.CreateChannel();
                    coreBusinessRuleId = (DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity)ruleIdentity.ConvertToCoreModel();
                    // The read goes through the server service, the same service SaveBusinessData
                    // writes through.
                    coreBusinessVariableCollection = service.GetBusinessData(sessionId, coreBusinessRuleId);
                    businessDataVariableCollection.ConvertFromCoreModel(coreBusinessVariableCollection);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return businessDataVariableCollection;
        }

        /// <summary>
        /// This operation is used to save business data
        /// </summary>
        /// <param name="sessionId">input: Session id</param>
        /// <param name="ruleIdentity">input: BusinessRuleIdentity of the business rule</param>
        /// <param name="updatedVariables">input: business data variables to be saved</param>
        public void SaveBusinessData(string sessionId, BusinessRuleIdentity ruleIdentity, BusinessDataVariableCollection updatedVariables)
        {
            // As in GetBusinessData, this initial instance is overwritten by the converted
            // identity before the core call.
            DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity coreBusinessRuleId = new DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity();
            // Unlike the identity above, this empty collection is kept: it is the target the SDK
            // variables are converted into.
            DalsaTix.Core.Model.Variables.BusinessDataVariableCollection coreUpdatedVariables = new DalsaTix.Core.Model.Variables.BusinessDataVariableCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("ruleIdentity", ruleIdentity);
                // Both the identity and the variable collection must be non-null before any
                // channel is opened.
                ArgumentValidator.ValidateForNotNull("updatedVariables", updatedVariables);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var service = factory.CreateChannel();
                    coreBusinessRuleId = (DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity)ruleIdentity.ConvertToCoreModel();
                    // The empty core collection created above is handed over as the conversion
                    // target, and that same object is then sent to the core.
                    updatedVariables.ConvertCollectionToCoreModel(coreUpdatedVariables);
                    service.SaveBusinessData(sessionId, coreBusinessRuleId, coreUpdatedVariables);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// This operation is used to evaluate a business rule.
        /// </summary>
        /// <param name="sessionId">input: Session Id of the user</param>
        /// <param name="businessRuleIdentity">input: the id and name of the business rule</param>
        /// <param name="ruleInputs">input: the values of it's dependent variables</param>
        /// <param name="verifyReleasedStatus">input: If verifyReleasedStatus is true, the method validates whether rule being executed is in released status or not. If rule is not in release state this method throws an FaultException</param>
        /// <returns>business rule outputs</returns>
        public BusinessRuleOutputCollection EvaluateBusinessRule(string sessionId, BusinessRuleIdentity businessRuleIdentity, BusinessRuleInputCollection ruleInputs, bool verifyReleasedStatus)
        {
            // Stays null unless the core returns outputs, so a null core result becomes a null
            // return rather than an empty collection.
            BusinessRuleOutputCollection businessRuleOutput = null;
            DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity coreRuleIdentity = null;
            DalsaTix.Core.Model.BusinessRules.BusinessRuleOutputCollection coreOutputCollection = null;
            // Starts as an empty core collection, so when ruleInputs is null the core still
            // receives an empty, non-null input collection.
            DalsaTix.Core.Model.BusinessRules.BusinessRuleInputCollection coreInputs = new DalsaTix.Core.Model.BusinessRules.BusinessRuleInputCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);
                // A non-empty Name is enough on its own; only when Name is null or empty must Id
                // be non-empty. For example, Name "Pricing" with no Id passes, Name "" with Id
                // "17" passes, and both empty fail before any channel opens.
                if (string.IsNullOrEmpty(businessRuleIdentity.Name))
                {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("businessRuleIdentity.Id", businessRuleIdentity.Id);
                }

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();
                    coreRuleIdentity = (DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity)businessRuleIdentity.ConvertToCoreModel();

                    // Inputs are optional; when present they are converted into the core
                    // collection created before the try.
                    if (ruleInputs != null)
                    {
                        ruleInputs.ConvertCollectionToCoreModel(coreInputs);
                    }

                    // The format follows the endpoint that received this request: a JSON endpoint,
                    // as reported by WcfUtilities.IsJsonEndpoint, selects Json, and any other
                    // endpoint keeps the Xml default.
                    DataFormat dataFormat = DataFormat.Xml;
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        dataFormat = DataFormat.Json;
                    }
                    // The caller's session and verifyReleasedStatus are forwarded as given; the
                    // trailing false is fixed here.
                    coreOutputCollection = serverService.EvaluateBusinessRule(sessionId, coreRuleIdentity, coreInputs, verifyReleasedStatus, dataFormat, false);
                    // Only a non-null core result creates an SDK output collection, which is why
                    // the default stays null otherwise.
                    if (coreOutputCollection != null)
                    {
                        businessRuleOutput = new BusinessRuleOutputCollection();
                        businessRuleOutput.ConvertFromCoreModel(coreOutputCollection);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return businessRuleOutput;
        }

        /// <summary>
        /// This operation is used to evaluate a business rule.
        /// </summary>
        /// <param name="businessRuleIdentity">input: the id and name of the business rule</param>
        /// <param name="ruleInputs">input: the values of it's dependent variables</param>
        /// <param name="verifyReleasedStatus">input: If verifyReleasedStatus is true, the method validates whether rule being executed is in released status or not. If rule is not in release state this method throws an FaultException</param>
        /// <returns>business rule outputs</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public BusinessRuleOutputCollection EvaluateBusinessRule2(BusinessRuleIdentity businessRuleIdentity, BusinessRuleInputCollection ruleInputs, bool verifyReleasedStatus)
        {
            // EvaluateBusinessRule2 takes no session from the caller; apart from that it follows
            // EvaluateBusinessRule step for step.
            BusinessRuleOutputCollection businessRuleOutput = null;
            DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity coreRuleIdentity = null;
            DalsaTix.Core.Model.BusinessRules.BusinessRuleOutputCollection coreOutputCollection = null;
            DalsaTix.Core.Model.BusinessRules.BusinessRuleInputCollection coreInputs = new DalsaTix.Core.Model.BusinessRules.BusinessRuleInputCollection();

            try
            {
                // The same rule as EvaluateBusinessRule: Name alone suffices, otherwise Id must be
                // non-empty.
                ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);
                if (string.IsNullOrEmpty(businessRuleIdentity.Name))
                {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("businessRuleIdentity.Id", businessRuleIdentity.Id);
                }

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();
                    coreRuleIdentity = (DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity)businessRuleIdentity.ConvertToCoreModel();

                    // A null ruleInputs leaves coreInputs empty, so the core still receives a
                    // non-null collection.
                    if (ruleInputs != null)
                    {
                        ruleInputs.ConvertCollectionToCoreModel(coreInputs);
                    }

                    // The format is picked from the receiving endpoint exactly as in
                    // EvaluateBusinessRule.
                    DataFormat dataFormat = DataFormat.Xml;
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        dataFormat = DataFormat.Json;
                    }
                    // Because no session is taken from the caller, this evaluation runs under
                    // GlobalSettings.SystemSessionId whoever calls it.
                    coreOutputCollection = serverService.EvaluateBusinessRule(
                        DalsaTix.Core.Model.GlobalSettings.SystemSessionId, // Use the Admin / System Session
                     coreRuleIdentity, coreInputs, verifyReleasedStatus, dataFormat, false);
                    // A null core result leaves the method returning null.
                    if (coreOutputCollection != null)
                    {
                        businessRuleOutput = new BusinessRuleOutputCollection();
                        businessRuleOutput.ConvertFromCoreModel(coreOutputCollection);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return businessRuleOutput;
        }

        /// <summary>
        /// This operation is used to evaluate a business rule.
        /// </summary>
        /// <param name="evaluateBusinessRuleData">input: the class object which stores the id and name of the business rule, business rule inputs, whether  verifyReleasedStatus is true or false and order of business rule outputs</param>
        /// <returns>business rule outputs</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public BusinessRuleOutputCollection EvaluateBusinessRule3(EvaluateBusinessRuleData evaluateBusinessRuleData)
        {
            // EvaluateBusinessRule3 bundles identity, inputs, release check and output order into
            // one argument and, like EvaluateBusinessRule2, evaluates under the system session.
            BusinessRuleOutputCollection businessRuleOutput = null;
            DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity coreRuleIdentity = null;
            DalsaTix.Core.Model.BusinessRules.BusinessRuleOutputCollection coreOutputCollection = null;
            DalsaTix.Core.Model.BusinessRules.BusinessRuleInputCollection coreInputs = new DalsaTix.Core.Model.BusinessRules.BusinessRuleInputCollection();

            try
            {
                // The wrapper is checked before its identity; reversing the order would
                // dereference a null wrapper before the check could report it.
                ArgumentValidator.ValidateForNotNull("evaluateBusinessRuleData", evaluateBusinessRuleData);
                ArgumentValidator.ValidateForNotNull("businessRuleIdentity", evaluateBusinessRuleData.BusinessRuleIdentity);
                // Name-or-Id rule as in EvaluateBusinessRule, applied to the identity inside the
                // wrapper.
                if (string.IsNullOrEmpty(evaluateBusinessRuleData.BusinessRuleIdentity.Name))
                {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("businessRuleIdentity.Id", evaluateBusinessRuleData.BusinessRuleIdentity.Id);
                }

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();
                    coreRuleIdentity = (DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity)evaluateBusinessRuleData.BusinessRuleIdentity.ConvertToCoreModel();

                    // RuleInputs may be null, in which case the core receives the empty collection
                    // created before the try.
                    if (evaluateBusinessRuleData.RuleInputs != null)
                    {
                        evaluateBusinessRuleData.RuleInputs.ConvertCollectionToCoreModel(coreInputs);
                    }

                    DataFormat dataFormat = DataFormat.Xml;
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        dataFormat = DataFormat.Json;
                    }
                    // verifyReleasedStatus is taken from the wrapper, while the session is fixed
                    // to the system session.
                    coreOutputCollection = serverService.EvaluateBusinessRule(
                        DalsaTix.Core.Model.GlobalSettings.SystemSessionId, // Use the Admin / System Session
                     coreRuleIdentity, coreInputs, evaluateBusinessRuleData.VerifyReleasedStatus, dataFormat, false);
                    if (coreOutputCollection != null)
                    {
                        businessRuleOutput = new BusinessRuleOutputCollection();
                        businessRuleOutput.ConvertFromCoreModel(coreOutputCollection);
                        // After conversion the outputs are reordered by OrderOfRuleOutputs; this
                        // runs only when the core returned outputs, so a null result stays null
                        // and no ordering is attempted.
                        businessRuleOutput.UpdateBusinessRuleOutputCollectionBasedOnSpecifiedOrder(evaluateBusinessRuleData.OrderOfRuleOutputs);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return businessRuleOutput;
        }

        /// <summary>
        /// This operation is used to execute a business rule uniquely identified by RuntimeId or name of its business rule.
        /// It executes unreleased version of rule and does not check rule's category.
        /// </summary>
        /// <param name="sessionId">input: Session id of the user</param>
        /// <param name="businessRuleRuntimeIdentity">input: business rule runtime identitiy of the rule to be executed</param>
        /// <param name="ruleInputs">input: rule inputs that are to be passed to the business rule</param>
        /// <returns>business rule outputs</returns>
        public BusinessRuleOutputCollection ExecuteBusinessRule(string sessionId, BusinessRuleRuntimeIdentity businessRuleRuntimeIdentity, BusinessRuleInputCollection ruleInputs)
        {
            // Left null only if the delegated evaluation itself returns null.
            BusinessRuleOutputCollection businessRuleOutput = null;            

            try
            {
                // Only the runtime identity itself is checked here; the Name-or-Id check happens
                // inside EvaluateBusinessRule.
                ArgumentValidator.ValidateForNotNull("businessRuleRuntimeIdentity", businessRuleRuntimeIdentity);
                // An SDK identity built from the runtime identity: Id and Name are copied, Version
                // is set to 0, and EvaluateBusinessRule performs the core conversion.
                BusinessRuleIdentity coreRuleIdentity = new BusinessRuleIdentity
                {
                    Id = businessRuleRuntimeIdentity.Id,
                    Name = businessRuleRuntimeIdentity.Name,
                    Version = 0
                };
               
                // Delegates to EvaluateBusinessRule with the caller's session and
                // verifyReleasedStatus fixed to true, so input handling and format choice are the
                // same as there; a fault thrown by that method is caught below and processed a
                // second time.
                businessRuleOutput = EvaluateBusinessRule(sessionId, coreRuleIdentity, ruleInputs, true);

            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return businessRuleOutput;
        }


        /// <summary>
        /// This operation is used to Get Latest Rule Versions
        /// </summary>
        /// <param name="sessionId">input: Session Id of the user</param>
        /// <param name="businessRuleIdentity">BusinessRuleIdentity of the business rule to be retrieved</param>
        /// <returns></returns>
        public BusinessRuleIdentityCollection GetBusinessRuleVersions(string sessionId, BusinessRuleIdentity businessRuleIdentity)
        {
            // Filled from the core's version list and returned; an empty core list gives an empty
            // collection.
            BusinessRuleIdentityCollection ruleVersions = new BusinessRuleIdentityCollection();
            DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity coreRuleIdentity = null;
            DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentityCollection coreRuleVersions = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = factory.CreateChannel();
                    coreRuleIdentity = (DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity)businessRuleIdentity.ConvertToCoreModel();
                    // The core operation used is GetRuleVersions, with the converted identity.
                    coreRuleVersions = serverService.GetRuleVersions(sessionId, coreRuleIdentity);
                    ruleVersions.ConvertFromCoreModel(coreRuleVersions);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return ruleVersions;
        }

        /// <summary>
        /// This method used to retrieve the business rule.
        /// </summary>
        /// <param name="sessionId">Seesion id of the user.</param>
        /// <param name="businessRuleIdentity">Business rule identity.</param>
        /// <returns>Business rule model.</returns>
        public BusinessRule GetBusinessRule(string sessionId, BusinessRuleIdentity businessRuleIdentity)
        {
            // Created before the try and filled from the core rule after a successful read.
            BusinessRule businessRule = new BusinessRule();
            try
            {
                ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);
                using (var serviceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = serviceChannelFactory.CreateChannel();
                    // With as, a conversion result of another type gives null instead of a cast
                    // exception, and that null is then sent to the core; other methods here use a
                    // direct cast, which throws.
                    var coreRuleIdentity = businessRuleIdentity.ConvertToCoreModel() as DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity;
                    // The trailing false is fixed; callers cannot change it through this method.
                    var coreRule = serverService.GetBusinessRule(sessionId, coreRuleIdentity, false);
                    businessRule.ConvertFromCoreModel(coreRule);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return businessRule;
        }

        /// <summary>
        /// Returns one summary per rule that the core reports for the optional filter; no argument
        /// is checked, and a null filter is sent to the core as null.
        /// </summary>
        public BusinessRuleSummaryCollection GetBusinessRules(string sessionId, BusinessRuleFilter businessRuleFilter)
        {
            BusinessRuleSummaryCollection businessRuleCollection = new BusinessRuleSummaryCollection();
            try
            {
                using (var serviceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = serviceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.BusinessRules.BusinessRuleFilter businessRuleFilterCore = null;
                    if (businessRuleFilter != null)
                    {
                        businessRuleFilterCore = businessRuleFilter.ConvertToCoreModel() as DalsaTix.Core.Model.BusinessRules.BusinessRuleFilter;
                    }
                    // The core operation used is GetBusinessRulesByCategory, given the converted
                    // filter or null.
                    DalsaTix.Core.Model.BusinessRules.BusinessRuleCollection coreRuleCollection = serverService.GetBusinessRulesByCategory(sessionId, businessRuleFilterCore);
                    // The core list is converted whole into SDK rules, and summaries are built
                    // from those; the core list is kept for the SourceControlStatus lookup below.
                    BusinessRuleCollection businessRuleCollectionSdk = new BusinessRuleCollection();
                    businessRuleCollectionSdk.ConvertFromCoreModel(coreRuleCollection);
                    // The Count check only skips the loop; an empty result still returns the empty
                    // summary collection created before the try.
                    if (businessRuleCollectionSdk.Count > 0)
                    {
                        foreach (BusinessRule businessRule in businessRuleCollectionSdk)
                        {
                            BusinessRuleSummary businessRuleSummary = new BusinessRuleSummary();
                            businessRuleSummary.RuleIdentity = new BusinessRuleIdentity();
                            // The identity created on the line above is replaced at once, so the
                            // summary ends up with the value of businessRule.Identity.
                            businessRuleSummary.RuleIdentity = businessRule.Identity;
                            businessRuleSummary.ProcessIdentity = new ProcessIdentity();
                            // Likewise, the new ProcessIdentity is replaced by the rule's own
                            // ProcessIdentity.
                            businessRuleSummary.ProcessIdentity = businessRule.ProcessIdentity;
                            businessRuleSummary.RuleType = businessRule.RuleType;
                            businessRuleSummary.LockedBy = businessRule.LockedBy;
                            // The summary's LastModifiedBy comes from the rule's LastModifiedUser.
                            businessRuleSummary.LastModifiedBy = businessRule.LastModifiedUser;
                            businessRuleSummary.LastModifiedDate = businessRule.LastModifiedDate;
                            // The status is read from the core list by matching Identity.Id and
                            // taking the first match; with no match, FirstOrDefault gives the
                            // default value of the property's type before the cast to short. Each
                            // rule scans the whole core list, so 200 rules take up to 40,000 Id
                            // comparisons.
                            businessRuleSummary.SourceControlStatus = (short)coreRuleCollection.Where(z => z.Identity.Id == businessRule.Identity.Id).Select(z => z.SourceControlStatus).FirstOrDefault();
                            businessRuleCollection.Add(businessRuleSummary);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return businessRuleCollection;
        }

        #region Rule Loggings

        /// <summary>
        /// GetLoggingConfig
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="categoryIdentity"></param>
        /// <returns>RuleLoggingConfigCollection</returns>
        public RuleLoggingConfigCollection GetLoggingConfig(string sessionId, Agility.Sdk.Model.Categories.CategoryIdentity categoryIdentity)
        {
            // Returned after being filled from the core's logging configuration.
            RuleLoggingConfigCollection loggingCollection = new RuleLoggingConfigCollection();
            try
            {
                using (var serviceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = serviceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.Categories.CategoryIdentity coreCategoryId = null;
                    // A null category is sent to the core as null; this method gives null no
                    // meaning of its own.
                    if (categoryIdentity != null)
                    {
                        coreCategoryId = categoryIdentity.ConvertToCoreModel() as DalsaTix.Core.Model.Categories.CategoryIdentity;
                    }
                    var coreRuleLoggingConfigCollection = serverService.GetLoggingConfig(sessionId, coreCategoryId);
                    loggingCollection.ConvertFromCoreModel(coreRuleLoggingConfigCollection);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return loggingCollection;
        }

        /// <summary>
        /// UpdateLoggingConfig
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="loggingCollection"></param>
        public void UpdateLoggingConfig(string sessionId, RuleLoggingConfigCollection loggingCollection)
        {
            try
            {
                using (var serviceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = serviceChannelFactory.CreateChannel();
                    // The core collection is always created, so a null loggingCollection sends an
                    // empty collection, never null.
                    DalsaTix.Core.Model.BusinessRules.RuleLoggingConfigCollection coreloggingCollection = new DalsaTix.Core.Model.BusinessRules.RuleLoggingConfigCollection();
                    if (loggingCollection != null)
                    {
                        loggingCollection.ConvertCollectionToCoreModel(coreloggingCollection);
                    }

                    // The converted collection, empty or filled, is sent as the full update.
                    serverService.UpdateLoggingConfig(sessionId, coreloggingCollection);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// DeleteLogging
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="loggingCollection"></param>
        /// <returns>string</returns>
        public string DeleteLogging(string sessionId, RuleLoggingConfigCollection loggingCollection)
        {
            try
            {
                using (var serviceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = serviceChannelFactory.CreateChannel();
                    // As in UpdateLoggingConfig, a null input becomes an empty core collection
                    // rather than null.
                    DalsaTix.Core.Model.BusinessRules.RuleLoggingConfigCollection coreloggingCollection = new DalsaTix.Core.Model.BusinessRules.RuleLoggingConfigCollection();
                    if (loggingCollection != null)
                    {
                        loggingCollection.ConvertCollectionToCoreModel(coreloggingCollection);
                    }

                    // The string the core returns is passed to the caller unchanged, and the
                    // factory is disposed after it is read.
                    return serverService.DeleteLogging(sessionId, coreloggingCollection);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        #endregion
        #region Client code sample for external Systems

        /// <summary>
        /// This method generates the Soap Json payload for all of the Business Rule methods, including the method for empty 
        /// </summary>
        /// <param name="sessionId">the session id of the current user</param>
        /// <param name="methodName">name of the service method for which payload will be generated e.g. ExecuteBusinessRule</param>
        /// <param name="ruleIdentity">the business rule identity</param>
        /// <returns></returns>
        public JsonPayload GenerateSdkJsonPayload(string sessionId, string methodName, BusinessRuleIdentity ruleIdentity)
        {
            // Filled from the core payload and returned after the factory is disposed.
            JsonPayload apiPayload = new JsonPayload();
            try
            {
                // Only the identity is checked; methodName is forwarded to the core without any
                // check.
                ArgumentValidator.ValidateForNotNull("ruleIdentity", ruleIdentity);
                using (var serviceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = serviceChannelFactory.CreateChannel();
                    // The identity is converted with as, so a result of another type reaches the
                    // core as null rather than throwing.
                    var apiPayloadResult = serverService.GenerateSdkJsonPayloadForBusinessRule(sessionId, methodName, ruleIdentity.ConvertToCoreModel() as DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity);
                    apiPayload.ConvertFromCoreModel(apiPayloadResult);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return apiPayload;
        }

        /// <summary>
        /// Same flow as GenerateSdkJsonPayload, but it forwards a service URL and calls the core's
        /// REST payload operation.
        /// </summary>
        public JsonPayload GenerateRestJsonPayload(string sessionId, string serviceUrl, BusinessRuleIdentity ruleIdentity)
        {
            JsonPayload apiPayload = new JsonPayload();
            try
            {
                // Only ruleIdentity is checked; serviceUrl is forwarded unchecked.
                ArgumentValidator.ValidateForNotNull("ruleIdentity", ruleIdentity);
                using (var serviceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = serviceChannelFactory.CreateChannel();
                    // As above, the identity is converted with as, and the core builds the payload
                    // from the URL and identity.
                    var apiPayloadResult = serverService.GenerateRestSdkJsonPayloadForBusinessRule(sessionId, serviceUrl, ruleIdentity.ConvertToCoreModel() as DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity);
                    apiPayload.ConvertFromCoreModel(apiPayloadResult);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return apiPayload;
        }
        #endregion
    }
}
