namespace Agility.Sdk.Model.Resources
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Resources.ResourceIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ResourceIdentity4Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceIdentity4Collection : BaseCollection<Agility.Sdk.Model.Resources.ResourceIdentity, DalsaTix.Core.Model.Resources.ResourceIdentity>
    {
    }
}
