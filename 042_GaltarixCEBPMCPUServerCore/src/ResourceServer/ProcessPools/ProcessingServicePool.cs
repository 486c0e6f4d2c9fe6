/*
 * Hands out processing service processes from a capped pool, tagging each with a numbered slot Id.
 * The Process getter reuses an idle process, or starts a new one when every hosted process is busy
 * and the target count allows it. All changes to HostingProcesses happen under ProcessListLock: an
 * upgradeable read lock for the checks, then a write lock for the change. Slot Ids are taken from
 * _availableSlotIds when a process is created and put back when it quits as idle, is destroyed, or
 * fails to start.
 */
namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ProcessPools
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Galtarix.CEBPM.CPUServer.Common;
    using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
    using Galtarix.CEBPM.ProcessingService.Interfaces;

    using CPUUtils = Galtarix.CEBPM.CPUServer.Common.Utilities;

    using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
    using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;

    public class ProcessingServicePool : ProcessPoolBase<ICSPPService>
    {
        private readonly Logger _logger = Logger.GetAssemblyLogger<ProcessingServicePool>();

        /*
         * Slot Ids free for new processes; a slot Id is returned
         * when its process is closed or destroyed.
         */
        private readonly Queue<int> _availableSlotIds;

        private readonly string _processPath;

        public ProcessingServicePool(int maxProcessNumber, string processPath) : base(maxProcessNumber)
        {
            // Starts with Ids 1 through maxProcessNumber, so at most maxProcessNumber slots can be
            // handed out at once; for example, 3 gives 1, 2, 3.
            _availableSlotIds = new Queue<int>(Enumerable.Range(1, maxProcessNumber));
            _processPath = processPath;
        }

        public ServiceProcess<ICSPPService> Process 
        { 
            get 
            {
                // Only one thread can hold the upgradeable lock at a time, so the busy count and
                // the creation below cannot interleave with another caller's.
                ProcessListLock.EnterUpgradeableReadLock();
                try 
                {
                    // New processes are only started when none is idle. For example, with a target
                    // of 4 and two hosted processes of which one is busy, the idle one is reused.
                    // With both busy, a third is created. With four busy, the else branch finds no
                    // idle process and throws. An empty list gives 0 == 0 and creates one if the
                    // target is above zero.
                    if (HostingProcesses.Count == 
                        HostingProcesses.Count(p => p.IsBusy) && 
                        HostingProcesses.Count < TargetProcessNumber) 
                    {
                        // Upgrades to a write lock because Add changes the list that other threads
                        // read under the read lock.
                        using (var writeLock = new ReaderWriterLocker(ProcessListLock)) 
                        {
                            writeLock.EnterWriteLock();
                            var newProcess = CreateNewProcess(_processPath);
                            HostingProcesses.Add(newProcess);
                            return newProcess;
                        }
                    } 
                    else 
                    {
                        var idleProcess = HostingProcesses.FirstOrDefault(p => !p.IsBusy);
                        if (idleProcess == null) {
                            throw new InvalidOperationException("Cannot create new process because there are no free slots.");
                        }

                        // Locking here, while the upgradeable lock is still held, keeps another
                        // caller from picking the same idle process.
                        idleProcess.Lock(); 
                        return idleProcess; 
                    }
                }
                finally
                {
                    ProcessListLock.ExitUpgradeableReadLock();
                }
            }
        }

        public void QuitAllIdleProcesses()
        {
            using (_logger.StartNewActivity("QuitAllIdleProcesses shutting down processing service processes"))
            {
                ProcessListLock.EnterUpgradeableReadLock();
                try
                {
                    // The static flag is set even when the method returns early because nothing is
                    // idle.
                    ServiceProcess<ICSPPService>.Stopping = true;
                    // do not take lock if there are no idle processes
                    if (!HostingProcesses.Any(p => !p.IsBusy))
                    {
                        return;
                    }

                    using (var writeLock = new ReaderWriterLocker(ProcessListLock))
                    {
                        writeLock.EnterWriteLock();
                        // Walks backwards so that RemoveAt(i) only shifts entries that have
                        // already been visited.
                        for (int i = HostingProcesses.Count - 1; i >= 0; i--)
                        {
                            var idleProcess = (ProcessingServiceProcess)HostingProcesses[i];
                            if (!idleProcess.IsBusy)
                            {
                                _logger.LogInfo("Processing Service Process Pool Manager: closing idle process({0})", idleProcess.UnderlyingProcessId);
                                idleProcess.QuitProcess();
                                // Returns the slot so a later CreateNewProcess can reuse its Id.
                                _availableSlotIds.Enqueue(idleProcess.SlotId);

                                HostingProcesses.RemoveAt(i);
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
        
        protected ServiceProcess<ICSPPService> CreateNewProcess(string processPath)
        {
            // Queue.Dequeue throws InvalidOperationException if every slot is taken.
            var slotId = _availableSlotIds.Dequeue();

            _logger.LogVerbose("Dequeued slot Id: {0}", slotId);

            var process = new ProcessingServiceProcess(slotId, processPath);
            try
            {
                process.CreateNewProcessAndConnect();
            }
            catch (Exception)
            {
                // Puts the slot back before rethrowing, so a failed start does not use up a slot.
                _availableSlotIds.Enqueue(slotId);
                _logger.LogVerbose("Enqueued slot Id back: {0}", slotId);
                throw;
            }

            // The handlers are attached only after a successful connect, so a process that failed
            // to start never raises pool events.
            process.ProcessUnlocked += this.RaiseSlotAppeared;
            process.ProcessDestroyed += this.ServiceProcessDestroyed;

            return process;
        }
                
        protected override void QuitAllProcesses()
        {
            List<ServiceProcess<ICSPPService>> processes;
            // Takes a snapshot under the read lock, then quits each process outside it, so no lock
            // is held during the shutdown calls.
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
                ((ProcessingServiceProcess)process).QuitProcess();                
            }
        }

        private void ServiceProcessDestroyed(object sender, EventArgs e)
        {
            using (var writeLock = new ReaderWriterLocker(ProcessListLock))
            {
                writeLock.EnterWriteLock();
                var destroyedProcess = (ProcessingServiceProcess)sender;
                var removeIndex = HostingProcesses.IndexOf(destroyedProcess);
                // The process may already have been removed, for example by QuitAllIdleProcesses.
                // The check keeps its slot Id from being queued twice.
                if (removeIndex != -1)
                {
                    HostingProcesses.RemoveAt(removeIndex);
                    _availableSlotIds.Enqueue(destroyedProcess.SlotId);
                }

                // notify about potentially available slot
                RaiseSlotAppeared(this, EventArgs.Empty);
            }
        }
    }
}
