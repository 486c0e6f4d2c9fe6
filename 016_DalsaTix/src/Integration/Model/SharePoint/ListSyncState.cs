/*
 * Data contract pairing a list id with the last change token recorded for it.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Integration.Model.SharePoint
{
    [DataContract]
    public class ListSyncState
    {
        [DataMember]
        public string ListId { get; set; }

        [DataMember]
        public string LastChangeToken { get; set; }
    }
}
