/*
 * Entry point with three modes, chosen by a single command-line argument. "-runLocally" runs the
 * server in the console until its stop event is signalled. "-requestStopServer" signals a named
 * global event and exits. Any other arguments run the process as a Windows service through
 * CpuServerService. Both server modes do the same setup in the same order: dependency injection,
 * trace logging, logger creation, then the version log.
 */
using System;
using System.ServiceProcess;
using System.Reflection;
using System.Diagnostics;
using System.Threading;
using System.Security.AccessControl;

using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.JALBEVIA.CPUServer.Core;
using Galtarix.JALBEVIA.CPUServer.Core.JALBEVIAServer;
using Galtarix.JALBEVIA.CPUServer.Core.Settings;
using DalsaTix.Common.Utilities;

namespace Galtarix.JALBEVIA.CPUServer.ServiceHost
{
    internal static class Program
    {
        private static Logger _logger;
        private const string RunLocallyCmdParameter = "-runLocally";
        private const string StopServerCmdParameter = "-requestStopServer";

        private static int Main(string[] args)
        {
            try
            {
                // The match is case-insensitive and needs exactly one argument, so "-runLocally"
                // combined with anything else falls through to service mode.
                if (args.Length == 1 && args[0].Equals(RunLocallyCmdParameter, StringComparison.OrdinalIgnoreCase))
                {
                    RunServerLocally(args);
                    return 0;
                }
                if (args.Length == 1 && args[0].Equals(StopServerCmdParameter, StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        // Only Modify rights are needed to signal the event; the process exits
                        // with 0 after a successful Set and with 1 when the event does not exist
                        // or access is denied.
                        var globalEvent = EventWaitHandle.OpenExisting("Global\\GALTARIX_CPUSERVER_STOP_REQUEST", EventWaitHandleRights.Modify);
                        globalEvent.Set();
                        Console.WriteLine("Server stop request sent");
                    }
                    catch (WaitHandleCannotBeOpenedException)
                    {
                        Console.WriteLine("Can't stop the server because no server is running");
                        return 1;
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        Console.WriteLine("Failed to request server stop (is the server run as windows service?):\r\n " + ex.Message);
                        return 1;
                    }
                    return 0;
                }

                DependencyInjector.Initialize();
                var serverApiFactory = new ServerApiFactory();
                serverApiFactory.TenantService.InitializeTraceLogging();
                _logger = Logger.GetTransServerLogger();
                LogProductVersion();
                
                using (var cpuServerService = new CpuServerService())
                {
                    var servicesToRun = new ServiceBase[]
                    {
                        cpuServerService
                    };

                    // Blocks until the service stops; the using block then disposes the service.
                    ServiceBase.Run(servicesToRun);
                }
                return 0;
            }
            catch (Exception ex)
            {
                // Exceptions thrown before the logger exists, such as during dependency injection
                // or trace logging setup, are rethrown instead of being turned into exit code 1.
                if (_logger == null)
                {
                    throw;
                }
                _logger.LogError("Tungsten Transformation Server service exception: {0}", ex.ToString());
                return 1;
            }
        }

        private static void LogProductVersion()
        {
            var assembly = Assembly.GetExecutingAssembly();
            FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(assembly.Location);
            _logger.LogInfo("{0} Product version: {1}", assembly.GetName(), fileVersion.ProductVersion);
            _logger.LogInfo($"Processor count: {Environment.ProcessorCount}");
        }

        private static void RunServerLocally(string[] args)
        {
            DependencyInjector.Initialize();
            var serverApiFactory = new ServerApiFactory();
            serverApiFactory.TenantService.InitializeTraceLogging();
            // Created only after trace logging is initialized, and LogProductVersion needs it to
            // be set.
            _logger = Logger.GetTransServerLogger();
            LogProductVersion();
            using (_logger.StartNewActivity("Running locally"))
            {
                CPUServerOptions cpuServerOptions = new DynamicCpuServerOptions(new WindowsCpuServerOptions(), serverApiFactory);
                using (var server = new ServerInstance(serverApiFactory, cpuServerOptions))
                {
                    // The full argument array, including "-runLocally", is passed to the server.
                    server.StartServer(args);
                    // Blocks this thread until the server's ExternalStopServerEvent is signalled;
                    // the server is then stopped and disposed.
                    server.ExternalStopServerEvent.WaitOne();
                    server.StopServer();
                }
            }
        }
    }
}
