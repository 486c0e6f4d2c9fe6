/*
 * Deletes aged temporary files from the Generated Documents folder under the machine's common
 * application data path. It cleans the shared folder first, then the same folder inside each
 * Tenants subfolder whose name ends in _dev or _live. A file is deleted once its last access time
 * is older than the configured TempImagesAgeCriteria. Failures are logged and swallowed, both for
 * the whole pass and for each file.
 */
using System;
using System.IO;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;

namespace Galtarix.TaldeRo.DocumentServices.Common
{
    public class ImagingUtilities
    {
        private const string TargetFolder = "Generated Documents";
        private const string TenantsFolder = "Tenants";
        private const string TaldeRoFolder = @"Galtarix\TaldeRo";

        private static readonly string MainPath;

        static ImagingUtilities()
        {
            string commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // For example, a common data folder of C:\ProgramData gives
            // C:\ProgramData\Galtarix\TaldeRo.
            MainPath = Path.Combine(commonAppData, TaldeRoFolder);
        }

        public static void DoCleanupTemporaryFiles()
        {
            NoThrowAction(() =>
            {
                if (!Directory.Exists(MainPath))
                    return;

                // Clean up the default folder before checking tenants
                // because we can run this code even before the config tables get upgraded to this release
                string targetPath = Path.Combine(MainPath, TargetFolder);
                DeleteOldFiles(targetPath);

                string tenantsPath = Path.Combine(MainPath, TenantsFolder);
                if (!Directory.Exists(tenantsPath))
                    return;

                // The patterns match only directory names ending in _dev or _live, for example
                // "t1_dev"; other tenant folders are skipped.
                foreach (var path in Directory.EnumerateDirectories(tenantsPath, "*_dev"))
                    DeleteOldFiles(Path.Combine(path, TargetFolder));
                foreach (var path in Directory.EnumerateDirectories(tenantsPath, "*_live"))
                    DeleteOldFiles(Path.Combine(path, TargetFolder));
            });
        }

        private static void DeleteOldFiles(string path)
        {
            if (!Directory.Exists(path))
                return;

            // Each file gets its own NoThrowAction, so a failing file is logged and the loop moves
            // on.
            foreach (var fileName in Directory.EnumerateFiles(path))
            {
                string currentFileName = fileName;
                NoThrowAction(() =>
                {
                    // With a two-day criterion, a file last accessed three days ago is deleted,
                    // and one accessed yesterday stays.
                    if (File.GetLastAccessTime(currentFileName) < DateTime.Now.Subtract(ConfigurationManager.TempImagesAgeCriteria))
                        File.Delete(currentFileName);
                });
            }
        }

        /// <summary>
        /// Catches every Exception and logs it, so no error reaches the caller.
        /// </summary>
        private static void NoThrowAction(System.Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                LogTool.LogExceptionError(e);
            }
        }
    }
}
