/*
 * Exposes the remote security operations as instance methods, each forwarding its arguments
 * unchanged to an ISecurityService channel and returning whatever that channel returns. Every
 * method follows the same sequence. It asserts an unrestricted permission set, builds a fresh
 * channel factory from the stored binding through SdkServicesCommunicator, creates one channel and
 * makes one call. It then disposes the factory and reverts the assertion in a finally block. The
 * only shared state is the binding chosen at construction, so the constructor used decides the
 * binding for every later call. Nothing is cached between calls.
 */
using System.Security;
using System.Security.Permissions;
using System.ServiceModel.Channels;
using DalsaTix.Common.Utilities;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Authentication;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Security;
using Agility.Sdk.Model.Server;

// ReSharper disable CheckNamespace

/* *************************
 * DO NOT RENAME NAMESPACE *
 ***************************/

namespace TaldeRo.Sdk
{
    /// <summary>
    /// Calls on one instance share only the binding field. Each method builds its own factory
    /// inside a using block, so no factory is ever reused by a later call.
    /// </summary>
    public class SecurityService
    {
        /// <summary>
        /// Passed to every factory this class creates. Only the constructors assign it, and the
        /// parameterless constructor leaves it null; that null is handed to
        /// CreateSdkSecurityServiceChannelFactory as is.
        /// </summary>
        private Binding binding;

        /// <summary>
        /// Initializes a new instance of the SecurityService class
        /// </summary>
        public SecurityService()
        {
            // Runs in both constructors, so WcfUtilities.SetSecurityProtocol has been called
            // before any method of this instance builds a factory.
            WcfUtilities.SetSecurityProtocol();
        }

        public SecurityService(Binding binding)
        {
            WcfUtilities.SetSecurityProtocol();
            // Stored without a null check, so passing null here gives the same state as the
            // parameterless constructor.
            this.binding = binding;
        }

        #region Security service methods

