/*
 * Plain holder for a single user identifier string, with no conversion logic.
 */
namespace Agility.Sdk.Model.Rest.Users
{
    public class SingleSignOn
    {
        public string UserId { get; set; }
    }
}
