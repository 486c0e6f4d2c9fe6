using System;
using System.Collections.Generic;

using DL = Galtarix.CEBPM.DataLayer.Api;
using DSSync = Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization;
using Galtarix.CEBPM.DataLayer.Caching;
using System.IO;
using Ker = Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Caching.DataLayer;
using Galtarix.CEBPM.ThinClient.DocumentServices.Reporting;
using Galtarix.Reporting.Integration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using System.Linq;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Manager
{
    /// <summary>
    /// This class encapsulates the functionalities aimed at enabling synchronization of documents and folders
    /// between the server and client.
    /// </summary>
    class SynchronizationManager
    {
        /// <summary>
        /// Text-extension key under which a serialized TransferStatus is kept on a document or
        /// folder. Its presence marks an item that was already exported.
        /// </summary>
        private const string TRANSFER_STATUS_KEY = "TRANSFR_STATUS";

        private readonly IDataLayerCache _cache;
        private readonly DL.IRepository _repository;
        private readonly SessionDataManager _sessionDataManager;

        /// <summary>
        /// Cache, repository and session manager are taken from the same DocumentServices, so every
        /// call here sees that instance's cache.
        /// </summary>
        internal SynchronizationManager(DocumentServices ds)
        {
            _cache = ds.DocumentManager.Cache;
            _repository = ds.Repository;
            _sessionDataManager = ds.SessionDataManager;
        }

        /// <summary>
        /// This method allows to export a Document from the repository.
        /// </summary>
        /// <param name="sessionData">The sessionData.</param>
        /// <param name="documentId">The documentId which represents the document from the repository that will be exported.</param>
        public DSSync.TransformationInformation ExportDocument(SessionData sessionData, String documentId)
        {
            // The cached copy is preferred so that a second export reuses the already locked
            // document instead of locking it again.
            DL.IDocument dlDoc = _cache.GetDocument(documentId);
            if (dlDoc == null)
            {
                dlDoc = _repository.GetDocumentById(documentId, DL.DocumentLockType.SharedNoNeighbors, _sessionDataManager.GetLockId(sessionData.CommonInfo));
            }
            else
            {
                // A locked cached document without a transfer status is being held by another
                // operation, so exporting it would collide with that lock.
                if (dlDoc.Locked && dlDoc.GetTextExtension(TRANSFER_STATUS_KEY) == null)
                {
                    throw new Ker.DocumentServicesException(Ker.DSErrorCode.DistributeLockCollisionExport);
                }
            }

            DSSync.TransferStatus transferStatus;
            // An existing transfer status is reused so its batch id and mappings survive a
            // repeated export.
            if (dlDoc.GetTextExtension(TRANSFER_STATUS_KEY) != null)
            {
                transferStatus = Ker.Common.SerializationHelper.DeSerializeDataContractObject<DSSync.TransferStatus>(dlDoc.GetTextExtension(TRANSFER_STATUS_KEY));
            }
            else
            {
                transferStatus = new DSSync.TransferStatus() { BinaryMappings = new Dictionary<string, string>(), BatchId = "" };
            }

            // Must happen before Export so later calls such as UpdateDocumentTransferStatus find
            // this exact instance in the cache.
            _cache.PutDocument(dlDoc); // Store document in the cache to ensure that it won't be re-read from the server.

            DL.DocumentInformation dlDocInfo = _repository.Export(dlDoc);
            //Document json contains Binary Ids and not the binary data. Binary data is returned separately.
            //So don't send binary mappings for doc if it was marked to be shared only.
            if (dlDoc.GetTextExtension(TRANSFER_STATUS_KEY) == null)
            {
                // Binary mappings are filled only on the first export. A document already carrying
                // a transfer status keeps its stored mappings.
                transferStatus.BinaryMappings = dlDocInfo.BinaryMappings;
            }

            DSSync.TransformationInformation toolsDocInfo = new DSSync.TransformationInformation() { Data = dlDocInfo.Data, TransferStatus = transferStatus };
            return toolsDocInfo;
        }

        /// <summary>
        /// Exports the folder.
        /// </summary>
        /// <param name="sessionData">The session data.</param>
        /// <param name="folderId">The folder id.</param>
        public DSSync.TransformationInformation ExportFolder(SessionData sessionData, String folderId)
        {
            // Same flow as ExportDocument, but the repository lock covers all documents of the
            // folder.
            DL.IFolder dlFolder = _cache.GetBaseFolder(folderId);
            if (dlFolder == null)
            {
                dlFolder = _repository.GetFolderById(folderId, DL.FolderLockType.SharedLockingAllDocuments, _sessionDataManager.GetLockId(sessionData.CommonInfo));
            }
            else
            {
                // A locked cached folder with no transfer status belongs to another operation, so
                // export is refused.
                if (dlFolder.Locked && dlFolder.GetTextExtension(TRANSFER_STATUS_KEY) == null)
                {
                    throw new Ker.DocumentServicesException(Ker.DSErrorCode.DistributeLockCollisionExportFolder);
                }
            }

            DSSync.TransferStatus transferStatus;
            if (dlFolder.GetTextExtension(TRANSFER_STATUS_KEY) != null)
            {
                transferStatus = Ker.Common.SerializationHelper.DeSerializeDataContractObject<DSSync.TransferStatus>(dlFolder.GetTextExtension(TRANSFER_STATUS_KEY));
            }
            else
            {
                transferStatus = new DSSync.TransferStatus() { BinaryMappings = new Dictionary<string, string>(), BatchId = "" };
            }

            // The folder is cached before Export so UpdateFolderTransferStatus can find it
            // afterwards.
            _cache.PutBaseFolder(dlFolder, true);

            // Only a folder whose RootFolder is null is exported, and it is treated as a root
            // folder itself. Any nested folder ends in the exception below.
            if (dlFolder.RootFolder == null)
            {
                DL.FolderInformation dlFolderInfo = _repository.Export(dlFolder as DL.IRootFolder);
                if (dlFolder.GetTextExtension(TRANSFER_STATUS_KEY) == null)
                {
                    transferStatus.BinaryMappings = dlFolderInfo.BinaryMappings;
                }
                DSSync.TransformationInformation toolsFolderInfo = new DSSync.TransformationInformation() { Data = dlFolderInfo.Data, TransferStatus = transferStatus };
                return toolsFolderInfo;
            }
            else
            {
                throw new Exception("Root Folder was not specified.");
            }
        }

        /// <summary>
        /// Gets the binary.
        /// </summary>
        /// <param name="sessionData">The session data.</param>
        /// <param name="binaryId">The binary id.</param>
        public DSSync.BinaryData GetBinary(SessionData sessionData, string binaryId)
        {
            // Download returns the whole binary in memory, so large images are fully buffered
            // here.
            DL.IBinaryData dlBinary = _repository.BinaryStorage.Find(binaryId);
            var toolsBinaryData = new DSSync.BinaryData
            {
                Data = dlBinary.Download(),
                MimeType = dlBinary.MimeType
            };
            return toolsBinaryData;
        }

        /// <summary>
        /// Updates the document transfer status.
        /// </summary>
        /// <param name="sessionData">The session data.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="transferStatus">The transfer status.</param>
        /// <exception cref="Ker.DocumentServicesException">Export Document was not called!</exception>
        public void UpdateDocumentTransferStatus(SessionData sessionData, String documentId, DSSync.TransferStatus transferStatus)
        {
            // Only a cached document can be updated, which means ExportDocument must have run
            // first in this service.
            DL.IDocument doc = _cache.GetDocument(documentId);
            if (doc != null)
            {
                doc.SetTextExtension(TRANSFER_STATUS_KEY, Ker.Common.SerializationHelper.SerializeDataContractObject<DSSync.TransferStatus>(transferStatus));
                // The commit releases the lock taken during export. The document is cached again
                // so later exports see the stored status.
                doc.Commit(DL.CommitBehavior.ReleaseLock);
                _cache.PutDocument(doc);
            }
            else
            {
                throw new Ker.DocumentServicesException(Ker.DSErrorCode.DocumentNotExported, "Export Document was not called!");
            }
        }

        /// <summary>
        /// Updates the folder transfer status.
        /// </summary>
        /// <param name="sessionData">The session data.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="transferStatus">The transfer status.</param>
        /// <exception cref="Ker.DocumentServicesException">Export Folder was not called!</exception>
        public void UpdateFolderTransferStatus(SessionData sessionData, String folderId, DSSync.TransferStatus transferStatus)
        {
            // Mirrors UpdateDocumentTransferStatus. ExportFolder must have cached the folder
            // first.
            DL.IFolder folder = _cache.GetBaseFolder(folderId);
            if (folder != null)
            {
                folder.SetTextExtension(TRANSFER_STATUS_KEY, Ker.Common.SerializationHelper.SerializeDataContractObject<DSSync.TransferStatus>(transferStatus));
                folder.Commit(DL.CommitBehavior.ReleaseLock);
                _cache.PutBaseFolder(folder);
            }
            else
            {
                throw new Ker.DocumentServicesException(Ker.DSErrorCode.FolderNotExported, "Export Folder was not called!");
            }
        }

        /// <summary>
        /// Imports the binary.
        /// </summary>
        /// <param name="sessionData">The session data.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="mimeType">Type of the MIME.</param>
        public DSSync.ImportBinaryInfo ImportBinary(SessionData sessionData, Stream stream, string mimeType)
        {
            // Every binary gets a new repository id. The client uses it in the binary mappings
            // passed to a later import.
            DL.IBinaryData binaryData = ImageManager.StoreImageToRepository(_repository, stream, mimeType, false);
            var importBinaryInfo = new DSSync.ImportBinaryInfo() { BinaryId = binaryData.Id, BatchId = sessionData.BatchId };
            return importBinaryInfo;
        }

        /// <summary>
        /// Imports the document.
        /// </summary>
        /// <param name="sessionData">The session data.</param>
        /// <param name="docInfo">The document information.</param>
        public string ImportDocument(SessionData sessionData, DSSync.TransformationInformation docInfo)
        {
            //Create the rootfolder into which the document will be imported.
            DL.IRootFolder rootFolder = _repository.CreateRootFolder(_sessionDataManager.GetLockId(sessionData.CommonInfo));
            // The mappings connect the binary ids in the data to the ids returned by ImportBinary.
            DL.DocumentInformation dlDocInfo = new DL.DocumentInformation(docInfo.TransferStatus.BinaryMappings, docInfo.Data);
            DL.IDocument doc = _repository.Import(dlDocInfo, rootFolder);
            // The root folder is committed before reporting, so the report refers to stored items.
            rootFolder.Commit();

            ReportImport(sessionData, doc);

            return doc.Id;
        }

        /// <summary>
        /// Imports the folder.
        /// </summary>
        /// <param name="sessionData">The session data.</param>
        /// <param name="folderInfo">The folder information.</param>
        public String ImportFolder(SessionData sessionData, DSSync.TransformationInformation folderInfo)
        {
            DL.FolderInformation dlFolderInfo = new DL.FolderInformation(folderInfo.TransferStatus.BinaryMappings, folderInfo.Data);
            // The repository import creates the root folder from the data, so no folder is created
            // here beforehand.
            DL.IRootFolder rootFolder = _repository.Import(dlFolderInfo, _sessionDataManager.GetLockId(sessionData.CommonInfo));
            rootFolder.Commit();

            ReportImport(sessionData, rootFolder);

            return rootFolder.Id;
        }

        #region reporting

        /// <summary>
        /// Records the document and its page ids as moved out, then closes the batch session as
        /// released.
        /// </summary>
        internal static void ReportExport(IGaltarixReporting reporting, Ker.Session.SessionData sessionData, DL.IDocument dlDoc)
        {
            reporting.ReportMoveDocumentOut(dlDoc.Id, dlDoc.Pages.Select(page => page.Id).ToList());
            reporting.CloseBatchSession(sessionData, BatchState.Released, new[] { dlDoc });
        }

        internal static void ReportExport(IGaltarixReporting reporting, Ker.Session.SessionData sessionData, IEnumerable<DL.IDocument> documents)
        {
            reporting.ReportMoveFolderOut(documents);
            reporting.CloseBatchSession(sessionData, BatchState.Released, documents);
        }

        private static void ReportImport(SessionData sessionData, DL.IDocument dlDoc)
        {
            // Each import opens its own batch session and closes it at once as released.
            GaltarixReporting reporting = GaltarixReporting.OpenBatchSession(sessionData, dlDoc.RootFolder);
            reporting.ReportMoveDocumentIn(dlDoc.Id, dlDoc.Pages.Select(page => page.Id));

            reporting.CloseBatchSession(sessionData, BatchState.Released, new[] { dlDoc });
        }

        private static void ReportImport(SessionData sessionData, DL.IFolder folder)
        {
            List<DL.IDocument> documents = new List<DL.IDocument>();

            // Gathers all documents under the folder so each one is reported as moved in.
            Utils.GetFolderDocuments(folder, documents, false);
            GaltarixReporting reporting = GaltarixReporting.OpenBatchSession(sessionData, folder);
            reporting.ReportMoveFolderIn(documents);

            reporting.CloseBatchSession(sessionData, BatchState.Released, documents);
        }

        #endregion
    }
}
