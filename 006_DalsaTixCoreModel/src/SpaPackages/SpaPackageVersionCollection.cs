using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
    /// <summary>
    /// Represents the collection of SpaPackageVersion objects.
    /// </summary>
    [CollectionDataContract(Name = "SpaPackageVersionCollection",
                             ItemName = "SpaPackageVersionsEntry",
                             Namespace = StringConstants.SchemaNamespace)]
    public class SpaPackageVersionCollection : BaseCollection<SpaPackageVersion>
    {
        // This class defines the collection of spa package version information objects.
    }
}
