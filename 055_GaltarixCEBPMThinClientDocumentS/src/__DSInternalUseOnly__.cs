/*
 * Thin wrapper over a DocumentServices instance that reaches its DataLayerManager and
 * SessionDataManager by batch id instead of by CommonInfo. Each method looks up the session data
 * for the batch and forwards to the matching data-layer call. The constructor is private.
 */
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    internal class __DSInternalUseOnly__
    {
        private readonly DocumentServices _ds;
        private __DSInternalUseOnly__(DocumentServices ds)
        {
            _ds = ds;
        }

        /// <summary>
        /// isReadOnly defaults to false, and dlBase receives the folder returned by
        /// GetSessionDocument.
        /// </summary>
        internal IDocument __GetSessionDocument__(string batchId, string docId, out IFolder dlBase, bool isReadOnly = false)
        {
            return _ds.DataLayerManager.GetSessionDocument(_ds.SessionDataManager.GetSessionData(batchId), docId, out dlBase, isReadOnly);
        }

        /// <summary>
        /// The value passed as the last argument to SaveSession is always false, whatever
        /// cacheTheSession holds.
        /// </summary>
        internal void __SaveSession__(string batchId, IFolder dlFolder,
                                            IFolder toDlFolder, IDocument dlDoc, IDocument toDlDoc,
                                            bool commitToRepository = true, bool cacheTheSession = true)
        {
            _ds.DataLayerManager.SaveSession(_ds.SessionDataManager.GetSessionData(batchId), dlFolder,
                                             toDlFolder, dlDoc, toDlDoc, commitToRepository, false);
        }

        internal void __SaveSessionFolder__(string batchId, IFolder dlFolder, bool commitToRepository = false, bool isSessionDataUpdated = false)
        {
            _ds.DataLayerManager.SaveSessionFolder(_ds.SessionDataManager.GetSessionData(batchId), dlFolder, commitToRepository, isSessionDataUpdated);
        }

        internal IFolder __GetDataLayerFolderById__(string batchId, string id)
        {
            var isgData = _ds.SessionDataManager.GetSessionData(batchId);
            return _ds.DataLayerManager.GetDataLayerFolderById(isgData, id);
        }

        /// <summary>
        /// Empties both the changed and the to-be-committed document id collections, then stores
        /// the emptied session data with PutSessionData.
        /// </summary>
        internal void __ResetSessionData__(string batchId)
        {
            var isgData = _ds.SessionDataManager.GetSessionData(batchId);
            isgData.DocIdsChangedInSession.Clear();
            isgData.DocIdsToBeCommitted.Clear();
            _ds.SessionDataManager.PutSessionData(isgData);
        }
    }
}
