namespace DalsaTix.Common.Threading
{
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Runs work on a background thread of the pool, fire-and-forget.
    /// </summary>
    public static class ThreadRunner
    {
        /// <summary>
        /// Queues the action on the thread pool and returns at once; a failure stays on the
        /// background thread and is observed there, not rethrown to the caller.
        /// </summary>
        public static void Run(Action action)
        {
            Task.Run(action).ContinueWith(t => { _ = t.Exception; }, TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
