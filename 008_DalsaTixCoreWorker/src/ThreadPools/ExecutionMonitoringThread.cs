/*
 * Runs a background loop that asks a thread pool to abort its timed-out threads and then waits a
 * configured interval before the next pass. Setup must supply the pool before Run starts, and the
 * loop ends only once Cancel is true.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using DalsaTix.Core.Model;

namespace DalsaTix.Core.Worker.ThreadPools
{
    /// <summary>
    /// ExecutionMonitoringThread Class
    /// </summary>
    public class ExecutionMonitoringThread<T> : CriticalSectionThread
        where T : class
    {
        #region PRIVATE MEMBERS

        private ThreadPool<T> threadPool;

        #endregion
                
        #region CONSTRUCTORS

        /// <summary>
        /// Constructor.
        /// </summary>
        public ExecutionMonitoringThread()
        {
            QueueThread = true;
        }
        #endregion

        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", Justification = "these initialization parameters")]
        #region INTERNAL METHODS

        /// <summary>
        /// Setup
        /// </summary>
        /// <param name="threadPool">Thread Pool</param>
        public void Setup(ThreadPool<T> threadPool)
        {
            // Run uses this field without a null check, so calling Run before Setup fails with a
            // null reference.
            this.threadPool = threadPool;
        }
        /// <summary>
        /// Runs this instance.
        /// </summary>
        public override void Run()
        {
            while (!Cancel)
            {
                threadPool.AbortTimedOutThreads();
                // The setting is in seconds and is scaled to milliseconds, so 30 sleeps 30000 ms.
                // Cancel is only checked after the sleep ends, so stopping can lag by up to one
                // interval.
                Thread.Sleep(CoreWorkerSettings.CoreWorkerThreadPoolMonitoringIntervalInSeconds * 1000);
            }
        }
        #endregion
    }
}
