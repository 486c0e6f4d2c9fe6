/*
 * A data contract list of ResourceAvailability entries that adds nothing to BaseCollection, which
 * is typed with the SDK and core ResourceAvailability classes.
 */
namespace Agility.Sdk.Model.Resources
{
    using System.Runtime.Serialization;

    [CollectionDataContractAttribute(Name = "ResourceAvailabilityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceAvailabilityCollection : BaseCollection<ResourceAvailability, DalsaTix.Core.Model.Resources.ResourceAvailability>
    {

    }
}
