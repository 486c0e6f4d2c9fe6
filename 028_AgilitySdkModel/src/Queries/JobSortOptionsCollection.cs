namespace Agility.Sdk.Model.Queries
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Queries.JobSortOptionsCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "JobSortOptionsCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobSortOptionsCollection : BaseCollection<Agility.Sdk.Model.Queries.JobSortOptions, DalsaTix.Core.Model.Queries.JobSortOptions>
    {
    }
}
