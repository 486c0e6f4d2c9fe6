namespace Agility.Sdk.Model.Tags
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Tags.TaggedItemCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "TaggedItemCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TaggedItemCollection : BaseCollection<Agility.Sdk.Model.Tags.TaggedItem, DalsaTix.Core.Model.Tags.TaggedItem>
    {
    }
}
