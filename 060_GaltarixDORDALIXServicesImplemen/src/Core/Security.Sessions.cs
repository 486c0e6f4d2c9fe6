/*
 * Defines the sign-in contracts (credentials, user and group tokens, authenticator, identity
 * store), two hash helpers, the session model objects, and a user store built on the UserInfo
 * records of the database. SecurityFactory returns a new DordalixUserStore both as authenticator
 * and as identity store. The store reads users through the DAO factory on each call and decodes
 * each user's UserInfoXml from Options to get the name, e-mail, password hash and salt, and group
 * identities. DordalixSession keeps the current user per thread, and
 * GetCurrentSessionCredentialsHelper reads it to fill missing credentials. UserSessionHelper
 * checks user sessions through the WCF base and deletes them, and PermissionsResolver merges the
 * permissions of the roles assigned to a user and to its groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using Galtarix.Common.Security;
using Galtarix.Common.Utils.Encryption;
using Galtarix.Common.Utils.Xml;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataModel.Common;
using Galtarix.DORDALIX.DataModel.Common.Security;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.Security;

namespace Galtarix.Common.Security
{
    /// <summary>
    /// The credentials a user signs in with. AuthenticateOnly resolves the user without checking a
    /// password (the device or Windows already authenticated it).
    /// </summary>
    public class AuthCredential
    {
        public string UserId { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// When true, DordalixUserStore.Authenticate hands the credential to ResolveUser, so
        /// Password is never looked at and a known UserId alone gives an authenticated token.
        /// </summary>
        public bool AuthenticateOnly { get; set; }
    }

    public interface IGroupToken
    {
        string Identity { get; }
        string Name { get; }
    }

    /// <summary>
    /// A resolved user: whether it is authenticated and who it is.
    /// </summary>
    public interface IAuthenticationToken : IDisposable
    {
        string UserID { get; }
        string Identity { get; }
        string Name { get; }
        string EmailAddress { get; }
        string SessionID { get; }
        bool IsAuthenticated { get; }
        bool IsLockedOut { get; }
        string AuthenticationError { get; }
        /// <summary>
        /// Tokens made by DordalixUserStore always carry a list here (empty when the user has no
        /// groups), so callers can enumerate it without a null check.
        /// </summary>
        List<IGroupToken> Groups { get; }
    }

    public interface IAuthenticator
    {
        IAuthenticationToken Authenticate(AuthCredential credential);
        /// <summary>
        /// In DordalixUserStore this yields an authenticated token for any existing user ID without
        /// a password check, and a non-authenticated "Unknown user" token otherwise.
        /// </summary>
        IAuthenticationToken ResolveUser(AuthCredential credential);
        IAuthenticationToken ResolveUserByIdentity(string identity);
        IAuthenticationToken ResolveUserByActiveDirectoryAttribute(IDictionary<string, string> attributes);
        void LogOff(string sessionId);
    }

    /// <summary>
    /// The users and groups known to the server.
    /// </summary>
    public interface IIdentityStore
    {
        List<IAuthenticationToken> AllUsers { get; }
        List<IAuthenticationToken> AggregateUsers { get; }
        List<IGroupToken> AllGroups { get; }
        List<IAuthenticationToken> UsersInGroup(string groupIdentity);
        List<IGroupToken> GroupsWithUser(string userId);
    }
}

namespace Galtarix.Common.Utils.Encryption
{
    public static class HashCalculator
    {
        public static string CalculateSha512HashBase64(string text)
        {
            using (var sha = SHA512.Create())
            {
                // Null text is hashed as the empty string, so null and "" give the same result;
                // the 64-byte SHA-512 digest always encodes to an 88-character Base64 string.
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty)));
            }
        }

        /// <summary>
        /// The MD5 hash of the text as hexadecimal digits, lower case when asked.
        /// </summary>
        public static string CalculateMd5Hash(string text, bool lowerCase)
        {
            using (var md5 = MD5.Create())
            {
                // BitConverter writes bytes as upper-case pairs joined by dashes, such as "0A-FF";
                // removing the dashes leaves 32 hex digits for the 16-byte MD5 digest, and "0AFF"
                // becomes "0aff" when lower case is asked.
                var hex = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty))).Replace("-", string.Empty);
                return lowerCase ? hex.ToLowerInvariant() : hex;
            }
        }
    }
}

namespace Galtarix.DORDALIX.DataModel.Common.Security
{
    /// <summary>
    /// A log-in session; device and user sessions refer to it.
    /// </summary>
    public class Session : ModelObject
    {
        public Guid SessionID { get; set; }

        /// <summary>
        /// The destination the session works with, and its credentials (encrypted), if any.
        /// </summary>
        public Guid? DestinationID { get; set; }

        /// <summary>
        /// Written by DestinationCredentials.SetCache as encrypted XML of the cached user name and
        /// password; GetCache decodes it only when DestinationID matches the destination asked for.
        /// </summary>
        public string DestinationCredentials { get; set; }
    }

    /// <summary>
    /// The session of a device, with the parameters kept for it.
    /// </summary>
    public class DeviceSession : ModelObject
    {
        public string DeviceSessionID { get; set; }
        public Guid DeviceID { get; set; }
        public Device Device { get; set; }
        public Session Session { get; set; }
        public DateTime Updated { get; set; }
        public Dictionary<string, string> Parameters { get; set; }

        public Dictionary<string, string> GetParameters()
        {
            // Returns a copy, so changes to the returned dictionary are not stored until they go
            // back through SetParameters; a null Parameters gives an empty dictionary.
            return Parameters != null ? new Dictionary<string, string>(Parameters) : new Dictionary<string, string>();
        }

        public void SetParameters(Dictionary<string, string> parameters)
        {
            // Also copies, so the caller's dictionary can change later without touching the
            // session; a null argument throws from the Dictionary constructor.
            Parameters = new Dictionary<string, string>(parameters);
        }
    }

    /// <summary>
    /// A signed-in user's session.
    /// </summary>
    public class UserSession : ModelObject
    {
        public Session Session { get; set; }
        public string Name { get; set; }
        public string UserID { get; set; }
        public string Identity { get; set; }
        public string Token { get; set; }

        /// <summary>
        /// The session options (UserSessionOptionsXml) as encrypted XML.
        /// </summary>
        public string Options { get; set; }

        public DateTime Created { get; set; }
        public DateTime Updated { get; set; }
    }

    [DataContract]
    public class UserSessionOptionsXml
    {
        [DataMember]
        public string UserPassword { get; set; }

        [DataMember]
        public string UserEmailAddress { get; set; }

        [DataMember]
        public string SessionIdFromToken { get; set; }

        [DataMember]
        public List<string> Permissions { get; set; }

        [DataMember]
        public DordalixSession.ModuleName Application { get; set; }

        public static UserSessionOptionsXml FromXml(string xml)
        {
            // Null or empty XML gives a default object whose members are all null, so a session
            // without options reads as one with no stored password.
            return string.IsNullOrEmpty(xml) ? new UserSessionOptionsXml() : XmlSerializerUtil.FromXmlDataContract<UserSessionOptionsXml>(xml);
        }

        public string ToXml()
        {
            return XmlSerializerUtil.ToXmlDataContract(this);
        }
    }

    /// <summary>
    /// A user of the server; Options holds its UserInfoXml.
    /// </summary>
    public class UserInfo : ModelObject
    {
        public string UserID { get; set; }
        public string UserIdentity { get; set; }
        public string Options { get; set; }
    }

    public static class DordalixPermissions
    {
        public const string Admin = "Admin";
    }

    /// <summary>
    /// Checks and ends user sessions by session id.
    /// </summary>
    public static class UserSessionHelper
    {
        /// <summary>
        /// The user session when it is still valid (it is then extended), else null. sso tells
        /// whether the session came from Windows sign-in.
        /// </summary>
        public static UserSession Verify(string sessionId, ref bool sso)
        {
            var userSession = Galtarix.DORDALIX.WCF.WCFServiceBase.VerifySessionStatic(sessionId);
            if (userSession != null)
            {
                // Options are kept encrypted, so they are decrypted before parsing.
                var options = UserSessionOptionsXml.FromXml(SecureDataHelper.DecryptXmlData(userSession.Options));
                // A session whose options hold no password is taken as a Windows sign-in; when the
                // session is not valid, sso keeps the value the caller passed in.
                sso = options.UserPassword == null;
            }

            return userSession;
        }

        public static void Delete(string sessionId)
        {
            var dao = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO();
            // An unknown session ID is ignored, so deleting the same session twice does no harm.
            var userSession = dao.GetUserSessionByUniqueID(sessionId);
            if (userSession != null)
            {
                dao.Delete(userSession);
            }
        }
    }
}

namespace Galtarix.DORDALIX.Security
{
    /// <summary>
    /// Who is working in the current request: set when a session is verified or a device signs in.
    /// It travels with the export package of a job.
    /// </summary>
    [DataContract]
    public class DordalixSession
    {
        public enum ModuleName
        {
            None,
            Interactive,
            ThinClient,
            LocalClient,
            Mfp,
            RestService,
        }

        /// <summary>
        /// ThreadStatic gives each thread its own current session; a field initializer would run
        /// only once, so a thread that never set one gets its anonymous session lazily from the
        /// getter.
        /// </summary>
        [ThreadStatic]
        private static DordalixSession _current;

        public DordalixSession(string userName, string userId, string userIdentity, string password, string emailAddress, string remoteHostName,
            string remoteIPAddress, ModuleName module = ModuleName.Interactive)
        {
            CurrentUserName = userName;
            CurrentUserID = userId;
            CurrentUserIdentity = userIdentity;
            CurrentUserPassword = password;
            CurrentUserEmailAddress = emailAddress;
            RemoteHostName = remoteHostName;
            RemoteIPAddress = remoteIPAddress;
            Module = module;
            Permissions = new List<string>();
        }

        /// <summary>
        /// The session of the current thread; an anonymous one when none was set.
        /// </summary>
        public static DordalixSession CurrentSession
        {
            // The anonymous session is stored, so later reads on the same thread return that same
            // object: all user fields null, Module None, Permissions empty.
            get { return _current ?? (_current = new DordalixSession(null, null, null, null, null, null, null, ModuleName.None)); }
            set { _current = value; }
        }

        public static string CurrentUserId
        {
            // Reading this on a thread with no session creates and stores the anonymous one,
            // giving null.
            get { return CurrentSession.CurrentUserID; }
        }

        [DataMember]
        public string CurrentUserName { get; set; }
        /// <summary>
        /// Private setters leave the user's identity to the constructor and to data-contract
        /// deserialization, while the name, host, address and permissions can be changed
        /// afterwards.
        /// </summary>
        [DataMember]
        public string CurrentUserID { get; private set; }
        [DataMember]
        public string CurrentUserIdentity { get; private set; }
        [DataMember]
        public string CurrentUserPassword { get; private set; }
        [DataMember]
        public string CurrentUserEmailAddress { get; private set; }
        [DataMember]
        public string RemoteHostName { get; set; }
        [DataMember]
        public string RemoteIPAddress { get; set; }
        [DataMember]
        public ModuleName Module { get; private set; }
        [DataMember]
        public List<string> Permissions { get; set; }

        /// <summary>
        /// Fills in the current user's credentials where none are given.
        /// </summary>
        public static void GetCurrentSessionCredentialsHelper(ref string user, ref string password)
        {
            // Only an empty user triggers the fill, and then the password is replaced even when
            // one was given: user "" with password "x" becomes the current user ID and its
            // password, which is null in an anonymous session; a given user leaves both untouched.
            if (string.IsNullOrEmpty(user))
            {
                user = CurrentSession.CurrentUserID;
                password = CurrentSession.CurrentUserPassword;
            }
        }
    }

    /// <summary>
    /// Gives the authenticator and identity store of the server.
    /// </summary>
    public static class SecurityFactory
    {
        public static IAuthenticator GetAuthenticator()
        {
            // Each call makes a new store; it holds no state of its own, so separate instances see
            // the same database records.
            return new DordalixUserStore();
        }

        public static IIdentityStore GetIdentityStore()
        {
            return new DordalixUserStore();
        }
    }

    /// <summary>
    /// Stand-in for the directory sign-in (Active Directory, not available here): users are the
    /// UserInfo records of the DORDALIX database, their password hash and groups in UserInfoXml.
    /// </summary>
    public class DordalixUserStore : IAuthenticator, IIdentityStore
    {
        private sealed class GroupToken : IGroupToken
        {
            public string Identity { get; set; }
            public string Name { get; set; }
        }

        private sealed class AuthenticationToken : IAuthenticationToken
        {
            public string UserID { get; set; }
            public string Identity { get; set; }
            public string Name { get; set; }
            public string EmailAddress { get; set; }
            public string SessionID { get; set; }
            public bool IsAuthenticated { get; set; }
            public bool IsLockedOut { get; set; }
            public string AuthenticationError { get; set; }
            public List<IGroupToken> Groups { get; set; }

            public void Dispose()
            {
            }
        }

        private static AuthenticationToken TokenFor(UserInfo user, bool authenticated, string error)
        {
            // Name falls back to the user ID when UserInfoXml has none, each group's name is its
            // identity, and only an authenticated token gets a new GUID as session ID.
            var options = UserInfoXml.FromXml(user.Options);
            return new AuthenticationToken
            {
                UserID = user.UserID,
                Identity = user.UserIdentity,
                Name = string.IsNullOrEmpty(options.UserName) ? user.UserID : options.UserName,
                EmailAddress = options.UserEmailAddress,
                SessionID = authenticated ? Guid.NewGuid().ToString() : null,
                IsAuthenticated = authenticated,
                AuthenticationError = error,
                Groups = (options.GroupIdentities ?? Enumerable.Empty<string>()).Select(g => (IGroupToken)new GroupToken { Identity = g, Name = g }).ToList(),
            };
        }

        private static AuthenticationToken Unknown(string userId)
        {
            // Not authenticated, with no session ID, an empty group list and the given ID in all
            // three name fields.
            return new AuthenticationToken { UserID = userId, Identity = userId, Name = userId, AuthenticationError = "Unknown user", Groups = new List<IGroupToken>() };
        }

        private static IList<UserInfo> Users
        {
            // Every read loads all UserInfo records again, and members such as AllGroups and
            // GroupsWithUser go through it each time they are called.
            get { return DAOClassFactory.DefaultClassFactory.GetUserInfoDAO().GetAll(); }
        }

        public IAuthenticationToken Authenticate(AuthCredential credential)
        {
            if (credential.AuthenticateOnly)
            {
                return ResolveUser(credential);
            }

            var user = DAOClassFactory.DefaultClassFactory.GetUserInfoDAO().GetByUserID(credential.UserId);
            if (user == null)
            {
                return Unknown(credential.UserId);
            }

            var options = UserInfoXml.FromXml(user.Options);
            // A user whose UserInfoXml has no password hash fails every password check; a null
            // password is hashed as the empty string together with the stored salt.
            bool valid = !string.IsNullOrEmpty(options.PasswordHash) &&
                         options.PasswordHash == Galtarix.DORDALIX.WCF.WCFServiceBase.CalculateHash(options.PasswordSalt, credential.Password ?? string.Empty);
            // A failed check still returns the user's data, but with IsAuthenticated false, no
            // session ID and the error text.
            return TokenFor(user, valid, valid ? null : "Invalid user ID or password");
        }

        public IAuthenticationToken ResolveUser(AuthCredential credential)
        {
            var user = DAOClassFactory.DefaultClassFactory.GetUserInfoDAO().GetByUserID(credential.UserId);
            return user == null ? (IAuthenticationToken)Unknown(credential.UserId) : TokenFor(user, true, null);
        }

        public IAuthenticationToken ResolveUserByIdentity(string identity)
        {
            var user = DAOClassFactory.DefaultClassFactory.GetUserInfoDAO().GetByIdentity(identity);
            return user == null ? (IAuthenticationToken)Unknown(identity) : TokenFor(user, true, null);
        }

        /// <summary>
        /// Matches the attribute values against the users' IDs and e-mail addresses.
        /// </summary>
        public IAuthenticationToken ResolveUserByActiveDirectoryAttribute(IDictionary<string, string> attributes)
        {
            // Empty attribute values are dropped, and the set ignores case, so "A@X" and "a@x"
            // count as one value.
            var values = new HashSet<string>(attributes.Values.Where(v => !string.IsNullOrEmpty(v)), StringComparer.OrdinalIgnoreCase);
            // The first user in DAO order whose ID or e-mail is in the set wins; a missing e-mail
            // becomes "", which the set never holds, so such a user can match only by ID.
            var user = Users.FirstOrDefault(u => values.Contains(u.UserID) || values.Contains(UserInfoXml.FromXml(u.Options).UserEmailAddress ?? string.Empty));
            // With no match, the unknown token's ID is the values joined by commas in set order,
            // such as "a,b".
            return user == null ? (IAuthenticationToken)Unknown(string.Join(",", values)) : TokenFor(user, true, null);
        }

        public void LogOff(string sessionId)
        {
        }

        public List<IAuthenticationToken> AllUsers
        {
            // These tokens are for listing only: none is authenticated and none has a session ID.
            get { return Users.Select(u => (IAuthenticationToken)TokenFor(u, false, null)).ToList(); }
        }

        public List<IAuthenticationToken> AggregateUsers
        {
            // Gives the same users as AllUsers, loaded anew on each read.
            get { return AllUsers; }
        }

        public List<IGroupToken> AllGroups
        {
            get
            {
                // Groups are merged by identity ignoring case and the first one seen is kept, so
                // "Scan" and "scan" on two users give one group.
                return AllUsers.SelectMany(u => u.Groups).GroupBy(g => g.Identity, StringComparer.OrdinalIgnoreCase).Select(g => g.First()).ToList();
            }
        }

        public List<IAuthenticationToken> UsersInGroup(string groupIdentity)
        {
            // Group identities are compared ignoring case, the same way AllGroups merges them.
            return AllUsers.Where(u => u.Groups.Any(g => string.Equals(g.Identity, groupIdentity, StringComparison.OrdinalIgnoreCase))).ToList();
        }

        public List<IGroupToken> GroupsWithUser(string userId)
        {
            var user = AllUsers.FirstOrDefault(u => string.Equals(u.UserID, userId, StringComparison.OrdinalIgnoreCase));
            // Gives that user's token list, or a new empty list when no user ID matches ignoring
            // case.
            return user == null ? new List<IGroupToken>() : user.Groups;
        }
    }

    /// <summary>
    /// The permissions of a user: those of the roles assigned to the user or to its groups.
    /// </summary>
    public static class PermissionsResolver
    {
        public static List<string> GetUserPermissions(string userIdentity, IEnumerable<string> groupIdentities)
        {
            var roleDao = DAOClassFactory.DefaultClassFactory.GetRoleDAO();
            // A role assigned both to the user and to one of its groups is read twice; the
            // Distinct below removes the repeated permissions.
            var roles = roleDao.GetRolesAssignedToUser(userIdentity).Values
                .Concat(roleDao.GetRolesAssignedToGroups(groupIdentities ?? Enumerable.Empty<string>()).Values);
            // Roles without options add nothing; Distinct compares permissions with case, so a
            // user role with Admin and Scan plus a group role with Scan give Admin and Scan.
            return roles.Where(r => !string.IsNullOrEmpty(r.RoleOptionsXml))
                .SelectMany(r => XmlSerializerUtil.FromXmlDataContract<RoleOptions>(r.RoleOptionsXml).Permissions ?? new List<string>())
                .Distinct().ToList();
        }
    }
}
