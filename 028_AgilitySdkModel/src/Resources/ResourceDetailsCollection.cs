/*
 * A data contract list of ResourceDetails with no members of its own; BaseCollection receives both
 * the SDK and core ResourceDetails types.
 */
namespace Agility.Sdk.Model.Resources
{
    using System.Runtime.Serialization;

    [CollectionDataContractAttribute(Name = "ResourceDetailsCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceDetailsCollection : BaseCollection<ResourceDetails, DalsaTix.Core.Model.Resources.ResourceDetails>
    {

    }
}
