/*
 * Copies an install payload from a source tree into the install directory, and removes folders and
 * caches during uninstall, repair and upgrade. The work is chosen from the install type, install
 * action and service options held in one ConfigurationEntity. CopyAgilityFiles is the main copy
 * path: it clears stale folders, copies the web, worker, connector, licensing and script trees
 * through the recursive CopyAllFilesAndFolders and CopyFilesFromfolder helpers, clears deployed
 * caches, and finally denies IIS_IUSRS access to the password blacklist files.
 * DeleteInstallDirectory is the removal path; for a NEWINSTALL action it backs up style sheets and
 * images beside the install tree, and CopyAgilityFiles later restores them and deletes the backup.
 * Many helpers catch their own exceptions, log them and set a shared errorOccurred flag that the
 * constructor clears and CopyAgilityFiles reports as its result.
 */
namespace Galtarix.TaldeRo.Install
{
    using DalsaTix.Common.Logging;
    using Galtarix.TaldeRo.Install.Common;
    using Galtarix.TaldeRo.Install.DataModel;
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Linq;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.ServiceModel;
    using System.Web;
    using System.Windows.Forms;

    /// <summary>
    /// Class responsible for all file related operations.
    /// </summary>
    public class FileManager
    {
        /// <summary>
        /// Installation Directory
        /// </summary>
        private string installDir;

        /// <summary>
        /// Holds all configuration values
        /// </summary>
        private ConfigurationEntity installData;

        /// <summary>
        /// Shared failure flag. The copy helpers set it when they catch and log an error instead of
        /// throwing, and only the constructor clears it. CopyAgilityFiles therefore reports every
        /// failure since this instance was created, including failures from earlier calls on the
        /// same instance.
        /// </summary>
        private bool errorOccurred = false;

        /// <summary>
        /// Receives file-by-file progress from UpdateProgress. It may be null, and then progress
        /// updates are skipped.
        /// </summary>
        private IInstaller installer;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileManager"/> class.
        /// </summary>
        /// <param name="installData">Install data.</param>
        /// <param name="installer">installer</param>
        public FileManager(ConfigurationEntity installData, IInstaller installer)
        {
            // installData may be null, which leaves installDir null. The other methods read
            // installData members without a null check, so they need an instance built with a
            // non-null configuration.
            this.installData = installData;
            if (installData != null)
            {
                // installDir is captured once here. A later change to
                // installData.InstallDirectory, such as the one made in
                // CopyTenantManagementDatabaseScripts, does not update this field, so methods that
                // mix the field and the property can then point at different roots.
                this.installDir = installData.InstallDirectory;
            }

            this.installer = installer;

            this.errorOccurred = false;

        }

        /// <summary>
        /// Copies the agility files.
        /// </summary>
        /// <param name="sourceDirectory">Source Directory to copy files from</param>
        /// <returns>Returns Success or Failure</returns>
        public bool CopyAgilityFiles(string sourceDirectory)
        {
            // Runs the full copy in a fixed order: stale folders go first, then the web payload by
            // install type, the core worker, connector, licensing and script folders, the restore
            // of backed-up style sheets and images, cache clearing, multi-tenant cleanup, ACL
            // hardening and the final deletions. Steps that go through flag-setting helpers keep
            // going after a failure. The unguarded File and Directory calls made directly in this
            // method throw straight out of it. The result is the negation of errorOccurred.
            Logger.LogMessage("Started CopyAgilityFiles. :: ", LogCategory.Information);
            // Localization files are deleted before any copy, so files that are no longer in the
            // new payload do not survive under the web folder.
            if (Directory.Exists(this.installDir + Constants.AgilityWebFolder + "LocalizationFiles"))
            {
                Directory.Delete(this.installDir + Constants.AgilityWebFolder + "LocalizationFiles", true);
            }

            // The library subfolder under the web bin is removed only when the source web folder
            // exists, so it is cleared only when a copy can refill it. If the source is missing,
            // the installed copy stays in place.
            if (Directory.Exists(sourceDirectory + "\\" + Constants.AgilityWebFolder) && Directory.Exists(this.installDir + Constants.DalsaTixWebBinFolder + "Datalogics"))
            {
                Directory.Delete(this.installDir + Constants.DalsaTixWebBinFolder + "Datalogics", true);
            }

            // Three exclusive payload shapes. A capture install copies only the listed web
            // subfolders plus documentation. Core services, a new install or an upgrade copies the
            // whole web tree with documentation, OpenAPI and sample processes. Any other case
            // copies only the top-level files of the web folder, and adds style sheets and
            // standard forms when databases are being updated.
            if (this.installData.InstallType == AgilityConstants.InstallType.RTTSCAPTURE)
            {
                this.CopyAgilityWebFilesForRTTS(sourceDirectory);
                this.CopyDocumentation(sourceDirectory);
            }
            else if (this.installData.ServicesInstallOptions.CoreServices || this.installData.InstallType == Common.AgilityConstants.InstallType.NEWINSTALL || this.installData.InstallType == Common.AgilityConstants.InstallType.UPGRADE)
            {
                this.CopyAgilityWebFiles(sourceDirectory);
                this.CopyDocumentation(sourceDirectory);
                this.CopyOpenAPIFolder(sourceDirectory);
                this.CopySampleProcesses(sourceDirectory);
            }
            else
            {
                // CopyFilesFromfolder does not recurse, so on this path the subfolders of the
                // installed web folder keep whatever they already hold.
                this.CopyFilesFromfolder(new DirectoryInfo(sourceDirectory + "\\" + Constants.AgilityWebFolder), new DirectoryInfo(this.installDir + Constants.AgilityWebFolder));
                if (this.installData.UpdateDatabases == true)
                {
                    this.CopyAssetsandStandardformsFolder(sourceDirectory);
                }
            }

            // The core worker copy is skipped for the new-install and capture install types. The
            // same two types also skip the database script copy further down.
            if (this.installData.InstallType != AgilityConstants.InstallType.NEWINSTALL && this.installData.InstallType != AgilityConstants.InstallType.RTTSCAPTURE)
            {
                // As with the web bin above, the worker's library subfolder is removed only when
                // the payload contains a core worker folder to replace it.
                if (Directory.Exists(sourceDirectory + "\\" + Constants.CoreWorkerServicesFolder) && Directory.Exists(this.installDir + Constants.CoreWorkerServicesFolder + "Datalogics"))
                {
                    Directory.Delete(this.installDir + Constants.CoreWorkerServicesFolder + "Datalogics", true);
                }

                // This copy runs before the export connector step. CopyExportConnectorfiles reads
                // its DLLs from the installed core worker folder, not from the payload, so that
                // step sees the files placed here.
                this.CopyCoreWorkerServiceFolder(sourceDirectory);
            }

            // An integration server gets all three payloads, export, import and licensing,
            // whatever the individual service options say.
            if (this.installData.ServicesInstallOptions.ExportService == true || this.installData.IsIntegrationServer)
            {
                this.CopyExportConnectorfiles(sourceDirectory);
            }

            if (this.installData.ServicesInstallOptions.ImportService == true || this.installData.IsIntegrationServer)
            {
                this.CopyGaltarixConnectorFiles(sourceDirectory);
            }

            if (this.installData.ServicesInstallOptions.LicenseService == true || this.installData.IsIntegrationServer)
            {
                this.CopyLicensingFiles(sourceDirectory);
            }

            if (this.installData.InstallType != AgilityConstants.InstallType.NEWINSTALL && this.installData.InstallType != AgilityConstants.InstallType.RTTSCAPTURE)
            {
                this.CopyDatabaseScripts(sourceDirectory);
            }

            // This tests InstallAction, not InstallType. A NEWINSTALL action is the one for which
            // DeleteInstallDirectory backed up style sheets and images. Style sheets must be
            // restored before images, because RestoreImagesFolder deletes the whole backup folder
            // when it finishes.
            if (this.installData.InstallAction == AgilityConstants.InstallAction.NEWINSTALL)
            {
                this.RestoreStyleSheetsFromTempFolder();
                this.RestoreImagesFolder();
                // The three icons are copied without a try, so a missing source image throws out
                // of CopyAgilityFiles. RepairKTAFiles catches that and returns false.
                File.Copy(sourceDirectory + "\\DalsaTix.Web\\Forms\\Images\\icon-galtarix.ico", this.installDir + "\\DalsaTix.Web\\forms\\images\\icon-galtarix.ico", true);
                File.Copy(sourceDirectory + "\\DalsaTix.Web\\Forms\\Images\\KTA.png", this.installDir + "\\DalsaTix.Web\\forms\\images\\KTA.png", true);
                File.Copy(sourceDirectory + "\\DalsaTix.Web\\Forms\\Images\\GaltarixIcon.png", this.installDir + "\\DalsaTix.Web\\forms\\images\\GaltarixIcon.png", true);
            }

            // Remove file if exists
            if (File.Exists(this.installDir + Constants.AgilityWebFolder + "bin\\" + Constants.RegAscScConfigFile))
            {
                File.Delete(this.installDir + Constants.AgilityWebFolder + "bin\\" + Constants.RegAscScConfigFile);
            }

            // The registration tool and its config are removed from the installed web bin on every
            // run. CopyExportConnectorfiles copies them from the payload bin into the export
            // connector folder instead, so this removal does not affect that copy.
            if (File.Exists(this.installDir + Constants.AgilityWebFolder + "bin\\" + Constants.RegAscScExe))
            {
                File.Delete(this.installDir + Constants.AgilityWebFolder + "bin\\" + Constants.RegAscScExe);
            }

            // Installer files go to the hidden program-files installer folder for every action
            // except MODIFY and PATCH.
            if (this.installData.InstallAction != AgilityConstants.InstallAction.MODIFY && this.installData.InstallAction != AgilityConstants.InstallAction.PATCH)
            {
                this.CopyInstallerFiles(new DirectoryInfo(sourceDirectory));
            }

            // Clear the cache after Install/Upgrade/Repair/Patch
            if (this.installData.InstallAction == AgilityConstants.InstallAction.Install || this.installData.InstallAction == AgilityConstants.InstallAction.MODIFY || this.installData.InstallAction == AgilityConstants.InstallAction.Upgrade || this.installData.InstallAction == AgilityConstants.InstallAction.PATCH)
            {
                // Any exception inside this block is swallowed and skips the steps after it. For
                // example, a locked file in the first Deployed folder leaves all later caches in
                // place, and errorOccurred is not set.
                try
                {
                    // Deployed caches under both the Galtarix and the Tungsten data roots are
                    // cleared, but only the Galtarix Deployed folder is recreated empty.
                    var homePathForKOF = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Galtarix\\TaldeRo\\";
                    var homePathForTung = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Tungsten\\TaldeRo\\";
                    if (Directory.Exists(homePathForKOF + "Deployed"))
                    {
                        Directory.Delete(homePathForKOF + "Deployed", true);
                    }
                    if (Directory.Exists(homePathForTung + "Deployed"))
                    {
                        Directory.Delete(homePathForTung + "Deployed", true);
                    }

                    Directory.CreateDirectory(homePathForKOF + "Deployed");

                    // Inside Generated Assemblies, only direct subfolders whose full path contains
                    // DaxEntities, compared without regard to case, survive. All other subfolders
                    // and all top-level files are deleted. A missing folder is skipped.
                    this.RetainFoldersAndFiles(homePathForKOF + "Generated Assemblies", "DaxEntities");

                    // After the data-root caches, the deployed forms, deployed and generated
                    // assemblies folders under the installed web folder are removed too, so no
                    // cached output from the previous version remains in either place.
                    if (Directory.Exists(this.installDir + "\\DalsaTix.Web\\Deployed Forms"))
                    {
                        Directory.Delete(this.installDir + "\\DalsaTix.Web\\Deployed Forms", true);
                    }

                    if (Directory.Exists(this.installDir + "\\DalsaTix.Web\\Deployed"))
                    {
                        Directory.Delete(this.installDir + "\\DalsaTix.Web\\Deployed", true);
                    }

                    if (Directory.Exists(this.installDir + "\\DalsaTix.Web\\Generated Assemblies"))
                    {
                        Directory.Delete(this.installDir + "\\DalsaTix.Web\\Generated Assemblies", true);
                    }
                }
                catch
                {
                    // Do nothing
                }
            }

            // For the new-install type, the export connector and upgrade executables with their
            // configs, and three licensing interop files in the x86 bin subfolder, are removed
            // from the web bin. The first failing delete silently skips the rest.
            if (this.installData.InstallType == AgilityConstants.InstallType.NEWINSTALL)
            {
                try
                {
                    if (File.Exists(this.installDir + "\\DalsaTix.Web\\bin\\" + Constants.ExportConnectorExeName))
                    {
                        File.Delete(this.installDir + "\\DalsaTix.Web\\bin\\" + Constants.ExportConnectorExeName);
                    }

                    if (File.Exists(this.installDir + "\\DalsaTix.Web\\bin\\" + Constants.ExportConnectorExeName + ".config"))
                    {
                        File.Delete(this.installDir + "\\DalsaTix.Web\\bin\\" + Constants.ExportConnectorExeName + ".config");
                    }

                    if (File.Exists(this.installDir + "\\DalsaTix.Web\\bin\\" + Constants.UpgradeExeName))
                    {
                        File.Delete(this.installDir + "\\DalsaTix.Web\\bin\\" + Constants.UpgradeExeName);
                    }

                    if (File.Exists(this.installDir + "\\DalsaTix.Web\\bin\\" + Constants.UpgradeExeName + ".config"))
                    {
                        File.Delete(this.installDir + "\\DalsaTix.Web\\bin\\" + Constants.UpgradeExeName + ".config");
                    }

                    if (File.Exists(this.installDir + Constants.DalsaTixWebBinFolder + Constants.X86 + "Galtarix.SALicImpLib.Interop.dll"))
                    {
                        File.Delete(this.installDir + Constants.DalsaTixWebBinFolder + Constants.X86 + "Galtarix.SALicImpLib.Interop.dll");
                    }

                    if (File.Exists(this.installDir + Constants.DalsaTixWebBinFolder + Constants.X86 + "SALicImp.dll"))
                    {
                        File.Delete(this.installDir + Constants.DalsaTixWebBinFolder + Constants.X86 + "SALicImp.dll");
                    }

                    if (File.Exists(this.installDir + Constants.DalsaTixWebBinFolder + Constants.X86 + "SALicImp.manifest"))
                    {
                        File.Delete(this.installDir + Constants.DalsaTixWebBinFolder + Constants.X86 + "SALicImp.manifest");
                    }

                }
                catch
                {

                }
            }

            // The CCM proxy payload is copied in every case except an integration server, a
            // capture install and a dedicated core install.
            if (!this.installData.IsIntegrationServer && this.installData.InstallType != AgilityConstants.InstallType.RTTSCAPTURE && this.installData.InstallType != Common.AgilityConstants.InstallType.DEDICATEDCORE)
            {
                this.CopyCCMProxyInstallation(sourceDirectory);
            }

            // Multi-tenant installs drop the installed Tenants folder and the Tenants folders
            // under both data roots. Unlike Deployed, none of them is recreated here.
            if (this.installData.IsMultiTenancy)
            {
                try
                {
                    if (Directory.Exists(this.installDir + "\\DalsaTix.Web\\Tenants"))
                    {
                        Directory.Delete(this.installDir + "\\DalsaTix.Web\\Tenants", true);
                    }

                    var homePathForKOF = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Galtarix\\TaldeRo\\";
                    var homePathForTung = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Tungsten\\TaldeRo\\";
                    if (Directory.Exists(homePathForKOF + "Tenants"))
                    {
                        Directory.Delete(homePathForKOF + "Tenants", true);
                    }
                    if (Directory.Exists(homePathForTung + "Tenants"))
                    {
                        Directory.Delete(homePathForTung + "Tenants", true);
                    }
                }
                catch
                {
                    // Do nothing
                }
            }

            // Secure password blacklist files after all copy operations complete.
            this.SecurePasswordBlacklistFiles();

            // These deletions run last, so they also remove folders and script files that the copy
            // steps above have just put in place.
            this.ConditionalDelete();
            this.DeleteScriptFiles();
            Logger.LogMessage("Ended CopyAgilityFiles. :: ", LogCategory.Information);
            // true only when no helper has set errorOccurred since this instance was constructed.
            return !this.errorOccurred;
        }

