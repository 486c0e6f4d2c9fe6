/*
 * Finds documents and empty root folders that retention may remove, deletes those folders, maps
 * object ids to numeric root ids, and lists the root folders of a batch session. Each search takes
 * DateTime.MaxValue as its bound, and the items found are filtered in memory. Ids that do not
 * parse as plain digits are skipped and do not raise an error. SearchEmptyFolders returns numeric
 * ids, which DeleteEmptyFolders turns back into strings with the invariant culture. The
 * pending-delete members keep no list; only CleanUpPendingDeleteBinaries touches storage, deleting
 * the binaries of a chunk it is given.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Api.Retention;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.TaldeRo.DocumentServices.Context.Implementation;

using ThinClientDocumentServices = Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServices;

namespace Galtarix.TaldeRo.DocumentServices.Api.Implementation
{
    /// <summary>
    /// Retention clean-up: documents to delete, empty root folders, pending binaries, and the
    /// batches of a session. An internal id is the numeric form of a repository object id.
    /// </summary>
    internal partial class SdkServiceImpl
    {
        #region Retention

        public IEnumerable<DocumentRetentionInfo> FindDocuments(RetentionQueryData retentionQueryData)
        {
            if (retentionQueryData == null)
            {
                throw new ArgumentNullException("retentionQueryData");
            }

            // Type settings are keyed by type id, ignoring case. Entries with a null id are
            // dropped, and when an id repeats, say "Invoice" and then "INVOICE", the last entry
            // wins.
            var byType = retentionQueryData.DocumentTypeData
                .Where(d => d.DocumentTypeId != null)
                .GroupBy(d => d.DocumentTypeId, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(g => g.Key, g => g.Last(), StringComparer.OrdinalIgnoreCase);

            var result = new List<DocumentRetentionInfo>();
            // The search gets DateTime.MaxValue as its bound, so the retention cut-off, which can
            // differ by document type, is applied per document below.
            var search = DataAccessor.GetRepository().SearchDocument(new DocumentSearchParameter { UnchangedSince = DateTime.MaxValue });
            foreach (IDocument document in search.FoundItems)
            {
                // A document type's own retention replaces the general one; no time keeps the documents.
                DocumentTypeRetentionQueryData typeData;
                DateTime? unchangedSince = retentionQueryData.UnchangedSince;
                if (document.DocumentType != null && document.DocumentType.Id != null && byType.TryGetValue(document.DocumentType.Id, out typeData))
                {
                    // Example: with a general cut-off T, a type in mode None gets null, so its
                    // documents never qualify. A type with its own cut-off T2 uses T2, even when
                    // T2 is later than T.
                    unchangedSince = typeData.RetentionMode == DocumentRetentionMode.None ? null : typeData.UnchangedSince;
                }

                // Last access counts as the change time. A document never accessed falls back to
                // its creation time, and one with neither time is kept.
                DateTime? changedAt = document.LastAccessedAt ?? document.CreatedAt;
                long internalId, rootInternalId;
                // The comparison is strict, so a document changed exactly at the cut-off stays.
                // The document id and its root folder id must both parse, or the document is
                // skipped.
                if (unchangedSince.HasValue && changedAt.HasValue && changedAt.Value < unchangedSince.Value
                    && TryGetInternalId(document.Id, out internalId) && TryGetInternalId(document.RootFolderId, out rootInternalId))
                {
                    result.Add(new DocumentRetentionInfo(internalId, rootInternalId));
                }
            }

            return result;
        }

        // This data layer deletes a binary from its storage at once, so no binaries wait in a
        // pending-delete list: the count is 0 and there are no chunks to take.
        public int GetNumberOfPendingDeleteBinaries()
        {
            return 0;
        }

        public IList<PendingDeleteBinaryChunk> TakePendingDeleteBinariesForCleanUp(int takeChunkSize, int resultChunkSize)
        {
            return new List<PendingDeleteBinaryChunk>();
        }

        /// <summary>
        /// Deletes the binaries of the chunk from the binary storage until the time limit is used up.
        /// </summary>
        public void CleanUpPendingDeleteBinaries(PendingDeleteBinaryChunk binaryChunk, TimeSpan timeLimit)
        {
            if (binaryChunk == null)
            {
                throw new ArgumentNullException("binaryChunk");
            }

            // The limit is checked before each delete, so a delete already started runs to its
            // end. Binaries still left when the time runs out are not deleted by this call.
            Stopwatch watch = Stopwatch.StartNew();
            IBinaryStorage storage = DataAccessor.GetRepository().BinaryStorage;
            // A chunk whose binary list is null deletes nothing. Storage ids are the binaries'
            // numeric ids, written with the invariant culture.
            foreach (PendingDeleteBinary binary in binaryChunk.Binaries ?? new List<PendingDeleteBinary>())
            {
                if (watch.Elapsed > timeLimit)
                {
                    break;
                }

                storage.Delete(binary.Id.ToString(CultureInfo.InvariantCulture));
            }
        }

        public void DeletePendingDeleteBinariesChunk(PendingDeleteBinaryChunk binaryChunk)
        {
            if (binaryChunk == null)
            {
                throw new ArgumentNullException("binaryChunk");
            }

            // No pending-delete list to remove the chunk's records from (see GetNumberOfPendingDeleteBinaries).
        }

        public IReadOnlyList<long> SearchEmptyFolders(DateTime fromTime, IReadOnlyList<string> folderIdsToSkip)
        {
            // Ids to skip are compared ignoring case, and a null list skips nothing.
            var skip = new HashSet<string>(folderIdsToSkip ?? new List<string>(), StringComparer.OrdinalIgnoreCase);
            var result = new List<long>();
            var search = DataAccessor.GetRepository().SearchFolder(new FolderSearchParameter { UnchangedSince = DateTime.MaxValue });
            foreach (IFolder folder in search.FoundItems)
            {
                long internalId;
                // Only root folders created at or after fromTime count. The cheap checks run
                // before the recursive emptiness walk.
                if (folder.ParentFolderId == null && folder.CreatedAt.HasValue && folder.CreatedAt.Value >= fromTime
                    && !skip.Contains(folder.Id) && IsEmptyFolder(folder) && TryGetInternalId(folder.Id, out internalId))
                {
                    result.Add(internalId);
                }
            }

            return result;
        }

        public IReadOnlyList<string> DeleteEmptyFolders(IReadOnlyList<long> emptyRootFolderIds)
        {
            var deleted = new List<string>();
            if (emptyRootFolderIds == null)
            {
                return deleted;
            }

            IRepository repository = DataAccessor.GetRepository();
            foreach (long internalId in emptyRootFolderIds)
            {
                // A folder that got documents since the search is kept.
                string folderId = internalId.ToString(CultureInfo.InvariantCulture);
                // The result lists only folders actually deleted. Ids whose folder is missing or
                // is no longer a root folder are passed over.
                IFolder folder = repository.GetFolderById(folderId);
                if (folder != null && folder.ParentFolderId == null && IsEmptyFolder(folder))
                {
                    repository.DeleteRootFolder(folderId);
                    deleted.Add(folderId);
                }
            }

            return deleted;
        }

        public IReadOnlyList<long> GetRootInternalIds(IReadOnlyList<string> uniqueIds, bool isFolder)
        {
            var result = new List<long>();
            if (uniqueIds == null)
            {
                return result;
            }

            IRepository repository = DataAccessor.GetRepository();
            foreach (string id in uniqueIds)
            {
                // isFolder applies to every id in the list: it picks either the folder lookup or
                // the document lookup for all of them.
                IRepositoryObjectInfo info = isFolder ? (IRepositoryObjectInfo)repository.GetFolderInformation(id) : repository.GetDocumentInformation(id);
                long rootInternalId;
                // A root folder has no root folder id, so its own id is used. Duplicates are
                // dropped in first-seen order; for example, two documents in root 7 and one in
                // root 9 give [7, 9].
                if (info != null && TryGetInternalId(info.RootFolderId ?? info.Id, out rootInternalId) && !result.Contains(rootInternalId))
                {
                    result.Add(rootInternalId);
                }
            }

            return result;
        }

        private static bool IsEmptyFolder(IFolder folder)
        {
            // The check is recursive: a folder counts as empty when it has no documents and each
            // of its subfolders is empty, so a tree of empty subfolders counts as empty.
            return folder.Documents.Count == 0 && folder.Subfolders.All(IsEmptyFolder);
        }

        private static bool TryGetInternalId(string id, out long internalId)
        {
            // NumberStyles.None accepts digits only: "42" gives 42, while " 42", "-5", "4,2" and
            // values beyond the long range fail.
            return long.TryParse(id, NumberStyles.None, CultureInfo.InvariantCulture, out internalId);
        }

        #endregion

        #region Sessions

        /// <summary>
        /// The root folders whose batch session data was stored for the session.
        /// </summary>
        public IEnumerable<string> GetBatchIdsForSession(string sessionId)
        {
            var results = new List<string>();
            var repository = DataAccessor.GetRepository();
            // Uses the batch data accessor's configuration when DataAccessor is a
            // BatchDataAccessor, and the shared instance otherwise.
            var configManager = (DataAccessor as BatchDataAccessor)?.ConfigManager ?? ConfigurationManager.GetInstance();
            var search = repository.SearchFolder(new FolderSearchParameter { UnchangedSince = DateTime.MaxValue });

            // Only root folders are checked. Each one gets its own services object, which is
            // disposed before the next folder.
            foreach (IFolder folder in search.FoundItems.Where(f => f.ParentFolderId == null))
            {
                using (var services = new ThinClientDocumentServices(folder.Id, repository, configManager, false))
                {
                    var sessionData = services.SessionDataManager.GetSessionData(folder.Id, false);
                    // Session ids match case-sensitively, and folders without session data are
                    // passed over.
                    if (sessionData != null && string.Equals(sessionData.SessionId, sessionId, StringComparison.Ordinal))
                    {
                        results.Add(folder.Id);
                    }
                }
            }

            return results;
        }

        #endregion
    }
}
