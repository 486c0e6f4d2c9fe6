using System;
using System.Threading.Tasks;

namespace FendeDor.IPC.Server.Interface
{
    /// <summary>
    /// The IPC server: serves requests until the client stops it or the parent process exits.
    /// </summary>
    public interface IService : IDisposable
    {
        /// <summary>
        /// Runs the server.
        /// </summary>
        Task RunAsync();
    }
}
