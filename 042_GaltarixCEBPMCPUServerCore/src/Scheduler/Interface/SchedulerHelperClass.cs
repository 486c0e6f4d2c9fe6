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

        /// <summary>Licence codes handed to the extraction process, which no longer reads them.</summary>
        public const string ProjectCodeFake = "ProjectCodeFake";
        public const string ImageCodeFake = "ImageCodeFake";
        public const string XDocCodeFake = "XDocCodeFake";
        public const string RecognizerCodeFake = "RecognizerCodeFake";

        /// <summary>
        /// Path of ExtractionProcess.exe as the installation wrote it to the registry; null when absent.
        /// </summary>
        public static string RegistryKeyExtractionProcessFilePath
        {
            get
            {
                using (var key = Registry.LocalMachine.OpenSubKey(RegistryKeyServer))
                {
                    return key == null ? null : key.GetValue("ExtractionProcessPath") as string;
                }
            }
        }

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
