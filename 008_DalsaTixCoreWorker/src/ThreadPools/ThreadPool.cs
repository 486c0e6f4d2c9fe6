/*
 * Runs queued work requests on a capped set of worker threads. AddEntry and AddEntries wrap each
 * request in a QueueRequest, enqueue it and set requestAddedToQueueEvent. AddEntriesFromQueue
 * drains the queue while the pool is neither cancelled nor suspended. Each request starts a new
 * thread until the cap is reached, then goes to whichever existing thread signals its available
 * event first. The inherited list and availableEvents hold one entry per thread at the same index,
 * changed together under mutex. Suspension is counted, so the pool resumes only when every suspend
 * has been matched by an activate, and queue-length thresholds report busy or available to the
 * ThreadPoolManager.
 */
namespace DalsaTix.Core.Worker.ThreadPools
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading;
    using Agility.Common.Validation;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.ThreadPools;
    using Galtarix.TaldeRo.Common.Diagnostics;
    using Galtarix.TaldeRo.Common.EnumStrings;

    /// <summary>
    /// Threadpool class.
    /// </summary>
    /// <typeparam name="T">Thread Type</typeparam>
    [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Do not want to document helper methods")]
    [SuppressMessage("Microsoft.Naming", "CA1724:Correct spelling in method name", Justification = "For Now no change in method name")]
    [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
    [SuppressMessage("Microsoft.Naming", "CA1710:Correct spelling in method name", Justification = "For Now no change in method name")]
    public class ThreadPool<T> : List<T>, IDisposable
        where T : class
    {
        #region Private Fields

        /// <summary>
        /// Threadpool Thread type
        /// </summary>
        private Type threadPoolThreadType;

        /// <summary>
        /// Actual number of threads in the pool
        /// </summary>
        private int actualNumberThreads;

        /// <summary>
        /// Threadpool manager
        /// </summary>
        private ThreadPoolManager<T> threadPoolManager;

        /// <summary>
        /// Thread pool name
        /// </summary>
        private string threadPoolName;

        /// <summary>
        /// Set if need performance or not
        /// </summary>
        private bool recordPerfCounters;

        /// <summary>
        /// Thread Pool suspended Value
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:Correct spelling in method name", Justification = "For Now no change in method name")]
        private bool threadPoolSuspended;

        /// <summary>
        /// Thread Urgency
        /// </summary>
        private short threadPoolUrgency;

        /// <summary>
        /// Read from ApplicationSettings when the pool is created and used afterwards to build
        /// performance counter instance names.
        /// </summary>
        private readonly string environmentName = ApplicationSettings.EnvironmentName;

        /// <summary>
        /// When false, GetTenantCounts skips all counting and returns QueueItemCount of -1.
        /// </summary>
        private readonly bool isMultiTenant = ApplicationSettings.IsMultitenantDeployment;

        /// <summary>
        /// Maximum number of Threads in the Pool.
        /// </summary>
        private int maxNumberOfThreads = 64;

        /// <summary>
        /// Event objects
        /// </summary>
        private EventCollection availableEvents = new EventCollection();

        /// <summary>
        /// Mutex object.
        /// </summary>
        private object mutex = new object();

        /// <summary>
        /// Guards threadPoolSuspended and threadpoolSuspendedByCount together; it is separate from
        /// mutex, so IsSuspended does not block while a wait for free threads holds mutex.
        /// </summary>
        private object suspendActivateMutex = new object();

        /// <summary>
        /// Thread safe queue object
        /// </summary>
        private QueueRequestsCollection queueOfRequests = new QueueRequestsCollection();

        /// <summary>
        /// Holds the MinThreshold, MaxThreshold, ExceededMaxThreshold and cancel flag that the
        /// queue-draining code reads and updates.
        /// </summary>
        private QueueMonitoringThread<T> requestQueueMonitoringThread = new QueueMonitoringThread<T>();

        /// <summary>
        /// Auto-reset signal set after enqueuing, on reactivation and on dispose; it is handed to
        /// the queue monitor in the constructor and becomes null after Dispose.
        /// </summary>
        private AutoResetEvent requestAddedToQueueEvent = new AutoResetEvent(false);

        private ExecutionMonitoringThread<T> executionMonitoringThread = new ExecutionMonitoringThread<T>();

        /// <summary>
        ///  Number of Threads in the suspended Pool.
        /// </summary>
        private short threadpoolSuspendedByCount;
        #endregion

        #region Public Methods

        /// <summary>
        /// A maxNumberOfThreads of 0 means one thread per processor, and any result above 64 is cut
        /// to 64; for example, 0 on a 96-core machine becomes 96 and then 64.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        public ThreadPool(int maxNumberOfThreads, short minThreshold, short maxThreshold, short threadUrgency, ThreadPoolManager<T> threadPoolManager, string poolName = null)
        {
            this.maxNumberOfThreads = maxNumberOfThreads;
            this.actualNumberThreads = 0;
            this.threadpoolSuspendedByCount = 0;
            this.threadPoolUrgency = threadUrgency;
            this.threadPoolManager = threadPoolManager;
            this.threadPoolSuspended = false;

            this.threadPoolName = poolName;
            if (maxNumberOfThreads == 0)
            {
                this.maxNumberOfThreads = System.Environment.ProcessorCount;
            }

            this.threadPoolThreadType = typeof(T);
            // WaitHandle.WaitAll and WaitAny accept at most 64 handles, and availableEvents holds
            // one handle per thread, so this cap keeps those waits within the limit.
            if (this.maxNumberOfThreads > 64)
            {
                this.maxNumberOfThreads = 64;
            }

            //create a pool of events objects, accompanying each available thread
            this.availableEvents = new EventCollection();

            //create the signal event to let the thread know a new request has arrived on the queue
            this.requestAddedToQueueEvent.Reset();

            //start a thread to monitor the queue length - this will subsequently start off a thread to add entries to the main queue if necessary
            this.requestQueueMonitoringThread.ThreadPoolName = this.threadPoolName;
            // Setup gives the monitor this pool, the signal event and the thresholds that
            // AddEntriesFromQueue later reads back as MinThreshold and MaxThreshold.
            this.requestQueueMonitoringThread.Setup(this, this.requestAddedToQueueEvent, minThreshold, maxThreshold);
            this.requestQueueMonitoringThread.ThreadPoolName = this.threadPoolName;
            this.requestQueueMonitoringThread.OnInit(0);
            this.executionMonitoringThread.Setup(this);
            this.executionMonitoringThread.ThreadPoolName = this.threadPoolName;
            this.executionMonitoringThread.OnInit(0);
            this.executionMonitoringThread.SetPriority(0);
            this.requestQueueMonitoringThread.SetPriority(0);

            // Counters are skipped only for the pool named as the tenant worker pool; every
            // counter update in this class checks this flag.
            this.recordPerfCounters = this.threadPoolName != CoreWorkerConstants.TenantWorkerThreadPoolName;

            if (this.recordPerfCounters)
            {
                // Sets the running-threads counter for this pool's all-tenant instance to 0 at
                // start; Dispose resets it the same way.
                using (PerformanceCounter pc = PerformanceCounters.CreateCounter(PerformanceCounterString.GaltarixTaldeRoWorkerService, PerformanceCounterString.WorkerRunningThreads, this.threadPoolName + PerformanceCounters.GetAllTenantPerformanceCounterInstance(DalsaTix.Common.Configuration.ApplicationSettings.EnvironmentName, DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)))
                {
                    pc.Value = 0;
                }
            }
        }

        /// <summary>
        /// Counts requests still waiting in the queue, not requests already handed to threads.
        /// </summary>
        public int GetQueueSize
        {
            get { return queueOfRequests.Count; }
        }

        /// <summary>
        /// In a multi-tenant deployment, a blank tenantCode gives the whole queue length and thread
        /// count. Otherwise it counts queued requests and threads for that tenant only; for
        /// example, 5 queued requests with 2 for tenant A, and 3 threads with 1 on A, give 2 and 1.
        /// </summary>
        public TenantThreadPoolCounts GetTenantCounts(string tenantCode)
        {
            TenantThreadPoolCounts result = new TenantThreadPoolCounts();
            result.QueueItemCount = -1;

            if (this.isMultiTenant)
            {
                if (string.IsNullOrWhiteSpace(tenantCode))
                {
                    result.QueueItemCount = this.GetQueueSize;
                    result.ActiveThreadCount = this.Count;
                }
                else
                {
                    // The queue is read outside mutex, so this count and the thread count below
                    // are taken at different moments.
                    var tenantRequests = this.queueOfRequests.Where(item => item.WorkerTask.TenantIdentity.Code == tenantCode);
                    if (tenantRequests != null)
                    {
                        result.QueueItemCount = tenantRequests.Count();
                    }

                    // Holding mutex stops AddNewThread, KillThread and KillThreadPool from
                    // changing the list during the count.
                    lock (this.mutex)
                    {
                        int count = 0;
                        for (int i = 0; i < this.Count; i++)
                        {
                            var curThread = this.ElementAt(i) as CriticalSectionThread;
                            if (curThread.TenantCode == tenantCode)
                            {
                                count += 1;
                            }
                        }

                        result.ActiveThreadCount = count;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Add groups of request to the Queue
        /// </summary>
        /// <param name="threadPoolEntryCollection">Queue requests</param>
        /// <param name="timeoutInSeconds">Timeout of request</param>
        /// <returns>Queue count</returns>
        public int AddEntries(ThreadPoolEntryCollection threadPoolEntryCollection, int? timeoutInSeconds = null)
        {
            ArgumentValidator.ValidateForNotNull(nameof(threadPoolEntryCollection), threadPoolEntryCollection);
            int qCount = 0;

            // After Dispose has nulled the signal, nothing is enqueued and 0 is returned.
            if (this.requestAddedToQueueEvent == null)
            {
                return 0;
            }

            // Every entry gets the same timeoutInSeconds. qCount is the queue length after the
            // last enqueue, so an empty collection returns 0 even when requests are already
            // waiting.
            foreach (var item in threadPoolEntryCollection)
            {
                this.AddQueueRequestToCollection(item.Data1, item.Data2, item.WorkerTask, item.Priority, timeoutInSeconds);
                qCount = this.queueOfRequests.Count;
            }

            if (this.requestAddedToQueueEvent != null)
            {
                // A single Set covers the whole batch.
                this.requestAddedToQueueEvent.Set();
            }

            return qCount;
        }

        /// <summary>
        /// Add single entry to the Queue
        /// </summary>
        public int AddEntry(ThreadPoolEntry threadPoolEntry)
        {
            // Queues with no timeout and returns the queue length read right after enqueuing; the
            // Set is skipped once Dispose has nulled the event.
            ArgumentValidator.ValidateForNotNull(nameof(threadPoolEntry), threadPoolEntry);
            this.AddQueueRequestToCollection(threadPoolEntry.Data1, threadPoolEntry.Data2, threadPoolEntry.WorkerTask, threadPoolEntry.Priority);

            int queueCount = this.queueOfRequests.Count;
            if (this.requestAddedToQueueEvent != null)
            {
                this.requestAddedToQueueEvent.Set();
            }
            return queueCount;
        }

        /// <summary>
        /// Needs the pool not to be disposed, because it calls Set without checking the event for
        /// null.
        /// </summary>
        public void AddEntry(Object data1, Object data2, WorkerTask workerTask, int priority)
        {
            this.AddQueueRequestToCollection(data1, data2, workerTask, priority);
            this.requestAddedToQueueEvent.Set();
        }

        /// <summary>
        /// Add new entries to the Queue
        /// </summary>
        public void AddEntriesFromQueue()
        {
            // Stays 0 while either threshold is 0, so the busy report below never fires for such
            // pools.
            int currentCount = 0;

            // Each dequeued request is dispatched synchronously, and a dispatch can block waiting
            // for a free thread. Suspension and cancellation are checked again before the next
            // request, so a suspend leaves the rest of the queue in place.
            while (this.queueOfRequests != null && !this.queueOfRequests.IsEmpty && !this.requestQueueMonitoringThread.GetCancelFlag() && !this.IsSuspended())
            {
                QueueRequest entry = null;
                // If TryDequeue returns false, nothing is dispatched and the loop condition is
                // evaluated again.
                if (this.queueOfRequests.TryDequeue(out entry))
                {
                    this.AddEntryFromQueue(entry);

                    //  If we are not busy or available then we are not doing orchestration or dispatch (one or the other - not together).
                    //  Orchestration and Dispatch have an "unlimited" threshold, (0 meaning unlimited), so don't bother checking queue sizes there.
                    if (!this.IsSuspended() && this.requestQueueMonitoringThread.MaxThreshold != 0 && this.requestQueueMonitoringThread.MinThreshold != 0)
                    {
                        currentCount = this.queueOfRequests.Count;
                    }

                    // Busy and available work as a two-level switch. With MaxThreshold 100 and
                    // MinThreshold 20, a queue of 101 reports busy once; the flag then stays set
                    // until the queue drops to 19, when available is reported once.
                    if (currentCount > this.requestQueueMonitoringThread.MaxThreshold && this.requestQueueMonitoringThread.ExceededMaxThreshold == false)
                    {
                        this.IsBusy();
                        this.requestQueueMonitoringThread.ExceededMaxThreshold = true;
                    }

                    if (this.queueOfRequests.Count < this.requestQueueMonitoringThread.MinThreshold && this.requestQueueMonitoringThread.ExceededMaxThreshold == true)
                    {
                        this.IsAvailable();
                        this.requestQueueMonitoringThread.ExceededMaxThreshold = false;
                    }
                }
            }
        }

        /// <summary>
        /// Add entry from queue to threadpool
        /// </summary>
        /// <param name="queueRequest">queueRequest</param>
        public void AddEntryFromQueue(QueueRequest queueRequest)
        {
            // Dispatches straight to a thread and bypasses the queue, the suspension check and the
            // threshold reporting.
            ArgumentValidator.ValidateForNotNull("queueRequest ", queueRequest);
            this.InternalAddEntryFromQueue(queueRequest);
        }

        /// <summary>
        /// Get urgency
        /// </summary>
        /// <param name="urgency">urgency</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        public void GetUrgency(ref short urgency)
        {
            // Gives back the same urgency value that IsAvailable and IsBusy pass to the manager.
            urgency = this.threadPoolUrgency;
        }

        /// <summary>
        /// Undoes one suspend, so two suspends followed by one activate leave the pool suspended.
        /// Calls made when the count is already 0 do nothing.
        /// </summary>
        public void ActivateThreadPool()
        {
            lock (this.suspendActivateMutex)
            {
                if (this.threadpoolSuspendedByCount > 0)
                {
                    this.threadpoolSuspendedByCount--;
                    if (this.threadpoolSuspendedByCount == 0)
                    {
                        this.threadPoolSuspended = false;
                        // Signals the queue event when the last suspend is undone, so requests
                        // queued meanwhile are looked at again.
                        this.requestAddedToQueueEvent.Set();
                    }
                }
            }
        }

        public void SuspendThreadPool()
        {
            lock (this.suspendActivateMutex)
            {
                this.threadPoolSuspended = true;
                this.threadpoolSuspendedByCount++;
            }
        }

        public bool IsSuspended()
        {
            bool isSuspended = false;
            lock (this.suspendActivateMutex)
            {
                isSuspended = this.threadPoolSuspended;
            }
            return isSuspended;
        }

        /// <summary>
        /// Tells the manager, by this pool's urgency, that the pool can take work; called when the
        /// queue falls below MinThreshold after having exceeded MaxThreshold.
        /// </summary>
        public void IsAvailable()
        {
            this.threadPoolManager.ThreadPoolAvailable(this.threadPoolUrgency);
        }

        /// <summary>
        /// Tells the manager, by this pool's urgency, that the pool is overloaded; called once when
        /// the queue passes MaxThreshold.
        /// </summary>
        public void IsBusy()
        {
            this.threadPoolManager.ThreadPoolBusy(this.threadPoolUrgency);
        }

        /// <summary>
        /// Suspends the pool, counted like SuspendThreadPool, and then waits up to waitTime
        /// milliseconds for every thread's available event. It returns true when all events signal
        /// or when the pool has no threads, and the pool stays suspended either way until
        /// ActivateThreadPool is called.
        /// </summary>
        public bool SuspendThreadPoolAndWaitForFreeThreads(short waitTime)
        {
            bool waitResult = false;

            lock (this.suspendActivateMutex)
            {
                this.threadPoolSuspended = true;
                this.threadpoolSuspendedByCount++;
            }

            // Mutex is held for the whole wait, so AddNewThread, KillThread and GetTenantCounts
            // block until the wait ends.
            lock (this.mutex)
            {
                if (this.actualNumberThreads > 0)
                {
                    AutoResetEvent[] eventObjects = this.availableEvents.ToArray();

                    if (eventObjects != null)
                    {
                        WaitHandle[] waitHandles = eventObjects;
                        waitResult = WaitHandle.WaitAll(waitHandles, waitTime);

                        // The events are auto-reset, so a successful WaitAll consumes their
                        // signals; setting them again keeps idle threads marked available for
                        // InternalAddEntryFromQueue.
                        if (waitResult == true)
                        {
                            foreach (AutoResetEvent eventObject in this.availableEvents)
                            {
                                eventObject.Set();
                            }
                        }
                    }
                }
                else
                {
                    waitResult = true;
                }
            }

            return waitResult;
        }

        /// <summary>
        /// Same wait and re-signal as SuspendThreadPoolAndWaitForFreeThreads, but the suspension
        /// state is left unchanged.
        /// </summary>
        public bool WaitForFreeThreads(short waitTime)
        {
            bool waitResult = false;

            lock (this.mutex)
            {
                if (this.actualNumberThreads > 0)
                {
                    AutoResetEvent[] eventObjects = this.availableEvents.ToArray();

                    if (eventObjects != null)
                    {
                        WaitHandle[] waitHandles = eventObjects;
                        waitResult = WaitHandle.WaitAll(waitHandles, waitTime);

                        if (waitResult == true)
                        {
                            foreach (AutoResetEvent eventObject in this.availableEvents)
                            {
                                eventObject.Set();
                            }
                        }
                    }
                }
                else
                {
                    // With no threads there is nothing to wait on, so the wait counts as
                    // successful.
                    waitResult = true;
                }
            }

            return waitResult;
        }

        /// <summary>
        /// Stops each thread with force false and empties both the list and the events, then resets
        /// the count to 0 so the next dispatch creates threads again; the queue and suspension
        /// state are left unchanged.
        /// </summary>
        public void KillThreadPool(short waitTime)
        {
            lock (this.mutex)
            {
                bool force = false;
                for (int i = 0; i < this.Count; i++)
                {
                    CriticalSectionThread thread = this.ElementAt(i) as CriticalSectionThread;
                    thread.OnFinal(waitTime, force);
                }

                this.Clear();

                this.availableEvents.Clear();
                this.availableEvents = null;
                this.availableEvents = new EventCollection();
                this.actualNumberThreads = 0;
            }
        }

        /// <summary>
        /// Stops the first thread whose Identify accepts threadInfo, removes its list entry and its
        /// event at the same index, and returns false when no thread matches.
        /// </summary>
        public bool KillThread(short waitTime, object threadInfo)
        {
            bool foundThread = false;
            lock (this.mutex)
            {
                int i = 0;
                bool force = false;
                while (i < this.Count && !foundThread)
                {
                    CriticalSectionThread curThread = this.ElementAt(i) as CriticalSectionThread;
                    foundThread = curThread.Identify(threadInfo);
                    if (foundThread == true)
                    {
                        curThread.OnFinal(waitTime, force);
                        this.RemoveAt(i);
                        // Removing both entries at index i keeps the list and availableEvents
                        // aligned, which TakeThread relies on when it turns a WaitAny index into a
                        // thread.
                        this.availableEvents.RemoveAt(i);
                        this.actualNumberThreads -= 1;
                    }

                    i++;
                }
            }
            return foundThread;
        }

        /// <summary>
        /// Each thread decides for itself whether it has timed out; the limits come from
        /// QueueRequest.TimeoutInSeconds through SetTimeoutTime.
        /// </summary>
        public void AbortTimedOutThreads()
        {
            for (int i = 0; i < this.Count; i++)
            {
                CriticalSectionThread thread = this[i] as CriticalSectionThread;
                thread.AbortIfTimedOut();
            }
        }

        /// <summary>
        /// Calls the protected method passing true for disposing.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This overloaded dispose method does the real work of disposing of all managed and unmanaged resources.
        /// </summary>
        /// <param name="disposing">Dispose of both managed and unmanaged objects.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Sets both cancel flags before firing the signal, which ends the draining loop and
            // the free-thread wait loop that check them. It then stops the threads, closes their
            // events and resets the running-threads counter.
            if (disposing)
            {
                this.requestQueueMonitoringThread.SetCancelFlag(true);
                this.executionMonitoringThread.SetCancelFlag(true);

                if (this.requestAddedToQueueEvent != null)
                {
                    this.requestAddedToQueueEvent.Set();
                    this.requestAddedToQueueEvent.Close();
                    // Once this is null, AddEntries returns 0 and AddEntry skips its Set.
                    this.requestAddedToQueueEvent = null;
                }

                bool isFinal = true;
                for (int i = 0; i < this.Count; i++)
                {
                    CriticalSectionThread thread = this[i] as CriticalSectionThread;
                    // Uses a fixed 500 wait with isFinal true, whereas KillThreadPool and
                    // KillThread pass their caller's wait with false.
                    thread.OnFinal(500, isFinal);
                }

                this.Clear();

                if (this.availableEvents != null)
                {
                    for (int i = 0; i < this.availableEvents.Count; i++)
                    {
                        this.availableEvents[i].Close();
                    }

                    this.availableEvents = null;
                }

                if (this.recordPerfCounters)
                {
                    using (PerformanceCounter pc = PerformanceCounters.CreateCounter(PerformanceCounterString.GaltarixTaldeRoWorkerService, PerformanceCounterString.WorkerRunningThreads, this.threadPoolName + PerformanceCounters.GetAllTenantPerformanceCounterInstance(this.environmentName, this.isMultiTenant)))
                    {
                        pc.Value = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Enqueues without signalling, so each caller sets requestAddedToQueueEvent itself. The
        /// all-tenant request counter is set to the new queue length, and when tenant counters are
        /// on, the tenant's counter goes up by one.
        /// </summary>
        private void AddQueueRequestToCollection(Object data1, Object data2, WorkerTask workerTask, int priority, int? timeoutInSeconds = null)
        {
            QueueRequest queueRequest = new QueueRequest();
            queueRequest.Data1 = data1;
            queueRequest.Data2 = data2;
            queueRequest.WorkerTask = workerTask;
            queueRequest.Priority = priority;
            queueRequest.TimeoutInSeconds = timeoutInSeconds;
            this.queueOfRequests.Enqueue(queueRequest);

            if (this.recordPerfCounters)
            {
                using (PerformanceCounter pc = PerformanceCounters.CreateCounter(PerformanceCounterString.GaltarixTaldeRoWorkerService, PerformanceCounterString.WorkerRequests, this.threadPoolName + PerformanceCounters.GetAllTenantPerformanceCounterInstance(this.environmentName, this.isMultiTenant)))
                {
                    pc.Value = this.queueOfRequests.Count;
                }

                if (DalsaTix.Common.Utilities.PerformanceCounter.DoMultiTenantedPerformanceCounters())
                {
                    // Needs WorkerTask and its TenantIdentity to be non-null whenever tenant
                    // counters are enabled; InternalAddEntryFromQueue decrements the same instance
                    // on dispatch.
                    using (PerformanceCounter pc = PerformanceCounters.CreateCounter(PerformanceCounterString.GaltarixTaldeRoWorkerService, PerformanceCounterString.WorkerRequests, this.threadPoolName + PerformanceCounters.GetTenantSpecificPerformanceCounterInstance(queueRequest.WorkerTask.TenantIdentity.Code, this.environmentName, this.isMultiTenant, true)))
                    {
                        pc.Increment();
                    }
                }
            }
        }

        /// <summary>
        /// Hands the request to an idle thread at the position WaitAny reported, applying priority,
        /// timeout and data before Kickoff.
        /// </summary>
        private void TakeThread(int threadPosition, QueueRequest queueRequest)
        {
            CriticalSectionThread thread = this.ElementAt(threadPosition) as CriticalSectionThread;
            thread.SetPriority(queueRequest.Priority);
            thread.SetTimeoutTime(queueRequest.TimeoutInSeconds);
            thread.SetData(queueRequest.Data1, queueRequest.Data2, queueRequest.WorkerTask);
            thread.Kickoff();
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "This should implement IDisposable")]
        private void AddNewThread(QueueRequest queueRequest)
        {
            CriticalSectionThread thread = ThreadFactory.CreateThread(this.threadPoolThreadType, this.threadPoolName);
            thread.OnInit(0);
            thread.SetPriority(queueRequest.Priority);
            thread.SetTimeoutTime(queueRequest.TimeoutInSeconds);
            lock (this.mutex)
            {
                this.Add(thread as T);

                this.availableEvents.Add(thread.GetThreadAvailableEvent());
                this.actualNumberThreads += 1;
            }

            thread.SetData(queueRequest.Data1, queueRequest.Data2, queueRequest.WorkerTask);
            thread.Kickoff();
        }

        /// <summary>
        /// Below the cap, each request gets a new thread. At the cap, it waits in 10 ms slices on
        /// the events captured here until one thread signals or the monitor is cancelled; after a
        /// cancel, no thread receives the request.
        /// </summary>
        private void InternalAddEntryFromQueue(QueueRequest queueRequest)
        {
            if (this.actualNumberThreads < this.maxNumberOfThreads)
            {
                this.AddNewThread(queueRequest);
            }
            else
            {
                AutoResetEvent[] eventObjects = this.availableEvents.ToArray();

                if (eventObjects != null)
                {
                    int threadPosition = WaitHandle.WaitTimeout;
                    do
                    {
                        WaitHandle[] eventArray = eventObjects;
                        // The short slice lets the loop notice the cancel flag. The returned index
                        // is the position of the signalled event and so of its thread in the list.
                        threadPosition = WaitHandle.WaitAny(eventArray, 10);

                        if (threadPosition != WaitHandle.WaitTimeout)
                        {
                            // Values of 128 or above are reduced by 128 before use as an index, so
                            // 131 becomes thread 3.
                            if (threadPosition >= 128)
                            {
                                threadPosition -= 128;
                            }

                            this.TakeThread(threadPosition, queueRequest);
                        }
                    }
                    while (threadPosition == WaitHandle.WaitTimeout && !this.requestQueueMonitoringThread.GetCancelFlag());
                }
            }

            // Runs on both paths and also after a cancel; it records the queue length left after
            // the dequeue and reverses the tenant increment made at enqueue.
            if (this.recordPerfCounters)
            {
                using (PerformanceCounter pc = PerformanceCounters.CreateCounter(PerformanceCounterString.GaltarixTaldeRoWorkerService, PerformanceCounterString.WorkerRequests, this.threadPoolName + PerformanceCounters.GetAllTenantPerformanceCounterInstance(this.environmentName, this.isMultiTenant)))
                {
                    pc.Value = this.queueOfRequests.Count;
                }

                if (DalsaTix.Common.Utilities.PerformanceCounter.DoMultiTenantedPerformanceCounters())
                {
                    using (PerformanceCounter pc = PerformanceCounters.CreateCounter(PerformanceCounterString.GaltarixTaldeRoWorkerService, PerformanceCounterString.WorkerRequests, this.threadPoolName + PerformanceCounters.GetTenantSpecificPerformanceCounterInstance(queueRequest.WorkerTask.TenantIdentity.Code, this.environmentName, this.isMultiTenant, true)))
                    {
                        pc.Decrement();
                    }
                }
            }
        }
        #endregion
    }
}
