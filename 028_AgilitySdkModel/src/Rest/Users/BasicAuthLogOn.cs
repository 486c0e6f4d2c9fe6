/*
 * Plain holder for a user name, password and unconditional log-on flag.
 */
namespace Agility.Sdk.Model.Rest.Users
{
    public class BasicAuthLogOn
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool UnconditionalLogOn { get; set; }
    }
}
