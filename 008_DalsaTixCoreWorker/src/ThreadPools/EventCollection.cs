using System.Threading;
using System.Runtime.Serialization;
using DalsaTix.Core.Model;

namespace DalsaTix.Core.Worker.ThreadPools {
    /// <summary>
    /// Wrapper for the EvenWaitHandle class
    /// </summary>
    [CollectionDataContract]
    public class EventCollection : BaseCollection<AutoResetEvent> {

    #region Constructors
        /// <summary>
        /// Default Constructor
        /// </summary>
        public EventCollection () : base() {
        }

    #endregion

    }

}
