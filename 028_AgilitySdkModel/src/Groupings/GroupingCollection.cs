namespace Agility.Sdk.Model.Groupings
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Groupings.GroupingCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "GroupingCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class GroupingCollection : BaseCollection<Agility.Sdk.Model.Groupings.Grouping, DalsaTix.Core.Model.Groupings.Grouping>
    {
    }
}
