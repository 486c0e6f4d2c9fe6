using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Audit;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Security;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Capture.Extensions;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Integration.OAuth;
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Synchronous;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.OAuthServer;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Security;
using DalsaTix.Core.Tenants;
using DalsaTix.Integration.Common.ErrorHandling;
using DalsaTix.Integration.Common.Utilities;

namespace DalsaTix.Core.Users
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public static partial class SessionValidator
    {
        private const string SystemResourceId = "7DF43CCDF24611D2804B00104B71BD10";

        /// <summary>
        /// Validate user session.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="validateWithDataCenterSystemSessionId">Identifies whether session Id provided should be validated with data center system
        /// session id or not. If system session id is provided and global setting "IsOnPremiseMultitenantDeployment" is set to true then the session
        /// id will not be validated with the default system session id set in the repository, instead the value set of session id will be validated.</param>
        /// <param name="aclType">Acl Type to check.</param>
        /// <param name="permissionToCheck">Permission to check.</param>
        /// <returns>Resource object representing owner of session.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "need this to identify the paramter")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "need to use default as it could be optional")]
        public static ResourceIdentity Validate(ref string sessionId, bool validateWithDataCenterSystemSessionId = false, AclType aclType = AclType.None, PermissionType permissionToCheck = PermissionType.Execute)
        {
            // A single ACL type becomes a one-element collection; AclType.None means no ACL check.
            AclTypeCollection aclTypes = new AclTypeCollection() { aclType };
            Session session = ValidateInternal(ref sessionId, aclTypes, validateWithDataCenterSystemSessionId, permissionToCheck);
            return new ResourceIdentity() { Id = session.ResourceId };
        }

        /// <summary>
        /// Validate user session.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="aclTypes">Acl Types to check.</param>
        /// <param name="validateWithDataCenterSystemSessionId">Identifies whether session Id provided should be validated with data center system
        /// session id or not. If system session id is provided and global setting "IsOnPremiseMultitenantDeployment" is set to true then the session
        /// id will not be validated with the default system session id set in the repository, instead the value set of session id will be validated.</param>
        /// <param name="permissionToCheck">Permission to check.</param>
        /// <returns>Resource object representing owner of session.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "need this to identify the paramter")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "need to use default as it could be optional")]
        public static ResourceIdentity Validate(ref string sessionId, AclTypeCollection aclTypes, bool validateWithDataCenterSystemSessionId = false, PermissionType permissionToCheck = PermissionType.Execute)
        {
            Session session = ValidateInternal(ref sessionId, aclTypes, validateWithDataCenterSystemSessionId, permissionToCheck);
            return new ResourceIdentity() { Id = session.ResourceId };
        }

        /// <summary>
        /// Validates session and returns the resource object of session owner. This method should not be used.
        /// This method is considered deprecated and newly developed code should not use this method.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="validateWithDataCenterSystemSessionId">Identifies whether session Id provided should be validated with data center system
        /// session id or not. If system session id is provided and global setting "IsOnPremiseMultitenantDeployment" is set to true then the session
        /// id will not be validated with the default system session id set in the repository, instead the value set of session id will be validated.</param>
        /// <param name="aclType">Acl type to check.</param>
        /// <param name="permissionToCheck">Permission to check.</param>
        /// <returns>Resource object of session owner.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "need to use default as it could be optional")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "need this to identify the paramter")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "By Ref is required in this case.")]
        public static Session ValidateSession(ref string sessionId, bool validateWithDataCenterSystemSessionId = false, AclType aclType = AclType.None, PermissionType permissionToCheck = PermissionType.Execute)
        {
            AclTypeCollection aclTypes = new AclTypeCollection() { aclType };
            Session session = ValidateInternal(ref sessionId, aclTypes, validateWithDataCenterSystemSessionId, permissionToCheck);
            return session;
        }

        /// <summary>
        /// This method has been added to support backward compatibilty for version lower than 9.8.2Galtarix aspxWeb.
        /// </summary>
        /// <param name="sessionInfo">Session summary.</param>
        /// <param name="aclType">Acl type.</param>
        /// <param name="permissionToCheck">Permission to Check.</param>
        /// <returns>Resource in case of success.</returns>
        /// <exception cref="UserException">UserException.</exception>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "need to use default as it could be optional")]
        public static ResourceIdentity Validate2(SessionSummary sessionInfo, AclType aclType = AclType.None, PermissionType permissionToCheck = PermissionType.Execute)
        {
            ArgumentValidator.ValidateForNotNull("sessionInfo", sessionInfo);

            // The cookie fallback runs here as well as inside the cached validation, so an empty
            // id resolves before decryption.
            sessionInfo.SessionId = CheckSessionId(sessionInfo.SessionId);
            Session userSession = CheckAndValidateCachedSession(sessionInfo, false);

            // The customer session id is accepted only while the mobile SDK licence is available.
            if (sessionInfo.SessionId == GlobalSettings.TaldeRoCustomerSessionId && !new ProductLicenseHelper().IsFeatureLicenseAvailable(LicenseType.MobileSDK))
            {
                throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.MobileSDKLicenseNotAvailable));
            }

            ResourceIdentity resourceIdentity = new ResourceIdentity() { Id = userSession.ResourceId };
            AclTypeCollection aclTypes = new AclTypeCollection() { aclType };
            ValidateResourceACL(aclTypes, permissionToCheck, resourceIdentity);
            return resourceIdentity;
        }

        /// <summary>
        /// Method used to validate session and return resource identity and logon protocol.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="aclType">Acl type.</param>
        /// <param name="permissionToCheck">Permission to check.</param>
        /// <returns>Session data.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "need to use default as it could be optional")]
        public static SessionData Validate3(ref string sessionId, AclType aclType = AclType.None, PermissionType permissionToCheck = PermissionType.Execute)
        {
            sessionId = CheckSessionId(sessionId);
            SessionData sessionData = Validate4(ref sessionId);
            AclTypeCollection aclTypes = new AclTypeCollection() { aclType };
            ValidateResourceACL(aclTypes, permissionToCheck, sessionData.ResourceIdentity);
            return sessionData;
        }

        /// <summary>
        /// Validates session and returns the resource object and logon protocol of session owner. This method should not be used.
        /// This method is considered deprecated and newly developed code should not use this method.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="limitedUserSessionAllowed">A boolean flag to state whether a "limited" user session will also be considered valid.</param>
        /// <returns>Resource object of session owner.</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "for consistency")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "need to use default as it could be optional")]
        public static SessionData Validate4(ref string sessionId, bool limitedUserSessionAllowed = false)
        {
            SessionSummary sessionInfo = new SessionSummary()
            {
                SessionId = sessionId,
                LimitedUserSessionAllowed = limitedUserSessionAllowed
            };

            sessionInfo.SessionId = CheckSessionId(sessionInfo.SessionId);
            Session session = CheckAndValidateCachedSession(sessionInfo, false);
            sessionId = session.SessionId;
            // The comparison uses the id after decryption and bearer handling, not the value
            // passed in.
            if (session.SessionId == GlobalSettings.TaldeRoCustomerSessionId && !new ProductLicenseHelper().IsFeatureLicenseAvailable(LicenseType.MobileSDK))
            {
                throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.MobileSDKLicenseNotAvailable));
            }

            SessionData sessionData = new SessionData()
            {
                ResourceIdentity = new ResourceIdentity() { Id = session.ResourceId },
                LogOnProtocol = session.LogOnProtocol
            };
            return sessionData;
        }

        /// <summary>
        /// Validates session and returns the resource object and logon protocol of session owner and validates resource ACL.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="aclType">Acl type.</param>
        /// <param name="permissionToCheck">Permission to check.</param>
        /// <returns>Session data of session owner.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "in line with other methods")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "By Ref is required in to return session id which will be used by other service calls.")]
        public static SessionData Validate5(ref string sessionId, AclType aclType = AclType.None, PermissionType permissionToCheck = PermissionType.Execute)
        {
            sessionId = CheckSessionId(sessionId);
            SessionData sessionData = Validate4(ref sessionId);
            AclTypeCollection aclTypes = new AclTypeCollection() { aclType };
            ValidateResourceACL(aclTypes, permissionToCheck, sessionData.ResourceIdentity);
            return sessionData;
        }

        /// <summary>
        /// Validates session and returns the resource object of session owner and session ownership.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="validateWithDataCenterSystemSessionId">Identifies whether session Id provided should be validated with data center system
        /// session id or not. If system session id is provided and global setting "IsOnPremiseMultitenantDeployment" is set to true then the session
        /// id will not be validated with the default system session id set in the repository, instead the value set of session id will be validated.</param>
        /// <param name="aclTypes">Acl Types to check.</param>
        /// <param name="permissionToCheck">Permission to check.</param>
        /// <returns>Resource object representing owner of session.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "need to use default as it could be optional")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "need this to identify the paramter")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "By Ref is required in this case.")]
        public static Session Validate6(
            ref string sessionId,
            AclTypeCollection aclTypes,
            bool validateWithDataCenterSystemSessionId = false,
            PermissionType permissionToCheck = PermissionType.Execute)
        {
            Session session = ValidateInternal(ref sessionId, aclTypes, validateWithDataCenterSystemSessionId, permissionToCheck);
            return session;
        }

        /// <summary>
        /// Validates session and returns the resource object and logon protocol of session owner and validates resource ACL.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="aclTypes">Acl types.</param>
        /// <param name="permissionToCheck">Permission to check.</param>
        /// <returns>Session data.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "need to use default as it could be optional")]
        public static SessionData Validate7(ref string sessionId, AclTypeCollection aclTypes, PermissionType permissionToCheck = PermissionType.Execute)
        {
            sessionId = CheckSessionId(sessionId);
            SessionData sessionData = Validate4(ref sessionId);
            ValidateResourceACL(aclTypes, permissionToCheck, sessionData.ResourceIdentity);
            return sessionData;
        }

        /// <summary>
        /// This method is used to get the Artifacts level access Permission.
        /// We will not do the session address, request id check from calling method.As this method will ne used by Artifacts check only.
        /// </summary>
        /// <param name="resourceIdentity">Resource Identity.</param>
        /// <param name="accessType">Access Type.</param>
        /// <param name="artifactToCheck">Artifact to check.</param>
        /// <param name="versionToCheck">Version to check.</param>
        /// <returns>Permission Type.</returns>
        public static PermissionType GetArtifactAccess(ResourceIdentity resourceIdentity, AccessType accessType, string artifactToCheck, double versionToCheck = 0)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            var securityReader = new SecurityReader();
            var permissionType = PermissionType.Deny;

            // The system resource always gets Execute without consulting artifact permissions.
            if (resourceIdentity.Id == SystemResourceId)
            {
                permissionType = PermissionType.Execute;
            }
            else
            {
                permissionType = securityReader.GetResourceArtifactPermission(resourceIdentity, accessType, artifactToCheck, versionToCheck);
            }

            return permissionType;
        }

        /// <summary>
        /// Throws when the resource's permission on the artifact does not allow the permission asked for.
        /// </summary>
        public static void ValidateArtifactAccess(ResourceIdentity resourceIdentity, AccessType accessType, PermissionType permissionToCheck, string artifactToCheck, double versionToCheck = 0)
        {
            PermissionType granted = GetArtifactAccess(resourceIdentity, accessType, artifactToCheck, versionToCheck);
            // The system resource's Execute stands for full rights (see GetArtifactAccess).
            if (resourceIdentity.Id != SystemResourceId && !IsPermissionAllowed(granted, permissionToCheck))
            {
                AuditExecutor.AddAccessCheckAuditLog(AuditEntryType.AccessDenied, resourceIdentity, Enums.GetEnumDescription(accessType), permissionToCheck.GetDescription());
                throw ExceptionHandler.CreateUserException(ErrorCode.AccessDeniedExceptionCode6, null, new object[] { Enums.GetEnumDescription(permissionToCheck), Enums.GetEnumDescription(accessType) });
            }
        }

        /// <summary>
        /// Validates the existence of the system session id.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>The resource identity of session owner.</returns>
        public static ResourceIdentity ValidateForSystemSession(string sessionId)
        {
            ResourceIdentity resources = Validate(ref sessionId);

            // Only sessions owned by the system resource pass; any other valid session is rejected
            // as invalid.
            if (resources.Id != SystemResourceId)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidSessionId);
            }

            return resources;
        }

        /// <summary>
        /// Validates the existence of the system session id.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>The resource identity of session owner.</returns>
        public static ResourceIdentity ValidateLimitedUserSession(string sessionId)
        {
            ResourceIdentity resources = Validate(ref sessionId);

            // Same rule as the system session check: only a session owned by the system resource
            // passes.
            if (resources.Id != SystemResourceId)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidSessionId);
            }

            return resources;
        }

        /// <summary>
        /// Determines whether the session is a system session.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <returns>True if session is a system session, false otherwise.</returns>
        public static bool IsSystemSession(string sessionId)
        {
            // Plain ordinal comparison against the configured system session id, with no
            // decryption or cookie fallback.
            if (GlobalSettings.SystemSessionId == sessionId)
            {
                return true;
            }

            return false;
        }

        public static LicenseInfo ValidateForSystemAndCustomerSessionId(Session userSession, SessionSummary sessionSummary)
        {
            LicenseInfo license = new LicenseInfo();
            // A null summary yields an empty licence object instead of an error.
            if (sessionSummary != null)
            {
                license = sessionSummary.ValidateForSystemAndCustomerSessionId(userSession);
            }

            return license;
        }

        /// <summary>
        /// Method used to validate sessionId against desired logon state.
        /// </summary>
        /// <param name="sessionId">Session which have to be validated.</param>
        /// <param name="logonStates">Logon state(s) by which session have to validate.</param>
        /// <returns>SessionDetails.</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "By Ref is required in this case.")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InState", Justification = "This is required")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "logon", Justification = "This is required")]
        public static SessionDetails ValidateSessionIsInState(ref string sessionId, LogonStateType[] logonStates)
        {
            sessionId = CheckSessionId(sessionId);
            UserWriter writer = new UserWriter();
            return writer.ValidateSessionIsInState(sessionId, logonStates);
        }

        /// <summary>
        /// This method can be used to validate the session and valid session will return SessionDetails.
        /// Session should be either resource or external client sessionId when called this method.
        /// This method is intended to be used to validate sessions created through multiple logins from different entry points.
        /// When the session is valid the Resource data is always considered to have been validated and returned.
        /// No check against the Content Repository is performed.
        /// </summary>
        /// <param name="sessionId">Session that needs to be validated.</param>
        /// <param name="logOnState">Expected Logon State.</param>
        /// <param name="resetToken">Reset token for updating resource forced password reset attributes.</param>
        /// <returns>ResourceIdentity.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "need to use default as it could be optional")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "By Ref is required in this case.")]
        public static ResourceIdentity ValidateSessionWithState(ref string sessionId, LogonStateType logOnState, string resetToken = null)
        {
            sessionId = CheckSessionId(sessionId);
            UserWriter writer = new UserWriter();
            return writer.ValidateSessionWithState(sessionId, logOnState, resetToken);
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "need to use default as it could be optional")]
        public static ResourceIdentity Validate(ref string sessionId, AclTypeCollection aclTypes, PermissionType permissionToCheck, bool getResourceName = false, bool requireEachAcl = false, bool validateLogonState = true)
        {
            // Unlike the other overloads, this passes validateLogonState through, though it only
            // takes effect when no HTTP context exists.
            sessionId = CheckSessionId(sessionId);
            SessionSummary sessionInfo = new SessionSummary(sessionId);
            ResourceIdentity resource = null;
            Session session = CheckAndValidateCachedSession(sessionInfo, getResourceName, validateLogonState);
            sessionId = session.SessionId;
            // The name is filled only when getResourceName was set or was already cached.
            resource = new ResourceIdentity() { Id = session.ResourceId, Name = session.ResourceName };
            ValidateResourceACL(aclTypes, permissionToCheck, resource, requireEachAcl);
            return resource;
        }

        /// <summary>
        /// Using this to retrieve the decrypted session Id.
        /// </summary>
        /// <param name="sessionSummary">Session summary.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "required")]
        public static void RetrieveDecryptedSessionId(SessionSummary sessionSummary)
        {
            ArgumentValidator.ValidateForNotNull("sessionSummary", sessionSummary);

            // Any decryption or lookup failure is swallowed and the id is left as it was at that
            // point, so an undecryptable value goes on to fail later validation as an unknown
            // session.
            try
            {
                sessionSummary.SessionId = CheckSessionId(sessionSummary.SessionId);
                // The null check on the summary is redundant after the argument validation, but
                // harmless.
                if (sessionSummary != null && !string.IsNullOrEmpty(sessionSummary.SessionId))
                {
                    // Backslashes are stripped first so an escaped JSON string is recognised by
                    // the format check below.
                    sessionSummary.SessionId = sessionSummary.SessionId.Replace("\\", string.Empty);
                    if (JsonConverter.IsJsonFormat(sessionSummary.SessionId))
                    {
                        sessionSummary.SessionId = Convert.ToString(SecureGlobalVariableAccessor.DecryptSecureSessionVariable(sessionSummary.SessionId), CultureInfo.InvariantCulture);
                    }
                    else if (sessionSummary.SessionId.Length > 32)
                    {
                        string encryptedValue = sessionSummary.SessionId;
                        string sessionName = "SESSION_ID";
                        IVariableRepository repository = RepositoryFactory.CreateVariableRepository();
                        SessionVariableIdentity sessionVariableIdentity = new SessionVariableIdentity() { Name = sessionName };
                        SessionVariable sessionVariable = repository.GetSessionVariableByName(sessionVariableIdentity);
                        // Decryption needs the SESSION_ID session variable because its id seeds
                        // the AES salt; without that variable the value is kept encrypted.
                        if (sessionVariable != null && !string.IsNullOrEmpty(encryptedValue))
                        {
                            sessionSummary.SessionId = CryptoHelper.DecryptFromHexString(encryptedValue, GlobalSettings.SecurityKey, CryptoHelper.GetAesSaltValue(sessionVariable.Identity.Id));
                        }
                        else
                        {
                            sessionSummary.SessionId = encryptedValue;
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                return;
            }
            finally
            {
                // The designer placeholder is cleared even when decryption failed, so it can never
                // be validated as a real session id.
                if (sessionSummary.SessionId == "DisallowDesignerSession")
                {
                    sessionSummary.SessionId = string.Empty;
                }
            }
        }

        public static string CheckSessionId(string sessionId)
        {
            //// In case of pdf attachment request get no session Id so reading cookie value.
            if (string.IsNullOrEmpty(sessionId) || sessionId == "DisallowDesignerSession")
            {
                sessionId = CookieHelper.GetSessionCookie(GlobalSettings.ServerSettings.ServerEntity.SessionIdStoredAsCookie, sessionId);
            }

            //// if sessionId is empty throw session expired error
            if (string.IsNullOrEmpty(sessionId))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidSessionId);
            }

            return sessionId;
        }

        /// <summary>
        /// Check If session is already in cache and validate session accordingly.
        /// </summary>
        /// <param name="sessionSummary">Session summary.</param>
        /// <param name="getResourceName">Identifies whether resource name is also needed.</param>
        /// <param name="validateLogonState">Identifies whether logon state of session should be validated or not.</param>
        /// <returns>Returns back the Session object representing owner of session.</returns>
        private static Session CheckAndValidateCachedSession(SessionSummary sessionSummary, bool getResourceName, bool validateLogonState = true)
        {
            HttpContext context = HttpContext.Current;
            Session session = new Session();

            try
            {
                // A missing assembly whose name contains Newtonsoft.Custom.Json is tolerated so
                // validation can go on with the id as given; any other missing file still fails
                // the request.
                RetrieveDecryptedSessionId(sessionSummary);
            }
            catch (FileNotFoundException ex)
            {
                if (!ex.FileName.Contains("Newtonsoft.Custom.Json"))
                {
                    throw;
                }
            }

            // Results are cached only for the lifetime of the current HTTP request in
            // HttpContext.Items, keyed by the decrypted id and stored as XML of SessionData.
            if (context != null)
            {
                IDictionary cachedSessionIds = (IDictionary)context.Items["CACHED_SESSION_IDs"];

                if (cachedSessionIds != null)
                {
                    // A cache hit skips the database check entirely, including logon state
                    // validation, so within one request a session is validated only once.
                    if (!sessionSummary.BypassSessionCache && cachedSessionIds.Contains(sessionSummary.SessionId))
                    {
                        session.SessionId = sessionSummary.SessionId;
                        SessionData data = (SessionData)XmlConverter.ConvertFromXml((string)cachedSessionIds[sessionSummary.SessionId], typeof(SessionData));
                        session.ResourceId = data.ResourceIdentity.Id;
                        session.LogOnProtocol = data.LogOnProtocol;

                        //// get resource name
                        if (getResourceName && string.IsNullOrEmpty(data.ResourceIdentity.Name))
                        {
                            ResourceReader resourceReader = new ResourceReader();
                            data.ResourceIdentity.Name = resourceReader.GetResourceName(data.ResourceIdentity);
                            //// update session object in cache
                            cachedSessionIds[sessionSummary.SessionId] = XmlConverter.ConvertToXml(data);
                        }

                        session.ResourceName = data.ResourceIdentity.Name;
                    }
                    else
                    {
                        //// if found first time validate session and add it to cache
                        //// update openSessions
                        session = ValidateSession(sessionSummary, getResourceName);

                        //// update Cached Sessions
                        SessionData sessionData = new SessionData() { ResourceIdentity = new ResourceIdentity() { Id = session.ResourceId, Name = session.ResourceName }, LogOnProtocol = session.LogOnProtocol };
                        AddToSessionDictionary(sessionSummary.SessionId, sessionData);
                    }
                }
                else
                {
                    //// if no sessions array found first time validate session and add it to cache
                    //// update openSessions
                    session = ValidateSession(sessionSummary, getResourceName);

                    //// update Cached Sessions
                    SessionData sessionData = new SessionData() { ResourceIdentity = new ResourceIdentity() { Id = session.ResourceId, Name = session.ResourceName }, LogOnProtocol = session.LogOnProtocol };
                    AddToSessionDictionary(sessionSummary.SessionId, sessionData);
                }
            }
            else
            {
                //// do not do caching as request context is not available.
                session = ValidateSession(sessionSummary, getResourceName, validateLogonState);
            }

            return session;
        }

        private static void AddToSessionDictionary(string sessionId, SessionData sessionData)
        {
            HttpContext context = HttpContext.Current;
            // Must be called only when HttpContext.Current is not null; the callers guarantee
            // this.
            IDictionary cachedSessionIds = (IDictionary)context.Items["CACHED_SESSION_IDs"];
            if (cachedSessionIds != null)
            {
                //// check if it exist.
                if (!cachedSessionIds.Contains(sessionId))
                {
                    cachedSessionIds.Add(sessionId, XmlConverter.ConvertToXml(sessionData));
                }
            }
            else
            {
                cachedSessionIds = new System.Collections.Generic.Dictionary<string, string>();
                cachedSessionIds.Add(sessionId, XmlConverter.ConvertToXml(sessionData));
                context.Items.Add("CACHED_SESSION_IDs", cachedSessionIds);
            }
        }

        /// <summary>
        /// This method will validate the session id and returns the resource owning the session.
        /// </summary>
        /// <param name="sessionInfo">sessionInfo.</param>
        /// <param name="getResourceName">Identifies whether resource name is also needed.</param>
        /// <param name="validateLogonState">Identifies whether logon state of session should be validated or not.</param>
        /// <returns>Returns back the Session object representing owner of session.</returns>
        private static Session ValidateSession(SessionSummary sessionInfo, bool getResourceName, bool validateLogonState = true)
        {
            UserWriter userWriter = new UserWriter();
            // Reached after decryption, which can empty the id, for example for the designer
            // placeholder.
            if (string.IsNullOrEmpty(sessionInfo.SessionId))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.NoSessionIdProvided);
            }

            // A bearer token bypasses the session store and its logon state check; the summary's
            // id is replaced so the caller caches under the header value.
            if (sessionInfo.SessionId.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                var accessTokenSession = ValidateAccessToken(sessionInfo.SessionId);
                sessionInfo.SessionId = accessTokenSession.SessionId;
                return accessTokenSession;
            }

            Session session = null;

            ////Dynamic plugin implementations can use this method and required database connection pooling.
            ////Apply retry handling to excute action with retry handling
            RetryHandler.ExecuteAction(() =>
            {
                session = userWriter.ValidateSession(sessionInfo, getResourceName, validateLogonState);
            },
            RetryType.Normal,
            ApplicationSettings.DatabaseRetryCount);

            // The writer may return a session marked invalid instead of throwing; that is turned
            // into the invalid session error here.
            if (!session.IsValid)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidSessionId);
            }

            return session;
        }

        /// <summary>
        /// This method should ONLY be called with a valid Session - return does not check validity.
        /// </summary>
        /// <param name="accessTokenHeaderValue">accessTokenHeaderValue.</param>
        /// <returns>ResourceID as SessionId.</returns>
        private static Session ValidateAccessToken(string accessTokenHeaderValue)
        {
            // The token part is split off at " CertificateThumbnail "; for "Bearer abc
            // CertificateThumbnail XYZ" the token is "abc" and the thumbprint "XYZ". Only the
            // first exact "Bearer " is relevant here, although StartsWith matched it
            // case-insensitively, so a lower-case "bearer " prefix is left in place.
            var accessToken = accessTokenHeaderValue.Replace("Bearer ", string.Empty).Trim();
            var accessTokenParts = accessToken.Split(new[] { " CertificateThumbnail " }, StringSplitOptions.RemoveEmptyEntries);
            if (accessTokenParts.Length == 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidSessionId);
            }

            accessToken = accessTokenParts[0].Trim();

            ResourceIdentity resource = null;
            // Three dot-separated base64url segments mark an external client JWT; anything else is
            // treated as an access token issued by this server's own OAuth service.
            if (System.Text.RegularExpressions.Regex.IsMatch(
                    accessToken,
                    "^[A-Za-z0-9-_]*\\.[A-Za-z0-9-_]*\\.[A-Za-z0-9-_]*$"))
            {
                Logger.LogMessage("ValidateAccessToken method called with external client access token");
                // jwt
                // verify
                resource = ValidateExternalClientAccessToken(accessToken);
            }
            else
            {
                string certificateThumbprint = null;

                // Only internal tokens carry a certificate thumbprint; a JWT never reads the
                // second part.
                if (accessTokenParts.Length > 1)
                {
                    certificateThumbprint = accessTokenParts[1].Replace(" CertificateThumbnail ", string.Empty).Trim();
                }

                Logger.LogMessage("ValidateAccessToken method called with internal client access token");

                resource = new OAuthServerReader().ValidateClientAccessToken(accessToken, certificateThumbprint);
            }

            // Either path can yield no resource, for instance when the client has neither an
            // access control resource nor a process, or the process returns an empty RESOURCE_ID;
            // both end as an invalid session.
            if (resource == null || string.IsNullOrEmpty(resource.Id))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidSessionId);
            }

            // The full header value, "Bearer" prefix included, becomes the session id, so the
            // per-request cache and the caller's ref argument key on the header, not on the
            // resource.
            return new Session { SessionId = accessTokenHeaderValue, ResourceId = resource.Id, LogOnProtocol = LogOnProtocol.OAuth2 };
        }

        private static ResourceIdentity ValidateExternalClientAccessToken(string accessToken)
        {
            ResourceIdentity resource = null;
            OAuthClient oAuthClient = null;

            try
            {
                string clientName = string.Empty;
                StringCollection audiences = null;
                string algorithmName;

                // Client name and audiences are read from the unverified token only to find the
                // client; the signature, issuer, audience and lifetime are checked afterwards
                // against that client's settings.
                AssertionHelper.GetInfoFromJwtAssertion(accessToken, out algorithmName, out clientName, out audiences);

                OAuthServerReader reader = new OAuthServerReader();
                oAuthClient = reader.GetExternalClient(clientName, audiences);

                OAuthClientAssertionSettings assertion = oAuthClient.Settings.AssertionSettings;
                // Only the key material matching the configured signature method and public key
                // type is passed; the other slots get an empty string or null, and blank
                // certificate entries are dropped.
                AssertionHelper.ValidateJwtAssertion(
                    accessToken,
                    assertion.Issuer,
                    assertion.Audience,
                    oAuthClient.AccessTokenValidityDurationInMin,
                    assertion.SignatureVerificationMethodType == AssertionSignatureMethodType.SharedSecret ? assertion.SharedSecret : string.Empty,
                    assertion.PublicKeyType == AssertionPublicKeyType.JSONWebKey ? assertion.JSONWebKeySet : string.Empty,
                    assertion.PublicKeyType == AssertionPublicKeyType.CertificatePublicKey ? assertion.Certificates.Where(x => !string.IsNullOrEmpty(x)) : null);
            }
            catch (System.Exception error)
            {
                throw ExceptionHandler.CreateUserExceptionWithErrorMessage(
                    ErrorCode.OAuthInvalidExternalClientAccessToken,
                    error,
                    string.Format(CultureInfo.InvariantCulture, ErrorStringResources.OAuthInvalidExternalClientAccessToken, error.Message));
            }

            // An access control resource takes precedence; the process is consulted only when that
            // type is not selected and a process is set, otherwise the result stays null and the
            // caller rejects it.
            if (oAuthClient.Settings.AccessControlType == OAuthClientAccessControlType.Resource)
            {
                resource = oAuthClient.AccessControlResource;
            }
            else if (oAuthClient.Settings.AccessControlProcess != null)
            {
                resource = CreateSyncJobOnAccessControlProcess(oAuthClient.Settings.AccessControlProcess, accessToken); // Exceptions are handled inside CreateSyncJobOnAccessControlProcess
            }

            return resource;
        }

        /// <summary>
        /// Starts the sync job and throws exception.
        /// </summary>
        /// <param name="process">The process.</param>
        /// <param name="accessToken">The external client's access token.</param>
        /// <returns>The resource object indicating ownership of session.</returns>
        private static ResourceIdentity CreateSyncJobOnAccessControlProcess(ProcessIdentity process, string accessToken)
        {
            ProcessInitialization processVariables = new ProcessInitialization();
            VariableIdentityCollection outputVariableIdentities = new VariableIdentityCollection();

            // The process contract is fixed by name: it receives ACCESS_TOKEN as a string input
            // and must return RESOURCE_ID; First throws if that output is missing, which the catch
            // turns into a job creation error.
            processVariables.InputVariables.Add(new JobVariable("ACCESS_TOKEN", Core.Model.Enumerations.VariableType.String, accessToken));
            outputVariableIdentities.Add(new VariableIdentity() { Id = "RESOURCE_ID" });

            using (CoreServiceChannelFactory<IJobService> coreJobServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                IJobService coreJobService = coreJobServiceChannelFactory.CreateChannel();
                using (CreateJobSyncInput coreJobSyncInput = new CreateJobSyncInput(
                    process,
                    string.Empty,
                    processVariables,
                    outputVariableIdentities,
                    false,
                    null,
                    false))
                {
                    try
                    {
                        // The job runs synchronously under the system session, because the caller
                        // is not yet authenticated.
                        string resourceId = Convert.ToString(
                            coreJobService
                                .CreateJobSync(GlobalSettings.SystemSessionId, coreJobSyncInput, DataFormat.Xml)
                                .ReturnedVariables
                                .First(x => x.VarId == "RESOURCE_ID")
                                .Value,
                            CultureInfo.InvariantCulture);
                        // An empty RESOURCE_ID means no owner, so null is returned and the token
                        // is rejected by the caller.
                        return !string.IsNullOrEmpty(resourceId) ? new ResourceIdentity { Id = resourceId } : null;
                    }
                    catch (System.Exception error)
                    {
                        // The error is processed and logged before being rethrown as a user
                        // exception naming the process id.
                        ExceptionHandler.ProcessException(true, error);
                        throw ExceptionHandler.CreateUserExceptionWithErrorMessage(
                            ErrorCode.OAuthClientAccessControlProcessJobCreationFailed,
                            error,
                            string.Format(CultureInfo.InvariantCulture, ErrorStringResources.OAuthClientAccessControlProcessJobCreationFailed, process.Id, error.Message));
                    }
                }
            }
        }

        /// <summary>
        /// Whether the resource's permission on the ACL allows the permission asked for: full
        /// control allows everything, no access nothing; any other permission allows reading,
        /// executing and a request for no particular right (None), and a read-write permission also
        /// allows every request short of full control.
        /// </summary>
        private static bool CheckAclForResource(ResourceIdentity resource, AclType aclType, PermissionType permissionToCheck)
        {
            return IsPermissionAllowed(new SecurityReader().GetACLPermission(resource, aclType), permissionToCheck);
        }

        private static bool IsPermissionAllowed(PermissionType granted, PermissionType permissionToCheck)
        {
            if (granted == PermissionType.NoAccess || granted == PermissionType.Deny || granted == PermissionType.None)
            {
                return false;
            }

            if (granted == PermissionType.FullControl || granted == PermissionType.Full || granted == PermissionType.Allow || granted == PermissionType.AllowWithOverride)
            {
                return true;
            }

            if (granted == permissionToCheck || permissionToCheck == PermissionType.None || permissionToCheck == PermissionType.HasAccess || permissionToCheck == PermissionType.ReadOnly || permissionToCheck == PermissionType.Execute)
            {
                return true;
            }

            return permissionToCheck != PermissionType.FullControl && (granted == PermissionType.ReadWrite || granted == PermissionType.Modify);
        }

        private static void ValidateResourceACL(AclTypeCollection aclTypes, PermissionType permissionToCheck, ResourceIdentity resource, bool requireEachAcl = false)
        {
            // A null or empty ACL collection means no check at all.
            if (aclTypes != null && aclTypes.Count > 0)
            {
                bool result = false;
                // Portal is only a placeholder; it is overwritten by the first ACL examined, and
                // with no resource the loop never runs and result stays false.
                AclType failingAcl = AclType.Portal;

                // The system resource, compared case-insensitively, and an empty resource id are
                // never subject to ACL checks.
                if (resource != null && !string.IsNullOrWhiteSpace(resource.Id) && !resource.Id.Equals(SystemResourceId, StringComparison.OrdinalIgnoreCase))
                {
                    foreach (AclType aclType in aclTypes)
                    {
                        failingAcl = aclType;

                        //// Don't want to check for any ACLs
                        if (aclType != AclType.None)
                        {
                            // The result is true when access is denied; every denial is audited
                            // before the loop decides whether to stop.
                            result = !CheckAclForResource(resource, aclType, permissionToCheck);
                            ////if access denied add it to audit
                            if (result)
                            {
                                AuditExecutor.AddAccessCheckAuditLog(AuditEntryType.AccessDenied, resource, aclType.GetDescription(), permissionToCheck.GetDescription());
                            }

                            //// We have reached failure for at least one ACL that we have checked against, no need to check other acls
                            if (requireEachAcl && result)
                            {
                                break;
                            }

                            //// We have reached success for at least one ACL that we have checked against, no need to check other acls
                            if (!requireEachAcl && !result)
                            {
                                break;
                            }
                        }
                    }
                }

                // The error names the last ACL examined; capture ACLs use their own message
                // without the permission.
                if (result)
                {
                    if (failingAcl.IsCapture())
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.CaptureAccessDeniedExceptionCode, null, new object[] { Enums.GetEnumDescription(failingAcl) });
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.AccessDeniedExceptionCode6, null, new object[] { Enums.GetEnumDescription(permissionToCheck), Enums.GetEnumDescription(failingAcl) });
                    }
                }
            }
        }

        /// <summary>
        /// Validate user session.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="aclTypes">Acl Types to check.</param>
        /// <param name="validateWithDataCenterSystemSessionId">Identifies whether session Id provided should be validated with data center system
        /// session id or not. If system session id is provided and global setting "IsOnPremiseMultitenantDeployment" is set to true then the session
        /// id will not be validated with the default system session id set in the repository, instead the value set of session id will be validated.</param>
        /// <param name="permissionToCheck">Permission to check.</param>
        /// <returns>Resource object representing owner of session.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "need to use default as it could be optional")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "need this to identify the paramter")]
        private static Session ValidateInternal(ref string sessionId, AclTypeCollection aclTypes, bool validateWithDataCenterSystemSessionId = false, PermissionType permissionToCheck = PermissionType.Execute)
        {
            Session session = new Session();

            sessionId = CheckSessionId(sessionId);

            SessionSummary sessionInfo = new SessionSummary(sessionId);
            ResourceIdentity resource = null;

            // The data centre system session path applies only on an on-premise multitenant
            // deployment with no tenant code set; it bypasses the cache and the returned session
            // carries only the resource id, with no session id.
            if (validateWithDataCenterSystemSessionId && ApplicationSettings.IsOnPremiseMultitenantDeployment && string.IsNullOrEmpty(ApplicationSettings.TenantCode))
            {
                resource = TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                session.ResourceId = resource.Id;
            }
            else
            {
                session = CheckAndValidateCachedSession(sessionInfo, false);
                // The ref argument gets the decrypted or bearer form so later service calls can
                // reuse it.
                sessionId = session.SessionId;
                resource = new ResourceIdentity() { Id = session.ResourceId };
            }

            ValidateResourceACL(aclTypes, permissionToCheck, resource);
            return session;
        }
    }
}
