/*
 * Creates and holds the worker service's thread pools: fixed pools for worker tasks, activity
 * processing and upgrade jobs, plus a custom-job manager and an auto-activity manager. The
 * constructor builds all of them at once through Initialize, which sizes the fixed pools from
 * GlobalSettings and looks up their names from resources keyed by ThreadPoolName. Callers reach
 * the instances through read-only properties, and Dispose shuts them down concurrently, skipping
 * any that were never created.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model;
using DalsaTix.Core.Worker.ThreadPools;
using DalsaTix.Core.Worker.WorkerThreads;
namespace DalsaTix.Core.Worker
{
    public class CoreWorkerThreadPools : IDisposable
    {
        /// <summary>
        /// Created when the object is built and never replaced, so it already exists when
        /// Initialize calls its own Initialize.
        /// </summary>
        private readonly CustomJobThreadPoolManager customJobThreadPoolManager = new CustomJobThreadPoolManager();
        private ThreadPool<ProcessWorkerTaskThread> processWorkerTaskThreadPool;
        /// <summary>
        /// Stays null when ApplicationSettings.IntegrationServerMode is true, so users of
        /// ProcessActivitiesThreadPool must check for null.
        /// </summary>
        private ThreadPool<ProcessActivitiesThread> processActivitiesThreadPool;
        private ThreadPoolManager<AutoActivityThread> autoActivitiesThreadPoolManager;        
        private ThreadPool<UpgradeJobThread> upgradeJobsTaskThreadPool;
        /// <summary>
        /// GetThreadPoolName uses each member's name as the resource key, so renaming a member
        /// changes which resource string is looked up.
        /// </summary>
        public enum ThreadPoolName
        {
            ProcessWorkerTaskThreadPoolName,
            ProcessActivitiesThreadPoolName,
            JobThreadPoolName,
            UpgradeJobsTaskThreadPoolName
        }

        /// <summary>
        /// Pools are created as soon as the object exists, so the properties return instances right
        /// after construction, apart from the activities pool in integration server mode.
        /// </summary>
        public CoreWorkerThreadPools()
        {
            Initialize();
        }
        public CustomJobThreadPoolManager CustomJobThreadPoolManager
        {
            get { return customJobThreadPoolManager; }
        }
        public ThreadPool<ProcessWorkerTaskThread> ProcessWorkerTaskThreadPool
        {
            get { return processWorkerTaskThreadPool; }
        }

        public ThreadPool<ProcessActivitiesThread> ProcessActivitiesThreadPool
        {
            get { return processActivitiesThreadPool; }
        }
        public ThreadPoolManager<AutoActivityThread> AutoActivitiesThreadPoolManager
        {
            get { return autoActivitiesThreadPoolManager; }
        }
        public ThreadPool<UpgradeJobThread> UpgradeJobsTaskThreadPool
        {
            get { return upgradeJobsTaskThreadPool; }
        }
        #region IDispose members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "They are being disposed in parallel")]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Parallel.Invoke runs the five disposals at the same time and returns only after
                // all have finished. If any of them throws, the exceptions are collected into an
                // AggregateException. The null checks cover the activities pool left unset in
                // integration server mode and a constructor that threw partway through Initialize.
                Parallel.Invoke(
                    () =>
                    { if (processWorkerTaskThreadPool != null)
                        { processWorkerTaskThreadPool.Dispose(); } },
                    () =>
                    { if (processActivitiesThreadPool != null)
                        { processActivitiesThreadPool.Dispose(); } },
                    () =>
                    { if (customJobThreadPoolManager != null)
                        { customJobThreadPoolManager.Dispose(); } },
                    () =>
                    { if (autoActivitiesThreadPoolManager != null)
                        { autoActivitiesThreadPoolManager.Dispose(); } },
                     () =>
                     { if (upgradeJobsTaskThreadPool != null)
                        { upgradeJobsTaskThreadPool.Dispose(); } });
            }
        }

        #endregion
        private static string GetThreadPoolName(ThreadPoolName resourceName)
        {
            // ResourceManager.GetString returns null when no resource matches the key, so a pool
            // name can be null.
            return ThreadPoolNameResources.ResourceManager.GetString(resourceName.ToString(), CultureInfo.CurrentCulture);
        }
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Its for logging")]
        private void Initialize()
        {
            Logger.LogMessage("Initializing Core worker thread pool...", LogCategory.Information);
            
            
            // The pool size comes from configuration. The three zeros and null are passed as they
            // stand to the ThreadPool constructor.
            processWorkerTaskThreadPool = new ThreadPool<ProcessWorkerTaskThread>(GlobalSettings.ProcessWorkerThreadPoolSize, 0, 0, 0, null, GetThreadPoolName(ThreadPoolName.ProcessWorkerTaskThreadPoolName));
            if (!ApplicationSettings.IntegrationServerMode)
            {
                processActivitiesThreadPool = new ThreadPool<ProcessActivitiesThread>(GlobalSettings.ProcessActivitiesThreadPoolSize, 0, 0, 0, null, GetThreadPoolName(ThreadPoolName.ProcessActivitiesThreadPoolName));
            }
            CustomJobThreadPoolManager.Initialize();
            upgradeJobsTaskThreadPool = new ThreadPool<UpgradeJobThread>(GlobalSettings.UpgradeJobsThreadPoolSize, 0, 0, 0, null, GetThreadPoolName(ThreadPoolName.UpgradeJobsTaskThreadPoolName));
            // The manager is constructed first and then set up by a separate Initialize call, so
            // creation and setup happen in two steps.
            autoActivitiesThreadPoolManager = new ThreadPoolManager<AutoActivityThread>();
            autoActivitiesThreadPoolManager.Initialize();

            Logger.LogMessage("Finished initializing Core worker thread pool...", LogCategory.Information);
        }
    }
}