        /// <summary>
        /// Copies the Exe.Config Files to coreworker.
        /// </summary>
        public void CopyExportConnectorExeAndConfigFileToCoreWorker()
        {
            // && binds tighter than ||, so the copy runs for any integration server, or for an
            // export service during an upgrade. The source path is built from
            // installData.InstallDirectory and the target from the installDir field, and these
            // differ once CopyTenantManagementDatabaseScripts has changed the property.
            if (this.installData.IsIntegrationServer || this.installData.ServicesInstallOptions.ExportService == true && this.installData.InstallType == AgilityConstants.InstallType.UPGRADE)
            {
                File.Copy(this.installData.InstallDirectory + Constants.FolderSeperator + Constants.DalsaTixWebBinFolder + Constants.ExportConnectorConfigFile, this.installDir + Constants.FolderSeperator + Constants.CoreWorkerServicesFolder + Constants.ExportConnectorConfigFile, true);
            }
        }

        /// <summary>
        /// Deletes the install directory.
        /// </summary>
        /// <returns>True or False</returns>
        public bool DeleteInstallDirectory()
        {
            try
            {
                // Removal path. A failure in the install-directory deletions reaches the outer
                // catch and returns false. The later block for shared program-files folders
                // swallows its own errors, so the method still returns true when those deletions
                // fail.
                Logger.LogMessage("Started DeleteInstallDirectory. :: ", LogCategory.Information);
                Logger.LogMessage("Before DeleteApplicationCommonDataFolder. :: ", LogCategory.Information);
                // Common-data caches are cleared first. Each group has its own try there, so this
                // step never makes the method fail.
                this.DeleteApplicationCommonDataFolder();
                Logger.LogMessage("After DeleteApplicationCommonDataFolder. :: ", LogCategory.Information);

                // A missing install directory skips straight to the shared program-files cleanup.
                if (Directory.Exists(this.installDir))
                {
                    // For a NEWINSTALL action, style sheets and images are first copied to a
                    // backup two levels above the install directory, and CopyAgilityFiles restores
                    // them later. The transformation server and license proxy folders are kept and
                    // everything else is deleted. Each failing folder or file is logged and
                    // skipped, so one locked item does not stop the rest.
                    if (this.installData.InstallAction == AgilityConstants.InstallAction.NEWINSTALL)
                    {
                        this.BackupStyleSheetsToTempFolder();
                        this.BackupImagesToTempFolder();

                        foreach (var folder in Directory.GetDirectories(this.installDir))
                        {
                            // Both kept folders are matched by full path, ignoring case, against
                            // installDir joined with each constant.
                            if (string.Compare(folder, this.installDir + AgilityConstants.TransformationServer, StringComparison.OrdinalIgnoreCase) != 0)
                            {
                                try
                                {
                                    if (string.Compare(folder, this.installDir + AgilityConstants.LicenseProxyServer, StringComparison.OrdinalIgnoreCase) != 0)
                                    {
                                        Directory.Delete(folder, true);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Logger.LogMessage("Error Removing Installation Files : " + ex.ToString(), LogCategory.Error);
                                }

                            }
                        }

                        foreach (var file in Directory.GetFiles(this.installDir))
                        {
                            try
                            {
                                // Attributes are reset before deleting, because File.Delete throws
                                // on a read-only file.
                                File.SetAttributes(file, FileAttributes.Normal);
                                File.Delete(file);
                            }
                            catch (Exception ex)
                            {
                                Logger.LogMessage("Error Removing Installation Files" + ex.ToString(), LogCategory.Error);
                            }
                        }
                    }
                    else if (this.installData.InstallAction == AgilityConstants.InstallAction.REPAIROPMT || this.installData.InstallAction == AgilityConstants.InstallAction.PATCH ||
                        this.installData.InstallAction == AgilityConstants.InstallAction.PATCHTMS)
                    {
                        // For repair and patch actions, when the main and tenant management
                        // products share one directory, every folder except the tenant management
                        // one is deleted, then the top-level files. The folder is matched by
                        // exact, case-sensitive name. When the products are in separate locations,
                        // the whole directory goes.
                        if (this.installData.IsTmsOpmtInSameLocation)
                        {
                            var di = new DirectoryInfo(this.installData.InstallDirectory);
                            if (di.Exists)
                            {
                                var folders = di.EnumerateDirectories();
                                foreach (var folder in folders)
                                {
                                    if (folder.Name != AgilityConstants.TenantManagementFolder)
                                    {
                                        Directory.Delete(folder.FullName, true);
                                    }
                                }
                                var files = di.GetFiles();
                                foreach (var file in files)
                                {
                                    file.Delete();
                                }
                            }
                        }
                        else
                        {
                            Directory.Delete(this.installDir, true);
                        }
                    }
                    else
                    {
                        // Every other action removes the whole install directory in one call. A
                        // failure here reaches the outer catch and returns false.
                        Directory.Delete(this.installDir, true);
                    }

                }

                try
                {
                    // commonpath is installDir with its leading program-files prefix cut off by
                    // length, and it is then joined to the x86 program-files root. Example:
                    // installDir C:\Program Files\Vendor\App with program files C:\Program Files
                    // (16 characters) gives commonpath \Vendor\App, so license folders are looked
                    // for under C:\Program Files (x86)\Vendor\App. An installDir shorter than the
                    // prefix makes Substring throw, and the catch below then skips every remaining
                    // deletion.
                    string homePath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                    int len = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles).ToString().Length;
                    string commonpath = this.installDir.Substring(len, this.installDir.Length - len);
                    DirectoryInfo dir;

                    // Delete Export Connectors Folder only when Export02Only/Modify/Repair
                    if (this.installData.InstallAction == AgilityConstants.InstallAction.INSTALLRTTSEXP || this.installData.InstallAction == AgilityConstants.InstallAction.MODIFYRTTSEXP)
                    {
                        dir = new DirectoryInfo(homePath + Constants.TaldeRoFolder + Constants.ExportConnectors);
                        if (Directory.Exists(dir.FullName))
                        {
                            Directory.Delete(dir.FullName, true);
                        }
                    }

                    // Read-only flags are cleared across the license server tree first, because a
                    // recursive Directory.Delete fails on read-only files.
                    dir = new DirectoryInfo(homePath + commonpath + Constants.LicenseServerFolder);
                    if (Directory.Exists(dir.FullName))
                    {
                        this.RemoveReadOnlyAttribute(dir.FullName);
                        Directory.Delete(dir.FullName, true);
                    }

                    dir = new DirectoryInfo(homePath + commonpath + Constants.LicenseServerProxyFolder);
                    if (Directory.Exists(dir.FullName))
                    {
                        this.RemoveReadOnlyAttribute(dir.FullName);
                        Directory.Delete(dir.FullName, true);
                    }

                    // NEWINSTALL, MODIFYRTTSCAD and PATCHTMS keep the shared KIC, TIC and
                    // TaldeRo folders under ProgramFilesX86.
                    if (this.installData.InstallAction != AgilityConstants.InstallAction.NEWINSTALL && this.installData.InstallAction != AgilityConstants.InstallAction.MODIFYRTTSCAD &&
                        this.installData.InstallAction != AgilityConstants.InstallAction.PATCHTMS)
                    {
                        // These three shared folders have their own empty catch, so a failure
                        // among them does not stop the reporting and installer-folder cleanup
                        // below.
                        try
                        {
                            dir = new DirectoryInfo(homePath + Constants.KicFolder);

                            if (Directory.Exists(dir.FullName))
                            {
                                Directory.Delete(dir.FullName, true);
                            }

                            dir = new DirectoryInfo(homePath + Constants.TicFolder);
                            if (Directory.Exists(dir.FullName))
                            {
                                Directory.Delete(dir.FullName, true);
                            }

                            dir = new DirectoryInfo(homePath + Constants.TaldeRoFolder);
                            if (Directory.Exists(dir.FullName))
                            {
                                Directory.Delete(dir.FullName, true);
                            }
                        }
                        catch
                        {
                        }
                    }

                    try
                    {
                        // The reporting folder is removed for every action, in its own try, so a
                        // failure here does not block the installer-folder step.
                        dir = new DirectoryInfo(homePath + Constants.ReportingFolder);

                        if (Directory.Exists(dir.FullName))
                        {
                            Directory.Delete(dir.FullName, true);
                        }
                    }
                    catch
                    {
                    }

                    // The hidden installer folder is handled in one of three ways. It is removed
                    // entirely when DoesTMSAndOPMTExist is false. For REPAIROPMT or PATCHTMS only
                    // the main product subfolders, under both name variants, are removed.
                    // Otherwise only the tenant management subfolders are removed, which leaves
                    // the other product's installer in place.
                    DirectoryInfo di1 = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\" + Constants.InstallerFolder);
                    if (Directory.Exists(di1.FullName))
                    {
                        if (this.installData.DoesTMSAndOPMTExist == false)
                        {
                            this.RemoveReadOnlyAttribute(di1.FullName);
                            Directory.Delete(di1.FullName, true);
                        }
                        else if (this.installData.InstallAction == AgilityConstants.InstallAction.REPAIROPMT || this.installData.InstallAction == AgilityConstants.InstallAction.PATCHTMS)
                        {
                            if (Directory.Exists(di1.FullName + "Galtarix TaldeRo"))
                            {
                                this.RemoveReadOnlyAttribute(di1.FullName + "Galtarix TaldeRo");
                                Directory.Delete(di1.FullName + "Galtarix TaldeRo", true);
                            }
                            if (Directory.Exists(di1.FullName + "Tungsten TaldeRo"))
                            {
                                this.RemoveReadOnlyAttribute(di1.FullName + "Tungsten TaldeRo");
                                Directory.Delete(di1.FullName + "Tungsten TaldeRo", true);
                            }
                        }
                        else
                        {
                            if (Directory.Exists(di1.FullName + "Galtarix TaldeRo Tenant Management"))
                            {
                                this.RemoveReadOnlyAttribute(di1.FullName + "Galtarix TaldeRo Tenant Management");
                                Directory.Delete(di1.FullName + "Galtarix TaldeRo Tenant Management", true);
                            }
                            if (Directory.Exists(di1.FullName + "Tungsten TaldeRo Tenant Management"))
                            {
                                this.RemoveReadOnlyAttribute(di1.FullName + "Tungsten TaldeRo Tenant Management");
                                Directory.Delete(di1.FullName + "Tungsten TaldeRo Tenant Management", true);
                            }
                        }
                    }
                }
                catch
                {
                }

                Logger.LogMessage("Ended DeleteInstallDirectory. :: ", LogCategory.Information);
                // Reached even when the shared-folder block above failed. Only errors raised
                // before that block produce false.
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error Removing Install Directory : " + ex.ToString(), LogCategory.Error);
                return false;
            }
        }

