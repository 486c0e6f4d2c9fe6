/*
 * Copies the session id, resource id, display name and existing-session flag from an SDK session
 * into a flat object, without log-on state or license flag.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Users;

namespace Agility.Sdk.Model.Rest.Users
{
    public class SingleSignOnSession
    {
        public string SessionId { get; set; }
        public string ResourceId { get; set; }
        public string DisplayName { get; set; }
        public bool UsingExistingSession { get; set; }

        public void ConvertToRestSdk(Agility.Sdk.Model.Users.Session session)
        {
            // A null session throws here before any field is written, leaving this object
            // unchanged.
            ArgumentValidator.ValidateForNotNull("session", session);

            this.SessionId = session.SessionId;
            this.ResourceId = session.ResourceId;
            this.DisplayName = session.DisplayName;
            this.UsingExistingSession = session.UsingExistingSession;
        }
    }
}
