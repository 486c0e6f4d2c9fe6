using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using FendeDor.IPC.Server.Interface;
using JetBrains.Annotations;
using Microsoft.Extensions.Logging;

namespace FendeDor.IPC.Server
{
    /// <summary>
    /// Named pipes communication layer.
    /// </summary>
    [PublicAPI]
    public class NamedPipeChannel : IChannel
    {
        /// <summary>
        /// Allows as many server instances on this pipe name as the OS permits, so constructing a
        /// second channel with the same name does not fail on the instance limit.
        /// </summary>
        private const short MAX_SERVER_INSTANCES = NamedPipeServerStream.MaxAllowedServerInstances;
        private const int BUFFER_SIZE = 1024;
        private readonly NamedPipeServerStream _serverStream;
        private readonly IConfiguration _config;
        private readonly ILogger<NamedPipeChannel> _log;

        /// <summary>
        /// DI ctor.
        /// </summary>
        /// <param name="config">Configuration.</param>
        /// <param name="log">Logger.</param>
        public NamedPipeChannel(IConfiguration config, ILogger<NamedPipeChannel> log)
        {
            _config = config ?? throw new ArgumentNullException(nameof(config));
            _log = log ?? throw new ArgumentNullException(nameof(log));

            // Message mode keeps each client write as one message, which ReadRequest depends on
            // through IsMessageComplete.
            _serverStream = new NamedPipeServerStream(_config.ChannelName, PipeDirection.InOut, MAX_SERVER_INSTANCES, PipeTransmissionMode.Message);
        }

        /// <summary>
        /// Wait for connection from a client.
        /// Client must open a named Semaphore with name, specified by <see cref="IConfiguration.ChannelName"/>.
        /// </summary>
        /// <exception cref="UnauthorizedAccessException">Insufficient rights.</exception>
        /// <exception cref="IOException">An I/O error has occured while communication through the pipe.</exception>
        public void DoHandshake()
        {
            // Releasing the semaphore tells the client the server is ready; throws if the client
            // has not created it yet, so the client must create it before starting this process.
            using (var semaphore = Semaphore.OpenExisting(_config.ChannelName))
            {
                _ = semaphore.Release();
            }

            _log.LogDebug("Semaphore released, waiting for connection...");
            // Blocks until the client connects; the semaphore must be released first or the client
            // never tries to connect.
            _serverStream.WaitForConnection();
        }

        /// <summary>
        /// Send response to a client.
        /// </summary>
        /// <param name="buffer">What to send.</param>
        /// <exception cref="T:System.ArgumentNullException">
        ///   <paramref name="buffer"/> is null.</exception>
        /// <exception cref="UnauthorizedAccessException">Insufficient rights.</exception>
        /// <exception cref="IOException">An I/O error has occured while communication through the pipe.</exception>
        public void SendResponse(ArraySegment<byte> buffer)
        {
            _serverStream.Write(buffer.Array, buffer.Offset, buffer.Count);
            _serverStream.Flush();
            // Blocks until the client has read everything, so a response is never left in the pipe
            // when the next request is read.
            _serverStream.WaitForPipeDrain();
        }

        /// <summary>
        /// Read request from a client.
        /// </summary>
        /// <exception cref="T:System.ObjectDisposedException">The stream is closed.</exception>
        /// <exception cref="UnauthorizedAccessException">Insufficient rights.</exception>
        /// <exception cref="IOException">An I/O error has occured while communication through the pipe.</exception>
        public ArraySegment<byte> ReadRequest()
        {
            var buffer = new byte[BUFFER_SIZE];
            using var stream = new MemoryStream();

            do
            {
                // A message longer than the 1024-byte buffer arrives in several reads; the loop
                // keeps going until the whole message is in.
                var bytesRead = _serverStream.Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, bytesRead);
            }
            while (!_serverStream.IsMessageComplete);

            // GetBuffer avoids a copy but its array may be longer than the data, so Count is
            // bounded by Length. If the client disconnects, Read returns 0 and an empty segment
            // comes back.
            return new ArraySegment<byte>(stream.GetBuffer(), 0, (int)stream.Length);
        }

        /// <inheritdoc/>
        public void Dispose() => _serverStream.Dispose();
    }
}
