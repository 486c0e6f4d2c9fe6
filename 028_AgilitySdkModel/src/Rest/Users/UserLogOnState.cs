/*
 * Copies only the form name from an SDK log-on state into a flat object.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Users;

namespace Agility.Sdk.Model.Rest.Users
{
    public class UserLogOnState
    {
        public string FormName { get; set; }

        public void ConvertToRestSdk(LogonState logOnState)
        {
            // Null input throws before FormName is touched.
            ArgumentValidator.ValidateForNotNull("logOnState", logOnState);

            this.FormName = logOnState.FormName;
        }
    }
}
