/*
 * Runs a WCF service in its own process, reachable over a named pipe. Main creates the logger and
 * then RunService logs the assembly version and checks for exactly three arguments. It watches the
 * parent process so this one exits with it, then opens a ServiceHost around a CsppService. Next it
 * sets a named event to tell the client the service is up, and blocks until the service's wait
 * handle is set.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.ProcessingService.Core;
using Galtarix.CEBPM.ProcessingService.Interfaces;
using Galtarix.CEBPM.ProcessingService.Interfaces.ErrorHandling;

namespace Galtarix.CEBPM.ProcessingService.Host
{
	internal class Program
	{
		/// <summary>
		/// Assigned in Main before RunService, which every log call depends on.
		/// </summary>
		private static OldLogger appLogger;
		private static void Main(string[] args)
		{
			appLogger = OldLogger.GetAssemblyLogger<Program>();
			RunService(args);
		}

		private static void RunService(string[] args)
		{
			try
			{
				var assembly = Assembly.GetExecutingAssembly();
                var versioninfo = FileVersionInfo.GetVersionInfo(assembly.Location);
				appLogger.LogInfo("{0} Version: {1}", assembly.GetName(), versioninfo.FileVersion);
            }
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}

			// args[0] is the endpoint URI and also the client's event name, args[1] goes to
			// CsppService, and args[2] is the parent process id.
			if (args.Length == 3)
			{
				try
				{
					appLogger.LogInfo("Parameters: \"{0}\" \"{1}\" \"{2}\"", args[0], args[1], args[2]);
					// A non-numeric id or a missing process is ignored, and the service then runs
					// without exit monitoring.
					try
					{
						int id;
						if (int.TryParse(args[2], out id))
						{
							var parent = System.Diagnostics.Process.GetProcessById(id);
							// Exited is not raised unless this is true.
							parent.EnableRaisingEvents = true;
							parent.Exited += ParentExited;
						}
					}
					catch
					{
					}
					// The handle starts unset and is given to CsppService. WaitOne below returns
					// only once it is set, and then both are disposed.
					using (EventWaitHandle waithandle = new EventWaitHandle(false, EventResetMode.AutoReset))
					using (CsppService service = new CsppService(waithandle, args[1]))
					{
						var host = new ServiceHost(service);
						// Mono's ServiceHost takes no behaviour from the service's attributes but ServiceBehavior; .NET takes
						// them all, so the fault behaviour is added where it is missing.
						if (!host.Description.Behaviors.Contains(typeof(ErrorHandlingBehaviorAttribute)))
							host.Description.Behaviors.Add((ErrorHandlingBehaviorAttribute)Attribute.GetCustomAttribute(typeof(CsppService), typeof(ErrorHandlingBehaviorAttribute)));
						var binding = new NetNamedPipeBinding("processingServiceBinding");
						host.AddServiceEndpoint(typeof(ICSPPService), binding, new Uri(args[0]));
						host.Open();

						// trigger event to let client know that service is up and running
						try
						{
							// OpenExisting throws if no event has that name. This is only logged,
							// and the service stays open.
							using (EventWaitHandle clientEvent = EventWaitHandle.OpenExisting(args[0]))
							{
								clientEvent.Set();
							}
						}
						catch (Exception ex)
						{
							appLogger.LogWarning("Unable to open event {0}. Error: {1}", args[0], ex.Message);
						}

						waithandle.WaitOne();
					}
				}
				catch (Exception ex)
				{
					appLogger.LogError("Failed to execute service. Error: {0}", ex);
				}
			}
			else
			{
				appLogger.LogError("Usage: {0} <pipe name> <image folder path> <parent process id>", Assembly.GetExecutingAssembly().FullName);
			}
		}

		private static void ParentExited(object sender, EventArgs e)
		{
			appLogger.LogVerbose("The parent process has exited; now exiting. ");
			// Ends the process from the Exited handler while the main thread is still blocked in
			// WaitOne.
			Environment.Exit(0);
		}
	}
}
