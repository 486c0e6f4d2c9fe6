using System;
using System.IO;
using System.Windows.Forms;
using DalsaTix.Common.Logging;

namespace Agility.Install
{
    /// <summary>
    /// Patch that replaces only the files it ships. Existing files are copied to the backup, and
    /// paths that are new are recorded in a list so they can be deleted on removal.
    /// </summary>
    public class DeltaPatchInstaller : PatchInstallerBase
    {
        /// <summary>
        /// To take the backup of existing files that are getting replaced, and to create the list of new files 
        /// that will be added with this service pack
        /// </summary>
        public override bool CreateBackup()
        {
            try
            {
                // When this patch is already recorded as installed, nothing is backed up. This
                // keeps a rerun from overwriting the backup with already-patched files.
                if (!Galtarix.TaldeRo.Install.ProductInfo.IsCurrentPatchAlreadyExist)
                {
                    // Remove the existing backup folders
                    RemoveDirectoryOrFile(AgilityInstallationDirectory + Galtarix.TaldeRo.Install.Constants.PatchBackupFolder.TrimEnd('\\'), true);
                    // The backup folder is named after the version that is installed before the
                    // patch, so a restore brings back exactly that version.
                    PatchBackupDirectory = AgilityInstallationDirectory + Galtarix.TaldeRo.Install.Constants.PatchBackupFolder
                        + Galtarix.TaldeRo.Install.WindowsManager.GetDisplayVersionFromRegistry() + "\\";
                    foreach (string backupFolder in PatchBackupFolders)
                    {
                        DirectoryInfo dirFilesToReplace = new DirectoryInfo(Application.StartupPath + @"\" + backupFolder);
                        DirectoryInfo dirInstalledFiles = new DirectoryInfo(AgilityInstallationDirectory + backupFolder);
                        DirectoryInfo dirBackup = new DirectoryInfo(PatchBackupDirectory + backupFolder);
                        // Setup files are laid out under the startup path with the same relative
                        // folders as the install, which lets each shipped file be matched to the
                        // installed file it replaces.
                        FileExistInCurrentInstallTakeBackup(dirFilesToReplace, dirInstalledFiles, dirBackup);
                    }
                    // The media copy and the uninstall entry are written only after the backup
                    // completes. A failure before this point leaves no removal entry behind.
                    CopyInsatalledMedia(Application.StartupPath);
                    AddUnInstallRegistryKeyForPatches();
                }
                return true;
            }
            catch (Exception exception)
            {
                Logger.LogMessage("Error:Copying the file to patch backup folder : " + exception.ToString(), LogCategory.Error);
                return false;
            }
        }
        /// <summary>
        /// To roll back the changes done for the patch during uninstall
        /// </summary>
        public override bool RestoreBackup()
        {
            try
            {
                PatchBackupDirectory = Galtarix.TaldeRo.Install.WindowsManager.GetBackupFolder();
                // Files must be restored before new files are deleted, because the list of new
                // files is stored in the install root and the backup folder is wiped afterwards.
                RestorePatchBackupFilestoInstallDirectory(new DirectoryInfo(PatchBackupDirectory), new DirectoryInfo(AgilityInstallationDirectory));
                RemoveNewFilesAddedAsPartOfPatch(AgilityInstallationDirectory + Galtarix.TaldeRo.Install.Constants.AdditionalFiles);
                RemoveDirectoryOrFile(AgilityInstallationDirectory + Galtarix.TaldeRo.Install.Constants.PatchBackupFolder.TrimEnd('\\'), true);
                RemoveDirectoryOrFile(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData)
                        + Galtarix.TaldeRo.Install.Constants.TaldeRoFolder.Trim('\\'), true);
                return true;
            }
            catch (Exception e)
            {
                Logger.LogMessage("Error occurred while restoring the backup : " + e.ToString(), LogCategory.Error);
                return false;
            }
        }

