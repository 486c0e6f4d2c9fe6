using DalsaTix.Common.Configuration;

namespace DalsaTix.Common.Utilities
{
    /// <summary>
    /// Times a step (a synchronous job's node, from Start to Stop), and says whether the
    /// tenant-specific performance counter instances are written beside the all-tenant ones.
    /// </summary>
    public class PerformanceCounter
    {
        private readonly System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();

        /// <summary>
        /// The seconds timed between Start and Stop.
        /// </summary>
        public double Duration
        {
            get { return this.stopwatch.Elapsed.TotalSeconds; }
        }

        /// <summary>
        /// True on a multitenant deployment, where each tenant has its own counter instances.
        /// </summary>
        public static bool DoMultiTenantedPerformanceCounters()
        {
            return ApplicationSettings.IsMultitenantDeployment;
        }

        /// <summary>
        /// Starts timing.
        /// </summary>
        public void Start()
        {
            this.stopwatch.Start();
        }

        /// <summary>
        /// Stops timing.
        /// </summary>
        public void Stop()
        {
            this.stopwatch.Stop();
        }
    }
}
