/*
 * Runs a loop on a CriticalSectionThread that waits for a queue's AutoResetEvent to be signalled
 * and, on each wake-up, asks the owning ThreadPool<T> to take entries from its queue. The pool,
 * the event and the two thresholds come in through Setup, which must be called before Run starts.
 * Run only returns after a wake-up that finds Cancel set, so stopping it takes setting Cancel and
 * then signalling the event.
 */
using System.Threading;
using DalsaTix.Core.Model;
using Diag = System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Worker.ThreadPools {
    /// <summary>
    /// Read the queue and create a thread base on incoming request
    /// </summary>
    [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented",
            Justification = "Do not want to document helper methods")]
    public class QueueMonitoringThread<T> : CriticalSectionThread where T : class {

    #region Fields

        private ThreadPool<T> threadPool;
        private AutoResetEvent requestAddedToQueueEvent;
        private bool exceededMaxThreshold;
        private short maxThreshold;
        private short minThreshold;

    #endregion

    #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public QueueMonitoringThread() : base() {
            this.exceededMaxThreshold = false;
            // Every instance has the base-class QueueThread flag set to true, before Setup is
            // called.
            this.QueueThread = true;
        }

    #endregion

    #region Properties

        /// <summary>
        /// Exceeded max threshold
        /// </summary>
        public bool ExceededMaxThreshold {
            get { return this.exceededMaxThreshold; }
            set { this.exceededMaxThreshold = value; }
        }

        /// <summary>
        /// Max threshold
        /// </summary>
        public short MaxThreshold {
            get { return this.maxThreshold; }
            set { this.maxThreshold = value; }
        }

        /// <summary>
        /// Min threshold
        /// </summary>
        public short MinThreshold {
            get { return this.minThreshold; }
            set { this.minThreshold = value; }
        }

    #endregion

    #region Methods 

        /// <summary>
        /// Initialize the thread
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
        public void Setup(
            ThreadPool<T> threadPool,
            AutoResetEvent queueEventRequest,
            short minimumThreshold,
            short maximumThreshold){

            // Nothing here checks for null or that minimumThreshold is no greater than
            // maximumThreshold; a null pool or event only fails later, when Run dereferences it.
            this.threadPool = threadPool;
            this.requestAddedToQueueEvent = queueEventRequest;
            this.minThreshold = minimumThreshold;
            this.maxThreshold = maximumThreshold;
        }
        /// <summary>
        /// Run method
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2002:DoNotLockOnObjectsWithWeakIdentity", 
            Justification = "Porting previous ocde")]
        public override void Run() {

            while(!this.Cancel) {
            
                // WaitOne with no timeout blocks until a signal arrives and then returns true, so
                // Cancel is seen only after a wake-up.
                if (this.requestAddedToQueueEvent.WaitOne()) {
                    if (this.Cancel) return;

                    // Clears any Set that arrived after the wake-up, so several signals close
                    // together lead to one AddEntriesFromQueue call rather than one call per
                    // signal.
                    this.requestAddedToQueueEvent.Reset();

                    if (this.Cancel) return;

                    this.threadPool.AddEntriesFromQueue();
                }
            }
        }

    #endregion

    }

}
