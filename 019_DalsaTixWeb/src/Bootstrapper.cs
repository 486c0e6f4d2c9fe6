using System;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;

namespace DalsaTix.Common
{
    /// <summary>
    /// Starts and stops what the services of a host process rest on: the dependency injection
    /// container, the lifetime log and the trace logging of the loaded tenants.
    /// </summary>
    public class Bootstrapper
    {
        private readonly bool initializeDependencyInjection;
        private readonly bool logMethodCalls;
        private readonly bool logLifetime;
        private readonly bool initializeTraceLogging;

        /// <summary>
        /// A bootstrapper that does every step.
        /// </summary>
        public Bootstrapper()
            : this(true, true, true, true)
        {
        }

        public Bootstrapper(bool initializeDependencyInjection, bool logMethodCalls, bool logLifetime, bool initializeTraceLogging)
        {
            this.initializeDependencyInjection = initializeDependencyInjection;
            this.logMethodCalls = logMethodCalls;
            this.logLifetime = logLifetime;
            this.initializeTraceLogging = initializeTraceLogging;
        }

        /// <summary>
        /// Runs the start-up steps. With initializeWorkflow false the host initializes the trace
        /// logging of the tenants itself, after the start-up.
        /// </summary>
        public virtual void Run(bool initializeWorkflow = true)
        {
            if (this.initializeDependencyInjection)
            {
                DependencyInjector.Initialize(this.logMethodCalls);
            }

            if (this.logLifetime)
            {
                Logger.Log(LogMessage.Start, LogCategory.Lifetime);
            }

            if (this.initializeTraceLogging && initializeWorkflow)
            {
                using (CoreServiceChannelFactory<Core.Model.Interfaces.Services.ITenantService> factory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
                {
                    factory.CreateChannel().InitializeTraceLogging();
                }
            }
        }

        /// <summary>
        /// True when the refresh interval of the tenants' trace logging has passed since the last
        /// check.
        /// </summary>
        public bool CheckForTraceLoggingRefresh(DateTime lastCheckedTime)
        {
            return DateTime.Now - lastCheckedTime >= TimeSpan.FromMinutes(ApplicationSettings.TenantTraceLoggingRefreshIntervalInMins);
        }

        /// <summary>
        /// Releases the dependency injection container.
        /// </summary>
        public void Shutdown()
        {
            DependencyInjector.Uninitialize();
        }
    }
}
