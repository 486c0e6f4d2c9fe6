/*
 * Scope log whose END line also reports elapsed milliseconds.
 */
using System.Diagnostics;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Logging
{
    public class TimedScopeLog : ScopeLog
    {
        static readonly Logger Logger = Logger.GetInstance();
        /// <summary>
        /// Derived field initializers run before the base constructor, so timing starts before the
        /// BEGIN line is written and includes it.
        /// </summary>
        readonly Stopwatch _stopwatch = Stopwatch.StartNew();

        public TimedScopeLog(string format, params object[] msgParams) : base(format, msgParams)
        {
        }

        public TimedScopeLog(LogLevel level, string format, params object[] msgParams) : base(level, format, msgParams)
        {
        }

        protected override void DisposeImpl()
        {
            // Stopping here fixes the time, so a repeated Dispose reports the same value.
            _stopwatch.Stop();

            var et = _stopwatch.ElapsedMilliseconds.ToString();

            if (Operation != null)
            {
                Logger.Log(Level, "END '" + Operation + "'. Time: " + et + " ms");
            }
            else
            {
                Logger.Log(Level, "END. Time: " + et + " ms");
            }
        }
    }
}
