namespace Agility.Sdk.Model.Resources
{
    using System.Runtime.Serialization;
    using Server = DalsaTix;

    /// <summary>
    /// Collection of resource identity objects
    /// </summary>
    [CollectionDataContract(Name = "ResourceIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceIdentityCollection : BaseCollection<ResourceIdentity, DalsaTix.Core.Model.Resources.ResourceIdentity>
    {
    }
}
