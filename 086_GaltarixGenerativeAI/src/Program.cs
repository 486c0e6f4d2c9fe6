/*
 * Runs as a child process that hosts the chat service on a named pipe at the address given as the
 * first argument. An optional second argument is a parent process id: when that process ends, or
 * is already gone, this process exits with code 3. After opening the host, it sets a named event
 * whose name is the same address string, telling the launcher that the service is ready. It then
 * blocks until ExitProcess sets the shared auto-reset event, and closes the host.
 */
using System;
using System.ServiceModel;
using System.Threading;

using Galtarix.GenerativeAI.Interfaces;

namespace Galtarix.GenerativeAI
{
    class Program
    {
        private const int LostParentProcessExitCode = 3;

        static void Main(string[] args)
        {
            try
            {
                // A missing or non-numeric second argument means no parent is watched.
                if (args.Length >= 2 && int.TryParse(args[1], out var parentProcessId))
                {
                    HookUpExitEventToParentProcess(parentProcessId);
                }

                using (EventWaitHandle waitForExit = new EventWaitHandle(false, EventResetMode.AutoReset))
                {
                    var implementation = new ChatImpl(waitForExit);

                    using (ServiceHost serviceHost = new ServiceHost(implementation))
                    {
                        var binding = new NetNamedPipeBinding("GenerativeAIBinding");
                        // args[0] serves as both the pipe URI and the ready-event name; if it is
                        // missing, the outer catch prints the error and rethrows.
                        serviceHost.AddServiceEndpoint(typeof(IChatService), binding, new Uri(args[0]));
                        serviceHost.Open();

                        try
                        {
                            // The launcher must have created this event before starting the
                            // process, otherwise OpenExisting throws and the process ends.
                            using (EventWaitHandle chatCreatedEvent = EventWaitHandle.OpenExisting(args[0]))
                            {
                                chatCreatedEvent.Set();
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message);
                            throw;
                        }

                        waitForExit.WaitOne();
                        serviceHost.Close(TimeSpan.Zero);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
        }

        private static void HookUpExitEventToParentProcess(int parentProcessId)
        {
            // A negative id means there is no parent to watch.
            if (parentProcessId < 0)
            {
                return;
            }

            try
            {
                var parent = System.Diagnostics.Process.GetProcessById(parentProcessId);

                try
                {
                    parent.EnableRaisingEvents = true;
                    parent.Exited += ParentProcessExited;
                }
                catch { }

                // Covers a parent that exited before the handler was attached, since Exited would
                // never fire for it.
                if (parent.HasExited)
                {
                    ParentProcessExited(null, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                // Also reached when GetProcessById finds no such process, for example a parent
                // that is already gone.
                Environment.Exit(LostParentProcessExitCode);
            }
        }

        /// <summary>
        /// Runs on the process-exit event thread, or directly with a null sender from the HasExited
        /// check.
        /// </summary>
        private static void ParentProcessExited(object sender, EventArgs e)
        {
            Console.WriteLine("Parent process exited.");
            Environment.Exit(LostParentProcessExitCode);
        }
    }
}
