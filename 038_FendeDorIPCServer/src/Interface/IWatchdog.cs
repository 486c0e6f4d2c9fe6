using System.Threading;
using System.Threading.Tasks;

namespace FendeDor.IPC.Server.Interface
{
    /// <summary>
    /// Watches an object and completes when it is gone.
    /// </summary>
    /// <typeparam name="T">What identifies the watched object.</typeparam>
    public interface IWatchdog<in T>
    {
        /// <summary>
        /// Completes when the watched object is gone or <paramref name="cancel"/> is signalled.
        /// </summary>
        Task WatchAsync(CancellationToken cancel, T @object);
    }
}
