/*
 * Plain holder for the unconditional log-on flag of a Windows log-on request.
 */
namespace Agility.Sdk.Model.Rest.Users
{
    public class WindowsAuthLogOn
    {
        public bool UnconditionalLogOn { get; set; }
    }
}
