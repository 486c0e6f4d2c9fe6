/*
 * Copies the validity flag, resource id and display name from an SDK session into a flat result;
 * the session id is not carried.
 */
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Rest.Users
{
    public class UserSessionValidation
    {
        public bool IsValid { get; set; }
        public string ResourceId { get; set; }
        public string DisplayName { get; set; }

        public void ConvertToRestSdk(Agility.Sdk.Model.Users.Session session)
        {
            // Null session throws before any field changes.
            ArgumentValidator.ValidateForNotNull("session", session);

            this.IsValid = session.IsValid;
            this.ResourceId = session.ResourceId;
            this.DisplayName = session.DisplayName;
        }
    }
}
