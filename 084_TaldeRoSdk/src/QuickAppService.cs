using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using Agility.Sdk.Model;
using Agility.Sdk.Model.BusinessRules;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.QuickApps;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.QuickClassification;
using Agility.Sdk.Model.Email;
using DalsaTix.Common.Utilities;
using System.Security;
using System.Security.Permissions;

namespace TaldeRo.Sdk
{
    /// <summary>
    /// Thin client wrapper in which every public method follows one pattern: assert unrestricted
    /// permission, open a channel factory for this call only, make one remote call, then revert the
    /// assertion in finally. A new method should copy that pattern so that the assertion never
    /// outlives the call.
    /// </summary>
    public class QuickAppService
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used. It is handed unchanged to the
        /// factory creator on every call, so whatever that creator does with a null binding decides
        /// the endpoint settings in that case.
        /// </summary>
        System.ServiceModel.Channels.Binding binding;

        public QuickAppService()
        {
            // Runs before any method can build a channel, so the protocol setup is in place by the
            // first call. Both constructors must keep this line.
            WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// The binding is stored, not copied, and is reused by every call made through this
        /// instance. Changing it after construction affects later calls.
        /// </summary>
        public QuickAppService(Binding binding)
        {
            // Repeated here on purpose. This constructor does not chain to the parameterless one,
            // so removing this line would skip the setup for callers that pass a binding.
            WcfUtilities.SetSecurityProtocol();
            this.binding = binding;
        }

        /// <summary>
        /// Get the quick app summaries based on the provided quick app filter.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="quickAppFilter"></param>
        /// <returns></returns>
        [SecuritySafeCritical]
        public QuickAppSummaryCollection GetQuickApps(string sessionId, QuickAppFilter quickAppFilter)
        {
            // The try must begin before the Assert. That way the finally block always pairs the
            // Assert with RevertAssert, even if creating the factory or the remote call throws.
            try 
            { 
                // Under code access security, this stops the permission stack walk at this frame.
                // Partially trusted callers can therefore reach the WCF plumbing, which demands
                // full trust. The [SecuritySafeCritical] attribute is what lets transparent
                // callers invoke this method at all.
                new PermissionSet(PermissionState.Unrestricted).Assert();
                // A factory is created and disposed on every call, so nothing is cached between
                // calls and instances share no channel state. Each call pays the full setup cost.
                using (var factory = SdkServicesCommunicator.CreateSdkQuickAppServiceChannelFactory(this.binding))
                {
                    // The channel is used for exactly one operation. Disposing the factory at the
                    // end of the using block also tears down this channel. The result is returned
                    // only after that disposal completes, and any fault from the remote call
                    // propagates to the caller unchanged.
                    return factory.CreateChannel().GetQuickApps(sessionId, quickAppFilter);
                }
            }
            finally
            {
                // Removes the assertion for this frame only. Without it, the unrestricted
                // assertion would stay in force for any further code run from this frame.
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a specific quick app version, both of identity.Name and identity.Version must be set.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="identity"></param>
        /// <returns></returns>
        [SecuritySafeCritical]
        public QuickApp GetQuickApp(string sessionId, QuickAppIdentity identity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkQuickAppServiceChannelFactory(this.binding))
                {
                    // Both parts of the identity (name and version) must be set, as the summary
                    // states. Nothing is checked here before the call, so any rejection comes from
                    // the remote side.
                    return factory.CreateChannel().GetQuickApp(sessionId, identity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Saves a specific quick app version. 
        /// If there is no version of this quick app, the quick app gets created, 
        /// otherwise a new version is created. All versions have the same identity (name)
        /// but have a different version number which is auto-incremented.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="quickApp"></param>
        /// <returns></returns>
        [SecuritySafeCritical]
        public QuickAppSummary SaveQuickApp(string sessionId, QuickApp quickApp)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkQuickAppServiceChannelFactory(this.binding))
                {
                    // The returned summary reflects what the server stored. Per the summary, the
                    // version number is assigned by the server, so callers should read it from
                    // this result rather than from the object they passed in.
                    return factory.CreateChannel().SaveQuickApp(sessionId, quickApp);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Publishes the quick app version, if the quick app version is the latest,
        /// the quick app then becomes listed in the administration client and can be used
        /// by applications like Interact.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="quickAppIdentity"></param>
        /// <param name="quickApp"></param>
        /// <returns></returns>
        [SecuritySafeCritical]
        public QuickAppSummary PublishQuickApp(string sessionId, QuickAppIdentity quickAppIdentity, QuickApp quickApp)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkQuickAppServiceChannelFactory(this.binding))
                {
                    // Both the identity and the app object are forwarded as given. This wrapper
                    // does not check whether they refer to the same version.
                    return factory.CreateChannel().PublishQuickApp(sessionId, quickAppIdentity, quickApp);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes the specified quickapp either all versions or for the specified version.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="quickAppIdentity">The quick app version to delete.</param>
        /// <param name="deleteAllVersions">When true, deletes all versions of the quick app based on its name.</param>
        [SecuritySafeCritical]
        public void DeleteQuickApp(string sessionId, QuickAppIdentity quickAppIdentity, bool deleteAllVersions)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkQuickAppServiceChannelFactory(this.binding))
                {
                    // When deleteAllVersions is true, the summary says every version sharing the
                    // identity's name is removed, not just the one identified. The flag is passed
                    // through unchanged.
                    factory.CreateChannel().DeleteQuickApp(sessionId, quickAppIdentity, deleteAllVersions);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Locks the quick app so that only the current user can edit it.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="quickAppIdentity"></param>
        [SecuritySafeCritical]
        public void LockQuickApp(string sessionId, QuickAppIdentity quickAppIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkQuickAppServiceChannelFactory(this.binding))
                {
                    // Lock and unlock are separate remote calls with no pairing enforced here. A
                    // caller that locks must arrange its own unlock, including on error paths.
                    factory.CreateChannel().LockQuickApp(sessionId, quickAppIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Unlocks the quick app.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="quickAppIdentity"></param>
        [SecuritySafeCritical]
        public void UnlockQuickApp(string sessionId, QuickAppIdentity quickAppIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkQuickAppServiceChannelFactory(this.binding))
                {
                    // This is an ordinary unlock, as opposed to ForceUnlockQuickApp below. Any
                    // rule about who may unlock is applied on the remote side, not in this
                    // wrapper.
                    factory.CreateChannel().UnlockQuickApp(sessionId, quickAppIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }

        }

        /// <summary>
        /// Gets the quick app associations (processes, functions and edit mask) for the quick app.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="quickAppIdentity"></param>
        /// <returns></returns>
        [SecuritySafeCritical]
        public QuickAppAssociations GetQuickAppAssociations(string sessionId, QuickAppIdentity quickAppIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkQuickAppServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetQuickAppAssociations(sessionId, quickAppIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the quick classification information for the specified classification group and its associated classification functions.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="classificationGroupIdentity"></param>
        /// <returns></returns>
        [SecuritySafeCritical]
        public QuickClassificationInfo GetQuickClassificationInfo(string sessionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkQuickAppServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetQuickClassificationInfo(sessionId, classificationGroupIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Runs a classification training based on the specified quick classification information.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="quickClassificationInfo"></param>
        /// <returns></returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.CaptureSolutions.Classification.ClassificationTrainingResultCollection AnalyzeQuickClassificationTraining(string sessionId, QuickClassificationInfo quickClassificationInfo)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkQuickAppServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().AnalyzeQuickClassificationTraining(sessionId, quickClassificationInfo);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Saves the quick classification group and its associated classification functions based on the specified status.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="quickClassificationInfo"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        [SecuritySafeCritical]
        public QuickClassificationInfo SaveQuickClassificationGroup(string sessionId, QuickClassificationInfo quickClassificationInfo, short status)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkQuickAppServiceChannelFactory(this.binding))
                {
                    // The status value is forwarded as a raw short with no range check here. Its
                    // meaning is defined by the remote service.
                    return factory.CreateChannel().SaveQuickClassificationGroup(sessionId, quickClassificationInfo, status);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Runs a quick classification benchmark and returns the classification rate achieved.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="quickClassificationInfo"></param>
        /// <returns></returns>
        [SecuritySafeCritical]
        public double RunQuickClassificationBenchmark(string sessionId, QuickClassificationInfo quickClassificationInfo)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkQuickAppServiceChannelFactory(this.binding))
                {
                    // The returned rate is passed back exactly as the server computed it. No
                    // scaling or rounding happens in this wrapper.
                    return factory.CreateChannel().RunQuickClassificationBenchmark(sessionId, quickClassificationInfo);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the exposed processes of process folders
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="exposedProcessesFilter"></param>
        /// <returns></returns>
        [SecuritySafeCritical]
        public AllowedProcessCollection GetExposedProcesses(string sessionId, Agility.Sdk.Model.QuickApps.ExposedProcessesFilter exposedProcessesFilter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkQuickAppServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetExposedProcesses(sessionId, exposedProcessesFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }


        /// <summary>
        /// Searches Item Classification groups.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="searchItemFilter"></param>
        /// <returns></returns>
        [SecuritySafeCritical]
        public QuickAppSearchItemResultCollection SearchItems(string sessionId, QuickAppSearchItemsFilter searchItemFilter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkQuickAppServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().SearchItems(sessionId, searchItemFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Forces the unlock on the quick app
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="quickAppIdentity"></param>
        [SecuritySafeCritical]
        public void ForceUnlockQuickApp(string sessionId, QuickAppIdentity quickAppIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkQuickAppServiceChannelFactory(this.binding))
                {
                    // This is kept as a separate operation from UnlockQuickApp, so callers choose
                    // explicitly between an ordinary unlock and a forced one.
                    factory.CreateChannel().ForceUnlockQuickApp(sessionId, quickAppIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the business rule.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="businessRuleIdentity"></param>
        /// <returns></returns>
        [SecuritySafeCritical]
        public BusinessRule GetBusinessRule(string sessionId, Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity businessRuleIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkQuickAppServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetBusinessRule(sessionId, businessRuleIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
  
        }

        /// <summary>
        /// Gets the email server settings.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        [SecuritySafeCritical]
        public EmailServerSettings GetEmailServerSettings(string sessionId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var factory = SdkServicesCommunicator.CreateSdkQuickAppServiceChannelFactory(this.binding))
                {
                    // Only the session is sent. The settings returned are whatever the server
                    // holds for that session's context.
                    return factory.CreateChannel().GetEmailServerSettings(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
    }
}
