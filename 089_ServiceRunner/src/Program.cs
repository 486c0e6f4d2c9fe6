/*
 * Starts or stops a Windows service from the command line and reports the outcome as an exit code:
 * 0 for success, 1 for a bad command or a failed operation. The first argument is the verb, and
 * every argument is also parsed by MakeDict into KEY=VALUE settings. LOG_FILE turns on appended
 * log lines, and TS_STARTSERVICE gates starting. Stopping first tries to stop the older service
 * name and ignores any failure there, then stops the current service.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceProcess;

namespace ServiceRunner
{
    public class Program
    {
        private const string OldCpuServiceName = "GaltarixTransformationServerService";
        private const string CpuServiceName = "TungstenTransformationServerService";
        private const string TsStartServiceKeyName = "TS_STARTSERVICE";
        private const string LogFileKeyName = "LOG_FILE";
        public static void Main(string[] args)
        {
            // With no arguments there is no verb, so this exits 1 before any settings are read or
            // anything is logged.
            if (args.Length < 1)
            {
                Environment.Exit(1);
            }

            // The verb in args[0] is parsed too, but it only becomes a setting if it contains '='.
            var argsDict = MakeDict(args);
            var logEnabled = false;
            var logFile = string.Empty;
            if (argsDict.TryGetValue(LogFileKeyName, out var logFileValue))
            {
                logEnabled = true;
                logFile = logFileValue;
            }

            if (logEnabled)
            {
                string entry = $"{DateTime.Now}: ServiceRunner command line: {Environment.CommandLine}\n";
                // This write sits outside the try below, so an exception from it is not handled by
                // those catch blocks.
                File.AppendAllText(logFile, entry);
            }

            var start = false;
            switch (args[0])
            {
                case "start":
                    start = true;
                    if (!argsDict.ContainsKey(TsStartServiceKeyName))
                    {
                        // This is required as this value is explicitly checked
                        Environment.Exit(1);
                    }

                    // The comparison is case-sensitive, so "true" or "True" takes this exit-0 path
                    // instead of starting the service.
                    if (argsDict[TsStartServiceKeyName] != "TRUE")
                    {
                        // Return success but don't actually start the service
                        Environment.Exit(0);
                    }

                    break;
                case "stop":
                    start = false;
                    break;
                // Any verb other than exactly "start" or "stop" exits 1 without touching a
                // service.
                default:
                    Environment.Exit(1);
                    break;
            }

            try
            {
                if (logEnabled)
                {
                    string entry = $"{DateTime.Now}: ServiceRunner: {(start ? "Starting" : "Stopping")} the Transformation Server service.\n";
                    File.AppendAllText(logFile, entry);
                }

                if (!start)
                {
                    // Stop the old service as well as there's no longer an installer step to stop running services
                    try
                    {
                        using (var oldService = new ServiceController(OldCpuServiceName))
                        {
                            if (oldService.Status != ServiceControllerStatus.Stopped)
                            {
                                oldService.Stop();
                                // A timeout thrown by WaitForStatus here is also swallowed by the
                                // bare catch, so the current service is still stopped next.
                                oldService.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(125));
                            }
                        }
                    }
                    catch
                    {
                        // if we fail, the service might not be installed (upgrades etc).
                        // or we might have specified a custom service name.
                        // no issue, just swallow the exception and try to continue.
                    }
                }

                using (var service = new ServiceController(CpuServiceName))
                {
                    if (start)
                    {
                        // Start only requests the start and does not wait for Running, so exit 0
                        // means the request was accepted.
                        if (service.Status != ServiceControllerStatus.Running)
                        {
                            service.Start();
                        }
                    }
                    else
                    {
                        if (service.Status != ServiceControllerStatus.Stopped)
                        {
                            service.Stop();
                            // If the service is not stopped within 125 seconds, WaitForStatus
                            // throws TimeoutException, which is logged as still running and exits
                            // 1.
                            service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(125));
                        }
                    }
                }
            }
            catch (System.ServiceProcess.TimeoutException)
            {
                if (logEnabled)
                {
                    string entry = $"{DateTime.Now}: ServiceRunner: Transformation Server service still running.\n";
                    File.AppendAllText(logFile, entry);
                }
                Environment.Exit(1);
            }
            catch (Exception ex)
            {
                // Every other failure, such as a missing service or denied access, is logged with
                // its full exception text and exits 1.
                if (logEnabled)
                {
                    string entry = $"{DateTime.Now}: ServiceRunner: Error while {(start ? "starting" : "stopping")} the Transformation Server service: {ex}\n";
                    File.AppendAllText(logFile, entry);
                }
                Environment.Exit(1);
            }

            Environment.Exit(0);
        }

        /// <summary>
        /// Splits each argument at its first '=' only, so "A=b=c" gives key "A" and value "b=c".
        /// Arguments without '=' are skipped, a repeated key keeps its last value, and keys are
        /// case-sensitive.
        /// </summary>
        private static Dictionary<string, string> MakeDict(IReadOnlyList<string> args)
        {
            var argDict = new Dictionary<string, string>();
            foreach (var arg in args)
            {
                var argPair = arg.Split(new[] {'='}, 2);
                if (argPair.Length == 2)
                {
                    argDict[argPair[0]] = argPair[1];
                }
            }

            return argDict;
        }
    }
}
