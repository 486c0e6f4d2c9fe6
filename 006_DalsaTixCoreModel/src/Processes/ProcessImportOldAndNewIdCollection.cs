/*
 * Serializable collection of ProcessImportOldAndNewId entries, adding nothing to its
 * BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    [CollectionDataContract]
    public class ProcessImportOldAndNewIdCollection : BaseCollection<ProcessImportOldAndNewId>
    {
    }
}
