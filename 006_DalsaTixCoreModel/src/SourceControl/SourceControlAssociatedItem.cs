/*
 * Data contract for an item tied to a source-control item: its Id, its content as an XML string
 * and its associated-item type.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.SourceControl
{
    [DataContract]
    public class SourceControlAssociatedItem
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string ItemXml { get; set; }
        [DataMember]
        public AssociatedItemType AssociatedItemType { get; set; }
    }
}
