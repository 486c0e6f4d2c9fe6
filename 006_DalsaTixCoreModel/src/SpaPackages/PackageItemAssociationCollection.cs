using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
    /// <summary>
    /// Represents the collection of PackageItemAssociation objects.
    /// </summary>
    [CollectionDataContract(Name = "PackageItemAssociationCollection",
                             ItemName = "PackageItemAssociationsEntry",
                             Namespace = StringConstants.SchemaNamespace)]
    public class PackageItemAssociationCollection : BaseCollection<PackageItemAssociation>
    {
        // This class defines the collection of PackageItemAssociated objects.
    }
}
