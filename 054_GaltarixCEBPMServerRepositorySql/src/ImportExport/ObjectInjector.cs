/*
 * Puts imported objects into storage. Folder types and projects go through FolderTypeSaver and
 * ProjectSave, using Insert. Training sets go through the storage service for
 * ITrainingSetDatabaseAccessor. The class keeps no state and builds each saver fresh, so one
 * instance can serve a whole import.
 */
using System.IO;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Storage;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.Interfaces;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.ImportExport
{
    /// <summary>
    /// Stores imported objects as new records through the savers the repositories use.
    /// </summary>
    internal class ObjectInjector : IObjectInjector
    {
        public void InjectFolderType(FolderType folderType, bool createDefaultAccess)
        {
            // Insert only; the import classes check for an existing id and version before calling.
            new FolderTypeSaver(folderType, createDefaultAccess).Insert();
        }

        public void InjectProject(DocumentGroup documentGroup, ClassificationGroup classificationGroup, ProjectDefinition projectDefinition, Stream projectFolderZip, bool createDefaultAccess)
        {
            new ProjectSave(documentGroup, classificationGroup, projectDefinition, projectFolderZip, createDefaultAccess).Insert();
        }

        public void InjectTrainingSet(ProjectIdentity projectidentity, Stream trainingSetZip)
        {
            // The caller keeps ownership of the stream and disposes it after this returns.
            StorageServiceFactory.GetService<ITrainingSetDatabaseAccessor>().SaveTrainingSet(projectidentity, trainingSetZip);
        }
    }
}
