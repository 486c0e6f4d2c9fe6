namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ProcessPools
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Threading;
    using DalsaTix.Common.Configuration;
    using Galtarix.CEBPM.CPUServer.Common;
    using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
    using ActivityScope = Galtarix.CEBPM.DataLayer.Common.Diagnostics.ActivityScope;

    /// <summary>
    /// Base class for all hosted services.
    /// </summary>
    /// <typeparam name="T1">The type of the service.</typeparam>
    public abstract class ServiceProcess<T1> : IServiceProcess
        where T1 : class
    {
        /// <summary>
        /// Default trying count.
        /// </summary>
        private const int RetryCount = 3;

        #region Private fields

        /// <summary>
        /// The logger is static, so there is one per closed generic type and all instances of that
        /// type share it.
        /// </summary>
        private static readonly Logger Logger = Logger.GetAssemblyLogger<ServiceProcess<T1>>();
        private readonly object _lock = new object();

        #endregion Private fields

        #region Constructors

        /// <summary>
        /// Initializes an instance of the 'ServiceProcess' class.
        /// </summary>
        protected ServiceProcess()
        {
            // A new instance starts out busy, so the pool does not hand it out before Unlock is
            // called.
            IsBusy = true;
            LastTimeUsed = DateTime.Now;
        }
        #endregion Constructors

        #region Events

        /// <summary>
        /// Occurs after process is unlocked.
        /// </summary>
        public event EventHandler ProcessUnlocked;

        /// <summary>
        /// Occurs after process is destroyed.
        /// </summary>
        public event EventHandler ProcessDestroyed;

        #endregion Events

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this object is busy.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this object is busy; otherwise, <c>false</c>.
        /// </value>
        public bool IsBusy { get; internal set; }

        /// <summary>
        /// Gets the last time used.
        /// </summary>
        /// <value>
        /// The last time used.
        /// </value>
        public DateTime LastTimeUsed { get; protected set; }

        /// <summary>
        /// Gets the underlying process id.
        /// </summary>
        /// <value>The underlying process id.</value>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is really only for unit tests")]
        public int UnderlyingProcessId
        {
            get
            {
                try
                {
                    // Reading the process id can throw once the process has exited; any failure
                    // gives 0, and log messages show 0 in that case.
                    if (Process != null && Process.IsConnected)
                    {
                        return Process.WindowsProcess.Id;
                    }
                }
                catch (Exception)
                {
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the service processes are shutting down.
        /// </summary>
        /// <value>
        ///   <c>true</c> if stopping; otherwise, <c>false</c>.
        /// </value>
        public static bool Stopping { get; set; }

        /// <summary>
        /// Gets or sets the process.
        /// </summary>
        /// <value>The process.</value>
        protected ProcessInformation<T1> Process { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Locks this instance.
        /// </summary>
        public void Lock()
        {
            // Lock and Unlock share one lock, so the busy flag and the last-used time change
            // together.
            lock (_lock)
            {
                IsBusy = true;
                LastTimeUsed = DateTime.Now;
            }
        }

        /// <summary>
        /// Unlocks this instance.
        /// </summary>
        public void Unlock()
        {
            lock (_lock)
            {
                LastTimeUsed = DateTime.Now;
                IsBusy = false;

                // The event is raised while the lock is still held, so handlers run before another
                // Lock or Unlock can go ahead.
                if (ProcessUnlocked != null)
                {
                    ProcessUnlocked(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Starts the new process and perform connection to it.
        /// </summary>
        public void CreateNewProcessAndConnect()
        {
            try
            {
                // The handle is created before the process starts, so a signal sent early by the
                // child is not missed; it is disposed once connecting is over.
                ProcessInformation<T1> procInfo = CreateProcessInformation();

                using (EventWaitHandle processInitializedEvent = CreateServiceInitializationMutex(procInfo.ConnectionStatusMutex))
                {
                    // 1. Start the process
                    procInfo.WindowsProcess = StartWindowsProcess(procInfo);

                    // 2. Connect to it
                    procInfo.ServiceInterface = ConnectToProcessService(procInfo, processInitializedEvent);
                }

                // Process is set only after a full start and connect, so a failed attempt leaves
                // the old value as it was.
                Process = procInfo;
            }
            catch
            {
                // Listeners hear of every failure before the exception goes on to the caller.
                RaiseProcessDestroyed();
                throw;
            }
        }

        /// <summary>
        /// Connects to process.
        /// </summary>
        /// <param name="procInfo">Desired service to connect to.</param>
        /// <param name="processInitializedEvent">The process initialized event.</param>
        /// <returns>Channel for service communication.</returns>
        protected virtual T1 ConnectToProcessService(ProcessInformation<T1> procInfo, EventWaitHandle processInitializedEvent)
        {
            if (procInfo.WindowsProcess == null)
            {
                throw new InvalidOperationException("Process must be created");
            }

            using (ActivityScope activity = Logger.StartNewActivity("Connecting to process service"))
            {
                Logger.LogVerbose("Initialization mutex name: {0}", procInfo.ConnectionStatusMutex);
                Logger.LogInfo("Process is run (id={0}). Waiting for its WCF service initialization...", procInfo.WindowsProcess.Id);

                // The child process signals this handle once its WCF host is ready; if no signal
                // comes within 300 seconds, starting counts as failed.
                if (!processInitializedEvent.WaitOne(TimeSpan.FromSeconds(300)))
                {
                    int processId = procInfo.WindowsProcess.Id;
                    string waitingTimeExpiredMessage = string.Format(
                        CultureInfo.InvariantCulture,
                        "Failed to start service hosting process ({0}). The process exited on start (or crashed).",
                        processId);

                    try
                    {
                        // WaitForExit(0) checks without waiting whether the child has already
                        // exited, to tell a crash from a hang.
                        if (procInfo.WindowsProcess.WaitForExit(0))
                        {
                            throw new CPUServerException(waitingTimeExpiredMessage);
                        }
                    }
                    catch
                    {
                        // WaitForExit may throw.
                        procInfo.WindowsProcess.Dispose();
                        throw new CPUServerException(waitingTimeExpiredMessage);
                    }

                    // A child that is still running but never signalled is killed, so it does not
                    // linger.
                    KillProcess(procInfo.WindowsProcess);
                    procInfo.WindowsProcess = null;

                    throw new CPUServerException(string.Format(
                       CultureInfo.InvariantCulture,
                       "Failed to start service hosting process ({0}). Initialization waiting time is exceeded.",
                       processId));
                }

                // 2. Connect to it.
                try
                {
                    // A failed or null channel kills the child process so no unconnected process
                    // is left behind.
                    T1 serviceChannel = CreateServiceChannelAndInitialize(procInfo);

                    if (serviceChannel == null)
                    {
                        throw new CPUServerException(string.Format(
                            CultureInfo.InvariantCulture,
                            "Error initializing process ({0})",
                            procInfo.WindowsProcess.Id));
                    }

                    Logger.LogInfo("Connected to service. Pipename: {0}", procInfo.ConnectionPipeUrl);
                    return serviceChannel;
                }
                catch (Exception)
                {
                    KillProcess(procInfo.WindowsProcess);
                    procInfo.WindowsProcess = null;
                    throw;
                }
            }
        }

        /// <summary>
        /// Runs the task execution in proper way.
        /// </summary>
        /// <typeparam name="T">The Type parameter of function that should be executed.</typeparam>
        /// <param name="serviceCall">The service call.</param>
        /// <returns>The result of the service call.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Handle all exception in single manner")]
        [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = "Retrow of not the current exception")]
        protected T RunTaskExecution<T>(Func<T> serviceCall)
        {
            // Process must not be null here; a null one throws NullReferenceException before this
            // check can work.
            if (!Process.IsConnected)
            {
                throw new InvalidOperationException("The process you're trying to use is destroyed");
            }

            for (int i = 0; i < RetryCount; i++)
            {
                // Get the process id, just in case of problem - otherwise we get it zero.
                int idx = UnderlyingProcessId;

                try
                {
                    return serviceCall();
                }
                catch (Exception ex)
                {
                    if (Stopping)
                    {
                        // During shutdown no restart is tried; the error is turned into a shutdown
                        // exception.
                        throw new CPUServerException("Process killed due to service shutdown");
                    }
                    else if (IsExceptionIsServiceFatal(ex))
                    {
                        Logger.LogWarning("Failed to process task. This is {0}/{1} attempt to run execution. Process Id: {2}. Error: {3}", i + 1, RetryCount, idx, ex.Message);

                        // Since WCF requires to access to local process, we are going to dig it in bad
                        // way here, to measure process ID and kill service process that we actually lost connection to,
                        // in bid to create a new one and connect to it then.
                        AsyncWaitProcessCloseOrKill(Process.WindowsProcess);

                        // Start a new process, no way somebody's going to use the funcky old one again.
                        try
                        {
                            CreateNewProcessAndConnect();
                            Logger.LogInfo("After the fail, new process is run and connected");
                        }
                        catch (Exception exception)
                        {
                            Logger.LogError("Failed to re-run process: {0}", exception.ToString());
                            // If the restart fails, the connection fields are cleared and
                            // listeners told, then the first task error is thrown again.
                            Process.ServiceInterface = null;
                            Process.WindowsProcess = null;
                            RaiseProcessDestroyed();

                            throw ex;
                        }

                        // After a good restart the call is tried again; on the third failure the
                        // latest error goes to the caller.
                        if (i + 1 == RetryCount)
                        {
                            Logger.LogError("All attempts failed. Rethrow the error");
                            throw;
                        }
                    }
                    else
                    {
                        // Errors that are not fatal are thrown at once, with no restart.
                        throw;
                    }
                }
            }

            // Every path through the loop returns or throws, so this line is only there for the
            // compiler.
            return default(T);
        }

        /// <summary>
        /// Starts the process and check for it.
        /// </summary>
        /// <param name="procInfo">Process description.</param>
        /// <returns>Created process.</returns>
        protected virtual Process StartWindowsProcess(ProcessInformation<T1> procInfo)
        {
            // EnableRaisingEvents lets the Exited event of the process be raised.
            Process process = new Process
            {
                StartInfo = { FileName = procInfo.ProcessFullPath, Arguments = procInfo.CommandLineArguments },
                EnableRaisingEvents = true
            };

            process.Start();

            Logger.LogInfo("Process is started. Id = {0}", process.Id);
            return process;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Needs to be caught all and ignore.")]
        protected virtual void AsyncWaitProcessCloseOrKill(Process processToQuit)
        {
            if (processToQuit != null)
            {
                // The wait runs on a thread pool thread, so the caller goes on at once; errors are
                // only logged.
                ThreadPool.QueueUserWorkItem(
                    (_) =>
                    {
                        try
                        {
                            if (!processToQuit.WaitForExit(3000))
                            {
                                Logger.LogVerbose("Quit Process (Id = {0}) still alive after 3 seconds, killing it", processToQuit.Id);
                                KillProcess(processToQuit);
                            }
                        }
                        catch (Exception e)
                        {
                            Logger.LogWarning("Error while closing underlying process (Id = {0}): {1}", processToQuit.Id, e.Message);
                        }
                        finally
                        {
                            processToQuit.Dispose();
                        }
                    });
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "I believe this is fine here")]
        protected void RaiseProcessDestroyed()
        {
            if (ProcessDestroyed != null)
            {
                ProcessDestroyed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Creates the service initialization mutex.
        /// </summary>
        /// <param name="mutexName">Name of the mutex.</param>
        /// <returns>Event wait handle.</returns>
        protected virtual EventWaitHandle CreateServiceInitializationMutex(string mutexName)
        {
            // How the handle is made depends on whether the deployment is multitenant.
            return Utilities.CreateSynchronizationMutex(mutexName, ApplicationSettings.IsMultitenantDeployment);
        }

        /// <summary>
        /// Creates the process information for the process to be started.
        /// </summary>
        /// <returns>Structure with information about process to be created.</returns>
        protected abstract ProcessInformation<T1> CreateProcessInformation();

        /// <summary>
        /// Detects if the exception is really fatal to the service, e.g. whether the service shold be restarted.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <returns>True if service needds to be killed and started from scratch.</returns>
        protected abstract bool IsExceptionIsServiceFatal(Exception exception);

        /// <summary>
        /// Creates the service channel to be connected to established process and initializes it.
        /// </summary>
        /// <param name="procInfo">Already initialized process information.</param>
        /// <returns>Channel for service communication.</returns>
        protected abstract T1 CreateServiceChannelAndInitialize(ProcessInformation<T1> procInfo);

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Needs to be caught all and ignore.")]
        private static void KillProcess(Process process)
        {
            if (process != null)
            {
                try
                {
                    // Kill fails if the process has already exited; that case and any other error
                    // are ignored.
                    process.Kill();
                }
                catch (Exception)
                {
                }
                finally
                {
                    process.Dispose();
                }
            }
        }
        #endregion Methods
    }
}
