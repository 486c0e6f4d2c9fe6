using Microsoft.Win32;

namespace Galtarix.Server.Scheduler.Interface
{
    /// <summary>
    /// Settings of the scheduler read from the registry.
    /// </summary>
    public static class SchedulerHelperClass
    {
        /// <summary>Registry key of the transformation server.</summary>
        public const string RegistryKeyServer = @"SOFTWARE\Galtarix\Transformation\Server";

        /// <summary>
        /// Folder where the extraction process copies the folders it works on, for diagnosis; empty
        /// when no copies are taken.
        /// </summary>
        public static string RegistryValueSnapShotPath
        {
            get
            {
                using (var key = Registry.LocalMachine.OpenSubKey(RegistryKeyServer))
                {
                    return key == null ? null : key.GetValue("SnapShotPath") as string;
                }
            }
        }
    }
}
