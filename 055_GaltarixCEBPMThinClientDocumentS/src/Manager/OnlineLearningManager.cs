namespace Galtarix.CEBPM.ThinClient.DocumentServices.Manager
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
    using OnlineLearningExtension = Galtarix.CEBPM.DataLayer.Extensions.OnlineLearning;
    using FolderLoadOptions = Galtarix.CEBPM.ThinClient.DocumentServices.FolderLoadOptions;


    /// <summary>
    /// OnlineLearningManager class is responsible for online learning related functionality
    /// </summary>
    internal class OnlineLearningManager
    {
        /// <summary>
        /// Text extension key stored on an original document, holding the id of its copy in the
        /// classification online learning folder; DeleteLinkedDocument reads it and
        /// UpdateDocumentsLinkAndClearFlag writes it.
        /// </summary>
        private const string EXT_OL_DOCUMENTS_LINK = "Galtarix.CEBPM.ThinClient.OnlineLearningDocumentsLink";

        private static readonly Logger Logger = Logger.GetInstance();

        private readonly IRepository _repository;

        /// <summary>
        /// Session data manager
        /// </summary>
        private SessionDataManager _sessionDataManager;

        /// <summary>
        /// Both the repository and the session data manager are taken from the same
        /// DataLayerManager, so lock ids and repository calls refer to one data layer.
        /// </summary>
        public OnlineLearningManager(DataLayerManager dataLayerManager)
        {
            _repository = dataLayerManager.Repository;
            _sessionDataManager = dataLayerManager.SessionDataManager;
        }

        /// <summary>
        /// Resolves the online learning folder id for a document type
        /// </summary>
        /// <param name="docType">document type id</param>
        /// <param name="folderId">resolved folder id</param>
        /// <returns>true if a folder was resolved</returns>
        private delegate bool ResolverDelegate(string docType, out string folderId);

        #region Sample Data Related Operations

        /// <summary>
        /// Gets number of new samples available to download
        /// </summary>
        /// <param name="onlineLearningFolderId">online learning folder Id</param>
        /// <returns>number of new samples available to download</returns> 
        public int AvailableNewSamples(string onlineLearningFolderId)
        {
            return OnlineLearningExtension.AvailableNewSamples(_repository, onlineLearningFolderId);
        }

        /// <summary>
        /// Gets all new samples
        /// </summary>
        /// <param name="onlineLearningFolderId">folder id</param>
        /// <returns>stream with all new samples</returns>
        public Stream GetNewSamples(string onlineLearningFolderId)
        {
            return OnlineLearningExtension.GetNewSamples(_repository, onlineLearningFolderId);
        }

        /// <summary>
        /// Get Sample chunk
        /// </summary>
        /// <param name="onlineLearningFolderId">folder id</param>
        /// <param name="restart">restart</param>       
        /// <param name="maxSize">max size</param>
        /// <param name="maxDocs">max count</param>
        /// <returns>chunk</returns> 
        public byte[] GetNewSampleChunk(string onlineLearningFolderId, bool restart, int maxSize, int maxDocs)
        {
            return OnlineLearningExtension.GetNewSampleChunk(_repository, onlineLearningFolderId,restart,maxSize, maxDocs);
        }

        /// <summary>
        /// Performs reset of current new sample downloads
        /// </summary>
        /// <param name="onlineLearningFolderId">Online Learning folder id</param>
        /// <returns>number of documents available</returns>
        public int ResetNewSamples(string onlineLearningFolderId)
        {
            return OnlineLearningExtension.ResetNewSamples(_repository, onlineLearningFolderId);
        }

        /// <summary>
        /// Performs deletion of all downloaded new samples
        /// </summary>
        /// <param name="onlineLearningFolderId">Online Learning folder id</param>
        /// <returns>number of documents available</returns>
        public int DeleteDownloadedNewSamples(string onlineLearningFolderId)
        {
            return OnlineLearningExtension.DeleteDownloadedNewSamples(_repository, onlineLearningFolderId);
        }

        /// <summary>
        /// Gets the online learning folder for batch
        /// </summary>
        /// <param name="batchId">Id of the batch</param>
        /// <param name="onlineFolderId">Id of the online learning folder</param>
        /// <param name="activity">The activity.</param>
        /// <returns>folders</returns>
        public Folder GetOnlineFolder(string batchId, string onlineFolderId, ActivityType activity)
        {
            // The folder is loaded under a Process lock tied to the batch id, so the same batch
            // must later release or commit it.
            var olFolder = _repository.GetFolderById(onlineFolderId, FolderLockType.Process, batchId);
            return new Folder(olFolder, activity, true, FolderLoadOptions.AllDocs | FolderLoadOptions.AllSubfolders);
        }

        /// <summary>
        /// Creates the online folder.
        /// </summary>
        /// <param name="maxSamples">The max samples.</param>
        /// <returns>id</returns>
        public string CreateOnlineFolder(int maxSamples)
        {
            return OnlineLearningExtension.CreateOnlineLearningFolder(_repository, maxSamples).Id;
        }

        /// <summary>
        /// Applicable For Online Learning
        /// </summary>
        /// <param name="document">document</param>
        /// <returns> true /false</returns>
        public static bool ApplicableForOnlineLearning(IDocument document)
        {
            // A document qualifies only if online learning is switched on, it is valid and not
            // rejected, and at least one page is not rejected; a document with no pages never
            // qualifies.
            return document.OnlineLearningOptions != OnlineLearningOptions.None && document.Valid && !document.Rejected &&
                    document.Pages.Any(p => p.Rejected == false);
        }

        /// <summary>
        /// Applicable For Classification Online Learning
        /// </summary>
        /// <param name="document">document</param>
        /// <returns> true /false</returns>
        public static bool ApplicableForClassificationOnlineLearning(IDocument document)
        {
            bool classificationOnlineLearning;

            // A missing document type maps to an empty string, so a document with neither current
            // nor original type compares equal and needs the force flag to qualify.
            var docType = document.DocumentType != null ? document.DocumentType.Id : string.Empty;
            var originalDocType = document.OriginalDocumentType != null ? document.OriginalDocumentType.Id : string.Empty;

            // A reclassified document (current type differs from original) always qualifies; an
            // unchanged one qualifies only when forced.
            if (docType != originalDocType || document.ForceClassificationOnlineLearning)
            {
                classificationOnlineLearning = true;
            }
            else
            {
                classificationOnlineLearning = false;
            }

            return classificationOnlineLearning;
        }

        /// <summary>
        /// InternalUpdateOnlineLearningInMemory
        /// </summary>
        /// <param name="dlDoc">dlDoc<see cref="IDocument"/></param>
        /// <param name="onlineLearningOptions">options<see cref="OnlineLearningOptions"/></param>
        internal static void InternalUpdateOnlineLearningInMemory(IDocument dlDoc, OnlineLearningOptions onlineLearningOptions)
        {
            // Online learning does not depend on whether folder is committed or not
            dlDoc.OnlineLearningOptions = onlineLearningOptions;
        }

        /// <summary>
        /// Retrieves the list of Documents
        /// </summary>
        /// <param name="allDocuments">All Documents</param>
        /// <returns>A list of document grouped by Document Type ID</returns>
        internal static Dictionary<string, List<IDocument>> InternalCreateListOfOnlineDocuments(
                                                                IList<IDocument> allDocuments)
        {
            return InternalCreateListOfOnlineDocuments(allDocuments, ApplicableForOnlineLearning);
        }

        /// <summary>
        /// Retrieves the list of Documents
        /// </summary>
        /// <param name="allDocuments">All Documents</param>
        /// <param name="confirmedUncertainDocIds">IDs of Documents confirmed by the user</param>
        /// <returns>A list of document grouped by Document Type ID</returns>
        internal static Dictionary<string, List<IDocument>> InternalCreateListOfClassificationOnlineDocuments(
                                                                IList<IDocument> allDocuments,
                                                                IList<string> confirmedUncertainDocIds)
        {
            return InternalCreateListOfOnlineDocuments(
                                            allDocuments,
                                            document =>
                                            {
                                                // Documents the user confirmed as uncertain are
                                                // included even when their type did not change and
                                                // no force flag is set.
                                                return ApplicableForClassificationOnlineLearning(document) ||
                                                    confirmedUncertainDocIds.Contains(document.Id);
                                            });
        }

        /// <summary>
        /// Called upon document opening, creates dictionary (Key - List of documnets)
        /// </summary>
        /// <param name="allDocuments">A list of all OL enabled  documents</param>
        /// <param name="applicabilityFunc">Function to determine whether the document applies or not</param>
        /// <returns>a dictionary (Key - doctypeId, Value - List of documents)</returns>
        private static Dictionary<string, List<IDocument>> InternalCreateListOfOnlineDocuments(
                                                                IList<IDocument> allDocuments,
                                                                Func<IDocument, bool> applicabilityFunc)
        {
            var mapOfDocuments = new Dictionary<string, List<IDocument>>();
            // Filtering runs once through ToList, so the applicability check is evaluated a single
            // time per document.
            IEnumerable<IDocument> applicableOLDocs = allDocuments.Where(curDocument => curDocument.DocumentType != null && applicabilityFunc(curDocument));

            var olDocs = applicableOLDocs.ToList() ;

            foreach (var curDocument in olDocs)
            {
                List<IDocument> listOfDocuments;
                // Grouping uses DocumentType.Id without a null check, so every applicable document
                // must have a document type.
                if (mapOfDocuments.TryGetValue(curDocument.DocumentType.Id, out listOfDocuments))
                {
                    listOfDocuments.Add(curDocument);
                }
                else
                {
                    listOfDocuments = new List<IDocument> { curDocument };
                    mapOfDocuments.Add(curDocument.DocumentType.Id, listOfDocuments);
                }
            }

            return mapOfDocuments;
        }

        /// <summary>
        /// Called upon document commit
        /// Moves the documents in corresponding folders by DataLayer batch
        /// </summary>
        /// <param name="sessionData">session data</param>
        /// <param name="state">SessionState</param>
        /// <param name="mapOfOnlineDocuments">Map of Online Documents</param>
        internal void CopyOnlineLearningDocuments(
                        InternalSessionData sessionData,
                        SessionState state,
                        Dictionary<string, List<IDocument>> mapOfOnlineDocuments)
        {
            var logger = Logger.IsInformation() ? Logger.LogInfoBegin("OnlineLearningManager.CopyOnlineLearningDocuments2[" + sessionData.BatchId + "] : sessionData=" + sessionData + " : state=" + state + " : mapOfOnlineDocuments.Count=" + mapOfOnlineDocuments.Count) : null;
            try
            {
                // Copying happens only for a new session of a validation activity with at least
                // one document type mapped to a folder; any other case returns without touching
                // the repository.
                var noProcessingRequired = sessionData.ActivityType != ActivityType.ValidationActivity ||
                       state != SessionState.New ||
                       sessionData.DocTypeOnlineLearningFolderIdMap == null ||
                       sessionData.DocTypeOnlineLearningFolderIdMap.Count <= 0;
                Logger.LogInfo("sessionData.DocTypeOnlineLearningFolderIdMap: no processing needed = " +
                                noProcessingRequired);

                if (noProcessingRequired) 
                {
                    return;
                }

                Logger.LogInfo("sessionData.DocTypeOnlineLearningFolderIdMap=" +
                                Utils.ToString(sessionData.DocTypeOnlineLearningFolderIdMap));

                // The map's TryGetValue serves directly as the resolver, so document types with no
                // mapped folder are skipped with a warning.
                CopyOnlineLearningDocuments(
                                sessionData,
                                sessionData.DocTypeOnlineLearningFolderIdMap.TryGetValue,
                                mapOfOnlineDocuments);
            }
            catch (Exception ex)
            {
                Logger.LogError("OnlineLearningManager.CopyOnlineLearningDocuments ERROR: " + ex.Message, ex);
                // The error is logged here and rethrown so the caller still sees the failure.
                throw;
            }
            finally
            {
                Logger.LogEnd(logger);
            }
        }

        /// <summary>
        /// Called upon document commit
        /// Creates copies for online documents and updates them into 
        /// Datalayer, Batch and session data if required
        /// </summary>
        /// <param name="sessionData">session data</param>
        /// <param name="state">SessionState</param>
        /// <param name="mapOfClassificationOnlineDocuments">Map of Online Documents</param>
        internal void CopyClassificationOnlineLearningDocuments(
                        InternalSessionData sessionData,
                        SessionState state,
                        Dictionary<string, List<IDocument>> mapOfClassificationOnlineDocuments)
        {
            var logger = Logger.IsInformation() ? Logger.LogInfoBegin("OnlineLearningManager.CopyClassificationOnlineLearningDocuments[" + sessionData.BatchId + "] : sessionData=" + sessionData + " : state=" + state + " : mapOfClassificationOnlineDocuments.Count=" + mapOfClassificationOnlineDocuments.Count) : null;
            try
            {
                // Unlike extraction online learning, classification also runs for document review
                // activities, and it needs only one target folder id rather than a per-type map.
                var noProcessingRequired = (sessionData.ActivityType != ActivityType.ValidationActivity && sessionData.ActivityType != ActivityType.DocumentReviewActivity)||
                       state != SessionState.New ||
                       string.IsNullOrEmpty(sessionData.ClassificationOnlineLearningFolderId);
                Logger.LogInfo("sessionData.ClassificationOnlineLearningFolderId: no processing needed = " +
                                noProcessingRequired);
                
                if (noProcessingRequired)
                {
                    return; 
                }
 
                Logger.LogInfo("sessionData.ClassificationOnlineLearningFolderId=" +
                                sessionData.ClassificationOnlineLearningFolderId);

                // Every document type resolves to the same classification folder, so all groups
                // share one temporary root folder.
                CopyOnlineLearningDocuments(
                                sessionData,
                                (string typeId, out string olFolderId) =>
                                    {
                                        olFolderId = sessionData.ClassificationOnlineLearningFolderId;
                                        return true;
                                    },
                                mapOfClassificationOnlineDocuments,
                                true);
            }
            catch (Exception ex)
            {
                Logger.LogError("OnlineLearningManager.CopyClassificationOnlineLearningDocuments ERROR: " + ex.Message, ex);
                throw;
            }
            finally
            {
                Logger.LogEnd(logger);
            }
        }

        /// <summary>
        /// Collects the copies for online documents in temporary datalayer batch folders
        /// Datalayer, Batch and session data if required
        /// </summary>
        /// <param name="sessionData">session data</param>
        /// <param name="onlineLearningFolderResolver">online learning folder resolver</param>
        /// <param name="mapOfOnlineDocuments">Map of Online Documents</param>
        /// <param name="classificationOnlineLearning">Whether classification or extraction OL</param>
        private void CopyOnlineLearningDocuments(
                 InternalSessionData sessionData,
                 ResolverDelegate onlineLearningFolderResolver,
                 Dictionary<string, List<IDocument>> mapOfOnlineDocuments,
                 bool classificationOnlineLearning = false)
        {
            // Prepare list of all possible problems
            var exceptionList = new List<KeyValuePair<string, Exception>>();
        
            // Temporary root folders to be mved later
            var tempRootFolders = new Dictionary<string, IFolder>();

            // Online documents in temp folders mapped to original document type ids
            // Required to update linked original documents after the folders are commited
            var mapOfTempOlDocuments = classificationOnlineLearning ? new Dictionary<string, List<IDocument>>() : null;

            foreach (var curKeyValuePair in mapOfOnlineDocuments)
            {
                string onlineLearningFolderId;
                // Per-folder failures are collected instead of thrown so the remaining folders
                // still get processed; they are raised together at the end.
                if (onlineLearningFolderResolver(curKeyValuePair.Key, out onlineLearningFolderId))
                {
                    try
                    {
                        // A resolved but empty folder id is silently skipped; only a failed lookup
                        // logs a warning.
                        if (!string.IsNullOrEmpty(onlineLearningFolderId))
                        {
                            Logger.LogInfo("numOnlineDocuments for docTypeId=" + curKeyValuePair.Key + 
                                                    " is " + curKeyValuePair.Value.Count);

                            IFolder tempRootFolder;
                            // One temporary root folder per target folder id; several document
                            // types mapped to the same folder share it.
                            if (!tempRootFolders.TryGetValue(onlineLearningFolderId, out tempRootFolder))
                            {
                                tempRootFolder = _repository.CreateRootFolder();
                                tempRootFolders.Add(onlineLearningFolderId, tempRootFolder);
                            }
                            Logger.LogInfo("getting onlineFolder=" + tempRootFolder.Id);

                            for(var docIdx = 0; docIdx < curKeyValuePair.Value.Count; docIdx++)
                            {
                                var originalDocument = curKeyValuePair.Value[docIdx];
                                Logger.LogInfo(
                                    String.Format(
                                            "Adding document {0} with docType= {1} and onlineOptions={2} to temp root folder {3}",
                                            originalDocument.Id,
                                            originalDocument.DocumentType.Name,
                                            originalDocument.OnlineLearningOptions,
                                            tempRootFolder.Id));
                                if(classificationOnlineLearning)
                                {
                                        // State completed before so at least one copy of the same doc we are trying to copy
                                        // already exists in OL folder. Existing copy can be already updated by user, so we 
                                        // are deleting existing one and adding a new one (for now just overriding existing document)
                                        DeleteLinkedDocument(originalDocument, onlineLearningFolderId, sessionData);
                                }

                                tempRootFolder.Documents.Add(originalDocument);

                                if(classificationOnlineLearning)
                                {
                                        List<IDocument> newlyCopiedDocList;
                                        if (!mapOfTempOlDocuments.TryGetValue(onlineLearningFolderId, out newlyCopiedDocList))
                                        {
                                            newlyCopiedDocList = new List<IDocument>();
                                            mapOfTempOlDocuments.Add(onlineLearningFolderId, newlyCopiedDocList);
                                        }
                                        // Originals are recorded in the same order they are added
                                        // to the temporary folder; UpdateDocumentsLinkAndClearFlag
                                        // pairs originals and copies by index and relies on this
                                        // order.
                                        newlyCopiedDocList.Add(originalDocument);
                                }
                                Logger.LogInfo("Added document " + originalDocument.Id);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        exceptionList.Add(new KeyValuePair<string, Exception>(onlineLearningFolderId, ex));
                        Logger.LogWarning(
                                "The online folder '" + onlineLearningFolderId + "' associated with docTypeId=" +
                                curKeyValuePair.Key + " was not processed. ERROR: " + ex.Message, ex);
                    }
                }
                else
                {
                    Logger.LogWarning(
                            "The online folder associated with docTypeId=" + curKeyValuePair.Key +
                            " is NULL or empty.", null);
                }
            }

            // Second pass: each temporary folder is committed, then its documents moved into the
            // target folder, and the temporary folder deleted. A failure leaves that folder's
            // remaining steps undone but does not stop the other folders.
            foreach (var curKeyValuePair in tempRootFolders)
            {
                var onlineLearningFolderId = curKeyValuePair.Key;
                var tempRootFolder = curKeyValuePair.Value;
                try
                {
                    Logger.LogInfo("committing temporary root folder with OL documents " + tempRootFolder.Id);
                    var watch = System.Diagnostics.Stopwatch.StartNew();
                    // Commit comes first, so the copies have ids before they are linked to their
                    // originals and moved.
                    tempRootFolder.Commit();

                    if (classificationOnlineLearning)
                    {
                        UpdateDocumentsLinkAndClearFlag(
                            mapOfTempOlDocuments[onlineLearningFolderId], tempRootFolder.Documents, sessionData);
                    }
                    
                    Logger.LogInfo(string.Format("time to commit root folder {0} = {1} ms", tempRootFolder.Id, watch.ElapsedMilliseconds));
                    Logger.LogInfo(String.Format("Moving documents from temporary root folder {0} into OL folder {1}", tempRootFolder.Id,
                                                 onlineLearningFolderId));

                    // Formatting guid to standard with hyphens ... in case of documents committed in same batch
                    // some ids are coming without hyphens (activity id issue)
                    onlineLearningFolderId = Guid.Parse(onlineLearningFolderId).ToString();

                    // Documents move only after the links are written, so a failed move still
                    // leaves originals pointing to copies in the temporary folder.
                    _repository.MoveDocuments(tempRootFolder.DocumentIds, onlineLearningFolderId, -1);
                    Logger.LogInfo(String.Format("Removing temporary root folder {0}", tempRootFolder.Id));
                    _repository.DeleteRootFolder(tempRootFolder.Id);
                }
                catch (Exception ex)
                {
                    exceptionList.Add(new KeyValuePair<string, Exception>(onlineLearningFolderId, ex));
                    Logger.LogWarning("The online folder " + onlineLearningFolderId + " was not processed. ERROR: " + ex.Message, ex);
                }
            }

            if (exceptionList.Count > 0)
            {
                // One exception carries every failed folder id and its message, joined with
                // ",<br>".
                throw CreateMultipleFolderFailException(exceptionList);
            }
        }

        /// <summary> Updates the maximum number samples</summary>
        /// <param name="onlineLearningFolderId"> Folder Id </param>
        /// <param name="maxNewSamples"> max new samples </param>
        public void UpdateMaxNewSamples(string onlineLearningFolderId, int maxNewSamples)
        {
            OnlineLearningExtension.UpdateMaxNewSamples(_repository, onlineLearningFolderId, maxNewSamples);
        }

        /// <summary>
        /// Updates linked documents, removes the flag ForceClassificationOnlineLearning 
        /// and links copied documents with original
        /// </summary>
        /// <param name="originalDocuments">List of original documents</param>
        /// <param name="copiedDocuments">List of documents copies</param>
        /// <param name="sessionData">session data</param>
        private void UpdateDocumentsLinkAndClearFlag(IList<IDocument> originalDocuments, IList<IDocument> copiedDocuments, InternalSessionData sessionData)
        {
            for (int i = 0; i < originalDocuments.Count; i++)
            {
                // Each original is reloaded with an information-update lock under the session's
                // lock id; changes to the in-memory original are not used.
                var originalDoc = _repository.GetDocumentById(originalDocuments[i].Id, DocumentLockType.InformationUpdate, _sessionDataManager.GetLockId(sessionData));
                originalDoc.SetTextExtension(EXT_OL_DOCUMENTS_LINK, copiedDocuments[i].Id);
                // The force flag is cleared so an unchanged document is not copied again on the
                // next commit unless forced anew.
                originalDoc.ForceClassificationOnlineLearning = false;
                originalDoc.Commit();
            }
        }

        /// <summary>
        /// Deletes already copied linked documents
        /// </summary>
        /// <param name="originalDocument">Original document</param>
        /// <param name="olFolderId">online learning folder id</param>
        /// <param name="sessionData">session data</param>
        private void DeleteLinkedDocument(IDocument originalDocument, string olFolderId, InternalSessionData sessionData)
        {
            var linkedDocId = originalDocument.GetTextExtension(EXT_OL_DOCUMENTS_LINK);
            // Without a stored link there is nothing to delete and the original is left unchanged.
            if (!string.IsNullOrEmpty(linkedDocId))
            {
                try
                {
                    // A failed delete is only logged; the link on the original is still removed,
                    // so the old copy may remain in the folder without a link.
                    _repository.DeleteDocuments(olFolderId, new List<string>{linkedDocId}, _sessionDataManager.GetLockId(sessionData));
                }
                catch (Exception ex)
                {
                    Logger.LogWarning("Already previously copied document " + linkedDocId + " was not deleted. ERROR: " + ex.Message, ex);
                }

                var origDoc = _repository.GetDocumentById(originalDocument.Id, DocumentLockType.InformationUpdate, _sessionDataManager.GetLockId(sessionData));
                origDoc.DeleteExtension(EXT_OL_DOCUMENTS_LINK);
                origDoc.Commit();
            }
        }

        private DocumentServicesException CreateMultipleFolderFailException(IList<KeyValuePair<string, Exception>> exceptionList)
        {
            // Example: two failures on folders A and B give "A: msg1,<br>B: msg2".
            var message = string.Empty;
            foreach (var pair in exceptionList)
            {
                if (!string.IsNullOrEmpty(message))
                {
                    message += ",<br>";
                }
                message += pair.Key + ": " + pair.Value.Message;
            }
            return new DocumentServicesException(DSErrorCode.OlMultipleFolderUpdateFail, message);
        }

        #endregion
    }
}
