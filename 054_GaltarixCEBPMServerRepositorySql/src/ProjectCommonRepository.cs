/*
 * Implements IProjectRepository by creating a new helper object on each call and delegating the
 * work to it. The helpers are accessors, queries, a synchronizer, lockers and searchers. Most
 * project-identity methods first pass the identity through UniqueIdentityResolver and then
 * validate the resolved result, not the caller's value. Most read calls pass the resource identity
 * through GetQueryingResource, which turns null or one fixed id into a null querying resource.
 * Versions, save and delete rewrap helper UserExceptions with their own error codes, and a false
 * result from a lock operation becomes a UserException.
 */
using System;
using System.IO;

using Agility.Common.Validation;

using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Capture;

using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Storage;
using DalsaTix.Core.Model.Capture.Projects;
using System.Transactions;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon
{
    /// <summary>
    /// Apart from the static logger, this class keeps no state in its own fields; each method
    /// builds its helper per call.
    /// </summary>
    public class ProjectCommonRepository : BaseRepository, IProjectRepository
    {
        //Used for logging
        private static readonly Logger Log = Logger.GetTransConfLogger();

        #region IProjectRepository Members

        public ProjectInfo GetProjectInformation(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity)
        {
            // Resolution runs before validation, so the checks below apply to the resolved
            // identity and require it to carry an Id.
            projectIdentity = UniqueIdentityResolver.GetProjectIdentity(projectIdentity);
            ArgumentValidator.ValidateForNotNull("identity", projectIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("identity.Id", projectIdentity.Id);

            ResourceIdentity queryingResource = GetQueryingResource(resourceIdentity);
            ProjectAccessor pa = new ProjectAccessor();

            // The using block closes the logging activity even when the load throws or returns
            // from inside it.
            using (Log.StartNewActivity("ProjectCommonRepository::GetProjectInformation"))
            {
                // The identity's version is mapped to a RequestedVersion. The project is then
                // loaded without its project file, and only its Info is returned.
                RequestedVersion requestedVersion = Converter.GetTypeOfRequestedVersion(projectIdentity.Version);
                Log.LogInfo("ProjectCommonRepository::GetProjectInformation - requesting info for project {0} ({1} / {2})", projectIdentity.Name, projectIdentity.Id, projectIdentity.Version);
                return pa.LoadWithoutProjectFile(queryingResource, projectIdentity, requestedVersion).Info;
            }
        }

        public VersionCollection GetProjectVersions(ResourceIdentity resourceIdentity, ProjectIdentity identity)
        {
            identity = UniqueIdentityResolver.GetProjectIdentity(identity);
            ArgumentValidator.ValidateForNotNull("identity", identity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("identity.Id", identity.Id);


            try
            {
                CaptureObjectStatus versionReader = new CaptureObjectStatus();

                ResourceIdentity queryingResource = GetQueryingResource(resourceIdentity);

                // Versions are looked up by the resolved project Id only, and the querying
                // resource may be null here.
                return versionReader.GetVersions(queryingResource, identity.Id);
            }
            catch (UserException userException)
            {
                // PermissionDenied is rethrown with a bare throw, so the original exception
                // reaches the caller unchanged. Any other UserException is wrapped as
                // UnsupportedOperation, with the original as the inner exception.
                if (userException.ErrorCode == ErrorCode.PermissionDenied)
                {
                    throw;
                }
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.UnsupportedOperation, userException);
            }
        }

        public ProjectInfoCollection GetProjectInformationCollection(ResourceIdentity resourceIdentity, bool getProjectDetails)
        {
            ProjectCollectionQuery pq = new ProjectCollectionQuery();

            ResourceIdentity queryingResource = GetQueryingResource(resourceIdentity);
            return pq.LoadAllAvailableProjectInfos(queryingResource);
        }

        public ProjectIdentityCollection GetProjectsWithOnlineLearningEnabled()
        {
            ProjectCollectionQuery pq = new ProjectCollectionQuery();
            // No resource identity takes part in this query.
            return pq.GetProjectsForOnlineLearningTask();
        }

        public Stream GetProjectFolderZip(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity)
        {
            projectIdentity = UniqueIdentityResolver.GetProjectIdentity(projectIdentity);
            ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("projectIdentity.Id", projectIdentity.Id);

            ResourceIdentity queryingResource = GetQueryingResource(resourceIdentity);

            ProjectAccessor projectAccessor = new ProjectAccessor();
            // No version conversion happens here, unlike GetProject; the whole resolved identity
            // goes to the accessor.
            return projectAccessor.LoadProjectFolder(queryingResource, projectIdentity);
        }

        public ProjectDefinition GetProject(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity)
        {
            projectIdentity = UniqueIdentityResolver.GetProjectIdentity(projectIdentity);
            ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("projectIdentity.Id", projectIdentity.Id);

            ResourceIdentity queryingResource = GetQueryingResource(resourceIdentity);
            // The querying resource and the converted version together select what Load returns.
            // The log line records the resolved Id and the unconverted version.
            RequestedVersion requestedVersion = Converter.GetTypeOfRequestedVersion(projectIdentity.Version);

            ProjectAccessor projectAccessor = new ProjectAccessor();
            using (Log.StartNewActivity("ProjectCommonRepository::GetProject"))
            {
                Log.LogInfo("ProjectCommonRepository::GetProject - Getting project data of Id: {0}, Version: {1}.", projectIdentity.Id, projectIdentity.Version);
                return projectAccessor.Load(queryingResource, projectIdentity, requestedVersion);
            }
        }

        public void SaveProject(ResourceIdentity resourceIdentity, ProjectDefinition projectDefinition, CaptureItemStatus newStatus)
        {
            // Delegates to the full overload, passing null as the folder zip stream.
            SaveProject(resourceIdentity, projectDefinition, newStatus, null);
        }

        public void SaveProject(ResourceIdentity resourceIdentity, ProjectDefinition projectDefinition, CaptureItemStatus newStatus, Stream projectFolderZipStream)
        {
            // The resource identity is validated directly rather than through GetQueryingResource,
            // because it becomes the lock owner and last modifier below.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity.Id", resourceIdentity.Id);
            ArgumentValidator.ValidateForNotNull("projectDefinition", projectDefinition);
            ArgumentValidator.ValidateForNotNull("projectDefinition.ProjectFile", projectDefinition.ProjectFile);

            ProjectInfo info = projectDefinition.Info;
            // An existing Config lock is kept and any other value becomes Cebpm. Example: Config
            // stays Config, and Cebpm or any other module ends up as Cebpm.
            if (info.LockedByModule != TransConfModule.Config)
                info.LockedByModule = TransConfModule.Cebpm;
            info.Status = newStatus;
            info.LockedBy = resourceIdentity;

            // Update LastModified Shortcut for ProjectShortcut
            info.LastModifiedUser = resourceIdentity;
            // Each timestamp reads SystemTime.Now separately, so tests can pin both with
            // SetDateTime. These stamps are written on the definition before Synchronizer.Save
            // runs.
            info.LastModifiedProjectFile = SystemTime.Now;
            info.LastModifiedProjectFolderZip = SystemTime.Now;

            try
            {
                Synchronizer synchronizer = new Synchronizer();
                using (Log.StartNewActivity("Start ProjectCommonRepository::SaveProject"))
                {
                    synchronizer.Save(resourceIdentity, projectDefinition, projectFolderZipStream, true);
                }

            }
            catch (UserException userException)
            {
                // Only a UserException is wrapped, as CommitModifiedProject; other exception types
                // propagate unchanged.
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.CommitModifiedProject, userException);
            }

        }

        public void DeleteProject(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity, bool deletePreviousVersions)
        {
            projectIdentity = UniqueIdentityResolver.GetProjectIdentity(projectIdentity);
            // This helper lets a resolved identity through with only a Name, unlike the Id checks
            // in GetProject.
            ArgumentValidation.ValidateIdentityArguments(resourceIdentity, projectIdentity);

            try
            {
                Synchronizer synchronizer = new Synchronizer();
                // deletePreviousVersions is forwarded unchanged, and a UserException from the
                // synchronizer becomes DeleteProjectFailed.
                synchronizer.DeleteProject(resourceIdentity, projectIdentity, deletePreviousVersions);
            }
            catch (UserException userException)
            {
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.DeleteProjectFailed, userException);
            }
        }

        public void LockProject(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity)
        {
            projectIdentity = UniqueIdentityResolver.GetProjectIdentity(projectIdentity);
            ArgumentValidation.ValidateIdentityArguments(resourceIdentity, projectIdentity);

            // The locker is bound to the Cebpm module and the calling resource. A false result
            // from Lock is reported as ProjectHasBeenModified, with no inner exception.
            CaptureObjectLocker locker = new CaptureObjectLocker(TransConfModule.Cebpm, resourceIdentity);
            if (locker.Lock(GroupType.Project, projectIdentity.Id, false) == false)
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.ProjectHasBeenModified, null);
        }

        public void UnlockProject(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity)
        {
            projectIdentity = UniqueIdentityResolver.GetProjectIdentity(projectIdentity);
            ArgumentValidation.ValidateIdentityArguments(resourceIdentity, projectIdentity);

            CaptureObjectLocker locker = new CaptureObjectLocker(TransConfModule.Cebpm, resourceIdentity);
            // A false result from Unlock becomes UnlockProjectFailed.
            if (locker.Unlock(GroupType.Project, projectIdentity.Id) == false)
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.UnlockProjectFailed, null);
        }

        public void ForceUnlockProject(ProjectIdentity projectIdentity)
        {
            projectIdentity = UniqueIdentityResolver.GetProjectIdentity(projectIdentity);
            ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("projectIdentity.Id", projectIdentity.Id);

            // The locker gets null as its resource, and only the project Id is validated; a false
            // result becomes ForceUnlockProjectFailed.
            CaptureObjectLocker locker = new CaptureObjectLocker(TransConfModule.Cebpm, null);
            if (locker.ForceUnlock(GroupType.Project, projectIdentity.Id) == false)
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.ForceUnlockProjectFailed, null);
        }


        public DocumentTypeIdentity GetDocumentTypeIdentityById(string id)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("id", id);
            DocumentTypeSearch searcher = new DocumentTypeSearch();
            // The lookup uses the raw id alone, with no identity resolution step.
            return searcher.GetDocumentTypeIdentity(id);
        }

        public DocumentTypeIdentity GetDocumentTypeIdentity(ClassificationGroupIdentity classificationGroupIdentity, string documentClassName)
        {
            // The classification group is resolved first and must then have an Id;
            // documentClassName is passed on without checks here.
            classificationGroupIdentity = UniqueIdentityResolver.GetClassificationGroupIdentity(classificationGroupIdentity);
            ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("classificationGroupIdentity.Id", classificationGroupIdentity.Id);
            DocumentTypeSearch searcher = new DocumentTypeSearch();
            return searcher.GetDocumentTypeIdentity(classificationGroupIdentity, documentClassName);
        }

        public DocumentGroupIdentity GetDocumentGroupIdentity(DocumentTypeIdentity documentTypeIdentity)
        {
            // No argument checks happen here; documentTypeIdentity goes to the accessor as given.
            DocumentGroupDatabaseAccessor accessor = new DocumentGroupDatabaseAccessor();
            return accessor.GetDocumentGroupIdentity(documentTypeIdentity);
        }

        public void SaveTrainingSets(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity, Stream trainingSetZip)
        {
            // The resource identity is passed as given here, while GetTrainingSets passes it
            // through GetQueryingResource.
            TrainingSetSaver trainingSetSaver = new TrainingSetSaver();
            trainingSetSaver.Save(resourceIdentity, projectIdentity, trainingSetZip);
        }

        public Stream GetTrainingSets(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity)
        {
            TrainingSetGetter trainingSetGetter = new TrainingSetGetter();
            return trainingSetGetter.GetTrainingSet(GetQueryingResource(resourceIdentity), projectIdentity);
        }

        #endregion

        #region Private
        /// <summary>
        /// Locks as Config on the project type, unlike the public LockProject, which
        /// uses Cebpm.
        /// </summary>
        internal void LockProject(ResourceIdentity resourceIdentity, ProjectInfo projectInfo)
        {
            // There is no argument validation and no UniqueIdentityResolver step;
            // projectInfo.Identity.Id is used exactly as stored.
            CaptureObjectLocker locker = new CaptureObjectLocker(TransConfModule.Config, resourceIdentity);
            if (locker.Lock(GroupType.Project, projectInfo.Identity.Id, false) == false)
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.ProjectHasBeenModified, null);
        }
        private static ResourceIdentity GetQueryingResource(ResourceIdentity resourceIdentity)
        {
            // Returns the identity unchanged unless it is null or its Id matches the fixed GUID in
            // this call; in both of those cases it returns null. Example: an identity with any
            // other Id is returned as is, and null is forwarded to the helpers as the querying
            // resource.
            if (resourceIdentity != null && Compare.GuidsAreEqual("7DF43CCDF24611D2804B00104B71BD10", resourceIdentity.Id) == false)
            {
                return resourceIdentity;
            }
            return null;
        }
        #endregion

        public int GetProjectsCountWithGenerativeAiClassificationEnabled()
        {
            ProjectCollectionQuery pq = new ProjectCollectionQuery();
            // The count comes straight from the query, with no resource identity involved.
            return pq.GetProjectsCountWithGenerativeAiClassificationEnabled();
        }
    }
}
