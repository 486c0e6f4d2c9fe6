/*
 * A data contract list of ResourceAcl items with no members of its own; BaseCollection receives
 * both the SDK and core ResourceAcl types.
 */
namespace Agility.Sdk.Model.Resources
{
    using System.Runtime.Serialization;

    [CollectionDataContract(Name = "ResourceAclCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceAclCollection : BaseCollection<ResourceAcl, DalsaTix.Core.Model.Resources.ResourceAcl>
    {
    }
}
