/*
 * Declares the data-contract collection of ActivityResource items; every member comes from
 * BaseCollection, typed by the SDK and core ActivityResource pair.
 */
using System.Runtime.Serialization;
using coreResources = DalsaTix.Core.Model.Resources;

namespace Agility.Sdk.Model.Resources
{
    [CollectionDataContractAttribute(Name = "ActivityResourceCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivityResourceCollection : BaseCollection<ActivityResource, coreResources.ActivityResource>
    {
    }
}
