using System;
using System.IO;

using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Resources;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.Interfaces;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    /// <summary>
    /// Holds per-call state in fields that the public Load methods set before they delegate, so one
    /// instance must not be shared by concurrent loads.
    /// </summary>
    class ProjectAccessor
    {
        private ProjectIdentity _projectIdentity;
        private ResourceIdentity _resourceIdentity;
        private static readonly Logger Log = Logger.GetTransConfLogger();

        /// <summary>
        /// Loads a capture project folder as a stream.
        /// </summary>
        /// <param name="resourceIdentity">The identity of the executing user</param>
        /// <param name="projectIdentity">The identity of the project to be loaded</param>
        /// <exception cref="DalsaTix.Common.ErrorHandling.CustomException">
        /// Error code E_CAPTURE_OBJECT_OUT_OF_SYNCH if the given version or active version of the project available is not found.
        /// Error code E_CAPTURE_OBJECT_NOT_FOUND if the project identity is not found.
        /// Error code E_CAPTURE_OBJECT_NOT_OWNED if the object is not owned by the requesting user.
        /// Error code E_CAPTURE_OBJECT_IS_LOCKED if no project folder could be loaded.
        /// Error code E_CAPTURE_COULD_NOT_UPDATE_OBJECT_BECAUSE_OF_SYSTEM_ERROR if could not update object because of system error.
        /// Error code E_TRANSCONF_DATABASE_ERRPR for an database error
        /// Error code E_TRANSCONF_INVALID_PARAMETER_ARGUMENT for an invalid argument
        /// </exception>
        public Stream LoadProjectFolder(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity)
        {
            // The built-in default project skips the access check and comes from an embedded
            // resource rather than the database.
            if (Common.IsDefaultProject(projectIdentity))
            {
                return GetDefaultProjectFolder();
            }

            bool objectExist, ownershipOk;

            ownershipOk = StorageServiceFactory.GetService<ICaptureObjectStatus>()
                                               .IsAccessAllowed(resourceIdentity, projectIdentity.Id, out objectExist);

            // Ownership is checked before existence; a failed ownership check only counts when the
            // object exists, so a missing object gives NOT_FOUND instead.
            if (objectExist && !ownershipOk)
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode)ErrorCode.E_CAPTURE_OBJECT_NOT_OWNED);
            }

            if (!objectExist)
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode)ErrorCode.E_CAPTURE_OBJECT_NOT_FOUND);
            }

            //get project folder
            Stream projectFileStream = StorageServiceFactory
                                        .GetService<IProjectDatabaseAccessor>()
                                        .LoadProjectFolder(projectIdentity);

            // The accessor signals that it has no folder by returning Stream.Null rather than
            // null, and this is reported as a locked object.
            if (projectFileStream == Stream.Null)
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode)ErrorCode.E_CAPTURE_OBJECT_IS_LOCKED);
            }
            return projectFileStream;
        }

        /// <summary>
        /// Needs a seekable stream, because the buffer is sized from Length before copying; the
        /// MemoryStream wraps that fixed buffer and cannot grow past it.
        /// </summary>
        public byte[] LoadProjectFolderAsBytes(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity)
        {
            byte[] buffer;
            using (Stream istream = this.LoadProjectFolder(resourceIdentity, projectIdentity))
            {
                buffer = new byte[istream.Length];
                using (MemoryStream ostream = new MemoryStream(buffer))
                {
                    istream.CopyTo(ostream);
                }
            }
            return buffer;
        }

        private void SetProjectIdentity(ProjectIdentity projectIdentity)
        {
            ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);

            _projectIdentity = projectIdentity;
        }

        /// <summary>
        /// Loads the definition of a project without its project file.
        /// </summary>
        /// <param name="projectIdentity">Object that represents a project.</param>
        /// <param name="requestedVersion"></param>
        /// <returns>An object that contains all the properties of a project.</returns>
        /// <exception cref="DalsaTix.Common.ErrorHandling.CustomException">
        /// Error code E_CAPTURE_OBJECT_NOT_FOUND if the project identity is not found.
        /// Error code E_CAPTURE_OBJECT_OUT_OF_SYNCH if the given version or active version of the project is not found.
        /// Error code E_TRANSCONF_DATABASE_ERRPR for an database error
        /// </exception>
        public ProjectDefinition LoadWithoutProjectFile(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity, RequestedVersion requestedVersion)
        {
            // The fields must be set before the private Load runs, because it reads them instead
            // of taking parameters.
            _resourceIdentity = resourceIdentity;
            SetProjectIdentity(projectIdentity);
            using (Log.StartNewActivity("ProjectAccessor::LoadWithoutProjectFile project {0}/{1:F3}, requested Version = {2}",
                                        _projectIdentity.Id, _projectIdentity.Version, requestedVersion))
            {
                return Load(getProjectFile: false, requestedVersion: requestedVersion);
            }
        }

        /// <summary>
        /// Load with project file.
        /// </summary>
        /// <param name="projectIdentity"></param>
        /// <param name="requestedVersion"></param>
        /// <returns></returns>
        /// <exception cref="DalsaTix.Common.ErrorHandling.CustomException">if object could not found</exception>
        /// <exception cref="DalsaTix.Common.ErrorHandling.CustomException">
        /// Error code E_CAPTURE_OBJECT_NOT_FOUND the project identity is not found.
        /// Error code E_CAPTURE_OBJECT_OUT_OF_SYNCH if the given version or active version of the project is not found.
        /// Error code E_TRANSCONF_DATABASE_ERRPR for an database error
        /// </exception>
        public ProjectDefinition Load(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity, RequestedVersion requestedVersion)
        {
            _resourceIdentity = resourceIdentity;
            SetProjectIdentity(projectIdentity);
            using (Log.StartNewActivity("ProjectAccessor::Load project {0}/{1:F3}, requested Version = {2}",
                                        _projectIdentity.Id, _projectIdentity.Version, requestedVersion))
            {
                return Load(getProjectFile: true, requestedVersion: requestedVersion);
            }
        }

        /// <summary>
        /// Unlike LoadProjectFolder, a missing object is not rejected here; it passes the ownership
        /// check and ends as a null definition, which is then reported as NOT_FOUND.
        /// </summary>
        private ProjectDefinition Load(bool getProjectFile, RequestedVersion requestedVersion)
        {
            if (Common.IsDefaultProject(_projectIdentity))
            {
                return GetDefaultProject(getProjectFile);
            }

            bool objectExist, ownershipOk;
            ownershipOk = StorageServiceFactory.GetService<ICaptureObjectStatus>().IsAccessAllowed(_resourceIdentity, _projectIdentity.Id, out objectExist);

            if (objectExist && !ownershipOk)
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode)ErrorCode.E_CAPTURE_OBJECT_NOT_OWNED);
            }

            ProjectDefinition project = StorageServiceFactory.GetService<IProjectDatabaseAccessor>().LoadProjectDefinition(_resourceIdentity, _projectIdentity, getProjectFile: getProjectFile, requestedVersion: requestedVersion);
            if (project == null)
            {
                //the database says it is okay, but there is no project def loaded
                //it could be because a wrong version was given
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode)ErrorCode.E_CAPTURE_OBJECT_NOT_FOUND);
            }
            // Classification group syncing only runs for a full load of an editable interactive
            // project with a known caller; a null resource identity skips it.
            if ((_resourceIdentity == null) || !getProjectFile || (project.Info.ProjectType != ProjectType.Interactive) || project.Info.IsReadOnly)
            {
                //return project no matter what, if we are in WFE (gpcon) executed transformation
                return project;
            }

            // A sync failure is only logged as a warning, so the caller still gets the loaded
            // project.
            try
            {
                using (Log.StartNewActivity("ProjectAccessor::Load: Synching Classification Group with Document Types if needed... "))
                {
                    var transCommonRepo = new TransformationCommonRepository();
                    // The classification group is looked up with the project's own id and version.
                    var cg = transCommonRepo.GetClassificationGroup(new ClassificationGroupIdentity() { Id = project.Identity.Id, Version = project.Identity.Version });
                    var sync = new Synchronizer();
                    sync.UpdateClassificationGroupProject(cg, project);
                }
            }
            catch (Exception ex)
            {
                Log.LogWarning("Problem getting and syncing related classification group: {0}/{1:F3} -- {2}",
                    project.Identity.Id, project.Identity.Version, ex.Message);
            }
            return project;
        }

        /// <summary>
        /// Builds the fallback definition in memory with online learning turned off and an empty
        /// configuration set.
        /// </summary>
        private static ProjectDefinition GetDefaultProject(bool getProjectFile)
        {
            ProjectDefinition defaultProject = new ProjectDefinition();
            defaultProject.Info.Identity.Id = "866731FB0855416F8791BFE69057E3DD";
            defaultProject.Info.ConfigurationSet = string.Empty;
            defaultProject.Info.IsOnlineLearningEnabled = false;

            if (getProjectFile)
            {
                using (Stream fprStream = typeof(ProjectCommonRepository).Assembly.GetManifestResourceStream("Galtarix.CEBPM.Server.Repository.SqlCommon.Resources.DefaultProject.fpr"))
                {
                    // Sized from the resource length and filled by a single Read, which assumes
                    // the embedded resource stream returns all its bytes in one call.
                    defaultProject.ProjectFile = new byte[(int)fprStream.Length];
                    fprStream.Read(defaultProject.ProjectFile, 0, (int)fprStream.Length);
                }
            }
            return defaultProject;
        }

        /// <summary>
        /// The caller owns the returned resource stream and must dispose it.
        /// </summary>
        private static Stream GetDefaultProjectFolder()
        {
            return typeof(ProjectCommonRepository).Assembly.GetManifestResourceStream("Galtarix.CEBPM.Server.Repository.SqlCommon.Resources.DefaultProjectFolder.zip");
        }
    }
}
