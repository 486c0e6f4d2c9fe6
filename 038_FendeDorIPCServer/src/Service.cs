/*
 * Runs a request/response server over an IChannel on a dedicated long-running task while a
 * watchdog waits on the parent process, and shuts both down when either one finishes. They share
 * one CancellationTokenSource: RunAsync cancels it as soon as either task ends, and the server
 * loop checks it between requests. Each request goes to the processor and its result is written
 * back. A processing failure is encoded and sent to the client before the loop rethrows it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using FendeDor.IPC.Server.Interface;
using JetBrains.Annotations;
using Microsoft.Extensions.Logging;

namespace FendeDor.IPC.Server
{
    /// <summary>
    /// Server core.
    /// </summary>
    [PublicAPI]
    public class Service : IService
    {
        private readonly IChannel _channel;
        private readonly IProcessor _processor;
        private readonly IConfiguration _config;
        private readonly IWatchdog<int> _processWatchdog;
        private readonly ILogger<Service> _log;
        /// <summary>
        /// Shared by the watchdog and the server loop. RunAsync cancels it and Dispose disposes it,
        /// so Dispose must come after RunAsync has finished.
        /// </summary>
        private readonly CancellationTokenSource _cancelSource;

        /// <summary>
        /// DI ctor.
        /// </summary>
        /// <param name="config">Configuration.</param>
        /// <param name="channel">Channel.</param>
        /// <param name="processor">Message processor.</param>
        /// <param name="processWatchdog">Parent process watchdog.</param>
        /// <param name="log">Logger.</param>
        public Service(
            IConfiguration config,
            IChannel channel,
            IProcessor processor,
            IWatchdog<int> processWatchdog,
            ILogger<Service> log)
        {
            _channel = channel ?? throw new ArgumentNullException(nameof(channel));
            _processor = processor ?? throw new ArgumentNullException(nameof(processor));
            _config = config ?? throw new ArgumentNullException(nameof(config));
            _processWatchdog = processWatchdog ?? throw new ArgumentNullException(nameof(processWatchdog));
            _log = log ?? throw new ArgumentNullException(nameof(log));
            _cancelSource = new CancellationTokenSource();
        }

        /// <inheritdoc/>
        public async Task RunAsync()
        {
            // watch for parent process
            using var watchdogTask = _processWatchdog.WatchAsync(_cancelSource.Token, _config.ParentProcessId);

            // main server
            using (var serverTask = new Task(ServerLoop, TaskCreationOptions.LongRunning))
            {
                // The task is created unstarted with LongRunning, so ServerLoop's blocking pipe
                // calls run on their own thread instead of holding a pool thread.
                serverTask.Start(TaskScheduler.Default);

                // wait for main server task or watch dog exit
                _ = await Task.WhenAny(watchdogTask, serverTask)
                    .ConfigureAwait(false);

                // cancel other
                _cancelSource.Cancel();

                // wait for both
                try
                {
                    // A fault from the server loop is rethrown to the caller, since only
                    // cancellation is caught here. The loop notices cancellation only between
                    // requests, so this await lasts until a blocking read returns.
                    await Task.WhenAll(watchdogTask, serverTask)
                        .ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    _log.LogDebug("Service task has been canceled.");
                }
            }
        }

        /// <summary>
        /// Continuously serving connections &amp; requests.
        /// </summary>
        private void ServerLoop()
        {
            _channel.DoHandshake();
            _log.LogDebug("Handshake successfull.");

            while (true)
            {
                // This is checked only before each read, so a ReadRequest that is already blocked
                // is not interrupted by cancellation.
                if (_cancelSource.Token.IsCancellationRequested)
                {
                    return;
                }

                var request = _channel.ReadRequest();
                // A zero-length request gets no response, and the loop goes straight back to
                // reading.
                if (request.Count == 0)
                {
                    // sometime we receive empty messages, just skip it
                    continue;
                }

                _log.LogDebug($"Received {request.Count} bytes.");

                try
                {
                    var response = _processor.ProcessMessage(request);
                    _channel.SendResponse(response);
                }
                catch (OperationCanceledException ex)
                {
                    _log.LogDebug(ex, "Message processing has been canceled.");
                    throw;
                }
                catch (Exception ex)
                {
                    _log.LogError(ex, "Error on message processing, sending error info back...");
                    var response = _processor.EncodeException(ex);
                    _channel.SendResponse(response);

                    // The client first gets the encoded exception as its response. The rethrow
                    // then ends the loop and faults the server task, which makes RunAsync cancel
                    // the watchdog.
                    throw;
                }
            }
        }

        /// <inheritdoc />
        public void Dispose() => _cancelSource.Dispose();
    }
}
