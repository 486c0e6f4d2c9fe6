using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
    /// <summary>
    /// Represents the collection of AssociatedItem objects.
    /// </summary>
    [CollectionDataContract(Name = "AssociatedItemCollection",
                             ItemName = "AssociatedItemsEntry",
                             Namespace = StringConstants.SchemaNamespace)]
    public class AssociatedItemCollection : BaseCollection<AssociatedItem>
    {
        // This class defines the collection of Item Type Associated objects.
    }
}
