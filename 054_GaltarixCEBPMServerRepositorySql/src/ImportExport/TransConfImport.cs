/*
 * Imports a CaptureDataExport into the repository after validating it, and returns the per-object
 * import results. Before importing, the lock owner and locking module currently stored for each
 * object are copied onto the incoming objects, so existing locks carry over. Folder types are
 * imported before projects, and their results come first in the returned collection.
 */
using System;
using System.Collections.ObjectModel;
using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Extension;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Storage;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.Interfaces;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Validation;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.ImportExport
{
    internal class TransConfImport
    {
        public Collection<CaptureImportResult> Import(CaptureDataExport captureDataExport)
        {
            // make sure the data is consistent.
            var validator = new ImportValidator();
            // Inconsistent input is rejected with an ArgumentException before any lock lookup or
            // import happens.
            if (!validator.IsCaptureDataValid(captureDataExport))
            {
                throw new ArgumentException("The CaptureDataExport has inconsistencies:" + Environment.NewLine + validator.ProblemReport, nameof(captureDataExport));
            }
            Collection<CaptureImportResult> collection = new Collection<CaptureImportResult>();
            // This writes lock values into the objects of the passed-in export itself.
            PreserveAllLocks(captureDataExport);
            collection
                .AddRange(ImportFolderTypes(captureDataExport))
                .AddRange(ImportProjects(captureDataExport));
            return collection;
        }

        private static void PreserveAllLocks(CaptureDataExport captureDataExport)
        {
            ICaptureObjectStatus captureObjectStatus = StorageServiceFactory.GetService<ICaptureObjectStatus>();
            captureDataExport.FolderTypes.ForEach(x =>
            {
                (x.LockedBy, x.LockedByModule) = captureObjectStatus.GetLockedBy(x.Identity.Id);
            });
            captureDataExport.DocumentGroups.ForEach(x =>
            {
                (x.LockedBy, x.LockedByModule) = captureObjectStatus.GetLockedBy(x.Identity.Id);
            });
            captureDataExport.ClassificationGroups.ForEach(x =>
            {
                (x.LockedBy, x.LockedByModule) = captureObjectStatus.GetLockedBy(x.Identity.Id);
            });
            // Projects keep their lock in ProjectInfo, which is looked up by the project
            // identity's Id.
            captureDataExport.CaptureProjects.ForEach(x =>
            {
                (x.ProjectInfo.LockedBy, x.ProjectInfo.LockedByModule) = captureObjectStatus.GetLockedBy(x.ProjectInfo.Identity.Id);
            });
        }

        private static System.Collections.Generic.IEnumerable<CaptureImportResult> ImportProjects(CaptureDataExport captureDataExport)
        {
            var projectImporter = new ImportProjects();
            projectImporter.Import(captureDataExport);
            return projectImporter.GetImportResults();
        }

        private static System.Collections.Generic.IEnumerable<CaptureImportResult> ImportFolderTypes(CaptureDataExport captureDataExport)
        {
            var folderTypeImporter = new ImportFolderTypes();
            // Whether the export's Version is null is passed to the folder type importer as a
            // flag.
            folderTypeImporter.Import(captureDataExport.FolderTypes, captureDataExport.Version == null);
            return folderTypeImporter.GetImportResults();
        }
    }
}
