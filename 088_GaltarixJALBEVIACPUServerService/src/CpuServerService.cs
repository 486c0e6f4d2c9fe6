/*
 * Hosts the server as a Windows service and maps each service control event onto the matching
 * ServerInstance call. The constructor builds the options and the ServerInstance up front. In
 * cloud OCR mode it also installs an Application Insights tracker when that tracker initializes.
 * OnStop stops, disposes and clears the server, so the instance cannot be started again
 * afterwards. Failures in start, pause, continue, custom commands and shutdown are logged and
 * rethrown so the service controller sees them, while stop failures only set a nonzero exit code.
 */
using System;
using System.ServiceProcess;
using System.ComponentModel;

using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.JALBEVIA.CPUServer.Core;
using Galtarix.JALBEVIA.CPUServer.Core.JALBEVIAServer;
using Galtarix.JALBEVIA.CPUServer.Core.Execution;
using Galtarix.JALBEVIA.CPUServer.Core.Settings;

namespace Galtarix.JALBEVIA.CPUServer.ServiceHost
{
    internal class CpuServerService : ServiceBase
    {
        private readonly Logger _logger;
        private ServerInstance _server;
        private IContainer components;

        public CpuServerService()
        {
            _logger = Logger.GetTransServerLogger();

            var serverApiFactory = new ServerApiFactory();
            var cpuServerOptions = new DynamicCpuServerOptions(new WindowsCpuServerOptions(), serverApiFactory);
            var cloudOcrMode = Utilities.GetConfigItem("CloudOCRMode", false);
            // When CloudOCRMode is false, or Initialize returns false, EventTracker is left as it
            // was.
            if (cloudOcrMode)
            {
                var appInsightsTracker = new AppInsightsTracker();
                if (appInsightsTracker.Initialize())
                {
                    EventTracker.SetTracker(appInsightsTracker);
                }
            }
            _server = new ServerInstance(serverApiFactory, cpuServerOptions);
            
            InitializeComponent();
            CanPauseAndContinue = true;
            CanShutdown = true;
        }

        protected override void OnStart(string[] args)
        {
            try
            {
                // _server is null only after OnStop has disposed and cleared it.
                if (_server == null)
                {
                    throw new InvalidOperationException("Server is already shut down");
                }

                // RequestAdditionalTime lets the server ask the service controller for more
                // startup time, and MyStopService lets it stop the service with its own exit code.
                _server.StartServer(args, RequestAdditionalTime, MyStopService);
                _logger.LogInfo("Server is started");
            }
            catch (Exception ex)
            {
                _logger.LogError("Windows service OnStart: {0}", ex.ToString());
                // The exit code is set before rethrowing so the failed start reports it.
                ExitCode = 1064;
                throw;
            }
        }

        protected override void OnStop()
        {
            try
            {
                _server.StopServer();
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Windows service OnStop: {0}", ex.ToString());
                ExitCode = 1;
            }
            finally
            {
                // Disposal runs even when StopServer threw, and the field is cleared only when
                // Dispose succeeds.
                try
                {
                    _server.Dispose();
                    _server = null;
                }
                catch (Exception ex)
                {
                    _logger.LogWarning("Windows service OnStop disposing fail: {0}", ex.ToString());
                    ExitCode = 1;
                }
                _logger.LogInfo("Server is fully stopped");
            }
        }

        protected override void OnPause()
        {
            try
            {
                _server.PauseServer();
                _logger.LogInfo("Server is paused");
            }
            catch (Exception ex)
            {
                _logger.LogError("Windows service OnPause: {0}", ex.ToString());
                throw;
            }
        }

        protected override void OnContinue()
        {
            try
            {
                _server.ContinueServer();
                _logger.LogInfo("Server is continued");
            }
            catch (Exception ex)
            {
                _logger.LogError("Windows service OnContinue: {0}", ex.ToString());
                throw;
            }
        }

        protected override void OnCustomCommand(int command)
        {
            try
            {
                _logger.LogInfo("Server gets custom command {0}", command);
                _server.CustomCommand(command);
            }
            catch (Exception ex)
            {
                _logger.LogError("Windows service OnCustomCommand: {0}", ex.ToString());
                throw;
            }
        }

        protected override void OnShutdown()
        {
            try
            {
                // Unlike OnStop, this neither disposes nor clears the server.
                _server.ShutdownServer();
                _logger.LogInfo("Server is shut down.");
            }
            catch (Exception ex)
            {
                _logger.LogError("Windows service OnShutdown: {0}", ex.ToString());
                throw;
            }
        }

        private void MyStopService(int exitCode)
        {
            // Set before Stop so this code is the one reported when the service ends.
            ExitCode = exitCode;
            Stop();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // The null check covers the normal case, where OnStop has already disposed and cleared
            // the server.
            if (disposing && (_server != null))
            {
                _server.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.ServiceName = "TungstenTransformationServerService";
        }
    }
}
