/*
 * A data-contract collection of tenant resource identities from the Tenants namespace, based on
 * BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    [CollectionDataContract]
    public class TenantResourceIdentityCollection : BaseCollection<DalsaTix.Core.Model.Tenants.TenantResourceIdentity>
    {
    }
}
