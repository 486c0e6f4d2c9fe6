using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Users;
using DalsaTix.Integration.Common.Utilities;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Tenants
{
    /// <summary>
    /// This validator validates the session id passed into the TaldeRo tenant.
    /// </summary>
    public static class TenantSessionValidator
    {
        /// <summary>
        /// This is the resource id given to any caller that presents a well-known system session
        /// id. ValidateForSystemSession compares against it to tell system callers apart.
        /// </summary>
        private const string SystemSessionUserIdentifier = "7DF43CCDF24611D2804B00104B71BD10";

        private const string SessionIdCookieName = "TMS_SESSION_ID";

        /// <summary>
        /// Validate a system session id for the given tenant.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Default parameter required")]
        public static ResourceIdentity Validate(string sessionId, bool validateMasterSystemSessionId = false)
        {
            var ri = new ResourceIdentity();
            // The master system id is only accepted here when the flag is set. Otherwise, or on a
            // mismatch, the id falls through to ordinary session validation.
            if(validateMasterSystemSessionId)
            {
                if(sessionId == GlobalSettings.MasterTenantsSystemSessionId)
                {
                    ri.Id = SystemSessionUserIdentifier;
                    return ri;
                }
            }
            ri.Id = Validate2(ref sessionId).ResourceId;
            return ri;
        }

        /// <summary>
        /// Takes the id by ref so that, when the cookie value is used, the caller also sees the id
        /// that was actually checked. Throws rather than returning an invalid session, so a
        /// returned session is always valid.
        /// </summary>
        public static Session Validate2(ref string sessionId
)
        {
            var reader = new TenantConfigurationReader();


            // Both null and empty count as missing, and only then is the TMS_SESSION_ID cookie
            // read. An explicit id always wins over the cookie.
            if (string.IsNullOrEmpty(sessionId))
            {
                //
                //  The session Id wasn't passed in, check to see if it's in a cookie and use it instead...
                //
                sessionId = CookieHelper.GetCookieValue(SessionIdCookieName);
            }

            Session session = reader.ValidateSession(sessionId);
            if (!session.IsValid)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.SystemSessionRequired, null);
            }
            return session;
        }

        /// <summary>
        /// Validate the system session for a tenant without the tenant id being passed in
        /// </summary>
        public static ResourceIdentity ValidateForSystemSession(string sessionId)
        {
            ResourceIdentity ri = TenantSessionValidator.Validate(sessionId);

            // Only a session that resolves to the system user passes. A valid ordinary user
            // session is still rejected with SystemSessionRequired.
            if (ri.Id != SystemSessionUserIdentifier)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.SystemSessionRequired, null);
            }

            return ri;
        }

        /// <summary>
        /// Validate that the data center system session id is correct.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "Not required")]
        public static ResourceIdentity ValidateDataCenterSystemSessionId(string sessionId)
        {
            var ri = new ResourceIdentity();
            // This uses ordinal string equality, so a null sessionId matches only if the setting
            // is also null.
            if(sessionId == GlobalSettings.TenantsSystemSessionId)
            {
                ri.Id = SystemSessionUserIdentifier;
                //
                //  note: this session id is not stored in the database. it's simply a well known 
                //  passphrase that allows the server to authenticate a server-to-server request
                //  
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.SystemSessionRequired, null);
            }
            return ri;
        }

        /// <summary>
        /// Validate that the session ID passed is for the master tenant's system session ID.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "Not required")]
        public static ResourceIdentity ValidateMasterTenantsSystemSessionId(string sessionId)
        {
            var ri = new ResourceIdentity();
            if (sessionId == GlobalSettings.MasterTenantsSystemSessionId)
            {
                ri.Id = SystemSessionUserIdentifier;
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.SystemSessionRequired, null);
            }
            return ri;
        }

        /// <summary>
        /// This is a plain comparison against the configured id and never throws. A null on both
        /// sides returns true.
        /// </summary>
        public static bool IsSystemSession(string sessionId)
        {
            if (GlobalSettings.SystemSessionId == sessionId)
                return true;
            return false;
        }
    }
}
