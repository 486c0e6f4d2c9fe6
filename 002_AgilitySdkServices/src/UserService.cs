namespace Agility.Sdk.Services
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using System.Web;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Factories;
    using Agility.Sdk.Model.Interfaces.Services;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Http;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Authentication.Saml;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Integration.Common.Utilities;

    /// <summary>
    /// This service exposes user operations.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class UserService : DalsaTix.Common.CustomAttributes.DefaultSdkServiceBehavior, Model.Interfaces.Services.IUserService
    {

        /// <summary>
        /// Performs a log on operation using the user identity provided.
        /// </summary>
        /// <param name="userIdentity">The user identity.</param>
        /// <returns>An object containing the information about the session and the logon state.</returns>
        public Model.Users.Session LogOn(Model.Users.UserIdentity userIdentity)
        {
            Model.Users.Session serverResult = new Model.Users.Session();
            DalsaTix.Core.Model.Users.UserIdentity coreUserIdentity = null;

            try
            {
                // A null identity fails validation inside the try block, so it reaches the caller
                // as a fault like every other error.
                ArgumentValidator.ValidateForNotNull("userIdentity", userIdentity);

                // proxy a request for a guest session to the Server to perform operation
                // we don't support anonymous authentication modes, so a specific logon with a userid/password or windows authentiation is required
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IUserService> factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IUserService userService = factory.CreateChannel();

                    // always unconditional
                    const bool unconditionalLogOn = true;

                    // convert the user identity to the server model
                    coreUserIdentity = userIdentity.ConvertToCoreModel();

                    // perform the logon operation
                    DalsaTix.Core.Model.Users.Session session = userService.LogOn(coreUserIdentity, null, unconditionalLogOn, false, null);
                    serverResult.ConvertFromCoreModel(session);
                }
            }
            catch (Exception e)
            {
                // Every failure, including validation failures and core faults, is converted into
                // a service fault here, so callers only ever see faults.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return serverResult;
        }


        /// <summary>
        /// Performs a log on operation using a user identity and password.
        /// </summary>
        /// <param name="userIdentityWithPassword">The user identity and password.</param>
        /// <returns>An object containing the information about the session and the logon state.</returns>
        public Model.Users.Session LogOnWithPassword(Model.Users.UserIdentityWithPassword userIdentityWithPassword)
        {
            Model.Users.Session serverSessionResult = new Model.Users.Session();
            DalsaTix.Core.Model.Users.UserIdentityWithPassword coreUserIdentityWithPassword = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("userIdentityWithPassword", userIdentityWithPassword);

                // proxy a request for a guest session to the Server to perform operation
                // we don't support anonymous authentication modes, so a specific logon with a userid/password or windows authentiation is required
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IUserService> factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IUserService userService = factory.CreateChannel();

                    // convert the user identity to the server model
                    coreUserIdentityWithPassword = userIdentityWithPassword.ConvertToCoreModel();
                    DalsaTix.Core.Model.Users.Session session = userService.LogOnWithPassword(coreUserIdentityWithPassword);
                    serverSessionResult.ConvertFromCoreModel(session);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return serverSessionResult;
        }


        /// <summary>
        /// Performs a log on operation using Windows Authentication.
        /// </summary>
        /// <param name="logOnProtocol">The log on protocol.</param>
        /// <param name="unconditionalLogOn">Unconditional log on.</param>
        /// <returns>An object containing the information about the session and the logon state.</returns>
        /// <exception cref="Server.Common.ErrorHandling.UserException"><c>DalsaTix.Common.ErrorHandling.UserException</c>.</exception>
        public Model.Users.Session LogOnWithWindowsAuthentication(short logOnProtocol, bool unconditionalLogOn)
        {
            Model.Users.Session serverResult = new Model.Users.Session();
            try
            {
                // The caller must arrive with an authenticated Windows identity. Without a
                // security context, or if the identity is unauthenticated, a user exception with
                // the Windows-auth "no user name" code is raised before any core call is made.
                if ((ServiceSecurityContext.Current == null) || (!ServiceSecurityContext.Current.WindowsIdentity.IsAuthenticated))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.EinsteinLogonNoUserNameSuppliedWindowsAuthMode);
                }

                // proxy a request to the Server to perform logon
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IUserService> factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IUserService userService = factory.CreateChannel();
                    DalsaTix.Core.Model.Users.UserIdentity userIdentity = new DalsaTix.Core.Model.Users.UserIdentity();
                    // The short is cast straight to LogOnProtocol and is not validated here.
                    userIdentity.LogOnProtocol = (LogOnProtocol)logOnProtocol;
                    userIdentity.UnconditionalLogOn = unconditionalLogOn;
                    // The user id is the Windows account name taken from the operation's security
                    // context, not anything supplied by the client.
                    userIdentity.UserId = OperationContext.Current.ServiceSecurityContext.WindowsIdentity.Name;
                    // The unconditionalLogOn argument is passed to the core server only through
                    // userIdentity.UnconditionalLogOn. The separate flag in this call is fixed at
                    // false.
                    DalsaTix.Core.Model.Users.Session session = userService.LogOn(userIdentity, null, false, false, null);
                    serverResult.ConvertFromCoreModel(session);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return serverResult;
        }


        /// <summary>
        /// Performs a log on operation using an email address and optionally the email address' password.
        /// </summary>
        /// <param name="userEmailIdentity">The user email identity.</param>
        /// <returns>An object containing the information about the session and the logon state.</returns>
        public Model.Users.Session LogOnWithEmailAddress(Model.Users.UserEmailIdentity userEmailIdentity)
        {
            Model.Users.Session serverResult = new Model.Users.Session();
            DalsaTix.Core.Model.Users.UserEmailIdentity coreModelUserEmailIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("userEmailIdentity", userEmailIdentity);

                // proxy a request for a guest session to the Server to perform operation
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IUserService> factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IUserService userService = factory.CreateChannel();

                    // convert the user email identity to the server model
                    coreModelUserEmailIdentity = userEmailIdentity.ConvertToCoreModel();

                    // always email unconditional
                    const bool unconditionalLogOn = true;

                    // perform the logon operation
                    DalsaTix.Core.Model.Users.Session session = userService.LogOnWithEmailAddress(coreModelUserEmailIdentity, null, unconditionalLogOn);

                    // convert the return object to the SDK model
                    serverResult.ConvertFromCoreModel(session);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return serverResult;
        }


        /// <summary>
        /// Logs off the session.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>System.String.</returns>
        public string FederatedLogOff(string sessionId)
        {
            try
            {
                // proxy log off request to the server to dispose of session
                using (var factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    var userService = factory.CreateChannel();

                    // This returns whatever string the core server returns for the federated log
                    // off. No check is made here on the session id.
                    return userService.FederatedLogOff(sessionId);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }


        /// <summary>
        /// Logs off the session.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        public void LogOff(string sessionId)
        {
            try
            {
                // proxy log off request to the server to dispose of session
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IUserService> factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IUserService userService = factory.CreateChannel();
                    // The session is closed with the LogOff logon state type.
                    userService.LogOff(sessionId, DalsaTix.Core.Model.Enumerations.LogonStateType.LogOff);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }


        /// <summary>
        /// Logs the off users.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="sessionIds">The session ids.</param>
        public void LogOffUsers(string sessionId, Model.Server.StringCollection sessionIds)
        {
            DalsaTix.Core.Model.StringCollection coreSessionIds = new DalsaTix.Core.Model.StringCollection();

            try
            {
                // proxy log off request to the server to dispose of session
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IUserService> factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IUserService userService = factory.CreateChannel();

                    // A null list of session ids is sent as an empty collection, so the core
                    // server never receives null.
                    if (sessionIds != null)
                    {
                        foreach (string id in sessionIds)
                        {
                            coreSessionIds.Add(id);
                        }
                    }
                    userService.LogOffUsers(sessionId, coreSessionIds);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }


        /// <summary>
        /// Logs the off users2.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="resourceIds">The resource ids.</param>
        public void LogOffUsers2(string sessionId, Model.Server.StringCollection resourceIds)
        {
            DalsaTix.Core.Model.StringCollection coreResourceIds = new DalsaTix.Core.Model.StringCollection();

            try
            {
                // proxy log off request to the server to dispose of session
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IUserService> factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IUserService userService = factory.CreateChannel();

                    // A null list of resource ids is sent as an empty collection.
                    if (resourceIds != null)
                    {
                        foreach (string id in resourceIds)
                        {
                            coreResourceIds.Add(id);
                        }
                    }
                    userService.LogOffUsers2(sessionId, coreResourceIds);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }


        /// <summary>
        /// Validates the session.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>The session using the session id.</returns>
        public Model.Users.Session ValidateSession(string sessionId)
        {
            Model.Users.Session serverResult = new Model.Users.Session();

            try
            {
                // proxy validation request to the server
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IUserService> factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IUserService userService = factory.CreateChannel();

                    DalsaTix.Core.Model.Users.Session serverSessionResult = new DalsaTix.Core.Model.Users.Session();

                    try
                    {
                        // Session validation asks the core server for all ACL types, Execute
                        // permission, and any logon protocol.
                        serverSessionResult = userService.ValidateSession(sessionId, false, AclType.All, PermissionType.Execute, LogOnProtocol.All, false);
                    }
                    catch (Exception e)
                    {
                        // An invalid session is not treated as an error. The empty core session
                        // created above is converted instead, so callers get a session object
                        // rather than a fault. Every other error code is rethrown and becomes a
                        // fault.
                        if (ExceptionHandler.GetErrorCode(e) != ErrorCode.EinsteinSessionInvalid)
                        {
                            throw;
                        }
                    }

                    serverResult.ConvertFromCoreModel(serverSessionResult);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return serverResult;
        }


        /// <summary>
        /// Gets the logged on users.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>Collection of logged on users.</returns>
        public Model.Resources.LoggedOnUserCollection GetLoggedOnUsers(string sessionId)
        {
            Model.Resources.LoggedOnUserCollection serverUserList = null;

            try
            {
                // proxy a request to the Resource Service on the Server to perform operation
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IResourceService> factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Resources.LoggedOnUserCollection coreUserList = factory.CreateChannel().GetLoggedOnUsers(sessionId);
                    // A null result from the core server is returned to the caller as null, not as
                    // an empty collection.
                    if (coreUserList != null)
                    {
                        serverUserList = new Model.Resources.LoggedOnUserCollection();
                        serverUserList.ConvertFromCoreModel(coreUserList);
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return serverUserList;
        }


        /// <summary>
        /// Gets the logged on users.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>Collection of logged on users.</returns>
        public Model.Resources.LoggedOnUser2Collection GetLoggedOnUsers2(string sessionId)
        {
            Model.Resources.LoggedOnUser2Collection serverUserList = null;

            try
            {
                // proxy a request to the User Service on the Server to perform operation
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IUserService> factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Resources.LoggedOnUser2Collection coreUserList = factory.CreateChannel().GetLoggedOnUsers2(sessionId);
                    // A null result from the core server is returned to the caller as null, not as
                    // an empty collection.
                    if (coreUserList != null)
                    {
                        serverUserList = new Model.Resources.LoggedOnUser2Collection();
                        serverUserList.ConvertFromCoreModel(coreUserList);
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return serverUserList;
        }


        /// <summary>
        /// Gets the session for the user identity provided.
        /// </summary>
        /// <param name="userIdentity">The user identity.</param>
        /// <returns>The session data associated with the user.</returns>
        public Model.Users.Session GetSession(Model.Users.UserIdentity2 userIdentity)
        {
            Model.Users.Session sdkSession = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("userIdentity", userIdentity);

                // call the Server to get the session data
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IServerService service = factory.CreateChannel();
                    DalsaTix.Core.Model.Users.UserIdentity2 coreUserIdentity = userIdentity.ConvertToCoreModel();
                    // The lookup uses only the user id and logon protocol from the converted
                    // identity.
                    DalsaTix.Core.Model.Users.Session coreSession = service.GetSessionId(coreUserIdentity.UserId, (short)coreUserIdentity.LogOnProtocol, null);

                    // When the core server finds no session, the method returns null, not an empty
                    // session.
                    if (coreSession != null)
                    {
                        sdkSession = new Model.Users.Session();
                        sdkSession.ConvertFromCoreModel(coreSession);
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return sdkSession;
        }


        /// <summary>
        /// Gets the single sign on session.
        /// </summary>
        /// <param name="systemSessionId">The system session identifier.</param>
        /// <param name="userIdentity">The user identity.</param>
        /// <returns>The session data associated with the user.</returns>
        public Agility.Sdk.Model.Users.Session GetSingleSignOnSession(string systemSessionId, Agility.Sdk.Model.Users.UserIdentity2 userIdentity)
        {
            Model.Users.Session sdkSession = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("userIdentity", userIdentity);

                // call the Server to get the session data
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IServerService service = factory.CreateChannel();
                    DalsaTix.Core.Model.Users.UserIdentity2 coreUserIdentity = userIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Users.Session coreSession = service.GetSingleSignOnSession(systemSessionId, coreUserIdentity);

                    // When the core server returns no session, the method returns null.
                    if (coreSession != null)
                    {
                        sdkSession = new Model.Users.Session();
                        sdkSession.ConvertFromCoreModel(coreSession);
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return sdkSession;
        }


        /// <summary>
        /// Gets the session with password.
        /// </summary>
        /// <param name="userIdentity">The user identity.</param>
        /// <returns>The session data associated with the user.</returns>
        public Model.Users.Session GetSessionWithPassword(Model.Users.UserIdentityWithPassword userIdentity)
        {
            Agility.Sdk.Model.Users.Session sdkSession = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("userIdentity", userIdentity);

                // call the Server to get the session data
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IUserService> factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IUserService service = factory.CreateChannel();
                    DalsaTix.Core.Model.Users.UserIdentityWithPassword coreUserIdentity = userIdentity.ConvertToCoreModel();
                    // The credentials are passed to the core server as separate user id, password
                    // and protocol values.
                    DalsaTix.Core.Model.Users.Session coreSession = service.GetSessionWithPassword(coreUserIdentity.UserId, coreUserIdentity.Password, (short)coreUserIdentity.LogOnProtocol);

                    // A null core session is returned as null.
                    if (coreSession != null)
                    {
                        sdkSession = new Model.Users.Session();
                        sdkSession.ConvertFromCoreModel(coreSession);
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return sdkSession;
        }


        /// <summary>
        /// Performs a log on operation using the user identity provided.
        /// </summary>
        /// <param name="userIdentity">The user identity.</param>
        /// <returns>An object containing the information about the session and the logon state.</returns>
        public Model.Users.Session2 LogOn2(Model.Users.UserIdentity userIdentity)
        {
            Model.Users.Session2 serverResult = new Model.Users.Session2();
            DalsaTix.Core.Model.Users.UserIdentity coreUserIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("userIdentity", userIdentity);

                // proxy a request for a guest session to the Server to perform operation
                // we don't support anonymous authentication modes, so a specific logon with a userid/password or windows authentiation is required
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IUserService> factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IUserService userService = factory.CreateChannel();

                    // always unconditional
                    const bool unconditionalLogOn = true;

                    // convert the user identity to the server model
                    coreUserIdentity = userIdentity.ConvertToCoreModel();

                    // perform the logon operation
                    DalsaTix.Core.Model.Users.Session session = userService.LogOn(coreUserIdentity, null, unconditionalLogOn, false, null);
                    serverResult.ConvertFromCoreModel(session);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return serverResult;
        }


        /// <summary>
        /// Performs a log on operation using a user identity and password.
        /// </summary>
        /// <param name="userIdentityWithPassword">The user identity and password.</param>
        /// <returns>An object containing the information about the session and the logon state.</returns>
        public Model.Users.Session2 LogOnWithPassword2(Model.Users.UserIdentityWithPassword userIdentityWithPassword)
        {
            Model.Users.Session2 serverSessionResult = new Model.Users.Session2();
            DalsaTix.Core.Model.Users.UserIdentityWithPassword coreUserIdentityWithPassword = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("userIdentityWithPassword", userIdentityWithPassword);

                // proxy a request for a guest session to the Server to perform operation
                // we don't support anonymous authentication modes, so a specific logon with a userid/password or windows authentiation is required
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IUserService> factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IUserService userService = factory.CreateChannel();

                    // convert the user identity to the server model
                    coreUserIdentityWithPassword = userIdentityWithPassword.ConvertToCoreModel();
                    DalsaTix.Core.Model.Users.Session session = userService.LogOnWithPassword(coreUserIdentityWithPassword);
                    serverSessionResult.ConvertFromCoreModel(session);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return serverSessionResult;
        }


        /// <summary>
        /// Performs a log on operation using Windows Authentication.
        /// </summary>
        /// <param name="logOnProtocol">The log on protocol.</param>
        /// <param name="unconditionalLogOn">Unconditional log on.</param>
        /// <returns>An object containing the information about the session and the logon state.</returns>
        /// <exception cref="Server.Common.ErrorHandling.UserException"><c>DalsaTix.Common.ErrorHandling.UserException</c>.</exception>
        public Model.Users.Session2 LogOnWithWindowsAuthentication2(short logOnProtocol, bool unconditionalLogOn)
        {
            Model.Users.Session2 serverResult = new Model.Users.Session2();
            try
            {
                // The same check as LogOnWithWindowsAuthentication. An anonymous or missing
                // Windows identity is rejected before any channel is created.
                if ((ServiceSecurityContext.Current == null) || (!ServiceSecurityContext.Current.WindowsIdentity.IsAuthenticated))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.EinsteinLogonNoUserNameSuppliedWindowsAuthMode);
                }

                // proxy a request to the Server to perform logon
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IUserService> factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IUserService userService = factory.CreateChannel();
                    DalsaTix.Core.Model.Users.UserIdentity userIdentity = new DalsaTix.Core.Model.Users.UserIdentity();
                    userIdentity.LogOnProtocol = (LogOnProtocol)logOnProtocol;
                    userIdentity.UnconditionalLogOn = unconditionalLogOn;
                    // The account name comes from the Windows security context, as in
                    // LogOnWithWindowsAuthentication.
                    userIdentity.UserId = OperationContext.Current.ServiceSecurityContext.WindowsIdentity.Name;
                    // Only the identity carries the caller's unconditional flag. This argument
                    // stays false.
                    DalsaTix.Core.Model.Users.Session session = userService.LogOn(userIdentity, null, false, false, null);
                    serverResult.ConvertFromCoreModel(session);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return serverResult;
        }


        /// <summary>
        /// Performs a log on operation using an email address and optionally the email address' password.
        /// </summary>
        /// <param name="userEmailIdentity">The user email identity.</param>
        /// <returns>An object containing the information about the session and the logon state.</returns>
        public Model.Users.Session2 LogOnWithEmailAddress2(Model.Users.UserEmailIdentity userEmailIdentity)
        {
            Model.Users.Session2 serverResult = new Model.Users.Session2();
            DalsaTix.Core.Model.Users.UserEmailIdentity coreModelUserEmailIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("userEmailIdentity", userEmailIdentity);

                // proxy a request for a guest session to the Server to perform operation
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IUserService> factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IUserService userService = factory.CreateChannel();

                    // convert the user email identity to the server model
                    coreModelUserEmailIdentity = userEmailIdentity.ConvertToCoreModel();

                    // always email unconditional
                    const bool unconditionalLogOn = true;

                    // perform the logon operation
                    DalsaTix.Core.Model.Users.Session session = userService.LogOnWithEmailAddress(coreModelUserEmailIdentity, null, unconditionalLogOn);

                    // convert the return object to the SDK model
                    serverResult.ConvertFromCoreModel(session);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return serverResult;
        }


        /// <summary>
        /// Gets the windows user.
        /// </summary>
        /// <returns>User identity.</returns>
        /// <exception cref="Server.Common.ErrorHandling.UserException"><c>DalsaTix.Common.ErrorHandling.UserException</c>.</exception>
        public string GetWindowsUser()
        {
            // Without an authenticated Windows identity this method raises the same user exception
            // as the Windows logon methods. That exception is thrown directly, not wrapped as a
            // fault.
            if ((ServiceSecurityContext.Current == null) || (!ServiceSecurityContext.Current.WindowsIdentity.IsAuthenticated))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.EinsteinLogonNoUserNameSuppliedWindowsAuthMode);
            }

            return OperationContext.Current.ServiceSecurityContext.WindowsIdentity.Name;
        }


        /// <summary>
        /// Changes the password.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="oldPassword">The old password.</param>
        /// <param name="newPassword">The new password.</param>
        /// <returns>The logon state.</returns>
        public Model.Users.LogonState ChangePassword(string sessionId, string oldPassword, string newPassword)
        {
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IUserService> factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IUserService userService = factory.CreateChannel();
                    // The core logon state is converted even when the password change is refused,
                    // so the outcome travels in the returned state and not only as a fault.
                    DalsaTix.Core.Model.Users.LogonState coreLogonState = userService.ChangePassword(sessionId, oldPassword, newPassword);

                    Model.Users.LogonState logonState = new Model.Users.LogonState();
                    logonState.ConvertFromCoreModel(coreLogonState);

                    return logonState;
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }


        /// <summary>
        /// Gets the federated authentication URL.
        /// </summary>
        /// <param name="callbackUrl">The callback URL.</param>
        /// <param name="authenticationProviderIdentity">The authentication provider identity.</param>
        /// <param name="callbackProtocol">The callback protocol.</param>
        /// <param name="origin">The origin.</param>
        /// <returns>The sign in URL.</returns>
        public string GetFederatedAuthenticationSignInUrl(string callbackUrl, Model.Authentication.AuthenticationProviderIdentity authenticationProviderIdentity, short callbackProtocol, string origin)
        {

            string result = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("authenticationProviderIdentity", authenticationProviderIdentity);

                using (var factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    var userService = factory.CreateChannel();
                    DalsaTix.Core.Model.Authentication.AuthenticationProviderIdentity authenticationIdentity = null;

                    authenticationIdentity = authenticationProviderIdentity.ConvertToCoreModel();

                    // ParseEnum checks the callback protocol value against
                    // AuthProviderCallbackProtocol and rejects values that are not defined. The
                    // rejection is turned into a fault below.
                    var protocol = ValidationHelper.ParseEnum<AuthProviderCallbackProtocol>((int)callbackProtocol, "callbackProtocol");

                    // Relay states already held in the caller's cookies are read before the core
                    // call and passed along with the request. The new relay state is written back
                    // as a cookie afterwards, so this order must be kept.
                    var currentRelayStates = GetRelayStatesFromCookies();

                    var data = userService.GetFederatedAuthenticationSignInUrl(callbackUrl, authenticationIdentity, protocol, origin, currentRelayStates);
                    AddRelayStateCookie(data.RelayState);
                    result = data.Url;
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return result;
        }


        /// <summary>
        /// Gets the authentication providers for sign in.
        /// </summary>
        /// <param name="callbackUrl">The callback URL.</param>
        /// <param name="callbackProtocol">The callback protocol.</param>
        /// <param name="origin">The origin.</param>
        /// <returns>Agility.Sdk.Model.Authentication.AuthenticationProvidersForSignIn.</returns>
        public Model.Authentication.AuthenticationProvidersForSignIn GetFederatedAuthenticationProvidersForSignIn(string callbackUrl, short callbackProtocol, string origin)
        {
            Model.Authentication.AuthenticationProvidersForSignIn serverResult = new Model.Authentication.AuthenticationProvidersForSignIn();
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IUserService> factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IUserService userService = factory.CreateChannel();
                    // Unlike GetFederatedAuthenticationProvidersForSignIn2, this cast does not
                    // validate the value. Any short is passed to the core server as an
                    // AuthProviderCallbackProtocol.
                    AuthProviderCallbackProtocol protocol = (AuthProviderCallbackProtocol)callbackProtocol;

                    var currentRelayStates = GetRelayStatesFromCookies();

                    var data = userService.GetFederatedAuthenticationProvidersForSignIn(callbackUrl, protocol, origin, currentRelayStates);

                    // A cookie is only added when the core server returns a default sign-in URL.
                    // The relay state is taken from that URL's data.
                    if (data.DefaultSignInUrl != null)
                    {
                        AddRelayStateCookie(data.DefaultSignInUrl.RelayState);
                    }

                    serverResult.ConvertFromCoreModel(data);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return serverResult;
        }


        /// <summary>
        /// Gets the authentication providers for sign in.
        /// </summary>
        /// <param name="callbackUrl">The callback URL.</param>
        /// <param name="callbackProtocol">The callback protocol.</param>
        /// <param name="origin">The origin.</param>
        /// <returns>Agility.Sdk.Model.Authentication.AuthenticationProvidersForSignIn2.</returns>
        public Model.Authentication.AuthenticationProvidersForSignIn2 GetFederatedAuthenticationProvidersForSignIn2(string callbackUrl, short callbackProtocol, string origin)
        {
            Model.Authentication.AuthenticationProvidersForSignIn2 serverResult = new Model.Authentication.AuthenticationProvidersForSignIn2();
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IUserService> factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IUserService userService = factory.CreateChannel();
                    // The value is validated here in the same way as in
                    // GetFederatedAuthenticationSignInUrl.
                    AuthProviderCallbackProtocol protocol = ValidationHelper.ParseEnum<AuthProviderCallbackProtocol>((int)callbackProtocol, "callbackProtocol");

                    var currentRelayStates = GetRelayStatesFromCookies();

                    var data = userService.GetFederatedAuthenticationProvidersForSignIn2(callbackUrl, protocol, origin, currentRelayStates);

                    if (data.DefaultSignInUrl != null)
                    {
                        AddRelayStateCookie(data.DefaultSignInUrl.RelayState);
                    }

                    serverResult.ConvertFromCoreModel(data);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return serverResult;
        }


        /// <summary>
        /// Forgots the password.
        /// </summary>
        /// <param name="emailAddress">The email address.</param>
        public void ForgotPassword(string emailAddress)
        {
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IUserService> factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IUserService userService = factory.CreateChannel();
                    userService.ForgotPassword(emailAddress);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }


        /// <summary>
        /// Changes the forgotten password.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="newPassword">The new password.</param>
        public void ChangeForgottenPassword(string sessionId, string newPassword)
        {
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IUserService> factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IUserService userService = factory.CreateChannel();
                    userService.ChangeForgottenPassword(sessionId, newPassword);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }


        /// <summary>
        /// Supplies the passcode.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="passcode">The passcode.</param>
        /// <returns>Agility.Sdk.Model.Users.LogonState.</returns>
        public Model.Users.LogonState SupplyPasscode(string sessionId, string passcode)
        {
            Model.Users.LogonState serverResult = new Model.Users.LogonState();
            try
            {
                using (var factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    var userService = factory.CreateChannel();
                    var result = userService.SupplyPasscode(sessionId, passcode);
                    serverResult.ConvertFromCoreModel(result);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return serverResult;
        }


        /// <summary>
        /// Gets the home page URL.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>System.String.</returns>
        public string GetHomePageUrl(string sessionId)
        {
            var result = string.Empty;

            try
            {
                using (var factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    var userService = factory.CreateChannel();
                    // The site name is resolved before the core call and sent with it, so the home
                    // page URL depends on where the request came from.
                    var referrerSiteName = GetSiteNameFromReferrerUrl();
                    result = userService.GetHomePageUrl(sessionId, referrerSiteName);
                }
            }
            catch(Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
            
            return result;
        }



        #region Methods - Private

        /// <summary>
        /// Add the given relay state to a cookie.
        /// </summary>
        /// <param name="relayState"></param>
        private void AddRelayStateCookie(RelayState relayState)
        {
            // A null relay state writes no cookie. This is normal when the core server returns no
            // relay state.
            if (relayState == null)
            {
                return;
            }

            // The cookie name is "_RELAY_STATE_" plus the relay state id, so each federated
            // sign-in attempt gets its own cookie. For example, id "abc" gives "_RELAY_STATE_abc".
            // GetRelayStatesFromCookies finds these cookies by that prefix, so the two prefixes
            // must stay in step.
            var cookieName = string.Format(CultureInfo.InvariantCulture, "_RELAY_STATE_{0}", relayState.Id);
            
            var jsonValue = DalsaTix.Common.Xml.JsonConverter.ConvertToJson(relayState, false, false, false);

            //Remove __type aspect of string because this causes an error downstream when attempting to deserialize
            jsonValue = jsonValue.Replace("\"__type\":\"RelayState:#DalsaTix.Core.Model.Authentication.Saml\",", string.Empty);

            // Dont include max age - only applies to this script; deleted on either success or failure of logon
            var newCookie = CookieHelper.CreateCookie(cookieName, jsonValue);
            // The cookie is HttpOnly, so page scripts cannot read or change the relay state. It is
            // only sent back to this service on later requests.
            newCookie.HttpOnly = true;
            // SameSite None lets the cookie travel on cross-site requests, such as the return from
            // an external identity provider.
            newCookie.SameSite = SameSiteMode.None;
            // The cookie lives for five minutes of local time. A sign-in that takes longer than
            // that returns without its relay state.
            newCookie.Expires = DateTime.Now.AddMinutes(5);

            // Any cookie with the same name is removed first, so the response carries only one
            // cookie for this relay state id.
            CookieHelper.RemoveCookie(cookieName);
            HttpContext.Current.Response.Cookies.Add(newCookie);
        }

        /// <summary>
        /// Checks the user's cookies for any Relay State values.
        /// </summary>
        /// <returns></returns>
        private RelayStateCollection GetRelayStatesFromCookies()
        {
            // The collection is empty, never null, when no relay cookies are present, so callers
            // can pass it on without a check.
            RelayStateCollection existingRelayStates = new RelayStateCollection();
            var cookies = HttpContext.Current.Request.Cookies;
            string cookieNamePrefix = "_RELAY_STATE_";
            if (DalsaTix.Common.Configuration.ApplicationSettings.UseHostPrefixForCookies)
            {
                cookieNamePrefix = "__HOST-" + cookieNamePrefix;
            }
            // Cookies are matched by ordinal prefix, so the comparison is case sensitive. When
            // UseHostPrefixForCookies is set, only names beginning "__HOST-_RELAY_STATE_" match,
            // and bare "_RELAY_STATE_" cookies are ignored. The names written in
            // AddRelayStateCookie come from CookieHelper.CreateCookie, so the prefix read here has
            // to match whatever that helper writes.
            var relayCookieNames = cookies.AllKeys.Where(x => x.StartsWith(cookieNamePrefix, StringComparison.Ordinal));

            foreach (var relayCookieName in relayCookieNames)
            {
                // Every matching cookie is deserialized, and all of them are passed to the core
                // server as current relay states. A cookie value that fails to convert throws
                // here. That aborts the whole sign-in URL or provider request, and the failure
                // surfaces as a fault from the public method.
                var relayState = DalsaTix.Common.Xml.JsonConverter.ConvertFromJson<RelayState>(cookies[relayCookieName].Value, false, false, false);
                existingRelayStates.Add(relayState);
            }

            return existingRelayStates;
        }

        /// <summary>
        /// Gets the site name from referrer URL.
        /// </summary>
        /// <returns>Site name.</returns>
        private string GetSiteNameFromReferrerUrl()
        {
            var headerIsSet = false;

            var referrerSiteName = string.Empty;

            if ((OperationContext.Current != null) && (OperationContext.Current.IncomingMessageHeaders != null))
            {
                // A "SiteNameFromRequestUrlReferrerHeader" message header, when present, takes
                // precedence over the HTTP referrer. The header is looked up with an empty
                // namespace. An index of -1 means the header is absent.
                int index = OperationContext.Current.IncomingMessageHeaders.FindHeader("SiteNameFromRequestUrlReferrerHeader", string.Empty);
                if (index > -1)
                {
                    headerIsSet = true;
                    referrerSiteName = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(index);
                }
            }

            // The HTTP referrer is used only when the header was not found. If the header is
            // present but empty, that empty value is kept.
            if (!headerIsSet)
            {
                // This fallback reads HttpContext.Current, so it needs ASP.NET compatibility to be
                // active for the request.
                referrerSiteName = HttpUtilities.GetSiteNameFromUrl(HttpContext.Current.Request.UrlReferrer, true);
            }

            return referrerSiteName;
        }
        #endregion

    }
}
