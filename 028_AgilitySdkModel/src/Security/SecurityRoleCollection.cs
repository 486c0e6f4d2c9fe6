namespace Agility.Sdk.Model.Security
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Security.SecurityRoleCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "SecurityRoleCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SecurityRoleCollection : BaseCollection<Agility.Sdk.Model.Security.SecurityRole, DalsaTix.Core.Model.Security.SecurityRole>
    {
    }
}
