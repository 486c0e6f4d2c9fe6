/*
 * A serializable list of storage account identities, built on the shared BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    [CollectionDataContract]
    public class StorageAccountIdentityCollection : BaseCollection<StorageAccountIdentity>
    {
    }
}
