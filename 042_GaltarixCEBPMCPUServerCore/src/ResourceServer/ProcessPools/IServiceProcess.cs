namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ProcessPools
{
    /// <summary>
    /// Interface for the different processes (High Priority, Maintenance or Normal).
    /// </summary>
    public interface IServiceProcess
    {
        /// <summary>
        /// Gets a value indicating whether this process is currently busy.
        /// </summary>
        bool IsBusy { get; }

        /// <summary>
        /// Unlocks all activities in this process, should obviously only happen before the process is shutdown. 
        /// </summary>
        void Unlock();
    }
}
