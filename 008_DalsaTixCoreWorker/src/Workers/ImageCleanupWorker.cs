/*
 * Deletes stale files on a fixed interval from the "Generated Documents" folder under the root
 * output path and from each tenant folder's "Generated Documents" folder. A file counts as stale
 * when its last access time is older than TempImagesAgeCriteria. NoThrowAction wraps both the
 * whole folder scan and each single file check, so one failure is logged and handled without
 * stopping the loop.
 */
namespace DalsaTix.Core.Worker.Workers
{
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Utilities;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Threading;
    using DalsaTix.Common.Configuration;

    /// <summary>
    /// Worker to cleanup temporary files
    /// </summary>
    public class ImageCleanupWorker
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageCleanupWorker"/> class.
        /// </summary>
        public ImageCleanupWorker()
        {
            //Noop
        }

        /// <summary>
        /// Work for the thread
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        public void DoWork()
        {
            try
            {
                // Cleanup errors are absorbed by NoThrowAction, so only an exception from the
                // sleep or the settings escapes the loop, and that ends DoWork.
                while (true)
                {
                    DoCleanupTemporaryFiles();

                    Thread.Sleep(TimeSpan.FromMinutes(ApplicationSettings.DocumentCleanUpWaitTimeInMinutes));
                }
            }
            catch (ThreadAbortException)
            {
                // gracefully exit
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(true, ex);
            }
        }

        private static void DoCleanupTemporaryFiles()
        {
            string mainPath = FileAccessor.GetRootOutputFolderPath;
            // This outer wrapper covers directory enumeration: a failure while listing the tenant
            // folders stops the remaining folders for this pass only.
            NoThrowAction(() =>
            {
                DeleteOldFiles(Path.Combine(mainPath, "Generated Documents"));
                string tenantsPath = Path.Combine(mainPath, "Tenants");
                if (Directory.Exists(tenantsPath))
                {
                    foreach (string folder in Directory.EnumerateDirectories(tenantsPath))
                    {
                        DeleteOldFiles(Path.Combine(folder, "Generated Documents"));
                    }
                }
            });
        }

        /// <summary>
        /// Only files directly inside the folder are checked, not those in subfolders. A missing
        /// folder is skipped silently.
        /// </summary>
        private static void DeleteOldFiles(string path)
        {
            if (Directory.Exists(path))
            {
                foreach (string file in Directory.EnumerateFiles(path))
                {
                    NoThrowAction(() =>
                    {
                        // The comparison uses local time. For example, with a criteria of 2 days,
                        // a file last accessed 3 days ago is deleted, while one accessed yesterday
                        // is kept.
                        if (File.GetLastAccessTime(file) < DateTime.Now.Subtract(ApplicationSettings.TempImagesAgeCriteria))
                        {
                            File.Delete(file);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Execute the action without throwing an exception
        /// </summary>
        /// <param name="action">Action to execute</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception not needed")]
        private static void NoThrowAction(Action action)
        {
            try
            {
                action.Invoke();
            }
            catch (Exception ex)
            {
                // The exception is both logged and passed to the exception handler, and is then
                // swallowed so the caller continues with the next file or pass.
                Logger.Log(LogMessage.UnhandledException, LogCategory.Error, new object[] { ex });
                ExceptionHandler.ProcessException(true, ex);
            }
        }
    }

}
