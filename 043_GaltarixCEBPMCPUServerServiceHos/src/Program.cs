/*
 * Entry point with three modes, chosen when there is exactly one command-line argument.
 * "-runLocally" runs the server in the current process until its external stop event fires.
 * "-requestStopServer" signals a named global event to ask a running server to stop. Any other
 * arguments run the process as a Windows service through ServiceBase.Run. The process returns 0 on
 * success and 1 on failure, and unexpected exceptions are logged.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Security.AccessControl;
using System.ServiceProcess;
using System.Threading;

using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core;

namespace Galtarix.CEBPM.CPUServer.ServiceHost
{
    internal static class Program
    {
        private static readonly Logger Logger = Logger.GetAssemblyLogger<ServerInstance>();

        /// <summary>
        /// Both switches are compared case-insensitively and only when they are the sole argument.
        /// </summary>
        private const string RunLocallyCmdParameter = "-runLocally";
        private const string StopServerCmdParameter = "-requestStopServer";

        private static int Main(string[] args)
        {
            try
            {
                // "-RUNLOCALLY" matches. "-runLocally extra" has two arguments, so it falls
                // through to service mode.
                if (args.Length == 1
                    && args[0].Equals(RunLocallyCmdParameter, StringComparison.OrdinalIgnoreCase))
                {
                    RunServerLocally(args);

                    return 0;
                }

                EventWaitHandle stopEvent;
                if (args.Length == 1
                    && args[0].Equals(StopServerCmdParameter, StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        // The event must already exist, created by a running server; otherwise
                        // OpenExisting throws WaitHandleCannotBeOpenedException. The "Global\"
                        // prefix names an object in the system-wide namespace, and Modify rights
                        // are enough to call Set.
                        stopEvent = EventWaitHandle.OpenExisting(
                            "Global\\GALTARIX_CPUSERVER_STOP_REQUEST", EventWaitHandleRights.Modify);
                        stopEvent.Set();
                        Console.WriteLine("Server stop request sent");
                    }
                    catch (WaitHandleCannotBeOpenedException)
                    {
                        Console.WriteLine("Can't stop the server because no server is running");
                        return 1;
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        // Access denial is written to the log, not the console, and also yields
                        // exit code 1.
                        Logger.LogError("Failed to request server stop (is the server run as windows service?):\n " + ex.Message);
                        return 1;
                    }

                    return 0;
                }

                LogProductVersion();

                // ServiceBase.Run blocks until the service stops, so the using block disposes the
                // service only after it has finished running.
                using (var service = new CPUServerService(new WindowsCPUServerOptions()))
                {
                    ServiceBase[] servicesToRun = new ServiceBase[]
                    {
                        service
                    };

                    ServiceBase.Run(servicesToRun);
                }

                return 0;
            }
            catch (Exception ex)
            {
                Logger.LogError("Galtarix Transformation Server service exception: {0}", ex.ToString());
                return 1;
            }
        }

        private static void LogProductVersion()
        {
            var versionAssembly = Assembly.GetExecutingAssembly();
            var fileVersion = FileVersionInfo.GetVersionInfo(versionAssembly.Location);
            Logger.LogInfo("{0} Product version: {1}", versionAssembly.GetName(), fileVersion.ProductVersion);
        }

        private static void RunServerLocally(string[] args)
        {
            LogProductVersion();

            using (Logger.StartNewActivity("Running locally"))
            {
                using (var server = new ServerInstance(new Core.CEBPMServer.ServerApiFactory(), new WindowsCPUServerOptions()))
                {
                    // The argument array still holds "-runLocally" when it is passed to the
                    // server.
                    server.StartServer(args);
                    // Blocks the main thread until the server's external stop event is signaled,
                    // then stops the server. The using block disposes it afterward.
                    server.ExternalStopServerEvent.WaitOne();
                    server.StopServer();
                }
            }
        }
    }
}
