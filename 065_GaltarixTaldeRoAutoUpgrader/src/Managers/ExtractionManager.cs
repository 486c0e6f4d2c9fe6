/*
 * Unpacks downloaded installation media into ConfigurationData.TargetDirectory, reading the
 * archive or image named by ConfigurationData.TargetFilePath, so both values must be set before
 * either public method runs. Zip media is expanded entry by entry, with a check that keeps every
 * output inside the target directory. A UDF disc image is walked recursively by ExtractDirectory,
 * which uses AppendDirectory to create each level. Both paths move the interactive progress bar
 * from 52 to 90 percent and add a success or error message to the caller's log. On failure they
 * mark the log as errored, write to the shared logger and rethrow.
 */
namespace Galtarix.TaldeRo.AutoUpgrader.Managers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using System.IO.Compression;
    using DataModel;
    using DalsaTix.Common.Logging;
    using Galtarix.TaldeRo.AutoUpgrader.Upgrade;
    using DiscUtils.Udf;

    /// <summary>
    /// ExtractionManager manager
    /// </summary>
    public static class ExtractionManager
    {
        /// <summary>
        /// This method is used to extract installation media files from T3 installation zip setup
        /// </summary>
        /// <param name="installLog">Log for status</param>
        /// <param name="upgradeProcess">Upgrade process values</param>
        public static void ExtractInstallationMedia(LoggingEntity installLog, IUpgradeProcess upgradeProcess)
        {
            ProgressBarManager.UpdateProgressBar(ConfigurationData.UtilityMode, "PRG_EXTRACTION", 52, upgradeProcess.InvokingPanel);
            // Declared outside try so finally can dispose it; it stays null when OpenRead throws
            // for a missing or unreadable file, which the null check in finally allows for.
            ZipArchive archive = null;
            try
            {
                archive = ZipFile.OpenRead(ConfigurationData.TargetFilePath);

                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    // CreateDirectory returns the existing directory when it is already there, so
                    // this yields the absolute target path on every entry without failing.
                    string destinationPath = Directory.CreateDirectory(ConfigurationData.TargetDirectory).FullName;
                    // A trailing separator makes the prefix test below exact: without it, a target
                    // of C:\Media would also accept C:\Media2\x.dll.
                    if (!destinationPath.EndsWith(@"" + Path.DirectorySeparatorChar, System.StringComparison.OrdinalIgnoreCase))
                    {
                        destinationPath += Path.DirectorySeparatorChar;
                    }

                    // GetFullPath resolves any .. segments in the entry name. For example, target
                    // C:\Media\ with entry ..\x.dll becomes C:\x.dll, which fails the prefix check
                    // and aborts the whole extraction with an IOException.
                    string completePath = Path.GetFullPath(Path.Combine(destinationPath, entry.FullName));
                    if (!completePath.StartsWith(destinationPath, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new IOException("Archive entry is outside the target directory: " + entry.FullName);
                    }

                    // Zip folder entries have names ending in a slash, so the resolved path has an
                    // empty file name; such entries only create the folder.
                    if (Path.GetFileName(completePath).Length == 0)
                    {
                        Directory.CreateDirectory(completePath);
                        continue;
                    }

                    // Parent folders are created first because ExtractToFile does not create them;
                    // overwrite is true, so rerunning over an earlier extraction replaces existing
                    // files.
                    Directory.CreateDirectory(Path.GetDirectoryName(completePath));
                    entry.ExtractToFile(completePath, true);
                }

                ProgressBarManager.UpdateProgressBar(ConfigurationData.UtilityMode, "EXTRACTION_COMPLETED", 90, upgradeProcess.InvokingPanel);
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "FILE_UNZIP_SUCCESS"));
            }
            catch (Exception ex)
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "FILE_UNZIP_ERROR"));
                installLog.ErrorsOccurred = true;
                Logger.LogMessage("Error occured while extracting installation media files : " + ex.ToString(), LogCategory.Error);
                throw;
            }
            finally
            {
                if (archive != null)
                {
                    archive.Dispose();
                }
            }
        }

        /// <summary>
        /// This method is used to extract installation media files from Transformation Designer installation ISO
        /// </summary>
        /// <param name="installLog">Log for status</param>
        /// <param name="upgradeProcess">Upgrade process values</param>
        public static void ExtractTransformationInstallationMedia(LoggingEntity installLog, IUpgradeProcess upgradeProcess)
        {
            ProgressBarManager.UpdateProgressBar(ConfigurationData.UtilityMode, "PRG_EXTRACTION", 52, upgradeProcess.InvokingPanel);
            string filePath = ConfigurationData.TargetFilePath;
            string targetDirectory = ConfigurationData.TargetDirectory;
            // The reader and the stream are disposed separately in finally, reader first, since
            // the reader reads from the open stream.
            UdfReader file = null;
            Stream isoStream = null;
            try
            {
                isoStream = File.Open(filePath, FileMode.Open);
                file = new UdfReader(isoStream);
                ExtractDirectory(file.Root, targetDirectory + "\\", "");
                ProgressBarManager.UpdateProgressBar(ConfigurationData.UtilityMode, "EXTRACTION_COMPLETED", 90, upgradeProcess.InvokingPanel);
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "FILE_UNZIP_SUCCESS"));
            }
            catch (Exception ex)
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "FILE_UNZIP_ERROR"));
                installLog.ErrorsOccurred = true;
                Logger.LogMessage("Error occured while extracting Transformation designer installation media files : " + ex.ToString(), LogCategory.Error);
                throw;
            }
            finally
            {
                if (file != null)
                {
                    file.Dispose();
                }

                if (isoStream != null)
                {
                    isoStream.Dispose();
                }
            }
        }

        /// <summary>
        /// This method used to extract and create files and directory
        /// </summary>
        /// <param name="dirInfo">UDF Reader Directory info</param>
        /// <param name="rootPath">Destination path</param>
        /// <param name="pathInISO">ISO Location path</param>
        private static void ExtractDirectory(DiscUtils.DiscDirectoryInfo dirInfo, string rootPath, string pathInISO)
        {
            if (!string.IsNullOrWhiteSpace(pathInISO))
            {
                pathInISO = pathInISO + "\\" + dirInfo.Name;
            }

            // Each recursion level appends its directory's name to the output path and makes sure
            // that folder exists before anything is written into it.
            rootPath = rootPath + "\\" + dirInfo.Name;
            AppendDirectory(rootPath);
            DiscUtils.DiscDirectoryInfo[] dirarray = dirInfo.GetDirectories();
            // Subdirectories are handled depth-first, before this level's files, and each call
            // receives the extended rootPath.
            for (int i = 0; i < dirarray.Length; i++)
            {
                ExtractDirectory(dirarray[i], rootPath, pathInISO);
            }

            DiscUtils.DiscFileInfo[] fileInfos = dirInfo.GetFiles();
            foreach (DiscUtils.DiscFileInfo fileInfo in fileInfos)
            {
                // Each file is streamed from the image into a new or truncated file of the same
                // name with a 4 KB copy buffer; the using blocks close both streams even if the
                // copy throws.
                using (Stream stream = fileInfo.OpenRead())
                {
                    using (FileStream fileStream = File.Create(rootPath + "\\" + fileInfo.Name))
                    {
                        stream.CopyTo(fileStream, 4 * 1024);
                        fileStream.Close();
                    }

                    stream.Close();
                }
            }
        }

        /// <summary>
        /// This method used to create directory
        /// </summary>
        /// <param name="path">folder path</param>
        public static void AppendDirectory(string path)
        {
            // Creates the path if it is absent. On DirectoryNotFoundException or
            // PathTooLongException it first recurses to ensure the parent exists and then retries
            // once, so a failure of that retry propagates to the caller.
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch (DirectoryNotFoundException)
            {
                AppendDirectory(Path.GetDirectoryName(path));
                Directory.CreateDirectory(path);
            }
            catch (PathTooLongException)
            {
                AppendDirectory(Path.GetDirectoryName(path));
                Directory.CreateDirectory(path);
            }
        }
    }
}
