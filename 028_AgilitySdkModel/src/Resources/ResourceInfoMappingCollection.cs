/*
 * A data contract list of ResourceInfoMapping items that adds nothing to BaseCollection, which is
 * typed with the SDK and core ResourceInfoMapping classes.
 */
namespace Agility.Sdk.Model.Resources
{
    using System.Runtime.Serialization;

    [CollectionDataContract(Name = "ResourceInfoMappingCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceInfoMappingCollection : BaseCollection<ResourceInfoMapping, DalsaTix.Core.Model.Resources.ResourceInfoMapping>
    {
           
    }

}
