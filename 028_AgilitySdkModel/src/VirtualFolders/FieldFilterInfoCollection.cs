/*
 * Serializes a list of field filters under its own collection contract, with core conversion
 * supplied by BaseCollection.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.VirtualFolders
{
    [CollectionDataContract(Name = "FieldFilterInfoCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldFilterInfoCollection : BaseCollection<FieldFilterInfo, DalsaTix.Core.Model.VirtualFolders.FieldFilterInfo>
    { }
}
