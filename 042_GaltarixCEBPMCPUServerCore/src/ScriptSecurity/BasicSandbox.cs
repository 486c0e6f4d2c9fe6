using System.Diagnostics;
using System.IO;

namespace Galtarix.CEBPM.CPUServer.Core.ScriptSecurity
{
    using System;

    /// <summary>
    /// Sandbox class that give no extra protections to the environment.
    /// </summary>
    public class BasicSandbox : ISandbox
    {
        /// <summary>
        /// Base directory at which tenants' folders are to be created.
        /// </summary>
        private readonly string _baseDirectory;

        /// <summary>
        /// Creates a BasicSandbox with the given base directory.
        /// </summary>
        /// <param name="baseDirectory">
        /// Base directory to use as root for associated tenants.
        /// </param>
        public BasicSandbox(string baseDirectory)
        {
            _baseDirectory = baseDirectory;
            if (!Directory.Exists(_baseDirectory))
            {
                Directory.CreateDirectory(_baseDirectory);
            }
        }

        /// <summary>
        /// Get the folder associated to a certain tenant.
        /// </summary>
        /// <param name="tenant">
        /// Tenant whose folder must be retrieved.
        /// </param>
        /// <returns>
        /// Folder associated to the provided tenant.
        /// </returns>
        public string GetTenantFolder(Model.TenantInformation tenant)
        {
            return _baseDirectory;
        }

        /// <summary>
        /// Executes a process from within a sandbox with a given identity. 
        /// </summary>
        /// <param name="tenant">The tenant whose process is run under identity of.</param>
        /// <param name="executable">The path to the executable.</param>
        /// <param name="args">Starting arguments of the process.</param>
        /// <returns>The process handler of the executed process.</returns>
        public Process RunTenantProcess(Model.TenantInformation tenant, string executable, string args)
        {
            return LogonManager.LaunchManagedProcess(executable, args, null, null);
        }

        /// <summary>
        /// Standard IDIsposable implementation, deletes the tenants' directories.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Indicates whether or not the current instance is disposed.
        /// </summary>
        public bool Disposed { get; private set; }

        /// <summary>
        /// Actual dispose method.
        /// </summary>
        /// <param name="disposing">
        /// Parameter indicating whether or not user directories must be deleted.
        /// </param>
        private void Dispose(bool disposing)
        {
            if (Disposed)
            {
                return;
            }

            if (disposing)
            {
                Directory.Delete(_baseDirectory, true);
            }

            Disposed = true;
        }
    }
}
