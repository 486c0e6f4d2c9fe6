using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.ThreadPools
{
    /// <summary>
    /// <see cref="ExchangeWorkerTaskData"/> class
    /// </summary>
    [DataContract]
    public class ExchangeWorkerTaskData
    {
        /// <summary>
        /// Gets or sets the site id.
        /// </summary>
        [DataMember]
        public string SiteId { get; set; }

        /// <summary>
        /// Gets or sets the state of the synchronization.
        /// </summary>
        [DataMember]
        public string SyncState { get; set; }
    }
}
