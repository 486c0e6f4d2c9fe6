namespace Agility.Sdk.Model.Tags
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Tags.TagIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "TagIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TagIdentityCollection : BaseCollection<Agility.Sdk.Model.Tags.TagIdentity, DalsaTix.Core.Model.Tags.TagIdentity>
    {
    }
}
