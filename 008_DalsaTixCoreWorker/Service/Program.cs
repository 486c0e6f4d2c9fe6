using System;
using System.ServiceProcess;

namespace DalsaTix.Core.Worker.Service
{
    /// <summary>
    /// Runs the core worker: as a service (under the service manager or mono-service), or with
    /// -console in the console until Enter is pressed.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            CoreWorker worker = new CoreWorker();
            if (args.Length == 1 && args[0].Equals("-console", StringComparison.OrdinalIgnoreCase))
            {
                worker.StartWorker();
                Console.WriteLine("Core worker started; press Enter to stop.");
                Console.ReadLine();
                worker.StopWorker();
                return;
            }

            ServiceBase.Run(new ServiceBase[] { worker });
        }
    }
}
