/*
 * Process-wide singleton that builds one ISandbox from the SandboxType passed to Init. OneUser
 * gives a BasicSandbox. DynamicUsers gives a DynamicUserSandbox backed by DynamicTenantManagement
 * with the "TenantUsers" group. PreconfiguredUsers gives a DynamicUserSandbox backed by
 * ConfiguredTenantManagement. Init must run before the Sandbox getter. A second Init throws until
 * Dispose resets the factory, and then Init may run again. Creation and disposal both lock the
 * shared static _sync.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using Galtarix.CEBPM.CPUServer.Common;

namespace Galtarix.CEBPM.CPUServer.Core.ScriptSecurity
{
    /// <summary>
    /// Singleton holding sandbox for tenant processes.
    /// Thread-safe.
    /// </summary>
    public class SandboxFactory: Singleton<SandboxFactory>, IDisposable
    {
        private static object _sync = new object();
        /// <summary>
        /// Static, so every instance shares it, while _initialized is kept per instance.
        /// </summary>
        private static ISandbox _sandbox;
        private SandboxType _sandboxType;
        private string _baseDirectory;
        private bool _initialized;

        public SandboxFactory()
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Aaah, don't put exceptions in a property. But in a method CA also complains that it should be a property. Suck it.")]
        public ISandbox Sandbox
        {
            get
            {
                // Throws before Init has succeeded and after Dispose.
                if (_sandbox == null)
                    throw new CPUServerException("The sandbox was not initialized.");
                return _sandbox;
            }
        }

        public bool IsInitialized()
        {
            return _initialized;
        }

        public void Init(string baseDirectory, SandboxType sandboxType)
        {
            Console.WriteLine("SandboxFactory: Initialize Sandbox.");

            _baseDirectory = baseDirectory;
            _sandboxType = sandboxType;
            CreateSandbox();
        }

        private void CreateSandbox()
        {
            lock (_sync)
            {
                if (_initialized)
                    throw new CPUServerException("The sandbox was already initialized.");

                switch (_sandboxType)
                {
                    case SandboxType.OneUser:
                        _sandbox = CreateBasicSandbox(_baseDirectory);
                        break;

                    case SandboxType.DynamicUsers:
                        _sandbox = CreateDynamicSandbox(_baseDirectory);
                        break;

                    case SandboxType.PreconfiguredUsers:
                        _sandbox = CreateConfiguredSandbox(_baseDirectory);
                        break;

                    default:
                        throw new NotSupportedException();
                }

                // Set only after the sandbox was created without error, so a failed creation
                // leaves the factory uninitialized and Init can be tried again.
                _initialized = true;
            }
        }

        private ISandbox CreateDynamicSandbox(string baseDirectory)
        {
            // Program files come from the executing assembly's folder, while baseDirectory is the
            // root for tenant folders.
            string sandboxDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            var users = new DynamicTenantManagement(baseDirectory, "TenantUsers");
            // Must run before the sandbox is built. It needs administrator rights and wipes any
            // existing tenant group members.
            users.Initialize();

            var sandbox = new DynamicUserSandbox(sandboxDirectory, users);
            // Reads the extraction process log path from the 32-bit registry view.
            sandbox.SetExtractionProcessLogPath(Utilities.ReadRegistry("SOFTWARE\\Wow6432Node\\Galtarix\\Transformation\\4.0\\Server\\", "LogFilePath"));
            sandbox.SecureApplicationDirectories();
            return sandbox;
        }

        private ISandbox CreateConfiguredSandbox(string baseDirectory)
        {
            string sandboxDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            var hardcodedTenants = new HardcodedTenants(baseDirectory);

            var users = new ConfiguredTenantManagement(hardcodedTenants, sandboxDirectory, baseDirectory);
            var sandbox = new DynamicUserSandbox(sandboxDirectory, users);
            // Unlike the dynamic path, this path does not load user profiles and does not secure
            // the application directories.
            sandbox.SkipLoadingUserProfile();
            return sandbox;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            lock (_sync)
            {
                // Does nothing unless initialized. Disposing clears both fields so that Init can
                // run again.
                if (!_initialized)
                    return;
                if (disposing)
                {
                    _sandbox.Dispose();
                    _initialized = false;
                    _sandbox = null;
                }
            }
        }

        private static BasicSandbox CreateBasicSandbox(string baseDirectory)
        {
            return new BasicSandbox(baseDirectory);
        }
    }
}
