/*
 * A serializable list of tenant database server identities, built on BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    [CollectionDataContract]
    public class TenantDBServerIdentityCollection : BaseCollection<TenantDBServerIdentity>
    {
    }
}
