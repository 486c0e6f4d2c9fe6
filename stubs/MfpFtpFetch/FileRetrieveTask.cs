// Stand-in for the multifunction-printer FTP fetch connector that 008's FTP fetch worker and job
// thread hand their fetch tasks to (the device connector is not in the tree). Only the member the
// worker calls. No device uploads to this machine, so a fetch finds no files and does nothing.
namespace DalsaTix.Core.Worker.ThreadPools
{
    public class FileRetrieveTask
    {
        /// <param name="taskType">0 for batch files, 1 for log files, or the FTP fetch task type's value.</param>
        public void FetchMfpFiles(int taskType)
        {
        }
    }
}
