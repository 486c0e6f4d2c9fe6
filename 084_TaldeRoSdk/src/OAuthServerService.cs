using System.ServiceModel.Channels;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.OAuthServer;
using Agility.Sdk.Model.Search;

namespace TaldeRo.Sdk
{
    /// <summary>
    /// OAuth server service
    /// </summary>
    public class OAuthServerService
    {
        #region Constructors

        /// <summary>
        /// Stays null when the default constructor is used, and is passed to the factory as it
        /// stands on every call.
        /// </summary>
        private Binding binding;

        /// <summary>
        /// Default constructor for OAuth server service
        /// </summary>
        /// <remarks>This constructor will be used when the generic calls on the service methods are made</remarks>
        public OAuthServerService()
        {
            // Runs before any channel is built, so every later call from this instance uses the
            // security protocol it sets.
            DalsaTix.Common.Utilities.WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// All-purpose constructor for OAuth server service
        /// </summary>
        /// <param name="binding">The binding type to use in creating the channel</param>
        /// <remarks>This constructor will allow the caller to specify settings that will 
        /// be used when creating the channel</remarks>
        public OAuthServerService(Binding binding)
        {
            // Set up the security protocol before storing the binding, as the default constructor
            // does, so both constructors leave the instance in the same state.
            DalsaTix.Common.Utilities.WcfUtilities.SetSecurityProtocol();
            // The caller keeps this binding object, and every call on this instance builds its
            // channel factory from it, so changes made to it later affect later calls.
            this.binding = binding;
        }

        #endregion

        #region OAuth Server Service

        /// <summary>
        /// Gets OAuth servers
        /// </summary>
        /// <remarks>Calls the IOAuthServerService GetOAuthServers method channel service.</remarks>
        /// <param name="sessionId">The session id</param>
        /// <param name="filter">The text filter</param>
        /// <returns>Collection of OAuth server summary</returns>
        [System.Security.SecuritySafeCritical]
        public OAuthServerSummaryCollection GetOAuthServers(string sessionId, SearchTextFilter filter)
        {
            // Every method here follows the same shape: assert, open a factory, call once, dispose
            // the factory, then revert the assert in finally.
            try
            {
                // The unrestricted assert stops the permission stack walk at this frame, so
                // callers with less trust can still open the channel. It lasts only until the
                // finally block below.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                // A new factory is created for each call and disposed when the using block ends.
                // No channel state is shared between calls.
                using (SdkServiceChannelFactory<IOAuthServerService> factory = SdkServicesCommunicator.CreateSdkOAuthServerServiceChannelFactory(binding))
                {
                    // The return value is read before the using block disposes the factory, so the
                    // caller gets the server's result even though the factory is gone.
                    return factory.CreateChannel().GetOAuthServers(sessionId, filter);
                }
            }
            finally
            {
                // This is in finally so the assert is removed on failure too; otherwise a faulted
                // call would leave full trust in force for the rest of this frame.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes an OAuth server
        /// </summary>
        /// <remarks>Calls the IOAuthServerService DeleteOAuthServer method channel service.</remarks>
        /// <param name="sessionId">The session id</param>
        /// <param name="oAuthServerIdentity">The OAuth server identity</param>
        [System.Security.SecuritySafeCritical]
        public void DeleteOAuthServer(string sessionId, OAuthServerIdentity oAuthServerIdentity)
        {
            try
            {
                // The assert is limited to this call, like in every other method, and is undone in
                // the finally block below.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IOAuthServerService> factory = SdkServicesCommunicator.CreateSdkOAuthServerServiceChannelFactory(binding))
                {
                    // Identity and session are sent unchanged; any check on them happens on the
                    // server.
                    factory.CreateChannel().DeleteOAuthServer(sessionId, oAuthServerIdentity);
                }
            }
            finally
            {
                // Reverted even if the delete throws, so an exception never leaves the asserted
                // permissions active.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds an OAuth server
        /// </summary>
        /// <remarks>Calls the IOAuthServerService AddOAuthServer method channel service.</remarks>
        /// <param name="sessionId">The session id to use for the call.</param>
        /// <param name="oAuthServer">The OAuth server details</param>
        [System.Security.SecuritySafeCritical]
        public void AddOAuthServer(string sessionId, OAuthServer oAuthServer)
        {
            try
            {
                // A frame can hold only one active assert, so each method asserts again inside its
                // own frame rather than relying on another method's assert.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IOAuthServerService> factory = SdkServicesCommunicator.CreateSdkOAuthServerServiceChannelFactory(binding))
                {
                    // The server details object is sent as given, with no client-side check on
                    // null or duplicate entries.
                    factory.CreateChannel().AddOAuthServer(sessionId, oAuthServer);
                }
            }
            finally
            {
                // Removes this frame's assert whether or not the add succeeded.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates the OAuth server
        /// </summary>
        /// <remarks>Calls the IOAuthServerService UpdateOAuthServer method channel service.</remarks>
        /// <param name="sessionId">Session Id to use for the API Call.</param>
        /// <param name="oAuthServer">The OAuth server</param>
        [System.Security.SecuritySafeCritical]
        public void UpdateOAuthServer(string sessionId, OAuthServer oAuthServer)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IOAuthServerService> factory = SdkServicesCommunicator.CreateSdkOAuthServerServiceChannelFactory(binding))
                {
                    // Update and add take the same model type; only the server operation differs.
                    factory.CreateChannel().UpdateOAuthServer(sessionId, oAuthServer);
                }
            }
            finally
            {
                // The revert has to stay in finally so an exception from the update cannot leak
                // full trust.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the OAuth server
        /// </summary>
        /// <remarks>Calls the IOAuthServerService GetOAuthServer method channel service.</remarks>
        /// <param name="sessionId">The session id</param>
        /// <param name="oAuthServerIdentity">The OAuth server identity</param>
        /// <returns>OAuth server associated with the OAuth server identity</returns>
        [System.Security.SecuritySafeCritical]
        public OAuthServer GetOAuthServer(string sessionId, OAuthServerIdentity oAuthServerIdentity)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IOAuthServerService> factory = SdkServicesCommunicator.CreateSdkOAuthServerServiceChannelFactory(binding))
                {
                    // The server's answer is returned as is; any not-found result comes from the
                    // server.
                    return factory.CreateChannel().GetOAuthServer(sessionId, oAuthServerIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        #endregion
    }
}
