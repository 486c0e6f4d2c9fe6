namespace TaldeRo.Sdk
{
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.Client;
    using Agility.Sdk.Model.Factories;
    using System.Security;
    using System.Security.Permissions;
    using System.ServiceModel.Channels;
    
    
    /// <summary>
    /// This class is a wrapper for logging on with the current Windows identity. It uses the same
    /// pattern as the other services: assert, create a single-use channel, call, revert.
    /// </summary>
    public class ClientWindowsService
    {
        
        /// <summary>
        /// This stays null when the parameterless constructor is used. Null is passed on to the
        /// factory creator as it is.
        /// </summary>
        private Binding binding;

        /// <summary>
        /// The protocol is set before any call can be made through this instance.
        /// </summary>
        public ClientWindowsService()
        {
            // This call ensures that security protocol is explicitly set as TLS1.2 for the SDK consumers.
            DalsaTix.Common.Utilities.WcfUtilities.SetSecurityProtocol();
        }
        
        /// <summary>
        /// Both constructors set the protocol, because either one can be the only one a consumer
        /// uses.
        /// </summary>
        public ClientWindowsService(Binding binding)
        {
            // This call ensures that security protocol is explicitly set as TLS1.2 for the SDK consumers.
            DalsaTix.Common.Utilities.WcfUtilities.SetSecurityProtocol();
            // This binding is reused by both log-on methods.
            this.binding = binding;
        }

        /// <summary>
        ///     The LogOnUsingWindowsAuthentication web method
        /// </summary>
        
        /// <remarks>
        ///     <para>
        ///         The LogOnUsingWindowsAuthentication starts a session using the current Windows identity 
        ///         as the logon identity. The returned session identifier must be passed with all other 
        ///         ClientWindowsService method calls.  No other method calls will succeed unless
        ///         this first succeeds.
        ///     </para>
        /// 	<para>
        /// 		Once a session has been started the machine name of the caller is tested against
        /// 		the range of allowed machines specified for the User.  If the caller is not allowed 
        /// 		to User the machine the session is ended immediately and permission denied is 
        /// 		returned.  If Unconditional Logon has been enabled for the User then the caller is 
        /// 		forced to relinquish any session that is using the specified User and given control.
        /// 		Each session also has a maximum period of idleness after which it becomes timed out and
        /// 		inaccessible.  The default is 15 minutes.  Each authorized and valid session method call 
        /// 		resets the session idle timer.
        ///     </para>
        ///     <para>
        ///         All time values returned are the current TaldeRo Server time
        ///     </para>
        /// </remarks>
        
        /// <exception cref="Agility.Sdk.Model.LogonRequiredException">
        ///     The "Logon Required" exception occurs when the endpoint on the server is
        ///     called without starting a session.  To correct this problem call LogOn and
        ///     pass the returned unique session identifier to all subsequent method calls.
        /// </exception>
        /// 
        /// <exception cref="Agility.Sdk.Model.PermissionDeniedException">
        ///     The "Permission Denied" exception occurs when the caller is attempting to
        ///     perform a function on the server for which they do not have
        ///     sufficient privilege.
        /// </exception>
        /// 
        /// <exception cref="Agility.Sdk.Model.VersionMismatchException">
        ///     The Caller is using a different version of the DalsaTix.Web.Service
        ///     web service to that which is running on the server and therefore might be
        ///     requesting the execution of a function that does not exist on the server.
        /// </exception>
        /// 
        /// <exception cref="Agility.Sdk.Model.SystemFailureException">
        ///     The "System Failure" exception occurs when an unexpected error has been
        ///     detected.  The exception message will describe the detected problem.
        /// </exception>
        [
        SecuritySafeCritical]
        public Agility.Sdk.Model.Client.ClientSession3 LogOnUsingWindowsAuthentication(short logOnProtocol, bool unconditionalLogOn, bool checkForSecureSession)
        {
            // The finally block reverts the assert even when the log-on is refused, for example
            // with permission denied.
            try
            {
                // This is an unrestricted assert, so the WCF permission demands stop at this
                // frame.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                // This is the single Assert allowed in this frame.
                permissions.Assert();

                // A new factory is created for each log-on. It is never shared with later calls
                // that use the returned session.
                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientWindowsService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientWindowsServiceChannelFactory(this.binding);

                // The factory is disposed once the session object has been received. The session
                // stays valid on the server after that.
                using (sdkServiceChannelFactory)
                {
                    // Any Windows credentials sent come from how the binding and the factory are
                    // set up, not from arguments passed here.
                    Agility.Sdk.Model.Interfaces.Services.IClientWindowsService clientWindowsService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    return clientWindowsService.LogOnUsingWindowsAuthentication(logOnProtocol, unconditionalLogOn, checkForSecureSession);
                }
            }
            finally
            {
                // This must stay in finally so that a failed log-on does not leave the elevation
                // in place.
                PermissionSet.RevertAssert();
            }
        }
        
        /// <summary>
        ///     The LogOnDesignerUsingWindowsAuthentication web method
        /// </summary>
        
        /// <remarks>
        ///     <para>
        ///         The LogOnDesignerUsingWindowsAuthentication starts a session using the current Windows identity 
        ///         as the logon identity. The returned session identifier must be passed with all other 
        ///         ClientWindowsService method calls.  No other method calls will succeed unless
        ///         this first succeeds.
        ///     </para>
        /// 	<para>
        /// 		Once a session has been started the machine name of the caller is tested against
        /// 		the range of allowed machines specified for the User.  If the caller is not allowed 
        /// 		to User the machine the session is ended immediately and permission denied is 
        /// 		returned.  If Unconditional Logon has been enabled for the User then the caller is 
        /// 		forced to relinquish any session that is using the specified User and given control.
        /// 		Each session also has a maximum period of idleness after which it becomes timed out and
        /// 		inaccessible.  The default is 15 minutes.  Each authorized and valid session method call 
        /// 		resets the session idle timer.
        ///     </para>
        ///     <para>
        ///         All time values returned are the current TaldeRo Server time
        ///     </para>
        /// </remarks>
        
        /// <exception cref="Agility.Sdk.Model.LogonRequiredException">
        ///     The "Logon Required" exception occurs when the endpoint on the server is
        ///     called without starting a session.  To correct this problem call LogOn and
        ///     pass the returned unique session identifier to all subsequent method calls.
        /// </exception>
        /// 
        /// <exception cref="Agility.Sdk.Model.PermissionDeniedException">
        ///     The "Permission Denied" exception occurs when the caller is attempting to
        ///     perform a function on the server for which they do not have
        ///     sufficient privilege.
        /// </exception>
        /// 
        /// <exception cref="Agility.Sdk.Model.VersionMismatchException">
        ///     The Caller is using a different version of the DalsaTix.Web.Service
        ///     web service to that which is running on the server and therefore might be
        ///     requesting the execution of a function that does not exist on the server.
        /// </exception>
        /// 
        /// <exception cref="Agility.Sdk.Model.SystemFailureException">
        ///     The "System Failure" exception occurs when an unexpected error has been
        ///     detected.  The exception message will describe the detected problem.
        /// </exception>
        [
        SecuritySafeCritical]
        public Agility.Sdk.Model.Client.NgClientSession LogOnDesignerUsingWindowsAuthentication(short logOnProtocol, bool unconditionalLogOn, bool checkForSecureSession)
        {
            // The designer variant returns an NgClientSession rather than a ClientSession3. Its
            // arguments are the same as the other log-on method.
            try
            {
                // This is the same unrestricted assert as in the other methods.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                // This is the single Assert allowed in this frame.
                permissions.Assert();

                // A fresh factory is built for each call.
                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IClientWindowsService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkClientWindowsServiceChannelFactory(this.binding);

                // The factory is disposed after the session has been returned.
                using (sdkServiceChannelFactory)
                {
                    // This channel is used for one call.
                    Agility.Sdk.Model.Interfaces.Services.IClientWindowsService clientWindowsService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    return clientWindowsService.LogOnDesignerUsingWindowsAuthentication(logOnProtocol, unconditionalLogOn, checkForSecureSession);
                }
            }
            finally
            {
                // The revert runs whether the call succeeds or fails.
                PermissionSet.RevertAssert();
            }
        }
    }
}
