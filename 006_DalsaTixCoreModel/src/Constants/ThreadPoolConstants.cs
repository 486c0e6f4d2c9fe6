using System;

namespace DalsaTix.Core.Model.Constants
{
    /// <summary>
    /// Constants for the thread pool sizes
    /// </summary>
    public static class ThreadPoolConstants
    {
        #region Constants


        /// <summary>
        /// Maximum thread pool size
        /// </summary>
        public const Int16 MaxThreadPoolSize = 64;
        /// <summary>
        /// Default job thread pool size
        /// </summary>
        public const Int16 DefaultJobThreadPoolSize = 4;
        /// <summary>
        /// Default Process Activities thread pool size
        /// </summary>
        public const Int16 DefaultProcessActivitiesThreadPoolSize = 4;
        /// <summary>
        /// Default auto activity thread pool size
        /// </summary>
        public const Int16 DefaultAutoActivityThreadPoolSize = 16;
        /// <summary>
        /// Default knowledge base thread pool size
        /// </summary>
        public const Int16 DefaultKnowledgeBaseThreadPoolSize = 32;
        /// <summary>
        /// Default process worker tasks thread pool size
        /// </summary>
        public const Int16 DefaultProcessWorkerTasksThreadPoolSize = 4;
        /// <summary>
        /// Minimum thread pool size
        /// </summary>
        public const Int16 MinimumThreadPoolSize = 1;
        /// <summary>
        /// Default process tenant worker tasks thread pool size
        /// </summary>
        public const Int16 DefaultProcessTenantWorkerTasksThreadPoolSize = 4;
        /// <summary>
        /// Default upgrade jobs thread pool size
        /// </summary>
        public const Int16 DefaultUpgradeJobsThreadPoolSize = 4;
        /// <summary>
        /// Default Ignest Thread Pool Size
        /// </summary>
        public const Int16 DefaultMaxIngestThreadPoolSizeForOp = 5;
        #endregion
    }
}
