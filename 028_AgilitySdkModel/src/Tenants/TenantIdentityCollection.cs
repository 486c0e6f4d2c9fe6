using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// Identity used to create the Tenant Database 
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TenantIdentityCollection")]
    public class TenantIdentityCollection : BaseCollection<TenantIdentity, DalsaTix.Core.Model.Tenants.TenantIdentity>
    {
    }
}
