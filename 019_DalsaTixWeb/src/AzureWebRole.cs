using System;
using System.Threading;
using DalsaTix.Azure.Common.Configuration;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Factories;
using Microsoft.WindowsAzure.ServiceRuntime;

namespace DalsaTix.Web
{
    /// <summary>
    /// Azure role entry point that configures monitoring at startup and delays shutdown so
    /// in-flight connections can drain.
    /// </summary>
    public class AzureWebRole : RoleEntryPoint
    {
        public override bool OnStart()
        {
            // Runs first so that the configuration objects created below can resolve their
            // dependencies.
            DependencyInjector.Initialize(false);

            ApplicationInsightsConfiguration insightsConfig = new ApplicationInsightsConfiguration();

            insightsConfig.Configure();

            // Role-specific configuration is applied only outside cloud OCR mode; monitoring is
            // configured in both modes.
            if (!ApplicationSettings.IsInCloudOCRMode)
            {
                Core.Model.Interfaces.Azure.IWebRoleConfig web = AzureFactory.CreateWebRoleConfig();

                web.Configure();
            }
            
            return base.OnStart();
        }

        public override void Run()
        {
            Logger.Log(LogMessage.Start, LogCategory.Lifetime);

            base.Run();
        }

        /// <summary>
        /// This method is called when the WebRole is being taken out of rotation.
        /// This is an opportunity to destroy services that were initialized in
        /// <see cref="AzureWebRole.OnStart"/> or otherwise cleanup resources used by the role.
        /// The method blocks for the configured number of seconds to allow the networking stack
        /// to drain connections before exiting the role.
        /// </summary>
        public override void OnStop()
        {
            short waitSeconds = ApplicationSettings.WebRoleShutDownWaitTimeInSeconds;

            Logger.Log(LogMessage.OnStopStarted, LogCategory.Lifetime, waitSeconds);

            // Blocks the stopping thread for the whole wait; a value of zero skips the delay.
            Thread.Sleep(TimeSpan.FromSeconds(waitSeconds));

            Logger.Log(LogMessage.OnStopCompleted, LogCategory.Lifetime);

            base.OnStop();
        }
    }
}
