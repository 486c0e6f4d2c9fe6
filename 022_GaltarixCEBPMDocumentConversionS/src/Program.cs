using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DocumentConversionService.Core;
using Galtarix.CEBPM.DocumentConversionService.Interfaces;
using System;
using System.Diagnostics;
using System.Reflection;
using System.ServiceModel;
using System.Threading;

namespace Galtarix.CEBPM.DocumentConversionService.Host
{
    class Program
    {
        private static OldLogger appLogger = null;

        static void Main(string[] args)
        {
            appLogger = OldLogger.GetAssemblyLogger<Program>();
            RunService(args);
        }

        private static void RunService(string[] args)
        {
            // A failure to read the version info only prints the message; startup continues.
            try
            {
                //Print the version of the service

                Assembly thisExe;
                thisExe = System.Reflection.Assembly.GetExecutingAssembly();

                FileVersionInfo file = FileVersionInfo.GetVersionInfo(thisExe.Location);
                appLogger.LogInfo("{0} Version: {1}", thisExe.GetName(), file.FileVersion);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            if (args.Length >= 1)
            {
                try
                {
                    if (args.Length == 3)
                    {
                        appLogger.LogInfo("Parameters: \"{0}\" \"{1}\" \"{2}\"", args[0], args[1], args[2]);
                    }
                    else
                        if (args.Length == 2)
                    {
                        appLogger.LogInfo("Parameters: \"{0}\" \"{1}\"", args[0], args[1]);
                    }
                    else
                        if (args.Length == 1)
                    {
                        appLogger.LogInfo("Parameter1: \"{0}\"", args[0]);
                    }

                    //lets see if a 'looks like' a process id was passed in, and if we can hook up the exit
                    try
                    {
                        int procPid;
                        // The second argument is read as the parent's process id. If it is not
                        // numeric, or the process cannot be found, the host keeps running without
                        // watching a parent.
                        if (int.TryParse(args[1], out procPid))
                        {
                            Process proc = Process.GetProcessById(procPid);
                            // Without this, Exited is never raised.
                            proc.EnableRaisingEvents = true;
                            proc.Exited += new EventHandler(ParentExited);
                        }
                    }
                    catch
                    {
                        //we really don't care if we can't get the parent process id
                    }

                    // AutoReset: a single Set from the service releases the one WaitOne below, and
                    // the handle is reset afterwards.
                    using (EventWaitHandle shutdownEvent = new EventWaitHandle(false, EventResetMode.AutoReset))
                    using (DocConvService service = new DocConvService(shutdownEvent))
                    using (ServiceHost host = new ServiceHost(service))
                    {
                        //NetNamedPipeBinding communicates between services on the same machine very efficiently.
                        //We will still write the requests as though they could come from anywhere, so that 
                        //later this service can run on a node and serve many machines
                        NetNamedPipeBinding binding = new NetNamedPipeBinding("documentConversionServiceBinding");
                        // args[0] must parse as an absolute URI. Otherwise the exception is logged
                        // by the outer catch and the host exits.
                        host.AddServiceEndpoint(typeof(IDocConvService), binding, new Uri(args[0]));
                        host.Open();

                        //Signal the client's event of the same name to tell it that startup is complete.
                        try
                        {
                            // The event is opened by the same string that was used as the pipe
                            // address, so the client must create a named event with exactly that
                            // name before launching. It is signalled only after Open, so the
                            // client connects once the endpoint is already listening.
                            using (EventWaitHandle eventToSignalWhenStartupComplete = EventWaitHandle.OpenExisting(args[0]))
                            {
                                eventToSignalWhenStartupComplete.Set();
                            }
                        }
                        catch (Exception ex)
                        {
                            appLogger.LogWarning("Unable to open event {0}. Error: {1}", args[0], ex.Message);
                        }

                        //AWAIT the signal from our service object that it is time to shut down
                        shutdownEvent.WaitOne();

                        // A zero timeout makes Close give up at once instead of waiting for
                        // in-flight calls to finish.
                        host.Close(TimeSpan.Zero);
                    }

                }
                catch (Exception ex)
                {
                    appLogger.LogError("Failed to execute service. Error: {0}", ex);
                }
            }
            else
            {
                // This is reached only when no arguments were given.
                appLogger.LogError("Usage: {0} <pipe name> <image folder path> [Service slot id]", System.Reflection.Assembly.GetExecutingAssembly().FullName);
            }

        }

        private static void ParentExited(object sender, EventArgs e)
        {
            appLogger.LogVerbose("The parent process has exited; now exiting. ");
            // Exit ends the process from the event's thread, so the using blocks in RunService do
            // not get to close the host.
            System.Environment.Exit(0);
        }

    }
}
