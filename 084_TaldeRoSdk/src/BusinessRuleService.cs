/*
 * Wraps the business-rule operations of a remote service as ordinary method calls. Each public
 * method builds a new channel factory from the stored binding, opens a channel, passes its
 * arguments on unchanged and returns whatever the remote call returns. Both constructors call
 * WcfUtilities.SetSecurityProtocol first, and the binding given to the second constructor is the
 * only state kept between calls. Every method follows the same order: assert an unrestricted
 * permission set, create and use the factory, dispose it, then revert the assertion in a finally
 * block. No method checks arguments, catches exceptions or reuses a factory, so remote faults
 * reach the caller directly and each call builds its own factory.
 */
using Agility.Sdk.Model.BusinessRules;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using System.Security;
using System.Security.Permissions;
using DalsaTix.Common.Utilities;
using System.ServiceModel.Channels;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Variables;
using Agility.Sdk.Model.Server;

namespace TaldeRo.Sdk
{
    /// <summary>
    /// An instance holds nothing but the binding, and no method changes it, so one instance can
    /// serve any number of calls in any order.
    /// </summary>
    public class BusinessRuleService
    {
        /// <summary>
        /// Only the second constructor sets this. After the parameterless constructor it stays
        /// null, and every method passes that null to CreateSdkBusinessRuleServiceChannelFactory,
        /// so how a missing binding is handled is up to that factory creator.
        /// </summary>
        private Binding binding;

        public BusinessRuleService()
        {
            // Runs at construction, so the setting is in place before any method opens its first
            // channel. It runs again for every instance created.
            WcfUtilities.SetSecurityProtocol();
        }

        public BusinessRuleService(Binding binding)
        {
            // Runs before the binding is stored, matching the parameterless constructor, so both
            // ways of building the service leave the same setting in place.
            WcfUtilities.SetSecurityProtocol();
            this.binding = binding;
        }

