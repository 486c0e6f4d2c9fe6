/*
 * Extends a list of pools with a lookup for the first pool whose parsed tasks hold a named task.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Agility.Configuration.DataModel
{
    public class ThreadPoolCollection : List<ThreadPool>
    {
        #region Methods

        /// <summary>
        /// Returns null if the name does not parse or no pool holds it.
        /// </summary>
        public ThreadPool GetThreadpoolContainingTask(string workerTaskName)
        {
            ThreadPool pool = null;

            WorkerTaskType workerTask;
            if (Enum.TryParse<WorkerTaskType>(workerTaskName, out workerTask))
            {
                pool = this.Find(i => i.AssignedTasks.Contains(workerTask));
            }

            return pool;
        }

        #endregion Methods
    }
}
