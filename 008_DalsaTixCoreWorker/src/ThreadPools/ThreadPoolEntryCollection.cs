/*
 * Builds batches for ThreadPool.AddEntries: each WorkerTask becomes an entry carrying the task as
 * both Data1 and WorkerTask, the shared CoreWorkerThreadPools as Data2, and priority 0.
 */
namespace DalsaTix.Core.Worker.ThreadPools
{
    using System;
    using System.Collections.Generic;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Server;

    public class ThreadPoolEntry
    {
        public Object Data1 { get; set; }

        public Object Data2 { get; set; }

        public WorkerTask WorkerTask { get; set; }

        public int Priority { get; set; }
    }

    public class ThreadPoolEntryCollection : List<ThreadPoolEntry>
    {
        public void AddToCollection(WorkerTaskCollection workerTasks, CoreWorkerThreadPools threadPools)
        {
            // A null workerTasks throws through the validator; threadPools is not checked and is
            // stored as given.
            ArgumentValidator.ValidateForNotNull(nameof(workerTasks), workerTasks);
            foreach (WorkerTask workerTask in workerTasks)
            {
                ThreadPoolEntry entry = new ThreadPoolEntry();
                entry.Data1 = workerTask;
                entry.Data2 = threadPools;
                entry.WorkerTask = workerTask;
                entry.Priority = 0;

                this.Add(entry);
            }
        }
    }
}
