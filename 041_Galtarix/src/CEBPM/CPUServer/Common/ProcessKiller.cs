/*
 * Kills the running processes that have a given name, and waits for such processes to disappear.
 * Both methods log failures instead of throwing them. KillBackgroundProcesses asks each match to
 * stop and disposes every Process handle it received. WaitForBackgroundProcessesToDie polls the
 * count through CountProcesses once a second until it reaches zero or stops changing. Because Kill
 * returns without waiting for the exit, a caller can kill first and then wait.
 */
using System.Diagnostics;
using System.Threading;

using Galtarix.CEBPM.CPUServer.Common.Diagnostics;

namespace Galtarix.CEBPM.CPUServer.Common
{
    public static class ProcessKiller
    {
        private static readonly Logger Logger = Logger.GetTransServerLogger();

        public static void KillBackgroundProcesses(string processName)
        {
            try
            {
                // A failure in this lookup falls to the outer catch, so the method returns without
                // killing anything.
                Process[] backgroundProcesses = System.Diagnostics.Process.GetProcessesByName(processName);

                foreach (System.Diagnostics.Process process in backgroundProcesses)
                {
                    // Each process has its own try, so one failed kill does not stop the rest.
                    try
                    {
                        Logger.LogVerbose("Killing background process {0} with ID = {1}", processName, process.Id);
                        process.Kill();
                    }
                    catch (System.Exception exc)
                    {
                        Logger.LogWarning("Failed to kill background process {0} with ID = {1}:\n{2}", processName, process.Id, exc);
                    }
                    finally
                    {
                        // Disposes the handle whether or not Kill threw.
                        process.Dispose();
                    }
                }
            }
            catch (System.Exception exc)
            {
                Logger.LogWarning("KillBackgroundProcesses got an exception while searching for background processes named {0}.\n{1}", processName, exc);
            }
        }

        /// <summary>
        /// Waits until all processes of a given name disappear, unless nothing changes for a given number of seconds.
        /// </summary>
        /// <returns>Returns <b>true</b> if the processes are gone, <b>false</b> otherwise.</returns>
        public static bool WaitForBackgroundProcessesToDie(string processName, int secondsOfNoChange = 5)
        {
            using (Logger.StartNewActivity("WaitForBackgroundProcessesToDie waiting for background processes named {0} : {1} secondsOfNoChange", processName, secondsOfNoChange))
                try
                {
                    int noChangeCount = 0;
                    int backgroundProcessesCount = CountProcesses(processName);

                    // The no-change counter resets whenever the count moves. With
                    // secondsOfNoChange 5, counts 3,3,2,2,2,2,2,2 reset once at the drop and end
                    // after five unchanged polls, returning false.
                    while (noChangeCount < secondsOfNoChange && backgroundProcessesCount > 0)
                    {
                        Thread.Sleep(1000);

                        int newBackgroundProcessCount = CountProcesses(processName);

                        if (newBackgroundProcessCount != backgroundProcessesCount)
                        {
                            noChangeCount = 0;
                            backgroundProcessesCount = newBackgroundProcessCount;
                        }
                        else
                        {
                            noChangeCount++;
                        }
                    }

                    // Returns true when the count is already zero on entry, without sleeping.
                    return backgroundProcessesCount == 0;
                }
                catch (System.Exception exc)
                {
                    Logger.LogWarning("WaitForBackgroundProcessesToDie got an exception while searching for background processes named {0}.\n{1}", processName, exc);
                    // An exception while counting is reported as not gone.
                    return false;
                }
        }

        private static int CountProcesses(string processName)
        {
            // Only the count is needed, so each handle is disposed at once.
            Process[] processes = Process.GetProcessesByName(processName);
            foreach (Process process in processes)
            {
                process.Dispose();
            }
            return processes.Length;
        }
    }
}
