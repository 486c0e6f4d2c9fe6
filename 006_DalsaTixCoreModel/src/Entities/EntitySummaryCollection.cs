/*
 * Serializable, data-contract list type holding EntitySummary items, with no members of its own.
 */
namespace DalsaTix.Core.Model.Entities
{
    using System;

    [Serializable]
    [System.Runtime.Serialization.CollectionDataContract]
    public class EntitySummaryCollection : BaseCollection<EntitySummary>
    {
    }
}
