/*
 * Runs the server as a Windows service. The constructor builds a ServerInstance from a factory and
 * the options, and each service-control callback forwards to the matching server method and logs
 * the result. Failures in start, pause, continue, custom commands and shutdown are logged and
 * rethrown to ServiceBase. Failures in stop are logged and turned into exit code 1 instead. OnStop
 * disposes the server and clears the field, so the instance cannot be started again. MyStopService
 * lets the server end the service itself with a chosen exit code.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.ServiceProcess;

using Galtarix.CEBPM.CPUServer.Core;

namespace Galtarix.CEBPM.CPUServer.ServiceHost
{
    internal class CPUServerService : ServiceBase
    {
        private static readonly Common.Diagnostics.Logger Logger =
            Common.Diagnostics.Logger.GetAssemblyLogger<CPUServerService>();

        /// <summary>
        /// Set once in the constructor and cleared only by OnStop. OnStart and Dispose(bool) test
        /// this field for null.
        /// </summary>
        private ServerInstance _server;
        private IContainer components;

        public CPUServerService(CPUServerOptions options)
        {
            _server = new ServerInstance(new Core.CEBPMServer.ServerApiFactory(), options);

            InitializeComponent();

            // These flags make the service control manager send pause/continue requests and system
            // shutdown notices, which ServiceBase routes to OnPause, OnContinue and OnShutdown.
            CanPauseAndContinue = true;
            CanShutdown = true;
        }

        protected override void OnStart(string[] args)
        {
            try
            {
                // The field is null only after OnStop has disposed the server, so a start after a
                // stop is rejected.
                if (_server == null)
                {
                    throw new InvalidOperationException("Server is already shut down");
                }

                // RequestAdditionalTime is the ServiceBase method that asks the service control
                // manager for a longer start timeout. MyStopService records an exit code and stops
                // the service. Both are passed to the server as callbacks.
                _server.StartServer(args, RequestAdditionalTime, MyStopService);

                Logger.LogInfo("Server is started");
            }
            catch (Exception ex)
            {
                Logger.LogError("Windows service OnStart: {0}", ex.ToString());

                // A nonzero ExitCode is reported to the service control manager when the service
                // stops. Rethrowing makes ServiceBase treat the start as failed.
                ExitCode = 1064;

                throw;
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one never rethrows. Stop and dispose errors only set
        /// ExitCode to 1, so the stop always completes.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Nowhere to report except for log")]
        protected override void OnStop()
        {
            try
            {
                _server.StopServer();
            }
            catch (Exception ex)
            {
                Logger.LogWarning("Windows service OnStop: {0}", ex.ToString());
                ExitCode = 1;
            }
            finally
            {
                // The server is disposed even when StopServer threw. Clearing the field keeps
                // Dispose(bool) from disposing it again and makes a later OnStart throw. If
                // Dispose throws, the field stays set.
                try
                {
                    _server.Dispose();
                    _server = null;
                }
                catch (Exception ex)
                {
                    Logger.LogWarning("Windows service OnStop disposing fail: {0}", ex.ToString());
                    ExitCode = 1;
                }

                // Logged whether or not stopping or disposing failed; ExitCode is the only sign of
                // failure.
                Logger.LogInfo("Server is fully stopped");
            }
        }

        protected override void OnPause()
        {
            try
            {
                _server.PauseServer();
                Logger.LogInfo("Server is paused");
            }
            catch (Exception ex)
            {
                Logger.LogError("Windows service OnPause: {0}", ex.ToString());

                throw;
            }
        }

        protected override void OnContinue()
        {
            try
            {
                _server.ContinueServer();
                Logger.LogInfo("Server is continued");
            }
            catch (Exception ex)
            {
                Logger.LogError("Windows service OnContinue: {0}", ex.ToString());

                throw;
            }
        }

        protected override void OnCustomCommand(int command)
        {
            try
            {
                Logger.LogInfo("Server gets custom command {0}", command);
                _server.CustomCommand(command);
            }
            catch (Exception ex)
            {
                Logger.LogError("Windows service OnCustomCommand: {0}", ex.ToString());

                throw;
            }
        }

        protected override void OnShutdown()
        {
            try
            {
                _server.ShutdownServer();
                Logger.LogInfo("Server is shut down.");
            }
            catch (Exception ex)
            {
                Logger.LogError("Windows service OnShutdown: {0}", ex.ToString());

                throw;
            }
        }

        private void MyStopService(int exitCode)
        {
            // ExitCode is set before Stop, which runs OnStop, so the code is already in place when
            // the stop is reported. A failure inside OnStop can still change it to 1.
            ExitCode = exitCode;
            Stop();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // This is skipped after OnStop, which leaves the field null. It only disposes a server
            // that was never stopped through the service.
            if (disposing && _server != null)
            {
                _server.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();

            ServiceName = "GaltarixTransformationServerService";
        }

        #endregion
    }
}
