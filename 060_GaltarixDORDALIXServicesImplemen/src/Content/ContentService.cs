/*
 * Serves page preview images, thumbnails and original documents as streams over WCF. Each public
 * operation delegates to an internal method that looks up the page record by ID through the page
 * DAO, picks a blob identifier, opens that blob and puts its stream into the reply. Ownership of
 * the stream passes from the blob handle to the reply, and disposal waits for the
 * operation-completed event so the stream stays open until WCF has written the response. A channel
 * factory for the "ContentServiceTCP" endpoint is built on first request and reused to create
 * channels.
 */
using System;
using System.IO;
using System.ServiceModel;
using Galtarix.Common.DataStorage;
using Galtarix.Common.Logging;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataManager.Interfaces;
using Galtarix.DORDALIX.DataModel.Common.Document;
using Galtarix.DORDALIX.DataModel.WCF.Content;
using Galtarix.DORDALIX.DataStorage;
using Galtarix.DORDALIX.Queue;
using Galtarix.DORDALIX.Services.Contracts.ContentManagement;

namespace Galtarix.DORDALIX.Services.Implementation.Content
{
    public class ContentService : IContentService
    {
        /// <summary>
        /// Created on the first GetRemoteService call and kept for every later channel.
        /// </summary>
        private ChannelFactory<IContentService> _remoteChannelFactory;
        private static readonly IGaltarixLogger Logger = GaltarixLogger.GetLoggerFor(typeof(ContentService));

        public RemotePage GetPreviewImageRemote(RemotePageRequest request)
        {
            // false selects the page's preview file rather than its thumbnail; transaction and
            // document IDs are passed as empty strings.
            return GetPreviceImageRemoteInternal(false, "", "", request.PageID);
        }

        public RemotePage GetPreviewImageRemote2(RemotePageRequest request)
        {
            // true selects the page's thumbnail file instead of the preview.
            return GetPreviceImageRemoteInternal(true, "", "", request.PageID);
        }

        internal RemotePage GetPreviceImageRemoteInternal(bool isThumbnail, string transactionID, string documentID, string pageID)
        {
            OperationContext ctx = OperationContext.Current;

            if (ctx == null)
            {
                Logger.Debug("Null context");
            }
            Stream toReturn = null;
            // The handler captures toReturn, which is assigned further down, so it disposes the
            // stream handed to the reply only after the operation finishes, not when this method
            // returns.
            ctx.OperationCompleted += delegate(object sender, EventArgs args)
            {
                Logger.Debug("Operation completed, disposing stream");
                if (toReturn != null)
                {
                    toReturn.Dispose();
                }
            };

            IPageDAO Page = DAOClassFactory.DefaultClassFactory.GetPageDAO();

            Logger.Debug("Retrieving page by unique ID: {0}", pageID);

            var localpage = Page.Get(pageID);
            if (localpage == null)
            {
                Logger.Debug("Local page {0} not found", pageID);
                // An unknown page ID is reported to the caller as FileNotFoundException.
                throw new FileNotFoundException();
            }

            string blobIdentifier;
            if (isThumbnail)
            {
                blobIdentifier = localpage.ThumbnailFile;
            }
            else
            {
                blobIdentifier = localpage.PreviewFile;
            }

            // A page that exists but has no image recorded is also reported as
            // FileNotFoundException.
            if (string.IsNullOrEmpty(blobIdentifier))
            {
                Logger.Debug("Missing preview image.");
                throw new FileNotFoundException();
            }

            RemotePage toReply = new RemotePage();
            Logger.Debug("Retrieving image {0}", blobIdentifier);

            IBlobStore blobStore;
            // Pages that PageCreator reports as EDoc pages are read from the plain blob store; all
            // other pages use the default store.
            if (!PageCreator.IsPageEDoc(localpage))
            {
                blobStore = BlobStoreFactory.CreateBlobStore();
            }
            else
            {
                blobStore = BlobStoreFactory.CreatePlainBlobStore();
            }
            using (IBlobHandle handle = blobStore.ReadBlob(blobIdentifier))
            {
                toReturn = handle.Stream;
                // The extension comes from the blob's resource identifier and includes the dot,
                // e.g. "page1.png" gives ".png".
                toReply.FileExtension = Path.GetExtension(handle.BlobIdentifier.ResourceIdentifier);
                // Clearing OwnsStream before the using block disposes the handle keeps the stream
                // open for the reply; the completed handler disposes it instead.
                handle.OwnsStream = false;
            }
            toReply.Content = toReturn;

            return toReply;
        }

        private IContentService GetRemoteService(string parentSite)
        {
            if (_remoteChannelFactory == null)
            {
                // The name must match a client endpoint configuration for IContentService.
                _remoteChannelFactory = new ChannelFactory<IContentService>("ContentServiceTCP");
            }
            IContentService contentService = _remoteChannelFactory.CreateChannel();

            return contentService;
        }

        public RemotePage GetEDoc(RemotePageRequest request)
        {
            return GetEDocInternal("", "", request.PageID);
        }

        /// <summary>
        /// Returns the page's original file from the default blob store, whatever the page type.
        /// </summary>
        internal RemotePage GetEDocInternal(string transactionID, string documentID, string pageID)
        {
            OperationContext ctx = OperationContext.Current;

            if (ctx == null)
            {
                Logger.Debug("Null context");
            }
            Stream toReturn = null;
            ctx.OperationCompleted += delegate(object sender, EventArgs args)
            {
                Logger.Debug("Operation completed, disposing stream");
                if (toReturn != null)
                {
                    toReturn.Dispose();
                }
            };

            IPageDAO Page = DAOClassFactory.DefaultClassFactory.GetPageDAO();

            Logger.Debug("Retrieving page by unique ID: {0}", pageID);

            var localpage = Page.Get(pageID);
            if (localpage == null)
            {
                Logger.Debug("Local page {0} not found", pageID);
                throw new FileNotFoundException();
            }

            RemotePage toReply = new RemotePage();
            Logger.Debug("Retrieving document {0}", localpage.OriginalFile);

            try
            {
                IBlobStore blobStore = BlobStoreFactory.CreateBlobStore();
                using (IBlobHandle handle = blobStore.ReadBlob(localpage.OriginalFile))
                {
                    toReturn = handle.Stream;
                    toReply.FileExtension = Path.GetExtension(handle.BlobIdentifier.ResourceIdentifier);
                    handle.OwnsStream = false;
                }
                toReply.Content = toReturn;
            }
            catch
            {
                Logger.Debug("Document {0} doesn't exist", localpage.OriginalFile);
                toReturn = new MemoryStream();
                toReply.Content = toReturn;
            }

            return toReply;
        }
    }
}
