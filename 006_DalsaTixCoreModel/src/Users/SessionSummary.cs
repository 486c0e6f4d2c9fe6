using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Licensing;

namespace DalsaTix.Core.Model.Users
{
    /// <summary>
    /// The session id a caller presents for validation, and whether the limited user (customer)
    /// system session may stand for it.
    /// </summary>
    [DataContract]
    public class SessionSummary
    {
        public SessionSummary()
        {
        }

        public SessionSummary(string sessionId)
        {
            this.SessionId = sessionId;
        }

        public SessionSummary(string sessionId, bool limitedUserSessionAllowed = false, bool bypassSessionCache = false)
            : this(sessionId)
        {
            this.LimitedUserSessionAllowed = limitedUserSessionAllowed;
            this.BypassSessionCache = bypassSessionCache;
        }

        /// <summary>
        /// When set, the session is checked against the store even if the current request has
        /// already validated it.
        /// </summary>
        [DataMember]
        public bool BypassSessionCache { get; set; }

        [DataMember]
        public string SessionId { get; set; }

        [DataMember]
        public bool LimitedUserSessionAllowed { get; set; }

        /// <summary>
        /// Recognises the server's own system session and, where allowed, the limited user system
        /// session. For either, the session is filled in as the system resource and the returned
        /// licence info says which one it was; any other id leaves both flags false.
        /// </summary>
        public LicenseInfo ValidateForSystemAndCustomerSessionId(Session session)
        {
            LicenseInfo licenseInfo = new LicenseInfo();
            if (string.IsNullOrEmpty(this.SessionId))
            {
                return licenseInfo;
            }

            if (string.Equals(this.SessionId, GlobalSettings.SystemSessionId, StringComparison.OrdinalIgnoreCase))
            {
                licenseInfo.IsSystemSessionId = true;
            }
            else if (this.LimitedUserSessionAllowed && string.Equals(this.SessionId, GlobalSettings.TaldeRoCustomerSessionId, StringComparison.OrdinalIgnoreCase))
            {
                licenseInfo.IsLimitedUserSystemSessionId = true;
            }
            else
            {
                return licenseInfo;
            }

            if (session != null)
            {
                session.SessionId = this.SessionId;
                session.ResourceId = GlobalSettings.SystemResourceId;
            }

            return licenseInfo;
        }
    }
}
