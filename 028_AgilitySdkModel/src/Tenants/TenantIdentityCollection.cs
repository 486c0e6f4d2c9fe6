using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// Identity used to create the Tenant Database 
    /// </summary>
    [CollectionDataContract(Namespace = Constants.SdkNamespace, Name = "TenantIdentityCollection")]
    public class TenantIdentityCollection : BaseCollection<TenantIdentity, DalsaTix.Core.Model.Tenants.TenantIdentity>
    {
    }
}
