using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;

namespace Galtarix.TaldeRo.Common.Diagnostics
{
    /// <summary>
    /// A thin wrapper around the System.Diagnostics.PerformanceCounter class
    /// </summary>
    public class PerformanceCounter : IDisposable
    {
        #region "Private Members"

        private System.Diagnostics.PerformanceCounter pc;
        /// <summary>
        /// Read once in the constructor, so changing the logging setting later does not affect
        /// counters that already exist.
        /// </summary>
        private bool performanceLoggingEnabled;

        #endregion

        #region "Constructors"

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="categoryName">counter category name.</param>
        /// <param name="counterName">counter name.</param>
        /// <param name="counterInstance">counter instance name; if not supplied, assumes the specified counter is a single instance counter only.</param>
        public PerformanceCounter(string categoryName, string counterName, string counterInstance = null)
        {
            // check if performance logging is enabled or not
            performanceLoggingEnabled = PerformanceCounters.IsLoggingEnabled();

            // set member variables
            pc = new System.Diagnostics.PerformanceCounter
            {
                CategoryName = categoryName,
                CounterName = counterName,
                MachineName = "."
            };

            // With no instance name the counter is used as a single-instance counter.
            if (!string.IsNullOrEmpty(counterInstance))
            {
                pc.InstanceName = counterInstance;
            }

            // enable the counter for write access
            pc.ReadOnly = false;
        }

        #endregion

        #region "Public Methods"

        /// <summary>
        /// Sets the raw value of the performance counter.
        /// </summary>
        public long Value
        {
            set
            {
                // Only InvalidOperationException goes to the exception policy; any other exception
                // reaches the caller.
                try
                {
                    pc.RawValue = value;
                }
                catch (InvalidOperationException ex)
                {
                    Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionPolicy.HandleException(ex, "Agility Exception Policy");
                }

                // This runs even when setting the value failed and the policy handled the
                // exception, so the trace shows the requested value, not what the counter holds.
                if (performanceLoggingEnabled)
                {
                    // Log the counter action
                    LogCounterAction(value);
                }
            }
        }

        /// <summary>
        /// Increments the performance counter by one unit and returns the new value.
        /// </summary>
        /// <returns>Counter value after incrementing.</returns>
        public long Increment()
        {
            long value = 0;
            try
            {
                value = pc.Increment();
            }
            catch (InvalidOperationException ex)
            {
                Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionPolicy.HandleException(ex, "Agility Exception Policy");
                // On failure this returns 0 without tracing, so callers cannot tell a failed
                // increment from a counter whose new value is 0.
                return value;
            }

            if (performanceLoggingEnabled)
            {
                // Log the value and action
                LogCounterAction(value);
            }

            return value;
        }

        /// <summary>
        /// Decrements the performance counter by one unit and returns the new value.
        /// </summary>
        /// <returns>Counter value after decrementing.</returns>
        public long Decrement()
        {
            long value = 0;
            try
            {
                value = pc.Decrement();
            }
            catch (InvalidOperationException ex)
            {
                Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionPolicy.HandleException(ex, "Agility Exception Policy");
                // As with Increment, a failure returns 0 and writes no trace entry.
                return value;
            }

            if (performanceLoggingEnabled)
            {
                // Log the value and action
                LogCounterAction(value);
            }

            return value;
        }

        #endregion

        #region IDisposable and Finalizer Members

        /// <summary>
        /// IDisposable Dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        /// <param name="disposing">Disposing.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Setting pc to null below makes a second Dispose call do nothing.
                if (pc != null)
                {
                    pc.Close();
                    pc.Dispose();
                    pc = null;
                }
            }
        }

        #endregion

        #region Private methods

        private void LogCounterAction(long value)
        {
            // Local time with milliseconds in a fixed invariant format, so trace entries read the
            // same under any culture.
            var time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            var threadID = Thread.CurrentThread.ManagedThreadId.ToString(CultureInfo.InvariantCulture);
            // Maps a null instance name to empty so single-instance counters format with a blank
            // instance field.
            var instanceName = (string.IsNullOrEmpty(pc.InstanceName) ? string.Empty : pc.InstanceName);

            Trace.WriteLine(
                string.Format(
                    CultureInfo.CurrentCulture,
                    PerformanceCounterResources.LogMessage,
                    time,
                    threadID,
                    PerformanceCounters.GetPerformanceString(EnumStrings.PerformanceCounterString.PerfMonName),
                    instanceName,
                    pc.CounterName,
                    value),
                PerformanceCounterResources.Information);
        }
        #endregion
    }
}
