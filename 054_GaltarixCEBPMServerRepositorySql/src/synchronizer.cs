/*
 * Saves and deletes classification groups, document groups and whole projects in the repository,
 * and keeps the group model objects in step with the gzipped project XML stored in the project
 * definition. Every save follows the same path. It finds the stored summary by id, or gives the
 * object a new GUID at version 0.0. It then checks that the name is free and that the caller holds
 * the lock, loads or creates the definition and the groups, computes the next version,
 * synchronizes in one direction, validates, and inserts or updates. The steps pass data through
 * instance fields, so they must run in the order each public method uses. Deletes lock the object,
 * refuse when a classification group still references the document group, and hand off to
 * ProjectDeletion.
 */
using System;
using System.IO;
using System.Linq;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using Galtarix.CEBPM.Server.Repository.ProjectManager;
using Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure;
using Galtarix.CEBPM.Server.Repository.SqlCommon;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Exceptions;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Storage;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Validation;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon;

/// <summary>
/// Holds the state of one save or delete in its fields. Those fields are assigned during a call and
/// never cleared, so Validate and SaveToDatabase work on whatever groups the fields hold at that
/// point.
/// </summary>
internal class Synchronizer
{
    /// <summary>
    /// Created once per instance and used for released-document-group lookups and for the reference
    /// check before deletes.
    /// </summary>
    private readonly TransformationCommonRepository _transconfRepositoryClient;
    private DalsaTix.Core.Model.Capture.ClassificationGroup _classificationGroup;
    private DalsaTix.Core.Model.Capture.DocumentGroup _documentGroup;
    /// <summary>
    /// The latest released versions of the document groups a classification group references. It is
    /// used to overwrite the reference versions, as the source of document types for the
    /// classification project structure, and as input to the classification validator.
    /// </summary>
    private DalsaTix.Core.Model.Capture.DocumentGroupCollection _latestReferencedDocumentGroups;
    private DalsaTix.Core.Model.Capture.Projects.ProjectDefinition _projectDefinition;
    /// <summary>
    /// Computed by Version.GetNextVersion from the stored version and the new status, then stamped
    /// onto the definition, the groups and the document types. Synchronize methods read this field
    /// rather than a group's own version, so it must be set before they run.
    /// </summary>
    private double _nextVersion;
    private IProjectManager _projectManager;
    /// <summary>
    /// Passed to ProjectSave on every save. Only the import overload and
    /// CreateCaptureSolutionClassificationGroup assign it; the group overloads pass whatever it
    /// already holds.
    /// </summary>
    private Stream _projectFolderZipStream;

    private static readonly Logger Log = Logger.GetTransConfLogger();

    public Synchronizer()
    {
        _transconfRepositoryClient = new TransformationCommonRepository();
    }

    public void DeleteProject(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity, bool deletePreviousVersions)
    {
        // Project deletes lock under the CaptureProjectBuilder module, while document and
        // classification group deletes lock under the Capture module.
        var locker = new CaptureObjectLocker(TransConfModule.CaptureProjectBuilder, resourceIdentity);
        
        if (!locker.Lock(GroupType.Project, projectIdentity.Id, true))
        {
            // A failed lock means another user holds the project, so the delete stops before any
            // reference check.
            throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.OtherUserHasLocked, null);
        }

        try
        {
            // The project identity is converted to a document group identity for the reference
            // check. exactVersion is true when previous versions are kept. When all versions are
            // being deleted, the flag is false.
            ThrowIfAnyDocumentGroupIsReferencedByClassificationGroup(Converter.GetDocumentGroupIdentity(projectIdentity), !deletePreviousVersions);
        }
        catch
        {
            // Releases the lock before rethrowing, so a refused delete does not leave the project
            // locked. On success the lock is not released here, and ProjectDeletion runs while it
            // is held.
            locker.Unlock(GroupType.Project, projectIdentity.Id);
            throw;
        }

