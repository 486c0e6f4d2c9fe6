/*
 * Keeps the review, verification and validity flags of folders, documents and their fields, and
 * also covers lock queries, force-unlock, synchronization, licensing and maintenance. Each state
 * update follows the same steps. It loads the folder or document through DataLayerManager, changes
 * flags on the loaded objects, saves them with SaveSession, and calls Cleanup in a finally block
 * so the loaded objects are released whether or not the save throws. Failed field lookups whose
 * messages say "not found" or "no matching element" become DocumentServicesException with
 * InvalidFieldId. The CommonInfo overloads build a fresh InternalSessionData and forward to the
 * SessionData overloads, which in turn forward to SynchronizationManager or the other managers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Transactions;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Extensions.Logical;
using Galtarix.CEBPM.ThinClient.DocumentServices.Caching;
using Galtarix.CEBPM.ThinClient.DocumentServices.Caching.DataLayer;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Licensing;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization;
using BinaryData = Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization.BinaryData;
using ThreadState = System.Threading.ThreadState;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Implements IDocumentServices interface. 
    /// - document services is just a wrapper over data layeer.
    /// - it puts data from the table to a structure that is returned to the client.
    /// </summary>
    partial class DocumentServices : IDocumentServices, IDocumentValidationServices, IDocumentEditingServices, IDocumentServicesCommon, IDocumentServicesMaintenance, IDisposable
    {
        #region Helper Methods

        /// <summary>
        /// Loads the folder without its documents, using the lock type DataLayerManager picks for
        /// folder-only updates in this batch. It applies the review flag and error text with
        /// SetFolderState, then saves the folder as an atomic folder update when the batch is
        /// running an atomic operation.
        /// </summary>
        private void UpdateFolderState(InternalSessionData sessionData, string folderId, ActivityType activity, bool flag, string errorDescription = null)
        {
			// The log text is only built when information logging is on; otherwise methodLogger
			// stays null and is still handed to LogEnd.
			var methodLogger = Logger.IsInformation() ? 
				Logger.LogInfoBegin("DocumentServices.UpdateFolderState[" + sessionData.BatchId + "] : folderId = " + folderId + " : activity = " + activity + " : flag = " + flag + " : errorDesc = " + errorDescription)
				: null;

			IFolder dlBase;
			// dlBase receives the base folder when the data layer returns one; later steps fall
			// back to dlFolder when it is null.
			IFolder dlFolder = DataLayerManager.GetSessionFolder(sessionData, folderId, out dlBase, DataLayerManager.GetUpdateFolderOnlyOperationLockType(sessionData.BatchId), FolderLoadOptions.NoDocs);

			try
			{
				SetFolderState(dlFolder, activity, flag, errorDescription);
				DataLayerManager.SaveSession(sessionData, dlFolder, isAtomicFolderUpdate: IsAtomicOperation(sessionData.BatchId));
			}
			catch (Exception e)
			{
				Logger.LogError(e.Message);
				// A bare throw keeps the original exception and stack trace after logging.
				throw;
			}
			finally
			{
				// Runs on success and on failure. It releases the base folder when one was
				// returned, otherwise the loaded folder itself.
				DataLayerManager.Cleanup(sessionData.BatchId, dlBase ?? dlFolder);
				Logger.LogEnd(methodLogger);
			}
        }

        /// <summary>
        /// Only the review activity changes a flag; any other activity leaves ReviewValid as it is.
        /// A null errorDescription keeps the stored text, while an empty string overwrites it.
        /// </summary>
        private static void SetFolderState(IFolder dlFolder, ActivityType activity, bool flag, string errorDescription = null)
        {
            if (activity == ActivityType.DocumentReviewActivity)
                dlFolder.ReviewValid = flag;

            if (errorDescription != null)
                dlFolder.ErrorDescription = errorDescription;
        }
        
        /// <summary>
        /// Document counterpart of UpdateFolderState. The document is loaded together with its
        /// parent folder, which is needed both for the save and for Cleanup.
        /// </summary>
        private void SetDocumentState(InternalSessionData sessionData, string docId, ActivityType activity, bool flag, string errorDescription = null)
        {
            IFolder dlFolder;
            IDocument dlDoc = DataLayerManager.GetSessionDocument(sessionData, docId, out dlFolder, false, false);

            try
            {
                if (activity == ActivityType.DocumentReviewActivity)
                    dlDoc.ReviewValid = flag;

                if (errorDescription != null)
                    dlDoc.ErrorDescription = errorDescription;
                
                // The id is recorded before SaveSession so that the save sees this document as
                // pending commit.
                sessionData.DocIdsToBeCommitted.Add(dlDoc.Id);

                // Passes the document as an atomic document operation. The folder-level atomic
                // flag still depends on the batch.
                DataLayerManager.SaveSession(sessionData, dlFolder, dlDoc: dlDoc, isAtomicFolderUpdate: IsAtomicOperation(sessionData.BatchId), isDocumentOperationAtomicOperation: true);
            }
            catch (Exception e)
            {
                Logger.LogError(e.Message);
                throw;
            }
            finally
            {
                // Both the folder and the document are released, even when the save failed.
                DataLayerManager.Cleanup(sessionData.BatchId, dlFolder, dlDoc);
            }
        }

        /// <summary>
        /// Sets the state of one folder field. commitOnlyToMemoryCache is passed straight to
        /// SaveSession. Unlike UpdateFolderState, no atomic-update flag is passed.
        /// </summary>
        private void UpdateFolderFieldState(InternalSessionData sessionData, string folderId, FieldIdentity fieldIdentity, ActivityType activity, bool flag,  bool commitOnlyToMemoryCache = false, string errorMsg = "")
        {
            IFolder dlBase;
            IFolder dlFolder = DataLayerManager.GetSessionFolder(sessionData, folderId, out dlBase, DataLayerManager.GetUpdateFolderOnlyOperationLockType(sessionData.BatchId), FolderLoadOptions.NoDocs);

            try
            {
                SetFolderFieldState(dlFolder, dlBase, fieldIdentity, activity, flag, errorMsg);
                DataLayerManager.SaveSession(sessionData, dlFolder, commitOnlyToMemoryCache: commitOnlyToMemoryCache);
            }
            catch(SystemException ex)
            {
                // Only a SystemException whose message contains one of these phrases is treated as
                // an unknown field. Every other SystemException is logged and rethrown unchanged.
                // Because this catch comes first, the general Exception catch below only sees
                // non-system exceptions.
                if(ex.Message.Contains("not found") || ex.Message.Contains("no matching element"))
                {
                    // Example: field "Amount" with TableRow 2 and TableColumn 3 logs "Field Amount
                    // [2,3] does not exist."; with TableRow -1 the bracket part is left out.
                    Logger.LogError("Field " + fieldIdentity.FieldId + (fieldIdentity.TableRow > -1 ? " ["+fieldIdentity.TableRow+","+fieldIdentity.TableColumn+"]" : "") + " does not exist.");
                    // The original exception is not attached; the caller only receives the error
                    // code and the requested field id.
                    throw new DocumentServicesException(DSErrorCode.InvalidFieldId, fieldIdentity.FieldId);
                }

                Logger.LogError(ex.Message, ex);
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex.Message, ex);
                throw;
            }
            finally
            {
                DataLayerManager.Cleanup(sessionData.BatchId, dlBase ?? dlFolder);
            }
        }

        /// <summary>
        /// The field is found by id or by name, and its real Id is then used for every folder call,
        /// so a caller may pass a field name even though the setters work by id.
        /// </summary>
        private static void SetFolderFieldState(IFolder dlFolder, IFolder dlBase, FieldIdentity fieldIdentity, ActivityType activity, bool flag, string errorMsg = "")
        {
            string fieldId = fieldIdentity.FieldId;
            IField dlField = Field.GetDataLayerFieldByIdOrName(dlFolder.Fields, fieldId);
            fieldId = dlField.Id;

            // Verification updates the folder's verified bookkeeping and also sets the field's own
            // Verified flag. Table fields are handled here like any other field.
            if (activity == ActivityType.VerificationActivity)
            {
                if (flag)
                    dlFolder.SetFieldVerified(fieldId);
                else
                    dlFolder.SetFieldNotVerified(fieldId);

                dlField.Verified = flag;
            }
            else
            {
                // ScanActivity and ScanClient are both treated as scan activities.
                var isScanActivity = (activity == ActivityType.ScanActivity || activity == ActivityType.ScanClient);

                // A table field gets its whole table state set at once, with no per-cell handling.
                // Consistency is then re-established on the base folder when there is one,
                // otherwise on the loaded folder.
                if (dlField.FieldType == FieldType.Table)
                {
                    TableField.SetState(dlField.Table, flag, isScanActivity, errorMsg);
					if (dlBase != null)
					{
						dlBase.EnsureConsistency();
					}
					else
					{
						dlFolder.EnsureConsistency();
					}
                }
                else
                {
                    if (flag)
                    {
                        // These values are captured before SetFieldValid so they can be compared
                        // and, for scan activities, restored afterwards in case SetFieldValid
                        // changed them.
                        var preserveExtractionConfident = dlField.ExtractionConfident;
                        var valid = dlField.Valid;

                        var dirty = dlField.Dirty;

                        dlFolder.SetFieldValid(fieldId);
                        if (isScanActivity)
                            dlField.ExtractionConfident = preserveExtractionConfident;

                        // Clears Dirty only when validity did not change and the field became
                        // dirty during this call. Example: valid=true and dirty=false before, and
                        // after SetFieldValid valid=true and dirty=true, so Dirty is reset to
                        // false. If the field was invalid before, Dirty stays true.
                        if (dlField.Valid == valid && dlField.Dirty == true && dirty == false)
                            dlField.Dirty = false;
                    }
                    else
                        dlFolder.SetFieldInvalid(fieldId, errorMsg);
                }
            }
        }

        /// <summary>
        /// Document counterpart of UpdateFolderFieldState. It saves as an atomic document
        /// operation. A SystemException that does not match the not-found phrases is rethrown here
        /// without a log entry.
        /// </summary>
        private void UpdateDocumentFieldState(InternalSessionData sessionData, string docId, FieldIdentity fieldIdentity, ActivityType activity, bool flag, string errorMsg = "")
        {
            IFolder dlFolder;
            IDocument dlDoc = DataLayerManager.GetSessionDocument(sessionData, docId, out dlFolder, false, false);

            try
            {
                SetDocumentFieldState(sessionData, dlDoc, fieldIdentity, activity, flag, errorMsg);
                DataLayerManager.SaveSession(sessionData, dlFolder, dlDoc: dlDoc, isDocumentOperationAtomicOperation: true);
            }
            catch (SystemException ex)
            {
                if (ex.Message.Contains("not found") || ex.Message.Contains("no matching element"))
                {
                    Logger.LogError("Field " + fieldIdentity.FieldId + (fieldIdentity.TableRow > -1 ? " [" + fieldIdentity.TableRow + "," + fieldIdentity.TableColumn + "]" : "") + " does not exist.");
                    throw new DocumentServicesException(DSErrorCode.InvalidFieldId, fieldIdentity.FieldId);
                }

                throw;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex.Message);
                throw;
            }
            finally
            {
                DataLayerManager.Cleanup(sessionData.BatchId, dlFolder, dlDoc);
            }
        }

        /// <summary>
        /// Chooses one of three paths. Verification of a non-table field toggles its verified
        /// state. A table-cell identity sets that single cell valid or invalid. Every other case
        /// sets the whole field valid or invalid. A verification request on a table field therefore
        /// goes to the cell path or the validity path rather than to verification.
        /// </summary>
        private static void SetDocumentFieldState(InternalSessionData sessionData, IDocument dlDoc, FieldIdentity fieldIdentity, ActivityType activity, bool flag, string errorMsg = "")
        {
            var methodLogger = Logger.IsInformation() ?
                Logger.LogInfoBegin("DocumentServices.SetDocumentFieldState[" + sessionData.BatchId + "] dlDoc=" + dlDoc.Id + " : fieldId=" + fieldIdentity.FieldId + " : activityType=" + activity + " : flag=" + flag + " errorMsg=" + errorMsg)
                : null;

            string fieldId = fieldIdentity.FieldId;
            IField dlField = Field.GetDataLayerFieldByIdOrName(dlDoc.Fields, fieldId);
            fieldId = dlField.Id;

            if (activity == ActivityType.VerificationActivity && dlField.FieldType != FieldType.Table)
            {
                if (flag)
                    dlDoc.SetFieldVerified(fieldId);
                else
                    dlDoc.SetFieldNotVerified(fieldId);
            }
            else if (fieldIdentity.IsTableCell())
            {
                // Row and column come from the identity and are passed on as given.
                if (flag)
                    dlDoc.SetTableCellValid(fieldId, fieldIdentity.TableRow, fieldIdentity.TableColumn);
                else
                    dlDoc.SetTableCellInvalid(fieldId, fieldIdentity.TableRow, fieldIdentity.TableColumn, errorMsg);
            }
            else
            {
                // Only matters when flag is true, where it decides whether the extraction
                // confidence is restored.
                var isScanActivity = (activity == ActivityType.ScanActivity || activity == ActivityType.ScanClient);
                if (flag)
                {
                    // Same snapshot-and-restore rule as in SetFolderFieldState, so a no-op
                    // validation on a clean field does not leave it marked dirty.
                    var preserveExtractionConfident = dlField.ExtractionConfident;
                    var valid = dlField.Valid;

                    var dirty = dlField.Dirty;

                    dlDoc.SetFieldValid(fieldId);

                    if (isScanActivity)
                        dlField.ExtractionConfident = preserveExtractionConfident;

                    if (dlField.Valid == valid && dlField.Dirty == true && dirty == false)
                    {
                        dlField.Dirty = false;
                    }

                    // The "preserveExtractionConfident" value in this message is the scan-activity
                    // flag, not the stored confidence, which follows it as "confident".
                    if(Logger.IsDebug()) Logger.LogDebug("preserveExtractionConfident= " + isScanActivity + " : confident=" + preserveExtractionConfident + " : validBefore=" + valid + " : dirty=" + dlField.Dirty);
                }
                else
                    dlDoc.SetFieldInvalid(fieldId, errorMsg);
            }

            // Every path records the document for commit; the caller's SaveSession relies on this.
            sessionData.DocIdsToBeCommitted.Add(dlDoc.Id);
            Logger.LogEnd(methodLogger);
        }

        #endregion

        private bool IsAtomicOperation(string batchId)
        {
            return DataLayerManager.IsAtomicOperation(batchId);
        }

        /// <summary>
        /// Returns a field by exact id only; names are not accepted here, unlike the state setters.
        /// The folder path uses the given lock type. The document path reduces the lock type to a
        /// bool that is true only for NotLocked. The out folder is discarded.
        /// </summary>
        private IField GetField(InternalSessionData sessionData, string id, bool isFolder, FieldIdentity fieldIdentity, FolderLockType lockType = FolderLockType.UpdateExclusive)
        {
            IFolder dummy;
            if (isFolder)
            {
                IFolder dlFolder = DataLayerManager.GetSessionFolder(sessionData, id, out dummy, lockType, FolderLoadOptions.NoDocs);
                return Field.GetDataLayerFieldById(dlFolder.Fields, fieldIdentity.FieldId);
            }

            IDocument dlDocument = DataLayerManager.GetSessionDocument(sessionData, id, out dummy, lockType == FolderLockType.NotLocked, false);
            return Field.GetDataLayerFieldById(dlDocument.Fields, fieldIdentity.FieldId);
        }

        /// <summary>
        /// The log message is built before anything is disposed, so it shows the cache and
        /// repository session as they were. DataLayerManager is disposed before SessionDataManager.
        /// </summary>
        public void Dispose()
        {
            var methodLogger = Logger.IsDebug() ?
                Logger.LogDebugBegin("<" + InstanceId + "> DocumentServices.Dispose => cache is NULL = " + (_cache == null) + " : DL repository = " + (Repository != null ? Repository.SessionId : "NULL"))
                : null;

            DataLayerManager.Dispose();
            SessionDataManager.Dispose();
            Logger.LogEnd(methodLogger);
        }

        /// <summary>
        /// Reports the lock status of documents first and then folders, each loaded without taking
        /// a lock. An id that cannot be found adds a NotFound entry instead of failing the call.
        /// Any other error aborts the call, and the entries gathered so far are lost. A null list
        /// is skipped, so passing two nulls returns an empty list.
        /// </summary>
        public IEnumerable<LockedItem> GetItemsLockStatus(CommonInfo info, IEnumerable<string> docIds, IEnumerable<string> folderIds)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            IList<LockedItem> lockedItems = new List<LockedItem>();

            if (docIds != null)
            {
                foreach (var docId in docIds)
                {
                    try
                    {
                        var dDocument = DataLayerManager.GetDataLayerDocumentById(sessionData, docId, "", DocumentLockType.NotLocked);
                        // false marks the entry as a document. The lock time is converted to local
                        // time, and the type id, name and version come from the document's type.
                        lockedItems.Add(new LockedItem(dDocument.Id, false, LockedItem.GetStatus(dDocument.Locked))
                                        {
                                            LockedBy = dDocument.LockedBy,
                                            LockedAt = Utils.ConvertToLocalTime(dDocument.LockedAt),
                                            TypeId = dDocument.DocumentType.Id,
                                            TypeName = dDocument.DocumentType.Name,
                                            TypeVersion = dDocument.DocumentType.Version
                                        });
                    }
                    catch (RepositoryAccessException rae)
                    {
                        // Only a repository error that mentions "not found" is turned into a
                        // NotFound entry; any other repository error is rethrown.
                        if (rae.Message.Contains("not found"))
                        {
                            // The requested id is used because no document was loaded.
                            lockedItems.Add(new LockedItem(docId, false, LockedItem.LockStatus.NotFound));
                            continue;                           
                        }
                        throw;
                    }
                    catch (ArgumentException e)
                    {        
                        // An invalid value for the documentId parameter is also reported as
                        // NotFound.
                        if (e.Message.Contains("Invalid argument value") && e.ParamName.Equals("documentId"))
                        {
                            lockedItems.Add(new LockedItem(docId, false, LockedItem.LockStatus.NotFound));
                            continue;
                        }
                        throw;
                    }
                }
            }

            if (folderIds != null)
            {
                foreach (var folderId in folderIds)
                {
                    try
                    {
                        var dFolder = DataLayerManager.GetDataLayerFolderById(sessionData, folderId, "", FolderLockType.NotLocked);
                        // true marks the entry as a folder. Otherwise this is filled in the same
                        // way as a document entry.
                        lockedItems.Add(new LockedItem(dFolder.Id, true, LockedItem.GetStatus(dFolder.Locked))
                                        {
                                            LockedBy = dFolder.LockedBy,
                                            LockedAt = Utils.ConvertToLocalTime(dFolder.LockedAt),
                                            TypeId = dFolder.FolderType.Id,
                                            TypeName = dFolder.FolderType.Name,
                                            TypeVersion = dFolder.FolderType.Version
                                        });
                    }
                    catch (RepositoryAccessException rae)
                    {
                        if (rae.Message.Contains("not found"))
                        {
                            lockedItems.Add(new LockedItem(folderId, true, LockedItem.LockStatus.NotFound));
                            continue;
                        }
                        throw;
                    }
                    catch (ArgumentException e)
                    {
                        // Same rule as for documents, but the parameter name must be folderId.
                        if (e.Message.Contains("Invalid argument value") && e.ParamName.Equals("folderId"))
                        {
                            lockedItems.Add(new LockedItem(folderId, true, LockedItem.LockStatus.NotFound));
                            continue;
                        }
                        throw;
                    }
                }
            }

            return lockedItems;
        }

        /// <summary>
        /// Unlocks documents and then folders in the repository, recording each id only after its
        /// unlock succeeds. The finally block then evicts the recorded ids from the cache. Example:
        /// for docIds [A, B] where B fails, A stays unlocked and is evicted, and B's exception
        /// reaches the caller.
        /// </summary>
        public void ForceUnlockItems(CommonInfo info, IEnumerable<string> docIds, IEnumerable<string> folderIds)
        {
            var methodLogger = Logger.IsInformation() ? Logger.LogInfoBegin("DocumentServices.ForceUnlockItems[" + info.BatchId + "]" + " docIds=" + Utils.ToString(docIds) + " : folderIds=" + Utils.ToString(folderIds)) : null;

            bool errorOccured = false;
            IList<string> forceUnlockedItems = new List<string>();
			try
            {
                if (docIds != null)
                {
                    foreach (var docId in docIds)
                    {
                        Repository.ForceUnlockDocument(docId);
                        forceUnlockedItems.Add(docId);
                    }
                }
                if (folderIds != null)
                {
                    foreach (var folderId in folderIds)
                    {
                        Repository.ForceUnlockFolder(folderId);
                        forceUnlockedItems.Add(folderId);
                    }
                }
			}
			catch(Exception e)
            {
                Logger.LogError("DocumentServices.ForceUnlockItems (forceunlock) ERROR: " + e.Message, e);
                errorOccured = true;
				throw;
			}
            finally
            {
                try
                {
                    var configMngr = ConfigurationManager.GetInstance();
                    // A cache is created from the current configuration for this call only and
                    // disposed by the using block. When the factory returns null, nothing is
                    // evicted.
                    using (var cache = CacheFactory.GetCache(configMngr.CacheConfiguration))
                    {
                        if (cache != null)
                        {
                            if (Logger.IsInformation()) Logger.LogInfo("DocumentServices.ForceUnlockItems => remove from cache: " + Utils.ToString(forceUnlockedItems));
                            cache.Remove(forceUnlockedItems);
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError("DocumentServices.ForceUnlockItems (remove cache items) ERROR: " + e.Message, e);
                    // A cache error is rethrown only when unlocking succeeded. Otherwise it is
                    // just logged, so the unlock exception keeps propagating instead of being
                    // replaced by an exception thrown from finally.
                    if (!errorOccured) throw;
                }
                finally
                {
                    Logger.LogEnd(methodLogger);
                }
            }
        }

        #region Document Synchronization

        /// <summary>
        /// This method and the SessionData overloads after it pass their arguments to
        /// SynchronizationManager unchanged.
        /// </summary>
        public TransformationInformation ExportDocument(SessionData sessionData, string documentId)
        {
            return SynchronizationManager.ExportDocument(sessionData, documentId);
        }

        public TransformationInformation ExportFolder(SessionData sessionData, string folderId)
        {
            return SynchronizationManager.ExportFolder(sessionData, folderId);
        }

        public BinaryData GetBinary(SessionData sessionData, string binaryId)
        {
            return SynchronizationManager.GetBinary(sessionData, binaryId);
        }

        public void UpdateDocumentTransferStatus(SessionData sessionData, string documentId, TransferStatus transferStatus)
        {
            SynchronizationManager.UpdateDocumentTransferStatus(sessionData, documentId, transferStatus);
        }

        public void UpdateFolderTransferStatus(SessionData sessionData, string folderId, TransferStatus transferStatus)
        {
            SynchronizationManager.UpdateFolderTransferStatus(sessionData, folderId, transferStatus);
        }

        public ImportBinaryInfo ImportBinary(SessionData sessionData, Stream binaryData, string mimeType)
        {
            return SynchronizationManager.ImportBinary(sessionData, binaryData, mimeType);
        }

        public string ImportDocument(SessionData sessionData, TransformationInformation docInfo)
        {
            return SynchronizationManager.ImportDocument(sessionData, docInfo);
        }

        public string ImportFolder(SessionData sessionData, TransformationInformation folderInfo)
        {
            return SynchronizationManager.ImportFolder(sessionData, folderInfo);
        }

        /// <summary>
        /// Reads the document straight from the repository to learn its parent folder id, which
        /// becomes the session's base folder. It then deletes the document and unloads the batch
        /// with the Completed state.
        /// </summary>
        public void CleanUpTransferredDocument(SessionData sessionData, string docId)
        {
            IDocument doc = Repository.GetDocumentById(docId);
            InternalSessionData loadData = new InternalSessionData(sessionData, false) { BaseFolderId = doc.ParentFolder.Id };

            DocumentManager.DeleteDocument(loadData, docId, true);
            BatchManager.UnloadBatch(loadData, SessionState.Completed);
        }

        /// <summary>
        /// Deletes the folder with all three options set; unlike document cleanup, no batch unload
        /// follows.
        /// </summary>
        public void CleanUpTransferredFolder(SessionData sessionData, string folderId)
        {
            InternalSessionData loadData = new InternalSessionData(sessionData, false);
            FolderManager.DeleteFolder(loadData, folderId, true, true, true);
        }

        #region Wrapper methods

        /// <summary>
        /// Each CommonInfo wrapper builds a new InternalSessionData from info instead of fetching
        /// one from SessionDataManager.
        /// </summary>
        public TransformationInformation ExportDocument(CommonInfo info, string documentId)
        {
            SessionData sessionData = new InternalSessionData(info);
            return ExportDocument(sessionData, documentId);
        }

        public TransformationInformation ExportFolder(CommonInfo info, string folderId)
        {
            SessionData sessionData = new InternalSessionData(info);
            return ExportFolder(sessionData, folderId);
        }

        public BinaryData GetBinary(CommonInfo info, string binaryId)
        {
            SessionData sessionData = new InternalSessionData(info);
            return GetBinary(sessionData, binaryId);
        }

        public void UpdateDocumentTransferStatus(CommonInfo info, string documentId, TransferStatus transferStatus)
        {
            SessionData sessionData = new InternalSessionData(info);
            UpdateDocumentTransferStatus(sessionData, documentId, transferStatus);
        }

        public void UpdateFolderTransferStatus(CommonInfo info, string folderId, TransferStatus transferStatus)
        {
            SessionData sessionData = new InternalSessionData(info);
            UpdateFolderTransferStatus(sessionData, folderId, transferStatus);
        }

        public ImportBinaryInfo ImportBinary(CommonInfo info, Stream binaryData, string mimeType)
        {
            SessionData sessionData = new InternalSessionData(info);
            return ImportBinary(sessionData, binaryData, mimeType);
        }

        public string ImportDocument(CommonInfo info, TransformationInformation docInfo)
        {
            SessionData sessionData = new InternalSessionData(info);
            return ImportDocument(sessionData, docInfo);
        }

        public string ImportFolder(CommonInfo info, TransformationInformation folderInfo)
        {
            SessionData sessionData = new InternalSessionData(info);
            return ImportFolder(sessionData, folderInfo);
        }

        public void CleanUpTransferredDocument(CommonInfo info, string docId)
        {
            SessionData sessionData = new InternalSessionData(info);
            CleanUpTransferredDocument(sessionData, docId);
        }

        public void CleanUpTransferredFolder(CommonInfo info, string folderId)
        {
            SessionData sessionData = new InternalSessionData(info);
            CleanUpTransferredFolder(sessionData, folderId);
        }

        #endregion

        #endregion Document Synchronization

        #region Licensing

        /// <summary>
        /// Returns null when no licensing manager is present.
        /// </summary>
        public AvailableVolume GetAvailablePageVolume()
        {
            return LicensingManager == null ? null : LicensingManager.GetAvailablePageVolume();
        }

        #endregion Licensing

        #region Maintenance

        /// <summary>
        /// Forwards to FindDocuments with -1 as the count; how that value is treated is up to
        /// MaintenanceManager.FindDocuments.
        /// </summary>
        public IEnumerable<DocumentIdentity> GetDocumentsToDelete(DateTime fromTime)
        {
            return FindDocuments(fromTime, -1);
        }

        public IEnumerable<DocumentIdentity> FindDocuments(DateTime fromTime, int maxDocumentCount)
        {
            return MaintenanceManager.FindDocuments(fromTime, maxDocumentCount);
        }

        public void DeleteFolderDocuments(string folderId, IEnumerable<string> docIds)
        {
            MaintenanceManager.DeleteFolderDocuments(folderId, docIds);
        }
        
        #endregion Maintenance

        #region IDocumentData Methods
        
        /// <summary>
        /// Null data yields a null stream and a null mime type. Otherwise the stream from Download
        /// is returned as the data layer produces it.
        /// </summary>
        private Stream DeconstructBinaryData(IBinaryData data, out string mimeType)
        {
            if (data == null)
            {
                mimeType = null;
                return null;
            }

            mimeType = data.MimeType;
            return data.Download();
        }

        /// <summary>
        /// Stores the stream in the repository's binary storage under the given mime type.
        /// </summary>
        private IBinaryData CreateBinaryData(string mimeType, Stream data)
        {
            return DataLayerManager.Repository.BinaryStorage.Store(data, mimeType);
        }

        /// <summary>
        /// Runs pageAction on one page of a document. The page id is matched ordinally ignoring
        /// case, so "P1" and "p1" are the same page. A missing page is logged and raises
        /// UnexpectedEditError with an empty message.
        /// </summary>
        private void ModifyPage(CommonInfo info, string docId, string pageId, Action<IPage> pageAction)
        {
            InternalSessionData loadData = SessionDataManager.GetSessionData(info);

            IFolder dlBase;
            IDocument dlDocument = DataLayerManager.GetSessionDocument(loadData, docId, out dlBase, false, false);

            try
            {
                IPage page = dlDocument.Pages.FirstOrDefault(p => String.Equals(p.Id, pageId, StringComparison.OrdinalIgnoreCase));
                if (page == null)
                {
                    Logger.LogError(string.Format("Couldn't find page for doc Id = '{0}' and page id = '{1}'", docId, pageId));
                    throw new DocumentServicesException(DSErrorCode.UnexpectedEditError, "");
                }

                pageAction(page);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex.Message);
                throw;
            }
            finally
            {
                try
                {
                    // The save sits in finally, so it is attempted even when the page is missing
                    // or pageAction throws. It is an atomic folder update and not an atomic
                    // document operation.
                    DataLayerManager.SaveSession(loadData, dlBase, null, dlDocument,
                        isAtomicFolderUpdate: true,
                        isDocumentOperationAtomicOperation: false);
                }
                finally
                {
                    // Nested finally, so the document is released even when the save throws; only
                    // the document is passed to Cleanup.
                    DataLayerManager.Cleanup(loadData.BatchId, dlDoc: dlDocument);
                }
            }
        }

        #endregion IDocumentData Methods

    }
}
