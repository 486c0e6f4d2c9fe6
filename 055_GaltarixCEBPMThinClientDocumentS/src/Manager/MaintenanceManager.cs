using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Manager
{
    /// <summary>
    /// Internal
    /// A manager class for antiquity service
    /// </summary>
    class MaintenanceManager
    {
        /// <summary>
        /// Internal Logger
        /// </summary>
        static readonly Logger Logger = Logger.GetInstance();

        #region Properites

        readonly IRepository Repository;

        #endregion

        ///Internal.
        ///<summary>
        /// Default constructor if not specified
        ///</summary>
        internal MaintenanceManager(IRepository repository)
        {
            Repository = repository;
        }

        /// <summary>
        /// Find old documents to be deleted
        /// </summary>
        /// <param name="fromTime">Documents with last modification equal or older than supplied value</param>
        /// <param name="maxDocumentCount">Maximal number of returned documents; if inferior or equal to 0, returns 
        ///         all the documents that correspond to search criteria</param>
        /// <returns>List of old documents to be deleted</returns>
        internal IList<DocumentIdentity> FindDocuments(DateTime fromTime, int maxDocumentCount)
        {
            if (Logger.IsInformation())
            {
                Logger.LogInfo("MaintenanceManager.FindDocuments: fromTime=" + fromTime + " : maxDocumentCount=" + maxDocumentCount);
            }

            // The doc promises all documents for 0 or less, so those values become null.
            var dlMaxDocumentCount = maxDocumentCount > 0 ? (int?)maxDocumentCount : null;
            var searchResult = Repository.SearchForOldDocuments(fromTime, dlMaxDocumentCount);

            if (Logger.IsDebug())
            {
                Logger.LogDebug("MaintenanceManager.FindDocuments: searchCount=" + searchResult.Count);
            }

            var oldDocs = new List<DocumentIdentity>();
            // Each hit keeps its root folder so callers can group deletions per folder.
            oldDocs.AddRange(searchResult.Select(doc => new DocumentIdentity(doc.RootFolderId, doc.Id)));

            return oldDocs;
        }

        /// <summary>
        /// Delete documents supplied from specified folder
        /// </summary>
        /// <param name="folderId">Folder identifier from which documents should be deleted</param>
        /// <param name="docIds">List of documents to be deleted</param>
        internal void DeleteFolderDocuments(string folderId, IEnumerable<string> docIds)
        {
            // An empty Guid string is passed as the lock id for every deletion.
            var lockId = Guid.Empty.ToString();

            if (Logger.IsInformation())
            {
                Logger.LogInfo("MaintenanceManager.DeleteFolderDocuments: folderId=" + folderId + " : docIds=" + Utils.ToString(docIds) + " : lockId=" + lockId);
            }

            Repository.DeleteDocuments(folderId, docIds, lockId);
        }



    }
}
