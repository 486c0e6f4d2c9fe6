using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
    /// <summary>
    /// Represents the collection of ImportItemResult objects.
    /// </summary>
    [CollectionDataContract(Name = "ImportItemResultCollection",
                             ItemName = "ImportItemResultsEntry",
                             Namespace = StringConstants.SchemaNamespace)]
    public class ImportItemResultCollection : BaseCollection<ImportItemResult>
    {
        // This class defines the collection of import item result objects.
    }
}
