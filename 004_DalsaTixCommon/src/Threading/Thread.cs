namespace DalsaTix.Common.Threading
{
    /// <summary>
    /// Thread helpers of the platform.
    /// </summary>
    public static class Thread
    {
        /// <summary>
        /// Blocks the current thread for the given number of milliseconds.
        /// </summary>
        public static void Sleep(int millisecondsTimeout)
        {
            System.Threading.Thread.Sleep(millisecondsTimeout);
        }
    }
}
