namespace FendeDor.IPC.Server.Interface
{
    /// <summary>
    /// Settings of the IPC server given by the client process.
    /// </summary>
    public interface IConfiguration
    {
        /// <summary>
        /// Name of the pipe and of the semaphore of the handshake.
        /// </summary>
        string ChannelName { get; }

        /// <summary>
        /// ID of the parent process; the server stops when it exits.
        /// </summary>
        int ParentProcessId { get; }
    }
}
