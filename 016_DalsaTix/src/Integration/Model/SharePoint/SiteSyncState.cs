/*
 * Data contract holding a site id and the sync state of each of its lists, which the constructor
 * starts as an empty list rather than null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Integration.Model.SharePoint
{
    [DataContract]
    public class SiteSyncState
    {
        public SiteSyncState()
        {
            ListSyncStates = new List<ListSyncState>();
        }

        [DataMember]
        public string SiteId { get; set; }

        [DataMember]
        public List<ListSyncState> ListSyncStates { get; set; }
    }
}
