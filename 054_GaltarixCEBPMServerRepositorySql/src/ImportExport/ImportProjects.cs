/*
 * Checks the package with ProjectImportConflicts, which writes its findings into this instance's
 * result list, then stores each project that passed through the object injector. For each project
 * it looks up the document group and the classification group whose identities derive from the
 * project's identity. It stores the project with its folder archive, then its training set when
 * one is present, and only then adds an Info result. The createDefaultAccess flag is worked out
 * once from the package and holds for all of its projects.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Enumerations;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.ImportExport
{
    /// <summary>
    /// Imports the projects of a capture data package with their document group, classification
    /// group, project folder and training set. Nothing is imported when a classification group
    /// lacks a document group; projects whose name or identity is taken are reported and left out.
    /// </summary>
    internal class ImportProjects
    {
        private readonly List<CaptureImportResult> _importResults = new List<CaptureImportResult>();

        public void Import(CaptureDataExport captureDataExport)
        {
            // The conflict checker writes into the same list, so rejections and successful imports
            // end up side by side.
            var conflicts = new ProjectImportConflicts(_importResults);
            if (!conflicts.AreClassificationGroupDependenciesSatisfied(captureDataExport))
            {
                // Nothing is stored; any results the dependency check added stay readable.
                return;
            }

            IObjectInjector injector = ObjectInjectorFactory.GetObjectInjector();
            // True only when the package carries no Version.
            bool createDefaultAccess = captureDataExport.Version == null;
            List<ProjectInfo> projectInfos = captureDataExport.CaptureProjects.Select(x => x.ProjectInfo).ToList();
            // ToList runs the collision check once, before the first project is stored, so
            // projects stored in this loop do not count as collisions for later ones.
            foreach (ProjectInfo projectInfo in conflicts.GetProjectsWithoutCollisions(projectInfos).ToList())
            {
                // Matched by reference against the ProjectInfo taken from the same list, so this
                // finds the entry the info came from.
                CaptureProjectData projectData = captureDataExport.CaptureProjects.First(x => x.ProjectInfo == projectInfo);
                DocumentGroupIdentity documentGroupIdentity = Converter.GetDocumentGroupIdentity(projectInfo.Identity);
                ClassificationGroupIdentity classificationGroupIdentity = Converter.GetClassificationGroupIdentity(projectInfo.Identity);
                // FirstOrDefault: when no group matches, null is passed to the injector.
                DocumentGroup documentGroup = captureDataExport.DocumentGroups.FirstOrDefault(x => Compare.IdentitiesAreEqual(x.Identity, documentGroupIdentity));
                ClassificationGroup classificationGroup = captureDataExport.ClassificationGroups.FirstOrDefault(x => Compare.IdentitiesAreEqual(x.Identity, classificationGroupIdentity));
                ProjectDefinition projectDefinition = new ProjectDefinition { Info = projectInfo, ProjectFile = projectData.ProjectFile };

                // A missing folder archive becomes an empty stream, so the injector never gets a
                // null stream here.
                using (Stream projectFolderZip = new MemoryStream(projectData.ProjectZip ?? new byte[0]))
                {
                    injector.InjectProject(documentGroup, classificationGroup, projectDefinition, projectFolderZip, createDefaultAccess);
                }

                // A null or zero-length training set archive is skipped, and the project is still
                // reported as imported.
                if (projectData.TrainingSetZip != null && projectData.TrainingSetZip.Length > 0)
                {
                    using (Stream trainingSetZip = new MemoryStream(projectData.TrainingSetZip))
                    {
                        injector.InjectTrainingSet(projectInfo.Identity, trainingSetZip);
                    }
                }

                // Classification maps to ClassificationGroup, Extraction to DocumentGroup, and any
                // other type to Shared, the same mapping that ProjectDatabaseWriter uses for the
                // stored row.
                _importResults.Add(new CaptureImportResult
                {
                    Id = projectInfo.Identity.Id,
                    Version = projectInfo.Identity.Version,
                    Name = projectInfo.Identity.Name,
                    ObjectType = projectInfo.ProjectType == ProjectType.Classification ? CaptureObjectType.ClassificationGroup
                        : projectInfo.ProjectType == ProjectType.Extraction ? CaptureObjectType.DocumentGroup : CaptureObjectType.Shared,
                    ResultType = ImportResultType.Info
                });
            }
        }

        public IEnumerable<CaptureImportResult> GetImportResults()
        {
            return _importResults;
        }
    }
}
