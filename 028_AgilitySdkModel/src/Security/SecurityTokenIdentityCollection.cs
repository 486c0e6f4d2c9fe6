namespace Agility.Sdk.Model.Security
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of a collection of <see cref="DalsaTix.Core.Model.Security.SecurityTokenIdentity"/>.
    /// </summary>
    [CollectionDataContract(Name = "SecurityTokenIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SecurityTokenIdentityCollection : BaseCollection<SecurityTokenIdentity, DalsaTix.Core.Model.Security.SecurityTokenIdentity>
    {
    }
}
