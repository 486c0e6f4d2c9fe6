namespace Galtarix.CEBPM.ThinClient.DocumentServices.Helpers
{
    using System;
    using System.Diagnostics;

    using ThinClient.DocumentServices.Logging;

    // Summary:
    //     Calculates timespan between instance creation and disposing of it
    public class UnderTimeMeasure : IDisposable
    {

        private static readonly Logger Logger = Logger.GetInstance();
        private readonly string _finalMessageFormat;
        private readonly Stopwatch _stopwatch;
        // Summary:
        //     Creates the instance.
        //Parameters:
        //  finalMessageFormat:
        //    Message format of the log information. Will be written to INFO log on disposing.
        //    Placeholder '{0}' must be passed which corresponds to the elapsed time (in ms)
        public UnderTimeMeasure(string finalMessageFormat)
        {
            if (string.IsNullOrEmpty(finalMessageFormat))
            {
                throw new ArgumentNullException("finalMessageFormat");
            }

            if (!finalMessageFormat.Contains("{0}"))
            {
                throw new ArgumentException(
                    "Format message must contain placeholder '{0}' for elapsed time information (in ms)",
                    "finalMessageFormat");
            }

            this._finalMessageFormat = finalMessageFormat;
            _stopwatch = Stopwatch.StartNew();
        }



        public void Dispose()
        {
            // The stopwatch is stopped even when info logging is off. Example: with a format of
            // "Load took {0} ms" and 250 ms elapsed, the log line reads "Load took 250 ms".
            _stopwatch.Stop();
            if (Logger.IsInformation(null))
                Logger.LogInfo(string.Format(_finalMessageFormat, _stopwatch.ElapsedMilliseconds));
        }
    }
}
