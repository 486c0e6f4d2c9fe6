using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace DalsaTix.Core.Worker.ThreadPools
{
    using Agility.Common.Validation;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.ThreadPools;

    /// <summary>
    /// Thread pool manager object
    /// </summary>
    /// <typeparam name="T">Worker Task Type</typeparam>
    [System.SerializableAttribute]
    [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Do not want to document helper methods")]
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "Want to stick with old name")]
    public class ThreadPoolManager<T> : Dictionary<short, ThreadPool<T>>, IDisposable where T : class
    {
        /// <summary>
        /// The lock object for the thread pool manager
        /// </summary>
        private object mutex = new object();

        /// <summary>
        /// List of the threadpool id that are invalid
        /// </summary>
        private List<short> invalidPoolIds = new List<short>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadPoolManager{T}"/> class
        /// </summary>
        public ThreadPoolManager()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadPoolManager{T}"/> class
        /// </summary>
        /// <param name="info">The serialization information</param>
        /// <param name="context">The streaming contextual information</param>
        protected ThreadPoolManager(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Serializes this instance.
        /// </summary>
        /// <param name="info">The serialization info to hold the serialized state.</param>
        /// <param name="context">The streaming context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            ArgumentValidator.ValidateForNotNull("info", info);

            base.GetObjectData(info, context);
            // The mutex is written into the serialized state, so the object must be serializable
            // for GetObjectData to succeed.
            info.AddValue("InvalidPoolIds", this.invalidPoolIds);
            info.AddValue("Mutex", this.mutex);
        }

        /// <summary>
        /// This method initializes the first time the thread pool manager is created from the database
        /// </summary>
        public void Initialize()
        {
            lock (this.mutex)
            {
                // GetThreadPools may call a remote service while the mutex is held, so other
                // callers block until it returns. A null result leaves the manager empty.
                ThreadPoolCollection tpList = this.GetThreadPools();
                if (tpList != null)
                {
                    foreach (DalsaTix.Core.Model.Processes.ThreadPool model in tpList)
                    {
                        if (model.ThreadPoolType != (short)ThreadPoolType.TransformationServer)
                        {
                            // In integration server mode only the integration server pool is
                            // built. In every other mode, every pool except that type is built.
                            // Adalabs pools are skipped in both modes.
                            if ((ApplicationSettings.IntegrationServerMode && model.ThreadPoolType == (short)ThreadPoolType.IntegrationServer) || 
                                (!ApplicationSettings.IntegrationServerMode && model.ThreadPoolType != (short)ThreadPoolType.IntegrationServer))
                            {
                                Logger.LogMessage("Is Integration Server mode ::." + ApplicationSettings.IntegrationServerMode.ToString(), LogCategory.Information);
                                // Min, Max and Urgency are narrowed to short here. Size is passed
                                // as it stands. The pool is keyed by its identity id, so a
                                // duplicate id in the collection makes Add throw and stops
                                // initialization part way.
                                ThreadPool<T> threadPool = new ThreadPool<T>(model.Size, (short)model.Min, (short)model.Max, (short)model.Urgency, this, model.Identity.Name);
                                this.Add(model.Identity.Id, threadPool);
                                Logger.LogMessage("Added Threadpool of type ::." + model.Identity.Name, LogCategory.Information);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the threadpool queue size
        /// </summary>
        /// <param name="threadPoolId">Thread Pool Id</param>
        /// <returns>Returns the queue size</returns>
        public int GetThreadpoolQueueSize(short threadPoolId)
        {
            // -1 is returned when the pool id is unknown, so it can be told apart from an empty
            // queue.
            int queueSize = -1;

            lock (this.mutex)
            {
                ThreadPool<T> threadPool = null;

                if (this.TryGetValue(threadPoolId, out threadPool))
                {
                    queueSize = threadPool.GetQueueSize;
                }
            }

            return queueSize;
        }

        /// <summary>
        /// Gets the thread pool counts of processes running in threads, number of processes queued and maximum threads allowed
        /// </summary>
        /// <param name="threadPoolId">The thread pool id</param>
        /// <param name="tenantCode">The tenant code</param>
        /// <returns>Returns the TenantThreadPoolCounts</returns>
        public TenantThreadPoolCounts GetTenantThreadPoolCounts(short threadPoolId, string tenantCode)
        {
            // For an unknown pool id, a default TenantThreadPoolCounts is returned instead of
            // null.
            TenantThreadPoolCounts threadPoolCounts = new TenantThreadPoolCounts();

            lock (this.mutex)
            {
                ThreadPool<T> threadPool = null;

                if (this.TryGetValue(threadPoolId, out threadPool))
                {
                    threadPoolCounts = threadPool.GetTenantCounts(tenantCode);
                }
            }

            return threadPoolCounts;
        }

        /// <summary>
        /// Adds a new item to a thread pool
        /// </summary>
        /// <param name="data1">Extra data 1 to identify this task</param>
        /// <param name="data2">Extra data 2 to identify this task</param>
        /// <param name="workerTask">The threaded worker task</param>
        /// <param name="priority">The priority</param>
        /// <param name="threadPoolId">The thread pool id</param>
        /// <returns>True for invalid pool ID, false for valid pool ID</returns>
        public bool AddEntryToThreadPool(object data1, object data2, WorkerTask workerTask, int priority, short threadPoolId)
        {
            bool invalidPoolId = false;

            lock (this.mutex)
            {
                ThreadPool<T> threadPool = null;

                if (this.TryGetValue(threadPoolId, out threadPool))
                {
                    threadPool.AddEntry(data1, data2, workerTask, priority);
                    // Returns false straight away, because the id was valid and the entry was
                    // queued in its own pool.
                    return invalidPoolId;
                }

                // A pool id that is not in the dictionary is looked up in the list of ids already
                // reported as invalid. The return value is true only the first time a given
                // unknown id is seen, so the caller reports each bad id once.
                short id = -1;
                int cnt = this.invalidPoolIds.Count;
                if (cnt > 0)
                {
                    for (int i = 0; i < cnt; i++)
                    {
                        if (this.invalidPoolIds[i] == threadPoolId)
                        {
                            id = this.invalidPoolIds[i];
                        }
                    }
                }

                // The list itself is checked, so an id of -1, which the integration server pool
                // uses, is also recognised once it has been recorded.
                if (id < 0 && !this.invalidPoolIds.Contains(threadPoolId))
                {
                    invalidPoolId = true;
                    this.invalidPoolIds.Add(threadPoolId);
                }

                // Add to the default threadpool
                if (this.TryGetValue(0, out threadPool))
                {
                    threadPool.AddEntry(data1, data2, workerTask, priority);
                }
            }

            return invalidPoolId;
        }

        /// <summary>
        /// Tests if the thread pools are available
        /// </summary>
        /// <param name="availableThreadPoolUrgency">The thread pool urgency</param>
        public void ThreadPoolAvailable(short availableThreadPoolUrgency)
        {
            lock (this.mutex)
            {
                // tmpUrgency is passed by ref and overwritten by each pool's GetUrgency. Pools
                // whose urgency is below the given value are reactivated, and the rest are left as
                // they are.
                short tmpUrgency = 0;
                foreach (KeyValuePair<short, ThreadPool<T>> threadPool in this)
                {
                    threadPool.Value.GetUrgency(ref tmpUrgency);

                    if (tmpUrgency < availableThreadPoolUrgency)
                    {
                        threadPool.Value.ActivateThreadPool();
                    }
                }
            }
        }

        /// <summary>
        /// Tests if the thread pools are busy
        /// </summary>
        /// <param name="availableThreadPoolUrgency">The thread pool urgency</param>
        public void ThreadPoolBusy(short availableThreadPoolUrgency)
        {
            lock (this.mutex)
            {
                // Same urgency test as ThreadPoolAvailable, but pools below the threshold are
                // suspended instead of activated.
                short tmpUrgency = 0;
                foreach (KeyValuePair<short, ThreadPool<T>> threadPool in this)
                {
                    threadPool.Value.GetUrgency(ref tmpUrgency);

                    if (tmpUrgency < availableThreadPoolUrgency)
                    {
                        threadPool.Value.SuspendThreadPool();
                    }
                }
            }
        }

        /// <summary>
        /// Suspends a particular thread pool
        /// </summary>
        /// <param name="threadPoolId">The thread pool id</param>
        /// <param name="waitTime">The wait time in seconds</param>
        /// <returns>True if the thread pool suspended, false otherwise</returns>
        public bool Suspend(short threadPoolId, short waitTime)
        {
            bool success = false;

            lock (this.mutex)
            {
                ThreadPool<T> threadPool = null;

                if (this.TryGetValue(threadPoolId, out threadPool))
                {
                    success = threadPool.SuspendThreadPoolAndWaitForFreeThreads(waitTime);
                }
                else
                {
                    // An unknown id throws here rather than returning false, so false only ever
                    // means the suspend did not complete within waitTime.
                    throw ExceptionHandler.CreateUserException(ErrorCode.SpecifiedThreadpoolIdInvalid, null);
                }
            }

            return success;
        }

        /// <summary>
        /// Suspends a all thread pool
        /// </summary>
        /// <param name="waitTime">The wait time in seconds</param>
        /// <param name="processingPools">Thread Pools that have been suspended</param>
        /// <returns>True if the thread pools suspended, false otherwise</returns>
        [SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "we need to port Old code as it is, hence we need object types here instead generics")]
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        public bool SuspendAll(short waitTime, ref object processingPools)
        {
            bool success = true;

            lock (this.mutex)
            {
                short tmpThreadPoolId = 0;
                // processingPools is always replaced with a new List of short, even when every
                // pool suspends. Callers cast it back to that type.
                processingPools = new List<short>();

                foreach (KeyValuePair<short, ThreadPool<T>> threadPool in this)
                {
                    // Pools are suspended one after another while the mutex is held, so the worst
                    // case is roughly waitTime multiplied by the number of pools. For example, 5
                    // pools with a waitTime of 10 can take about 50 seconds.
                    bool suspended = threadPool.Value.SuspendThreadPoolAndWaitForFreeThreads(waitTime);
                    tmpThreadPoolId = threadPool.Key;
                    if (!suspended)
                    {
                        ((List<short>)processingPools).Add(tmpThreadPoolId);

                        success = false;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Waits until a thread pool is finished
        /// </summary>
        /// <param name="threadPoolId">The thread pool id</param>
        /// <param name="waitTime">The wait time in seconds</param>
        /// <returns>True is success, false otherwise</returns>
        public bool WaitForFreeThreads(short threadPoolId, short waitTime)
        {
            bool success = false;

            lock (this.mutex)
            {
                ThreadPool<T> threadPool = null;

                if (this.TryGetValue(threadPoolId, out threadPool))
                {
                    success = threadPool.WaitForFreeThreads(waitTime);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SpecifiedThreadpoolIdInvalid, null);
                }
            }

            return success;
        }

        /// <summary>
        /// Waits for free threads on all thread pools
        /// </summary>
        /// <param name="waitTime">The wait time in seconds</param>
        /// <param name="processingPools">Thread Pools that have free threads</param>
        /// <returns>True if the thread pools are free, false otherwise</returns>
        [SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "we need to port Old code as it is, hence we need object types here instead generics")]
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        public bool WaitForFreeThreadsOnAll(short waitTime, ref object processingPools)
        {
            bool success = true;

            lock (this.mutex)
            {
                short tmpThreadPoolId = 0;
                processingPools = new List<short>();

                foreach (KeyValuePair<short, ThreadPool<T>> threadPool in this)
                {
                    // Waits on each pool in turn under the lock, so the total time grows with the
                    // pool count, the same as in SuspendAll.
                    bool free = threadPool.Value.WaitForFreeThreads(waitTime);
                    tmpThreadPoolId = threadPool.Key;
                    if (!free)
                    {
                        ((List<short>)processingPools).Add(tmpThreadPoolId);

                        success = false;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Reactivate a suspended thread pool
        /// </summary>
        /// <param name="threadPoolId">The thread pool id to activate</param>
        public void Reactivate(short threadPoolId)
        {
            lock (this.mutex)
            {
                ThreadPool<T> threadPool = null;

                if (this.TryGetValue(threadPoolId, out threadPool))
                {
                    threadPool.ActivateThreadPool();
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SpecifiedThreadpoolIdInvalid, null);
                }
            }
        }

        /// <summary>
        /// Reactivates all suspended thread pools
        /// </summary>
        public void ReactivateAll()
        {
            lock (this.mutex)
            {
                foreach (KeyValuePair<short, ThreadPool<T>> threadPool in this)
                {
                    threadPool.Value.ActivateThreadPool();
                }
            }
        }

        /// <summary>
        /// Kill a thread pool
        /// </summary>
        /// <param name="threadPoolId">The thread pool id</param>
        /// <param name="waitTime">The wait time in seconds</param>
        public void Kill(short threadPoolId, short waitTime)
        {
            lock (this.mutex)
            {
                ThreadPool<T> threadPool = null;

                if (this.TryGetValue(threadPoolId, out threadPool))
                {
                    threadPool.KillThreadPool(waitTime);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SpecifiedThreadpoolIdInvalid, null);
                }
            }
        }

        /// <summary>
        /// KIll all the thread out
        /// </summary>
        /// <param name="waitTime">The wait time in seconds</param>
        public void KillAll(short waitTime)
        {
            lock (this.mutex)
            {
                foreach (KeyValuePair<short, ThreadPool<T>> threadPool in this)
                {
                    threadPool.Value.KillThreadPool(waitTime);
                }
            }
        }

        /// <summary>
        /// Kills a specific thread
        /// </summary>
        /// <param name="threadPoolId">The thread pool id</param>
        /// <param name="waitTime">The wait time in seconds</param>
        /// <param name="lookInOtherThreadPools">Look in other thread pools</param>
        /// <param name="threadInfo">The thread info</param>
        public void KillThread(short threadPoolId, short waitTime, bool lookInOtherThreadPools, object threadInfo)
        {
            lock (this.mutex)
            {
                ThreadPool<T> threadPool = null;

                if (this.TryGetValue(threadPoolId, out threadPool))
                {
                    bool removed = threadPool.KillThread(waitTime, threadInfo);
                    if (!removed)
                    {
                        if (lookInOtherThreadPools)
                        {
                            // This search runs over every pool, including the one already tried
                            // above, so that pool's KillThread is called a second time.
                            foreach (KeyValuePair<short, ThreadPool<T>> tp in this)
                            {
                                removed = tp.Value.KillThread(waitTime, threadInfo);
                                if (removed)
                                {
                                    break;
                                }
                            }

                            // ThreadNotFound is thrown only after every pool has been searched and
                            // none removed the thread.
                            if (!removed)
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.ThreadNotFound, null);
                            }
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.ThreadNotFound, null);
                        }
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SpecifiedThreadpoolIdInvalid, null);
                }
            }
        }

        /// <summary>
        /// Gets the thread pool status
        /// </summary>
        /// <param name="threadPoolManagerStatus">Status of the thread pool manager</param>
        [SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "we need to port Old code as it is, hence we need object types here instead generics")]
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        public void GetStatus(ref object threadPoolManagerStatus)
        {
            short suspended = 0;
            short notSuspended = 0;
            ProcessWorkStatus tmpProcessManagerStatus = 0;

            lock (this.mutex)
            {
                foreach (KeyValuePair<short, ThreadPool<T>> threadPool in this)
                {
                    if (threadPool.Value.IsSuspended())
                    {
                        suspended++;
                    }
                    else
                    {
                        notSuspended++;
                    }
                }

                // With no pools at all, notSuspended is 0, so an empty manager reports Busy rather
                // than Working.
                if (notSuspended == 0)
                {
                    tmpProcessManagerStatus = ProcessWorkStatus.ThreadPoolSuspended;
                }
                else if (suspended == 0)
                {
                    tmpProcessManagerStatus = ProcessWorkStatus.ThreadPoolActive;
                }
                else
                {
                    tmpProcessManagerStatus = ProcessWorkStatus.ThreadPoolSomeSuspended;
                }

                // The status is boxed as a short, not as the enum, so callers must unbox it to
                // short.
                threadPoolManagerStatus = (short)tmpProcessManagerStatus;
            }
        }

        /// <summary>
        /// Disposes the object
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the content of the thread pool manager
        /// </summary>
        /// <param name="disposing">True if disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dispose of each pool in parallel over a snapshot list, so the pools wind down
                // together and no single pool's dispose holds up the rest. The mutex is not taken
                // here.
                Parallel.ForEach(this.Select(threadPoolValues => threadPoolValues.Value).ToList(), pool => { pool.Dispose(); });
            }
        }

        private DalsaTix.Core.Model.Processes.ThreadPoolCollection GetThreadPools()
        {
            DalsaTix.Core.Model.Processes.ThreadPoolCollection threadPools = new DalsaTix.Core.Model.Processes.ThreadPoolCollection();

            // Get Auto actitivites thread pool size
            short autoActivitiesThreadPoolSize = GlobalSettings.AutoActivitiesThreadPoolSize;

            // Multitenant deployments build the default pool (id 0) and the knowledge base pool
            // from local settings instead of asking the central service. Pool 0 is the fallback
            // target used in AddEntryToThreadPool.
            if (ApplicationSettings.IsMultitenantDeployment) // if multitenancy activates getting values from config file instead of db table
            {
                DalsaTix.Core.Model.Processes.ThreadPool defaultThreadPool = new DalsaTix.Core.Model.Processes.ThreadPool();

                defaultThreadPool.Identity.Id = 0;
                defaultThreadPool.Identity.Name = "Default Threadpool";
                defaultThreadPool.Min = 0;
                defaultThreadPool.Max = 0;
                defaultThreadPool.Urgency = (short)ThreadPoolUrgency.Default;
                defaultThreadPool.Size = autoActivitiesThreadPoolSize;

                threadPools.Add(defaultThreadPool);

                DalsaTix.Core.Model.Processes.ThreadPool knowledgebaseThreadPool = new DalsaTix.Core.Model.Processes.ThreadPool();
                knowledgebaseThreadPool.Identity.Id = (short)ThreadPoolId.KnowledgeBase;
                knowledgebaseThreadPool.Identity.Name = "Knowledge Base Thread Pool";
                knowledgebaseThreadPool.Min = 0;
                knowledgebaseThreadPool.Max = 0;
                knowledgebaseThreadPool.Urgency = (short)ThreadPoolUrgency.Default;
                knowledgebaseThreadPool.Size = GlobalSettings.KnowledgeBaseThreadPoolSize;

                threadPools.Add(knowledgebaseThreadPool);

                Logger.LogMessage("Mutitenancy Mode On. Getting threadpools size from coreworker config file appsetting.", LogCategory.Information);
            }
            else if (ApplicationSettings.IntegrationServerMode)
            {
                Logger.LogMessage("Integration Server Mode. Getting threadpools from integration server coreworker config file appsetting.", LogCategory.Information);
                DalsaTix.Core.Model.Processes.ThreadPool integrationServerThreadPool = new DalsaTix.Core.Model.Processes.ThreadPool();
                // The integration server pool uses id -1. Its type is set to
                // IntegrationServerThreadPool so that Initialize keeps it in integration server
                // mode.
                integrationServerThreadPool.Identity.Id = -1;
                Logger.LogMessage("Integration Server Mode. Set threadpool identity as ::" + integrationServerThreadPool.Identity.Id.ToString(), LogCategory.Information);
                integrationServerThreadPool.Identity.Name = "Integration Server Thread Pool";
                Logger.LogMessage("Integration Server Mode. Set threadpool Name as ::" + integrationServerThreadPool.Identity.Name, LogCategory.Information);
                integrationServerThreadPool.Min = 0;
                integrationServerThreadPool.Max = 0;
                integrationServerThreadPool.Urgency = (short)ThreadPoolUrgency.Default;
                integrationServerThreadPool.ThreadPoolType = (short)ThreadPoolType.IntegrationServer;
                Logger.LogMessage("Integration Server Mode. Set threadpool Type as ::" + integrationServerThreadPool.ThreadPoolType.ToString(), LogCategory.Information);
                // This size comes from ApplicationSettings, whereas the multitenant branch reads
                // GlobalSettings.
                integrationServerThreadPool.Size = (short)ApplicationSettings.AutoActivitiesThreadPoolSize;
                Logger.LogMessage("Integration Server Mode. Set threadpool Size as ::" + integrationServerThreadPool.Size.ToString(), LogCategory.Information);

                threadPools.Add(integrationServerThreadPool);
                Logger.LogMessage("Integration Server Mode. threadpool Set ::", LogCategory.Information);

            }
            else
            {
                // In every other mode the pools come from the central server service, using the
                // system session. The channel factory is disposed once the call returns.
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    threadPools = factory.CreateChannel().RetrieveThreadPools(CoreWorker.SystemSessionId);
                }
            }

            return threadPools;
        }
    }
}
