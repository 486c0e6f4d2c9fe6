using System.Collections.Concurrent;

namespace DalsaTix.Core.Worker.ThreadPools {

    /// <summary>
    /// Thread request wrapper
    /// </summary>
    public class QueueRequestsCollection : ConcurrentQueue<QueueRequest> {

    #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public QueueRequestsCollection(){
        }

    #endregion

    }

}
