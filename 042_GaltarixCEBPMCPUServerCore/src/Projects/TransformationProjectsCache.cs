/*
 * Builds and expires on-disk copies of transformation projects for a folder cache keyed by
 * transformation object identity. On a cache miss it creates a uniquely named folder under a
 * per-process subfolder of the tenant's projects folder, then asks the repository for the project.
 * It downloads and extracts the project archive, plus the training sets for classification
 * projects with online learning, and repairs the folder's classes. Finally it writes the project
 * file and any configuration set. A failure anywhere in that sequence deletes the partly built
 * folder and rethrows, and entries become clearable when unlocked and not accessed for the
 * configured number of days.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.ServiceModel;
using Agility.Sdk.Model.Capture;
using ProjectType = DalsaTix.Core.Model.Capture.Projects.ProjectType;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.FolderCache;
using Galtarix.CEBPM.CPUServer.Core.Model;
using Galtarix.CEBPM.CPUServer.Core.Properties;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces;
using Galtarix.CEBPM.CPUServer.Core.ScriptSecurity;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.TransConf.Repository.Interface;
using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;

namespace Galtarix.CEBPM.CPUServer.Core.Projects
{
    internal class TransformationProjectsCache : FolderCacheBase<TransformationObjectIdentity, TransformationProjectData, object>
    {
        private static readonly Logger Logger = Logger.GetAssemblyLogger<CaptureProjectServiceManager>();

        /// <summary>
        /// Compared with the numeric fault code name of a failed download; a match is logged as a
        /// warning and not rethrown.
        /// </summary>
        private const int InvalidBatchClassForProjectTypeError = -2147199335;

        public TransformationProjectsCache(ICaptureProjectServiceForTenant repository, CPUServerOptions options)
        {
            _repository = repository;
            _options = options;
        }

        protected override TransformationProjectData RetrieveFolderContent(TransformationObjectIdentity identity, object userData)
        {
            // The version is shown with the current culture's N format, so version 3 appears as
            // 3.00 under an English culture.
            using (Logger.StartNewActivity("Get project id= '{0}', version = '{1}' from project db", identity.Id, identity.Version.ToString("N", CultureInfo.CurrentCulture)))
            {
                // The process id subfolder keeps folders created by different processes apart
                // under the same tenant projects folder.
                var projectsFolder = Path.Combine(Singleton<TenantFileSystem>.Instance.GetProjectsFolder(identity.Tenant),
                    Convert.ToString(Process.GetCurrentProcess().Id, CultureInfo.InvariantCulture));

                string projectCacheDir;
                // Short names are drawn until one does not exist, so the chosen name was free when
                // it was checked.
                do
                {
                    projectCacheDir = Path.Combine(projectsFolder, Utilities.GetNextUltraShortDirectoryName());
                } while (Directory.Exists(projectCacheDir));

                try
                {
                    try
                    {
                        Directory.CreateDirectory(projectCacheDir);
                    }
                    catch (Exception)
                    {
                        Logger.LogError(Resources.CreateCacheDirError);
                        throw;
                    }
                    var projectIdentity = new ProjectIdentity
                    {
                        Id = identity.Id,
                        Version = identity.Version
                    };

                    // The repository is asked with the requested version, and the identity it
                    // returns carries the version it resolved to; that resolved identity is what
                    // the download below uses.
                    var projectInfo = _repository.GetProject(identity.Tenant, projectIdentity);

                    // Training sets are fetched only for classification projects with online
                    // learning enabled.
                    DownloadAndExtractProjectFolder(projectCacheDir, projectInfo.Identity, identity.Tenant,
                        (ProjectType)projectInfo.Info.ProjectType == ProjectType.Classification &&
                        projectInfo.Info.IsOnlineLearningEnabled);
                    // The repair receives the project file bytes before they are written, and
                    // SaveProjectFile then writes them over any project.fpr that the archive
                    // extracted.
                    RunProjectFolderFix(projectInfo.ProjectFile, projectCacheDir, (ProjectType)projectInfo.Info.ProjectType);
                    SaveProjectFile(projectCacheDir, projectInfo.ProjectFile);
                    SaveConfigurationSet(projectCacheDir, projectInfo.Info.ConfigurationSet);

                    Logger.LogInfo("Successfully downloaded project id= '{0}', version = '{1}' from project store to \n{2}", 
                        identity.Id, identity.Version.ToString("N", CultureInfo.CurrentCulture), projectCacheDir);

                    // The returned item keeps the requested identity, not the resolved one, as its
                    // cache key.
                    return new TransformationProjectData(projectCacheDir, identity, projectInfo.Info);
                }
                catch (Exception)
                {
                    // Only an IOException from the cleanup is caught and logged, so in that case
                    // the original failure is the one that gets rethrown.
                    try
                    {
                        if (Directory.Exists(projectCacheDir))
                        {
                            Directory.Delete(projectCacheDir, true);
                        }
                    }
                    catch (IOException e)
                    {
                        Logger.LogWarning(string.Format(CultureInfo.InvariantCulture, Resources.CacheDirDeleteError, e.Message));
                    }
                    throw;
                }
            }
        }

        private void SaveConfigurationSet(string projCacheDir, string configurationSet)
        {
            // A null or empty configuration set writes nothing.
            if (string.IsNullOrEmpty(configurationSet))
                return;

            var configurationSetDir = new DirectoryInfo(Path.Combine(projCacheDir, "Configuration Sets"));

            // Create does nothing when the folder already exists, and WriteAllText replaces any
            // earlier file of that name.
            configurationSetDir.Create();

            var configurationSetFile = Path.Combine(configurationSetDir.FullName, "Transformation_DefaultTAConfigSet.xml");
            File.WriteAllText(configurationSetFile, configurationSet);
        }

        protected override bool CanBeCleared(TransformationProjectData projectData)
        {
            // With a time to live of 2 days, an unlocked entry last accessed at hour 0 becomes
            // clearable after hour 48.
            return !projectData.IsLocked &&
                projectData.LastAccessed.AddDays(_options.CacheDiskTimeToLive).CompareTo(DateTime.Now) < 0;
        }

        private static void RunProjectFolderFix(byte[] projectFile, string projCacheDir, ProjectType projectType)
        {
            try
            {
                ProjectFolderRepair.UpdateClasses(projCacheDir, projectFile, projectType, null);
            }
            catch (Exception e)
            {
                // The full exception is logged before rethrowing, so the cause stays in the log
                // and the caller's cleanup still runs.
                Logger.LogError("Failed to update document types in downloaded project:\n" + e);
                throw;
            }
        }

        private void SaveProjectFile(string projCacheDir, byte[] projectFile)
        {
            var projFileName = Path.Combine(projCacheDir, TransformationProjectData.FixedProjectFileName);
            // FileMode.Create truncates an existing file, so the downloaded bytes fully replace
            // it.
            using (var projFileStream = new FileStream(projFileName, FileMode.Create, FileAccess.Write))
            {
                projFileStream.Write(projectFile, 0, projectFile.Length);
            }
        }
        
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We don't care on result of Delete call")]
        private void DownloadAndExtractProjectFolder(string projCacheDir, ProjectIdentity identity, TenantInformation tenant, bool getTrainingSets = false)
        {
            string temporaryFile = null;
            // UncompressFile deletes each archive once it is extracted, so the finally block only
            // has to delete the last archive stored when its extraction fails.
            try
            {
                using (var projectZip = _repository.GetProjectFolderZip(tenant, identity))
                {
                    temporaryFile = Utilities.StoreStreamOnDisk(projectZip, projCacheDir, "zip");
                    Utilities.UncompressFile(projCacheDir, temporaryFile, true);
                }

                if (getTrainingSets)
                {
                    using (var trainingSetsZip = _repository.GetTrainingSets(tenant, identity))
                    {
                        temporaryFile = Utilities.StoreStreamOnDisk(trainingSetsZip, projCacheDir, "zip");
                        Utilities.UncompressFile(projCacheDir, temporaryFile, true);
                    }
                }
            }
            catch (FaultException faultException)
            {
                int faultCode;
                bool userManagementException = false;
                // A fault code name that is not a number counts as an ordinary failure and is
                // rethrown.
                if (int.TryParse(faultException.Code.Name, out faultCode))
                {
                    userManagementException = faultCode == InvalidBatchClassForProjectTypeError;
                }
                if (userManagementException)
                {
                    // Returning normally here lets RetrieveFolderContent go on with its remaining
                    // steps even though the failing archive was not extracted.
                    Logger.LogWarning("CPU Server received project that is not configured by the Transformation Designer. No useful processing will be made.");
                }
                else
                {
                    Logger.LogError(Resources.PrjUnpackError);
                    throw;
                }
            }
            catch (Exception)
            {
                Logger.LogError(Resources.PrjUnpackError);
                throw;
            }
            finally
            {
                if (!string.IsNullOrEmpty(temporaryFile))
                {
                    try
                    {
                        File.Delete(temporaryFile);
                    }
                    catch
                    {
                        // A failed delete only logs a warning, so it cannot hide the outcome of
                        // the download.
                        Logger.LogWarning("Couldn't remove temporary .zip file with KTM project files:\n{0}", temporaryFile);
                    }
                }
            }
        }

        private readonly ICaptureProjectServiceForTenant _repository;
        private readonly CPUServerOptions _options;
    }
}
