using System;

namespace FendeDor.IPC.Server.Interface
{
    /// <summary>
    /// The transport between the client and the server: one request, one response.
    /// </summary>
    public interface IChannel : IDisposable
    {
        /// <summary>
        /// Tells the client the server is ready and waits for it to connect.
        /// </summary>
        void DoHandshake();

        /// <summary>
        /// Reads one request message.
        /// </summary>
        ArraySegment<byte> ReadRequest();

        /// <summary>
        /// Sends one response message.
        /// </summary>
        void SendResponse(ArraySegment<byte> buffer);
    }
}
