/*
 * Holds the per-site sync states for a SharePoint Online worker and keeps the list non-null after
 * construction and after data-contract deserialization.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using DalsaTix.Integration.Model.SharePoint;

namespace DalsaTix.Core.Model.ThreadPools
{
    [DataContract]
    public class SharepointOnlineWorkerTaskData
    {
        public SharepointOnlineWorkerTaskData()
        {
            SiteSyncStates = new List<SiteSyncState>();
        }

        [DataMember]
        public List<SiteSyncState> SiteSyncStates { get; set; }

        /// <summary>
        /// DataContractSerializer skips constructors, so without this hook a payload lacking
        /// SiteSyncStates would leave the list null.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            if (SiteSyncStates == null)
            {
                SiteSyncStates = new List<SiteSyncState>();
            }
        }
    }
}
