using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Categories
{
    /// <summary>
    ///     Represents a collection of <see cref="CategoryParentage" /> objects.
    /// </summary>
    [CollectionDataContract]
    public class CategoryParentageCollection : BaseCollection<CategoryParentage>
    {
    }
}
