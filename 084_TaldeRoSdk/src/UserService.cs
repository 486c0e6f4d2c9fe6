using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Permissions;
using System.ServiceModel.Channels;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Authentication;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Users;
using DalsaTix.Common.Utilities;

namespace TaldeRo.Sdk
{
    /// <summary>
    /// Class UserService.
    /// </summary>
    public class UserService
    {
        /// <summary>
        /// The binding
        /// </summary>
        private Binding binding;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserService"/> class.
        /// </summary>
        public UserService()
        {
            // WcfUtilities.SetSecurityProtocol runs in every constructor, before any channel is
            // created, so each method below can rely on it having run at least once for this
            // instance.
            WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserService"/> class.
        /// </summary>
        /// <param name="binding">The binding to use.</param>
        /// <remarks>This constructor is provided to allow for the declarative inclusion of services from a client configuration file.</remarks>
        public UserService(Binding binding)
        {
            // This call is repeated here because this constructor does not chain to the
            // parameterless one; removing it would leave instances built from configuration
            // without the protocol setup.
            WcfUtilities.SetSecurityProtocol();
            // The binding may be null. It is handed unchanged to every channel factory call, so a
            // null here means the factory decides which binding to use.
            this.binding = binding;
        }

        /// <summary>
        /// Validates that the authenticated user is authorized to use this service and log them on to Agility.
        /// </summary>
        /// <param name="userIdentity">A User object of type <see cref="T:Agility.Sdk.Model.Users.UserIdentity"></see> which identifies the user.</param>
        /// <returns>Session object of type <see cref="T:Agility.Sdk.Model.Users.Session"></see> which contains information about the logged on user.</returns>
        /// <exception cref="T: System.Security.SecurityException">The caller does not have a required permission. For example, the caller does not have the requisite <see cref="System.Security.Permissions.PermissionSet"></see>, <see cref="System.Security.Permissions.FileIOPermission"></see>, Certificate or <see cref="System.Net.WebPermission"></see>. </exception>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Users.Session LogOn(UserIdentity userIdentity)
        {
            // The try starts before the assert so that the finally block always reverts it,
            // whether the factory, channel or remote call throws.
            try
            {
                // An unrestricted set is asserted so that the channel and network work below is
                // not stopped by a stack walk through less trusted callers. This assert is why the
                // method carries SecuritySafeCritical.
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                // Assert stays in force for this frame until RevertAssert in the finally block.
                // Code added between here and the finally runs with the same elevation.
                dynamicRequests.Assert();
                // A new factory is created and disposed on every call. Nothing is cached between
                // calls, so each call may use a different binding if the field changes, and a
                // failed call leaves no factory behind.
                using (SdkServiceChannelFactory<IUserService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(binding))
                {
                    // The channel is not closed explicitly; its lifetime ends with the factory
                    // disposed by the using block.
                    IUserService communicationChannel = communicationChannelFactory.CreateChannel();
                    // Returning inside the using and try is allowed: the factory is disposed, and
                    // then the assert is reverted, before control reaches the caller.
                    return communicationChannel.LogOn(userIdentity);
                }
            }
            finally
            {
                // RevertAssert removes the assert made in this frame. It must stay in the finally
                // so that a failed call does not leave the elevation active.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Validates that the authenticated user is authorized to use this service and log them on to Agility using a <see cref="T:Agility.Sdk.Model.Users.UserIdentityWithPassword"></see> class.
        /// </summary>
        /// <param name="userIdentityWithPassword">A <see cref="T:Agility.Sdk.Model.Users.UserIdentityWithPassword"></see> which identifies the user.</param>
        /// <returns>Session object of type <see cref="T:Agility.Sdk.Model.Users.Session"></see> which contains information about the logged on user.</returns>
        /// <exception cref="T:System.Security.SecurityException">The caller does not have a required permission. For example, the caller does not have the requisite <see cref="System.Security.Permissions.PermissionSet"></see>, <see cref="System.Security.Permissions.FileIOPermission"></see>, Certificate or <see cref="System.Net.WebPermission"></see>. </exception>
        [SecuritySafeCritical]
        public Session LogOnWithPassword(UserIdentityWithPassword userIdentityWithPassword)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IUserService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(binding))
                {
                    IUserService communicationChannel = communicationChannelFactory.CreateChannel();
                    return communicationChannel.LogOnWithPassword(userIdentityWithPassword);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Logs on the current windows user.
        /// </summary>
        /// <param name="logOnProtocol">The logOn protocol <see cref="T:Agility.Sdk.Model.Users.Enums.LogOnProtocol"/>.</param>
        /// <param name="unconditionalLogOn">whether to logon or not.</param>
        /// <returns>Session object which contains information about the logged on user.</returns>
        [SecuritySafeCritical]
        public Session LogOnWithWindowsAuthentication(short logOnProtocol, bool unconditionalLogOn)
        {
            try
            {
                // The Windows methods use the IWindowsUserService factory, not the IUserService
                // one, so the binding has to suit that contract.
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IWindowsUserService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkWindowsUserServiceChannelFactory(binding))
                {
                    IWindowsUserService communicationChannel = communicationChannelFactory.CreateChannel();
                    // The remote call returns a Session2 even though this method returns a
                    // Session.
                    Session2 tmp = communicationChannel.LogOnWithWindowsAuthentication(logOnProtocol, unconditionalLogOn);
                    // Only these five Session properties are copied into the new object. Any other
                    // data carried by the Session2 result is not returned;
                    // LogOnWithWindowsAuthentication2 returns the full result.
                    return new Session()
                    {
                        DisplayName = ((Session)tmp).DisplayName,
                        IsValid = ((Session)tmp).IsValid,
                        LogonState = ((Session)tmp).LogonState,
                        ResourceId = ((Session)tmp).ResourceId,
                        SessionId = ((Session)tmp).SessionId
                    };
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Logs off from Agility.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <exception cref="T: System.Security.SecurityException">The caller does not have a required permission. For example, the caller does not have the requisite <see cref="System.Security.Permissions.PermissionSet"></see>, <see cref="System.Security.Permissions.FileIOPermission"></see>, Certificate or <see cref="System.Net.WebPermission"></see>. </exception>
        [SecuritySafeCritical]
        public void LogOff(string sessionId)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IUserService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(binding))
                {
                    IUserService communicationChannel = communicationChannelFactory.CreateChannel();
                    communicationChannel.LogOff(sessionId);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Validates the session.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Returns session of type <see cref="T:Agility.Sdk.Model.Users.Session"></see></returns>
        /// <exception cref="T:System.Security.SecurityException">The caller does not have a required permission. For example, the caller does not have the requisite <see cref="System.Security.Permissions.PermissionSet"></see>, <see cref="System.Security.Permissions.FileIOPermission"></see>, Certificate or <see cref="System.Net.WebPermission"></see>. </exception>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Users.Session ValidateSession(string sessionId)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IUserService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(binding))
                {
                    IUserService communicationChannel = communicationChannelFactory.CreateChannel();
                    return communicationChannel.ValidateSession(sessionId);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Gets list of logged on users.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <returns>List of logged on users.</returns>
        [SecuritySafeCritical]
        public LoggedOnUserCollection GetLoggedOnUsers(string sessionId)
        {
            // The result is kept in a local and returned after the finally block, so the assert is
            // reverted before the value leaves the method. This has the same effect as returning
            // from inside the try.
            LoggedOnUserCollection returnValue = null;
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IUserService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(binding))
                {
                    IUserService communicationChannel = communicationChannelFactory.CreateChannel();
                    // If the remote call throws, the exception passes through the finally and the
                    // null initial value is never returned.
                    returnValue = communicationChannel.GetLoggedOnUsers(sessionId);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }

            return returnValue;
        }

        /// <summary>
        /// Gets list of logged on users.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <returns>List of logged on users.</returns>
        [SecuritySafeCritical]
        public LoggedOnUser2Collection GetLoggedOnUsers2(string sessionId)
        {
            // Same pattern as GetLoggedOnUsers, but through GetLoggedOnUsers2, which returns the
            // LoggedOnUser2Collection type.
            LoggedOnUser2Collection returnValue = null;
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IUserService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(binding))
                {
                    IUserService communicationChannel = communicationChannelFactory.CreateChannel();
                    returnValue = communicationChannel.GetLoggedOnUsers2(sessionId);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }

            return returnValue;
        }

        /// <summary>
        /// Logs off logged on users.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="resourceIds">List of resource ids.</param>
        [SecuritySafeCritical]
        public void LogOffUsers2(string sessionId, StringCollection resourceIds)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IUserService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(binding))
                {
                    IUserService communicationChannel = communicationChannelFactory.CreateChannel();
                    // The second argument here is a collection of resource ids. LogOffUsers takes
                    // session ids instead, so the two methods are not interchangeable.
                    communicationChannel.LogOffUsers2(sessionId, resourceIds);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Logs off logged on users.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="sessionIds">List of session ids.</param>
        [SecuritySafeCritical]
        public void LogOffUsers(string sessionId, StringCollection sessionIds)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IUserService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(binding))
                {
                    IUserService communicationChannel = communicationChannelFactory.CreateChannel();
                    // Here the collection holds session ids to end, and sessionId is the caller's
                    // own session.
                    communicationChannel.LogOffUsers(sessionId, sessionIds);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// GetSession(UserIdentity2 userIdentity) : Authenticates a user which is not a System or Windows user, within Agility based on UserIdentity2.
        /// </summary>
        /// <param name="userIdentity">A User object of type <see cref="UserIdentity2" /> which identifies the user who models a user which is neither a System or Widnows user, but an Agility user.</param>
        /// <returns>Session object of type <see cref="Session" /> which contains information about the logged on user.</returns>
        /// <exception cref="T:System.Security.SecurityException">The caller does not have a required permission. For example, the caller does not have the requisite <see cref="System.Security.Permissions.PermissionSet"></see>, <see cref="System.Security.Permissions.FileIOPermission"></see>, Certificate or <see cref="System.Net.WebPermission"></see>. </exception>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Users.Session GetSession(UserIdentity2 userIdentity)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IUserService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(binding))
                {
                    IUserService communicationChannel = communicationChannelFactory.CreateChannel();
                    return communicationChannel.GetSession(userIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// GetSessionWithPassword(UserIdentityWithPassword userIdentity) : Authenticates a user which is not a System or Windows user, within Agility based on UserIdentityWithPassword.
        /// </summary>
        /// <param name="userIdentity">A User object of type <see cref="UserIdentityWithPassword" /> which identifies the user who models a user which is neither a System or Windows user, but an Agility user.</param>
        /// <returns>Session object of type <see cref="Session" /> which contains information about the logged on user.</returns>
        /// <exception cref="T:System.Security.SecurityException">The caller does not have a required permission. For example, the caller does not have the requisite <see cref="System.Security.Permissions.PermissionSet"></see>, <see cref="System.Security.Permissions.FileIOPermission"></see>, Certificate or <see cref="System.Net.WebPermission"></see>. </exception>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Users.Session GetSessionWithPassword(UserIdentityWithPassword userIdentity)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IUserService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(binding))
                {
                    IUserService communicationChannel = communicationChannelFactory.CreateChannel();
                    return communicationChannel.GetSessionWithPassword(userIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// LogOnWithEmailAddress(UserEmailIdentity userEmailIdentity) 
        /// Authenticates users which are not System or Windows users by using email address.
        /// Will use alert footer, alert type, and alert publish method settings which are specified in external system configuration.
        /// </summary>
        /// <param name="userEmailIdentity">A userEmailIdentity object of type <see cref="UserEmailIdentity" /> which identifies the user using the email address.</param>
        /// <returns>Session object of type <see cref="Session" /> which contains information about the logged on user. Or a passcode type in case SendPasscode is true</returns>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Users.Session LogOnWithEmailAddress(UserEmailIdentity userEmailIdentity)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IUserService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(binding))
                {
                    IUserService communicationChannel = communicationChannelFactory.CreateChannel();
                    // As its own comment says, this method can return a passcode state instead of
                    // a full session, so callers should check the returned session before treating
                    // the user as logged on.
                    return communicationChannel.LogOnWithEmailAddress(userEmailIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Validates that the authenticated user is authorized to use this service and log them on to Agility.
        /// </summary>
        /// <param name="userIdentity">A User object of type <see cref="T:Agility.Sdk.Model.Users.UserIdentity"></see> which identifies the user.</param>
        /// <returns>Session object of type <see cref="T:Agility.Sdk.Model.Users.Session2"></see> which contains information about the logged on user.</returns>
        /// <exception cref="T:System.Security.SecurityException">The caller does not have a required permission. For example, the caller does not have the requisite <see cref="System.Security.Permissions.PermissionSet"></see>, <see cref="System.Security.Permissions.FileIOPermission"></see>, Certificate or <see cref="System.Net.WebPermission"></see>. </exception>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Users.Session2 LogOn2(UserIdentity userIdentity)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IUserService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(binding))
                {
                    IUserService communicationChannel = communicationChannelFactory.CreateChannel();
                    return communicationChannel.LogOn2(userIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Validates that the authenticated user is authorized to use this service and log them on to Agility using a <see cref="T:Agility.Sdk.Model.Users.UserIdentityWithPassword"></see> class.
        /// </summary>
        /// <param name="userIdentityWithPassword">A <see cref="T:Agility.Sdk.Model.Users.UserIdentityWithPassword"></see> which identifies the user.</param>
        /// <returns>Session object of type <see cref="T:Agility.Sdk.Model.Users.Session2"></see> which contains information about the logged on user.</returns>
        /// <exception cref="T:System.Security.SecurityException">The caller does not have a required permission. For example, the caller does not have the requisite <see cref="System.Security.Permissions.PermissionSet"></see>, <see cref="System.Security.Permissions.FileIOPermission"></see>, Certificate or <see cref="System.Net.WebPermission"></see>. </exception>
        [SecuritySafeCritical]
        public Session2 LogOnWithPassword2(UserIdentityWithPassword userIdentityWithPassword)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IUserService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(binding))
                {
                    IUserService communicationChannel = communicationChannelFactory.CreateChannel();
                    return communicationChannel.LogOnWithPassword2(userIdentityWithPassword);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Logs on the current windows user.
        /// </summary>
        /// <param name="logOnProtocol">The logOn protocol <see cref="T:Agility.Sdk.Model.Users.Enums.LogOnProtocol"/>.</param>
        /// <param name="unconditionalLogOn">whether to logon or not.</param>
        /// <returns>Session2 object which contains information about the logged on user.</returns>
        [SecuritySafeCritical]
        public Session2 LogOnWithWindowsAuthentication2(short logOnProtocol, bool unconditionalLogOn)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IWindowsUserService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkWindowsUserServiceChannelFactory(binding))
                {
                    IWindowsUserService communicationChannel = communicationChannelFactory.CreateChannel();
                    // The Session2 from the remote call is returned unchanged, unlike
                    // LogOnWithWindowsAuthentication, which copies five fields.
                    return communicationChannel.LogOnWithWindowsAuthentication(logOnProtocol, unconditionalLogOn);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Authenticates users which are not System or Windows users by using email address.
        /// </summary>
        /// <param name="userEmailIdentity">A userEmailIdentity object of type <see cref="UserEmailIdentity" /> which identifies the user using the email address.</param>
        /// <returns>Session object of type <see cref="Session2" /> which contains information about the logged on user.</returns>
        [SecuritySafeCritical]
        public Session2 LogOnWithEmailAddress2(UserEmailIdentity userEmailIdentity)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IUserService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(binding))
                {
                    IUserService communicationChannel = communicationChannelFactory.CreateChannel();
                    return communicationChannel.LogOnWithEmailAddress2(userEmailIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// GetWindowsUser() : Returns a windows user as an XML package containing information about the user.
        /// </summary>
        /// <returns>A string containing the windows user.</returns>
        /// <exception cref="T:System.Security.SecurityException">The caller does not have a required permission. For example, the caller does not have the requisite <see cref="System.Security.Permissions.PermissionSet"></see>, <see cref="System.Security.Permissions.FileIOPermission"></see>, Certificate or <see cref="System.Net.WebPermission"></see>. </exception>
        [SecuritySafeCritical]
        public string GetWindowsUser()
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IWindowsUserService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkWindowsUserServiceChannelFactory(binding))
                {
                    IWindowsUserService communicationChannel = communicationChannelFactory.CreateChannel();
                    return communicationChannel.GetWindowsUser();
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// ChangePassword(string sessionId, string oldPassword, string newPassword) : Changes the password for an authenticated user session.
        /// </summary>
        /// <param name="sessionId">A string containing the session id of a valid, authenticated user.</param>
        /// <param name="oldPassword">A string containing the old password of the user - will be checked against the actual value as validation.</param>
        /// <param name="newPassword">>A string containing the new password for the user.</param>
        /// <returns>LogonState object of type <see cref="T:Agility.Sdk.Model.Users.LogonState"></see> which contains information about the logon state.</returns>
        /// <exception cref="T:System.Security.SecurityException">The caller does not have a required permission. For example, the caller does not have the requisite <see cref="System.Security.Permissions.PermissionSet"></see>, <see cref="System.Security.Permissions.FileIOPermission"></see>, Certificate or <see cref="System.Net.WebPermission"></see>. </exception>
        [SecuritySafeCritical]
        public LogonState ChangePassword(string sessionId, string oldPassword, string newPassword)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IUserService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(binding))
                {
                    IUserService communicationChannel = communicationChannelFactory.CreateChannel();
                    // The remote call receives both passwords as plain strings, and the method
                    // returns the logon state the service reports.
                    return communicationChannel.ChangePassword(sessionId, oldPassword, newPassword);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// GetFederatedAuthenticationSignInUrl(string callbackUrl, AuthenticationProviderIdentity authenticationProviderIdentity, short callbackProtocol, string origin) : Returns a string representation of an XML document containing the URL to redirect the user to to seek authentication from the configured authentication source.
        /// </summary>
        /// <param name="callbackUrl">An optional string containing the Url to redirect to after the authenticating authority has authenticated the user. This is only used in conjucntion with the CallbackProtocol.Federated (callbackProtocol = 1) to persist this url between calls to the Authentication provider to enable federated workflow processing of authentication.</param>
        /// <param name="authenticationProviderIdentity">An <see cref="AuthenticationProviderIdentity" /> object containing information about the authenticating authority configured within Agility.</param>
        /// <param name="callbackProtocol">The <see cref="CallbackProtocol" />enumeration controlling how data is to be returned about the login to the caller.</param>
        /// <param name="origin">>A string containing a URL which identifies the origin of the request. Cross Origin Resource Sharing (CORS) to <see cref="System.Net.AuthenticationSchemes" />.</param>
        /// <returns></returns>
        [SecuritySafeCritical]
        public string GetFederatedAuthenticationSignInUrl(string callbackUrl, AuthenticationProviderIdentity authenticationProviderIdentity, short callbackProtocol, string origin)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IUserService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(binding))
                {
                    IUserService communicationChannel = communicationChannelFactory.CreateChannel();
                    // All four arguments go through unchanged; this method does not check
                    // callbackUrl or origin.
                    return communicationChannel.GetFederatedAuthenticationSignInUrl(callbackUrl, authenticationProviderIdentity, callbackProtocol, origin);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// GetFederatedAuthenticationProvidersForSignIn(string callbackUrl, short callbackProtocol, string origin) Gets the configured authentication providers. These can be displayed for a user to choose an authentication provider interface.
        /// </summary>
        /// <param name="callbackUrl">A string containing the Url to redirect to after the authenticating authority has authenticated the user. This is only used in conjucntion with the <see cref="CallbackProtocol.Federated" /> (callbackProtocol = 1) to persist this url between calls to the Authentication provider to enable federated workflow processing of authentication.</param>
        /// <param name="callbackProtocol">The <see cref="CallbackProtocol" />enumeration controlling how data is to be returned about the login to the caller.</param>
        /// <param name="origin">A string containing a URL which identifies the origin of the request. Cross Origin Resource Sharing (CORS) to <see cref="System.Net.AuthenticationSchemes" />.</param>
        /// <returns>An <see cref="AuthenticationProvidersForSignIn" /> object which specifies the available Authentication Delegate sign in urls.</returns>
        [SecuritySafeCritical]
        public AuthenticationProvidersForSignIn GetFederatedAuthenticationProvidersForSignIn(string callbackUrl, short callbackProtocol, string origin)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IUserService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(binding))
                {
                    IUserService communicationChannel = communicationChannelFactory.CreateChannel();
                    return communicationChannel.GetFederatedAuthenticationProvidersForSignIn(callbackUrl, callbackProtocol, origin);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Instructs Agility to generate a random password for the specified user and save it.
        /// The user will have an email sent to them with the password. The user will be asked to reset this password on next logon
        /// </summary>
        /// <param name="emailAddress">string: email address of the user in question.</param>
        [SecuritySafeCritical]
        public void ForgotPassword(string emailAddress)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IUserService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(binding))
                {
                    IUserService communicationChannel = communicationChannelFactory.CreateChannel();
                    communicationChannel.ForgotPassword(emailAddress);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Saves the new logon password for a forgotten password'
        /// </summary>
        /// <param name="sessionId">The session id of the owner who had forgotten their password.</param>
        /// <param name="newPassword">String - The new logon password</param>
        /// <exception cref="ServiceExceptionFault"></exception>
        [SecuritySafeCritical]
        public void ChangeForgottenPassword(string sessionId, string newPassword)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IUserService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(binding))
                {
                    IUserService communicationChannel = communicationChannelFactory.CreateChannel();
                    communicationChannel.ChangeForgottenPassword(sessionId, newPassword);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Supplies a passcode to an existing session
        /// </summary>
        /// <param name="sessionId">SessionId</param>     
        /// <param name="passcode">string: logon passcode being passed in.</param>
        /// <returns>LogonState: state of the current session logon chain.</returns>
        /// <exception cref="ServiceExceptionFault"></exception>
        [SecuritySafeCritical]
        public LogonState SupplyPasscode(string sessionId, string passcode)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IUserService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(binding))
                {
                    IUserService communicationChannel = communicationChannelFactory.CreateChannel();
                    // The returned LogonState reports how far the session's logon chain has got
                    // after this passcode.
                    return communicationChannel.SupplyPasscode(sessionId, passcode);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Get session for the user specified for a given system.
        /// </summary>
        /// <param name="systemSessionId">string identifying a valid authenticated session of an external trusted system.</param>
        /// <param name="userIdentity">A User object of type <see cref="UserIdentity2" /> which identifies the user for who a session is to be created.</param>
        /// <returns>Session object of type <see cref="Session" /> which contains information about the logged on user.</returns>
        /// <exception cref="ServiceExceptionFault"></exception>
        /// <exception cref="T:System.Security.SecurityException">The caller does not have a required permission. For example, the caller does not have the requisite <see cref="System.Security.Permissions.PermissionSet"></see>, <see cref="System.Security.Permissions.FileIOPermission"></see>, Certificate or <see cref="System.Net.WebPermission"></see>. </exception>
        [SecuritySafeCritical]
        public Agility.Sdk.Model.Users.Session GetSingleSignOnSession(string systemSessionId, UserIdentity2 userIdentity)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IUserService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(binding))
                {
                    IUserService communicationChannel = communicationChannelFactory.CreateChannel();
                    // systemSessionId identifies the calling system's session; userIdentity names
                    // the user the new session is for.
                    return communicationChannel.GetSingleSignOnSession(systemSessionId, userIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// FederatedLogOff(string sessionId) : Logs off from Agility and obtains the Url to log the user off from the federated authentication system.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <returns>A string containing the Url to sign off from federated authentication system.</returns>
        [SecuritySafeCritical]
        public string FederatedLogOff(string sessionId)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IUserService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(binding))
                {
                    IUserService communicationChannel = communicationChannelFactory.CreateChannel();
                    // The session is ended on the server, and the returned URL must still be
                    // followed to sign out of the federated system.
                    return communicationChannel.FederatedLogOff(sessionId);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// GetFederatedAuthenticationProvidersForSignIn2(string callbackUrl, short callbackProtocol, string origin) Gets the configured authentication providers. These can be displayed for a user to choose an authentication provider interface.
        /// </summary>
        /// <param name="callbackUrl">A string containing the Url to redirect to after the authenticating authority has authenticated the user. This is only used in conjucntion with the <see cref="CallbackProtocol.Federated" /> (callbackProtocol = 1) to persist this url between calls to the Authentication provider to enable federated workflow processing of authentication.</param>
        /// <param name="callbackProtocol">The <see cref="CallbackProtocol" />enumeration controlling how data is to be returned about the login to the caller.</param>
        /// <param name="origin">A string containing a URL which identifies the origin of the request. Cross Origin Resource Sharing (CORS) to <see cref="System.Net.AuthenticationSchemes" />.</param>
        /// <returns>An <see cref="AuthenticationProvidersForSignIn2" /> object which specifies the available Authentication Delegate sign in urls.</returns>
        [SecuritySafeCritical]
        public AuthenticationProvidersForSignIn2 GetFederatedAuthenticationProvidersForSignIn2(string callbackUrl, short callbackProtocol, string origin)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IUserService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(binding))
                {
                    IUserService communicationChannel = communicationChannelFactory.CreateChannel();
                    return communicationChannel.GetFederatedAuthenticationProvidersForSignIn2(callbackUrl, callbackProtocol, origin);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the URL to navigate to after successful logon
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <returns>The Url.</returns>
        [SecuritySafeCritical]
        public string GetHomePageUrl(string sessionId)
        {
            try
            {
                PermissionSet dynamicRequests = new PermissionSet(PermissionState.Unrestricted);
                dynamicRequests.Assert();
                using (SdkServiceChannelFactory<IUserService> communicationChannelFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory(binding))
                {
                    IUserService communicationChannel = communicationChannelFactory.CreateChannel();
                    return communicationChannel.GetHomePageUrl(sessionId);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
    }
}
