/*
 * Runs a processing service as a WCF named-pipe endpoint in its own process. Main uses an optional
 * third argument as a slot id for the configuration switch and sets up the logger before
 * RunService does anything. RunService opens a ServiceHost at the pipe URI given as the first
 * argument. It then sets an existing named event of that same name to tell the launcher the
 * endpoint is open. Finally it blocks until forceProcessQuit, which is handed to the service, is
 * set.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.ServiceModel;
using System.Threading;

using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.ProcessingService.Core;
using Galtarix.CEBPM.ProcessingService.Interfaces;

namespace Galtarix.CEBPM.ProcessingService.Host
{
  internal static class Program
  {
    private static Logger appLogger;

    private static void Main(string[] args)
    {
      // With exactly two arguments the slot id is empty.
      string slotId = args.Length == 3 ? args[2] : string.Empty;
      using (AppConfig.Change(slotId))
      {
        // Must be set before RunService, which logs through it straight away.
        appLogger = Logger.GetAssemblyLogger<WindowsCSPPService>();

        // pipe name, image path
        RunService(args);
      }
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Nowhere to report except for log")]
    private static void RunService(string[] args)
    {

      Assembly assemblyInfo = Assembly.GetExecutingAssembly();
      FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(assemblyInfo.Location);
      appLogger.LogInfo("{0} Version: {1}", assemblyInfo.GetName(), fileVersion.FileVersion);

      if (args.Length == 2 || args.Length == 3)
      {
        // log parameters
        if (args.Length == 3)
        {
          appLogger.LogInfo("Parameters: \"{0}\" \"{1}\" \"{2}\"", args[0], args[1], args[2]);
        }
        else if (args.Length == 2)
        {
          appLogger.LogInfo("Parameters: \"{0}\" \"{1}\"", args[0], args[1]);
        }

        try
        {
          // Starts unset and auto-resets, so the single WaitOne below returns after one Set.
          using (EventWaitHandle forceProcessQuit = new EventWaitHandle(false, EventResetMode.AutoReset))
          using (WindowsCSPPService service = new WindowsCSPPService(forceProcessQuit, args[1]))
          using (ServiceHost serviceHost = new ServiceHost(service))
          {
            NetNamedPipeBinding binding = new NetNamedPipeBinding("processingServiceBinding");

            serviceHost.AddServiceEndpoint(typeof(ICSPPService), binding, new Uri(args[0]));
            serviceHost.Open();

            try
            {
              // If the launcher's event cannot be opened, only a warning is logged and the host
              // stays open and waits.
              using (EventWaitHandle launcherEvent = EventWaitHandle.OpenExisting(args[0]))
              {
                launcherEvent.Set();
              }
            }
            catch (Exception x)
            {
              appLogger.LogWarning("Unable to open event {0}. Error: {1}", args[0], x.Message);
            }

            // Returning from here leaves the using blocks, which dispose the host, then the
            // service, then the handle.
            forceProcessQuit.WaitOne();
          }
        }
        catch (Exception x)
        {
          // Any setup failure, including failing to open the host, ends the process with only this
          // log entry.
          appLogger.LogError("Failed to execute service. Error: {0}", x);
        }
      }
      else
      {
        appLogger.LogError("Usage: {0} <pipe name> <image folder path> [Service slot id]", Assembly.GetExecutingAssembly().FullName);
      }
    }
  }

  internal class WindowsCSPPService : CSPPService
  {
    public WindowsCSPPService(EventWaitHandle forceProcessQuit, string imagePath) : base(forceProcessQuit, imagePath) { }
  }
}