        /// <summary>
        /// Returns the permission value for one resource and ACL type, passing all three arguments
        /// through unchanged. The short comes back exactly as the channel gives it. The assert,
        /// create, call, dispose and revert steps here are repeated by every method below.
        /// </summary>
        [SecuritySafeCritical]
        public short GetACLPermission(string sessionId, ResourceIdentity resourceIdentity, short aclType)
        {
            // The try begins before the Assert, so the finally's RevertAssert runs whether the
            // Assert, the factory creation or the remote call throws. No exception is caught here;
            // each one propagates to the caller after the revert.
            try
            {
                // An asserted unrestricted set stops permission demands made by the factory and
                // channel code from walking the stack past this frame, so callers of this method
                // need not hold those permissions. It comes first so that factory creation is
                // covered too.
                new PermissionSet(PermissionState.Unrestricted).Assert();

                // A new factory is built for this single call and disposed when the block exits,
                // both after a normal return and when the call throws.
                using (SdkServiceChannelFactory<ISecurityService> channelFactory = SdkServicesCommunicator.CreateSdkSecurityServiceChannelFactory(binding))
                {
                    // The return expression is evaluated inside the using block, so the reply is
                    // obtained before the factory is disposed. Only one channel is created from
                    // each factory.
                    return channelFactory.CreateChannel().GetACLPermission(sessionId, resourceIdentity, aclType);
                }
            }
            finally
            {
                // Removes this frame's assertion so it does not outlive the call. Because the
                // using block ends inside the try, the factory is disposed while the assertion is
                // still in force.
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the SecurityRole the channel yields for securityRoleIdentity. Neither the
        /// identity nor the result is checked locally.
        /// </summary>
        [SecuritySafeCritical]
        public SecurityRole GetSecurityRole(string sessionId, SecurityRoleIdentity securityRoleIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ISecurityService> channelFactory = SdkServicesCommunicator.CreateSdkSecurityServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetSecurityRole(sessionId, securityRoleIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Looks up one token by its identity through a fresh factory and channel. Nothing is
        /// cached, so two calls make two separate remote calls.
        /// </summary>
        [SecuritySafeCritical]
        public SecurityToken GetSecurityToken(string sessionId, SecurityTokenIdentity securityTokenIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ISecurityService> channelFactory = SdkServicesCommunicator.CreateSdkSecurityServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetSecurityToken(sessionId, securityTokenIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// securityTokenFilter is forwarded as given, with no null check, so any selection of
        /// tokens happens on the service side.
        /// </summary>
        [SecuritySafeCritical]
        public SecurityTokenCollection GetSecurityTokens(string sessionId, SecurityTokenFilter securityTokenFilter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ISecurityService> channelFactory = SdkServicesCommunicator.CreateSdkSecurityServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetSecurityTokens(sessionId, securityTokenFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public AuthenticationProvider GetAuthenticationProvider(string sessionId, AuthenticationProviderIdentity authenticationProviderIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ISecurityService> channelFactory = SdkServicesCommunicator.CreateSdkSecurityServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetAuthenticationProvider(sessionId, authenticationProviderIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Takes only the session id and returns an AuthenticationProviderIdentityCollection.
        /// GetAuthenticationProviders below returns full AuthenticationProvider objects instead.
        /// </summary>
        [SecuritySafeCritical]
        public AuthenticationProviderIdentityCollection GetAuthenticationProvidersSummary(string sessionId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ISecurityService> channelFactory = SdkServicesCommunicator.CreateSdkSecurityServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetAuthenticationProvidersSummary(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Builds its own factory, so calling this and the summary method back to back means two
        /// separate factory creations.
        /// </summary>
        [SecuritySafeCritical]
        public AuthenticationProviderCollection GetAuthenticationProviders(string sessionId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ISecurityService> channelFactory = SdkServicesCommunicator.CreateSdkSecurityServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetAuthenticationProviders(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The filtered counterpart of GetSecurityRole; securityRoleFilter reaches the channel
        /// untouched.
        /// </summary>
        [SecuritySafeCritical]
        public SecurityRoleCollection GetSecurityRoles(string sessionId, SecurityRoleFilter securityRoleFilter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ISecurityService> channelFactory = SdkServicesCommunicator.CreateSdkSecurityServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetSecurityRoles(sessionId, securityRoleFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the SecurityRoleIdentity produced by the channel call. This method does not
        /// write it into securityRole, so callers that need the identity must use the return value.
        /// </summary>
        [SecuritySafeCritical]
        public SecurityRoleIdentity AddSecurityRole(string sessionId, SecurityRole securityRole)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ISecurityService> channelFactory = SdkServicesCommunicator.CreateSdkSecurityServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().AddSecurityRole(sessionId, securityRole);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the SecurityTokenIdentity from the channel call; the securityToken argument is
        /// not modified in this method.
        /// </summary>
        [SecuritySafeCritical]
        public SecurityTokenIdentity AddSecurityToken(string sessionId, SecurityToken securityToken)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ISecurityService> channelFactory = SdkServicesCommunicator.CreateSdkSecurityServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().AddSecurityToken(sessionId, securityToken);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public AuthenticationProviderIdentity AddAuthenticationProvider(string sessionId, AuthenticationProvider authenticationProvider)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ISecurityService> channelFactory = SdkServicesCommunicator.CreateSdkSecurityServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().AddAuthenticationProvider(sessionId, authenticationProvider);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns nothing, so a failed remote delete can only reach the caller as an exception,
        /// raised after RevertAssert has run.
        /// </summary>
        [SecuritySafeCritical]
        public void DeleteSecurityRole(string sessionId, SecurityRoleIdentity securityRoleIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ISecurityService> channelFactory = SdkServicesCommunicator.CreateSdkSecurityServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().DeleteSecurityRole(sessionId, securityRoleIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public void DeleteSecurityToken(string sessionId, SecurityTokenIdentity securityTokenIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ISecurityService> channelFactory = SdkServicesCommunicator.CreateSdkSecurityServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().DeleteSecurityToken(sessionId, securityTokenIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public void DeleteAuthenticationProvider(string sessionId, AuthenticationProviderIdentity authenticationProviderIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ISecurityService> channelFactory = SdkServicesCommunicator.CreateSdkSecurityServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().DeleteAuthenticationProvider(sessionId, authenticationProviderIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Sends the whole SecurityRole object, not an identity plus changes, and does not validate
        /// it here.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdateSecurityRole(string sessionId, SecurityRole securityRole)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ISecurityService> channelFactory = SdkServicesCommunicator.CreateSdkSecurityServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateSecurityRole(sessionId, securityRole);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public void UpdateSecurityToken(string sessionId, SecurityToken securityToken)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ISecurityService> channelFactory = SdkServicesCommunicator.CreateSdkSecurityServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateSecurityToken(sessionId, securityToken);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public void UpdateAuthenticationProvider(string sessionId, AuthenticationProvider authenticationProvider)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ISecurityService> channelFactory = SdkServicesCommunicator.CreateSdkSecurityServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UpdateAuthenticationProvider(sessionId, authenticationProvider);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the ACL collection for one resource identity. GetACLInfo below returns the same
        /// collection type, selected by ACL type instead.
        /// </summary>
        [SecuritySafeCritical]
        public ResourceAclCollection GetResourceACLs(string sessionId, ResourceIdentity resourceIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ISecurityService> channelFactory = SdkServicesCommunicator.CreateSdkSecurityServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetResourceACLs(sessionId, resourceIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// aclType is the same short that GetACLPermission accepts and is forwarded unchanged, with
        /// no range check here.
        /// </summary>
        [SecuritySafeCritical]
        public ResourceAclCollection GetACLInfo(string sessionId, short aclType)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ISecurityService> channelFactory = SdkServicesCommunicator.CreateSdkSecurityServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetACLInfo(sessionId, aclType);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Takes a ResourceAclCollection, the type returned by GetResourceACLs, GetACLInfo and
        /// GetCaptureACLInfo, so a collection read from one of those fits this parameter.
        /// </summary>
        [SecuritySafeCritical]
        public void SaveAclInfo(string sessionId, ResourceAclCollection aclInfo)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ISecurityService> channelFactory = SdkServicesCommunicator.CreateSdkSecurityServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().SaveAclInfo(sessionId, aclInfo);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The channel call receives nothing but sessionId; no resource identity is passed.
        /// </summary>
        [SecuritySafeCritical]
        public SecurityTokenIdentityCollection GetSecurityTokensForResource(string sessionId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ISecurityService> channelFactory = SdkServicesCommunicator.CreateSdkSecurityServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetSecurityTokensForResource(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public ResourceAclCollection GetCaptureACLInfo(string sessionId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ISecurityService> channelFactory = SdkServicesCommunicator.CreateSdkSecurityServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetCaptureACLInfo(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Sends unencryptedData over the channel and returns the StringCollection the service
        /// replies with. No encryption is performed locally in this method.
        /// </summary>
        [SecuritySafeCritical]
        public StringCollection EncryptStrings(string sessionId, StringCollection unencryptedData)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ISecurityService> channelFactory = SdkServicesCommunicator.CreateSdkSecurityServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().EncryptStrings(sessionId, unencryptedData);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        #endregion Security service methods
    }
}
