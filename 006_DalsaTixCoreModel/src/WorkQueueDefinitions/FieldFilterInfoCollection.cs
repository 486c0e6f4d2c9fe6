/*
 * Declares a data-contract collection of FieldFilterInfo items; all of its behaviour comes from
 * BaseCollection.
 */
namespace DalsaTix.Core.Model.WorkQueueDefinitions
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.VirtualFolders;

    [CollectionDataContract]
    public class FieldFilterInfoCollection : BaseCollection<FieldFilterInfo>
    {

    }
}
