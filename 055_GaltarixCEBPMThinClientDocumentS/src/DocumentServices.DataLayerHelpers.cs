/*
 * Private helpers on the partial DocumentServices class that wrap a caller's change to one
 * data-layer document or folder in a load, act, save and clean-up sequence. Each helper loads the
 * session data for the CommonInfo and fetches the item, then runs the supplied delegate. Any
 * exception from the delegate is logged and rethrown. Finally blocks then save the session and
 * clean up even when the delegate failed. GetDataLayerBinaryData likewise logs and rethrows
 * failures while reading a named binary extension.
 */
using System;
using System.IO;
using System.Web;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Imaging;
using Galtarix.CEBPM.ThinClient.DocumentServices.Caching;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.CEBPM.ThinClient.DocumentServices.Reporting;
using Galtarix.CEBPM.ThinClient.DocumentServices.Service;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Document = Galtarix.CEBPM.DataLayer.Api.IDocument;
using Folder = Galtarix.CEBPM.DataLayer.Api.IFolder;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    internal partial class DocumentServices : IDocumentServices, IDocumentValidationServices, IDocumentEditingServices, IDocumentServicesCommon, IDocumentServicesMaintenance, IDisposable
    {
        /// <summary>
        /// The out folder from GetSessionDocument is passed to SaveSession together with the
        /// document. Because the save sits in finally, changes made before a throw in
        /// documentAction are saved too. The original exception still propagates unless SaveSession
        /// or Cleanup throw, in which case their exception replaces it.
        /// </summary>
        private void ModifyDocument(CommonInfo info, string docId, Action<Galtarix.CEBPM.DataLayer.Api.IDocument> documentAction)
        {
            IFolder dlFolder;
            var isg = SessionDataManager.GetSessionData(info);
            var dlDocument = DataLayerManager.GetSessionDocument(isg, docId, out dlFolder);

            try
            {
                try
                {
                    documentAction(dlDocument);
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex.Message);
                    throw;
                }
            }
            finally
            {
                // A null document skips both save and cleanup, although documentAction has already
                // been called with that null.
                if (dlDocument != null)
                {
                    try
                    {
                        DataLayerManager.SaveSession(isg, dlFolder, null, dlDocument);
                    }
                    finally
                    {
                        // Cleanup sits in its own finally, so it runs even if SaveSession throws.
                        DataLayerManager.Cleanup(isg.BatchId, null, dlDocument);
                    }
                }
            }
        }

        /// <summary>
        /// Hands the raw extension data to DeconstructBinaryData, which returns the stream and sets
        /// mimeType. Errors from either call are logged by message only and rethrown unchanged.
        /// </summary>
        private Stream GetDataLayerBinaryData(IExtendedData dataObject, string name, out string mimeType)
        {
            try
            {
                return DeconstructBinaryData(dataObject.GetBinaryDataExtension(name), out mimeType);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex.Message);
                throw;
            }
        }

        private void ModifyFolder(CommonInfo info, string folderId, Action<IFolder> folderAction)
        {
            IFolder dlParentFolder;
            var isg = SessionDataManager.GetSessionData(info);
            // The folder is locked with folder-only write access and loaded without its documents,
            // so folderAction receives a folder whose documents are not loaded.
            var dlFolder = DataLayerManager.GetSessionFolder(isg, folderId, out dlParentFolder, FolderLockType.FolderOnly_WriteAccess, FolderLoadOptions.NoDocs);

            try
            {
                try
                {
                    folderAction(dlFolder);
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex.Message);
                    throw;
                }
            }
            finally
            {
                if (dlFolder != null)
                {
                    try
                    {
                        DataLayerManager.SaveSession(isg, dlFolder);
                    }
                    finally
                    {
                        DataLayerManager.Cleanup(isg.BatchId, dlFolder: dlFolder);
                    }
                }
            }
        }
    }
}
