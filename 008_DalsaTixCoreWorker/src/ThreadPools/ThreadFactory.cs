/*
 * Builds a new worker thread object for a requested Type, choosing among six CriticalSectionThread
 * subclasses and passing along an optional thread pool name. CreateThread compares the type with
 * each known type in turn and hands off to the matching per-type method. Each per-type method
 * constructs a new object on every call with the threadPoolName named argument, and the per-type
 * methods are public, so callers that already know the type can use them directly. Nothing is
 * cached or shared between calls.
 */
using DalsaTix.Core.Worker.WorkerThreads;
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Worker.ThreadPools
{
    /// <summary>
    /// Creates all Thread Types inside the assembly
    /// </summary>
    public static class ThreadFactory
    {
        /// <summary>
        /// Create the specified thread type
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed",
            Justification = "Required")]
        public static CriticalSectionThread CreateThread(Type threadType, 
                                                         string threadPoolName = null)
        {
            // Stays null unless one of the branches below matches.
            CriticalSectionThread thread = null;

            // The comparison is exact Type equality, so a subclass of one of these types or a null
            // threadType matches no branch; for example typeof(CriticalSectionThread) falls
            // through all six tests.
            if (typeof(AutoActivityThread) == threadType)
            {
                thread = CreateAutoActivityThread(threadPoolName);
            }
            else if (typeof(JobThread) == threadType)
            {
                thread = CreateJobThread(threadPoolName);
            }
            else if (typeof(ProcessWorkerTaskThread) == threadType)
            {
                thread = CreateProcessWorkerTaskThread(threadPoolName);
            }
            else if (typeof(ProcessActivitiesThread) == threadType)
            {
                thread = CreateProcessActivitiesThread(threadPoolName);
            }
            else if (typeof(ProcessTenantWorkerTaskThread) == threadType)
            {
                thread = CreateProcessTenantWorkerTaskThread(threadPoolName);
            }
            else if (typeof(UpgradeJobThread) == threadType)
            {
                thread = CreateUpgradeJobThread(threadPoolName);
            }

            // Null is returned for any type not listed above, so callers must check the result
            // before starting the thread; threadPoolName, null by default, is passed on unchanged.
            return thread;
        }

        /// <summary>
        /// Create a AutoActivityThread object
        /// </summary>
        public static CriticalSectionThread CreateAutoActivityThread(string threadPoolName)
        {
            // The named argument binds to the constructor's threadPoolName parameter whatever its
            // position, and the same pattern is used by each Create method below.
            return new AutoActivityThread(threadPoolName: threadPoolName);
        }

        /// <summary>
        /// Create a JobThread object
        /// </summary>
        public static CriticalSectionThread CreateJobThread(string threadPoolName)
        {
            return new JobThread(threadPoolName: threadPoolName);
        }

        /// <summary>
        /// Create a UpgradeJobThread object
        /// </summary>
        public static CriticalSectionThread CreateUpgradeJobThread(string threadPoolName)
        {
            return new UpgradeJobThread(threadPoolName: threadPoolName);
        }

        /// <summary>
        /// Create a ProcessWorkerTaskThread object
        /// </summary>
        public static CriticalSectionThread CreateProcessWorkerTaskThread(string threadPoolName)
        {
            return new ProcessWorkerTaskThread(threadPoolName: threadPoolName);
        }

        /// <summary>
        /// Create a ProcessActivitiesThread object
        /// </summary>
        public static CriticalSectionThread CreateProcessActivitiesThread(string threadPoolName)
        {
            return new ProcessActivitiesThread(threadPoolName: threadPoolName);
        }

        /// <summary>
        /// Create a ProcessTenantWorkerTaskThread object
        /// </summary>
        public static CriticalSectionThread CreateProcessTenantWorkerTaskThread(string threadPoolName)
        {
            return new ProcessTenantWorkerTaskThread(threadPoolName: threadPoolName);
        }
    }
}
