/*
 * Carries out folder operations for a batch session on top of the data layer: reading, creating,
 * updating, deleting, moving and splitting folders, plus static helpers that read and write folder
 * properties and walk folder trees by a pre-order index. CreateFolder, UpdateFolder, DeleteFolder
 * and MoveFolder share one pattern: they mark the session transient, load the target folder and
 * the session's base folder under a write lock, change the data-layer tree, call
 * EnsureConsistency, save through DataLayerManager.SaveSession, then report the change through a
 * reporting batch session and save that. Their finally blocks clear IsTransient and pass the base
 * folder (or the target when no base was found) to DataLayerManager.Cleanup, so the loaded tree is
 * released even when an exception is rethrown. SetManagers must have run before any instance
 * method, because every collaborator is read from the properties it fills.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Web;
using Galtarix.CEBPM.DataLayer.Extensions.Logical;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.CEBPM.ThinClient.DocumentServices.Caching.DataLayer;
using Galtarix.CEBPM.ThinClient.DocumentServices.Reporting;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.Exceptions;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Manager
{
    /// <summary>
    /// Instance methods depend on the managers copied from a DocumentServices object; the static
    /// helpers work only on the folder objects passed to them.
    /// </summary>
    internal class FolderManager
    {
        internal long InstanceId { get; private set; }
        internal IRepository Repository { get; private set; }
        /// <summary>
        /// Settable from outside. When it is null, CreateFolder skips the BatchId text extension,
        /// and DeleteFolder skips the document cache removals and the base folder reset in its
        /// finally block.
        /// </summary>
        internal IDataLayerCache Cache { get; set; }
        internal DataLayerManager DataLayerManager { get; private set; }
        internal SessionDataManager SessionDataManager { get; private set; }
        internal Licensing.LicensingManager LicensingManager { get; private set; }
        internal ReportingManager ReportingManager { get; set; }

        internal FolderManager(DocumentServices ds)
        {
            SetManagers(ds);
        }

        /// <summary>
        /// SessionDataManager, Repository and Cache come from the DataLayerManager rather than from
        /// ds directly. Calling this again rebinds every property and overwrites any Cache or
        /// ReportingManager assigned separately.
        /// </summary>
        internal void SetManagers(DocumentServices ds)
        {
            InstanceId = ds.InstanceId;
            DataLayerManager = ds.DataLayerManager;
            SessionDataManager = DataLayerManager.SessionDataManager;
            Repository = DataLayerManager.Repository;
            Cache = DataLayerManager.Cache;
            LicensingManager = ds.LicensingManager;
            ReportingManager = ds.ReportingManager;
        }

        /// <summary>
        /// With lockFlag true the folder is fetched under a write lock using the session's lock id;
        /// with false it is fetched with no lock and an empty lock id. The data-layer folder is
        /// wrapped in a Folder for the session's activity type.
        /// </summary>
        internal Folder GetFolder(InternalSessionData sessionData, string folderId, bool lockFlag, bool ignoreCache = false, bool autoCommitIfNotFound = false)
        {
            // The begin message is built only when debug logging is on; otherwise ml stays null,
            // and that null is what LogEnd receives.
            Logger.MethodLogger ml = Logger.IsDebug()
                ? Logger.LogDebugBegin(new StringBuilder().Append("<").Append(InstanceId).Append("> ")
                    .Append("DocumentServices.GetFolder[").Append(sessionData.BatchId).Append("] folderId = ")
                    .Append(folderId).Append(" : lockFlag = ").Append(lockFlag).ToString(), false)
                : null;

            IFolder dlFolder = DataLayerManager.GetDataLayerFolderById(sessionData, folderId,
                lockFlag ? SessionDataManager.GetLockId(sessionData) : string.Empty, lockFlag ? FolderLockType.Write : FolderLockType.None, ignoreCache: ignoreCache, autoCommit: autoCommitIfNotFound);

            Logger.LogEnd(ml);
            return new Folder(dlFolder, sessionData.ActivityType);
        }

        /// <summary>
        /// Create an empty folder as a part of a batch being created. Typically used for NtfsImportConnector scenarios.
        /// </summary>
        /// <param name="sessionData"></param>
        /// <param name="parentFolderId"></param>
        /// <param name="insertIndex"></param>
        /// <returns></returns>
        internal BatchEditResults CreateEmptyFolder(InternalSessionData sessionData, string parentFolderId, int insertIndex = -1)
        {
            // The folder is built with an empty id, the given parent id and an empty document
            // list, and handed to CreateFolder with session caching on; the path it takes there
            // depends on how Utils.IsNew treats the empty id.
            return CreateFolder(sessionData, new Folder(string.Empty, parentFolderId, null, new List<Document>(), null), insertIndex, true);
        }

        /// <summary>
        /// Creates either a subfolder under folder.ParentId or, when ParentId is null, a new root
        /// folder, then applies the folder's fields, saves the session and returns the created
        /// folder in SourceResult. A folder whose id is not new is passed to UpdateFolder instead.
        /// DocumentServicesException is rethrown as is; any other exception is wrapped with
        /// CANNOT_CREATE_FOLDER.
        /// </summary>
        internal BatchEditResults CreateFolder(InternalSessionData sessionData, Folder folder, int insertIndex = -1, bool cacheTheSession = true, IList<string> createdDocuments = null)
        {
            string debugInfo = sessionData.DebugInfo;

            Logger.MethodLogger ml = Logger.IsInformation(debugInfo)
                ? Logger.LogInfoBegin(new StringBuilder().Append("FolderManager.CreateFolder[")
                    .Append(sessionData.BatchId).Append("] parentId = '").Append(folder.ParentId).Append("'")
                    .Append(" : insertIndex = ").Append(insertIndex)
                    .Append(" : cacheTheSession = ").Append(cacheTheSession).ToString(), true, debugInfo)
                : null;

            var sw = Stopwatch.StartNew();
            var allt_start = sw.ElapsedMilliseconds;
            // On this path insertIndex and cacheTheSession play no part; only createdDocuments is
            // forwarded.
            if (!Utils.IsNew(folder.Id))
            {
                return UpdateFolder(sessionData, folder, createdDocuments);
            }

            string lockId = SessionDataManager.GetLockId(sessionData);
            var results = new BatchEditResults();

            IFolder dlFolder = null;
            IFolder dlBase = null;
            int newFolderIndex = -1;
            try
            {
                // Reset both before the reporting session is saved and again in finally, so the
                // flag is true only while the tree is being changed.
                sessionData.IsTransient = true;

                IFolder newFolder;
                // Only null counts as "no parent" here; an empty ParentId goes down the subfolder
                // branch.
                if (folder.ParentId != null)
                {
                    // done this way to support techs who are creating subfolders with stuff in them
                    var subt_start = sw.ElapsedMilliseconds;
                    // The parent is loaded without documents under a write lock, and the session's
                    // base folder comes back through dlBase; the new subfolder is added to this
                    // in-memory tree.
                    dlFolder = DataLayerManager.GetSessionFolder(sessionData, folder.ParentId, out dlBase, FolderLockType.Write, FolderLoadOptions.NoDocs);

					// just to be able to see what's there if something goes very wrong
					if (BaseLogger.IsDebugAsError(debugInfo))
						Logger.LogError("after call to DataLayerManager.GetSessionFolder: " + dlFolder);
					if (dlBase != null && Logger.IsDebug())
                        Logger.LogDebug("dlBase = " + dlBase.Id + " is readOnly = " + dlBase.IsReadOnly);
					if (BaseLogger.IsDebugAsError(debugInfo))
						Logger.LogError("dlParentFolder = " + (dlFolder == null ? "NULL" : dlFolder.Id));
                    if (Logger.IsDebug())
                        Logger.LogDebug("dlParentFolder = " + dlFolder.Id + " is readOnly = " + dlFolder.IsReadOnly);
                    newFolder = insertIndex < 0 ? dlFolder.CreateSubfolder() : dlFolder.CreateSubfolder(insertIndex);
					if (BaseLogger.IsDebugAsError(debugInfo))
						Logger.LogError("dlParentFolder.Subfolders = " + (dlFolder.Subfolders == null ? "NULL" : dlFolder.Subfolders.Count.ToString()));
                    // Records where the new folder sits so it can be found again after saving.
                    // Example: appending to a parent that now has 3 subfolders gives index 2;
                    // insertIndex 1 gives 1.
                    newFolderIndex = (insertIndex < 0 ? (dlFolder.Subfolders.Count - 1) : insertIndex);
                    folder.ReviewValid = true; // need it later for BaseDocument
                    if (BaseLogger.IsDebugAsError(debugInfo))
                        Logger.LogError("Time (ms) to call CreateSubfolder = " + (sw.ElapsedMilliseconds - subt_start));
                    else if (Logger.IsInformation())
                        Logger.LogInfo("Time (ms) to call CreateSubfolder = " + (sw.ElapsedMilliseconds - subt_start));
                }
                else
                {
                    // In this branch ParentId is null, so the test reduces to whether the batch is
                    // atomic; atomic batches skip the check for an existing root.
                    if (!DataLayerManager.IsAtomicOperation(sessionData.BatchId) && string.IsNullOrEmpty(folder.ParentId))
                    {
                        // A base folder id other than null or the fixed marker string compared
                        // below means the session already has a root, so a second one is refused.
                        string sessionBaseFolderId = InternalSessionData.GetBaseFolderId(sessionData, true);
                        if (sessionBaseFolderId != null && !sessionBaseFolderId.Equals("Galtarix.CEBPM.ThinClient.DocumentServices.Session.SessionData_do not create"))
                        {
                            Logger.LogError("ROOT_FOLDER_ALREADY_EXISTS: Cannot create a root folder. Root folder already exists in current session.");
                            throw new DocumentServicesException(
                                DSErrorCode.ROOT_FOLDER_ALREADY_EXISTS /* 115 */, string.Empty);
                        }
                    }

                    // The folder's own TypeXml wins; the session's FolderTypeXml is the fallback,
                    // and a root cannot be created when both are null.
                    string folderTypeXml = folder.TypeXml ?? sessionData.FolderTypeXml;
                    if (folderTypeXml == null)
                    {
                        Logger.LogError("ROOT_FOLDER_REQUIRES_TYPE_XML: Root folders require the TypeXml to be set.");
                        throw new DocumentServicesException(
                            DSErrorCode.ROOT_FOLDER_REQUIRES_TYPE_XML /* 116 */, string.Empty);
                    }

                    var roott_start = sw.ElapsedMilliseconds;
                    // The root is created under the session's lock id before its type is set,
                    // which is why a failure on the next step is turned into its own error code.
                    var rootFolder = Repository.CreateRootFolder(lockId);
                    try
                    {
                        // Only the error log keeps the underlying exception; the thrown
                        // DocumentServicesException carries the code and an empty message.
                        rootFolder.SetFolderTypeFromXml(folderTypeXml);
                    }
                    catch (Exception x) // Make sure the type xml is set other wise the session will be stranded.
                    {
                        Logger.LogError("ROOT_FOLDER_CANNOT_SET_TYPE: Cannot create a root folder. An error occurred trying to set the folder type: '" + folderTypeXml + "'", x);
                        throw new DocumentServicesException(
                            DSErrorCode.ROOT_FOLDER_CANNOT_SET_TYPE /* 117 */, string.Empty);
                    }

                    // A new root is its own base, so dlBase and newFolder point to the same object
                    // from here on and Cleanup receives it.
                    dlBase = newFolder = rootFolder;
                    if (Logger.IsInformation())
                        Logger.LogInfo("Time (ms) to call CreateRootFolder = " + (sw.ElapsedMilliseconds - roott_start));
                }

                // DN7585566 - check if need to update the folder NamePattern
                DataLayerManager.UpdateFolderNamePattern(sessionData, newFolder);

                // fields
                var fieldt_start = sw.ElapsedMilliseconds;
                // UpdateDataLayerFolder fills this list with reporting actions; they run only
                // after the save, against a reporting session, and an empty list means no
                // reporting session is opened.
                List<Action<IGaltarixReporting>> delayedReportNewFields = new List<Action<IGaltarixReporting>>();
                DataLayerManager.UpdateDataLayerFolder(sessionData, newFolder, folder, delayedReportNewFields);
                if (Logger.IsInformation())
                    Logger.LogInfo("Time (ms) to call UpdateDataLayerFolder = " + (sw.ElapsedMilliseconds - fieldt_start));

                var ensuret_start = sw.ElapsedMilliseconds;
                // Consistency is checked on the whole base tree when one is known, otherwise on
                // the new folder alone.
                if (dlBase != null)
                    dlBase.EnsureConsistency();
                else
                    newFolder.EnsureConsistency();

                if (dlBase != null && Cache != null)
                {
                    // DN7226672 - 3.4 - needed for re-serialization
                    dlBase.SetTextExtension("Galtarix.CEBPM.TC.Ext.BatchId", sessionData.BatchId);
                }

                // The trailing flags match those of the cross-folder move in MoveFolder; their
                // meaning lies in SaveSession.
                DataLayerManager.SaveSession(sessionData, newFolder, null, null, null, true, false, true, false);
                if (Logger.IsInformation())
                    Logger.LogInfo("Time (ms) to call DataLayerManager.SaveSession = " + (sw.ElapsedMilliseconds - ensuret_start));

                // Get the new folder from the new base folder structure
                if (newFolder.ParentFolder != null)
                {
                    // After the save the new folder is looked up again in the base tree. In an
                    // atomic batch the base is taken to be the new folder's parent. The parent is
                    // then the base itself or found in it by id, and the new folder is read at
                    // newFolderIndex; for example, index 2 picks the third subfolder of that
                    // parent. A root folder skips all of this.
                    if (DataLayerManager.IsAtomicOperation(sessionData.BatchId))
                        dlBase = newFolder.ParentFolder;
                    dlFolder = Utils.IdEquals(newFolder.ParentFolder.Id, dlBase.Id) ? dlBase : dlBase.FindSubfolder(newFolder.ParentFolder.Id);
                    newFolder = dlFolder.Subfolders[newFolderIndex];
                }

                if (delayedReportNewFields.Count > 0)
                {
                    // A new root starts a new reporting batch session; a subfolder opens the
                    // existing session of its root.
                    IGaltarixReporting rm = newFolder.ParentFolder == null
                        ? ReportingManager.CreateReportingBatchSession(sessionData, newFolder, false)
                        : ReportingManager.OpenReportingBatchSession(sessionData, newFolder.RootFolder, null, null);
                    // IsTransient is cleared before the save so the session data stored with the
                    // reporting session is not marked transient.
                    rm.ReportDelayedOperations(delayedReportNewFields);
                    sessionData.IsTransient = false;
                    ReportingManager.SaveReportingBatchSession(sessionData, rm, cacheTheSession, newFolder);  // save the session
                }
                else if (SessionDataManager.SessionStoreOption != SessionStoreOption.NoCache)
                {
                    if (cacheTheSession)
                        SessionDataManager.PutSessionData(sessionData);
                }

                // WORKAROUND START: with newer driver updated DataLayer entities are returned after a commit
                folder = InternalUpdateCreatedFolder(newFolder, sessionData.ActivityType);
                // WORKAROUND END

                results.SourceResult.Folder = folder;
                sw.Stop();
                if (Logger.IsInformation())
                    Logger.LogInfo("Time (ms) to run DocumentServices.CreateFolder[id=" + folder.Id + "] = " + (sw.ElapsedMilliseconds - allt_start));
            }
            catch (DocumentServicesException ex)
            {
                // The diagnostic text records the cache and atomic settings, which decide how the
                // folder was loaded and saved.
                StringBuilder sb = new StringBuilder().Append(" [").Append(sessionData.BatchId).Append("] ")
                    .Append(ex.Message)
                    .Append(" : Cache is ").Append(Cache != null ? "NOT NULL" : "NULL")
                    .Append(" : IsAtomic=").Append(SessionDataManager.IsAtomicOperation(sessionData.BatchId))
                    .Append(" : SessionStoreOption=").Append(SessionDataManager.SessionStoreOption)
                    .Append(" : SerializeOption=").Append(DataLayerManager.CacheConfig.SerializeOption)
                    .Append(" : CacheStoreOption=").Append(DataLayerManager.CacheConfig.CacheStoreOption);

                Logger.LogError(System.Reflection.MethodBase.GetCurrentMethod(), " [" + sessionData.BatchId + "] " + sb, ex);
                // DocumentServicesException instances, such as the root-folder errors thrown
                // above, keep their own code for the caller.
                throw;
            }
            catch (Exception ex)
            {
                StringBuilder sb2 = new StringBuilder().Append(" [").Append(sessionData.BatchId).Append("] ")
                    .Append(ex.Message)
                    .Append(" : Cache is ").Append(Cache != null ? "NOT NULL" : "NULL")
                    .Append(" : IsAtomic=").Append(SessionDataManager.IsAtomicOperation(sessionData.BatchId))
                    .Append(" : SessionStoreOption=").Append(SessionDataManager.SessionStoreOption)
                    .Append(" : SerializeOption=").Append(DataLayerManager.CacheConfig.SerializeOption)
                    .Append(" : CacheStoreOption=").Append(DataLayerManager.CacheConfig.CacheStoreOption);

                Logger.LogError(System.Reflection.MethodBase.GetCurrentMethod(), " [" + sessionData.BatchId + "] " + sb2, ex);
                // Every other failure is wrapped in CANNOT_CREATE_FOLDER with the original as
                // inner exception.
                throw new DocumentServicesException(DSErrorCode.CANNOT_CREATE_FOLDER, "CANNOT_CREATE_FOLDER", ex);
            }
            finally
            {
                sessionData.IsTransient = false;
                // Cleanup gets the base folder when one was found; on a failure before the parent
                // or root was loaded both are null.
                DataLayerManager.Cleanup(sessionData.BatchId, dlBase ?? dlFolder);
                Logger.LogEnd(ml, debugInfo);
            }
            return results;
        }

        /// <summary>
        /// Builds an in-memory Folder with no id and no parent so CreateFolder takes its root
        /// branch, provided Utils.IsNew accepts the null id. Each property is applied as a system
        /// property when Folder.SetSystemPropertyValue recognises its id, otherwise it is added as
        /// a plain field.
        /// </summary>
        internal Folder CreateRootFolder(InternalSessionData sessionData, string folderTypeXml, IEnumerable<FieldIdentityValuePair> folderProps)
        {
            // Add any folder props to the folder
            IList<Field> folderFields = new List<Field>();

            var folder = new Folder(null, null, null, null, folderFields) { TypeXml = folderTypeXml };
            // A null folderProps means no properties; the root is then created with the type only.
            int folderPropsCount = folderProps != null ? folderProps.Count() : 0;
            for (var i = 0; i < folderPropsCount; i++)
            {
                FieldIdentityValuePair fieldIVP = folderProps.ElementAt(i);
                if (!Folder.SetSystemPropertyValue(folder, fieldIVP.FieldIdentity.FieldId, fieldIVP.Value))
                {
                    var field = new Field { Id = fieldIVP.FieldIdentity.FieldId, Value = fieldIVP.Value };
                    folder.Fields.Add(field);
                }
            }

            // Caching is forced on, and only the Folder is returned; any error from CreateFolder
            // propagates.
            return CreateFolder(sessionData, folder, -1, cacheTheSession: true).SourceResult.Folder;
        }

        /// <summary>
        /// Applies the changes in folder to the matching data-layer folder in the session tree and
        /// returns the refreshed folder in SourceResult. All failures, including
        /// DocumentServicesException, are wrapped with CannotUpdateFolderedProperties.
        /// </summary>
        internal BatchEditResults UpdateFolder(InternalSessionData sessionData, Folder folder, IList<string> createdDocuments = null)
        {
            Logger.MethodLogger ml = Logger.IsInformation()
                ? Logger.LogInfoBegin(new StringBuilder().Append("DocumentServices.UpdateFolder[")
                    .Append(sessionData.BatchId).Append("] : folderId=").Append(folder.Id).ToString(), true)
                : null;

            var results = new BatchEditResults();

            IFolder dlFolder = null;
            IFolder dlBase = null;
            try
            {
                sessionData.IsTransient = true;

                IList<string> docIds = new List<string>();
                folder.PopulateDocIds(docIds); // Add the removed docs so their pages will be unlocked, too

                // The folder is loaded under a write lock together with the listed documents, and
                // the session's base folder comes back through dlBase.
                dlFolder = DataLayerManager.GetSessionFolder(sessionData, folder.Id, out dlBase, FolderLockType.Write, docIds);

                // When the folder holds new items, the base is committed with temporary id
                // assignment before the field changes are applied.
                if (Utils.HasNew(folder))
                    dlBase.Commit(CommitBehavior.CheckAndAssignTemporaryIds);

                // were not supporting TypeXml definition here. If you need to create a base folder use CreateFolder instead

                List<Action<IGaltarixReporting>> delayedReports = new List<Action<IGaltarixReporting>>();

                // Delayed reporting actions are collected here and run only after the save,
                // against the root's reporting session.
                DataLayerManager.UpdateDataLayerFolder(sessionData, dlFolder, folder, delayedReports);
                dlBase.EnsureConsistency();

                // need to make sure we save any preexisting removed folders on the dlBase
                DataLayerManager.SaveSession(sessionData, dlFolder, null, null, null, Utils.HasNew(folder), false, false, false);

                // since the foler ids don't come back from the backend we use the order we added them to populate the doc id on the return value.
                if (createdDocuments != null && !DataLayerManager.IsAtomicOperation(sessionData.BatchId))
                    Utils.GetNewDocIds(folder, createdDocuments);

                // A folder other than the base is located again in the saved base tree through its
                // parent: the parent is the base itself when the ids match, otherwise it is found
                // in the base by id.
                if (!Utils.IdEquals(dlBase.Id, dlFolder.Id))
                {
                    var dlFolderBase = Utils.IdEquals(dlFolder.ParentFolder.Id, dlBase.Id) ? dlBase : dlBase.FindSubfolder(dlFolder.ParentFolder.Id);
                    dlFolder = dlFolderBase.FindSubfolder(dlFolder.Id);
                }

                // The root folder is used for reporting when there is one, otherwise the folder
                // itself.
                IGaltarixReporting rm = ReportingManager.OpenReportingBatchSession(sessionData, dlFolder.RootFolder ?? dlFolder, null, null);
                rm.ReportDelayedOperations(delayedReports);

                sessionData.IsTransient = false;
                ReportingManager.SaveReportingBatchSession(sessionData, rm, true, dlFolder);  // save the session
            }
            catch (Exception ex)
            {
                Logger.LogError("[DocumentServices.UpdateFolder] update dataLayer [ERROR]: " + ex.Message, ex);
                throw new DocumentServicesException(DSErrorCode.CannotUpdateFolderedProperties, "ERROR_UPDATE_FOLDER_PROPERTIES", ex);
            }
            finally
            {
                sessionData.IsTransient = false;
                DataLayerManager.Cleanup(sessionData.BatchId, dlBase ?? dlFolder);
            }

            // The conversion runs after the finally block above has passed the tree to Cleanup;
            // its errors get the same error code as the update.
            try
            {
                // WORKAROUND START: with newer driver updated DataLayer entities are returned after a commit
                folder = InternalUpdateCreatedFolder(dlFolder, sessionData.ActivityType);
                // WORKAROUND END
                results.SourceResult.Folder = folder;
            }
            catch (Exception ex)
            {
                Logger.LogError("[DocumentServices.UpdateFolder] InternalUpdateCreatedFolder [ERROR]: " + ex.Message, ex);
                throw new DocumentServicesException(DSErrorCode.CannotUpdateFolderedProperties, "ERROR_UPDATE_FOLDER_PROPERTIES", ex);
            }

            Logger.LogEnd(ml);
            return results;
        }

        /// <summary>
        /// This method recursively finds all page ids within a given folder.
        /// </summary>
        /// <param name="dlFolder">the folder to find pages in</param>
        /// <returns>all of the page ids found</returns>
        private static List<string> GetAllPageIdsInFolder(IFolder dlFolder)
        {
            List<string> pageIds = new List<string>();
            if (dlFolder != null)
            {
                foreach (IDocument doc in dlFolder.Documents)
                {
                    if (doc.Pages != null)
                    {
                        foreach (IPage page in doc.Pages)
                        {
                            pageIds.Add(page.Id);
                        }
                    }
                }

                foreach (IFolder childFolder in dlFolder.Subfolders)
                {
                    pageIds.AddRange(GetAllPageIdsInFolder(childFolder));
                }
            }

            return pageIds;
        }

        /// <summary>
        /// Removes a folder from its parent, or deletes it from the repository when it has no
        /// parent, and reports the change. For a child folder SourceResult holds the parent (unless
        /// isBaseFolder) and FolderNames lists the remaining siblings; when an ordinary root delete
        /// closes the reporting session, results are returned empty. Every failure is wrapped with
        /// CANNOT_DELETE_FOLDER.
        /// </summary>
        internal BatchEditResults DeleteFolder(InternalSessionData sessionData, string folderId, bool isBaseFolder, bool isTransferCleanUp = false, bool cacheTheSession = true)
        {
            Logger.MethodLogger ml = Logger.IsInformation()
                ? Logger.LogInfoBegin(new StringBuilder().Append("DocumentServices.DeleteFolder[")
                    .Append(sessionData.BatchId).Append("] folderId = ").Append(folderId)
                    .Append(" : isBaseFolder = ").Append(isBaseFolder).ToString(), false)
                : null;

            BatchEditResults results = new BatchEditResults();

            IFolder dlBase = null;
            IFolder dlFolder = null;
            string dlRootFolderId = null;

            // Read once before the try so the finally block can use it for orphan removal.
            bool isAtomic = SessionDataManager.IsAtomicOperation(sessionData.BatchId);
            try
            {
                sessionData.IsTransient = true;

                // A base folder is fetched directly by id under a write lock; any other folder
                // comes from the session tree, which also yields dlBase.
                dlFolder = isBaseFolder ?
                    DataLayerManager.GetDataLayerFolderById(sessionData, folderId, SessionDataManager.GetLockId(sessionData), FolderLockType.Write, true, null, false) :  // true = don't fetch docs
                    DataLayerManager.GetSessionFolder(sessionData, folderId, out dlBase, FolderLockType.Write, FolderLoadOptions.NoDocs);

                if (isBaseFolder)
                    dlBase = dlFolder;

                // Kept so orphaned hierarchy entries can be removed for this root in the finally
                // block; a root folder uses its own id.
                dlRootFolderId = dlFolder.RootFolderId ?? dlFolder.Id;
                if (dlFolder.Locked)
                {
                    if (Logger.IsDebug())
                    {
                        Logger.LogDebug("unlocking folder");
                    }
                    Repository.ForceUnlockFolder(folderId);  // hack until we figure out the folder lock issue. RTC 41190 - 3.2
                }

                // Opened before any change so the delete, or the close of the batch, can be
                // reported on it.
                IGaltarixReporting rm = ReportingManager.OpenReportingBatchSession(sessionData, dlFolder.RootFolder ?? dlFolder, null, null);

                // Unless this is a transfer cleanup, new pages anywhere under the folder are
                // dropped from the session data.
                if (!isTransferCleanUp)
                {
                    List<string> pageIdsToRemove = GetAllPageIdsInFolder(dlFolder);
                    BatchManager.RemoveNewPagesFromSessionData(SessionDataManager, sessionData, pageIdsToRemove);
                }

                // A folder with a parent is detached from that parent; a folder without one is
                // deleted as a root.
                if (dlFolder.ParentFolder != null)
                {
                    string parentFolderId = dlFolder.ParentFolderId;
                    if (Logger.IsDebug())
                    {
                        Logger.LogDebug("parentFolderId = " + parentFolderId);
                    }

                    // In an atomic batch the parent is fetched again under a write lock; otherwise
                    // the in-memory parent from the loaded tree is changed.
                    IFolder dlParent = isAtomic ?
                        DataLayerManager.GetDataLayerFolderById(sessionData, parentFolderId, SessionDataManager.GetLockId(sessionData), FolderLockType.Write, true, null, false) :
                        dlFolder.ParentFolder;
                    // Remove the folder from the parent folder
                    IList<string> docIds = new List<string>();
                    // Document ids are gathered only when a cache exists: they are removed from
                    // the session's cached documents now and from Cache after the save succeeds.
                    if (Cache != null)
                    {
                        // need the doc ids so we can remove them from the base..
                        Folder.PopulateDocIds(dlFolder, docIds);
                        foreach (string docId in docIds)
                            SessionDataManager.RemoveCachedDocument(sessionData, docId);
                    }

                    // The parent must still contain the child. This exception is thrown inside the
                    // try, so the catch wraps it as the inner exception of a plain
                    // DocumentServicesException.
                    IFolder dlOldFolder = dlParent.FindSubfolder(folderId);
                    if (dlOldFolder == null)
                        throw new DocumentServicesExceptionEx(DSErrorCode.CANNOT_DELETE_FOLDER, "CANNOT_DELETE_FOLDER")
                        {
                            UserMessage = string.Format("Folder with id '{0}' doesn't contain child folder with id '{1}'. It is possible that this child folder was concurrently deleted.", parentFolderId, folderId)
                        };
                    dlParent.Subfolders.Remove(dlOldFolder);
                    if (Logger.IsDebug())
                    {
                        Logger.LogDebug("deleted " + dlFolder.Id + " from " + dlParent.Id);
                    }
                    // The object actually changed in an atomic batch is the reloaded parent;
                    // otherwise consistency is checked on the whole base.
                    if (isAtomic)
                        dlParent.EnsureConsistency();
                    else
                        dlBase.EnsureConsistency();

                    DataLayerManager.SaveSession(sessionData, dlParent, null, null, null, true, true, true, false);
                    if (Logger.IsDebug())
                    {
                        Logger.LogDebug("after DataLayerManager.SaveSession: dlParent is readOnly = " + dlParent.IsReadOnly);
                    }

                    // Lists the siblings that remain after the delete, as id and display name
                    // pairs.
                    List<BatchEditResults.KeyValuePair> folderNames = results.FolderNames;
                    foreach (IFolder subFolder in dlParent.Subfolders)
                    {
                        folderNames.Add(new BatchEditResults.KeyValuePair(subFolder.Id, subFolder.DisplayName));
                    }

                    rm.ReportDeleteFolder(dlFolder);

                    // remove all docs from the base folder
                    if (Cache != null)
                    {
                        foreach (string docId in docIds)
                            Cache.RemoveDocument(docId, false);  // false means don't check the ref count
                    }

                    if (!isBaseFolder)
                        results.SourceResult.Folder = new Folder(dlParent);
                }
                else
                {
                    // Documents are gathered before the root is deleted, so they can still be
                    // reported afterwards.
                    List<IDocument> folderDocs = new List<IDocument>();

                    Utils.GetFolderDocuments(dlFolder, folderDocs, false);

                    Repository.DeleteRootFolder(folderId);

                    // A transfer cleanup reports an export and falls through to save the reporting
                    // session; otherwise the batch session is closed and the method returns at
                    // once, with the finally block still running.
                    if (isTransferCleanUp)
                    {
                        SynchronizationManager.ReportExport(rm, sessionData, folderDocs);
                    }
                    else
                    {
                        rm.CloseBatchSession(sessionData, Galtarix.Reporting.Integration.BatchState.ExportDelimitedFile, folderDocs);  // closes the session
                        sessionData.IsTransient = false;
                        return results;
                    }
                }

                sessionData.IsTransient = false;
                ReportingManager.SaveReportingBatchSession(sessionData, rm, false, null, null);  // save the session
            }
            catch (Exception ex)
            {
                Logger.LogError(ex.Message);
                throw new DocumentServicesException(DSErrorCode.CANNOT_DELETE_FOLDER, "CANNOT_DELETE_FOLDER", ex);
            }
            finally
            {
                // When the removed folder was the base, or its id matches the base, the cached
                // root is reset and the session forgets both base folder ids.
                if (Cache != null)
                {
                    // Reset the cached version of the root folder that has been removed
                    if (isBaseFolder || Utils.IdEquals(dlBase.Id, folderId))
                    {
                        DataLayerManager.ResetFolder(sessionData, folderId, true);
                        sessionData.BaseFolderId = sessionData.NewBaseFolderId = null;
                    }
                }

                if (SessionDataManager.SessionStoreOption != SessionStoreOption.NoCache)
                {
                    // The session data is stored again whether the delete succeeded or failed,
                    // when a store is configured and caching was requested.
                    if (cacheTheSession && sessionData != null)
                        SessionDataManager.PutSessionData(sessionData);
                }

                sessionData.IsTransient = false;
                DataLayerManager.Cleanup(sessionData.BatchId, dlBase ?? dlFolder);

                // Runs only for atomic batches on Azure and only once a folder was loaded, since
                // dlRootFolderId is set after the load.
                if (isAtomic && ConfigurationManager.IsAzure && dlRootFolderId != null)
                    DataLayerManager.RemoveHierarchyOrphans(dlRootFolderId);

                Logger.LogEnd(ml);
            }

            return results;
        }

        /// <summary>
        /// Moves a folder to insertIndex within its current parent, or under the folder toFolderId,
        /// and reports the move. Here dlDestFolder holds the folder being moved and dlFolder its
        /// current parent. FolderNames lists the resulting children of each parent touched; every
        /// failure is wrapped with CANNOT_MOVE_FOLDER.
        /// </summary>
        internal BatchEditResults MoveFolder(InternalSessionData sessionData, string folderId, string toFolderId, int insertIndex)
        {
            string batchId = sessionData.BatchId;
            BatchEditResults results = new BatchEditResults();
            IFolder dlBase = null;
            IFolder dlFolder = null;
            IFolder dlParentTo = null;

            try
            {
                sessionData.IsTransient = true;

                // A first, unlocked load without documents, used to find the current parent and
                // the folder's position in it.
                IFolder dlDestFolder = DataLayerManager.GetSessionFolder(sessionData, folderId, out dlBase, FolderLockType.None, FolderLoadOptions.NoDocs, toFolderId);
                dlFolder = dlDestFolder.ParentFolder;
                int oldIndex = dlFolder.Subfolders.IndexOf(dlDestFolder);

                List<IDocument> docs = new List<IDocument>();
                // Same parent means a reorder only.
                if (Utils.IdEquals(dlFolder.Id, toFolderId))
                {
                    // re-ordering folders within the same directory
                    Utils.GetFolderDocuments(dlDestFolder, docs, false);
                    // In an atomic batch the parent is fetched again under a write lock before
                    // being changed.
                    if (DataLayerManager.IsAtomicOperation(batchId))
                        dlFolder = DataLayerManager.GetDataLayerFolderById(sessionData, dlFolder.Id, SessionDataManager.GetLockId(sessionData), FolderLockType.Write, false, null, false);
                    // For example, moving from index 0 to insertIndex 2 in a parent with
                    // subfolders A, B, C puts A last.
                    dlFolder.Subfolders.Move(oldIndex, insertIndex);
                    DataLayerManager.SaveSession(sessionData, dlFolder, null, null, null, false, false, true, false);

                    List<BatchEditResults.KeyValuePair> folderNames = results.FolderNames;
                    foreach (IFolder subFolder in dlFolder.Subfolders)
                    {
                        folderNames.Add(new BatchEditResults.KeyValuePair(subFolder.Id, subFolder.DisplayName));
                    }
                }
                else
                {

                    // A move across parents needs the documents of the whole subtree, so the
                    // folder is reloaded with those ids under a write lock, and its parent and
                    // index are found again in the new tree.
                    IList<string> docIds = DataLayerManager.RetrieveDocsIDsForOffspring(dlDestFolder);
                    dlDestFolder = DataLayerManager.GetSessionFolder(sessionData, folderId, out dlBase, FolderLockType.Write, docIds);
                    Utils.GetFolderDocuments(dlDestFolder, docs, false);
                    dlFolder = dlDestFolder.ParentFolder;
                    oldIndex = dlFolder.Subfolders.IndexOf(dlDestFolder);
                    // The parent is looked up in the base tree, falling back to the base when
                    // FindSubfolder finds nothing.
                    dlFolder = dlBase.FindSubfolder(dlFolder.Id) ?? dlBase;

                    dlParentTo = dlBase.FindSubfolder(toFolderId);
                    // move the folder across directories
                    dlFolder.Subfolders.Move(new[] { oldIndex }, dlParentTo, insertIndex);

                    // The target parent's folder naming is refreshed after it gains the folder.
                    DataLayerManager.UpdateFolderNamePattern(sessionData, dlParentTo);

                    dlBase.EnsureConsistency();
                    DataLayerManager.SaveSession(sessionData, dlDestFolder, dlParentTo, null, null, true, false, true, false);
                    // report new folder position and new and old parent
                    // write all to results
                    List<BatchEditResults.KeyValuePair> folderNames = results.FolderNames;
                    foreach (IFolder subFolder in dlFolder.Subfolders)
                    {
                        folderNames.Add(new BatchEditResults.KeyValuePair(subFolder.Id, subFolder.DisplayName));
                    }

                    foreach (IFolder subFolder in dlParentTo.Subfolders)
                    {
                        folderNames.Add(new BatchEditResults.KeyValuePair(subFolder.Id, subFolder.DisplayName));
                    }
                }

                // The move is reported with the documents of the moved subtree, gathered by either
                // branch.
                IGaltarixReporting rm = ReportingManager.OpenReportingBatchSession(sessionData, dlDestFolder.RootFolder, null, null);
                rm.ReportMoveFolder(docs);
                sessionData.IsTransient = false;
                ReportingManager.SaveReportingBatchSession(sessionData, rm, true, dlDestFolder, null);  // save the session
            }
            catch (Exception ex)
            {
                Logger.LogError(ex.Message);
                throw new DocumentServicesException(DSErrorCode.CANNOT_MOVE_FOLDER, "CANNOT_MOVE_FOLDER", ex);
            }
            finally
            {
                sessionData.IsTransient = false;
                // The target parent is passed too, so it is released along with the base.
                DataLayerManager.Cleanup(batchId, dlBase ?? dlFolder, null, dlParentTo);
            }

            return results;
        }

        /// <summary>
        /// Splits a non-root folder at index into itself and a new folder, saves the parent, and
        /// returns the original in SourceResult and the new folder in DestinationResult. Unlike the
        /// other editing methods, it does not set IsTransient and has no cleanup step.
        /// </summary>
        internal BatchEditResults SplitFolder(InternalSessionData sessionData, string folderId, int index)
        {
            BatchEditResults results = new BatchEditResults();
            // An unknown folder id is reported with its id as the message argument.
            IFolderInfo fi = Repository.GetFolderInformation(folderId);
            if (fi == null)
                throw new DocumentServicesException(DSErrorCode.NoParameterName, new object[] { folderId });

            if (fi.ParentFolderId != null)
            {
                // The parent is fetched straight from the repository under a write lock, and the
                // folder is then found as its child; dlBase here names that child.
                IFolder dlParent = Repository.GetFolderById(fi.ParentFolderId, FolderLockType.Write, SessionDataManager.GetLockId(sessionData));
                IFolder dlBase = dlParent.FindSubfolder(fi.Id);
                IFolder newDlBase = dlBase.Split(index);
                // The parent is saved as the base for both halves of the split.
                DataLayerManager.SaveSessionFolder(sessionData, dlParent); // save the parent base. This will be the base for the new folder
                IGaltarixReporting rm = ReportingManager.OpenReportingBatchSession(sessionData, newDlBase.RootFolder, null, null);
                rm.ReportSplitFolder(newDlBase.Documents);
                ReportingManager.SaveReportingBatchSession(sessionData, rm, true, null, null);  // save the session
                results.SourceResult.Folder = new Folder(dlBase, sessionData.ActivityType);
                results.DestinationResult.Folder = new Folder(newDlBase, sessionData.ActivityType);
                return results;
            }

            // Reached only when the folder has no parent.
            Logger.LogError("CANNOT_SPLIT_ROOT_FOLDER: Cannot split a root folder");
            throw new DocumentServicesException(DSErrorCode.CANNOT_SPLIT_ROOT_FOLDER, "");
        }

        /// <summary>
        /// Starts the folder counter at 0, so the top folder is index 0.
        /// </summary>
        public static List<Tuple<int, int, int>> FindPagesToLicense(Folder folder)
        {
            int currentFolderIndex = 0;
            return FindPagesToLicense(folder, ref currentFolderIndex);
        }

        /// <summary>
        /// recursively finds pages to license inside of folders.
        /// </summary>
        /// <param name="folder">the folder to look for pages in</param>
        /// <param name="currentFolderIndex">the current folder index located in the batch.</param>
        /// <returns></returns>
        public static List<Tuple<int, int, int>> FindPagesToLicense(Folder folder, ref int currentFolderIndex)
        {
            List<Tuple<int, int, int>> pages = new List<Tuple<int, int, int>>();
            if (folder.Documents != null)
            {
                for (int i = 0; i < folder.Documents.Count; i++)
                {
                    pages.AddRange(DocumentManager.FindPagesToLicense(folder.Documents[i], currentFolderIndex, i));
                }
            }

            if (folder.Folders != null)
            {
                foreach (Folder childFolder in folder.Folders)
                {
                    // Incremented before each child is visited, so the shared counter gives every
                    // folder in the tree a distinct number.
                    currentFolderIndex++;
                    pages.AddRange(FindPagesToLicense(childFolder, ref currentFolderIndex));
                }
            }

            return pages;
        }

        /// <summary>
        /// The returned array has one slot per identity, in the same order. A property that throws
        /// DocumentServicesException leaves null in its slot, while any other exception propagates.
        /// The field collection is loaded once here and shared with each lookup through ref.
        /// </summary>
        internal static PropertyData[] GetFolderProperties(IFolderInfo dlFolder, IEnumerable<FieldIdentity> fieldIdentities)
        {
            int propertyCount = fieldIdentities.Count();
            PropertyData[] properties = new PropertyData[propertyCount];
            Galtarix.CEBPM.DataLayer.Api.IReadOnlyCollection<IField> fields = dlFolder.LoadFields();

            int index = 0;
            foreach (FieldIdentity fieldIdentity in fieldIdentities)
            {
                try
                {
                    properties[index] = GetFolderProperty(dlFolder, fieldIdentity, ref fields);
                }
                catch (DocumentServicesException)
                {
                    properties[index] = null;
                }
                finally
                {
                    // Advanced in finally so that a caught failure leaves its slot null and the
                    // next identity fills the next slot.
                    index++;
                }
            }

            return properties;
        }

        /// <summary>
        /// System properties are read first. Only otherwise are the fields consulted, loaded here
        /// when the passed collection is null, with the loaded collection handed back to the caller
        /// through ref. A table field yields the single cell at the identity's row and column. When
        /// no field matches, Name stays unset and Value is null.
        /// </summary>
        internal static PropertyData GetFolderProperty(IFolderInfo dlFolder, FieldIdentity fieldIdentity, ref Galtarix.CEBPM.DataLayer.Api.IReadOnlyCollection<IField> fields)
        {
            object propertyValue;
            Type propertyType;

            PropertyData property = new PropertyData(fieldIdentity);

            if (!Folder.GetSystemPropertyValue(dlFolder, fieldIdentity.FieldId, out propertyValue, out propertyType))
            {
                fields = fields ?? dlFolder.LoadFields();
                IField dlField = Field.GetDataLayerFieldByIdOrName(fields, fieldIdentity.FieldId, true);
                if (dlField != null)
                {
                    property.Name = dlField.Name;

                    if (dlField.FieldType == FieldType.Table)
                    {
                        ITableColumn column = dlField.Table.Columns[fieldIdentity.TableColumn];
                        propertyValue = FieldManager.GetFieldValue(dlField.Table.Rows[fieldIdentity.TableRow][fieldIdentity.TableColumn] as ITableCell, column.ColumnType);
                    }
                    else
                    {
                        propertyValue = FieldManager.GetFieldValue(dlField);
                    }
                }
            }

            // When no type was supplied, the runtime type of the value is used; a null value
            // leaves Type null.
            if (propertyType == null && propertyValue != null)
                propertyType = propertyValue.GetType();

            property.Value = propertyValue;
            property.Type = propertyType;
            return property;
        }

        /// <summary>
        /// A system property is set directly. Otherwise the field with that id is updated with the
        /// value and optional text value, and a table field is rejected with ArgumentException.
        /// </summary>
        internal static void UpdateFolderPropertyValue(IFolder dlFolder, FieldIdentity fieldIdentity, object propertyValue, string textValue = null)
        {
            // First check for a system provided property
            if (!Folder.SetSystemPropertyValue(dlFolder, fieldIdentity.FieldId, propertyValue))
            {
                IField dlField = Field.GetDataLayerFieldById(dlFolder.Fields, fieldIdentity.FieldId, true);
                if (dlField.FieldType == FieldType.Table)
                    throw new ArgumentException("Table fields are not supported in folders.");

                // Update the dlField value for basefolder
                FieldManager.UpdateFieldValue(dlField, propertyValue, textValue);
            }
        }

        /// <summary>
        /// Applies each id and value pair in order, as a system property when recognised and
        /// otherwise through the field's own type; a null folderProps makes Count throw
        /// ArgumentNullException.
        /// </summary>
        internal static void UpdateFolderProperties(IFolder dlFolder, IEnumerable<FieldIdentityValuePair> folderProps)
        {
            IFieldCollection dlFields = dlFolder.Fields;
            int folderPropsCount = folderProps.Count();
            for (var i = 0; i < folderPropsCount; i++)
            {
                FieldIdentityValuePair fieldIVP = folderProps.ElementAt(i);

                // First check for a system provided property
                if (!Folder.SetSystemPropertyValue(dlFolder, fieldIVP.FieldIdentity.FieldId, fieldIVP.Value))
                {
                    IField dlField = Field.GetDataLayerFieldById(dlFields, fieldIVP.FieldIdentity.FieldId, true);
                    BaseField.UpdateDataLayerFieldValue(dlField, dlField.FieldType, fieldIVP.Value);
                }
            }
        }

        /// <summary>
        /// Uses the same pre-order numbering as FindPagesToLicense, so a folder index from its
        /// tuples leads back to the folder; in the example there, index 2 returns A1.
        /// </summary>
        public static Folder FindFolderByIndex(Folder folder, int searchIndex)
        {
            int currentIndex = 0;
            return FindFolderByIndex(folder, searchIndex, ref currentIndex);
        }

        /// <summary>
        /// Returns null for a null folder or an index past the last folder; currentIndex is left
        /// just past the last folder visited.
        /// </summary>
        public static Folder FindFolderByIndex(Folder folder, int searchIndex, ref int currentIndex)
        {
            if (folder != null)
            {
                if (searchIndex == currentIndex)
                    return folder;

                foreach (Folder f in folder.Folders)
                {
                    currentIndex++;
                    Folder foundFolder = FindFolderByIndex(f, searchIndex, ref currentIndex);
                    if (foundFolder != null)
                        return foundFolder;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a fresh Folder from the given data-layer folder for the activity type.
        /// </summary>
        private static Folder InternalUpdateCreatedFolder(IFolder dlFolder, ActivityType activity)
        {
            return new Folder(dlFolder, activity);
        }

        /// <summary>
        /// One logger instance is shared by all instance and static methods.
        /// </summary>
        private static readonly Logger Logger = Logger.GetInstance();
    }
}
