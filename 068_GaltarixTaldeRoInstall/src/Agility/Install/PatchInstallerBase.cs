/*
 * Holds the shared state and helpers that patch installers use: the folders to back up, the
 * install directory and the current backup directory, plus registry and file routines that the
 * CreateBackup and RestoreBackup overrides call. The folder list and install directory are filled
 * when an instance is created, while PatchBackupDirectory starts unset and is assigned by the
 * derived backup and restore methods. AddUnInstallRegistryKeyForPatches writes a separate
 * uninstall entry whose command runs the setup files that CopyInsatalledMedia copies, and
 * RemovePatchInstallTypeRegistryEntry later resets the product's registry values to the
 * rolled-back version. The base CreateBackup and RestoreBackup do nothing and report success.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DalsaTix.Common.Logging;

namespace Agility.Install
{
    public class PatchInstallerBase : IPatchInstaller
    {
        /// <summary>
        /// Names are stored without a trailing backslash because callers append them directly to
        /// the install and backup directory paths.
        /// </summary>
        string[] patchBackupFolders = { Galtarix.TaldeRo.Install.Constants.AgilityWebFolder.TrimEnd('\\'), 
                                      Galtarix.TaldeRo.Install.Constants.CoreWorkerServicesFolder.TrimEnd('\\'), 
                                      Galtarix.TaldeRo.Install.Constants.TenantManagementWebFolder.TrimEnd('\\')
                                    };
        public string[] PatchBackupFolders
        {
            get { return patchBackupFolders; }
            set { patchBackupFolders = value; }
        }
        /// <summary>
        /// Read when the instance is constructed, so an exception from GetInstallLocation surfaces
        /// from the constructor.
        /// </summary>
        string agilityInstallationDirectory = Galtarix.TaldeRo.Install.WindowsManager.GetInstallLocation().FullName;
        public string AgilityInstallationDirectory
        {
            get { return agilityInstallationDirectory; }
            set { agilityInstallationDirectory = value; }
        }

        private string patchBackupDirectory;
        public string PatchBackupDirectory
        {
            get { return patchBackupDirectory; }
            set { patchBackupDirectory = value; }
        }

        /// <summary>
        /// To remove the patch registry entries
        /// </summary>
        public void RemovePatchInstallTypeRegistryEntry(Galtarix.TaldeRo.Install.Common.LoggingEntity installLog)
        {
            try
            {
                // revisionVersion needs at least four dot-separated numeric parts, with part 2
                // read as the service pack and part 3 as the hotfix; too few parts or non-numeric
                // text throw and land in the catch below.
                string revisionVersion = Galtarix.TaldeRo.Install.WindowsManager.GetRollbackToVersion();
                string rollbackVersion = Galtarix.TaldeRo.Install.WindowsManager.GetDisplayTextFromRegistry();
                // Keeps only the text before the first run of digits, trimmed, so "Product 5.1
                // SP2" becomes "Product".
                rollbackVersion = System.Text.RegularExpressions.Regex.Split(rollbackVersion, @"\d+")[0].Trim();
                if (Convert.ToInt32(revisionVersion.Split('.')[2], System.Globalization.CultureInfo.CurrentCulture) > 0 
                    || Convert.ToInt32(revisionVersion.Split('.')[3], System.Globalization.CultureInfo.CurrentCulture) > 0)
                {
                    rollbackVersion = rollbackVersion + " " + revisionVersion;   //SP or HF is rolled back to show the revision version
                }
                using (Microsoft.Win32.RegistryKey prodKey = Microsoft.Win32.Registry
                    .LocalMachine.CreateSubKey(Galtarix.TaldeRo.Install.Constants.RegistryUninstallKey + Galtarix.TaldeRo.Install.ProductInfo.ProductID))
                {
                    prodKey.SetValue("DisplayVersion", revisionVersion); //SP or HF is rolled back to show the revision version
                    prodKey.SetValue("SPVersion", revisionVersion.Split('.')[2], Microsoft.Win32.RegistryValueKind.DWord);
                    prodKey.SetValue("DisplayName", rollbackVersion);
                    prodKey.SetValue("HFVersion", revisionVersion.Split('.')[3], Microsoft.Win32.RegistryValueKind.DWord);
                    // A value that is already absent is skipped, so the remaining values and the
                    // _Patch key below are still removed.
                    prodKey.DeleteValue("BackupFolder", false);
                    prodKey.DeleteValue("PatchInstallType", false);
                    prodKey.DeleteValue("PreviousVersion", false);
                    prodKey.Close();
                }
                // The single-argument DeleteSubKey throws when the _Patch key is absent; by then
                // the product key values above are already rewritten, and the catch only reports
                // the error.
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKey(Galtarix.TaldeRo.Install.Constants.RegistryUninstallKey + Galtarix.TaldeRo.Install.ProductInfo.ProductID + "_Patch");
                installLog.Messages.Add(Galtarix.TaldeRo.Install.ResourceHelper.GetText(Galtarix.TaldeRo.Install.Constants.ResourceFileName, "PATCH_REGISTRY_SUCCESS"));
            }
            catch (Exception exc)
            {
                Logger.LogMessage(Galtarix.TaldeRo.Install.ResourceHelper.GetText(
                    Galtarix.TaldeRo.Install.Constants.ResourceFileName, "ERROR_PATCH_REG") + exc.ToString(), LogCategory.Error);
                installLog.Messages.Add(Galtarix.TaldeRo.Install.ResourceHelper.GetText(Galtarix.TaldeRo.Install.Constants.ResourceFileName, "ERROR_PATCH_REGISTRY"));
                // Failures are not rethrown, so the caller learns of them only through the log and
                // the message added to installLog.
                return;
            }
        }

        /// <summary>
        /// Add product uninstall entries in registry
        /// </summary>
        public void AddUnInstallRegistryKeyForPatches()
        {
            try
            {
                // Throws if the core DLL is missing from the setup folder; because that happens
                // before any key is created, no uninstall entry is written and the error is only
                // logged.
                FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(Application.StartupPath + @"\" + Galtarix.TaldeRo.Install.Constants.CoreDllName);
                string productVersion = Galtarix.TaldeRo.Install.WindowsManager.GetproductinfoVersion();
                string tempDisplayTextForUi = Galtarix.TaldeRo.Install.WindowsManager.GetDisplayTextFromRegistry();

                // Keeps the text before the first digit run without trimming, so "Product 5.1"
                // becomes "Product " with its trailing space.
                tempDisplayTextForUi = Regex.Split(tempDisplayTextForUi, @"\d+")[0];
                using Microsoft.Win32.RegistryKey softwareKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", true);
                using Microsoft.Win32.RegistryKey prodKey = softwareKey
                    .CreateSubKey(@"Microsoft\Windows\CurrentVersion\Uninstall\" + Galtarix.TaldeRo.Install.ProductInfo.ProductID + "_Patch");

                prodKey.SetValue("Publisher", "Example Software Vendor");
                prodKey.SetValue("Language", 1033, Microsoft.Win32.RegistryValueKind.DWord);
                prodKey.SetValue("DisplayName", tempDisplayTextForUi + " " + fileVersion.ProductVersion);
                prodKey.SetValue("DisplayVersion", productVersion);
                prodKey.SetValue("DisplayIcon", tempDisplayTextForUi + " " + productVersion);
                prodKey.SetValue("ParentDisplayName", tempDisplayTextForUi);
                prodKey.SetValue("ParentKeyName", tempDisplayTextForUi);
                prodKey.SetValue("MajorVersion", Galtarix.TaldeRo.Install.ProductInfo.MajorVersion, Microsoft.Win32.RegistryValueKind.DWord);
                prodKey.SetValue("MinorVersion", Galtarix.TaldeRo.Install.ProductInfo.MinorVersion, Microsoft.Win32.RegistryValueKind.DWord);
                prodKey.SetValue("SPVersion", Galtarix.TaldeRo.Install.ProductInfo.ServicePackVersion, Microsoft.Win32.RegistryValueKind.DWord);
                prodKey.SetValue("HFVersion", Galtarix.TaldeRo.Install.ProductInfo.HotFixVersion, Microsoft.Win32.RegistryValueKind.DWord);
                // Built the same way as the folder that CopyInsatalledMedia fills, so the
                // uninstall command runs the setup copy placed there.
                string unInstallString = Galtarix.TaldeRo.Install.WindowsManager.GetUnistallStringPath() + "\\" + Galtarix.TaldeRo.Install.Constants.ServicePackInstall;
                // Removes one double quote at the very start and one at the very end of the
                // combined path, leaving any inner quotes.
                unInstallString = Regex.Replace(unInstallString, "^\"|\"$", "");
                // The /PU switch is appended for the copied setup executable to receive when it is
                // launched from this entry.
                prodKey.SetValue("UninstallString", unInstallString + "\\" + Galtarix.TaldeRo.Install.Constants.InstallerSetupExeName + " /PU");
                prodKey.Close();
                softwareKey.Close();
            }
            catch (Exception ex)
            {
                Logger.LogMessage(Galtarix.TaldeRo.Install.ResourceHelper.GetText(Galtarix.TaldeRo.Install.Constants.ResourceFileName, "ERROR_PATCH_REG") + " : " + ex.ToString(), LogCategory.Error);
            }
        }

        /// <summary>
        /// To copy the installed media to root folder
        /// </summary>
        public void CopyInsatalledMedia(string patchSourcePath)
        {
            // Same path as the UninstallString target; it is created if missing so the copies
            // below have a destination.
            string servicePackSetupDirectory = Galtarix.TaldeRo.Install.WindowsManager.GetUnistallStringPath() + "\\" + Galtarix.TaldeRo.Install.Constants.ServicePackInstall;
            servicePackSetupDirectory = Regex.Replace(servicePackSetupDirectory, "^\"|\"$", "");
            DirectoryInfo installerDirectory = new DirectoryInfo(patchSourcePath);
            if (!Directory.Exists(servicePackSetupDirectory))
            {
                Directory.CreateDirectory(servicePackSetupDirectory);
            }
            // Only top-level files are copied, overwriting existing ones; subfolders of the source
            // are not copied, and any copy error propagates to the caller.
            foreach (FileInfo fileToCopy in installerDirectory.GetFiles())
            {
                File.Copy(patchSourcePath + "\\" + fileToCopy.ToString(), servicePackSetupDirectory + "\\" + fileToCopy.ToString(), true);
            }
        }

        /// <summary>
        /// To remove DirectoryOrFile
        /// </summary>
        /// <param name="directoryOrFilename">Input the full name of the file or directory to be removed</param>
        public void RemoveDirectoryOrFile(string directoryOrFilename, bool isDirectory)
        {
            // A missing target is a no-op, and a directory is removed together with all its
            // contents.
            if (isDirectory)
            {
                if (Directory.Exists(directoryOrFilename))
                {
                    Directory.Delete(directoryOrFilename, true);
                }
            }
            else
            {
                if (File.Exists(directoryOrFilename))
                {
                    File.Delete(directoryOrFilename);
                }
            }
        }
        /// <summary>
        /// These defaults do nothing and return true; FullPatchInstaller and DeltaPatchInstaller
        /// override both.
        /// </summary>
        public virtual bool CreateBackup()
        { return true; }
        public virtual bool RestoreBackup()
        { return true; }
    }
}
