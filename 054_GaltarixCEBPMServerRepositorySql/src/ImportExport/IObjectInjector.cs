/*
 * Contract for writing imported objects into storage: a folder type, a project built from groups,
 * a definition and a zipped folder stream, and a project's zipped training set.
 */
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;
using System.IO;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.ImportExport
{
    internal interface IObjectInjector
    {
        void InjectFolderType(FolderType folderType, bool createDefaultAccess);
        void InjectProject(DocumentGroup documentGroup, ClassificationGroup classificationGroup, ProjectDefinition projectDefinition, Stream projectFolderZip, bool createDefaultAccess);
        void InjectTrainingSet(ProjectIdentity projectidentity, Stream trainingSetZip);
    }
}
