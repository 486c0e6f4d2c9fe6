/*
 * Detects which projects in an import conflict with the database and records each conflict as a
 * CaptureImportResult in a list the caller supplies, which is appended to and never replaced.
 * GetProjectsWithoutCollisions runs two passes: projects whose name already exists in their
 * category are removed first, and only the rest are checked for an existing identity. As a result,
 * one call gives a project at most one of these two results. Classification projects are also
 * checked for document groups that are neither in the export nor in storage. Project types other
 * than classification and extraction are handled as shared objects.
 */
using System.Collections.Generic;
using System.Linq;

using static Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics.Logger;

using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Common.ErrorHandling;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.ImportExport
{
    internal class ProjectImportConflicts
    {
        #region Fields

        /// <summary>
        /// Owned by the caller; every check adds to it, and nothing here clears it.
        /// </summary>
        private readonly List<CaptureImportResult> _captureImportResults;
        private static readonly Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics.Logger Log = Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics.Logger.GetTransConfLogger();

        #endregion


        #region Constructors
        public ProjectImportConflicts(List<CaptureImportResult> captureImportResults)
        {
            _captureImportResults = captureImportResults;
        }

        #endregion


        #region Methods

        /// <summary>
        /// The list free of name collisions is materialized so the identity check runs against the
        /// database once per project; the returned sequence is lazy and filters out identity
        /// collisions only when it is enumerated.
        /// </summary>
        public IEnumerable<ProjectInfo> GetProjectsWithoutCollisions(List<ProjectInfo> projectInfos)
        {
            var projectInfosWithNameCollisions = GetProjectsWithNameCollisions(projectInfos);
            var projectInfosWithoutNameCollisions = GetProjectsWithoutConflicts(projectInfos, projectInfosWithNameCollisions).ToList();
            var projectInfosWithIdentityCollisions = GetProjectsWithIdentityCollisions(projectInfosWithoutNameCollisions);
            return GetProjectsWithoutConflicts( projectInfosWithoutNameCollisions, projectInfosWithIdentityCollisions );
        }

        public List<ProjectInfo> GetProjectsWithNameCollisions(IEnumerable<ProjectInfo> projectInfos)
        {
            // ToList runs the database name check once per project before any results are
            // recorded; both the message and ObjectType use the capture object type mapped from
            // the project type.
            var projectsWithNameCollisions = projectInfos.Where(CheckForNameCollision).ToList();
            _captureImportResults.AddRange(projectsWithNameCollisions.Select(
                                                        x => new CaptureImportResult
                                                        {
                                                            Id = x.Identity.Id,
                                                            Version = x.Identity.Version,
                                                            Name = x.Name,
                                                            ObjectType = ConvertToCaptureObjectType(x.ProjectType),
                                                            ResultType = ImportResultType.ProjectNameCollision,
                                                            Message = $@"The project of type { ConvertToCaptureObjectType( x.ProjectType) } already exists with that name in that category."
                                                        } ) );
            return projectsWithNameCollisions;
        }

        public List<ProjectInfo> GetProjectsWithIdentityCollisions(IEnumerable<ProjectInfo> projectInfos)
        {
            // Each project's ID and version are looked up in the database, and every match is
            // reported as ExistsInDatabase.
            var projectsWithIdentityCollisions =projectInfos.Where(CheckForIdentityCollision).ToList();
            _captureImportResults.AddRange(projectsWithIdentityCollisions.Select(
                                                        x => new CaptureImportResult
                                                        {
                                                            Id = x.Identity.Id,
                                                            Version = x.Identity.Version,
                                                            Name = x.Name,
                                                            ObjectType = ConvertToCaptureObjectType(x.ProjectType),
                                                            ResultType = ImportResultType.ExistsInDatabase,
                                                            Message = $@"The project of type { ConvertToCaptureObjectType( x.ProjectType) } already exists with this ID and version."
                                                        } ) );
            return projectsWithIdentityCollisions;
        }

        /// <summary>
        /// Checks every classification project in the export. Every group is checked even after
        /// one fails, so all missing document groups are reported.
        /// </summary>
        public bool AreClassificationGroupDependenciesSatisfied(CaptureDataExport captureDataExport)
        {
            bool canImport = true;
            foreach (var captureProject in captureDataExport.CaptureProjects.Where(x => x.ProjectInfo.ProjectType == ProjectType.Classification))
            {
                // The project identity is converted to a classification group identity and matched
                // against the exported groups by identity comparison.
                var classificationGroup = GetCorrespondingClassificationGroup(captureDataExport.ClassificationGroups, captureProject.ProjectInfo.Identity);
                canImport = CanImportClassificationGroup(captureDataExport.DocumentGroups, classificationGroup) && canImport;
            }
            return canImport;
        }

        private ClassificationGroup GetCorrespondingClassificationGroup(IEnumerable<ClassificationGroup> classificationGroups, ProjectIdentity projectIdentity)
        {
            var classificationGroupIdentity = Converter.GetClassificationGroupIdentity(projectIdentity);
            return classificationGroups.FirstOrDefault(x => Compare.IdentitiesAreEqual(x.Identity, classificationGroupIdentity));
        }

        private bool CanImportClassificationGroup(DocumentGroupCollection documentGroups, ClassificationGroup classificationGroup)
        {
            bool canImporClassificationGroup = true;

            foreach (var documentGroupIdentity in classificationGroup.DocumentGroups)
            {
                // A document group counts as available when the export itself contains it; only
                // otherwise is the storage service asked whether that ID and version exist,
                // because && short-circuits.
                if (!documentGroups.Any(@group => Compare.IdentitiesAreEqual(documentGroupIdentity, @group.Identity)) &&
                    !Storage.StorageServiceFactory.GetService<Storage.Interfaces.ICaptureObjectStatus>().Exists(documentGroupIdentity.Id, documentGroupIdentity.Version))
                {
                    // The loop continues after a miss, so each missing document group is logged
                    // and recorded as its own result against the classification group.
                    canImporClassificationGroup = false;
                    var errorMessage = string.Format( 
                        ErrorStrings.GetErrorString( ErrorCode.ImportClassificationCouldNotFindDocumentGroup,
                        classificationGroup.Identity.Name,
                        documentGroupIdentity.Name,
                        documentGroupIdentity.Version ) );
                    Log.LogWarning(errorMessage);
                    _captureImportResults.Add(new CaptureImportResult
                    {
                        Id = classificationGroup.Identity.Id,
                        Version = classificationGroup.Identity.Version,
                        Name = classificationGroup.Identity.Name,
                        ObjectType = CaptureObjectType.ClassificationGroup,
                        ResultType = ImportResultType.ProjectNameCollision,
                        Message = errorMessage
                    });
                }

            }

            return canImporClassificationGroup;
        }

        public IEnumerable<ProjectInfo> GetProjectsWithoutConflicts( IEnumerable<ProjectInfo> projectInfos, List<ProjectInfo> nameCollisions )
        {
            // Filters lazily with List.Contains, which uses ProjectInfo's equality; the collision
            // list is read when the result is enumerated, not when this method is called.
            return projectInfos.Where( x => !nameCollisions.Contains( x ) );
        }

        private bool CheckForIdentityCollision(ProjectInfo projectInfo)
        {
            return DatabaseCollisionChecks.ProjectExistsInDatabase(projectInfo.Identity);
        }

        private bool CheckForNameCollision(ProjectInfo projectInfo)
        {
            // Each project type has its own name check within the category; classification and
            // extraction identities are converted to group identities first, and any other type is
            // checked as a shared project.
            switch (projectInfo.ProjectType)
            {
                case ProjectType.Classification:
                    return DatabaseCollisionChecks.ClassificationProjectNameExists(Converter.GetClassificationGroupIdentity(projectInfo.Identity), projectInfo.Category);
                case ProjectType.Extraction:
                    return DatabaseCollisionChecks.ExtractionProjectNameExists(Converter.GetDocumentGroupIdentity(projectInfo.Identity), projectInfo.Category);
                default:
                    return DatabaseCollisionChecks.SharedProjectNameExists(projectInfo.Identity, projectInfo.Category);
            }
        }

        private CaptureObjectType ConvertToCaptureObjectType(ProjectType projectType)
        {
            switch (projectType)
            {
                case ProjectType.Classification:
                    return CaptureObjectType.ClassificationGroup;
                case ProjectType.Extraction:
                    return CaptureObjectType.DocumentGroup;
                default:
                    return CaptureObjectType.Shared;
            }
        }
        #endregion
    }
}
