/*
 * Plain holder for one e-mail address, with no serialization attributes.
 */
namespace Agility.Sdk.Model.Rest.Users
{
    public class EmailAuthLogOn
    {
        public string EmailAddress { get; set; }
    }
}
