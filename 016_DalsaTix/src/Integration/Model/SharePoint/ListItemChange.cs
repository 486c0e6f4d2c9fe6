/*
 * Data contract for one changed list item: its numeric and unique ids, the kind of change, and a
 * runtime data collection that the constructor creates empty so callers can add to it directly.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;

namespace DalsaTix.Integration.Model.SharePoint
{
    [DataContract]
    public class ListItemChange
    {
        public ListItemChange()
        {
            RuntimeData = new IntegrationDataCollection();
        }

        [DataMember]
        public int ItemId { get; set; }

        [DataMember]
        public string UniqueId { get; set; }

        [DataMember]
        public SharepointChangeType ChangeType { get; set; }

        [DataMember]
        public IntegrationDataCollection RuntimeData { get; set; }
    }
}
