/*
 * Plain holder for a single passcode string, with no conversion logic.
 */
namespace Agility.Sdk.Model.Rest.Users
{
    public class UserPasscode
    {
        public string Passcode { get; set; }
    }
}
