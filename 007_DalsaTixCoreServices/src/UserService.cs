/*
 * Serves user log-on and log-off, sessions, password and passcode steps, federated sign-in and
 * sign-out addresses, and the processes and activity counts open to a user. Every log-on path
 * builds a UserIdentity and goes through InternalLogOn, which runs CheckUser and then asks
 * UserWriter to open the session. Most other public methods first pass the caller's session id to
 * SessionValidator and then hand the work to a reader or writer created for that one call, so the
 * service keeps no state between calls. Each public method that has a try block throws the result
 * of ExceptionHandler.ProcessExceptionAsFault in place of any exception it catches.
 */
#region Using Directives

using System;
using System.ServiceModel.Activation;
using System.Web;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Activities;
using DalsaTix.Core.Authentication;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Authentication.Saml;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Security;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;

#endregion Using Directives

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;

    /// <summary>
    /// User Service class: log on and log off of users (with a password, an email address or a
    /// federated provider), their sessions and passwords, and the processes open to them.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class UserService : DefaultServiceBehavior, IUserService
    {
        #region Log On and Log Off

        /// <summary>
        /// A null password is passed on, so CheckUser checks only that the user exists, is not
        /// locked out and is active; checkIsLogOnWithoutPasswordDisabled lets the server setting
        /// refuse such a log-on.
        /// </summary>
        public Session LogOn(UserIdentity userIdentity, AuthenticationProviderIdentity authenticationProviderIdentity = null, bool checkIsLogOnWithoutPasswordDisabled = false, bool isSingleSignOnSession = false, LoggedOnUserSettings loggedOnUserSettings = null)
        {
            try
            {
                return this.InternalLogOn(userIdentity, null, authenticationProviderIdentity, checkIsLogOnWithoutPasswordDisabled, loggedOnUserSettings);
            }
            catch (Exception ex)
            {
                // This also catches the user exceptions that CheckUser and the validators raise,
                // so callers always receive the processed form and never the raw exception.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public Session LogOnWithPassword(UserIdentityWithPassword userIdentityWithPassword)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("userIdentityWithPassword", userIdentityWithPassword);
                // A null password becomes an empty string so the hash check in CheckUser still
                // runs; only a null password skips it. No provider and no settings go with a
                // password log-on.
                return this.InternalLogOn(userIdentityWithPassword.ConvertToUserIdentity(), userIdentityWithPassword.Password ?? string.Empty, null, false, null);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public Session LogOnWithEmailAddress(UserEmailIdentity userEmailIdentity, AuthenticationProviderIdentity authenticationProviderIdentity = null, bool checkIsLogOnWithoutPasswordDisabled = false)
        {
            try
            {
                // Both the identity and its address must be present before any lookup is made.
                ArgumentValidator.ValidateForNotNull("userEmailIdentity", userEmailIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("EmailAddress", userEmailIdentity.EmailAddress);
                var resources = RepositoryFactory.CreateResourceRepository();
                // When more than one resource shares the address, no single account can be chosen,
                // so the log-on is refused before the name is looked up.
                if (resources.CheckIfMultipleResourcesExistWithSameEmail(userEmailIdentity.EmailAddress, false))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.Resource_DuplicateEmailsFound, null);
                }

                // The name found for the address becomes the UserId; if the lookup yields null or
                // empty, CheckUser rejects it as an empty UserId.
                var userIdentity = new UserIdentity { UserId = resources.GetNTNameByEmailAddress(userEmailIdentity.EmailAddress), LogOnProtocol = userEmailIdentity.LogOnProtocol, UnconditionalLogOn = true };
                // No password is given, so only the existence, lock-out and active checks of
                // CheckUser apply to an address log-on.
                return this.InternalLogOn(userIdentity, null, authenticationProviderIdentity, checkIsLogOnWithoutPasswordDisabled, null);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public Session GetSessionWithPassword(string userId, string password, short logOnType)
        {
            try
            {
                // An open session of the user for that protocol is handed back once the password is checked.
                var userIdentity = new UserIdentity { UserId = userId, LogOnProtocol = (LogOnProtocol)logOnType, UnconditionalLogOn = true };
                // The stored session of this user for the protocol given as logOnType, if there is
                // one.
                Session session = new ServerReader().GetSessionId(userId, logOnType);
                if (session == null || !session.IsValid)
                {
                    // With no usable session, a full log-on runs with the password, which opens a
                    // new session.
                    return this.InternalLogOn(userIdentity, password ?? string.Empty, null, false, null);
                }

                // The password is still checked against the stored hash before the open session is
                // returned; a wrong password throws here, so the caller gets no session.
                this.CheckUser(userIdentity, password ?? string.Empty, false);
                return session;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public void LogOff(string sessionId, LogonStateType logOnStateType = LogonStateType.LoggedOn)
        {
            try
            {
                // The session id is not checked by SessionValidator first; the state to log off
                // from defaults to LoggedOn.
                new UserWriter().LogOff(sessionId, logOnStateType);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Logs the session off and answers the sign-out address of its federated provider (empty
        /// when the user did not log on through one).
        /// </summary>
        public string FederatedLogOff(string sessionId)
        {
            try
            {
                LoggedOnUserSettings loggedOnUserSettings = null;
                // The provider id and, through the ref argument, the user's settings are read
                // while the session is still logged on, and only then is it logged off.
                string providerId = new UserReader().GetAuthenticationProviderForLoggedOnUser(sessionId, ref loggedOnUserSettings);
                new UserWriter().LogOff(sessionId);
                // An empty provider id answers an empty string; otherwise the address comes from
                // GetFederatedAuthenticationSignOutUrl, which also answers empty when the provider
                // is not found.
                return string.IsNullOrEmpty(providerId) ? string.Empty : this.GetFederatedAuthenticationSignOutUrl(new AuthenticationProviderIdentity { Id = providerId }, loggedOnUserSettings);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public void LogOffUsers(string sessionId, StringCollection sessionIds)
        {
            try
            {
                // Only the caller's session is validated; the sessions in the list are logged off
                // without that check.
                SessionValidator.Validate(ref sessionId);
                var userWriter = new UserWriter();
                // A null list is treated as empty, and an exception part-way through stops the
                // loop, leaving the sessions handled before it logged off.
                foreach (string userSessionId in sessionIds ?? new StringCollection())
                {
                    userWriter.LogOff(userSessionId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public void LogOffUsers2(string sessionId, StringCollection resourceIds)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // Unlike LogOffUsers, this takes resource ids rather than session ids and also
                // hands the caller's own session id to the writer.
                new UserWriter().LogOffSessionsAfterPasswordChange(resourceIds, sessionId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public void ReleaseLicense(string sessionId)
        {
            try
            {
                // The session id goes to the writer without a SessionValidator check.
                new UserWriter().ReleaseLicense(sessionId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        #endregion

        #region Sessions

        public Session ValidateSession(string sessionId, bool validateWithDataCenterSystemSessionId = false, AclType aclType = AclType.None, PermissionType permissionToCheck = PermissionType.FullControl, LogOnProtocol logOnProtocol = LogOnProtocol.NotSet, bool populateLogonState = false)
        {
            try
            {
                // Because the id is passed by ref, any value the validator writes into it stays
                // local to this method.
                return SessionValidator.ValidateSession(ref sessionId, validateWithDataCenterSystemSessionId, aclType, permissionToCheck);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public bool ValidateClientSession(string sessionId)
        {
            try
            {
                // Answers the reader's result as a boolean instead of validating through
                // SessionValidator.
                return new UserReader().ValidateClientSession(sessionId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public void UpdateSessionState(string sessionId, short logonState)
        {
            try
            {
                // The raw short value is passed on as it is; it is not checked against
                // LogonStateType here.
                new UserWriter().UpdateSessionState(sessionId, logonState);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public string GetLoggedOnUserName(string sessionId)
        {
            try
            {
                // The validator answers the resource of the session, and its id is used to look up
                // the display name.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                return new ResourceReader().GetResourceNameUsingId(resourceIdentity.Id);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public LoggedOnUser2Collection GetLoggedOnUsers2(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // The caller's session only proves access; the answer lists every logged-on user,
                // not just the caller.
                return new UserReader().GetLoggedOnUsersDetails();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public string GetWindowsUser()
        {
            // HttpContext.Current is null when the service does not run in ASP.NET compatibility
            // mode, which the attribute allows but does not require, so every missing link in the
            // chain answers an empty string. This method has no try block, so nothing here is
            // turned into a fault.
            HttpContext context = HttpContext.Current;
            return context == null || context.User == null || context.User.Identity == null ? string.Empty : context.User.Identity.Name;
        }

        /// <summary>
        /// The address of the default form of the site, relative to the application.
        /// </summary>
        public string GetHomePageUrl(string sessionId, string siteName)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // Only the desktop target is asked for.
                string formName = new FormReader().GetDefaultFormNameForSite(siteName, FormTargetDevice.Desktop);
                // A site whose default form is named Start answers "Forms/Start"; a site with no
                // default form answers an empty string.
                return string.IsNullOrEmpty(formName) ? string.Empty : "Forms/" + formName;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        #endregion

        #region Passwords

        public LogonState ChangePassword(string sessionId, string oldPassword, string newPassword)
        {
            try
            {
                // The session must be logged on or awaiting a password change, the state
                // InternalLogOn sets for users who must change it at the next log-on. Since the id
                // is passed by ref, the writes below use whatever value the validator leaves in
                // it.
                SessionDetails sessionDetails = SessionValidator.ValidateSessionIsInState(ref sessionId, new[] { LogonStateType.LoggedOn, LogonStateType.AwaitingChangePassword });
                string resourceId = sessionDetails.ResourceId.Id;
                // The old and new passwords are checked before any write, so a rejected change
                // leaves the password, the flag and the session state as they were.
                new UserReader().ValidatePasswordChange(resourceId, oldPassword, newPassword);
                var userWriter = new UserWriter();
                userWriter.ChangePassword(resourceId, newPassword, sessionId);
                // Clearing the flag keeps the next log-on from putting the session back into
                // AwaitingChangePassword.
                userWriter.UpdateChangePasswordOnNextLogon(resourceId, false);
                userWriter.UpdateSessionState(sessionId, (short)LogonStateType.LoggedOn);
                // The answer is always LoggedOn, matching the state just written.
                return new LogonState { LogonStateType = LogonStateType.LoggedOn };
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public void ForgotPassword(string emailAddress)
        {
            try
            {
                var userWriter = new UserWriter();
                // The writer answers the resource id for the address, or null or empty when there
                // is none.
                string resourceId = userWriter.ForgotPassword(emailAddress);
                // An unknown address sends nothing and raises no error, so the caller sees the
                // same outcome either way.
                if (!string.IsNullOrEmpty(resourceId))
                {
                    PasscodeHelper.SendForgottenPasswordNotification(new ResourceIdentity { Id = resourceId }, userWriter.LogOnForgotPassword(resourceId));
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public void ChangeForgottenPassword(string sessionId, string newPassword)
        {
            try
            {
                // A forgotten password may be changed only from the reset or forgotten-password
                // states, not from an ordinary logged-on session.
                SessionDetails sessionDetails = SessionValidator.ValidateSessionIsInState(ref sessionId, new[] { LogonStateType.ResetPassword, LogonStateType.AwaitingChangeForgottenPassword, LogonStateType.ForgotPasswordState });
                new UserWriter().ChangeForgottenPassword(sessionId, sessionDetails.ResourceId.Id, newPassword);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public LogonState SupplyPasscode(string sessionId, string passcode)
        {
            try
            {
                // A passcode is accepted only while the session waits for one.
                SessionDetails sessionDetails = SessionValidator.ValidateSessionIsInState(ref sessionId, new[] { LogonStateType.AwaitingPasscode });
                if (!PasscodeHelper.ValidatePasscode(sessionDetails.ResourceId, passcode))
                {
                    // A wrong passcode throws before any write, so the session stays in
                    // AwaitingPasscode and may try again.
                    throw ExceptionHandler.CreateUserException(ErrorCode.WrongPasscode, null);
                }

                var userWriter = new UserWriter();
                // The verification time is the server's local time, and it is recorded before the
                // session moves to LoggedOn.
                userWriter.UpdatePasscodeVerifiedTime(sessionDetails.ResourceId, DateTime.Now);
                userWriter.UpdateSessionState(sessionId, (short)LogonStateType.LoggedOn);
                return new LogonState { LogonStateType = LogonStateType.LoggedOn };
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        #endregion

        #region Federated Authentication

        public string GetFederatedAuthenticationSignOutUrl(AuthenticationProviderIdentity providerIdentity, LoggedOnUserSettings loggedOnUserSettings)
        {
            try
            {
                AuthenticationProvider provider = new SecurityReader().GetAuthenticationProvider(providerIdentity);
                // An unknown provider answers an empty string rather than null.
                return provider == null ? string.Empty : provider.SignOutUrl;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public AuthenticationProvider GetAuthenticationProviderForLoggedOnUser(string sessionId, ref LoggedOnUserSettings loggedOnUserSettings)
        {
            try
            {
                string providerId = new UserReader().GetAuthenticationProviderForLoggedOnUser(sessionId, ref loggedOnUserSettings);
                // A session with no federated provider answers null without consulting the
                // security reader.
                return string.IsNullOrEmpty(providerId) ? null : new SecurityReader().GetAuthenticationProvider(new AuthenticationProviderIdentity { Id = providerId });
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public SignInUrl GetFederatedAuthenticationSignInUrl(string callbackUrl, AuthenticationProviderIdentity authenticationProviderIdentity, AuthProviderCallbackProtocol callbackProtocol, string origin, RelayStateCollection relayStates)
        {
            try
            {
                // A null relay-state list is replaced by an empty one before the address is built.
                return FederatedAuthentication.CreateSignInUrl(callbackUrl, authenticationProviderIdentity, callbackProtocol, origin, relayStates ?? new RelayStateCollection());
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The active providers of the server, and the sign-in address of the default (first) one.
        /// </summary>
        public AuthenticationProvidersForSignIn GetFederatedAuthenticationProvidersForSignIn(string callbackUrl, AuthProviderCallbackProtocol callbackProtocol, string origin, RelayStateCollection relayStates)
        {
            try
            {
                var result = new AuthenticationProvidersForSignIn();
                // Only active providers are listed; inactive ones stay out of the collection.
                foreach (AuthenticationProvider provider in GlobalSettings.AuthenticationProviders)
                {
                    if (provider.IsActive)
                    {
                        result.AuthenticationProviderIdentityCollection.Add(provider.Identity);
                    }
                }

                // No provider identity is given, so the address is built for the default provider.
                result.DefaultSignInUrl = FederatedAuthentication.CreateSignInUrl(callbackUrl, null, callbackProtocol, origin, relayStates ?? new RelayStateCollection());
                return result;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// As GetFederatedAuthenticationProvidersForSignIn, with the SAML binding of each provider.
        /// </summary>
        public AuthenticationProvidersForSignIn2 GetFederatedAuthenticationProvidersForSignIn2(string callbackUrl, AuthProviderCallbackProtocol callbackProtocol, string origin, RelayStateCollection relayStates)
        {
            try
            {
                var result = new AuthenticationProvidersForSignIn2();
                foreach (AuthenticationProvider provider in GlobalSettings.AuthenticationProviders)
                {
                    if (provider.IsActive)
                    {
                        // Each active provider is listed with the binding type of its settings.
                        result.AuthenticationProviderSummaryCollection.Add(new AuthenticationProviderSummary { Identity = provider.Identity, BindingType = provider.Settings.BindingType });
                    }
                }

                result.DefaultSignInUrl = FederatedAuthentication.CreateSignInUrl(callbackUrl, null, callbackProtocol, origin, relayStates ?? new RelayStateCollection());
                // The binding type is taken from the first configured provider in the full list,
                // whether or not it is active.
                result.DefaultSignInBindingType = GlobalSettings.AuthenticationProviders[0].Settings.BindingType;
                return result;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        #endregion

        #region Processes and Activities of the User

        public ProcessIdentityCollection GetMinMapsForUser(string sessionId)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                // Only maps the user may start are answered.
                return new ProcessReader().GetMinMapsForUser(resourceIdentity.Id, AccessType.Start);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public ProcessIdentityCollection GetMinMapsForUserUsingCategory(string sessionId, ProcessType processType, CategoryIdentity categoryIdentity)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                // Only released maps of the given type and category that the user may start are
                // answered.
                return new ProcessReader().GetMinMapsForUserUsingCategory(resourceIdentity, AccessType.Start, processType, ProcessStatusType.Released, categoryIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public ProcessDataCollection GetMapsForUser(string sessionId, AccessType accessType, bool allVersions)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                // Unlike GetMinMapsForUser, the access type is the caller's and allVersions
                // decides whether older versions are included.
                return new ProcessReader().GetMapsForUser(resourceIdentity.Id, accessType, allVersions);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public ProcessDataCollection GetMapsForUserUsingCategory(string sessionId, AccessType accessType, bool allVersions, CategoryIdentity categoryIdentity)
        {
            try
            {
                // The category is checked before the session, so a null category throws even for
                // an invalid session.
                ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                return new ProcessReader().GetMapsForUserUsingCategory(resourceIdentity.Id, accessType, allVersions, categoryIdentity.Id);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public ProcessDataCollection GetMapsForUserBasedOnType(string sessionId, AccessType accessType, ProcessType processType, bool allVersions)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                return new ProcessReader().GetMapsForUserBasedOnType(resourceIdentity.Id, accessType, processType, allVersions);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public JobHistoryCollection GetActivitiesCompletedByResource(string sessionId, ResourceIdentity resourceIdentity, CompletedActivitiesFilter completedActivitiesFilter)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("completedActivitiesFilter", completedActivitiesFilter);
                SessionValidator.Validate(ref sessionId);
                // Any connection type other than Live makes the reader use the non-live database.
                bool useLiveDatabase = completedActivitiesFilter.DatabaseConnectionType == DatabaseConnectionType.Live;
                // The caller's session is validated, but the resource queried is the one passed
                // in, which need not be the caller's.
                return new ActivityReader().GetActivitiesCompletedByResource(resourceIdentity, useLiveDatabase, completedActivitiesFilter.Date, null);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public long GetNumberOfActivitiesAssignedToResource(string sessionId, ResourceIdentity resourceIdentity, bool useActivityName, NodeIdentity activityName, bool useProcessId, ProcessIdentity processIdentity, ResourceToIncludeType resourcesIncludeType)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // A null activity identity passes a null name; the include type goes as its short
                // value.
                return new ResourceReader().GetNumberOfActivitiesAssignedToResource(resourceIdentity, useActivityName, activityName == null ? null : activityName.Name, useProcessId, processIdentity, (short)resourcesIncludeType);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public long GetNumberOfActivitiesAssignedToResourceUsingResName(string sessionId, ResourceIdentity resourceIdentity, bool useActivityName, NodeIdentity activityName, bool useProcessId, ProcessIdentity processIdentity, ResourceToIncludeType resourcesIncludeType)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // The same count as GetNumberOfActivitiesAssignedToResource, through the reader's
                // name-based query.
                return new ResourceReader().GetNumberOfActivitiesAssignedToResourceUsingResName(resourceIdentity, useActivityName, activityName == null ? null : activityName.Name, useProcessId, processIdentity, (short)resourcesIncludeType);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public void DeclineOfferedActivity(string sessionId, JobActivityIdentity jobActivityIdentity, ProcessIdentity processIdentity, ResourceIdentity resource, ServerIdentity serverIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // The caller's session is validated, but the job, process, resource and server
                // come from the arguments.
                new JobWriter().DeclineOfferedActivity(jobActivityIdentity, processIdentity, resource, serverIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        #endregion

        #region Private Helpers

        /// <summary>
        /// Checks the user (and the password, when one is given) and opens a session for it; the
        /// user writer hands back the open session where the protocol allows one session only.
        /// </summary>
        private Session InternalLogOn(UserIdentity userIdentity, string password, AuthenticationProviderIdentity authenticationProviderIdentity, bool checkIsLogOnWithoutPasswordDisabled, LoggedOnUserSettings loggedOnUserSettings)
        {
            // CheckUser throws on any failed check, so a session is opened only for a known,
            // unlocked, active user whose password, when given, matches.
            UserSummary userSummary = this.CheckUser(userIdentity, password, checkIsLogOnWithoutPasswordDisabled);
            // For a user flagged to change the password at the next log-on, the session opens as
            // AwaitingChangePassword, and only ChangePassword then moves it to LoggedOn.
            LogonStateType state = userSummary.ChangePasswordOnNextLogon ? LogonStateType.AwaitingChangePassword : LogonStateType.LoggedOn;
            // A provider given by the caller wins; otherwise the identity's own provider is
            // recorded with the session.
            return new UserWriter().LogOn(userIdentity, userSummary.ResourceIdentity, state, authenticationProviderIdentity ?? userIdentity.AuthenticationProvider, loggedOnUserSettings);
        }

        /// <summary>
        /// The user of the identity, once it is known, its password (when one is given) matches and
        /// it is not locked out, and it is active.
        /// </summary>
        private UserSummary CheckUser(UserIdentity userIdentity, string password, bool checkIsLogOnWithoutPasswordDisabled)
        {
            ArgumentValidator.ValidateForNotNull("userIdentity", userIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("UserId", userIdentity.UserId);
            // The server setting is consulted only when a log-on without a password is asked to be
            // checked; a given password, even an empty one, skips it.
            if (checkIsLogOnWithoutPasswordDisabled && password == null)
            {
                ValidationHelper.ValidateDisableLogOnWithoutPasswordSetting(GlobalSettings.ServerSettings.ServerEntity.DisableLogOnWithoutPassword);
            }

            UserSummary userSummary = new UserReader().GetUserSummary(userIdentity);
            // A missing summary, resource or resource id all give the same name-and-password error
            // as a wrong password.
            if (userSummary == null || userSummary.ResourceIdentity == null || string.IsNullOrEmpty(userSummary.ResourceIdentity.Id))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidNameAndPassword, null);
            }

            // With a null password the hash check is skipped; any other value, an empty string
            // included, is compared with the stored hash.
            if (password != null && !new SecurityReader().ValidateHashedPassword(password, userSummary.UserIdentityWithPassword.Password, userSummary.ResourceIdentity.Id))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidNameAndPassword, null);
            }

            // The lock-out and active checks run only after the credentials pass, so these errors
            // are reported only to callers who gave a valid user and, when asked, the right
            // password.
            if (userSummary.IsLockedOut)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.UserLockedOut, null);
            }

            if (!userSummary.IsActive)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ResourceNotActive, null);
            }

            // The summary carries the resource and the change-password flag that InternalLogOn
            // uses to open the session.
            return userSummary;
        }

        #endregion
    }
}
