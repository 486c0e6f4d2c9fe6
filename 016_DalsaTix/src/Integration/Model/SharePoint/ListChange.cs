/*
 * Data contract for one list's item changes and its last change token. The constructor starts the
 * change list empty, but DataContractSerializer does not run constructors, so a deserialized
 * instance may hold null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Integration.Model.SharePoint
{
    [DataContract]
    public class ListChange
    {
        public ListChange()
        {
            ListItemChanges = new List<ListItemChange>();
        }

        [DataMember]
        public string ListId { get; set; }

        [DataMember]
        public List<ListItemChange> ListItemChanges { get; set; }

        [DataMember]
        public string LastChangeToken { get; set; }
    }
}
