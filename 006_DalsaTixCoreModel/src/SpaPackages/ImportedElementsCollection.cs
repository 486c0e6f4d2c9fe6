/*
 * Data-contract collection of ImportedElement entries that adds no members of its own.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
    [CollectionDataContract]
    public class ImportedElementsCollection : BaseCollection<ImportedElement>
    {
    }
}
