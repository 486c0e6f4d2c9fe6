namespace Agility.Sdk.Model.Categories
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Categories.CategorySummaryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "CategorySummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CategorySummaryCollection : BaseCollection<Agility.Sdk.Model.Categories.CategorySummary, DalsaTix.Core.Model.Categories.CategorySummary>
    {
    }
}
