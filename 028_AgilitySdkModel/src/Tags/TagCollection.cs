namespace Agility.Sdk.Model.Tags
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Tags.TagCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "TagCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TagCollection : BaseCollection<Agility.Sdk.Model.Tags.Tag, DalsaTix.Core.Model.Tags.Tag>
    {
    }
}
