namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ProcessPools
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using Galtarix.Server.Scheduler.Interface;
    using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
    using Galtarix.CEBPM.CPUServer.Core.Execution;
    using Galtarix.CEBPM.CPUServer.Core.OnlineLearning;
    using Galtarix.CEBPM.CPUServer.Core.Projects;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
    using Galtarix.CEBPM.DataLayer.Common.Diagnostics;

    using CPUUtils = Galtarix.CEBPM.CPUServer.Common.Utilities;

    using Galtarix.CEBPM.CPUServer.Core.Model;
    using Galtarix.CEBPM.CPUServer.Common;
    using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;

    /// <summary>
    /// Represents a pool of transformation processes
    /// responsible for
    /// - creating new processes
    /// - getting free processes from pool
    /// - monitoring idle and low memory conditions
    /// - closing idle processes
    /// - closing zombie processes
    /// </summary>
    public class TransformationProcessPool : ProcessPoolBase<IExtractionProcess>
    {
        private const string CleanupZombiesActionName = "Clean up zombie extraction processes";
        private const string CheckLowMemoryIdleProcessesActionName = "Check for low memory or idle extraction processes";

        private static readonly Logger Logger = Logger.GetAssemblyLogger<TransformationProcessPool>();

        /// <summary>
        /// Process ids seen on one cleanup pass that the pool does not host. A process is killed
        /// only if it is still unhosted on the next pass, so one that is briefly unlisted while it
        /// starts or quits survives one interval.
        /// </summary>
        private HashSet<int> _possibleZombies = new HashSet<int>();

        /// <summary>
        /// Initializes a new instance of the <see cref="TransformationProcessPool"/> class.
        /// </summary>
        /// <param name="maxProcessNumber"><see cref="ProcessPoolBase{T}.ProcessPoolBase"/></param>
        /// <param name="resourcesCleanupIntervalMin">The resources cleanup interval in minutes.</param>
        /// <param name="synchronousOnlyProcessing">Whether only synchronous background processing is occurring, and therefore low memory level may differ</param>
        /// <param name="isOnPremise">true if the system is running on premise, false otherwise</param>
        public TransformationProcessPool(int maxProcessNumber, int resourcesCleanupIntervalMin, bool synchronousOnlyProcessing = false, bool isOnPremise = false)
            : base(maxProcessNumber)
        {
            // The default threshold is 10% when only synchronous processing runs and 20%
            // otherwise. A config entry overrides either default.
            MinimalAvailableMemoryPercent = CPUUtils.GetConfigItem("MinimumFreeMemoryPercentageToCloseProcesses", synchronousOnlyProcessing ? 10 : 20);
            MaximumProcessIdleTimeMinutes = CPUUtils.GetConfigItem("ExtractionProcessIdleTimeOutMinutes", 10);

            // A cleanup interval of 0 turns off the zombie sweep. The low memory and idle check is
            // scheduled every minute regardless.
            if (resourcesCleanupIntervalMin != 0)
            {
                Singleton<TimedTasksDispatcher>.Instance.ScheduleAction(
                    CleanupZombiesActionName,
                    CleanupZombieExtractionProcesses,
                    TimeSpan.FromMinutes(resourcesCleanupIntervalMin));
            }

            Singleton<TimedTasksDispatcher>.Instance.ScheduleAction(
                CheckLowMemoryIdleProcessesActionName,
                CheckLowMemoryOrTimedOutProcesses,
                TimeSpan.FromMinutes(1));

            // Update Extraction Engine configuration file for compatibility with SMC licensing in OnPremise
            if (isOnPremise)
            {
                UpdateEpConfigFile();
            }
        }

        /// <summary>
        /// Gets or sets the minimal percent of free physical memory.
        /// Below this level idle processes are closed.
        /// </summary>
        public int MinimalAvailableMemoryPercent { get; set; }

        /// <summary>
        /// Gets or sets maximum working time of idle process(in minutes).
        /// </summary>
        public int MaximumProcessIdleTimeMinutes { get; set; }

        /// <summary>
        /// Gets ready for use process.
        /// </summary>
        /// <param name="transProject">Project used when new process is created.</param>
        /// <param name="tenant">The tenant used when new process is created.</param>
        /// <param name="dksbData">Dynamic specific knowledgebase used when new process is created.</param>
        /// <param name="singleUseProcess">if set to <c>true</c> a new process is forced and marked for disposal after use.</param>
        /// <returns></returns>
        public ServiceProcess<IExtractionProcess> GetProcess(TransformationProjectData transProject, TenantInformation tenant, DynamicSpecificKnowledgebaseData dksbData, bool singleUseProcess = false)
        {
            // The upgradeable read lock lets the scan run before the write lock is taken for
            // creation. Only one thread can hold upgradeable mode at a time, so two callers cannot
            // both find the same idle process.
            ProcessListLock.EnterUpgradeableReadLock();
            try
            {
                // A single-use process must always be new, so the reuse scan is skipped.
                if (!singleUseProcess)
                {
                    foreach (var process in HostingProcesses)
                    {
                        var transProc = (TransformationProcess)process;
                        // Reuse needs an idle, non-trash process with an equal project (or both
                        // without one) and the same tenant. The process and the request must also
                        // agree on whether a DKSB is present: both null or both non-null.
                        if (!transProc.IsBusy && !transProc.IsTrash && (transProc.TransformationProject == null ? transProject == null : transProc.TransformationProject.Equals(transProject)) && IsProcessBelongsToTenant(transProc, tenant)
                            && ((dksbData == null) == (transProc.DynamicSpecificKnowledgebaseData == null)))
                        {
                            // The previous check guarantees that a null process DKSB here means
                            // the requested DKSB is null too, so only the non-null case needs
                            // Equals.
                            if (transProc.DynamicSpecificKnowledgebaseData == null ||
                                transProc.DynamicSpecificKnowledgebaseData.Equals(dksbData))
                            {
                                // The lock is taken while the upgradeable lock is still held, so
                                // no other caller can pick this process before it is marked busy.
                                transProc.Lock();
                                Logger.LogInfo(
                                    "Extraction Process Pool Manager: found idle extraction process ({0}) with required project({1}), dksb({2}) and Tenant({3})", 
                                    transProc.UnderlyingProcessId,
                                    transProject == null ? string.Empty : transProject.Identity.ToString(),
                                    dksbData == null ? string.Empty : dksbData.Identity.ToString(),
                                    tenant);
                                return transProc;
                            }
                        }
                    }
                }

                // ReaderWriterLocker upgrades from the held upgradeable lock. Disposing it
                // releases only the write lock, and the finally block releases the upgradeable
                // lock.
                using (var writeLock = new ReaderWriterLocker(ProcessListLock))
                {
                    writeLock.EnterWriteLock();

                    // if process is single use(online learning) new process should be forced.
                    if (singleUseProcess)
                    {
                        Logger.LogVerbose("Forcing creation of new extraction process for online learning...");
                    }

                    // Nothing here checks the process count or memory. An over-full pool is
                    // trimmed afterwards by the queued check.
                    var result = CreateAndAddNewProcess(transProject, dksbData, tenant);
                    Logger.LogInfo(
                        "Extraction Process Pool Manager: new extraction process has been created ({0}). Tenant: {1}",
                        result.UnderlyingProcessId,
                        tenant);

                    // The check runs on the thread pool because it needs the list lock, which this
                    // thread holds. It can only proceed after this method returns.
                    QueueCheckLowMemoryOrTimedOutProcesses();

                    // Marking the process as trash lets the memory check close it once it is no
                    // longer busy, so it is never handed out by the reuse scan.
                    if (singleUseProcess)
                    {
                        ((TransformationProcess)result).IsTrash = true;
                    }

                    return result;
                }
            }
            finally
            {
                ProcessListLock.ExitUpgradeableReadLock();
            }
        }

        /// <summary>
        /// Preloads the project in (<paramref name="count" />) processes.
        /// </summary>
        /// <remarks>
        /// If <paramref name="count" /> is 0, Pool's <see cref="TargetProcessNumber" /> will be used.
        /// <br />This method waits until loading is complete.
        /// </remarks>
        /// <param name="transProject">The project to load.</param>
        /// <param name="dskbData">Dynamic specific knowledgebase.</param>
        /// <param name="tenant">The tenant.</param>
        /// <param name="count">Number of processes to load.</param>
        public void PreloadProject(TransformationProjectData transProject, DynamicSpecificKnowledgebaseData dskbData, TenantInformation tenant, int count = 0)
        {
            // One open-batch task is shared by every process loaded in this call.
            var task = new SchedulerTask();
            task.InitForOpenBatch(null, transProject.ProjectFile, "DefaultTAConfigSet", 1, null);

            ProcessListLock.EnterUpgradeableReadLock();
            try
            {
                using (var writeLock = new ReaderWriterLocker(ProcessListLock))
                {
                    writeLock.EnterWriteLock();

                    // A count of 0 or less falls back to TargetProcessNumber.
                    var countToLoad = count > 0 ? count : this.TargetProcessNumber;

                    for (int i = 0; i < countToLoad; i++)
                    {
                        var process = CreateAndAddNewProcess(transProject, dskbData, tenant);
                        var transProcess = process as TransformationProcess;
                        if (transProcess != null)
                        {
                            // Only TransformationProcess instances load the project. Any other
                            // process type is added to the pool unloaded.
                            transProcess.LoadProject(task);
                        }

                        // we don't want the process to raise the 'unlocked' event since the
                        // state is irrelevant - we have just created it and are using it
                        process.IsBusy = false;
                    }
                }
            }
            finally
            {
                ProcessListLock.ExitUpgradeableReadLock();
            }
        }

        /// <summary>
        /// Checks if the system has enough memory to run new process.
        /// </summary>
        /// <returns>Returns true if system has enough memory, otherwise false.</returns>
        protected virtual bool IsMemoryAvailableToRunNewProcess()
        {
            var availableMem = SystemInformation.PhysicalAvailableMemoryInMb;
            var totalMem = SystemInformation.TotalMemoryInMb;
            // Free memory is available divided by one percent of total. For example, 1,600 MB free
            // out of 16,000 MB gives 1600 / 160 = 10%. A total of 0 would throw
            // DivideByZeroException.
            var percentFreeMemory =  (decimal)availableMem / ((decimal)totalMem / 100);

            // At exactly the threshold nothing is logged, yet the return value is still false,
            // because the comparison below is strict.
            if (percentFreeMemory < MinimalAvailableMemoryPercent)
            {
                Logger.LogInfo(String.Format(CultureInfo.InvariantCulture, "Low memory: Physical available {0}Mb, Total {1}Mb - {2}% free", availableMem, totalMem, (int)percentFreeMemory));
            }

            return percentFreeMemory > MinimalAvailableMemoryPercent;
        }

        /// <summary>
        /// Creates the new process.
        /// </summary>
        /// <param name="transProject">The trans project.</param>
        /// <param name="dksbData">The DKSB data.</param>
        /// <param name="tenant">The tenant information</param>
        /// <returns>Returns created process.</returns>
        protected virtual ServiceProcess<IExtractionProcess> CreateNewProcess(TransformationProjectData transProject, DynamicSpecificKnowledgebaseData dksbData, TenantInformation tenant)
        {
            var process = new TransformationProcess(transProject, dksbData, tenant);
            process.CreateNewProcessAndConnect();

            // Unlocking a process raises SlotAppeared, so waiters learn that a process has become
            // idle.
            process.ProcessUnlocked += this.RaiseSlotAppeared;
            process.ProcessDestroyed += this.ProcessDestroyed;

            return process;
        }

        /// <inheritdoc />
        protected override void QuitAllProcesses()
        {
            Logger.LogInfo("Force stop of all extraction processes...");
            List<ServiceProcess<IExtractionProcess>> processes;
            ProcessListLock.EnterReadLock();
            try
            {
                processes = HostingProcesses.ToList();
            }
            finally
            {
                ProcessListLock.ExitReadLock();
            }

            foreach (var process in processes)
            {
                // Quits run on the thread pool, so the caller does not wait for each process to
                // exit.
                AsyncQuitProcess(process);
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // Both scheduled actions are removed before the base dispose, so neither timer can
            // fire against a disposed pool.
            if (!Disposed)
            {
                if (disposing)
                {
                    Singleton<TimedTasksDispatcher>.Instance.UnscheduleAction(CleanupZombiesActionName);
                    Singleton<TimedTasksDispatcher>.Instance.UnscheduleAction(CheckLowMemoryIdleProcessesActionName);
                }

                base.Dispose(disposing);
            }
        }

        private static bool IsProcessBelongsToTenant(ServiceProcess<IExtractionProcess> process, TenantInformation tenant)
        {
            var transformationProcess = process as TransformationProcess;
            // Tenants are compared with ==, so equality follows whatever operator
            // TenantInformation defines. A non-TransformationProcess never matches any tenant.
            return transformationProcess != null && transformationProcess.TenantInfo == tenant;
        }

        /// <summary>
        /// Creates new process and adds it to the list of HostingProcesses.
        /// </summary>
        /// <param name="transProject">The transform project.</param>
        /// <param name="dksbData">The DKSB data.</param>
        /// <param name="tenant">The tenant.</param>
        /// <returns>Returns created process.</returns>
        private ServiceProcess<IExtractionProcess> CreateAndAddNewProcess(TransformationProjectData transProject, DynamicSpecificKnowledgebaseData dksbData, TenantInformation tenant)
        {
            using (Logger.StartNewActivity("Creating new extraction process..."))
            {
                // A process that fails to create throws before it is added, so the list never
                // holds a failed process.
                var result = CreateNewProcess(transProject, dksbData, tenant);
                HostingProcesses.Add(result);
                return result;
            }
        }

        /// <summary>
        /// Queues the checking of low memory and idle extraction processes.
        /// </summary>
        private void QueueCheckLowMemoryOrTimedOutProcesses()
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    // Exceptions are swallowed so that a failing check cannot crash a thread pool
                    // thread.
                    CheckLowMemoryOrTimedOutProcesses();
                }
                catch (Exception e)
                {
                    Logger.LogVerbose("Error while checking for low memory or timed out extraction processes: {0}", e.Message);
                }
            });
        }

        /// <summary>
        /// Checks for low memory or idle processes.
        /// If low memory or idle process is detected, idle process will be closed.
        /// </summary>
        private void CheckLowMemoryOrTimedOutProcesses()
        {
            ProcessListLock.EnterUpgradeableReadLock();
            try
            {
                if (HostingProcesses.Count == 0)
                {
                    //nothing to do
                    return;
                }

                // Idle trash processes are closed first, without any memory or timeout test.
                var idleProcess = HostingProcesses.FirstOrDefault(p => !p.IsBusy && ((TransformationProcess) p).IsTrash);
                var trashProcessFound = idleProcess != null;
                if (!trashProcessFound)
                {
                    bool memIsAvailable = IsMemoryAvailableToRunNewProcess();
                    bool timeOutIsEnabled = MaximumProcessIdleTimeMinutes > 0;
                    // When memory is fine and the idle timeout is off (0 or less), there is
                    // nothing to close.
                    if (memIsAvailable && !timeOutIsEnabled)
                    {
                        return;
                    }

                    // The least recently used idle process is chosen. Preloaded processes are
                    // excluded here, so the preload re-queue below runs only for a trash process
                    // that was also preloaded.
                    idleProcess =
                        HostingProcesses.Where(p => !p.IsBusy && !((TransformationProcess) p).IsPreloaded)
                            .LowestOrDefault(p => p.LastTimeUsed);

                    // no idle process available
                    if (idleProcess == null)
                    {
                        if (!memIsAvailable)
                        {
                            Logger.LogWarning("Extraction Process Pool Manager: Computer memory critically low for proper operation.");
                        }

                        return;
                    }

                    // enough memory and idle timeOut isn't reached
                    if (memIsAvailable && DateTime.Now - idleProcess.LastTimeUsed <= TimeSpan.FromMinutes(MaximumProcessIdleTimeMinutes))
                    {
                        return;
                    }
                }

                using (var writeLock = new ReaderWriterLocker(ProcessListLock))
                {
                    writeLock.EnterWriteLock();
                    Logger.LogInfo("Extraction Process Pool Manager: closing idle process ({0})", idleProcess.UnderlyingProcessId);
                    var transProcess = idleProcess as TransformationProcess;
                    // Closing a preloaded process queues a replacement, so the preloaded count for
                    // that project is kept.
                    if (transProcess != null && transProcess.IsPreloaded)
                    {
                        QueueCreationOfPreloadedProcess(transProcess.TransformationProject, transProcess.DynamicSpecificKnowledgebaseData, transProcess.TenantInfo);
                    }

                    AsyncQuitProcess(idleProcess);

                    // The process is removed immediately, even though its quit is still in
                    // progress on another thread.
                    HostingProcesses.Remove(idleProcess);

                    if (trashProcessFound)
                    {
                        // Only one process is closed per call, so the check is queued again to
                        // drain any further trash processes one at a time.
                        QueueCheckLowMemoryOrTimedOutProcesses();
                    }
                }
            }
            finally
            {
                ProcessListLock.ExitUpgradeableReadLock();
            }
        }

        /// <summary>
        /// Quits all idle processes.
        /// </summary>    
        public void QuitAllIdleProcesses()
        {
            using (Logger.StartNewActivity("QuitAllIdleProcesses shutting down extraction processes"))
            {
                ProcessListLock.EnterUpgradeableReadLock();
                try
                {
                    // Stopping is set even when no process is idle, because the early return below
                    // skips only the closing step.
                    ServiceProcess<IExtractionProcess>.Stopping = true;
                    // do not take lock if there are no idle processes
                    if (!HostingProcesses.Any(proc => !proc.IsBusy))
                    {
                        return;
                    }

                    using (var writeLock = new ReaderWriterLocker(ProcessListLock))
                    {
                        writeLock.EnterWriteLock();
                        // The loop walks backwards so that removing an element does not shift
                        // indices the loop has yet to visit.
                        for (int i = HostingProcesses.Count - 1; i >= 0; i--)
                        {
                            var idleProcess = HostingProcesses[i];
                            if (!idleProcess.IsBusy)
                            {
                                Logger.LogInfo("Extraction Process Pool Manager: closing idle process({0})", idleProcess.UnderlyingProcessId);
                                AsyncQuitProcess(idleProcess);

                                HostingProcesses.Remove(idleProcess);
                            }
                        }
                    }
                }
                finally
                {
                    ProcessListLock.ExitUpgradeableReadLock();
                }
            }
        }

        private static void AsyncQuitProcess(ServiceProcess<IExtractionProcess> idleProcess)
        {
            // Quit failures are only logged. The process may stay alive until the zombie sweep
            // kills it.
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    ((TransformationProcess)idleProcess).QuitProcess();
                }
                catch (Exception e)
                {
                    Logger.LogVerbose("Error while closing extraction process (Id = {0}): {1}", idleProcess.UnderlyingProcessId, e.Message);
                }
            });
        }

        private void QueueCreationOfPreloadedProcess(TransformationProjectData transformationProject, DynamicSpecificKnowledgebaseData dynamicSpecificKnowledgebaseData, TenantInformation tenantInfo)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    // Preloading takes the list write lock, so it runs on the thread pool. The
                    // caller holds that lock, and a direct call would block.
                    PreloadProject(transformationProject, dynamicSpecificKnowledgebaseData, tenantInfo, 1);
                }
                catch (Exception e)
                {
                    Logger.LogVerbose("Error while creating preload extraction process: {0}", e.Message);
                }
            });
        }

        /// <summary>
        /// Closes zombie extraction processes.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This method must ignore exceptions")]
        private void CleanupZombieExtractionProcesses()
        {
            HashSet<int> existentExtractionProcessIds;
            Process[] runningExtractionProcesses;

            ProcessListLock.EnterUpgradeableReadLock();
            try
            {
                existentExtractionProcessIds = new HashSet<int>(HostingProcesses.Select(ep => ep.UnderlyingProcessId));
                // Processes are matched by executable name only. Any process with that name that
                // this pool does not host counts as unhosted.
                runningExtractionProcesses = Process.GetProcessesByName(TransformationProcess.ExtractionProcessName);
            }
            catch (Exception exception)
            {
                // On failure the candidate set is kept unchanged, so candidates carry over to the
                // next pass.
                Logger.LogWarning("CleanupZombieExtractionProcesses got an exception, skipping.\n" + exception);
                return;
            }
            finally
            {
                ProcessListLock.ExitUpgradeableReadLock();
            }

            var newPossibleZombies = new HashSet<int>();
            foreach (var extractionProc in runningExtractionProcesses)
            {
                // comparing current running extraction processes with hosted
                if (!existentExtractionProcessIds.Contains(extractionProc.Id))
                {
                    if (!_possibleZombies.Contains(extractionProc.Id))
                    {
                        // if this is the first time we see this process id then we add it to possible zombies
                        // and if it's still alive when next pass occurs we'll consider it as a zombie
                        newPossibleZombies.Add(extractionProc.Id);
                    }
                    else
                    {
                        Logger.LogWarning("Found zombie extraction process with ID = {0}. Killing it", extractionProc.Id);
                        try
                        {
                            extractionProc.Kill();
                        }
                        catch (Exception e)
                        {
                            Logger.LogWarning("Failed to kill zombie extraction process with ID = {0}:\n{1}", extractionProc.Id, e);
                        }
                    }
                }
            }

            // Ids that are not unhosted on this pass are dropped. A killed id does not stay in the
            // set either.
            _possibleZombies = newPossibleZombies;

            foreach (var extractionProc in runningExtractionProcesses)
            {
                extractionProc.Dispose();
            }
        }

        /// <summary>
        /// Updates the extraction process configuration file.
        /// </summary>
        private static void UpdateEpConfigFile()
        {
            string epConfigFile;
            using (Logger.StartNewActivity("Check and update extraction process config file."))
            {
                try
                {
                    // The config file sits next to the extraction executable, named as the exe
                    // path plus ".config".
                    epConfigFile = TransformationProcess.ExtractionProcessExePath + ".config";
                }
                catch (Exception ex)
                {
                    Logger.LogWarning("Error getting the path to the extraction process config file: {0}", ex.Message);
                    return;
                }

                try
                {
                    // Set non-server garbage collection for Extraction engine to reduce RAM consumption
                    Logger.LogInfo("Updating the extraction process config file for smc licensing: {0}", epConfigFile);
                    // The server host's config is copied wholesale. Only the exact text gcServer
                    // enabled="true" is switched to false, and the copy overwrites any existing
                    // extraction config.
                    var serverConfigFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Galtarix.CEBPM.CPUServer.ServiceHost.exe.config");
                    var currentConfig = File.ReadAllText(serverConfigFile);
                    var nonServerConfig = currentConfig.Replace("gcServer enabled=\"true\"", "gcServer enabled=\"false\"");
                    File.WriteAllText(epConfigFile, nonServerConfig);
                }
                catch (Exception ex)
                {
                    Logger.LogWarning("Error updating the extraction process config file for smc licensing: {0}", ex.Message);
                }
            }
        }
    }
}
