namespace Agility.Sdk.Model.Queries
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Queries.ActivitySortOptionsCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ActivitySortOptionsCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivitySortOptionsCollection : BaseCollection<Agility.Sdk.Model.Queries.ActivitySortOptions, DalsaTix.Core.Model.Queries.ActivitySortOptions>
    {
    }
}
