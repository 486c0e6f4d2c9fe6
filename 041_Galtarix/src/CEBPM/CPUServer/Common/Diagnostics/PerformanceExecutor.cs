using System;
using System.Diagnostics;

namespace Galtarix.CEBPM.CPUServer.Common.Diagnostics
{
    /// <summary>
    /// Measures the time of a named section: the section starts when it is created and ends when
    /// it is disposed, and its duration goes to the performance log of the transformation server.
    /// </summary>
    public sealed class PerformanceExecutor : IDisposable
    {
        private static readonly Logger PerfLogger = Logger.GetAssemblyPerformanceLogger();

        private readonly string _sectionName;
        private readonly Stopwatch _watch;
        private bool _disposed;

        public PerformanceExecutor(string sectionName)
        {
            _sectionName = sectionName;
            _watch = Stopwatch.StartNew();
        }

        public void Dispose()
        {
            if (_disposed)
                return;

            _disposed = true;
            _watch.Stop();
            PerfLogger.LogVerbose("{0}: {1} ms", _sectionName, _watch.ElapsedMilliseconds);
        }
    }
}
