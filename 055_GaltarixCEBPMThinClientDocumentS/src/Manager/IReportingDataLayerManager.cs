using System;
using System.Collections.Generic;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Manager
{
    /// <summary>
    /// Defines the operations to read and store field data and file data to the Power Form Data Layer database
    /// </summary>
    internal interface IReportingDataLayerManager : IDisposable
    {
        /// <summary>
        /// The manager exposes the session data manager it works with. The interface is
        /// IDisposable, so its owner must dispose of it.
        /// </summary>
        SessionDataManager SessionDataManager { get; }

        /// <summary>
        /// repositoryObject is an out parameter and is always assigned on a normal return. lockFlag
        /// defaults to false and docIdsToLoadFromCache defaults to null.
        /// </summary>
        IRootFolder GetRootFolder(
            InternalSessionData data,
            out object repositoryObject,
            bool lockFlag = false,
            ICollection<string> docIdsToLoadFromCache = null);

        /// <summary>
        /// Retrieve a (processed?) document from the data layer
        /// Note: No TenantId is needed because only document id is used as key to the document
        /// If the document is not currenlty cached, it is retrieved using the asysnc retrieval
        /// </summary>
        /// <param name="sessionData"></param>
        /// <param name="id">The id of the document to retrieve</param>
        /// <param name="lockId">The id to use to lock the document from other processes</param>
        /// <param name="lockType">The lock type required for the request</param>
        /// <param name="setIfDiffBatchId"></param>
        /// <param name="ignoreCache"></param>
        /// <returns></returns>
        IDocument GetDataLayerDocumentById(
            InternalSessionData sessionData,
            string id,
            string lockId = "",
            DocumentLockType lockType = default(DocumentLockType),
            bool setIfDiffBatchId = true,
            bool ignoreCache = false,
            bool autoCommit = false);

        /// <summary>
        /// Save session doc
        /// </summary>        
        void SaveSessionDocument(InternalSessionData sessionData, IDocument dlDoc, bool commitToRepository = false,
                                    bool commitOnlyToMemoryCache = false, bool preserveDataLayerLock = false);
    }
}