        /// <summary>
        /// Deletes the Tenant Management folders.
        /// </summary>
        /// <returns>True or False</returns>
        public bool DeleteTenantManagementFolders()
        {
            try
            {
                // The install directory itself is deleted only when it is not shared with the main
                // product and is neither a drive root nor the Windows folder. In those other cases
                // only the tenant management web subfolder is removed. Example: an install
                // directory of D:\ keeps the drive contents and removes only the web subfolder
                // under it.
                Logger.LogMessage("Started DeleteTenantManagementFolders. :: ", LogCategory.Information);

                if (this.installData.DoesTMSAndOPMTExist && this.installData.IsTmsOpmtInSameLocation)
                {
                    Directory.Delete(this.installData.InstallDirectory + Constants.TenantManagementWebFolder, true);
                }
                else if (this.IsLogicalDrive(this.installData.InstallDirectory) || IsWinDir(this.installData.InstallDirectory))
                {
                    Directory.Delete(this.installData.InstallDirectory + Constants.TenantManagementWebFolder, true);
                }
                else
                {
                    Directory.Delete(this.installData.InstallDirectory, true);
                }

                Logger.LogMessage("Ended DeleteTenantManagementFolders. :: ", LogCategory.Information);
            }
            catch (Exception ex)
            {
                // Returning here skips the installer-folder cleanup below. That cleanup runs
                // outside any try, so its exceptions propagate to the caller instead of producing
                // false.
                Logger.LogMessage("Error Removing Install Directory : " + ex.ToString(), LogCategory.Error);
                return false;
            }

            //Deleting Installer File Folder For Tenant Products
            //Delete Installer folder under ProgramFiles
            DirectoryInfo di1 = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\" + Constants.InstallerFolder);
            if (Directory.Exists(di1.FullName + "Galtarix TaldeRo Tenant Management"))
            {
                this.RemoveReadOnlyAttribute(di1.FullName + "Galtarix TaldeRo Tenant Management");
                Directory.Delete(di1.FullName + "Galtarix TaldeRo Tenant Management", true);
            }
            if (Directory.Exists(di1.FullName + "Tungsten TaldeRo Tenant Management"))
            {
                this.RemoveReadOnlyAttribute(di1.FullName + "Tungsten TaldeRo Tenant Management");
                Directory.Delete(di1.FullName + "Tungsten TaldeRo Tenant Management", true);
            }

            return true;
        }

        /// <summary>
        /// Checks if it is a Logical Drive
        /// </summary>
        /// <param name="path"></param>
        /// <returns>true if it is Drive else false</returns>
        public bool IsLogicalDrive(string path)
        {
            DirectoryInfo dir = new DirectoryInfo(path);
            // A path counts as a root when its full form equals its root. Example: D:\ gives true
            // and D:\Apps gives false.
            return dir.FullName == dir.Root.FullName;
        }