        /// <summary>
        /// SecuritySafeCritical lets transparent callers invoke this method even though it performs
        /// the critical Assert below. Every public method in the class carries the same attribute
        /// for the same reason.
        /// </summary>
        [SecuritySafeCritical]
        public void AddBusinessRule(string sessionId, BusinessRule businessRule)
        {
            try
            {
                var permissionSet = new PermissionSet(PermissionState.Unrestricted);
                // Asserting an unrestricted set stops code-access stack walks at this frame.
                // Callers higher up the stack then do not need the permissions that factory
                // creation and the channel demand. The Assert sits inside the try, so the finally
                // block always pairs with it.
                permissionSet.Assert();
                // A new factory is created for each call and disposed by the using block when the
                // call returns or throws. Nothing from one remote call is reused by the next.
                using (SdkServiceChannelFactory<IBusinessRuleService> sdkBusinessRuleServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkBusinessRuleServiceChannelFactory(binding))
                {
                    // The channel from CreateChannel is used once and not kept. Its lifetime ends
                    // with this statement, and the factory is disposed right after.
                    sdkBusinessRuleServiceChannelFactory.CreateChannel().AddBusinessRule(sessionId, businessRule);
                }
            }
            finally
            {
                // RevertAssert removes the assertion made in this frame. Because it sits in
                // finally, the raised permissions cannot outlast the method, even when the remote
                // call throws.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// The returned identity comes from the remote call. The ruleIdentity argument is only
        /// forwarded and is not updated here.
        /// </summary>
        [SecuritySafeCritical]
        public BusinessRuleIdentity SaveDecisionTableRule(string sessionId, BusinessRuleIdentity ruleIdentity, DecisionTable data, SaveProcessOptions saveProcessOptions)
        {
            try
            {
                var permissionSet = new PermissionSet(PermissionState.Unrestricted);
                permissionSet.Assert();
                using (SdkServiceChannelFactory<IBusinessRuleService> sdkBusinessRuleServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkBusinessRuleServiceChannelFactory(binding))
                {
                    // Returning from inside the using block captures the result first, then
                    // disposes the factory, then runs the finally. This means factory disposal
                    // still happens while the assertion is active.
                    return sdkBusinessRuleServiceChannelFactory.CreateChannel().SaveDecisionTableRule(sessionId, ruleIdentity,data, saveProcessOptions);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Same pattern as SaveDecisionTableRule. The DecisionTable comes straight from the
        /// service, with no local copy or cache.
        /// </summary>
        [SecuritySafeCritical]
        public DecisionTable GetDecisionTableRule(string sessionId, BusinessRuleIdentity ruleIdentity)
        {
            try
            {
                var permissionSet = new PermissionSet(PermissionState.Unrestricted);
                permissionSet.Assert();
                using (SdkServiceChannelFactory<IBusinessRuleService> sdkBusinessRuleServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkBusinessRuleServiceChannelFactory(binding))
                {
                    return sdkBusinessRuleServiceChannelFactory.CreateChannel().GetDecisionTableRule(sessionId, ruleIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// The revert flag is passed to the service unchanged. This wrapper does not branch on it.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateBusinessRule(string sessionId, bool revert, BusinessRule businessRule)
        {
            try
            {
                var permissionSet = new PermissionSet(PermissionState.Unrestricted);
                permissionSet.Assert();
                using (SdkServiceChannelFactory<IBusinessRuleService> sdkBusinessRuleServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkBusinessRuleServiceChannelFactory(binding))
                {
                    sdkBusinessRuleServiceChannelFactory.CreateChannel().UpdateBusinessRule(sessionId, revert, businessRule);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Returns nothing. A failed delete shows up only as an exception from the remote call,
        /// because nothing here catches it.
        /// </summary>
        [SecuritySafeCritical]
        public void DeleteBusinessRule(string sessionId, BusinessRuleIdentity businessRuleIdentity)
        {
            try
            {
                var permissionSet = new PermissionSet(PermissionState.Unrestricted);
                permissionSet.Assert();
                using (SdkServiceChannelFactory<IBusinessRuleService> sdkBusinessRuleServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkBusinessRuleServiceChannelFactory(binding))
                {
                    sdkBusinessRuleServiceChannelFactory.CreateChannel().DeleteBusinessRule(sessionId, businessRuleIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// The bool comes straight from the service. A communication failure throws instead of
        /// returning false, since there is no catch block.
        /// </summary>
        [SecuritySafeCritical]
        public bool DoesBusinessRuleExist(string sessionId, BusinessRuleIdentity businessRuleIdentity)
        {
            try
            {
                var permissionSet = new PermissionSet(PermissionState.Unrestricted);
                permissionSet.Assert();
                using (SdkServiceChannelFactory<IBusinessRuleService> sdkBusinessRuleServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkBusinessRuleServiceChannelFactory(binding))
                {
                    return sdkBusinessRuleServiceChannelFactory.CreateChannel().DoesBusinessRuleExist(sessionId, businessRuleIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// The associations object is whatever the service returns, including null if the service
        /// sends none.
        /// </summary>
        [SecuritySafeCritical]
        public BusinessRuleAssociations GetBusinessRuleAssociations(string sessionId, BusinessRuleIdentity businessRuleIdentity)
        {
            try
            {
                var permissionSet = new PermissionSet(PermissionState.Unrestricted);
                permissionSet.Assert();
                using (SdkServiceChannelFactory<IBusinessRuleService> sdkBusinessRuleServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkBusinessRuleServiceChannelFactory(binding))
                {
                    return sdkBusinessRuleServiceChannelFactory.CreateChannel().GetBusinessRuleAssociations(sessionId, businessRuleIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// The inputs collection and verifyReleasedStatus are forwarded as given. This method does
        /// no validation or filtering of inputs.
        /// </summary>
        [SecuritySafeCritical]
        public BusinessRuleOutputCollection EvaluateBusinessRule(string sessionId, BusinessRuleIdentity businessRuleIdentity, BusinessRuleInputCollection ruleInputs, bool verifyReleasedStatus)
        {
            try
            {
                var permissionSet = new PermissionSet(PermissionState.Unrestricted);
                permissionSet.Assert();
                using (SdkServiceChannelFactory<IBusinessRuleService> sdkBusinessRuleServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkBusinessRuleServiceChannelFactory(binding))
                {
                    return sdkBusinessRuleServiceChannelFactory.CreateChannel().EvaluateBusinessRule(sessionId, businessRuleIdentity, ruleInputs,verifyReleasedStatus );
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Unlike EvaluateBusinessRule, this overload sends no session id. Only the identity, the
        /// inputs and the flag go to the service's EvaluateBusinessRule2 operation.
        /// </summary>
        [SecuritySafeCritical]
        public BusinessRuleOutputCollection EvaluateBusinessRule2(BusinessRuleIdentity businessRuleIdentity, BusinessRuleInputCollection ruleInputs, bool verifyReleasedStatus)
        {
            try
            {
                var permissionSet = new PermissionSet(PermissionState.Unrestricted);
                permissionSet.Assert();
                using (SdkServiceChannelFactory<IBusinessRuleService> sdkBusinessRuleServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkBusinessRuleServiceChannelFactory(binding))
                {
                    return sdkBusinessRuleServiceChannelFactory.CreateChannel().EvaluateBusinessRule2(businessRuleIdentity, ruleInputs, verifyReleasedStatus);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// All arguments travel in one EvaluateBusinessRuleData object, passed as is. A null
        /// argument is forwarded to the remote call rather than rejected here.
        /// </summary>
        [SecuritySafeCritical]
        public BusinessRuleOutputCollection EvaluateBusinessRule3(EvaluateBusinessRuleData evaluateBusinessRuleData)
        {
            try
            {
                var permissionSet = new PermissionSet(PermissionState.Unrestricted);
                permissionSet.Assert();
                using (SdkServiceChannelFactory<IBusinessRuleService> sdkBusinessRuleServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkBusinessRuleServiceChannelFactory(binding))
                {
                    return sdkBusinessRuleServiceChannelFactory.CreateChannel().EvaluateBusinessRule3(evaluateBusinessRuleData);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Takes a BusinessRuleRuntimeIdentity rather than the BusinessRuleIdentity used by the
        /// evaluate methods, and maps to the service's ExecuteBusinessRule operation.
        /// </summary>
        [SecuritySafeCritical]
        public BusinessRuleOutputCollection ExecuteBusinessRule(string sessionId, BusinessRuleRuntimeIdentity businessRuleRuntimeIdentity, BusinessRuleInputCollection ruleInputs)
        {
            try
            {
                var permissionSet = new PermissionSet(PermissionState.Unrestricted);
                permissionSet.Assert();
                using (SdkServiceChannelFactory<IBusinessRuleService> sdkBusinessRuleServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkBusinessRuleServiceChannelFactory(binding))
                {
                    return sdkBusinessRuleServiceChannelFactory.CreateChannel().ExecuteBusinessRule(sessionId, businessRuleRuntimeIdentity, ruleInputs);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// The versions collection is returned exactly as the service builds it. Any ordering comes
        /// from the service, not from this method.
        /// </summary>
        [SecuritySafeCritical]
        public BusinessRuleIdentityCollection GetBusinessRuleVersions(string sessionId, BusinessRuleIdentity businessRuleIdentity)
        {
            try
            {
                var permissionSet = new PermissionSet(PermissionState.Unrestricted);
                permissionSet.Assert();
                using (SdkServiceChannelFactory<IBusinessRuleService> sdkBusinessRuleServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkBusinessRuleServiceChannelFactory(binding))
                {
                    return sdkBusinessRuleServiceChannelFactory.CreateChannel().GetBusinessRuleVersions(sessionId, businessRuleIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Forwards to GetBusinessRule on a fresh channel, following the same assert, call, dispose
        /// and revert order as the other methods.
        /// </summary>
        [SecuritySafeCritical]
        public BusinessRule GetBusinessRule(string sessionId, BusinessRuleIdentity businessRuleIdentity)
        {
            try
            {
                var permissionSet = new PermissionSet(PermissionState.Unrestricted);
                permissionSet.Assert();
                using (SdkServiceChannelFactory<IBusinessRuleService> sdkBusinessRuleServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkBusinessRuleServiceChannelFactory(binding))
                {
                    return sdkBusinessRuleServiceChannelFactory.CreateChannel().GetBusinessRule(sessionId, businessRuleIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// The filter is sent unchanged, so every matching and paging rule lives with the service.
        /// An empty or null filter is not replaced here.
        /// </summary>
        [SecuritySafeCritical]
        public BusinessRuleSummaryCollection GetBusinessRules(string sessionId, BusinessRuleFilter businessRuleFilter)
        {
            try
            {
                var permissionSet = new PermissionSet(PermissionState.Unrestricted);
                permissionSet.Assert();
                using (SdkServiceChannelFactory<IBusinessRuleService> sdkBusinessRuleServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkBusinessRuleServiceChannelFactory(binding))
                {
                    return sdkBusinessRuleServiceChannelFactory.CreateChannel().GetBusinessRules(sessionId, businessRuleFilter);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public RuleLoggingConfigCollection GetLoggingConfig(string sessionId, CategoryIdentity categoryIdentity)
        {
            try
            {
                var permissionSet = new PermissionSet(PermissionState.Unrestricted);
                permissionSet.Assert();
                // The local is named differently from the methods above, but it comes from the
                // same factory creator with the same binding.
                using (SdkServiceChannelFactory<IBusinessRuleService> sdkChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkBusinessRuleServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetLoggingConfig(sessionId, categoryIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Sends the whole logging collection in one call. No partial update or merge happens on
        /// this side.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateLoggingConfig(string sessionId, RuleLoggingConfigCollection loggingCollection)
        {
            try
            {
                var permissionSet = new PermissionSet(PermissionState.Unrestricted);
                permissionSet.Assert();
                using (SdkServiceChannelFactory<IBusinessRuleService> sdkChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkBusinessRuleServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().UpdateLoggingConfig(sessionId,loggingCollection);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// The string result from the service is returned unchanged. This method does not interpret
        /// it.
        /// </summary>
        [SecuritySafeCritical]
        public string DeleteLogging(string sessionId, RuleLoggingConfigCollection loggingCollection)
        {
            try
            {
                var permissionSet = new PermissionSet(PermissionState.Unrestricted);
                permissionSet.Assert();
                using (SdkServiceChannelFactory<IBusinessRuleService> sdkChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkBusinessRuleServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().DeleteLogging(sessionId,loggingCollection);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the business data variables for the given rule identity, read on a new channel
        /// like every other call.
        /// </summary>
        [SecuritySafeCritical]
        public BusinessDataVariableCollection GetBusinessData(string sessionId, BusinessRuleIdentity ruleIdentity)
        {
            try
            {
                var permissionSet = new PermissionSet(PermissionState.Unrestricted);
                permissionSet.Assert();
                using (SdkServiceChannelFactory<IBusinessRuleService> sdkChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkBusinessRuleServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetBusinessData(sessionId, ruleIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Only the variables in updatedVariables are sent. What happens to variables left out of
        /// the collection is up to the service.
        /// </summary>
        [SecuritySafeCritical]
        public void SaveBusinessData(string sessionId, BusinessRuleIdentity ruleIdentity, BusinessDataVariableCollection updatedVariables)
        {
            try
            {
                var permissionSet = new PermissionSet(PermissionState.Unrestricted);
                permissionSet.Assert();
                using (SdkServiceChannelFactory<IBusinessRuleService> sdkChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkBusinessRuleServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().SaveBusinessData(sessionId, ruleIdentity, updatedVariables);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// methodName is forwarded as a plain string and is not checked against this class's own
        /// method names.
        /// </summary>
        [SecuritySafeCritical]
        public JsonPayload GenerateSdkJsonPayload(string sessionId, string methodName, BusinessRuleIdentity ruleIdentity)
        {
            try
            {
                var permissionSet = new PermissionSet(PermissionState.Unrestricted);
                permissionSet.Assert();
                using (SdkServiceChannelFactory<IBusinessRuleService> sdkChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkBusinessRuleServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GenerateSdkJsonPayload(sessionId, methodName, ruleIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// serviceUrl is forwarded as given, without parsing or validation. The last method keeps
        /// the same assert, call, dispose and revert order as the rest.
        /// </summary>
        [SecuritySafeCritical]
        public JsonPayload GenerateRestJsonPayload(string sessionId, string serviceUrl, BusinessRuleIdentity ruleIdentity)
        {
            try
            {
                var permissionSet = new PermissionSet(PermissionState.Unrestricted);
                permissionSet.Assert();
                using (SdkServiceChannelFactory<IBusinessRuleService> sdkChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkBusinessRuleServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GenerateRestJsonPayload(sessionId, serviceUrl, ruleIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
    }
}
