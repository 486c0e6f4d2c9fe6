/*
 * Marks TenantResource items to serialize as a data contract collection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    [CollectionDataContract]
    public class TenantResourceCollection : BaseCollection<TenantResource>
    {
    }
}
