/*
 * Stores the folder types of a package one by one through the object injector and records one
 * result for each folder type, in the order of the collection. The existence check uses id and
 * exact version, so a new version of a folder type that is already stored gets stored. Results
 * pile up across calls to Import on the same instance until GetImportResults reads them.
 */
using System.Collections.Generic;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Storage;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.Interfaces;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.ImportExport
{
    /// <summary>
    /// Imports the folder types of a capture data package: a folder type whose version is already
    /// stored is reported and left as it is, any other is stored.
    /// </summary>
    internal class ImportFolderTypes
    {
        /// <summary>
        /// Never cleared, so a second Import call adds to the results of the first.
        /// </summary>
        private readonly List<CaptureImportResult> _importResults = new List<CaptureImportResult>();

        public void Import(FolderTypeCollection folderTypes, bool createDefaultAccess)
        {
            ICaptureObjectStatus captureObjectStatus = StorageServiceFactory.GetService<ICaptureObjectStatus>();
            IObjectInjector injector = ObjectInjectorFactory.GetObjectInjector();
            foreach (FolderType folderType in folderTypes)
            {
                CaptureImportResult result = new CaptureImportResult
                {
                    Id = folderType.Identity.Id,
                    Version = folderType.Identity.Version,
                    Name = folderType.Identity.Name,
                    ObjectType = CaptureObjectType.FolderType
                };

                // A stored match is not overwritten, and the injector is not called for it.
                if (captureObjectStatus.Exists(folderType.Identity.Id, folderType.Identity.Version))
                {
                    result.ResultType = ImportResultType.ExistsInDatabase;
                }
                else
                {
                    // createDefaultAccess is passed on unchanged for each folder type stored.
                    injector.InjectFolderType(folderType, createDefaultAccess);
                    // Info marks a folder type that was stored; ExistsInDatabase marks one that
                    // was skipped.
                    result.ResultType = ImportResultType.Info;
                }

                _importResults.Add(result);
            }
        }

        public IEnumerable<CaptureImportResult> GetImportResults()
        {
            // The list itself is returned, so results added by a later Import also show up through
            // an enumeration taken earlier.
            return _importResults;
        }
    }
}