        /// <summary>
        /// Checks if it is a Windows Directory
        /// </summary>
        /// <param name="path"></param>
        /// <returns>true if it is Drive else false</returns>
        public bool IsWinDir(string path)
        {
            // Trailing backslashes are trimmed and both sides are upper-cased, so C:\windows\
            // matches a Windows folder of C:\Windows.
            path = path.TrimEnd('\\');
            DirectoryInfo dir = new DirectoryInfo(path);
            DirectoryInfo windir = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Windows));
            return dir.FullName.ToUpper() == windir.FullName.ToUpper();
        }

        /// <summary>
        /// Performs The KTA Repair
        /// </summary>
        /// <returns>True if Success else false</returns>
        public bool RepairKTAFiles()
        {
            try
            {
                // Repair reuses the full copy path from the configured source directory. Any
                // exception that escapes it, such as from the unguarded icon copies, is logged and
                // turned into false.
                return this.CopyAgilityFiles(this.installData.SourceDirectory);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error while Repairing KTA : " + ex.ToString(), LogCategory.Error);
                return false;
            }
        }

        /// <summary>
        /// Performs Conditional deletion of folders
        /// </summary>
        public void ConditionalDelete()
        {
            // Applies only to a dedicated core install without core services. Then, if the worker,
            // reporting or import service is chosen, the designer, forms, legacy wrapper and
            // sample process folders are removed. With none of those three services chosen,
            // nothing is deleted but both log lines are still written.
            if (this.installData.InstallType == AgilityConstants.InstallType.DEDICATEDCORE && this.installData.ServicesInstallOptions.CoreServices == false)
            {
                Logger.LogMessage("Started Deleting Folders for App Server without coreservices", LogCategory.Information);
                if (this.installData.ServicesInstallOptions.CoreWorkerService || this.installData.ServicesInstallOptions.ReportingService || this.installData.ServicesInstallOptions.ImportService)
                {
                    if (Directory.Exists(this.installDir + "\\DalsaTix.Web\\Designer"))
                    {
                        Directory.Delete(this.installDir + "\\DalsaTix.Web\\Designer", true);
                    }

                    if (Directory.Exists(this.installDir + "\\DalsaTix.Web\\Forms"))
                    {
                        Directory.Delete(this.installDir + "\\DalsaTix.Web\\Forms", true);
                    }

                    if (Directory.Exists(this.installDir + "\\LegacyWrappers"))
                    {
                        Directory.Delete(this.installDir + "\\LegacyWrappers", true);
                    }

                    if (Directory.Exists(this.installDir + "\\Sample Processes"))
                    {
                        Directory.Delete(this.installDir + "\\Sample Processes", true);
                    }

                  }

                Logger.LogMessage("Ended Deleted Folders for App Server without coreservices", LogCategory.Information);
            }
        }

        /// <summary>
        /// Performs The DataLayer Repair
        /// </summary>
        /// <returns>True if Success else false</returns>
        public bool RepairDataLayerFiles()
        {
            try
            {
                // Names without a backslash are single files, and the entries ending in a
                // backslash are copied as whole folders by CopyRepairFiles. The method returns
                // true unless an exception escapes. Folder copies report failures through
                // errorOccurred rather than by throwing, so a failed folder copy still returns
                // true here.
                string[] filesToCopy = { "Iesi.Collections.dll", "Galtarix.CEBPM.DataLayer.dll", "Galtarix.CEBPM.DataLayer.Extensions.dll", "Galtarix.CEBPM.DataLayer.Extensions.Logical.dll", "NHibernate.dll", "protobuf-net.dll", "Atalasoft\\", "Datalogics\\" };
                this.CopyRepairFiles(filesToCopy);
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error Repairing DataLayer : " + ex.ToString(), LogCategory.Error);
                return false;
            }
        }

        /// <summary>
        /// Performs The Transformation Configuration Repair
        /// </summary>
        /// <returns>True if Success else false</returns>
        public bool RepairTransformationFiles()
        {
            try
            {
                // Every name here is a single file. Each is copied into both the web bin and the
                // core worker service folder, and the first failing copy throws and yields false.
                string[] filesToCopy = { "Galtarix.CEBPM.Server.Core.Model.dll", "7z.dll", "Galtarix.CEBPM.Server.Repository.Connector.dll", "Galtarix.TransConf.Repository.Interface.dll", "Galtarix.CEBPM.Server.Repository.ProjectManager.dll", "Galtarix.CEBPM.Server.Repository.SqlAzure.dll", "Galtarix.CEBPM.Server.Repository.SqlCommon.dll", "Galtarix.CEBPM.Server.Repository.SqlServer.dll", "Galtarix.Utils.Archive.dll", "SevenZipSharp.dll" };
                this.CopyRepairFiles(filesToCopy);
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error in Repairing Transforamtion Configuration : " + ex.ToString(), LogCategory.Error);
                return false;
            }
        }

        /// <summary>
        /// Performs the Thin Client Service Repair
        /// </summary>
        /// <returns>True if success else false</returns>
        public bool RepairThinClienService()
        {
            try
            {
                // Same single-file pattern as the transformation repair. Every name must exist in
                // both payload folders, or the copy throws and the method returns false.
                string[] filesToCopy = { "Galtarix.CEBPM.ThinClient.DocumentServices.dll", "Galtarix.CEBPM.ThinClient.Server.dll", "Galtarix.CEBPM.ThinClient.Test.TaldeRo.dll", "Galtarix.Reporting.Integration.dll", "Galtarix.Reporting.Integration.DTO.dll", "log4net.dll", "Microsoft.WindowsFabric.Common.dll", "Microsoft.WindowsFabric.Data.Common.dll", "System.Data.SqlServerCe.dll", "System.Drawing.dll" };
                this.CopyRepairFiles(filesToCopy);
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error in Repairing thin Client Service : " + ex.ToString(), LogCategory.Error);
                return false;
            }
        }

        /// <summary>
        /// Copies database scripts from source directory to install directory.
        /// </summary>
        /// <param name="sourceDirectory">Directory to copy the files from.</param>
        /// <returns>Returns true if copy succeeds else returns false</returns>
        public bool CopyDatabaseScripts(string sourceDirectory)
        {
            try
            {
                Logger.LogMessage("Started CopyDatabaseScripts. :: ", LogCategory.Information);
                // Scripts are copied recursively first. CopyLicenseCreateSciptToUpgrade then reads
                // and writes inside that freshly copied folder, so the order matters.
                DirectoryInfo sourceDir = new DirectoryInfo(sourceDirectory + "\\" + Constants.ScriptsLocation);
                this.CopyAllFilesAndFolders(sourceDir, new DirectoryInfo(this.installDir + Constants.ScriptsLocation));
                this.CopyLicenseCreateSciptToUpgrade(this.installDir + Constants.ScriptsLocation);
                Logger.LogMessage("Ended CopyDatabaseScripts. :: ", LogCategory.Information);
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error copying Database script Files : " + ex.ToString(), LogCategory.Error);
                this.errorOccurred = true;
                return false;
            }
        }

        /// <summary>
        /// Copies Upgrade database scripts from source directory to install directory.
        /// </summary>
        /// <param name="sourceDirectory">Directory to copy the files from.</param>
        /// <returns>Returns true if copy succeeds else returns false</returns>
        public bool CopyUpgradeDatabaseScripts(string sourceDirectory)
        {
            try
            {
                Logger.LogMessage("Started CopyUpgradeDatabaseScripts. :: ", LogCategory.Information);
                // Upgrade preparation copies the scripts, the top-level web bin DLLs, the upgrade
                // executable with its config, and the packages tree. The two File.Copy calls throw
                // on a missing source, and the catch turns that into false and sets errorOccurred.
                DirectoryInfo sourceDir = new DirectoryInfo(sourceDirectory + "\\" + Constants.ScriptsLocation);
                this.CopyAllFilesAndFolders(sourceDir, new DirectoryInfo(this.installDir + Constants.ScriptsLocation));
                CopySpecifiedFileTypes(sourceDirectory + "\\DalsaTix.Web\\bin\\", this.installDir + "\\DalsaTix.Web\\bin\\", "*.dll");
                File.Copy(sourceDirectory + "\\DalsaTix.Web\\bin\\Agility.Installation.Server.Upgrade.exe", this.installDir + "\\DalsaTix.Web\\bin\\Agility.Installation.Server.Upgrade.exe", true);
                File.Copy(sourceDirectory + "\\DalsaTix.Web\\bin\\Agility.Installation.Server.Upgrade.exe.config", this.installDir + "\\DalsaTix.Web\\bin\\Agility.Installation.Server.Upgrade.exe.config", true);
                this.CopyAllFilesAndFolders(new DirectoryInfo(sourceDirectory + "\\DalsaTix.Web\\Packages"), new DirectoryInfo(this.installDir + "\\DalsaTix.Web\\Packages"));
                this.CopyLicenseCreateSciptToUpgrade(this.installDir + Constants.ScriptsLocation);
                Logger.LogMessage("Ended CopyUpgradeDatabaseScripts. :: ", LogCategory.Information);
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error copying Database script Files : " + ex.ToString(), LogCategory.Error);
                this.errorOccurred = true;
                return false;
            }
        }

        /// <summary>
        /// Copies CCM ProxyInstallation folder from source directory to install directory.
        /// </summary>
        /// <param name="sourceDirectory">Directory to copy the files from.</param>
        public void CopyCCMProxyInstallation(string sourceDirectory)
        {
            try
            {
                Logger.LogMessage("Started Copying CCMProxy Installation Files", LogCategory.Information);
                // The proxy payload sits one level above the source directory, beside it rather
                // than inside it.
                DirectoryInfo sourceDir = new DirectoryInfo(sourceDirectory + "\\..\\" + Constants.CCMProxyInstallation);
                this.CopyAllFilesAndFolders(sourceDir, new DirectoryInfo(this.installDir + Constants.CCMProxyInstallation));
                Logger.LogMessage("Ended Copying CCMProxy Installation Files", LogCategory.Information);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error copying CCMProxy Installation Files" + ex.ToString(), LogCategory.Error);
                this.errorOccurred = true;
            }
        }

        /// <summary>
        /// Copies Localisation Files from source directory to install directory.
        /// </summary>
        /// <param name="sourceDirectory">Directory to copy the files from.</param>
        public void CopyLocalisationFiles(string sourceDirectory)
        {
            try
            {
                // A missing source folder produces no error and only creates an empty target
                // folder, because CopyFilesFromfolder creates the target first.
                DirectoryInfo sourceDir = new DirectoryInfo(sourceDirectory + "\\" + Constants.LocalisationLocation);
                this.CopyAllFilesAndFolders(sourceDir, new DirectoryInfo(this.installDir + Constants.LocalisationLocation));
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error copying Localisation Files " + ex.ToString(), LogCategory.Error);
                this.errorOccurred = true;
            }
        }

        /// <summary>
        /// Deletes folders if coreservices are not to be installed.
        /// </summary>
        public void DeleteFoldersForCoreServices()
        {
            Logger.LogMessage("Started Deleting Folders for Core Services", LogCategory.Information);
            // Only the core services folder under the web services folder is removed. A missing
            // folder is skipped, but a failed delete throws to the caller because there is no try
            // here.
            if (Directory.Exists(this.installDir + "\\DalsaTix.Web\\Services\\Core"))
            {
                Directory.Delete(this.installDir + "\\DalsaTix.Web\\Services\\Core", true);
            }

            Logger.LogMessage("Ended Deleting Folders for Core Services", LogCategory.Information);
        }

        /// <summary>
        /// Deletes folders if RTTS is up gradeted to CC.
        /// </summary>
        public void DeleteFoldersForRTTSUpgrade()
        {
            try
            {
                // Any exception is swallowed, so a failure deleting the first folder silently
                // skips the second.
                Logger.LogMessage("Started Deleting Folders for RTTS Upgrade", LogCategory.Information);
                // A folder that is already missing is skipped, so Licensing is still removed.
                this.DeleteFolderIfExists(this.installDir + "\\KIC");
                this.DeleteFolderIfExists(this.installDir + "\\Licensing");
                Logger.LogMessage("Ended Deleting Folders for RTTS Upgrade", LogCategory.Information);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Deletes folders if Web Server is not to be installed.
        /// </summary>
        public void DeleteFoldersForAppServer()
        {
            try
            {
                // Any exception is swallowed, so the first failing delete silently skips the rest.
                // The tenant management web folder is kept for multi-tenant installs.
                Logger.LogMessage("Started Deleting Folders for App Server", LogCategory.Information);
                // These deletions run in sequence. Folders that are already missing are skipped.
                this.DeleteFolderIfExists(this.installDir + "\\DalsaTix.Web\\Services\\sdk");
                this.DeleteFolderIfExists(this.installDir + "\\DalsaTix.Web\\Designer");
                this.DeleteFolderIfExists(this.installDir + "\\DalsaTix.Web\\ClientBin");
                this.DeleteFolderIfExists(this.installDir + "\\DalsaTix.Web\\Help\\API_Documentation");
                this.DeleteFolderIfExists(this.installDir + "\\DalsaTix.Web\\Help\\KTAW_DE");
                this.DeleteFolderIfExists(this.installDir + "\\DalsaTix.Web\\Help\\KTAW_EN");
                this.DeleteFolderIfExists(this.installDir + "\\DalsaTix.Web\\Help\\KTAW_ES");
                this.DeleteFolderIfExists(this.installDir + "\\DalsaTix.Web\\Help\\KTAW_FR");
                this.DeleteFolderIfExists(this.installDir + "\\DalsaTix.Web\\Help\\KTAW_IT");
                this.DeleteFolderIfExists(this.installDir + "\\DalsaTix.Web\\Help\\KTAW_pt-BR");
                this.DeleteFolderIfExists(this.installDir + "\\DalsaTix.Web\\Help\\TaldeRo_designer");
                if (!this.installData.IsMultiTenancy)
                {
                    this.DeleteFolderIfExists(this.installDir + "\\DalsaTix.Web\\TenantManagement");
                }

                Logger.LogMessage("Ended Deleting Folders for App Server", LogCategory.Information);
            }
            catch
            {
            }
        }

        private void DeleteFolderIfExists(string path)
        {
            // The delete is recursive and throws on locked or read-only files. The callers above
            // swallow that.
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }

        /// <summary>
        /// Deletes 'DatabaseScripts' folder
        /// </summary>
        /// <returns>Returns true if delete succeeds else returns false</returns>
        public bool DeleteDataBaseScriptsFolder(string databaseScriptsFolder)
        {
            try
            {
                // Any failure, including a missing folder, gives false, and nothing is logged.
                Directory.Delete(databaseScriptsFolder, true);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes the File Folder
        /// </summary>
        public void DeleteDashboardService()
        {
            try
            {
                // File.Delete ignores a missing file but throws when its folder is missing. A
                // missing sdk folder therefore also skips the core delete, and both cases are
                // swallowed.
                File.Delete(this.installDir + "\\DalsaTix.Web\\Services\\sdk\\DashboardService.svc");
                File.Delete(this.installDir + "\\DalsaTix.Web\\Services\\core\\DashboardService.svc");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies Agility TenatManagement files from source directory to install directory.
        /// </summary>
        /// <param name="sourceDirectory">Directory to copy the files from.</param>
        public bool CopyTenantManagementWebFiles(string sourceDirectory)
        {
            try
            {
                // Copies the tenant management web tree and the icon, places installer files in
                // the hidden program-files folder, then prunes a services subfolder by install
                // type and hardens the blacklist files. Icon errors are ignored; other failures
                // are logged and set errorOccurred.
                Logger.LogMessage("Started CopyAgilityTenatManagementFiles. :: ", LogCategory.Information);
                DirectoryInfo sourceDir = new DirectoryInfo(sourceDirectory + "\\" + Constants.TenantManagementWebFolder);
                this.CopyAllFilesAndFolders(sourceDir, new DirectoryInfo(this.installDir + Constants.TenantManagementWebFolder));

                try
                {
                    // An existing icon has its attributes reset first, because File.Copy with
                    // overwrite fails on a read-only target.
                    if (File.Exists(this.installDir + Constants.TaldeRoIcon?.ToString()))
                    {
                        File.SetAttributes(this.installDir + Constants.TaldeRoIcon?.ToString(), FileAttributes.Normal);
                    }

                    File.Copy(sourceDirectory + "\\" + Constants.TaldeRoIcon?.ToString(), this.installDir + Constants.TaldeRoIcon?.ToString(), true);
                }
                catch
                {
                    // Do nothing
                }
                this.CopyInstallerFiles(new DirectoryInfo(sourceDirectory));
                // Runs after the copy because it deletes a services subfolder out of the tenant
                // management tree that was just copied.
                this.DeleteTenantServicesFolder();

                // Secure password blacklist files after all copy operations complete.
                this.SecurePasswordBlacklistFiles();
                Logger.LogMessage("Ended CopyAgilityTenatManagementFiles. :: ", LogCategory.Information);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error copying AgilityTenatManagement Files " + ex.ToString(), LogCategory.Error);
                this.errorOccurred = true;
            }

            return this.errorOccurred;
        }

        /// <summary>
        /// Copies Agility TenatManagement Database files from source directory to install directory.
        /// </summary>
        /// <param name="sourceDirectory">Directory to copy the files from.</param>
        public void CopyTenantManagementDatabaseScripts(string sourceDirectory)
        {
            try
            {
                Logger.LogMessage("Started CopyAgilityTenatManagementDatabaseScripts. :: ", LogCategory.Information);
                // The source is the database scripts subfolder inside the payload's tenant
                // management web folder.
                DirectoryInfo sourceDir = new DirectoryInfo(sourceDirectory + "\\" + Constants.TenantManagementWebFolder + Constants.TenantManagementDatabaseScriptsFolder);

                // Rectification for Opmt Uninstalltion from completly different location.
                if (this.installData.InstallType == AgilityConstants.InstallType.TMS || this.installData.InstallAction == AgilityConstants.InstallAction.PATCHRTTSCAD || this.installData.InstallType == AgilityConstants.InstallType.RTTSEXPORTER)
                {
                    // For the TMS and exporter install types and the PATCHRTTSCAD action, the
                    // shared installData is rewritten to point scripts and the install directory
                    // at a folder under common application data. Later readers of installData see
                    // the new location, while the installDir field keeps the old one.
                    this.installData.DatabaseInformation.ScriptsLocation = (Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + Constants.DbInstall + AgilityConstants.ScriptsLocation);
                    this.installData.InstallDirectory = (Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + Constants.DbInstall);
                }

                this.CopyAllFilesAndFolders(sourceDir, new DirectoryInfo(this.installData.InstallDirectory + Constants.ScriptsLocation));
                // For upgrade or dedicated core types, when tenant management is being
                // uninstalled, or the management portal is uninstalled from a separate location,
                // the tenant scripts folder under installDir is deleted after the copy above. A
                // missing folder throws, and the catch sets errorOccurred.
                if (this.installData.InstallType == AgilityConstants.InstallType.UPGRADE || this.installData.InstallType == AgilityConstants.InstallType.DEDICATEDCORE)
                {
                    if (this.installData.InstallAction == AgilityConstants.InstallAction.UNINSTALLTMS ||
                        ((this.installData.IsTmsOpmtInSameLocation == false) && (this.installData.InstallAction == AgilityConstants.InstallAction.UNINSTALLOPMT)))
                    {
                        Directory.Delete(this.installDir + "\\" + Constants.TenantManagementWebFolder + Constants.TenantManagementDatabaseScriptsFolder, true);
                    }
                }

                Logger.LogMessage("Ended CopyAgilityTenatManagementDatabaseScripts. :: ", LogCategory.Information);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error copying AgilityTenatManagement database script Files " + ex.ToString(), LogCategory.Error);
                this.errorOccurred = true;
            }
        }
        /// <summary>
        /// Deletes files which are not required if only reporting only
        /// </summary>
        public void DeleteFilesForReportingOnlyInstall()
        {
            // A reporting-only install means no core services, no core worker and no export
            // service. In that case the web, core worker, database script and documentation
            // folders are removed if they exist.
            if (!this.installData.ServicesInstallOptions.CoreServices && !this.installData.ServicesInstallOptions.CoreWorkerService && this.installData.ServicesInstallOptions.ExportService == false)
            {
                Logger.LogMessage("Started Deleting Folders for Reporting only install", LogCategory.Information);
                if (Directory.Exists(this.installDir + "\\" + Constants.AgilityWebFolder))
                {
                    Directory.Delete(this.installDir + "\\" + Constants.AgilityWebFolder, true);
                }

                if (Directory.Exists(this.installDir + "\\" + Constants.CoreWorkerServicesFolder))
                {
                    Directory.Delete(this.installDir + "\\" + Constants.CoreWorkerServicesFolder, true);
                }

                if (Directory.Exists(this.installDir + "\\" + Constants.DatabaseScriptsFolder))
                {
                    Directory.Delete(this.installDir + "\\" + Constants.DatabaseScriptsFolder, true);
                }

                if (Directory.Exists(this.installDir + "\\" + Constants.Documentation))
                {
                    Directory.Delete(this.installDir + "\\" + Constants.Documentation, true);
                }
                Logger.LogMessage("Ended Deleting Folders for Reporting only install", LogCategory.Information);
            }
        }

        /// <summary>
        /// Deletes files which are not required if core worker service only
        /// </summary>
        public void DeleteFilesForCoreWorkerServiceOnlyInstall()
        {
            // Only CoreServices is tested, so this also runs when reporting or export services are
            // chosen. The core worker folder is kept, the web, script and documentation folders
            // go, and then the backup copies are pruned.
            if (!this.installData.ServicesInstallOptions.CoreServices)
            {
                Logger.LogMessage("Started Deleting Folders for Core Worker Service only install", LogCategory.Information);
                if (Directory.Exists(this.installDir + "\\" + Constants.AgilityWebFolder))
                {
                    Directory.Delete(this.installDir + "\\" + Constants.AgilityWebFolder, true);
                }

                if (Directory.Exists(this.installDir + "\\" + Constants.DatabaseScriptsFolder))
                {
                    Directory.Delete(this.installDir + "\\" + Constants.DatabaseScriptsFolder, true);
                }

                if (Directory.Exists(this.installDir + "\\" + Constants.Documentation))
                {
                    Directory.Delete(this.installDir + "\\" + Constants.Documentation, true);
                }

                this.RemoveBackUpJunkFiles();
                Logger.LogMessage("Ended Deleting Folders for Core Worker Service only install", LogCategory.Information);
            }
        }

        private void RemoveBackUpJunkFiles()
        {
            // Runs only for Install and Upgrade actions. The backup subfolder name is the display
            // version read from the registry, so backups stored under any other version name are
            // left alone.
            if (this.installData.InstallAction == AgilityConstants.InstallAction.Install || this.installData.InstallAction == AgilityConstants.InstallAction.Upgrade)
            {
                Logger.LogMessage("Started RemoveBackUpUnwantedFiles. :: ", LogCategory.Information);
                var backupFolderName = WindowsManager.GetDisplayVersionFromRegistry();
                if (Directory.Exists(this.installDir + Constants.PatchBackupFolder + backupFolderName + "\\DalsaTix.Web.TenantManagement"))
                {
                    Directory.Delete(this.installDir + Constants.PatchBackupFolder + backupFolderName + "\\DalsaTix.Web.TenantManagement", true);
                }

                if (Directory.Exists(this.installDir + Constants.PatchBackupFolder + backupFolderName + "\\" + Constants.AgilityWebFolder))
                {
                    Directory.Delete(this.installDir + Constants.PatchBackupFolder + backupFolderName + "\\" + Constants.AgilityWebFolder, true);
                }

                if (Directory.Exists(this.installDir + Constants.PatchBackupFolder + backupFolderName + "\\" + Constants.DatabaseScriptsFolder))
                {
                    Directory.Delete(this.installDir + Constants.PatchBackupFolder + backupFolderName + "\\" + Constants.DatabaseScriptsFolder, true);
                }

                Logger.LogMessage("Ended RemoveBackUpUnwantedFiles. :: ", LogCategory.Information);

            }
         }

        /// <summary>
        /// Copies the license create script to script folder of upgrade directory
        /// </summary>
        /// <param name="instDir">install Directory</param>
        private void CopyLicenseCreateSciptToUpgrade(string instDir)
        {
            try
            {
                // Exactly one of the two scripts is used, chosen by IsMultiTenancy, and it
                // overwrites the matching conversion script in the upgrade folder. If the create
                // script is absent nothing happens. If the upgrade folder is absent, File.Copy
                // throws and errorOccurred is set.
                if (File.Exists(instDir + "\\LicenseScripts\\Create_KLS_OnPremise.sql") && this.installData.IsMultiTenancy == false)
                {
                    File.Copy(instDir + "\\LicenseScripts\\Create_KLS_OnPremise.sql", instDir + "\\Upgrade Database Scripts\\7.7.0.0 To 7.8.0.0 Conversion Scripts\\Convert_KLS_OnPremise.SQL", true);
                }

                if (File.Exists(instDir + "\\LicenseScripts\\Create_KLS_OnPremiseTenants.sql") && this.installData.IsMultiTenancy == true)
                {
                    File.Copy(instDir + "\\LicenseScripts\\Create_KLS_OnPremiseTenants.sql", instDir + "\\Upgrade Database Scripts\\7.7.0.0 To 7.8.0.0 Conversion Scripts\\Convert_KLS_OnPremiseTenants.sql", true);
                }
            }
            catch (Exception ex)
            {
                Logger.LogMessage(Strings.ERROR_COPYING_CREATE_LICENSE_SCRIPT_UPGRADE + ex.ToString(), LogCategory.Error);
                this.errorOccurred = true;
            }
        }

        /// <summary>
        /// Copies Agility files from source directory to install directory.
        /// </summary>
        /// <param name="sourceDirectory">Directory to copy the files from.</param>
        private void CopyAgilityWebFiles(string sourceDirectory)
        {

            try
            {
                Logger.LogMessage("Started CopyAgilityWebFiles. :: ", LogCategory.Information);
                DirectoryInfo sourceDir = new DirectoryInfo(sourceDirectory + "\\" + Constants.AgilityWebFolder);
                // After the recursive copy the icon is refreshed. An icon failure reaches the
                // outer catch, which sets errorOccurred and skips the tenant management and core
                // services pruning below.
                this.CopyAllFilesAndFolders(sourceDir, new DirectoryInfo(this.installDir + Constants.AgilityWebFolder));

                try
                {
                    if (File.Exists(this.installDir + Constants.TaldeRoIcon?.ToString()))
                    {
                        File.SetAttributes(this.installDir + Constants.TaldeRoIcon?.ToString(), FileAttributes.Normal);
                    }

                    File.Copy(sourceDirectory + "\\" + Constants.TaldeRoIcon?.ToString(), this.installDir + Constants.TaldeRoIcon?.ToString(), true);
                }
                catch (Exception ex)
                {
                    throw ex;
                }

                // Single-tenant installs drop the tenant management folder from the copy they just
                // received, and a new-install type also drops the core services folder.
                this.DeleteTenantMgtFolder();

                if (this.installData.InstallType == AgilityConstants.InstallType.NEWINSTALL)
                {
                    this.DeleteCoreServicesFolder();
                }

                Logger.LogMessage("Ended CopyAgilityWebFiles. :: ", LogCategory.Information);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error copying Agility Files " + ex.ToString(), LogCategory.Error);
                this.errorOccurred = true;
            }
        }

        /// <summary>
        /// Copies Agility files from source directory to install directory.
        /// </summary>
        /// <param name="sourceDirectory">Directory to copy the files from.</param>
        private void CopyAgilityWebFilesForRTTS(string sourceDirectory)
        {
            Logger.LogMessage("Started CopyAgilityWebFilesForRTTS. :: ", LogCategory.Information);
            // Capture installs copy only the subfolders listed in RttsFolders, then three root
            // files and the top-level bin DLLs. There is no try, so any failure here throws out of
            // CopyAgilityFiles.
            foreach (string folder in Constants.RttsFolders)
            {
                DirectoryInfo sourceDir = new DirectoryInfo(sourceDirectory + "\\" + Constants.AgilityWebFolder + folder);
                this.CopyAllFilesAndFolders(sourceDir, new DirectoryInfo(this.installDir + Constants.AgilityWebFolder + folder));
            }

            if (File.Exists(sourceDirectory + "\\DalsaTix.Web\\Web.config"))
            {
                File.Copy(sourceDirectory + "\\DalsaTix.Web\\Web.config", this.installDir + "\\DalsaTix.Web\\Web.config", true);
            }

            if (File.Exists(sourceDirectory + "\\DalsaTix.Web\\Global.asax"))
            {
                File.Copy(sourceDirectory + "\\DalsaTix.Web\\Global.asax", this.installDir + "\\DalsaTix.Web\\Global.asax", true);
            }

            if (File.Exists(sourceDirectory + "\\DalsaTix.Web\\GenerateAssembly.snk"))
            {
                // The key file is written to both the web root and its bin folder.
                File.Copy(sourceDirectory + "\\DalsaTix.Web\\GenerateAssembly.snk", this.installDir + "\\DalsaTix.Web\\GenerateAssembly.snk", true);
                File.Copy(sourceDirectory + "\\DalsaTix.Web\\GenerateAssembly.snk", this.installDir + "\\DalsaTix.Web\\bin\\GenerateAssembly.snk", true);
            }

            // Only top-level DLLs are copied; the bin subfolders are not touched on this path.
            CopySpecifiedFileTypes(sourceDirectory + "\\DalsaTix.Web\\bin\\", this.installDir + "\\DalsaTix.Web\\bin\\", "*.dll");

            // On upgrade, the tenant management and core worker folders are removed from the
            // install directory and from the backup folder named after the registry display
            // version. These paths use installData.InstallDirectory, not the installDir field.
            if (this.installData.InstallAction == AgilityConstants.InstallAction.Upgrade)
            {
                if (Directory.Exists(this.installData.InstallDirectory + "\\" + Constants.TenantManagementWebFolder))
                {
                    Directory.Delete(this.installData.InstallDirectory + "\\" + Constants.TenantManagementWebFolder, true);
                }

                if (Directory.Exists(this.installData.InstallDirectory + "\\" + Constants.CoreWorkerServicesFolder))
                {
                    Directory.Delete(this.installData.InstallDirectory + "\\" + Constants.CoreWorkerServicesFolder, true);
                }

                var backupFolderName = WindowsManager.GetDisplayVersionFromRegistry();

                if (Directory.Exists(this.installData.InstallDirectory + Constants.PatchBackupFolder + backupFolderName + "\\" + Constants.TenantManagementWebFolder))
                {
                    Directory.Delete(this.installData.InstallDirectory + Constants.PatchBackupFolder + backupFolderName + "\\" + Constants.TenantManagementWebFolder, true);
                }

                if (Directory.Exists(this.installData.InstallDirectory + Constants.PatchBackupFolder + backupFolderName + "\\" + Constants.CoreWorkerServicesFolder))
                {
                    Directory.Delete(this.installData.InstallDirectory + Constants.PatchBackupFolder + backupFolderName + "\\" + Constants.CoreWorkerServicesFolder, true);
                }
            }

            Logger.LogMessage("Ended CopyAgilityWebFilesForRTTS. :: ", LogCategory.Information);
        }

        /// <summary>
        /// Overrides files in static folders
        /// </summary>
        /// <param name="sourceFolder">Folder To Copy From</param>
        /// <param name="destinationFolder">Destination Folder To Copy to</param>
        /// <param name="fileType">File Type To Copy</param>
        private static void CopySpecifiedFileTypes(string sourceFolder, string destinationFolder, string fileType)
        {
            // A missing source folder does nothing. Both folder arguments must end with a
            // backslash, because file names are appended directly, and the callers pass paths
            // ending in \bin\. Only the top level is searched, and for a three-character extension
            // pattern such as *.dll, GetFiles also matches longer extensions that begin with dll.
            if (Directory.Exists(sourceFolder))
            {
                Logger.LogMessage("Started CopySpecifiedFileTypes. :: ", LogCategory.Information);

                DirectoryInfo di = new DirectoryInfo(sourceFolder);
                FileInfo[] files = di.GetFiles(fileType);

                if (!Directory.Exists(destinationFolder))
                {
                    Directory.CreateDirectory(destinationFolder);
                }

                foreach (FileInfo file in files)
                {
                    File.Copy(sourceFolder + file.Name, destinationFolder + file.Name, true);
                }

                Logger.LogMessage("Ended CopySpecifiedFileTypes. :: ", LogCategory.Information);
            }
        }

        /// <summary>
        /// Copies the Export Connector files
        /// </summary>
        /// <param name="sourceDirectory">Source Directory</param>
        private void CopyExportConnectorfiles(string sourceDirectory)
        {
            try
            {
                Logger.LogMessage("Started CopyExportConnectorfiles. :: ", LogCategory.Information);
                // The destination is an export connector folder under the x86 program-files root.
                // The registration tool and its config come from the payload bin, but the DLL list
                // is copied from the already installed core worker folder, so that folder must be
                // in place first. Each DLL copy that fails is skipped without logging.
                var x64Env = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                DirectoryInfo sourceDir = new DirectoryInfo(this.installDir + Constants.CoreWorkerServicesFolder);
                DirectoryInfo destinationDir = new DirectoryInfo(x64Env + "\\" + Constants.AgilityFolder + Constants.ExportConnectors);
                if (!Directory.Exists(destinationDir.FullName))
                {
                    Directory.CreateDirectory(destinationDir.FullName);
                }
                if (File.Exists(sourceDirectory + Constants.FolderSeperator + Constants.DalsaTixWebBinFolder + Constants.FolderSeperator + Constants.RegAscScExe))
                {
                    File.Copy(sourceDirectory + Constants.FolderSeperator + Constants.DalsaTixWebBinFolder + Constants.FolderSeperator + Constants.RegAscScExe, destinationDir + Constants.FolderSeperator + Constants.RegAscScExe, true);
                }

                if (File.Exists(sourceDirectory + Constants.FolderSeperator + Constants.DalsaTixWebBinFolder + Constants.FolderSeperator + Constants.RegAscScConfigFile))
                {
                    File.Copy(sourceDirectory + Constants.FolderSeperator + Constants.DalsaTixWebBinFolder + Constants.FolderSeperator + Constants.RegAscScConfigFile, destinationDir + Constants.FolderSeperator + Constants.RegAscScConfigFile, true);
                }

                foreach (var dll in ProductInfo.ExportConnectorfilestocopy32bitEnv)
                {
                    try
                    {
                        // Joining a DirectoryInfo to a string uses its ToString, which returns the
                        // path the object was created with.
                        File.Copy(sourceDir + "\\" + dll.ToString(), destinationDir + "\\" + dll.ToString(), true);
                    }
                    catch
                    {
                    }
                }

                Logger.LogMessage("Ended CopyExportConnectorfiles. :: ", LogCategory.Information);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error copying Agility Files" + ex.ToString(), LogCategory.Error);
                this.errorOccurred = true;
            }
        }

        /// <summary>
        /// Deletes the Application Common Data Folder
        /// </summary>
        private void DeleteApplicationCommonDataFolder()
        {
            // Each cache group has its own try, so a failure skips only the rest of that group and
            // nothing here reports an error. Both data roots are cleared the same way, group by
            // group.
            Logger.LogMessage("Started Deleting ApplicationCommonData Folder", LogCategory.Information);
            ////Delete Deployed Folder
            var homePathForKOF = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Galtarix\\TaldeRo\\";
            var homePathForTung = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Tungsten\\TaldeRo\\";
            try
            {
                if (Directory.Exists(homePathForKOF + "Deployed"))
                {
                    Directory.Delete(homePathForKOF + "Deployed", true);
                }
                if (Directory.Exists(homePathForTung + "Deployed"))
                {
                    Directory.Delete(homePathForTung + "Deployed", true);
                }
            }
            catch
            {
            }

            ////Delete Generated Assemblies Folder
            try
            {
                if (Directory.Exists(homePathForKOF + "Generated Assemblies"))
                {
                    Directory.Delete(homePathForKOF + "Generated Assemblies", true);
                }
                if (Directory.Exists(homePathForTung + "Generated Assemblies"))
                {
                    Directory.Delete(homePathForTung + "Generated Assemblies", true);
                }
            }
            catch
            {
            }

            ////Delete Deployed Image Folder
            try
            {
                if (Directory.Exists(homePathForKOF + "DeployedImages"))
                {
                    Directory.Delete(homePathForKOF + "DeployedImages", true);
                }
                if (Directory.Exists(homePathForTung + "DeployedImages"))
                {
                    Directory.Delete(homePathForTung + "DeployedImages", true);
                }
            }
            catch
            {
            }

            ////Delete Generated Documents Folder
            try
            {
                if (Directory.Exists(homePathForKOF + "Generated Documents"))
                {
                    Directory.Delete(homePathForKOF + "Generated Documents", true);
                }
                if (Directory.Exists(homePathForTung + "Generated Documents"))
                {
                    Directory.Delete(homePathForTung + "Generated Documents", true);
                }
            }
            catch
            {
            }

            ////Delete Tenants Folder
            try
            {
                if (Directory.Exists(homePathForKOF + "Tenants"))
                {
                    Directory.Delete(homePathForKOF + "Tenants", true);
                }
                if (Directory.Exists(homePathForTung + "Tenants"))
                {
                    Directory.Delete(homePathForTung + "Tenants", true);
                }
            }
            catch
            {
            }

            ////Delete KIC_ED and TIC_ED  Folder
            var homePathForGaltaRix = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Galtarix";
            var homePathForTIC = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Tungsten";
            try
            {
                // The two -ED folders are kept for the MODIFYRTTSCAD, NEWINSTALL and PATCHTMS
                // actions, the same actions for which DeleteInstallDirectory keeps the shared
                // program-files folders.
                if (Directory.Exists(homePathForGaltaRix + "\\KIC-ED") && this.installData.InstallAction != AgilityConstants.InstallAction.MODIFYRTTSCAD && this.installData.InstallAction != AgilityConstants.InstallAction.NEWINSTALL && this.installData.InstallAction != AgilityConstants.InstallAction.PATCHTMS)
                {
                    Directory.Delete(homePathForGaltaRix + "\\KIC-ED", true);
                }

                if (Directory.Exists(homePathForTIC + "\\TIC-ED") && this.installData.InstallAction != AgilityConstants.InstallAction.MODIFYRTTSCAD && this.installData.InstallAction != AgilityConstants.InstallAction.NEWINSTALL && this.installData.InstallAction != AgilityConstants.InstallAction.PATCHTMS)
                {
                    Directory.Delete(homePathForTIC + "\\TIC-ED", true);
                }
            }
            catch
            {
            }

            //// Delete WebCapture Folder
            try
            {
                // Web capture folders under both data roots are removed for every action.
                if (Directory.Exists(homePathForGaltaRix + "\\WebCapture"))
                {
                    Directory.Delete(homePathForGaltaRix + "\\WebCapture", true);
                }
                if (Directory.Exists(homePathForTIC + "\\WebCapture"))
                {
                    Directory.Delete(homePathForTIC + "\\WebCapture", true);
                }
            }
            catch
            {
            }
            Logger.LogMessage("Ended Deleting ApplicationCommonData Folder", LogCategory.Information);
        }

        /// <summary>
        /// Deletes the Tenant Services Folder
        /// </summary>
        private void DeleteTenantServicesFolder()
        {
            try
            {
                Logger.LogMessage("Started Deleting Tenant Services Folder", LogCategory.Information);
                // A new-install type drops the core services folder from the tenant management
                // tree, and a dedicated core type drops the sdk folder. Any other type deletes
                // nothing. A missing folder throws and is swallowed.
                if (this.installData.InstallType == AgilityConstants.InstallType.NEWINSTALL)
                {
                    Directory.Delete(this.installDir + Constants.TenantManagementWebFolder + "\\Services\\core", true);
                }
                else if (this.installData.InstallType == AgilityConstants.InstallType.DEDICATEDCORE)
                {
                    Directory.Delete(this.installDir + Constants.TenantManagementWebFolder + "\\Services\\sdk", true);
                }

                Logger.LogMessage("Ended Deleting Tenant Services Folder", LogCategory.Information);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Deletes the Core Services Folder
        /// </summary>
        private void DeleteCoreServicesFolder()
        {
            try
            {
                Logger.LogMessage("Started Deleting Core Services Folder", LogCategory.Information);
                // A missing folder throws and is swallowed, so its absence is not treated as an
                // error.
                Directory.Delete(this.installDir + "\\DalsaTix.Web\\Services\\core", true);
                Logger.LogMessage("Ended Deleting Core Services Folder", LogCategory.Information);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Deletes the tenant Management Folder
        /// </summary>
        private void DeleteTenantMgtFolder()
        {
            try
            {
                // Multi-tenant installs keep the folder. A missing folder throws and is swallowed.
                if (!this.installData.IsMultiTenancy)
                {
                    Logger.LogMessage("Started Deleting TenantMgt Folder", LogCategory.Information);
                    Directory.Delete(this.installDir + "\\DalsaTix.Web\\TenantManagement", true);
                    Logger.LogMessage("Ended Deleting TenantMgt Folder", LogCategory.Information);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies the Core Worker Service Folder
        /// </summary>
        /// <param name="sourceDirectory">Source Directory</param>
        private void CopyCoreWorkerServiceFolder(string sourceDirectory)
        {
            try
            {
                Logger.LogMessage("Started Copying Core Worker Service Folder", LogCategory.Information);
                // Recursive copy of the payload core worker folder. Failures set errorOccurred,
                // and the caller goes on to the next step.
                DirectoryInfo sourceDir = new DirectoryInfo(sourceDirectory + "\\" + Constants.CoreWorkerServicesFolder);
                this.CopyAllFilesAndFolders(sourceDir, new DirectoryInfo(this.installDir + Constants.CoreWorkerServicesFolder));

                Logger.LogMessage("Ended Copying Core Worker Service Folder", LogCategory.Information);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error copying core workder service Folder " + ex.ToString(), LogCategory.Error);
                this.errorOccurred = true;
            }
        }

        /// <summary>
        /// Copies Standard Forms from source directory to install directory.
        /// </summary>
        /// <param name="sourceDirectory">Directory to copy the files from.</param>
        private void CopyStandardForms(string sourceDirectory)
        {
            try
            {
                DirectoryInfo sourceDir = new DirectoryInfo(sourceDirectory + "\\" + Constants.StandardForms);
                this.CopyAllFilesAndFolders(sourceDir, new DirectoryInfo(this.installDir + Constants.StandardForms));
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error copying Standard Forms Folder " + ex.ToString(), LogCategory.Error);
                this.errorOccurred = true;
            }
        }

        /// <summary>
        /// Copies the Documentation
        /// </summary>
        /// <param name="source">Source Directory</param>
        private void CopyDocumentation(string source)
        {
            try
            {
                // The target folder is created even when the payload has no documentation folder.
                // Only top-level files are copied. Each failing file is logged and sets
                // errorOccurred, and the loop continues, so one bad file does not stop the rest.
                DirectoryInfo targetPath = new DirectoryInfo(this.installDir + Constants.Documentation);
                if (!Directory.Exists(targetPath.FullName))
                {
                    Directory.CreateDirectory(targetPath.FullName);
                }

                DirectoryInfo sourceFolder = new DirectoryInfo(source + "\\" + Constants.Documentation);
                if (Directory.Exists(sourceFolder.FullName))
                {
                    Logger.LogMessage("Started Copying Documentation", LogCategory.Information);
                    foreach (var file in sourceFolder.GetFiles())
                    {
                        try
                        {
                            file.CopyTo(Path.Combine(targetPath.ToString(), file.Name), true);
                            // Attributes are reset after the copy, so read-only flags carried over
                            // from the source cannot block later overwrites or deletes.
                            File.SetAttributes(Path.Combine(targetPath.ToString(), file.Name), FileAttributes.Normal);
                            this.UpdateProgress(Path.Combine(targetPath.ToString(), file.Name));
                        }
                        catch (Exception ex)
                        {
                            Logger.LogMessage("Error Occurred when copying file: " + file.Name + " " + ex.ToString(), LogCategory.Error);
                            this.errorOccurred = true;
                        }
                    }

                    Logger.LogMessage("Ended Copying Documentation", LogCategory.Information);
                }
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error Occurred when copying file: " + ex.ToString(), LogCategory.Error);
                this.errorOccurred = true;
            }
        }

        /// <summary>
        /// Copies the OpenAPI folder
        /// </summary>
        /// <param name="sourceDirectory">Source Directory</param>
        private void CopyOpenAPIFolder(string sourceDirectory)
        {
            try
            {
                Logger.LogMessage("Started Copying OpenAPI Folder", LogCategory.Information);
                DirectoryInfo sourceDir = new DirectoryInfo(sourceDirectory + "\\" + Constants.OpenAPIFolder);
                this.CopyAllFilesAndFolders(sourceDir, new DirectoryInfo(this.installDir + Constants.OpenAPIFolder));

                Logger.LogMessage("Ended Copying OpenAPI Folder", LogCategory.Information);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error copying OpenAPI Folder " + ex.ToString(), LogCategory.Error);
                this.errorOccurred = true;
            }
        }

        /// <summary>
        /// Copies the Licensing Files
        /// </summary>
        /// <param name="sourceDirectory">Source Directory</param>
        private void CopyLicensingFiles(string sourceDirectory)
        {
            try
            {
                Logger.LogMessage("Started Copying Licensing Files", LogCategory.Information);
                // The licensing client payload is read from the SDK\Client subfolder of a folder
                // beside the source directory, and lands directly in the install licensing folder.
                DirectoryInfo sourceDir = new DirectoryInfo(sourceDirectory + "\\..\\" + Constants.Licensing + "SDK\\Client");
                this.CopyAllFilesAndFolders(sourceDir, new DirectoryInfo(this.installDir + Constants.Licensing));

                Logger.LogMessage("Ended Copying Licensing Files", LogCategory.Information);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error copying Standard Forms Folder " + ex.ToString(), LogCategory.Error);
                this.errorOccurred = true;
            }
        }

        /// <summary>
        /// Copies the Galtarix Connectors
        /// </summary>
        /// <param name="sourceDirectory">Source Directory</param>
        private void CopyGaltarixConnectorFiles(string sourceDirectory)
        {
            try
            {
                // Like the licensing payload, this source sits beside the source directory, one
                // level up.
                DirectoryInfo sourceDir = new DirectoryInfo(sourceDirectory + "\\..\\" + Constants.GaltarixConnectors);
                this.CopyAllFilesAndFolders(sourceDir, new DirectoryInfo(this.installDir + Constants.GaltarixConnectors));
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error copying KIC Files " + ex.ToString(), LogCategory.Error);
                this.errorOccurred = true;
            }
        }

        /// <summary>
        /// Copies the Sample Processes
        /// </summary>
        /// <param name="sourceDirectory">Source Directory</param>
        private void CopySampleProcesses(string sourceDirectory)
        {
            try
            {
                Logger.LogMessage("Started Copying Sample Processes", LogCategory.Information);
                DirectoryInfo sourceDir = new DirectoryInfo(sourceDirectory + "\\" + Constants.SampleProcessFolder);
                this.CopyAllFilesAndFolders(sourceDir, new DirectoryInfo(this.installDir + Constants.SampleProcessFolder));

                // Two older sample zips are removed after the copy, and the two package zips from
                // the payload's web packages folder are added when present.
                if (File.Exists(this.installDir + Constants.SampleProcessFolder + "\\Loan Request.zip"))
                {
                    File.Delete(this.installDir + Constants.SampleProcessFolder + "\\Loan Request.zip");
                }

                if (File.Exists(this.installDir + Constants.SampleProcessFolder + "\\Split Process.zip"))
                {
                    File.Delete(this.installDir + Constants.SampleProcessFolder + "\\Split Process.zip");
                }

                if (File.Exists(sourceDirectory + "\\DalsaTix.Web\\Packages\\Sample Process Maps.zip"))
                {
                    File.Copy(sourceDirectory + "\\DalsaTix.Web\\Packages\\Sample Process Maps.zip", this.installDir + Constants.SampleProcessFolder + "\\Sample Process Maps.zip", true);
                }

                if (File.Exists(sourceDirectory + "\\DalsaTix.Web\\Packages\\Workspace Package.zip"))
                {
                    File.Copy(sourceDirectory + "\\DalsaTix.Web\\Packages\\Workspace Package.zip", this.installDir + Constants.SampleProcessFolder + "\\Workspace Package.zip", true);
                }

                Logger.LogMessage("Ended Copying Sample Processes", LogCategory.Information);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error copying Sample processes" + ex.ToString(), LogCategory.Error);
                this.errorOccurred = true;
            }
        }

        /// <summary>
        /// Copies the Installer Exe
        /// </summary>
        /// <param name="source">Source Directory</param>
        private void CopyInstallerExe(DirectoryInfo source)
        {
            try
            {
                DirectoryInfo dinfo = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\" + Constants.InstallerFolder);

                if (!Directory.Exists(dinfo.FullName))
                {
                    Directory.CreateDirectory(dinfo.FullName);
                    dinfo.Attributes = dinfo.Attributes | FileAttributes.Hidden;
                }

                DirectoryInfo dinfo2 = new DirectoryInfo(dinfo.FullName + "\\" + Constants.TungstenProductId);

                if (!Directory.Exists(dinfo2.FullName))
                {
                    Directory.CreateDirectory(dinfo2.FullName);
                }

                FileInfo file = new FileInfo(new DirectoryInfo(source + "\\Setup.exe").ToString());
                file.CopyTo(Path.Combine(dinfo2.ToString(), file.Name), true);
                File.SetAttributes(Path.Combine(dinfo2.ToString(), file.Name), FileAttributes.Normal);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error Occurred copying installer exe " + ex.ToString(), LogCategory.Error);
                this.errorOccurred = true;
            }
        }

        /// <summary>
        /// Copies the Installer Files to Program Files
        /// </summary>
        /// <param name="source">Source Directory</param>
        private void CopyInstallerFiles(DirectoryInfo source)
        {
            try
            {
                // The product id picks the installer subfolder. Tenant management installs use
                // their own id, so each product keeps its installer in a separate folder.
                if (this.installData.IsTenantManagementInstall)
                {
                    this.CreateDirectory(source, Constants.TungstenTenantProductId);
                }
                else
                {
                    this.CreateDirectory(source, Constants.TungstenProductId);
                }
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error Occurred copying installer files to hidden program files directory " + ex.ToString(), LogCategory.Error);
                this.errorOccurred = true;
            }
        }

        /// <summary>
        /// Secure post-copy blacklist files so IIS_IUSRS cannot read/write them.
        /// </summary>
        private void SecurePasswordBlacklistFiles()
        {
            try
            {
                // The three candidate files sit in the web, tenant management and core worker
                // folders. Each is handled separately, and SecurePasswordBlacklistFile skips any
                // that is missing.
                var installDirAgilityWeb = Path.Combine(this.installDir, Constants.AgilityWebFolder);
                var installDirTenantMgmtWeb = Path.Combine(this.installDir, Constants.TenantManagementWebFolder);
                var installDirCoreWorker = Path.Combine(this.installDir, Constants.CoreWorkerServicesFolder);

                var targetPaths = new[]
                {
                    Path.Combine(installDirAgilityWeb, "TaldeRoPasswordBlacklist.txt"),
                    Path.Combine(installDirTenantMgmtWeb, "TaldeRoPasswordBlacklist.txt"),
                    Path.Combine(installDirCoreWorker, "TaldeRoPasswordBlacklist.txt")
                };

                foreach (var path in targetPaths)
                {
                    this.SecurePasswordBlacklistFile(path);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged but do not set errorOccurred, so hardening never makes the
                // copy fail.
                Logger.LogMessage("Error securing password blacklist files: " + ex.ToString(), LogCategory.Error);
            }
        }

        /// <summary>
        /// Apply IIS_IUSRS deny ACL to a single blacklist file.
        /// </summary>
        private void SecurePasswordBlacklistFile(string path)
        {
            try
            {
                // A missing file returns quietly, because not every install type copies all three
                // folders.
                if (!File.Exists(path))
                {
                    return;
                }

                var fileInfo = new FileInfo(path);
                var security = fileInfo.GetAccessControl();
                // Explicit and inherited rules are read and translated to account names. A deny
                // rule whose account ends with IIS_IUSRS, for example BUILTIN\IIS_IUSRS, counts as
                // present, so repeated runs do not stack duplicate rules.
                var existingRules = security.GetAccessRules(true, true, typeof(NTAccount)).OfType<FileSystemAccessRule>();
                bool denyExists = existingRules.Any(r =>
                    r.IdentityReference != null &&
                    r.IdentityReference.Value.EndsWith("IIS_IUSRS", StringComparison.OrdinalIgnoreCase) &&
                    r.AccessControlType == System.Security.AccessControl.AccessControlType.Deny);
                if (!denyExists)
                {
                    // A FullControl deny for the group is added and written back. In Windows ACL
                    // evaluation, an explicit deny entry takes precedence over allow entries for
                    // the same group.
                    var rule = new FileSystemAccessRule("IIS_IUSRS", FileSystemRights.FullControl, System.Security.AccessControl.AccessControlType.Deny);
                    security.AddAccessRule(rule);
                    fileInfo.SetAccessControl(security);
                    Logger.LogMessage("Applied deny permission for IIS_IUSRS on: " + path, LogCategory.Information);
                }
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Failed to secure blacklist file '" + path + "' : " + ex.ToString(), LogCategory.Error);
            }
        }

        private void CreateDirectory(DirectoryInfo source, string productId)
        {
            try
            {
                Logger.LogMessage("Started CreateDirectory for :: " + productId, LogCategory.Information);
                // The installer folder under program files is marked hidden only when this call
                // creates it; an existing folder keeps its attributes.
                DirectoryInfo dinfo = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\" + Constants.InstallerFolder);
                if (!Directory.Exists(dinfo.FullName))
                {
                    Directory.CreateDirectory(dinfo.FullName);
                    dinfo.Attributes = dinfo.Attributes | FileAttributes.Hidden;
                }

                DirectoryInfo dinfo2 = new DirectoryInfo(dinfo.FullName + "\\" + productId);
                // Files from a ja folder next to the running executable are copied into the
                // product folder's ja subfolder. That subfolder is created even when there is
                // nothing to copy, and copy errors there are ignored.
                string curDir = Application.StartupPath + "\\";
                if (!Directory.Exists(dinfo2.FullName))
                {
                    Directory.CreateDirectory(dinfo2.FullName);
                }

                if (!Directory.Exists(dinfo2.FullName + "\\ja"))
                {
                    Directory.CreateDirectory(dinfo2.FullName + "\\ja");
                }

                try
                {
                    if (Directory.Exists(curDir + "ja"))
                    {
                        foreach (var file in new DirectoryInfo(curDir + "ja").GetFiles())
                        {
                            try
                            {
                                DirectoryInfo jpDir = new DirectoryInfo(dinfo2.FullName + "\\ja");
                                file.CopyTo(Path.Combine(jpDir.ToString(), file.Name), true);
                                File.SetAttributes(Path.Combine(jpDir.ToString(), file.Name), FileAttributes.Normal);
                            }
                            catch
                            {
                                // Do nothing
                            }
                        }
                    }
                }
                catch
                {
                }

                // Only top-level files of the source are copied. The first failure aborts the rest
                // of the method, and the catch sets errorOccurred.
                foreach (var file in source.GetFiles())
                {
                    file.CopyTo(Path.Combine(dinfo2.ToString(), file.Name), true);
                    File.SetAttributes(Path.Combine(dinfo2.ToString(), file.Name), FileAttributes.Normal);
                }

                // The designer installer is taken from a folder beside the source and is skipped
                // for the UNINSTALLTMS action. An existing copy has its attributes reset first,
                // because overwriting a read-only file fails.
                if (this.installData.InstallAction != AgilityConstants.InstallAction.UNINSTALLTMS && File.Exists(source.ToString() + "\\..\\TransformationDesigner\\TransformationDesigner Installer.exe"))
                {
                    if (File.Exists(dinfo2.ToString() + "\\TransformationDesigner Installer.exe"))
                    {
                        File.SetAttributes(dinfo2.ToString() + "\\TransformationDesigner Installer.exe", FileAttributes.Normal);
                    }

                    File.Copy(source.ToString() + "\\..\\TransformationDesigner\\TransformationDesigner Installer.exe", dinfo2.ToString() + "\\TransformationDesigner Installer.exe", true);
                    File.SetAttributes(dinfo2.ToString() + "\\TransformationDesigner Installer.exe", FileAttributes.Normal);
                }

                Logger.LogMessage("Ended CreateDirectory for :: " + productId, LogCategory.Information);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error Occurred copying installer files to hidden program files directory " + ex.ToString(), LogCategory.Error);
                this.errorOccurred = true;
            }
        }

        /// <summary>
        /// To make application work in windows enabled authentication by default
        /// </summary>
        private void OverwriteWindowsEnabledWebConfigToRoot()
        {
            try
            {
                File.Copy(this.installDir + "\\DalsaTix.Web\\Services\\Sdk\\WindowsAuth\\Web.config", this.installDir + "\\DalsaTix.Web\\Services\\Sdk\\Web.config", true);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies All Files And Folders from source to destination
        /// </summary>
        /// <param name="source">Source Directory</param>
        /// <param name="target">Target Directory</param>
        private void CopyAllFilesAndFolders(DirectoryInfo source, DirectoryInfo target)
        {
            // Files at this level are copied first, and CopyFilesFromfolder also creates the
            // target. Then each subfolder is copied recursively into a same-named target
            // subfolder. Example: a source holding file x and subfolder B with file y yields
            // target\x, then target\B\y.
            this.CopyFilesFromfolder(source, target);
            try
            {
                if (Directory.Exists(source.FullName))
                {
                    foreach (DirectoryInfo folder in source.GetDirectories())
                    {
                        DirectoryInfo nextTargetSubDir = null;

                        // When the joined path is not found, CreateSubdirectory builds the target
                        // subfolder; it also succeeds when that folder already exists.
                        if (Directory.Exists(target.FullName + folder.Name))
                        {
                            nextTargetSubDir = new DirectoryInfo(target.FullName + folder.Name);
                        }
                        else
                        {
                            try
                            {
                                nextTargetSubDir = target.CreateSubdirectory(folder.Name);
                            }
                            catch(Exception ex)
                            {
                                Logger.LogMessage("Error Occurred when creating directory: " + folder.FullName + " " + ex.ToString(), LogCategory.Error);
                                this.errorOccurred = true;
                            }
                        }

                        this.CopyAllFilesAndFolders(folder, nextTargetSubDir);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error Occurred when copying files" + ex.ToString(), LogCategory.Error);
                this.errorOccurred = true;
            }
        }

        private void UpdateProgress(string progress)
        {
            // Silent mode or a missing installer suppresses progress updates.
            if (this.installer != null && this.installData.InstallMode != AgilityConstants.InstallMode.Silent)
            {
                this.installer.SetProgress(progress);
            }
        }

        private void CopyRepairFiles(string[] filesToCopy)
        {
            Logger.LogMessage("Started Copying Repair Files", LogCategory.Information);
            // Entries without a backslash are single files copied into the web bin, and entries
            // with one are folders copied recursively. The same list is then applied to the core
            // worker service folder, so every name must exist in both places. Example:
            // NHibernate.dll is copied twice as a file. No try is used, so the first failing file
            // copy throws to the caller.
            foreach (string file in filesToCopy)
            {
                if (file.IndexOf("\\") == -1)
                {
                    File.Copy(this.installData.SourceDirectory + "\\DalsaTix.web\\bin\\" + file, this.installData.InstallDirectory + "\\DalsaTix.web\\bin\\" + file, true);
                    this.UpdateProgress(this.installData.InstallDirectory + "\\DalsaTix.web\\bin\\" + file);
                }
                else
                {
                    this.CopyAllFilesAndFolders(new DirectoryInfo(this.installData.SourceDirectory + "\\DalsaTix.web\\bin\\" + file), new DirectoryInfo(this.installData.InstallDirectory + "\\DalsaTix.web\\bin\\" + file));
                }
            }

            foreach (string file in filesToCopy)
            {
                if (file.IndexOf("\\") == -1)
                {
                    File.Copy(this.installData.SourceDirectory + "\\CoreworkerService\\" + file, this.installData.InstallDirectory + "\\CoreworkerService\\" + file, true);
                    this.UpdateProgress(this.installData.InstallDirectory + "\\CoreworkerService\\" + file);
                }
                else
                {
                    this.CopyAllFilesAndFolders(new DirectoryInfo(this.installData.SourceDirectory + "\\CoreworkerService\\" + file), new DirectoryInfo(this.installData.InstallDirectory + "\\CoreworkerService\\" + file));
                }
            }

            Logger.LogMessage("Ended Copying Repair Files", LogCategory.Information);
        }

        /// <summary>
        /// Deletes Script Files
        /// </summary>
        private void DeleteScriptFiles()
        {
            try
            {
                Logger.LogMessage("Started Deleting Script Files", LogCategory.Information);
                // File.Delete ignores a missing file but throws when its folder is missing. The
                // catch then skips the remaining deletions.
                File.Delete(this.installDir + "\\DalsaTix.Web\\" + Constants.Vcredist);
                File.Delete(this.installDir + "\\DalsaTix.Web\\Forms\\Custom\\" + Constants.Jsmin);
                File.Delete(this.installDir + "\\DalsaTix.Web\\bin\\" + Constants.AzureStartup);
                File.Delete(this.installDir + "\\DalsaTix.Web\\Forms\\Custom\\" + Constants.PublishedReports);
                File.Delete(this.installDir + "\\DalsaTix.Web\\Forms\\Custom\\" + Constants.PublishedReportsmin);
                File.Delete(this.installDir + "\\DalsaTix.Web\\Forms\\Custom\\" + Constants.ReportViewer);
                File.Delete(this.installDir + "\\DalsaTix.Web\\Forms\\Custom\\" + Constants.ReportViewermin);
                File.Delete(this.installDir + "\\DalsaTix.Web\\Forms\\Custom\\" + Constants.Dashboards);
                File.Delete(this.installDir + "\\DalsaTix.Web\\Forms\\Custom\\" + Constants.Dashboardsmin);
                Logger.LogMessage("Ended Deleting Script Files", LogCategory.Information);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Backup StyleSheets To Temp Folder
        /// </summary>
        private void BackupStyleSheetsToTempFolder()
        {
            try
            {
                Logger.LogMessage("Started Backup StyleSheets Folder", LogCategory.Information);
                // Two trailing path segments are stripped to find the backup root. Example:
                // C:\Program Files\Vendor\App becomes C:\Program Files\Vendor, then C:\Program
                // Files, so the backup is C:\Program Files\backup\StyleSheets. A path without a
                // backslash makes Substring throw, and the empty catch hides that.
                string dirpath = this.installDir.Substring(0, this.installDir.LastIndexOf("\\", StringComparison.OrdinalIgnoreCase));
                dirpath = dirpath.Substring(0, dirpath.LastIndexOf("\\", StringComparison.OrdinalIgnoreCase));

                DirectoryInfo sourceDir = new DirectoryInfo(this.installDir + "\\" + AgilityConstants.StyleSheetsFolder);
                this.CopyAllFilesAndFolders(sourceDir, new DirectoryInfo(dirpath + "\\" + "backup" + "\\" + "StyleSheets"));

                string backupFolder = dirpath + "\\" + "backup" + "\\" + "StyleSheets";
                // These four theme files are removed from the backup, so the restore does not
                // overwrite the versions that the new payload installs. Matching is an exact,
                // case-sensitive comparison of full paths.
                List<string> filesToDelete = new List<string> { backupFolder + "\\ThemeGreen.css", backupFolder + "\\ThemeLightBlue.css", backupFolder + "\\ThemeCharcoal.css", backupFolder + "\\WorkspaceTheme.css" };
                foreach (var file in Directory.GetFiles(backupFolder))
                {
                    try
                    {
                        if (filesToDelete.Contains(file))
                        {
                            File.Delete(file);
                        }
                    }
                    catch
                    {
                    }
                }
                Logger.LogMessage("Ended Backup StyleSheets Folder", LogCategory.Information);
            }
            catch { }
        }

        /// <summary>
        /// Restores StyleSheets From Temp Folder
        /// </summary>
        private void RestoreStyleSheetsFromTempFolder()
        {
            try
            {
                Logger.LogMessage("Started Restoring StyleSheets Folder", LogCategory.Information);
                // Uses the same two-segment backup root as the backup methods. If there is no
                // backup, nothing is copied back.
                string dirpath = this.installDir.Substring(0, this.installDir.LastIndexOf("\\", StringComparison.OrdinalIgnoreCase));
                dirpath = dirpath.Substring(0, dirpath.LastIndexOf("\\", StringComparison.OrdinalIgnoreCase));

                DirectoryInfo sourceDir = new DirectoryInfo(dirpath + "\\" + "backup" + "\\" + "StyleSheets");
                this.CopyAllFilesAndFolders(sourceDir, new DirectoryInfo(this.installDir + "\\" + AgilityConstants.StyleSheetsFolder));
                Logger.LogMessage("Ended Restoring StyleSheets Folder", LogCategory.Information);
            }
            catch { }
        }

        /// <summary>
        /// Backup Images To Temp Folder
        /// </summary>
        private void BackupImagesToTempFolder()
        {
            try
            {
                Logger.LogMessage("Started Backup Images Folder", LogCategory.Information);
                string dirpath = this.installDir.Substring(0, this.installDir.LastIndexOf("\\", StringComparison.OrdinalIgnoreCase));
                dirpath = dirpath.Substring(0, dirpath.LastIndexOf("\\", StringComparison.OrdinalIgnoreCase));

                // This clears read-only flags in an existing backup tree only.
                if (Directory.Exists(dirpath + "\\" + "backup"))
                {
                    this.RemoveReadOnlyAttribute(dirpath + "\\" + "backup");
                }

                DirectoryInfo sourceDir = new DirectoryInfo(this.installDir + "\\" + AgilityConstants.ImagesFolder);
                // Images are backed up beside the style sheets under the same backup root, and
                // both come back through the restore methods.
                this.CopyAllFilesAndFolders(sourceDir, new DirectoryInfo(dirpath + "\\" + "backup" + "\\" + "Images"));
                Logger.LogMessage("Ended Backup Images Folder", LogCategory.Information);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Restores Images From Temp Folder
        /// </summary>
        private void RestoreImagesFolder()
        {
            try
            {
                Logger.LogMessage("Started Restoring Images Folder", LogCategory.Information);
                string dirpath = this.installDir.Substring(0, this.installDir.LastIndexOf("\\", StringComparison.OrdinalIgnoreCase));
                dirpath = dirpath.Substring(0, dirpath.LastIndexOf("\\", StringComparison.OrdinalIgnoreCase));

                DirectoryInfo sourceDir = new DirectoryInfo(dirpath + "\\" + "backup" + "\\" + "Images");
                this.CopyAllFilesAndFolders(sourceDir, new DirectoryInfo(this.installDir + "\\" + AgilityConstants.ImagesFolder));

                // The whole backup folder, style sheets included, is deleted here. That is why
                // CopyAgilityFiles restores style sheets before calling this method.
                Directory.Delete(dirpath + "\\" + "backup", true);
                Logger.LogMessage("Ended Restoring Images Folder", LogCategory.Information);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes read only attribute
        /// </summary>
        /// <param name="directoryPath">Directory path</param>
        private void RemoveReadOnlyAttribute(string directoryPath)
        {
            // Recurses depth-first. For files it replaces all attributes with Normal, which clears
            // hidden and system flags as well as read-only; folder attributes are unchanged. The
            // folder must exist, since GetDirectories throws otherwise, and the callers check for
            // it first.
            DirectoryInfo directory = new DirectoryInfo(directoryPath);
            foreach (var files in directory.GetDirectories())
            {
                this.RemoveReadOnlyAttribute(files.FullName);
            }

            foreach (var file in directory.GetFiles())
            {
                file.Attributes = FileAttributes.Normal;
            }
        }

        /// <summary>
        /// Retains the Folder with foldername and deletes all other folders and files
        /// </summary>
        /// <param name="directoryPath"> Directory Path</param>
        /// <param name="folderName">Folder Name</param>
        private void RetainFoldersAndFiles(string directoryPath, string folderName)
        {
            if (Directory.Exists(directoryPath))
            {
                Logger.LogMessage("Started Retaining Folders and Files", LogCategory.Information);
                // Only direct subfolders are checked. The match is a substring test on the
                // upper-cased full path, so a parent path that itself contains the name would keep
                // every subfolder.
                foreach (var folder in Directory.GetDirectories(directoryPath))
                {
                    if (!folder.ToUpperInvariant().Contains(folderName.ToUpperInvariant()))
                    {
                        Directory.Delete(folder, true);
                    }
                }

                foreach (var file in Directory.GetFiles(directoryPath))
                {
                    File.SetAttributes(file, FileAttributes.Normal);
                    File.Delete(file);
                }

                Logger.LogMessage("Ended Retaining Folders and Files", LogCategory.Information);
            }
        }

        /// <summary>
        /// Copies the StandardForms and Assets folder
        /// </summary>
        /// <param name="source"> Source Folder</param>
        private void CopyAssetsandStandardformsFolder(string source)
        {
                // Style sheets and standard forms are copied recursively over the installed ones.
                // There is no try here, but the copy helper logs its own failures and sets
                // errorOccurred.
                this.CopyAllFilesAndFolders(new DirectoryInfo(source + "\\DalsaTix.Web\\Forms\\StyleSheets\\"), new DirectoryInfo(this.installDir + "\\DalsaTix.Web\\Forms\\StyleSheets\\"));
                this.CopyAllFilesAndFolders(new DirectoryInfo(source + "\\DalsaTix.Web\\StandardForms\\"), new DirectoryInfo(this.installDir + "\\DalsaTix.Web\\StandardForms\\"));
        }

        /// <summary>
        /// Copies only files from the folder
        /// </summary>
        /// <param name="source">Source Folder</param>
        /// <param name="target">Target Folder</param>
        private void CopyFilesFromfolder(DirectoryInfo source, DirectoryInfo target)
        {
            // The target is created before the source is checked, so a missing source leaves an
            // empty target folder and reports no error. Each file is copied with overwrite, its
            // attributes are reset to Normal and progress is reported. A failing file is logged
            // and sets errorOccurred, and the loop goes on.
            if (!Directory.Exists(target.FullName))
            {
                Directory.CreateDirectory(target.FullName);
            }

            try
            {
                if (Directory.Exists(source.FullName))
                {
                    foreach (FileInfo file in source.GetFiles())
                    {
                        try
                        {
                            file.CopyTo(Path.Combine(target.ToString(), file.Name), true);
                            File.SetAttributes(Path.Combine(target.ToString(), file.Name), FileAttributes.Normal);
                            this.UpdateProgress(Path.Combine(target.ToString(), file.Name));
                        }
                        catch (Exception ex)
                        {
                            Logger.LogMessage("Error Occurred when copying file: " + file.Name + " " + ex.ToString(), LogCategory.Error);
                            this.errorOccurred = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error Occurred when copying files from source" + ex.ToString(), LogCategory.Error);
                this.errorOccurred = true;
            }
        }
    }
}
