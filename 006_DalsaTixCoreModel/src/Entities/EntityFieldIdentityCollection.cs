/*
 * Serializable, data-contract list of EntityFieldIdentity items, filled by InstanceFieldCollection
 * queries.
 */
using System;
namespace DalsaTix.Core.Model.Entities
{
    [Serializable]
    [System.Runtime.Serialization.CollectionDataContract]
    public class EntityFieldIdentityCollection : BaseCollection<EntityFieldIdentity>
    {
    }
}
