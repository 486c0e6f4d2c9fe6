using System;

namespace FendeDor.IPC.Server.Interface
{
    /// <summary>
    /// Turns request messages into response messages.
    /// </summary>
    public interface IProcessor
    {
        /// <summary>
        /// Processes one request and returns the response; throws <see cref="OperationCanceledException"/> to stop the server.
        /// </summary>
        ArraySegment<byte> ProcessMessage(ArraySegment<byte> message);

        /// <summary>
        /// Encodes an error as the response to the client.
        /// </summary>
        ArraySegment<byte> EncodeException(Exception exception);
    }
}
