namespace DalsaTix.Integration.Common.Constants
{
    /// <summary>
    /// Limits of the named-pipe exchange with the .NET Core executor.
    /// </summary>
    public static class DotNetCoreConstants
    {
        /// <summary>
        /// Bytes sent or read per chunk; a read that returns fewer bytes ends the response.
        /// </summary>
        public const int ChunkMaxBufferSize = 65536;

        /// <summary>
        /// Milliseconds to wait for the executor's response before the read is cancelled.
        /// </summary>
        public const int CancelAfter = 300000;
    }
}
