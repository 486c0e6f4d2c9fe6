/*
 * Backs up and restores a full patch by moving whole installed folders rather than copying single
 * files. CreateBackup, unless the current patch is already recorded, clears the old backup root
 * and moves each folder in PatchBackupFolders from the install directory into a backup folder
 * named after the displayed version. It then copies the setup media and writes the patch uninstall
 * registry key. RestoreBackup reverses this by moving each backed-up folder back over the
 * installed one, then deleting the backup root and the application data folder. Both methods
 * report failure by logging and returning false rather than throwing.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DalsaTix.Common.Logging;

namespace Agility.Install
{
    public class FullPatchInstaller : PatchInstallerBase
    {
        /// <summary>
        /// To take the backup of existing files that are getting replaced 
        /// </summary>
        public override bool CreateBackup()
        {
            try
            {
                if (!Galtarix.TaldeRo.Install.ProductInfo.IsCurrentPatchAlreadyExist)
                {
                    // Deleting the whole backup root first leaves only this version's backup, so a
                    // backup folder from an earlier version is removed before the new one is
                    // filled.
                    RemoveDirectoryOrFile(AgilityInstallationDirectory + Galtarix.TaldeRo.Install.Constants.PatchBackupFolder.TrimEnd('\\'), true);
                    PatchBackupDirectory = AgilityInstallationDirectory + Galtarix.TaldeRo.Install.Constants.PatchBackupFolder
                        + Galtarix.TaldeRo.Install.WindowsManager.GetDisplayVersionFromRegistry() + "\\";
                    // The parent must exist here because DirectoryInfo.MoveTo does not create
                    // missing parent folders of its destination.
                    if (!Directory.Exists(PatchBackupDirectory))
                    {
                        Directory.CreateDirectory(PatchBackupDirectory);
                    }
                    try
                    {
                        foreach (string backupFolder in PatchBackupFolders)
                        {
                            if (Directory.Exists(AgilityInstallationDirectory + backupFolder))
                            {
                                DirectoryInfo dirInstalledFolder = new DirectoryInfo(AgilityInstallationDirectory + backupFolder);
                                // This is a move, not a copy: afterwards the folder is absent from
                                // the install directory until the patch puts new files there or
                                // RestoreBackup moves it back.
                                dirInstalledFolder.MoveTo(PatchBackupDirectory + backupFolder);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // If any move fails, every folder already moved is moved back so the
                        // install directory is left as it was; a folder that never moved is not
                        // found under the backup path and is skipped.
                        foreach (string backupFolder in PatchBackupFolders)
                        {
                            if (Directory.Exists(PatchBackupDirectory + backupFolder))
                            {
                                DirectoryInfo dirBackupFolder = new DirectoryInfo(PatchBackupDirectory + backupFolder);
                                dirBackupFolder.MoveTo(AgilityInstallationDirectory + backupFolder);
                            }
                        }
                        Logger.LogMessage("Error:Copying the file to patch backup folder " + ex.ToString(), LogCategory.Error);
                        return false;
                    }
                    CopyInsatalledMedia(Application.StartupPath);
                    AddUnInstallRegistryKeyForPatches();
                }
                // Also returned when the patch is already recorded, in which case nothing is
                // backed up and no registry key is written.
                return true;
            }
            catch (Exception exception)
            {
                Logger.LogMessage("Error:Copying the file to patch backup folder" + exception.ToString(), LogCategory.Error);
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
                DirectoryInfo dirInstalledFolder, dirBackupFolder;
                // Folder names are joined to this path by plain concatenation, so the path
                // returned here must end with a separator.
                PatchBackupDirectory = Galtarix.TaldeRo.Install.WindowsManager.GetBackupFolder();
                dirInstalledFolder = new DirectoryInfo(PatchBackupDirectory);
                if (dirInstalledFolder.Exists)
                {
                    foreach (DirectoryInfo backupFolder in dirInstalledFolder.GetDirectories())
                    {
                        // The patched folder is deleted first because DirectoryInfo.MoveTo fails
                        // when its destination already exists.
                        RemoveDirectoryOrFile(AgilityInstallationDirectory + backupFolder.Name, true);
                        dirBackupFolder = new DirectoryInfo(PatchBackupDirectory + backupFolder.Name);
                        dirBackupFolder.MoveTo(AgilityInstallationDirectory + backupFolder.Name);
                    }
                }
                RemoveDirectoryOrFile(AgilityInstallationDirectory + Galtarix.TaldeRo.Install.Constants.PatchBackupFolder.TrimEnd('\\'), true);
                RemoveDirectoryOrFile(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\Galtarix\TaldeRo", true);
                return true;
            }
            catch (Exception e)
            {
                Logger.LogMessage("Error occurred while restoring the backup : " + e.ToString(), LogCategory.Error);
                return false;
            }
        }
    }
}