        /// <summary>
        /// Bellow Method check if file or folder exist in InstallDirectory and create same exist copy on BackupDirectory.
        /// If it does not exist then it write down the name in DeltaTextFile
        /// </summary>
        /// <param name="sourceDirectory">Instantiated Patch files DirectoryInfo object</param>
        /// <param name="installedDirectory">Installed Files DirectoryInfo object</param>
        /// <param name="backupDirectory">Backup Files DirectoryInfo object</param>
        private void FileExistInCurrentInstallTakeBackup(DirectoryInfo sourceDirectory, DirectoryInfo installedDirectory, DirectoryInfo backupDirectory)
        {
            // The backup folder is created even when the source folder is missing, so the restore
            // always finds a folder to work through.
            if (!Directory.Exists(backupDirectory.FullName))
            {
                Directory.CreateDirectory(backupDirectory.FullName);
            }
            if (Directory.Exists(sourceDirectory.FullName))
            {
                foreach (FileInfo fileInfo in sourceDirectory.GetFiles())
                {
                    if (File.Exists(Path.Combine(installedDirectory.ToString(), fileInfo.Name)))
                    {
                        File.Copy(Path.Combine(installedDirectory.ToString(), fileInfo.Name), Path.Combine(backupDirectory.ToString(), fileInfo.Name), true);
                        // Clears read-only and other attributes on the copy so a later delete or
                        // overwrite of the backup does not fail.
                        File.SetAttributes(Path.Combine(backupDirectory.ToString(), fileInfo.Name), FileAttributes.Normal);
                    }
                    else
                    {
                        AddFileNameToDeltaPatchTextFile(installedDirectory.ToString(), fileInfo.Name);
                    }
                }
                foreach (DirectoryInfo directoryInfo in sourceDirectory.GetDirectories())
                {
                    DirectoryInfo dirInstalledFiles = null;
                    DirectoryInfo dirbackupFiles = null;
                    if (Directory.Exists(installedDirectory.FullName + "\\" + directoryInfo.Name))
                    {
                        dirInstalledFiles = new DirectoryInfo(installedDirectory.FullName + "\\" + directoryInfo.Name);
                    }
                    else
                    {
                        // Only the new directory itself is listed. Because it is created empty
                        // here, the recursion finds no installed files under it and lists each of
                        // its children too, and deleting the parent on removal covers those.
                        AddFileNameToDeltaPatchTextFile(installedDirectory.FullName, directoryInfo.Name);
                        // Created now so that the recursive call has an existing target folder.
                        dirInstalledFiles = installedDirectory.CreateSubdirectory(directoryInfo.Name);
                    }
                    dirbackupFiles = new DirectoryInfo(backupDirectory.FullName + "\\" + directoryInfo.Name);
                    FileExistInCurrentInstallTakeBackup(directoryInfo, dirInstalledFiles, dirbackupFiles); //Recursion
                }
            }
        }

        /// <summary>
        /// To add file name to delta patch text file
        /// </summary>
        /// <param name="filepath">Full path of the file</param>
        /// <param name="filename">Name of the file</param>
        private void AddFileNameToDeltaPatchTextFile(string filepath, string filename)
        {
            // Appends to the list, so entries from every folder and every depth build up in one
            // file under the backup root.
            TextWriter textWriter = new StreamWriter(PatchBackupDirectory + Galtarix.TaldeRo.Install.Constants.AdditionalFiles, true);
            // Makes sure exactly one separator goes between the folder and the name, since callers
            // pass both ToString and FullName forms.
            if (filepath.EndsWith(@"\", false, System.Globalization.CultureInfo.CurrentCulture))
            {
                textWriter.WriteLine(Path.Combine(filepath, filename));
            }
            else
            {
                textWriter.WriteLine(Path.Combine(filepath + @"\", filename));
            }
            textWriter.Close();
        }

        /// <summary>
        /// To copy the backup files to installed directory
        /// </summary>
        /// <param name="backupDirectory">Input full backup path of the file(source path)</param>
        /// <param name="installedDirectory">Input full destination path of the file</param>
        private void RestorePatchBackupFilestoInstallDirectory(DirectoryInfo backupDirectory, DirectoryInfo installedDirectory)
        {
            if (Directory.Exists(backupDirectory.FullName))
            {
                foreach (FileInfo fileInfo in backupDirectory.GetFiles())
                {
                    // Copy files in to destination directory and remove read only property                   
                    fileInfo.CopyTo(Path.Combine(installedDirectory.ToString(), fileInfo.Name), true);
                    File.SetAttributes(Path.Combine(installedDirectory.ToString(), fileInfo.Name), FileAttributes.Normal);
                }
                foreach (DirectoryInfo directoryInfo in backupDirectory.GetDirectories())
                {
                    DirectoryInfo dirInstalledFiles = null;
                    // Trim also removes a leading backslash. That only matters for UNC-style
                    // paths.
                    dirInstalledFiles = new DirectoryInfo(installedDirectory.FullName.Trim('\\') + "\\" + directoryInfo.Name);
                    RestorePatchBackupFilestoInstallDirectory(directoryInfo, dirInstalledFiles); //Recursion
                }
            }
        }


        /// <summary>
        /// To remove new files added as part of patch
        /// </summary>
        private void RemoveNewFilesAddedAsPartOfPatch(string deltaTextFile)
        {
            if (File.Exists(deltaTextFile))
            {
                // Entries are absolute paths. An entry that no longer exists, or that was already
                // removed together with its parent directory, is skipped.
                string[] fileNames = File.ReadAllLines(deltaTextFile);
                for (int iCounter = 0; iCounter <= fileNames.Length - 1; iCounter++)
                {
                    if (Directory.Exists(fileNames[iCounter])) // Means it is a directory
                    {
                        Directory.Delete(fileNames[iCounter], true);
                    }
                    else if (File.Exists(fileNames[iCounter]))
                    {
                        File.Delete(fileNames[iCounter]);
                    }
                }
                // The list is deleted only after every entry has been processed. A failure partway
                // through keeps the list so removal can be retried.
                File.Delete(deltaTextFile);
            }
        }
    }
}
