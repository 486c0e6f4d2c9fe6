/*
 * Coordinates user sign-on, sign-off, session checks, delegation, activity reassignment and
 * password changes. Each public method validates its arguments and then calls a user, resource or
 * job repository inside a Required transaction scope, which joins any transaction already open on
 * the thread. If an exception leaves the scope before Complete, nothing done inside it is
 * committed. Password changes end by logging off the user's other sessions through LogOff. LogOff
 * unloads the session's capture batches and may cancel taken activities before the session is
 * closed.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common.Audit;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Activities;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Security;
using DalsaTix.Core.Server;
using DalsaTix.Integration.Common.Utilities;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using System.Collections.Generic;

namespace DalsaTix.Core.Users
{
    /// <summary>
    /// Holds no fields, so each call is independent and a fresh instance can be created per
    /// operation.
    /// </summary>
    public class UserWriter
    {
        /// <summary>
        /// Opens a session for the user on the given resource and, for portal or workflow-services
        /// sign-ons, may also set the session cookie.
        /// </summary>
        public Session LogOn(UserIdentity userIdentity, ResourceIdentity resourceIdentity, LogonStateType state, AuthenticationProviderIdentity authenticationProviderIdentity, LoggedOnUserSettings loggedOnUserSettings)
        {
            // Only the user and resource identities are checked here; state, provider and settings
            // are passed to the repository as they are.
            ArgumentValidator.ValidateForNotNull("UserIdentity", userIdentity);
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);

            Session newSession = null;
            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                var userRepository = RepositoryFactory.CreateUserRepository();
                try
                {
                    newSession = userRepository.LogOn(userIdentity, resourceIdentity, state, authenticationProviderIdentity, loggedOnUserSettings);
                }
                catch (UserException ex)
                {
                    // A single-session refusal is not final: if the user already holds a valid
                    // session on the same or a critical protocol, that session is returned instead
                    // of a new one.
                    if ((int)ErrorCode.SingleSessionProtocolLogOnFail == (int)ex.ErrorCode)
                    {
                        var userReader = new UserReader();
                        newSession = userReader.IsLoggedOnSameOrCriticalProtocol(userIdentity, resourceIdentity);
                        // With no existing session, or an invalid one, the caller gets the more
                        // specific same-or-critical-protocol error instead of the original one.
                        if (newSession == null || !newSession.IsValid)
                            throw ExceptionHandler.CreateUserException(ErrorCode.SingleSessionSameOrCriticalProtocolLogOnFail);
                    }
                    else
                    {
                        // Rethrowing with a bare throw keeps the original stack trace for every
                        // other user error code.
                        throw;
                    }
                }

                    // The cookie is written only for these two protocols, and only when the server
                    // is configured to keep the session id in a cookie.
                    if (userIdentity.LogOnProtocol == LogOnProtocol.FormsManagerPortal || userIdentity.LogOnProtocol == LogOnProtocol.WorkflowServices)
                {
                    if (GlobalSettings.ServerSettings.ServerEntity.SessionIdStoredAsCookie)
                        CookieHelper.AddWorkspaceSessionCookie(newSession.SessionId);
                }

                // Runs after the cookie step, so a failure while writing the cookie leaves the
                // logon uncommitted.
                transactionScope.Complete();
            }

            return newSession;
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        public void LogOff(string sessionId, LogonStateType logOnStateType = LogonStateType.Valid)
        {
            var sessionSummary = new SessionSummary() { SessionId = sessionId };
            //if this is just a sessionId it will throw file not found because the web config has not yet been 
            //danamized for newtonsoft json
            try
            {
                // When decryption runs, it updates the summary's SessionId in place, which is why
                // the value is read back from the summary just below.
                SessionValidator.RetrieveDecryptedSessionId(sessionSummary);
            }
            catch (FileNotFoundException ex)
            {
                // Only a missing file whose name contains that assembly name is tolerated; the raw
                // session id is then used unchanged, and any other missing file is rethrown.
                if (!ex.FileName.Contains("Newtonsoft.Custom.Json"))
                    throw;
            }

            sessionId = sessionSummary.SessionId;

            //this is done to log off sessions for automated logoff. It thus logs nothing in audit trail or filter session notification
            //Only active logged on users normal logoff is done when LogonStateType is Valid 
            if (logOnStateType == LogonStateType.Valid)
            {
                // Validate takes sessionId by ref, so the id used from here on is whatever the
                // validator leaves in it.
                var resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Any, PermissionType.Noneset);
                var protocolName = string.Empty;
                // Unload the users documents from the their document cache
                UnloadBatchesForSession(sessionId, true);

                // Batches are unloaded before this transaction opens, so they stay unloaded even
                // if the logoff below rolls back.
                using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
                {
                    var userRepository = RepositoryFactory.CreateUserRepository();
                    var resourceRepository = RepositoryFactory.CreateResourceRepository();
                    //For FM21, if the user is logged in throug "VirtualAgility URL", then cancle any taken activity if this is the last user session
                    var logonProtocol = resourceRepository.GetLogonProtocol(sessionId);
                    protocolName = EnumDescriptor.GetDescription((LogOnProtocol)logonProtocol);
                    if (logonProtocol == (short)LogOnProtocol.FormsManagerPortal || logonProtocol == (short)LogOnProtocol.VirtualAgility)
                    {
                        var criticalProtocolTypes = new LogOnProtocolCollection
                        {
                            LogOnProtocol.FormsManagerPortal,
                            LogOnProtocol.VirtualAgility
                        };
                        // The count is taken before userRepository.LogOff, so the closing session
                        // is still included; a count of 1 means it is the last portal or
                        // VirtualAgility session. For example, with two portal sessions open the
                        // count is 2 and the taken activities are kept.
                        if (resourceRepository.GetActiveUserSessionCount(resourceIdentity.Id, criticalProtocolTypes) == 1)
                            ResetAllTakenActivitiesForResource(sessionId, resourceIdentity);
                    }
                    userRepository.LogOff(sessionId);

                    // The trimmed name is stored on the identity so the audit entry below can
                    // record it after the transaction has closed.
                    resourceIdentity.Name = resourceRepository.GetResourceName(resourceIdentity).Trim();

                transactionScope.Complete();
            }

                // The audit entry is written after the logoff has been committed, so a failure
                // here does not undo the logoff.
                var auditWriter = new AuditWriter();
                //Add audit entry ...
                var auditEntry = new AuditEntry(AuditEntryType.LogOff, resourceIdentity);
                auditWriter.AddAuditEntry(auditEntry, resourceIdentity.Name, protocolName);
            }
            else
            {
                // Passing false lets batches be found for a session whose logon state is not
                // Valid.
                UnloadBatchesForSession(sessionId, false);
                using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
                {
                    //validation for logonstate is false so no audit trail etc.
                    var userRepository = RepositoryFactory.CreateUserRepository();
                    userRepository.LogOff(sessionId);
                    transactionScope.Complete();
                }
            }
        }

        /// <summary>
        /// Validation happens outside the transaction and may rewrite sessionId through its ref
        /// parameter before the license is released.
        /// </summary>
        public void ReleaseLicense(string sessionId)
        {
            SessionValidator.Validate(ref sessionId, false, AclType.Any, PermissionType.Noneset);

            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                var userRepository = RepositoryFactory.CreateUserRepository();
                userRepository.ReleaseLicense(sessionId);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Decrypts the session id in the caller's summary if needed, then asks the repository for
        /// the session.
        /// </summary>
        public Session ValidateSession(SessionSummary sessionInfo)
        {
            // This placeholder is always replaced by the repository result.
            var sessionDetails = new Session();

            ArgumentValidator.ValidateForNotNull("sessionInfo", sessionInfo);

            // Only ids in JSON form are decrypted; a plain id goes to the repository unchanged,
            // and decryption writes the result back into sessionInfo.
            if (JsonConverter.IsJsonFormat(sessionInfo.SessionId))
                SessionValidator.RetrieveDecryptedSessionId(sessionInfo);

            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                var userRepository = RepositoryFactory.CreateUserRepository();
                sessionDetails = userRepository.ValidateSession(sessionInfo);

                transactionScope.Complete();
            }

            return sessionDetails;
        }

        /// <summary>
        /// Unlike the one-argument overload, this one never decrypts; the two flags are handed to
        /// the repository, which decides whether to load the resource name and whether to check the
        /// logon state.
        /// </summary>
        public Session ValidateSession(SessionSummary sessionInfo, bool getResourceName, bool validateLogonState)
        {
            var sessionDetails = new Session();

            ArgumentValidator.ValidateForNotNull("sessionInfo", sessionInfo);


            //CompIgnoreStart

            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                var userRepository = RepositoryFactory.CreateUserRepository();
                sessionDetails = userRepository.ValidateSession(sessionInfo, getResourceName, validateLogonState);

                transactionScope.Complete();
            }
            //CompIgnoreEnd

            return sessionDetails;
        }

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "logon", Justification = "Required")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InState", Justification = "Required")]
        public SessionDetails ValidateSessionIsInState(string sessionId, LogonStateType[] logonStates)
        {
            var sessionDetails = new SessionDetails();
            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                var userRepository = RepositoryFactory.CreateUserRepository();
                sessionDetails = userRepository.ValidateSessionIsInState(sessionId, logonStates);

                transactionScope.Complete();
            }
            return sessionDetails;
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", 
            Justification = "need to use default as it could be optional")]
        public ResourceIdentity ValidateSessionWithState(string sessionId, LogonStateType logOnState, string resetToken = null)
        {
            var resourceIdentity = new ResourceIdentity();
            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                var userRepository = RepositoryFactory.CreateUserRepository();
                resourceIdentity = userRepository.ValidateSessionWithState(sessionId, logOnState, resetToken);

                transactionScope.Complete();
            }
            return resourceIdentity;
        }

        /// <summary>
        /// Identifies the delegator and delegatee by Name, while the modifier is still required by
        /// Id.
        /// </summary>
        public void ModifyDelegationUsingNTName(DelegateInfo delegateInfo, bool ignoreLocking)
        {
            ArgumentValidator.ValidateForNotNull("delegateInfo", delegateInfo);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("DelegateeResourceId", delegateInfo.Delegatee.Name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("DelegatorResourceId", delegateInfo.Delegator.Name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("LastModifiedBy", delegateInfo.LastModifiedBy.Id);

            // The new identity is replaced at once by the caller's instance, so the repository
            // receives delegateInfo.LastModifiedBy itself.
            var lastModifiedBy = new ResourceIdentity();
            lastModifiedBy = delegateInfo.LastModifiedBy;

            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                var resourceRepository = RepositoryFactory.CreateResourceRepository();
                resourceRepository.ModifyDelegationUsingNTName(delegateInfo, lastModifiedBy, ignoreLocking);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Same as the name-based variant, but the delegator and delegatee must carry non-empty Ids
        /// instead of Names.
        /// </summary>
        public void ModifyDelegation(DelegateInfo delegateInfo, bool ignoreLocking)
        {
            ArgumentValidator.ValidateForNotNull("delegateInfo", delegateInfo);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("DelegateeResourceId", delegateInfo.Delegatee.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("DelegatorResourceId", delegateInfo.Delegator.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("LastModifiedBy", delegateInfo.LastModifiedBy.Id);

            var lastModifiedBy = new ResourceIdentity();
            lastModifiedBy = delegateInfo.LastModifiedBy;

            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                var resourceRepository = RepositoryFactory.CreateResourceRepository();
                resourceRepository.ModifyDelegation(delegateInfo, lastModifiedBy, ignoreLocking);

                transactionScope.Complete();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public void UnDelegate(ResourceIdentity delegator)
        {
            ArgumentValidator.ValidateForNotNull("delegatorResourceIdentity", delegator);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("delegatorResourceId", delegator.Id);

            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                var resourceRepository = RepositoryFactory.CreateResourceRepository();
                resourceRepository.UnDelegate(delegator);

                transactionScope.Complete();
            }
        }

        public void UNDelegateUsingNTName(ResourceIdentity delegatorNTName)
        {
            ArgumentValidator.ValidateForNotNull("delegatorNTName", delegatorNTName);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("delegatorResourceName", delegatorNTName.Name);

            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                var resourceRepository = RepositoryFactory.CreateResourceRepository();
                resourceRepository.UNDelegateUsingNTName(delegatorNTName);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Creates a delegation from names; CreatedBy is required by Id, while LastModifiedBy is
        /// not checked here.
        /// </summary>
        public void DelegateFromToUsingNTName(DelegateInfo delegateInfo)
        {
            ArgumentValidator.ValidateForNotNull("delegateInfo", delegateInfo);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("DelegatorResourceName", delegateInfo.Delegator.Name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("DelegateeResourceName", delegateInfo.Delegatee.Name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CreatedBy", delegateInfo.CreatedBy.Id);

            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                var resourceRepository = RepositoryFactory.CreateResourceRepository();
                resourceRepository.DelegateFromToUsingNTName(delegateInfo);

                transactionScope.Complete();
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public void ReAssignLiveActivitiesForResourceToResource(ResourceIdentity originalResource, ResourceIdentity newResource)
        {
            ArgumentValidator.ValidateForNotNull("originalResource", originalResource);
            ArgumentValidator.ValidateForNotNull("newResource", newResource);

            // The comparison is ordinal and so case-sensitive: Ids that differ only in letter case
            // pass this check.
            if (string.Compare(originalResource.Id, newResource.Id, StringComparison.Ordinal) == 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.ReassignActivitiesOriginalUserCannotBeSame));
            }

            var resourceReader = new ResourceReader();
            var membersOfNewResource = new ResourceIdentityCollection();

            //
            // If the resource is a Role get the all members of Role for msg evaluation of Solving aleart issue.
            //
            if (ResourceType.Role == resourceReader.GetResourceType(newResource.Id).ResourceType)
            {
                membersOfNewResource = resourceReader.GetMembersOfRole(new RoleIdentity { Id = newResource.Id });
            }

            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                var jobRepository = RepositoryFactory.CreateJobRepository();
                jobRepository.ReAssignLiveActivitiesForResourceToResource(originalResource, newResource, membersOfNewResource);
                transactionScope.Complete();
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public void ReAssignLiveActivitiesForResourceToResourceWithServerId(ResourceIdentity originalResource,
            ResourceIdentity newResource, ServerIdentity serverIdentity)
        {
            ArgumentValidator.ValidateForNotNull("originalResource", originalResource);
            ArgumentValidator.ValidateForNotNull("newResource", newResource);
            ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);

            if (string.Compare(originalResource.Id, newResource.Id, StringComparison.Ordinal) == 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.ReassignActivitiesOriginalUserCannotBeSame));
            }

            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                var jobRepository = RepositoryFactory.CreateJobRepository();
                jobRepository.ReAssignLiveActivitiesForResourceToResourceWithServerId(originalResource, newResource, serverIdentity);
                transactionScope.Complete();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "olPassword can be blank")]
        public void ChangePassword(string resourceId, string newPassword, string sessionId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("newPassword", newPassword);

            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // The resource id is passed to the hash as well, so the same password can give a
                // different stored value for another user.
                newPassword = new SecurityReader().HashPassword(newPassword, resourceId);

                var userRepository = RepositoryFactory.CreateUserRepository();
                userRepository.ChangePassword(resourceId, newPassword);

                // LogOff opens Required scopes of its own, which join this one, so the password
                // change and the logoffs commit together or not at all.
                new UserWriter().LogOffSessionsAfterPasswordChange(new StringCollection(new[] { resourceId }), sessionId);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Both lock methods and the attempt counter below are passed straight to the repository
        /// after a null check on the user.
        /// </summary>
        public void LockUser(UserIdentity userIdentity, short failedLogOnAttempts)
        {
            ArgumentValidator.ValidateForNotNull("userIdentity", userIdentity);

            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                var userRepository = RepositoryFactory.CreateUserRepository();
                userRepository.LockUser(userIdentity, failedLogOnAttempts);

                transactionScope.Complete();
            }
        }

        public void UnLockUser(UserIdentity userIdentity)
        {
            ArgumentValidator.ValidateForNotNull("userIdentity", userIdentity);

            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                var userRepository = RepositoryFactory.CreateUserRepository();
                userRepository.UnLockUser(userIdentity);

                transactionScope.Complete();
            }
        }

        public void UpdateFailedLogOnAttempts(UserIdentity userIdentity, short failedLogOnAttempts)
        {
            ArgumentValidator.ValidateForNotNull("userIdentity", userIdentity);

            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                var userRepository = RepositoryFactory.CreateUserRepository();
                userRepository.UpdateFailedLogOnAttempts(userIdentity, failedLogOnAttempts);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Neither argument is validated here.
        /// </summary>
        public void UpdateChangePasswordOnNextLogon(string resourceId, bool changePasswordOnNextLogon)
        {
            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                var userRepository = RepositoryFactory.CreateUserRepository();
                userRepository.UpdateChangePasswordOnNextLogon(resourceId, changePasswordOnNextLogon);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// S2005 Web app menu enhancements
        /// Used for lt 6.1 to maintain state. UserWorkspace Get Operation needs to determine the user state
        ///  - if up to date display home page
        ///  -  if password expired , admin reset display change password
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="logonState"></param>
        public void UpdateSessionState(string sessionId, short logonState)
        {
            // The state is a raw short and is not checked against the enumeration before it is
            // stored.
            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                var userRepository = RepositoryFactory.CreateUserRepository();
                userRepository.UpdateSessionState(sessionId, logonState);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// S2604 ForgotPasswordStored Password Log On (Repository Layer)
        /// S2490 Show Forgot Password Link
        /// D1177 Add Test Connections page
        /// </summary>
        /// <param name="emailAddress">The email address of the person trying to log on</param>
        /// <returns>The result returned by the user repository</returns>
        public string ForgotPassword(string emailAddress)
        {
            // No argument check is made here; an empty or null address is left to the repository.
            var rtnString = string.Empty;

            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                var userRepository = RepositoryFactory.CreateUserRepository();
                rtnString = userRepository.ForgotPassword(emailAddress);

                transactionScope.Complete();
            }
            return rtnString;
        }

        public string LogOnForgotPassword(string resourceId)
        {
            // Only null is rejected; an empty resource id still reaches the repository.
            ArgumentValidator.ValidateForNotNull("resourceId", resourceId);
            var rtnString = string.Empty;

            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                var userRepository = RepositoryFactory.CreateUserRepository();
                rtnString = userRepository.LogOnForgotPassword(resourceId);

                transactionScope.Complete();
            }
            return rtnString;
        }

        //S2690 Confirm Password Change 
        public void ChangeForgottenPassword(string sessionId, string resourceId, string newPassword)
        {
            // Unlike ChangePassword, resourceId itself is not validated; only the new password
            // must be non-empty.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("newPassword", newPassword);

            // This one fixed resource id may never set a forgotten password, whatever the password
            // is.
            if (resourceId == "7DF43CCDF24611D2804B00104B71BD10") //guest user
            {
                throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.NewPasswordValidationRuleForGuestUser));
            }

            // The expression is applied only when one is configured and not just whitespace;
            // otherwise any non-empty password is accepted.
            if (GlobalSettings.ServerSettings.ServerEntity.PasswordRegularExpression != null &&
                !string.IsNullOrWhiteSpace(GlobalSettings.ServerSettings.ServerEntity.PasswordRegularExpression.Expression))
            {
                var rgxValidator = new Regex(GlobalSettings.ServerSettings.ServerEntity.PasswordRegularExpression.Expression);

                // IsMatch succeeds if any part of the password matches, unless the pattern is
                // anchored; for example, the pattern \d accepts abc1.
                if (!rgxValidator.IsMatch(newPassword))
                {
                    throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.NewPasswordValidationRuleFailure));
                }
            }

            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // Hashing happens only after both checks above, so a rejected password never
                // reaches the hash or the repository.
                newPassword = new SecurityReader().HashPassword(newPassword, resourceId);

                var userRepository = RepositoryFactory.CreateUserRepository();
                userRepository.ChangeForgottenPassword(sessionId, resourceId, newPassword);

                // Other sessions of this resource are closed in the same transaction, leaving only
                // the session that made the change.
                new UserWriter().LogOffSessionsAfterPasswordChange(new StringCollection(new[] { resourceId }), sessionId);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Neither argument is validated here.
        /// </summary>
        public void UpdatePasscodeVerifiedTime(ResourceIdentity resourceIdentity, DateTime verifiedDate)
        {
            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                var userRepository = RepositoryFactory.CreateUserRepository();
                userRepository.UpdatePasscodeVerifiedTime(resourceIdentity, verifiedDate);

                transactionScope.Complete();
            }
        }

        //D2175 - Audit the user out on system admin initiated password change passcode. 
        public void LogOffSessionsAfterPasswordChange(StringCollection resourceIds, string currentSessionToExclude)
        {
            // Logs off every session of the given resources except currentSessionToExclude; Valid
            // sessions are audited and others are closed silently, following each session's own
            // LogOnStateType.
            var loggedOnUserSessions = new ServerReader().GetLoggedOnUserSessions(resourceIds);

            // Only the session whose id matches exactly is kept open; if none matches, the
            // remaining sessions are all logged off.
            var currentSessionUser = loggedOnUserSessions.FirstOrDefault(x => x.SessionId == currentSessionToExclude);

            loggedOnUserSessions.Remove(currentSessionUser);

            foreach (var userSession in loggedOnUserSessions)
            {
                // Each call to LogOff opens its own Required scope, which joins a caller's
                // transaction when one is open.
                LogOff(userSession.SessionId, userSession.LogOnStateType);
            }
        }

        //D2308 - When a user's password is changed by an admin, cancel any checked out document queues
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        private void UnloadBatchesForSession(string sessionId, bool validateLogonState)
        {
            // Unloads every capture batch held by the session and marks each as ended. A batch
            // that fails to unload is skipped so the rest, and the logoff that follows, still go
            // ahead.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);

            var captureDocumentProcessor = new CaptureDocumentProcessor();

            // The flag controls whether the session's logon state is checked while the batches are
            // found, and LogOff's silent path passes false.
            var batchIds = captureDocumentProcessor.GetBatchIdsForSession(sessionId, validateLogonState);

            foreach (var batchId in batchIds)
            {
                try
                {
                    // The last argument is passed as null for every batch unloaded here.
                    captureDocumentProcessor.UnloadBatch(sessionId, batchId, SessionState.SessionEnded, null);
                }
                catch
                {
                    // Left blank intentionally
                }
            }
        }

        private void ResetAllTakenActivitiesForResource(string sessionId, ResourceIdentity resourceIdentity)
        {
            // Runs inside LogOff's transaction, before the session is closed, so the session is
            // still valid here.
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceIdentity id", resourceIdentity.Id);
            // The session is checked again before any activity is changed.
            SessionValidator.Validate(ref sessionId, false, AclType.Any, PermissionType.Noneset);
            var lstJobActivityIdentity = RepositoryFactory.CreateActivityRepository().GetAllActivitiesWithStatusForUser(resourceIdentity, LiveActivityStatus.Taken);
            var activities = new ActivityWriter();
            foreach (var jobActivity in lstJobActivityIdentity)
            {
                // Each taken activity is cancelled and set back to not started; a failure in any
                // one throws and rolls back the whole logoff.
                activities.CancelActiveActivity(resourceIdentity, jobActivity, true, JobStatus.NotStarted, LiveActivityStatus.Taken);
            }
        }
    }
}
