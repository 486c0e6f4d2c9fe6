/*
 * Gives a list of TriggerIdentity values a data-contract collection type.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Triggers
{
    [CollectionDataContract]
    public class TriggerIdentityCollection : BaseCollection<TriggerIdentity>
    {
    }
}
