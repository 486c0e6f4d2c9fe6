/*
 * Entry point: starts a worker thread running PollingWorkerThreadFunction, then creates and starts
 * KonicaMinoltaService, printing the message of any exception thrown during either step.
 */
using System;
using System.Threading;

namespace Galtarix.DORDALIX.KonicaMinolta
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                Thread dataManagerPollingWorkerThread = new Thread(PollingWorkerThreadFunction);
                dataManagerPollingWorkerThread.Start();

                var service = new KonicaMinoltaService();
                service.StartService();
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
        }

        private static void PollingWorkerThreadFunction()
        {
        }

    }
}
