/*
 * Runs the extraction service on the named-pipe address given in args[0] and blocks until
 * ServiceQuitSignal is set, then closes the host. An optional second argument names an existing
 * event that is set after the host opens. A missing first argument or a failure to open is logged
 * with its inner-exception chain, and the process then ends.
 */
using System;
using System.Diagnostics;
using System.Security.AccessControl;
using System.ServiceModel;
using System.Threading;
using Galtarix.Server.Scheduler.Interface;

namespace Galtarix.Server.ExtractionProcess {
  static class Program {
    /// <summary>
    /// AutoReset, so one Set releases the single WaitOne in Main; QuitProcess sets it, and so does
    /// an access failure below.
    /// </summary>
    public static readonly EventWaitHandle ServiceQuitSignal = new EventWaitHandle(false, EventResetMode.AutoReset);

    public static void Main(string[] args) {
      SchedulerLogger logger = SchedulerLogger.GetInstance();
      ServiceHost serviceHost = null;
      try {
        serviceHost = new ServiceHost(typeof(ExtractionProcessImpl));
        var namedPipeLocation = new Uri(args[0]);
        // A 24-hour receive timeout keeps an idle client channel open for up to a day.
        var namedPipeBinding = new NetNamedPipeBinding { ReceiveTimeout = new TimeSpan(24, 0, 0) };
        serviceHost.AddServiceEndpoint(typeof(IExtractionProcess), namedPipeBinding, namedPipeLocation);
        serviceHost.Open();

        if (args.Length == 2) {
          try {
            // Opens the event only with Modify rights, which is enough to Set it.
            EventWaitHandle quitEvent = EventWaitHandle.OpenExisting(args[1], EventWaitHandleRights.Modify);
            quitEvent.Set();
          }
          catch (WaitHandleCannotBeOpenedException e) {
            logger.LogExtractionProcess(LogLevel.logLevelWarn, Process.GetCurrentProcess().Id, String.Format("Extraction process is called with global mutex name \"{0}\", but mutex is not created.\n{1}", args[1], e));
          }
          catch (UnauthorizedAccessException e) {
            logger.LogExtractionProcess(LogLevel.logLevelError, Process.GetCurrentProcess().Id, String.Format("Incorrect access rights to global mutex with the name \"{0}\".\n{1}", args[1], e));
            // Without access rights the process quits at once, because WaitOne below returns
            // immediately.
            Program.ServiceQuitSignal.Set();
          }
        }

        Program.ServiceQuitSignal.WaitOne();
      } catch (Exception e) {
        Console.WriteLine(e.Message);
        logger.LogExtractionProcess(LogLevel.logLevelError, Process.GetCurrentProcess().Id, String.Format("Error in Main:\n{0}", e.Message));
        for (Exception e1 = e.InnerException; e1 != null; e1 = e1.InnerException)
          logger.LogExtractionProcess(LogLevel.logLevelError, Process.GetCurrentProcess().Id, String.Format("(next) inner exception:\n{0}", e1.Message));
      } finally {
        Console.WriteLine("Terminating...");
        try {
          // Gives the host one second to close; if closing throws, it is aborted instead.
          if (serviceHost != null)
            serviceHost.Close(new TimeSpan(0, 0, 1));
        } catch {
          if (serviceHost != null)
            serviceHost.Abort();
        }
      }
    }
  }
}
