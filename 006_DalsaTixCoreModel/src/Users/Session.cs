/*
 * Holds a user's session as a data contract: ids, display name, persona, logon state and protocol,
 * plus licence and cookie flags. IsValid only checks SessionId. ResourceName, AuthorizeForGIT and
 * IsGITConfigured carry no DataMember, so they are not serialized and keep their defaults after
 * deserialization.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Personas;

using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Users
{
    [DataContract]
    public class Session
    {
        #region Constructors

        /// <summary>
        /// Sessions built with new start with a LogonState. Deserialized ones skip this
        /// constructor, so their LogonState comes only from the payload.
        /// </summary>
        public Session()
        {
            LogonState = new LogonState();
        }

        #endregion

        #region Properties

        [DataMember]
        public string SessionId
        {
            get;
            set;
        }
        [DataMember]
        public string ResourceId
        {
            get;
            set;
        }
        public string ResourceName
        {
            get;
            set;
        }
        [DataMember]
        public string DisplayName
        {
            get;
            set;
        }
        [DataMember]
        public bool ReserveLicenseUsed
        {
            get;
            set;
        }
        [DataMember]
        public string NewLimitedUserSessionId
        {
            get;
            set;
        }
        [DataMember]
        public Persona Persona
        {
            get;
            set;
        }
        [DataMember]
        public LogonState LogonState
        {
            get;
            set;
        }
        /// <summary>
        /// An empty SessionId counts as invalid, just like null; no other property is checked.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return !string.IsNullOrEmpty(SessionId);
            }
        }
        [DataMember]
        public LogOnProtocol LogOnProtocol
        {
            get;
            set;
        }

        [DataMember]
        public bool UsingExistingSession
        {
            get;
            set;
        }

        public bool AuthorizeForGIT { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "GIT", Justification = "OK")]
        public bool IsGITConfigured { get; set; }

        /// <summary>
        /// Gets or sets the flag indicating whether Session ID is stored as a Cookie.
        /// </summary>
        [DataMember]
        public bool SessionIdStoredAsCookie { get; set; }

        #endregion
    }
}
