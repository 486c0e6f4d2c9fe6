/*
 * Waits for the process whose id is passed in to exit, then logs the exit and completes. If the
 * token is canceled first, the cancellation is caught and logged, so the returned task still
 * completes normally instead of ending as canceled.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using FendeDor.IPC.Server.Interface;
using JetBrains.Annotations;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;

namespace FendeDor.IPC.Server
{
    /// <summary>
    /// Watchdog, watching parent process.
    /// </summary>
    [PublicAPI]
    public class ProcessWatchdog : IWatchdog<int>
    {
        private readonly ILogger<ProcessWatchdog> _log;

        /// <summary>
        /// DI ctor.
        /// </summary>
        /// <param name="log">Logger.</param>
        public ProcessWatchdog(ILogger<ProcessWatchdog> log)
        {
            _log = log ?? throw new ArgumentNullException(nameof(log));
        }

        /// <inheritdoc />
        public async Task WatchAsync(CancellationToken cancel, int @object)
        {
            // attach to parent process
            using var process = Process.GetProcessById(@object);

            try
            {
                // Ends when the process exits, or throws OperationCanceledException when the token
                // is canceled, which the catch below absorbs.
                await process.WaitForExitAsync(cancel);

                _log.LogDebug($"Parent process has been exited (PID={process.Id}).");
            }
            catch (OperationCanceledException)
            {
                _log.LogInformation("Watchdog has been canceled.");
            }
        }
    }
}
