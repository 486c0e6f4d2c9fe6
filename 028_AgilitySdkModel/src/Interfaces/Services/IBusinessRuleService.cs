#region Using Directives

using System.ServiceModel;
using Agility.Sdk.Model.BusinessRules;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Server;
using DalsaTix.Integration.Common.ErrorHandling;
using System.Diagnostics.CodeAnalysis;
using Agility.Sdk.Model.Variables;

#endregion

namespace Agility.Sdk.Model.Interfaces.Services
{
    /// <summary>
    /// This is the service interface for the Agility SDK the exposes the business rule
    /// related services.
    /// </summary>
    [ServiceContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "IBusinessRuleService")]
    public interface IBusinessRuleService
    {
        /// <summary>
        /// Adds a new version of a business rule.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="businessRule"></param>
        /// <see cref="Agility.Sdk.Model.BusinessRules.BusinessRule"/>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddBusinessRule(string sessionId, BusinessRule businessRule);

        /// <summary>
        /// Saves a decision table rule.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="ruleIdentity"></param>
        /// <param name="data"></param>
        /// <param name="saveProcessOptions"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BusinessRuleIdentity SaveDecisionTableRule(string sessionId, BusinessRuleIdentity ruleIdentity, DecisionTable data, SaveProcessOptions saveProcessOptions);

        /// <summary>
        /// Gets a decision table rule from the given business rule identifier.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="ruleIdentity"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DecisionTable GetDecisionTableRule(string sessionId, BusinessRuleIdentity ruleIdentity);

        /// <summary>
        /// Save Digital Assistant Rule 
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BusinessRuleIdentity SaveDigitalAssistantRule(string sessionId, DigitalAssistantRule digitalAssistantRule, SaveProcessOptions saveProcessOptions);

        /// <summary>
        /// Get Digital Assistant Rule based on BusinessRuleIdentity
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DigitalAssistantRule GetDigitalAssistantRule(string sessionId, BusinessRuleIdentity ruleIdentity);

        /// <summary>
        /// Updates the details of an existing version of a business rule.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="revert"></param>
        /// <param name="businessRule"></param>
        /// <see cref="Agility.Sdk.Model.BusinessRules.BusinessRule"/>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateBusinessRule(string sessionId, bool revert, BusinessRule businessRule);

        /// <summary>
        /// Deletes a version of a business rule.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="businessRuleIdentity"></param>
        /// <see cref="BusinessRuleIdentity"/>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteBusinessRule(string sessionId, BusinessRuleIdentity businessRuleIdentity);

        /// <summary>
        /// Determines whether the specified business rule version exists on the server.
        /// </summary>
        /// <param name="sessionId">The session id (ticket) for the currently logged in user.</param>
        /// <param name="businessRuleIdentity">The business rule identifier.</param>
        /// <returns>
        /// True when the item exists.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool DoesBusinessRuleExist(string sessionId, BusinessRuleIdentity businessRuleIdentity);

        /// <summary>
        /// Gets the business rule items associated with the specified business rule.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="businessRuleIdentity"></param>
        /// <returns></returns>
        /// <see cref="Agility.Sdk.Model.BusinessRules.BusinessRuleAssociations"/>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BusinessRuleAssociations GetBusinessRuleAssociations(string sessionId, BusinessRuleIdentity businessRuleIdentity);

        /// <summary>
        /// Gets the <see cref="ProcessIdentity"/> from a business rule.
        /// If the business rule is not yet associated with a process this will return null.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="businessRuleIdentity">The business rule.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessIdentity GetProcessIdentityForBusinessRule(string sessionId, BusinessRuleIdentity businessRuleIdentity);

        /// <summary>
        /// Evaluates the business rule.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="businessRuleIdentity"></param>
        /// <param name="ruleInputs"></param>
        /// <param name="verifyReleasedStatus"></param>
        /// <returns></returns>
        /// <see cref="BusinessRuleInputCollection"/>
        /// <see cref="BusinessRuleOutputCollection"/>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BusinessRuleOutputCollection EvaluateBusinessRule(string sessionId, BusinessRuleIdentity businessRuleIdentity, BusinessRuleInputCollection ruleInputs, bool verifyReleasedStatus);        

        /// <summary>
        /// Executes the business rule.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="businessRuleRuntimeIdentity"></param>
        /// <param name="ruleInputs"></param>
        /// <remarks>The <see cref="BusinessRuleIdentity"/> specified in the <see cref="BusinessRuleRuntimeIdentity"/> must already be published.</remarks>
        /// <returns></returns>
        /// <see cref="BusinessRuleInputCollection"/>
        /// <see cref="BusinessRuleOutputCollection"/>
        /// <see cref="BusinessRuleRuntimeIdentity"/>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BusinessRuleOutputCollection ExecuteBusinessRule(string sessionId, BusinessRuleRuntimeIdentity businessRuleRuntimeIdentity, BusinessRuleInputCollection ruleInputs);

        /// <summary>
        /// Gets the different versions of a business rule.
        /// </summary>
        /// <param name="sessionId">The session id for the currently logged in user.</param>
        /// <param name="businessRuleIdentity">The business rule identifier of the filter of which versions should be returned.</param>
        /// <returns>
        /// A business rule identity collection that identifies a particular version of a business rule.
        /// Will be empty when there are no business rules that match the given business rule identifier.
        /// </returns>
        /// <see cref="BusinessRuleIdentity"/>
        /// <see cref="BusinessRuleIdentity.MatchLevel"/>
        /// <see cref="BusinessRuleIdentityCollection"/>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BusinessRuleIdentityCollection GetBusinessRuleVersions(string sessionId, BusinessRuleIdentity businessRuleIdentity);

        /// <summary>
        /// Gets the specified business rule.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="businessRuleIdentity"></param>
        /// <returns></returns>
        /// <see cref="BusinessRule"/>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BusinessRule GetBusinessRule(string sessionId, BusinessRuleIdentity businessRuleIdentity);

        /// <summary>
        /// Gets business rules filtered using the specified business rule filter.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="businessRuleFilter"></param>
        /// <returns>The latest of all versions of the business rules.</returns>
        /// <see cref="BusinessRuleFilter"/>
        /// <see cref="BusinessRuleSummaryCollection"/>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BusinessRuleSummaryCollection GetBusinessRules(string sessionId, BusinessRuleFilter businessRuleFilter);

        /// <summary>
        /// Evaluates the business rule.
        /// </summary>
        /// <param name="businessRuleIdentity"></param>
        /// <param name="ruleInputs"></param>
        /// <param name="verifyReleasedStatus"></param>
        /// <returns></returns>
        /// <see cref="BusinessRuleInputCollection"/>
        /// <see cref="BusinessRuleOutputCollection"/>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BusinessRuleOutputCollection EvaluateBusinessRule2(BusinessRuleIdentity businessRuleIdentity, BusinessRuleInputCollection ruleInputs, bool verifyReleasedStatus);

        /// <summary>
        /// Evaluates the business rule.
        /// </summary>
        /// <param name="evaluateBusinessRuleData"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BusinessRuleOutputCollection EvaluateBusinessRule3(EvaluateBusinessRuleData evaluateBusinessRuleData);

        /// <summary>
        /// gets logging config based on provided category
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RuleLoggingConfigCollection GetLoggingConfig(string sessionId, Categories.CategoryIdentity categoryIdentity);

        /// <summary>
        /// Updates logging config
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateLoggingConfig(string sessionId, RuleLoggingConfigCollection loggingCollection);

        /// <summary>
        /// Deletes the rule execution
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string DeleteLogging(string sessionId, RuleLoggingConfigCollection loggingCollection);

        /// <summary>
        /// Gets the business data for the business rule, using the identity of the business rule.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BusinessDataVariableCollection GetBusinessData(string sessionId, BusinessRuleIdentity ruleIdentity);

        /// <summary>
        /// Save the business data for the business rule, using the identity of the business rule.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveBusinessData(string sessionId, BusinessRuleIdentity ruleIdentity, BusinessDataVariableCollection updatedVariables);

        /// <summary>
        /// Generates a json payload based on the SDK for the given method
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JsonPayload GenerateSdkJsonPayload(string sessionId, string methodName, BusinessRuleIdentity ruleIdentity);

        /// <summary>
        /// Generates a json payload based on the SDK for the given method
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "1#",
            Justification = "Relative URL, fine as per SDK request")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JsonPayload GenerateRestJsonPayload(string sessionId, string serviceUrl, BusinessRuleIdentity ruleIdentity);
    }
}
