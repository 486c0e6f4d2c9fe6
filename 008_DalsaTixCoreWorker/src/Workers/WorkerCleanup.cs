using Galtarix.DORDALIX.Services.Implementation.Helper;

namespace DalsaTix.Core.Worker.Workers
{
    /// <summary>
    /// The device management cleanup the DeviceManagementCleanupWorker runs once per interval.
    /// </summary>
    public class WorkerCleanup
    {
        /// <summary>
        /// Deletes the device (MFP) logs older than the system's MFP log retention period.
        /// </summary>
        public void PerformSystemCleanup()
        {
            GaltarixDeviceLogHelper.ClearRetentionPeriodDeviceLog();
        }
    }
}
