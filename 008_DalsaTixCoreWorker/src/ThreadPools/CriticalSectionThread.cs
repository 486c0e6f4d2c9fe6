#pragma warning disable 1591

namespace DalsaTix.Core.Worker.ThreadPools
{
    using System;
    using System.Diagnostics.CodeAnalysis; 
    using System.Globalization;
    using System.Threading;
    using System.Transactions;
    using DalsaTix.Common;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Logging;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Worker;
    using Galtarix.TaldeRo.Common.Diagnostics;
    using Galtarix.TaldeRo.Common.EnumStrings;
    using PerformanceCounterUtility = DalsaTix.Common.Utilities.PerformanceCounter;

    /// <summary>
    /// Class representing a thread for the critical sections in the system
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]    
    [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Do not want to document helper methods")]
    public class CriticalSectionThread : IDisposable
    {
        /// <summary>
        /// Flag to represent whether the thread is active or not
        /// </summary>
        private short activeFlag;

        /// <summary>
        /// Base thread that would be operated on.
        /// </summary>
        private Thread criticalSectionThread;

        /// <summary>
        /// Cancel the execution of thread run method.
        /// </summary>
        private bool cancel;

        /// <summary>
        /// Priority for the thread.
        /// </summary>
        private int priority;

        /// <summary>
        /// Reference to the name of the threadpool.
        /// </summary>
        private string threadPoolName;

        /// <summary>
        /// decides whether the thread needs to get queued or not
        /// when it has to be scheduled for its next execution cycle
        /// </summary>
        private bool queueThread;

        /// <summary>
        /// Mutex for threadAvailable and threadActivated auto reset variables.
        /// </summary>
        private object lockToSyncThreadAvailabilityAndAbort = new object();
        
        /// <summary>
        /// Object represents whether the thread is available or not.
        /// </summary>
        private AutoResetEvent threadAvailable = new AutoResetEvent(false);

        /// <summary>
        /// Object represnets whether the thread has been activated or not.
        /// </summary>
        private AutoResetEvent threadActivated = new AutoResetEvent(false);

        /// <summary>
        /// Performance counter instance associated with this thread
        /// </summary>
        private PerformanceCounter activeThreadsCounter;

        /// <summary>
        /// Performance counter instance associated with this thread for the tenant
        /// </summary>
        private PerformanceCounter activeThreadsCounterForTenant;

        /// <summary>
        /// Holds the current worker task being executed in this thread
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
        private WorkerTask systemWorkerTask;

        /// <summary>
        /// Timeout value for the thread in ticks.
        /// </summary>
        private long timeoutTimeInTicks = -1;

        /// <summary>
        /// Indicates whether performance counter statistics need to be recorded for this thread.
        /// <remarks>
        /// This should NOT be tied to logging levels, because otherwise we may have a performance impact.
        /// </remarks>
        /// </summary>
        private bool recordPerfMon;

        /// <summary>
        /// Holds the environment name (e.g. Tag name)
        /// </summary>
        private readonly string environmentName = ApplicationSettings.EnvironmentName;

        /// <summary>
        /// Indicates whether this is a multi-tenanted deployment
        /// </summary>
        private readonly bool isMultiTenant = ApplicationSettings.IsMultitenantDeployment;        

        /// <summary>
        /// Tenant code is the identified tenant's code
        /// to be passed to Tenant pool model class for processing tenant specific work.
        /// </summary>
        private string tenanatCode = string.Empty;

        /// <summary>
        /// Gets or sets Thread activated indicator value
        /// </summary>
        public AutoResetEvent ThreadActivated
        {
            get
            {
                return this.threadActivated;
            }

            set
            {
                this.threadActivated = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the CriticalSectionThread class.
        /// CriticalSectionThread constructor with no arguments will be used by child thread, as it will take care of starting itself.
        /// Initializes non static members of this class type
        /// </summary>
        public CriticalSectionThread()
        {
            this.criticalSectionThread = null;
            this.Cancel = false;
            // Every new thread gets a default deadline counted from construction until
            // SetTimeoutTime replaces it.
            this.TimeoutTime = new DateTime?(DateTime.Now.AddSeconds(CoreWorkerConstants.CoreWorkerThreadTimeoutIntervalInSeconds));
        }

        /// <summary>
        /// Gets or sets Thread System task.
        /// </summary>
        public WorkerTask SystemWorkerTask
        {
            get
            {
                return this.systemWorkerTask;
            }

            set
            {
                this.systemWorkerTask = value;
            }
        }

        /// <summary>
        /// Gets or sets value to identify whether the thread needs to get queued or not
        /// when it has to be scheduled for execution.
        /// </summary>
        public bool QueueThread
        {
            get
            {
                return this.queueThread;
            }

            set
            {
                this.queueThread = value;
            }
        }

        /// <summary>
        /// Gets or sets cancel flag value to this object
        /// </summary>
        public bool Cancel
        {
            get
            {
                return this.cancel;
            }

            set
            {
                this.cancel = value;
            }
        }

        /// <summary>
        /// Gets or sets Thread priority value
        /// </summary>
        public int Priority
        {
            get
            {
                return this.priority;
            }

            set
            {
                this.priority = value;
            }
        }

        /// <summary>
        /// Gets or sets threadpool name
        /// </summary>
        public string ThreadPoolName
        {
            get
            {
                return this.threadPoolName;
            }

            set
            {
                // Assigning the pool name also decides whether counters are recorded. Threads of
                // the tenant worker pool record none, so both counters stay null for them.
                this.threadPoolName = value;

                // DO NOT tie recording of perfmon statistics to logging level. Instead always record the perf mon stats
                this.recordPerfMon = this.ThreadPoolName != CoreWorkerConstants.TenantWorkerThreadPoolName;
            }
        }

        /// <summary>
        /// Gets or sets the tenant code value
        /// </summary>
        public string TenantCode
        {
            get
            {
                return this.tenanatCode;
            }

            set
            {
                this.tenanatCode = value;
            }
        }

        /// <summary>
        /// Gets or sets Thread execution deadline time.
        /// </summary>
        protected DateTime? TimeoutTime
        {
            get
            {
                // Ticks are read and written through Interlocked because a 64-bit field is not
                // read atomically in a 32-bit process, and the deadline is read from whichever
                // thread calls AbortIfTimedOut while the worker clears it. DateTime ticks are
                // never negative, so -1 can stand for no deadline.
                long timeoutTimeInTicksValue = Interlocked.Read(ref this.timeoutTimeInTicks);

                if (timeoutTimeInTicksValue == -1)
                {
                    return null;
                }

                return new DateTime(timeoutTimeInTicksValue);
            }

            set
            {
                Interlocked.Exchange(ref this.timeoutTimeInTicks, value.HasValue ? value.Value.Ticks : -1);
            }
        }

        /// <summary>
        /// Initializes this object.
        /// </summary>
        /// <param name="active">Is the object active.</param>
        /// <returns>True if initialized, False otherwise.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", Justification = "Need to allow build to succeed")]
        [SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]

        public bool OnInit(short active)
        {
            this.activeFlag = active;
            this.Cancel = false;

            this.criticalSectionThread = new Thread(this.ThreadFN);
            if (this.criticalSectionThread == null)
            {
                return false;
            }

            this.criticalSectionThread.Start();
            // The thread is signalled available as soon as it starts, so the pool can hand it
            // work.
            this.threadAvailable.Set();
            // Queued threads start their first run right away instead of waiting for Kickoff.
            if (this.queueThread)
            {
                this.ActivateThread();
            }

            return true;
        }

        /// <summary>
        /// Destroys this object.
        /// </summary>
        /// <param name="waitTime">Grace period to let the thread finish low level operations.</param>
        /// <param name="terminate">Should the object be terminated.</param>
        public virtual void OnFinal(short waitTime, bool terminate)
        {
            // Calling this before OnInit does nothing.
            if (this.criticalSectionThread == null)
            {
                return;
            }

            // The cancel flag is set before the thread is woken, so the woken loop sees it at the
            // check before Run and exits without running again.
            this.Cancel = true;
            this.ActivateThread();

            if (terminate)
            {
                // After the grace period, a thread still running or waiting is aborted. Because
                // the cancel flag is already set, the abort is not reset and the thread ends.
                Thread.Sleep(waitTime);
                if (this.criticalSectionThread.ThreadState == ThreadState.Background ||
                    this.criticalSectionThread.ThreadState == ThreadState.WaitSleepJoin ||
                    this.criticalSectionThread.ThreadState == ThreadState.Running)
                {
                    this.criticalSectionThread.Abort();
                }
            }
        }

        /// <summary>
        /// Activates the thread when it has to be scheduled for execution.
        /// </summary>
        public void Kickoff()
        {
            this.ActivateThread();
        }

        /// <summary>
        /// Gets the handle to the thread.
        /// </summary>
        /// <returns>The thread handle.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]        
        public Thread GetHandle()
        {
            return this.criticalSectionThread;
        }

        /// <summary>
        /// Sets the priority of this object.
        /// </summary>
        /// <param name="priorityValue">Priority to be set for this thread.</param>
        /// <returns>True/False.</returns>
        public bool SetPriority(int priorityValue)
        {
            // Requires OnInit to have run first. The value is cast straight to ThreadPriority, and
            // the thread rejects values outside that enumeration.
            this.criticalSectionThread.Priority = (ThreadPriority)priorityValue;
            this.Priority = priorityValue;
            return true;
        }

        /// <summary>
        /// Sets the timeout value of the thread
        /// </summary>        
        /// <param name="timeoutInSeconds">timeout value.</param>
        public void SetTimeoutTime(int? timeoutInSeconds)
        {
            if (timeoutInSeconds != null)
            {
                // The deadline is counted from the time of the call. For example, a value of 90 at
                // 10:00:00 gives 10:01:30. A null value leaves the current deadline unchanged.
                this.TimeoutTime = new DateTime?(DateTime.Now.AddSeconds(Convert.ToDouble(timeoutInSeconds, CultureInfo.InvariantCulture)));
            }
        }

        /// <summary>
        /// Sets the abort flag of this thread
        /// </summary>        
        /// <param name="cancelStatus">true / false for the cancel flag.</param>
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", Justification = "Need to allow build to succeed")]
        public void SetCancelFlag(bool cancelStatus)
        {
            this.Cancel = cancelStatus;
        }

        /// <summary>
        /// Gets the abort flag of this thread
        /// </summary>        
        /// <returns>true / false for the cancel flag.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]        
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", Justification = "Need to allow build to succeed")]
        public bool GetCancelFlag()
        {
            return this.Cancel;
        }

        /// <summary>
        /// Virtual method to specify the action to be taken once the thread starts running.
        /// </summary>
        public virtual void Run()
        {
        }

        /// <summary>
        /// This methos will be used to set the information which would
        /// be required to process thread in the case of interval threads.
        /// </summary>
        /// <param name="data1">Data1 value.</param>
        /// <param name="data2">Data2 value.</param>
        /// <param name="currentWorkerTask">Current worker task.</param>
        public virtual void SetData(object data1, object data2, WorkerTask currentWorkerTask)
        {
        }

        /// <summary>
        /// This methos will be used to check whether the specified thread id
        /// is the one associated with this instance of thread if so
        /// the thread instance will be identified and marked for cancellation.
        /// </summary>
        /// <param name="threadInfo">Thread information.</param>
        /// <returns>True/False.</returns>
        public virtual bool Identify(object threadInfo)
        {
            // The base class matches any thread information, so every instance is identified
            // unless a subclass narrows it.
            return true;
        }

        /// <summary>
        /// Gets the thread available event to determine whether the thread is free or not.
        /// </summary>
        /// <returns>Auto reset event.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]        
        public AutoResetEvent GetThreadAvailableEvent()
        {
            return this.threadAvailable;
        }

        /// <summary>
        /// This method is a base thread thunk where
        /// if the threads cancel flag is clear and if it has a task to be performed run the virtual run method.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2002:DoNotLockOnObjectsWithWeakIdentity", Justification = "Porting previous ocde")]        
        public void ThreadFN()
        {
            // This outer loop re-enters the inner loop after a timeout abort has been reset.
            while (!this.Cancel)
            {
                try
                {
                    this.ThreadFNInternal();
                }
                catch (ThreadAbortException)
                {
                    // When the cancel flag is clear, the abort came from a timeout. The run is
                    // closed as aborted, which clears the deadline and marks the thread available,
                    // and ResetAbort stops the exception from ending the thread, so the outer loop
                    // waits for the next activation. When cancelling, the abort is not reset and
                    // rethrows at the end of this catch, so the thread ends there.
                    if (!this.Cancel)
                    {
                        this.ProcessRunCompletion(true);
                        Thread.ResetAbort();
                    }
                }
            }

            // The thread disposes its own events on exit only when OnInit was given 2 as the
            // active value.
            if (this.activeFlag == 2)
            {
                this.Dispose();
            }
        }

        /// <summary>
        /// This method checks whether time has elapsed to abort the thread, if not the time would be reset.
        /// This care is taken to avoid any possible lock on the thread to perform operations on itself when abort has been initiated.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        public void AbortIfTimedOut()
        {
            // Requires OnInit to have created the thread, since the checks read its state.
            if (!this.CanAbortDueToTimeout())
            {
                return;
            }

            lock (this.lockToSyncThreadAvailabilityAndAbort)
            {
                // The first check skips the lock in the common case. The second check runs under
                // the same lock ProcessRunCompletion holds while clearing the deadline and marking
                // the thread available, so a run that has just finished is not aborted after being
                // handed back to the pool.
                if (this.CanAbortDueToTimeout())
                {
                    Logger.LogMessage(string.Format(CultureInfo.InvariantCulture, "Abort thread with ThreadId: {0}", this.criticalSectionThread.ManagedThreadId), LogCategory.Information);
                    this.criticalSectionThread.Abort();
                }
            }
        }

        /// <summary>
        /// Close and reset thread activated and thread available flags used for thread coordination.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Close and reset thread activated and thread available flags used for thread coordination.
        /// </summary>
        /// <param name="disposing">Specify whether this is a dispose call.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Each event is set to null after closing, so a repeated Dispose skips it.
                if (this.threadActivated != null)
                {
                    this.threadActivated.Close();
                    this.threadActivated = null;
                }

                if (this.threadAvailable != null)
                {
                    this.threadAvailable.Close();
                    this.threadAvailable = null;
                }

                if (this.activeThreadsCounter != null)
                {
                    this.activeThreadsCounter.Dispose();
                }

                if (this.activeThreadsCounterForTenant != null)
                {
                    this.activeThreadsCounterForTenant.Dispose();
                }
            }
        }

        /// <summary>
        /// Method to make the thread unavailable
        /// </summary>
        protected void MakeThreadUnavailable()
        {
            // This keeps the pool from treating the thread as free until the current run completes
            // and sets the event again.
            this.threadAvailable.Reset();
        }

        /// <summary>
        /// Thread function internal. Threads run the items that are in the queue based on the items that are in the queue.
        /// </summary>
        private void ThreadFNInternal()
        {
            while (!this.Cancel)
            {
                // The auto reset event releases one waiter and clears itself, so each Set allows
                // one run.
                this.ThreadActivated.WaitOne();

                // Initialize perfmon counters for the thread
                this.InitializePerfCounters();

                // Increment perf counter and write to log if required
                this.IncrementPerfCounter();

                try
                {
                    // Activation is also used to wake the thread for shutdown, so the cancel flag
                    // is checked again after waking.
                    if (!this.Cancel)
                    {
                        this.Run();
                        this.ProcessRunCompletion(false);
                    }
                }
                finally
                {
                    // Decrement perf counter and write to log if required
                    this.DecrementPerfCounter();
                }
            }
        }

        /// <summary>
        /// Performs routine logic when each and every run completes.
        /// </summary>
        /// <param name="isAborted">True if this is an aborted thread.</param>
        private void ProcessRunCompletion(bool isAborted)
        {
            // The deadline is cleared before the thread is offered again, so the next task starts
            // with no deadline from the previous run.
            this.TimeoutTime = null;

            if (isAborted)
            {
                this.MakeThreadAvailable();
                return;
            }

            lock (this.lockToSyncThreadAvailabilityAndAbort)
            {
                // An abort requested after Run returned will still surface as
                // ThreadAbortException, and the catch in ThreadFN then makes the thread available.
                // Here only the activated event is reset, so the thread blocks instead of running
                // again and availability is not signalled twice.
                if (this.criticalSectionThread.ThreadState != ThreadState.AbortRequested)
                {
                    this.MakeThreadAvailable();
                    return;
                }

                this.DeactivateThread();
            }
        }

        /// <summary>
        /// Checks whether a run should be aborted due to timeout.
        /// </summary>
        /// <returns>True if timed out.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        private bool CanAbortDueToTimeout()
        {
            DateTime? timeoutTime = this.TimeoutTime;
            if (timeoutTime == null || timeoutTime >= DateTime.Now)
            {
                return false;
            }

            Logger.LogMessage(string.Format(CultureInfo.InvariantCulture, "Thread {0} is due for abort. The current state is {1}", this.criticalSectionThread.ManagedThreadId, this.criticalSectionThread.ThreadState), LogCategory.Information);
            // Only a thread that is running or blocked in a wait is aborted. A thread in any other
            // state is left alone.
            if (this.criticalSectionThread.ThreadState == ThreadState.Running || this.criticalSectionThread.ThreadState == ThreadState.WaitSleepJoin)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Deactivates the thread by resetting thread activated event.
        /// </summary>
        private void DeactivateThread()
        {
            // Resetting the activated event keeps the loop blocked at its wait while a pending
            // abort is delivered.
            this.ThreadActivated.Reset();
        }

        /// <summary>
        /// Activate thread.
        /// </summary>
        private void ActivateThread()
        {
            this.ThreadActivated.Set();
        }

        /// <summary>
        /// Initializes performance counter
        /// </summary>
        private void InitializePerfCounters()
        {
            if (this.recordPerfMon)
            {
                // Add thread count (i.e. all tenants, optionally by tenant if statistics recording enabled)                
                this.activeThreadsCounter = PerformanceCounters.CreateCounter(PerformanceCounterString.TerminalServices, PerformanceCounterString.ActiveSessions, this.threadPoolName + PerformanceCounters.GetAllTenantPerformanceCounterInstance(this.environmentName, this.isMultiTenant));
                if (PerformanceCounterUtility.DoMultiTenantedPerformanceCounters())
                {
                    // Add thread count for specific tenant (e.g. if this is a multi-tenant deployment)                    
                    this.activeThreadsCounterForTenant = PerformanceCounters.CreateCounter(PerformanceCounterString.TerminalServices, PerformanceCounterString.ActiveSessions, this.threadPoolName + PerformanceCounters.GetTenantSpecificPerformanceCounterInstance(this.TenantCode, this.environmentName, this.isMultiTenant, true));
                }
            }
        }

        /// <summary>
        /// Increments performance counter for this thread type and by tenant
        /// </summary>
        private void IncrementPerfCounter()
        {
            if (this.activeThreadsCounter != null)
            {
                this.activeThreadsCounter.Increment();

                if (PerformanceCounterUtility.DoMultiTenantedPerformanceCounters())
                {
                    // The tenant counter is created under the same check in
                    // InitializePerfCounters. This relies on that check returning the same value
                    // between creation and use.
                    this.activeThreadsCounterForTenant.Increment();
                }
            }
        }

        /// <summary>
        /// Decrements performance counter for this thread type and by tenant
        /// </summary>
        private void DecrementPerfCounter()
        {
            if (this.activeThreadsCounter != null)
            {
                this.activeThreadsCounter.Decrement();

                if (PerformanceCounterUtility.DoMultiTenantedPerformanceCounters())
                {
                    this.activeThreadsCounterForTenant.Decrement();
                }
            }
        }

        /// <summary>
        /// Makes this thread available to execute again
        /// </summary>
        private void MakeThreadAvailable()
        {
            try
            {
                // The activated event is reset before the available event is set. In the other
                // order, the pool could activate the thread in between, and the reset would
                // discard that activation.
                this.ThreadActivated.Reset();
                this.threadAvailable.Set();
            }
            catch (ObjectDisposedException)
            {
                // An ObjectDisposedException is thrown if the thread is shutdown and the 
                // threadAvailable event is disposed of.  Ignore this exception to prevent the
                // entire CriticalSectionThread from stopping and allow it to gracefully terminate 
                if (!this.Cancel)
                {
                    throw;
                }
            }
        }
    }
}