        var deletion = new ProjectDeletion(resourceIdentity, projectIdentity, GroupType.Project);
        // Only reached after the lock is held and no referencing classification group was found.
        deletion.DeleteProject(deletePreviousVersions);
    }

    public void DeleteDocumentGroup(
        ResourceIdentity resourceIdentity,
        DocumentGroupIdentity documentGroupIdentity,
        bool deletePreviousVersions)
    {
        // Same lock, check and delete order as DeleteProject, but the lock is taken for the
        // document group id and a failed lock reports DocumentGroupLocked.
        var locker = new CaptureObjectLocker(TransConfModule.Capture, resourceIdentity);

        if (!locker.Lock(GroupType.DocumentGroup, documentGroupIdentity.Id, true))
        {
            throw
                ExceptionHandlerWrapper.CreateUserException(
                    ErrorCode.DocumentGroupLocked, null);
        }

        try
        {
            ThrowIfAnyDocumentGroupIsReferencedByClassificationGroup(documentGroupIdentity, !deletePreviousVersions);
        }
        catch
        {
            // Unlocks only when the reference check throws; the delete path keeps the lock.
            locker.Unlock(GroupType.DocumentGroup, documentGroupIdentity.Id);
            throw;
        }

        // ProjectDeletion is given a project identity converted from the document group identity,
        // together with GroupType.DocumentGroup.
        var deletion = new ProjectDeletion(resourceIdentity, Converter.GetProjectIdentity(documentGroupIdentity), GroupType.DocumentGroup);
        deletion.DeleteProject(deletePreviousVersions);
    }

    public void ForceDeleteDocumentGroup(
        ResourceIdentity resourceIdentity,
        DocumentGroupIdentity documentGroupIdentity)
    {
        // Takes no lock, but still refuses the delete if any classification group references the
        // document group. exactVersion defaults to false here.
        ThrowIfAnyDocumentGroupIsReferencedByClassificationGroup(documentGroupIdentity);

        var deletion = new ProjectDeletion(resourceIdentity, Converter.GetProjectIdentity(documentGroupIdentity), GroupType.DocumentGroup);
        // ForceDeleteProject takes no deletePreviousVersions argument.
        deletion.ForceDeleteProject();
    }

    public void DeleteClassificationGroup(
        ResourceIdentity resourceIdentity,
        ClassificationGroupIdentity classificationGroupIdentity,
        bool deletePreviousVersions)
    {
        // Has no reference check, since nothing in this class looks up references to a
        // classification group; the method only locks and deletes.
        var locker = new CaptureObjectLocker(TransConfModule.Capture, resourceIdentity);
        if (!locker.Lock(GroupType.ClassificationGroup, classificationGroupIdentity.Id, true))
        {
            throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.ClassificationGroupLocked, null);
        }

        // The lock taken above is not released in this method.
        var deletion = new ProjectDeletion(resourceIdentity, Converter.GetProjectIdentity(classificationGroupIdentity), GroupType.ClassificationGroup);
        deletion.DeleteProject(deletePreviousVersions);
    }

    public void ForceDeleteClassificationGroup(
        ResourceIdentity resourceIdentity,
        ClassificationGroupIdentity classificationGroupIdentity)
    {
        // Neither a lock nor a reference check is done before the forced delete.
        var deletion = new ProjectDeletion(resourceIdentity, Converter.GetProjectIdentity(classificationGroupIdentity), GroupType.ClassificationGroup);
        deletion.ForceDeleteProject();
    }

    public void Save(ClassificationGroup classificationGroup, bool createDefaultAccess)
    {
        // Saves a classification group edited by a user. The group in the argument is the source,
        // and the project definition is rewritten from it.
        _classificationGroup = classificationGroup;
        CaptureObjectSummary existingProject = null;
        bool isNewProject = false;

        // An empty id marks a new group. It gets a fresh GUID and version 0.0, and no search is
        // made, so existingProject stays null.
        if (string.IsNullOrEmpty(_classificationGroup.Identity.Id))
        {
            // new group
            _classificationGroup.Identity.Id = BinaryConverter.GenerateGuid();
            _classificationGroup.Identity.Version = 0.0;
        }
        else
        {
            var search = new CaptureObjectSearch();
            existingProject = search.GetLatestSummary(_classificationGroup.Identity.Id);
        }

        if (existingProject == null)
        {
            existingProject = new CaptureObjectSummary(
                _classificationGroup.Identity.Id,
                0.0,
                _classificationGroup.Identity.Name,
                CaptureItemStatus.Modeling,
                _classificationGroup.IsShared,
                null,
                TransConfModule.None);
            isNewProject = true;
        }

        // Shared groups cannot be saved through this overload. Both the incoming flag and the
        // stored flag are checked, so a group cannot be turned shared, or turned from shared,
        // here.
        if (_classificationGroup.IsShared || existingProject.IsShared)
        {
            throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.ClassificationSavingFailedForSharedGroup, null);
        }

        // The name check runs before the lock check. A name clash is therefore reported even when
        // the group is locked by someone else.
        AssertNameIsFree(_classificationGroup.Identity.Name, _classificationGroup.Identity.Id, _classificationGroup.Category.Id, ProjectType.ClassificationGroup);

        // A locked group may only be saved by the same user from the same module. The lock is then
        // released before the save, and an unlocked group skips this block.
        if (existingProject.LockedByUser != null)
        {
            if (!Compare.GuidsAreEqual(existingProject.LockedByUser.Id, _classificationGroup.LockedBy.Id))
            {
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.ClassificationGroupLocked, null);
            }

            if (existingProject.LockedByModule != _classificationGroup.LockedByModule)
            {
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.LockRelease, null);
            }

            var locker = new CaptureObjectLocker(_classificationGroup.LockedByModule, _classificationGroup.LockedBy);
            locker.Unlock(GroupType.ClassificationGroup, _classificationGroup.Identity.Id);
        }

        // A new group starts from an empty definition. An existing one loads the definition at
        // exactly the version in the latest summary.
        if (isNewProject)
        {
            _projectDefinition = new ProjectDefinition();
        }
        else
        {
            var accessor = new ProjectAccessor();
            _projectDefinition = accessor.Load(null, new ProjectIdentity { Id = existingProject.Id, Version = existingProject.Version }, RequestedVersion.Specific);
        }

        // We don't validate that already referenced versions exist in revision table. This is due to the fact that
        // the db version might be higher during optimistic concurrency. We validate only that the referenced versions are less than 
        // the next version. The validator only checks that the correct versions are released.
        _latestReferencedDocumentGroups = _transconfRepositoryClient.GetLatestReleasedDocumentGroups(_classificationGroup.DocumentGroups);
        var isChangedByUser = existingProject.Status == CaptureItemStatus.Modeling;
        _nextVersion = Version.GetNextVersion(existingProject.Version, _classificationGroup.Status);

        // The project manager is built from the loaded project file, or from the empty
        // definition's file for a new group.
        _projectManager = KttProjectManager.CreateFromFpr(_projectDefinition.ProjectFile);

        _classificationGroup.Identity.Version = _nextVersion;

        // Synchronize referenced document groups to latest released versions.
        foreach (var latestReferencedDocumentGroup in _latestReferencedDocumentGroups)
        {
            // Each reference is matched by GUID and its version replaced with the latest released
            // one. For example, a reference to group X at 2.0 becomes 3.0 when 3.0 is X's latest
            // released version.
            _classificationGroup.DocumentGroups.FirstOrDefault(d => Compare.GuidsAreEqual(d.Id, latestReferencedDocumentGroup.Identity.Id)).Version =
                latestReferencedDocumentGroup.Identity.Version;
        }

        // Synchronize the saved classification group to the project components
        SynchronizeClassificationGroupToProject(_classificationGroup, _projectDefinition, _projectManager);

        try
        {
            Validate();
        }
        catch (InvalidObjectException ex)
        {
            // The two helpers throw their own user exceptions only for their specific validator
            // codes. Any other validation error falls through to the generic save-validation error
            // below.
            ThrowSpecialExceptionIfDocumentTypeNameIsDuplicate(ex);
            ThrowSpecialExceptionIfClassificationGroupIsShared(ex);

            // The format fills {0} with a newline, {1} with the validator message, {2} with the
            // validator code, {3} with the group name and {4} with the id.
            throw ExceptionHandlerWrapper.CreateUserExceptionWithTraceComment(
                ErrorCode.ClassificationGroupSaveValidationFailed,
                string.Format("Cannot save the classification group '{3}' ({4}).{0}The classification group is invalid because:{0}{1}{0}Error: {2}", Environment.NewLine, ex.Message, ex.ValidatorErrorCode, _classificationGroup.Name, _classificationGroup.Identity.Id),
                ex);
        }

        // Only reached when validation passed, so nothing invalid is written.
        SaveToDatabase(isChangedByUser, createDefaultAccess);
    }

    public void Save(DocumentGroup documentGroup, bool createDefaultAccess)
    {
        // Saves a document group edited by a user, pushing its document types into the project
        // XML. A shared group also mirrors its data into a classification group.
        _documentGroup = documentGroup;
        CaptureObjectSummary existingProject = null;
        bool isNewProject = false;

        if (string.IsNullOrEmpty(documentGroup.Identity.Id))
        {
            // new group
            documentGroup.Identity.Id = BinaryConverter.GenerateGuid();
            // New groups get a fresh GUID at version 0.0 and skip the search.
            documentGroup.Identity.Version = 0.0;
        }
        else
        {
            var search = new CaptureObjectSearch();
            existingProject = search.GetLatestSummary(_documentGroup.Identity.Id);
        }

        if (existingProject == null)
        {
            existingProject = new CaptureObjectSummary(documentGroup.Identity.Id, 0.0, documentGroup.Identity.Name, CaptureItemStatus.Modeling, documentGroup.IsShared, null, TransConfModule.None);
            isNewProject = true;
        }

        // The name check type comes from the stored shared flag: Shared for shared projects, Group
        // otherwise.
        var projectType = existingProject.IsShared ? ProjectType.Shared : ProjectType.Group;
        AssertNameIsFree(documentGroup.Identity.Name, documentGroup.Identity.Id, documentGroup.Category.Id, projectType);

        // Same lock rule as for classification groups: same user and same module, then the lock is
        // released.
        if (existingProject.LockedByUser != null)
        {
            if (!Compare.GuidsAreEqual(existingProject.LockedByUser.Id, documentGroup.LockedBy.Id))
            {
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.DocumentGroupLocked, null);
            }

            if (existingProject.LockedByModule != documentGroup.LockedByModule)
            {
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.LockRelease, null);
            }

            var locker = new CaptureObjectLocker(documentGroup.LockedByModule, documentGroup.LockedBy);
            locker.Unlock(GroupType.DocumentGroup, documentGroup.Identity.Id);
        }

        if (isNewProject)
        {
            _projectDefinition = new ProjectDefinition();
            // A new shared group needs a classification group object. It is filled later by
            // SynchronizeSharedDocumentGroupToClassificationGroup.
            if (_documentGroup.IsShared)
            {
                _classificationGroup = new ClassificationGroup();
            }
        }
        else
        {
            // Loads the absolute latest definition, and for shared groups also the classification
            // group, into the fields.
            GetCurrentInformationForDocumentGroup();
        }

        // A Modeling status means an Insert in SaveToDatabase; any other status means an Update.
        var isChangedByUser = existingProject.Status == CaptureItemStatus.Modeling;
        _nextVersion = Version.GetNextVersion(existingProject.Version, _documentGroup.Status);

        _projectManager = KttProjectManager.CreateFromFpr(_projectDefinition.ProjectFile);

        // The group, its root document type and every document type get the new version, so all
        // parts of the saved group carry one version number.
        _documentGroup.Identity.Version = _nextVersion;
        _documentGroup.RootDocumentType.Version = _nextVersion;
        // UpdateVersionAndStatus reads _documentGroup.Status, which is the incoming status at this
        // point.
        _documentGroup.DocumentTypes.ForEach(UpdateVersionAndStatus);

        SynchronizeDocumentGroupToProject(_documentGroup, _projectDefinition, _projectManager);

        if (_documentGroup.IsShared)
        {
            // Only for shared groups. The classification group takes the document group's name,
            // status, lock and category, and references only this document group.
            SynchronizeSharedDocumentGroupToClassificationGroup();
        }

        try
        {
            Validate(); 
        }
        catch (InvalidObjectException ex)
        {
            // No special-case mapping of validator codes is done here, unlike the classification
            // group overload.
            throw ExceptionHandlerWrapper.CreateUserExceptionWithTraceComment(
                ErrorCode.DocumentGroupSaveValidationFailed,
                string.Format("Cannot save the document group '{3}' ({4}).{0}The document group is invalid because:{0}{1}{0}Error: {2}",
                    Environment.NewLine, ex.Message, ex.ValidatorErrorCode,
                    documentGroup.Name, documentGroup.Identity.Id));
        }
        
        // Persists both fields. For a non-shared group, _classificationGroup holds whatever a
        // previous call on this instance left in it.
        SaveToDatabase(isChangedByUser, createDefaultAccess);
    }

    /// <summary>
    /// For project import
    /// </summary>
    public void Save(ResourceIdentity resourceIdentity,
        ProjectDefinition projectDefinition,
        Stream projectFolderZipStream,
        bool createDefaultAccess = true)
    {
        // Imports a project. Unlike the group overloads, the project XML is the source here, and
        // the groups are rebuilt from it.
        _projectDefinition = projectDefinition;
        _projectFolderZipStream = projectFolderZipStream;

        // The name is checked against the definition's Info identity before a new id is assigned.
        // For a new project that id is still empty.
        AssertNameIsFree(projectDefinition.Info.Name, projectDefinition.Info.Identity.Id, projectDefinition.Info.Category.Id, projectDefinition.Info.ProjectType);

        CaptureObjectSummary existingProject = null;
        if (string.IsNullOrEmpty(projectDefinition.Identity.Id))
        {
            // new project
            projectDefinition.Identity.Id = BinaryConverter.GenerateGuid();
            projectDefinition.Identity.Version = 0.0;
        }
        else
        {
            var search = new CaptureObjectSearch();
            existingProject = search.GetLatestSummary(projectDefinition.Identity.Id);
        }

        // Stays true for a new project, which makes SaveToDatabase insert.
        var isAccessValid = true;

        if (existingProject != null)
        {
            // Editing an existing project needs ReadWrite, SuperUser or InformallyShared
            // permission on its latest stored version.
            var permission = AccessToken.GetResourcePermissionType(resourceIdentity, AccessType.Parameter, projectDefinition.Identity.Id, existingProject.Version);
            if (permission != PermissionType.ReadWrite && permission != PermissionType.SuperUser && permission != PermissionType.InformallyShared)
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.NoEditAccesToProject, null);
        
            // Only a Modeling project counts as editable here. The flag both selects Insert over
            // Update and decides whether the lock is released.
            isAccessValid = existingProject.Status == CaptureItemStatus.Modeling;

            if (existingProject.LockedByUser != null)
            {
                if (!Compare.GuidsAreEqual(existingProject.LockedByUser.Id, projectDefinition.Info.LockedBy.Id))
                {
                    throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.OtherUserHasLocked, null);
                }

                if (existingProject.LockedByModule != projectDefinition.Info.LockedByModule)
                {
                    throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.LockCreateOrUpdate, null);
                }

                // When the stored status is not Modeling, the lock is kept even though the lock
                // owner was checked.
                if (isAccessValid)
                {
                    var locker = new CaptureObjectLocker(TransConfModule.CaptureProjectBuilder, projectDefinition.Info.LockedBy);
                    locker.Unlock(GroupType.Project, projectDefinition.Info.Identity.Id);
                }
            }

            // Set this projects version to the latest version in database.
            projectDefinition.Identity.Version = existingProject.Version;

            // Loads the stored groups into the fields, so the sync from project XML below updates
            // existing objects rather than blank ones.
            GetCurrentInformation(projectDefinition);
        } else
        {
            // For a new project, blank groups with the definition's id are created according to
            // its project type.
            CreateNewGroups();
        }

        // Computed from the stored version set just above, or from 0.0 for a new project.
        _nextVersion = Version.GetNextVersion(_projectDefinition.Identity.Version, _projectDefinition.Info.Status);
        _projectDefinition.Identity.Version = _nextVersion;

        // The stored project file is gzipped, so it is decompressed before the project manager is
        // built from it.
        _projectManager = Factory.CreateProjectManager(Converter.GetDecompressedString(_projectDefinition.ProjectFile), _projectDefinition.Info.ConfigurationSet);

        // Sync runs from project to groups here: settings are read from the XML into Info, and
        // then the groups are rebuilt. These steps may also change settings in the project
        // manager.
        SynchronizeProjectWithProjectXml(_projectDefinition.Info, _projectManager);
        SynchronizeProjectWithGroups();

        // The XML is re-gzipped after the sync, so any settings the sync changed reach the stored
        // project file.
        _projectDefinition.ProjectFile = Converter.GetGzippedString(_projectManager.GetProjectXml());

        try
        {
            Validate();
        }
        catch (InvalidObjectException ex)
        {
            throw ExceptionHandlerWrapper.CreateUserExceptionWithTraceComment(
                ErrorCode.ProjectSaveValidationFailed,
                string.Format("Cannot save the project '{3}' ({4}).{0}The project is invalid because:{0}{1}{0}Error: {2}",
                    Environment.NewLine, ex.Message, ex.ValidatorErrorCode,
                    _projectDefinition.Name, _projectDefinition.Identity.Id));
        }
        
        // isAccessValid serves as the insert flag.
        SaveToDatabase(isAccessValid, createDefaultAccess);
    }

    /// <summary>
    /// Creates a new CaptureSolution type ClassificationGroup and inserts it to database.
    /// Note: This is a non-standard use of Save -method. 
    /// </summary>
    public ClassificationGroupIdentity CreateCaptureSolutionClassificationGroup(ResourceIdentity resourceIdentity, CategoryIdentity categoryIdentity, string solutionName)
    {
        // Builds a new shared project in memory, with one document group and one classification
        // group under a single new id, and saves it. Clearing the stream means no project folder
        // zip is saved.
        _projectFolderZipStream = null;

        // A shared project with status Development, locked by the calling resource in the Capture
        // module, with online learning enabled.
        var info = new ProjectInfo
        {
            Identity = new ProjectIdentity
            {
                Id = BinaryConverter.GenerateGuid(),
                Version = 0.0,
                Name = solutionName
            },
            IsCaptureSolutionProject = true,
            LockedByModule = TransConfModule.Capture,
            Category = categoryIdentity,
            IsOnlineLearningEnabled = true,
            LockedBy = resourceIdentity,
            LastModifiedUser = resourceIdentity,
            LastModifiedProjectFile = DateTime.Now,
            ProjectType = ProjectType.Shared,
            Status = CaptureItemStatus.Development,
        };

        _projectDefinition = new ProjectDefinition
        {
            Identity = new ProjectIdentity
            {
                Id = info.Identity.Id,
                Version = 0.0,
                Name = solutionName
            },
            Info = info
        };

        // For a Shared project type, the name is checked against GroupType.Project.
        AssertNameIsFree(solutionName, _projectDefinition.Info.Identity.Id, categoryIdentity.Id, _projectDefinition.Info.ProjectType);

        // Shared type, so both groups are created with the same id and the document group is bound
        // to the classification group.
        CreateNewGroups();
        
        _nextVersion = Version.GetNextVersion(_projectDefinition.Identity.Version, _projectDefinition.Info.Status);
        _projectDefinition.Identity.Version = _nextVersion;

        // Neither project XML nor a configuration set is given, so the project manager starts
        // blank.
        _projectManager = Factory.CreateProjectManager(null, null);

        SynchronizeProjectWithProjectXml(_projectDefinition.Info, _projectManager);
        // Replaces _documentGroup with the synchronized result. The online learning values set on
        // _documentGroup below therefore have to come after this call, or they would be lost.
        SynchronizeProjectWithGroups();

        // Online learning is switched on in the project manager after the sync, since the sync for
        // a Shared type only reads these settings.
        _projectManager.GetClassificationOnlineLearningSettings().EnableClassificationOnlineLearning();
        var settings = _projectManager.GetExtractionOnlineLearningSettings();
        settings.IsOnlineLearningEnabled = true;
        settings.IsAutomaticOnlineLearningEnabled = true;

        _documentGroup.IsOnlineLearningEnabled = true;
        _documentGroup.OnlineLearningSettings = new OnlineLearningSettings
        {
            IsAutomaticOnlineLearningEnabled = true,
            OnlineLearningMaxNewSamples = 2000
        };

        _classificationGroup.ClassificationOnlineLearningEnabled = true;
        _documentGroup.Description = _classificationGroup.Description = "Automatically generated group";
        _projectManager.SetProjectDescription("Automatically generated project");

        var trainingSetPaths = _projectManager.GetTrainingSetPaths();
        // The extraction and classification training set paths are set to fixed strings.
        trainingSetPaths.SetExtDocSet("C:\\NUL|ExtractionTraining|SQLite");
        trainingSetPaths.SetCfiDocSet("C:\\NUL|ClassificationTraining|SQLite");

        // Gzipped only after every project manager change above, so the stored XML contains all of
        // them.
        _projectDefinition.ProjectFile = Converter.GetGzippedString(_projectManager.GetProjectXml());

        // info is the same object as _projectDefinition.Info, so this value reaches the saved
        // definition.
        info.QuickClassificationBaseDocTypeId = _documentGroup.RootDocumentType.Id;

        try
        {
            Validate();
        }
        catch (InvalidObjectException ex)
        {
            throw ExceptionHandlerWrapper.CreateUserExceptionWithTraceComment(
                ErrorCode.ProjectSaveValidationFailed,
                string.Format("Cannot save the project '{3}' ({4}).{0}The project is invalid because:{0}{1}{0}Error: {2}",
                    Environment.NewLine, ex.Message, ex.ValidatorErrorCode,
                    _projectDefinition.Name, _projectDefinition.Identity.Id));
        }

        SaveToDatabase(true, true); // CaptureSolutions are forced new version (CaptureSolution does not have any versioning and overwrites database record).

        // The returned version is _nextVersion, the version that was just saved.
        return new ClassificationGroupIdentity()
        {
            Id = _projectDefinition.Identity.Id,
            Version = _nextVersion,
            Name = _projectDefinition.Name
        };
    }

    public void UpdateClassificationGroupProject(ClassificationGroup classificationGroup, ProjectDefinition projectDefinition)
    {
        // Brings a classification group's references up to their latest released versions. If any
        // changed, the project XML is rebuilt. Nothing is saved here.
        _classificationGroup = classificationGroup;
        _latestReferencedDocumentGroups = _transconfRepositoryClient.GetLatestReleasedDocumentGroups(_classificationGroup.DocumentGroups);
        _projectDefinition = projectDefinition;
        _projectManager = KttProjectManager.CreateFromFpr(_projectDefinition.ProjectFile);

        var isOutOfSynch = false;
        foreach (var latestReferencedDocumentGroup in _latestReferencedDocumentGroups)
        {
            var documentGroupIdentity = _classificationGroup.DocumentGroups.FirstOrDefault(d => Compare.GuidsAreEqual(d.Id, latestReferencedDocumentGroup.Identity.Id));
            // For example, a reference at 2.0 with a released version of 3.0 is updated to 3.0 and
            // marks the project out of sync. When every version already matches, the project is
            // left unchanged.
            if (!Compare.VersionsAreEqual(documentGroupIdentity.Version, latestReferencedDocumentGroup.Identity.Version))
            {
                documentGroupIdentity.Version = latestReferencedDocumentGroup.Identity.Version;
                isOutOfSynch = true;
            }
        }

        if (isOutOfSynch)
        {
            // The definition's version is kept because SynchronizeClassificationGroupToProject
            // stamps _nextVersion, which this method never sets. Both identities are then restored
            // to the value they had before.
            var version = _projectDefinition.Info.Identity.Version;
            SynchronizeClassificationGroupToProject(_classificationGroup, _projectDefinition, _projectManager);
            _projectDefinition.Info.Identity.Version = version;
            _projectDefinition.Identity.Version = version;
        }
    }

    /// <summary>
    /// Synchronizes all approriate properties of the classification group with the project definition and related objects.
    /// Remember to save projectDefinition when done.
    /// </summary>
    internal void SynchronizeClassificationGroupToProject(ClassificationGroup classificationGroup, ProjectDefinition projectDefinition, IProjectManager projectManager)
    {
        // Both variables refer to objects inside projectDefinition.Info, so every assignment below
        // changes the definition in place.
        var classificationGroupIdenfitier = projectDefinition.Info.Identity;
        var projectIdentifier = projectDefinition.Info;
        classificationGroupIdenfitier.Id = classificationGroup.Identity.Id;
        // Takes the field rather than the group's version, so callers must set _nextVersion first.
        classificationGroupIdenfitier.Version = _nextVersion;
        classificationGroupIdenfitier.Name = classificationGroup.Identity.Name;

        projectIdentifier.Status = classificationGroup.Status;
        projectIdentifier.Description = classificationGroup.Description;
        // The project type follows the group's shared flag.
        projectIdentifier.ProjectType = classificationGroup.IsShared ? ProjectType.Shared : ProjectType.ClassificationGroup;
        projectIdentifier.Category = classificationGroup.Category;
        projectIdentifier.LastModifiedProjectFile = SystemTime.Now;
        projectIdentifier.LastModifiedProjectFolderZip = SystemTime.Now;
        projectIdentifier.LastModifiedUser = classificationGroup.LastModifiedUser;
        projectIdentifier.LockedBy = classificationGroup.LockedBy;
        projectIdentifier.LockedByModule = classificationGroup.LockedByModule;

        // This flag flows from project to group, the reverse of the document group sync. The
        // maximum sample count also comes from the project manager.
        classificationGroup.ClassificationOnlineLearningEnabled = projectIdentifier.IsOnlineLearningEnabled;
        classificationGroup.ClassificationMaxDocCount = projectManager.GetClassificationOnlineLearningSettings().MaximumSampleCount;
        // Extraction online learning is always disabled in a classification group's project.
        projectManager.GetExtractionOnlineLearningSettings().DisableExtractionOnlineLearning();

        Log.LogInfo("SynchronizeClassificationGroupToProject: Synchronize DocumentGroup [{0} ({1}/{2})] changes to the project xml.", classificationGroup.Name, classificationGroup.Identity.Id, classificationGroup.Identity.Version);

        projectManager.SetProjectDescription(classificationGroup.Description);
        // Replaces the project's document types with those of the referenced groups. If there are
        // no references, the step does nothing.
        TransferClassificationGroupStructureToProject(projectManager);

        // Gzipped last, so every change made to the project manager above ends up in the stored
        // file.
        projectDefinition.ProjectFile = Converter.GetGzippedString(projectManager.GetProjectXml());
    }

    /// <summary>
    /// Confirms that a group name is unique and throws an exception otherwise.
    /// </summary>
    /// <param name="name">The new name of the group or project</param>
    /// <param name="groupId">The Id of the group that gets the name</param>
    /// <param name="categoryId">Id of the category of the project or group</param>
    private void AssertNameIsFree(string name, string groupId, string categoryId, ProjectType projectType)
    {
        // ClassificationGroup checks names among classification groups, Group checks among
        // document groups, and Shared checks among projects. Any other project type is not
        // checked, and at most one check runs because the types exclude each other.
        var status = new CaptureObjectStatus();

        if (projectType == ProjectType.ClassificationGroup)
        {
            if (status.NameExists(new ProjectIdentity { Id = groupId, Name = name }, categoryId, GroupType.ClassificationGroup))
            {
                Log.LogError("Project name '{0}' for ({1}) is already taken by a classification group or shared project.", name, groupId);
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.ClassificationGroupNameUsed, null);
            }
        }
        else if (projectType == ProjectType.Group)
        {
            if (status.NameExists(new ProjectIdentity { Id = groupId, Name = name }, categoryId, GroupType.DocumentGroup))
            {
                Log.LogError("Project name '{0}' for ({1}) is already taken by a document group or shared project.", name, groupId);
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.ProjectNameUsed, null);
            }
        }

        if (projectType == ProjectType.Shared)
        {
            if (status.NameExists(new ProjectIdentity { Id = groupId, Name = name }, categoryId, GroupType.Project))
            {
                Log.LogError("Project name '{0}' for ({1}) is already taken by a document or classification group or a shared project.", name, groupId);
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.SharedProjectNameUsed, null);
            }
        }
    }

    private void GetCurrentInformation(ProjectDefinition projectDefinition)
    {
        // Loads the stored groups at their highest version, so an import can overwrite them.
        var repository = new TransformationCommonRepository();

        var groupId = projectDefinition.Identity.Id;

        if (projectDefinition.Info.ProjectType == ProjectType.ClassificationGroup)
        {
            var version = repository.GetClassificationGroupVersions(new ClassificationGroupIdentity { Id = groupId }).Max();

            // Loads the classification group at its highest version and then resolves its
            // references to their latest released document groups.
            _classificationGroup = repository.GetClassificationGroup(new ClassificationGroupIdentity { Id = groupId, Version = version });
            _latestReferencedDocumentGroups = repository.GetLatestReleasedDocumentGroups(_classificationGroup.DocumentGroups);
        }
        else if (projectDefinition.Info.ProjectType == ProjectType.Group)
        {
            var version = repository.GetDocumentGroupVersions(new DocumentGroupIdentity { Id = groupId }).Max();

            _documentGroup = repository.GetDocumentGroup(new DocumentGroupIdentity { Id = groupId, Version = version });
        }
        else if (projectDefinition.Info.ProjectType == ProjectType.Shared)
        {
            // For a shared project, both groups are loaded at the classification group's highest
            // version. The document group is then the only reference.
            var version = repository.GetClassificationGroupVersions(new ClassificationGroupIdentity { Id = groupId }).Max();

            _classificationGroup = repository.GetClassificationGroup(new ClassificationGroupIdentity { Id = groupId, Version = version });

            _documentGroup = repository.GetDocumentGroup(new DocumentGroupIdentity { Id = groupId, Version = version });
            _latestReferencedDocumentGroups = new DocumentGroupCollection { _documentGroup };
        }

        // With DoUpgrade set, the document group stored at CustomVersion is loaded and passed to
        // DocumentGroupUpgrader together with the current _documentGroup.
        if (projectDefinition.Info.DoUpgrade)
        {
            Log.LogInfo("Solution upgrade requested with custom version {0}", projectDefinition.Info.CustomVersion);

            DocumentGroupUpgrader.UpgradeDocumentGroup(repository.GetDocumentGroup(new DocumentGroupIdentity
            {
                Id = groupId,
                Version = projectDefinition.Info.CustomVersion
            }), _documentGroup);
        }
    }

    private void GetCurrentInformationForDocumentGroup()
    {
        var accessor = new ProjectAccessor();
        // Version 0.0 is only a placeholder, because AbsoluteLatest is requested. The loaded
        // definition's version is then used to load the classification group.
        _projectDefinition = accessor.Load(null, new ProjectIdentity { Id = _documentGroup.Identity.Id, Version = 0.0 }, RequestedVersion.AbsoluteLatest);

        // The incoming _documentGroup is kept. Only the definition, and for shared groups the
        // classification group and references, are replaced.
        if (_documentGroup.IsShared)
        {
            var classificationGroupAccessor = new ClassificationGroupAccessor(new ClassificationGroupIdentity { Id = _documentGroup.Identity.Id, Version = _projectDefinition.Identity.Version });
            _classificationGroup = classificationGroupAccessor.LoadClassificationGroup(RequestedVersion.Specific);
            _latestReferencedDocumentGroups = new DocumentGroupCollection { _documentGroup };
        }
    }

    private void SynchronizeProjectWithGroups()
    {
        // Applies the project XML to the groups according to project type. The order in each
        // branch matters, because later steps read what earlier ones set.
        if (_projectDefinition.Info.ProjectType == ProjectType.Group)
        {
            SynchronizeProjectToDocumentGroup();
        }
        else if (_projectDefinition.Info.ProjectType == ProjectType.ClassificationGroup)
        {
            // Metadata is applied first, then references are refreshed. Only then is the
            // referenced structure pushed into the project and the online learning settings copied
            // back.
            SynchronizeProjectToClassificationGroup();

            UpdateDocumentGroupReferencesInClassificationGroup();
            TransferClassificationGroupStructureToProject(_projectManager);
            SetClassificationOnlineLearningSettings(_classificationGroup, _projectManager.GetClassificationOnlineLearningSettings());
        }
        else if (_projectDefinition.Info.ProjectType == ProjectType.Shared)
        {
            // The document group must be synchronized first, since that replaces _documentGroup.
            // After that the classification group's reference is stamped with _nextVersion, and
            // the references are reset to the new object.
            SynchronizeProjectToDocumentGroup();
            SynchronizeProjectToClassificationGroup();
            UpdateDocumentGroupReferencesInClassificationGroup();
            _latestReferencedDocumentGroups = new DocumentGroupCollection { _documentGroup };
        }
    }

    private void SetClassificationOnlineLearningSettings(ClassificationGroup classificationGroup, OnlineLearningForClassification settings)
    {
        // Copies the project's classification learning settings into the group.
        classificationGroup.ClassificationMaxDocCount = settings.MaximumSampleCount;
        classificationGroup.ClassificationOnlineLearningEnabled = settings.Enabled;
    }

    internal void SynchronizeProjectWithProjectXml(ProjectInfo projectInfo, IProjectManager projectManager)
    {
        // The enabled flag is read before classification learning is forced on, so Info keeps the
        // value stored in the XML. Extraction learning is forced off.
        if (projectInfo.ProjectType == ProjectType.ClassificationGroup)
        {
            projectInfo.IsOnlineLearningEnabled = projectManager.GetClassificationOnlineLearningSettings().Enabled;

            projectManager.GetExtractionOnlineLearningSettings().DisableExtractionOnlineLearning();
            projectManager.GetClassificationOnlineLearningSettings().EnableClassificationOnlineLearning();

            projectInfo.GenerativeAIClassificationType = projectManager.GetGenerativeAiClassificationTypeSettings();
        }
        else if (projectInfo.ProjectType == ProjectType.Group)
        {
            // Mirror of the classification branch: the extraction flag is read first, then
            // classification learning is forced off and extraction learning on.
            projectInfo.IsOnlineLearningEnabled = projectManager.GetExtractionOnlineLearningSettings().IsOnlineLearningEnabled;
            projectManager.GetClassificationOnlineLearningSettings().DisableClassificationOnlineLearning();
            projectManager.GetExtractionOnlineLearningSettings().EnableExtractionOnlineLearning();
        }
        else
        {
            // Shared and any other type count as enabled when either kind of learning is on, and
            // no setting is forced.
            projectInfo.IsOnlineLearningEnabled = projectManager.GetExtractionOnlineLearningSettings().IsOnlineLearningEnabled || projectManager.GetClassificationOnlineLearningSettings().Enabled;
            projectInfo.GenerativeAIClassificationType = projectManager.GetGenerativeAiClassificationTypeSettings();
        }

        // Set for every project type.
        projectInfo.IsSeparationEnabled = projectManager.IsDocumentSeparationEnabled();
    }

    private void UpdateDocumentGroupReferencesInClassificationGroup()
    {
        // Set version of referenced documentGroup to nextversion as we are synchronizing the changes done by user
        if (_projectDefinition.Info.ProjectType == ProjectType.Shared)
        {
            // A shared classification group references only its own document group, at index 0,
            // which is saved together with it at the same new version.
            _classificationGroup.DocumentGroups[0].Version = _nextVersion;
        }
        else
        {
            // Null when no released-group lookup happened in this call path, for example on a new
            // classification group import. The references are then left unchanged.
            if (_latestReferencedDocumentGroups != null)
            {
                // Synchronize referenced document groups to latest released versions.
                foreach (var latestReferencedDocumentGroup in _latestReferencedDocumentGroups)
                {
                    _classificationGroup.DocumentGroups.FirstOrDefault(d => Compare.GuidsAreEqual(d.Id, latestReferencedDocumentGroup.Identity.Id)).Version =
                        latestReferencedDocumentGroup.Identity.Version;
                }
            }
        }
    }

    private void TransferClassificationGroupStructureToProject(IProjectManager projectManager)
    {
        // Without referenced groups, the project's document types are left untouched.
        if (_latestReferencedDocumentGroups == null || _latestReferencedDocumentGroups.Count == 0)
        {
            return;
        }

        var documentTypes = GetClassificationGroupDocumentTypeStructure();
        projectManager.UpdateProject(documentTypes);
    }

    /// <summary>
    /// Synchronizes all approriate properties of the document group with the project definition and related objects.
    /// Remember to save projectDefinition when done.
    /// </summary>
    internal void SynchronizeDocumentGroupToProject(DocumentGroup newDocumentGroup, ProjectDefinition oldProjectDefinition, IProjectManager projectManager)
    {
        // Same in-place update of the definition's Info as in
        // SynchronizeClassificationGroupToProject, but with the document group as the source.
        var documentGroupIdentifier = oldProjectDefinition.Info.Identity;
        var projectIdentifier = oldProjectDefinition.Info;
        documentGroupIdentifier.Id = newDocumentGroup.Identity.Id;
        documentGroupIdentifier.Version = _nextVersion;
        documentGroupIdentifier.Name = newDocumentGroup.Identity.Name;

        projectIdentifier.Status = newDocumentGroup.Status;
        projectIdentifier.Description = newDocumentGroup.Description;
        projectIdentifier.ProjectType = newDocumentGroup.IsShared ? ProjectType.Shared : ProjectType.Group;
        projectIdentifier.Category = newDocumentGroup.Category;
        projectIdentifier.LastModifiedProjectFile = SystemTime.Now;
        projectIdentifier.LastModifiedProjectFolderZip = SystemTime.Now;
        projectIdentifier.LastModifiedUser = newDocumentGroup.LastModifiedUser;
        projectIdentifier.LockedBy = newDocumentGroup.LockedBy;
        projectIdentifier.LockedByModule = newDocumentGroup.LockedByModule;
        // Here the online learning flag flows from group to project, the opposite of the
        // classification group sync.
        projectIdentifier.IsOnlineLearningEnabled = newDocumentGroup.IsOnlineLearningEnabled;
        projectIdentifier.IsSeparationEnabled = projectManager.IsDocumentSeparationEnabled();

        Log.LogInfo("SynchronizeDocumentGroupToProject: Synchronize DocumentGroup [{0} ({1}/{2})] changes to the project xml.", newDocumentGroup.Name, newDocumentGroup.Identity.Id, newDocumentGroup.Identity.Version);

        projectManager.SetProjectDescription(newDocumentGroup.Description);
        // The project's document types are replaced with the group's document types.
        projectManager.UpdateProject(newDocumentGroup.DocumentTypes);

        var onlineLearningSettings = projectManager.GetExtractionOnlineLearningSettings();
        onlineLearningSettings.IsOnlineLearningEnabled = newDocumentGroup.IsOnlineLearningEnabled;

        // Classification learning is turned off only for non-shared groups. A shared project keeps
        // its classification settings.
        if (!newDocumentGroup.IsShared)
        {
            var classificationSettings = projectManager.GetClassificationOnlineLearningSettings();
            classificationSettings.DisableClassificationOnlineLearning();
        }

        // Optional settings. When they are null, the project's automatic learning and sample
        // limits stay as they were.
        var onlineLnearningSettings = newDocumentGroup.OnlineLearningSettings;
        if (onlineLnearningSettings != null)
        {
            onlineLearningSettings.IsAutomaticOnlineLearningEnabled = onlineLnearningSettings.IsAutomaticOnlineLearningEnabled;
            onlineLearningSettings.MaxNewSampleCount = onlineLnearningSettings.OnlineLearningMaxNewSamples;
        }

        // Gzipped after all project manager changes.
        oldProjectDefinition.ProjectFile = Converter.GetGzippedString(projectManager.GetProjectXml());
    }

    private void CreateNewGroups()
    {
        var id = _projectDefinition.Identity.Id;

        // Both groups take the definition's id. A Shared project gets both, with the document
        // group bound to the classification group.
        switch (_projectDefinition.Info.ProjectType)
        {
            case ProjectType.ClassificationGroup:
                _classificationGroup = new ClassificationGroup { Identity = { Id = id } };
                break;
            case ProjectType.Group:
                _documentGroup = new DocumentGroup { Identity = { Id = id } };
                break;
            case ProjectType.Shared:
                _documentGroup = new DocumentGroup { Identity = { Id = id } };

                // Bind document group to classification group
                _classificationGroup = new ClassificationGroup { Identity = { Id = id } };
                _classificationGroup.DocumentGroups.Add(_documentGroup.Identity);
                break;
            default:
                // Called outside the validation try blocks, so this exception reaches the caller
                // unmapped.
                throw new InvalidObjectException("ProjectType must be either ClassificationGroup, DocumentGroup or Shared");

        }

    }

    private void SaveToDatabase(bool insert, bool createDefaultAccess)
    {
        // Both group fields are passed. Either one may be null, or left over from an earlier call,
        // when the project type does not use it.
        var saver = new ProjectSave(_documentGroup, _classificationGroup, _projectDefinition, _projectFolderZipStream, createDefaultAccess);
        if (insert)
        {
            saver.Insert();
        }
        else
        {
            saver.Update();
        }

        Log.LogInfo("Successfully saved the {0} group {1} ({2}/{3}) to the database", _projectDefinition.Info.ProjectType, _projectDefinition.Name, _projectDefinition.Identity.Id, _projectDefinition.Identity.Version);
    }

    private void Validate()
    {
        // The definition is always validated, and each group only when its field is set. The
        // classification group is checked against _latestReferencedDocumentGroups, and any failure
        // surfaces as an InvalidObjectException that the callers map.
        ProjectDefinitionValidator.ValidateProjectDefinition(_projectDefinition);

        if (_classificationGroup != null)
        {
            var classificationValidator = new ClassificationGroupValidator();
            classificationValidator.ValidateClassificationGroup(_classificationGroup, _latestReferencedDocumentGroups);
        }

        if (_documentGroup != null)
        {
            var documentGroupValidator = new DocumentGroupValidator();
            documentGroupValidator.ValidateDocumentGroup(_documentGroup);
        }
    }

    private void SynchronizeProjectToDocumentGroup()
    {
        // Replaces _documentGroup with the synchronizer's result. References taken earlier to the
        // old object, such as the classification group's binding, are updated separately
        // afterwards.
        var synchronizedDocumentGroup = Factory.CreateGroupSynchronizer().GetSynchronizedDocumentGroup(_documentGroup, _projectManager);

        _documentGroup = synchronizedDocumentGroup;

        _documentGroup.Name = _projectDefinition.Name;
        _documentGroup.Description = _projectManager.GetProjectDescription();

        // Identity, category, lock and modification data come from the definition, and the version
        // from _nextVersion.
        _documentGroup.Identity.Id = _projectDefinition.Identity.Id;
        _documentGroup.Identity.Version = _nextVersion;
        _documentGroup.Category.Id = _projectDefinition.Info.Category.Id;
        _documentGroup.LockedBy = _projectDefinition.Info.LockedBy;
        _documentGroup.LockedByModule = _projectDefinition.Info.LockedByModule;
        _documentGroup.LastModifiedDate = _projectDefinition.Info.LastModifiedProjectFile;
        _documentGroup.LastModifiedUser = _projectDefinition.Info.LastModifiedUser;

        _documentGroup.Status = _projectDefinition.Info.Status;
        // The shared flag follows the project type.
        _documentGroup.IsShared = _projectDefinition.Info.ProjectType == ProjectType.Shared;

        // Set new version information to documentTypes
        _documentGroup.RootDocumentType.Version = _nextVersion;
        // Runs after Status is set above, since UpdateVersionAndStatus copies
        // _documentGroup.Status into each type.
        _documentGroup.DocumentTypes.ForEach(UpdateVersionAndStatus);
    }

    private void SynchronizeProjectToClassificationGroup()
    {
        // Copies metadata from the project definition and manager. References are handled
        // separately by UpdateDocumentGroupReferencesInClassificationGroup.
        _classificationGroup.Description = _projectManager.GetProjectDescription();
        _classificationGroup.Name = _projectDefinition.Name;
        _classificationGroup.Identity.Id = _projectDefinition.Identity.Id;
        _classificationGroup.Identity.Version = _nextVersion;
        _classificationGroup.Category.Id = _projectDefinition.Info.Category.Id;
        _classificationGroup.LockedBy = _projectDefinition.Info.LockedBy;
        _classificationGroup.LockedByModule = _projectDefinition.Info.LockedByModule;
        _classificationGroup.LastModifiedDate = _projectDefinition.Info.LastModifiedProjectFile;
        _classificationGroup.LastModifiedUser = _projectDefinition.Info.LastModifiedUser;

        _classificationGroup.Status = _projectDefinition.Info.Status;
        _classificationGroup.IsShared = _projectDefinition.Info.ProjectType == ProjectType.Shared;
    }

    private void UpdateVersionAndStatus(DocumentType documentType)
    {
        // Each document type gets the new version and the group's status.
        documentType.Identity.Version = _nextVersion;
        documentType.Status = _documentGroup.Status;

        if (documentType.ParentDocumentType != null)
        {
            // The parent reference gets the new version too, so parent links point inside the same
            // saved version.
            documentType.ParentDocumentType.Version = _nextVersion;
        }
    }

    private DocumentTypeCollection GetClassificationGroupDocumentTypeStructure()
    {
        // The new root has a fresh GUID and an empty name, so every call produces a different root
        // id.
        var rootDocumentType = new DocumentType
        {
            Identity = new DocumentTypeIdentity { Id = BinaryConverter.GenerateGuid(), Name = string.Empty }
        };
        var documentTypes = new DocumentTypeCollection {rootDocumentType};
        // For example, group A has root R, T1 under R and T2 under T1. The result is [newRoot, T1
        // under newRoot, T2 under T1].
        foreach (var group in _latestReferencedDocumentGroups)
        {
            foreach (var documentType in group.DocumentTypes)
            {
                // We do not want to include referenced groups root docType to our classification group
                if (Compare.GuidsAreEqual(documentType.Identity.Id, group.RootDocumentType.Id))
                {
                    continue;
                }
                // Set document types that were previously directly below the documentgroup root doctype to point
                // to the classification group root doctype instead
                if (Compare.GuidsAreEqual(documentType.ParentDocumentType.Id, group.RootDocumentType.Id))
                {
                    // These document type objects belong to the referenced groups and are changed
                    // in place, both in their parent and in their field groups.
                    documentType.ParentDocumentType = rootDocumentType.Identity;
                }
                documentType.FieldGroups.Clear();
                documentTypes.Add(documentType);
            }
        }

        return documentTypes;
    }

    private void ThrowIfAnyDocumentGroupIsReferencedByClassificationGroup(DocumentGroupIdentity documentGroupIdentity, bool exactVersion = false)
    {
        // Any related classification group at all blocks the delete. exactVersion decides how far
        // the lookup reaches.
        var related = _transconfRepositoryClient.RelatedClassificationGroups(documentGroupIdentity, exactVersion);
        if (related.Count > 0)
        {
            throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.DocumentGroupDeleteUnableInUse, null);
        }
    }

    private void ThrowSpecialExceptionIfDocumentTypeNameIsDuplicate(InvalidObjectException invalidObjectException)
    {
        // Returns without throwing when the code does not match, so the caller can go on to the
        // next mapping.
        if (invalidObjectException != null && invalidObjectException.ValidatorErrorCode == ValidatorError.DocumentTypeNameDuplicate)
        {
            var exception = ExceptionHandlerWrapper.CreateUserException(ErrorCode.DuplicateDocumentTypeName, invalidObjectException);
            // CustomData is copied onto the user exception.
            exception.CustomData = invalidObjectException.CustomData;
            throw exception;
        }
    }

    private void ThrowSpecialExceptionIfClassificationGroupIsShared(InvalidObjectException invalidObjectException)
    {
        // Same pattern as the duplicate-name mapping, for a classification group that references a
        // shared document group.
        if (invalidObjectException != null && invalidObjectException.ValidatorErrorCode == ValidatorError.ClassificationGroupReferencesSharedDocumentGroup)
        {
            var exception = ExceptionHandlerWrapper.CreateUserException(ErrorCode.SharedDocumentGroupHasClassificationGroups, invalidObjectException);
            exception.CustomData = invalidObjectException.CustomData;
            throw exception;
        }
    }

    /// <summary>
    /// Makes a shared document group's classification group mirror it. The classification group
    /// takes the document group's id and _nextVersion, so both are saved under one identity.
    /// </summary>
    private void SynchronizeSharedDocumentGroupToClassificationGroup()
    {
        // Synchronize basic properties from document group
        _classificationGroup.Name = _documentGroup.Name;
        _classificationGroup.Identity.Id = _documentGroup.Identity.Id;
        _classificationGroup.Identity.Version = _nextVersion;
        _classificationGroup.Status = _documentGroup.Status;
        _classificationGroup.Description = _documentGroup.Description;
        _classificationGroup.IsShared = _documentGroup.IsShared;
        _classificationGroup.Category = _documentGroup.Category;
        _classificationGroup.LockedBy = _documentGroup.LockedBy;
        _classificationGroup.LockedByModule = _documentGroup.LockedByModule;
        _classificationGroup.LastModifiedUser = _documentGroup.LastModifiedUser;
        _classificationGroup.LastModifiedDate = _documentGroup.LastModifiedDate;

        // Bind document group to classification group
        _classificationGroup.DocumentGroups = new DocumentGroupIdentityCollection {_documentGroup.Identity};
        // References are narrowed to this document group alone, for the classification validator
        // and for any structure transfer.
        _latestReferencedDocumentGroups = new DocumentGroupCollection {_documentGroup};
    }
}
